/*
 * Chooses a renderer for a forms style and paints form controls through it at any zoom scale. A
 * static constructor creates one shared instance of each of the four renderers and reads three
 * system colors. Every public Paint method follows the same two paths. At unit scale it calls a
 * Prepare hook and then a drawing step directly on the target. At any other scale it records the
 * drawing step into an enhanced metafile sized to the unscaled control, runs the Prepare hook on
 * the target, and plays the metafile stretched into the target bounds. Subclasses supply the
 * abstract drawing steps; the static helpers compute insets, scaled rectangles and flag mappings.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.FenleVel;
using static C1.FenleVel.GraphicsUtils;
using C1.Util.Win;

internal abstract class FormsRendererBase
{
	/// <summary>
	/// Filled once by the static constructor from GetSysColor, so later changes to system colors
	/// are not seen while the process runs.
	/// </summary>
	protected static Color DarkShadowColor;

	protected static Color LightColor;

	protected static Color ButtonTextColor;

	/// <summary>
	/// One shared instance per style; the renderers shown keep no instance fields, so a single
	/// instance can serve every control.
	/// </summary>
	private static ClassicRendererBase classicRenderer;

	private static XpRendererBase xpRenderer;

	private static AcrobatRenderer acrobatRenderer;

	private static InfoPathRenderer infoPathRenderer;

	/// <summary>
	/// GetPaddedRectangle passes the values 3, 3, 3 and 4 as literals instead of these constants,
	/// so changing a constant does not change that method's result.
	/// </summary>
	public const int LeftPadding = 3;

	public const int TopPadding = 3;

	public const int RightPadding = 3;

	public const int BottomPadding = 4;

	public const int GlyphInset = 3;

    public const int DefaultInset = 3;

    public const int DefaultPadding = 3;

    public const int DefaultMargin = 3;

    /// <summary>
    /// RenderCheckBox and RenderRadioButton pass 13 as a literal check size, so these constants do
    /// not affect them.
    /// </summary>
    public const int CheckBoxWidth = 13;

    public const int CheckBoxHeight = 13;

    /// <summary>
    /// Returns the shared instance for the style. Any value outside the four listed cases falls
    /// back to the Acrobat renderer.
    /// </summary>
    public static FormsRendererBase GetRenderer(FormsStyleEnum formsStyle)
	{
        switch (formsStyle)
		{
		case FormsStyleEnum.Acrobat:
			return acrobatRenderer;
		case FormsStyleEnum.InfoPath:
			return infoPathRenderer;
		case FormsStyleEnum.WinClassic:
			return classicRenderer;
		case FormsStyleEnum.WinXp:
			return xpRenderer;
		default:
			return acrobatRenderer;
		}
	}

	/// <summary>
	/// The renderer instances are created before the colors are read. None of the shown
	/// constructors reads those colors, so this order does not affect the instances.
	/// </summary>
	static FormsRendererBase()
	{
		classicRenderer = new ClassicRendererBase();
		xpRenderer = new XpRendererBase();
		acrobatRenderer = new AcrobatRenderer();
		infoPathRenderer = new InfoPathRenderer();
		DarkShadowColor = ColorTranslator.FromWin32(Win32.GetSysColor(21));
		LightColor = ColorTranslator.FromWin32(Win32.GetSysColor(22));
		ButtonTextColor = ColorTranslator.FromWin32(Win32.GetSysColor(18));
	}

	/// <summary>
	/// Plays the enhanced metafile into bounds, which stretches the recorded picture to fit. The
	/// handle taken from the Metafile is deleted in finally, so it is released even if playback
	/// throws.
	/// </summary>
	private void PlayMetafile(IntPtr hdc, Metafile metafile, Rectangle bounds)
	{
		Win32.RECT lpRect = new Win32.RECT(bounds);
		IntPtr henhmetafile = metafile.GetHenhmetafile();
		try
		{
			Win32.PlayEnhMetaFile(hdc, henhmetafile, ref lpRect);
		}
		finally
		{
			Win32.DeleteEnhMetaFile(henhmetafile);
		}
	}

	public static ClassicRendererBase ClassicRenderer => classicRenderer;

	public static XpRendererBase XpRenderer => xpRenderer;

	public static AcrobatRenderer AcrobatRenderer => acrobatRenderer;

	public static InfoPathRenderer InfoPathRenderer => infoPathRenderer;

	public abstract Rectangle GetScaledInset(Rectangle bounds, double scale);

	protected abstract void DrawBackground(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, bool border);

	protected abstract void DrawButtonFrame(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags);

	protected abstract void DrawButtonLabel(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string str, Font font, Rectangle textBounds, bool showText, bool border);

	protected abstract void DrawPushButton(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string str, Font font, ContentAlignment alignment);

	protected abstract void DrawCheckBoxBody(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags);

	protected abstract void DrawCheckBoxCaption(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string str, Font font, ContentAlignment alignment);

	protected abstract void DrawRadioButtonBody(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags);

	protected abstract void DrawRadioButtonCaption(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string str, Font font, ContentAlignment alignment);

	/// <summary>
	/// Each RenderFlags bit that is set adds its own bit to the result, so combinations simply OR
	/// together; with h and c set the result is 1024 | 512 = 1536.
	/// </summary>
	protected static uint GetFrameStyleFlags(RenderFlags drawingFlags)
	{
		uint num = 0u;
		if ((drawingFlags & RenderFlags.j) != 0)
		{
			num |= 8u;
		}
		if ((drawingFlags & RenderFlags.h) != 0)
		{
			num |= 1024u;
		}
		if ((drawingFlags & RenderFlags.d) != 0)
		{
			num |= 4096u;
		}
		if ((drawingFlags & RenderFlags.e) != 0)
		{
			num |= 256u;
		}
		if ((drawingFlags & RenderFlags.c) != 0)
		{
			num |= 512u;
		}
		return num;
	}

	/// <summary>
	/// Each result is a column value (0, 1 or 2 for left, center and right) plus a row value (0, 4
	/// or 8 for top, middle and bottom). An unknown alignment gives 0, the same as TopLeft. Callers
	/// OR the result with 16.
	/// </summary>
	protected static uint GetTextAlignFlags(ContentAlignment alignment)
	{
        switch (alignment)
        {
            case ContentAlignment.BottomCenter:
                return 9u;
            case ContentAlignment.BottomLeft:
                return 8u;
            case ContentAlignment.BottomRight:
                return 10u;
            case ContentAlignment.MiddleCenter:
                return 5u;
            case ContentAlignment.MiddleLeft:
                return 4u;
            case ContentAlignment.MiddleRight:
                return 6u;
            case ContentAlignment.TopCenter:
                return 1u;
            case ContentAlignment.TopLeft:
                return 0u;
            case ContentAlignment.TopRight:
                return 2u;
            default:
                return 0u;
        }
    }

    /// <summary>
    /// True when rounding the scaled width or height changes it. At scale 1.0 no size changes, so
    /// controls take the direct path; at scale 2 a width of 50 becomes 100 and the metafile path is
    /// used.
    /// </summary>
    protected static bool NeedsScaling(Rectangle bounds, double scale)
	{
		return !(Utils.Round(bounds.Width * scale) == bounds.Width) || !(Utils.Round(bounds.Height * scale) == bounds.Height);
	}

	/// <summary>
	/// Returns only a size anchored at the origin, because the metafile records in its own
	/// coordinates starting at (0,0). Callers pass 1/scale to get the unscaled drawing size.
	/// </summary>
	protected static Rectangle GetScaledSize(Rectangle bounds, double scale)
	{
		return new Rectangle(0, 0, Utils.Round(bounds.Width * scale), Utils.Round(bounds.Height * scale));
	}

	protected static Rectangle ScaleRectangle(Rectangle bounds, double scale)
	{
		return new Rectangle(Utils.Round(bounds.X * scale), Utils.Round(bounds.Y * scale), Utils.Round(bounds.Width * scale), Utils.Round(bounds.Height * scale));
	}

	/// <summary>
	/// Only the insets are scaled; the position and size of bounds are not. The width shrinks by
	/// the rounded sum of left and right, not by each part rounded on its own. Example: bounds
	/// (0,0,100,50), scale 2, insets 3,3,3,4 give (6,6,88,36).
	/// </summary>
	protected static Rectangle GetInsetRectangle(Rectangle bounds, double scale, int left, int top, int right, int bottom)
	{
		return new Rectangle(bounds.X + Utils.Round(left * scale), bounds.Y + Utils.Round(top * scale), bounds.Width - Utils.Round((left + right) * scale), bounds.Height - Utils.Round((top + bottom) * scale));
	}

	protected static Rectangle GetUniformInset(Rectangle bounds, double scale, int inset)
	{
		return FormsRendererBase.GetInsetRectangle(bounds, scale, inset, inset, inset, inset);
	}

	/// <summary>
	/// RenderFlags.e fills with GrayText and otherwise RenderFlags.h fills with ButtonTextColor. If
	/// neither is set, nothing is painted.
	/// </summary>
	protected static void FillStateBackground(GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
		Color backColor;
		if ((flags & RenderFlags.e) != 0)
		{
			backColor = SystemColors.GrayText;
		}
		else
		{
			if ((flags & RenderFlags.h) == 0)
			{
				return;
			}
			backColor = ButtonTextColor;
		}
		cs.FillRect(bounds, backColor);
	}

	/// <summary>
	/// Places the check box inside bounds according to checkAlign, and gives the text the part of
	/// bounds the check does not occupy. For MiddleLeft with bounds (10,20,100,30) and a 13x13
	/// check: the check is at (10,28) and the text bounds are (23,20,87,30). textAlign does not
	/// affect the layout.
	/// </summary>
	protected virtual void GetCheckMarkLayout(Rectangle bounds, ContentAlignment textAlign, ContentAlignment checkAlign, int checkWidth, int checkHeight, out Rectangle checkBounds, out Rectangle textBounds)
	{
		int leftShift = 0;
		int topShift = 0;
		int rightShift = 0;
		int bottomShift = 0;
		checkBounds = new Rectangle(0, 0, checkWidth, checkHeight);
		switch (checkAlign)
		{
		case ContentAlignment.TopLeft:
		case ContentAlignment.MiddleLeft:
		case ContentAlignment.BottomLeft:
			checkBounds.X = bounds.X;
			leftShift = checkBounds.Width;
			break;
		case ContentAlignment.TopCenter:
		case ContentAlignment.MiddleCenter:
		case ContentAlignment.BottomCenter:
			checkBounds.X = bounds.X + (bounds.Width - checkWidth) / 2;
			break;
		case ContentAlignment.TopRight:
		case ContentAlignment.MiddleRight:
		case ContentAlignment.BottomRight:
			checkBounds.X = bounds.Right - checkWidth;
			rightShift = checkWidth;
			break;
		}
		switch (checkAlign)
		{
		case ContentAlignment.TopLeft:
		case ContentAlignment.TopCenter:
		case ContentAlignment.TopRight:
			checkBounds.Y = bounds.Y;
			// The text is shifted vertically only for TopCenter and BottomCenter. For MiddleCenter
			// neither axis is shifted, so the check sits inside the full text area.
			if (checkAlign == ContentAlignment.TopCenter)
			{
				topShift = checkHeight;
			}
			break;
		case ContentAlignment.MiddleLeft:
		case ContentAlignment.MiddleCenter:
		case ContentAlignment.MiddleRight:
			checkBounds.Y = bounds.Y + (bounds.Height - checkHeight) / 2;
			break;
		case ContentAlignment.BottomLeft:
		case ContentAlignment.BottomCenter:
		case ContentAlignment.BottomRight:
			checkBounds.Y = bounds.Bottom - checkHeight;
			if (checkAlign == ContentAlignment.BottomCenter)
			{
				bottomShift = checkHeight;
			}
			break;
		}
		// The horizontal and vertical shifts are combined here. For right alignments only the
		// width is reduced, because the text keeps its left edge.
		textBounds = bounds;
		textBounds.X += leftShift;
		textBounds.Y += topShift;
		textBounds.Width -= leftShift + rightShift;
		textBounds.Height -= topShift + bottomShift;
	}

	/// <summary>
	/// Uses the same scaled inset arithmetic as GetClientRectangle, but with one extra pixel at the
	/// bottom: at scale 1, (0,0,100,30) becomes (3,3,94,23).
	/// </summary>
	public Rectangle GetPaddedRectangle(Rectangle bounds, double scale)
	{
		return FormsRendererBase.GetInsetRectangle(bounds, scale, 3, 3, 3, 4);
	}

	/// <summary>
	/// The Prepare hooks in the base class do nothing. An override always draws on the real target
	/// with the unscaled bounds. On the direct path it runs before the drawing step; on the
	/// metafile path it runs after recording and before playback, so the played picture still
	/// covers whatever it paints.
	/// </summary>
	protected virtual void PrepareBackground(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
	}

	/// <summary>
	/// On the metafile path the background is drawn once at the unscaled size and then stretched.
	/// Example: bounds 200x60 at scale 2 record into a 100x30 rectangle, and the metafile frame is
	/// 101x31 so the right and bottom edges are kept.
	/// </summary>
	public virtual void PaintBackground(IntPtr hwnd, Graphics graphics, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, double scale, bool border)
	{
		if (!FormsRendererBase.NeedsScaling(bounds, scale))
		{
			using GdiDc cs = new GdiDc(graphics, transparency: false);
			this.PrepareBackground(hwnd, cs, bounds, flags);
			this.DrawBackground(hwnd, cs, bounds, flags, backColor, foreColor, border);
			return;
		}
		using GdiDc gdiDc = new GdiDc(graphics, transparency: false);
		Rectangle rectangle = FormsRendererBase.GetScaledSize(bounds, 1.0 / scale);
		IntPtr hdc = gdiDc.Dc;
		using Metafile metafile = new Metafile(hdc, new Rectangle(0, 0, rectangle.Width + 1, rectangle.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
		using (Graphics metafileGraphics = Graphics.FromImage(metafile))
		using (GdiDc metafileDc = new GdiDc(metafileGraphics, transparency: false))
		{
			this.DrawBackground(hwnd, metafileDc, rectangle, flags, backColor, foreColor, border);
		}
		this.PrepareBackground(hwnd, gdiDc, bounds, flags);
		this.PlayMetafile(gdiDc.Dc, metafile, bounds);
	}

	/// <summary>
	/// A uniform three-pixel inset, scaled; at scale 1, (0,0,100,30) becomes (3,3,94,24).
	/// </summary>
	public Rectangle GetClientRectangle(Rectangle bounds, double scale)
	{
		return FormsRendererBase.GetInsetRectangle(bounds, scale, 3, 3, 3, 3);
	}

	protected virtual void PrepareButtonFrame(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
	}

	/// <summary>
	/// The same two-path scheme as PaintBackground, applied to the frame step.
	/// </summary>
	public virtual void PaintButtonFrame(IntPtr hwnd, Graphics graphics, Rectangle bounds, RenderFlags flags, double scale)
	{
		if (!FormsRendererBase.NeedsScaling(bounds, scale))
		{
			using GdiDc gdiDc = new GdiDc(graphics, transparency: false);
			this.PrepareButtonFrame(hwnd, gdiDc, bounds, flags);
			this.DrawButtonFrame(hwnd, gdiDc, bounds, flags);
			return;
		}
		using GdiDc gdiDc2 = new GdiDc(graphics, transparency: false);
		Rectangle rectangle = FormsRendererBase.GetScaledSize(bounds, 1.0 / scale);
		IntPtr hdc = gdiDc2.Dc;
		using Metafile metafile = new Metafile(hdc, new Rectangle(0, 0, rectangle.Width + 1, rectangle.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
		using (Graphics metafileGraphics = Graphics.FromImage(metafile))
		using (GdiDc metafileDc = new GdiDc(metafileGraphics, transparency: false))
		{
			this.DrawButtonFrame(hwnd, metafileDc, rectangle, flags);
		}
		this.PrepareButtonFrame(hwnd, gdiDc2, bounds, flags);
		this.PlayMetafile(gdiDc2.Dc, metafile, bounds);
	}

	protected virtual void PrepareButtonLabel(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
	}

	/// <summary>
	/// textBounds comes in target coordinates, so the metafile path converts it in addition to
	/// bounds. The direct path passes it through unchanged.
	/// </summary>
	public virtual void PaintButtonLabel(IntPtr hwnd, Graphics graphics, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, Rectangle textBounds, bool showText, double scale, bool border)
	{
		if (!FormsRendererBase.NeedsScaling(bounds, scale))
		{
			using GdiDc gdiDc = new GdiDc(graphics, transparency: false);
			this.PrepareButtonLabel(hwnd, gdiDc, bounds, flags);
			this.DrawButtonLabel(hwnd, gdiDc, bounds, flags, backColor, foreColor, text, font, textBounds, showText, border);
			return;
		}
		using GdiDc gdiDc2 = new GdiDc(graphics, transparency: false);
		Rectangle rectangle = FormsRendererBase.GetScaledSize(bounds, 1.0 / scale);
		IntPtr hdc = gdiDc2.Dc;
		using Metafile metafile = new Metafile(hdc, new Rectangle(0, 0, rectangle.Width + 1, rectangle.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
		using (Graphics metafileGraphics = Graphics.FromImage(metafile))
		using (GdiDc metafileDc = new GdiDc(metafileGraphics, transparency: false))
		{
			// The text rectangle is converted with the same reverse scale as bounds so it stays in
			// the metafile's coordinates. It is first made relative to bounds, because the
			// metafile starts at the origin.
			textBounds.Offset(-bounds.X, -bounds.Y);
			this.DrawButtonLabel(hwnd, metafileDc, rectangle, flags, backColor, foreColor, text, font, FormsRendererBase.ScaleRectangle(textBounds, 1.0 / scale), showText, border);
		}
		this.PrepareButtonLabel(hwnd, gdiDc2, bounds, flags);
		this.PlayMetafile(gdiDc2.Dc, metafile, bounds);
	}

	protected virtual void PreparePushButton(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
	}

	public virtual void PaintPushButton(IntPtr hwnd, Graphics graphics, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, ContentAlignment alignment, double scale)
	{
		if (!FormsRendererBase.NeedsScaling(bounds, scale))
		{
			using GdiDc gdiDc = new GdiDc(graphics, transparency: false);
			this.PreparePushButton(hwnd, gdiDc, bounds, flags);
			// Only the direct path fills the bounds with white before the button is drawn. On the
			// metafile path the played picture is drawn over whatever is already on the target.
			gdiDc.FillRect(bounds, Color.White);
			this.DrawPushButton(hwnd, gdiDc, bounds, flags, backColor, foreColor, text, font, alignment);
			return;
		}
		using GdiDc gdiDc2 = new GdiDc(graphics, transparency: false);
		Rectangle rectangle = FormsRendererBase.GetScaledSize(bounds, 1.0 / scale);
		IntPtr hdc = gdiDc2.Dc;
		using Metafile metafile = new Metafile(hdc, new Rectangle(0, 0, rectangle.Width + 1, rectangle.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
		using (Graphics metafileGraphics = Graphics.FromImage(metafile))
		using (GdiDc metafileDc = new GdiDc(metafileGraphics, transparency: false))
		{
			this.DrawPushButton(hwnd, metafileDc, rectangle, flags, backColor, foreColor, text, font, alignment);
		}
		this.PreparePushButton(hwnd, gdiDc2, bounds, flags);
		this.PlayMetafile(gdiDc2.Dc, metafile, bounds);
	}

	protected virtual void PrepareCheckBox(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
	}

	/// <summary>
	/// Layout and background are handled by RenderCheckBox, so the scaled and unscaled paths differ
	/// only in where that method draws.
	/// </summary>
	public virtual void PaintCheckBox(IntPtr hwnd, Graphics graphics, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, Color defaultBackColor, ContentAlignment textAlign, ContentAlignment checkAlign, CheckMarkStyleEnum checkMarkStyle, double scale)
	{
		if (!FormsRendererBase.NeedsScaling(bounds, scale))
		{
			using (GdiDc gdiDc = new GdiDc(graphics, transparency: false))
			{
				this.PrepareCheckBox(hwnd, gdiDc, bounds, flags);
				this.RenderCheckBox(hwnd, gdiDc, bounds, flags, backColor, foreColor, text, font, defaultBackColor, textAlign, checkAlign, checkMarkStyle);
			}
			return;
		}
		using GdiDc gdiDc2 = new GdiDc(graphics, transparency: false);
		Rectangle rectangle = FormsRendererBase.GetScaledSize(bounds, 1.0 / scale);
		IntPtr hdc = gdiDc2.Dc;
		using Metafile metafile = new Metafile(hdc, new Rectangle(0, 0, rectangle.Width + 1, rectangle.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
		using (Graphics metafileGraphics = Graphics.FromImage(metafile))
		using (GdiDc metafileDc = new GdiDc(metafileGraphics, transparency: false))
		{
			this.RenderCheckBox(hwnd, metafileDc, rectangle, flags, backColor, foreColor, text, font, defaultBackColor, textAlign, checkAlign, checkMarkStyle);
		}
		this.PrepareCheckBox(hwnd, gdiDc2, bounds, flags);
		this.PlayMetafile(gdiDc2.Dc, metafile, bounds);
	}

	/// <summary>
	/// Draws an outline in ButtonTextColor, fills the area one pixel inside it, and draws two
	/// diagonals from corner to corner of that inner area. The fill is ButtonFace when e, c or j is
	/// set, and Window otherwise.
	/// </summary>
	protected void DrawCrossMark(GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
		Win32.RECT rect = new Win32.RECT(bounds);
		cs.FrameRect(rect.ToRectangle(), ButtonTextColor);
		rect.Inflate(-1, -1);
		Color backColor;
		if ((flags & RenderFlags.e) != 0)
		{
			backColor = SystemColors.ButtonFace;
		}
		else if ((flags & RenderFlags.c) != 0)
		{
			backColor = SystemColors.ButtonFace;
		}
		else if ((flags & RenderFlags.j) != 0)
		{
			backColor = SystemColors.ButtonFace;
		}
		else
		{
			backColor = SystemColors.Window;
		}
		cs.FillRect(rect.ToRectangle(), backColor);
		Color lineColor;
		if ((flags & RenderFlags.e) != 0)
		{
			lineColor = SystemColors.GrayText;
		}
		else if ((flags & RenderFlags.h) != 0)
		{
			lineColor = ButtonTextColor;
		}
		else
		{
			// The line color is chosen in the order e, then h, then j. When none of these is set,
			// the box stays empty with no cross.
			if ((flags & RenderFlags.j) == 0)
			{
				return;
			}
			lineColor = SystemColors.ButtonShadow;
		}
		cs.Line(rect.left, rect.top, rect.right, rect.bottom, lineColor);
		cs.Line(rect.left, rect.bottom, rect.right, rect.top, lineColor);
	}

	/// <summary>
	/// The background goes in this order: an explicit backColor, then the parent background when
	/// visual styles are on, then defaultBackColor. The hwnd parameter is used only in the
	/// parent-background case.
	/// </summary>
	protected virtual void RenderCheckBox(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, Color defaultBackColor, ContentAlignment textAlign, ContentAlignment checkAlign, CheckMarkStyleEnum checkMarkStyle)
	{
		this.GetCheckMarkLayout(bounds, textAlign, checkAlign, 13, 13, out var checkBounds, out var textBounds);
		if (!Utils.IsColorEmpty(backColor))
		{
			cs.FillRect(bounds, backColor);
		}
		else if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			VisualStyleRenderer.DrawParentBackground(dummy, cs.Dc, bounds);
		}
		else
		{
			cs.FillRect(bounds, defaultBackColor);
		}
		// The Cross style is drawn by this class for every renderer. Any other style calls the
		// subclass's DrawCheckBoxBody.
		if (checkMarkStyle == CheckMarkStyleEnum.Cross)
		{
			this.DrawCrossMark(cs, checkBounds, flags);
		}
		else
		{
			this.DrawCheckBoxBody(dummy, cs, checkBounds, flags);
		}
		// The text area shrinks by one pixel on each side before the focus rectangle, so the
		// rectangle sits inside the area the layout gave the text.
		textBounds.Inflate(-1, -1);
		if ((flags & RenderFlags.b) != 0)
		{
			cs.DrawFocusRect(textBounds);
		}
		this.DrawCheckBoxCaption(dummy, cs, textBounds, flags, foreColor, text, font, textAlign);
	}

	protected virtual void PrepareRadioButton(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
	}

	/// <summary>
	/// The same two-path scheme as PaintCheckBox, with no check mark style.
	/// </summary>
	public virtual void PaintRadioButton(IntPtr hwnd, Graphics graphics, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, Color defaultBackColor, ContentAlignment textAlign, ContentAlignment checkAlign, double scale)
	{
		if (!FormsRendererBase.NeedsScaling(bounds, scale))
		{
			using (GdiDc gdiDc = new GdiDc(graphics, transparency: false))
			{
				this.PrepareRadioButton(hwnd, gdiDc, bounds, flags);
				this.RenderRadioButton(hwnd, gdiDc, bounds, flags, backColor, foreColor, text, font, defaultBackColor, textAlign, checkAlign);
			}
			return;
		}
		using GdiDc gdiDc2 = new GdiDc(graphics, transparency: false);
		Rectangle rectangle = FormsRendererBase.GetScaledSize(bounds, 1.0 / scale);
		IntPtr hdc = gdiDc2.Dc;
		using Metafile metafile = new Metafile(hdc, new Rectangle(0, 0, rectangle.Width + 1, rectangle.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
		using (Graphics metafileGraphics = Graphics.FromImage(metafile))
		using (GdiDc metafileDc = new GdiDc(metafileGraphics, transparency: false))
		{
			this.RenderRadioButton(hwnd, metafileDc, rectangle, flags, backColor, foreColor, text, font, defaultBackColor, textAlign, checkAlign);
		}
		this.PrepareRadioButton(hwnd, gdiDc2, bounds, flags);
		this.PlayMetafile(gdiDc2.Dc, metafile, bounds);
	}

	/// <summary>
	/// Follows the same background order and text inset as RenderCheckBox, but always uses the
	/// subclass's DrawRadioButtonBody.
	/// </summary>
	protected virtual void RenderRadioButton(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, Color defaultBackColor, ContentAlignment textAlign, ContentAlignment checkAlign)
	{
		this.GetCheckMarkLayout(bounds, textAlign, checkAlign, 13, 13, out var checkBounds, out var textBounds);
		if (!Utils.IsColorEmpty(backColor))
		{
			cs.FillRect(bounds, backColor);
		}
		else if (VisualStyleRenderer.IsVisualStylesEnabled)
		{
			VisualStyleRenderer.DrawParentBackground(dummy, cs.Dc, bounds);
		}
		else
		{
			cs.FillRect(bounds, defaultBackColor);
		}
		this.DrawRadioButtonBody(dummy, cs, checkBounds, flags);
		textBounds.Inflate(-1, -1);
		if ((flags & RenderFlags.b) != 0)
		{
			cs.DrawFocusRect(textBounds);
		}
		this.DrawRadioButtonCaption(dummy, cs, textBounds, flags, foreColor, text, font, textAlign);
	}
}
