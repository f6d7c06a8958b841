// Written from their callers (in no part): the routed commands of the Windows Runtime controls, which the
// platform lacks (WPF's RoutedCommand, CommandBinding and CommandManager). The schedule declares its
// commands as CalviNix and binds its handlers to its class (MisaViar's static constructor); C1.UWP's
// ButtonCommandExtensions (392_C1Xaml, not built yet) asks CanExecute(parameter, target) and runs
// ExecuteImpl(parameter, target, sender) when a button with the command is clicked. Built in C1.UWP
// (392_C1Xaml's project), whose C1ScrollViewer and button commands name it too; the commands created are kept
// by name for the CommandConverter, which resolves a command named in XAML, and told by InvalidateRequerySuggested
// (the SSRS viewer, 540, after a page change) that their state may have changed.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// A named command that is routed from its target up the visual tree to the first element whose class
    /// binds a handler to it.
    /// </summary>
    public class CalviNix : ICommand
    {
        public CalviNix(string name, Type ownerType)
        {
            Name = name;
            OwnerType = ownerType;
            lock (_created)
                _created.Add(this);
        }

        private static readonly List<CalviNix> _created = new List<CalviNix>();

        internal static List<CalviNix> Created => _created;

        /// <summary>
        /// The first command created with this name whose owner class is named ownerName (its short or full
        /// name; any owner when null), or null.
        /// </summary>
        internal static CalviNix FindCommand(string ownerName, string name)
        {
            lock (_created)
            {
                foreach (var cmd in _created)
                {
                    if (cmd.Name != name)
                        continue;
                    if (ownerName == null || (cmd.OwnerType != null && (cmd.OwnerType.Name == ownerName || cmd.OwnerType.FullName == ownerName)))
                        return cmd;
                }
            }
            return null;
        }

        public string Name { get; private set; }
        public Type OwnerType { get; private set; }

        public event EventHandler CanExecuteChanged;

        /// <summary>Whether an element on the route from the target binds a handler to this command (and its
        /// can-execute handler, where the binding has one, allows it).</summary>
        public bool CanExecute(object parameter, UIElement target)
        {
            DependencyObject element;
            var binding = CommandManager.FindBinding(this, target, out element);
            if (binding == null)
                return false;
            if (binding.CanExecute == null)
                return true;
            // A binding with a can-execute handler (C1DataPager's) decides, for the element whose class binds it.
            var args = new CanExecuteRoutedEventArgs(this, parameter) { OriginalSource = target };
            binding.CanExecute(element, args);
            return args.CanExecute;
        }

        /// <summary>Runs the handler bound on the route from the target; the handler gets the element
        /// whose class binds it.</summary>
        public void ExecuteImpl(object parameter, UIElement target, object sender)
        {
            DependencyObject element;
            var binding = CommandManager.FindBinding(this, target, out element);
            if (binding == null || binding.Executed == null)
                return;
            var args = new ExecutedRoutedEventArgs(this, parameter) { OriginalSource = sender ?? target };
            binding.Executed(element, args);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(parameter, FocusManager.GetFocusedElement() as UIElement);
        }

        void ICommand.Execute(object parameter)
        {
            var target = FocusManager.GetFocusedElement() as UIElement;
            ExecuteImpl(parameter, target, target);
        }

        internal void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Binds a command to the handler that executes it.</summary>
    public class CommandBinding
    {
        public CommandBinding(ICommand command, ExecutedRoutedEventHandler executed)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            Command = command;
            Executed = executed;
        }

        public CommandBinding(ICommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute)
            : this(command, executed)
        {
            CanExecute = canExecute;
        }

        public ICommand Command { get; private set; }
        public ExecutedRoutedEventHandler Executed { get; private set; }
        public CanExecuteRoutedEventHandler CanExecute { get; private set; }
    }

    /// <summary>Keeps the command bindings registered for a class and finds them on a command's route.</summary>
    public static class CommandManager
    {
        private static readonly Dictionary<Type, List<CommandBinding>> _classBindings = new Dictionary<Type, List<CommandBinding>>();

        /// <summary>Binds the command to every instance of the type and of the types derived from it.</summary>
        public static void RegisterClassCommandBinding(Type type, CommandBinding commandBinding)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (commandBinding == null)
                throw new ArgumentNullException("commandBinding");
            lock (_classBindings)
            {
                List<CommandBinding> list;
                if (!_classBindings.TryGetValue(type, out list))
                    _classBindings[type] = list = new List<CommandBinding>();
                list.Add(commandBinding);
            }
        }

        /// <summary>The binding of the command registered for the type or its nearest base type, or null.</summary>
        internal static CommandBinding FindClassBinding(ICommand command, Type type)
        {
            lock (_classBindings)
            {
                for (var t = type; t != null; t = t.GetTypeInfo().BaseType)
                {
                    List<CommandBinding> list;
                    if (_classBindings.TryGetValue(t, out list))
                    {
                        foreach (var binding in list)
                        {
                            if (binding.Command == command)
                                return binding;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>Tells every command created so far that whether it can execute may have changed (their
        /// CanExecuteChanged), as after a viewer changes page.</summary>
        public static void InvalidateRequerySuggested()
        {
            CalviNix[] commands;
            lock (CalviNix.Created)
                commands = CalviNix.Created.ToArray();
            foreach (var command in commands)
                command.RaiseCanExecuteChanged();
        }

        /// <summary>Walks from the target up the visual tree to the first element whose class binds the command.</summary>
        internal static CommandBinding FindBinding(ICommand command, DependencyObject target, out DependencyObject element)
        {
            for (element = target; element != null; element = VisualTreeHelper.GetParent(element))
            {
                var binding = FindClassBinding(command, element.GetType());
                if (binding != null)
                    return binding;
            }
            element = null;
            return null;
        }
    }
}
