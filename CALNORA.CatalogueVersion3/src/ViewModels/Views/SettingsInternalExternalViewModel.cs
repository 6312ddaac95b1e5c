/*
 * Supplies the fixed list of viewer choices offered for the internal/external viewer setting.
 */
using System.Collections.ObjectModel;
using System.Windows;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Languages;
using CALNORA.CatalogueVersion3.Models.Settings;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    internal class SettingsInternalExternalViewModel
    {
        private ObservableCollection<InternalExternalViewer> _listAvailableStates;

        public ObservableCollection<InternalExternalViewer> ListAvailableStates
        {
            get { return _listAvailableStates; }
            private set { _listAvailableStates = value; }
        }

        public SettingsInternalExternalViewModel()
        {
            // The list is filled in a local collection, with the true-constructed viewer first and
            // the false-constructed one second, before it is assigned, so the property never
            // exposes a partly filled list.
            var tempList = new ObservableCollection<InternalExternalViewer>();
            var intViewer = new InternalExternalViewer(true);
            var extViewer = new InternalExternalViewer(false);

            tempList.Add(intViewer);
            tempList.Add(extViewer);

            ListAvailableStates = tempList;
        }
    }
}
