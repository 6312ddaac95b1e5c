using System.Globalization;

namespace CALNORA.CatalogueVersion3.Models.Calculator
{
    /// <summary>
    /// A digit or the decimal sign. The decimal sign button has the Value ",", the sign paste
    /// maps the culture's separator to; read as a ValueButton it gives the separator the number
    /// is parsed and printed with, so the entered digits parse in the current culture.
    /// </summary>
    public class ValueButton : CalculatorButton
    {
        #region Fields

        private const string DecimalSign = ",";

        #endregion

        #region Properties

        /// <summary>
        /// True for the decimal sign, which reads as 0 and the separator when it begins a number.
        /// </summary>
        public bool IsDecimalSign
        {
            get { return DecimalSign.Equals(base.Value); }
        }

        /// <summary>
        /// The digits of the value; the decimal sign as the current culture writes it.
        /// </summary>
        public new string Value
        {
            get
            {
                if (DecimalSign.Equals(base.Value))
                {
                    return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                }

                return base.Value;
            }
            set
            {
                base.Value = value;
                Content = Value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A value may begin the entry.
        /// </summary>
        public ValueButton()
        {
            IsPortantSign = true;
        }

        #endregion
    }
}
