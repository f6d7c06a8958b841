namespace C1.Framework
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// A class used to render a <see cref="C1Icon"/> to an <see cref="Image"/>,
  /// without constructing an <see cref="IconElement"/>.
  /// </summary>
  public abstract class IconRenderer : IDisposable
  {
    /// <summary>
    /// The default DPI the icons is assumed to be at.
    /// </summary>
    protected const int DefaultDpi = 96;

    private bool _disposed;

    /// <summary>
    /// Returns an <see cref="Image"/> representing the <see cref="C1Icon"/>.
    /// </summary>
    /// <returns>An <see cref="Image"/>.</returns>
    public abstract Image GetImage();

    /// <summary>
    /// Creates an <see cref="IconRenderer"/> object from a <see cref="C1Icon"/>.
    /// </summary>
    /// <param name="icon">The <see cref="C1Icon"/> to render.</param>
    /// <param name="deviceDpi">The device DPI which the icon should account for.</param>
    /// <returns>An <see cref="IconRenderer"/> which can render <paramref name="icon"/>.</returns>
    public static IconRenderer CreateRenderer(C1Icon icon, int deviceDpi = DefaultDpi)
    {
      // Returns null for an unknown icon type; CompositeIconRenderer adds that null to its list
      // unchecked.
      return icon is C1FontIcon fontIcon ? (IconRenderer) new FontIconRenderer(fontIcon, deviceDpi) : icon is C1BitmapIcon bitmapIcon ? (IconRenderer) new BitmapIconRenderer(bitmapIcon, deviceDpi) : icon is C1PolygonIcon polygonIcon ? (IconRenderer) new PolygonIconRenderer(polygonIcon, deviceDpi) : icon is C1PathIcon pathIcon ? (IconRenderer) new PathIconRenderer(pathIcon, deviceDpi) : icon is C1CompositeIcon compositeIcon ? (IconRenderer) new CompositeIconRenderer(compositeIcon, deviceDpi) : null;
    }

    #region properties

    private Color? _color, _backColor;
    private Thickness? _padding;
    private Size? _size;
    private int _deviceDpi = DefaultDpi;

    /// <summary>
    /// Initializes a new instance of the <see cref="IconRenderer" /> class.
    /// </summary>
    /// <param name="icon">The icon.</param>
    /// <param name="deviceDpi">The device dpi.</param>
    protected IconRenderer(C1Icon icon, int deviceDpi)
    {
      this.Icon = icon;
      this.DeviceDpi = deviceDpi;
      // The icon holds this renderer through this event until Dispose, so renderers that are never
      // disposed stay reachable.
      this.Icon.PropertyChanged += this.OnPropertyChanged;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:IconRenderer" /> and 
    /// optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">
    ///   <c>true</c> to release both managed and unmanaged resources; 
    ///   <c>false</c> to release only unmanaged resources.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      if (this._disposed)
        return;
 
      if (disposing)
      {
        // The cached image is disposed here, so images returned by GetImage become unusable once
        // the renderer is disposed.
        this.CachedImage?.Dispose();
        if (this.Icon != null)
          this.Icon.PropertyChanged -= this.OnPropertyChanged;
      }

      this._disposed = true;
    }

    /// <summary>
    /// The <see cref="C1Icon"/> to render.
    /// </summary>
    protected C1Icon Icon { get; }

    /// <summary>
    /// Gets or sets whether to render the icon right to left.
    /// </summary>
    public bool RightToLeft { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="Color"/> to fill the icon with.
    /// </summary>
    public Color Color
    {
      get
      {
        C1Icon icon = this.Icon;
        if (icon == null)
          return Color.Empty;
        // The icon's own colour wins; the colour set here is only a fallback.
        if (!icon.IsEmptyColor)
          return icon.Color;
        return this._color.HasValue ? this._color.Value : Color.Empty;
      }
      set
      {
        // Setting a value that the icon's colour overrides still stores it, but the getter keeps
        // returning the icon's colour.
        if (this.Color == value)
          return;
        this._color = value;
        this.ResetCache();
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="Color"/> to fill the icon's background with.
    /// </summary>
    public Color BackColor
    {
      get
      {
        C1Icon icon = this.Icon;
        if (icon == null)
          return Color.Empty;
        if (!icon.IsEmptyBackColor)
          return icon.BackColor;
        return this._backColor.HasValue ? this._backColor.Value : Color.Empty;
      }
      set
      {
        if (this.BackColor == value)
          return;
        this._backColor = value;
        this.ResetCache();
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="Thickness"/> to pad the icon with.
    /// </summary>
    public Thickness Padding
    {
      get
      {
        C1Icon icon = this.Icon;
        if (icon == null)
          return Thickness.Empty;
        Thickness padding = icon.Padding;
        // A non-empty padding on the icon always overrides the fallback.
        return !padding.IsEmpty ? padding : this._padding.HasValue ? this._padding.Value : Thickness.Empty;
      }
      set
      {
        if (this.Padding == value)
          return;
        this._padding = value;
        this.ResetCache();
      }
    }

    /// <summary>
    /// Gets or sets the desired <see cref="Size"/> of the <see cref="C1Icon"/>.
    /// </summary>
    public virtual Size Size
    {
      get
      {
        C1Icon icon = this.Icon;
        if (icon == null)
          return Size.Empty;
        Size size = icon.Size;
        // The icon's size overrides the fallback; a fallback that is never set yields empty, and
        // nothing renders.
        return !size.IsEmpty ? size : this._size.HasValue ? this._size.Value : Size.Empty;
      }
      set
      {
        if (this.Size == value)
          return;
        this._size = value;
        this.ResetCache();
      }
    }

    /// <summary>
    /// Gets or sets the device-independent DPI the <see cref="C1Icon"/>
    /// accounts for.
    /// </summary>
    public int DeviceDpi
    {
      get => this._deviceDpi;
      set
      {
        if (this.DeviceDpi == value)
          return;
        this._deviceDpi = value;
        this.ResetCache();
      }
    }

    /// <summary>
    /// 96 DPI is scale 1; 120 DPI gives 1.25.
    /// </summary>
    private float Scale => Convert.ToSingle(this.DeviceDpi) / 96f;

    /// <summary>
    /// Gets the scaled desired <see cref="Size"/>.
    /// </summary>
    public Size ScaledSize
    {
      get
      {
        float scale = this.Scale;
        Size size = this.Size;
        // Rounds with Convert.ToInt32 (to even on .5). Example: 20x20 at 144 DPI gives 30x30.
        return new Size(Convert.ToInt32(size.Width * scale), Convert.ToInt32(size.Height * scale));
      }
    }

    /// <summary>
    /// Gets or sets a cached <see cref="Image"/> that's been rendered during a <see cref="GetImage"/> call.
    /// </summary>
    protected Image CachedImage { get; set; }

    /// <summary>
    /// Resets the <see cref="CachedImage"/> object.
    /// </summary>
    protected void ResetCache()
    {
      // Disposes the image that earlier GetImage callers may still hold.
      this.CachedImage?.Dispose();
      this.CachedImage = (Image) null;
    }
    #endregion

    /// <summary>
    /// Any property change on the icon invalidates the cache, whichever property it is.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => this.ResetCache();
  }
}
