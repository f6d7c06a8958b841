using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.SuperTooltip;
using System.Drawing;
using System.Security.Permissions;

namespace C1.Win.SuperTooltip
{
	/// <summary>
	/// Displays a block of rich text or an image.
	/// </summary>
	[DefaultProperty("Text")]
	[DefaultBindingProperty("Text")]
	[ToolboxItem(false)]
	public class C1SuperLabelBase : Control
	{
		private Framework.Html.HtmlElement _element;
		private BorderStyle _borderStyle;
		private Image _backgroundImage;
		private BackgroundImageLayout _backgroundImageLayout;
		private bool _useMnemonic = true;
		private ImageCollection _images;
		private bool _inOurOwnCursorSetter;
		private Cursor _lastCursor;
		private Timer _animationTimer;
		private int _frame;
		private Framework.Html.HtmlRenderer _renderer;

		//------------------------------------------
		/// <summary>
		/// Occurs after the user clicks a hyperlink in the label.
		/// </summary>
		[C1Description("SL.LinkClicked", "Occurs after the user clicks a hyperlink in the label.")]
		public event C1SuperLabelLinkClickedEventHandler LinkClicked;

		//------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		public C1SuperLabelBase()
		{
			_images = new ImageCollection(this);
			// Any change to the image list rebuilds the image dictionary and reloads the text.
			_images.ListChanged += _OnImagesListChanged;

			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			AutoSize = false;
			BackgroundImageLayout = C1.Win.SuperTooltip.BackgroundImageLayout.TileStretch;
			// The first element is created here, because a new style forces every aspect and then
			// ApplyStyle runs. Nothing before this call may lay out _element.
			_UpdateStyle(RefreshFlags.All);
			// The starting cursor is kept as the one to restore when the pointer leaves styled
			// HTML.
			_lastCursor = Cursor;
		}

		//------------------------------------------
		/// <summary>
		/// Gets or sets the type of border around the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("SL.BorderStyle", "Gets or sets the type of border around the control.")]
		[Browsable(true)]
		[DefaultValue(BorderStyle.None)]
		public BorderStyle BorderStyle
		{
			get
			{
				return _borderStyle;
			}
			set
			{
				if (_borderStyle == value)
				{
					return;
				}
				_borderStyle = value;
				// UpdateStyles re-reads CreateParams so the border bits take effect. The client
				// size changes with the border, so auto-size is recomputed.
				UpdateStyles();
				UpdateControlSize();
			}
		}

		//------------------------------------------
		/// <summary>
		/// Gets a collection of images that may be shown in the label.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("SL.Images", "Gets a collection of images that may be shown in the label.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ImageCollection Images
		{
			get { return _images; }
			set
			{
				_images = value;
			}
		}

		//------------------------------------------
		/// <summary>
		/// Gets or sets whether ampersands (&) are used to indicate 
		/// the next character is a hot key.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("SL.UseMnemonic", "Gets or sets whether ampersands (&) are used to indicate the next character is a hot key.")]
		[DefaultValue(true)]
		public bool UseMnemonic
		{
			get
			{
				return _useMnemonic;
			}
			set
			{
				if (_useMnemonic != value)
				{
					_useMnemonic = value;
					// The Mnemonic flag sets no style field. ApplyStyle rebuilds the element,
					// which picks up _useMnemonic.
					_UpdateStyle(RefreshFlags.Mnemonic);
				}
			}
		}

		//------------------------------------------
		/// <summary>
		/// Raises the LinkClicked event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnLinkClicked(C1SuperLabelLinkClickedEventArgs e)
		{
			if (LinkClicked != null)
			{
				LinkClicked(this, e);
			}
		}

		//------------------------------------------
		/// <summary>
		/// Measures the size of the contained text/images (if any).
		/// </summary>
		/// <returns>The client size that this label would require to
		/// properly display its contents. This size doesn't lock
		/// the text values -- that is, the returned size includes
		/// width and height information.</returns>
		public Size Measure()
		{
			using (Graphics g = CreateGraphics())
			{
				return Measure(g);
			}
		}

