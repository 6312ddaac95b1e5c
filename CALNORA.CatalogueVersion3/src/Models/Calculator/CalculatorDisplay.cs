namespace CALNORA.CatalogueVersion3.Models.Calculator
{
    /// <summary>
    /// Writes the entered signs as the calculator shows them above its result, in the order the
    /// calculator computes them: strictly from left to right, so a "*" or "/" after a pending
    /// "+" or "-" puts the part before it in brackets, and an action applies to all entered so
    /// far.
    /// </summary>
    public class CalculatorDisplay
    {
        #region Public methods

        /// <summary>
        /// The entered signs with the new button added.
        /// </summary>
        /// <param name="newEnteredButton">the button entered</param>
        /// <param name="lastOperator">the operator that was pending before the new one</param>
        /// <param name="newOperator">the operator pending now</param>
        /// <param name="enteredSigns">the entered signs so far</param>
        public string EnteredCalculatorButton(CalculatorButton newEnteredButton, OperatorButton lastOperator, OperatorButton newOperator, string enteredSigns)
        {
            if (newEnteredButton is ValueButton)
            {
                return enteredSigns + ((ValueButton)newEnteredButton).Value;
            }

            if (newEnteredButton is ActionButton)
            {
                return newEnteredButton.Value + "(" + enteredSigns.Trim() + ")";
            }

            if (newEnteredButton is OperatorButton)
            {
                // An operator entered first is the sign of the first number.
                if (enteredSigns.Length == 0)
                {
                    return newEnteredButton.Value;
                }

                if (lastOperator != null && IsPointOperator(newOperator) && !IsPointOperator(lastOperator))
                {
                    enteredSigns = "(" + enteredSigns.Trim() + ")";
                }

                return enteredSigns.Trim() + " " + newEnteredButton.Value + " ";
            }

            return enteredSigns;
        }

        /// <summary>
        /// The entered signs without their last operator. An operator after an action is written
        /// as after a value, so both take the same part away.
        /// </summary>
        /// <param name="enteredSigns">the entered signs</param>
        /// <param name="isActionButtonBeforeOperator">is the sign before the operator an action</param>
        public string RemoveOperatorSign(string enteredSigns, bool isActionButtonBeforeOperator)
        {
            string signs = enteredSigns.TrimEnd();
            if (signs.Length == 0)
            {
                return signs;
            }

            return signs.Substring(0, signs.Length - 1).TrimEnd();
        }

        #endregion

        #region Private methods

        private bool IsPointOperator(OperatorButton operatorButton)
        {
            return operatorButton != null && ("*".Equals(operatorButton.Value) || "/".Equals(operatorButton.Value));
        }

        #endregion
    }
}
