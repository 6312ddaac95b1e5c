/*
 * A help panel for collections that carries two font sizes, one for titles and one for body text,
 * as dependency properties, so markup, styles or bindings can set them. The constructor only loads
 * the control's markup.
 */
using System.Windows;
using System.Windows.Controls;


namespace CALNORA.CatalogueVersion3.Views.Controls.Help
{
    public partial class CollectionsHelp : UserControl
    {
        /// <summary>
        /// Registered against CollectionsHelp with a default of 14.0, which applies whenever no
        /// local, styled or bound value is set.
        /// </summary>
        public static readonly DependencyProperty TitleTextSizeProperty =
            DependencyProperty.Register("TitleTextSize", typeof(double), typeof(CollectionsHelp)
                , new PropertyMetadata(14.0));

        public static readonly DependencyProperty TextSizeProperty =
            DependencyProperty.Register("TextSize", typeof(double), typeof(CollectionsHelp)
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
        public CollectionsHelp()
        {
            // Builds the control from its paired XAML; without this call the control has no
            // content.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
