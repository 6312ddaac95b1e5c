namespace CALNORA.CatalogueVersion3.SearchApplication.ErrorHandling
{
    /// <summary>
    /// An error of the search server, handed to the SearchApplicationErrorEvent handlers.
    /// </summary>
    public class SearchApplicationError
    {
        private string _source;
        private string _message;
        private string _request;

        /// <summary>
        /// Where the error came from, e.g. the server start.
        /// </summary>
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// The request the server failed on; empty when none was sent.
        /// </summary>
        public string Request
        {
            get { return _request; }
            set { _request = value; }
        }

        public SearchApplicationError(string source, string message, string request)
        {
            Source = source;
            Message = message;
            Request = request;
        }
    }
}
