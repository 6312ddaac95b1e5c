/*
 * Code-behind for a converter unit list with a collapsible detail grid. It passes the Units list
 * box to the base view and shows or hides the grid from IsDetailVisible. Each title text box gets
 * click handlers that select its unit and, unless the unit's name was modified, takes its text
 * from a resource keyed by the unit's ID.
 */
#region

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using log4net;
using CALNORA.CatalogueVersion3.UserControls;
using Unit = CALNORA.CatalogueVersion3.Converter.Unit;

#endregion

namespace CALNORA.CatalogueVersion3.Views.Controls.Views.Converter {
  public partial class ConverterUnitViewDetails : UnitDetailView {
    #region Fields

    private static readonly ILog Log = LogManager.GetLogger("ConverterUnitViewDetails");

    #endregion

    #region Constructors and Destructors

    public ConverterUnitViewDetails() {
      InitializeComponent();
      InternalListBox = Units;
      // Runs on every property change, so the grid's visibility is re-read each time any property
      // changes.
      PropertyChanged += ConverterUnitViewDetails_PropertyChanged;
      Loaded += ConverterUnitViewDetails_Loaded;
    }

    #endregion

    #region Event Handling

    private void ConverterUnitViewDetails_Loaded(object sender, RoutedEventArgs e) {
      IsDetailVisible = false;
    }

    private void ConverterUnitViewDetails_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      // Dispatcher.Invoke runs the visibility change on the UI thread, even if PropertyChanged is
      // raised from another thread.
      Dispatcher.Invoke(() => {
                          if (IsDetailVisible)
                            GridUnitsDetail.Visibility = Visibility.Visible;
                          else
                            GridUnitsDetail.Visibility = Visibility.Collapsed;
                        });
    }

    private void Units_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      ListBox listBox = sender as ListBox;
      if (listBox == null)
        return;

      IsAItemSelected = listBox.SelectedItems.Count > 0;
    }

    private void TextBox_Loaded(object sender, RoutedEventArgs e) {
      TextBox textBox = sender as TextBox;
      if (textBox == null)
        return;

      // Passing true for handledEventsToo lets clicks reach the handler even after the TextBox
      // marks them handled.
      textBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(Title_MouseClicked), true);
      textBox.AddHandler(MouseRightButtonDownEvent, new MouseButtonEventHandler(Title_MouseClicked), true);

      textBox.UndoLimit = 0;

      Unit unit = textBox.Tag as Unit;
      if (unit == null)
        return;

      // A unit whose name was modified keeps its own text instead of the resource.
      if (unit.IsNameModified)
        return;

      try {
        // FindResource throws when no resource has this key, so a missing key is logged and the
        // text stays unbound.
        FindResource(unit.ID);
        textBox.SetResourceReference(TextBox.TextProperty, unit.ID);
      }
      catch (Exception ex) {
        Log.Error(string.Format("Unable to load resource for unit with id '{0}' and name '{1}' due to: {2}", unit.ID, unit.Name, ex.Message), ex);
      }
    }

    private void Title_MouseClicked(object sender, MouseButtonEventArgs e) {
      TextBox textBox = sender as TextBox;
      if (textBox == null)
        return;

      Unit unit = textBox.DataContext as Unit;
      if (unit == null)
        return;

      Units.SelectedItem = unit;
    }

    #endregion
  }
}
