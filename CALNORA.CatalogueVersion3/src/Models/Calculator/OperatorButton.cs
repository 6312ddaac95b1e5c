using System;

namespace CALNORA.CatalogueVersion3.Models.Calculator
{
    /// <summary>
    /// An operator of two values: "+", "-", "*" or "/". Only + and - may begin the entry, as the
    /// sign of the first number (IsPortantSign set in calculator.xaml).
    /// </summary>
    public class OperatorButton : CalculatorButton
    {
        #region Constructor

        public OperatorButton()
        {
            IsPortantSign = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Applies the operator to the left and the right value.
        /// </summary>
        public decimal calculateValues(decimal leftValue, decimal rightValue)
        {
            switch (Value)
            {
                case "+":
                    return leftValue + rightValue;
                case "-":
                    return leftValue - rightValue;
                case "*":
                    return leftValue * rightValue;
                case "/":
                    return leftValue / rightValue;
                default:
                    throw new InvalidOperationException(string.Format("Unknown operator '{0}'.", Value));
            }
        }

        #endregion
    }
}
