/*
 * Lets XAML attach a command, a parameter and a target element to any FrameworkElement through
 * attached properties. SetCommand takes either a command object or a name, and parks names that
 * cannot yet be resolved in a shared static map until ResolveDeferredCommands runs. Once a command
 * is stored, OnCommandChanged records the element in that map and, for buttons, hooks Click so
 * that clicks run the command. Whenever the command, parameter or target changes, or
 * UpdateCanExecute() is called, the element's IsEnabled is recomputed from the command's
 * CanExecute.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Globalization;

namespace C1.Silverlight
{
	/// <summary>
	///  Holds the Command, CommandParameter and CommandTarget attached properties.
	/// </summary>
	public class CommandExtensions
	{
		/// <summary>
		/// Shared by every element: it maps each command to the elements using it and holds names
		/// awaiting resolution, and both the refresh pass and deferred resolution read it.
		/// </summary>
		private static readonly CommandToElementsMap s_CommandToElementsMap = new CommandToElementsMap();

		/// <summary>
		/// Typed as object so XAML can supply either an ICommand or a command name; SetCommand
		/// stores only a resolved ICommand or null.
		/// </summary>
		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.RegisterAttached("Command", typeof(object), typeof(CommandExtensions), new PropertyMetadata(null, OnCommandChanged));

		public static readonly DependencyProperty CommandParameterProperty =
			DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(CommandExtensions), new PropertyMetadata(null, OnCommandParameterChanged));

		public static readonly DependencyProperty CommandTargetProperty =
			DependencyProperty.RegisterAttached("CommandTarget", typeof(UIElement), typeof(CommandExtensions), new PropertyMetadata(null, OnCommandTargetChanged));

		public static object GetCommand(FrameworkElement element)
		{
			return (object)element.GetValue(CommandProperty);
		}

		public static void SetCommand(FrameworkElement element, object value)
		{
			// An ICommand passes through unchanged; any other value goes to CommandConverter.
			ICommand cmd = TryResolveCommand(value);
			// Null clears the property, which makes OnCommandChanged unregister the old command. A
			// non-null value that resolves to nothing is treated as a name and cast to string.
			if (cmd != null || value == null)
			{
				element.SetValue(CommandProperty, cmd);
			}
			else
			{
				// If the command cannot be resolved from its name yet, defer resolution
				s_CommandToElementsMap.AddDeferredCommand(element, (string)value);
			}
		}

		private static void OnCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var element = obj as FrameworkElement;

			if (element == null)
			{
				throw new ArgumentException("You must set the Command attached property on an element that derives from FrameworkElement.");
			}

			// Update the command/element map
			var oldCmd = e.OldValue as ICommand;
			// Removing the old Click handler matters because the same static handler is added
			// again for the new command; without the removal a button would run its command twice
			// per click.
			if (oldCmd != null)
			{
				s_CommandToElementsMap.RemoveElementFromMap(element, oldCmd);
				if (element is ButtonBase)
				{
					((ButtonBase)element).Click -= OnButtonBaseClick;
				}
			}

			var newCmd = e.NewValue as ICommand;
			if (newCmd != null)
			{
				// Non-button elements are mapped too, but they get no Click handler.
				s_CommandToElementsMap.AddElementToMap(element, newCmd);

				// Hook up the event handlers and update can be executed
				var button = element as ButtonBase;
				if (button != null)
				{
					button.Click += OnButtonBaseClick;
					// Sets the initial enabled state immediately instead of waiting for the next
					// UpdateCanExecute() pass.
					UpdateCanExecute(button, newCmd);
				}
			}
		}

		public static object GetCommandParameter(FrameworkElement element)
		{
			return (object)element.GetValue(CommandParameterProperty);
		}

		public static void SetCommandParameter(FrameworkElement element, object value)
		{
			element.SetValue(CommandParameterProperty, value);
		}

		private static void OnCommandParameterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var element = obj as FrameworkElement;

			if (element == null)
			{
				throw new ArgumentException("You must set the CommandParameter attached property on an element that derives from FrameworkElement.");
			}

			// With no command set, there is nothing to re-evaluate yet; the parameter is simply
			// kept for later.
			var cmd = GetCommand(element) as ICommand;

			if (cmd == null)
			{
				return;
			}

			var ctl = element as Control;

			if (ctl != null)
			{
				// The new value comes from the event args, so the check uses exactly the parameter
				// that was just set. Only Controls have IsEnabled, so other elements are skipped.
				UpdateCanExecute(ctl, cmd, (object)e.NewValue, GetCommandTarget(ctl));
			}
		}

		public static UIElement GetCommandTarget(FrameworkElement element)
		{
			return (UIElement)element.GetValue(CommandTargetProperty);
		}

		public static void SetCommandTarget(FrameworkElement element, UIElement value)
		{
			element.SetValue(CommandTargetProperty, value);
		}

		private static void OnCommandTargetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var element = obj as FrameworkElement;

			if (element == null)
			{
				throw new ArgumentException("You must set the CommandTarget attached property on an element that derives from FrameworkElement.");
			}

			var cmd = GetCommand(element) as ICommand;

			if (cmd == null)
			{
				return;
			}

			var ctl = element as Control;

			if (ctl != null)
			{
				UpdateCanExecute(ctl, cmd, GetCommandParameter(ctl), (UIElement)e.NewValue);
			}
		}

		internal static void ResolveDeferredCommands()
		{
			s_CommandToElementsMap.ResolveDeferredCommands();
		}

		/// <summary>
		/// Re-evaluates CanExecute for every Control registered under every mapped command, using
		/// each control's current parameter and target.
		/// </summary>
		internal static void UpdateCanExecute()
		{
			foreach (var command in s_CommandToElementsMap.Commands)
			{
				s_CommandToElementsMap.ForEachElement(command, delegate(FrameworkElement element)
				{
					var button = element as Control;
					if (button != null)
					{
						UpdateCanExecute(button, command);
					}
				});
			}
		}

		internal static ICommand TryResolveCommand(object cmd)
		{
			if (cmd is ICommand)
			{
				return cmd as ICommand;
			}
			var commandConverter = new CommandConverter();
			// ConvertFrom gets a null context; any result that is not an ICommand becomes null,
			// meaning unresolved.
			return commandConverter.ConvertFrom(null, CultureInfo.InvariantCulture, cmd) as ICommand;
		}

		private static void OnButtonBaseClick(object sender, RoutedEventArgs e)
		{
			var element = sender as Control;
			var command = GetCommand(element) as ICommand;
			var commandParameter = GetCommandParameter(element);

			var c1cmd = command as CalviNix;
			if (c1cmd != null)
			{
				// A CalviNix gets the clicked element as target when no CommandTarget is set, the
				// same fallback UpdateCanExecute uses.
				var commandTarget = GetCommandTarget(element) ?? element;

				// Example: a button with a command but no CommandTarget passes itself as the
				// target to both CanExecute and ExecuteImpl, with sender as the third argument.
				if (c1cmd.CanExecute(commandParameter, commandTarget))
				{
					c1cmd.ExecuteImpl(commandParameter, commandTarget, sender);
				}
			}
			else
			{
				// A plain ICommand sees only the parameter, and the target is ignored. CanExecute
				// is checked again at click time, so a stale IsEnabled cannot run a disabled
				// command.
				if (command != null && command.CanExecute(commandParameter))
				{
					command.Execute(commandParameter);
				}
			}
		}

		private static void UpdateCanExecute(Control button, ICommand command)
		{
			UpdateCanExecute(button, command, GetCommandParameter(button), GetCommandTarget(button));
		}

		private static void UpdateCanExecute(Control button, ICommand command, object parameter, UIElement commandTarget)
		{
			var c1cmd = command as CalviNix;
			if (c1cmd == null)
			{
				button.IsEnabled = command.CanExecute(parameter);
			}
			else
			{
				// Same target fallback as the click handler, so the enabled state and execution
				// agree on the target.
				button.IsEnabled = c1cmd.CanExecute(parameter, commandTarget ?? (button as UIElement));
			}
		}
	}
}
