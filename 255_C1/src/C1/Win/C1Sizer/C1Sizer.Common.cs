using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using C1.Util.Localization;

namespace C1.Win.C1Sizer
{
	#region Style

	/// <summary>
	/// Defines the style used to render foreground, background, and borders/corners of elements.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Style
	{
		/// <summary>
		/// Border thickness per side; Render fills it with BorderBrush and shrinks the drawing
		/// rectangle by it before painting the background.
		/// </summary>
		private	Padding		_border;
		private	Padding		_padding;
		private	ImageAlignment _imageAlignment;
		private	ImageScaling	_imageScaling;
		private	Image		_backImage;
		private	ImageAlignment	_backImageAlignment;
		private	ImageScaling	_backImageScaling;
		private	Brush		_borderBrush;
		private	Corners		_corners;
		/// <summary>
		/// Background colour, gradient and brush all live in this object, so Clone must copy it
		/// separately to keep copies independent.
		/// </summary>
		private	Win.CCGradientBrush _gradientBrush = new Win.CCGradientBrush();

		/// <summary>
		/// Creates a new instance of the Style class.
		/// </summary>
		public Style()
		{
			// A border is painted only when Border is non-zero, so this black brush has no visible
			// effect until Border is set.
			this.BorderBrush				= Brushes.Black;
			this.BackImageScaling			= ImageScaling.TileStretch;
			Padding = this.Border			= Padding.Empty;
			Corners						= C1.Win.C1Sizer.Corners.Empty;
		}

		#region public

		/// <summary>
		/// Gets or sets the background brush.
		/// </summary>
		/// <remarks>By default the background is not drawn (it transparent).</remarks>
		[Category("Background")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Brush BackBrush
		{
			// The brush returned reflects the gradient settings, not only the value last assigned
			// through the setter.
			get { return this._gradientBrush.GetSmartBrush (); }
			set	{ this._gradientBrush.SetBackBrush (value); }
		}

		/// <summary>
		/// Gets or sets the background image for the element.
		/// 
		/// If the <see cref="Corners"/> property of this instance is empty,
		/// and this property is not set (its <strong>Value</strong> is <strong>null</strong>), the <see cref="Image"/> 
		/// property of the owner system element will be used when drawing.
		/// </summary>
		[Category(/*NOLOC*/"Background")]
		[DefaultValue(null)]
		[Description("Gets or sets the background image for the element.")]
		public Image BackImage
		{
			get { return this._backImage; }
			set { this._backImage = value; }
		}

		/// <summary>
		/// Gets or sets the alignment used to render the background image.
		/// </summary>
		/// <remarks><see cref="ImageAlignment"/> property setting doesn't affect foreground image.</remarks>
		[Category(/*NOLOC*/"Background")]
		[DefaultValue(ImageAlignment.LeftTop)]
		[Description("Gets or sets the alignment used to render the background image.")]
		public ImageAlignment BackImageAlignment
		{
			get { return this._backImageAlignment; }
			set { this._backImageAlignment = value; }
		}

		/// <summary>
		/// Gets or sets the scaling used to render the background image.
		/// </summary>
		/// <remarks><see cref="ImageScaling"/> property setting doesn't affect foreground image.</remarks>
		[Category(/*NOLOC*/"Background")]
		[DefaultValue(ImageScaling.TileStretch)]
		[Description("Gets or sets the scaling used to render the background image.")]
		public ImageScaling BackImageScaling
		{
			get { return this._backImageScaling; }
			set { this._backImageScaling = value; }
		}

		/// <summary>
		/// Gets or sets the border brush.
		/// </summary>
		/// <remarks>By default the borders are colored black.</remarks>
		[Category("Background")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Brush BorderBrush
		{
			get { return this._borderBrush; }
			set { this._borderBrush = value; }
		}
		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		/// <remarks>By default the borders are colored black.</remarks>
		[Category("Border")]
		[DefaultValue(typeof(Color), "Black")]
		[Description("Gets or sets the border color.")]
		public Color BorderColor
		{
			// Any brush that is not a SolidBrush, and a null brush, reads back as Transparent.
			get { return Style.GetColor(this.BorderBrush); }
			// Setting Transparent stores a null brush, which makes Render skip filling the border.
			set { this.BorderBrush = Style.GetBrush(value);}
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		/// <remarks>By default the paddings are zero (the element content occupies the entire element area).</remarks>
		[Category(/*NOLOC*/"Layout")]
		[DefaultValue(typeof(Padding), /*NOLOC*/"0")]
		[Description("Gets or sets the thickness of the padding between the element edges and its content.")]
		public Padding Padding
		{
			get { return this._padding; }
			set { this._padding = value; }
		}

		/// <summary>
		/// Gets or sets the thickness of the border around the element.
		/// </summary>
		/// <remarks>By default the border thickness is zero (no border).</remarks>
		[Category(/*NOLOC*/"Border")]
		[DefaultValue(typeof(Padding), /*NOLOC*/"0")]
		[Description("Gets or sets the thickness of the border around the element.")]
		public Padding Border
		{
			get { return this._border; }
			set { this._border = value; }
		}

		/// <summary>
		/// Gets or sets the radii of the element corners.
		/// </summary>
		/// <remarks>By default the corners are sharp (have zero radii).</remarks>
		[Category(/*NOLOC*/"Border")]
		[DefaultValue(typeof(Corners), /*NOLOC*/"0")]
		[Description("Gets or sets the radii of the element corners.")]
		public Corners Corners
		{
			get { return this._corners; }
			set { this._corners = value; }
		}

		/// <summary>
		/// Gets or sets how images should be aligned within the element.
		/// </summary>
		[Category("Image")]
		[DefaultValue(ImageAlignment.LeftTop)]
		[Description("Gets or sets how images should be aligned within the element.")]
		public ImageAlignment ImageAlignment
		{
			get { return this._imageAlignment; }
			set { this._imageAlignment = value; }
		}

		/// <summary>
		/// Gets or sets how images should be scaled within the element.
		/// </summary>
		[Category("Image")]
		[DefaultValue(ImageScaling.Clip)]
		[Description("Gets or sets how images should be scaled within the element.")]
		public ImageScaling ImageScaling
		{
			get { return this._imageScaling; }
			set { this._imageScaling = value; }
		}
		#endregion

		#region CCGradientBrush wrappers
		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		/// <remarks><see cref="Color.Transparent"/> means that the background image should not be painted.</remarks>
		[Category("Background")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("Gets or sets the background color.")]
		public Color BackColor
		{
			get { return this._gradientBrush.BackColor; }
			set { this._gradientBrush.SetBackBrush (value); }
		}

		/// <summary>
		/// Gets or sets the type of gradient used to paint the background.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(GradientMode.None)]
		[Description("Gets or sets the type of gradient used to paint the background.")]
		public GradientMode GradientMode
		{
			get { return this._gradientBrush.GradientMode; }
			set { this._gradientBrush.GradientMode = value; }
		}

		/// <summary>
		/// Gets or sets the Blend object used to paint the background gradient.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(null)]
		[Description("Gets or sets the Blend object used to paint the background gradient.")]
		[TypeConverter(typeof(BlendConverter))]
		public System.Drawing.Drawing2D.Blend GradientBlend 
		{ 
			get { return this._gradientBrush.GradientBlend; }
			set { this._gradientBrush.GradientBlend = value; }
		}

		/// <summary>
		/// Gets or sets the Point that represents the center of a radial gradient background in percentage units.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(typeof(Point), "50,50")]
		[Description("Gets or sets the Point that represents the center of a radial gradient background in percentage units.")]
		[TypeConverter(typeof(PointConverter))]
		public Point GradientCenter 
		{ 
			get { return this._gradientBrush.Center; }
			set { this._gradientBrush.Center = value; }
		}

		/// <summary>
		/// Gets or sets the secondary color used to build the background gradient.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("Gets or sets the secondary color used to build the background gradient.")]
		public Color BackColor2 
		{ 
			get { return this._gradientBrush.BackColor2; }
			set { this._gradientBrush.BackColor2 = value; }
		}

		/// <summary>
		/// Gets or sets whether to apply gamma correction to the background gradient.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(true)]
		[Description("Gets or sets whether to apply gamma correction to the background gradient.")]
		public bool GammaCorrection 
		{ 
			get { return this._gradientBrush.GammaCorrection; }
			set { this._gradientBrush.GammaCorrection = value; }
		}
		#endregion

		#region public / Clone, Render
		/// <summary>
		/// Returns a new instance of the Style class identical to this one.
		/// </summary>
		/// <returns></returns>
		public Style Clone()
		{
			// MemberwiseClone shares every reference field, including BackImage and BorderBrush,
			// between the two styles.
			Style s = (Style)this.MemberwiseClone();
			// Replace the shared gradient brush so changing a background setting on the copy does
			// not alter this style.
			s._gradientBrush = this._gradientBrush.Clone();
			return s;
		}

		/// <summary>
		/// Paints this Style within the given Graphics.
		/// </summary>
		public void Render(Graphics g, Rectangle r)
		{
			// The border is drawn first and covers the outer ring; the background and image then
			// go inside it.
			if (!isZero(this._border))
			{
				if (this._borderBrush != null)
				{
					using (var path = this.getEdgesPath (r)) g.FillPath(this._borderBrush, path);
				}
				// Shrink to the area inside the border. For a 100x50 rectangle and a border of 2
				// on every side this gives 96x46 at offset (2,2).
				r = getContentRectangle (r, this._border);
			}

			// A border as thick as or thicker than the rectangle leaves no room, so nothing else
			// is drawn.
			if (r.Width > 0 && r.Height > 0)
			{
				// A null result means there is no background to fill, for example when BackColor
				// is Transparent.
				var bb = this._gradientBrush.SetActiveRectangle (r);
				if (bb != null)
				{
					using (var path = this.getContentPath (r)) g.FillPath (bb, path);
				}
				if (this._backImage != null)
				{
					// Without rounded corners the content area is a plain rectangle and
					// renderImage clips to it itself.
					if (this._corners.IsEmpty)
					{
						renderImage(g, this._backImage, r, this._backImageScaling, this._backImageAlignment);
					}
					else
					{
						// Save the clip so the rounded-corner clip applies only to this image and
						// is restored for later drawing.
						var oldClip = g.Clip;
						using (var path = this.getContentPath (r))
						{
							using (var region = new Region (path))
							{
								g.IntersectClip (region);
								renderImage(g, this._backImage, r, this._backImageScaling, this._backImageAlignment);
								g.Clip = oldClip;
							}
						}
					}
				}
			}
		}

		#endregion
		/// <summary>
		/// Draws an image into r using the given scaling and alignment. Hide, and any value not
		/// listed, draws nothing.
		/// </summary>
		internal static void renderImage(Graphics g, Image im, Rectangle r, ImageScaling scaling, ImageAlignment alignment)
		{
			var scaleX = 1f;
			var scaleY = 1f;
			switch (scaling)
			{
				case ImageScaling.Hide:
				return;
				case ImageScaling.Stretch:
					g.DrawImage(im, r);
				return;
				case ImageScaling.TileStretch:
				case ImageScaling.TileStretchHorizontal:
				case ImageScaling.TileStretchVertical:
					renderStretchedImage(g, im, r, scaling);
				return;
				case ImageScaling.Tile:
					// Move the texture origin to the corner of r so tiling starts at r.Location
					// rather than at the origin of the surface.
					using (var brush = new TextureBrush(im, System.Drawing.Drawing2D.WrapMode.Tile))
					{
						brush.TranslateTransform(r.X, r.Y);
						g.FillRectangle(brush, r);
					}
					return;
				case ImageScaling.Scale:
				{
					var size = im.Size;
					// A zero-size image keeps a scale of 1 to avoid dividing by zero.
					if (size.Width > 0 && size.Height > 0)
					{
						// Uniform scale that fits the whole image: a 200x100 image in a 100x100
						// area gives min(0.5, 1) = 0.5, so 100x50.
						scaleX = scaleY = Math.Min((float)r.Width / (float)size.Width, (float)r.Height / (float)size.Height);
					}
				}
				break;
				case ImageScaling.Clip:
				break;
				default:
				return;
			}

			var alignExt = r;
			// Round the scaled size to the nearest pixel; with Clip both scales stay 1 and the
			// natural size is used.
			alignExt.Width = (int)(im.Width * scaleX + 0.5f);
			alignExt.Height = (int)(im.Height * scaleY + 0.5f);
			var area = align(r, alignExt, alignment);

			// When the image fits entirely inside r it is drawn directly, with no need to change
			// the clip.
			if (r.Contains (area))
			{
				g.DrawImage(im, area);
				return;
			}

			// The image is replaced by a bitmap copy only for this draw; the caller's image is
			// left unchanged.
			if (im is Metafile) im = new Bitmap(im); // to avoid exceptions related to metafiles border drawing

			// 'clip' used for all scalings up to 'scale' including
			var oldClip = g.Clip;
			// The image is larger than r or sits partly outside it, so clip to r to keep it inside
			// the area.
			g.IntersectClip(r);
			g.DrawImage(im, area);
			g.Clip = oldClip;
		}

		/// <summary>
		/// Outline of the whole rectangle with the full corner radii, without subtracting the
		/// border.
		/// </summary>
		internal System.Drawing.Drawing2D.GraphicsPath getOutlinePath (Rectangle r)
		{
			var path = new System.Drawing.Drawing2D.GraphicsPath ();
			addPath (path, r, System.Windows.Forms.Padding.Empty);
			return path;
		}
		private System.Drawing.Drawing2D.GraphicsPath getContentPath (Rectangle r)
		{
			var path = new System.Drawing.Drawing2D.GraphicsPath ();
			// Radii are reduced by the border width so the inner curve follows the outer one.
			addPath (path, r, this._border);
			return path;
		}
		/// <summary>
		/// Builds the outer outline plus the inner content outline as a second figure. Filling both
		/// gives just the border ring under the default alternate fill mode.
		/// </summary>
		private System.Drawing.Drawing2D.GraphicsPath getEdgesPath (Rectangle r)
		{
			var path = this.getOutlinePath (r);
			r = getContentRectangle (r, this._border);
			// With no inner area left, the path is only the outer outline, so the whole shape is
			// filled with the border brush.
			if (r.Width > 0 && r.Height > 0)
			{
				path.CloseFigure ();
				this.addPath (path, r, this._border);
			}
			return path;
		}
		/// <summary>
		/// Appends one closed rounded-rectangle figure: top edge, right, bottom, left, each
		/// followed by its corner arc. Each radius is first reduced by the border on that side.
		/// </summary>
		private void addPath (System.Drawing.Drawing2D.GraphicsPath path, Rectangle r, Padding border)
		{
			var corners = this._corners;
			var tl = getCorner (r, corners.LeftTop - border.Left, corners.LeftTop - border.Top);
			var tr = getCorner (r, corners.RightTop - border.Right, corners.RightTop - border.Top);
			var bl = getCorner (r, corners.LeftBottom - border.Left, corners.LeftBottom - border.Bottom);
			var br = getCorner (r, corners.RightBottom - border.Right, corners.RightBottom - border.Bottom);

			// getCorner returns boxes anchored at the top-left of r; move the right and bottom
			// corners to their own edges.
			tr.X = r.Right - tr.Width;
			br.X = r.Right - br.Width;
			bl.Y = r.Bottom - bl.Height;
			br.Y = r.Bottom - br.Height;

			path.AddLine (tl.X + tl.Width / 2, tl.Y, tr.X + tr.Width / 2, tr.Y);
			// Arcs are skipped when a corner box is too small, so a zero radius gives a sharp
			// corner joined by straight lines only.
			if (tr.Width > 1 && tr.Height > 0)
			{
				// One pixel is taken off the right-side arcs so they stay within the rectangle's
				// right and bottom edges.
				path.AddArc (tr.X, tr.Y, tr.Width - 1, tr.Height, 270, 90);
			}

			path.AddLine (tr.Right, tr.Y + tr.Height / 2, br.Right, br.Bottom - br.Height / 2);
			if (br.Width > 1 && br.Height > 1)
			{
				path.AddArc (br.X, br.Y, br.Width - 1, br.Height - 1, 0f, 90);
			}

			path.AddLine (br.Right - br.Width / 2, br.Bottom, bl.X + bl.Width / 2, bl.Bottom);
			if (bl.Width > 0 && bl.Height > 1)
			{
				path.AddArc (bl.X, bl.Y, bl.Width, bl.Height - 1, 90, 90);
			}

			path.AddLine (bl.X, bl.Bottom - bl.Height / 2, tl.X, tl.Y + tl.Height / 2);
			if (tl.Width > 0 && tl.Height > 0)
			{
				path.AddArc (tl.X, tl.Y, tl.Width, tl.Height, 180, 90);
			}
		}
		/// <summary>
		/// Returns a box at frame.Location sized to twice the radius (the arc diameter), capped at
		/// half the frame and never negative. Radius 10 in a 100x30 frame gives 20x15.
		/// </summary>
		private static Rectangle getCorner (Rectangle frame, int width, int height)
		{
			frame.Width = Math.Max (0, Math.Min (frame.Width / 2, 2 * width));
			frame.Height = Math.Max (0, Math.Min (frame.Height / 2, 2 * height));
			return frame;
		}
		private static bool isZero (Padding p)
		{
			return p.Left == 0 && p.Right == 0 && p.Top == 0 && p.Bottom == 0;
		}
		/// <summary>
		/// The result can have a negative width or height when the padding exceeds the rectangle;
		/// callers check for this.
		/// </summary>
		private static Rectangle getContentRectangle (Rectangle r, Padding p)
		{
			r.X += p.Left;
			r.Y += p.Top;
			r.Width -= p.Left + p.Right;
			r.Height -= p.Top + p.Bottom;
			return r;
		}

		/// <summary>
		/// Returns null when the data is null, holds no usable image, or cannot be read by
		/// Image.FromStream.
		/// </summary>
		private static Image getImage(byte[] imData)
		{
			if (imData == null)	return null;
			int imOffset = 0;
			if (imData[0] == 0x15 && imData[1] == 0x1c && imData.Length >= 80) // VMX Image
			{
				imOffset = 78;
				// When the image does not start at the fixed offset, search forward for the "BM"
				// marker.
				if (!(imData[imOffset] == (byte)'B' && imData[imOffset+1] == (byte)'M'))// may be some other header information
				{
					imOffset = imData[2] + imData[14];
					for (; imOffset < (imData.Length - 1); imOffset++)
					{
						if (imData[imOffset] == (byte)'B' && imData[imOffset+1] == (byte)'M') break;
					}
				}
				if (!(imData[imOffset] == (byte)'B' && imData[imOffset+1] == (byte)'M'))
					return null;
			}
			try
			{
				return Image.FromStream(new System.IO.MemoryStream(imData, imOffset, imData.Length - imOffset));
			}
			catch {}
			return null;
		}

		// Internal methods

		private static Rectangle align(Rectangle frame, Rectangle content, ImageAlignment alignment)
		{
			// Odd differences round down, so a 101-pixel gap centres with 50 pixels before the
			// content.
			int dx = frame.Width - content.Width, dy = frame.Height - content.Height;
			switch (alignment)
			{
				case ImageAlignment.LeftTop:
				break;
				case ImageAlignment.CenterTop:
				content.Offset (dx / 2, 0);
				break;
				case ImageAlignment.RightTop:
				content.Offset (dx, 0);
				break;
				case ImageAlignment.LeftCenter:
				content.Offset (0, dy / 2);
				break;
				case ImageAlignment.CenterCenter:
				content.Offset (dx / 2, dy / 2);
				break;
				case ImageAlignment.RightCenter:
				content.Offset (dx, dy / 2);
				break;
				case ImageAlignment.LeftBottom:
				content.Offset (0, dy);
				break;
				case ImageAlignment.CenterBottom:
				content.Offset (dx / 2, dy);
				break;
				case ImageAlignment.RightBottom:
				content.Offset (dx, dy);
				break;
			}
			return content;
		}
		private static void renderStretchedImage(Graphics g, Image im, Rectangle r, ImageScaling stretchMode)
		{
			// Splits the image into a 3x3 grid of stripes, up to a third of the image and of r and
			// at least 1 pixel. A 30x30 image in a 300x60 area gives 10x10 stripes.
			var stripeSize = new Size(Math.Max(1, Math.Min(im.Width / 3, r.Width / 3)), Math.Max(1, Math.Min(im.Height / 3, r.Height / 3)));

			switch (stretchMode)
			{
				// A zero stripe in one direction stretches the whole image that way, leaving only
				// the left and right or the top and bottom edges fixed.
				case ImageScaling.TileStretchHorizontal: stripeSize.Height = 0; break;
				case ImageScaling.TileStretchVertical:	stripeSize.Width = 0; break;
			}

			Rectangle destRect, srcRect;

			// Corners are drawn at natural size only when stripes exist in both directions.
			if (stripeSize.Height > 0 && stripeSize.Width > 0)
			{
				// corners
				destRect = new Rectangle(r.Location, stripeSize);
				srcRect = new Rectangle(Point.Empty, stripeSize);
				g.DrawImage(im, destRect, srcRect, GraphicsUnit.Pixel);

				destRect.X = r.Right - stripeSize.Width;
				srcRect.X = im.Width - stripeSize.Width;
				g.DrawImage(im, destRect, srcRect, GraphicsUnit.Pixel);

				destRect = new Rectangle(new Point(r.X, r.Bottom - stripeSize.Height), stripeSize);
				srcRect = new Rectangle(new Point(0, im.Height - stripeSize.Height), stripeSize);
				g.DrawImage(im, destRect, srcRect, GraphicsUnit.Pixel);

				destRect.X = r.Right - stripeSize.Width;
				srcRect.X = im.Width - stripeSize.Width;
				g.DrawImage(im, destRect, srcRect, GraphicsUnit.Pixel);
			}

			if (stripeSize.Height > 0)
			{
				// top/bottom edge
				destRect = new Rectangle(r.X + stripeSize.Width, r.Y, r.Width - 2*stripeSize.Width, stripeSize.Height);
				srcRect = new Rectangle(stripeSize.Width, 0, im.Width - 2*stripeSize.Width, stripeSize.Height);
				g.DrawImage(im, destRect, srcRect, GraphicsUnit.Pixel);

				destRect.Y = r.Bottom - stripeSize.Height;
				srcRect.Y = im.Height - stripeSize.Height;
				g.DrawImage(im, destRect, srcRect, GraphicsUnit.Pixel);
			}
			if (stripeSize.Width > 0)
			{
				// left/right edge
				destRect = new Rectangle(r.X, r.Y + stripeSize.Height, stripeSize.Width, r.Height - 2*stripeSize.Height);
				srcRect = new Rectangle(0, stripeSize.Height, stripeSize.Width, im.Height - 2*stripeSize.Height);
				g.DrawImage(im, destRect, srcRect, GraphicsUnit.Pixel);

				destRect.X = r.Right - stripeSize.Width;
				srcRect.X = im.Width - stripeSize.Width;
				g.DrawImage(im, destRect, srcRect, GraphicsUnit.Pixel);
			}

			// middle
			destRect = new Rectangle(r.X + stripeSize.Width, r.Y + stripeSize.Height, r.Width - 2*stripeSize.Width, r.Height - 2*stripeSize.Height);
			srcRect = new Rectangle(stripeSize.Width, stripeSize.Height, im.Width - 2*stripeSize.Width, im.Height - 2*stripeSize.Height);
			g.DrawImage(im, destRect, srcRect, GraphicsUnit.Pixel);
		}
		internal static Color GetColor(Brush brush)
		{
			var sb = brush as SolidBrush;
			return sb == null ? Color.Transparent : sb.Color;
		}
		internal static Brush GetBrush(Color color)
		{
			// Transparent maps to a null brush, which means nothing is painted.
			return !Object.Equals(color, Color.Transparent) ? new SolidBrush(color) : null;
		}

		private static Image makeGray(Image image)
		{
			// Copy first so the caller's image is left unchanged.
			var bitmap = new Bitmap(image);
			using (var g = Graphics.FromImage(bitmap))
			{
				ControlPaint.DrawImageDisabled(g, image, 0, 0, Color.Transparent);
			}
			return bitmap;
		}
	}
	#endregion
}
