/*
 * A templated control that draws one line through a Shape named Line in its template. Stroke,
 * StrokeThickness and StrokeDashArray are dependency properties. A change to the dash array raises
 * StrokeDashArrayChanged, which the control handles itself by copying the pattern onto the
 * template shape. OnApplyTemplate finds the shape and applies the current dash array. If the part
 * check reports errors, it throws, unless there is no template or the designer is active.
 */
namespace C1.Silverlight
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Windows.Media.Animation;
    using System.Globalization;

    /// <summary>
    /// Lines for connectings parents and its childs in <see cref="C1TreeView"/> control.
    /// </summary>
    [TemplatePart(Name = LineElementName, Type = typeof(Shape))]

    public class C1TreeViewLine : Control
    {
        #region [Variables]

        // element line
        internal const string LineElementName = "Line";
        /// <summary>
        /// Set to true when a template is applied, and reset to false if the template checks report
        /// errors.
        /// </summary>
        internal bool _isLoaded = false;
        /// <summary>
        /// The template Shape. It stays null until OnApplyTemplate finds it, or when the template
        /// lacks it.
        /// </summary>
        internal Shape _elementLine;

        #endregion

        #region [Line]

        /// <summary>
        /// Raised from the dependency property callback with the old and new collections.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<DoubleCollection>> StrokeDashArrayChanged;

        /// <summary>
        /// Specifies custom default property values.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // The control subscribes to its own event, so dash array changes reach the template
            // shape whenever raising is enabled.
            this.StrokeDashArrayChanged += new EventHandler<PropertyChangedEventArgs<DoubleCollection>>(C1TreeViewLine_StrokeDashArrayChanged);
        }

        private void C1TreeViewLine_StrokeDashArrayChanged(object sender, PropertyChangedEventArgs<DoubleCollection> e)
        {
            C1TreeViewLine line = sender as C1TreeViewLine;

            // The sender is the line that raised the event, which is the same instance that
            // subscribed in SetCustomDefaultValues.
            line.SetLineDashArray();
        }

        private void InitializeLinePart()
        {
            SetLineDashArray();
        }

        /// <summary>
        /// Does nothing before the template shape exists; OnApplyTemplate calls it again once the
        /// shape is found. A null StrokeDashArray produces an empty collection, which gives a solid
        /// line. Otherwise the values are copied into a fresh collection that the shape receives.
        /// </summary>
        private void SetLineDashArray()
        {
            if (_elementLine != null)
            {
                DoubleCollection dashArray = new DoubleCollection();

                if (this.StrokeDashArray != null)
                {
                    // copy array to a new one, so we can check new and old values
                    foreach (var value in StrokeDashArray)
                    {
                        double v = (double)value;

                        dashArray.Add(v);
                    }
                }

                ((Shape)_elementLine).StrokeDashArray = dashArray;
            }
        }

        #region [DependencyProperty] - Stroke

        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property.
        /// </summary>

        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke",
            typeof(Brush), typeof(C1TreeViewLine), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Gets or sets a brush that describes the line's stroke.
        /// </summary>
        /// <remarks>
        /// <para>Type <see cref="Brush"/>, default value is <b>SolidColorBrush(Colors.Black)</b>.</para>
        /// </remarks>
        /// <seealso cref="Brush"/>
        /// <seealso cref="SolidColorBrush"/>
        /// <seealso cref="Colors"/>
        public Brush Stroke
        {
            get
            {
                return (Brush)GetValue(StrokeProperty);
            }

            set
            {
                SetValue(StrokeProperty, value);
            }
        }

        #endregion

        #region [DependencyProperty] - StrokeThickness

        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness",
            typeof(double), typeof(C1TreeViewLine), new PropertyMetadata((double)1));

        public double StrokeThickness
        {
            get
            {
                return (double)GetValue(StrokeThicknessProperty);
            }

            set
            {
                SetValue(StrokeThicknessProperty, value);
            }
        }


        #endregion

        #region [DependencyProperty] - StrokeDashArray

        public static readonly DependencyProperty StrokeDashArrayProperty = DependencyProperty.Register("StrokeDashArray",
            typeof(DoubleCollection), typeof(C1TreeViewLine), new PropertyMetadata((Object)null, OnStrokeDashArrayPropertyChanged));

        public DoubleCollection StrokeDashArray
        {
            get
            {
                return (DoubleCollection)GetValue(StrokeDashArrayProperty);
            }

            set
            {
                SetValue(StrokeDashArrayProperty, value);
            }
        }

        /// <summary>
        /// While false, changes to StrokeDashArray raise no event. The field starts true and is
        /// only read in this class.
        /// </summary>
        private bool _throwStrokeDashArrayChanged = true;
        private static void OnStrokeDashArrayPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeViewLine pr = d as C1TreeViewLine;

            // Raises only when a handler is attached and raising is enabled. The constructor's own
            // subscription means a handler is normally present.
            if ((pr.StrokeDashArrayChanged != null) && (pr._throwStrokeDashArrayChanged))
            {
                pr.StrokeDashArrayChanged(pr, new PropertyChangedEventArgs<DoubleCollection>()
                {
                    OldValue = (DoubleCollection)e.OldValue,
                    NewValue = (DoubleCollection)e.NewValue
                });
            }
        }
        #endregion
        #endregion

        #region [Template]

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        public C1TreeViewLine()
        {
            this.DefaultStyleKey = typeof(C1TreeViewLine);

            this.SetCustomDefaultValues();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Gathers messages from the template part checks. Non-empty text after the lookup
            // marks the template as unusable.
            string errors = string.Empty;

            base.OnApplyTemplate();

            this._isLoaded = true;

            // The Line part is requested as required, and any message from the check is appended
            // to errors. The result is null when the part is absent or is not a Shape.
            _elementLine = this.GetTemplateChild<Shape>(LineElementName, true, ref errors);

            if (_elementLine != null)
            {
                InitializeLinePart();
            }

            if (!string.IsNullOrEmpty(errors))
            {
                this._isLoaded = false;
                // With no template at all, the failure is silent and the control stays marked as
                // not loaded.
                if (this.Template == null)
                    return;

                // Outside the designer, a template with errors throws InvalidOperationException,
                // with the gathered messages in the text.
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TreeViewLine.\nDetails: {0}", errors));
            }
        }

        /// <summary>
        /// Looks up a named template part and lets the shared helper record any problem in errors.
        /// It returns the part cast to T, or null when it is absent or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject element = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
            return (element as T);
        }

        /// <summary>
        /// Same pattern for an entry in a root element's Resources dictionary, keyed by
        /// resourceName.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Storyboard form of the resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
