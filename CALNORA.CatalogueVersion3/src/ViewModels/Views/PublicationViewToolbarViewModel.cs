/*
 * Hands the publication view toolbar the runtime's shared PublicationViewCommands instance, read
 * once at construction.
 */
using System.Windows;

using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.ViewModels.Commands;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    public class PublicationViewToolbarViewModel
    {
        public PublicationViewCommands Commands
        {
            get;
            // The private setter keeps bindings from replacing the shared commands.
            private set;
        }

        public PublicationViewToolbarViewModel()
        {
            Commands = CurrentRuntime.PublicationViewCommands;
        }
    }
}
