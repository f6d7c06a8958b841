/*
 * Paints a docking tab control in an Office 2007 look: tab shapes with rounded corners, tab text,
 * the tab strip background and border, page caption bars, and the small scroll, close, list and
 * pin buttons. Most methods first get the style descriptor from the tab through
 * GetStyleDescriptorAndCheck and cast it to VsdOffice2007, so colors and brushes come from its
 * TabColor set or its button color tables. Many methods branch on IsLegacyLayout. The non-legacy
 * path builds gradients from GetBtnColors, keyed by a TOOLBAR state from GetNewTabState. The
 * legacy path uses theme element brushes, often through DrawHotTrack. Buttons are painted in a
 * fixed order: fill a rectangle inset by one pixel, restore it, draw a glow border, then draw the
 * glyph on top.
 */
using System;
using C1.Win.CalviNix.Docking.Drawing;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.CalviNix;
using System.Drawing.Text;

/// <summary>
/// Overrides the docking tab renderer's painting hooks for the Office 2007 style; the constructor
/// only hands the visual style to the base class, and this class keeps no state of its own.
/// </summary>
internal class Office2007TabRenderer : DockingTabRenderer
{
	public Office2007TabRenderer(VisualStyle visualStyle): base(visualStyle)
	{
	}

	/// <summary>
	/// Pressed wins over everything and gives TS_PRESSED even for a checked button. Hot alone gives
	/// TS_HOT, or TS_HOTCHECKED when checked. Otherwise the result is TS_CHECKED or TS_NORMAL.
	/// Example: hot=true, pressed=false, isChecked=true yields TS_HOTCHECKED.
	/// </summary>
	private static TOOLBAR GetNewTabState(bool hot, bool pressed, bool isChecked)
	{
		TOOLBAR state = (isChecked) ? TOOLBAR.TS_CHECKED : TOOLBAR.TS_NORMAL;
		if (pressed)
		{
			state = TOOLBAR.TS_PRESSED;
		}
		else
		{
			if (hot)
			{
				state = (isChecked) ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;
			}
		}

		return state;
	}

	/// <summary>
	/// The gap between tabs is a fixed 5 pixels whatever the index.
	/// </summary>
	public override int GetTabSpace(int index)
	{
		return 5;
	}

	protected override Color DefaultTabAreaBackColor(C1DockingTab tab)
	{
		return (GetStyleDescriptorAndCheck(tab) as VsdOffice2007).TabColor.TabAreaBackColor;
	}

	/// <summary>
	/// Fills and outlines the selected tab. Its rectangle is first stretched toward the page so the
	/// tab joins the page body without a seam.
	/// </summary>
	protected override void DrawSelectedTabArea(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, bool activeControl)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		Rectangle tabRect = tabPage.TabRectangle;
		// Top and Left grow downward or rightward by 2. Bottom and Right grow by 1 and shift back
		// by 1, so the extra pixel lies above or to the left, on the page side. Example: a Bottom
		// tab at Y=100, Height=20 becomes Y=99, Height=21.
		switch (tab.Alignment)
		{
			case TabAlignment.Top:
				tabRect.Height += 2;
				break;
			case TabAlignment.Left:
				tabRect.Width += 2;
				break;
			case TabAlignment.Bottom:
				tabRect.Height++;
				tabRect.Y--;
				break;
			case TabAlignment.Right:
				tabRect.Width++;
				tabRect.X--;
				break;
		}

		// hor is true when the text runs horizontally: top or bottom tabs with Horizontal or
		// Default direction, or left or right tabs set explicitly to Horizontal. It picks which
		// side measures the tab's thickness for the corner curve, and the gradient direction
		// (!hor).
		bool hor = ((tab.Alignment == TabAlignment.Top || tab.Alignment == TabAlignment.Bottom) && (tab.TextDirection == TabTextDirectionEnum.Horizontal || tab.TextDirection == TabTextDirectionEnum.Default) ||
			(tab.Alignment == TabAlignment.Left || tab.Alignment == TabAlignment.Right) && tab.TextDirection == TabTextDirectionEnum.Horizontal);

		int tabSize = (hor) ? tabRect.Height : tabRect.Width;
		GraphicsPath gp = CreateTabPath(tab, tabRect, tabSize);

		// Brush priority: in legacy layout the theme brush comes first. If that gives null, or the
		// layout is not legacy, the page's own TabBackColorSelected is used when set. Otherwise
		// the TabSelColors gradient is used, but only without a background image. In that case
		// tabBrush stays null, the image shows through and only the outline is drawn.
		Brush tabBrush = null;
		if (descriptor.IsLegacyLayout)
		{
			tabBrush = Office2007ThemeRenderer.CreateBrush3(descriptor.TabColor.TabTheme, tabRect);
		}

		if (tabBrush == null)
		{
			if (tabPage.ShouldSerializeTabBackColorSelected())
			{
				tabBrush = descriptor.CreateBrush(tabPage.TabBackColorSelected);
			}
			else
			{
				if (tab.BackgroundImage == null)
				{
					tabBrush = descriptor.CreateBrush(descriptor.TabColor.TabSelColors, descriptor.TabColor.TabPositions, tabRect, (!hor));
				}
			}
		}

		if (tabBrush != null)
		{
			g.FillPath(tabBrush, gp);
		}

