/*
 * Lets any FrameworkElement be tied to a command through three attached properties (command,
 * parameter and target), and sets a Control's IsEnabled from the command's CanExecute result. A
 * command value that is not an ICommand goes through CommandConverter. If that yields nothing, the
 * element is held in one shared CommandToElementsMap under the string name until a later
 * ResolveDeferredCommands call can convert it. The map reaches commands and elements only through
 * weak references, so it does not keep them alive, and a low-priority dispatcher pass drops
 * collected entries. UpdateCanExecute walks each live command and its live elements to refresh
 * their enabled state, and OnButtonBaseClick runs the command when a click reaches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using System.Windows.Input;
using Windows.UI.Xaml.Controls;
using System.Globalization;

namespace C1.Xaml
{
    public partial class CommandExtensions
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(object), typeof(CommandExtensions), new PropertyMetadata(null, OnCommandChanged));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(CommandExtensions), new PropertyMetadata(null, OnCommandParameterChanged));
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.RegisterAttached("CommandTarget", typeof(UIElement), typeof(CommandExtensions), new PropertyMetadata(null, OnCommandTargetChanged));
        /// <summary>
        /// One static instance shared by every element in the process, so deferred names and
        /// command-to-element links from all windows land in the same lists.
        /// </summary>
        private static readonly CommandToElementsMap s_CommandToElementsMap = new CommandToElementsMap();

        public static object GetCommand(FrameworkElement element) { return element.GetValue(CommandProperty); }
        /// <summary>
        /// Three outcomes: an ICommand is stored directly, null clears the property, and any other
        /// value that the converter cannot turn into a command is cast to string and queued as a
        /// deferred name. In that last case the property is left unchanged, so GetCommand keeps
        /// returning the old value until the name resolves.
        /// </summary>
        public static void SetCommand(FrameworkElement element, object value)
        {
            var cmd = TryResolveCommand(value);
            if (cmd != null || value == null)
                element.SetValue(CommandProperty, cmd);
            else
                s_CommandToElementsMap.AddDeferredCommand(element, (string)value);

        }

        /// <summary>
        /// Acts only when the element has no Parent, so an element that is unloaded but still
        /// parented keeps its bindings. Passing null to SetCommand takes the direct-set branch,
        /// because the value == null test holds whatever the converter returns.
        /// </summary>
        private static void Btn_Unloaded(object sender, RoutedEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe != null && fe.Parent == null)
            {
                // Clear bound values
                SetCommandParameter(fe, null);
                SetCommand(fe, null);
                SetCommandTarget(fe, null);
                fe.ClearValue(Control.ForegroundProperty);
                fe.ClearValue(UIElement.VisibilityProperty);
                fe.DataContext = null;
            }
        }

        public static object GetCommandParameter(FrameworkElement element) { return element.GetValue(CommandParameterProperty); }
        public static void SetCommandParameter(FrameworkElement element, object value) { element.SetValue(CommandParameterProperty, value); }
        /// <summary>
        /// Throws for non-FrameworkElement owners. It does nothing when no ICommand is set, and it
        /// updates IsEnabled only for Control elements. It uses e.NewValue together with the
        /// element's current target.
        /// </summary>
        private static void OnCommandParameterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var element = obj as FrameworkElement;
            if (element == null)
                throw new ArgumentException("You must set the CommandParameter attached property on an element that derives from FrameworkElement.");
            var cmd = GetCommand(element) as ICommand;
            if (cmd == null)
                return;

            var uiCtrl = element as Control;
            if (uiCtrl != null)
            {
                UpdateCanExecute(uiCtrl, cmd, e.NewValue, GetCommandTarget(uiCtrl));
            }
        }

        public static UIElement GetCommandTarget(FrameworkElement element) { return (UIElement)element.GetValue(CommandTargetProperty); }
        public static void SetCommandTarget(FrameworkElement element, UIElement value) { element.SetValue(CommandTargetProperty, value); }

        /// <summary>
        /// Mirrors the parameter handler, but pairs the new target from e.NewValue with the
        /// element's current parameter.
        /// </summary>
        private static void OnCommandTargetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var element = obj as FrameworkElement;
            if (element == null)
                throw new ArgumentException("You must set the CommandTarget attached property on an element that derives from FrameworkElement.");
            var cmd = GetCommand(element) as ICommand;
            if (cmd == null)
                return;

            var uiCtrl = element as Control;
            if (uiCtrl != null)
            {
                UpdateCanExecute(uiCtrl, cmd, GetCommandParameter(uiCtrl), (UIElement)e.NewValue);
            }
        }

        internal static void ResolveDeferredCommands()
        {
            s_CommandToElementsMap.ResolveDeferredCommands();
        }

        /// <summary>
        /// Works on a snapshot list of live commands. Each Control bound to a command is
        /// re-evaluated with its own current parameter and target, and elements that are not
        /// Controls are skipped.
        /// </summary>
        internal static void UpdateCanExecute()
        {
            foreach (var command in s_CommandToElementsMap.Commands)
            {
                s_CommandToElementsMap.ForEachElement(command, element =>
                {
                    var button = element as Control;
                    if (button != null)
                        UpdateCanExecute(button, command);
                });
            }
        }

        /// <summary>
        /// An ICommand is returned unchanged. Any other value is passed to ConvertBack with string
        /// as the target type and the invariant culture name as the language. A result that is not
        /// an ICommand becomes null.
        /// </summary>
        internal static ICommand TryResolveCommand(object cmd)
        {
            if (cmd is ICommand) return cmd as ICommand;
            var converter = new CommandConverter();
            return converter.ConvertBack(cmd, typeof(string), null, CultureInfo.InvariantCulture.Name) as ICommand;
        }

        private static void OnButtonBaseClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Control;
            var command = GetCommand(button) as ICommand;
            // The parameter is read at click time, so a change made after the last IsEnabled
            // update still reaches CanExecute and Execute.
            var parameter = GetCommandParameter(button);
            var c1Cmd = command as CalviNix;
            // A plain ICommand is checked with CanExecute before Execute. A CalviNix also gets a
            // target, which defaults to the button itself, and the sender.
            if(c1Cmd == null)
            {
                if (command != null && command.CanExecute(parameter))
                        command.Execute(parameter);
            }
            else
            {
                var target = GetCommandTarget(button) ?? button;
                if (c1Cmd.CanExecute(parameter, target))
                    c1Cmd.ExecuteImpl(parameter, target, sender);
            }
        }

        private static void UpdateCanExecute(Control button, ICommand command)
        {
            UpdateCanExecute(button, command, GetCommandParameter(button), GetCommandTarget(button));
        }

        /// <summary>
        /// Uses the same rule as the click path: a CalviNix is checked against the target, or the
        /// button when no target is set, while a plain ICommand ignores the target. This keeps
        /// IsEnabled in line with the check Execute must pass.
        /// </summary>
        private static void UpdateCanExecute(Control button, ICommand command, object parameter, UIElement commandTarget)
        {
            var calviNix = command as CalviNix;
            if(calviNix == null)
            {
                button.IsEnabled = command.CanExecute(parameter);
            }
            else
            {
                button.IsEnabled = calviNix.CanExecute(parameter, commandTarget ?? button);
            }
        }
    }

    /// <summary>
    /// Holds two weak registries: live commands mapped to their bound elements, and unresolved
    /// command names mapped to the elements waiting for them. Lookups scan linearly and compare by
    /// reference.
    /// </summary>
    internal class CommandToElementsMap
    {
        // Security: Do NOT use ICommand as key of Dictionary object as the IsEqual method of DependencyObject may be overridden.
        private readonly Dictionary<WeakReference, List<WeakReference>> _map = new Dictionary<WeakReference, List<WeakReference>>();

        // deferred command name => target element
        private readonly Dictionary<String, List<WeakReference>> _deferredCommands = new Dictionary<String, List<WeakReference>>();

        /// <summary>
        /// Taken from Window.Current on the first Prune call where a window exists. Until then no
        /// pruning is scheduled.
        /// </summary>
        private CoreDispatcher _dispatcher;
        /// <summary>
        /// Collapses queued prune passes. Each Prune call sets it true and queues a callback. The
        /// first callback to run clears it and does the work, and callbacks queued before that run
        /// simply return.
        /// </summary>
        private bool _needPrunning = true;

        /// <summary>
        /// Performs no duplicate check, so binding the same element twice stores two references.
        /// RemoveElementFromMap then removes only one of them per call.
        /// </summary>
        internal void AddElementToMap(FrameworkElement element, ICommand cmd)
        {
            var list = GetElementsFromCommand(cmd);
            if (list == null)
            {
                list = new List<WeakReference>();
                _map.Add(new WeakReference(cmd), list);
            }
            list.Add(new WeakReference(element));
        }

        internal void AddDeferredCommand(FrameworkElement element, String cmd)
        {
            if (!_deferredCommands.ContainsKey(cmd))
                _deferredCommands.Add(cmd, new List<WeakReference>());

            _deferredCommands[cmd].Add(new WeakReference(element));
        }

        /// <summary>
        /// Names that still fail to convert stay queued for the next call. A name that converts is
        /// removed even if all of its elements have been collected. The key list is copied first
        /// because entries are removed inside the loop, and removing them while enumerating the
        /// live Keys collection would throw.
        /// </summary>
        internal void ResolveDeferredCommands()
        {
            if (_deferredCommands.Count == 0) return;

            // The result keys is a snapshot of the key collection
            var keys = _deferredCommands.Keys.ToList();
            for (int i = keys.Count - 1; i > -1; i--)
            {
                var cmdName = keys[i];
                var cmd = CommandExtensions.TryResolveCommand(cmdName);
                if (cmd == null) continue;

                // Try to find and resolve all elements that associated to this command
                var list = _deferredCommands[cmdName];
                for (int j = list.Count - 1; j > -1; j--)
                {
                    var element = list[j].Target as FrameworkElement;
                    if (element == null) continue;

                    // cmd is already an ICommand, so SetCommand sets the property directly and
                    // cannot queue the element again.
                    CommandExtensions.SetCommand(element, cmd);
                }
                _deferredCommands.Remove(cmdName);
            }
        }

        /// <summary>
        /// Walks the list from back to front and skips elements that have been collected.
        /// </summary>
        internal void ForEachElement(ICommand cmd, Action<FrameworkElement> callback)
        {
            var list = GetElementsFromCommand(cmd);

            for (int i = list.Count - 1; i > -1; i--)
            {
                var element = list[i].Target as FrameworkElement;
                if (element == null) continue;

                callback(element);
            }
        }

        /// <summary>
        /// Each read builds a new list of commands that are still alive. Because the keys are
        /// walked backwards, the order is the reverse of dictionary enumeration.
        /// </summary>
        internal List<ICommand> Commands
        {
            get
            {
                var result = new List<ICommand>();
                var keys = _map.Keys.ToList();
                for (var i = keys.Count - 1; i > -1; i--)
                {
                    var entry = keys[i];
                    var cmd = entry.Target as ICommand;
                    if (cmd == null) continue;
                    result.Add(cmd);
                }
                return result;
            }
        }

        /// <summary>
        /// Removes only the last reference that points to this element, then stops. An unknown
        /// command is a no-op.
        /// </summary>
        internal void RemoveElementFromMap(FrameworkElement element, ICommand cmd)
        {
            var list = GetElementsFromCommand(cmd);
            if (list == null) return;

            for (int i = list.Count - 1; i > -1; i--)
            {
                if (list[i].Target == element)
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Prune only schedules cleanup, so this scan can still see dead entries. Keys are matched
        /// by reference identity on their targets. When nothing matches, the default pair's Value
        /// is null.
        /// </summary>
        private List<WeakReference> GetElementsFromCommand(ICommand cmd)
        {
            Prune();

            var entry = _map.FirstOrDefault(kvp => kvp.Key.Target == cmd);
            return entry.Value;
        }

        /// <summary>
        /// Runs on the UI dispatcher at low priority, so the dictionaries are changed there and not
        /// in the caller's stack. With no window available, dead entries just accumulate.
        /// </summary>
        private void Prune()
        {
            if (_dispatcher == null && Window.Current != null)
                _dispatcher = Window.Current.Dispatcher;

            if (_dispatcher == null)
            {
                return;
            }
            _needPrunning = true;
            _dispatcher.RunAsync(CoreDispatcherPriority.Low, () =>
            {
                if (!_needPrunning) return;

                _needPrunning = false;

                // A collected command key is removed together with its list. A live command whose
                // elements are all gone keeps its empty list.
                var keys = _map.Keys.ToList();
                for (var i = keys.Count - 1; i > -1; i--)
                {
                    var key = keys[i];
                    if (!key.IsAlive)
                    {
                        _map.Remove(key);
                        continue;
                    }

                    var values = _map[key];
                    for (int j = values.Count - 1; j > -1; j--)
                    {
                        if (!values[j].IsAlive)
                            values.RemoveAt(j);
                    }
                }

                // Clean deferred commands
                if (_deferredCommands.Count > 0)
                {
                    var keys2 = _deferredCommands.Keys.ToList();
                    for (var i = keys2.Count - 1; i > -1; i--)
                    {
                        var key = keys2[i];
                        var list = _deferredCommands[key];
                        for (int j = list.Count - 1; j > -1; j--)
                        {
                            if (!list[j].IsAlive)
                                list.RemoveAt(j);
                        }
                        // Deferred names with no live elements left are dropped entirely.
                        if (list.Count == 0)
                            _deferredCommands.Remove(key);
                    }
                }
            });
        }
    }
}
