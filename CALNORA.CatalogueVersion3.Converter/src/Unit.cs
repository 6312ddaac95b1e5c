using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using log4net;

namespace CALNORA.CatalogueVersion3.Converter {
    /// <summary>
    /// This defines a variable of a quantity.
    /// Speed consists of courantPlace (1000) and gauge (m/s).
    /// </summary>
    public class Unit : INotifyPropertyChanged {
        /// <summary>
        /// The delegate used for the value changed event.
        /// </summary>
        /// <param name="changedUnit">The entered Unit.</param>
        /// <param name="newValue">The new value.</param>
        public delegate void ValueChangedHandler(Unit changedUnit, decimal newValue,string changedUnitEntryID);

        #region Fields

        /// <summary>
        /// The Log instance used for debug and error prupose.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("Unit");

        private const string NameForNewUnit = "new Unit Name";

        private const string NameForNewGaugeUnit = "Unit";
        private string _id;
        private string _name;
        private string _gauge;
        private decimal _conversionValue;
        private decimal _value;
        private string _result;
        private decimal _internalResult;
        private bool _isMaster;
        private bool _isModified;
        private bool _isNameModified;
        private bool _isVisible;
        private int _order;
        private bool _isChanging;
        private string _masterToUnitFormula;
        private string _UnitToMasterFormula;

        #endregion Fields

        #region Events

        /// <summary>
        /// Occurs when a new value is entered to the unit.
        /// </summary>
        public event ValueChangedHandler ValueChanged;

        /// <summary>
        /// Occurs when Unit is modified primarily from true to false or the other way around.
        /// </summary>
        public event Action ModifiedIsChanging;

        #endregion Events

