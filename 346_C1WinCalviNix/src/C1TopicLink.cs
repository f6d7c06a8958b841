namespace C1.Win.CalviNix
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Design;
    using C1.Win.Localization;

    /// <summary>
    /// A link control.
    /// </summary>
    [DefaultProperty("Text")]
    public class C1TopicLink
    {
        private int _imageIndex = -1;
        private string _text = string.Empty;
        private string _toolTipText = string.Empty;
        private bool _enabled = true;

        private C1TopicBar _topicBar;

        private C1TopicPage _topicPage;

        private bool _isPressed;

        private bool _boundsCalculated;

        private Rectangle _bounds;

        private Rectangle _textBounds;

        private Rectangle _imageBounds;

        private bool _hoverState;

        private bool _visible;

        private object _tag;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TopicLink"/> class.
        /// </summary>
        public C1TopicLink()
        {
            _imageIndex = -1;
            _visible = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TopicLink"/> class set with the specified text.
        /// </summary>
        /// <param name="text">
        /// A <see cref="string"/>. The text of the link.
        /// </param>
        public C1TopicLink(string text) : this()
        {
            _text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TopicLink"/> class set with the specified text and tooltip text.
        /// </summary>
        /// <overloads>
        /// Overloaded. Initializes a new instance of the <see cref="C1TopicLink"/> class.
        /// </overloads>
        /// <param name="text">A <see cref="string"/>. The text of the link.</param>
        /// <param name="toolTipText">A <see cref="string"/>. The tooltip text for the link.</param>
        public C1TopicLink(string text, string toolTipText) : this(text)
        {
            _toolTipText = toolTipText;   
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TopicLink"/> class set with the specified text, tooltip text and
        /// image index.
        /// </summary>
        /// <param name="text">A <see cref="string"/>. The text of the link.</param>
        /// <param name="toolTipText">A <see cref="string"/>. The tooltip text for the link.</param>
        /// <param name="imageIndex">An <see cref="int"/>. Specifies the index for the link image</param>
        public C1TopicLink(string text, string toolTipText, int imageIndex) : this(text, toolTipText)
        {
            _imageIndex = imageIndex;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TopicLink"/> class set with the specified text, tooltip text and
        /// image index. You may also specify an arbitrary data associated with the link. 
        /// </summary>
        /// <param name="text">A <see cref="string"/>. The text of the link.</param>
        /// <param name="toolTipText">A <see cref="string"/>. The tooltip text for the link.</param>
        /// <param name="imageIndex">An <see cref="int"/>. Specifies the index for the link image</param>
        /// <param name="tag">An <see cref="object"/>. An associated arbitrary data.</param>
        public C1TopicLink(string text, string toolTipText, int imageIndex, object tag)
            : this(text, toolTipText, imageIndex)
        {
            _tag = tag;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the index of the link image in the <see cref="C1.Win.CalviNix.C1TopicPage.ImageList"/> of the page.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1TopicLink.ImageIndex", "Gets or sets the index of the link image in the ImageList of the page.")]
        [DefaultValue(-1)]
        [Editor("C1.Win.CalviNix.Design.TopicLinkImageIndexEditor, C1.Win.CalviNix.4.Design", typeof(UITypeEditor))]
        public int ImageIndex
        {
            get
            {
                return _imageIndex;
            }
            set
            {
                _imageIndex = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the text of the link.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1TopicLink.Text", "Gets or sets the text of the link.")]
        [Localizable(true), DefaultValue("")]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value )
                {
                    // Null is stored as an empty string, so Text is never null. HasText and
                    // CheckRepeat depend on that.
                    _text = value == null ? string.Empty : value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            get
            {
                // The position is looked up in the page's list on every call. It returns -1 when
                // the link is not in that list, and throws if the link has no page.
                return (TopicPage.Links.IndexOf(this));
            }
        }

        /// <summary>
        /// Gets or sets the tooltip text for the link.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1TopicLink.ToolTipText", "Gets or sets the tooltip text for the link.")]
        [Localizable(true), DefaultValue("")]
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
        /// Gets or sets the value indicating whether the link is visible.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1TopicLink.Visible", "Gets or sets the value indicating whether the link is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    // Visible changes the layout of every following link, so the bar's bounds are
                    // refreshed and not just repainted.
                    if (_topicBar != null)
                    {
                        _topicBar.RefreshBounds();
                        _topicBar.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Reports the link as visible even when Visible is false while the bar is in design mode
        /// with ShowInvisibleItems on, so hidden links can still be hit, measured and painted in
        /// the designer. Hit testing, painting, height and bounds all go by this value, never by
        /// Visible directly.
        /// </summary>
        internal bool IsLinkVisible
        {
            get
            {
                if (_topicBar != null && _topicBar.IsDesignMode && _topicBar.ShowInvisibleItems)
                {
                    return true;
                }
                return _visible;
            }
        }

        /// <summary>
        /// Gets an instance of <see cref="C1.Win.CalviNix.C1TopicPage"/> which contains this link.
        /// </summary>
        [Browsable(false)]
        public C1TopicPage TopicPage
        {
            get 
            { 
                return  _topicPage;
            }
        }

        /// <summary>
        /// Gets an instance of <see cref="C1.Win.CalviNix.C1TopicBar"/> which contains this link.
        /// </summary>
        [Browsable(false)]
        public C1TopicBar TopicBar
        {
            // Falls back to the page's bar on first use and keeps it, because OnInsert may have
            // run while the page had no bar yet.
            get
            {
                // repair case when topicbar was not set via collection (set directly in 'SetInCollection' would not help)
                if (_topicBar == null)
                {
                    _topicBar = _topicPage.TopicBar;
                }
                return _topicBar;
            }
        }

        /// <summary>
        /// Gets or sets the arbitrary data that can be associated with the link.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1TopicLink.Tag", "Gets or sets arbitrary data that can be associated with the link.")]
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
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
        /// Gets or sets the value indicating whether the link is enabled.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1TopicLink.Enabled", "Gets or sets the value indicating whether the link is enabled.")]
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
                    if (_topicBar != null)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the link was pressed.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1TopicLink.Pressed", "Gets or sets the value indicating whether the link was pressed.")]
        [DefaultValue(false)]
        public bool Pressed
        {
            get
            {
                return _isPressed;
            }
            set
            {
                if (_isPressed != value)
                {
                    _isPressed = value;
                    if (_topicBar != null)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The more specific result wins: image first, then text, then the link as a whole. A point
        /// outside a visible link's bounds, or any point on a hidden link, gives None.
        /// </summary>
        internal C1TopicBarHitTestInfo HitTest(Point p)
        {
            var type = C1TopicBarHitTestTypeEnum.None;
            if (IsLinkVisible)
            {
                if (Bounds.Contains(p))
                {
                    type = C1TopicBarHitTestTypeEnum.Link;
                    if (HasImage)
                    {
                        if (ImageBounds.Contains(p))
                        {
                            type = C1TopicBarHitTestTypeEnum.LinkImage;
                        }
                        else
                            if (HasText && TextBounds.Contains(p))
                                type = C1TopicBarHitTestTypeEnum.LinkText;
                    }
                    else
                        if (HasText && TextBounds.Contains(p))
                            type = C1TopicBarHitTestTypeEnum.LinkText;
                }
            }
            return new C1TopicBarHitTestInfo(type, TopicPage, this);
        }

        /// <summary>
        /// Gets the image for the link. (Only if ImagesList has been specified for the page)
        /// </summary>
        internal Image Image
        {
            get
            {
                // Unlike HasImage, this checks for a null page and returns null when the index is
                // outside the image list.
                if (_topicPage != null && _topicPage.ImageList != null && _imageIndex>=0 && _imageIndex < _topicPage.ImageList.Images.Count )
                {
                    return _topicPage.ImageList.Images[_imageIndex];
                }
                return null;
            }
        }

        #endregion

        #region Methods

        #region Calculate Bounds
        internal Rectangle Bounds
        {
            get
            {
                if (!_boundsCalculated)
                {
                    CalculateBounds();
                }
                return _bounds;
            }
        }

        internal Rectangle TextBounds
        {
            get
            {
                if (!_boundsCalculated)
                {
                    CalculateBounds();
                }
                return _textBounds;
            }
        }

        internal Rectangle ImageBounds
        {
            get
            {
                if (!_boundsCalculated)
                {
                    CalculateBounds();
                }
                return _imageBounds;
            }
        }

        internal void RefreshBounds()
        {
            _boundsCalculated = false;
        }

        internal void SetDefaultText()
        {
            string d = Text;
            if (string.IsNullOrEmpty(d))
            {
                // Only empty text gets a default name. Text the user has already set is never
                // replaced.
                d = string.Format(CommandStrings.Design.TopicLinkTextFmt, 1);
                CheckRepeat(ref d, 1);
                if (d != Text)
                {
                    Text = d;
                }
            }
        }

        // для обработки таких ситуаций Topics->NewTopicLink (4 раза)
        private void CheckRepeat(ref string s, int num)
        {
            foreach (C1TopicLink link in TopicPage.Links)
            {
                if (link.Text.ToUpper() == s.ToUpper())
                {
                    s = string.Format(CommandStrings.Design.TopicLinkTextFmt, num + 1);
                    CheckRepeat(ref s, num + 1);
                }
            }
        }

        // это установка при добавлении в коллекцию: здесь TopicBar и page еще не установлены!
        internal void SetInCollection(C1TopicBar topicBar, C1TopicPage topicPage)
        {
            _topicBar = topicBar;
            _topicPage = topicPage;
        }

        #endregion

        /// <summary>
        /// Draws a link.
        /// </summary>
        internal void Paint(PaintEventArgs e)
        {
            if (!IsLinkVisible)
            {
                return;
            }

            PaintLinkBackground(e);

            PaintLinkImage(e);

            PaintLinkText(e);

            if (IsDrawFocusCues())
            {
                Rectangle focusRect = Rectangle.Empty;

                if (HasImage)
                {
                    focusRect = ImageBounds;    
                }
                if (HasText)
                {
                    if (!focusRect.IsEmpty)
                    {
                        focusRect = TextBounds;
                        // When the link has both an image and text, the focus rectangle takes the
                        // text rectangle but moves its left edge. In left-to-right layout it
                        // starts at the image's X. Otherwise it starts at TextBounds.X plus the
                        // image width.
                        focusRect.X = ImageBounds.X > TextBounds.X ? TextBounds.X+ImageBounds.Width : ImageBounds.X;
                    }
                    else
                    {
                        focusRect = TextBounds;
                    }
                }
                // fix for issue #154660
                Invalidate();
                ControlPaint.DrawFocusRectangle(e.Graphics, focusRect);
            }
        }

        /// <summary>
        /// Gets the height of the link for the width specified.
        /// </summary>
        internal int GetLinkHeight(int width)
        {
            if (!IsLinkVisible)
            {
                return 0;
            }
            int imgHeight = 0;

            if (HasImage)
            {
                imgHeight = _topicPage.ImageList.ImageSize.Height; ;
            }

            int txtWidth = width - GetTextOffset();
            int txtHeight;
            if (TopicBar == null)
            {
                // With no bar to measure with, a fixed height of 20 is used. GetTextSize would
                // otherwise return an empty size.
                txtHeight = 20;
            }
            else
            {
                txtHeight = GetTextSize(txtWidth).Height;
            }
            return Math.Max(txtHeight, imgHeight);
        }

        internal Size GetLinkSize(int maxwidth)
        {
            int imgHeight = 0;
            int imgWidth = 0;
            if (HasImage)
            {
                imgHeight = _topicPage.ImageList.ImageSize.Height; 
                imgWidth = _topicPage.ImageList.ImageSize.Width;
            }

            int txtWidth = maxwidth - GetTextOffset();
            Size txtSize = GetTextSize(txtWidth);
            int height = Math.Max(txtSize.Height, imgHeight);

            int width;
            // With centered alignment the reported width subtracts the image width. In every case
            // the width comes from the space available, not from the measured text width. The text
            // rectangle is then clamped to width minus the image width.
            if (_topicPage.Align == HorizontalAlignment.Center)
            {
                width = txtWidth - imgWidth;
            }
            else
            {
                width = txtWidth;
            }

            if (HasImage)
            {
                width += GetImageTextSpacing();
            }
            return new Size(width, height);
        }

        /// <summary>
        /// True, if the link has an image.
        /// </summary>
        internal bool HasImage
        {
            get
            {
                // Requires ImageIndex to fall inside the page's image list. This reads _topicPage
                // without a null check, so the link must already belong to a page.
                return (ImageIndex >= 0 && _topicPage.ImageList != null && _topicPage.ImageList.Images.Count > ImageIndex);
            }
        }

        /// <summary>
        /// True, if the link has a text.
        /// </summary>
        internal bool HasText
        {
            get
            {
                return (!string.IsNullOrEmpty(Text));
            }
        }

        /// <summary>
        /// Handles the mouse move event for the link.
        /// </summary>
        internal bool OnMouseMove(MouseEventArgs e)
        {
            if (this.TopicBar == null || !IsLinkVisible || !Enabled)
            {
                return false;
            }
            bool oldHoverState = HoverState;
            // Hover is based only on the text rectangle, so moving over the image alone does not
            // count as hover.
            HoverState = TextBounds.Contains(e.X, e.Y);

            if (HoverState != oldHoverState)
            {
                _topicBar.OnHoverStateChange(HoverState);
            }

            // The tooltip is set only when hover changes from off to on, not on every move.
            if (HoverState == true && oldHoverState != true)
            {
                //key value : C1TopicBar.OnMouseMove() doesn't call SetToolTipText() for the topic link items
                TopicBar.SetToolTipText(_toolTipText);
            }
            return HoverState;
        }

        internal void OnMouseLeave(EventArgs e)
        {
            HoverState = false;            
        }

        /// <summary>
        /// Handles the mouse up event for the link.
        /// </summary>
        internal bool OnMouseUp(MouseEventArgs e)
        {
            if (this.TopicBar == null || !IsLinkVisible || !Enabled)
            {
                return false;
            }

            // Only a release over the text rectangle selects the link. Raising the click and
            // setting the pressed state need the left button and a bar outside design mode. The
            // flag is written directly, so no separate invalidate happens here.
            if (TextBounds.Contains(e.X, e.Y))
            {
                _topicBar.Selected = this;
                if (e.Button == MouseButtons.Left && !_topicBar.IsDesignMode)
                {
                    _isPressed = true;
                    OnClick();
                }
                return true;
            }
            return false;
        }

        internal bool HoverState
        {
            get
            {
                return _hoverState;
            }
            set
            {
                bool changed = (_hoverState != value);
                _hoverState = value;
                if (changed)
                {
                    Invalidate();
                }
            }
        }

        internal void Invalidate()
        {
            if(_topicPage != null)
                _topicPage.Invalidate(false, false);
        }

        /// <summary>
        /// The checks run in this order, and each one that matches overrides the earlier ones:
        /// normal, then pressed, then hover, then disabled, then focused. Focus therefore wins even
        /// over disabled. This needs _topicBar to be set and throws otherwise.
        /// </summary>
        internal TopicLinkStyle GetCurrentLinkStyle()
        {
            TopicLinkStyle topicLinkStyle = _topicBar.LinkStyle.NormalPage.NormalLink;
            if (!_topicPage.SpecialStyle)
            {
                if (_isPressed && Enabled)
                {
                    topicLinkStyle = _topicBar.LinkStyle.NormalPage.PressedLink;
                }
                if (HoverState && Enabled)
                {
                    topicLinkStyle = _topicBar.LinkStyle.NormalPage.MouseOverLink;
                }
                if (!Enabled)
                {
                    topicLinkStyle = _topicBar.LinkStyle.NormalPage.DisabledLink;
                }
                if (IsDrawFocusCues())
                {
                    topicLinkStyle = _topicBar.LinkStyle.NormalPage.MouseOverLink;
                }
            }
            else
            {
                topicLinkStyle = _topicBar.LinkStyle.SpecialPage.NormalLink;
                if (_isPressed && Enabled)
                {
                    topicLinkStyle = _topicBar.LinkStyle.SpecialPage.PressedLink;
                }
                if (HoverState && Enabled)
                {
                    topicLinkStyle = _topicBar.LinkStyle.SpecialPage.MouseOverLink;
                }
                if (!Enabled)
                {
                    topicLinkStyle = _topicBar.LinkStyle.SpecialPage.DisabledLink;
                }
                if (IsDrawFocusCues())
                {
                    topicLinkStyle = _topicBar.LinkStyle.SpecialPage.MouseOverLink;
                }
            }
            return topicLinkStyle;
        }

        private bool IsDrawFocusCues()
        {
            // Focus cues show only for the current page's current link, while the bar has focus
            // and ShowFocus is on. In that case GetCurrentLinkStyle uses the mouse-over style.
            return  _topicBar.Focused && _topicBar.CurrentPage != null && ReferenceEquals(_topicBar.CurrentPage.CurrentLink, this) && _topicBar.ShowFocus;

        }

        private void PaintLinkBackground(PaintEventArgs e)
        {
        }

        private void PaintLinkImage(PaintEventArgs e)
        {
            if (this.TopicBar == null)
            {
                return;
            }
            if (HasImage)
            {
                Rectangle imgrect = ImageBounds;
                if (e.ClipRectangle.IntersectsWith(imgrect))
                {
                    this.TopicBar.Renderer.DrawLinkImage(e.Graphics, this, imgrect);
                }
            }
        }

        private void PaintLinkText(PaintEventArgs e)
        {
            if (this.TopicBar == null)
            {
                return;
            }
            TopicLinkStyle style = GetCurrentLinkStyle();
            _topicPage.RefreshStringFlags();
            // RefreshStringFlags runs before the clip test so the shared LinkStringFormat is up to
            // date even when this link is skipped.
            if (e.ClipRectangle.IntersectsWith(TextBounds))
            {
                this.TopicBar.Renderer.DrawLinkText(_topicBar, e.Graphics, TextBounds, Text, style.Font, 
                    style.ForeColor, _topicPage.LinkStringFormat, HoverState, Enabled);    
            }
        }

        private Size GetTextSize(int width)
        {
            if (this.TopicBar == null)
            {
                return Size.Empty;
            }
            // Measures with a Graphics created from the bar and disposes it here. Width and height
            // are rounded up so that text never gets clipped by a fraction of a pixel.
            using (var g = _topicBar.CreateGraphics())
            {
                SizeF txtSize = g.MeasureString(Text, GetCurrentLinkStyle().Font, width, _topicPage.LinkStringFormat);
                return new Size((int)Math.Ceiling(txtSize.Width), (int)Math.Ceiling(txtSize.Height));
            }
        }

        /// <summary>
        /// Gets the Text Offset.
        /// </summary>
        private int GetTextOffset()
        {
            int txtOffset = 0;
            if (HasImage)
            {
                // The text offset uses the image height as its width, to match the square image
                // rectangle, plus 3 pixels of spacing.
                txtOffset += GetImageTextSpacing() + _topicPage.ImageList.ImageSize.Height;
            }
            return txtOffset;
        }

        private int GetImageTextSpacing()
        {
            return 3;
        }

        /// <summary>
        /// Raises LinkClick before making this page and link current, so handlers still see the
        /// previous current page and link.
        /// </summary>
        private void OnClick()
        {
            if (this.TopicBar == null)
            {
                return;
            }
            
            _topicBar.RaiseLinkClick(TopicPage, this);

            _topicBar.CurrentPage = _topicPage;
            _topicPage.CurrentLink = this;
        }

        /// <summary>
        /// Lays out the link below its previous sibling. For index 0 the top is BodyBounds.Top plus
        /// PagePadding.Top; otherwise it is the previous link's Bounds.Bottom, plus 2 only if that
        /// link is visible. Reading prev.Bounds can work out the layout of every earlier link in
        /// turn, so an early link must never read a later link's bounds, or the calls would loop.
        /// </summary>
        private void CalculateBounds()
        {
            if (this.TopicBar == null)
    
            {
                return;
            }
            int topposition;
            int leftposition = _topicPage.BodyBounds.Left + this.TopicBar.PagePadding.Left;
            int width = _topicPage.BodyBounds.Width - this.TopicBar.PagePadding.Left - this.TopicBar.PagePadding.Right;
            
            if (Index == 0)
            {
                topposition = _topicPage.BodyBounds.Top + this.TopicBar.PagePadding.Top;
            }
            else
            {
                C1TopicLink prev = _topicPage.Links[Index - 1];
                topposition = prev.Bounds.Bottom;
                if (prev.IsLinkVisible)
                    topposition += 2;
            }
            Size linkSize = GetLinkSize(width);
            
            // The image rectangle is reset first so that a hidden link, or one with no image, ends
            // up with zero image width. The text rectangle below depends on that width.
            _imageBounds = Rectangle.Empty;//when invisible, to be empty
            if (IsLinkVisible)
            {
                _bounds = new Rectangle(leftposition, topposition, width, linkSize.Height);
                if (TopicBar.RightToLeft == RightToLeft.No)
                {
                    if (HasImage)
                    {
                        // The image is laid out as a square whose side is the image list height,
                        // not its width. The same height is used in GetTextOffset, so the two must
                        // be changed together.
                        _imageBounds = new Rectangle(_bounds.Left, _bounds.Top + _topicBar.AutoScrollPosition.Y, _topicPage.ImageList.ImageSize.Height, _topicPage.ImageList.ImageSize.Height);
                    }
                    // The bounds rectangle keeps plain body coordinates, but the image and text
                    // rectangles add AutoScrollPosition.Y, which is zero or negative. Hit tests
                    // and hover checks on text or image therefore work in scrolled client
                    // coordinates, while Bounds does not.
                    _textBounds = new Rectangle(leftposition + _imageBounds.Width, topposition + _topicBar.AutoScrollPosition.Y, Math.Min(linkSize.Width, width - _imageBounds.Width), linkSize.Height);
                }
                else
                {
                    if (HasImage)
                    {
                        _imageBounds = new Rectangle(_bounds.Right - _topicPage.ImageList.ImageSize.Height, _bounds.Top + _topicBar.AutoScrollPosition.Y, _topicPage.ImageList.ImageSize.Height, _topicPage.ImageList.ImageSize.Height);
                    }
                    // For right-to-left, the text is right-aligned against the image. Example:
                    // left 10, width 200, image 16 and text 80 give an X of 10 + 200 - 16 - 80 =
                    // 114.
                    _textBounds = new Rectangle(leftposition + width - _imageBounds.Width - linkSize.Width, topposition + _topicBar.AutoScrollPosition.Y, Math.Min(linkSize.Width, width - _imageBounds.Width), linkSize.Height);
                }
            }
            else
            {
                // A hidden link still gets a top and left but zero height, so the link after it
                // stacks directly beneath without the 2-pixel gap.
                _bounds = new Rectangle(leftposition, topposition, width, 0);
                _textBounds = new Rectangle(leftposition, topposition, linkSize.Width, 0);
            }
            // The flag is set only here. If TopicBar is null the method returns early, so the
            // bounds stay empty and are worked out again on the next read. RefreshBounds clears
            // the flag to force a new layout.
            _boundsCalculated = true;
        }

        #endregion
    }
    #region C1TopicLinkCollection

    /// <summary>
    /// A collection of <see cref="C1.Win.CalviNix.C1TopicLink"/> objects.
    /// </summary>
    /// 
    public class C1TopicLinkCollection : System.Collections.CollectionBase
    {
        readonly C1TopicPage _topicPage;

        internal C1TopicLinkCollection(C1TopicPage topicPage)
        {
            _topicPage = topicPage;
        }
        /// <summary>
        /// Gets or sets the value of an item.
        /// </summary>
        public C1TopicLink this[int index]
        {
            get
            {
                return ((C1TopicLink)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <overloads>Overloaded. Adds an item to the collection.</overloads>
        public int Add(C1TopicLink value)
        {
            return (List.Add(value));
        }

        /// <summary>
        /// Gets the index of an item.
        /// </summary>
        public int IndexOf(C1TopicLink value)
        {
            return (List.IndexOf(value));
        }

        /// <summary>
        /// Inserts an item to the collection.
        /// </summary>
        public void Insert(int index, C1TopicLink value)
        {
            List.Insert(index, value);
        }


        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        public void Remove(C1TopicLink value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Checks whether the given item exists within the collection.
        /// </summary>
        /// 
        public bool Contains(C1TopicLink value)
        {
            // If value is not found in the List, Contains returns false.
            return (List.Contains(value));
        }

        /// <summary>
        /// Links the item to its page and bar before it enters the list. The page's bar may still
        /// be null at this point.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            ((C1TopicLink)value).SetInCollection(_topicPage.TopicBar, _topicPage);
        }

        /// <summary>
        /// In design mode a link added with empty text gets a generated name before the layout
        /// refresh, so the new name is measured. The designer glyphs are refreshed after the base
        /// call.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            C1TopicBar bar = _topicPage.TopicBar;
            if (_topicPage.TopicBar != null)
            {
                if (_topicPage.TopicBar.IsDesignMode)
                {
                    ((C1TopicLink)value).SetDefaultText();
                }
                _topicPage.TopicBar.RefreshBounds();
                _topicPage.TopicBar.Invalidate();
            }
            base.OnInsertComplete(index, value);

            if (bar != null && bar.IsDesignMode && CalviNix.BarDesignerHelper != null)
                CalviNix.BarDesignerHelper.GetTopicBarDesigner(bar).RefreshGlyphList();
        }

        protected override void OnClearComplete()
        {
            C1TopicBar bar = _topicPage.TopicBar;
            if (bar != null)
            {
                bar.Selected = null;
                bar.RefreshBounds();
            }
            base.OnClearComplete();

            if (bar != null && bar.IsDesignMode && CalviNix.BarDesignerHelper != null)
                CalviNix.BarDesignerHelper.GetTopicBarDesigner(bar).RefreshGlyphList();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            C1TopicBar bar = _topicPage.TopicBar;
            if (bar != null)
            {
                // If the removed link was the selected one, the selection is cleared so the bar
                // does not keep pointing at a link that has left the list.
                if (bar.Selected == value)
                {
                    bar.Selected = null;
                }
                bar.RefreshBounds();
                bar.Invalidate();
            }
            base.OnRemoveComplete(index, value);

            if (bar != null && bar.IsDesignMode && CalviNix.BarDesignerHelper != null)
                CalviNix.BarDesignerHelper.GetTopicBarDesigner(bar).RefreshGlyphList();
        }

        /// <summary>
        /// Replacing an item binds the new link to this page and bar and refreshes the bounds, but
        /// does not invalidate the bar.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((C1TopicLink)newValue).SetInCollection(_topicPage.TopicBar, _topicPage);
            if (_topicPage.TopicBar != null)
            {
                _topicPage.TopicBar.RefreshBounds();
            }
            base.OnSetComplete(index, oldValue, newValue);
        }
    }
    #endregion

}
