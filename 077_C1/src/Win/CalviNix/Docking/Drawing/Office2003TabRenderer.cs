/*
 * Paints the parts of a C1DockingTab in an Office 2003 look: the page captions, the tab area and
 * its borders, the auto-hide caption, and the small caption buttons with their arrows and images.
 * Many overrides call UpdateBrushes before drawing with DarkPen, LightPen, BackBrush or DarkBrush,
 * and gradient fills come from the Office2003Theme that GetRenderer returns for the tab. The
 * button overrides share DrawCaptionButton, which shades the button from its selected and pressed
 * flags, and then draw a centered image or arrow on top.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Docking.Drawing
{
	class Office2003TabRenderer : TabPainter {

		#region Public methods

		public override LookAndFeelEnum TabPainter2 
		{
			get { return LookAndFeelEnum.Office2003; }
		}

		public override bool AllowsFlatTabs()
		{
			return true;
		}

		public override int GetIndentFor(int size)
		{
			// The size argument is ignored; every size gets -1.
			return -1;
		}

		#endregion

		#region Caption

		protected override Color GetTabCount(C1DockingTab tab)
		{
			// Returns a lighter shade of the tab's own back color.
			return ControlPaint.Light(tab.BackColor);
		}

		protected override void DrawTab(C1DockingTab tab, Graphics g, C1DockingTabPage page, 
			bool selected)
		{
			this.UpdateBrushes(tab);

			BrushFactory brushes = this.GetRenderer(tab);

			Rectangle captionRect = page.TabRect;

			// Grows the caption by one pixel: downward for Top, rightward for Left, upward for
			// Bottom, leftward for Right. Bottom and Right also move the origin back one pixel so
			// the far edge stays put.
			switch (tab.Alignment)
			{
				case TabAlignment.Top:
				{
					captionRect.Height++;
					break;
				}
				case TabAlignment.Left:
				{
					captionRect.Width++;
					break;
				}
				case TabAlignment.Bottom:
				{
					captionRect.Height++; captionRect.Y--;
					break;
				}
				case TabAlignment.Right:
				{
					captionRect.Width++; captionRect.X--;
					break;
				}
			}
			
			Rectangle rect = captionRect;

			// A page with an explicit selected color gets that color. Otherwise BackBrush is used,
			// but only when the tab has no background image, so the image stays visible.
			if (page.ShouldSerializeTabBackColorSelected())
			{
				g.FillRectangle(brushes.GetSolidBrush(page.TabBackColorSelected), captionRect);
			}
			else if (tab.BackgroundImage == null)
			{
				g.FillRectangle(this.BackBrush, captionRect);
			}

			// The four corners use Right - 1 and Bottom - 1 so the lines fall inside the
			// rectangle: pt1 is top-left, pt2 bottom-left, pt3 top-right and pt4 bottom-right.
			Point pt1 = new Point(rect.Left, rect.Top);
			Point pt2 = new Point(rect.Left, rect.Bottom - 1);
			Point pt3 = new Point(rect.Right - 1, rect.Top);
			Point pt4 = new Point(rect.Right - 1, rect.Bottom - 1);
			
			Pen borderPen = this.LightPen;

			if (tab.BorderStyle == BorderStyle.FixedSingle)
			{
				borderPen = Pens.Black;
			}

			// Each alignment leaves one side undrawn, the bottom for Top, the right for Left, the
			// top for Bottom and the left for Right. Edges drawn with borderPen are light unless
			// the border style is FixedSingle, while the far edges are always black.
			switch (tab.Alignment)
			{
				case TabAlignment.Top:
				{
					g.DrawLine(borderPen, pt2, pt1);
					g.DrawLine(borderPen, pt1, pt3);

					g.DrawLine(Pens.Black, pt3, pt4);

					break;
				}
				case TabAlignment.Left:
				{
					g.DrawLine(borderPen, pt2, pt1);
					g.DrawLine(borderPen, pt1, pt3);

					g.DrawLine(Pens.Black, pt2, pt4);
				
					break;
				}
				case TabAlignment.Bottom:
				{
					g.DrawLine(borderPen, pt1, pt2);

					g.DrawLine(Pens.Black, pt2, pt4);
					g.DrawLine(Pens.Black, pt3, pt4);
				
					break;
				}
				case TabAlignment.Right:
				{
					g.DrawLine(borderPen, pt1, pt3);

					g.DrawLine(Pens.Black, pt2, pt4);
					g.DrawLine(Pens.Black, pt3, pt4);
				
					break;
				}
			}
		}

		protected override void PaintTabPageAt(C1DockingTab tab, Graphics g, C1DockingTabPage page, int index,
			int captopPos)
		{
			BrushFactory brushes = this.GetRenderer(tab);

			Rectangle captionRect = page.TabRect;

			// The page's own back color is painted only when it has been set; otherwise the area
			// behind the tab shows through.
			if (page.ShouldSerializeTabBackColor())
			{
				Brush brush = brushes.GetSolidBrush(page.TabBackColor);
				g.FillRectangle(brush, captionRect);
			}
			
			// Draws a dark separator inset 2 pixels from each end. The page just before the
			// selected one is skipped when it shares the selected tab's row or no tab is selected.
			// For example, with SelectedIndex 3 on row 0, page 2 on row 0 gets no separator, but
			// page 2 on row 1 does.
			if (index != tab.SelectedIndex - 1 || (tab.SelectedTab != null && page.Row != tab.SelectedTab.Row))
			{
				switch (tab.Alignment)
				{
					case TabAlignment.Top:
					case TabAlignment.Bottom:
					{
						g.DrawLine(this.DarkPen, captionRect.Right - 1, captionRect.Top + 2, captionRect.Right - 1, captionRect.Bottom - 2);
						
						break;
					}
					case TabAlignment.Left:
					case TabAlignment.Right:
					{
						g.DrawLine(this.DarkPen, captionRect.Left + 2, captionRect.Bottom - 1, captionRect.Right - 2, captionRect.Bottom - 1);
						
						break;
					}
				}
			}
		}

		#endregion

		#region Tab area

		public override void PaintTabArea(C1DockingTab tab, Graphics g, Rectangle rect)
		{
			UpdateBrushes(tab);

			// Only FixedSingle and Fixed3D get a border, a one-pixel DarkColor line on all four
			// sides; None draws nothing here.
			switch (tab.BorderStyle)
			{
				case BorderStyle.FixedSingle: 
				case BorderStyle.Fixed3D: 
				{
					ControlPaint.DrawBorder(g, rect, 
						this.DarkColor, 1, ButtonBorderStyle.Solid,
						this.DarkColor, 1, ButtonBorderStyle.Solid,
						this.DarkColor, 1, ButtonBorderStyle.Solid,
						this.DarkColor, 1, ButtonBorderStyle.Solid);
				
					break;
				}
			}
		}

		public override void PaintTabBorders(C1DockingTab tab, Graphics g, Rectangle tabRect, 
			Rectangle redrawRect)
		{
			Office2003Theme dck = this.GetRenderer(tab) as Office2003Theme;

			// The gradient fill is skipped for an empty redraw area, when a background image is
			// set, or when the renderer is not an Office2003Theme. vertical is true for Top and
			// Bottom alignment.
			if (redrawRect.Width > 0 && redrawRect.Height > 0 && tab.BackgroundImage == null && dck != null)
			{
				bool vertical = (tab.Alignment == TabAlignment.Top ||
					tab.Alignment == TabAlignment.Bottom);

				Brush brush = dck.GetTabBrush(dck.FaceSurface,
					dck.HoverSurface, redrawRect, vertical);

				g.FillRectangle(brush, redrawRect);
			}

			UpdateBrushes(tab);

			if (tab.TabAreaBorder)
			{
				this.DrawTabAreaBorder(tab, g, redrawRect);
			}

			// Without a control border, a single dark line marks the strip's outer edge on the
			// alignment side. Right and Bottom use -1 to keep the line inside tabRect.
			if (tab.BorderStyle == BorderStyle.None)
			{
				switch (tab.Alignment)
				{
					case TabAlignment.Left:
					{
						g.DrawLine(this.DarkPen, tabRect.Left, tabRect.Top, tabRect.Left, tabRect.Bottom);

						break;
					}
					case TabAlignment.Right:
					{
						g.DrawLine(this.DarkPen, tabRect.Right - 1, tabRect.Top, tabRect.Right - 1, tabRect.Bottom);
						break;
					}
					case TabAlignment.Top:
					{
						g.DrawLine(this.DarkPen, tabRect.Left, tabRect.Top, tabRect.Right, tabRect.Top);

						break;
					}
					case TabAlignment.Bottom:
					{
						g.DrawLine(this.DarkPen, tabRect.Left, tabRect.Bottom - 1, tabRect.Right, tabRect.Bottom - 1);
						break;
					}
				}
			}
		}

		#endregion

		#region AutoHide tab

		protected override void DrawCaptionBackground(C1DockingTab tab, Graphics g, C1DockingTabPage page, 
			bool selected)
		{
			Office2003Theme dck = GetRenderer(tab) as Office2003Theme;
			Brush brush = null;
			
			Rectangle rect = page.CaptionRect;

			// Selected captions use the accent gradient and unselected ones the scroll-surface
			// gradient. Either way the caption gets an IconShadow outline.
			if (selected)
			{
				brush = dck.GetSelectedBrush(dck.AccentEdge,
					dck.AccentGlow, rect, false);
			}
			else
			{
				brush = dck.GetTabBrush(dck.ScrollSurface,
					dck.ScrollBorder, rect, false);
			}

			g.FillRectangle(brush, rect);
			g.DrawRectangle(dck.GetPen(dck.IconShadow), rect);
		}

		protected override void DrawCaptionText(C1DockingTab tab, Graphics g, C1DockingTabPage page, 
			bool selected)
		{
			Office2003Theme dck = GetRenderer(tab) as Office2003Theme;
			Rectangle textRect = page.CaptionTextRect;

			// pick the string format matching the reading direction
			StringFormat format = (tab.UseRightToLeft ? EllipsisFarStringFormat : EllipsisStringFormat);

			g.DrawString(page.CaptionText, 
				page.Font,
				dck.GetSolidBrush(tab.ForeColor),  // text fore color
				textRect, 
				format);
		}

		private void DrawCaptionButton(C1DockingTab tab, Graphics g, Rectangle rect, 
			bool pressed, bool selected, bool pressedAllowed = true)
		{
			// A zero-width or zero-height button is not drawn.
			if (rect.Width == 0 || rect.Height == 0)
			{
				return;
			}

			Office2003Theme dck = GetRenderer(tab) as Office2003Theme;

			Brush brush = null;

			// selected takes precedence over pressed. With neither flag set the brush stays null
			// and nothing is drawn, not even the outline.
			if (selected)
			{
				brush = dck.GetSelectedBrush(dck.AccentEdge,
					dck.AccentGlow, rect, false);
			}
			else if (pressed)
			{
				brush = dck.GetSelectedBrush(dck.SideFace,
					dck.TabEdge, rect, false);
			}

			if (brush != null)
			{
				// pressedAllowed false keeps only the outline and skips the fill.
				if (pressedAllowed)
				{
					g.FillRectangle(brush, rect);
				}

				// Width and height are reduced by 1 because DrawRectangle covers one pixel past
				// the right and bottom edges.
				g.DrawRectangle(dck.GetPen(dck.TextShade), 
					new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1));
			}
		}

		/// <summary>
		/// Draw the indicator arrows.
		/// </summary>
		/// <param name="tab">The instance of <see cref="C1DockingTab"/> to render.</param>
		/// <param name="g"><see cref="Graphics"/> used for rendering.</param>
		/// <param name="rect">Coordinates of the first arrow button.</param>
		/// <param name="rectInactive">Coordinates of the second arrow button.</param>
		/// <param name="pressed">Indicate whether the first button is highlighted.</param>
		/// <param name="selected">Indicate whether the second button is highlighted.</param>
		public override void PaintTabContent(C1DockingTab tab, Graphics g, Rectangle rect, Rectangle rectInactive, 
			bool pressed, bool selected)
		{
			// Both buttons are passed with their flag as the pressed argument, so they get the
			// SideFace/TabEdge gradient, not the accent one.
			if (pressed)
			{
				DrawCaptionButton(tab, g, rect, pressed, false, true);
			}

			if (selected)
			{
				DrawCaptionButton(tab, g, rectInactive, selected, false, true);
			}

			UpdateBrushes(tab);

			Rectangle rectActiveArrow;
			Rectangle rectInactiveArrow;
			Point[] polyActive;
			Point[] polyInactive;

			if (!tab.Horizontal)
			{
				// Centers a 9x5 box in each button for the vertical arrows. For a 16x16 button at
				// (0,0), the box starts at (3,5) after integer division.
				rectActiveArrow = new Rectangle(rect.Left + (rect.Width - 9) / 2, 
					rect.Top + (rect.Height - 5) / 2, 9, 5);

				rectInactiveArrow = new Rectangle(rectInactive.Left + (rectInactive.Width - 9) / 2, 
					rectInactive.Top + (rectInactive.Height - 5) / 2, 9, 5);
			
				polyActive = GetDownTriangle(rectActiveArrow);
				polyInactive = GetUpTriangle(rectInactiveArrow);

				if (tab.IsVisible())
				{
					g.FillPolygon(this.DarkBrush, GetDownTriangle(rectActiveArrow));
				}
				else
				{
					g.DrawPolygon(this.DarkPen, GetDownTriangle(rectActiveArrow));
				}
				
				if (tab.IsActive())
				{
					g.FillPolygon(this.DarkBrush, GetUpTriangle(rectInactiveArrow));
				}
				else
				{
					g.DrawPolygon(this.DarkPen, GetUpTriangle(rectInactiveArrow));
				}
			}
			else
			{
				// Horizontal tabs use a 5x9 box for left and right arrows, centered the same way.
				rectActiveArrow = new Rectangle(rect.Left + (rect.Width - 5) / 2, 
					rect.Top + (rect.Height - 9) / 2, 5, 9);

				rectInactiveArrow = new Rectangle(rectInactive.Left + (rectInactive.Width - 5) / 2, 
					rectInactive.Top + (rectInactive.Height - 9) / 2, 5, 9);

				polyActive = GetRightTriangle(rectActiveArrow);
				polyInactive = GetLeftTriangle(rectInactiveArrow);

				if (tab.IsVisible())
				{
					g.FillPolygon(this.DarkBrush, GetRightTriangle(rectActiveArrow));
				}
				else
				{
					g.DrawPolygon(this.DarkPen, GetRightTriangle(rectActiveArrow));
				}
				
				if (tab.IsActive())
				{
					g.FillPolygon(this.DarkBrush, GetLeftTriangle(rectInactiveArrow));
				}
				else
				{
					g.DrawPolygon(this.DarkPen, GetLeftTriangle(rectInactiveArrow));	
				}
			}

			// Both arrows always get a DarkPen outline, and each is filled under the same
			// condition as above. A filled arrow therefore also keeps a visible edge.
			g.DrawPolygon(this.DarkPen, polyActive);

			if (tab.IsVisible())
			{
				g.FillPolygon(this.DarkBrush, polyActive);
			}

			g.DrawPolygon(this.DarkPen, polyInactive);

			if (tab.IsActive())
			{
				g.FillPolygon(this.DarkBrush, polyInactive);
			}
		}

		public override void PaintTabStrip(C1DockingTab tab, Graphics g, Rectangle rect, 
			bool selected, bool pressedAllowed = true)
		{
			UpdateBrushes(tab);

			if (selected)
			{
				// The tab's selected flag goes in as the pressed argument, so the button gets the
				// SideFace/TabEdge gradient, filled only if pressedAllowed.
				DrawCaptionButton(tab, g, rect, selected, false, pressedAllowed);
			}

			// Centers the image in the button, with Math.Max stopping it from starting left of or
			// above the button. A 16-pixel image in a 12-pixel button at X=10 gives 10 + (12 - 16)
			// / 2 = 8, which is raised back to 10.
			int x = Math.Max(rect.X + (rect.Width - CloseImage.Width) / 2, rect.X);
			int y = Math.Max(rect.Y + (rect.Height - CloseImage.Height) / 2, rect.Y);

			g.DrawImage(CloseImage, x, y);
		}


		public override void DrawTabWithFocus(C1DockingTab tab, Graphics g, C1DockingTabPage page, 
			bool pressed, bool selected, bool pressedAllowed)
		{
			if (pressed || selected)
			{
				// The flags go in swapped. The caller's pressed flag selects the accent gradient,
				// and selected alone selects the SideFace/TabEdge gradient.
				DrawCaptionButton(tab, g, page.CloseRectCaption, selected, pressed, true);
			}			
			
			DrawImageWithHighlight(g, CloseImage, page.CloseRectCaption, false);
		}

		public override void PaintTabFrame(C1DockingTab tab, Graphics g, Rectangle rect, bool selected)
		{
			UpdateBrushes(tab);

			if (selected)
			{
				DrawCaptionButton(tab, g, rect, selected, false, true);
			}

			// Same clamped centering as PaintTabStrip, applied to the list image.
			int x = Math.Max(rect.X + (rect.Width - ListImage.Width) / 2, rect.X);
			int y = Math.Max(rect.Y + (rect.Height - ListImage.Height) / 2, rect.Y);

			g.DrawImage(ListImage, x, y);
		}


		public override void DrawTabBackground(C1DockingTab tab, Graphics g, C1DockingTabPage page, 
			bool pressed, bool selected, bool pressedAllowed)
		{
			UpdateBrushes(tab);

			if (pressed || selected)
			{
				// The flags are swapped here as well, and pressedAllowed decides whether the
				// button is filled or only outlined.
				DrawCaptionButton(tab, g, page.ListRect, selected, pressed, pressedAllowed);
			}
			
			DrawImageWithHighlight(g, ListImage, page.ListRect, false);
		}

		public override void DrawTabWithState(C1DockingTab tab, Graphics g, C1DockingTabPage page, 
			bool pressed, bool selected, bool autohide, bool pressedAllowed)
		{
			UpdateBrushes(tab);

			if (pressed || selected)
			{
				DrawCaptionButton(tab, g, page.PinRect, selected, pressed, true);
			}
			
			// autohide shows the pin-on image, otherwise the pin-off image, over the pin button.
			if (autohide)
			{
				DrawImageWithHighlight(g, PinOnImage, page.PinRect, false);
			}
			else
			{
				DrawImageWithHighlight(g, PinOffImage, page.PinRect, false);
			}
		}
		#endregion
	}
}
