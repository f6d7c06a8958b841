using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Globalization;
using C1.WPF;

namespace C1.WPF.Extended
{
    /// <summary>
    /// Represents a MethodBox Control.
    /// </summary>
    [TemplatePart(Name = ActionButtonElementName, Type = typeof(Button))]
    [TemplateVisualState(Name = VisualStates.StateNormal, GroupName = VisualStates.GroupCommon)]
    [TemplateVisualState(Name = VisualStates.StateMouseOver, GroupName = VisualStates.GroupCommon)]
    [TemplateVisualState(Name = VisualStates.StateDisabled, GroupName = VisualStates.GroupCommon)]
    [TemplateVisualState(Name = VisualStates.StateUnfocused, GroupName = VisualStates.GroupFocus)]
    [TemplateVisualState(Name = VisualStates.StateFocused, GroupName = VisualStates.GroupFocus)]
    public class MethodBox : System.Windows.Controls.Control
    {
        #region Public Properties

        /// <summary>
        /// Identifies the MethodAttribute dependency property
        /// </summary>
        public static readonly DependencyProperty MethodAttributeProperty =
            DependencyProperty.Register("MethodAttribute", typeof(MethodAttribute), typeof(MethodBox),
            new PropertyMetadata(OnMethodAttributePropertyChanged));

        /// <summary>
        /// Gets or sets the currently selected MethodAttribute.
        /// </summary>
        public MethodAttribute MethodAttribute
        {
            get
            {
                return (MethodAttribute)GetValue(MethodAttributeProperty);
            }
            set
            {
                SetValue(MethodAttributeProperty, value);
            }
        }

        /// <summary>
        /// Raising MethodAttributeChanged needs this flag to be true as well as a subscriber.
        /// </summary>
        bool _throwMethodAttributeChanged = true;

        /// <summary>
        /// Occurs when the value of the MethodAttribute property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<MethodAttribute>> MethodAttributeChanged;

        private static void OnMethodAttributePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MethodBox mb = d as MethodBox;
            // The constructor always subscribes Refresh to this event, so the handler list is
            // never null. Clearing the flag would also stop the button label from following
            // MethodAttribute.
            if ((mb.MethodAttributeChanged != null) && (mb._throwMethodAttributeChanged))
                mb.MethodAttributeChanged(mb, new PropertyChangedEventArgs<MethodAttribute>()
                { OldValue = (MethodAttribute)e.OldValue, NewValue = (MethodAttribute)e.NewValue });
        }

        /// <summary>
        /// Identifies the FocusCuesVisibility dependency property.
        /// </summary>
        /// <remarks>
        /// Consider using the MethodBox control with this property disabled, to improve overall 
        /// performance in Silverlight applications with a large amount of controls.
        /// </remarks>
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(MethodBox),
             new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gets or sets the visibility of the control's focused state.
        /// </summary>
        /// <remarks>
        /// Consider using the MethodBox control with this property disabled, to improve overall 
        /// performance in Silverlight applications with a large amount of controls.
        /// </remarks>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the DisabledCuesVisibility dependency property.
        /// </summary>
        /// <remarks>
        /// Consider using the MethodBox control with this property disabled, to improve overall 
        /// performance in Silverlight applications with a large amount of controls.
        /// </remarks>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(MethodBox),
             new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gets or sets the visibility of the control's disabled state.
        /// </summary>
        /// <remarks>
        /// Consider using the MethodBox control with this property disabled, to improve overall 
        /// performance in Silverlight applications with a large amount of controls.
        /// </remarks>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        bool _throwIsMouseOverChanged = true;

        /// <summary>
        /// Occurs when the value of the IsMouseOver property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        /// <summary>
        /// IsMouseOver is not registered by this class. OnPropertyChanged routes its changes here
        /// instead.
        /// </summary>
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MethodBox mb = d as MethodBox;
            if ((mb.IsMouseOverChanged != null) && (mb._throwIsMouseOverChanged))
                mb.IsMouseOverChanged(mb, new PropertyChangedEventArgs<bool>()
                { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
            // The visual state is updated even when the event is suppressed or has no subscribers.
            mb.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Identifies the ForceMouseOver dependency property.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(MethodBox),
            new PropertyMetadata(OnForceMouseOverPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating whether the control should visually be in the "MouseOver"
        /// visual state. The visual states are defined using the VisualStateManager.
        /// </summary>
        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MethodBox mb = d as MethodBox;
            // ChangeVisualStateCommon keeps MouseOver while this is true, even with the pointer
            // elsewhere.
            mb.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Identifies the IsFocused dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register("IsFocused", typeof(bool), typeof(MethodBox),
            new PropertyMetadata(OnIsFocusedPropertyChanged));

        /// <summary>
        /// Gets a value indicating whether the control is in the focused visual state.
        /// </summary>
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MethodBox mb = d as MethodBox;
            mb.ChangeVisualStateFocus(true);
        }

        #endregion
        #region Protected Properties
        private AutomationPeer _peer = null;

        /// <summary>
        /// Returns class-specific System.Windows.Automation.Peers.AutomationPeer subclass for MethodBox.
        /// </summary>
        /// <returns>
        /// A class-specific System.Windows.Automation.Peers.AutomationPeer subclass for MethodBox.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is created once and cached. If the factory returns null, the base peer is
            // returned and the factory is tried again on the next call.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(MethodBox));
            }
            return _peer ?? base.OnCreateAutomationPeer();
        }
        #endregion
        #region Private Properties

