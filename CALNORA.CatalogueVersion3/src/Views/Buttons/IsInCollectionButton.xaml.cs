/*
 * Provides a button control that, once an asset is bound through the AssignedAsset dependency
 * property, opens the main window's collection area on click and then starts a collection search
 * for that asset. The CollectionFeature property reads the collection feature from the current
 * runtime each time it is accessed.
 */
using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Models.Features;

namespace CALNORA.CatalogueVersion3.Views.Buttons
{
    /// <summary>
    /// Interaction logic for IsInCollectionButton.xaml
    /// </summary>
    public partial class IsInCollectionButton : UserControl
    {
	    #region dependency properties

	    /// <summary>
	    /// The default value is null, so a button with no binding has no asset and ignores clicks.
	    /// </summary>
	    public static readonly DependencyProperty AssignedAssetProperty =
		    DependencyProperty.Register("AssignedAsset", typeof(Asset), typeof(IsInCollectionButton),
			    new PropertyMetadata(null, AsiggendAssetChangedCallBack));

	    public Asset AssignedAsset
	    {
		    get { return (Asset)GetValue(AssignedAssetProperty); }
		    set { SetValue(AssignedAssetProperty, value); }
	    }

	    private static void AsiggendAssetChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
	    {
		    IsInCollectionButton button = d as IsInCollectionButton;
		    if (button == null) return;
		    Asset asset = e.NewValue as Asset;
		    if (asset != null)
		    {
			    button.AssignedAsset = asset;
		    }
	    }

	    #endregion

		public Feature CollectionFeature
		{
			// Nothing is cached, so each read returns the feature of whichever runtime
			// Core.CurrentRuntime holds at that moment.
			get { return Core.CurrentRuntime.CollectionFeature; }
		}

		public IsInCollectionButton()
		{
			InitializeComponent();
		}

		private void OpenCollection_Click(object sender, RoutedEventArgs e)
		{
			// Without an assigned asset the click does nothing, and neither the area nor the
			// search is started.
			if (AssignedAsset == null) return;
			Core.CurrentRuntime.MainWindow.OpenCollectionArea();
			Core.CurrentRuntime.MainWindow.StartCollectionSearch(AssignedAsset);
		}
    }
}
