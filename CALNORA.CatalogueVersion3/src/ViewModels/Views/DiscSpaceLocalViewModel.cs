using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.ViewModels.Commands;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the local disc space view.
    /// </summary>
    public class DiscSpaceLocalViewModel
    {
        /// <summary>
        /// Backing store to hold the local disc space view commands
        /// </summary>
        private DiscSpaceLocalViewCommands _commands;

        /// <summary>
        /// Gets or sets the local disc space view commands.
        /// </summary>
        public DiscSpaceLocalViewCommands Commands
        {
            get { return _commands; }
            set { _commands = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscSpaceLocalViewModel"/> class.
        /// </summary>
        public DiscSpaceLocalViewModel()
        {
            // Shares the commands instance held by the runtime rather than creating its own.
            Commands = CurrentRuntime.DiscSpaceLocalViewCommands;
        }
    }
}
