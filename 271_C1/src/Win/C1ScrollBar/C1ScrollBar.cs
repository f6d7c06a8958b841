/*
 * A self-drawn scroll bar control that keeps its own value range and does its own hit-testing,
 * auto-repeat and painting. Render recomputes the part rectangles in UpdateLayout only when
 * needed. UpdatePartStates, the mouse handlers and three renderers (theme-styled, uxtheme visual
 * styles and classic ControlPaint) all read those shared rectangles and per-part states. Changes
 * go through SetDirty or Redraw, which only set flags and invalidate. OnPaint then renders into a
 * cached bitmap and, when smooth transitions are on, cross-fades from the previous frame. Arrow
 * and track presses scroll once and start a repeat timer, thumb drags map pixel offsets to values,
 * and ThemeChanged loads style data from a theme.
 */
using C1.Win.C1Themes.Shared;
using C1.Win.C1ScrollBar.Style;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.C1ScrollBar
{
	/// <summary>
	/// The orientation is fixed at construction. Value, Minimum and Maximum are kept as plain
	/// integers, and LargeChange sets both the thumb length and the highest value a click or drag
	/// can reach (Maximum - LargeChange + 1).
	/// </summary>
	[ToolboxItem(false)]
	public class C1ScrollBar : Control, IC1ThemeControl
	{
		/// <summary>
		/// Fill for track segments in the classic renderer. The pressed color below replaces it on
		/// whichever segment is held down.
		/// </summary>
		private static readonly Color NormalTrackColor = Color.FromArgb(0xff, 0xe9, 0xe7, 0xe3);
		private static readonly Color PressedTrackColor = Color.FromArgb(0xff, 0x15, 0x17, 0x1b);

		/// <summary>
		/// Visual state of one part. Hover means the pointer is somewhere inside the active bounds
		/// but not on this part. Hot means the pointer is on this part. Pressed is set by the mouse
		/// handlers while the left button holds the part. Disabled covers every part at once when
		/// scrolling is impossible.
		/// </summary>
		private enum PartState
		{
			Normal,
			Hot,
			Pressed,
			Disabled,
			Hover
		}

		/// <summary>
		/// Left, Right, Up and Down only pick the matching arrow theme states in GetPartState.
		/// LowerArrow through UpperTrack, and Thumb, name the part being pressed or auto-repeated.
		/// Track is the whole track when no thumb is shown.
		/// </summary>
		private enum SBPart
		{
			None,
			Left,
			Right,
			Up,
			Down,
			Thumb,
			LowerArrow,
			LowerTrack,
			UpperTrack,
			UpperArrow,
			Track
		}

		/// <summary>
		/// Part and state ids for the "SCROLLBAR" theme class that DrawSystemSB passes to
		/// DrawThemeBackground, plus a rectangle struct with the Win32 RECT field layout.
		/// </summary>
		private static class Win32
		{
			// Scrollbar part parts ID
			internal const int SBP_ARROWBTN = 1;
			internal const int SBP_THUMBBTNHORZ = 2;
			internal const int SBP_THUMBBTNVERT = 3;
			internal const int SBP_LOWERTRACKHORZ = 4;
			internal const int SBP_UPPERTRACKHORZ = 5;
			internal const int SBP_LOWERTRACKVERT = 6;
			internal const int SBP_UPPERTRACKVERT = 7;
			internal const int SBP_GRIPPERHORZ = 8;
			internal const int SBP_GRIPPERVERT = 9;

			// ARROWBTN state parts ID
			internal const int ABS_UPNORMAL = 1;
			internal const int ABS_UPHOT = 2;
			internal const int ABS_UPPRESSED = 3;
			internal const int ABS_UPDISABLED = 4;

			internal const int ABS_DOWNNORMAL = 5;
			internal const int ABS_DOWNHOT = 6;
			internal const int ABS_DOWNPRESSED = 7;
			internal const int ABS_DOWNDISABLED = 8;

			internal const int ABS_LEFTNORMAL = 9;
			internal const int ABS_LEFTHOT = 10;
			internal const int ABS_LEFTPRESSED = 11;
			internal const int ABS_LEFTDISABLED = 12;

			internal const int ABS_RIGHTNORMAL = 13;
			internal const int ABS_RIGHTHOT = 14;
			internal const int ABS_RIGHTPRESSED = 15;
			internal const int ABS_RIGHTDISABLED = 16;

			internal const int ABS_UPHOVER = 17;
			internal const int ABS_DOWNHOVER = 18;
			internal const int ABS_LEFTHOVER = 19;
			internal const int ABS_RIGHTHOVER = 20;

			// SCROLL BAR states
			internal const int SCRBS_NORMAL = 1;
			internal const int SCRBS_HOT = 2;
			internal const int SCRBS_PRESSED = 3;
			internal const int SCRBS_DISABLED = 4;
			internal const int SCRBS_HOVER = 5;

			/// <summary>
			/// Stores edges rather than a size, so Width and Height are derived as right - left and
			/// bottom - top.
			/// </summary>
			internal struct RECT
			{
				public int left;
				public int top;
				public int right;
				public int bottom;

				public RECT(Rectangle source)
				{
					this.left = source.Left;
					this.top = source.Top;
					this.right = source.Right;
					this.bottom = source.Bottom;
				}

				/// <summary>
				/// Converts a size to edges. For example, (10, 5, 20, 8) gives right 30 and bottom
				/// 13.
				/// </summary>
				public RECT(int x, int y, int width, int height)
				{
					this.left = x;
					this.top = y;
					this.right = this.left + width;
					this.bottom = this.top + height;
				}

				public int Width
				{
					get { return this.right - this.left; }
				}

				public int Height
				{
					get { return this.bottom - this.top; }
				}
			}
		}

		/// <summary>
		/// Only two members use these uxtheme entry points: ThemesAvailable and DrawSystemSB.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static class NativeMethods
		{
			[DllImport("uxtheme.dll", ExactSpelling = true)]
			internal static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref Win32.RECT pRect, IntPtr pClipRect);
			[DllImport("uxtheme.dll", ExactSpelling = true)]
			internal static extern bool IsAppThemed();
			[DllImport("uxtheme.dll", ExactSpelling = true)]
			internal static extern bool IsThemeActive();
			[DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
			internal static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);
			[DllImport("uxtheme.dll", ExactSpelling = true)]
			internal static extern int CloseThemeData(IntPtr hTheme);
		}

		/// <summary>
		/// During a thumb drag, if the pointer moves more than this many pixels across the bar's
		/// axis, the drag offset counts as zero. The thumb and value then return to where the drag
		/// started, until the pointer comes back within range.
		/// </summary>
		private const int MaxDistanceToThumb = 150;
		private ScrollBarStyle _style;
		/// <summary>
		/// Strip covered by the inner margin in styled mode, painted with the margin brush. It is
		/// empty in system mode.
		/// </summary>
		private Rectangle _marginBounds;
		/// <summary>
		/// Area inside the margins that holds both arrows and the track. Presses outside it are not
		/// handled, and a pointer outside it leaves every part Normal.
		/// </summary>
		private Rectangle _activeBounds;
		private Rectangle _lowerArrBounds;
		private Rectangle _upperArrBounds;
		/// <summary>
		/// Hit-test rectangle of the thumb, spanning the full track thickness. Track segments end
		/// at its edges.
		/// </summary>
		private Rectangle _thumbActiveBounds;
		/// <summary>
		/// Drawn thumb rectangle, inset from the active thumb bounds by the thumb padding. The
		/// offset between the two is kept whenever the thumb moves.
		/// </summary>
		private Rectangle _thumbBounds;
		private PartState _lowerArrState;
		private PartState _upperArrState;
		private PartState _lowerTrackState;
		private PartState _upperTrackState;
		private PartState _trackState;

		private PartState _thumbState;
		/// <summary>
		/// Key prefixes for theme values. UpdateStyle joins a section, an optional state folder and
		/// a value name into one path.
		/// </summary>
		private const string sRoot = @"C1ScrollBar\";
		private const string sCommon = @"C1ScrollBar\Common\";
		private const string sTrack = @"C1ScrollBar\Track\";
		private const string sButtons = @"C1ScrollBar\Buttons\";
		private const string sThumb = @"C1ScrollBar\Thumb\";
		private const string sDefault = @"Default\";
		private const string sDisabled = @"Disabled\";
		private const string sHot = @"Hot\";
		private const string sHotPressed = @"HotPressed\";
		private const string sHover = @"Hover\";
		/// <summary>
		/// Converts Stopwatch ticks to 100-nanosecond units, the unit _aniDuration uses. For
		/// example, a 3,000,000 Hz stopwatch gives a coefficient of about 3.33. It stays 1.0 when
		/// the stopwatch is not high resolution.
		/// </summary>
		private static double _timestampCoef = 1.0;
		/// <summary>
		/// Auto-repeat timer for held arrows and track segments. It first waits the
		/// FirstScrollDelay interval, then ticks at the repeat interval.
		/// </summary>
		private System.Windows.Forms.Timer _timer;
		/// <summary>
		/// Thread-pool timer that drives cross-fade frames every 25 ms. It is created on the first
		/// animated paint and disposed with the control.
		/// </summary>
		private System.Threading.Timer _aniTimer;
		/// <summary>
		/// None until the first repeat tick after a press, which latches the pressed part here so
		/// later ticks know which bounds to test.
		/// </summary>
		private SBPart _autoScrollPart;
		/// <summary>
		/// Part that received the left-button press, or None. It routes mouse moves, mouse up and
		/// PerformClick.
		/// </summary>
		private SBPart _pressedPart;
		/// <summary>
		/// Pointer position at the start of the thumb drag. Later moves are measured from it.
		/// </summary>
		private Point _thumbClickXY;
		/// <summary>
		/// Thumb location at the start of the drag. The pixel delta is added to it to place the
		/// thumb.
		/// </summary>
		private Point _thumbClickAB;
		/// <summary>
		/// Value at the start of the drag, capped at Maximum - LargeChange + 1. The drag's value
		/// delta is added to it.
		/// </summary>
		private int _thumbValue;
		private int _value;
		private int _minimum;
		private int _maximum = 100;
		private int _smallChange = 1;
		private int _largeChange = 10;
		/// <summary>
		/// Start time of the current cross-fade, in the same 100 ns units as GetTimestamp.
		/// </summary>
		private long _aniStartTick;
		/// <summary>
		/// Fade length in 100 ns units. UpdateLayout multiplies the style constant by 10,000, so a
		/// constant of 150 gives 1,500,000.
		/// </summary>
		private long _aniDuration;

		private bool _animating;
		/// <summary>
		/// Blend weight of the frame last copied into the bitmap, from 1 to 256. It is set to 256
		/// when a fade starts, which also marks that no blended frame has been produced yet.
		/// </summary>
		private uint _lastAniK;
		/// <summary>
		/// Pixel buffers for the cross-fade. Prev holds the starting frame, Next the target frame,
		/// and Last the frame currently shown. The buffers swap roles instead of copying. They
		/// exist only while SmoothTransitions is on.
		/// </summary>
		private int[] _bmpPixelsPrev;
		private int[] _bmpPixelsNext;
		private int[] _bmpPixelsLast;
		private Rectangle _bmpRect;
		private Bitmap _bmp;
		/// <summary>
		/// When set, the next Render recomputes all part rectangles before drawing.
		/// </summary>
		private bool _dirtyLayout = true;
		/// <summary>
		/// When set, the next render is shown at once without fading. Redraw ORs into it, so a
		/// pending immediate request is not lost.
		/// </summary>
		private bool _immediateRedraw = true;
		/// <summary>
		/// When set, the next paint re-renders into the bitmap. Otherwise a paint only advances the
		/// fade or redraws the cached bitmap.
		/// </summary>
		private bool _invalidated = true;
		private bool _vertical;
		private bool _useSystemStyle;
		private bool _thumbVisible;
		/// <summary>
		/// Set by UpdatePartStates when the control is disabled or the range is smaller than
		/// LargeChange. It hides the thumb and blocks presses.
		/// </summary>
		private bool _disabledScroll;
		/// <summary>
		/// Set by UpdateLayout when the client area is too small for both arrows. Renderers then
		/// fill the background only, and the part rectangles keep their previous values.
		/// </summary>
		private bool _empty;
		private bool _smoothTransitions = true;

		private static bool _osSupportsThemes;
		/// <summary>
		/// The feature probe is wrapped so that a failing check just leaves themes reported as
		/// unsupported.
		/// </summary>
		static C1ScrollBar()
		{
			try { _osSupportsThemes = OSFeature.Feature.IsPresent(OSFeature.Themes); }
			catch { }

			if (Stopwatch.IsHighResolution)
			{
				_timestampCoef = 1.0e+7 / Stopwatch.Frequency;
			}
		}

		/// <summary>
		/// True only when the OS supports themes and both the application and the current session
		/// are themed. Any exception from the native checks yields false.
		/// </summary>
		private static bool ThemesAvailable
		{
			get
			{ 
				bool res = false;
				try { res = _osSupportsThemes && NativeMethods.IsAppThemed() && NativeMethods.IsThemeActive(); }
				catch { }
				return res;
			}
		}

		/// <summary>
		/// Opaque and AllPaintingInWmPaint, together with the WM_ERASEBKGND handling, leave every
		/// pixel to OnPaint. Built-in double buffering is off because OnPaint already draws from
		/// its own bitmap. Any style change marks the layout dirty.
		/// </summary>
		public C1ScrollBar(bool vertical)
		{
			_vertical = vertical;

			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			SetStyle(ControlStyles.StandardClick, false);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.UseTextForAccessibility, false);

			TabStop = false;
			_style = new ScrollBarStyle();
			_style.StyleChanged += delegate { SetDirty(); };
			_timer = new System.Windows.Forms.Timer();
			_timer.Tick += Timer_Tick;
		}

		/// <summary>
		/// Releases the repeat timer, the fade bitmap and buffers, the animation timer and the
		/// style. Each reference is nulled so a repeated call does nothing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}

				ClearBitmaps();

				if (_aniTimer != null)
				{
					_aniTimer.Dispose();
					_aniTimer = null;
				}

				if (_style != null)
				{
					_style.Dispose();
					_style = null;
				}
			}

			base.Dispose(disposing);
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScrollBarStyle Style
		{
			get { return _style; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool VerticalScroll
		{
			get { return _vertical; }
		}

		/// <summary>
		/// Switching modes changes how UpdateLayout measures arrows, margins and thumb size, so the
		/// layout is marked dirty.
		/// </summary>
		[DefaultValue(false)]
		public bool UseSystemStyle
		{
			get { return _useSystemStyle; }
			set
			{
				if (_useSystemStyle != value)
				{
					_useSystemStyle = value;
					SetDirty();
				}
			}
		}

		/// <summary>
		/// The bitmap is dropped because the pixel buffers are allocated only while smoothing is
		/// on. The next paint reallocates them to match the new setting and shows the result
		/// without fading.
		/// </summary>
		[DefaultValue(true)]
		public bool SmoothTransitions
		{
			get
			{ 
				return _smoothTransitions; 
			}
			set
			{
				if (_smoothTransitions != value)
				{
					_smoothTransitions = value;
					ClearBitmaps();
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value to be added to or subtracted from the <see cref="Value"/> property when the scroll box is moved a small distance.
		/// </summary>
		/// <remarks>
		/// The <see cref="SmallChange"/> property represents the value that is added to or 
		/// subtracted from the <see cref="Value"/> property 
		/// when the scroll box is moved a small distance. The Minimum and 
		/// Maximum properties specify the total range of the scroll bar. In general, you will 
		/// set the <see cref="LargeChange"/> property to a larger value than the <see cref="SmallChange"/> property.
		/// </remarks>
		[DefaultValue(1)]
		public int SmallChange
		{
			// Capped by the stored large change. For example, SmallChange 20 with LargeChange 10
			// reads as 10. Zero is accepted, and PerformClick then treats arrow presses as no-ops.
			// Setting it causes no redraw.
			get { return Math.Min(_smallChange, _largeChange); }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("SmallChange");

				_smallChange = value;
			}
		}

		/// <summary>
		/// Gets or sets a value to be added to or subtracted from the <see cref="Value"/> property when the scroll box is moved a large distance.
		/// </summary>
		/// <remarks>
		/// The <see cref="LargeChange"/> property represents the value that is added to or subtracted from the 
		/// <see cref="Value"/> property when the scroll box is moved a
		/// large distance.
		/// </remarks>
		[DefaultValue(10)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int LargeChange
		{
			// Capped at the number of values in the range. For example, Minimum 0, Maximum 5 and
			// LargeChange 10 reads as 6. Layout, thumb placement and value clamping read
			// _largeChange directly. The setter turns 0 into 1 and throws on negatives.
			get { return Math.Min(_largeChange, _maximum - _minimum + 1); }
			set
			{
				if (value <= 0)
				{
					if (value < 0)
						throw new ArgumentOutOfRangeException("LargeChange");

					value = 1;
				}

				if (_largeChange != value)
				{
					_largeChange = value;
					UpdatePartStates(true);
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets the upper limit of values of the scrollable range.
		/// </summary>
		/// <remarks>
		/// The upper limit of track movement is defined as the value of the <see cref="Maximum"/> property minus the value of the <see cref="LargeChange"/> property plus one.
		/// </remarks>
		[DefaultValue(100)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Maximum
		{
			get { return _maximum; }
			// Minimum and Value are adjusted before _maximum is stored, so the Value setter's
			// range check still sees the old, larger maximum. For example, with range 0..100 and
			// Value 80, setting Maximum to 50 makes Value 50 and raises ValueChanged, and only
			// then stores _maximum.
			set
			{
				if (_maximum != value)
				{
					if (_minimum > value)
					{
						_minimum = value;
					}
					if (_value > value)
					{
						Value = value;
					}

					_maximum = value;
					UpdatePartStates(true);
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets the lower limit of values of the scrollable range.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Minimum
		{
			get { return _minimum; }
			// Mirrors Maximum. Value is raised before _minimum is stored, so the Value setter
			// still checks against the old, smaller minimum.
			set
			{
				if (_minimum != value)
				{
					if (_maximum < value)
					{
						_maximum = value;
					}
					if (_value < value)
					{
						Value = value;
					}

					_minimum = value;
					UpdatePartStates(true);
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets a numeric value that represents the current position of the scroll thumb on the scroll bar.
		/// </summary>
		/// <remarks>
		/// The ValueChanged event occurs when the Value property changes. The Value property value must be greater than or equal to the Minimum property value and less than or equal to the Maximum property value.
		/// </remarks>
		[DefaultValue(0)]
		[Bindable(true)]
		public int Value
		{
			get { return _value; }
			// Throws outside [Minimum, Maximum], but values above Maximum - LargeChange + 1 are
			// allowed. UpdateThumbPosition then caps the thumb at the end of the track. The thumb
			// is moved only once a visible handle exists, redraws skip the fade, and ValueChanged
			// is raised whenever the value differs.
			set
			{
				if (_value != value)
				{
					if (value < _minimum || value > _maximum)
						throw new ArgumentOutOfRangeException("Value");

					_value = value;
					if (IsHandleCreated && Visible && UpdateThumbPosition())
					{
						UpdatePartStates();
						Redraw(true);
					}
					RaiseValueChanged();
				}
			}
		}

		/// <summary>
		/// Raised for arrow and track clicks, thumb tracking and end of scroll. PerformClick reads
		/// NewValue back after raising it, so a handler can change the value a click produces.
		/// </summary>
		public event EventHandler<ScrollEventArgs> Scroll;
		protected virtual void OnScroll(ScrollEventArgs e)
		{
			if (Scroll != null)
			{
				Scroll(this, e);
			}
		}
		/// <summary>
		/// Events are suppressed once the control is disposed, because the repeat timer and posted
		/// callbacks can still run late.
		/// </summary>
		internal void RaiseScroll(ScrollEventArgs e)
		{
			if (!IsDisposed)
			{
				OnScroll(e);
			}
		}

		public event EventHandler ValueChanged;
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}
		internal void RaiseValueChanged()
		{
			if (!IsDisposed)
			{
				OnValueChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets only the thickness: height for a horizontal bar, width for a vertical one, taken
		/// from the system scroll bar metrics.
		/// </summary>
		public void ResetThickness()
		{
			if (!_vertical)
			{
				Height = SystemInformation.HorizontalScrollBarHeight;
			}
			else
			{
				Width = SystemInformation.VerticalScrollBarWidth;
			}
		}

		/// <summary>
		/// Returns the stopwatch time in 100 ns units, so it can be compared with _aniStartTick and
		/// _aniDuration.
		/// </summary>
		private static long GetTimestamp()
		{
			return (long)(Stopwatch.GetTimestamp() * _timestampCoef);
		}

		/// <summary>
		/// Buffers are released only together with the bitmap. The next paint reallocates all of
		/// them at the current client size.
		/// </summary>
		private void ClearBitmaps()
		{
			if (_bmp != null)
			{
				_bmpPixelsPrev = null;
				_bmpPixelsNext = null;
				_bmpPixelsLast = null;
				_bmp.Dispose();
				_bmp = null;
			}
		}

		/// <summary>
		/// Blends Prev and Next into Last with weight k on Next and 257 - k on Prev. Each color
		/// channel is multiplied in place, and the mask keeps the high byte of its product. The
		/// shift by 8 returns it to its slot, and alpha is forced to opaque. For example, red 0 to
		/// 255 at k = 128: 0xFF0000 × 128 = 0x7F800000, masked to 0x7F000000, shifted to red 127.
		/// Since the weights sum to 257, the largest red sum still fits in a uint.
		/// </summary>
		private unsafe void CombineBitmaps(uint k)
		{
			var size = _bmpPixelsLast.Length;

			fixed (int* ptrBmpPrev = &_bmpPixelsPrev[0], ptrBmpNext = &_bmpPixelsNext[0], ptrBmpLast = &_bmpPixelsLast[0])
			{
				uint* p1 = (uint*)ptrBmpPrev,
				      p2 = (uint*)ptrBmpNext,
					  p3 = (uint*)ptrBmpLast;
				var k0 = 257u - k;

				for (var i = 0; i < size; i++)
				{
					var px1 = *p1;
					var px2 = *p2;
					var px3 =
						((px1 & 0x00ff0000u) * k0 + (px2 & 0x00ff0000u) * k & 0xff000000u) +
						((px1 & 0x0000ff00u) * k0 + (px2 & 0x0000ff00u) * k & 0x00ff0000u) +
						((px1 & 0x000000ffu) * k0 + (px2 & 0x000000ffu) * k & 0x0000ff00u);
					*p3 = (px3 >> 8) | 0xff000000u;
					++p1; ++p2; ++p3;
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. State is the SynchronizationContext captured on the
		/// painting thread, so Post moves the invalidate back to the UI thread. Without a context
		/// nothing happens, and exceptions from Post are ignored. The timer keeps firing after a
		/// fade ends, but the posted delegate invalidates only while _animating is set.
		/// </summary>
		private void AniTimerElapsed(object state)
		{
			if (state != null && _aniTimer != null)
			{
                try
                {
                    ((SynchronizationContext)state).Post(delegate
                    {
                        if (_animating && !IsDisposed)
                            Invalidate(false);
                    }, null);
                }
                catch (Exception) { }
			}
		}

		/// <summary>
		/// When _invalidated is set, the current state is rendered into the cached bitmap,
		/// allocated at client size if missing. With smoothing on and no immediate request, a fade
		/// starts. The frame on screen (Last) becomes Prev, the old bitmap is painted once more,
		/// and the new render is copied into Next. Later paints compute the blend weight from
		/// elapsed time, blend into Last, and copy it into the bitmap. Without a fade the render is
		/// copied into Last, so a later fade has a starting frame.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			var rc = ClientRectangle;
			var area = rc.Width * rc.Height;
			var dirty = false;

			if (_invalidated)
			{
				_invalidated = false;

				if (_bmp == null)
				{
					_bmpRect = new Rectangle(0, 0, rc.Width, rc.Height);
					_bmp = new Bitmap(rc.Width, rc.Height, PixelFormat.Format32bppPArgb);

					if (_smoothTransitions)
					{
						_bmpPixelsPrev = new int[area];
						_bmpPixelsNext = new int[area];
						_bmpPixelsLast = new int[area];
					}
				}

				if (_immediateRedraw || !_smoothTransitions)
				{
					_immediateRedraw = false;
					_animating = false;
				}
				else if (!_animating || _lastAniK < 256)
				{
					if (_aniTimer == null)
					{
						_aniTimer = new System.Threading.Timer(AniTimerElapsed, SynchronizationContext.Current, 25, 25);
					}

					_aniStartTick = GetTimestamp();
					var swap = _bmpPixelsPrev;
					_bmpPixelsPrev = _bmpPixelsLast;
					_bmpPixelsLast = swap;

					// Paints the old bitmap before Render overwrites it, so this paint still shows
					// the starting frame. dirty then skips the second draw below.
					e.Graphics.DrawImage(_bmp, rc.X, rc.Y, rc.Width, rc.Height);
					_lastAniK = 256;
					_animating = true;
					dirty = true;
				}

				using (var g = Graphics.FromImage(_bmp))
				{
					Render(g, _bmpRect);
				}

				if (_smoothTransitions)
				{
					var bmd = _bmp.LockBits(_bmpRect, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
					Marshal.Copy(bmd.Scan0, _animating ? _bmpPixelsNext : _bmpPixelsLast, 0, area);
					_bmp.UnlockBits(bmd);
				}
			}

			if (!dirty)
			{
				if (_animating)
				{
					// Weight grows from 1 toward 256 over the duration. For example, with a
					// 2,000,000 fade and 1,000,000 elapsed: 127.5 + 0.5 = 128, plus 1 = 129. At
					// 256 or more the target buffer simply becomes Last, so no blend is needed.
					var k = (uint)((GetTimestamp() - _aniStartTick) * 255.0 / _aniDuration + 0.5) + 1;

					if (k >= 256)
					{
						var swap = _bmpPixelsNext;
						_bmpPixelsNext = _bmpPixelsLast;
						_bmpPixelsLast = swap;
						_animating = false;
					}
					else if (_lastAniK != k)
					{
						CombineBitmaps(k);
					}

					if (_lastAniK != k)
					{
						_lastAniK = k;
						var bmd = _bmp.LockBits(_bmpRect, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
						Marshal.Copy(_bmpPixelsLast, 0, bmd.Scan0, area);
						_bmp.UnlockBits(bmd);
					}
				}

				if (_bmp != null)
				{
					e.Graphics.DrawImage(_bmp, rc.X, rc.Y, rc.Width, rc.Height);
				}
			}

			base.OnPaint(e);
		}

		/// <summary>
		/// A newly shown control recomputes its layout and skips the fade, since the cached frame
		/// may be out of date.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				_dirtyLayout = true;
				_immediateRedraw = true;
				_invalidated = true;
			}
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// The bitmap and buffers are sized to the client area, so they are dropped and rebuilt on
		/// the next paint.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			ClearBitmaps();
			SetDirty();
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// A forced update is needed because enabling or disabling must switch every part's state
		/// even while a mouse button is down.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			UpdatePartStates(true);
			Redraw(true);
			base.OnEnabledChanged(e);
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			SetDirty();
			base.OnRightToLeftChanged(e);
		}

		/// <summary>
		/// Only the thickness is held. The length along the bar's axis still scales with the
		/// factor.
		/// </summary>
		protected override Rectangle GetScaledBounds(Rectangle bounds, SizeF factor, BoundsSpecified specified)
		{
			// Do not scale the thickness of the scroll bar
			if (_vertical)
				specified &= ~BoundsSpecified.Width;
			else
				specified &= ~BoundsSpecified.Height;
			return base.GetScaledBounds(bounds, factor, specified);
		}

		[SecurityPermission(SecurityAction.LinkDemand,
			Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg) {
				case WM.WM_ERASEBKGND: {
						m.Result = new IntPtr(1);
						return;
					}
				case WM.WM_THEMECHANGED: {
					SetDirty();
					break;
				}
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// Presses handled by ProcessMouseDown do not reach the base handler, so no MouseDown event
		/// is raised for them.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!IsDisposed)
			{
				if (!ProcessMouseDown(e))
				{
					base.OnMouseDown(e);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!IsDisposed)
			{
				if (!ProcessMouseUp(e))
				{
					base.OnMouseUp(e);
				}
			}
		}

		/// <summary>
		/// The non-forced update is skipped while any mouse button is down, so pressed visuals
		/// survive a drag that crosses the control's edge.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			if (!IsDisposed)
			{
				if (UpdatePartStates(false))
				{
					Redraw(false);
				}
				base.OnMouseEnter(e);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (!IsDisposed)
			{
				if (UpdatePartStates(false))
				{
					Redraw(false);
				}
				base.OnMouseLeave(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!IsDisposed)
			{
				ProcessMouseMove(e);
				base.OnMouseMove(e);
			}
		}

		/// <summary>
		/// Used when rectangles may be stale (size, range, style, theme, right-to-left), so the
		/// next Render recomputes the layout before drawing.
		/// </summary>
		private void SetDirty()
		{
			_dirtyLayout = true;
			Redraw(true);
		}

		/// <summary>
		/// Only sets flags and invalidates. Painting happens later in OnPaint, and several calls
		/// before a paint collapse into one render.
		/// </summary>
		private void Redraw(bool immediateRedraw)
		{
			_invalidated = true;
			_immediateRedraw |= immediateRedraw;
			Invalidate(false);
		}

		/// <summary>
		/// Layout is computed against the target Graphics so its DPI sets the styled sizes. System
		/// style falls back to the classic renderer when visual styles are not active.
		/// </summary>
		internal void Render(Graphics g, Rectangle rc)
		{
			if (_dirtyLayout)
			{
				_dirtyLayout = false;
				UpdateLayout(g, rc);
			}
			if (!_useSystemStyle)
			{
				DrawStyledSB(g, rc);
				return;
			}
			if (ThemesAvailable)
			{
				DrawSystemSB(g, rc);
				return;
			}
			DrawClassicSB(g, rc);
		}

		/// <summary>
		/// Fills the margin, active, arrow and thumb rectangles shared by hit-testing and the
		/// renderers, sets _empty and _thumbVisible, reads the fade duration, and refreshes hover
		/// states. Styled sizes come from the style constants scaled by DPI, and system sizes come
		/// from SystemInformation. Paddings stay zero in system mode, so the drawn and active thumb
		/// rectangles coincide there.
		/// </summary>
		private void UpdateLayout(Graphics g, Rectangle rc)
		{
			var s = _style;
			int arrowSize;
			int minThumbSize;
			int thumbPaddingAlong = 0;
			int thumbPaddingAside = 0;
			var dpi = g.DpiY / 96f;

			if (!_useSystemStyle)
			{
				_marginBounds = rc;

				// Margins and paddings use +0.1, close to truncation, while arrow and thumb sizes
				// round with +0.5 and are at least 3. For example, at 144 DPI (factor 1.5) a
				// margin of 1 gives 1.6, stored as 1.
				var marginAlong = (int)(dpi * s.ConstSet[StyleConst.MarginAlong] + 0.1f);
				var marginInner = (int)(dpi * s.ConstSet[StyleConst.MarginInner] + 0.1f);
				var marginOuter = (int)(dpi * s.ConstSet[StyleConst.MarginOuter] + 0.1f);
				arrowSize = Math.Max(3, (int)(dpi * s.ConstSet[StyleConst.ButtonSize] + 0.5f));
				minThumbSize = Math.Max(3, (int)(dpi * s.ConstSet[StyleConst.MinThumbSize] + 0.5f));
				thumbPaddingAlong = (int)(dpi * s.ConstSet[StyleConst.ThumbPaddingAlong] + 0.1f);
				thumbPaddingAside = (int)(dpi * s.ConstSet[StyleConst.ThumbPaddingAside] + 0.1f);
				if (!_vertical)
				{
					_marginBounds.Height = marginInner;
					rc.X += marginAlong;
					rc.Width -= marginAlong + marginAlong;
					rc.Y += marginInner;
					rc.Height -= marginInner + marginOuter;
				}
				else
				{
					_marginBounds.Width = marginInner;
					rc.Width -= marginInner + marginOuter;
					rc.Y += marginAlong;
					rc.Height -= marginAlong + marginAlong;
					// In right-to-left layout the inner margin strip moves to the right edge of a
					// vertical bar, and the outer margin goes on the left.
					if (RightToLeft != RightToLeft.Yes) { rc.X += marginInner; }
					else { rc.X += marginOuter; _marginBounds.X = rc.Right; }
				}
				// The padding is added so the thumb still meets the configured minimum after it is
				// inset by the padding on both ends.
				minThumbSize += thumbPaddingAlong * 2;
			}
			else
			{
				_marginBounds = Rectangle.Empty;
				if (!_vertical)
				{
					arrowSize = SystemInformation.HorizontalScrollBarArrowWidth;
					minThumbSize = SystemInformation.HorizontalScrollBarThumbWidth;
				}
				else
				{
					arrowSize = SystemInformation.VerticalScrollBarArrowHeight;
					minThumbSize = SystemInformation.VerticalScrollBarThumbHeight;
				}
			}
			_empty = false;
			// The bar is empty when the length cannot hold both arrows or the thickness is under 3
			// pixels.
			if (!_vertical)
			{
				if (rc.Width < arrowSize * 2 || rc.Height < 3)
				{
					_empty = true;
					return;
				}
			}
			else
			{
				if (rc.Height < arrowSize * 2 || rc.Width < 3)
				{
					_empty = true;
					return;
				}
			}
			_activeBounds = rc;

			var thumbVisible = false;
			if (!_vertical)
			{
				_lowerArrBounds = new Rectangle(rc.X, rc.Y, arrowSize, rc.Height);
				_upperArrBounds = new Rectangle(rc.Right - arrowSize, rc.Y, arrowSize, rc.Height);
				// With a range smaller than the raw large change there is no thumb, and the arrows
				// enclose one plain track.
				if (_maximum - _minimum >= _largeChange)
				{
					rc.X += arrowSize;
					rc.Width -= arrowSize * 2;
					// A thumb appears only if the track is longer than the minimum thumb and thick
					// enough for both side paddings plus 3 pixels.
					if (rc.Width > minThumbSize && rc.Height >= thumbPaddingAside * 2 + 3)
					{
						thumbVisible = true;
						// Thumb length is proportional to LargeChange over the number of values.
						// For example, range 0..100 (101 values), LargeChange 10 and a 166 px
						// track give 10 × 166 / 101 = 16.4, rounded to 16, then raised to the
						// minimum thumb size if that is larger.
						rc.Width = Math.Max(minThumbSize, (int)((double)_largeChange * rc.Width / (_maximum - _minimum + 1) + 0.5));
						_thumbActiveBounds = rc;
						rc.X += thumbPaddingAlong;
						rc.Width -= thumbPaddingAlong * 2;
						rc.Y += thumbPaddingAside;
						rc.Height -= thumbPaddingAside * 2;
						_thumbBounds = rc;
						// Sets the thumb's coordinate along the axis from the current value. Only
						// the length and the cross-axis coordinates are set here.
						UpdateThumbPosition();
					}
				}
			}
			else
			{
				_lowerArrBounds = new Rectangle(rc.X, rc.Y, rc.Width, arrowSize);
				_upperArrBounds = new Rectangle(rc.X, rc.Bottom - arrowSize, rc.Width, arrowSize);
				if (_maximum - _minimum >= _largeChange)
				{
					rc.Y += arrowSize;
					rc.Height -= arrowSize * 2;
					if (rc.Height > minThumbSize && rc.Width >= thumbPaddingAside * 2 + 3)
					{
						thumbVisible = true;
						rc.Height = Math.Max(minThumbSize, (int)((double)_largeChange * rc.Height / (_maximum - _minimum + 1) + 0.5));
						_thumbActiveBounds = rc;
						rc.Y += thumbPaddingAlong;
						rc.Height -= thumbPaddingAlong * 2;
						rc.X += thumbPaddingAside;
						rc.Width -= thumbPaddingAside * 2;
						_thumbBounds = rc;
						UpdateThumbPosition();
					}
				}
			}

			_thumbVisible = thumbVisible;
			_aniDuration = _style.ConstSet[StyleConst.AnimationDuration] * 10000L;
			// Non-forced, so states are not changed while a mouse button is down.
			UpdatePartStates(false);
		}

		/// <summary>
		/// Paints the background, with BackColor as a fallback, then the inner margin strip, then
		/// both arrows. With a visible, enabled thumb it fills the track behind the thumb, draws
		/// the thumb, and fills the segments on each side in their own states. Otherwise it fills
		/// the whole gap between the arrows in the track state.
		/// </summary>
		private void DrawStyledSB(Graphics g, Rectangle rc)
		{
			var vertical = _vertical;
			var ss = _style;

			Brush brush = ss.BrushSet.GetBrush(vertical ? StyleBrush.VBackground : StyleBrush.HBackground, rc);
			if (brush != null)
			{
				g.FillRectangle(brush, rc);
			}
			else
			{
				brush = new SolidBrush(BackColor);
				g.FillRectangle(brush, rc);
				brush.Dispose();
			}

			rc = _marginBounds;
			if (rc.Width > 0 && rc.Height > 0)
			{
				brush = ss.BrushSet.GetBrush(vertical ? StyleBrush.VMarginInner : StyleBrush.HMarginInner, rc);
				if (brush != null)
				{
					g.FillRectangle(brush, rc);
				}
			}

			if (_empty) return;
			DrawArrow(g, _lowerArrState, vertical, false);
			DrawArrow(g, _upperArrState, vertical, true);

			var arrowBoundsLower = _lowerArrBounds;
			var arrowBoundsUpper = _upperArrBounds;
			if (_thumbVisible && !_disabledScroll)
			{
				var thumbActiveBounds = _thumbActiveBounds;
				// The track fill under the active thumb bounds shows through the padding around
				// the drawn thumb.
				DrawTrack(g, _trackState, vertical, thumbActiveBounds);
				DrawThumb(g, vertical);
				if (!vertical)
				{
					rc = new Rectangle(arrowBoundsLower.Right, arrowBoundsLower.Top, thumbActiveBounds.Left - arrowBoundsLower.Right, arrowBoundsLower.Height);
					if (rc.Width > 0) { DrawTrack(g, _lowerTrackState, vertical, rc); }
					rc = new Rectangle(thumbActiveBounds.Right, arrowBoundsLower.Top, arrowBoundsUpper.Left - thumbActiveBounds.Right, arrowBoundsLower.Height);
					if (rc.Width > 0) { DrawTrack(g, _upperTrackState, vertical, rc); }
				}
				else
				{
					rc = new Rectangle(arrowBoundsLower.Left, arrowBoundsLower.Bottom, arrowBoundsLower.Width, thumbActiveBounds.Top - arrowBoundsLower.Bottom);
					if (rc.Height > 0) { DrawTrack(g, _lowerTrackState, vertical, rc); }
					rc = new Rectangle(arrowBoundsLower.Left, thumbActiveBounds.Bottom, arrowBoundsLower.Width, arrowBoundsUpper.Top - thumbActiveBounds.Bottom);
					if (rc.Height > 0) { DrawTrack(g, _upperTrackState, vertical, rc); }
				}
			}
			else
			{
				if (!vertical)
				{
					rc = new Rectangle(arrowBoundsLower.Right, arrowBoundsLower.Top, arrowBoundsUpper.Left - arrowBoundsLower.Right, arrowBoundsLower.Height);
					if (rc.Width > 0) { DrawTrack(g, _trackState, vertical, rc); }
				}
				else
				{
					rc = new Rectangle(arrowBoundsLower.Left, arrowBoundsLower.Bottom, arrowBoundsLower.Width, arrowBoundsUpper.Top - arrowBoundsLower.Bottom);
					if (rc.Height > 0) { DrawTrack(g, _trackState, vertical, rc); }
				}
			}
		}

		/// <summary>
		/// The Hover brush is also the fallback for any state not listed. A missing brush leaves
		/// the area as painted before.
		/// </summary>
		private void DrawTrack(Graphics g, PartState state, bool vertical, Rectangle rc)
		{
			StyleBrush styleBrush;
			switch (state)
			{
				case PartState.Normal: styleBrush = vertical ? StyleBrush.VTrackNormal : StyleBrush.HTrackNormal; break;
				case PartState.Hot: styleBrush = vertical ? StyleBrush.VTrackHot : StyleBrush.HTrackHot; break;
				case PartState.Pressed: styleBrush = vertical ? StyleBrush.VTrackPressed : StyleBrush.HTrackPressed; break;
				case PartState.Disabled: styleBrush = vertical ? StyleBrush.VTrackDisabled : StyleBrush.HTrackDisabled; break;
				default: styleBrush = vertical ? StyleBrush.VTrackHover : StyleBrush.HTrackHover; break;
			}
			var brush = _style.BrushSet.GetBrush(styleBrush, rc);

			if (brush != null)
			{
				g.FillRectangle(brush, rc);
			}
		}

		/// <summary>
		/// Draws the background, a one-pixel frame, corner dots in their own color, and a glyph
		/// tinted with the state's arrow color and centered in the button. Any piece whose style
		/// entry is missing is skipped.
		/// </summary>
		private void DrawArrow(Graphics g, PartState arrState, bool vertical, bool upper)
		{
			var ss = _style;
			StyleBrush styleBrush;
			StyleColor frameColor, cornerColor, arrowColor;

			switch (arrState)
			{
				case PartState.Normal:
					styleBrush = vertical ? StyleBrush.VButtonNormal : StyleBrush.HButtonNormal;
					frameColor = StyleColor.ButtonBorderNormal;
					cornerColor = StyleColor.ButtonCornerNormal;
					arrowColor = StyleColor.ArrowGlyphNormal;
					break;
				case PartState.Hover:
					styleBrush = vertical ? StyleBrush.VButtonHover : StyleBrush.HButtonHover;
					frameColor = StyleColor.ButtonBorderHover;
					cornerColor = StyleColor.ButtonCornerHover;
					arrowColor = StyleColor.ArrowGlyphHover;
					break;
				case PartState.Hot:
					styleBrush = vertical ? StyleBrush.VButtonHot : StyleBrush.HButtonHot;
					frameColor = StyleColor.ButtonBorderHot;
					cornerColor = StyleColor.ButtonCornerHot;
					arrowColor = StyleColor.ArrowGlyphHot;
					break;
				case PartState.Pressed:
					styleBrush = vertical ? StyleBrush.VButtonPressed : StyleBrush.HButtonPressed;
					frameColor = StyleColor.ButtonBorderPressed;
					cornerColor = StyleColor.ButtonCornerPressed;
					arrowColor = StyleColor.ArrowGlyphPressed;
					break;
				default:
					styleBrush = vertical ? StyleBrush.VButtonDisabled : StyleBrush.HButtonDisabled;
					frameColor = StyleColor.ButtonBorderDisabled;
					cornerColor = StyleColor.ButtonCornerDisabled;
					arrowColor = StyleColor.ArrowGlyphDisabled;
					break;
			}

			var rc = upper ? _upperArrBounds : _lowerArrBounds;
			var brush = ss.BrushSet.GetBrush(styleBrush, rc);
			if (brush != null)
			{
				g.FillRectangle(brush, rc);
			}
			// GDI+ outlines extend one pixel past the width and height. Shrinking by one keeps the
			// frame inside the button, and the corner dots land on the frame's corners.
			rc.Width--; rc.Height--;
			var pen = ss.ColorSet.GetPen(frameColor);
			if (pen != null)
			{
				g.DrawRectangle(pen, rc);
			}
			brush = ss.ColorSet.GetBrush(cornerColor);
			if (brush != null)
			{
				g.FillRectangle(brush, rc.Left, rc.Top, 1, 1);
				g.FillRectangle(brush, rc.Right, rc.Top, 1, 1);
				g.FillRectangle(brush, rc.Left, rc.Bottom, 1, 1);
				g.FillRectangle(brush, rc.Right, rc.Bottom, 1, 1);
			}

			StyleGlyph styleGlyph;
			// The lower button points left or up, and the upper one right or down, whatever the
			// RightToLeft setting.
			if (!vertical) { styleGlyph = upper ? StyleGlyph.ArrowRight : StyleGlyph.ArrowLeft; }
			else { styleGlyph = upper ? StyleGlyph.ArrowDown : StyleGlyph.ArrowUp; }
			var color = ss.ColorSet[arrowColor];
			var img = ss.GlyphSet.GetColored(styleGlyph, color);
			if (img != null)
			{
				var size = ss.GlyphSet.GetSize(styleGlyph);
				// Adding 1 back restores the full button size before centering. For example, a 17
				// px button and a 7 px glyph give an offset of 5.
				var x = (rc.Width + 1 - size.Width) / 2 + rc.X;
				var y = (rc.Height + 1 - size.Height) / 2 + rc.Y;
				g.DrawImage(img, x, y, size.Width, size.Height);
			}
		}

		/// <summary>
		/// Same layering as DrawArrow, applied to the inset thumb rectangle with a grip glyph. A
		/// Disabled thumb draws nothing, though DrawStyledSB only calls this while scrolling is
		/// enabled.
		/// </summary>
		private void DrawThumb(Graphics g, bool vertical)
		{
			var ss = _style;
			StyleBrush styleBrush;
			StyleColor frameColor, cornerColor, gripColor;

			switch (_thumbState)
			{
				case PartState.Normal:
					styleBrush = vertical ? StyleBrush.VThumbNormal : StyleBrush.HThumbNormal;
					frameColor = StyleColor.ThumbBorderNormal;
					cornerColor = StyleColor.ThumbCornerNormal;
					gripColor = StyleColor.ThumbGripNormal;
					break;
				case PartState.Hover:
					styleBrush = vertical ? StyleBrush.VThumbHover : StyleBrush.HThumbHover;
					frameColor = StyleColor.ThumbBorderHover;
					cornerColor = StyleColor.ThumbCornerHover;
					gripColor = StyleColor.ThumbGripHover;
					break;
				case PartState.Hot:
					styleBrush = vertical ? StyleBrush.VThumbHot : StyleBrush.HThumbHot;
					frameColor = StyleColor.ThumbBorderHot;
					cornerColor = StyleColor.ThumbCornerHot;
					gripColor = StyleColor.ThumbGripHot;
					break;
				case PartState.Pressed:
					styleBrush = vertical ? StyleBrush.VThumbPressed : StyleBrush.HThumbPressed;
					frameColor = StyleColor.ThumbBorderPressed;
					cornerColor = StyleColor.ThumbCornerPressed;
					gripColor = StyleColor.ThumbGripPressed;
					break;
				default:
					return;
			}

			var rc = _thumbBounds;
			var brush = ss.BrushSet.GetBrush(styleBrush, rc);
			if (brush != null)
			{
				g.FillRectangle(brush, rc);
			}
			rc.Width--; rc.Height--;
			var pen = ss.ColorSet.GetPen(frameColor);
			if (pen != null)
			{
				g.DrawRectangle(pen, rc);
			}
			brush = ss.ColorSet.GetBrush(cornerColor);
			if (brush != null)
			{
				g.FillRectangle(brush, rc.Left, rc.Top, 1, 1);
				g.FillRectangle(brush, rc.Right, rc.Top, 1, 1);
				g.FillRectangle(brush, rc.Left, rc.Bottom, 1, 1);
				g.FillRectangle(brush, rc.Right, rc.Bottom, 1, 1);
			}

			StyleGlyph styleGlyph = vertical ? StyleGlyph.VThumbGrip : StyleGlyph.HThumbGrip;
			var color = ss.ColorSet[gripColor];
			var img = ss.GlyphSet.GetColored(styleGlyph, color);
			if (img != null)
			{
				var size = ss.GlyphSet.GetSize(styleGlyph);
				var x = (rc.Width + 1 - size.Width) / 2 + rc.X;
				var y = (rc.Height + 1 - size.Height) / 2 + rc.Y;
				g.DrawImage(img, x, y, size.Width, size.Height);
			}
		}

		/// <summary>
		/// Opens the SCROLLBAR theme data for each paint and closes it in the finally block. The
		/// device context from GetHdc is released there as well, because the Graphics cannot be
		/// used while it is held. The thumb and gripper are drawn on the full active thumb
		/// rectangle. Without a thumb, the whole gap uses the lower-track part with the Track
		/// state.
		/// </summary>
		private void DrawSystemSB(Graphics g, Rectangle rc)
		{
			if (_empty)
			{
				var brush = new SolidBrush(BackColor);
				g.FillRectangle(brush, rc);
				brush.Dispose();
				return;
			}
		
			var arrowBoundsLower = _lowerArrBounds;
			var arrowBoundsUpper = _upperArrBounds;

			var hdc = g.GetHdc();
			var theme = IntPtr.Zero;
			try
			{
				theme = NativeMethods.OpenThemeData(IntPtr.Zero, "SCROLLBAR");

				if (!_vertical)
				{
					var bounds = new Win32.RECT(arrowBoundsLower);
					NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_ARROWBTN, GetPartState(SBPart.Left), ref bounds, IntPtr.Zero);
					bounds = new Win32.RECT(arrowBoundsUpper);
					NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_ARROWBTN, GetPartState(SBPart.Right), ref bounds, IntPtr.Zero);
					if (_thumbVisible && !_disabledScroll)
					{
						var thumbActiveBounds = _thumbActiveBounds;
						rc = new Rectangle(arrowBoundsLower.Right, arrowBoundsLower.Top, thumbActiveBounds.Left - arrowBoundsLower.Right, arrowBoundsLower.Height);
						if (rc.Width > 0)
						{
							bounds = new Win32.RECT(rc);
							NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_LOWERTRACKHORZ, GetPartState(SBPart.LowerTrack), ref bounds, IntPtr.Zero);
						}
						var partState = GetPartState(SBPart.Thumb);
						bounds = new Win32.RECT(thumbActiveBounds);
						NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_THUMBBTNHORZ, partState, ref bounds, IntPtr.Zero);
						NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_GRIPPERHORZ, partState, ref bounds, IntPtr.Zero);
						rc = new Rectangle(thumbActiveBounds.Right, arrowBoundsLower.Top, arrowBoundsUpper.Left - thumbActiveBounds.Right, arrowBoundsLower.Height);
						if (rc.Width > 0)
						{
							bounds = new Win32.RECT(rc);
							NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_UPPERTRACKHORZ, GetPartState(SBPart.UpperTrack), ref bounds, IntPtr.Zero);
						}
					}
					else
					{
						var bounds2 = new Win32.RECT(new Rectangle(arrowBoundsLower.Right, arrowBoundsLower.Top, arrowBoundsUpper.Left - arrowBoundsLower.Right, arrowBoundsLower.Height));
						if (bounds2.Width > 0)
						{
							NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_LOWERTRACKHORZ, GetPartState(SBPart.Track), ref bounds2, IntPtr.Zero);
						}
					}
				}
				else
				{
					var bounds = new Win32.RECT(arrowBoundsLower);
					NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_ARROWBTN, GetPartState(SBPart.Up), ref bounds, IntPtr.Zero);
					bounds = new Win32.RECT(arrowBoundsUpper);
					NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_ARROWBTN, GetPartState(SBPart.Down), ref bounds, IntPtr.Zero);
					if (_thumbVisible && !_disabledScroll)
					{
						var thumbActiveBounds = _thumbActiveBounds;
						rc = new Rectangle(arrowBoundsLower.Left, arrowBoundsLower.Bottom, arrowBoundsLower.Width, thumbActiveBounds.Top - arrowBoundsLower.Bottom);
						if (rc.Height > 0)
						{
							bounds = new Win32.RECT(rc);
							NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_LOWERTRACKVERT, GetPartState(SBPart.LowerTrack), ref bounds, IntPtr.Zero);
						}
						var partState = GetPartState(SBPart.Thumb);
						bounds = new Win32.RECT(thumbActiveBounds);
						NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_THUMBBTNVERT, partState, ref bounds, IntPtr.Zero);
						NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_GRIPPERVERT, partState, ref bounds, IntPtr.Zero);
						rc = new Rectangle(arrowBoundsLower.Left, thumbActiveBounds.Bottom, arrowBoundsLower.Width, arrowBoundsUpper.Top - thumbActiveBounds.Bottom);
						if (rc.Height > 0)
						{
							bounds = new Win32.RECT(rc);
							NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_UPPERTRACKVERT, GetPartState(SBPart.UpperTrack), ref bounds, IntPtr.Zero);
						}
					}
					else
					{
						var bounds2 = new Win32.RECT(new Rectangle(arrowBoundsLower.Left, arrowBoundsLower.Bottom, arrowBoundsLower.Width, arrowBoundsUpper.Top - arrowBoundsLower.Bottom));
						if (bounds2.Height > 0)
						{
							NativeMethods.DrawThemeBackground(theme, hdc, Win32.SBP_LOWERTRACKVERT, GetPartState(SBPart.Track), ref bounds2, IntPtr.Zero);
						}
					}
				}
			}
			finally
			{
				if (theme != IntPtr.Zero)
				{
					NativeMethods.CloseThemeData(theme);
				}
				g.ReleaseHdc();
			}
		}

		/// <summary>
		/// Translates the stored state of a part into the theme state id. Arrows combine direction
		/// and state into one id, and track and thumb parts share the SCRBS values. Any combination
		/// with no case returns 0.
		/// </summary>
		private int GetPartState(SBPart part)
		{
			switch (part)
			{
				case SBPart.Track:
					switch (_trackState)
					{
						case PartState.Normal: return Win32.SCRBS_NORMAL;
						case PartState.Disabled: return Win32.SCRBS_DISABLED;
						case PartState.Hover: return Win32.SCRBS_HOVER;
					}
					break;
				case SBPart.LowerTrack:
					switch (_lowerTrackState)
					{
						case PartState.Normal: return Win32.SCRBS_NORMAL;
						case PartState.Hot: return Win32.SCRBS_HOT;
						case PartState.Pressed: return Win32.SCRBS_PRESSED;
						case PartState.Disabled: return Win32.SCRBS_DISABLED;
						case PartState.Hover: return Win32.SCRBS_HOVER;
					}
					break;
				case SBPart.UpperTrack:
					switch (_upperTrackState)
					{
						case PartState.Normal: return Win32.SCRBS_NORMAL;
						case PartState.Hot: return Win32.SCRBS_HOT;
						case PartState.Pressed: return Win32.SCRBS_PRESSED;
						case PartState.Disabled: return Win32.SCRBS_DISABLED;
						case PartState.Hover: return Win32.SCRBS_HOVER;
					}
					break;
				case SBPart.Thumb:
					switch (_thumbState)
					{
						case PartState.Normal: return Win32.SCRBS_NORMAL;
						case PartState.Hot: return Win32.SCRBS_HOT;
						case PartState.Pressed: return Win32.SCRBS_PRESSED;
						case PartState.Hover: return Win32.SCRBS_HOVER;
					}
					break;
				case SBPart.Left:
					switch (_lowerArrState)
					{
						case PartState.Normal: return Win32.ABS_LEFTNORMAL;
						case PartState.Hot: return Win32.ABS_LEFTHOT;
						case PartState.Pressed: return Win32.ABS_LEFTPRESSED;
						case PartState.Disabled: return Win32.ABS_LEFTDISABLED;
						case PartState.Hover: return Win32.ABS_LEFTHOVER;
					}
					break;
				case SBPart.Right:
					switch (_upperArrState)
					{
						case PartState.Normal: return Win32.ABS_RIGHTNORMAL;
						case PartState.Hot: return Win32.ABS_RIGHTHOT;
						case PartState.Pressed: return Win32.ABS_RIGHTPRESSED;
						case PartState.Disabled: return Win32.ABS_RIGHTDISABLED;
						case PartState.Hover: return Win32.ABS_RIGHTHOVER;
					}
					break;
				case SBPart.Up:
					switch (_lowerArrState)
					{
						case PartState.Normal: return Win32.ABS_UPNORMAL;
						case PartState.Hot: return Win32.ABS_UPHOT;
						case PartState.Pressed: return Win32.ABS_UPPRESSED;
						case PartState.Disabled: return Win32.ABS_UPDISABLED;
						case PartState.Hover: return Win32.ABS_UPHOVER;
					}
					break;
				case SBPart.Down:
					switch (_upperArrState)
					{
						case PartState.Normal: return Win32.ABS_DOWNNORMAL;
						case PartState.Hot: return Win32.ABS_DOWNHOT;
						case PartState.Pressed: return Win32.ABS_DOWNPRESSED;
						case PartState.Disabled: return Win32.ABS_DOWNDISABLED;
						case PartState.Hover: return Win32.ABS_DOWNHOVER;
					}
					break;
			}
			return 0;
		}

		/// <summary>
		/// Used in system style when visual styles are off. Tracks are filled with fixed colors,
		/// the pressed segment darker, and the arrows come from ControlPaint. The thumb is a raised
		/// 3D border on _thumbBounds, which equals the active thumb rectangle here because paddings
		/// are zero in system mode.
		/// </summary>
		private void DrawClassicSB(Graphics g, Rectangle rc)
		{
			if (_empty)
			{
				var brush = new SolidBrush(BackColor);
				g.FillRectangle(brush, rc);
				brush.Dispose();
				return;
			}

			var arrowBoundsLower = _lowerArrBounds;
			var arrowBoundsUpper = _upperArrBounds;

			Rectangle lowerTrackBounds, upperTrackBounds;
			var thumbVisible = _thumbVisible && !_disabledScroll;

			if (!_vertical)
			{
				if (thumbVisible)
				{
					lowerTrackBounds = new Rectangle(arrowBoundsLower.Right, arrowBoundsLower.Top, _thumbBounds.Left - arrowBoundsLower.Right, arrowBoundsLower.Height);
					upperTrackBounds = new Rectangle(_thumbBounds.Right, arrowBoundsLower.Top, arrowBoundsUpper.Left - _thumbBounds.Right, arrowBoundsLower.Height);
				}
				else
				{
					lowerTrackBounds = new Rectangle(arrowBoundsLower.Right, arrowBoundsLower.Top, arrowBoundsUpper.Left - arrowBoundsLower.Right, arrowBoundsLower.Height);
					upperTrackBounds = Rectangle.Empty;
				}
			}
			else
			{
				if (thumbVisible)
				{
					lowerTrackBounds = new Rectangle(arrowBoundsLower.Left, arrowBoundsLower.Bottom, arrowBoundsLower.Width, _thumbBounds.Top - arrowBoundsLower.Bottom);
					upperTrackBounds = new Rectangle(arrowBoundsLower.Left, _thumbBounds.Bottom, arrowBoundsLower.Width, arrowBoundsUpper.Top - _thumbBounds.Bottom);
				}
				else
				{
					lowerTrackBounds = new Rectangle(arrowBoundsLower.Left, arrowBoundsLower.Bottom, arrowBoundsLower.Width, arrowBoundsUpper.Top - arrowBoundsLower.Bottom);
					upperTrackBounds = Rectangle.Empty;
				}
			}

			var trackBrush = new SolidBrush(NormalTrackColor);
			if (_lowerTrackState == PartState.Pressed || _upperTrackState == PartState.Pressed)
			{
				var pressedBrush = new SolidBrush(PressedTrackColor);

				if (lowerTrackBounds.Width > 0 && lowerTrackBounds.Height > 0)
					g.FillRectangle(_lowerTrackState == PartState.Pressed ? pressedBrush : trackBrush, lowerTrackBounds);
				if (upperTrackBounds.Width > 0 && upperTrackBounds.Height > 0)
					g.FillRectangle(_upperTrackState == PartState.Pressed ? pressedBrush : trackBrush, upperTrackBounds);

				pressedBrush.Dispose();
			}
			else
			{
				if (lowerTrackBounds.Width > 0 && lowerTrackBounds.Height > 0)
					g.FillRectangle(trackBrush, lowerTrackBounds);
				if (upperTrackBounds.Width > 0 && upperTrackBounds.Height > 0)
					g.FillRectangle(trackBrush, upperTrackBounds);
			}

			trackBrush.Dispose();

			if (!_vertical)
			{
				ControlPaint.DrawScrollButton(g, arrowBoundsLower, ScrollButton.Left, GetButtonState(_lowerArrState));
				ControlPaint.DrawScrollButton(g, arrowBoundsUpper, ScrollButton.Right, GetButtonState(_upperArrState));
			}
			else
			{
				ControlPaint.DrawScrollButton(g, arrowBoundsLower, ScrollButton.Up, GetButtonState(_lowerArrState));
				ControlPaint.DrawScrollButton(g, arrowBoundsUpper, ScrollButton.Down, GetButtonState(_upperArrState));
			}

			if (thumbVisible)
			{
				ControlPaint.DrawBorder3D(g, _thumbBounds, Border3DStyle.Raised, Border3DSide.All);
			}
		}

		/// <summary>
		/// Only Pressed and Disabled have their own look. Hot and Hover draw like Normal in the
		/// classic renderer.
		/// </summary>
		private ButtonState GetButtonState(PartState arrState)
		{
			switch (arrState)
			{
				case PartState.Pressed: return ButtonState.Flat;
				case PartState.Disabled: return ButtonState.Inactive;
				default: return ButtonState.Normal;
			}
		}

		/// <summary>
		/// Hit-tests the current cursor position. Unless forced, it returns false without changes
		/// while any mouse button is down, so the Pressed states set by the mouse handlers are not
		/// overwritten.
		/// </summary>
		internal bool UpdatePartStates(bool forced = false)
		{
			return (forced || MouseButtons == 0) && UpdatePartStates(PointToClient(Control.MousePosition));
		}

		/// <summary>
		/// Computes every part state for one point and stores them only if something changed,
		/// returning whether it did. Differences in the thumb and track segments count only while a
		/// thumb is visible. Pressed states are never produced here, so a call replaces any Pressed
		/// state with Hot or Hover.
		/// </summary>
		internal bool UpdatePartStates(Point pt)
		{
			var thumbState = PartState.Normal;
			var trackState = PartState.Normal;
			var lowerTrackState = PartState.Normal;
			var upperTrackState = PartState.Normal;
			var lowerArrState = PartState.Normal;
			var upperArrState = PartState.Normal;

			// Uses the capped LargeChange. For example, range 0..5 with LargeChange 10 gives 5 <
			// 6, so every part is Disabled, matching the missing thumb in UpdateLayout.
			if (!Enabled || _maximum - _minimum < LargeChange)
			{
				_disabledScroll = true;
			
				thumbState = PartState.Disabled;
				trackState = PartState.Disabled;
				lowerTrackState = PartState.Disabled;
				upperTrackState = PartState.Disabled;
				lowerArrState = PartState.Disabled;
				upperArrState = PartState.Disabled;
			}
			else
			{
				_disabledScroll = false;
				if (_activeBounds.Contains(pt))
				{
					thumbState = PartState.Hover;
					trackState = PartState.Hover;
					lowerTrackState = PartState.Hover;
					upperTrackState = PartState.Hover;
					lowerArrState = PartState.Hover;
					upperArrState = PartState.Hover;

					var lowerArrowBounds = _lowerArrBounds;
					var upperArrowBounds = _upperArrBounds;

					// The arrows are tested first. Only when neither contains the point are the
					// thumb and then the track segments on each side of it tested.
					if (lowerArrowBounds.Contains(pt))
					{
						lowerArrState = PartState.Hot;
					}
					else if (upperArrowBounds.Contains(pt))
					{
						upperArrState = PartState.Hot;
					}
					else if (_thumbVisible)
					{
						var thumbActiveBounds = _thumbActiveBounds;
						if (thumbActiveBounds.Contains(pt))
						{
							thumbState = PartState.Hot;
						}
						else
						{
							Rectangle lowerTrackBounds;
							Rectangle upperTrackBounds;

							if (!_vertical)
							{
								lowerTrackBounds = new Rectangle(lowerArrowBounds.Right, lowerArrowBounds.Top, thumbActiveBounds.Left - lowerArrowBounds.Right, lowerArrowBounds.Height);
								upperTrackBounds = new Rectangle(thumbActiveBounds.Right, lowerArrowBounds.Top, upperArrowBounds.Left - thumbActiveBounds.Right, lowerArrowBounds.Height);
							}
							else
							{
								lowerTrackBounds = new Rectangle(lowerArrowBounds.Left, lowerArrowBounds.Bottom, lowerArrowBounds.Width, thumbActiveBounds.Top - lowerArrowBounds.Bottom);
								upperTrackBounds = new Rectangle(lowerArrowBounds.Left, thumbActiveBounds.Bottom, lowerArrowBounds.Width, upperArrowBounds.Top - thumbActiveBounds.Bottom);
							}

							if (lowerTrackBounds.Contains(pt))
							{
								lowerTrackState = PartState.Hot;
							}
							else if (upperTrackBounds.Contains(pt))
							{
								upperTrackState = PartState.Hot;
							}
						}
					}
				}
			}

			if (lowerArrState != _lowerArrState ||
				upperArrState != _upperArrState ||
				trackState != _trackState ||
				_thumbVisible && (
				thumbState != _thumbState ||
				lowerTrackState != _lowerTrackState ||
				upperTrackState != _upperTrackState))
			{
				_thumbState = thumbState;
				_trackState = trackState;
				_lowerTrackState = lowerTrackState;
				_upperTrackState = upperTrackState;
				_lowerArrState = lowerArrState;
				_upperArrState = upperArrState;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Places the thumb along the axis from the value and returns whether it moved. The value's
		/// fraction of the scrollable range is capped at 1 and scaled over the travel: active
		/// length minus both arrows minus the thumb. For example, range 0..100 with LargeChange 10
		/// gives a denominator of 91. Value 45 gives 0.4945, and a 150 px travel gives 74 px past
		/// the lower arrow. The offset between drawn and active thumb is kept.
		/// </summary>
		internal bool UpdateThumbPosition()
		{
			var activeBounds = _activeBounds;
			var factor = Math.Min(1, (_value - _minimum) / (double)(_maximum - _minimum - _largeChange + 1));
			var ret = false;
			if (!_vertical)
			{
				var cx = _lowerArrBounds.Width;
				var x0 = _thumbActiveBounds.X;
				var dx = _thumbBounds.X - x0;
				var size = (int)((activeBounds.Width - cx - cx - _thumbActiveBounds.Width) * factor + 0.5);
				int x;
				// Horizontal right-to-left measures the same offset from the upper arrow, so the
				// minimum value sits at the right end.
				if (RightToLeft == RightToLeft.Yes)
				{
					x = activeBounds.Right - cx - size - _thumbActiveBounds.Width;
				}
				else { x = activeBounds.X + cx + size; }
				if (x0 != x)
				{
					_thumbActiveBounds.X = x;
					_thumbBounds.X = x + dx;
					ret = true;
				}
			}
			else
			{
				var cy = _lowerArrBounds.Height;
				var y0 = _thumbActiveBounds.Y;
				var dy = _thumbBounds.Y - y0;
				var size = (int)((activeBounds.Height - cy - cy - _thumbActiveBounds.Height) * factor + 0.5);
				var y = activeBounds.Y + cy + size;
				if (y0 != y)
				{
					_thumbActiveBounds.Y = y;
					_thumbBounds.Y = y + dy;
					ret = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// Handles only left presses on an enabled bar inside the active bounds. Any running repeat
		/// is stopped, and the states are refreshed for the point before the hit part is marked
		/// Pressed. Arrows and track segments scroll once at once and start the repeat timer, with
		/// a delay of at least 10 ms. A thumb press records the drag start and raises ThumbTrack.
		/// Without a thumb, the press is recorded as a thumb press and claimed.
		/// </summary>
		private bool ProcessMouseDown(MouseEventArgs e)
		{
			var pt = e.Location;
			if (e.Button != MouseButtons.Left || _disabledScroll || !_activeBounds.Contains(pt))
			{
				return false;
			}

			_timer.Enabled = false;
			_autoScrollPart = SBPart.None;

			bool isPartStatesUpdated = UpdatePartStates(pt);
			var needSkipMouseMoveMessage = false;
			var lowerArrowBounds = _lowerArrBounds;
			var upperArrowBounds = _upperArrBounds;

			if (lowerArrowBounds.Contains(pt))
			{
				_pressedPart = SBPart.LowerArrow;
				_lowerArrState = PartState.Pressed;
				// PerformClick returns false when the thumb did not move, for example at the end
				// of the range. The explicit redraw still shows the pressed look.
				if (!PerformClick())
				{
					Redraw(true);
				}
				_timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
				_timer.Enabled = true;
				return true;
			}
			if (upperArrowBounds.Contains(pt))
			{
				_pressedPart = SBPart.UpperArrow;
				_upperArrState = PartState.Pressed;
				if (!PerformClick())
				{
					Redraw(true);
				}
				_timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
				_timer.Enabled = true;
				return true;
			}

			if (_thumbVisible)
			{
				var thumbActiveBounds = _thumbActiveBounds;
				if (thumbActiveBounds.Contains(pt))
				{
					_pressedPart = SBPart.Thumb;
					_thumbState = PartState.Pressed;
					_thumbClickXY = pt;
					_thumbClickAB = _thumbActiveBounds.Location;
					_thumbValue = _value;
					// The drag base is capped at the highest reachable value, because Value may be
					// set above it while thumb drags cannot reach it.
					var maxValue = _maximum - _largeChange + 1;
					if (_thumbValue > maxValue)
					{
						_thumbValue = maxValue;
					}
					var e2 = new ScrollEventArgs(ScrollEventType.ThumbTrack, _value, _value, _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
					RaiseScroll(e2);
					Redraw(true);
					return true;
				}

				Rectangle lowerTrackBounds;
				Rectangle upperTrackBounds;

				if (!_vertical)
				{
					lowerTrackBounds = new Rectangle(lowerArrowBounds.Right, lowerArrowBounds.Top, thumbActiveBounds.Left - lowerArrowBounds.Right, lowerArrowBounds.Height);
					upperTrackBounds = new Rectangle(thumbActiveBounds.Right, lowerArrowBounds.Top, upperArrowBounds.Left - thumbActiveBounds.Right, lowerArrowBounds.Height);
				}
				else
				{
					lowerTrackBounds = new Rectangle(lowerArrowBounds.Left, lowerArrowBounds.Bottom, lowerArrowBounds.Width, thumbActiveBounds.Top - lowerArrowBounds.Bottom);
					upperTrackBounds = new Rectangle(lowerArrowBounds.Left, thumbActiveBounds.Bottom, lowerArrowBounds.Width, upperArrowBounds.Top - thumbActiveBounds.Bottom);
				}

				if (lowerTrackBounds.Contains(pt))
				{
					_pressedPart = SBPart.LowerTrack;
					_lowerTrackState = PartState.Pressed;
					if (!PerformClick())
					{
						Redraw(true);
					}
					_timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
					_timer.Enabled = true;
					return true;
				}

				if (upperTrackBounds.Contains(pt))
				{
					_pressedPart = SBPart.UpperTrack;
					_upperTrackState = PartState.Pressed;
					if (!PerformClick())
					{
						Redraw(true);
					}
					_timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
					_timer.Enabled = true;
					return true;
				}
			}
			else
			{
				_pressedPart = SBPart.Thumb;
				needSkipMouseMoveMessage = true;
			}

			if (isPartStatesUpdated)
			{
				Redraw(true);
			}
			return needSkipMouseMoveMessage;
		}

		/// <summary>
		/// Returns false for other buttons or when nothing was pressed. Ending a thumb drag raises
		/// ThumbPosition and EndScroll. The thumb then snaps to the exact position for the final
		/// value, and Update paints it at once. Releasing an arrow or track raises EndScroll. Hover
		/// states are recomputed at the release point.
		/// </summary>
		private bool ProcessMouseUp(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || _pressedPart == SBPart.None)
			{
				return false;
			}

			_timer.Enabled = false;
			_autoScrollPart = SBPart.None;

			var orientation = _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll;
			if (_pressedPart == SBPart.Thumb)
			{
				_pressedPart = SBPart.None;
				if (_thumbVisible)
				{
					RaiseScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, _value, _value, orientation));
					RaiseScroll(new ScrollEventArgs(ScrollEventType.EndScroll, _value, _value, orientation));
					if (UpdateThumbPosition())
					{
						Redraw(true);
						Update();
					}
				}
			}

			bool isPartStatesUpdated = UpdatePartStates(e.Location);

			// A thumb release has already reset _pressedPart to None, so EndScroll is not raised
			// twice here.
			switch (_pressedPart)
			{
				case SBPart.LowerArrow:
				case SBPart.UpperArrow:
				case SBPart.LowerTrack:
				case SBPart.UpperTrack:
					_pressedPart = SBPart.None;
					RaiseScroll(new ScrollEventArgs(ScrollEventType.EndScroll, _value, _value, orientation));
					break;
			}

			if (isPartStatesUpdated)
			{
				Redraw(false);
			}
			return true;
		}

		/// <summary>
		/// With no button down it only tracks hover. While an arrow or track segment is held, its
		/// state switches between Pressed and Hot as the pointer enters or leaves it. Track bounds
		/// are recomputed because the thumb may have moved. A thumb drag moves the thumb by the
		/// pixel delta and converts that delta into a value delta.
		/// </summary>
		internal void ProcessMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
			{
				if (UpdatePartStates(e.Location))
				{
					Redraw(false);
				}
				return;
			}
			if (e.Button != MouseButtons.Left || _pressedPart == SBPart.None)
			{
				return;
			}

			PartState state;
			var pt = e.Location;
			switch (_pressedPart)
			{
				case SBPart.LowerArrow:
					state = _lowerArrBounds.Contains(pt) ? PartState.Pressed : PartState.Hot;
					if (state != _lowerArrState)
					{
						_lowerArrState = state;
						Redraw(false);
					}
					break;
				case SBPart.UpperArrow:
					state = _upperArrBounds.Contains(pt) ? PartState.Pressed : PartState.Hot;
					if (state != _upperArrState)
					{
						_upperArrState = state;
						Redraw(false);
					}
					break;
				case SBPart.LowerTrack:
					state = GetLowerTrackBounds().Contains(pt) ? PartState.Pressed : PartState.Hot;
					if (state != _lowerTrackState)
					{
						_lowerTrackState = state;
						Redraw(false);
					}
					break;
				case SBPart.UpperTrack:
					state = GetUpperTrackBounds().Contains(pt) ? PartState.Pressed : PartState.Hot;
					if (state != _upperTrackState)
					{
						_upperTrackState = state;
						Redraw(false);
					}
					break;
				case SBPart.Thumb:
					if (_thumbVisible)
					{
						var value = 0;
						ScrollOrientation orientation;
						var maxValue = _maximum - _largeChange + 1;
						var activeBounds = _activeBounds;

						if (!_vertical)
						{
							orientation = ScrollOrientation.HorizontalScroll;
							if (Math.Abs(e.Location.Y - _thumbClickXY.Y) <= MaxDistanceToThumb)
							{
								value = e.Location.X - _thumbClickXY.X;
							}

							var dx1 = _lowerArrBounds.Width;
							activeBounds.X += dx1;
							activeBounds.Width -= dx1 + dx1;
							// The thumb follows the pointer in pixels, clamped between the arrows,
							// and is painted at once, before the value is derived.
							var x = _thumbClickAB.X + value;
							if (x < activeBounds.X)
							{
								x = activeBounds.X;
							}

							if (x + _thumbActiveBounds.Width > activeBounds.Right)
							{
								x = activeBounds.Right - _thumbActiveBounds.Width;
							}

							if (x != _thumbActiveBounds.X)
							{
								dx1 = _thumbBounds.X - _thumbActiveBounds.X;
								_thumbActiveBounds.X = x;
								_thumbBounds.X = x + dx1;
								Redraw(true);
								Update();
							}

							dx1 = activeBounds.Width - _thumbActiveBounds.Width;
							// Converts the pixel delta to a value delta over the travel, rounding
							// half away from zero. For example, a 150 px travel with range 0..91:
							// 30 px × 91 / 150 = 18.2, giving 18. In horizontal right-to-left the
							// sign flips, since values grow leftward.
							var coef = (double)value * (maxValue - _minimum) / dx1;
							value = (int)(coef < 0 ? coef - 0.5 : coef + 0.5);
							if (RightToLeft == RightToLeft.Yes)
								value = -value;
						}
						else
						{
							orientation = ScrollOrientation.VerticalScroll;
							if (Math.Abs(e.Location.X - _thumbClickXY.X) <= MaxDistanceToThumb)
							{
								value = e.Location.Y - _thumbClickXY.Y;
							}

							var deltaArrowY = _lowerArrBounds.Height;
							activeBounds.Y += deltaArrowY;
							activeBounds.Height -= deltaArrowY + deltaArrowY;
							var y = _thumbClickAB.Y + value;
							if (y < activeBounds.Y)
							{
								y = activeBounds.Y;
							}

							if (y + _thumbActiveBounds.Height > activeBounds.Bottom)
							{
								y = activeBounds.Bottom - _thumbActiveBounds.Height;
							}

							if (y != _thumbActiveBounds.Y)
							{
								deltaArrowY = _thumbBounds.Y - _thumbActiveBounds.Y;
								_thumbActiveBounds.Y = y;
								_thumbBounds.Y = y + deltaArrowY;
								Redraw(true);
								Update();
							}

							deltaArrowY = activeBounds.Height - _thumbActiveBounds.Height;
							var coef = (double)value * (maxValue - _minimum) / deltaArrowY;
							value = (int)(coef < 0 ? coef - 0.5 : coef + 0.5);
						}

						// The result is clamped to [Minimum, Maximum - LargeChange + 1]. _value is
						// written directly rather than through the Value setter, so the thumb is
						// not snapped to a value position mid-drag.
						var trackValue = _thumbValue + value;
						if (trackValue < _minimum)
						{
							trackValue = _minimum;
						}

						if (trackValue > maxValue)
						{
							trackValue = maxValue;
						}

						if (_value != trackValue)
						{
							RaiseScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, _value, trackValue, orientation));
							_value = trackValue;
							RaiseValueChanged();
						}
					}
					break;
			}
		}

		/// <summary>
		/// The first tick comes after FirstScrollDelay. It latches the pressed part and switches to
		/// the arrow or track repeat interval, and any other part stops the timer. Each tick
		/// scrolls only while the pointer is inside the latched part's current bounds. Track bounds
		/// shrink as the thumb approaches the pointer, so paging stops once the thumb reaches it.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			var part = _pressedPart;
			if (_autoScrollPart == SBPart.None && part != SBPart.None)
			{
				_autoScrollPart = part;

				if (part == SBPart.LowerArrow || part == SBPart.UpperArrow)
				{
					_timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.ArrowScrollInterval]);
				}
				else if (part == SBPart.LowerTrack || part == SBPart.UpperTrack)
				{
					_timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.TrackScrollInterval]);
				}
				else
				{
					_timer.Enabled = false;
				}
			}
			if (GetAutoScrollBounds().Contains(PointToClient(Control.MousePosition))) PerformClick();
		}

		/// <summary>
		/// Turns the pressed part into a signed step and scroll type. The direction is reversed for
		/// horizontal right-to-left. The target is clamped to [Minimum, Maximum - _largeChange +
		/// 1], for example 91 for Maximum 100 and LargeChange 10. Scroll is raised, and the
		/// NewValue it returns is stored directly into _value. Returns true only when the thumb
		/// moved and a redraw was requested, though ValueChanged fires on any change.
		/// </summary>
		private bool PerformClick()
		{
			var smallChange = 0;
			var scrollEventType = ScrollEventType.EndScroll;
			var reversedLTR = !_vertical && RightToLeft == RightToLeft.Yes;

			switch (_pressedPart)
			{
				case SBPart.LowerArrow:
					if (!reversedLTR)
					{
						scrollEventType = ScrollEventType.SmallDecrement;
						smallChange = -SmallChange;
					}
					else
					{
						scrollEventType = ScrollEventType.SmallIncrement;
						smallChange = SmallChange;
					}
					break;
				case SBPart.UpperArrow:
					if (!reversedLTR)
					{
						scrollEventType = ScrollEventType.SmallIncrement;
						smallChange = SmallChange;
					}
					else
					{
						scrollEventType = ScrollEventType.SmallDecrement;
						smallChange = -SmallChange;
					}
					break;
				case SBPart.LowerTrack:
					if (!reversedLTR)
					{
						scrollEventType = ScrollEventType.LargeDecrement;
						smallChange = -LargeChange;
					}
					else
					{
						scrollEventType = ScrollEventType.LargeIncrement;
						smallChange = LargeChange;
					}
					break;
				case SBPart.UpperTrack:
					if (!reversedLTR)
					{
						scrollEventType = ScrollEventType.LargeIncrement;
						smallChange = LargeChange;
					}
					else
					{
						scrollEventType = ScrollEventType.LargeDecrement;
						smallChange = -LargeChange;
					}
					break;
			}
			if (smallChange == 0)
			{
				return false;
			}

			var oldValue = _value;
			int newValue = oldValue + smallChange;
			if (newValue < _minimum)
			{
				newValue = _minimum;
			}
			var maxValue = _maximum - _largeChange + 1;
			if (newValue > maxValue)
			{
				newValue = maxValue;
			}
			var se = new ScrollEventArgs(scrollEventType, oldValue, newValue, _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
			RaiseScroll(se);
			newValue = se.NewValue;

			bool result = false;
			if (newValue != oldValue)
			{
				_value = newValue;
				if (UpdateThumbPosition())
				{
					Redraw(true);
					result = true;
				}
				RaiseValueChanged();
			}

			return result;
		}

		/// <summary>
		/// Bounds the pointer must stay in for a repeat tick to scroll. Empty for None or Thumb, so
		/// nothing repeats.
		/// </summary>
		private Rectangle GetAutoScrollBounds()
		{
			switch (_autoScrollPart)
			{
				case SBPart.LowerArrow: return _lowerArrBounds;
				case SBPart.UpperArrow: return _upperArrBounds;
				case SBPart.LowerTrack: return GetLowerTrackBounds();
				case SBPart.UpperTrack: return GetUpperTrackBounds();
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// Gap between the lower arrow and the active thumb, rebuilt from the current rectangles,
		/// so it tracks the thumb as it moves.
		/// </summary>
		private Rectangle GetLowerTrackBounds()
		{
			Rectangle rect;
			if (!_vertical)
			{
				rect = new Rectangle(_lowerArrBounds.Right, _lowerArrBounds.Top, _thumbActiveBounds.Left - _lowerArrBounds.Right, _lowerArrBounds.Height);
			}
			else
			{
				rect = new Rectangle(_lowerArrBounds.Left, _lowerArrBounds.Bottom, _lowerArrBounds.Width, _thumbActiveBounds.Top - _lowerArrBounds.Bottom);
			}
			return rect;
		}

		/// <summary>
		/// Gap between the active thumb and the upper arrow, rebuilt from the current rectangles,
		/// matching the upper segment hit-tested elsewhere.
		/// </summary>
		private Rectangle GetUpperTrackBounds()
		{
			Rectangle rect;
			if (!_vertical)
			{
				rect = new Rectangle(_thumbActiveBounds.Right, _upperArrBounds.Top, _upperArrBounds.Left - _thumbActiveBounds.Right, _upperArrBounds.Height);
			}
			else
			{
				rect = new Rectangle(_upperArrBounds.Left, _thumbActiveBounds.Bottom, _upperArrBounds.Width, _upperArrBounds.Top - _thumbActiveBounds.Bottom);
			}
			return rect;
		}

		/// <summary>
		/// With a theme, smoothing and system style are read first, with defaults of false and
		/// true. The style sets are loaded only when the theme turns system style off. A null theme
		/// leaves both settings unchanged and just calls Refresh on the style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			var tp = (newTheme == null) ? null : new C1ThemeProxy(newTheme);

			if (tp != null)
			{
				SmoothTransitions = tp.GetBool(sRoot + "SmoothTransitions", false);
				UseSystemStyle = tp.GetBool(sRoot + "UseSystemStyle", true);
				if (UseSystemStyle)
				{
					return;
				}
			}

			var ss = _style;
			if (tp != null)
			{
				UpdateStyle(tp, ss);
			}
			else
			{
				ss.Refresh();
			}
		}

		/// <summary>
		/// Refreshes the style, then overwrites only the entries the theme defines. Everything runs
		/// between BeginUpdate and EndUpdate, and the finally block ends the batch even if a load
		/// throws. Keys join section, state folder and name, for example the track Hot folder plus
		/// BackgroundHorz. The Pressed style entries are read from the HotPressed folders.
		/// </summary>
		internal void UpdateStyle(C1ThemeProxy tp, ScrollBarStyle ss)
		{
			ss.BeginUpdate();
			try
			{
				ss.Refresh();
				LoadInt(tp, ss, StyleConst.AnimationDuration, sCommon + "AnimationDuration");
				LoadInt(tp, ss, StyleConst.FirstScrollDelay, sCommon + "FirstScrollDelay");
				LoadInt(tp, ss, StyleConst.ArrowScrollInterval, sCommon + "ArrowScrollInterval");
				LoadInt(tp, ss, StyleConst.TrackScrollInterval, sCommon + "TrackScrollInterval");
				LoadInt(tp, ss, StyleConst.MarginInner, sCommon + "MarginInner");
				LoadInt(tp, ss, StyleConst.MarginOuter, sCommon + "MarginOuter");
				LoadInt(tp, ss, StyleConst.MarginAlong, sCommon + "MarginAlong");
				LoadBrush(tp, ss, StyleBrush.HMarginInner, sCommon + "MarginInnerBrushHorz");
				LoadBrush(tp, ss, StyleBrush.VMarginInner, sCommon + "MarginInnerBrushVert");
				LoadBrush(tp, ss, StyleBrush.HBackground, sCommon + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VBackground, sCommon + "BackgroundVert");
				LoadBrush(tp, ss, StyleBrush.HTrackNormal, sTrack + sDefault + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VTrackNormal, sTrack + sDefault + "BackgroundVert");
				LoadBrush(tp, ss, StyleBrush.HTrackDisabled, sTrack + sDisabled + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VTrackDisabled, sTrack + sDisabled + "BackgroundVert");
				LoadBrush(tp, ss, StyleBrush.HTrackHot, sTrack + sHot + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VTrackHot, sTrack + sHot + "BackgroundVert");
				LoadBrush(tp, ss, StyleBrush.HTrackPressed, sTrack + sHotPressed + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VTrackPressed, sTrack + sHotPressed + "BackgroundVert");
				LoadBrush(tp, ss, StyleBrush.HTrackHover, sTrack + sHover + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VTrackHover, sTrack + sHover + "BackgroundVert");
				LoadInt(tp, ss, StyleConst.ButtonSize, sButtons + "Size");
				LoadGlyph(tp, ss, StyleGlyph.ArrowLeft, sButtons + "ArrowLeftGlyph");
				LoadGlyph(tp, ss, StyleGlyph.ArrowRight, sButtons + "ArrowRightGlyph");
				LoadGlyph(tp, ss, StyleGlyph.ArrowUp, sButtons + "ArrowUpGlyph");
				LoadGlyph(tp, ss, StyleGlyph.ArrowDown, sButtons + "ArrowDownGlyph");
				LoadBrush(tp, ss, StyleBrush.HButtonNormal, sButtons + sDefault + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VButtonNormal, sButtons + sDefault + "BackgroundVert");
				LoadColor(tp, ss, StyleColor.ArrowGlyphNormal, sButtons + sDefault + "ArrowColor");
				LoadColor(tp, ss, StyleColor.ButtonBorderNormal, sButtons + sDefault + "BorderColor");
				LoadColor(tp, ss, StyleColor.ButtonCornerNormal, sButtons + sDefault + "CornerColor");
				LoadBrush(tp, ss, StyleBrush.HButtonDisabled, sButtons + sDisabled + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VButtonDisabled, sButtons + sDisabled + "BackgroundVert");
				LoadColor(tp, ss, StyleColor.ArrowGlyphDisabled, sButtons + sDisabled + "ArrowColor");
				LoadColor(tp, ss, StyleColor.ButtonBorderDisabled, sButtons + sDisabled + "BorderColor");
				LoadColor(tp, ss, StyleColor.ButtonCornerDisabled, sButtons + sDisabled + "CornerColor");
				LoadBrush(tp, ss, StyleBrush.HButtonHot, sButtons + sHot + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VButtonHot, sButtons + sHot + "BackgroundVert");
				LoadColor(tp, ss, StyleColor.ArrowGlyphHot, sButtons + sHot + "ArrowColor");
				LoadColor(tp, ss, StyleColor.ButtonBorderHot, sButtons + sHot + "BorderColor");
				LoadColor(tp, ss, StyleColor.ButtonCornerHot, sButtons + sHot + "CornerColor");
				LoadBrush(tp, ss, StyleBrush.HButtonPressed, sButtons + sHotPressed + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VButtonPressed, sButtons + sHotPressed + "BackgroundVert");
				LoadColor(tp, ss, StyleColor.ArrowGlyphPressed, sButtons + sHotPressed + "ArrowColor");
				LoadColor(tp, ss, StyleColor.ButtonBorderPressed, sButtons + sHotPressed + "BorderColor");
				LoadColor(tp, ss, StyleColor.ButtonCornerPressed, sButtons + sHotPressed + "CornerColor");
				LoadBrush(tp, ss, StyleBrush.HButtonHover, sButtons + sHover + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VButtonHover, sButtons + sHover + "BackgroundVert");
				LoadColor(tp, ss, StyleColor.ArrowGlyphHover, sButtons + sHover + "ArrowColor");
				LoadColor(tp, ss, StyleColor.ButtonBorderHover, sButtons + sHover + "BorderColor");
				LoadColor(tp, ss, StyleColor.ButtonCornerHover, sButtons + sHover + "CornerColor");
				LoadInt(tp, ss, StyleConst.MinThumbSize, sThumb + "MinSize");
				LoadInt(tp, ss, StyleConst.ThumbPaddingAlong, sThumb + "PaddingAlong");
				LoadInt(tp, ss, StyleConst.ThumbPaddingAside, sThumb + "PaddingAside");
				LoadGlyph(tp, ss, StyleGlyph.HThumbGrip, sThumb + "HGripGlyph");
				LoadGlyph(tp, ss, StyleGlyph.VThumbGrip, sThumb + "VGripGlyph");
				LoadBrush(tp, ss, StyleBrush.HThumbNormal, sThumb + sDefault + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VThumbNormal, sThumb + sDefault + "BackgroundVert");
				LoadColor(tp, ss, StyleColor.ThumbGripNormal, sThumb + sDefault + "GripColor");
				LoadColor(tp, ss, StyleColor.ThumbBorderNormal, sThumb + sDefault + "BorderColor");
				LoadColor(tp, ss, StyleColor.ThumbCornerNormal, sThumb + sDefault + "CornerColor");
				LoadBrush(tp, ss, StyleBrush.HThumbHot, sThumb + sHot + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VThumbHot, sThumb + sHot + "BackgroundVert");
				LoadColor(tp, ss, StyleColor.ThumbGripHot, sThumb + sHot + "GripColor");
				LoadColor(tp, ss, StyleColor.ThumbBorderHot, sThumb + sHot + "BorderColor");
				LoadColor(tp, ss, StyleColor.ThumbCornerHot, sThumb + sHot + "CornerColor");
				LoadBrush(tp, ss, StyleBrush.HThumbPressed, sThumb + sHotPressed + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VThumbPressed, sThumb + sHotPressed + "BackgroundVert");
				LoadColor(tp, ss, StyleColor.ThumbGripPressed, sThumb + sHotPressed + "GripColor");
				LoadColor(tp, ss, StyleColor.ThumbBorderPressed, sThumb + sHotPressed + "BorderColor");
				LoadColor(tp, ss, StyleColor.ThumbCornerPressed, sThumb + sHotPressed + "CornerColor");
				LoadBrush(tp, ss, StyleBrush.HThumbHover, sThumb + sHover + "BackgroundHorz");
				LoadBrush(tp, ss, StyleBrush.VThumbHover, sThumb + sHover + "BackgroundVert");
				LoadColor(tp, ss, StyleColor.ThumbGripHover, sThumb + sHover + "GripColor");
				LoadColor(tp, ss, StyleColor.ThumbBorderHover, sThumb + sHover + "BorderColor");
				LoadColor(tp, ss, StyleColor.ThumbCornerHover, sThumb + sHover + "CornerColor");
			}
			finally
			{
				ss.EndUpdate();
			}
		}

		/// <summary>
		/// Keys the theme does not define leave the current constant unchanged.
		/// </summary>
		private static void LoadInt(C1ThemeProxy tp, ScrollBarStyle ss, StyleConst styleConst, string path)
		{
			if (tp.HasValue(path))
			{
				ss.ConstSet[styleConst] = tp.GetInt(path);
			}
		}

		/// <summary>
		/// Solid theme brushes are stored as plain colors, with zero alpha becoming Color.Empty.
		/// Other brush kinds are stored as theme brushes. A brush the helper cannot create leaves
		/// the entry unchanged.
		/// </summary>
		private static void LoadBrush(C1ThemeProxy tp, ScrollBarStyle ss, StyleBrush styleBrush, string path)
		{
			if (tp.HasValue(path))
			{
				var themeBrush = ThemeBrushHelper.CreateThemeBrush(tp, path);
				if (themeBrush != null)
				{
					var themeSolidBrush = themeBrush as ThemeSolidBrush;
					if (themeSolidBrush == null)
					{
						ss.BrushSet.SetThemeBrush(styleBrush, themeBrush);
					}
					else
					{
						var color = themeSolidBrush.Color;
						ss.BrushSet.SetColor(styleBrush, color.A != 0 ? color : Color.Empty);
					}
				}
			}
		}

		/// <summary>
		/// A fully transparent theme color is stored as Color.Empty rather than as a transparent
		/// color.
		/// </summary>
		private static void LoadColor(C1ThemeProxy tp, ScrollBarStyle ss, StyleColor styleColor, string path)
		{
			if (tp.HasValue(path))
			{
				var color = tp.GetColor(path);
				ss.ColorSet[styleColor] = color.A != 0 ? color : Color.Empty;
			}
		}

		/// <summary>
		/// Replaces the glyph image for the given slot only when the theme defines the key.
		/// </summary>
		private static void LoadGlyph(C1ThemeProxy tp, ScrollBarStyle ss, StyleGlyph styleGlyph, string path)
		{
			if (tp.HasValue(path))
			{
				ss.GlyphSet.Update(styleGlyph, tp.GetImage(path), false);
			}
		}
	}
}
