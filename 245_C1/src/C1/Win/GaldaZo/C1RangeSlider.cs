/*
 * Draws and drives a two-thumb slider that selects a numeric range between Minimum and Maximum,
 * laid out horizontally or vertically and optionally reversed. The value setters clamp the two
 * values against each other and against the bounds, raise change events and invalidate. Each paint
 * rebuilds all geometry in DrawSlider: a rectangle pass with a fixed thumb size, thumb paths built
 * from it, a second pass sized from those paths, then the bar, selection band, thumbs and focus
 * cues. Mouse handlers hit-test the rectangles left by the last paint. Input reaches the values
 * through _focusedPart and ScrollBehavior, and colours come from Styles, which fall back to the
 * current renderer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;
using C1.Win.GaldaZo.Localization;
using C1.Win.Themes.Shared;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Enables numeric data selection over a range while supporting additional visual styles.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(C1.Win.GaldaZo.C1RangeSlider), "C1RangeSlider.png"), C1Description("C1RangeSlider", "Enables numeric data selection over a range while supporting additional visual styles."), DefaultEvent("ValueChanged"),
	LicenseProvider(typeof(C1LicenseProvider)),
	Designer(typeof(C1RangeSliderDesigner))]
	public partial class C1RangeSlider : Control, IVisualStyled, C1.Win.Themes.Shared.IC1ThemeControl, IRootPathHost, IThemeHost
	{
		/// <summary>
		/// Thickness in pixels of the track bar across the slider axis; CalculateBarRect centres a
		/// band this thick in the working area.
		/// </summary>
		private const int _barSize = 2;
		/// <summary>
		/// Thumb length along the axis, used only by the first, preview pass of
		/// CalculateThumbsRects; the second pass takes the length from the built thumb path
		/// instead.
		/// </summary>
		private const int _thumbSize = 10;

		#region Events & Eventhandlers

		/// <summary>
		/// Key object for the VisualStyleChanged handlers in the control's Events list; one static
		/// instance lets add, remove and raise all find the same entry.
		/// </summary>
		private static readonly object EVENT_VisualStyleChanged = new object();

		/// <summary>
		/// Occurs when the LowerValue property changes.
		/// </summary>
		[C1Description("C1RangeSlider.LowerValueChanged", "Fires when the LowerValue property changes."), C1Category("Property Changed")]
		public event EventHandler LowerValueChanged;

		/// <summary>
		/// Raises the LowerValueChanged event if necessary.
		/// </summary>
		/// <param name="e">Contains information about event.</param>
		protected virtual void OnLowerValueChanged(EventArgs e)
		{
			if (LowerValueChanged != null)
			{
				LowerValueChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when the UpperValue property changes.
		/// </summary>
		[C1Description("C1RangeSlider.UpperValueChanged", "Fires when the UpperValue property changes."), C1Category("Property Changed")]
		public event EventHandler UpperValueChanged;

		/// <summary>
		/// Raises the UpperValueChanged event if necessary.
		/// </summary>
		/// <param name="e">Contains information about event.</param>
		protected virtual void OnUpperValueChanged(EventArgs e)
		{
			if (UpperValueChanged != null)
			{
				UpperValueChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when any of the properties: LowerValue or UpperValue changes.
		/// </summary>
		[C1Description("C1RangeSlider.ValueChanged", "Fires when any of the properties: LowerValue or UpperValue changes."), C1Category("Property Changed")]
		public event EventHandler ValueChanged;
		/// <summary>
		/// Raises the ValueChanged event if necessary.
		/// </summary>
		/// <param name="e">Contains information about event.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		/// <summary>
		/// Occurs when the Orientation property changes.
		/// </summary>
		[C1Description("C1RangeSlider.OrientationChanged", "Fires when the Orientation property changes."), C1Category("Property Changed")]
		public event EventHandler OrientationChanged;

		/// <summary>
		/// Raises the OrientationChanged event if necessary.
		/// </summary>
		/// <param name="e">Contains information about event.</param>
		protected virtual void OnOrientationChanged(EventArgs e)
		{
			if (OrientationChanged != null)
			{
				OrientationChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when the IsDirectionReversed property changes.
		/// </summary>
		[C1Description("C1RangeSlider.DirectionChanged", "Fires when the IsDirectionReversed property changes."), C1Category("Property Changed")]
		public event EventHandler DirectionChanged;

		/// <summary>
		/// Raises the DirectionChanged event if necessary.
		/// </summary>
		/// <param name="e">Contains information about event.</param>
		protected virtual void OnDirectionChanged(EventArgs e)
		{
			if (DirectionChanged != null)
			{
				DirectionChanged(this, e);
			}
		}
		#endregion Events & Eventhandlers

		#region Fields

		/// <summary>
		/// Value state. The setters keep _minimum &lt;= _lowerValue &lt;= _upperValue &lt;=
		/// _maximum, and the initial values 0, 0, 100, 100 already satisfy it. _smallChange is kept
		/// within [0, _largeChange], and _largeChange within [_smallChange, range], at the moment
		/// each is set.
		/// </summary>
		private double _lowerValue, _upperValue = 100, _minimum, _maximum = 100, _smallChange = 0.1, _largeChange = 5;

		private Orientation _orientation;

		/// <summary>
		/// The bar is visible by default. Direction is reversed by this flag and, horizontally,
		/// also by right-to-left layout (see CheckDirectionReversed).
		/// </summary>
		private bool _isRangeBarVisible = true, _isDirectionReversed;

		/// <summary>
		/// Optional caller-supplied thumb shapes; when null, CreateThumbsShapes builds a rectangle
		/// or a circle instead. They are cloned before any transform, so the caller's path itself
		/// is only read for its bounds.
		/// </summary>
		private GraphicsPath _lowerThumbPath, _upperThumbPath;

		/// <summary>
		/// Initialised to Thumb; the constructor assigns the same value again, which the setter
		/// ignores because it acts only on a change.
		/// </summary>
		private RangeSliderScrollBehavior _scrollBehavior = RangeSliderScrollBehavior.Thumb;

		//Fields of C1RangeSliderStyle
		private VisualStyle _visualStyle;
		/// <summary>
		/// Owns the bar and thumb style objects; created in the constructor with a back reference
		/// to this control, which the style getters use to reach VisualStyleRenderer.
		/// </summary>
		private RangeSliderStyleCollection _rangeSliderStyle;

		// Calculated fields
		private Rectangle _workingArea,
						  _bar,
						  _lowerThumbRectPreviewWorkingArea,
						  _upperThumbRectPreviewWorkingArea,
						  _lowerThumbRectPreview,
						  _upperThumbRectPreview,
						  _lowerThumbRectWorkingArea,
						  _upperThumbRectWorkingArea,
						  _lowerThumbRect,
						  _upperThumbRect;

		/// <summary>
		/// Thumb outlines in control coordinates, replaced on every paint. CreateThumbsShapes makes
		/// _lowerThumb and _lowerThumbWorkingArea the same instance (likewise for upper), so the
		/// padding transform moves both.
		/// </summary>
		private GraphicsPath _lowerThumbWorkingArea,
							 _upperThumbWorkingArea,
							 _lowerThumb,
							 _upperThumb;

		// Store by which thumb mouse should seek
		private bool _isMouseLowerThumbPressed, _isMouseUpperThumbPressed, _isMouseBetweenThumbsPressed;

		// Mouse thumb hover states
		private bool _isMouseLowerThumbHot, _isMouseUpperThumbHot;

		/// <summary>
		/// Which part receives keyboard steps: one thumb, or the whole control. It is set by focus,
		/// Tab, ScrollBehavior and clicks on a thumb, and OnLostFocus puts it back to Control.
		/// </summary>
		private RangeSliderFocusedPart _focusedPart;

		/// <summary>
		/// Captured in OnEnter and read in OnGotFocus: whether focus came from Tab, and whether
		/// Shift was up. Together they decide which thumb gets focus under Thumb scroll behaviour.
		/// </summary>
		private bool _focusedWithTab, _focusedWithDirectTab;

		// Store how far from the most left corner of the thumb mouse was clicked
		private int _mouseClickThumbOffset;
		// Store diff between thumb values if mouse is holding this area
		private double _diffBetweenValues;

		//Fields used in mouse move events
		private Point _previousMousePosition;

		/// <summary>
		/// Keyboard focus target inside the control; Control singles out neither thumb, which is
		/// what Range scrolling and the whole-control focus cue expect.
		/// </summary>
		private enum RangeSliderFocusedPart
		{
			Control = 0,
			LowerThumb = 1,
			UpperThumb = 2,
		}

		/// <summary>
		/// Current renderer that supplies default colours, brushes and theme lookups. It is
		/// replaced whenever VisualStyleBaseStyle or ThemeChanged picks another style, and the
		/// style objects read it through VisualStyleRenderer.
		/// </summary>
		private IRangeSliderRenderer _visualStyleRenderer;
		/// <summary>
		/// Watches the ambient VisualStyle. While it can apply, ResetVisualStyle and the
		/// serialisation checks leave VisualStyle alone; it is disposed in Dispose.
		/// </summary>
		private AmbientPropertyWatcher _ambientVisualStyleMonitor;

		#region Themes

		/// <summary>
		/// Re-entry guard for the VisualStyle setter; it is set for the duration of a change and
		/// cleared in that setter's finally block.
		/// </summary>
		private bool _updatingVisualStyle;
		#endregion Themes

		#endregion Fields

		#region Ctor & Dtor

		/// <summary>
		/// Effective reversal used by layout, hit-testing and keys. Horizontally it XORs
		/// IsDirectionReversed with right-to-left layout, so RightToLeft.Yes plus
		/// IsDirectionReversed = true yields false and puts the minimum back on the left.
		/// Vertically, right-to-left is ignored.
		/// </summary>
		internal bool CheckDirectionReversed()
		{
			if (Orientation == Orientation.Horizontal)
			{
				bool rtl = RightToLeft == RightToLeft.Yes;
				return _isDirectionReversed ^ rtl;
			}

			// vertical orientation
			return _isDirectionReversed;
		}

		/// <summary>
		/// Initializes a new instance of GaldaZo RangeSlider class for WinForms.
		/// </summary>
		public C1RangeSlider()
		{
			ComponentRegistry.Register(typeof(C1RangeSlider));

			// Owner-drawn, double-buffered and selectable: the control paints everything itself,
			// can take keyboard focus, and repaints on every resize. The resize repaint matters
			// because geometry is recomputed only during paint.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.Selectable |
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, false);

			_rangeSliderStyle = new RangeSliderStyleCollection(this);
			// Starts with the System renderer; the style getters read their fallback colours from
			// whichever renderer is current.
			_visualStyleRenderer = (IRangeSliderRenderer)ControlAppearance.GetRenderer(GetType(), VisualStyle.System, null);

			_ambientVisualStyleMonitor = new AmbientPropertyWatcher(this, "VisualStyle");

			// _useThemes is still false at this point, so the renderer's PaintSlider always runs
			// during construction.
			if (!_useThemes)
			{
				_visualStyleRenderer.PaintSlider(this);
			}
			// Assigned through the setters, SmallChange first, because each is clamped by the
			// other. First 0.1 is checked against the initial _largeChange of 5. Then 5 is limited
			// to Maximum - Minimum (100) and floored at 0.1.
			SmallChange = 0.1;
			LargeChange = 5;
			ScrollBehavior = RangeSliderScrollBehavior.Thumb;
		}

		/// <summary>
		/// Disposes of the resources (other than memory) used by the <see cref="C1RangeSlider" />.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; False to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Releases the ambient VisualStyle watcher created in the constructor.
				_ambientVisualStyleMonitor?.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion Ctor & Dtor

		#region Properties

		#region Value representer properties

		/// <summary>
		/// Gets or sets the current lower magnitude of the range control.
		/// </summary>
		[C1Description("C1RangeSlider.LowerValue", "Gets or sets the current lower magnitude of the range control."), C1Category("Data"),
		DefaultValue(0), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public double LowerValue
		{
			get { return _lowerValue; }
			set
			{
				double lastVal = _lowerValue;
				// Clamps into [Minimum, UpperValue]: with Minimum 0 and UpperValue 40, assigning
				// 55 stores 40 and assigning -3 stores 0. Events fire only when the stored value
				// actually changes, LowerValueChanged before ValueChanged.
				_lowerValue = Math.Min(Math.Max(_minimum, value), _upperValue);

				if (lastVal != _lowerValue)
				{
					OnLowerValueChanged(EventArgs.Empty);
					OnValueChanged(EventArgs.Empty);

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the current upper magnitude of the range control.
		/// </summary>
		[C1Description("C1RangeSlider.UpperValue", "Gets or sets the current upper magnitude of the range control."), C1Category("Data"),
		DefaultValue(100), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public double UpperValue
		{
			get { return _upperValue; }
			set
			{
				double lastVal = _upperValue;
				// Clamps into [LowerValue, Maximum]: with LowerValue 20 and Maximum 100, assigning
				// 10 stores 20 and assigning 130 stores 100.
				_upperValue = Math.Max(Math.Min(_maximum, value), _lowerValue);

				if (lastVal != _upperValue)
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
		[C1Description("C1RangeSlider.Minimum", "Gets or sets the minimum possible value of the range element."), C1Category("Data"),
		DefaultValue(0), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public double Minimum
		{
			get { return _minimum; }
			set
			{
				double lastValue = _minimum;
				// Minimum may not exceed Maximum, and a value equal to Maximum is replaced by 0.
				// With Maximum 100, assigning 150 is first cut to 100 and then becomes 0.
				_minimum = Math.Min(value, _maximum);
				if (_minimum == _maximum)
				{
					_minimum = 0;
				}

				// Pulls existing values up into the new range. The upper value is set first so the
				// lower clamp sees the new upper value.
				UpperValue = Math.Max(_minimum, _upperValue);
				LowerValue = Math.Max(_minimum, _lowerValue);

				// Repaints only for its own change; any value changes above already repainted
				// through their own setters.
				if (lastValue != _minimum)
				{
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum possible value of the range element.
		/// </summary>
		[C1Description("C1RangeSlider.Maximum", "Gets or sets the maximum possible value of the range element."), C1Category("Data"),
		DefaultValue(100), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public double Maximum
		{
			get { return _maximum; }
			set
			{
				double lastValue = _maximum;

				// Same rule as Minimum. An equal pair resets Maximum to 100, or keeps its old value
				// when Minimum is 100 or more.
				_maximum = Math.Max(value, _minimum);
				if (_minimum == _maximum)
				{
					_maximum = (_minimum < 100) ? 100 : lastValue;
				}

				// Lower is clamped before upper because UpperValue's floor is LowerValue. With
				// values 80 and 90 and a new Maximum of 50, lower drops to 50 first and upper can
				// then drop to 50. In the other order, upper would stay at 80.
				LowerValue = Math.Min(_maximum, _lowerValue);
				UpperValue = Math.Min(_maximum, _upperValue);

				if (lastValue != _maximum)
				{
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value to be added to or subtracted from the
		/// LowerValue or UpperValue properties when the lower value thumb
		/// or upper value thumb is moved a small distance.
		/// </summary>
		[C1Description("C1RangeSlider.SmallChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance."), C1Category("Data"),
		DefaultValue(0.1), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public double SmallChange
		{
			get { return _smallChange; }
			set
			{
				// Clamped into [0, LargeChange]: with LargeChange 5, assigning 8 stores 5 and
				// assigning -1 stores 0.
				_smallChange = Math.Max(0, Math.Min(value, _largeChange));
			}
		}

		/// <summary>
		/// Gets or sets the value to be added to or subtracted from the
		/// LowerValue or UpperValue properties when the lower value thumb
		/// or upper value thumb is moved a large distance.
		/// </summary>
		[C1Description("C1RangeSlider.LargeChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a large distance."), C1Category("Data"),
		DefaultValue(5), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public double LargeChange
		{
			get { return _largeChange; }
			set
			{
				// Clamped to at most the range and at least SmallChange: with Minimum 0, Maximum
				// 100 and SmallChange 0.1, assigning 150 stores 100. The clamp runs only here, so
				// later changes to Minimum or Maximum leave the stored value as it is.
				_largeChange = Math.Max(_smallChange, Math.Min(value, _maximum - _minimum));
			}
		}

		#endregion Value representer properties

		#region RangeSlider properties

		/// <summary>
		/// Gets or sets a value that indicates whether C1RangeSlider bar should be displayed.
		/// </summary>
		[C1Description("C1RangeSlider.IsRangeBarVisible", "Gets or sets a value that indicates whether C1RangeSlider bar should be displayed."), C1Category("Appearance"),
		DefaultValue(true), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public bool IsRangeBarVisible
		{
			get { return _isRangeBarVisible; }
			set
			{
				if (this.IsRangeBarVisible != value)
				{
					_isRangeBarVisible = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the horizontal or vertical orientation
		/// of the C1RangeSlider.
		/// </summary>
		[C1Description("C1RangeSlider.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider."), C1Category("Appearance"),
		DefaultValue(Orientation.Horizontal), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public Orientation Orientation
		{
			get { return _orientation; }
			set
			{
				// OrientationChanged is raised before the repaint. Geometry for the new axis is
				// computed only on that paint, so hit-testing uses the old rectangles until it
				// happens.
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
		[C1Description("C1RangeSlider.IsDirectionReversed", "Gets or sets the direction of increasing value."), C1Category("Behavior"),
		DefaultValue(false), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public bool IsDirectionReversed
		{
			get { return _isDirectionReversed; }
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
		[C1Description("C1RangeSlider.ScrollBehavior", "Gets or sets how thumbs will be moved when mouse click will be performed outside selected area."), C1Category("Behavior"),
		DefaultValue(RangeSliderScrollBehavior.Thumb), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public RangeSliderScrollBehavior ScrollBehavior
		{
			get { return _scrollBehavior; }
			set
			{
				// The focus target is reset only while the control is focused. Control and Range
				// act on the whole control, so focus goes to Control; Thumb starts on the lower
				// thumb. When unfocused, OnGotFocus picks the part later.
				if (_scrollBehavior != value)
				{
					_scrollBehavior = value;

					if (this.Focused)
					{
						if (_scrollBehavior == RangeSliderScrollBehavior.Control || _scrollBehavior == RangeSliderScrollBehavior.Range)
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
		[C1Description("C1RangeSlider.LowerThumbPath", "Gets or sets custom thumb path for lower value."), C1Category("Appearance"),
		DefaultValue(null), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
		Browsable(false)]
		public GraphicsPath LowerThumbPath
		{
			get { return _lowerThumbPath; }
			set
			{
				// Compared by reference, so assigning a different path object with the same figure
				// still triggers a repaint.
				if (this.LowerThumbPath != value)
				{
					_lowerThumbPath = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets custom thumb path for upper value.
		/// </summary>
		[C1Description("C1RangeSlider.UpperThumbPath", "Gets or sets custom thumb path for upper value."), C1Category("Appearance"),
		DefaultValue(null), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
		Browsable(false)]
		public GraphicsPath UpperThumbPath
		{
			get { return _upperThumbPath; }
			set
			{
				if (this.UpperThumbPath != value)
				{
					_upperThumbPath = value;
					Invalidate();
				}
			}
		}

		#endregion RangeSlider properties

		#region Shared properties & methods

		/// <summary>
		/// Gets or sets a value indicating whether the control can respond to user interaction.
		/// </summary>
		[C1Description("C1RangeSlider.Enabled", "Gets or sets a value indicating whether the control can respond to user interaction."), C1Category("Appearance"),
		DefaultValue(true), RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public new bool Enabled
		{
			// Hides the base property only to add an Invalidate, since disabled drawing uses other
			// colours and skips the selected segment.
			get { return base.Enabled; }
			set
			{
				if (this.Enabled != value)
				{
					base.Enabled = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a collection of named Style objects.
		/// </summary>
		[C1Description("C1RangeSlider.Styles", "Gets or sets a collection of named Style objects."), C1Category("Appearance"),
		MergableProperty(true), RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RangeSliderStyleCollection Styles
		{
			get { return _rangeSliderStyle; }
			set
			{
				_rangeSliderStyle = value;
				if (this.Styles != value)
				{
					_rangeSliderStyle = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to persist the Styles related properties.
		/// </summary>
		protected virtual void ResetStyles()
		{
			// Replaces both sub-styles with fresh ones bound to this control, dropping every
			// customised colour.
			Styles = new RangeSliderStyleCollection(this);
		}

		/// <summary>
		/// Determines whether to persist the Styles related properties.
		/// </summary>
		protected virtual bool ShouldSerializeStyles()
		{
			// Styles are written to designer code only under the Custom visual style.
			return (_rangeSliderStyle != null && _rangeSliderStyle.BarStyle != null && _rangeSliderStyle.ThumbStyle != null
				&& this.VisualStyle == VisualStyle.Custom);
		}

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control."), C1Category("Appearance"),
		RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				// Nested assignments made while a change is being applied are ignored, but the
				// internal notification at the end still fires for them.
				if (!_updatingVisualStyle)
				{
					if (this.VisualStyle != value)
					{
						try
						{
							_updatingVisualStyle = true;
							_visualStyle = value;

							// A built-in style goes through VisualStyleBaseStyle, which installs
							// that style's renderer before ApplyTheme. Custom keeps the current
							// renderer and asks it to remove its theme, leaving the Styles values
							// in charge.
							if (_visualStyle != VisualStyle.Custom)
							{
								VisualStyleBaseStyle = value;
								if (!_useThemes)
								{
									_visualStyleRenderer.PaintSlider(this);
								}

								_visualStyleRenderer.ApplyTheme(this);
							}
							else
							{
								if (!_useThemes)
								{
									_visualStyleRenderer.PaintSlider(this);
								}

								_visualStyleRenderer.RemoveTheme(this);
							}
							Invalidate();

							OnVisualStyleChanged(EventArgs.Empty);
						}
						finally
						{
							_updatingVisualStyle = false;
						}
					}
				}
				// Raised on every assignment, changed or not and nested or not, for internal
				// listeners.
				OnVisualStyleChangedInternal();
			}
		}

		private void OnVisualStyleChangedInternal()
		{
			VisualStyleChangedInternal?.Invoke(this, new EventArgs());
		}

		internal event EventHandler VisualStyleChangedInternal;

		/// <summary>
		/// Determines whether to persist the VisualStyle related properties.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			// While an ambient VisualStyle applies, reset does nothing. Otherwise the style
			// becomes Custom and Refresh is called on the watcher.
			if (_ambientVisualStyleMonitor.CanApply)
			{
				return;
			}
			VisualStyle = VisualStyle.Custom;
			_ambientVisualStyleMonitor.Refresh();
		}

		/// <summary>
		/// Determines whether to persist the VisualStyle related properties.
		/// </summary>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			// Not persisted while the ambient style applies; otherwise persisted for any style
			// other than Custom.
			if (_ambientVisualStyleMonitor.CanApply)
			{
				return false;
			}
			return VisualStyle != VisualStyle.Custom;
		}

		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed."), C1Category("Property Changed")]
		public event EventHandler VisualStyleChanged
		{
			add { Events.AddHandler(EVENT_VisualStyleChanged, value); }
			remove { Events.RemoveHandler(EVENT_VisualStyleChanged, value); }
		}

		/// <summary>
		/// Raises the VisualStyleChanged event if necessary.
		/// </summary>
		/// <param name="e">Contains information about event.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			EventHandler handler = Events[EVENT_VisualStyleChanged] as EventHandler;
			handler?.Invoke(this, e);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get
			{
				// Read from the renderer itself, so it reflects whichever renderer VisualStyle or
				// ThemeChanged installed last.
				return _visualStyleRenderer.ThemeVisualStyle;
			}
			set
			{
				// A new renderer is fetched only on a real change. When called from the
				// VisualStyle setter, _visualStyle already holds the new value, so the event below
				// is skipped there and that setter raises it itself.
				if (_visualStyleRenderer.ThemeVisualStyle != value)
				{
					_visualStyleRenderer = (IRangeSliderRenderer)ControlAppearance.GetRenderer(GetType(), value, null);
				}
				if (_visualStyle != value)
				{
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Determines whether to persist the VisualStyleBaseStyle related properties.
		/// </summary>
		protected virtual void ResetVisualStyleBaseStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
			{
				return;
			}
			VisualStyleBaseStyle = VisualStyle.System;
		}

		/// <summary>
		/// Determines whether to persist the VisualStyleBaseStyle related properties.
		/// </summary>
		protected virtual bool ShouldSerializeVisualStyleBaseStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
			{
				return false;
			}
			return !(VisualStyleBaseStyle == VisualStyle.System);
		}

		internal IRangeSliderRenderer VisualStyleRenderer
		{
			get
			{
				return _visualStyleRenderer;
			}
		}
		#endregion Shared properties & methods

		#endregion Properties

		#region Graphics
		private bool IsRounded
		{
			// True when the thumb style reads as Rounded. That selects circular thumb paths, the
			// filled centre dot and the round focus ring.
			get { return (Styles.ThumbStyle.ThumbType == ThumbType.Rounded); }
		}

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// All layout is recomputed inside DrawSlider, so the rectangles used by the mouse
			// handlers are only as current as the last paint.
			DrawSlider(e);
		}

		#region Create paths
		private void CreateThumbsShapes()
		{
			// Shapes are built at the origin from the preview rectangles. A custom path is cloned
			// because the transforms below modify a path in place.
			if (this._lowerThumbPath == null)
			{
				_lowerThumbWorkingArea = (IsRounded)
					? CreateRoundedPath(_lowerThumbRectPreviewWorkingArea, false)
					: CreateRectPath(_lowerThumbRectPreviewWorkingArea);
			}
			else
			{
				_lowerThumbWorkingArea = (GraphicsPath)_lowerThumbPath.Clone();
			}

			if (this._upperThumbPath == null)
			{
				_upperThumbWorkingArea = (IsRounded)
					? CreateRoundedPath(_upperThumbRectPreviewWorkingArea, false)
					: CreateRectPath(_upperThumbRectPreviewWorkingArea);
			}
			else
			{
				_upperThumbWorkingArea = (GraphicsPath)_upperThumbPath.Clone();
			}

			// Second pass: thumb lengths now come from the bounds of the paths just built. A
			// rounded thumb on a 26-pixel-high working area starts from a 10-pixel preview but
			// becomes a 26-pixel circle, so rectangles and travel must be recomputed from the
			// shape.
			CalculateThumbsRects(true);

			//Translate path to position -> FIX of border too -> (-1f to all not fixed values)
			RectangleF bounds = _lowerThumbWorkingArea.GetBounds();

			// Moves the path onto the thumb rectangle and shrinks it by one pixel per direction,
			// leaving room for a one-pixel outline. With the default prepend order, the scale
			// applies to the points first. A 26-wide circle at x = 0 becomes 25 wide, then lands
			// at the rectangle's left edge.
			using (Matrix matrix = new Matrix())
			{
				matrix.Translate(_lowerThumbRectWorkingArea.Left - bounds.Left, _lowerThumbRectWorkingArea.Top - bounds.Top);
				matrix.Scale((bounds.Width - 1f) / bounds.Width, (bounds.Height - 1f) / bounds.Height);

				_lowerThumbWorkingArea.Transform(matrix);
			}

			bounds = _upperThumbWorkingArea.GetBounds();

			using (Matrix mUpper = new Matrix())
			{
				mUpper.Translate(_upperThumbRectWorkingArea.Left - bounds.Left, _upperThumbRectWorkingArea.Top - bounds.Top);
				mUpper.Scale((bounds.Width - 1f) / bounds.Width, (bounds.Height - 1f) / bounds.Height);

				_upperThumbWorkingArea.Transform(mUpper);
			}

			// These are the same objects, not copies, so the padding transform below changes
			// _lowerThumbWorkingArea and _upperThumbWorkingArea as well.
			this._lowerThumb = this._lowerThumbWorkingArea;
			this._upperThumb = this._upperThumbWorkingArea;
			//Fix of inner path
			if (this.Styles.ThumbStyle.Padding.All != 0)
			{
				// Padding.All is -1 when the sides differ, so this runs unless all four sides are
				// zero. The path is scaled down by the padding totals, then re-anchored
				// padding-left and padding-top inside the thumb rectangle. A 25-wide thumb with
				// padding 2 becomes 21 wide, starting 2 pixels in.
				RectangleF innerBounds = _lowerThumb.GetBounds();
				using (Matrix matrix = new Matrix())
				{
					matrix.Scale((innerBounds.Width - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right)) / innerBounds.Width,
						(innerBounds.Height - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom)) / innerBounds.Height);
					_lowerThumb.Transform(matrix);
					matrix.Reset();
					innerBounds = _lowerThumb.GetBounds();
					matrix.Translate(_lowerThumbRectWorkingArea.Left - innerBounds.Left + Styles.ThumbStyle.Padding.Left, _lowerThumbRectWorkingArea.Top - innerBounds.Top + Styles.ThumbStyle.Padding.Top);
					_lowerThumb.Transform(matrix);
				}

				innerBounds = _upperThumb.GetBounds();
				using (Matrix matrix = new Matrix())
				{
					matrix.Scale((innerBounds.Width - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right)) / innerBounds.Width,
						(innerBounds.Height - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom)) / innerBounds.Height);
					_upperThumb.Transform(matrix);
					matrix.Reset();
					innerBounds = _upperThumb.GetBounds();
					matrix.Translate(_upperThumbRectWorkingArea.Left - innerBounds.Left + Styles.ThumbStyle.Padding.Left, _upperThumbRectWorkingArea.Top - innerBounds.Top + Styles.ThumbStyle.Padding.Top);
					_upperThumb.Transform(matrix);
				}
			}
		}

		/// <summary>
		/// Rectangular thumb outline at the origin; with a positive CornerRadius, each corner is a
		/// quarter arc of diameter 2r. For a 10x26 rectangle and r = 3, the top edge runs from x =
		/// 3 to 7 and the right-hand arcs start at x = 4.
		/// </summary>
		private GraphicsPath CreateRectPath(Rectangle rect)
		{
			GraphicsPath path = new GraphicsPath();
			int cornerRadius = _rangeSliderStyle.ThumbStyle.CornerRadius;

			if (cornerRadius > 0)
			{
				int mx1 = 0;
				int my1 = 0;
				int mw1 = rect.Width;
				int mh1 = rect.Height;
				int mx2 = mx1 + mw1;
				int my2 = my1 + mh1;
				int rx2 = mx2 - cornerRadius;
				int ry2 = my2 - cornerRadius;
				int rx1 = mx1 + cornerRadius;
				int ry1 = my1 + cornerRadius;
				int rw2 = cornerRadius * 2;
				int rx2_rw2 = mx2 - rw2;
				int ry2_rw2 = my2 - rw2;

				path.StartFigure();
				path.AddArc(mx1, my1, rw2, rw2, 180, 90);                   // Top Left Corner
				path.AddLine(rx1, my1, rx2, my1);                           // Top line
				path.AddArc(rx2_rw2, my1, rw2, rw2, 270, 90);               // Top Right Corner
				path.AddLine(mx2, ry1, mx2, ry2);                           // Right Line
				path.AddArc(rx2_rw2, ry2_rw2, rw2, rw2, 0, 90);             // Bottom Right Corner
				path.AddLine(rx2, my2, rx1, my2);                           // Bottom line
				path.AddArc(mx1, ry2_rw2, rw2, rw2, 90, 90);                // Bottom Left Corner
				path.AddLine(mx1, ry2, mx1, ry1);                           // Left Line
				path.CloseFigure();
			}
			else
			{
				Rectangle newRec = new Rectangle(0, 0, rect.Width, rect.Height);
				path.AddRectangle(newRec);
			}
			return path;
		}

		/// <summary>
		/// Circle whose diameter is the larger side, so a 10x26 rectangle gives a 26x26 circle.
		/// With useLocation false it sits at the origin for later translation; true keeps the
		/// rectangle's position, as the focus ring and centre dot need.
		/// </summary>
		private GraphicsPath CreateRoundedPath(Rectangle rect, bool useLocation = false)
		{
			GraphicsPath path = new GraphicsPath();

			int size = Math.Max(rect.Width, rect.Height);
			int x = useLocation ? rect.X : 0;
			int y = useLocation ? rect.Y : 0;
			rect = new Rectangle(x, y, size, size);
			path.AddEllipse(rect);

			return path;
		}
		#endregion Create paths

		#region Calculate rects for everything
		/// <summary>
		/// The track runs between the centres of the two extreme thumb positions. With Padding.Top
		/// 2, a working area of (2, 2, 196, 26) and two 26-pixel thumbs, the horizontal bar is x =
		/// 15, y = 14, 170 wide and 2 high.
		/// </summary>
		private void CalculateBarRect()
		{
			int x, y, width, height;
			if (Orientation == Orientation.Horizontal)
			{
				y = (Padding.Top + (_workingArea.Height - _barSize) / 2);
				width = _workingArea.Width - ((_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width) / 2);
				height = _barSize;
				// The leading thumb (lower unless reversed) sets where the bar starts. Vertically
				// the upper thumb leads, because larger values are drawn higher.
				if (!CheckDirectionReversed())
					x = _lowerThumbRectWorkingArea.Width / 2 + _workingArea.X;
				else
					x = _upperThumbRectWorkingArea.Width / 2 + _workingArea.X;
			}
			else
			{
				x = (Padding.Left + (_workingArea.Width - _barSize) / 2);
				width = _barSize;
				height = _workingArea.Height - ((_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height) / 2);
				if (!CheckDirectionReversed())
					y = _upperThumbRectWorkingArea.Height / 2 + _workingArea.Y;
				else
					y = _lowerThumbRectWorkingArea.Height / 2 + _workingArea.Y;
			}
			_bar = new Rectangle(x, y, width, height);
		}

		/// <summary>
		/// Band from the centre of one thumb to the centre of the other. Horizontally and not
		/// reversed, lower at x = 2 and upper at x = 100, both 26 wide, give X = 15 and width 100 -
		/// 28 + 26 = 98, ending at the upper centre, 113. useBarSize limits the cross axis to the
		/// bar; otherwise the band spans the whole control.
		/// </summary>
		private Rectangle CalcSelectionArea(bool useBarSize = false)
		{
			Rectangle area = new Rectangle();
			if (Orientation == Orientation.Horizontal)
			{
				area.Height = useBarSize ? _bar.Height : Height;
				area.Y = useBarSize ? _bar.Y : 0;
				if (!CheckDirectionReversed())
				{
					area.X = _lowerThumbRectWorkingArea.Left + _lowerThumbRectWorkingArea.Width / 2;
					area.Width = _upperThumbRectWorkingArea.Left - _lowerThumbRectWorkingArea.Right + _upperThumbRectWorkingArea.Width;
				}
				else
				{
					area.X = _upperThumbRectWorkingArea.Left + _upperThumbRectWorkingArea.Width / 2;
					area.Width = _lowerThumbRectWorkingArea.Left - _upperThumbRectWorkingArea.Right + _lowerThumbRectWorkingArea.Width;
				}
			}
			else
			{
				area.Width = useBarSize ? _bar.Width : Width;
				area.X = useBarSize ? _bar.X : 0;
				if (!CheckDirectionReversed())
				{
					area.Y = _upperThumbRectWorkingArea.Top + _upperThumbRectWorkingArea.Height / 2;
					area.Height = _lowerThumbRectWorkingArea.Top - _upperThumbRectWorkingArea.Bottom + _lowerThumbRectWorkingArea.Height;
				}
				else
				{
					area.Y = _lowerThumbRectWorkingArea.Top + _lowerThumbRectWorkingArea.Height / 2;
					area.Height = _upperThumbRectWorkingArea.Top - _lowerThumbRectWorkingArea.Bottom + _upperThumbRectWorkingArea.Height;
				}
			}
			return area;
		}

		/// <summary>
		/// Value range mapped onto the slider's travel; the layout and mouse formulas multiply or
		/// divide by it.
		/// </summary>
		private double CalculateSliderSize()
		{
			return _maximum - _minimum;
		}

		/// <summary>
		/// Left edge of the dragged thumb relative to the working area: mouse X, minus the grab
		/// offset recorded on mouse down, minus the left padding.
		/// </summary>
		private double CalculateThumnPosOnSliderHorizontal(Point mousePosition)
		{
			return mousePosition.X - _mouseClickThumbOffset - Padding.Left;
		}

		/// <summary>
		/// Value units per pixel of travel, where travel is the working width less both thumb
		/// widths. 100 units over 196 - 52 = 144 pixels is about 0.694 per pixel.
		/// </summary>
		private double CalculateThumbPosDiffSizeHorizontal(double sliderSize)
		{
			return sliderSize / (_workingArea.Width - (_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width));
		}

		/// <summary>
		/// Inverse of lowerX in CalculateThumbsRects. Mouse X 74, grab offset 10 and padding 2 give
		/// a position of 62, so LowerValue becomes 62 * 0.694 + 0, about 43.
		/// </summary>
		private double CalculateMouseLowerValueHorizontalNotReversed(Point mousePosition)
		{
			double sliderPos = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);
			return sliderPos * posDiffSize + _minimum;
		}

		/// <summary>
		/// Reversed layout puts the upper thumb first, so its width is removed from the position
		/// before the value is counted down from the top of the range.
		/// </summary>
		private double CalculateMouseLowerValueHorizontalReversed(Point mousePosition)
		{
			double sliderPos = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);
			return sliderSize - (sliderPos - _upperThumbRectWorkingArea.Width) * posDiffSize + _minimum;
		}

		/// <summary>
		/// The upper thumb sits after the lower thumb's width, so that width is subtracted before
		/// pixels are converted to a value.
		/// </summary>
		private double CalculateMouseUpperValueHorizontalNotReversed(Point mousePosition)
		{
			double sliderPos = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);
			return (sliderPos - _lowerThumbRectWorkingArea.Width) * posDiffSize + _minimum;
		}

		/// <summary>
		/// Reversed: the upper thumb starts at the working area's left edge, and values count down
		/// from Maximum as it moves right.
		/// </summary>
		private double CalculateMouseUpperValueHorizontalReversed(Point mousePosition)
		{
			double sliderPos = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);
			return sliderSize - sliderPos * posDiffSize + _minimum;
		}

		/// <summary>
		/// Top edge of the dragged thumb relative to the working area, the vertical counterpart of
		/// the horizontal position.
		/// </summary>
		private double CalculateThumnPosOnSliderVertical(Point mousePosition)
		{
			return mousePosition.Y - _mouseClickThumbOffset - Padding.Top;
		}

		/// <summary>
		/// Value units per pixel over the vertical travel, which is the working height less both
		/// thumb heights.
		/// </summary>
		private double CalculateThumbPosDiffSizeVertical(double sliderSize)
		{
			return sliderSize / (_workingArea.Height - (_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height));
		}

		/// <summary>
		/// Vertical layout draws larger values higher, so the non-reversed case uses the reversed
		/// horizontal formula, skipping the upper thumb above.
		/// </summary>
		private double CalculateMouseLowerValueVerticalNotReversed(Point mousePosition)
		{
			double sliderPos = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);
			return sliderSize - (sliderPos - _upperThumbRectWorkingArea.Height) * posDiffSize + _minimum;
		}

		/// <summary>
		/// Reversed vertical puts the minimum at the top, so the lower thumb maps like the
		/// non-reversed horizontal case.
		/// </summary>
		private double CalculateMouseLowerValueVerticalReversed(Point mousePosition)
		{
			double sliderPos = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);
			return sliderPos * posDiffSize + _minimum;
		}

		/// <summary>
		/// Non-reversed vertical: the upper thumb starts at the top edge, and values count down
		/// from Maximum as it moves down.
		/// </summary>
		private double CalculateMouseUpperValueVerticalNotReversed(Point mousePosition)
		{
			double sliderPos = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);
			return sliderSize - sliderPos * posDiffSize + _minimum;
		}

		/// <summary>
		/// Reversed vertical: the upper thumb sits below the lower thumb, so the lower thumb's
		/// height is subtracted first.
		/// </summary>
		private double CalculateMouseUpperValueVerticalReversed(Point mousePosition)
		{
			double sliderPos = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();
			double posDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);
			return (sliderPos - _lowerThumbRectWorkingArea.Height) * posDiffSize + _minimum;
		}

		/// <summary>
		/// Places both thumbs from the current values. With recalculate false, it uses _thumbSize
		/// for default shapes and fills only the preview rectangles. With true, it takes each
		/// length from the built path and fills the working-area and padded rectangles used by
		/// drawing and hit-testing. Default thumbs fill the whole cross axis, while custom paths
		/// keep their own size.
		/// </summary>
		private void CalculateThumbsRects(bool recalculate)
		{
			double sliderSize = CalculateSliderSize();

			int lowerX, upperX, lowerY, upperY;
			int lowerWidth, upperWidth, lowerHeight, upperHeight;
			double posToSliderSizeProp;

			if (Orientation == Orientation.Horizontal)
			{
				//Calculation some params, which are needed to calculate thumb size and position
				if (this._lowerThumbPath == null)
				{
					lowerY = _workingArea.Y;
					lowerWidth = (recalculate) ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Width : _thumbSize;
					lowerHeight = _workingArea.Height;
				}
				else
				{
					Rectangle pathBorder = Rectangle.Round(_lowerThumbPath.GetBounds());
					// A custom path keeps its own size and is offset by half the cross-axis space
					// left over.
					lowerY = (_workingArea.Height - pathBorder.Height) / 2;
					lowerWidth = pathBorder.Width;
					lowerHeight = pathBorder.Height;
				}
				if (this._upperThumbPath == null)
				{
					upperY = _workingArea.Y;
					upperWidth = (recalculate) ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Width : _thumbSize;
					upperHeight = _workingArea.Height;
				}
				else
				{
					Rectangle pathBorder = Rectangle.Round(_upperThumbPath.GetBounds());
					upperY = (_workingArea.Height - pathBorder.Height) / 2;
					upperWidth = pathBorder.Width;
					upperHeight = pathBorder.Height;
				}

				//Size of moving thumbs
				posToSliderSizeProp = (_workingArea.Width - (lowerWidth + upperWidth)) / sliderSize;

				//Thumbs' position
				if (!CheckDirectionReversed())
				{
					// Pixels per value unit times the offset from Minimum; the (int) casts
					// truncate. The upper thumb is shifted by the lower thumb's width, so equal
					// values make the thumbs touch. Both at 50, with 1.44 pixels per unit and X =
					// 2, put lower at 74..100 and upper at 100..126.
					lowerX = (int)((_lowerValue - _minimum) * posToSliderSizeProp + _workingArea.X);
					upperX = (int)((_upperValue - _minimum) * posToSliderSizeProp + lowerWidth + _workingArea.X);
				}
				else
				{
					// Reversed: positions count back from Maximum, and the lower thumb is shifted
					// past the upper thumb's width instead.
					lowerX = (int)((sliderSize - (_lowerValue - _minimum)) * posToSliderSizeProp + upperWidth + _workingArea.X);
					upperX = (int)((sliderSize - (_upperValue - _minimum)) * posToSliderSizeProp + _workingArea.X);
				}
			}
			else
			{
				//Calculation some params, which are needed to calculate thumb size and position
				if (this._lowerThumbPath == null)
				{
					lowerX = _workingArea.X;
					lowerWidth = _workingArea.Width;
					lowerHeight = (recalculate) ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Height : _thumbSize;
				}
				else
				{
					Rectangle pathBorder = Rectangle.Round(_lowerThumbPath.GetBounds());
					lowerX = (_workingArea.Width - pathBorder.Width) / 2;
					lowerWidth = pathBorder.Width;
					lowerHeight = pathBorder.Height;
				}
				if (this._upperThumbPath == null)
				{
					upperX = _workingArea.X;
					upperWidth = _workingArea.Width;
					upperHeight = (recalculate) ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Height : _thumbSize;
				}
				else
				{
					Rectangle pathBorder = Rectangle.Round(_upperThumbPath.GetBounds());
					upperX = (_workingArea.Width - pathBorder.Width) / 2;
					upperWidth = pathBorder.Width;
					upperHeight = pathBorder.Height;
				}

				//Size of moving thumbs
				posToSliderSizeProp = (_workingArea.Height - (lowerHeight + upperHeight)) / sliderSize;

				//Thumbs' position
				if (!CheckDirectionReversed())
				{
					// Vertical, not reversed: larger values sit higher, so the lower thumb lies
					// below the upper one and is offset by the upper thumb's height.
					lowerY = (int)((sliderSize - (_lowerValue - _minimum)) * posToSliderSizeProp + upperHeight + _workingArea.Y);
					upperY = (int)((sliderSize - (_upperValue - _minimum)) * posToSliderSizeProp + _workingArea.Y);
				}
				else
				{
					lowerY = (int)((_lowerValue - _minimum) * posToSliderSizeProp + _workingArea.Y);
					upperY = (int)((_upperValue - _minimum) * posToSliderSizeProp + lowerHeight + _workingArea.Y);
				}
			}

			if (recalculate == false)//For sizes: 2, 10 we can calculte a rect with these parameters.
			{
				_lowerThumbRectPreviewWorkingArea = new Rectangle(
					lowerX,
					lowerY,
					lowerWidth,
					lowerHeight);

				_upperThumbRectPreviewWorkingArea = new Rectangle(
					upperX,
					upperY,
					upperWidth,
					upperHeight);

				// The padded rectangles are the thumb rectangles inset by ThumbStyle.Padding;
				// DrawThumb uses the preview one to size the rectangular outline.
				_lowerThumbRectPreview = new Rectangle(
					lowerX + Styles.ThumbStyle.Padding.Left,
					lowerY + Styles.ThumbStyle.Padding.Top,
					lowerWidth - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right),
					lowerHeight - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom));

				_upperThumbRectPreview = new Rectangle(
					upperX + Styles.ThumbStyle.Padding.Left,
					upperY + Styles.ThumbStyle.Padding.Top,
					upperWidth - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right),
					upperHeight - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom));

				// Returning here leaves the working-area rectangles from the previous paint in
				// place until the second pass overwrites them.
				return;
			}

			//For sizes bigger than 2, 10 we have to create a thumb shapes first, just to get a bounds size.
			_lowerThumbRectWorkingArea = new Rectangle(
				lowerX,
				lowerY,
				lowerWidth,
				lowerHeight);

			_upperThumbRectWorkingArea = new Rectangle(
				upperX,
				upperY,
				upperWidth,
				upperHeight);

			// These inner rectangles are what the mouse handlers hit-test. Clicks on the padding
			// band around a thumb therefore fall through to the track logic.
			_lowerThumbRect = new Rectangle(
					lowerX + Styles.ThumbStyle.Padding.Left,
					lowerY + Styles.ThumbStyle.Padding.Top,
					lowerWidth - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right),
					lowerHeight - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom));

			_upperThumbRect = new Rectangle(
					upperX + Styles.ThumbStyle.Padding.Left,
					upperY + Styles.ThumbStyle.Padding.Top,
					upperWidth - (Styles.ThumbStyle.Padding.Left + Styles.ThumbStyle.Padding.Right),
					upperHeight - (Styles.ThumbStyle.Padding.Top + Styles.ThumbStyle.Padding.Bottom));
		}

		/// <summary>
		/// Square for the thumb's centre dot, with a side of about half the thumb's larger
		/// dimension. For a 24-pixel thumb, half is 6, the distance is 6, and the square is 12
		/// pixels at (X + 6, Y + 6). An odd size adds 2 to the distance. offset moves the corner
		/// outward and shortens the side by the same amount.
		/// </summary>
		private Rectangle CreateThumbCenter(GraphicsPath thumb, int offset = 0)
		{
			Rectangle borderRect = Rectangle.Ceiling(thumb.GetBounds());
			int width = Math.Max(borderRect.Width, borderRect.Height);

			int half = width / 4;
			int distance = half + (int)Math.Round(((decimal)width) % (decimal)2, 0) * 2;

			return new Rectangle(distance + borderRect.X + offset, distance + borderRect.Y + offset, half * 2 - offset, half * 2 - offset);
		}
		#endregion Calculate rects for everything

		#region Draw everything
		/// <summary>
		/// Paint pipeline. Order matters: each step reads fields set by the previous one, and later
		/// fills cover earlier ones.
		/// </summary>
		private void DrawSlider(PaintEventArgs e)
		{
			// The working area is the client rectangle less Padding, each side at least 20 minus
			// the vertical padding. Padding 2 on a 200x30 control gives (2, 2, 196, 26).
			_workingArea = new Rectangle(
				ClientRectangle.X + Padding.Left,
				ClientRectangle.Y + Padding.Top,
				Math.Max(20 - (Padding.Top + Padding.Bottom), ClientRectangle.Width - (Padding.Left + Padding.Right)),
				Math.Max(20 - (Padding.Top + Padding.Bottom), ClientRectangle.Height - (Padding.Top + Padding.Bottom))
				);
			//Calculate basic necesary rects
			CalculateThumbsRects(false);
			CreateThumbsShapes();

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			//Calculate which angle of gradient should be used
			int angle = (Orientation == Orientation.Horizontal) ? 90 : 0;

			// The bar rectangle is recomputed only while the bar is visible.
			if (_isRangeBarVisible)
			{
				CalculateBarRect();
				DrawBar(e.Graphics, angle);
			}

			// Antialiasing is off for the selection band so its axis-aligned edges are not
			// blended, then back on for the thumbs.
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

			//Highlight which selected area
			if (this.Styles.BarStyle.SelectedAreaColor != Color.Empty)
			{
				// Drawn after the bar and before the thumbs, so it covers the track but stays
				// under the thumbs. An empty SelectedAreaColor disables it.
				DrawSelectedArea(e.Graphics);
			}

			//Draw Thumbs
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// Focus cues are drawn last so they sit over the thumbs.
			DrawThumbs(e.Graphics, angle);
			DrawFocusedThumbs(e);
			DrawFocusedSlider(e);
		}

		/// <summary>
		/// Whole-control focus cue, shown only when focus cues are on, the control is focused and
		/// _focusedPart is Control. With ShowFocusBorder, a 2-pixel rounded outline inset 2 pixels
		/// is drawn in FocusBorderColor and the smoothing mode is restored; otherwise the system
		/// focus rectangle is used.
		/// </summary>
		private void DrawFocusedSlider(PaintEventArgs e)
		{
			if (!ShowFocusCues || !Focused || _focusedPart != RangeSliderFocusedPart.Control) return;

			if (Styles.ShowFocusBorder)
			{

				var rect = ClientRectangle;
				rect.Inflate(-2, -2);
				var sm = e.Graphics.SmoothingMode;
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				using (var p = new Pen(Styles.FocusBorderColor, 2))
				using (var gp = DrawUtil.CreatePath(Corners.All, false, rect))
				{
					e.Graphics.DrawPath(p, gp);
				}
				e.Graphics.SmoothingMode = sm;
			}
			else
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
			}
		}

		/// <summary>
		/// Focus cue for a single focused thumb; the Control part gives an empty rectangle and
		/// nothing is drawn. Rounded thumbs with ShowFocusBorder get a black 2-pixel circle around
		/// the working-area rectangle; others get a system focus rectangle.
		/// </summary>
		private void DrawFocusedThumbs(PaintEventArgs e)
		{
			if (!ShowFocusCues || !Focused) return;

			var rect = Rectangle.Empty;
			if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
				rect = _lowerThumbRectWorkingArea;
			else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
				rect = _upperThumbRectWorkingArea;

			if (rect.IsEmpty) return;

			if (Styles.ShowFocusBorder && Styles.ThumbStyle.ThumbType == ThumbType.Rounded)
			{
				var sm = e.Graphics.SmoothingMode;
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				using (var p = new Pen(Color.Black, 2))
				using (var gp = CreateRoundedPath(rect, true))
				{
					e.Graphics.DrawPath(p, gp);
				}
				e.Graphics.SmoothingMode = sm;
			}
			else
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, rect);
			}
		}


		#region BackGround
		/// <summary>
		/// Fills the track with the bar style's brush (a null brush skips the fill) and outlines it
		/// in the enabled or disabled border colour. While enabled, it then overlays the selected
		/// segment between the thumb centres.
		/// </summary>
		private void DrawBar(Graphics g, int angle)
		{
			Brush backgroundBrush = _rangeSliderStyle.BarStyle.GetBackColorBrush(_bar, Enabled, angle);

			if (backgroundBrush != null)
			{
				g.FillRectangle(backgroundBrush, _bar);
			}

			Pen borderPen =
				(Enabled)
				? new Pen(_rangeSliderStyle.BarStyle.BorderColor)
				: new Pen(_rangeSliderStyle.BarStyle.DisabledBorderColor);
			if (borderPen != null)
			{
				g.DrawRectangle(borderPen, _bar);
			}
			borderPen?.Dispose();

			// A disabled control shows no selected segment.
			if (Enabled == false)
			{
				return;
			}

			// Bar-thick band between the thumb centres, filled with SelectedBackColor and outlined
			// with SelectedBorderColor.
			Rectangle selectBarArea = CalcSelectionArea(true);
			using (SolidBrush brush = new SolidBrush(_rangeSliderStyle.BarStyle.SelectedBackColor))
			{
				g.FillRectangle(brush, selectBarArea);
			}

			using (Pen pen = new Pen(_rangeSliderStyle.BarStyle.SelectedBorderColor))
			{
				g.DrawRectangle(pen, selectBarArea);
			}
		}

		private void DrawSelectedArea(Graphics g)
		{
			using (SolidBrush brush = new SolidBrush(this.Styles.BarStyle.SelectedAreaColor))
			{
				g.FillRectangle(brush, CalcSelectionArea());
			}
		}
		#endregion BackGround

		#region Thumbs

		/// <summary>
		/// Picks colours per thumb: pressed beats hot, and a thumb shows hot only while the other
		/// one is not being dragged, so dragging across it does not light it. The centre dot
		/// shrinks by a pixel when pressed and grows by one when hot.
		/// </summary>
		private void DrawThumbs(Graphics g, int angle)
		{
			Brush lowerBackgroundBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(_lowerThumbRect, _isMouseLowerThumbHot & !_isMouseUpperThumbPressed, _isMouseLowerThumbPressed, Enabled, angle);
			Brush upperBackgroundBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(_upperThumbRect, _isMouseUpperThumbHot & !_isMouseLowerThumbPressed, _isMouseUpperThumbPressed, Enabled, angle);

			Color borderLowerColor = _rangeSliderStyle.ThumbStyle.BorderColor;
			Color borderUpperColor = _rangeSliderStyle.ThumbStyle.BorderColor;

			Color foreLowerColor = _rangeSliderStyle.ThumbStyle.ForeColor;
			Color foreUpperColor = _rangeSliderStyle.ThumbStyle.ForeColor;

			Rectangle upperBorder = CreateThumbCenter(_upperThumb);
			Rectangle lowerBorder = CreateThumbCenter(_lowerThumb);

			if (Enabled == true)
			{
				if (_isMouseLowerThumbPressed)
				{
					lowerBorder.Inflate(-1, -1);
					borderLowerColor = _rangeSliderStyle.ThumbStyle.PressedBorderColor;
					foreLowerColor = _rangeSliderStyle.ThumbStyle.PressedForeColor;
				}
				else if (_isMouseLowerThumbHot & !_isMouseUpperThumbPressed)
				{
					lowerBorder.Inflate(1, 1);
					borderLowerColor = _rangeSliderStyle.ThumbStyle.HotBorderColor;
					foreLowerColor = _rangeSliderStyle.ThumbStyle.HotForeColor;
				}

				if (_isMouseUpperThumbPressed)
				{
					upperBorder.Inflate(-1, -1);
					borderUpperColor = _rangeSliderStyle.ThumbStyle.PressedBorderColor;
					foreUpperColor = _rangeSliderStyle.ThumbStyle.PressedForeColor;
				}
				else if (_isMouseUpperThumbHot & !_isMouseLowerThumbPressed)
				{
					upperBorder.Inflate(1, 1);
					borderUpperColor = _rangeSliderStyle.ThumbStyle.HotBorderColor;
					foreUpperColor = _rangeSliderStyle.ThumbStyle.HotForeColor;
				}
			}
			else
			{
				// The disabled state overrides hover and press for both thumbs.
				borderLowerColor = borderUpperColor = _rangeSliderStyle.ThumbStyle.DisabledBorderColor;
				foreLowerColor = foreUpperColor = _rangeSliderStyle.ThumbStyle.DisabledBorderColor;
			}

			// The temporary pen, brush and centre path are disposed after each thumb is drawn.
			using (GraphicsPath lowerThumbCenter = CreateRoundedPath(lowerBorder, true))
			using (Pen lowerBorderPen = new Pen(borderLowerColor))
			using (Brush lowerForeBrush = new SolidBrush(foreLowerColor))
			{
				DrawThumb(g, lowerBackgroundBrush, lowerBorderPen, lowerForeBrush, _lowerThumbRectPreview, _lowerThumbRect, _lowerThumb, lowerThumbCenter, (_lowerThumbPath != null));
			}

			using (GraphicsPath upperThumbCenter = CreateRoundedPath(upperBorder, true))
			using (Pen upperBorderPen = new Pen(borderUpperColor))
			using (Brush upperForeBrush = new SolidBrush(foreUpperColor))
			{
				DrawThumb(g, upperBackgroundBrush, upperBorderPen, upperForeBrush, _upperThumbRectPreview, _upperThumbRect, _upperThumb, upperThumbCenter, (_upperThumbPath != null));
			}
		}

		/// <summary>
		/// Fills the thumb shape, then outlines it by kind. Custom paths get their own outline,
		/// rounded thumbs get an outline plus a filled centre dot, and rectangular thumbs get a
		/// cut-corner polygon.
		/// </summary>
		private void DrawThumb(Graphics g, Brush backColorBrush, Pen borderColorPen, Brush centerColorBrush, Rectangle thumbRectPreview, Rectangle thumbRect, GraphicsPath thumb, GraphicsPath thumbCenter, bool isThumbCustomPath)
		{
			if (backColorBrush != null)
			{
				g.FillPath(backColorBrush, thumb);
			}
			if (borderColorPen != null)
			{
				if (isThumbCustomPath == true)
				{
					g.DrawPath(borderColorPen, thumb);
				}
				else if (IsRounded == true)
				{
					g.DrawPath(borderColorPen, thumb);
					g.FillPath(centerColorBrush, thumbCenter);
				}
				else
				{
					int cornerRadius = _rangeSliderStyle.ThumbStyle.CornerRadius;

					// The polygon is sized from the preview rectangle, centred in the final padded
					// rectangle and made one pixel smaller so the pen stays inside. For a 10x26
					// preview and CornerRadius 3, each corner is cut 3 pixels along both edges.
					int offsetWidth = (thumbRect.Width - thumbRectPreview.Width);
					int offsetHeight = thumbRect.Height - thumbRectPreview.Height;

					Rectangle correctThumbRectPreview = new Rectangle(thumbRect.X + (offsetWidth / 2), thumbRect.Y + (offsetHeight / 2), thumbRectPreview.Width - 1, thumbRectPreview.Height - 1);

					// Round joins smooth the eight vertices where the cut edges meet.
					borderColorPen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
					Point[] points = {
							new Point(correctThumbRectPreview.Left + cornerRadius, correctThumbRectPreview.Top),
							new Point(correctThumbRectPreview.Right - cornerRadius, correctThumbRectPreview.Top),
							new Point(correctThumbRectPreview.Right, correctThumbRectPreview.Top + cornerRadius),
							new Point(correctThumbRectPreview.Right, correctThumbRectPreview.Bottom - cornerRadius),
							new Point(correctThumbRectPreview.Right - cornerRadius, correctThumbRectPreview.Bottom),
							new Point(correctThumbRectPreview.Left + cornerRadius, correctThumbRectPreview.Bottom),
							new Point(correctThumbRectPreview.Left, correctThumbRectPreview.Bottom - cornerRadius),
							new Point(correctThumbRectPreview.Left, correctThumbRectPreview.Top + cornerRadius),
							new Point(correctThumbRectPreview.Left + cornerRadius, correctThumbRectPreview.Top)
						 };
					g.DrawPolygon(borderColorPen, points);
				}
			}
		}
		#endregion Thumbs
		#endregion Draw everything
		#endregion Painting
		#endregion Graphics

		#region Others

		/// <summary>
		/// Fires IsMouseLowerThumbHot property.
		/// </summary>
		/// <param name="e">Contains information about event.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			// Clears every pressed and hot flag, so a drag ends visually when the pointer leaves;
			// ignored while disabled.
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
		/// The left button starts a gesture: the control captures the mouse, takes focus, then
		/// hit-tests the inner thumb rectangles from the last paint. A thumb hit records the grab
		/// offset from the thumb's left or top. A click between the thumbs starts a whole-range
		/// drag, and a click outside pages the nearer thumb by LargeChange.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this.Enabled)
			{
				base.OnMouseDown(e);

				if (e.Button == MouseButtons.Left)
				{
					this.Capture = true;
					Focus();

					// mouse specific actions
					Point mousePos = e.Location;
					if (this.Orientation == Orientation.Horizontal)
					{
						// The assignment inside the condition sets the pressed flag from the hit
						// test; the upper flag is assigned only when the lower thumb misses.
						if (_isMouseLowerThumbPressed = _lowerThumbRect.Contains(mousePos))
						{
							_mouseClickThumbOffset = mousePos.X - _lowerThumbRectWorkingArea.X;

							// Only Thumb behaviour moves keyboard focus to the clicked thumb;
							// under Control and Range, focus stays on the whole control.
							if (this.ScrollBehavior == RangeSliderScrollBehavior.Thumb)
							{
								_focusedPart = RangeSliderFocusedPart.LowerThumb;
							}
							Invalidate();
							return;
						}
						else if (_isMouseUpperThumbPressed = _upperThumbRect.Contains(mousePos))
						{
							_mouseClickThumbOffset = mousePos.X - _upperThumbRectWorkingArea.X;
							if (this.ScrollBehavior == RangeSliderScrollBehavior.Thumb)
							{
								_focusedPart = RangeSliderFocusedPart.UpperThumb;
							}
							Invalidate();
							return;
						}
						else
						{
							if (!CheckDirectionReversed())
							{
								// Between the thumbs' left edges: records the grab offset relative
								// to the lower thumb and the current width, which OnMouseMove
								// keeps constant while dragging.
								if (_lowerThumbRectWorkingArea.X < mousePos.X && mousePos.X < _upperThumbRectWorkingArea.X)
								{
									_isMouseBetweenThumbsPressed = true;
									_mouseClickThumbOffset = mousePos.X - _lowerThumbRectWorkingArea.X;
									_diffBetweenValues = UpperValue - LowerValue;
									Invalidate();
									return;
								}
								else if (mousePos.X < _lowerThumbRectWorkingArea.X)
								{
									// A click before the lower thumb pages it down, and a click
									// after the upper thumb pages it up. Under Range both thumbs
									// move; under Control nothing moves.
									ChangeLowerValueByAmount(-LargeChange);
								}
								else if (_upperThumbRectWorkingArea.X < mousePos.X)
								{
									ChangeUpperValueByAmount(LargeChange);
								}
							}
							else
							{
								// Reversed: the upper thumb is on the left, so the tests swap
								// sides.
								if (_upperThumbRectWorkingArea.X < mousePos.X && mousePos.X < _lowerThumbRectWorkingArea.X)
								{
									_isMouseBetweenThumbsPressed = true;
									_mouseClickThumbOffset = mousePos.X - _lowerThumbRectWorkingArea.X;
									_diffBetweenValues = UpperValue - LowerValue;
									Invalidate();
									return;
								}
								else if (mousePos.X < _upperThumbRectWorkingArea.X)
								{
									ChangeUpperValueByAmount(LargeChange);
								}
								else if (_lowerThumbRectWorkingArea.X < mousePos.X)
								{
									ChangeLowerValueByAmount(-LargeChange);
								}
							}
						}
					}
					else
					{
						// Vertical hit-testing mirrors the horizontal branch on Y, with the upper
						// thumb on top unless reversed.
						if (_isMouseLowerThumbPressed = _lowerThumbRect.Contains(mousePos))
						{
							_mouseClickThumbOffset = mousePos.Y - _lowerThumbRectWorkingArea.Y;
							if (this.ScrollBehavior == RangeSliderScrollBehavior.Thumb)
							{
								_focusedPart = RangeSliderFocusedPart.LowerThumb;
							}
							Invalidate();
							return;
						}
						else if (_isMouseUpperThumbPressed = _upperThumbRect.Contains(mousePos))
						{
							_mouseClickThumbOffset = mousePos.Y - _upperThumbRectWorkingArea.Y;
							if (this.ScrollBehavior == RangeSliderScrollBehavior.Thumb)
							{
								_focusedPart = RangeSliderFocusedPart.UpperThumb;
							}
							Invalidate();
							return;
						}
						else
						{
							if (!CheckDirectionReversed())
							{
								if (_upperThumbRectWorkingArea.Y < mousePos.Y && mousePos.Y < _lowerThumbRectWorkingArea.Y)
								{
									_isMouseBetweenThumbsPressed = true;
									_mouseClickThumbOffset = mousePos.Y - _lowerThumbRectWorkingArea.Y;
									_diffBetweenValues = UpperValue - LowerValue;
									Invalidate();
									return;
								}
								else if (mousePos.Y < _upperThumbRectWorkingArea.Y)
								{
									// Above the upper thumb means larger values when not reversed,
									// so the click pages upward.
									ChangeUpperValueByAmount(LargeChange);
								}
								else if (_lowerThumbRectWorkingArea.Y < mousePos.Y)
								{
									ChangeLowerValueByAmount(-LargeChange);
								}
							}
							else
							{
								if (_lowerThumbRectWorkingArea.Y < mousePos.Y && mousePos.Y < _upperThumbRectWorkingArea.Y)
								{
									_isMouseBetweenThumbsPressed = true;
									_mouseClickThumbOffset = mousePos.Y - _lowerThumbRectWorkingArea.Y;
									_diffBetweenValues = UpperValue - LowerValue;
									Invalidate();
									return;
								}
								else if (mousePos.Y < _lowerThumbRectWorkingArea.Y)
								{
									ChangeLowerValueByAmount(-LargeChange);
								}
								else if (_upperThumbRectWorkingArea.Y < mousePos.Y)
								{
									ChangeUpperValueByAmount(LargeChange);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Moves the lower edge according to ScrollBehavior. Thumb changes LowerValue alone. Range
		/// shifts UpperValue by the change LowerValue actually made after clamping, keeping the
		/// width. Control does nothing. With a range of 3 to 20, Minimum 0 and amount -5, lower
		/// stops at 0 and upper moves by -3 to 17.
		/// </summary>
		private void ChangeLowerValueByAmount(double amount)
		{
			if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
			{
				LowerValue += amount;
			}
			else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
			{
				// Lower moves first: every caller here passes a non-positive amount, so moving the
				// leading edge first keeps it from being clamped by the upper value.
				var lastValue = LowerValue;
				LowerValue += amount;
				UpperValue += (LowerValue - lastValue);
			}
		}

		/// <summary>
		/// Counterpart for the upper edge, moved first because callers pass a non-negative amount.
		/// Under Range, with 80 to 98, Maximum 100 and amount 5, upper stops at 100 and lower moves
		/// by 2 to 82.
		/// </summary>
		private void ChangeUpperValueByAmount(double amount)
		{
			if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
			{
				UpperValue += amount;
			}
			else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
			{
				var lastValue = UpperValue;
				UpperValue += amount;
				LowerValue += (UpperValue - lastValue);
			}
		}

		/// <summary>
		/// Updates hover state on every move, repainting only when it changes. With the left button
		/// down and the mouse captured, it converts the pointer position into a new value for the
		/// pressed thumb or for the whole range.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this.Enabled)
			{
				base.OnMouseMove(e);
				Point mousePos = e.Location;
				bool lastLowerHotState = _isMouseLowerThumbHot;
				bool lastUpperHotState = _isMouseUpperThumbHot;
				_isMouseLowerThumbHot = _lowerThumbRect.Contains(mousePos);
				_isMouseUpperThumbHot = _upperThumbRect.Contains(mousePos);

				if (lastLowerHotState != _isMouseLowerThumbHot || lastUpperHotState != _isMouseUpperThumbHot)
				{
					Invalidate();
				}

				if (Capture & e.Button == MouseButtons.Left) //Performing mouse move events
				{
					if (this.Orientation == Orientation.Horizontal)
					{
						if (_isMouseLowerThumbPressed)
						{
							if (!CheckDirectionReversed())
								LowerValue = CalculateMouseLowerValueHorizontalNotReversed(mousePos);
							else
								LowerValue = CalculateMouseLowerValueHorizontalReversed(mousePos);
						}
						else if (_isMouseUpperThumbPressed)
						{
							if (!CheckDirectionReversed())
								UpperValue = CalculateMouseUpperValueHorizontalNotReversed(mousePos);
							else
								UpperValue = CalculateMouseUpperValueHorizontalReversed(mousePos);
						}
						else if (_isMouseBetweenThumbsPressed && _previousMousePosition != mousePos)
						{
							// Whole-range drag, skipped when the pointer has not moved. LowerValue
							// follows the pointer and is capped at the current UpperValue, so one
							// move event can shift the range by at most its width.
							if (!CheckDirectionReversed())
							{
								LowerValue = CalculateMouseLowerValueHorizontalNotReversed(mousePos);
							}
							else
							{
								LowerValue = CalculateMouseLowerValueHorizontalReversed(mousePos);
							}

							// Keeps the recorded width; if UpperValue hit Maximum, the lower value
							// is pulled back. Width 30 and a computed lower of 80 give upper 100
							// and lower 70.
							UpperValue = LowerValue + _diffBetweenValues;

							//Fix of thumbs being over the max/min value
							if (UpperValue >= Maximum)
							{
								LowerValue = UpperValue - _diffBetweenValues;
							}
						}
					}
					else
					{
						if (_isMouseLowerThumbPressed)
						{
							if (!CheckDirectionReversed())
								LowerValue = CalculateMouseLowerValueVerticalNotReversed(mousePos);
							else
								LowerValue = CalculateMouseLowerValueVerticalReversed(mousePos);
						}
						else if (_isMouseUpperThumbPressed)
						{
							if (!CheckDirectionReversed())
								UpperValue = CalculateMouseUpperValueVerticalNotReversed(mousePos);
							else
								UpperValue = CalculateMouseUpperValueVerticalReversed(mousePos);
						}
						else if (_isMouseBetweenThumbsPressed && _previousMousePosition != mousePos)
						{
							if (!CheckDirectionReversed())
							{
								LowerValue = CalculateMouseLowerValueVerticalNotReversed(mousePos);
							}
							else
							{
								LowerValue = CalculateMouseLowerValueVerticalReversed(mousePos);
							}

							UpperValue = LowerValue + _diffBetweenValues;

							//Fix of thumbs being over the max/min value
							if (UpperValue >= Maximum)
							{
								LowerValue = UpperValue - _diffBetweenValues;
							}
						}
					}
				}

				// Stored after every move so the range drag can tell a real move from a repeated
				// event at the same point.
				_previousMousePosition = mousePos;
			}
		}

		/// <summary>
		/// Ends any drag: releases capture, clears the pressed flags and recomputes hover from the
		/// release point.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this.Enabled)
			{
				base.OnMouseUp(e);
				Capture = false;

				// mouse specific actions
				Point mousePos = e.Location;

				_isMouseLowerThumbPressed = false;
				_isMouseUpperThumbPressed = false;
				_isMouseBetweenThumbsPressed = false;

				_isMouseLowerThumbHot = _lowerThumbRect.Contains(mousePos);
				_isMouseUpperThumbHot = _upperThumbRect.Contains(mousePos);

				Invalidate();
			}
		}

		/// <summary>
		/// Each notch steps the focused part by SmallChange; a delta of zero counts as downward.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (e.Delta > 0)
			{
				IncreaseValue(SmallChange);
			}
			else
			{
				DecreaseValue(SmallChange);
			}
		}

		#region Keyboard

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Shift up means forward Tab, which OnGotFocus maps to the lower thumb; Shift+Tab
			// lands on the upper thumb.
			_focusedWithTab = Win32.IsTabKeyPressed();
			_focusedWithDirectTab = (ModifierKeys & Keys.Shift) == 0;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			// Under Thumb behaviour without Tab, the part stays as it was, which is Control after
			// OnLostFocus. A click on a thumb sets it in OnMouseDown right after Focus().
			if (_scrollBehavior == RangeSliderScrollBehavior.Control || _scrollBehavior == RangeSliderScrollBehavior.Range)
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

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// Losing focus returns the target to Control, so the next focus decides afresh.
			_focusedPart = RangeSliderFocusedPart.Control;
			Invalidate();
		}

		/// <summary>
		/// Claims the arrow keys always, and Tab only when it moves between the thumbs (forward
		/// from the lower, Shift+Tab from the upper). Any other Tab goes to the form and leaves the
		/// control.
		/// </summary>
		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);
			if ((e.KeyCode == Keys.Tab && TabStop && ((!e.Shift && _focusedPart == RangeSliderFocusedPart.LowerThumb)
				|| (e.Shift && _focusedPart == RangeSliderFocusedPart.UpperThumb))) || ((e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Right) || (e.KeyCode == Keys.Down)))
			{
				e.IsInputKey = true;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Tab switches between the thumbs. Other keys step the focused part: arrows by
			// SmallChange, PageDown (Keys.Next) up and PageUp (Keys.Prior) down by LargeChange.
			if (e.KeyCode == Keys.Tab)
			{
				bool shiftPressed = ((e.Modifiers & Keys.Shift) != 0);

				if (_focusedPart == RangeSliderFocusedPart.LowerThumb && !shiftPressed)
				{
					_focusedPart = RangeSliderFocusedPart.UpperThumb;
					Invalidate();
				}
				else if (_focusedPart == RangeSliderFocusedPart.UpperThumb & shiftPressed)
				{
					_focusedPart = RangeSliderFocusedPart.LowerThumb;
					Invalidate();
				}
			}
			else
			{
				if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down)
				{
					DecreaseValue(SmallChange);
				}
				else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up)
				{
					IncreaseValue(SmallChange);
				}
				else if (e.KeyCode == Keys.Next)
				{
					IncreaseValue(LargeChange);
				}
				else if (e.KeyCode == Keys.Prior)
				{
					DecreaseValue(LargeChange);
				}
			}
		}

		/// <summary>
		/// Steps toward larger positions. Range with focus on Control shifts the whole range,
		/// upward unless reversed. Otherwise the focused thumb moves, with the sign flipped when
		/// reversed so the key follows the visual direction. Control focus under Thumb or Control
		/// behaviour does nothing.
		/// </summary>
		private void IncreaseValue(double amount)
		{
			if (_focusedPart == RangeSliderFocusedPart.Control && _scrollBehavior == RangeSliderScrollBehavior.Range)
			{
				if (!CheckDirectionReversed())
				{
					ChangeUpperValueByAmount(amount);
				}
				else
				{
					ChangeLowerValueByAmount(-amount);
				}
			}
			else
			{
				if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
				{
					if (!CheckDirectionReversed())
					{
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
		}

		/// <summary>
		/// Mirror of IncreaseValue; Range with focus on Control shifts the whole range downward
		/// unless reversed.
		/// </summary>
		private void DecreaseValue(double amount)
		{
			if (_focusedPart == RangeSliderFocusedPart.Control && _scrollBehavior == RangeSliderScrollBehavior.Range)
			{
				if (!CheckDirectionReversed())
				{
					ChangeLowerValueByAmount(-amount);
				}
				else
				{
					ChangeUpperValueByAmount(amount);
				}
			}
			else
			{
				if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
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
		}

		#endregion Keyboard
		#endregion Others

		#region IVisualStyled

		/// <summary>
		/// Explicit interface members forward to the protected reset and serialisation methods.
		/// </summary>
		void IVisualStyled.ResetVisualStyle() { this.ResetVisualStyle(); }
		void IVisualStyled.ResetVisualStyleBaseStyle() { this.ResetVisualStyleBaseStyle(); }
		bool IVisualStyled.ShouldSerializeVisualStyle() { return this.ShouldSerializeVisualStyle(); }
		bool IVisualStyled.ShouldSerializeVisualStyleBaseStyle() { return this.ShouldSerializeVisualStyleBaseStyle(); }
		#endregion IVisualStyled

		#region ThemeSupport

		/// <summary>
		/// Prefix for every theme key this control reads; a derived class can supply its own.
		/// </summary>
		protected internal virtual string DefaultThemeRootPath
		{
			get { return "GaldaZoLegacy\\C1RangeSlider\\"; }
		}

		string IRootPathHost.RootPath
		{
			get { return RootPath; }
			set { RootPath = value; }
		}

		internal string RootPath
		{
			// Falls back to the default prefix while no root path has been assigned.
			get { return _rootPath ?? DefaultThemeRootPath; }
			set { _rootPath = value; }
		}

		// theming support
		private string _rootPath;
		private bool _useThemes;
		private ThemeProxy _themeProxy;

		bool IThemeHost.UseTheme
		{
			get { return this._useThemes; }
		}

		/// <summary>
		/// Every property may be changed while themed.
		/// </summary>
		bool IThemeHost.CanChangeProperty(string property)
		{
			return true;
		}

		ThemeProxy IThemeHost.ThemeProxy
		{
			get { return _themeProxy; }
		}

		/// <summary>
		/// Applies a theme object. Null turns theming off and returns to the Office2010Blue
		/// renderer. A theme whose VisualStyle entry names a built-in style just selects that
		/// style. A Custom theme copies each key present into Styles and installs a renderer built
		/// with the theme. The control is invalidated at the end in every case.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			VisualStyle2 origTheme;
			// Creates the theme proxy used for every key lookup below, and hands back a theme
			// object that is later passed to the renderer.
			VisualStyle2.Create(theme, RootPath, out _themeProxy, out origTheme);

			if (theme == null)
			{
				_useThemes = false;
				_visualStyleRenderer = (IRangeSliderRenderer)ControlAppearance.GetRenderer(GetType(), VisualStyle.Office2010Blue, null);
				_visualStyleRenderer.ApplyTheme(this);
			}
			else
			{
				// A missing VisualStyle entry is read as Custom.
				VisualStyle vs = _themeProxy.GetEnum(RootPath + "VisualStyle", VisualStyle.Custom);

				if (vs == VisualStyle.Custom)
				{
					// force a hard reset so that the existing values are overwritten by what we read from
					// the theme file. Otherwise it will effectively be a no-op where we read the theme values
					VisualStyle = VisualStyle.Office2010Blue;
					VisualStyle = VisualStyle.Custom;

					// override styles from theme
					if (_themeProxy.HasValue(RootPath + "ShowFocusBorder"))
					{
						Styles.ShowFocusBorder = _themeProxy.GetBool(RootPath + "ShowFocusBorder");
					}
					if (_themeProxy.HasValue(RootPath + "FocusBorderColor"))
					{
						Styles.FocusBorderColor = _themeProxy.GetColor(RootPath + "FocusBorderColor");
					}

					// Theme key names differ from the style property names: Corners feeds
					// CornerRadius, the Bar Hot entries feed the selected-segment colours, and the
					// Thumb HotPressed entries feed the Pressed colours.
					if (_themeProxy.HasValue(RootPath + "Corners"))
					{
						Styles.ThumbStyle.CornerRadius = _themeProxy.GetInt(RootPath + "Corners");
					}

					if (_themeProxy.HasValue(RootPath + "Bar\\SelectedAreaColor"))
					{
						Styles.BarStyle.SelectedAreaColor = _themeProxy.GetColor(RootPath + "Bar\\SelectedAreaColor");
					}

					if (_themeProxy.HasValue(RootPath + "Bar\\Default\\Border\\Color"))
					{
						Styles.BarStyle.BorderColor = _themeProxy.GetColor(RootPath + "Bar\\Default\\Border\\Color");
					}
					if (_themeProxy.HasValue(RootPath + "Bar\\Hot\\Border\\Color"))
					{
						Styles.BarStyle.SelectedBorderColor = _themeProxy.GetColor(RootPath + "Bar\\Hot\\Border\\Color");
					}
					if (_themeProxy.HasValue(RootPath + "Bar\\Disabled\\Border\\Color"))
					{
						Styles.BarStyle.DisabledBorderColor = _themeProxy.GetColor(RootPath + "Bar\\Disabled\\Border\\Color");
					}

					// Background entries go through GetBackColor, which keeps only plain colours.
					if (_themeProxy.HasValue(RootPath + "Bar\\Default\\Background"))
					{
						Styles.BarStyle.BackColor = GetBackColor(_themeProxy, RootPath + "Bar\\Default\\Background");
					}
					if (_themeProxy.HasValue(RootPath + "Bar\\Hot\\Background"))
					{
						Styles.BarStyle.SelectedBackColor = GetBackColor(_themeProxy, RootPath + "Bar\\Hot\\Background");
					}
					if (_themeProxy.HasValue(RootPath + "Bar\\Disabled\\Background"))
					{
						Styles.BarStyle.DisabledBackColor = GetBackColor(_themeProxy, RootPath + "Bar\\Disabled\\Background");
					}

					if (_themeProxy.HasValue(RootPath + "Thumb\\ThumbType"))
					{
						Styles.ThumbStyle.ThumbType = _themeProxy.GetEnum(RootPath + "Thumb\\ThumbType", ThumbType.Rectangle);
					}

					if (_themeProxy.HasValue(RootPath + "Thumb\\Default\\Border\\Color"))
					{
						Styles.ThumbStyle.BorderColor = _themeProxy.GetColor(RootPath + "Thumb\\Default\\Border\\Color");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\Hot\\Border\\Color"))
					{
						Styles.ThumbStyle.HotBorderColor = _themeProxy.GetColor(RootPath + "Thumb\\Hot\\Border\\Color");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\HotPressed\\Border\\Color"))
					{
						Styles.ThumbStyle.PressedBorderColor = _themeProxy.GetColor(RootPath + "Thumb\\HotPressed\\Border\\Color");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\Disabled\\Border\\Color"))
					{
						Styles.ThumbStyle.DisabledBorderColor = _themeProxy.GetColor(RootPath + "Thumb\\Disabled\\Border\\Color");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\Default\\ForeColor"))
					{
						Styles.ThumbStyle.ForeColor = _themeProxy.GetColor(RootPath + "Thumb\\Default\\ForeColor");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\Hot\\ForeColor"))
					{
						Styles.ThumbStyle.HotForeColor = _themeProxy.GetColor(RootPath + "Thumb\\Hot\\ForeColor");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\HotPressed\\ForeColor"))
					{
						Styles.ThumbStyle.PressedForeColor = _themeProxy.GetColor(RootPath + "Thumb\\HotPressed\\ForeColor");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\Disabled\\ForeColor"))
					{
						Styles.ThumbStyle.DisabledForeColor = _themeProxy.GetColor(RootPath + "Thumb\\Disabled\\ForeColor");
					}

					if (_themeProxy.HasValue(RootPath + "Thumb\\Default\\Background"))
					{
						Styles.ThumbStyle.BackColor = GetBackColor(_themeProxy, RootPath + "Thumb\\Default\\Background");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\Hot\\Background"))
					{
						Styles.ThumbStyle.HotBackColor = GetBackColor(_themeProxy, RootPath + "Thumb\\Hot\\Background");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\HotPressed\\Background"))
					{
						Styles.ThumbStyle.PressedBackColor = GetBackColor(_themeProxy, RootPath + "Thumb\\HotPressed\\Background");
					}
					if (_themeProxy.HasValue(RootPath + "Thumb\\Disabled\\Background"))
					{
						Styles.ThumbStyle.DisabledBackColor = GetBackColor(_themeProxy, RootPath + "Thumb\\Disabled\\Background");
					}

					if (_themeProxy.HasValue(RootPath + "Thumb\\Padding"))
					{
						Styles.ThumbStyle.Padding = _themeProxy.GetThickness(RootPath + "Thumb\\Padding");
					}

					// Theming is switched on only after all styles are copied. The renderer is
					// then built for Office2010Blue with the theme object and applied, and
					// OnThemeChanged lets a subclass read further keys.
					_useThemes = true;
					_visualStyleRenderer = (IRangeSliderRenderer)ControlAppearance.GetRenderer(GetType(), VisualStyle.Office2010Blue, origTheme);
					_visualStyleRenderer.ApplyTheme(this);

					OnThemeChanged(_themeProxy);
				}
				else
				{
					// Built-in style: theming stays off, and the VisualStyle setter installs that
					// style's renderer.
					_useThemes = false;
					VisualStyle = vs;
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Returns the colour of a plain colour background; any other background kind gives
		/// Color.Empty, which the style getters treat as "use the renderer default".
		/// </summary>
		private Color GetBackColor(ThemeProxy proxy, string path)
		{
			if (BackgroundFill.GetValue(proxy, path, null) is ColorValue backColorBrush)
			{
				return backColorBrush.Color;
			}

			return Color.Empty;
		}

		/// <summary>
		/// Hook for derived controls, called once a Custom theme has been applied.
		/// </summary>
		internal virtual void OnThemeChanged(ThemeProxy themeProxy)
		{
		}
		#endregion
	}
}
