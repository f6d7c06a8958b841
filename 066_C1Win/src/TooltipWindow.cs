/*
 * Shows tooltip text as a laid-out HTML element inside a borderless, topmost popup window, with an
 * optional balloon or rounded outline, fade-in and fade-out through layered-window alpha, animated
 * images, link clicks passed to the owning tooltip component, and UI Automation exposure.
 * Style-related setters call RefreshStyle, which fills a Style, builds a new HtmlElement through
 * AssignStyle and lays it out through LayoutContent; text changes call LayoutContent directly.
 * Showing goes through IsShowing, which first places the window with UpdateLocation and then
 * either sets the target opacity or starts the fade timer. Setting Font, BackColor and ForeColor
 * in the constructor raises the overridden change handlers, and the first RefreshStyle call finds
 * no style, so it applies every flag and creates _html before painting, mouse or text handling use
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Html;
using C1.Win.Accessibility;
using C1.Win.Accessibility.Items;
using C1.Win.SuperTooltip;
using C1.Win.Util;
using HtmlElement = C1.Framework.Html.HtmlElement;

class TooltipWindow : Control, ISupportUia, ISupportUiaContainer
{
	/// <summary>
	/// Reads and writes the extended window style, so CurrentOpacity can switch WS_EX_LAYERED on or
	/// off.
	/// </summary>
	[DllImport("user32.dll", CharSet = CharSet.Auto)]
	public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

	[DllImport("user32.dll", CharSet = CharSet.Auto)]
	public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

	/// <summary>
	/// Sets the whole-window alpha of a layered window, with LWA_ALPHA, from the byte computed in
	/// CurrentOpacity.
	/// </summary>
	[DllImport("user32.dll", CharSet = CharSet.Auto)]
	public static extern bool SetLayeredWindowAttributes(IntPtr hWnd, int crKey, byte bAlpha, int dwFlags);

	/// <summary>
	/// Called from IsShowing with hWndInsertAfter 0 (HWND_TOP) and the no-move, no-size and
	/// no-activate flags, so the popup is raised without taking focus.
	/// </summary>
	[DllImport("user32.dll", CharSet = CharSet.Auto)]
	public static extern int SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

	/// <summary>
	/// Owning tooltip component: it supplies the image table, the Rtl flag, the anchor control for
	/// accessibility and the LinkClicked target. In RefreshStyle a local named st shadows this
	/// field.
	/// </summary>
	private C1.Win.SuperTooltip.C1SuperTooltipBase st;

	/// <summary>
	/// Current laid-out content; AssignStyle replaces it on every style refresh, and LayoutContent
	/// reloads the text into it.
	/// </summary>
	private HtmlElement _html;
	private Image _backImage;
	private C1.Win.SuperTooltip.BackgroundImageLayout _backImageLayout;
	private C1.Win.SuperTooltip.BackgroundGradient _gradient;
	private int _width;
	System.Windows.Forms.Timer _animateTimer; // to animate manually
	int _animateCount;                        // animation counter
	/// <summary>
	/// _roundedBorder backs Balloon; _showBorder decides whether OnPaint strokes _path and whether
	/// the style gets a 1-pixel border.
	/// </summary>
	bool _roundedBorder, _showBorder = true;
	bool _fixedBorder;
	bool _text2Plane;
	/// <summary>
	/// Outline built by LayoutContent for balloon or rounded mode and used for both the window
	/// region and the painted border; it is null for a plain rectangle.
	/// </summary>
	GraphicsPath _path;
	/// <summary>
	/// For the balloon, _stickyTop means the body sits above the anchor with the arrow on its
	/// bottom edge; _stickyLeft puts the arrow near the left edge.
	/// </summary>
	bool _stickyTop = true, _stickyLeft = true;
	System.Windows.Forms.Timer _fadeTimer;
	bool _fadeEffect = true;
	/// <summary>
	/// _fade is the opacity now applied, from 0 to 1; _origFade is the opacity a fade-in aims for.
	/// </summary>
	double _fade = 1;
	double _origFade = 1;
	bool _acceptsCursor;
	/// <summary>
	/// The arrow strip takes ARROW_HEIGHT * 2 = 16 pixels in both the padding and the balloon path.
	/// </summary>
	const int ARROW_HEIGHT = 8;
	const int ROUNDED_CORNER_PADDING = 16;
	const int ROUNDED_BORDER_MIN_WIDTH = 48;
	/// <summary>
	/// With a step of 0.1 every 15 ms, a full fade takes about ten ticks, roughly 150 ms.
	/// </summary>
	const double FADE_STEP = 0.1;
	const int FADE_TIMER_INTERVAL = 15;

	#region Native constants

	private const int CS_DROPSHADOW = 0x00020000;
	private const int WM_CREATE = 0x0001;
	private const int WS_POPUP = unchecked((int)0x80000000);
	private const int WS_EX_TOOLWINDOW = 0x00000080;
	private const int WS_EX_LAYERED = 0x00080000;
	private const int WS_EX_TOPMOST = 0x00000008;
	private const int LWA_ALPHA = 0x00000002;
	private const int GWL_EXSTYLE = -20;
	private const int SWP_NOSIZE = 0x0001;
	private const int SWP_NOMOVE = 0x0002;
	private const int SWP_NOACTIVATE = 0x0010;
	private const int SWP_NOOWNERZORDER = 0x0200;
	private const int WM_NCHITTEST = 132;

	#endregion

	public TooltipWindow(C1.Win.SuperTooltip.C1SuperTooltipBase stool)
	{
		this.st = stool;
		this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		this.SetStyle(ControlStyles.Selectable, false);
		this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		this.SetStyle(ControlStyles.Opaque, true);
		this.Font = new Font("Tahoma", 8);
		this.BackColor = SystemColors.Info;
		this.ForeColor = SystemColors.InfoText;
		this.Visible = false;
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (_fadeTimer != null)
		{
			_fadeTimer.Stop();
			_fadeTimer.Dispose();
			_fadeTimer = null;
		}
		if (_animateTimer != null)
		{
			_animateTimer.Stop();
			_animateTimer.Dispose();
			_animateTimer = null;
		}

	}

	private Pen _border = SystemPens.InfoText;
	/// <summary>
	/// CS_DROPSHADOW is a window class style read only in CreateParams, so changing it needs
	/// RecreateHandle.
	/// </summary>
	public bool DropShadow
	{
		get { return _nativePopup; }
		set { if (_nativePopup != value) { _nativePopup = value; RecreateHandle(); RefreshStyle(RefreshFlags.None); } }
	}
	bool _nativePopup = true;
	public bool ShowBorder
	{
		get { return _showBorder; }
		set { if (_showBorder != value) { _showBorder = value; RefreshStyle(RefreshFlags.Border); } }
	}
	public Color BorderColor
	{
		get { return _border.Color; }
		// A new Pen is created for each color change; the same color does not rebuild the style.
		set { if (_border == null || _border.Color != value) { _border = new Pen(value); RefreshStyle(RefreshFlags.Border); } }
	}
	public Image PopupBackgroundImage
	{
		get { return _backImage; }
		set
		{
			if (value != _backImage)
			{
				_backImage = value;
				RefreshStyle(RefreshFlags.BackImage | RefreshFlags.BackImageLayout);
				OnBackgroundImageChanged(EventArgs.Empty);
			}
		}
	}
	public C1.Win.SuperTooltip.BackgroundImageLayout PopupBackgroundLayout
	{
		get { return _backImageLayout; }
		set { if (value != _backImageLayout) { _backImageLayout = value; RefreshStyle(RefreshFlags.BackImageLayout); } }
	}
	public C1.Win.SuperTooltip.BackgroundGradient BackgroundGradient
	{
		get { return _gradient; }
		set { if (value != _gradient) { _gradient = value; RefreshStyle(RefreshFlags.Background | RefreshFlags.Gradient); } }
	}
	public bool Balloon
	{
		get { return _roundedBorder; }
		// Turning the balloon on or off changes the padding, which must leave room for the arrow;
		// the border flag lets RefreshStyle drop the 1-pixel style border that the balloon outline
		// replaces.
		set { if (value != _roundedBorder) { _roundedBorder = value; RefreshStyle(RefreshFlags.Padding); if (_roundedBorder) RefreshStyle(RefreshFlags.Border); } }
	}
	public bool Rounded
	{
		get { return _fixedBorder; }
		set { if (value != _fixedBorder) { _fixedBorder = value; RefreshStyle(RefreshFlags.Padding); if (_fixedBorder) RefreshStyle(RefreshFlags.Border); } }
	}
	public bool StripHtmlEntities
	{
		get { return _text2Plane; }
		set { if (value != _text2Plane) { _text2Plane = value; RefreshStyle(RefreshFlags.None); } }
	}
	/// <summary>
	/// offscreenPoint is a marker meaning "follow the mouse"; UpdateLocation then uses
	/// Control.MousePosition instead.
	/// </summary>
	private Point _stikyPosition = C1.Win.SuperTooltip.C1SuperTooltipBase.offscreenPoint;
	public Point AnchorPoint
	{
		get { return _stikyPosition; }
		set { _stikyPosition = value; }
	}
	public bool UseFade
	{
		get { return _fadeEffect; }
		set { _fadeEffect = value; }
	}
	public double TargetOpacity
	{
		get { return _origFade; }
		set
		{
			// Clamped to [0, 1] and applied right away through CurrentOpacity.
			value = Math.Max(0, Math.Min(value, 1));
			if (value != _fade)
			{
				_origFade = value;
				CurrentOpacity = value;
			}
		}
	}
	public double CurrentOpacity
	{
		get { return _fade; }
		set
		{
			// Clamped to [0, 1], then scaled to an alpha byte, e.g. 0.5 * 255 = 127.5, which
			// truncates to 127. The native calls run only on NT 5.0 or later; when the byte is 1
			// WS_EX_LAYERED is cleared, otherwise it is set, and the style is written only if it
			// changes.
			value = Math.Max(0, Math.Min(value, 1));
			if (value != _fade)
			{
				_fade = value;
				byte percent = (byte)(_fade * 0xff);
				if (IsWin2k())
				{
					int styles = GetWindowLong(this.Handle, GWL_EXSTYLE);
					int nextstyle = percent == 0x01 ? styles & ~WS_EX_LAYERED : styles | WS_EX_LAYERED;
					if (nextstyle != styles)
						SetWindowLong(this.Handle, GWL_EXSTYLE, nextstyle);
					SetLayeredWindowAttributes(this.Handle, 0, percent, LWA_ALPHA);
				}
			}
		}
	}
	/// <summary>
	/// A value of 0 or less means no limit, because LayoutContent checks _width &gt; 0.
	/// </summary>
	public int MaxWidth
	{
		get { return _width; }
		set { _width = value; }
	}
	/// <summary>
	/// When false, WndProc answers hit tests with -1 (HTTRANSPARENT), so the mouse falls through to
	/// windows below, and OnMouseMove leaves the cursor alone.
	/// </summary>
	public bool HitTestVisible
	{
		get { return _acceptsCursor; }
		set { _acceptsCursor = value; }
	}
	/// <summary>
	/// Raised after every SetBoundsCore call with the old and new bounds; it is exposed to UI
	/// Automation as ISupportUia.BoundsChanged.
	/// </summary>
	internal event EventHandler<BoundsChangedEventArgs> LayoutBoundsChanged;

	protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
	{
		Rectangle oldBounds = Bounds;
		base.SetBoundsCore(x, y, width, height, specified);
		LayoutBoundsChanged?.Invoke(this, new BoundsChangedEventArgs(oldBounds, Bounds));
	}

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams parms = base.CreateParams;
			// At design time the base parameters stay in use. At run time the window is a popup,
			// WS_EX_TOOLWINDOW keeps it off the taskbar, and the drop shadow is added only on NT
			// 5.1 or later.
			if (DesignMode == false)
			{
				parms.Style = unchecked((int)WS_POPUP);
				parms.ExStyle = WS_EX_TOOLWINDOW | WS_EX_TOPMOST;
				if (_nativePopup && IsCompatible())
					parms.ClassStyle |= CS_DROPSHADOW;
			}
			return parms;
		}
	}

	protected override void WndProc(ref Message m)
	{
		switch (m.Msg)
		{
			// WM_CREATE is answered with zero and not passed to the base handler.
			case WM_CREATE:
				m.Result = IntPtr.Zero;
				break;
			case WM_NCHITTEST:
				if (HitTestVisible == false)
					m.Result = (IntPtr)(-1);
				else
					base.WndProc(ref m);
				break;
			default:
				base.WndProc(ref m);
				break;
		}
	}

	/// <summary>
	/// The UIA inner items are refreshed after layout, so the text item they expose reflects the
	/// new text.
	/// </summary>
	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged(e);
		LayoutContent();
		UiaItem uiaItem = UiaItem.FindUiaItemInCache(this);
		uiaItem?.RefreshInnerItems();
	}

	/// <summary>
	/// Because ControlStyles.Opaque is set, the HTML render must cover the whole client rectangle;
	/// the outline is stroked over it afterwards.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		_html.Render(e.Graphics, base.ClientRectangle);
		if (_showBorder && _path != null && _border != null)
			e.Graphics.DrawPath(_border, _path);
	}

	protected override void OnBackColorChanged(EventArgs e)
	{
		RefreshStyle(RefreshFlags.Background);
	}

	protected override void OnForeColorChanged(EventArgs e)
	{
		RefreshStyle(RefreshFlags.Foreground);
	}

	protected override void OnFontChanged(EventArgs e)
	{
		RefreshStyle(RefreshFlags.Font);
	}

	/// <summary>
	/// The getter reports base.Visible, which stays true during a fade-out until the timer hides
	/// the window.
	/// </summary>
	public bool IsShowing
	{
		get { return base.Visible; }
		set
		{
			// The position is recomputed each time true is assigned, even when the window is
			// already shown.
			if (value)
				UpdateLocation();
			// Runs when the state changes or while a fade is running, so a new request reverses a
			// fade in progress.
			if (value != this.IsShowing || (_fadeTimer != null && _fadeTimer.Enabled))
			{
				if (_fadeTimer != null)
					_fadeTimer.Enabled = false;

				bool fade = _fadeEffect && IsWin2k();
				if (value)
				{
					SetWindowPos(this.Handle, 0, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE | SWP_NOOWNERZORDER);
					if (fade)
					{
						// Fade-in starts from zero opacity with the window already visible; the
						// timer then steps it up by 0.1.
						CurrentOpacity = 0.0;
						base.Visible = true;
						if (_fadeTimer == null)
							CreateFadeTimer();
						_fadeTimer.Tag = (double)FADE_STEP;
						_fadeTimer.Enabled = true;
					}
					else
					{
						CurrentOpacity = TargetOpacity;
						base.Visible = true;
					}
				}
				else
				{
					if (fade)
					{
						if (_fadeTimer == null)
							CreateFadeTimer();
						// Fade-out leaves the window visible; OnFadeTimerTick hides it once
						// opacity reaches 0.
						_fadeTimer.Tag = -(double)FADE_STEP;
						_fadeTimer.Enabled = true;
					}
					else
					{
						CurrentOpacity = TargetOpacity;
						base.Visible = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// A click hit-tests the content and scans that element's earlier siblings for the closest
	/// hyperlink marker. A start marker means the element lies inside a link, so LinkClicked is
	/// raised on the owner; an end marker means the link closed before the element, so nothing
	/// happens. For example, with children [linkStart, word, linkEnd, tail], clicking word raises
	/// the event and clicking tail does not.
	/// </summary>
	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		if(Enabled)
		{
			Element element = _html.HitTest(new Point(e.X, e.Y));
			if (element != null && element.Parent != null)
			{
				ElementList el = element.Parent.Children;
				for (int i = el.IndexOf(element); i >= 0; i--)
				{
					HyperlinkElement link = el[i] as HyperlinkElement;
					if (link != null)
					{
						if (!link.Start)
							break;
						C1SuperLabelLinkClickedEventArgs ce = new C1SuperLabelLinkClickedEventArgs(e.Button, link.HRef, link.Target);
						st.OnLinkClicked(ce);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Walks from the hit element up through its parents to the first one whose render style names
	/// a cursor; if none is found, c stays null and that is assigned.
	/// </summary>
	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		Cursor c = null;
		if (Enabled && _acceptsCursor)
		{
			Element el = _html.HitTest(new Point(e.X, e.Y));
			while (el != null)
			{
				Cursor cel = el.RenderStyle.Cursor;
				if (cel != null)
				{
					c = cel;
					break;
				}
				el = el.Parent;
			}
			this.Cursor = c;
		}
	}

	#region Fade

	/// <summary>
	/// Created on first use and left disabled; IsShowing puts the signed step in Tag before
	/// enabling it.
	/// </summary>
	void CreateFadeTimer()
	{
		_fadeTimer = new System.Windows.Forms.Timer();
		_fadeTimer.Enabled = false;
		_fadeTimer.Interval = FADE_TIMER_INTERVAL;
		_fadeTimer.Tick += new EventHandler(OnFadeTimerTick);
	}

	/// <summary>
	/// Adds the signed step on each tick. Fade-in stops once opacity reaches the target. Because
	/// CurrentOpacity clamps at 0, fade-out lands exactly on 0, and then the timer stops and the
	/// window is hidden.
	/// </summary>
	void OnFadeTimerTick(object sender, EventArgs e)
	{
		double tag = (double)_fadeTimer.Tag;
		CurrentOpacity += tag;
		if (tag > 0 && CurrentOpacity >= TargetOpacity)
			_fadeTimer.Enabled = false;
		if (tag < 0 && CurrentOpacity == 0)
		{
			_fadeTimer.Enabled = false;
			base.Visible = false;
		}
	}

	#endregion

	/// <summary>
	/// Width and height of -1 let the element size itself. If the natural width exceeds MaxWidth, a
	/// second layout at that width wraps the text; e.g. MaxWidth 200 and a natural width of 350
	/// give a width of 200 and a taller height. Balloons are widened to at least 48 pixels.
	/// ClientSize must be set before the path is built, because both path builders read ClientSize.
	/// </summary>
	void LayoutContent()
	{
		if (base.IsDisposed == false)
		{
			using (Graphics gt = base.CreateGraphics())
			{
				HtmlElement html = _html;
				html.Width = html.Height = -1;
				html.ImageDictionary = st.Images.GetImageByKeysHastTable();
				// With StripHtmlEntities on, the literal sequences "&amp;" and "&#38;" are removed
				// from the text before it is parsed.
				html.Html = StripHtmlEntities ? Text.Replace("&amp;", string.Empty).Replace("&#38;", string.Empty) : Text;
				if (_html.HasAnimatedImages)
				{
					if (_animateTimer == null)
					{
						_animateTimer = new System.Windows.Forms.Timer();
						// Every 80 ms a tick passes a rising frame counter to AnimateImages and
						// repaints.
						_animateTimer.Interval = 80;
						_animateTimer.Tick += new EventHandler(OnAnimateTimerTick);
						_animateTimer.Start();
					}
				}
				else
				{
					if (_animateTimer != null)
					{
						_animateTimer.Dispose();
						_animateTimer.Stop();
						_animateTimer = null;
					}
				}
				html.Layout(gt);
				if (_width > 0 && html.Width > _width)
				{
					html.Width = _width;
					html.Layout(gt);
				}
				if (_roundedBorder && html.Width < ROUNDED_BORDER_MIN_WIDTH)
					html.Width = ROUNDED_BORDER_MIN_WIDTH;
				this.ClientSize = html.Size;
				if (this._path != null)
				{
					this._path.Dispose();
					this._path = null;
				}
				if (_roundedBorder)
				{
					this._path = CreateBalloonPath();
					// The region combines the widened path with the path itself, so the 1-pixel
					// outline stroked along the path edge falls inside the visible region.
					using (GraphicsPath path = (GraphicsPath)_path.Clone())
					{
						path.Widen(Pens.Black);
						path.AddPath(_path, false);
						base.Region = new Region(path);
					}
				}
				else if (_fixedBorder)
				{
					this._path = CreateRoundedPath();
					using (GraphicsPath path = (GraphicsPath)_path.Clone())
					{
						path.Widen(Pens.Black);
						path.AddPath(_path, false);
						base.Region = new Region(path);
					}
				}
				else
					base.Region = null;
			}
			base.Invalidate();
		}
	}

	private void OnAnimateTimerTick(object sender, EventArgs e)
	{
		_html.AnimateImages(_animateCount++);
		base.Invalidate();
	}

	/// <summary>
	/// Each bit selects one style aspect for RefreshStyle; All sets every bit.
	/// </summary>
	[Flags]
	enum RefreshFlags
	{
		None = 0x00,
		Background = 0x01,
		Foreground = 0x02,
		Font = 0x04,
		BackImage = 0x08,
		BackImageLayout = 0x10,
		Reserved32 = 0x20,
		Reserved64 = 0x40,
		Padding = 0x80,
		Gradient = 0x100,
		Border = 0x200,
		All = unchecked((int)0xffffffff)
	}

	/// <summary>
	/// With no flags, only a new HtmlElement is built from the existing style and laid out again;
	/// if no style exists yet, every flag is applied.
	/// </summary>
	internal void ReapplyStyle()
	{
		RefreshStyle(RefreshFlags.None);
	}

	private void RefreshStyle(RefreshFlags changes)
	{
		// The CanFocus result is used as the "currently shown" test; the window is hidden during
		// the rebuild and shown again through IsShowing, which also recomputes its location.
		bool visible = base.CanFocus;
		if (visible)
		{
			base.Hide();
		}

		bool isTransient;
		Style st = this.GetStyle(out isTransient);
		if (isTransient)
		{
			// update all styles on new style generation
			changes = RefreshFlags.All;
		}

		if ((changes & RefreshFlags.Background) != 0)
			st.BackColor = this.BackColor;
		if ((changes & RefreshFlags.Foreground) != 0)
			st.ForeColor = this.ForeColor;
		// A background image takes precedence over the gradient; the gradient image is applied
		// only when no background image is set and the gradient or image flag is present.
		if (PopupBackgroundImage != null)
		{
			if ((changes & RefreshFlags.BackImage) != 0)
				st.BackImage = PopupBackgroundImage;
			st.BackImageAlignment = ImageAlignment.LeftTop;
			if ((changes & RefreshFlags.BackImageLayout) != 0)
				switch (this.PopupBackgroundLayout)
				{
					case C1.Win.SuperTooltip.BackgroundImageLayout.None: st.BackImageScaling = ImageScaling.Clip; break;
					case C1.Win.SuperTooltip.BackgroundImageLayout.Tile: st.BackImageScaling = ImageScaling.Tile; break;
					case C1.Win.SuperTooltip.BackgroundImageLayout.Center: st.BackImageAlignment = ImageAlignment.CenterCenter;
						st.BackImageScaling = ImageScaling.Clip; break;
					case C1.Win.SuperTooltip.BackgroundImageLayout.Stretch: st.BackImageScaling = ImageScaling.Stretch; break;
					case C1.Win.SuperTooltip.BackgroundImageLayout.Zoom: st.BackImageAlignment = ImageAlignment.CenterCenter;
						st.BackImageScaling = ImageScaling.Scale; break;
					case C1.Win.SuperTooltip.BackgroundImageLayout.TileStretch: st.BackImageScaling = ImageScaling.TileStretch; break;
				}
		}
		else if ((changes & (RefreshFlags.Gradient | RefreshFlags.BackImage)) != 0)
		{
			Image gradient = C1.Win.SuperTooltip.C1SuperTooltipBase.GetGradientImage(this.BackgroundGradient);
			if (gradient != null)
			{
				st.BackImage = gradient;
				st.BackImageAlignment = ImageAlignment.LeftTop;
				st.BackImageScaling = ImageScaling.TileStretch;
			}
			else
				st.BackImage = null;
		}
		if ((changes & RefreshFlags.Font) != 0)
			st.Font = this.Font;
		if ((changes & RefreshFlags.Padding) != 0)
		{
			st.Padding = GetPadding();
		}
		if ((changes & RefreshFlags.Border) != 0)
		{
			// Plain and rounded windows get a 1-pixel border in the style; the balloon gets none,
			// since OnPaint draws its outline.
			if (_showBorder && !_roundedBorder)
			{
				st.Border = new Thickness(1);
				st.BorderBrush = new SolidBrush(this.BorderColor);
			}
			else
			{
				st.Border = new Thickness(0);
				st.BorderBrush = null;
			}
		}

		AssignStyle(st);

		if (visible)
		{
			IsShowing = true;
		}
	}

	internal Style GetStyle()
	{
		Style st;
		if (_html == null || _html.Style == null)
			st = new Style();
		else
		{
			st = _html.Style;
			st.EnforceRtl = false;
		}
		return st;
	}

	/// <summary>
	/// transient is true when a new Style had to be created, which tells RefreshStyle to apply
	/// every property to it.
	/// </summary>
	private Style GetStyle(out bool transient)
	{
		Style st;
		if (_html == null || _html.Style == null)
		{
			st = new Style();
			transient = true;
		}
		else
		{
			st = _html.Style;
			st.EnforceRtl = false;
			transient = false;
		}
		return st;
	}

	/// <summary>
	/// Takes the right-to-left setting from the owning component, then lays out the text again in
	/// the new element.
	/// </summary>
	internal void AssignStyle(Style stilo)
	{
		_html = new HtmlElement(stilo, st.Rtl);
		LayoutContent();
	}

	/// <summary>
	/// Non-balloon windows get 3 pixels on every side. A balloon gets 8 on every side plus 16 on
	/// the arrow side, e.g. 8, 8, 8, 24 (left, top, right, bottom) when _stickyTop is true.
	/// </summary>
	private Thickness GetPadding()
	{
		if (_roundedBorder == false)
		{
			return _fixedBorder ? new Thickness(3) : new Thickness(3);
		}
		Thickness th = new Thickness(ARROW_HEIGHT);
		if (_stickyTop)
			th.Bottom += ARROW_HEIGHT * 2;
		else
			th.Top += ARROW_HEIGHT * 2;
		return th;
	}

	/// <summary>
	/// The body is the client rectangle shrunk by 1 pixel so the stroke fits, minus the 16-pixel
	/// arrow strip, and moved down when the arrow is on top; each corner is a 16-pixel arc box. For
	/// a 100x60 client area with the arrow on the bottom left, the body ends at y=43 and the arrow
	/// points are (32,43), (16,59) and (16,43).
	/// </summary>
	GraphicsPath CreateBalloonPath()
	{
		Rectangle rc = new Rectangle(Point.Empty, base.ClientSize);
		rc.Width--;
		rc.Height--;
		rc.Height -= ARROW_HEIGHT * 2;
		if (_stickyTop == false)
			rc.Y += ARROW_HEIGHT * 2;
		int bottom = ROUNDED_CORNER_PADDING;
		// top corner
		Rectangle rect = new Rectangle(rc.X, rc.Y, bottom, bottom);
		Point[] ap = new Point[3];
		GraphicsPath path = new GraphicsPath();
		path.StartFigure();
		path.AddArc(rect, 180, 90);
		if (_stickyTop == false)
		{
			if (_stickyLeft)
			{
				ap[0] = new Point(rc.X + ROUNDED_CORNER_PADDING, rc.Y);
				ap[1] = new Point(rc.X + ROUNDED_CORNER_PADDING, rc.Y - ARROW_HEIGHT * 2);
				ap[2] = new Point(rc.X + ROUNDED_CORNER_PADDING * 2, rc.Y);
				path.AddLines(ap);
			}
			else
			{
				ap[0] = new Point(rc.Right - ROUNDED_CORNER_PADDING * 2, rc.Y);
				ap[1] = new Point(rc.Right - ROUNDED_CORNER_PADDING, rc.Y - ARROW_HEIGHT * 2);
				ap[2] = new Point(rc.Right - ROUNDED_CORNER_PADDING, rc.Y);
				path.AddLines(ap);
			}
		}
		rect.X = rc.Right - bottom;
		path.AddArc(rect, 270, 90);
		// bottom corner
		rect.Y = rc.Bottom - bottom;
		path.AddArc(rect, 0, 90);
		if (_stickyTop)
		{
			if (_stickyLeft)
			{
				ap[0] = new Point(rc.X + ROUNDED_CORNER_PADDING * 2, rc.Bottom);
				ap[1] = new Point(rc.X + ROUNDED_CORNER_PADDING, rc.Bottom + ARROW_HEIGHT * 2);
				ap[2] = new Point(rc.X + ROUNDED_CORNER_PADDING, rc.Bottom);
				path.AddLines(ap);
			}
			else
			{
				ap[0] = new Point(rc.Right - ROUNDED_CORNER_PADDING, rc.Bottom);
				ap[1] = new Point(rc.Right - ROUNDED_CORNER_PADDING, rc.Bottom + ARROW_HEIGHT * 2);
				ap[2] = new Point(rc.Right - ROUNDED_CORNER_PADDING * 2, rc.Bottom);
				path.AddLines(ap);
			}
		}
		rect.X = rc.X;
		path.AddArc(rect, 90, 90);
		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// Same 1-pixel inset as the balloon, with corner arcs drawn in a 6-pixel box and no arrow.
	/// </summary>
	GraphicsPath CreateRoundedPath()
	{
		Rectangle rc = new Rectangle(Point.Empty, base.ClientSize);
		rc.Width--;
		rc.Height--;
		int s = 6;
		// top corner
		Rectangle rect = new Rectangle(rc.X, rc.Y, s, s);
		GraphicsPath path = new GraphicsPath();
		path.StartFigure();
		path.AddArc(rect, 180, 90);
		rect.X = rc.Right - s;
		path.AddArc(rect, 270, 90);

		// bottom corner
		rect.Y = rc.Bottom - s;
		path.AddArc(rect, 0, 90);
		rect.X = rc.X;
		path.AddArc(rect, 90, 90);
		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// Uses AnchorPoint, or the pointer when AnchorPoint equals C1SuperTooltipBase.offscreenPoint, and keeps the
	/// popup within that point's screen.
	/// </summary>
	void UpdateLocation()
	{
		// mouseCase lets the plain popup drop 20 pixels below the cursor rather than sit on the
		// anchor itself.
		bool mouseCase = false;
		Point position = AnchorPoint;
		if (position == C1.Win.SuperTooltip.C1SuperTooltipBase.offscreenPoint)
		{
			position = Control.MousePosition;
			mouseCase = true;
		}
		Rectangle rc = Screen.FromPoint(position).Bounds;
		if (_roundedBorder)
		{
			// The balloon goes above the point when point Y exceeds the window height. Above, the
			// arrow stays left if the window fits to the right of the point on the screen or is
			// not narrower than the screen; below, it stays left only when X is less than the
			// window width.
			bool stickyTop = position.Y > base.Height;
			bool stickyLeft = stickyTop ? position.X < rc.Right - base.Width || !(base.Width < rc.Width) : position.X < base.Width;
			// Switching sides changes the padding and outline, so layout is redone and the size
			// may change before the position is computed.
			if (stickyTop != _stickyTop || stickyLeft != _stickyLeft)
			{
				_stickyTop = stickyTop;
				_stickyLeft = stickyLeft;
				RefreshStyle(RefreshFlags.Padding | RefreshFlags.Border);
				LayoutContent();
			}
			// Puts the arrow tip near the point: for the top-left case, point (500,400) with
			// height 80 gives a location of (484,320). The result is then kept within the screen
			// horizontally.
			position.Y = position.Y - (stickyTop ? base.Height : 0);
			position.X = position.X - (stickyLeft ? ROUNDED_CORNER_PADDING : base.Width - ROUNDED_CORNER_PADDING);
			if (position.X + base.Width > rc.Right)
				position.X = rc.Right - base.Width;
			if (position.X < rc.X)
				position.X = rc.X;
		}
		else
		{
			// Example: cursor Y 1000, height 100, screen bottom 1040; 1020 + 100 overflows, so the
			// popup moves above the cursor to 1000 - 20 - 100 = 880.
			if (mouseCase)
			{
				position.Offset(0, 20);
				if (position.Y + base.Height > rc.Bottom)
					position.Y = Math.Max(0, position.Y - 20 - base.Height);
			}
			else if (position.Y + base.Height > rc.Bottom)
				position.Y = Math.Max(0, rc.Bottom - base.Height);

			if (position.X + base.Width > rc.Right)
				position.X = Math.Max(0, rc.Right - base.Width);
		}

		base.Location = position;
	}


	/// <summary>
	/// True for Win32NT version 5.1 or later; only then is the drop-shadow class style added.
	/// </summary>
	bool IsCompatible()
	{
		OperatingSystem o = Environment.OSVersion;
		return o.Platform == System.PlatformID.Win32NT && (o.Version.Major > 5 || (o.Version.Major == 5 && o.Version.Minor >= 1));
	}

	/// <summary>
	/// True for Win32NT version 5.0 or later; fading and layered alpha are used only then.
	/// </summary>
	private bool IsWin2k()
	{
		OperatingSystem o = Environment.OSVersion;
		return o.Platform == System.PlatformID.Win32NT && o.Version.Major >= 5;
	}

	#region ISupportUia Members
	bool ISupportUia.IsOffscreen => false;

	bool ISupportUia.Visible => IsShowing;
	 
	bool ISupportUia.Enabled => Enabled;
	 
	ISupportUia ISupportUia.Parent => null;
	 
	/// <summary>
	/// The popup is a top-level window, so Location is in screen coordinates.
	/// </summary>
	Point ISupportUia.Location => Location;
	 
	Size ISupportUia.Size => Size;
	 
	string ISupportUia.UiaName => "TooltipWindow";
	 
	event EventHandler ISupportUia.VisibleChanged
	{
		add => VisibleChanged += value;
		remove => VisibleChanged -= value;
	}

	event EventHandler ISupportUia.EnabledChanged
	{
		add => EnabledChanged += value;
		remove => EnabledChanged -= value;
	}

	event EventHandler<BoundsChangedEventArgs> ISupportUia.BoundsChanged
	{
		add => LayoutBoundsChanged += value;
		remove => LayoutBoundsChanged -= value;
	}

	event EventHandler ISupportUia.GotFocus
	{
		add => GotFocus += value;
		remove => GotFocus -= value;
	}

	event EventHandler ISupportUia.LostFocus
	{
		add => LostFocus += value;
		remove => LostFocus -= value;
	}

	void ISupportUia.SetFocus()
	{
		Focus();
	}
	#endregion ISupportUia Members

	UiaItem _uiaItem;

	/// <summary>
	/// Created on first access; the parent is looked up in the UIA cache from the owner's anchor
	/// control.
	/// </summary>
	internal UiaItem AccessibleItem
	{
		get
		{
			if (_uiaItem == null)
				EnsureAccessibleItem();
			return _uiaItem;
		}
	}

	internal void EnsureAccessibleItem()
	{
		if (_uiaItem == null)
		{
			UiaItem parent = UiaItem.FindUiaItemInCache(st?.AnchorControl);
			_uiaItem = new UiaToolTip(this, parent, this, null, this, this);
			_uiaItem?.Initialize();
		}
	}

	#region ISupportUiaContainer Members

	/// <summary>
	/// A new single text item is built on each call from the current element and its plain text.
	/// </summary>
	IEnumerable<UiaItem> ISupportUiaContainer.GetInnerItems(UiaItem callingItem)
	{
		return new List<UiaItem>()
		{
			new UiaText(_html, callingItem, null, _html.PlaneText, null, _html, null)
		};
	}

	#endregion ISupportUiaContainer Members
}
