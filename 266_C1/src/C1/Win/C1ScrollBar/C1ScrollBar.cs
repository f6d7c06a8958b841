/*
 * Implements a self-drawn scroll bar with the usual value, range and step properties, mouse-driven
 * scrolling and three painting modes. A layout pass, run lazily from paint, turns style constants
 * or system metrics into rectangles for margin, buttons and thumb. HitTestParts compares the
 * pointer with those rectangles to set per-part states, and the mouse handlers raise Scroll and
 * ValueChanged. Each re-render goes into an off-screen bitmap; with smooth transitions, old and
 * new pixels are blended over a set duration while a thread-pool timer posts invalidations back to
 * the UI thread.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Security.Permissions;
using C1.Win.C1ScrollBar.Style;
using C1.Win.Themes.Shared;
using Drawing = System.Drawing;
using Win = System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1ScrollBar
{
	/// <summary>
	/// Represents a vertical or horizontal scroll bar.
	/// </summary>
	[ToolboxItem(false)]
	public partial class C1ScrollBar : Control, IC1ThemeControl
	{
		/// <summary>
		/// Classic-mode colors used only by m_paintThemed: the first fills track segments, the
		/// second fills a pressed track segment.
		/// </summary>
		private static readonly Color s_defaultBackgroundColor = Color.FromArgb(255, 233, 231, 227);
		private static readonly Color s_compciteColor = Color.FromArgb(255, 21, 23, 27);

		private const int MOUSE_COMPCITE_DISTANCE = 150; // Maximum distance in pixels between a mouse cursor and thumb during a drag.

		// Currently applied style (including brushes):
		private ScrollBarStyle _style;

		/// <summary>
		/// _boundsMarginBefore is the inner margin strip drawn by the custom painter.
		/// _boundsBackground is the working area left after the margins, and every press and hover
		/// test starts from it.
		/// </summary>
		private Drawing.Rectangle _boundsMarginBefore;
		private Drawing.Rectangle _boundsBackground;
		/// <summary>
		/// Despite their names, these two hold the end buttons (decrement and increment), not the
		/// track. The track segments are derived between them and the thumb whenever needed.
		/// </summary>
		private Drawing.Rectangle _boundsTrackBefore;
		private Drawing.Rectangle _boundsTrackAfter;
		/// <summary>
		/// _boundsThumb is the full-thickness thumb slot used for hit testing and dragging.
		/// _boundsThumbInner is that slot shrunk by the thumb padding and is what the custom and
		/// themed painters draw.
		/// </summary>
		private Drawing.Rectangle _boundsThumb;
		private Drawing.Rectangle _boundsThumbInner;
		/// <summary>
		/// Per-part visual states are written by HitTestParts and the mouse handlers and read by
		/// every painting path. _stateTrack covers the whole track and is used when no thumb splits
		/// it.
		/// </summary>
		private PartState _stateButtonBefore;
		private PartState _stateButtonAfter;
		private PartState _stateTrackBefore;
		private PartState _stateTrackAfter;
		private PartState _stateTrack;
		private PartState _stateThumb;

		/// <summary>
		/// Multiplier from Stopwatch ticks to 100-nanosecond units, set by the static constructor.
		/// It stays 1 when the timer is not high-resolution.
		/// </summary>
		private static double TIMESTAMP_TICK_TO_GTC_TICK = 1;

		// Timer used to perform smooth transitions:
		private System.Threading.Timer _animationTimer;
		/// <summary>
		/// The start time and duration share the 100-nanosecond unit of m_getTimeStamp.
		/// _animationAlpha is the blend weight of the frame last written into the bitmap; 256 means
		/// no blended frame has been written yet.
		/// </summary>
		private long _animationTimeStart;
		private long _animationDuration;
		private uint _animationAlpha;
		/// <summary>
		/// Pixel buffers of one int per client pixel, allocated only in smooth mode. _colorsMap
		/// holds the frame a fade starts from, _colorsSrc the newly rendered target, and _colorsDst
		/// the frame currently in the bitmap. They are swapped rather than copied.
		/// </summary>
		private int[] _colorsMap;
		private int[] _colorsSrc;
		private int[] _colorsDst;

		/// <summary>
		/// Off-screen frame at the client size. It is discarded and reallocated when the size or
		/// the smoothing mode changes.
		/// </summary>
		private Drawing.Rectangle _animationRect;
		private Drawing.Bitmap _animationBitmap;

		// Events-triggered repeatable action.
		private System.Windows.Forms.Timer _actionTimer;
		/// <summary>
		/// _actionTarget is the part pressed by the left button. _timerTarget stays None until the
		/// first repeat tick latches it, which is how that tick switches from the first delay to
		/// the repeat interval.
		/// </summary>
		private HitArea _timerTarget;
		private HitArea _actionTarget;

		// Drag distance
		private Drawing.Point _actionOrigLocation;
		/// <summary>
		/// Drag anchors captured on a thumb press. Each move measures its offset from these rather
		/// than from the previous move, so rounding does not accumulate.
		/// </summary>
		private Drawing.Point _thumbOrigLocation;
		private int _actionOrigValue;

		// Scroll Bar information.
		private int _iValue;
		/// <summary>
		/// The range defaults to 0..100 with steps 1 and 10. The highest value scrolling reaches is
		/// Maximum - LargeChange + 1, while Value itself may be set up to Maximum.
		/// </summary>
		private int _iMinimum;
		private int _iMaximum = 100;
		private int _iSmallChange = 1;
		private int _iLargeChange = 10;
		/// <summary>
		/// True while a fade is in progress. OnPaint keeps blending frames, and m_requestFrame
		/// keeps invalidating, only while it is set.
		/// </summary>
		private bool _requireRepaint;
		private bool _vertical;

		// Rendering state
		private bool _requireLayout = true;
		private bool _immediateUpdate = true;
		private bool _requireUpdate = true;
		private bool _smoothed = true;

		private bool _useSystem;
		/// <summary>
		/// _bThumbVisible is recomputed by each complete layout, _disabled by each hit test, and
		/// _isTooSmall by layout when the client cannot fit two buttons.
		/// </summary>
		private bool _bThumbVisible;
		private bool _disabled;
		private bool _isTooSmall;

		/// <summary>
		/// Set once by the static constructor; it stays false when the OS feature probe throws.
		/// </summary>
		private static bool s_themesSupported;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ScrollBar"/> class.
		/// </summary>
		/// <param name="vertical">True for vertical scroll bar, False for horizontal one.</param>
		public C1ScrollBar(bool vertical)
		{
			// Orientation is fixed here; no property changes it afterwards.
			_vertical = vertical;
			// The control paints every pixel itself during WM_PAINT and reports erasing as done in
			// WndProc. Framework double buffering is turned off because OnPaint already composes
			// into its own bitmap.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			SetStyle(ControlStyles.StandardClick, false);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.UseTextForAccessibility, false);
            this.TabStop = false;

			_style = new ScrollBarStyle();
			// Any style change re-runs layout and requests an immediate, unfaded repaint.
			_style.StyleChanged += delegate { m_requestLayout(); };
			_actionTimer = new System.Windows.Forms.Timer();
			// The action timer drives auto-repeat for held buttons and track presses. It is
			// created disabled and armed by m_OnMouseDown.
			_actionTimer.Tick += m_actionTimer_Tick;
		}

		/// <summary>
		/// Releases the resources used by this control.
		/// </summary>
		/// <param name="disposing">True for real disposal, false for GC-relayed disposal.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed members are released only on explicit disposal, and each field is nulled
			// afterwards. m_requestFrame stops posting once _animationTimer is null.
			if (disposing)
			{
				if (_actionTimer != null)
				{
					_actionTimer.Dispose();
					_actionTimer = null;
				}

				m_discardAnimationBitmap();
				if (_animationTimer != null)
				{
					_animationTimer.Dispose();
					_animationTimer = null;
				}
				if (_style != null)
				{
					_style.Dispose();
					_style = null;
				}
			}
			base.Dispose(disposing);
		}

		#region System.Windows.Forms.ScrollBar-compatible properties
		/// <summary>
		/// Gets the rendering style.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScrollBarStyle Style { get { return _style; } }

		/// <summary>
		/// Gets the orientation of the scroll bar.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool VerticalScroll { get { return _vertical; } }

		/// <summary>
		/// Gets or sets a value indicating whether the scroll bar uses the system style.
		/// </summary>
		[DefaultValue(false)]
		public bool UseSystemStyle
		{
			get { return _useSystem; }
			set
			{
				if (_useSystem != value)
				{
					// Switching the painting mode changes the metrics layout uses, so a full
					// layout is requested.
					_useSystem = value;
					m_requestLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the scroll bar uses smooth transitions or direct ones.
		/// </summary>
		[DefaultValue(true)]
		public bool SmoothTransitions
		{
			get { return _smoothed; }
			set
			{
				if (_smoothed != value)
				{
					_smoothed = value;
					// The bitmap is discarded so the next paint allocates or omits the pixel
					// buffers to match the new mode, and the update is immediate so no fade runs
					// across the switch.
					m_discardAnimationBitmap();
					m_requestUpdate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a numeric value that represents the current position of the scroll box on the scroll bar control.
		/// </summary>
		[Bindable(true)]
		[DefaultValue(0)]
		public int Value
		{
			get { return _iValue; }
			set
			{
				if (_iValue != value)
				{
					// The check uses the current Minimum and Maximum, so Value may be set up to
					// Maximum even though scrolling stops at Maximum - LargeChange + 1.
					if (value < _iMinimum || value > _iMaximum)
						throw new ArgumentOutOfRangeException("Value");
					_iValue = value;

					// The thumb moves only when the window exists and is shown; otherwise a later
					// layout places it. Hover is recomputed because the thumb may now sit under or
					// away from the cursor.
					if (IsHandleCreated && Visible && UpdateThumbPosition())
					{
						UpdateHover(false);
						m_requestUpdate(true);
					}

					// ValueChanged fires even when the thumb did not move on screen.
					RaiseValueChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of the range of the control.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Minimum
		{
			get { return _iMinimum; }
			set
			{
				if (_iMinimum != value)
				{
					// Maximum is raised first so the Value setter's range check, which still sees
					// the old Minimum, passes. Example: with Minimum 0, Maximum 100 and Value 5,
					// setting Minimum to 200 makes Maximum 200, then Value 200, then Minimum 200.
					if (_iMaximum < value)
						_iMaximum = value;
					if (_iValue < value)
						this.Value = value;
					_iMinimum = value;
					// A forced hit test re-derives the enabled state, which depends on the range,
					// even while a mouse button is held.
					UpdateHover(true);
					m_requestLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum value of the range of the control.
		/// </summary>
		[DefaultValue(100)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Maximum
		{
			get { return _iMaximum; }
			set
			{
				if (_iMaximum != value)
				{
					// Mirror of Minimum: lowering Minimum first lets the Value setter accept the
					// new bound, and Value goes through the property so ValueChanged fires.
					if (_iMinimum > value)
						_iMinimum = value;
					if (_iValue > value)
						this.Value = value;
					_iMaximum = value;
					UpdateHover(true);
					m_requestLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value to be added to or subtracted from the Value property.
		/// This Value is added when the user clicks the slider to move it down or to the right
		/// and the value is subtracted when user moves the slider up or to the left.
		/// </summary>
		[DefaultValue(1)]
		public int SmallChange
		{
			// Never reported above the raw LargeChange, so SmallChange 20 with LargeChange 10
			// reads as 10.
			get { return Math.Min(_iSmallChange, _iLargeChange); }
			set
			{
				// Zero is accepted; arrow presses then produce no scroll and no Scroll event,
				// because m_doScroll stops on a zero delta. No layout is requested, since layout
				// does not use this value.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("SmallChange");
				}
				_iSmallChange = value;
			}
		}

		/// <summary>
		/// Gets or sets the value to be added to or subtracted from the <see cref="Value"/> property.
		/// The <see cref="Value"/> is modified when the user clicks within the scroll bar track.
		/// </summary>
		[DefaultValue(10)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int LargeChange
		{
			// Clamped to the number of values in the range: Minimum 0, Maximum 5 and LargeChange
			// 10 read as 6. Layout and scroll clamping use the raw field instead.
			get { return Math.Min(_iLargeChange, _iMaximum - _iMinimum + 1); }
			set
			{
				// Negative values throw, and zero is raised to 1 without an error.
				if (value <= 0)
				{
					if (value < 0)
						throw new ArgumentOutOfRangeException("LargeChange");
					value = 1;
				}

				if (_iLargeChange != value)
				{
					_iLargeChange = value;
					// Thumb length and the enabled state both depend on LargeChange, so both are
					// recomputed.
					UpdateHover(true);
					m_requestLayout();
				}
			}
		}

		/// <summary>
		/// Occurs when the scroll box has been moved.
		/// </summary>
		public event EventHandler<ScrollEventArgs> Scroll;

		/// <summary>
		/// Raises the <see cref="Scroll"/> event.
		/// </summary>
		/// <param name="e">Specifies the event arguments.</param>
		protected virtual void OnScroll(ScrollEventArgs e)
		{
			if (Scroll != null)
				Scroll(this, e);
		}

		internal void RaiseScroll(ScrollEventArgs args)
		{
			// Entry point for the mouse paths. Events are not raised once the control is disposed.
			if (!IsDisposed)
				OnScroll(args);
		}

		/// <summary>
		/// Occurs when the <see cref="Value"/> property has changed, either by
		/// a Scroll event or programmatically.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raises the <see cref="ValueChanged"/> event.
		/// </summary>
		/// <param name="e">Specifies the event arguments.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		internal void RaiseValueChanged()
		{
			if (!IsDisposed)
				OnValueChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Sets scroll bar's size to the system thickness, depending on the scroll bar's orientation.
		/// </summary>
		public void ResetThickness()
		{
			// Only the thickness dimension changes; the length is left as is.
			if (!_vertical)
				Height = SystemInformation.HorizontalScrollBarHeight;
			else
				Width = SystemInformation.VerticalScrollBarWidth;
		}
		#endregion




		#region Rendering

		#region Utilities

		private static long m_getTimeStamp()
		{
			// Current Stopwatch time in 100-nanosecond units, the same unit as _animationDuration.
			return (long)(Stopwatch.GetTimestamp() * TIMESTAMP_TICK_TO_GTC_TICK);
		}

		private void m_discardAnimationBitmap()
		{
			// Dropping the bitmap also drops the pixel buffers, so OnPaint reallocates all of them
			// at the current size. Every caller follows this with an immediate update.
			if (_animationBitmap != null)
			{
				_colorsMap = null;
				_colorsSrc = null;
				_colorsDst = null;

				_animationBitmap.Dispose();
				_animationBitmap = null;
			}
		}

		/// <summary>
		/// Blends the start frame (_colorsMap) toward the target (_colorsSrc) into _colorsDst, with
		/// weights 257 - newAlpha and newAlpha. The weights sum to 257, so a shift by 8
		/// approximates division by 256. Each channel is multiplied in place inside the 32-bit word
		/// and masked so neighbours cannot mix, and the result is forced opaque.
		/// </summary>
		private unsafe void m_applyOpacity(uint newAlpha)
		{
			int size = _colorsDst.Length;

			fixed (int* pThis = &_colorsMap[0], pSrc = &_colorsSrc[0], pDst = &_colorsDst[0])
			{
				uint* pMap = (uint*)pThis, pPrev = (uint*)pSrc, pNew = (uint*)pDst;
				// newAlpha is 1..255 here, so comp is 2..256. The largest channel sum, 0xff0000 *
				// 257, still fits in 32 bits.
				uint comp = 257 - newAlpha;

				for (int i = 0; i < size; i++, pMap++, pPrev++, pNew++)
				{
					uint prev = *pMap;
					uint curr = *pPrev;
					// Example for one channel: start 0, target 255 and newAlpha 129 give 255 * 129
					// = 32895, and the shift leaves 128.
					uint pix = ((prev & 0x00ff0000) * comp + (curr & 0x00ff0000) * newAlpha) & 0xff000000;
					pix |= ((prev & 0x0000ff00) * comp + (curr & 0x0000ff00) * newAlpha) & 0x00ff0000;
					pix |= ((prev & 0x000000ff) * comp + (curr & 0x000000ff) * newAlpha) & 0x0000ff00;
					*pNew = (pix >> 8) | 0xff000000;
				}
			}
		}

		private void m_requestFrame(object syncCtx)
		{
			// Runs on a thread-pool thread every 25 ms and posts back to the UI context captured
			// when the timer was created. The posted delegate invalidates only while a fade is
			// running. Nothing is posted when no context was captured, and failures to post are
			// ignored.
			if (syncCtx != null && _animationTimer != null)
			{
				try
				{
					((SynchronizationContext)syncCtx).Post(
						delegate(object obj)
						{
							if (_requireRepaint && !IsDisposed)
								Invalidate(false);
						}, null);
				}
				catch (Exception) { }
			}
		}

		#endregion
		#region Rendering logic

		/// <summary>
		/// Draws the scroll bar.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle client = ClientRectangle;
			// clientSize is the pixel count shared by the three buffers and both LockBits copies.
			int clientSize = client.Width * client.Height;

			bool animStarted = false;
			if (_requireUpdate)
			{
				// A pending update re-renders the scene into the bitmap; paints without one only
				// redraw the bitmap or advance the fade.
				_requireUpdate = false;

				// Allocated at the current client size; size changes discard it first.
				if (_animationBitmap == null)
				{
					_animationRect = new Rectangle(0, 0, client.Width, client.Height);
					_animationBitmap = new Bitmap(client.Width, client.Height, PixelFormat.Format32bppPArgb);
					if (_smoothed)
					{
						_colorsMap = new int[clientSize];
						_colorsSrc = new int[clientSize];
						_colorsDst = new int[clientSize];
					}
				}

				// An immediate update, or non-smooth mode, stops any running fade and shows the
				// new frame directly.
				if (_immediateUpdate || !_smoothed)
				{
					_immediateUpdate = false;
					_requireRepaint = false;
				}
				else if (!_requireRepaint || _animationAlpha < 256)
				{
					if (_animationTimer == null)
						_animationTimer = new System.Threading.Timer(m_requestFrame, SynchronizationContext.Current, 25, 25);
					_animationTimeStart = m_getTimeStamp();

					// After the swap, _colorsMap holds the frame currently on screen and becomes
					// the start of the fade; the old start buffer becomes scratch space.
					int[] alphaSwap = _colorsMap;
					_colorsMap = _colorsDst;
					_colorsDst = alphaSwap;

					// The old bitmap is drawn now, before it is overwritten, so this paint shows
					// the start frame. animStarted then skips the second draw below.
					e.Graphics.DrawImage(_animationBitmap, client.X, client.Y, client.Width, client.Height);
					// 256 marks that no blended frame has been written yet, so the first later
					// paint with any weight below 256 will blend.
					_animationAlpha = 256;
					_requireRepaint = true;
					animStarted = true;
				}

				using (Drawing.Graphics gToImage = Drawing.Graphics.FromImage(_animationBitmap))
					PaintScrollBar(gToImage, _animationRect);

				if (_smoothed)
				{
					BitmapData pixels = _animationBitmap.LockBits(_animationRect, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
					// While fading, the new render becomes the target (_colorsSrc). Otherwise it
					// is the frame on screen (_colorsDst), which a later fade will start from.
					Marshal.Copy(pixels.Scan0, _requireRepaint ? _colorsSrc : _colorsDst, 0, clientSize);
					_animationBitmap.UnlockBits(pixels);
				}
			}

			if (!animStarted)
			{
				if (_requireRepaint)
				{
					// The weight grows linearly from 1 with elapsed time. Example: a 200 ms
					// duration (2,000,000 units) with 100 ms elapsed gives 1,000,000 * 255 /
					// 2,000,000 + 0.5 = 128, plus 1 = 129.
					uint newAlpha = (uint)((double)((m_getTimeStamp() - _animationTimeStart) * 0xff) / _animationDuration + 0.5) + 1;
					// At or past the end, the target buffer becomes _colorsDst and the fade stops;
					// m_requestFrame then stops invalidating.
					if (newAlpha >= 256)
					{
						int[] colorsSwap = _colorsSrc;
						_colorsSrc = _colorsDst;
						_colorsDst = colorsSwap;
						_requireRepaint = false;
					}
					else if (_animationAlpha != newAlpha)
						m_applyOpacity(newAlpha);

					// The bitmap is rewritten only when the weight changed, and at the end this
					// copies the final target over the last blended frame. When the weight equals
					// the last one, the bitmap already shows it.
					if (_animationAlpha != newAlpha)
					{
						_animationAlpha = newAlpha;
						BitmapData pixels = _animationBitmap.LockBits(_animationRect, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
						Marshal.Copy(_colorsDst, 0, pixels.Scan0, clientSize);
						_animationBitmap.UnlockBits(pixels);
					}
				}

				if (_animationBitmap != null)
					e.Graphics.DrawImage(_animationBitmap, client.X, client.Y, client.Width, client.Height);
			}

			base.OnPaint(e);
		}

		#endregion

		#region System overrides

		/// <summary>
		/// Update state when visibility has changed.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				// Becoming visible forces a fresh layout and an immediate, unfaded render, because
				// Value changes skip moving the thumb while the control is hidden.
				_requireLayout = true;
				_immediateUpdate = true;
				_requireUpdate = true;
			}

			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Update state when size has changed.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			// The bitmap and pixel buffers are sized to the client, so they are dropped before the
			// relayout.
			m_discardAnimationBitmap();
			m_requestLayout();

			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Update state when enabled state has changed.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			// A forced hit test makes _disabled and every part state follow the new Enabled value;
			// the repaint is immediate.
			UpdateHover(true);
			m_requestUpdate(true);

			base.OnEnabledChanged(e);
		}

		/// <summary>
		/// Update state when layout direction has changed.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Layout depends on RightToLeft for the side of the vertical margin, and the thumb
			// position depends on it for the direction of horizontal travel.
			m_requestLayout();
			base.OnRightToLeftChanged(e);
		}

		/// <summary>
		/// Changes the scaling factor of the control.
		/// </summary>
		/// <param name="bounds">The bounds.</param>
		/// <param name="factor">The factor.</param>
		/// <param name="specified">The specified.</param>
		/// <returns></returns>
		protected override Rectangle GetScaledBounds(Rectangle bounds, SizeF factor, BoundsSpecified specified)
		{
			// Only the length is scaled: the thickness flag is removed from specified, so
			// automatic scaling leaves that dimension alone.
			if(_vertical)
				specified &= ~BoundsSpecified.Width;
			else
				specified &= ~BoundsSpecified.Height;
			return base.GetScaledBounds(bounds, factor, specified);
		}

		/// <summary>
		/// Process messages that change control's platform-specific appearance.
		/// </summary>
		/// <param name="m">Window message.</param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x0014: // WM_ERASEBKGND
					// Reports the background as erased so Windows does not clear it; OnPaint
					// covers the whole client area.
					m.Result = new IntPtr(1);
					return;

				case 0x031A: // WM_THEMECHANGED
					// A system theme change can alter metrics and themed drawing, so layout is
					// redone before the default handling runs.
					m_requestLayout();
					break;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Handles a mouse button press.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// When the press is handled here, the base method is skipped, and with it the
			// MouseDown event.
			if (!IsDisposed && !m_OnMouseDown(e))
				base.OnMouseDown(e);
		}

		/// <summary>
		/// Handles a mouse button release.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Same pattern as the press: a release handled here does not raise MouseUp.
			if (!IsDisposed && !m_OnMouseUp(e))
				base.OnMouseUp(e);
		}

		/// <summary>
		/// Updates the hover state when the mouse enters the control.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			if (!IsDisposed)
			{
				// UpdateHover(false) does nothing while a button is held, so pressed states
				// survive the pointer crossing the edge. Hover changes repaint with a fade rather
				// than immediately.
				if (UpdateHover(false))
					m_requestUpdate(false);
				base.OnMouseEnter(e);
			}
		}

		/// <summary>
		/// Updates the hover state when the mouse leaves the control.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (!IsDisposed)
			{
				if (UpdateHover(false))
					m_requestUpdate(false);
				base.OnMouseLeave(e);
			}
		}

		/// <summary>
		/// Handles mouse movement.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!IsDisposed)
			{
				HandleMouseMove(e);
				base.OnMouseMove(e);
			}
		}

		#endregion

		#region Additional layout logic

		private void m_requestLayout()
		{
			// Layout plus an unfaded re-render; used whenever geometry or the range changes.
			_requireLayout = true;
			m_requestUpdate(true);
		}

		private void m_requestUpdate(bool immediate)
		{
			_requireUpdate = true;
			// OR-ed in so that a later non-immediate request cannot weaken a pending immediate one
			// before the paint. Invalidate(false) leaves child windows alone.
			_immediateUpdate |= immediate;
			Invalidate(false);
		}

		internal void PaintScrollBar(Drawing.Graphics graphics, Drawing.Rectangle clientArea)
		{
			// Layout runs here, inside painting, because it needs the Graphics DPI, and it uses
			// the bitmap rectangle, which matches the client. System style picks uxtheme when
			// themes are active and classic ControlPaint otherwise; custom style uses the
			// ScrollBarStyle brushes.
			if (_requireLayout)
			{
				_requireLayout = false;
				m_doLayout(graphics, clientArea);
			}

			if (_useSystem)
			{
				if (IsThemesActive)
					m_paintThemedEx(graphics, clientArea);
				else
					m_paintThemed(graphics, clientArea);
			}
			else
			{
				m_paintUnthemed(graphics, clientArea);
			}
		}

		private void m_doLayout(Drawing.Graphics graphics, Drawing.Rectangle clientArea)
		{
			// Computes every rectangle from the given area, scaling style constants by DpiY / 96.
			// Margins round almost down (+0.1), while sizes round to nearest with a floor of 3.
			// Example at 144 DPI (scale 1.5): a ButtonSize of 17 becomes 26 and a margin of 1
			// stays 1.
			ScrollBarStyle styling = _style;
			int nButtonSize, nThumbSize;
			float fScale = graphics.DpiY / 96.0f;

			int marginAlong = 0;
			int marginAside = 0;
			if (!_useSystem)
			{
				_boundsMarginBefore = clientArea;
				int marginAlongScaled = (int)((fScale * styling.ConstSet[StyleConst.MarginAlong]) + 0.1f);
				int marginInnerScaled = (int)((fScale * styling.ConstSet[StyleConst.MarginInner]) + 0.1f);
				int marginOuterScaled = (int)((fScale * styling.ConstSet[StyleConst.MarginOuter]) + 0.1f);

				nButtonSize = Math.Max(3, (int)((fScale * styling.ConstSet[StyleConst.ButtonSize]) + 0.5f));
				nThumbSize = Math.Max(3, (int)((fScale * styling.ConstSet[StyleConst.MinThumbSize]) + 0.5f));

				marginAlong = (int)((fScale * styling.ConstSet[StyleConst.ThumbPaddingAlong]) + 0.1f);
				marginAside = (int)((fScale * styling.ConstSet[StyleConst.ThumbPaddingAside]) + 0.1f);
				// The minimum thumb length includes the padding at both ends, so the painted inner
				// thumb keeps at least MinThumbSize.
				nThumbSize += marginAlong * 2;

				// Horizontal: the margin strip is the top MarginInner rows of the client. The
				// working area is inset by MarginAlong at both ends, MarginInner at the top and
				// MarginOuter at the bottom.
				if (!_vertical)
				{
					_boundsMarginBefore.Height = marginInnerScaled;
					clientArea.X += marginAlongScaled;
					clientArea.Width -= marginAlongScaled + marginAlongScaled;
					clientArea.Y += marginInnerScaled;
					clientArea.Height -= marginInnerScaled + marginOuterScaled;
				}
				else
				{
					_boundsMarginBefore.Width = marginInnerScaled;
					clientArea.Width -= marginInnerScaled + marginOuterScaled;
					clientArea.Y += marginAlongScaled;
					clientArea.Height -= marginAlongScaled + marginAlongScaled;
					// Vertical: the inner margin sits on the left. With right-to-left layout the
					// outer margin goes on the left, and the strip moves to the working area's
					// right edge.
					if (RightToLeft != RightToLeft.Yes)
						clientArea.X += marginInnerScaled;
					else
					{
						clientArea.X += marginOuterScaled;
						_boundsMarginBefore.X = clientArea.Right;
					}
				}
			}
			else
			{
				// System style has no margins and takes the arrow size and minimum thumb size
				// straight from the system metrics.
				_boundsMarginBefore = Drawing.Rectangle.Empty;
				if (!_vertical)
				{
					nButtonSize = SystemInformation.HorizontalScrollBarArrowWidth;
					nThumbSize = SystemInformation.HorizontalScrollBarThumbWidth;
				}
				else
				{
					nButtonSize = SystemInformation.VerticalScrollBarArrowHeight;
					nThumbSize = SystemInformation.VerticalScrollBarThumbHeight;
				}
			}

			// A bar too short for two buttons, or thinner than 3 pixels, stops layout here. The
			// other rectangles keep their previous values, and each painter checks _isTooSmall
			// before using them.
			_isTooSmall = false;

			if (!_vertical)
			{
				if (clientArea.Width < nButtonSize * 2 || clientArea.Height < 3)
				{
					_isTooSmall = true;
					return;
				}
			}
			else
			{
				if (clientArea.Height < nButtonSize * 2 || clientArea.Width < 3)
				{
					_isTooSmall = true;
					return;
				}
			}

			// The working area becomes _boundsBackground, and the buttons take nButtonSize at each
			// end of it.
			_boundsBackground = clientArea;
			bool bThumbVisible = false;
			if (!_vertical)
			{
				_boundsTrackBefore = new Drawing.Rectangle(clientArea.X, clientArea.Y, nButtonSize, clientArea.Height);
				_boundsTrackAfter = new Drawing.Rectangle(clientArea.Right - nButtonSize, clientArea.Y, nButtonSize, clientArea.Height);
				// A thumb exists only when the range spans at least the raw LargeChange.
				// HitTestParts marks the bar disabled under exactly the opposite condition, so a
				// bar without a thumb is also disabled.
				if (_iMaximum - _iMinimum >= _iLargeChange)
				{
					clientArea.X += nButtonSize;
					clientArea.Width -= nButtonSize * 2;

					// The space between the buttons must exceed the minimum thumb length and leave
					// at least 3 pixels of thickness after the aside padding.
					if (clientArea.Width > nThumbSize && clientArea.Height >= marginAside * 2 + 3)
					{
						bThumbVisible = true;
						// Thumb length is proportional to LargeChange over the number of values,
						// but never below the minimum. Example: Minimum 0, Maximum 100 and
						// LargeChange 10 on a 200-pixel track give 10 * 200 / 101 + 0.5 = 20.3, so
						// 20.
						clientArea.Width = Math.Max(nThumbSize, (int)((double)_iLargeChange * clientArea.Width / (_iMaximum - _iMinimum + 1) + 0.5));
						_boundsThumb = clientArea;
						clientArea.X += marginAlong;
						clientArea.Width -= marginAlong * 2;
						clientArea.Y += marginAside;
						clientArea.Height -= marginAside * 2;
						_boundsThumbInner = clientArea;
						// The thumb starts at the track start; UpdateThumbPosition then moves both
						// rectangles to Value, keeping the inner offset.
						UpdateThumbPosition();
					}
				}
			}
			else
			{
				_boundsTrackBefore = new Drawing.Rectangle(clientArea.X, clientArea.Y, clientArea.Width, nButtonSize);
				_boundsTrackAfter = new Drawing.Rectangle(clientArea.X, clientArea.Bottom - nButtonSize, clientArea.Width, nButtonSize);
				if (_iMaximum - _iMinimum >= _iLargeChange)
				{
					clientArea.Y += nButtonSize;
					clientArea.Height -= nButtonSize * 2;
					if (clientArea.Height > nThumbSize && clientArea.Width >= marginAside * 2 + 3)
					{
						bThumbVisible = true;
						clientArea.Height = Math.Max(nThumbSize, (int)((double)_iLargeChange * clientArea.Height / (_iMaximum - _iMinimum + 1) + 0.5));
						_boundsThumb = clientArea;
						clientArea.Y += marginAlong;
						clientArea.Height -= marginAlong * 2;
						clientArea.X += marginAside;
						clientArea.Width -= marginAside * 2;
						_boundsThumbInner = clientArea;
						UpdateThumbPosition();
					}
				}
			}

			_bThumbVisible = bThumbVisible;
			// Multiplying by 10,000 turns the millisecond constant into 100-nanosecond units.
			_animationDuration = styling.ConstSet[StyleConst.AnimationDuration] * 10000L;
			// Part states are re-derived against the new rectangles unless a mouse button is held.
			UpdateHover(false);
		}

		#endregion

		#region Coloring- and translation-logic

		private void m_paintUnthemed(Drawing.Graphics graphics, Drawing.Rectangle clientArea)
		{
			// Paints the custom style: background (BackColor when the style has no brush), inner
			// margin strip, both buttons, then the track pieces and the thumb. total holds the
			// orientation flag.
			bool total = _vertical;
			bool disposeBrush = false;

			Brush brBack = _style.BrushSet.GetBrush(total ? StyleBrush.VBackground : StyleBrush.HBackground, clientArea);
			if (brBack == null)
			{
				disposeBrush = true;
				brBack = new SolidBrush(this.BackColor);
			}

			graphics.FillRectangle(brBack, clientArea);
			// Only the fallback brush is created here, so only it is disposed; style brushes are
			// released with the style.
			if (disposeBrush)
				brBack.Dispose();

			clientArea = _boundsMarginBefore;
			if (clientArea.Width > 0 && clientArea.Height > 0)
			{
				Brush brMargin = _style.BrushSet.GetBrush(total ? StyleBrush.VMarginInner : StyleBrush.HMarginInner, clientArea);
				if (brMargin != null)
					graphics.FillRectangle(brMargin, clientArea);
			}

			// When too small, only the background and margin are painted.
			if (_isTooSmall)
				return;

			m_paintUnthemedButton(graphics, _stateButtonBefore, total, false);
			m_paintUnthemedButton(graphics, _stateButtonAfter, total, true);

			Drawing.Rectangle bTrackBefore = _boundsTrackBefore;
			Drawing.Rectangle bTrackAfter = _boundsTrackAfter;

			int trackCorners = _style.ConstSet[StyleConst.TrackCorners];
			// With a thumb, the slot is first filled with the whole-track brush so the padding
			// around the inner thumb shows track. Then the thumb and the segments on each side are
			// painted with their own states.
			if (_bThumbVisible && !_disabled)
			{
				Drawing.Rectangle bThumb = _boundsThumb;
				m_paintUnthemedFill(graphics, _stateTrack, total, bThumb, trackCorners);
				m_paintUnthemedThumb(graphics, total, _style.ConstSet[StyleConst.ThumbCorners]);

				if (!total)
				{
					clientArea = new Drawing.Rectangle(bTrackBefore.Right, bTrackBefore.Top, bThumb.Left - bTrackBefore.Right, bTrackBefore.Height);
					// Segments of zero length, as when the thumb touches a button, are skipped.
					if (clientArea.Width > 0)
						m_paintUnthemedFill(graphics, _stateTrackBefore, total, clientArea, trackCorners);
					clientArea = new Drawing.Rectangle(bThumb.Right, bTrackBefore.Top, bTrackAfter.Left - bThumb.Right, bTrackBefore.Height);
					if (clientArea.Width > 0)
						m_paintUnthemedFill(graphics, _stateTrackAfter, total, clientArea, trackCorners);
				}
				else
				{
					clientArea = new Drawing.Rectangle(bTrackBefore.Left, bTrackBefore.Bottom, bTrackBefore.Width, bThumb.Top - bTrackBefore.Bottom);
					if (clientArea.Height > 0)
						m_paintUnthemedFill(graphics, _stateTrackBefore, total, clientArea, trackCorners);
					clientArea = new Drawing.Rectangle(bTrackBefore.Left, bThumb.Bottom, bTrackBefore.Width, bTrackAfter.Top - bThumb.Bottom);
					if (clientArea.Height > 0)
						m_paintUnthemedFill(graphics, _stateTrackAfter, total, clientArea, trackCorners);
				}
			}
			else if (!total)
			{
				// With no thumb, or a disabled bar, one fill spans the space between the buttons
				// in the whole-track state.
				clientArea = new Drawing.Rectangle(bTrackBefore.Right, bTrackBefore.Top, bTrackAfter.Left - bTrackBefore.Right, bTrackBefore.Height);
				if (clientArea.Width > 0)
					m_paintUnthemedFill(graphics, _stateTrack, total, clientArea, trackCorners);
			}
			else
			{
				clientArea = new Drawing.Rectangle(bTrackBefore.Left, bTrackBefore.Bottom, bTrackBefore.Width, bTrackAfter.Top - bTrackBefore.Bottom);
				if (clientArea.Height > 0)
					m_paintUnthemedFill(graphics, _stateTrack, total, clientArea, trackCorners);
			}
		}

		private void m_paintUnthemedFill(Drawing.Graphics graphics, PartState state, bool vertical, Drawing.Rectangle areaFill, int corners)
		{
			// Picks the track brush for the state and orientation; any state not listed falls
			// through to the hover brush. When the style has no such brush, the area keeps showing
			// the background.
			StyleBrush brush = state == PartState.Normal
				? (vertical ? StyleBrush.VTrackNormal : StyleBrush.HTrackNormal)
				: state == PartState.Hot
				? (vertical ? StyleBrush.VTrackHot : StyleBrush.HTrackHot)
				: state == PartState.Pressed
				? (vertical ? StyleBrush.VTrackPressed : StyleBrush.HTrackPressed)
				: state == PartState.Disabled
				? (vertical ? StyleBrush.VTrackDisabled : StyleBrush.HTrackDisabled)
				: (vertical ? StyleBrush.VTrackHover : StyleBrush.HTrackHover);

			Brush b = _style.BrushSet.GetBrush(brush, areaFill);
			if (b == null)
				return;
			using (GraphicsPath gpFill = DrawUtil.CreatePath((Corners)0, false, areaFill))
				graphics.FillPath(b, gpFill);
		}

		private void m_paintUnthemedButton(Drawing.Graphics graphics, PartState state, bool vertical, bool after)
		{
			// Paints one end button: shaded fill, one-pixel border, optional corner marks and the
			// arrow glyph. Each piece is taken from the style by state and skipped when the style
			// has none. States not listed fall through to the disabled variants.
			StyleBrush brush = state == PartState.Hover
				? (vertical ? StyleBrush.VButtonHover : StyleBrush.HButtonHover)
				: state == PartState.Hot
				? (vertical ? StyleBrush.VButtonHot : StyleBrush.HButtonHot)
				: state == PartState.Pressed
				? (vertical ? StyleBrush.VButtonPressed : StyleBrush.HButtonPressed)
				: state == PartState.Normal
				? (vertical ? StyleBrush.VButtonNormal : StyleBrush.HButtonNormal)
				: (vertical ? StyleBrush.VButtonDisabled : StyleBrush.HButtonDisabled);
			StyleColor cBorder = state == PartState.Hover
				? StyleColor.ButtonBorderHover
				: state == PartState.Hot
				? StyleColor.ButtonBorderHot
				: state == PartState.Pressed
				? StyleColor.ButtonBorderPressed
				: state == PartState.Normal ? StyleColor.ButtonBorderNormal : StyleColor.ButtonBorderDisabled;
			StyleColor cCorner = state == PartState.Hover
				? StyleColor.ButtonCornerHover
				: state == PartState.Hot
				? StyleColor.ButtonCornerHot
				: state == PartState.Pressed
				? StyleColor.ButtonCornerPressed
				: state == PartState.Normal ? StyleColor.ButtonCornerNormal : StyleColor.ButtonCornerDisabled;

			Drawing.Rectangle buttonArea = after ? _boundsTrackAfter : _boundsTrackBefore;
			// Rounding is cleared on the two corners facing the track, so only the outer end of
			// each button is rounded. For example, the top button of a vertical bar loses its
			// bottom corners.
			Corners corners = (Corners)_style.ConstSet[StyleConst.ButtonCorners];
			if (after)
			{
				if (vertical)
				{
					corners.LeftTop = 0;
					corners.RightTop = 0;
				}
				else
				{
					corners.LeftTop = 0;
					corners.LeftBottom = 0;
				}
			}
			else
			{
				if (vertical)
				{
					corners.LeftBottom = 0;
					corners.RightBottom = 0;
				}
				else
				{
					corners.RightTop = 0;
					corners.RightBottom = 0;
				}
			}

			Brush brShade = _style.BrushSet.GetBrush(brush, buttonArea);
			if (brShade != null)
				using (GraphicsPath gpFill = DrawUtil.CreatePath(corners, false, buttonArea))
					graphics.FillPath(brShade, gpFill);

			Brush brBorder = _style.ColorSet.GetBrush(cBorder);
			if (brBorder != null)
				using (GraphicsPath gpBorder = DrawUtil.CreateBorderPath(corners, false, buttonArea, (Thickness)1))
					graphics.FillPath(brBorder, gpBorder);

			// Square buttons get single-pixel corner marks at the four corner coordinates instead.
			if (_style.ConstSet[StyleConst.ButtonCorners] == 0)
			{
				Brush brCorners = _style.ColorSet.GetBrush(cCorner);
				if (brCorners != null)
				{
					graphics.FillRectangle(brCorners, buttonArea.Left, buttonArea.Top, 1, 1);
					graphics.FillRectangle(brCorners, buttonArea.Right, buttonArea.Top, 1, 1);
					graphics.FillRectangle(brCorners, buttonArea.Left, buttonArea.Bottom, 1, 1);
					graphics.FillRectangle(brCorners, buttonArea.Right, buttonArea.Bottom, 1, 1);
				}
			}

			StyleGlyph glyph = after ? (vertical ? StyleGlyph.ArrowDown : StyleGlyph.ArrowRight) : (vertical ? StyleGlyph.ArrowUp : StyleGlyph.ArrowLeft);
			Color cArrow = _style.ColorSet[state == PartState.Hover
				? StyleColor.ArrowGlyphHover
				: state == PartState.Hot
				? StyleColor.ArrowGlyphHot
				: state == PartState.Pressed
				? StyleColor.ArrowGlyphPressed
				: state == PartState.Normal ? StyleColor.ArrowGlyphNormal : StyleColor.ArrowGlyphDisabled];
			Image iArrow = _style.GlyphSet.GetColored(glyph, cArrow);
			if (iArrow != null)
			{
				Drawing.Size sizeArrow = _style.GlyphSet.GetSize(glyph);
				// Centers the glyph with an odd leftover pixel going left or top: width 18 and
				// glyph 7 give (18 + 1 - 7) / 2 = 6.
				int iArrowX = ((buttonArea.Width + 1 - sizeArrow.Width) / 2) + buttonArea.X;
				int iArrowY = ((buttonArea.Height + 1 - sizeArrow.Height) / 2) + buttonArea.Y;
				graphics.DrawImage(iArrow, iArrowX, iArrowY, sizeArrow.Width, sizeArrow.Height);
			}
		}

		private void m_paintUnthemedThumb(Drawing.Graphics graphics, bool vertical, int corners)
		{
			// Paints the thumb inside _boundsThumbInner: fill and border, then corner marks when
			// corners is 0, then the centred grip glyph. A thumb in the Disabled state paints
			// nothing.
			StyleBrush brush = _stateThumb == PartState.Hover
				? (vertical ? StyleBrush.VThumbHover : StyleBrush.HThumbHover)
				: _stateThumb == PartState.Hot
				? (vertical ? StyleBrush.VThumbHot : StyleBrush.HThumbHot)
				: _stateThumb == PartState.Pressed
				? (vertical ? StyleBrush.VThumbPressed : StyleBrush.HThumbPressed)
				: (vertical ? StyleBrush.VThumbNormal : StyleBrush.HThumbNormal);
			StyleColor cBorder = _stateThumb == PartState.Hover
				? StyleColor.ThumbBorderHover
				: _stateThumb == PartState.Hot
				? StyleColor.ThumbBorderHot
				: _stateThumb == PartState.Pressed
				? StyleColor.ThumbBorderPressed
				: StyleColor.ThumbBorderNormal;
			StyleColor cCorner = _stateThumb == PartState.Hover
				? StyleColor.ThumbCornerHover
				: _stateThumb == PartState.Hot
				? StyleColor.ThumbCornerHot
				: _stateThumb == PartState.Pressed
				? StyleColor.ThumbCornerPressed
				: StyleColor.ThumbCornerNormal;
			StyleColor cGrip = _stateThumb == PartState.Hover
				? StyleColor.ThumbGripHover
				: _stateThumb == PartState.Hot
				? StyleColor.ThumbGripHot
				: _stateThumb == PartState.Pressed
				? StyleColor.ThumbGripPressed
				: StyleColor.ThumbGripNormal;
			if (_stateThumb == PartState.Disabled)
				return;

			// Antialiasing is off for the fill and border so edges land on whole pixels; the
			// caller's mode is restored before the marks and glyph are drawn.
			SmoothingMode smoothing = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.None;

			Drawing.Rectangle thumb = _boundsThumbInner;
			Brush brShade = _style.BrushSet.GetBrush(brush, thumb);
			if (brShade != null)
				using (GraphicsPath gpFill = DrawUtil.CreatePath((Corners)corners, false, thumb))
					graphics.FillPath(brShade, gpFill);

			Brush brBorder = _style.ColorSet.GetBrush(cBorder);
			if (brBorder != null)
				using (GraphicsPath gpBorder = DrawUtil.CreateBorderPath((Corners)corners, false, thumb, (Thickness)1))
					graphics.FillPath(brBorder, gpBorder);

			graphics.SmoothingMode = smoothing;

			if (corners == 0)
			{
				Brush brCorners = _style.ColorSet.GetBrush(cCorner);
				if (brCorners != null)
				{
					graphics.FillRectangle(brCorners, thumb.Left, thumb.Top, 1, 1);
					graphics.FillRectangle(brCorners, thumb.Right, thumb.Top, 1, 1);
					graphics.FillRectangle(brCorners, thumb.Left, thumb.Bottom, 1, 1);
					graphics.FillRectangle(brCorners, thumb.Right, thumb.Bottom, 1, 1);
				}
			}
			StyleGlyph glyph = vertical ? StyleGlyph.VThumbGrip : StyleGlyph.HThumbGrip;
			Color cGlyph = _style.ColorSet[cGrip];
			Image iGlyph = _style.GlyphSet.GetColored(glyph, cGlyph);
			if (iGlyph != null)
			{
				Drawing.Size szGlyph = _style.GlyphSet.GetSize(glyph);
				int iGlyphX = ((thumb.Width + 1 - szGlyph.Width) / 2) + thumb.X;
				int iGlyphY = ((thumb.Height + 1 - szGlyph.Height) / 2) + thumb.Y;
				graphics.DrawImage(iGlyph, iGlyphX, iGlyphY, szGlyph.Width, szGlyph.Height);
			}
		}

		private void m_paintThemedEx(Drawing.Graphics graphics, Drawing.Rectangle clientArea)
		{
			// Paints through the uxtheme scroll bar class when visual styles are active: arrows,
			// track segments, and thumb with grip, each with a state from m_getPartState.
			// Horizontal arrows use the button state set and vertical arrows the arrow set.
			// Segments are measured from the inner thumb, so the padding is painted as track here.
			if (_isTooSmall)
			{
				// When too small, the area gets a plain BackColor fill and no theme calls are
				// made.
				Brush bkBrush = new SolidBrush(BackColor);
				graphics.FillRectangle(bkBrush, clientArea);
				bkBrush.Dispose();
				return;
			}

			Drawing.Rectangle bTrackBefore = _boundsTrackBefore;
			Drawing.Rectangle bTrackAfter = _boundsTrackAfter;

			// hdc to draw on, region to draw and hTheme
			IntPtr hdc = graphics.GetHdc();
			// The HDC taken from the Graphics must be released before that Graphics is drawn on
			// again. The finally block releases it and closes the theme handle even if a draw call
			// throws.
			IntPtr hTheme = IntPtr.Zero;

			try
			{
				// Opened with no window handle. A zero result is still passed to the draw calls
				// but is not closed.
				hTheme = UxTheme.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
				ThemeIds.NativeRect rect;

				if (!_vertical)
				{
					rect = new ThemeIds.NativeRect(bTrackBefore);
					UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.ArrowPart, m_getPartState(HitArea.FirstButton), ref rect, IntPtr.Zero);
					rect = new ThemeIds.NativeRect(bTrackAfter);
					UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.ArrowPart, m_getPartState(HitArea.SecondButton), ref rect, IntPtr.Zero);

					if (_bThumbVisible && !_disabled)
					{
						// Track before thumb ...
						Drawing.Rectangle thumb = _boundsThumbInner;
						clientArea = new Drawing.Rectangle(bTrackBefore.Right, bTrackBefore.Top, thumb.Left - bTrackBefore.Right, bTrackBefore.Height);
						if (clientArea.Width > 0)
						{
							rect = new ThemeIds.NativeRect(clientArea);
							UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.TrackBeforeHorzPart, m_getPartState(HitArea.TrackBeforeThumb), ref rect, IntPtr.Zero);
						}
						// Thumb and grip ...
						int thumbState = m_getPartState(HitArea.Thumb);
						rect = new ThemeIds.NativeRect(thumb);
						UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.ThumbHorzPart, thumbState, ref rect, IntPtr.Zero);
						// The grip is drawn over the thumb with the same rectangle and state.
						UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.GripHorzPart, thumbState, ref rect, IntPtr.Zero);
						// Track after thumb ...
						clientArea = new Drawing.Rectangle(thumb.Right, bTrackBefore.Top, bTrackAfter.Left - thumb.Right, bTrackBefore.Height);
						if (clientArea.Width > 0)
						{
							rect = new ThemeIds.NativeRect(clientArea);
							UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.TrackAfterHorzPart, m_getPartState(HitArea.TrackAfterThumb), ref rect, IntPtr.Zero);
						}
					}
					else // (thumb invisible)
					{
						rect = new ThemeIds.NativeRect(new Drawing.Rectangle(bTrackBefore.Right, bTrackBefore.Top, bTrackAfter.Left - bTrackBefore.Right, bTrackBefore.Height));
						// With no thumb, the whole track is drawn as the before-thumb part, using
						// the whole-track state.
						if (rect.Width > 0)
							UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.TrackBeforeHorzPart, m_getPartState(HitArea.ThumbTrack), ref rect, IntPtr.Zero);
					}
				}
				else
				{
					rect = new ThemeIds.NativeRect(bTrackBefore);
					UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.ArrowPart, m_getPartState(HitArea.FirstArrow), ref rect, IntPtr.Zero);
					rect = new ThemeIds.NativeRect(bTrackAfter);
					UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.ArrowPart, m_getPartState(HitArea.SecondArrow), ref rect, IntPtr.Zero);

					if (_bThumbVisible && !_disabled)
					{
						// Track before thumb ...
						Drawing.Rectangle thumb = _boundsThumbInner;
						clientArea = new Drawing.Rectangle(bTrackBefore.Left, bTrackBefore.Bottom, bTrackBefore.Width, thumb.Top - bTrackBefore.Bottom);
						if (clientArea.Height > 0)
						{
							rect = new ThemeIds.NativeRect(clientArea);
							UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.TrackBeforeVertPart, m_getPartState(HitArea.TrackBeforeThumb), ref rect, IntPtr.Zero);
						}
						// Thumb and grip ...
						int thumbState = m_getPartState(HitArea.Thumb);
						rect = new ThemeIds.NativeRect(thumb);
						UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.ThumbVertPart, thumbState, ref rect, IntPtr.Zero);
						UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.GripVertPart, thumbState, ref rect, IntPtr.Zero);
						// Track after thumb ...
						clientArea = new Drawing.Rectangle(bTrackBefore.Left, thumb.Bottom, bTrackBefore.Width, bTrackAfter.Top - thumb.Bottom);
						if (clientArea.Height > 0)
						{
							rect = new ThemeIds.NativeRect(clientArea);
							UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.TrackAfterVertPart, m_getPartState(HitArea.TrackAfterThumb), ref rect, IntPtr.Zero);
						}
					}
					else // (thumb invisible)
					{
						rect = new ThemeIds.NativeRect(new Drawing.Rectangle(bTrackBefore.Left, bTrackBefore.Bottom, bTrackBefore.Width, bTrackAfter.Top - bTrackBefore.Bottom));
						if (rect.Height > 0)
							UxTheme.DrawThemeBackground(hTheme, hdc, ThemeIds.TrackBeforeVertPart, m_getPartState(HitArea.ThumbTrack), ref rect, IntPtr.Zero);
					}
				}
			}
			finally
			{
				if (hTheme != IntPtr.Zero)
				{
					UxTheme.CloseThemeData(hTheme);
				}
				graphics.ReleaseHdc();
			}
		}

		private int m_getPartState(HitArea part)
		{
			// Maps a part and its current PartState to the state number passed to
			// DrawThemeBackground; each part has its own set of numbers. Combinations not listed,
			// such as a disabled thumb or a hot whole track, fall through to 0.
			switch (part)
			{
				case HitArea.ThumbTrack:
					switch (_stateTrack)
					{
						case PartState.Normal:
							return 1;
						case PartState.Disabled:
							return 4;
						case PartState.Hover:
							return 5;
					}
					break;
				case HitArea.TrackBeforeThumb:
					switch (_stateTrackBefore)
					{
						case PartState.Normal:
							return 1;
						case PartState.Hot:
							return 2;
						case PartState.Pressed:
							return 3;
						case PartState.Disabled:
							return 4;
						case PartState.Hover:
							return 5;
					}
					break;
				case HitArea.TrackAfterThumb:
					switch (_stateTrackAfter)
					{
						case PartState.Normal:
							return 1;
						case PartState.Hot:
							return 2;
						case PartState.Pressed:
							return 3;
						case PartState.Disabled:
							return 4;
						case PartState.Hover:
							return 5;
					}
					break;
				case HitArea.Thumb:
					switch (_stateThumb)
					{
						case PartState.Normal:
							return 1;
						case PartState.Hot:
							return 2;
						case PartState.Pressed:
							return 3;
						case PartState.Hover:
							return 5;
					}
					break;
				case HitArea.FirstButton:
					switch (_stateButtonBefore)
					{
						case PartState.Normal:
							return 9;
						case PartState.Hot:
							return 10;
						case PartState.Pressed:
							return 11;
						case PartState.Disabled:
							return 12;
						case PartState.Hover:
							return 19;
					}
					break;
				case HitArea.SecondButton:
					switch (_stateButtonAfter)
					{
						case PartState.Normal:
							return 13;
						case PartState.Hot:
							return 14;
						case PartState.Pressed:
							return 15;
						case PartState.Disabled:
							return 16;
						case PartState.Hover:
							return 20;
					}
					break;
				case HitArea.FirstArrow:
					switch (_stateButtonBefore)
					{
						case PartState.Normal:
							return 1;
						case PartState.Hot:
							return 2;
						case PartState.Pressed:
							return 3;
						case PartState.Disabled:
							return 4;
						case PartState.Hover:
							return 17;
					}
					break;
				case HitArea.SecondArrow:
					switch (_stateButtonAfter)
					{
						case PartState.Normal:
							return 5;
						case PartState.Hot:
							return 6;
						case PartState.Pressed:
							return 7;
						case PartState.Disabled:
							return 8;
						case PartState.Hover:
							return 18;
					}
					break;
			}
			return 0;
		}

		private void m_paintThemed(Drawing.Graphics graphics, Drawing.Rectangle clientArea)
		{
			// Classic painting when visual styles are off: track segments in fixed colors,
			// ControlPaint scroll buttons, and a raised 3D border for the thumb. Segments are
			// measured from the inner thumb, and the second segment is empty when there is no
			// thumb.
			if (_isTooSmall)
			{
				Brush bkBrush = new SolidBrush(BackColor);
				graphics.FillRectangle(bkBrush, clientArea);
				bkBrush.Dispose();
				return;
			}

			Drawing.Rectangle bTrackBefore = _boundsTrackBefore;
			Drawing.Rectangle bTrackAfter = _boundsTrackAfter;
			bool thumbVisible = _bThumbVisible && !_disabled;

			Drawing.Rectangle bTrackArea1, bTrackArea2;
			if (!_vertical)
			{
				if (thumbVisible)
				{
					bTrackArea1 = new Drawing.Rectangle(bTrackBefore.Right, bTrackBefore.Top, _boundsThumbInner.Left - bTrackBefore.Right, bTrackBefore.Height);
					bTrackArea2 = new Drawing.Rectangle(_boundsThumbInner.Right, bTrackBefore.Top, bTrackAfter.Left - _boundsThumbInner.Right, bTrackBefore.Height);
				}
				else
				{
					bTrackArea1 = new Drawing.Rectangle(bTrackBefore.Right, bTrackBefore.Top, bTrackAfter.Left - bTrackBefore.Right, bTrackBefore.Height);
					bTrackArea2 = Drawing.Rectangle.Empty;
				}
			}
			else if (thumbVisible)
			{
				bTrackArea1 = new Drawing.Rectangle(bTrackBefore.Left, bTrackBefore.Bottom, bTrackBefore.Width, _boundsThumbInner.Top - bTrackBefore.Bottom);
				bTrackArea2 = new Drawing.Rectangle(bTrackBefore.Left, _boundsThumbInner.Bottom, bTrackBefore.Width, bTrackAfter.Top - _boundsThumbInner.Bottom);
			}
			else
			{
				bTrackArea1 = new Drawing.Rectangle(bTrackBefore.Left, bTrackBefore.Bottom, bTrackBefore.Width, bTrackAfter.Top - bTrackBefore.Bottom);
				bTrackArea2 = Drawing.Rectangle.Empty;
			}

			Brush brTrack = new SolidBrush(s_defaultBackgroundColor);
			// Only the pressed segment gets the pressed color; the other keeps the track color.
			if (_stateTrackBefore == PartState.Pressed || _stateTrackAfter == PartState.Pressed)
			{
				Brush brPressed = new SolidBrush(s_compciteColor);
				if (bTrackArea1.Width > 0 && bTrackArea1.Height > 0)
					graphics.FillRectangle(_stateTrackBefore == PartState.Pressed ? brPressed : brTrack, bTrackArea1);
				if (bTrackArea2.Width > 0 && bTrackArea2.Height > 0)
					graphics.FillRectangle(_stateTrackAfter == PartState.Pressed ? brPressed : brTrack, bTrackArea2);
				brPressed.Dispose();
			}
			else
			{
				if (bTrackArea1.Width > 0 && bTrackArea1.Height > 0)
					graphics.FillRectangle(brTrack, bTrackArea1);
				if (bTrackArea2.Width > 0 && bTrackArea2.Height > 0)
					graphics.FillRectangle(brTrack, bTrackArea2);
			}
			brTrack.Dispose();

			if (!_vertical)
			{
				ControlPaint.DrawScrollButton(graphics, bTrackBefore, ScrollButton.Left, m_translateButtonState(_stateButtonBefore));
				ControlPaint.DrawScrollButton(graphics, bTrackAfter, ScrollButton.Right, m_translateButtonState(_stateButtonAfter));
			}
			else
			{
				ControlPaint.DrawScrollButton(graphics, bTrackBefore, ScrollButton.Up, m_translateButtonState(_stateButtonBefore));
				ControlPaint.DrawScrollButton(graphics, bTrackAfter, ScrollButton.Down, m_translateButtonState(_stateButtonAfter));
			}

			if (thumbVisible)
				ControlPaint.DrawBorder3D(graphics, _boundsThumbInner, Border3DStyle.Raised, Border3DSide.All);
		}

		private ButtonState m_translateButtonState(PartState edgeState)
		{
			// Pressed draws flat and disabled draws inactive; hot, hover and normal all draw as
			// normal buttons.
			switch (edgeState)
			{
				case PartState.Pressed:
					return ButtonState.Flat;
				case PartState.Disabled:
					return ButtonState.Inactive;
			}
			return ButtonState.Normal;
		}

		#endregion

		#endregion



		internal bool UpdateHover(bool forceCompute = false)
		{
			// Re-runs hit testing at the current cursor position unless a mouse button is down and
			// the call is not forced, so a drag keeps its pressed states. Returns true when any
			// part state changed.
			return (forceCompute || Control.MouseButtons == MouseButtons.None) && HitTestParts(PointToClient(Control.MousePosition));
		}

		internal bool HitTestParts(Drawing.Point point)
		{
			// Derives every part state from one point, stores them only when something changed,
			// and returns whether it did. Disabled overrides everything. Otherwise the whole bar
			// goes Hover when the point lies in the working area, and the single part under the
			// point becomes Hot.
			PartState hitDW = PartState.Normal; // Down Arrow/Right Arrow
			PartState hitDP = PartState.Normal; // A area between Thumb and bottom/right Arrow
			PartState hitTB = PartState.Normal; // Thumb
			PartState hitAP = PartState.Normal; // A area between Thumb and top/left Arrow
			PartState hitUP = PartState.Normal; // Up Arrow/Left Arrow

			PartState hitO = PartState.Normal; // Whole track

			// The bar is disabled when the control is disabled or the range is shorter than the
			// clamped LargeChange. Example: Minimum 0, Maximum 5 and LargeChange 10 read as 6, and
			// 5 < 6.
			if (!Enabled || _iMaximum - _iMinimum < this.LargeChange)
			{
				_disabled = true;
				hitDW = hitDP = hitTB = hitAP = hitUP = PartState.Disabled;
				hitO = PartState.Disabled;
			}
			else
			{
				_disabled = false;
				if (_boundsBackground.Contains(point))
					hitDW = hitDP = hitTB = hitAP = hitUP = hitO = PartState.Hover;

				// Check the arrows and thumb (if visible)
				Drawing.Rectangle trackBefore = _boundsTrackBefore;
				Drawing.Rectangle trackAfter = _boundsTrackAfter;

				// Buttons are tested before the thumb and track segments, and only one part
				// becomes Hot.
				if (trackBefore.Contains(point))
					hitUP = PartState.Hot;
				else if (trackAfter.Contains(point))
					hitDW = PartState.Hot;
				else if (_bThumbVisible)
				{
					Drawing.Rectangle thumb = _boundsThumb;
					if (thumb.Contains(point))
						hitTB = PartState.Hot;
					else
					{
						// else check the areas around/between it (if thumb is visible)
						Drawing.Rectangle bTrackArea1, bTrackArea2;
						if (!_vertical)
						{
							bTrackArea1 = new Drawing.Rectangle(trackBefore.Right, trackBefore.Top, thumb.Left - trackBefore.Right, trackBefore.Height);
							bTrackArea2 = new Drawing.Rectangle(thumb.Right, trackBefore.Top, trackAfter.Left - thumb.Right, trackBefore.Height);
						}
						else
						{
							bTrackArea1 = new Drawing.Rectangle(trackBefore.Left, trackBefore.Bottom, trackBefore.Width, thumb.Top - trackBefore.Bottom);
							bTrackArea2 = new Drawing.Rectangle(trackBefore.Left, thumb.Bottom, trackBefore.Width, trackAfter.Top - thumb.Bottom);
						}

						if (bTrackArea1.Contains(point))
							hitAP = PartState.Hot;
						else if (bTrackArea2.Contains(point))
							hitDP = PartState.Hot;
					}
				}
			}

			// Check whether rendering state has really changed.
			if (hitUP != _stateButtonBefore || hitDW != _stateButtonAfter || hitO != _stateTrack ||
				(_bThumbVisible && (hitTB != _stateThumb || hitAP != _stateTrackBefore || hitDP != _stateTrackAfter)))
			{
				// All six states are stored together. The thumb and segment states count toward
				// the change test only when a thumb is visible.
				_stateThumb = hitTB;
				_stateTrack = hitO;
				_stateTrackBefore = hitAP;
				_stateTrackAfter = hitDP;
				_stateButtonBefore = hitUP;
				_stateButtonAfter = hitDW;

				return true;
			}

			return false;
		}

		internal bool UpdateThumbPosition()
		{
			// Places the thumb along the track from Value and reports whether it moved. The
			// fraction is (Value - Minimum) / (Maximum - Minimum - LargeChange + 1), capped at 1,
			// applied to the travel between the buttons minus the thumb length. Example: Minimum
			// 0, Maximum 100, LargeChange 10 and Value 45 give 45 / 91 ≈ 0.495; a 240-pixel area,
			// 20-pixel buttons and a 20-pixel thumb leave 180 of travel, so the offset rounds to
			// 89.
			Drawing.Rectangle bBackground = _boundsBackground;
			double fThumbPos = Math.Min(1.0, (double)(_iValue - _iMinimum) / (_iMaximum - _iMinimum - _iLargeChange + 1));

			bool bThumb = false;

			if (!_vertical)
			{
				int arrowSize = _boundsTrackBefore.Width;
				int thumbX1 = _boundsThumb.X;
				// Offset of the painted thumb inside its slot, preserved when the slot moves.
				int thumbPaddAside = _boundsThumbInner.X - thumbX1;
				int thumbTravelWidth = (int)((bBackground.Width - arrowSize - arrowSize - _boundsThumb.Width) * fThumbPos + 0.5);

				int newThumbX1;
				// Right-to-left horizontal bars mirror the position so Minimum sits at the right
				// end; vertical bars are never mirrored.
				if (RightToLeft == RightToLeft.Yes)
					newThumbX1 = bBackground.Right - arrowSize - thumbTravelWidth - _boundsThumb.Width;
				else
					newThumbX1 = bBackground.X + arrowSize + thumbTravelWidth;
				if (thumbX1 != newThumbX1)
				{
					_boundsThumb.X = newThumbX1;
					_boundsThumbInner.X = newThumbX1 + thumbPaddAside;
					bThumb = true;
				}
			}
			else
			{
				int arrowSize = _boundsTrackBefore.Height;
				int thumbY1 = _boundsThumb.Y;
				int thumbPaddAside = _boundsThumbInner.Y - thumbY1;
				int nThumbTravel = (int)((bBackground.Height - arrowSize - arrowSize - _boundsThumb.Height) * fThumbPos + 0.5);

				int newThumbY1 = bBackground.Y + arrowSize + nThumbTravel;
				if (thumbY1 != newThumbY1)
				{
					_boundsThumb.Y = newThumbY1;
					_boundsThumbInner.Y = newThumbY1 + thumbPaddAside;
					bThumb = true;
				}
			}

			return bThumb;
		}





		private bool m_OnMouseDown(MouseEventArgs e)
		{
			// Starts a left-button action inside the working area and returns true when the press
			// is handled here. Presses on a button or track segment scroll once immediately and
			// arm the repeat timer with the first delay (at least 10 ms); a thumb press starts a
			// drag.
			Drawing.Point p = e.Location;
			// Other buttons, a disabled bar and presses outside the working area are left to the
			// base handler.
			if (e.Button != MouseButtons.Left || _disabled || !_boundsBackground.Contains(p))
				return false;
			// Any earlier repeat is stopped and its latch cleared, so the first tick of this press
			// applies the first delay before switching to the repeat interval.
			_actionTimer.Enabled = false;
			_timerTarget = HitArea.None;

			// A fresh hit test runs first, so the pressed state set next overrides up-to-date
			// states.
			bool bHit = HitTestParts(p);

			bool bRepaint = false;

			Drawing.Rectangle trackBefore = _boundsTrackBefore;
			Drawing.Rectangle trackAfter = _boundsTrackAfter;

			if (trackBefore.Contains(p))
			{
				// A request to decrement the Value property by the value of the SmallChange
				// property occurred.
				_actionTarget = HitArea.DecrementArrow;
				_stateButtonBefore = PartState.Pressed;
				// m_doScroll repaints only when the thumb moved; otherwise the pressed look still
				// needs an immediate repaint.
				if (!m_doScroll())
				{
					m_requestUpdate(true);
				}
				_actionTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
				_actionTimer.Enabled = true;
				return true;
			}

			if (trackAfter.Contains(p))
			{
				// A request to increment the Value property by the value of the SmallChange
				// property occurred.
				_actionTarget = HitArea.IncrementArrow;
				_stateButtonAfter = PartState.Pressed;
				if (!m_doScroll())
				{
					m_requestUpdate(true);
				}
				_actionTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
				_actionTimer.Enabled = true;
				return true;
			}

			if (_bThumbVisible)
			{
				Drawing.Rectangle bThumb = _boundsThumb;
				if (bThumb.Contains(p))
				{
					// A request to drag the thumb has occurred.
					_actionTarget = HitArea.Thumb;
					_stateThumb = PartState.Pressed;
					_actionOrigLocation = p;
					// The drag is anchored at the press: mouse point, thumb slot location and
					// value.
					_thumbOrigLocation = _boundsThumb.Location;
					_actionOrigValue = _iValue;
					// The anchor value is capped at the highest scroll value, Maximum -
					// LargeChange + 1, since Value itself may be higher.
					if (_actionOrigValue > _iMaximum - (_iLargeChange - 1))
						_actionOrigValue = _iMaximum - (_iLargeChange - 1);

					// Request scroll event ...
					ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.ThumbTrack, _iValue, _iValue, _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
					// A ThumbTrack event with an unchanged value signals the start of the drag.
					RaiseScroll(se);
					m_requestUpdate(true);
					return true;
				}

				Drawing.Rectangle bTrackArea1, bTrackArea2;
				if (!_vertical)
				{
					bTrackArea1 = new Drawing.Rectangle(trackBefore.Right, trackBefore.Top, bThumb.Left - trackBefore.Right, trackBefore.Height);
					bTrackArea2 = new Drawing.Rectangle(bThumb.Right, trackBefore.Top, trackAfter.Left - bThumb.Right, trackBefore.Height);
				}
				else
				{
					bTrackArea1 = new Drawing.Rectangle(trackBefore.Left, trackBefore.Bottom, trackBefore.Width, bThumb.Top - trackBefore.Bottom);
					bTrackArea2 = new Drawing.Rectangle(trackBefore.Left, bThumb.Bottom, trackBefore.Width, trackAfter.Top - bThumb.Bottom);
				}

				// Presses between a button and the thumb page by LargeChange toward that side.
				if (bTrackArea1.Contains(p))
				{
					// A request to decrement the Value property by the value of the LargeChange
					// property has occurred.
					_actionTarget = HitArea.TrackBeforeThumb;
					_stateTrackBefore = PartState.Pressed;
					if (!m_doScroll())
					{
						m_requestUpdate(true);
					}
					_actionTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
					_actionTimer.Enabled = true;
					return true;
				}
				if (bTrackArea2.Contains(p))
				{
					// A request to increment the Value property by the value of the LargeChange
					// property has occurred.
					_actionTarget = HitArea.TrackAfterThumb;
					_stateTrackAfter = PartState.Pressed;
					if (!m_doScroll())
					{
						m_requestUpdate(true);
					}
					_actionTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
					_actionTimer.Enabled = true;
					return true;
				}
			}
			else
			{
				// With no thumb, any other press in the working area is recorded as a thumb action
				// and reported as handled. The move handler ignores it, and the release just
				// clears it.
				_actionTarget = HitArea.Thumb;
				bRepaint = true;
			}

			// A press on none of the parts only refreshes hover and goes on to the base handler.
			if (bHit)
			{
				m_requestUpdate(true);
			}

			return bRepaint;
		}

		private bool m_OnMouseUp(MouseEventArgs e)
		{
			// Ends the current left-button action, raising the closing Scroll events, and resets
			// part states from the release point. Any release with an action is reported as
			// handled.
			if (e.Button != MouseButtons.Left || _actionTarget == HitArea.None)
				return false;
			_actionTimer.Enabled = false;
			_timerTarget = HitArea.None;

			ScrollOrientation hd = _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll;

			if (_actionTarget == HitArea.Thumb)
			{
				_actionTarget = HitArea.None;
				// A finished drag raises ThumbPosition and then EndScroll with the final value.
				// The thumb then snaps from its pixel position to the one Value implies and is
				// painted synchronously.
				if (_bThumbVisible)
				{
					RaiseScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, _iValue, _iValue, hd));
					RaiseScroll(new ScrollEventArgs(ScrollEventType.EndScroll, _iValue, _iValue, hd));
					if (UpdateThumbPosition())
					{
						m_requestUpdate(true);
						Update();
					}
				}
			}

			bool bHit = HitTestParts(e.Location);
			HitArea tempActT = _actionTarget;
			// The range DecrementArrow..IncrementArrow covers both arrows and both track segments,
			// because of the member order in HitArea.
			if (tempActT >= HitArea.DecrementArrow && tempActT <= HitArea.IncrementArrow)
			{
				_actionTarget = HitArea.None;
				RaiseScroll(new ScrollEventArgs(ScrollEventType.EndScroll, _iValue, _iValue, hd));
			}

			if (bHit)
			{
				m_requestUpdate(false);
			}

			return true;
		}

		internal void HandleMouseMove(MouseEventArgs e)
		{
			// Without buttons, this only tracks hover. During a left-button action, the pressed
			// part shows Pressed while the pointer is over it and Hot otherwise. A thumb drag
			// moves the thumb and derives Value from the pixel offset.
			if (e.Button == MouseButtons.None)
			{
				if (HitTestParts(e.Location)) // changed? => repaint
				{
					m_requestUpdate(false);
				}
				return;
			}

			if (e.Button != MouseButtons.Left || _actionTarget == HitArea.None)
				return;

			PartState state;
			Drawing.Point p = e.Location;
			switch (_actionTarget)
			{
				case HitArea.DecrementArrow:
					state = _boundsTrackBefore.Contains(p) ? PartState.Pressed : PartState.Hot;
					if (state != _stateButtonBefore)
					{
						_stateButtonBefore = state;
						m_requestUpdate(false);
					}
					break;

				case HitArea.IncrementArrow:
					state = _boundsTrackAfter.Contains(p) ? PartState.Pressed : PartState.Hot;
					if (state != _stateButtonAfter)
					{
						_stateButtonAfter = state;
						m_requestUpdate(false);
					}
					break;

				case HitArea.TrackBeforeThumb:
					// The segment is recomputed from the current thumb, which moves as repeats
					// change Value.
					state = m_getTrackBefore().Contains(p) ? PartState.Pressed : PartState.Hot;
					if (state != _stateTrackBefore)
					{
						_stateTrackBefore = state;
						m_requestUpdate(false);
					}
					break;

				case HitArea.TrackAfterThumb:
					state = m_getTrackAfter().Contains(p) ? PartState.Pressed : PartState.Hot;
					if (state != _stateTrackAfter)
					{
						_stateTrackAfter = state;
						m_requestUpdate(false);
					}
					break;

				case HitArea.Thumb:
					{
						if (!_bThumbVisible)
							break;
						int width;
						ScrollOrientation argsSmth;
						// range is the highest scroll value, Maximum - LargeChange + 1, not a
						// span.
						int range = _iMaximum - _iLargeChange + 1;
						Drawing.Rectangle bBackground = this._boundsBackground;

						int dragDelta = 0;
						if (!_vertical)
						{
							argsSmth = ScrollOrientation.HorizontalScroll;
							// If the pointer strays more than MOUSE_COMPCITE_DISTANCE pixels
							// across the bar, the offset is zeroed, so the thumb and value return
							// to the drag start.
							if (Math.Abs(e.Location.Y - _actionOrigLocation.Y) <= MOUSE_COMPCITE_DISTANCE)
								dragDelta = e.Location.X - _actionOrigLocation.X;

							int barWidth = this._boundsTrackBefore.Width;
							bBackground.X += barWidth;
							bBackground.Width -= barWidth + barWidth;

							// The thumb follows the pointer in pixels, clamped between the
							// buttons, and is painted synchronously.
							int thumbX = _thumbOrigLocation.X + dragDelta;
							if (thumbX < bBackground.X)
								thumbX = bBackground.X;
							if (thumbX + _boundsThumb.Width > bBackground.Right)
								thumbX = bBackground.Right - _boundsThumb.Width;

							if (thumbX != _boundsThumb.X)
							{
								barWidth = _boundsThumbInner.X - _boundsThumb.X;
								_boundsThumb.X = thumbX;
								_boundsThumbInner.X = thumbX + barWidth;
								m_requestUpdate(true);
								Update();
							}

							// Converts the pixel offset to a value offset: offset * (range -
							// Minimum) / (travel length), rounded half away from zero. Example:
							// Minimum 0, Maximum 100 and LargeChange 10 give range 91; with 180
							// pixels of travel, a 45-pixel drag gives 22.75, so 23.
							barWidth = bBackground.Width - _boundsThumb.Width;
							double fDelta = (double)dragDelta * (range - _iMinimum) / barWidth;
							dragDelta = (int)(fDelta < 0 ? fDelta - 0.5 : fDelta + 0.5);

							// Right-to-left bars run the other way, so the value offset is negated
							// after the thumb has already moved with the pointer.
							if (RightToLeft == RightToLeft.Yes)
								dragDelta = -dragDelta;
						}
						else
						{
							argsSmth = ScrollOrientation.VerticalScroll;
							if (Math.Abs(e.Location.X - _actionOrigLocation.X) <= MOUSE_COMPCITE_DISTANCE)
								dragDelta = e.Location.Y - _actionOrigLocation.Y;

							width = this._boundsTrackBefore.Height;
							bBackground.Y += width;
							bBackground.Height -= width + width;

							int thumbY = _thumbOrigLocation.Y + dragDelta;
							if (thumbY < bBackground.Y)
								thumbY = bBackground.Y;
							if (thumbY + _boundsThumb.Height > bBackground.Bottom)
								thumbY = bBackground.Bottom - _boundsThumb.Height;

							if (thumbY != _boundsThumb.Y)
							{
								width = _boundsThumbInner.Y - _boundsThumb.Y;
								_boundsThumb.Y = thumbY;
								_boundsThumbInner.Y = thumbY + width;
								m_requestUpdate(true);
								Update();
							}

							width = bBackground.Height - _boundsThumb.Height;
							double fDelta = (double)dragDelta * (range - _iMinimum) / width;
							dragDelta = (int)(fDelta < 0 ? fDelta - 0.5 : fDelta + 0.5);
						}

						// The new value is the anchor plus the offset, clamped to Minimum..range.
						int newVal = _actionOrigValue + dragDelta;
						if (newVal < _iMinimum)
							newVal = _iMinimum;
						if (newVal > range)
							newVal = range;

						if (_iValue != newVal)
						{
							// ThumbTrack carries the old and new values; Value is then set to the
							// clamped result and ValueChanged is raised.
							this.RaiseScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, _iValue, newVal, argsSmth));
							_iValue = newVal;
							this.RaiseValueChanged();
						}

						break;
					}
			}
		}

		private void m_actionTimer_Tick(object sender, EventArgs e)
		{
			// The first tick after a press latches the action into _timerTarget and switches to
			// the arrow or track repeat interval; other targets stop the timer. Every tick, the
			// first included, scrolls only while the pointer is over the pressed area, so holding
			// on the track stops once the thumb reaches the pointer.
			HitArea actT = this._actionTarget;
			if (this._timerTarget == HitArea.None && actT != HitArea.None)
			{
				_timerTarget = actT;
				if (actT == HitArea.DecrementArrow || actT == HitArea.IncrementArrow)
				{
					_actionTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.ArrowScrollInterval]);
				}
				else if (actT == HitArea.TrackBeforeThumb || actT == HitArea.TrackAfterThumb)
				{
					_actionTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.TrackScrollInterval]);
				}
				else
				{
					_actionTimer.Enabled = false;
				}
			}

			if (m_getActionArea().Contains(this.PointToClient(Control.MousePosition)))
			{
				m_doScroll();
			}
		}

		private bool m_doScroll()
		{
			// Applies one step for the current action: SmallChange for arrows and LargeChange for
			// track segments. Horizontal right-to-left bars swap increment and decrement. Returns
			// true only when the thumb moved and a repaint was requested.
			int delta = 0;
			ScrollEventType seType = ScrollEventType.EndScroll;
			bool rtl = !_vertical && RightToLeft == RightToLeft.Yes;

			switch (_actionTarget)
			{
				case HitArea.DecrementArrow:
					if (!rtl)
					{
						seType = ScrollEventType.SmallDecrement;
						delta = -SmallChange;
					}
					else
					{
						seType = ScrollEventType.SmallIncrement;
						delta = SmallChange;
					}
					break;
				case HitArea.IncrementArrow:
					if (!rtl)
					{
						seType = ScrollEventType.SmallIncrement;
						delta = SmallChange;
					}
					else
					{
						seType = ScrollEventType.SmallDecrement;
						delta = -SmallChange;
					}
					break;
				case HitArea.TrackBeforeThumb:
					if (!rtl)
					{
						seType = ScrollEventType.LargeDecrement;
						delta = -LargeChange;
					}
					else
					{
						seType = ScrollEventType.LargeIncrement;
						delta = LargeChange;
					}
					break;
				case HitArea.TrackAfterThumb:
					if (!rtl)
					{
						seType = ScrollEventType.LargeIncrement;
						delta = LargeChange;
					}
					else
					{
						seType = ScrollEventType.LargeDecrement;
						delta = -LargeChange;
					}
					break;
			}

			// No step (a thumb action, or SmallChange 0) means no event at all.
			if (delta == 0)
				return false;

			int prevVal = _iValue;
			int newVal = prevVal + delta;
			if (newVal < _iMinimum)
				newVal = _iMinimum;
			// Clamped to Minimum..Maximum - LargeChange + 1 using the raw LargeChange. Example:
			// Maximum 100 and LargeChange 10 with Value 88 paged up gives 98, clamped to 91.
			int maxValue = _iMaximum - _iLargeChange + 1;
			if (newVal > maxValue)
				newVal = maxValue;

			ScrollEventArgs se = new ScrollEventArgs(seType, prevVal, newVal, _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
			// Scroll is raised even when clamping leaves the value unchanged. A handler may
			// rewrite NewValue, and that value is applied as given.
			RaiseScroll(se);

			newVal = se.NewValue;
			bool result = false;
			if (newVal != prevVal)
			{
				_iValue = newVal;
				if (UpdateThumbPosition())
				{
					m_requestUpdate(true);
					result = true;
				}

				// ValueChanged follows any value change, whether or not the thumb moved on screen.
				RaiseValueChanged();
			}
			return result;
		}

		private Drawing.Rectangle m_getActionArea()
		{
			// The area the pointer must be over for a repeat tick to scroll. It is Empty for any
			// other target, so such ticks never scroll.
			switch (_timerTarget)
			{
				case HitArea.DecrementArrow:
					return _boundsTrackBefore;
				case HitArea.IncrementArrow:
					return _boundsTrackAfter;
				case HitArea.TrackBeforeThumb:
					return m_getTrackBefore();
				case HitArea.TrackAfterThumb:
					return m_getTrackAfter();
				default:
					return Drawing.Rectangle.Empty;
			}
		}
		
		private Drawing.Rectangle m_getTrackBefore()
		{
			// The track segment between the decrement button and the thumb slot, along the bar's
			// axis; its length is zero when they touch.
			if (!_vertical)
				return new Drawing.Rectangle(_boundsTrackBefore.Right, _boundsTrackBefore.Top, _boundsThumb.Left - _boundsTrackBefore.Right, _boundsTrackBefore.Height);
			else
				return new Drawing.Rectangle(_boundsTrackBefore.Left, _boundsTrackBefore.Bottom, _boundsTrackBefore.Width, _boundsThumb.Top - _boundsTrackBefore.Bottom);
		}

		private Drawing.Rectangle m_getTrackAfter()
		{
			if (!_vertical)
				return new Drawing.Rectangle(_boundsThumb.Right, _boundsTrackAfter.Top, _boundsTrackAfter.Left - _boundsThumb.Right, _boundsTrackAfter.Height);
			else
				return new Drawing.Rectangle(_boundsTrackAfter.Left, _boundsThumb.Bottom, _boundsTrackAfter.Width, _boundsTrackAfter.Top - _boundsThumb.Bottom);
		}

		#region Themes

		/// <summary>
		/// Applies the given theme (XML document) to this control.
		/// </summary>
		/// <param name="newTheme">The theme to be applied.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			// A theme object sets smoothing and system style first, defaulting to false and true;
			// with system style on, the custom style is left as it is. A null theme only refreshes
			// the style.
			SettingsStore theme = null;
			if (newTheme != null)
			{
				theme = new SettingsStore(newTheme);

				SmoothTransitions = theme.GetBool("C1ScrollBar\\SmoothTransitions", false);
				UseSystemStyle = theme.GetBool("C1ScrollBar\\UseSystemStyle", true);
				if (UseSystemStyle)
					return; // no more properties
			}

			ScrollBarStyle style = _style;
			if (theme != null)
				ApplyThemeStyle(theme, style);
			else
				style.Refresh();
		}

		internal void ApplyThemeStyle(SettingsStore theme, ScrollBarStyle style)
		{
			// Loads every custom-style setting from the theme into the given style. Refresh runs
			// first, so keys missing from the theme leave the refreshed value. EndUpdate sits in
			// finally, so the update bracket closes even if a value fails to load.
			style.BeginUpdate();
			try
			{
				style.Refresh();

				NormalizeVar(theme, style, StyleConst.AnimationDuration, "C1ScrollBar\\Common\\AnimationDuration");
				NormalizeVar(theme, style, StyleConst.FirstScrollDelay, "C1ScrollBar\\Common\\FirstScrollDelay");
				NormalizeVar(theme, style, StyleConst.ArrowScrollInterval, "C1ScrollBar\\Common\\ArrowScrollInterval");
				NormalizeVar(theme, style, StyleConst.TrackScrollInterval, "C1ScrollBar\\Common\\TrackScrollInterval");

				NormalizeVar(theme, style, StyleConst.MarginInner, "C1ScrollBar\\Common\\MarginInner");
				NormalizeVar(theme, style, StyleConst.MarginOuter, "C1ScrollBar\\Common\\MarginOuter");
				NormalizeVar(theme, style, StyleConst.MarginAlong, "C1ScrollBar\\Common\\MarginAlong");
				NormalizeVarBrush(theme, style, StyleBrush.HMarginInner, "C1ScrollBar\\Common\\MarginInnerBrushHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VMarginInner, "C1ScrollBar\\Common\\MarginInnerBrushVert");
				NormalizeVarBrush(theme, style, StyleBrush.HBackground, "C1ScrollBar\\Common\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VBackground, "C1ScrollBar\\Common\\BackgroundVert");

				NormalizeVarBrush(theme, style, StyleBrush.HTrackNormal, "C1ScrollBar\\Track\\Default\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VTrackNormal, "C1ScrollBar\\Track\\Default\\BackgroundVert");
				NormalizeVarBrush(theme, style, StyleBrush.HTrackDisabled, "C1ScrollBar\\Track\\Disabled\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VTrackDisabled, "C1ScrollBar\\Track\\Disabled\\BackgroundVert");
				NormalizeVarBrush(theme, style, StyleBrush.HTrackHot, "C1ScrollBar\\Track\\Hot\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VTrackHot, "C1ScrollBar\\Track\\Hot\\BackgroundVert");
				NormalizeVarBrush(theme, style, StyleBrush.HTrackPressed, "C1ScrollBar\\Track\\HotPressed\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VTrackPressed, "C1ScrollBar\\Track\\HotPressed\\BackgroundVert");
				NormalizeVarBrush(theme, style, StyleBrush.HTrackHover, "C1ScrollBar\\Track\\Hover\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VTrackHover, "C1ScrollBar\\Track\\Hover\\BackgroundVert");

				string strKeyRounded = "C1ScrollBar\\Buttons\\RoundedCorners";
				// The boolean becomes the corner constant that m_paintUnthemedButton casts to
				// Corners; 0 also switches on the corner marks.
				if (theme.HasValue(strKeyRounded))
					style.ConstSet[StyleConst.ButtonCorners] = theme.GetBool(strKeyRounded, false) ? 2 : 0;
				NormalizeVar(theme, style, StyleConst.ButtonSize, "C1ScrollBar\\Buttons\\Size");

				NormalizeVarGlyph(theme, style, StyleGlyph.ArrowLeft, "C1ScrollBar\\Buttons\\ArrowLeftGlyph");
				NormalizeVarGlyph(theme, style, StyleGlyph.ArrowRight, "C1ScrollBar\\Buttons\\ArrowRightGlyph");
				NormalizeVarGlyph(theme, style, StyleGlyph.ArrowUp, "C1ScrollBar\\Buttons\\ArrowUpGlyph");
				NormalizeVarGlyph(theme, style, StyleGlyph.ArrowDown, "C1ScrollBar\\Buttons\\ArrowDownGlyph");

				NormalizeVarBrush(theme, style, StyleBrush.HButtonNormal, "C1ScrollBar\\Buttons\\Default\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VButtonNormal, "C1ScrollBar\\Buttons\\Default\\BackgroundVert");
				NormalizeVarColor(theme, style, StyleColor.ArrowGlyphNormal, "C1ScrollBar\\Buttons\\Default\\ArrowColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonBorderNormal, "C1ScrollBar\\Buttons\\Default\\BorderColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonCornerNormal, "C1ScrollBar\\Buttons\\Default\\CornerColor");

				NormalizeVarBrush(theme, style, StyleBrush.HButtonDisabled, "C1ScrollBar\\Buttons\\Disabled\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VButtonDisabled, "C1ScrollBar\\Buttons\\Disabled\\BackgroundVert");
				NormalizeVarColor(theme, style, StyleColor.ArrowGlyphDisabled, "C1ScrollBar\\Buttons\\Disabled\\ArrowColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonBorderDisabled, "C1ScrollBar\\Buttons\\Disabled\\BorderColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonCornerDisabled, "C1ScrollBar\\Buttons\\Disabled\\CornerColor");

				NormalizeVarBrush(theme, style, StyleBrush.HButtonHot, "C1ScrollBar\\Buttons\\Hot\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VButtonHot, "C1ScrollBar\\Buttons\\Hot\\BackgroundVert");
				NormalizeVarColor(theme, style, StyleColor.ArrowGlyphHot, "C1ScrollBar\\Buttons\\Hot\\ArrowColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonBorderHot, "C1ScrollBar\\Buttons\\Hot\\BorderColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonCornerHot, "C1ScrollBar\\Buttons\\Hot\\CornerColor");

				NormalizeVarBrush(theme, style, StyleBrush.HButtonPressed, "C1ScrollBar\\Buttons\\HotPressed\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VButtonPressed, "C1ScrollBar\\Buttons\\HotPressed\\BackgroundVert");
				NormalizeVarColor(theme, style, StyleColor.ArrowGlyphPressed, "C1ScrollBar\\Buttons\\HotPressed\\ArrowColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonBorderPressed, "C1ScrollBar\\Buttons\\HotPressed\\BorderColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonCornerPressed, "C1ScrollBar\\Buttons\\HotPressed\\CornerColor");

				NormalizeVarBrush(theme, style, StyleBrush.HButtonHover, "C1ScrollBar\\Buttons\\Hover\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VButtonHover, "C1ScrollBar\\Buttons\\Hover\\BackgroundVert");
				NormalizeVarColor(theme, style, StyleColor.ArrowGlyphHover, "C1ScrollBar\\Buttons\\Hover\\ArrowColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonBorderHover, "C1ScrollBar\\Buttons\\Hover\\BorderColor");
				NormalizeVarColor(theme, style, StyleColor.ButtonCornerHover, "C1ScrollBar\\Buttons\\Hover\\CornerColor");

				strKeyRounded = "C1ScrollBar\\Thumb\\RoundedCorners";
				if (theme.HasValue(strKeyRounded))
					style.ConstSet[StyleConst.ThumbCorners] = theme.GetBool(strKeyRounded, false) ? 1 : 0;

				NormalizeVar(theme, style, StyleConst.MinThumbSize, "C1ScrollBar\\Thumb\\MinSize");
				NormalizeVar(theme, style, StyleConst.ThumbPaddingAlong, "C1ScrollBar\\Thumb\\PaddingAlong");
				NormalizeVar(theme, style, StyleConst.ThumbPaddingAside, "C1ScrollBar\\Thumb\\PaddingAside");
				NormalizeVarGlyph(theme, style, StyleGlyph.HThumbGrip, "C1ScrollBar\\Thumb\\HGripGlyph");
				NormalizeVarGlyph(theme, style, StyleGlyph.VThumbGrip, "C1ScrollBar\\Thumb\\VGripGlyph");

				NormalizeVarBrush(theme, style, StyleBrush.HThumbNormal, "C1ScrollBar\\Thumb\\Default\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VThumbNormal, "C1ScrollBar\\Thumb\\Default\\BackgroundVert");
				NormalizeVarColor(theme, style, StyleColor.ThumbGripNormal, "C1ScrollBar\\Thumb\\Default\\GripColor");
				NormalizeVarColor(theme, style, StyleColor.ThumbBorderNormal, "C1ScrollBar\\Thumb\\Default\\BorderColor");
				NormalizeVarColor(theme, style, StyleColor.ThumbCornerNormal, "C1ScrollBar\\Thumb\\Default\\CornerColor");

				NormalizeVarBrush(theme, style, StyleBrush.HThumbHot, "C1ScrollBar\\Thumb\\Hot\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VThumbHot, "C1ScrollBar\\Thumb\\Hot\\BackgroundVert");
				NormalizeVarColor(theme, style, StyleColor.ThumbGripHot, "C1ScrollBar\\Thumb\\Hot\\GripColor");
				NormalizeVarColor(theme, style, StyleColor.ThumbBorderHot, "C1ScrollBar\\Thumb\\Hot\\BorderColor");
				NormalizeVarColor(theme, style, StyleColor.ThumbCornerHot, "C1ScrollBar\\Thumb\\Hot\\CornerColor");

				NormalizeVarBrush(theme, style, StyleBrush.HThumbPressed, "C1ScrollBar\\Thumb\\HotPressed\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VThumbPressed, "C1ScrollBar\\Thumb\\HotPressed\\BackgroundVert");
				NormalizeVarColor(theme, style, StyleColor.ThumbGripPressed, "C1ScrollBar\\Thumb\\HotPressed\\GripColor");
				NormalizeVarColor(theme, style, StyleColor.ThumbBorderPressed, "C1ScrollBar\\Thumb\\HotPressed\\BorderColor");
				NormalizeVarColor(theme, style, StyleColor.ThumbCornerPressed, "C1ScrollBar\\Thumb\\HotPressed\\CornerColor");

				NormalizeVarBrush(theme, style, StyleBrush.HThumbHover, "C1ScrollBar\\Thumb\\Hover\\BackgroundHorz");
				NormalizeVarBrush(theme, style, StyleBrush.VThumbHover, "C1ScrollBar\\Thumb\\Hover\\BackgroundVert");
				NormalizeVarColor(theme, style, StyleColor.ThumbGripHover, "C1ScrollBar\\Thumb\\Hover\\GripColor");
				NormalizeVarColor(theme, style, StyleColor.ThumbBorderHover, "C1ScrollBar\\Thumb\\Hover\\BorderColor");
				NormalizeVarColor(theme, style, StyleColor.ThumbCornerHover, "C1ScrollBar\\Thumb\\Hover\\CornerColor");
			}
			finally
			{
				style.EndUpdate();
			}
		}

		#region Internal subroutines

		private static void NormalizeVar(SettingsStore theme, ScrollBarStyle style, StyleConst styleConstant, string strKey)
		{
			// Each of these helpers writes only when the key exists and otherwise leaves the
			// current value.
			if (theme.HasValue(strKey))
				style.ConstSet[styleConstant] = theme.GetInt(strKey);
		}

		private static void NormalizeVarBrush(SettingsStore theme, ScrollBarStyle style, StyleBrush brush, string strKey)
		{
			if (theme.HasValue(strKey))
			{
				BackgroundValue var = BrushLoader.ParseValueFromString(theme, strKey);
				if (var != null)
				{
					SolidBackground solid = var as SolidBackground;
					if (solid != null)
					{
						Color c = solid.Color;
						// A fully transparent solid color is stored as Color.Empty, which leaves
						// that part unpainted; other backgrounds are stored as a brush source.
						style.BrushSet.SetColor(brush, c.A != 0 ? c : Color.Empty);
					}
					else
						style.BrushSet.SetBrushSource(brush, var);
				}
			}
		}

		private static void NormalizeVarColor(SettingsStore theme, ScrollBarStyle style, StyleColor color, string strKey)
		{
			if (theme.HasValue(strKey))
			{
				Color c = theme.GetColor(strKey);
				// Plain colors follow the same transparency rule.
				style.ColorSet[color] = c.A != 0 ? c : Color.Empty;
			}
		}

		private static void NormalizeVarGlyph(SettingsStore theme, ScrollBarStyle style, StyleGlyph glyph, string strKey)
		{
			if (theme.HasValue(strKey))
				style.GlyphSet.Update(glyph, theme.GetImage(strKey), false);
		}

		#endregion

		#endregion

		#region Nested types

		/// <summary>
		/// Arrows, track segments and Thumb serve as action targets. FirstButton, SecondButton,
		/// FirstArrow, SecondArrow and ThumbTrack only select a state set in m_getPartState.
		/// DecrementArrow through IncrementArrow must stay consecutive for the range test in
		/// m_OnMouseUp.
		/// </summary>
		private enum HitArea
		{
			None,
			FirstButton,
			SecondButton,
			FirstArrow,
			SecondArrow,
			Thumb,
			DecrementArrow,
			TrackBeforeThumb,
			TrackAfterThumb,
			IncrementArrow,
			ThumbTrack,
		}

		/// <summary>
		/// Normal is the default value, so every part starts Normal until the first hit test.
		/// </summary>
		private enum PartState
		{
			Normal,
			Hot,
			Pressed,
			Disabled,
			Hover,
		}

		#endregion
	}
}
