/*
 * Represents one clickable link on a topic page: it stores its text, tooltip, image index and
 * state flags, and works out its own layout, hit tests, painting and mouse handling. The owning
 * collection calls Attach, which binds the link to its page and bar. The bar and page then call
 * GetItemHeight, HitTest, Paint and the mouse handlers. Link rectangles are computed lazily by
 * InitStyle and cached until InvalidateLayout clears the flag. Each link is placed below the
 * previous link in the page's Links list, so a layout pass cascades down the list. Visual state
 * changes go through RequestRedraw, which asks the owning page to refresh.
 */
using System.Drawing.Design;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix
{
	[DefaultProperty("Text")]
	public class C1TopicLink
	{
		#region Fields

		/// <summary>
		/// Set by Attach; may be null when the page had no bar at attach time, in which case the
		/// TopicBar getter fills it lazily from the page.
		/// </summary>
		private C1TopicBar _topicBar;
		private C1TopicPage _ownerPage;

		private int _imageIndex  = -1;
		private string _text = string.Empty;
		private bool _pressed;
		private bool _styleValid;
		private string _toolTipText = string.Empty;

		/// <summary>
		/// Text area of the link (returned by TextBounds), offset by the bar's scroll position.
		/// </summary>
		private Rectangle _linkBounds;
		/// <summary>
		/// Full row of the link across the page body (returned by LinkBounds); unlike the text and
		/// image rectangles it is not shifted by the scroll position.
		/// </summary>
		private Rectangle _linkRectangle;
		private Rectangle _linkImageRectangle;
		private bool _isMouseOverLink;
		private bool _visible = true;
		private object _tag;
		private bool _enabled = true;

		#endregion

		#region Constructors

		public C1TopicLink()
		{
			// Same values as the field initializers; every other constructor chains here.
			this._imageIndex  = -1;
			this._visible = true;
		}

		public C1TopicLink(string text)
			: this()
		{
			_text = text;
		}

		public C1TopicLink(
			string text,
			string toolTipText)
			: this(text)
		{
			_toolTipText = toolTipText;
		}

		public C1TopicLink(
			string text,
			string toolTipText,
			int imageIndex)
			: this(text, toolTipText)
		{
			this._imageIndex = imageIndex;
		}

		public C1TopicLink(
			string text,
			string toolTipText,
			int imageIndex,
			object tag)
			: this(text, toolTipText, imageIndex)
		{
			_tag = tag;
		}

		#endregion

		#region Public methods

		[C1Category("Appearance")]
		[C1Description("C1TopicLink.ImageIndex", "Gets or sets the index of the link image in the ImageList of the page.")]
		[DefaultValue(-1)]
		[Editor(typeof(TopicLinkImageIndexEditor), typeof(UITypeEditor))]
		public int ImageIndex
		{
			get
			{
				return _imageIndex;
			}
			set
			{
				_imageIndex = value;
				// Redraws even if the index is unchanged; an index outside the page's ImageList
				// simply makes HasImage false.
				RequestRedraw();
			}
		}

		[Browsable(false)]
		public int Index
		{
			get
			{
				// Requires the link to be attached to a page; a link not in the page's Links gives
				// -1.
				return _ownerPage.Links.IndexOf(this);
			}
		}

		[C1Category("Appearance")]
		[C1Description("C1TopicLink.Text", "Gets or sets the text of the link.")]
		[Localizable(true)]
		[DefaultValue("")]
		public string Text
		{
			get
			{
				return this._text;
			}
			set
			{
				if (_text != value)
				{
					// A null assignment is stored as an empty string, so Text and HasText never
					// see null.
					_text = (value == null) ? string.Empty : value;
					RequestRedraw();
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("C1TopicLink.ToolTipText", "Gets or sets the tooltip text for the link.")]
		[Localizable(true)]
		[DefaultValue("")]
		public string ToolTipText
		{
			get
			{
				return this._toolTipText;
			}
			set
			{
				if (_toolTipText != value)
				{
					// No redraw here because the tooltip text is only read when the mouse enters
					// the text area.
					_toolTipText = (value == null) ? string.Empty : value;
				}
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1TopicLink.Visible", "Gets or sets the value indicating whether the link is visible.")]
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return this._visible;
			}
			set
			{
				if (this._visible != value)
				{
					this._visible = value;

					if (_topicBar != null)
					{
						// Visibility changes the height of every following link, so the bar's
						// scroll layout is rebuilt rather than only this link being redrawn.
						_topicBar.UpdateScrollLayout();
						_topicBar.Invalidate();
					}
				}
			}
		}

		internal bool IsDisplayed
		{
			get
			{
				// In design mode with ShowInvisibleItems set, hidden links are still laid out and
				// painted so they can be edited.
				if (this._topicBar != null && this._topicBar.InDesignMode && this._topicBar.ShowInvisibleItems)
				{
					return true;
				}
				return _visible;
			}
		}

		[Browsable(false)]
		public C1TopicPage TopicPage
		{
			get
			{
				return this._ownerPage;
			}
		}

		[Browsable(false)]
		public C1TopicBar TopicBar
		{
			get
			{
				// Lazily cached from the owner page, so this getter needs the link to be attached
				// to a page.
				if (_topicBar == null)
				{
					_topicBar = this._ownerPage.TopicBar;
				}
				return _topicBar;
			}
		}

		[C1Category("Appearance")]
		[C1Description("C1TopicLink.Tag", "Gets or sets arbitrary data that can be associated with the link.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1TopicLink.Enabled", "Gets or sets the value indicating whether the link is enabled.")]
		[DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					// Only redraws once a bar is known; before that the new value is just stored.
					if (_topicBar != null)
					{
						RequestRedraw();
					}
				}
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1TopicLink.Pressed", "Gets or sets the value indicating whether the link was pressed.")]
		[DefaultValue(false)]
		public bool Pressed
		{
			get
			{
				return this._pressed;
			}
			set
			{
				if (_pressed != value)
				{
					_pressed = value;
					if (_topicBar != null)
					{
						RequestRedraw();
					}
				}
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Tests the image first and returns at once, so a point over the image reports LinkImage
		/// even if it also lies in the text area. Otherwise a point in the row gives Link, or
		/// LinkText when it is inside the text area. A point outside the row, or any point on a
		/// link that is not displayed, gives None. A result object carrying the page and link is
		/// returned in every case.
		/// </summary>
		internal C1TopicBarHitTestInfo HitTest(Point point)
		{
			C1TopicBarHitTestTypeEnum hitTestType = C1TopicBarHitTestTypeEnum.None;

			if (this.IsDisplayed)
			{
				if (this.LinkBounds.Contains(point))
				{
					hitTestType = C1TopicBarHitTestTypeEnum.Link;

					if (HasImage)
					{
						if (this.ImageBounds.Contains(point))
						{
							hitTestType = C1TopicBarHitTestTypeEnum.LinkImage;
							return new C1TopicBarHitTestInfo(hitTestType, this.TopicPage, this);
						}
					}

					if (HasText)
					{
						if (this.TextBounds.Contains(point))
						{
							hitTestType = C1TopicBarHitTestTypeEnum.LinkText;
						}
					}
				}
			}

			return new C1TopicBarHitTestInfo(hitTestType, this.TopicPage, this);
		}

		internal Image ImageFromList
		{
			get
			{
				if (_ownerPage != null)
				{
					if (_ownerPage.ImageList != null)
					{
						if (_imageIndex >= 0)
						{
							// Only an index in the range 0 to Count-1 returns an image; anything
							// else gives null.
							if (_imageIndex < _ownerPage.ImageList.Images.Count)
							{
								return _ownerPage.ImageList.Images[_imageIndex];
							}
						}
					}
				}

				return null;
			}
		}

		internal Rectangle LinkBounds
		{
			get
			{
				if (!this._styleValid)
				{
					InitStyle();
				}
				return _linkRectangle;
			}
		}

		internal Rectangle TextBounds
		{
			get
			{
				if (!this._styleValid)
				{
					InitStyle();
				}
				return _linkBounds;
			}
		}

		internal Rectangle ImageBounds
		{
			get
			{
				if (!this._styleValid)
				{
					InitStyle();
				}
				return _linkImageRectangle;
			}
		}

		/// <summary>
		/// Only clears the flag; the rectangles are rebuilt on the next read of LinkBounds,
		/// TextBounds or ImageBounds.
		/// </summary>
		internal void InvalidateLayout()
		{
			this._styleValid = false;
		}

		internal void AssignDefaultText()
		{
			string defaultText = Text;

			if (string.IsNullOrEmpty(defaultText))
			{
				// Starts from number 1 and lets SetDefaultText2 bump the number until no link on
				// the page has that text.
				defaultText = string.Format(Strings.TopicLinkTextFmt,1);
				SetDefaultText2(ref defaultText, 1);
				if (defaultText != Text)
				{
					Text = defaultText;
				}
			}
		}

		/// <summary>
		/// Compares texts case-insensitively. On a match it moves to the next number and recurses,
		/// so the whole list is rescanned for the new text. For example, if links with the
		/// formatted texts for 1 and 2 already exist, the result is the text for 3.
		/// </summary>
		private void SetDefaultText2(ref string defaultText, int value)
		{
			foreach (C1TopicLink link in TopicPage.Links)
			{
				if (link.Text.ToUpper() == defaultText.ToUpper())
				{				    
					defaultText = string.Format(Strings.TopicLinkTextFmt, value + 1);
					SetDefaultText2(ref defaultText, value + 1);
				}
			}
		}

		internal void Attach(C1TopicBar topicBar, C1TopicPage ownerPage)
		{
			_topicBar = topicBar;
			_ownerPage = ownerPage;
		}


		/// <summary>
		/// Draws the image, then the text, then a focus rectangle when the bar has focus and this
		/// is the selected page's focused link.
		/// </summary>
		internal void Paint(PaintEventArgs e)
		{
			if (!this.IsDisplayed)
			{
				return;
			}

			PaintLinkFocus(e);
			PaintLinkImage(e);
			PaintLinkText(e);

			if (IsFocused)
			{
				Rectangle focusRect = Rectangle.Empty;
				if (HasImage)
				{
					focusRect = ImageBounds;
				}
				if (HasText)
				{
					// With both an image and text, the focus rectangle takes the text's top and
					// size. Its left edge is at the image when the image lies left of the text.
					if (!focusRect.IsEmpty)
					{
						focusRect = TextBounds;
						focusRect.X = ImageBounds.X > TextBounds.X ? TextBounds.X + ImageBounds.Width : ImageBounds.X;
					}
					else
					{
						focusRect = TextBounds;
					}
				}
				RequestRedraw();
				ControlPaint.DrawFocusRectangle(e.Graphics, focusRect);
			}
		}

		/// <summary>
		/// Gives 0 for a link that is not displayed, so hidden links take no vertical space. With
		/// no bar it falls back to 20 pixels of text height.
		/// </summary>
		internal int GetItemHeight(int clientWidth)
		{
			if (!this.IsDisplayed)
			{
				return 0;
			}

			int imageHeight = 0;
			if (HasImage)
			{
				imageHeight = _ownerPage.ImageList.ImageSize.Height;
			}

			// Text wraps in the width left after the image and its indent.
			int textWidth = clientWidth - GetAddIndent();

			int textHeight;
			if (TopicBar != null)
			{
				Size textSize = CalcTextSize(textWidth);
				textHeight = textSize.Height;
			}
			else
			{
				textHeight = 20;
			}

			return Math.Max(textHeight, imageHeight);
		}

		/// <summary>
		/// Width example: with a client width of 190 and a 16x16 image, the indent is 19 and
		/// textWidth is 171. Left alignment gives a width of 171 + 3 = 174; centre alignment gives
		/// 171 - 16 + 3 = 158.
		/// </summary>
		internal Size GetItemSize(int clientWidth)
		{
			int imageHeight = 0;
			int imageWidth = 0;
			if (HasImage)
			{
				imageHeight = _ownerPage.ImageList.ImageSize.Height;
				imageWidth = _ownerPage.ImageList.ImageSize.Width;
			}

			int textWidth = clientWidth - GetAddIndent();

			Size textSize = this.CalcTextSize(textWidth);
			int height = Math.Max(textSize.Height, imageHeight);

			int width;
			if(_ownerPage.Align == HorizontalAlignment.Center)
			{
				width = textWidth - imageWidth;
			}
			else
			{
				width = textWidth;
			}
			if(HasImage)
			{
				width += GetImageIndent();
			}

			return new Size(width, height);
		}

		internal bool HasImage
		{
			get
			{
				// The image must exist in the page's ImageList at ImageIndex; this requires the
				// link to be attached to a page.
				return ((ImageIndex >= 0) &&
					(_ownerPage.ImageList != null) &&
					(_ownerPage.ImageList.Images.Count > ImageIndex));
			}
		}

		internal bool HasText
		{
			get
			{
				return (!string.IsNullOrEmpty(Text));
			}
		}


		/// <summary>
		/// Hover is detected only over the text area, not the image. The tooltip is toggled when
		/// hover changes, and its text is set on entering. The return value tells the caller
		/// whether the mouse is over this link.
		/// </summary>
		internal bool HandleMouseMove(
			MouseEventArgs e)
		{
			if (this.TopicBar == null)
			{
				return false;
			}
			if (!this.IsDisplayed)
			{
				return false;
			}
			if (!Enabled)
			{
				return false;
			}
			bool isMouseOverOld = IsHovered;
			IsHovered = TextBounds.Contains(e.X, e.Y);

			if (IsHovered != isMouseOverOld)
			{
				TopicBar.SetToolTipActive(IsHovered);
			}
			if (IsHovered && !isMouseOverOld)
			{
				TopicBar.SetToolTipText(_toolTipText);
			}
			return IsHovered;
		}

		internal void HandleMouseLeave(EventArgs e)
		{
			IsHovered = false;
		}

		internal bool HandleMouseDown(
			MouseEventArgs e)
		{
			if (this.TopicBar == null)
			{
				return false;
			}
			if (!this.IsDisplayed)
			{
				return false;
			}
			if (!Enabled)
			{
				return false;
			}
			// Any button inside the text area makes this link the bar's mouse-down target. Only a
			// left click at run time presses the link and fires the click.
			if (TextBounds.Contains(e.X, e.Y))
			{
				TopicBar.MouseDownTarget = this;
				if (e.Button == MouseButtons.Left && !TopicBar.InDesignMode)
				{
					// Sets the field directly instead of going through Pressed, so no redraw is
					// requested here.
					_pressed = true;
					this.BringToFront();
				}
				return true;
			}
			return false;
		}

		internal bool IsHovered
		{
			get
			{
				return _isMouseOverLink;
			}
			set
			{
				// Redraws only when the hover state actually changes.
				bool invalidate = (_isMouseOverLink != value);
				_isMouseOverLink = value;

				if (invalidate)
				{
					RequestRedraw();
				}
			}
		}

		internal void RequestRedraw()
		{
			if (this._ownerPage != null)
			{
				this._ownerPage.RefreshState(false, false);
			}
		}

		/// <summary>
		/// The checks run in order and each later match overrides earlier ones. Priority from
		/// highest is: focused (drawn with the mouse-over style), disabled, hovered, pressed,
		/// normal. The same order applies to pages with and without SpecialStyle, which only choose
		/// a different style set.
		/// </summary>
		internal TopicLinkStyle GetStyle()
		{
			TopicLinkStyle style = _topicBar.LinkStyle.NormalPage.NormalLink;
			
			if (!_ownerPage.SpecialStyle)
			{
				if (_pressed && Enabled)
				{
					style = _topicBar.LinkStyle.NormalPage.PressedLink;
				}
				if (_isMouseOverLink && Enabled)
				{
					style = _topicBar.LinkStyle.NormalPage.MouseOverLink;
				}
				if (!Enabled)
				{
					style = _topicBar.LinkStyle.NormalPage.DisabledLink;
				}
				if (IsFocused)
				{
					style = _topicBar.LinkStyle.NormalPage.MouseOverLink;
				}
			}
			else
			{
				style = _topicBar.LinkStyle.SpecialPage.NormalLink;

				if (_pressed && Enabled)
				{
					style = _topicBar.LinkStyle.SpecialPage.PressedLink;
				}
				if (_isMouseOverLink && Enabled)
				{
					style = _topicBar.LinkStyle.SpecialPage.MouseOverLink;
				}
				if (!Enabled)
				{
					style = _topicBar.LinkStyle.SpecialPage.DisabledLink;
				}
				if (IsFocused)
				{
					style = _topicBar.LinkStyle.SpecialPage.MouseOverLink;
				}
			}
			return style;
		}

		#endregion

		#region Non-Public methods

		private bool IsFocused
		{
			get
			{
				// Reads _topicBar directly, so it needs the bar to be set.
				return (this._topicBar.Focused &&
				 this._topicBar.SelectedPage != null &&
				 this._topicBar.SelectedPage.FocusedLink == this &&
				 this._topicBar.ShowFocus);
			}
		}

		private void PaintLinkFocus(PaintEventArgs e)
		{
		}

		private void PaintLinkImage(PaintEventArgs e)
		{
			if (this.TopicBar == null)
			{
				return;
			}
			if(this.HasImage)
			{
				Rectangle imageRect = ImageBounds;
				// Skips drawing when the image lies outside the area being repainted.
				if (e.ClipRectangle.IntersectsWith(imageRect))
				{
					this.TopicBar.Renderer.DrawLinkImage(e.Graphics, this, imageRect);
				}
			}
		}

		private void PaintLinkText(PaintEventArgs e)
		{
			if (this.TopicBar == null)
			{
				return;
			}
			TopicLinkStyle activeStyle = GetStyle();

			// Refreshes the page's CaptionFormat before it is passed to the renderer.
			this._ownerPage.UpdateStringFormat();

			if (e.ClipRectangle.IntersectsWith(this.TextBounds))
			{
				this.TopicBar.Renderer.DrawLinkText(
					this.TopicBar,
					e.Graphics,
					this.TextBounds,
					this.Text,
					activeStyle.Font,
					activeStyle.ForeColor,
					_ownerPage.CaptionFormat,
					IsHovered,
					Enabled);
			}
		}

		/// <summary>
		/// Measures the text wrapped to the given width with the current style's font, then rounds
		/// each dimension up. For example, 12.3 x 15.1 becomes 13 x 16. It returns an empty size
		/// when there is no bar.
		/// </summary>
		private Size CalcTextSize(int width)
		{
			if (this.TopicBar == null)
			{
				return Size.Empty;
			}
			using (Graphics g = this._topicBar.CreateGraphics())
			{
				SizeF textF = g.MeasureString(
					this.Text,
					this.GetStyle().Font,
					width,
					_ownerPage.CaptionFormat);

				Size textSize = new Size(
					(int)Math.Ceiling(textF.Width),
					(int)Math.Ceiling(textF.Height));
				return textSize;
			}
		}

		private int GetAddIndent()
		{
			int addIndent = 0;
			if (this.HasImage)
			{
				// Reserves the image height plus a 3-pixel gap; the image is drawn square using
				// its height.
				addIndent += this.GetImageIndent() + _ownerPage.ImageList.ImageSize.Height;
			}
			return addIndent;
		}

		private int GetImageIndent()
		{
			return Y_INDENT;
		}


		/// <summary>
		/// Fires the bar's link click first, then makes this link's page selected and this link its
		/// focused link.
		/// </summary>
		private void BringToFront()
		{
			if(TopicBar != null)
			{
				_topicBar.RaiseLinkClick(TopicPage, this);
				_topicBar.SelectedPage = _ownerPage;
				_ownerPage.FocusedLink = this;
			}
		}

		/// <summary>
		/// Example layout: body left 10, width 200 and padding 5 on each side give leftColX 15 and
		/// linkWidth 190. With a 16-pixel image in left-to-right mode, the image is 16x16 at X 15,
		/// and the text starts at X 31 with a width of at most 174.
		/// </summary>
		private void InitStyle()
		{
			if (this.TopicBar == null)
			{
				return;
			}
			int leftColX = _ownerPage.BodyBounds.Left + TopicBar.PagePadding.Left;
			int linkWidth = _ownerPage.BodyBounds.Width - TopicBar.PagePadding.Left - TopicBar.PagePadding.Right;

			int linkTop;
			// Any later link reads the previous link's LinkBounds, which may run that link's
			// InitStyle in turn, back up to the first link.
			if (Index == 0)
			{
				linkTop = _ownerPage.BodyBounds.Top + TopicBar.PagePadding.Top;
			}
			else
			{
				C1TopicLink previousLink = this._ownerPage.Links[Index - 1];
				linkTop = previousLink.LinkBounds.Bottom;
	
				if(previousLink.IsDisplayed)
				{
					// A 2-pixel gap follows only displayed links; a hidden link has zero height
					// and adds no gap.
					linkTop += 2;
				}
			}

			Size linkSize = GetItemSize(linkWidth);
			_linkImageRectangle = Rectangle.Empty;

			if (this.IsDisplayed)
			{
				_linkRectangle = new Rectangle(leftColX, linkTop, linkWidth, linkSize.Height);

				if (TopicBar.RightToLeft == RightToLeft.No)
				{
					if (HasImage)
					{
						_linkImageRectangle = new Rectangle(
							_linkRectangle.Left,
							_linkRectangle.Top + _topicBar.AutoScrollPosition.Y,
							this._ownerPage.ImageList.ImageSize.Height,
							this._ownerPage.ImageList.ImageSize.Height);
					}
					this._linkBounds = new Rectangle(
						leftColX + this._linkImageRectangle.Width,
						linkTop + _topicBar.AutoScrollPosition.Y,
						Math.Min(linkSize.Width, linkWidth - this._linkImageRectangle.Width),
						linkSize.Height);
				}
				else
				{
					if (HasImage)
					{
						// Right-to-left places the image at the row's right edge and right-aligns
						// the text just before it.
						_linkImageRectangle = new Rectangle(
							_linkRectangle.Right - this._ownerPage.ImageList.ImageSize.Height,
							_linkRectangle.Top + _topicBar.AutoScrollPosition.Y,
							this._ownerPage.ImageList.ImageSize.Height,
							this._ownerPage.ImageList.ImageSize.Height);
					}
					this._linkBounds = new Rectangle(
						leftColX + linkWidth - this._linkImageRectangle.Width - linkSize.Width,
						linkTop + _topicBar.AutoScrollPosition.Y,
						Math.Min(linkSize.Width, linkWidth - this._linkImageRectangle.Width),
						linkSize.Height);
				}
			}
			else
			{
				// A hidden link keeps its top position but has zero height, so the next link
				// starts at the same place.
				_linkRectangle = new Rectangle(leftColX, linkTop, linkWidth, 0);
				_linkBounds = new Rectangle(leftColX, linkTop, linkSize.Width, 0);
			}

			this._styleValid = true;
		}

		const int Y_INDENT = 3;

		#endregion
	}
}
