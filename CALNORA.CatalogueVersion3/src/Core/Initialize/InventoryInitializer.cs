using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using log4net;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.Core.Initialize
{
    /// <summary>
    /// Compares the documents on disk with the asset database: an asset whose document lies in
    /// its folder is marked as downloaded, an asset marked as downloaded whose document is
    /// missing is marked as not downloaded. The asset database writes both its file and its
    /// in-memory copy.
    /// </summary>
    public class InventoryInitializer
    {
        private static readonly ILog Log = LogManager.GetLogger("InventoryInitializer");

        /// <summary>
        /// Set by the caller's thread in StartInventory and cleared by the inventory thread.
        /// </summary>
        private volatile bool _isInventoryRunning;

        public bool IsInventoryRunning
        {
            get { return _isInventoryRunning; }
            private set { _isInventoryRunning = value; }
        }

        /// <summary>
        /// Starts the inventory on a background thread; IsInventoryRunning is true until it ends.
        /// </summary>
        public void StartInventory()
        {
            IsInventoryRunning = true;
            Thread inventoryThread = new Thread(RunInventory);
            inventoryThread.IsBackground = true;
            inventoryThread.Start();
        }

        private void RunInventory()
        {
            try
            {
                AssetDatabase assetDatabase = CurrentRuntime.Databases.AssetDatabase;
                TakeInventory(assetDatabase, assetDatabase.GetAllPublications());
                TakeInventory(assetDatabase, assetDatabase.GetAllImages());
                Log.Info("Inventory finished.");
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Inventory failed due to: {0}", e.Message), e);
            }
            finally
            {
                IsInventoryRunning = false;
            }
        }

        private static void TakeInventory<T>(AssetDatabase assetDatabase, List<T> assets) where T : Asset
        {
            foreach (Asset asset in assets)
            {
                bool isDocumentOnDisk = File.Exists(asset.GetLocalDocumentFilePath());
                if (isDocumentOnDisk && !asset.IsDownloaded)
                {
                    Log.Debug(string.Format("Document of asset {0} found on disk.", asset.ID));
                    assetDatabase.MarkAssetAsDownloaded(asset);
                }
                else if (!isDocumentOnDisk && asset.IsDownloaded)
                {
                    Log.Debug(string.Format("Document of asset {0} is missing on disk.", asset.ID));
                    assetDatabase.MarkAssetAsNotDownloaded(asset);
                }
            }
        }
    }
}
