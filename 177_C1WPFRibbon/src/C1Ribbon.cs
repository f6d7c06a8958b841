/*
 * Extends the tab control with style, icon-template and minimized-state dependency properties, and
 * ties a templated minimize toggle button to the ribbon's own appearance. The static constructor
 * registers each property with a change callback that does nothing, so no code in this class runs
 * when these values change; templates and bindings are what read them. When the template is
 * applied, the part named MinimizeButton is looked up and InitializeUI binds its style and brushes
 * to the ribbon. Later changes to properties such as Background or MinimizedButtonStyle then reach
 * the button. Dispose releases that button before handing off to the base class's disposal.
 */
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Input;
using C1.WPF.Menu;
using C1.WPF.TabControl;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Xaml;
using System.Windows.Markup;


namespace C1.WPF.Ribbon
{
    /// <summary>
    /// Both the C1 and the standard WPF template-part attributes name the same MinimizeButton part,
    /// which a replacement template is expected to supply as a C1ToggleButton.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "MinimizeButton", Type = typeof(C1ToggleButton))]
    [StyleTypedProperty(Property = "MinimizedButtonStyle", StyleTargetType = typeof(C1ToggleButton))]
    [StyleTypedProperty(Property = "MinimizedIconStyle", StyleTargetType = typeof(ContentControl))]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1PopupBorder))]
    [TemplatePart(Name = "MinimizeButton", Type = typeof(C1ToggleButton))]
    public class C1Ribbon : C1TabControl
    {
        #region property fields

        /// <summary>
        /// These fields carry the dependency-property attribute, but the public properties read and
        /// write through GetValue and SetValue. The defaults that apply (false and null) are the
        /// ones passed in the static constructor.
        /// </summary>
        [C1DependencyProperty]
        private bool _isMinimized = false;
        [C1DependencyProperty]
        private Style _minimizedButtonStyle;
        [C1DependencyProperty]
        private Style _minimizedIconStyle;
        [C1DependencyProperty]
        private C1IconTemplate _minimizedIconTemplate;
        [C1DependencyProperty]
        private C1IconTemplate _maximizedIconTemplate;
        [C1DependencyProperty]
        private Style _popupStyle;

        #endregion property fields

        /// <summary>
        /// Minimize toggle taken from the current template. It is null before OnApplyTemplate,
        /// after Dispose, or when the template's part is missing or is not a C1ToggleButton.
        /// </summary>
        private C1ToggleButton _elementMinimizeButton;

        #region property dependency fields

        public static readonly DependencyProperty IsMinimizedProperty;
        public static readonly DependencyProperty MinimizedButtonStyleProperty;
        public static readonly DependencyProperty MinimizedIconStyleProperty;
        public static readonly DependencyProperty MinimizedIconTemplateProperty;
        public static readonly DependencyProperty MaximizedIconTemplateProperty;
        public static readonly DependencyProperty PopupStyleProperty;

        #endregion property dependency fields

        #region properties

        /// <summary>
        /// Set once a template has been applied, and cleared again when the control is disposed.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        public Style MinimizedButtonStyle
        {
            get { return (Style)GetValue(MinimizedButtonStyleProperty); }
            set { SetValue(MinimizedButtonStyleProperty, value); }
        }

        public Style MinimizedIconStyle
        {
            get { return (Style)GetValue(MinimizedIconStyleProperty); }
            set { SetValue(MinimizedIconStyleProperty, value); }
        }

        public C1IconTemplate MinimizedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(MinimizedIconTemplateProperty); }
            set { SetValue(MinimizedIconTemplateProperty, value); }
        }

        public C1IconTemplate MaximizedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(MaximizedIconTemplateProperty); }
            set { SetValue(MaximizedIconTemplateProperty, value); }
        }

        public Style PopupStyle
        {
            get { return (Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }

        #endregion properties

        static C1Ribbon()
        {
            // Each registration passes a default followed by an empty (c, o, n) lambda as the
            // change callback.
            IsMinimizedProperty = DependencyPropertyEx.Register<C1Ribbon, bool>("IsMinimized"
                , false
                , null
                , (c, o, n) => { }
                , null
                , false);
            MinimizedButtonStyleProperty = DependencyPropertyEx.Register<C1Ribbon, Style>("MinimizedButtonStyle"
                , null
                , null
                , (c, o, n) => { }
                , null
                , false);
            MinimizedIconStyleProperty = DependencyPropertyEx.Register<C1Ribbon, Style>("MinimizedIconStyle"
                , null
                , null
                , (c, o, n) => { }
                , null
                , false);
            MinimizedIconTemplateProperty = DependencyPropertyEx.Register<C1Ribbon, C1IconTemplate>("MinimizedIconTemplate"
                , null
                , null
                , (c, o, n) => { }
                , null
                , false);
            MaximizedIconTemplateProperty = DependencyPropertyEx.Register<C1Ribbon, C1IconTemplate>("MaximizedIconTemplate"
                , null
                , null
                , (c, o, n) => { }
                , null
                , false);
            PopupStyleProperty = DependencyPropertyEx.Register<C1Ribbon, Style>("PopupStyle"
                , null
                , null
                , (c, o, n) => { }
                , null
                , false);

            // Makes WPF look up the default style keyed by C1Ribbon instead of the base tab
            // control's, so the C1Ribbon style supplies the template searched for MinimizeButton.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Ribbon), new FrameworkPropertyMetadata(typeof(C1Ribbon)));
        }

        public C1Ribbon()
        {
            // License validation runs for every instance as it is constructed.
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1Ribbon), this);
        }

        #region overrided methods

        public override void OnApplyTemplate()
        {
            bool isInitialized = IsUIInitialized;
            // The base template handling runs first, before the minimize button is located and
            // bound.
            base.OnApplyTemplate();
            IsUIInitialized = true;
            {
                // The as-cast yields null rather than throwing when the named element has another
                // type.
                _elementMinimizeButton = GetTemplateChild("MinimizeButton") as C1ToggleButton;
            }
            // Runs on every template application, so a re-templated ribbon rebinds whichever
            // button the new template provides.
            InitializeUI();
        }

        /// <summary>
        /// The button is disposed and its reference dropped only when disposing is true and the
        /// base has not yet reported disposal. Base disposal always runs afterwards.
        /// </summary>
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

                    _elementMinimizeButton?.Dispose();
                    _elementMinimizeButton = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion overrided methods
        #region methods
        /// <summary>
        /// Binds the button's Style to MinimizedButtonStyle, and its Background, Foreground,
        /// BorderBrush, MouseOverBrush and PressedBrush to the ribbon's properties of the same
        /// names. Restyling the ribbon therefore restyles the button without touching the template.
        /// </summary>
        private void InitializeUI()
        {
            BindingEx.SetBinding(_elementMinimizeButton, StyleProperty, this, "MinimizedButtonStyle", BindingMode.Default, null, true);
            BindingEx.SetBinding(_elementMinimizeButton, BackgroundProperty, this, "Background", BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementMinimizeButton, ForegroundProperty, this, "Foreground", BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementMinimizeButton, BorderBrushProperty, this, "BorderBrush", BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementMinimizeButton, C1ToggleButton.MouseOverBrushProperty, this, "MouseOverBrush", BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementMinimizeButton, C1ToggleButton.PressedBrushProperty, this, "PressedBrush", BindingMode.Default, null, false);
        }
        #endregion methods
    }
}
