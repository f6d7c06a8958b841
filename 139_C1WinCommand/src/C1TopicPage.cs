/*
 * Models one collapsible page of a topic bar: a caption row with an optional image, text and
 * expand/collapse indicator, above a body of links. The layout rectangles are computed lazily from
 * the owning bar's padding, the bottom of the previous page and the caption font heights, and they
 * stay cached until RefreshBounds or ResetBoundsFlags clears the flag. The bar forwards mouse
 * input through OnMouseMove, OnMouseDown and OnMouseUp, which update the hover and pressed caption
 * state, toggle Collapsed when the left button is released over the caption, and pass the event on
 * to the links. Changing Collapsed goes through Invalidate, which either repaints the whole bar or
 * hands the body area to the bar's animation service; during an animation RecalcBounds shifts the
 * body and Paint clips it. Until SetInCollection attaches a bar, heights come out as zero,
 * rectangles stay empty and invalidation is skipped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// Defines a page for the <b>C1TopicBar</b> control.
	/// </summary>
	[DefaultProperty("Text")]
    public class C1TopicPage
    {
		#region fields

		/// <summary>
		/// Setting this triggers a relayout, but the title image itself is resolved against the
		/// owning bar's ImageList (see Image and HasImage), not against this field.
		/// </summary>
		private System.Windows.Forms.ImageList _imageList;
		/// <summary>
		/// -1 means the page has no image; HasImage also requires the index to fall inside the
		/// bar's image count.
		/// </summary>
		private int _imageIndex = -1;
		private HorizontalAlignment _align;
		private bool _collapsed;
		private bool _specialStyle;
		private bool _showButton = true;
		private string _text = string.Empty;
		private string _toolTipText = string.Empty;
		private C1TopicLinkCollection _links;
		private C1TopicBar _topicBar;
		/// <summary>
		/// Hover and pressed drive the choice of caption style; losing hover also clears _pressed,
		/// so a press never outlives the hover.
		/// </summary>
		private bool _hoverState;
		private bool _pressed;
		private bool _pageVisible = true;
		private bool _wrapText = true;
		/// <summary>
		/// Cache flag for the four rectangles below. Every bounds getter recalculates all of them
		/// on its first read after the flag is cleared.
		/// </summary>
		private bool _boundsCalculated;
		/// <summary>
		/// These are content coordinates that ignore scrolling. Consumers add AutoScrollPosition.Y,
		/// which is zero or negative, to convert them to client coordinates.
		/// </summary>
		private Rectangle _bounds;
		private Rectangle _captionBounds;
		/// <summary>
		/// Unlike the other three rectangles, this one is stored already shifted by the scroll
		/// offset (see CalculateBounds).
		/// </summary>
		private Rectangle _captionIndicatorBounds;
		private Rectangle _bodyBounds;
		/// <summary>
		/// This is a private copy, because RefreshStringFlags mutates alignment, flags and
		/// trimming, and those changes must not reach the shared GenericDefault instance.
		/// </summary>
		private StringFormat _linkStringFormat;
		private object _tag;
		/// <summary>
		/// The keyboard-focused link. Null means the caption itself holds the focus, which
		/// IsDrawFocusCues requires before it draws the focus rectangle.
		/// </summary>
		private C1TopicLink _currentLink;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		public C1TopicPage()
        {
			PageVisible = true;
			_boundsCalculated = false;

			// StringFormat is mutable, so the generic default is cloned. Clone returns object,
			// which is why the cast is needed.
			_linkStringFormat = StringFormat.GenericDefault.Clone() as StringFormat;

			// Clearing the flags allows wrapping, which matches the WrapText default of true.
			// Alignment stays Near, which matches the Left default, until Align or WrapText calls
			// RefreshStringFlags.
			_linkStringFormat.FormatFlags = default(StringFormatFlags);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">The text of the page (<see cref="Text"/> property).</param>
		public C1TopicPage(string text)
			: this()
		{
			// The chained constructors assign fields directly instead of going through the
			// setters. As a result nothing is invalidated and no collapse or expand event is
			// raised while the page is being built.
			_text = text;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">The text of the page (<see cref="Text"/> property).</param>
		/// <param name="toolTipText">The tooltip text (<see cref="ToolTipText"/> property).</param>
		public C1TopicPage(string text, string toolTipText)
			: this(text)
		{
			_toolTipText = toolTipText;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">The text of the page (<see cref="Text"/> property).</param>
		/// <param name="toolTipText">The tooltip text (<see cref="ToolTipText"/> property).</param>
		/// <param name="imageIndex">The index of the image in the ImageList (<see cref="ImageIndex"/> property).</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex)
			: this(text, toolTipText)
		{
			_imageIndex = imageIndex;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">The text of the page (<see cref="Text"/> property).</param>
		/// <param name="toolTipText">The tooltip text (<see cref="ToolTipText"/> property).</param>
		/// <param name="imageIndex">The index of the image in the ImageList (<see cref="ImageIndex"/> property).</param>
		/// <param name="imageList">The ImageList (<see cref="ImageList"/> property).</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex, System.Windows.Forms.ImageList imageList)
			: this(text, toolTipText, imageIndex)
		{
			_imageList = imageList;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">The text of the page (<see cref="Text"/> property).</param>
		/// <param name="toolTipText">The tooltip text (<see cref="ToolTipText"/> property).</param>
		/// <param name="imageIndex">The index of the image in the ImageList (<see cref="ImageIndex"/> property).</param>
		/// <param name="imageList">The ImageList (<see cref="ImageList"/> property).</param>
		/// <param name="collapsed">The value indicating whether the page is collapsed (<see cref="Collapsed"/> property).</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex, System.Windows.Forms.ImageList imageList, bool collapsed)
			: this(text, toolTipText, imageIndex, imageList)
		{
			// Because _collapsed is set directly, a page built collapsed never raises the
			// PageCollapsed event.
			_collapsed = collapsed;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="C1TopicPage"/> class.
		/// </summary>
		/// <param name="text">The text of the page (<see cref="Text"/> property).</param>
		/// <param name="toolTipText">The tooltip text (<see cref="ToolTipText"/> property).</param>
		/// <param name="imageIndex">The index of the image in the ImageList (<see cref="ImageIndex"/> property).</param>
		/// <param name="imageList">The ImageList (<see cref="ImageList"/> property).</param>
		/// <param name="collapsed">The value indicating whether the page is collapsed (<see cref="Collapsed"/> property).</param>
		/// <param name="value">The Tag property (<see cref="Tag"/> property).</param>
		public C1TopicPage(string text, string toolTipText, int imageIndex, System.Windows.Forms.ImageList imageList, bool collapsed, object value)
			: this(text, toolTipText, imageIndex, imageList, collapsed)
		{
			_tag = value;
		}
		#endregion 

		#region Properties
		/// <summary>
		/// Gets the index of this page in the topic bar.
		/// </summary>
		[C1Description("C1TopicPage.Index", "Gets the index of this page in the topic bar.")]
		[Browsable(false)]
		public int Index
		{
			get
			{
				// A detached page reports -1. CalculateBounds treats any value of 0 or less as
				// "first page".
				if(TopicBar == null)
					return -1;
				// This is a linear search of the bar's page list on every read, and
				// CalculateBounds reads it for each page.
				return TopicBar.Pages.IndexOf(this);
			}
		}

		/// <summary>
		/// Gets or sets the alignment of links on the page.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.Align", "Gets or sets the alignment of links on the page.")]
		[DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment Align
		{
			get { return _align; }
			set
			{
				if (_align != value)
				{
					_align = value;
					// The string flags are refreshed first, so that the links are measured with
					// the new alignment once the bounds are recalculated on the next read.
					RefreshStringFlags();
					RefreshBounds();
					InvalidateFull();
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
            get { return _collapsed; }
            set
            {
                if (_collapsed != value)
                {
                    _collapsed = value;
					// Collapsing passes (true, false) and expanding passes (false, true). Either
					// way the call may start an animation. The event is raised only after the
					// layout has been refreshed.
					Invalidate(value, !value);

					if(_collapsed)
                        OnCollapse();
                    else
                        OnExpand();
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
            get { return _specialStyle; }
            set
            {
                if (_specialStyle != value)
                {
                    _specialStyle = value;
                    // Style changes swap the caption fonts, which can change the caption height,
                    // so the layout is refreshed and not just the caption area.
                    Invalidate(false, false);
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
            get { return _showButton; }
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
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.ImageList", "Gets or sets the ImageList that contains the images shown in page links.")]
		public System.Windows.Forms.ImageList ImageList
		{
			get { return _imageList; }
			set
			{
				// This is a reference comparison, so assigning the same ImageList again is a
				// no-op.
				if (_imageList == value)
					return;

				_imageList = value;
				RefreshBounds();
				InvalidateFull();
			}
		}
		/// <summary>
		/// The WinForms designer finds this ShouldSerialize/Reset pair by name. It takes the place
		/// of a DefaultValue attribute, which cannot express a null component reference.
		/// </summary>
		private bool ShouldSerializeImageList()
		{
			return _imageList != null;
		}
		private void ResetImageList()
		{
			// Reset only clears the field. Unlike the property setter, it does not refresh the
			// bounds or repaint.
			_imageList = null;
		}

		/// <summary>
		/// Gets or sets the index of the page title image in the topic bar`s ImageList.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicPage.ImageIndex", "Gets or sets the index of the page title image in the topic bar`s ImageList.")]
		[DefaultValue(-1)]
		public int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				if (_imageIndex == value)
					return;
				_imageIndex = value;
				// The image changes the caption's margins, so the layout is refreshed.
				Invalidate(false, false);
			}
		}

		/// <summary>
		/// Gets the collection of links on the page.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TopicPage.Links", "Gets the collection of links on the page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public C1TopicLinkCollection Links
		{
			get
			{
				// The collection is created on first access and receives this page as its owner.
				if (_links == null)
					_links = new C1TopicLinkCollection(this);
				return _links;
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
			get { return _text; }
			set
			{
				if (_text != value)
				{
					// The setter stores null as an empty string; a page constructed with null text
					// keeps null, which CheckRepeat skips.
					_text = value == null ? string.Empty : value;
					InvalidateCaption();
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
			get { return _toolTipText; }
			set
			{
				if (_toolTipText != value)
				{
					// Only the stored value changes. The tooltip is read when the pointer enters
					// the caption (see OnMouseMove), so no repaint is needed.
					_toolTipText = value == null ? string.Empty : value;
				}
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
			get { return _pageVisible; }
            set
            {
				if (_pageVisible != value)
				{
					_pageVisible = value;
					if (_topicBar != null)
					{
						// Hiding or showing a page moves every page after it, so the whole bar is
						// re-laid out, not just this page.
						_topicBar.RefreshBounds();
						_topicBar.Invalidate();
					}
				}
            }
        }

		/// <summary>
		/// Layout, painting and hit testing all use this property rather than PageVisible. In
		/// design mode with ShowInvisibleItems on, hidden pages still occupy space.
		/// </summary>
		internal bool IsPageVisible 
		{
			get 
			{
				if(_topicBar != null && _topicBar.IsDesignMode &&  _topicBar.ShowInvisibleItems )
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
			get { return _wrapText; }
			set
			{
				if (_wrapText != value)
				{
					_wrapText = value;
					// The string flags are updated even on a detached page, so the format is
					// already correct when the page is later attached.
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
		[C1Category("Behavior")]
		[C1Description("C1TopicPage.Tag", "Gets or sets arbitrary data that can be associated with the page.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}


		/// <summary>
		/// Gets the <see cref="C1TopicBar"/> containing the page.
		/// </summary>
		[Browsable(false)]
		public C1TopicBar TopicBar
		{
			get { return _topicBar; }
		}


		#endregion

		#region methods
		/// <summary>
		/// Searches the collection for the first <see cref="C1TopicLink"/> with the specified <see cref="C1TopicLink.Text"/> 
		/// property and returns it.
		/// </summary>
		/// <param name="text">A <see cref="string"/> with the Text property of the link to locate.</param>
		/// <returns>The TopicLink (<see cref="C1TopicLink"/>).
		/// If the link is not found the value is null.</returns>
		public C1TopicLink FindLink(string text)
		{
			foreach (C1TopicLink item in Links)
			{
				// String.CompareTo is culture-sensitive and case-sensitive. A null argument never
				// matches, because CompareTo(null) returns a positive value. The first matching
				// link in collection order is returned.
				if (item.Text.CompareTo(text) == 0)
					return item;
			}
			return null;
		}


		/// <summary>
		/// Searches the collection for the first <see cref="C1TopicLink"/> with the specified
		/// <see cref="C1TopicLink.Tag"/> property and returns it.
		/// </summary>
		/// <param name="value">An object that contains the Tag property of the link to locate.</param>
		/// <returns>The TopicLink (<see cref="C1TopicLink"/>)
		/// If the link is not found the value is null.</returns>
		public C1TopicLink FindLinkByTag(object value)
		{
			foreach (C1TopicLink item in Links)
			{
                // && binds tighter than ||. A link matches when both tags are null, or when the
                // link's non-null tag equals value according to that tag's own Equals; for
                // example, a boxed 5 matches a tag of boxed 5.
                if (value == null && item.Tag == null 
                    || item.Tag != null && item.Tag.Equals(value)
                    )
					return item;
			}
			return null;
		}

		/// <summary>
		/// Collapse this page.
		/// </summary>
		public void Collapse()
        {
            // Going through the setter means the event fires only when the state actually changes.
            Collapsed = true;
        }

		/// <summary>
		/// Expand this page.
		/// </summary>
		public void Expand()
        {
            Collapsed = false;
        }

		/// <summary>
		/// Raises the PageExpanded event.
		/// </summary>
		protected virtual void OnExpand()
        {
            // No event is raised while the page is detached.
            if (_topicBar != null)
                _topicBar.OnPageExpanded(new C1TopicBarPageEventArgs(this));
        }

		/// <summary>
		/// Raises the PageCollapsed event.
		/// </summary>
		protected virtual void OnCollapse()
        {
            if (_topicBar != null)
                _topicBar.OnPageCollapsed(new C1TopicBarPageEventArgs(this));
        }

		internal C1TopicLink GetPrevLink()
		{
			// With no current link, the search starts at the last link. Otherwise it starts just
			// before the current one and skips links that are hidden or disabled.
			int i = Links.Count - 1;

			// If _currentLink is not in the collection, IndexOf returns -1, so i becomes -2, the
			// loop never runs and the result is null.
			if(_currentLink != null)
				i = Links.IndexOf(_currentLink) - 1;

			for(; i >= 0; --i)
			{
				if(Links[i].IsLinkVisible && Links[i].Enabled)
					return Links[i];
			}

			return null;
		}



		internal C1TopicLink GetNextLink()
		{
			// Mirror of GetPrevLink. For example, with 5 links and the current link at index 2,
			// the scan checks 3 and then 4. A current link that is missing from the collection
			// gives IndexOf -1, so the scan starts at 0.
			int i = 0;

			if(_currentLink != null)
				i = Links.IndexOf(_currentLink) + 1;

			for(; i < Links.Count; ++i)
			{
				if(Links[i].IsLinkVisible && Links[i].Enabled)
					return Links[i];
			}

			return null;
		}



        internal C1TopicLink CurrentLink
        {
			get { return _currentLink; }
			set 
			{
				_currentLink = value;
				// The page must be attached here, because the setter dereferences _topicBar
				// without a check.
				_topicBar.Invalidate();
			}
        }

		/// <summary>
		/// Checks are ordered from the general to the specific. Each later title test overwrites
		/// the type, so text beats image and image beats the indicator.
		/// </summary>
		internal C1TopicBarHitTestInfo HitTest(Point p)
		{
			C1TopicBarHitTestTypeEnum type = C1TopicBarHitTestTypeEnum.None;

			if(IsPageVisible)
			{
				if(Bounds.Contains(p)) // в рамках этой страницы
				{
					if(!Collapsed && BodyBounds.Contains(p)) // тело под заголовком видимо?
					{
						type = C1TopicBarHitTestTypeEnum.PageBody; // в теле
					}
					else
					{
						type = C1TopicBarHitTestTypeEnum.PageTitle; // в заголовке

						if(CaptionIndicatorBounds.Contains(p))
							type = C1TopicBarHitTestTypeEnum.PageTitleIndicator; // в индикаторе
						if(ImageRect.Contains(p))
							type = C1TopicBarHitTestTypeEnum.PageTitleImage; // в картинке
						if(TextActualRect.Contains(p))
							type = C1TopicBarHitTestTypeEnum.PageTitleText; // в тексте
					}

					// The first link that reports a hit wins outright, replacing the page-level
					// result.
					foreach (C1TopicLink link in Links)
					{
						C1TopicBarHitTestInfo hi = link.HitTest(p);
						if(hi.Type != C1TopicBarHitTestTypeEnum.None)
							return hi;
					}
				}
			}

			return new C1TopicBarHitTestInfo(type, this, null);
		}
		#endregion

		#region drawing 
		internal System.Drawing.Image Image
		{
			get
			{
				// The index is checked against the bar's image count, so an out-of-range
				// ImageIndex gives null instead of throwing.
				if (TopicBar != null && TopicBar.ImageList != null
					&& _imageIndex >= 0 && _imageIndex < TopicBar.ImageList.Images.Count)
					return TopicBar.ImageList.Images[_imageIndex];
				return null;
			}
		}

		internal StringFormat LinkStringFormat
		{ get { return _linkStringFormat; } }


		/// <summary>
		/// Invalidate page.
		/// </summary>
		/// <param name="collapse">The animation on collapse.</param>
		/// <param name="expand">The animation on expand.</param>
		internal void Invalidate(bool collapse, bool expand)
		{
			if (TopicBar == null)
				return;

			// The whole bar is re-laid out, because a change in this page's height moves every
			// later page.
			TopicBar.RefreshBounds();

			// The animated path is taken only when the bar animates and a collapse or expand was
			// requested. Style and button changes always take the full repaint.
			if (TopicBar.Animate && (collapse || expand))
			{
				InvalidateCaption();
				InvalidateBody(collapse, expand);
			}
			else 
			{
				InvalidateFull();
			}
		}

		internal void OnMouseLeave(System.EventArgs e)
		{
			// Through the HoverCaptionState setter, this also clears the pressed state.
			HoverCaptionState = false;

			// Links of a collapsed page are not shown, so they are not notified.
			if (!Collapsed)
			{
				foreach (C1TopicLink link in Links)
				{
					link.OnMouseLeave(e);
				}
			}
		}

		internal bool OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if (!IsPageVisible || TopicBar == null)
				return false;
			bool oldHover = HoverCaptionState;

			// Client Y is converted to content Y. For example, scrolled down 50 px,
			// AutoScrollPosition.Y is -50, so a pointer at y = 10 tests y = 60 against the
			// content-space CaptionBounds.
			HoverCaptionState = CaptionBounds.Contains(e.X, e.Y - TopicBar.AutoScrollPosition.Y);
		
            if (HoverCaptionState != oldHover)
                _topicBar.OnHoverStateChange(HoverCaptionState);
            // The tooltip is pushed only when the pointer enters the caption, not on every move
            // within it.
            if (HoverCaptionState && !oldHover)
                _topicBar.SetToolTipText(_toolTipText);
            

			// The result is true while the caption is hovered or any link reports a change.
			bool isChanged = HoverCaptionState;

			if (!Collapsed)
			{
				foreach (C1TopicLink link in Links)
				{
					// Every link gets the move notification, also once isChanged is true.
					isChanged = link.OnMouseMove(e) || isChanged;
				}
			}

			return isChanged;
		}


		/// <summary>
		/// Returns the link under the point, otherwise this page if the point is inside it,
		/// otherwise null. Links are tested only when the page is expanded.
		/// </summary>
		internal object GetHotArea(int x, int y)
		{
			if (!IsPageVisible || TopicBar == null)
				return null;

			bool inRange1;
			inRange1 = Bounds.Contains(x, y - TopicBar.AutoScrollPosition.Y);

			if (inRange1 && !Collapsed)
			{
				foreach (C1TopicLink link in Links)
				{
					Rectangle bounds = link.Bounds;
					if (bounds.Contains(x, y - TopicBar.AutoScrollPosition.Y))
						return link;
				}
			}
			if (inRange1)
				return this;

			return null;
		}

		internal void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (!IsPageVisible || TopicBar == null)
				return;

			// A press counts only for the left button and only outside design mode.
			if (CaptionBounds.Contains(e.X, e.Y - TopicBar.AutoScrollPosition.Y) 
				&& !_topicBar.IsDesignMode && e.Button == MouseButtons.Left)
			{
				// Clearing the current link moves keyboard focus onto the caption, so focus cues
				// can be drawn for this page.
				_currentLink = null;
				_topicBar.CurrentPage = this;
				PressedCaptionState = true;
			}
		}

		internal bool OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (!IsPageVisible || TopicBar == null)
				return false;

			// Any release over the caption selects the page, even in design mode. Only a left
			// release outside design mode toggles Collapsed, and this happens whether or not the
			// press began on this caption.
			if (CaptionBounds.Contains(e.X, e.Y - TopicBar.AutoScrollPosition.Y))
			{
				TopicBar.Selected = this;
				if (!_topicBar.IsDesignMode && e.Button == MouseButtons.Left)
				{
					OnCaptionMouseUp();
					// Pressed is cleared after the toggle. The repaint triggered by Collapsed has
					// already run with the pressed style.
					PressedCaptionState = false;
				}
			}
			else 
			if (!Collapsed)
			{
				// The first link that handles the release stops the loop.
				foreach (C1TopicLink link in Links)
				{
					if (link.OnMouseUp(e))
						return true;
				}
			}
			return false;
		}

		internal void Paint(System.Windows.Forms.PaintEventArgs e)
		{
			if (!IsPageVisible) return;

			PaintTitle(e);

			// The body is still painted on a page that has just collapsed while its animation
			// runs, so it can slide out of view.
			if (!Collapsed || IsAnimating)
				PaintBody(e);
		}

		internal int GetPageHeight()
		{
			if (!IsPageVisible || TopicBar == null)
				return 0;

		   int h = CalculateCaptionHeight();

            if (!Collapsed)
            {
				// This uses the same content width as CalculateBounds. The gap between pages
				// (PageOffset) is not included.
				int width = TopicBar.ClientSize.Width -
							(TopicBar.Padding.Left + TopicBar.Padding.Right);
				h += CalculateBodyHeight(width);
            }

			return h;
		}

		internal void SetDefaultText()
		{
			string def = Text;
			// Only an empty caption is replaced. An existing text is kept.
			if (string.IsNullOrEmpty(def))
			{
				// The format receives 1 first. CheckRepeat raises the number until no page has a
				// matching caption, ignoring case; for example, if format(1) and format(2) are
				// taken, the page gets format(3).
				def = string.Format(Strings.DsgnPageTextFmt, 1);
				CheckRepeat(ref def, 1);
				if (def != Text)
					Text = def; 
			}
		}
		/// <summary>
		/// The page must be attached, because TopicBar.Pages is read without a null check. After
		/// each rename the method recurses and rescans all pages, and the outer loop then keeps
		/// comparing the remaining pages against the new name.
		/// </summary>
		private void CheckRepeat(ref string s, int num)
		{
			foreach (C1TopicPage page in TopicBar.Pages)
			{
				if (page.Text != null && page.Text.ToUpper() == s.ToUpper())
				{
					s = string.Format(Strings.DsgnPageTextFmt, num+1);
					CheckRepeat(ref s, num+1);
				}
			}
		}

		internal void SetInCollection(C1TopicBar topicBar)
		{
			// Only the owner reference is stored. Cached bounds are not cleared here, so callers
			// refresh the layout separately.
			_topicBar = topicBar;
		}
		#endregion 

		#region private
		internal void RefreshBounds()
		{
			// Only the flag is cleared, and links are told to refresh. The real work happens on
			// the next bounds read.
			_boundsCalculated = false;
			foreach (C1TopicLink link in Links)
			{
				link.RefreshBounds();
			}
		}

		internal Rectangle Bounds
		{
			get
			{
				// The bounds getters share one cache, so whichever is read first computes all four
				// rectangles.
				if(!_boundsCalculated)
					CalculateBounds();
				return _bounds;
			}
		}

		internal Rectangle CaptionBounds
		{
			get
			{
				if(!_boundsCalculated)
					CalculateBounds();
				return _captionBounds;
			}
		}

		internal Rectangle CaptionIndicatorBounds
		{
			get
			{
				if(!_boundsCalculated)
					CalculateBounds();
				return _captionIndicatorBounds;
			}
		}


		internal Rectangle BodyBounds
		{
			get
			{
				if(!_boundsCalculated)
					CalculateBounds();
				return _bodyBounds;
			}
		}


		internal bool HoverCaptionState
		{
			get { return _hoverState; }
			set
			{
				bool changed = _hoverState != value;

				_hoverState = value;
				
				// Leaving the caption cancels a pending press, so a release elsewhere cannot leave
				// the caption drawn as pressed.
				if (!_hoverState) _pressed = false;

				if(changed)
					InvalidateCaption();
			}

		}

		internal bool PressedCaptionState
		{
			get { return _pressed; }
			set
			{
				bool changed = _pressed != value;

				_pressed = value;
				if(changed)
					InvalidateCaption();
			}
		}

		/// <summary>
		/// In right-to-left mode Left and Right swap, and Center is unchanged. This is the value
		/// RefreshStringFlags maps to a StringAlignment.
		/// </summary>
		internal HorizontalAlignment AlignInternal
		{
			get
			{
				if (TopicBar != null)
				{
					if (TopicBar.RightToLeft == RightToLeft.Yes)
					{
						if (_align == HorizontalAlignment.Left)
							return HorizontalAlignment.Right;
						else if (_align == HorizontalAlignment.Right)
							return HorizontalAlignment.Left;
					}
				}
				return _align;
			}
		}


		private void OnCaptionMouseUp()
        {
            Collapsed = !Collapsed;
        }

		private void InvalidateFull()
        {
            if (_topicBar == null) 
                return;

            _topicBar.Invalidate();
        }

		private void InvalidateCaption()
        {
            if (_topicBar == null) 
                return;

			// The content-space caption rectangle is shifted into client coordinates before only
			// that area is invalidated.
			_topicBar.Invalidate(new Rectangle(
				CaptionBounds.Left, CaptionBounds.Top + _topicBar.AutoScrollPosition.Y,
				CaptionBounds.Width, CaptionBounds.Height));
        }

		private void InvalidateBody(bool collapse, bool expand)
        {
            if (_topicBar == null)
                return;

			// The area runs from the body top (in client coordinates) down to the bar's bottom
			// edge, because collapsing or expanding moves everything below the caption.
			Rectangle invRect = new Rectangle(Bounds.Left, BodyBounds.Top + _topicBar.AutoScrollPosition.Y,
                              Bounds.Right, TopicBar.Bounds.Bottom);

			// When no animation is requested, the area is invalidated directly. Otherwise it is
			// handed to the bar's animation service together with this page.
			if (!TopicBar.Animate && !(collapse || expand))
				 _topicBar.Invalidate(invRect);

			else 
				TopicBar?.AnimationService.StartAnimation(this, invRect);
        }

        private void CalculateBounds()
        {
			// A detached page keeps its previous rectangles, and the cache flag stays false.
			if (TopicBar == null)
				return;

			int x = TopicBar.Padding.Left;
			int width = TopicBar.ClientSize.Width -
							(TopicBar.Padding.Left + TopicBar.Padding.Right);

			int y;
			// The first page, or a page not found in the list, starts at the top padding.
			if (Index <= 0)
			{
				y = TopicBar.ClientRectangle.Top + TopicBar.Padding.Top;
			}
			else
			{
				C1TopicPage page = TopicBar.Pages[Index - 1];
				// Reading the previous page's Bounds can in turn compute that page's own layout,
				// so the positions build up recursively from the top.
				y = page.Bounds.Bottom;
				// The gap is added only after a visible page. A hidden page has zero height, so it
				// adds no space at all; for example, a previous bottom of 120 with PageOffset 8
				// gives y = 128.
				if (page.IsPageVisible)
					y += TopicBar.PageOffset;
			}

            int captionHeight = 0;
            int bodyHeight = 0;

			// A hidden page gets zero height, and a collapsed page gets only its caption height.
			if (IsPageVisible)
			{
				captionHeight = CalculateCaptionHeight();
				if (!Collapsed)
					bodyHeight = CalculateBodyHeight(width);
			}

			_bounds = new Rectangle(x, y, width, captionHeight + bodyHeight);
			_captionBounds = new Rectangle(x, y, width, captionHeight);

			Rectangle iconBounds = _captionBounds;
			if (ShowButton)
			{
				// The indicator rectangle is shifted by the scroll offset before it is stored.
				iconBounds.Y = iconBounds.Y + _topicBar.AutoScrollPosition.Y;
				if (TopicBar.RightToLeft == RightToLeft.Yes)
				{
					iconBounds = new Rectangle(iconBounds.Left, iconBounds.Top,
							iconBounds.Height, iconBounds.Height	);
				}
				else
				{
					// The indicator is a square as tall as the caption, placed at the right end.
					// For example, a caption at x = 4 with width 200 and height 25 gives (179, y,
					// 25, 25). In right-to-left mode it sits at the left end instead.
					iconBounds = new Rectangle(iconBounds.Right - iconBounds.Height, iconBounds.Top,
							iconBounds.Height, iconBounds.Height	);
				}
			}
			else
			{
				iconBounds = Rectangle.Empty;
			}
			_captionIndicatorBounds = iconBounds;

			// The body starts directly under the caption.
			_bodyBounds = new Rectangle(x, y + captionHeight, width, bodyHeight);

			_boundsCalculated = true;
		}

		int MaxHeight
		{
			get
			{
				return Bounds.Height;
			}
		}

		int MinHeight
		{
			get
			{
				return CaptionBounds.Height;
			}
		}

		double PercentExpanded
		{
			get
			{
				int height = BodyBounds.Height;
				// The result is clamped to the range 0–1. With the body right under the caption,
				// the numerator is 1. If a 100 px body has been shifted up 40 px, the result is
				// 41/100 = 0.41. A zero-height body gives +Infinity, which is clamped to 1.
				double res = 1.0 * (CaptionBounds.Bottom - BodyBounds.Top + 1) / height;
				if (res > 1) res = 1;
				if (res < 0) res = 0;
				return res;
			}
		}

		internal void RecalcBounds(double animeVisiblePersent)
		{
			// The body is measured at its full height. The fraction says how much of that height
			// becomes the upward shift.
			int fullHeight = CalculateBodyHeight(BodyBounds.Width);
			int height = (int)(fullHeight * animeVisiblePersent);

			// For example, with fullHeight 100 and a fraction of 0.3, a collapsing page moves up
			// 30 px and an expanding page moves up 70 px. The height stays full, and painting
			// clips whatever overlaps the caption.
			if (Collapsed)
            {
                // The shifts apply to the current cached rectangles, so repeated calls build on
                // each other until the bounds are recalculated.
                _bodyBounds = new Rectangle(this._bodyBounds.Left, this._bodyBounds.Top - height,
                                  this._bodyBounds.Width, fullHeight);
                this._bounds = new Rectangle(this._bounds.Left, this._bounds.Top - height,
                                   this._bounds.Width,
                                   this._captionBounds.Height + fullHeight);
            }
            else
            {
                this._bodyBounds = new Rectangle(this._bodyBounds.Left, this._bodyBounds.Top - fullHeight + height,
                                  this._bodyBounds.Width, fullHeight);
                this._bounds = new Rectangle(this._bounds.Left, this._bounds.Top - fullHeight + height,
                                   this._bounds.Width,
                                   this._captionBounds.Height + fullHeight);

            }
			// Links position themselves relative to the moved body, so their cached bounds are
			// cleared.
			foreach (C1TopicLink link in Links)
			{
				link.RefreshBounds();
			}
		}

		private int CalculateCaptionHeight()
        {
            return CalculateCaptionTextHeight();
        }

		private int CalculateCaptionTextHeight()
        {
            // For example, with a tallest caption font of 15 px, the height is 4 + 15 + 4 = 23
            // without an image and 7 + 15 + 4 = 26 with one.
            return GetCaptionTextTopMargin() +
                       GetCaptionTextHeight() +
                          GetCaptionTextBottomMargin();
        }


		private int CalculateBodyHeight(int width)
        {
			if (TopicBar == null)
				return 0;

			// The body height is the vertical page padding, plus each link measured at the width
			// left after the horizontal page padding, plus 2 px between neighbouring links. For
			// example, 3 links of 20 px with 5/5 padding give 10 + 60 + 4 = 74.
			int height =
				TopicBar.PagePadding.Top +
                TopicBar.PagePadding.Bottom;

			width = width - TopicBar.PagePadding.Left - TopicBar.PagePadding.Right;
			foreach (C1TopicLink link in Links)
            {
				height += link.GetLinkHeight(width);
            }
            // Max keeps an empty page from subtracting 2 px. With no links, only the padding
            // remains.
            height += Math.Max(Links.Count - 1, 0) * 2;
            return height;
        }

		private Font GetTitleFont()
        {
			if (TopicBar == null)
				return System.Windows.Forms.Control.DefaultFont;
			return GetCurrentPageTitleStyle().Font;
		}

		private int GetIndMarginRight
        {
            get { return 6; }
        }

		private int GetIndMarginBottom
        {
            get
            {
                if (HasImage)
                    return 5;
                else
                    return 3;
            }
        }

		private int GetCaptionTextOfs()
        {
			if (TopicBar == null)
				return 0;

			int res = 0;
			// With a 16 px image, the offset is 16 + 4 + 3 = 23. Without an image, it is the fixed
			// 10 px margin.
			if (HasImage)
			{
				res += TopicBar.ImageList.ImageSize.Width;
				res += GetCaptionImageTextSpacing() + GetCaptionImgMargin();
			}
			else
			{
				res += GetCaptionTextMargin();
			}
			return res;
        }

        private int GetCaptionTextHeight()
        {
			if (TopicBar == null)
				return 0;

			int height, h;
			// The tallest of the normal, pressed and mouse-over fonts is used, so the caption
			// height does not jump when the state changes.
			if (SpecialStyle)
			{
				var ts = _topicBar.PageStyle.SpecialPage;
				height = ts.NormalCaption.Font.Height;
				h = ts.PressedCaption.Font.Height;
				height = h > height ? h : height;
				h = ts.MouseOverCaption.Font.Height;
				height = h > height ? h : height;
				return height;
			}
			else
			{
				var ts = _topicBar.PageStyle.NormalPage;
				int sheight = ts.NormalCaption.Font.Height;
				int pheight = ts.PressedCaption.Font.Height;

				sheight = pheight > sheight ? pheight : sheight;
				pheight = ts.MouseOverCaption.Font.Height;
				sheight = pheight > sheight ? pheight : sheight;
				return sheight;
			}
        }

		private bool HasImage
        {
            get
            {
				if (TopicBar == null)
					return false;

				return ImageIndex >= 0 && TopicBar.ImageList != null &&
                    TopicBar.ImageList.Images.Count > ImageIndex;
            }
        }

		private Rectangle ImageRect
        {
            get
            {
                var result = Rectangle.Empty;
                if (HasImage && TopicBar != null)
                {
                    // The image cell starts 3 px in from the left and is at least as wide as the
                    // caption is tall. It is converted to client coordinates.
                    result = new Rectangle(
                        CaptionBounds.Left + GetCaptionImgMargin(),
                        CaptionBounds.Top + TopicBar.AutoScrollPosition.Y,
                        Math.Max(TopicBar.ImageList.ImageSize.Width, CaptionBounds.Height),
                        CaptionBounds.Height);

					if (TopicBar.RightToLeft == RightToLeft.Yes)
					{
						// In right-to-left mode the same cell is mirrored against the right edge.
						result.X = CaptionBounds.Right - GetCaptionImgMargin()
							- Math.Max(TopicBar.ImageList.ImageSize.Width, CaptionBounds.Height);
					}
                }
                return result;
            }
        }
		private Rectangle TextRect
        {
            get
            {
                var p = GetCaptionPadding();

                // The width subtracts the padding on both sides, the image or text offset, and 6 +
                // 16 px reserved for the indicator. For example, a 200 px caption with no image
                // gives 200 - 4 - 10 - 6 - 16 = 164. TopicBar is used without a null check, so the
                // page must be attached.
                var width = CaptionBounds.Width - p * 2 -
                            GetCaptionTextOfs() - GetIndMarginRight - 16;

                var result = new Rectangle(
                    CaptionBounds.Left,
                    CaptionBounds.Top + GetCaptionTextTopMargin() + TopicBar.AutoScrollPosition.Y,
                    width, CaptionBounds.Height);

				if (TopicBar.RightToLeft == RightToLeft.Yes)
				{
					// In right-to-left mode the indicator sits on the left, so the text starts
					// after its 22 px reservation.
					result.X += GetIndMarginRight + 16;
				}
				else
				{
					result.X += GetCaptionTextOfs();
				}
				return result;
            }
        }

		private int GetTextWidth()
		{
			if (TopicBar == null)
				return 0;

			// A Graphics object is created and disposed on every call, and the text is measured
			// with the title font for the current state.
			using (Graphics g = _topicBar.CreateGraphics())
			{
				SizeF sf = g.MeasureString(Text, GetTitleFont());
				Size sz = sf.ToSize();
				return sz.Width;
			}
		}
        private Rectangle TextActualRect
        {
            get
            {
                var result = TextRect;

				int width = GetTextWidth();
				// The hit area is narrowed to the measured text, so clicks on empty caption space
				// to the right of short text do not count as a text hit.
				if (result.Width > width)
					result.Width = width;

				return result;
			}
		}

		private bool IsDrawFocusCues()
		{
			// The focus cue is drawn only when the bar has focus and shows focus, this page is
			// current, and no link holds the focus.
			return _topicBar.Focused && _topicBar.CurrentPage == this 
				&& _topicBar.CurrentPage.CurrentLink == null && _topicBar.ShowFocus;
		}

		private bool IsAnimating
		{
			get
			{
				return TopicBar != null && TopicBar.AnimationService.IsAnimatingPage(this);
			}
		}

		private void PaintTitle(System.Windows.Forms.PaintEventArgs e)
		{
			if (TopicBar == null)
				return;

			// The order matters, because each part is drawn over the previous ones: background,
			// indicator, image, then text.
			PaintTitleBackground(e);
			PaintTitleIndicator(e);
			PaintTitleImage(e);
			PaintTitleText(e);

			if (IsDrawFocusCues())
			{
				Rectangle rcFocus = CaptionBounds;
				// The scroll values are positive, so subtracting them shifts the content rectangle
				// the same way as adding AutoScrollPosition.
				rcFocus.Offset(-_topicBar.HorizontalScroll.Value, -_topicBar.VerticalScroll.Value);
				ControlPaint.DrawFocusRectangle(e.Graphics, rcFocus);
			}

			if(!this.TopicBar.IsDesignMode && IsAnimating)
			{
				// During an animation the clip is limited to the area below the caption. The body
				// painted next therefore cannot cover the caption while it slides.
				using(var clipRegion = new Region(new Rectangle(CaptionBounds.Left, CaptionBounds.Bottom + TopicBar.AutoScrollPosition.Y, CaptionBounds.Width, _topicBar.Bounds.Height)))
					e.Graphics.Clip = clipRegion;
			}
		}

		private void PaintBody(System.Windows.Forms.PaintEventArgs e)
        {
            PaintBodyBackground(e);
			PaintBodyBorder(e);
			RectangleF oldClip = e.Graphics.ClipBounds;
			if (IsAnimating)
			{
				// The clip keeps its current origin but takes the body's size while the links
				// paint, and it is restored afterwards.
				RectangleF newClip = new RectangleF(oldClip.Location, BodyBounds.Size);
				e.Graphics.SetClip(newClip);
			}
			foreach (C1TopicLink link in Links)
			{
				link.Paint(e);
			}
			if (IsAnimating)
				e.Graphics.SetClip(oldClip);
        }


		private void PaintTitleBackground(System.Windows.Forms.PaintEventArgs e)
        {
			Rectangle rcFill = CaptionBounds;
			rcFill.Y = rcFill.Y + _topicBar.AutoScrollPosition.Y;

            // Painting is skipped when the caption lies outside the area being repainted.
            if (e.ClipRectangle.IntersectsWith(rcFill))
            {
				var style = GetCurrentPageTitleStyle();

                // When the style has no serialized custom background color, the renderer is told
                // to use its default color.
                this.TopicBar.Renderer.DrawPageTitleBackground(TopicBar,
                    e.Graphics, rcFill, SpecialStyle,
                    HoverCaptionState || IsDrawFocusCues(),
                    PressedCaptionState,
                    !style.ShouldSerializeBackgroundColor(),  style.BackgroundColor);
            }

        }

		private void PaintTitleImage(System.Windows.Forms.PaintEventArgs e)
        {
			if (HasImage)
			{
				this.TopicBar.Renderer.DrawPageImage(e.Graphics, this, ImageRect);
			}
        }

		private void PaintTitleText(System.Windows.Forms.PaintEventArgs e)
        {
			var style = GetCurrentPageTitleStyle();

			if (e.ClipRectangle.IntersectsWith(TextRect))
            {
                // The title uses the bar's TitleStringFormat, not the page's link format.
                this.TopicBar.Renderer.DrawPageTitleText(TopicBar,
                    e.Graphics, TextRect, Text,
                    style.Font, style.ForeColor, TopicBar.TitleStringFormat,
                    SpecialStyle, HoverCaptionState || IsDrawFocusCues());
            }
        }


        private void PaintTitleIndicator(System.Windows.Forms.PaintEventArgs e)
		{
			if (!ShowButton)
				return;
			Rectangle rcIcon = CaptionIndicatorBounds;
			if (e.ClipRectangle.IntersectsWith(rcIcon))
			{
				var style = GetCurrentPageTitleStyle();
				_topicBar.Renderer.DrawPageIndicator(_topicBar,
					e.Graphics, rcIcon, SpecialStyle, Collapsed,
					HoverCaptionState || IsDrawFocusCues(),
					!style.ShouldSerializeArrowColor(),style.ArrowColor);
            }
        }

        private void PaintBodyBackground(System.Windows.Forms.PaintEventArgs e)
        {

			// The border and background rectangle starts 1 px above the body so that it overlaps
			// the caption's bottom edge.
			Rectangle rcBound = new Rectangle(BodyBounds.Left, 
				BodyBounds.Top - 1 + TopicBar.AutoScrollPosition.Y, BodyBounds.Width, BodyBounds.Height + 1);

			// The fill spans the full bar width from the caption bottom downward.
			Rectangle rcFill = new Rectangle(0,
				CaptionBounds.Bottom + TopicBar.AutoScrollPosition.Y,
				_topicBar.Bounds.Width,
				_topicBar.Bounds.Height - TopicBar.AutoScrollPosition.Y);

			if (e.ClipRectangle.IntersectsWith(rcBound))
            {
				var style = GetCurrentPageStyle();

				this.TopicBar.Renderer.DrawPageBodyBackground(TopicBar,
                    e.Graphics, rcBound, rcFill, SpecialStyle, 
					!style.ShouldSerializeBackgroundColor(), style.BackgroundColor);
            }
        }


		private void PaintBodyBorder(System.Windows.Forms.PaintEventArgs e)
        {
			Rectangle rcBound = new Rectangle(BodyBounds.Left,
				BodyBounds.Top - 1 + TopicBar.AutoScrollPosition.Y, BodyBounds.Width, BodyBounds.Height + 1);

			if (e.ClipRectangle.IntersectsWith(rcBound))
            {
				var style = GetCurrentPageStyle();

				this.TopicBar.Renderer.DrawPageBorder(TopicBar,
                    e.Graphics, rcBound, SpecialStyle, !style.ShouldSerializeBorderColor(),
					style.BorderColor);
            }
        }

        internal void ResetBoundsFlags()
        {
            // Same effect as RefreshBounds: this page and all its links recalculate on their next
            // read.
            _boundsCalculated = false;
            foreach (var link in this.Links)
                link.RefreshBounds();
        }

        internal void RefreshStringFlags()
        {
			// AlignInternal is used, so right-to-left mirroring reaches the link text.
			switch (AlignInternal)
			{
				case HorizontalAlignment.Left:
					_linkStringFormat.Alignment = StringAlignment.Near;
					break;
				case HorizontalAlignment.Center:
					_linkStringFormat.Alignment = StringAlignment.Center;
					break;
				case HorizontalAlignment.Right:
					_linkStringFormat.Alignment = StringAlignment.Far;
					break;
			}
			// With wrapping off, link text stays on one line and is cut with an ellipsis. With
			// wrapping on, the flags are cleared and no trimming is applied.
			_linkStringFormat.FormatFlags = WrapText ? default(StringFormatFlags)
				: StringFormatFlags.NoWrap;
			if (WrapText)
			{
				_linkStringFormat.Trimming = StringTrimming.None;
			}
			else
			{
				_linkStringFormat.Trimming = StringTrimming.EllipsisCharacter;
			}
		}

        #region Init

		private int GetCaptionImageTextSpacing()
		{ return 4; }

		private int GetCaptionPadding() {return 2;}

		private int GetCaptionImgMargin() {return 3;}

		private int GetCaptionTextMargin() { return 10;}

		/// <summary>
		/// These are fixed pixel layout constants. The top margin grows from 4 to 7 px when the
		/// caption shows an image.
		/// </summary>
		private int GetCaptionTextTopMargin()
		{
			if (HasImage)
				return 7;
			return 4;
		}

		private int GetCaptionTextBottomMargin() { return 4;}

		/// <summary>
		/// The page must be attached, because _topicBar is dereferenced directly.
		/// </summary>
		internal TopicPageStyle GetCurrentPageStyle()
		{
			if (SpecialStyle)
				return _topicBar.PageStyle.SpecialPage;
			return _topicBar.PageStyle.NormalPage;
		}

		internal TopicPageCaptionStyle GetCurrentPageTitleStyle()
		{
			var res = _topicBar.PageStyle.NormalPage.NormalCaption;
			if (SpecialStyle)
			{
				res = _topicBar.PageStyle.SpecialPage.NormalCaption;
				// Pressed takes priority over hover, and the normal caption style is used when
				// neither applies.
				if (_pressed)
					res = _topicBar.PageStyle.SpecialPage.PressedCaption;
				else if (_hoverState)
					res = _topicBar.PageStyle.SpecialPage.MouseOverCaption;
			}
			else
			{
				if (_pressed)
					res = _topicBar.PageStyle.NormalPage.PressedCaption;
				else if (_hoverState)
					res = _topicBar.PageStyle.NormalPage.MouseOverCaption;
			}
			return res;
		}
		#endregion Init 
		#endregion
	}
}
