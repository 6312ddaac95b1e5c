// Part of the stand-in for the catalogue's local search server (see Program.cs): the documents of
// the index files and the select and suggest queries the catalogue sends over them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace SolrStandIn
{
    /// <summary>
    /// The documents of the index files, and the select and suggest queries over them.
    /// </summary>
    internal sealed class SearchIndex
    {
        /// <summary>
        /// The fields the suggester takes its words from.
        /// </summary>
        private static readonly string[] SuggestionFields = { "title", "description" };

        /// <summary>
        /// The field naming a document's language, matched against the suggester's dictionary.
        /// </summary>
        private const string LanguageField = "lang";

        private static readonly Regex Word = new Regex(@"[\p{L}\p{N}]+");
        private static readonly Regex QuotedValue = new Regex(@"""((?:[^""\\]|\\.)*)""");

        private readonly string _folder;
        private readonly object _loading = new object();
        private string _loadedFiles;
        private List<Dictionary<string, List<string>>> _documents = new List<Dictionary<string, List<string>>>();

        public SearchIndex(string folder)
        {
            _folder = folder;
        }

        /// <summary>
        /// Solr's select: the documents that pass every fq and contain every word of q in the qf
        /// fields, best first, with their fl fields; with facet=true the counts of the
        /// facet.field values among them.
        /// </summary>
        public IEnumerable<XElement> Select(Dictionary<string, List<string>> parameters)
        {
            List<Dictionary<string, List<string>>> documents = Documents();
            // Each fq is read only as one field with one or more literal values joined by OR; Solr
            // parses fq with its full query syntax, so ranges, negation or several clauses are not
            // understood here.
            List<Filter> filters = Values(parameters, "fq").Select(Filter.Parse).ToList();
            IEnumerable<Dictionary<string, List<string>>> passed = documents.Where(document => filters.All(filter => filter.Passes(document)));

            string query = (Value(parameters, "q") ?? "*:*").Trim();
            List<Dictionary<string, List<string>>> found;
            if (query == "*:*" || query.Length == 0)
            {
                found = passed.ToList();
            }
            else
            {
                List<string> words = Words(query);
                Dictionary<string, double> boosts = ReadBoosts(Value(parameters, "qf"));
                // This ranks by the sum of each word's boosted occurrence counts, not by Solr's
                // relevance similarity (BM25 by default), so the order can differ from Solr's for
                // the same query.
                found = passed.Select(document => new { Document = document, Score = Score(document, words, boosts) })
                    .Where(scored => scored.Score > 0)
                    .OrderByDescending(scored => scored.Score)
                    .Select(scored => scored.Document)
                    .ToList();
            }

            int rows = int.Parse(Value(parameters, "rows") ?? "10");
            // A missing or empty fl returns no fields here, whereas Solr then returns all stored
            // fields.
            HashSet<string> returnedFields = new HashSet<string>((Value(parameters, "fl") ?? string.Empty).Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));

            // The start parameter is ignored and the page always begins at the first found
            // document, unlike Solr's paging; each returned field is a str holding only its first
            // value, where Solr gives a multivalued field as an arr of all its values.
            yield return new XElement("result", new XAttribute("name", "response"), new XAttribute("numFound", found.Count), new XAttribute("start", 0),
                found.Take(rows).Select(document => new XElement("doc",
                    document.Where(field => returnedFields.Contains(field.Key))
                        .Select(field => SearchServer.Field("str", field.Key, field.Value[0])))));

            if (Value(parameters, "facet") == "true")
            {
                yield return new XElement("lst", new XAttribute("name", "facet_counts"),
                    new XElement("lst", new XAttribute("name", "facet_queries")),
                    new XElement("lst", new XAttribute("name", "facet_fields"),
                        Values(parameters, "facet.field").Select(field => CountValues(documents, found, field, parameters))));
            }
        }

        /// <summary>
        /// Solr's suggester: the words of the dictionary's documents that start with the last
        /// typed word, those in the most documents first; the words typed before are kept in
        /// front.
        /// </summary>
        public XElement Suggest(Dictionary<string, List<string>> parameters)
        {
            string dictionary = Value(parameters, "suggest.dictionary") ?? string.Empty;
            string typed = Value(parameters, "suggest.q") ?? string.Empty;
            int count = int.Parse(Value(parameters, "suggest.count") ?? "1");

            string lowerTyped = typed.ToLower(CultureInfo.InvariantCulture);
            int lastSpace = lowerTyped.LastIndexOf(' ');
            string typedBefore = lowerTyped.Substring(0, lastSpace + 1);
            string prefix = lowerTyped.Substring(lastSpace + 1);

            var suggestions = Documents()
                .Where(document => !document.ContainsKey(LanguageField)
                    || document[LanguageField].Any(language => language.Equals(dictionary, StringComparison.OrdinalIgnoreCase)))
                .SelectMany(document => SuggestionFields.Where(document.ContainsKey)
                    .SelectMany(field => document[field].SelectMany(Words))
                    .Distinct())
                .Where(word => prefix.Length > 0 && word.StartsWith(prefix, StringComparison.Ordinal))
                .GroupBy(word => word)
                .OrderByDescending(group => group.Count())
                .ThenBy(group => group.Key, StringComparer.Ordinal)
                .Take(count)
                .ToList();

            return new XElement("lst", new XAttribute("name", "suggest"),
                new XElement("lst", new XAttribute("name", dictionary),
                    new XElement("lst", new XAttribute("name", typed),
                        SearchServer.Field("int", "numFound", suggestions.Count),
                        new XElement("arr", new XAttribute("name", "suggestions"),
                            suggestions.Select(suggestion => new XElement("lst",
                                SearchServer.Field("str", "term", typedBefore + suggestion.Key),
                                SearchServer.Field("long", "weight", suggestion.Count()),
                                SearchServer.Field("str", "payload", string.Empty)))))));
        }

        /// <summary>
        /// The values of the field in the index with how many of the found documents have them, in
        /// the order of the values (facet.sort=index, facet.limit=-1).
        /// </summary>
        private static XElement CountValues(List<Dictionary<string, List<string>>> documents, List<Dictionary<string, List<string>>> found,
            string field, Dictionary<string, List<string>> parameters)
        {
            int minimumCount = int.Parse(Value(parameters, "facet.mincount") ?? "0");

            Dictionary<string, int> counts = documents.Where(document => document.ContainsKey(field))
                .SelectMany(document => document[field])
                .Distinct()
                .ToDictionary(value => value, value => 0);
            foreach (Dictionary<string, List<string>> document in found.Where(document => document.ContainsKey(field)))
            {
                foreach (string value in document[field].Distinct())
                {
                    counts[value]++;
                }
            }

            // Values always come in index order with no limit, whatever facet.sort and facet.limit
            // say; Solr defaults to count order and a limit of 100.
            IEnumerable<KeyValuePair<string, int>> values = counts.Where(count => count.Value >= minimumCount)
                .OrderBy(count => count.Key, StringComparer.Ordinal);

            return new XElement("lst", new XAttribute("name", field), values.Select(count => SearchServer.Field("int", count.Key, count.Value)));
        }

        /// <summary>
        /// Each word's occurrences in the qf fields, weighted by the field's boost; 0 when a word
        /// is in none of them.
        /// </summary>
        private static double Score(Dictionary<string, List<string>> document, List<string> words, Dictionary<string, double> boosts)
        {
            double score = 0;
            foreach (string word in words)
            {
                double wordScore = 0;
                foreach (KeyValuePair<string, List<string>> field in document)
                {
                    double boost;
                    if (!boosts.TryGetValue(field.Key, out boost))
                    {
                        continue;
                    }
                    wordScore += boost * field.Value.Sum(value => Words(value).Count(fieldWord => fieldWord == word));
                }
                if (wordScore == 0)
                {
                    return 0;
                }
                score += wordScore;
            }
            return score;
        }

        /// <summary>
        /// qf: "field^boost field …", a field without a boost weighing 1.
        /// </summary>
        private static Dictionary<string, double> ReadBoosts(string queryFields)
        {
            Dictionary<string, double> boosts = new Dictionary<string, double>();
            foreach (string queryField in (queryFields ?? string.Empty).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fieldAndBoost = queryField.Split('^');
                boosts[fieldAndBoost[0]] = fieldAndBoost.Length > 1 ? double.Parse(fieldAndBoost[1], CultureInfo.InvariantCulture) : 1;
            }
            return boosts;
        }

        private static List<string> Words(string text)
        {
            return Word.Matches(text.ToLower(CultureInfo.InvariantCulture)).Cast<Match>().Select(match => match.Value).ToList();
        }

        private static string Value(Dictionary<string, List<string>> parameters, string name)
        {
            List<string> values;
            return parameters.TryGetValue(name, out values) ? values[0] : null;
        }

        private static IEnumerable<string> Values(Dictionary<string, List<string>> parameters, string name)
        {
            List<string> values;
            return parameters.TryGetValue(name, out values) ? values : Enumerable.Empty<string>();
        }

        /// <summary>
        /// The documents of the index files, read again when a file has changed, come or gone.
        /// A file that cannot be read fails the request.
        /// </summary>
        private List<Dictionary<string, List<string>>> Documents()
        {
            lock (_loading)
            {
                string[] files = Directory.Exists(_folder) ? Directory.GetFiles(_folder, "*.xml").OrderBy(file => file, StringComparer.Ordinal).ToArray() : new string[0];
                string loadedFiles = string.Join("|", files.Select(file => string.Format("{0};{1};{2}", file, File.GetLastWriteTimeUtc(file).Ticks, new FileInfo(file).Length)));
                if (loadedFiles != _loadedFiles)
                {
                    _documents = files.SelectMany(file => XDocument.Load(file).Descendants("doc"))
                        .Select(document => document.Elements("field")
                            .GroupBy(field => (string)field.Attribute("name"), field => field.Value)
                            .ToDictionary(field => field.Key, field => field.ToList()))
                        .ToList();
                    _loadedFiles = loadedFiles;
                }
                return _documents;
            }
        }

        /// <summary>
        /// A filter query: field:value, field:"value" or field:("a" OR "b").
        /// </summary>
        private sealed class Filter
        {
            private string _field;
            private List<string> _values;

            public static Filter Parse(string filterQuery)
            {
                int colon = filterQuery.IndexOf(':');
                string field = filterQuery.Substring(0, colon).Trim();
                string values = filterQuery.Substring(colon + 1).Trim();
                if (values.StartsWith("(") && values.EndsWith(")"))
                {
                    values = values.Substring(1, values.Length - 2);
                }

                List<string> quoted = QuotedValue.Matches(values).Cast<Match>().Select(match => Unescape(match.Groups[1].Value)).ToList();
                return new Filter
                {
                    _field = field,
                    _values = quoted.Count > 0 ? quoted : values.Split(new[] { " OR " }, StringSplitOptions.RemoveEmptyEntries).Select(value => Unescape(value.Trim())).ToList()
                };
            }

            public bool Passes(Dictionary<string, List<string>> document)
            {
                return document.ContainsKey(_field) && document[_field].Any(_values.Contains);
            }

            private static string Unescape(string value)
            {
                return Regex.Replace(value, @"\\(.)", "$1");
            }
        }
    }
}
