using System;
using System.Globalization;
using System.Windows.Input;

namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// Command calling a method of its view model, enabled while the optional can-execute method says so.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        /// <summary>
        /// Command doing nothing (default value of a command property).
        /// </summary>
        public DelegateCommand()
            : this(() => { })
        {
        }

        /// <summary>
        /// Constructor method
        /// </summary>
        /// <param name="execute">Method called when the command runs.</param>
        /// <param name="canExecute">Method telling whether the command can run (always when null).</param>
        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Raised when the screen asks again whether commands can run.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandRequery.Add(value); }
            remove { CommandRequery.Remove(value); }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }

    /// <summary>
    /// Command calling a method of its view model with the command parameter.
    /// </summary>
    /// <typeparam name="T">Type of the command parameter.</typeparam>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        /// <summary>
        /// Constructor method
        /// </summary>
        /// <param name="execute">Method called with the parameter when the command runs.</param>
        /// <param name="canExecute">Method telling whether the command can run with the parameter (always when null).</param>
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Raised when the screen asks again whether commands can run.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandRequery.Add(value); }
            remove { CommandRequery.Remove(value); }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            execute(Cast(parameter));
        }

        // A XAML CommandParameter comes as text ("True"); a missing one gives the default value.
        private static T Cast(object parameter)
        {
            if (parameter == null)
            {
                return default(T);
            }

            return parameter is T value ? value : (T)Convert.ChangeType(parameter, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
