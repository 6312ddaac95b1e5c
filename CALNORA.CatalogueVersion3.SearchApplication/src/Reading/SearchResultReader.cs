using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace CALNORA.CatalogueVersion3.SearchApplication.Reading
{
    /// <summary>
    /// Reads the answer of the search server's select request (Solr's XML response): the asset IDs
    /// of &lt;result name="response"&gt;&lt;doc&gt;&lt;str name="id"&gt; in the order found, and the
    /// counts of &lt;lst name="facet_counts"&gt;&lt;lst name="facet_fields"&gt;&lt;lst name="field"&gt;
    /// &lt;int name="value"&gt;count.
    /// </summary>
    public class SearchResultReader
    {
        private XElement _response;

        private XElement Response
        {
            get { return _response; }
            set { _response = value; }
        }

        /// <summary>
        /// Throws an XmlException when the answer is no XML.
        /// </summary>
        public SearchResultReader(StringBuilder searchAnswer)
        {
            Response = XElement.Parse(searchAnswer.ToString());
        }

        public List<string> ReadAssetIDs()
        {
            return Response.Elements("result")
                .Where(element => (string)element.Attribute("name") == "response")
                .Elements("doc")
                .Select(document => document.Elements("str").FirstOrDefault(field => (string)field.Attribute("name") == IndexFields.ID))
                .Where(id => id != null)
                .Select(id => id.Value)
                .ToList();
        }

        /// <summary>
        /// The values of the field with their counts, in the order of the answer.
        /// </summary>
        public List<KeyValuePair<string, int>> ReadFacetCounts(string fieldName)
        {
            return Response.Elements("lst")
                .Where(element => (string)element.Attribute("name") == "facet_counts")
                .Elements("lst")
                .Where(element => (string)element.Attribute("name") == "facet_fields")
                .Elements("lst")
                .Where(element => (string)element.Attribute("name") == fieldName)
                .Elements("int")
                .Select(count => new KeyValuePair<string, int>((string)count.Attribute("name"), (int)count))
                .ToList();
        }
    }
}
