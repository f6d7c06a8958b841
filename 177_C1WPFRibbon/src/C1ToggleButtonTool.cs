using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// Represents a toggle tool in the <see cref="C1Ribbon"/>.
    /// </summary>
	[TemplatePart(Name = "Button", Type = typeof(C1ToggleButton))]
	[C1.CodeGeneration.C1TemplatePart(Name = "Button", Type = typeof(C1ToggleButton))]
	[C1.CodeGeneration.C1Control]
	public class C1ToggleButtonTool : C1Tool, ICommandSource
	{
		private C1.WPF.Core.C1ToggleButton _elementButton;


		/// <summary>
		/// Gets or sets the command to invoke when the tool is clicked.
		/// </summary>
		[C1.CodeGeneration.C1DependencyProperty]
		private ICommand _command;
		public static readonly DependencyProperty CommandProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1ToggleButtonTool, ICommand>(nameof(Command), null, null, (c, o, n) =>
			{
			}, null, false);

		/// <summary>
		/// Gets or sets the parameter to pass to the <see cref="C1ToggleButtonTool"/>.
		/// </summary>
		[C1.CodeGeneration.C1DependencyProperty]
		private object _commandParameter;
		public static readonly DependencyProperty CommandParameterProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1ToggleButtonTool, object>(nameof(CommandParameter), null, null, (c, o, n) =>
			{
			}, null, false);

		/// <summary>
		/// Gets or sets the element on which to raise the specified command.
		/// </summary>
		[C1.CodeGeneration.C1DependencyProperty]
		private IInputElement _commandTarget;
		public static readonly DependencyProperty CommandTargetProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1ToggleButtonTool, IInputElement>(nameof(CommandTarget), null, null, (c, o, n) =>
			{
			}, null, false);

		/// <summary>
		/// Gets or sets a value indicating whether the tool is checked.
		/// </summary>
		[C1.CodeGeneration.C1DependencyProperty]
		private bool? _isChecked;
		public static readonly DependencyProperty IsCheckedProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1ToggleButtonTool, bool?>(nameof(IsChecked), null, null, (c, o, n) => {
				// Every change to IsChecked, from code or binding, raises Checked or Unchecked.
				c.OnIsCheckedChanged();
			}, null, false);

		/// <summary>
		/// Gets or sets the command to invoke when the tool is clicked.
		/// </summary>
		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		/// <summary>
		/// Gets or sets the parameter to pass to the <see cref="C1ToggleButtonTool"/>.
		/// </summary>
		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the element on which to raise the specified command.
		/// </summary>
		public IInputElement CommandTarget
		{
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the tool is checked.
		/// </summary>
		public bool? IsChecked
		{
			get { return (bool?)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}

		/// <summary>
		/// Occurs when the <see cref="C1ToggleButtonTool"/> is clicked.
		/// </summary>
		public event RoutedEventHandler Click;

		/// <summary>
		/// Occurs when the <see cref="IsChecked" /> property becomes true.
		/// </summary>
		[Category("Behavior")]
		public event RoutedEventHandler Checked;

		/// <summary>
		/// Occurs when the <see cref="IsChecked" /> property becomes false.
		/// </summary>
		[Category("Behavior")]
		public event RoutedEventHandler Unchecked;

		private bool IsUIInitialized { get; set; }

		static C1ToggleButtonTool()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ToggleButtonTool), new FrameworkPropertyMetadata(typeof(C1ToggleButtonTool)));
		}


		/// <summary>
		/// Invoked when the toggle button is executed.
		/// </summary>
		/// <param name="parameter"> An object that represents a tool which was executed.</param>
		protected internal override void Execute(object parameter = null)
		{
			// A null (indeterminate) state counts as unchecked, so toggling it gives true.
			bool check = IsChecked.GetValueOrDefault();
			// Setting IsChecked already raises Checked or Unchecked through the change callback,
			// so the next line raises it a second time.
			IsChecked = !check;
			FireOnCheckedChanged();
			// Click is raised after the checked state and its events, so Click handlers see the
			// new state.
			OnClick();
		}

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		protected virtual void OnClick()
		{
			if (Click != null)
			{
				Click(this, new RoutedEventArgs());
			}
		}

		private void FireOnCheckedChanged()
		{
			// Null is treated as false, so moving to the indeterminate state raises Unchecked.
			if (IsChecked.GetValueOrDefault())
			{
				if (Checked != null)
				{
					Checked(this, new RoutedEventArgs());
				}
			}
			else
			{
				if (Unchecked != null)
				{
					Unchecked(this, new RoutedEventArgs());
				}
			}
		}



#region ** ctor

		/// <summary>
		/// Initializes new instance of the C1ToggleButtonTool.
		/// </summary>
		public C1ToggleButtonTool()
		{
			C1.Util.Licensing.LicenseHelper.Validate(typeof(C1ToggleButtonTool), this);
		}

#endregion

		#region ** ui

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
		/// In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			IsUIInitialized = true;


			// Null if the template has no "Button" part; InitializeUI then throws.
			_elementButton = GetTemplateChild("Button") as C1.WPF.Core.C1ToggleButton;

			InitializeUI();
		}

		/// <summary>
		/// Releases the unmanaged resources used by an object and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
					if (IsUIInitialized)
					{
						IsUIInitialized = false;
					}
					_elementButton?.Dispose();
					_elementButton = null;
				}
			}

			base.Dispose(disposing);
		}

		void InitializeUI()
		{
			// The inner button's click goes through Execute, so state toggling and events match a
			// programmatic Execute call.
			_elementButton.Click += (s, e) =>
			{
				Execute();
			};
		}

		#endregion

		#region ** shortcut methods

		// Decides what to do with the the checked state now.
		private void OnIsCheckedChanged()
		{
			FireOnCheckedChanged();
		}

		#endregion
	}
}
