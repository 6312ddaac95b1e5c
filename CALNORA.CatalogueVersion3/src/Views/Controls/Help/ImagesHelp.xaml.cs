/*
 * A help panel for images that exposes a title font size and a body font size as dependency
 * properties for markup or bindings to set. Nothing else happens beyond loading its markup.
 */
using System.Windows;
using System.Windows.Controls;


namespace CALNORA.CatalogueVersion3.Views.Controls.Help
{
    public partial class ImagesHelp : UserControl
    {
        /// <summary>
        /// Default title size is 14.0; a value set locally, by style or by binding takes precedence
        /// over it.
        /// </summary>
        public static readonly DependencyProperty TitleTextSizeProperty =
            DependencyProperty.Register("TitleTextSize", typeof(double), typeof(ImagesHelp)
                , new PropertyMetadata(14.0));

        /// <summary>
        /// Default body size is 12.0; it is kept separate from the title size so each can change
        /// independently.
        /// </summary>
        public static readonly DependencyProperty TextSizeProperty =
            DependencyProperty.Register("TextSize", typeof(double), typeof(ImagesHelp)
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

        public ImagesHelp()
        {
            // Loads the paired XAML markup for this partial class.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