		//------------------------------------------
		/// <summary>
		/// Version of Measure which uses the supplied graphics object
		/// to render text (so that the size returned accounts for GDI+
		/// rendering quality) when considering which size the text
		/// requires.
		/// </summary>
		public Size Measure(Graphics graphics)
		{
			var e = _element;
			// Setting -1 on both axes means an unconstrained layout. The shared element keeps
			// these values after measuring.
			e.Width = e.Height = -1;
			e.Layout(graphics);
			return e.Size;
		}

		//------------------------------------------
		/// <summary>
		/// Measures the size of the contained text/images (if any),
		/// limited to the indicated constraints. The width can be
		/// specified to allow you to find the requred height (or
		/// vice versa).
		/// </summary>
		/// <returns>The client size that this label would require to
		/// properly display its contents.</returns>
		public Size Measure(int width)
		{
			using (Graphics g = CreateGraphics())
			{
				return Measure(g, width);
			}
		}

		//------------------------------------------
		/// <summary>
		/// Version of Measure which uses the supplied graphics object
		/// to render text (so that the size returned accounts for GDI+
		/// rendering quality) when considering which size the text
		/// requires.
		/// </summary>
		public Size Measure(Graphics graphics, int width)
		{
			var e = _element;
			// The width is fixed and the height left free, so the result gives the height needed
			// at that width.
			e.Width = width;
			e.Height = -1;
			e.Layout(graphics);
			return e.Size;
		}

		//------------------------------------------
		/// <summary>
		/// Renders the contents of the label (without any border or background color
		/// or image) to a graphics context. This version of DrawToGraphics assumes
		/// that there are no panels (or other entities) that divide the contents
		/// over multiple pages.
		/// </summary>
		/// <param name="g">Graphics context to render into.</param>
		/// <param name="bounds">Bounds to render into. If the size exceeds the
		/// required size, the text will be anchored with respect to RightToLeft
		/// (top-left or top-right).</param>
		public void DrawToGraphics(Graphics g, Rectangle bounds)
		{
			// There seems to be a problem with Win7 GDI+ (v1.1?) when asked to check
			// rendering quality to the screen, so check DPI here. Sure would be nice
			// to not do it twice, but that could get ugly.
			float screenDpiX = 0;
			using (var screen = CreateGraphics())
			{
				screenDpiX = screen.DpiX;
			}

			// Graphics at screen DPI are rendered directly by the element. Any other DPI, such as
			// a printer, goes through the paged renderer starting at offset 0, and that call's
			// return value is dropped.
			if (g.DpiX == screenDpiX)
			{
				// temporarily set a clipping region, and render...
				var clip = g.Clip;
				// The caller's clip is saved and restored, so the clip is changed only during
				// rendering.
				g.IntersectClip(bounds);

				var e = _element;
				e.Width = bounds.Width;
				e.Height = bounds.Height;
				e.Render(g, bounds);
				// Restores unconstrained sizing so later layouts are not bound to these bounds.
				e.Width = e.Height = -1;

				g.Clip = clip;
			}
			else
			{
				DrawToGraphics(g, bounds, 0);
			}
		}

