/*
 * Holds the colors, spacing and arrow images used to draw tiles. TileStyles groups one TileStyle,
 * one ArrowImages and one FrameStyle. TileStyle keeps normal, hover and pressed color pairs plus
 * padding and margin, all filled from TileResources. FrameStyle keeps border and fill colors and
 * thicknesses. TintedArrowImages loads four arrow pictures from the assembly's embedded resources,
 * recolors them to its Tint and caches them. It rebuilds all four when the tint changes or when
 * any one of them is first requested.
 */
using System;
using System.Drawing;
using C1.Framework;

internal class TileStyles
{
    /// <summary>
    /// These fields are readonly, so each TileStyles keeps the same three sub-objects for its whole
    /// lifetime, and callers change them in place through the getters.
    /// </summary>
    private readonly TileStyle _tile = new TileStyle();
    private readonly ArrowImages _arrows = new ArrowImages();
    private readonly FrameStyle _frame = new FrameStyle();
    internal TileStyle Tile
    {
        get { return _tile; }
    }
    internal ArrowImages Arrows
    {
        get { return _arrows; }
    }
    internal FrameStyle Frame
    {
        get { return _frame; }
    }
}
internal class TileStyle
{
    private readonly ColorPair _normal = new ColorPair();
    private readonly ColorPair _hover = new ColorPair();
    private readonly ColorPair _pressed = new ColorPair();
    private Thickness _tilePadding = new Thickness(5);
    private Thickness _tileMargin = new Thickness(5);

    /// <summary>
    /// The color pairs start as default Color values until ApplyDefaults fills them, and
    /// ApplyDefaults also sets padding and margin to 5 again.
    /// </summary>
    internal TileStyle()
    {
        this.ApplyDefaults();
    }
    internal ColorPair NormalColors
    {
        get { return _normal; }
    }
    internal ColorPair HoverColors
    {
        get { return _hover; }
    }
    internal ColorPair PressedColors
    {
        get { return _pressed; }
    }

    internal Thickness Padding
    {
        get { return _tilePadding; }
        set { _tilePadding = value; }
    }
    internal Thickness Margin
    {
        get { return _tileMargin; }
        set { _tileMargin = value; }
    }
    /// <summary>
    /// Can be called later to discard custom colors and spacing. It changes the existing ColorPair
    /// objects instead of replacing them, so references taken earlier from NormalColors,
    /// HoverColors or PressedColors stay valid.
    /// </summary>
    internal void ApplyDefaults()
    {
        NormalColors.Background = TileResources.PressedOverlayColor;
        NormalColors.Foreground = TileResources.ShadowGrayColor;
        HoverColors.Background = TileResources.LightGrayColor;
        HoverColors.Foreground = TileResources.LightFrameColor;
        PressedColors.Background = TileResources.DarkOverlayColor;
        PressedColors.Foreground = TileResources.DarkShadeColor;
        this.Padding = (Thickness)5;
        this.Margin = (Thickness)5;
    }
}
internal class ArrowImages
{
    /// <summary>
    /// These are three independent arrow sets, each with its own tint and its own cached images.
    /// </summary>
    private readonly TintedArrowImages _primary = new TintedArrowImages();
    private readonly TintedArrowImages _secondary = new TintedArrowImages();
    private readonly TintedArrowImages _tertiary = new TintedArrowImages();

    internal void Initialize()
    {
    }

    internal TintedArrowImages Primary
    {
        get { return _primary; }
    }
    internal TintedArrowImages Secondary
    {
        get { return _secondary; }
    }
    internal TintedArrowImages Tertiary
    {
        get { return _tertiary; }
    }
}
internal class FrameStyle
{
    private Color _borderColor = TileResources.SoftGrayColor;
    private Color _fillColor = TileResources.SoftGrayColor;
    private Thickness _borderThickness = new Thickness(1, 2, 1, 2);
    private Thickness _contentPadding = new Thickness(2, 1, 2, 1);

    internal Color BorderColor
    {
        get { return _borderColor; }
        set { _borderColor = value; }
    }
    internal Color FillColor
    {
        get { return _fillColor; }
        set { _fillColor = value; }
    }
    internal Thickness BorderThickness
    {
        get { return _borderThickness; }
        set { _borderThickness = value; }
    }
    internal Thickness ContentPadding
    {
        get { return _contentPadding; }
        set { _contentPadding = value; }
    }
    internal void ApplyDefaults()
    {
        BorderColor = TileResources.SoftGrayColor;
        this.FillColor = TileResources.SoftGrayColor;
        this.BorderThickness = new Thickness(1, 2, 1, 2);
        this.ContentPadding = new Thickness(1, 2, 1, 2);
    }
}
/// <summary>
/// Foreground and Background are inherited from ColorPair, but the members of this class color the
/// arrows from Tint alone.
/// </summary>
internal class TintedArrowImages : ColorPair
{
    /// <summary>
    /// These fields stay null until the first request, and RefreshImages then fills all four
    /// together.
    /// </summary>
    private System.Drawing.Image _arrowLeft, _arrowRight, _arrowUp, _arrowDown;
    private Color _tint = Color.Black;

