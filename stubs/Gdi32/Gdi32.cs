// Stand-in for the GDI text calls (gdi32 CreateFontIndirect, SelectObject, DeleteObject, GetTextMetrics,
// GetOutlineTextMetrics, GetTextExtentPoint32, GetTextExtentExPoint, ExtTextOut, SetTextColor, SetBkMode,
// CreateSolidBrush, CreatePen, Polygon, user32 FillRect, and the screen's GetDC/CreateDC/GetDeviceCaps/ReleaseDC/
// DeleteDC, and the preview pane's SelectClipRgn/InvertRect) that the report engine's text layouts make (015's C1GdiPlusText reads font metrics, 519's
// TabbedTextRenderer measures and draws), through 266's Win32. Windows' GDI is not on Mono; this does the work over
// System.Drawing. A device context is the handle Graphics.GetHdc gives (on Mono the GDI+ graphics itself, over which
// Graphics.FromHdc makes a Graphics on the same surface, in device pixels as a GDI DC is), or a screen DC made here.
// Each DC keeps its selected font, brush and pen, text colour and background mode; a font handle keeps its LOGFONT
// as a System.Drawing.Font sized in pixels (lfHeight < 0: the em height, > 0: the cell height), its metrics from
// the family's cell ascent/descent, em height and line spacing, and its characters' advance widths measured with
// GDI+ (typographic, no kerning, rounded per character as GDI's are). Called members only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.InteropServices;

public static class Gdi32
{
	/// <summary>A font's metrics in the DC's pixels, as TEXTMETRIC and OUTLINETEXTMETRIC give them.</summary>
	public sealed class FontMetrics
	{
		public int Height, Ascent, Descent, InternalLeading, ExternalLeading, AveCharWidth, MaxCharWidth, Weight;
		public int DigitizedAspectX, DigitizedAspectY;
		public char FirstChar, LastChar, DefaultChar, BreakChar;
		public byte Italic, Underlined, StruckOut, PitchAndFamily, CharSet;
		// the outline metrics
		public uint EMSquare, LineGap;
		public int OutlineAscent, OutlineDescent;
	}

	class FontObject
	{
		public Font Font;
		public float WidthScale = 1f;      // lfWidth over the font's average width
		public float Angle;                // lfEscapement in degrees
		public byte CharSet;
		public int Weight;
		public FontMetrics Metrics;
		public readonly Dictionary<char, int> Widths = new Dictionary<char, int>();
	}

	class BrushObject { public Color Color; }

	class PenObject { public int Style; public int Width; public Color Color; }

	class Dc
	{
		public IntPtr Font = stockFont, Brush = stockBrush, Pen = stockPen;
		public int TextColor;                 // COLORREF, black
		public int BkMode = OPAQUE;
		public Bitmap Screen;                 // a screen DC made here (GetDC, CreateDC): a surface at the screen's resolution
		public Rectangle Bounds;
		public Region Clip;                   // SelectClipRgn's copy of its region; null: no clip
		public bool IsDefault
		{
			get { return Screen == null && Clip == null && Font == stockFont && Brush == stockBrush && Pen == stockPen && TextColor == 0 && BkMode == OPAQUE; }
		}
	}

	const int TRANSPARENT = 1, OPAQUE = 2;
	const uint ETO_OPAQUE = 2, ETO_CLIPPED = 4;
	const int PS_NULL = 5;
	const int HORZRES = 8, VERTRES = 10, LOGPIXELSX = 88, LOGPIXELSY = 90, DESKTOPVERTRES = 117, DESKTOPHORZRES = 118;
	const byte TMPF_FIXED_PITCH = 1, TMPF_VECTOR = 2, TMPF_TRUETYPE = 4;

	static readonly object sync = new object();
	static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
	static readonly Dictionary<IntPtr, Dc> dcs = new Dictionary<IntPtr, Dc>();
	static long lastHandle = 0x1000;
	static readonly IntPtr stockFont, stockBrush, stockPen;

