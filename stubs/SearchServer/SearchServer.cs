// Part of the stand-in for the catalogue's local search server (see Program.cs): the HTTP server
// that answers the catalogue's requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SolrStandIn
{
    /// <summary>
    /// The HTTP side of the stand-in: a plain HTTP/1.1 server on 127.0.0.1 (no URL reservation
    /// needed) that hands /solr/select and /solr/suggest to the index and writes its XML answer.
    /// </summary>
    public sealed class SearchServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly SearchIndex _index;

        /// <param name="indexFolder">The folder of the index files</param>
        /// <param name="port">The loopback port; 0 for a free one</param>
        public SearchServer(string indexFolder, int port)
        {
            _index = new SearchIndex(indexFolder);
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>
        /// The port listened on, once started.
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(state => Answer(client));
            }
        }

        private void Answer(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII, false, 4096, true);
                    string requestLine = reader.ReadLine();
                    if (requestLine == null)
                    {
                        return;
                    }
                    // Headers are read past and any request body is left unread, so only
                    // parameters in the query string count here, whereas Solr also takes
                    // form-encoded parameters from the body of a POST.
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                        // the headers are not needed
                    }

                    string[] parts = requestLine.Split(' ');
                    int status;
                    XElement answer;
                    try
                    {
                        answer = Route(parts.Length > 1 ? parts[1] : "/", out status);
                    }
                    catch (Exception e)
                    {
                        status = 500;
                        answer = Response(500, new XElement("lst", new XAttribute("name", "error"),
                            Field("str", "msg", e.Message), Field("int", "code", 500)));
                    }

                    byte[] body = Encoding.UTF8.GetBytes(new XDeclaration("1.0", "UTF-8", null) + "\n" + answer.ToString(SaveOptions.DisableFormatting));
                    string head = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: application/xml; charset=UTF-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                        status, status == 200 ? "OK" : status == 404 ? "Not Found" : "Server Error", body.Length);
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
            catch (IOException)
            {
                // the client went away
            }
        }

        private XElement Route(string target, out int status)
        {
            int queryStart = target.IndexOf('?');
            string path = queryStart < 0 ? target : target.Substring(0, queryStart);
            Dictionary<string, List<string>> parameters = ReadParameters(queryStart < 0 ? string.Empty : target.Substring(queryStart + 1));

            status = 200;
            if (path.Trim('/') == "solr")
            {
                return Response(0);
            }
            if (path == "/solr/select")
            {
                return Response(0, _index.Select(parameters).ToArray());
            }
            if (path == "/solr/suggest")
            {
                return Response(0, _index.Suggest(parameters));
            }

            status = 404;
            return Response(404, new XElement("lst", new XAttribute("name", "error"),
                Field("str", "msg", "No handler for " + path), Field("int", "code", 404)));
        }

        /// <summary>
        /// Solr's XML answer: the response header and the given parts.
        /// </summary>
        private static XElement Response(int status, params XElement[] content)
        {
            return new XElement("response",
                new XElement("lst", new XAttribute("name", "responseHeader"),
                    Field("int", "status", status), Field("int", "QTime", 0)),
                content);
        }

        internal static XElement Field(string type, string name, object value)
        {
            return new XElement(type, new XAttribute("name", name), value);
        }

        private static Dictionary<string, List<string>> ReadParameters(string query)
        {
            Dictionary<string, List<string>> parameters = new Dictionary<string, List<string>>();
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameAndValue = pair.Split(new[] { '=' }, 2);
                string name = Decode(nameAndValue[0]);
                if (!parameters.ContainsKey(name))
                {
                    parameters[name] = new List<string>();
                }
                parameters[name].Add(nameAndValue.Length > 1 ? Decode(nameAndValue[1]) : string.Empty);
            }
            return parameters;
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }
}
