namespace CALNORA.CatalogueVersion3.Models.Calculator
{
    /// <summary>
    /// Button to execute the calculation
    /// </summary>
    public abstract class ExecutionButton : CalculatorButton
    {

        /// <summary>
        /// Default Values for ExecutionButton
        /// Set Content value as current ExecutionSign
        /// Set IsPortantSign as false since Execution Button is not valid for Portant Signs.
        /// </summary>
        /// <param name="ExecutionSign"> Execution Button specific sign </param>
        public ExecutionButton(string ExecutionSign)
        {
            // Content mirrors Value, so the shown sign is the sign used for execution.
            Value = ExecutionSign;
            Content = Value;
            IsPortantSign = false;
        }

    }
}
