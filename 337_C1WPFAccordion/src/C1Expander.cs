using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using C1.WPF.Core;


namespace C1.WPF.Accordion
{
    /// <summary>
    /// Represents a container with a header that can expand to display additional content.
    /// </summary>
    [TemplatePart(Name = ExpandButtonElementName, Type = typeof(ExpanderButton))]

    // Define the IconAlignment states.
    [TemplateVisualState(Name = "IconLeft", GroupName = "IconAlignmentStates")]
    [TemplateVisualState(Name = "IconRight", GroupName = "IconAlignmentStates")]

    // Define the CommonStates.
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]

    // Define the ExpansionStates.
    [TemplateVisualState(Name = "Expanded", GroupName = "ExpansionStates")]
    [TemplateVisualState(Name = "Collapsed", GroupName = "ExpansionStates")]

    // Define the DirectionStates.
    [TemplateVisualState(Name = "Up", GroupName = "DirectionStates")]
    [TemplateVisualState(Name = "Down", GroupName = "DirectionStates")]
    [TemplateVisualState(Name = "Left", GroupName = "DirectionStates")]
    [TemplateVisualState(Name = "Right", GroupName = "DirectionStates")]

    // Define themes.
    [StyleTypedProperty(Property = nameof(ExpandIconStyle), StyleTargetType = typeof(ContentControl))]
    [StyleTypedProperty(Property = nameof(HeaderStyle), StyleTargetType = typeof(ExpanderButton))]
    public class C1Expander : ContentControl, IDependencyObject
    {
        /// <summary>
        /// This flag is true only while a valid ExpandButton is hooked. OnApplyTemplate uses it to
        /// decide whether there is a handler to remove.
        /// </summary>
        internal bool _isLoaded = false;
        internal ExpanderButton _elementExpandButton;
        bool _throwIsExpandedChanged = true;

        #region Template Parts Constants
        internal const string ExpandButtonElementName = "ExpandButton";
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Expander"/> class.
        /// </summary>
        public C1Expander()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1Expander), this);

            // On load, all four state groups are replayed without transitions. States requested
            // before the template was in place are then brought in line with the current property
            // values.
            Loaded += (a, c) =>
            {
                ChangeVisualStateIconAlignment(false);
                ChangeVisualStateCommon(false);
                ChangeVisualStateExpansion(false);
                ChangeVisualStateDirection(false);
            };
            // Enabling or disabling animates into the new common state, unlike the initial setup,
            // which jumps straight there.
            IsEnabledChanged += (s, a) =>
            {
                ChangeVisualStateCommon(true);
            };

            // GotFocus and LostFocus are bubbling routed events. IsFocused therefore turns true
            // when focus lands on any element inside the expander, such as the header button, not
            // just the control itself.
            GotFocus += C1Control_GotFocus;
            LostFocus += C1Control_LostFocus;

            InitializeModel();
        }

        void InitializeModel()
        {
        }

        void InitializeUI()
        {
            // This copies an IsExpanded value set before the template existed, so the header
            // matches the content from the start.
            _elementExpandButton.IsChecked = IsExpanded;
            // Restricting the button to two states keeps IsChecked non-null after user clicks,
            // which the HasValue check in the click handler depends on.
            _elementExpandButton.IsThreeState = false;
            _elementExpandButton.Click += OnExpandButtonClick;
        }

        void FinalizeUI()
        {
            _elementExpandButton.Click -= OnExpandButtonClick;
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // A template can be applied more than once. The Click handler must come off the old
            // button first, or the old button keeps calling into this control and a reused button
            // would be subscribed twice.
            if (_isLoaded)
            {
                _isLoaded = false;
                FinalizeUI();
            }

            string templateError = string.Empty;

            base.OnApplyTemplate();
            _isLoaded = true;

            // The part is marked required, so a missing element or one that is not an
            // ExpanderButton is reported through templateError. A mistyped element is also
            // returned as null by the cast.
            _elementExpandButton = GetTemplateChild<ExpanderButton>(ExpandButtonElementName, true, ref templateError);

            // A non-empty templateError means the required ExpandButton part is missing or has the
            // wrong type. In that case _isLoaded is reset, so FinalizeUI is never called on a null
            // button.
            if (!string.IsNullOrEmpty(templateError))
            {
                _isLoaded = false;
                // With no template at all there is nothing to validate, so the control quietly
                // stays without a button.
                if (this.Template == null)
                    return;

                // At design time the error is swallowed so the designer keeps rendering. At run
                // time a broken template throws.
                if (!ViewEx.IsDesignTime(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1Expander.\nDetails: {0}", templateError));
                }
            }
            else
            {
                // States are applied without transitions so a fresh template shows the current
                // state at once instead of animating from its defaults. InitializeUI then hooks
                // the new button.
                ChangeVisualStateIconAlignment(false);
                ChangeVisualStateCommon(false);
                ChangeVisualStateExpansion(false);
                ChangeVisualStateDirection(false);

                InitializeUI();
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            // The 'as' cast yields null when the child exists but is not a T. Callers must rely on
            // errors, not on a null check alone.
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// By the time Click fires, the toggle button has already flipped IsChecked, so its value
        /// is the proposed new state rather than the current one. When IsExpandable is false or
        /// IsChecked is null, the click is ignored here and IsExpanded stays as it was.
        /// </summary>
        private void OnExpandButtonClick(object sender, RoutedEventArgs e)
        {
            if (IsExpandable && _elementExpandButton.IsChecked.HasValue)
            {
                bool newValue = _elementExpandButton.IsChecked.Value;

                PropertyChangingEventArgs<bool> args = new PropertyChangingEventArgs<bool>()
                {
                    OldValue = IsExpanded,
                    NewValue = newValue
                };

                // Handlers run synchronously and all share one args object, so a later handler can
                // overwrite Cancel set by an earlier one. Only the value left after the last
                // handler counts.
                IsExpandedChanging?.Invoke(this, args);

                if (!args.Cancel)
                {
                    // Setting IsExpanded runs OnIsExpandedPropertyChanged. That callback writes
                    // the same value back to the button and then raises IsExpandedChanged.
                    IsExpanded = newValue;
                }
                else
                {
                    // The click has already toggled the button, so a cancelled change must put
                    // IsChecked back to IsExpanded. Otherwise the header would show expanded while
                    // the content stays collapsed, or the reverse.
                    _elementExpandButton.IsChecked = IsExpanded;
                }
            }
            else
            {
                // The button has toggled itself, but IsExpanded does not follow here, so the
                // button is put back.
                _elementExpandButton.IsChecked = IsExpanded;
            }
        }

        #region Changing/Changed events

        /// <summary>
        /// Occurs before the <see cref="IsExpanded"/> property value changes.
        /// </summary>
        public event EventHandler<PropertyChangingEventArgs<bool>> IsExpandedChanging;

        #endregion //Changing/Changed events



        #region ** Helper

        /// <summary>
        /// Method id called when the <see cref="ExpandIconAlignment"/> property changed and used to update visuals.
        /// </summary>
        protected void ChangeVisualStateIconAlignment(bool useTransitions)
        {
            // Only the two enum values map to states. Any other value leaves the
            // IconAlignmentStates group unchanged.
            if (ExpandIconAlignment == ExpanderIconAlignment.Left)
            {
                VisualStateManagerEx.GoToState(this, "IconLeft", useTransitions);
            }
            else if (ExpandIconAlignment == ExpanderIconAlignment.Right)
            {
                VisualStateManagerEx.GoToState(this, "IconRight", useTransitions);
            }
        }

        /// <summary>
        /// Method is called when the common visual state properties (IsEnable, IsFocused or IsMouseOver) changed and used to update visuals.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // The checks run in priority order: Disabled overrides Focused, Focused overrides
            // MouseOver, and Normal applies only when none of the others hold. IsFocused here is
            // this class's own dependency property, not UIElement.IsFocused.
            if (!IsEnabled)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
            }
            else if (IsFocused)
            {
                VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
            }
            else if (IsMouseOver)
            {
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
            }
        }
        /// <summary>
        /// Method is called when the common Expander visual state properties (IsExpanded) changed and used to update visuals.
        /// </summary>
        protected void ChangeVisualStateExpansion(bool useTransitions)
        {
            if(IsExpanded)
            {
                VisualStateManagerEx.GoToState(this, "Expanded", useTransitions);
            }
            else if(!IsExpanded)
            {
                VisualStateManagerEx.GoToState(this, "Collapsed", useTransitions);
            }
        }

        /// <summary>
        /// Method is called when the common Expander visual state properties (ExpandDirection) changed and used to update visuals.
        /// </summary>
        protected void ChangeVisualStateDirection(bool useTransitions)
        {
            // Down is the registered default, so an untouched control ends up in the Down state.
            if (ExpandDirection == ExpandDirection.Up)
            {
                VisualStateManagerEx.GoToState(this, "Up", useTransitions);
            }
            else if (ExpandDirection == ExpandDirection.Down)
            {
                VisualStateManagerEx.GoToState(this, "Down", useTransitions);
            }
            else if (ExpandDirection == ExpandDirection.Left)
            {
                VisualStateManagerEx.GoToState(this, "Left", useTransitions);
            }
            else if (ExpandDirection == ExpandDirection.Right)
            {
                VisualStateManagerEx.GoToState(this, "Right", useTransitions);
            }
        }
        #endregion ** Helper


        #region Public Properties

        #region IsExpanded
        /// <summary>
        /// Identifies the IsExpanded dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty 
            = DependencyPropertyEx.Register<C1Expander, bool>(nameof(IsExpanded), false, 
                (c, o, n) => c.OnIsExpandedPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets if the <see cref="C1Expander"/> has been expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// Occurs when the value of the property <see cref="IsExpanded"/> changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsExpandedChanged;

        private void OnIsExpandedPropertyChanged(bool oldValue, bool newValue)
        {
            // The button is synced before IsExpandedChanged is raised, so handlers already see the
            // header in its new checked state. The Expanded or Collapsed visual state only follows
            // after all handlers return.
            OnIsExpandedChanged(oldValue);
            // Nothing in this class clears _throwIsExpandedChanged, so with subscribers attached
            // the event is raised on every change. That includes changes made in code, not only
            // clicks.
            if (IsExpandedChanged != null && _throwIsExpandedChanged)
            {
                IsExpandedChanged(this, new PropertyChangedEventArgs<bool>()
                {
                    OldValue = oldValue,
                    NewValue = newValue
                });
            }
            ChangeVisualStateExpansion(true);
        }

        private void OnIsExpandedChanged(bool oldValue)
        {
            // The button is null until a template with the ExpandButton part is applied. A value
            // set earlier is copied to the button later in InitializeUI.
            if (_elementExpandButton != null) _elementExpandButton.IsChecked = IsExpanded;
        }

        #endregion IsExpanded


        #region IsExpandable


        /// <summary>
        /// Identifies the IsExpandable dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandableProperty 
            = DependencyPropertyEx.Register<C1Expander, bool>("IsExpandable", true, 
                (c, o, n) => c.OnIsExpandablePropertyChanged(o, n));

        /// <summary>
        /// Gets or sets if the <see cref="C1Expander"/> can be expanded by user interface.
        /// </summary>
        public bool IsExpandable
        {
            get
            {
                return (bool)GetValue(IsExpandableProperty);
            }
            set
            {
                SetValue(IsExpandableProperty, value);
            }
        }

        private void OnIsExpandablePropertyChanged(bool oldValue, bool newValue) {}

        #endregion IsExpandable


        #region ExpandDirection


        /// <summary>
        /// Identifies the ExpandDirection dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandDirectionProperty 
            = DependencyPropertyEx.Register<C1Expander, ExpandDirection>(nameof(ExpandDirection), ExpandDirection.Down, 
                (c, o, n) => c.OnExpandDirectionPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets how the <see cref="C1Expander"/> content should expand (up, down, left or right).
        /// </summary>
        public ExpandDirection ExpandDirection
        {
            get
            {
                return (ExpandDirection)GetValue(ExpandDirectionProperty);
            }
            set
            {
                SetValue(ExpandDirectionProperty, value);
            }
        }

        private void OnExpandDirectionPropertyChanged(ExpandDirection oldValue, ExpandDirection newValue)
        {
            ChangeVisualStateDirection(true);
        }

        #endregion ExpandDirection


        #region CornerRadius


        /// <summary>
        /// Identifies the CornerRadius dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty 
            = DependencyPropertyEx.Register<C1Expander, CornerRadius>(nameof(CornerRadius), new CornerRadius(0.0), 
                (c, o, n) => c.OnCornerRadiusPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets the CornerRadius applied to the border of the <see cref="C1Expander"/> control
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }

        private void OnCornerRadiusPropertyChanged(CornerRadius oldValue, CornerRadius newValue) { }

        #endregion CornerRadius


        #region ExpandIconStyle


        /// <summary>
        /// Identifies the ExpandIconStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandIconStyleProperty 
            = DependencyPropertyEx.Register<C1Expander, Style>(nameof(ExpandIconStyle), null, 
                (c, o, n) => c.OnExpandIconStylePropertyChanged(o, n));

        /// <summary>
        ///  Gets or sets the Icon Style.
        /// </summary>
        public Style ExpandIconStyle
        {
            get
            {
                return (Style)GetValue(ExpandIconStyleProperty);
            }
            set
            {
                SetValue(ExpandIconStyleProperty, value);
            }
        }

        private void OnExpandIconStylePropertyChanged(Style oldValue, Style newValue) { }

        #endregion ExpandIconStyle


        #region ExpandIconTemplate


        /// <summary>
        /// Identifies the ExpandIconTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandIconTemplateProperty 
            = DependencyPropertyEx.Register<C1Expander, C1IconTemplate>(nameof(ExpandIconTemplate), C1IconTemplate.ChevronDown, 
                (c, o, n) => c.OnExpandIconTemplatePropertyChanged(o, n));

        /// <summary>
        ///  Gets or sets the Icon Template.
        /// </summary>
        public C1IconTemplate ExpandIconTemplate
        {
            get
            {
                return (C1IconTemplate)GetValue(ExpandIconTemplateProperty);
            }
            set
            {
                SetValue(ExpandIconTemplateProperty, value);
            }
        }

        private void OnExpandIconTemplatePropertyChanged(C1IconTemplate oldValue, C1IconTemplate newValue) { }

        #endregion ExpandIconTemplate


        #region Header


        /// <summary>
        /// Identifies the Header dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty 
            = DependencyPropertyEx.Register<C1Expander, object>(nameof(Header), null, 
                (c, o, n) => c.OnHeaderPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets the content for the <see cref="C1Expander"/> control's header.
        /// </summary>
        public object Header
        {
            get
            {
                return (object)GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }

        private void OnHeaderPropertyChanged(object oldValue, object newValue) { }

        #endregion Header


        #region HeaderTemplate


        /// <summary>
        /// Identifies the HeaderTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty 
            = DependencyPropertyEx.Register<C1Expander, DataTemplate>(nameof(HeaderTemplate), null, 
                (c, o, n) => c.OnHeaderTemplatePropertyChanged(o, n));

        /// <summary>
        /// Gets or sets a DataTemplate used to display the <see cref="C1Expander"/> control's header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get
            {
                return (DataTemplate)GetValue(HeaderTemplateProperty);
            }
            set
            {
                SetValue(HeaderTemplateProperty, value);
            }
        }

        private void OnHeaderTemplatePropertyChanged(DataTemplate oldValue, DataTemplate newValue) { }

        #endregion HeaderTemplate


        #region HeaderStyle


        /// <summary>
        /// Identifies the HeaderStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderStyleProperty 
            = DependencyPropertyEx.Register<C1Expander, Style>(nameof(HeaderStyle), null, 
                (c, o, n) => c.OnHeaderStylePropertyChanged(o, n));

        /// <summary>
        /// Style that will be applied to the ExpanderButton created for the header. 
        /// </summary>
        public Style HeaderStyle
        {
            get
            {
                return (Style)GetValue(HeaderStyleProperty);
            }
            set
            {
                SetValue(HeaderStyleProperty, value);
            }
        }

        private void OnHeaderStylePropertyChanged(Style oldValue, Style newValue) { }

        #endregion HeaderStyle


        #region ExpandIconAlignment


        /// <summary>
        /// Identifies the ExpandIconAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandIconAlignmentProperty 
            = DependencyPropertyEx.Register<C1Expander, ExpanderIconAlignment>("ExpandIconAlignment", ExpanderIconAlignment.Right, 
                (c, o, n) => c.OnExpandIconAlignmentPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets ExpandIconAlignment.
        /// </summary>
        public ExpanderIconAlignment ExpandIconAlignment
        {
            get
            {
                return (ExpanderIconAlignment)GetValue(ExpandIconAlignmentProperty);
            }
            set
            {
                SetValue(ExpandIconAlignmentProperty, value);
            }
        }

        private void OnExpandIconAlignmentPropertyChanged(ExpanderIconAlignment oldValue, ExpanderIconAlignment newValue)
        {
            ChangeVisualStateIconAlignment(true);
        }
       
        #endregion


        #region common visual control states


        #region IsMouseOver



        /// <summary>
        /// This is reached from OnPropertyChanged, not from a registered callback.
        /// </summary>
        private void OnIsMouseOverPropertyChanged(bool oldValue, bool newValue)
        {
            ChangeVisualStateCommon(true);
        }

        #endregion IsMouseOver


        #region IsFocused



        /// <summary>
        /// Identifies the IsFocused dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty 
            = DependencyPropertyEx.Register<C1Expander, bool>(nameof(IsFocused), false, 
                (c, o, n) => c.OnIsFocusedPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1Expander"/> control has focus.
        /// </summary>
        public bool IsFocused
        {
            get
            {
                return (bool)GetValue(IsFocusedProperty);
            }
            set
            {
                SetValue(IsFocusedProperty, value);
            }
        }

        /// <summary>
        /// Focus changes animate between common states because they go through the same method with
        /// transitions on.
        /// </summary>
        private void OnIsFocusedPropertyChanged(bool oldValue, bool newValue)
        {
            ChangeVisualStateCommon(true);
        }

        #endregion IsFocused


        #region MouseOverBrush


        /// <summary>
        /// Identifies the MouseOverBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty 
            = DependencyPropertyEx.Register<C1Expander, Brush>(nameof(MouseOverBrush), null, 
                (c, o, n) => c.OnMouseOverBrushPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets the <see cref="C1Expander"/>'s background color when the mouse is over the control.
        /// </summary>
        public Brush MouseOverBrush
        {
            get
            {
                return (Brush)GetValue(MouseOverBrushProperty);
            }
            set
            {
                SetValue(MouseOverBrushProperty, value);
            }
        }

        private void OnMouseOverBrushPropertyChanged(Brush oldValue, Brush newValue) { }

        #endregion MouseOverBrush


        #region ExpandedBackground


        /// <summary>
        /// Identifies the ExpandedBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandedBackgroundProperty 
            = DependencyPropertyEx.Register<C1Expander, Brush>(nameof(ExpandedBackground), null, 
                (c, o, n) => c.OnExpandedBackgroundPropertyChanged(o, n));

        /// <summary>
        ///  Gets or sets the header's background color when the control is expanded.
        /// </summary>
        public Brush ExpandedBackground
        {
            get
            {
                return (Brush)GetValue(ExpandedBackgroundProperty);
            }
            set
            {
                SetValue(ExpandedBackgroundProperty, value);
            }
        }

        private void OnExpandedBackgroundPropertyChanged(Brush oldValue, Brush newValue) { }

        #endregion ExpandedBackground


        #region FocusBrush


        /// <summary>
        /// Identifies the FocusBrushProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty 
            = DependencyPropertyEx.Register<C1Expander, Brush>(nameof(FocusBrush), null, 
                (c, o, n) => c.OnFocusBrushPropertyChanged(o, n));

        /// <summary>
        ///  Gets or sets the header's background color when the control has focus.
        /// </summary>
        public Brush FocusBrush
        {
            get
            {
                return (Brush)GetValue(FocusBrushProperty);
            }
            set
            {
                SetValue(FocusBrushProperty, value);
            }
        }

        private void OnFocusBrushPropertyChanged(Brush oldValue, Brush newValue) { }

        #endregion FocusBrush


        #region DisabledBrush


        /// <summary>
        /// Identifies the DisabledBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledBrushProperty 
            = DependencyPropertyEx.Register<C1Expander, Brush>(nameof(DisabledBrush), null, 
                (c, o, n) => c.OnDisabledBrushPropertyChanged(o, n));

        /// <summary>
        ///  Gets or sets the header's background color when the control is disabled.
        /// </summary>
        public Brush DisabledBrush
        {
            get
            {
                return (Brush)GetValue(DisabledBrushProperty);
            }
            set
            {
                SetValue(DisabledBrushProperty, value);
            }
        }

        private void OnDisabledBrushPropertyChanged(Brush oldValue, Brush newValue) { }

        #endregion DisabledBrush


        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        #endregion //common visual control states

        #endregion Public Properties

        /// <summary>
        /// Overrides FrameworkElement.OnPropertyChanged. 
        /// </summary>
        /// <param name="e">Dependency Property changed event argument.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // IsMouseOver is a read-only UIElement property with no callback this class can
            // register. Its changes are caught here to refresh the common visual state.
            if (e.Property == UIElement.IsMouseOverProperty)
                OnIsMouseOverPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        static C1Expander()
        {
            // Without this override the control would look up ContentControl's default style and
            // ignore the C1Expander theme template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Expander), new FrameworkPropertyMetadata(typeof(C1Expander)));
        }
    }


    /// <summary>
    /// Represents a button control that used to toggle the Expanded property of the <see cref="C1Expander"/> control.
    /// </summary>
    public class ExpanderButton : C1ToggleButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpanderButton"/> class.
        /// </summary>
        public ExpanderButton()
        {
            // A separate style key lets the header button take its own theme style instead of the
            // one for C1ToggleButton.
            DefaultStyleKey = typeof(ExpanderButton);
        }
    }


    /// <summary>
    /// Provides animation of the content size for C1Expanders.
    /// </summary>
    public class C1SlideContentControl : ContentControl
    {
        /// <summary>
        /// Initializes a new instance of the C1SlideContentControl class.
        /// </summary>
        public C1SlideContentControl()
        {
            // Stretch makes the content fill whatever size the slide currently allows, rather than
            // keeping its own alignment inside the shrinking area.
            base.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
            base.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
        }


        #region SlideDirection

        /// <summary>
        /// Identifies the SlideDirection dependency property.
        /// </summary>
        public static readonly DependencyProperty SlideDirectionProperty = DependencyProperty.Register("SlideDirection", typeof(ExpandDirection), typeof(C1SlideContentControl),
            new PropertyMetadata(ExpandDirection.Down, (d, a) => (d as C1SlideContentControl).InvalidateMeasure()));

        /// <summary>
        /// Gets or sets the direction in which the content is expanded.
        /// </summary>
        public ExpandDirection SlideDirection
        {
            get { return (ExpandDirection)GetValue(SlideDirectionProperty); }
            set { SetValue(SlideDirectionProperty, value); }
        }

        #endregion SlideDirection

        #region Slide

        /// <summary>
        /// Identifies the Slide dependency property.
        /// </summary>
        public static readonly DependencyProperty SlideProperty = DependencyProperty.Register("Slide", typeof(double), typeof(C1SlideContentControl),
             new PropertyMetadata(1.0, (d, a) => (d as C1SlideContentControl).InvalidateMeasure()));

        /// <summary>
        /// Gets or sets the percentage of the content's height or width to animate during an expand.
        /// </summary>
        public double Slide
        {
            get { return (double)GetValue(SlideProperty); }
            set { SetValue(SlideProperty, value); }
        }

        #endregion Slide

        /// <summary>
        /// Overridden. 
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template's first visual child is expected to be a ContentPresenter. If it is
            // not, the Padding binding is skipped and Padding has no effect on the content.
            var content = this.GetVisualChild(0) as System.Windows.Controls.ContentPresenter;
            if (content == null) return;

            // Padding is moved onto the presenter's Margin, so it becomes part of the measured
            // child size. It is therefore scaled by Slide along with the content.
            BindingEx.SetBinding(content, FrameworkElement.MarginProperty, this, "Padding", BindingMode.Default, null, true);
        }

        /// <summary>
        /// Overridden. Determines the size of the control in layout.
        /// </summary>
        /// <param name="availableSize">Available size.</param>
        /// <returns>Desired size.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size s = base.MeasureOverride(availableSize);

            // Only the axis along SlideDirection is scaled by Slide. For example, content
            // measuring 200×120 with Slide 0.5 reports 200×60 for Down or Up, and 100×120 for Left
            // or Right. At the default of 1.0 the full size is reported.
            return new Size(s.Width * ((SlideDirection == ExpandDirection.Left || SlideDirection == ExpandDirection.Right) ? Slide : 1),
                            s.Height * ((SlideDirection == ExpandDirection.Up || SlideDirection == ExpandDirection.Down) ? Slide : 1));
        }

        /// <summary>
        /// Overridden. Causes the control to arrange its content.
        /// </summary>
        /// <param name="finalSize">The final size that is allotted by the container.</param>
        /// <returns>A size that represents the actual size that is used.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            finalSize = base.ArrangeOverride(finalSize);

            // While Slide is below 1 the control reports less than the content needs, so rendering
            // is clipped to the arranged bounds to hide the overflow. At 1 or above the clip is
            // removed and nothing is cut off.
            if (Slide < 1)
                Clip = new RectangleGeometry() { Rect = new Rect(0, 0, finalSize.Width, finalSize.Height) };
            else
                Clip = null;

            return finalSize;
        }
    }
}