        internal const string ActionButtonElementName = "ActionButton";
        internal Button _elementActionButton;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the MethodBox class.
        /// </summary>
        public MethodBox()
        {
            // Set the default style key
            DefaultStyleKey = typeof(MethodBox);

            // Set the initial visual state of the control
            Loaded += (sender, args) =>
            {
                // No transitions here, so the first state appears without animation.
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
            };

            // Change the visual state whenever IsEnabled changes
            IsEnabledChanged += (s, a) =>
            {
                ChangeVisualStateCommon(true);
            };

            // GotFocus and LostFocus bubble, so focus moving to the template's button also updates
            // IsFocused.
            GotFocus += new RoutedEventHandler(C1Control_GotFocus);
            LostFocus += new RoutedEventHandler(C1Control_LostFocus);
            SetCustomDefaultValues();
        }
        #endregion

        private void SetCustomDefaultValues()
        {
            // This updates the button label on every MethodAttribute change. Refresh does nothing
            // until the template has supplied the button.
            MethodAttributeChanged += (s, e) =>
            {
                Refresh();
            };
        }
        private void OnAfterApplyTemplate()
        {
            // This runs only on the successful path of OnApplyTemplate, so _elementActionButton is
            // set here.
            _elementActionButton.Click += new RoutedEventHandler(_elementActionButton_Click);
            Refresh();
        }
        private void Refresh()
        {
            // Either may still be null, before the template is applied or before a MethodAttribute
            // is assigned. Whichever arrives second calls Refresh again.
            if (_elementActionButton == null || this.MethodAttribute == null)
                return;
            _elementActionButton.Content = this.MethodAttribute.DisplayName;
        }
        void _elementActionButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ParameterValues must match the method's parameters in count and type. For a
                // static method, reflection ignores the target object.
                this.MethodAttribute.MethodInfo.Invoke(this.MethodAttribute.SelectedObject, this.MethodAttribute.ParameterValues);
            }
            catch (Exception ex)
            {
                Exception shown = (ex is TargetInvocationException && ex.InnerException != null) ? ex.InnerException : ex;
                MessageBox.Show(shown.Message);
            }
        }

        #region Public Methods

        /// <summary>
        /// When overridden in a derived class, is invoked 
        /// whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. 
        /// In simplest terms, this means the method is called just before a UI element displays in an application. 
        /// For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            // Passing true for required makes a missing or differently typed ActionButton count as
            // a template error.
            _elementActionButton = GetTemplateChild<Button>(ActionButtonElementName, true, ref errors);
            if(!string.IsNullOrEmpty(errors))
            {
                // With no template, or in the designer, no exception is thrown. The click handler
                // is also left unwired in these cases.
                if (Template != null)
                {
                    if (!PlatformIndependent.IsInDesignMode(this))
                    {
                        throw new InvalidOperationException(string.Format(
                            CultureInfo.InvariantCulture,
                            "Template cannot be applied to MethodBox.\nDetails: {0}", errors));
                    }
                }
            }
            else
            {
                // the control template does not set visual states
                // so they would not be set for optional parts (like the focus cues)
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
                // The click handler is wired only when every required part was found.
                OnAfterApplyTemplate();
            }
        }

        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T: class
        {
            var part = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, part, required, ref errors);
            return part as T;
        }

        static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
        #region Protected Methods

        #region VisualState methods

        /// <summary>
        /// MouseOver is entered whenever the control is enabled. Normal then replaces it unless
        /// IsMouseOver or ForceMouseOver holds, and Disabled takes priority over both.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
                VisualStateHelper.GoToState(this, VisualStates.StateMouseOver, useTransitions);
            
            if (!IsEnabled)
                VisualStateHelper.GoToState(this, VisualStates.StateDisabled, useTransitions);

            if (IsEnabled && !IsMouseOver && !ForceMouseOver)
                VisualStateHelper.GoToState(this, VisualStates.StateNormal, useTransitions);
        }

        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (IsFocused)
                VisualStateHelper.GoToState(this, VisualStates.StateFocused, useTransitions);

            // Exactly one of the two focus states is applied on each call.
            if (!IsFocused)
                VisualStateHelper.GoToState(this, VisualStates.StateUnfocused, useTransitions);
        }

        #endregion

        /// <summary>
        /// This member overrides FrameworkElement.OnPropertyChanged.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // This is where changes to the inherited IsMouseOver property are caught.
            if (e.Property == IsMouseOverProperty)
                OnIsMouseOverPropertyChanged(this, e);
        }

        #endregion

        #region Private Methods

        void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            // The IsFocused change callback moves the control into the matching focus visual
            // state.
            IsFocused = false;
        }

        void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }
        #endregion
    }
}
