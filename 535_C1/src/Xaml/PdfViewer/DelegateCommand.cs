// Written from its callers: TorveRexViewer.CreateCommand (canExecute first, then execute) and UpdateCommands
// (OnCanExecuteChanged). C1.WPF.Core's DelegateCommand (404_C1) is a WPF class, out of reach of this UWP assembly,
// with the other argument order and RaiseCanExecuteChanged.
using System;
using System.Windows.Input;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// The viewer's page, zoom, find and save commands: the viewer's state decides whether each may run.
    /// </summary>
    internal sealed class DelegateCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        public DelegateCommand(Predicate<object> canExecute, Action<object> execute)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }

        /// <summary>Tells bound buttons that the viewer's state changed, so they ask CanExecute again.</summary>
        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
