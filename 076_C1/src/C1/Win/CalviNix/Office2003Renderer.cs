/*
 * Supplies the sizes and painting routines for the look reported as LookAndFeelEnum.Office2003, as
 * a LinkRenderer subclass. The sizing methods (menu height, border, separator, icon size,
 * AdjustLinkBounds) tell layout code how much room to reserve. The Draw and Fill methods then
 * paint links, menus, toolbars, the main menu and out bar pages into those rectangles. Nearly
 * every painting method gets the bar's colors through GetColors and casts them to
 * Office2003ColorTable, the table CreateColorScheme builds, so all colors, brushes and pens come
 * from it. DrawItemBody finishes by calling DrawSubmenuArrow, and DrawControlBackground paints
 * only when Host's colors are of that table type.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Drawing.Imaging;


	internal class Office2003Renderer : LinkRenderer
	{
		/// <summary>
		/// The table built here is what the painting methods later receive from GetColors and cast
		/// to Office2003ColorTable.
		/// </summary>
		public override ColorTable CreateColorScheme(IBarStyle control)
		{
			return new Office2003ColorTable(control);
		}
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2003;
			}
		}
		public override int GetMenuHeight(IBarStyle item, int defaultSize)
		{
			// Adds 8 pixels to defaultSize but never goes below the system menu height; e.g.
			// defaultSize 16 gives 24, raised to SystemInformation.MenuHeight if that is larger.
			return Math.Max(defaultSize + 8, System.Windows.Forms.SystemInformation.MenuHeight);
		}
		public override int GetSeparatorHeight()
		{
			return 7;
		}
		/// <summary>
		/// Toolbars get 6 pixels and every other bar 3; DrawDelimiter uses the same 6/3 split for
		/// the thickness of its separator strip.
		/// </summary>
		public override int GetBorderWidth(IBarStyle item)
		{
			if(item is C1ToolBar)
				return 6;
			else 
				return 3;
		}
		/// <summary>
		/// Also used by FillToolBarBackground to shorten the toolbar's shadow line when a customize
		/// button is shown.
		/// </summary>
		public override int GetIconSize()
		{
			return 13; 
		}
		public override bool UsesHotTracking()
		{
			return true;
		}
		public override bool HasGripper()
		{
			return true; 
		}
		public override bool HasShadow()
		{
			return true;  
		}
		/// <summary>
		/// Toolbar links that are not service links are cut by 3 pixels across the bar, and shifted
		/// 1 pixel: down on horizontal bars, right on vertical ones. Other horizontal bars lose 2
		/// pixels of height, service links included. Vertical non-toolbar bars and toolbar service
		/// links keep oldRect. E.g. (0,0,24,22) on a horizontal toolbar becomes (0,1,24,19).
		/// </summary>
		public override Rectangle AdjustLinkBounds(CalviNixLink link, Rectangle oldRect)
		{
			Rectangle result = oldRect;
			IBarStyle newLink = link.HostBar;  
			if (newLink.Horizontal)
			{
				if(newLink is C1ToolBar)
				{
					if (!link.IsServiceLink)
						result = new Rectangle(oldRect.Left, oldRect.Top + 1, oldRect.Width, oldRect.Height - 3);
					else
						result = oldRect;
				}
				else 
					result = new Rectangle(oldRect.Left, oldRect.Top + 1, oldRect.Width, oldRect.Height - 2);
			}
			else
			{
				if(newLink is C1ToolBar)
				{
					if (!link.IsServiceLink)
						result = new Rectangle(oldRect.Left + 1, oldRect.Top, oldRect.Width - 3, oldRect.Height);
					else
						result = oldRect;
				}
			}
			return result;
		}

		public override void DrawImage(CalviNixLink link, Graphics g, Rectangle rect)
		{
			// DrawLinkIcon gets the first chance; when it returns true the icon is already painted
			// and nothing more is drawn here.
			if (rect.IsEmpty || DrawLinkIcon(link , g , rect , false)) 
				return;
			Image img = GetLinkImage(link);
			// The image is fitted into rect and drawn from its full pixel bounds, or grayed
			// through DrawGrayImage when the link is disabled.
			rect = FitRectangle(rect, img.Size);
			if (link.Enabled)
				g.DrawImage(img , rect , 0 , 0 , img.Width , img.Height , GraphicsUnit.Pixel);
			else
				DrawGrayImage(g , rect , img);
		}

		public override void DrawText(CalviNixLink link , Graphics g , Rectangle rect)
		{
			IBarStyle parentObj = link.HostBar;
			bool b = parentObj.BarLikeMenu;
			Font f = parentObj.Font;
			// Default items are emphasized only on bars with BarLikeMenu: bold normally, or
			// underlined when the bar font is already bold, so they still stand out.
			if (b && link.DefaultItem)
			{
				if (! parentObj.Font.Bold)
					f = new Font(parentObj.Font, FontStyle.Bold);
				else if (! parentObj.Font.Underline)
					f = new Font(parentObj.Font, FontStyle.Underline);
			}

			Brush br = null;
			Office2003ColorTable th = this.GetColors( link.HostBar ) as Office2003ColorTable;
			// Enabled links take Hot text in ForeHiColor and Normal, Pressed, Open or Dragged text
			// in ForeColor; a disabled link uses ForeDisColor whatever its state.
			if (link.Enabled)
			{
				switch (link.State)
				{
					case ItemStateEnum.Normal:
					case ItemStateEnum.Pressed:
					case ItemStateEnum.Open :
					case ItemStateEnum.Dragged :
						br = th.GetSolidBrush( th.ForeColor );
						break;
					case ItemStateEnum.Hot :
						br = th.GetSolidBrush( th.ForeHiColor );						
						break;
				}
			}
			else
				br = th.GetSolidBrush( th.ForeDisColor );
			string t = GetDisplayText(link);
			g.DrawString(t , f , br , rect , parentObj.TextFormat);
			// The shortcut shares rect with the text but uses ShortcutFormat, and is drawn only on
			// menu-like bars when the command has a shortcut and ShowShortcut is set.
			if (b && link.Command.Shortcut != Shortcut.None && link.Command.ShowShortcut) 
				g.DrawString(ShortcutHelper.ToDisplayString(link.Command.Shortcut) , f , br , rect , parentObj.ShortcutFormat); 
		}
		/// <summary>
		/// Draws a horizontal line through the middle of the row, then centers a filled box holding
		/// the caption over that line so the text interrupts it.
		/// </summary>
		public override void DrawCaption(CalviNixLink link , Graphics g , Rectangle rect)
		{
			IBarStyle parentObj = link.HostBar;
			Office2003ColorTable th = this.GetColors( link.HostBar ) as Office2003ColorTable;

			Rectangle rcLine = rect;
			// The line runs from rect.X to the link's right edge; e.g. rect (10,20,50,15) with
			// Bounds.Right 110 gives y = 20 + 7 = 27 and width 100.
			rcLine = new Rectangle(rcLine.X, rcLine.Y + (rcLine.Height - 1) / 2, link.Bounds.Right - rcLine.X, 1);
			Pen pen = th.GetPen( th.TabLightColor );
			g.DrawLine(pen, rcLine.X, rcLine.Y, rcLine.Right, rcLine.Y);

			// Centers the caption box on the line: 10 + (100 - 50) / 2 = 35 in the example above.
			rect.X = rcLine.X + (rcLine.Width - rect.Width) / 2;
			// Inflate(0, -1) moves the top down one pixel and removes two from the height, so the
			// backdrop is one pixel short at each end.
			rect.Inflate(0, -1);

			Brush br = null; 
			if(link.State == ItemStateEnum.Hot)
				br = th.GetSolidBrush( th.MenuBorderLightColor );
			else
				br = th.GetBrush( th.TabBackColor );
			g.FillRectangle(br , rect);

			if(link.State == ItemStateEnum.Hot)
				br = th.GetSolidBrush( th.ForeHiColor );
			else
				br = th.GetSolidBrush( th.ForeColor );

			g.DrawString(GetLinkCaption(link), parentObj.Font , br , rect , CommandBarController.CenteredHiddenPrefixFormat);
		}
		public override void DrawHighlight(CalviNixLink link, Graphics g, Rectangle imageRect, Rectangle linkRect)
		{
			// A zero-width or zero-height image area draws nothing at all.
			if (imageRect.Width == 0 || imageRect.Height == 0)
				return;
			Office2003ColorTable th = this.GetColors( link.HostBar ) as Office2003ColorTable;
			// Vertical bars pass true so the gradient runs in the other direction.
			bool ReverseColor = !link.HostBar.Horizontal;
			Brush br = null;
			// Checked commands get a fill only in Normal, Hot or Pressed; unchecked ones go by
			// Pressed state or Command.Pressed, then Open, then Hot. With no match nothing is
			// filled, yet the outline below can still appear, as for a checked command in Open
			// state.
			if (link.Command.Checked)
			{
				if (link.State == ItemStateEnum.Normal)
					br = th.GetFillBrush(th.SeparatorLightColor, th.SeparatorDarkColor, imageRect, ReverseColor);
				else if (link.State == ItemStateEnum.Hot || link.State == ItemStateEnum.Pressed)
					br = th.GetFillBrush(th.CheckedBorderColor, th.CheckedLightColor, imageRect, ReverseColor);
			}
			else if (link.State == ItemStateEnum.Pressed || link.Command.Pressed)
				br = th.GetFillBrush(th.CheckedBorderColor, th.CheckedLightColor, imageRect, ReverseColor);
			else if (link.State == ItemStateEnum.Open)
				br = th.GetFillBrush(th.ItemPressedBackColor, th.ItemPressedDarkColor, imageRect, ReverseColor);
			else if (link.State == ItemStateEnum.Hot)
				br = th.GetFillBrush(th.ToolStripLightColor, th.ToolStripMidColor, imageRect, ReverseColor);				

			if (br != null)
				g.FillRectangle(br, imageRect);
			if (link.State == ItemStateEnum.Hot || link.State == ItemStateEnum.Pressed || link.Command.Pressed || link.State == ItemStateEnum.Dragged || link.Command.Checked)
			{
				// Width and height are reduced by 1 because DrawRectangle covers one pixel past
				// its size; this keeps the outline inside imageRect.
				g.DrawRectangle(th.GetPen(th.TabBorderColor), new Rectangle(imageRect.X, imageRect.Y, imageRect.Width - 1, imageRect.Height - 1));
			}
		}

		public override void DrawCheck(CalviNixLink link , Graphics g , Rectangle rect , int rightOffset)
		{
			Office2003ColorTable th = this.GetColors( link.HostBar ) as Office2003ColorTable;
			Brush br = null;
			Pen p = th.GetPen( th.TabBorderColor );
			if (link.State == ItemStateEnum.Normal)
			{
				// Normal state paints the check column: a strip starting 1 pixel left of the link,
				// rightOffset + 1 wide and the full link height.
				Rectangle rcHov = new Rectangle(link.Bounds.X - 1 , link.Bounds.Y , rightOffset + 1 , link.Bounds.Height);
				// Recent items that are hidden use the overflow colors, as a background-image
				// brush when the table has a back image in use and as a fill brush otherwise.
				if (! link.IsHiddenAsRecent)
					br = th.GetBackgroundBrush(th.ItemHoverBorderColor, th.ItemPressedBorderColor, rcHov, true);
				else if (th.BackImage != null && th.UseBackImage)
					br = th.GetBackgroundBrush(th.OverflowBackColor, th.OverflowBorderColor, rcHov, true);
				else
					br = th.GetFillBrush(th.OverflowBackColor, th.OverflowBorderColor, rcHov, true);				
				g.FillRectangle(br , rcHov);
				// A pressed command also gets a filled and outlined box in CheckRect, drawn after
				// the column so it lies on top.
				if (link.Command.Pressed)
				{
					br = th.GetSolidBrush( th.MenuBorderMidColor );
					g.FillRectangle(br , link.CheckRect);
					g.DrawRectangle(p , new Rectangle(link.CheckRect.X , link.CheckRect.Y , link.CheckRect.Width - 1 , link.CheckRect.Height - 1));
				}
			}
			else if (link.State == ItemStateEnum.Hot || link.State == ItemStateEnum.Open)
			{
				// Hot or Open links fill rect, light when enabled and menu background when
				// disabled, then outline it last. Other states draw nothing.
				if (link.Enabled)
					br = th.GetSolidBrush( th.MenuBorderLightColor );
				else
					br = th.GetBrush( th.TabBackColor );
				g.FillRectangle(br , rect);
				if (link.Command.Pressed)
				{
					br = th.GetSolidBrush( th.HotBorderShadowColor );
					g.FillRectangle(br , link.CheckRect);
					g.DrawRectangle(p , new Rectangle(link.CheckRect.X , link.CheckRect.Y , link.CheckRect.Width - 1 , link.CheckRect.Height - 1));
				}
				g.DrawRectangle(p , new Rectangle(rect.X , rect.Y , rect.Width - 1 , rect.Height - 1));
			}
		}

		public override void DrawDelimiter(CalviNixLink link , Graphics g)
		{
			// Returns unless the link is a delimiter or a separator; dashed separators return in
			// every case.
			if (! link.Delimiter && ! link.IsSeparator || link.IsDashedSeparator)
				return;
			int offset = link.HostBar is C1ToolBar? 6 : 3;
			Rectangle rect = link.Bounds;

			Office2003ColorTable th = this.GetColors( link.HostBar ) as Office2003ColorTable;
			// Horizontal bars get an offset-wide strip at the link's left edge; vertical bars get
			// an offset-tall strip at its top.
			if (link.HostBar.Horizontal)
				rect = new Rectangle(rect.X , rect.Y , offset , rect.Height);
			else
				rect = new Rectangle(rect.X , rect.Y , rect.Width , offset);
			Pen pe1 = th.GetPen(th.TabLightColor);
			Pen pe2 = th.GetPen(th.TabHighlightColor);
			Brush br = null;
			if (link.HostBar is CalviNixMenu)
			{
				// The check column is DefaultItemSize wide, doubled with SeparateCheckBar; e.g. 20
				// becomes 40.
				bool isize = ((CalviNixMenu)link.HostBar).SeparateCheckBar;
				int defaultSize = link.HostBar.DefaultItemSize;
				if (isize)
					defaultSize *= 2;
				// Starts 1 pixel left and is 1 pixel wider, matching the check column strip
				// painted by DrawCheck.
				Rectangle rcCheck = new Rectangle(rect.X - 1 , rect.Y , defaultSize + 1 , offset);
				// In design mode a hot separator is highlighted over its whole bounds instead of
				// getting the column and background fills.
				if (link.IsSeparator && link.State == ItemStateEnum.Hot && link.OwnerBar.DesignMode)
				{
					br = th.GetSolidBrush( th.MenuBorderLightColor );
					g.FillRectangle(br, link.Bounds);
				}
				else
				{
					br = th.GetBackgroundBrush(th.OverflowBackColor, th.OverflowBorderColor, rcCheck, true);
					g.FillRectangle(br , rcCheck);

					br = th.GetBrush( th.TabBackColor );
					// Fills a 3-pixel strip to the right of the check column with the menu
					// background.
					g.FillRectangle(br , rect.X + defaultSize , rect.Y , rect.Width - defaultSize + 1 , 3);
				}
				// The separator line starts past the column and padding; e.g. X 0, column 20 and
				// PaddingH 4 put the line from x 24 at y + 1.
				rect.X += defaultSize + link.HostBar.PaddingH;
				rect.Width -= defaultSize + link.HostBar.PaddingH;
				g.DrawLine(pe1 , rect.X , rect.Y + 1 , rect.Right , rect.Y + 1);
			}
			else
			{
				if (link.IsSeparator && link.State == ItemStateEnum.Hot && link.OwnerBar.DesignMode)
				{
					br = th.GetSolidBrush( th.MenuBorderLightColor );
					g.FillRectangle(br, link.Bounds);
				}
				// Outside menus the separator is a two-tone groove: a TabLightColor line and a
				// TabHighlightColor line one pixel further along, inset 3 to 5 pixels from the
				// strip's ends.
				if (link.HostBar.Horizontal)
				{
					g.DrawLine(pe1 , rect.X + 2 , rect.Y + 4 , rect.X + 2 , rect.Bottom - 4);
					g.DrawLine(pe2 , rect.X + 3 , rect.Y + 5 , rect.X + 3 , rect.Bottom - 3);
				}
				else
				{
					g.DrawLine(pe1 , rect.X + 4 , rect.Y + 2 , rect.Right - 4 , rect.Y + 2);
					g.DrawLine(pe2 , rect.X + 5 , rect.Y + 3 , rect.Right - 3 , rect.Y + 3);
				}
			}
		}

		public override void DrawLeftEdge(CalviNixLink link , Graphics g , Rectangle rect , bool withBorder)
		{
			Office2003ColorTable th = this.GetColors( link.HostBar ) as Office2003ColorTable;
			if (withBorder)
				g.DrawLine(th.GetPen(th.TabBorderColor) , rect.X , rect.Y , rect.X , rect.Bottom - 1);
			Color cr = th.GradientTopColor;
			// Draws the glyph twice: first shifted by (1,1) in GradientTopColor, then at the
			// original spot in the fore or disabled color, so the second draw lies over the first
			// as a shadowed glyph.
			rect.Offset(1, 1);
			Painter.DrawGlyph(g , cr , rect);
			cr = link.Enabled? th.ForeColor : th.ForeDisColor;
			rect.Offset(-1, -1);
			Painter.DrawGlyph(g , cr , rect);
		}

		public override void DrawToolBarBorder(C1ToolBar toolBar , Graphics g , Rectangle rect)
		{
			bool Horizontal = toolBar.Horizontal;
			Rectangle r = rect;
			// Draws the gripper as a row of dots; a horizontal toolbar has px 0 and py 4, so the
			// dots step down the bar's left edge, and a vertical one steps across its top.
			Point p = new Point(rect.X + 3 , rect.Y + 4);
			if (Horizontal)
				r.Height -= 4;
			else
			{
				p = new Point(rect.X + 4 , rect.Y + 3);
				r.Width -= 4;
			}
			int px = Horizontal? 0 : 4;
			int py = Horizontal? 4 : 0;
			Office2003ColorTable th = this.GetColors( toolBar ) as Office2003ColorTable;
			Brush br1 = th.GetSolidBrush( th.WindowBackColor );
			Brush br2 = th.GetSolidBrush( th.DividerDarkColor );
			// The loop stops when p leaves r, which is rect less 4 pixels at the far end; e.g.
			// height 25 gives dots at Y+4, 8, 12, 16 and 20, since Y+24 is not below r.Bottom
			// (Y+21).
			while (r.Contains(p))
			{
				// Each dot is a 2x2 WindowBackColor square one pixel down and right, covered by a
				// 2x2 DividerDarkColor square, giving a lit and a dark pixel pair.
				g.FillRectangle(br1 , new Rectangle(p.X + 1, p.Y + 1, 2, 2));
				g.FillRectangle(br2 , new Rectangle(p.X, p.Y, 2, 2));
				p.Offset(px, py);
			}
		}
		public override void FillLinkBackground(CalviNixLink link , Graphics g , Rectangle rect)
		{
			Office2003ColorTable th = this.GetColors( link.HostBar ) as Office2003ColorTable;
			// The three points form a check mark that scales with rect.Width; e.g. width 20 at
			// (0,0) gives dy 3, delthick 2 and points (5,10), (8,13), (13,8).
			Point[] points = new Point[ 3 ];
			int dy = rect.Width / 6;
			int delthick = rect.Width / 8;
			int betw = rect.Width / 2;
			points[1].X = rect.Left + rect.Width / 2 - rect.Width / 10;
			points[1].Y = rect.Top + betw + dy;
			points[0].X = points[1].X - dy;
			points[0].Y = points[1].Y - dy;
			points[2].X = points[0].X + dy * 2 + delthick;
			points[2].Y = points[1].Y - dy - delthick;
			bool hot = link.State == ItemStateEnum.Hot;
			// The box is darker when hot; the mark is a 2-pixel ControlText polyline and the
			// border is drawn last.
			Brush br = th.GetSolidBrush( hot ? th.HotBorderShadowColor : th.MenuBorderMidColor );
			g.FillRectangle(br, rect);
			g.DrawLines(th.GetPen( System.Drawing.SystemColors.ControlText , 2), points);

			g.DrawRectangle(th.GetPen(th.TabBorderColor) , new Rectangle(rect.X , rect.Y , rect.Width - 1 , rect.Height- 1));
		}

		public override void DrawItemBody(CalviNixLink link , Graphics g , Rectangle rect)
		{
			bool active = link.State != ItemStateEnum.Normal;
			Office2003ColorTable th = this.GetColors( link.HostBar ) as Office2003ColorTable;
			Rectangle rcBody = link.Bounds;
			bool ReverseColor = !link.HostBar.Horizontal;
			// The fill goes through this region, so the cut-outs below stay unpainted while rcBody
			// is what the arrow is drawn into.
			Region r = new Region(rcBody);
			// On a docked toolbar the corners on the far side are notched and a 2-pixel stepped
			// margin is cut on the side facing the bar's items, left when horizontal and top when
			// vertical; rcBody then skips that margin.
			if (link.HostBar is C1ToolBar && ! ((C1ToolBar)link.HostBar).Floating)
			{
				if (link.HostBar.Horizontal)
				{
					r.Exclude(new Rectangle(rcBody.Right - 2 , rcBody.Top , 2 , 1));
					r.Exclude(new Rectangle(rcBody.Right - 1 , rcBody.Top + 1 , 1 , 1));
					r.Exclude(new Rectangle(rcBody.Right - 1 , rcBody.Bottom - 2 , 1 , 1));
					r.Exclude(new Rectangle(rcBody.Right - 2 , rcBody.Bottom - 1 , 2 , 1));
					r.Exclude(new Rectangle(rcBody.Left , rcBody.Top + 1 , 1 , rcBody.Height - 2));
					r.Exclude(new Rectangle(rcBody.Left + 1 , rcBody.Top + 2 , 1 , rcBody.Height - 4));
					rcBody = new Rectangle(rcBody.Left + 2 , rcBody.Top , rcBody.Width - 2 , rcBody.Height);
				}
				else
				{
					r.Exclude(new Rectangle(rcBody.Left , rcBody.Bottom - 2 , 1 , 1));
					r.Exclude(new Rectangle(rcBody.Left , rcBody.Bottom - 1 , 2 , 1));
					r.Exclude(new Rectangle(rcBody.Right - 1 , rcBody.Bottom - 2 , 1 , 1));
					r.Exclude(new Rectangle(rcBody.Right - 2 , rcBody.Bottom - 1 , 2 , 1));
					r.Exclude(new Rectangle(rcBody.Left + 1 , rcBody.Top , rcBody.Width - 2 , 1));
					r.Exclude(new Rectangle(rcBody.Left + 2 , rcBody.Top + 1 , rcBody.Width - 4 , 1));
					rcBody = new Rectangle(rcBody.Left , rcBody.Top + 2 , rcBody.Width , rcBody.Height - 2);
				}
			}
			Brush br = null;
			// Open fills using rect rather than rcBody for its gradient; states with no case here,
			// such as Dragged, get no fill, but the arrow is still drawn.
			if (link.State == ItemStateEnum.Normal)
				br = th.GetFillBrush(th.GripLightColor, th.GripDarkColor, rcBody, ReverseColor);
			else if (link.State == ItemStateEnum.Pressed)
				br = th.GetFillBrush(th.CheckedBorderColor, th.CheckedLightColor, rcBody, ReverseColor);
			else if (link.State == ItemStateEnum.Open)
				br = th.GetBackgroundBrush(th.ItemPressedBackColor, th.ItemPressedDarkColor, rect, ReverseColor);
			else if (link.State == ItemStateEnum.Hot)
				br = th.GetFillBrush(th.ToolStripLightColor, th.ToolStripMidColor, rcBody, ReverseColor);
			if (br != null)
				g.FillRegion(br , r);
			DrawSubmenuArrow(link , g , rcBody , active);
		}

		/// <summary>
		/// Each ForeColor stroke is paired with a GradientTopColor stroke one pixel over as a
		/// shadow. A tall rect puts the main glyph near its bottom and a wide one near its right
		/// edge. The second glyph near the start is left out for ToolBarCustomizeLink.
		/// </summary>
		protected override void DrawSubmenuArrow(CalviNixLink link , Graphics g , Rectangle rect , bool active)
		{
			Office2003ColorTable th = this.GetColors( link.HostBar ) as Office2003ColorTable;
			Pen pe1 = th.GetPen( th.ForeColor );
			Pen pe2 = th.GetPen( th.GradientTopColor );
			if (rect.Height > rect.Width)
			{
				g.DrawLine(pe2 , rect.X + 4 , rect.Bottom - 9 , rect.X + 8 , rect.Bottom - 9);
				g.DrawLine(pe1 , rect.X + 3 , rect.Bottom - 10 , rect.X + 7 , rect.Bottom - 10);
				g.DrawLine(pe2 , rect.X + 4 , rect.Bottom - 6 , rect.X + 8 , rect.Bottom - 6);
				g.DrawLine(pe2 , rect.X + 5 , rect.Bottom - 5 , rect.X + 7 , rect.Bottom - 5);
				g.DrawLine(pe2 , rect.X + 6 , rect.Bottom - 5 , rect.X + 6 , rect.Bottom - 4);
				g.DrawLine(pe1 , rect.X + 3 , rect.Bottom - 7 , rect.X + 7 , rect.Bottom - 7);
				g.DrawLine(pe1 , rect.X + 4 , rect.Bottom - 6 , rect.X + 6 , rect.Bottom - 6);
				g.DrawLine(pe1 , rect.X + 5 , rect.Bottom - 6 , rect.X + 5 , rect.Bottom - 5);
				if (! (link is ToolBarCustomizeLink))
				{
					g.DrawLine(pe2 , rect.X + 3 , rect.Y + 6 , rect.X + 3 , rect.Y + 8);
					g.DrawLine(pe2 , rect.X + 3 , rect.Y + 7 , rect.X + 4 , rect.Y + 7);
					g.DrawLine(pe1 , rect.X + 2 , rect.Y + 5 , rect.X + 2 , rect.Y + 7);
					g.DrawLine(pe1 , rect.X + 2 , rect.Y + 6 , rect.X + 3 , rect.Y + 6);
					g.DrawLine(pe2 , rect.X + 7 , rect.Y + 6 , rect.X + 7 , rect.Y + 8);
					g.DrawLine(pe2 , rect.X + 7 , rect.Y + 7 , rect.X + 8 , rect.Y + 7);
					g.DrawLine(pe1 , rect.X + 6 , rect.Y + 5 , rect.X + 6 , rect.Y + 7);
					g.DrawLine(pe1 , rect.X + 6 , rect.Y + 6 , rect.X + 7 , rect.Y + 6);
				}
			}
			else
			{
				g.DrawLine(pe2 , rect.Right - 9 , rect.Y + 4 , rect.Right - 9 , rect.Y + 8);
				g.DrawLine(pe1 , rect.Right - 10 , rect.Y + 3 , rect.Right - 10 , rect.Y + 7);
				g.DrawLine(pe2 , rect.Right - 6 , rect.Y + 4 , rect.Right - 6 , rect.Y + 8);
				g.DrawLine(pe2 , rect.Right - 5 , rect.Y + 5 , rect.Right - 5 , rect.Y + 7);
				g.DrawLine(pe2 , rect.Right - 5 , rect.Y + 6 , rect.Right - 4 , rect.Y + 6);
				g.DrawLine(pe1 , rect.Right - 7 , rect.Y + 3 , rect.Right - 7 , rect.Y + 7);
				g.DrawLine(pe1 , rect.Right - 6 , rect.Y + 4 , rect.Right - 6 , rect.Y + 6);
				g.DrawLine(pe1 , rect.Right - 6 , rect.Y + 5 , rect.Right - 5 , rect.Y + 5);
				if (! (link is ToolBarCustomizeLink))
				{
					g.DrawLine(pe2 , rect.X + 6 , rect.Y + 3 , rect.X + 8 , rect.Y + 3);
					g.DrawLine(pe2 , rect.X + 7 , rect.Y + 3 , rect.X + 7 , rect.Y + 4);
					g.DrawLine(pe1 , rect.X + 5 , rect.Y + 2 , rect.X + 7 , rect.Y + 2);
					g.DrawLine(pe1 , rect.X + 6 , rect.Y + 2 , rect.X + 6 , rect.Y + 3);
					g.DrawLine(pe2 , rect.X + 6 , rect.Y + 7 , rect.X + 8 , rect.Y + 7);
					g.DrawLine(pe2 , rect.X + 7 , rect.Y + 7 , rect.X + 7 , rect.Y + 8);
					g.DrawLine(pe1 , rect.X + 5 , rect.Y + 6 , rect.X + 7 , rect.Y + 6);
					g.DrawLine(pe1 , rect.X + 6 , rect.Y + 6 , rect.X + 6 , rect.Y + 7);
				}
			}
		}

		public override void DrawMenuBorder(CalviNixMenu c , Graphics g , Rectangle rect , GraphicsPath path)
		{
			Office2003ColorTable th = this.GetColors( c ) as Office2003ColorTable;
			Pen p = th.GetPen( th.TabBackColor );
			// Draws an inner frame one pixel inside the top, right and bottom edges in the menu
			// background, then the outline path over it; the left edge gets no inner line.
			g.DrawLine(p , rect.X + 1 , rect.Y + 1 , rect.Right - 2 , rect.Y + 1);
			g.DrawLine(p , rect.Right - 2 , rect.Y + 1 , rect.Right - 2 , rect.Bottom - 2);
			g.DrawLine(p , rect.X + 1 , rect.Bottom - 2 , rect.Right - 2 , rect.Bottom - 2);
			g.DrawPath(th.GetPen( th.OverflowDarkColor ) , path);
		}

		public override void FillToolBarBackground(C1ToolBar toolBar , Rectangle rect , Graphics g)
		{
			Office2003ColorTable th = this.GetColors( toolBar ) as Office2003ColorTable;
			// Drop-down menu toolbars get a flat background and skip the notches and shadow.
			if (toolBar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				Brush br = th.GetBrush( th.TabBackColor );
				g.FillRectangle(br , rect);
				return;
			}
			if (! toolBar.Floating)
			{
				// Cuts three pixels from each corner so the docked toolbar looks rounded.
				Region r = new Region(rect);
				r.Exclude(new Rectangle(rect.Left , rect.Top , 2 , 1));
				r.Exclude(new Rectangle(rect.Left , rect.Top + 1 , 1 , 1));
				r.Exclude(new Rectangle(rect.Left , rect.Bottom - 2 , 1 , 1));
				r.Exclude(new Rectangle(rect.Left , rect.Bottom - 1 , 2 , 1));
				r.Exclude(new Rectangle(rect.Right - 2 , rect.Top , 2 , 1));
				r.Exclude(new Rectangle(rect.Right - 1 , rect.Top + 1 , 1 , 1));
				r.Exclude(new Rectangle(rect.Right - 1 , rect.Bottom - 2 , 1 , 1));
				r.Exclude(new Rectangle(rect.Right - 2 , rect.Bottom - 1 , 2 , 1));
				bool Horizontal = toolBar.Horizontal;
				Brush br = th.GetBackgroundBrush(th.OverflowFillColor, th.OverflowLineColor, rect, ! toolBar.Horizontal);
				g.FillRegion(br , r);
				Pen p = th.GetPen(th.TabShadowColor);
				// The shadow line runs along the bottom of a horizontal toolbar or the right of a
				// vertical one, inset 2 pixels at each end and shortened by 13 more with a
				// customize button; e.g. Left 0 and Right 100 give 2 to 98, or 2 to 85.
				int rgt = toolBar.CustomizeButton? GetIconSize() : 0;
				if (Horizontal)
					g.DrawLine(p , rect.Left + 2 , rect.Bottom - 1 , rect.Right - 2 - rgt , rect.Bottom - 1 );
				else
					g.DrawLine(p , rect.Right - 1 , rect.Top + 2 , rect.Right - 1 , rect.Bottom - 2 - rgt); 
			}
			else
			{
				Brush br = th.GetBackgroundBrush(th.OverflowFillColor, th.OverflowLineColor, rect, ! toolBar.Horizontal);
				g.FillRectangle(br , rect);
			}
		}
		public override void FillMainMenuBackground(C1MainMenu parent , Rectangle rect , Graphics g)
		{
			Office2003ColorTable th = this.GetColors( parent ) as Office2003ColorTable;
			// The main menu background is one gradient over rect, passed true for its direction.
			Brush br = th.GetBackgroundBrush(th.ItemHoverLightColor, th.ItemHoverBaseColor, rect, true);
			g.FillRectangle(br , rect);
		}
		public override void FillMenuBackground(CalviNixMenu c , Graphics g , GraphicsPath path)
		{
			Office2003ColorTable th = this.GetColors( c ) as Office2003ColorTable;
			Brush br = th.GetBrush( th.TabBackColor );
			g.FillPath(br, path);
		}

		public override void DrawOutPage(C1OutBar parent , C1OutPage page , Graphics g , Rectangle rect)
		{
			Office2003ColorTable th = this.GetColors( parent ) as Office2003ColorTable;
			Rectangle imgRect = page.imgRect;
			Rectangle textRect = page.textRect;
			Brush br = null;
			// Pressed takes precedence over hot; any other page gets the normal background brush.
			if (parent.IsPressed(page))
				br = th.GetFillBrush(th.CheckedBorderColor, th.CheckedLightColor, rect, false);
			else if (parent.IsHot(page))
				br = th.GetFillBrush(th.ToolStripLightColor, th.ToolStripMidColor, rect, false);
			else 
				br = th.GetBackgroundBrush(th.OverflowFillColor, th.OverflowLineColor, rect, false);
			g.FillRectangle(br , rect);
			// A page spanning the control's full width loses a pixel so its right outline edge
			// falls inside the control.
			if (rect.Width == parent.Width)
				rect.Width -= 1;
			// The selected page and a page ending at the client bottom lose a pixel of height so
			// the bottom outline stays visible.
			if (page == parent.SelectedPage || rect.Bottom == parent.ClientRectangle.Bottom)
				rect.Height -= 1;
			g.DrawRectangle(th.GetPen(th.OverflowDarkColor) , rect);

			// FitOutBarImage may change imgRect through ref, so the image is drawn only when one
			// comes back and the fitted area is not empty.
			Image img = FitOutBarImage(parent , page , ref imgRect);
			if (img != null && ! imgRect.IsEmpty)
				g.DrawImage(img , imgRect , 0 , 0 , img.Width , img.Height , GraphicsUnit.Pixel);

			if (page.Enabled)
			{
				if (parent.IsPressed(page) || parent.IsHot(page))
					g.DrawString(page.Text , parent.Font , parent.TitleHiBrush , textRect , parent.CaptionFormat);					
				else
					g.DrawString(page.Text , parent.Font , parent.TitleBrush , textRect , parent.CaptionFormat);
			}
			else
				ControlPaint.DrawStringDisabled(g , page.Text , parent.Font , parent.BackColor , textRect , parent.CaptionFormat);
		}
		public override void DrawOutBarButton(C1OutBar parent , Graphics g , Rectangle r , bool isUp , bool pressed , bool disabled , bool hot)
		{
			Office2003ColorTable th = this.GetColors( parent ) as Office2003ColorTable;
			Brush br = null;
			if (pressed)
				br = th.GetFillBrush(th.CheckedBorderColor, th.CheckedLightColor, r, false);
			else if (hot)
				br = th.GetFillBrush(th.ToolStripLightColor, th.ToolStripMidColor, r, false);
			else 
				br = th.GetBackgroundBrush(th.OverflowFillColor, th.OverflowLineColor, r, false);
			g.FillRectangle(br , r);
			// The glyph is drawn in the out bar's fore color when isUp is true and in GrayText
			// otherwise.
			Color c = isUp? parent.ForeColor : SystemColors.GrayText;
			if (disabled)
				Painter.DrawDisabledGlyph(g , c , r);
			else
				Painter.DrawGlyph(g , c , r);
			// The outline is shifted one pixel left, and loses a pixel of height when it ends at
			// the selected page's button rect or the client bottom.
			r = new Rectangle(r.X - 1 , r.Y , r.Width , r.Height);
			if (r.Bottom == parent.SelectedPage.OutBarButtonRect.Bottom || r.Bottom == parent.ClientRectangle.Bottom)
				r.Height -= 1;
			g.DrawRectangle(th.GetPen(th.OverflowDarkColor) , r);
		}
		public override void DrawControlBackground(Control frame , Rectangle r , Graphics g)
		{
			// Paints only when Host is set and uses this renderer's color table, and then only
			// with Host.Control set and a frame of positive size.
			if (Host == null || ! (Host.Colors is Office2003ColorTable))
				return;
			Office2003ColorTable th = this.GetColors( Host ) as Office2003ColorTable;
			if (Host.Control != null && frame.Width > 0 && frame.Height > 0)
			{
				Rectangle rcBar = frame.Bounds;
				if (frame.Parent != null)
				{
					// The gradient spans the parent's client width, shifted left by frame.Left,
					// while only r is filled, so the frame shows its own slice of the parent's
					// gradient; e.g. Left 50 with parent width 300 gives rcBar X -50 and width
					// 300.
					rcBar = frame.Parent.ClientRectangle;
					rcBar.X -= frame.Left;
				}
				Brush br = th.GetBackgroundBrush(th.ItemHoverTopColor, th.ItemHoverBottomColor, rcBar, true);
				g.FillRectangle(br , r);
			}
		}
	}
}
