/*
 * View model holding one AssetReaderTabPanelCommands instance for binding; it is created in the
 * constructor, and only this class can replace it.
 */
using CALNORA.CatalogueVersion3.ViewModels.Commands;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
	public class AssetReaderViewModel
	{
		private AssetReaderTabPanelCommands _tabPanelCommands;

        public AssetReaderTabPanelCommands TabPanelCommands
		{
			get
			{
				return _tabPanelCommands;
			}
			private set
			{
				_tabPanelCommands = value;
			}
		}

		public AssetReaderViewModel()
		{
			TabPanelCommands = new AssetReaderTabPanelCommands();
		}
	}
}
