using C1.CodeGeneration;
using C1.WPF.Core;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// A tool based on a Button control which raises the <see cref="Click"/> event when clicked.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "Button", Type = typeof(Button))]
    [TemplatePart(Name = "Button", Type = typeof(Button))]
    public class C1ButtonTool : C1Tool, ICommandSource
    {
        /// <summary>
        /// Command, CommandParameter and CommandTarget satisfy ICommandSource. The shown click path
        /// only raises Click and does not call Command.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private ICommand _command;
        [C1DependencyProperty]
        private object _commandParameter;
        [C1DependencyProperty]
        private IInputElement _commandTarget;

        #region public

        /// <summary>
        /// Occurs when tool is being clicked.
        /// </summary>
        public event RoutedEventHandler Click;

        #endregion

        #region protected
        /// <summary>
        /// Every activation path is routed through OnClick, so a subclass that overrides OnClick
        /// also changes what the template button does. The parameter is ignored.
        /// </summary>
        internal protected override void Execute(object parameter = null)
        {
            OnClick();
        }

        /// <summary>
        /// Raises the Click event when tool is being clicked.
        /// </summary>
        protected virtual void OnClick()
        {
            // The RoutedEventArgs are created without a routed event, so this is a plain CLR event
            // and does not bubble through the element tree.
            Click?.Invoke(this, new RoutedEventArgs());
        }
        #endregion

        #region Control Model

        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty CommandProperty =
            DependencyPropertyEx.Register("Command", (ICommand)null, null, (C1ButtonTool c, ICommand o, ICommand n) =>
            {
            }, null, false);
        /// <summary>
        /// Identifies the <see cref="CommandParameter"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty CommandParameterProperty =
            DependencyPropertyEx.Register("CommandParameter", (object)null, null, (C1ButtonTool c, object o, object n) =>
            {
            }, null, false);
        /// <summary>
        /// Identifies the <see cref="CommandTarget"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty CommandTargetProperty =
            DependencyPropertyEx.Register("CommandTarget", (IInputElement)null, null, (C1ButtonTool c, IInputElement o, IInputElement n) =>
            {
            }, null, false);

        /// <summary>
        /// Gets or sets the Command property of button.
        /// </summary>
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the CommandParameter property of button.
        /// </summary>
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }


        /// <summary>
        /// Gets or sets the CommandTarget property of button.
        /// </summary>
        public IInputElement CommandTarget
        {
            get
            {
                return (IInputElement)GetValue(CommandTargetProperty);
            }
            set
            {
                SetValue(CommandTargetProperty, value);
            }
        }
        #endregion Control Model

        #region ControlModel
        private bool IsUIInitialized { get; set; }
        private Button _elementButton;


        static C1ButtonTool()
		{
			// Points the default style lookup at this type, so the theme must supply a template
			// containing a Button named "Button" for clicks to reach Execute.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ButtonTool), new FrameworkPropertyMetadata(typeof(C1ButtonTool)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ButtonTool"/> class.
        /// </summary>
        public C1ButtonTool()
		{
			Util.Licensing.LicenseHelper.Validate(typeof(C1ButtonTool), this);

		}

        /// <summary>	
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.	
        /// </summary>	
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IsUIInitialized = true;
            // If the template has no element named "Button" or it is not a Button, this is null,
            // and InitializeUI then leaves the tool without a click handler.
            _elementButton = GetTemplateChild("Button") as Button;
            InitializeUI();
        }

        /// <summary>	
        /// Releases the unmanaged resources used by the <see cref="C1ButtonTool"/> and optionally releases the managed resources.	
        /// </summary>	
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>	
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

                    // The reference is dropped, but the handler attached in InitializeUI stays on
                    // the button.
                    _elementButton = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeUI()
        {
            if (_elementButton == null)
            {
                return;
            }
            // The lambda is never detached. If the template is applied again with the same button
            // instance, Click will be raised more than once per press.
            _elementButton.Click += (s, e) =>
            {
                Execute();
            };
        }
        #endregion ControlModel
    }
}
