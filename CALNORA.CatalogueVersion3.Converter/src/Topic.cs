using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace CALNORA.CatalogueVersion3.Converter {
    /// <summary>
    /// A topic contains a list of Units
    /// </summary>
    public class Topic : INotifyPropertyChanged {
        #region Fields

        /// <summary>
        /// The default decimal places used for each topic
        /// </summary>
        private const int DefaultDecimalPlaces = 10;

        private const string NameForNewTopic = "new Topic";
        private string _id;
        private string _name;
        private List<Unit> _units;
        private int _decimalPlaces;
        private bool _isModified;
        private bool _isNameModified;
        private int _order;
        
        private Unit _changedUnit;
        #endregion Fields

        #region Events

        /// <summary>
        /// Trigger an Event when you open the content in the catalog
        /// </summary>
        public event Action ContentOpened;

        /// <summary>
        /// Trigger an Event when you close the content in the catalog
        /// </summary>
        public event Action ContentClosed;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets or sets the name to display at the window title.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            // While the name has not been set through the setter, the display text is looked up in
            // the application resources under the topic ID. A missing or non-string resource falls
            // back to the stored name.
            get
            {
                // If the name was modified or the name was changed from the dictionary,
                // return currentInstance modified value.
                // In the other hand return the value from the resource dictionary.
                if (IsNameModified)
                    return _name;

                // Needs a running WPF Application, since Application.Current is used without a
                // null check.
                object res = Application.Current.TryFindResource(ID);
                return (res as string) ?? _name;
            }

            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the unit list.
        /// </summary>
        /// <value>
        /// The units.
        /// </value>
        public List<Unit> Units
        {
            get { return _units; }
            set { _units = value; }
        }

        /// <summary>
        /// Gets the visible units.
        /// </summary>
        /// <value>
        /// The visible units.
        /// </value>
        public List<Unit> VisibleUnits
        {
            // FindAll builds a new list on every read, so adding to or removing from the result
            // never changes Units.
            get { return Units.FindAll(x => x.IsVisible);}
        }

        /// <summary>
        /// Gets or sets the decima places.
        /// </summary>
        /// <value>
        /// The decima places.
        /// </value>
        public int DecimaPlaces
        {
            get { return _decimalPlaces; }
            set { _decimalPlaces = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is modified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsModified
        {
            get { return _isModified; }
            set { _isModified = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance name is modified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance name is modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsNameModified
        {
            get { return _isNameModified; }
            set { _isNameModified = value; }
        }

        /// <summary>
        /// Gets or sets the order of the catalogue.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Order
        {
            get { return _order; }
            set { _order = value;
                RaisePropertyChanged(nameof(Order));
            }
        }

        #endregion Properties

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="Topic"/> class.
        /// </summary>
        public Topic()
        {
            Units = new List<Unit>();
            DecimaPlaces = DefaultDecimalPlaces;
            ID = Guid.NewGuid().ToString();
            // Going through the setter raises a Name notification, which sets IsNameModified. A
            // new topic therefore shows this text instead of a resource entry.
            Name = NameForNewTopic;
        }

        public Unit ChangedUnit
        {
            get { return _changedUnit; }
            set{ _changedUnit = value; }
        }

        #region Unit Handling

        /// <summary>
        /// Adds the unit.
        /// </summary>
        /// <param name="unit">The unit.</param>
        public void AddUnit(Unit unit)
        {
            // Subscribing makes typing into this unit drive the conversion of the whole topic.
            // Adding the same unit twice subscribes twice, so the conversion runs twice per entry.
            lock(unit) {
                Units.Add(unit);
                unit.ValueChanged += ChangeUnitMasterValue;
            }
        }

        /// <summary>
        /// Removes the unit.
        /// </summary>
        /// <param name="unit">The unit.</param>
        public void RemoveUnit(Unit unit)
        {
            // Removing a unit that is not in the list still detaches the handler. Detaching a
            // handler that was never attached does nothing.
            if(Units.Count == 0)
                return;

            lock (Units) {
                Units.Remove(unit);
                unit.ValueChanged -= ChangeUnitMasterValue;
            }
        }

        /// <summary>
        /// Clears all the units.
        /// </summary>
        public void ClearUnits()
        {
            lock (Units)
            {
                // Handlers are detached before the list is cleared, so dropped units stop pushing
                // values into this topic.
                foreach (Unit unit in Units)
                {
                    unit.ValueChanged -= ChangeUnitMasterValue;
                }
                Units.Clear();
            }
        }

        /// <summary>
        /// Generates the new unit identifier.
        /// </summary>
        public void GenerateNewUnitID()
        {
            lock (Units)
            {
                foreach (Unit unit in Units)
                {
                    // The temperature branches in Unit.ChangeValue compare against fixed IDs, so
                    // units given new IDs no longer take those branches.
                    unit.GeneratNewUnitID();
                }
            }
        }



        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            DecimaPlaces = DefaultDecimalPlaces;
            // With a null unit, the null-conditional test in ChangeUnitMasterValue is not false,
            // so the value 1 goes straight to every unit. A unit with conversion value 1000 then
            // shows 1000.
            ChangeUnitMasterValue(null, 1, "");
        }

        /// <summary>
        /// Changes the decimal places for each unit.
        /// </summary>
        /// <param name="decimalPlaces">The decimal places.</param>
        public void ChangeDecimalPlaces(int decimalPlaces)
        {
            DecimaPlaces = decimalPlaces;
            // Units re-round their stored unrounded result, so precision returns when places are
            // raised. For example, 0.333333333333 shows 0.33 at 2 places and 0.3333333333 at 10.
            // Decimal.Round accepts only 0 to 28 places.
            ReCalculateUnits();
        }

        /// <summary>
        /// Resets the decimal places.
        /// </summary>
        public void ResetDecimalPlaces()
        {
            DecimaPlaces = DefaultDecimalPlaces;
            ReCalculateUnits();
        }

        /// <summary>
        /// Creates a copy of the topic.
        /// </summary>
        /// <param name="languageCopyText">The language copy text.</param>
        public Topic CreateCopy(string languageCopyText)
        {
            Topic topic = new Topic();
            topic.Name = Name + languageCopyText;
            topic.DecimaPlaces = DecimaPlaces;
            // Set after Name, because the Name notification clears IsModified through
            // RaisePropertyChanged.
            topic.IsModified = true;

            foreach (Unit t in Units)
            {
                topic.AddUnit(t.CreateCopy());
            }

            return topic;
        }
        #endregion Unit Handling

        #region Helper methods

        /// <summary>
        /// Recalculates all units in the topic.
        /// </summary>
        private void ReCalculateUnits()
        {
            try {
                foreach(Unit unit in Units) {
                    unit.ReCalculate(DecimaPlaces);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Change other unit master value using the entered master unit and its new value.
        /// </summary>
        /// <param name="changedMasterUnit">The entered Unit.</param>
        /// <param name="newValue">The new value.</param>
        private void ChangeUnitMasterValue(Unit changedMasterUnit, decimal newValue,string changedUnitEntryID)
        {
            // True only for a non-null unit that is not the master. Such an entry is first
            // converted into the master's scale, and then the master's value is spread to every
            // unit.
            if(changedMasterUnit?.IsMaster == false) {
                // Recorded so the spread skips the unit being typed in, which would otherwise have
                // its text overwritten mid-edit.
                ChangedUnit = changedMasterUnit;
            
                // Find returns null when no unit is master, and the next call then throws. When
                // several units are master, the first one found is used.
                Unit masterUnit = Units.Find(x => x.IsMaster);
                masterUnit.ChangeValue(changedMasterUnit, ChangedUnit, newValue, DecimaPlaces,changedUnitEntryID);

                // The master's unrounded InternalResult is spread, not its rounded Result, so
                // rounding is applied once per unit rather than compounded.
                ChangeUnitValues(masterUnit, masterUnit.InternalResult, masterUnit.ID);                
            }
            else {
                ChangedUnit = changedMasterUnit;
                ChangeUnitValues(changedMasterUnit, newValue, changedUnitEntryID);
            }
        }

        /// <summary>
        /// Changes all the units value using the entered masterunit and its new value.
        /// </summary>
        /// <param name="changedMasterUnit">The entered Unit.</param>
        /// <param name="newValue">The new value.</param>
        private void ChangeUnitValues(Unit changedMasterUnit, decimal newValue,string changedUnitEntryID) {
            foreach(Unit unit in Units)
            {
                // Compared by ID, so the entered unit keeps its own text.
                if(ChangedUnit?.ID==unit.ID) { continue; } 

                unit.ChangeValue(changedMasterUnit, ChangedUnit, newValue, DecimaPlaces,changedUnitEntryID);
            }

            // Cleared so that the next entry, or a direct master entry, does not skip a stale
            // unit.
            ChangedUnit = null;
        }

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void RaisePropertyChanged(string propertyName)
        {
            if (propertyName == "Name") IsNameModified = true;
            if (propertyName != "IsModified")
            {
                IsModified = false;
            }

            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the content opened.
        /// </summary>
        public void RaiseContentOpened()
        {
            if (ContentOpened != null)
                ContentOpened();
        }

        /// <summary>
        /// Raises the content closed.
        /// </summary>
        public void RaiseContentClosed()
        {
            if (ContentClosed != null)
                ContentClosed();
        }

        #endregion Helper methods

    }
}
