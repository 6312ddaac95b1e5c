using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.ViewModels.Commands;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the image detail view
    /// </summary>
    public class ImageDetailViewsViewModel : AssetDetailViewModel
    {
        /// <summary>
        /// Gets or sets the image view commands.
        /// </summary>
        public ImagesViewCommands Commands { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageDetailViewsViewModel"/> class.
        /// </summary>
        public ImageDetailViewsViewModel()
        {
            // The image commands come from the runtime and are shared, while the detail state
            // comes from AssetDetailViewModel.
            Commands = CurrentRuntime.ImagesViewCommands;
        }
    }
}
