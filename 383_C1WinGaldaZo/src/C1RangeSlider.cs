using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Util.Win;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Enables numeric data selection over a range while supporting additional visual styles.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	[LicenseProvider]
	[ToolboxBitmap(typeof(C1RangeSlider), "C1RangeSlider.png")]
	[Designer(typeof(C1RangeSliderDesigner))]
	[C1Description("C1RangeSlider", "Enables numeric data selection over a range while supporting additional visual styles.")]
	[DefaultEvent("ValueChanged")]
	public class C1RangeSlider : Control, IVisualStyleHolder, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IC1ThemeControlEx2, C1.Win.C1Themes.Shared.IC1ThemeControlEx
	{
		#region Fields

		private const int _barSize = 2;
		private const int _thumbSize = 10;

		private static readonly object EVENT_VisualStyleChanged = new object();

		private enum RangeSliderFocusedPart
		{
			Control,
			LowerThumb,
			UpperThumb
		}

		// fields for property value
		private double _lowerValue;
		private double _upperValue = 100;

		private double _minimum;
		private double _maximum = 100;
		private double _smallChange = 0.1;
		private double _largeChange = 5;
		private Orientation _orientation;
		private bool _isDirectionReversed;
		private bool _isRangeBarVisible = true;
		private RangeSliderScrollBehavior _scrollBehavior = RangeSliderScrollBehavior.Thumb;

		private GraphicsPath _lowerThumbPath;
		private GraphicsPath _upperThumbPath;

		private VisualStyle _visualStyle;
		
		//fields for property collection
		private RangeSliderStyleCollection _rangeSliderStyle;

		//fields for drawing
		private Rectangle _workingArea;

		private Rectangle _bar;

		private Rectangle _lowerThumbRectPreviewWorkingArea;
		private Rectangle _upperThumbRectPreviewWorkingArea;

		private Rectangle _lowerThumbRectPreview;
		private Rectangle _upperThumbRectPreview;

		private Rectangle _lowerThumbRectWorkingArea;
		private Rectangle _upperThumbRectWorkingArea;

		private Rectangle _lowerThumbRect;
		private Rectangle _upperThumbRect;

		private GraphicsPath _lowerThumbWorkingArea;
		private GraphicsPath _upperThumbWorkingArea;

		private GraphicsPath _lowerThumb;
		private GraphicsPath _upperThumb;

		//fields for mouse behavior
		private bool _isMouseLowerThumbPressed;
		private bool _isMouseUpperThumbPressed;
		private bool _isMouseBetweenThumbsPressed;

		private bool _isMouseLowerThumbHot;
		private bool _isMouseUpperThumbHot;

		//fields for keyboard behavior
		private RangeSliderFocusedPart _focusedPart;

		private bool _focusedWithTab;
		private bool _focusedWithDirectTab;

		//fields for reversed direction
		private int _mouseClickThumbOffset;

		private double _diffBetweenValues;
		private Point _previousMousePosition;

		private IVsrRangeSlider _visualStyleRenderer;

		private AmbientPropertyWatcher _ambientVisualStyleMonitor;
		private bool _updatingVisualStyle;

		public C1RangeSlider()
		{
			ProviderInfo.Validate(typeof(C1RangeSlider), this);

			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable |
				     ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, false);

			_rangeSliderStyle = new RangeSliderStyleCollection(this);
			// The control starts with the System renderer. VisualStyle and themes may later
			// replace it.
			_visualStyleRenderer = (IVsrRangeSlider)VisualStyleDescriptor.GetRenderer(GetType(), VisualStyle.System, null);

			_ambientVisualStyleMonitor = new AmbientPropertyWatcher(this, "VisualStyle");

			// The style collection must exist before the renderer writes its colours into it.
			if (!_useThemes)
				_visualStyleRenderer.SetRangeSliderStyle(this);

			// The step sizes are assigned through their setters so the cross-clamping between them
			// applies. SmallChange goes first so it is not limited by a smaller LargeChange.
			SmallChange = 0.1;
			LargeChange = 5;
			ScrollBehavior = RangeSliderScrollBehavior.Thumb;
		}

		/// <summary>
		/// Releases the unmanaged resources used by a control and its child controls,
		/// and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_ambientVisualStyleMonitor != null)
				{
					// The monitor is released only on managed disposal, before the base control
					// tears down.
					_ambientVisualStyleMonitor.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Public fields

		#region Data

		/// <summary>
		/// Gets or sets the current lower magnitude of the range control.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1RangeSlider.LowerValue", "Gets or sets the current lower magnitude of the range control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(0)]
		public double LowerValue
		{
			get
			{
				return _lowerValue;
			}

			set
			{
				double lowerValue = _lowerValue;
				// LowerValue is clamped to [Minimum, UpperValue]. Example: with upper at 20,
				// setting LowerValue to 30 stores 20. Events fire only when the stored value
				// actually changes.
				_lowerValue = Math.Min(Math.Max(_minimum, value), _upperValue);
				if (lowerValue != _lowerValue)
				{
					// LowerValueChanged is raised before the general ValueChanged.
					OnLowerValueChanged(EventArgs.Empty);
					OnValueChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the current upper magnitude of the range control.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1RangeSlider.UpperValue", "Gets or sets the current upper magnitude of the range control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(100)]
		public double UpperValue
		{
			get
			{
				return _upperValue;
			}

			set
			{
				double upperValue = _upperValue;
				// UpperValue is clamped to [LowerValue, Maximum]. When moving both values, the one
				// that widens the range must be set first, or the other setter will clamp it.
				_upperValue = Math.Max(Math.Min(_maximum, value), _lowerValue);
				if (upperValue != _upperValue)
				{
					OnUpperValueChanged(EventArgs.Empty);
					OnValueChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum possible value of the range element.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1RangeSlider.Minimum", "Gets or sets the minimum possible value of the range element.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(0)]
		public double Minimum
		{
			get
			{
				return _minimum;
			}

			set
			{
				double oldMin = _minimum;
				// Minimum cannot exceed Maximum. If it would equal Maximum, it is reset to 0.
				// Example: with Maximum 100, setting Minimum to 100 stores 0.
				_minimum = Math.Min(value, _maximum);

				if (_minimum == _maximum)
					_minimum = 0;

				// The values are re-clamped through their setters so change events fire when the
				// new bound moves them.
				UpperValue = Math.Max(_minimum, _upperValue);
				LowerValue = Math.Max(_minimum, _lowerValue);

				if (oldMin != _minimum)
					Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the maximum possible value of the range element.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1RangeSlider.Maximum", "Gets or sets the maximum possible value of the range element.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(100)]
		public double Maximum
		{
			get
			{
				return _maximum;
			}

			set
			{
				double oldMax = _maximum;

				// Maximum cannot drop below Minimum. If it would equal Minimum, it is reset to
				// 100, or keeps its old value when 100 is not above Minimum.
				_maximum = Math.Max(value, _minimum);

				if (_minimum == _maximum)
					_maximum = (_minimum < 100.0) ? 100.0 : oldMax;

				LowerValue = Math.Min(_maximum, _lowerValue);
				UpperValue = Math.Min(_maximum, _upperValue);

				if (oldMax != _maximum)
					Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1RangeSlider.SmallChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(0.1)]
		public double SmallChange
		{
			get
			{
				return _smallChange;
			}
			set
			{ 
				// SmallChange is kept within [0, LargeChange]. This is why the constructor assigns
				// SmallChange before LargeChange.
				_smallChange = Math.Max(0, Math.Min(value, _largeChange)); 
			}
		}

		/// <summary>
		/// Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a large distance.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1RangeSlider.LargeChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a large distance.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(5)]
		public double LargeChange
		{
			get
			{
				return _largeChange;
			}
			set
			{ 
				// LargeChange is kept within [SmallChange, Maximum - Minimum]. Example: on range
				// 0..3, a request for 5 stores 3.
				_largeChange = Math.Max(_smallChange, Math.Min(value, _maximum - _minimum)); 
			}
		}

		#endregion

		#region Appearance

		/// <summary>
		/// Gets or sets a value indicating whether C1RangeSlider bar should be displayed.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1RangeSlider.IsRangeBarVisible", "Gets or sets a value that indicates whether C1RangeSlider bar should be displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(true)]
		public bool IsRangeBarVisible
		{
			get
			{
				return _isRangeBarVisible;
			}

			set
			{
				if (IsRangeBarVisible != value)
				{
					_isRangeBarVisible = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1RangeSlider.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(Orientation.Horizontal)]
		public Orientation Orientation
		{
			get
			{
				return _orientation;
			}

			set
			{
				if (Orientation != value)
				{
					_orientation = value;
					OnOrientationChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the direction of increasing value.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1RangeSlider.IsDirectionReversed", "Gets or sets the direction of increasing value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(false)]
		public bool IsDirectionReversed
		{
			get
			{
				return _isDirectionReversed;
			}

			set
			{
				if (IsDirectionReversed != value)
				{
					_isDirectionReversed = value;
					OnDirectionChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets how thumbs will be moved when mouse click will be performed outside selected area.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1RangeSlider.ScrollBehavior", "Gets or sets how thumbs will be moved when mouse click will be performed outside selected area.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(RangeSliderScrollBehavior.Thumb)]
		public RangeSliderScrollBehavior ScrollBehavior
		{
			get
			{
				return _scrollBehavior;
			}
			set
			{
				if (_scrollBehavior != value)
				{
					_scrollBehavior = value;
					if (Focused)
					{
						// In Control and Range behaviours, keyboard input acts on the whole
						// control, so focus moves off any single thumb.
						if (_scrollBehavior == RangeSliderScrollBehavior.None || _scrollBehavior == RangeSliderScrollBehavior.Range)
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

		/// <summary>
		/// Gets or sets custom thumb path for lower value.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1RangeSlider.LowerThumbPath", "Gets or sets custom thumb path for lower value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(null)]
		[System.ComponentModel.Browsable(false)]
		public GraphicsPath LowerThumbPath
		{
			get
			{
				return _lowerThumbPath;
			}
			set
			{
				if (LowerThumbPath != value)
				{
					_lowerThumbPath = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets custom thumb path for upper value.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1RangeSlider.UpperThumbPath", "Gets or sets custom thumb path for upper value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(null)]
		[System.ComponentModel.Browsable(false)]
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
					_upperThumbPath = value;
					Invalidate();
				}
			}
		}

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
				if (Enabled != value)
				{
					base.Enabled = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a collection of named Style objects.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1RangeSlider.Styles", "Gets or sets a collection of named Style objects.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RangeSliderStyleCollection Styles
		{
			get
			{
				return _rangeSliderStyle;
			}
			set
			{
				if (Styles != value)
				{
					_rangeSliderStyle = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Resets the Styles to their default values.
		/// </summary>
		protected virtual void ResetStyles()
		{
			Styles = new RangeSliderStyleCollection(this);
		}

		/// <summary>
		/// Determines whether the <see cref="Styles"/> should be persisted.
		/// </summary>
		/// <returns>
		/// true if the <see cref="Styles"/> should be persisted; otherwise, false.
		/// </returns>
		protected virtual bool ShouldSerializeStyles()
		{
			// Styles are serialized only in Custom visual style. Other styles rebuild them from
			// the renderer.
			return _rangeSliderStyle != null && _rangeSliderStyle.BarStyle != null && _rangeSliderStyle.ThumbStyle != null && VisualStyle == VisualStyle.Custom;
		}

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get
			{
				return _visualStyle;
			}
			set
			{
				// The guard stops re-entry while the renderer applies properties. Those property
				// setters can call back into VisualStyle through VsrHelper.
				if (!_updatingVisualStyle && VisualStyle != value)
				{
					try
					{
						_updatingVisualStyle = true;
						_visualStyle = value;
						if (_visualStyle == VisualStyle.Custom)
						{
							if (!_useThemes)
							{
								_visualStyleRenderer.SetRangeSliderStyle(this);
							}

							// Custom keeps the current renderer. Its values are reset instead of
							// updated.
							_visualStyleRenderer.ResetProperties(this);
						}
						else
						{
							// Other styles first switch the renderer to match the style, then push
							// that style's values.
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
						_updatingVisualStyle = false;
					}
				}

				// The internal notification runs on every set, even when the value is unchanged or
				// re-entrant.
				OnVisualStyleChangedInternal();
			}
		}

        /// <include file='..\..\..\..\Ref\Controls\Input\GaldaZo\ApiDocs_Input~C1.Win.GaldaZo.C1RangeSlider.VisualStyleChangedInternal.html' path='docs/doc[@for="C1RangeSlider.VisualStyleChangedInternal"]/*' />
        [Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotPrune]
        internal event EventHandler VisualStyleChangedInternal;
        private void OnVisualStyleChangedInternal()
		{
            if (VisualStyleChangedInternal != null)
            {
                VisualStyleChangedInternal(this, new EventArgs());
            }
		}
		
		/// <summary>
		/// Resets the VisualStyle to their default values.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			// When the value comes from an ambient source it is left alone; there is nothing local
			// to reset.
			if (_ambientVisualStyleMonitor.CanApply)
				return;

			VisualStyle = VisualStyle.Custom;
			_ambientVisualStyleMonitor.Refresh();
		}

		/// <summary>
		/// Determines whether the <see cref="VisualStyle"/> should be persisted.
		/// </summary>
		/// <returns>
		/// true if the <see cref="VisualStyle"/> should be persisted; otherwise, false.
		/// </returns>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
				return false;

			return VisualStyle != VisualStyle.Custom;
		}
		
		/// <summary>
		/// Raises the <see cref="VisualStyleChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)this.Events[EVENT_VisualStyleChanged];

			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="VisualStyle"/> property has changed.
		/// </summary>
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		[C1Category("Property Changed")]
		public event EventHandler VisualStyleChanged
		{
			add
			{
				Events.AddHandler(EVENT_VisualStyleChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_VisualStyleChanged, value);
			}
		}
		
		/// <summary>
		/// Base style of control's visual style.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get
			{
				return _visualStyleRenderer.VisualStyle;
			}
			set
			{
				// The renderer is replaced only when the base style actually differs, because
				// getting a renderer is not free.
				if (_visualStyleRenderer.VisualStyle != value)
				{
					_visualStyleRenderer = (IVsrRangeSlider)VisualStyleDescriptor.GetRenderer(GetType(), value, null);
				}
				if (_visualStyle != value)
				{
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the VisualStyleBaseStyle to their default values.
		/// </summary>
		protected virtual void ResetVisualStyleBaseStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
				return;
			VisualStyleBaseStyle = VisualStyle.System;
		}

		/// <summary>
		/// Determines whether the <see cref="VisualStyleBaseStyle"/> should be persisted.
		/// </summary>
		/// <returns>
		/// true if the <see cref="VisualStyleBaseStyle"/> should be persisted; otherwise, false.
		/// </returns>
		protected virtual bool ShouldSerializeVisualStyleBaseStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
				return false;
			return VisualStyleBaseStyle != VisualStyle.System;
		}

		internal IVsrRangeSlider VisualStyleRenderer
		{
			get
			{
				return _visualStyleRenderer;
			}
		}

		#endregion

		#region PropertyChanged

		/// <summary>
		/// Fires when the LowerValue property changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1RangeSlider.LowerValueChanged", "Fires when the LowerValue property changes.")]
		public event EventHandler LowerValueChanged;
		/// <summary>
		/// The virtual method wrapping the LowerValueChanged event.
		/// </summary>
		protected virtual void OnLowerValueChanged(EventArgs e)
		{
			if (LowerValueChanged != null)
			{
				LowerValueChanged(this, e);
			}
		}

		/// <summary>
		/// Fires when the UpperValue property changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1RangeSlider.UpperValueChanged", "Fires when the UpperValue property changes.")]
		public event EventHandler UpperValueChanged;
		/// <summary>
		/// The virtual method wrapping the UpperValueChanged event.
		/// </summary>
		protected virtual void OnUpperValueChanged(EventArgs e)
		{
			if (UpperValueChanged != null)
			{
				UpperValueChanged(this, e);
			}
		}

		/// <summary>
		/// Fires when any of the properties: LowerValue or UpperValue changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1RangeSlider.ValueChanged", "Fires when any of the properties: LowerValue or UpperValue changes.")]
		public event EventHandler ValueChanged;
		/// <summary>
		/// The virtual method wrapping the ValueChanged event.
		/// </summary>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}

		/// <summary>
		/// Fires when the Orientation property changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1RangeSlider.OrientationChanged", "Fires when the Orientation property changes.")]
		public event EventHandler OrientationChanged;
		/// <summary>
		/// The virtual method wrapping the OrientationChanged event.
		/// </summary>
		protected virtual void OnOrientationChanged(EventArgs e)
		{
			if (OrientationChanged != null)
			{
				OrientationChanged(this, e);
			}
		}

		/// <summary>
		/// Fires when the IsDirectionReversed property changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1RangeSlider.DirectionChanged", "Fires when the IsDirectionReversed property changes.")]
		public event EventHandler DirectionChanged;
		/// <summary>
		/// The virtual method wrapping the DirectionChanged event.
		/// </summary>
		protected virtual void OnDirectionChanged(EventArgs e)
		{
			if (DirectionChanged != null)
			{
				DirectionChanged(this, e);
			}
		}

		#endregion

		#endregion

		#region Other code

		#region On...

		/// <summary>
		/// Raises the <see cref="M:System.Windows.Forms.Control.OnPaint(PaintEventArgs)"></see> method.
		/// It contains the logic for painting.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			DrawSlider(e);
		}

        /// <summary>
        /// Raises the <see cref="OnMouseLeave"/> method.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
		{
			if (Enabled)
			{
				base.OnMouseLeave(e);

				// Leaving the control clears all pressed and hot state, which ends any drag in
				// progress.
				_isMouseLowerThumbPressed = false;
				_isMouseUpperThumbPressed = false;
				_isMouseBetweenThumbsPressed = false;
				_isMouseLowerThumbHot = false;
				_isMouseUpperThumbHot = false;

				Invalidate();
			}
		}
        /// <summary>
        /// Raises the <see cref="OnMouseDown"/> method.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
		{
			if (Enabled)
			{
				base.OnMouseDown(e);

				if (e.Button == MouseButtons.Left)
				{
					// Capture keeps mouse moves coming while a thumb is dragged outside the
					// control.
					Capture = true;
					Focus();

					Point mouse = e.Location;

					if (_orientation == Orientation.Horizontal)
					{
						// The assignment inside the condition sets the pressed flag as it tests.
						// The lower thumb is tested first, so it wins when the thumbs overlap.
						if (_isMouseLowerThumbPressed = _lowerThumbRect.Contains(mouse))
						{
							// The grab offset inside the thumb is stored so the thumb does not
							// jump to the cursor during the drag. The value maths subtracts it
							// from every later mouse position.
							_mouseClickThumbOffset = mouse.X - _lowerThumbRectWorkingArea.X;

							if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
								_focusedPart = RangeSliderFocusedPart.LowerThumb;

							Invalidate();
						}
						else if (_isMouseUpperThumbPressed = _upperThumbRect.Contains(mouse))
						{
							_mouseClickThumbOffset = mouse.X - _upperThumbRectWorkingArea.X;

							if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
								_focusedPart = RangeSliderFocusedPart.UpperThumb;

							Invalidate();
						}
						else if (!CheckDirectionReversed())
						{
							if (_lowerThumbRectWorkingArea.X < mouse.X && mouse.X < _upperThumbRectWorkingArea.X)
							{
								// Mouse between thumbs.
								_isMouseBetweenThumbsPressed = true;
								_mouseClickThumbOffset = mouse.X - _lowerThumbRectWorkingArea.X;
								// The current width of the range is captured at press time. Later
								// drags hold this width constant while both thumbs move.
								_diffBetweenValues = UpperValue - LowerValue;
								Invalidate();
							}
							else if (mouse.X < _lowerThumbRectWorkingArea.X)
							{
								// Mouse before lower thumb.
								ChangeLowerValueByAmount(-LargeChange);
							}
							else if (_upperThumbRectWorkingArea.X < mouse.X)
							{
								// Mouse after upper thumb.
								ChangeUpperValueByAmount(LargeChange);
							}
						}
						else
						{
							// In reversed horizontal layout the upper thumb is on the left, so the
							// between test and the before/after tests are mirrored.
							if (_upperThumbRectWorkingArea.X < mouse.X && mouse.X < _lowerThumbRectWorkingArea.X)
							{
								// Mouse between thumbs.
								_isMouseBetweenThumbsPressed = true;
								_mouseClickThumbOffset = mouse.X - _lowerThumbRectWorkingArea.X;
								_diffBetweenValues = UpperValue - LowerValue;
								Invalidate();
							}
							else if (mouse.X < _upperThumbRectWorkingArea.X)
							{
								// Mouse before upper thumb.
								ChangeUpperValueByAmount(LargeChange);
							}
							else if (_lowerThumbRectWorkingArea.X < mouse.X)
							{
								// Mouse after lower thumb.
								ChangeLowerValueByAmount(-LargeChange);
							}
						}
					}
					else
					{
						if (_isMouseLowerThumbPressed = _lowerThumbRect.Contains(mouse))
						{
							_mouseClickThumbOffset = mouse.Y - _lowerThumbRectWorkingArea.Y;

							if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
								_focusedPart = RangeSliderFocusedPart.LowerThumb;

							Invalidate();
						}
						else if (_isMouseUpperThumbPressed = _upperThumbRect.Contains(mouse))
						{
							_mouseClickThumbOffset = mouse.Y - _upperThumbRectWorkingArea.Y;

							if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
								_focusedPart = RangeSliderFocusedPart.UpperThumb;

							Invalidate();
						}
						else if (!CheckDirectionReversed())
						{
							// In normal vertical layout the upper thumb is on top, so the smaller
							// Y belongs to the upper thumb.
							if (_upperThumbRectWorkingArea.Y < mouse.Y && mouse.Y < _lowerThumbRectWorkingArea.Y)
							{
								// Mouse between thumbs.
								_isMouseBetweenThumbsPressed = true;
								_mouseClickThumbOffset = mouse.Y - _lowerThumbRectWorkingArea.Y;
								_diffBetweenValues = UpperValue - LowerValue;
								Invalidate();
							}
							else if (mouse.Y < _upperThumbRectWorkingArea.Y)
							{
								// Mouse before upper thumb.
								ChangeUpperValueByAmount(LargeChange);
							}
							else if (_lowerThumbRectWorkingArea.Y < mouse.Y)
							{
								// Mouse after lower thumb.
								ChangeLowerValueByAmount(-LargeChange);
							}
						}
						else
						{
							if (_lowerThumbRectWorkingArea.Y < mouse.Y && mouse.Y < _upperThumbRectWorkingArea.Y)
							{
								// Mouse between thumbs.
								_isMouseBetweenThumbsPressed = true;
								_mouseClickThumbOffset = mouse.Y - _lowerThumbRectWorkingArea.Y;
								_diffBetweenValues = UpperValue - LowerValue;
								Invalidate();
							}
							else if (mouse.Y < _lowerThumbRectWorkingArea.Y)
							{
								// Mouse before lower thumb.
								ChangeLowerValueByAmount(-LargeChange);
							}
							else if (_upperThumbRectWorkingArea.Y < mouse.Y)
							{
								// Mouse after upper thumb.
								ChangeUpperValueByAmount(LargeChange);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Raises the <see cref="OnMouseMove"/> method.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (Enabled)
			{
				base.OnMouseMove(e);

				Point mouse = e.Location;
				Point prevMouse = this._previousMousePosition;

				bool oldIsMouseLowerThumbHot = _isMouseLowerThumbHot;
				bool oldIsMouseUpperThumbHot = _isMouseUpperThumbHot;

				_isMouseLowerThumbHot = _lowerThumbRect.Contains(mouse);
				_isMouseUpperThumbHot = _upperThumbRect.Contains(mouse);

				if (oldIsMouseLowerThumbHot != _isMouseLowerThumbHot || oldIsMouseUpperThumbHot != _isMouseUpperThumbHot)
				{
					Invalidate();
				}

				// A drag applies only while the mouse is captured and the left button is still
				// down.
				if (Capture & (e.Button == MouseButtons.Left))
				{
					if (_orientation == Orientation.Horizontal)
					{
						if (_isMouseLowerThumbPressed)
						{
							// Moving lower thumb.
							if (!CheckDirectionReversed())
							{
								// Calculate how to change value.
								LowerValue = CalculateMouseLowerValueHorizontalNotReversed(mouse);
							}
							// Reverse direction.
							else
							{
								// Calculate how to change value.
								LowerValue = CalculateMouseLowerValueHorizontalReversed(mouse);
							}
						}
						else if (_isMouseUpperThumbPressed)
						{
							// Moving upper thumb.
							if (!CheckDirectionReversed())
							{
								// Calculate how to change value.
								UpperValue = CalculateMouseUpperValueHorizontalNotReversed(mouse);
							}
							else
							{
								// Calculate how to change value.
								UpperValue = CalculateMouseUpperValueHorizontalReversed(mouse);
							}
						}
						else if (_isMouseBetweenThumbsPressed && _previousMousePosition != mouse)
						{
							// Moving both thumbs.
							if (!CheckDirectionReversed())
							{
								// Calculate how to change value.
								LowerValue = CalculateMouseLowerValueHorizontalNotReversed(mouse);
							}
							else
							{
								// Calculate how to change value.
								LowerValue = CalculateMouseLowerValueHorizontalReversed(mouse);
							}
							// Dragging the selected area keeps its width. UpperValue is derived
							// from the new LowerValue, and if Maximum clamps it, LowerValue is
							// pulled back by the same width. Example: range 0..100, width 20, drag
							// lower to 90: upper clamps to 100, so lower becomes 80.
							UpperValue = LowerValue + _diffBetweenValues;
							if (UpperValue >= Maximum)
							{
								// This reassignment matters only when UpperValue was clamped.
								// Otherwise it sets LowerValue to the value it already has, and no
								// event fires.
								LowerValue = UpperValue - _diffBetweenValues;
							}
						}
					}
					else
					{
						if (_isMouseLowerThumbPressed)
						{
							// Moving lower thumb.
							if (!CheckDirectionReversed())
							{
								// Calculate how to change the value.
								LowerValue = CalculateMouseLowerValueVerticalNotReversed(mouse);
							}
							else
							{
								// Calculate how to change value.
								LowerValue = CalculateMouseLowerValueVerticalReversed(mouse);
							}
						}
						else if (_isMouseUpperThumbPressed)
						{
							// Moving upper thumb.
							if (!CheckDirectionReversed())
							{
								// Calculate how to change the value.
								UpperValue = CalculateMouseUpperValueVerticalNotReversed(mouse);
							}
							else
							{
								// Calculate how to change value.
								UpperValue = CalculateMouseUpperValueVerticalReversed(mouse);
							}
						}
						else if (_isMouseBetweenThumbsPressed && _previousMousePosition != mouse)
						{
							// Moving both thumbs.
							if (!CheckDirectionReversed())
							{
								// Calculate how to change the value.
								LowerValue = CalculateMouseLowerValueVerticalNotReversed(mouse);
							}
							else
							{
								// Calculate how to change value.
								LowerValue = CalculateMouseLowerValueVerticalReversed(mouse);
							}
							UpperValue = LowerValue + _diffBetweenValues;
							if (UpperValue >= Maximum)
							{
								LowerValue = UpperValue - _diffBetweenValues;
							}
						}
					}
				}

				// The previous position is recorded on every move, including hover, so the first
				// drag move is compared with the last hover point.
				_previousMousePosition = mouse;
			}
		}
		/// <summary>
		/// Raises the <see cref="OnMouseUp"/> method.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (Enabled)
			{
				base.OnMouseUp(e);

				Capture = false;

				Point mouse = e.Location;

				_isMouseLowerThumbPressed = false;
				_isMouseUpperThumbPressed = false;
				_isMouseBetweenThumbsPressed = false;
				// The hot state is recomputed at release so a thumb still under the cursor stays
				// highlighted.
				_isMouseLowerThumbHot = _lowerThumbRect.Contains(mouse);
				_isMouseUpperThumbHot = _upperThumbRect.Contains(mouse);

				Invalidate();
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			// Any upward wheel notch steps up by SmallChange, and any other delta steps down. The
			// size of the delta is not used.
			if (e.Delta > 0)
			{
				IncreaseValue(SmallChange);
			}
			else
			{
				DecreaseValue(SmallChange);
			}
		}

		/// <summary>
		/// Raises the <see cref="M:System.Windows.Forms.Control.OnEnter"></see> method.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);

			_focusedWithTab = Win32.IsTabKeyPressed();
			// Shift held on entry means focus arrived by reverse tabbing, so OnGotFocus then puts
			// focus on the upper thumb instead of the lower one.
			_focusedWithDirectTab = ((ModifierKeys & Keys.Shift) == 0);
		}

		/// <summary>
		/// Raises the <see cref="M:System.Windows.Forms.Control.OnGotFocus"></see> method.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			// In Control and Range behaviours, focus always goes to the whole control. With Thumb
			// behaviour, focus lands on a thumb only when reached by Tab. A mouse press sets the
			// thumb itself.
			if (_scrollBehavior == RangeSliderScrollBehavior.None || _scrollBehavior == RangeSliderScrollBehavior.Range)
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
		/// Raises the <see cref="M:System.Windows.Forms.Control.OnLostFocus"></see> method.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			// When focus is lost, the focus marker goes back to the whole control, so no thumb
			// rectangle is drawn next time.
			_focusedPart = RangeSliderFocusedPart.Control;
			Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="M:System.Windows.Forms.Control.OnPreviewKeyDown"></see> method.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			Keys keyCode = e.KeyCode;
			bool shiftPressed = ((e.Modifiers & Keys.Shift) != 0);

			// Tab is claimed as an input key only when it would move between the thumbs: forward
			// from the lower thumb, or back from the upper thumb. Otherwise Tab leaves the
			// control. Arrow keys are always claimed so the form does not move focus.
			if ((keyCode == Keys.Tab && TabStop && ((!shiftPressed && _focusedPart == RangeSliderFocusedPart.LowerThumb)
				|| (shiftPressed && _focusedPart == RangeSliderFocusedPart.UpperThumb))) || (keyCode == Keys.Left || keyCode == Keys.Up || keyCode == Keys.Right || keyCode == Keys.Down))
			{
				e.IsInputKey = true;
			}
		}

		/// <summary>
		/// Raises the <see cref="M:System.Windows.Forms.Control.OnKeyDown"></see> method.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"></see> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.KeyCode == Keys.Tab)
			{
				bool shiftPressed = (e.Modifiers & Keys.Shift) != 0;
				// Tab moves focus from the lower thumb to the upper one, and Shift+Tab moves it
				// back. This matches the cases claimed in OnPreviewKeyDown.
				if (_focusedPart == RangeSliderFocusedPart.LowerThumb && !shiftPressed)
				{
					_focusedPart = RangeSliderFocusedPart.UpperThumb;
					Invalidate();
				}
				else
				{
					if (_focusedPart == RangeSliderFocusedPart.UpperThumb && shiftPressed)
					{
						_focusedPart = RangeSliderFocusedPart.LowerThumb;
						Invalidate();
					}
				}
			}
			else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down)
			{
				DecreaseValue(SmallChange);
			}
			else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up)
			{
				IncreaseValue(SmallChange);
			}
			else if (e.KeyCode == Keys.PageDown)
			{
				// PageDown increases and PageUp decreases, the opposite of the arrow-key mapping
				// by screen position.
				IncreaseValue(LargeChange);
			}
			else if (e.KeyCode == Keys.PageUp)
			{
				DecreaseValue(LargeChange);
			}
		}

		private void ChangeLowerValueByAmount(double amount)
		{
			if (this.ScrollBehavior == RangeSliderScrollBehavior.Thumb)
			{
				// Thumb behaviour moves only the one value. Range behaviour moves both; Control
				// behaviour ignores the request.
				this.LowerValue += amount;
			}
			else if (this.ScrollBehavior == RangeSliderScrollBehavior.Range)
			{
				double oldLowerValue = this.LowerValue;
				this.LowerValue += amount;
				// The partner value moves by the change actually applied after clamping, not by
				// the requested amount. So the range keeps its width at a bound. Example: lower 2,
				// upper 12, Minimum 0, amount -5: lower becomes 0, so upper moves by -2 to 10.
				this.UpperValue += this.LowerValue - oldLowerValue;
			}
		}

		private void ChangeUpperValueByAmount(double amount)
		{
			if (this.ScrollBehavior == RangeSliderScrollBehavior.Thumb)
			{
				this.UpperValue += amount;
			}
			else if (this.ScrollBehavior == RangeSliderScrollBehavior.Range)
			{
				double oldUpperValue = this.UpperValue;
				this.UpperValue += amount;
				// The same width-keeping rule applies when the upper value leads. Upper is clamped
				// first, and lower follows by the applied change.
				this.LowerValue += this.UpperValue - oldUpperValue;
			}
		}

		#endregion

		#endregion

		#region Private methods

		#region Drawing

		/// <summary>
		/// Drawing C1RangeSlider.
		/// </summary>
		private void DrawSlider(PaintEventArgs e)
		{
			// Defines the area where ranngeSlider elements will be drawn.
			_workingArea = new Rectangle(ClientRectangle.X + Padding.Left, ClientRectangle.Y + Padding.Top, Math.Max(20, ClientRectangle.Width - (Padding.Left + Padding.Right)), Math.Max(20, ClientRectangle.Height - (Padding.Top + Padding.Bottom)));

			// Thumb geometry is built in two passes. The first pass, with false, uses the fixed
			// thumb size to make preview rects. CreateThumbsShapes builds the paths from those
			// rects and then runs the second pass, with true, to measure the real shapes. This
			// order must hold, because each pass reads what the previous step produced.
			CalculateThumbsRects(false);
			CreateThumbsShapes();

			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			// Draw focus.
			if (ShowFocusCues && Focused && _focusedPart == RangeSliderFocusedPart.Control)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, this.ClientRectangle);
			}
			int angle = (_orientation == Orientation.Horizontal) ? 90 : 0;

			// Drawing bar.
			if (this._isRangeBarVisible)
			{
				CalculateBarRect();
				DrawBar(e.Graphics, angle);
			}

			// Antialiasing is turned off for the selected area and focus rectangles so their edges
			// stay on whole pixels. It is turned back on for the thumbs.
			e.Graphics.SmoothingMode = SmoothingMode.None;

			// Drawing selected area.
			if (_rangeSliderStyle.BarStyle.SelectedAreaColor != Color.Empty)
			{
				DrawSelectedArea(e.Graphics);
			}
			if (Focused)
			{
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

			// Drawing thumbs.
			DrawThumbs(e.Graphics, angle);
		}

		#endregion

		#region Calculations

		#region Values for Range Slider calculations

		/// <summary>
		/// Calculates the entire size of the slider in values.
		/// </summary>
		private double CalculateSliderSize()
		{
			return (_maximum - _minimum);
		}

		#endregion

		#region Values for horizontal, not reversed Range Slider

		/// <summary>
		/// Calculates thumb's position on the slider in pixels.
		/// </summary>
		private double CalculateThumnPosOnSliderHorizontal(Point mousePosition)
		{
			// Pixel position of the thumb's leading edge along the track, relative to the padded
			// origin. It excludes the grab offset, so it lines up with the lowerX/upperX used in
			// CalculateThumbsRects.
			return mousePosition.X - _mouseClickThumbOffset - this.Padding.Left;
		}

		/// <summary>
		/// Calculates how many thumb's positions units each value has.
		/// </summary>
		private double CalculateThumbPosDiffSizeHorizontal(
		  double sliderSize)
		{
			// Value units per pixel. Both thumb widths are removed because the lower thumb ends
			// where the upper thumb's travel begins. Example: working width 220, thumbs 10 each,
			// range 0..100 gives 100 / 200 = 0.5 per pixel.
			return sliderSize / (_workingArea.Width - (_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width));
		}

		private double CalculateMouseLowerValueHorizontalNotReversed(Point mousePosition)
		{
			double positionX = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posRatio = CalculateThumbPosDiffSizeHorizontal(sliderSize);

			// Example at 0.5 per pixel: mouse X 60, grab offset 5, padding 0 gives position 55, so
			// LowerValue = 27.5 when Minimum is 0.
			return positionX * posRatio + _minimum;
		}
		
		private double CalculateMouseLowerValueHorizontalReversed(Point mousePosition)
		{
			double positionX = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posRatio = CalculateThumbPosDiffSizeHorizontal(sliderSize);

			// In reversed layout, value grows right to left. The upper thumb occupies the leading
			// pixels, so its width is removed and the result is measured back from the full range.
			return sliderSize - (positionX - _upperThumbRectWorkingArea.Width) * posRatio + _minimum;
		}

		private double CalculateMouseUpperValueHorizontalNotReversed(Point mousePosition)
		{
			double positionX = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posRatio = CalculateThumbPosDiffSizeHorizontal(sliderSize);

			// The upper thumb is drawn after the lower thumb's width, so that width is taken off
			// first. This mirrors the "+ lowerWidth" added when upperX is computed.
			return (positionX - _lowerThumbRectWorkingArea.Width) * posRatio + _minimum;
		}

		private double CalculateMouseUpperValueHorizontalReversed(Point mousePosition)
		{
			double positionX = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posRatio = CalculateThumbPosDiffSizeHorizontal(sliderSize);

			return sliderSize - positionX * posRatio + _minimum;
		}

		#endregion

		#region Calc for vertical, not reversed Range Slider

		/// <summary>
		/// Calculates thumb's position on the slider in pixels.
		/// </summary>
		private double CalculateThumnPosOnSliderVertical(Point mousePosition)
		{
			return mousePosition.Y - _mouseClickThumbOffset - this.Padding.Top;
		}

		/// <summary>
		/// Calculates how many thumb's positions units each value has.
		/// </summary>
		private double CalculateThumbPosDiffSizeVertical(
		  double sliderSize)
		{
			return sliderSize / (_workingArea.Height - (_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height));
		}

		private double CalculateMouseLowerValueVerticalNotReversed(Point mousePosition)
		{
			double posY = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posRatio = CalculateThumbPosDiffSizeVertical(sliderSize);

			// Vertical layout grows upward by default, so pixels count down from the top and are
			// subtracted from the full range. The upper thumb sits above the lower one, so its
			// height is removed first.
			return sliderSize - (posY - _upperThumbRectWorkingArea.Height) * posRatio + _minimum;
		}

		private double CalculateMouseLowerValueVerticalReversed(Point mousePosition)
		{
			double posY = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posRatio = CalculateThumbPosDiffSizeVertical(sliderSize);

			// In reversed vertical layout, value grows downward from the top edge with no thumb
			// offset.
			return posY * posRatio + _minimum;
		}
		private double CalculateMouseUpperValueVerticalNotReversed(Point mousePosition)
		{
			double posY = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posRatio = CalculateThumbPosDiffSizeVertical(sliderSize);

			// The upper thumb is topmost in normal vertical layout, so no thumb size is subtracted
			// before inverting.
			return sliderSize - posY * posRatio + _minimum;
		}

		private double CalculateMouseUpperValueVerticalReversed(Point mousePosition)
		{
			double posY = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posRatio = CalculateThumbPosDiffSizeVertical(sliderSize);

			// In reversed vertical layout the lower thumb is on top, so its height precedes the
			// upper thumb's travel.
			return (posY - _lowerThumbRectWorkingArea.Height) * posRatio + _minimum;
		}
		#endregion

		#region Thumbs

		/// <summary>
		/// Calculates thumb rects.
		/// </summary>
		/// <param name="recalculate">If false, rects will be calculated without borders, otherwise with borders.</param>
		private void CalculateThumbsRects(bool recalculate)
		{
			// Calculations depend on the orientation.
			double sliderSize = CalculateSliderSize();
			double valueAtPixelRatio;

			int lowerX, upperX;
			int lowerY, upperY;

			int lowerWidth, upperWidth;
			int lowerHeight, upperHeight;

			// Calculate positions for horizontal orientation.
			if (_orientation == Orientation.Horizontal)
			{
				//
				// Calculating lower thumb Rect.
				//

				if (_lowerThumbPath == null)
				{
					lowerY = _workingArea.Y;
					// On the second pass the width comes from the actual shape bounds instead of
					// the fixed size, so the hit rectangles match what is drawn.
					lowerWidth = (recalculate) ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Width : _thumbSize;
					lowerHeight = _workingArea.Height;
				}
				else
				{
					Rectangle rect = Rectangle.Round(_lowerThumbPath.GetBounds());
					// A custom path is centred across the track using its own bounds. This offset
					// is relative to the working area and does not add _workingArea.Y.
					lowerY = (_workingArea.Height - rect.Height) / 2;
					lowerWidth = rect.Width;
					lowerHeight = rect.Height;
				}

				//
				// Calculating upper thumb Rect.
				//

				if (_upperThumbPath == null)
				{
					upperY = _workingArea.Y;
					upperWidth = (recalculate) ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Width : _thumbSize;
					upperHeight = _workingArea.Height;
				}
				else
				{
					Rectangle rect = Rectangle.Round(_upperThumbPath.GetBounds());
					upperY = (_workingArea.Height - rect.Height) / 2;
					upperWidth = rect.Width;
					upperHeight = rect.Height;
				}

				//
				// Calculating lower and upper X position.
				//

				// Calculates how many pixels each value has.
				valueAtPixelRatio = (_workingArea.Width - (lowerWidth + upperWidth)) / sliderSize;
				
				if (!CheckDirectionReversed())
				{
					// Calculating how much pixels from the left should be drown.
					lowerX = (int)((_lowerValue - _minimum) * valueAtPixelRatio + _workingArea.X);
					
					// Calculating how much pixels from the left should be drown.
					upperX = (int)((_upperValue - _minimum) * valueAtPixelRatio + lowerWidth + _workingArea.X);
				}
				else
				{
					// Calculating how much pixels from the left should be drown.
					lowerX = (int)((sliderSize - (_lowerValue - _minimum)) * valueAtPixelRatio + upperWidth + _workingArea.X);
					
					// Calculating how much pixels from the left should be drown.
					upperX = (int)((sliderSize - (_upperValue - _minimum)) * valueAtPixelRatio + _workingArea.X);
				}
			}
			// Calculate positions for vertical orientation.
			else
			{
				//
				// Calculating lower thumb Rect.
				//

				if (_lowerThumbPath == null)
				{
					lowerX = _workingArea.X;
					lowerWidth = _workingArea.Width;
					lowerHeight = (recalculate) ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Height : _thumbSize;
				}
				else
				{
					Rectangle rect = Rectangle.Round(_lowerThumbPath.GetBounds());
					lowerX = (_workingArea.Width - rect.Width) / 2;
					lowerWidth = rect.Width;
					lowerHeight = rect.Height;
				}

				//
				// Calculating upper thumb Rect.
				//

				if (_upperThumbPath == null)
				{
					upperX = _workingArea.X;
					upperWidth = _workingArea.Width;
					upperHeight = (recalculate) ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Height : _thumbSize;
				}
				else
				{
					Rectangle rect = Rectangle.Round(_upperThumbPath.GetBounds());
					upperX = (_workingArea.Width - rect.Width) / 2;
					upperWidth = rect.Width;
					upperHeight = rect.Height;
				}

				//
				// Calculating lower and upper Y position.
				//

				// Calculates how many pixels each value has.
				valueAtPixelRatio = (_workingArea.Height - (lowerHeight + upperHeight)) / sliderSize;

				if (!CheckDirectionReversed())
				{
					// Calculating how much pixels from the top should be drown.
					lowerY = (int)((sliderSize - (_lowerValue - _minimum)) * valueAtPixelRatio + upperHeight + _workingArea.Y);

					// Calculating how much pixels from the top should be drown.
					upperY = (int)((sliderSize - (_upperValue - _minimum)) * valueAtPixelRatio + _workingArea.Y);
				}
				else
				{
					// Calculating how much pixels from the top should be drown.
					lowerY = (int)((_lowerValue - _minimum) * valueAtPixelRatio + _workingArea.Y);

					// Calculating how much pixels from the top should be drown.
					upperY = (int)((_upperValue - _minimum) * valueAtPixelRatio + lowerHeight + _workingArea.Y);
				}
			}

			//
			// Saving values.
			//

			// Saving values for calculating thumbs shapes.
			if (recalculate == false)
			{
				_lowerThumbRectPreviewWorkingArea = new Rectangle(lowerX, lowerY, lowerWidth, lowerHeight);
				_upperThumbRectPreviewWorkingArea = new Rectangle(upperX, upperY, upperWidth, upperHeight);

				_lowerThumbRectPreview = new Rectangle(lowerX + Styles.ThumbStyle.Padding.Left, lowerY + Styles.ThumbStyle.Padding.Top,
				   lowerWidth - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right), lowerHeight - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom));
				_upperThumbRectPreview = new Rectangle(upperX + Styles.ThumbStyle.Padding.Left, upperY + Styles.ThumbStyle.Padding.Top,
				   upperWidth - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right), upperHeight - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom));
			}
			// Positions.
			else
			{
				_lowerThumbRectWorkingArea = new Rectangle(lowerX, lowerY, lowerWidth, lowerHeight);
				_upperThumbRectWorkingArea = new Rectangle(upperX, upperY, upperWidth, upperHeight);

				// Final Rects.
				_lowerThumbRect = new Rectangle(lowerX + Styles.ThumbStyle.Padding.Left, lowerY + Styles.ThumbStyle.Padding.Top,
				   lowerWidth - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right), lowerHeight - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom));
				_upperThumbRect = new Rectangle(upperX + Styles.ThumbStyle.Padding.Left, upperY + Styles.ThumbStyle.Padding.Top,
				   upperWidth - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right), upperHeight - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom));
			}
		}
		/// <summary>
		/// Calculates the shapes of thumbs.
		/// </summary>
		private void CreateThumbsShapes()
		{
			// Creating default shapes.
			if (_lowerThumbPath == null)
			{
				_lowerThumbWorkingArea = CreateRectPath(_lowerThumbRectPreviewWorkingArea);
			}
			else
			{
				// The custom path is cloned because the transforms below would otherwise move the
				// user's GraphicsPath on every paint.
				_lowerThumbWorkingArea = (GraphicsPath)_lowerThumbPath.Clone();
			}
			if (_upperThumbPath == null)
			{
				_upperThumbWorkingArea = CreateRectPath(_upperThumbRectPreviewWorkingArea);
			}
			else
			{
				_upperThumbWorkingArea = (GraphicsPath)_upperThumbPath.Clone();
			}

			// Calculating the size of thumbs.
			CalculateThumbsRects(true);

			// Calculating positions.
			RectangleF bound = _lowerThumbWorkingArea.GetBounds();
			Matrix matrix = new Matrix();
			// Paths are built at the origin or come with arbitrary bounds, so each is moved onto
			// its thumb slot here.
			matrix.Translate(_lowerThumbRectWorkingArea.Left - bound.Left, _lowerThumbRectWorkingArea.Top - bound.Top);
			// The shape is scaled down by one pixel in each direction so its right and bottom
			// border strokes stay inside the slot. Example: a 10 px wide path scales by 9/10.
			matrix.Scale((bound.Width - 1) / bound.Width, (bound.Height - 1) / bound.Height);
			_lowerThumbWorkingArea.Transform(matrix);

			bound = _upperThumbWorkingArea.GetBounds();
			matrix = new Matrix();
			matrix.Translate(_upperThumbRectWorkingArea.Left - bound.Left, _upperThumbRectWorkingArea.Top - bound.Top);
			matrix.Scale((bound.Width - 1) / bound.Width, (bound.Height - 1) / bound.Height);
			_upperThumbWorkingArea.Transform(matrix);

			// _lowerThumb is the same path object as the working-area path, so the padding
			// transform below changes both.
			_lowerThumb = _lowerThumbWorkingArea;
			_upperThumb = _upperThumbWorkingArea;

			// Will scale final shapes by padding value.
			if (Styles.ThumbStyle.Padding.All != 0)
			{
				RectangleF rect = _lowerThumb.GetBounds();
				matrix = new Matrix();
				// When padding is set, the shape is shrunk by the horizontal and vertical padding,
				// then moved so its top-left sits at the slot's corner plus the padding.
				matrix.Scale((rect.Width - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right)) / rect.Width,
				  (rect.Height - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom)) / rect.Height);
				_lowerThumb.Transform(matrix);
				matrix.Reset();

				rect = _lowerThumb.GetBounds();
				matrix.Translate(_lowerThumbRectWorkingArea.Left - rect.Left + Styles.ThumbStyle.Padding.Left,
				  _lowerThumbRectWorkingArea.Top - rect.Top + Styles.ThumbStyle.Padding.Top);
				_lowerThumb.Transform(matrix);

				rect = _upperThumb.GetBounds();
				matrix = new Matrix();
				matrix.Scale((rect.Width - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right)) / rect.Width,
				  (rect.Height - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom)) / rect.Height);
				_upperThumb.Transform(matrix);
				matrix.Reset();

				rect = _upperThumb.GetBounds();
				matrix.Translate(_upperThumbRectWorkingArea.Left - rect.Left + Styles.ThumbStyle.Padding.Left,
				  _upperThumbRectWorkingArea.Top - rect.Top + Styles.ThumbStyle.Padding.Top);
				_upperThumb.Transform(matrix);
			}
		}

		#endregion

		/// <summary>
		/// Builds the default thumb outline at the origin; CreateThumbsShapes moves it into
		/// position. A positive CornerRadius gives rounded corners made of four quarter arcs. Zero
		/// or less gives a plain rectangle.
		/// </summary>
		private GraphicsPath CreateRectPath(Rectangle rect)
		{
			GraphicsPath path = new GraphicsPath();
			int

			  cornerRadius = _rangeSliderStyle.ThumbStyle.CornerRadius,

			  x = 0,
			  y = 0,
			  width = rect.Width,
			  height = rect.Height,

			  right = x + width,
			  bottom = y + height,
			  rightMinusRadius = right - cornerRadius,
			  bottomMinusRadius = bottom - cornerRadius,
			  xPlusRadius = x + cornerRadius,
			  yPlusRadius = y + cornerRadius,
			  diameter = cornerRadius * 2,
			  rightMinusDiameter = right - diameter,
			  bottomMinusDiameter = bottom - diameter;

			if (cornerRadius > 0)
			{
				path.StartFigure();
				// Each arc's box is one diameter square. Arcs run clockwise from the top-left
				// corner, starting at 180 degrees, and the lines join the arc ends.
				path.AddArc(x, y, diameter, diameter, 180, 90);
				path.AddLine(xPlusRadius, y, rightMinusRadius, y);
				path.AddArc(rightMinusDiameter, y, diameter, diameter, 270, 90);
				path.AddLine(right, yPlusRadius, right, bottomMinusRadius);
				path.AddArc(rightMinusDiameter, bottomMinusDiameter, diameter, diameter, 0, 90);
				path.AddLine(rightMinusRadius, bottom, xPlusRadius, bottom);
				path.AddArc(x, bottomMinusDiameter, diameter, diameter, 90, 90);
				path.AddLine(x, bottomMinusRadius, x, yPlusRadius);
				path.CloseFigure();
			}
			else
			{
				Rectangle modRect = new Rectangle(0, 0, rect.Width, rect.Height);
				path.AddRectangle(modRect);
			}

			return path;
		}

		private void CalculateBarRect()
		{
			int x, y, width, height;
			// Horizontal orientation.
			if (_orientation == Orientation.Horizontal)
			{
				// Setting frame size.
				y = this.Padding.Top + (_workingArea.Height - _barSize) / 2;
				// The bar spans from the centre of the leading thumb. Half of both thumb sizes is
				// removed from its length.
				width = _workingArea.Width - (_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width) / 2;
				height = _barSize;
				// Setting frame position.
				if (!CheckDirectionReversed())
				{
					x = _lowerThumbRectWorkingArea.Width / 2 + _workingArea.X;
				}
				else
				{
					x = _upperThumbRectWorkingArea.Width / 2 + _workingArea.X;
				}
			}
			// Vertical orientation.
			else
			{
				// Setting frame position.
				x = this.Padding.Left + (_workingArea.Width - _barSize) / 2;
				// Setting frame size.
				width = _barSize;
				height = _workingArea.Height - (_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height) / 2;
				// Setting frame position.
				if (!CheckDirectionReversed())
				{
					y = _upperThumbRectWorkingArea.Height / 2 + _workingArea.Y;
				}
				else
				{
					y = _lowerThumbRectWorkingArea.Height / 2 + _workingArea.Y;
				}
			}
			// Final bar Rect.
			_bar = new Rectangle(x, y, width, height);
		}

		private void DrawBar(System.Drawing.Graphics g, int angle)
		{
			//Draw bar's back
			Brush backColorBrush = _rangeSliderStyle.BarStyle.GetBackColorBrush(_bar, Enabled, angle);
			if (backColorBrush != null)
			{
				g.FillRectangle(backColorBrush, _bar);
			}

			//Draw bar's border
			Pen borderColorPen;
			if (Enabled)
				borderColorPen = new System.Drawing.Pen(_rangeSliderStyle.BarStyle.BorderColor);
			else
				borderColorPen = new System.Drawing.Pen(_rangeSliderStyle.BarStyle.DisabledBorderColor);

			if (borderColorPen != null)
			{
				g.DrawRectangle(borderColorPen, _bar);
			}
		}
		private void DrawSelectedArea(System.Drawing.Graphics g)
		{
			Rectangle rect = new Rectangle();
			if (Orientation == Orientation.Horizontal)
			{
				if (!CheckDirectionReversed())
				{
					rect.X = _lowerThumbRectWorkingArea.Left + _lowerThumbRectWorkingArea.Width / 2;
					// The selected area runs from the centre of the lower thumb to the centre of
					// the upper thumb. Example: lower at 40 and upper at 100, both 10 wide: X =
					// 45, width = 100 - 50 + 10 = 60, ending at 105.
					rect.Width = _upperThumbRectWorkingArea.Left - _lowerThumbRectWorkingArea.Right + _upperThumbRectWorkingArea.Width;
					// The fill spans the full control height, not just the bar.
					rect.Height = Height;
				}
				else
				{
					rect.X = _upperThumbRectWorkingArea.Left + _upperThumbRectWorkingArea.Width / 2;
					rect.Width = _lowerThumbRectWorkingArea.Left - _upperThumbRectWorkingArea.Right + _lowerThumbRectWorkingArea.Width;
					rect.Height = Height;
				}
			}
			else
			{
				if (!CheckDirectionReversed())
				{
					rect.Y = _upperThumbRectWorkingArea.Top + _upperThumbRectWorkingArea.Height / 2;
					rect.Height = _lowerThumbRectWorkingArea.Top - _upperThumbRectWorkingArea.Bottom + _lowerThumbRectWorkingArea.Height;
					rect.Width = Width;
				}
				else
				{
					rect.Y = _lowerThumbRectWorkingArea.Top + _lowerThumbRectWorkingArea.Height / 2;
					rect.Height = _upperThumbRectWorkingArea.Top - _lowerThumbRectWorkingArea.Bottom + _upperThumbRectWorkingArea.Height;
					rect.Width = Width;
				}
			}

			using (SolidBrush backBrush = new SolidBrush(Styles.BarStyle.SelectedAreaColor))
			{
				g.FillRectangle(backBrush, rect);
			}
		}

		private void DrawThumbs(Graphics g, int angle)
		{
			// A thumb shows as hot only while the other thumb is not being dragged, so passing
			// over it mid-drag does not highlight it.
			Brush lowerBackColorBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(_lowerThumbRect, _isMouseLowerThumbHot && !_isMouseUpperThumbPressed, _isMouseLowerThumbPressed, Enabled, angle);
			Brush upperBackColorBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(_upperThumbRect, _isMouseUpperThumbHot && !_isMouseLowerThumbPressed, _isMouseUpperThumbPressed, Enabled, angle);

			Pen lowerBorderColorPen, upperBorderColorPen;
			if (Enabled)
			{
				if (_isMouseLowerThumbPressed)
				{
					lowerBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.PressedBorderColor);
				}
				else if (_isMouseLowerThumbHot && !_isMouseUpperThumbPressed)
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
				else if (_isMouseUpperThumbHot && !_isMouseLowerThumbPressed)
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
				// Disabled thumbs share a single pen.
				upperBorderColorPen = lowerBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.DisabledBorderColor);
			}

			DrawThumb(g, lowerBackColorBrush, lowerBorderColorPen, _lowerThumbRectPreview, _lowerThumbRect, _lowerThumb, _lowerThumbPath != null);
			DrawThumb(g, upperBackColorBrush, upperBorderColorPen, _upperThumbRectPreview, _upperThumbRect, _upperThumb, _upperThumbPath != null);
		}

		private void DrawThumb(Graphics g, Brush backColorBrush, Pen borderColorPen, Rectangle thumbRectPreview, Rectangle thumbRect, GraphicsPath thumb, bool isThumbCustomPath)
		{
			// Drawing back - first.
			if (backColorBrush != null)
			{
				g.FillPath(backColorBrush, thumb);
			}

			if (borderColorPen != null)
			{
				if (!isThumbCustomPath)
				{
					int radius = this._rangeSliderStyle.ThumbStyle.CornerRadius;

					// The difference between the final rect and the preview rect is the size lost
					// to padding. Half of it recentres the border inside the final rect.
					int paddingX = thumbRect.Width - thumbRectPreview.Width;
					int paddingY = thumbRect.Height - thumbRectPreview.Height;

					Rectangle rect = new Rectangle(thumbRect.X + paddingX / 2, thumbRect.Y + paddingY / 2,
					  thumbRectPreview.Width - 1, thumbRectPreview.Height - 1);
					borderColorPen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
					// The default border is an octagon whose corners are cut diagonally by the
					// corner radius. It is not stroked along the filled arcs. Round joins soften
					// the cut corners.
					Point[] points ={
							new Point(rect.Left + radius, rect.Top),
							new Point(rect.Right - radius, rect.Top),
							new Point(rect.Right, rect.Top + radius),
							new Point(rect.Right, rect.Bottom - radius),
							new Point(rect.Right - radius, rect.Bottom),
							new Point(rect.Left + radius, rect.Bottom),
							new Point(rect.Left, rect.Bottom - radius),
							new Point(rect.Left, rect.Top + radius),
							new Point(rect.Left + radius, rect.Top)
						};
					g.DrawPolygon(borderColorPen, points);
				}
				else
				{
					// Custom paths get their outline stroked exactly as the path defines it.
					g.DrawPath(borderColorPen, thumb);
				}
			}
		}

		/// <summary>
		/// Determines whether the slider's direction is reversed.
		/// </summary>
		/// <returns>A value indicating whether the slider's direction is reversed.</returns>
		internal bool CheckDirectionReversed()
		{
			if (Orientation == Orientation.Horizontal)
			{
				// In horizontal layout, right-to-left flips the direction. Setting
				// IsDirectionReversed under RightToLeft.Yes cancels out and gives normal
				// left-to-right order.
				return IsDirectionReversed != (RightToLeft == RightToLeft.Yes);
			}
			else
			{
				// Vertical layout ignores RightToLeft.
				return IsDirectionReversed;
			}
		}

		#endregion

		#region Thumb shortcuts using keyboard

		private void IncreaseValue(double amount)
		{
			// With Range behaviour and control focus, an increase moves the whole range toward
			// larger values. When the direction is reversed it calls the lower-value path with a
			// negated amount.
			if (_focusedPart == RangeSliderFocusedPart.Control && _scrollBehavior == RangeSliderScrollBehavior.Range)
			{
				if (!CheckDirectionReversed())
				{
					this.ChangeUpperValueByAmount(amount);
				}
				else
				{
					this.ChangeLowerValueByAmount(-amount);
				}
			}
			else if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
			{

				if (!CheckDirectionReversed())
				{
					// With Thumb behaviour a focused thumb steps by the amount. Reversed direction
					// flips the sign, so the key moves the thumb the same way on screen.
					LowerValue += amount;
				}
				else
				{
					LowerValue -= amount;
				}
			}
			else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
			{
				if (!CheckDirectionReversed())
				{
					UpperValue += amount;
				}
				else
				{
					UpperValue -= amount;
				}
			}
		}

		private void DecreaseValue(double amount)
		{
			// With Range behaviour, a decrease is the mirror of IncreaseValue.
			if (_focusedPart == RangeSliderFocusedPart.Control && _scrollBehavior == RangeSliderScrollBehavior.Range)
			{
				if (!CheckDirectionReversed())
				{
					this.ChangeLowerValueByAmount(-amount);
				}
				else
				{
					this.ChangeUpperValueByAmount(amount);
				}
			}
			else if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
			{
				if (!CheckDirectionReversed())
				{
					LowerValue -= amount;
				}
				else
				{
					LowerValue += amount;
				}
			}
			else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
			{
				if (!CheckDirectionReversed())
				{
					UpperValue -= amount;
				}
				else
				{
					UpperValue += amount;
				}
			}
		}
		#endregion

		#region IVisualStyleHolder Members

		void IVisualStyleHolder.ResetVisualStyle()
		{
			ResetVisualStyle();
		}

		void IVisualStyleHolder.ResetVisualStyleBaseStyle()
		{
			ResetVisualStyleBaseStyle();
		}

		bool IVisualStyleHolder.ShouldSerializeVisualStyle()
		{
			return ShouldSerializeVisualStyle();
		}

		bool IVisualStyleHolder.ShouldSerializeVisualStyleBaseStyle()
		{
			return ShouldSerializeVisualStyleBaseStyle();
		}

		#endregion

		#endregion

		#region IC1ThemeControl Members

        /// <summary>
        /// Gets the theme's default root path for the control.
        /// </summary>
		protected internal virtual string DefaultThemeRootPath
		{
			get
			{
				// Theme lookups append keys such as "Bar\SelectedAreaColor" to this prefix, so it
				// must end with a backslash.
				return @"GaldaZo\C1RangeSlider\";
			}
		}

		bool C1.Win.C1Themes.Shared.IC1ThemeControlEx.UseTheme
		{
			get
			{
				return this._useThemes;
			}
		}

		bool C1.Win.C1Themes.Shared.IC1ThemeControlEx.CanChangeProperty(string property)
		{
			return true;
		}

		C1.Win.C1Themes.Shared.C1ThemeProxy C1.Win.C1Themes.Shared.IC1ThemeControlEx.ThemeProxy
		{
			get
			{
				return this._themeProxy;
			}
		}

		string C1.Win.C1Themes.Shared.IC1ThemeControlEx2.RootPath
		{
			get
			{
				return this.RootPath;
			}

			set
			{
				this.RootPath = value;
			}
		}

        /// <include file='..\..\..\..\Ref\Controls\Input\GaldaZo\ApiDocs_Input~C1.Win.GaldaZo.C1RangeSlider.RootPath.html' path='docs/doc[@for="C1RangeSlider.RootPath"]/*' />
        internal string RootPath
        {
            get
            {
                // A null root path falls back to the default, so the getter never returns null.
                if (this._rootPath == null)
                {
                    return this.DefaultThemeRootPath;
                }

                return this._rootPath;
            }

            set
            {
                this._rootPath = value;
            }
        }

		string _rootPath;

		bool _useThemes;

		/// <summary>
		///  For internal use only.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			ThemeDescriptor descriptor;
			ThemeDescriptor.GetThemeProxyAndDescriptor(theme, this.RootPath, out this._themeProxy, out descriptor);

			// A null theme stops theming and falls back to the Office2010Blue renderer without
			// descriptor values.
			if (theme == null)
			{
				this._useThemes = false;
				_visualStyleRenderer = (IVsrRangeSlider)VisualStyleDescriptor.GetRenderer(GetType(), C1.Win.GaldaZo.VisualStyle.Office2010Blue, null);

				_visualStyleRenderer.UpdateProperties(this);
			}
			else
			{
				var visualStyle = this._themeProxy.GetEnum<VisualStyle>(this.RootPath + "VisualStyle", VisualStyle.Custom);
				if (visualStyle == VisualStyle.Custom)
				{
					// Setting a concrete style and then Custom makes the renderer reset properties
					// from a known base before the theme's values are laid over it. Setting Custom
					// alone does nothing if the style is already Custom.
					this.VisualStyle = VisualStyle.Office2010Blue;
					this.VisualStyle = VisualStyle.Custom;

					// Each theme value is copied only when the theme defines it, so missing keys
					// keep the reset defaults.
					if (_themeProxy.HasValue(this.RootPath + "Corners"))
						Styles.ThumbStyle.CornerRadius = (int)_themeProxy.GetInt(this.RootPath + "Corners");


					if (_themeProxy.HasValue(this.RootPath + @"Bar\Default\Border\Color"))
						Styles.BarStyle.BorderColor = (Color)_themeProxy.GetColor(this.RootPath + @"Bar\Default\Border\Color");

					if (_themeProxy.HasValue(this.RootPath + @"Bar\Disabled\Border\Color"))
						Styles.BarStyle.DisabledBorderColor = (Color)_themeProxy.GetColor(this.RootPath + @"Bar\Disabled\Border\Color");

					if (_themeProxy.HasValue(this.RootPath + @"Bar\SelectedAreaColor"))
						Styles.BarStyle.SelectedAreaColor = (Color)_themeProxy.GetColor(this.RootPath + @"Bar\SelectedAreaColor");


					if (_themeProxy.HasValue(this.RootPath + @"Thumb\Default\Border\Color"))
						Styles.ThumbStyle.BorderColor = (Color)_themeProxy.GetColor(this.RootPath + @"Thumb\Default\Border\Color");

					if (_themeProxy.HasValue(this.RootPath + @"Thumb\Hot\Border\Color"))
						Styles.ThumbStyle.HotBorderColor = (Color)_themeProxy.GetColor(this.RootPath + @"Thumb\Hot\Border\Color");

					if (_themeProxy.HasValue(this.RootPath + @"Thumb\HotPressed\Border\Color"))
						Styles.ThumbStyle.PressedBorderColor = (Color)_themeProxy.GetColor(this.RootPath + @"Thumb\HotPressed\Border\Color");

					if (_themeProxy.HasValue(this.RootPath + @"Thumb\Disabled\Border\Color"))
						Styles.ThumbStyle.DisabledBorderColor = (Color)_themeProxy.GetColor(this.RootPath + @"Thumb\Disabled\Border\Color");

					if (_themeProxy.HasValue(this.RootPath + @"Thumb\Padding"))
						Styles.ThumbStyle.Padding = (System.Windows.Forms.Padding)_themeProxy.GetThickness(this.RootPath + @"Thumb\Padding");

					// The flag is set after the Styles assignments above. While it is false, the
					// renderer still writes its own style during VisualStyle changes.
					this._useThemes = true;
					this._visualStyleRenderer = (IVsrRangeSlider)VisualStyleDescriptor.GetRenderer(GetType(), C1.Win.GaldaZo.VisualStyle.Office2010Blue, descriptor);

					_visualStyleRenderer.UpdateProperties(this);

					OnThemeChanged(this._themeProxy);
				}
				else
				{
					this._useThemes = false;
					// A theme that names a built-in style disables theming and applies that style
					// directly.
					this.VisualStyle = visualStyle;
				}
			}

			this.Invalidate();
		}

		internal virtual void OnThemeChanged(C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy)
		{
		}


		C1.Win.C1Themes.Shared.C1ThemeProxy _themeProxy;

		#endregion

		#region RangeSliderStyleCollection

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class RangeSliderStyleCollection
		{
			internal C1RangeSlider _rangeSlider;

			private BarStyleCollection _barStyle;
			private ThumbStyleCollection _thumbStyle;

			internal RangeSliderStyleCollection(C1RangeSlider rangeSlider)
			{
				_rangeSlider = rangeSlider;
				_barStyle = new BarStyleCollection(this);
				_thumbStyle = new ThumbStyleCollection(this);
			}

			/// <summary>
			/// Gets or sets a collection of named Style objects for bar.
			/// </summary>
			[C1Category("Appearance")]
			[C1Description("C1RangeSliderBarStyle", "Gets or sets a collection of named Style objects for bar.")]
			[RefreshProperties(RefreshProperties.Repaint)]
			[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public BarStyleCollection BarStyle
			{
				get
				{
					return _barStyle;
				}

				set
				{
					if (BarStyle != value)
					{
						_barStyle = value;
						_rangeSlider.Invalidate();
					}
				}
			}

			/// <summary>
			/// Resets the BarStyle to their default values.
			/// </summary>
			protected virtual void ResetBarStyle()
			{
				BarStyle = new BarStyleCollection(this);
			}

			/// <summary>
			/// Determines whether the <see cref="BarStyle"/> should be persisted.
			/// </summary>
			/// <returns>
			/// true if the <see cref="BarStyle"/> should be persisted; otherwise, false.
			/// </returns>
			protected virtual bool ShouldSerializeBarStyle()
			{
				// The bar and thumb groups are persisted together, and only in Custom style.
				return this.BarStyle != null && ThumbStyle != null && this._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom;
			}

			/// <summary>
			/// Gets or sets a collection of named Style objects for thumb.
			/// </summary>
			[C1Category("Appearance")]
			[C1Description("C1RangeSliderThumbStyle", "Gets or sets a collection of named Style objects for thumb.")]
			[RefreshProperties(RefreshProperties.Repaint)]
			[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ThumbStyleCollection ThumbStyle
			{
				get
				{
					return _thumbStyle;
				}

				set
				{
					if (ThumbStyle != value)
					{
						_thumbStyle = value;
						_rangeSlider.Invalidate();
					}
				}
			}

			/// <summary>
			/// Resets the ThumbStyle to their default values.
			/// </summary>
			protected virtual void ResetThumbStyle()
			{
				ThumbStyle = new ThumbStyleCollection(this);
			}

			/// <summary>
			/// Determines whether the <see cref="ThumbStyle"/> should be persisted.
			/// </summary>
			/// <returns>
			/// true if the <see cref="ThumbStyle"/> should be persisted; otherwise, false.
			/// </returns>
			protected virtual bool ShouldSerializeThumbStyle()
			{
				return this.BarStyle != null && ThumbStyle != null && this._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom;
			}

			/// <summary>
			/// Represents a collection of properties that determining how the slider's bar should be painted.
			/// </summary>
			[TypeConverter(typeof(ExpandableObjectConverter))]
			public class BarStyleCollection
			{
				internal RangeSliderStyleCollection _rangeSliderStyle;

				private Color _backColor;
				private Color _borderColor;
				private Color _disabledBackColor;
				private Color _disabledBorderColor;
				private Color _selectedAreaColor = Color.Empty;

				internal bool _useVisualStyleBackColor;
				internal bool _useVisualStyleDisabledBackColor;

				internal BarStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
				{
					this._rangeSliderStyle = rangeSliderStyle;
				}

				/// <summary>
				/// Gets or sets background color of bar.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderBarStyle.BackColor", "Gets or sets background color of bar.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BackColor
				{
					get
					{
						// An Empty stored colour means the value is not set, and the renderer's
						// colour for the current style is used.
						return ((_backColor != Color.Empty) ? _backColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBackColor);
					}
					set
					{
						if (BackColor != value)
						{
							// Setting a colour that differs from the style's own value switches
							// the control to Custom so the override is kept and serialized. It
							// also makes the brush use this solid colour.
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.BackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BackColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
								_useVisualStyleBackColor = true;
							}
							_backColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the BackColor to their default values.
				/// </summary>
				protected virtual void ResetBackColor()
				{
					// Reset stores the renderer's current colour instead of Empty, so the value no
					// longer follows later style changes.
					_backColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBackColor;
				}

				/// <summary>
				/// Determines whether the <see cref="BackColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="BackColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeBackColor()
				{
					// Persisted only in Custom style, and only when the value differs from the
					// style's value and is not Empty.
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.BackColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BackColor", _backColor)
					  && _backColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets border color of bar.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderBarStyle.BorderColor", "Gets or sets border color of bar.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BorderColor
				{
					get
					{
						return ((_borderColor != Color.Empty) ? _borderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBorderColor);
					}
					set
					{
						if (BorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.BorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BorderColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_borderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the BorderColor to their default values.
				/// </summary>
				protected virtual void ResetBorderColor()
				{
					_borderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBorderColor;
				}

				/// <summary>
				/// Determines whether the <see cref="BorderColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="BorderColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.BorderColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BorderColor", _borderColor)
					  && _borderColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets background color of bar if control is disabled.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderBarStyle.DisabledBackColor", "Gets or sets background color of bar if control is disabled.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBackColor
				{
					get
					{
						return ((_disabledBackColor != Color.Empty) ? _disabledBackColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBackColor);
					}
					set
					{
						if (DisabledBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.DisabledBackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBackColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
								_useVisualStyleDisabledBackColor = true;
							}
							_disabledBackColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the DisabledBackColor to their default values.
				/// </summary>
				protected virtual void ResetDisabledBackColor()
				{
					_disabledBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBackColor;
				}

				/// <summary>
				/// Determines whether the <see cref="DisabledBackColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="DisabledBackColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeDisabledBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.DisabledBackColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBackColor", _disabledBackColor)
					  && _disabledBackColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets border color of bar if control is disabled.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderBarStyle.DisabledBorderColor", "Gets or sets border color of bar if control is disabled.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBorderColor
				{
					get
					{
						return ((_disabledBorderColor != Color.Empty) ? _disabledBorderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBorderColor);
					}
					set
					{
						if (DisabledBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.DisabledBorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBorderColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_disabledBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the DisabledBorderColor to their default values.
				/// </summary>
				protected virtual void ResetDisabledBorderColor()
				{
					_disabledBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBorderColor;
				}

				/// <summary>
				/// Determines whether the <see cref="DisabledBorderColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="DisabledBorderColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeDisabledBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.DisabledBorderColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBorderColor", _disabledBorderColor)
					  && _disabledBorderColor != Color.Empty;
				}

				internal Brush GetBackColorBrush(Rectangle rect, bool enabled, int angle)
				{
					// Brush precedence for the bar: an explicit disabled colour applies when
					// disabled, then an explicit back colour, otherwise the renderer brush, which
					// takes the rectangle and angle for gradients.
					if (!enabled && _useVisualStyleDisabledBackColor)
					{
						return new SolidBrush(DisabledBackColor);
					}

					if (_useVisualStyleBackColor)
					{
						return new SolidBrush(BackColor);
					}

					return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.GetRangeSliderBarBrush(rect, enabled, angle);
				}

				/// <summary>
				/// Gets or sets color of selected area.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderBarStyle.SelectedAreaColor", "Gets or sets color of selected area.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color SelectedAreaColor
				{
					get
					{
						// SelectedAreaColor has no renderer fallback, so Empty means the selected
						// area is not painted.
						return _selectedAreaColor;
					}
					set
					{
						if (_selectedAreaColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.SelectedAreaColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedAreaColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_selectedAreaColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the SelectedAreaColor to their default values.
				/// </summary>
				protected virtual void ResetSelectedAreaColor()
				{
					_selectedAreaColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarSelectedAreaColor;
				}

				/// <summary>
				/// Determines whether the <see cref="SelectedAreaColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="SelectedAreaColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeSelectedAreaColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.BarStyle.SelectedAreaColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedAreaColor", _selectedAreaColor)
					  && _selectedAreaColor != Color.Empty;
				}
			}

			/// <summary>
			/// Represents a collection of properties that determining how the slider's thumb should be painted.
			/// </summary>
			[TypeConverter(typeof(ExpandableObjectConverter))]
			public class ThumbStyleCollection
			{
				internal RangeSliderStyleCollection _rangeSliderStyle;

				private Color _backColor;
				private Color _borderColor;
				private Color _hotBackColor;
				private Color _hotBorderColor;
				private Color _pressedBackColor;
				private Color _pressedBorderColor;
				private Color _disabledBackColor;
				private Color _disabledBorderColor;
				private int _cornerRadius;

				internal bool _useVisualStyleBackColor;
				internal bool _useVisualStyleHotBackColor;
				internal bool _useVisualStylePressedBackColor;
				internal bool _useVisualStyleDisabledBackColor;

				private System.Windows.Forms.Padding _padding = new System.Windows.Forms.Padding(0);

				internal ThumbStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
				{
					this._rangeSliderStyle = rangeSliderStyle;
				}

				/// <summary>
				/// Gets or sets background color of thumb.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.BackColor", "Gets or sets background color of thumb.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BackColor
				{
					get
					{
						return ((_backColor != Color.Empty) ? _backColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBackColor);
					}
					set
					{
						if (BackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.BackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BackColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
								_useVisualStyleBackColor = true;
							}
							_backColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the BackColor to their default values.
				/// </summary>
				protected virtual void ResetBackColor()
				{
					_backColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBackColor;
				}

				/// <summary>
				/// Determines whether the <see cref="BackColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="BackColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.BackColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BackColor", _backColor)
					  && _backColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets border color of thumb.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.BorderColor", "Gets or sets border color of thumb.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BorderColor
				{
					get
					{
						return ((_borderColor != Color.Empty) ? _borderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBorderColor);
					}
					set
					{
						if (BorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.BorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BorderColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_borderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the BorderColor to their default values.
				/// </summary>
				protected virtual void ResetBorderColor()
				{
					_borderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBorderColor;
				}

				/// <summary>
				/// Determines whether the <see cref="BorderColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="BorderColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.BorderColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BorderColor", _borderColor)
					  && _borderColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets background color of thumb if mouse is over it.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.HotBackColor", "Gets or sets background color of thumb if mouse is over it.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color HotBackColor
				{
					get
					{
						return ((_hotBackColor != Color.Empty) ? _hotBackColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBackColor);
					}
					set
					{
						if (HotBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.HotBackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBackColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_hotBackColor = value;
							// Hot, pressed and disabled colours always switch the brush to the
							// solid colour once they are set. Back colour switches only when it
							// leaves the style's value.
							_useVisualStyleHotBackColor = true;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the HotBackColor to their default values.
				/// </summary>
				protected virtual void ResetHotBackColor()
				{
					_hotBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBackColor;
				}

				/// <summary>
				/// Determines whether the <see cref="HotBackColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="HotBackColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeHotBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.HotBackColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBackColor", _hotBackColor)
					  && _hotBackColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets border color of thumb if mouse is over it.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.HotBorderColor", "Gets or sets border color of thumb if mouse is over it.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color HotBorderColor
				{
					get
					{
						return ((_hotBorderColor != Color.Empty) ? _hotBorderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBorderColor);
					}
					set
					{
						if (HotBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.HotBorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBorderColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_hotBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the HotBorderColor to their default values.
				/// </summary>
				protected virtual void ResetHotBorderColor()
				{
					_hotBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBorderColor;
				}

				/// <summary>
				/// Determines whether the <see cref="HotBorderColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="HotBorderColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeHotBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.HotBorderColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBorderColor", _hotBorderColor)
					  && _hotBorderColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets background color of thumb when user performs mouse click on it.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.PressedBackColor", "Gets or sets background color of thumb when user performs mouse click on it.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color PressedBackColor
				{
					get
					{
						return ((_pressedBackColor != Color.Empty) ? _pressedBackColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBackColor);
					}
					set
					{
						if (PressedBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.PressedBackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBackColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_pressedBackColor = value;
							_useVisualStylePressedBackColor = true;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the PressedBackColor to their default values.
				/// </summary>
				protected virtual void ResetPressedBackColor()
				{
					_pressedBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBackColor;
				}

				/// <summary>
				/// Determines whether the <see cref="PressedBackColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="PressedBackColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializePressedBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.PressedBackColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBackColor", _pressedBackColor)
					  && _pressedBackColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets border color of thumb when user performs mouse click on it.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.PressedBorderColor", "Gets or sets border color of thumb when user performs mouse click on it.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color PressedBorderColor
				{
					get
					{
						return ((_pressedBorderColor != Color.Empty) ? _pressedBorderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBorderColor);
					}
					set
					{
						if (PressedBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.PressedBorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBorderColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_pressedBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the PressedBorderColor to their default values.
				/// </summary>
				protected virtual void ResetPressedBorderColor()
				{
					_pressedBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBorderColor;
				}

				/// <summary>
				/// Determines whether the <see cref="PressedBorderColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="PressedBorderColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializePressedBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.PressedBorderColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBorderColor", _pressedBorderColor)
					  && _pressedBorderColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets background color of thumb if control is disabled.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.DisabledBackColor", "Gets or sets background color of thumb if control is disabled.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBackColor
				{
					get
					{
						return ((_disabledBackColor != Color.Empty) ? _disabledBackColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBackColor);
					}
					set
					{
						if (DisabledBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.DisabledBackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBackColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_disabledBackColor = value;
							_useVisualStyleDisabledBackColor = true;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the DisabledBackColor to their default values.
				/// </summary>
				protected virtual void ResetDisabledBackColor()
				{
					_disabledBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBackColor;
				}

				/// <summary>
				/// Determines whether the <see cref="DisabledBackColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="DisabledBackColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeDisabledBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.DisabledBackColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBackColor", _disabledBackColor)
					  && _disabledBackColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets border color of thumb if control is disabled.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.DisabledBorderColor", "Gets or sets border color of thumb if control is disabled.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBorderColor
				{
					get
					{
						return ((_disabledBorderColor != Color.Empty) ? _disabledBorderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBorderColor);
					}
					set
					{
						if (DisabledBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.DisabledBorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBorderColor", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_disabledBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the DisabledBorderColor to their default values.
				/// </summary>
				protected virtual void ResetDisabledBorderColor()
				{
					_disabledBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBorderColor;
				}

				/// <summary>
				/// Determines whether the <see cref="DisabledBorderColor"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="DisabledBorderColor"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeDisabledBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.DisabledBorderColor")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBorderColor", _disabledBorderColor)
					  && _disabledBorderColor != Color.Empty;
				}

				/// <summary>
				/// Gets or sets corner radius of thumb.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.CornerRadius", "Gets or sets corner radius of thumb.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public int CornerRadius
				{
					get
					{
						// A corner radius of 0 counts as unset and falls back to the renderer's
						// radius. An explicit 0 cannot override a style that has rounded corners.
						return ((_cornerRadius != 0) ? _cornerRadius : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbCornerRadius);
					}
					set
					{
						if (CornerRadius != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.CornerRadius") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.CornerRadius", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_cornerRadius = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the CornerRadius to their default values.
				/// </summary>
				protected virtual void ResetCornerRadius()
				{
					_cornerRadius = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbCornerRadius;
				}

				/// <summary>
				/// Determines whether the <see cref="CornerRadius"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="CornerRadius"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializeCornerRadius()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.CornerRadius")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.CornerRadius", _cornerRadius);
				}

				/// <summary>
				/// Gets or sets padding within the thumb.
				/// </summary>
				[C1Category("Appearance")]
				[C1Description("C1RangeSliderThumbStyle.Padding", "Gets or sets padding within the thumb.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public System.Windows.Forms.Padding Padding
				{
					get
					{
						return _padding;
					}
					set
					{
						if (_padding != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.Padding") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.Padding", value))
							{
								VsrHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, C1.Win.GaldaZo.VisualStyle.Custom);
							}
							_padding = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Resets the Padding to their default values.
				/// </summary>
				protected virtual void ResetPadding()
				{
					_padding = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPadding;
				}

				/// <summary>
				/// Determines whether the <see cref="Padding"/> should be persisted.
				/// </summary>
				/// <returns>
				/// true if the <see cref="Padding"/> should be persisted; otherwise, false.
				/// </returns>
				protected virtual bool ShouldSerializePadding()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom
					  && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsStyledProperty("Styles.ThumbStyle.Padding")
					  && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.PropertyHasStyleValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.Padding", _padding)
					  && _padding.All != 0;
				}

				internal Brush GetBackColorBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
				{
					// Thumb brush precedence: pressed, then hot, then disabled, then plain back
					// colour. Each needs its explicit flag; otherwise the renderer brush is used.
					if (pressed && _useVisualStylePressedBackColor)
					{
						return new SolidBrush(PressedBackColor);
					}

					if (hot && _useVisualStyleHotBackColor)
					{
						return new SolidBrush(HotBackColor);
					}

					if (!enabled && _useVisualStyleDisabledBackColor)
					{
						return new SolidBrush(DisabledBackColor);
					}

					if (_useVisualStyleBackColor)
					{
						return new SolidBrush(BackColor);
					}

					return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.GetRangeSliderThumbBrush(rect, hot, pressed, enabled, angle);
				}
			}
		}
		#endregion
	}
}
