/*
 * Supplies event-argument types for routed command events: a base type with an event name, a
 * writable Handled flag and an original source, plus one type for can-execute queries and one for
 * execution.
 */
using System;
using Windows.UI.Xaml;
using System.Windows.Input;

namespace C1.Xaml
{
    public class C1RoutedEventArgs : RoutedEventArgs
    {
        private string _routedEvent = null;
        public string EventName { get { return _routedEvent; } internal set { _routedEvent = value; } }

        private bool _handled = false;
        public bool Handled { get { return _handled; } set { _handled = value; } }

        public object OriginalSource { get; internal set; }
    }

    public sealed class CanExecuteRoutedEventArgs : C1RoutedEventArgs
    {
        private bool _canExecute;
        private ICommand _command;
        private bool _continueRouting;
        private object _parameter;
        /// <summary>
        /// Only code in this assembly can create these. A null command throws
        /// ArgumentNullException, but a null parameter is accepted.
        /// </summary>
        internal CanExecuteRoutedEventArgs(ICommand command, object parameter)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            _command = command;
            _parameter = parameter;
        }

        /// <summary>
        /// CanExecute and ContinueRouting both start false until a handler sets them.
        /// </summary>
        public bool CanExecute { get { return _canExecute; } set { _canExecute = value; } }
        public ICommand Command { get { return _command; } }
        public bool ContinueRouting { get { return _continueRouting; } set { _continueRouting = value; } }
        public object Parameter { get { return _parameter; } }
    }

    public sealed class ExecutedRoutedEventArgs : C1RoutedEventArgs
    {
        private ICommand _command;
        private object _parameter;
        /// <summary>
        /// Has the same construction rules as the can-execute type, with no result flags because it
        /// only reports an execution.
        /// </summary>
        internal ExecutedRoutedEventArgs(ICommand command, object parameter)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            _command = command;
            _parameter = parameter;
        }

        public ICommand Command { get { return _command; } }
        public object Parameter { get { return _parameter; } }
    }
}
