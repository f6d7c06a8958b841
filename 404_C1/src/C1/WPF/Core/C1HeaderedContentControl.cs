using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Globalization;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a control with a single piece of content and a header. 
    /// Exposes Header and HeaderTemplate properties to display any XAML content types.
    /// </summary>
    [TemplatePart(Name = HeaderPresenterElementName, Type = typeof(System.Windows.Controls.ContentPresenter))]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Focused")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
    public class C1HeaderedContentControl : ContentControl, IDependencyObject
    {
        internal bool _isLoaded;
        internal ContentPresenter _elementHeaderPresenter;
        internal const string HeaderPresenterElementName = "HeaderPresenter";
        /// <summary>
        ///  Update control states.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // The checks run in priority order: Disabled wins over Focused, Focused over
            // MouseOver, MouseOver over Normal. A disabled control that is also focused or hovered
            // shows Disabled.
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
        /// Gets or sets the C1HeaderControl header.
        /// </summary>        
        public object Header
        {
            get
            {
                // Header may hold any object, including a UIElement, which OnHeaderChanged adds to
                // this control's logical tree.
                return (object)GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }

        /// <summary>
        /// Identifies the Header dependency property.
        /// </summary>   
        public static readonly DependencyProperty HeaderProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, object>(nameof(Header), null,
                    null, (c, o, n) => c.OnHeaderPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the Header property.
        /// </summary>     
        private void OnHeaderPropertyChanged(object oldValue, object newValue)
        {
            OnHeaderChanged(oldValue);
        }

        /// <summary>
        /// Invoked whenever the effective value of the Header property changes.
        /// </summary>
        /// <param name="oldValue">The old value, boxed.</param>
        private void OnHeaderChanged(object oldValue)
        {
            // The presenter is null until a template has been applied; the Header is pushed to it
            // again in InitializeUI once it exists.
            if (_elementHeaderPresenter is not null) _elementHeaderPresenter.Content = Header;
            // The old header is removed before the new one is added so the logical tree holds only
            // the current Header. Replacing a header with the same instance removes it and then
            // adds it back.
            RemoveLogicalChild(oldValue);
            AddLogicalChild(Header);
        }

        /// <summary>
        /// Gets or sets the data template used to display the content of the C1HeaderedControl's header.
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

        /// <summary>
        /// Identifies the HeaderTemplate dependency property.
        /// </summary>    
        public static readonly DependencyProperty HeaderTemplateProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, DataTemplate>(nameof(HeaderTemplate),
                    null, null, (c, o, n) => c.OnHeaderTemplatePropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HeaderTemplate property.
        /// </summary>
        private void OnHeaderTemplatePropertyChanged(DataTemplate oldValue, DataTemplate newValue)
        {
        }

        /// <summary>
        /// Gets or sets the font family used in the control header.
        /// </summary>
        public FontFamily HeaderFontFamily
        {
            get
            {
                return (FontFamily)GetValue(HeaderFontFamilyProperty);
            }
            set
            {
                SetValue(HeaderFontFamilyProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HeaderFontFamily dependency property.
        /// </summary>    
        public static readonly DependencyProperty HeaderFontFamilyProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, FontFamily>(nameof(HeaderFontFamily),
                    new System.Windows.Media.FontFamily("Portable User Interface"), null, (c, o, n) => c.OnHeaderFontFamilyPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HeaderFontFamily property.
        /// </summary>
        private void OnHeaderFontFamilyPropertyChanged(FontFamily oldValue, FontFamily newValue)
        {
        }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        public double HeaderFontSize
        {
            get
            {
                return (double)GetValue(HeaderFontSizeProperty);
            }
            set
            {
                SetValue(HeaderFontSizeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HeaderFontSize dependency property.
        /// </summary>    
        public static readonly DependencyProperty HeaderFontSizeProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, double>(nameof(HeaderFontSize), 
                    11.0, null, (c, o, n) => c.OnHeaderFontSizePropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HeaderFontSize property.
        /// </summary>
        private void OnHeaderFontSizePropertyChanged(double oldValue, double newValue)
        {
        }

        /// <summary>
        /// Gets or sets the degree to which a font is condensed or expanded on the screen.
        /// </summary>
        public FontStretch HeaderFontStretch
        {
            get
            {
                return (FontStretch)GetValue(HeaderFontStretchProperty);
            }
            set
            {
                SetValue(HeaderFontStretchProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HeaderFontStretch dependency property.
        /// </summary>    
        public static readonly DependencyProperty HeaderFontStretchProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, FontStretch>(nameof(HeaderFontStretch), 
                    default, null, (c, o, n) => c.OnHeaderFontStretchPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HeaderFontStretch property.
        /// </summary>
        private void OnHeaderFontStretchPropertyChanged(FontStretch oldValue, FontStretch newValue)
        {
        }

        /// <summary>
        /// Gets or sets the style of the font.
        /// </summary>
        public FontStyle HeaderFontStyle
        {
            get
            {
                return (FontStyle)GetValue(HeaderFontStyleProperty);
            }
            set
            {
                SetValue(HeaderFontStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HeaderFontStyle dependency property.
        /// </summary>    
        public static readonly DependencyProperty HeaderFontStyleProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, FontStyle>(nameof(HeaderFontStyle), 
                    default, null, (c, o, n) => c.OnHeaderFontStylePropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HeaderFontStyle property.
        /// </summary>
        private void OnHeaderFontStylePropertyChanged(FontStyle oldValue, FontStyle newValue)
        {
        }

        /// <summary>
        /// Gets or sets the weight or thickness of the specified font.
        /// </summary>
        public FontWeight HeaderFontWeight
        {
            get
            {
                return (FontWeight)GetValue(HeaderFontWeightProperty);
            }
            set
            {
                SetValue(HeaderFontWeightProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HeaderFontWeight dependency property.
        /// </summary>    
        public static readonly DependencyProperty HeaderFontWeightProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, FontWeight>(nameof(HeaderFontWeight), 
                    default, null, (c, o, n) => c.OnHeaderFontWeightPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HeaderFontWeight property.
        /// </summary>
        private void OnHeaderFontWeightPropertyChanged(FontWeight oldValue, FontWeight newValue)
        {
        }
        /// <summary>
        /// Gets or sets a thickness value representing the amount of padding between a control's border and its contents. 
        /// </summary>
        public Thickness HeaderPadding
        {
            get
            {
                return (Thickness)GetValue(HeaderPaddingProperty);
            }
            set
            {
                SetValue(HeaderPaddingProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HeaderPadding dependency property.
        /// </summary>    
        public static readonly DependencyProperty HeaderPaddingProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, Thickness>(nameof(HeaderPadding), 
                    default, null, (c, o, n) => c.OnHeaderPaddingPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HeaderPadding property.
        /// </summary>
        private void OnHeaderPaddingPropertyChanged(Thickness oldValue, Thickness newValue)
        {
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the items host solely for the header.
        /// </summary>
        public HorizontalAlignment HorizontalHeaderAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty);
            }
            set
            {
                SetValue(HorizontalHeaderAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HorizontalHeaderAlignment dependency property.
        /// </summary>    
        public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, HorizontalAlignment>(nameof(HorizontalHeaderAlignment),
                    HorizontalAlignment.Stretch, null,
                    (c, o, n) => c.OnHorizontalHeaderAlignmentPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HorizontalHeaderAlignment property.
        /// </summary>
        private void OnHorizontalHeaderAlignmentPropertyChanged(HorizontalAlignment oldValue, HorizontalAlignment newValue)
        {
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the items host solely for the header.
        /// </summary>
        public VerticalAlignment VerticalHeaderAlignment
        {
            get
            {
                return (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty);
            }
            set
            {
                SetValue(VerticalHeaderAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Identifies the VerticalHeaderAlignment dependency property.
        /// </summary>    
        public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, VerticalAlignment>(nameof(VerticalHeaderAlignment), 
                    VerticalAlignment.Stretch, null,
                    (c, o, n) => c.OnVerticalHeaderAlignmentPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the VerticalHeaderAlignment property.
        /// </summary>
        private void OnVerticalHeaderAlignmentPropertyChanged(VerticalAlignment oldValue, VerticalAlignment newValue)
        {
        }
        /// <summary>
        /// Gets or sets the background Brush for header only.
        /// </summary>
        public System.Windows.Media.Brush HeaderBackground
        {
            get
            {
                return (System.Windows.Media.Brush)GetValue(HeaderBackgroundProperty);
            }
            set
            {
                SetValue(HeaderBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HeaderBackground dependency property.
        /// </summary>    
        public static readonly DependencyProperty HeaderBackgroundProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, System.Windows.Media.Brush>(nameof(HeaderBackground),
                    default, null, (c, o, n) => c.OnHeaderBackgroundPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HeaderBackground property.
        /// </summary>
        private void OnHeaderBackgroundPropertyChanged(System.Windows.Media.Brush oldValue, System.Windows.Media.Brush newValue)
        {
        }
        /// <summary>
        /// Gets or sets the foreground brush used for header text.
        /// </summary>
        public System.Windows.Media.Brush HeaderForeground
        {
            get
            {
                return (System.Windows.Media.Brush)GetValue(HeaderForegroundProperty);
            }
            set
            {
                SetValue(HeaderForegroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HeaderForeground dependency property.
        /// </summary>    
        public static readonly DependencyProperty HeaderForegroundProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, System.Windows.Media.Brush>(nameof(HeaderForeground), 
                    default, null, (c, o, n) => c.OnHeaderForegroundPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the HeaderForeground property.
        /// </summary>
        private void OnHeaderForegroundPropertyChanged(System.Windows.Media.Brush oldValue, System.Windows.Media.Brush newValue)
        {
        }

        /// <summary>
        /// Mouse-over changes reach this method from OnPropertyChanged, which watches the inherited
        /// IsMouseOverProperty rather than registering a callback of its own.
        /// </summary>
        private void OnIsMouseOverPropertyChanged(bool oldValue, bool newValue)
        {
            ChangeVisualStateCommon(true);
        }
        /// <summary>
        /// Gets or sets a value indicating whether the HeaderedContentControl has focus.
        /// </summary>
        public bool IsFocused
        {
            // This IsFocused is a separate dependency property that hides the inherited
            // UIElement.IsFocused. It is set only by the GotFocus and LostFocus handlers, and
            // ChangeVisualStateCommon reads this value.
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
        /// Identifies the IsFocused dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
                DependencyPropertyEx.Register<C1HeaderedContentControl, bool>(nameof(IsFocused), false, null, (c, o, n) => c.OnIsFocusedPropertyChanged(o, n));

        /// <summary>
        /// Handles changes to the IsFocused property.
        /// </summary>
        private void OnIsFocusedPropertyChanged(bool oldValue, bool newValue)
        {
            // The state is re-evaluated with transitions so a focus change animates. Disabled
            // still takes precedence over Focused.
            ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// LostFocus is a routed event, so focus leaving a child element inside this control also
        /// resets IsFocused.
        /// </summary>
        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        /// <summary>
        /// GotFocus is routed and bubbles, so focus moving onto a child element inside this control
        /// also sets IsFocused to true.
        /// </summary>
        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        static void InitializeStatic()
        {
            // The control is not a tab stop by default, so keyboard focus passes to its content
            // rather than stopping on the control.
            IsTabStopProperty.OverrideMetadata(typeof(C1HeaderedContentControl), new FrameworkPropertyMetadata(false));
        }

        static C1HeaderedContentControl()
        {
            // The default style key is set to this type so the control picks up its own theme
            // style instead of the ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1HeaderedContentControl), new FrameworkPropertyMetadata(typeof(C1HeaderedContentControl)));
            InitializeStatic();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HeaderedContentControl"/> class.
        /// </summary>
        public C1HeaderedContentControl()
        {
            // The licence check runs first, before any handlers or bindings are attached to the
            // instance.
            C1.Util.Licensing.LicenseHelper.Validate((typeof(C1HeaderedContentControl)), this);
            // Loaded sets the initial visual state without transitions so the control does not
            // animate into its first state.
            Loaded += (a, b) => { ChangeVisualStateCommon(false); };
            // Enabling or disabling the control re-evaluates the state with transitions, which
            // moves it into or out of Disabled.
            IsEnabledChanged += (s, a) => { ChangeVisualStateCommon(true); };
            GotFocus += C1Control_GotFocus;
            LostFocus += C1Control_LostFocus;

            // bind to inherited properties
            InitializeModel();
        }

        private void InitializeModel()
        {
            // HeaderFontSize is bound to the control's own FontSize, so the registered default of
            // 11.0 takes effect only when that binding yields no value.
            BindingEx.SetBinding(this, HeaderFontSizeProperty, this, nameof(FontSize), BindingMode.Default, null, true);
            // HeaderFontFamily is bound to the control's own FontFamily, so the registered default
            // family takes effect only when that binding yields no value.
            BindingEx.SetBinding(this, HeaderFontFamilyProperty, this, nameof(FontFamily), BindingMode.Default, null, true);
        }

        private void InitializeUI()
        {
            if (_elementHeaderPresenter is not null) _elementHeaderPresenter.Content = Header;
        }

        /// <summary>
        /// FinalizeUI detaches the Header from the outgoing presenter so the same element is not
        /// left attached to the old template's presenter.
        /// </summary>
        private void FinalizeUI()
        {
            if (_elementHeaderPresenter is not null) _elementHeaderPresenter.Content = null;
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.FrameworkElement.OnApplyTemplate"></see>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>        
        public override void OnApplyTemplate()
        {
            // A second template application lands here with the previous template still wired;
            // clearing the old presenter's Content first keeps the Header from staying attached to
            // the discarded template's presenter.
            if (_isLoaded)
            {
                _isLoaded = false;
                FinalizeUI();
            }
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;

            // template parts
            _elementHeaderPresenter = this.GetTemplateChild<ContentPresenter>(HeaderPresenterElementName, false, ref errors);

            // A non-empty errors string means the header presenter part was absent or of the wrong
            // type. _isLoaded is reset so a later template application does not finalize a
            // half-initialized template.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                // With no template at all there is nothing to apply, so the method returns quietly
                // instead of throwing.
                if (Template is null) return;
                // Outside the designer a bad template throws; at design time the error is
                // swallowed so the designer can still render the control.
                if (!ViewEx.IsDesignTime(this))  throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Template cannot be applied to C1HeaderedContentControl.\nDetails: {0}", errors));
            }
            else
            {
                // The visual state is applied without transitions because the template is new and
                // there is no previous state to animate from.
                ChangeVisualStateCommon(false);
                // InitializeUI runs after the part lookup so the freshly found presenter receives
                // the current Header.
                InitializeUI();
            }
        }

        /// <summary>
        /// Returns the template child with the specified name as an object of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the template child.</typeparam>
        /// <param name="childName">The name of the element to retrieve.</param>
        /// <param name="required">Whether it is required.</param>
        /// <param name="errors">A log of errors found while fetching the part.</param>
        /// <returns>The named element, if it exists; otherwise <c>null</c>.</returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // The part is looked up by name in the applied template, and VerifyTemplateChild
            // appends to errors when the part is absent or of the wrong type.
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            // When the type does not match, the "as" cast returns null. The caller relies on the
            // errors string, not on this null, to detect the failure.
            return child as T;
        }

        /// <summary>
        /// Returns the resource with the specified name as an object of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the resource.</typeparam>
        /// <param name="root">The parent element where the resource must exist.</param>
        /// <param name="resourceName">The name of the resource to retrieve.</param>
        /// <param name="required">Whether it is required.</param>
        /// <param name="errors">A log of errors found while fetching the part.</param>
        /// <returns>The named element, if it exists; otherwise <c>null</c>.</returns>
        private static T GetTemplateChildResource<T>(System.Windows.FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // The resource is read from root.Resources by key, so it has to be declared on that
            // element's own resource dictionary.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(System.Windows.FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        /// <summary>
        /// Invoked whenever the effective value of any dependency property on this element has been updated.
        /// </summary>        
        /// <param name="e">Event data for the event.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only IsMouseOver is routed here; every other property change goes through base
            // handling alone.
            if (e.Property == UIElement.IsMouseOverProperty)
                OnIsMouseOverPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
    }

}
