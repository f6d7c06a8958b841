using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a topic page.
	/// </summary>
	[
	DefaultProperty("Text")
	]
	public class C1TopicPage
	{
		#region ** Fields

		ImageList _imageList = null;
		HorizontalAlignment _align = HorizontalAlignment.Left;
		int _imageIndex = -1;
		string _text = string.Empty;
		string _toolTipText = string.Empty;
		bool _collapsed = false;
		bool _specialStyle = false;
		bool _showButton = true;
		bool _pageVisible = true;
		bool _wrapText = true;
		C1TopicLinkCollection _links = null;
		C1TopicBar _topicBar = null;
		// mouse state of the caption
		bool _hoverState = false;
		bool _pressed = false;
		// bool indicating that bounds are calculated
		bool _boundsCalculated = false;
		// rectangles
		Rectangle _bounds;
		Rectangle _captionBounds;
		Rectangle _captionIndicatorBounds;
		Rectangle _bodyBounds;
		// link string format
		StringFormat _linkStringFormat = null;
		// tag
		object _tag = null;

		// current link
		C1TopicLink _currentLink = null;

		#endregion

		#region ** ctors

		/// <summary>
		/// Class constructor.
		/// </summary>
		public C1TopicPage()
		{
			PageVisible = true;
			_boundsCalculated = false;
			// The page keeps its own StringFormat, so alignment and wrap settings change only this
			// page's links.
			_linkStringFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			_linkStringFormat.FormatFlags = 0;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">Caption text.</param>
		public C1TopicPage(string text)
			: this()
		{
			// The constructors store values directly without invalidating. Unlike the Text setter,
			// they keep a null as given.
			_text = text;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">Caption text.</param>
		/// <param name="toolTipText">ToolTip text.</param>
		public C1TopicPage(string text, string toolTipText)
			: this(text)
		{
			_toolTipText = toolTipText;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">Caption text.</param>
		/// <param name="toolTipText">ToolTip text.</param>
		/// <param name="imageIndex">Index of the caption image.</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex)
			: this(text, toolTipText)
		{
			_imageIndex = imageIndex;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">Caption text.</param>
		/// <param name="toolTipText">ToolTip text.</param>
		/// <param name="imageIndex">Index of the caption image.</param>
		/// <param name="imageList"><see cref="ImageList"/> that contains the caption image.</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex, ImageList imageList)
			: this(text, toolTipText, imageIndex)
		{
			_imageList = imageList;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">Caption text.</param>
		/// <param name="toolTipText">ToolTip text.</param>
		/// <param name="imageIndex">Index of the caption image.</param>
		/// <param name="imageList"><see cref="ImageList"/> that contains the caption image.</param>
		/// <param name="collapsed">Value indicating whether the page is collapsed.</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex, ImageList imageList, bool collapsed)
			: this(text, toolTipText, imageIndex, imageList)
		{
			_collapsed = collapsed;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">Caption text.</param>
		/// <param name="toolTipText">ToolTip text.</param>
		/// <param name="imageIndex">Index of the caption image.</param>
		/// <param name="imageList"><see cref="ImageList"/> that contains the caption image.</param>
		/// <param name="collapsed">Value indicating whether the page is collapsed.</param>
		/// <param name="value">User data.</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex, ImageList imageList, bool collapsed, object value)
			: this(text, toolTipText, imageIndex, imageList, collapsed)
		{
			_tag = value;
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets the index of this page in the topic bar.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1TopicPage.Index", "Gets the index of this page in the topic bar."),
		Browsable(false)
		]
		public int Index
		{
			get
			{
				if (TopicBar == null) return -1;
				return TopicBar.Pages.IndexOf(this);
			}
        }

		/// <summary>
		/// Gets or sets the alignment of links on the page.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1TopicPage.Align", "Gets or sets the alignment of links on the page."),
		DefaultValue(HorizontalAlignment.Left)
		]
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
					RefreshStringFlags();
					RefreshBounds();
					InvalidateFull();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the page is collapsed or not.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		C1Description(typeof(CommandStrings), "C1TopicPage.Collapsed", "Gets or sets the value indicating whether the page is collapsed or not."),
		DefaultValue(false)
		]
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
					_collapsed = value;
					// The layout is updated before the events fire, so handlers see the new
					// bounds.
					Invalidate(value, !value);
					if (_collapsed) OnCollapse();
					else OnExpand();

				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the page has a special dark title.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1TopicPage.SpecialStyle", "Gets or sets the value indicating whether the page has a special dark title."),
		DefaultValue(false)
		]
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
					Invalidate(false, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the expand/collapse button is shown on the page title.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1TopicPage.ShowButton", "Gets or sets the value indicating whether the expand/collapse button is shown on the page title."),
		DefaultValue(true)
		]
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
					Invalidate(false, false);
				}
			}
		}

        /// <summary>
        /// Gets or sets the ImageList that contains the images shown in page links.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1TopicPage.ImageList", "Gets or sets the ImageList that contains the images shown in page links.")]
        public ImageList ImageList
		{
			get
			{
				return _imageList;
			}
			set
			{
				if (_imageList == value) return;
				_imageList = value;
				RefreshBounds();
				InvalidateFull();
			}
		}

		/// <summary>
		/// Designer hooks: the ImageList is serialized only when it is set.
		/// </summary>
		private bool ShouldSerializeImageList()
		{
			return (_imageList != null);
		}

		private void ResetImageList()
		{
			_imageList = null;
		}

		/// <summary>
		/// Gets or sets the index of the page title image in the topic bar’s ImageList.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1TopicPage.ImageIndex", "Gets or sets the index of the page title image in the topic bar’s ImageList."),
		DefaultValue(-1),
		Editor("C1.Win.CalviNix.Design.TopicPageImageIndexEditor, C1.Win.CalviNix.4.Design", typeof(UITypeEditor))
		]
		public int ImageIndex
		{
			get
			{
				return _imageIndex;
			}
			set
			{
				if (_imageIndex == value) return;
				_imageIndex = value;
				// The image changes the caption's margins, so the layout is refreshed.
				Invalidate(false, false);
			}
		}

		/// <summary>
		/// Gets the collection of links on the page.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		C1Description(typeof(CommandStrings), "C1TopicPage.Links", "Gets the collection of links on the page."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public C1TopicLinkCollection Links
		{
			get
			{
				if (_links == null) _links = new C1TopicLinkCollection(this);
				return _links;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the page.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1TopicPage.Text", "Gets or sets the caption of the page."),
		Localizable(true),
		DefaultValue("")
		]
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
					_text = value == null ? string.Empty : value;
					InvalidateCaption();
				}
			}
		}

		/// <summary>
		/// Gets or sets the tooltip text for the page.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1TopicPage.ToolTipText", "Gets or sets the tooltip text for the page."),
		Localizable(true),
		DefaultValue("")
		]
		public string ToolTipText
		{
			get
			{
				return _toolTipText;
			}
			set
			{
				if (_toolTipText != value)
				{
					_toolTipText = value == null ? string.Empty : value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the page is visible.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		C1Description(typeof(CommandStrings), "C1TopicPage.PageVisible", "Gets or sets the value indicating whether the page is visible."),
		DefaultValue(true)
		]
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
						_topicBar.RefreshBounds();
						_topicBar.Invalidate();
					}
				}
			}
		}

		internal bool IsPageVisible
		{
			get
			{
				// Invisible pages still take part in layout and hit testing in design mode when
				// ShowInvisibleItems is set.
				if (_topicBar != null && _topicBar.IsDesignMode && _topicBar.ShowInvisibleItems)
					return true;
				return _pageVisible;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether wide link texts wrap.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1TopicPage.WrapText", "Gets or sets the value indicating whether wide link texts wrap."),
		DefaultValue(true)
		]
		public bool WrapText
		{
			get { return _wrapText; }
			set
			{
				if (_wrapText != value)
				{
					_wrapText = value;
					RefreshStringFlags();
					if (TopicBar != null)
					{
						_topicBar.RefreshBounds();
						InvalidateFull();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets arbitrary data that can be associated with the page.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		C1Description(typeof(CommandStrings), "C1TopicPage.Tag", "Gets or sets arbitrary data that can be associated with the page."),
		DefaultValue(null),
		TypeConverter(typeof(StringConverter))
		]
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
		/// Gets the topic bar control this page belongs to.
		/// </summary>
		[
		Browsable(false)
		]
		public C1TopicBar TopicBar { get { return _topicBar; } }

		#endregion

		#region ** public methods

		/// <summary>
		/// Finds the first link on the page with the specified text.
		/// </summary>
		/// <param name="text">Text of the link to find.</param>
		/// <returns>The found <see cref="C1TopicLink"/>, or <see langword="null"/> if there is no such link.</returns>
		public C1TopicLink FindLink(string text)
		{
			foreach (C1TopicLink link in Links)
			{
				// The comparison is case-sensitive. Only the first match is returned.
				if (link.Text.CompareTo(text) == 0) return link;
			}
			return null;
		}

		/// <summary>
		/// Finds the first link on the page with the specified tag.
		/// </summary>
		/// <param name="value">Tag of the link to find.</param>
		/// <returns>The found <see cref="C1TopicLink"/>, or <see langword="null"/> if there is no such link.</returns>
		public C1TopicLink FindLinkByTag(object value)
		{
			foreach (C1TopicLink link in Links)
			{
				// A null value matches the first link whose Tag is null.
				if ((value == null && link.Tag == null) || (link.Tag != null && link.Tag.Equals(value))) return link;
			}
			return null;
		}

		/// <summary>
		/// Sets the <see cref="Collapsed"/> property to <see langword="true"/>.
		/// </summary>
		public void Collapse()
		{
			Collapsed = true;
		}

		/// <summary>
		/// Sets the <see cref="Collapsed"/> property to <see langword="false"/>.
		/// </summary>
		public void Expand()
		{
			Collapsed = false;
		}

		/// <summary>
		/// Performs actions associated with the page expanding.
		/// </summary>
		protected virtual void OnExpand()
		{
			if (_topicBar != null) _topicBar.OnPageExpanded(new C1TopicBarPageEventArgs(this));
		}

		/// <summary>
		/// Performs actions associated with the page collapsing.
		/// </summary>
		protected virtual void OnCollapse()
		{
			if (_topicBar != null) _topicBar.OnPageCollapsed(new C1TopicBarPageEventArgs(this));
		}

		#endregion

		#region ** public methods for maintaining current link

		/// <summary>
		/// Walks backwards from the link before the current one, skipping hidden and disabled
		/// links. With no current link it starts at the last link. Returns null when nothing
		/// qualifies.
		/// </summary>
		internal C1TopicLink GetPrevLink()
		{
			int i = Links.Count - 1;
			if (_currentLink != null) i = Links.IndexOf(_currentLink) - 1;

			while (i >= 0)
			{
				if (Links[i].IsLinkVisible && Links[i].Enabled) return Links[i];
				i--;
			}
			return null;
		}

		/// <summary>
		/// Walks forwards from the link after the current one, skipping hidden and disabled links.
		/// With no current link, or one not in Links, it starts at the first link.
		/// </summary>
		internal C1TopicLink GetNextLink()
		{
			int i = 0;
			if (_currentLink != null) i = Links.IndexOf(_currentLink) + 1;

			while (i < Links.Count)
			{
				if (Links[i].IsLinkVisible && Links[i].Enabled) return Links[i];
				i++;
			}
			return null;
		}

		/// <summary>
		/// Represents currently focused link.
		/// </summary>
		internal C1TopicLink CurrentLink
		{
			get
			{
				return _currentLink;
			}
			// This setter assumes the page belongs to a topic bar.
			set
			{
				_currentLink = value;
				_topicBar.Invalidate();
			}
		}
		#endregion

		#region ** internal methods
		/// <summary>
		/// Retrieves information about a hit test on the page.
		/// </summary>
		/// <param name="p">A <see cref="Point"/> that specifies coordinates of the point to test.</param>
		/// <returns>A <see cref="C1TopicBarHitTestInfo"/> object which contains information about the result of the test.</returns>
		internal C1TopicBarHitTestInfo HitTest(Point p)
		{
			// The checks below override one another, so text beats image, image beats indicator,
			// and indicator beats plain title. A hit on a link is returned in preference to any
			// page result.
			C1TopicBarHitTestTypeEnum type = C1TopicBarHitTestTypeEnum.None;
			if (IsPageVisible)
			{
				if (Bounds.Contains(p))
				{
					if (!Collapsed && BodyBounds.Contains(p))
					{
						type = C1TopicBarHitTestTypeEnum.PageBody;
					}
					else
					{
						type = C1TopicBarHitTestTypeEnum.PageTitle;
						if (CaptionIndicatorBounds.Contains(p)) type = C1TopicBarHitTestTypeEnum.PageTitleIndicator;
						if (ImageRect.Contains(p)) type = C1TopicBarHitTestTypeEnum.PageTitleImage;
						if (TextActualRect.Contains(p)) type = C1TopicBarHitTestTypeEnum.PageTitleText;
					}
					foreach (C1TopicLink link in Links)
					{
						C1TopicBarHitTestInfo info = link.HitTest(p);
						if (info.Type != C1TopicBarHitTestTypeEnum.None) return info;
					}
				}
			}

			return new C1TopicBarHitTestInfo(type, this, null);
		}

		/// <summary>
		/// The image comes from the topic bar's ImageList, not from this page's ImageList property.
		/// An out-of-range index yields null.
		/// </summary>
		internal Image Image
		{
			get
			{
				if (TopicBar != null
					&& TopicBar.ImageList != null
					&& _imageIndex >= 0 && _imageIndex < TopicBar.ImageList.Images.Count)
				{
					return TopicBar.ImageList.Images[_imageIndex];
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the <see cref="StringFormat"/> object that specifies link text alignment and formatting.
		/// </summary>
		internal StringFormat LinkStringFormat
		{
			get {return _linkStringFormat; }
		}

		#region ** internal methods for invalidation

		/// <summary>
		/// Invalidates all part of they page.
		/// </summary>
		/// <param name="collapse">Value indicating whether collapsing animation is going to begin.</param>
		/// <param name="expand">Value indicating whether expanding animation is going to begin.</param>
		internal void Invalidate(bool collapse, bool expand)
		{
			// Bounds are refreshed before anything is invalidated, so the repaint uses the layout
			// for the new state.
			if (TopicBar == null) return;

			_topicBar.RefreshBounds();
			// With animation on, only the caption is repainted at once. The body is handed to the
			// animation service.
			if ((TopicBar.Animate) && (collapse | expand))
			{
				InvalidateCaption();
				InvalidateBody(collapse, expand);
			}
			else
			{
				InvalidateFull();
			}
		}

        #endregion

        #region ** internal methods for processing mouse events

        /// <summary>
        /// Processes mouse leave.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Unused argument and view depended")]
        internal void OnMouseLeave(EventArgs e)
        {
            HoverCaptionState = false;
            if (Collapsed != true)
            {
                foreach (C1TopicLink link in Links) link.OnMouseLeave(e);
            }
        }

        /// <summary>
        /// Processes mouse move.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        /// <returns>A <see cref="Boolean"/> indicating whether one of the links has processed the <paramref name="e"/>.</returns>
        internal bool OnMouseMove(MouseEventArgs e)
        {
            if (!IsPageVisible || TopicBar == null) return false;

            bool oldHoverState = HoverCaptionState;
            bool handled;

            // The mouse handlers subtract AutoScrollPosition.Y, which is zero or negative, to turn
            // client coordinates into the content coordinates used by CaptionBounds.
            HoverCaptionState = CaptionBounds.Contains(e.X, e.Y - TopicBar.AutoScrollPosition.Y);
            if (HoverCaptionState != oldHoverState) _topicBar.OnHoverStateChange(HoverCaptionState);
            if (HoverCaptionState && !oldHoverState)
            {
                _topicBar.SetToolTipText(_toolTipText);
            }

            handled = HoverCaptionState;

            if (Collapsed != true)
            {
                // Every link gets OnMouseMove, also once something has handled the move.
                foreach (C1TopicLink link in Links) handled = link.OnMouseMove(e) || handled;
            }

            return handled;
        }

        /// <summary>
        /// Gets a page's parts that contains tuple <paramref name="x"/> and <paramref name="y"/> coordinates.
        /// </summary>
        /// <param name="x">The x-coordinate of the point which page part is evaluated.</param>
        /// <param name="y">The y-coordinate of the point which page part is evaluated.</param>
        /// <returns>A Page's part that contains tuple <paramref name="x"/> and <paramref name="y"/> coordinates if found.</returns>
        internal object GetHotArea(int x, int y)
        {
            if (!IsPageVisible || TopicBar == null) return null;

            bool contains = Bounds.Contains(x, y - TopicBar.AutoScrollPosition.Y);

            if (contains && Collapsed != true)
            {
                foreach (C1TopicLink link in Links)
                {
                    if (link.Bounds.Contains(x, y - TopicBar.AutoScrollPosition.Y)) return link;
                }
            }

            return contains ? (object)this : null;
        }

        /// <summary>
        /// Processes mouse down.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        internal void OnMouseDown(MouseEventArgs e)
        {
            if (!IsPageVisible || TopicBar == null) return;

            // Clearing the current link moves the focus cue to this page's caption.
            if ( CaptionBounds.Contains(e.X, e.Y - TopicBar.AutoScrollPosition.Y) && !_topicBar.IsDesignMode
                && (e.Button == MouseButtons.Left) )
            {
                _currentLink = null;
                _topicBar.CurrentPage = this;
                PressedCaptionState = true;
            }
        }

        /// <summary>
        /// Processes mouse up.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        /// <returns>A <see cref="Boolean"/> indicating whether one of the links has processed the <paramref name="e"/>.</returns>
        internal bool OnMouseUp(MouseEventArgs e)
        {
            if (!IsPageVisible || TopicBar == null) return false;

            if (CaptionBounds.Contains(e.X, e.Y - TopicBar.AutoScrollPosition.Y))
            {
                // Selection happens for any button and also in design mode. Only a left click
                // outside design mode toggles Collapsed.
                _topicBar.Selected = this;
                
                if (!_topicBar.IsDesignMode && (e.Button == MouseButtons.Left) )
                {
                    OnCaptionMouseUp();
                    PressedCaptionState = false;
                }
            }
            else
            {
                // Links only see the mouse-up when it falls outside the caption and the page is
                // expanded. The first link that handles it stops the loop.
                if (Collapsed != true)
                {
                    foreach (C1TopicLink link in Links)
                    {
                        if (link.OnMouseUp(e)) return true;
                    }
                }
            }
            return false;
        }

		#endregion

		#region ** internal methods for page painting
		/// <summary>
		/// Paint the page.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		internal void Paint(PaintEventArgs e)
		{
			if (IsPageVisible)
			{
				PaintTitle(e);
				if ((Collapsed != true) || (IsAnimating)) PaintBody(e);
			}
		}
		#endregion

		#region ** internal method for height calculation

		/// <summary>
		/// Height uses the topic bar's client width minus its horizontal padding, the same width
		/// CalculateBounds uses.
		/// </summary>
		internal int GetPageHeight()
		{
			if (!IsPageVisible || TopicBar == null) return 0;

			int retVal = CalculateCaptionHeight();
			if (!Collapsed)
			{
				int width = _topicBar.ClientSize.Width - (_topicBar.Padding.Left + _topicBar.Padding.Right);
				retVal += CalculateBodyHeight(width);
			}
			return retVal;
		}



        #endregion
        #endregion

        #region ** internal methods
        /// <summary>
        /// Design-time naming starts at number 1. CheckRepeat raises the number until no page
        /// shares the text, ignoring case.
        /// </summary>
        internal void SetDefaultText()
		{
			string s = Text;
			if (string.IsNullOrEmpty(s))
			{
				s = string.Format(CommandStrings.Strings.DsgnPageTextFmt, 1);
				CheckRepeat(ref s, 1);
				if (s != Text) Text = s;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "s")]
		private void CheckRepeat(ref string s, int num)
		{
			// On a match it restarts with the next number and then keeps scanning the remaining
			// pages against the new text.
			foreach (C1TopicPage p in _topicBar.Pages)
			{
				if (p.Text != null && p.Text.ToUpper() == s.ToUpper())
				{
					s = string.Format(CommandStrings.Strings.DsgnPageTextFmt, num + 1);
					CheckRepeat(ref s, num + 1);
				}
			}
		}

		/// <summary>
		/// Internal method. Sets the topic bar this page belongs to.
		/// </summary>
		/// <param name="topicBar">A <see cref="C1TopicBar"/> object.</param>
		internal void SetInCollection(C1TopicBar topicBar)
		{
			_topicBar = topicBar;
		}

		internal void RefreshBounds()
		{
			_boundsCalculated = false;
			foreach (C1TopicLink link in Links) link.RefreshBounds();
		}

		internal Rectangle Bounds
		{
			get
			{
				if (_boundsCalculated != true) CalculateBounds();
				return _bounds;
			}
		}

		internal Rectangle CaptionBounds
		{
			get
			{
				if (_boundsCalculated != true) CalculateBounds();
				return _captionBounds;
			}
		}

		internal Rectangle CaptionIndicatorBounds
		{
			get
			{
				if (_boundsCalculated != true) CalculateBounds();
				return _captionIndicatorBounds;
			}
		}

		internal Rectangle BodyBounds
		{
			get
			{
				if (_boundsCalculated != true) CalculateBounds();
				return _bodyBounds;
			}
		}

		internal bool HoverCaptionState
		{
			get { return _hoverState; }
			// Leaving hover also clears the pressed state, so a press dragged off the caption does
			// not stay pressed.
			set
			{
				bool update = (_hoverState != value);
				_hoverState = value;
				if (_hoverState != true) _pressed = false;
				if (update) InvalidateCaption();
			}
		}
		internal bool PressedCaptionState
		{
			get { return _pressed; }
			set
			{
				bool update = (_pressed != value);
				_pressed = value;
				if (update) InvalidateCaption();
			}
		}		

        /// <summary>
        /// In right-to-left layout, Left and Right are swapped. Center is unchanged.
        /// </summary>
        internal HorizontalAlignment AlignInternal
        {
			get
			{
				if (TopicBar == null || TopicBar.RightToLeft != RightToLeft.Yes) return _align;

				if (_align == HorizontalAlignment.Left)
					return HorizontalAlignment.Right;
				if (_align == HorizontalAlignment.Right)
					return HorizontalAlignment.Left;
				return _align;
			}
        }
		#endregion

		#region ** private methods
		/// <summary>
		/// Performs actions associated with clicking on a page caption.
		/// Toggles the <see cref="Collapsed"/> property.
		/// </summary>
		private void OnCaptionMouseUp()
		{
			Collapsed = !Collapsed;
		}
		#region ** methods for invalidate

		private void InvalidateFull()
		{
			if (TopicBar == null) return;
			_topicBar.Invalidate();
		}

		private void InvalidateCaption()
		{
			if (TopicBar == null) return;
			_topicBar.Invalidate(new System.Drawing.Rectangle(CaptionBounds.Left, CaptionBounds.Top + _topicBar.AutoScrollPosition.Y, CaptionBounds.Width, CaptionBounds.Height));
		}

		private void InvalidateBody(bool collapse, bool expand)
		{
			if (TopicBar == null) return;
			// The area reaches down to the bottom of the topic bar, so the pages below this one
			// repaint as well.
			Rectangle invRect = new Rectangle(Bounds.Left, BodyBounds.Top + _topicBar.AutoScrollPosition.Y, Bounds.Right, TopicBar.Bounds.Bottom);
			if (TopicBar.Animate == false && (collapse | expand) == false)
				TopicBar.Invalidate(invRect);
			else
				TopicBar?.AnimationService.StartAnimation(this, invRect);
		}
		#endregion

		#region ** methods for bounds calculation

		/// <summary>
		/// Lays out the page in content (unscrolled) coordinates. Each page's top is the previous
		/// page's bottom, which makes this recursive through the earlier pages. An invisible page
		/// gets zero height, and the page after it gets no PageOffset gap.
		/// </summary>
		private void CalculateBounds()
		{
			if (TopicBar == null) return;

			// calculate width
			int x = TopicBar.Padding.Left;
			int width = TopicBar.ClientSize.Width - (TopicBar.Padding.Left + TopicBar.Padding.Right);

			// calculate Y
			int top;
			// Index is -1 for a page that is not in a topic bar, so a detached page also starts at
			// the top padding.
			if (Index <= 0) top = TopicBar.ClientRectangle.Top + TopicBar.Padding.Top;
			else
			{
				C1TopicPage prevPage = TopicBar.Pages[Index - 1];
				top = prevPage.Bounds.Bottom;
				if (prevPage.IsPageVisible) top += TopicBar.PageOffset;
			}

			// calculate height
			int captionHeight = 0;
			int bodyHeight = 0;
			if (IsPageVisible)
			{
				captionHeight = CalculateCaptionHeight();
				if (!Collapsed) bodyHeight = CalculateBodyHeight(width);
			}

			// calculate bounds
			_bounds = new Rectangle(x, top, width, captionHeight + bodyHeight);
			_captionBounds = new Rectangle(x, top, width, captionHeight);

			Rectangle captionIndBounds = _captionBounds;
			if (ShowButton)
			{
				// Only the indicator rectangle is shifted by the scroll offset, so it is held in
				// client coordinates while the caption and body rectangles stay in content
				// coordinates.
				captionIndBounds.Y = captionIndBounds.Y + _topicBar.AutoScrollPosition.Y;

				// The indicator is a square as wide as the caption is high. It sits at the left
				// edge in right-to-left layout and at the right edge otherwise.
				if (TopicBar.RightToLeft == RightToLeft.Yes)
					captionIndBounds = new Rectangle(captionIndBounds.Left, captionIndBounds.Top, captionIndBounds.Height, captionIndBounds.Height);
				else
					captionIndBounds = new Rectangle(captionIndBounds.Right - captionIndBounds.Height, captionIndBounds.Top, captionIndBounds.Height, captionIndBounds.Height);
			}
			else
			{
				// An empty rectangle contains no point, so hit testing never reports the indicator
				// when the button is hidden.
				captionIndBounds = Rectangle.Empty;
			}
			_captionIndicatorBounds = captionIndBounds;

			_bodyBounds = new Rectangle(x, top + captionHeight, width, bodyHeight);

			_boundsCalculated = true;
		}
		#endregion
		#region ** animation section
		private int MaxHeight { get { return Bounds.Height; } }

		private int MinHeight { get { return CaptionBounds.Height; } }

		/// <summary>
		/// Fraction of the body showing below the caption, clamped to the range 0 to 1.
		/// </summary>
		double PercentExpanded
		{
			get
			{
				int fullBodyHeight = BodyBounds.Height;
				double retVal = (double)((CaptionBounds.Bottom + 1) - BodyBounds.Top) / fullBodyHeight;
				if (retVal > 1) retVal = 1;
				if (retVal < 0) retVal = 0;
				return retVal;
			}
		}

		/// <summary>
		/// Animation step for the body. The body keeps its full height and only its top moves,
		/// while painting is clipped so the overflow stays hidden. Example: full body height 100
		/// and animeVisiblePersent 0.3 give an offset of 30. When collapsing, the top moves up by
		/// 30. When expanding, it moves up by 100 - 30 = 70, so the body slides down as the
		/// percentage grows.
		/// </summary>
		internal void RecalcBounds(double animeVisiblePersent)
		{
			int fullBodyHeight = CalculateBodyHeight(BodyBounds.Width);
			int needed_body_offset = (int)(fullBodyHeight * animeVisiblePersent);

			if (Collapsed == true)
			{
				_bodyBounds = new Rectangle(_bodyBounds.Left, _bodyBounds.Top - needed_body_offset, _bodyBounds.Width, fullBodyHeight);
				_bounds = new Rectangle(_bounds.Left, _bounds.Top - needed_body_offset, _bounds.Width, _captionBounds.Height + fullBodyHeight);
			}
			else
			{
				_bodyBounds = new Rectangle(_bodyBounds.Left, _bodyBounds.Top - fullBodyHeight + needed_body_offset, _bodyBounds.Width, fullBodyHeight);
				_bounds = new Rectangle(_bounds.Left, _bounds.Top - fullBodyHeight + needed_body_offset, _bounds.Width, _captionBounds.Height + fullBodyHeight);
			}

			// Link rectangles are derived from the page rectangles, so they must be recalculated
			// after every animation step.
			foreach (C1TopicLink link in Links) 
				link.RefreshBounds();
		}
		#endregion

		#region ** methods for height calculation
		private int CalculateCaptionHeight()
		{
			return CalculateCaptionTextHeight();
		}

		private int CalculateCaptionTextHeight()
		{
			// Example: with no image it is 4 + font height + 4, and with an image 7 + font height
			// + 4.
			return GetCaptionTextTopMargin() + GetCaptionTextHeight() + GetCaptionTextBottomMargin();
		}

		private int CalculateBodyHeight(int width)
		{
			if (TopicBar == null) return 0;

			// Body height is the page padding plus each link's height at the width left inside the
			// horizontal padding.
			int retVal = TopicBar.PagePadding.Top + TopicBar.PagePadding.Bottom;
			int linkWidth = width - TopicBar.PagePadding.Left - TopicBar.PagePadding.Right;
			foreach (C1TopicLink link in Links) retVal += link.GetLinkHeight(linkWidth);
			// Links are separated by 2 pixels. For example, 3 links add 4 pixels, and 0 or 1 link
			// add nothing.
			retVal += Math.Max(Links.Count - 1, 0) * 2;

			return retVal;
		}
		#endregion

		#region ** methods for layout calculation

		private Font GetTitleFont()
		{
			if (TopicBar == null) return Control.DefaultFont;
			return GetCurrentPageTitleStyle().Font;
		}

	    private int GetIndMarginRight { get { return 6; } }
	    private int GetIndMarginBottom { get { return HasImage ? 5 : 3; } }

        /// <summary>
        /// Horizontal offset of the caption text. Example: with a 16-pixel image it is 16 + 4 + 3 =
        /// 23, and with no image it is 10.
        /// </summary>
        private int GetCaptionTextOfs()
		{
			if (TopicBar == null) return 0;

			int retVal = 0;
			if (HasImage)
			{
				retVal += TopicBar.ImageList.ImageSize.Width;
				retVal += GetCaptionImageTextSpacing() + GetCaptionImgMargin();
			}
			else retVal += GetCaptionTextMargin();

			return retVal;
		}

		/// <summary>
		/// Uses the tallest of the normal, pressed and mouse-over fonts, so the caption height does
		/// not change on hover or press.
		/// </summary>
		private int GetCaptionTextHeight()
		{
			if (TopicBar == null) return 0;

			if (SpecialStyle)
			{
				TopicPageStyle style = _topicBar.PageStyle.SpecialPage;
				int retVal = style.NormalCaption.Font.Height;
				int curFontHeight = style.PressedCaption.Font.Height;
				retVal = (curFontHeight > retVal) ? curFontHeight : retVal;
				curFontHeight = style.MouseOverCaption.Font.Height;
				retVal = (curFontHeight > retVal) ? curFontHeight : retVal;
				return retVal;
			}
			else
			{
				TopicPageStyle style = _topicBar.PageStyle.NormalPage;
				int retVal = style.NormalCaption.Font.Height;
				int curFontHeight = style.PressedCaption.Font.Height;
				retVal = (curFontHeight > retVal) ? curFontHeight : retVal;
				curFontHeight = style.MouseOverCaption.Font.Height;
				retVal = (curFontHeight > retVal) ? curFontHeight : retVal;
				return retVal;
			}
		}

		/// <summary>
		/// True only when ImageIndex is a valid index into the topic bar's ImageList.
		/// </summary>
		private bool HasImage
		{
			get
			{
				if (TopicBar == null) return false;
				return ((ImageIndex >= 0)
					&& (TopicBar.ImageList != null)
					&& (TopicBar.ImageList.Images.Count > ImageIndex));
			}
		}

        private Rectangle ImageRect
        {
            get
            {
                Rectangle retVal = Rectangle.Empty;

                // first calculate bounds
                if (HasImage && TopicBar != null)
                {
                    // The image area is at least as wide as the caption is high. In right-to-left
                    // layout it is mirrored against the right edge.
                    retVal = new Rectangle(CaptionBounds.Left + GetCaptionImgMargin(),
                        CaptionBounds.Top + TopicBar.AutoScrollPosition.Y,
                        Math.Max(TopicBar.ImageList.ImageSize.Width, CaptionBounds.Height),
                        CaptionBounds.Height);

                    if (TopicBar.RightToLeft == RightToLeft.Yes)
                    {
                        retVal.X = CaptionBounds.Right - GetCaptionImgMargin() - Math.Max(TopicBar.ImageList.ImageSize.Width, CaptionBounds.Height);
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Text area in client coordinates. The 6 + 16 pixels are reserved for the indicator.
        /// Example: a 200-pixel caption with no image gives 200 - 2*2 - 10 - 6 - 16 = 164. In
        /// right-to-left layout the text starts after the indicator space instead of after the
        /// image offset.
        /// </summary>
        private Rectangle TextRect
		{
			get
			{
				int captionPadding = GetCaptionPadding();
				int width = CaptionBounds.Width - captionPadding * 2 - GetCaptionTextOfs() - GetIndMarginRight - 16;

				var resizeBounds = new Rectangle(CaptionBounds.Left, CaptionBounds.Top + GetCaptionTextTopMargin() + TopicBar.AutoScrollPosition.Y,
								width, CaptionBounds.Height);

				if (TopicBar.RightToLeft == RightToLeft.Yes)
					resizeBounds.X += GetIndMarginRight + 16;
				else
					resizeBounds.X += GetCaptionTextOfs();

				return resizeBounds;
			}
		}

		private int GetTextWidth()
		{
			if (TopicBar == null) return 0;

			// Creates and disposes a Graphics on every call, and every text hit test goes through
			// here.
			using (Graphics g = _topicBar.CreateGraphics())
			{
				SizeF sz = g.MeasureString(Text, GetTitleFont());
				Size si = sz.ToSize();
				return si.Width;
			}
		}

		/// <summary>
		/// Narrowed to the measured text width, so a click on the empty part of the caption counts
		/// as title rather than text.
		/// </summary>
		private Rectangle TextActualRect
		{
			get
			{
				Rectangle retVal = TextRect;
				int length = GetTextWidth();
				if (retVal.Width > length) retVal.Width = length;
				return retVal;
			}
		}
		#endregion

		private bool IsDrawFocusCues()
		{
			return (_topicBar.Focused && _topicBar.CurrentPage == this && _topicBar.CurrentPage.CurrentLink == null
			        && _topicBar.ShowFocus);
		}

		private bool IsAnimating
		{
			get
			{
				return TopicBar != null && this.TopicBar.AnimationService.IsAnimatingPage(this);
			}
		}

		#region ** painting

		private void PaintTitle(PaintEventArgs e)
		{
			if (TopicBar == null) return;
			PaintTitleBackground(e);
			PaintTitleIndicator(e);
			PaintTitleImage(e);
			PaintTitleText(e);

			if (IsDrawFocusCues())
			{
				var rectangle = CaptionBounds;
				rectangle.Offset(-_topicBar.HorizontalScroll.Value, -_topicBar.VerticalScroll.Value);
				System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, rectangle);
			}

			// Once the title is painted, the clip is restricted to the area below the caption.
			// This keeps an animating body from drawing over the caption.
			if (TopicBar.IsDesignMode == false && IsAnimating)
			{
				// restrict clip to the body region
				using (Region clipReg = new Region(new Rectangle(CaptionBounds.Left, CaptionBounds.Bottom + TopicBar.AutoScrollPosition.Y, CaptionBounds.Width, _topicBar.Bounds.Height)))
				{
					e.Graphics.Clip = clipReg;
				}
			}
		}

		private void PaintBody(PaintEventArgs e)
		{
			PaintBodyBackground(e);
			PaintBodyBorder(e);
			
			// The clip is saved here and restored after the links are painted, so later pages
			// paint unclipped.
			RectangleF savedClip = e.Graphics.ClipBounds;
			if (IsAnimating == true)
			{
				RectangleF cClip = new RectangleF(savedClip.Location, BodyBounds.Size);
				e.Graphics.SetClip(cClip);
			}

			foreach (C1TopicLink link in Links) link.Paint(e);

			if (IsAnimating == true)
				e.Graphics.SetClip(savedClip);
		}

		private void PaintTitleBackground(PaintEventArgs e)
		{
			Rectangle rect = CaptionBounds;
			rect.Y = rect.Y + _topicBar.AutoScrollPosition.Y;

			if (e.ClipRectangle.IntersectsWith(rect))
			{
				TopicPageCaptionStyle style = GetCurrentPageTitleStyle();
				TopicBar.Renderer.DrawPageTitleBackground(TopicBar, e.Graphics, rect, SpecialStyle,
					HoverCaptionState || IsDrawFocusCues(), PressedCaptionState,
					style.ShouldSerializeBackgroundColor() == false, style.BackgroundColor);
			}
		}

		private void PaintTitleImage(PaintEventArgs e)
		{
			if (HasImage) TopicBar.Renderer.DrawPageImage(e.Graphics, this, ImageRect);
		}

		private void PaintTitleText(PaintEventArgs e)
		{
			TopicPageCaptionStyle style = GetCurrentPageTitleStyle();
			if (e.ClipRectangle.IntersectsWith(TextRect))
			{
				TopicBar.Renderer.DrawPageTitleText(TopicBar, e.Graphics, TextRect, Text, style.Font, style.ForeColor,
					TopicBar.TitleStringFormat, SpecialStyle, HoverCaptionState || IsDrawFocusCues());
			}
		}

		private void PaintTitleIndicator(PaintEventArgs e)
		{
			if (ShowButton == false) return;

			Rectangle rect = CaptionIndicatorBounds;
			if (e.ClipRectangle.IntersectsWith(rect))
			{
				TopicPageCaptionStyle style = GetCurrentPageTitleStyle();
				TopicBar.Renderer.DrawPageIndicator(TopicBar, e.Graphics, rect, SpecialStyle,
					Collapsed, HoverCaptionState || IsDrawFocusCues(),
					style.ShouldSerializeArrowColor() == false, style.ArrowColor);
			}
		}

		private void PaintBodyBackground(PaintEventArgs e)
		{
			Rectangle rect = new Rectangle(BodyBounds.Left, BodyBounds.Top - 1 + TopicBar.AutoScrollPosition.Y, BodyBounds.Width, BodyBounds.Height + 1);
			Rectangle prect = new Rectangle(0, CaptionBounds.Bottom + TopicBar.AutoScrollPosition.Y, _topicBar.Bounds.Width, _topicBar.Bounds.Height - TopicBar.AutoScrollPosition.Y);

			if (e.ClipRectangle.IntersectsWith(rect))
			{
				TopicPageStyle style = GetCurrentPageStyle();
				TopicBar.Renderer.DrawPageBodyBackground(TopicBar, e.Graphics, rect, prect, SpecialStyle,
					style.ShouldSerializeBackgroundColor() == false, style.BackgroundColor);
			}
		}

		private void PaintBodyBorder(PaintEventArgs e)
		{
			Rectangle rect = new Rectangle(BodyBounds.Left, BodyBounds.Top - 1 + TopicBar.AutoScrollPosition.Y, BodyBounds.Width, BodyBounds.Height + 1);
			if (e.ClipRectangle.IntersectsWith(rect))
			{
				TopicPageStyle style = GetCurrentPageStyle();
				TopicBar.Renderer.DrawPageBorder(TopicBar, e.Graphics, rect, SpecialStyle,
					style.ShouldSerializeBorderColor() == false, style.BorderColor);
			}
		}
		#endregion

		#endregion

		#region ** internal methods for color and metrics evaluation

		/// <summary>
		/// Marks the bounds for lazy recalculation on the next access to Bounds, CaptionBounds or
		/// BodyBounds.
		/// </summary>
		internal void ResetBoundsFlags()
		{
			_boundsCalculated = false;
			
			foreach (C1TopicLink link in Links) link.RefreshBounds();
		}

		/// <summary>
		/// Wrapped text is never trimmed. Unwrapped text is cut with an ellipsis.
		/// </summary>
		internal void RefreshStringFlags()
		{
			switch (AlignInternal)
			{
				case HorizontalAlignment.Left:
					_linkStringFormat.Alignment = StringAlignment.Near;
					break;
				case HorizontalAlignment.Right:
					_linkStringFormat.Alignment = StringAlignment.Far;
					break;
				case HorizontalAlignment.Center:
					_linkStringFormat.Alignment = StringAlignment.Center;
					break;
			}
			_linkStringFormat.FormatFlags = (WrapText == true) ? 0 : StringFormatFlags.NoWrap;
			if (WrapText) _linkStringFormat.Trimming = StringTrimming.None;
			else _linkStringFormat.Trimming = StringTrimming.EllipsisCharacter;
		}
		#endregion

		#region ** internal methods for cascade sizes
		private int GetCaptionImageTextSpacing() { return 4; }

		private int GetCaptionPadding() { return 2; }

		private int GetCaptionImgMargin() { return 3; }

		private int GetCaptionTextMargin() { return 10; }

		private int GetCaptionTextTopMargin() { return (HasImage ? 7 : 4); }

		private int GetCaptionTextBottomMargin() { return 4; }
		#endregion

		#region ** apearance

		internal TopicPageStyle GetCurrentPageStyle()
		{
			if (SpecialStyle) return _topicBar.PageStyle.SpecialPage;
			return _topicBar.PageStyle.NormalPage;
		}

		/// <summary>
		/// A pressed caption takes precedence over mouse-over. Neither applies when the caption is
		/// idle.
		/// </summary>
		internal TopicPageCaptionStyle GetCurrentPageTitleStyle()
		{
			TopicPageCaptionStyle style = _topicBar.PageStyle.NormalPage.NormalCaption;
			if (SpecialStyle)
			{
				style = _topicBar.PageStyle.SpecialPage.NormalCaption;
				if (_pressed) style = _topicBar.PageStyle.SpecialPage.PressedCaption;
				if (!_pressed && _hoverState) style = _topicBar.PageStyle.SpecialPage.MouseOverCaption;
			}
			else
			{
				if (_pressed) style = _topicBar.PageStyle.NormalPage.PressedCaption;
				if (!_pressed && _hoverState) style = _topicBar.PageStyle.NormalPage.MouseOverCaption;
			}

			return style;
		}

		#endregion
	}
}
