using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
    /// <summary>
    /// Represents a control with a single piece of content and header that has a specified appearance.
    /// </summary>
    [TemplatePart(Name = HeaderPresenterElementName, Type = typeof(ContentPresenter))]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    public class C1HeaderedContentControl : ContentControl
    {
        #region ** fields

        internal ContentPresenter _elementHeaderPresenter;

        internal const string HeaderPresenterElementName = "HeaderPresenter";

        /// <summary>
        /// The IsMouseOverChanged event is raised only while this flag is true; it starts true and
        /// this class never clears it.
        /// </summary>
        private bool _throwIsMouseOverChanged = true;

        #endregion

        #region ** DependencyProperties

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the Header property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "Header",
                typeof(object),
                typeof(C1HeaderedContentControl),
                new PropertyMetadata(
                    new PropertyChangedCallback(OnHeaderPropertyChanged)));

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HeaderTemplate property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(
                "HeaderTemplate",
                typeof(DataTemplate),
                typeof(C1HeaderedContentControl),
                null);

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HeaderFontFamily property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontFamilyProperty =
            DependencyProperty.Register(
                "HeaderFontFamily",
                typeof(FontFamily),
                typeof(C1HeaderedContentControl),
                new PropertyMetadata(new FontFamily("Portable User Interface")));

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HeaderFontSize property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontSizeProperty =
            DependencyProperty.Register(
                "HeaderFontSize",
                typeof(double),
                typeof(C1HeaderedContentControl),
                new PropertyMetadata(11.0));

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HeaderFontStretch property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStretchProperty =
            DependencyProperty.Register(
                "HeaderFontStretch",
                typeof(FontStretch),
                typeof(C1HeaderedContentControl),
                null);

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HeaderFontStyle property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStyleProperty =
            DependencyProperty.Register(
                "HeaderFontStyle",
                typeof(FontStyle),
                typeof(C1HeaderedContentControl),
                null);

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HeaderFontWeight property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontWeightProperty =
            DependencyProperty.Register(
                "HeaderFontWeight",
                typeof(FontWeight),
                typeof(C1HeaderedContentControl),
                null);

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HeaderPadding property.
        /// </summary>
        public static readonly DependencyProperty HeaderPaddingProperty =
            DependencyProperty.Register(
                "HeaderPadding",
                typeof(Thickness),
                typeof(C1HeaderedContentControl),
                null);

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HorizontalHeaderAlignment property.
        /// </summary>
        public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
            DependencyProperty.Register(
                "HorizontalHeaderAlignment",
                typeof(HorizontalAlignment),
                typeof(C1HeaderedContentControl),
                new PropertyMetadata(HorizontalAlignment.Stretch));

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the VerticalHeaderAlignment property.
        /// </summary>
        public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
            DependencyProperty.Register(
                "VerticalHeaderAlignment",
                typeof(VerticalAlignment),
                typeof(C1HeaderedContentControl),
                new PropertyMetadata(VerticalAlignment.Stretch));

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HeaderBackground property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register(
                "HeaderBackground",
                typeof(Brush),
                typeof(C1HeaderedContentControl),
                null);

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the HeaderForeground property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register(
                "HeaderForeground",
                typeof(Brush),
                typeof(C1HeaderedContentControl),
                null);

        /// <summary>
        /// Internal switch that lets code in the same assembly show the MouseOver state even when
        /// the pointer is not over the control.
        /// </summary>
        /// <summary>
        /// The <see cref="DependencyProperty"/> for the IsMouseOver property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register(
                "IsMouseOver",
                typeof(bool),
                typeof(C1HeaderedContentControl),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsMouseOverPropertyChanged)));

        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register(
                "ForceMouseOver",
                typeof(bool),
                typeof(C1HeaderedContentControl),
                new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));
        #endregion

        #region Public events

        /// <summary>
        /// Occurs when the <see cref="IsMouseOver"/> property value changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        #endregion

        /// <summary>
        /// Changes the common visual states (Normal, MouseOver, Disabled) of the control.
        /// </summary>
        /// <param name="useTransitions">Whether to use visual transitions to change visual states.</param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Disabled takes priority over mouse-over, so a disabled control never shows MouseOver
            // even when ForceMouseOver is set.
            if (IsEnabled)
            {
                if (IsMouseOver || ForceMouseOver)
                {
                    VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }

        private void SetCustomDefaultValues()
        {
            LicenseCheck();
        }

        /// <summary>
        /// Virtual so derived controls can run their own license check in place of this one.
        /// </summary>
        internal virtual void LicenseCheck()
        {
            // make sure control was licensed properly
            C1.Util.Licensing.LicenseHelper.License(typeof(C1HeaderedContentControl), this);
        }

        #region ** public properties

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        // Called when Header has been changed.
        private void OnHeaderChanged(object oldValue)
        {
            // The header is set on the presenter directly, so a header set before the template is
            // applied only shows once InitializeHeaderPresenterPart runs.
            if (_elementHeaderPresenter != null) _elementHeaderPresenter.Content = Header;
        }

        // Called when Header has been changed.
        private static void OnHeaderPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var owner = d as C1HeaderedContentControl;
            Debug.Assert(owner != null);

            // Only the old value is passed on; OnHeaderChanged reads the current value from the
            // property.
            object oldValue = (object)e.OldValue;
            owner.OnHeaderChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the HeaderTemplate of the header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font used to display text in the element.
        /// </summary>
        public FontFamily HeaderFontFamily
        {
            get { return (FontFamily)GetValue(HeaderFontFamilyProperty); }
            set { SetValue(HeaderFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the text.
        /// </summary>
        public double HeaderFontSize
        {
            get { return (double)GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the degree to which the header text is stretched.
        /// </summary>
        public FontStretch HeaderFontStretch
        {
            get { return (FontStretch)GetValue(HeaderFontStretchProperty); }
            set { SetValue(HeaderFontStretchProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font style of the header text.
        /// </summary>
        public FontStyle HeaderFontStyle
        {
            get { return (FontStyle)GetValue(HeaderFontStyleProperty); }
            set { SetValue(HeaderFontStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the header text.
        /// </summary>
        public FontWeight HeaderFontWeight
        {
            get { return (FontWeight)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the HeaderPadding of the control.
        /// </summary>
        public Thickness HeaderPadding
        {
            get { return (Thickness)GetValue(HeaderPaddingProperty); }
            set { SetValue(HeaderPaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the header within the parent element.
        /// </summary>
        public HorizontalAlignment HorizontalHeaderAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty); }
            set { SetValue(HorizontalHeaderAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the header within the parent element.
        /// </summary>
        public VerticalAlignment VerticalHeaderAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty); }
            set { SetValue(VerticalHeaderAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that describes the Header background.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets whether the pointer is over the control.
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that describes the foreground color.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1HeaderedContentControl;
            Debug.Assert(o != null);
            // The event is raised before the visual state changes, and only when there are
            // subscribers and the flag allows it.
            if ((o.IsMouseOverChanged != null) && o._throwIsMouseOverChanged)
            {
                o.IsMouseOverChanged(o, new PropertyChangedEventArgs<bool>
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });
            }

            o.ChangeVisualStateCommon(true);
        }

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1HeaderedContentControl;
            Debug.Assert(source != null);
            source.ChangeVisualStateCommon(true);
        }
        #endregion
        #region ** ctor
        /// <summary>
        /// Loaded sets the starting state without transitions; later enable changes animate. The
        /// state is also set in OnApplyTemplate because Loaded can come before the template is in
        /// place.
        /// </summary>
        public C1HeaderedContentControl()
        {
            // Set the default style mechanism
            DefaultStyleKey = typeof(C1HeaderedContentControl);
            // This will result in the control being non-tabbable
            IsTabStop = false;
            // VisualState needs to be initialized after loading in case an animated theme is loaded
            Loaded += (a, b) => { ChangeVisualStateCommon(false); };
            IsEnabledChanged += (s, a) => { ChangeVisualStateCommon(true); };

            SetCustomDefaultValues();
        }
        #endregion
        #region ** service
        private void OnBeforeApplyTemplate()
        {
            // Clearing the old presenter's content frees the header object so the new template's
            // presenter can host it; the same element cannot sit in two presenters.
            if (_elementHeaderPresenter != null) _elementHeaderPresenter.Content = null;
        }

        /// <summary>
        /// Builds the visual tree for the <see cref="C1HeaderedContentControl"/> control
        /// when a new template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            OnBeforeApplyTemplate();

            string errors = string.Empty;

            base.OnApplyTemplate();

            // The header presenter is optional (required is false), so a template without it still
            // applies, just without a header.
            _elementHeaderPresenter = GetTemplateChild<ContentPresenter>(HeaderPresenterElementName, false, ref errors);

            if (_elementHeaderPresenter != null) InitializeHeaderPresenterPart();

            if (!string.IsNullOrEmpty(errors))
            {
                // When the template is null, part errors are ignored. In design mode they are also
                // swallowed so the designer can still render.
                if (Template == null)
                    return;
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1HeaderedContentControl.\nDetails: {0}", errors));
                }
            }
            else
            {
                // The visual state is only refreshed when the template had no errors.
                ChangeVisualStateCommon(false);
            }
        }
        /// <summary>
        /// Get the part that is the field to be populated.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var templateChild = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
            return templateChild as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var resourceChild = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resourceChild, required, ref errors);
            return resourceChild as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        private void InitializeHeaderPresenterPart()
        {
            _elementHeaderPresenter.Content = Header;
        }

        /// <summary>
        /// UWP's Control has no IsMouseOver: the pointer entering and leaving the control sets it.
        /// </summary>
        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            base.OnPointerEntered(e);
            IsMouseOver = true;
        }

        /// <summary>
        /// Clears <see cref="IsMouseOver"/> when the pointer leaves the control.
        /// </summary>
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            base.OnPointerExited(e);
            IsMouseOver = false;
        }
        #endregion
    }
}
