using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using log4net;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.SearchApplication;
using CALNORA.CatalogueVersion3.SearchApplication.Reading;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.ViewModels;

namespace CALNORA.CatalogueVersion3.UserControls
{
    public class SearchbarComboBox : ComboBox
    {
        #region Private Variables
        private static readonly ILog Log = log4net.LogManager.GetLogger("SearchbarComboBox");

        private int _caretPosition;
        #endregion Private Variables

        #region Properties
        /// <summary>
        /// Defaults to true, so suggestions are requested unless a binding or setter turns them
        /// off.
        /// </summary>
        public static readonly DependencyProperty IsSuggestionModulActiveProperty =
                DependencyProperty.Register("IsSuggestionModulActive", typeof(Boolean),
                typeof(SearchbarComboBox),
                new UIPropertyMetadata(true, IsSuggestionModulActiveChangedCallBack));

        /// <summary> 
        /// Carret position of the search input box.
        /// </summary> 
        private int CaretPosition
        {
            get
            {
                return _caretPosition;
            }
            set
            {
                _caretPosition = value;
            }
        }

    /// <summary> 
    /// Search input box as textbox. This is the inner textbox of the combobox.
    /// </summary>   
    protected TextBox SearchInputBox { get; set; }

    /// <summary> 
    /// Reset button to delete the current input in the box.
    /// </summary>   
    protected Button ResetButton { get; set; }

    /// <summary> 
    /// Search button to start the search without enter.
    /// </summary>   
    protected Button SearchButton { get; set; }

    /// <summary> 
    /// Read or write the current user input of the box.
    /// </summary> 
    public string CurrentSearchWord
    {
        get
        {
            string searchWord = "";
            if (SearchInputBox != null)
            {
                searchWord = SearchInputBox.Text;
            }
            return searchWord;
        }
        private set
        {
            if (SearchInputBox != null)
            {
                SearchInputBox.Text = value;
            }
        }
    }

    /// <summary> 
    /// Read out if the inner not wraped text is larger then the search box.
    /// </summary> 
    public bool IsSearchWordBiggerThanSearchBox
    {
        get
        {
            // Measured with the current culture, left-to-right flow and the input box font; the
            // brush plays no part in the width.
            bool result = false;
            if (SearchInputBox != null)
            {

                Typeface typeface = new Typeface(SearchInputBox.FontFamily,
                    SearchInputBox.FontStyle,
                    SearchInputBox.FontWeight,
                    SearchInputBox.FontStretch);

                FormattedText formattedText =
                  new FormattedText(SearchInputBox.Text,
                                    System.Globalization.CultureInfo.CurrentCulture,
                                    FlowDirection.LeftToRight,
                                    typeface,
                                    SearchInputBox.FontSize,
                                    Brushes.Black);

                // Compares against ActualWidth, which is zero before layout, so any non-empty text
                // counts as too wide until the box has been measured.
                if (formattedText.Width > SearchInputBox.ActualWidth)
                {
                    result = true;
                }
            }
            return result;
        }
    }

    /// <summary> 
    /// Read or write if the suggestion module searching is active.
    /// </summary> 
    public bool IsSuggestionModulActive
    {
        get { return (bool)GetValue(IsSuggestionModulActiveProperty); }
        set { SetValue(IsSuggestionModulActiveProperty, value); }
    }

    /// <summary> 
    /// States call back event for the IsSuggestionModulActive property.
    /// </summary> 
    private static void IsSuggestionModulActiveChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        (obj as SearchbarComboBox).IsSuggestionModulActive = (bool)args.NewValue;
    }
    #endregion Properties

    #region Commands

    /// <summary> 
    /// Command to start the search within the database.
    /// </summary> 
    public ICommand SearchCommand { get; internal set; }

    /// <summary> 
    /// Define if the search command is executable.
    /// </summary> 
    /// <param name="obj">Command Object</param>
    /// <returns>true if comand should be executed or else false</returns>
    public bool CanExecuteSearchCommand(object obj)
    {
        bool result = false;
        if (SearchInputBox != null)
        {
            // Allows searching with an empty box, which resets results, or with two or more
            // characters; a single character is blocked, matching the two-character minimum for
            // suggestions.
            result = CurrentSearchWord.Length == 0 || CurrentSearchWord.Length > 1;
        }

        return result;
    }

    /// <summary> 
    /// Start to search within database.
    /// </summary> 
    /// <param name="obj">Command Object</param>
    /// 
    public void SearchExecute(object obj)
    {
        if (CurrentSearchWord.Length > 0)
        {
            // Only a non-empty search swaps the search button for the reset button; an empty
            // search leaves the buttons as they are.
            HideSearchButton();
            ShowResetButton();
            SearchInputBox.Focus();
        }

        StartSearching();
    }

