/*
 * Static helpers for the tile control: DPI scaling, right-to-left mirroring, placing elements
 * inside a rectangle, drawing design-time frames and handles, editing bitmap pixels, nine-slice
 * image drawing, loading elements from XML, making unique component names and throwing localized
 * errors. The static constructor reads the screen DPI once, and every scaling helper uses the
 * stored _scaleFactor, so a DPI change after start-up goes unseen. Colors are turned into text and
 * back through one shared Color TypeConverter with the invariant culture, so saved values parse
 * the same way in any locale.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Util.Win;
using System.Globalization;

namespace C1.Win.C1Tile
{
	static class Util
	{
		static TypeConverter _tc;
		/// <summary>
		/// Starts at 1 and is set once by the static constructor from the screen DPI.
		/// </summary>
		static float _scaleFactor = 1f;
		static bool _osSupportsThemes;
		static bool _defaultDpi;

		static Util()
		{
			_tc = TypeDescriptor.GetConverter(typeof(Color));

			IntPtr dc = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			int dpiX = Win32.GetDeviceCaps(dc, 88);
			int dpiY = Win32.GetDeviceCaps(dc, 90); 
			Win32.DeleteDC(dc);
			_defaultDpi = dpiX == 96 && dpiY == 96;
			// The factor averages both axes: 120 by 120 DPI gives 240/192 = 1.25, and 144 by 144
			// gives 1.5.
			_scaleFactor = (dpiX + dpiY) / 192f;

			// The feature lookup can throw where themes are unsupported, and the flag then stays
			// false.
			try
			{
				_osSupportsThemes = OSFeature.Feature.IsPresent(OSFeature.Themes);
			}
			catch
			{
				// Themes are not available.
			}
		}

		internal static bool DefaultDpi  
		{
			get 
			{
				return _defaultDpi;
			}
		}

		internal static float ScaleFactor
		{
			get 
			{
				return _scaleFactor;
			}
		}
		internal static int GetScaledImageWidth(Image img, int width)
		{
			// Converts image pixels to screen pixels and also corrects for the image's own
			// resolution. For example, a 32-pixel width of a 96-DPI image at scale 1.25 gives
			// 32*1.25*96/96 + 0.5 = 40.5, which truncates to 40. An image saved at 192 DPI gets
			// half that.
			return (int)(width * _scaleFactor * 96 / img.HorizontalResolution + 0.5f);
		}
		internal static int GetScaledImageHeight(Image img, int height)
		{
			return (int)(height * _scaleFactor * 96 / img.VerticalResolution + 0.5f);
		}
		internal static int GetUnscaledImageWidth(Image img, int width)
		{
			// This is the inverse of GetScaledImageWidth: a 40-pixel screen width at scale 1.25
			// for a 96-DPI image gives 40*96/120 + 0.5 = 32.5, which truncates to 32.
			return (int)(width * img.HorizontalResolution / (_scaleFactor * 96) + 0.5f);
		}
		internal static int GetUnscaledImageHeight(Image img, int height)
		{
			return (int)(height * img.VerticalResolution / (_scaleFactor * 96) + 0.5f);
		}
		/// <summary>
		/// Rounds half away from zero, because the int cast truncates toward zero. With k=1.5, n=3
		/// gives 4.5+0.5 = 5, and n=-3 gives -4.5-0.5 = -5. Adding 0.5 for a negative value would
		/// give -4 instead.
		/// </summary>
		internal static void Scale(float k, ref int n)
		{
			if (n >= 0)
			{
				n = (int)(k * n + 0.5f);
			}
			else
			{
				n = (int)(k * n - 0.5f);
			}
		}
		/// <summary>
		/// Uses the same rounding as Scale(k, ref n), but with the screen scale factor, and returns
		/// the result.
		/// </summary>
		internal static int Scale(int n)
		{
			if (n >= 0)
			{
				n = (int)(_scaleFactor * n + 0.5f);
			}
			else
			{
				n = (int)(_scaleFactor * n - 0.5f);
			}
			return n;
		}

		internal static bool ThemesAvailable
		{
			get
			{
				// True only when the OS feature check passed and both native calls report themes
				// in use at this moment; any exception from those calls yields false.
				bool ta = false;
				try
				{
					ta = _osSupportsThemes && Win32.IsAppThemed() && Win32.IsThemeActive();
				}
				catch
				{
				}
				return ta;
			}
		}

		/// <summary>
		/// True as soon as any property not hidden from the designer reports a value worth
		/// serializing, meaning the object has something to save.
		/// </summary>
		internal static bool ShouldSerializeObject(object obj)
		{
			foreach (PropertyDescriptor descr in TypeDescriptor.GetProperties(obj))
			{
				if (descr.SerializationVisibility != DesignerSerializationVisibility.Hidden && descr.ShouldSerializeValue(obj))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Walks the window list from GetWindow(active, 0) through GW_HWNDNEXT. It returns false if
		/// a window owned by the active window has all three tested style bits; in every other
		/// case, including when no window is active, it returns true.
		/// </summary>
		internal static bool CheckActiveWindow()
		{
			IntPtr active = Win32.GetActiveWindow();
			if (active != IntPtr.Zero)
			{
				// The walk stops at the end of the list, or on coming back round to the active
				// window.
				for (IntPtr i = Win32.GetWindow(active, 0u); i != IntPtr.Zero && i != active; i = Win32.GetWindow(i, Win32.GW_HWNDNEXT))
				{
					if (Win32.GetWindow(i, Win32.GW_OWNER) == active)
					{
						// validate popup window:
						int style = Win32.GetWindowLong(i, Win32.GWL_STYLE);
						int styleEx = Win32.GetWindowLong(i, Win32.GWL_EXSTYLE);

						if ((style & unchecked((int)0x80000000)) == unchecked((int)0x80000000) && (style & 0x02000000) == 0x02000000
							&& (styleEx & 0x8) == 0x8)
							return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Clamps value into the range: 12 in 0..10 gives 10, and -3 gives 0.
		/// </summary>
		internal static int EnsureInRange(int value, int minValue, int maxValue)
		{
			if (value < minValue) return minValue;
			if (value > maxValue) return maxValue;
			return value;
		}

		/// <summary>
		/// Builds an identifier from proposedName, then adds the smallest numeric suffix not
		/// already used in the container. Returns null when no usable characters remain.
		/// </summary>
		internal static string CreateUniqueName(System.ComponentModel.IContainer container, string proposedName)
		{
			if (string.IsNullOrEmpty(proposedName))
				return null;
			StringBuilder sb = new StringBuilder(proposedName.Length);
			// Allows letters and underscores at the start and digits after that, skips whitespace
			// anywhere, and stops at the first other character. So "my tile-1" gives "mytile",
			// while "2nd" stops at once and returns null.
			for (int i = 0; i < proposedName.Length; i++)
			{
				char ch = proposedName[i];
				if (sb.Length > 0)
				{
					if (char.IsLetterOrDigit(ch) || ch == '_')
						sb.Append(ch);
					else if (!char.IsWhiteSpace(ch))
						break;
				}
				else
				{
					if (char.IsLetter(ch) || ch == '_')
						sb.Append(ch);
					else if (!char.IsWhiteSpace(ch))
						break;
				}
			}
			if (sb.Length == 0)
				return null;
			proposedName = sb.ToString();
			string newName = proposedName;
			int n = 0;
			bool flag;
			// The list is scanned again after each clash, because the suffixed name may also be
			// taken. With "tile" and "Tile1" present, "tile" becomes "tile1" and then "tile2",
			// since the comparison ignores case.
			do
			{
				flag = false;
                foreach (System.ComponentModel.IComponent component in container.Components)
				{
					if (string.Compare(component.Site.Name, newName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						n++;
						newName = string.Concat(proposedName, n.ToString(CultureInfo.InvariantCulture));
						flag = true;
						break;
					}
				}
			}
			while (flag);
			return newName;
		}

		/// <summary>
		/// Sets e.X, and narrows e.Width if needed, so that e fits inside rect once the padding pp,
		/// as given, and then e's margin are removed. The margin's left and right are swapped for
		/// right-to-left.
		/// </summary>
		internal static void AlignFixedHorizontal(BaseElement e, bool rtl, Rectangle rect, Padding pp)
		{
			rect.X += pp.Left;
			rect.Width -= pp.Horizontal;

			pp = AdjustRtl(e.Margin, rtl);
			rect.X += pp.Left;
			rect.Width -= pp.Horizontal;

			if (e.Width > rect.Width)
				e.Width = rect.Width;

			// Alignment is mirrored for right-to-left, so TopLeft then places e at the right edge.
			switch (AdjustRtl(e.Alignment, rtl))
			{
				case ContentAlignment.BottomRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.TopRight:
					e.X = rect.X + rect.Width - e.Width;
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.TopLeft:
					e.X = rect.X;
					break;
				case ContentAlignment.BottomCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.TopCenter:
					// Integer division puts the odd pixel on the right: a free width of 101 and an
					// element 30 wide give an offset of 35.
					e.X = (rect.Width - e.Width) / 2 + rect.X;
					break;
			}
		}

		/// <summary>
		/// This is the vertical counterpart of AlignFixedHorizontal and has no right-to-left
		/// handling, since mirroring changes only left and right.
		/// </summary>
		internal static void AlignFixedVertical(BaseElement e, Rectangle rect, Padding pp)
		{
			rect.Y += pp.Top;
			rect.Height -= pp.Vertical;

			pp = e.Margin;
			rect.Y += pp.Top;
			rect.Height -= pp.Vertical;

			if (e.Height > rect.Height)
				e.Height = rect.Height;

			switch (e.Alignment)
			{
				case ContentAlignment.BottomRight:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomLeft:
					e.Y = rect.Y + rect.Height - e.Height;
					break;
				case ContentAlignment.MiddleRight:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleLeft:
					e.Y = (rect.Height - e.Height) / 2 + rect.Y;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopLeft:
					e.Y = rect.Y;
					break;
			}
		}

		/// <summary>
		/// Padding is a struct, so the swap changes only the copy that is returned.
		/// </summary>
		internal static Padding AdjustRtl(Padding p, bool rtl)
		{
			if (rtl)
			{
				int tmp = p.Left;
				p.Left = p.Right;
				p.Right = tmp;
			}
			return p;
		}

		/// <summary>
		/// Only Left and Right are swapped; every other navigation value passes through unchanged.
		/// </summary>
		internal static AccessibleNavigation AdjustRtl(AccessibleNavigation an, bool rtl)
		{
			if (rtl)
			{
				if (an == AccessibleNavigation.Left)
					an = AccessibleNavigation.Right;
				else if (an == AccessibleNavigation.Right)
					an = AccessibleNavigation.Left;
			}
			return an;
		}

		/// <summary>
		/// Center alignments are symmetric, so they are returned unchanged.
		/// </summary>
		internal static ContentAlignment AdjustRtl(ContentAlignment align, bool rtl)
		{
			if (rtl)
			{
				switch (align)
				{
					case ContentAlignment.BottomLeft:
						align = ContentAlignment.BottomRight;
						break;
					case ContentAlignment.BottomRight:
						align = ContentAlignment.BottomLeft;
						break;
					case ContentAlignment.MiddleLeft:
						align = ContentAlignment.MiddleRight;
						break;
					case ContentAlignment.MiddleRight:
						align = ContentAlignment.MiddleLeft;
						break;
					case ContentAlignment.TopLeft:
						align = ContentAlignment.TopRight;
						break;
					case ContentAlignment.TopRight:
						align = ContentAlignment.TopLeft;
						break;
				}
			}
			return align;
		}

		/// <summary>
		/// Only the left and right push transitions are swapped; all others are kept.
		/// </summary>
		internal static SlideTransition AdjustRtl(SlideTransition transition, bool rtl)
		{
			if (rtl)
			{
				if (transition == SlideTransition.PushFromLeft)
					transition = SlideTransition.PushFromRight;
				else if (transition == SlideTransition.PushFromRight)
					transition = SlideTransition.PushFromLeft;
			}
			return transition;
		}

		/// <summary>
		/// Swaps the left and right handles of each row; any other direction is returned as it is.
		/// </summary>
		internal static ResizingDirection AdjustRtl(ResizingDirection rd, bool rtl)
		{
			if (rtl)
			{
				switch (rd)
				{
					case ResizingDirection.TopLeft:
						rd = ResizingDirection.TopRight;
						break;
					case ResizingDirection.TopRight:
						rd = ResizingDirection.TopLeft;
						break;
					case ResizingDirection.MiddleLeft:
						rd = ResizingDirection.MiddleRight;
						break;
					case ResizingDirection.MiddleRight:
						rd = ResizingDirection.MiddleLeft;
						break;
					case ResizingDirection.BottomLeft:
						rd = ResizingDirection.BottomRight;
						break;
					case ResizingDirection.BottomRight:
						rd = ResizingDirection.BottomLeft;
						break;
				}
			}
			return rd;
		}

		internal static string FormatColor(Color color)
		{
			// FormatColor and ParseColor use the same converter and culture, so the text one
			// writes can be read back by the other.
			return _tc.ConvertToString(null, CultureInfo.InvariantCulture, color);
		}

		internal static Color ParseColor(string s)
		{
			return (Color)_tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
		}

		/// <summary>
		/// Keeps the RGB values and forces alpha to 255; a color that is already opaque is returned
		/// unchanged.
		/// </summary>
		internal static Color MakeOpaque(Color color)
		{
            if (color.A < 255)
                color = Color.FromArgb(255, color);
            return color;
		}

		internal static void DrawThickRect(Graphics g, Rectangle r, Color c, int thinkness)
		{
			Pen p = new Pen(c, thinkness);
			// For odd widths the size shrinks by one, since DrawRectangle with a thin pen covers
			// Width + 1 pixels.
			if (thinkness % 2 == 1)
			{
				r.Width -= 1;
				r.Height -= 1;
			}
			g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
			p.Dispose();
		}
		internal static void DrawHotRect(Graphics g, Rectangle r, Color c1, Color c2)
		{
			HatchBrush b = new HatchBrush(HatchStyle.DarkDownwardDiagonal, c1, c2);
			Pen p = new Pen(b);
			// Subtracting one keeps the one-pixel hatched frame inside r.
			g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
			p.Dispose();
			b.Dispose();
		}
		internal static void DrawSelectionRect(Graphics g, Rectangle r, Color c1, Color c2)
		{
			// Same as DrawHotRect but with a 50 percent checker hatch.
			HatchBrush b = new HatchBrush(HatchStyle.Percent50, c1, c2);
			Pen p = new Pen(b);
			g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
			p.Dispose();
			b.Dispose();
		}
		/// <summary>
		/// Draws eight 3-by-3 white squares inside 5-by-5 black outlines at the corners and edge
		/// midpoints of r. The midpoint offsets use half of the size as it was before Width and
		/// Height are reduced by one.
		/// </summary>
		internal static void DrawSelectionAdornment(Graphics g, Rectangle r)
		{
			r.X -= 1;
			r.Y -= 1;
			int width = r.Width / 2;
			int height = r.Height / 2;
			r.Width -= 1;
			r.Height -= 1;

			Brush b = Brushes.White;
			g.FillRectangle(b, r.X, r.Y, 3, 3);
			g.FillRectangle(b, r.X + width, r.Y, 3, 3);
			g.FillRectangle(b, r.X + r.Width, r.Y, 3, 3);
			g.FillRectangle(b, r.X + r.Width, r.Y + height, 3, 3);
			g.FillRectangle(b, r.X + r.Width, r.Y + r.Height, 3, 3);
			g.FillRectangle(b, r.X + width, r.Y + r.Height, 3, 3);
			g.FillRectangle(b, r.X, r.Y + r.Height, 3, 3);
			g.FillRectangle(b, r.X, r.Y + height, 3, 3);

			// Moving one more pixel up and left makes each 4-wide outline, which covers five
			// pixels, surround its 3-by-3 white square.
			r.X -= 1;
			r.Y -= 1;
			Pen p = Pens.Black;
			g.DrawRectangle(p, r.X, r.Y, 4, 4);
			g.DrawRectangle(p, r.X + width, r.Y, 4, 4);
			g.DrawRectangle(p, r.X + r.Width, r.Y, 4, 4);
			g.DrawRectangle(p, r.X + r.Width, r.Y + height, 4, 4);
			g.DrawRectangle(p, r.X + r.Width, r.Y + r.Height, 4, 4);
			g.DrawRectangle(p, r.X + width, r.Y + r.Height, 4, 4);
			g.DrawRectangle(p, r.X, r.Y + r.Height, 4, 4);
			g.DrawRectangle(p, r.X, r.Y + height, 4, 4);
		}
		/// <summary>
		/// Like DrawSelectionAdornment, but the 5-by-5 handles are shifted two pixels so each is
		/// centered on its corner or midpoint.
		/// </summary>
		internal static void DrawResizingAdornment(Graphics g, Rectangle r)
		{
			r.X -= 2;
			r.Y -= 2;
			int width = r.Width / 2;
			int height = r.Height / 2;
			r.Width -= 1;
			r.Height -= 1;

			Brush b = Brushes.White;
			Pen p = Pens.Black;
			DrawResizingHandle(g, r.X, r.Y, b, p);
			DrawResizingHandle(g, r.X + width, r.Y, b, p);
			DrawResizingHandle(g, r.X + r.Width, r.Y, b, p);
			DrawResizingHandle(g, r.X + r.Width, r.Y + height, b, p);
			DrawResizingHandle(g, r.X + r.Width, r.Y + r.Height, b, p);
			DrawResizingHandle(g, r.X + width, r.Y + r.Height, b, p);
			DrawResizingHandle(g, r.X, r.Y + r.Height, b, p);
			DrawResizingHandle(g, r.X, r.Y + height, b, p);
		}

		/// <summary>
		/// Draws a white 5-by-5 square with a black line on each side; the lines leave the four
		/// corner pixels empty, giving a rounded look.
		/// </summary>
		private static void DrawResizingHandle(Graphics g, int x, int y, Brush b, Pen p)
		{
			g.FillRectangle(b, x, y, 5, 5);
			g.DrawLine(p, x, y - 1, x + 4, y - 1);
			g.DrawLine(p, x - 1, y, x - 1, y + 4);
			g.DrawLine(p, x + 5, y, x + 5, y + 4);
			g.DrawLine(p, x, y + 5, x + 4, y + 5);
		}

		/// <summary>
		/// Takes cell (xIndex, yIndex) from an image split into xCount by yCount cells and redraws
		/// it at screen scale; it returns null when srcImage is null or an index is not below its
		/// count. For example, a 64 by 16 image of 96 DPI with xCount 4 has cells 16 wide, and at
		/// scale 1.25 the result is 20 by 20. The caller owns the bitmap returned.
		/// </summary>
		internal static Image ExtractImage(Image srcImage, int xIndex, int xCount, int yIndex, int yCount)
		{
			Bitmap result = null;
			if (srcImage != null && xIndex < xCount && yIndex < yCount)
			{
				int imageWidth = srcImage.Width / xCount;
				int imageHeight = srcImage.Height / yCount;
				int scaledWidth = GetScaledImageWidth(srcImage, imageWidth);
				int scaledHeight = GetScaledImageHeight(srcImage, imageHeight);
				result = new Bitmap(scaledWidth, scaledHeight, PixelFormat.Format32bppPArgb);
				Graphics gTemp = Graphics.FromImage(result);
				gTemp.DrawImage(srcImage, new Rectangle(0, 0, scaledWidth, scaledHeight),
					xIndex * imageWidth, yIndex * imageHeight, imageWidth, imageHeight, GraphicsUnit.Pixel);
				gTemp.Dispose();
			}
			return result;
		}

		/// <summary>
		/// Returns a new bitmap in which every pixel exactly equal to srcColor's ARGB, alpha
		/// included, is set to dstColor; sourceImage is not changed. Each pixel is read as one int,
		/// so Width * Height values are copied.
		/// </summary>
		internal static Image ReplaceColor(Image sourceImage, Color srcColor, Color dstColor)
		{
			int sourceColorARGB = srcColor.ToArgb();
			int destColorARGB = dstColor.ToArgb();
			Bitmap bmp = new Bitmap(sourceImage);
			int Width = bmp.Width;
			int Height = bmp.Height;
			int sz = Width * Height;
			BitmapData data = bmp.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadWrite, bmp.PixelFormat);

			int[] pixels = new int[sz];
			Marshal.Copy(data.Scan0, pixels, 0, sz);
			for (int i = 0; i < sz; i++)
			{
				if (pixels[i] == sourceColorARGB)
					pixels[i] = destColorARGB;
			}
            Marshal.Copy(pixels, 0, data.Scan0, sz);
            bmp.UnlockBits(data);
			return bmp;
		}

		/// <summary>
		/// Every pixel with nonzero alpha keeps its alpha and takes its RGB from dstColor, while
		/// fully transparent pixels are skipped. For example, 0x80FFFFFF with dstColor 0x00FF0000
		/// becomes 0x80FF0000.
		/// </summary>
		internal static Image ReplaceWhiteColor(Image sourceImage, int dstColor)
		{
			Bitmap bmp = new Bitmap(sourceImage);
			int Width = bmp.Width;
			int Height = bmp.Height;
			int sz = Width * Height;
			BitmapData data = bmp.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadWrite, bmp.PixelFormat);

			int[] pixels = new int[sz];
			Marshal.Copy(data.Scan0, pixels, 0, sz);
			for (int i = 0; i < sz; i++)
			{
				uint alpha = (uint)(pixels[i] & unchecked((int)0xff000000));
				// Because alpha is unsigned, this test matches only alpha 0.
				if (alpha <= 0)
					continue;
				pixels[i] = (int)alpha | dstColor;
			}
			Marshal.Copy(pixels, 0, data.Scan0, sz);
			bmp.UnlockBits(data);
			return bmp;
		}

		/// <summary>
		/// Rewrites the top-left w by h area of bitmap in place. Each pixel's red channel becomes
		/// its alpha, and every pixel takes color's RGB. For example, 0xFF400000 becomes alpha 0x40
		/// with color's RGB, and a black pixel gets alpha 0.
		/// </summary>
		internal static void BlackToTransparent(Bitmap bitmap, Color color, int w, int h)
		{
			int sz = w*h;
			int rgb = color.ToArgb() & 0xFFFFFF;

			BitmapData bmData = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int[] origin = new int[sz];
			Marshal.Copy(bmData.Scan0, origin, 0, sz);

			for (int i = 0; i < sz; i++)
			{
				uint alpha = (uint)(origin[i] & 0xff0000) << 8;
				origin[i] = (int)alpha | rgb;
			}
			Marshal.Copy(origin, 0, bmData.Scan0, sz);
			bitmap.UnlockBits(bmData);
		}

		/// <summary>
		/// Nine-slice drawing: the corners of img are copied at full size, the edges are stretched
		/// along one axis and the center along both, so the whole of r is filled. The border is a
		/// third of the smaller of image and target, and at least 1: a 30 by 30 image drawn into 60
		/// by 90 gets 10 by 10 corners.
		/// </summary>
		internal static void TileStretchImage(Graphics g, Image img, Rectangle r)
		{
			Size sz = new Size(
				Math.Max(1, Math.Min(img.Width / 3, r.Width / 3)),
				Math.Max(1, Math.Min(img.Height / 3, r.Height / 3)));
			Rectangle destRect, srcRect;

			if (sz.Height > 0 && sz.Width > 0)
			{
				destRect = new Rectangle(r.Location, sz); // top left
				srcRect = new Rectangle(Point.Empty, sz);
				g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

				destRect.X = r.Right - sz.Width; // top right
				srcRect.X = img.Width - sz.Width;
				g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

				destRect = new Rectangle(new Point(r.X, r.Bottom - sz.Height), sz); // bottom left
				srcRect = new Rectangle(new Point(0, img.Height - sz.Height), sz);
				g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

				destRect.X = r.Right - sz.Width; // bottom right
				srcRect.X = img.Width - sz.Width;
				g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
			}

			if (sz.Height > 0)
			{
				destRect = new Rectangle(r.X + sz.Width, r.Y, r.Width - sz.Width * 2, sz.Height); // top middle
				srcRect = new Rectangle(sz.Width, 0, img.Width - sz.Width * 2, sz.Height);
				g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

				destRect.Y = r.Bottom - sz.Height; // bottom middle
				srcRect.Y = img.Height - sz.Height;
				g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
			}

			if (sz.Width > 0)
			{
				destRect = new Rectangle(r.X, r.Y + sz.Height, sz.Width, r.Height - sz.Height * 2); // middle left
				srcRect = new Rectangle(0, sz.Height, sz.Width, img.Height - sz.Height * 2);
				g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

				destRect.X = r.Right - sz.Width; // middle right
				srcRect.X = img.Width - sz.Width;
				g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
			}

			destRect = new Rectangle( // center
				r.X + sz.Width, r.Y + sz.Height, r.Width - sz.Width * 2, r.Height - sz.Height * 2);
			srcRect = new Rectangle(
				sz.Width, sz.Height, img.Width - sz.Width * 2, img.Height - sz.Height * 2);
			g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Reads only the direct element children of the subNodeName node and skips any name other
		/// than the three known ones. Each element loads itself before being added, so elements
		/// keep their document order.
		/// </summary>
		internal static void LoadElements(XmlNode node, ElementCollection elements, string subNodeName)
		{
			XmlNode subNode = node.SelectSingleNode(subNodeName);
			if (subNode != null)
			{
				foreach (XmlNode n in subNode.ChildNodes)
				{
					if (n.NodeType == XmlNodeType.Element)
					{
						BaseElement e = null;
						switch (n.Name)
						{
							case "textElement":
								e = new TextElement();
								break;
							case "imageElement":
								e = new ImageElement();
								break;
							case "panelElement":
								e = new PanelElement();
								break;
						}
						if (e != null)
						{
							e.Load(n);
							elements.Add(e);
						}
					}
				}
			}
		}

		internal static void ThrowAlreadyAdded(string className)
		{
            // Always throws; the message is the localized AlreadyAdded format with className
            // inserted.
            throw new ApplicationException(string.Format(Localization.Strings.AlreadyAdded, className));
		}
		/// <summary>
		/// Cuts cell (col, row) out of an image split into cols by rows equal cells; the caller owns the copy.
		/// </summary>
		internal static Image CropImage(Image image, int col, int cols, int row, int rows)
		{
			// Integer division drops leftover pixels at the right and bottom edges, and unlike
			// ExtractImage the cell is not rescaled for DPI.
			int w = image.Width / cols;
			int h = image.Height / rows;
			Bitmap bmp = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.DrawImage(image, new Rectangle(0, 0, w, h), col * w, row * h, w, h, GraphicsUnit.Pixel);
			}
			return bmp;
		}

		internal static void ConstraintGE(string propertyName, int value, int minValue)
		{
			// Always throws; the message gets value, property name and bound in that order, and
			// the parameter name reported is "value".
			throw new ArgumentException(string.Format(Localization.Strings.MustBeGreaterOrEqual, value, propertyName, minValue), "value");
		}
		internal static void ConstraintLE(string propertyName, int value, int maxValue)
		{
			// Same as ConstraintGE but uses the upper-bound message.
			throw new ArgumentException(string.Format(Localization.Strings.MustBeLessOrEqual, value, propertyName, maxValue), "value");
		}
	}
}
