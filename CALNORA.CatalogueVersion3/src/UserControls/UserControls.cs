/*
 * Provides three WPF base controls for a unit-conversion view: a unit list box, a view that groups
 * such lists by topic, and a filter control with one flag. Setting UnitSource on
 * ConverterListBoxControl runs a static callback that stores the list in AssignedUnits, whose
 * setter fires UnitSourceChangeEvent so derived controls can refresh. A derived list box passes
 * ListBox selection changes in, and they come back out as a List of Unit through
 * UnitSelectionChanged. ConverterViewControl subscribes to that event for each list registered
 * with AddUnitList and turns the sender into its position in VisualTopicList before raising
 * SelectionChangeEvent.
 */
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.Models.Converter;
using LogManager = log4net.LogManager;

namespace CALNORA.CatalogueVersion3.UserControls
{
    /// <summary>
    /// Base class to create a basic user control for a unitlist box to see all data in this control
    /// </summary>
    public class ConverterListBoxControl : UserControl, IConverterUnitList
    {
        #region  VARIABLE_DECLARATION

        private static readonly log4net.ILog Log = LogManager.GetLogger("ConverterListBoxControl");
        /// <summary>
        /// Stays null until UnitSource is first assigned, because WPF does not run the change
        /// callback for the default value.
        /// </summary>
        private List<Unit> _assignedUnits;

        #endregion

        #region  DEPENDENCY_PROPERTIES_DECLARE

        /// <summary>
        ///   Dependency property to set the unit source to the control
        /// </summary>
        public static readonly DependencyProperty UnitSourceProperty =
            DependencyProperty.Register("UnitSource",
                typeof(List<Unit>),
                typeof(ConverterListBoxControl),
                new UIPropertyMetadata(new List<Unit>(), UnitSourceChangedCallBack));

        #endregion

        #region  PROPERTIES

        /// <summary>
        /// Explicit interface member forwarding to the inherited UIElement.Visibility, so callers
        /// holding only IConverterUnitList can show or hide the control.
        /// </summary>
        System.Windows.Visibility IConverterUnitList.Visibility
        {
            get => Visibility;

            set => Visibility = value;
        }

        protected List<Unit> AssignedUnits
        {
            get
            {
                return _assignedUnits;
            }

            // Only UnitSourceChangedCallBack writes this, and every write notifies subclasses,
            // whether or not the new list differs from the old one.
            private set
            {
                _assignedUnits = value;
                RaiseUnitSourceChange();
            }
        }

        /// <summary>
        ///   gets or sets the unit source, in which the unit list stays. That means that, if the
        ///   sources of the control should be changed (from which units should be shown).
        /// </summary>
        public List<Unit> UnitSource
        {
            get
            {
                return (List<Unit>)GetValue(UnitSourceProperty);
            }

            set
            {
                SetValue(UnitSourceProperty, value);
            }
        }

        /// <summary>
        ///   gets all selected items from the listbox
        /// </summary>
        public virtual List<Unit> SelectedItems
        {
            get
            {
                Log.Warn("SelectedItems method is not implemented.");
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        ///   true if an object is selected, false if no item is selected
        /// </summary>
        public virtual bool IsAnItemSelected
        {
            get
            {
                Log.Warn("IsAnItemSelected method is not implemented.");
                throw new System.NotImplementedException();
            }
        }

        #endregion

        #region EVENT HANDLER

        /// <summary>
        /// Raised after AssignedUnits is replaced; derived controls subscribe to rebuild their
        /// displayed items.
        /// </summary>
        protected event Action UnitSourceChangeEvent;

        public event IConverterUnitListHandler.UnitSelectionChangedHandler UnitSelectionChanged;

        #endregion

        #region EVENT RAISING

        private void RaiseUnitSourceChange()
        {
            // Without subscribers the event is null and invoking it would throw.
            if (UnitSourceChangeEvent != null)
            {
                UnitSourceChangeEvent();
            }
        }

        protected void RaiseUnitSelectionChanged(List<Unit> selectedUnits)
        {
            if (UnitSelectionChanged != null)
            {
                UnitSelectionChanged(this, selectedUnits);
            }
        }

        #endregion

        #region EVENT HANDLING

        /// <summary>
        ///   handles all selection changes, which can occure while browsing over the
        ///   unitlist box by pressing up/down arrow keys.
        /// </summary>
        /// <param name="listBox">
        ///   the listbox, on which the selection changed event was occured
        /// </param>
        protected void SelectionOnUnitListBoxChangedHandler(ListBox listBox)
        {
            // Holds every item currently selected in the list box, not just the one that changed.
            var selectedItems = listBox.SelectedItems;

            CheckSelectedItemsAndRaiseSelectionChanged(selectedItems);
        }

        /// <summary>
        /// By default an empty selection raises nothing; with false, listeners receive an empty
        /// list instead. For example, two selected Unit items produce a two-element list; an item
        /// that is not a Unit is added as null because of the as cast.
        /// </summary>
        private void CheckSelectedItemsAndRaiseSelectionChanged(IList selectedItems, bool exitWhenNullItemsSelected = true)
        {
            if ((selectedItems.Count == 0) & exitWhenNullItemsSelected)
            {
                return;
            }

            List<Unit> selectedUnitList = new List<Unit>();

            foreach (var selectedItem in selectedItems)
            {
                selectedUnitList.Add(selectedItem as Unit);
            }

            RaiseUnitSelectionChanged(selectedUnitList);
        }

        protected void CreateTextboxLoadedEventHandler(TextBox textBox, MouseButtonEventHandler clickedEventhandler)
        {
            // Passing true for handledEventsToo lets the handler run even though TextBox marks
            // left mouse-down events as handled itself.
            textBox.AddHandler(MouseLeftButtonDownEvent, clickedEventhandler, true);
            textBox.AddHandler(MouseRightButtonDownEvent, clickedEventhandler, true);
            // An undo limit of zero keeps no undo history for edits in this box.
            textBox.UndoLimit = 0;
        }

        protected void MouseClickedOnTextBoxHandler(TextBox textBox, ListBox listBox)
        {
            var value = textBox.DataContext;
        }

        private static void UnitSourceChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as ConverterListBoxControl).AssignedUnits = (List<Unit>)args.NewValue;
        }

