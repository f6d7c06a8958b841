using C1.CodeGeneration;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

#nullable enable

namespace C1.WPF.Core
{
    #region C1HeaderedContentControl
    /// <summary>
    /// Represents a <see cref="ContentControl"/> with a header.
    /// </summary>
    [C1Control(NeedsInitializeStatic = true, GenerateCommonApi = true)]
    [TemplatePart(Name = "HeaderPresenter", Type = typeof(System.Windows.Controls.ContentPresenter))]
    [C1TemplatePart(Name = "HeaderPresenter", Type = typeof(System.Windows.Controls.ContentPresenter))]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    public partial class C1HeaderedContentControl : ContentControl, IDependencyObject, IComponent, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty;

        /// <summary>
        /// Gets or sets the <see cref="object"/> that is displayed in the header.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private object? _header;

        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty;

        /// <summary>
        /// Gets or sets the data template that is used to display the contents of the <see cref="Header"/>.
        /// </summary>
        [C1DependencyProperty]
        private DataTemplate? _headerTemplate;

        /// <summary>
        /// Identifies the <see cref="HeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontFamilyProperty;

        /// <summary>
        /// Gets or sets the font family of the <see cref="HeaderFontFamily"/>.
        /// </summary>
        [C1DependencyProperty]
        private FontFamily? _headerFontFamily = new FontFamily("Portable User Interface");

        /// <summary>
        /// Identifies the <see cref="HeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontSizeProperty;

        /// <summary>
        /// Gets or sets the size, in points, of <see cref="HeaderFontSize"/>. This is a dependency property.
        /// </summary>
        /// <value>The size, in points, of text. This value must be a number greater than 0. The default is 11.</value>
        [C1DependencyProperty]
        private double _headerFontSize = 11d;

        /// <summary>
        /// Identifies the <see cref="HeaderFontStretch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStretchProperty;

        /// <summary>
        /// Gets or sets the degree to which a font is condensed or expanded on the screen. This is a dependency property.
        /// </summary>
        /// <value>A <see cref="FontStretch"/> that represents the font stretch of text. The default is <see cref="FontStretches.Normal"/>, and the normal value of the <see cref="FontStretch"/> enumeration itself is 5.</value>
        [C1DependencyProperty]
        private FontStretch _headerFontStretch;

        /// <summary>
        /// Identifies the <see cref="HeaderFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStyleProperty;

        /// <summary>
        /// Gets or sets the style in which <see cref="HeaderFontFamily"/> is rendered. This is a dependency property.
        /// </summary>
        /// <value>A <see cref="FontStyle"/> that represents the font style of the <see cref="Header"/>. The default is <see cref="FontStyles.Normal"/>.</value>
        [C1DependencyProperty]
        private FontStyle _headerFontStyle;

        /// <summary>
        /// Identifies the <see cref="HeaderFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontWeightProperty;

        /// <summary>
        /// Gets or sets the weight or thickness of the specified font. This is a dependency property.
        /// </summary>
        /// <value>A <see cref="FontWeight"/> that represents the weight or thickness of the <see cref="Header"/>. The default is <see cref="FontWeights.Normal"/>, and the normal value of the <see cref="FontWeight"/> structure itself has a numeric value of 400.</value>
        [C1DependencyProperty]
        private FontWeight _headerFontWeight;

        /// <summary>
        /// Identifies the <see cref="HeaderPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderPaddingProperty;

        /// <summary>
        /// Gets or sets the padding inside the <see cref="Header"/>.
        /// </summary>
        [C1DependencyProperty]
        private Thickness _headerPadding;

        /// <summary>
        /// Identifies the <see cref="HorizontalHeaderAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalHeaderAlignmentProperty;

        /// <summary>
        /// Gets or sets the horizontal alignment of the <see cref="Header"/>.
        /// </summary>
        [C1DependencyProperty]
        private HorizontalAlignment _horizontalHeaderAlignment = HorizontalAlignment.Stretch;

        /// <summary>
        /// Identifies the <see cref="VerticalHeaderAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalHeaderAlignmentProperty;

