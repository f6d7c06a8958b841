/*
 * Draws a single tree connector line by hosting a Shape template part named Line and copying the
 * StrokeDashArray value onto it. The constructor subscribes the control to its own
 * StrokeDashArrayChanged event, so each change of the dependency property flows through
 * OnStrokeDashArrayPropertyChanged, the event and InitializeLinePart to the Shape. Before a
 * template is applied the Shape reference is null and the copy is skipped. OnApplyTemplate then
 * looks up the part and performs the copy once, so it does not matter whether the property is set
 * before or after the template is applied. Template errors make OnApplyTemplate throw unless there
 * is no template yet or the control is in design mode.
 */
using System;
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml
{
    /// <summary>
    /// Represent a control that draws a line.
    /// </summary>
    [TemplatePart(Name = LineElementName, Type = typeof(Shape))]
    public class C1TreeViewLine : Control
    {
        /// <summary>
        /// Identifies the C1TreeViewLine.Data dependency property.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(
                nameof(Data),
                typeof(Geometry),
                typeof(C1TreeViewLine),
                new PropertyMetadata(null)
                );

        /// <summary>
        /// Set true at the start of OnApplyTemplate and back to false when the template check
        /// reports any error, so it stays true only after a template was applied without errors.
        /// </summary>
        internal bool _isLoaded;

        /// <summary>
        /// The Shape found under LineElementName in the current template. It is null before
        /// OnApplyTemplate runs, or when the part is absent or not a Shape, and in that case dash
        /// updates are skipped.
        /// </summary>
        internal Shape _elementLine;
        internal const string LineElementName = "Line";

        /// <summary>
        /// Gets or sets the geometry.
        /// </summary>
        public Geometry Data
        {
            get { return (Geometry)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        #region Line properties

        /// <summary>
        /// Identifies the C1TreeViewLine.Stroke dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register(
                nameof(Stroke),
                typeof(Brush),
                typeof(C1TreeViewLine),
                new PropertyMetadata(new SolidColorBrush(Windows.UI.Colors.Black))
                );

        /// <summary>
        /// Identifies the C1TreeViewLine.StrokeThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register(
                nameof(StrokeThickness),
                typeof(double),
                typeof(C1TreeViewLine),
                new PropertyMetadata(1d)
                );

        /// <summary>
        /// Identifies the C1TreeViewLine.StrokeDashArray dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeDashArrayProperty =
            DependencyProperty.Register(
                nameof(StrokeDashArray),
                typeof(DoubleCollection),
                typeof(C1TreeViewLine),
                new PropertyMetadata((DoubleCollection)null, OnStrokeDashArrayPropertyChanged)
                );

        /// <summary>
        /// Turns off tab focus and hit testing, so the line never takes keyboard focus or pointer
        /// input. It also wires the control to its own dash-array event so that later changes reach
        /// the template Shape.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            base.IsTabStop = false;
            base.IsHitTestVisible = false;
            this.StrokeDashArrayChanged += new EventHandler<PropertyChangedEventArgs<DoubleCollection>>(C1TreeViewLine_StrokeDashArrayChanged);
        }

        private void C1TreeViewLine_StrokeDashArrayChanged(object sender, PropertyChangedEventArgs<DoubleCollection> e)
        {
            (sender as C1TreeViewLine).InitializeLinePart();
        }

        /// <summary>
        /// Copies the current StrokeDashArray to the template Shape. It is called both from the
        /// change event and from OnApplyTemplate, and it does nothing before the template exists
        /// because the null check skips it.
        /// </summary>
        private void InitializeLinePart()
        {
            if (this._elementLine != null)
            {
                this._elementLine.StrokeDashArray = this.StrokeDashArray;
            }
        }

        /// <summary>
        /// Gets or sets a brush that describes the color of the border.
        /// </summary>
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the collection of border lengths for dash stroke.
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); }
            set { SetValue(StrokeDashArrayProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the StrokeDashArray property has changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<DoubleCollection>> StrokeDashArrayChanged;

        /// <summary>
        /// Raises StrokeDashArrayChanged with the old and new collections, but only when a handler
        /// is attached and _throwStrokeDashArrayChanged is true. Since the constructor attaches
        /// one, the template Shape is updated on each change while the flag stays set.
        /// </summary>
        private static void OnStrokeDashArrayPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as C1TreeViewLine;
            if (control.StrokeDashArrayChanged != null && control._throwStrokeDashArrayChanged)
            {
                control.StrokeDashArrayChanged(control, new PropertyChangedEventArgs<DoubleCollection>()
                {
                    OldValue = (DoubleCollection)e.OldValue,
                    NewValue = (DoubleCollection)e.NewValue
                });
            }
        }
        /// <summary>
        /// Gate for raising StrokeDashArrayChanged; while it is false, dash-array changes are
        /// neither announced nor copied to the template Shape.
        /// </summary>
        private bool _throwStrokeDashArrayChanged = true;

        #endregion
        /// <summary>
        /// Initializes a new instance of the C1TreeViewLine class.
        /// </summary>
        public C1TreeViewLine()
        {
            base.DefaultStyleKey = typeof(C1TreeViewLine);
            SetCustomDefaultValues();
        }

        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;

            // Passed as required, so VerifyTemplateChild may record a problem in errors; a child
            // of the wrong type comes back as null from the as cast.
            _elementLine = GetTemplateChild<Shape>(LineElementName, true, ref errors);
            if (this._elementLine != null)
            {
                this.InitializeLinePart();
            }

            // for error reporting 
            if (!string.IsNullOrEmpty(errors))
            {
                // Any reported error marks the control as not loaded before the code decides
                // whether to throw.
                _isLoaded = false;
                if (this.Template == null) return; // don't complain if no template yet
                // In design mode the error is not thrown; otherwise an InvalidOperationException
                // carries the accumulated error text.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                      "Template cannot be applied to C1TreeViewLine.\nDetails: {0}", errors));
                }
            }
        }

        #region helpers - used to get child elements of template

        /// <summary>
        /// Looks up a named template element and returns it as T, or null when it is absent or of
        /// another type. The errors string is passed by reference so several lookups can add to one
        /// report.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Performs the same check for an entry in root's resource dictionary instead of the
        /// template tree; the Storyboard overload below only fixes T.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var res = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, res, required, ref errors);
            return res as T;
        }

        private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
    }
}