		// The outline uses the brighter TabBorderSelHiColor while the control is active and
		// TabBorderSelColor otherwise.
		if (activeControl)
		{
			g.DrawPath(descriptor.CreatePen(descriptor.TabColor.TabBorderSelHiColor), gp);
		}
		else
		{
			g.DrawPath(descriptor.CreatePen(descriptor.TabColor.TabBorderSelColor), gp);
		}
	}

	/// <summary>
	/// Only the hot (hovered) tab among the non-selected ones gets painted; every other tab returns
	/// at once and leaves the strip background showing.
	/// </summary>
	protected override void DrawNonSelectedTabArea(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, int index, int iHot)
	{
		if (index != iHot)
			return;

		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		Rectangle tabRect = tabPage.TabRectangle;
		bool hor = ((tab.Alignment == TabAlignment.Top || tab.Alignment == TabAlignment.Bottom) && (tab.TextDirection == TabTextDirectionEnum.Horizontal || tab.TextDirection == TabTextDirectionEnum.Default) ||
			(tab.Alignment == TabAlignment.Left || tab.Alignment == TabAlignment.Right) && tab.TextDirection == TabTextDirectionEnum.Horizontal);
		
		int tabSize = (hor) ? tabRect.Height : tabRect.Width;
		// Adding 2 to the thickness slightly enlarges the corner curve. Example: a height of 20
		// becomes 22, and CreateTabPath rounds 22/3 to a curve of 7.
		tabSize += 2;
		GraphicsPath gp = CreateTabPath(tab, tabRect, tabSize);

		// A page's explicit TabBackColor is filled solid; otherwise the TabHiColors gradient runs
		// along the tab's thickness.
		if (tabPage.ShouldSerializeTabBackColor())
		{
			g.FillPath(descriptor.CreateForeBrush(tabPage.TabBackColor), gp);
		}
		else
		{
			g.FillPath(descriptor.CreateBrush(descriptor.TabColor.TabHiColors, descriptor.TabColor.TabPositions, tabRect, (!hor)), gp);
		}

		// A second path inset by one pixel is stroked in the page's TabBackColor before the outer
		// path gets TabBorderHiColor, giving a thin inner line just inside the hot border.
		Rectangle rcPath = tabRect;
		rcPath.Inflate(-1, -1);
		GraphicsPath gpPath = CreateTabPath(tab, rcPath, tabSize);
		g.DrawPath(descriptor.CreatePen(tabPage.TabBackColor), gpPath);
		g.DrawPath(descriptor.CreatePen(descriptor.TabColor.TabBorderHiColor), gp);
	}

	protected override void DrawTabText(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, Rectangle rText, int index, int iHot)
	{
		if (rText.IsEmpty)
			return;

		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		// The tab's StringFormat is taken and its horizontal alignment replaced by
		// TabTextAlignment before PrepareText sees it.
		StringFormat sf = tab.GetTextStringFormat();
		sf.Alignment = tab.TabTextAlignment;
		String str = PrepareText(tabPage.Text, sf);

		// Color and font choice: the selected tab may switch to BoldFont and uses TabForeSelColor
		// unless the page sets its own selected fore color. Other tabs use TabForeColor unless the
		// page sets its own TabForeColor.
		Font fnt = tab.Font;
		Brush textColor = descriptor.CreateForeBrush(descriptor.TabColor.TabForeColor);
		if (index == tab.SelectedIndex)
		{
			if (tab.SelectedTabBold)
			{
				fnt = tab.BoldFont;
			}
			textColor = descriptor.CreateForeBrush(descriptor.TabColor.TabForeSelColor);
			if (!tabPage.TabForeColorSelectedIsDefault)
			{
				textColor = descriptor.CreateForeBrush(tabPage.TabForeColorSelected);
			}
		}
		else
		{
			if (!tabPage.TabForeColorIsDefault)
			{
				textColor = descriptor.CreateForeBrush(tabPage.TabForeColor);
			}
		}

		// VerticalLeft text, or Default text on left-aligned tabs, is turned 180 degrees about the
		// centre of rText. The rectangle is re-expressed around the origin so the rotated text
		// lands back in the same place. Example: rText (10,40,20,60) gives origin (20,70) and rect
		// (-10,-30,20,60).
		if(tab.TextDirection == TabTextDirectionEnum.VerticalLeft || (tab.TextDirection == TabTextDirectionEnum.Default && tab.Alignment == TabAlignment.Left))
		{
			int x = rText.X + rText.Width / 2;
			int y = rText.Y + rText.Height / 2;

			// The container saves the current transform, so EndContainer undoes the translate and
			// rotate before later drawing.
			GraphicsContainer container = g.BeginContainer();
		
			g.TranslateTransform( x, y );
			g.RotateTransform(180F);

			Rectangle rect = new Rectangle(-rText.Width / 2, -rText.Height / 2, rText.Width, rText.Height);

			// Disabled pages draw their text with ControlPaint.DrawStringDisabled against the
			// tab's BackColor instead of the chosen brush.
			if (tabPage.Enabled)
			{
				DrawText(g, str, fnt, textColor, rect, sf);
			}
			else
			{
				ControlPaint.DrawStringDisabled(g, str, fnt, tab.BackColor, rect, sf);
			}

			g.EndContainer (container);
		}
		else 
		{
			if( tabPage.Enabled )
			{
				DrawText( g, str, fnt, textColor, rText, sf );
			}
			else
			{
				System.Windows.Forms.ControlPaint.DrawStringDisabled( g, str, fnt, tab.BackColor, rText, sf );
			}
		}
	}
	
	/// <summary>
	/// FixedSingle and Fixed3D get the same one-pixel solid border in TabBorderSelColor on all four
	/// sides; None draws nothing here.
	/// </summary>
	public override void DrawBorders(C1DockingTab tab, Graphics g, Rectangle r)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		BorderStyle style = tab.BorderStyle;

		if (style == BorderStyle.FixedSingle || style == BorderStyle.Fixed3D)
		{
			ControlPaint.DrawBorder (g, r, 
				descriptor.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid,
				descriptor.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid,
				descriptor.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid,
				descriptor.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid);
		}
	}

	/// <summary>
	/// Fills the strip unless a background image is set, then adds the optional strip border. When
	/// the control itself has no border style, it also draws one TabBorderHiColor line along the
	/// edge of r named by Alignment.
	/// </summary>
	public override void DrawTabArea(C1DockingTab tab, Graphics g, Rectangle r, Rectangle tabAreaRect)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;

		if (tab.BackgroundImage == null)
		{
			g.FillRectangle(descriptor.CreateBrush(descriptor.TabColor.TabAreaBackColor), tabAreaRect);
		}
		if (tab.TabAreaBorder)
		{
			DrawTabAreaBorder(tab, g, tabAreaRect);
		}

		if (tab.BorderStyle != BorderStyle.None)
			return;

		switch (tab.Alignment)
		{
			case TabAlignment.Left:
				g.DrawLine (descriptor.CreatePen(descriptor.TabColor.TabBorderHiColor), r.Left, r.Top, r.Left, r.Bottom);
				break;
			case TabAlignment.Right:
				// Right and Bottom use Right - 1 and Bottom - 1 so the line falls on the last
				// pixel inside r rather than just outside it.
				g.DrawLine (descriptor.CreatePen(descriptor.TabColor.TabBorderHiColor), r.Right - 1, r.Top, r.Right - 1, r.Bottom);
				break;
			case TabAlignment.Top:
				g.DrawLine (descriptor.CreatePen(descriptor.TabColor.TabBorderHiColor), r.Left, r.Top, r.Right, r.Top);
				break;
			case TabAlignment.Bottom:
				g.DrawLine (descriptor.CreatePen(descriptor.TabColor.TabBorderHiColor), r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
				break;
		}
	}

	/// <summary>
	/// Builds an open outline along three sides of r and leaves the side facing the page unclosed.
	/// DrawPath therefore draws no line between tab and page, while FillPath still fills the whole
	/// shape by closing the figure for filling.
	/// </summary>
	protected virtual GraphicsPath CreateTabPath(C1DockingTab tab, Rectangle r, int tabSize)
	{
		Point topLeft = new Point(r.Left, r.Top);
		Point bottomLeft = new Point(r.Left, r.Bottom - 1);
		Point topRight = new Point(r.Right - 1, r.Top);
		Point bottomRight = new Point(r.Right - 1, r.Bottom - 1);
		// The corner square is a third of the tab's thickness, rounded, and never below 6.
		// Example: tabSize 22 gives 7.33, so 7. The straight lines stop 7/2 = 3 pixels from each
		// corner, where the 7x7 arcs begin.
		int curveSize = (int)Math.Round((double)tabSize / 3);
		if (curveSize < 6) curveSize = 6;
		GraphicsPath gp = new GraphicsPath();

		switch (tab.Alignment)
		{
			// For Top the path climbs the left side, arcs over the top-left corner, crosses the
			// top, arcs down at top-right and descends the right side; the other alignments round
			// the two corners away from the page in the same way.
			case TabAlignment.Top:
				gp.AddLine(bottomLeft.X, bottomLeft.Y, topLeft.X, topLeft.Y + curveSize / 2);
				gp.AddArc(new Rectangle(topLeft.X, topLeft.Y, curveSize, curveSize), 180, 90);
				gp.AddLine(topLeft.X + curveSize / 2, topLeft.Y, topRight.X - curveSize / 2, topRight.Y);
				gp.AddArc(new Rectangle(topRight.X - curveSize, topRight.Y, curveSize, curveSize), 270, 90);
				gp.AddLine(topRight.X, topRight.Y + curveSize / 2, bottomRight.X, bottomRight.Y);
				break;
			case TabAlignment.Left:
				gp.AddLine(bottomRight.X, bottomRight.Y, bottomLeft.X + curveSize / 2, bottomLeft.Y);
				gp.AddArc(new Rectangle(bottomLeft.X, bottomLeft.Y - curveSize, curveSize, curveSize), 90, 90);
				gp.AddLine(bottomLeft.X, bottomLeft.Y - curveSize / 2, topLeft.X, topLeft.Y + curveSize / 2);
				gp.AddArc(new Rectangle(topLeft.X, topLeft.Y, curveSize, curveSize), 180, 90);
				gp.AddLine(topLeft.X + curveSize / 2, topLeft.Y, topRight.X, topRight.Y);
				break;
			case TabAlignment.Bottom:
				gp.AddLine(topRight.X, topRight.Y, bottomRight.X, bottomRight.Y - curveSize / 2);
				gp.AddArc(new Rectangle(bottomRight.X - curveSize, bottomRight.Y - curveSize, curveSize, curveSize), 0, 90);
				gp.AddLine(bottomRight.X - curveSize / 2, bottomRight.Y, bottomLeft.X + curveSize / 2, bottomLeft.Y);
				gp.AddArc(new Rectangle(bottomLeft.X, bottomLeft.Y - curveSize, curveSize, curveSize), 90, 90);
				gp.AddLine(bottomLeft.X, bottomLeft.Y - curveSize / 2, topLeft.X, topLeft.Y);
				break;
			case TabAlignment.Right:
				gp.AddLine(topLeft.X, topLeft.Y, topRight.X - curveSize / 2, topRight.Y);
				gp.AddArc(new Rectangle(topRight.X - curveSize, topRight.Y, curveSize, curveSize), 270, 90);
				gp.AddLine(topRight.X, topRight.Y + curveSize / 2, bottomRight.X, bottomRight.Y - curveSize / 2);
				gp.AddArc(new Rectangle(bottomRight.X - curveSize, bottomRight.Y - curveSize, curveSize, curveSize), 0, 90);
				gp.AddLine(bottomRight.X - curveSize / 2, bottomRight.Y, bottomLeft.X, bottomLeft.Y);
				break;
		}
		return gp;
	}

	/// <summary>
	/// Paints the caption bar of a page. Non-legacy layout fills it only while the control is
	/// active, using the TS_CHECKED button gradient. Legacy layout picks a theme element by
	/// activeControl and fills only if that element returns a brush.
	/// </summary>
	protected override void DrawTabCaptionArea(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, bool activeControl)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;

		Rectangle r = tabPage.CaptionRectangle;

		if (r.Width > 0 && r.Height > 0)
		{
			if (!descriptor.IsLegacyLayout)
			{
				if (activeControl)
				{
					VsdOffice2007.BtnColors colors = descriptor.GetBtnColors(TOOLBAR.TS_CHECKED);
					Brush brushTopDown = descriptor.CreateTopDownBrush(colors, r, false);
					// The fill is inset by one pixel and the rectangle restored afterwards, so the
					// glow border drawn below sits on the untouched outer ring.
					r.Inflate(-1, -1);
					g.FillRectangle(brushTopDown, r);
					r.Inflate(1, 1);
				}
			}
			else
			{
				NavBarElementStyle brush = (activeControl) ? descriptor.TabColor.CaptionInactiveTheme : descriptor.TabColor.TabAreaTheme;
				r.Inflate(-1, -1);
				Brush brush4 = brush.CreateBrush(r);
				if (brush4 != null)
				{
					g.FillRectangle(brush4, r);
				}
				r.Inflate(1, 1);
			}
		}

		// The border is drawn even when the caption rectangle has no width or height.
		Color borderColor = GetTabCaptionAreaBorderColor(activeControl, descriptor);
		BorderPainter.DrawGlowBorder(g, r, descriptor.CreatePen(borderColor), borderColor, true);
	}

	private Color GetTabCaptionAreaBorderColor(bool activeControl, VsdOffice2007 descriptor)
	{
		if (!activeControl)
		{
			return descriptor.TabColor.CaptionInactiveBorderColor;
		}

		return descriptor.TabColor.CaptionActiveBorderColor;
	}

	protected override void DrawTabCaptionText(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, bool activeControl)
	{
		Rectangle r = tabPage.CaptionTextRectangle;
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		// Right-to-left layout switches to the right-aligned format; the text uses the page's Font
		// rather than the tab's Font.
		StringFormat sf = tab.IsRightToLeftLayout ? RightAlignedTextFormat : HorizontalTextFormat;
		Color foreColor = activeControl ? descriptor.TabColor.CaptionActiveForeColor : descriptor.TabColor.CaptionInactiveForeColor;
		g.DrawString(tabPage.CaptionText, tabPage.Font, descriptor.CreateForeBrush(foreColor), r, sf);
	}

	/// <summary>
	/// Maps a hot-track target to a TabColor border color; any value outside the five listed falls
	/// back to Black.
	/// </summary>
	private Color GetHotTrackColor(VsdOffice2007 descriptor, HotArrowTarget buttonState)
	{
		switch (buttonState)
		{
			case HotArrowTarget.TabArea:
				return descriptor.TabColor.HotArrowTabAreaBorderColor;
			case HotArrowTarget.Border:
				return descriptor.TabColor.HotArrowBorderColor;
			case HotArrowTarget.Selected:
				return descriptor.TabColor.HotArrowSelectedBorderColor;
			case HotArrowTarget.CaptionNormal:
				return descriptor.TabColor.HotArrowCaptionNormalBorderColor;
			case HotArrowTarget.CaptionActive:
				return descriptor.TabColor.HotArrowCaptionActiveBorderColor;
		}
		return Color.Black;
	}

	/// <summary>
	/// Maps a hot-track target to a theme brush sized to rButton; any other value yields null, and
	/// DrawHotTrack then skips the fill.
	/// </summary>
	private Brush GetHotTrackBackground(VsdOffice2007 descriptor, HotArrowTarget buttonState, Rectangle rButton)
	{
		switch (buttonState)
		{
			case HotArrowTarget.TabArea:
				return descriptor.TabColor.HotArrowTheme.CreateBrush(rButton);
			case HotArrowTarget.Border:
				return descriptor.TabColor.HotArrowSelectedTheme.CreateBrush(rButton);
			case HotArrowTarget.Selected:
				return descriptor.TabColor.CaptionNormalTheme.CreateBrush(rButton);
			case HotArrowTarget.CaptionNormal:
				return descriptor.TabColor.CaptionActiveTheme.CreateBrush(rButton);
			case HotArrowTarget.CaptionActive:
				return descriptor.TabColor.ButtonTheme.CreateBrush(rButton);
		}
		return null;
	}
	/// <summary>
	/// Legacy-layout hot look: fill inset by one pixel, restore, then a glow border. The pen is
	/// created here and disposed by the using block.
	/// </summary>
	private void DrawHotTrack(Graphics g, VsdOffice2007 descriptor, Rectangle rButton, HotArrowTarget buttonState)
	{
		rButton.Inflate(-1, -1);
		Brush brush = GetHotTrackBackground(descriptor, buttonState, rButton);
		if (brush != null)
		{
			g.FillRectangle(brush, rButton);
		}
		rButton.Inflate(1, 1);
		Color borderColor = GetHotTrackColor(descriptor, buttonState);
		using (Pen pen = new Pen(borderColor))
		{
			BorderPainter.DrawGlowBorder(g, rButton, pen, borderColor, false);
		}
	}

	/// <summary>
	/// Paints the two scroll buttons of the tab strip, with a hot background behind at most one of
	/// them, then both arrows.
	/// </summary>
	public override void DrawScrollButtons(C1DockingTab tab, Graphics g, Rectangle r1, Rectangle r2, bool bp1, bool bp2, bool vertical)
	{
		// Prepares BrushDark and PenDark before they are read below. Legacy layout replaces them
		// with a brush and pen in TabAreaArrowColor.
		CreateBrushesAndPens(tab);

		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;

		Brush buttonBrush = BrushDark;
		Pen buttonPen = PenDark;

		if (descriptor.IsLegacyLayout)
		{
			buttonBrush = new SolidBrush(descriptor.TabColor.TabAreaArrowColor);
			buttonPen = new Pen(descriptor.TabColor.TabAreaArrowColor);
		}

		// When both flags are set, bp1 wins and only r1 gets the hot background.
		if (bp1 || bp2)
		{
			Rectangle rHot = (bp1) ? r1 : r2;
			if (!descriptor.IsLegacyLayout)
			{

				// GetNewTabState(true, false, false) always yields TS_HOT, so non-legacy scroll
				// buttons use the plain hot gradient and a border gradient from SelBorderColors.
				TOOLBAR state = GetNewTabState(true, false, false);
				VsdOffice2007.BtnColors colors = descriptor.GetBtnColors(state);
				Brush brush1 = descriptor.CreateTopDownBrush(colors, rHot, false); //fill
				rHot.Inflate(-1, -1);
				g.FillRectangle(brush1, rHot);
				rHot.Inflate(1, 1);
				brush1 = descriptor.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, rHot, false); //frame
				using (Pen pen = new Pen(brush1))
				{
					BorderPainter.DrawGlowBorder(g, rHot, pen, colors.SelBorderColors[0], true);
				}
			}
			else
			{
				DrawHotTrack(g, descriptor, rHot, HotArrowTarget.TabArea);
			}
		}

		// Arrows are drawn last so they sit on top of any hot background.
		DrawScrollPrevArrow(tab, g, r1, buttonPen, buttonBrush, vertical);
		DrawScrollNextArrow(tab, g, r2, buttonPen, buttonBrush, vertical);
	}

	/// <summary>
	/// Draws the up or left arrow. On a vertical strip the glyph box is 9x5, on a horizontal one
	/// 5x9, centred in r. Example: r (0,0,20,20) on a vertical strip gives box (5,7,9,5). The shape
	/// is filled when scrolling back is possible and only outlined when not.
	/// </summary>
	internal static void DrawScrollPrevArrow(C1DockingTab tab, Graphics g, Rectangle r, Pen buttonPen, Brush buttonBrush, bool vertical)
	{
		Rectangle r2;
		Point[] points;
		if (!tab.IsHorizontal)
		{
			r2 = new Rectangle(r.Left + (r.Width - 9) / 2, r.Top + (r.Height - 5) / 2, 9, 5); //5 - height of the triangle (*) 
			points = DockingTabRenderer.GetUpArrowPoints(r2);
			if (tab.CanScrollBack())
			{
				g.FillPolygon(buttonBrush, DockingTabRenderer.GetUpArrowPoints(r2));
			}
			else
			{
				g.DrawPolygon(buttonPen, DockingTabRenderer.GetUpArrowPoints(r2));
			}
		}
		else
		{
			r2 = new Rectangle(r.Left + (r.Width - 5) / 2, r.Top + (r.Height - 9) / 2, 5, 9);
			points = DockingTabRenderer.GetLeftArrowPoints(r2);
			// With the vertical flag on a horizontal strip, the previous arrow follows
			// CanScrollForward instead of CanScrollBack.
			if (vertical)
			{
				if (tab.CanScrollForward())
				{
					g.FillPolygon(buttonBrush, points);
				}
				else
				{
					g.DrawPolygon(buttonPen, points);
				}
			}
			else
			{
				if (tab.CanScrollBack())
				{
					g.FillPolygon(buttonBrush, points);
				}
				else
				{
					g.DrawPolygon(buttonPen, points);
				}
			}
		}
		// The outline is then stroked again and the fill repeated under the same test, so the end
		// result still depends only on whether scrolling that way is possible.
		g.DrawPolygon(buttonPen, points);
		if (vertical && tab.IsHorizontal)
		{
			if (tab.CanScrollForward())
			{
				g.FillPolygon(buttonBrush, points);
			}
		}
		else
		{
			if (tab.CanScrollBack())
			{
				g.FillPolygon(buttonBrush, points);
			}
		}
	}

	/// <summary>
	/// Mirror of DrawScrollPrevArrow for the down or right arrow, with the same 9x5 and 5x9 boxes.
	/// It normally follows CanScrollForward and switches to CanScrollBack when the vertical flag is
	/// set on a horizontal strip.
	/// </summary>
	internal static void DrawScrollNextArrow(C1DockingTab tab, Graphics g, Rectangle r, Pen buttonPen, Brush buttonBrush, bool vertical)
	{
		Rectangle r2;
		Point[] points;
		if (!tab.IsHorizontal)
		{
			r2 = new Rectangle(r.Left + (r.Width - 9) / 2, r.Top + (r.Height - 5) / 2, 9, 5);
			points = DockingTabRenderer.GetDownArrowPoints(r2);
			if (tab.CanScrollForward())
			{
				g.FillPolygon(buttonBrush, DockingTabRenderer.GetDownArrowPoints(r2));
			}
			else
			{
				g.DrawPolygon(buttonPen, DockingTabRenderer.GetDownArrowPoints(r2));
			}
		}
		else
		{
			r2 = new Rectangle(r.Left + (r.Width - 5) / 2, r.Top + (r.Height - 9) / 2, 5, 9);
			points = DockingTabRenderer.GetRightArrowPoints(r2);
			if (vertical)
			{
				if (tab.CanScrollBack())
				{
					g.FillPolygon(buttonBrush, points);
				}
				else
				{
					g.DrawPolygon(buttonPen, points);
				}
			}
			else
			{
				if (tab.CanScrollForward())
				{
					g.FillPolygon(buttonBrush, points);
				}
				else
				{
					g.DrawPolygon(buttonPen, points);
				}
			}
		}
		g.DrawPolygon(buttonPen, points);
		if (vertical && tab.IsHorizontal)
		{
			if (tab.CanScrollBack())
			{
				g.FillPolygon(buttonBrush, points);
			}
		}
		else
		{
			if (tab.CanScrollForward())
			{
				g.FillPolygon(buttonBrush, points);
			}
		}
	}
       
	/// <summary>
	/// Shared by both close-button overrides. A background is drawn only while pressed: non-legacy
	/// layout uses the button gradient, legacy layout uses DrawHotTrack with Selected when hot and
	/// Border otherwise.
	/// </summary>
	private void DrawXButton(C1DockingTab tab, Graphics g, Rectangle xRect, bool pressed, bool hot, HotArrowTarget buttonState)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		Color arrow = GetXColor(descriptor, hot);

		Rectangle rButton = xRect;
		if (pressed)
		{
			if (!descriptor.IsLegacyLayout)
			{
				// pressed is passed as the hot argument with pressed=false, so GetNewTabState
				// returns TS_HOTCHECKED here. The inner fill is painted only when the button is
				// also hot, but the border is always drawn.
				TOOLBAR state = GetNewTabState(pressed, false, true);
				VsdOffice2007.BtnColors colors = descriptor.GetBtnColors(state);
				Brush brush1 = descriptor.CreateTopDownBrush(colors, rButton, false); //fill
				if (hot)
				{
					rButton.Inflate(-1, -1);
					g.FillRectangle(brush1, rButton);
					rButton.Inflate(1, 1);
				}
				brush1 = descriptor.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, rButton, false); //border
				using (Pen pen = new Pen(brush1))
				{
					BorderPainter.DrawGlowBorder(g, rButton, pen, colors.SelBorderColors[0], !descriptor.IsLegacyLayout);
				}
			}
			else
			{
				DrawHotTrack(g, descriptor, rButton, hot ? HotArrowTarget.Selected : HotArrowTarget.Border);
			}
		}

		// The glyph is centred, and Math.Max keeps its origin from moving left of or above xRect
		// when the image is larger. Example: xRect at X=0, width 10, image width 16: (10-16)/2 =
		// -3, clamped to 0.
		int x = (int)Math.Max(xRect.X + (xRect.Width - CloseImage.Width) / 2, xRect.X);
		int y = (int)Math.Max(xRect.Y + (xRect.Height - CloseImage.Height) / 2, xRect.Y);
		g.DrawImage(ImageStore.GetImage(CloseImage, Color.Empty, arrow, ref rButton), x, y);
	}

	/// <summary>
	/// A hot page close button uses the Selected hot-track target, otherwise Border.
	/// </summary>
	public override void DrawCloseButtonOnTabPage(C1DockingTab tab, Graphics g, Rectangle xRect, bool pressed, bool hot = true)
	{
		DrawXButton(tab, g, xRect, pressed, hot, (hot ? HotArrowTarget.Selected : HotArrowTarget.Border));
	}

	public override void DrawCloseButtonOnTabArea(C1DockingTab tab, Graphics g, Rectangle xRect, bool pressed, bool hot = true)
	{
		DrawXButton(tab, g, xRect, pressed, hot, HotArrowTarget.TabArea);
	}
       
	/// <summary>
	/// Paints the close button on a page caption. A background appears when pressed or hot: pressed
	/// gives TS_PRESSED, hot alone gives TS_HOTCHECKED. Legacy layout uses the CaptionActive or
	/// CaptionNormal target chosen by activeControl. The glyph is centred by DrawCenteredImage; a
	/// copy r goes by ref to GetImage so rButton keeps its value.
	/// </summary>
	public override void DrawCloseButtonOnCaption(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, bool pressed, bool hot, bool activeControl)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		Color arrow = GetCaptionArrowColor(descriptor, activeControl);

		Rectangle rButton = tabPage.CloseCaptionRectangle;
		if (pressed || hot)
		{
			if (!descriptor.IsLegacyLayout)
			{
				TOOLBAR state = GetNewTabState(hot, pressed, true);
				VsdOffice2007.BtnColors colors = descriptor.GetBtnColors(state);
				Brush brush1 = descriptor.CreateTopDownBrush(colors, rButton, false); //fill
				rButton.Inflate(-1, -1);
				g.FillRectangle(brush1, rButton);
				rButton.Inflate(1, 1);
				brush1 = descriptor.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, rButton, false); //frame
				using (Pen pen = new Pen(brush1))
				{
					BorderPainter.DrawGlowBorder(g, rButton, pen, colors.SelBorderColors[0], !descriptor.IsLegacyLayout);
				}
			}
			else
			{
				DrawHotTrack(g, descriptor, rButton, activeControl ? HotArrowTarget.CaptionActive : HotArrowTarget.CaptionNormal);
			}
		}

		Rectangle r = rButton;
		DrawCenteredImage(g, ImageStore.GetImage(CloseImage, Color.Empty, arrow, ref r), rButton, false);
	}

	/// <summary>
	/// The list button on the strip uses TabAreaArrowColor for its glyph and shows a TS_HOT
	/// background only while hot; pressing has no separate look.
	/// </summary>
	public override void DrawListButtonOnTabArea(C1DockingTab tab, Graphics g, Rectangle rListButtonOnTabArea, bool hot)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		Color arrow = (descriptor.TabColor.TabAreaArrowColor);

		Rectangle rButton = rListButtonOnTabArea;
		if (hot)
		{
			if (!descriptor.IsLegacyLayout)
			{
				TOOLBAR state = GetNewTabState(hot, false, false);
				VsdOffice2007.BtnColors colors = descriptor.GetBtnColors(state);
				Brush brush1 = descriptor.CreateTopDownBrush(colors, rButton, false); //fill 
				rButton.Inflate(-1, -1);
				g.FillRectangle(brush1, rButton);
				rButton.Inflate(1, 1);
				brush1 = descriptor.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, rButton, false); //frame
				using (Pen pen = new Pen(brush1))
				{
					BorderPainter.DrawGlowBorder(g, rButton, pen, colors.SelBorderColors[0], !descriptor.IsLegacyLayout);
				}
			}
			else
			{
				DrawHotTrack(g, descriptor, rButton, HotArrowTarget.TabArea);
			}
		}

		Rectangle r = rButton;
		// Same clamped centring as the close glyph, so an oversized ListImage starts at the
		// button's top-left corner.
		int x = (int)Math.Max(rListButtonOnTabArea.X + (rListButtonOnTabArea.Width - ListImage.Width) / 2, rListButtonOnTabArea.X);
		int y = (int)Math.Max(rListButtonOnTabArea.Y + (rListButtonOnTabArea.Height - ListImage.Height) / 2, rListButtonOnTabArea.Y);
		g.DrawImage(ImageStore.GetImage(ListImage, Color.Empty, arrow, ref r), x, y);
	}

	/// <summary>
	/// Same steps as the caption close button, applied to ListRectangle with the list glyph.
	/// </summary>
	public override void DrawListButtonOnCaption(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, bool pressed, bool hot, bool activeControl)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		Color arrow = GetCaptionArrowColor(descriptor, activeControl);

		Rectangle rButton = tabPage.ListRectangle;
		if (pressed || hot)
		{
			if (!descriptor.IsLegacyLayout)
			{
				TOOLBAR state = GetNewTabState(hot, pressed, true);
				VsdOffice2007.BtnColors colors = descriptor.GetBtnColors(state);
				Brush brush1 = descriptor.CreateTopDownBrush(colors, rButton, false); //fill
				rButton.Inflate(-1, -1);
				g.FillRectangle(brush1, rButton);
				rButton.Inflate(1, 1);
				brush1 = descriptor.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, rButton, false); //frame
				using (Pen pen = new Pen(brush1))
				{
					BorderPainter.DrawGlowBorder(g, rButton, pen, colors.SelBorderColors[0], !descriptor.IsLegacyLayout);
				}
			}
			else
			{
				DrawHotTrack(g, descriptor, rButton, activeControl ? HotArrowTarget.CaptionActive : HotArrowTarget.CaptionNormal);
			}
		}
           
		Rectangle r = tabPage.ListRectangle;
		DrawCenteredImage(g, ImageStore.GetImage(ListImage, Color.Empty, arrow, ref r), tabPage.ListRectangle, false);
	}

	/// <summary>
	/// Returns Color.Empty unless the descriptor is an Office2007ThemeRenderer. In that case hot
	/// picks ArrowColorSelected and otherwise ArrowColor.
	/// </summary>
	private Color GetXColor(VisualStyleDescriptor descriptor, bool hot)
	{
		Color color = Color.Empty;
           
		if (descriptor is Office2007ThemeRenderer)
		{
			color = ((hot) ? ((Office2007ThemeRenderer) descriptor).TabColor.ArrowColorSelected : ((Office2007ThemeRenderer)descriptor).TabColor.ArrowColor);
		}
		return color;
	}

	private Color GetCaptionArrowColor(VsdOffice2007 descriptor, bool activeControl)
	{
		if (!activeControl)
		{
			return descriptor.TabColor.CaptionInactiveArrowColor;
		}

		return descriptor.TabColor.CaptionActiveArrowColor;
	}

	/// <summary>
	/// Same background logic as the other caption buttons on PinRectangle. The glyph is PinOffImage
	/// while unpinned and PinOnImage while pinned.
	/// </summary>
	public override void DrawPinButton(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, bool pressed, bool hot, bool pinned, bool activeControl)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		Color arrow = GetCaptionArrowColor(descriptor, activeControl);

		Rectangle rButton = tabPage.PinRectangle;
		if (pressed || hot)
		{
			if (!descriptor.IsLegacyLayout)
			{
				TOOLBAR state = GetNewTabState(hot, pressed, true);
				VsdOffice2007.BtnColors colors = descriptor.GetBtnColors(state);
				Brush brush1 = descriptor.CreateTopDownBrush(colors, rButton, false); //fill
				rButton.Inflate(-1, -1);
				g.FillRectangle(brush1, rButton);
				rButton.Inflate(1, 1);
				brush1 = descriptor.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, rButton, false); //frame
				using (Pen pen = new Pen(brush1))
				{
					BorderPainter.DrawGlowBorder(g, rButton, pen, colors.SelBorderColors[0], !descriptor.IsLegacyLayout);
				}
			}
			else
			{
				DrawHotTrack(g, descriptor, rButton, activeControl ? HotArrowTarget.CaptionActive : HotArrowTarget.CaptionNormal);
			}
		}

		Rectangle r = tabPage.PinRectangle;
		if (!pinned)
		{
			DrawCenteredImage(g, ImageStore.GetImage(PinOffImage, Color.Empty, arrow, ref r), tabPage.PinRectangle, false);
		}
		else
		{
			DrawCenteredImage(g, ImageStore.GetImage(PinOnImage, Color.Empty, arrow, ref r), tabPage.PinRectangle, false);
		}
	}

	/// <summary>
	/// Non-legacy layout defers to the base class. Legacy layout skips empty rectangles and draws
	/// the text with a selected or normal button fore color, in a brush disposed after use.
	/// </summary>
	protected override void DrawButtonText(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, Rectangle rText, int index, bool hot)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;
		if (!descriptor.IsLegacyLayout)
		{
			base.DrawButtonText(tab, g, tabPage, rText, index, hot);
		}
		else
		{
			if (!rText.IsEmpty)
			{
				StringFormat sf = (hot) ? VerticalTextFormat : ButtonTextFormat;
				using (Brush brush = new SolidBrush((index == tab.SelectedIndex) ? descriptor.TabColor.ButtonSelectedForeColor : descriptor.TabColor.ButtonNormalForeColor))
				{
					g.DrawString(tabPage.Text, tab.Font, brush, rText, sf);
				}
			}
		}
	}

	/// <summary>
	/// Paints a button-style tab. The TOOLBAR state comes from hover (index == iHot) and from
	/// whether this page is the selected tab. Note that the local selected below means hovered, not
	/// selected.
	/// </summary>
	protected override void DrawButtonArea(C1DockingTab tab, Graphics g, C1DockingTabPage tabPage, int index, int iHot)
	{
		VsdOffice2007 descriptor = GetStyleDescriptorAndCheck(tab) as VsdOffice2007;

		// fill button
		TOOLBAR state = GetNewTabState(index == iHot, false, tabPage == tab.SelectedTab);
		VsdOffice2007.BtnColors colors = descriptor.GetBtnColors(state);

		// Width and height are reduced by 1 so the right and bottom border pixels fall inside the
		// tab rectangle; hor here follows the Dock side, not Alignment.
		Rectangle r = new Rectangle(tabPage.TabRectangle.X, tabPage.TabRectangle.Y, tabPage.TabRectangle.Width - 1, tabPage.TabRectangle.Height - 1);
		bool hor = (tab.Dock == DockStyle.Top || tab.Dock == DockStyle.Bottom);
		bool selected = (index == iHot);
		Brush brush;

		if (r.Width > 0 && r.Height > 0)
		{
			r.Inflate(-1, -1);
			// Non-legacy layout fills with the state's TopDownColors gradient. Legacy layout uses
			// the selected or normal button theme, which may return null and then nothing is
			// filled.
			if (!descriptor.IsLegacyLayout)
			{
				brush = descriptor.CreateBrush(colors.TopDownColors, colors.TopDownPositions, r, !hor);
			}
			else
			{
				Rectangle r1 = r;
				brush = (selected) ? descriptor.TabColor.ButtonSelectedTheme.CreateBrush(r1) : descriptor.TabColor.ButtonNormalTheme.CreateBrush(r1);
			}
			if (brush != null)
			{
				g.FillRectangle(brush, r);
			}
			r.Inflate(1, 1);
		}

		// Non-legacy border: a hovered button gets a SelBorderColors gradient pen and the rest a
		// solid OuterBorder pen.
		if (!descriptor.IsLegacyLayout)
		{
			if (selected)
			{
				brush = descriptor.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, r, !hor);
				using (Pen pen = new Pen(brush))
				{
					BorderPainter.DrawGlowBorder(g, r, pen, colors.SelBorderColors[0], !descriptor.IsLegacyLayout);
				}
			}
			else
			{
				Color color = colors.OuterBorder;
				BorderPainter.DrawGlowBorder(g, r, descriptor.CreatePen(color), color, !descriptor.IsLegacyLayout);
			}
		}
		else
		{
			Color borderColor = (selected) ? ((VsdOffice2007)descriptor).TabColor.ButtonSelectedBorderColor : ((VsdOffice2007)descriptor).TabColor.ButtonNormalBorderColor;
			Color borderColor2 = (selected) ? ((VsdOffice2007)descriptor).TabColor.ButtonSelectedBorderColor2 : ((VsdOffice2007)descriptor).TabColor.ButtonNormalBorderColor2;

			// Legacy border: nothing is drawn when the first color is empty. A solid pen is used
			// when the second color is empty or equal to the first; otherwise a two-stop gradient
			// runs from 0 to 1 across the button.
			if (!borderColor.IsEmpty)
			{
				if (borderColor2.IsEmpty || borderColor2 == borderColor)
				{
					BorderPainter.DrawGlowBorder(g, r, descriptor.CreatePen(borderColor), borderColor, !descriptor.IsLegacyLayout);
				}
				else
				{
					brush = descriptor.CreateBrush(new Color[] { borderColor, borderColor2 }, new float[] { 0.0f, 1.0f }, r, !hor);
					using (Pen pen = new Pen(brush))
					{
						BorderPainter.DrawGlowBorder(g, r, pen, borderColor, !descriptor.IsLegacyLayout);
					}
				}
			}
		}
	}

	/// <summary>
	/// Selects which TabColor border color and theme brush DrawHotTrack uses; each of the five
	/// values maps to its own pair.
	/// </summary>
	private enum HotArrowTarget
	{
		TabArea = 0,
		Border = 1,
		Selected = 2,
		CaptionNormal = 3,
		CaptionActive = 4,
	}
}
