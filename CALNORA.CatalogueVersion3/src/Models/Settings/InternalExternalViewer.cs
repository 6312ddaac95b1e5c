namespace CALNORA.CatalogueVersion3.Models.Settings
{
    /// <summary>
    /// Pairs a fixed language-independent key with a localized display name for the viewer mode.
    /// </summary>
    public class InternalExternalViewer
    {
        private const string _internal = "internal";
        private const string _external = "external";
        private bool _internalViewer;

        private string _displayName;

        /// <summary>
        /// check whether internal or external is viewer
        /// </summary>
        public bool IsInternalViewer
        {
            get { return _internalViewer; }
            set { _internalViewer = value; }
        }
        public string DisplayName
        {
            get { return _displayName; }
            private set { _displayName = value; }
        }

        /// <summary>
        /// The initial state is internal.
        /// </summary>
        public InternalExternalViewer()
        {
            // DisplayName holds the fixed key here, not the localized word, until
            // RefresDisplayName runs.
            DisplayName = _internal;
            IsInternalViewer = true;
        }
        public InternalExternalViewer(bool state)
        {
            // Unlike the default constructor, this takes the localized word at once.
            ViewerStateChange(state);
        }
        public void ViewerStateChange(bool state)
        {
            IsInternalViewer = state ? true : false;
            RefresDisplayName();
        }

        /// <summary>
        /// this method is used to refresh the display name of the viewer mode.
        /// </summary>
        public void RefresDisplayName()
        {
            // The current language is read at call time, so call this again after a language
            // change.
            DisplayName = IsInternalViewer ? Core.CurrentLanguage.WordForInternal : Core.CurrentLanguage.WordForExternal;
        }

        public override string ToString()
        {
            // Returns the fixed key regardless of the display language.
            return IsInternalViewer ? _internal : _external;
        }
    }
}