		//------------------------------------------
		/// <summary>
		/// Renders the contents of the label (without any border or background color
		/// or image) to a graphics context, starting at the supplied line offset.
		/// </summary>
		/// <param name="g">Graphics context to render into.</param>
		/// <param name="bounds">Location to render into.</param>
		/// <param name="offset">Which row of the text to begin rendering at.</param>
		/// <returns>Param offset + n, where n is the number of lines that could
		/// not be drawn because they didn't fit into the provided space. If all
		/// lines are rendered, the rasult is int.MaxValue.</returns>
		public int DrawToGraphics(Graphics g, RectangleF bounds, int offset)
		{
			var brush = _element.Style != null && _element.Style != null ? _element.Style.ForeBrush : Brushes.Black;

			// The width is truncated to whole pixels, so 100.7 lays out at 100.
			_htmlGraphicsRenderer.LayoutInPixels(this.Text, Font, brush, (int)bounds.Width);

			int htmlRenderedHeight;
			var image = _htmlGraphicsRenderer.GetImage(bounds, offset, out htmlRenderedHeight);
			g.DrawImage(image, bounds);

			// Returns GetImage's rendered height while that is below the renderer's full Height,
			// so the caller can pass it back as the next offset. Once everything fits it returns
			// int.MaxValue.
			return htmlRenderedHeight < _htmlGraphicsRenderer.Height ? htmlRenderedHeight : int.MaxValue;
		}

		private Framework.Html.HtmlRenderer _htmlGraphicsRenderer
		{
			get
			{
				// Created lazily, and RTL is read only at creation. ApplyStyle clears _renderer,
				// so any style change, including RightToLeft, yields a fresh one.
				if (_renderer == null)
				{
					_renderer = new Framework.Html.HtmlRenderer();
					_renderer.Rtl = RightToLeft == RightToLeft.Yes;
				}
				return _renderer;
			}
		}

		/// <summary>
		/// Gets the base HTML element that is constructed and rendered deep
		/// within this control.
		/// </summary>
		/// <remarks>
		/// If you are interested in using this control in an advanced layout,
		/// you can use this feature to access underlying classes to programmatically
		/// modify the label's behavior (theme, etc.).
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetInnerElement()
		{
			return _element;
		}

		//------------------------------------------
		/// <summary>
		/// Watch for changes to RightToLeft...
		/// </summary>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// The style is updated before the base raises RightToLeftChanged, so handlers see the
			// rebuilt element.
			_UpdateStyle(RefreshFlags.RightToLeft);
			base.OnRightToLeftChanged(e);
		}

