/*
 * Declares a help user control with two bindable double sizes, a title size defaulting to 14 and a
 * body text size defaulting to 12, which styles or bindings can override; the constructor only
 * loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Help
{
    public partial class ImageViewerHelp : UserControl
    {
        public double TitleTextSize
        {
            get { return (double)GetValue(TitleTextSizeProperty); }
            set { SetValue(TitleTextSizeProperty, value); }
        }

        /// <summary>
        /// Registered without validation or change callback, so any double, including zero or
        /// negative, is accepted.
        /// </summary>
        public static readonly DependencyProperty TitleTextSizeProperty =
            DependencyProperty.Register(nameof(TitleTextSize), typeof(double), typeof(ImageViewerHelp), new PropertyMetadata(14.0));

        public double TextSize
        {
            get { return (double)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        public static readonly DependencyProperty TextSizeProperty =
            DependencyProperty.Register(nameof(TextSize), typeof(double), typeof(ImageViewerHelp), new PropertyMetadata(12.0));

        public ImageViewerHelp()
        {
            InitializeComponent();
        }
    }
}
