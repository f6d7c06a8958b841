/*
 * Static helpers shared by the tile controls and their designers. The static constructor reads the
 * display's two device-cap values once and stores the averaged scale factor and a theme-support
 * flag. The DPI scaling, image-cell and handle-drawing methods read that shared state. Other
 * groups cover right-to-left mirroring and element alignment, unique designer names, invariant
 * color text, per-pixel bitmap edits on 32-bit pixel arrays, nine-slice painting, loading elements
 * from XML, and throwing localized errors.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Util.Win;
using C1.Win.C1Tile;

internal static class TileHelpers
{
	/// <summary>
	/// ColorToString and StringToColor both use this converter with the invariant culture, so saved
	/// color text reads back the same under any UI culture.
	/// </summary>
	private static TypeConverter colorConverter;

	/// <summary>
	/// This is the average of the two display values divided by 96. Values of 120 and 120 give
	/// (120+120)/192 = 1.25, and 96 and 144 also give 1.25.
	/// </summary>
	private static float dpiScale;

	/// <summary>
	/// This flag stays false if the OS feature query throws.
	/// </summary>
	private static bool themesSupported;

	/// <summary>
	/// This is true only when both display values are exactly 96.
	/// </summary>
	private static bool isDefaultDpi;

	internal static bool IsDefaultDpi
	{
		get
		{
			return isDefaultDpi;
		}
	}

	internal static float DpiScale
	{
		get
		{
			return dpiScale;
		}
	}

	/// <summary>
	/// The information context is deleted right after the two reads, so no handle stays open. These
	/// values are captured once per process and are not refreshed if display settings change later.
	/// </summary>
	static TileHelpers()
	{
		dpiScale = 1f;
		colorConverter = TypeDescriptor.GetConverter(typeof(Color));
		IntPtr dC = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
		int deviceCaps = Win32.GetDeviceCaps(dC, 88);
		int deviceCaps2 = Win32.GetDeviceCaps(dC, 90);
		Win32.DeleteDC(dC);
		isDefaultDpi = deviceCaps == 96 && deviceCaps2 == 96;
		dpiScale = (float)(deviceCaps + deviceCaps2) / 192f;
		// Any exception from the feature check is swallowed, which leaves themes treated as
		// unsupported.
		try
		{
			themesSupported = OSFeature.Feature.IsPresent(OSFeature.Themes);
		}
		catch
		{
		}
	}

	/// <summary>
	/// This converts a length in the image's own pixels to screen pixels: value × dpiScale × 96 ÷
	/// image DPI, plus 0.5, then truncated. A 32 px length from a 72 dpi image at scale 1 gives
	/// 42.67 + 0.5, so 43. The same length from a 96 dpi image at scale 1.5 gives 48.
	/// </summary>
	internal static int ScaleToDpiX(Image image, int value)
	{
		return (int)((float)value * dpiScale * 96f / image.HorizontalResolution + 0.5f);
	}

	internal static int ScaleToDpiY(Image image, int value)
	{
		return (int)((float)value * dpiScale * 96f / image.VerticalResolution + 0.5f);
	}

	/// <summary>
	/// This is the inverse of ScaleToDpiX. At scale 1.5 with a 96 dpi image, 48 gives 48 × 96 ÷ 144
	/// + 0.5, so 32.
	/// </summary>
	internal static int ScaleFromDpiX(Image image, int value)
	{
		return (int)((float)value * image.HorizontalResolution / (dpiScale * 96f) + 0.5f);
	}

	internal static int ScaleFromDpiY(Image image, int value)
	{
		return (int)((float)value * image.VerticalResolution / (dpiScale * 96f) + 0.5f);
	}

	/// <summary>
	/// This rounds half away from zero. At scale 1.5, 3 gives 4.5 + 0.5 = 5, and -3 gives -4.5 -
	/// 0.5 = -5, so negatives mirror positives.
	/// </summary>
	internal static void ScaleInPlace(float scale, ref int value)
	{
		value = ((value < 0) ? ((int)(scale * (float)value - 0.5f)) : ((int)(scale * (float)value + 0.5f)));
	}

	/// <summary>
	/// This uses the same rounding as ScaleInPlace, with the shared display scale.
	/// </summary>
	internal static int ScaleByDpi(int value)
	{
		if (value < 0)
		{
			value = (int)(dpiScale * (float)value - 0.5f);
		}
		else
		{
			value = (int)(dpiScale * (float)value + 0.5f);
		}
		return value;
	}

	/// <summary>
	/// This is evaluated on every read, so a theme switch while running is seen. Any exception from
	/// the theme calls yields false.
	/// </summary>
	internal static bool IsThemed
	{
		get
		{
			bool result = false;
			try
			{
				result = (themesSupported && Win32.IsAppThemed() && Win32.IsThemeActive());
			}
			catch
			{
			}
			return result;
		}
	}

	/// <summary>
	/// It returns true at the first property that is not hidden from designer serialization and
	/// whose descriptor reports a value to serialize. It returns false if there is none, including
	/// when there are no properties at all.
	/// </summary>
	internal static bool HasSerializableProperties(object component)
	{
		PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
		foreach (PropertyDescriptor item in properties)
		{
			if (item.SerializationVisibility != DesignerSerializationVisibility.Hidden && item.ShouldSerializeValue(component))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Starting at GetWindow(active, 0) and stepping with GetWindow(…, 2), the walk stops at a zero
	/// handle or on wrapping back to the active window. Each window whose GetWindow(…, 4) equals
	/// the active window has its two window-long values tested against three bits. The method
	/// returns false as soon as all three match. Otherwise it returns true, including when there is
	/// no active window.
	/// </summary>
	internal static bool IsNoOwnedPopupVisible()
	{
		IntPtr activeWindow = Win32.GetActiveWindow();
		if (activeWindow != IntPtr.Zero)
		{
			for (IntPtr intPtr = Win32.GetWindow(activeWindow, 0u); intPtr != IntPtr.Zero && intPtr != activeWindow; intPtr = Win32.GetWindow(intPtr, 2u))
			{
				if (Win32.GetWindow(intPtr, 4u) == activeWindow)
				{
					int windowLong = Win32.GetWindowLong(intPtr, -16);
					int windowLong2 = Win32.GetWindowLong(intPtr, -20);
					if ((windowLong & int.MinValue) == int.MinValue && (windowLong & 0x10000000) == 268435456 && (windowLong2 & 8) == 8)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Min is tested first, so if min exceeds max, a value below min still returns min.
	/// </summary>
	internal static int Clamp(int value, int min, int max)
	{
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}

	/// <summary>
	/// The name is first reduced to an identifier. Whitespace is dropped anywhere, the first kept
	/// character must be a letter or underscore, and later ones may also be digits. Any other
	/// character ends the scan, so "  my Tile-2" becomes "myTile". It returns null for null or
	/// empty input or when nothing is kept, as with "9abc".
	/// </summary>
	internal static string MakeUniqueName(IContainer container, string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		StringBuilder stringBuilder = new StringBuilder(name.Length);
		for (int i = 0; i < name.Length; i++)
		{
			char c = name[i];
			if (stringBuilder.Length > 0)
			{
				if (char.IsLetterOrDigit(c) || c == '_')
				{
					stringBuilder.Append(c);
					continue;
				}
				if (char.IsWhiteSpace(c))
				{
					continue;
				}
				break;
			}
			if (char.IsLetter(c) || c == '_')
			{
				stringBuilder.Append(c);
			}
			else if (!char.IsWhiteSpace(c))
			{
				break;
			}
		}
		if (stringBuilder.Length == 0)
		{
			return null;
		}
		name = stringBuilder.ToString();
		string result = name;
		// On any case-insensitive clash with a site name, the counter grows and the whole
		// container is scanned again. If "myTile" and "MyTile1" exist, the result is "myTile2".
		int num = 0;
		bool flag;
		do
		{
			flag = false;
			foreach (object component in container.Components)
			{
				if (string.Compare(((IComponent)component).Site.Name, result, StringComparison.OrdinalIgnoreCase) == 0)
				{
					num++;
					result = name + num.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
					flag = true;
					break;
				}
			}
		}
		while (flag);
		return result;
	}

	/// <summary>
	/// Bounds are inset by the padding and then by the element margin, which is mirrored in
	/// right-to-left. Column is treated as the extent and capped at the remaining width, and
	/// ColumnSpan receives the computed left coordinate. With X 0, width 100, padding 5 and margin
	/// 2 per side, and Column 40, X becomes 7 and width 86. Center then gives (86−40)/2+7 = 30, and
	/// right gives 7+86−40 = 53.
	/// </summary>
	internal static void LayoutHorizontally(BaseElement element, bool rightToLeft, Rectangle bounds, Padding padding)
	{
		bounds.X += padding.Left;
		bounds.Width -= padding.Horizontal;
		padding = MirrorPadding(element.Margin, rightToLeft);
		bounds.X += padding.Left;
		bounds.Width -= padding.Horizontal;
		if (element.Column > bounds.Width)
		{
			element.Column = bounds.Width;
		}
		// An alignment outside these nine cases leaves ColumnSpan unchanged.
		switch (MirrorAlignment(element.Alignment, rightToLeft))
		{
		case ContentAlignment.TopLeft:
		case ContentAlignment.MiddleLeft:
		case ContentAlignment.BottomLeft:
			element.ColumnSpan = bounds.X;
			break;
		case ContentAlignment.TopRight:
		case ContentAlignment.MiddleRight:
		case ContentAlignment.BottomRight:
			element.ColumnSpan = bounds.X + bounds.Width - element.Column;
			break;
		case ContentAlignment.TopCenter:
		case ContentAlignment.MiddleCenter:
		case ContentAlignment.BottomCenter:
			element.ColumnSpan = (bounds.Width - element.Column) / 2 + bounds.X;
			break;
		}
	}

	/// <summary>
	/// This is the vertical counterpart using Row and RowSpan. There is no right-to-left input,
	/// because mirroring only swaps horizontal sides.
	/// </summary>
	internal static void LayoutVertically(BaseElement element, Rectangle bounds, Padding padding)
	{
		bounds.Y += padding.Top;
		bounds.Height -= padding.Vertical;
		padding = element.Margin;
		bounds.Y += padding.Top;
		bounds.Height -= padding.Vertical;
		if (element.Row > bounds.Height)
		{
			element.Row = bounds.Height;
		}
		switch (element.Alignment)
		{
		case ContentAlignment.TopLeft:
		case ContentAlignment.TopCenter:
		case ContentAlignment.TopRight:
			element.RowSpan = bounds.Y;
			break;
		case ContentAlignment.BottomLeft:
		case ContentAlignment.BottomCenter:
		case ContentAlignment.BottomRight:
			element.RowSpan = bounds.Y + bounds.Height - element.Row;
			break;
		case ContentAlignment.MiddleLeft:
		case ContentAlignment.MiddleCenter:
		case ContentAlignment.MiddleRight:
			element.RowSpan = (bounds.Height - element.Row) / 2 + bounds.Y;
			break;
		}
	}

	/// <summary>
	/// Only Left and Right are swapped. Padding is a struct, so the caller's value is untouched.
	/// </summary>
	internal static Padding MirrorPadding(Padding padding, bool rightToLeft)
	{
		if (rightToLeft)
		{
			int left = padding.Left;
			padding.Left = padding.Right;
			padding.Right = left;
		}
		return padding;
	}

	internal static AccessibleNavigation MirrorNavigation(AccessibleNavigation navigation, bool rightToLeft)
	{
		if (rightToLeft)
		{
			if (navigation == AccessibleNavigation.Left)
			{
				navigation = AccessibleNavigation.Right;
			}
			else if (navigation == AccessibleNavigation.Right)
			{
				navigation = AccessibleNavigation.Left;
			}
		}
		return navigation;
	}

	/// <summary>
	/// Center alignments fall through unchanged, since they look the same in both directions.
	/// </summary>
	internal static ContentAlignment MirrorAlignment(ContentAlignment alignment, bool rightToLeft)
	{
		if (rightToLeft)
		{
			switch (alignment)
			{
			case ContentAlignment.BottomLeft:
				alignment = ContentAlignment.BottomRight;
				break;
			case ContentAlignment.BottomRight:
				alignment = ContentAlignment.BottomLeft;
				break;
			case ContentAlignment.MiddleLeft:
				alignment = ContentAlignment.MiddleRight;
				break;
			case ContentAlignment.MiddleRight:
				alignment = ContentAlignment.MiddleLeft;
				break;
			case ContentAlignment.TopLeft:
				alignment = ContentAlignment.TopRight;
				break;
			case ContentAlignment.TopRight:
				alignment = ContentAlignment.TopLeft;
				break;
			}
		}
		return alignment;
	}

	/// <summary>
	/// Only the two horizontal push transitions are swapped, and every other transition is returned
	/// as given.
	/// </summary>
	internal static SlideTransition MirrorTransition(SlideTransition transition, bool rightToLeft)
	{
		if (rightToLeft)
		{
			if (transition == SlideTransition.PushFromLeft)
			{
				transition = SlideTransition.PushFromRight;
			}
			else if (transition == SlideTransition.PushFromRight)
			{
				transition = SlideTransition.PushFromLeft;
			}
		}
		return transition;
	}

	/// <summary>
	/// Any placement not listed here is returned unchanged.
	/// </summary>
	internal static Placement MirrorPlacement(Placement placement, bool rightToLeft)
	{
		if (rightToLeft)
		{
			switch (placement)
			{
			case Placement.TopLeft:
				placement = Placement.TopRight;
				break;
			case Placement.TopRight:
				placement = Placement.TopLeft;
				break;
			case Placement.Left:
				placement = Placement.Right;
				break;
			case Placement.Right:
				placement = Placement.Left;
				break;
			case Placement.BottomLeft:
				placement = Placement.BottomRight;
				break;
			case Placement.BottomRight:
				placement = Placement.BottomLeft;
				break;
			}
		}
		return placement;
	}

	internal static string ColorToString(Color color)
	{
		return colorConverter.ConvertToString(null, global::System.Globalization.CultureInfo.InvariantCulture, color);
	}

	/// <summary>
	/// Parse errors from the converter propagate to the caller.
	/// </summary>
	internal static Color StringToColor(string text)
	{
		return (Color)colorConverter.ConvertFromString(null, global::System.Globalization.CultureInfo.InvariantCulture, text);
	}

	/// <summary>
	/// The RGB channels are kept and alpha is forced to 255, so (128, 255, 0, 0) becomes (255, 255,
	/// 0, 0).
	/// </summary>
	internal static Color EnsureOpaque(Color color)
	{
		if (color.A < byte.MaxValue)
		{
			color = Color.FromArgb(255, color);
		}
		return color;
	}

	/// <summary>
	/// In fill mode, the width is the border thickness of a path from DrawUtil that gets filled
	/// instead of stroked.
	/// </summary>
	internal static void DrawBorder(Graphics g, Rectangle rectangle, Color color, int width, bool fillPath)
	{
		if (fillPath)
		{
			using (SolidBrush brush = new SolidBrush(color))
			{
				using (GraphicsPath pt = DrawUtil.CreateBorderPath((Corners)7, false, rectangle, (Thickness)width))
				{
					g.FillPath(brush, pt);
				}
				return;
			}
		}
		// With a 1-pixel pen, DrawRectangle touches pixels X through X+Width, so shrinking by one
		// keeps the outline inside the rectangle. This adjustment is applied to every odd width
		// and skipped for even ones.
		if (width % 2 == 1)
		{
			rectangle.Width--;
			rectangle.Height--;
		}
		using (Pen pen = new Pen(color, width))
		{
			g.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
		}
	}

	/// <summary>
	/// This draws a 1-pixel hatched outline. Width−1 and Height−1 keep it inside the rectangle.
	/// </summary>
	internal static void DrawDarkHatchBorder(Graphics g, Rectangle rectangle, Color foreColor, Color backColor)
	{
		HatchBrush hatchBrush = new HatchBrush(HatchStyle.DarkDownwardDiagonal, foreColor, backColor);
		Pen pen = new Pen(hatchBrush);
		g.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
		pen.Dispose();
		hatchBrush.Dispose();
	}

	/// <summary>
	/// This is the same outline as DrawDarkHatchBorder, with a 50% checker pattern.
	/// </summary>
	internal static void DrawLightHatchBorder(Graphics g, Rectangle rectangle, Color foreColor, Color backColor)
	{
		HatchBrush hatchBrush = new HatchBrush(HatchStyle.Percent50, foreColor, backColor);
		Pen pen = new Pen(hatchBrush);
		g.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
		pen.Dispose();
		hatchBrush.Dispose();
	}

	/// <summary>
	/// This draws eight 3×3 white squares at the corners and edge midpoints. The midpoints are
	/// taken from the size before the one-pixel shrink.
	/// </summary>
	internal static void DrawResizeHandles(Graphics g, Rectangle rectangle)
	{
		rectangle.X -= 1;
		rectangle.Y -= 1;
		int num = rectangle.Width / 2;
		int num2 = rectangle.Height / 2;
		rectangle.Width -= 1;
		rectangle.Height -= 1;
		Brush white = Brushes.White;
		g.FillRectangle(white, rectangle.X, rectangle.Y, 3, 3);
		g.FillRectangle(white, rectangle.X + num, rectangle.Y, 3, 3);
		g.FillRectangle(white, rectangle.X + rectangle.Width, rectangle.Y, 3, 3);
		g.FillRectangle(white, rectangle.X + rectangle.Width, rectangle.Y + num2, 3, 3);
		g.FillRectangle(white, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height, 3, 3);
		g.FillRectangle(white, rectangle.X + num, rectangle.Y + rectangle.Height, 3, 3);
		g.FillRectangle(white, rectangle.X, rectangle.Y + rectangle.Height, 3, 3);
		g.FillRectangle(white, rectangle.X, rectangle.Y + num2, 3, 3);
		// The extra one-pixel shift lets each 4×4 outline, which covers five pixels, enclose its
		// 3-pixel fill with one pixel on every side.
		rectangle.X -= 1;
		rectangle.Y -= 1;
		Pen black = Pens.Black;
		g.DrawRectangle(black, rectangle.X, rectangle.Y, 4, 4);
		g.DrawRectangle(black, rectangle.X + num, rectangle.Y, 4, 4);
		g.DrawRectangle(black, rectangle.X + rectangle.Width, rectangle.Y, 4, 4);
		g.DrawRectangle(black, rectangle.X + rectangle.Width, rectangle.Y + num2, 4, 4);
		g.DrawRectangle(black, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height, 4, 4);
		g.DrawRectangle(black, rectangle.X + num, rectangle.Y + rectangle.Height, 4, 4);
		g.DrawRectangle(black, rectangle.X, rectangle.Y + rectangle.Height, 4, 4);
		g.DrawRectangle(black, rectangle.X, rectangle.Y + num2, 4, 4);
	}

	/// <summary>
	/// The handle positions match DrawResizeHandles, but each handle is a 5×5 fill drawn by
	/// DrawHandle.
	/// </summary>
	internal static void DrawSelectionHandles(Graphics g, Rectangle rectangle)
	{
		rectangle.X -= 2;
		rectangle.Y -= 2;
		int num = rectangle.Width / 2;
		int num2 = rectangle.Height / 2;
		rectangle.Width -= 1;
		rectangle.Height -= 1;
		Brush white = Brushes.White;
		Pen black = Pens.Black;
		DrawHandle(g, rectangle.X, rectangle.Y, white, black);
		DrawHandle(g, rectangle.X + num, rectangle.Y, white, black);
		DrawHandle(g, rectangle.X + rectangle.Width, rectangle.Y, white, black);
		DrawHandle(g, rectangle.X + rectangle.Width, rectangle.Y + num2, white, black);
		DrawHandle(g, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height, white, black);
		DrawHandle(g, rectangle.X + num, rectangle.Y + rectangle.Height, white, black);
		DrawHandle(g, rectangle.X, rectangle.Y + rectangle.Height, white, black);
		DrawHandle(g, rectangle.X, rectangle.Y + num2, white, black);
	}

	/// <summary>
	/// The four edge lines sit one pixel outside the fill but leave the corner pixels undrawn,
	/// which gives clipped corners.
	/// </summary>
	private static void DrawHandle(Graphics g, int x, int y, Brush brush, Pen pen)
	{
		g.FillRectangle(brush, x, y, 5, 5);
		g.DrawLine(pen, x, y - 1, x + 4, y - 1);
		g.DrawLine(pen, x - 1, y, x - 1, y + 4);
		g.DrawLine(pen, x + 5, y, x + 5, y + 4);
		g.DrawLine(pen, x, y + 5, x + 4, y + 5);
	}

	/// <summary>
	/// The image is treated as a grid of equal cells, using integer division. For example, column 2
	/// of a 96×32, three-column, one-row strip is the 32×32 block at x 64. From a 96 dpi image at
	/// scale 1.25, it becomes a new 40×40 bitmap that the caller owns. The method returns null for
	/// a null image or an index not below its count.
	/// </summary>
	internal static Image GetImageCell(Image image, int column, int columnCount, int row, int rowCount)
	{
		Bitmap bitmap = null;
		if (image != null && column < columnCount && row < rowCount)
		{
			int num = image.Width / columnCount;
			int num2 = image.Height / rowCount;
			int num3 = ScaleToDpiX(image, num);
			int num4 = ScaleToDpiY(image, num2);
			bitmap = new Bitmap(num3, num4, PixelFormat.Format32bppPArgb);
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.DrawImage(image, new Rectangle(0, 0, num3, num4), column * num, row * num2, num, num2, GraphicsUnit.Pixel);
			graphics.Dispose();
		}
		return bitmap;
	}

	/// <summary>
	/// This works on a copy, leaving the source image unmodified. Each pixel is read as one 32-bit
	/// int, and width × height ints are copied from Scan0. A pixel is replaced only on an exact
	/// ARGB match, alpha included.
	/// </summary>
	internal static Image ReplaceColor(Image image, Color oldColor, Color newColor)
	{
		int argb = oldColor.ToArgb();
		int argb2 = newColor.ToArgb();
		Bitmap bitmap = new Bitmap(image);
		int width = bitmap.Width;
		int height = bitmap.Height;
		int num = width * height;
		BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
		int[] array = new int[num];
		Marshal.Copy(bitmapData.Scan0, array, 0, num);
		for (int i = 0; i < num; i++)
		{
			if (array[i] == argb)
			{
				array[i] = argb2;
			}
		}
		Marshal.Copy(array, 0, bitmapData.Scan0, num);
		bitmap.UnlockBits(bitmapData);
		return bitmap;
	}

	/// <summary>
	/// Each pixel keeps its alpha and takes rgb as its colour, so 0x80112233 with rgb 0xFFFFFF
	/// becomes 0x80FFFFFF. Fully transparent pixels are left as they were. Because rgb is OR-ed in,
	/// it should carry no alpha bits.
	/// </summary>
	internal static Image ApplyAlpha(Image image, int rgb)
	{
		Bitmap bitmap = new Bitmap(image);
		int width = bitmap.Width;
		int height = bitmap.Height;
		int num = width * height;
		BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
		int[] array = new int[num];
		Marshal.Copy(bitmapData.Scan0, array, 0, num);
		for (int i = 0; i < num; i++)
		{
			uint num2 = (uint)array[i] & 0xFF000000u;
			if (num2 != 0)
			{
				array[i] = (int)num2 | rgb;
			}
		}
		Marshal.Copy(array, 0, bitmapData.Scan0, num);
		bitmap.UnlockBits(bitmapData);
		return bitmap;
	}

	/// <summary>
	/// This edits the bitmap in place over the given width and height. Each pixel's red channel
	/// moves into alpha and the colour's RGB replaces the rest. Tinting pixel 0xFF400000 with pure
	/// red gives 0x40FF0000.
	/// </summary>
	internal static void TintBitmap(Bitmap bitmap, Color color, int width, int height)
	{
		int num = width * height;
		int num2 = color.ToArgb() & 0xFFFFFF;
		BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
		int[] array = new int[num];
		Marshal.Copy(bitmapData.Scan0, array, 0, num);
		for (int i = 0; i < num; i++)
		{
			uint num3 = (uint)((array[i] & 0xFF0000) << 8);
			array[i] = (int)num3 | num2;
		}
		Marshal.Copy(array, 0, bitmapData.Scan0, num);
		bitmap.UnlockBits(bitmapData);
	}

	/// <summary>
	/// The corner size is a third of the smaller of the image and the bounds, with a minimum of 1
	/// on each axis. Corners are copied unscaled, edges stretch along one axis, and the centre
	/// stretches both ways. A 30×30 image in 120×60 bounds has 10×10 corners, and its top edge
	/// stretches 10 source pixels across 100.
	/// </summary>
	internal static void DrawNineSlice(Graphics g, Image image, Rectangle bounds)
	{
		Size size = new Size(Math.Max(1, Math.Min(image.Width / 3, bounds.Width / 3)), Math.Max(1, Math.Min(image.Height / 3, bounds.Height / 3)));
		if (size.Height > 0 && size.Width > 0)
		{
			Rectangle destRect = new Rectangle(bounds.Location, size);
			Rectangle rectangle = new Rectangle(Point.Empty, size);
			g.DrawImage(image, destRect, rectangle, GraphicsUnit.Pixel);
			destRect.X = bounds.Right - size.Width;
			rectangle.X = image.Width - size.Width;
			g.DrawImage(image, destRect, rectangle, GraphicsUnit.Pixel);
			destRect = new Rectangle(new Point(bounds.X, bounds.Bottom - size.Height), size);
			rectangle = new Rectangle(new Point(0, image.Height - size.Height), size);
			g.DrawImage(image, destRect, rectangle, GraphicsUnit.Pixel);
			destRect.X = bounds.Right - size.Width;
			rectangle.X = image.Width - size.Width;
			g.DrawImage(image, destRect, rectangle, GraphicsUnit.Pixel);
		}
		if (size.Height > 0)
		{
			Rectangle destRect = new Rectangle(bounds.X + size.Width, bounds.Y, bounds.Width - 2 * size.Width, size.Height);
			Rectangle rectangle = new Rectangle(size.Width, 0, image.Width - 2 * size.Width, size.Height);
			g.DrawImage(image, destRect, rectangle, GraphicsUnit.Pixel);
			destRect.Y = bounds.Bottom - size.Height;
			rectangle.Y = image.Height - size.Height;
			g.DrawImage(image, destRect, rectangle, GraphicsUnit.Pixel);
		}
		if (size.Width > 0)
		{
			Rectangle destRect = new Rectangle(bounds.X, bounds.Y + size.Height, size.Width, bounds.Height - 2 * size.Height);
			Rectangle rectangle = new Rectangle(0, size.Height, size.Width, image.Height - 2 * size.Height);
			g.DrawImage(image, destRect, rectangle, GraphicsUnit.Pixel);
			destRect.X = bounds.Right - size.Width;
			rectangle.X = image.Width - size.Width;
			g.DrawImage(image, destRect, rectangle, GraphicsUnit.Pixel);
		}
		Rectangle destRect2 = new Rectangle(bounds.X + size.Width, bounds.Y + size.Height, bounds.Width - 2 * size.Width, bounds.Height - 2 * size.Height);
		Rectangle srcRect = new Rectangle(size.Width, size.Height, image.Width - 2 * size.Width, image.Height - 2 * size.Height);
		g.DrawImage(image, destRect2, srcRect, GraphicsUnit.Pixel);
	}

	/// <summary>
	/// Child elements named textElement, imageElement or panelElement are created, read from their
	/// node and appended in document order. Other names and non-element nodes are skipped. If the
	/// path matches nothing, the collection is left unchanged.
	/// </summary>
	internal static void LoadElements(XmlNode node, ElementCollection elements, string xpath)
	{
		XmlNode xmlNode = node.SelectSingleNode(xpath);
		if (xmlNode != null)
		{
			foreach (XmlNode childNode in xmlNode.ChildNodes)
			{
				if (childNode.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				BaseElement baseElement = null;
				switch (childNode.Name)
				{
				case "textElement":
					baseElement = new TextElement();
					break;
				case "imageElement":
					baseElement = new ImageElement();
					break;
				case "panelElement":
					baseElement = new PanelElement();
					break;
				}
				if (baseElement != null)
				{
					baseElement.ReadXml(childNode);
					elements.Add(baseElement);
				}
			}
		}
	}

	internal static void ThrowAlreadyAdded(string name)
	{
		throw new ApplicationException(string.Format(C1.Win.C1Tile.Localization.Strings.AlreadyAdded, name));
	}

	/// <summary>
	/// The localized text receives value, name and limit in that order. The parameter name is
	/// always reported as "value".
	/// </summary>
	internal static void ThrowMustBeGreaterOrEqual(string name, int value, int minimum)
	{
		throw new ArgumentException(string.Format(C1.Win.C1Tile.Localization.Strings.MustBeGreaterOrEqual, value, name, minimum), "value");
	}

	internal static void ThrowMustBeLessOrEqual(string name, int value, int maximum)
	{
		throw new ArgumentException(string.Format(C1.Win.C1Tile.Localization.Strings.MustBeLessOrEqual, value, name, maximum), "value");
	}
}
