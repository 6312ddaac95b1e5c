/*
 * Downloads the current Solr index archive, solr-current.zip, from the download server through
 * SolrIndexDownloader.
 */
namespace CALNORA.CatalogueVersion3.API.Web.Solr
{
    public sealed class CurrentSolrIndexDownloader : SolrIndexDownloader
    {
        public CurrentSolrIndexDownloader()
            : base(WebAPI.DownloadServerAddress + "/solr-current.zip")
        {            
        }
    }
}
