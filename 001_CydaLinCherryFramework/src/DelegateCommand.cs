/*
 * Wraps an action and an optional predicate as an ICommand, and both ignore the command parameter.
 */
using System;
using System.Windows.Input;

namespace CydaLin.Cherry.Framework
{
    public class DelegateCommand : ICommand
    {
        readonly Action _execute;
        readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            // The action is required, and the predicate may be null.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Nothing raises this automatically; callers invoke it when the predicate's inputs change
        /// so bound controls query CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Copying to a local avoids calling null if the last handler is removed between the
            // check and the call.
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public bool CanExecute(object parameter)
        {
            // Without a predicate, the command can always execute.
            return _canExecute == null || _canExecute();
        }
        
        public void Execute(object parameter = null)
        {
            _execute();
        }
    }
}
