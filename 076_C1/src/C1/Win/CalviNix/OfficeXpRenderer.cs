/*
 * Paints command links, menus, toolbars and menu separators in an Office XP style. Every drawing
 * method gets an OfficeXPColorTable from GetColors for the host bar and picks a brush or pen from
 * it based on link.State, Enabled, Command.Pressed or Checked, and the host type (C1MainMenu,
 * C1ToolBar or CalviNixMenu). CreateColorScheme returns that table type, so the `as
 * OfficeXPColorTable` casts in the other methods expect it. The color matrices and remap table are
 * built once in the static constructor, shared by all instances, and used only by DrawImage to
 * soften normal images and to cast a shadow under hot ones. DrawItemBody combines DrawHighlight
 * with the base class submenu arrow.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Renderer with the Office XP look.
    /// </summary>
	internal partial class OfficeXpRenderer : LinkRenderer
	{
		/// <summary>
		/// Has a single entry that maps opaque black to white. DrawImage uses it only for smoothed
		/// normal images when the button background is dark.
		/// </summary>
		static ColorMap[] cmap;
		/// <summary>
		/// Each output color channel keeps 80% of itself and takes 10% from each of the other two,
		/// and alpha is scaled to 0.7. For example, pure opaque red (1,0,0,1) becomes
		/// (.8,.1,.1,.7), a muted and slightly transparent image.
		/// </summary>
		static float[][] matrix;
		/// <summary>
		/// Every RGB output is 0.33 times the sum of R, G and B, which gives a gray, and alpha is
		/// scaled to 0.35. DrawImage uses it to draw the faint shadow behind a hot image. For
		/// example, red (1,0,0) becomes (.33,.33,.33) at 35% opacity.
		/// </summary>
		static float[][] disabled;

		/// <summary>
		/// Runs once, before the type is first used. None of the arrays it builds is reassigned
		/// anywhere else in this class, so all renderers share the same tables.
		/// </summary>
		static OfficeXpRenderer()
		{
			matrix = new float[5][]; 
			matrix[0] = new float[] {.8f, .1f, .1f, 0, 0};
			matrix[1] = new float[] {.1f, .8f, .1f, 0, 0};
			matrix[2] = new float[] {.1f, .1f, .8f, 0, 0};
			matrix[3] = new float[] {0, 0, 0, .7f, 0};
			matrix[4] = new float[] {0, 0, 0, 0, 1};

			disabled = new float[5][]; 
			disabled[0] = new float[] {.33f, .33f, .33f, 0, 0};
			disabled[1] = new float[] {.33f, .33f, .33f, 0, 0};
			disabled[2] = new float[] {.33f, .33f, .33f, 0, 0};
			disabled[3] = new float[] {0, 0, 0, .35f, 0};
			disabled[4] = new float[] {0, 0, 0, 0, 1};

			// Color.FromArgb with three arguments gives alpha 255, so only fully opaque black
			// pixels are remapped.
			cmap = new ColorMap[1] {new ColorMap()};
			cmap[0].OldColor = Color.FromArgb(0,0,0);
			cmap[0].NewColor = Color.White;
		}

        /// <summary>
        /// Gets the <see cref="LookAndFeelEnum"/> of this renderer.
        /// </summary>
        public override LookAndFeelEnum LookAndFeel
        {
            get { return LookAndFeelEnum.OfficeXP; }
        }

		#region Core

		/// <summary>
		/// Creates a new theme-specific scheme of colors used for painting execution.
		/// </summary>
		/// <param name="proxy">The bar.</param>
		/// <returns>Theme-specific color scheme.</returns>
		public override ColorTable CreateColorScheme(IBarStyle proxy)
		{
			return new OfficeXPColorTable(proxy);
		}

		/// <summary>
		/// Returns the height of a menu item.
		/// </summary>
		/// <param name="proxy">The bar.</param>
		/// <param name="basesize">Default size.</param>
		/// <returns>Item height.</returns>
		public override int GetMenuHeight(IBarStyle proxy, int basesize)
		{
            // Main menu items get the base size plus 4, so a base of 16 gives 20. Other bars get
            // the base size plus 8 but never less than the system menu height, so a base of 16
            // gives Max(24, SystemInformation.MenuHeight).
            if (proxy is C1MainMenu)
            {
                return basesize + 4;
            }
            else
            {
                return Math.Max(basesize + 8, SystemInformation.MenuHeight);
            }
		}

		/// <summary>
		/// Returns the separator height.
		/// </summary>
		/// <returns>Separator height.</returns>
		public override int GetSeparatorHeight()
		{
			// Separators are a fixed 4 pixels tall whatever the bar or font.
			return 4;
		}

		/// <summary>
		/// Determines whether hot tracking is used.
		/// </summary>
		/// <returns>TRUE or FALSE.</returns>
		public override bool UsesHotTracking()
		{
			// Hot tracking and grippers are always on for this look.
			return true;
		}

		/// <summary>
		/// Determines whether bars have a gripper.
		/// </summary>
		/// <returns>TRUE or FALSE.</returns>
		public override bool HasGripper()
		{
			return true;
		}

		#endregion

		#region Execution
		
		/// <summary>
		/// Returns the adjusted link rectangle.
		/// </summary>
		/// <param name="link">A CalviNixLink object.</param>
		/// <param name="linkrect">Command link rectangle.</param>
		/// <returns>Operative rectangle.</returns>
		public override Rectangle AdjustLinkBounds(CalviNixLink link, Rectangle linkrect)
		{
			// Horizontal bars lose 1 pixel at the top and bottom, and vertical toolbars lose 1
			// pixel at the left and right. Any other vertical host keeps the rectangle unchanged.
			// For example, (10,5,40,22) on a horizontal bar becomes (10,6,40,20).
			IBarStyle proxy = link.HostBar;
			Rectangle linkRect = linkrect;
			if (proxy.Horizontal)
			{
				linkRect = new Rectangle(linkrect.Left, linkrect.Top + 1, linkrect.Width, linkrect.Height - 2);
			}
			else if (proxy is C1ToolBar)
			{
				linkRect = new Rectangle(linkrect.Left + 1, linkrect.Top, linkrect.Width - 2, linkrect.Height);
			}

			return linkRect;
		}

		/// <summary>
		/// Draws image.
		/// </summary>
		/// <param name="g">Renderer surface.</param>
		/// <param name="link">A CalviNixLink object.</param>
		/// <param name="rect">Image rectangle.</param>
		public override void DrawImage(CalviNixLink link, Graphics g, Rectangle rect)
		{
			// An empty target draws nothing, and neither the icon nor the image is looked up.
			if (rect.IsEmpty)
			{
				return;
			}

			// An icon takes precedence over an image. When the command has neither, the icon of
			// CalviNix.Empty is drawn, so the icon branch also covers commands with no picture.
			Icon icon = link.Command.Icon;
			if (icon == null && link.Command.Image == null)
			{
				icon = CalviNix.Empty.Icon;
			}

			if (icon != null)
            {
                // FitRectangle adjusts the target to the icon size before any state offset is
                // applied.
                rect = FitRectangle(rect, icon.Size);

                // A hot or open link whose command is not pressed is lifted 1 pixel up and left,
                // like the raised image drawn in the image branch below.
                switch (link.State)
                {
                    case ItemStateEnum.Hot:
                    case ItemStateEnum.Open:
                        if (!link.Command.Pressed)
                        {
                            rect.Offset(-1, -1);
                        }
                        break;
                }

                // Draw icon.
                DrawIconImage(g, icon, rect, link.Enabled);
                // Returning here keeps the image branch from also drawing.
                return;
			}

			Image image = GetLinkImage(link);

			// Correct rectangle position.
            rect = FitRectangle(rect, image.Size);

			if (link.Enabled)
			{
				// The attributes object is disposed after the switch. Every enabled state exits
				// the switch through a break, so disposal is reached.
				ImageAttributes attr = new ImageAttributes();

				switch(link.State)
				{
					case ItemStateEnum.Normal:
					case ItemStateEnum.Dragged:
						// With SmoothImages on, normal and dragged images pass through the muting
						// matrix with gamma 0.6. Otherwise they are drawn exactly as stored.
						if (link.Command.Owner != null && link.Command.Owner.SmoothImages)
						{
							attr.SetColorMatrix(new ColorMatrix(matrix));
							attr.SetGamma(.6f);
							OfficeXPColorTable scheme = GetColors(link.HostBar) as OfficeXPColorTable;
							// On a dark button background, such as brightness 0.3, black pixels
							// become white so the image stays visible.
							if (link.HostBar != null && scheme.ButtonBackColor.GetBrightness() < .4f)
							{
								attr.SetRemapTable(cmap);
							}
							g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr); 						
						}
						else
						{
							g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);  
						}
						break;

					case ItemStateEnum.Hot:
					case ItemStateEnum.Open:
						if (link.Command.Pressed)
						{
							g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel); 
							break;
						}

						// Two-pass raised effect: first a gray, translucent copy is drawn 1 pixel
						// down and right as a shadow.
						attr.SetThreshold(1f);
						attr.SetColorMatrix(new ColorMatrix(disabled));
						rect.Offset(1, 1);
						g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr);						 
						// This moves the image back 2 pixels from the shadow, so it ends up 1
						// pixel up and left of the fitted spot. For a fitted rectangle at (10,10),
						// the shadow lands at (11,11) and the image at (9,9).
						rect.Offset(-2, -2);
						g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel); 
						break;

					// A pressed link shows the plain image at the fitted position, with no shadow
					// and no offset.
					case ItemStateEnum.Pressed:
						g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel); 
						break;
				}

				attr.Dispose();
			}
			else
			{
				// Disabled links skip the state switch entirely and are drawn through the base
				// class gray rendering.
				DrawGrayImage(g, rect, image);
			}
		}
		
		/// <summary>
		/// Draws text.
		/// </summary>
		/// <param name="g">Renderer surface.</param>
		/// <param name="link">A CalviNixLink object.</param>
		/// <param name="rect">Image rectangle.</param>
		public override void DrawText(CalviNixLink link, Graphics g, Rectangle rect)
		{
			IBarStyle proxy = link.HostBar;
			OfficeXPColorTable colorScheme = GetColors(link.HostBar) as OfficeXPColorTable;
			// Only bars that lay out like a menu are treated as vertical here. Only for them are
			// default items emphasized and shortcut text drawn.
			bool isVertical = proxy.BarLikeMenu;
			Font f = proxy.Font;

            // A default item gets a bold font. If the bar font is already bold, it gets a font
            // whose style is underline alone. If the font is already both bold and underlined, the
            // bar font is used as is.
            if (isVertical && link.DefaultItem)
            {
                if (!proxy.Font.Bold)
                {
                    f = new Font(proxy.Font, FontStyle.Bold);
                }
                else
                {
                    if (!proxy.Font.Underline)
                    {
                        f = new Font(proxy.Font, FontStyle.Underline);
                    }
                }
            }

			// The color follows state. Main menus use the bar colors and other hosts the menu
			// colors, with the highlight color for Hot, and a disabled link always uses
			// ForeDisColor.
			Brush br = null;
			if (link.Enabled)
			{
				switch(link.State)
				{
					case ItemStateEnum.Normal:
					case ItemStateEnum.Pressed:
					case ItemStateEnum.Open:
                    case ItemStateEnum.Dragged:
                        if (proxy is C1MainMenu)
                        {
                            br = colorScheme.GetSolidBrush(colorScheme.BarForeColor);
                        }
                        else
                        {
                            br = colorScheme.GetSolidBrush(colorScheme.MenuForeColor);
                        }
						break;
					case ItemStateEnum.Hot:
						if (proxy is C1MainMenu)
						{
							br = colorScheme.GetSolidBrush(colorScheme.BarForeHiColor);
						}
						else
						{
							br = colorScheme.GetSolidBrush(colorScheme.ItemForeColor);
						}
						break;
				}
			}
			else
			{
				br = colorScheme.GetSolidBrush(colorScheme.ForeDisColor);
			}

			string text = GetDisplayText(link);

			// Pressed text moves 1 pixel down and right, but only on horizontal toolbars, to look
			// pushed in.
			if (link.State == ItemStateEnum.Pressed && proxy is C1ToolBar && !isVertical)
			{
				rect.Offset(1, 1);  
			}

			// Draw item.
			switch (link.State)
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Pressed:
				case ItemStateEnum.Hot:
				case ItemStateEnum.Open:
                case ItemStateEnum.Dragged:
					// The shortcut, when shown, is drawn into the same rectangle. Only
					// ShortcutFormat, as opposed to TextFormat, places it apart from the item
					// text.
					g.DrawString(text, f, br, rect, proxy.TextFormat);

					// Draw shortcut text.
					if (isVertical && link.Command.Shortcut != Shortcut.None && link.Command.ShowShortcut)
						g.DrawString(ShortcutHelper.ToDisplayString(link.Command.Shortcut), f, br, rect, proxy.ShortcutFormat);
					break;
			}
		}

		/// <summary>
		/// Draws caption.
		/// </summary>
		/// <param name="g">Renderer surface.</param>
		/// <param name="link">A CalviNixLink object.</param>
		/// <param name="rect">Image rectangle.</param>
		public override void DrawCaption(CalviNixLink link, Graphics g, Rectangle rect)
		{
			// Builds a band GetBorderWidth tall, centered vertically in rect and running from
			// rect.X to the link's right edge, and draws a rule along its top. For example, rect Y
			// 0 with height 20 and a width of 4 gives a band at Y 8, so the rule is drawn at y 8.
			IBarStyle proxy = link.HostBar;
			OfficeXPColorTable colorScheme = GetColors(link.HostBar) as OfficeXPColorTable;
			Rectangle innerRect = rect;
            int paddedLabelHeight = GetBorderWidth(link.HostBar);
            innerRect = new Rectangle(innerRect.X, innerRect.Y + (innerRect.Height - paddedLabelHeight) / 2, link.Bounds.Right - innerRect.X, paddedLabelHeight);
            
            // paint label
            Pen penBorder = colorScheme.GetPen(colorScheme.DarkBorderColor);
            g.DrawLine(penBorder, innerRect.X, innerRect.Y, innerRect.Right, innerRect.Y);

            // paint text
            rect.X = innerRect.X + (innerRect.Width - rect.Width) / 2;
			Brush br = null;

			if (link.State == ItemStateEnum.Hot)
			{
				br = colorScheme.GetSolidBrush(colorScheme.ItemBaseColor);
			}
			else
			{
				br = colorScheme.GetBrush(colorScheme.MenuBackColor);
			}
			// rect has just been centered horizontally on the band. Filling it covers the rule
			// behind the caption, so the text sits in a gap in the line.
			g.FillRectangle(br, rect);

			if (link.State == ItemStateEnum.Hot)
			{
				br = colorScheme.GetSolidBrush(colorScheme.ItemForeColor);
			}
			else
			{
				br = colorScheme.GetSolidBrush(colorScheme.MenuForeColor);
            }
            // The caption is drawn centered using a format that hides the prefix character.
            g.DrawString(GetLinkCaption(link), proxy.Font, br, rect, CommandBarController.CenteredHiddenPrefixFormat);
		}

		/// <summary>
		/// Draws the highlight of a link.
		/// </summary>
		/// <param name="g">Renderer surface.</param>
		/// <param name="link">A CalviNixLink object.</param>
		/// <param name="rect">Image rectangle.</param>
        /// <param name="innerRect">Inner bar rectangle.</param>
        public override void DrawHighlight(CalviNixLink link, Graphics g, Rectangle rect, Rectangle innerRect)
		{
			// The first matching case wins: a checked link in Normal state, then pressed state or
			// a pressed command, then Open, then Hot, then a main menu background, and finally
			// GripColor. So a checked link that is hot gets the hot fill, yet still gets the
			// border below.
			OfficeXPColorTable colorScheme = GetColors(link.HostBar) as OfficeXPColorTable;
			Brush br = null;

			if (link.State == ItemStateEnum.Normal && link.Command.Checked)
			{
				br = colorScheme.GetBrush(colorScheme.ButtonPressedColor);
			}
			else if (link.State == ItemStateEnum.Pressed || link.Command.Pressed)
			{
				br = colorScheme.GetSolidBrush(colorScheme.SeparatorColor);
			}
			else if (link.State == ItemStateEnum.Open)
			{
				if (link.OwnerBar.DesignMode)
				{
					br = colorScheme.GetBrush(colorScheme.ButtonBorderColor);
				}
				else
				{
					br = colorScheme.GetBrush(colorScheme.ButtonBackColor);
				}
			}
			else if (link.State == ItemStateEnum.Hot)
			{
				if (link.Enabled)
				{
					br = colorScheme.GetSolidBrush(colorScheme.ItemBaseColor);
				}
				else
				{
					br = colorScheme.GetBrush(colorScheme.MenuBackColor);
				}
			}
			else if (link.OwnerBar is C1MainMenu)
			{
				br = colorScheme.GetBrush(colorScheme.BarBackColor);
			}
			else
			{
				br = colorScheme.GetBrush(colorScheme.GripColor);
			}
			g.FillRectangle(br, rect);

			Pen penBorder = colorScheme.GetPen(colorScheme.ItemBorderColor);

			// The border is drawn for hot, pressed, dragged or checked links, and for open links
			// in design mode. Width and Height are reduced by 1 because DrawRectangle also paints
			// the right and bottom edge pixels, so a 24x22 rect is outlined within its own pixels.
			if (link.State == ItemStateEnum.Hot || link.State == ItemStateEnum.Pressed 
				|| link.Command.Pressed || link.State == ItemStateEnum.Dragged || link.Command.Checked 
				|| (link.State == ItemStateEnum.Open && link.OwnerBar.DesignMode)) 
			{
				g.DrawRectangle(penBorder, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
			}
		}

        /// <summary>
        /// Draws the check area.
        /// </summary>
        /// <param name="g">Renderer surface.</param>
        /// <param name="link">A CalviNixLink object.</param>
        /// <param name="rect">Rectangle to draw.</param>
        /// <param name="imgWidth">Image width.</param>
        public override void DrawCheck(CalviNixLink link, Graphics g, Rectangle rect, int imgWidth)
        {
            // In Normal or Dragged state, this fills the image column, imgWidth wide and as tall
            // as the link, starting at the link's left edge rather than at rect. A pressed command
            // also gets a framed box at the link's CheckRect. In the other states, the given rect
            // is filled and sometimes framed.
            IBarStyle proxy = link.HostBar;
            OfficeXPColorTable scheme = GetColors(proxy) as OfficeXPColorTable;
            Brush brushImageArea = null;
            Pen penBorder = scheme.GetPen(scheme.ItemBorderColor);

            switch (link.State)
            {
                case ItemStateEnum.Normal:
                case ItemStateEnum.Dragged:
                    Rectangle barRect = new Rectangle(link.Bounds.X, link.Bounds.Y, imgWidth, link.Bounds.Height);
                    // A visible link with no back image gets a lightened button color. If a back
                    // image exists and is in use, the plain button color brush is used. In every
                    // other case, the solid button color brush is used.
                    if (!link.IsHiddenAsRecent && scheme.BackImage == null)
                    {
                        brushImageArea = scheme.GetBrush(ControlPaint.LightLight(scheme.ButtonBackColor));
                    }
                    else if (scheme.BackImage != null && scheme.UseBackImage)
                    {
                        brushImageArea = scheme.GetBrush(scheme.ButtonBackColor);
                    }
                    else
                    {
                        brushImageArea = scheme.GetSolidBrush(scheme.ButtonBackColor);
                    }

                    g.FillRectangle(brushImageArea, barRect);
                    if (link.Command.Pressed)
                    {
                        Rectangle imgRect = link.CheckRect;
                        Brush brImg = scheme.GetSolidBrush(scheme.SeparatorColor);
                        g.FillRectangle(brImg, imgRect);
                        g.DrawRectangle(penBorder, imgRect.X, imgRect.Y, imgRect.Width - 1, imgRect.Height - 1);
                    }
                    break;
                case ItemStateEnum.Pressed:
                    Brush brush = scheme.GetSolidBrush(scheme.SeparatorColor);
                    g.FillRectangle(brush, rect);
                    break;
                case ItemStateEnum.Open:
                    if (link.OwnerBar.DesignMode)
                    {
                        brush = scheme.GetBrush(scheme.ButtonBorderColor);
                        g.FillRectangle(brush, rect);
                        g.DrawRectangle(penBorder, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    }
                    else
                    {
                        brush = scheme.GetBrush(scheme.ButtonBackColor);
                        g.FillRectangle(brush, rect);
                    }
                    break;
                case ItemStateEnum.Hot:
                    if (link.Enabled)
                    {
                        brush = scheme.GetSolidBrush(scheme.ItemBaseColor);
                    }
                    else
                    {
                        brush = scheme.GetBrush(scheme.MenuBackColor);
                    }
                    g.FillRectangle(brush, rect);
                    g.DrawRectangle(penBorder, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    break;
            }
        }

        /// <summary>
        /// Draws a delimiter.
        /// </summary>
        /// <param name="g">Renderer surface.</param>
        /// <param name="link">A CalviNixLink object.</param>
        public override void DrawDelimiter(CalviNixLink link, Graphics g)
		{
			// Only delimiters and separators are drawn, and dashed separators are left to other
			// code.
			if ((!link.Delimiter && !link.IsSeparator) || link.IsDashedSeparator)
			{
				return;
			}

			Rectangle intRect = link.Bounds;
			OfficeXPColorTable colorScheme = GetColors(link.HostBar) as OfficeXPColorTable;
			// The strip is GetBorderWidth thick: a vertical strip on horizontal bars and a
			// horizontal strip otherwise.
			int size = GetBorderWidth(link.HostBar);

			if (link.HostBar.Horizontal)
			{
				intRect = new Rectangle(intRect.X, intRect.Y, size, intRect.Height);
			}
			else
			{
                intRect = new Rectangle(intRect.X, intRect.Y, intRect.Width, size);
			}

			// Create pen.
			Pen p = colorScheme.GetPen(colorScheme.DarkBorderColor);

			// Create brush.
			Brush br = null;

			// Calculate split panel size.
			if (link.HostBar is CalviNixMenu)
			{
				// The left column width is the default item size, doubled when the check bar is
				// separate. For example, 22 becomes 44.
				bool isSeparate = ((CalviNixMenu)link.HostBar).SeparateCheckBar;
				int panel = link.HostBar.DefaultItemSize;

				if (isSeparate)
				{
					panel *= 2;
				}

				// A hot separator in design mode is highlighted across its full bounds. Otherwise
				// the strip is painted in two parts, so the image column and the menu background
				// run on through the separator.
				if (link.IsSeparator && link.State == ItemStateEnum.Hot && link.OwnerBar.DesignMode)
				{
					br = colorScheme.GetSolidBrush(colorScheme.ItemBaseColor);
					g.FillRectangle(br, link.Bounds);
				}
				else
				{
					br = colorScheme.GetBrush(colorScheme.ButtonBackColor);
					g.FillRectangle(br, intRect.X, intRect.Y, panel, size);

					br = colorScheme.GetBrush(colorScheme.MenuBackColor);
					g.FillRectangle(br, intRect.X + panel, intRect.Y, intRect.Width - panel + 1, size);
				}

				// The rule starts past the column and the horizontal padding. For example, with X
				// 0, a column of 22 and PaddingH 4, it runs from x 26 to the right edge, 1 pixel
				// below the strip top.
				intRect.X += panel + link.HostBar.PaddingH;
				intRect.Width -= panel + link.HostBar.PaddingH;

                // Draw a line.
                g.DrawLine(p, intRect.X, intRect.Y + 1, intRect.Right, intRect.Y + 1);
            }
			else
            {
                // On bars other than menus, the line is inset by 1 pixel. A horizontal bar gets a
                // vertical splitter, and any other bar gets a horizontal rule.
                if (link.IsSeparator && link.State == ItemStateEnum.Hot && link.OwnerBar.DesignMode)
                {
                    br = colorScheme.GetSolidBrush(colorScheme.ItemBaseColor);
                    g.FillRectangle(br, link.Bounds);
                }
                if (link.HostBar.Horizontal)
				{
					// Draw a splitter.
					g.DrawLine(p, intRect.X + 1, intRect.Y + 1, intRect.X + 1, intRect.Bottom - 2);
				}
				else
				{
					// Draw a regular separator.
					g.DrawLine(p, intRect.X + 1, intRect.Y + 1, intRect.Right - 2, intRect.Y + 1);
				}
			}
		}

		/// <summary>
		/// Draws the left edge and the drop-down arrow.
		/// </summary>
		/// <param name="g">Renderer surface.</param>
		/// <param name="link">A CalviNixLink object.</param>
		/// <param name="rect">Image rectangle.</param>
		/// <param name="first">Whether to draw the edge line.</param>
		public override void DrawLeftEdge(CalviNixLink link, Graphics g, Rectangle rect, bool first)
		{
			// When first is true, a border-colored line is drawn on the left edge of the arrow
			// area. The arrow uses the hot colors for Hot or Pressed links, and ForeDisColor
			// whenever the link is disabled.
			OfficeXPColorTable colorScheme = GetColors(link.HostBar) as OfficeXPColorTable;
			Pen p = colorScheme.GetPen(colorScheme.ItemBorderColor);
			
			if (first)
			{
				g.DrawLine(p, rect.X, rect.Y, rect.X, rect.Bottom - 1);
			}

			Color clr;

			if (link.State == ItemStateEnum.Hot || link.State == ItemStateEnum.Pressed)
			{
				clr = link.Enabled ? colorScheme.ItemForeColor : colorScheme.ForeDisColor;
			}
			else
			{
				clr = link.Enabled ? colorScheme.MenuForeColor : colorScheme.ForeDisColor;
			}

			LinkRenderer.Painter.DrawDownArrow(g, clr, rect);
		}	

		/// <summary>
		/// Draws the toolbar border lines.
		/// </summary>
		/// <param name="proxy">A C1ToolBar object.</param>
		/// <param name="g">Renderer surface.</param>
		/// <param name="rect">Border rectangle.</param>
		public override void DrawToolBarBorder(C1ToolBar proxy, Graphics g, Rectangle rect)
		{
			bool horizontal = proxy.Horizontal;
			Point start = new Point(rect.X + 1, rect.Y + 1);
			int stepX = horizontal ? 0 : 2;
			int stepY = horizontal ? 2 : 0;
			int lengthX = horizontal ? rect.Width - 2 : 0;
			int lengthY = horizontal ? 0 : rect.Height - 2;
			OfficeXPColorTable scheme = GetColors(proxy) as OfficeXPColorTable;
			while (rect.Contains(start))
			{
				Point end = start;
				end.Offset(lengthX, lengthY);
				g.DrawLine(scheme.GetPen(scheme.DarkBorderColor), start, end);
				start.Offset(stepX, stepY);
			}
		}
		
		/// <summary>
		/// Fills the toolbar background.
		/// </summary>
		/// <param name="proxy">A C1ToolBar object.</param>
		/// <param name="rect">Client area rectangle.</param>
		/// <param name="g">Renderer surface.</param>
		public override void FillToolBarBackground(C1ToolBar proxy, Rectangle rect, Graphics g)
		{
			// Drop-down menu toolbars take the menu background, and all other styles use
			// GripColor.
			OfficeXPColorTable scheme = GetColors(proxy) as OfficeXPColorTable;
			Brush br;
			if (proxy.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				br = scheme.GetBrush(scheme.MenuBackColor);
			}
			else
			{
				br = scheme.GetBrush(scheme.GripColor);
			}
			g.FillRectangle(br, rect);
		}

		/// <summary>
		/// Fills the menu background.
		/// </summary>
		/// <param name="proxy">A CalviNixMenu object.</param>
		/// <param name="g">Renderer surface.</param>
		/// <param name="path">Graphics path.</param>
		public override void FillMenuBackground(CalviNixMenu proxy, Graphics g, GraphicsPath path)
		{
            // The fill follows the path, so it keeps the menu's outline rather than a plain
            // rectangle.
            OfficeXPColorTable scheme = GetColors(proxy) as OfficeXPColorTable;
			Brush br = scheme.GetBrush(scheme.MenuBackColor);
			g.FillPath(br, path);
		}

		/// <summary>
		/// Draws the menu border.
		/// </summary>
		/// <param name="proxy">A CalviNixMenu object.</param>
		/// <param name="g">Renderer surface.</param>
		/// <param name="rect">Menu rectangle.</param>
		/// <param name="path">Graphics path.</param>
		public override void DrawMenuBorder(CalviNixMenu proxy, Graphics g, Rectangle rect, GraphicsPath path)
		{
			// The inner left line uses the button color to continue the image column, and the
			// other three inner sides use the menu background. The dark outline path is drawn
			// last, so it lies over both.
			OfficeXPColorTable scheme = GetColors(proxy) as OfficeXPColorTable;
			Pen p = scheme.GetPen(scheme.ButtonBackColor);
			g.DrawLine(p, rect.X + 1, rect.Y + 1, rect.X + 1, rect.Bottom - 1);

			p = scheme.GetPen(scheme.MenuBackColor);
			g.DrawLine(p, rect.X + 1, rect.Y + 1, rect.Right - 2, rect.Y + 1);
			g.DrawLine(p, rect.Right - 2, rect.Y + 1, rect.Right - 2, rect.Bottom - 2);
			g.DrawLine(p, rect.X + 1, rect.Bottom - 2, rect.Right - 2, rect.Bottom - 2);

			p = scheme.GetPen(scheme.DarkBorderColor);
			g.DrawPath(p, path);
		}
		#endregion
	
		#region Window Buttons

		/// <summary>
		/// Fills the link background and draws its check mark.
		/// </summary>
		/// <param name="g">Renderer surface.</param>
		/// <param name="link">A CalviNixLink object.</param>
		/// <param name="rect">Button image rectangle.</param>
		public override void FillLinkBackground(CalviNixLink link, Graphics g, Rectangle rect)
		{
			// Builds a three-point check mark scaled to rect.Width. For a width of 20, the
			// fractions are 3, 2 and 10. That gives points (L+5,T+10), (L+8,T+13) and (L+13,T+8):
			// a short stroke down to the right, then a longer stroke up to the right.
			OfficeXPColorTable scheme = GetColors(link.HostBar) as OfficeXPColorTable;
			Point[] points = new Point[3];
			int panel = rect.Width / 6;
			int panel1 = rect.Width / 8;
			int panel2 = rect.Width / 2;
			points[1].X = rect.Left + rect.Width / 2 - rect.Width / 10;
			points[1].Y = rect.Top + panel2 + panel;
			points[0].X = points[1].X - panel;
			points[0].Y = points[1].Y - panel;
			points[2].X = points[0].X + panel * 2 + panel1;
			points[2].Y = points[1].Y - panel - panel1;

			ItemStateEnum state = link.State;
			bool hot = (state == ItemStateEnum.Hot);
			// Only the Hot state uses the hover colors, and every other state uses the pressed
			// colors.
			Brush br = scheme.GetSolidBrush(hot ? scheme.ButtonHoverColor : scheme.ButtonPressedColor);
			g.FillRectangle (br, rect);

			Pen p = scheme.GetPen(hot ? scheme.ShadowDarkColor : scheme.ShadowColor, 2f);
			g.DrawLines(p, points);

			p = scheme.GetPen(hot ? scheme.FocusInnerColor : scheme.FocusBorderColor);	
			g.DrawRectangle(p, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
		}

		#endregion

		#region Menu Content
		/// <summary>
		/// Draws background of text container.
		/// </summary>
		/// <param name="link">A CalviNixLink object.</param>
		/// <param name="g">Renderer surface.</param>
		/// <param name="rect">Rectangle to draw.</param>
		public override void DrawItemBody(CalviNixLink link, Graphics g, Rectangle rect)
		{
			// The highlight is filled first so the arrow draws on top of it. Any state other than
			// Normal asks for the arrow border.
			DrawHighlight(link, g, rect, rect);

			bool showBorder = !(link.State == ItemStateEnum.Normal);
			base.DrawSubmenuArrow(link, g, rect, showBorder);
		}
		#endregion
	}
}
