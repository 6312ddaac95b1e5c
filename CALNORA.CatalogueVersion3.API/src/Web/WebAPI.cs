/*
 * Gives HTTP helpers for the download server: a base address read once from appSettings with a
 * fallback, a HEAD request for header information and a file-size lookup. HEAD requests go through
 * a wrapper that logs any failure and returns null instead of throwing.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using log4net;

// ReSharper disable CheckNamespace

namespace CALNORA.CatalogueVersion3.API.Web
{
    public static class WebAPI
    {
        private const string Headmethod = "HEAD";
        private const string WordForContentLength = "Content-Length";
        private const int RequestTimeout = 3000;    
        private static readonly ILog Log = LogManager.GetLogger("WebAPI");

        /// <summary>
        /// The key of the download server's address in the appSettings of the program's .config.
        /// </summary>
        public const string DownloadServerAddressSetting = "DownloadServerAddress";

        /// <summary>
        /// Read when the class is first used; if the appSettings key is missing, the fallback
        /// address applies until the setter replaces it.
        /// </summary>
        private static string _downloadServerAddress = ConfigurationManager.AppSettings[DownloadServerAddressSetting] ?? "https://downloads.example";

        /// <summary>
        /// The address of the download server (CDN) without a trailing slash, e.g.
        /// "https://downloads.example"; the update list and the search index are fetched from it.
        /// </summary>
        public static string DownloadServerAddress
        {
            get { return _downloadServerAddress; }
            set { _downloadServerAddress = value; }
        }

        public static HttpWebResponse GetHeaderInformation(string url, int requestTimeOut = RequestTimeout)
        {
            var request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = Headmethod;
            request.Timeout = requestTimeOut;
            request.AllowAutoRedirect = false;
            // The limit is set on the ServicePoint, which is shared by requests to the same host.
            request.ServicePoint.ConnectionLimit = 2;

            return TryToGetWebResponse(request);
        }

        public static long GetFileSize(string url)
        {
            long size = 0;
            WebClient client = new WebClient();
            Stream sr = client.OpenRead(url);
            // The stream is opened only so the response headers exist; if Content-Length is
            // absent, Convert.ToInt64 of null gives 0.
            size = Convert.ToInt64(client.ResponseHeaders[WordForContentLength]);
            sr.Close();
            return size;
        }

        private static HttpWebResponse TryToGetWebResponse(HttpWebRequest request)
        {
            HttpWebResponse response = null;
            try
            {
                response = request.GetResponse() as HttpWebResponse;
            }
            catch (Exception ex)
            {
                Log.Error("Unable to get response.", ex);
            }
            finally
            {
                // The response is closed before it is returned, so callers can read its status and
                // headers but not its body.
                if (response != null)
                    response.Close();
            }
            return response;
        }
    }
}
