/*
 * Draws form controls for the Acrobat style on a GdiDc: plain filled areas with a single
 * WindowFrame outline, flat push buttons, square check boxes and round radio buttons. Each method
 * overrides a drawing step of ClassicRendererBase. The public Paint methods of FormsRendererBase
 * call these steps, either straight onto the target device context or into a metafile that is then
 * stretched to the target bounds. Unset colors fall back to system colors, and the RenderFlags
 * bits pick fill and text colors, focus rectangles and text offsets.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.FenleVel;
using static C1.FenleVel.GraphicsUtils;
using C1.Util.Win;

internal class AcrobatRenderer : ClassicRendererBase
{
	/// <summary>
	/// The content area lies one pixel inside each edge, with that pixel scaled and rounded; at
	/// scale 2 a 100x40 rectangle becomes (2,2,96,36).
	/// </summary>
	public override Rectangle GetScaledInset(Rectangle bounds, double scale)
	{
		return FormsRendererBase.GetUniformInset(bounds, scale, 1);
	}

	/// <summary>
	/// With a border, one Rectangle call draws the outline and the fill together; without one, only
	/// a fill is drawn. In both cases an empty backColor is replaced by SystemColors.Window, and
	/// foreColor is not used.
	/// </summary>
	protected override void DrawBackground(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, bool border)
	{
		if (border)
		{
			if (Utils.IsColorEmpty(backColor))
			{
				cs.Rectangle(bounds, SystemColors.WindowFrame, SystemColors.Window);
				return;
			}
			cs.Rectangle(bounds, SystemColors.WindowFrame, backColor);
			return;
		}
		if (Utils.IsColorEmpty(backColor))
		{
			cs.FillRect(bounds, SystemColors.Window);
			return;
		}
		cs.FillRect(bounds, backColor);
	}

	protected override void DrawButtonFrame(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
		Win32.RECT lpRect = new Win32.RECT(bounds);
		// The fixed style value is ORed with the bits that GetFrameStyleFlags derives from flags,
		// so the frame changes with the same RenderFlags that the other styles use.
		Win32.DrawFrameControl(cs.Dc, ref lpRect, 3u, 16389 | FormsRendererBase.GetFrameStyleFlags(flags));
	}

	/// <summary>
	/// Paints the same background as DrawBackground and, with a border, shrinks bounds by one
	/// pixel. The label text goes in textBounds, which the caller supplies already positioned, not
	/// in bounds.
	/// </summary>
	protected override void DrawButtonLabel(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, Rectangle textBounds, bool showText, bool border)
	{
		if (border)
		{
			if (Utils.IsColorEmpty(backColor))
			{
				cs.Rectangle(bounds, SystemColors.WindowFrame, SystemColors.Window);
			}
			else
			{
				cs.Rectangle(bounds, SystemColors.WindowFrame, backColor);
			}
			bounds.Inflate(-1, -1);
		}
		else if (Utils.IsColorEmpty(backColor))
		{
			cs.FillRect(bounds, SystemColors.Window);
		}
		else
		{
			cs.FillRect(bounds, backColor);
		}
		if (showText)
		{
			Color color = backColor;
			// The checks run in order: RenderFlags.e takes priority over RenderFlags.b. With both
			// set the text is GrayText, but the later b block still fills textBounds, using
			// backColor rather than Highlight, and draws the focus rectangle.
			if ((flags & RenderFlags.e) != 0)
			{
				foreColor = SystemColors.GrayText;
			}
			else if ((flags & RenderFlags.b) != 0)
			{
				foreColor = SystemColors.HighlightText;
				color = SystemColors.Highlight;
			}
			else if (Utils.IsColorEmpty(foreColor))
			{
				foreColor = SystemColors.WindowText;
			}
			if ((flags & RenderFlags.b) != 0)
			{
				cs.FillRect(textBounds, color);
				cs.DrawFocusRect(textBounds);
			}
			cs.DrawText(text, textBounds, font, foreColor, 2052);
		}
	}

	/// <summary>
	/// RenderFlags.g adds an extra outer frame and a one-pixel inset before the body is drawn. The
	/// text area then sits two more pixels inside the body outline: an 80x24 button with g set has
	/// a 78x22 body and a 74x18 text area.
	/// </summary>
	protected override void DrawPushButton(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, ContentAlignment alignment)
	{
		if ((flags & RenderFlags.g) != 0)
		{
			cs.FrameRect(bounds, SystemColors.WindowFrame);
			bounds.Inflate(-1, -1);
		}
		if (Utils.IsColorEmpty(backColor))
		{
			cs.Rectangle(bounds, SystemColors.WindowFrame, SystemColors.ButtonFace);
		}
		else
		{
			cs.Rectangle(bounds, SystemColors.WindowFrame, backColor);
		}
		bounds.Inflate(-2, -2);
		if ((flags & RenderFlags.b) != 0)
		{
			cs.DrawFocusRect(bounds);
		}
		// RenderFlags.c shifts the text area one pixel right and down after the focus rectangle is
		// drawn, so the focus rectangle stays in place while the text moves.
		if ((flags & RenderFlags.c) != 0)
		{
			bounds.Offset(1, 1);
		}
		if (Utils.IsColorEmpty(foreColor))
		{
			foreColor = FormsRendererBase.ButtonTextColor;
		}
		if ((flags & RenderFlags.e) != 0)
		{
			cs.DrawDisabledText(text, bounds, font, (int)(16u | FormsRendererBase.GetTextAlignFlags(alignment)));
		}
		else
		{
			cs.DrawText(text, bounds, font, foreColor, (int)(16u | FormsRendererBase.GetTextAlignFlags(alignment)));
		}
	}

	/// <summary>
	/// RenderFlags.e routes the text through DrawDisabledText, which ignores foreColor. Otherwise
	/// an empty foreColor becomes ButtonTextColor.
	/// </summary>
	protected override void DrawCheckBoxCaption(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string text, Font font, ContentAlignment alignment)
	{
		if ((flags & RenderFlags.e) != 0)
		{
			cs.DrawDisabledText(text, bounds, font, (int)(16u | FormsRendererBase.GetTextAlignFlags(alignment)));
			return;
		}
		if (Utils.IsColorEmpty(foreColor))
		{
			foreColor = FormsRendererBase.ButtonTextColor;
		}
		cs.DrawText(text, bounds, font, foreColor, (int)(16u | FormsRendererBase.GetTextAlignFlags(alignment)));
	}

	/// <summary>
	/// The frame takes the outer pixel and the fill goes one pixel inside, so a 13x13 box has an
	/// 11x11 interior.
	/// </summary>
	protected override void DrawCheckBoxBody(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
		cs.FrameRect(bounds, SystemColors.WindowFrame);
		bounds.Inflate(-1, -1);
		Color backColor;
		Color forCheckColor;
		// The fill and mark colors are chosen in the order e, then j, then c, then the default, so
		// the first flag that is set wins.
		if ((flags & RenderFlags.e) != 0)
		{
			backColor = SystemColors.ButtonFace;
			forCheckColor = SystemColors.ButtonShadow;
		}
		else if ((flags & RenderFlags.j) != 0)
		{
			backColor = SystemColors.ButtonHighlight;
			forCheckColor = SystemColors.ButtonShadow;
		}
		else if ((flags & RenderFlags.c) != 0)
		{
			backColor = SystemColors.ButtonFace;
			forCheckColor = SystemColors.WindowText;
		}
		else
		{
			backColor = SystemColors.Window;
			forCheckColor = SystemColors.WindowText;
		}
		cs.FillRect(bounds, backColor);
		// A check is drawn for either h or j; with only j it appears in ButtonShadow on
		// ButtonHighlight.
		if ((flags & RenderFlags.h) != 0 || (flags & RenderFlags.j) != 0)
		{
			cs.DrawCheck(bounds, forCheckColor);
		}
	}

	protected override void DrawRadioButtonCaption(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string text, Font font, ContentAlignment alignment)
	{
		if ((flags & RenderFlags.e) != 0)
		{
			cs.DrawDisabledText(text, bounds, font, (int)(16u | FormsRendererBase.GetTextAlignFlags(alignment)));
			return;
		}
		if (Utils.IsColorEmpty(foreColor))
		{
			foreColor = FormsRendererBase.ButtonTextColor;
		}
		cs.DrawText(text, bounds, font, foreColor, (int)(16u | FormsRendererBase.GetTextAlignFlags(alignment)));
	}

	/// <summary>
	/// Both the ring and the dot are ellipses outlined in WindowText. A 13x13 box gives an 11x11
	/// ring after the first inset and a 5x5 dot after the second. The dot depends only on
	/// RenderFlags.h, so it is drawn even when e is set.
	/// </summary>
	protected override void DrawRadioButtonBody(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
	{
		bounds.Inflate(-1, -1);
		Color color;
		if ((flags & RenderFlags.e) != 0)
		{
			color = SystemColors.ButtonFace;
		}
		else if ((flags & RenderFlags.c) != 0)
		{
			color = SystemColors.ButtonFace;
		}
		else
		{
			color = SystemColors.Window;
		}
		cs.Ellipse(bounds, SystemColors.WindowText, color);
		bounds.Inflate(-3, -3);
		if ((flags & RenderFlags.h) != 0)
		{
			cs.Ellipse(bounds, SystemColors.WindowText, SystemColors.WindowText);
		}
	}
}
