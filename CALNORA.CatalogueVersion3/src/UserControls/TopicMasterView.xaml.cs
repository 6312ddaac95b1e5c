/*
 * Sorts Topic results by name and turns requests to open or close all areas into an
 * OpenCloseAreaStateChanged event, with true meaning open and false meaning close.
 */
using log4net;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.Core;
using System;
using System.Linq;

namespace CALNORA.CatalogueVersion3.UserControls
{
    /// <summary>
    /// Interaction logic for TopicMasterView.xaml
    /// </summary>
    public class TopicMasterView : MasterView<Topic>
    {
		private static readonly ILog Log = log4net.LogManager.GetLogger("TopicMasterView");

		public delegate void BoolOpenCloseAreaStateChangedEventHandler(bool newState);


		public event BoolOpenCloseAreaStateChangedEventHandler OpenCloseAreaStateChanged;

		/// <summary>
		/// Only the title entry is acted on: an entry that is neither ascending nor descending, or
		/// whose display name differs from the current language's word for title, leaves the order
		/// as it is.
		/// </summary>
		public override void ChangeSorting(Models.Sorting.SortByEntry selectedEntry)
		{
			if (selectedEntry.IsAscending || selectedEntry.IsDescending)
			{
				if (selectedEntry.DisplayName.Equals(CurrentLanguage.WordForTitle))
				{
					SortByTitle(selectedEntry.IsAscending);
				}
			}
		}

		private void SortByTitle(bool isAscending)
		{
			if (base.Result == null)
			{
				return;
			}
			// The sorted copy goes to ReadingSortResult; for example, names "B" and "A" sorted
			// ascending come back as "A", "B".
			ReadingSortResult((!isAscending) ? base.Result.OrderByDescending((Topic topic) => topic.Name).ToList() : base.Result.OrderBy((Topic topic) => topic.Name).ToList());
		}

		public override void OpenAllAreas()
		{
			Log.Debug("Open up all areas.");
			this.OpenCloseAreaStateChanged(newState: true);
		}

		public override void CloseAllAreas()
		{
			Log.Debug("Close all areas.");
			this.OpenCloseAreaStateChanged(newState: false);
		}

		protected override bool ExistsItemsOnFileSystem(System.Collections.Generic.List<Topic> listOfItems)
		{
			Log.Warn("ExistsItemsOnFileSystem is not implemented.");
			throw new NotImplementedException();
		}
	}
}
