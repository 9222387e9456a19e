using System;
using System.Windows.Input;

namespace CydaLin.Cherry.Framework
{
    /// <summary>
    /// Wraps an action that takes the command parameter as a T; it can always execute.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}
