/*
 * Provides a button control that, once an asset is bound through the AssignedAsset dependency
 * property, builds a dialog on click saying the asset's collection publication is not published.
 * It then hands that dialog to the main window to show. The change callback only acts when the new
 * value is a non-null Asset.
 */
using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Views.Dialogs;

namespace CALNORA.CatalogueVersion3.Views.Buttons
{
    /// <summary>
    /// Interaction logic for IsNotPublishedButton.xaml
    /// </summary>
    public partial class IsNotPublishedButton : UserControl
    {
        #region dependency properties

        /// <summary>
        /// The default value is null, so a button with no binding has no asset and ignores clicks.
        /// </summary>
        public static readonly DependencyProperty AssignedAssetProperty =
            DependencyProperty.Register("AssignedAsset", typeof(Asset), typeof(IsNotPublishedButton),
                new PropertyMetadata(null, AsiggendAssetChangedCallBack));

        public Asset AssignedAsset
        {
            get { return (Asset)GetValue(AssignedAssetProperty); }
            set { SetValue(AssignedAssetProperty, value); }
        }

        private static void AsiggendAssetChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IsNotPublishedButton button = d as IsNotPublishedButton;
            if (button == null) return;
            Asset asset = e.NewValue as Asset;
            if (asset != null)
            {
                button.AssignedAsset = asset;
            }
        }

        #endregion

        public IsNotPublishedButton()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Without an assigned asset no dialog is built or shown.
            if (AssignedAsset == null) return;

            // Each click builds a fresh dialog for the asset assigned at that moment, so a later
            // binding change shows in the next dialog.
            var dialog = new CollectionPublicationNotPublishedDialog(AssignedAsset);
            Core.CurrentRuntime.MainWindow.ShowUserDialog(dialog);
        }
    }
}
