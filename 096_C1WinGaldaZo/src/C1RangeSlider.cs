/*
 * Implements a two-thumb range slider that keeps LowerValue and UpperValue inside
 * Minimum..Maximum, paints a bar, an optional selected area and two thumbs, and edits the values
 * through mouse drags, clicks on the track and arrow keys. Every paint first recomputes the
 * layout: DrawSlider sizes the working area, then CalculateThumbsRects and CreateThumbsShapes turn
 * the current values into thumb rectangles and paths. Those rectangles stay in fields that the
 * mouse handlers use for hit testing and for turning pointer positions back into values. Colors,
 * corner radius and thumb padding come from the nested style collections, which fall back to the
 * active IVsrRangeSlider renderer when a value is unset; the VisualStyle property and ThemeChanged
 * swap that renderer. Orientation, IsDirectionReversed and RightToLeft are combined through
 * CheckDirectionReversed, and the layout, hit-testing and value-conversion code branches on
 * orientation and on that effective direction.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System;
using C1.Util.Win;
using C1.Util.Licensing;
using C1.Win.GaldaZo.Localization;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents a Windows range slider control supporting additional visual styles.
    /// </summary>
    [C1Description("C1RangeSlider", "A Windows range slider control supporting additional visual styles.")]
    [ToolboxBitmap(typeof(C1RangeSlider), "C1RangeSlider.png")]
    [DefaultEvent("ValueChanged")]
    [LicenseProvider()]
    [Designer(typeof(Design.C1RangeSliderDesigner))]
    public class C1RangeSlider
        : Control, IC1ThemeControl, IC1ThemeControlEx2
    {
        #region Fields (Main)

        /// <summary>
        /// Thickness of the track bar across its length, in pixels; CalculateBarRect centres a bar
        /// of this thickness across the working area.
        /// </summary>
        private const int _barSize = 2;
        /// <summary>
        /// Default extent of a thumb along the track, in pixels, used by the first layout pass for
        /// thumbs without a custom path; across the track a default thumb fills the whole working
        /// area.
        /// </summary>
        private const int _thumbSize = 10;

        /// <summary>
        /// The value fields start at the full default range 0..100, so a new control shows both
        /// thumbs at the two ends of the track.
        /// </summary>
        private double _upperValue = 100;
        private double _lowerValue = 0;

        private double _minimum = 0;
        private double _maximum = 100;

        /// <summary>
        /// SmallChange is the step for arrow keys and LargeChange the step for clicks on the track
        /// outside the thumbs; the setters keep 0 &lt;= SmallChange &lt;= LargeChange &lt;= Maximum
        /// - Minimum as of the moment they run.
        /// </summary>
        private double _smallChange = 0.1;
        private double _largeChange = 5;

        private Orientation _orientation = Orientation.Horizontal;
        private bool _isDirectionReversed = false;

        /// <summary>
        /// Optional thumb outlines supplied by the caller. While one is null, that thumb is drawn
        /// from a rectangle path of the default size, rounded when ThumbStyle.CornerRadius is above
        /// zero, rebuilt on each paint.
        /// </summary>
        private GraphicsPath _lowerThumbPath = null;
        private GraphicsPath _upperThumbPath = null;

        #endregion

        #region Constructor

        /// <summary>
        /// C1RangeSlider constructor.
        /// </summary>
        public C1RangeSlider()
            : base()
        {
            // Runs before any other setup, passing the control type and this instance to
            // ProviderInfo.Validate.
            ProviderInfo.Validate(typeof(C1RangeSlider), this);

            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer lets OnPaint draw
            // everything into a buffer in one pass; ResizeRedraw repaints on every resize, which
            // matters because the whole layout is derived from the client size; Selectable lets
            // the control take focus for keyboard editing.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Opaque is cleared so the background is painted beneath the slider, which
            // SupportsTransparentBackColor needs.
            this.SetStyle(ControlStyles.Opaque, false);

            // The style collection is created before the renderer is looked up, so Styles is
            // non-null when the constructor returns; the drawing code and the renderer calls that
            // follow read colors, radius and padding through it.
            _rangeSliderStyle = new RangeSliderStyleCollection(this);

            // The renderer is requested for the System style although the _visualStyle field
            // starts as Custom; VisualStyle and VisualStyleBaseStyle are tracked separately from
            // here on.
            _visualStyleRenderer = (IVsrRangeSlider)VisualStyleDescriptor.GetRenderer(this.GetType(), C1.Win.GaldaZo.VisualStyle.System, null);
            // Watches VisualStyle for an ambient value; the Reset and ShouldSerialize methods for
            // VisualStyle and VisualStyleBaseStyle consult it before doing anything.
            _ambientVisualStyleMonitor = new AmbientPropertyMonitor(this, "VisualStyle");

            // Same guard as in the VisualStyle setter: the renderer writes its style settings into
            // the control only while no theme is in use.
            if (!_useThemes)
            {
                _visualStyleRenderer.SetRangeSliderStyle(this);
            }

            // Routed through the setters so the same clamping rules apply as for later
            // assignments; SmallChange is set while LargeChange still holds its initial 5, so 0.1
            // passes unchanged.
            SmallChange = 0.1;
            LargeChange = 5;

            ScrollBehavior = RangeSliderScrollBehavior.Thumb;
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and
        /// its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only
        /// unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Only managed references are released here: the renderer reference is dropped, and
            // the ambient monitor, which the constructor created, is disposed before its field is
            // cleared.
            if (disposing)
            {
                _visualStyleRenderer = null;
                if (_ambientVisualStyleMonitor != null)
                {
                    _ambientVisualStyleMonitor.Dispose();
                }
                _ambientVisualStyleMonitor = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public methods

        #region Data

        #region LowerValue / UpperValue

        /// <summary>
        /// Gets or sets the current lower magnitude of the range control.
        /// </summary>
        [DefaultValue(0)]
        [C1Category("Data")]
        [C1Description("C1RangeSlider.LowerValue", "Gets or sets the current lower magnitude of the range control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public double LowerValue
        {
            get { return _lowerValue; }
            set
            {
                double prev = _lowerValue;
                // Clamps into [Minimum, UpperValue], so the lower thumb can never pass the upper
                // one. Example: Minimum 0 and UpperValue 80; assigning 95 stores 80 and assigning
                // -3 stores 0.
                _lowerValue = Math.Min(Math.Max(_minimum, value), this._upperValue);

                // Events and the repaint happen only when the stored value really changed, so
                // assigning a value that clamps to the current one raises nothing.
                // LowerValueChanged is raised before the shared ValueChanged, and both run before
                // Invalidate.
                if (prev != _lowerValue)
                {
                    this.OnLowerValueChanged(EventArgs.Empty);
                    this.OnValueChanged(EventArgs.Empty);
                    Invalidate();
                }

            }
        }
        /// <summary>
        /// Gets or sets the current upper magnitude of the range control.
        /// </summary>
        [DefaultValue(100)]
        [C1Category("Data")]
        [C1Description("C1RangeSlider.UpperValue", "Gets or sets the current upper magnitude of the range control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public double UpperValue
        {
            get { return _upperValue; }
            set
            {
                double prev = _upperValue;
                // Mirror of LowerValue: clamps into [LowerValue, Maximum]. Example: Maximum 100
                // and LowerValue 20; assigning 10 stores 20 and assigning 130 stores 100.
                _upperValue = Math.Max(Math.Min(_maximum, value), this._lowerValue);

                if (prev != _upperValue)
                {
                    // UpperValueChanged is raised before ValueChanged, so a handler of either
                    // event already reads the stored, clamped value.
                    this.OnUpperValueChanged(EventArgs.Empty);
                    this.OnValueChanged(EventArgs.Empty);
                    Invalidate();
                }

            }
        }

        #endregion

        #region Minimum / Maximum

        /// <summary>
        /// Gets or sets the minimum possible value of the range element.
        /// </summary>
        [DefaultValue(0)]
        [C1Category("Data")]
        [C1Description("C1RangeSlider.Minimum", "Gets or sets the minimum possible value of the range element.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public double Minimum
        {
            get { return _minimum; }
            set
            {
                double prev = _minimum;
                // The new minimum is capped at Maximum, so Minimum never exceeds Maximum:
                // assigning 150 while Maximum is 100 stores 100.
                _minimum = Math.Min(value, this._maximum);
                // Clamp UpperValue first. Because of this order, LowerValue's setter already sees
                // the new upper bound and is not held below the new Minimum by the old one.
                UpperValue = Math.Max(_minimum, this._upperValue);
                LowerValue = Math.Max(_minimum, this._lowerValue);

                // The repaint is needed even when neither value moved, because the same values map
                // to different thumb positions once the range changes; the value setters above
                // only repaint when a value changed.
                if (prev != _minimum)
                {
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the maximum possible value of the range element.
        /// </summary>
        [DefaultValue(100)]
        [C1Category("Data")]
        [C1Description("C1RangeSlider.Maximum", "Gets or sets the maximum possible value of the range element.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public double Maximum
        {
            get { return _maximum; }
            set
            {
                double prev = _maximum;
                // Maximum is raised to at least Minimum, so Maximum - Minimum is never negative.
                _maximum = Math.Max(value, this._minimum);
                // LowerValue is clamped before UpperValue so the upper setter, whose lower bound
                // is the current LowerValue, can come down to the new Maximum. Example: values
                // 60..80 and Maximum set to 50: LowerValue becomes 50, then UpperValue becomes 50;
                // in the other order UpperValue would stop at the old LowerValue of 60.
                LowerValue = Math.Min(_maximum, this._lowerValue);
                UpperValue = Math.Min(_maximum, this._upperValue);

                if (prev != _maximum)
                {
                    Invalidate();
                }
            }
        }

        #endregion

        #region SmallChange / LargeChange

        /// <summary>
        /// Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue
        /// properties when the lower value thumb or upper value thumb is moved a small distance.
        /// </summary>
        [DefaultValue(0.1)]
        [C1Category("Data")]
        [C1Description("C1RangeSlider.SmallChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public double SmallChange
        {
            get { return this._smallChange; }
            // Clamped into [0, LargeChange]. Because the upper bound is the current LargeChange,
            // raising both steps means setting LargeChange first: with LargeChange 5, assigning 8
            // here stores 5.
            set { this._smallChange = Math.Max(0, Math.Min(value, this._largeChange)); }
        }
        /// <summary>
        /// Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue
        /// properties when the lower value thumb or upper value thumb is moved a large distance.
        /// </summary>
        [DefaultValue(5)]
        [C1Category("Data")]
        [C1Description("C1RangeSlider.LargeChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a large distance.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public double LargeChange
        {
            get { return this._largeChange; }
            // Clamped into [SmallChange, Maximum - Minimum], with the lower bound winning when the
            // range is narrower than SmallChange: range 0..0.05 with SmallChange 0.1 stores 0.1.
            // The bound is taken when this setter runs; changing Minimum or Maximum later does not
            // re-clamp the stored step.
            set { this._largeChange = Math.Max(this._smallChange, Math.Min(value, this._maximum - this._minimum)); }
        }

        #endregion

        #endregion

        #region Appearance

        #region IsRangeBarVisible

        /// <summary>
        /// Gets or sets a value that indicates whether C1RangeSlider bar should be displayed.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.IsRangeBarVisible", "Gets or sets a value that indicates whether C1RangeSlider bar should be displayed.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public bool IsRangeBarVisible
        {
            get
            {
                return _isRangeBarVisible;
            }
            set
            {
                // Only an actual toggle requests a repaint; DrawSlider checks this flag before
                // computing and drawing the bar, while the selected area and the thumbs are drawn
                // either way.
                if (this.IsRangeBarVisible != value)
                {
                    _isRangeBarVisible = value;
                    Invalidate();
                }
            }
        }

        private bool _isRangeBarVisible = true;

        #endregion

        #region Orientation

        /// <summary>
        /// Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.
        /// </summary>
        [DefaultValue(Orientation.Horizontal)]
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public Orientation Orientation
        {
            get
            {
                return this._orientation;
            }
            set
            {
                // OrientationChanged is raised before the repaint; the next paint rebuilds every
                // thumb and bar rectangle for the new axis, and the mouse handlers switch between
                // their X and Y branches from this field.
                if (this.Orientation != value)
                {
                    this._orientation = value;
                    OnOrientationChanged(EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        #endregion

        #region IsDirectionReversed

        /// <summary>
        /// Gets or sets the direction of increasing value.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1RangeSlider.IsDirectionReversed", "Gets or sets the direction of increasing value.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public bool IsDirectionReversed
        {
            get { return this._isDirectionReversed; }
            set
            {
                // Flipping the direction only changes the mapping between values and pixels;
                // LowerValue and UpperValue keep their numbers. For horizontal sliders the
                // effective direction also depends on RightToLeft, as combined in
                // CheckDirectionReversed.
                if (this.IsDirectionReversed != value)
                {
                    this._isDirectionReversed = value;
                    OnDirectionChanged(EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        #endregion

        #region ScrollBehavior

        /// <summary>
        /// Gets or sets how thumbs will be moved when mouse click will be performed outside selected area.
        /// </summary>
        [DefaultValue(RangeSliderScrollBehavior.Thumb)]
        [C1Category("Behavior")]
        [C1Description("C1RangeSlider.ScrollBehavior", "Gets or sets how thumbs will be moved when mouse click will be performed outside selected area.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public RangeSliderScrollBehavior ScrollBehavior
        {
            get
            {
                return _scrollBehavior;
            }
            set
            {
                // While the control has focus, the focused part is reset to match the new
                // behavior: Thumb and Range start with the whole control focused, and any other
                // behavior starts on the lower thumb. Without focus nothing changes here and
                // OnGotFocus picks the part later.
                if (_scrollBehavior != value)
                {
                    _scrollBehavior = value;
                    if (this.Focused)
                    {
                        if (_scrollBehavior == RangeSliderScrollBehavior.Thumb || _scrollBehavior == RangeSliderScrollBehavior.Range)
                        {
                            _focusedPart = RangeSliderFocusedPart.Control;
                        }
                        else
                        {
                            _focusedPart = RangeSliderFocusedPart.LowerThumb;
                        }
                        Invalidate();
                    }
                }
            }
        }

        #endregion

        #region LowerThumbPath / UpperThumbPath

        /// <summary>
        /// Gets or sets custom thumb path for lower value.
        /// </summary>
        [DefaultValue(null)]
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.LowerThumbPath", "Gets or sets custom thumb path for lower value.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [Browsable(false)]
        public GraphicsPath LowerThumbPath
        {
            get
            {
                return _lowerThumbPath;
            }
            set
            {
                // Compared by reference. The path is cloned on every paint in CreateThumbsShapes,
                // so the instance assigned here is never transformed by the control, and edits
                // made to it afterwards appear on the next repaint.
                if (LowerThumbPath != value)
                {
                    // Only the size of the path's bounds drives the layout; CreateThumbsShapes
                    // moves the clone onto the thumb's layout rectangle, so the path may be
                    // defined at any location.
                    _lowerThumbPath = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets custom thumb path for upper value.
        /// </summary>
        [DefaultValue(null)]
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.UpperThumbPath", "Gets or sets custom thumb path for upper value.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [Browsable(false)]
        public GraphicsPath UpperThumbPath
        {
            get
            {
                return _upperThumbPath;
            }
            set
            {
                if (UpperThumbPath != value)
                {
                    // Same rules as LowerThumbPath: cloned at paint time and sized by its bounds.
                    // The two thumbs may have different shapes and sizes, and the layout reserves
                    // each thumb's own extent along the track.
                    _upperThumbPath = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Enabled

        /// <summary>
        /// Gets or sets a value indicating whether the control can respond to user interaction.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.Enabled", "Gets or sets a value indicating whether the control can respond to user interaction.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(true)]
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // The repaint brings in the disabled bar and thumb colors; while disabled, the
                // mouse overrides return without acting.
                if (this.Enabled != value)
                {
                    base.Enabled = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Styles

        /// <summary>
        /// Gets or sets a collection of named Style objects.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.Styles", "Gets or sets a collection of named Style objects.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RangeSliderStyleCollection Styles
        {
            get
            {
                return this._rangeSliderStyle;
            }
            set
            {
                this._rangeSliderStyle = value;
                if (this.Styles != value)
                {
                    this._rangeSliderStyle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// This method indicates whether the Styles property should be persisted.
        /// </summary>
        protected virtual bool ShouldSerializeStyles()
        {
            // Styles is persisted only under the Custom visual style and only when both the bar
            // and thumb collections exist, so values chosen while a named style is active are not
            // written out.
            return ((this._rangeSliderStyle != null) && (this._rangeSliderStyle.BarStyle != null)
                && (this._rangeSliderStyle.ThumbStyle != null) && (this.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom));
        }

        /// <summary>
        /// This method resets the Styles property.
        /// </summary>
        protected virtual void ResetStyles()
        {
            // Goes through the Styles setter with a fresh collection bound to this control; its
            // color fields are Color.Empty and its radius is zero, so the getters fall back to the
            // renderer again, and its solid-brush flags start false.
            this.Styles = new RangeSliderStyleCollection(this);
        }

        #endregion

        #region VisualStyle

        /// <summary>
        /// Gets or sets the visual style of the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set
            {
                // The _updatingVisualStyle flag turns any assignment made while a change is
                // already in progress into a no-op, and assigning the current value does nothing
                // either.
                if (!_updatingVisualStyle && (VisualStyle != value))
                {
                    try
                    {
                        _updatingVisualStyle = true;

                        // The field is stored before the renderer is touched, so anything reached
                        // from the renderer calls below already sees the new VisualStyle.
                        _visualStyle = value;

                        // Custom keeps the current renderer and calls ResetProperties on it; a
                        // named style first swaps in that style's renderer through
                        // VisualStyleBaseStyle and then calls UpdateProperties on the new one.
                        if (_visualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        {
                            if (!_useThemes)
                            {
                                _visualStyleRenderer.SetRangeSliderStyle(this);
                            }
                            _visualStyleRenderer.ResetProperties(this);
                        }
                        else
                        {
                            // Since _visualStyle already equals value here, VisualStyleBaseStyle
                            // only swaps the renderer and raises no event; the single
                            // VisualStyleChanged comes after the repaint request below.
                            VisualStyleBaseStyle = value;

                            if (!_useThemes)
                            {
                                _visualStyleRenderer.SetRangeSliderStyle(this);
                            }
                            _visualStyleRenderer.UpdateProperties(this);
                        }

                        Invalidate();
                        OnVisualStyleChanged(EventArgs.Empty);
                    }
                    finally
                    {
                        // Cleared in finally so a failing renderer call does not leave the setter
                        // locked against every later change.
                        _updatingVisualStyle = false;
                    }
                }
            }
        }

        /// <summary>
        /// This method resets the VisualStyle property to its default (ambient) value.
        /// </summary>
        protected virtual void ResetVisualStyle()
        {
            // For an ambient value there is nothing to reset. Otherwise the style returns to
            // Custom, the value ShouldSerializeVisualStyle leaves out, and the monitor is told to
            // reset its value.
            if (_ambientVisualStyleMonitor.IsValueAmbient)
            {
                return;
            }

            this.VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
            _ambientVisualStyleMonitor.ResetValue();
        }

        /// <summary>
        /// This method indicates whether the VisualStyle property value should be persisted.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            // Not persisted when the value is ambient, nor when it is Custom, the field's initial
            // value; any named style is written out.
            if (_ambientVisualStyleMonitor.IsValueAmbient)
            {
                return false;
            }
            return (this.VisualStyle != VisualStyle.Custom);
        }

        /// <summary>
        /// Key for this event's handler in the control's Events list; the add and remove accessors
        /// and OnVisualStyleChanged all use the same object.
        /// </summary>
        private static readonly object EVENT_VisualStyleChanged = new object();

        /// <summary>
        /// Raises the VisualStyleChanged event.
        /// </summary>
        /// <param name="e">
        /// An EventArgs that contains the event data.
        /// </param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            // The Events list yields the combined delegate stored under this key, or null when no
            // handler has been added, hence the null check.
            EventHandler handler = Events[EVENT_VisualStyleChanged] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the VisualStyle property has changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        public event EventHandler VisualStyleChanged
        {
            add { Events.AddHandler(EVENT_VisualStyleChanged, value); }
            remove { Events.RemoveHandler(EVENT_VisualStyleChanged, value); }
        }

        /// <summary>
        /// Gets or sets visual style, on which based control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public VisualStyle VisualStyleBaseStyle
        {
            // Reports the style of the renderer actually in use, which can differ from
            // VisualStyle: under Custom it stays at whichever renderer was selected last.
            get { return _visualStyleRenderer.VisualStyle; }
            set
            {
                // A new renderer is fetched only when the style differs. This setter does not call
                // UpdateProperties, so callers that need the renderer's values applied do that
                // afterwards, as the VisualStyle setter does.
                if (_visualStyleRenderer.VisualStyle != value)
                {
                    _visualStyleRenderer = (IVsrRangeSlider)VisualStyleDescriptor.GetRenderer(this.GetType(), value, null);
                }
                // VisualStyleChanged is raised here only when the base style differs from
                // VisualStyle, which happens when the base style is assigned directly, for
                // instance while VisualStyle is Custom.
                if (_visualStyle != value)
                {
                    OnVisualStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// This method resets the VisualStyleBaseStyle property to its default value.
        /// </summary>
        protected virtual void ResetVisualStyleBaseStyle()
        {
            // Skipped for an ambient value; otherwise the base style goes back to System, the
            // renderer chosen by the constructor.
            if (_ambientVisualStyleMonitor.IsValueAmbient)
            {
                return;
            }

            VisualStyleBaseStyle = C1.Win.GaldaZo.VisualStyle.System;
        }


        /// <summary>
        /// This method indicates whether the VisualStyleBaseStyle property value should be persisted.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyleBaseStyle()
        {
            // Persisted only when not ambient and different from System.
            if (_ambientVisualStyleMonitor.IsValueAmbient)
            {
                return false;
            }
            return (this.VisualStyleBaseStyle != VisualStyle.System);
        }

        /// <summary>
        /// Gives the nested style collections the active renderer: their getters fall back to its
        /// values and their setters ask it which properties it styles.
        /// </summary>
        internal IVsrRangeSlider VisualStyleRenderer
        {
            get
            {
                return this._visualStyleRenderer;
            }
        }



        #endregion

        #endregion

        #region Events

        #region Property Changed

        /// <summary>
        /// Fires when the LowerValue property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.LowerValueChanged", "Fires when the LowerValue property changes.")]
        public event EventHandler LowerValueChanged;
        /// <summary>
        /// Raises the LowerValueChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnLowerValueChanged(EventArgs e)
        {
            // Raised from the LowerValue setter before ValueChanged; a handler sees the new value
            // already stored, before the control requests its repaint.
            if (this.LowerValueChanged != null)
            {
                this.LowerValueChanged(this, e);
            }
        }
        /// <summary>
        /// Fires when the UpperValue property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.UpperValueChanged", "Fires when the UpperValue property changes.")]
        public event EventHandler UpperValueChanged;
        /// <summary>
        /// Raises the UpperValueChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnUpperValueChanged(EventArgs e)
        {
            // Raised from the UpperValue setter under the same rules as LowerValueChanged.
            if (this.UpperValueChanged != null)
            {
                this.UpperValueChanged(this, e);
            }
        }

        /// <summary>
        /// Fires when any of the properties: LowerValue or UpperValue changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.ValueChanged", "Fires when any of the properties: LowerValue or UpperValue changes.")]
        public event EventHandler ValueChanged;
        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // Raised once per changed value, so a Range-behavior step or a range drag that moves
            // both ends raises it twice.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, e);
            }
        }

        /// <summary>
        /// Fires when the Orientation property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.OrientationChanged", "Fires when the Orientation property changes.")]
        public event EventHandler OrientationChanged;
        /// <summary>
        /// Raises the OrientationChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnOrientationChanged(EventArgs e)
        {
            // Raised from the Orientation setter only when the value actually changes.
            if (this.OrientationChanged != null)
            {
                this.OrientationChanged(this, e);
            }
        }

        /// <summary>
        /// Fires when the IsDirectionReversed property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.DirectionChanged", "Fires when the IsDirectionReversed property changes.")]
        public event EventHandler DirectionChanged;
        /// <summary>
        /// Raises the DirectionChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnDirectionChanged(EventArgs e)
        {
            // Raised only for IsDirectionReversed changes; a RightToLeft change, which also flips
            // the horizontal direction, does not raise it.
            if (this.DirectionChanged != null)
            {
                this.DirectionChanged(this, e);
            }
        }

        #endregion

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint runs first, so Paint event handlers draw before the slider, which then
            // paints over them.
            base.OnPaint(e);
            DrawSlider(e);
        }

        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // If this runs during a drag, clearing the pressed flags ends it, because OnMouseMove
            // only moves values while a pressed flag is set. base.OnMouseLeave is skipped while
            // disabled, so MouseLeave is not raised then.
            if (this.Enabled)
            {
                base.OnMouseLeave(e);
                _isMouseLowerThumbPressed = false;
                _isMouseUpperThumbPressed = false;
                _isMouseBetweenThumbsPressed = false;
                _isMouseLowerThumbHot = false;
                _isMouseUpperThumbHot = false;
                Invalidate();
            }
        }

        /// <summary>
        /// Raises the MouseDown event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.Enabled)
            {
                base.OnMouseDown(e);
                // Only the left button starts a drag or a paging step; other buttons go no further
                // than base.OnMouseDown.
                if (e.Button == MouseButtons.Left)
                {
                    // Capturing the mouse keeps MouseMove and MouseUp coming to this control while
                    // the pointer is dragged outside it, and OnMouseMove checks Capture before
                    // moving a value. Focus is taken so the keyboard can carry on from the click.
                    this.Capture = true;
                    Focus();

                    Point location = e.Location;
                    if (this._orientation == Orientation.Horizontal)
                    {
                        // The assignments inside the conditions set the pressed flags while
                        // testing them; the lower thumb is tested first, so if both padded thumb
                        // rectangles contain the point the lower one wins. The grab offset is
                        // measured from the thumb's layout rectangle, so the grabbed point stays
                        // under the pointer while dragging.
                        if (this._isMouseLowerThumbPressed = this._lowerThumbRect.Contains(location))
                        {
                            _mouseClickThumbOffset = location.X - this._lowerThumbRectWorkingArea.X;
                            // Only the Thumb behavior moves keyboard focus to the clicked thumb;
                            // under Range the whole control stays focused and the arrow keys move
                            // both values.
                            if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
                            {
                                _focusedPart = RangeSliderFocusedPart.LowerThumb;
                            }
                            Invalidate();
                        }
                        else if (this._isMouseUpperThumbPressed = this._upperThumbRect.Contains(location))
                        {
                            _mouseClickThumbOffset = location.X - this._upperThumbRectWorkingArea.X;
                            if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
                            {
                                _focusedPart = RangeSliderFocusedPart.UpperThumb;
                            }
                            Invalidate();
                        }
                        else
                        {
                            // Normal direction puts the lower thumb on the left. A press strictly
                            // between the thumbs' left edges starts dragging the whole range; one
                            // left of the lower thumb pages LowerValue down by LargeChange; one
                            // right of the upper thumb's left edge pages UpperValue up. Under
                            // Range behavior a paging step moves both values.
                            if (!CheckDirectionReversed())
                            {
                                if ((this._lowerThumbRectWorkingArea.X < location.X) & (location.X < this._upperThumbRectWorkingArea.X))
                                {
                                    this._isMouseBetweenThumbsPressed = true;
                                    // A range drag measures its offset from the lower thumb and
                                    // records the current width, which OnMouseMove keeps constant
                                    // while both values follow the pointer.
                                    _mouseClickThumbOffset = location.X - _lowerThumbRectWorkingArea.X;
                                    _diffBetweenValues = UpperValue - LowerValue;
                                    Invalidate();
                                }
                                else if (location.X < this._lowerThumbRectWorkingArea.X)
                                {
                                    ChangeLowerValueByAmount(-LargeChange);
                                }
                                else if (this._upperThumbRectWorkingArea.X < location.X)
                                {
                                    ChangeUpperValueByAmount(LargeChange);
                                }
                            }
                            // direction reversed
                            else
                            {
                                // Reversed direction puts the upper thumb on the left, so the
                                // tests swap thumbs; the offset is still taken from the lower
                                // thumb because OnMouseMove derives LowerValue from the pointer
                                // during a range drag.
                                if ((this._upperThumbRectWorkingArea.X < location.X) & (location.X < this._lowerThumbRectWorkingArea.X))
                                {
                                    this._isMouseBetweenThumbsPressed = true;
                                    _mouseClickThumbOffset = location.X - _lowerThumbRectWorkingArea.X;
                                    _diffBetweenValues = UpperValue - LowerValue;
                                    Invalidate();
                                }
                                else if (location.X < this._upperThumbRectWorkingArea.X)
                                {
                                    ChangeUpperValueByAmount(LargeChange);
                                }
                                else if (this._lowerThumbRectWorkingArea.X < location.X)
                                {
                                    ChangeLowerValueByAmount(-LargeChange);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Vertical branch: same steps as the horizontal one, using Y and the
                        // rectangles' top edges.
                        if (this._isMouseLowerThumbPressed = this._lowerThumbRect.Contains(location))
                        {
                            _mouseClickThumbOffset = location.Y - this._lowerThumbRectWorkingArea.Y;
                            if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
                            {
                                _focusedPart = RangeSliderFocusedPart.LowerThumb;
                            }
                            Invalidate();
                        }
                        else if (this._isMouseUpperThumbPressed = this._upperThumbRect.Contains(location))
                        {
                            _mouseClickThumbOffset = location.Y - this._upperThumbRectWorkingArea.Y;
                            if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
                            {
                                _focusedPart = RangeSliderFocusedPart.UpperThumb;
                            }
                            Invalidate();
                        }
                        else
                        {
                            // direction not reversed
                            if (!CheckDirectionReversed())
                            {
                                // Normal vertical direction grows upwards, so the upper thumb is
                                // on top: a press above it pages UpperValue up and one below the
                                // lower thumb pages LowerValue down.
                                if ((this._upperThumbRectWorkingArea.Y < location.Y) & (location.Y < this._lowerThumbRectWorkingArea.Y))
                                {
                                    this._isMouseBetweenThumbsPressed = true;
                                    _mouseClickThumbOffset = location.Y - this._lowerThumbRectWorkingArea.Y;
                                    _diffBetweenValues = UpperValue - LowerValue;
                                    Invalidate();
                                }
                                else if (location.Y < this._upperThumbRectWorkingArea.Y)
                                {
                                    this.ChangeUpperValueByAmount(LargeChange);
                                }
                                else if (this._lowerThumbRectWorkingArea.Y < location.Y)
                                {
                                    this.ChangeLowerValueByAmount(-LargeChange);
                                }
                            }
                            // direction reversed
                            else
                            {
                                // Reversed vertical direction grows downwards with the lower thumb
                                // on top: a press above it pages LowerValue down and one below the
                                // upper thumb pages UpperValue up.
                                if ((this._lowerThumbRectWorkingArea.Y < location.Y) & (location.Y < this._upperThumbRectWorkingArea.Y))
                                {
                                    this._isMouseBetweenThumbsPressed = true;
                                    _mouseClickThumbOffset = location.Y - this._lowerThumbRectWorkingArea.Y;
                                    _diffBetweenValues = UpperValue - LowerValue;
                                    Invalidate();
                                }
                                else if (location.Y < this._lowerThumbRectWorkingArea.Y)
                                {
                                    this.ChangeLowerValueByAmount(-LargeChange);
                                }
                                else if (this._upperThumbRectWorkingArea.Y < location.Y)
                                {
                                    this.ChangeUpperValueByAmount(LargeChange);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the MouseMove event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.Enabled)
            {
                base.OnMouseMove(e);
                Point mousePosition = e.Location;
                // The previous hot flags are kept so a repaint is requested only when the pointer
                // enters or leaves a thumb, not on every move.
                bool isMouseLowerThumbHot = _isMouseLowerThumbHot;
                bool isMouseUpperThumbHot = _isMouseUpperThumbHot;

                _isMouseLowerThumbHot = this._lowerThumbRect.Contains(mousePosition);
                _isMouseUpperThumbHot = this._upperThumbRect.Contains(mousePosition);
                if ((isMouseLowerThumbHot != _isMouseLowerThumbHot) || (isMouseUpperThumbHot != _isMouseUpperThumbHot))
                {
                    this.Invalidate();
                }

                // Values move only while this control holds the capture taken in OnMouseDown and
                // the left button is down; the pressed flags decide which value follows the
                // pointer.
                if (Capture & (e.Button == MouseButtons.Left))
                {
                    if (_orientation == Orientation.Horizontal)
                    {
                        // Each Calculate method inverts the CalculateThumbsRects layout for one
                        // orientation and direction; the property setters then clamp the result,
                        // so dragging past an end pins the value at Minimum, Maximum or the other
                        // thumb.
                        if (this._isMouseLowerThumbPressed)
                        {
                            // direction not reversed
                            if (!CheckDirectionReversed())
                            {
                                this.LowerValue = CalculateMouseLowerValueHorizontalNotReversed(mousePosition);
                            }
                            // direction reversed
                            else
                            {
                                this.LowerValue = CalculateMouseLowerValueHorizontalReversed(mousePosition);
                            }
                        }
                        else if (this._isMouseUpperThumbPressed)
                        {
                            // direction not reversed
                            if (!CheckDirectionReversed())
                            {
                                this.UpperValue = CalculateMouseUpperValueHorizontalNotReversed(mousePosition);
                            }
                            // direction reversed
                            else
                            {
                                this.UpperValue = CalculateMouseUpperValueHorizontalReversed(mousePosition);
                            }
                        }
                        else if (this._isMouseBetweenThumbsPressed && (_previousMousePosition != mousePosition))
                        {
                            // direction not reversed
                            if (!CheckDirectionReversed())
                            {
                                // A range drag places LowerValue from the pointer and then sets
                                // UpperValue to it plus the width recorded on mouse down. The
                                // LowerValue setter still clamps to the old UpperValue, so one
                                // move advances the range by at most its own width: values 20..30
                                // and a pointer mapping to 50 give 30..40.
                                this.LowerValue = CalculateMouseLowerValueHorizontalNotReversed(mousePosition);
                            }
                            // direction reversed
                            else
                            {
                                this.LowerValue = CalculateMouseLowerValueHorizontalReversed(mousePosition);
                            }
                            this.UpperValue = this._lowerValue + this._diffBetweenValues;
                            // When the upper end reached Maximum, LowerValue is pulled back so the
                            // width is kept at that end too: Maximum 100, width 10, lower moved to
                            // 95 gives UpperValue 100 and then LowerValue 90.
                            if (this.UpperValue >= this.Maximum)
                            {
                                this.LowerValue = this.UpperValue - this._diffBetweenValues;
                            }
                        }
                    }
                    else
                    {
                        // Vertical branch: same sequence as the horizontal one, using the Y-based
                        // conversions.
                        if (this._isMouseLowerThumbPressed)
                        {
                            // direction not reversed
                            if (!CheckDirectionReversed())
                            {
                                this.LowerValue = CalculateMouseLowerValueVerticalNotReversed(mousePosition);
                            }
                            // direction reversed
                            else
                            {
                                this.LowerValue = CalculateMouseLowerValueVerticalReversed(mousePosition);
                            }
                        }
                        else if (this._isMouseUpperThumbPressed)
                        {
                            // direction not reversed
                            if (!CheckDirectionReversed())
                            {
                                this.UpperValue = CalculateMouseUpperValueVerticalNotReversed(mousePosition);
                            }
                            // direction reversed
                            else
                            {
                                this.UpperValue = CalculateMouseUpperValueVerticalReversed(mousePosition);
                            }
                        }
                        else if (this._isMouseBetweenThumbsPressed && (_previousMousePosition != mousePosition))
                        {
                            // direction not reversed
                            if (!CheckDirectionReversed())
                            {
                                this.LowerValue = CalculateMouseLowerValueVerticalNotReversed(mousePosition);
                            }
                            // direction reversed
                            else
                            {
                                this.LowerValue = CalculateMouseLowerValueVerticalReversed(mousePosition);
                            }
                            this.UpperValue = this._lowerValue + this._diffBetweenValues;
                            if (this.UpperValue >= this.Maximum)
                            {
                                this.LowerValue = this.UpperValue - this._diffBetweenValues;
                            }
                        }
                    }
                }
                // Stored on every move, dragging or not, so the range-drag branches can skip
                // events whose position did not change.
                _previousMousePosition = mousePosition;
            }
        }

        /// <summary>
        /// Raises the MouseUp event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.Enabled)
            {
                base.OnMouseUp(e);
                // Releasing the capture and clearing the pressed flags ends any drag; the hot
                // flags are recomputed at the release point so a thumb still under the pointer
                // stays highlighted.
                Capture = false;

                this._isMouseLowerThumbPressed = false;
                this._isMouseUpperThumbPressed = false;
                this._isMouseBetweenThumbsPressed = false;

                Point location = e.Location;
                this._isMouseLowerThumbHot = this._lowerThumbRect.Contains(location);
                this._isMouseUpperThumbHot = this._upperThumbRect.Contains(location);
                Invalidate();
            }
        }

        /// <summary>
        ///  Raises the Enter event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Windows Forms raises Enter before GotFocus, so OnGotFocus can read these flags:
            // whether focus arrived by Tab, and whether that Tab was pressed without Shift.
            _focusedWithTab = Win32.IsTabKeyPressed();
            _focusedWithDirectTab = (Control.ModifierKeys & Keys.Shift) == 0;
        }

        /// <summary>
        /// Raises the GotFocus event.
        /// </summary>
        /// <param name="e">A EventsArgs that contains the event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Thumb and Range behaviors focus the whole control. Other behaviors pick a thumb only
            // when focus came by Tab, the lower thumb for a forward Tab and the upper one for
            // Shift+Tab; otherwise _focusedPart keeps its previous value.
            if (_scrollBehavior == RangeSliderScrollBehavior.Thumb || _scrollBehavior == RangeSliderScrollBehavior.Range)
            {
                _focusedPart = RangeSliderFocusedPart.Control;
            }
            else if (_focusedWithTab)
            {
                if (_focusedWithDirectTab)
                {
                    _focusedPart = RangeSliderFocusedPart.LowerThumb;
                }
                else
                {
                    _focusedPart = RangeSliderFocusedPart.UpperThumb;
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Raises the LostFocus event.
        /// </summary>
        /// <param name="e">A EventsArgs that contains the event data.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // Losing focus returns to the whole-control state, so the next focus starts from the
            // control rather than a stale thumb.
            _focusedPart = RangeSliderFocusedPart.Control;
            Invalidate();
        }
        /// <summary>
        /// Raises the PreviewKeyDown event.
        /// </summary>
        /// <param name="e">A <see cref="PreviewKeyDownEventArgs"/> that contains the event data.</param>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            Keys keyCode = e.KeyCode;
            bool isShiftKeyDown = (e.Modifiers & Keys.Shift) != 0;

            // Tab becomes an input key only when it would move between thumbs inside the control,
            // forward from the lower thumb or backward from the upper one, so OnKeyDown can handle
            // it; otherwise Tab leaves the control as usual. Arrow keys are always input keys so
            // they reach OnKeyDown instead of moving focus.
            if ((keyCode == Keys.Tab) && TabStop && ((!isShiftKeyDown && _focusedPart == RangeSliderFocusedPart.LowerThumb) ||
                (isShiftKeyDown && _focusedPart == RangeSliderFocusedPart.UpperThumb))
                || (keyCode == Keys.Left || keyCode == Keys.Up || keyCode == Keys.Right || keyCode == Keys.Down))
            {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Raises the KeyDown event.
        /// </summary>
        /// <param name="e">A Event KeyEventArgs that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Tab moves focus between the thumbs in the direction OnPreviewKeyDown let through;
            // forward goes lower to upper and Shift+Tab goes upper to lower.
            if (e.KeyCode == Keys.Tab)
            {
                bool isShiftKeyDown = ((e.Modifiers & Keys.Shift) != 0);

                if (_focusedPart == RangeSliderFocusedPart.LowerThumb && !isShiftKeyDown)
                {
                    _focusedPart = RangeSliderFocusedPart.UpperThumb;
                    Invalidate();
                }
                else if (_focusedPart == RangeSliderFocusedPart.UpperThumb & isShiftKeyDown)
                {
                    _focusedPart = RangeSliderFocusedPart.LowerThumb;
                    Invalidate();
                }
            }

            // Left and Down lower a value and Right and Up raise it, swapped when reversed. With
            // the whole control focused only Range behavior reacts, shifting both values by
            // SmallChange; under Thumb behavior the arrows do nothing until a thumb has been
            // clicked.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down)
            {
                if (_focusedPart == RangeSliderFocusedPart.Control && _scrollBehavior == RangeSliderScrollBehavior.Range)
                {
                    // Reversed, Left or Down means higher values, so the range is stepped up from
                    // its upper end and the lower end follows.
                    if (!CheckDirectionReversed())
                    {
                        ChangeLowerValueByAmount(-SmallChange);
                    }
                    else
                    {
                        ChangeUpperValueByAmount(SmallChange);
                    }
                }
                else if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
                {
                    // A focused thumb moves alone through its clamping setter, so it stops at the
                    // range end or at the other thumb.
                    if (!CheckDirectionReversed())
                    {
                        LowerValue -= SmallChange;
                    }
                    else
                    {
                        LowerValue += SmallChange;
                    }
                }
                else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
                {
                    if (!CheckDirectionReversed())
                    {
                        UpperValue -= SmallChange;
                    }
                    else
                    {
                        UpperValue += SmallChange;
                    }
                }
            }
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up)
            {
                // Mirror of the Left and Down branch: normal direction steps the range up from its
                // upper end, reversed steps it down from its lower end.
                if (_focusedPart == RangeSliderFocusedPart.Control && _scrollBehavior == RangeSliderScrollBehavior.Range)
                {
                    if (!CheckDirectionReversed())
                    {
                        ChangeUpperValueByAmount(SmallChange);
                    }
                    else
                    {
                        ChangeLowerValueByAmount(-SmallChange);
                    }
                }
                else if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
                {
                    if (!CheckDirectionReversed())
                    {
                        LowerValue += SmallChange;
                    }
                    else
                    {
                        LowerValue -= SmallChange;
                    }
                }
                else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
                {
                    if (!CheckDirectionReversed())
                    {
                        UpperValue += SmallChange;
                    }
                    else
                    {
                        UpperValue -= SmallChange;
                    }
                }
            }
        }

        /// <summary>
        /// Pages or steps the lower end. Under Thumb behavior only LowerValue moves. Under Range
        /// the upper end follows by the change actually applied after clamping, keeping the width:
        /// Minimum 0, values 2..10 and amount -5 give 0..8. Callers here pass only negative
        /// amounts; other behaviors leave both values unchanged.
        /// </summary>
        private void ChangeLowerValueByAmount(double amount)
        {
            if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
            {
                LowerValue += amount;
            }
            else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
            {
                double prevLowerValue = LowerValue;
                LowerValue += amount;
                UpperValue += LowerValue - prevLowerValue;
            }
        }
        /// <summary>
        /// Counterpart that moves the upper end first; under Range the lower end follows by the
        /// step actually applied: Maximum 100, values 80..97 and amount 5 give 83..100. Callers
        /// here pass only positive amounts.
        /// </summary>
        private void ChangeUpperValueByAmount(double amount)
        {
            if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
            {
                UpperValue += amount;
            }
            else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
            {
                double prevUpperValue = UpperValue;
                UpperValue += amount;
                LowerValue += UpperValue - prevUpperValue;
            }
        }
        #endregion

        #region Private / Internal methods

        #region Draw

        private void DrawSlider(PaintEventArgs e)
        {
            // The working area is the client area minus Padding, held to at least 20 by 20 pixels,
            // so a 100-by-10 control without padding lays out as 100 by 20. All thumb, bar and
            // value calculations measure against it, and the mouse handlers rely on the value
            // stored by the last paint.
            _workingArea = new Rectangle(
                this.ClientRectangle.X + Padding.Left, this.ClientRectangle.Y + Padding.Top,
                Math.Max(20, (this.ClientRectangle.Width - (Padding.Left + Padding.Right))),
                Math.Max(20, (this.ClientRectangle.Height - (Padding.Top + Padding.Bottom)))
                );

            // Two-pass layout: the first pass fills the preview rectangles with default sizes, and
            // CreateThumbsShapes builds the thumb paths from them and then runs the second pass,
            // which sizes the final rectangles from those paths.
            CalculateThumbsRects(false);
            CreateThumbsShapes();

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The focus rectangle around the whole control appears only when the control itself,
            // not a thumb, has focus and focus cues are to be shown.
            if (this.ShowFocusCues && Focused && _focusedPart == RangeSliderFocusedPart.Control)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
            }

            // The angle is passed on to the bar and thumb brush getters: 90 for horizontal
            // sliders, 0 for vertical ones.
            int angle = this.Orientation == Orientation.Horizontal ? 90 : 0;

            // C1RangeSlider bar:
            if (this.IsRangeBarVisible)
            {
                CalculateBarRect();
                DrawBar(e.Graphics, angle);
            }

            // Antialiasing is off for the axis-aligned selected area and thumb focus rectangle and
            // back on for the thumb shapes; the drawing order puts the thumbs on top of everything
            // else.
            e.Graphics.SmoothingMode = SmoothingMode.None;

            // Selected area:
            if (Styles.BarStyle.SelectedAreaColor != Color.Empty)
            {
                // SelectedAreaColor starts as Color.Empty, so no selected area is drawn until a
                // color is assigned, reset from the renderer or taken from a theme.
                DrawSelectedArea(e.Graphics);
            }

            // Focused thumb:
            if (Focused)
            {
                // A focused thumb gets a focus rectangle around its layout rectangle, drawn before
                // the thumb shape so the thumb paints over it.
                if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, _lowerThumbRectWorkingArea);
                }
                else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, _upperThumbRectWorkingArea);
                }
            }

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Thumbs:
            DrawThumbs(e.Graphics, angle);
        }

        #endregion

        #region Calculate value

        /// <summary>
        /// Span of the value range, shared by the layout and by all pointer-to-value conversions.
        /// </summary>
        private double CalculateSliderSize()
        {
            return _maximum - _minimum;
        }

        #region Horizontal

        /// <summary>
        /// Turns the pointer into the dragged thumb's new left edge relative to the working area:
        /// ClientRectangle starts at 0, so subtracting Padding.Left and the grab offset recorded on
        /// mouse down gives that edge.
        /// </summary>
        private double CalculateThumnPosOnSliderHorizontal(Point mousePosition)
        {
            return mousePosition.X - _mouseClickThumbOffset - Padding.Left;
        }
        /// <summary>
        /// Value units per pixel of thumb travel. The travel is the working-area width less both
        /// thumb widths, because the thumbs sit side by side even at equal values. Example: width
        /// 220, two 10-pixel thumbs and range 0..100 give 100 / 200 = 0.5.
        /// </summary>
        private double CalculateThumbPosDiffSizeHorizontal(double sliderSize)
        {
            return sliderSize / (_workingArea.Width - (_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width));
        }

        /// <summary>
        /// Inverse of the normal horizontal layout, where the lower thumb's left edge lies
        /// (LowerValue - Minimum) pixels-per-unit steps in. With the example scale an edge 50
        /// pixels in gives 50 * 0.5 + 0 = 25.
        /// </summary>
        private double CalculateMouseLowerValueHorizontalNotReversed(Point mousePosition)
        {
            double mousePosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);
            return (mousePosOnSlider * thumbPosDiffSize) + _minimum;
        }
        /// <summary>
        /// Reversed horizontal: the lower thumb sits right of the upper one, at (range -
        /// (LowerValue - Minimum)) * pixels-per-unit plus the upper thumb's width, so that width is
        /// removed and the result counted back from the range: edge 60 with a 10-pixel upper thumb
        /// gives 100 - 25 = 75.
        /// </summary>
        private double CalculateMouseLowerValueHorizontalReversed(Point mousePosition)
        {
            double mousePosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);
            return sliderSize -
                ((mousePosOnSlider - _upperThumbRectWorkingArea.Width) * thumbPosDiffSize)
                + _minimum;
        }

        /// <summary>
        /// Normal horizontal upper thumb: the layout shifts it by the lower thumb's width, so that
        /// width is taken off first: edge 110 with a 10-pixel lower thumb gives (110 - 10) * 0.5 =
        /// 50.
        /// </summary>
        private double CalculateMouseUpperValueHorizontalNotReversed(Point mousePosition)
        {
            double mousePosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);
            return
            (
                (mousePosOnSlider - _lowerThumbRectWorkingArea.Width) * thumbPosDiffSize
            ) + _minimum;
        }
        /// <summary>
        /// Reversed horizontal upper thumb is the leftmost one, at (range - (UpperValue - Minimum))
        /// * pixels-per-unit, so only the range is counted back: edge 40 gives 100 - 20 = 80.
        /// </summary>
        private double CalculateMouseUpperValueHorizontalReversed(Point mousePosition)
        {
            double mousePosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);
            return sliderSize -
                (
                    (mousePosOnSlider) * thumbPosDiffSize
                ) + _minimum;
        }
        #endregion

        #region Vertical

        /// <summary>
        /// Vertical counterpart of the horizontal edge: pointer Y less Padding.Top and the grab
        /// offset.
        /// </summary>
        private double CalculateThumnPosOnSliderVertical(Point mousePosition)
        {
            return mousePosition.Y - _mouseClickThumbOffset - Padding.Top;
        }
        /// <summary>
        /// Value units per pixel of vertical travel, the working-area height less both thumb
        /// heights.
        /// </summary>
        private double CalculateThumbPosDiffSizeVertical(double sliderSize)
        {
            return sliderSize / (_workingArea.Height - (_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height));
        }

        /// <summary>
        /// Normal vertical direction grows upwards, so the lower thumb is the bottom one and sits
        /// below the upper thumb's height. With height 220, 10-pixel thumbs and range 0..100,
        /// LowerValue 25 is laid out at 75 * 2 + 10 = 160, and 160 converts back to 100 - 150 * 0.5
        /// = 25.
        /// </summary>
        private double CalculateMouseLowerValueVerticalNotReversed(Point mousePosition)
        {
            double mousePosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);
            return sliderSize -
                ((mousePosOnSlider - _upperThumbRectWorkingArea.Height) * thumbPosDiffSize)
                + _minimum;
        }
        /// <summary>
        /// Reversed vertical grows downwards with the lower thumb on top, so the value is read
        /// straight from the distance: 50 pixels gives 25 with the example scale.
        /// </summary>
        private double CalculateMouseLowerValueVerticalReversed(Point mousePosition)
        {
            double mousePosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);
            return (mousePosOnSlider * thumbPosDiffSize) + _minimum;
        }

        /// <summary>
        /// Upper thumb in the normal vertical direction is on top, at (range - (UpperValue -
        /// Minimum)) * pixels-per-unit: 40 pixels gives 100 - 20 = 80.
        /// </summary>
        private double CalculateMouseUpperValueVerticalNotReversed(Point mousePosition)
        {
            double mousePosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);
            return
            (
                sliderSize -
                (
                    (mousePosOnSlider) * thumbPosDiffSize
                )) + _minimum;
        }
        /// <summary>
        /// Reversed vertical upper thumb lies below the lower one, shifted by the lower thumb's
        /// height: 110 pixels with a 10-pixel lower thumb gives (110 - 10) * 0.5 = 50.
        /// </summary>
        private double CalculateMouseUpperValueVerticalReversed(Point mousePosition)
        {
            double mousePosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);
            return
            (
                (mousePosOnSlider - _lowerThumbRectWorkingArea.Height) * thumbPosDiffSize
            ) + _minimum;
        }
        #endregion
        #endregion

        #region Thumbs

        /// <summary>
        /// Computes both thumbs' rectangles from the current values. With recalculate false it
        /// takes _thumbSize for default thumbs and writes the preview rectangles; with true it
        /// reads the default thumbs' extent from the paths CreateThumbsShapes built and writes the
        /// final rectangles used for drawing and hit testing. Custom paths are sized by their
        /// bounds in both passes.
        /// </summary>
        private void CalculateThumbsRects(bool recalculate)
        {
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize;
            int y, x, yOpp, xOpp, width, widthOpp, height, heightOpp;

            // horizontal
            if (this._orientation == Orientation.Horizontal)
            {
                // A default thumb fills the working area across the track; a custom path keeps its
                // bounds' size and is placed half of the leftover height down.
                if (_lowerThumbPath == null)
                {
                    y = _workingArea.Y;
                    width = recalculate ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Width : _thumbSize;
                    height = _workingArea.Height;
                }
                else
                {
                    Rectangle lowerPathBounds = Rectangle.Round(_lowerThumbPath.GetBounds());
                    y = (_workingArea.Height - lowerPathBounds.Height) / 2;
                    width = lowerPathBounds.Width;
                    height = lowerPathBounds.Height;
                }

                if (_upperThumbPath == null)
                {
                    yOpp = _workingArea.Y;
                    widthOpp = recalculate ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Width : _thumbSize;
                    heightOpp = _workingArea.Height;
                }
                else
                {
                    Rectangle upperPathBounds = Rectangle.Round(_upperThumbPath.GetBounds());
                    yOpp = (_workingArea.Height - upperPathBounds.Height) / 2;
                    widthOpp = upperPathBounds.Width;
                    heightOpp = upperPathBounds.Height;
                }

                // Pixels per value unit, the inverse of CalculateThumbPosDiffSizeHorizontal, using
                // this pass's widths. The upper thumb is shifted by the lower thumb's width so the
                // two never overlap: width 220, 10-pixel thumbs, range 0..100 and values 25..75
                // give left edges 50 and 160 from the working-area left.
                thumbPosDiffSize = (_workingArea.Width - (width + widthOpp)) / sliderSize;
                if (!CheckDirectionReversed())
                {
                    x = (int)(((this._lowerValue - this._minimum) * thumbPosDiffSize) + _workingArea.X);
                    xOpp = (int)((this._upperValue - this._minimum) * thumbPosDiffSize + width + _workingArea.X);
                }
                else
                {
                    // Reversed: positions are counted back from the far end and the lower thumb is
                    // shifted by the upper thumb's width instead, so values 25..75 give left edges
                    // 160 and 50.
                    x = (int)((sliderSize - (this._lowerValue - this._minimum)) * thumbPosDiffSize + widthOpp + _workingArea.X);
                    xOpp = (int)((sliderSize - (this._upperValue - this._minimum)) * thumbPosDiffSize + _workingArea.X);
                }
            }
            // vertical
            else
            {
                // Vertical: default thumbs fill the working-area width and take _thumbSize, or the
                // built path's height, along the track.
                if (_lowerThumbPath == null)
                {
                    x = _workingArea.X;
                    width = _workingArea.Width;
                    height = recalculate ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Height : _thumbSize;
                }
                else
                {
                    Rectangle lowerPathBounds = Rectangle.Round(_lowerThumbPath.GetBounds());
                    x = (_workingArea.Width - lowerPathBounds.Width) / 2;
                    width = lowerPathBounds.Width;
                    height = lowerPathBounds.Height;
                }

                if (_upperThumbPath == null)
                {
                    xOpp = _workingArea.X;
                    widthOpp = _workingArea.Width;
                    heightOpp = recalculate ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Height : _thumbSize;
                }
                else
                {
                    Rectangle upperPathBounds = Rectangle.Round(_upperThumbPath.GetBounds());
                    xOpp = (_workingArea.Width - upperPathBounds.Width) / 2;
                    widthOpp = upperPathBounds.Width;
                    heightOpp = upperPathBounds.Height;
                }

                // Normal vertical direction puts higher values nearer the top, so values are
                // counted back from the range and the lower thumb is pushed down by the upper
                // thumb's height; reversed measures straight from the top with the upper thumb
                // pushed down by the lower one's height.
                thumbPosDiffSize = (_workingArea.Height - (height + heightOpp)) / sliderSize;
                if (!this.CheckDirectionReversed())
                {
                    y = (int)((sliderSize - (this._lowerValue - this._minimum)) * thumbPosDiffSize + heightOpp + _workingArea.Y);
                    yOpp = (int)((sliderSize - (this._upperValue - this._minimum)) * thumbPosDiffSize + _workingArea.Y);

                }
                else
                {
                    y = (int)((this._lowerValue - this._minimum) * thumbPosDiffSize + _workingArea.Y);
                    yOpp = (int)((this._upperValue - this._minimum) * thumbPosDiffSize + height + _workingArea.Y);
                }

            }

            // Thumb rects:
            if (!recalculate)
            {
                // Preview pass: these rectangles only seed the default thumb paths and size the
                // outline in DrawThumb. Each padded rectangle is the layout rectangle shrunk by
                // ThumbStyle.Padding: layout (50, 0, 10, 30) with padding 2 on every side gives
                // (52, 2, 6, 26).
                this._lowerThumbRectPreviewWorkingArea = new Rectangle(x, y, width, height);
                this._upperThumbRectPreviewWorkingArea = new Rectangle(xOpp, yOpp, widthOpp, heightOpp);
                this._lowerThumbRectPreview = new Rectangle(
                    x + _rangeSliderStyle.ThumbStyle.Padding.Left, y + _rangeSliderStyle.ThumbStyle.Padding.Top,
                    width - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
                    height - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)
                    );

                this._upperThumbRectPreview = new Rectangle(
                    xOpp + _rangeSliderStyle.ThumbStyle.Padding.Left, yOpp + _rangeSliderStyle.ThumbStyle.Padding.Top,
                    widthOpp - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
                    heightOpp - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)
                    );
            }
            else
            {
                // Final pass: the layout rectangles position the thumb paths, the bar, the
                // selected area and the thumb focus rectangles, while the padded rectangles serve
                // the hot and pressed hit tests, so a thumb's padding ring does not react to the
                // mouse.
                this._lowerThumbRectWorkingArea = new Rectangle(x, y, width, height);
                this._upperThumbRectWorkingArea = new Rectangle(xOpp, yOpp, widthOpp, heightOpp);
                this._lowerThumbRect = new Rectangle(
                    x + _rangeSliderStyle.ThumbStyle.Padding.Left, y + _rangeSliderStyle.ThumbStyle.Padding.Top,
                    width - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
                    height - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)
                    );
                this._upperThumbRect = new Rectangle(
                    xOpp + _rangeSliderStyle.ThumbStyle.Padding.Left, yOpp + _rangeSliderStyle.ThumbStyle.Padding.Top,
                    widthOpp - _rangeSliderStyle.ThumbStyle.Padding.Left - _rangeSliderStyle.ThumbStyle.Padding.Right,
                    heightOpp - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)
                    );

            }
        }
        /// <summary>
        /// Builds the paths drawn for both thumbs. Default thumbs start as a rectangle path at the
        /// origin sized from the preview rectangles; custom paths are cloned so the caller's path
        /// stays untouched. The second layout pass then runs with those paths, and each path is
        /// moved onto its final layout rectangle.
        /// </summary>
        private void CreateThumbsShapes()
        {
            // lower
            if (_lowerThumbPath == null)
            {
                _lowerThumbWorkingArea = CreateRectPath(_lowerThumbRectPreviewWorkingArea);
            }
            else
            {
                _lowerThumbWorkingArea = (GraphicsPath)_lowerThumbPath.Clone();
            }

            // upper
            if (_upperThumbPath == null)
            {
                _upperThumbWorkingArea = CreateRectPath(_upperThumbRectPreviewWorkingArea);
            }
            else
            {
                _upperThumbWorkingArea = (GraphicsPath)_upperThumbPath.Clone();
            }

            CalculateThumbsRects(true);

            RectangleF lowerBounds = _lowerThumbWorkingArea.GetBounds();
            Matrix lowerThumbMatrix = new Matrix();
            // With the default prepend order the scale acts on the path first and the translation
            // then moves it; for the origin-based default path this puts its top-left exactly on
            // the rectangle's. The (w - 1) / w scale turns a 10-pixel extent into 9, so the shape
            // spans pixels x to x + 9 of a 10-pixel rectangle.
            lowerThumbMatrix.Translate(_lowerThumbRectWorkingArea.Left - lowerBounds.Left, _lowerThumbRectWorkingArea.Top - lowerBounds.Top);
            lowerThumbMatrix.Scale((lowerBounds.Width - 1) / lowerBounds.Width, (lowerBounds.Height - 1) / lowerBounds.Height);
            _lowerThumbWorkingArea.Transform(lowerThumbMatrix);

            RectangleF upperBounds = _upperThumbWorkingArea.GetBounds();
            Matrix upperThumbMatrix = new Matrix();
            upperThumbMatrix.Translate(_upperThumbRectWorkingArea.Left - upperBounds.Left, _upperThumbRectWorkingArea.Top - upperBounds.Top);
            upperThumbMatrix.Scale((upperBounds.Width - 1) / upperBounds.Width, (upperBounds.Height - 1) / upperBounds.Height);
            _upperThumbWorkingArea.Transform(upperThumbMatrix);

            // _lowerThumb and _lowerThumbWorkingArea now refer to the same path object, as do the
            // upper pair, so the padding transforms below change both fields.
            _lowerThumb = _lowerThumbWorkingArea;
            _upperThumb = _upperThumbWorkingArea;

            // Padding.All is -1 when the sides differ, so uneven padding also takes this branch;
            // only padding of zero on every side skips it.
            if (_rangeSliderStyle.ThumbStyle.Padding.All != 0)
            {

                RectangleF lowerBoundsP = _lowerThumb.GetBounds();
                Matrix lowerMatrix = new Matrix();

                // The shape is scaled down by the horizontal and vertical padding totals, then
                // moved so its top-left sits at the layout rectangle's corner plus the left and
                // top padding: a 9-by-29 shape with padding 2 on every side becomes 5 by 25 at (x
                // + 2, y + 2).
                lowerMatrix.Scale(
                (lowerBoundsP.Width - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right)) / lowerBoundsP.Width,
                (lowerBoundsP.Height - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)) / lowerBoundsP.Height
                );
                _lowerThumb.Transform(lowerMatrix);

                // Reset clears the scale so the same matrix can carry the translation, which is
                // measured from the bounds after scaling.
                lowerMatrix.Reset();
                lowerBoundsP = _lowerThumb.GetBounds();

                lowerMatrix.Translate(
                    _lowerThumbRectWorkingArea.Left - lowerBoundsP.Left + _rangeSliderStyle.ThumbStyle.Padding.Left,
                    _lowerThumbRectWorkingArea.Top - lowerBoundsP.Top + _rangeSliderStyle.ThumbStyle.Padding.Top
                );

                _lowerThumb.Transform(lowerMatrix);

                // Same scale-then-move steps for the upper thumb.
                RectangleF upperBoundsP = _upperThumb.GetBounds();
                Matrix upperMatrix = new Matrix();

                upperMatrix.Scale(
                (upperBoundsP.Width - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right)) / upperBoundsP.Width,
                (upperBoundsP.Height - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)) / upperBoundsP.Height
                );

                _upperThumb.Transform(upperMatrix);

                upperMatrix.Reset();
                upperBoundsP = _upperThumb.GetBounds();

                upperMatrix.Translate(
                    _upperThumbRectWorkingArea.Left - upperBoundsP.Left + _rangeSliderStyle.ThumbStyle.Padding.Left,
                    _upperThumbRectWorkingArea.Top - upperBoundsP.Top + _rangeSliderStyle.ThumbStyle.Padding.Top
                );

                _upperThumb.Transform(upperMatrix);
            }
        }

        /// <summary>
        /// Returns a path with the size of rect but placed at the origin; CreateThumbsShapes moves
        /// it into place. With a positive CornerRadius cr the figure runs clockwise from the
        /// top-left, alternating quarter arcs of diameter 2 * cr with straight edges, so a 10-by-30
        /// rect with cr 3 has its top edge from x 3 to 7. A zero or negative radius adds a plain
        /// rectangle.
        /// </summary>
        private GraphicsPath CreateRectPath(Rectangle rect)
        {
            GraphicsPath path = new GraphicsPath();

            int cr = _rangeSliderStyle.ThumbStyle.CornerRadius;
            if (cr > 0)
            {
                int left = 0;
                int top = 0;
                int width = rect.Width;
                int height = rect.Height;
                int right = left + width;
                int bottom = top + height;
                int hCornerRight = right - cr;
                int vCornerBottom = bottom - cr;
                int hCornerLeft = left + cr;
                int vCornerTop = top + cr;
                int drh = cr * 2;
                int hCornerRightBegin = right - drh;
                int vCornerBottomBegin = bottom - drh;

                path.StartFigure();
                path.AddArc(left, top, drh, drh, 180, 90);
                path.AddLine(hCornerLeft, top, hCornerRight, top);
                path.AddArc(hCornerRightBegin, top, drh, drh, 270, 90);
                path.AddLine(right, vCornerTop, right, vCornerBottom);
                path.AddArc(hCornerRightBegin, vCornerBottomBegin, drh, drh, 0, 90);
                path.AddLine(hCornerRight, bottom, hCornerLeft, bottom);
                path.AddArc(left, vCornerBottomBegin, drh, drh, 90, 90);
                path.AddLine(left, vCornerBottom, left, vCornerTop);
                path.CloseFigure();
            }
            else
            {
                Rectangle rectP = new Rectangle(0, 0, rect.Width, rect.Height);
                path.AddRectangle(rectP);
            }
            return path;
        }

        #endregion

        #region Bar

        /// <summary>
        /// Places the thin bar: centred across the track and running from the middle of the first
        /// thumb at its start position to the middle of the last thumb at its end position.
        /// Example: working width 220 and 10-pixel thumbs give x = left + 5 and width 220 - 10 =
        /// 210, ending at left + 215.
        /// </summary>
        private void CalculateBarRect()
        {
            int x, y, width, height;
            if (this._orientation == Orientation.Horizontal)
            {
                y = this.Padding.Top + (_workingArea.Height - _barSize) / 2;
                width = _workingArea.Width - (_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width) / 2;
                height = _barSize;
                // The starting half-width belongs to whichever thumb is on the left, so the
                // reversed direction uses the upper thumb's.
                if (!CheckDirectionReversed())
                {
                    x = (_lowerThumbRectWorkingArea.Width / 2) + _workingArea.X;
                }
                else
                {
                    x = (_upperThumbRectWorkingArea.Width / 2) + _workingArea.X;
                }
            }
            else
            {
                x = this.Padding.Left + (_workingArea.Width - _barSize) / 2;
                width = _barSize;
                height = _workingArea.Height - (_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height) / 2;
                // Vertical: the thumb at the top, the upper one in the normal direction and the
                // lower one when reversed, supplies the starting half-height.
                if (!CheckDirectionReversed())
                {
                    y = (_upperThumbRectWorkingArea.Height / 2) + _workingArea.Y;
                }
                else
                {
                    y = (_lowerThumbRectWorkingArea.Height / 2) + _workingArea.Y;
                }
            }

            _bar = new Rectangle(x, y, width, height);
        }

        private void DrawBar(Graphics g, int angle)
        {
            // The fill comes from BarStyle, which returns a solid brush of a color set on the
            // style or else the renderer's brush; a null brush skips the fill and leaves only the
            // border.
            Brush backColorBrush = _rangeSliderStyle.BarStyle.GetBackColorBrush(_bar, this.Enabled, angle);
            if (backColorBrush != null)
            {
                g.FillRectangle(backColorBrush, _bar);
            }

            Pen borderColorPen;
            // The border follows Enabled, using BorderColor or DisabledBorderColor, each of which
            // falls back to the renderer's color when unset.
            if (Enabled)
            {
                borderColorPen = new Pen(_rangeSliderStyle.BarStyle.BorderColor);
            }
            else
            {
                borderColorPen = new Pen(_rangeSliderStyle.BarStyle.DisabledBorderColor);
            }

            if (borderColorPen != null)
            {
                g.DrawRectangle(borderColorPen, _bar);
            }
        }
        /// <summary>
        /// Fills the band between the thumbs across the whole control height, or width when
        /// vertical; with equal thumb sizes it runs centre to centre. Example: 10-pixel thumbs at x
        /// 50 and 100 give X = 55 and width (100 - 60) + 10 = 50, ending at 105, the upper thumb's
        /// centre.
        /// </summary>
        private void DrawSelectedArea(Graphics g)
        {
            Rectangle selectedArea = new Rectangle();
            if (this.Orientation == Orientation.Horizontal)
            {
                if (!CheckDirectionReversed())
                {
                    selectedArea.X = _lowerThumbRectWorkingArea.Left + (_lowerThumbRectWorkingArea.Width / 2);
                    selectedArea.Width = (_upperThumbRectWorkingArea.Left - _lowerThumbRectWorkingArea.Right) + _upperThumbRectWorkingArea.Width;
                    selectedArea.Height = this.Height;
                }
                else
                {
                    selectedArea.X = _upperThumbRectWorkingArea.Left + (_upperThumbRectWorkingArea.Width / 2);
                    selectedArea.Width = (_lowerThumbRectWorkingArea.Left - _upperThumbRectWorkingArea.Right) + _lowerThumbRectWorkingArea.Width;
                    selectedArea.Height = this.Height;
                }
            }
            else
            {
                // Normal vertical direction has the upper thumb on top, so the band starts at its
                // centre and runs down to the lower thumb's centre; reversed swaps the thumbs.
                if (!CheckDirectionReversed())
                {
                    selectedArea.Y = _upperThumbRectWorkingArea.Top + (_upperThumbRectWorkingArea.Height / 2);
                    selectedArea.Height = (_lowerThumbRectWorkingArea.Top - _upperThumbRectWorkingArea.Bottom) + _lowerThumbRectWorkingArea.Height;
                    selectedArea.Width = this.Width;
                }
                else
                {
                    selectedArea.Y = _lowerThumbRectWorkingArea.Top + (_lowerThumbRectWorkingArea.Height / 2);
                    selectedArea.Height = (_upperThumbRectWorkingArea.Top - _lowerThumbRectWorkingArea.Bottom) + _upperThumbRectWorkingArea.Height;
                    selectedArea.Width = this.Width;
                }
            }

            // A new brush is made for each paint and disposed by the using block.
            using (SolidBrush selectedAreaColor = new SolidBrush(this.Styles.BarStyle.SelectedAreaColor))
            {
                g.FillRectangle(selectedAreaColor, selectedArea);
            }
        }

        #endregion

        #region Thumb

        /// <summary>
        /// Picks a fill and an outline for each thumb from its state. A thumb counts as hot only
        /// while the other thumb is not pressed, so dragging one thumb across the other does not
        /// highlight it.
        /// </summary>
        private void DrawThumbs(Graphics g, int angle)
        {
            // BackColor:
            Brush lowerBackColorBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(
                _lowerThumbRect, (_isMouseLowerThumbHot & !_isMouseUpperThumbPressed), (_isMouseLowerThumbPressed), Enabled, angle);
            Brush upperBackColorBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(
                _upperThumbRect, (_isMouseUpperThumbHot & !_isMouseLowerThumbPressed), (_isMouseUpperThumbPressed), Enabled, angle);

            // BorderColor:
            Pen lowerBorderColorPen, upperBorderColorPen;
            // When enabled, each outline uses PressedBorderColor, HotBorderColor or BorderColor in
            // that order of precedence; when disabled both thumbs share one DisabledBorderColor
            // pen regardless of mouse state.
            if (Enabled)
            {
                if (_isMouseLowerThumbPressed)
                {
                    lowerBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.PressedBorderColor);
                }
                else if (_isMouseLowerThumbHot & !_isMouseUpperThumbPressed)
                {
                    lowerBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.HotBorderColor);
                }
                else
                {
                    lowerBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.BorderColor);
                }

                if (_isMouseUpperThumbPressed)
                {
                    upperBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.PressedBorderColor);
                }
                else if (_isMouseUpperThumbHot & !_isMouseLowerThumbPressed)
                {
                    upperBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.HotBorderColor);
                }
                else
                {
                    upperBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.BorderColor);
                }
            }
            else
            {
                upperBorderColorPen = lowerBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.DisabledBorderColor);
            }

            // Both the preview and the final padded rectangles are passed so DrawThumb can size
            // the outline; the last argument selects outlining a custom path along the path
            // itself.
            DrawThumb(g, lowerBackColorBrush, lowerBorderColorPen, _lowerThumbRectPreview, _lowerThumbRect, _lowerThumb, _lowerThumbPath != null);
            DrawThumb(g, upperBackColorBrush, upperBorderColorPen, _upperThumbRectPreview, _upperThumbRect, _upperThumb, _upperThumbPath != null);
        }

        /// <summary>
        /// Fills the thumb path, then draws its outline. Default thumbs get an outline built from
        /// points rather than the path: a rectangle of the preview padded size, centred in the
        /// final padded rectangle and one pixel smaller so the right and bottom edges stay inside,
        /// with each corner cut diagonally by CornerRadius and round line joins.
        /// </summary>
        private void DrawThumb(Graphics g, Brush backColorBrush, Pen borderColorPen, Rectangle thumbRectPreview, Rectangle thumbRect, GraphicsPath thumb, bool isThumbCustomPath)
        {
            if (backColorBrush != null)
            {
                g.FillPath(backColorBrush, thumb);
            }

            if (borderColorPen != null)
            {
                if (!isThumbCustomPath)
                {
                    int cr = _rangeSliderStyle.ThumbStyle.CornerRadius;

                    // Halving the size differences centres the preview-sized outline inside the
                    // final rectangle when the two layout passes produced different sizes; with
                    // equal sizes it sits exactly on the padded rectangle.
                    int widthDiff = thumbRect.Width - thumbRectPreview.Width;
                    int heightDiff = thumbRect.Height - thumbRectPreview.Height;

                    Rectangle trr2 = new Rectangle(
                    thumbRect.X + (widthDiff / 2), thumbRect.Y + (heightDiff / 2),
                    thumbRectPreview.Width - 1, thumbRectPreview.Height - 1);

                    borderColorPen.LineJoin = LineJoin.Round;

                    // Nine points, the first repeated at the end, trace an octagon clockwise: the
                    // top edge from Left + cr to Right - cr, a diagonal down to the right edge cr
                    // below the top, and so on round the four corners; with cr 0 it is the plain
                    // rectangle.
                    Point[] points = new Point[]
                    {
                        new Point(trr2.Left + cr, trr2.Top),
                        new Point(trr2.Right - cr, trr2.Top),
                        new Point(trr2.Right, trr2.Top + cr),
                        new Point(trr2.Right, trr2.Bottom - cr),
                        new Point(trr2.Right - cr, trr2.Bottom),
                        new Point(trr2.Left + cr, trr2.Bottom),
                        new Point(trr2.Left, trr2.Bottom - cr),
                        new Point(trr2.Left, trr2.Top + cr),
						new Point(trr2.Left + cr, trr2.Top),
                    };
                    g.DrawPolygon(borderColorPen, points);
                }
                else
                {
                    g.DrawPath(borderColorPen, thumb);
                }
            }
        }

        #endregion

        /// <summary>
        /// Effective direction used by the layout, hit tests and key handling. For horizontal
        /// sliders RightToLeft.Yes flips it, so IsDirectionReversed together with right-to-left
        /// gives left-to-right again; vertical sliders ignore RightToLeft.
        /// </summary>
        internal bool CheckDirectionReversed()
        {
            if (this.Orientation == Orientation.Horizontal)
            {
                return this._isDirectionReversed ^ (this.RightToLeft == RightToLeft.Yes);
            }
            else
            {
                return this._isDirectionReversed;
            }
        }

        #endregion

        #region Fields (VisualStyle)

        /// <summary>
        /// Custom is the initial style and the one ShouldSerializeVisualStyle leaves out; the
        /// constructor pairs it with the System renderer.
        /// </summary>
        private VisualStyle _visualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
        private RangeSliderStyleCollection _rangeSliderStyle;
        /// <summary>
        /// Layout state written while painting and read by the mouse handlers; it reflects the last
        /// paint, so before the first paint all rectangles are empty and no hit test succeeds.
        /// </summary>
        private Rectangle _workingArea;
        private Rectangle _bar;
        /// <summary>
        /// Preview rectangles come from the first layout pass with default thumb sizes and seed the
        /// default thumb paths.
        /// </summary>
        private Rectangle _lowerThumbRectPreviewWorkingArea;
        private Rectangle _upperThumbRectPreviewWorkingArea;

        private Rectangle _lowerThumbRectPreview;
        private Rectangle _upperThumbRectPreview;
        /// <summary>
        /// Final layout rectangles of the whole thumbs; the pair below is the same rectangles
        /// shrunk by ThumbStyle.Padding.
        /// </summary>
        private Rectangle _lowerThumbRectWorkingArea;
        private Rectangle _upperThumbRectWorkingArea;
        private Rectangle _lowerThumbRect;
        private Rectangle _upperThumbRect;

        /// <summary>
        /// Thumb paths moved onto the final layout rectangles; _lowerThumb and _upperThumb refer to
        /// these same objects, after any padding shrink.
        /// </summary>
        private GraphicsPath _lowerThumbWorkingArea;
        private GraphicsPath _upperThumbWorkingArea;

        private GraphicsPath _lowerThumb;
        private GraphicsPath _upperThumb;

        /// <summary>
        /// Which part the left button grabbed; cleared on mouse up and on mouse leave.
        /// </summary>
        private bool _isMouseLowerThumbPressed = false;
        private bool _isMouseUpperThumbPressed = false;
        private bool _isMouseBetweenThumbsPressed = false;

        /// <summary>
        /// Whether the pointer is over each padded thumb rectangle; updated on move and on mouse
        /// up.
        /// </summary>
        private bool _isMouseLowerThumbHot = false;
        private bool _isMouseUpperThumbHot = false;

        #region Focus

        /// <summary>
        /// Where keyboard input goes: the whole control, or one thumb whose focus rectangle is
        /// drawn.
        /// </summary>
        private RangeSliderFocusedPart _focusedPart = RangeSliderFocusedPart.Control;
        /// <summary>
        /// Set in OnEnter: whether focus arrived by Tab, and whether Shift was up at that moment.
        /// </summary>
        private bool _focusedWithTab;
        private bool _focusedWithDirectTab;

        /// <summary>
        /// With Control focused only Range behavior reacts to arrows and moves both ends; a focused
        /// thumb moves only its own end.
        /// </summary>
        private enum RangeSliderFocusedPart
        {
            Control, LowerThumb, UpperThumb
        }
        #endregion

        private RangeSliderScrollBehavior _scrollBehavior = RangeSliderScrollBehavior.Thumb;
        /// <summary>
        /// Pixels along the slider axis between the pointer and the grabbed thumb's leading edge at
        /// mouse down; the drag conversions subtract it so the thumb does not jump to the pointer.
        /// </summary>
        private int _mouseClickThumbOffset = 0;
        /// <summary>
        /// UpperValue - LowerValue when a range drag starts; held constant while dragging.
        /// </summary>
        private double _diffBetweenValues = 0;
        /// <summary>
        /// Last pointer position seen by OnMouseMove.
        /// </summary>
        private Point _previousMousePosition = new Point();

        /// <summary>
        /// Renderer for the current base style; the style collections read their fallback colors,
        /// brushes, radius and padding from it.
        /// </summary>
        private IVsrRangeSlider _visualStyleRenderer;
        private AmbientPropertyMonitor _ambientVisualStyleMonitor;
        /// <summary>
        /// True while the VisualStyle setter is running.
        /// </summary>
        private bool _updatingVisualStyle;

        #endregion

        #region RangeSliderStyleCollection
        /// <summary>
        /// RangeSliderStyleCollection define a collection of various options of C1RangeSlider
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public class RangeSliderStyleCollection
        {
            /// <summary>
            /// Back-reference through which the nested collections reach the renderer, the
            /// VisualStyle and Invalidate.
            /// </summary>
            internal C1RangeSlider _rangeSlider;
            private BarStyleCollection _barStyle;
            private ThumbStyleCollection _thumbStyle;

            #region RangeSliderStyleCollection (constructor and initialization)

            /// <summary>
            /// Built by the slider's constructor and by ResetStyles with fresh bar and thumb
            /// collections whose colors and radius are unset, so those getters start out returning
            /// the renderer's values.
            /// </summary>
            internal RangeSliderStyleCollection(C1RangeSlider rangeSlider)
            {
                this._rangeSlider = rangeSlider;
                this._barStyle = new BarStyleCollection(this);
                this._thumbStyle = new ThumbStyleCollection(this);
            }

            #endregion

            #region RangeSliderStyles

            /// <summary>
            /// Collection of bar styles.
            /// </summary>
            [C1Category("Appearance")]
            [C1Description("C1RangeSliderBarStyle", "Gets or sets a collection of named Style objects for bar.")]
            [RefreshProperties(RefreshProperties.Repaint)]
            [MergableProperty(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public BarStyleCollection BarStyle
            {
                get
                {
                    return this._barStyle;
                }
                set
                {
                    // Replacing the collection repaints the slider; the ThumbStyle setter below
                    // works the same way.
                    if (this.BarStyle != value)
                    {
                        this._barStyle = value;
                        this._rangeSlider.Invalidate();
                    }
                }
            }
            /// <summary>
            /// This method resets the BarStyle property.
            /// </summary>
            protected virtual void ResetBarStyle()
            {
                // A fresh collection has its colors unset and its solid-brush flags false, so the
                // bar goes back to the renderer's brush.
                this.BarStyle = new BarStyleCollection(this);
            }
            /// <summary>
            /// This method indicates whether the BarStyle property should be persisted.
            /// </summary>
            protected virtual bool ShouldSerializeBarStyle()
            {
                // Same rule as the slider's ShouldSerializeStyles: persisted only under Custom
                // with both collections present.
                return ((this.BarStyle != null) && (this.ThumbStyle != null)
                    && (this._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom));
            }

            /// <summary>
            /// Collection of thumb styles.
            /// </summary>
            [C1Category("Appearance")]
            [C1Description("C1RangeSliderThumbStyle", "Gets or sets a collection of named Style objects for thumb.")]
            [RefreshProperties(RefreshProperties.Repaint)]
            [MergableProperty(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public ThumbStyleCollection ThumbStyle
            {
                get
                {
                    return this._thumbStyle;
                }
                set
                {
                    if (this.ThumbStyle != value)
                    {
                        this._thumbStyle = value;
                        this._rangeSlider.Invalidate();
                    }
                }
            }
            /// <summary>
            /// This method resets the ThumbStyle property.
            /// </summary>
            protected virtual void ResetThumbStyle()
            {
                this.ThumbStyle = new ThumbStyleCollection(this);
            }
            /// <summary>
            /// This method indicates whether the ThumbStyle property should be persisted.
            /// </summary>
            protected virtual bool ShouldSerializeThumbStyle()
            {
                return ((this.BarStyle != null) && (this.ThumbStyle != null)
                    && (this._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom));
            }

            #endregion

            #region Bar Style

            /// <summary>
            /// Collection of bar style options.
            /// </summary>
            [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
            public class BarStyleCollection
            {
                #region BarStyleCollection (constructor and initialization)

                internal BarStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
                {
                    this._rangeSliderStyle = rangeSliderStyle;
                }

                #endregion

                #region Bar Style Collection Fields

                /// <summary>
                /// Color.Empty in any of these color fields means unset, and the matching getter
                /// then returns the renderer's color.
                /// </summary>
                internal RangeSliderStyleCollection _rangeSliderStyle;
                private Color _backColor;
                private Color _borderColor;
                private Color _disabledBackColor;
                private Color _disabledBorderColor;
                /// <summary>
                /// Unlike the other colors, the selected-area color has no renderer fallback in its
                /// getter, and Empty means no selected area is drawn.
                /// </summary>
                private Color _selectedAreaColor = Color.Empty;
                /// <summary>
                /// These flags make GetBackColorBrush use a solid brush of BackColor or
                /// DisabledBackColor instead of the renderer's brush; the setters turn them on when
                /// a value departs from a property the renderer styles.
                /// </summary>
                internal bool _useVisualStyleBackColor;
                internal bool _useVisualStyleDisabledBackColor;

                #endregion

                #region BackColor

                /// <summary>
                /// Gets or sets background color of bar.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderBarStyle.BackColor", "Gets or sets background color of bar.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color BackColor
                {
                    get
                    {
                        // Empty means unset, so the renderer's BarBackColor is shown; since the
                        // setter compares against this effective value, assigning the color
                        // already shown is a no-op.
                        if (_backColor == Color.Empty)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBackColor;
                        }
                        return this._backColor;
                    }
                    set
                    {
                        if (this.BackColor != value)
                        {
                            // When the renderer styles this property and the new value differs
                            // from its styled value, the control switches to the Custom visual
                            // style and the bar starts using a solid BackColor brush. A value the
                            // renderer already has, or an unstyled property, leaves the style and
                            // the flag as they are.
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.BackColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.BackColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                                _useVisualStyleBackColor = true;
                            }
                            _backColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the BackColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetBackColor()
                {
                    // Stores the renderer's current color in the field instead of Color.Empty, so
                    // afterwards the property keeps that color when the renderer changes, unless
                    // the copied color was itself Empty.
                    _backColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBackColor;
                }

                /// <summary>
                /// This method indicates whether the BackColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeBackColor()
                {
                    // Persisted only under Custom, only for a property the renderer styles, only
                    // when the value differs from the renderer's styled value, and never while
                    // unset.
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.BackColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.BackColor", _backColor)
                        && (_backColor != Color.Empty);
                }

                #endregion

                #region BorderColor

                /// <summary>
                /// Gets or sets border color of bar.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderBarStyle.BorderColor", "Gets or sets border color of bar.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color BorderColor
                {
                    get
                    {
                        // Falls back to the renderer's BarBorderColor, which DrawBar then uses for
                        // the enabled outline.
                        if (_borderColor == Color.Empty)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBorderColor;
                        }
                        return this._borderColor;
                    }
                    set
                    {
                        if (this.BorderColor != value)
                        {
                            // Same switch to Custom as BackColor, but no flag is involved: DrawBar
                            // always reads BorderColor directly, so the new color shows either
                            // way.
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.BorderColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.BorderColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _borderColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the BorderColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetBorderColor()
                {
                    // Freezes the renderer's current border color into the field.
                    _borderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBorderColor;
                }

                /// <summary>
                /// This method indicates whether the BorderColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeBorderColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.BorderColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.BorderColor", _borderColor)
                        && (_borderColor != Color.Empty);
                }

                #endregion

                #region DisabledBackColor

                /// <summary>
                /// Gets or sets background color of bar if control is disabled.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderBarStyle.DisabledBackColor", "Gets or sets background color of bar if control is disabled.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color DisabledBackColor
                {
                    get
                    {
                        // The disabled fill comes from this color only while the control is
                        // disabled and _useVisualStyleDisabledBackColor is set; otherwise
                        // GetBackColorBrush tries the other options.
                        if (_disabledBackColor == Color.Empty)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBackColor;
                        }
                        return this._disabledBackColor;
                    }
                    set
                    {
                        if (this.DisabledBackColor != value)
                        {
                            // A value that departs from the renderer's styled value switches to
                            // Custom and turns on the solid disabled fill in GetBackColorBrush.
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.DisabledBackColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBackColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                                _useVisualStyleDisabledBackColor = true;
                            }
                            _disabledBackColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the DisabledBackColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetDisabledBackColor()
                {
                    // Copies the renderer's disabled color into the field; the solid-fill flag
                    // keeps its state.
                    _disabledBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBackColor;
                }

                /// <summary>
                /// This method indicates whether the DisabledBackColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeDisabledBackColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.DisabledBackColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBackColor", _disabledBackColor)
                        && (_disabledBackColor != Color.Empty);
                }

                #endregion

                #region DisabledBorderColor

                /// <summary>
                /// Gets or sets border color of bar if control is disabled.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderBarStyle.DisabledBorderColor", "Gets or sets border color of bar if control is disabled.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color DisabledBorderColor
                {
                    get
                    {
                        // Read by DrawBar for the outline while the control is disabled.
                        if (_disabledBorderColor == Color.Empty)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBorderColor;
                        }
                        return this._disabledBorderColor;
                    }
                    set
                    {
                        if (this.DisabledBorderColor != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.DisabledBorderColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBorderColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _disabledBorderColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the DisabledBorderColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetDisabledBorderColor()
                {
                    _disabledBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBorderColor;
                }

                /// <summary>
                /// This method indicates whether the DisabledBorderColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeDisabledBorderColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.DisabledBorderColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBorderColor", _disabledBorderColor)
                        && (_disabledBorderColor != Color.Empty);
                }

                #endregion

                /// <summary>
                /// Chooses the bar fill. A disabled bar uses DisabledBackColor only when its flag
                /// is set; otherwise a set BackColor flag gives a solid BackColor brush, disabled
                /// or not; without either, the renderer builds the brush from the rectangle, the
                /// enabled state and the angle. Solid brushes are new on each call.
                /// </summary>
                internal Brush GetBackColorBrush(Rectangle rect, bool enabled, int angle)
                {
                    if (!enabled && _useVisualStyleDisabledBackColor)
                    {
                        return new SolidBrush(this.DisabledBackColor);
                    }
                    if (_useVisualStyleBackColor)
                    {
                        return new SolidBrush(this.BackColor);
                    }
                    else
                    {
                        return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.GetRangeSliderBarBrush(rect, enabled, angle);
                    }
                }

                #region SelectedAreaColor
                /// <summary>
                /// Gets or sets color of selected area.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderBarStyle.SelectedAreaColor", "Gets or sets color of selected area.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color SelectedAreaColor
                {
                    get
                    {
                        // Returns the field as it is; DrawSlider treats Color.Empty as no selected
                        // area.
                        return _selectedAreaColor;
                    }
                    set
                    {
                        if (this._selectedAreaColor != value)
                        {
                            // Same Custom switch as the other colors; no brush flag is involved
                            // since DrawSelectedArea always fills with this color.
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.SelectedAreaColor")
                                            && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedAreaColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            this._selectedAreaColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// This method resets the SelectedAreaColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetSelectedAreaColor()
                {
                    // Copies the renderer's BarSelectedAreaColor, so after a reset the selected
                    // area appears whenever the renderer supplies a non-empty color.
                    _selectedAreaColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarSelectedAreaColor;
                }

                /// <summary>
                /// This method indicates whether the SelectedAreaColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeSelectedAreaColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.SelectedAreaColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedAreaColor", _selectedAreaColor)
                        && (_selectedAreaColor != Color.Empty);
                }
                #endregion
            }

            #endregion

            #region Thumb Style

            /// <summary>
            /// Collection of thumb style options.
            /// </summary>
            [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
            public class ThumbStyleCollection
            {
                #region ThumbStyleCollection (constructor and initialization)

                internal ThumbStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
                {
                    this._rangeSliderStyle = rangeSliderStyle;
                }

                #endregion

                #region Thumb Style Collection Fields

                internal RangeSliderStyleCollection _rangeSliderStyle;
                private Color _backColor;
                private Color _borderColor;

                private Color _hotBackColor;
                private Color _hotBorderColor;

                private Color _pressedBackColor;
                private Color _pressedBorderColor;

                private Color _disabledBackColor;
                private Color _disabledBorderColor;

                /// <summary>
                /// Zero means unset for the radius, as Color.Empty does for the colors; the padding
                /// has no fallback and starts at zero on every side.
                /// </summary>
                private int _cornerRadius;
                private Padding _padding = new Padding(0);

                /// <summary>
                /// These flags make GetBackColorBrush use a solid brush of the matching color for
                /// the normal, hot, pressed and disabled states instead of the renderer's brush.
                /// </summary>
                internal bool _useVisualStyleBackColor;
                internal bool _useVisualStyleHotBackColor;
                internal bool _useVisualStylePressedBackColor;
                internal bool _useVisualStyleDisabledBackColor;

                #endregion

                #region BackColor

                /// <summary>
                /// Gets or sets background color of thumb.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.BackColor", "Gets or sets background color of thumb.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color BackColor
                {
                    get
                    {
                        // Empty falls back to the renderer's ThumbBackColor.
                        if (_backColor == Color.Empty)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBackColor;
                        }
                        return this._backColor;
                    }
                    set
                    {
                        if (this.BackColor != value)
                        {
                            // Only a value that departs from the renderer's styled value switches
                            // to Custom and turns on the solid normal fill; otherwise the color is
                            // stored but the renderer's brush stays in use.
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.BackColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BackColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                                _useVisualStyleBackColor = true;
                            }
                            _backColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the BackColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetBackColor()
                {
                    // Copies the renderer's current color into the field; the solid-fill flag
                    // keeps its state.
                    _backColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBackColor;
                }

                /// <summary>
                /// This method indicates whether the BackColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeBackColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.BackColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BackColor", _backColor)
                        && (_backColor != Color.Empty);
                }

                #endregion

                #region BorderColor

                /// <summary>
                /// Gets or sets border color of thumb.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.BorderColor", "Gets or sets border color of thumb.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color BorderColor
                {
                    get
                    {
                        // Outline color for a thumb that is neither pressed nor hot, read directly
                        // by DrawThumbs.
                        if (_borderColor == Color.Empty)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBorderColor;
                        }
                        return this._borderColor;
                    }
                    set
                    {
                        if (this.BorderColor != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.BorderColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BorderColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _borderColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the BorderColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetBorderColor()
                {
                    _borderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBorderColor;
                }

                /// <summary>
                /// This method indicates whether the BorderColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeBorderColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.BorderColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BorderColor", _borderColor)
                        && (_borderColor != Color.Empty);
                }

                #endregion

                #region HotBackColor

                /// <summary>
                /// Gets or sets background color of thumb if mouse is over it.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.HotBackColor", "Gets or sets background color of thumb if mouse is over it.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color HotBackColor
                {
                    get
                    {
                        // Falls back to the renderer's ThumbHotBackColor.
                        if (_hotBackColor == Color.Empty)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBackColor;
                        }
                        return this._hotBackColor;
                    }
                    set
                    {
                        if (this.HotBackColor != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.HotBackColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBackColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _hotBackColor = value;
                            // Unlike BackColor, the hot fill flag is set on every real change,
                            // whether or not the visual style switched, so from then on a hot
                            // thumb is filled with this solid color.
                            _useVisualStyleHotBackColor = true;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the HotBackColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetHotBackColor()
                {
                    _hotBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBackColor;
                }

                /// <summary>
                /// This method indicates whether the HotBackColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeHotBackColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.HotBackColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBackColor", _hotBackColor)
                        && (_hotBackColor != Color.Empty);
                }

                #endregion

                #region HotBorderColor

                /// <summary>
                /// Gets or sets border color of thumb if mouse is over it.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.HotBorderColor", "Gets or sets border color of thumb if mouse is over it.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color HotBorderColor
                {
                    get
                    {
                        if (_hotBorderColor == Color.Empty)
                        {
                            // Outline for a hot thumb while the other thumb is not pressed; falls
                            // back to the renderer's ThumbHotBorderColor.
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBorderColor;
                        }
                        return this._hotBorderColor;
                    }
                    set
                    {
                        if (this.HotBorderColor != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.HotBorderColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBorderColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _hotBorderColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the HotBorderColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetHotBorderColor()
                {
                    _hotBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBorderColor;
                }

                /// <summary>
                /// This method indicates whether the HotBorderColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeHotBorderColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.HotBorderColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBorderColor", _hotBorderColor)
                        && (_hotBorderColor != Color.Empty);
                }

                #endregion

                #region PressedBackColor

                /// <summary>
                /// Gets or sets background color of thumb when user performs mouse click on it.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.PressedBackColor", "Gets or sets background color of thumb when user performs mouse click on it.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color PressedBackColor
                {
                    get
                    {
                        if (_pressedBackColor == Color.Empty)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBackColor;
                        }
                        return this._pressedBackColor;
                    }
                    set
                    {
                        if (this.PressedBackColor != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.PressedBackColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBackColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _pressedBackColor = value;
                            // The pressed fill flag is also set on every real change; pressed
                            // takes precedence over hot in GetBackColorBrush.
                            _useVisualStylePressedBackColor = true;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the PressedBackColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetPressedBackColor()
                {
                    _pressedBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBackColor;
                }

                /// <summary>
                /// This method indicates whether the PressedBackColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializePressedBackColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.PressedBackColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBackColor", _pressedBackColor)
                        && (_pressedBackColor != Color.Empty);
                }

                #endregion

                #region PressedBorderColor

                /// <summary>
                /// Gets or sets border color of thumb when user performs mouse click on it.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.PressedBorderColor", "Gets or sets border color of thumb when user performs mouse click on it.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color PressedBorderColor
                {
                    get
                    {
                        if (_pressedBorderColor == Color.Empty)
                        {
                            // Outline for the pressed thumb; it wins over the hot outline in
                            // DrawThumbs.
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBorderColor;
                        }
                        return this._pressedBorderColor;
                    }
                    set
                    {
                        if (this.PressedBorderColor != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.PressedBorderColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBorderColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _pressedBorderColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the PressedBorderColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetPressedBorderColor()
                {
                    _pressedBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBorderColor;
                }

                /// <summary>
                /// This method indicates whether the PressedBorderColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializePressedBorderColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.PressedBorderColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBorderColor", _pressedBorderColor)
                        && (_pressedBorderColor != Color.Empty);
                }

                #endregion

                #region DisabledBackColor

                /// <summary>
                /// Gets or sets background color of thumb if control is disabled.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.DisabledBackColor", "Gets or sets background color of thumb if control is disabled.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color DisabledBackColor
                {
                    get
                    {
                        if (_disabledBackColor == Color.Empty)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBackColor;
                        }
                        return this._disabledBackColor;
                    }
                    set
                    {
                        if (this.DisabledBackColor != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.DisabledBackColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBackColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _disabledBackColor = value;
                            // Set on every real change; the disabled fill applies only when the
                            // pressed and hot fills did not apply first.
                            _useVisualStyleDisabledBackColor = true;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the DisabledBackColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetDisabledBackColor()
                {
                    _disabledBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBackColor;
                }

                /// <summary>
                /// This method indicates whether the DisabledBackColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeDisabledBackColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.DisabledBackColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBackColor", _disabledBackColor)
                        && (_disabledBackColor != Color.Empty);
                }

                #endregion

                #region DisabledBorderColor

                /// <summary>
                /// Gets or sets border color of thumb if control is disabled.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.DisabledBorderColor", "Gets or sets border color of thumb if control is disabled.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Color DisabledBorderColor
                {
                    get
                    {
                        if (_disabledBorderColor == Color.Empty)
                        {
                            // Outline shared by both thumbs while the control is disabled.
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBorderColor;
                        }
                        return this._disabledBorderColor;
                    }
                    set
                    {
                        if (this.DisabledBorderColor != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.DisabledBorderColor")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBorderColor", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _disabledBorderColor = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the DisabledBorderColor property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetDisabledBorderColor()
                {
                    _disabledBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBorderColor;
                }

                /// <summary>
                /// This method indicates whether the DisabledBorderColor property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeDisabledBorderColor()
                {
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.DisabledBorderColor")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBorderColor", _disabledBorderColor)
                        && (_disabledBorderColor != Color.Empty);
                }

                #endregion

                #region CornerRadius

                /// <summary>
                /// Gets or sets corner radius of thumb.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.CornerRadius", "Gets or sets corner radius of thumb.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public int CornerRadius
                {
                    get
                    {
                        // Zero is the unset marker, so assigning 0 yields the renderer's
                        // ThumbCornerRadius rather than square corners.
                        if (_cornerRadius == 0)
                        {
                            return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbCornerRadius;
                        }
                        return this._cornerRadius;
                    }
                    set
                    {
                        // The comparison uses the effective radius, so assigning the renderer's
                        // own radius while unset changes nothing.
                        if (this.CornerRadius != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.CornerRadius")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.CornerRadius", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            _cornerRadius = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// This method resets the CornerRadius property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetCornerRadius()
                {
                    // Freezes the renderer's radius into the field.
                    _cornerRadius = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbCornerRadius;
                }

                /// <summary>
                /// This method indicates whether the CornerRadius property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeCornerRadius()
                {
                    // Unlike the colors, there is no unset check here; the comparison with the
                    // renderer's styled value alone decides.
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.CornerRadius")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.CornerRadius", _cornerRadius);
                }

                #endregion

                #region Padding
                /// <summary>
                /// Gets or sets padding within the thumb.
                /// </summary>
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                [C1Category("Appearance")]
                [C1Description("C1RangeSliderThumbStyle.Padding", "Gets or sets padding within the thumb.")]
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                public Padding Padding
                {
                    get
                    {
                        // No renderer fallback: the field starts at zero on every side and changes
                        // only through this setter and ResetPadding.
                        return this._padding;
                    }
                    set
                    {
                        // Changing the padding alters the padded thumb rectangles and shapes,
                        // which are rebuilt on the repaint requested below.
                        if (_padding != value)
                        {
                            if (this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.Padding")
                                && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.Padding", value))
                            {
                                VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
                            }
                            this._padding = value;
                            this._rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// This method resets the Padding property to its default (ambient) value.
                /// </summary>
                protected virtual void ResetPadding()
                {
                    // Copies the renderer's ThumbPadding into the field.
                    _padding = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPadding;
                }

                /// <summary>
                /// This method indicates whether the Padding property value should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializePadding()
                {
                    // Padding.All is -1 for uneven sides, so uneven padding passes the last check
                    // and only zero padding on every side is left out.
                    return (this._rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                        && this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.Padding")
                        && !this._rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(this._rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.Padding", _padding)
                        && (_padding.All != 0);
                }

                #endregion

                /// <summary>
                /// Fill priority for a thumb: pressed, then hot, then disabled, then normal, each
                /// used only when its flag is set; otherwise the renderer builds a brush for the
                /// exact state. Example: a pressed thumb under the pointer with only HotBackColor
                /// set gets the solid hot color.
                /// </summary>
                internal Brush GetBackColorBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
                {
                    if (pressed && _useVisualStylePressedBackColor)
                    {
                        return new SolidBrush(this.PressedBackColor);
                    }
                    if (hot && _useVisualStyleHotBackColor)
                    {
                        return new SolidBrush(this.HotBackColor);
                    }
                    if (!enabled && _useVisualStyleDisabledBackColor)
                    {
                        return new SolidBrush(this.DisabledBackColor);
                    }
                    if (_useVisualStyleBackColor)
                    {
                        return new SolidBrush(this.BackColor);
                    }
                    else
                    {
                        return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.GetRangeSliderThumbBrush(rect, hot, pressed, enabled, angle);
                    }
                }

            }

            #endregion
        }

        #endregion

        #region Fields (Theme)

        /// <summary>
        /// Key prefix for theme lookups; null means DefaultThemeRootPath.
        /// </summary>
        private string _rootPath;
        /// <summary>
        /// True only while a theme with a Custom visual style drives the renderer; the constructor
        /// and the VisualStyle setter skip SetRangeSliderStyle while it is set.
        /// </summary>
        private bool _useThemes;
        private C1ThemeProxy _themeProxy;

        /// <summary>
        /// Explicit interface member forwarding to the internal RootPath, so the theme interface
        /// can read and change the prefix.
        /// </summary>
        string IC1ThemeControlEx2.RootPath
        {
            get { return this.RootPath; }
            set { this.RootPath = value; }
        }

        /// <summary>
        /// Assigning null makes the next read return DefaultThemeRootPath again.
        /// </summary>
        internal string RootPath
        {
            get
            {
                if (this._rootPath == null)
                    return this.DefaultThemeRootPath;
                return this._rootPath;
            }
            set
            {
                this._rootPath = value;
            }
        }

        #endregion

        #region Private / Internal methods

        /// <summary>
        /// Prefix ending in a backslash, to which ThemeChanged appends key names such as
        /// Bar\Default\Border\Color; derived controls can override it.
        /// </summary>
        protected internal virtual string DefaultThemeRootPath
        {
            get
            {
                return "GaldaZo\\C1RangeSlider\\";
            }
        }

        /// <summary>
        /// Reports whether a Custom-style theme is currently applied.
        /// </summary>
        bool IC1ThemeControlEx.UseTheme
        {
            get
            {
                return this._useThemes;
            }
        }

        /// <summary>
        /// Reports every property as changeable by a theme.
        /// </summary>
        bool IC1ThemeControlEx.CanChangeProperty(string property)
        {
            return true;
        }

        /// <summary>
        /// Proxy obtained by the last ThemeChanged call; null before any call.
        /// </summary>
        C1ThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get
            {
                return this._themeProxy;
            }
        }

        /// <summary>
        /// Applies a theme object or, with null, removes it. The proxy and descriptor are resolved
        /// first under RootPath. A theme whose VisualStyle value is Custom or missing is copied
        /// into Styles key by key and then drives a themed renderer; a theme naming another style
        /// just selects that visual style.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            ThemeDescriptor themeDescriptor;
            ThemeDescriptor.GetThemeProxyAndDescriptor(theme, this.RootPath, out _themeProxy, out themeDescriptor);

            // Removing a theme leaves the VisualStyle property as it is but swaps in the
            // Office2010Blue renderer and has it update the control's properties.
            if (theme == null)
            {
                _useThemes = false;
                _visualStyleRenderer = (IVsrRangeSlider)VisualStyleDescriptor.GetRenderer(this.GetType(), C1.Win.GaldaZo.VisualStyle.Office2010Blue, null);
                _visualStyleRenderer.UpdateProperties(this);
            }
            else
            {
                // A missing VisualStyle key reads as Custom, so a theme without that key takes the
                // key-by-key path.
                VisualStyle visualStyle = this._themeProxy.GetEnum<VisualStyle>(this.RootPath + "VisualStyle", C1.Win.GaldaZo.VisualStyle.Custom);
                if (visualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                {
                    // Setting Office2010Blue first makes the following Custom assignment a real
                    // change, so the setter runs its Custom branch and calls ResetProperties even
                    // if the control was already Custom; meanwhile the base renderer becomes
                    // Office2010Blue.
                    this.VisualStyle = C1.Win.GaldaZo.VisualStyle.Office2010Blue;
                    this.VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;

                    // Each value is copied only when the theme defines it, so a missing key keeps
                    // what ResetProperties left; the assignments go through the style setters and
                    // their usual checks against the renderer.
                    if (this._themeProxy.HasValue(this.RootPath + "Corners"))
                        this.Styles.ThumbStyle.CornerRadius = this._themeProxy.GetInt(this.RootPath + "Corners");

                    if (this._themeProxy.HasValue(this.RootPath + "Bar\\Default\\Border\\Color"))
                        this.Styles.BarStyle.BorderColor = this._themeProxy.GetColor(this.RootPath + "Bar\\Default\\Border\\Color");
                    if (this._themeProxy.HasValue(this.RootPath + "Bar\\Disabled\\Border\\Color"))
                        this.Styles.BarStyle.DisabledBorderColor = this._themeProxy.GetColor(this.RootPath + "Bar\\Disabled\\Border\\Color");

                    if (this._themeProxy.HasValue(this.RootPath + "Bar\\SelectedAreaColor"))
                        this.Styles.BarStyle.SelectedAreaColor = this._themeProxy.GetColor(this.RootPath + "Bar\\SelectedAreaColor");


                    if (this._themeProxy.HasValue(this.RootPath + "Thumb\\Default\\Border\\Color"))
                        this.Styles.ThumbStyle.BorderColor = this._themeProxy.GetColor(this.RootPath + "Thumb\\Default\\Border\\Color");
                    if (this._themeProxy.HasValue(this.RootPath + "Thumb\\Hot\\Border\\Color"))
                        this.Styles.ThumbStyle.HotBorderColor = this._themeProxy.GetColor(this.RootPath + "Thumb\\Hot\\Border\\Color");
                    // The theme's HotPressed border entry feeds PressedBorderColor.
                    if (this._themeProxy.HasValue(this.RootPath + "Thumb\\HotPressed\\Border\\Color"))
                        this.Styles.ThumbStyle.PressedBorderColor = this._themeProxy.GetColor(this.RootPath + "Thumb\\HotPressed\\Border\\Color");
                    if (this._themeProxy.HasValue(this.RootPath + "Thumb\\Disabled\\Border\\Color"))
                        this.Styles.ThumbStyle.DisabledBorderColor = this._themeProxy.GetColor(this.RootPath + "Thumb\\Disabled\\Border\\Color");

                    // The theme's thickness becomes the thumb Padding, which shrinks both the
                    // drawn thumb shape and its hit-test rectangle.
                    if (this._themeProxy.HasValue(this.RootPath + "Thumb\\Padding"))
                        this.Styles.ThumbStyle.Padding = this._themeProxy.GetThickness(this.RootPath + "Thumb\\Padding");

                    // Set only after the Styles values are copied; from here on the VisualStyle
                    // setter skips SetRangeSliderStyle.
                    this._useThemes = true;

                    // The themed renderer is built from the theme descriptor on the Office2010Blue
                    // base and applied with UpdateProperties before derived classes are notified.
                    _visualStyleRenderer = (IVsrRangeSlider)VisualStyleDescriptor.GetRenderer(this.GetType(), C1.Win.GaldaZo.VisualStyle.Office2010Blue, themeDescriptor);
                    _visualStyleRenderer.UpdateProperties(this);

                    this.OnThemeChanged(this._themeProxy);
                }
                else
                {
                    // A named style from the theme turns theme mode off and goes through the
                    // VisualStyle setter, which ignores the assignment when that style is already
                    // current.
                    this._useThemes = false;
                    this.VisualStyle = visualStyle;
                }
            }

            // Repaint in every case, since each branch can change the renderer or the style
            // values.
            this.Invalidate();
        }

        /// <summary>
        /// Empty hook for derived controls, called only after a Custom-style theme has been applied
        /// and its renderer is in place.
        /// </summary>
        internal virtual void OnThemeChanged(C1ThemeProxy themeProxy)
        {
        }


        #endregion

    }


}
