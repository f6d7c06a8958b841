namespace C1.Xaml.Gauge
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using Windows.ApplicationModel;
    using Windows.Foundation;
    using Windows.UI;
    using Windows.UI.Core;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Automation.Peers;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Markup;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;

    [TemplatePart(Name = FaceBorderElementName, Type = typeof(Border))]
    [TemplatePart(Name = RootElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = CoverBorderElementName, Type = typeof(Border))]
    [TemplatePart(Name = PointerElementName, Type = typeof(C1GaugePointer))]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplatePart(Name = DecoratorsLayerElementName, Type = typeof(Canvas))]
    [ContentProperty(Name = "Decorators")]
    public abstract class C1Gauge : Control
    {
        /// <summary>
        /// The name of the root element.
        /// </summary>
        internal const string RootElementName = "Root";

        /// <summary>
        /// The name of the face border element.
        /// </summary>
        internal const string FaceBorderElementName = "FaceBorder";

        /// <summary>
        /// The name of the decorators layer.
        /// </summary>
        internal const string DecoratorsLayerElementName = "DecoratorsLayer";

        /// <summary>
        /// The name of the cover border element.
        /// </summary>
        internal const string CoverBorderElementName = "CoverBorder";

        /// <summary>
        /// The name of the pointer element.
        /// </summary>
        internal const string PointerElementName = "Pointer";

        private AutomationPeer _peer;

        /// <summary>
        /// Counter of template applied.
        /// </summary>
        private int _templateApplied;

        private GaugeDrawingContext _context;

        /// <summary>
        /// Show if a requested template part is found in the visual tree.
        /// </summary>
        internal bool _isLoaded;

        /// <summary>
        /// Root element.
        /// </summary>
        internal FrameworkElement _elementRoot;

        /// <summary>
        /// Face border element.
        /// </summary>
        internal Border _elementFaceBorder;

        /// <summary>
        /// Decorators layer.
        /// </summary>
        internal Canvas _elementDecoratorsLayer;

        /// <summary>
        /// Cover border element.
        /// </summary>
        internal Border _elementCoverBorder;

        /// <summary>
        /// Pointer element.
        /// </summary>
        internal C1GaugePointer _elementPointer;

        internal C1GaugePointer Pointer
        {
            get
            {
                return _elementPointer;
            }
        }

        public C1GaugeDecoratorCollection Decorators { get; private set; }

        #region Public calc

        /// <summary>
        /// Gets or sets percentage of current gauge value.
        /// </summary>
        public double Percentage
        {
            get
            {
                if (double.IsNaN(Value))
                {
                    return double.NaN;
                }
                else
                {
                    // An empty range would divide by zero, so it is reported as full (1) instead.
                    if (this.Maximum == this.Minimum)
                    {
                        return 1;
                    }
                    else
                    {
                        // This is not clamped. For example, Minimum 0, Maximum 100 and Value 150
                        // give 1.5, and Value -50 gives -0.5.
                        return (this.Value - Minimum) / (this.Maximum - this.Minimum);
                    }
                }
            }
            set
            {
                // The setter clamps its input to [0, 1] before converting. For example, 1.5
                // becomes 1, which is Maximum. With Minimum 0 and Maximum 100, 0.25 becomes 25. So
                // values set through Percentage always fall inside the range.
                double alpha = (value < 0) ? 0 : (value > 1) ? 1 : value;
                this.Value = (Maximum - this.Minimum) * alpha + this.Minimum;
            }
        }

        public abstract Size DefaultSize { get; }

        /// <summary>
        /// Gets the default position for decorator on
        /// current gauge. Set the initial entry relative to the gauge rail.
        /// </summary>
        protected internal abstract double DefaultDecoratorLocation { get; }

        /// <summary>
        /// Gets the logical size of the rail.
        /// </summary>
        protected internal abstract C1GaugeDimension LogicalBounds { get; }

        /// <summary>
        /// Resets the drawing context's layout and then repositions the pointer. Minimum, Maximum,
        /// the scale settings, the mark templates and the text style all come through here.
        /// </summary>
        protected void OnLayoutChanged()
        {
            this.Context.OnLayoutChanged();
            UpdatePointer();
        }

        /// <summary>
        /// Maps a value into the logical range [0, 1]. Values at or below Minimum clamp to 0, and
        /// values at or above Maximum clamp to 1, so the division below never sees a value outside
        /// the range. On the logarithmic scale, alpha 0.5 with base 10 gives log10(1 + 9 * 0.5),
        /// which is log10(5.5) or about 0.74. This stretches the low end of the range.
        /// </summary>
        protected internal virtual double ValueToLogical(double value)
        {
            if (value <= this.Minimum)
            {
                return 0;
            }

            if (value >= this.Maximum)
            {
                return 1;
            }

            double alpha = (value - this.Minimum) / (this.Maximum - this.Minimum);
            double location;
            if (this.IsLogarithmic == false)
            {
                location = alpha;
            }
            else
            {
                // A base of 1 or less would make the logarithm undefined or negative, so the whole
                // range collapses to the start of the rail.
                if (LogarithmicBase <= 1)
                {
                    return 0;
                }

                // The argument 1 + (base - 1) * alpha runs from 1 to base, so the result stays
                // between 0 and 1 for alpha in that range.
                location = Math.Log(1 + (LogarithmicBase - 1) * alpha, LogarithmicBase);
            }

            return location;
        }

        /// <summary>
        /// This is the inverse of ValueToLogical and must stay in step with it. For example, with
        /// base 10, alpha 0.74 gives (10^0.74 - 1) / 9, which is about 0.5. With Minimum 0 and
        /// Maximum 100, that is a value of about 50. Input at or below 0 returns Minimum, and input
        /// at or above 1 returns Maximum.
        /// </summary>
        protected internal double LogicalToValue(double alpha)
        {
            if (alpha <= 0)
            {
                return this.Minimum;
            }

            if (alpha >= 1)
            {
                return this.Maximum;
            }

            double location;
            if (this.IsLogarithmic == false)
            {
                location = alpha;
            }
            else
            {
                // This mirrors the guard in ValueToLogical. With a base of 1 or less, every
                // logical position maps to Minimum.
                if (LogarithmicBase <= 1)
                {
                    return this.Minimum;
                }

                location = (Math.Pow(LogarithmicBase, alpha) - 1) / (LogarithmicBase - 1);
            }

            double value = this.Minimum + (this.Maximum - this.Minimum) * location;
            return value;
        }

        /// <summary>
        /// Apply alignment to value which depict the location on gauge.
        /// </summary>
        /// <param name="fe">The element to align.</param>
        /// <param name="alignment">The alignment to apply.</param>
        /// <param name="alignmentOffset">Alignment offset to apply.</param>
        /// <param name="value">The value.</param>
        /// <remarks>For internal use only.</remarks>
        protected internal abstract void ApplyAlignment(FrameworkElement fe, C1GaugeAlignment alignment, double alignmentOffset, double value);

        #endregion Public calc

        /// <summary>
        /// Hepler object used for drawing.
        /// </summary>
        protected internal GaugeDrawingContext Context
        {
            // The context is created on first use and given a back-reference to this gauge, so
            // every caller shares one instance.
            get
            {
                if (_context == null)
                {
                    _context = new GaugeDrawingContext();
                    _context.Gauge = this;
                }

                return _context;
            }
        }

        /// <summary>
        /// Returns class-specific AutomationPeer implementations
        /// for the automation infrastructure.
        /// </summary>
        /// <returns>
        /// The class-specific subclass of AutomationPeer.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is created once and cached. If the factory returns null, the base peer is
            // used, and creation is tried again on the next call.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1Gauge));
            }

            if (_peer == null)
            {
                return base.OnCreateAutomationPeer();
            }

            return _peer;
        }


        private void SetCustomDefaultValues()
        {
            this.Decorators = new C1GaugeDecoratorCollection(this);
            // The design size serves as the fallback for infinite measure and arrange sizes in
            // ToSafeSize.
            this.Context.DesignSize = this.DefaultSize;
        }

        /// <summary>
        /// Runs only after all template parts were found. It calls the cover and face handlers with
        /// null so that the current Cover and Face, or empty placeholders, are placed into the
        /// newly found borders. Before the template exists those handlers have nowhere to put them.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            this.OnCoverChanged(null);
            this.OnFaceChanged(null);

            // The drawing context is reset only when the template is applied a second or later
            // time. The first application keeps the state that was set up in the constructor.
            if (_templateApplied > 0)
            {
                this.Context.Reset();
            }

            _templateApplied++;
        }

        /// <summary>
        /// Each template change loads a new instance of the content and assigns it to Face, and
        /// that assignment drives OnFaceChanged. The template's root must be a FrameworkElement, or
        /// the cast throws. A null template clears Face.
        /// </summary>
        private void OnFaceTemplateChanged(DataTemplate oldValue)
        {
            if (this.FaceTemplate != null)
            {
                Face = (FrameworkElement)FaceTemplate.LoadContent();
            }
            else
            {
                Face = null;
            }
        }

        /// <summary>
        /// When Face is null, an empty Grid stands in, so the border never keeps the previous face.
        /// The element is detached from any former parent first, because a XAML element can have
        /// only one parent. If the template has not been applied yet, nothing happens here, and
        /// OnAfterApplyTemplate attaches the face later.
        /// </summary>
        private void OnFaceChanged(FrameworkElement oldValue)
        {
            FrameworkElement face = (this.Face != null) ? this.Face : new Grid();
            if (this._elementFaceBorder != null)
            {
                face.RemoveFromParent();
                this._elementFaceBorder.Child = face;
            }
        }

        /// <summary>
        /// Works the same way as the face template, but sets Cover.
        /// </summary>
        private void OnCoverTemplateChanged(DataTemplate oldValue)
        {
            if (this.CoverTemplate != null)
            {
                Cover = (FrameworkElement)CoverTemplate.LoadContent();
            }
            else
            {
                Cover = null;
            }
        }

        /// <summary>
        /// Works the same way as OnFaceChanged, but for the cover border.
        /// </summary>
        private void OnCoverChanged(FrameworkElement oldValue)
        {
            FrameworkElement cover = this.Cover != null ? this.Cover : new Grid();
            if (this._elementCoverBorder != null)
            {
                cover.RemoveFromParent();
                this._elementCoverBorder.Child = cover;
            }
        }

        private void OnDecoratorsChanged(ObservableCollection<C1GaugeDecorator> oldValue)
        {
            OnLayoutChanged();
        }

        #region Value

        /// <summary>
        /// Gets or sets value assigned to the gauge.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(C1Gauge), new PropertyMetadata(0d, OnValuePropertyChanged));

        public event EventHandler<PropertyChangedEventArgs<double>> ValueChanged;

        /// <summary>
        /// Handles the property changed event for <see cref="ValueProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            double oldVal = (double)e.OldValue;
            c1GaugeBase.OnValueChanged(oldVal);

            // OnValueChanged runs before the event is raised. The event fires only while
            // _throwValueChanged is true, and the constructor sets it to true.
            if (c1GaugeBase.ValueChanged != null && c1GaugeBase._throwValueChanged)
            {
                c1GaugeBase.ValueChanged(c1GaugeBase, new PropertyChangedEventArgs<double>()
                {
                    OldValue = (double)e.OldValue,
                    NewValue = (double)e.NewValue,
                });
            }
        }

        /// <summary>
        /// Called when the Value property has been changed.
        /// </summary>
        /// <param name="oldValue">The old Value property value.</param>
        private void OnValueChanged(double oldValue)
        {
            // At run time the pointer update is queued on the dispatcher at low priority, so it
            // runs after this call returns. ValueChanged handlers therefore run before the pointer
            // moves. In the designer the update runs at once.
            if (!DesignMode.DesignModeEnabled)
            {
                this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, UpdatePointer);
            }
            else
            {
                UpdatePointer();
            }
        }

        #endregion Value


        #region Minimum

        /// <summary>
        /// Gets or sets the value of minimum point that can be reached.
        /// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Minimum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(C1Gauge), new PropertyMetadata(0d, OnMinimumPropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="MinimumProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            double oldVal = (double)e.OldValue;
            c1GaugeBase.OnMinimumChanged(oldVal);
        }

        /// <summary>
        /// Called when the Minimum property has been changed.
        /// </summary>
        /// <param name="oldValue">The old Minimum property value.</param>
        private void OnMinimumChanged(double oldValue)
        {
            OnLayoutChanged();
        }

        #endregion Minimum

        #region Maximum

        /// <summary>
        /// Gets or sets the value of maximum point that can be reached.
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Maximum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(C1Gauge), new PropertyMetadata(100d, OnMaximumPropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="MaximumProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            double oldVal = (double)e.OldValue;
            c1GaugeBase.OnMaximumChanged(oldVal);
        }

        /// <summary>
        /// Called when the Maximum property has been changed.
        /// </summary>
        /// <param name="oldValue">The old Maximum property value.</param>
        private void OnMaximumChanged(double oldValue)
        {
            OnLayoutChanged();
        }

        #endregion Maximum
        
        #region FaceTemplate

        /// <summary>
        /// Gets or sets the view used for the face.
        /// </summary>
        public DataTemplate FaceTemplate
        {
            get { return (DataTemplate)GetValue(FaceTemplateProperty); }
            set { SetValue(FaceTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FaceTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FaceTemplateProperty =
            DependencyProperty.Register("FaceTemplate", typeof(DataTemplate), typeof(C1Gauge), new PropertyMetadata(null, OnFaceTemplatePropertyChanged));

        public event EventHandler<PropertyChangedEventArgs<DataTemplate>> FaceTemplateChanged;

        /// <summary>
        /// Handles the property changed event for <see cref="FaceTemplateProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnFaceTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            DataTemplate oldVal = (DataTemplate)e.OldValue;
            c1GaugeBase.OnFaceTemplateChanged(oldVal);

            // OnFaceTemplateChanged has already replaced Face by the time this event is raised.
            if (c1GaugeBase.FaceTemplateChanged != null && c1GaugeBase._throwFaceTemplateChanged)
            {
                c1GaugeBase.FaceTemplateChanged(c1GaugeBase, new PropertyChangedEventArgs<DataTemplate>()
                {
                    OldValue = (DataTemplate)e.OldValue,
                    NewValue = (DataTemplate)e.NewValue,
                });
            }
        }

        #endregion FaceTemplate

        #region Face

        /// <summary>
        /// Gets or sets the face for the <see cref="C1Gauge"/>.
        /// </summary>
        public FrameworkElement Face
        {
            get { return (FrameworkElement)GetValue(FaceProperty); }
            set { SetValue(FaceProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Face"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FaceProperty =
            DependencyProperty.Register("Face", typeof(FrameworkElement), typeof(C1Gauge), new PropertyMetadata(null, OnFacePropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="FaceProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnFacePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            FrameworkElement oldVal = (FrameworkElement)e.OldValue;
            c1GaugeBase.OnFaceChanged(oldVal);
        }

        #endregion Face

        #region FaceVisibility

        /// <summary>
        /// Gets or sets a value indicating whether to display the Face element
        /// of the <see cref="C1Gauge"/>.
        /// </summary>
        public Visibility FaceVisibility
        {
            get { return (Visibility)GetValue(FaceVisibilityProperty); }
            set { SetValue(FaceVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FaceVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FaceVisibilityProperty =
            DependencyProperty.Register("FaceVisibility", typeof(Visibility), typeof(C1Gauge), new PropertyMetadata(Visibility.Visible));

        #endregion FaceVisibility

        #region CoverTemplate

        /// <summary>
        /// Gets or sets the view used for the cover.
        /// </summary>
        public DataTemplate CoverTemplate
        {
            get { return (DataTemplate)GetValue(CoverTemplateProperty); }
            set { SetValue(CoverTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CoverTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CoverTemplateProperty =
            DependencyProperty.Register("CoverTemplate", typeof(DataTemplate), typeof(C1Gauge), new PropertyMetadata(null, OnCoverTemplatePropertyChanged));

        public event EventHandler<PropertyChangedEventArgs<DataTemplate>> CoverTemplateChanged;

        /// <summary>
        /// Handles the property changed event for <see cref="CoverTemplateProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnCoverTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            DataTemplate oldVal = (DataTemplate)e.OldValue;
            c1GaugeBase.OnCoverTemplateChanged(oldVal);

            // OnCoverTemplateChanged has already replaced Cover by the time this event is raised.
            if (c1GaugeBase.CoverTemplateChanged != null && c1GaugeBase._throwCoverTemplateChanged)
            {
                c1GaugeBase.CoverTemplateChanged(c1GaugeBase, new PropertyChangedEventArgs<DataTemplate>()
                {
                    OldValue = (DataTemplate)e.OldValue,
                    NewValue = (DataTemplate)e.NewValue,
                });
            }
        }

        #endregion CoverTemplate

        #region Cover

        /// <summary>
        /// Gets or sets the cover for the <see cref="C1Gauge"/>.
        /// </summary>
        public FrameworkElement Cover
        {
            get { return (FrameworkElement)GetValue(CoverProperty); }
            set { SetValue(CoverProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Cover"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CoverProperty =
            DependencyProperty.Register("Cover", typeof(FrameworkElement), typeof(C1Gauge), new PropertyMetadata(null, OnCoverPropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="CoverProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnCoverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            FrameworkElement oldVal = (FrameworkElement)e.OldValue;
            c1GaugeBase.OnCoverChanged(oldVal);
        }

        #endregion Cover

        #region CoverVisibility

        /// <summary>
        /// Gets or sets a value indicating whether to display the Cover element
        /// of the <see cref="C1Gauge"/>.
        /// </summary>
        public Visibility CoverVisibility
        {
            get { return (Visibility)GetValue(CoverVisibilityProperty); }
            set { SetValue(CoverVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CoverVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CoverVisibilityProperty =
            DependencyProperty.Register("CoverVisibility", typeof(Visibility), typeof(C1Gauge), new PropertyMetadata(Visibility.Visible));

        #endregion CoverVisibility

        #region DecoratorsVisibility

        /// <summary>
        /// Gets or sets a value indicating whether to display the elements
        /// of <see cref="C1Gauge.Decorators"/> collection.
        /// </summary>
        public Visibility DecoratorsVisibility
        {
            get { return (Visibility)GetValue(DecoratorsVisibilityProperty); }
            set { SetValue(DecoratorsVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DecoratorsVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DecoratorsVisibilityProperty =
            DependencyProperty.Register("DecoratorsVisibility", typeof(Visibility), typeof(C1Gauge), new PropertyMetadata(Visibility.Visible));

        #endregion DecoratorsVisibility

        #region AutoDetectMarkTemplates

        /// <summary>
        /// Gets or sets a value indicating whether
        /// <see cref="C1Gauge"/> should apply
        /// the default templates to its elements.
        /// </summary>
        public bool AutoDetectMarkTemplates
        {
            get { return (bool)GetValue(AutoDetectMarkTemplatesProperty); }
            set { SetValue(AutoDetectMarkTemplatesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="AutoDetectMarkTemplates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoDetectMarkTemplatesProperty =
            DependencyProperty.Register("AutoDetectMarkTemplates", typeof(bool), typeof(C1Gauge), new PropertyMetadata(true, OnAutoDetectMarkTemplatesPropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="AutoDetectMarkTemplatesProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnAutoDetectMarkTemplatesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            bool oldVal = (bool)e.OldValue;
            c1GaugeBase.OnAutoDetectMarkTemplatesChanged(oldVal);
        }

        /// <summary>
        /// Called when the AutoDetectMarkTemplates property has been changed.
        /// </summary>
        /// <param name="oldValue">The old AutoDetectMarkTemplates property value.</param>
        private void OnAutoDetectMarkTemplatesChanged(bool oldValue)
        {
            OnLayoutChanged();
        }

        #endregion AutoDetectMarkTemplates

        #region DefaultBigMarkTemplate

        /// <summary>
        /// Gets or sets the template to be as default for big decorator.
        /// </summary>
        public DataTemplate DefaultBigMarkTemplate
        {
            get { return (DataTemplate)GetValue(DefaultBigMarkTemplateProperty); }
            set { SetValue(DefaultBigMarkTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DefaultBigMarkTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultBigMarkTemplateProperty =
            DependencyProperty.Register("DefaultBigMarkTemplate", typeof(DataTemplate), typeof(C1Gauge), new PropertyMetadata(null, OnDefaultBigMarkTemplatePropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="DefaultBigMarkTemplateProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnDefaultBigMarkTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            DataTemplate oldVal = (DataTemplate)e.OldValue;
            c1GaugeBase.OnDefaultBigMarkTemplateChanged(oldVal);
        }

        /// <summary>
        /// Called when the DefaultBigMarkTemplate property has been changed.
        /// </summary>
        /// <param name="oldValue">The old DefaultBigMarkTemplate property value.</param>
        private void OnDefaultBigMarkTemplateChanged(DataTemplate oldValue)
        {
            OnLayoutChanged();
        }

        #endregion DefaultBigMarkTemplate

        #region DefaultMiddleMarkTemplate

        /// <summary>
        /// Gets or sets the template to be as default for medium decorator.
        /// </summary>
        public DataTemplate DefaultMiddleMarkTemplate
        {
            get { return (DataTemplate)GetValue(DefaultMiddleMarkTemplateProperty); }
            set { SetValue(DefaultMiddleMarkTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DefaultMiddleMarkTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultMiddleMarkTemplateProperty =
            DependencyProperty.Register("DefaultMiddleMarkTemplate", typeof(DataTemplate), typeof(C1Gauge), new PropertyMetadata(null, OnDefaultMiddleMarkTemplatePropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="DefaultMiddleMarkTemplateProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnDefaultMiddleMarkTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            DataTemplate oldVal = (DataTemplate)e.OldValue;
            c1GaugeBase.OnDefaultMiddleMarkTemplateChanged(oldVal);
        }

        /// <summary>
        /// Called when the DefaultMiddleMarkTemplate property has been changed.
        /// </summary>
        /// <param name="oldValue">The old DefaultMiddleMarkTemplate property value.</param>
        private void OnDefaultMiddleMarkTemplateChanged(DataTemplate oldValue)
        {
            OnLayoutChanged();
        }

        #endregion DefaultMiddleMarkTemplate

        #region DefaultSmallMarkTemplate

        /// <summary>
        /// Gets or sets the template to be as default for small decorator.
        /// </summary>
        public DataTemplate DefaultSmallMarkTemplate
        {
            get { return (DataTemplate)GetValue(DefaultSmallMarkTemplateProperty); }
            set { SetValue(DefaultSmallMarkTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DefaultSmallMarkTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultSmallMarkTemplateProperty =
            DependencyProperty.Register("DefaultSmallMarkTemplate", typeof(DataTemplate), typeof(C1Gauge), new PropertyMetadata(null, OnDefaultSmallMarkTemplatePropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="DefaultSmallMarkTemplateProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnDefaultSmallMarkTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            DataTemplate oldVal = (DataTemplate)e.OldValue;
            c1GaugeBase.OnDefaultSmallMarkTemplateChanged(oldVal);
        }

        /// <summary>
        /// Called when the DefaultSmallMarkTemplate property has been changed.
        /// </summary>
        /// <param name="oldValue">The old DefaultSmallMarkTemplate property value.</param>
        private void OnDefaultSmallMarkTemplateChanged(DataTemplate oldValue)
        {
            OnLayoutChanged();
        }

        #endregion DefaultSmallMarkTemplate

        #region DefaultTextStyle

        /// <summary>
        /// Gets or sets the default text style. Style is used by
        /// default for
        /// pointer text
        /// and all decorators.
        /// </summary>
        public Style DefaultTextStyle
        {
            get { return (Style)GetValue(DefaultTextStyleProperty); }
            set { SetValue(DefaultTextStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DefaultTextStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultTextStyleProperty =
            DependencyProperty.Register("DefaultTextStyle", typeof(Style), typeof(C1Gauge), new PropertyMetadata(null, OnDefaultTextStylePropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="DefaultTextStyleProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnDefaultTextStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            Style oldVal = (Style)e.OldValue;
            c1GaugeBase.OnDefaultTextStyleChanged(oldVal);
        }

        /// <summary>
        /// Called when the DefaultTextStyle property has been changed.
        /// </summary>
        /// <param name="oldValue">The old DefaultTextStyle property value.</param>
        private void OnDefaultTextStyleChanged(Style oldValue)
        {
            OnLayoutChanged();
        }

        #endregion DefaultTextStyle

        #region IsLogarithmic

        /// <summary>
        /// Gets or sets a value indicating whether the current gauge
        /// uses logarithmic transform. <see cref="LogarithmicBase"/> represents
        /// the base of logarithm.
        /// </summary>
        public bool IsLogarithmic
        {
            get { return (bool)GetValue(IsLogarithmicProperty); }
            set { SetValue(IsLogarithmicProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsLogarithmic"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsLogarithmicProperty =
            DependencyProperty.Register("IsLogarithmic", typeof(bool), typeof(C1Gauge), new PropertyMetadata(false, OnIsLogarithmicPropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="IsLogarithmicProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnIsLogarithmicPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            bool oldVal = (bool)e.OldValue;
            c1GaugeBase.OnIsLogarithmicChanged(oldVal);
        }

        /// <summary>
        /// Called when the IsLogarithmic property has been changed.
        /// </summary>
        /// <param name="oldValue">The old IsLogarithmic property value.</param>
        private void OnIsLogarithmicChanged(bool oldValue)
        {
            OnLayoutChanged();
        }

        #endregion IsLogarithmic

        #region LogarithmicBase

        /// <summary>
        /// Gets or sets a value determining the base of the logarithm.
        /// </summary>
        public int LogarithmicBase
        {
            get { return (int)GetValue(LogarithmicBaseProperty); }
            set { SetValue(LogarithmicBaseProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="LogarithmicBase"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LogarithmicBaseProperty =
            DependencyProperty.Register("LogarithmicBase", typeof(int), typeof(C1Gauge), new PropertyMetadata(10, OnLogarithmicBasePropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="LogarithmicBaseProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnLogarithmicBasePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            int oldVal = (int)e.OldValue;
            c1GaugeBase.OnLogarithmicBaseChanged(oldVal);
        }

        /// <summary>
        /// Called when the LogarithmicBase property has been changed.
        /// </summary>
        /// <param name="oldValue">The old LogarithmicBase property value.</param>
        private void OnLogarithmicBaseChanged(int oldValue)
        {
            OnLayoutChanged();
        }

        #endregion LogarithmicBase

        #region PointerStyle

        /// <summary>
        /// Gets or sets the the style for the pointer.
        /// </summary>
        public Style PointerStyle
        {
            get { return (Style)GetValue(PointerStyleProperty); }
            set { SetValue(PointerStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PointerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerStyleProperty =
            DependencyProperty.Register("PointerStyle", typeof(Style), typeof(C1Gauge), new PropertyMetadata(null));

        #endregion PointerStyle

        #region PointerLength

        /// <summary>
        /// Gets or sets the the relative length of the pointer. 
        /// </summary>
        public double PointerLength
        {
            get { return (double)GetValue(PointerLengthProperty); }
            set { SetValue(PointerLengthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PointerLength"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerLengthProperty =
            DependencyProperty.Register("PointerLength", typeof(double), typeof(C1Gauge), new PropertyMetadata(0.48));

        #endregion PointerLength

        #region PointerWidth

        /// <summary>
        /// Gets or sets the the relative width of the pointer. 
        /// </summary>
        public double PointerWidth
        {
            get { return (double)GetValue(PointerWidthProperty); }
            set { SetValue(PointerWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PointerWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerWidthProperty =
            DependencyProperty.Register("PointerWidth", typeof(double), typeof(C1Gauge), new PropertyMetadata(0.03));

        #endregion PointerWidth

        #region PointerOffset

        /// <summary>
        /// Gets or sets the pointer relative aligment against 
        /// base location.
        /// </summary>
        public double PointerOffset
        {
            get { return (double)GetValue(PointerOffsetProperty); }
            set { SetValue(PointerOffsetProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PointerOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerOffsetProperty =
            DependencyProperty.Register("PointerOffset", typeof(double), typeof(C1Gauge), new PropertyMetadata(-0.1));

        #endregion PointerOffset

        #region PointerVisibility

        /// <summary>
        /// Gets or sets a value indicating whether to display the
        /// <see cref="C1Gauge"/>'s pointer element.
        /// </summary>
        public Visibility PointerVisibility
        {
            get { return (Visibility)GetValue(PointerVisibilityProperty); }
            set { SetValue(PointerVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PointerVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerVisibilityProperty =
            DependencyProperty.Register("PointerVisibility", typeof(Visibility), typeof(C1Gauge), new PropertyMetadata(Visibility.Visible));

        #endregion PointerVisibility

        #region PointerFill

        /// <summary>
        /// Gets or sets the pointer fill.
        /// </summary>
        public Brush PointerFill
        {
            get { return (Brush)GetValue(PointerFillProperty); }
            set { SetValue(PointerFillProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PointerFill"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerFillProperty =
            DependencyProperty.Register("PointerFill", typeof(Brush), typeof(C1Gauge), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        #endregion PointerFill

        #region PointerStroke

        /// <summary>
        /// Gets or sets the brush to be used when fill the lines of the pointer.
        /// </summary>
        public Brush PointerStroke
        {
            get { return (Brush)GetValue(PointerStrokeProperty); }
            set { SetValue(PointerStrokeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PointerStroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerStrokeProperty =
            DependencyProperty.Register("PointerStroke", typeof(Brush), typeof(C1Gauge), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        #endregion PointerStroke

        #region PointerStrokeThickness

        /// <summary>
        /// Gets or sets the stroke thickness of the pointer.
        /// </summary>
        public double PointerStrokeThickness
        {
            get { return (double)GetValue(PointerStrokeThicknessProperty); }
            set { SetValue(PointerStrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PointerStrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerStrokeThicknessProperty =
            DependencyProperty.Register("PointerStrokeThickness", typeof(double), typeof(C1Gauge), new PropertyMetadata(1d));

        #endregion PointerStrokeThickness

        #region IsMouseOver

        /// <summary>
        /// Gets a value indicating whether the mouse pointer is over the <see cref="C1Gauge"/>
        /// control.
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsMouseOver"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1Gauge), new PropertyMetadata(null, OnIsMouseOverPropertyChanged));

        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        /// <summary>
        /// Handles the property changed event for <see cref="IsMouseOverProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The event is raised before the visual state changes, so handlers see the old visual
            // state. The event fires only while _throwIsMouseOverChanged is true.
            C1Gauge c1GaugeBase = d as C1Gauge;

            if (c1GaugeBase.IsMouseOverChanged != null && c1GaugeBase._throwIsMouseOverChanged)
            {
                c1GaugeBase.IsMouseOverChanged(c1GaugeBase, new PropertyChangedEventArgs<bool>()
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue,
                });
            }

            c1GaugeBase.ChangeVisualStateCommon(true);
        }

        #endregion IsMouseOver

        #region ForceMouseOver

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1Gauge"/>
        /// control  should force mouse over visual state.
        /// </summary>
        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ForceMouseOver"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1Gauge), new PropertyMetadata(null, OnForceMouseOverPropertyChanged));

        /// <summary>
        /// Handles the property changed event for <see cref="ForceMouseOverProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Gauge c1GaugeBase = d as C1Gauge;
            // Any change to ForceMouseOver re-evaluates the common visual states, because it can
            // keep the MouseOver state even when IsMouseOver is false.
            c1GaugeBase.ChangeVisualStateCommon(true);
        }

        #endregion ForceMouseOver
        

        #region IsDefault

        /// <summary>
        /// Identifies the IsDefault attached property.
        /// </summary>
        public static readonly DependencyProperty IsDefaultProperty =
            DependencyProperty.RegisterAttached("IsDefault", typeof(bool), typeof(C1Gauge), new PropertyMetadata(null, OnIsDefaultPropertyChanged));

        /// <summary>
        /// Gets a value indicating whether the specified UI element is placed in Default state group.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>true if element is placed in Default state group, otherwise false.</returns>
        public static bool GetIsDefault(DependencyObject element)
        {
            // A null element throws instead of returning a default.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(IsDefaultProperty);
        }

        /// <summary>
        /// Sets a value indicating whether the specified UI element is placed in Default state group.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetIsDefault(DependencyObject element, bool value)
        {
            // A null element throws instead of being ignored.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(IsDefaultProperty, value);
        }

        /// <summary>
        /// Handles the property changed event for <see cref="IsDefaultProperty"/>.
        /// </summary>
        /// <param name="d">The dependency object for which the property was changed.</param>
        /// <param name="e">Event arguments for the property change event.</param>
        private static void OnIsDefaultPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Private properties

        /// <summary>
        /// These flags gate the public change events. The constructor sets all of them to true.
        /// </summary>
        private bool _throwValueChanged;
        private bool _throwFaceTemplateChanged;
        private bool _throwCoverTemplateChanged;
        private bool _throwIsMouseOverChanged;

        #endregion Private properties

        /// <summary>
        /// An infinite available size is replaced by the design size, so the control always reports
        /// a finite desired size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            base.MeasureOverride(availableSize);
            return ToSafeSize(availableSize);
        }

        /// <summary>
        /// Each infinite dimension falls back separately to the design size. For example, (300,
        /// infinity) with a design size of 200 by 200 becomes (300, 200). Finite values, including
        /// zero, pass through unchanged.
        /// </summary>
        private Size ToSafeSize(Size size)
        {
            double width = size.Width;
            if (double.IsPositiveInfinity(width))
            {
                width = Context.DesignSize.Width;
            }

            double height = size.Height;
            if (double.IsPositiveInfinity(height))
            {
                height = Context.DesignSize.Height;
            }

            return new Size(width, height);
        }

        /// <summary>
        /// Returns an empty size until Decorators and the root and decorator layer parts exist.
        /// That covers the time before the constructor finishes and before the template is applied.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.Decorators == null || this._elementDecoratorsLayer == null || this._elementRoot == null)
            {
                return new Size();
            }

            Size actualSize = this.ToSafeSize(finalSize);
            base.ArrangeOverride(actualSize);
            // The pointer is repositioned only when the arranged size actually changes. Repeated
            // arrange passes at the same size do no extra work.
            if (Context.ActualSize != actualSize)
            {
                Context.ActualSize = actualSize;
                this.UpdatePointer();
            }

            return finalSize;
        }

        /// <summary>
        /// Does nothing until the root part exists. A NaN value switches the gauge to off mode
        /// instead of positioning the pointer. Otherwise the pointer is made visible again on every
        /// update and placed at the logical location of Value.
        /// </summary>
        private void UpdatePointer()
        {
            if (Context == null || this._elementRoot == null)
            {
                return;
            }

            if (double.IsNaN(Percentage))
            {
                this.GoToOffMode();
                return;
            }

            if (this.Pointer != null)
            {
                this.Pointer.Visibility = Visibility.Visible;
                SetPointer(ValueToLogical(this.Value));
            }
        }

        protected abstract void GoToOffMode();

        public abstract Transform GetTransform(double value, double yAxisLocation, bool rotate);

        public abstract Geometry GetGeometry(double startValue, double endValue, double yAxisStartLocation, double yAxisEndLocation,
            double relativeStartWidth, double relativeEndWidth);

        internal abstract void SetPointer(double value);

        public abstract double OffsetToThickness(double offset, C1GaugeAxis axis);

        /// <summary>
        /// Converts an element's axis location, size and alignment into an aligned logical
        /// location. Both the size and the alignment offset are divided by OffsetToThickness(1, Y),
        /// which turns pixel amounts into logical units along the Y axis. For example, if
        /// OffsetToThickness(1, Y) is 200, an element of size 20 gives delta 0.1, and an alignment
        /// offset of 10 gives alphaDelta 0.05. With a location of 0.5, In then returns 0.5, Center
        /// returns 0.55 and Out returns 0.6.
        /// </summary>
        internal double GetAlignedOffset(double logicalLocation, double objectSize, C1GaugeAlignment Alignment, double alignmentOffset)
        {
            // Well, we have the location of our element on our axis, the size of our element and 
            // the alignment specification for our element.
            // 
            // I am going to define the logical offset as a double that holds the offset to the left[x]/top[y] edge of our element.
            // It can be calculated using the logical location, element size and alignment.
            // e.g. [x]. 
            //    logical offset = (logical location) - (element size) / 2.0
            //    if alignment.IsIn, return logical offset
            //    if alignment.IsCenter, return logical offset + (element size) / 2.0
            //    if alignment.IsOut, return logical offset + (element size)
            //    
            //    Then, I will convert logical offset to physical offset using current context setting.
            //    What we need is the physical offset with the alignment offset.
            // 
            double delta = objectSize / this.OffsetToThickness(1, C1GaugeAxis.Y);
            // The alignment offset is converted with the same divisor as the size, so both are
            // expressed in the same logical units.
            double alphaDelta = alignmentOffset / this.OffsetToThickness(1, C1GaugeAxis.Y);
            switch (Alignment)
            {
                case C1GaugeAlignment.In:
                    return logicalLocation - delta / 2.0 + alphaDelta;
                case C1GaugeAlignment.Center:
                    return logicalLocation + alphaDelta;
                case C1GaugeAlignment.Out:
                    return logicalLocation + delta / 2.0 + alphaDelta;
            }

            // This line is reached only for an alignment value that matches none of the three
            // cases above, and it ignores both the size and the offset.
            return logicalLocation;
        }

        /// <summary>
        /// The calls below run in order, and the last state set wins. When enabled, MouseOver is
        /// entered first, and Normal replaces it unless the mouse is over the control or
        /// ForceMouseOver is set. When disabled, only Disabled is entered.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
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

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Gauge"/> class.
        /// </summary>
        public C1Gauge()
        {
            _throwValueChanged = true;
            _throwFaceTemplateChanged = true;
            _throwCoverTemplateChanged = true;
            _throwIsMouseOverChanged = true;

            DefaultStyleKey = typeof(C1Gauge);
            
            // Disabling clears IsMouseOver, and that clearing triggers its own state change
            // through OnIsMouseOverPropertyChanged. The call after it then settles the final state
            // for both enabling and disabling.
            IsEnabledChanged += delegate(object s, DependencyPropertyChangedEventArgs a)
            {
                if (!IsEnabled)
                {
                    IsMouseOver = false;
                }

                ChangeVisualStateCommon(true);
            };

            // This creates Decorators and the drawing context. DefaultSize is read here, during
            // the base constructor, so derived overrides must not depend on fields that a derived
            // constructor sets.
            this.SetCustomDefaultValues();            
        }

        /// <summary>
        /// Records a missing or wrongly typed part in errors. It returns null when the child is
        /// absent or is not of type T.
        /// </summary>
        private T GetTemplateChild<T>(String childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Looks up a resource on the given root element, records a missing or wrongly typed
        /// resource in errors, and returns null in that case.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, String resourceName, bool required, ref string errors) where T : class
        {
            object child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, String resourceName, bool required, ref string errors)
        {
            Storyboard child = GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
            return child;            
        }


        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just
        /// before a UI element displays in an application.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Missing or mistyped template parts are collected in errors rather than thrown one at
            // a time, so a single exception lists all of them.
            string errors = string.Empty;
            base.OnApplyTemplate();
            // The flag is set before the lookups and cleared again if any part is missing. After
            // this method it is true only when every required part was found.
            this._isLoaded = true;

            this._elementRoot = this.GetTemplateChild<FrameworkElement>(RootElementName, true, ref errors);
            this._elementFaceBorder = this.GetTemplateChild<Border>(FaceBorderElementName, true, ref errors);
            this._elementDecoratorsLayer = this.GetTemplateChild<Canvas>(DecoratorsLayerElementName, true, ref errors);
            this._elementCoverBorder = this.GetTemplateChild<Border>(CoverBorderElementName, true, ref errors);
            this._elementPointer = this.GetTemplateChild<C1GaugePointer>(PointerElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                this._isLoaded = false;
                // A control with no template at all fails quietly and leaves the element fields
                // null. The methods that read those fields check for null.
                if (this.Template == null)
                {
                    return;
                }

                // In the designer, a template with missing parts is tolerated so that editing does
                // not stop. At run time it throws.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Gauge.\nDetails: {0}", errors));
                }
            }
            else
            {
                // The visual state is set without transitions, so the first state after the
                // template loads appears at once instead of animating.
                this.ChangeVisualStateCommon(false);
                this.OnAfterApplyTemplate();
            }
        }
    }
}
