/*
 * Shows the publication-language list in settings and keeps the publication feature's on/off state
 * in step with the languages' own states. The constructor binds the list to the runtime's
 * publication languages and subscribes to the feature's and each language's ActiveStateChange
 * events. Turning the feature on activates one language matched to the current UI culture, and
 * turning it off deactivates every language. A language change sets the feature to whether any
 * language is active and writes the change to the personal database, with a guard flag stopping
 * the feature handler from reacting to that update. The open and close buttons and left clicks on
 * the header text boxes show or collapse the list.
 */
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Features;
using CALNORA.CatalogueVersion3.Models.Languages;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.Views.Controls.Settings
{
    public partial class PublicationLanguages : UserControl
    {
        #region Member Variables

        /// <summary>
        /// True only while PublicationLanguage_ActiveStateChange runs, so that if setting the
        /// feature's state raises the feature's event, PublicationFeature_ActiveStateChange does
        /// nothing instead of re-activating or clearing languages.
        /// </summary>
        private bool _isPublicationLanguageStateChange = false;
        private Models.Features.Feature _publicationFeature = null;
        /// <summary>
        /// Timestamp of the last accepted header click, in the milliseconds used by input event
        /// timestamps; clicks within 100 of it are ignored.
        /// </summary>
        private int _clickTimeStamp = 0;
        private bool _isAreaVisible = false;

        #endregion

        #region properties
        private bool IsPublicationLanguageStateChange
        {
            get { return _isPublicationLanguageStateChange; }
            set { this._isPublicationLanguageStateChange = value; }
        }

        /// <summary>
        /// Gets and sets the PublicationFeature
        /// </summary>
        public Models.Features.Feature PublicationFeature
        {
            get { return _publicationFeature; }
            set { this._publicationFeature = value; }
        }

        /// <summary>
        /// Gets and sets the timestamp of click in publication languages
        /// </summary>
        public int ClickTimeStamp
        {
            get { return _clickTimeStamp; }
            set { this._clickTimeStamp = value; }
        }

        /// <summary>
        /// Gets and sets the Is area visible.
        /// </summary>
        public bool IsAreaVisible
        {
            get { return this._isAreaVisible; }
            set { this._isAreaVisible = value; }
        }

        #endregion

        #region Delegates
        /// <summary>
        /// Raised when the language list is opened or closed
        /// </summary>
        public event Action ViewVisibleStateChange;
        #endregion

        #region Constructor

        public PublicationLanguages()
        {
            this.InitializeComponent();
            // Every binding inside the control resolves against the runtime's shared
            // publication-language collection.
            UserControl.DataContext = CurrentRuntime.PublicationLanguages;
            SubScribePublicationLanguageActiveState();
        }

        #endregion

        #region Private Methods

        private void SubScribePublicationLanguageActiveState()
        {
            // The feature is captured once, at construction; if the runtime has none yet, it stays
            // null and every later feature update is skipped.
            PublicationFeature = CurrentRuntime.PublicationFeature;
            if (PublicationFeature != null)
            {
                PublicationFeature.ActiveStateChange += PublicationFeature_ActiveStateChange;
            }

            // The null-conditional call skips subscribing when the runtime has no language list.
            CurrentRuntime.PublicationLanguages.Languages?.ForEach(publicationlanguage =>
            {
                publicationlanguage.ActiveStateChange += PublicationLanguage_ActiveStateChange;
            });
            
        }

        private void PublicationFeature_ActiveStateChange(bool newState)
        {
            if (newState && !IsPublicationLanguageStateChange)
            {
                ActivatePublicationLanguage();
            }
            else if(!newState && !IsPublicationLanguageStateChange)
            {
                DeactivatePublicationLanguage();
            }
        }

        /// <summary>
        /// Matching uses the first two characters of each culture, so both cultures need at least
        /// two characters. For a current culture "de-DE", the prefix "de" selects the first
        /// language whose culture starts with "de". If none matches, the first language starting
        /// with "en" is used. Only the found language is switched on, and the others keep their
        /// state.
        /// </summary>
        private void ActivatePublicationLanguage()
        {
            Models.Languages.Language currentLanguage = CurrentRuntime.CurrentLanguage;
            Models.Languages.Language publicationLanguage = CurrentRuntime.PublicationLanguages.Languages.Find((language) =>
            language.Culture.Substring(0, 2).Contains(currentLanguage.Culture.Substring(0, 2)));

            if (publicationLanguage == null)
            {
                publicationLanguage = CurrentRuntime.PublicationLanguages.Languages.Find((language) =>
               language.Culture.Substring(0, 2).Contains(("en")));
            }

            publicationLanguage.IsActivate =  true;
        }

        private void DeactivatePublicationLanguage()
        {
            foreach (Models.Languages.Language publicationLanguage in CurrentRuntime.PublicationLanguages.Languages)
            {
                publicationLanguage.IsActivate =  false;
            }
        }

        /// <summary>
        /// Runs for every subscribed language after its active state changes, whether the change
        /// came from the grid checkbox or from the feature handlers above.
        /// </summary>
        private void PublicationLanguage_ActiveStateChange(Language publicationLanguage, bool newState)
        {         
            IsPublicationLanguageStateChange = true;

            bool modelState = false;
            // Stops at the first active language. For example, if one of two languages is switched
            // off while the other stays on, modelState stays true and the feature remains active.
            foreach (Models.Languages.Language publicationlanguage in CurrentRuntime.PublicationLanguages.Languages)
            {
                if (publicationlanguage.IsActivate)
                {
                    modelState = true;
                    break;
                }
            }

            // Skipped when no feature exists. PublicationFeature is null when CurrentRuntime had no
            // feature at construction time.
            if (PublicationFeature != null)
            {
                PublicationFeature.IsActivate = modelState;
            }

            // The database is written only when the language's state differs from its recorded
            // previous state, so a change that returns it to that state causes no write.
            if(publicationLanguage.IsActivate != publicationLanguage.OldisActivateState)
            {
                InsertOrDeletePublicationlanguageToPersonalDB(publicationLanguage);
            }
            IsPublicationLanguageStateChange = false;
           
        }
          

        /// <summary>
        /// Only the culture string is passed on; whether the entry is added or removed is decided
        /// inside AddOrDeletePublicationLanguageEntry.
        /// </summary>
        private void InsertOrDeletePublicationlanguageToPersonalDB(Models.Languages.Language publicationLanguage)
        {
            SQLite.Models.PersonalDB.PublicationLanguageDatabaseEntry publicationLanguageDatabaseEntry = new SQLite.Models.PersonalDB.PublicationLanguageDatabaseEntry(publicationLanguage.Culture);
            CurrentRuntime.Databases.PersonalDatabase.AddOrDeletePublicationLanguageEntry(publicationLanguageDatabaseEntry);         
        }

        private static void CheckAndChangeFeatureActivation(DataGridCellInfo selectedCell)
        {
            // Assumes the grid's rows are Language objects; a null item is skipped.
            Models.Languages.Language language = (Models.Languages.Language)selectedCell.Item;

            if (language != null)
            {
                language.ChangeActiveState();
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The affected language comes from the grid's current cell, not from the clicked
            // checkbox's own data context.
            CheckAndChangeFeatureActivation(this.LanuagesList.CurrentCell);
        }

        /// <summary>
        /// Handle the loaded event
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox == null)
            {
                return;
            }

            // Passing true registers for events already marked handled; TextBox handles
            // left-button presses itself, so a plain subscription would not fire.
            textbox.AddHandler(TextBox.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.Click_MouseLeftButtonDown), true);
            // A zero undo limit keeps no undo history for these header text boxes.
            textbox.UndoLimit = 0;
        }

        /// <summary>
        ///Handle the unloaded event
        /// </summary>
        private void TextBox_UnLoaded(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox == null)
            {
                return;
            }

            // A new delegate for the same target and method compares equal, so this removes the
            // handler added in TextBox_Loaded.
            textbox.RemoveHandler(TextBox.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.Click_MouseLeftButtonDown));
        }
        /// <summary>
        /// Handle the Close Clicked event
        /// </summary>
        private void Close_Clicked(object sender, RoutedEventArgs e)
        {
            ClosePublicationLanguage();
            RaiseViewVisibleStateChange();
        }
        /// <summary>
        /// Handle the Open Clicked event
        /// </summary>
        private void Open_Clicked(object sender, RoutedEventArgs e)
        {
            OpenPublicationLanguage();
            RaiseViewVisibleStateChange();
        }

        /// <summary>
        /// Public, so a host can collapse the list directly; unlike Close_Clicked, this does not
        /// raise ViewVisibleStateChange.
        /// </summary>
        public void ClosePublicationLanguage()
        {
            LanuagesList.Visibility = System.Windows.Visibility.Collapsed;
            txtBoxSize.Visibility = System.Windows.Visibility.Collapsed;
            txtBoxState.Visibility = System.Windows.Visibility.Collapsed;
            Open.Visibility = System.Windows.Visibility.Visible;
            Close.Visibility = System.Windows.Visibility.Collapsed;
            this.IsAreaVisible = false;
        }
           
        public void OpenPublicationLanguage()
        {
            LanuagesList.Visibility = System.Windows.Visibility.Visible;
            txtBoxSize.Visibility = System.Windows.Visibility.Visible;
            txtBoxState.Visibility = System.Windows.Visibility.Visible;
            Open.Visibility = System.Windows.Visibility.Collapsed;
            Close.Visibility = System.Windows.Visibility.Visible;
            this.IsAreaVisible = true;
            
        }

        private void Click_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks at 5000 and 5050 toggle once, because the second falls within 100 of the
            // stored stamp, while a click at 5150 toggles again. Toggling here does not raise
            // ViewVisibleStateChange.
            if (e.Timestamp > this.ClickTimeStamp + 100)
            {

                this.ClickTimeStamp = e.Timestamp;
                // The Close button's visibility, not IsAreaVisible, decides whether the list is
                // currently open.
                if (this.Close.Visibility == Visibility.Collapsed)
                {
                    OpenPublicationLanguage();
                }
                else
                {
                    ClosePublicationLanguage();
                }
            }
        }
        #endregion

        #region Raise Events
        protected void RaiseViewVisibleStateChange()
        {
            // The null check avoids a NullReferenceException when no host has subscribed.
            if (ViewVisibleStateChange != null)
            {
                ViewVisibleStateChange();
            }
        }
        #endregion

    }   
}
