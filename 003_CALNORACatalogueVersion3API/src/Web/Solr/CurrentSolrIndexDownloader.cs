namespace CALNORA.CatalogueVersion3.API.Web.Solr
{
    public sealed class CurrentSolrIndexDownloader : SolrIndexDownloader
    {
        public CurrentSolrIndexDownloader()
            : base("http://downloads.example/solr-current.zip")
        {            
        }
    }
}
