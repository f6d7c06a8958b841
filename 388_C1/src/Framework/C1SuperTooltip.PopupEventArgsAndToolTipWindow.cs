using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

using C1.Framework;

namespace C1.Framework
{
	#region PopupEventArgs
	/// <summary>
	/// Provides data for the C1SuperTooltip.Popup Event.
	/// </summary>
	internal class PopupEventArgs : CancelEventArgs
	{
		#region private member vars
		private Form _form;
		private Control _control;
		/// <summary>
		/// This may hold C1SuperTooltip.POINT_AUTOLOCATION. The Location property hides that value,
		/// while GetLocation returns it as is, so callers can tell whether a handler set a
		/// location.
		/// </summary>
		private Point _location;
		private Point _mousePosition;
		private string _text;
		#endregion

		#region ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="PopupEventArgs"/> class.
		/// </summary>
		/// <param name="form">The form that contains the control.</param>
		/// <param name="control">The control that owns the tooltip.</param>
		/// <param name="location">The location of the tooltip in control coordinates.</param>
		/// <param name="text">The text of the tooltip.</param>
		public PopupEventArgs(Form form, Control control, Point location, string text)
		{
			_form = form;
			_control = control;
			_location = location;
			// The mouse position is captured when the args are built, so an unset Location reports
			// where the mouse was at popup time.
			_mousePosition =  Control.MousePosition;
			_text = text;
		}
		#endregion

		#region public methods & properties
		/// <summary>
		/// Gets the <see cref="Form"/> that contains the control.
		/// </summary>
		public Form Form
		{
			get { return _form; }
		}

		/// <summary>
		/// Gets the <see cref="Control"/> that owns the tooltip.
		/// </summary>
		public Control Control
		{
			get { return _control; }
		}

		/// <summary>
		/// Gets the <see cref="ToolStripItem"/> that owns the tooltip.
		/// </summary>
		public ToolStripItem ToolStripItem
		{
			get { return C1SuperTooltip.GetToolStripItem(_control); }
		}

		/// <summary>
		/// Gets or sets the location of the tooltip in client coordinates.
		/// </summary>
		public Point Location
		{
			get
			{
				// if PopUp never received non-default value
				// return mouse position
				if (_location == C1SuperTooltip.POINT_AUTOLOCATION)
					return _mousePosition;
				// otherwise return set value
				return _location;
			}
			set { _location = value; }
		}

		internal Point GetLocation()
		{
			return _location;
		}

		/// <summary>
		/// Gets or sets this tooltip's text.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
		#endregion
	}
	#endregion

	#region ToolTipWindow
	/// <summary>
	/// Creates an owner-drawn tooltip window.
	/// </summary>
	internal class ToolTipWindow : Control
	{
		#region constants

		const int _cornerRadius = 3;
		const int _balloonRadius = 8;
		const int _stemSize = 16;
		const int _minBalloonWidth = 48;
		/// <summary>
		/// Fading steps the opacity by 0.1 every 15 ms.
		/// </summary>
		const double _opacityIncrement = 0.1;
		const int _opacityInterval = 15;

		const int WS_BORDER = 0x00800000;
		const int WS_DISABLED = 0x08000000;
		const int WS_EX_NOPARENTNOTIFY = 4;
		const int WS_EX_TOPMOST = 8;
		const int WS_EX_TOOLWINDOW = 128;
		const int WS_EX_LAYERED = 0x00080000;
		const int WS_EX_TRANSPARENT = 0x00000020;
		const int CS_DROPSHADOW = 0x00020000;
		const int WM_NCHITTEST = 0x0084;
		const int WM_CREATE = 1;
		const int LWA_ALPHA = 0x2;
		const int LWA_COLORKEY = 0x1;
		const int HTTRANSPARENT = (-1);
		const int GWL_EXSTYLE = -20;
		const UInt32 WS_POPUP = 0x80000000;

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SetWindowLong(IntPtr hWnd, 
			int nIndex, 
			int dwNewLong);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool SetLayeredWindowAttributes(
			IntPtr hwnd, 
			int crKey, 
			byte bAlpha, 
			int dwFlags);

