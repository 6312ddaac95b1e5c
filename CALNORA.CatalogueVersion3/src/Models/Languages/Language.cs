using System.ComponentModel;
using System.Globalization;
using System.Windows;

namespace CALNORA.CatalogueVersion3.Models.Languages
{
    /// <summary>
    /// A language of the interface or of the publications, named by its culture (e.g. "de" or
    /// "en-GB"). A publication language is switched on or off with IsActivate.
    /// </summary>
    public class Language : INotifyPropertyChanged
    {
        #region Private fields

        private string _shortCut;
        private string _name;
        private string _culture;
        private CultureInfo _cultureInfo;
        private bool _isActivate;
        private bool _oldisActivateState;

        #endregion

        #region Events

        public delegate void ActiveStateChangeHandler(Language language, bool isActivate);

        /// <summary>
        /// Raised on every set of IsActivate, with the new state.
        /// </summary>
        public event ActiveStateChangeHandler ActiveStateChange;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Two upper-case letters, e.g. "DE".
        /// </summary>
        public string ShortCut
        {
            get { return _shortCut; }
            set { _shortCut = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;
                _cultureInfo = null;
            }
        }

        public CultureInfo CultureInfo
        {
            get
            {
                if (_cultureInfo == null)
                    _cultureInfo = new CultureInfo(Culture);
                return _cultureInfo;
            }
        }

        /// <summary>
        /// The language's word in the current interface language, under the key the collection
        /// filter uses for the same language ("WordFor" and the two letters of the culture, e.g.
        /// "WordForDe"); the name when the dictionary has no such word.
        /// </summary>
        public string DisplayName
        {
            get
            {
                string languageKey = string.Format("WordFor{0}{1}", Culture.Substring(0, 1).ToUpper(), Culture.Substring(1, 1));
                string displayName = Application.Current.TryFindResource(languageKey) as string;
                return displayName ?? Name;
            }
        }

        public bool IsActivate
        {
            get { return _isActivate; }
            set
            {
                OldisActivateState = _isActivate;
                _isActivate = value;
                RaisePropertyChanged("IsActivate");
                RaiseActiveStateChange(value);
            }
        }

        /// <summary>
        /// The state IsActivate had before its last set.
        /// </summary>
        public bool OldisActivateState
        {
            get { return _oldisActivateState; }
            private set { _oldisActivateState = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Switches the language on when it is off, and off when it is on.
        /// </summary>
        public void ChangeActiveState()
        {
            IsActivate = !IsActivate;
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Private methods

        private void RaiseActiveStateChange(bool isActivate)
        {
            if (ActiveStateChange != null)
            {
                ActiveStateChange(this, isActivate);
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
