/*
 * Drawing helpers for owner-drawn controls: nine-slice stretching of a skin image, drawing a glyph
 * fitted and recoloured by state, border sizes by style, loading embedded images and painting a
 * colour swatch. In the nine-slice methods the edges keep their pixel size while the middle
 * stretches. TileStretchImage hands off to the horizontal-only or vertical-only variant when one
 * dimension already matches the target.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
namespace C1.Win.GaldaZo
{
	internal static class DrawUtil
	{		
		/// <summary>
		/// Keeps the left and right strips of the image at their pixel width and stretches only the
		/// middle across the target, while the height is stretched as a whole. The strip width is a
		/// third of the smaller of image and target width. For example, a 30-pixel-wide image drawn
		/// into 100 pixels gets 10-pixel ends and an 80-pixel middle taken from the image's middle
		/// 10 columns.
		/// </summary>
		internal static void TileStretchImageH(Graphics g, Image image, int left, int top, int width, int height)
		{
			int imgWd = image.Width;
			int imgHt = image.Height;
			int xborder = Math.Min(imgWd / 3, width / 3);

			Rectangle destRect = new Rectangle(left + xborder, top, width - xborder - xborder, height);
			g.DrawImage(image, destRect, xborder, 0, imgWd - xborder - xborder, imgHt, GraphicsUnit.Pixel);

			// A zero border, from an image or target under 3 pixels wide, means the middle draw
			// already covered the whole target.
			if (xborder > 0)
			{
				destRect.X = left;
				destRect.Width = xborder;
				g.DrawImage(image, destRect, 0, 0, xborder, imgHt, GraphicsUnit.Pixel);

				destRect.X = left + width - xborder;
				g.DrawImage(image, destRect, imgWd - xborder, 0, xborder, imgHt, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Vertical counterpart of TileStretchImageH. The top and bottom strips, min(imgHt/3,
		/// height/3) tall, keep their pixel height, and the middle rows stretch to fill.
		/// </summary>
		internal static void TileStretchImageV(Graphics g, Image image, int left, int top, int width, int height)
		{
			int imgWd = image.Width;
			int imgHt = image.Height;
			int yborder = Math.Min(imgHt / 3, height / 3);

			Rectangle destRect = new Rectangle(left, top + yborder, width, height - yborder - yborder);
			g.DrawImage(image, destRect, 0, yborder, imgWd, imgHt - yborder - yborder, GraphicsUnit.Pixel);

			if (yborder > 0)
			{
				destRect.Y = top;
				destRect.Height = yborder;
				g.DrawImage(image, destRect, 0, 0, imgWd, yborder, GraphicsUnit.Pixel);

				destRect.Y = top + height - yborder;
				g.DrawImage(image, destRect, 0, imgHt - yborder, imgWd, yborder, GraphicsUnit.Pixel);
			}
		}
	
		internal static void TileStretchImage(Graphics g, Image image, int left, int top, int width, int height)
		{
			int imgWd = image.Width;
			int imgHt = image.Height;

			// With equal heights only the width can differ, so the horizontal variant is enough.
			// An exact size match is drawn unscaled.
			if (imgHt == height)
			{
				if (imgWd != width)
					TileStretchImageH(g, image, left, top, width, height);
				else
					g.DrawImage(image, left, top);

				return;
			}
			else if (imgWd == width)
			{
				TileStretchImageV(g, image, left, top, width, height);

				return;
			}

			// General case with a border on each axis. For a 12x12 image drawn into 60x30 both
			// borders are 4, so the image's 4x4 middle stretches into a 52x22 centre.
			int xborder = Math.Min(imgWd / 3, width / 3);
			int yborder = Math.Min(imgHt / 3, height / 3);

			int xSumBorder = xborder + xborder;
			int ySumBorder = yborder + yborder;
			Rectangle destRect = new Rectangle(left + xborder, top + yborder, width - xSumBorder, height - ySumBorder);
			g.DrawImage(image, destRect, xborder, yborder, imgWd - xSumBorder, imgHt - ySumBorder, GraphicsUnit.Pixel);
			// Both borders present: draws the left and right strips, then the top and bottom
			// strips, then the four corners at their pixel size.
			if (xborder > 0 && yborder > 0)
			{
				destRect.X = left;
				destRect.Width = xborder;
				g.DrawImage(image, destRect, 0, yborder, xborder, imgHt - ySumBorder, GraphicsUnit.Pixel);

				destRect.X = left + width - xborder;
				g.DrawImage(image, destRect, imgWd - xborder, yborder, xborder, imgHt - ySumBorder, GraphicsUnit.Pixel);

				destRect.X = left + xborder;
				destRect.Width = width - xSumBorder;
				destRect.Y = top;
				destRect.Height = yborder;
				g.DrawImage(image, destRect, xborder, 0, imgWd - xSumBorder, yborder, GraphicsUnit.Pixel);

				destRect.Y = top + height - yborder;
				g.DrawImage(image, destRect, xborder, imgHt - yborder, imgWd - xSumBorder, yborder, GraphicsUnit.Pixel);

				destRect.X = left;
				destRect.Width = xborder;
				g.DrawImage(image, destRect, 0, imgHt - yborder, xborder, yborder, GraphicsUnit.Pixel);

				destRect.X = left + width - xborder;
				g.DrawImage(image, destRect, imgWd - xborder, imgHt - yborder, xborder, yborder, GraphicsUnit.Pixel);

				destRect.Y = top;
				g.DrawImage(image, destRect, imgWd - xborder, 0, xborder, yborder, GraphicsUnit.Pixel);

				destRect.X = left;
				g.DrawImage(image, destRect, 0, 0, xborder, yborder, GraphicsUnit.Pixel);
			}
			else if (xborder > 0)
			{
				destRect.X = left;
				destRect.Width = xborder;
				g.DrawImage(image, destRect, 0, 0, xborder, imgHt, GraphicsUnit.Pixel);

				destRect.X = left + width - xborder;
				g.DrawImage(image, destRect, imgWd - xborder, 0, xborder, imgHt, GraphicsUnit.Pixel);
			}
			else if (yborder > 0)
			{
				destRect.Y = top;
				destRect.Height = yborder;
				g.DrawImage(image, destRect, 0, 0, imgWd, yborder, GraphicsUnit.Pixel);

				destRect.Y = top + height - yborder;
				g.DrawImage(image, destRect, 0, imgHt - yborder, imgWd, yborder, GraphicsUnit.Pixel);
			}
		}
	
		/// <summary>
		/// Draws img centred in r, scaled to fit with its aspect ratio kept. Black pixels are
		/// remapped to the control-text system colour, or to the dark control colour when disabled.
		/// A pushed state nudges the image one pixel right and down.
		/// </summary>
		public static void DrawImage(Graphics g, Image img, Rectangle r, Color transparent, bool enabled, bool pushed)
		{
			if (img == null || r.IsEmpty)
				return;

			ImageAttributes attrib = new ImageAttributes();
			ColorMap colMap = new ColorMap();
			colMap.OldColor = Color.Black;
			colMap.NewColor = enabled ?
				SystemColors.ControlText :
				SystemColors.ControlDark;

			ColorMap[] maps = new ColorMap[1] { colMap };
			attrib.SetRemapTable(maps, ColorAdjustType.Bitmap);
			Rectangle imgRect = r;

			//Fit the image into the rect(Preserve aspect ratio)
			double targetImageRatio = Math.Min(imgRect.Width / (double)img.Width,
											   imgRect.Height / (double)img.Height);
			// Enlargement is cut to a whole multiple so pixels scale evenly, while shrinking keeps
			// the fractional ratio. For a 16x16 image in a 40x40 rect the ratio is 2.5, truncated
			// to 2, so it is drawn 32x32 and offset by 4 on each side.
			if (targetImageRatio > 1)
				targetImageRatio = (int)targetImageRatio;

			int drawWd = (int)Math.Min(r.Width, targetImageRatio * img.Width);
			int drawHt = (int)Math.Min(r.Height, targetImageRatio * img.Height);
			imgRect.Offset((imgRect.Width - drawWd) / 2, (imgRect.Height - drawHt) / 2);
			imgRect.Width = drawWd;
			imgRect.Height = drawHt;

			if (pushed)
				imgRect.Offset(1, 1);

            if (img is Bitmap)
            {
                // With no transparent colour given, the bottom-left pixel is taken as the
                // background colour.
                if (transparent == Color.Empty)
                    transparent = ((Bitmap)img).GetPixel(0, img.Height - 1);

                // Icons are left alone. For other bitmaps the chosen colour is made transparent in
                // place, which alters the Bitmap object that was passed in.
                if (!img.RawFormat.Equals(ImageFormat.Icon))
                {
                    if (transparent != Color.Empty && transparent != Color.FromArgb(0) && transparent != Color.Transparent)
                        ((Bitmap)img).MakeTransparent(transparent);
                }
            }

			g.DrawImage(img, imgRect, 0, 0, img.Width, img.Height,
						GraphicsUnit.Pixel, attrib, null, System.IntPtr.Zero);
			attrib.Dispose();           
		}

		/// <summary>
		/// Maps a border style to the system metric for that border's thickness. None and any other
		/// value give an empty size.
		/// </summary>
		public static Size GetBorderSize(BorderStyle borderStyle)
		{
			switch (borderStyle)
			{
				case System.Windows.Forms.BorderStyle.FixedSingle:
					return SystemInformation.BorderSize;
				case System.Windows.Forms.BorderStyle.Fixed3D:
					return SystemInformation.Border3DSize;
				default:
					return Size.Empty;
			}
		}

		/// <summary>
		/// Loads an image embedded as a manifest resource under the C1.Win.GaldaZo.Resources
		/// prefix. Returns null when no resource has that name.
		/// </summary>
		public static Image GetImageFromResources(String name)
		{
			Assembly assembly = Assembly.GetAssembly(typeof(DrawUtil));
			if (assembly == null)
				throw new InvalidOperationException();
			String fullName = String.Format("C1.Win.GaldaZo.Resources.{0}", name);
			Stream s = assembly.GetManifestResourceStream(fullName);
			if (s != null)
				return Image.FromStream(s);
			return null;
		}

        /// <summary>
        /// Paints a colour sample into r, optionally framed by a dark-grey outer line and a white
        /// inner line that shrink the fill by 2 pixels per side. An empty colour shows a grey
        /// hatch, and Transparent shows white with a red diagonal. A partly transparent colour is
        /// laid over white so it looks the same on any background.
        /// </summary>
        internal static void DrawColorMark(Graphics g, Color color, bool showBorder, Rectangle r)
        {
            Rectangle rColor;
            if (showBorder)
            {
                g.DrawRectangle(Pens.DarkGray, r.X, r.Y, r.Width - 1, r.Height - 1);
                g.DrawRectangle(Pens.White, r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3);
                rColor = Rectangle.Inflate(r, -2, -2);
            }
            else { rColor = r; }

            if (color.IsEmpty)
            {
                using (System.Drawing.Drawing2D.HatchBrush hBr = new System.Drawing.Drawing2D.HatchBrush(
                            System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal, Color.Gray, Color.White))
                {
                    // Anchoring the hatch origin to r keeps the pattern aligned to the swatch
                    // wherever it is drawn.
                    g.RenderingOrigin = new Point(r.X, r.Y);
                    g.FillRectangle(hBr, rColor);
                }
            }
            else if (color == Color.Transparent)
            {
                using (Pen p = new Pen(Color.Red, 3))
                {
                    g.FillRectangle(Brushes.White, rColor);
                    // The thick diagonal is clipped to the fill area so it cannot cover the frame,
                    // and the previous clip is restored afterwards.
                    Region preClip = g.Clip;
                    g.IntersectClip(rColor);
                    g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Top);
                    g.Clip = preClip;
                    preClip.Dispose();
                }
            }
            else
            {
                if (color.A < 255)
                {
                    g.FillRectangle(Brushes.White, rColor);
                }

                using (SolidBrush sb = new SolidBrush(color))
                {
                    g.FillRectangle(sb, rColor);
                }
            }
        }
    }
}
