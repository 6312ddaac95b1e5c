/*
 * A help panel for publications that offers two dependency-property font sizes, one for titles and
 * one for body text. Setting them from a parent or a style adjusts the panel without code changes;
 * the constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Help
{
    public partial class PublicationHelp : UserControl
    {
        /// <summary>
        /// Title size, defaulting to 14.0 when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty TitleTextSizeProperty =
                DependencyProperty.Register("TitleTextSize", typeof(double), typeof(PublicationHelp)
                    , new PropertyMetadata(14.0));

        /// <summary>
        /// Body size, defaulting to 12.0; no change callback is registered, so setting it runs no
        /// code in this class.
        /// </summary>
        public static readonly DependencyProperty TextSizeProperty =
                DependencyProperty.Register("TextSize", typeof(double), typeof(PublicationHelp)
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

        public PublicationHelp()
        {
            // Loads the XAML half of this partial class.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
