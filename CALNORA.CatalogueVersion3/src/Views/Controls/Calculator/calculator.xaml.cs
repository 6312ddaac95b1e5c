/*
 * Implements a button-driven decimal calculator control that turns value, operator, action and
 * enter buttons, whether clicked or pasted, into a running calculation. Every button goes through
 * HandleCalculatorButton. It first drops input that is not allowed in the current state, then
 * repairs clashing pairs of signs, then dispatches on the button type. The shared state is
 * EnteredButtonList, SubTotal (left operand or result), NextEnteredValue (right operand being
 * typed) and the NewOperator/LastOperator pair. A pending operator is applied only when the next
 * operator, an action or enter arrives, and the list is then collapsed into the result.
 * OutputCalculate and OutputEnteredSigns are bound through the control's own DataContext, and the
 * string "NaN" in OutputCalculate marks an error that blocks all input until reset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Exceptions;
using CALNORA.CatalogueVersion3.Models.Calculator;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using System.Windows.Input;
using System.ComponentModel;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Windows.Controls.Image;
using log4net;

namespace CALNORA.CatalogueVersion3.Views.Controls.Calculator
{
    /// <summary>
    /// Interaction logic for Calculator.xaml
    /// </summary>
    public partial class Calculator : UserControl,INotifyPropertyChanged
    {
        private string _decimalSeperator;

        private static readonly ILog Log = LogManager.GetLogger("Calculator");

        public string DecimalSeperator
        {
            get { return _decimalSeperator; }
            private set { _decimalSeperator = value; }
        }

        /// <summary>
        /// The buttons making up the current expression, in entry order: value and operator buttons
        /// only, since action and enter buttons are never added. After a calculation the left part
        /// is collapsed into one value button holding the result, so [5, +, 3] becomes one result
        /// entry when the next operator arrives.
        /// </summary>
        public List<CalculatorButton> EnteredButtonList { get; set; } = new List<CalculatorButton>();

        /// <summary>
        /// Operator pushed before NewOperator. It shifts in from NewOperator on each operator press
        /// and, when set at that moment, is applied to SubTotal and NextEnteredValue.
        /// </summary>
        public OperatorButton LastOperator { get; private set; }

        /// <summary>
        /// Pending operator whose right operand is still being typed. While it is null, digits
        /// build SubTotal; otherwise they build NextEnteredValue.
        /// </summary>
        public OperatorButton NewOperator { get; set; }

        /// <summary>
        /// Set by mouse movement over the control or by a button click, and cleared on mouse leave;
        /// Ctrl+V is acted on only while it is true.
        /// </summary>
        public bool IsCalculatorInFocus { get; set; }

        /// <summary>
        /// Previous accepted button, including action and enter buttons, used to repair invalid
        /// pairs with the next button.
        /// </summary>
        public CalculatorButton LastEnteredSign { get; set; }

        /// <summary>
        /// True from an enter press until the next non-value button resets the operators, or until
        /// a value starts a fresh calculation.
        /// </summary>
        public bool EnterButtonIsEntered { get; set; }

        /// <summary>
        /// Left operand and running result. It starts as null, but ResetCalculate sets it to zero
        /// rather than null.
        /// </summary>
        public Nullable<decimal> SubTotal { get; set; }

        /// <summary>
        /// Right operand being typed after an operator; set back to zero once an operator, enter or
        /// reset has used it.
        /// </summary>
        public Nullable<decimal> NextEnteredValue { get; set; }

        private string _outputCalculate="";

        /// <summary>
        /// Result line shown by the view: the concatenated expression, the result, or "NaN" on
        /// error; every set raises change notification.
        /// </summary>
        public string OutputCalculate
        {
            get
            {
                return _outputCalculate;

            }
            set
            {
                _outputCalculate = value;
                RaisePropertyChanged("OutputCalculate");
            }
        }

        private string _outputEnterdSigns="";

        /// <summary>
        /// Sign history line, rebuilt by CalculatorSignsDisplay from each pushed button and the
        /// current operator pair.
        /// </summary>
        public string OutputEnteredSigns
        {
            get
            {
                return _outputEnterdSigns;

            }
            set
            {
                _outputEnterdSigns = value;
                RaisePropertyChanged("OutputEnteredSigns");
            }
        }


        public CalculatorDisplay CalculatorSignsDisplay { get; set; }

        List<CalculatorButton> _availbleCalculatorButtons = new List<CalculatorButton>();
        /// <summary>
        /// Buttons registered as they load, searched by value when pasting or evaluating an
        /// external formula; a character is handled once per matching entry.
        /// </summary>
        public List<CalculatorButton> AvailbleCalculatorButtons { get { return _availbleCalculatorButtons; } set { _availbleCalculatorButtons = value; } }

        private double _topMarginForButtons;

        /// <summary>
        /// Top margin bound by the button layout, derived from the control width on resize.
        /// </summary>
        public double TopMarginForButtons
        {
            get { return _topMarginForButtons; }
            set
            {
                _topMarginForButtons = value;
                RaisePropertyChanged("TopMarginForButtons");
            }
        }

        /// <summary>
        /// Convert.ToChar needs the language's decimal separator to be exactly one character.
        /// </summary>
        public char CultureSeperator => Convert.ToChar(CurrentRuntime.CurrentLanguage.CultureInfo.NumberFormat.NumberDecimalSeparator);// in case of europoean languages this is in most case ',' and not '.'
        
        /// <summary>
        /// Constructor class
        /// Sets the calculator as its own data context and creates the display for the entered signs.
        /// It subscribes to the size changed event for showing the calculator correctly
        /// and to the language changed event of the current runtime.
        /// </summary>
        public Calculator()
        {
            NumberFormatInfo numberFormat = new NumberFormatInfo();
            InitializeComponent();

            // Holds the sign history logic for OutputEnteredSigns and must exist before any button
            // is handled.
            CalculatorSignsDisplay = new CalculatorDisplay();
            // Binding to itself lets the XAML read OutputCalculate, OutputEnteredSigns and
            // TopMarginForButtons directly.
            this.DataContext = this;

            this.SizeChanged += Calculator_SizeChanged;

            CurrentRuntime.ApplicationLanguageChanged += CurrentRuntime_ApplicationLanguageChanged;
        }

        private void CurrentRuntime_ApplicationLanguageChanged()
        {
        }

        protected void RaisePropertyChanged(string Property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(Property));
            }

        }

        public void CalculatorApplicationKeyHandler(KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+V does not paste.
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control && IsCalculatorInFocus)
            {
                CalculatorPasteKeyHandler();
            }

        }
        public void CalculatorPasteKeyHandler()
        {
            var pastedData = Clipboard.GetText();
            if (pastedData == null || pastedData.Equals("")) { return; }
            // Each character is compared with every registered button's value, so characters with
            // no matching button, such as spaces, are skipped. Each match goes through the same
            // handling as a click, but without usage reporting. Example: with '.' as the language
            // separator, pasting "1.5" pushes 1, the button whose value is ',' and then 5.
            foreach (char c in pastedData.ToCharArray())
            {
                foreach (CalculatorButton pasteButton in AvailbleCalculatorButtons)
                {
                    if (c == CultureSeperator)
                    {
                        CheckButtonValueBeforeHandleEvent(pasteButton, ",");// when user trying to paste . but it has to be added to the calculator as ,
                    }
                    else
                    {
                        CheckButtonValueBeforeHandleEvent(pasteButton, c.ToString());
                    }
                }
            }
        }
        private void CheckButtonValueBeforeHandleEvent(CalculatorButton button, string value)
        {
            if (button.Value.Equals(value))
            {
                EnteredPasteSign(button);
            }
        }
        public void ExternalFormulaCalculate(string mathString)
        {
            var pastedData = mathString;
            // Uses the same button matching as paste, but without separator mapping, so each
            // character must equal a button value exactly.
            if (pastedData == null || pastedData.Equals("")) { return; }
            foreach (char c in pastedData.ToCharArray())
            {
                foreach (CalculatorButton pasteButton in AvailbleCalculatorButtons)
                {
                    CheckButtonValueBeforeHandleEvent(pasteButton, c.ToString());
                }
            }
        }
        public void EnteredPasteSign(CalculatorButton newPastedButton)
        {
            HandleCalculatorButton(newPastedButton);
        }



        public void Entersigns(object sender, RoutedEventArgs e)
        {
            if (sender is CalculatorButton)
            {
                // Only clicks arrive here, so only clicks mark the calculator as focused and
                // report usage through ApplyCalculator.
                IsCalculatorInFocus = true;
                HandleCalculatorButton(sender as CalculatorButton);
                CurrentRuntime.UsageAPI.ApplyCalculator(FeatureType.Converter);
            }

        }

        /// <summary>
        /// Handles the button's entered
        /// </summary>
        public void HandleCalculatorButton(CalculatorButton sender)
        {
            // Input rejected by InvalidEnteredSigns is dropped before any state changes.
            if (InvalidEnteredSigns(sender))
            {
                return;
            }
            
            // After enter, an operator or action continues from the shown result:
            // ResetAfterEnterButton keeps the result as the first entry and clears the operators.
            // A value is left to the pair repair below, which starts a new calculation.
            if (EnterButtonIsEntered && !(sender is EnterButton) && !(sender is ValueButton))
            {
                ResetAfterEnterButton();
            }
            // Runs before dispatch, so the handlers see a list whose trailing operator has already
            // been replaced or removed.
            InvalidEnteredSignsWithLastSignCombination(sender);

            try
            {
                // Action is tested first, so a button that also matches a later type is handled as
                // an action.
                if (sender is ActionButton)
                {
                    PushedActionButton(sender as ActionButton);
                }
                else if (sender is OperatorButton)
                {
                    PushedOperatorButton(sender as OperatorButton);
                }
                else if (sender is ValueButton)
                {
                    PushedValueButton(sender as ValueButton);
                }
                else if (sender is EnterButton)
                {
                    PushedEnterButton(sender as EnterButton);
                }
            }
            catch (Exception exception)
            {
                // An operator or enter that divides by zero or leaves the decimal range shows the
                // error, as an action does.
                Log.Error(string.Format("Unable to execute event for pushing button '{0}' due to: {1}",
                    sender.ToString(), exception.Message), exception);

                OutputCalculate = DisplayError();
            }
        }

        public void EnterReset(object sender, RoutedEventArgs e)
        {
            // Apart from this reset, every path into HandleCalculatorButton is blocked while "NaN"
            // is shown, so this is the way out of the error state.
            ResetCalculate();
        }
        /// <summary>
        /// After inserting newValue (sender) there could be invalid combinations.
        /// To solve that the last entered sign is replaced, removed or the calculation is reset.
        /// </summary>
        /// <param name="pushedButton"></param>
        private void InvalidEnteredSignsWithLastSignCombination(CalculatorButton pushedButton)
        {

            // Two operators in a row: the earlier one is removed and both operators are cleared,
            // so the new one takes its place without a calculation. For example, [5, +] followed
            // by * becomes [5, *].
            if (LastEnteredSign is OperatorButton && pushedButton is OperatorButton)
            {
                ReplaceLastOperator(pushedButton as OperatorButton);
            }

            // An operator followed by an action or enter is dropped, so the action or enter works
            // on the value before it.
            if (LastEnteredSign is OperatorButton && pushedButton is ActionButton)
            {
                RemoveLastEnteredOperator();
            }
            if (LastEnteredSign is OperatorButton && pushedButton is EnterButton)
            {
                RemoveLastEnteredOperator();
            }
            // A value right after enter or an action starts a new calculation instead of appending
            // digits to the result.
            if (LastEnteredSign is EnterButton && pushedButton is ValueButton)
            {
                ResetCalculate();
            }
            if (LastEnteredSign is ActionButton && pushedButton is ValueButton)
            {// In case reset the calculate display or else the view is weird
                ResetCalculate();
            }

        }
        /// <summary>
        /// Where the the combinations of the pushed button and the button last are entered 
        /// </summary>
        private bool InvalidEnteredSigns(object sender)
        {
            // Returns true to ignore the button in four cases: while "NaN" is shown; for an action
            // when the expression starts with a sign operator and LastOperator is set; for an
            // operator whose IsPortantSign is false after a leading sign operator; and for any
            // button whose IsPortantSign is false when nothing has been entered yet.
            if (OutputCalculate.Equals(DisplayError()))
            { return true; }
            else if (EnteredButtonList.Count > 0 && EnteredButtonList[0] is OperatorButton && sender is ActionButton && LastOperator != null)
            {
                return true;
            }
            else if (EnteredButtonList.Count > 0 && EnteredButtonList[0] is OperatorButton && sender is OperatorButton && ((CalculatorButton)sender).IsPortantSign.Value == false)
            {
                return true;
            }
            else if (EnteredButtonList.Count == 0 && (((CalculatorButton)sender).IsPortantSign.Value) == false)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Method which execute for pushed operator button 
        /// </summary>
        /// <param name="pushedOperatorButton"></param>
        private void PushedOperatorButton(OperatorButton pushedOperatorButton)
        {
            // Shifts the pending operator back so it can be applied now that its right operand is
            // complete. For example, 5 + 3 then *: + is applied to 5 and 3, the list collapses to
            // one value button with the result, and * is appended after it.
            LastOperator = NewOperator;
            NewOperator = pushedOperatorButton;

            if (LastOperator != null && EnterButtonIsEntered == false)
            {
                CalculateWithOperator(LastOperator);
            }

            CreateOutputEnteredSigns(pushedOperatorButton);



            // An operator pushed first stays in the list as the leading sign of the first number,
            // and no operator is left pending. For example, - then 5 gives SubTotal -5.
            if (EnteredButtonList.Count == 0)
            {
                OperatorAsPortantSign();
            }
            LastEnteredSign = pushedOperatorButton;

            AddNewEnteredButtonToList(pushedOperatorButton);
        }


        private void OperatorAsPortantSign()
        {
            NewOperator = null;
            LastOperator = null;

        }

        /// <summary>
        /// Method which execute for pushed value button 
        /// </summary>
        /// <param name="pushedValueButton"></param>
        private void PushedValueButton(ValueButton pushedValueButton)
        {
            // A number begun with the decimal sign is entered as 0 and the separator, so that it
            // parses.
            if (pushedValueButton.IsDecimalSign && !(LastEnteredSign is ValueButton))
            {
                PushedValueButton(CreateNewValueButton("0"));
            }

            // The list is updated before parsing, because the operand is read back from the list.
            AddNewEnteredButtonToList(pushedValueButton);
            CreateOutputEnteredSigns(pushedValueButton);

            // Digits go to SubTotal while no operator is pending and to NextEnteredValue after
            // one, each parsed from the list.
            CreateSubTotalOrNextEnteredValue();
            LastEnteredSign = pushedValueButton;
        }
        /// <summary>
        /// Method which execute for pushed action button 
        /// </summary>
        /// <param name="pushedActionButton"></param>
        private void PushedActionButton(ActionButton pushedActionButton)
        {
            CreateOutputEnteredSigns(pushedActionButton);
            try
            {
                // An action applies any pending operator first and clears both operators, then
                // changes one operand in place.
                CalculateWithOperator(NewOperator);
                ResetOperator();
                LastEnteredSign = pushedActionButton;

                // A non-zero right operand is changed and its list entry replaced; otherwise a
                // non-zero SubTotal is changed. When both are zero or absent the action changes
                // nothing further, and the display is left as it is.
                if (NextEnteredValue.HasValue && !NextEnteredValue.Value.Equals(decimal.Zero))
                {
                    NextEnteredValue = pushedActionButton.calculateValues((Decimal)NextEnteredValue);
                    RemoveToLastOperatorAddChangedNextValue((decimal)NextEnteredValue, EnteredButtonList);

                }
                else if (SubTotal.HasValue && !SubTotal.Value.Equals(decimal.Zero))
                {
                    SubTotal = pushedActionButton.calculateValues((Decimal)SubTotal);

                    RemoveToNextOperatorAddChangedSubtotal((decimal)SubTotal, EnteredButtonList);

                }
                else
                {
                    return;
                }

                CreateCalculatorDisplayString(EnteredButtonList);

            }
            catch (Exception exception)
            {
                Log.Error(string.Format("Unable to execute event for pushing button '{0}' due to: {1}",
                    pushedActionButton.ToString(), exception.Message), exception);

                OutputCalculate = DisplayError();

            }
        }
        /// <summary>
        /// Method which execute for pushed enter button 
        /// </summary>
        /// <param name="pushedButton"></param>
        private void PushedEnterButton(EnterButton pushedButton)
        {
            // The pending operator is applied only when both operands and the operator exist;
            // otherwise SubTotal stands as the result.
            if (SubTotal != null && NextEnteredValue != null && NewOperator != null)
            {
                SubTotal = NewOperator.calculateValues(SubTotal.Value, NextEnteredValue.Value);
            }
            NextEnteredValue = decimal.Zero;

            // The whole expression is replaced by one value button holding the result;
            // ResetAfterEnterButton later reads this first entry.
            EnteredButtonList = new List<CalculatorButton>();
            // decimal.ToString writes the result in the current culture, and a SubTotal without a
            // value gives an empty string.
            ValueButton newValueButton = CreateNewValueButton(SubTotal.ToString());
            EnteredButtonList.Add(newValueButton);

            LastEnteredSign = pushedButton;

            ResetOutputEnterdSigns();
            CreateCalculatorDisplayString(EnteredButtonList);

            // Set last, so the next button knows it follows a finished calculation.
            EnterButtonIsEntered = true;

        }


        private void ResetOutputEnterdSigns()
        {
            OutputEnteredSigns = "";
        }

        private void CreateSubTotalOrNextEnteredValue()
        {
            if (NewOperator == null)
            {
                CreateSubTotalValue();
            }
            else
            {
                CreateNextEnteredValue();
            }

        }
        private void CreateSubTotalValue()
        {
            SubTotal = ConvertDecimalSubtotalValue(EnteredButtonList);

        }
        private void CreateNextEnteredValue()
        {
            NextEnteredValue = ConvertDecimalNextEnteredValue(EnteredButtonList);
        }

        private void CalculateWithOperator(CalculatorButton pushedCalculatorButton)
        {
            // Returns without touching the display only when nothing has been entered yet.
            // ResetCalculate leaves the operands at zero rather than null, so this does not happen
            // after a reset.
            if (SubTotal == null && NextEnteredValue == null && LastOperator == null)
            {
                return;
            }
            else
            {
                // A non-operator argument, including null, only refreshes the display from the
                // list.
                if (pushedCalculatorButton is OperatorButton)
                {
                    OperatorButton lastOperator = (pushedCalculatorButton as OperatorButton);

                    // Both operands are cast from nullable, so a missing one throws; the calling
                    // handlers catch this and show "NaN".
                    SubTotal = lastOperator.calculateValues((Decimal)SubTotal, (Decimal)NextEnteredValue);

                    // The list collapses to the single result, and the right operand goes back to
                    // zero for the next number.
                    RemovetoLastOperatorAddNewSubTotal((decimal)SubTotal, EnteredButtonList);

                    NextEnteredValue = decimal.Zero;
                }
                CreateCalculatorDisplayString(EnteredButtonList);
            }
        }
        /// <summary>
        /// Created the string for ouput
        /// </summary>
        /// <param name="listofEnteredButtons"></param>
        private void CreateCalculatorDisplayString(List<CalculatorButton> listofEnteredButtons)
        {
            string displaystring = "";
            // Only operator and value entries are written, in list order; for example, [8, *, 2]
            // shows "8*2".
            foreach (var button in listofEnteredButtons)
            {
                if (button is OperatorButton)
                {
                    displaystring += ((OperatorButton)button).Value;

                }
                else if (button is ValueButton)
                {
                    displaystring += ((ValueButton)button).Value;

                }
            }
            OutputCalculate = displaystring;
        }
        /// <summary>
        /// Adding pushed button to the display of the entered signs.
        /// So a correct sequence can be made to the symbols.
        /// </summary>
        /// <param name="newEnteredButton"></param>
        private void CreateOutputEnteredSigns(CalculatorButton newEnteredButton)
        {
            // CalculatorSignsDisplay receives the button, the current operator pair and the
            // existing text, and returns the new sign history.
            OutputEnteredSigns = CalculatorSignsDisplay.EnteredCalculatorButton(newEnteredButton, LastOperator, NewOperator, OutputEnteredSigns);
        }
        /// <summary>
        /// Converting string to decimal.
        /// </summary>
        /// <param name="listofEnteredButtons"></param>
        private decimal ConvertDecimalSubtotalValue(List<CalculatorButton> listofEnteredButtons)
        {
            string valueString = "";
            decimal result = new decimal();

            foreach (CalculatorButton ButtonSubTotal in listofEnteredButtons)
            {
                // Reads from the start up to the first operator. When the list starts with a sign
                // operator, operators are taken into the string instead of ending it, so [-, 5]
                // reads as "-5".
                if (listofEnteredButtons[0] is OperatorButton && ButtonSubTotal is OperatorButton)
                {
                    valueString += ButtonSubTotal.Value;
                }

                else if (ButtonSubTotal is ValueButton)
                {
                    valueString += ((ValueButton)ButtonSubTotal).Value;
                }

                else if (ButtonSubTotal is OperatorButton)
                {
                    break;
                }
            }

            // Button values use ',' as the decimal sign; it is swapped for the current culture's
            // separator before parsing. For example, "12,5" becomes "12.5" under a culture that
            // uses '.'.
            valueString = valueString.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            // On failure TryParse leaves zero in result, which is returned, and "NaN" is shown so
            // further input is ignored.
            if (!Decimal.TryParse(valueString, out result))
            {
                OutputCalculate = DisplayError();
            }

            return result;
        }

        private decimal ConvertDecimalNextEnteredValue(List<CalculatorButton> listofEnteredButtons)
        {
            string valueString = "";
            decimal result = new decimal();

            // Walks back from the end, collecting values until the nearest operator. Each value is
            // prepended so digit order is kept: [5, +, 1, 2] gives "12".
            foreach (var ButtonNextEnteredValue in listofEnteredButtons.Reverse<CalculatorButton>())
            {
                if (ButtonNextEnteredValue is ValueButton)
                {
                    valueString = ((ValueButton)ButtonNextEnteredValue).Value + valueString;
                }
                else if (ButtonNextEnteredValue is OperatorButton)
                {
                    break;
                }
            }

            valueString = valueString.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            if (!Decimal.TryParse(valueString, out result))
            {
                OutputCalculate = DisplayError();
            }

            return result;

        }

        private ValueButton CreateNewValueButton(string ButtonValue)
        {
            return new ValueButton() { Value = ButtonValue };
        }
        private void AddNewEnteredButtonToList(CalculatorButton newEnteredButton)
        {
            EnteredButtonList.Add(newEnteredButton);
        }

        private void RemoveToNextOperatorAddChangedSubtotal(decimal subTotalValue, List<CalculatorButton> listofEnteredButtons)
        {
            int itemsToRemove = 0;

            // Counts the leading value entries, plus a leading sign operator, up to the first
            // other operator.
            foreach (var button in listofEnteredButtons)
            {
                if (listofEnteredButtons[0] is OperatorButton && button is OperatorButton && listofEnteredButtons[0].Equals(button))
                {
                    itemsToRemove++;
                }
                else if (button is ValueButton)
                {
                    itemsToRemove++;
                }
                else if (button is OperatorButton)
                {
                    break;
                }
            }

            // The counted prefix is removed, and the changed SubTotal is appended at the end of
            // the list.
            listofEnteredButtons.RemoveRange(0, itemsToRemove);

            ValueButton subtotalAsValueButton = CreateNewValueButton(subTotalValue.ToString());
            AddNewEnteredButtonToList(subtotalAsValueButton);
        }
        private void RemoveToLastOperatorAddChangedNextValue(decimal newNextValue, List<CalculatorButton> listofEnteredButtons)
        {
            int itemsToRemove = 0;

            // Counts at most one entry: the last one, if it is a value button. An operator at the
            // end stops the count at zero.
            foreach (var button in listofEnteredButtons.Reverse<CalculatorButton>())
            {
                if (button is ValueButton)
                {
                    itemsToRemove++;
                    break;
                }
                else if (button is OperatorButton)
                {
                    break;
                }
            }

            // Removes that last value, if there is one, and appends the changed value after what
            // remains.
            listofEnteredButtons.RemoveRange(listofEnteredButtons.Count - itemsToRemove, itemsToRemove);

            ValueButton nextValueButtonToValueButton = CreateNewValueButton(newNextValue.ToString());
            AddNewEnteredButtonToList(nextValueButtonToValueButton);
        }


        private void RemovetoLastOperatorAddNewSubTotal(decimal newSubTotal, List<CalculatorButton> listofEnteredButtons)
        {
            // Empties the whole list and puts the subtotal in as its only entry. Callers pass
            // EnteredButtonList, so clearing the parameter and inserting into the field act on the
            // same list.
            listofEnteredButtons.RemoveRange(0, listofEnteredButtons.Count);

            ValueButton subtotalAsValueButton = new ValueButton();
            subtotalAsValueButton.Value = newSubTotal.ToString();

            EnteredButtonList.Insert(0, subtotalAsValueButton);
        }
        private void RemoveLastEnteredOperator()
        {
            bool actionButtonAfterOperator = false;
            // The pair repair calls this only when the last sign was an operator, so the trailing
            // entry removed here is that operator. An action entry left at the end changes how
            // CalculatorSignsDisplay trims the sign history.
            if (EnteredButtonList.Count != 0)
            {
                EnteredButtonList.RemoveAt(EnteredButtonList.Count - 1);
                
                if (EnteredButtonList.Count != 0 && EnteredButtonList[EnteredButtonList.Count - 1] is ActionButton)
                {
                    actionButtonAfterOperator = true;
                }
            }

            ResetNewOperator();

            if (!actionButtonAfterOperator)
            {
                OutputEnteredSigns = CalculatorSignsDisplay.RemoveOperatorSign(OutputEnteredSigns, false);
            }
            else
            {
                OutputEnteredSigns = CalculatorSignsDisplay.RemoveOperatorSign(OutputEnteredSigns, true);
            }


        }

        private void ResetNewOperator()
        {
            // Only NewOperator is cleared; LastOperator keeps its value.
            OperatorButton oldOperator = LastOperator;
            NewOperator = null;
            LastOperator = oldOperator;
        }

        private void ResetOperator()
        {
            NewOperator = null;
            LastOperator = null;
        }

        private void ReplaceLastOperator(OperatorButton pushedOperatorButton)
        {
            // Removes the previous operator from the list. With both operators cleared, the
            // following PushedOperatorButton applies nothing.
            EnteredButtonList.RemoveAt(EnteredButtonList.Count - 1);
            ResetOperator();
            OutputEnteredSigns = CalculatorSignsDisplay.RemoveOperatorSign(OutputEnteredSigns, false);
        }

        private void RemoveLastEnteredValue()
        {
            if (EnteredButtonList == null || EnteredButtonList.Count == 0)
            { return; }

            // Removes the last entry and makes the entry before it the last sign.
            EnteredButtonList.RemoveAt(EnteredButtonList.Count - 1);
            LastEnteredSign = EnteredButtonList[EnteredButtonList.Count - 1];
        }
        /// <summary>
        /// this resets all calculate values to the intial values.
        /// </summary>
        private void ResetCalculate()
        {
            EnteredButtonList = new List<CalculatorButton>();
            OutputCalculate = "";
            ResetOutputEnterdSigns();
            LastOperator = null;
            NewOperator = null;
            LastEnteredSign = null;
            // Every field returns to its start state, except that both operands become zero rather
            // than null.
            SubTotal = decimal.Zero;
            NextEnteredValue = decimal.Zero;
            EnterButtonIsEntered = false;
        }
        private void ResetAfterEnterButton()
        {
            // The first entry is the result value left by enter; writing it into the sign history
            // starts the next expression from it. SubTotal and the list are kept, so an operator
            // continues from the result.
            CreateOutputEnteredSigns(EnteredButtonList[0]);

            LastOperator = null;
            NewOperator = null;
            EnterButtonIsEntered = false;
            OutputCalculate = "";
        }
        //Display error
        private string DisplayError()
        {
            // InvalidEnteredSigns compares OutputCalculate with this same string to detect the
            // error state.
            return "NaN";
        }
        /// <summary>
        /// Handles all buttons which are loaded in the xaml -> calculator.xaml
        /// </summary>
        private void CalculatorButtonLoaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is CalculatorButton))
                return;

            // Registration stops once 19 buttons are held, so a repeated Loaded event cannot grow
            // the list further. Duplicates would make a pasted character be handled more than
            // once.
            if (AvailbleCalculatorButtons.Count <= 18)
            {
                AvailbleCalculatorButtons.Add(sender as CalculatorButton);
            }
        }
        /// <summary>
        /// Sets the top margin for the calculator buttons from the width of the calculator,
        /// unless the height of the calculator lies between 300 and 313.
        /// </summary>
        void Calculator_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Example: a width of 410 gives a margin of (410 - 210) / 4 = 50.
            double topMarginForButtons = (this.ActualWidth - 210) / 4;

            // Heights from 300 to 313 inclusive keep the current margin, but the computed value is
            // still logged.
            if (this.ActualHeight < 300 || this.ActualHeight > 313)
            {
                TopMarginForButtons = topMarginForButtons;
            }


            Log.Debug(string.Format("Main window size changed. Changed calculator window parameters. Actual height: {0}, New X Value: {1}", this.ActualHeight, topMarginForButtons));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void root_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control stops Ctrl+V from pasting into it.
            IsCalculatorInFocus = false;
        }

        private void root_MouseMove(object sender, MouseEventArgs e)
        {
            // Any movement over the control re-enables Ctrl+V pasting.
            IsCalculatorInFocus = true;
        }
    }
}
