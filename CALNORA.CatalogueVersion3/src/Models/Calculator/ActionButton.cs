using System;

namespace CALNORA.CatalogueVersion3.Models.Calculator
{
    /// <summary>
    /// An action on one value: "%" (a hundredth), "√" (square root) or "±" (sign change).
    /// </summary>
    public class ActionButton : CalculatorButton
    {
        #region Constructor

        public ActionButton()
        {
            IsPortantSign = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Applies the action to the value. The square root of a negative value throws (an
        /// OverflowException from the NaN), which the calculator shows as its error.
        /// </summary>
        public decimal calculateValues(decimal value)
        {
            switch (Value)
            {
                case "%":
                    return value / 100;
                case "√":
                    return Convert.ToDecimal(Math.Sqrt(Convert.ToDouble(value)));
                case "±":
                    return -value;
                default:
                    throw new InvalidOperationException(string.Format("Unknown action '{0}'.", Value));
            }
        }

        #endregion
    }
}