        /// <summary>
        /// Gets or sets the vertical alignment of the <see cref="Header"/>.
        /// </summary>
        [C1DependencyProperty]
        private VerticalAlignment _verticalHeaderAlignment = VerticalAlignment.Stretch;

        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty;

        /// <summary>
        /// Gets or sets the brush that is used to draw a background of the <see cref="Header"/>.
        /// </summary>
        [C1DependencyProperty]
        private Brush? _headerBackground;

        /// <summary>
        /// Identifies the <see cref="HeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty;

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to paint the <see cref="Header"/>.
        /// </summary>
        [C1DependencyProperty]
        private Brush? _headerForeground;

        /// <summary>
        /// Set from the "HeaderPresenter" template part on each template application. It is null
        /// when the template has no such part, so every use checks for null.
        /// </summary>
        private ContentPresenter? _elementHeaderPresenter;
    }
    #endregion

    #region Public
    public partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets the color to use to draw the <see cref="Header"/>
        /// </summary>
        public Brush? ActualHeaderForeground
        {
            // Falls back to the control's Foreground when HeaderForeground is null. Example:
            // HeaderForeground unset and Foreground Black gives Black. It is computed on each read
            // and raises no change notification.
            get => HeaderForeground ?? Foreground;
        }
    }
    #endregion

    #region IDependencyObject
    public partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets a value indicating whether the instance was initialized.
        /// </summary>
        private bool IsUIInitialized
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Theme that owns the current instance and is used to access strings in <see cref="System.Windows.ResourceDictionary"/>.
        /// </summary>
        internal ThemeEx? Theme
        {
            get;
            set;
        }
    }
    #endregion

    #region Static ctor
    public partial class C1HeaderedContentControl
    {
        static C1HeaderedContentControl()
        {
             // Header is the only property here with a change handler. It keeps the header
             // presenter and the logical tree in step. The rest only store values for the
             // template.
             HeaderProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, object?>(nameof(Header), null, null, (c, o, n) => c.OnHeaderChanged(o, n));
             HeaderTemplateProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, DataTemplate?>(nameof(HeaderTemplate), null, null, (c, o, n) => { });
             // These registered defaults (font family, size 11, Normal stretch, style and weight,
             // zero padding, Stretch alignments, null brushes) are what GetValue returns until a
             // value is set or bound. Keep them in line with the documented defaults on the fields
             // above.
             HeaderFontFamilyProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, FontFamily>(nameof(HeaderFontFamily), new FontFamily("Portable User Interface"), null, (c, o, n) => { });
             HeaderFontSizeProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, double>(nameof(HeaderFontSize), 11d, null, (c, o, n) => { });
             HeaderFontStretchProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, FontStretch>(nameof(HeaderFontStretch), FontStretches.Normal, null, (c, o, n) => { });
             HeaderFontStyleProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, FontStyle>(nameof(HeaderFontStyle), FontStyles.Normal, null, (c, o, n) => { });
             HeaderFontWeightProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, FontWeight>(nameof(HeaderFontWeight), FontWeights.Normal, null, (c, o, n) => { });
             HeaderPaddingProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, Thickness>(nameof(HeaderPadding), new Thickness(), null, (c, o, n) => { });
             HorizontalHeaderAlignmentProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, HorizontalAlignment>(nameof(HorizontalHeaderAlignment), HorizontalAlignment.Stretch, null, (c, o, n) => { });
             VerticalHeaderAlignmentProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, VerticalAlignment>(nameof(VerticalHeaderAlignment), VerticalAlignment.Stretch, null, (c, o, n) => { });
             HeaderBackgroundProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, Brush?>(nameof(HeaderBackground), null, null, (c, o, n) => { });
             HeaderForegroundProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, Brush?>(nameof(HeaderForeground), null, null, (c, o, n) => { });

            // Makes the control look up the default style keyed by its own type instead of
            // ContentControl's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1HeaderedContentControl), new FrameworkPropertyMetadata(typeof(C1HeaderedContentControl)));

            // Runs after the property registrations so the metadata overrides apply to this type
            // from the start.
            InitializeStatic();
        }
    }
    #endregion

    #region Ctor
    public partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Creates a new instance of the <see cref="C1HeaderedContentControl"/> class.
        /// </summary>
        public C1HeaderedContentControl()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1HeaderedContentControl), this);
            // Every live change of enabled, mouse or focus state recomputes the single
            // CommonStates state with transitions. The template-time update uses none.
            IsEnabledChanged += (s, e) => ChangeVisualStateCommon(true);
            MouseEnter += (s, e) => ChangeVisualStateCommon(true);
            MouseLeave += (s, e) => ChangeVisualStateCommon(true);
            // GotFocus and LostFocus are bubbling routed events, so they also fire when a
            // descendant gains or loses focus. IsFocused therefore tracks focus within the
            // control, not only on the control itself.
            GotFocus += (s, e) =>
            {
                IsFocused = true;
                ChangeVisualStateCommon(true);
            };
            LostFocus += (s, e) =>
            {
                IsFocused = false;
                ChangeVisualStateCommon(true);
            };

            // Runs after the event hookup so the header fonts start out bound to the control's
            // fonts.
            InitializeModel();
        }
    }
    #endregion

    #region Control
    public partial class C1HeaderedContentControl
    {
        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            // On template reapplication the old presenter's Content is cleared first. An element
            // header can then move into the new presenter, as it could not stay parented to the
            // old one.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            // The base call applies the new template; the presenter is looked up only after it.
            base.OnApplyTemplate();

            IsUIInitialized = true;
            // A null result is allowed; the header is then not shown through a presenter.
            _elementHeaderPresenter = GetTemplateChild("HeaderPresenter") as ContentPresenter;
            
            // No transitions here, so the initial state appears at once instead of animating.
            ChangeVisualStateCommon(false);
            // Must follow the presenter lookup, since it pushes the current Header into that
            // presenter.
            InitializeUI();
        }
    }
    #endregion

    #region IDisposable

    public partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets an implementation of the <see cref="T:System.ComponentModel.ISite" /> interface for a .NET component.
        /// </summary>
        public ISite Site
        {
            get;
            set;
        }

        /// <summary>
        /// Occurs when the Dispose method is called.
        /// </summary>
        public event EventHandler? Disposed;

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The presenter is only released when a template was applied. This detaches an element
            // header from it.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }

            Theme?.Dispose();
            Theme = null;
            Disposed?.Invoke(this, new System.EventArgs());
        }
    }
    #endregion

    #region Initialize
    public partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Overrides the metadata of inherited properties for this control type.
        /// </summary>
        private static void InitializeStatic()
        {
            // The control itself is not a tab stop, so keyboard navigation passes to its content.
            // Focus visuals still follow descendants through the bubbling GotFocus and LostFocus
            // handlers.
            IsTabStopProperty.OverrideMetadata(typeof(C1HeaderedContentControl), new FrameworkPropertyMetadata(false));
        }

        private void InitializeModel()
        {
            // Binds HeaderFontSize and HeaderFontFamily to this control's FontSize and FontFamily,
            // so by default the header uses the same fonts as the content.
            BindingEx.SetBinding(this, HeaderFontSizeProperty, this, nameof(FontSize), BindingMode.Default, null, true);
            BindingEx.SetBinding(this, HeaderFontFamilyProperty, this, nameof(FontFamily), BindingMode.Default, null, true);
        }
    }
    #endregion

    #region UI
    public partial class C1HeaderedContentControl
    {
        private void InitializeUI()
        {
            if (_elementHeaderPresenter != null)
            {
                // Header is pushed into the presenter directly, not through a template binding, so
                // the presenter only shows it after this call or OnHeaderChanged.
                _elementHeaderPresenter.Content = Header;
            }
        }

        private void FinalizeUI()
        {
            if (_elementHeaderPresenter != null)
            {
                _elementHeaderPresenter.Content = null;
            }
        }
    }
    #endregion

    #region Header
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the <see cref="object"/> that is displayed in the header.
        /// </summary>
        public object? Header
        {
            get
            {
                return GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }
        /// <summary>
        /// The presenter is updated first. Then the logical child moves from the old header to the
        /// new one, so an element header finds resources and inherited values through this control.
        /// AddLogicalChild and RemoveLogicalChild ignore null, so setting or clearing a null header
        /// is accepted.
        /// </summary>
        private void OnHeaderChanged(object? oldValue, object? newValue)
        {
            if (_elementHeaderPresenter != null)
            {
                // Header equals newValue inside the change callback.
                _elementHeaderPresenter.Content = Header;
            }

            RemoveLogicalChild(oldValue);
            AddLogicalChild(Header);
        }
    }
    #endregion

    #region HeaderTemplate
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the data template that is used to display the contents of the <see cref="Header"/>.
        /// </summary>
        public DataTemplate? HeaderTemplate
        {
            get
            {
                return (DataTemplate?)GetValue(HeaderTemplateProperty);
            }
            set
            {
                SetValue(HeaderTemplateProperty, value);
            }
        }
    }
    #endregion

    #region HeaderFontFamily
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the font family of the <see cref="HeaderFontFamily"/>.
        /// </summary>
        public FontFamily? HeaderFontFamily
        {
            get
            {
                return (FontFamily?)GetValue(HeaderFontFamilyProperty);
            }
            set
            {
                SetValue(HeaderFontFamilyProperty, value);
            }
        }
    }
    #endregion

    #region HeaderFontSize
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the size, in points, of <see cref="HeaderFontSize"/>. This is a dependency property.
        /// </summary>
        /// <value>The size, in points, of text. This value must be a number greater than 0. The default is 11.</value>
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
    }
    #endregion

    #region HeaderFontStretch
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the degree to which a font is condensed or expanded on the screen. This is a dependency property.
        /// </summary>
        /// <value>A <see cref="FontStretch"/> that represents the font stretch of text. The default is <see cref="FontStretches.Normal"/>, and the normal value of the <see cref="FontStretch"/> enumeration itself is 5.</value>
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
    }
    #endregion

    #region HeaderFontStyle
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the style in which <see cref="HeaderFontFamily"/> is rendered. This is a dependency property.
        /// </summary>
        /// <value>A <see cref="FontStyle"/> that represents the font style of the <see cref="Header"/>. The default is <see cref="FontStyles.Normal"/>.</value>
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
    }
    #endregion

    #region HeaderFontWeight
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the weight or thickness of the specified font. This is a dependency property.
        /// </summary>
        /// <value>A <see cref="FontWeight"/> that represents the weight or thickness of the <see cref="Header"/>. The default is <see cref="FontWeights.Normal"/>, and the normal value of the <see cref="FontWeight"/> structure itself has a numeric value of 400.</value>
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
    }
    #endregion

    #region HeaderPadding
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the padding inside the <see cref="Header"/>.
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
    }
    #endregion

    #region HorizontalHeaderAlignment
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the horizontal alignment of the <see cref="Header"/>.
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
    }
    #endregion

    #region VerticalHeaderAlignment
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the vertical alignment of the <see cref="Header"/>.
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
    }
    #endregion

    #region HeaderBackground
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the brush that is used to draw a background of the <see cref="Header"/>.
        /// </summary>
        public Brush? HeaderBackground
        {
            get
            {
                return (Brush?)GetValue(HeaderBackgroundProperty);
            }
            set
            {
                SetValue(HeaderBackgroundProperty, value);
            }
        }
    }
    #endregion

    #region HeaderForeground
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to paint the <see cref="Header"/>.
        /// </summary>
        public Brush? HeaderForeground
        {
            get
            {
                return (Brush?)GetValue(HeaderForegroundProperty);
            }
            set
            {
                SetValue(HeaderForegroundProperty, value);
            }
        }
    }
    #endregion

    #region VisualStates
    partial class C1HeaderedContentControl
    {
        /// <summary>
        /// Gets a value indicating whether the control has focus.
        /// </summary>
        public bool IsFocused
        {
            // This class's own property, hiding UIElement.IsFocused. Only the GotFocus and
            // LostFocus handlers change it.
            get;
            private set;
        }

        /// <summary>
        /// Represents state detection mechanism. Update state by considering enabled state, focus and mouse over states.
        /// </summary>
        /// <param name="useTransitions"></param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Precedence is Disabled, then Focused, then MouseOver, then Normal. Example: a
            // control that is both focused and hovered shows Focused, and a disabled one shows
            // Disabled whatever its focus.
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
    }
    #endregion
}
