/*
 * Implements a Windows Forms two-thumb slider that lets the user pick a lower and an upper double
 * between Minimum and Maximum by dragging either thumb, dragging the span between them, clicking
 * the track, using the keyboard or turning the mouse wheel. Each paint recomputes the layout in
 * two passes: thumb rectangles from the current values, thumb paths built from those rectangles,
 * then the rectangles again from the paths' real bounds. The mouse handlers hit-test these cached
 * rectangles and convert pointer positions back into values with formulas that invert the layout.
 * Colours and shapes come from nested style collections whose properties mostly return a stored
 * value when one is set and otherwise fall back to the renderer held in _visualStyleRenderer.
 * Setting a style property can switch VisualStyle to Custom, and ThemeChanged can copy a theme
 * into those same properties and swap the renderer.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using C1.Win.GaldaZo.Localization;
	using C1.Util.Win;
	using C1.Framework;
	using C1.Win.GaldaZo.Design;
	using C1.Win.C1Themes.Shared;

	///<summary>
	/// C1RangeSlider is a <see cref="Control"/> that enables numeric data selection over a range while supporting additional visual styles.
	///</summary>
	[ToolboxBitmap(typeof(C1RangeSlider), "C1RangeSlider.png"), Designer(typeof(C1RangeSliderDesigner))]
	[C1Description("C1RangeSlider", "Enables numeric data selection over a range while supporting additional visual styles.")]
	[LicenseProvider]
	[DefaultEvent("ValueChanged")]
	public class C1RangeSlider : Control, IVisualStyleResettable, IC1ThemeControl, ITextBoxTheme, IThemeAware
	{
		#region consts

		/// <summary>
		/// Thickness of the track in pixels across the slider axis; CalculateBarRect uses it as the
		/// bar's height when horizontal and as its width when vertical, centred in the working
		/// area.
		/// </summary>
		private const int _barSize = 2;
		/// <summary>
		/// Default length of a thumb along the axis, used only in the first layout pass; the second
		/// pass takes the length from the generated path, which for a Rounded thumb is the larger
		/// side of the first-pass rectangle.
		/// </summary>
		private const int _thumbSize = 10;

		#endregion consts

		#region fileds

		/// <summary>
		/// Backing stores for the selected range; the setters keep Minimum &lt;= _lowerValue &lt;=
		/// _upperValue &lt;= Maximum after each assignment, so the paint code reads them without
		/// clamping again.
		/// </summary>
		private double _lowerValue = 0;
		private double _upperValue = 100;

		/// <summary>
		/// Bounds of the range; CalculateSliderSize returns their difference, which the layout
		/// multiplies and the mouse conversions divide by.
		/// </summary>
		private double _minimum = 0;
		private double _maximum = 100;

		/// <summary>
		/// Step sizes: SmallChange is used by the arrow keys and the wheel, LargeChange by Page Up,
		/// Page Down and by track clicks outside the thumbs.
		/// </summary>
		private double _smallChange = 0.1;
		private double _largeChange = 5;

		/// <summary>
		/// Decides what a track click, or a key press while the whole control is focused, does:
		/// Thumb moves one thumb, Range moves both thumbs together, and Bar changes no value.
		/// </summary>
		private RangeSliderScrollBehavior _scrollBehavior = RangeSliderScrollBehavior.Thumb;

		/// <summary>
		/// When false, DrawSlider skips the bar rectangle and its selected segment; the
		/// SelectedAreaColor overlay and the thumbs are still drawn.
		/// </summary>
		private bool _isRangeBarVisible = true;

		private Orientation _orientation = Orientation.Horizontal;
		/// <summary>
		/// Flips which end holds Minimum; for a horizontal slider its effect is combined with
		/// RightToLeft in CheckDirectionReversed, and layout, hit-testing and key handling all read
		/// that method instead of this field.
		/// </summary>
		private bool _isDirectionReversed = false;

		/// <summary>
		/// Optional caller-supplied thumb shapes. When set, the thumb's size comes from the path's
		/// bounds and it is drawn with an outline but no centre dot; CreateThumbsShapes transforms
		/// a clone, not this path.
		/// </summary>
		private GraphicsPath _lowerThumbPath = null;
		private GraphicsPath _upperThumbPath = null;

		/// <summary>
		/// Selected visual style; the renderer actually in use lives in _visualStyleRenderer and
		/// can differ from it, for example after ThemeChanged with a null theme.
		/// </summary>
		private VisualStyle _visualStyle;

		/// <summary>
		/// Client rectangle inset by Padding, recomputed at the start of every paint.
		/// </summary>
		private Rectangle _workingArea;
		/// <summary>
		/// Track rectangle computed by CalculateBarRect from the working area and the second-pass
		/// thumb rectangles.
		/// </summary>
		private Rectangle _bar;

		/// <summary>
		/// First-pass thumb rectangles, computed from the values before the thumb paths exist;
		/// CreateThumbsShapes sizes generated paths from the unpadded ones, and DrawThumb uses the
		/// padded ones to size a rectangular outline.
		/// </summary>
		private Rectangle _lowerThumbRectPreviewWorkingArea;
		private Rectangle _upperThumbRectPreviewWorkingArea;
		private Rectangle _lowerThumbRectPreview;
		private Rectangle _upperThumbRectPreview;
		/// <summary>
		/// Second-pass thumb rectangles sized from the real path bounds; they drive the bar and
		/// selection span, the focus cues and the grab offsets of a drag.
		/// </summary>
		private Rectangle _lowerThumbRectWorkingArea;
		private Rectangle _upperThumbRectWorkingArea;
		/// <summary>
		/// Padded second-pass rectangles; mouse hit-tests and hover tracking use these, so thumb
		/// padding also shrinks the clickable area.
		/// </summary>
		private Rectangle _lowerThumbRect;
		private Rectangle _upperThumbRect;

		/// <summary>
		/// Thumb paths moved onto their working-area rectangles; CreateThumbsShapes rebuilds them
		/// on every paint.
		/// </summary>
		private GraphicsPath _lowerThumbWorkingArea;
		private GraphicsPath _upperThumbWorkingArea;
		/// <summary>
		/// Paths that are actually filled and outlined; they are the same objects as the
		/// working-area paths, further shrunk and moved when the thumb style has padding.
		/// </summary>
		private GraphicsPath _lowerThumb;
		private GraphicsPath _upperThumb;

		/// <summary>
		/// Drag state: set by OnMouseDown from the hit-test and cleared by OnMouseUp or
		/// OnMouseLeave; OnMouseMove changes values only while one of them is true.
		/// </summary>
		private bool _isMouseLowerThumbPressed;
		private bool _isMouseUpperThumbPressed;
		private bool _isMouseBetweenThumbsPressed;
		/// <summary>
		/// Hover state refreshed on every mouse move; DrawThumbs ignores one thumb's hover while
		/// the other thumb is pressed.
		/// </summary>
		private bool _isMouseLowerThumbHot;
		private bool _isMouseUpperThumbHot;

		/// <summary>
		/// Part that keyboard and wheel input act on; it returns to Control whenever focus is lost.
		/// </summary>
		private RangeSliderFocusedPart _focusedPart;

		/// <summary>
		/// Renderer supplying default colours, brushes and shape settings for every style property
		/// left unset; replaced by VisualStyleBaseStyle and by ThemeChanged.
		/// </summary>
		private IRangeSliderTheme _visualStyleRenderer;
		/// <summary>
		/// Consulted by the reset and serialization methods of VisualStyle and
		/// VisualStyleBaseStyle, and disposed with the control.
		/// </summary>
		private AmbientStyleMonitor _ambientVisualStyleMonitor;
		/// <summary>
		/// Re-entrancy guard for the VisualStyle setter: while a style change is in progress,
		/// nested assignments to VisualStyle, such as the ones the style setters make, are ignored.
		/// </summary>
		private bool _updatingVisualStyle;

		/// <summary>
		/// Override of the theme key prefix; RootPath falls back to DefaultThemeRootPath while this
		/// is null.
		/// </summary>
		private string _rootPath;
		/// <summary>
		/// True only after ThemeChanged applied a theme whose VisualStyle is Custom; while false,
		/// the renderer is detached before it is applied or attached.
		/// </summary>
		private bool _useThemes;
		/// <summary>
		/// Theme values loaded by ThemeChanged and exposed through IThemeAware.ThemeProxy.
		/// </summary>
		private ThemeProxy _themeProxy;

		#endregion fileds

		#region ctors

		public C1RangeSlider()
		{
			ControlLocalizer.SetFeatureState(typeof(C1RangeSlider), this);

			// User painting with double buffering; ResizeRedraw makes every resize repaint, which
			// the control depends on because all geometry is recomputed inside DrawSlider.
			// Selectable lets the control take focus for keyboard input.
			this.SetStyle(ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw
				| ControlStyles.Selectable
				| ControlStyles.SupportsTransparentBackColor
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, false);

			// The style collection only stores a back-reference here; its getters consult
			// VisualStyleRenderer when read, and that renderer is assigned on the next line.
			_rangeSliderStyle = new RangeSliderStyleCollection(this);
			// Starts with the System renderer, the base style that
			// ShouldSerializeVisualStyleBaseStyle treats as the default.
			_visualStyleRenderer = (IRangeSliderTheme)StyleBase.GetRenderer(GetType(), VisualStyle.System, null);
			_ambientVisualStyleMonitor = new AmbientStyleMonitor(this, "VisualStyle");

			// _useThemes is still false at this point, so the renderer is always detached here.
			if (!_useThemes)
			{
				_visualStyleRenderer.DetachFromControl(this);
			}

			// Assigned through the setters so their clamps apply: SmallChange is kept within [0,
			// LargeChange] first, then LargeChange within [SmallChange, Maximum - Minimum].
			// ScrollBehavior already holds Thumb, so its setter changes nothing.
			SmallChange = 0.1d;
			LargeChange = 5;
			ScrollBehavior = RangeSliderScrollBehavior.Thumb;
		}

		#endregion ctors

		#region public methods

		protected override void Dispose(bool disposing)
		{
			// Only the ambient style monitor is released, and only on an explicit Dispose, before
			// the base control disposes its own resources.
			if (disposing)
			{
				if (_ambientVisualStyleMonitor != null)
				{
					_ambientVisualStyleMonitor.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion public methods

		#region public properties
		#region Data

		///<summary>
		/// Gets or sets the current lower magnitude of the range control.
		///</summary>
		[C1Category("Data"), C1Description("C1RangeSlider.LowerValue", "Gets or sets the current lower magnitude of the range control.")]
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
				// Clamps into [Minimum, UpperValue]: with Minimum 0 and UpperValue 40, assigning
				// 55 stores 40 and assigning -5 stores 0.
				double oldValue = _lowerValue;
				_lowerValue = Math.Min(Math.Max(_minimum, value), _upperValue);

				// Events fire only when the stored value changed, LowerValueChanged before
				// ValueChanged, so an assignment that clamps to the current value raises nothing
				// and does not repaint.
				if (oldValue != _lowerValue)
				{
					OnLowerValueChanged(EventArgs.Empty);
					OnValueChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}

		///<summary>
		/// Gets or sets the current upper magnitude of the range control.
		///</summary>
		[C1Category("Data"), C1Description("C1RangeSlider.UpperValue", "Gets or sets the current upper magnitude of the range control.")]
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
				double oldValue = _upperValue;
				// Clamps into [LowerValue, Maximum]: with LowerValue 30 and Maximum 100, assigning
				// 20 stores 30 and assigning 150 stores 100. Because the lower bound is the
				// current LowerValue, code that moves both values must move the one heading away
				// from the other first.
				_upperValue = Math.Max(Math.Min(_maximum, value), _lowerValue);

				if (oldValue != _upperValue)
				{
					// UpperValueChanged is raised before ValueChanged, and both only after the
					// clamped value is stored.
					OnUpperValueChanged(EventArgs.Empty);
					OnValueChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}

		///<summary>
		/// Gets or sets the minimum possible value of the range element.
		///</summary>
		[C1Category("Data"), C1Description("C1RangeSlider.Minimum", "Gets or sets the minimum possible value of the range element.")]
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
				double oldValue = _minimum;
				// Minimum never exceeds Maximum, and a result equal to Maximum is replaced by 0:
				// with Maximum 100, assigning 150 or 100 both end with Minimum 0, while assigning
				// 40 stores 40.
				_minimum = Math.Min(value, _maximum);
				if (_minimum == _maximum)
				{
					_minimum = 0;
				}
				// UpperValue is raised before LowerValue because each setter clamps against the
				// other value. With Minimum set to 50 and values 10 and 30, UpperValue becomes 50
				// and then LowerValue becomes 50; the other order would clamp LowerValue to the
				// old UpperValue of 30, below the new Minimum.
				UpperValue = Math.Max(_minimum, _upperValue);
				LowerValue = Math.Max(_minimum, _lowerValue);

				// The value setters already repaint when they change; this covers a Minimum change
				// that moved neither value.
				if (oldValue != _minimum)
				{
					Invalidate();
				}
			}
		}

		///<summary>
		/// Gets or sets the maximum possible value of the range element.
		///</summary>
		[C1Category("Data"), C1Description("C1RangeSlider.Maximum", "Gets or sets the maximum possible value of the range element.")]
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
				double oldValue = _maximum;
				// Maximum is never below Minimum. When they would be equal, Maximum falls back to
				// 100, or keeps its old value when 100 is not above Minimum.
				_maximum = Math.Max(value, _minimum);
				if (_minimum == _maximum)
				{
					_maximum = (_minimum < 100) ? 100 : oldValue;
				}
				// LowerValue is lowered before UpperValue, mirroring Minimum: with Maximum set to
				// 20 and values 30 and 60, LowerValue drops to 20 and then UpperValue to 20.
				// Lowering UpperValue first would clamp it to the old LowerValue of 30, above the
				// new Maximum.
				LowerValue = Math.Min(_maximum, _lowerValue);
				UpperValue = Math.Min(_maximum, _upperValue);

				if (oldValue != _maximum)
				{
					Invalidate();
				}
			}
		}

		///<summary>
		/// Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.
		///</summary>
		[C1Category("Data"), C1Description("C1RangeSlider.SmallChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(0.1d)]
		public double SmallChange
		{
			get
			{
				return _smallChange;
			}
			set
			{
				// Kept within [0, LargeChange]: with LargeChange 5, assigning 10 stores 5 and
				// assigning -1 stores 0. To raise both steps, assign LargeChange first.
				_smallChange = Math.Max(0, Math.Min(value, _largeChange));
			}
		}

		///<summary>
		/// Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a large distance.
		///</summary>
		[C1Category("Data"), C1Description("C1RangeSlider.LargeChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a large distance.")]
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
				// Kept within [SmallChange, Maximum - Minimum]: with the range 0 to 100 and
				// SmallChange 0.1, assigning 500 stores 100. The clamp runs only when this
				// property is assigned; later Minimum or Maximum changes do not revisit it.
				_largeChange = Math.Max(_smallChange, Math.Min(value, _maximum - _minimum));
			}
		}

		#endregion Data
		#region Appearance

		///<summary>
		/// Gets or sets a value that indicates whether C1RangeSlider bar should be displayed.
		///</summary>
		[C1Category("Appearance"), C1Description("C1RangeSlider.IsRangeBarVisible", "Gets or sets a value that indicates whether C1RangeSlider bar should be displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(true)]
		public bool IsRangeBarVisible
		{
			get { return _isRangeBarVisible; }
			set
			{
				// Only a repaint is needed, since DrawSlider reads the flag on each paint.
				if (IsRangeBarVisible != value)
				{
					_isRangeBarVisible = value;
					Invalidate();
				}
			}
		}

		///<summary>
		/// Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.
		///</summary>
		[C1Category("Appearance"), C1Description("C1RangeSlider.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(Orientation.Horizontal)]
		public Orientation Orientation
		{
			get { return _orientation; }
			set
			{
				// Raises OrientationChanged and repaints; the next paint rebuilds all rectangles
				// and paths along the new axis.
				if (Orientation != value)
				{
					_orientation = value;
					OnOrientationChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}

		///<summary>
		/// Gets or sets the direction of increasing value.
		///</summary>
		[C1Category("Behavior"), C1Description("C1RangeSlider.IsDirectionReversed", "Gets or sets the direction of increasing value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(false)]
		public bool IsDirectionReversed
		{
			get { return _isDirectionReversed; }
			set
			{
				// The next paint and every hit-test call CheckDirectionReversed, so only the event
				// and a repaint are needed.
				if (IsDirectionReversed != value)
				{
					_isDirectionReversed = value;
					OnDirectionChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}


		///<summary>
		/// Gets or sets how thumbs will be moved when mouse click will be performed outside selected area.
		///</summary>
		[C1Category("Behavior"), C1Description("C1RangeSlider.ScrollBehavior", "Gets or sets how thumbs will be moved when mouse click will be performed outside selected area.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(RangeSliderScrollBehavior.Thumb)]
		public RangeSliderScrollBehavior ScrollBehavior
		{
			get { return _scrollBehavior; }
			set
			{
				if (_scrollBehavior != value)
				{
					_scrollBehavior = value;

					// When the control already has focus, the focused part is reset to suit the
					// new behaviour: Bar and Range act on the whole control, Thumb starts at the
					// lower thumb. When unfocused, OnGotFocus makes the choice later.
					if (Focused)
					{
						if (_scrollBehavior == RangeSliderScrollBehavior.Bar || _scrollBehavior == RangeSliderScrollBehavior.Range)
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

		///<summary>
		/// Gets or sets custom thumb path for lower value.
		///</summary>
		[C1Category("Appearance"), C1Description("C1RangeSlider.LowerThumbPath", "Gets or sets custom thumb path for lower value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(null)]
		[Browsable(false)]
		public GraphicsPath LowerThumbPath
		{
			get { return _lowerThumbPath; }
			set
			{
				// Compared by reference, so assigning the same instance again after editing it
				// does not repaint.
				if (((object)this.LowerThumbPath) != ((object)value))
				{
					_lowerThumbPath = value;
					Invalidate();
				}
			}
		}

		///<summary>
		/// Gets or sets custom thumb path for upper value.
		///</summary>
		[C1Category("Appearance"), C1Description("C1RangeSlider.UpperThumbPath", "Gets or sets custom thumb path for upper value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(null)]
		[Browsable(false)]
		public GraphicsPath UpperThumbPath
		{
			get { return _upperThumbPath; }
			set
			{
				// Same reference comparison as LowerThumbPath; the path is cloned on each paint
				// rather than transformed in place.
				if (((object)this.UpperThumbPath) != ((object)value))
				{
					_upperThumbPath = value;
					Invalidate();
				}
			}
		}

		///<summary>
		/// Gets or sets a value indicating whether the control can respond to user interaction.
		///</summary>
		[C1Category("Appearance"), C1Description("C1RangeSlider.Enabled", "Gets or sets a value indicating whether the control can respond to user interaction.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DefaultValue(true)]
		public new bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				// Hides Control.Enabled to add a repaint, since the bar, selection and thumbs all
				// change colours when disabled; code that sets Enabled through a Control reference
				// reaches the base property instead.
				if (Enabled != value)
				{
					base.Enabled = value;
					Invalidate();
				}
			}
		}

		#endregion Appearance
		#region StylesCollection

		private RangeSliderStyleCollection _rangeSliderStyle;

		///<summary>
		/// Gets or sets a collection of named Style objects.
		///</summary>
		[C1Category("Appearance"), C1Description("C1RangeSlider.Styles", "Gets or sets a collection of named Style objects.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RangeSliderStyleCollection Styles
		{
			get { return _rangeSliderStyle; }
			set
			{
				// Reference comparison; every collection made by ResetStyles is a new instance, so
				// resetting always repaints.
				if (((object)this.Styles) != ((object)value))
				{
					_rangeSliderStyle = value;
					Invalidate();
				}
			}
		}

		///<summary>
		/// Resets Styles property.
		///</summary>
		protected virtual void ResetStyles()
		{
			// A fresh collection also creates fresh bar and thumb collections, so every stored
			// value and solid-colour flag starts over.
			Styles = new RangeSliderStyleCollection(this);
		}

		///<summary>
		/// Checks whether Styles property has been changed.
		///</summary>
		protected virtual bool ShouldSerializeStyles()
		{
			// The designer persists the nested styles only under the Custom visual style; for
			// named styles the renderer supplies the values.
			return _rangeSliderStyle != null && _rangeSliderStyle.BarStyle != null && _rangeSliderStyle.ThumbStyle != null && VisualStyle == VisualStyle.Custom;
		}

		///<summary>
		/// Represents a class for storing style properties such as thumbStyle and barStyle and appropriate methods for resetting and serialization.
		///</summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class RangeSliderStyleCollection
		{
			/// <summary>
			/// Back-reference used by every style getter to reach the current renderer and by every
			/// setter to repaint or switch the control to the Custom style.
			/// </summary>
			internal C1RangeSlider _rangeSlider;

			internal RangeSliderStyleCollection(C1RangeSlider rangeSlider)
			{
				// Both nested collections receive a back-reference to this object so their getters
				// and setters can reach the slider.
				_rangeSlider = rangeSlider;
				_barStyle = new BarStyleCollection(this);
				_thumbStyle = new ThumbStyleCollection(this);
			}

			#region StylesProperties

			/// <summary>
			/// Stored flag; the getter uses it only when ShouldSerializeShowFocusBorder holds, that
			/// is under the Custom style with the renderer allowing the property, and otherwise
			/// returns the renderer's value.
			/// </summary>
			private bool _showFocusBorder;
			///<summary>
			/// The value indicating whether a control should show the focus rectangle or not.
			///</summary>
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			[C1Description("Style.ShowFocusBorder", "The value indicating whether a control should show the focus rectangle or not.")]
			public bool ShowFocusBorder
			{
				get
				{
					return ShouldSerializeShowFocusBorder() ? _showFocusBorder : _rangeSlider.VisualStyleRenderer.ShowFocusBorder;
				}
				set
				{
					// Every style setter here follows one pattern: if the renderer allows the
					// property and OnPropertyChanging returns false, the control switches to the
					// Custom style first, and the value is stored afterwards so it is kept
					// whatever that switch did. This one compares against the stored field, not
					// the getter.
					if (_showFocusBorder != value)
					{
						if (_rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ShowFocusBorder") &&
							!_rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSlider, "Styles.ShowFocusBorder", value))
						{
							_rangeSlider.VisualStyle = VisualStyle.Custom;
						}
						_showFocusBorder = value;
						_rangeSlider.Invalidate();
					}
				}
			}

			///<summary>
			/// Checks whether ShowFocusBorder property has been changed.
			///</summary>
			protected bool ShouldSerializeShowFocusBorder()
			{
				// The same renderer checks as the setter plus the Custom style; the getter calls
				// it too, so it decides both persistence and which value is shown.
				return _rangeSlider.VisualStyle == VisualStyle.Custom && _rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ShowFocusBorder") &&
					!_rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSlider, "Styles.ShowFocusBorder", _showFocusBorder);
			}

			///<summary>
			/// Resets ShowFocusBorder property.
			///</summary>
			protected void ResetShowFocusBorder()
			{
				// Copies the renderer's current value into the field instead of clearing it.
				_showFocusBorder = _rangeSlider.VisualStyleRenderer.ShowFocusBorder;
			}

			/// <summary>
			/// Color.Empty means unset, and the getter then returns the renderer's colour;
			/// DrawFocusedSlider uses this for its 2-pixel focus outline.
			/// </summary>
			private Color _focusBorderColor;

			[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			[C1Description("Style.FocusBorderColor", "")]
			public Color FocusBorderColor
			{
				get
				{
					return _focusBorderColor != Color.Empty ? _focusBorderColor : _rangeSlider.VisualStyleRenderer.FocusBorderColor;
				}
				set
				{
					// Compared with the stored field, so assigning the renderer's own colour while
					// unset still stores it explicitly.
					if (_focusBorderColor != value)
					{
						if (_rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.FocusBorderColor") &&
							!_rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSlider, "Styles.FocusBorderColor", value))
						{
							_rangeSlider.VisualStyle = VisualStyle.Custom;
						}
						_focusBorderColor = value;
						_rangeSlider.Invalidate();
					}
				}
			}

			///<summary>
			/// Checks whether FocusBorderColor property has been changed.
			///</summary>
			protected bool ShouldSerializeFocusBorderColor()
			{
				return _rangeSlider.VisualStyle == VisualStyle.Custom && _rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.FocusBorderColor") &&
					!_rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSlider, "Styles.FocusBorderColor", _focusBorderColor);
			}

			///<summary>
			/// Resets FocusBorderColor property.
			///</summary>
			protected void ResetFocusBorderColor()
			{
				_focusBorderColor = _rangeSlider.VisualStyleRenderer.FocusBorderColor;
			}

			#endregion StylesProperties
			#region NestedStyles

			private BarStyleCollection _barStyle;
			///<summary>
			/// Gets or sets a collection of named Style objects for bar.
			///</summary>
			[C1Category("Appearance"), C1Description("C1RangeSliderBarStyle", "Gets or sets a collection of named Style objects for bar.")]
			[RefreshProperties(RefreshProperties.Repaint)]
			[MergableProperty(true)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public BarStyleCollection BarStyle
			{
				get { return _barStyle; }
				set
				{
					if (((object)this.BarStyle) != ((object)value))
					{
						_barStyle = value;
						_rangeSlider.Invalidate();
					}
				}
			}

			///<summary>
			/// Resets BarStyle property.
			///</summary>
			protected virtual void ResetBarStyle()
			{
				// Replaces the bar collection with a fresh one: colours go back to Empty, falling
				// back to the renderer, and the solid-colour flags are cleared.
				BarStyle = new BarStyleCollection(this);
			}

			///<summary>
			/// Checks whether BarStyle property has been changed.
			///</summary>
			protected virtual bool ShouldSerializeBarStyle()
			{
				// Persisted only under the Custom style and only while both nested collections
				// exist, the same rule as ShouldSerializeStyles.
				return BarStyle != null && ThumbStyle != null && _rangeSlider.VisualStyle == VisualStyle.Custom;
			}



			private ThumbStyleCollection _thumbStyle;
			///<summary>
			/// Gets or sets a collection of named Style objects for thumb.
			///</summary>
			[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle", "Gets or sets a collection of named Style objects for thumb.")]
			[RefreshProperties(RefreshProperties.Repaint)]
			[MergableProperty(true)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ThumbStyleCollection ThumbStyle
			{
				get { return _thumbStyle; }
				set
				{
					if (((object)this.ThumbStyle) != ((object)value))
					{
						_thumbStyle = value;
						_rangeSlider.Invalidate();
					}
				}
			}

			///<summary>
			/// Resets ThumbStyle property.
			///</summary>
			protected virtual void ResetThumbStyle()
			{
				// Replaces the thumb collection with a fresh one: colours go back to Empty,
				// CornerRadius to 0 and Padding to zero, and the solid-colour flags are cleared.
				ThumbStyle = new ThumbStyleCollection(this);
			}

			///<summary>
			/// Checks whether ThumbStyle property has been changed.
			///</summary>
			protected virtual bool ShouldSerializeThumbStyle()
			{
				// Same rule as ShouldSerializeBarStyle.
				return BarStyle != null && ThumbStyle != null && _rangeSlider.VisualStyle == VisualStyle.Custom;
			}

			#endregion NestedStyles

			/// <summary>
			/// Represents a class to hold and serialize style properties for bar.
			/// </summary>
			[TypeConverter(typeof(ExpandableObjectConverter))]
			public class BarStyleCollection
			{
				/// <summary>
				/// Parent link; bar values reach the slider through _rangeSliderStyle._rangeSlider.
				/// </summary>
				internal RangeSliderStyleCollection _rangeSliderStyle;

				internal BarStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
				{
					_rangeSliderStyle = rangeSliderStyle;
				}

				#region barStyleProperties

				/// <summary>
				/// Empty means unset and the getter returns the renderer's BarBackColor;
				/// GetBackColorBrush paints this colour as a solid brush only once
				/// _useVisualStyleBackColor is true.
				/// </summary>
				private Color _backColor;
				///<summary>
				/// Gets or sets background color of bar.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderBarStyle.BackColor", "Gets or sets background color of bar.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BackColor
				{
					get { return _backColor != Color.Empty ? _backColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBackColor; }
					set
					{
						// Compared with the getter, so assigning the colour the renderer already
						// supplies changes nothing and the field stays unset.
						if (BackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.BackColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(
								_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BackColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
								// The solid-colour flag is raised only on the branch that switches
								// the control to Custom; on the other branch the colour is stored
								// but the renderer's brush keeps filling the bar.
								_useVisualStyleBackColor = true;
							}
							_backColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets BackColor property.
				///</summary>
				protected virtual void ResetBackColor()
				{
					// Copies the renderer's colour, so the field is no longer Empty afterwards.
					_backColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBackColor;
				}

				///<summary>
				/// Checks whether BackColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeBackColor()
				{
					// True only under Custom, with the renderer allowing the property and not
					// vetoing the stored value, and with a non-empty colour.
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.BackColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(
						_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BackColor", _backColor) && _backColor != Color.Empty;
				}

				/// <summary>
				/// Empty means unset; DrawBar outlines the bar with this colour while the control
				/// is enabled.
				/// </summary>
				private Color _borderColor;
				///<summary>
				/// Gets or sets border color of bar.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderBarStyle.BorderColor", "Gets or sets border color of bar.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BorderColor
				{
					get { return _borderColor != Color.Empty ? _borderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBorderColor; }
					set
					{
						if (BorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.BorderColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BorderColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_borderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets BorderColor property.
				///</summary>
				protected virtual void ResetBorderColor()
				{
					_borderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarBorderColor;
				}

				///<summary>
				/// Checks whether BorderColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.BorderColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BorderColor", _borderColor) && _borderColor != Color.Empty;
				}

				/// <summary>
				/// Fill of the bar segment between the thumb centres in DrawBar; Empty falls back
				/// to the renderer.
				/// </summary>
				private Color _selectedBackColor = Color.Empty;
				///<summary>
				/// The background color of the bar between two thumbs.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderBarStyle.SelectedBackColor", "The background color of the bar between two thumbs.")]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color SelectedBackColor
				{
					get { return _selectedBackColor.IsEmpty ? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarSelectedBackColor : _selectedBackColor; }
					set
					{
						if (SelectedBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.SelectedBackColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedBackColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
								_useVisualStyleSelectedBackColor = true;
							}
							_selectedBackColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets SelectedBackColor property.
				///</summary>
				protected virtual void ResetSelectedBackColor()
				{
					_selectedBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarSelectedBackColor;
				}

				///<summary>
				/// Checks whether SelectedBackColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeSelectedBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.SelectedBackColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedBackColor", _selectedBackColor) && !_selectedBackColor.IsEmpty;
				}

				/// <summary>
				/// Outline of that segment, drawn after its fill.
				/// </summary>
				private Color _selectedBorderColor = Color.Empty;
				///<summary>
				/// The border color of the bar between two thumbs.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderBarStyle.SelectedBorderColor", "The border color of the bar between two thumbs.")]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color SelectedBorderColor
				{
					get { return _selectedBorderColor.IsEmpty ? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarSelectedBorderColor : _selectedBorderColor; }
					set
					{
						if (SelectedBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.SelectedBorderColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedBorderColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_selectedBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets SelectedBorderColor property.
				///</summary>
				protected virtual void ResetSelectedBorderColor()
				{
					_selectedBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarSelectedBorderColor;
				}

				///<summary>
				/// Checks whether SelectedBorderColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeSelectedBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.SelectedBorderColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedBorderColor", _selectedBorderColor) && !_selectedBorderColor.IsEmpty;
				}

				/// <summary>
				/// Bar fill when disabled; painted as a solid colour only when
				/// _useVisualStyleDisabledBackColor is set on the Custom-switch branch.
				/// </summary>
				private Color _disabledBackColor;
				///<summary>
				/// Gets or sets background color of bar if control is disabled.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderBarStyle.DisabledBackColor", "Gets or sets background color of bar if control is disabled.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBackColor
				{
					get { return _disabledBackColor != Color.Empty ? _disabledBackColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBackColor; }
					set
					{
						if (DisabledBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.DisabledBackColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBackColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
								_useVisualStyleDisabledBackColor = true;
							}
							_disabledBackColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets DisabledBackColor property.
				///</summary>
				protected virtual void ResetDisabledBackColor()
				{
					_disabledBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBackColor;
				}

				///<summary>
				/// Checks whether DisabledBackColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeDisabledBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.DisabledBackColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider,
						"Styles.BarStyle.DisabledBackColor", _disabledBackColor) && _disabledBackColor != Color.Empty;
				}

				/// <summary>
				/// Bar outline when disabled; DrawBar picks it instead of BorderColor whenever
				/// Enabled is false.
				/// </summary>
				private Color _disabledBorderColor;
				///<summary>
				/// Gets or sets border color of bar if control is disabled.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderBarStyle.DisabledBorderColor", "Gets or sets border color of bar if control is disabled.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBorderColor
				{
					get { return _disabledBorderColor != Color.Empty ? _disabledBorderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBorderColor; }
					set
					{
						if (DisabledBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.DisabledBorderColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBorderColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_disabledBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets DisabledBorderColor property.
				///</summary>
				protected virtual void ResetDisabledBorderColor()
				{
					_disabledBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarDisabledBorderColor;
				}

				///<summary>
				/// Checks whether DisabledBorderColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeDisabledBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.DisabledBorderColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBorderColor", _disabledBorderColor) && _disabledBorderColor != Color.Empty;
				}

				#endregion barStyleProperties

				#region private members

				/// <summary>
				/// Flags that make GetBackColorBrush paint the stored colours as solid brushes
				/// instead of asking the renderer; each is raised by its property setter on the
				/// branch that switches to the Custom style.
				/// </summary>
				internal bool _useVisualStyleBackColor = false;
				internal bool _useVisualStyleSelectedBackColor = false;
				internal bool _useVisualStyleDisabledBackColor = false;

				/// <summary>
				/// Picks the disabled colour when disabled and flagged, else the normal colour when
				/// flagged, else the renderer's brush for rect, enabled state and angle (90
				/// horizontal, 0 vertical). A disabled bar with only the normal flag raised gets
				/// the normal solid colour. A new brush is returned on each call.
				/// </summary>
				internal Brush GetBackColorBrush(Rectangle rect, bool enabled, int angle)
				{
					if (!enabled && _useVisualStyleDisabledBackColor)
					{
						return new SolidBrush(DisabledBackColor);
					}
					else if (_useVisualStyleBackColor)
					{
						return new SolidBrush(BackColor);
					}
					else
					{
						return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.GetBarBackColorBrush(rect, enabled, angle);
					}
				}

				#endregion private members
				#region barStylePropertiesBeta

				/// <summary>
				/// Unlike the other colours this has no renderer fallback: the getter returns the
				/// field as is, and DrawSlider draws the selection overlay only while it is not
				/// Empty.
				/// </summary>
				private Color _selectedAreaColor = Color.Empty;
				///<summary>
				/// Gets or sets color of selected area.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderBarStyle.SelectedAreaColor", "Gets or sets color of selected area.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color SelectedAreaColor
				{
					get { return _selectedAreaColor; }
					set
					{
						if (_selectedAreaColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.SelectedAreaColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedAreaColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_selectedAreaColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}

					}
				}

				///<summary>
				/// Resets SelectedAreaColor property.
				///</summary>
				protected virtual void ResetSelectedAreaColor()
				{
					// Resetting copies the renderer's colour, which turns the overlay on whenever
					// that colour is not Empty.
					_selectedAreaColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.BarSelectedAreaColor;
				}

				///<summary>
				/// Checks whether SelectedAreaColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeSelectedAreaColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.BarStyle.SelectedAreaColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider,
						"Styles.BarStyle.SelectedAreaColor", _selectedAreaColor) && _selectedAreaColor != Color.Empty;
				}


				#endregion barStylePropertiesBeta
			}

			///<summary>
			/// Represents a class to hold and serialize style properties for thumbs.
			///</summary>
			[TypeConverter(typeof(ExpandableObjectConverter))]
			public class ThumbStyleCollection
			{
				/// <summary>
				/// Parent link; thumb values reach the slider through
				/// _rangeSliderStyle._rangeSlider.
				/// </summary>
				internal RangeSliderStyleCollection _rangeSliderStyle;

				internal ThumbStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
				{
					_rangeSliderStyle = rangeSliderStyle;
				}

				#region thumbStyleProperties

				/// <summary>
				/// Rounded or rectangular thumbs; like ShowFocusBorder, the stored value is used
				/// only while ShouldSerializeThumbType holds, otherwise the renderer's
				/// ThumbThumbType decides. IsRounded and DrawFocusedThumbs read the getter.
				/// </summary>
				private ThumbType _thumbType;
				///<summary>
				/// The value indicating the type of thumb view.
				///</summary>
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				[C1Description("RangeSliderThumbStyle.ThumbType", "The value indicating the type of thumb view.")]
				public ThumbType ThumbType
				{
					get
					{
						return ShouldSerializeThumbType()
							? _thumbType : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbThumbType;
					}
					set
					{
						// Compared with the field, not the getter, so the setter runs even when
						// the value equals the renderer's.
						if (_thumbType != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.ThumbType") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.ThumbType", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_thumbType = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Checks whether ThumbType property has been changed.
				///</summary>
				protected bool ShouldSerializeThumbType()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.ThumbType") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.ThumbType", _thumbType);
				}

				///<summary>
				/// Resets ThumbType property.
				///</summary>
				protected void ResetThumbType()
				{
					_thumbType = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbThumbType;
				}

				/// <summary>
				/// Thumb fill; painted as a solid colour only after _useVisualStyleBackColor is
				/// raised on the Custom-switch branch.
				/// </summary>
				private Color _backColor;
				///<summary>
				/// Gets or sets background color of thumb.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.BackColor", "Gets or sets background color of thumb.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BackColor
				{
					get { return _backColor != Color.Empty ? _backColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBackColor; }
					set
					{
						if (BackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.BackColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BackColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
								_useVisualStyleBackColor = true;
							}

							_backColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets BackColor property.
				///</summary>
				protected virtual void ResetBackColor()
				{
					_backColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBackColor;
				}

				///<summary>
				/// Checks whether BackColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.BackColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BackColor", _backColor) && _backColor != Color.Empty;
				}

				/// <summary>
				/// Thumb outline in the normal state; Empty falls back to the renderer.
				/// </summary>
				private Color _borderColor;
				///<summary>
				/// Gets or sets border color of thumb.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.BorderColor", "Gets or sets border color of thumb.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BorderColor
				{
					get { return _borderColor != Color.Empty ? _borderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBorderColor; }
					set
					{
						if (BorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.BorderColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BorderColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_borderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets BorderColor property.
				///</summary>
				protected virtual void ResetBorderColor()
				{
					_borderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBorderColor;
				}

				///<summary>
				/// Checks whether BorderColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.BorderColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BorderColor", _borderColor) && _borderColor != Color.Empty;
				}

				/// <summary>
				/// Colour of the centre dot that DrawThumb draws inside generated rounded thumbs.
				/// </summary>
				private Color _foreColor;
				///<summary>
				/// The fore color of the thumb.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.ForeColor", "The fore color of the thumb.")]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color ForeColor
				{
					get { return _foreColor.IsEmpty ? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbForeColor : _foreColor; }
					set
					{
						if (ForeColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.ForeColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.ForeColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_foreColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets ForeColor property.
				///</summary>
				protected virtual void ResetForeColorr()
				{
					_foreColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbForeColor;
				}

				///<summary>
				/// Checks whether ForeColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeForeColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.ForeColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.ForeColor", _foreColor) && !_foreColor.IsEmpty;
				}

				/// <summary>
				/// Hover fill; unlike BackColor, every change raises _useVisualStyleHotBackColor,
				/// so a hovered thumb is filled with this solid colour from then on.
				/// </summary>
				private Color _hotBackColor;
				///<summary>
				/// Gets or sets background color of thumb if mouse is over it.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.HotBackColor", "Gets or sets background color of thumb if mouse is over it.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color HotBackColor
				{
					get { return _hotBackColor != Color.Empty ? _hotBackColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBackColor; }
					set
					{
						if (HotBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.HotBackColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(
								_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBackColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_hotBackColor = value;
							_useVisualStyleHotBackColor = true;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets HotBackColor property.
				///</summary>
				protected virtual void ResetHotBackColor()
				{
					_hotBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBackColor;
				}

				///<summary>
				/// Checks whether HotBackColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeHotBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.HotBackColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBackColor", _hotBackColor) && _hotBackColor != Color.Empty;
				}

				/// <summary>
				/// Outline while hovered; DrawThumbs uses it only when the other thumb is not
				/// pressed.
				/// </summary>
				private Color _hotBorderColor;
				///<summary>
				/// Gets or sets border color of thumb if mouse is over it.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.HotBorderColor", "Gets or sets border color of thumb if mouse is over it.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color HotBorderColor
				{
					get { return _hotBorderColor != Color.Empty ? _hotBorderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBorderColor; }
					set
					{
						if (HotBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.HotBorderColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBorderColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_hotBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets HotBorderColor property.
				///</summary>
				protected virtual void ResetHotBorderColor()
				{
					_hotBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotBorderColor;
				}

				///<summary>
				/// Checks whether HotBorderColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeHotBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.HotBorderColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBorderColor", _hotBorderColor) && _hotBorderColor != Color.Empty;
				}

				/// <summary>
				/// Centre-dot colour while hovered.
				/// </summary>
				private Color _hotForeColor;
				///<summary>
				/// The fore color of the thumb if mouse is over it.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.HotForeColor", "The fore color of the thumb if mouse is over it.")]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color HotForeColor
				{
					get { return _hotForeColor.IsEmpty ? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotForeColor : _hotForeColor; }
					set
					{
						if (HotForeColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.HotForeColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotForeColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_hotForeColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets HotForeColor property.
				///</summary>
				protected virtual void ResetHotForeColor()
				{
					_hotForeColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHotForeColor;
				}

				///<summary>
				/// Checks whether HotForeColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeHotForeColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.HotForeColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotForeColor", _hotForeColor) && !_hotForeColor.IsEmpty;
				}

				/// <summary>
				/// Fill while pressed; every change raises _useVisualStylePressedBackColor, which
				/// GetBackColorBrush checks before any other state.
				/// </summary>
				private Color _pressedBackColor;
				///<summary>
				/// Gets or sets background color of thumb when user performs mouse click on it.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.PressedBackColor", "Gets or sets background color of thumb when user performs mouse click on it.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color PressedBackColor
				{
					get { return _pressedBackColor != Color.Empty ? _pressedBackColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBackColor; }
					set
					{
						if (PressedBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.PressedBackColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBackColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_pressedBackColor = value;
							_useVisualStylePressedBackColor = true;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets PressedBackColor property.
				///</summary>
				protected virtual void ResetPressedBackColor()
				{
					_pressedBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBackColor;
				}

				///<summary>
				/// Checks whether PressedBackColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializePressedBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.PressedBackColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBackColor", _pressedBackColor) && _pressedBackColor != Color.Empty;
				}

				/// <summary>
				/// Outline of the thumb being pressed.
				/// </summary>
				private Color _pressedBorderColor;
				///<summary>
				/// Gets or sets border color of thumb when user performs mouse click on it.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.PressedBorderColor", "Gets or sets border color of thumb when user performs mouse click on it.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color PressedBorderColor
				{
					get { return _pressedBorderColor != Color.Empty ? _pressedBorderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBorderColor; }
					set
					{
						if (PressedBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.PressedBorderColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBorderColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_pressedBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets PressedBorderColor property.
				///</summary>
				protected virtual void ResetPressedBorderColor()
				{
					_pressedBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedBorderColor;
				}

				///<summary>
				/// Checks whether PressedBorderColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializePressedBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.PressedBorderColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBorderColor", _pressedBorderColor) && _pressedBorderColor != Color.Empty;
				}

				/// <summary>
				/// Centre-dot colour of the thumb being pressed.
				/// </summary>
				private Color _pressedForeColor;
				///<summary>
				/// The fore color of the thumb when user performs mouse click on it.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.PressedForeColor", "The fore color of the thumb when user performs mouse click on it.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color PressedForeColor
				{
					get { return _pressedForeColor.IsEmpty ? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedForeColor : _pressedForeColor; }
					set
					{
						if (PressedForeColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.PressedForeColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedForeColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_pressedForeColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets PressedForeColor property.
				///</summary>
				protected virtual void ResetPressedForeColor()
				{
					_pressedForeColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedForeColor;
				}

				///<summary>
				/// Checks whether PressedForeColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializePressedForeColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.PressedForeColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedForeColor", _pressedForeColor) && !_pressedForeColor.IsEmpty;
				}

				/// <summary>
				/// Fill when disabled; every change raises _useVisualStyleDisabledBackColor.
				/// </summary>
				private Color _disabledBackColor;
				///<summary>
				/// Gets or sets background color of thumb if control is disabled.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.DisabledBackColor", "Gets or sets background color of thumb if control is disabled.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBackColor
				{
					get { return _disabledBackColor != Color.Empty ? _disabledBackColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBackColor; }
					set
					{
						if (DisabledBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.DisabledBackColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBackColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_disabledBackColor = value;
							_useVisualStyleDisabledBackColor = true;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets DisabledBackColor property.
				///</summary>
				protected virtual void ResetDisabledBackColor()
				{
					_disabledBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBackColor;
				}

				///<summary>
				/// Checks whether DisabledBackColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeDisabledBackColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.DisabledBackColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBackColor", _disabledBackColor) && _disabledBackColor != Color.Empty;
				}

				/// <summary>
				/// Outline when disabled; DrawThumbs also uses it for both centre dots while the
				/// control is disabled.
				/// </summary>
				private Color _disabledBorderColor;
				///<summary>
				/// Gets or sets border color of thumb if control is disabled.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.DisabledBorderColor", "Gets or sets border color of thumb if control is disabled.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBorderColor
				{
					get { return _disabledBorderColor != Color.Empty ? _disabledBorderColor : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBorderColor; }
					set
					{
						if (DisabledBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.DisabledBorderColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBorderColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_disabledBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets DisabledBorderColor property.
				///</summary>
				protected virtual void ResetDisabledBorderColor()
				{
					_disabledBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledBorderColor;
				}

				///<summary>
				/// Checks whether DisabledBorderColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeDisabledBorderColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.DisabledBorderColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBorderColor", _disabledBorderColor) && _disabledBorderColor != Color.Empty;
				}

				private Color _disabledForeColor;
				///<summary>
				/// The fore color of the thumb if control is disabled.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.DisabledForeColor", "The fore color of the thumb if control is disabled.")]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledForeColor
				{
					get { return _disabledForeColor.IsEmpty ? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledForeColor : _disabledForeColor; }
					set
					{
						if (DisabledForeColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.DisabledForeColor") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledForeColor", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_disabledForeColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets DisabledForeColor property.
				///</summary>
				protected virtual void ResetDisabledForeColor()
				{
					_disabledForeColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledForeColor;
				}

				///<summary>
				/// Checks whether DisabledForeColor property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeDisabledForeColor()
				{
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.DisabledForeColor") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledForeColor", _disabledForeColor) && !_disabledForeColor.IsEmpty;
				}

				/// <summary>
				/// Zero means unset and the getter returns the renderer's ThumbCornerRadius, so
				/// assigning 0 yields the renderer's radius. Rectangular thumbs use it as the arc
				/// radius in CreateRectPath and as the corner cut in DrawThumb's outline.
				/// </summary>
				private int _cornerRadius;
				///<summary>
				/// Gets or sets corner radius of thumb.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.CornerRadius", "Gets or sets corner radius of thumb.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public int CornerRadius
				{
					get { return _cornerRadius != 0 ? _cornerRadius : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbCornerRadius; }
					set
					{
						if (CornerRadius != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.CornerRadius") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.CornerRadius", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_cornerRadius = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets CornerRadius property.
				///</summary>
				protected virtual void ResetCornerRadius()
				{
					_cornerRadius = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbCornerRadius;
				}

				///<summary>
				/// Checks whether CornerRadius property has been changed.
				///</summary>
				protected virtual bool ShouldSerializeCornerRadius()
				{
					// No unset test here: under Custom any stored radius, including 0, can be
					// persisted.
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.CornerRadius") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.CornerRadius", _cornerRadius);
				}

				/// <summary>
				/// Inset inside each thumb: CalculateThumbsRects shrinks the hit-test rectangles by
				/// it and CreateThumbsShapes shrinks the drawn path. There is no renderer fallback;
				/// the getter returns the field.
				/// </summary>
				private Padding _padding = new Padding(0);
				///<summary>
				/// Gets or sets padding within the thumb.
				///</summary>
				[C1Category("Appearance"), C1Description("C1RangeSliderThumbStyle.Padding", "Gets or sets padding within the thumb.")]
				[RefreshProperties(RefreshProperties.Repaint)]
				[MergableProperty(true)]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Padding Padding
				{
					get { return _padding; }
					set
					{
						if (_padding != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.Padding") &&
								!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.Padding", value))
							{
								_rangeSliderStyle._rangeSlider.VisualStyle = VisualStyle.Custom;
							}
							_padding = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				///<summary>
				/// Resets Padding property.
				///</summary>
				protected virtual void ResetPadding()
				{
					_padding = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPadding;
				}

				///<summary>
				/// Checks whether Padding property has been changed.
				///</summary>
				protected virtual bool ShouldSerializePadding()
				{
					// Padding.All is -1 when the sides differ, so any uneven padding also counts
					// as set; only a uniform zero is skipped.
					return _rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom &&
						_rangeSliderStyle._rangeSlider.VisualStyleRenderer.CanChangeProperty("Styles.ThumbStyle.Padding") &&
						!_rangeSliderStyle._rangeSlider.VisualStyleRenderer.OnPropertyChanging(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.Padding", _padding) && _padding.All != 0;
				}

				#endregion thumbStyleProperties

				#region private members

				/// <summary>
				/// Solid-colour flags checked by GetBackColorBrush, one per fill state.
				/// </summary>
				internal bool _useVisualStyleBackColor = false;
				internal bool _useVisualStyleHotBackColor = false;
				internal bool _useVisualStylePressedBackColor = false;
				internal bool _useVisualStyleDisabledBackColor = false;

				/// <summary>
				/// Chooses the fill by state in the order pressed, hot, disabled, normal, each only
				/// when its flag is raised, and otherwise asks the renderer with the full state.
				/// For a hovered, pressed thumb with only the hot flag raised, the pressed test
				/// fails and HotBackColor is used. A new brush is returned on each call.
				/// </summary>
				internal Brush GetBackColorBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
				{
					if (pressed && _useVisualStylePressedBackColor)
					{
						return new SolidBrush(PressedBackColor);
					}
					else if (hot && _useVisualStyleHotBackColor)
					{
						return new SolidBrush(HotBackColor);
					}
					else if (!enabled && _useVisualStyleDisabledBackColor)
					{
						return new SolidBrush(DisabledBackColor);
					}
					else if (_useVisualStyleBackColor)
					{
						return new SolidBrush(BackColor);
					}
					else
					{
						return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.GetThumbBackColorBrush(rect, hot, pressed, enabled, angle);
					}
				}
				#endregion private members
			}
		}

		#endregion StylesCollection
		#region visualStyles

		#region public

		///<summary>
		/// Gets or sets the visual style of the control.
		///</summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				// Ignored while a change is already in progress or when the value is unchanged;
				// the guard is cleared in finally, so an exception from a renderer does not leave
				// the setter blocked.
				if (!_updatingVisualStyle && VisualStyle != value)
				{
					try
					{
						_updatingVisualStyle = true;
						_visualStyle = value;

						// Custom keeps the current renderer and lets it apply its values; any
						// other style first swaps in that style's renderer through
						// VisualStyleBaseStyle and then attaches it.
						if (_visualStyle == VisualStyle.Custom)
						{
							if (!_useThemes)
							{
								_visualStyleRenderer.DetachFromControl(this);
							}
							_visualStyleRenderer.ApplyToControl(this);
						}
						else
						{
							// _visualStyle already equals value here, so VisualStyleBaseStyle does
							// not raise VisualStyleChanged itself; the event is raised once below.
							VisualStyleBaseStyle = value;
							if (!_useThemes)
							{
								_visualStyleRenderer.DetachFromControl(this);
							}
							VisualStyleRenderer.AttachToControl(this);
						}

						Invalidate();
						OnVisualStyleChanged(EventArgs.Empty);
					}
					finally
					{
						_updatingVisualStyle = false;
					}
				}
				// Runs after the guarded block on every assignment, including unchanged values and
				// nested assignments made during an update.
				OnVisualStyleChangedInternal();
			}
		}

		private void OnVisualStyleChangedInternal()
		{
			if (VisualStyleChangedInternal != null)
			{
				VisualStyleChangedInternal(this, new EventArgs());
			}
		}

		/// <summary>
		/// Internal notification raised by the VisualStyle setter on every assignment.
		/// </summary>
		internal event EventHandler VisualStyleChangedInternal;

		void IVisualStyleResettable.ResetVisualStyle()
		{
			ResetVisualStyle();
		}
		///<summary>
		/// Resets VisualStyle property.
		///</summary>
		protected virtual void ResetVisualStyle()
		{
			// Does nothing while the ambient monitor reports IsInitString; otherwise returns to
			// Custom and resets the monitor.
			if (_ambientVisualStyleMonitor.IsInitString)
			{
				return;
			}
			VisualStyle = VisualStyle.Custom;
			_ambientVisualStyleMonitor.Reset();

		}

		bool IVisualStyleResettable.ShouldSerializeVisualStyle()
		{
			return ShouldSerializeVisualStyle();
		}
		///<summary>
		/// Checks whether VisualStyle property has been changed.
		///</summary>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			// Not persisted while the monitor reports IsInitString; otherwise only named styles
			// are persisted, Custom being the value ResetVisualStyle restores.
			if (_ambientVisualStyleMonitor.IsInitString)
			{
				return false;
			}
			return VisualStyle != VisualStyle.Custom;
		}

		///<summary>
		/// Occurs when the VisualStyle property has changed.
		///</summary>
		[C1Category("Property Changed"), C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged
		{
			// Handlers are kept in the control's Events list under the static
			// EVENT_VisualStyleChanged key.
			add { Events.AddHandler(EVENT_VisualStyleChanged, value); }
			remove { Events.RemoveHandler(EVENT_VisualStyleChanged, value); }
		}

		///<summary>
		/// Raises the VisualStyleChanged event.
		///</summary>
		///<param name="e">A EventArgs containing the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// Looks the handler up in Events each time, so handlers added or removed at any point
			// are honoured.
			EventHandler h = Events[EVENT_VisualStyleChanged] as EventHandler;
			if (h != null)
			{
				h(this, e);
			}
		}

		///<summary>
		/// Gets or sets the base visual style.
		///</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get
			{
				// Reports the renderer's base style rather than a stored field.
				return _visualStyleRenderer.BaseStyle;
			}
			set
			{
				// A new renderer is fetched from StyleBase only when the requested base style
				// differs from the current renderer's.
				if (_visualStyleRenderer.BaseStyle != value)
				{
					_visualStyleRenderer = (IRangeSliderTheme)StyleBase.GetRenderer(GetType(), value, null);
				}
				// Raises VisualStyleChanged only when the base style differs from VisualStyle;
				// inside the VisualStyle setter the two are equal, so no second event is raised
				// there.
				if (_visualStyle != value)
				{
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}

		void IVisualStyleResettable.ResetVisualStyleBaseStyle()
		{
			ResetVisualStyleBaseStyle();
		}
		///<summary>
		/// Resets VisualStyleBaseStyle property.
		///</summary>
		protected virtual void ResetVisualStyleBaseStyle()
		{
			// Same IsInitString rule as ResetVisualStyle; otherwise returns to the System base
			// style.
			if (_ambientVisualStyleMonitor.IsInitString)
			{
				return;
			}
			VisualStyleBaseStyle = VisualStyle.System;
		}

		bool IVisualStyleResettable.ShouldSerializeVisualStyleBaseStyle()
		{
			return ShouldSerializeVisualStyleBaseStyle();
		}

		///<summary>
		/// Checks whether VisualStyleBaseStyle property has been changed.
		///</summary>
		protected virtual bool ShouldSerializeVisualStyleBaseStyle()
		{
			if (_ambientVisualStyleMonitor.IsInitString)
			{
				return false;
			}
			// System is the default base style, matching the renderer created in the constructor.
			return !(VisualStyleBaseStyle == VisualStyle.System);
		}

		#endregion public

		#region internal members

		/// <summary>
		/// Read by the style collections for every fallback value and renderer brush.
		/// </summary>
		internal IRangeSliderTheme VisualStyleRenderer
		{
			get { return _visualStyleRenderer; }
		}
		# endregion internal members
		/// <summary>
		/// Key for VisualStyleChanged in the control's Events list.
		/// </summary>
		private static readonly object EVENT_VisualStyleChanged = new object();
		#endregion visualStyles
		#endregion public properties

		#region events

		/// <summary>
		/// Fires when the LowerValue property changes.
		/// </summary>
		[C1Category("Property Changed"), C1Description("C1RangeSlider.LowerValueChanged", "Fires when the LowerValue property changes.")]
		public event EventHandler LowerValueChanged;
		///<summary>
		/// Raises the LowerValueChanged event.
		///</summary>
		///<param name="e">A EventArgs containing the event data.</param>
		protected virtual void OnLowerValueChanged(EventArgs e)
		{
			// Raised from the LowerValue setter after the clamped value is stored and before
			// ValueChanged.
			if (LowerValueChanged != null)
			{
				LowerValueChanged(this, e);
			}
		}

		/// <summary>
		/// Fires when the UpperValue property changes.
		/// </summary>
		[C1Category("Property Changed"), C1Description("C1RangeSlider.UpperValueChanged", "Fires when the UpperValue property changes.")]
		public event EventHandler UpperValueChanged;
		///<summary>
		/// Raises the UpperValueChanged event.
		///</summary>
		///<param name="e">A EventArgs containing the event data.</param>
		protected virtual void OnUpperValueChanged(EventArgs e)
		{
			// Raised from the UpperValue setter after the clamped value is stored and before
			// ValueChanged.
			if (UpperValueChanged != null)
			{
				UpperValueChanged(this, e);
			}
		}

		/// <summary>
		/// Fires when any of the properties: LowerValue or UpperValue changes.
		/// </summary>
		[C1Category("Property Changed"), C1Description("C1RangeSlider.ValueChanged", "Fires when any of the properties: LowerValue or UpperValue changes.")]
		public event EventHandler ValueChanged;
		///<summary>
		/// Raises the ValueChanged event.
		///</summary>
		///<param name="e">A EventArgs containing the event data.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			// Raised after either value setter's own event, so a drag that moves both values
			// raises it twice.
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}

		/// <summary>
		/// Fires when the Orientation property changes.
		/// </summary>
		[C1Category("Property Changed"), C1Description("C1RangeSlider.OrientationChanged", "Fires when the Orientation property changes.")]
		public event EventHandler OrientationChanged;
		///<summary>
		/// Raises the OrientationChanged event.
		///</summary>
		///<param name="e">A EventArgs containing the event data.</param>
		protected virtual void OnOrientationChanged(EventArgs e)
		{
			// Raised from the Orientation setter before the repaint request.
			if (OrientationChanged != null)
			{
				OrientationChanged(this, e);
			}
		}

		/// <summary>
		/// Fires when the IsDirectionReversed property changes.
		/// </summary>
		[C1Category("Property Changed"), C1Description("C1RangeSlider.DirectionChanged", "Fires when the IsDirectionReversed property changes.")]
		public event EventHandler DirectionChanged;
		///<summary>
		/// Raises the DirectionChanged event.
		///</summary>
		///<param name="e">A EventArgs containing the event data.</param>
		protected virtual void OnDirectionChanged(EventArgs e)
		{
			// Raised from the IsDirectionReversed setter before the repaint request.
			if (DirectionChanged != null)
			{
				DirectionChanged(this, e);
			}
		}

		#endregion events

		#region pvt

		#region event functions

		///<summary>
		/// Accepts data and provides a custom paint method for the Control.
		///</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The base call raises Paint for subscribers first, so the slider is drawn over
			// anything they draw.
			base.OnPaint(e);

			DrawSlider(e);
		}

		///<summary>
		/// Provides a custom mouseLeave method for the Control.
		///</summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			// A disabled control skips even the base handler. Clearing the pressed flags ends any
			// drag, since OnMouseMove moves a thumb only while one of them is set.
			if (Enabled)
			{
				base.OnMouseLeave(e);

				_isMouseLowerThumbPressed = false;
				_isMouseUpperThumbPressed = false;
				_isMouseBetweenThumbsPressed = false;

				_isMouseLowerThumbHot = false;
				_isMouseUpperThumbHot = false;

				this.Invalidate();
			}
		}

		///<summary>
		/// Provides a custom mouseDown method for the Control.
		///</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (Enabled)
			{
				base.OnMouseDown(e);

				// Only the left button starts an interaction. Capture keeps move events coming
				// outside the control during a drag and Focus lets keyboard input follow;
				// OnGotFocus may set the focused part before the hit-tests below override it.
				if (e.Button == MouseButtons.Left)
				{
					Capture = true;
					Focus();

					Point mousePoint = e.Location;

					if (_orientation == Orientation.Horizontal)
					{
						// The assignment records the hit in the flag; the lower thumb is tested
						// first, so it wins if both padded rectangles contain the point.
						if (_isMouseLowerThumbPressed = _lowerThumbRect.Contains(mousePoint))
						{
							// Offset of the press from the thumb's unpadded left edge; the drag
							// conversions subtract it so the thumb keeps the grab point under the
							// pointer instead of snapping its edge to it.
							_mouseClickThumbOffset = mousePoint.X - _lowerThumbRectWorkingArea.X;
							// Only the Thumb behaviour moves keyboard focus to the clicked thumb;
							// Bar and Range keep acting on the whole control.
							if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
							{
								_focusedPart = RangeSliderFocusedPart.LowerThumb;
							}
							Invalidate(); return;
						}

						if (_isMouseUpperThumbPressed = _upperThumbRect.Contains(mousePoint))
						{
							_mouseClickThumbOffset = mousePoint.X - _upperThumbRectWorkingArea.X;
							if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
							{
								_focusedPart = RangeSliderFocusedPart.UpperThumb;
							}
							Invalidate(); return;
						}

						// Not reversed, the lower thumb is on the left. A press between the thumbs
						// starts a span drag: the offset is taken from the lower thumb and the
						// span UpperValue - LowerValue is saved so OnMouseMove can keep it.
						if (!CheckDirectionReversed())
						{
							if (_lowerThumbRectWorkingArea.X < mousePoint.X && mousePoint.X < _upperThumbRectWorkingArea.X)
							{
								_isMouseBetweenThumbsPressed = true;
								_mouseClickThumbOffset = mousePoint.X - _lowerThumbRectWorkingArea.X;

								_diffBetweenValues = UpperValue - LowerValue;
								Invalidate(); return;
							}

							// Left of the lower thumb steps LowerValue down by LargeChange, right
							// of the upper thumb steps UpperValue up; under the Bar behaviour both
							// helpers change nothing.
							if (mousePoint.X < _lowerThumbRectWorkingArea.X)
							{
								ChangeLowerValueByAmount(-(LargeChange));
								return;
							}

							if (_upperThumbRectWorkingArea.X < mousePoint.X)
							{
								ChangeUpperValueByAmount(LargeChange);
								return;
							}
						}
						else
						{
							// Reversed, the upper thumb sits on the left, so the span test and the
							// click sides swap; a click beyond either thumb still moves that thumb
							// toward the click.
							if (_upperThumbRectWorkingArea.X < mousePoint.X && mousePoint.X < _lowerThumbRectWorkingArea.X)
							{
								_isMouseBetweenThumbsPressed = true;
								// The offset still refers to the lower thumb, now the right-hand
								// one, because span drags convert positions through the
								// lower-value formulas.
								_mouseClickThumbOffset = mousePoint.X - _lowerThumbRectWorkingArea.X;

								_diffBetweenValues = UpperValue - LowerValue;
								Invalidate(); return;
							}

							if (mousePoint.X < _upperThumbRectWorkingArea.X)
							{
								ChangeUpperValueByAmount(LargeChange);
								return;
							}

							if (_lowerThumbRectWorkingArea.X < mousePoint.X)
							{
								ChangeLowerValueByAmount(-(LargeChange));
								return;
							}
						}
					}
					else
					{
						// Vertical presses use the same hit order and offsets measured along Y.
						if (_isMouseLowerThumbPressed = _lowerThumbRect.Contains(mousePoint))
						{
							_mouseClickThumbOffset = mousePoint.Y - _lowerThumbRectWorkingArea.Y;
							if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
							{
								_focusedPart = RangeSliderFocusedPart.LowerThumb;
							}
							Invalidate(); return;
						}

						if (_isMouseUpperThumbPressed = _upperThumbRect.Contains(mousePoint))
						{
							_mouseClickThumbOffset = mousePoint.Y - _upperThumbRectWorkingArea.Y;
							if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
							{
								_focusedPart = RangeSliderFocusedPart.UpperThumb;
							}
							Invalidate(); return;
						}

						// Not reversed vertically, larger values are higher up, so the upper thumb
						// is on top: above it steps UpperValue up, below the lower thumb steps
						// LowerValue down.
						if (!CheckDirectionReversed())
						{
							if (_upperThumbRectWorkingArea.Y < mousePoint.Y && mousePoint.Y < _lowerThumbRectWorkingArea.Y)
							{
								_isMouseBetweenThumbsPressed = true;
								_mouseClickThumbOffset = mousePoint.Y - _lowerThumbRectWorkingArea.Y;

								_diffBetweenValues = UpperValue - LowerValue;
								Invalidate(); return;
							}

							if (mousePoint.Y < _upperThumbRectWorkingArea.Y)
							{
								ChangeUpperValueByAmount(LargeChange);
								return;
							}

							if (_lowerThumbRectWorkingArea.Y < mousePoint.Y)
							{
								ChangeLowerValueByAmount(-(LargeChange));
								return;
							}
						}
						else
						{
							// Reversed vertically, the lower thumb is on top and the click sides
							// swap again.
							if (_lowerThumbRectWorkingArea.Y < mousePoint.Y && mousePoint.Y < _upperThumbRectWorkingArea.Y)
							{
								_isMouseBetweenThumbsPressed = true;
								_mouseClickThumbOffset = mousePoint.Y - _lowerThumbRectWorkingArea.Y;

								_diffBetweenValues = UpperValue - LowerValue;
								Invalidate(); return;
							}

							if (mousePoint.Y < _lowerThumbRectWorkingArea.Y)
							{
								ChangeLowerValueByAmount(-(LargeChange));
								return;
							}

							if (_upperThumbRectWorkingArea.Y < mousePoint.Y)
							{
								ChangeUpperValueByAmount(LargeChange);
							}
						}
					}
				}
			}
		}

		///<summary>
		/// Provides a custom mouseMove method for the Control.
		///</summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (Enabled)
			{
				base.OnMouseMove(e);

				Point mousePoint = e.Location;

				// Hover flags are refreshed on every move, and a repaint is requested only when
				// one changed, so plain movement over the control does not repaint.
				bool oldLowerThumbHot = _isMouseLowerThumbHot;
				bool oldUpperThumbHot = _isMouseUpperThumbHot;

				_isMouseLowerThumbHot = _lowerThumbRect.Contains(mousePoint);
				_isMouseUpperThumbHot = _upperThumbRect.Contains(mousePoint);

				if ((oldLowerThumbHot != _isMouseLowerThumbHot) || (oldUpperThumbHot != _isMouseUpperThumbHot))
				{
					this.Invalidate();
				}

				// Dragging needs the capture taken in OnMouseDown and the left button still down;
				// == binds tighter than &, which here is a non-short-circuit AND of two bools.
				if (Capture & e.Button == MouseButtons.Left)
				{
					if (_orientation == Orientation.Horizontal)
					{
						// The pressed thumb's value comes from the position formula for the
						// current axis and direction; the property setter clamps it, so dragging
						// past the other thumb or an end stops at that limit.
						if (_isMouseLowerThumbPressed)
						{
							if (!CheckDirectionReversed())
							{
								LowerValue = CalculateMouseLowerValueHorizontalNotReversed(mousePoint);
							}
							else
							{
								LowerValue = CalculateMouseLowerValueHorizontalReversed(mousePoint);
							}
						}
						else if (_isMouseUpperThumbPressed)
						{
							if (!CheckDirectionReversed())
							{
								UpperValue = CalculateMouseUpperValueHorizontalNotReversed(mousePoint);
							}
							else
							{
								UpperValue = CalculateMouseUpperValueHorizontalReversed(mousePoint);
							}
						}
						else if (_isMouseBetweenThumbsPressed)
						{
							// Span drag, recomputed only when the pointer moved: LowerValue
							// follows the pointer, UpperValue goes the saved span above it, and if
							// that reached Maximum LowerValue is pulled back to keep the span.
							// Example, range 0 to 100 with values 60 and 90: a position worth 80
							// sets LowerValue 80, UpperValue 110 clamps to 100, then LowerValue
							// becomes 70.
							if (_previousMousePosition != mousePoint)
							{
								if (!CheckDirectionReversed())
								{
									LowerValue = CalculateMouseLowerValueHorizontalNotReversed(mousePoint);
								}
								else
								{
									LowerValue = CalculateMouseLowerValueHorizontalReversed(mousePoint);
								}
								UpperValue = LowerValue + _diffBetweenValues;
								if (UpperValue >= Maximum)
								{
									LowerValue = UpperValue - _diffBetweenValues;
								}
							}
						}
					}
					else
					{
						if (_isMouseLowerThumbPressed)
						{
							if (!CheckDirectionReversed())
							{
								LowerValue = CalculateMouseLowerValueVerticalNotReversed(mousePoint);
							}
							else
							{
								LowerValue = CalculateMouseLowerValueVerticalReversed(mousePoint);
							}
						}
						else if (_isMouseUpperThumbPressed)
						{
							if (!CheckDirectionReversed())
							{
								UpperValue = CalculateMouseUpperValueVerticalNotReversed(mousePoint);
							}
							else
							{
								UpperValue = CalculateMouseUpperValueVerticalReversed(mousePoint);
							}
						}
						else if (_isMouseBetweenThumbsPressed)
						{
							// Same span logic along the vertical axis.
							if (_previousMousePosition != mousePoint)
							{
								if (!CheckDirectionReversed())
								{
									LowerValue = CalculateMouseLowerValueVerticalNotReversed(mousePoint);
								}
								else
								{
									LowerValue = CalculateMouseLowerValueVerticalReversed(mousePoint);
								}

								UpperValue = LowerValue + _diffBetweenValues;
								if (UpperValue >= Maximum)
								{
									LowerValue = UpperValue - _diffBetweenValues;
								}
							}
						}
					}
				}

				// Stored on every enabled move, pressed or not, so the first move of a span drag
				// compares against the last hover position.
				_previousMousePosition = mousePoint;
			}
		}

		///<summary>
		/// Provides a custom mouseUp method for the Control.
		///</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (Enabled)
			{
				base.OnMouseUp(e);

				// Ends capture and every drag; hover is recomputed from the release point because
				// the thumb may have moved under or away from the pointer.
				Capture = false;

				Point mousePoint = e.Location;

				_isMouseLowerThumbPressed = false;
				_isMouseUpperThumbPressed = false;
				_isMouseBetweenThumbsPressed = false;

				_isMouseLowerThumbHot = _lowerThumbRect.Contains(mousePoint);
				_isMouseUpperThumbHot = _upperThumbRect.Contains(mousePoint);

				Invalidate();
			}
		}

		/// <summary>
		/// One SmallChange step per event regardless of the delta's size: a positive delta acts
		/// like the Right and Up arrow keys, any other delta like Left and Down, both on the
		/// focused part.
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

		/// <summary>
		/// Runs before OnGotFocus and records how focus arrived: the result of
		/// Win32.IsTabKeyPressed and whether Shift is up; OnGotFocus uses both to pick the first
		/// thumb in tab order.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);

			_focusedWithTab = Win32.IsTabKeyPressed();
			_focusedWithDirectTab = (ModifierKeys & Keys.Shift) == 0;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			// Bar and Range always focus the whole control. Under Thumb, Tab focuses the lower
			// thumb and Shift+Tab the upper one; focus gained another way, such as a click, keeps
			// the current part, which OnLostFocus left at Control.
			if (_scrollBehavior == RangeSliderScrollBehavior.Bar || _scrollBehavior == RangeSliderScrollBehavior.Range)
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

			// Resetting to Control means the next focus starts from the rules in OnGotFocus again.
			_focusedPart = RangeSliderFocusedPart.Control;
			Invalidate();
		}

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			Keys k = e.KeyCode;
			bool shift = (e.Modifiers & Keys.Shift) != 0;

			// && binds tighter than ||, so the four arrow keys are always input keys, while Tab is
			// claimed only with TabStop set and when it should move between thumbs: forward from
			// the lower thumb or Shift+Tab from the upper. Any other Tab leaves the control as
			// usual.
			if (k == Keys.Tab &&
				TabStop &&
				((!shift && _focusedPart == RangeSliderFocusedPart.LowerThumb) ||
				(shift && _focusedPart == RangeSliderFocusedPart.UpperThumb))
				||
				(
				k == Keys.Left || k == Keys.Up ||
				k == Keys.Right || k == Keys.Down
				)
				)
			{
				e.IsInputKey = true;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Tab switches thumbs in the same two cases OnPreviewKeyDown claimed; other Tab
			// presses are not handled here.
			if (e.KeyCode == Keys.Tab)
			{
				bool shift = (e.Modifiers & Keys.Shift) != 0;

				if (_focusedPart == RangeSliderFocusedPart.LowerThumb && !shift)
				{
					_focusedPart = RangeSliderFocusedPart.UpperThumb;
					Invalidate();
					return;
				}
				else if (_focusedPart == RangeSliderFocusedPart.UpperThumb & shift)
				{
					_focusedPart = RangeSliderFocusedPart.LowerThumb;
					Invalidate();
					return;
				}
			}
			else
			{
				// Left and Down step by SmallChange through DecreaseValue, Right and Up through
				// IncreaseValue; Keys.Next (Page Down) applies LargeChange through IncreaseValue
				// and Keys.Prior (Page Up) through DecreaseValue. Those methods decide which value
				// moves and in which direction.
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

		#endregion event functions
		#region private functions

		#region increase/decrease values

		/// <summary>
		/// Thumb moves only LowerValue. Range moves LowerValue first, then shifts UpperValue by the
		/// distance LowerValue really moved after clamping: LowerValue 5, UpperValue 25, Minimum 0
		/// and amount -10 give 0 and 20. Any other behaviour, such as Bar, changes nothing.
		/// </summary>
		private void ChangeLowerValueByAmount(double amount)
		{
			if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
			{
				LowerValue += amount;
			}
			else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
			{
				double oldLowerValue = LowerValue;
				LowerValue += amount;
				UpperValue += LowerValue - oldLowerValue;
			}
		}

		/// <summary>
		/// Mirror of ChangeLowerValueByAmount: UpperValue moves first, then LowerValue by the
		/// clamped distance. With UpperValue 95, LowerValue 80, Maximum 100 and amount 10, the
		/// result is 100 and 85.
		/// </summary>
		private void ChangeUpperValueByAmount(double amount)
		{
			if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
			{
				UpperValue += amount;
			}
			else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
			{
				double oldUpperValue = UpperValue;
				UpperValue += amount;
				LowerValue += UpperValue - oldUpperValue;
			}
		}

		#endregion increase/decrease values

		#region draw slider

		private void DrawSlider(PaintEventArgs e)
		{
			// Working area is the client rectangle inset by Padding, with each side kept at least
			// 20 minus the top and bottom padding: with Padding 0, a client of 200 by 12 gives a
			// 200 by 20 area.
			_workingArea = new Rectangle(ClientRectangle.X + Padding.Left, ClientRectangle.Y + Padding.Top,
				Math.Max(20 - (Padding.Top + Padding.Bottom), ClientRectangle.Width - (Padding.Left + Padding.Right)),
				Math.Max(20 - (Padding.Top + Padding.Bottom), ClientRectangle.Height - (Padding.Top + Padding.Bottom)));

			// Two-pass layout: rectangles from the values with the default thumb length, shapes
			// built from those, then CreateThumbsShapes reruns CalculateThumbsRects with the
			// shapes' real bounds. All later drawing and the mouse handlers use the rectangles
			// computed by this paint.
			CalculateThumbsRects(false);
			CreateThumbsShapes();

			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			// Angle passed on to the renderer's brush methods: 90 for horizontal, 0 for vertical.
			int angle = _orientation == Orientation.Horizontal ? 90 : 0;

			if (_isRangeBarVisible)
			{
				CalculateBarRect();
				DrawBar(e.Graphics, angle);
			}

			// The selection overlay is an axis-aligned rectangle drawn without anti-aliasing;
			// smoothing is restored for the thumbs.
			e.Graphics.SmoothingMode = SmoothingMode.None;

			// Drawn after the bar and before the thumbs, so the thumbs paint over its ends; Empty,
			// the initial value, skips it.
			if(Styles.BarStyle.SelectedAreaColor != Color.Empty)
			{
				DrawSelectedArea(e.Graphics);
			}

			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			DrawThumbs(e.Graphics, angle);

			// Focus cues come last so they sit on top; only one of the two draws, since
			// DrawFocusedThumbs needs a thumb part and DrawFocusedSlider the Control part.
			DrawFocusedThumbs(e);

			DrawFocusedSlider(e);
		}

		private void DrawFocusedSlider(PaintEventArgs e)
		{
			// Drawn only when focus cues are shown, the control has focus and the whole control is
			// the focused part.
			if (!ShowFocusCues || !Focused || _focusedPart != RangeSliderFocusedPart.Control)
			{
				return;
			}

			// With ShowFocusBorder, a 2-pixel pen in FocusBorderColor traces a path from
			// DrawUtil.CreatePath over the client rectangle inset by 2, and the previous smoothing
			// mode is restored; otherwise the standard dotted focus rectangle is drawn.
			if (_rangeSliderStyle.ShowFocusBorder)
			{
				Rectangle rectPart = ClientRectangle;
				rectPart.Inflate(-2, -2);

				SmoothingMode savedSmoothingMode = e.Graphics.SmoothingMode;
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

				using (Pen p = new Pen(_rangeSliderStyle.FocusBorderColor, 2f))
				using (GraphicsPath path = DrawUtil.CreatePath(Corners.All, false, rectPart))
				{
					e.Graphics.DrawPath(p, path);
				}

				e.Graphics.SmoothingMode = savedSmoothingMode;
			}
			else
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
			}
		}

		private void DrawFocusedThumbs(PaintEventArgs e)
		{
			if (!ShowFocusCues || !Focused)
			{
				return;
			}

			// Uses the unpadded working-area rectangle of the focused thumb; the Control part
			// leaves it Empty and nothing is drawn.
			Rectangle focusedThumbRect = Rectangle.Empty;

			if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
			{
				focusedThumbRect = _lowerThumbRectWorkingArea;
			}
			else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
			{
				focusedThumbRect = _upperThumbRectWorkingArea;
			}

			if (focusedThumbRect.IsEmpty)
			{
				return;
			}

			// Rounded thumbs with ShowFocusBorder get a 2-pixel black circle at the thumb's
			// position sized to its larger side; every other case uses the dotted focus rectangle.
			if (Styles.ShowFocusBorder && Styles.ThumbStyle.ThumbType == ThumbType.Rounded)
			{
				SmoothingMode savedSmoothingMode = e.Graphics.SmoothingMode;
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

				using (Pen p = new Pen(Color.Black, 2f))
				using (GraphicsPath path = CreateRoundedPath(focusedThumbRect, true))
				{
					e.Graphics.DrawPath(p, path);
				}

				e.Graphics.SmoothingMode = savedSmoothingMode;
			}
			else
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, focusedThumbRect);
			}
		}

		/// <summary>
		/// Value span used by the layout and by every position-to-value conversion.
		/// </summary>
		private double CalculateSliderSize()
		{
			return Maximum - Minimum;
		}

		/// <summary>
		/// Pointer X turned into the thumb's left edge relative to the working area by subtracting
		/// the grab offset and the left padding: with Padding.Left 4, offset 3 and X 67 the edge is
		/// 60.
		/// </summary>
		private double CalculateThumnPosOnSliderHorizontal(Point mousePosition)
		{
			return mousePosition.X - _mouseClickThumbOffset - Padding.Left;
		}

		/// <summary>
		/// Value units per pixel of travel: the span over the working-area width minus both thumb
		/// widths. Span 100, width 220 and thumbs of 10 give 0.5.
		/// </summary>
		private double CalculateThumbPosDiffSizeHorizontal(double sliderSize)
		{
			return sliderSize / (_workingArea.Width - (_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width));
		}

		/// <summary>
		/// Inverse of the unreversed layout, where the lower thumb's edge is (LowerValue - Minimum)
		/// scaled to pixels: with 0.5 units per pixel and Minimum 0, edge 60 gives 30.
		/// </summary>
		private double CalculateMouseLowerValueHorizontalNotReversed(Point mousePosition)
		{
			double thumbPosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();

			double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);

			return (thumbPosOnSlider * thumbPosDiffSize) + Minimum;
		}

		/// <summary>
		/// Inverse of the reversed layout, where the lower thumb lies right of the upper thumb's
		/// width: value = span - (edge - upper width) * ratio + Minimum. Span 100, ratio 0.5, upper
		/// width 10 and edge 70 give 70.
		/// </summary>
		private double CalculateMouseLowerValueHorizontalReversed(Point mousePosition)
		{
			double thumbPosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();

			double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);

			return sliderSize - ((thumbPosOnSlider - _upperThumbRectWorkingArea.Width) * thumbPosDiffSize) + Minimum;
		}
		#region beta

		/// <summary>
		/// The unreversed layout adds the lower thumb's width before the upper thumb, so that width
		/// is removed first: edge 130, lower width 10 and ratio 0.5 give 60.
		/// </summary>
		private double CalculateMouseUpperValueHorizontalNotReversed(Point mousePosition)
		{
			double thumbPosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();

			double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);

			return ((thumbPosOnSlider - _lowerThumbRectWorkingArea.Width) * thumbPosDiffSize) + Minimum;
		}

		/// <summary>
		/// Reversed, larger values are nearer the left, so the scaled edge is subtracted from the
		/// span: span 100, ratio 0.5 and edge 40 give 80.
		/// </summary>
		private double CalculateMouseUpperValueHorizontalReversed(Point mousePosition)
		{
			double thumbPosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
			double sliderSize = CalculateSliderSize();

			double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);

			return sliderSize - (thumbPosOnSlider * thumbPosDiffSize) + Minimum;
		}

		#endregion beta

		private double CalculateThumnPosOnSliderVertical(Point mousePosition)
		{
			// Pointer Y turned into the thumb's top edge relative to the working area, removing
			// the grab offset and the top padding.
			return mousePosition.Y - _mouseClickThumbOffset - Padding.Top;
		}

		private double CalculateThumbPosDiffSizeVertical(double sliderSize)
		{
			// Value units per pixel along the height, after both thumb heights are removed.
			return sliderSize / (_workingArea.Height - (_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height));
		}

		#region beta

		/// <summary>
		/// Vertical, not reversed: values grow upward and the lower thumb lies below the upper
		/// thumb's height, so value = span - (edge - upper height) * ratio + Minimum.
		/// </summary>
		private double CalculateMouseLowerValueVerticalNotReversed(Point mousePosition)
		{
			double thumbPosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();

			double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);

			return sliderSize - ((thumbPosOnSlider - _upperThumbRectWorkingArea.Height) * thumbPosDiffSize) + Minimum;
		}

		/// <summary>
		/// Vertical, reversed: values grow downward from the top with the lower thumb first, so the
		/// edge scales directly.
		/// </summary>
		private double CalculateMouseLowerValueVerticalReversed(Point mousePosition)
		{
			double thumbPosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();

			double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);

			return (thumbPosOnSlider * thumbPosDiffSize) + Minimum;
		}
		#endregion beta
		#region beta

		/// <summary>
		/// Vertical, not reversed: the upper thumb is at the top when UpperValue equals Maximum, so
		/// the scaled edge is subtracted from the span.
		/// </summary>
		private double CalculateMouseUpperValueVerticalNotReversed(Point mousePosition)
		{
			double thumbPosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();

			double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);

			return sliderSize - (thumbPosOnSlider * thumbPosDiffSize) + Minimum;
		}

		/// <summary>
		/// Vertical, reversed: the upper thumb lies below the lower thumb's height, so that height
		/// is removed before scaling.
		/// </summary>
		private double CalculateMouseUpperValueVerticalReversed(Point mousePosition)
		{
			double thumbPosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
			double sliderSize = CalculateSliderSize();

			double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);

			return ((thumbPosOnSlider - _lowerThumbRectWorkingArea.Height) * thumbPosDiffSize) + Minimum;
		}

		#endregion beta

		/// <summary>
		/// Lays both thumbs end to end along the axis: the travel is the working-area length minus
		/// both thumb lengths, and the second thumb is always offset by the first one's length, so
		/// they never overlap, even with equal values. With recalculate false it fills the preview
		/// rectangles from the default length; with true it measures the paths from
		/// CreateThumbsShapes and fills the working-area and hit-test rectangles.
		/// </summary>
		private void CalculateThumbsRects(bool recalculate)
		{
			double sliderSize = CalculateSliderSize();

			if (_orientation == Orientation.Horizontal)
			{
				int lowerThumbPosTop;
				int lowerThumbPosLeft;
				int lowerThumbSizeWidth;
				int lowerThumbSizeHigh;
				// Default thumbs span the working area across the axis; a custom path keeps its
				// own size, with its top at (working-area height - path height) / 2.
				if (_lowerThumbPath == null)
				{
					lowerThumbPosTop = _workingArea.Y;
					// The second pass measures the path built from the first-pass rectangle; a
					// Rounded thumb's circle is as wide as that rectangle's larger side, so in a
					// 30-pixel-high area its width grows from 10 to 30.
					lowerThumbSizeWidth = recalculate ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Width : _thumbSize;
					lowerThumbSizeHigh = _workingArea.Height;
				}
				else
				{
					Rectangle rect = Rectangle.Round(_lowerThumbPath.GetBounds());
					lowerThumbPosTop = (_workingArea.Height - rect.Height) / 2;
					lowerThumbSizeWidth = rect.Width;
					lowerThumbSizeHigh = rect.Height;
				}

				int upperThumbPosTop;
				int upperThumbPosLeft;
				int upperThumbSizeWidth;
				int upperThumbSizeHigh;
				if (_upperThumbPath == null)
				{
					upperThumbPosTop = _workingArea.Y;
					upperThumbSizeWidth = recalculate ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Width : _thumbSize;
					upperThumbSizeHigh = _workingArea.Height;
				}
				else
				{
					Rectangle rect = Rectangle.Round(_upperThumbPath.GetBounds());
					upperThumbPosTop = (_workingArea.Height - rect.Height) / 2;
					upperThumbSizeWidth = rect.Width;
					upperThumbSizeHigh = rect.Height;
				}

				// Pixels per value unit, the reciprocal of CalculateThumbPosDiffSizeHorizontal:
				// width 220, thumbs of 10 and span 100 give 2.
				double thumbPosDiffSize = (_workingArea.Width - (lowerThumbSizeWidth + upperThumbSizeWidth)) / sliderSize;

				// Not reversed, with Minimum 0, LowerValue 20 and UpperValue 60, the lower edge is
				// 40 and the upper 120 + 10 = 130 past the working area's X. Reversed measures
				// from Maximum and adds the upper thumb's width to the lower thumb instead. The
				// int casts truncate.
				if (!CheckDirectionReversed())
				{
					lowerThumbPosLeft = (int)((_lowerValue - Minimum) * thumbPosDiffSize + _workingArea.X);
					upperThumbPosLeft = (int)((_upperValue - Minimum) * thumbPosDiffSize + lowerThumbSizeWidth + _workingArea.X);
				}
				else
				{
					lowerThumbPosLeft = (int)((sliderSize - (_lowerValue - Minimum)) * thumbPosDiffSize + upperThumbSizeWidth + _workingArea.X);
					upperThumbPosLeft = (int)((sliderSize - (_upperValue - Minimum)) * thumbPosDiffSize + _workingArea.X);
				}

				// The padded rectangles shrink each thumb by the thumb style's Padding on every
				// side.
				if (recalculate == false)
				{
					_lowerThumbRectPreviewWorkingArea = new Rectangle(lowerThumbPosLeft, lowerThumbPosTop, lowerThumbSizeWidth, lowerThumbSizeHigh);
					_upperThumbRectPreviewWorkingArea = new Rectangle(upperThumbPosLeft, upperThumbPosTop, upperThumbSizeWidth, upperThumbSizeHigh);

					_lowerThumbRectPreview = new Rectangle(
						lowerThumbPosLeft + _rangeSliderStyle.ThumbStyle.Padding.Left,
						lowerThumbPosTop + _rangeSliderStyle.ThumbStyle.Padding.Top,
						lowerThumbSizeWidth - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
						lowerThumbSizeHigh - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));

					_upperThumbRectPreview = new Rectangle(
						upperThumbPosLeft + _rangeSliderStyle.ThumbStyle.Padding.Left,
						upperThumbPosTop + _rangeSliderStyle.ThumbStyle.Padding.Top,
						upperThumbSizeWidth - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
						upperThumbSizeHigh - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));
				}
				else
				{
					_lowerThumbRectWorkingArea = new Rectangle(lowerThumbPosLeft, lowerThumbPosTop, lowerThumbSizeWidth, lowerThumbSizeHigh);
					_upperThumbRectWorkingArea = new Rectangle(upperThumbPosLeft, upperThumbPosTop, upperThumbSizeWidth, upperThumbSizeHigh);

					_lowerThumbRect = new Rectangle(
						lowerThumbPosLeft + _rangeSliderStyle.ThumbStyle.Padding.Left,
						lowerThumbPosTop + _rangeSliderStyle.ThumbStyle.Padding.Top,
						lowerThumbSizeWidth - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
						lowerThumbSizeHigh - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));

					_upperThumbRect = new Rectangle(
						upperThumbPosLeft + _rangeSliderStyle.ThumbStyle.Padding.Left,
						upperThumbPosTop + _rangeSliderStyle.ThumbStyle.Padding.Top,
						upperThumbSizeWidth - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
						upperThumbSizeHigh - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));
				}
			}
			else
			{
				int lowerThumbPosTop;
				int lowerThumbPosLeft;
				int lowerThumbSizeWidth;
				int lowerThumbSizeHigh;
				if (_lowerThumbPath == null)
				{
					lowerThumbPosLeft = _workingArea.X;
					lowerThumbSizeWidth = _workingArea.Width;
					lowerThumbSizeHigh = recalculate ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Height : _thumbSize;
				}
				else
				{
					Rectangle rect = Rectangle.Round(_lowerThumbPath.GetBounds());
					lowerThumbPosLeft = (_workingArea.Width - rect.Width) / 2;
					lowerThumbSizeWidth = rect.Width;
					lowerThumbSizeHigh = rect.Height;
				}

				int upperThumbPosTop;
				int upperThumbPosLeft;
				int upperThumbSizeWidth;
				int upperThumbSizeHigh;
				if (_upperThumbPath == null)
				{
					upperThumbPosLeft = _workingArea.X;
					upperThumbSizeWidth = _workingArea.Width;
					upperThumbSizeHigh = recalculate ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Height : _thumbSize;
				}
				else
				{
					Rectangle rect = Rectangle.Round(_upperThumbPath.GetBounds());
					upperThumbPosLeft = (_workingArea.Width - rect.Width) / 2;
					upperThumbSizeWidth = rect.Width;
					upperThumbSizeHigh = rect.Height;
				}

				// Vertical positions run from the top: not reversed, Maximum is at the top, so
				// positions use span - (value - Minimum) and the lower thumb is offset by the
				// upper thumb's height.
				double thumbPosDiffSize = (_workingArea.Height - (lowerThumbSizeHigh + upperThumbSizeHigh)) / sliderSize;

				if (!CheckDirectionReversed())
				{
					lowerThumbPosTop = (int)((sliderSize - (_lowerValue - Minimum)) * thumbPosDiffSize + upperThumbSizeHigh + _workingArea.Y);
					upperThumbPosTop = (int)((sliderSize - (_upperValue - Minimum)) * thumbPosDiffSize + _workingArea.Y);
				}
				else
				{
					lowerThumbPosTop = (int)((_lowerValue - Minimum) * thumbPosDiffSize + _workingArea.Y);
					upperThumbPosTop = (int)((_upperValue - Minimum) * thumbPosDiffSize + lowerThumbSizeHigh + _workingArea.Y);
				}

				if (!recalculate)
				{
					_lowerThumbRectPreviewWorkingArea = new Rectangle(lowerThumbPosLeft, lowerThumbPosTop, lowerThumbSizeWidth, lowerThumbSizeHigh);
					_upperThumbRectPreviewWorkingArea = new Rectangle(upperThumbPosLeft, upperThumbPosTop, upperThumbSizeWidth, upperThumbSizeHigh);

					_lowerThumbRectPreview = new Rectangle(
						lowerThumbPosLeft + _rangeSliderStyle.ThumbStyle.Padding.Left,
						lowerThumbPosTop + _rangeSliderStyle.ThumbStyle.Padding.Top,
						lowerThumbSizeWidth - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
						lowerThumbSizeHigh - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));

					_upperThumbRectPreview = new Rectangle(
						upperThumbPosLeft + _rangeSliderStyle.ThumbStyle.Padding.Left,
						upperThumbPosTop + _rangeSliderStyle.ThumbStyle.Padding.Top,
						upperThumbSizeWidth - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
						upperThumbSizeHigh - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));
				}
				else
				{
					_lowerThumbRectWorkingArea = new Rectangle(lowerThumbPosLeft, lowerThumbPosTop, lowerThumbSizeWidth, lowerThumbSizeHigh);
					_upperThumbRectWorkingArea = new Rectangle(upperThumbPosLeft, upperThumbPosTop, upperThumbSizeWidth, upperThumbSizeHigh);

					_lowerThumbRect = new Rectangle(
						lowerThumbPosLeft + _rangeSliderStyle.ThumbStyle.Padding.Left,
						lowerThumbPosTop + _rangeSliderStyle.ThumbStyle.Padding.Top,
						lowerThumbSizeWidth - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
						lowerThumbSizeHigh - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));

					_upperThumbRect = new Rectangle(
						upperThumbPosLeft + _rangeSliderStyle.ThumbStyle.Padding.Left,
						upperThumbPosTop + _rangeSliderStyle.ThumbStyle.Padding.Top,
						upperThumbSizeWidth - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
						upperThumbSizeHigh - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));
				}
			}
		}

		#region shapes

		/// <summary>
		/// Reads ThumbType through its getter, so outside the Custom style the renderer's thumb
		/// type applies.
		/// </summary>
		private bool IsRounded
		{
			get { return _rangeSliderStyle.ThumbStyle.ThumbType == ThumbType.Rounded; }
		}

		private void CreateThumbsShapes()
		{
			// Generated shapes are built at the origin from the preview rectangles, rounded or
			// rectangular per IsRounded; a custom path is cloned so the caller's path is never
			// transformed.
			if (_lowerThumbPath == null)
			{
				if (IsRounded)
				{
					_lowerThumbWorkingArea = CreateRoundedPath(_lowerThumbRectPreviewWorkingArea);
				}
				else
				{
					_lowerThumbWorkingArea = CreateRectPath(_lowerThumbRectPreviewWorkingArea);
				}
			}
			else
			{
				_lowerThumbWorkingArea = (GraphicsPath)_lowerThumbPath.Clone();
			}

			if (_upperThumbPath == null)
			{
				if (IsRounded)
				{
					_upperThumbWorkingArea = CreateRoundedPath(_upperThumbRectPreviewWorkingArea);
				}
				else
				{
					_upperThumbWorkingArea = CreateRectPath(_upperThumbRectPreviewWorkingArea);
				}
			}
			else
			{
				_upperThumbWorkingArea = (GraphicsPath)_upperThumbPath.Clone();
			}

			// Second layout pass, now sizing the thumbs from the shapes' bounds.
			CalculateThumbsRects(true);

			// GDI+ matrices prepend by default, so Scale applies before Translate: the path
			// shrinks by one pixel in each dimension, then its bounds move onto the working-area
			// rectangle. A generated shape at the origin ends exactly at that rectangle's corner.
			RectangleF rect = _lowerThumbWorkingArea.GetBounds();
			using (Matrix m = new Matrix())
			{
				m.Translate(_lowerThumbRectWorkingArea.Left - rect.Left, _lowerThumbRectWorkingArea.Top - rect.Top);
				m.Scale((rect.Width - 1) / rect.Width, (rect.Height - 1) / rect.Height);
				_lowerThumbWorkingArea.Transform(m);
			}

			rect = _upperThumbWorkingArea.GetBounds();
			using (Matrix m = new Matrix())
			{
				m.Translate(_upperThumbRectWorkingArea.Left - rect.Left, _upperThumbRectWorkingArea.Top - rect.Top);
				m.Scale((rect.Width - 1f) / rect.Width, (rect.Height - 1) / rect.Height);
				_upperThumbWorkingArea.Transform(m);
			}

			// Aliases, not copies: the padding transforms below also change the working-area
			// paths.
			_lowerThumb = _lowerThumbWorkingArea;
			_upperThumb = _upperThumbWorkingArea;

			// Padding.All is -1 for uneven padding, which also enters this branch. Each path is
			// scaled by (size - padding) / size about the origin, then moved so its bounds start
			// at the working-area corner plus the left and top padding; a 29-pixel-wide path with
			// 2 pixels each side becomes 25 wide, starting 2 pixels in.
			if (_rangeSliderStyle.ThumbStyle.Padding.All != 0)
			{
				rect = _lowerThumb.GetBounds();
				using (Matrix m = new Matrix())
				{
					m.Scale((rect.Width - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right)) /
						rect.Width, (rect.Height - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)) / rect.Height);
					_lowerThumb.Transform(m);

					m.Reset();
					rect = _lowerThumb.GetBounds();
					m.Translate(_lowerThumbRectWorkingArea.Left - rect.Left + _rangeSliderStyle.ThumbStyle.Padding.Left,
						_lowerThumbRectWorkingArea.Top - rect.Top + _rangeSliderStyle.ThumbStyle.Padding.Top);
					_lowerThumb.Transform(m);
				}

				rect = _upperThumb.GetBounds();
				using (Matrix m = new Matrix())
				{
					m.Scale((rect.Width - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right)) /
						rect.Width, (rect.Height - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)) / rect.Height);
					_upperThumb.Transform(m);

					m.Reset();
					rect = _upperThumb.GetBounds();
					m.Translate(_upperThumbRectWorkingArea.Left - rect.Left + _rangeSliderStyle.ThumbStyle.Padding.Left,
						_upperThumbRectWorkingArea.Top - rect.Top + _rangeSliderStyle.ThumbStyle.Padding.Top);
					_upperThumb.Transform(m);
				}
			}
		}

		/// <summary>
		/// Builds a thumb outline at the origin; the rect's location is ignored because
		/// CreateThumbsShapes moves the path afterwards. A positive CornerRadius is the arc radius,
		/// with arcSize twice it: radius 3 on 10 by 30 joins four 6-pixel arcs with straight edges.
		/// Zero or a negative radius gives a plain rectangle.
		/// </summary>
		private GraphicsPath CreateRectPath(Rectangle rect)
		{
			GraphicsPath path = new GraphicsPath();

			int diameter = _rangeSliderStyle.ThumbStyle.CornerRadius;

			if (diameter > 0)
			{
				#region calc points

				int x = 0;
				int y = 0;
				int width = rect.Width;
				int height = rect.Height;

				int right = x + width;
				int bottom = y + height;

				int inner_right = right - diameter;
				int inner_bottom = bottom - diameter;

				int left = x + diameter;
				int top = y + diameter;

				int arcSize = diameter * 2;

				int arc_left = right - arcSize;
				int arc_top = bottom - arcSize;

				#endregion calc points

				path.StartFigure();
				path.AddArc(x, y, arcSize, arcSize, 180, 90);							// upper left
				path.AddLine(left, y, inner_right, y);
				path.AddArc(arc_left, y, arcSize, arcSize, 270, 90);					// upper right
				path.AddLine(right, top, right, inner_bottom);
				path.AddArc(arc_left, arc_top, arcSize, arcSize, 0, 90);				// bottom right
				path.AddLine(inner_right, bottom, left, bottom);
				path.AddArc(x, arc_top, arcSize, arcSize, 90, 90);						// bottom left
				path.AddLine(x, inner_bottom, x, top);
				path.CloseFigure();
			}
			else
			{
				Rectangle testRect = new Rectangle(0, 0, rect.Width, rect.Height);
				path.AddRectangle(testRect);
			}

			return path;
		}

		/// <summary>
		/// Circle whose diameter is the rectangle's larger side, so 10 by 30 becomes 30 by 30;
		/// placed at the origin unless useLocation is true, as for focus rings and centre dots.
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

		/// <summary>
		/// Builds the 2-pixel track, centred across the working area, starting at the first thumb's
		/// centre and as long as the working area minus half the combined thumb lengths. The
		/// Rectangle takes X, Y, width and height from barSizeHigh, barPosTop, barPosLeft and
		/// barSizeWidth in that order. Horizontal, unreversed, working area at 0 with 220 by 30 and
		/// thumbs of 10: X 5, Y 14, width 210, height 2.
		/// </summary>
		private void CalculateBarRect()
		{
			int barPosTop;
			int barPosLeft;
			int barSizeWidth;
			int barSizeHigh;

			if (_orientation == Orientation.Horizontal)
			{
				barPosTop = Padding.Top + (_workingArea.Height - _barSize) / 2;
				barPosLeft = _workingArea.Width - (_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width) / 2;
				barSizeWidth = _barSize;

				if (!CheckDirectionReversed())
				{
					barSizeHigh = _lowerThumbRectWorkingArea.Width / 2 + _workingArea.X;
				}
				else
				{
					barSizeHigh = _upperThumbRectWorkingArea.Width / 2 + _workingArea.X;
				}
			}
			else
			{
				// Vertical: X is the working area's horizontal centre less half the thickness, Y
				// starts at the top thumb's centre, width is 2 and height the working-area height
				// minus half the combined thumb heights.
				barSizeHigh = Padding.Left + (_workingArea.Width - _barSize) / 2;
				barPosLeft = _barSize;
				barSizeWidth = _workingArea.Height - (_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height) / 2;

				if (!CheckDirectionReversed())
				{
					barPosTop = _upperThumbRectWorkingArea.Height / 2 + _workingArea.Y;
				}
				else
				{
					barPosTop = _lowerThumbRectWorkingArea.Height / 2 + _workingArea.Y;
				}

			}

			_bar = new Rectangle(barSizeHigh, barPosTop, barPosLeft, barSizeWidth);
		}

		#endregion shapes

		#region draw bar

		private void DrawBar(Graphics g, int angle)
		{
			// Fill from BarStyle, a solid colour or the renderer's brush; skipped when no brush is
			// returned.
			Brush backBrush = _rangeSliderStyle.BarStyle.GetBackColorBrush(_bar, Enabled, angle);

			if (backBrush != null)
			{
				g.FillRectangle(backBrush, _bar);
			}

			// The outline colour switches to DisabledBorderColor while the control is disabled.
			Pen borderPen;
			if (Enabled)
			{
				borderPen = new Pen(_rangeSliderStyle.BarStyle.BorderColor);
			}
			else
			{
				borderPen = new Pen(_rangeSliderStyle.BarStyle.DisabledBorderColor);
			}

			if (borderPen != null)
			{
				g.DrawRectangle(borderPen, _bar);
			}
			if (borderPen != null)
			{
				borderPen.Dispose();
			}

			// A disabled bar shows no selected segment.
			if (!Enabled)
			{
				return;
			}

			#region selectionArea

			// Segment between the thumb centres with the bar's thickness, filled and then outlined
			// in the selected colours.
			Rectangle selection = CalcSelectionArea(useBarSize: true);

			using (SolidBrush selectedBackBrush = new SolidBrush(_rangeSliderStyle.BarStyle.SelectedBackColor))
			{
				g.FillRectangle(selectedBackBrush, selection);
			}

			using (Pen selectedBorderPen = new Pen(_rangeSliderStyle.BarStyle.SelectedBorderColor))
			{
				g.DrawRectangle(selectedBorderPen, selection);
			}

			#endregion selectionArea
		}

		private void DrawSelectedArea(Graphics g)
		{
			// Fills the same span as the bar segment but across the control's full height or
			// width.
			using(var brush = new SolidBrush(Styles.BarStyle.SelectedAreaColor))
			{
				g.FillRectangle(brush, CalcSelectionArea());
			}
		}

		/// <summary>
		/// Span between the thumb centres along the axis; across it, either the bar's extent or the
		/// whole control. Horizontal and unreversed, lower thumb at 40 and upper at 130, both 10
		/// wide: X 45 and width 130 - 50 + 10 = 90, ending at the upper centre 135. Reversed or
		/// vertical, the thumb that comes first on screen starts the span.
		/// </summary>
		private Rectangle CalcSelectionArea(bool useBarSize = false)
		{
			Rectangle r = new Rectangle();

			if (Orientation == Orientation.Horizontal)
			{
				r.Height = useBarSize ? _bar.Height : Height;
				r.Y = useBarSize ? _bar.Y : 0;

				if (!CheckDirectionReversed())
				{
					r.X = _lowerThumbRectWorkingArea.Left + (_lowerThumbRectWorkingArea.Width / 2);
					r.Width = _upperThumbRectWorkingArea.Left - _lowerThumbRectWorkingArea.Right + _upperThumbRectWorkingArea.Width;
					return r;
				}
				else
				{
					r.X = _upperThumbRectWorkingArea.Left + (_upperThumbRectWorkingArea.Width / 2);
					r.Width = _lowerThumbRectWorkingArea.Left - _upperThumbRectWorkingArea.Right + _lowerThumbRectWorkingArea.Width;
					return r;
				}
			}
			else
			{
				r.Width = useBarSize ? _bar.Width : Width;
				r.X = useBarSize ? _bar.X : 0;

				if (!CheckDirectionReversed())
				{
					r.Y = _upperThumbRectWorkingArea.Top + (_upperThumbRectWorkingArea.Height / 2);
					r.Height = _lowerThumbRectWorkingArea.Top - _upperThumbRectWorkingArea.Bottom  + _lowerThumbRectWorkingArea.Height;
					return r;
				}
				else
				{
					r.Y = _lowerThumbRectWorkingArea.Top + (_lowerThumbRectWorkingArea.Height / 2);
					r.Height = _upperThumbRectWorkingArea.Top - _lowerThumbRectWorkingArea.Bottom + _upperThumbRectWorkingArea.Height ;
					return r;
				}
			}
		}

		#endregion draw bar

		#region draw thumbs
		/// <summary>
		/// Centre-dot rectangle for a thumb: with the bounds' larger side as diameter d, the dot is
		/// inset by (d / 2) / 2, plus 2 more when d is odd, and sized 2 * ((d / 2) / 2) less
		/// offset. For d 30 the inset is 7 and the size 14. Both callers pass offset 0.
		/// </summary>
		private Rectangle CreateThumbCenter(GraphicsPath thumb, int offset = 0)
		{
			Rectangle r = Rectangle.Ceiling(thumb.GetBounds());

			int diameter = Math.Max(r.Width, r.Height);
			int radius = diameter / 2;

			int halfRadius = radius / 2;
			int actualRadius = halfRadius + (int)Math.Round(diameter % 2m, 0) * 2;

			return new Rectangle(actualRadius + r.X + offset, actualRadius + r.Y + offset, (halfRadius * 2) - offset, (halfRadius * 2) - offset);
		}

		private void DrawThumbs(Graphics g, int angle)
		{
			// Hover counts only while the other thumb is not pressed, so dragging one thumb over
			// the other does not highlight it.
			Brush lowerBackBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(_lowerThumbRect, _isMouseLowerThumbHot & !_isMouseUpperThumbPressed, _isMouseLowerThumbPressed, Enabled, angle);
			Brush upperBackBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(_upperThumbRect, _isMouseUpperThumbHot & !_isMouseLowerThumbPressed, _isMouseUpperThumbPressed, Enabled, angle);

			Color lowerBorderColor = _rangeSliderStyle.ThumbStyle.BorderColor;
			Color upperBorderColor = _rangeSliderStyle.ThumbStyle.BorderColor;

			Color lowerCenterColor = _rangeSliderStyle.ThumbStyle.ForeColor;
			Color upperCenterColor = _rangeSliderStyle.ThumbStyle.ForeColor;

			// Centre dots are computed for both thumbs, but DrawThumb fills them only for
			// generated rounded thumbs.
			Rectangle upperThumbCenter = CreateThumbCenter(_upperThumb);
			Rectangle lowerThumbCenter = CreateThumbCenter(_lowerThumb);

			if (Enabled)
			{
				// Pressed shrinks the dot by a pixel on each side and hover grows it by one, each
				// with its own border and centre colours; otherwise the normal colours stay.
				if (_isMouseLowerThumbPressed)
				{
					lowerThumbCenter.Inflate(-1, -1);

					lowerBorderColor = _rangeSliderStyle.ThumbStyle.PressedBorderColor;
					lowerCenterColor = _rangeSliderStyle.ThumbStyle.PressedForeColor;
				}
				else if (_isMouseLowerThumbHot & !_isMouseUpperThumbPressed)
				{
					lowerThumbCenter.Inflate(1, 1);

					lowerBorderColor = _rangeSliderStyle.ThumbStyle.HotBorderColor;
					lowerCenterColor = _rangeSliderStyle.ThumbStyle.HotForeColor;
				}

				if (_isMouseUpperThumbPressed)
				{
					upperThumbCenter.Inflate(-1, -1);

					upperBorderColor = _rangeSliderStyle.ThumbStyle.PressedBorderColor;
					upperCenterColor = _rangeSliderStyle.ThumbStyle.PressedForeColor;
				}
				else if (_isMouseUpperThumbHot & !_isMouseLowerThumbPressed)
				{
					upperThumbCenter.Inflate(1, 1);

					upperBorderColor = _rangeSliderStyle.ThumbStyle.HotBorderColor;
					upperCenterColor = _rangeSliderStyle.ThumbStyle.HotForeColor;
				}
			}
			else
			{
				// Disabled: both borders and both centre dots take DisabledBorderColor.
				lowerBorderColor = upperBorderColor = _rangeSliderStyle.ThumbStyle.DisabledBorderColor;
				lowerCenterColor = upperCenterColor = _rangeSliderStyle.ThumbStyle.DisabledBorderColor;
			}

			// Each thumb's centre path, border pen and centre brush are disposed right after it is
			// drawn.
			using (GraphicsPath lowerCenterPath = CreateRoundedPath(lowerThumbCenter, true))
			using (Pen lowerBorderPen = new Pen(lowerBorderColor))
			using (Brush lowerCenterBrush = new SolidBrush(lowerCenterColor))
			{
				DrawThumb(g, lowerBackBrush, lowerBorderPen, lowerCenterBrush, _lowerThumbRectPreview, _lowerThumbRect, _lowerThumb, lowerCenterPath, _lowerThumbPath != null);
			}

			using (GraphicsPath upperCenterPath = CreateRoundedPath(upperThumbCenter, true))
			using (Pen upperBorderPen = new Pen(upperBorderColor))
			using (Brush upperCenterBrush = new SolidBrush(upperCenterColor))
			{
				DrawThumb(g, upperBackBrush, upperBorderPen, upperCenterBrush, _upperThumbRectPreview, _upperThumbRect, _upperThumb, upperCenterPath, _upperThumbPath != null);
			}
		}

		private void DrawThumb(Graphics g, Brush backColorBrush, Pen borderColorPen, Brush centerColorBrush, Rectangle thumbRectPreview, Rectangle thumbRect, GraphicsPath thumb, GraphicsPath thumbCenter, bool isThumbCustomPath)
		{
			// Fills the path, then outlines by kind: a custom path gets only its outline, a
			// generated rounded thumb its outline plus the centre dot, and a rectangular thumb a
			// polygon instead of the path outline.
			if (backColorBrush != null)
			{
				g.FillPath(backColorBrush, thumb);
			}

			if (borderColorPen != null)
			{
				if (isThumbCustomPath)
				{
					g.DrawPath(borderColorPen, thumb);
					return;
				}

				if (IsRounded)
				{
					g.DrawPath(borderColorPen, thumb);
					g.FillPath(centerColorBrush, thumbCenter);
				}
				else
				{
					// Rectangular outline: an eight-point polygon one pixel smaller than the
					// preview rectangle, placed in thumbRect and centred by half of any size
					// difference, with corners cut diagonally by CornerRadius; at radius 0 the
					// repeated points leave a plain rectangle.
					int radius = _rangeSliderStyle.ThumbStyle.CornerRadius;
					int hSpace = thumbRect.Width - thumbRectPreview.Width;
					int vSpace = thumbRect.Height - thumbRectPreview.Height;

					Rectangle r = new Rectangle(thumbRect.X + hSpace / 2, thumbRect.Y + vSpace / 2,
						thumbRectPreview.Width - 1, thumbRectPreview.Height - 1);

					// Sets round joins on the caller's pen, which is disposed right after this
					// call.
					borderColorPen.LineJoin = LineJoin.Round;

					Point[] points = new Point[] {
						new Point(r.Left + radius,r.Top),
						new Point(r.Right - radius,r.Top),
						new Point(r.Right, r.Top + radius),
						new Point(r.Right, r.Bottom - radius),			
						new Point(r.Right - radius, r.Bottom),
						new Point(r.Left + radius, r.Bottom),
						new Point(r.Left, r.Bottom - radius),
						new Point(r.Left, r.Top + radius),
						new Point(r.Left + radius, r.Top)
					};

					g.DrawPolygon(borderColorPen, points);
				}
			}
		}

		#endregion draw thumb

		#endregion draw slider

		#region calculations

		/// <summary>
		/// For horizontal sliders RightToLeft flips the direction once more: == binds tighter than
		/// ^, so the result is IsDirectionReversed XOR RightToLeft.Yes. RightToLeft.Yes with
		/// IsDirectionReversed false gives true, putting Maximum on the left. Vertical sliders
		/// ignore RightToLeft.
		/// </summary>
		internal bool CheckDirectionReversed()
		{
			if (Orientation == Orientation.Horizontal)
				return IsDirectionReversed ^ RightToLeft == RightToLeft.Yes;
			return IsDirectionReversed;
		}

		#endregion calculations

		#region other

		/// <summary>
		/// Set in OnEnter and read in OnGotFocus to choose the first thumb under the Thumb
		/// behaviour.
		/// </summary>
		private bool _focusedWithTab;
		private bool _focusedWithDirectTab;
		/// <summary>
		/// Pixel distance from the grabbed thumb's left or top edge to the press point.
		/// </summary>
		private int _mouseClickThumbOffset;

		/// <summary>
		/// Span UpperValue - LowerValue saved when a span drag starts.
		/// </summary>
		private double _diffBetweenValues;

		/// <summary>
		/// Last pointer position; span drags skip moves that report the same point.
		/// </summary>
		private Point _previousMousePosition;

		/// <summary>
		/// Moves toward the right or top of the screen by amount, acting on _focusedPart. With the
		/// whole control focused only Range acts: unreversed it pushes UpperValue up and LowerValue
		/// follows, reversed it pulls LowerValue down and UpperValue follows. A focused thumb moves
		/// alone, adding amount when unreversed and subtracting when reversed, and clamping stops
		/// it at the other thumb or an end.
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
					ChangeLowerValueByAmount(-(amount));
				}
			}
			else if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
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

		/// <summary>
		/// Mirror of IncreaseValue toward the left or bottom: unreversed Range moves both values
		/// down starting with LowerValue, reversed it moves both up starting with UpperValue.
		/// </summary>
		private void DecreaseValue(double amount)
		{
			if (_focusedPart == RangeSliderFocusedPart.Control && _scrollBehavior == RangeSliderScrollBehavior.Range)
			{
				if (!CheckDirectionReversed())
				{
					ChangeLowerValueByAmount(-(amount));
				}
				else
				{
					ChangeUpperValueByAmount(amount);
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

		#endregion other

		#endregion private functions

		#region integration

		#region supplot

		///<summary>
		/// Gets the root path to the C1RangeSlider theme.
		///</summary>
		protected internal virtual string DefaultThemeRootPath
		{
			// Prefix for every theme key ThemeChanged reads.
			get { return "GaldaZo\\C1RangeSlider\\"; }
		}

		bool IThemeAware.UseTheme
		{
			// True only after a theme whose VisualStyle is Custom was applied.
			get { return _useThemes; }
		}
		bool IThemeAware.CanChangeProperty(string property)
		{
			// Accepts any property name.
			return true;
		}

		ThemeProxy IThemeAware.ThemeProxy
		{
			get { return _themeProxy; }
		}

		#endregion supplot
		#region Thumb.Path
		string ITextBoxTheme.RootPath
		{
			get
			{
				return RootPath;
			}
			set
			{
				RootPath = value;
			}
		}
		internal string RootPath
		{
			get
			{
				// Null falls back to DefaultThemeRootPath, which derived classes can override,
				// while an explicitly set path takes precedence.
				return this._rootPath ?? DefaultThemeRootPath;
			}
			set
			{
				_rootPath = value;
			}
		}

		#endregion Thumb.Path
		#region ThemeChanged
		/// <summary>
		/// Applies a theme object. Null turns themes off and attaches an Office2010Blue renderer
		/// without changing VisualStyle; a theme naming a style only sets VisualStyle; a Custom
		/// theme copies each key it defines into Styles and then installs a renderer built from the
		/// loaded theme.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			ControlTheme current;
			// Fills _themeProxy and the current-theme object that later builds the themed
			// renderer.
			ControlTheme.Load(theme, RootPath, out this._themeProxy, out current);

			if (theme == null)
			{
				this._useThemes = false;
				_visualStyleRenderer = (IRangeSliderTheme)StyleBase.GetRenderer(GetType(), VisualStyle.Office2010Blue, null);
				_visualStyleRenderer.AttachToControl(this);
			}
			else
			{
				// A theme without a VisualStyle key is treated as Custom.
				VisualStyle newVisualStyle = _themeProxy.GetEnum<VisualStyle>(RootPath + "VisualStyle", VisualStyle.Custom);
				if (newVisualStyle == VisualStyle.Custom)
				{
					// Passing through Office2010Blue gives the VisualStyle setter two real
					// changes, since it ignores an unchanged value: the first swaps in that
					// renderer, the second runs the Custom branch that applies it, even if
					// VisualStyle was already Custom.
					this.VisualStyle = VisualStyle.Office2010Blue;
					this.VisualStyle = VisualStyle.Custom;

					// Each key is copied only when the theme defines it; missing keys leave the
					// current style value as it was.
					if (_themeProxy.HasValue(RootPath + "ShowFocusBorder"))
						Styles.ShowFocusBorder = _themeProxy.GetBool(RootPath + "ShowFocusBorder");
					if (_themeProxy.HasValue(RootPath + "FocusBorderColor"))
						Styles.FocusBorderColor = _themeProxy.GetColor(RootPath + "FocusBorderColor");

					if (_themeProxy.HasValue(RootPath + "Corners"))
						Styles.ThumbStyle.CornerRadius = _themeProxy.GetInt(RootPath + "Corners");

					if (_themeProxy.HasValue(RootPath + "Bar\\SelectedAreaColor"))
						Styles.BarStyle.SelectedAreaColor = _themeProxy.GetColor(RootPath + "Bar\\SelectedAreaColor");

					if (_themeProxy.HasValue(RootPath + "Bar\\Default\\Border\\Color"))
						Styles.BarStyle.BorderColor = _themeProxy.GetColor(RootPath + "Bar\\Default\\Border\\Color");
					// The Hot bar keys feed the Selected colours, which paint the segment between
					// the thumbs.
					if (_themeProxy.HasValue(RootPath + "Bar\\Hot\\Border\\Color"))
						Styles.BarStyle.SelectedBorderColor = _themeProxy.GetColor(RootPath + "Bar\\Hot\\Border\\Color");
					if (_themeProxy.HasValue(RootPath + "Bar\\Disabled\\Border\\Color"))
						Styles.BarStyle.DisabledBorderColor = _themeProxy.GetColor(RootPath + "Bar\\Disabled\\Border\\Color");

					// Backgrounds go through GetBackColor, which yields Empty for a background
					// that is not a plain ThemeBackColor; an Empty value makes the getter fall
					// back to the renderer.
					if (_themeProxy.HasValue(RootPath + "Bar\\Default\\Background"))
						Styles.BarStyle.BackColor = GetBackColor(_themeProxy, RootPath + "Bar\\Default\\Background");
					if (_themeProxy.HasValue(RootPath + "Bar\\Hot\\Background"))
						Styles.BarStyle.SelectedBackColor = GetBackColor(_themeProxy, RootPath + "Bar\\Hot\\Background");
					if (_themeProxy.HasValue(RootPath + "Bar\\Disabled\\Background"))
						Styles.BarStyle.DisabledBackColor = GetBackColor(_themeProxy, RootPath + "Bar\\Disabled\\Background");

					if (_themeProxy.HasValue(RootPath + "Thumb\\ThumbType"))
						Styles.ThumbStyle.ThumbType = _themeProxy.GetEnum<ThumbType>(RootPath + "Thumb\\ThumbType", ThumbType.Rectangle);

					if (_themeProxy.HasValue(RootPath + "Thumb\\Default\\Border\\Color"))
						Styles.ThumbStyle.BorderColor = _themeProxy.GetColor(RootPath + "Thumb\\Default\\Border\\Color");
					if (_themeProxy.HasValue(RootPath + "Thumb\\Hot\\Border\\Color"))
						Styles.ThumbStyle.HotBorderColor = _themeProxy.GetColor(RootPath + "Thumb\\Hot\\Border\\Color");
					// HotPressed keys feed the Pressed properties.
					if (_themeProxy.HasValue(RootPath + "Thumb\\HotPressed\\Border\\Color"))
						Styles.ThumbStyle.PressedBorderColor = _themeProxy.GetColor(RootPath + "Thumb\\HotPressed\\Border\\Color");
					if (_themeProxy.HasValue(RootPath + "Thumb\\Disabled\\Border\\Color"))
						Styles.ThumbStyle.DisabledBorderColor = _themeProxy.GetColor(RootPath + "Thumb\\Disabled\\Border\\Color");

					if (_themeProxy.HasValue(RootPath + "Thumb\\Default\\ForeColor"))
						Styles.ThumbStyle.ForeColor = _themeProxy.GetColor(RootPath + "Thumb\\Default\\ForeColor");
					if (_themeProxy.HasValue(RootPath + "Thumb\\Hot\\ForeColor"))
						Styles.ThumbStyle.HotForeColor = _themeProxy.GetColor(RootPath + "Thumb\\Hot\\ForeColor");
					if (_themeProxy.HasValue(RootPath + "Thumb\\HotPressed\\ForeColor"))
						Styles.ThumbStyle.PressedForeColor = _themeProxy.GetColor(RootPath + "Thumb\\HotPressed\\ForeColor");
					if (_themeProxy.HasValue(RootPath + "Thumb\\Disabled\\ForeColor"))
						Styles.ThumbStyle.DisabledForeColor = _themeProxy.GetColor(RootPath + "Thumb\\Disabled\\ForeColor");

					if (_themeProxy.HasValue(RootPath + "Thumb\\Default\\Background"))
						Styles.ThumbStyle.BackColor = GetBackColor(_themeProxy, RootPath + "Thumb\\Default\\Background");
					if (_themeProxy.HasValue(RootPath + "Thumb\\Hot\\Background"))
						Styles.ThumbStyle.HotBackColor = GetBackColor(_themeProxy, RootPath + "Thumb\\Hot\\Background");
					if (_themeProxy.HasValue(RootPath + "Thumb\\HotPressed\\Background"))
						Styles.ThumbStyle.PressedBackColor = GetBackColor(_themeProxy, RootPath + "Thumb\\HotPressed\\Background");
					if (_themeProxy.HasValue(RootPath + "Thumb\\Disabled\\Background"))
						Styles.ThumbStyle.DisabledBackColor = GetBackColor(_themeProxy, RootPath + "Thumb\\Disabled\\Background");

					if (_themeProxy.HasValue(RootPath + "Thumb\\Padding"))
						Styles.ThumbStyle.Padding = _themeProxy.GetThickness(RootPath + "Thumb\\Padding");

					// Themes are marked active only after the values are copied; then a renderer
					// built from the loaded theme is attached, and OnThemeChanged runs only on
					// this path.
					this._useThemes = true;

					this._visualStyleRenderer = (IRangeSliderTheme)StyleBase.GetRenderer(GetType(), VisualStyle.Office2010Blue, current);
					_visualStyleRenderer.AttachToControl(this);

					OnThemeChanged(_themeProxy);
				}
				else
				{
					// A named style turns themes off and goes through the VisualStyle setter,
					// which swaps renderers.
					this._useThemes = false;
					this.VisualStyle = newVisualStyle;
				}
			}
			this.Invalidate();
		}

		private Color GetBackColor(ThemeProxy proxy, string path)
		{
			// Only a ThemeBackColor background yields a colour; any other background or a missing
			// one gives Color.Empty.
			var colors = BackgroundPainter.GetBackground(proxy, path, null) as ThemeBackColor;
			if (colors != null)
			{
				return colors.BackColor;
			}
			return Color.Empty;
		}
		/// <summary>
		/// Empty hook for derived controls, called after a Custom theme has been applied.
		/// </summary>
		internal virtual void OnThemeChanged(ThemeProxy themeProxy)
		{
		}

		#endregion ThemeChanged

		#endregion integration

		/// <summary>
		/// Target of keyboard and wheel input: Control is the whole control and acts only under the
		/// Range behaviour, the other two are the individual thumbs.
		/// </summary>
		private enum RangeSliderFocusedPart
		{
			Control,
			LowerThumb,
			UpperThumb
		}

		#endregion pvt
	}
}
