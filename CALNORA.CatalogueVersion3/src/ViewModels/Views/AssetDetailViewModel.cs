/*
 * Empty abstract base with a protected constructor, for asset detail view models.
 */
namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
	public abstract class AssetDetailViewModel
	{
		protected AssetDetailViewModel()
		{
		}
	}
}
