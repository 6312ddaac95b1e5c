/*
 * Wraps a caller's action and an optional enablement predicate as a command. The name and the
 * optional input gesture go to the base command.
 */
using System;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    public class DelegateCommand :BaseCommand
    {
        private Action<object> executeAction;
       
        private Predicate<object> canExecuteFunc;
        public DelegateCommand(string name, Action<object> executeAction, Predicate<object> canExecuteFunc, InputGesture inputGesture = null) : base(name, inputGesture)
        {
            this.executeAction = executeAction;
            this.canExecuteFunc = canExecuteFunc;
            
        }

        public override bool CanExecute(object parameter)
        {
            // A null predicate means the command is always enabled.
            if (this.canExecuteFunc == null)
                return true;
            return this.canExecuteFunc(parameter);
        }

        
        public override void Execute(object parameter)
        {
            
            executeAction(parameter);
        }
    }
}
