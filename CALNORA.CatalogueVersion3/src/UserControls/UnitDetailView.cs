/*
 * Detail view for Unit items that exposes its visibility, selection state and result list as
 * bindable properties, raising PropertyChanged whenever one is set. Setting IsAItemSelected fans
 * out into three notifications: the property change, SelectionChanged and ListBoxItemChanged.
 * Selection reading and clearing go through InternalListBox, which only a derived class can
 * assign.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.Interfaces;

namespace CALNORA.CatalogueVersion3.UserControls
{
	public class UnitDetailView : UserControl, IDetailView<Unit>, INotifyPropertyChanged
	{
		/// <summary>
		/// Stays null until a derived class assigns it; while null, SelectedItems returns an empty
		/// list and ResetSelection returns at once.
		/// </summary>
		protected ListBox _internalListBox;
		private bool _isDetailVisible;
		private bool _isAItemSelected = false;
		private List<Unit> _result;
		public event PropertyChangedEventHandler PropertyChanged;
		public delegate void ListboxItemChangedEventHandler(string topicID);

		protected ListBox InternalListBox
		{
			set
			{
				_internalListBox = value;
			}

			get
			{
				return _internalListBox;
			}
		}

		public bool IsDetailVisible
		{
			get
			{
				return _isDetailVisible;
			}
			set
			{
				_isDetailVisible = value;
				RaisePropertyChanged("IsDetailVisible");
			}
		}

		public event IDetailViewEventHandler.DetailViewSelectionChanged SelectionChanged;

        public event ListboxItemChangedEventHandler ListBoxItemChanged;

		public bool IsAItemSelected
		{
			get
			{
				return _isAItemSelected;
			}
			protected set
			{
				_isAItemSelected = value;
                // Order matters to listeners: bindings see the new value first, then
                // SelectionChanged handlers, then ListBoxItemChanged receives the control's Tag as
                // a string.
                RaisePropertyChanged("IsAItemSelected");
                RaiseSelectionChanged(value);
                RaiseListBoxItemChanged(this.Tag.ToString());
            }
		}

		public List<Unit> Result
		{
			set
			{
				_result = value;
				RaisePropertyChanged("Result");
			}
			get
			{
				return _result;
			}
		}

		public IList SelectedListItems
		{
			get
			{
				return null;
			}
		}

		public double VerticalScrollOffset { get; set; }


		public void SelectListItems(IList selectedItems)
		{
			//Do nothing
		}

		public void MoveToFirstSelectedItem()
		{
			//Do nothing
		}

		public UnitDetailView()
		{
			IsDetailVisible = false;
			RaisePropertyChanged("Visibility");
		}

		public List<Unit> SelectedItems
		{
			get
			{
				// A new list is built on every read, so callers may change it freely; non-Unit
				// entries are skipped, e.g. two Units plus a string selected yield two items.
				List<Unit> selectedItems = new List<Unit>();

				if (InternalListBox != null)
					foreach (object item in InternalListBox.SelectedItems)
					{
						Unit unit = item as Unit;

						if (unit != null)
							selectedItems.Add(unit);
					}

				return selectedItems;
			}
		}

		public void Hide()
		{
			IsDetailVisible = false;
			// Raising "Visibility" as well lets bindings keyed to that name re-read after the flag
			// changes.
			RaisePropertyChanged("Visibility");
		}

		public void RefreshView()
		{
			//Do nothing
		}

		public void ResetSelection()
		{
			if (InternalListBox == null)
				return;

			InternalListBox.UnselectAll();
		}

		public void ResetScrollBarToTop()
		{
			//Do nothing
		}

		public void Show()
		{
			IsDetailVisible = true;
			RaisePropertyChanged("Visibility");
		}

		private void RaiseSelectionChanged(Boolean newState)
		{
			SelectionChanged?.Invoke(newState);
		}

        private void RaiseListBoxItemChanged(string topicID)
        {
            ListBoxItemChanged?.Invoke(topicID);
        }

        private void RaisePropertyChanged(string propertyName)
		{
			// With no subscribers the null-conditional call does nothing.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
