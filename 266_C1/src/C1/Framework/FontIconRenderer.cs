namespace C1.Framework
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Renderer for <see cref="C1FontIcon"/>.
  /// </summary>
  public class FontIconRenderer : IconRenderer
  {
    private Font _defaultFont;
    private TextFormatFlags _textFormatFlags;

    /// <summary>
    /// Initializes a new instance of a <see cref="FontIconRenderer"/>.
    /// </summary>
    /// <param name="icon">The <see cref="C1FontIcon"/> to work with.</param>
    /// <param name="deviceDpi">The device DPI which the icon should account for.</param>
    public FontIconRenderer(C1FontIcon icon, int deviceDpi = DefaultDpi)
      : base(icon, deviceDpi)
    {
    }

    private C1FontIcon FontIcon => this.Icon as C1FontIcon;

    /// <summary>
    /// Gets the size of the <see cref="FontIconRenderer"/>, using <see cref="Text"/>,
    /// <see cref="Font"/>, and <see cref="TextFormatFlags"/>.
    /// </summary>
    public override Size Size
    {
      get
      {
        Size size = base.Size;
        if (!size.IsEmpty)
          return size;
        // With no text or no font the size is empty, which makes GetImage return null.
        return !string.IsNullOrEmpty(this.Text) && this.Font != null ? TextRenderer.MeasureText(this.Text, this.Font, Size.Empty, this.TextFormatFlags) : Size.Empty;
      }

      set => base.Size = value;
    }

    /// <summary>
    /// Gets the <see cref="Text"/> of the icon.
    /// </summary>
    public string Text => this.FontIcon?.Text;

    /// <summary>
    /// Gets the <see cref="Font"/> to use for <see cref="Text"/>.
    /// </summary>
    public Font Font
    {
      // The icon's own font takes precedence; the font set here is used only when the icon has
      // none.
      get => this.FontIcon is C1FontIcon fontIcon ? fontIcon.Font ?? this._defaultFont : null;
      set
      {
        // Compares with the effective font, so setting the value the getter already returns does
        // nothing even if the fallback differs.
        if ((object) this.Font == (object) value)
          return;
        this._defaultFont = value;
        this.ResetCache();
      }
    }

    /// <summary>
    /// Gets or sets which <see cref="TextFormatFlags"/> to use when rendering <see cref="Text"/>.
    /// </summary>
    public TextFormatFlags TextFormatFlags
    {
      get => this._textFormatFlags;
      set
      {
        if (this.TextFormatFlags == value)
          return;
        this._textFormatFlags = value;
        this.ResetCache();
      }
    }

    /// <summary>
    /// Gets an <see cref="Image"/> representing the icon.
    /// </summary>
    /// <returns>The <see cref="Image"/> of the icon.</returns>
    public override Image GetImage()
    {
      Size size = this.ScaledSize;

      Image image = this.CachedImage;
      if (image != null)
        return image;

      int width = size.Width;
      int height = size.Height;

      // The size check runs before the text and font checks; a zero size returns null even with
      // valid text.
      if (width <= 0 || height <= 0)
        return null;

      string text = this.Text;
      if (string.IsNullOrEmpty(text))
        return null;

      Font font = this.Font;
      if (font == null)
        return null;
      
      image = new Bitmap(width, height);

      using (Graphics g = Graphics.FromImage(image))
        TextRenderer.DrawText(g, text, font, new Rectangle(new Point(0, 0), image.Size), this.Color, this.BackColor, this.TextFormatFlags);

      if (this.RightToLeft)
        image.RotateFlip(RotateFlipType.RotateNoneFlipX);
      this.CachedImage = image;
      return image;
    }
  }
}