    private void InitializSearchCommand()
    {
        try
        {
            // Built before the template is applied, because OnApplyTemplate binds the Return key
            // and the search button to this command.
            this.SearchCommand = new RelayCommand(SearchExecute, CanExecuteSearchCommand);
        }
        catch (System.ArgumentNullException ex)
        {
            Log.Error(string.Format("Unable to initialize search command due to: {0}", ex.Message), ex);
        }
    }

    /// <summary> 
    /// Command to delete the current search word if it exists
    /// </summary> 
    public ICommand ResetCommand { get; internal set; }

    /// <summary> 
    /// Define if the reset command is executable.
    /// </summary> 
    /// <param name="obj">Command Object</param>
    /// <returns>true if comand should be executed or else false</returns>
    public bool CanExecuteResetCommand(object obj)
    {
        bool result = false;
        if (SearchInputBox != null)
        {
            result = CurrentSearchWord.Length > 0;
        }

        return result;
    }

    /// <summary> 
    /// Delete the current input (text) in the search box.
    /// </summary> 
    /// <param name="obj">Command Object</param>
    /// 
    public void ResetExecute(object obj)
    {
        // Clears the text first, so the search that follows raises SearchClicked with an empty
        // word.
        ResetSearchWordWithoutSearching();

        StartSearching();
    }
    #endregion Commands

    #region Events
    /// <summary> 
    /// Delegate for the search event.
    /// </summary> 
    public delegate void ExecuteSearchDelegate(string searchWords);

    /// <summary> 
    /// Arise if the user execute a search within the data base.
    /// </summary>
    public event ExecuteSearchDelegate SearchClicked;
    #endregion Events

    #region Creator
    /// <summary> 
    /// Creates a SearchboxComboBox with its own template and base behavior.
    /// </summary> 
    public SearchbarComboBox()
    {
        // The style is set before the other setup so the template that supplies the named parts
        // comes from SearchbarComboBoxStyle; if that resource is not found, the default template
        // is kept and the parts may be missing.
        SetSearchbarStyle();
        InitializeBaseClass();
        SubscripeBaseEvents();
        // Commands must exist before OnApplyTemplate runs, otherwise the input binding and button
        // commands would receive null.
        InitializeCommands();
    }
    #endregion Creator

    #region Initializations
    /// <summary> 
    /// Initialize all neccessary base classes of combobox.
    /// </summary>
    private void InitializeBaseClass()
    {
        ActivateTextInput();
        // With the built-in text search turned off, typing does not auto-select a matching item,
        // so suggestion entries never overwrite the user's input.
        DisableTextSearch();
    }

    /// <summary> 
    /// Subscripe all neccessary base events of combobox.
    /// </summary>
    private void SubscripeBaseEvents()
    {
        this.IsVisibleChanged += SearchbarComboBox_IsVisibleChanged;
        this.LostFocus += SearchbarComboBox_LostFocus;
    }

    /// <summary> 
    /// Subscripe all neccessary command of combobox.
    /// </summary>
    private void InitializeCommands()
    {
        InitializSearchCommand();
        InitializResetCommand();
    }

    /// <summary> 
    /// Initializ the reset command.
    /// </summary>
    private void InitializResetCommand()
    {
        this.ResetCommand = new RelayCommand(ResetExecute, CanExecuteResetCommand);
    }

    /// <summary> 
    /// Define the style of the combobox.
    /// </summary> 
    private void SetSearchbarStyle()
    {
        System.Windows.Style searchbarComboBoxStyle = this.FindResource("SearchbarComboBoxStyle") as System.Windows.Style;
        if (searchbarComboBoxStyle != null)
        {
            this.Style = searchbarComboBoxStyle;
        }
    }

    /// <summary> 
    /// Set the combobox that the auto search by keydown is disabled.
    /// </summary> 
    private void DisableTextSearch()
    {
        this.IsTextSearchEnabled = false;
    }

    /// <summary> 
    /// Set the combobox that key inputs allowed.
    /// </summary> 
    private void ActivateTextInput()
    {
        this.IsEditable = true;
    }
    #endregion Initializations

    #region Base Behavior

    /// <summary> 
    /// Search object (ComboBox item) are fully redrawn or changed.
    /// </summary> 
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // PART_EditableTextBox is the inner editable text box of the combobox template; without it
        // the search word always reads as empty and the commands stay disabled.
        var templateChild = this.GetTemplateChild("PART_EditableTextBox");
        if (templateChild != null)
        {
            var box = templateChild as TextBox;
            if (box != null)
            {
                SearchInputBox = box;
                SearchInputBox.TextChanged += TextBox_TextChanged;
                SearchInputBox.SelectionChanged += TextBox_SelectionChanged;

                var searchInputbinding = new InputBinding(SearchCommand, new KeyGesture(Key.Return));
                SearchInputBox.InputBindings.Add(searchInputbinding);
            }
        }

