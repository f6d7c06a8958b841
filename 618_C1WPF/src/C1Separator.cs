// Joined into C1.WPF from 428_C1Silverlight/src/C1Separator.cs (namespace C1.Silverlight): no C1.WPF part holds it.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
 using System.ComponentModel;
using System.Windows.Media.Animation;
 using System.Linq.Expressions;

namespace C1.WPF
{
    /// <summary>
    /// Represents a separator control.
    /// </summary>
    [TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]
    [TemplatePart(Name = VerticalTemplateElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = HorizontalTemplateElementName, Type = typeof(FrameworkElement))]
    public class C1Separator : Control
    {
        #region ========================= Template Names

        internal const string VerticalTemplateElementName = "VerticalTemplate";
        internal const string HorizontalTemplateElementName = "HorizontalTemplate";
        #endregion

        #region ========================= Members

        internal FrameworkElement _elementVerticalTemplate;
        internal FrameworkElement _elementHorizontalTemplate;
        /// <summary>
        /// Occur when a value of a IsMouseOver property has been changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        private bool _throwIsMouseOverChanged;
       
        #endregion

        #region ========================= Constructor

        /// <summary>
        /// Initializes a new instance of the C1Separator.
        /// </summary>
        public C1Separator()
            : base()
        {
            _throwIsMouseOverChanged = true;
            this.DefaultStyleKey = typeof(C1Separator);
            // Sets the initial visual state without animation once the control is in the tree.
            Loaded += delegate
            {
                ChangeVisualStateCommon(false);
            };
            IsEnabledChanged += delegate(object s, DependencyPropertyChangedEventArgs a)
            {
                // A disabled control cannot report the pointer leaving, so hover is cleared here
                // to avoid a stale MouseOver state when it is enabled again.
                if (!IsEnabled)
                {
                    IsMouseOver = false;
                }
                ChangeVisualStateCommon(true);
            };
            MouseEnter += new MouseEventHandler(C1Control_MouseEnter);
            MouseLeave += new MouseEventHandler(C1Control_MouseLeave);
            // IsTabStop is false, so the separator is skipped during keyboard tab navigation.
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Performs actions common to the classes, that implement the <see cref="T:C1Control"/> class
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // common
            IsTabStop = false;

        }
        #endregion

        #region ========================= OnApplyTemplate Konfiguration

        /// <summary>
        /// Builds the visual tree for the <see cref="T:C1Separator"/> when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;

            base.OnApplyTemplate();

            // Both parts are optional, so a missing part adds nothing to errors. Only a part of
            // the wrong type is reported.
            _elementVerticalTemplate = GetTemplateChild<FrameworkElement>(VerticalTemplateElementName, false, ref errors);
            if (_elementVerticalTemplate != null)
            {
                InitializeVerticalTemplatePart();
            }
            _elementHorizontalTemplate = GetTemplateChild<FrameworkElement>(HorizontalTemplateElementName, false, ref errors);
            if (_elementHorizontalTemplate != null)
            {
                InitializeHorizontalTemplatePart();
            }
            if (!string.IsNullOrEmpty(errors))
            {
                // With no template assigned, errors are ignored. In the designer they are also not
                // thrown, so a bad template does not break design view.
                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                       string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Separator.\nDetails: {0}", errors));
                }
            }
            else
            {
                ChangeVisualStateCommon(false);
            }
        }
        private void InitializeHorizontalTemplatePart()
        {
            // Vertical orientation shows this part, and horizontal orientation shows the vertical
            // template. This is the reverse of the part names.
            _elementHorizontalTemplate.SetBinding(
                UIElement.VisibilityProperty,
                new Binding() 
                { 
                    Converter = CustomConverter.Create((value, type, parameter, culture) =>
                    {
                        // The cast assumes the bound value is always an Orientation. Any other
                        // value throws InvalidCastException.
                        return (Orientation)value == Orientation.Vertical ? Visibility.Visible : Visibility.Collapsed;
                    })

                }.From(this, x => x.Orientation));

                           

        }
        private void InitializeVerticalTemplatePart()
        {
            _elementVerticalTemplate.SetBinding(
                UIElement.VisibilityProperty,
                new Binding() 
                { 
                    Converter = CustomConverter.Create((value, type, parameter, culture) =>
                    {
                        return (Orientation)value == Orientation.Horizontal ? Visibility.Visible : Visibility.Collapsed;
                    })

                }.From(this, x => x.Orientation));
        }

        #region ========================= VisualStates Conf

        /// <summary>
        /// Changes the control's visual state(s).
        /// </summary>
        /// <param name="useTransitions">true to use transitions when updating the visual state, false to not use transitions</param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // The states are applied in sequence, and the last call wins. Enabled with no hover
            // and no forced hover ends in Normal. Otherwise an enabled control stays in MouseOver,
            // and a disabled one in Disabled.
            if (IsEnabled)
            {
                VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
            }
            if (!IsEnabled)
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
            if (IsEnabled && !IsMouseOver && !ForceMouseOver)
            {
                VisualStateHelper.GoToState(this, "Normal", useTransitions);
            }

        }

        #endregion

      
        #endregion

        [Obsolete("Use C1Menu.SeparatorStyle instead.")]
        public static readonly DependencyProperty FirstLevelTemplateProperty =
          DependencyProperty.Register("FirstLevelTemplate",
          typeof(ControlTemplate), typeof(C1Separator), null);
        /// <summary>
        /// Gets or sets the element Template at the first  level.
        /// </summary>
        [Obsolete("Use C1Menu.SeparatorStyle instead.")]
        public ControlTemplate FirstLevelTemplate
        {
            get { return (ControlTemplate)GetValue(FirstLevelTemplateProperty); }
            set { SetValue(FirstLevelTemplateProperty, value); }
        }

        #region ========================= Properties

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Indentifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation",
            typeof(Orientation), typeof(C1Separator), new PropertyMetadata(Orientation.Vertical));
        
        /// <summary>
        /// Identifies the <see cref="IsMouseOver"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register("IsMouseOver",
            typeof(bool), typeof(C1Separator), new PropertyMetadata(new PropertyChangedCallback(OnIsMouseOverPropertyChanged)));

        /// <summary>
        /// Gets a value indicating whether the pointer is over this <see cref="T:C1Separator"/>.
        /// This is a dependency property.
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1Separator target = d as C1Separator;

            // _throwIsMouseOverChanged is set to true in the constructor and is the only gate for
            // this event. The visual state updates either way.
            if (target.IsMouseOverChanged != null && target._throwIsMouseOverChanged)
            {
                target.IsMouseOverChanged(target, new PropertyChangedEventArgs<bool>
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });
            }

            target.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Lets code in the same assembly hold the hover look without the pointer being over the
        /// control. It affects only the Normal state check.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1Separator), new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1Separator target = d as C1Separator;
            target.ChangeVisualStateCommon(true);
        }

        private void C1Control_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only mouse pointers change hover, so touch and stylus input never leave the control
            // stuck in MouseOver.
            if (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Mouse)
                IsMouseOver = false;
        }

        private void C1Control_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Mouse)
                IsMouseOver = true;
        }
        #endregion ========================= End Properties

        #region ========================= Data From Template

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject result = base.GetTemplateChild(childName);

            // Missing or mistyped parts are appended to errors instead of throwing, so all
            // problems are reported together.
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, result, required, ref errors);

            return result as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object result = root.Resources[resourceName];

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, result, required, ref errors);

            return result as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
    }
}
