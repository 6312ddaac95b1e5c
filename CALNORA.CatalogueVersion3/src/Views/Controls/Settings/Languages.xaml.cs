/*
 * Code-behind for a language list bound to the runtime's GUI languages, wired up only when the GUI
 * resources folder exists. On load it selects the runtime's current language and reports that
 * culture name to the usage API. Later selections switch the runtime language and report the new
 * culture.
 */
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Configuration;
using CALNORA.CatalogueVersion3.Models.Languages;
using CALNORA.CatalogueVersion3.UserControls;
using System.Windows.Controls;
using System.IO;

namespace CALNORA.CatalogueVersion3.Views.Controls.Settings
{
    public partial class Languages : UserControl
    {
        public GUILanguages CurrentGUILanguages;

        public Languages()
        {
            InitializeComponent();

            if (Directory.Exists(LocalDirectories.Folder_Ressources_GUI_AbsolutPath))
            {
                CurrentGUILanguages = CurrentRuntime.GUILanguages;
                LanguageList.DataContext = CurrentGUILanguages;
            }
        }

        private void LanguageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The IsLoaded check ignores selection changes that happen before the control has
            // loaded.
            if (IsLoaded)
            {
                Language language = LanguageList.SelectedItem as Language;
                CurrentRuntime.ChangeNewCurrentLanguageXML(language);
                CurrentRuntime.UsageAPI.SetSelectedApplicationLanguage(language.CultureInfo.ToString());
            }
        }

        private void LanguageList_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            LanguageList.SelectedItem = CurrentRuntime.CurrentLanguage;
            // The starting language is reported on every load, even though no selection change
            // happened.
            CurrentRuntime.UsageAPI.SetSelectedApplicationLanguage(CurrentRuntime.CurrentLanguage.CultureInfo.ToString());
        }
    }
}
