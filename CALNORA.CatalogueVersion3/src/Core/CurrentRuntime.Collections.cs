using CALNORA.CatalogueVersion3.Models.Filtering;
using CALNORA.CatalogueVersion3.ViewModels.Commands;
using CALNORA.CatalogueVersion3.Views.Controls.Views;

namespace CALNORA.CatalogueVersion3.Core
{
    /// <summary>
    /// The collections view, its commands and the collections filter's search.
    /// </summary>
    public static partial class CurrentRuntime
    {
        #region Attributes

        /// <summary>
        /// The collections view (Views.Controls.Views.CollectionView)
        /// </summary>
        private static object _collectionView = null;
        private static object _collectionCommands = null;
        private static CollectionSearchBuilder _collectionSearchBuilder = null;

        #endregion

        #region Properties

        /// <summary>
        /// The collections view; it sets itself when it is built
        /// </summary>
        public static CollectionView CollectionView
        {
            get
            {
                return _collectionView as CollectionView;
            }

            set
            {
                _collectionView = value;
            }
        }

        /// <summary>
        /// The commands of the collections view, built for it on first use
        /// </summary>
        public static CollectionCommands CollectionCommands
        {
            get
            {
                if (_collectionCommands == null)
                {
                    _collectionCommands = new CollectionCommands(CollectionView);
                }

                return _collectionCommands as CollectionCommands;
            }
        }

        /// <summary>
        /// The entries selected in the collections filter
        /// </summary>
        public static CollectionSearchBuilder CollectionSearchBuilder
        {
            get
            {
                if (_collectionSearchBuilder == null)
                {
                    _collectionSearchBuilder = new CollectionSearchBuilder();
                }

                return _collectionSearchBuilder;
            }
        }

        #endregion
    }
}
