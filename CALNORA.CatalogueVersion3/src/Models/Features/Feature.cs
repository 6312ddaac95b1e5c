using System;
using System.ComponentModel;
using System.Windows;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.Models.Features
{
    /// <summary>
    /// A part of the catalogue the user can switch on or off (publications, images, collections,
    /// converter), with the disk space it takes.
    /// </summary>
    public class Feature : INotifyPropertyChanged
    {
        #region Private fields

        private string _name;
        private string _displayName;
        private string _languageKey;
        private bool _isActivate;
        private Func<FileSize> _featureSizeSetter;

        #endregion

        #region Events

        /// <summary>
        /// Raised on every set of IsActivate, with the new state.
        /// </summary>
        public event Action<bool> ActiveStateChange;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// The key of the feature's name in the language dictionary.
        /// </summary>
        public string LanguageKey
        {
            get { return _languageKey; }
            set { _languageKey = value; }
        }

        public bool IsActivate
        {
            get { return _isActivate; }
            set
            {
                _isActivate = value;
                RaisePropertyChanged("IsActivate");
                RaiseActiveStateChange(value);
            }
        }

        /// <summary>
        /// Measures the disk space of the feature; called for each read of Size.
        /// </summary>
        public Func<FileSize> FeatureSizeSetter
        {
            get { return _featureSizeSetter; }
            set { _featureSizeSetter = value; }
        }

        public FileSize Size
        {
            get { return FeatureSizeSetter == null ? new FileSize(0) : FeatureSizeSetter(); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Switches the feature on when it is off, and off when it is on.
        /// </summary>
        public void ChangeActiveState()
        {
            IsActivate = !IsActivate;
        }

        /// <summary>
        /// Reads the feature's name again from the current language dictionary.
        /// </summary>
        public void UpdateFeatureName()
        {
            string featureName = (string)Application.Current.Resources[LanguageKey];
            Name = featureName;
            DisplayName = featureName;
        }

        /// <summary>
        /// Tells the views that the disk space of the feature has changed.
        /// </summary>
        public void RaiseSizeChange()
        {
            RaisePropertyChanged("Size");
        }

        #endregion

        #region Private methods

        private void RaiseActiveStateChange(bool isActivate)
        {
            if (ActiveStateChange != null)
            {
                ActiveStateChange(isActivate);
            }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
