using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace C1.WPF
{
    /// <summary>
    /// The template must contain a Shape named "Line"; without it OnApplyTemplate throws outside
    /// design mode.
    /// </summary>
    [TemplatePart(Name = "Line", Type = typeof(Shape))]
    public class C1TreeViewLine : Control
    {
        #region Custom Fileds and Properties

        /// <summary>
        /// Data is stored but never read here; the template may bind to it to give the line its
        /// geometry.
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(Geometry), typeof(C1TreeViewLine), new PropertyMetadata(null));

        #region Colors and Dimensions

        //Control Parts
        internal bool _isLoaded = false;
        /// <summary>
        /// Null until the template is applied, so every use of it checks for null first.
        /// </summary>
        internal Shape _elementLine;

        internal const string LineElementName = "Line";

        public Geometry Data
        {
            get { return (Geometry)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        #endregion Dimensions

        #endregion Custom Fileds and Properties

        #region ** ctor

        /// <summary>
        /// Static initializer for the <see cref="C1TreeViewLine"/> class. 
        /// </summary>
        static C1TreeViewLine()
        {
            // Makes the control pick up its default style keyed on this type, which is where the
            // "Line" part comes from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeViewLine), new FrameworkPropertyMetadata(typeof(C1TreeViewLine)));
            IsTabStopProperty.OverrideMetadata(typeof(C1TreeViewLine), new FrameworkPropertyMetadata(false));
            // The line is decoration only: it never takes focus or tab stops and never intercepts
            // clicks meant for the nodes under it.
            IsHitTestVisibleProperty.OverrideMetadata(typeof(C1TreeViewLine), new FrameworkPropertyMetadata(false));
            FocusableProperty.OverrideMetadata(typeof(C1TreeViewLine), new FrameworkPropertyMetadata(false));
        }

        private void SetCustomDefaultValues()
        {
            // The control subscribes to its own event so a new dash array reaches the template
            // shape even after the template is applied.
            StrokeDashArrayChanged += new EventHandler<PropertyChangedEventArgs<DoubleCollection>>(C1TreeViewLine_StrokeDashArrayChanged);
        }

        void C1TreeViewLine_StrokeDashArrayChanged(object sender, PropertyChangedEventArgs<DoubleCollection> e)
        {
            // The handler is only attached to this instance's own event, so the sender is always a
            // C1TreeViewLine.
            C1TreeViewLine line = sender as C1TreeViewLine;

            line.InitializeLinePart();
        }

        /// <summary>
        /// Copies the dash pattern onto the template shape; does nothing until OnApplyTemplate has
        /// found the part.
        /// </summary>
        private void InitializeLinePart()
        {
            if (_elementLine != null)
            {
                _elementLine.StrokeDashArray = StrokeDashArray;
            }
        }

        #endregion ** ctor

        #region ** properties

        #region ** public

        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            "Stroke", typeof(Brush), typeof(C1TreeViewLine), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Gets or sets the line color.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification="C#-specific pattern.")]
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            "StrokeThickness", typeof(double), typeof(C1TreeViewLine), new PropertyMetadata((double)1));

        /// <summary>
        /// Gets or sets the Stroke width.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="Must match WPF.")]
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="StrokeDashArray"/> dependency property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification="C#-specific pattern.")]
        public static readonly DependencyProperty StrokeDashArrayProperty = DependencyProperty.Register(
            "StrokeDashArray", typeof(DoubleCollection), typeof(C1TreeViewLine), new PropertyMetadata(null, OnStrokeDashArrayPropertyChanged));

        /// <summary>
        /// Gets or sets the array of Doubles that describe the pattern of dashes (repeated) in the output. The dashes themselves will use the current Stroke and StrokeThickness
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="Must match WPF.")]
        public DoubleCollection StrokeDashArray
        {
            get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); }
            set { SetValue(StrokeDashArrayProperty, value); }
        }

        /// <summary>
        /// Raised when the <see cref="StrokeDashArray"/> property has changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<DoubleCollection>> StrokeDashArrayChanged;
        /// <summary>
        /// Raises StrokeDashArrayChanged only while _throwStrokeDashArrayChanged is set, which
        /// nothing shown ever clears.
        /// </summary>
        private static void OnStrokeDashArrayPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TreeViewLine;
            Debug.Assert(c != null);
            if (c.StrokeDashArrayChanged != null && c._throwStrokeDashArrayChanged)
            {
                c.StrokeDashArrayChanged(c, new PropertyChangedEventArgs<DoubleCollection>
                {
                    OldValue = (DoubleCollection)e.OldValue,
                    NewValue = (DoubleCollection)e.NewValue,
                });
            }
        }
        /// <summary>
        /// Setting this to false mutes StrokeDashArrayChanged, which also stops the dash array
        /// reaching the template shape.
        /// </summary>
        private bool _throwStrokeDashArrayChanged = true;

        #endregion ** public

        #endregion ** properties

        #region ** methods

        #region ** public

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeViewLine"/> class.
        /// </summary>
        public C1TreeViewLine()
        {
            SetCustomDefaultValues();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application 
        /// code or internal processes (such as a rebuilding layout pass) call 
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate()"/>. 
        /// In simplest terms, this means the method is called just before a UI 
        /// element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Collects messages for every missing or mistyped template part so one exception can
            // report them all.
            string errors = string.Empty;

            base.OnApplyTemplate();
            // Set before the parts are checked and cleared again if any required part failed.
            _isLoaded = true;

            _elementLine = GetTemplateChild<Shape>(LineElementName, true, ref errors);
            if (_elementLine != null)
                InitializeLinePart();

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                // With no template there is nothing to report, and in the designer a bad template
                // must not throw, so the error is only raised at run time.
                if (Template != null)
                {
                    if (!PlatformIndependent.IsInDesignMode(this))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TreeViewLine." + "\n" + "Details: {0}", errors));
                    }
                }
            }
        }

        /// <summary>
        /// Gets a child template part.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            // Appends to errors when a required part is missing or has the wrong type; the return
            // is null in either case.
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Gets a template resource and throws an informative exception if the resource is required
        /// but missing, or when it is found but has an invalid type.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Looks only in root's own resource dictionary, not up the tree, so inherited
            // resources count as missing.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Gets a template resource of type <see cref="T:System.Windows.Media.Animation.Storyboard"/>.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion ** public

        #endregion ** methods
    }
}
