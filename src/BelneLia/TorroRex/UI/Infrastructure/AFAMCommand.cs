using System;
using System.Windows;
using System.Windows.Input;

namespace BelneLia.TorroRex.UI.Infrastructure
{
    /// <summary>
    /// A command over two delegates; WPF asks it again whether it can execute whenever the command
    /// manager suggests a requery.
    /// </summary>
    public class AFAMCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        /// <summary>
        /// Binds the key gesture, when there is one, to this command on the window.
        /// </summary>
        public AFAMCommand(Action<T> execute, Func<T, bool> canExecute, Window window, KeyGesture keyGesture)
        {
            this.execute = execute;
            this.canExecute = canExecute;
            if (window != null && keyGesture != null)
            {
                window.InputBindings.Add(new KeyBinding(this, keyGesture));
            }
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            this.execute((T)parameter);
        }
    }
}
