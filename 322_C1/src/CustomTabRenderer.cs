/*
 * Draws docking tabs as slanted shapes with one rounded corner. The selected and unselected tab
 * painters both build the outline through CreateTabPath, fill it, then stroke it with the dark
 * pen. Each of the four drawing overrides calls the base CreateBrushesAndPens first, before using
 * BrushBack, BrushTabArea, PenDark or Dark. When the control has no border, DrawTabArea draws one
 * dark line along the page edge that faces the tabs instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Docking.Drawing;
using System.Drawing.Drawing2D;

class CustomTabRenderer : DockingTabRenderer {
	public CustomTabRenderer(VisualStyle visualStyle) : base(visualStyle)
	{
	}
	/// <summary>
	/// Returns minus half the height, capped at 15: height 20 gives -10, and height 40 gives -15.
	/// </summary>
	public override int GetTabSpace(int height)
	{
		return -Math.Min(15, height / 2);
	}
	/// <summary>
	/// Half the height on the first axis and zero on the second, so height 24 gives (12, 0).
	/// </summary>
	public override Point GetTabMargin(int height)
	{
		return new Point(height / 2, 0);
	}
	/// <summary>
	/// If TabAreaBackColor is still the default control color and there is a parent, the tab area
	/// takes the parent's BackColor. Otherwise it uses a lightened copy of the tab control's own
	/// BackColor.
	/// </summary>
	protected override Color DefaultTabAreaBackColor(C1DockingTab dockingTab)
	{
		bool flag = dockingTab.TabAreaBackColor == Control.DefaultBackColor && dockingTab.Parent != null;
		Color result;
		if (flag)
		{
			result = dockingTab.Parent.BackColor;
		}
		else
		{
			result = ControlPaint.Light(dockingTab.BackColor);
		}
		return result;
	}
	protected override void DrawSelectedTabArea(C1DockingTab dockingTab, Graphics graphics, C1DockingTabPage page, bool focused)
	{
		VisualStyleDescriptor visualStyleDescriptor = base.GetStyleDescriptorAndCheck(dockingTab);
		base.CreateBrushesAndPens(dockingTab);
		Rectangle tabBounds = page.TabRectangle;
		// Grows the selected tab toward the page: by 2 pixels for Top and Left, and by 1 pixel,
		// shifted back by 1, for Bottom and Right.
		switch (dockingTab.Alignment)
		{
			case TabAlignment.Top:
				tabBounds.Height += 2;
				break;
			case TabAlignment.Left:
				tabBounds.Width += 2;
				break;
			case TabAlignment.Bottom:
				tabBounds.Height++;
				tabBounds.Y--;
				break;
			case TabAlignment.Right:
				tabBounds.Width++;
				tabBounds.X--;
				break;
		}
		// The tab's thickness across the strip is passed as the slant, and CreateTabPath clamps
		// it.
		int tabSize = dockingTab.Alignment == TabAlignment.Top || dockingTab.Alignment == TabAlignment.Bottom ? tabBounds.Height : tabBounds.Width;
		GraphicsPath path = this.CreateTabPath(dockingTab, tabBounds, tabSize);
		// By the ShouldSerialize convention, this is true only when TabBackColorSelected was set
		// away from its default. With no such color and a background image present, the path is
		// only outlined, so the image shows through.
		bool flag = page.ShouldSerializeTabBackColorSelected();
		if (flag)
		{
			Brush brush = visualStyleDescriptor.CreateForeBrush(page.TabBackColorSelected);
			graphics.FillPath(brush, path);
		}
		else if (dockingTab.BackgroundImage == null)
		{
			graphics.FillPath(this.BrushBack, path);
		}
		graphics.DrawPath(this.PenDark, path);
	}
	protected override void DrawNonSelectedTabArea(C1DockingTab dockingTab, Graphics graphics, C1DockingTabPage page, int index, int selectedIndex)
	{
		VisualStyleDescriptor visualStyleDescriptor = base.GetStyleDescriptorAndCheck(dockingTab);
		base.CreateBrushesAndPens(dockingTab);
		Rectangle bouns = page.TabRectangle;
		int num = dockingTab.Alignment == TabAlignment.Top || dockingTab.Alignment == TabAlignment.Bottom ? bouns.Height : bouns.Width;
		// Unselected tabs ask for a slant 2 pixels wider than their thickness (height 20 asks for
		// 22) before clamping.
		num += 2;
		GraphicsPath path = this.CreateTabPath(dockingTab, bouns, num);
		Brush brush = visualStyleDescriptor.CreateForeBrush(page.TabBackColor);
		graphics.FillPath(brush, path);
		graphics.DrawPath(this.PenDark, path);
	}
	public override void DrawBorders(C1DockingTab dockingTab, Graphics graphics, Rectangle bounds)
	{
		base.CreateBrushesAndPens(dockingTab);
		BorderStyle borderStyle = dockingTab.BorderStyle;
		// Subtracting the enums leaves the underlying value minus 1, so this admits FixedSingle
		// and Fixed3D. Both are drawn as the same flat 1-pixel Dark line on all four sides.
		if (borderStyle != BorderStyle.None && borderStyle - BorderStyle.FixedSingle <= 1)
		{
			ControlPaint.DrawBorder(graphics, bounds, this.Dark, 1, ButtonBorderStyle.Solid, this.Dark, 1, ButtonBorderStyle.Solid, this.Dark, 1, ButtonBorderStyle.Solid, this.Dark, 1, ButtonBorderStyle.Solid);
		}
	}
	public override void DrawTabArea(C1DockingTab dockingTab, Graphics graphics, Rectangle pageBounds, Rectangle tabAreaBounds)
	{
		base.CreateBrushesAndPens(dockingTab);
		bool flag = dockingTab.BackgroundImage == null;
		if (flag)
		{
			graphics.FillRectangle(this.BrushTabArea, tabAreaBounds);
		}
		bool tabAreaBorder = dockingTab.TabAreaBorder;
		if (tabAreaBorder)
		{
			base.DrawTabAreaBorder(dockingTab, graphics, tabAreaBounds);
		}
		bool flag2 = dockingTab.BorderStyle != BorderStyle.None;
		// Without a border, a single dark line marks the page edge next to the tabs. Bottom and
		// Right subtract 1 because Rectangle's Bottom and Right lie just outside the area.
		if (!flag2)
		{
			switch (dockingTab.Alignment)
			{
				case TabAlignment.Top:
					graphics.DrawLine(this.PenDark, pageBounds.Left, pageBounds.Top, pageBounds.Right, pageBounds.Top);
					break;
				case TabAlignment.Left:
					graphics.DrawLine(this.PenDark, pageBounds.Left, pageBounds.Top, pageBounds.Left, pageBounds.Bottom);
					break;
				case TabAlignment.Bottom:
					graphics.DrawLine(this.PenDark, pageBounds.Left, pageBounds.Bottom - 1, pageBounds.Right, pageBounds.Bottom - 1);
					break;
				case TabAlignment.Right:
					graphics.DrawLine(this.PenDark, pageBounds.Right - 1, pageBounds.Top, pageBounds.Right - 1, pageBounds.Bottom);
					break;
			}
		}
	}
	/// <summary>
	/// Slant is capped at a third of the tab's length and at half its thickness. Curve is a sixth
	/// of the slant but at least 4, and corner is a third of the slant but at least 6. Example:
	/// 100x20, Top alignment, slant 20: the cap of 33 keeps 20, the cap of 10 cuts it to 10,
	/// round(1.67)=2 raises curve to 4, and round(3.33)=3 raises corner to 6.
	/// </summary>
	private GraphicsPath CreateTabPath(C1DockingTab dockingTab, Rectangle bounds, int slant)
	{
		Point point = new Point(bounds.Left, bounds.Top);
		Point point2 = new Point(bounds.Left, bounds.Bottom);
		Point point3 = new Point(bounds.Right, bounds.Top);
		Point point4 = new Point(bounds.Right, bounds.Bottom);
		int tabLength = (dockingTab.Alignment == TabAlignment.Top || dockingTab.Alignment == TabAlignment.Bottom) ? bounds.Width : bounds.Height;
		if (slant > tabLength / 3) { slant = tabLength / 3; }
		int halfHeight = ((dockingTab.Alignment == TabAlignment.Top || dockingTab.Alignment == TabAlignment.Bottom) ? bounds.Height : bounds.Width) / 2;
		if (slant > halfHeight) { slant = halfHeight; }
		int curve = (int)Math.Round(slant / 6.0);
		if (curve < 4) { curve = 4; }
		int corner = (int)Math.Round(slant / 3.0);
		if (corner < 6) { corner = 6; }
		GraphicsPath graphicsPath = new GraphicsPath();
		// Each case adds a diagonal edge softened by a Bezier, plus one arc of diameter corner.
		// The figure is left open on the side facing the page: FillPath closes it implicitly, but
		// DrawPath strokes no line there.
		switch (dockingTab.Alignment)
		{
			// Runs from bottom-left up the diagonal into the top edge, then along to the arc at
			// top-right, whose 270-360 degree sweep ends at top+corner/2, then down the right
			// side.
			case TabAlignment.Top:
				graphicsPath.AddLine(point2.X, point2.Y, point.X + slant - curve, point.Y + curve);
				graphicsPath.AddBezier(point.X + slant - curve, point.Y + curve, point.X + slant - curve / 2, point.Y + curve / 2, point.X + slant, point.Y + curve / 4, point.X + slant + curve, point.Y);
				graphicsPath.AddLine(point.X + slant + curve, point.Y, point3.X - corner, point3.Y);
				graphicsPath.AddArc(new Rectangle(point3.X - corner, point3.Y, corner, corner), 270f, 90f);
				graphicsPath.AddLine(point3.X, point3.Y + corner / 2, point4.X, point4.Y);
				break;
			// Starts at bottom-right, slants up along the left edge, rounds the top-left corner,
			// and ends at top-right.
			case TabAlignment.Left:
				graphicsPath.AddLine(point4.X, point4.Y, point2.X + curve, point2.Y - slant + curve);
				graphicsPath.AddBezier(point2.X + curve, point2.Y - slant + curve, point2.X + curve / 2, point2.Y - slant + curve / 2, point2.X + curve / 4, point2.Y - slant, point2.X, point2.Y - slant - curve);
				graphicsPath.AddLine(point2.X, point2.Y - slant - curve, point.X, point.Y + corner / 2);
				graphicsPath.AddArc(new Rectangle(point.X, point.Y, corner, corner), 180f, 90f);
				graphicsPath.AddLine(point.X + corner / 2, point.Y, point3.X, point3.Y);
				break;
			// Starts at top-right, rounds the bottom-right corner, then runs along the bottom and
			// slants up to top-left.
			case TabAlignment.Bottom:
				graphicsPath.AddLine(point3.X, point3.Y, point4.X, point4.Y - corner / 2);
				graphicsPath.AddArc(new Rectangle(point4.X - corner, point4.Y - corner, corner, corner), 0f, 90f);
				graphicsPath.AddLine(point4.X - corner / 2, point4.Y, point2.X + slant + curve, point2.Y);
				graphicsPath.AddBezier(point2.X + slant + curve, point2.Y, point2.X + slant, point2.Y - curve / 4, point2.X + slant - curve / 2, point2.Y - curve / 2, point2.X + slant - curve, point2.Y - curve);
				graphicsPath.AddLine(point2.X + slant - curve, point2.Y - curve, point.X, point.Y);
				break;
			// Starts at top-left, slants down into the right edge, rounds the bottom-right corner,
			// and ends at bottom-left.
			case TabAlignment.Right:
				graphicsPath.AddLine(point.X, point.Y, point3.X - curve, point3.Y + slant - curve);
				graphicsPath.AddBezier(point3.X - curve, point3.Y + slant - curve, point3.X - curve / 2, point3.Y + slant - curve / 2, point3.X - curve / 4, point3.Y + slant, point3.X, point3.Y + slant + curve);
				graphicsPath.AddLine(point3.X, point3.Y + slant + curve, point4.X, point4.Y - corner / 2);
				graphicsPath.AddArc(new Rectangle(point4.X - corner, point4.Y - corner, corner, corner), 0f, 90f);
				graphicsPath.AddLine(point4.X - corner / 2, point4.Y, point2.X, point2.Y);
				break;
		}
		return graphicsPath;
	}
}
