namespace C1.Framework
{
  using System;
  using System.Drawing;
  using System.ComponentModel;

  /// <summary>
  /// Base class for <see cref="Element"/>s which represent <see cref="C1Icon"/>s.
  /// </summary>
  public abstract class IconElement : Element
  {
    /// <summary>
    /// The default width of an icon element.
    /// </summary>
    protected const double DEFAULT_WIDTH = 40d;

    /// <summary>
    /// The default height of an icon element.
    /// </summary>
    protected const double DEFAULT_HEIGHT = 40d;

    /// <summary>
    /// Constructs an <see cref="IconElement"/>.
    /// </summary>
    public IconElement() : base(new Style())
    {
    }

    /// <summary>
    /// Constructs an <see cref="IconElement"/> with a key.
    /// </summary>
    /// <param name="key">The key of the icon this element represents.</param>
    public IconElement(string key) : base(new Style())
    {
      // Only the key is stored; there is no icon, so no change listener is attached.
      this._key = key;
    }

    #region creation and initialization

    /// <summary>
    /// Constructs an <see cref="IconElement"/> representing a <see cref="C1Icon"/>.
    /// </summary>
    /// <param name="icon">The <see cref="C1Icon"/> to represent.</param>
    public IconElement(C1Icon icon) : this(icon, new Style())
    {
    }

    /// <summary>
    /// Constructs an <see cref="IconElement"/> representing a <see cref="C1Icon"/> with a <see cref="Style"/>.
    /// </summary>
    /// <param name="icon">The <see cref="C1Icon"/> to represent.</param>
    /// <param name="style">The style to associate with the element.</param>
    public IconElement(C1Icon icon, Style style) : base(style)
    {
      // This runs from the base constructor path, so overrides are called before derived fields
      // are initialised.
      this.OnIconChanged(icon, null);

      // The listener is kept alive by the icon's event, not by this element, so the element itself
      // stays collectable.
      _ = new IconChangeListener(icon, this);
    }

    /// <summary>
    /// Called when the inner <see cref="C1Icon"/> changes, and sets appropriate values.
    /// </summary>
    /// <param name="icon">The new <see cref="C1Icon"/>.</param>
    /// <param name="e">Relevant PropertyChangedEventArgs.</param>
    protected virtual void OnIconChanged(C1Icon icon, PropertyChangedEventArgs e)
    {
      // A zero original size marks the element as not having a fixed DPI-scaled size.
      this._originalSize = Size.Empty;
      // Resetting the remembered colours makes the next render or layout treat the colours as
      // changed.
      this._oldForeColor = this._oldBackColor = Color.Transparent;
      this._key = icon.Key;

      this.Padding = icon.Padding;

      if (!icon.Size.IsEmpty)
      {
        // Size holds the DPI-scaled value and _originalSize the unscaled one;
        // RescaleConstantsForDpi relies on both.
        this.Size = this.ScaleToDeviceDPI(icon.Size);
        this._originalSize = icon.Size;
      }
      else
      {
        // A size of -1 leaves the element to size itself automatically.
        this.Width = -1;
        this.Height = -1;
      }

      this.Color = icon.Color;
      this.BackColor = icon.BackColor;
    }
    #endregion

    #region finalization
    /// <summary>
    /// Releases <see cref="Element"/> resources and sets properties back to default.
    /// </summary>
    protected override void FinalizeUI()
    {
      this.DisposeImage();
    }

    private void DisposeImage()
    {
      // Only images this element produced are disposed; borrowed images are just released.
      if (this.ShouldDispose)
        this._image?.Dispose();
      this._image = null;
      this.ShouldDispose = false;
    }
    #endregion

    /// <summary>
    /// Forces an UI refresh.
    /// </summary>
    /// <param name="dirty">Whether to refresh the UI.</param>
    protected void SetIconDirty(bool dirty = true)
    {
      this.IsIconDirty = dirty;

      if (dirty)
        this.SetDirty();
    }

