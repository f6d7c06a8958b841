/*
 * Provides a scrollbar, drawn inside a chart control, that pans and zooms one chart axis. Value
 * (0..1) places a window whose width is the fraction Scale of the full Min..Max range, and
 * UpdateAxis writes that window into the axis. AutoPosition lays out the button and track
 * rectangles, Draw paints them and recomputes the thumb, and GetPosition hit-tests points against
 * them. Mouse, key and click handlers, hooked on the parent control by UpdateHandlers, turn input
 * into value changes. Most of these changes pass through FireAxisScrollEvent, so AxisScroll
 * listeners and the chart can see or override them. AdjustLimits runs the mapping backwards, and
 * the nested scale-menu types feed the scale button's popup.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.Util.Localization;
using System.Drawing.Design;
using C1.Win.XpThemes;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Scrollbar bound to one ChartAxis and hosted by a DorviRo parent; it reports its part
    /// rectangles through IRectangleMapProvider.
    /// </summary>
    [TypeConverter(typeof(dorviRoTypeConverter))] 
	public class AxisScrollBar : IRectangleMapProvider
    {
		#region ** fields

		/// <summary>
		/// Thickness in pixels of the bar and side length of each square button; the Size setter
		/// keeps it within 5..100.
		/// </summary>
		private int _sz = 15;
		private DorviRo _parent;
		/// <summary>
		/// True for a bar that runs vertically; it flips the layout, the hit-test meaning and the
		/// drag direction.
		/// </summary>
		internal bool _isVertical;
		private ScrollBarAppearanceEnum _view;
		private	System.Windows.Forms.ButtonState _bsNormal;
		/// <summary>
		/// Whole bar area last passed to AutoPosition; button and track rectangles are carved out
		/// of it.
		/// </summary>
		private Rectangle _rc = Rectangle.Empty;
		private Rectangle _rcBtnUp = Rectangle.Empty;
		private Rectangle _rcBtnDown = Rectangle.Empty;
		/// <summary>
		/// Track between the buttons; the thumb moves inside it.
		/// </summary>
		private Rectangle _rcSpace = Rectangle.Empty;
		/// <summary>
		/// Thumb rectangle, recomputed on every Draw, so hit-testing uses the geometry from the
		/// last paint.
		/// </summary>
		private Rectangle _rcScroller = Rectangle.Empty;
		private Rectangle _rcBtnScale = Rectangle.Empty;
		/// <summary>
		/// Pointer position at the last thumb press or drag step; Point.Empty means no thumb drag
		/// is in progress.
		/// </summary>
		private Point _mp = Point.Empty;
		private StringAlignment _align = StringAlignment.Center;
		private AxisScrollBarButtonFlags _btns = AxisScrollBarButtonFlags.ScaleAndScrollButtons;
		private System.Windows.Forms.ButtonState _bsPushed = System.Windows.Forms.ButtonState.Pushed;
		private System.Windows.Forms.ButtonState _bsOver = System.Windows.Forms.ButtonState.Checked;
		/// <summary>
		/// Relative scroll position, kept within 0..1 by the Value setter.
		/// </summary>
		private double _curPosition;
		private ContextMenu _custScaleMenu;
		private ScaleMenuItemCollection _scaleMenuItems;
		private ChartAxis _ax;
		/// <summary>
		/// Full axis range that the scrollbar window moves across; both start at 0, and equal
		/// values mean "not yet taken from the axis".
		/// </summary>
		private double _min, _max;
		/// <summary>
		/// Fraction of the full range that the visible window covers, within (0.001..1]; 1 means
		/// the whole range is shown.
		/// </summary>
		private double _scale = 1;
		/// <summary>
		/// Position change for one arrow-button step or arrow key, in Value units.
		/// </summary>
		private double _step = 0.1;
		private bool _bVisible;
		private bool _xp;
		private bool _anchored;
		private ScrollKeyFlags _keys;
		/// <summary>
		/// Smallest thumb length in pixels; Draw enlarges tiny thumbs to this.
		/// </summary>
		private const int MinThumbSize = 10;
		internal Timer _timer;
		/// <summary>
		/// Part under the left button at the last press; the repeat timer keeps stepping only while
		/// the pointer stays over this same part.
		/// </summary>
		private AxisScrollBarPosition _mb_pressed;
		
		#endregion

		internal AxisScrollBar()
		{
		}

		/// <summary>
		/// Hides the bar and unhooks its parent event handlers; a bar that is already hidden is
		/// left alone.
		/// </summary>
		internal void Detach()
		{
			if (_bVisible)
			{
				_bVisible = false;
				UpdateHandlers();
			}
		}

		#region IRectangleMapProvider

		/// <summary>
		/// Four indexed rectangles 0..3 (down button, up button, and the two track pieces beside
		/// the thumb); index -1 also returns the whole bar.
		/// </summary>
		int IRectangleMapProvider.RectCount
		{
			get { return 4; }
		}

		Rectangle IRectangleMapProvider.GetRect(int i)
		{
			switch (i)
			{
				case -1:
					return _rc;
				case 0:
					return _rcBtnDown;
				case 1:
					return _rcBtnUp;
				case 2:
					// Index 2 is the track piece below the thumb for a vertical bar, or left of it
					// for a horizontal one; it is empty until both track and thumb exist.
					if (!_rcSpace.IsEmpty && !_rcScroller.IsEmpty)
					{
						if (_isVertical)
						{
							return new Rectangle(_rcScroller.Left, _rcScroller.Bottom, _rcScroller.Width, _rcSpace.Bottom - _rcScroller.Bottom);
						}
						return new Rectangle(_rcSpace.Left, _rcScroller.Y, _rcScroller.Left - _rcSpace.Left, _rcScroller.Height);
					}
					break;
				// Index 3 is the opposite track piece: above the thumb when vertical, right of it
				// when horizontal.
				case 3:
					if (!_rcSpace.IsEmpty && !_rcScroller.IsEmpty)
					{
						if (_isVertical)
						{
							return new Rectangle(_rcScroller.Left, _rcSpace.Top, _rcScroller.Width, _rcScroller.Top - _rcSpace.Top);
						}
						return new Rectangle(_rcScroller.Right, _rcScroller.Y, _rcSpace.Right - _rcScroller.Right, _rcScroller.Height);
					}
					break;
			}
			return Rectangle.Empty;
		}

		#endregion

		#region scrolling

		/// <summary>
		/// Swaps Up/Down and ScrollerUp/ScrollerDown on a reversed axis. ChangeValue also flips the
		/// sign on a reversed axis, so the two swaps cancel: Scroll(SmallIncrement) always raises
		/// Value, although the reported event type is the swapped one.
		/// </summary>
		private AxisScrollBarPosition withReverse(AxisScrollBarPosition pos)
		{
			if (_ax.Reversed)
			{
				switch (pos)
				{
					case AxisScrollBarPosition.Down:
						return AxisScrollBarPosition.Up;
					case AxisScrollBarPosition.Up:
						return AxisScrollBarPosition.Down;
					case AxisScrollBarPosition.ScrollerDown:
						return AxisScrollBarPosition.ScrollerUp;
					case AxisScrollBarPosition.ScrollerUp:
						return AxisScrollBarPosition.ScrollerDown;
				}
			}
			return pos;
		}

		/// <summary>
		/// Scrolls the scrollbar as specified by the scroll event type.
		/// </summary>
		public void Scroll(ScrollEventType type)
		{
			switch (type)
			{
				case ScrollEventType.SmallDecrement:
					ChangeValue(withReverse(AxisScrollBarPosition.Down));
					break;
				case ScrollEventType.SmallIncrement:
					ChangeValue(withReverse(AxisScrollBarPosition.Up));
					break;
				case ScrollEventType.LargeDecrement:
					ChangeValue(withReverse(AxisScrollBarPosition.ScrollerDown), true);
					break;
				case ScrollEventType.LargeIncrement:
					ChangeValue(withReverse(AxisScrollBarPosition.ScrollerUp), true);
					break;
				case ScrollEventType.First:
					// Adding -Value drives the new value to exactly 0; Last below adds 1 - Value
					// to reach exactly 1.
					this.Value = FireAxisScrollEvent(-this.Value, AxisScrollBarPosition.Min, true);
					break;
				case ScrollEventType.Last:
					this.Value = FireAxisScrollEvent(1 - this.Value, AxisScrollBarPosition.Max, true);
					break;
			}
		}

		/// <summary>
		/// Occurs when the scrollbar position is changed.
		/// </summary>
		public event AxisScrollEventHandler AxisScroll;

		/// <summary>
		/// Computes the clamped new value and, when an AxisScroll listener or the chart wants the
		/// event, raises it with old and new values. Handlers may change NewValue, except for
		/// ThumbPosition, and the result is clamped again. With no listeners, a zero add, or a
		/// clamped result equal to the old value, it returns oldValue + valueAdd unclamped and
		/// relies on the Value setter to clamp it.
		/// </summary>
		private double FireAxisScrollEvent(double valueAdd, AxisScrollBarPosition asbp, bool fromScroll)
		{
			double oldValue = this.Value;
			if (AxisScroll != null || (_ax != null && _ax._chart != null && _ax._chart.HasAxisScroll))
			{
				if (double.IsNaN(valueAdd) || valueAdd != 0)
				{
					double newValue = oldValue + (double.IsNaN(valueAdd) ? 0 : valueAdd);
					if (newValue > 1) newValue = 1;
					if (newValue < 0) newValue = 0;
					if (oldValue != newValue)
					{
						// EndScroll doubles as "no mapping"; positions without a matching event
						// type, such as Scale, raise nothing.
						ScrollEventType type = ScrollEventType.EndScroll;
						switch (asbp)
						{
							case AxisScrollBarPosition.None:
								type = ScrollEventType.ThumbPosition;
								break;
							case AxisScrollBarPosition.Down:
								type = ScrollEventType.SmallDecrement;
								break;
							case AxisScrollBarPosition.Up:
								type = ScrollEventType.SmallIncrement;
								break;
							case AxisScrollBarPosition.ScrollerDown:
								type = ScrollEventType.LargeDecrement;
								break;
							case AxisScrollBarPosition.ScrollerUp:
								type = ScrollEventType.LargeIncrement;
								break;
							case AxisScrollBarPosition.Scroller:
								type = ScrollEventType.ThumbTrack;
								break;
							case AxisScrollBarPosition.Max:
								type = ScrollEventType.Last;
								break;
							case AxisScrollBarPosition.Min:
								type = ScrollEventType.First;
								break;
						}
						if (type != ScrollEventType.EndScroll)
						{
							ScrollOrientation orientation = _isVertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll;
							AxisScrollEventArgs e = new AxisScrollEventArgs(_ax._axisId, type, oldValue, newValue, orientation);
							if (AxisScroll != null)
							{
								AxisScroll(this, e);
							}
							if (_ax != null && _ax._chart != null && _ax._chart.HasAxisScroll)
							{
								_ax._chart.OnAxisScroll(e);
							}
							if (type != ScrollEventType.ThumbPosition)
							{
								newValue = e.NewValue;
							}
							if (newValue > 1) newValue = 1;
							if (newValue < 0) newValue = 0;
							return newValue;
						}
					}
				}
			}
			// Reached when no event is raised; the sum can lie outside 0..1, and the caller's
			// Value setter clamps it.
			return oldValue + valueAdd;
		}

		#endregion

        #region private

        /// <summary>
        /// Changing the parent re-hooks input handlers on the new control and re-evaluates whether
        /// XP theming can be used.
        /// </summary>
        internal DorviRo Parent
		{
			get{return _parent;}
			set
			{
				if (value != _parent)
				{
					_parent = value;
					UpdateHandlers();
					CheckXp();
				}
			}
		}

		internal ChartAxis Axis
		{
			get{return _ax;}
			// The scrollbar range is taken from the axis only while Min equals Max (for example
			// both still 0), so a range set earlier survives rebinding.
			set
			{
				_ax = value;
				if (_ax != null)
				{
					if (_min == _max)
					{
						_min = _ax.Min;
						_max = _ax.Max;
					}
				}
			}
		}
		/// <summary>
		/// Auto-repeat timer, created on first use with a 200 ms interval, that keeps a held button
		/// scrolling.
		/// </summary>
		internal Timer Timer
		{
			get
			{
				if (_timer == null)
				{
					_timer = new Timer();
					_timer.Interval = 200;
					_timer.Tick += new EventHandler(OnTimerTick);
				}
				return _timer;
			}
		}

		/// <summary>
		/// Steps again only while the left button is still down and the pointer still hits the part
		/// first pressed; otherwise it stops the timer.
		/// </summary>
		void OnTimerTick(object sender, EventArgs e)
		{
			if (Control.MouseButtons == MouseButtons.Left && _mb_pressed != AxisScrollBarPosition.None)
			{
				Point p = Control.MousePosition;
				p = this.Parent.PointToClient(p);
				AxisScrollBarPosition pt = this.GetPosition(p.X, p.Y);
				if (pt == _mb_pressed)
				{
					ChangeValue(pt);
					return;
				}
			}
			Timer.Stop();
		}

		private bool ChangeValue(AxisScrollBarPosition mp)
		{
			return ChangeValue(mp, false);
		}
		/// <summary>
		/// Turns a pressed part into a Value change. Arrow buttons move by Step; track clicks move
		/// by one page, the window width expressed in Value units: Scale/(1-Scale). Example: Scale
		/// 0.2 gives 0.25, because Value's 0..1 spans only 0.8 of the range. Other parts return
		/// false so the caller starts no auto-repeat.
		/// </summary>
		private bool ChangeValue(AxisScrollBarPosition mp, bool fromScroll)
		{
			double valueAdd = 0;
			switch (mp)
			{
				case AxisScrollBarPosition.Down:
					valueAdd = (_ax.Reversed) ? _step : -_step;
					break;
				case AxisScrollBarPosition.Up:
					valueAdd = (_ax.Reversed) ? -_step : _step;
					break;
				case AxisScrollBarPosition.ScrollerUp:
				case AxisScrollBarPosition.ScrollerDown:
					double sc = _scale * ((1 / (1 - _scale)) * 1);
					// On a vertical bar, ScrollerDown is a click above the thumb, which must raise
					// the value; calls from Scroll already carry the logical direction, so they
					// skip this flip.
					if (_isVertical && !fromScroll) sc = -sc;
					if (mp == AxisScrollBarPosition.ScrollerDown)
					{
						valueAdd = (_ax.Reversed) ? sc : -sc;
					}
					else
					{
						valueAdd = (_ax.Reversed) ? -sc : sc;
					}
					break;
				default:
					return false;
			}
			this.Value = FireAxisScrollEvent(valueAdd, mp, fromScroll);
			return true;
		}

        #endregion

        #region public properties

        /// <summary>
		/// Get or set is anchored 
		/// </summary>
		[DefaultValue(false)]
		[XmlAttribute]
		[C1Description("Gets or sets whether the scrollbar position remains fixed on the PlotArea boundary.")]
		public bool Anchored
		{
			get{return _anchored;}
			set
			{
				if (_anchored != value)
				{
					_anchored = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Get or set buttons 
		/// </summary>
		[DefaultValue(AxisScrollBarButtonFlags.ScaleAndScrollButtons)]
		[XmlAttribute]
		[C1Description("Gets or sets buttons of the scroll bar.")]
		public AxisScrollBarButtonFlags Buttons
		{
			get{return _btns;}
			set
			{
				if (_btns != value)
				{
					_btns = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Scrollbar width/height
		/// </summary>
		[DefaultValue(15)]
		[XmlAttribute]
		[C1Description("Gets or sets the size of the scroll bar.")]
		public int Size
		{
			get{return _sz;}
			set
			{
				if (_sz != value)
				{
					// Sizes outside 5..100 are ignored; an accepted size re-lays out the current
					// bar area at once.
					if (value >= 5 && value <= 100)
					{
						_sz = value;
						this.AutoPosition(_rc);
						this.NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Get or set an appearance.
		/// </summary>
		[DefaultValue(ScrollBarAppearanceEnum.Normal)]
		[XmlAttribute]
		[C1Description("Gets or sets the appearance of the scroll bar.")]
		public ScrollBarAppearanceEnum Appearance
		{
			get{return _view;}
			set
			{
				if (value != _view)
				{
					_view = value;
					// Flat appearance adds the Flat flag to all three button states; any other
					// appearance removes it.
					if (_isFlat)
					{
						_bsNormal |= ButtonState.Flat;
						_bsPushed |= ButtonState.Flat;
						_bsOver |= ButtonState.Flat;
					}
					else
					{
						_bsNormal &= ~ButtonState.Flat;
						_bsPushed &= ~ButtonState.Flat;
						_bsOver &= ~ButtonState.Flat;
					}
					CheckXp();
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// XP theming needs the XP appearance, a parent with an XP theme, and theme support on the
		/// system.
		/// </summary>
		private void CheckXp()
		{
			if (_view == ScrollBarAppearanceEnum.XP && _parent != null && _parent.XpTheme != null && C1XpTheme.Available)
			{
				_xp = true;
			}
			else
			{
				_xp = false;
			}
		}

		/// <summary>
		/// Get or set current value
		/// </summary>
		[DefaultValue(0.0)]
		[XmlAttribute]
		[C1Description("Gets or sets a value that represents the current relative position of the scroll box on the scroll bar.")]
		public double Value
		{
			get{return _curPosition;}
			set
			{
				if (value != _curPosition)
				{
					// Clamped to 0..1 after the change test, and every accepted change pushes the
					// new window into the axis.
					_curPosition = value;
					if (_curPosition < 0) _curPosition = 0;
					else if (_curPosition > 1) _curPosition = 1;
					UpdateAxis();
				}
			}
		}

		/// <summary>
		/// Get or set a scroller scale
		/// </summary>
		[DefaultValue(1.0)]
		[XmlAttribute]
		[C1Description("Gets or sets the scale of the scroll bar.")]
		public double Scale
		{
			get{return _scale;}
			set
			{
				if (_scale != value)
				{
					_scale = value;
					// Clamped to (0.001..1]; the lower bound keeps the window non-empty.
					if (_scale > 1) _scale = 1;
					if (_scale <= 0) _scale = 0.001;
					UpdateAxis();
				}
			}
		}

		/// <summary>
		/// Get or set a scroll step
		/// </summary>
		[DefaultValue(0.1)]
		[XmlAttribute]
		[C1Description("Gets or sets the step of the scroll bar position changing.")]
		public double Step
		{
			get{return _step;}
			set
			{
				if (_step != value)
				{
					_step = value;
				}
			}
		}

		/// <summary>
		/// Get or set a minimal axis value
		/// </summary>
		[XmlAttribute]
		[C1Description("Gets or sets the minimum value of the scroll bar position.")]
		[DefaultValue(0.0)]
		public double Min
		{
			get{return _min;}
			set
			{
				if (_min != value)
				{
					// Setting Min at or above Max moves Max to keep the old span. Example: Min 0,
					// Max 10, set Min 15 gives Max 25; the Max setter mirrors this.
					if (value >= _max)
						_max = value + (_max - _min);
					_min = value;
					UpdateAxis();
				}
			}
		}

		/// <summary>
		/// Get or set a maximal axis value
		/// </summary>
		[XmlAttribute]
		[C1Description("Gets or sets the maximum value of the scroll bar position.")]
		[DefaultValue(0.0)]
		public double Max
		{
			get{return _max;}
			set
			{
				if (_max != value)
				{
					if (value <= _min)
						_min = value - (_max - _min);
					_max = value;
					UpdateAxis();
				}
			}
		}

		private string _menuName = "";

		/// <summary>
		/// Get or set a menu name if Designer is involved.
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ScaleMenuName
		{
			// Reads the name from the designer site of the resolved menu; the setter only stores a
			// non-empty name for later lookup by ScaleMenu.
			get
			{
				if (_custScaleMenu != null && _custScaleMenu.Site != null)
				{
					return _custScaleMenu.Site.Name;
				}
				return "";
			}
			set
			{
				if (value != null && value.Length > 0)
				{
					_menuName = value;
				}
			}		
		}

	    /// <summary>
		/// Get or set a custom menu.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets or sets the custom context menu that will be shown when user clicks on scale button.")]
        [RefreshProperties(RefreshProperties.All)]
		public ContextMenu ScaleMenu
		{
			get
			{
				// Resolves a stored menu name once, on first read: first a field "_name" or "name"
				// on the parent form, then a component of that name in the parent's site
				// container. Any exception during this lookup is ignored, and the name is cleared
				// either way, so the lookup is not retried.
				if (_custScaleMenu == null && _menuName.Length > 0)
				{
					try
					{
						//container is control (in DesignMode).
						Type type = _parent.ParentForm.GetType();
						FieldInfo fi = type.GetField("_" + _menuName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
						if (fi == null)
						{
							fi = type.GetField(_menuName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
						}
						if (fi != null)
						{
							ContextMenu cm = fi.GetValue(_parent.ParentForm) as ContextMenu;
							if (cm != null)
							{
								_custScaleMenu = cm;
							}
						}
						else
						{
							ContextMenu cm = _parent.Site.Container.Components[_menuName] as ContextMenu;
							if (cm != null)
							{
								_custScaleMenu = cm;
							}
						}
					}
					catch
					{
					}
					_menuName = "";
				}
				return _custScaleMenu;
			}
			set
			{
				_custScaleMenu = value;
			}
		}

		/// <summary>
		/// Gets collection of scale menu items.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Gets the collection of scale menu items.")]
		[CollectionElementType(typeof(ScaleMenuItem))]
		public ScaleMenuItemCollection ScaleMenuItems
		{
			get
			{
				// Created on first read; the four default entries are added only when an axis is
				// attached and IsEmptyScales was not set, so an empty list can be kept as empty.
				if (_scaleMenuItems == null)
				{
					_scaleMenuItems = new ScaleMenuItemCollection();
					if (_ax != null && !_isEmptyScales)
					{
						_scaleMenuItems.InitDefault();
					}
				}
				return _scaleMenuItems;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeScaleMenuItems()
		{
			// The items are written out only when they differ from the four built-in defaults.
			return _scaleMenuItems != null && !_scaleMenuItems.IsDefault;
		}

		[DefaultValue(false)]
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool IsEmptyScales
		{
			// The getter reports an existing empty collection; the setter only records the flag
			// that the ScaleMenuItems getter checks when it creates the collection.
			get
			{
				return _scaleMenuItems != null && _scaleMenuItems.Count == 0;
			}
			set
			{
				_isEmptyScales = value;
			}
		}

		private bool _isEmptyScales;

		/// <summary>
		/// Get or set an alignment
		/// </summary>
		[DefaultValue(StringAlignment.Center)]
		[XmlAttribute]
		[C1Description("Gets or sets the alignment of scroll bar relative to the plot area.")]
		public StringAlignment Alignment
		{
			get{return _align;}
			set
			{
				if (_align != value)
				{
					_align = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Get or set is scrollbar visible
		/// </summary>
		[DefaultValue(false)]
		[XmlAttribute]
		[C1Description("Gets or sets the scroll bar visibility.")]
		public bool Visible
		{
			get{return _bVisible;}
			set
			{
				if (_bVisible != value)
				{
					_bVisible = value;
					UpdateHandlers();
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Get or set enabled/disabled keyboard scrolling
		/// </summary>
		[XmlAttribute]
		[DefaultValue(ScrollKeyFlags.None)]
		[C1Description("Gets or sets the keys that scroll bar responds to.")]
		public ScrollKeyFlags ScrollKeys
		{
			get{return _keys;}
			set
			{
				if (_keys != value)
				{
					_keys = value;
				}
			}
		}

		/// <summary>
		/// False when the chart area has no axes, or when this is the Y or Y2 axis and its chart
		/// group is a pie; otherwise the Visible flag, which also requires a Cartesian axis once an
		/// axis is attached.
		/// </summary>
		internal bool IsVisible
		{
			get
			{
				if (_ax != null)
				{
					if (!_ax._chart._chartarea.hasAxes) return false;

					if (_ax._isAxisY && _ax._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
					{
						return false;
					}
					if (_ax._isAxisY2 && _ax._chart.ChartGroups[1].ChartType == Chart2DTypeEnum.Pie)
					{
						return false;
					}
					return _bVisible && _ax._isCartesian;
				}
				return _bVisible;
			}
		}
		internal void UpdateAxis()
		{
			UpdateAxis(true);
		}
		/// <summary>
		/// Maps Value and Scale to the visible window and writes it to the axis. notify chooses
		/// between SetMinMax and SetMinMaxSilent.
		/// </summary>
		internal void UpdateAxis(bool notify)
		{
			if (_ax != null && IsVisible)
			{
				// An unset range (Min equals Max), or a nonpositive bound on a logarithmic axis,
				// is refreshed from the axis before mapping.
				if (_min == _max || (_ax.IsLogarithmic && (_min <= 0 || _max <= 0)))
				{
					_min = _ax.Min;
					_max = _ax.Max;
				}
				
				double min, max;
				if (_ax.IsLogarithmic)
				{
					if ((_max > 0) && (_min > 0))
					{
					// Same mapping in log space. Example: range 1..1000, Scale 1/3, Value 0.5
					// gives a log start of ln1000/3, so the window is 10..100.
					double wid_limit = Math.Log(_max) - Math.Log(_min);

					double full_log_min = Math.Log(_min) + (wid_limit * _curPosition * (1 - _scale));

					min = Math.Exp(full_log_min);
					max = (_curPosition != 1) ? Math.Exp(full_log_min + (wid_limit * _scale)) : _max;
					}
					else
					{
						min = _min;
						max = _max;
					}
				}
				else
				{
					// Window start is Min + width * Value * (1 - Scale) and its length is width *
					// Scale. Example: 0..100, Scale 0.2, Value 0.5 gives 40..60. At Value 1 the
					// top is set to Max itself, which keeps rounding from leaving a gap.
					double wid_limit = _max - _min;
					min = _min + wid_limit * _curPosition * (1 - _scale);
					max = (_curPosition != 1) ? min + wid_limit * _scale : _max;
				}
				if (notify)
				{
					_ax.SetMinMax(min, max);
				}
				else
				{
					_ax.SetMinMaxSilent(min, max);
				}
			}
		}

		/// <summary>
		/// Inverse of UpdateAxis: derives Scale and Value from the axis limits carried by a
		/// transform event. Example: range 0..100 and limits 40..60 give Scale 0.2 and Value
		/// 40/(100*0.8) = 0.5. Scale is set first because the Value formula reads it; each setter
		/// pushes its result to the axis.
		/// </summary>
		internal void AdjustLimits(TransformEventArgs e)
		{
			if (_ax == null)
				return;

			if (_min == _max)
				return;

			double x1 = 0, x2 = 0;
			// Only the X, Y or Y2 axis limits are read; for any other axis both stay 0 and are
			// then clamped to the range.
			if (_ax._isAxisX)
			{
				x1 = e.MinX;
				x2 = e.MaxX;
			}
			else if (_ax._isAxisY)
			{
				x1 = e.MinY;
				x2 = e.MaxY;
			}
			else if (_ax._isAxisY2)
			{
				x1 = e.MinY2;
				x2 = e.MaxY2;
			}

			if (x1 < this.Min) x1 = this.Min;
			if (x2 > this.Max) x2 = this.Max;

			double full = (Max - Min);
			double offset = x1 - Min, width = x2 - x1;
			// A logarithmic axis maps its window in log space, as UpdateAxis does.
			if (_ax.IsLogarithmic && Min > 0 && x2 > 0)
			{
				full = Math.Log(Max) - Math.Log(Min);
				offset = Math.Log(x1) - Math.Log(Min);
				width = Math.Log(x2) - Math.Log(x1);
			}
			this.Scale = width / full;
			// When the window covers the whole range, no position can be computed (the divisor
			// would be zero), so Value is left as it is.
			if (this.Scale < 1)
			{
				// value maps min-max to 0-1
				// x1 = min + (max-min) * value * 1-scale
				// value = offset / (full * (1-scale))
				this.Value = offset / (full * (1 - Scale));
			}
		}

		/// <summary>
		/// Hooks input handlers while visible and removes them when hidden. Removal works because
		/// delegates to the same instance method compare equal; web and design-mode parents get no
		/// handlers.
		/// </summary>
		protected void UpdateHandlers()
		{
			if (_parent != null && !_parent.m_isWeb && !_parent.IsDesign)
			{
				if (_bVisible)
				{
					_parent.MouseDown += new MouseEventHandler(MouseDown);
					_parent.MouseUp += new MouseEventHandler(MouseUp);
					_parent.MouseMove += new MouseEventHandler(MouseMove);
					_parent.Click += new EventHandler(this.Click);
					_parent.KeyDown += new KeyEventHandler(this.KeyDown);
				}
				else
				{
					_parent.MouseDown -= new MouseEventHandler(MouseDown);
					_parent.MouseUp -= new MouseEventHandler(MouseUp);
					_parent.MouseMove -= new MouseEventHandler(MouseMove);
					_parent.Click -= new EventHandler(this.Click);
					_parent.KeyDown -= new KeyEventHandler(this.KeyDown);
				}
			}
		}

		/// <summary>
		/// Marks the parent dirty and schedules a repaint; without a parent nothing happens.
		/// </summary>
		internal void NotifyChanges()
		{
			if (_parent != null)
			{
				_parent.Dirty = true;
				_parent.Invalidate();
			}
		}

		private ContextMenu _defScaleMenu;
			
		/// <summary>
		/// Returns the custom menu if one is set or can be resolved. Otherwise it rebuilds the
		/// default menu from ScaleMenuItems on each access, so its item order always matches the
		/// collection that OnMenuItemClick indexes into.
		/// </summary>
		ContextMenu InternalScaleMenu
		{
			get
			{
				if (this.ScaleMenu != null)
				{
					return _custScaleMenu;
				}
				if (_defScaleMenu == null)
				{
					_defScaleMenu = new ContextMenu();
				}
				_defScaleMenu.MenuItems.Clear();
				foreach (ScaleMenuItem mi in this.ScaleMenuItems)
				{
					MenuItem item = _defScaleMenu.MenuItems.Add(mi.Text, new EventHandler(this.OnMenuItemClick));
					// An entry whose Scale and Value are both outside their valid ranges would
					// change nothing, so it is shown disabled.
					if (mi.Scale <= 0 || mi.Scale > 1)
					{
						if (mi.Value < 0 || mi.Value > 1)
						{
							item.Enabled = false;
						}
					}
				}
				return _defScaleMenu;
			}
		}

		#endregion

		#region ** draw

		private bool _isFlat
		{
			get
			{
				return _view == ScrollBarAppearanceEnum.Flat;
			}
		}
		private void DrawDownBtn(Graphics g, AxisScrollBarPosition mp, MouseButtons mb)
		{
			DrawBtn(g, ButtonID.Down, mp, mb);
		}

		private void DrawUpBtn(Graphics g, AxisScrollBarPosition mp, MouseButtons mb)
		{
			DrawBtn(g, ButtonID.Up, mp, mb);
		}

		private void DrawScaleBtn(Graphics g, AxisScrollBarPosition mp, MouseButtons mb)
		{
			DrawBtn(g, ButtonID.Scale, mp, mb);
		}

		private void DrawThumbBtn(Graphics g, AxisScrollBarPosition mp, MouseButtons mb)
		{
			DrawBtn(g, ButtonID.Thumb, mp, mb);
		}

		/// <summary>
		/// Compared and cast directly against AxisScrollBarPosition by numeric value, so these
		/// members must line up with that enum's first members.
		/// </summary>
		enum ButtonID
		{
			None,
			Up,
			Down,
			Scale,
			Thumb
		}

		/// <summary>
		/// Draws one part in its normal, hover or pressed state. XP theming is used when available;
		/// otherwise ControlPaint draws it. Parts with an empty rectangle are skipped.
		/// </summary>
		private void DrawBtn(Graphics g, ButtonID id, AxisScrollBarPosition mp, MouseButtons mb)
		{
			// check visible
			Rectangle rc = Rectangle.Empty;
			ScrollButton sb = ScrollButton.Down;
			switch(id)
			{
				case ButtonID.Down:
					rc = _rcBtnDown;
					sb = _isVertical ? ScrollButton.Down : ScrollButton.Left;
					break;
				case ButtonID.Up:
					rc = _rcBtnUp;
					sb = _isVertical ? ScrollButton.Up : ScrollButton.Right;
					break;
				case ButtonID.Scale:
					rc = _rcBtnScale;
					sb = _isVertical ? ScrollButton.Right : ScrollButton.Down;
					break;
				case ButtonID.Thumb:
					rc = _rcScroller;
					break;
			}
			if (rc.Width == 0 || rc.Height == 0)
				return;
			
			ButtonState bs = _bsNormal;
			if (mp == (AxisScrollBarPosition)id)
			{
				// Hover state is shown only for a flat bar; the thumb keeps its hover look even
				// while a button is held.
				if ((mb == MouseButtons.None || id == ButtonID.Thumb) && this._isFlat)
				{
					bs = _bsOver;
				}
				else if (mb == MouseButtons.Left)
				{
					bs = _bsPushed;
				}
			}
			// With XP theming, hovering with no button down also counts as hover; the button state
			// is then mapped to a theme state.
			if (_xp)
			{
				if (mp == (AxisScrollBarPosition)id && mb == MouseButtons.None)
				{
					bs = _bsOver;
				}
				
				ThemeStateEnum s = ThemeStateEnum.Normal;
				if (bs == _bsPushed)
				{
					s = ThemeStateEnum.Pressed;
				}
				else if (bs == _bsOver)
				{
					s = ThemeStateEnum.Hot;
				}
				if (id == ButtonID.Thumb)
				{
					_parent.XpTheme.DrawScrollThumb(g, rc, (this._isVertical) ? Orientation.Vertical : Orientation.Horizontal, s);
					_parent.XpTheme.DrawScrollGripper(g, rc, (this._isVertical) ? Orientation.Vertical : Orientation.Horizontal, s);
				}
				else
				{
					switch(sb)
					{
						case ScrollButton.Left:
							_parent.XpTheme.DrawScrollArrow(g, rc, Orientation.Horizontal, s, false);
							break;
						case ScrollButton.Right:
							_parent.XpTheme.DrawScrollArrow(g, rc, Orientation.Horizontal, s, true);
							break;
						case ScrollButton.Up:
							_parent.XpTheme.DrawScrollArrow(g, rc, Orientation.Vertical, s, false);
							break;
						case ScrollButton.Down:
							_parent.XpTheme.DrawScrollArrow(g, rc, Orientation.Vertical, s, true);
							break;
					}
				}

				return;
			}
			else
			{
				if (id == ButtonID.Thumb)
				{
					if (_rcScroller.Width <= 0 || _rcScroller.Height <= 0)
						return;
					// A classic (non-flat) thumb is a raised 3D block rather than a button face.
					if (this._isFlat)
					{
						this.DrawButton(g, _rcScroller, bs);
					}
					else
					{
						g.FillRectangle(SystemBrushes.Control, _rcScroller);
						this.DrawBorder3D(g, _rcScroller, Border3DStyle.Raised);
					}
					return;
				}
			}

			this.DrawScrollButton(g, rc, sb, bs);
		}

		private bool _isScreen = true;

		/// <summary>
		/// On the screen it draws directly; on any other device it draws at pixel size into a
		/// bitmap, then stretches that image into the target rectangle. The three methods below
		/// follow the same pattern.
		/// </summary>
		private void DrawBorder3D(Graphics g, Rectangle r, Border3DStyle bs)
		{
			if (_isScreen)
			{
				ControlPaint.DrawBorder3D(g, r, bs);
			}
			else
			{
				Bitmap bmp = null;
				Graphics gr = null;
				try
				{
					bmp = new Bitmap(r.Width, r.Height);
					Rectangle r1 = new Rectangle(0, 0, r.Width, r.Height);

					gr = Graphics.FromImage(bmp);
					ControlPaint.DrawBorder3D(gr, r1, bs);

					g.DrawImage(bmp, r, r1, GraphicsUnit.Pixel);
				}
				finally
				{
					if (gr != null) gr.Dispose();
					if (bmp != null) bmp.Dispose();
				}
			}			
		}

		private void DrawButton(Graphics g, Rectangle r, ButtonState bs)
		{
			if (_isScreen)
			{
				ControlPaint.DrawButton(g, r, bs);
			}
			else
			{
				Bitmap bmp = null;
				Graphics gr = null;
				try
				{
					bmp = new Bitmap(r.Width, r.Height);
					Rectangle r1 = new Rectangle(0, 0, r.Width, r.Height);
			
					gr = Graphics.FromImage(bmp);
					ControlPaint.DrawButton(gr, r1, bs);
			
					g.DrawImage(bmp, r, r1, GraphicsUnit.Pixel);
				}
				finally
				{
					if (gr != null) gr.Dispose();
					if (bmp != null) bmp.Dispose();
				}
			}
		}

		private void DrawBorder(Graphics g, Rectangle r, Color clr, ButtonBorderStyle bbs)
		{
			if (_isScreen)
			{
				ControlPaint.DrawBorder(g, r, clr, bbs);
			}
			else
			{
				Bitmap bmp = null;
				Graphics gr = null;
				try
				{
					bmp = new Bitmap(r.Width, r.Height);
					Rectangle r1 = new Rectangle(0, 0, r.Width, r.Height);
			
					gr = Graphics.FromImage(bmp);
					ControlPaint.DrawBorder(gr, r1, clr, bbs);
			
					g.DrawImage(bmp, r, r1, GraphicsUnit.Pixel);
				}
				finally
				{
					if (gr != null) gr.Dispose();
					if (bmp != null) bmp.Dispose();
				}
			}
		}

		private void DrawScrollButton(Graphics g, Rectangle r, ScrollButton sb, ButtonState bs)
		{
			if (_isScreen)
			{
				ControlPaint.DrawScrollButton(g, r, sb, bs);
			}
			else
			{
				Bitmap bmp = null;
				Graphics gr = null;
				try
				{
					bmp = new Bitmap(r.Width, r.Height);
					Rectangle r1 = new Rectangle(0, 0, r.Width, r.Height);
			
					gr = Graphics.FromImage(bmp);
					ControlPaint.DrawScrollButton(gr, r1, sb, bs);

					g.DrawImage(bmp, r, r1, GraphicsUnit.Pixel);
				}
				finally
				{
					if (gr != null) gr.Dispose();
					if (bmp != null) bmp.Dispose();
				}
			}
		}

		[DllImport("gdi32.dll")]
		private static extern int GetDeviceCaps(IntPtr dc, int index);
		const int LOGPIXELSX = 88, LOGPIXELSY = 90;

		private static int _screenDpiX, _screenDpiY;
		private static bool _done;

		/// <summary>
		/// The screen DPI is read once and cached in static fields. If it could not be read, every
		/// surface counts as screen; otherwise a surface counts as screen only when both of its DPI
		/// values match.
		/// </summary>
		static bool IsScreen(Graphics g)
		{
			if (!_done)
			{
				FindScreenDpi();
				_done = true;
			}
			if (_screenDpiX == 0 || _screenDpiY == 0) return true;
			return (g.DpiX == _screenDpiX) && (g.DpiY == _screenDpiY);
		}

		/// <summary>
		/// Queries the DPI of the desktop device context through GDI; a failure leaves the values
		/// at 0.
		/// </summary>
		static void FindScreenDpi()
		{
			Graphics gScreen = null;
			try
			{
				gScreen = Graphics.FromHwnd(IntPtr.Zero);
				IntPtr dc = gScreen.GetHdc();
				_screenDpiX = GetDeviceCaps(dc, LOGPIXELSX);
				_screenDpiY = GetDeviceCaps(dc, LOGPIXELSY);
				gScreen.ReleaseHdc(dc);
			}
			catch
			{
			}
			finally
			{
				if (gScreen != null) gScreen.Dispose();
			}
		}

		static int ScreenDpiX
		{
			get
			{
				if (_screenDpiX == 0) FindScreenDpi();
				return _screenDpiX;
			}
		}

		static int ScreenDpiY
		{
			get
			{
				if (_screenDpiY == 0) FindScreenDpi();
				return _screenDpiY;
			}
		}

		#endregion

		#region ** recharea

		/// <summary>
		/// True when any of the given flags is set in the configured buttons.
		/// </summary>
		private bool HasButtons(AxisScrollBarButtonFlags btns)
		{
			return (_btns & btns) > 0;
		}

		/// <summary>
		/// Lays out the bar inside rc, with every button a _sz square. Vertical: scale button at
		/// the top, up button below it, down button at the bottom. Horizontal: scale button at the
		/// left, down button after it, up button at the right end. The track fills the rest.
		/// Example: horizontal width 200, Size 15, all buttons: the track starts 30 px in and is
		/// 155 px wide.
		/// </summary>
		internal void AutoPosition(Rectangle rc)
		{
			_rc = rc;
			if (this.HasButtons(AxisScrollBarButtonFlags.ScaleButton))
			{
				_rcBtnScale.Width = _sz;
				_rcBtnScale.Height = _sz;
			}
			else
			{
				_rcBtnScale = Rectangle.Empty;
			}
			if (this.HasButtons(AxisScrollBarButtonFlags.ScrollButtons))
			{
				_rcBtnUp.Width = _sz;
				_rcBtnUp.Height = _sz;
				_rcBtnDown.Width = _sz;
				_rcBtnDown.Height = _sz;
			}
			else
			{
				_rcBtnDown = Rectangle.Empty;
				_rcBtnUp = Rectangle.Empty;
			}
			if (_isVertical)
			{
				// setup up/down buttons
				if (this.HasButtons(AxisScrollBarButtonFlags.ScaleButton))
				{
					_rcBtnScale.X = rc.Left;
					_rcBtnScale.Y = rc.Top;
				}
				if (this.HasButtons(AxisScrollBarButtonFlags.ScrollButtons))
				{
					_rcBtnDown.X = rc.Left;
					_rcBtnDown.Y = rc.Bottom - _sz;
					_rcBtnUp.X = rc.Left;
					if (HasButtons(AxisScrollBarButtonFlags.ScaleButton))
					{
						_rcBtnUp.Y = _rcBtnScale.Bottom;
					}
					else
					{
						_rcBtnUp.Y = rc.Top;
					}
				}

				// space
				_rcSpace.X = rc.X;
				_rcSpace.Width = _sz;
				// Buttons that are turned off have empty rectangles of size 0, so they take no
				// room in these sums.
				_rcSpace.Y = rc.Y + _rcBtnDown.Height + _rcBtnScale.Height;
				_rcSpace.Height = rc.Height - (_rcBtnScale.Height + _rcBtnDown.Height + _rcBtnUp.Height);
			}
			else
			{
				// Up/Down buttons
				if (this.HasButtons(AxisScrollBarButtonFlags.ScaleButton))
				{
					_rcBtnScale.X = rc.Left;
					_rcBtnScale.Y = rc.Top;
				}
				if (this.HasButtons(_btns & AxisScrollBarButtonFlags.ScrollButtons))
				{
					if (HasButtons(AxisScrollBarButtonFlags.ScaleButton))
					{
						_rcBtnDown.X = _rcBtnScale.Right;
					}
					else
					{
						_rcBtnDown.X = rc.Left;
					}
					_rcBtnDown.Y = rc.Top;
					_rcBtnUp.X = rc.Right - _sz;
					_rcBtnUp.Y = rc.Top;
				}

				// space
				_rcSpace.X = rc.X + _rcBtnDown.Width + _rcBtnScale.Width;
				_rcSpace.Width = rc.Width - (_rcBtnScale.Width + _rcBtnDown.Width + _rcBtnUp.Width);
				_rcSpace.Y = rc.Y;
				_rcSpace.Height = _sz;
			}
		}

		/// <summary>
		/// Paints the track and buttons, then recomputes and paints the thumb. Hover and press
		/// states come from the live pointer and mouse buttons, except for web parents. Off-screen
		/// targets never use XP theming.
		/// </summary>
		internal void Draw(Graphics g)
		{
			if (_rc.Width <= 1 || _rc.Height <= 1)
				return;

			// prepare data
			MouseButtons mb = MouseButtons.None;
			AxisScrollBarPosition mp = AxisScrollBarPosition.None;
			if (!_parent.m_isWeb)
			{
				Point p = Control.MousePosition;
				p = _parent.PointToClient(p);
				mb = Control.MouseButtons;
				mp = this.GetPosition(p.X, p.Y);
			}
			CheckXp();

			_isScreen = IsScreen(g);
			if (!_isScreen) _xp = false;

			if (_xp)
			{
				_parent.XpTheme.DrawScrollTrack(g, this._rcSpace, (this._isVertical)?Orientation.Vertical:Orientation.Horizontal, ThemeStateEnum.Normal, true);
			}
			else if (_isFlat)
			{
				g.FillRectangle(SystemBrushes.ControlDark, _rcSpace);
			}
			else
			{
				g.FillRectangle(SystemBrushes.ScrollBar, _rcSpace);
				DrawBorder(g, _rcSpace, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			}

			// draw buttons
			DrawScaleBtn(g, mp, mb);
			DrawDownBtn(g, mp, mb);
			DrawUpBtn(g, mp, mb);

			// draw background
			if (_isVertical)
			{
				_rcScroller.X = _rcSpace.X;
				_rcScroller.Width = _rcSpace.Width;

				// A thumb shorter than MinThumbSize is enlarged, and sc is enlarged by the same
				// ratio so the thumb still travels exactly the track minus its length. Example:
				// 200 px track, Scale 0.02 gives 4 px; it becomes 10 px, sc 0.05, travel 190 px.
				double h = _scale * _rcSpace.Height;
				double sc = _scale;
				if (h < MinThumbSize)
				{
					sc = (MinThumbSize / h) * (_scale);
					h = MinThumbSize;
				}

				_rcScroller.Height = (int)Math.Round(h);
				// When the axis is not reversed, a vertical thumb is placed from the bottom, so a
				// larger Value moves it up; a reversed axis places it from the top.
				if (_ax.Reversed)
				{
					_rcScroller.Y = _rcSpace.Top + (int)Math.Round((1 - sc) * (_curPosition) * (_rcSpace.Height));
				}
				else
				{
					_rcScroller.Y = _rcSpace.Bottom - _rcScroller.Height - (int)Math.Round((1-sc) * (_curPosition) * (_rcSpace.Height));
				}
			}
			else
			{
				double w = _scale * _rcSpace.Width;
				double sc = _scale;
				if (w < MinThumbSize)
				{
					sc = (MinThumbSize / w) * (_scale);
					w = MinThumbSize;
				}

				_rcScroller.Width = (int)Math.Round(w);
				// A reversed horizontal axis measures the thumb offset from the right end instead
				// of the left.
				if (_ax.Reversed)
				{
					_rcScroller.X = _rcSpace.Right - (int)Math.Round((1-sc) * (_curPosition) * _rcSpace.Width) - _rcScroller.Width;
				}
				else
				{
					_rcScroller.X = _rcSpace.X + (int)Math.Round((1-sc) * (_curPosition) * _rcSpace.Width);
				}
				_rcScroller.Y = _rcSpace.Y;
				_rcScroller.Height = _rcSpace.Height;
			}
			DrawThumbBtn(g, mp, mb);
		}
		#endregion

		#region ** event handlers

		/// <summary>
		/// Checks buttons and thumb before the track, so these take priority. A point in the track
		/// on the low side of the thumb (above a vertical thumb, left of a horizontal one) is
		/// ScrollerDown; any other track point is ScrollerUp.
		/// </summary>
		internal AxisScrollBarPosition GetPosition(int x, int y)
		{
			if (_rcBtnDown.Contains(x, y))
				return AxisScrollBarPosition.Down;
			if (_rcBtnUp.Contains(x, y))
				return AxisScrollBarPosition.Up;
			if (_rcScroller.Contains(x, y))
				return AxisScrollBarPosition.Scroller;
			if (_rcBtnScale.Contains(x, y))
				return AxisScrollBarPosition.Scale;
			if (_rcSpace.Contains(x, y))
			{
				if (_isVertical)
				{
					if (y < _rcScroller.Bottom)
						return AxisScrollBarPosition.ScrollerDown;
					else
						return AxisScrollBarPosition.ScrollerUp;
				}
				else
				{
					if (x < _rcScroller.Left)
						return AxisScrollBarPosition.ScrollerDown;
					else
						return AxisScrollBarPosition.ScrollerUp;
				}
			}   
			return AxisScrollBarPosition.None;
		}

		AxisScrollBar.ButtonID _moButton = ButtonID.None;
		/// <summary>
		/// With no button down, it redraws the hovered part and the previously hovered part (flat
		/// or XP only), and only when the hover changes. With the left button down after a thumb
		/// press, it turns pointer movement into a position change.
		/// </summary>
		private void OnMouseMove(MouseEventArgs e)
		{	// test mouse over for flat scrollbar (using XP theme)
			if (e.Button == MouseButtons.None)
			{
				if (_isFlat || _xp)
				{
					AxisScrollBarPosition mp = this.GetPosition(e.X, e.Y);

					ButtonID id = ButtonID.None;
					if  ((int)mp <= (int)ButtonID.Thumb)
					{
						id = 	(ButtonID ) mp;
					}
					if (id != _moButton)
					{
						Graphics gr = _parent.CreateGraphics();
						DrawBtn(gr, id, mp, e.Button);
						DrawBtn(gr, _moButton, mp, e.Button);
						gr.Dispose();
						_moButton = id;
					}
					// With a zero change no event is raised, so this returns the current value and
					// changes nothing.
					this.FireAxisScrollEvent(0, AxisScrollBarPosition.None, false);
				}
			}
			else
			{	// test scroller capture
				if (_mp != Point.Empty && e.Button == MouseButtons.Left)
				{
					// Movement as a fraction of track length; vertical uses the start minus
					// current Y, so dragging up is positive. It is then scaled by 1/(1-Scale).
					// Example: 200 px track, Scale 0.5, 20 px right gives 0.1 * 2 = 0.2.
					double valueAdd = _isVertical ? (_mp.Y - (double)e.Y) / _rcSpace.Height : ((double)e.X - _mp.X) / _rcSpace.Width;
					if (valueAdd != 0)
					{
						valueAdd = valueAdd * (1 / (1 - _scale)) * (1);
						double v = _ax.Reversed ? -valueAdd : valueAdd;
						this.Value = FireAxisScrollEvent(v, AxisScrollBarPosition.Scroller, false);
						
						// The anchor moves only after a nonzero step, so each later move is
						// measured from the last applied position.
						_mp.X = e.X;
						_mp.Y = e.Y;
					}
				}
			}
		}

		/// <summary>
		/// True when there is no parent or neither chart group has any series; mouse input is then
		/// ignored.
		/// </summary>
		private bool hasNoData()
		{
			if (_parent != null)
			{
				if (_parent.ChartGroups.Group0.ChartData.SeriesList.Count > 0 
					|| _parent.ChartGroups.Group1.ChartData.SeriesList.Count > 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A press on the thumb records the drag anchor; any other press, and every release, clears
		/// it. Buttons are redrawn to show the press or release. A left press on an arrow or the
		/// track applies one step and starts the repeat timer.
		/// </summary>
		private void OnMouse(MouseEventArgs e, bool up)
		{
			if (hasNoData())
			{
				return;
			}
			AxisScrollBarPosition mp = this.GetPosition(e.X, e.Y);
			if (!up && mp == AxisScrollBarPosition.Scroller)
			{
				_mp = new Point(e.X, e.Y);
			}
			else
			{
				_mp = Point.Empty;
			}

			Graphics g = _parent.CreateGraphics();
			if (up)
			{
				DrawScaleBtn(g, mp, MouseButtons.None);
				DrawDownBtn(g, mp, MouseButtons.None);
				DrawUpBtn(g, mp, MouseButtons.None);
			}
			else
			{
				DrawScaleBtn(g, mp, e.Button);
				DrawDownBtn(g, mp, e.Button);
				DrawUpBtn(g, mp, e.Button);
			}
			g.Dispose();
			if (!up && e.Button == MouseButtons.Left)
			{
				if (this.ChangeValue(mp))
				{
					_mb_pressed = mp;
					Timer.Start();
				}
				else
				{
					_mb_pressed = AxisScrollBarPosition.None;
				}
			}
		}

		private void MouseDown(object sender, MouseEventArgs e)
		{
			if (!this.IsVisible)
				return;
			this.OnMouse(e, false);
		}

		private void MouseUp(object sender, MouseEventArgs e)
		{
			if (!this.IsVisible)
				return;
			this.OnMouse(e, true);
		}

		private void MouseMove(object sender, MouseEventArgs e)
		{
			if (!this.IsVisible)
				return;
			OnMouseMove(e);
		}

		/// <summary>
		/// A click on the scale button opens the scale menu next to it: below it on a horizontal
		/// bar, to its right on a vertical one.
		/// </summary>
		private void Click(object sender, EventArgs e)
		{
			Point p = Control.MousePosition;
			p = _parent.PointToClient(p);
			if (GetPosition(p.X, p.Y) == AxisScrollBarPosition.Scale)
			{
				ContextMenu menu = InternalScaleMenu;
				if (menu != null)
				{
					p = (!_isVertical) ? new Point(_rcBtnScale.Left, _rcBtnScale.Bottom) : new Point(_rcBtnScale.Right, _rcBtnScale.Top);
					menu.Show(_parent, p);
				}
			}
		}

		/// <summary>
		/// Handles only the arrow keys that run along the bar, and only when ScrollKeys includes
		/// Arrows. Value is set directly, so no AxisScroll event is raised; the setter still clamps
		/// to 0..1.
		/// </summary>
		private void KeyDown(object sender, KeyEventArgs e)
		{
			if ((_keys & ScrollKeyFlags.Arrows) > 0)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						if (_isVertical)
						{
							Value += (_ax.Reversed) ? -_step : _step;
							e.Handled = true;
						}
						break;
					case Keys.Down:
						if (_isVertical)
						{
							Value -= (_ax.Reversed) ? -_step : _step;
							e.Handled = true;
						}
						break;
					case Keys.Left:
						if (!_isVertical)
						{
							Value -= (_ax.Reversed) ? -_step : _step;
							e.Handled = true;
						}
						break;
					case Keys.Right:
						if (!_isVertical)
						{
							Value += (_ax.Reversed) ? -_step : _step;
							e.Handled = true;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Finds the clicked item's index in the default menu and applies that entry's Scale and
		/// Value, each only if it is in range. The built-in entries have Value -1, so they change
		/// only the zoom.
		/// </summary>
		private void OnMenuItemClick(object sender, System.EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				int i = _defScaleMenu.MenuItems.IndexOf(mi);
				if (i >= 0 && i < _scaleMenuItems.Count)
				{
					if (_scaleMenuItems[i].Scale > 0  && _scaleMenuItems[i].Scale <= 1)
					{
						this.Scale = _scaleMenuItems[i].Scale;
					}
					if (_scaleMenuItems[i].Value >= 0 && _scaleMenuItems[i].Value <= 1)
					{
						this.Value = _scaleMenuItems[i].Value;
					}
				}
			}
		}

		#endregion

		#region overrides + operator ==

		/// <summary>
		/// True when every setting equals its field initializer, so there is nothing to serialize.
		/// </summary>
		internal bool IsDefault()
		{
			return	!_bVisible
				&& _align == StringAlignment.Center
				&& _btns == AxisScrollBarButtonFlags.ScaleAndScrollButtons
				&& _curPosition == 0
				&& _keys == ScrollKeyFlags.None
				&& _max == 0 
				&& _min == 0
				&& _scale == 1
				&& _step == 0.1
				&& !_anchored
				&& _sz == 15
				&& _view == ScrollBarAppearanceEnum.Normal
				&& !this.ShouldSerializeScaleMenuItems();
		}
		
		/// <summary>
		/// Detach runs first so the handlers are unhooked while the bar is still marked visible;
		/// the settings then return to their defaults.
		/// </summary>
		internal void Reset()
		{
			Detach();
			_align = StringAlignment.Center;
			_btns = AxisScrollBarButtonFlags.ScaleAndScrollButtons;
			_curPosition = 0;
			_keys = ScrollKeyFlags.None;
			_max = _min = 0;
			_scale = 1;
			_step = 0.1;
			_sz = 15;
			_view = ScrollBarAppearanceEnum.Normal;
			_scaleMenuItems = null;
			_isEmptyScales = false;
			_anchored = false;
		}
		#endregion

		#region ** xml serialization
		
		/// <summary>
		/// One scale-menu entry. The default Scale 0 and Value -1 are outside the accepted ranges,
		/// so an unset property is left alone when the entry is chosen.
		/// </summary>
		public class ScaleMenuItem : ICloneable
		{
			private double _scale = 0;
			private double _value = -1;
			private string _text = string.Empty;
			
			public ScaleMenuItem()
			{
			}
			public ScaleMenuItem(double scale, string text)
			{
				_scale = scale;
				_text = text;
			}

			object ICloneable.Clone()
			{
				return new ScaleMenuItem() {_scale = _scale, _text = _text, _value = _value};
			}

			[DefaultValue(0)]
			[XmlAttribute]
			[C1Description("Gets or sets the scale that corresponds to the menu item.")]
			public double Scale
			{
				get{return _scale;}
				set {_scale = value;}
			}
			[DefaultValue("")]
			[XmlAttribute]
			[C1Description("Gets or sets the text of menu item.")]
			public string Text
			{
				get{return _text;}
				set {_text = value;}
			}

			[DefaultValue(-1.0)]
			[XmlAttribute]
			[C1Description("Gets or sets the value that corresponds to the menu item.")]
			public double Value
			{
				get{return _value;}
				set {_value = value;}
			}

			public override string ToString()
			{
				if (_text != null && _text.Length > 0)
				{
					return _text;
				}
				return "ScaleMenuItem";
			}
		}

        [Editor(typeof(ScaleMenuItemCollectionEditor), typeof(UITypeEditor))]
        public class ScaleMenuItemCollection : System.Collections.CollectionBase
		{
			public ScaleMenuItemCollection():base()
			{
			}

			/// <summary>
			/// True only for the exact four entries, in order, that InitDefault adds; any edit
			/// makes the collection serializable.
			/// </summary>
			internal bool IsDefault
			{
				get
				{
					if (this.Count != 4) return false;
					if (this[0].Scale != 1 || this[0].Value != -1 || this[0].Text != "1:1") return false;
					if (this[1].Scale != 0.5 || this[1].Value != -1 || this[1].Text != "1:2") return false;
					if (this[2].Scale != 0.2 || this[2].Value != -1 || this[2].Text != "1:5") return false;
					if (this[3].Scale != 0.1 || this[3].Value != -1 || this[3].Text != "1:10") return false;
					return true;
				}
			}
			
			internal void InitDefault()
			{
				this.Add(1, "1:1");
				this.Add(0.5, "1:2");
				this.Add(0.2, "1:5");
				this.Add(0.1, "1:10");
			}

			public ScaleMenuItem this[int i]
			{
				get{return (ScaleMenuItem)List[i];}
			}

			public int Add(double scale, string text)
			{
				return List.Add(new ScaleMenuItem(scale, text));
			}
			public int Add(ScaleMenuItem smi)
			{
				return List.Add(smi);
			}
			public void Insert(int index, ScaleMenuItem smi)
			{
				List.Insert(index, smi);
			}
			public void Remove(ScaleMenuItem smi)
			{
				List.Remove(smi);
			}
			public bool Contains(ScaleMenuItem smi)
			{
				return List.Contains(smi);
			}
			public void CopyTo(ScaleMenuItem[] array, int index)
			{
				List.CopyTo(array, index);
			}
			public int IndexOf(ScaleMenuItem smi)
			{
				return List.IndexOf(smi);
			}
		}
		#endregion

    }
}
