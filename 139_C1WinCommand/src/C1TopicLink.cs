namespace C1.Win.Command
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Text;
  using System.Drawing.Drawing2D;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;
  using System.Xml.Serialization;

  using C1.Win.Command.Localization;

  /// <summary>
  /// Defines the C1TopicLink object.
  /// </summary>
  [DefaultProperty("Text")]
  public class C1TopicLink
  {
    /// <summary>
    /// Holds a reference to the upper level C1TopicBar object.
    /// </summary>
    private C1TopicBar _topicBar = null;
    /// <summary>
    /// Holds a reference to the upper level C1TopicPage object.
    /// </summary>
    private C1TopicPage _topicPage = null;
    /// <summary>
    /// Holds the value indicating whether the button is pressed.
    /// </summary>
    private bool _isPressed = false;
    /// <summary>
    /// Holds the value of the ImageIndex property.
    /// </summary>
    private int _imageIndex = -1;
    /// <summary>
    /// Holds the value of the Text property.
    /// </summary>
    private string _text = string.Empty;
    /// <summary>
    /// Holds the value of the ToolTipText property.
    /// </summary>
    private string _toolTipText = string.Empty;
    /// <summary>
    /// Holds a value indicating whether the C1TopicLink object is enabled.
    /// </summary>
    private bool _enabled = true;
    /// <summary>
    /// Holds a value indicating whether the bounds of the C1TopicLink object are calculated.
    /// </summary>
    private bool _boundsCalculated = false;
    /// <summary>
    /// Holds the bounds of the C1TopicLink control.
    /// </summary>
    private Rectangle _bounds;
    /// <summary>
    /// Holds the bounds of the text of the link button.
    /// </summary>
    private Rectangle _textBounds;
    /// <summary>
    /// Holds the bounds of the image of the link button.
    /// </summary>
    private Rectangle _imageBounds;
    /// <summary>
    /// Holds the value indicating whether the mouse is hovering over the link.
    /// </summary>
    private bool _hoverState = false;
    /// <summary>
    /// Holds the value of the Visible property.
    /// </summary>
    private bool _visible = false;
    /// <summary>
    /// Holds the value of the Tag property.
    /// </summary>
    private object _tag = null;

    /// <summary>
    /// Creates a new instance of the C1TopicLink control.
    /// </summary>
    public C1TopicLink()
    {
      _imageIndex = -1;
      _visible = true;
    }
    /// <summary>
    /// Creates a new instance of the C1TopicLink control.
    /// </summary>
    public C1TopicLink(string text) : this()
    {
      _text = text;
    }
    /// <summary>
    /// Creates a new instance of the C1TopicLink control.
    /// </summary>
    public C1TopicLink(string text, string toolTipText) : this(text)
    {
      _toolTipText = toolTipText;
    }
    /// <summary>
    /// Creates a new instance of the C1TopicLink control.
    /// </summary>
    public C1TopicLink(string text, string toolTipText, int imageIndex) : this(text, toolTipText)
    {
      _imageIndex = imageIndex;
    }
    /// <summary>
    /// Creates a new instance of the C1TopicLink control.
    /// </summary>
    public C1TopicLink(string text, string toolTipText, int imageIndex, object tag) : this(text, toolTipText, imageIndex)
    {
      _tag = tag;
    }

    /// <summary>
    /// Gets or sets the index of the link image in the ImageList of the page.
    /// </summary>
    [DefaultValue(-1)]
    [C1Category("Appearance")]
    [C1Description("C1TopicLink.ImageIndex", "Gets or sets the index of the link image in the ImageList of the page.")]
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
    /// Gets the index position of the link in the collection.
    /// </summary>
    [Browsable(false)]
    public int Index
    {
      get
      {
        return _topicPage.Links.IndexOf(this);
      }
    }
    /// <summary>
    /// Gets or sets the value indicating the text of the link.
    /// </summary>
    [Localizable(true)]
    [DefaultValue("")]
    [C1Category("Appearance")]
    [C1Description("C1TopicLink.Text", "Gets or sets the text of the link.")]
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
          _text = (value == null) ? string.Empty : value;
          Invalidate();
        }
      }
    }
    /// <summary>
    /// Gets or sets the value indicating the tooltip text of the link.
    /// </summary>
    [Localizable(true)]
    [DefaultValue("")]
    [C1Category("Appearance")]
    [C1Description("C1TopicLink.ToolTipText", "Gets or sets the tooltip text for the link.")]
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
          _toolTipText = (value == null) ? string.Empty : value;
        }
      }
    }
    /// <summary>
    /// Gets or sets the value indicating whether the link is visible.
    /// </summary>
    [DefaultValue(true)]
    [C1Category("Behavior")]
    [C1Description("C1TopicLink.Visible", "Gets or sets the value indicating whether the link is visible.")]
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
          if (_topicBar != null)
          {
            _topicBar.RefreshBounds();
            _topicBar.Invalidate();
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the link is visible.
    /// </summary>
    internal bool IsLinkVisible
    {
      get
      {
        if ((_topicBar != null) && _topicBar.IsDesignMode && _topicBar.ShowInvisibleItems)
        {
          return true;
        }
        return _visible;
      }
    }
    /// <summary>
    /// Gets a reference to a C1TopicPage object that represents the owner of the C1TopicLink object.
    /// </summary>
    [Browsable(false)]
    public C1TopicPage TopicPage
    {
      get
      {
        return _topicPage;
      }
    }
    /// <summary>
    /// Gets a C1TopicBar object that represents the owner of the C1TopicLink object.
    /// </summary>
    [Browsable(false)]
    public C1TopicBar TopicBar
    {
      get
      {
        if (_topicBar == null)
        {
          _topicBar = _topicPage.TopicBar;
        }
        return _topicBar;
      }
    }
    /// <summary>
    /// Gets or sets an object that contains arbitrary data to associate with 
    /// the link.
    /// </summary>
    [DefaultValue(null)]
	  [TypeConverter(typeof(System.ComponentModel.StringConverter))]
    [C1Category("Appearance")]
    [C1Description("C1TopicLink.Tag", "Gets or sets arbitrary data that can be associated with the link.")]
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
    /// Gets or sets a value indicating whether the link is enabled.
    /// </summary>
    [DefaultValue(true)]
    [C1Category("Behavior")]
    [C1Description("C1TopicLink.Enabled", "Gets or sets the value indicating whether the link is enabled.")]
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
    /// Gets or sets a value indicating whether the link is pressed.
    /// </summary>
    [DefaultValue(false)]
    [C1Category("Behavior")]
    [C1Description("C1TopicLink.Pressed", "Gets or sets the value indicating whether the link was pressed.")]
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

    #region hit testing
    /// <summary>
    /// Tests whether the point is on a link or not.
    /// </summary>
    /// <param name="p">The point to test.</param>
    internal C1TopicBarHitTestInfo HitTest(Point p)
    {
      C1TopicBarHitTestTypeEnum hitType = C1TopicBarHitTestTypeEnum.None;
      if (!IsLinkVisible)
      {
        return new C1TopicBarHitTestInfo(hitType, TopicPage, this);
      }
      if (Bounds.Contains(p))
      {
        hitType = C1TopicBarHitTestTypeEnum.Link;
        if (HasImage && ImageBounds.Contains(p))
        {
          hitType = C1TopicBarHitTestTypeEnum.LinkImage;
        }
        else
          if (HasText && TextBounds.Contains(p))
        {
          hitType = C1TopicBarHitTestTypeEnum.LinkText;
        }
      }
      return new C1TopicBarHitTestInfo(hitType, TopicPage, this);
    }
    #endregion

    #region Private properties
    /// <summary>
    /// Gets the reference to the current Image object.
    /// </summary>
    internal Image Image
    {
      get
      {
        if ((_topicPage != null) && (_topicPage.ImageList != null) && (_imageIndex >= 0)  &&
        (_imageIndex < _topicPage.ImageList.Images.Count))
        {
          return _topicPage.ImageList.Images[_imageIndex];
        }
        return null;
      }
    }
    /// <summary>
    /// Gets the bounds of the button.
    /// </summary>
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
    /// <summary>
    /// Gets the text bounds of the buttom.
    /// </summary>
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
    /// <summary>
    /// Gets the image bounds of the button.
    /// </summary>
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
    #endregion

    #region private methods
    /// <summary>
    /// Recalculates the bounds of the link button.
    /// </summary>
    internal void RefreshBounds()
    {
      _boundsCalculated = false;
    }
    internal void SetDefaultText()
    {
      string str = Text;
      if (string.IsNullOrEmpty(str))
      {
        str = string.Format(Localization.Strings.TopicLinkTextFmt, 1);
        CheckRepeat(ref str, 1);
        if (str != Text)
        {
          Text = str;
        }
      }
    }
    private void CheckRepeat(ref string s, int num)
    {
      foreach (C1TopicLink link in TopicPage.Links)
      {
        if (link.Text.ToUpper() == s.ToUpper())
        {
          s = string.Format(Localization.Strings.TopicLinkTextFmt, num + 1);
          CheckRepeat(ref s, num + 1);
        }
      }
    }
    /// <summary>
    /// Sets the reference to the owner of the object, if used.
    /// </summary>
    internal void SetInCollection(C1TopicBar topicBar, C1TopicPage topicPage)
    {
      _topicBar = topicBar;
      _topicPage = topicPage;
    }
    /// <summary>
    /// Paints the buttom in the supplied graphics.
    /// </summary>
    /// <param name="e">The Graphics object where the button will be painted.</param>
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
        Rectangle rect = Rectangle.Empty;
        if (HasImage)
        {
          rect = ImageBounds;
        }
        if (HasText)
        {
          if (rect != Rectangle.Empty)
          {
            rect = TextBounds;
            rect.X = (ImageBounds.X > TextBounds.X) ? TextBounds.X + ImageBounds.Width : ImageBounds.X;
          }
          else
          {
            rect = TextBounds;
          }
        }
        ControlPaint.DrawFocusRectangle(e.Graphics, rect);
      }
    }
    /// <summary>
    /// Gets the height of the link if it is drawed with this width, in pixels.
    /// </summary>
    /// <param name="width">The width of the control.</param>
    internal int GetLinkHeight(int width)
    {
      if (!IsLinkVisible)
      {
        return 0;
      }
      int imagesize = 0;
      if (HasImage)
      {
        imagesize = _topicPage.ImageList.ImageSize.Height;
      }
      int textWidth = width - GetTextOffset();
      int textHeight = (TopicBar != null) ? GetTextSize(textWidth).Height : 20;
      return Math.Max(textHeight, imagesize);
    }
    /// <summary>
    /// Gets the size of the link if it is drawed with this width, in pixels.
    /// </summary>
    /// <param name="maxwidth">The width of the control.</param>
    internal Size GetLinkSize(int maxwidth)
    {
      int imageheight = 0;
      int imagewidth = 0;
      if (HasImage)
      {
        imageheight = _topicPage.ImageList.ImageSize.Height;
        imagewidth = _topicPage.ImageList.ImageSize.Width;
      }
      int textWidth = maxwidth - GetTextOffset();
      Size textBounds = GetTextSize(textWidth);
      int height = Math.Max(textBounds.Height, imageheight);
      int width;
      if ((_topicPage.Align == HorizontalAlignment.Center))
      {
        width = textWidth - imagewidth;
      }
      else
      {
        width = textWidth;
      }
      if (HasImage)
      {
        width += GetImageTextSpacing();
      }
      return new Size(width, height);
    }
    /// <summary>
    /// Gets a value indicating whether the link has a valid image.
    /// </summary>
    internal bool HasImage
    {
      get
      {
        return (ImageIndex >= 0) && (_topicPage.ImageList != null) && (_topicPage.ImageList.Images.Count > ImageIndex);
      }
    }
    /// <summary>
    /// Gets a value indicating whether the link has a valid text.
    /// </summary>
    internal bool HasText
    {
      get
      {
        return !string.IsNullOrEmpty(Text);
      }
    }
    /// <summary>
    /// Processes the MouseMove event and returns the state of the button.
    /// </summary>
    /// <param name="e">A MouseEventArgs that contains the event data.</param>
    /// <returns>true, if the mouse is over the button, false otherwise.</returns>
    internal bool OnMouseMove(MouseEventArgs e)
    {
      if ((TopicBar == null) || !IsLinkVisible || !Enabled)
      {
        return false;
      }
      bool hstate = HoverState;
      HoverState = TextBounds.Contains(e.X, e.Y);
      if (HoverState != hstate)
      {
        TopicBar.OnHoverStateChange(HoverState);
      }
      if (HoverState && !hstate)
      {
        TopicBar.SetToolTipText(this._toolTipText);
      }
      return HoverState;
    }
    /// <summary>
    /// Processes the MouseLeave event and returns the state of the button.
    /// </summary>
    /// <param name="e">A EventArgs that contains the event data.</param>
    internal void OnMouseLeave(EventArgs e)
    {
      HoverState = false;
    }
    /// <summary>
    /// Processes the MouseUp event.
    /// </summary>
    /// <param name="e">A MouseEventArgs that contains the event data.</param>
    internal bool OnMouseUp(MouseEventArgs e)
    {
      if ((TopicBar == null) || !IsLinkVisible || !Enabled)
      {
        return false;
      }
      if (TextBounds.Contains(e.X, e.Y))
      {
        TopicBar.Selected = this;
        if ((e.Button == MouseButtons.Left) && (!TopicBar.IsDesignMode))
        {
          _isPressed = true;
          OnClick();
        }
        return true;
      }
      return false;
    }
    /// <summary>
    /// Gets or sets a value indicating whether the buttons a hovered or not. 
    /// </summary>
    internal bool HoverState
    {
      get
      {
        return _hoverState;
      }
      set
      {
        bool inv = (_hoverState != value);
        _hoverState = value;
        if (inv)
        {
          Invalidate();
        }
      }
    }
    /// <summary>
    /// Invalidates the button to be refreshed (Repainted).
    /// </summary>
    internal void Invalidate()
    {
      if (_topicPage != null)
      {
        _topicPage.Invalidate(false, false);
      }
    }
    /// <summary>
    /// Gets the current state of the link button.
    /// </summary>
    internal TopicLinkStyle GetCurrentLinkStyle()
    {
      TopicLinkStyle res = _topicBar.LinkStyle.NormalPage.NormalLink;
      if (!_topicPage.SpecialStyle)
      {
        if (_isPressed && Enabled)
        {
          res = _topicBar.LinkStyle.NormalPage.PressedLink;
        }
        if (HoverState && Enabled)
        {
          res = _topicBar.LinkStyle.NormalPage.MouseOverLink;
        }
        if (!Enabled)
        {
          res = _topicBar.LinkStyle.NormalPage.DisabledLink;
        }
        if (IsDrawFocusCues())
        {
          res = _topicBar.LinkStyle.NormalPage.MouseOverLink;
        }
      }
      else
      {
        res = _topicBar.LinkStyle.SpecialPage.NormalLink;
        if (_isPressed && Enabled)
        {
          res = _topicBar.LinkStyle.SpecialPage.PressedLink;
        }
        if (HoverState && Enabled)
        {
          res = _topicBar.LinkStyle.SpecialPage.MouseOverLink;
        }
        if (!Enabled)
        {
          res = _topicBar.LinkStyle.SpecialPage.DisabledLink;
        }
        if (IsDrawFocusCues())
        {
          res = _topicBar.LinkStyle.SpecialPage.MouseOverLink;
        }
      }
      return res;
    }
    private bool IsDrawFocusCues()
    {
      return (_topicBar.Focused && (_topicBar.CurrentPage != null) && (_topicBar.CurrentPage.CurrentLink == this) && (_topicBar.ShowFocus));
    }
    private void PaintLinkBackground(PaintEventArgs e)
    {
    }
    private void PaintLinkImage(PaintEventArgs e)
    {
      if (TopicBar == null)
      {
        return;
      }
      if (HasImage)
      {
        Rectangle imbounds = ImageBounds;
        if (e.ClipRectangle.IntersectsWith(imbounds))
        {
          TopicBar.Renderer.DrawLinkImage(e.Graphics, this, imbounds);
        }
      }
    }
    private void PaintLinkText(PaintEventArgs e)
    {
      if (TopicBar == null)
      {
        return;
      }

      TopicLinkStyle ls = GetCurrentLinkStyle();
      _topicPage.RefreshStringFlags();
      if (e.ClipRectangle.IntersectsWith(TextBounds))
      {
        TopicBar.Renderer.DrawLinkText(TopicBar, e.Graphics, TextBounds,
          Text, ls.Font, ls.ForeColor, 
          _topicPage.LinkStringFormat,
          HoverState, Enabled);
      }
    }
    private Size GetTextSize(int width)
    {
      if (TopicBar == null)
      {
        return Size.Empty;
      }
      using (Graphics g = _topicBar.CreateGraphics())
      {
        SizeF sz = g.MeasureString(Text, GetCurrentLinkStyle().Font, width, _topicPage.LinkStringFormat);
        return new Size((int)Math.Ceiling(sz.Width), (int)Math.Ceiling(sz.Height));
      }
    }
    private int GetTextOffset()
    {
      int res = 0;
      if (HasImage)
      {
        res += GetImageTextSpacing() + _topicPage.ImageList.ImageSize.Height;
      }
      return res;
    }
    private int GetImageTextSpacing()
    {
      return 3;
    }
    private void OnClick()
    {
      if (TopicBar != null)
      {
        _topicBar.RaiseLinkClick(TopicPage, this);
        _topicBar.CurrentPage = _topicPage;
        _topicPage.CurrentLink = this;
      }
    }
    /// <summary>
    /// Calculates the bounds of the link button.
    /// </summary>
    private void CalculateBounds()
    {
      if (TopicBar == null)
      {
        return;
      }
      int top;
      int left = _topicPage.BodyBounds.Left + TopicBar.PagePadding.Left;
      int width = _topicPage.BodyBounds.Width - TopicBar.PagePadding.Left - TopicBar.PagePadding.Right;

      if (Index == 0)
      {
        top = _topicPage.BodyBounds.Top + TopicBar.PagePadding.Top;
      }
      else
      {
        C1TopicLink prev = _topicPage.Links[Index - 1];
        top = prev.Bounds.Bottom;
        if (prev.IsLinkVisible)
        {
          top += 2;
        }
      }
      Size size = GetLinkSize(width);
      _imageBounds = Rectangle.Empty;
      if (IsLinkVisible)
      {
        _bounds = new Rectangle(left, top, width, size.Height);
        if (TopicBar.RightToLeft == RightToLeft.No)
        {
          if (HasImage)
          {
            _imageBounds = new Rectangle(
              _bounds.Left,
              _bounds.Top + _topicBar.AutoScrollPosition.Y,
              _topicPage.ImageList.ImageSize.Height,
              _topicPage.ImageList.ImageSize.Height);
          }
          _textBounds = new Rectangle(
            left + _imageBounds.Width,
            top + _topicBar.AutoScrollPosition.Y,
            Math.Min(size.Width, width - _imageBounds.Width),
            size.Height);
        }
        else
        {
          if (HasImage)
          {
            _imageBounds = new Rectangle(
              _bounds.Right - _topicPage.ImageList.ImageSize.Height,
              _bounds.Top + _topicBar.AutoScrollPosition.Y,
              _topicPage.ImageList.ImageSize.Height,
              _topicPage.ImageList.ImageSize.Height);
          }
          _textBounds = new Rectangle(
            left + width - _imageBounds.Width - size.Width,
            top + _topicBar.AutoScrollPosition.Y,
            Math.Min(size.Width, width - _imageBounds.Width),
            size.Height);
        }
      }
      else
      {
        _bounds = new Rectangle(left, top, width, 0);
        _textBounds = new Rectangle(left, top, size.Width, 0);
      }
      _boundsCalculated = true;
    }
    #endregion
  }
}