		[DllImport("user32")]
		public static extern int SetWindowPos(IntPtr hWnd, 
			int hWndInsertAfter,
			int x,
			int y,
			int cx,
			int cy,
			int wFlags);

		#endregion

		#region fields

		private C1SuperTooltip _owner;
		private C1.Framework.Html.HtmlElement _htmlElement;
		private Image _bkImage;
		private BackgroundImageLayout _bkImageLayout;
		private BackgroundGradient _bkGradient;
		private int _maxWidth;
		private Timer _animationTimer;
		private int _animationFrameIndex;
		private Pen _borderPen = SystemPens.InfoText;
		private bool _shadow = true;
		private bool _border = true;
		private bool _isBalloon;
		/// <summary>
		/// POINT_AUTOLOCATION means the tip follows the mouse position when shown.
		/// </summary>
		private Point _tipLocation = C1SuperTooltip.POINT_AUTOLOCATION;
		private GraphicsPath _path;
		/// <summary>
		/// The stem side is chosen by UpdateTipLocation and read by GetPadding and
		/// CreateBalloonPath.
		/// </summary>
		private bool _stemBelow = true;
		private bool _stemLeft = true;
		private bool _stripAmpersands;
		private bool _roundedCorners;
		private double _opacity = 1;
		private double _defaultOpacity = 1d;
		private bool _useFading = true;
		private Timer _opacityTimer;

		private int HWND_TOPMOST = -1;
		private int SWP_NOSIZE = 0x0001;
		private int SWP_NOMOVE = 0x0002;
		private int SWP_NOACTIVATE = 0x0010;
		private int SWP_NOOWNERZORDER = 0x200;

		#endregion

		#region construction
		public ToolTipWindow(C1SuperTooltip owner)
		{
			_owner = owner;

			// Set the style to opaque+double-buffered for smoother rendering
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			// With Opaque set, the background is not erased, so the HTML render in OnPaint must
			// fill the whole client rectangle.
			SetStyle(ControlStyles.Opaque, true);

			// set default style
			Font = new Font("Tahoma", 8);
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;

			// start out invisible
			base.Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// stop and dispose timers
			if (_opacityTimer != null)
			{
				_opacityTimer.Stop();
				_opacityTimer.Dispose();
				_opacityTimer = null;
			}
			if (_animationTimer != null)
			{
				_animationTimer.Stop();
				_animationTimer.Dispose();
				_animationTimer = null;
			}
		}
		#endregion

		#region public properties

