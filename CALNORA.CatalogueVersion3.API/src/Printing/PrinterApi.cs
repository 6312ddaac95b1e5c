using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CALNORA.CatalogueVersion3.Assets;
using log4net;

namespace CALNORA.CatalogueVersion3.API.Printing
{
    /// <summary>
    /// Prints the documents of assets: each document is handed to the program the system has for
    /// printing its file type.
    /// </summary>
    public class PrinterApi
    {
        private const string PrintVerb = "print";

        private static readonly ILog Log = LogManager.GetLogger("PrinterApi");

        private List<Asset> _assetsToPrint;

        private List<Asset> AssetsToPrint
        {
            get { return _assetsToPrint; }
            set { _assetsToPrint = value; }
        }

        public PrinterApi(List<Asset> assets)
        {
            AssetsToPrint = assets;
        }

        public PrinterApi(Asset asset)
            : this(new List<Asset> { asset })
        {
        }

        /// <summary>
        /// Sends every existing document to the printer; a document that fails is logged and the
        /// others are still printed.
        /// </summary>
        public void Print()
        {
            foreach (Asset asset in AssetsToPrint)
            {
                string documentPath = asset.GetLocalDocumentFilePath();
                if (!File.Exists(documentPath)) continue;

                try
                {
                    Process.Start(new ProcessStartInfo(documentPath) { Verb = PrintVerb, UseShellExecute = true, CreateNoWindow = true });
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to print document {0} due to: {1}", documentPath, ex.Message), ex);
                }
            }
        }
    }
}
