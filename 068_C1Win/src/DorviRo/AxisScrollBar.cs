/*
 * Draws a chart axis scroll bar and drives it. The bar shows a window of Scale (a fraction of the
 * Min..Max range) at relative position Value (0..1), and ApplyRangeToAxis writes that window back
 * to the axis whenever Value, Scale, Min or Max actually change. LayoutParts splits the given
 * rectangle into the scale button, two scroll buttons and the track. Paint then places the thumb
 * inside the track and draws the parts, and HitTest maps client points onto those rectangles.
 * Mouse, timer, keyboard and click handlers, hooked on the owning chart by UpdateHandlers, turn
 * presses into Value changes through _doScroll or open the scale menu, whose items set Scale and
 * Value. SyncWithTransform runs the mapping backwards from an axis range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Drawing.Design;
using System.Reflection;
using System.Security;
using System.Runtime.InteropServices;

using C1.Util.Localization;
using C1.Win.DorviRoBase;
using C1.Win.XpThemes;

namespace C1.Win.DorviRo
{
    [TypeConverter(typeof(dorviRoTypeConverter))]
    public partial class AxisScrollBar : IRectangleMapProvider
    {
		///////////////////////////////////////////////
		// Win32 stuff

		[global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint="GetDeviceCaps")]
		private static extern global::System.Int32 GetDeviceCaps(global::System.IntPtr hdc, global::System.Int32 index);

		private const int MinThumbSize = 10;
		/// <summary>
		/// Win32 GetDeviceCaps indices that ask for a device's logical pixels per inch,
		/// horizontally and vertically.
		/// </summary>
		private const int LOGPIXELSX = 88;
		private const int LOGPIXELSY = 90;

		/// <summary>
		/// Screen DPI cached for the whole process; zero means it has not been read yet or the read
		/// failed.
		/// </summary>
		private static Int32 _screenDpiX = 0;
		private static Int32 _screenDpiY = 0;

		/// <summary>
		/// Set by _isDpiCorrect once it has made its first read attempt, whether or not that
		/// attempt succeeded, so that method does not try again.
		/// </summary>
		private static bool _dpiInitialized;

		/// <summary>
		/// Tells Paint whether g has the screen's resolution, which decides between drawing
		/// ControlPaint parts straight onto g or through an offscreen bitmap. The screen DPI is
		/// read lazily on the first call.
		/// </summary>
		private static bool _isDpiCorrect(Graphics g)
		{
			if ( !_dpiInitialized )
			{
				_initDpi();
				_dpiInitialized = true;
			}
			// With an unknown screen DPI there is nothing to compare against, so the direct
			// drawing path is kept.
			if ( _screenDpiX == 0 || _screenDpiY == 0)
				return true;

			return (g.DpiX == _screenDpiX && g.DpiY == _screenDpiY);
		}

		/// <summary>
		/// Reads the screen DPI from a Graphics for the desktop window into the two static fields;
		/// any exception is swallowed and leaves them at zero.
		/// </summary>
		private static void _initDpi()
		{
			Graphics grScreen = null;
			IntPtr hdc = IntPtr.Zero;
			try
			{
				// Passing IntPtr.Zero as the window handle gives a Graphics for the whole screen.
				grScreen = Graphics.FromHwnd(IntPtr.Zero);
				hdc = grScreen.GetHdc();

				_screenDpiX = GetDeviceCaps(hdc, LOGPIXELSX);
				_screenDpiY = GetDeviceCaps(hdc, LOGPIXELSY);
			}
			catch
			{
			}
			finally
			{
				// the device context is given back even when GetDeviceCaps failed (no gdi32, as on Mono): a
				// graphics still holding it cannot be disposed
				if (hdc != IntPtr.Zero)
					grScreen.ReleaseHdc(hdc);
				if (grScreen != null)
					grScreen.Dispose();
			}
		}
		/// <summary>
		/// Unlike _isDpiCorrect, these getters retry the read on each access for as long as the
		/// cached value is still zero.
		/// </summary>
		private static int ScreenDpiX
		{
			get
			{
				if (_screenDpiX == 0)
					_initDpi();
				return _screenDpiX;
			}
		}
		private static int ScreenDpiY
		{
			get
			{
				if (_screenDpiY == 0)
					_initDpi();
				return _screenDpiY;
			}
		}
		///////////////////////////////////////////////


		// size of the scroll bar
		private int _size = 15;
		// rectangle of the scroll bar
        private Rectangle _scrollBarRect = Rectangle.Empty;
		// rectangle of the "+" button 
		private Rectangle _btnPlusRect = Rectangle.Empty;
		// rectangle of the "-" button
		private Rectangle _btnMinusRect = Rectangle.Empty;
		// rectangle of the scroll track
		private Rectangle _scrollTrackRect = Rectangle.Empty;
		// rectangle of the scroll chunk (thumb)
		private Rectangle _chunkRect = Rectangle.Empty;
		// rectangle of the "Item" button
		private Rectangle _btnItemRect = Rectangle.Empty;
		// point where the chunk was taken
		private Point _chunkPoint = Point.Empty;
		// chart that owns the scroll bar
		private DorviRo _owner = null;
		// buttons are stacked vertically
		internal bool IsVertical = false;
		// scroll bar appearance
		ScrollBarAppearanceEnum _appearance = ScrollBarAppearanceEnum.Normal;
		// the alignment of scroll bar relative to the plot area
		StringAlignment _alignment = StringAlignment.Center;
		// specifies a set of elements or roles performed by a scrollbar
		AxisScrollBarButtonFlags _buttonFlags = AxisScrollBarButtonFlags.ScaleAndScrollButtons;

		/// <summary>
		/// Button states handed to ControlPaint. The Appearance setter adds or removes the Flat bit
		/// on all three together, and _drawButtonPart compares against them to pick a theme part.
		/// </summary>
		private ButtonState _normalState = ButtonState.Normal;
		private ButtonState _pushedState = ButtonState.Pushed;
		private ButtonState _checkedState = ButtonState.Checked;

		// visibility for the scroll bar
		private bool _visible = false;
		// theming mode
		private bool _xpThemes = false;
		// size of the visible part of the axix expressed as percentage of total axis range
		private double _scale = 1.0;
		// specifies the current value for the scroll bar
		private double _value = 0;
		// the step of the scroll bar position changing
		private double _step = 0.1;

		// menu that shows possible scales for the axis
		private ContextMenu _menuScale = null;
		// table of menu items for the _menuScale
		private ScaleMenuItemCollection _menuItemsScale = null;
		// link to the axix the scroll bar controls
		private ChartAxis _axis = null;
		// Min value of the axis
		private double _min = 0;
		// Max value of the axis
		private double _max = 0;
		// part of the scroll bar that is hot-tracked
		private ScrollPart _scrollHotSpot = ScrollPart.None;
		// keys the scroll bar responds to
		private ScrollKeyFlags _scrollKeys = ScrollKeyFlags.None;
		// no default scale menu items should be created
		private bool _isEmptyScales = false;
		// whether the device resolution matches the screen resolution
		private bool _dpiCorrect = true;
		// timer for the repeated scrolling
		internal System.Windows.Forms.Timer scrollTimer = null;
		// part of the scroll bar repeated by the timer
		private ScrollHitArea _timerHitArea = ScrollHitArea.None;
		/// <summary>
		/// Menu name stored by ScaleMenuName's setter; ScaleMenu's getter looks it up once and then
		/// clears it.
		/// </summary>
		private string _menuScaleDesignTimeName = "";
		// default scale menu
		private ContextMenu _defMenuScale = null;

		/// <summary>
		/// Parts that can be hot-tracked. _drawButtonPart and _OnMouseMove compare and cast these
		/// against ScrollHitArea by integer value, so this numbering must keep matching that enum's
		/// first members.
		/// </summary>
		private enum ScrollPart
		{
			None = 0,
			IncreaseButton = 1,
			DecreaseButton = 2,
			ScaleButton = 3,
			Thumb = 4,
		}

		#region Rect map provider

		/// <summary>
		/// Four regions are exposed: index 0 is the decrease button, 1 the increase button, and 2
		/// and 3 the track on either side of the thumb.
		/// </summary>
		int IRectangleMapProvider.RectCount
		{
			get
			{
				return 4;
			}
		}

		/// <summary>
		/// Index 2 is the track below the thumb (vertical) or left of it (horizontal), and index 3
		/// is the track above or right of it. Any other index gives Rectangle.Empty, and so do 2
		/// and 3 until layout and painting have set the track and the thumb.
		/// </summary>
		Rectangle IRectangleMapProvider.GetRect(int i)
		{
			switch (i)
			{
				case 0:
					return _btnMinusRect;
				case 1:
					return _btnPlusRect;
				case 2:
					// The thumb rectangle is computed only in Paint, so these two regions stay
					// empty until the first paint.
					if (!_scrollTrackRect.IsEmpty && !_chunkRect.IsEmpty)
					{
						if (IsVertical)
							return new Rectangle(_chunkRect.Left, _chunkRect.Bottom, _chunkRect.Width, 
								_scrollTrackRect.Bottom - _chunkRect.Bottom);
						else
							return new Rectangle(_scrollTrackRect.Left, _chunkRect.Y,
								_chunkRect.Left - _scrollTrackRect.Left, _chunkRect.Height);
					}
					break;
				case 3:
					if (!_scrollTrackRect.IsEmpty && !_chunkRect.IsEmpty)
					{
						if (IsVertical)
							return new Rectangle(_chunkRect.Left, _scrollTrackRect.Top, _chunkRect.Width, 
								_chunkRect.Top - _scrollTrackRect.Top);
						else
							return new Rectangle(_chunkRect.Right, _chunkRect.Y,
								_scrollTrackRect.Right - _chunkRect.Right, _chunkRect.Height);
					}
					break;
			}
			return Rectangle.Empty;
		}

		#endregion
		
		internal AxisScrollBar()
		{
		}

		/// <summary>
		/// Swaps the decrease and increase areas, small and large, for a reversed axis; other
		/// areas, and every area on a normal axis, pass through unchanged. Reading IsReversed needs
		/// an attached axis.
		/// </summary>
		private ScrollHitArea _invertPos(ScrollHitArea area)
		{
			if (_axis.IsReversed())
			{
				switch (area)
				{
					case ScrollHitArea.DecreaseButton:
						return ScrollHitArea.IncreaseButton;
					case ScrollHitArea.IncreaseButton:
						return ScrollHitArea.DecreaseButton;
					case ScrollHitArea.LargeDecrease:
						return ScrollHitArea.LargeIncrease;
					case ScrollHitArea.LargeIncrease:
						return ScrollHitArea.LargeDecrease;
				}
			}
			return area;
		}

		/// <summary>
		/// Scrolls the scroll bar as specified.
		/// </summary>
		/// <param name="type">Type of the scrolling.</param>
		public void Scroll(ScrollEventType type)
		{
			// For a reversed axis the swap by _invertPos and the sign flip inside _doScroll cancel
			// out. SmallDecrement becomes IncreaseButton, which then adds -_step, so the decrement
			// types lower Value and the increment types raise it in either direction. The large
			// types pass external = true so that a vertical bar's page is not negated. First and
			// Last jump straight to the ends.
			switch (type)
			{
				case ScrollEventType.SmallDecrement:
					_doScroll(_invertPos(ScrollHitArea.DecreaseButton));
					break;
				case ScrollEventType.SmallIncrement:
					_doScroll(_invertPos(ScrollHitArea.IncreaseButton));
					break;
				case ScrollEventType.LargeDecrement:
					_doScroll(_invertPos(ScrollHitArea.LargeDecrease), true);
					break;
				case ScrollEventType.LargeIncrement:
					_doScroll(_invertPos(ScrollHitArea.LargeIncrease), true);
					break;
				case ScrollEventType.First:
					Value = 0.0;
					break;
				case ScrollEventType.Last:
					Value = 1.0;
					break;
			}
		}

		private bool _isFlat
		{
			get { return _appearance == ScrollBarAppearanceEnum.Flat; }
		}

		/// <summary>
		/// Specifies whether the scale menu has no items.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		XmlAttribute,
		Browsable(false)]
		public bool IsEmptyScales
		{
			// Get and set are not symmetric. The getter reports whether the collection exists and
			// is empty. The setter only sets the flag that stops ScaleMenuItems from adding the
			// four default items when it first creates the collection.
			get { return _menuItemsScale != null && _menuItemsScale.Count == 0; }
			set { _isEmptyScales = value; }
		}

		/// <summary>
		/// Hides the bar without invalidating the chart, and unhooks the chart event handlers only
		/// when the bar was visible.
		/// </summary>
		internal void ResetVisibility()
		{
			if (_visible)
			{
				_visible = false;
				UpdateHandlers();
			}
		}

		// Axis
		internal DorviRo Parent
		{
			get
			{
				return _owner;
			}
			set	// called only from the owner.
			{
				// Only a real change of owner rehooks the handlers and re-evaluates theming, which
				// depends on the owner's XpTheme.
				if (value != _owner)
				{
					_owner = value;
					UpdateHandlers();
					_updateXpTheme();
				}
			}
		}

		internal ChartAxis Axis
		{
			get
			{
				return _axis;
			}
			set
			{
				_axis = value;
				// The axis range is copied into Min and Max only while they are still equal, so a
				// range that was already set or loaded is kept when the axis is attached.
				if (_axis != null && _min == _max)
				{
					_min = _axis.Minimum();
					_max = _axis.Maximum();
				}
			}
		}

		/// <summary>
		/// Created on first use with a 200 ms interval; each tick goes to _timer_Tick.
		/// </summary>
		internal System.Windows.Forms.Timer Timer
		{
			get
			{
				if (scrollTimer == null)
				{
					scrollTimer = new System.Windows.Forms.Timer();
					scrollTimer.Interval = 200;
					scrollTimer.Tick += new EventHandler(_timer_Tick);
				}
				return scrollTimer;
			}
		}

		/// <summary>
		/// Repeats the scroll started by a press while the left button stays down and the cursor is
		/// still over the same part. As soon as either condition fails, or nothing is armed, the
		/// timer stops itself. A track repeat also ends this way once the thumb has moved under the
		/// cursor, because the hit then becomes Thumb.
		/// </summary>
		private void _timer_Tick(object sender, EventArgs e)
		{
			if (Control.MouseButtons == MouseButtons.Left && _timerHitArea != ScrollHitArea.None)
			{
				Point pt = Control.MousePosition;
				pt = Parent.PointToClient(pt);
				ScrollHitArea hit = HitTest(pt.X, pt.Y);
				if (hit == _timerHitArea)
				{
					_doScroll(hit);
					return;
				}
			}
			Timer.Stop();
		}

		private bool _doScroll(ScrollHitArea area)
		{
			return _doScroll(area, false);
		}

		/// <summary>
		/// Turns a hit area into a Value change and returns whether the area was a scrolling one.
		/// Small steps move Value by _step; a reversed axis flips the sign because its thumb runs
		/// from the other end of the track. external is true for calls from Scroll and false for
		/// mouse hits.
		/// </summary>
		private bool _doScroll(ScrollHitArea area, bool external)
		{
			switch (area)
			{
				case ScrollHitArea.DecreaseButton:
					Value -= _axis.IsReversed() ? -_step : _step;
					break;
				case ScrollHitArea.IncreaseButton:
					Value += _axis.IsReversed() ? -_step : _step;
					break;
				case ScrollHitArea.LargeDecrease:
				case ScrollHitArea.LargeIncrease:
					// One page moves the visible window by its own width. Value spans (1 - Scale)
					// of the range, so a page in Value units is Scale / (1 - Scale). With Scale
					// 0.2 the page is 0.25, and on a 0..100 range a move from Value 0.5 to 0.75
					// shifts the window start from 40 to 60. At Scale 1 the page is infinite and
					// Value's clamp pins it to an end.
					double page = _scale * 1.0 / (1.0 - _scale);
					// On a vertical bar the track above the thumb is hit-tested as LargeDecrease,
					// yet on a normal axis the top holds higher values. This negation, together
					// with the reversed-axis flip below, moves the thumb toward the click in both
					// cases.
					if (IsVertical && !external)
						page = -page;
					if (area == ScrollHitArea.LargeDecrease)
						Value -= _axis.IsReversed() ? -page : page;
					else
						Value += _axis.IsReversed() ? -page : page;
					break;
				default:
					return false;
			}
			return true;
		}

		#region Properties

		/// <summary>
		/// specifies buttons of scroll bar
		/// </summary>
		[DefaultValue(AxisScrollBarButtonFlags.ScaleAndScrollButtons),
		XmlAttribute,
		Localized("Gets or sets buttons of the scroll bar.")]
		public AxisScrollBarButtonFlags Buttons
		{
			get { return _buttonFlags; }
			set
			{
				if (_buttonFlags != value)
				{
					_buttonFlags = value;
					InvalidateChart();
				}
			}
		}

		/// <summary>
		/// Size of the scroll bar.
		/// </summary>
		[DefaultValue(15),
		XmlAttribute,
		Localized("Gets or sets the size of the scroll bar.")]
		public int Size
		{
			get
			{
				return _size;
			}
			set
			{
				// Values outside 5..100 are silently ignored. Buttons use this size as their
				// square side and the track uses it as its thickness, so the layout is redone at
				// once.
				if (_size != value && value >= 5 && value <=100)
				{
					_size = value;
					LayoutParts(_scrollBarRect);
					InvalidateChart();
				}
			}
		}

		/// <summary>
		/// Appearance of the scroll bar.
		/// </summary>
		[Localized("Gets or sets the appearance of the scroll bar."),
		XmlAttribute,
		DefaultValue(ScrollBarAppearanceEnum.Normal)]
		public ScrollBarAppearanceEnum Appearance
		{
			get
			{
				return _appearance;
			}
			set
			{
				if (value != _appearance)
				{
					_appearance = value;

					// Either all three states carry Flat or none do, which the equality tests in
					// _drawButtonPart rely on.
					if ( this._isFlat )
					{
						_normalState |= ButtonState.Flat;
						_pushedState |= ButtonState.Flat;
						_checkedState |= ButtonState.Flat;
					}
					else
					{
						_normalState &= ~ButtonState.Flat;
						_pushedState &= ~ButtonState.Flat;
						_checkedState &= ~ButtonState.Flat;
					}

					_updateXpTheme();
					InvalidateChart();
				}
			}
		}
	
		/// <summary>
		/// Themed drawing needs XP appearance, an owner with a theme object, and themes enabled on
		/// the system. Paint can still turn it off for one pass when the DPI does not match.
		/// </summary>
		private void _updateXpTheme()
		{
			if (_appearance == ScrollBarAppearanceEnum.XP
				&& _owner != null && _owner.XpTheme != null && XpScrollBarRenderer.ThemesEnabled)
				_xpThemes = true;
			else
				_xpThemes = false;
		}

		/// <summary>
		/// Current value of the scroll bar position.
		/// </summary>
		[DefaultValue(0.0),
		XmlAttribute,
		Localized("Gets or sets a value that represents the current relative position of the scroll box on the scroll bar.")]
		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				if (value != _value)
				{
					// Clamped to 0..1, where 0 puts the window at Min and 1 at Max. The comparison
					// is made with the unclamped input, so setting 5 while already at 1 still
					// reapplies the range.
					_value = value;
					if (_value < 0.0)
						_value = 0.0;
					else if (_value > 1.0)
						_value = 1.0;

					ApplyScrollPosition();
				}
			}
		}

		/// <summary>
		/// Scale of the scroll bar.
		/// </summary>
		[XmlAttribute,
		Localized("Gets or sets the scale of the scroll bar."),
		DefaultValue(1.0)]
		public double Scale
		{
			get
			{
				return _scale;
			}
			set
			{
				// Kept within (0, 1]: larger values become 1 (the whole range is visible), and
				// zero or negative ones become 0.001, a window of one thousandth of the range.
				if (_scale != value)
				{
					_scale = value;
					if (_scale > 1.0)
						_scale = 1.0;
					if (_scale <= 0.0)
						_scale = 0.001;
					ApplyScrollPosition();
				}
			}
		}

		/// <summary>
		/// Step of the scroll bar position changing.
		/// </summary>
		[DefaultValue(0.1),
		XmlAttribute,
		Localized("Gets or sets the step of the scroll bar position changing.")]
		public double Step
		{
			get
			{
				return _step;
			}
			set
			{
				// No range check is made here. Button and key steps use the value as it is, and
				// Value's clamp absorbs oversized steps.
				if (_step != value)
				{
					_step = value;
				}
			}
		}

		/// <summary>
		/// Minimum value of the scroll bar position.
		/// </summary>
		[DefaultValue(0.0),
		XmlAttribute,
		Localized("Gets or sets the minimum value of the scroll bar position.")]
		public double Min
		{
			get
			{
				return _min;
			}
			set
			{
				if (_min != value)
				{
					// Moving Min to or past Max carries Max along so that the range keeps its
					// width: with 0..100, setting Min to 150 gives 150..250.
					if (value >= _max)
						_max = value + (_max - _min);
					_min = value;
					ApplyScrollPosition();
				}
			}
		}

		/// <summary>
		/// Maximum value of the scroll bar position.
		/// </summary>
		[DefaultValue(0.0),
		Localized("Gets or sets the maximum value of the scroll bar position."),
		XmlAttribute]
		public double Max
		{
			get
			{
				return _max;
			}
			set
			{
				if (_max != value)
				{
					// The mirror case: with 0..100, setting Max to -20 moves Min to -120.
					if (value <= _min)
						_min = value - (_max - _min);
					_max = value;
					ApplyScrollPosition();
				}
			}
		}

		/// <summary>
		/// Specifies name of the scale menu
		/// </summary>
		[Browsable(false), 
		DefaultValue(""), 
		EditorBrowsable(EditorBrowsableState.Never)]
		public string ScaleMenuName
		{
			get 
			{
				// Reports the name that the designer site gave the assigned menu, or an empty
				// string when the menu has no site.
				if(_menuScale != null && _menuScale.Site != null)
					return _menuScale.Site.Name;

				return "";
			}
			set
			{
				if(value != null && value.Length > 0)
					_menuScaleDesignTimeName = value;
			}
		}

		/// <summary>
		/// Specifies custom context menu that will be shown when user clicks on scale button
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		 RefreshProperties(RefreshProperties.All),
		 Localized("Gets or sets the custom context menu that will be shown when user clicks on scale button.")]
		public ContextMenu ScaleMenu
		{
			get
			{
				// A name stored at load time is resolved on the first read. The getter first tries
				// a field on the parent form's type named with a leading underscore, then the
				// plain name, and when neither field exists it takes the owner container's
				// component of that name. Only a ContextMenu is accepted; any exception is
				// swallowed and leaves the menu null.
				if (_menuScale == null && _menuScaleDesignTimeName.Length > 0)
				{
					try
					{
						Type tForm = _owner.ParentForm.GetType();
						FieldInfo fi = tForm.GetField("_" + _menuScaleDesignTimeName, BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance);
						if(fi == null)
							fi = tForm.GetField(_menuScaleDesignTimeName, BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance);
						if(fi != null)
						{
							object v = fi.GetValue(_owner.ParentForm);
							ContextMenu m = v as ContextMenu;
							if(m != null)
								_menuScale = m;
						}
						else
						{
							// can't find named context menu in case of inheritance

							object v = _owner.Site.Container.Components[_menuScaleDesignTimeName];
							ContextMenu m = v as ContextMenu;
							if(m != null)
								_menuScale = m;
						}
					}
					catch
					{
					}
					// Cleared whatever the outcome, so the lookup is tried only once.
					_menuScaleDesignTimeName = "";
				}

				return _menuScale;
			}
			set
			{
				_menuScale = value;
			}
		}
		
		/// <summary>
		/// Collection of scale menu items.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Localized("Gets the collection of scale menu items."),
		CollectionElementType(typeof(ScaleMenuItem))]
		public ScaleMenuItemCollection ScaleMenuItems
		{
			get
			{
				// Built on first access. The four default scales are added only when an axis is
				// attached and IsEmptyScales was not set, so a collection created before the axis
				// stays empty.
				if (_menuItemsScale == null)
				{
					_menuItemsScale = new ScaleMenuItemCollection();
					if (_axis != null && !_isEmptyScales)
						_menuItemsScale.AddDefaultItems();
				}
				return _menuItemsScale;
			}
		}

		/// <summary>
		/// SerializationMethod.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public bool ShouldSerializeScaleMenuItems()
		{
			// Serialized only when the collection exists and differs from the four default items
			// that IsDefault recognises.
			return (_menuItemsScale != null && !_menuItemsScale.IsDefault);
		}

		/// <summary>
		/// the alignment of scroll bar relative to the plot area
		/// </summary>
		[XmlAttribute,
		Localized("Gets or sets the alignment of scroll bar relative to the plot area."),
		DefaultValue(StringAlignment.Center)]
		public StringAlignment Alignment
		{
			get
			{
				return _alignment;
			}
			set
			{
				if (_alignment != value)
				{
					_alignment = value;
					InvalidateChart();
				}
			}
		}

		/// <summary>
		/// visibility for the scroll bar
		/// </summary>
		[DefaultValue(false),
		XmlAttribute,
		Localized("Gets or sets the scroll bar visibility.")]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible != value)
				{
					// Hooks or unhooks the mouse and key handlers to match the new state, then
					// repaints.
					_visible = value;
					UpdateHandlers();
					InvalidateChart();
				}
			}
		}

		/// <summary>
		/// specifies the keys that scroll bar responds to 
		/// </summary>
		[DefaultValue(ScrollKeyFlags.None),
		XmlAttribute,
		Localized("Gets or sets the keys that scroll bar responds to.")]
		public ScrollKeyFlags ScrollKeys
		{
			get { return _scrollKeys; }
			set
			{
				if (_scrollKeys != value)
				{
					_scrollKeys = value;
				}
			}
		}

		internal bool IsVisible
		{
			get
			{
				if (_axis != null)
				{
					// Even with Visible set, the bar is hidden when the plot area is hidden, when
					// a Y axis belongs to a pie group (group 0 for Y, group 1 for Y2), or when the
					// axis is logarithmic or not Cartesian. Without an axis only the Visible flag
					// counts.
					if (!_axis.ParentChart()._chartarea.GetPlotArea().Visible)
						return false;
					if (_axis.IsYAxis() && _axis.ParentChart().ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
						return false;
					if (_axis.IsY2Axis() && _axis.ParentChart().ChartGroups[1].ChartType == Chart2DTypeEnum.Pie)
						return false;
					return (_visible && !_axis.IsLogScale() && _axis.IsCartesian());
				}
				else
					return _visible;
			}
		}

		#endregion properties

		/// <summary>
		/// Pushes the window defined by Value and Scale onto the axis with the non-silent setter.
		/// Each Value, Scale, Min or Max setter that changes its field ends here.
		/// </summary>
		internal void ApplyScrollPosition()
		{
			ApplyRangeToAxis(true);
		}
		/// <summary>
		/// Sets the minimum and the maximum dsiplayed values of axis depending
		/// of the knurl's position and size.
		/// </summary>
		internal void ApplyRangeToAxis(bool modifyMinMax)
		{
			if (_axis != null && IsVisible)
			{
				// Equal bounds mean no range has been captured yet, so the axis's current range
				// becomes the full scroll range.
				if (_min == _max)
				{
					_min = _axis.Minimum();
					_max = _axis.Maximum();
				}
				// Worked example: Min 0, Max 100, Value 0.5 and Scale 0.2 give min = 0 + 100 * 0.5
				// * 0.8 = 40 and max = 40 + 100 * 0.2 = 60.
				double min = _min + ((_max - _min) * _value * (1.0 - _scale));
				// At Value 1 the maximum is taken as Max itself, so the window ends exactly at the
				// range end rather than at a sum that floating-point rounding can leave slightly
				// off.
				double max = (_value == 1.0) ? _max : (min + (_max - _min) * _scale);
				if (modifyMinMax)
					_axis.SetRange(min, max);
				else
					_axis.SetRangeSilently(min, max);
			}
		}

		/// <summary>
		/// Runs ApplyRangeToAxis backwards. It takes this axis's visible range from a transform,
		/// clips it to Min..Max, and derives Scale and Value from it. It does nothing without an
		/// axis or before a scroll range has been captured. If the axis is none of X, Y or Y2, min
		/// and max stay zero.
		/// </summary>
		internal void SyncWithTransform(TransformEventArgs args)
		{
			if (_axis == null) return;
			if (_min == _max) return;
			double min = 0, max = 0;
			if (_axis.IsXAxis())
			{
				min = args.MinX;
				max = args.MaxX;
			}
			else if (_axis.IsYAxis())
			{
				min = args.MinY;
				max = args.MaxY;
			}
			else if (_axis.IsY2Axis())
			{
				min = args.MinY2;
				max = args.MaxY2;
			}
			if (min < Min)
				min = Min;
			if (max > Max)
				max = Max;
			double range = Max - Min;
			// Worked example on 0..100 with 40..60 visible: Scale = 20 / 100 = 0.2 and Value = 40
			// / (100 * 0.8) = 0.5, the inverse of ApplyRangeToAxis. Each setter pushes the range
			// to the axis again when its value changes.
			Scale = (max - min) / range;
			// At Scale 1 the window is the whole range and the divisor would be zero, so Value is
			// left as it is.
			if (Scale < 1.0)
				Value = (min - Min) / (range * (1.0 - Scale));

		}

		/// <summary>
		/// Keeps the chart event subscriptions in step with Visible. Nothing is hooked for web
		/// rendering or at design time, so there the mouse and keyboard do nothing to the bar.
		/// </summary>
		protected void UpdateHandlers()
		{
			if (_owner != null && ! _owner.m_isWeb)
			{
				if ( ! _owner.IsDesign) 
				{
					if (_visible)
					{
						_owner.MouseDown += new MouseEventHandler(DorviRo_MouseDown);
						_owner.MouseUp += new MouseEventHandler(DorviRo_MouseUp);
						_owner.MouseMove += new MouseEventHandler(DorviRo_MouseMove);
						_owner.Click += new EventHandler(DorviRo_Click);
						_owner.KeyDown += new KeyEventHandler(_handleKeyDown);
					}
					else
					{
						// Removing a freshly created delegate works because delegates compare
						// equal when they wrap the same method on the same object.
						_owner.MouseDown -= new MouseEventHandler(DorviRo_MouseDown);
						_owner.MouseUp -= new MouseEventHandler(DorviRo_MouseUp);
						_owner.MouseMove -= new MouseEventHandler(DorviRo_MouseMove);
						_owner.Click -= new EventHandler(DorviRo_Click);
						_owner.KeyDown -= new KeyEventHandler(_handleKeyDown);
					}
				}
			}
		}

		/// <summary>
		/// Marks the chart for a full redraw and requests a repaint; without an owner it does
		/// nothing.
		/// </summary>
		internal void InvalidateChart()
		{
			if (_owner != null)
			{
				((baseChart)_owner).Dirty = true;
				_owner.Invalidate();
			}
		}
		#region Rendering

		/// <summary>
		/// A custom ScaleMenu wins, and its getter also resolves a pending design-time name.
		/// Otherwise the default menu is rebuilt from ScaleMenuItems on every call.
		/// </summary>
		private ContextMenu InternalScaleMenu
		{
			get
			{
				if (this.ScaleMenu != null)
					return _menuScale;

				return _createScaleMenu();
			}
		}

		/// <summary>
		/// These four wrappers only tell _drawButtonPart which part to draw.
		/// </summary>
		private void _drawPlus(Graphics g, ScrollHitArea state, MouseButtons buttons)
		{
			_drawButtonPart(g, ScrollPart.IncreaseButton, state, buttons);
		}

		private void _drawMinus(Graphics g, ScrollHitArea state, MouseButtons buttons)
		{
			_drawButtonPart(g, ScrollPart.DecreaseButton, state, buttons);
		}

		private void _drawItem(Graphics g, ScrollHitArea state, MouseButtons buttons)
		{
			_drawButtonPart(g, ScrollPart.ScaleButton, state, buttons);
		}

		private void _drawChunk(Graphics g, ScrollHitArea state, MouseButtons buttons)
		{
			_drawButtonPart(g, ScrollPart.Thumb, state, buttons);
		}

		/// <summary>
		/// Draws one button or the thumb in the state that fits the cursor: cur is the hit area
		/// under the mouse and buttons are the mouse buttons held at that moment. A part with an
		/// empty rectangle, such as a button turned off through Buttons, draws nothing.
		/// </summary>
		private void _drawButtonPart(Graphics g, ScrollPart who, ScrollHitArea cur, MouseButtons buttons)
		{
			Rectangle pos = Rectangle.Empty;
			System.Windows.Forms.ScrollButton btn = ScrollButton.Down;
			switch (who)
			{
				case ScrollPart.DecreaseButton:
					pos = _btnMinusRect;
					// Arrow directions follow the layout. On a vertical bar the decrease button
					// sits at the bottom and points down, the increase button points up, and the
					// scale button points right, toward where its menu opens.
					btn = (IsVertical) ? ScrollButton.Down : ScrollButton.Left;
					break;
				case ScrollPart.IncreaseButton:
					pos = _btnPlusRect;
					btn = (IsVertical) ? ScrollButton.Up : ScrollButton.Right;
					break;
				case ScrollPart.ScaleButton:
					pos = _btnItemRect;
					btn = (IsVertical) ? ScrollButton.Right : ScrollButton.Down;
					break;
				case ScrollPart.Thumb:
					pos = _chunkRect;
					break;
			}

			if (pos.Width == 0 || pos.Height == 0)
				return;

			ButtonState bs = _normalState;
			// A part under the cursor draws checked when the bar is flat and either no button is
			// held or the part is the thumb. Otherwise it draws pushed when the left button is
			// held. Anything else keeps the normal state.
			if ((int)who == (int)cur)
			{
				if (((buttons == MouseButtons.None) || who == ScrollPart.Thumb) && _isFlat)
					bs = _checkedState;
				else if (buttons == MouseButtons.Left)
					bs = _pushedState;
			}

			// Themed drawing maps the chosen state onto a theme part: pushed to Text, checked to
			// Foreground and normal to Background. Here a hovered part with no button held counts
			// as checked even when the bar is not flat.
			if (_xpThemes)
			{
				if ((int)who == (int)cur && buttons == MouseButtons.None)
					bs = _checkedState;

				ThemePart bts = ThemePart.Background;
				if (bs == _pushedState)
					bts = ThemePart.Text;
				else if (bs == _checkedState)
					bts = ThemePart.Foreground;

				if (who == ScrollPart.Thumb)
				{
					_owner.XpTheme.DrawScrollTrack(g, pos, (IsVertical) ? Orientation.Vertical : Orientation.Horizontal, bts);
					_owner.XpTheme.DrawScrollButton(g, pos, (IsVertical) ? Orientation.Vertical : Orientation.Horizontal, bts);
				}
				else
				{
					switch (btn)
					{
						case ScrollButton.Right:
							_owner.XpTheme.DrawThemedScrollBar(g, pos, Orientation.Horizontal, bts, true);
							break;

						case ScrollButton.Left:
							_owner.XpTheme.DrawThemedScrollBar(g, pos, Orientation.Horizontal, bts, false);
							break;

						case ScrollButton.Up:
							_owner.XpTheme.DrawThemedScrollBar(g, pos, Orientation.Vertical, bts, false);
							break;

						case ScrollButton.Down:
							_owner.XpTheme.DrawThemedScrollBar(g, pos, Orientation.Vertical, bts, true);
							break;
					}
				}
			}
			else
			{
				if (who == ScrollPart.Thumb)
				{
					// The thumb gets flat button styling, or a control-coloured fill with a raised
					// 3D border.
					if (_chunkRect.Width <= 0
						|| _chunkRect.Height <= 0)
						return;

					// fill in the interior.
					if (_isFlat)
						_drawButton(g, _chunkRect, bs);
					else
					{
						g.FillRectangle(SystemBrushes.Control, _chunkRect);
						_drawBorder3D(g, _chunkRect, Border3DStyle.Raised);
					}
				}
				else
				{
					_drawScrollButton(g, pos, btn, bs);
				}
			}
		}

		/// <summary>
		/// This method and the three helpers below draw directly when the target has the screen's
		/// DPI. Otherwise they draw into a bitmap of the rectangle's pixel size and then draw that
		/// bitmap into rt. The image then fills the rectangle on a device whose resolution differs
		/// from the screen's.
		/// </summary>
		private void _drawBorder3D(Graphics g, Rectangle rt, Border3DStyle style)
		{
			if (_dpiCorrect)
			{
				ControlPaint.DrawBorder3D(g, rt, style);
				return;
			}

			Bitmap bitmap = null;
			Graphics gBmp = null;

			try
			{
				bitmap = new Bitmap(rt.Width, rt.Height);
				Rectangle rtbmp = new Rectangle(0,0, rt.Width, rt.Height); 
				gBmp = Graphics.FromImage(bitmap);

				ControlPaint.DrawBorder3D(gBmp, rtbmp, style);
				g.DrawImage(bitmap, rt, rtbmp, GraphicsUnit.Pixel);
			}
			finally
			{
				if(gBmp != null)
					gBmp.Dispose();

				if(bitmap != null)
					bitmap.Dispose();
			}
		}

		private void _drawButton(Graphics g, Rectangle rt, ButtonState grfState)
		{
			if (_dpiCorrect)
			{
				ControlPaint.DrawButton(g, rt, grfState);
				return;
			}

			Bitmap bitmap = null;
			Graphics gBmp = null;

			try
			{
				bitmap = new Bitmap(rt.Width, rt.Height);
				Rectangle rtbmp = new Rectangle(0,0, rt.Width, rt.Height); 
				gBmp = Graphics.FromImage(bitmap);

				ControlPaint.DrawButton(gBmp, rtbmp, grfState);
				g.DrawImage(bitmap, rt, rtbmp, GraphicsUnit.Pixel);
			}
			finally
			{
				if(gBmp != null)
					gBmp.Dispose();

				if(bitmap != null)
					bitmap.Dispose();
			}
		}

		private void _drawBorder(Graphics g, Rectangle rt, Color color, ButtonBorderStyle style)
		{
			if (_dpiCorrect)
			{
				ControlPaint.DrawBorder(g, rt, color, style);
				return;
			}

			Bitmap bitmap = null;
			Graphics gBmp = null;

			try
			{
				bitmap = new Bitmap(rt.Width, rt.Height);
				Rectangle rtbmp = new Rectangle(0,0, rt.Width, rt.Height); 
				gBmp = Graphics.FromImage(bitmap);

				ControlPaint.DrawBorder(gBmp, rtbmp, color, style);
				g.DrawImage(bitmap, rt, rtbmp, GraphicsUnit.Pixel);
			}
			finally
			{
				if(gBmp != null)
					gBmp.Dispose();

				if(bitmap != null)
					bitmap.Dispose();
			}
		}

		private void _drawScrollButton(Graphics g, Rectangle rt, ScrollButton type, ButtonState state)
		{
			if (_dpiCorrect)
			{
				ControlPaint.DrawScrollButton(g, rt, type, state);
				return;
			}

			Bitmap bitmap = null;
			Graphics gBmp = null;

			try
			{
				bitmap = new Bitmap(rt.Width, rt.Height);
				Rectangle rtbmp = new Rectangle(0,0, rt.Width, rt.Height); 
				gBmp = Graphics.FromImage(bitmap);

				ControlPaint.DrawScrollButton(gBmp, rtbmp, type, state);
				g.DrawImage(bitmap, rt, rtbmp, GraphicsUnit.Pixel);
			}
			finally
			{
				if(gBmp != null)
					gBmp.Dispose();

				if(bitmap != null)
					bitmap.Dispose();
			}
		}

		/// <summary>
		/// True when any bit of flags is set in Buttons, not only when all of them are.
		/// </summary>
		private bool _hasButtonFlags(AxisScrollBarButtonFlags flags)
		{
			return (((int)_buttonFlags & (int)flags) > 0);
		}

		/// <summary>
		/// Splits rt into the scale button, the two scroll buttons and the track, with each button
		/// a square of Size. Turned-off buttons get Rectangle.Empty, so their zero width or height
		/// drops out of the track arithmetic and the track grows into their place. The thumb is
		/// placed later, in Paint.
		/// </summary>
		internal void LayoutParts(Rectangle rt)
		{
			_scrollBarRect = rt;

			if (_hasButtonFlags(AxisScrollBarButtonFlags.ScaleButton))
			{
				_btnItemRect.Width = _size;
				_btnItemRect.Height = _size;
			}
			else
				_btnItemRect = Rectangle.Empty;

			if (_hasButtonFlags(AxisScrollBarButtonFlags.ScrollButtons))
			{
				_btnPlusRect.Width = _size;
				_btnPlusRect.Height = _size;
				_btnMinusRect.Width = _size;
				_btnMinusRect.Height = _size;
			}
			else
			{
				_btnMinusRect = Rectangle.Empty;
				_btnPlusRect = Rectangle.Empty;
			}

			// Vertical: the scale button is at the top, the increase button under it (or at the
			// top when there is no scale button), the decrease button at the bottom, and the track
			// in between.
			if (IsVertical)
			{
				if (_hasButtonFlags(AxisScrollBarButtonFlags.ScaleButton))
				{
					_btnItemRect.X = rt.Left;
					_btnItemRect.Y = rt.Top;
				}

				if (_hasButtonFlags(AxisScrollBarButtonFlags.ScrollButtons))
				{
					_btnMinusRect.X = rt.Left;
					_btnMinusRect.Y = rt.Bottom - _size;

					_btnPlusRect.X = rt.Left;
					if (_hasButtonFlags(AxisScrollBarButtonFlags.ScaleButton))
						_btnPlusRect.Y = _btnItemRect.Bottom;
					else
						_btnPlusRect.Y = rt.Top;
				}

				_scrollTrackRect.X = rt.X;
				_scrollTrackRect.Width = _size;

				_scrollTrackRect.Y = rt.Y + _btnMinusRect.Height + _btnItemRect.Height;
				// Example: a bar 15 wide and 200 high with all buttons gets a track 200 - 45 = 155
				// high, starting 30 below the top.
				_scrollTrackRect.Height = rt.Height - (_btnItemRect.Height + _btnMinusRect.Height + _btnPlusRect.Height);
			}
            else
            {
				// Horizontal: the scale button is at the left, the decrease button next to it, and
				// the increase button at the right end.
				if (_hasButtonFlags(AxisScrollBarButtonFlags.ScaleButton))
				{
					_btnItemRect.X = rt.Left;
					_btnItemRect.Y = rt.Top;
				}

				if (_hasButtonFlags(_buttonFlags & AxisScrollBarButtonFlags.ScrollButtons))
				{
					if (_hasButtonFlags(AxisScrollBarButtonFlags.ScaleButton))
						_btnMinusRect.X = _btnItemRect.Right;
					else
						_btnMinusRect.X = rt.Left;

					_btnMinusRect.Y = rt.Top;

					_btnPlusRect.X = rt.Right - _size;
					_btnPlusRect.Y = rt.Top;
				}

				_scrollTrackRect.X = rt.X + _btnMinusRect.Width + _btnItemRect.Width;
				// Example: a bar 300 wide with Size 15 and all buttons has its track start 30 from
				// the left and span 300 - 45 = 255.
				_scrollTrackRect.Width = rt.Width - (_btnItemRect.Width + _btnMinusRect.Width + _btnPlusRect.Width);

				_scrollTrackRect.Y = rt.Y;
				_scrollTrackRect.Height = _size;
			}
		}

		/// <summary>
		/// Draws the track, the buttons and the thumb into the rectangle from the last LayoutParts
		/// call. On the way it recomputes the thumb rectangle from Value and Scale, which HitTest
		/// and the rectangle map then use.
		/// </summary>
		internal void Paint(Graphics g)
		{
			// A bar collapsed to a line or less is not drawn.
			if (this._scrollBarRect.Width <= 1 || this._scrollBarRect.Height <= 1)
				return;

			// find out the current mouse position

			MouseButtons buttons = MouseButtons.None;
			ScrollHitArea btnState = ScrollHitArea.None;

			// Web rendering has no live mouse, so every part draws in its normal state.
			if (!_owner.m_isWeb)
			{
				// Since paint can occur only when mouse cursor is within the control area
				// so we can safely assume that it is exactly this control at which cursor is pointing.

				Point pt = Control.MousePosition;
				pt = _owner.PointToClient(pt);
				buttons = Control.MouseButtons;
				btnState = this.HitTest(pt.X, pt.Y);
			}
			
			_updateXpTheme();

			// DPI is checked for each Graphics. On a mismatch, theming is dropped for this pass
			// and the ControlPaint helpers take the bitmap path.
			this._dpiCorrect = _isDpiCorrect(g);
			if (!_dpiCorrect) this._xpThemes = false;
			if (_xpThemes)
			{
				_owner.XpTheme.DrawScrollThumb(g, _scrollTrackRect, (IsVertical) ? Orientation.Vertical : Orientation.Horizontal, ThemePart.Background, true);
			}
			else
			{
				if (_isFlat)
					g.FillRectangle(SystemBrushes.ControlDark, _scrollTrackRect);
				else
				{
					g.FillRectangle(SystemBrushes.ScrollBar, _scrollTrackRect);
					_drawBorder(g, _scrollTrackRect, SystemColors.ControlDark, ButtonBorderStyle.Solid);
				}
			}

			// The track background goes first and the thumb last, so the thumb sits on top of the
			// track fill.
			_drawItem(g, btnState, buttons);
			_drawMinus(g, btnState, buttons);
			_drawPlus(g, btnState, buttons);

			if (IsVertical)
			{
				_chunkRect.X = _scrollTrackRect.X;
				_chunkRect.Width = _scrollTrackRect.Width;

				double height = _scale * _scrollTrackRect.Height;
				double scale = _scale;
				// A thumb shorter than 10 pixels is grown to 10, and scale is raised to match so
				// the thumb still reaches the far end at Value 1. A 200-pixel track at Scale 0.02
				// gives 4 pixels, so height becomes 10 and scale becomes 10 / 4 * 0.02 = 0.05. The
				// offset at Value 1 is then 0.95 * 200 = 190, which puts the thumb flush with the
				// top.
				if (height < 10.0)
				{
					scale = 10.0 / height * _scale;
					height = 10.0;
				}

				_chunkRect.Height = (int)Math.Round(height);

				// On a normal axis the vertical thumb rises from the bottom as Value grows; on a
				// reversed axis it moves down from the top.
				if (_axis.IsReversed())
					_chunkRect.Y = _scrollTrackRect.Top + (int)Math.Round((1 - scale) * _value * _scrollTrackRect.Height);
				else
					_chunkRect.Y = _scrollTrackRect.Bottom - _chunkRect.Height - (int)Math.Round((1 - scale) * _value * _scrollTrackRect.Height);
			}
            else
            {
				double width = _scale * _scrollTrackRect.Width;
				double scale = _scale;
				// Same 10-pixel floor as in the vertical case.
				if (width < 10.0)
				{
					scale = 10.0 / width * _scale;
					width = 10.0;
				}

				_chunkRect.Width = (int)Math.Round(width);
				// Horizontally, a normal axis moves the thumb right as Value grows, and a reversed
				// axis moves it left from the right end.
				if (_axis.IsReversed())
					_chunkRect.X = _scrollTrackRect.Right - (int)Math.Round((1 - scale) * _value * _scrollTrackRect.Width) - _chunkRect.Width;
				else
					_chunkRect.X = _scrollTrackRect.X + (int)Math.Round((1 - scale) * _value * _scrollTrackRect.Width);

				_chunkRect.Y = _scrollTrackRect.Y;
				_chunkRect.Height = _scrollTrackRect.Height;
			}

			_drawChunk(g, btnState, buttons);
		}

		/// <summary>
		/// Tests the buttons first, then the thumb, then the scale button, then the track. Empty
		/// rectangles contain no point, so absent parts never match. Points on the track split at
		/// the thumb into a decrease side and an increase side.
		/// </summary>
		internal ScrollHitArea HitTest(int x, int y)
		{
			if (_btnMinusRect.Contains(x, y))
				return ScrollHitArea.DecreaseButton;
			if (_btnPlusRect.Contains(x, y))
				return ScrollHitArea.IncreaseButton;
			if (_chunkRect.Contains(x, y))
				return ScrollHitArea.Thumb;
			if (_btnItemRect.Contains(x, y))
				return ScrollHitArea.ScaleButton;
			if (_scrollTrackRect.Contains(x, y))
			{
				// Vertically, the decrease side is everything above the thumb's bottom edge; the
				// thumb itself was already caught above. Before the first Paint the thumb
				// rectangle sits at 0, so track points fall on the increase side.
				if (IsVertical)
				{
					if (y < _chunkRect.Bottom)
						return ScrollHitArea.LargeDecrease;
					else
						return ScrollHitArea.LargeIncrease;
				}
                else
                {
					if (x < _chunkRect.Left)
						return ScrollHitArea.LargeDecrease;
					else
						return ScrollHitArea.LargeIncrease;
				}
			}

			return ScrollHitArea.None;
		}

		#endregion rendering

		#region event handlers

		/// <summary>
		/// With no button held it hot-tracks, for flat or themed bars only. With the left button
		/// held after a press on the thumb, it drags the thumb.
		/// </summary>
		private void _OnMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
			{
				// hot-track display state

				if (_isFlat || _xpThemes)
				{
					ScrollHitArea cur = this.HitTest(e.X, e.Y);
					ScrollPart newSpot = ScrollPart.None;
					// Hit areas numbered up to Thumb map onto ScrollPart by value; any area
					// numbered past it becomes None.
					if ((int) cur <= (int) ScrollPart.Thumb)
						newSpot = (ScrollPart) cur;

					if (newSpot != _scrollHotSpot)
					{
						// Only the newly hot part and the previously hot part are redrawn,
						// straight onto a Graphics of the chart rather than through a full
						// invalidation. The old part draws normal because cur no longer matches
						// it.
						Graphics g = _owner.CreateGraphics();
						this._drawButtonPart(g, newSpot, cur, e.Button);
						this._drawButtonPart(g, _scrollHotSpot, cur, e.Button);
						g.Dispose();

						_scrollHotSpot = newSpot;
					}

				}
			}
			else if (!_chunkPoint.IsEmpty)
			{
				if (e.Button == MouseButtons.Left)
				{
					// dragging size grip
                    double factor;
                    // The pixel movement becomes a fraction of the track. Vertically it is
                    // measured upward, since up means a higher Value on a normal axis.
                    if (IsVertical)
                        factor = (double)(_chunkPoint.Y - e.Y) / _scrollTrackRect.Height;
                    else
                        factor = (double)(e.X - _chunkPoint.X) / _scrollTrackRect.Width;

					if (factor != 0.0)
					{
						// Value covers only (1 - Scale) of the track, so the fraction is divided
						// by that. On a 200-pixel track at Scale 0.2, a 16-pixel drag is 0.08 of
						// the track and moves Value by 0.1, which matches the thumb's 16-pixel
						// shift in Paint.
						factor = factor * 1 / (1 - _scale);
						Value += _axis.IsReversed() ? -factor : factor;
						// The anchor follows the cursor so that the next move adds only the new
						// delta. It moves even when Value's clamp has held the thumb at an end.
						_chunkPoint.X = e.X;
						_chunkPoint.Y = e.Y;
					}
				}
			}
		}

		/// <summary>
		/// Reports true without an owner, or while neither chart group holds a series.
		/// </summary>
		private bool _isLoading()
		{
			if (_owner != null)
			{
				if (_owner.ChartGroups.Group0.ChartData.SeriesList.Count > 0
					|| _owner.ChartGroups.Group1.ChartData.SeriesList.Count > 0)
					return false;
			}
			return true;
		}

		// Written from its callers (the mouse-down and mouse-up handlers below): a left press on a button or on the
		// track scrolls once and starts the repeat timer (which scrolls on while the button stays down over the
		// same part), a press on the thumb starts dragging it (see _OnMouseMove); the release ends both.
		private void _OnMouseButton(MouseEventArgs e, bool up)
		{
			if (e.Button != MouseButtons.Left)
				return;
			if (up)
			{
				Timer.Stop();
				_timerHitArea = ScrollHitArea.None;
				_chunkPoint = Point.Empty;
				return;
			}
			ScrollHitArea hit = HitTest(e.X, e.Y);
			switch (hit)
			{
				// Records where the thumb was grabbed; a non-empty anchor is what lets
				// _OnMouseMove drag.
				case ScrollHitArea.Thumb:
					_chunkPoint = new Point(e.X, e.Y);
					break;
				case ScrollHitArea.DecreaseButton:
				case ScrollHitArea.IncreaseButton:
				case ScrollHitArea.LargeDecrease:
				case ScrollHitArea.LargeIncrease:
					// The first step happens on the press itself; the timer only repeats it after
					// its interval.
					_doScroll(hit);
					_timerHitArea = hit;
					Timer.Start();
					break;
			}
		}

		/// <summary>
		/// The three mouse handlers ignore events while the bar is effectively hidden, for example
		/// by a pie group or a log scale, even though they stay hooked.
		/// </summary>
		private void DorviRo_MouseDown(object sender, MouseEventArgs e)
		{
			if (!IsVisible) return;
			_OnMouseButton(e, false);
		}

		private void DorviRo_MouseUp(object sender, MouseEventArgs e)
		{
			if (!IsVisible) return;
			_OnMouseButton(e, true);
		}

		private void DorviRo_MouseMove(object sender, MouseEventArgs e)
		{
			if (!IsVisible) return;
			_OnMouseMove(e);
		}

		/// <summary>
		/// Not gated by IsVisible: it shows the scale menu whenever the click position falls inside
		/// the scale button's rectangle.
		/// </summary>
		private void DorviRo_Click(object sender, EventArgs e)
		{
			Point pt = Control.MousePosition;
			pt = _owner.PointToClient(pt);
			ScrollHitArea btnState = HitTest(pt.X, pt.Y);
			if (btnState == ScrollHitArea.ScaleButton)
			{
				ContextMenu menu = InternalScaleMenu;
				if (menu != null)
				{
					Point np;
					// The menu opens at the button's right edge on a vertical bar and under the
					// button on a horizontal one, in chart client coordinates.
					if (IsVertical)
						np = new Point(_btnItemRect.Right, _btnItemRect.Top);
					else
						np = new Point(_btnItemRect.Left, _btnItemRect.Bottom);
					menu.Show(_owner, np);
				}
			}
		}
		/// <summary>
		/// Arrow keys act only when Cursor is among ScrollKeys, and only along the bar's own
		/// direction. A reversed axis flips the sign, and the event is marked handled only when the
		/// key applies to this bar.
		/// </summary>
		private void _handleKeyDown(object sender, KeyEventArgs e)
		{
			if ((_scrollKeys & ScrollKeyFlags.Cursor) > 0)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						if (IsVertical)
						{
							Value += _axis.IsReversed() ? -Step : Step;
							e.Handled = true;
						}
						break;
					case Keys.Down:
						if (IsVertical)
						{
							Value -= _axis.IsReversed() ? -Step : Step;
							e.Handled = true;
						}
						break;
					case Keys.Left:
						if (!this.IsVertical) 
						{
							Value -= _axis.IsReversed() ? -Step : Step;
							e.Handled = true;
						}
						break;
					case Keys.Right:
						if (!this.IsVertical)
						{
							Value += _axis.IsReversed() ? -Step : Step;
							e.Handled = true;
						}
						break;
				}
			}
		}
		/// <summary>
		/// Applies the ScaleMenuItems entry at the clicked item's index. Scale is set only for
		/// values in (0, 1] and Value only for values in [0, 1], so a default item, which has Value
		/// -1, changes only the zoom. Scale goes first, and each setter that changes its field
		/// pushes the range to the axis.
		/// </summary>
		private void _menu_Item_Click(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				// Indexes line up because _createScaleMenu adds one menu item per collection item,
				// in order. An item that is not in the default menu gives -1 and is ignored.
				int index = _defMenuScale.MenuItems.IndexOf(item);
				if (index >= 0 && index < _menuItemsScale.Count)
				{
					if (_menuItemsScale[index].Scale > 0
						&& _menuItemsScale[index].Scale <= 1.0)
						Scale = _menuItemsScale[index].Scale;
					if (_menuItemsScale[index].Value >= 0.0
						&& _menuItemsScale[index].Value <= 1.0)
						Value = _menuItemsScale[index].Value;
				}
			}
		}

		#endregion event handlers

		#region Initializations
		/// <summary>
		/// Rebuilds the default menu from ScaleMenuItems each time it is requested, reusing one
		/// ContextMenu object. An item is disabled only when neither its Scale nor its Value is in
		/// range, since either one alone gives the click handler something to apply.
		/// </summary>
		private ContextMenu _createScaleMenu()
		{
			// Do not dispose _defMenuScale here because _menuScale may be assigned already.

			if (_defMenuScale == null)
				_defMenuScale = new ContextMenu();
			_defMenuScale.MenuItems.Clear();

			foreach (ScaleMenuItem sm in this.ScaleMenuItems)
			{
				MenuItem mi = _defMenuScale.MenuItems.Add(sm.Text, new EventHandler(this._menu_Item_Click));
				if (sm.Scale <= 0.0 || sm.Scale > 1.0)
				{
					// scale disabled
					if (sm.Value < 0.0 || sm.Value > 1.0)
					{
						// value disabled
						mi.Enabled = false;
					}
				}
			}

			return _defMenuScale;
		}


		/// <summary>
		/// Defines properties of items in the scroll bar scale menu. 
		/// </summary>
		public class ScaleMenuItem: ICloneable
		{
			/// <summary>
			/// Creates a new instance of the <see cref="ScaleMenuItem"/> class.
			/// </summary>
			public ScaleMenuItem()
			{
			}

			/// <summary>
			/// Creates a new instance of the <see cref="ScaleMenuItem"/> class with the given parameters.
			/// </summary>
			/// <param name="scale">Scale that the menu item sets</param>
			/// <param name="text">Text of the menu item</param>
			public ScaleMenuItem(double scale, string text)
			{
				_scale = scale;
				_text = text;
			}

			/// <summary>
			/// Copies all three fields into a new item.
			/// </summary>
			object ICloneable.Clone()
			{
				ScaleMenuItem target = new ScaleMenuItem();
				target._scale = this._scale;
				target._text = this._text;
				target._value = this._value;
				return target;
			}

			/// <summary>
			/// The defaults, Scale 0 and Value -1, fall outside the ranges the click handler
			/// accepts, so a new item sets nothing until one of them is given.
			/// </summary>
			private double _scale = 0.0;
			private double _value = -1.0;
			private string _text = string.Empty;

			/// <summary>
			/// Specifies the scale that the menu item sets
			/// </summary>
			[DefaultValue(0), 
			XmlAttribute,
			Localized("Gets or sets the scale that corresponds to the menu item.")]
			public double Scale
			{
				get
				{
					return _scale;
				}
				set
				{
					_scale = value;
				}
			}

			/// <summary>
			/// Specifies the text of the menu item
			/// </summary>
			[DefaultValue(""), 
			XmlAttribute,
			Localized("Gets or sets the text of menu item.")]
			public string Text
			{
				get
				{
					return _text;
				}
				set
				{
					_text = value;
				}
			}
			/// <summary>
			/// Specifies the value that the menu item sets.
			/// </summary>
			[DefaultValue(-1.0), 
			XmlAttribute,
			Localized("Gets or sets the value that corresponds to the menu item.")]
			public double Value
			{
				get
				{
					return _value;
				}
				set
				{
					_value = value;
				}
			}

			/// <summary>
			/// Method. (internal use only.)
			/// </summary>
			public override string ToString()
			{
				// Falls back to the type name when the item has no text.
				if (_text != null && _text.Length > 0)
					return _text;
				return "ScaleMenuItem";
			}
		}

		/// <summary>
		/// <see cref="ScaleMenuItemCollection"/> editor in the VS Forms designer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public class ScaleMenuItemCollectionEditor : c1CollectionEditor
		{
			public ScaleMenuItemCollectionEditor(System.Type type) : base(type)
			{
			}

			/// <summary>
			/// Method. (internal use)
			/// </summary>
			/// <param name="context"></param>
			/// <param name="provider"></param>
			/// <param name="value"></param>
			/// <returns></returns>
			override public object EditValue(System.ComponentModel.ITypeDescriptorContext context,
				IServiceProvider provider, object value)
			{
				// SaveItems runs on the edited value before the base editor opens.
				SaveItems(value);

				return base.EditValue(context, provider, value);
			}

			/// <summary>
			/// Method. (internal use)
			/// </summary>
			/// <param name="sender"></param>
			/// <param name="e"></param>
			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				// Cancel calls RestoreItems on the stored value and does not call the base
				// handler.
				RestoreItems(m_value);
			}
		}

		/// <summary>
		/// Collection of <see cref="ScaleMenuItem"/> objects.
		/// </summary>
		[EditorAttribute(typeof(ScaleMenuItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public class ScaleMenuItemCollection : CollectionBase
		{
			/// <summary>
			/// Method. (internal use)
			/// </summary>
			public ScaleMenuItemCollection()
			{
			}

			/// <summary>
			/// Recognises exactly what AddDefaultItems builds: four items in this order, with these
			/// scales, Value -1 and these texts. Changing one list without the other makes the
			/// defaults serialize.
			/// </summary>
			internal bool IsDefault
			{
				get
				{
					if (this.Count != 4)
						return false;
					if (this[0].Scale != 1.0 || this[0].Value != -1.0 || this[0].Text != "1:1")
						return false;
					if (this[1].Scale != 0.5 || this[1].Value != -1.0 || this[1].Text != "1:2")
						return false;
					if (this[2].Scale != 0.2 || this[2].Value != -1.0 || this[2].Text != "1:5")
						return false;
					if (this[3].Scale != 0.1 || this[3].Value != -1.0 || this[3].Text != "1:10")
						return false;
					return true;
				}
			}

			internal void AddDefaultItems()
			{
				this.Add(1.0, "1:1");
				this.Add(0.5, "1:2");
				this.Add(0.2, "1:5");
				this.Add(0.1, "1:10");
			}

			/// <summary>
			/// Method. (internal use)
			/// </summary>
			public ScaleMenuItem this[int i]
			{
				get
				{
					return (ScaleMenuItem)List[i];
				}
			}

			/// <summary>
			/// Adds a <see cref="ScaleMenuItem"/> object to the collection.
			/// </summary>
			/// <param name="scale"><see cref="ScaleMenuItem.Scale"/> of the created <see cref="ScaleMenuItem"/> object.</param>
			/// <param name="text"><see cref="ScaleMenuItem.Text"/> of the created <see cref="ScaleMenuItem"/> object.</param>
			/// <returns></returns>
			public int Add(double scale, string text)
			{
				// Items added this way keep Value -1, so they set only the scale.
				return List.Add(new ScaleMenuItem(scale, text));
			}

			/// <summary>
			/// Adds a <see cref="ScaleMenuItem"/> object to the collection.
			/// </summary>
			/// <param name="smi"><see cref="ScaleMenuItem"/> object to add.</param>
			public int Add(ScaleMenuItem smi)
			{
				return List.Add(smi);
			}

			/// <summary>
			/// Inserts a <see cref="ScaleMenuItem"/> object to the collection.
			/// </summary>
			/// <param name="index">Index to insert the object into.</param>
			/// <param name="smi"><see cref="ScaleMenuItem"/> object to add.</param>
			public void Insert(int index, ScaleMenuItem smi)
			{
				List.Insert(index, smi);
			}

			/// <summary>
			/// Removes a <see cref="ScaleMenuItem"/> object from the collection.
			/// </summary>
			/// <param name="smi"><see cref="ScaleMenuItem"/> object to remove.</param>
			public void Remove(ScaleMenuItem smi)
			{
				List.Remove(smi);
			}

			/// <summary>
			/// Determines whether the collection contains an item.
			/// </summary>
			/// <param name="smi"><see cref="ScaleMenuItem"/> object to check for existence in the collection.</param>
			/// <returns></returns>
			public bool Contains(ScaleMenuItem smi)
			{
				return List.Contains(smi);
			}

			/// <summary>
			/// Copies items from this collection to the given array.
			/// </summary>
			/// <param name="array">Array to receive items.</param>
			/// <param name="index">Index to begin copy from.</param>
			public void CopyTo(ScaleMenuItem[] array, int index)
			{
				((ICollection)List).CopyTo(array, index);
			}

			/// <summary>
			/// Returns index of an item in the collection.
			/// </summary>
			/// <param name="smi"><see cref="ScaleMenuItem"/> object to search.</param>
			public int IndexOf(ScaleMenuItem smi)
			{
				return List.IndexOf(smi);
			}
		}

		#region Saving load for web
		/// <summary>
		/// True only when each of these settings equals its field initializer and ScaleMenuItems
		/// would not be serialized. ResetToDefaults writes these same values back, so the two
		/// methods must be changed together.
		/// </summary>
		internal bool HasDefaultSettings()
		{
			if (_visible)
				return false;

			if (_alignment != StringAlignment.Center)
				return false;

			if (_buttonFlags != AxisScrollBarButtonFlags.ScaleAndScrollButtons)
				return false;

			if (_value != 0.0)
				return false;

			if (this._scrollKeys != ScrollKeyFlags.None)
				return false;

			if (_max != 0.0)
				return false;
			if (_min != 0.0)
				return false;
			if (_scale != 1.0)
				return false;
			if (_step != 0.1)
				return false;

			if (_size != 15)
				return false;
			if (_appearance != ScrollBarAppearanceEnum.Normal)
				return false;

			if (ShouldSerializeScaleMenuItems())
				return false;

			return true;
		}

		/// <summary>
		/// Restores the field defaults without repainting or pushing a range to the axis. The scale
		/// items are dropped and are rebuilt on next access. Visibility goes through
		/// ResetVisibility so that the chart handlers are unhooked.
		/// </summary>
		internal void ResetToDefaults()
		{
			ResetVisibility();
			_alignment = StringAlignment.Center;
			_buttonFlags = AxisScrollBarButtonFlags.ScaleAndScrollButtons;

			_value = 0.0;
			this._scrollKeys = ScrollKeyFlags.None;
			_max = 0.0;
			_min = 0.0;
			_scale = 1.0;
			_step = 0.1;

			_size = 15;
			_appearance = ScrollBarAppearanceEnum.Normal;
			_menuItemsScale = null;
			_isEmptyScales = false;
		}
		#endregion serial
		#endregion
	}
}
