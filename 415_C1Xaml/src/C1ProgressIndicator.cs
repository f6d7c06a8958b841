using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Text;

namespace C1.Xaml
{

    // Represents a Windows progress indicator control.
    // 
    [TemplatePart(Name = "ProgressAnimation", Type = typeof(Storyboard))]
    [TemplatePart(Name = "LayoutRoot", Type = typeof(Panel))]
    [TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter))]
    public class C1ProgressIndicator : Control
    {
        #region Constant names

        #region Template part canvases

        internal const string LayoutRootElementName = "LayoutRoot";
        internal const string HeaderPresenterElementName = "HeaderPresenter";
        internal const string ProgressAnimationElementName = "ProgressAnimation";

        #endregion Template part canvases

        #endregion Constant names

        #region Instance members

        internal bool _isLoaded;
        internal Panel _elementLayoutRoot;
        internal ContentPresenter _elementHeaderPresenter;
        internal Storyboard _elementProgressAnimation;

        // Initializes a new instance of the C1ProgressIndicator class.
        public C1ProgressIndicator()
        { this.DefaultStyleKey = typeof(C1ProgressIndicator);
        
            // Set custom default prop value
            SetCustomDefaultValues();
        }

        // Set custom default prop value
        private void SetCustomDefaultValues()
        {
            // The indicator is display-only, so it does not take keyboard focus.
            IsTabStop = false;
        }

        // Initialize before apply template
        private void OnBeforeApplyTemplate()
        {
            // Loaded event on ContentPresenter is not called if the control is unloaded and removed from visual tree,
            // so set the Content property to null.
            if (_elementHeaderPresenter != null)
            {
                // Runs before the new template parts are fetched, so the Header is detached from
                // the presenter of the previous template. Without this, the same Header object
                // could still be held by the old presenter when the new one is given it.
                _elementHeaderPresenter.Content = null;
            }
        }

        // Initialize after apply template
        private void OnAfterApplyTemplate()
        {
            #region Initialize Storyboard Part
            // Looks for the storyboard in the LayoutRoot resources when it is not reached as a
            // template child. The lookup is guarded by Contains so a missing key leaves the field
            // unchanged.
            if (_elementLayoutRoot != null && _elementLayoutRoot.Resources.Contains(ProgressAnimationElementName))
            {
                _elementProgressAnimation = _elementLayoutRoot.Resources[ProgressAnimationElementName] as Storyboard;
            }

            #endregion Initialize Storyboard Part

            // Custom logic after template apply
            OnIsActiveChanged(false);
        }

        #region Initialize parts

        #region Initialize HeaderPresenter part

        // Create Header if not assigned.
        private void InitializeHeaderPresenterPart()
        {
            // A default empty Border is assigned through the dependency property, so
            // OnHeaderChanged also runs and puts it in the presenter.
            if (Header == null)
            {
                Header = new Border();
            }

            // Assigned again here because the Header may have already been set before the
            // presenter existed, in which case OnHeaderChanged had no presenter to update.
            _elementHeaderPresenter.Content = Header;
        }

        #endregion Initialize HeaderPresenter part

        #endregion Initialize parts

        #region IsActive
        // Start or stop storyboard animation

        // Identifies the IsActive dependency property.
        // 
        // The identifier for the IsActive property.
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(
                "IsActive",
                typeof(bool),
                typeof(C1ProgressIndicator),
                new PropertyMetadata(false, OnIsActivePropertyChanged));

        // Called when the value of the IsActive property changes. Starts or stops the storyboard animation.
        // 
        // The C1ProgressIndicator.
        // 
        // The event data.
        private static void OnIsActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ProgressIndicator source = d as C1ProgressIndicator;
            bool oldValue = (bool)e.OldValue;
            // Before the template is applied, the storyboard field is null and the change is
            // ignored. OnAfterApplyTemplate picks up the current value later.
            source.OnIsActiveChanged(oldValue);
        }

        // Start or stop storyboard animation
        private void OnIsActiveChanged(bool oldValue)
        {
            if (_elementProgressAnimation != null)
            {
                // Begin runs whenever the indicator is active. Stop is called only on a change
                // from true to false, so an inactive indicator that was never started is left
                // alone.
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

        // Gets or sets a bool to indicate whether displayed children are actively processing or
        // doing work.
        // 
        // false if the ProgressIndicator is not indicating an ongoing process; otherwise, true.
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
        #endregion IsActive

        #region Header

        // Identifies the Header dependency property.
        // 
        // The identifier for the Header property.
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "Header",
                typeof(object),
                typeof(C1ProgressIndicator),
                new PropertyMetadata(null, OnHeaderPropertyChanged));

        // Called when the value of the Header property changes.
        // 
        // The C1ProgressIndicator.
        // 
        // The event data.
        private static void OnHeaderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ProgressIndicator source = d as C1ProgressIndicator;
            object oldValue = e.OldValue;
            source.OnHeaderChanged(oldValue);
        }

        // Indicates that the Header dependency property has changed.
        private void OnHeaderChanged(object oldValue)
        {
            if (_elementHeaderPresenter != null)
            {
                // Does nothing until a template supplies the presenter.
                // InitializeHeaderPresenterPart copies the Header in at that point.
                _elementHeaderPresenter.Content = Header;
            }
        }

        // Gets or sets the object used as the header of the C1ProgressIndicator.
        // 
        // The object used as the header. The default is null.
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        #endregion Header

        #region HeaderTemplate

        // Identifies the HeaderTemplate dependency property.
        // 
        // The identifier for the HeaderTemplate property.
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(
                "HeaderTemplate",
                typeof(DataTemplate),
                typeof(C1ProgressIndicator),
                null);

        // Gets or sets the DataTemplate used to display the content of the C1ProgressIndicator.
        // 
        // The header template. The default is a null value.
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        #endregion HeaderTemplate

        #region HeaderFontFamily

        // Identifies the HeaderFontFamily dependency property.
        // 
        // The identifier for the HeaderFontFamily property.
        public static readonly DependencyProperty HeaderFontFamilyProperty =
            DependencyProperty.Register(
                "HeaderFontFamily",
                typeof(FontFamily),
                typeof(C1ProgressIndicator),
                new PropertyMetadata(
                    new FontFamily("Portable User Interface")
                ));

        // Gets or sets the font family used to display text.
        // 
        // The font family.
        public FontFamily HeaderFontFamily
        {
            get { return (FontFamily)GetValue(HeaderFontFamilyProperty); }
            set { SetValue(HeaderFontFamilyProperty, value); }
        }

        #endregion HeaderFontFamily

        #region HeaderFontSize

        // Identifies the HeaderFontSize dependency property.
        // 
        // The identifier for the HeaderFontSize property.
        public static readonly DependencyProperty HeaderFontSizeProperty =
            DependencyProperty.Register(
                "HeaderFontSize",
                typeof(double),
                typeof(C1ProgressIndicator),
                new PropertyMetadata(11.0
                ));

        // Gets or sets the size of the text.
        // 
        // The size of the font.
        public double HeaderFontSize
        {
            get { return (double)GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }

        #endregion HeaderFontSize

        #region HeaderFontStretch

        // Identifies the HeaderFontStretch dependency property.
        // 
        // The identifier for the HeaderFontStretch property.
        public static readonly DependencyProperty HeaderFontStretchProperty =
            DependencyProperty.Register(
                "HeaderFontStretch",
                typeof(FontStretch),
                typeof(C1ProgressIndicator),
                null);

        // Gets or sets the degree to which a font is condensed or expanded on the screen.
        // 
        // The degree to which the font is condensed (Condensed) or expanded (Expanded) on the screen. The default is Normal.
        public FontStretch HeaderFontStretch
        {
            get { return (FontStretch)GetValue(HeaderFontStretchProperty); }
            set { SetValue(HeaderFontStretchProperty, value); }
        }

        #endregion HeaderFontStretch

        #region HeaderFontStyle

        // Identifies the HeaderFontStyle dependency property.
        // 
        // The identifier for the HeaderFontStyle property.
        public static readonly DependencyProperty HeaderFontStyleProperty =
            DependencyProperty.Register(
                "HeaderFontStyle",
                typeof(FontStyle),
                typeof(C1ProgressIndicator),
                null);

        // Gets or sets the normal, oblique, or italic style of the displayed text.
        // 
        // The normal, oblique, or italic style applied to the ContentControl. The default is Normal.
        public FontStyle HeaderFontStyle
        {
            get { return (FontStyle)GetValue(HeaderFontStyleProperty); }
            set { SetValue(HeaderFontStyleProperty, value); }
        }

        #endregion HeaderFontStyle

        #region HeaderFontWeight

        // Identifies the HeaderFontWeight dependency property.
        // 
        // The identifier for the HeaderFontWeight property.
        public static readonly DependencyProperty HeaderFontWeightProperty =
            DependencyProperty.Register(
                "HeaderFontWeight",
                typeof(FontWeight),
                typeof(C1ProgressIndicator),
                null);

        // Gets or sets the weight, measured in terms of the thickness of the strokes that compose the character.
        // 
        // The weight or thickness of the stroke that composes the characters. The default value is Normal.
        public FontWeight HeaderFontWeight
        {
            get { return (FontWeight)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }

        #endregion HeaderFontWeight

        #region HeaderPadding

        // Identifies the HeaderPadding dependency property.
        // 
        // The identifier for the HeaderPadding property.
        public static readonly DependencyProperty HeaderPaddingProperty =
            DependencyProperty.Register(
                "HeaderPadding",
                typeof(Thickness),
                typeof(C1ProgressIndicator),
                null);

        // Gets or sets the distance between the border and its child object.
        // 
        // The dimensions of the space between the border and its child
        // as a Thickness value. Thickness is a structure that stores dimension
        // values using pixel measures.
        public Thickness HeaderPadding
        {
            get { return (Thickness)GetValue(HeaderPaddingProperty); }
            set { SetValue(HeaderPaddingProperty, value); }
        }

        #endregion HeaderPadding

        #region HorizontalHeaderAlignment

        // Identifies the HorizontalHeaderAlignment dependency property.
        // 
        // The identifier for the HorizontalHeaderAlignment property.
        public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
            DependencyProperty.Register(
                "HorizontalHeaderAlignment",
                typeof(HorizontalAlignment),
                typeof(C1ProgressIndicator),
                new PropertyMetadata(HorizontalAlignment.Center));

        // Gets or sets the horizontal alignment of the header.
        // 
        // The horizontal position of the header. The default value is Center.
        public HorizontalAlignment HorizontalHeaderAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty); }
            set { SetValue(HorizontalHeaderAlignmentProperty, value); }
        }

        #endregion HorizontalHeaderAlignment

        #region VerticalHeaderAlignment

        // Identifies the VerticalHeaderAlignment dependency property.
        // 
        // The identifier for the VerticalHeaderAlignment property.
        public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
            DependencyProperty.Register(
                "VerticalHeaderAlignment",
                typeof(VerticalAlignment),
                typeof(C1ProgressIndicator),
                new PropertyMetadata(VerticalAlignment.Center));

        // Gets or sets a value that represents the vertical alignment of the header.
        // 
        // The vertical position of the header. The default value is Center.
        public VerticalAlignment VerticalHeaderAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty); }
            set { SetValue(VerticalHeaderAlignmentProperty, value); }
        }

        #endregion VerticalHeaderAlignment


        #region HeaderBackground

        // Identifies the HeaderBackground dependency property.
        // 
        // The identifier for the HeaderBackground property.
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register(
                "HeaderBackground",
                typeof(Brush),
                typeof(C1ProgressIndicator),
                null);

        // Gets or sets the brush that provides the background of the header text element.
        // 
        // A brush that provides the background of the element.
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        #endregion HeaderBackground

        #region HeaderForeground

        // Identifies the HeaderForeground dependency property.
        // 
        // The identifier for the HeaderForeground property.
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register(
                "HeaderForeground",
                typeof(Brush),
                typeof(C1ProgressIndicator),
                null);


        // Gets or sets a brush that describes the foreground of the header.
        // 
        // A brush that describes the foreground of the header content.
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        #endregion HeaderForeground

        #endregion Instance members

        #region Overrides

        // Applies the Template
        protected override void OnApplyTemplate()
        {
            // Initialize before apply template.
            OnBeforeApplyTemplate();
            string errors = string.Empty;
            base.OnApplyTemplate();
            // The loaded flag is set before the parts are checked, and is cleared again below if
            // any part reported an error.
            _isLoaded = true;

            #region Get child/resource parts

            // All parts are requested as optional (required is false), so a template that lacks
            // them still applies and the features depending on them stay inactive.
            _elementLayoutRoot = GetTemplateChild<Panel>(LayoutRootElementName, false, ref errors);
            _elementHeaderPresenter = GetTemplateChild<ContentPresenter>(HeaderPresenterElementName, false, ref errors);
            if (_elementHeaderPresenter != null)
            {
                InitializeHeaderPresenterPart();
            }

            // The storyboard is first looked up as a template child. OnAfterApplyTemplate may
            // replace it with the LayoutRoot resource of the same name.
            _elementProgressAnimation = GetTemplateChild<Storyboard>(ProgressAnimationElementName, false, ref errors);
            #endregion Get child/resource parts

            #region Verify that Template may be applied

            // A non-empty errors string means at least one part failed verification. Design mode
            // tolerates this, while at run time a set template causes a throw.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;

                // It's fine to not apply template when no Style has been set.
                if (Template == null)
                    return;

                // Otherwise, verify that Template may be applied.
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ProgressIndicator.\nDetails: {0}", errors));
            }
            else
            {
                // Initialize after apply template.
                this.OnAfterApplyTemplate();
            }

            #endregion Verify that Template may be applied
        }

        #region Local methods

        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Fetches the part by name, records any problem in errors, and returns null when the
            // part is absent or of a different type.
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Reads the named entry from the root's own resource dictionary and verifies it the
            // same way as a template part.
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// A shorthand for the most common resource type in this control's template.
        /// </summary>
        static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion Local methods


        #endregion Overrides
    }
}
