/*
 * Shows a busy animation with an optional header, driving a storyboard from its template while
 * IsActive is true. OnApplyTemplate first clears the old header presenter. It then looks up the
 * LayoutRoot panel, the HeaderPresenter and the ProgressAnimation storyboard and fills the
 * presenter with Header. When no errors were reported it runs OnAfterApplyTemplate, which may swap
 * in a storyboard from LayoutRoot's resources and starts it if IsActive is already true. Later
 * IsActive changes begin or stop that storyboard, and Header changes update both the presenter and
 * the logical tree. A missing part leaves its field null, and each method that uses a part checks
 * for null first.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.WPF
{
    /// <summary>
    /// The TemplatePart attributes name the three parts the template is expected to provide;
    /// OnApplyTemplate asks for each by these names with required set to false.
    /// </summary>
    [LicenseProvider]
    [TemplatePart(Name = LayoutRootElementName, Type = typeof(Panel))]
    [TemplatePart(Name = HeaderPresenterElementName, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = ProgressAnimationElementName, Type = typeof(Storyboard))]
    public class C1ProgressIndicator : Control
    {   
        #region Parts
        #region LayoutRootPart

        /// <summary>
        /// Set to true while OnApplyTemplate runs and reset to false when template verification
        /// reports errors.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// Besides being a template part, this panel's Resources are searched for the
        /// ProgressAnimation storyboard.
        /// </summary>
        internal Panel _elementLayoutRoot;
        internal const string LayoutRootElementName = "LayoutRoot";

        #endregion LayoutRootPart
        #region HeaderPresenterPart

        /// <summary>
        /// Receives Header as its Content, and is cleared before a new template is applied.
        /// </summary>
        internal ContentPresenter _elementHeaderPresenter;
        internal const string HeaderPresenterElementName = "HeaderPresenter";

        #endregion HeaderPresenterPart
        #region ProgressAnimationPart

        /// <summary>
        /// The storyboard begun and stopped by OnIsActiveChanged; while it is null, changing
        /// IsActive has no visible effect.
        /// </summary>
        internal Storyboard _elementProgressAnimation;
        internal const string ProgressAnimationElementName = "ProgressAnimation";

        #endregion ProgressAnimationPart


        #endregion
        #region Fields
        
        #region IsActive

        /// <summary>
        /// Identifies the IsActive dependency property.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(C1ProgressIndicator), new PropertyMetadata(false, new PropertyChangedCallback(OnIsActivePropertyChanged)));

        /// <summary>
        /// Static callbacks forward to the instance method with the old value; the new value is
        /// read back through the IsActive property.
        /// </summary>
        static void OnIsActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ProgressIndicator p = d as C1ProgressIndicator;
            System.Diagnostics.Debug.Assert(p != null);
            bool oldValue = (bool)e.OldValue;
            p.OnIsActiveChanged(oldValue);
        }

        #endregion IsActive
        #region Header

        /// <summary>
        /// Identifies the Header dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(C1ProgressIndicator), new PropertyMetadata(new PropertyChangedCallback(OnHeaderPropertyChanged)));

        /// <summary>
        /// Same forwarding pattern; the old value is passed on so the previous header can be
        /// removed from the logical tree.
        /// </summary>
        static void OnHeaderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ProgressIndicator p = d as C1ProgressIndicator;
            System.Diagnostics.Debug.Assert(p != null);
            object oldValue = e.OldValue;
            p.OnHeaderChanged(oldValue);
        }

        #endregion Header
        #region HeaderTemplate

        /// <summary>
        /// Identifies the HeaderTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(C1ProgressIndicator), null);

        #endregion HeaderTemplate
        #region HeaderFontFamily

        /// <summary>
        /// Identifies the HeaderFontFamily dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontFamilyProperty = DependencyProperty.Register("HeaderFontFamily", typeof(FontFamily), typeof(C1ProgressIndicator), new PropertyMetadata(new FontFamily("Portable User Interface")));

        #endregion HeaderFontFamily
        #region HeaderFontSize

        /// <summary>
        /// Identifies the HeaderFontSize dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontSizeProperty = DependencyProperty.Register("HeaderFontSize", typeof(double), typeof(C1ProgressIndicator), new PropertyMetadata(11d));

        #endregion HeaderFontSize
        #region HeaderFontStretch

        /// <summary>
        /// Identifies the HeaderFontStretch dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStretchProperty = DependencyProperty.Register("HeaderFontStretch", typeof(FontStretch), typeof(C1ProgressIndicator), null);

        #endregion HeaderFontStretch
        #region HeaderFontStyle

        /// <summary>
        /// Identifies the HeaderFontStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStyleProperty = DependencyProperty.Register("HeaderFontStyle", typeof(FontStyle), typeof(C1ProgressIndicator), null);

        #endregion HeaderFontStyle
        #region HeaderFontWeight

        /// <summary>
        /// Identifies the HeaderFontWeight dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontWeightProperty = DependencyProperty.Register("HeaderFontWeight", typeof(FontWeight), typeof(C1ProgressIndicator), null);

        #endregion HeaderFontWeight
        #region HeaderPadding

        /// <summary>
        /// Identifies the HeaderPadding dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderPaddingProperty = DependencyProperty.Register("HeaderPadding", typeof(Thickness), typeof(C1ProgressIndicator), null);

        #endregion HeaderPadding
        #region HorizontalHeaderAlignment

        /// <summary>
        /// Identifies the HorizontalHeaderAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalHeaderAlignmentProperty = DependencyProperty.Register("HorizontalHeaderAlignment", typeof(HorizontalAlignment), typeof(C1ProgressIndicator), new PropertyMetadata(HorizontalAlignment.Stretch));

        #endregion HorizontalHeaderAlignment
        #region VerticalHeaderAlignment

        /// <summary>
        /// Identifies the VerticalHeaderAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalHeaderAlignmentProperty = DependencyProperty.Register("VerticalHeaderAlignment", typeof(VerticalAlignment), typeof(C1ProgressIndicator), new PropertyMetadata(VerticalAlignment.Stretch));

        #endregion VerticalHeaderAlignment
        #region HeaderBackground

        /// <summary>
        /// Identifies the HeaderBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty = DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(C1ProgressIndicator), null);

        #endregion HeaderBackground
        #region HeaderForeground

        /// <summary>
        /// Identifies the HeaderForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty = DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(C1ProgressIndicator), null);

        #endregion HeaderForeground

        #endregion
        #region Constructors

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up the theme style, and with it the default
        /// template, keyed by this type.
        /// </summary>
        static C1ProgressIndicator()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ProgressIndicator), new FrameworkPropertyMetadata(typeof(C1ProgressIndicator)));
        }

        /// <summary>
        /// Initializes a new instance of the C1ProgressIndicator class.
        /// </summary>
        public C1ProgressIndicator()
        {
            SetCustomDefaultValues();
        }

        private void SetCustomDefaultValues()
        {
            C1.Util.Licensing.LicenseHelper.License(typeof(C1ProgressIndicator), this);
            // With IsTabStop false, Tab navigation skips the control.
            IsTabStop = false;
        }
        #endregion
        #region Events

        #region OnAfterApplyTemplate

        /// <summary>
        /// Runs only after template verification reported no errors.
        /// </summary>
        private void OnAfterApplyTemplate()
        {            
            // A storyboard stored under the ProgressAnimation key in LayoutRoot's resources takes
            // precedence over the one found by GetTemplateChild; if that key holds another type,
            // the as-cast leaves the field null.
            if (_elementLayoutRoot != null && _elementLayoutRoot.Resources.Contains(ProgressAnimationElementName))
            {
                _elementProgressAnimation = _elementLayoutRoot.Resources[ProgressAnimationElementName] as Storyboard;
            }
             // Passing false as the old value makes this start the storyboard when IsActive is
             // already true, and never call Stop, because the stop branch needs a true old value.
             OnIsActiveChanged(false);
        }

        #endregion OnAfterApplyTemplate
        #region OnBeforeApplyTemplate

        /// <summary>
        /// Detaches Header from the outgoing template's presenter before the new presenter shows
        /// it, since a WPF element can have only one visual parent at a time.
        /// </summary>
        private void OnBeforeApplyTemplate()
        {
            if (_elementHeaderPresenter != null)
                _elementHeaderPresenter.Content = null;
        }

        #endregion OnBeforeApplyTemplate
        #region OnIsActiveChanged

        /// <summary>
        /// Begin runs whenever the new value is true, and Stop runs only on a true-to-false change.
        /// Without a storyboard the change is ignored, and OnAfterApplyTemplate applies the current
        /// state once one exists.
        /// </summary>
        private void OnIsActiveChanged(bool oldValue)
        {
            if (_elementProgressAnimation != null)
            {
                if (IsActive)
                {
                    _elementProgressAnimation.Begin();
                }
                else if (oldValue)
                {
                    _elementProgressAnimation.Stop();
                }
            }
        }

        #endregion OnIsActiveChanged
        #region OnHeaderChanged

        /// <summary>
        /// Before a template is applied the presenter is null and only the logical tree is updated;
        /// InitializeHeaderPresenterPart copies Header into the presenter later.
        /// </summary>
        private void OnHeaderChanged(object oldValue)
        {
            if (_elementHeaderPresenter != null)
                _elementHeaderPresenter.Content = Header;
            // Swapping the old header for the new one in the logical tree keeps the header content
            // in the control's logical tree, which WPF uses for resource lookup and property
            // inheritance.
            RemoveLogicalChild(oldValue);
            AddLogicalChild(Header);
        }

        #endregion OnHeaderChanged
        #endregion
        #region Properties

        #region IsActive

        /// <summary>
        /// Gets or sets whether the ProgressBar is in progress to indicate busy state or not.
        /// </summary>
        public bool IsActive
        {
            // The getter reads the dependency property store, so values from styles, bindings or
            // animations are returned; the setter goes through SetValue, so
            // OnIsActivePropertyChanged runs on a change.
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        #endregion IsActive
        #region Header

        /// <summary>
        /// Gets or sets an optional caption or info tip for the animation.
        /// </summary>
        public object Header
        {
            // Setting through SetValue runs OnHeaderPropertyChanged, which updates the presenter
            // and the logical tree.
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        #endregion Header
        #region HeaderTemplate

        /// <summary>
        /// Gets or sets the DataTemplate used to display the content for the Header of the animation.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        #endregion HeaderTemplate
        #region HeaderFontFamily

        /// <summary>
        /// Gets or sets the font family of the header.
        /// </summary>
        public FontFamily HeaderFontFamily
        {
            get { return (FontFamily)GetValue(HeaderFontFamilyProperty); }
            set { SetValue(HeaderFontFamilyProperty, value); }
        }

        #endregion HeaderFontFamily
        #region HeaderFontSize

        /// <summary>
        /// Gets or sets the size of the header font.
        /// </summary>
        public double HeaderFontSize
        {
            get { return (double)GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }

        #endregion HeaderFontSize
        #region HeaderFontStretch

        /// <summary>
        /// Gets or sets the stretch of the header font.
        /// </summary>
        public FontStretch HeaderFontStretch
        {
            get { return (FontStretch)GetValue(HeaderFontStretchProperty); }
            set { SetValue(HeaderFontStretchProperty, value); }
        }

        #endregion HeaderFontStretch
        #region HeaderFontStyle

        /// <summary>
        /// Gets or sets the font style of the header font.
        /// </summary>
        public FontStyle HeaderFontStyle
        {
            get { return (FontStyle)GetValue(HeaderFontStyleProperty); }
            set { SetValue(HeaderFontStyleProperty, value); }
        }

        #endregion HeaderFontStyle
        #region HeaderFontWeight

        /// <summary>
        /// Gets or sets the font weight or thickness of the header font.
        /// </summary>
        public FontWeight HeaderFontWeight
        {
            get { return (FontWeight)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }

        #endregion HeaderFontWeight
        #region HeaderPadding

        /// <summary>
        /// Gets or sets the padding within the header.
        /// </summary>
        public Thickness HeaderPadding
        {
            get { return (Thickness)GetValue(HeaderPaddingProperty); }
            set { SetValue(HeaderPaddingProperty, value); }
        }

        #endregion HeaderPadding
        #region HorizontalHeaderAlignment

        /// <summary>
        /// Gets or sets a value that indicates how header content should be positioned along the horizontal axis.
        /// </summary>
        public HorizontalAlignment HorizontalHeaderAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty); }
            set { SetValue(HorizontalHeaderAlignmentProperty, value); }
        }

        #endregion HorizontalHeaderAlignment
        #region VerticalHeaderAlignment

        /// <summary>
        /// Gets or sets a value that indicates how header content should be positioned along the vertical axis.
        /// </summary>
        public VerticalAlignment VerticalHeaderAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty); }
            set { SetValue(VerticalHeaderAlignmentProperty, value); }
        }

        #endregion VerticalHeaderAlignment
        #region HeaderBackground

        /// <summary>
        /// Gets or sets the Brush to apply to the header background.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        #endregion HeaderBackground
        #region HeaderForeground

        /// <summary>
        /// Gets or sets the Brush to apply to the header foreground.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        #endregion HeaderForeground

        #endregion
        #region Methods
        #region OnApplyTemplate
        /// <summary>
        /// Called when the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Must run before the part lookups, while _elementHeaderPresenter still points at the
            // previous template's presenter.
            OnBeforeApplyTemplate();
            // Collects the messages from each VerifyTemplateChild call; any non-empty text rejects
            // the template.
            string errors = string.Empty;
            base.OnApplyTemplate();

            // Set before the part lookups and cleared again if verification reports errors.
            _isLoaded = true;

            _elementLayoutRoot = GetTemplateChild<Panel>(LayoutRootElementName, false, ref errors);
            _elementHeaderPresenter = GetTemplateChild<ContentPresenter>(HeaderPresenterElementName, false, ref errors);
            // Header is copied in here only when the presenter exists; after that, OnHeaderChanged
            // keeps it current.
            if (_elementHeaderPresenter != null)
                InitializeHeaderPresenterPart();
            // Looked up as a named template child; OnAfterApplyTemplate may replace it with a
            // resource of the same name from LayoutRoot.
            _elementProgressAnimation = GetTemplateChild<Storyboard>(ProgressAnimationElementName, false, ref errors);

            // The part fields are filled even when errors are found, but the animation is matched
            // to IsActive only when the template passes verification.
            if (string.IsNullOrEmpty(errors))
            {
                OnAfterApplyTemplate();
            }
            else
            {
                // Marks the control as not loaded; when no template is set at all, the method then
                // returns without reporting anything.
                _isLoaded = false;

                // Template errors are reported only outside of design mode.
                if (Template == null)
                    return;
                // The culture-invariant format keeps the exception message the same under any
                // current culture.
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ProgressIndicator.\nDetails: {0}", errors));
            }
        }

        #endregion OnApplyTemplate

        #region Handle template parts

        /// <summary>
        /// Called only after the presenter has been checked for null.
        /// </summary>
        private void InitializeHeaderPresenterPart()
        {
            _elementHeaderPresenter.Content = Header;
        }
        #endregion
        #region Template verification
        /// <summary>
        /// Wraps FrameworkElement.GetTemplateChild with verification that may append to errors; the
        /// as-cast yields null both for a missing part and for one of another type, so callers see
        /// only null or a T.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject templateChild = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
            return templateChild as T;
        }

        /// <summary>
        /// Same pattern for an entry in root's resource dictionary; root must not be null, because
        /// its Resources are read directly.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }


        /// <summary>
        /// Storyboard-typed shorthand for the generic resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion Template verification

        #endregion Methods
    }
}