        #endregion

        public virtual void SelectFirstUnit()
        {
            Log.Warn("SelectFirstUnit method is not implemented.");
            throw new System.NotImplementedException();
        }

        /// <summary>
        ///    correct wrong selection in UnitList
        /// </summary>
        public virtual void ResetSelection()
        {
            Log.Warn("ResetSelection is not implemented.");
            throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// Keeps one VisualTopic per registered unit list and reports which list's selection changed by
    /// its position in VisualTopicList.
    /// </summary>
    public class ConverterViewControl : UserControl
    {
        #region Variablen

        private List<VisualTopic> _visualTopicList;
        private bool _isSelectionChanging;

        #endregion

        #region Properties

        protected List<VisualTopic> VisualTopicList
        {
            get
            {
                return _visualTopicList;
            }

            set
            {
                _visualTopicList = value;
            }
        }

        protected bool IsSelectionChanging
        {
            get
            {
                return _isSelectionChanging;
            }

            set
            {
                _isSelectionChanging = value;
            }
        }

        #endregion

        public ConverterViewControl()
        {
            // Created here so AddUnitList can append entries before any other setup.
            VisualTopicList = new List<VisualTopic>();
        }

        protected delegate void SelectionChangeHandler(int newTopicIndex);

        protected event SelectionChangeHandler SelectionChangeEvent;

        protected void ChangeTopicEntries(ListBox listView, List<Topic> topics)
        {
            // WPF rejects setting ItemsSource while Items still holds directly added entries, so
            // those are cleared first; once a source is bound, assigning a new one simply replaces
            // it.
            if (listView.ItemsSource == null)
            {
                listView.Items.Clear();
            }
            listView.ItemsSource = topics;
        }

        protected void AddUnitList(IConverterUnitList unitList, string topicGuiID)
        {
            // Each call adds one more subscription, so registering the same list twice makes it
            // report through both entries.
            unitList.UnitSelectionChanged += Unit_SelectionChanged;

            // The entry's position in VisualTopicList is the index later sent with
            // SelectionChangeEvent.
            VisualTopic newEntry = new VisualTopic(unitList, topicGuiID);
            VisualTopicList.Add(newEntry);
        }

        private void Unit_SelectionChanged(IConverterUnitList sender, List<Unit> selectedUnit)
        {
            // Matches by reference and returns the first hit; a change in the third registered
            // list gives index 2.
            int visualTopicIndex = VisualTopicList.FindIndex(entry => entry.UnitListBox == sender);

            // A sender that was never registered through AddUnitList is ignored.
            if (visualTopicIndex == -1)
            {
                return;
            }

            RaiseSelectionChangeEvent(visualTopicIndex);
        }

        private void RaiseSelectionChangeEvent(int newTopicIndex)
        {
            // The null-conditional call skips raising when no subclass has subscribed.
            SelectionChangeEvent?.Invoke(newTopicIndex);
        }
    }

    /// <summary>
    /// Base control exposing one bindable flag, IsClearAllPossible, for filter views.
    /// </summary>
    public class FilterControl : UserControl
    {
        #region DepedencdyProperties

        /// <summary>
        /// Defaults to false until set or bound.
        /// </summary>
        public static readonly DependencyProperty IsClearAllPossibleProperty =
            DependencyProperty.Register("IsClearAllPossible",
                                       typeof(bool),
                                       typeof(FilterControl),
                                       new UIPropertyMetadata(false, IsClearAllPossibleChangedCallBack));

        #endregion

        public bool IsClearAllPossible
        {
            get
            {
                return (bool)GetValue(IsClearAllPossibleProperty);
            }
            set
            {
                SetValue(IsClearAllPossibleProperty, value);
            }
        }

        #region EventHandlingMethods

        private static void IsClearAllPossibleChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as FilterControl).IsClearAllPossible = (bool)args.NewValue;
        }

        #endregion
    }
}
