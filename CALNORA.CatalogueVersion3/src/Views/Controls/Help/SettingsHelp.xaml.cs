/*
 * A help panel for settings that exposes title and body font sizes as dependency properties, so
 * they can be set from markup, styles or bindings. Constructing it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Help
{
    public partial class SettingsHelp : UserControl
    {
        /// <summary>
        /// Registered for SettingsHelp with a default of 14.0; a style or binding value overrides
        /// the default.
        /// </summary>
        public static readonly DependencyProperty TitleTextSizeProperty =
                DependencyProperty.Register("TitleTextSize", typeof(double), typeof(SettingsHelp)
                    , new PropertyMetadata(14.0));

        /// <summary>
        /// Body font size with a default of 12.0, independent of the title size.
        /// </summary>
        public static readonly DependencyProperty TextSizeProperty =
                DependencyProperty.Register("TextSize", typeof(double), typeof(SettingsHelp)
                    , new PropertyMetadata(12.0));

        #region Public Properties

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

        public SettingsHelp()
        {
            // Creates the control's content from its paired XAML.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