	static Gdi32()
	{
		// the DC's defaults: the system font (12 pt at 96 dpi), a white brush, a black pen
		stockFont = Add(NewFont(-16, 0, 0, 400, 0, 0, 0, 1, null));
		stockBrush = Add(new BrushObject { Color = Color.White });
		stockPen = Add(new PenObject { Style = 0, Width = 1, Color = Color.Black });
	}

	static IntPtr Add(object o)
	{
		lastHandle += 4;
		IntPtr h = new IntPtr(lastHandle);
		objects.Add(h, o);
		return h;
	}

	static bool IsStock(IntPtr h)
	{
		return h == stockFont || h == stockBrush || h == stockPen;
	}

	static Dc DcOf(IntPtr hdc)
	{
		Dc dc;
		if (!dcs.TryGetValue(hdc, out dc))
			dcs.Add(hdc, dc = new Dc());
		return dc;
	}

	// a DC handed back to its defaults keeps no entry (the handles of GetHdc come and go)
	static void Prune(IntPtr hdc, Dc dc)
	{
		if (dc.IsDefault)
			dcs.Remove(hdc);
	}

	/// <summary>A Graphics over the DC's surface in device pixels (the caller disposes it).</summary>
	static Graphics GraphicsOf(IntPtr hdc, Dc dc)
	{
		Graphics g = dc != null && dc.Screen != null ? Graphics.FromImage(dc.Screen) : Graphics.FromHdc(hdc);
		g.PageUnit = GraphicsUnit.Pixel;
		return g;
	}

	static FontObject NewFont(int height, int width, int escapement, int weight, byte italic, byte underline, byte strikeOut, byte charSet, string faceName)
	{
		string face = faceName ?? "";
		if (face.StartsWith("@"))
			face = face.Substring(1);      // the vertical variant: the same face
		FontStyle style = FontStyle.Regular;
		if (weight >= 600)
			style |= FontStyle.Bold;
		if (italic != 0)
			style |= FontStyle.Italic;
		if (underline != 0)
			style |= FontStyle.Underline;
		if (strikeOut != 0)
			style |= FontStyle.Strikeout;
		FontFamily family;
		try
		{
			family = face.Length == 0 ? FontFamily.GenericSansSerif : new FontFamily(face);
		}
		catch (ArgumentException)
		{
			family = FontFamily.GenericSansSerif;    // GDI's font mapper takes another face as well
		}
		if (!family.IsStyleAvailable(style))
			style &= ~(FontStyle.Bold | FontStyle.Italic);
		float emHeight = family.GetEmHeight(style);
		float cell = family.GetCellAscent(style) + family.GetCellDescent(style);
		float em = height < 0 ? -height : height > 0 ? height * emHeight / cell : 16f;
		var f = new FontObject
		{
			Font = new Font(family, Math.Max(em, 1f), style, GraphicsUnit.Pixel, charSet),
			Angle = escapement / 10f,
			CharSet = charSet,
			Weight = weight == 0 ? 400 : weight,
		};
		if (width > 0)
		{
			f.Metrics = Measure(f, null, 96, 96);
			if (f.Metrics.AveCharWidth > 0)
				f.WidthScale = width / (float)f.Metrics.AveCharWidth;
			f.Metrics = null;
			f.Widths.Clear();
		}
		return f;
	}

	static readonly StringFormat typographic = MakeFormat();
	static readonly Bitmap measureSurface = new Bitmap(1, 1);

	static StringFormat MakeFormat()
	{
		var sf = (StringFormat)StringFormat.GenericTypographic.Clone();
		sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
		return sf;
	}

