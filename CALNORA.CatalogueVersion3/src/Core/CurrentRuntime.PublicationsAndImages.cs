using CALNORA.CatalogueVersion3.ViewModels.Commands;
using CALNORA.CatalogueVersion3.Views.XamlControls.Images;
using CALNORA.CatalogueVersion3.Views.XamlControls.Publication;

namespace CALNORA.CatalogueVersion3.Core
{
    /// <summary>
    /// The publication and image views and their commands.
    /// </summary>
    public static partial class CurrentRuntime
    {
        #region Attributes

        /// <summary>
        /// The publication view (Views.XamlControls.Publication.PublicationView)
        /// </summary>
        private static object _publicationView = null;
        /// <summary>
        /// The image view (Views.XamlControls.Images.ImageView)
        /// </summary>
        private static object _imageView = null;
        private static object _publicationViewCommands = null;
        private static object _imagesViewCommands = null;

        #endregion

        #region Properties

        /// <summary>
        /// The publication view; it sets itself when it is built
        /// </summary>
        public static PublicationView PublicationView
        {
            get
            {
                return _publicationView as PublicationView;
            }

            set
            {
                _publicationView = value;
            }
        }

        /// <summary>
        /// The image view; it sets itself when it is built
        /// </summary>
        public static ImageView ImageView
        {
            get
            {
                return _imageView as ImageView;
            }

            set
            {
                _imageView = value;
            }
        }

        /// <summary>
        /// The commands of the publication view, built for it on first use
        /// </summary>
        public static PublicationViewCommands PublicationViewCommands
        {
            get
            {
                if (_publicationViewCommands == null)
                {
                    _publicationViewCommands = new PublicationViewCommands(PublicationView);
                }

                return _publicationViewCommands as PublicationViewCommands;
            }
        }

        /// <summary>
        /// The commands of the image view, built for it on first use
        /// </summary>
        public static ImagesViewCommands ImagesViewCommands
        {
            get
            {
                if (_imagesViewCommands == null)
                {
                    _imagesViewCommands = new ImagesViewCommands(ImageView);
                }

                return _imagesViewCommands as ImagesViewCommands;
            }
        }

        #endregion
    }
}
