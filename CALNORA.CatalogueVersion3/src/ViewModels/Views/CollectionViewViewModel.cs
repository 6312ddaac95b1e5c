using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.ViewModels.Commands;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the collections view
    /// </summary>
    public class CollectionViewViewModel
    {
        #region Private Methods

        /// <summary>
        /// Backing store to hold the command instance
        /// </summary>
        private CollectionCommands _commands;

        /// <summary>
        /// Gets or sets the collection commands.
        /// </summary>
        public CollectionCommands Commands
        {
            get { return _commands; }
            private set { _commands = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionViewViewModel"/> class.
        /// </summary>
        public CollectionViewViewModel()
        {
            // The commands instance is shared from the runtime, not created here, so every
            // collections view uses the same one.
            Commands = CurrentRuntime.CollectionCommands;
        }

        #endregion
    }
}