	/// <summary>The advance of one character (or of a surrogate pair on its first half) in whole pixels.</summary>
	static int Advance(FontObject f, Graphics g, string text, int i)
	{
		char c = text[i];
		if (char.IsLowSurrogate(c) && i > 0 && char.IsHighSurrogate(text[i - 1]))
			return 0;
		bool pair = char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]);
		int w;
		if (!pair && f.Widths.TryGetValue(c, out w))
			return w;
		string s = pair ? text.Substring(i, 2) : c.ToString();
		w = (int)Math.Round(g.MeasureString(s, f.Font, PointF.Empty, typographic).Width * f.WidthScale);
		if (!pair)
			f.Widths[c] = w;
		return w;
	}

	static FontMetrics Measure(FontObject f, Graphics g, float dpiX, float dpiY)
	{
		bool own = g == null;
		if (own)
			g = Graphics.FromImage(measureSurface);
		try
		{
			Font font = f.Font;
			FontFamily family = font.FontFamily;
			FontStyle style = font.Style;
			float scale = font.Size / family.GetEmHeight(style);
			int ascent = (int)Math.Round(family.GetCellAscent(style) * scale);
			int descent = (int)Math.Round(family.GetCellDescent(style) * scale);
			int lineSpacing = (int)Math.Round(family.GetLineSpacing(style) * scale);
			var m = new FontMetrics
			{
				Ascent = ascent,
				Descent = descent,
				Height = ascent + descent,
				Weight = f.Weight,
				DigitizedAspectX = (int)Math.Round(dpiX),
				DigitizedAspectY = (int)Math.Round(dpiY),
				FirstChar = ' ',
				LastChar = '\uFFFC',
				DefaultChar = '?',
				BreakChar = ' ',
				Italic = (byte)((style & FontStyle.Italic) != 0 ? 1 : 0),
				Underlined = (byte)((style & FontStyle.Underline) != 0 ? 1 : 0),
				StruckOut = (byte)((style & FontStyle.Strikeout) != 0 ? 1 : 0),
				CharSet = f.CharSet,
				EMSquare = (uint)family.GetEmHeight(style),
				OutlineAscent = ascent,
				OutlineDescent = -descent,
			};
			m.InternalLeading = Math.Max(0, m.Height - (int)Math.Round(font.Size));
			m.ExternalLeading = Math.Max(0, lineSpacing - m.Height);
			m.LineGap = (uint)m.ExternalLeading;
			// the average width over the lower-case letters, the widest of the printable ASCII characters
			const string lower = "abcdefghijklmnopqrstuvwxyz";
			int sum = 0;
			for (int i = 0; i < lower.Length; i++)
				sum += Advance(f, g, lower, i);
			m.AveCharWidth = (int)Math.Round(sum / (double)lower.Length);
			string ascii = "";
			for (char c = ' '; c < '\x7f'; c++)
				ascii += c;
			for (int i = 0; i < ascii.Length; i++)
				m.MaxCharWidth = Math.Max(m.MaxCharWidth, Advance(f, g, ascii, i));
			// outline fonts only; TMPF_FIXED_PITCH set means a variable pitch
			m.PitchAndFamily = TMPF_TRUETYPE | TMPF_VECTOR;
			if (Advance(f, g, "i", 0) != Advance(f, g, "W", 0))
				m.PitchAndFamily |= TMPF_FIXED_PITCH;
			return m;
		}
		finally
		{
			if (own)
				g.Dispose();
		}
	}

	static FontObject SelectedFont(IntPtr hdc)
	{
		Dc dc;
		IntPtr h = dcs.TryGetValue(hdc, out dc) ? dc.Font : stockFont;
		object o;
		return objects.TryGetValue(h, out o) ? (FontObject)o : (FontObject)objects[stockFont];
	}

	/// <summary>A font of the logical font's fields; its handle.</summary>
	public static IntPtr CreateFontIndirect(int height, int width, int escapement, int weight, byte italic, byte underline, byte strikeOut, byte charSet, string faceName)
	{
		FontObject f = NewFont(height, width, escapement, weight, italic, underline, strikeOut, charSet, faceName);
		lock (sync)
			return Add(f);
	}

	/// <summary>A solid brush of a COLORREF.</summary>
	public static IntPtr CreateSolidBrush(int color)
	{
		lock (sync)
			return Add(new BrushObject { Color = ColorTranslator.FromWin32(color) });
	}

	/// <summary>A cosmetic pen of a style, width and COLORREF.</summary>
	public static IntPtr CreatePen(int style, int width, int color)
	{
		lock (sync)
			return Add(new PenObject { Style = style, Width = Math.Max(1, width), Color = ColorTranslator.FromWin32(color) });
	}

	/// <summary>Selects a font, brush or pen into the DC; the one of its kind selected before, or zero for no object.</summary>
	public static IntPtr SelectObject(IntPtr hdc, IntPtr obj)
	{
		lock (sync)
		{
			object o;
			if (!objects.TryGetValue(obj, out o))
				return IntPtr.Zero;
			Dc dc = DcOf(hdc);
			IntPtr old;
			if (o is FontObject)
			{
				old = dc.Font;
				dc.Font = obj;
			}
			else if (o is BrushObject)
			{
				old = dc.Brush;
				dc.Brush = obj;
			}
			else
			{
				old = dc.Pen;
				dc.Pen = obj;
			}
			Prune(hdc, dc);
			return old;
		}
	}

	/// <summary>Deletes a font, brush or pen (the stock ones stay); false for no object.</summary>
	public static bool DeleteObject(IntPtr obj)
	{
		lock (sync)
		{
			object o;
			if (!objects.TryGetValue(obj, out o))
				return false;
			if (IsStock(obj))
				return true;
			objects.Remove(obj);
			var f = o as FontObject;
			if (f != null)
				f.Font.Dispose();
			return true;
		}
	}

	/// <summary>The metrics of the font selected into the DC, at the DC's resolution.</summary>
	public static FontMetrics GetTextMetrics(IntPtr hdc)
	{
		lock (sync)
		{
			Dc dc;
			dcs.TryGetValue(hdc, out dc);
			FontObject f = SelectedFont(hdc);
			using (Graphics g = GraphicsOf(hdc, dc))
			{
				if (f.Metrics == null || f.Metrics.DigitizedAspectX != (int)Math.Round(g.DpiX))
					f.Metrics = Measure(f, g, g.DpiX, g.DpiY);
				return f.Metrics;
			}
		}
	}

	/// <summary>The previous text colour; sets the COLORREF text is drawn in.</summary>
	public static int SetTextColor(IntPtr hdc, int color)
	{
		lock (sync)
		{
			Dc dc = DcOf(hdc);
			int old = dc.TextColor;
			dc.TextColor = color;
			Prune(hdc, dc);
			return old;
		}
	}

	/// <summary>The previous background mode; sets whether text cells are filled first (OPAQUE) or not (TRANSPARENT).</summary>
	public static int SetBkMode(IntPtr hdc, int mode)
	{
		lock (sync)
		{
			Dc dc = DcOf(hdc);
			int old = dc.BkMode;
			if (mode == TRANSPARENT || mode == OPAQUE)
				dc.BkMode = mode;
			else
				old = 0;
			Prune(hdc, dc);
			return old;
		}
	}

	/// <summary>The extent of the text in the selected font; dx (when given) gets the extent of each prefix,
	/// fit the count of characters within maxExtent.</summary>
	public static bool GetTextExtentExPoint(IntPtr hdc, string text, int count, int maxExtent, out int fit, int[] dx, out int cx, out int cy)
	{
		lock (sync)
		{
			Dc dc;
			dcs.TryGetValue(hdc, out dc);
			FontObject f = SelectedFont(hdc);
			fit = 0;
			cx = 0;
			using (Graphics g = GraphicsOf(hdc, dc))
			{
				if (f.Metrics == null)
					f.Metrics = Measure(f, g, g.DpiX, g.DpiY);
				cy = f.Metrics.Height;
				for (int i = 0; i < count && i < text.Length; i++)
				{
					cx += Advance(f, g, text, i);
					if (dx != null && i < dx.Length)
						dx[i] = cx;
					if (cx <= maxExtent)
						fit = i + 1;
				}
			}
			return true;
		}
	}

	/// <summary>The extent of the text in the selected font.</summary>
	public static bool GetTextExtentPoint32(IntPtr hdc, string text, int count, out int cx, out int cy)
	{
		int fit;
		return GetTextExtentExPoint(hdc, text, count, int.MaxValue, out fit, null, out cx, out cy);
	}

	/// <summary>Draws the text with the DC's font and text colour, its cell's top left at x, y (turned by the font's
	/// escapement), each character dx[i] after the one before (the font's advances without dx); ETO_OPAQUE or the
	/// OPAQUE background mode fill the cell with the brush's colour, ETO_CLIPPED clips to clip.</summary>
	public static bool ExtTextOut(IntPtr hdc, int x, int y, uint options, Rectangle? clip, string text, int count, int[] dx)
	{
		lock (sync)
		{
			Dc dc = DcOf(hdc);
			FontObject f = SelectedFont(hdc);
			Color fore = ColorTranslator.FromWin32(dc.TextColor);
			Color back = Color.White;
			bool opaque = dc.BkMode == OPAQUE;
			Prune(hdc, dc);
			if (dc.Screen != null)
				return true;                       // the screen shows nothing here
			using (Graphics g = GraphicsOf(hdc, null))
			{
				if (f.Metrics == null)
					f.Metrics = Measure(f, g, g.DpiX, g.DpiY);
				if (clip.HasValue && (options & ETO_CLIPPED) != 0)
					g.SetClip(clip.Value);
				if (clip.HasValue && (options & ETO_OPAQUE) != 0)
					using (var b = new SolidBrush(back))
						g.FillRectangle(b, clip.Value);
				g.TranslateTransform(x, y);
				if (f.Angle != 0)
					g.RotateTransform(-f.Angle);
				int n = Math.Min(count, text.Length);
				var advances = new int[n];
				int total = 0;
				for (int i = 0; i < n; i++)
					total += advances[i] = dx != null && i < dx.Length ? dx[i] : Advance(f, g, text, i);
				if (opaque)
					using (var b = new SolidBrush(back))
						g.FillRectangle(b, 0, 0, total, f.Metrics.Height);
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				using (var brush = new SolidBrush(fore))
				{
					int pos = 0;
					for (int i = 0; i < n; i++)
					{
						char c = text[i];
						if (char.IsLowSurrogate(c) && i > 0 && char.IsHighSurrogate(text[i - 1]))
						{
							pos += advances[i];
							continue;
						}
						string s = char.IsHighSurrogate(c) && i + 1 < n && char.IsLowSurrogate(text[i + 1]) ? text.Substring(i, 2) : c.ToString();
						if (!char.IsWhiteSpace(c))
						{
							GraphicsState state = g.Save();
							g.TranslateTransform(pos, 0);
							if (f.WidthScale != 1f)
								g.ScaleTransform(f.WidthScale, 1f);
							g.DrawString(s, f.Font, brush, 0, 0, typographic);
							g.Restore(state);
						}
						pos += advances[i];
					}
				}
			}
			return true;
		}
	}

	/// <summary>Fills the rectangle with the brush's colour.</summary>
	public static int FillRect(IntPtr hdc, Rectangle rect, IntPtr brush)
	{
		lock (sync)
		{
			object o;
			var b = objects.TryGetValue(brush, out o) ? o as BrushObject : null;
			Dc dc;
			dcs.TryGetValue(hdc, out dc);
			if (b == null)
				return 0;
			if (dc != null && dc.Screen != null)
				return 1;
			using (Graphics g = GraphicsOf(hdc, null))
			using (var sb = new SolidBrush(b.Color))
				g.FillRectangle(sb, rect);
			return 1;
		}
	}

	/// <summary>A polygon filled with the DC's brush and outlined with its pen (none for a PS_NULL pen).</summary>
	public static bool Polygon(IntPtr hdc, Point[] points)
	{
		lock (sync)
		{
			Dc dc = DcOf(hdc);
			var b = (BrushObject)objects[dc.Brush];
			var p = (PenObject)objects[dc.Pen];
			if (dc.Screen != null)
				return true;
			using (Graphics g = GraphicsOf(hdc, null))
			{
				using (var sb = new SolidBrush(b.Color))
					g.FillPolygon(sb, points);
				if (p.Style != PS_NULL)
					using (var pen = new Pen(p.Color, p.Width))
						g.DrawPolygon(pen, points);
			}
			return true;
		}
	}

	/// <summary>A DC of the whole screen (hwnd zero); zero for a window, which this stand-in has none of.</summary>
	public static IntPtr GetDC(IntPtr hwnd)
	{
		if (hwnd != IntPtr.Zero)
			return IntPtr.Zero;
		return NewScreenDc(System.Windows.Forms.Screen.PrimaryScreen);
	}

	/// <summary>A DC of the display device of the given name (driver "DISPLAY"); zero for another driver.</summary>
	public static IntPtr CreateDC(string driver, string device)
	{
		if (!string.Equals(driver, "DISPLAY", StringComparison.OrdinalIgnoreCase))
			return IntPtr.Zero;
		foreach (var screen in System.Windows.Forms.Screen.AllScreens)
			if (device == null || screen.DeviceName == device)
				return NewScreenDc(screen);
		return IntPtr.Zero;
	}

	static IntPtr NewScreenDc(System.Windows.Forms.Screen screen)
	{
		lock (sync)
		{
			lastHandle += 4;
			IntPtr h = new IntPtr(lastHandle);
			var bmp = new Bitmap(1, 1);
			using (Graphics sg = Graphics.FromHwnd(IntPtr.Zero))
				bmp.SetResolution(sg.DpiX, sg.DpiY);
			dcs.Add(h, new Dc { Screen = bmp, Bounds = screen.Bounds });
			return h;
		}
	}

	/// <summary>A device capability of a screen DC made here: its size in pixels (the process sees the physical
	/// pixels: no scaling), its resolution; 0 for another index or DC.</summary>
	public static int GetDeviceCaps(IntPtr hdc, int index)
	{
		lock (sync)
		{
			Dc dc;
			if (!dcs.TryGetValue(hdc, out dc) || dc.Screen == null)
				return 0;
			switch (index)
			{
				case HORZRES:
				case DESKTOPHORZRES:
					return dc.Bounds.Width;
				case VERTRES:
				case DESKTOPVERTRES:
					return dc.Bounds.Height;
				case LOGPIXELSX:
					return (int)Math.Round(dc.Screen.HorizontalResolution);
				case LOGPIXELSY:
					return (int)Math.Round(dc.Screen.VerticalResolution);
				default:
					return 0;
			}
		}
	}

	/// <summary>Whether the DC is a screen DC made here (GetDC, CreateDC).</summary>
	public static bool IsScreenDC(IntPtr hdc)
	{
		lock (sync)
		{
			Dc dc;
			return dcs.TryGetValue(hdc, out dc) && dc.Screen != null;
		}
	}

	/// <summary>Gives back a screen DC of GetDC; 1 when it was one.</summary>
	public static int ReleaseDC(IntPtr hwnd, IntPtr hdc)
	{
		return DeleteDC(hdc) ? 1 : 0;
	}

	/// <summary>Deletes a screen DC of CreateDC.</summary>
	public static bool DeleteDC(IntPtr hdc)
	{
		lock (sync)
		{
			Dc dc;
			if (!dcs.TryGetValue(hdc, out dc) || dc.Screen == null)
				return false;
			dcs.Remove(hdc);
			dc.Screen.Dispose();
			return true;
		}
	}

	// ---- the clip region and InvertRect: GDI+ has no raster operations, so on libgdiplus (Mono off Windows, where a
	// DC of Graphics.GetHdc is the GpGraphics, whose first fields are its back end and its cairo context) the rectangle
	// is inverted through cairo's DIFFERENCE operator with white (255 - each colour channel, as GDI's DSTINVERT); on
	// Windows the DC is a real one and Windows' own functions do it.

	const int NULLREGION = 1, SIMPLEREGION = 2, COMPLEXREGION = 3;
	const int CAIRO_OPERATOR_DIFFERENCE = 23, CAIRO_ANTIALIAS_NONE = 1, GraphicsBackEndCairo = 0;

	static bool OnLibgdiplus
	{
		get { return Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX; }
	}

	/// <summary>Selects a copy of the region (its coordinates as the DC's pixels) as the DC's clip; zero removes the
	/// clip. The region's kind (NULLREGION, SIMPLEREGION, COMPLEXREGION).</summary>
	public static int SelectClipRgn(IntPtr hdc, IntPtr hrgn)
	{
		if (!OnLibgdiplus)
			return NativeSelectClipRgn(hdc, hrgn);
		Region clip = hrgn == IntPtr.Zero ? null : Region.FromHrgn(hrgn);
		int kind = SIMPLEREGION;
		if (clip != null)
			using (var identity = new Matrix())
			{
				int scans = clip.GetRegionScans(identity).Length;
				kind = scans == 0 ? NULLREGION : scans == 1 ? SIMPLEREGION : COMPLEXREGION;
			}
		lock (sync)
		{
			Dc dc = DcOf(hdc);
			if (dc.Clip != null)
				dc.Clip.Dispose();
			dc.Clip = clip;
			Prune(hdc, dc);
		}
		return kind;
	}

	/// <summary>Inverts the colours of the rectangle (in the DC's pixels) within the DC's clip.</summary>
	public static bool InvertRect(IntPtr hdc, Rectangle rect)
	{
		if (!OnLibgdiplus)
		{
			var rc = new NativeRect { Left = rect.Left, Top = rect.Top, Right = rect.Right, Bottom = rect.Bottom };
			return NativeInvertRect(hdc, ref rc);
		}
		lock (sync)
		{
			Dc dc;
			dcs.TryGetValue(hdc, out dc);
			if (dc != null && dc.Screen != null)
				return true;                       // the screen shows nothing here
			if (hdc == IntPtr.Zero || Marshal.ReadInt32(hdc) != GraphicsBackEndCairo)
				return false;                      // no graphics, or a metafile's (which records no raster operation)
			IntPtr ct = Marshal.ReadIntPtr(hdc, IntPtr.Size);
			if (ct == IntPtr.Zero || cairo_status(ct) != 0)
				return false;
			cairo_save(ct);
			try
			{
				// device pixels, the DC's clip only (GDI ignores the GDI+ graphics' own transform and clip)
				cairo_identity_matrix(ct);
				cairo_reset_clip(ct);
				if (dc != null && dc.Clip != null)
				{
					using (var identity = new Matrix())
						foreach (RectangleF r in dc.Clip.GetRegionScans(identity))
							cairo_rectangle(ct, r.X, r.Y, r.Width, r.Height);
					cairo_clip(ct);
				}
				cairo_set_antialias(ct, CAIRO_ANTIALIAS_NONE);
				cairo_set_operator(ct, CAIRO_OPERATOR_DIFFERENCE);
				cairo_set_source_rgb(ct, 1, 1, 1);
				cairo_rectangle(ct, rect.X, rect.Y, rect.Width, rect.Height);
				cairo_fill(ct);
			}
			finally
			{
				cairo_restore(ct);
			}
			return true;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	struct NativeRect { public int Left, Top, Right, Bottom; }

	[DllImport("gdi32.dll", EntryPoint = "SelectClipRgn")]
	static extern int NativeSelectClipRgn(IntPtr hdc, IntPtr hrgn);

	[DllImport("user32.dll", EntryPoint = "InvertRect")]
	static extern bool NativeInvertRect(IntPtr hdc, ref NativeRect rect);

	const string cairo = "libcairo.so.2";
	[DllImport(cairo)] static extern int cairo_status(IntPtr cr);
	[DllImport(cairo)] static extern void cairo_save(IntPtr cr);
	[DllImport(cairo)] static extern void cairo_restore(IntPtr cr);
	[DllImport(cairo)] static extern void cairo_identity_matrix(IntPtr cr);
	[DllImport(cairo)] static extern void cairo_reset_clip(IntPtr cr);
	[DllImport(cairo)] static extern void cairo_clip(IntPtr cr);
	[DllImport(cairo)] static extern void cairo_set_antialias(IntPtr cr, int antialias);
	[DllImport(cairo)] static extern void cairo_set_operator(IntPtr cr, int op);
	[DllImport(cairo)] static extern void cairo_set_source_rgb(IntPtr cr, double red, double green, double blue);
	[DllImport(cairo)] static extern void cairo_rectangle(IntPtr cr, double x, double y, double width, double height);
	[DllImport(cairo)] static extern void cairo_fill(IntPtr cr);
}
