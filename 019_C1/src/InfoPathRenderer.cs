/*
 * Draws form backgrounds for the InfoPath style. An empty back color becomes Window. When there is
 * a border, a one-pixel frame is drawn in a color chosen from RenderFlags and the fill goes inside
 * it. All other drawing steps come from XpRendererBase.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;
using static C1.FenleVel.GraphicsUtils;
using C1.Util.Win;

internal class InfoPathRenderer : XpRendererBase
{
	public const int LineWidth = 1;

	public override Rectangle GetScaledInset(Rectangle bounds, double scale)
	{
		return FormsRendererBase.GetUniformInset(bounds, scale, 1);
	}

	protected override void DrawBackground(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, bool border)
	{
		if (Utils.IsColorEmpty(backColor))
		{
			backColor = SystemColors.Window;
		}
		// The frame color is chosen in the order e, then b, then d, then ControlLight. Only e also
		// overrides the fill, replacing it with ButtonFace even when an explicit backColor was
		// given.
		if (border)
		{
			Color color;
			if ((flags & RenderFlags.e) != 0)
			{
				color = SystemColors.ControlLight;
				backColor = SystemColors.ButtonFace;
			}
			else if ((flags & RenderFlags.b) != 0)
			{
				color = SystemColors.ActiveCaption;
			}
			else if ((flags & RenderFlags.d) != 0)
			{
				color = ControlPaint.Dark(SystemColors.ActiveCaption);
			}
			else
			{
				color = SystemColors.ControlLight;
			}
			cs.DrawFrameRectangle(bounds, color);
			// The inset equals LineWidth but is written as a literal, so the fill starts just
			// inside the one-pixel frame.
			bounds.Inflate(-1, -1);
		}
		cs.FillRect(bounds, backColor);
	}
}
