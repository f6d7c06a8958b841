/*
 * Paints command bars, menus and toolbars in a flat style: each Draw and Fill override looks up a
 * VsdOfficeXP style descriptor for the link's bar and picks brushes and pens from it by item state
 * (Normal, Hot, Pressed, Open, Dragged), enabled flag and bar kind. The static color matrices and
 * remap table are built once and reused by DrawCommandPicture through ImageAttributes. Region
 * overrides paint backgrounds and highlight borders, while picture, text, check-mark and arrow
 * overrides draw on top. Metrics overrides (item size, drag width, out offset) shape the layout
 * before painting.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Drawing.Imaging;
	using System.ComponentModel.Design;

	internal class CommandBarRendererOfficeXP : CommandBarRenderer
	{
		/// <summary>
		/// Color matrix that mixes each RGB channel as 80% itself plus 10% of each other channel
		/// and scales alpha to 0.7, giving idle icons a muted, slightly see-through look.
		/// </summary>
		static float[][] s_cmaBlended;
		/// <summary>
		/// Color matrix that sets each RGB channel to the average of all three and scales alpha to
		/// 0.35; it is used for the drop shadow under hot icons.
		/// </summary>
		static float[][] s_cmaShadow;

		static CommandBarRendererOfficeXP()
		{
			s_cmaBlended = new float[][] { 
				new float[]{.8f, .1f, .1f, 0, 0},
				new float[]{.1f, .8f, .1f, 0, 0},
				new float[]{.1f, .1f, .8f, 0, 0},
				new float[]{0, 0, 0, .7f, 0},
				new float[]{0, 0, 0, 0, 1}
			};

			s_cmaShadow = new float[][] { 
								 new float[]{.33f, .33f, .33f, 0, 0},
								 new float[]{.33f, .33f, .33f, 0, 0},
								 new float[]{.33f, .33f, .33f, 0, 0},
								 new float[]{0, 0, 0, .35f, 0},
								 new float[]{0, 0, 0, 0, 1}
							 };

			// Maps pure black to white. The remap table field is declared without an initializer,
			// so this static constructor is where it gets its value.
			ColorMap colMap = new ColorMap();
			colMap.OldColor = Color.FromArgb(0, 0, 0);
			colMap.NewColor = Color.White;
			s_cmapBlackToWhite = new ColorMap[] { colMap };
		}

		static ColorMap[] s_cmapBlackToWhite;

		#region CommandBarRenderer members
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.OfficeXP;
			}
		}
		/// <summary>
		/// Main menu items are text height plus 4 pixels. Other bars get at least the system menu
		/// height, e.g. textHeight 13 gives max(21, MenuHeight).
		/// </summary>
		public override int GetItemSize(ICalviNixBar bar, int textHeight)
		{
			if (bar is C1MainMenu)
			{
				return textHeight + 4;
			}
			return Math.Max(textHeight + 8, SystemInformation.MenuHeight);
		}
		public override int GetDragWidth()
		{
			return 4;
		}
		public override bool HasMenuTab()
		{
			return true;
		}
		public override bool HasMenuShadow()
		{
			return true;
		}
		/// <summary>
		/// Horizontal bars lose one pixel at top and bottom. Vertical toolbars lose one pixel at
		/// left and right. Other vertical bars keep the full available rectangle.
		/// </summary>
		public override System.Drawing.Rectangle GetOutOffset(CalviNixLink cl, System.Drawing.Rectangle avail)
		{
			
			ICalviNixBar bar = cl.CommandBar;
			Rectangle offRet = avail;
			if (bar.Horizontal)
			{
				offRet = new Rectangle(avail.Left, avail.Top + 1, avail.Width, avail.Height - 2);
			}
			else
			{
				if (bar is C1ToolBar)
				{
					offRet = new Rectangle(avail.Left + 1, avail.Top, avail.Width - 2, avail.Height);
				}
			}
			
			return offRet;
		}
		public override void DrawCommandPicture(CalviNixLink cl, System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			// A true result from DrawCommandIcon, or an empty rectangle, skips the whole image
			// path below.
			bool b = r.IsEmpty || DrawCommandIcon(cl, g, r, cl.State == ItemStateEnum.Pressed);
			if (!b)
			{

				Rectangle r2 = r;
				// The image is drawn one pixel inside the cell on each side, and PrepareImage may
				// adjust r2 further through ref.
				r2.Inflate(-1, -1);
				Image img = VisualStyleRenderer.PrepareImage(cl.Command.Image, cl.Command.GetImageTransparentColor(), ref r2);

				if (cl.Enabled)
				{
					ImageAttributes ia = new ImageAttributes();

					switch (cl.State)
					{
						case ItemStateEnum.Normal:
						case ItemStateEnum.Dragged:
							if (cl.Command.Owner != null && cl.Command.Owner.SmoothImages)
							{
								// Smoothed idle icons are muted by the blended matrix, and gamma
								// 0.6 lightens their mid-tones.
								ia.SetColorMatrix(new ColorMatrix(s_cmaBlended));
								ia.SetGamma(.6f);
								VsdOfficeXP vcOfficeXP = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOfficeXP;
								if (cl.CommandBar != null)
								{
									// On a dark submenu background (brightness under 0.4), pure
									// black pixels are remapped to white so they stay visible.
									if (vcOfficeXP.SubMenuBarBack.GetBrightness() < 0.4f)
										ia.SetRemapTable(s_cmapBlackToWhite);
								}
								g.DrawImage(img, r2, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);
							}
							else
							{
								g.DrawImage(img, r2, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
							}
							break;

						case ItemStateEnum.Hot:
						case ItemStateEnum.Open:
							// A hot or open item whose command is in pressed state is drawn flat,
							// like a pressed item, with no shadow.
							if (cl.Command.Pressed)
								goto case ItemStateEnum.Pressed;

							// The offset copy drawn with threshold and shadow matrix becomes a
							// faint dark silhouette one pixel down and right. The image is then
							// drawn at its original spot on top, so this order keeps the shadow
							// behind it.
							ia.SetThreshold(1f);
							ia.SetColorMatrix(new ColorMatrix(s_cmaShadow));
							r2.Offset(1, 1);
							g.DrawImage(img, r2, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);

							r2.Offset(-1, -1);
							g.DrawImage(img, r2, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
							break;

						case ItemStateEnum.Pressed:

							g.DrawImage(img, r2, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
							break;
					}

					ia.Dispose();
				}
				else
				{
					// Disabled links ignore state and always use the disabled image rendering.
					DrawDisabledImage(g, r2, img);
				}
			}

		}
		public override void DrawCommandText(CalviNixLink cl, System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;
			bool barLikeManMenu = bar.BarLikeMenu;
			Font font = bar.Font;
			bool ownFont = false;
			
			
			// In menu-like bars the default item is emphasized in bold, or underlined if the bar
			// font is already bold. ownFont records that a new Font was made, so only that one is
			// disposed at the end.
			if (barLikeManMenu)
			{
				if (cl != null && cl.DefaultItem)
                {
                    if (!bar.Font.Bold)
                    {
                        font = new Font(bar.Font, FontStyle.Bold);
                        ownFont = true;
                    }
                    else if (!bar.Font.Underline)
                    {
                        font = new Font(bar.Font, FontStyle.Underline);
                        ownFont = true;
                    }
                }
			}
			
			Brush foreBrush = null;
			VsdOfficeXP s = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOfficeXP;
			
			// Disabled links always get ForeDisColor; enabled links pick main-menu or submenu
			// colors, with the highlighted pair used only for Hot.
			if (cl.Enabled)
			{
				switch (cl.State)
				{

					case ItemStateEnum.Normal:
					case ItemStateEnum.Pressed:
					case ItemStateEnum.Open:
					case ItemStateEnum.Dragged:

						if (bar is C1MainMenu)
						{
							foreBrush = s.CreateForeBrush(s.MainMenuFore);
						}
						else
						{
							foreBrush = s.CreateForeBrush(s.SubMenuItemFore);
						}

						break;
					case ItemStateEnum.Hot:
						if (bar is C1MainMenu)
						{
							
							foreBrush = s.CreateForeBrush(s.MainMenuForeHi);
						}
						else
						{
							foreBrush = s.CreateForeBrush(s.SubMenuItemForeHi);
						}
						break;
				}
			}
			else
			{
				foreBrush = s.CreateForeBrush(s.ForeDisColor);
				
			}

			string txt = PrepareText(cl);


			switch (cl.State)
			{
				case ItemStateEnum.Normal:
					
				case ItemStateEnum.Hot:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
				
					
					g.DrawString(txt, font, foreBrush, r, bar.TextFormat);

					// The shortcut text goes into the same rectangle as the label, and the bar's
					// ShortcutFormat places it apart from the label.
					if (barLikeManMenu  
						&& (cl.Command.Shortcut != Shortcut.None)
						&& cl.Command.ShowShortcut)
					{
						g.DrawString(ShortcutHelper.GetShortcutText(cl.Command), font, foreBrush,
									 r, bar.ShortcutFormat);
					}
					break;

				case ItemStateEnum.Pressed:
					
					// On a real toolbar, pressed text shifts one pixel down and right so it
					// appears pushed in; menus and menu-like bars draw pressed text in place.
					if (!(bar is C1ToolBar) || barLikeManMenu)
					{
						goto case ItemStateEnum.Normal;
					}
					else
					{
						r.Offset(1, 1);
						goto case ItemStateEnum.Normal;
					}
				}
			if (ownFont)
				font.Dispose();
		}
		/// <summary>
		/// Draws a caption as a delimiter line across the link, with the caption text centered over
		/// it on a filled patch that hides the line behind the text.
		/// </summary>
		public override void DrawCaptionText(CalviNixLink cl, System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;
			VsdOfficeXP s = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOfficeXP;
			
			Rectangle rd = r;
			int dw = GetDelimiterWidth(cl.CommandBar);
			// The line sits at the vertical middle of r and runs from r.X to the link's right
			// edge.
			rd = new Rectangle(rd.X, rd.Y + (rd.Height - dw) / 2, cl.Bounds.Right - rd.X, dw);

			Pen p = s.CreatePen(s.SubMenuDelim);
			g.DrawLine(p, rd.X, rd.Y, rd.Right, rd.Y);

			// Centers r within the line span, e.g. rd.X 10, rd.Width 100, r.Width 40 gives r.X 40.
			r.X = rd.X + (rd.Width - r.Width) / 2;
			Brush brush = null;
			
			if(cl.State == ItemStateEnum.Hot)
			{
				brush = s.CreateForeBrush(s.SubMenuItemBackHi);
			}
			else
			{
				brush = s.CreateBrush(s.SubMenuItemBack);
			}

			g.FillRectangle(brush, r);
			if (cl.State == ItemStateEnum.Hot)
			{
				brush = s.CreateForeBrush(s.SubMenuItemForeHi);				
			}
			else
			{
				 brush = s.CreateForeBrush(s.SubMenuItemFore); 
			}

			g.DrawString(CaptionText(cl), bar.Font, brush, r, BarAddIn.s_toolBarFormat);
		}
		public override void DrawCommandRegion(CalviNixLink cl, System.Drawing.Graphics g, System.Drawing.Rectangle r, System.Drawing.Rectangle arrowr)
		{
			VsdOfficeXP s = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOfficeXP;
			Brush brush = null;
			
			// Background priority: a checked idle item, then pressed state or command, then Open
			// (highlighted only in design mode), then Hot (highlighted only if enabled), then the
			// plain main-menu or toolbar background.
			if (cl.State == ItemStateEnum.Normal && cl.Command.Checked)
			{
				brush = s.CreateBrush(s.SubMenuCheckBack);
			}
			else
			{
				if (cl.State == ItemStateEnum.Pressed || cl.Command.Pressed)
				{
                    brush = s.CreateForeBrush(s.SubMenuItemBackPressed);
                }
                else if (cl.State == ItemStateEnum.Open)
                {
                    if (cl.Bar.DesignMode)
                    {
                        brush = s.CreateBrush(s.SubMenuBarBackHi);
                    }
                    else
                    {
                        brush = s.CreateBrush(s.SubMenuBarBack);
                    }
                }
                else if (cl.State == ItemStateEnum.Hot)
                {
                    if (cl.Enabled)
                    {
                        brush = s.CreateForeBrush(s.SubMenuItemBackHi);
                    }
                    else
                    {
                        brush = s.CreateBrush(s.SubMenuItemBack);
                    }
                }
                else if (cl.Bar is C1MainMenu)
                {
					brush = s.CreateBrush(s.MainMenuBack);
				}
				else
				{
					brush = s.CreateBrush(s.ToolBarBack);
				}
				
			}
			g.FillRectangle(brush, r);

			Pen hiPen = s.CreatePen(s.SubMenuItemBordHi);
			if ((cl.State == ItemStateEnum.Hot) || (cl.State == ItemStateEnum.Pressed) || (cl.Command.Pressed) || (cl.State == ItemStateEnum.Dragged) || (cl.Command.Checked) || (cl.State == ItemStateEnum.Open && cl.Bar.DesignMode))
			{
				// Width and height are reduced by one because DrawRectangle covers one pixel
				// beyond the given size.
				g.DrawRectangle(hiPen, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
			}
		}
		/// <summary>
		/// Unlike DrawCommandRegion, this paints only the icon column for idle items and relies on
		/// the menu background for the rest of the row.
		/// </summary>
		public override void DrawMenuItemRegion(CalviNixLink cl, Graphics g, System.Drawing.Rectangle r, int barSize)
		{

			VsdOfficeXP s = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOfficeXP;
			Brush brush = null;
			
			Pen hiPen = s.CreatePen(s.SubMenuItemBordHi);

			switch (cl.State)
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Dragged:
					
					// The icon column is barSize wide at the left edge, or at the right edge when
					// the bar is right-to-left.
					Rectangle checkRect = new Rectangle(cl.Bounds.X, cl.Bounds.Y, barSize, cl.Bounds.Height);

					if (cl.Bar.RightToLeft != RightToLeft.No)
					{
						checkRect = new Rectangle(cl.Bounds.Right - barSize, cl.Bounds.Y, barSize, cl.Bounds.Height);
					}
					

					// Items that are not recent get a lighter icon column when no back image is
					// set.
					if (!cl.IsRecent && s.BackImage == null)
					{
						brush = s.CreateBrush(ControlPaint.LightLight(s.SubMenuBarBack));
					}
					else
					{
						if (s.BackImage != null && s.BackImageInImageBar)
						{ // bug 30914 - backImage is used.
							brush = s.CreateBrush(s.SubMenuBarBack);
						}
						else
						{
							brush = s.CreateForeBrush(s.SubMenuBarBack);
						}
					}

					g.FillRectangle(brush, checkRect);
					// A command in pressed state gets a highlighted, bordered square at its check
					// rectangle.
					if (cl.Command.Pressed)
					{
						Rectangle cr = cl.CheckRect;
						Brush pressB = s.CreateForeBrush(s.SubMenuItemBackPressed);
						g.FillRectangle(pressB, cr);
						g.DrawRectangle(hiPen, new Rectangle(cr.X, cr.Y, cr.Width - 1, cr.Height - 1));
					}

					break;

				case ItemStateEnum.Pressed:
					brush = s.CreateForeBrush(s.SubMenuItemBackPressed);
					
					g.FillRectangle(brush, r);
					break;

				case ItemStateEnum.Open:
                    // In design mode an open item is highlighted and outlined; at run time it
                    // blends with the submenu bar background.
                    if (cl.Bar.DesignMode)
                    {
                        brush = s.CreateBrush(s.SubMenuBarBackHi);
                        g.FillRectangle(brush, r);
                        g.DrawRectangle(hiPen, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
                    }
                    else
                    {
                        brush = s.CreateBrush(s.SubMenuBarBack);
                        g.FillRectangle(brush, r);
                    }
					break;

				case ItemStateEnum.Hot:
					if (cl.Enabled)
					{
						brush = s.CreateForeBrush(s.SubMenuItemBackHi);
					}
					else
					{
						brush = s.CreateBrush(s.SubMenuItemBack);
					}
					g.FillRectangle(brush, r);
					g.DrawRectangle(hiPen, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
					break;
			}
		}
		/// <summary>
		/// Menus draw a separator row that keeps the icon column color, then a line after the
		/// column; toolbars draw a single thin line across the bar's thickness.
		/// </summary>
		public override void DrawCommandDelimiter(CalviNixLink cl, System.Drawing.Graphics g)
		{
			Rectangle rect = cl.Bounds;
			
			VsdOfficeXP s = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOfficeXP; 

			int dw = GetDelimiterWidth(cl.CommandBar);
			
			if (cl.CommandBar.Horizontal)
			{
				rect = new Rectangle(rect.X, rect.Y, dw, rect.Height);
			}
			else
			{
				rect = new Rectangle(rect.X, rect.Y, rect.Width, dw);
			}
			Pen dp = s.CreatePen(s.SubMenuDelim);

			Brush brush = null;
			bool isRightToLeft = (cl.Bar.RightToLeft != System.Windows.Forms.RightToLeft.No);
			if (cl.CommandBar is CalviNixMenu)
			{

				bool sep = ((CalviNixMenu)cl.CommandBar).SeparateCheckBar;
				int barSize = cl.CommandBar.DefaultItemSize;
				// With SeparateCheckBar the column is two default item sizes wide.
				if (sep)
				{
					barSize *= 2;
				}

				// A hot separator in design mode is filled with the highlight color over its whole
				// bounds.
				if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.Bar.DesignMode)
				{
					brush = s.CreateForeBrush(s.SubMenuItemBackHi);
					g.FillRectangle(brush, cl.Bounds);
				}
				else
				{
					brush = s.CreateBrush(s.SubMenuBarBack);
					g.FillRectangle(brush, rect.X + (isRightToLeft ? barSize : 0), rect.Y, barSize, dw);
					brush = s.CreateBrush(s.SubMenuItemBack);
					g.FillRectangle(brush, rect.X + barSize, rect.Y, rect.Width - barSize + 1, dw);
				}
				// In left-to-right menus the line starts after the column plus horizontal padding;
				// in right-to-left menus only the width is cut, so the line ends before the
				// column.
				if (!isRightToLeft)
				{
					rect.X += barSize + cl.CommandBar.PaddingH;
				}
				rect.Width -= barSize + cl.CommandBar.PaddingH;

				g.DrawLine(dp, rect.X, rect.Y + 1, rect.Right, rect.Y + 1);
			}
			else //command bar
			{
				if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.Bar.DesignMode)
				{
					brush = s.CreateForeBrush(s.SubMenuItemBackHi);
					g.FillRectangle(brush, cl.Bounds);
				}

				// Horizontal toolbars get a vertical line and vertical ones a horizontal line,
				// each inset by one pixel at start and two at end.
				if (cl.CommandBar.Horizontal)
					g.DrawLine(dp, rect.X + 1, rect.Y + 1, rect.X + 1, rect.Bottom - 2);
				else
					g.DrawLine(dp, rect.X + 1, rect.Y + 1, rect.Right - 2, rect.Y + 1);
			}
		}
		public override void DrawCommandDropDownArrow(CalviNixLink cl, System.Drawing.Graphics g, System.Drawing.Rectangle r, bool sep)
		{
			VsdOfficeXP s = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOfficeXP;
			Pen hiPen = s.CreatePen(s.SubMenuItemBordHi);			
			// For split buttons a highlight line separates the arrow part, on its left edge, or on
			// its right edge in right-to-left layout.
			if (sep)
			{
				if (cl.Bar.RightToLeft == RightToLeft.No)
				{
					g.DrawLine(hiPen, r.X, r.Y, r.X, r.Bottom - 1);
				}
				else
				{
					g.DrawLine(hiPen, r.Right, r.Y, r.Right, r.Bottom - 1);
				}
			}
			Color img;

			// The arrow uses the highlight foreground when hot or pressed and the disabled color
			// when the link is disabled.
			if (cl.State == ItemStateEnum.Hot || cl.State == ItemStateEnum.Pressed)
			{
				img = cl.Enabled ? s.SubMenuItemForeHi : s.ForeDisColor;
			}
			else
			{
				img = cl.Enabled ? s.SubMenuItemFore : s.ForeDisColor;
			}
			SysImages.DrawDownArrow(g, img, r);
		}
		public override void DrawToolBarDragger(C1ToolBar bar, System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			bool wasH = bar.Horizontal;
			Point a = new Point(r.X + 1, r.Y + 1);

			int depthx, depthy, ofsx, ofsy;
			if (wasH)
			{
				depthx = 0;
				depthy = 2;
				ofsx = r.Width - 2;
				ofsy = 0;
			}
			else
			{
				depthx = 2;
				depthy = 0;
				ofsx = 0;
				ofsy = r.Height - 2;
			}

			VsdOfficeXP s = GetStyleDescriptorAndCheck(bar) as VsdOfficeXP;
			// Draws parallel lines two pixels apart while the start point stays inside r. For a
			// horizontal bar with r.Height 10, lines start at r.Y+1, +3, +5, +7 and +9, giving
			// five lines each r.Width-2 long.
			while (r.Contains(a))
			{
				Point b = a;
				b.Offset(ofsx, ofsy);
				g.DrawLine(s.CreatePen(s.SubMenuDelim), a, b);
				a.Offset(depthx, depthy);
			}
			
		}
		public override void FillToolBarRegion(C1ToolBar bar, System.Drawing.Rectangle r, System.Drawing.Graphics g)
		{
			VsdOfficeXP s = GetStyleDescriptorAndCheck(bar) as VsdOfficeXP; 
			Brush brush;
			if (bar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				brush = s.CreateBrush(s.SubMenuItemBack);
			}
			else
			{
				brush = s.CreateBrush(s.ToolBarBack);
			}
			g.FillRectangle(brush, r);
		}
		public override bool SolidBackgound
		{
			get
			{
				return false;
			}
		}
		public override void FillMenuBarRegion(CalviNixMenu bar, System.Drawing.Graphics g, System.Drawing.Drawing2D.GraphicsPath path)
		{
			VsdOfficeXP s = GetStyleDescriptorAndCheck(bar) as VsdOfficeXP;
			Brush brush = s.CreateBrush(s.SubMenuItemBack);
			g.FillPath(brush, path);
		}

		/// <summary>
		/// The tick is built from r.Width. For 16: width 2, stroke 2, right 8 gives points (Left+5,
		/// Top+8), (Left+7, Top+10), (Left+11, Top+6), a short down stroke and a longer up stroke.
		/// </summary>
		public override void DrawCheckMark(CalviNixLink cl, System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			VsdOfficeXP s = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOfficeXP;

			Point[] points = new Point[3];

			int width = r.Width / 6;
			int stroke = r.Width / 8;
			int right = r.Width / 2;

			points[1].X = r.Left + r.Width / 2 - r.Width / 10;
			points[1].Y = r.Top + right + width;

			points[0].X = points[1].X - width;
			points[0].Y = points[1].Y - width;

			points[2].X = points[0].X + width * 2 + stroke;
			points[2].Y = points[1].Y - width - stroke;
			bool hi = cl.State == ItemStateEnum.Hot;

			// The check square fills, its tick (2-pixel pen) and its border all switch to
			// highlighted colors when the link is hot.
			Brush rec = s.CreateForeBrush(hi ? s.SubMenuCheckBackHi : s.SubMenuCheckBack);
			g.FillRectangle(rec, r);

			Pen p = s.CreatePen(hi ? s.SubMenuCheckForeHi : s.SubMenuCheckFore, 2);
			g.DrawLines(p, points);

			p = s.CreatePen(hi ? s.SubMenuCheckBordHi : s.SubMenuCheckBord);
			g.DrawRectangle(p, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));

		}


		public override void DrawToolBarExtension(CalviNixLink cl, System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			DrawCommandRegion(cl, g, r, r);
			// Any state other than Normal draws the extension glyph highlighted.
			bool hi = cl.State != ItemStateEnum.Normal;
			DrawBarExtension(cl, g, r, hi);
		}

		public override void DrawMenuBarBorder(CalviNixMenu bar, System.Drawing.Graphics g, System.Drawing.Rectangle r, System.Drawing.Drawing2D.GraphicsPath path)
		{
			VsdOfficeXP s = GetStyleDescriptorAndCheck(bar) as VsdOfficeXP;
			Pen p = s.CreatePen(s.SubMenuBarBack);

			// The left inner edge uses the icon column color, so it joins the column. The other
			// inner edges use the item background, and the outline path is drawn last in the
			// delimiter color.
			g.DrawLine(p, r.X + 1, r.Y + 1, r.X + 1, r.Bottom - 1);

			p = s.CreatePen(s.SubMenuItemBack);

			g.DrawLine(p, r.X + 1, r.Y + 1, r.Right - 2, r.Y + 1);
			g.DrawLine(p, r.Right - 2, r.Y + 1, r.Right - 2, r.Bottom - 2);
			g.DrawLine(p, r.X + 1, r.Bottom - 2, r.Right - 2, r.Bottom - 2);

			p = s.CreatePen(s.SubMenuDelim);
			g.DrawPath(p, path);

		}
		#endregion
	}
}
