/*
 * A help panel for the PDF viewer that holds a title font size and a body font size as dependency
 * properties with defaults of 14.0 and 12.0. The constructor does nothing but load the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Help
{
    public partial class PDFViewerHelp : UserControl
    {
        /// <summary>
        /// Registered with PDFViewerHelp as owner, so it can only be set on instances of this
        /// control type.
        /// </summary>
        public static readonly DependencyProperty TitleTextSizeProperty =
                DependencyProperty.Register("TitleTextSize", typeof(double), typeof(PDFViewerHelp)
                    , new PropertyMetadata(14.0));

        /// <summary>
        /// Body text size, default 12.0; any double is accepted because no validation callback is
        /// registered.
        /// </summary>
        public static readonly DependencyProperty TextSizeProperty =
                DependencyProperty.Register("TextSize", typeof(double), typeof(PDFViewerHelp)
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

        public PDFViewerHelp()
        {
            // Builds the control from its XAML; the size defaults come from metadata and do not
            // depend on this call.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
