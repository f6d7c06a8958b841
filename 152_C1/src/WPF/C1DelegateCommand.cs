using System;
using System.Windows.Input;

namespace C1.WPF
{
    /// <summary>
    /// Command class that wraps command execution in an Action delegate and can automatically
    /// handle the canExecute evaluation.
    /// </summary>
    public class C1DelegateCommand : ICommand
    {
        /// <summary>
        /// May be null; CanExecute then always returns true.
        /// </summary>
        private readonly Predicate<Object> _canExecute;
        private readonly Action<Object> _execute;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DelegateCommand"/> class. 
        /// </summary>
        /// <param name="execute">Delegate for execute.</param>
        public C1DelegateCommand(Action<Object> execute)
            : this(execute, null)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">Delegate for execute.</param>
        /// <param name="canExecute">Delegate for canExecute.</param>
        public C1DelegateCommand(Action<Object> execute, Predicate<Object> canExecute)
        {
            // execute is stored as given; Execute calls it directly.
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Occurs when changes occur that affect whether the command should execute, overrides the implementation of 
        /// <see cref="ICommand.CanExecuteChanged"/>.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        /// <returns>Returns <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.</returns>
        public bool CanExecute(Object parameter)
        {
            // If canExecute is null (i.e. predicate was not specified) always return true  
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        public void Execute(Object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Raises the <see cref="CanExecuteChanged" /> event.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Subscribers are notified with this command as sender and empty args.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