		/// <summary>
		/// Gets or sets a value indicating whether this ToolTipWindow should have a shadow.
		/// </summary>
		public bool Shadow
		{
			get { return _shadow; }
			set
			{
				if (_shadow != value)
				{
					_shadow = value;
					// recreate the handle so the shadow class style is applied
					RecreateHandle();
					UpdateTipStyle();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this ToolTipWindow should have a border.
		/// The border will always be drawn for balloon tips.
		/// </summary>
		public bool Border
		{
			get { return _border; }
			set
			{
				if (_border != value)
				{
					_border = value;
					UpdateTipStyle();
				}
			}
		}

		/// <summary>
		/// Gets or sets the ToolTipWindow's border color.
		/// </summary>
		public Color BorderColor
		{
			get { return _borderPen.Color; }
			set
			{
				if (_borderPen == null || _borderPen.Color != value)
				{
					// A new pen replaces the old one rather than having its Color changed, because
					// the initial pen comes from SystemPens and system pens cannot be modified.
					_borderPen = new Pen(value);
					UpdateTipStyle();
				}
			}
		}

		/// <summary>
		/// Gets or sets the ToolTipWindow's background image.
		/// </summary>
		public Image BackgroundImage
		{
			get { return _bkImage; }
			set
			{
				if (value != _bkImage)
				{
					_bkImage = value;
					UpdateTipStyle();
					OnBackgroundImageChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ToolTipWindow's background image layout.
		/// </summary>
		public BackgroundImageLayout BackgroundImageLayout
		{
			get { return _bkImageLayout; }
			set
			{
				if (value != _bkImageLayout)
				{
					_bkImageLayout = value;
					UpdateTipStyle();
				}
			}
		}

		/// <summary>
		/// Gets or sets the ToolTipWindow's background gradient.
		/// </summary>
		public BackgroundGradient BackgroundGradient
		{
			get { return _bkGradient; }
			set
			{
				if (value != _bkGradient)
				{
					_bkGradient = value;
					UpdateTipStyle();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this ToolTipWindow has a balloon shape.
		/// </summary>
		public bool IsBalloon
		{
			get { return _isBalloon; }
			set
			{
				if (value != _isBalloon)
				{
					_isBalloon = value;
					UpdateTipStyle();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this ToolTipWindow should have rounded corners.
		/// </summary>
		public bool RoundedCorners
		{
			get { return _roundedCorners; }
			set
			{
				if (value != _roundedCorners)
				{
					_roundedCorners = value;
					UpdateTipStyle();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this ToolTipWindow should ignore
		/// the ampersands (&amp;) characters and underline the letters that follow.
		/// </summary>
		public bool StripAmpersands
		{
			get { return _stripAmpersands; }
			set
			{
				if (value != _stripAmpersands)
				{
					_stripAmpersands = value;
					UpdateTipStyle();
				}
			}
		}

		/// <summary>
		/// Gets or sets the right position that the tooltip window will take.
		/// </summary>
		public Point TipLocation
		{
			get { return _tipLocation; }
			set { _tipLocation = value; }
		}

		/// <summary>
		/// Get or sets a value indicating whether this C1SuperTooltip should use opacity fading.
		/// </summary>
		public bool UseFading
		{
			get { return _useFading; }
			set { _useFading = value; }
		}

		/// <summary>
		/// Gets or sets the default opacity for this ToolTipWindow.
		/// </summary>
		public double DefaultOpacity
		{
			get { return _defaultOpacity; }
			set
			{
				// Clamps to [0,1]; for example, 1.5 becomes 1 and -0.2 becomes 0.
				value = Math.Max(0, Math.Min(value, 1));
				if (value != _opacity)
				{
					_defaultOpacity = value;
					this.Opacity = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the opacity value for this ToolTipWindow.
		/// </summary>
		public double Opacity
		{
			get { return _opacity; }
			set
			{
				value = Math.Max(0, Math.Min(value, 1));
				if (value != _opacity)
				{
					_opacity = value;
					// Converts the opacity to a 0..255 alpha. For example, 0.5 * 255 = 127.5 is
					// truncated to 127.
					byte bOpacity = (byte)(_opacity * 255);
					if (OsIs2000OrBetter())
					{
						// The per-window alpha from SetLayeredWindowAttributes only takes effect
						// on a window with the WS_EX_LAYERED extended style, which needs NT 5.0 or
						// later.
						int flags = GetWindowLong(this.Handle, GWL_EXSTYLE);
						int newFlags = bOpacity == 1 ? (flags & ~WS_EX_LAYERED) : (flags | WS_EX_LAYERED);
						if (newFlags != flags)
							SetWindowLong(this.Handle, GWL_EXSTYLE, newFlags);
						SetLayeredWindowAttributes(this.Handle, 0, bOpacity, LWA_ALPHA);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum width for this tooltip.
		/// Pass zero to indicate no maximum (default).
		/// </summary>
		public int MaxWidth
		{
			get { return _maxWidth; }
			set { _maxWidth = value; }
		}
		#endregion

		#region overrides
		/// <summary>
		/// Gets a CreateParams instance containing parameters requested to the
		/// CreateWindowsEx Win32 API function.
		/// </summary>
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
			get
			{
				CreateParams cp = base.CreateParams;

				if (!this.DesignMode)
				{
					// WS_POPUP with WS_EX_TOOLWINDOW gives an unparented window with no taskbar
					// button. In design mode the base parameters are kept.
					cp.Style = unchecked((int)WS_POPUP);
					cp.ExStyle = WS_EX_TOPMOST | WS_EX_TOOLWINDOW;
					// Drop shadows are requested only on NT 5.1 or later; elsewhere no class style
					// is set.
					cp.ClassStyle = _shadow && OsIsXpOrBetter() ? CS_DROPSHADOW : 0;
				}
				
				return cp;
			}
		}

		/// <summary>
		/// Overridden to ignore WM_CREATE and to make the tip window transparent
		/// to mouse hit testing (WM_NCHITTEST).
		/// </summary>
		/// <param name="m">Message being processed.</param>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_CREATE:
					m.Result = IntPtr.Zero;
					break;
				case WM_NCHITTEST:
					// HTTRANSPARENT makes the tip invisible to mouse hit testing, so hover and
					// clicks go to whatever window lies underneath and the tip never takes the
					// mouse from the control it describes.
					m.Result = (IntPtr)HTTRANSPARENT;
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.TextChanged"/> event. 
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		/// <seealso cref="TextChanged"/>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			this.UpdateTipContent();
		}

		/// <summary>
		/// Raises the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <seealso cref="Paint"/>
		protected override void OnPaint(PaintEventArgs e)
		{
			// render content
			_htmlElement.Render(e.Graphics, this.ClientRectangle);

			// draw border
			if (this.Border && _path != null && _borderPen != null)
			{
				e.Graphics.DrawPath(_borderPen, _path);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.BackColorChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		/// <seealso cref="BackColorChanged"/>
		protected override void OnBackColorChanged(EventArgs e)
		{
			this.UpdateTipStyle();
		}

		/// <summary>
		/// Raises the <see cref="Control.ForeColorChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		/// <seealso cref="ForeColorChanged"/>
		protected override void OnForeColorChanged(EventArgs e)
		{
			this.UpdateTipStyle();
		}

		/// <summary>
		/// Raises the <see cref="Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		/// <seealso cref="FontChanged"/>
		protected override void OnFontChanged(EventArgs e)
		{
			this.UpdateTipStyle();
		}

		/// <summary>
		/// Gets or sets a value indicating whether this ToolTipWindow is visible.
		/// </summary>
		public new bool Visible
		{
			get { return base.Visible; }
			set
			{
				// update tooltip position
				if (value) UpdateTipLocation();

				// change visible state (if necessary)
				if (value != this.Visible ||
					(_opacityTimer != null && _opacityTimer.Enabled))
				{
					// stop opacity timer
					if (_opacityTimer != null)
						_opacityTimer.Enabled = false;

					// show/hide window
					if (value)
					{
						// set to topmost without taking focus
						SetWindowPos(
							this.Handle,
							HWND_TOPMOST,
							0, 0, 0, 0,
							SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE | SWP_NOOWNERZORDER);

						// fading?
						if (_useFading)
						{
							// Opacity drops to 0 before the window becomes visible, so it never
							// flashes at full opacity. At +0.1 per 15 ms tick, a fade to opacity 1
							// takes about 10 ticks, roughly 150 ms.
							this.Opacity = 0;
							base.Visible = true;
							if (_opacityTimer == null)
								CreateTimer();
							_opacityTimer.Tag = _opacityIncrement;
							_opacityTimer.Enabled = true;
						}
						else
						{
							this.Opacity = DefaultOpacity;
							base.Visible = true;
						}
					}
					else
					{
						if (_useFading)
						{
							if (_opacityTimer == null)
								CreateTimer();
							// A fading hide leaves the window visible; _timer_Tick hides it once
							// opacity reaches 0.
							_opacityTimer.Tag = -_opacityIncrement;
							_opacityTimer.Enabled = true;
						}
						else
						{
							// Opacity is restored here so a later show does not start from a faded
							// value.
							this.Opacity = DefaultOpacity;
							base.Visible = false;
						}
					}
				}
			}
		}

		private void CreateTimer()
		{
			_opacityTimer = new Timer();
			_opacityTimer.Enabled = false;
			_opacityTimer.Interval = _opacityInterval;
			_opacityTimer.Tick += new EventHandler(_timer_Tick);
		}

		private void _timer_Tick(object sender, System.EventArgs e)
		{
			// update opacity
			double inc = (double)_opacityTimer.Tag;
			this.Opacity += inc;

			// stop timer if it reached 100%
			if (inc > 0 && this.Opacity >= this.DefaultOpacity)
				_opacityTimer.Enabled = false;

			// hide self if it went all the way down
			if (inc < 0 && this.Opacity == 0)
			{
				_opacityTimer.Enabled = false;
				if (base.Visible)
				{
					base.Visible = false;
				}
			}
		}
		#endregion

		#region private methods

		// update HTML element to contain this tip's current content
		private void UpdateTipContent() 
		{
			if (!IsDisposed)
			{
				// create graphics object
				using (Graphics graphics = CreateGraphics())
				{
					// build HTML element
					C1.Framework.Html.HtmlElement element = _htmlElement;
					element.Width = element.Height = -1;
					element.ImageDictionary = _owner.Images.BuildDictionary();
					// Only the literal "&amp;" entity is removed; a bare '&' is left in the text.
					element.Html = StripAmpersands ?
						this.Text.Replace("&amp;", string.Empty) :
						this.Text;

					// timer for animated images
					if (_htmlElement.HasAnimatedImages)
					{
						if (_animationTimer == null)
						{
							_animationTimer = new Timer();
							_animationTimer.Interval = 80;
							_animationTimer.Tick += new EventHandler(_animationTimer_Tick);
							_animationTimer.Start();
						}
					}
					else if (_animationTimer != null)
					{
						_animationTimer.Dispose();
						_animationTimer.Stop();
						_animationTimer = null;
					}

					// layout element
					element.Layout(graphics);

					// re-layout element at MaxWidth if necessary
					if (_maxWidth > 0 && element.Width > _maxWidth)
					{
						element.Width = _maxWidth;
						element.Layout(graphics);
					}

					// balloon tooltips have a minimum size
					if (_isBalloon && element.Width < _minBalloonWidth)
						element.Width = _minBalloonWidth;

					// size to content
					ClientSize = element.Size;

					// update tooltip path
					if (_path != null)
					{
						_path.Dispose();
						_path = null;
					}
					if (_isBalloon)
					{
						_path = CreateBalloonPath();
						// The region is built from the widened outline plus the outline itself, so
						// the 1-pixel border that OnPaint draws along _path stays inside the
						// window region.
						using (GraphicsPath p = (GraphicsPath)_path.Clone())
						{
							p.Widen(Pens.Black);
							p.AddPath(_path, false);
							this.Region = new Region(p);
						}
					}
					else if (_roundedCorners)
					{
						_path = CreateRoundedPath();
						using (GraphicsPath p = (GraphicsPath)_path.Clone())
						{
							p.Widen(Pens.Black);
							p.AddPath(_path, false);
							this.Region = new Region(p);
						}
					}
					else
					{
						this.Region = null;
					}
				}

				// update the page
				Invalidate();
			}
		}

		// update animated images
		private void _animationTimer_Tick(object sender, EventArgs e)
		{
			_htmlElement.AnimateImages(_animationFrameIndex++);
			Invalidate();
		}

		// update the style used by this C1SuperTooltip
		private void UpdateTipStyle()
		{
			// hide control if we'll be recreating a handle
			bool mustRecreate = this.CanFocus;
			if (mustRecreate) this.Hide();

			// create default style
			Style dft = new Style();
			dft.BackColor = this.BackColor;
			dft.ForeColor = this.ForeColor;
			if (this.BackgroundImage != null)
			{
				dft.BackImage = this.BackgroundImage;
				dft.BackImageAlignment = ImageAlignment.LeftTop;
				switch (this.BackgroundImageLayout)
				{
					case BackgroundImageLayout.None:
						dft.BackImageScaling = ImageScaling.Clip;
						break;
					case BackgroundImageLayout.Tile:
						dft.BackImageScaling = ImageScaling.Tile;
						break;
					case BackgroundImageLayout.Center:
						dft.BackImageAlignment = ImageAlignment.CenterCenter;
						dft.BackImageScaling = ImageScaling.Clip;
						break;
					case BackgroundImageLayout.Stretch:
						dft.BackImageScaling = ImageScaling.Stretch;
						break;
					case BackgroundImageLayout.Zoom:
						dft.BackImageAlignment = ImageAlignment.CenterCenter;
						dft.BackImageScaling = ImageScaling.Scale;
						break;
					case BackgroundImageLayout.TileStretch:
						dft.BackImageScaling = ImageScaling.TileStretch;
						break;
				}
			}
			else
			{
				Image bkGradient = C1SuperTooltip.GetGradientImage(this.BackgroundGradient);
				if (bkGradient != null)
				{
					dft.BackImage = bkGradient;
					dft.BackImageAlignment = ImageAlignment.LeftTop;
					dft.BackImageScaling = ImageScaling.TileStretch;
				}
			}
			dft.Font = this.Font;
			dft.Padding = GetPadding();

			// add border if necessary
			if (_border && !_isBalloon)
			{
				dft.Border = new Thickness(1);
				dft.BorderBrush = new SolidBrush(this.BorderColor);
			}

			// create HTML element
			_htmlElement = new C1.Framework.Html.HtmlElement(dft);

			// update content
			this.UpdateTipContent();

			// show control (if necessary)
			if (mustRecreate) this.Visible = true;
		}

		// gets the text padding depending on whether we have a balloon tip or not
		private Thickness GetPadding()
		{
			if (!_isBalloon)
			{
				if (!this.RoundedCorners)
					return new Thickness(3);
				else
					return new Thickness(3);
			}
			// Balloon padding is 8 on every side plus 16 on the stem side; for example, with the
			// stem below, the bottom padding is 24.
			Thickness th = new Thickness(_balloonRadius);
			if (_stemBelow)
				th.Bottom += _stemSize;
			else
				th.Top += _stemSize;
			return th;
		}

		// creates a path describing the current bounds of this tip control
		private GraphicsPath CreateBalloonPath()
		{
			// get object dimensions and bounds
			Rectangle r = new Rectangle(Point.Empty, ClientSize);
			// Width and height are reduced by 1 so the outline's right and bottom edges fall on
			// the last pixel. The stem height is reserved outside the body. For a 100x60 client
			// with the stem below, the body is 99x43 and the stem apex reaches y=59.
			r.Width -= 1;
			r.Height -= 1;
			r.Height -= _stemSize;
			if (!_stemBelow)
			{
				r.Y += _stemSize;
			}
			int stem = _stemSize;
			// The corner arcs use a 16x16 box, giving radius 8 (_balloonRadius).
			Rectangle ar = new Rectangle(r.X, r.Y, stem, stem);
			Point[] pa = new Point[3];

			// draw top bit
			GraphicsPath p = new GraphicsPath();
			p.StartFigure();
			p.AddArc(ar, 180, 90);
			if (!_stemBelow)
			{
				if (_stemLeft)
				{
					pa[0] = new Point(r.X + _stemSize, r.Y);
					pa[1] = new Point(r.X + _stemSize, r.Y - _stemSize);
					pa[2] = new Point(r.X + _stemSize * 2, r.Y);
					p.AddLines(pa);
				}
				else
				{
					pa[0] = new Point(r.Right - _stemSize * 2, r.Y);
					pa[1] = new Point(r.Right - _stemSize, r.Y - _stemSize);
					pa[2] = new Point(r.Right - _stemSize, r.Y);
					p.AddLines(pa);
				}
			}
			// Arcs are added clockwise from the top-left corner, and the stem lines are inserted
			// between them, so the result is a single closed figure.
			ar.X = r.Right - stem;
			p.AddArc(ar, 270, 90);

			// draw right bit
			ar.Y = r.Bottom - stem;
			p.AddArc(ar, 0, 90);

			// draw bottom bit
			if (_stemBelow)
			{
				if (_stemLeft)
				{
					// The bottom edge runs right to left, so the stem points are listed in that
					// order.
					pa[0] = new Point(r.X + _stemSize * 2, r.Bottom);
					pa[1] = new Point(r.X + _stemSize, r.Bottom + _stemSize);
					pa[2] = new Point(r.X + _stemSize, r.Bottom);
					p.AddLines(pa);
				}
				else
				{
					pa[0] = new Point(r.Right - _stemSize, r.Bottom);
					pa[1] = new Point(r.Right - _stemSize, r.Bottom + _stemSize);
					pa[2] = new Point(r.Right - _stemSize * 2, r.Bottom);
					p.AddLines(pa);
				}
			}

			// draw left bit
			ar.X = r.X;
			p.AddArc(ar, 90, 90);
			p.CloseFigure();

			// return graphics path
			return p;
		}

		// creates a path describing the current bounds of this tip control
		private GraphicsPath CreateRoundedPath()
		{
			// get object dimensions and bounds
			Rectangle r = new Rectangle(Point.Empty, ClientSize);
			r.Width -= 1;
			r.Height -= 1;
			// A 6x6 arc box gives corner radius 3.
			int size = _cornerRadius * 2;
			Rectangle ar = new Rectangle(r.X, r.Y, size, size);
			GraphicsPath p = new GraphicsPath();

			// draw corner
			p.StartFigure();
			p.AddArc(ar, 180, 90);
			ar.X = r.Right - size;
			p.AddArc(ar, 270, 90);
			ar.Y = r.Bottom - size;
			p.AddArc(ar, 0, 90);
			ar.X = r.X;
			p.AddArc(ar, 90, 90);
			p.CloseFigure();
		
			// return graphics path
			return p;
		}

		// updates the location of the tooltip window (if it is visible)
		private void UpdateTipLocation()
		{
			// find tooltip location
			bool isAutoLocation = false;
			Point pt = _tipLocation;
			if (pt == C1SuperTooltip.POINT_AUTOLOCATION)
			{
				pt = Control.MousePosition;
				isAutoLocation = true;
			}

			// start with screen bounds
			Rectangle sb = Screen.FromPoint(pt).Bounds;

			// adjust location for balloon
			if (_isBalloon)
			{
				// get values from location & bounds
				bool stemBelow = pt.Y > this.Height;
				// When the stem is below, it sits on the left if the balloon fits to the right of
				// the point. For example, with screen right 1920 and Width 300, a point at x=1700
				// puts the stem on the right.
				bool stemLeft = stemBelow
					? pt.X < sb.Right - this.Width || this.Width >= sb.Width
					: pt.X < this.Width;

				// update stuff if necessary
				if (stemBelow != _stemBelow || stemLeft != _stemLeft)
				{
					// update stem
					_stemBelow = stemBelow;
					_stemLeft = stemLeft;
					// Padding and outline depend on the stem side, so both are rebuilt before
					// Width and Height are used below.
					UpdateTipStyle();
					UpdateTipContent();
				}

				// position balloon so that tip is at the right spot
				pt.Y -= stemBelow ? Height : 0;
				pt.X -= stemLeft? _stemSize: Width - _stemSize;

				// make sure balloon fits onscreen
				if (pt.X + Width > sb.Right) 
				{
					pt.X = sb.Right - this.Width; // this.Width hugs the screen
				}
				if (pt.X < sb.X) pt.X = sb.X;
			}
			// anchor corner of other tooltips
			else
			{
				// offset from current pos and make sure the tip still fits
				if (isAutoLocation)
				{
					// move down so we don't get a tool tip wandering under the mouse
					pt.Offset(0, 20);

					// if we moved beyond the bottom, show the tip above mouse position
					if (pt.Y + Height > sb.Bottom)
					{
						// Flips the tip above the mouse. For example, with the mouse at y=1060,
						// Height 60 and screen bottom 1080, the offset point 1080 overflows, so y
						// becomes 1080-20-60 = 1000.
						pt.Y = Math.Max(0, pt.Y - 20 - Height);
					}
				}
				
				// otherwise, adjust to fit screen
				else
				{
					if (pt.Y + Height > sb.Bottom)
					{
						pt.Y = Math.Max(0, sb.Bottom - Height);
					}
				}

				// adjust left to fit
				if (pt.X + Width > sb.Right)
				{
					pt.X = Math.Max(0, sb.Right - this.Width);
				}
			}

			// update location
			this.Location = pt;
		}

		// determine the host os
		private bool OsIsXpOrBetter()
		{
			// XP corresponds to NT 5.1 and Windows 2000 to NT 5.0.
			OperatingSystem os = System.Environment.OSVersion;
			return os.Platform == PlatformID.Win32NT && ((os.Version.Major > 5) || ((os.Version.Major == 5) && (os.Version.Minor >= 1)));
		}

		private bool OsIs2000OrBetter()
		{
			OperatingSystem os = System.Environment.OSVersion;
			return os.Platform == PlatformID.Win32NT && (os.Version.Major >= 5);
		}
		#endregion
	}
	#endregion
}
