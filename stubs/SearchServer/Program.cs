// Stand-in for the catalogue's local search server: search.jar, a Solr instance on the bundled
// Java 7 (data/application/search/lib), started by data/application/search/bin/run.bat over the
// index in data/application/search/solr/index, which the index package (solr-current.zip) brings.
// Neither can be had here. This program answers the same HTTP queries on loopback
// (http://127.0.0.1:<port>/solr/, XML answers as Solr's wt=xml) over the index files it finds in
// the index folder:
//   /solr/                  answers while the server runs
//   /solr/select            q (words looked for in the qf fields, each word must match, "*:*" for
//                           all), fq (field:value, field:"value", field:("a" OR "b")), fl, rows,
//                           facet=true with facet.field and facet.mincount (values in their order);
//                           found documents in the order of relevance
//   /solr/suggest           suggest.dictionary (a language), suggest.q, suggest.count: the words of
//                           the title and description fields that start with the last typed word,
//                           from the documents of that language and those without a language
// An index file is a Solr update document (*.xml): <add><doc><field name="id">…</field>…</doc></add>,
// a field repeated for several values. The files are read again when they change.
//
// Usage: SearchServer.exe [index folder] [port]; defaults ..\solr\index beside the program, 8983.
using System;
using System.IO;
using System.Threading;

namespace SolrStandIn
{
    public static class Program
    {
        public const int DefaultPort = 8983;

        public static void Main(string[] args)
        {
            string indexFolder = args.Length > 0
                ? args[0]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "solr", "index");
            int port = args.Length > 1 ? int.Parse(args[1]) : DefaultPort;

            SearchServer server = new SearchServer(indexFolder, port);
            server.Start();
            Console.WriteLine("Search server on http://127.0.0.1:{0}/solr/ over {1}", server.Port, Path.GetFullPath(indexFolder));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
