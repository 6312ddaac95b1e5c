/*
 * Downloads the previous Solr index archive, solr-previous.zip, from the download server through
 * SolrIndexDownloader.
 */
namespace CALNORA.CatalogueVersion3.API.Web.Solr
{
    public sealed class LastSolrIndexDownloader : SolrIndexDownloader
    {

        public LastSolrIndexDownloader()
            : base(WebAPI.DownloadServerAddress + "/solr-previous.zip")
        {
        }
    }
}
