/*
 * Static helpers that paint system-style chrome: a border drawn onto the control's whole window
 * device context, the ellipsis glyph for modal buttons, and small chevron arrows that point down
 * or up. DrawBorder gets a window DC from the control handle and releases it in its finally block,
 * so a paint handler can call it as often as it needs. Both arrow methods scale their size by the
 * vertical DPI relative to 96. Each draws a solid chevron and then two partly transparent offset
 * copies to soften its edges.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Util;
using C1.Util.Win;

namespace C1.Win.GaldaZo
{
	internal partial class VsrSystem
	{
		internal static class DrawUtil
		{
			#region ** border
			/// <summary>
			/// Does nothing for BorderStyle.None. The rectangle starts at the origin and spans the
			/// full control bounds because GetWindowDC returns a DC for the whole window,
			/// non-client area included.
			/// </summary>
			static public void DrawBorder(Control ctrl, BorderStyle borderStyle, XpTheme xpTheme)
			{
				if (borderStyle != BorderStyle.None)
				{
					IntPtr hwnd = Win32.GetWindowDC(ctrl.Handle);
					Graphics g = null;
					try
					{
						g = Graphics.FromHdc(hwnd);
						Rectangle rect = new Rectangle(0, 0, ctrl.Bounds.Width, ctrl.Bounds.Height);
						if (borderStyle == BorderStyle.FixedSingle)
						{
							ControlPaint.DrawBorder(g, rect, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
						}
						else if (borderStyle == BorderStyle.Fixed3D)
						{
							// For Fixed3D, an outer region and an inner region are built, the
							// inner one deflated by the border size. Mode 3 of CombineRgn
							// (RGN_XOR) then leaves only the band between them.
							Win32.RECT iRect = new Win32.RECT(rect);
							IntPtr rgnOuter = Win32.CreateRectRgnIndirect(ref iRect);
							Win32.RECT innerRect = iRect;
							Size size = C1.Win.GaldaZo.DrawUtil.GetBorderSize(borderStyle);
							innerRect.Deflate(size.Width, size.Height);
							IntPtr rgnInner = Win32.CreateRectRgnIndirect(ref innerRect);
							Win32.CombineRgn(rgnOuter, rgnOuter, rgnInner, 3);
							// Clipping to that band keeps the themed group-box drawing off the
							// control's content.
							Win32.SelectClipRgn(hwnd, rgnOuter);
							// When the theme draws nothing, a classic two-tone edge is drawn
							// instead: dark on the left and top, light on the right and bottom.
							// For a 100x20 control the points are pl=(0,19), pt=(0,0), pr=(99,0)
							// and pb=(99,19).
							if (!xpTheme.DrawGroupBox(hwnd, rect))
							{
								Point pl = new Point(0, ctrl.Height - 1);
								Point pt = new Point(0, 0);
								Point pr = new Point(ctrl.Width - 1, 0);
								Point pb = new Point(ctrl.Width - 1, ctrl.Height - 1);

								g.DrawLines(SystemPens.ControlDark, new Point[] { pl, pt, pr });
								g.DrawLines(SystemPens.ControlLightLight, new Point[] { pr, pb, pl });
							}
							// The regions are GDI objects and are deleted once the clip has been
							// selected.
							Win32.DeleteObject(rgnOuter);
							Win32.DeleteObject(rgnInner);
						}
					}
					finally
					{
						// The Graphics wraps the hdc and is disposed first. ReleaseDC then pairs
						// with GetWindowDC even if drawing threw.
						if (g != null)
						{
							g.Dispose();
						}
						Win32.ReleaseDC(ctrl.Handle, hwnd);
					}
				}
			}
			#endregion

			/// <summary>
			/// Draws "..." centred in the middle third of rc. For a height of 21, rc moves down 7
			/// and becomes 7 high.
			/// </summary>
			static public void DrawModalDots(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors, bool shadow)
			{
				using (SolidBrush sb = new SolidBrush(btnColors.Arrow))
				{
					using (StringFormat sf = new StringFormat())
					{
						sf.LineAlignment = StringAlignment.Center;
						sf.Alignment = StringAlignment.Center;
						sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
						rc.Offset(0, rc.Height / 3);
						rc.Height = rc.Height / 3;
						using (Font f = SystemFonts.MenuFont)
							g.DrawString("...", f, sb, rc, sf);
					}
				}
			}

			/// <summary>
			/// triSide is the chevron's half-width: 3 px at 96 DPI, 4 px at 144 DPI (3 * 1.5). At
			/// 96 DPI a height of 8 gives 8-3-1=4, which is less than 5, so triSide drops to 2. A
			/// height of 10 keeps 3 and puts the top at rc.Top + (10-3-1)/2 = rc.Top + 3.
			/// </summary>
			static public void DrawDownArrow(Graphics g, Rectangle rc, Color color)
			{
				float sfac = g.DpiY / 96f;

				int triSide = (int)(3f * sfac);
				if (rc.Height - triSide - 1 < triSide + 2)
					triSide = (int)(2f * sfac);
				int y = rc.Top + (rc.Height - triSide - 1) / 2;
				int x = rc.Left + rc.Width / 2;
				Point pl = new Point(x - triSide, y);
				Point pm = new Point(x, y + triSide);
				Point pr = new Point(x + triSide, y);
				using (Pen pen = new Pen(color))
				{
					g.DrawLine(pen, pl, pm);
					g.DrawLine(pen, pm, pr);
				}
				// A 120-alpha copy one pixel higher thickens the chevron.
				pl = new Point(x - triSide, y - 1);
				pm = new Point(x, y + triSide - 1);
				pr = new Point(x + triSide, y - 1);
				using (Pen pen = new Pen(Color.FromArgb(120, color)))
				{
					g.DrawLine(pen, pl, pm);
					g.DrawLine(pen, pm, pr);
				}
				// A 20-alpha copy, one pixel wider on each side and one pixel deeper, adds a faint
				// outer halo.
				pl = new Point(x - triSide - 1, y);
				pm = new Point(x, y + triSide + 1);
				pr = new Point(x + triSide + 1, y);
				using (Pen pen = new Pen(Color.FromArgb(20, color)))
				{
					g.DrawLine(pen, pl, pm);
					g.DrawLine(pen, pm, pr);
				}
			}

			/// <summary>
			/// Mirror image of DrawDownArrow: the apex is at y and the arms end at y+triSide. Here
			/// the faint 20-alpha halo is drawn before the 120-alpha copy, which is shifted one
			/// pixel down.
			/// </summary>
			static public void DrawUpArrow(Graphics g, Rectangle rc, Color color)
			{
				float sfac = g.DpiY / 96f;

				int triSide = (int)(3f * sfac);
				if (rc.Height - triSide - 1 < triSide + 2)
					triSide = (int)(2f * sfac);
				int y = rc.Top + (rc.Height - triSide - 1) / 2;
				int x = rc.Left + rc.Width / 2;
				Point pl = new Point(x - triSide, y + triSide);
				Point pm = new Point(x, y);
				Point pr = new Point(x + triSide, y + triSide);
				using (Pen pen = new Pen(color))
				{
					g.DrawLine(pen, pl, pm);
					g.DrawLine(pen, pm, pr);
				}
				pl = new Point(x - triSide - 1, y + triSide);
				pm = new Point(x, y - 1);
				pr = new Point(x + triSide + 1, y + triSide);
				using (Pen pen = new Pen(Color.FromArgb(20, color)))
				{
					g.DrawLine(pen, pl, pm);
					g.DrawLine(pen, pm, pr);
				}
				pl = new Point(x - triSide, y + triSide + 1);
				pm = new Point(x, y + 1);
				pr = new Point(x + triSide, y + triSide + 1);
				using (Pen pen = new Pen(Color.FromArgb(120, color)))
				{
					g.DrawLine(pen, pl, pm);
					g.DrawLine(pen, pm, pr);
				}
			}
		}
	}
}