    #region properties
    /// <summary>
    /// Gets or sets the <see cref="Color"/> of the icon.
    /// </summary>
    public Color Color
    {
      get => this.Style.ForeColor;
      set
      {
        if (this.Style.ForeColor.Equals(value))
          return;

        // An empty colour clears the brush so the foreground is inherited instead of set to empty.
        if (value.IsEmpty)
          this.Style.ForeBrush = null;
        else
          this.Style.ForeColor = value;

        this.SetIconDirty(true);
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="Color"/> to fill the icon background.
    /// </summary>
    public Color BackColor
    {
      // Without a back brush provider the colour lives only in the field, not in the style.
      get => this.Style.BackBrushProvider == null ? this._backColor : this.Style.BackColor;
      set
      {
        if (this._backColor.Equals(value))
          return;
        this._backColor = value;
        if (this.Style.BackBrushProvider != null)
          this.Style.BackColor = value;

        this.SetIconDirty(true);
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="Thickness"/> to pad the icon with.
    /// </summary>
    public Thickness Padding
    {
      get => this.Style.Padding;
      set
      {
        if (this.Style.Padding.Equals(value))
          return;

        this.Style.Padding = value;
        this.SetIconDirty(true);
      }
    }

    /// <summary>
    /// Gets or sets the key of the <see cref="C1Icon"/> this element represents.
    /// </summary>
    public string Key
    {
      get => this._key;
      set => this._key = value;
    }
    #endregion

    #region Rendering

    /// <summary>
    /// Gets whether the icon should be rasterized to an <see cref="Image"/> before rendering.
    /// </summary>
    protected virtual bool ShouldRasterize => true;

    /// <summary>
    /// Gets whether the icon should be resized when its <see cref="Rectangle"/> changes.
    /// </summary>
    protected virtual bool ShouldResize => true;

    /// <summary>
    /// Gets the <see cref="RectangleF"/> to be rendered within.
    /// </summary>
    protected virtual RectangleF RenderBox => this.RenderStyle is var _ ? (RectangleF) this.ContentBounds : (RectangleF) this.ContentBounds;

    /// <summary>
    /// Scales the preferred <see cref="Size"/> to the new DPI.
    /// </summary>
    /// <param name="deviceDpiOld">The previous DPI.</param>
    /// <param name="deviceDpiNew">The current DPI.</param>
    protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
    {
      base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);

      // Rescales only while the size still equals the original size scaled to the previous DPI;
      // a size set some other way is left alone.
      if (this._originalSize.IsEmpty || !(this.Size == C1.Win.Util.DpiHelper.ScaleToDPI(this._originalSize, deviceDpiOld)))
        return;

      Size currentSize = this.Size;
      // Example: an original 16x16 at 144 DPI becomes 24x24.
      this.Size = C1.Win.Util.DpiHelper.ScaleToDPI(this._originalSize, deviceDpiNew);
      if (this.Size != currentSize)
        this.SetIconDirty(true);
    }

    /// <summary>
    /// Renders the icon, with appropriate <see cref="Style"/> and defaults applied.
    /// </summary>
    /// <param name="g">The graphics surface to render on.</param>
    /// <param name="r">The rectangle to render within.</param>
    public override void RenderContent(Graphics g, Rectangle r)
    {
      Style renderStyle = this.RenderStyle;
      Color foreColor = GetForeColor(this, true);
      Color backColor = this.BackColor;
      // A colour change invalidates the raster image, because colours are baked into it.
      if (this._oldForeColor != foreColor || this._oldBackColor != backColor)
      {
        this.DisposeImage();
        this._oldForeColor = foreColor;
        this._oldBackColor = backColor;
      }

      // The box is truncated to whole pixels and moved into the target rectangle; an empty result
      // draws nothing.
      Rectangle icon = Rectangle.Truncate(this.RenderBox);
      icon.Offset(r.Location);

      if (icon.Width <= 0 || icon.Height <= 0)
        return;

      this.RenderIcon(renderStyle, g, icon);
    }

    /// <summary>
    /// Responsible for render logic each time the <see cref="Element"/> is refreshed.
    /// </summary>
    /// <param name="g">The graphics surface to render on.</param>
    public override void Layout(Graphics g)
    {
      // Passes false here but true in RenderContent, so inherited colours are compared in a
      // different mode.
      Color foreColor = GetForeColor(this, false);

      // if colors changed with inheritance, re-evaluate 
      if (!this.IsIconDirty && (foreColor != this._oldForeColor || this.BackColor != this._oldBackColor))
        this.SetIconDirty();
      this._oldForeColor = foreColor;
      this._oldBackColor = this.BackColor;

      if (this.IsDirty)
      {
        // A bounds change rebuilds the icon only when the subclass resizes with its rectangle.
        if (this._oldRect != this.ContentBounds)
        {
          if (this.ShouldResize)
            this.SetIconDirty();
          this._oldRect = this.ContentBounds;
        }
        
        if (this.IsIconDirty)
          this.InitializeUI();
        this.SetDirty(false);
      }
    }

    /// <summary>
    /// Gets a string representation of the <see cref="IconElement"/>.
    /// </summary>
    /// <returns>A string representing the icon.</returns>
    public override string ToString()
    {
      return $"{this.GetType()}: [{this.Key}]";
    }

    #endregion

    #region Protected members

    /// <summary>
    /// Produces the <see cref="Image"/> representation of the icon.
    /// </summary>
    /// <param name="image">Receives the image of the icon.</param>
    /// <param name="width">The width of the image.</param>
    /// <param name="height">The height of the image.</param>
    /// <returns>Whether the produced image should be disposed by the element.</returns>
    protected virtual bool GetImage(ref Image image, int width, int height)
    {
      return false;
    }

    /// <summary>
    /// Gets whether the icon is dirty and needs to be updated.
    /// </summary>
    protected bool IsIconDirty { get; private set; }

    /// <summary>
    /// Gets whether the <see cref="IconElement"/> should dispose its last <see cref="Image"/> representation.
    /// </summary>
    protected bool ShouldDispose { get; set; }

    /// <summary>
    /// Initializes the actual representation of the icon.
    /// </summary>
    protected abstract void InitializeUI();

    /// <summary>
    /// Renders the cached icon representation.
    /// </summary>
    /// <param name="s">The style to render with.</param>
    /// <param name="g">Graphics surface to render.</param>
    /// <param name="r">Rectangle to render within.</param>
    protected virtual void RenderIcon(Style s, Graphics g, Rectangle r)
    {
      // A dirty icon throws away its old image so it is rasterised again at the current state.
      if (this._image != null && this.IsIconDirty)
        this.FinalizeUI();
      if (this.ShouldRasterize && this._image == null)
      {
        Rectangle rectangle = Rectangle.Truncate(this.RenderBox);
        
        // Zero-size bounds produce no image, and the dirty flag is kept so rasterising is tried
        // again.
        if (rectangle.Height <= 0 || rectangle.Width <= 0)
          return;

        // The return value decides whether this element later disposes the image.
        this.ShouldDispose = this.GetImage(ref this._image, rectangle.Width, rectangle.Height);
        this.SetIconDirty(false);
      }
      if (this._image != null)
      {
        RenderImage(g, this._image, r, s.ImageScaling, s.ImageAlignment, !this.IsEnabled, s.RightToLeft, s.ImageAllowFlip);
        return;
      }
    }

    #endregion

    #region static methods
    /// <summary>
    /// Creates an <see cref="IconElement"/> for a <see cref="C1Icon"/>.
    /// </summary>
    /// <param name="icon">The <see cref="C1Icon"/> to represent.</param>
    /// <returns>An <see cref="IconElement"/> representing <paramref name="icon"/></returns>
    public static IconElement CreateElement(C1Icon icon)
    {
      // An unknown icon type gives null; callers must check.
      return icon is C1FontIcon fontIcon ? (IconElement) new FontIconElement(fontIcon) :
        icon is C1BitmapIcon bitmapIcon ? (IconElement) new BitmapIconElement(bitmapIcon) :
        icon is C1PolygonIcon polygonIcon ? (IconElement) new PolygonIconElement(polygonIcon) :
        icon is C1PathIcon pathIcon ? (IconElement) new PathIconElement(pathIcon) :
        icon is C1CompositeIcon compositeIcon ? (IconElement) new CompositeIconElement(compositeIcon) : null;
    }

    /// <summary>
    /// Creates an <see cref="IconElement"/> for a <see cref="C1Icon"/> and associates a <see cref="Style"/>.
    /// </summary>
    /// <param name="icon">The <see cref="C1Icon"/> to represent.</param>
    /// <param name="style">The style to associate with the element.</param>
    /// <returns>An <see cref="IconElement"/> representing <paramref name="icon"/>.</returns>
    public static IconElement CreateElement(C1Icon icon, Style style)
    {
      return icon is C1FontIcon fontIcon ? (IconElement) new FontIconElement(fontIcon, style) :
        icon is C1BitmapIcon bitmapIcon ? (IconElement) new BitmapIconElement(bitmapIcon, style) :
        icon is C1PolygonIcon polygonIcon ? (IconElement) new PolygonIconElement(polygonIcon, style) :
        icon is C1PathIcon pathIcon ? (IconElement) new PathIconElement(pathIcon, style) :
        icon is C1CompositeIcon compositeIcon ? (IconElement) new CompositeIconElement(compositeIcon, style) : null;
    }
    #endregion
    private Color _oldForeColor = Color.Transparent;
    private Color _oldBackColor = Color.Transparent;
    private Color _backColor = Color.Transparent;
    private Rectangle _oldRect;
    private Image _image;
    private Size _originalSize = Size.Empty;
    private string _key;

    /// <summary>
    /// Forwards property changes of a <see cref="C1Icon"/> to an <see cref="IconElement"/>
    /// without keeping the element alive.
    /// </summary>
    private sealed class IconChangeListener
    {
      private readonly C1Icon _icon;
      private readonly WeakReference _element;

      public IconChangeListener(C1Icon icon, IconElement element)
      {
        this._icon = icon;
        this._element = new WeakReference(element);
        icon.PropertyChanged += this.OnIconPropertyChanged;
      }

      private void OnIconPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        // If the element has been collected, the listener unsubscribes on the next change and can
        // then be collected too.
        if (sender is C1Icon icon)
        {
          if (this._element.Target is IconElement element)
          {
            element.OnIconChanged(icon, e);
            // Marks the element dirty even when OnIconChanged changed nothing.
            element.SetIconDirty(true);
            return;
          }

          this.Detach();
        }
      }

      public void Detach()
      {
        this._icon.PropertyChanged -= this.OnIconPropertyChanged;
      }
    }
  }
}
