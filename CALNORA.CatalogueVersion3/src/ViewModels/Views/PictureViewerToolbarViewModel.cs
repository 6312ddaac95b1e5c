using CALNORA.CatalogueVersion3.ViewModels.Commands;
using CALNORA.CatalogueVersion3.Views.Controls.Viewer;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the picture viewer toolbar
    /// </summary>
    public class PictureViewerToolbarViewModel
    {
        #region Private Members

        /// <summary>
        /// Backing store to hold the picture viewer
        /// </summary>
        private PictureViewer _pictureViewer;

        #endregion

        #region Public Members

        /// <summary>
        /// Gets or sets the picture viewer commands.
        /// </summary>
        public PictureViewerCommands Commands { get; private set; }

        #endregion

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureViewerToolbarViewModel"/> class.
        /// </summary>
        /// <param name="viewer">The viewer.</param>
        public PictureViewerToolbarViewModel(PictureViewer viewer)
        {
            _pictureViewer = viewer;
            // Each toolbar creates its own commands, bound to the viewer passed in, unlike the
            // views that use shared runtime commands.
            Commands = new PictureViewerCommands(_pictureViewer);
        }

        #endregion
    }
}
