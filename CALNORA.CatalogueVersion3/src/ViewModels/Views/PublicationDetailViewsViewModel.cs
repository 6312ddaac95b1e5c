using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.ViewModels.Commands;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the publication detail view
    /// </summary>
    public class PublicationDetailViewsViewModel : AssetDetailViewModel
    {
        #region Private Methods

        /// <summary>
        /// Backing store to hold the command instance
        /// </summary>
        private PublicationViewCommands _commands;

        /// <summary>
        /// Gets or sets the publication view commands.
        /// </summary>
        public PublicationViewCommands Commands
        {
            get { return _commands; }
            private set { _commands = value; }
        }

        #endregion

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationDetailViewsViewModel"/> class.
        /// </summary>
        public PublicationDetailViewsViewModel()
        {
            // Uses the publication commands held by the runtime, so all publication detail views
            // share one instance.
            Commands = CurrentRuntime.PublicationViewCommands;
        }

        #endregion
    }
}
