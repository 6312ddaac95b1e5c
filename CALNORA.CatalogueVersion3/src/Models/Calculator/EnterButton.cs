namespace CALNORA.CatalogueVersion3.Models.Calculator
{
    /// <summary>
    /// The "=" button: finishes the pending operation and shows the result.
    /// </summary>
    public class EnterButton : ExecutionButton
    {
        #region Fields

        private const string EnterSign = "=";

        #endregion

        #region Constructor

        public EnterButton() : base(EnterSign)
        {
        }

        #endregion
    }
}
