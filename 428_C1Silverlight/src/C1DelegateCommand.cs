using System;
using System.Windows.Input;

namespace C1.Silverlight
{
    /// <summary>
    /// An ICommand implementation that relies on delegates.
    /// </summary>
    public class C1DelegateCommand : ICommand
    {
        /// <summary>
        /// Represents the method that will handle the <see cref="CanExecuteChanged"/> event raised when
        /// the <see cref="RaiseCanExecuteChanged"/> method is called.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The predicate is optional; when it is null the command is always executable.
        /// </summary>
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        /// <summary>
        /// Initializes a new instance of <see cref="C1DelegateCommand"/>.
        /// </summary>
        /// <param name="execute">The action to invoke when the <see cref="Execute"/> method is called.</param>
        public C1DelegateCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="C1DelegateCommand"/>.
        /// </summary>
        /// <param name="execute">The action to invoke when the <see cref="Execute"/> method is called.</param>
        /// <param name="canExecute">The function to invoke when the <see cref="CanExecute"/> method is called.</param>
        public C1DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Neither delegate is checked here. A null execute fails only when Execute is called.
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>true if this command can be executed; otherwise, false.</returns>
        public bool CanExecute(object parameter)
        {
            if (_canExecute == null) return true;
            return _canExecute(parameter);
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Raises the <see cref="CanExecuteChanged"/> event.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // The event is never raised on its own. Callers must invoke this after anything the
            // predicate reads changes, or bound controls keep a stale enabled state.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
