// The drawing and value helpers that the bar styles (244's BarStyle.cs) and the colour dialog (244's ColorForm.cs)
// call as Util and Preset, written from those callers; no part declares them. Preset is the view's preset
// images under the names those files use (GanttResources holds them); Util turns the preset masks into bar and
// marker images (magenta is the transparent area of a mask), and writes and reads colours and column IDs.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace C1.Win.RenvaLin
{
	internal static class Util
	{
		/// <summary>The pixel colour that marks the transparent area of a preset mask.</summary>
		static bool IsMagenta(Color c)
		{
			return c.A != 0 && c.R == 255 && c.G == 0 && c.B == 255;
		}

		/// <summary>Paints dst with the colour where the mask is not magenta, transparent where it is.</summary>
		internal static void MagentaToTransparent(Bitmap dst, Bitmap mask, Color color)
		{
			int w = Math.Min(dst.Width, mask.Width), h = Math.Min(dst.Height, mask.Height);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					dst.SetPixel(x, y, IsMagenta(mask.GetPixel(x, y)) ? Color.Transparent : color);
		}

		/// <summary>Makes dst transparent where the mask is magenta and keeps its other pixels.</summary>
		internal static void MagentaToTransparent(Bitmap dst, Bitmap mask)
		{
			int w = Math.Min(dst.Width, mask.Width), h = Math.Min(dst.Height, mask.Height);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					if (IsMagenta(mask.GetPixel(x, y)))
						dst.SetPixel(x, y, Color.Transparent);
		}

		/// <summary>Copies src into dst with its white pixels in the colour and its magenta ones transparent.</summary>
		internal static void WhiteToColor(Bitmap dst, Bitmap src, Color color)
		{
			int w = Math.Min(dst.Width, src.Width), h = Math.Min(dst.Height, src.Height);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color c = src.GetPixel(x, y);
					if (IsMagenta(c))
						c = Color.Transparent;
					else if (c.A != 0 && c.R == 255 && c.G == 255 && c.B == 255)
						c = color;
					dst.SetPixel(x, y, c);
				}
		}

		/// <summary>The GDI+ hatch of a bar's fill pattern (the patterns that are no hatch give a 50 % one).</summary>
		internal static HatchStyle PatternToHatchStyle(HatchPattern pattern)
		{
			switch (pattern)
			{
				case HatchPattern.Percent25: return HatchStyle.Percent25;
				case HatchPattern.Percent70: return HatchStyle.Percent70;
				case HatchPattern.ForwardDiagonal: return HatchStyle.ForwardDiagonal;
				case HatchPattern.BackwardDiagonal: return HatchStyle.BackwardDiagonal;
				case HatchPattern.DiagonalCross: return HatchStyle.DiagonalCross;
				case HatchPattern.Horizontal: return HatchStyle.Horizontal;
				case HatchPattern.Vertical: return HatchStyle.Vertical;
				case HatchPattern.NarrowHorizontal: return HatchStyle.NarrowHorizontal;
				case HatchPattern.NarrowVertical: return HatchStyle.NarrowVertical;
				case HatchPattern.Confetti: return HatchStyle.SmallConfetti;
				case HatchPattern.ZigZag: return HatchStyle.ZigZag;
				default: return HatchStyle.Percent50;
			}
		}

		/// <summary>A colour as XML text: its name for a known colour, else #AARRGGBB.</summary>
		internal static string FormatColor(Color color)
		{
			if (color.IsNamedColor)
				return color.Name;
			return "#" + color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
		}

		/// <summary>Reads a colour that FormatColor wrote.</summary>
		internal static Color ParseColor(string text)
		{
			if (string.IsNullOrEmpty(text))
				return Color.Empty;
			if (text[0] == '#')
				return Color.FromArgb(int.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
			return Color.FromName(text);
		}

		/// <summary>The view's grid column with the ID (0 or no view: none).</summary>
		internal static BaseColumn GetColumnByID(int id, RenvaLin view)
		{
			if (id == 0 || view == null)
				return null;
			foreach (BaseColumn column in view.Columns)
				if (column.ID == id)
					return column;
			return null;
		}

		/// <summary>Whether the themed (visual styles) controls can be used.</summary>
		internal static bool IsWinXPOrBetter
		{
			get
			{
				OperatingSystem os = Environment.OSVersion;
				return os.Platform == PlatformID.Win32NT && os.Version >= new Version(5, 1);
			}
		}
	}

	internal static class Preset
	{
		internal static Bitmap[] OuterShapes { get { return GanttResources.ShapeImages; } }
		internal static Bitmap[] InnerShapes { get { return GanttResources.ShapeHighlightImages; } }
		internal static Bitmap[] OuterBars { get { return GanttResources.BarImages; } }
		internal static Bitmap[] InnerBars { get { return GanttResources.BarHighlightImages; } }
		internal static Bitmap Palette { get { return GanttResources.PaletteImage; } }
		internal static Bitmap LargeSel { get { return GanttResources.LargeSelectionImage; } }
		internal static Bitmap SmallSel { get { return GanttResources.SmallSelectionImage; } }
		internal static Bitmap LargeAim { get { return GanttResources.LargeAimImage; } }
		internal static Bitmap SmallAim { get { return GanttResources.SmallAimImage; } }
	}
}
