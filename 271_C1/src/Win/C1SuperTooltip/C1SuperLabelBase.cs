using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using C1.Win.Localization;

#pragma warning disable 1591

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// Represents the event handler that handles the LinkClicked event of C1SuperLabelBase class.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">Parameters of the event handler.</param>
	public delegate void C1SuperLabelLinkClickedEventHandler(object sender, C1SuperLabelLinkClickedEventArgs e);

	/// <summary>
	/// Defines a label control that supports small subset of HTML.
	/// </summary>
	/// <remarks>
	/// The label supports the following HTML tags:
	/// <list type="table">
	/// <item><term>&lt;a&gt;</term></item>
	/// <item><term>&lt;b&gt;, &lt;strong&gt;</term></item>
	/// <item><term>&lt;i&gt;, &lt;em&gt;</term></item>
	/// <item><term>&lt;br&gt;</term></item>
	/// <item><term>&lt;p&gt;</term></item>
	/// <item><term>&lt;ol&gt;, &lt;ul&gt;, &lt;li&gt;, &lt;dl&gt;, &lt;dt&gt;, &lt;dd&gt;</term></item>
	/// <item><term>&lt;blockquote&gt;</term></item>
	/// <item><term>&lt;img&gt;</term></item>
	/// <item><term>&lt;font&gt;</term></item>
	/// <item><term>&lt;pre&gt;</term></item>
	/// </list>
	/// </remarks>
	[DefaultProperty("Text")]
	[DefaultBindingProperty("Text")]
	[ToolboxItem(false)]
	public class C1SuperLabelBase : Control
	{
		private C1.Framework.Html.HtmlElement _htmlElement;
		private BorderStyle _borderStyle;
		private Image _bkImage;
		private BackgroundImageLayout _bkImageLayout;
		private C1.Win.C1SuperTooltip.ImageCollection _images;
		private bool _updatingCursor;
		private Cursor _userCursor;
		private Timer _animationTimer;
		private int _animationFrameIndex;

		/// <summary>
		/// Occurs after the user clicks a hyperlink in the label.
		/// </summary>
		[C1Description(typeof(Strings), "SL.LinkClicked", "Occurs after the user clicks a hyperlink in the label.")]
		public event C1SuperLabelLinkClickedEventHandler LinkClicked;

		private C1.Framework.Html.HtmlRenderer _htmlRenderer;
		private bool _useMnemonic = true;

		/// <summary>
		/// Initializes a new instance of the C1SuperLabelBase class.
		/// </summary>
		public C1SuperLabelBase()
			: base()
		{
			// initialize collections
			_images = new C1.Win.C1SuperTooltip.ImageCollection(this);
			_images.ListChanged += new System.ComponentModel.ListChangedEventHandler(_images_ListChanged);

			// set default styles
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			AutoSize = false;
			BackgroundImageLayout = C1.Win.C1SuperTooltip.BackgroundImageLayout.TileStretch;

			// apply default style
			UpdateLabelStyle(StyledProp.All);

			// save cursor
			_userCursor = this.Cursor;
		}

		/// <summary>
		/// Gets or sets the type of border around the control.
		/// </summary>
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "SL.BorderStyle", "Gets or sets the type of border around the control.")]
		[Browsable(true)]
		[DefaultValue(BorderStyle.None)]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				if (_borderStyle == value)
					return;
				_borderStyle = value;
				UpdateStyles();
				UpdateControlSize();
			}
		}

		/// <summary>
		/// Gets a collection of images that may be shown in the label.
		/// </summary>
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "SL.Images", "Gets a collection of images that may be shown in the label.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1SuperTooltip.ImageCollection Images
		{
			get { return _images; }
			set { _images = value; }
		}

		/// <summary>
		/// Gets or sets whether ampersands (&amp;) are used to indicate the next character is a hot key.
		/// </summary>
		/// <remarks>
		/// <para>In &lt;a&gt; tags directly under the control, hot keys get automatically highlighted on the Alt key.</para>
		/// <para>Note that the C1SuperLabelBase supports mnemonics, so pressing the control's mnemonic (typically the first
		/// character in the Text) moves the focus to the next control in the parent.</para>
		/// </remarks>
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "SL.UseMnemonic", "Gets or sets whether ampersands (&) are used to indicate the next character is a hot key.")]
		public bool UseMnemonic
		{
			get { return _useMnemonic; }
			set
			{
				if (_useMnemonic != value)
				{
					_useMnemonic = value;
					UpdateLabelStyle(StyledProp.UseMnemonic);
				}
			}
		}

		/// <summary>
		/// Raises the LinkClicked event.
		/// </summary>
		/// <param name="e">A LinkClicked event containing event data.</param>
		protected virtual void OnLinkClicked(C1SuperLabelLinkClickedEventArgs e)
		{
			if (LinkClicked != null)
			{
				LinkClicked.Invoke(this, e);
			}
		}

		/// <summary>
		/// Determines the size of the label that is required to display
		/// the label's text.
		/// </summary>
		/// <returns>The size of the label.</returns>
		public Size Measure()
		{
			using (Graphics gr = this.CreateGraphics())
			{
				C1.Framework.Html.HtmlElement root = _htmlElement;
				// A width and height of -1 let the content take its natural size; the layout width
				// is left at -1 afterwards, so OnPaint sets it again before rendering.
				root.Width = root.Height = -1;
				root.Layout(gr);
				return root.Size;
			}
		}

		/// <summary>
		/// Determines the size of the label that is required to display
		/// the label's text with the specified width.
		/// </summary>
		/// <param name="width">The width in pixels to wrap the text to.</param>
		/// <returns>The size of the label.</returns>
		public Size Measure(int width)
		{
			using (Graphics gr = this.CreateGraphics())
			{
				C1.Framework.Html.HtmlElement root = _htmlElement;
				// The width is fixed so text wraps at it, while a height of -1 lets the height
				// grow to fit the wrapped content.
				root.Width = width;
				root.Height = -1;
				root.Layout(gr);
				return root.Size;
			}
		}

		/// <summary>   
		/// Draws the label's current text on the specified bitmap.
		/// </summary>           
		/// <param name="g">A System.Drawing.Graphics object.</param>
		/// <param name="bounds">A System.Drawing.Rectangle object.</param>
		public void DrawToGraphics(Graphics g, Rectangle bounds)
		{
			float dpiX = 0;
			using (Graphics tmpGraphics = this.CreateGraphics())
			{
				dpiX = tmpGraphics.DpiX;
			}
			// Rendering the element straight onto g works only when g has the same horizontal DPI
			// as the screen; otherwise the output goes through the separate HtmlRenderer image
			// path.
			if (g.DpiX == dpiX)
			{
				Region prevClip = g.Clip;
				g.IntersectClip(bounds);
				C1.Framework.Html.HtmlElement root = _htmlElement;
				root.Width = bounds.Width;
				root.Height = bounds.Height;
				root.Render(g, bounds);
				// Width and Height are reset to -1 so that later layouts, such as Measure, are not
				// held to these bounds.
				root.Width = root.Height = -1;
				// The caller's clip region is restored because IntersectClip above narrowed it.
				g.Clip = prevClip;
			}
			else
				DrawToGraphics(g, new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height), 0);
		}

		/// <summary>
		/// Draw the text on specified graphics.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="bounds">The bounds.</param>
		/// <param name="offset">The offset of text.</param>
		public int DrawToGraphics(Graphics g, RectangleF bounds, int offset)
		{
			// HtmlRenderer lays out Text and Font again on every call, separately from the element
			// painted on screen; without a style on the element the foreground brush falls back to
			// black.
			Brush brush = (_htmlElement.Style != null && _htmlElement.Style != null) ? _htmlElement.Style.ForeBrush : System.Drawing.Brushes.Black ;
			HtmlRenderer.Layout(this.Text, this.Font, brush, bounds.Width);

			int nextOffset = 0;
			// The offset selects which vertical slice of the laid-out text is turned into an
			// image, and nextOffset reports where the following slice starts.
			Image bmp = HtmlRenderer.GetImage(bounds, offset, out nextOffset);
			g.DrawImage(bmp, bounds);

			// Int32.MaxValue tells the caller that the whole text has been drawn; any other value
			// is the offset at which to continue, for example on the next page.
			if (nextOffset >= HtmlRenderer.Height)
				return Int32.MaxValue;
			return nextOffset;
		}

		private C1.Framework.Html.HtmlRenderer HtmlRenderer
		{
			get
			{
				if (_htmlRenderer == null)
				{
					_htmlRenderer = new  C1.Framework.Html.HtmlRenderer();
					// The RTL flag is read only when the renderer is created; ApplyStyle sets the
					// field back to null so the next use rebuilds it with the current setting.
					_htmlRenderer.Rtl = this.RightToLeft == RightToLeft.Yes;
				}
				return _htmlRenderer;

			}
		}

		/// <summary>
		/// Gets the root C1.Framework.Html.HtmlElement object underlying this C1SuperLabelBase control.
		/// </summary>
		/// <returns>A reference to the HTML-formatted element that is being displayed in this control.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetInnerElement()
		{
			return _htmlElement;
		}

		// invalidate the label if RightToLeft gets changed
		/// <summary>
		/// Represents the OnRightToLeftChanged event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			UpdateLabelStyle(StyledProp.RightToLeft);
			base.OnRightToLeftChanged(e);
		}

		//--------------------------------------------------------------
		#region ** Control overrides
		/// <summary>
		/// Gets or sets a value indicating whether the control is automatically resized to
		/// display its entire contents.
		/// </summary>
		[C1Category(typeof(Strings), "Layout")]
		[C1Description(typeof(Strings), "SL.AutoSize", "Gets or sets a value indicating whether the control is automatically resized to display its entire contents.")]
		[DefaultValue(false)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set
			{
				if (base.AutoSize != value)
				{
					base.AutoSize = value;
					UpdateControlSize();
				}
			}
		}

		/// <summary>
		/// Gets or sets the background image layout as defined in the BackgroundImageLayout
		/// enumeration.
		/// </summary>
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "SL.BackgroundImageLayout", "Gets or sets the background image layout as defined in the BackgroundImageLayout enumeration.")]
		[DefaultValue(C1.Win.C1SuperTooltip.BackgroundImageLayout.TileStretch)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new BackgroundImageLayout BackgroundImageLayout
		{
			get { return _bkImageLayout; }
			set
			{
				if (value != _bkImageLayout)
				{
					_bkImageLayout = value;
					UpdateLabelStyle(StyledProp.BackgroundImageLayout);
					this.OnBackgroundImageLayoutChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the background image displayed in the control.
		/// </summary>
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "SL.BackgroundImage", "Gets or sets the background image displayed in the control.")]
		[DefaultValue(null)]
		[Browsable(true)]
		public new Image BackgroundImage
		{
			get { return _bkImage; }
			set
			{
				if (_bkImage != value)
				{
					_bkImage = value;
					UpdateLabelStyle(StyledProp.BackgroundImage | StyledProp.BackgroundImageLayout);
					this.OnBackgroundImageChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Represents the OnPaint event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rc = ClientRectangle;
			rc.X += Padding.Left; rc.Y += Padding.Top;
			rc.Width -= Padding.Left + Padding.Right;
			rc.Height -= Padding.Top + Padding.Bottom;
			_htmlElement.Width = rc.Width;
			_htmlElement.Render(e.Graphics, rc);
			base.OnPaint(e);
		}

		// process mnemonic to set focus to next control in the parent
		/// <summary>
		/// Represents the ProcessMnemonic event handler.
		/// </summary>
		/// <param name="charCode">Parameters of the event handler.</param>
		/// <returns>A Boolean.</returns>
		[System.Security.Permissions.UIPermission(System.Security.Permissions.SecurityAction.LinkDemand, Window = System.Security.Permissions.UIPermissionWindow.AllWindows)]
		protected override bool ProcessMnemonic(char charCode)
		{
			if (CanProcessMnemonic(this) && Control.IsMnemonic(charCode, Text))
			{
				Control parent = this.Parent;
				if (parent != null)
				{
					// The focus moves to the next tab-stop control after the label, wrapping
					// around, because the label itself cannot be selected.
					if (parent.SelectNextControl(this, true, false, true, false) && !parent.ContainsFocus)
					{
						parent.Focus();
					}
					// The key counts as handled whenever there is a parent, even if no next
					// control could be selected.
					return true;
				}
			}
			return false;
		}

		// update styles etc when properties change
		/// <summary>
		/// Represents the OnTextChanged event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnTextChanged(EventArgs e)
		{
			UpdateText();
			base.OnTextChanged(e);
		}
		/// <summary>
		/// Represents the OnBackColorChanged event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			UpdateLabelStyle(StyledProp.BackColor);
			base.OnBackColorChanged(e);
		}
		/// <summary>
		/// Represents the OnForeColorChanged event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			UpdateLabelStyle(StyledProp.ForeColor);
			base.OnForeColorChanged(e);
		}
		/// <summary>
		/// Represents the OnFontChanged event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			UpdateLabelStyle(StyledProp.Font);
			base.OnFontChanged(e);
		}
		/// <summary>
		/// Represents the OnSizeChanged event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			UpdateControlSize();
			base.OnSizeChanged(e);
		}
		/// <summary>
		/// Represents the OnPaddingChanged event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnPaddingChanged(EventArgs e)
		{
			UpdateControlSize();
			base.OnPaddingChanged(e);
		}

		// handle hyperlinks in the content
		/// <summary>
		/// Represents the OnMouseDown event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (Enabled)
			{
				// hit-test the content
				Point pt = new Point(e.X - Padding.Left, e.Y - Padding.Top);
				C1.Framework.Element ele = _htmlElement.HitTest(pt);

				// select the right element (test for Parent in case the hit was somewhere
				// outside the control's content, e.g. in empty padded area)
				if (ele != null && ele.Parent != null)
				{
					// find A tag in the parents
					C1.Framework.ElementList siblings = ele.Parent.Children;
					// The search walks back through the earlier siblings to find the nearest
					// hyperlink marker; a closing marker means the clicked element is outside any
					// link.
					for (int i = siblings.IndexOf(ele); i >= 0; i--)
					{
						C1.Framework.Html.HyperlinkElement hr = siblings[i] as C1.Framework.Html.HyperlinkElement;
						if (hr != null)
						{
							if (!hr.Start) break; // need element or close tag to match this

							// fire event
							C1SuperLabelLinkClickedEventArgs args = new C1SuperLabelLinkClickedEventArgs(e.Button, hr.HRef, hr.Target);
							OnLinkClicked(args);
							break;
						}
					}
				}
			}
		}

		// handle cursor (hovered element's cursor, or user cursor if none)
		/// <summary>
		/// Represents the OnMouseMove event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (Enabled)
			{
				// hit-test the content
				Cursor tag = null;
				Point pt = new Point(e.X - Padding.Left, e.Y - Padding.Top);
				// The cursor comes from the innermost element, or its nearest ancestor, whose
				// style sets one.
				for (C1.Framework.Element ele = _htmlElement.HitTest(pt);
					ele != null; ele = ele.Parent)
				{
					Cursor curCursor = ele.RenderStyle.Cursor;
					if (curCursor != null)
					{
						tag = curCursor;
						break;
					}
				}

				// apply A tag cursor or use control cursor
				_updatingCursor = true;
				if (tag != null)
				{
					this.Cursor = tag;
				}
				else if (this.Cursor != _userCursor)
				{
					this.Cursor = _userCursor;
				}
				_updatingCursor = false;
			}
		}

		// keep track of cursor
		/// <summary>
		/// Represents the OnCursorChanged event handler.
		/// </summary>
		/// <param name="e">Parameters of the event handler.</param>
		protected override void OnCursorChanged(EventArgs e)
		{
			base.OnCursorChanged(e);
			if (!_updatingCursor)
			{
				// Only cursor changes made from outside are remembered, so that cursor is put back
				// once the pointer leaves a link.
				_userCursor = this.Cursor;
			}
		}

		// add border styles
		/// <summary>
		/// Gets the required creation parameters when the control handle is created.
		/// </summary>
		/// <returns>A CreateParams object that contains the required creation parameters when the handle to the control is created.</returns>
		protected override System.Windows.Forms.CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
			get
			{
				// speed up painting, fix background transparency
				CreateParams prms = base.CreateParams;
				// Clipping children and siblings keeps this control from painting over overlapping
				// windows.
				prms.Style |= NativeMethods.WS_CLIPCHILDREN | NativeMethods.WS_CLIPSIBLINGS;

				// border styles
				switch (_borderStyle)
				{
					// Border styles are applied through window styles, so the BorderStyle setter
					// calls UpdateStyles to recreate them.
					case BorderStyle.FixedSingle:
						prms.Style |= NativeMethods.WS_BORDER;
						break;
					case BorderStyle.Fixed3D:
						prms.ExStyle |= NativeMethods.WS_EX_CLIENTEDGE;
						break;
				}
				return prms;
			}
		}
		#endregion

		// ** disposal of animation timer

		/// <summary>
		/// Releases the unmanaged resources used by the Control and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (_animationTimer != null)
			{
				_animationTimer.Dispose();
				_animationTimer = null;
			}
			base.Dispose(disposing);
		}

		// ** implementation

		// update label style and refresh control
		private void UpdateLabelStyle(StyledProp styledProp)
		{
			// copy current style
			bool createdNew;
			C1.Framework.Style style = GetOrCreateStyle(out createdNew);

			// With a brand-new style none of the properties have been set yet, so every property
			// is applied, whatever was asked for.
			if (createdNew)
				styledProp = StyledProp.All; // indicate setting font, brush

			// apply changes
			if ((styledProp & StyledProp.BackColor) != 0)
				style.BackBrush = new System.Drawing.SolidBrush(BackColor);
			if ((styledProp & StyledProp.ForeColor) != 0)
				style.ForeBrush = new System.Drawing.SolidBrush(ForeColor);
			if ((styledProp & StyledProp.Font) != 0)
				style.Font = Font;
			// Padding is set only when every flag is set (All or a new style), because no caller
			// passes Padding by itself.
			if ((styledProp & StyledProp.Padding) != 0)
				style.Padding = new C1.Framework.Thickness(3);
			// With no background image, the layout flags are ignored; the layout is applied only
			// when BackgroundImage is also set, as in the style flag set on a new style.
			if (BackgroundImage != null)
			{
				if ((styledProp & StyledProp.BackgroundImage) != 0)
					style.BackImage = BackgroundImage;

				if ((styledProp & StyledProp.BackgroundImageLayout) != 0)
				{
					switch (this.BackgroundImageLayout)
					{
						case C1SuperTooltip.BackgroundImageLayout.None:
							style.BackImageAlignment = C1.Framework.ImageAlignment.LeftTop;
							style.BackImageScaling = C1.Framework.ImageScaling.Clip;
							break;
						case C1SuperTooltip.BackgroundImageLayout.Tile:
							style.BackImageAlignment = C1.Framework.ImageAlignment.LeftTop;
							style.BackImageScaling = C1.Framework.ImageScaling.Tile;
							break;
						case C1SuperTooltip.BackgroundImageLayout.Center:
							style.BackImageAlignment = C1.Framework.ImageAlignment.CenterCenter;
							style.BackImageScaling = C1.Framework.ImageScaling.Clip;
							break;
						case C1SuperTooltip.BackgroundImageLayout.Stretch:
							style.BackImageAlignment = C1.Framework.ImageAlignment.LeftTop;
							style.BackImageScaling = C1.Framework.ImageScaling.Stretch;
							break;
						case C1SuperTooltip.BackgroundImageLayout.Zoom:
							style.BackImageAlignment = C1.Framework.ImageAlignment.CenterCenter;
							style.BackImageScaling = C1.Framework.ImageScaling.Scale;
							break;
						case C1SuperTooltip.BackgroundImageLayout.TileStretch:
							style.BackImageAlignment = C1.Framework.ImageAlignment.LeftTop;
							style.BackImageScaling = C1.Framework.ImageScaling.TileStretch;
							break;
					}
				}
			}
			else
			{
				if ((styledProp & StyledProp.BackgroundImage) != 0)
					style.BackImage = null;
			}
			if ((styledProp & StyledProp.RightToLeft) != 0)
				style.RightToLeft = (RightToLeft == System.Windows.Forms.RightToLeft.Yes);

			ApplyStyle(style);
		}

		/// <summary>
		/// Gets or creates the <see cref="C1.Framework.Style"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected C1.Framework.Style GetOrCreateStyle()
		{
			// copy current style
			C1.Framework.Style style;
			if (_htmlElement != null && _htmlElement.Style != null)
			{
				style = _htmlElement.Style;
				// The reused style is the one on the current element and is changed in place
				// rather than copied.
				style.EnforceRtl = false;
			}
			else
			{
				style = new C1.Framework.Style();
			}
			return style;
		}

		/// <summary>
		/// Gets or creates the <see cref="C1.Framework.Style"/>.
		/// </summary>
		private C1.Framework.Style GetOrCreateStyle(out bool createdNew)
		{
			// copy current style
			C1.Framework.Style style;
			if (_htmlElement != null && _htmlElement.Style != null)
			{
				style = _htmlElement.Style;
				style.EnforceRtl = false;
				createdNew = false;
			}
			else
			{
				style = new C1.Framework.Style();
				createdNew = true;
			}
			return style;
		}

		/// <summary>
		/// Apply <see cref="C1.Framework.Style"/> to <see cref="C1.Framework.Html.HtmlElement"/>.
		/// </summary>
		protected void ApplyStyle(C1.Framework.Style style)
		{
			// Every style change builds a new root element rather than changing the old one, so
			// text, images and hot-key display have to be applied again through UpdateText.
			_htmlElement = new C1.Framework.Html.HtmlElement(style, style.RightToLeft);
			_htmlElement.ShowHotKeys = _useMnemonic;
			// The cached renderer is dropped so that DrawToGraphics picks up the new RightToLeft
			// setting.
			_htmlRenderer = null;
			UpdateText();
		}

		// update content and resize the control
		/// <summary>
		/// Update the text content.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateText()
		{
			if (_images != null)
			{
				_htmlElement.ImageDictionary = _images.BuildDictionary();
			}
			// Empty text is replaced by a non-breaking space so the element still lays out one
			// line of height instead of collapsing to zero.
			_htmlElement.Html = (Text.Length > 0) ? Text : "&nbsp;";
			// An 80 ms timer is created only while the content has animated images and is thrown
			// away as soon as none are left, so static text costs no ticks.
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
			else
			{
				if (_animationTimer != null)
				{
					_animationTimer.Dispose();
					_animationTimer.Stop();
					_animationTimer = null;
				}
			}
			// A resize alone may not repaint the control when the size stays the same, hence the
			// extra Invalidate.
			UpdateControlSize();
			Invalidate(); // in case size hasn't changed
		}

		private void _animationTimer_Tick(object sender, EventArgs e)
		{
			// The frame index only goes up; AnimateImages is handed the raw count and has to map
			// it to frames.
			_htmlElement.AnimateImages(_animationFrameIndex++);
			this.Invalidate();
		}
		// return true if given control and all its parents are enabled and visible
		private bool CanProcessMnemonic(Control control)
		{
			if (!control.Enabled || !control.Visible)
				return false;
			// Mnemonics are handled only when this control and every ancestor are enabled and
			// visible.
			return control.Parent == null ? true : CanProcessMnemonic(control.Parent);
		}

		// resizes the control to fit its contents
		/// <summary>
		/// Update the size of the control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateControlSize()
		{
			if (AutoSize)
			{
				using (Graphics gr = this.CreateGraphics())
				{
					// measure size given current width
					C1.Framework.Html.HtmlElement root = _htmlElement;
					root.Width = root.Height = -1;
					root.Layout(gr);

					// build content + control size
					int deltaX = this.Padding.Horizontal + this.Width - this.ClientSize.Width;
					int deltaY = this.Padding.Vertical + this.Height - this.ClientSize.Height;
					Size size = root.Size;
					size.Width += deltaX;
					size.Height += deltaY;

					// do not auto-resize docking dimension(s)
					switch (this.Dock)
					{
						case DockStyle.Top:
						case DockStyle.Bottom:
							size.Width = this.Width;
							break;
						case DockStyle.Left:
						case DockStyle.Right:
							size.Height = this.Height;
							break;
						case DockStyle.Fill:
							size = this.Size;
							break;
						default:
							// fit size to maximum width if control is bigger than maximum size
							int maxWidth = this.MaximumSize.Width;
							// When the natural width is more than MaximumSize.Width, the content
							// is laid out again, wrapped to that width less the borders and
							// padding, and the height grows to fit.
							if (maxWidth > 0 && size.Width > maxWidth)
							{
								root.Height = -1;
								root.Width = maxWidth - deltaX;
								root.Layout(gr);
								size = root.Size;
								size.Width += deltaX;
								size.Height += deltaY;
							}
							break;
					}

					// set the size
					if (this.Size != size)
					{
						this.Size = size;
					}
				}
			}
		}

		/// <summary>
		/// Any change to the images list rebuilds the image dictionary and the content.
		/// </summary>
		private void _images_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			UpdateText();
		}

		// ** styled properties

		[Flags]
		private enum StyledProp
		{
			None = 0,
			BackColor = 1,
			ForeColor = 2,
			Font = 4,
			BackgroundImage = 8,
			BackgroundImageLayout = 16,
			RightToLeft = 32,
			UseMnemonic = 64,
			Padding = 128,
			/// <summary>
			/// All is -1 so that every bit is set and it matches every flag, including any added
			/// later.
			/// </summary>
			All = -1,
		}
	}
}
