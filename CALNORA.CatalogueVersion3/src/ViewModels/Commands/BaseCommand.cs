using System;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    /// <summary>
    /// A named command; with an input gesture it carries the InputBinding a view registers for
    /// its keyboard shortcut. CanExecuteChanged follows CommandManager.RequerySuggested, as in
    /// RelayCommand.
    /// </summary>
    public abstract class BaseCommand : ICommand
    {
        private string _name;
        private InputBinding _inputBinding;

        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        /// <summary>
        /// Null when the command has no input gesture.
        /// </summary>
        public InputBinding InputBinding
        {
            get { return _inputBinding; }
            private set { _inputBinding = value; }
        }

        protected BaseCommand(string name, InputGesture inputGesture)
        {
            Name = name;
            if (inputGesture != null)
            {
                InputBinding = new InputBinding(this, inputGesture);
            }
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);
    }
}
