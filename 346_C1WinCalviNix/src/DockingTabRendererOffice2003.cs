/*
 * Paints a docking tab control in an Office 2003 style: the tab strip background, selected and
 * unselected tab buttons, the outer border, page captions and the scroll, close, list and pin
 * buttons. The drawing overrides take the owning control and a Graphics and read colors from two
 * places: the owner's style descriptor, and the pens and brushes on the base class that
 * CreateBrushesAndPens prepares. They then paint into rectangles the page or owner already holds.
 * Hover and pressed states of every small button go through the private DrawButtonBorder helper,
 * which fills a gradient and outlines the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <exclude/>
	internal class DockingTabRendererOffice2003 : DockingTabRenderer
	{
		public DockingTabRendererOffice2003() : base()
		{
		}

		/// <exclude/>
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Office2003; }
		}

		public override bool DependsOnThemes()
		{
			return true;
		}

		public override int GetTabSpace(int tabHeight)
		{
			return -1;
		}

		protected override Color DefaultTabAreaBackColor(C1DockingTab Owner)
		{
			// The default strip color is a lightened version of the owner's BackColor.
			return ControlPaint.Light(Owner.BackColor);
		}

		/// <exclude/>
		protected override void DrawSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool hot)
		{
			// Called before BrushBack and PenLight are read below.
			CreateBrushesAndPens(Owner);

			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(Owner);

			Rectangle rect = page.TabRect;

			// Grows the tab by one pixel toward the page body, on the side facing the content. For
			// example, a Top tab at (0,0,60,20) becomes (0,0,60,21), and a Bottom tab at
			// (0,30,60,20) becomes (0,29,60,21).
			switch(Owner.Alignment)
			{
				case TabAlignment.Top:
					rect.Height += 1;
					break;
				case TabAlignment.Left:
					rect.Width += 1;
					break;
				case TabAlignment.Bottom:
					rect.Height += 1;
					rect.Y -= 1;
					break;
				case TabAlignment.Right:
					rect.Width += 1;
					rect.X -= 1;
					break;
			}
			// An explicitly set selected color wins. Otherwise the tab is filled with BrushBack
			// only when there is no background image, so that the image shows through.
			if(page.ShouldSerializeTabBackColorSelected())
			{
				g.FillRectangle(vsd.CreateForeBrush(page.TabBackColorSelected), rect);
			}
			else if(Owner.BackgroundImage == null)
				g.FillRectangle(BrushBack, rect);

			// Light edges normally use PenLight; with a FixedSingle border they are black instead.
			Pen pen = PenLight;
			if(Owner.BorderStyle == BorderStyle.FixedSingle)
				pen = Pens.Black;
			// Rectangle.Right and Bottom are exclusive, hence the -1. A tab at (0,0,60,21) gives
			// the corners (0,0), (0,20), (59,0) and (59,20).
			Point LU = new Point(rect.Left, rect.Top);
			Point LD = new Point(rect.Left, rect.Bottom - 1);
			Point RU = new Point(rect.Right - 1, rect.Top);
			Point RD = new Point(rect.Right - 1, rect.Bottom - 1);
			// Three sides are drawn and the side facing the page content is left open, so the tab
			// joins its page. The far or lower edge is always black, as a shadow.
			switch(Owner.Alignment)
			{
				case TabAlignment.Top:
					g.DrawLine(pen, LD, LU);
					g.DrawLine(pen, LU, RU);
					g.DrawLine(Pens.Black, RU, RD);
					break;
				case TabAlignment.Left:
					g.DrawLine(pen, LD, LU);
					g.DrawLine(pen, LU, RU);
					g.DrawLine(Pens.Black, LD, RD);
					break;
				case TabAlignment.Bottom:
					g.DrawLine(pen, LU, LD);
					g.DrawLine(Pens.Black, LD, RD);
					g.DrawLine(Pens.Black, RU, RD);
					break;
				case TabAlignment.Right:
					g.DrawLine(pen, LU, RU);
					g.DrawLine(Pens.Black, LD, RD);
					g.DrawLine(Pens.Black, RU, RD);
					break;
			}
		}

		/// <exclude/>
		protected override void DrawNonSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
		{
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(Owner);

			// Get the bounding rectangle for the tab button
			Rectangle rect = page.TabRect;

			// The fill happens only when TabBackColor was explicitly set; otherwise the strip
			// background painted earlier stays visible.
			if(page.ShouldSerializeTabBackColor())
			{
				// Drawing the background
				Brush brush = vsd.CreateForeBrush(page.TabBackColor);
				g.FillRectangle(brush, rect);
			}

			// Draw separator line after the tab button
			if((idx != Owner.SelectedIndex - 1) ||
				((Owner.SelectedTab != null) && (page.Row != Owner.SelectedTab.Row)))
			{
				// The separator is skipped only for the tab just before the selected one in the
				// same row. With SelectedIndex 3, tab 2 gets no separator if it shares a row with
				// the selected tab, but it still gets one if it sits on another row. For
				// horizontal strips the separator is a vertical line at the right edge, inset 2
				// pixels at each end; for vertical strips it is a horizontal line at the bottom
				// edge.
				switch(Owner.Alignment)
				{
					case TabAlignment.Top:
					case TabAlignment.Bottom:
						g.DrawLine(PenDark, rect.Right - 1, rect.Top + 2, rect.Right - 1, rect.Bottom - 2);
						break;
					case TabAlignment.Left:
					case TabAlignment.Right:
						g.DrawLine(PenDark, rect.Left + 2, rect.Bottom - 1, rect.Right - 2, rect.Bottom - 1);
						break;
				}
			}
		}

		/// <exclude/>
		public override void DrawBorders(C1DockingTab Owner, Graphics g, Rectangle frame)
		{
			CreateBrushesAndPens(Owner);
			// FixedSingle and Fixed3D draw the same one-pixel Dark border, and None draws nothing.
			switch(Owner.BorderStyle)
			{
				case BorderStyle.None:
					break;
				case BorderStyle.FixedSingle:
					ControlPaint.DrawBorder(g, frame,
						Dark, 1, ButtonBorderStyle.Solid,  // left
						Dark, 1, ButtonBorderStyle.Solid,  // top
						Dark, 1, ButtonBorderStyle.Solid,  // right
						Dark, 1, ButtonBorderStyle.Solid); //bottom
					break;
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder(g, frame,
						Dark, 1, ButtonBorderStyle.Solid,  // left
						Dark, 1, ButtonBorderStyle.Solid,  // top
						Dark, 1, ButtonBorderStyle.Solid,  // right
						Dark, 1, ButtonBorderStyle.Solid); //bottom
					break;
			}
		}

		/// <exclude/>
		public override void DrawTabArea(C1DockingTab Owner, Graphics g, Rectangle frame, Rectangle area)
		{
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(Owner);

			// Draw the background
			if(area.Width > 0 && area.Height > 0 && Owner.BackgroundImage == null && vsd is VsdOffice2003)
			{
				bool vert = (Owner.Alignment == TabAlignment.Top || Owner.Alignment == TabAlignment.Bottom);
				VsdOffice2003 v = vsd as VsdOffice2003;
				Brush brush = v.CreateBrush(v.RaftingContainerGradientBegin, v.RaftingContainerGradientEnd, area,
						vert);
				g.FillRectangle(brush, area);
			}

			// Prepared after the gradient fill and before the border and edge lines, which use
			// these pens.
			CreateBrushesAndPens(Owner);

			if(Owner.TabAreaBorder)
				DrawTabAreaBorder(Owner, g, area);

			// With no border, one dark line is drawn along the frame edge on the tab side. Right
			// and Bottom use -1 to stay inside the frame.
			if ((Owner.BorderStyle == BorderStyle.None))
			{
				switch(Owner.Alignment)
				{
					case TabAlignment.Left:
						g.DrawLine(PenDark, frame.Left, frame.Top, frame.Left, frame.Bottom);
						break;
					case TabAlignment.Right:
						g.DrawLine(PenDark, frame.Right - 1, frame.Top, frame.Right - 1, frame.Bottom);
						break;
					case TabAlignment.Top:
						g.DrawLine(PenDark, frame.Left, frame.Top, frame.Right, frame.Top);
						break;
					case TabAlignment.Bottom:
						g.DrawLine(PenDark, frame.Left, frame.Bottom - 1, frame.Right, frame.Bottom - 1);
						break;
				}
			}
		}

		/// <exclude/>
		protected override void DrawTabCaptionArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool active)
		{
			VsdOffice2003 vsd = GetStyleDescriptorAndCheck(Owner) as VsdOffice2003;
			Brush brush = null;
			Rectangle rc = page.CaptionRect;

			// Active captions use the pressed-button gradient and inactive ones use the tool strip
			// gradient. Both are outlined with MenuItemBorder.
			if (active)
				brush = vsd.CreateForeBrush(vsd.ButtonPressedGradientBegin,vsd.ButtonPressedGradientEnd, rc, false);
			else
				brush = vsd.CreateBrush(vsd.ToolStripGradientBegin,vsd.ToolStripGradientEnd, rc, false);

			g.FillRectangle(brush, rc);
			g.DrawRectangle(vsd.CreatePen(vsd.MenuItemBorder), rc);
		}

		/// <exclude/>
		protected override void DrawTabCaptionText(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool active)
		{
			VsdOffice2003 vsd = GetStyleDescriptorAndCheck(Owner) as VsdOffice2003;
			Rectangle rcText = page.CaptionTextRect;

			// Right-to-left owners use the right-aligned caption format.
			System.Drawing.StringFormat sf = Owner.UseRightToLeft ? DockingTabRenderer.s_captionFormatR : DockingTabRenderer.s_captionFormat;
			g.DrawString(page.CaptionText, page.Font, vsd.CreateForeBrush(Owner.ForeColor), rcText, sf);
		}

		/// <exclude/>
		private void DrawButtonBorder(C1DockingTab Owner, Graphics g, Rectangle rcBorder, bool selected, bool pressed, bool fillRect = true)
		{
			// Empty rectangles are skipped. Pressed takes precedence over selected. When neither
			// is set, no brush is created and nothing at all is drawn, outline included.
			if(rcBorder.Width == 0 || rcBorder.Height == 0)
				return;

			VsdOffice2003 vsd = GetStyleDescriptorAndCheck(Owner) as VsdOffice2003;
			Brush brush = null;

			// Do we need to paint the pressed state?
			if (pressed)
			{
				brush = vsd.CreateForeBrush(vsd.ButtonPressedGradientBegin,vsd.ButtonPressedGradientEnd, rcBorder, false);
			}
			else if (selected) // Do we need to paint selected state?
			{
				brush = vsd.CreateForeBrush(vsd.ButtonSelectedGradientBegin,vsd.ButtonSelectedGradientEnd, rcBorder, false);
			}

			if (brush != null) 
			{
				if(fillRect)
					g.FillRectangle(brush, rcBorder);
				// The outline is shrunk by one because DrawRectangle paints one pixel past width
				// and height. A 16x16 button is outlined as 15x15 so it stays inside the button;
				// with fillRect false only this outline appears.
				g.DrawRectangle(vsd.CreatePen(vsd.ButtonSelectedBorder),
					new Rectangle(rcBorder.X, rcBorder.Y, rcBorder.Width - 1, rcBorder.Height - 1));
			}
		}
 
		/// <exclude/>
		public override void DrawScrollButtons(C1DockingTab Owner, Graphics g, Rectangle prevRect, 
			Rectangle nextRect, bool hotPrev, bool hotNext)
		{
			// Hover highlights are painted first, so the arrows land on top of them.
			if (hotPrev)
				DrawButtonBorder(Owner, g, prevRect, hotPrev, false);
			if (hotNext)
				DrawButtonBorder(Owner, g, nextRect, hotNext, false);

			CreateBrushesAndPens(Owner);
			Rectangle rectFore;
			Rectangle rectBack;
			Point[] lineFore;
			Point[] lineBack;
			// Arrows are 9x5 in vertical layout and 5x9 in horizontal layout, centered in their
			// buttons. For a 16x16 prevRect at (0,0), the vertical arrow box is (3,5,9,5).
			if (!Owner.Horizontal)
			{
				rectFore = new Rectangle(prevRect.Left + (prevRect.Width - 9) / 2, 
					prevRect.Top + (prevRect.Height - 5) / 2, 9, 5);
				rectBack = new Rectangle(nextRect.Left + (nextRect.Width - 9) / 2, 
					nextRect.Top + (nextRect.Height - 5) / 2, 9, 5);

				lineFore = _linesPrevVert(rectFore);
				lineBack = _linesNextVert(rectBack);

				// An arrow whose direction is available is filled; otherwise only its outline is
				// drawn.
				if (Owner.PrevActive())
					g.FillPolygon(BrushDark, _linesPrevVert(rectFore));
				else
					g.DrawPolygon(PenDark, _linesPrevVert(rectFore));

				if (Owner.NextActive())
					g.FillPolygon(BrushDark, _linesNextVert(rectBack));
				else
					g.DrawPolygon(PenDark, _linesNextVert(rectBack));
			}
			else
			{
				rectFore = new Rectangle(prevRect.Left + (prevRect.Width - 5) / 2, 
					prevRect.Top + (prevRect.Height - 9) / 2, 5, 9);
				rectBack = new Rectangle(nextRect.Left + (nextRect.Width - 5) / 2, 
					nextRect.Top + (nextRect.Height - 9) / 2, 5, 9);

				lineFore = _linesPrevHorz(rectFore);
				lineBack = _linesNextHorz(rectBack);

				if (Owner.PrevActive())
					g.FillPolygon(BrushDark, _linesPrevHorz(rectFore));
				else
					g.DrawPolygon(PenDark, _linesPrevHorz(rectFore));

				if (Owner.NextActive())
					g.FillPolygon(BrushDark, _linesNextHorz(rectBack));
				else
					g.DrawPolygon(PenDark, _linesNextHorz(rectBack));
			}

			// Each arrow is then outlined again in PenDark and refilled when active, so an active
			// arrow ends up with both a fill and an outline.
			g.DrawPolygon(PenDark, lineFore);
			if (Owner.PrevActive())
				g.FillPolygon(BrushDark, lineFore);
			g.DrawPolygon(PenDark, lineBack);
			if (Owner.NextActive())
				g.FillPolygon(BrushDark, lineBack);
		}

		/// <exclude/>
		public override void DrawCloseButtonOnTabArea(C1DockingTab Owner, Graphics g, 
			Rectangle closeRect, bool hotClose, bool pageSelected = true)
		{
			CreateBrushesAndPens(Owner);

			// pageSelected is passed as fillRect, so a hot close button on an unselected page gets
			// only the outline.
			if (hotClose)
				DrawButtonBorder(Owner, g, closeRect, hotClose, false, pageSelected);

			// Centers the image, and Math.Max keeps it from starting left of or above the button.
			// For example, with X = 100, a width of 10 and a 16-pixel image, 100 + (-6)/2 = 97,
			// which is clamped to 100.
			int left = Math.Max(closeRect.X + (closeRect.Width - s_imgClose.Width) / 2, closeRect.X);
			int top = Math.Max(closeRect.Y + (closeRect.Height - s_imgClose.Height) / 2, closeRect.Y);

			g.DrawImage(s_imgClose, left, top);
		}

		/// <exclude/>
		public override void DrawCloseButtonOnCaption(C1DockingTab Owner, Graphics g, C1DockingTabPage page, 
			bool closePressed, bool closeOver, bool active)
		{
			// closeOver becomes the selected state and closePressed the pressed state, so the
			// pressed gradient wins when both are set.
			if(closePressed || closeOver)
				DrawButtonBorder(Owner, g, page.CloseRectCaption, closeOver, closePressed);
			DrawCaptionImage(g, s_imgClose, page.CloseRectCaption, false);
		}

		/// <exclude/>
		public override void DrawListButtonOnTabArea(C1DockingTab Owner, Graphics g, 
			Rectangle listRect, bool hotList)
		{
			CreateBrushesAndPens(Owner);

			if (hotList)
				DrawButtonBorder(Owner, g, listRect, hotList, false, true);

			int left = Math.Max(listRect.X + (listRect.Width - s_imgList.Width) / 2, listRect.X);
			int top = Math.Max(listRect.Y + (listRect.Height - s_imgList.Height) / 2, listRect.Y);

			g.DrawImage(s_imgList, left, top);
		}

		/// <exclude/>
		public override void DrawListButtonOnCaption(C1DockingTab Owner, Graphics g, 
			C1DockingTabPage page, bool listPressed, bool listOver, bool active)
		{
			CreateBrushesAndPens(Owner);

			if (listPressed || listOver)
				DrawButtonBorder(Owner, g, page.ListRect, listOver, listPressed, active);
			DrawCaptionImage(g, s_imgList, page.ListRect, false);
		}

		/// <exclude/>
		public override void DrawPinButton(C1DockingTab Owner, Graphics g, C1DockingTabPage page, 
			bool pinPressed, bool pinOver, bool pinOn, bool active)
		{
			CreateBrushesAndPens(Owner);

			if (pinPressed || pinOver)
				DrawButtonBorder(Owner, g, page.PinRect, pinOver, pinPressed);

			// The image shown is chosen by pinOn alone; pressed and hover only affect the border
			// drawn behind it.
			if (pinOn)
				DrawCaptionImage(g, s_imgPinOn, page.PinRect, false);
			else
				DrawCaptionImage(g, s_imgPinOff, page.PinRect, false);
		}
	}
}
