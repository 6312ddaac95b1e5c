namespace CALNORA.CatalogueVersion3.API.EMail
{
    /// <summary>
    /// An address a mail goes to.
    /// </summary>
    public class Recipient
    {
        private string _address;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public Recipient(string address)
        {
            Address = address;
        }
    }
}
