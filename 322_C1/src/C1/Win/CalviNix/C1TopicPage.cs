using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a group of topic links in a <see cref="C1TopicBar"/>.
	/// </summary>
	[System.ComponentModel.DefaultProperty("Text")]
	public class C1TopicPage
	{
		/// <summary>
		/// Returns the index of this page in the topic bar.
		/// </summary>
		[C1Description("C1TopicPage.Index", "Gets the index of this page in the topic bar.")]
		[Browsable(false)]
		public int Index
		{
			get
			{
				if (this.TopicBar == null)
					return -1;
				return this.TopicBar.Pages.IndexOf(this);
			}
		}

		private System.Windows.Forms.ImageList _imageList;
		private System.Windows.Forms.HorizontalAlignment _align;
		private bool _collapsed;
		private bool _specialStyle;
		private bool _showButton = true;
		private C1TopicLinkCollection _topicLinks;
		private int _imageIndex = -1;
		private string _text = string.Empty;
		private string _toolTipText = string.Empty;
		private bool _pageVisible = true;
		private bool _wrapText = true;
		private C1TopicBar _topicBar;
		private bool _captionMouseOver;
		private bool _captionPressed;
		private bool _layoutValid;
		private Rectangle _rect;
		private Rectangle _rectCaption;
		private Rectangle _rectButton;
		private Rectangle _rectBody;
		private StringFormat _format;
		private object _tag;
		private C1TopicLink _focusedLink;

		/// <summary>
		/// Creates and initializes a new <see cref="C1TopicPage"/>.
		/// </summary>
		public C1TopicPage()
		{
			this.PageVisible = true;
			_layoutValid = false;

			// The format is cloned so alignment and wrap changes on this page never alter the
			// shared GenericDefault instance; flags are cleared so wrapping starts enabled,
			// matching the WrapText default.
			_format = (StringFormat)System.Drawing.StringFormat.GenericDefault.Clone();
			_format.FormatFlags = 0;
		}

		/// <summary>
		/// Creates and initializes a new <see cref="C1TopicPage"/>.
		/// </summary>
		/// <param name="text">The caption of the page.</param>
		public C1TopicPage(string text)
			: this()
		{
			_text = text;
		}

		/// <summary>
		/// Creates and initializes a new <see cref="C1TopicPage"/>.
		/// </summary>
		/// <param name="text">The caption of the page.</param>
		/// <param name="toolTipText">The tooltip text for the page.</param>
		public C1TopicPage(string text, string toolTipText)
			: this(text)
		{
			_toolTipText = toolTipText;
		}

		/// <summary>
		/// Creates and initializes a new <see cref="C1TopicPage"/>.
		/// </summary>
		/// <param name="text">The caption of the page.</param>
		/// <param name="toolTipText">The tooltip text for the page.</param>
		/// <param name="imageIndex">The image index in the topic bar`s ImageList.</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex)
			: this(text, toolTipText)
		{
			_imageIndex = imageIndex;
		}

		/// <summary>
		/// Creates and initializes a new <see cref="C1TopicPage"/>.
		/// </summary>
		/// <param name="text">The caption of the page.</param>
		/// <param name="toolTipText">The tooltip text for the page.</param>
		/// <param name="imageIndex">The image index in the topic bar`s ImageList.</param>
		/// <param name="imageList">The image list.</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex, ImageList imageList)
			: this(text, toolTipText, imageIndex)
		{
			_imageList = imageList;
		}

		/// <summary>
		/// Creates and initializes a new <see cref="C1TopicPage"/>.
		/// </summary>
		/// <param name="text">The caption of the page.</param>
		/// <param name="toolTipText">The tooltip text for the page.</param>
		/// <param name="imageIndex">The image index in the topic bar`s ImageList.</param>
		/// <param name="imageList">The image list.</param>
		/// <param name="collapsed">Defines whether the page is collapsed or not.</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex, ImageList imageList, bool collapsed)
			: this(text, toolTipText, imageIndex, imageList)
		{
			_collapsed = collapsed;
		}

		/// <summary>
		/// Creates and initializes a new <see cref="C1TopicPage"/>.
		/// </summary>
		/// <param name="text">The caption of the page.</param>
		/// <param name="toolTipText">The tooltip text for the page.</param>
		/// <param name="imageIndex">The image index in the topic bar`s ImageList.</param>
		/// <param name="imageList">The image list.</param>
		/// <param name="collapsed">Defines whether the page is collapsed or not.</param>
		/// <param name="value">The value.</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex, ImageList imageList, bool collapsed, object value)
			: this(text, toolTipText, imageIndex, imageList, collapsed)
		{
			_tag = value;
		}

		#region Public API

		/// <summary>
		/// Gets or sets the alignment of links on the page.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.Align", "Gets or sets the alignment of links on the page.")]
		[DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment Align
		{
			get
			{
				return _align;
			}
			set
			{
				if (_align != value)
				{
					_align = value;
					this.UpdateStringFormat();
					this.InvalidateLinks();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the page is collapsed or not.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TopicPage.Collapsed", "Gets or sets the value indicating whether the page is collapsed or not.")]
		[DefaultValue(false)]
		public bool Collapsed
		{
			get
			{
				return _collapsed;
			}
			set
			{
				if (_collapsed != value)
				{
					// The field is set before RefreshState so the scroll layout and the animation
					// see the new state. The notification is raised only after the repaint is
					// queued. RefreshState(value, !value) passes fade when collapsing and
					// expanding when expanding, so exactly one of them is true.
					_collapsed = value;
					RefreshState(value, !value);
					if (_collapsed)
						this.OnCollapse();
					else
						this.OnExpand();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the page has a special dark title.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.SpecialStyle", "Gets or sets the value indicating whether the page has a special dark title.")]
		[DefaultValue(false)]
		public bool SpecialStyle
		{
			get
			{
				return _specialStyle;
			}
			set
			{
				if (_specialStyle != value)
				{
					_specialStyle = value;
					// Both flags are false, so only the layout and a full repaint are refreshed;
					// style changes are never animated.
					RefreshState(false, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the expand/collapse button is shown on the page title.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.ShowButton", "Gets or sets the value indicating whether the expand/collapse button is shown on the page title.")]
		[DefaultValue(true)]
		public bool ShowButton
		{
			get
			{
				return _showButton;
			}
			set
			{
				if (_showButton != value)
				{
					_showButton = value;
					RefreshState(false, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ImageList that contains the images shown in page links.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.ImageList", "Gets or sets the ImageList that contains the images shown in page links.")]
		public System.Windows.Forms.ImageList ImageList
		{
			get
			{
				return _imageList;
			}
			set
			{
				if (_imageList == value)
					return;

				_imageList = value;
				InvalidateLinks();
				Invalidate();
			}
		}

		private bool ShouldSerializeImageList()
		{
			return _imageList != null;
		}

		private void ResetImageList()
		{
			_imageList = null;
		}

		/// <summary>
		/// Gets or sets the index of the page title image in the topic bar`s ImageList.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.ImageIndex", "Gets or sets the index of the page title image in the topic bar`s ImageList.")]
		[DefaultValue(-1)]
		[Editor(typeof(C1.Win.CalviNix.Design.TopicPageImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public int ImageIndex
		{
			get
			{
				return _imageIndex;
			}
			set
			{
				if (_imageIndex == value)
					return;
				_imageIndex = value;
				// The image changes the caption's top margin and text offset, so the layout is
				// refreshed and the bar repainted.
				RefreshState(false, false);
			}
		}

		/// <summary>
		/// Gets the collection of links on the page.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TopicPage.Links", "Gets the collection of links on the page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1TopicLinkCollection Links
		{
			get
			{
				if (_topicLinks == null)
					_topicLinks = new C1TopicLinkCollection(this);
				return _topicLinks;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the page.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.Text", "Gets or sets the caption of the page.")]
		[Localizable(true)]
		[DefaultValue("")]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					// The setter stores null as an empty string; a page constructed with null text
					// keeps null, which MakeUniqueText skips.
					_text = value == null ? string.Empty : value;
					this.InvalidateBounds();
				}
			}
		}

		/// <summary>
		/// Gets or sets the tooltip text for the page.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.ToolTipText", "Gets or sets the tooltip text for the page.")]
		[Localizable(true)]
		[DefaultValue("")]
		public string ToolTipText
		{
			get
			{
				return _toolTipText;
			}
			set
			{
				if (_toolTipText != value)
					_toolTipText = value == null ? string.Empty : value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the page is visible.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TopicPage.PageVisible", "Gets or sets the value indicating whether the page is visible.")]
		[DefaultValue(true)]
		public bool PageVisible
		{
			get
			{
				return _pageVisible;
			}
			set
			{
				if (_pageVisible != value)
				{
					_pageVisible = value;
					if (_topicBar != null)
					{
						_topicBar.UpdateScrollLayout();
						_topicBar.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this page is shown on the topic bar.
		/// </summary>
		internal bool IsVisibleOnBar
		{
			get
			{
				// At design time, with ShowInvisibleItems set, hidden pages still take part in
				// layout, hit testing and painting so they can be edited.
				if (_topicBar != null && _topicBar.InDesignMode && _topicBar.ShowInvisibleItems)
					return true;
				return _pageVisible;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether wide link texts wrap.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.WrapText", "Gets or sets the value indicating whether wide link texts wrap.")]
		[DefaultValue(true)]
		public bool WrapText
		{
			get
			{
				return _wrapText;
			}
			set
			{
				if (_wrapText != value)
				{
					_wrapText = value;
					this.UpdateStringFormat();
					if (TopicBar != null)
					{
						_topicBar.UpdateScrollLayout();
						this.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Data associated with the page.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TopicPage.Tag", "Gets or sets arbitrary data that can be associated with the page.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(System.ComponentModel.StringConverter))]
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

		/// <summary>
		/// Gets the topic bar that owns the page.
		/// </summary>
		[Browsable(false)]
		public C1TopicBar TopicBar
		{
			get
			{
				return _topicBar;
			}
		}

		#endregion

		#region Find API

		/// <summary>
		/// Searches for a link with the specified text on this page.
		/// </summary>
		/// <param name="text">The System.String to search for.</param>
		/// <returns>The first link with the specified text.</returns>
		public C1TopicLink FindLink(string text)
		{
			foreach (C1TopicLink link in this.Links)
				if (link.Text.CompareTo(text) == 0) return link;
			return null;
		}

		/// <summary>
		/// Searches for a link with the specified tag object.
		/// </summary>
		/// <param name="value">The tag object to search for.</param>
		/// <returns>The first link with the specified tag value.</returns>
		public C1TopicLink FindLinkByTag(object value)
		{
			foreach (C1TopicLink link in this.Links)
				if ((value == null && link.Tag == null) || (link.Tag != null && link.Tag.Equals(value))) return link;
			return null;
		}

		#endregion

		#region Collapse/Expand

		/// <summary>
		/// Collapses the page. This is the same as Collapsed = true.
		/// </summary>
		public void Collapse()
		{
			this.Collapsed = true;
		}

		/// <summary>
		/// Expands the page. This is the same as Collapsed = false.
		/// </summary>
		public void Expand()
		{
			this.Collapsed = false;
		}

		/// <summary>
		/// Raises the Expanded event.
		/// </summary>
		protected virtual void OnExpand()
		{
			if (_topicBar != null)
				_topicBar.OnPageExpanded(new C1TopicBarPageEventArgs(this));
		}

		/// <summary>
		/// Raises the Collapsed event.
		/// </summary>
		protected virtual void OnCollapse()
		{
			if (_topicBar != null)
				_topicBar.OnPageCollapsed(new C1TopicBarPageEventArgs(this));
		}
		#endregion

		#region Navigation API

		/// <summary>
		/// Gets the previous focusable link.
		/// </summary>
		/// <returns>The link, or null if there is none.</returns>
		internal C1TopicLink FindPreviousLink()
		{
			// With no focused link the search starts from the last link, so Shift+Tab style
			// navigation enters the page at its bottom. If the focused link is not in this
			// collection, IndexOf returns -1 and the loop starts at -2 and finds nothing.
			int n = this.Links.Count - 1;
			if (_focusedLink != null)
				n = Links.IndexOf(_focusedLink) - 1;
			for (; n >= 0; n--)
			{
				if (Links[n].IsDisplayed && Links[n].Enabled)
					return Links[n];
			}
			return null;
		}

		/// <summary>
		/// Gets the next focusable link.
		/// </summary>
		/// <returns>The link, or null if there is none.</returns>
		internal C1TopicLink FindNextLink()
		{
			// With no focused link the search starts at index 0. A focused link missing from the
			// collection gives IndexOf -1, so the search restarts from the first link.
			int n = 0;
			if (_focusedLink != null)
				n = Links.IndexOf(_focusedLink) + 1;
			for (; n < Links.Count; n++)
			{
				if (Links[n].IsDisplayed && Links[n].Enabled)
					return Links[n];
			}
			return null;
		}

		#endregion

		#region Mouse/Keyboard handling

		/// <summary>
		/// Gets a value indicating whether the caption is drawn mouse over.
		/// </summary>
		internal bool IsHovered
		{
			get
			{
				return _captionMouseOver;
			}
			set
			{
				bool changed = (_captionMouseOver != value);
				_captionMouseOver = value;
				// Losing hover also drops the pressed look, so releasing the mouse outside the
				// title never leaves the caption drawn pressed.
				if (!_captionMouseOver)
					_captionPressed = false;
				if (changed)
					InvalidateBounds();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the caption is drawn pressed.
		/// </summary>
		internal bool IsPressed
		{
			get
			{
				return _captionPressed;
			}
			set
			{
				bool changed = (_captionPressed != value);
				_captionPressed = value;
				if (changed)
					InvalidateBounds();
			}
		}

		internal HorizontalAlignment EffectiveAlignment
		{
			get
			{
				// In right-to-left mode Left and Right swap so text keeps hugging the leading
				// edge; Center is unchanged.
				if (TopicBar != null && this.TopicBar.RightToLeft == RightToLeft.Yes)
				{
					if (this._align == System.Windows.Forms.HorizontalAlignment.Left)
						return System.Windows.Forms.HorizontalAlignment.Right;
					else if (_align == System.Windows.Forms.HorizontalAlignment.Right)
						return System.Windows.Forms.HorizontalAlignment.Left;
				}
				return _align;
			}
		}
		#endregion

		#region Layout
		#region Public
		/// <summary>
		/// Gets or sets the focused link.
		/// </summary>
		internal C1TopicLink FocusedLink
		{
			get
			{
				return _focusedLink;
			}
			set
			{
				_focusedLink = value;
				// Assumes the page is owned by a topic bar; the whole bar is repainted because the
				// old and new focus rectangles may be anywhere on it.
				_topicBar.Invalidate();
			}
		}

		/// <summary>
		/// Returns the topic bar hit test information.
		/// </summary>
		/// <param name="position">The test point.</param>
		/// <returns>The topic bar hit test information.</returns>
		internal C1TopicBarHitTestInfo HitTest(Point position)
		{
			C1TopicBarHitTestTypeEnum type = C1TopicBarHitTestTypeEnum.None;
			if (this.IsVisibleOnBar)
			{
				if (this.PageBounds.Contains(position))
				{
					// The body only counts while expanded; a collapsed page's body rectangle has
					// zero height anyway, but the check also covers mid-animation bounds.
					if (!Collapsed && this.BodyBounds.Contains(position))
						type = C1TopicBarHitTestTypeEnum.PageBody;
					else
					{
						type = C1TopicBarHitTestTypeEnum.PageTitle;

						// The checks run from the widest area to the narrowest and each later
						// match overrides the earlier one, so text beats image, image beats
						// button, and the plain title is the fallback.
						if (this.ButtonBounds.Contains(position))
							type = C1TopicBarHitTestTypeEnum.PageTitleIndicator;

						if (this.ImageBounds.Contains(position))
							type = C1TopicBarHitTestTypeEnum.PageTitleImage;

						if (this.TextBounds.Contains(position))
							type = C1TopicBarHitTestTypeEnum.PageTitleText;
					}

					// Links are tested after the page areas and any hit returns the link's own
					// result, so a link always takes precedence over the page body.
					foreach (C1TopicLink link in this.Links)
					{
						C1TopicBarHitTestInfo res = link.HitTest(position);
						if (res.Type != C1TopicBarHitTestTypeEnum.None)
							return res;
					}
				}
			}
			return new C1TopicBarHitTestInfo(type, this, null);
		}

		/// <summary>
		/// Gets the page image.
		/// </summary>
		internal System.Drawing.Image TitleImage
		{
			get
			{
				if (TopicBar != null && TopicBar.ImageList != null && _imageIndex >= 0 && _imageIndex < TopicBar.ImageList.Images.Count)
					return TopicBar.ImageList.Images[_imageIndex];
				return null;
			}
		}

		/// <summary>
		/// Gets the StringFormat specifying the relative alignment of text for topic elements grouped on this page.
		/// </summary>
		internal StringFormat CaptionFormat
		{
			get
			{
				return _format;
			}
		}
		#endregion
		#region Internal
		/// <summary>
		/// Updates the layout after a state change and repaints the page, animating when enabled.
		/// </summary>
		internal void RefreshState(bool fade, bool expanding)
		{
			if (this.TopicBar == null)
				return;

			this.TopicBar.UpdateScrollLayout();
			if (this.TopicBar.AnimationEnabled && (fade | expanding))
			{
				InvalidateBounds();
				Invalidate(fade, expanding);
			}
			else
				Invalidate();
		}

		/// <summary>
		/// Notifies the page that the mouse has left.
		/// </summary>
		internal void OnLeave(System.EventArgs e)
		{
			IsHovered = false;
			if (!this.Collapsed)
			{
				foreach (C1TopicLink link in this.Links)
					link.HandleMouseLeave(e);
			}
		}

		/// <summary>
		/// Notifies the page of the event of mouse move.
		/// </summary>
		internal bool OnMouseMove(MouseEventArgs e)
		{
			if (!this.IsVisibleOnBar || TopicBar == null)
				return false;

			bool oldOver = IsHovered;
			Rectangle area = this.TitleBounds;
			// Bounds are stored in unscrolled coordinates; subtracting AutoScrollPosition.Y, which
			// is zero or negative, converts the mouse point into them. For a scroll position of
			// -40, a mouse at y=10 tests against y=50.
			IsHovered = area.Contains(e.X, e.Y - TopicBar.AutoScrollPosition.Y);
			// The tooltip is toggled only on a change of hover state, and its text is set only on
			// entering, so moving within the title does not reset the tooltip.
			if (IsHovered != oldOver)
				_topicBar.SetToolTipActive(IsHovered);
			if (IsHovered && !oldOver)
				_topicBar.SetToolTipText(_toolTipText);

			bool res = IsHovered;

			if (!this.Collapsed)
			{
				foreach (C1TopicLink link in this.Links)
					res = link.HandleMouseMove(e) || res;
			}
			return res;
		}

		/// <summary>
		/// Finds the link that is intersecting with the point.
		/// </summary>
		/// <param name="x">The x-coordinate.</param>
		/// <param name="y">The y-coordinate.</param>
		/// <returns>The link, the page itself, or null.</returns>
		internal object GetLinkAt(int x, int y)
		{
			if (!IsVisibleOnBar || TopicBar == null)
				return null;

			bool all;
			Rectangle area = this.PageBounds;
			all = area.Contains(x, y - TopicBar.AutoScrollPosition.Y);
			if (all && !this.Collapsed)
			{
				foreach (C1TopicLink link in this.Links)
				{
					area = link.LinkBounds;
					if (area.Contains(x, y - TopicBar.AutoScrollPosition.Y))
						return link;
				}
			}
			// A point inside the page that hits no link returns the page itself, which callers
			// must tell apart from a link by type.
			if (all)
				return this;
			return null;
		}

		/// <summary>
		/// Notifies the page about mouse button pressing.
		/// </summary>
		/// <param name="e">The mouse event data.</param>
		internal void OnMouseDown(MouseEventArgs e)
		{
			if (!IsVisibleOnBar || TopicBar == null)
				return;
			Rectangle area = this.TitleBounds;
			if (area.Contains(e.X, e.Y - TopicBar.AutoScrollPosition.Y) && !TopicBar.InDesignMode && (e.Button == System.Windows.Forms.MouseButtons.Left))
			{
				// Clicking the title moves keyboard focus from any link back to the page title.
				_focusedLink = null;
				TopicBar.SelectedPage = this;
				IsPressed = true;
			}
		}

		/// <summary>
		/// Notifies the page about mouse button releasing.
		/// </summary>
		/// <param name="e">The mouse event data.</param>
		internal bool OnMouseUp(MouseEventArgs e)
		{
			if (!IsVisibleOnBar || TopicBar == null)
				return false;

			Rectangle area = this.TitleBounds;
			if (area.Contains(e.X, e.Y - TopicBar.AutoScrollPosition.Y))
			{
				// The page is recorded as the mouse-down target even at design time or for other
				// buttons; only a left click outside design mode toggles collapse.
				TopicBar.MouseDownTarget = this;
				if (!TopicBar.InDesignMode && (e.Button == System.Windows.Forms.MouseButtons.Left))
				{
					this.OnClick();
					IsPressed = false;
				}
			}
			else
			{
				if (!this.Collapsed)
				{
					foreach (C1TopicLink link in Links)
						if (link.HandleMouseDown(e))
							return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Paints the page.
		/// </summary>
		/// <param name="e">The paint event data.</param>
		internal void Paint(PaintEventArgs e)
		{
			if (IsVisibleOnBar)
			{
				DrawCaption(e);
				// During an animation the content is still drawn after the collapsed flag is set,
				// so a collapsing page can slide shut instead of vanishing.
				if (!Collapsed || IsAnimating)
					DrawContent(e);
			}
		}

		/// <summary>
		/// Returns the full height of the page.
		/// </summary>
		internal int GetHeight()
		{
			if (!IsVisibleOnBar || TopicBar == null)
				return 0;
			int height = this.GetCaptionHeight();
			if (!Collapsed)
			{
				// Body height depends on wrapping within the bar's padded client width, so a width
				// change alters the total height.
				int width = TopicBar.ClientSize.Width - (TopicBar.Padding.Left + TopicBar.Padding.Right);
				height += this.GetBodyHeight(width);
			}
			return height;
		}

		/// <summary>
		/// Assigns a unique default caption when the page has none.
		/// </summary>
		internal void EnsureDefaultText()
		{
			string text = Text;
			if (string.IsNullOrEmpty(text))
			{
				// The design-time caption format is filled with 1 first; MakeUniqueText then bumps
				// the number until no page on the bar has the same text, ignoring case.
				text = string.Format(Strings.DsgnPageTextFmt, 1);
				this.MakeUniqueText(ref text, 1);
				if (text != Text)
					Text = text;
			}
		}

		private void MakeUniqueText(ref string text, int number)
		{
			foreach (C1TopicPage page in TopicBar.Pages)
			{
				// On a clash the whole search restarts recursively with the next number, so the
				// result differs from every caption, including this page's own. The recursion
				// depth grows with the number of consecutive clashing captions.
				if (page.Text != null && page.Text.ToUpper() == text.ToUpper())
				{
					text = string.Format(Strings.DsgnPageTextFmt, number + 1);
					this.MakeUniqueText(ref text, number + 1);
				}
			}
		}

		internal void SetOwner(C1TopicBar topicBar)
		{
			_topicBar = topicBar;
		}

		private void DrawCaption(PaintEventArgs e)
		{
			if (TopicBar == null)
				return;
			DrawPageTitle(e);
			DrawPageIndicator(e);
			DrawPageImage(e);
			DrawPageText(e);
			if (IsFocused())
			{
				Rectangle rectFocus = TitleBounds;
				// The focus rectangle is shifted by the scroll values, because TitleBounds is in
				// unscrolled coordinates.
				rectFocus.Offset(-_topicBar.HorizontalScroll.Value, -_topicBar.VerticalScroll.Value);
				System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, rectFocus);
			}
			if (!TopicBar.InDesignMode && IsAnimating)
			{
				// While animating, the clip is narrowed to the area below the title so the body
				// sliding under the caption never paints over it. The clip is kept on the Graphics
				// for the DrawContent call that follows.
				using (Region clip = new Region(new Rectangle(TitleBounds.Left, TitleBounds.Bottom + TopicBar.AutoScrollPosition.Y, TitleBounds.Width, _topicBar.Bounds.Height)))
					e.Graphics.Clip = clip;
			}
		}

		private void DrawContent(PaintEventArgs e)
		{
			DrawPageBody(e);
			DrawPageBorder(e);
			RectangleF oldBounds = e.Graphics.ClipBounds;

			if (IsAnimating)
			{
				// The clip keeps its current origin but takes the body's size, hiding links that
				// are laid out beyond the partly opened body.
				RectangleF bounds = new RectangleF(oldBounds.Location, this.BodyBounds.Size);
				e.Graphics.SetClip(bounds);
			}

			foreach (C1TopicLink link in this.Links)
				link.Paint(e);

			if (IsAnimating)
			{
				// The earlier clip is restored so pages painted after this one are not cut off.
				e.Graphics.SetClip(oldBounds);
			}
		}

		// the page title background
		private void DrawPageTitle(PaintEventArgs e)
		{
			Rectangle rect = this.TitleBounds;
			// Converts from layout coordinates to client coordinates before the clip test and
			// drawing.
			rect.Y = rect.Y + _topicBar.AutoScrollPosition.Y;
			if (e.ClipRectangle.IntersectsWith(rect))
			{
				TopicPageCaptionStyle captionStyle = this.GetCaptionStyle();
				TopicBar.Renderer.DrawPageTitleBackground(TopicBar, e.Graphics, rect, this.SpecialStyle, this.IsHovered || this.IsFocused(), this.IsPressed, !captionStyle.ShouldSerializeBackgroundColor(), captionStyle.BackgroundColor);
			}
		}

		// the image in the page title
		private void DrawPageImage(PaintEventArgs e)
		{
			if (this.HasImage)
				TopicBar.Renderer.DrawPageImage(e.Graphics, this, ImageBounds);
		}

		// the text in the page title
		private void DrawPageText(PaintEventArgs e)
		{
			TopicPageCaptionStyle style = this.GetCaptionStyle();
			if (e.ClipRectangle.IntersectsWith(this.TextLayoutRect))
			{
				TopicBar.Renderer.DrawPageTitleText(TopicBar, e.Graphics, TextLayoutRect, this.Text, style.Font, style.ForeColor, TopicBar.TextFormat, this.SpecialStyle, this.IsHovered || this.IsFocused());
			}
		}


		// the collapse/expand button
		private void DrawPageIndicator(PaintEventArgs e)
		{
			if (!ShowButton)
				return;

			Rectangle rect = this.ButtonBounds;
			if (e.ClipRectangle.IntersectsWith(rect))
			{
				TopicPageCaptionStyle captionStyle = this.GetCaptionStyle();
				TopicBar.Renderer.DrawPageIndicator(TopicBar, e.Graphics, rect, this.SpecialStyle, this.Collapsed, this.IsHovered || this.IsFocused(), !captionStyle.ShouldSerializeArrowColor(), captionStyle.ArrowColor);
			}
		}

		// the page border inflated rect
		private void DrawPageBorder(PaintEventArgs e)
		{
			// The rectangle starts one pixel above the body and is one pixel taller, so the border
			// overlaps the title's bottom edge instead of leaving a gap.
			Rectangle rect = new Rectangle(BodyBounds.Left, BodyBounds.Top - 1 + TopicBar.AutoScrollPosition.Y, BodyBounds.Width, BodyBounds.Height + 1);
			if (e.ClipRectangle.IntersectsWith(rect))
			{
				TopicPageStyle style = this.GetPageStyle();
				TopicBar.Renderer.DrawPageBorder(TopicBar, e.Graphics, rect, this.SpecialStyle, !style.ShouldSerializeBorderColor(), style.BorderColor);
			}
		}

		// the page bounds (body)
		private void DrawPageBody(PaintEventArgs e)
		{
			Rectangle rectBody = new Rectangle(BodyBounds.Left, BodyBounds.Top - 1 + TopicBar.AutoScrollPosition.Y, BodyBounds.Width, BodyBounds.Height + 1);
			// This area runs from the title bottom to the bottom of the bar, which the renderer
			// may use for backgrounds wider than the body itself.
			Rectangle rectBorder = new Rectangle(0, TitleBounds.Bottom + TopicBar.AutoScrollPosition.Y, _topicBar.Bounds.Width, _topicBar.Bounds.Height - TopicBar.AutoScrollPosition.Y);
			if (e.ClipRectangle.IntersectsWith(rectBody))
			{
				TopicPageStyle style = this.GetPageStyle();
				TopicBar.Renderer.DrawPageBodyBackground(TopicBar, e.Graphics, rectBody, rectBorder, this.SpecialStyle, !style.ShouldSerializeBackgroundColor(), style.BackgroundColor);
			}
		}

		/// <summary>
		/// Marks the layout of the page and its links as invalid.
		/// </summary>
		internal void InvalidateLinks()
		{
			_layoutValid = false;
			foreach (C1TopicLink link in this.Links)
				link.InvalidateLayout();
		}

		/// <summary>
		/// Recreates the string format value after alignment change.
		/// </summary>
		internal void UpdateStringFormat()
		{
			switch (EffectiveAlignment)
			{
				case HorizontalAlignment.Left:
					_format.Alignment = StringAlignment.Near;
					break;
				case HorizontalAlignment.Right:
					_format.Alignment = StringAlignment.Far;
					break;
				case HorizontalAlignment.Center:
					_format.Alignment = StringAlignment.Center;
					break;
			}
			// Without wrapping, long texts end in an ellipsis; with wrapping, trimming is turned
			// off so wrapped lines are shown whole.
			_format.FormatFlags = this.WrapText ? 0 : StringFormatFlags.NoWrap;
			if (this.WrapText)
				_format.Trimming = StringTrimming.None;
			else
				_format.Trimming = StringTrimming.EllipsisCharacter;
		}
		#endregion
		#endregion

		#region Constants

		/// <summary>
		/// Pages with a title image get a deeper top margin, 7 instead of 4, which also raises the
		/// caption height.
		/// </summary>
		private int GetTitleTopMargin()
		{
			if (this.HasImage)
				return 7;
			return 4;
		}
		#endregion

		#region Layout details
		/// <summary>
		/// Recalculates the page bounds.
		/// </summary>
		private void Layout()
		{
			if (TopicBar == null)
				return;

			int y = 0;
			int left = TopicBar.Padding.Left;
			int width = TopicBar.ClientSize.Width - (TopicBar.Padding.Left + TopicBar.Padding.Right);

			// Index is -1 when the page has no bar and 0 for the first page; both start at the
			// padded top of the client area.
			if (Index <= 0)
				y = TopicBar.ClientRectangle.Top + TopicBar.Padding.Top;
			else
			{
				C1TopicPage previousPage = TopicBar.Pages[Index - 1];
				y = previousPage.PageBounds.Bottom;
				if (previousPage.IsVisibleOnBar)
					y += TopicBar.PageOffset;
			}

			int captionHeight = 0;
			int bodyHeight = 0;
			if (IsVisibleOnBar)
			{
				captionHeight = this.GetCaptionHeight();
				if (!Collapsed)
					bodyHeight = this.GetBodyHeight(width);
			}

			_rect = new Rectangle(left, y, width, captionHeight + bodyHeight);
			_rectCaption = new Rectangle(left, y, width, captionHeight);

			Rectangle button = _rectCaption;
			if (this.ShowButton)
			{
				// Unlike the caption and body, the button rectangle already includes the scroll
				// offset, so it is drawn and hit-tested without further conversion.
				button.Y = button.Y + _topicBar.AutoScrollPosition.Y;
				// The button is a square as tall as the caption, on the left edge for
				// right-to-left and on the right edge otherwise. With a caption 25 pixels high and
				// 200 wide at x=10, it spans x=185 to 210.
				if (TopicBar.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
					button = new Rectangle(button.Left, button.Top, button.Height, button.Height);
				else
					button = new Rectangle(button.Right - button.Height, button.Top, button.Height, button.Height);
			}
			else
				button = Rectangle.Empty;
			_rectButton = button;

			// A hidden or collapsed page gets a zero-height body directly under its caption.
			_rectBody = new Rectangle(left, y + captionHeight, width, bodyHeight);

			_layoutValid = true;
		}

		/// <summary>
		/// Gets whole page rectangle.
		/// </summary>
		internal Rectangle PageBounds
		{
			get
			{
				if (!_layoutValid)
					this.Layout();
				return _rect;
			}
		}

		/// <summary>
		/// Gets whole page caption rectangle.
		/// </summary>
		internal Rectangle TitleBounds
		{
			get
			{
				if (!_layoutValid)
					this.Layout();
				return _rectCaption;
			}
		}

		/// <summary>
		/// Gets the expand/collapse button rectangle.
		/// </summary>
		internal Rectangle ButtonBounds
		{
			get
			{
				if (!_layoutValid)
					this.Layout();
				return _rectButton;
			}
		}

		/// <summary>
		/// Gets whole page body rectangle.
		/// </summary>
		internal Rectangle BodyBounds
		{
			get
			{
				if (!_layoutValid)
					this.Layout();
				return _rectBody;
			}
		}

		private int PageHeight
		{
			get
			{
				return this.PageBounds.Height;
			}
		}

		private int CaptionHeight
		{
			get
			{
				return this.TitleBounds.Height;
			}
		}

		private double HeightRatio
		{
			get
			{
				int value = BodyBounds.Height;
				// Gives how much of the body has slid out from under the title, clamped to 0..1.
				double ratio = (double)(TitleBounds.Bottom + 1 - BodyBounds.Top) / (double)value;
				if (ratio > 1d)
					ratio = 1d;
				if (ratio < 0d)
					ratio = 0d;
				return ratio;
			}
		}

		/// <summary>
		/// Recalculates the page bottom bounds for the animation effect.
		/// </summary>
		internal void ApplyScroll(double ratio)
		{
			int maxBottom = GetBodyHeight(BodyBounds.Width);
			int yFade = (int)(maxBottom * ratio);
			if (Collapsed)
			{
				_rectBody = new Rectangle(_rectBody.Left, _rectBody.Top - yFade, _rectBody.Width, maxBottom);
				_rect = new Rectangle(_rect.Left, _rect.Top - yFade, _rect.Width,
					_rectCaption.Height + maxBottom);
			}
			else
			{
				_rectBody = new Rectangle(_rectBody.Left, _rectBody.Top - maxBottom + yFade, _rectBody.Width, maxBottom);
				_rect = new Rectangle(_rect.Left, _rect.Top - maxBottom + yFade, _rect.Width,
					_rectCaption.Height + maxBottom);
			}

			// Links lay themselves out from the moved body, so their layouts are reset on every
			// step.
			foreach (C1TopicLink link in this.Links)
				link.InvalidateLayout();
		}

		/// <summary>
		/// Returns the height of the page caption.
		/// </summary>
		/// <returns>The caption height.</returns>
		private int GetCaptionHeight()
		{
			return GetDefaultCaptionHeight();
		}

		/// <summary>
		/// Returns the default height of the page caption.
		/// </summary>
		/// <returns>The caption height.</returns>
		private int GetDefaultCaptionHeight()
		{
			// The caption height is the top margin plus the tallest caption font plus a 4 pixel
			// bottom margin; with no image and a 15 pixel font that is 4 + 15 + 4 = 23.
			int vertSpace = this.GetTitleTopMargin() + this.GetTextHeight() + this.GetBottomMargin();
			return vertSpace;
		}

		/// <summary>
		/// Returns the height of the page body.
		/// </summary>
		/// <param name="width">The width available for the page.</param>
		/// <returns>The body height.</returns>
		private int GetBodyHeight(int width)
		{
			if (TopicBar == null)
				return 0;
			// Body height is the vertical page padding, plus every link's height at the padded
			// width, plus 2 pixels between each pair of links. Three links of 20 with padding 5
			// and 5 give 10 + 60 + 4 = 74. With no links only the padding remains.
			int res = TopicBar.PagePadding.Top + TopicBar.PagePadding.Bottom;
			int layoutRectRight = width - TopicBar.PagePadding.Left - TopicBar.PagePadding.Right;
			foreach (C1TopicLink link in this.Links)
				res += link.GetItemHeight(layoutRectRight);
			// Max keeps the gap term at zero for an empty collection.
			res += System.Math.Max(this.Links.Count - 1, 0) * 2;
			return res;
		}

		private Font GetTextFont()
		{
			if (TopicBar == null)
				return Control.DefaultFont;
			return this.GetCaptionStyle().Font;
		}

		private int TopMargin
		{
			get
			{
				return 6;
			}
		}

		private int TextHorzPadding
		{
			get
			{
				if (this.HasImage)
					return 5;
				return 3;
			}
		}

		private int GetTextTopOffset()
		{
			if (TopicBar == null)
				return 0;
			int res = 0;
			if (this.HasImage)
			{
				// The offset is where the title text starts: image width plus the spacing around
				// the image, or a fixed 10 pixel left padding when there is no image.
				res += TopicBar.ImageList.ImageSize.Width;
				res += this.GetImageToImageMargin() + this.GetImageLeftPadding();
			}
			else
				res += this.GetCaptionLeftPadding();
			return res;
		}

		private int GetTextHeight()
		{
			if (TopicBar == null)
				return 0;

			int height = 0;
			// The tallest of the normal, pressed and mouse-over fonts is used, so the caption does
			// not change height when the mouse hovers or presses it.
			if (this.SpecialStyle)
			{
				TopicPageStyle topicCaption = this.TopicBar.PageStyle.SpecialPage;
				height = topicCaption.NormalCaption.Font.Height;
				int fontHeight = topicCaption.PressedCaption.Font.Height;
				height = fontHeight > height ? fontHeight : height;
				fontHeight = topicCaption.MouseOverCaption.Font.Height;
				height = fontHeight > height ? fontHeight : height;
				return height;
			}
			else
			{
				TopicPageStyle topicCaption = this.TopicBar.PageStyle.NormalPage;
				height = topicCaption.NormalCaption.Font.Height;
				int fontHeight = topicCaption.PressedCaption.Font.Height;
				height = fontHeight > height ? fontHeight : height;
				fontHeight = topicCaption.MouseOverCaption.Font.Height;
				height = fontHeight > height ? fontHeight : height;
				return height;
			}
		}

		private bool HasImage
		{
			get
			{
				if (this.TopicBar == null)
					return false;
				// An image is shown only for an index inside the bar's image list; the page's own
				// ImageList is not used here.
				return (this.ImageIndex >= 0 && this.TopicBar.ImageList != null && this.TopicBar.ImageList.Images.Count > this.ImageIndex);
			}
		}
		private Rectangle ImageBounds
		{
			get
			{
				Rectangle rect = Rectangle.Empty;
				if (this.HasImage && TopicBar != null)
				{
					rect =
						new Rectangle(TitleBounds.Left + this.GetImageLeftPadding(), TitleBounds.Top + TopicBar.AutoScrollPosition.Y,
						System.Math.Max(TopicBar.ImageList.ImageSize.Width, TitleBounds.Height), TitleBounds.Height);
					if (TopicBar.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
						rect.X = TitleBounds.Right - this.GetImageLeftPadding() - System.Math.Max(TopicBar.ImageList.ImageSize.Width, TitleBounds.Height);
				}

				return rect;
			}
		}
		private Rectangle TextLayoutRect
		{
			get
			{
				int vertPad = this.GetTextVertPadding();
				// The width takes off the text start offset, 2 pixels padding on each side and 6 +
				// 16 pixels reserved at the other end. A 200 wide title with no image leaves 200 -
				// 4 - 10 - 22 = 164.
				int width = TitleBounds.Width - vertPad * 2 - this.GetTextTopOffset() - TopMargin - 16;
				Rectangle text = new Rectangle(TitleBounds.Left,
					TitleBounds.Top + this.GetTitleTopMargin() + TopicBar.AutoScrollPosition.Y,
					width, TitleBounds.Height);
				// In right-to-left mode the reserved 22 pixels come first and the text runs toward
				// the right edge.
				if (TopicBar.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
					text.X += TopMargin + 16;
				else
					text.X += this.GetTextTopOffset();
				return text;
			}
		}
		private int MeasureTextWidth()
		{
			if (TopicBar == null)
				return 0;
			// Measuring creates a Graphics for the bar on every call, so hit tests on the title
			// text have a measuring cost.
			using (Graphics g = _topicBar.CreateGraphics())
			{
				Size s = g.MeasureString(Text, this.GetTextFont()).ToSize();
				return s.Width;
			}
		}
		private Rectangle TextBounds
		{
			get
			{
				Rectangle area = this.TextLayoutRect;
				int measured = this.MeasureTextWidth();
				// The text bounds shrink to the measured text, so a click beside short text hits
				// the title, not the text.
				if (area.Width > measured)
					area.Width = measured;
				return area;
			}
		}

		private bool IsFocused()
		{
			// The title shows focus only when the bar has focus, ShowFocus is on, this page is
			// selected and no link on it holds focus.
			return _topicBar.Focused && this._topicBar.SelectedPage == this && _topicBar.SelectedPage.FocusedLink == null && _topicBar.ShowFocus;
		}

		private bool IsAnimating
		{
			get
			{
				// A page is animating while the bar's layout engine still holds it.
				return TopicBar != null && TopicBar.LayoutEngine.HasFadeFor(this);
			}
		}
		#endregion

		#region Actions
		private void OnClick()
		{
			this.Collapsed = !this.Collapsed;
		}

		private void Invalidate()
		{
			if (TopicBar == null)
				return;
			TopicBar.Invalidate();
		}
		private void InvalidateBounds()
		{
			if (TopicBar == null)
				return;
			TopicBar.Invalidate(new System.Drawing.Rectangle(TitleBounds.Left, TitleBounds.Top + this._topicBar.AutoScrollPosition.Y, TitleBounds.Width, TitleBounds.Height));
		}

		/// <summary>
		/// Repaints the part of the control below the page title, animating when enabled.
		/// </summary>
		private void Invalidate(bool fade, bool expanding)
		{
			if (TopicBar == null)
				return;
			Rectangle invalidRect =
				new Rectangle(this.PageBounds.Left, this.BodyBounds.Top + _topicBar.AutoScrollPosition.Y, this.PageBounds.Right, TopicBar.Bounds.Bottom);
			if (!TopicBar.AnimationEnabled && !(fade | expanding))
				TopicBar.Invalidate(invalidRect);

			else
			{
				if (TopicBar != null)
					TopicBar.LayoutEngine.StartFade(this, invalidRect);
			}
		}

		#endregion

		#region Painting details

		private int GetImageToImageMargin()
		{
			return 4;
		}

		private int GetTextVertPadding()
		{
			return 2;
		}

		private int GetImageLeftPadding()
		{
			return 3;
		}

		private int GetCaptionLeftPadding()
		{
			return 10;
		}

		private int GetBottomMargin()
		{
			return 4;
		}

		/// <summary>
		/// Returns the style of the page body.
		/// </summary>
		internal TopicPageStyle GetPageStyle()
		{
			if (this.SpecialStyle)
				return _topicBar.PageStyle.SpecialPage;
			else
				return _topicBar.PageStyle.NormalPage;
		}

		/// <summary>
		/// Returns the caption style with pressed or mouse over appearance.
		/// </summary>
		internal TopicPageCaptionStyle GetCaptionStyle()
		{
			TopicPageCaptionStyle appearance = _topicBar.PageStyle.NormalPage.NormalCaption;
			if (this.SpecialStyle)
			{
				appearance = _topicBar.PageStyle.SpecialPage.NormalCaption;
				// Pressed wins over mouse-over; the normal caption style is used when neither
				// applies.
				if (_captionPressed)
					appearance = _topicBar.PageStyle.SpecialPage.PressedCaption;
				if (!_captionPressed && _captionMouseOver)
					appearance = _topicBar.PageStyle.SpecialPage.MouseOverCaption;
			}
			else
			{
				if (_captionPressed)
					appearance = _topicBar.PageStyle.NormalPage.PressedCaption;
				if (!_captionPressed && _captionMouseOver)
					appearance = _topicBar.PageStyle.NormalPage.MouseOverCaption;
			}
			return appearance;
		}

		#endregion

		#region Layout reset
		/// <summary>
		/// Marks the layout of the page and its links as invalid.
		/// </summary>
		internal void ResetLayout()
		{
			_layoutValid = false;
			foreach (C1TopicLink link in this.Links)
				link.InvalidateLayout();
		}

		#endregion
	}
}
