/*
 * Lets the user choose, separately for images and for publications, whether the standard viewer is
 * internal or external, and stores that choice. The constructor builds both viewer objects from
 * the runtime flags. RefreshDatacontext then creates a new view model, sets it as DataContext and
 * selects the combo entries that match the stored choices. A language change runs that refresh
 * again. When the user picks a different entry, it replaces the stored viewer, its text form is
 * written to the personal database, and the runtime flag is updated to match.
 */
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Settings;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Settings
{
    /// <summary>
    /// Interaction logic for InternalExternalViewerView.xaml
    /// </summary>
    public partial class InternalExternalViewerView : UserControl, INotifyPropertyChanged
    {
        private SettingsInternalExternalViewModel _viewModel;

        private SettingsInternalExternalViewModel ViewModel
        {
            get => _viewModel;
            set => _viewModel = value;
        }

        /// <summary>
        /// The current image viewer choice; its IsInternalViewer value decides the combo selection
        /// and the runtime flag.
        /// </summary>
        private InternalExternalViewer _imageViewer;

        public InternalExternalViewer ImageViewer
        {
            get => _imageViewer;
            set => _imageViewer = value;
        }

        private InternalExternalViewer _publicationViewer;

        public InternalExternalViewer PublicationViewer
        {
            get => _publicationViewer;
            set => _publicationViewer = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public InternalExternalViewerView()
        {
            InitializeComponent();
            // A language change rebuilds the view model and DataContext, then selects the stored
            // choices again.
            CurrentRuntime.ApplicationLanguageChanged += RefreshDatacontext;
            // Both choices must exist before RefreshDatacontext runs, because SetStandardViewer
            // reads them to pick the combo indexes.
            ImageViewer = new InternalExternalViewer(CurrentRuntime.IsInternalImageViewer.Value);
            PublicationViewer = new InternalExternalViewer(CurrentRuntime.IsInternalPublicationViewer.Value);
            RefreshDatacontext();
        }

        private void RefreshDatacontext()
        {
            ViewModel = new SettingsInternalExternalViewModel();
            DataContext = ViewModel;
            // The selection is set after the DataContext swap, so the stored choices are applied
            // again to the rebuilt view model.
            SetStandardViewer();            
        }

        private void UpdateDBStandardImageViewer(InternalExternalViewer imageStandardViewer)
        {
            // Only ImageStandardViewer is filled in on the new entry. Its text comes from the
            // ImageViewer property, which the caller has already set to the selected viewer.
            ConfigurationDatabaseEntry standardImageViewerConfigurationDatabaseEntry = new ConfigurationDatabaseEntry();
            standardImageViewerConfigurationDatabaseEntry.ImageStandardViewer = ImageViewer.ToString();
            CurrentRuntime.Databases.PersonalDatabase.UpdateStandardImageViewer(standardImageViewerConfigurationDatabaseEntry);
            // Keeps the in-memory flag in step with the value just written to the database.
            CurrentRuntime.IsInternalImageViewer = ImageViewer.IsInternalViewer;
        }

        private void UpdateDBStandardPublicationViewer(InternalExternalViewer publicationStandardViewer)
        {
            ConfigurationDatabaseEntry standardPublicationViewerConfigurationDatabaseEntry = new ConfigurationDatabaseEntry();
            standardPublicationViewerConfigurationDatabaseEntry.PublicationStandardViewer = PublicationViewer.ToString();
            CurrentRuntime.Databases.PersonalDatabase.UpdateStandardPublicationViewer(standardPublicationViewerConfigurationDatabaseEntry);
            CurrentRuntime.IsInternalPublicationViewer = PublicationViewer.IsInternalViewer;
        }

        private void StandardImageViewerState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections made before the combo is loaded are ignored, including the one
            // SetImageStandardViewer makes from the constructor, so start-up does not write back
            // to the database.
            if (!ImageStandardViewerState.IsLoaded)
            {
                return;
            }

            InternalExternalViewer selectedImageViewer = ImageStandardViewerState.SelectedItem as InternalExternalViewer;
            if (selectedImageViewer == null)
            {
                return;
            }
            CurrentRuntime.IsInternalImageViewer = selectedImageViewer.IsInternalViewer;
            ImageViewer = selectedImageViewer;
            UpdateDBStandardImageViewer(ImageViewer);
        }

        private void StandardPublicationViewerState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This combo is guarded by its item count rather than IsLoaded; with no items there is
            // nothing to save.
            if (PublicationStandardViewerState.Items.Count == 0)
            {
                return;
            }
            InternalExternalViewer selectedPublicationViewer = PublicationStandardViewerState.SelectedItem as InternalExternalViewer;
            // A null selection, or an item that is not a viewer, leaves the stored choice and the
            // database unchanged.
            if (selectedPublicationViewer == null)
            {
                return;
            }
            PublicationViewer = selectedPublicationViewer;
            UpdateDBStandardPublicationViewer(PublicationViewer);
        }

        private void SetStandardViewer()
        {
            SetImageStandardViewer();
            SetPublicationStandardViewer();
        }

        private void SetImageStandardViewer()
        {
            // Index 0 is treated as the internal entry and index 1 as the external one; for
            // example, IsInternalViewer true selects index 0. Setting the index can raise the
            // SelectionChanged handler above.
            if (ImageViewer.IsInternalViewer)
            {
                ImageStandardViewerState.SelectedIndex = 0;
            }
            else
            {
                ImageStandardViewerState.SelectedIndex = 1;
            }
        }

        private void SetPublicationStandardViewer()
        {
            if (PublicationViewer.IsInternalViewer)
            {
                PublicationStandardViewerState.SelectedIndex = 0;
            }
            else
            {
                PublicationStandardViewerState.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the given name, and does nothing when no handler is
        /// subscribed.
        /// </summary>
        private void RaisePropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
