#pragma warning disable 1591

using C1.WPF.Core;
using C1.CodeGeneration;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using System.Linq.Expressions;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents the separator for <see cref="C1ContextMenu"/> and <see cref="C1Menu"/> items.
    /// </summary>
    [C1Control(GenerateCommonApi = true)]
    [C1TemplatePart(Name = "VerticalTemplate", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "HorizontalTemplate", Type = typeof(FrameworkElement))]
    [C1VisualState(Name = "Indented", GroupName = "Indented", Condition = "IsIndented")]
    [C1VisualState(Name = "NonIndented", GroupName = "Indented")]
    [TemplatePart(Name = "VerticalTemplate", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "HorizontalTemplate", Type = typeof(FrameworkElement))]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Indented", GroupName = "IndentedStates")]
    [TemplateVisualState(Name = "NonIndented", GroupName = "IndentedStates")]
    public class C1MenuSeparator : Control, IComponent, IDisposable
    {
        #region properties

        /// <summary>
        /// Gets or sets the orientation property.
        /// </summary>
        [C1DependencyProperty]
        Orientation _orientation = Orientation.Horizontal;

        /// <summary>
        /// Gets or sets whether the separator is indented.
        /// </summary>
        [C1DependencyProperty]
        private bool _isIndented;

        /// <summary>
        /// Gets or sets the indent background property.
        /// </summary>
        [C1DependencyProperty]
        private Brush _indentBackground;

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty;

        /// <summary>
        /// Identifies the <see cref="IsIndented"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsIndentedProperty;

        /// <summary>
        /// Identifies the <see cref="IndentBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IndentBackgroundProperty;

        /// <summary>
        /// Gets or sets the orientation of the separator.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the separator is indented.
        /// </summary>
        public bool IsIndented
        {
            get { return (bool)GetValue(IsIndentedProperty); }
            set { SetValue(IsIndentedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of the indent area.
        /// </summary>
        public Brush IndentBackground
        {
            get { return (Brush)GetValue(IndentBackgroundProperty); }
            set { SetValue(IndentBackgroundProperty, value); }
        }

        #endregion

        #region private fields

        private FrameworkElement _elementVerticalTemplate;
        private FrameworkElement _elementHorizontalTemplate;

        #endregion

        #region constructors

        static C1MenuSeparator()
        {
            // Only the IsIndented change callback runs code here, updating the Indented visual state;
            // Orientation takes effect only through the Visibility bindings made in InitializeUI.
            OrientationProperty = DependencyPropertyEx.Register<C1MenuSeparator, Orientation>("Orientation", Orientation.Horizontal, null, (c, o, n) => { }, false);
            IsIndentedProperty = DependencyPropertyEx.Register<C1MenuSeparator, bool>("IsIndented", false, null, (c, o, n) => { c.ChangeVisualStateIndented(true); }, false);
            IndentBackgroundProperty = DependencyPropertyEx.Register<C1MenuSeparator, Brush>("IndentBackground", null, null, (c, o, n) => { }, false);
            // Points default style lookup at this type, so the theme's C1MenuSeparator style
            // supplies the template with the VerticalTemplate and HorizontalTemplate parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MenuSeparator), new FrameworkPropertyMetadata(typeof(C1MenuSeparator)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MenuSeparator"/> class.
        /// </summary>
        public C1MenuSeparator()
        {
            // Theme is owned by this instance and released in Dispose.
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1MenuSeparator), this);

            // Each of these events re-evaluates the common state, because the chosen state depends
            // on IsEnabled, IsFocused and IsMouseOver together.
            IsEnabledChanged += (s, e) => this.ChangeVisualStateCommon(true);
            MouseEnter += (s, e) => this.ChangeVisualStateCommon(true);
            MouseLeave += (s, e) => this.ChangeVisualStateCommon(true);
            // IsFocused must be updated before the state change, since ChangeVisualStateCommon
            // reads it.
            GotFocus += (s, e) => { IsFocused = true; this.ChangeVisualStateCommon(true); };
            LostFocus += (s, e) => { IsFocused = false; this.ChangeVisualStateCommon(true); };

            InitializeModel();
        }

        #endregion

        #region overrides

        /// <summary>
        /// Applies C1MenuSeparator templates
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Dispose clears this flag again.
            IsUIInitialized = true;

            _elementVerticalTemplate = GetTemplateChild("VerticalTemplate") as FrameworkElement;
            _elementHorizontalTemplate = GetTemplateChild("HorizontalTemplate") as FrameworkElement;

            // No transitions here, so a freshly applied template shows the current states at once
            // instead of animating into them.
            ChangeVisualStateCommon(false);
            ChangeVisualStateIndented(false);

            // Must run after both template parts are fetched, because it binds their Visibility.
            InitializeUI();
        }

        #endregion

        #region public

        /// <summary>
        /// Indicates whether the control is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Occurs after the component is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases all resources used by the <see cref="C1MenuSeparator"/> class.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            // Theme is null after the first Dispose, so a second call skips it; Disposed is still
            // raised on every call.
            Theme?.Dispose();
            Theme = null;
            Disposed?.Invoke(this, new EventArgs());
        }

        public ISite Site { get; set; }

        #endregion

        #region private

        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }
        private void InitializeModel()
        {
            // Keeps the separator out of Tab navigation.
            IsTabStop = false;
        }

        private void InitializeUI()
        {
            // Both parts bind to the same Orientation, so exactly one is visible: Horizontal shows
            // this part and collapses the vertical one, Vertical the reverse.
            _elementHorizontalTemplate.SetBinding(VisibilityProperty, new Binding()
            {
                Converter = DelegateConverter.Create((object value, Type type, object parameter, CultureInfo culture) =>
                {
                    var orientation = (Orientation)value;
                    return orientation == Orientation.Horizontal ? Visibility.Visible : Visibility.Collapsed;
                })
            }.From(this, x => x.Orientation));

            _elementVerticalTemplate.SetBinding(VisibilityProperty, new Binding()
            {
                Converter = DelegateConverter.Create((object value, Type type, object parameter, CultureInfo culture) =>
                {
                    var orientation = (Orientation)value;
                    return orientation == Orientation.Vertical ? Visibility.Visible : Visibility.Collapsed;
                })
            }.From(this, x => x.Orientation));
        }

        /// <summary>
        /// Gets or sets whether the separator is focused.
        /// </summary>
        public bool IsFocused { get; private set; }

        /// <summary>
        /// Priority is Disabled, then Focused, then MouseOver, then Normal; a disabled separator
        /// that holds focus or the mouse still shows Disabled.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (!IsEnabled)
            {
                this.GoToState("Disabled", useTransitions);
                return;
            }

            if (IsFocused)
            {
                this.GoToState("Focused", useTransitions);
                return;
            }

            if (IsMouseOver)
            {
                this.GoToState("MouseOver", useTransitions);
                return;
            }

            this.GoToState("Normal", useTransitions);
        }

        protected void ChangeVisualStateIndented(bool useTransitions)
        {
            if (IsIndented)
            {
                this.GoToState("Indented", useTransitions);
                return;
            }

            this.GoToState("NonIndented", useTransitions);
        }
        #endregion
    }
}
