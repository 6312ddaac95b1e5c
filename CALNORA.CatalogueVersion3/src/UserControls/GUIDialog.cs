/*
 * Provides the base dialog shown over a window. Its OK and abort buttons run OkCommand and
 * AbortCommand, and each command's CanExecute asks the matching condition predicate. Running a
 * command only raises OkClickedEvent or AbortClickedEvent; hiding is a separate step. A host such
 * as DialogLayer subscribes to DialogHideIsRequested and then calls HideDialog, which collapses
 * the control and raises DialogIsHidingEvent. StartToHideDialog goes through the same path as an
 * abort.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.ViewModels;

namespace CALNORA.CatalogueVersion3.UserControls
{
    /// <summary>
    /// The base of the catalogue's dialogs: a title, the dialog's own content and an OK and an
    /// abort button, drawn by the template "CatalogueDialogStyle" of CatalogueDialogDictionary.
    /// The main window shows it over its content (IModualDialog) until it asks to be hidden.
    /// </summary>
    public class GUIDialog : UserControl, IModualDialog
    {
        #region Fields

        /// <summary>
        /// Used with SetResourceReference, so the style is a dynamic resource: it is looked up in
        /// the resources in scope at run time and is picked up again if that resource changes.
        /// </summary>
        private const string DialogStyleKey = "CatalogueDialogStyle";

        /// <summary>
        /// Defaults to the empty string, so the template shows no title text until one is set.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(GUIDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Both buttons start visible, and a dialog hides either one by setting these to false.
        /// </summary>
        public static readonly DependencyProperty IsButtonOKVisibleProperty = DependencyProperty.Register(
            "IsButtonOKVisible", typeof(bool), typeof(GUIDialog), new PropertyMetadata(true));

        public static readonly DependencyProperty IsButtonAbortVisibleProperty = DependencyProperty.Register(
            "IsButtonAbortVisible", typeof(bool), typeof(GUIDialog), new PropertyMetadata(true));

        /// <summary>
        /// Plain fields, unlike the three dependency properties above: setting them raises no
        /// change notification.
        /// </summary>
        private bool _isAModualDialog = true;
        private bool _isBackgroundTransparent;
        private bool _isTitleVisible = true;
        /// <summary>
        /// Both default to accepting any parameter, so the commands can run until a condition is
        /// set. The commands call these predicates directly, so they must not be set to null.
        /// </summary>
        private Predicate<object> _okCondition = x => true;
        private Predicate<object> _abortCondition = x => true;

        #endregion

        #region Events

        /// <summary>
        /// Only reports the OK click; the dialog stays visible until something asks for it to be
        /// hidden.
        /// </summary>
        public event Action OkClickedEvent;

        public event Action AbortClickedEvent;

        /// <summary>
        /// The host listens to this to take the dialog down; DialogLayer unsubscribes again when it
        /// removes the dialog.
        /// </summary>
        public event Action DialogHideIsRequested;

        /// <summary>
        /// Raised by HideDialog after the control is collapsed, so listeners see the dialog already
        /// hidden.
        /// </summary>
        public event Action DialogIsHidingEvent;

        #endregion

        #region Properties

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool IsButtonOKVisible
        {
            get { return (bool)GetValue(IsButtonOKVisibleProperty); }
            set { SetValue(IsButtonOKVisibleProperty, value); }
        }

        public bool IsButtonAbortVisible
        {
            get { return (bool)GetValue(IsButtonAbortVisibleProperty); }
            set { SetValue(IsButtonAbortVisibleProperty, value); }
        }

        /// <summary>
        /// A click beside a modal dialog hides it.
        /// </summary>
        public bool IsAModualDialog
        {
            get { return _isAModualDialog; }
            set { _isAModualDialog = value; }
        }

        public bool IsBackgroundTransparent
        {
            get { return _isBackgroundTransparent; }
            set { _isBackgroundTransparent = value; }
        }

        public bool IsTitleVisible
        {
            get { return _isTitleVisible; }
            set { _isTitleVisible = value; }
        }

        /// <summary>
        /// When the OK button can be pressed.
        /// </summary>
        public Predicate<object> OKCondition
        {
            get { return _okCondition; }
            set { _okCondition = value; }
        }

        /// <summary>
        /// When the abort button can be pressed.
        /// </summary>
        public Predicate<object> AbortCondition
        {
            get { return _abortCondition; }
            set { _abortCondition = value; }
        }

        public ICommand OkCommand { get; private set; }

        public ICommand AbortCommand { get; private set; }

        #endregion

        #region Constructor

        public GUIDialog()
        {
            // The lambdas read OKCondition and AbortCondition on every call, so a condition
            // assigned after construction still takes effect.
            OkCommand = new RelayCommand(x => RaiseOkClicked(), x => OKCondition(x));
            AbortCommand = new RelayCommand(x => RaiseAbortClicked(), x => AbortCondition(x));
            SetResourceReference(StyleProperty, DialogStyleKey);
        }

        #endregion

        #region Public methods

        public void ShowDialog()
        {
            // Only changes visibility; no event is raised on showing.
            Visibility = Visibility.Visible;
        }

        public void HideDialog()
        {
            Visibility = Visibility.Collapsed;
            // No subscribers means nothing is raised.
            if (DialogIsHidingEvent != null)
                DialogIsHidingEvent();
        }

        /// <summary>
        /// Hides the dialog as its abort button does.
        /// </summary>
        public void StartToHideDialog()
        {
            // Abort listeners run first, while the dialog is still shown; only then is the host
            // asked to hide it.
            RaiseAbortClicked();
            RaiseDialogHideIsRequested();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Protected so a derived dialog can ask its host to hide it, for example after handling
        /// OK, which does not hide it by itself.
        /// </summary>
        protected void RaiseDialogHideIsRequested()
        {
            if (DialogHideIsRequested != null)
                DialogHideIsRequested();
        }

        #endregion

        #region Private methods

        private void RaiseOkClicked()
        {
            if (OkClickedEvent != null)
                OkClickedEvent();
        }

        private void RaiseAbortClicked()
        {
            if (AbortClickedEvent != null)
                AbortClickedEvent();
        }

        #endregion
    }
}
