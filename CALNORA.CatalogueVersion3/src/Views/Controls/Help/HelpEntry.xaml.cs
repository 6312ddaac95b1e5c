/*
 * A collapsible help item that exposes a title, a description, flags for a top and a bottom line,
 * and two font sizes as dependency properties. Two click handlers toggle the description. Opening
 * shows the description and the close button and hides the open button; closing reverses all three
 * changes. Each handler sets all three elements, so exactly one of the two buttons is visible
 * after any click.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Help
{
    public partial class HelpEntry : UserControl
    {
        #region DependencyProperties

        /// <summary>
        /// Defaults to the text "No Title" rather than null, so reading Title on an entry that
        /// never set it returns that text.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
                DependencyProperty.Register("Title", typeof(string), typeof(HelpEntry)
                    , new PropertyMetadata("No Title"));

        /// <summary>
        /// Like Title, the description has a non-null default, "No Description".
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
                DependencyProperty.Register("Description", typeof(string), typeof(HelpEntry)
                    , new PropertyMetadata("No Description"));

        /// <summary>
        /// By default an entry has a top line and no bottom line; nothing in this class reads these
        /// flags.
        /// </summary>
        public static readonly DependencyProperty IsShowTopLineProperty =
                DependencyProperty.Register("IsShowTopLine", typeof(bool), typeof(HelpEntry)
                    , new PropertyMetadata(true));

        public static readonly DependencyProperty IsShowBottomLineProperty =
                DependencyProperty.Register("IsShowBottomLine", typeof(bool), typeof(HelpEntry)
                    , new PropertyMetadata(false));

        public static readonly DependencyProperty TitleTextSizeProperty =
                DependencyProperty.Register("TitleTextSize", typeof(double), typeof(HelpEntry)
                    , new PropertyMetadata(14.0));

        public static readonly DependencyProperty TextSizeProperty =
                DependencyProperty.Register("TextSize", typeof(double), typeof(HelpEntry)
                    , new PropertyMetadata(12.0));

        #endregion DependencyProperties

        #region Public Properties

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public bool IsShowTopLine
        {
            get { return (bool)GetValue(IsShowTopLineProperty); }
            set { SetValue(IsShowTopLineProperty, value); }
        }

        public bool IsShowBottomLine
        {
            get { return (bool)GetValue(IsShowBottomLineProperty); }
            set { SetValue(IsShowBottomLineProperty, value); }
        }

        public double TitleTextSize
        {
            get { return (double)GetValue(TitleTextSizeProperty); }
            set { SetValue(TitleTextSizeProperty, value); }
        }

        public double TextSize
        {
            get { return (double)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        #endregion Public Properties

        #region Constructor

        public HelpEntry()
        {
            // The named elements OpenDescription, CloseDescription and DescriptionText come from
            // the markup, so this call must run before either click handler uses them.
            InitializeComponent();
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Expands the entry by showing the description and the close button and collapsing the
        /// open button.
        /// </summary>
        private void OpenDescription_Click(object sender, RoutedEventArgs e)
        {
            DescriptionText.Visibility = Visibility.Visible;
            CloseDescription.Visibility = Visibility.Visible;
            OpenDescription.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Collapses the entry by reversing the three changes in OpenDescription_Click. Collapsed
        /// rather than Hidden frees the description's layout space.
        /// </summary>
        private void CloseDescription_Click(object sender, RoutedEventArgs e)
        {
            OpenDescription.Visibility = Visibility.Visible;
            CloseDescription.Visibility = Visibility.Collapsed;
            DescriptionText.Visibility = Visibility.Collapsed;
        }

        #endregion Events
    }
}
