using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Models.Calculator
{
    /// <summary>
    /// A button of the calculator: the sign it enters (Value) and whether that sign may begin the
    /// entry (IsPortantSign: the digits, the decimal sign and a leading + or -).
    /// </summary>
    public abstract class CalculatorButton : Button
    {
        #region Fields

        private string _value;
        private bool? _isPortantSign;

        #endregion

        #region Properties

        /// <summary>
        /// The sign the button enters; a pasted or external character is matched against it.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// True when the sign may be the first one entered.
        /// </summary>
        public bool? IsPortantSign
        {
            get { return _isPortantSign; }
            set { _isPortantSign = value; }
        }

        #endregion
    }
}
