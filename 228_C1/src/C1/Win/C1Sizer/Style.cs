/*
 * Holds the layout and appearance settings of a sizer element and paints them into a rectangle.
 * The background colors, gradient mode, blend, center, gamma flag and brush all live in one
 * StyleData object, while images, border, padding and corners are plain properties. Render draws
 * in this order: the border ring over the whole rectangle, then the gradient inside the border,
 * then the background image, clipped to the rounded inner shape when corners are set. The border
 * and inner shapes come from PathExtent, which turns Corners, reduced by the Border thickness,
 * into arcs joined by straight edges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Sizer.Localization;

namespace C1.Win.C1Sizer
{
  /// <summary>
  /// Represents the layout and appearance of a <see cref="C1Sizer"/> element.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class Style : StyleBase
  {

    /// <summary>
    /// Shared store behind the BackBrush, BackColor, BackColor2, GradientMode, GradientBlend,
    /// GradientCenter and GammaCorrection properties. Clone gives each copy its own instance.
    /// </summary>
    private StyleData _gradient = new(); 
    /// <summary>
    /// Initializes a new instance of the <see cref="Style"/> class.
    /// </summary>
    public Style() {
      // Black here matches the DefaultValue of Black declared on BorderColor, which reads its
      // color back from this brush.
      BorderBrush = Brushes.Black;
      BackImageScaling = ImageScaling.TileStretch;
      Border = Padding = Padding.Empty;
      Corners = Corners.Empty;
    }

    /// <summary>
    /// Gets or sets the background brush for the element.
    /// </summary>
    [Category("Background")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Brush BackBrush {
      get { return _gradient.Brush; }
      set { _gradient.Brush = value; }
    }

    /// <summary>
    /// Gets or sets the background color.
    /// </summary>
    [Category("Background")]
    [DefaultValue(typeof(Color), "Transparent")]
    [Description("Gets or sets the background color.")]
    public Color BackColor
    {
      get { return _gradient.StartColor; }
      set { _gradient.StartColor = value; }
    }

    /// <summary>
    /// Gets or sets the secondary color used to build the background gradient.
    /// </summary>
    [Category("Gradient")]
    [DefaultValue(typeof(Color), "Transparent")]
    [Description("Gets or sets the secondary color used to build the background gradient.")]
    public Color BackColor2
    {
      get { return _gradient.EndColor; }
      set { _gradient.EndColor = value; }
    }

    /// <summary>
    /// Gets or sets the background image for the element.
    /// </summary>
    [Category("Background")]
    [DefaultValue(null)]
    [Description("Gets or sets the background image for the element.")]
    public Image BackImage { get; set; }

    /// <summary>
    /// Gets or sets the alignment used to render the background image.
    /// </summary>
    [Category("Background")]
    [DefaultValue(ImageAlignment.LeftTop)]
    [Description("Gets or sets the alignment used to render the background image.")]
    public ImageAlignment BackImageAlignment { get; set; }

    /// <summary>
    /// Gets or sets the scaling used to render the background image.
    /// </summary>
    [Category("Background")]
    [DefaultValue(ImageScaling.TileStretch)]
    [Description("Gets or sets the scaling used to render the background image.")]
    public ImageScaling BackImageScaling { get; set; }

    /// <summary>
    /// Gets or sets the border brush.
    /// </summary>
    [Category("Background")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Brush BorderBrush { get; set; }

    /// <summary>
    /// Gets or sets the thickness of the padding between the element edges and its content.
    /// </summary>
    [Category("Layout")]
    [DefaultValue(typeof(Padding), "0")]
    [Description("Gets or sets the thickness of the padding between the element edges and its content.")]
    public Padding Padding { get; set; }

    /// <summary>
    /// Gets or sets the thickness of the border around the element.
    /// </summary>
    [Category("Border")]
    [DefaultValue(typeof(Padding), "0")]
    [Description("Gets or sets the thickness of the border around the element.")]
    public Padding Border { get; set; }

    /// <summary>
    /// Gets or sets the border color.
    /// </summary>
    [Category("Border")]
    [DefaultValue(typeof(Color), "Black")]
    [Description("Gets or sets the border color.")]
    public Color BorderColor {
      // A brush that is not a SolidBrush reads back as Transparent. Setting Transparent stores a
      // null brush, so Render paints no ring, though the Border thickness still shrinks the
      // content area.
      get { return GetSolidColor(BorderBrush); }
      set { BorderBrush = ToBrush(value); }
    }

    /// <summary>
    /// Gets or sets the radii of the element corners.
    /// </summary>
    [Category("Border")]
    [DefaultValue(typeof(Corners), "0")]
    [Description("Gets or sets the radii of the element corners.")]
    public Corners Corners { get; set; }


    /// <summary>
    /// Gets or sets how images should be aligned within the element.
    /// </summary>
    [Category("Image")]
    [DefaultValue(ImageAlignment.LeftTop)]
    [Description("Gets or sets how images should be aligned within the element.")]
    public ImageAlignment ImageAlignment { get; set; }

    /// <summary>
    /// Gets or sets how images should be scaled within the element.
    /// </summary>
    [Category("Image")]
    [DefaultValue(ImageScaling.Clip)]
    [Description("Gets or sets how images should be scaled within the element.")]
    public ImageScaling ImageScaling { get; set; }

    /// <summary>
    /// Gets or sets the type of gradient used to paint the background.
    /// </summary>
    [Category("Gradient")]
    [DefaultValue(GradientMode.None)]
    [Description("Gets or sets the type of gradient used to paint the background.")]
    public GradientMode GradientMode {
      get { return _gradient.Mode; }
      set { _gradient.Mode = value; }
    }

    /// <summary>
    /// Gets or sets the Blend object used to paint the background gradient.
    /// </summary>
    [Category("Gradient")]
    [DefaultValue(null)]
    [Description("Gets or sets the Blend object used to paint the background gradient.")]
    [TypeConverter(typeof(BlendConverter))]
    public Blend GradientBlend {
      get { return _gradient.Blend; }
      set { _gradient.Blend = value; }
    }

    /// <summary>
    /// Gets or sets the Point that represents the center of a radial gradient background in percentage units.
    /// </summary>
    [Category("Gradient")]
    [DefaultValue(typeof(Point), "50,50")]
    [Description("Gets or sets the Point that represents the center of a radial gradient background in percentage units.")]
    [TypeConverter(typeof(PointConverter))]
    public Point GradientCenter {
      get { return _gradient.CenterPoint; }
      set { _gradient.CenterPoint = value; }
    }

    /// <summary>
    /// Gets or sets whether to apply gamma correction to the background gradient.
    /// </summary>
    [Category("Gradient")]
    [DefaultValue(true)]
    [Description("Gets or sets whether to apply gamma correction to the background gradient.")]
    public bool GammaCorrection {
      get { return _gradient.GammaCorrection; }
      set { _gradient.GammaCorrection = value; }
    }

    /// <summary>
    /// Creates a copy of the style.
    /// </summary>
    public Style Clone() {
      // MemberwiseClone is shallow, so the gradient data is replaced with its own copy. Without
      // this, changing a color on the clone would also change the original. BackImage and
      // BorderBrush stay shared between the two.
      var tmp = (Style)MemberwiseClone();
      tmp._gradient = _gradient.Clone(); 
      return tmp;
    }

    /// <summary>
    /// Renders the style within the specified rectangle. 
    /// </summary>
    public void Render(Graphics g, Rectangle r) {
      // The ring is filled over the full rectangle first, then r shrinks to the content area. For
      // example, r of 100x50 with a Border of 2 on every side leaves 96x46, offset by (2,2).
      if (!IsEmpty(Border)) {
        if (BorderBrush != null) {
          using (var path = CreateBorderPath(r)) {
            g.FillPath(BorderBrush, path);
          }
        }
        r = Pad(r, Border);
      }
      // A border as thick as the rectangle leaves a zero or negative size, and then no background
      // or image is drawn.
      if (r.Width > 0 && r.Height > 0) {
        var brush = _gradient.GetBrush(r);
        if (brush != null) {
          using (var path = CreateInnerPath(r)) {
            g.FillPath(brush, path);
          }
        }
        if (BackImage != null) {
          // With square corners the image is drawn straight into r. Otherwise the clip is narrowed
          // to the rounded inner path and restored afterwards, so the image does not spill past
          // the curves and later drawing is not clipped.
          if (Corners.IsEmpty) {
            DrawBackgroundImage(g, BackImage, r, BackImageScaling, BackImageAlignment);
          }
          else {
            var clip = g.Clip;
            using (var path = CreateInnerPath(r)) {
              using (var region = new Region(path)) {
                g.IntersectClip(region);
                DrawBackgroundImage(g, BackImage, r, BackImageScaling, BackImageAlignment);
                g.Clip = clip;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Hide, Stretch, the TileStretch modes and Tile finish inside the switch. Scale and Clip fall
    /// through to size the image, place it by alignment and clip any overflow. Any other value
    /// draws nothing.
    /// </summary>
    internal static void DrawBackgroundImage(Graphics g, Image image, Rectangle r, ImageScaling sizeMode, ImageAlignment
align) {
      var hRatio = 1f;
      var vRatio = 1f;

      switch (sizeMode) {
        case ImageScaling.Hide:
          return;
        case ImageScaling.Stretch:
          g.DrawImage(image, r);
          return;
        case ImageScaling.TileStretch:
        case ImageScaling.TileStretchHorizontal:
        case ImageScaling.TileStretchVertical:
          FillTile(g, image, r, sizeMode);
          return;
        case ImageScaling.Tile:
          // Translating the texture starts the tiling at r's top-left corner rather than at the
          // origin of the Graphics.
          using (var brush = new TextureBrush(image, WrapMode.Tile)) {
            brush.TranslateTransform(r.X, r.Y);
            g.FillRectangle(brush, r);
          }
          return;
        case ImageScaling.Scale:
          // fit in rect 
          var size = image.Size;
          // Uses a single ratio, the smaller of the two, so the image keeps its aspect ratio. For
          // example, r of 200x100 with a 50x50 image gives ratios 4 and 2, so 2 is used and the
          // image is drawn at 100x100. A zero-sized image keeps ratio 1.
          if (size.Width > 0 && size.Height > 0) {
            hRatio = r.Width / (float)size.Width;
            vRatio = r.Height / (float)size.Height;
            hRatio = vRatio = Math.Min(hRatio, vRatio);
          }
          break;
        case ImageScaling.Clip:
          break;
        default:
          return;
      }

      // Rounds the scaled size to the nearest pixel. In Clip mode both ratios stay 1, so the image
      // keeps its natural size.
      var sr = r; 
      sr.Width = (int)(image.Width * hRatio + 0.5f);
      sr.Height = (int)(image.Height * vRatio + 0.5f);
      sr = Place(r, sr, align); 
      // An image that fits is drawn as is. An oversized one is drawn with the clip narrowed to r
      // and then restored. A Metafile is first turned into a Bitmap for that clipped draw.
      if (r.Contains(sr)) {
        g.DrawImage(image, sr);
      } else {
        var clip = g.Clip;
        if(image is Metafile) {
          // create clipped bitmap
          image = new Bitmap(image); 
        }
        g.IntersectClip(r);
        g.DrawImage(image, sr);
        g.Clip = clip;
      }
    }
    
    /// <summary>
    /// Traces the full rectangle with the unreduced corner radii. CreateBorderPath uses this as the
    /// outer edge of the ring.
    /// </summary>
    internal GraphicsPath CreateOuterPath(Rectangle r) {
      var path = new GraphicsPath();
      PathExtent(path, r, Padding.Empty);
      return path;
    }

    /// <summary>
    /// Render passes a rectangle already shrunk by Border. Deflating the radii by the same Border
    /// keeps the inner curves inside the outer ones.
    /// </summary>
    GraphicsPath CreateInnerPath(Rectangle r) {
      var path = new GraphicsPath();
      PathExtent(path, r, Border);
      return path;
    }

    /// <summary>
    /// Holds two closed figures, the outer edge and the inner edge. With the default Alternate fill
    /// mode, FillPath paints only the ring between them. If the border eats the whole rectangle,
    /// only the outer figure remains and the whole shape is filled.
    /// </summary>
    GraphicsPath CreateBorderPath(Rectangle r) {
      var path = CreateOuterPath(r);

      r = Pad(r, Border);
      if (r.Width > 0 && r.Height > 0) {
        path.CloseFigure();
        PathExtent(path, r, Border);
      }

      return path;
    }

    /// <summary>
    /// Each corner gets an ellipse bounding box from Make, sized from its radius minus the Border
    /// on its two adjacent sides. The boxes are pushed into their corners of rect. The outline is
    /// then traced clockwise: top edge, right-top arc, right edge, right-bottom arc, bottom edge,
    /// left-bottom arc, left edge and left-top arc. An arc is skipped when its box is too small,
    /// which leaves a square corner.
    /// </summary>
    void PathExtent(GraphicsPath path, Rectangle rect, Padding deflate) {
      var r = Corners;

      // For example, a LeftTop radius of 10 with a Border of 2 on the left and top gives w = h =
      // 8, so the box is 16x16, unless rect is smaller than 32 in either direction.
      var l = Make(rect, r.LeftTop - deflate.Left, r.LeftTop - deflate.Top);
      var t = Make(rect, r.RightTop - deflate.Right, r.RightTop - deflate.Top);
      var bl = Make(rect, r.LeftBottom - deflate.Left, r.LeftBottom - deflate.Bottom);
      var br = Make(rect, r.RightBottom - deflate.Right, r.RightBottom - deflate.Bottom);

      // right justify top-right and bottom-right corners
      t.X = rect.Right - t.Width;
      br.X = rect.Right - br.Width;

      // bottom-lign bottom rectangles
      bl.Y = rect.Bottom - bl.Height;
      br.Y = rect.Bottom - br.Height;

      // top
      path.AddLine(l.X + l.Width / 2, l.Y, t.X + t.Width / 2, t.Y);

      // right-top
      if (t.Width > 1 && t.Height > 0) {
        path.AddArc(t.X, t.Y, t.Width - 1, t.Height, 270, 90);
      }
      // right
      path.AddLine(t.Right, t.Y + t.Height / 2, br.Right, br.Bottom - br.Height / 2);

      // right-bottom
      if (br.Width > 1 && br.Height > 1) {
        path.AddArc(br.X, br.Y, br.Width - 1, br.Height - 1, 0, 90);
      }
      // bottom 
      path.AddLine(br.Right - br.Width / 2, br.Bottom, bl.X + bl.Width / 2, bl.Bottom);

      // left-bottom
      if (bl.Width > 0 && bl.Height > 1) {
        path.AddArc(bl.X, bl.Y, bl.Width, bl.Height - 1, 90, 90);
      }
      // left
      path.AddLine(bl.X, bl.Bottom - bl.Height / 2, l.X, l.Y + l.Height / 2);

      // left-top
      if (l.Width > 0 && l.Height > 0) {
        path.AddArc(l.X, l.Y, l.Width, l.Height, 180, 90);
      }
    }

    /// <summary>
    /// The box side is twice the radius, clamped between 0 and half the rectangle. For example,
    /// rect 40x20 with w = h = 8 gives 16x10, because the height is capped at 20/2. Negative radii,
    /// such as a Border wider than the radius, give 0.
    /// </summary>
    static Rectangle Make(Rectangle rect, int w, int h) {
      rect.Width = Math.Max(0, Math.Min(rect.Width / 2, w * 2));
      rect.Height = Math.Max(0, Math.Min(rect.Height / 2, h * 2));
      return rect;
    }

    static bool IsEmpty(Padding padding) {
      return padding.Left == 0 && padding.Right == 0 && padding.Top == 0 && padding.Bottom == 0;
    }

    /// <summary>
    /// Removes each padding side from the rectangle. Width or Height can go negative when the
    /// padding exceeds the size, which is why callers test for a positive size before using the
    /// result.
    /// </summary>
    static Rectangle Pad(Rectangle rect, Padding padding) {
      rect.X += padding.Left;
      rect.Y += padding.Top;
      rect.Width -= padding.Left + padding.Right;
      rect.Height -= padding.Top + padding.Bottom;
      return rect;
    }
    
    /// <summary>
    /// width and height are the space left over after the image. They are negative when the image
    /// is larger, so centering then shifts it up or left evenly. For example, r width 100 with sr
    /// width 40 and CenterTop gives an offset of 30. LeftTop and any unlisted value leave sr at r's
    /// corner.
    /// </summary>
    static Rectangle Place(Rectangle r, Rectangle sr, ImageAlignment align) {
      var width = r.Width - sr.Width;
      var height = r.Height - sr.Height;

      switch (align) {
        case ImageAlignment.RightTop:
          sr.Offset(width, 0);
          break;
        case ImageAlignment.CenterTop:
          sr.Offset(width / 2, 0);
          break;
        case ImageAlignment.LeftCenter:
          sr.Offset(0, height / 2);
          break;
        case ImageAlignment.RightCenter:
          sr.Offset(width, height / 2);
          break;
        case ImageAlignment.CenterCenter:
          sr.Offset(width / 2, height / 2);
          break;
        case ImageAlignment.LeftBottom:
          sr.Offset(0, height);
          break;
        case ImageAlignment.RightBottom:
          sr.Offset(width, height);
          break;
        case ImageAlignment.CenterBottom:
          sr.Offset(width / 2, height);
          break;
      }

      return sr;
    }

    /// <summary>
    /// Draws the image as a nine-slice. The corner size is one third of the smaller of the image
    /// and r, at least 1. Corners are copied unscaled, edges stretch along their length, and the
    /// middle stretches both ways. For example, a 90x60 image in r of 300x30 gives s of 30x10.
    /// TileStretchHorizontal zeroes the height, leaving fixed-width left and right columns around a
    /// stretched middle. TileStretchVertical does the same with rows.
    /// </summary>
    static void FillTile(Graphics g, Image image, Rectangle r, ImageScaling mode) {
      var s = new Size(Math.Max(1, Math.Min(image.Width / 3, r.Width / 3)), Math.Max(1, Math.Min(image.Height / 3, r.Height / 3)));
      switch (mode) {
        case ImageScaling.TileStretchHorizontal:
          s.Height = 0;
          break;
        case ImageScaling.TileStretchVertical:
          s.Width = 0;
          break;
      }

      if (s.Height > 0 && s.Width > 0) {
        // left-top
        var dest = new Rectangle(r.Location, s);
        var source = new Rectangle(Point.Empty, s);
        g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
        // right-top
        dest.X = r.Right - s.Width;
        source.X = image.Width - s.Width;
        g.DrawImage(image, dest, source, GraphicsUnit.Pixel);

        // left-bottom
        dest = new Rectangle(new Point(r.X, r.Bottom - s.Height), s);
        source = new Rectangle(new Point(0, image.Height - s.Height), s);
        g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
        // right-bottom
        dest.X = r.Right - s.Width;
        source.X = image.Width - s.Width;
        g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
      }

      // fill top and bottom
      if (s.Height > 0) {
        var dest = new Rectangle(r.X + s.Width, r.Y, r.Width - 2 * s.Width, s.Height);
        var source = new Rectangle(s.Width, 0, image.Width - 2 * s.Width, s.Height);
        g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
        dest.Y = r.Bottom - s.Height;
        source.Y = image.Height - s.Height;
        g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
      }

      // fill left and right
      if (s.Width > 0) {
        var dest = new Rectangle(r.X, r.Y + s.Height, s.Width, r.Height - 2 * s.Height);
        var source = new Rectangle(0, s.Height, s.Width, image.Height - 2 * s.Height);
        g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
        dest.X = r.Right - s.Width;
        source.X = image.Width - s.Width;
        g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
      }

      // middle
      {
        var dest = new Rectangle(r.X + s.Width, r.Y + s.Height, r.Width - 2 * s.Width, r.Height - 2 * s.Height);
        var source = new Rectangle(s.Width, s.Height, image.Width - 2 * s.Width, image.Height - 2 * s.Height);
        g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
      }
    }

    /// <summary>
    /// Any brush that is not a SolidBrush, including null, yields Transparent.
    /// </summary>
    internal static Color GetSolidColor(Brush brush) {
      if (brush is SolidBrush sb) return sb.Color; 
      return Color.Transparent; 
    }

    /// <summary>
    /// Uses Color equality, which also compares the known-color identity, so only Color.Transparent
    /// itself becomes a null brush. A zero-alpha color built from ARGB still gets a SolidBrush.
    /// </summary>
    internal static Brush ToBrush(Color color) {
      return object.Equals(color, Color.Transparent) ? null : new SolidBrush(color); 
    }
  }
}
