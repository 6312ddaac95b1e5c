using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.ViewModels.Commands;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the converter detail view.
    /// </summary>
    public class ConverterViewModel
    {
        /// <summary>
        /// Backing store to hold the converter view commands
        /// </summary>
        private ConverterViewCommands _commands;

        /// <summary>
        /// Gets or sets the converter view commands.
        /// </summary>
        public ConverterViewCommands Commands
        {
            get { return _commands; }
            set { _commands = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConverterViewModel"/> class.
        /// </summary>
        public ConverterViewModel()
        {
            // Takes the converter commands from the runtime, so all converter views share one
            // instance.
            Commands = CurrentRuntime.ConverterViewCommands;
        }
    }
}