        #region Properties
        /// <summary>
        /// Gets or sets the unique unit identifier.
        /// Used for naming the neede resource thing.
        /// </summary>
        /// <value>
        /// The unique unit identifier.
        /// </value>
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets or sets the unit name to display.
        /// Ea. %LenghtConversion%, and the language dictionary will deliver the text.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            // Until Name is set, the display text comes from the application resources under the
            // unit ID, falling back to the stored name.
            get
            {
                // If the name was modified or the name was changed from the dictionary,
                // return currentInstance modified value.
                // In the other hand return the value from the resource dictionary.
                if (IsNameModified)
                    return _name;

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
        /// Gets or sets the unit gauge (m/s, m/h).
        /// </summary>
        /// <value>
        /// The gauge.
        /// </value>
        public string Gauge
        {
            get { return _gauge; }
            set
            {
                _gauge = value;
                RaisePropertyChanged("Gauge");
            }
        }

        /// <summary>
        /// Gets or sets the unit conversion currentInstance current place (1, 1000, 1000000).
        /// </summary>
        /// <value>
        /// The currentInstance.
        /// </value>
        public string ConversionString
        {
            get { return _conversionString; }
            set
            {
                _conversionString = value;
                // Commas become dots and parsing is culture-invariant, so "1,5" gives 1.5. Text
                // that does not parse gives 0, which makes ChangeValue use the fixed-formula
                // branch.
                _conversionValue = TryStringToDecimalConvert(value.Replace(",", "."));
                RaisePropertyChanged("value");
            }
        }

        /// <summary>
        /// Gets or sets the unit conversion current place (1, 1000, 1000000).
        /// </summary>
        /// <value>
        /// The currentInstance.
        /// </value>
        public decimal ConversionValue
        {
            get { return _conversionValue; }
            set
            {
                _conversionValue = value;
                RaisePropertyChanged("ConversionValue");
            }
        }

        /// <summary>
        /// Gets or sets the actual value that have been enter by the user.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public decimal Value
        {
            get { return _value; }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Gets or sets the result, which is the value entered in the textbox
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public string Result
        {
            get { return _result; }
            set
            {
                _result = value; 
                RaisePropertyChanged("Result");
                
                // Only text set outside a conversion raises ValueChanged. Results written during
                // ChangeValue or ReCalculate would otherwise re-enter the topic and recurse.
                if (!IsChanging)
                    RaiseValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the internal result.
        /// </summary>
        /// <value>
        /// The internal result.
        /// </value>
        public decimal InternalResult
        {
            get { return _internalResult; }
            set { _internalResult = value;
                RaisePropertyChanged("InternalResult");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is measurement gauge currentInstance base. 
        /// Then use it as all other currentInstance gauge will then use this currentInstance gauge when calculating them self.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is measurement gauge currentInstance base; otherwise, <c>false</c>.
        /// </value>
        public bool IsMaster
        {
            get { return _isMaster; }
            set { _isMaster = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is 'modified'.
        /// Modified is used to see if topic.IsModified should be flagged, when adding unit.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                // The event fires before the field is updated, so handlers reading IsModified
                // still see the old value.
                if (_isModified != value)
                    RaiseModifiedIsChangeing();
                _isModified = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is name modified currentInstance modified name.
        /// If the name is modified use the modified name instead of localizing it in the dictionary.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is name modified currentInstance modified name; otherwise, <c>false</c>.
        /// </value>
        public bool IsNameModified
        {
            get { return _isNameModified; }
            set { _isNameModified = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// Can't rmove Master units.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        /// <summary>
        /// Gets or sets the order of the unit.
        /// This order could then be used to sort, if the .ToList() don't do its job.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Order
        {
            get { return _order; }
            set
            {
                _order = value;
                RaisePropertyChanged("Order");
            }
        }

        /// <summary>
        /// Is true while changeing the value of the unit.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is changing]; otherwise, <c>false</c>.
        /// </value>
        private bool IsChanging
        {
            get { return _isChanging; }
            set { _isChanging = value; }
        }

        /// <summary>
        /// Gets or sets the formula to use for converting to master unit.
        /// </summary>
        /// <value>
        /// The formula.
        /// </value>
        public string MastertoUnitformula
        {
            get { return _masterToUnitFormula; }
            set
            {
                _masterToUnitFormula = value;
            }
        }
        /// <summary>
        /// Gets or sets the formula to use for converting to unit unit.
        /// </summary>
        /// <value>
        /// The formula.
        /// </value>
        public string UnitToMasterFormula
        {
            get { return _UnitToMasterFormula; }
            set
            {
                _UnitToMasterFormula = value;
            }
        }

        /// <summary>
        /// gets a value indiciation if the user can edit the conversion value.
        /// </summary>
        /// <value>
        /// true/false
        /// </value>
        public bool CanEditConversionValue
        {
            get
            {
                // Editable only when both formulas are empty strings; a null formula makes its
                // test false. The constructor sets both to empty, so new units are editable.
                var bothFormulasEmpty = (UnitToMasterFormula?.Length == 0) && MastertoUnitformula?.Length == 0 ? true : false;


                if(bothFormulasEmpty)
                    return true;
               

                return false;
            }

           
        }

        #endregion Properties

        /// <summary>
        /// The conversion value as entered text.
        /// </summary>
        private string _conversionString="1";

        /// <summary>
        /// Initializes a new instance of the <see cref="Unit"/> class.
        /// </summary>
        public Unit()
        {
            // A fresh GUID, so a new unit never matches the fixed IDs used by the temperature
            // branches.
            GeneratNewUnitID();
            // The Name setter marks the name as modified. IsModified stays false here, because
            // RaisePropertyChanged sets it only while a listener is attached, and none can be
            // attached yet.
            Name = NameForNewUnit;
            Gauge = NameForNewGaugeUnit;
            // Zero selects the fixed-formula branch of ChangeValue until a conversion value is
            // set.
            ConversionValue = 0.0m;
            MastertoUnitformula = "";
            UnitToMasterFormula = "";

            Order = 0;
            IsVisible = true;
        }

        #region Value Handling
        /// <summary>
        /// Changes the value using this and the specified changed master unit.
        /// </summary>
        /// <param name="changedMasterUnit">The changed master unit.</param>
        /// <param name="enteredUnit">The entered unit.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="decimalPlaces">The decimal places.</param>
        public Unit ChangeValue(Unit changedMasterUnit, Unit enteredUnit, decimal newValue, int decimalPlaces,string changedUnitEntryID)
        {
            // Set first so the Result assignments below do not raise ValueChanged back into the
            // topic.
            IsChanging = true;
            Value = newValue;
            
            // Happens when the topic passes the typed-in unit as both arguments. Its unrounded
            // result is then the raw typed value, which ReCalculate later re-rounds.
            if (enteredUnit != null && ReferenceEquals(changedMasterUnit, enteredUnit))
                enteredUnit.InternalResult = newValue;

            try
            {
                // A zero conversion value marks a unit that is converted by fixed formulas matched
                // on ID instead of by ratio.
                if (ConversionValue != 0)
                {
                    // For the master, a null source makes both lifted comparisons false, so it
                    // falls through to the plain product. Example with master conversion value 1:
                    // 5000 from a source of 1000 becomes 5000 / 1000 = 5.
                    if (IsMaster && changedMasterUnit?.ConversionValue > ConversionValue)
                    {
                        decimal tempResult = Value / changedMasterUnit.ConversionValue;
                        TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                    }
                    else if (IsMaster && changedMasterUnit?.ConversionValue < ConversionValue)
                    {
                        // Example with master conversion value 1000: 2 from a source of 1 becomes
                        // 2 * (1000 / 1) = 2000.
                        decimal tempResult = Value * (ConversionValue / changedMasterUnit.ConversionValue);
                        TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                    }
                    else
                    {
                        // Non-master units get the master's value times their own factor, so 5
                        // with factor 1000 gives 5000.
                        decimal tempResult = Value * ConversionValue;
                        TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                    }
                }
                else 
                {

                    //////////////////Temperature/////////
                    if(IsMaster)
                    {
                        // The master converts from the entered unit, chosen by fixed ID. Each
                        // formula here is the inverse of the matching one further down. The inputs
                        // 80, 212, 373.15 and 671.67 each give 100.
                        if (changedUnitEntryID.Equals("01b8f260-c833-4436-bca9-c90920b30390"))
                            {
                                decimal tempResult = Value / 0.8M;
                                TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                                               
                            }

                        if (changedUnitEntryID.Equals("33f915c4-2411-4922-a3bb-bf4405caa16d"))
                        {
                            decimal tempResult = (Value - 32) / 1.8M;
                            TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
   
                        }

                        if(changedUnitEntryID.Equals("d7f7c38b-0e65-4119-80b7-1f95e4f2445c"))
                        {
                            decimal tempResult = (Value - 273.15M);
                            TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                        }

                        if(changedUnitEntryID.Equals("07a60cd1-a40f-425e-bb78-21b1442489b1"))
                        {
                            decimal tempResult = ((Value - 491.67M) / 1.8M);
                            TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                        }

                        // When no ID matched, as for a direct master entry or a reset, the raw
                        // value is shown, but only while the text is still "0" or null.
                        if (Result == "0"|| Result==null)
                        {
                            Result = Value.ToString();
                        }

                    }
                    else if (!ID.Equals(changedUnitEntryID))
                    {

                        // Forward formulas from the master value: 100 gives 80, 212, 373.15 and
                        // 671.67. A unit whose ID equals the entry ID is skipped and keeps its
                        // text.
                        if (ID.Equals("01b8f260-c833-4436-bca9-c90920b30390"))
                        {
                            decimal tempResult = Value * 0.8M;
                            TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                            

                        }

                        if (ID.Equals("33f915c4-2411-4922-a3bb-bf4405caa16d"))
                        {
                            decimal tempResult = Value*1.8M+32;
                            TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                            
                        }

                        if (ID.Equals("d7f7c38b-0e65-4119-80b7-1f95e4f2445c"))
                        {
                            decimal tempResult = (Value + 273.15M);
                            TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                        }

                        if (ID.Equals("07a60cd1-a40f-425e-bb78-21b1442489b1"))
                        {
                            decimal tempResult = ((Value * 1.8M)+491.67M);
                            TryToDecimalParseIncludeRound(tempResult, decimalPlaces);
                        }
                    }
                }
            }
            catch (OverflowException ex)
            {
                // An overflow, such as a product beyond the decimal range, shows decimal.MaxValue.
                // IsChanging is still true here, so this does not raise ValueChanged.
                Log.Error(String.Format("Unable to change unit value due to: {0}", ex.Message), ex);
                Result = decimal.MaxValue.ToString();
            }
            IsChanging = false;
            
            // Returns the master of the change, or this unit when it is the master or no master
            // was given.
            if(changedMasterUnit==null || IsMaster)
            {
                return this;
            }
            return changedMasterUnit;
            
        }

        /// <summary>
        /// Tries to decimal parse.
        /// Then rounding it with the specified decimal places.
        /// </summary>
        /// <param name="tempResult">The temp result.</param>
        /// <param name="decimalplaces">The decimalplaces.</param>
        private void TryToDecimalParseIncludeRound(Decimal tempResult, int decimalplaces)
        {
            // The unrounded value is kept for later re-rounding; only the displayed text is
            // rounded. Decimal.Round uses banker's rounding by default, so 2.5 at 0 places gives
            // 2. It throws for places outside 0 to 28.
            InternalResult = tempResult;
            tempResult = Decimal.Round(tempResult, decimalplaces);

            decimal decimalResult;
            // G29 drops trailing zeros, so 1.2300 becomes 1.23. Parsing and printing use the
            // current culture, so Result can hold a comma as the decimal separator. This is why
            // its readers replace commas before invariant parsing.
            bool TryParseResult = Decimal.TryParse(tempResult.ToString("G29"), out decimalResult);

            Result = TryParseResult ? decimalResult.ToString() : tempResult.ToString();
        }

        /// <summary>
        /// Recalculates this instance.
        /// </summary>
        public void ReCalculate(int decimalPlaces)
        {
            IsChanging = true;
            decimal newResult;
            
            // Re-rounds the stored unrounded result to the new places without recomputing from the
            // entered value and without raising ValueChanged.
            newResult = InternalResult;
            TryToDecimalParseIncludeRound(newResult, decimalPlaces);
            IsChanging = false;
        }

        /// <summary>
        /// Generates the new unit ID.
        /// </summary>
        public void GeneratNewUnitID()
        {
            ID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Creates the copy of this instance.
        /// </summary>
        public Unit CreateCopy()
        {
            // The copy gets a new ID and no values or results. Its name counts as modified, so it
            // shows the copied text rather than a resource entry.
            Unit unit = new Unit();
            unit.Name = Name;
            unit.IsMaster = IsMaster;
            unit.IsModified = true;

            unit.Gauge = Gauge;
            unit.ConversionValue = ConversionValue;
            unit.Order = Order;
            unit.IsVisible = IsVisible;
            unit.UnitToMasterFormula = UnitToMasterFormula;
            unit.MastertoUnitformula = MastertoUnitformula;

            return unit;
        } 
        #endregion Value Handling

        #region Helper methods

        /// <summary>
        /// Raises the value changed event.
        /// </summary>
        private void RaiseValueChanged()
        {
            if (ValueChanged != null)
            {

                // The current text is parsed after commas become dots. Text that does not parse is
                // sent as 0, which then converts every other unit from 0.
                decimal value=0;
                value = TryStringToDecimalConvert(Result.Replace(",", "."));
                ValueChanged(this, value, ID);
            }
        }

        private decimal TryStringToDecimalConvert(string enteredvValue)
        {
            decimal temp;
            // NumberStyles.Number accepts a sign, surrounding spaces and thousands separators,
            // with the invariant dot as the decimal point. Empty input gives 0.
            return decimal.TryParse(enteredvValue, NumberStyles.Number, CultureInfo.InvariantCulture, out temp) ? temp : decimal.Zero;
        }

        #endregion Helper methods

        #region PropertyChangedEvent

#pragma warning disable 1591
        public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 1591

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void RaisePropertyChanged(string propertyName)
        {
            // A Name notification marks the name modified even with no listener, while IsModified
            // is set only when a listener is attached.
            if (propertyName == "Name") IsNameModified = true;

            if (PropertyChanged != null)
            {
                if (propertyName != "Value") IsModified = true;
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the modified is change event.
        /// This event is triggered when IsModified value is changed.
        /// </summary>
        private void RaiseModifiedIsChangeing()
        {
            if (ModifiedIsChanging != null)
                ModifiedIsChanging();
        }
        #endregion PropertyChangedEvent
    }
}
