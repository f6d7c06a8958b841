/*
 * Holds an element's visual settings (background, border, padding, rounded corners and images) and
 * paints them into a rectangle. Background color, gradient, blend, center and gamma settings live
 * in one BackgroundBrushProvider that the background properties delegate to. Border brush,
 * thicknesses, corner radii and images are plain fields. Render fills the border as a ring between
 * an outer and an inner rounded path, shrinks the rectangle by the border, then fills the
 * background inside the inner path and draws the background image. That image is clipped to the
 * rounded shape when corners are set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand a Style into its individual
    /// properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Style
    {
        /// <summary>
        /// Owns every background setting. Clone gives the copy its own provider, so the two styles'
        /// backgrounds can change independently.
        /// </summary>
        BackgroundBrushProvider _brBack = new BackgroundBrushProvider();
        Brush _brBorder;

        /// <summary>
        /// Border thickness per side. Render and the path builders subtract it both from the
        /// rectangle and from the corner radii.
        /// </summary>
        Padding _border;
        Padding _padding;

        /// <summary>
        /// _alignImg and _scaleImg back the ImageAlignment and ImageScaling properties and are
        /// separate from the background-image settings that Render uses.
        /// </summary>
        ImageAlignment _alignImg;
        ImageScaling _scaleImg;
        Image _imgBack;
        ImageAlignment _alignImgBack;
        ImageScaling _scaleImgBack;

        /// <summary>
        /// The same radii shape the outer border edge, the inner content edge and the clip for the
        /// background image.
        /// </summary>
        Corners _corners;

        public Style()
        {
            // A black border brush matches the Black default declared on BorderColor.
            BorderBrush = Brushes.Black;
            BackImageScaling = ImageScaling.TileStretch;
            // The chained assignment sets both Border and Padding to zero on every side.
            Border = Padding = Padding.Empty;
            Corners = Corners.Empty;
        }

        // background props

        [Category("Background")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush BackBrush
        {
            // Hidden from the designer and the serializer; BackColor and the gradient properties
            // are the persisted form of the same background.
            get { return _brBack.Brush; }
            set { _brBack.Brush = value; }
        }

        [Category("Background")]
        [DefaultValue(null)]
        [Description("Gets or sets the background image for the element.")]
        public Image BackImage
        {
            get { return _imgBack; }
            set { _imgBack = value;}
        }

        [Category("Background")]
        [DefaultValue(ImageAlignment.LeftTop)]
        [Description("Gets or sets the alignment used to render the background image.")]
        public ImageAlignment BackImageAlignment
        {
            get { return _alignImgBack; }
            set { _alignImgBack = value;}
        }

        [Category("Background")]
        [DefaultValue(ImageScaling.TileStretch)]
        [Description("Gets or sets the scaling used to render the background image.")]
        public ImageScaling BackImageScaling
        {
            get { return _scaleImgBack; }
            set { _scaleImgBack = value;}
        }

        [Category("Background")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush BorderBrush
        {
            get { return _brBorder; }
            set { _brBorder = value;  }
        }

        [Category("Layout")]
        [DefaultValue(typeof(Padding), "0")]
        [Description("Gets or sets the thickness of the padding between the element edges and its content.")]
        public Padding Padding
        {
            get { return _padding; }
            set { _padding = value; }
        }

        // border props

        [Category("Border")]
        [DefaultValue(typeof(Padding), "0")]
        [Description("Gets or sets the thickness of the border around the element.")]
        public Padding Border
        {
            get { return _border; }
            set { _border = value;  }
        }

        [Category("Border")]
        [DefaultValue(typeof(Color), "Black")]
        [Description("Gets or sets the border color.")]
        public Color BorderColor
        {
            // Only a SolidBrush yields its color; any other brush type, or null, reads back as
            // Transparent.
            get { return ColorFromBrush(BorderBrush); }
            // Setting Transparent stores a null brush. Render then skips the border fill but still
            // reserves the border's space.
            set { BorderBrush = BrushFromColor(value); }
        }

        [Category("Border")]
        [DefaultValue(typeof(Corners), "0")]
        [Description("Gets or sets the radii of the element corners.")]
        public Corners Corners
        {
            get { return _corners; }
            set { _corners = value; }
        }

        // image props

        [Category("Image")]
        [DefaultValue(ImageAlignment.LeftTop)]
        [Description("Gets or sets how images should be aligned within the element.")]
        public ImageAlignment ImageAlignment
        {
            get { return _alignImg; }
            set { _alignImg = value; }
        }

        [Category("Image")]
        [DefaultValue(ImageScaling.Clip)]
        [Description("Gets or sets how images should be scaled within the element.")]
        public ImageScaling ImageScaling
        {
            get { return _scaleImg; }
            set { _scaleImg = value; }
        }


        // gradient props

        [Category("Background")]
        [DefaultValue(typeof(Color), "Transparent")]
        [Description("Gets or sets the background color.")]
        public Color BackColor
        {
            get { return _brBack.BackColor; }
            set { _brBack.BackColor = value; }
        }

        [Category("Gradient")]
        [DefaultValue(GradientMode.None)]
        [Description("Gets or sets the type of gradient used to paint the background.")]
        public GradientMode GradientMode
        {
            get { return _brBack.GradientMode; }
            set { _brBack.GradientMode = value; }
        }

        [Category("Gradient")]
        [DefaultValue(null)]
        [Description("Gets or sets the Blend object used to paint the background gradient.")]
        [TypeConverter(typeof(BlendConverter))]
        public Blend GradientBlend
        {
            get { return _brBack.Blend; }
            set { _brBack.Blend = value; }
        }

        [Category("Gradient")]
        [DefaultValue(typeof(Point), "50,50")]
        [Description("Gets or sets the Point that represents the center of a radial gradient background in percentage units.")]
        [TypeConverter(typeof(PointConverter))]
        public Point GradientCenter
        {
            get { return _brBack.Center; }
            set { _brBack.Center = value; }
        }

        [Category("Gradient")]
        [DefaultValue(typeof(Color), "Transparent")]
        [Description("Gets or sets the secondary color used to build the background gradient.")]
        public Color BackColor2
        {
            get { return _brBack.GradientColor; }
            set { _brBack.GradientColor = value; }
        }

        [Category("Gradient")]
        [DefaultValue(true)]
        [Description("Gets or sets whether to apply gamma correction to the background gradient.")]
        public bool GammaCorrection
        {
            get { return _brBack.GammaCorrection; }
            set { _brBack.GammaCorrection = value; }
        }

        // methods
        public Style Clone()
        {
            // MemberwiseClone shares the border brush and image references and copies the Padding
            // and Corners values; only the background provider is cloned.
            Style s = (Style)this.MemberwiseClone();
            s._brBack = _brBack.Clone();
            return s;
        }

        public void Render(Graphics g, Rectangle r)
        {
            // A zero border skips both the fill and the deflate.
            if (!IsEmpty(_border))
            { // render border
                if (_brBorder != null)
                {
                    // The border path holds the outer and inner rounded outlines as separate
                    // figures. Filling them with the path's default alternate fill mode paints
                    // only the ring between them.
                    using (GraphicsPath gp = GetBorderPath(r))
                        g.FillPath(_brBorder, gp);
                }
                // Deflating can leave a zero or negative size, which the next check catches. For
                // example, a 10-pixel-wide rectangle with 6-pixel left and right borders becomes
                // -2 wide.
                r = Deflate(r, _border);
            }

            if (r.Width > 0 && r.Height > 0)
            {
                // render background
                Brush br = _brBack.GetBrush(r);
                // The provider builds the brush for this content rectangle, so gradients span the
                // area inside the border; on null the fill is skipped.
                if (br != null)
                {
                    using (GraphicsPath gp = GetContentPath(r))
                        g.FillPath(br, gp);
                }
                if (_imgBack != null)
                {
                    if (_corners.IsEmpty)
                    {
                        RenderImage(g, _imgBack, r, _scaleImgBack, _alignImgBack);
                    }
                    else
                    { // clip image within rounded rectangle
                        // The current clip is saved, narrowed to the rounded content shape while
                        // the image is drawn, then restored so later drawing on g is not clipped.
                        Region clip = g.Clip;
                        using (GraphicsPath gp = GetContentPath(r))
                        using (Region clipRR = new Region(gp))
                        {
                            g.IntersectClip(clipRR);
                            RenderImage(g, _imgBack, r, _scaleImgBack, _alignImgBack);
                            g.Clip = clip;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stretch, tile and tile-stretch modes draw and return directly. Scale and Clip fall
        /// through to size, align and, if needed, clip a single copy of the image. Hide and any
        /// unlisted value draw nothing.
        /// </summary>
        internal static void RenderImage(Graphics g, Image img, Rectangle rc, ImageScaling scale, ImageAlignment align)
        {
            float scaleX = 1f;
            float scaleY = 1f;
            switch (scale)
            {
                case ImageScaling.Hide:
                    return;
                case ImageScaling.Stretch:
                    g.DrawImage(img, rc);
                    return;
                case ImageScaling.TileStretch:
                case ImageScaling.TileStretchHorizontal:
                case ImageScaling.TileStretchVertical:
                    TileStretchImage(g, img, rc, scale);
                    return;
                case ImageScaling.Tile:
                    using (TextureBrush tb = new TextureBrush(img, WrapMode.Tile))
                    {
                        // Shifting the texture to the rectangle's corner starts the tiles there
                        // instead of at the drawing surface's origin.
                        tb.TranslateTransform(rc.X, rc.Y);
                        g.FillRectangle(tb, rc);
                    }
                    return;
                case ImageScaling.Scale:
                    Size szImg = img.Size;
                    if (szImg.Width > 0 && szImg.Height > 0)
                        scaleX = scaleY = Math.Min((float)rc.Width / szImg.Width, (float)rc.Height / szImg.Height);
                    break;
                case ImageScaling.Clip:
                    break;
                default:
                    return;
            }

            // calculate image rectangle
            Rectangle rcImg = rc;
            // Adding 0.5 before truncating rounds the scaled size to the nearest pixel.
            rcImg.Width = (int)(img.Width * scaleX + 0.5f);
            rcImg.Height = (int)(img.Height * scaleY + 0.5f);
            // rcImg starts at rc's location, so the alignment offsets are relative to rc's
            // top-left corner.
            rcImg = AlignRectangle(rc, rcImg, align);

            // draw image, clipping if it doesn't fit
            if (rc.Contains(rcImg))
            {
                // The image is drawn unclipped only when the placed image lies wholly inside rc.
                // Larger images, such as Clip mode with an image bigger than the rectangle, go
                // through the clipped draw below.
                g.DrawImage(img, rcImg);
                return;
            }
            Bitmap bmpCopy = null;
            // A metafile is first rendered into a bitmap copy; the copy is drawn instead and
            // disposed after drawing.
            if (img is Metafile)
                img = bmpCopy = new Bitmap(img);
            // The clip is saved, intersected with rc and then restored, so only the part of the
            // image inside rc shows.
            Region clip = g.Clip;
            g.IntersectClip(rc);
            g.DrawImage(img, rcImg);
            g.Clip = clip;
            if (bmpCopy != null)
                bmpCopy.Dispose();
        }

        #region private

        /// <summary>
        /// Outline of the whole element with no border deduction. The caller owns the returned path
        /// and disposes it.
        /// </summary>
        internal GraphicsPath GetElementPath(Rectangle r)
        {
            GraphicsPath gp = new GraphicsPath();
            BuildRoundRectPath(gp, r, Padding.Empty);
            return gp;
        }

        /// <summary>
        /// Inner outline: r is expected to be deflated by the border already, and each corner
        /// radius is reduced by the border thickness on its sides.
        /// </summary>
        GraphicsPath GetContentPath(Rectangle r)
        {
            GraphicsPath gp = new GraphicsPath();
            BuildRoundRectPath(gp, r, _border);
            return gp;
        }

        /// <summary>
        /// Builds the outer outline on r and, as a second figure, the inner outline on r deflated
        /// by the border. If the border uses up all of r, only the outer figure remains and the
        /// whole shape fills with the border brush.
        /// </summary>
        GraphicsPath GetBorderPath(Rectangle r)
        {
            GraphicsPath gp = GetElementPath(r);
            r = Deflate(r, _border);
            if (r.Width > 0 && r.Height > 0)
            {
                gp.CloseFigure();
                BuildRoundRectPath(gp, r, _border);
            }
            return gp;
        }

        /// <summary>
        /// Each corner gets a bounding rectangle twice its radius (less thickness t on that side)
        /// in width and height, capped at half of r. Edges are straight lines between the midpoints
        /// of neighbouring corner rectangles. Each arc is a quarter ellipse inside its rectangle
        /// and is added only when that rectangle is not degenerate.
        /// </summary>
        void BuildRoundRectPath(GraphicsPath p, Rectangle r, Padding t)
        {
            Corners c = _corners;
            // Example: r 100x40 with LeftTop 10 and t 2 on the left and top gives radii 8, so a
            // 16x16 rectangle. With LeftTop 30 and zero t, the caps give min(50, 60) by min(20,
            // 60), i.e. 50x20.
            Rectangle rctLT = BuildCornerRectangle(r, c.LeftTop - t.Left, c.LeftTop - t.Top);
            Rectangle rctRT = BuildCornerRectangle(r, c.RightTop - t.Right, c.RightTop - t.Top);
            Rectangle rctLB = BuildCornerRectangle(r, c.LeftBottom - t.Left, c.LeftBottom - t.Bottom);
            Rectangle rctRB = BuildCornerRectangle(r, c.RightBottom - t.Right, c.RightBottom - t.Bottom);
            // Corner rectangles start at r's top-left; these assignments move the right-hand ones
            // to the right edge and the bottom ones to the bottom edge.
            rctRT.X = r.Right - rctRT.Width;
            rctRB.X = r.Right - rctRB.Width;
            rctLB.Y = r.Bottom - rctLB.Height;
            rctRB.Y = r.Bottom - rctRB.Height;

            p.AddLine(rctLT.X + rctLT.Width / 2, rctLT.Y, rctRT.X + rctRT.Width / 2, rctRT.Y); // top line
            if (rctRT.Width > 1 && rctRT.Height > 0)
                p.AddArc(rctRT.X, rctRT.Y, rctRT.Width - 1, rctRT.Height, 270, 90); // top-right arc
            p.AddLine(rctRT.Right, rctRT.Y + rctRT.Height / 2, rctRB.Right, rctRB.Bottom - rctRB.Height / 2); // right line
            if (rctRB.Width > 1 && rctRB.Height > 1)
                p.AddArc(rctRB.X, rctRB.Y, rctRB.Width - 1, rctRB.Height - 1, 0, 90); // bottom-right arc
            p.AddLine(rctRB.Right - rctRB.Width / 2, rctRB.Bottom, rctLB.X + rctLB.Width / 2, rctLB.Bottom); // bottom line
            if (rctLB.Width > 0 && rctLB.Height > 1)
                p.AddArc(rctLB.X, rctLB.Y, rctLB.Width, rctLB.Height - 1, 90, 90); // bottom-left arc
            p.AddLine(rctLB.X, rctLB.Bottom - rctLB.Height / 2, rctLT.X, rctLT.Y + rctLT.Height / 2); // left line
            if (rctLT.Width > 0 && rctLT.Height > 0)
                p.AddArc(rctLT.X, rctLT.Y, rctLT.Width, rctLT.Height, 180, 90); // top-left arc
        }
        #endregion

        #region static
        static Rectangle BuildCornerRectangle(Rectangle r, int radiusX, int radiusY)
        {
            // Zero or negative radii, for instance when a border is thicker than the radius, clamp
            // to 0 and give a square corner. The half-size cap keeps opposite corners from
            // overlapping.
            r.Width = Math.Max(0, Math.Min(r.Width / 2, 2 * radiusX));
            r.Height = Math.Max(0, Math.Min(r.Height / 2, 2 * radiusY));

            return r;
        }

       static bool IsEmpty(Padding p)
        {
            return p.Left == 0 && p.Right == 0 && p.Top == 0 && p.Bottom == 0;
        }
        
        /// <summary>
        /// There is no clamping: thicknesses larger than r give a negative width or height, which
        /// callers test for.
        /// </summary>
        static Rectangle Deflate(Rectangle r, Padding p)
        {
            r.X += p.Left;
            r.Y += p.Top;
            r.Width -= p.Left + p.Right;
            r.Height -= p.Top + p.Bottom;
            return r;
        }

        /// <summary>
        /// Loads an image from raw bytes through Image.FromStream. Data starting with the two bytes
        /// checked below must contain a "BM" marker, looked for first at offset 78 and then scanned
        /// for from an offset computed from bytes 2 and 14; the image is read from that marker on.
        /// Returns null for null input, a missing marker, or data Image.FromStream cannot read.
        /// </summary>
        static Image ImageFromByteArray(byte[] picData)
        {
            if (picData == null)
                return null;
            int imgStart = 0;

            // check for JAR
            if (picData[0] == 0x15 && picData[1] == 0x1C && picData.Length >= 80)
            {
                // try standard offset
                imgStart = 78;
                if (picData[imgStart] != (byte)'B' || picData[imgStart + 1] != (byte)'M')
                {
                    // look for image marker (after thumbnail data)
                    imgStart = picData[2] + picData[14];
                    for (; imgStart < picData.Length - 1; imgStart++)
                        if (picData[imgStart] == (byte)'B' && picData[imgStart + 1] == (byte)'M')
                            break;
                }
                if (picData[imgStart] != (byte)'B' || picData[imgStart + 1] != (byte)'M')
                    return null;
            }

            // create image
            try
            {
                // The stream is left open because Image.FromStream needs its stream for the
                // lifetime of the image.
                return Image.FromStream(new MemoryStream(picData, imgStart, picData.Length - imgStart));
            }
            catch
            {
                // Problem when creating image
            }
            return null;
        }

        /// <summary>
        /// Offsets are the space that r leaves free inside bounds. They are negative when r is
        /// larger, so centered images overflow evenly on both sides. Example: bounds 100 wide and r
        /// 60 wide, so CenterTop moves r right by 20. Unlisted values behave like LeftTop.
        /// </summary>
        static Rectangle AlignRectangle(Rectangle bounds, Rectangle r, ImageAlignment align)
        {
            int offset_x = bounds.Width - r.Width;
            int offset_y = bounds.Height - r.Height;

            switch (align)
            {
                case ImageAlignment.RightTop: r.Offset(offset_x, 0); break;
                case ImageAlignment.CenterTop: r.Offset(offset_x / 2, 0); break;
                case ImageAlignment.LeftCenter: r.Offset(0, offset_y / 2); break;
                case ImageAlignment.RightCenter: r.Offset(offset_x, offset_y / 2); break;
                case ImageAlignment.CenterCenter: r.Offset(offset_x / 2, offset_y / 2); break;
                case ImageAlignment.LeftBottom: r.Offset(0, offset_y); break;
                case ImageAlignment.RightBottom: r.Offset(offset_x, offset_y); break;
                case ImageAlignment.CenterBottom: r.Offset(offset_x / 2, offset_y); break;
                case ImageAlignment.LeftTop: break;
            }
            return r;
        }

        /// <summary>
        /// Nine-slice draw: the image is cut into a 3x3 grid whose outer cells are sz wide or tall.
        /// Corners are copied at their own size, edge bands stretch along one axis, and the middle
        /// stretches both ways. Example: a 30x30 image in a 90x60 rectangle gives sz 10x10, and the
        /// middle is drawn from a 10x10 source into 70x40.
        /// </summary>
        static void TileStretchImage(Graphics g, Image img, Rectangle r, ImageScaling scale)
        {
            //layout:
            //    xC | xB | xA
            //   ----|----|----
            //   yC  |    |
            //   ----|----|----
            //   yB  |    |
            //   ----|----|----
            //   yA  |    |
            Size sz = new Size(
                Math.Max(1, Math.Min(img.Width / 3, r.Width / 3)),
                Math.Max(1, Math.Min(img.Height / 3, r.Height / 3)));
            // Max(1, …) keeps sz positive for tiny images or rectangles. The horizontal-only mode
            // zeroes sz.Height, which skips the corners and the top and bottom bands, so only the
            // left and right columns keep their width, over the full height. The vertical-only
            // mode does the same with the top and bottom rows.
            switch (scale)
            {
                case ImageScaling.TileStretchHorizontal: sz.Height = 0; break;
                case ImageScaling.TileStretchVertical: sz.Width = 0; break;
            }
            Rectangle rc, rcSrc;
            if (sz.Height > 0 && sz.Width > 0)
            {
                // draw corners
                rc = new Rectangle(r.Location, sz);
                rcSrc = new Rectangle(Point.Empty, sz);
                g.DrawImage(img, rc, rcSrc, GraphicsUnit.Pixel);
                rc.X = r.Right - sz.Width;
                rcSrc.X = img.Width - sz.Width;
                g.DrawImage(img, rc, rcSrc, GraphicsUnit.Pixel);
                rc = new Rectangle(new Point(r.X, r.Bottom - sz.Height), sz);
                rcSrc = new Rectangle(new Point(0, img.Height - sz.Height), sz);
                g.DrawImage(img, rc, rcSrc, GraphicsUnit.Pixel);
                rc.X = r.Right - sz.Width;
                rcSrc.X = img.Width - sz.Width;
                g.DrawImage(img, rc, rcSrc, GraphicsUnit.Pixel);
            }
            if (sz.Height > 0)
            {
                // draw horz bands
                rc = new Rectangle(r.X + sz.Width, r.Y, r.Width - 2 * sz.Width, sz.Height);
                rcSrc = new Rectangle(sz.Width, 0, img.Width - 2 * sz.Width, sz.Height);
                g.DrawImage(img, rc, rcSrc, GraphicsUnit.Pixel);
                rc.Y = r.Bottom - sz.Height;
                rcSrc.Y = img.Height - sz.Height;
                g.DrawImage(img, rc, rcSrc, GraphicsUnit.Pixel);
            }
            if (sz.Width > 0)
            {
                // draw vertical bands
                rc = new Rectangle(r.X, r.Y + sz.Height, sz.Width, r.Height - 2 * sz.Height);
                rcSrc = new Rectangle(0, sz.Height, sz.Width, img.Height - 2 * sz.Height);
                g.DrawImage(img, rc, rcSrc, GraphicsUnit.Pixel);
                rc.X = r.Right - sz.Width;
                rcSrc.X = img.Width - sz.Width;
                g.DrawImage(img, rc, rcSrc, GraphicsUnit.Pixel);
            }
            // draw middle
            rc = new Rectangle(r.X + sz.Width, r.Y + sz.Height, r.Width - 2 * sz.Width, r.Height - 2 * sz.Height);
            rcSrc = new Rectangle(sz.Width, sz.Height, img.Width - 2 * sz.Width, img.Height - 2 * sz.Height);
            g.DrawImage(img, rc, rcSrc, GraphicsUnit.Pixel);
        }

        internal static Color ColorFromBrush(Brush brush)
        {
            SolidBrush sb = brush as SolidBrush;
            if (sb != null)
                return sb.Color;
            return Color.Transparent;
        }

        internal static Brush BrushFromColor(Color color)
        {
            // Struct equality on Color also compares the named-color state, so only
            // Color.Transparent itself maps to null; other zero-alpha colors still get a
            // SolidBrush.
            if (!object.Equals(color, Color.Transparent))
                return new SolidBrush(color);
            return null;
        }


        /// <summary>
        /// Draws ControlPaint's disabled rendering of the image over a bitmap copy of it. The
        /// caller owns the returned bitmap and disposes it.
        /// </summary>
        static Image GetDisabledImage(Image image)
        {
            Bitmap bmp = new Bitmap(image);
            using (Graphics g = Graphics.FromImage(bmp))
                ControlPaint.DrawImageDisabled(g, image, 0, 0, Color.Transparent);
            return bmp;
        }
        #endregion
    }
}