		//------------------------------------------
		/// <summary>
		/// Gets or sets a value indicating whether the control is automatically
		/// resized to display its entire contents.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("SL.AutoSize", "Gets or sets a value indicating whether the control is automatically resized to display its entire contents.")]
		[DefaultValue(false)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				if (base.AutoSize != value)
				{
					base.AutoSize = value;
					UpdateControlSize();
				}
			}
		}

		//------------------------------------------
		/// <summary>
		/// Gets or sets the background image layout as defined in the
		/// BackgroundImageLayout enumeration.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("SL.BackgroundImageLayout", "Gets or sets the background image layout as defined in the BackgroundImageLayout enumeration.")]
		[DefaultValue(C1.Win.SuperTooltip.BackgroundImageLayout.TileStretch)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new BackgroundImageLayout BackgroundImageLayout
		{
			get
			{
				return _backgroundImageLayout;
			}
			set
			{
				if (value != _backgroundImageLayout)
				{
					_backgroundImageLayout = value;
					_UpdateStyle(RefreshFlags.BackImageLayout);
					OnBackgroundImageLayoutChanged(EventArgs.Empty);
				}
			}
		}

		//------------------------------------------
		/// <summary>
		/// Gets or sets the background image displayed in the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("SL.BackgroundImage", "Gets or sets the background image displayed in the control.")]
		[DefaultValue((string)null)]
		[Browsable(true)]
		public new Image BackgroundImage
		{
			get
			{
				return _backgroundImage;
			}
			set
			{
				if (_backgroundImage != value)
				{
					_backgroundImage = value;
					_UpdateStyle(RefreshFlags.BackImage | RefreshFlags.BackImageLayout);
					OnBackgroundImageChanged(EventArgs.Empty);
				}
			}
		}

		//------------------------------------------
		/// <summary>
		/// Paints the control.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			var rect = ClientRectangle;
			// A 100x40 client area with padding 5 on all sides gives a render rect of (5, 5, 90,
			// 30).
			rect.X += Padding.Left;
			rect.Y += Padding.Top;
			rect.Width -= (Padding.Left + Padding.Right);
			rect.Height -= (Padding.Top + Padding.Bottom);

			var e0 = _element;
			// Only the width is constrained, so the height comes from layout.
			e0.Width = rect.Width;
			e0.Render(e.Graphics, rect);
			base.OnPaint(e);
		}

		//------------------------------------------
		/// <summary>
		/// Processes a mnemonic character.
		/// </summary>
		/// <param name="charCode">The character to process. </param>
		/// <returns>true if the character was processed as a mnemonic by the control; otherwise, false.</returns>
		[UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
		protected override bool ProcessMnemonic(char charCode)
		{
			// Acts only when UseMnemonic is on and this label and every ancestor are enabled and
			// visible. The label cannot take focus itself, so the next control in tab order is
			// selected, without wrapping and ignoring TabStop.
			if (_useMnemonic && _CanSelect(this) && IsMnemonic(charCode, Text))
			{
				var parent = Parent;
				if (parent != null)
				{
					// try to select a valid control after the label in the tab index
					if (parent.SelectNextControl(this, true, false, true, false)
						&& !parent.ContainsFocus)
					{
						parent.Focus();
					}
					// Reports the mnemonic as handled whenever a parent exists, even if no control
					// was selected.
					return true;
				}
			}
			return false;
		}

		//------------------------------------------
		/// <summary>
		/// Loads text into our underlying HTML element and updates interface.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			UpdateText();
			base.OnTextChanged(e); // just in case
		}

		//------------------------------------------
		/// <summary>
		/// Updates the control style.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			_UpdateStyle(RefreshFlags.BackColor);
			base.OnBackColorChanged(e);
		}

		//------------------------------------------
		/// <summary>
		/// Updates the control style.
		/// </summary>
		protected override void OnForeColorChanged(EventArgs e)
		{
			_UpdateStyle(RefreshFlags.ForeColor);
			base.OnForeColorChanged(e);
		}

		//------------------------------------------
		/// <summary>
		/// Updates the control style.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			_UpdateStyle(RefreshFlags.Font);
			base.OnFontChanged(e);
		}

		//------------------------------------------
		/// <summary>
		/// Adapts the available HTML area to our client size.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			UpdateControlSize();
			base.OnSizeChanged(e);

			// Rebuilds the element so its layout width follows the new Width. The rebuild
			// reapplies the text and may resize the control again.
			ApplyStyle(GetOrCreateStyle());

		}

		//------------------------------------------
		/// <summary>
		/// Adapts the available HTML area to our client size.
		/// </summary>
		protected override void OnPaddingChanged(EventArgs e)
		{
			UpdateControlSize();
			base.OnPaddingChanged(e);
		}

		//------------------------------------------
		/// <summary>
		/// Processes hits on hyperlinks.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (Enabled)
			{
				// Shifted by the padding so the point is in the same coordinates OnPaint renders
				// the element into.
				var pt = new Point(e.X - Padding.Left, e.Y - Padding.Top);
				var htmlElement = _element.HitTest(pt);
				if (htmlElement != null && htmlElement.Parent != null)
				{
					var siblings = htmlElement.Parent.Children;
					// Walks backwards through the siblings of the hit element, under the same
					// parent only, to the nearest hyperlink marker. An end marker found first
					// means the point lies outside any link.
					for (int i = siblings.IndexOf(htmlElement); i >= 0; i--)
					{
						var start = siblings[i] as Framework.Html.HyperlinkElement;
						if (start != null)
						{
							if (start.Start == false)
							{ // hit an end not on the way, cursor is not within the start/end pair
								break;
							}
							var ee = new C1SuperLabelLinkClickedEventArgs(e.Button, start.HRef, start.Target);
							OnLinkClicked(ee);
							break;
						}
					}
				}
			}
		}

		//------------------------------------------
		/// <summary>
		/// Updates the mouse cursor based on HTML.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (Enabled)
			{
				var cursor = (Cursor)null;
				var pt = new Point(e.X - Padding.Left, e.Y - Padding.Top);
				// Uses the cursor of the innermost element that defines one, searching up through
				// its parents. If none defines one, the stored user cursor is restored.
				for (var h = _element.HitTest(pt); h != null; h = h.Parent)
				{
					var hCursor = h.RenderStyle.Cursor;
					if (hCursor != null)
					{
						cursor = hCursor;
						break;
					}
				}

				// The flag tells OnCursorChanged that this cursor came from the HTML, so it is not
				// stored as the cursor to restore later.
				_inOurOwnCursorSetter = true;
				if (cursor != null)
				{
					Cursor = cursor;
				}
				else if(Cursor != _lastCursor)
				{
					Cursor = _lastCursor;
				}
				_inOurOwnCursorSetter = false;
			}
		}

		//------------------------------------------
		/// <summary>
		/// Cache last cursor which is not a cursor we just set.
		/// </summary>
		protected override void OnCursorChanged(EventArgs e)
		{
			base.OnCursorChanged(e);
			// Only cursor changes made outside OnMouseMove are remembered.
			if (!_inOurOwnCursorSetter)
			{
				_lastCursor = Cursor;
			}
		}

		//------------------------------------------
		/// <summary>
		/// Sets create param styles to include the user's selected border style.
		/// </summary>
		protected override System.Windows.Forms.CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand)]
			get
			{
				var result = base.CreateParams;
				result.Style |= 0x06000000; // some style bit required to avoid paint weirdness
				// The border is drawn by the window through style bits rather than painted, so the
				// BorderStyle setter must refresh the window styles.
				switch (_borderStyle)
				{
					case BorderStyle.FixedSingle:
						result.Style |= 0x00800000;
						break;
					case BorderStyle.Fixed3D:
						result.ExStyle |= 0x00000200;
						break;
				}
				return result;
			}
		}

		//------------------------------------------
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be
		/// disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The timer is disposed whether or not disposing is true.
			if (_animationTimer != null)
			{
				_animationTimer.Dispose();
				_animationTimer = null;
			}

			base.Dispose(disposing);
		}

		//------------------------------------------
		/// <summary>
		/// Updates the requested aspects of the element style and applies it.
		/// </summary>
		private void _UpdateStyle(RefreshFlags aspects)
		{
			bool newStyle;
			var style = GetOrCreateStyle(out newStyle);
			// A freshly created style has none of its aspects set, so all of them are applied
			// regardless of the request.
			if (newStyle)
			{
				aspects = RefreshFlags.All;
			}

			if ((aspects & RefreshFlags.BackColor) != 0)
			{
				style.BackBrush = new SolidBrush(BackColor);
			}
			if ((aspects & RefreshFlags.ForeColor) != 0)
			{
				style.ForeBrush = new SolidBrush(ForeColor);
			}
			if ((aspects & RefreshFlags.Font) != 0)
			{
				style.Font = Font;
			}
			if ((aspects & RefreshFlags.Padding) != 0)
			{
				// Reached only through All. The element's inner padding is a fixed 3, independent
				// of the control's Padding, which OnPaint subtracts separately.
				style.Padding = new Framework.Thickness(3);
			}

			if (BackgroundImage != null)
			{
				// Background image and layout are written only while an image is set. Clearing the
				// image clears only the image.
				if ((aspects & RefreshFlags.BackImage) != 0)
				{
					style.BackImage = BackgroundImage;
				}
				if ((aspects & RefreshFlags.BackImageLayout) != 0)
				{
					switch (BackgroundImageLayout)
					{
						case C1.Win.SuperTooltip.BackgroundImageLayout.None:
							style.BackImageAlignment = Framework.ImageAlignment.LeftTop;
							style.BackImageScaling = Framework.ImageScaling.Clip;
							break;
						case C1.Win.SuperTooltip.BackgroundImageLayout.Tile:
							style.BackImageAlignment = Framework.ImageAlignment.LeftTop;
							style.BackImageScaling = Framework.ImageScaling.Tile;
							break;
						case C1.Win.SuperTooltip.BackgroundImageLayout.Center:
							style.BackImageAlignment = Framework.ImageAlignment.CenterCenter;
							style.BackImageScaling = Framework.ImageScaling.Clip;
							break;
						case C1.Win.SuperTooltip.BackgroundImageLayout.Stretch:
							style.BackImageAlignment = Framework.ImageAlignment.LeftTop;
							style.BackImageScaling = Framework.ImageScaling.Stretch;
							break;
						case C1.Win.SuperTooltip.BackgroundImageLayout.Zoom:
							style.BackImageAlignment = Framework.ImageAlignment.CenterCenter;
							style.BackImageScaling = Framework.ImageScaling.Scale;
							break;
						case C1.Win.SuperTooltip.BackgroundImageLayout.TileStretch:
							style.BackImageAlignment = Framework.ImageAlignment.LeftTop;
							style.BackImageScaling = Framework.ImageScaling.TileStretch;
							break;
					}
				}
			}
			else if ((aspects & RefreshFlags.BackImage) != 0)
			{
				style.BackImage = null;
			}

			if ((aspects & RefreshFlags.RightToLeft) != 0)
			{
				style.RightToLeft = RightToLeft == RightToLeft.Yes;
			}

			ApplyStyle(style);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected Framework.Style GetOrCreateStyle()
		{
			Framework.Style style;
			if (_element == null || _element.Style == null)
			{
				style = new C1.Framework.Style();
			}
			else
			{
				style = _element.Style;
				style.EnforceRtl = false;
			}
			return style;
		}

		private Framework.Style GetOrCreateStyle(out bool newStyle)
		{
			Framework.Style style;
			if (_element == null || _element.Style == null)
			{
				style = new C1.Framework.Style();
				newStyle = true;
			}
			else
			{
				style = _element.Style;
				style.EnforceRtl = false;
				newStyle = false;
			}
			return style;
		}

		protected void ApplyStyle(Framework.Style style)
		{
			// A width of 200 with margins of 3 on each side gives 194. A zero width passes -1.
			var width = Width > 0 ? Width - Margin.Horizontal : -1; // width -1 will avoid html area layout
			// Each call replaces the element, so any Width or Height left by Measure and the
			// animation state are discarded. The text is reloaded below.
			_element = new Framework.Html.HtmlElement(style, null, style.RightToLeft, width);
			_element.ShowHotKeys = _useMnemonic;

			// reset advanced renderer, the next use of it will force it to be recreated
			_renderer = null;

			// re-apply the text
			UpdateText();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateText()
		{
			if (_images != null)
			{
				_element.ImageDictionary = _images.GetImageByKeysHastTable();
			}

			// An empty Text is replaced by a non-breaking space, so the element never receives
			// empty HTML.
			_element.Html = Text.Length > 0 ? Text : "&nbsp;";

			if (_element.HasAnimatedImages)
			{
				// The timer is created and started only once. It runs at 80 ms per tick, about
				// 12.5 frames a second, while animated images exist, and is removed when none
				// remain.
				if (_animationTimer == null)
				{
					_animationTimer = new Timer();
					_animationTimer.Interval = 80;
					_animationTimer.Tick += _animationTimer_Tick;
					_animationTimer.Start();
				}
			}
			else
			{
				if (_animationTimer != null)
				{
					_animationTimer.Dispose();
					_animationTimer.Stop();
					_animationTimer = null;
				}
			}

			UpdateControlSize();
			Invalidate();
		}

		//------------------------------------------
		/// <summary>
		/// Advances the frame of any animated images.
		/// </summary>
		void _animationTimer_Tick(object sender, EventArgs e)
		{
			// The frame counter only grows and is never reset when the text changes.
			_element.AnimateImages(_frame++);
			Invalidate();
		}

		//------------------------------------------
		/// <summary>
		/// Determines if a control is capable of receiving focus.
		/// </summary>
		private bool _CanSelect(Control ctl)
		{
			// Checks this control and then each parent up to the top.
			if (ctl.Enabled == false || ctl.Visible == false)
			{
				return false;
			}

			var parent = ctl.Parent;
			return parent == null ? true : _CanSelect(parent);
		}

		//------------------------------------------
		/// <summary>
		/// Updates the element size (when autosize is true).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateControlSize()
		{
			if (AutoSize)
			{
				using (var g = CreateGraphics())
				{
					var e = _element;
					e.Width = e.Height = -1;

					e.Layout(g);
					// safeX and safeY add the padding to the non-client border size. For example,
					// Width 104 with ClientSize.Width 100 and padding 3+3 gives safeX 10, so
					// content 80 wide needs a control width of 90.
					var safeX = Padding.Horizontal + Width - ClientSize.Width;
					var safeY = Padding.Vertical + Height - ClientSize.Height;
					var newSize = e.Size;
					newSize.Width += safeX;
					newSize.Height += safeY;
					// Docked sides keep the size the layout engine gives them. Fill keeps the
					// whole current size.
					switch (Dock)
					{
						case DockStyle.Top:
						case DockStyle.Bottom:
							newSize.Width = Width;
							break;
						case DockStyle.Left:
						case DockStyle.Right:
							newSize.Height = Height;
							break;
						case DockStyle.Fill:
							newSize = Size;
							break;
						default:
							var maxWidth = MaximumSize.Width;
							// When content is wider than MaximumSize.Width, it is laid out again
							// at the maximum content width, so it wraps and grows in height
							// instead.
							if (maxWidth > 0 && newSize.Width > maxWidth)
							{
								e.Height = -1; // definitely don't render text
								e.Width = (maxWidth - safeX);
								e.Layout(g); // cause wrap...
								newSize = e.Size;
								newSize.Width += safeX;
								newSize.Height += safeY;
							}
							break;
					}
					// The control is resized only when width differs by more than 2 px or height
					// by more than 1 px. Setting Size re-enters OnSizeChanged, which lays out
					// again, and this stops once the sizes agree within that margin.
					if (Math.Abs(Width - newSize.Width) > 2 || Math.Abs(Height - newSize.Height) > 1)
					{
						Size = newSize;
					}
				}
			}
		}

		//------------------------------------------
		/// <summary>
		/// Watches for changes in images and updates html element's settings.
		/// </summary>
		private void _OnImagesListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			UpdateText();
		}

		//------------------------------------------
		/// <summary>
		/// Flags for what control style settings need to be updated.
		/// </summary>
		[Flags()]
		private enum RefreshFlags
		{
			/// <summary>
			/// Nothing happened.
			/// </summary>
			None2 = 0,

			/// <summary>
			/// Update the element's back brush.
			/// </summary>
			BackColor = 1,

			/// <summary>
			/// Update the element's fore brush.
			/// </summary>
			ForeColor = 2,

			/// <summary>
			/// Use the font from the base control.
			/// </summary>
			Font = 4,

			/// <summary>
			/// Set up the style's background image.
			/// </summary>
			BackImage = 8,

			/// <summary>
			/// Set up the style's bgimage display semantics.
			/// </summary>
			BackImageLayout = 16,

			/// <summary>
			/// Handle right-to-left text layout.
			/// </summary>
			RightToLeft = 32,

			/// <summary>
			/// Handle support of UseMnemonic.
			/// </summary>
			Mnemonic = 64,

			/// <summary>
			/// Refresh the padding.
			/// </summary>
			Padding = 128,

			/// <summary>
			/// Update everything.
			/// </summary>
			All = -1
		}
	}
}
