/*
 * Wraps an action and an optional predicate as a WPF ICommand, which is how every view-model
 * command in these files is built. Execute calls the action with the command parameter. CanExecute
 * returns true when no predicate was given, and the predicate's result otherwise.
 */
using System;
using System.Windows.Input;

namespace FenbeTor.ViewModels
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // CanExecuteChanged is routed to CommandManager.RequerySuggested, so enablement is
            // re-checked whenever WPF suggests a requery, not when the predicate's inputs change.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);

        }
    }
}
