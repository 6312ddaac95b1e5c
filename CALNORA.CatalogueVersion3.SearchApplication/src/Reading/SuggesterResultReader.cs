using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using log4net;

namespace CALNORA.CatalogueVersion3.SearchApplication.Reading
{
    /// <summary>
    /// Reads the answer of the search server's suggester (Solr's suggest component, XML):
    /// &lt;lst name="suggest"&gt;&lt;lst name="dictionary"&gt;&lt;lst name="typed text"&gt;
    /// &lt;int name="numFound"/&gt;&lt;arr name="suggestions"&gt;&lt;lst&gt;&lt;str name="term"&gt;…
    /// </summary>
    public class SuggesterResultReader
    {
        private static readonly ILog Log = LogManager.GetLogger("SuggesterResultReader");

        private StringBuilder _suggesterAnswer;

        private StringBuilder SuggesterAnswer
        {
            get { return _suggesterAnswer; }
            set { _suggesterAnswer = value; }
        }

        public SuggesterResultReader(StringBuilder suggesterAnswer)
        {
            SuggesterAnswer = suggesterAnswer;
        }

        /// <summary>
        /// The suggested terms in the order of the answer; empty when the answer cannot be read.
        /// </summary>
        public List<string> createSuggestionList()
        {
            try
            {
                XElement response = XElement.Parse(SuggesterAnswer.ToString());
                XElement suggest = response.Elements("lst").FirstOrDefault(element => (string)element.Attribute("name") == "suggest");
                if (suggest == null)
                {
                    return new List<string>();
                }

                return suggest.Descendants("str")
                    .Where(element => (string)element.Attribute("name") == "term")
                    .Select(element => element.Value)
                    .Distinct()
                    .ToList();
            }
            catch (XmlException e)
            {
                Log.Error(string.Format("Unable to read the suggester answer due to: {0}", e.Message), e);
                return new List<string>();
            }
        }
    }
}
