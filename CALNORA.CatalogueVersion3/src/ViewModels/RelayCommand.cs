/*
 * Adapts a delegate pair to WPF's ICommand: Execute forwards its parameter to the stored action,
 * and CanExecute asks the optional predicate, treating a missing one as always executable.
 */
using System;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.ViewModels
{
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        #region Constructors

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("Param execute cannot be null");
            }

            this._execute = execute;
            this._canExecute = canExecute;
        }

        #endregion

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Subscribers are passed straight to CommandManager.RequerySuggested instead of being
            // stored here, so WPF decides when bound controls re-query CanExecute, and this
            // command cannot raise the event on its own.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion
    }
}