        templateChild = this.GetTemplateChild("SearchButton");
        if (templateChild != null)
        {
            var box = templateChild as Button;
            if (box != null)
            {
                SearchButton = box;
                SearchButton.Command = SearchCommand;
            }
        }

        templateChild = this.GetTemplateChild("ResetButton");
        if (templateChild != null)
        {
            var box = templateChild as Button;
            if (box != null)
            {
                ResetButton = box;
                ResetButton.Command = ResetCommand;

                // The reset button starts hidden; it appears only after a non-empty search has
                // been run.
                HideResetButton();
            }
        }
    }
    #endregion Base Behavior

    #region Key Events

    /// <summary> 
    /// Sets special keydown  behavior for searches.
    /// </summary> 
    /// <param name="e">Parameter containing the state of the key input</param>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Down)
        {
            if (this.HasItems)
            {
                // If the typed text is not one of the suggestions, Down selects the first one.
                if (!this.Items.Contains(this.Text))
                {
                    this.SelectedIndex = 0;
                }
                else
                {
                    // The counter starts at 1 and stops at the first match, so it ends as the
                    // index after the match. For example, a match at index 2 gives i = 3, which is
                    // selected only if there are more than 3 items.
                    int i = 1;
                    foreach (var item in this.Items)
                    {
                        if (item.ToString().Equals(Text))
                        {
                            break;
                        }
                        i++;
                    }
                    if (Items.Count > i)
                    {
                        this.SelectedIndex = i;
                    }
                }
            }
        }
        else if (e.Key == Key.Return)
        {
            // Return is handled here and not passed to the base class, so the combobox's own
            // Return handling and the text box's Return binding do not run; the search runs once,
            // through the search command as from the search button.
            if (SearchCommand.CanExecute(null))
            {
                SearchCommand.Execute(null);
            }
            e.Handled = true;
        }
        else
        {
            // forwarding to base funtionality
            base.OnPreviewKeyDown(e);
        }
    }
    #endregion Key Events

    #region Search Behavior
    /// <summary> 
    /// Close the search suggestions on element lost focus.
    /// </summary> 
    /// <param name="e">Parameter containing the state of the focus</param>
    private void SearchbarComboBox_LostFocus(object sender, RoutedEventArgs e)
    {
        if (IsDropDownOpen)
        {
			IsDropDownOpen = false;
        }
    }

	/// <summary> 
	/// Start the current search.
	/// </summary> 
	private void StartSearching()
	{
		IsDropDownOpen = false;

		// Moving the caret to the start makes a long search word show its beginning after the
		// search.
		if (IsSearchWordBiggerThanSearchBox)
		{
			SearchInputBox.CaretIndex = 0;
			SearchInputBox.SelectionStart = 0;
			SearchInputBox.SelectionLength = 0;
		}
		RaiseSearchClicked();
	}

    /// <summary> 
    /// Callback of visible change event to bind search requests.
    /// </summary> 
    /// <param name="sender">Sender of event</param>
    /// <param name="e">Event parameter which contains the sate of visible changed</param>
    private void SearchbarComboBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        try
        {
            if (Core.CurrentRuntime.SolrSearchServer != null)
            {
                SolrSearchApplication searchServer = Core.CurrentRuntime.SolrSearchServer;
                if (this.IsVisible)
                {
                    // The handler is subscribed only while the control is visible and removed when
                    // it is hidden, so hidden instances stop receiving suggestion answers.
                    searchServer.SuggesterAnswerArrivedEvent += SolrSearchServer_SuggesterAnswerArrivedEvent;
                }
                else
                {
                    searchServer.SuggesterAnswerArrivedEvent -= SolrSearchServer_SuggesterAnswerArrivedEvent;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(string.Format("Unable to bind SolrSearchServer_SuggesterAnswerArrivedEvent event handler to Solr search server due to: {0}", ex.Message), ex);
        }
    }

    /// <summary> 
    /// Callback of Textbox_TextChanged event to search for search suggestions.
    /// </summary> 
    /// <param name="sender">Sender of event</param>
    /// <param name="e">Event parameter which contains the sate of text change event</param>
    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        var textbox = sender as TextBox;
        if (textbox != null)
        {
            String searchInput = textbox.Text;

            if (SelectedItem != null)
            {
                // Editing the text while a suggestion is selected clears the selection and then
                // puts the typed text back, because clearing the selection can change the text.
                this.Dispatcher.Invoke(() =>
                {
                    this.SelectedItem = null;
                    textbox.Text = searchInput;
                });
            }

            // Suggestions are requested only from two characters on; shorter input clears and
            // closes the list.
            if (searchInput != null && searchInput.Length > 1)
            {
                SearchForSuggestions(searchInput);
            }
            else
            {
                HideSuggestions();
            }
            // Any edit shows the search button and hides the reset button again, until the next
            // non-empty search.
            HideResetButton();
            ShowSearchButton();
        }
    }

    /// <summary> 
    /// Send search suggester request to the search server to request search suggestions.
    /// </summary> 
    /// <param name="searchInput">The search suggester request</param>
    private void SearchForSuggestions(string searchInput)
    {
        // Reads SolrSearchServer without a null check, unlike the visibility handler.
        if (this.IsVisible && IsSuggestionModulActive)
        {
            Core.CurrentRuntime.SolrSearchServer.RequestSuggester(searchInput, Core.CurrentRuntime.CurrentLanguage.Culture);
        }
    }

    /// <summary> 
    /// Callback of Textbox_SelectionChanged event to calculate current carret position.
    /// </summary> 
    /// <param name="sender">Sender of event</param>
    /// <param name="e">Event parameter which contains the sate of text carret position change event</param>
    private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
    {
        var textbox = sender as TextBox;
        if (textbox != null)
        {
            // While the suggestion list is open, the caret is moved to the end of the selected
            // part of the text.
            if (IsDropDownOpen && textbox.SelectionLength > 0)
            {
                CaretPosition = textbox.SelectionLength;
                textbox.CaretIndex = CaretPosition;
            }
            if (textbox.SelectionLength == 0 && textbox.CaretIndex != 0)
            {
                CaretPosition = textbox.CaretIndex;
            }
        }
    }

    /// <summary> 
    /// Callback of SuggesterAnswerArrivedEvent event to show search suggestions.
    /// </summary>  
    /// <param name="searchRequestAnswer">Result of finished search suggester requests</param>
    private void SolrSearchServer_SuggesterAnswerArrivedEvent(StringBuilder searchRequestAnswer)
    {
        // The answer may arrive off the UI thread, so every change to the combobox below goes
        // through Dispatcher.Invoke.
        var suggestResultReader = new SuggesterResultReader(searchRequestAnswer);
        var suggestions = suggestResultReader.createSuggestionList();
        if (suggestions != null && suggestions.Count > 0)
        {
            this.Dispatcher.Invoke(() =>
            {
                this.ItemsSource = suggestions;
                ShowSuggestions();
            });

        }
        else
        {
            this.Dispatcher.Invoke(() =>
            {
                HideSuggestions();
            });
        }
    }

    /// <summary> 
    /// Shows the open state of the suggestions view.
    /// </summary> 
    private void ShowSuggestions()
    {
        IsDropDownOpen = true;
    }

    /// <summary> 
    /// Hides the open state of the suggestions view and delete the suggestions list.
    /// </summary> 
    private void HideSuggestions()
    {
        IsDropDownOpen = false;
        // An empty list is assigned rather than null, so the items source is never left null.
        this.ItemsSource = new List<string>();
    }
    #endregion

    #region Content behavior
    /// <summary> 
    /// Just reset the current search text.
    /// </summary> 
    /// 
    public void ResetSearchWordWithoutSearching()
    {
        CurrentSearchWord = "";
        HideResetButton();
        ShowSearchButton();
    }

    /// <summary> 
    /// Hide search button within search box.
    /// </summary> 
    private void HideSearchButton()
    {
        if (SearchButton == null)
        {
            return;
        }
        SearchButton.Visibility = System.Windows.Visibility.Collapsed;
    }

    /// <summary> 
    /// Show search button within search box.
    /// </summary> 
    private void ShowSearchButton()
    {
        if (SearchButton == null)
        {
            return;
        }
        SearchButton.Visibility = System.Windows.Visibility.Visible;
    }

    /// <summary> 
    /// Hide reset button within search box.
    /// </summary> 
    private void HideResetButton()
    {
        if (ResetButton == null)
        {
            return;
        }
        ResetButton.Visibility = System.Windows.Visibility.Collapsed;
    }

    /// <summary> 
    /// Show reset button within search box.
    /// </summary> 
    private void ShowResetButton()
    {
        if (ResetButton == null)
        {
            return;
        }
        ResetButton.Visibility = System.Windows.Visibility.Visible;
    }
    #endregion

    #region Events Raisers

    /// <summary> 
    /// Raise search clicked.
    /// </summary> 
    private void RaiseSearchClicked()
    {
        // The search word is read when the event is raised, so it reflects the text at that
        // moment.
        if (SearchClicked != null)
        {
            SearchClicked(CurrentSearchWord);
        }
    }
    #endregion Events Raisers
}
}