    internal Color Tint
    {
        get { return _tint; }
        set
        {
            // Setting an equal color does nothing, so images are rebuilt only on a real change. A
            // change disposes the previous four images, so an Image taken earlier from Left,
            // Right, Up or Down must not be used after Tint changes.
            if (_tint != value)
            {
                _tint = value;
                RefreshImages();
            }
        }
    }
    internal Image Left
    {
        get
        {
            // On first access the getter that finds its image null builds all four images, so the
            // other getters then return cached ones.
            if (_arrowLeft == null)
                RefreshImages();
            return _arrowLeft;
        }
    }
    internal Image Right
    {
        get
        {
            if (_arrowRight == null)
                RefreshImages();
            return _arrowRight;
        }
    }
    internal Image Up
    {
        get
        {
            if (_arrowUp == null)
                RefreshImages();
            return _arrowUp;
        }
    }
    internal Image Down
    {
        get
        {
            if (_arrowDown == null)
                RefreshImages();
            return _arrowDown;
        }
    }

    /// <summary>
    /// Each old image is disposed before its replacement is stored, and all four are rebuilt with
    /// the current Tint.
    /// </summary>
    private void RefreshImages()
    {
        if (_arrowLeft != null)
            _arrowLeft.Dispose();
        _arrowLeft = Recolor(LoadImage("ArrowLeft.png"), Tint);

        if (_arrowRight != null)
            _arrowRight.Dispose();
        _arrowRight = Recolor(LoadImage("ArrowRight.png"), Tint);

        if (_arrowUp != null)
            _arrowUp.Dispose();
        _arrowUp = Recolor(LoadImage("ArrowUp.png"), Tint);

        if (_arrowDown != null)
            _arrowDown.Dispose();
        _arrowDown = Recolor(LoadImage("ArrowDown.png"), Tint);
    }

    /// <summary>
    /// Returns a new 32bpp ARGB bitmap of the same size, with every pixel's color channels set to
    /// the tint and its alpha kept, so the arrow's shape and soft edges survive. A null image gives
    /// null.
    /// </summary>
    private static System.Drawing.Image Recolor(Image image, Color color)
    {
        if (image == null)
            return null;
        int width = image.Width;
        int height = image.Height;
        // Buffer size matches the 32-bit ARGB layout that the copies below read and write.
        // For a 16x16 picture: 16*16*32/8 = 1024 bytes.
        int size = width * height * 4;
        byte[] pixels = new byte[size];
        Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        // Drawing onto a fresh Format32bppArgb bitmap converts any source format to the
        // four-bytes-per-pixel layout that the byte loop assumes, with rows exactly width*4 bytes
        // long.
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.DrawImage(image, 0, 0, width, height);
        }
        System.Drawing.Imaging.BitmapData bmData = bmp.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        System.Runtime.InteropServices.Marshal.Copy(bmData.Scan0, pixels, 0, size);
        bmp.UnlockBits(bmData);
        bmp.Dispose();
        // A Format32bppArgb pixel is stored in memory as B, G, R, A, so offsets 0 to 2 get the
        // tint and offset 3 (alpha) is left as it was. For example, tint (R 255, G 0, B 0) on a
        // pixel with alpha 128 gives bytes 0, 0, 255, 128.
        for (int i = 0; i < size; i += 4)
        {
            pixels[i] = color.B;
            pixels[i + 1] = color.G;
            pixels[i + 2] = color.R;
        }
        // A second bitmap receives the edited bytes, because the first was disposed once its data
        // had been copied out.
        bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        bmData = bmp.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bmData.Scan0, size);
        bmp.UnlockBits(bmData);
        return bmp;
    }
    /// <summary>
    /// Turns the short file name into a full manifest resource name, then decodes the image from
    /// that embedded stream.
    /// </summary>
    private System.Drawing.Image LoadImage(string resourceName)
    {
        string rs = GetResourceFullName(resourceName);

        System.Drawing.Image result;
        using (System.IO.Stream s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(rs))
        {
            result = System.Drawing.Image.FromStream(s);
        }

        return result;
    }

    /// <summary>
    /// Returns the first manifest resource name of the executing assembly that ends with "." plus
    /// the given name, ignoring case, so any namespace prefix matches. The leading dot keeps
    /// "Up.png" from matching "ArrowUp.png". If no name matches, an empty string is returned.
    /// </summary>
    private string GetResourceFullName(string resource)
    {
        System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
        resource = "." + resource;

        string[] resNames = assembly.GetManifestResourceNames();
        string name = string.Empty;
        for (int i = 0; i < resNames.Length; i++)
        {
            name = resNames[i];
            if (name.EndsWith(resource, StringComparison.OrdinalIgnoreCase))
                return name;
        }

        return string.Empty;
    }
}
/// <summary>
/// Plain holder for two colors, both default(Color) until assigned.
/// </summary>
internal class ColorPair
{
    private Color _foreground;
    private Color _background;

    internal Color Foreground
    {
        get { return _foreground; }
        set { _foreground = value; }
    }
    internal Color Background
    {
        get { return _background; }
        set { _background = value; }
    }
}
