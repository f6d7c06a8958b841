/*
 * Paints command bar items, toolbars, menus and outbar pages in a flat, beveled style, using
 * ControlPaint 3D borders for raised and sunken states and the shared Painter glyph set for arrows
 * and edges. Each link method gets its ClassicColorTable through the inherited GetColors.
 * GetColors first makes the bar rebuild its colors when they were built for another look and feel,
 * so brushes come from a table of this renderer's kind. Pressed states shift content one pixel
 * down and right to match the sunken border. DrawItemBody chains DrawHighlight and the inherited
 * submenu arrow.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Classic look and feel renderer.
	/// </summary>
	internal class ClassicRenderer : LinkRenderer
	{
		public ClassicRenderer() : base()
		{
		}

		/// <summary>
		/// GetColors compares this value with the bar's color table to decide whether the bar must
		/// rebuild its colors.
		/// </summary>
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Classic;
			}
		}

		public override ColorTable CreateColorScheme(IBarStyle bar)
		{
			return new ClassicColorTable(bar);
		}

		/// <summary>
		/// Classic bars reserve one pixel more border than the base default of 3.
		/// </summary>
		public override int GetBorderWidth(IBarStyle bar)
		{
            return 4;
		}

        public override void DrawImage(CalviNixLink l, Graphics g, Rectangle r)
        {
            // DrawLinkIcon returns true when the rectangle is empty or when it has drawn an icon,
            // including the placeholder icon used when the command has neither an icon nor an
            // image. So the bitmap path below runs only for a command with an Image and no Icon.
            if ((r.IsEmpty) || (DrawLinkIcon(l, g, r, l.State == ItemStateEnum.Pressed)))
                return;

            Image image = GetLinkImage(l);
            // Shrinks the rectangle to an integer multiple or a fraction of the image size,
            // centred in r; see FitRectangle.
            r = FitRectangle(r, image.Size);

            if (l.Enabled)
            {
                // The one-pixel shift gives the pushed look; disabled images are drawn grayed and
                // never shifted.
                if (l.State == ItemStateEnum.Pressed)
                    r.Offset(1, 1);

                g.DrawImage(image, r, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            }
            else
                DrawGrayImage(g, r, image);
        }

        public override void DrawOutBarButton(C1OutBar ob, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool vertical)
        {
            // A pressed button gets a sunken border and its glyph moves one pixel; otherwise the
            // border is raised.
            if (pressed)
            {
                ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
                r.Offset(1, 1);
            }
            else
                ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
            
            Color cl = enabled ? ob.ForeColor : SystemColors.GrayText;
            // The up flag picks one of two glyphs from the shared Painter set, drawn in the
            // outbar's fore color, or in gray text when disabled.
            if (up)
                Painter.DrawFourth(g, cl, r);
            else
                Painter.DrawThird(g, cl, r);
        }

        public override void DrawOutPage(C1OutBar ob, C1OutPage op, Graphics g, Rectangle r)
        {
            Rectangle imageRect = op.ImageBounds;
            Rectangle textRect = op.TextBounds;

            // Each bound is shifted only when non-empty, so an empty rectangle still means there
            // is nothing to draw.
            if (ob.IsPressed(op))
            {
                ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
                if (!imageRect.IsEmpty)
                    imageRect.Offset(1, 1);
                if (!textRect.IsEmpty)
                    textRect.Offset(1, 1);
            }
            else
                ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);

            // FitOutBarImage resizes imageRect in place through ref and returns null when there is
            // no image or the rectangle is empty.
            Image image = FitOutBarImage(ob, op, ref imageRect);
            if (image != null && !imageRect.IsEmpty)
                g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);

            if (op.Enabled)
            {
                // Pressed or hot pages use the highlight title brush; disabled pages are embossed
                // against the outbar back color.
                if (ob.IsPressed(op) || ob.IsHot(op))
                    g.DrawString(op.Text, ob.Font, ob.TitleHiBrush, textRect, ob.CaptionFormat);
                else
                    g.DrawString(op.Text, ob.Font, ob.TitleBrush, textRect, ob.CaptionFormat);
            }
            else
                ControlPaint.DrawStringDisabled(g, op.Text, ob.Font, ob.BackColor, textRect, ob.CaptionFormat);
        }

        public override void DrawText(CalviNixLink l, Graphics g, Rectangle rect)
        {
            IBarStyle bar = l.HostBar;
            Brush tb = null;
            // A shortcut is drawn only when the command has one, asks to show it, and the bar is
            // laid out like a menu.
            bool sc = l.Command.Shortcut != Shortcut.None && l.Command.ShowShortcut;
            bool barLikeMenu = bar.BarLikeMenu;
            Font font = bar.Font;

            // The default item of a menu-like bar is emphasized: bold if the bar font is not bold,
            // otherwise underlined if it is not underlined. A font that is already both keeps the
            // bar font.
            if (barLikeMenu && l.DefaultItem)
            {
                if (!bar.Font.Bold)
                    font = new System.Drawing.Font(bar.Font, System.Drawing.FontStyle.Bold);
                else if (!bar.Font.Underline)
                    font = new System.Drawing.Font(bar.Font, System.Drawing.FontStyle.Underline);
            }

            ClassicColorTable pal = GetColors(bar) as ClassicColorTable;
            
            switch (l.State)
            {
                case ItemStateEnum.Normal:
                case ItemStateEnum.Pressed:
                case ItemStateEnum.Open:
                case ItemStateEnum.Dragged:
                    tb = pal.GetSolidBrush(pal.ForeColor);
                    break;
                // Hot items take the highlight fore color only on menu-like bars other than the
                // main menu; hot items on the main menu and on toolbars keep the normal fore
                // color.
                case ItemStateEnum.Hot:
                    {
                        if (bar is C1MainMenu)
                            tb = pal.GetSolidBrush(pal.ForeColor);
                        else 
                            if (barLikeMenu) 
                            tb = pal.GetSolidBrush(pal.ForeHiColor);
                        else
                            tb = pal.GetSolidBrush(pal.ForeColor);
                        break;
                    }
            }

            string text = GetDisplayText(l);

            // Only pressed toolbar buttons shift their text, matching the image offset in
            // DrawImage; menu-like bars keep their text in place.
            if (l.State == ItemStateEnum.Pressed && (bar is C1ToolBar) && !barLikeMenu)
                rect.Offset(1, 1);

            switch (l.State)
            {
                case ItemStateEnum.Normal:
                case ItemStateEnum.Pressed:
                case ItemStateEnum.Open:
                case ItemStateEnum.Dragged:
                    if (l.Enabled)
                    {
                        g.DrawString(text, font, tb, rect, bar.TextFormat);
                        // The shortcut is drawn into the same rectangle as the text, positioned by
                        // the bar's ShortcutFormat.
                        if (barLikeMenu && sc)
                            g.DrawString(ShortcutHelper.ToDisplayString(l.Command.Shortcut), bar.Font, tb, rect, bar.ShortcutFormat);
                    }
                    else
                    {
                        // Disabled text is embossed using the table back color, while the shortcut
                        // uses the disabled fore color.
                        ControlPaint.DrawStringDisabled(g, text, font, pal.BackColor, rect, bar.TextFormat);
                        if (barLikeMenu && sc)
                            ControlPaint.DrawStringDisabled(g, ShortcutHelper.ToDisplayString(l.Command.Shortcut),
                                font, pal.ForeDisColor, rect, bar.ShortcutFormat);
                    }
                    break;

                // Hot items are drawn with the chosen brush without checking Enabled.
                case ItemStateEnum.Hot:
                    g.DrawString(text, font, tb, rect, bar.TextFormat);
                    if (barLikeMenu && sc)
                        g.DrawString(ShortcutHelper.ToDisplayString(l.Command.Shortcut), font, tb, rect, bar.ShortcutFormat);
                    break;
            }
        }

        public override void DrawCaption(CalviNixLink l, Graphics g, Rectangle rect)
        {
            IBarStyle bar = l.HostBar;
            ClassicColorTable pal = GetColors(bar) as ClassicColorTable;
            Rectangle lrect = l.Bounds;

            // Draws a 2-pixel sunken line across the middle of the link, then centres the caption
            // rectangle over it. Filling that rectangle next blanks the line behind the caption.
            // Example: for a link 100 wide and a caption 40 wide, rect.X becomes lrect.X + 30.
            ControlPaint.DrawBorder3D(g, lrect.X + 1, lrect.Y + lrect.Height / 2, lrect.Width - 2, 2, Border3DStyle.SunkenOuter);
            rect.X = lrect.X + (lrect.Width - rect.Width) / 2;

            Brush b = null;
            if (l.State == ItemStateEnum.Hot)
                b = pal.GetSolidBrush(pal.BackHiColor);
            else
                b = pal.GetBrush(pal.BackColor);
            g.FillRectangle(b, rect);

            if (l.State == ItemStateEnum.Hot)
                b = pal.GetSolidBrush(pal.ForeHiColor);
            else
                b = pal.GetSolidBrush(pal.ForeColor);
            // GetLinkCaption drops the first and last characters of the link text and trims the
            // rest.
            g.DrawString(GetLinkCaption(l), bar.Font, b, rect, CommandBarController.CenteredHiddenPrefixFormat);
        }

        public override void DrawHighlight(CalviNixLink l, Graphics g, Rectangle rect, Rectangle textRect)
        {
            ClassicColorTable pal = GetColors(l.HostBar) as ClassicColorTable;
            // The whole item is first cleared to the back color; checked or pressed commands in
            // the Normal state are then lightened.
            Brush br = pal.GetBrush(pal.BackColor);
            g.FillRectangle(br, rect);

            if ((l.Command.Checked || l.Command.Pressed) && l.State == ItemStateEnum.Normal)
            {
                br = pal.GetBrush(pal.LightBackColor);
                g.FillRectangle(br, rect);
            }

            // A hot item on a parked main menu is drawn sunken, like a pressed one, rather than
            // raised.
            bool parkedHot = l.HostBar.BarIsParked && (l.HostBar is C1MainMenu) && l.State == ItemStateEnum.Hot;

            // A plain hot item gets only a raised border and stops here. Checked or pressed
            // commands fall through to the sunken border even while hot.
            if (l.State == ItemStateEnum.Hot && !l.Command.Checked && !l.Command.Pressed && !parkedHot)
            {
                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
                return;
            }

            if (l.State == ItemStateEnum.Pressed || l.State == ItemStateEnum.Open || l.Command.Checked
                || l.Command.Pressed || l.State == ItemStateEnum.Dragged || parkedHot)
                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.SunkenOuter);
        }
		
        public override void DrawCheck(CalviNixLink l, Graphics g, Rectangle rect, int gripWidth)
        {
            ClassicColorTable pal = GetColors(l.HostBar) as ClassicColorTable;

            Rectangle rect2 = rect;
            Rectangle ImageRect = l.ImageRect;
            Rectangle checkRect = l.CheckRect;

            // Only a CalviNixMenu can ask for a separate check bar, which changes how much of the
            // row the hot fill leaves uncovered.
            bool drawCheckBar = l.OwnerBar is CalviNixMenu && ((CalviNixMenu)l.OwnerBar).SeparateCheckBar;

            // Checked or pressed commands get a sunken check box. It has a lighter fill unless the
            // item is hot, where the hot fill supplies the color.
            if (l.Command.Checked || l.Command.Pressed)
            {
                if (l.State != ItemStateEnum.Hot)
                {
                    Brush br = pal.GetBrush(pal.LightBackColor);
                    g.FillRectangle(br, checkRect);
                }
                ControlPaint.DrawBorder3D(g, checkRect, Border3DStyle.SunkenOuter);
            }

            if (l.State == ItemStateEnum.Hot)
            {
                if ((l.Command.HasImage) || (l.Command.Checked) || (l.Command.Pressed))
                {
                    if (l.Enabled)
                    {
                        if ((!l.Command.Checked) && (!l.Command.Pressed) || drawCheckBar)
                            ControlPaint.DrawBorder3D(g, l.ImageRect, Border3DStyle.RaisedInner);

                        // n is the width kept clear of the hot fill at the left. Example without a
                        // check bar, with image and check both 16 wide: n = 17, so the fill starts
                        // at rect.X + 19 and is rect.Width - 18 wide. With a check bar, n = 32.
                        int n = drawCheckBar ? ImageRect.Width + checkRect.Width : Math.Max(ImageRect.Width, checkRect.Width) + 1;
                        rect2 = new Rectangle(rect.X + n + 2, rect.Y,
                            rect.Width - n - 1, rect.Height);
                    }
                }
                Brush b = pal.GetSolidBrush(pal.BackHiColor);
                g.FillRectangle(b, rect2);
                // Hot items end here, so the light background below is painted only for items that
                // are not hot.
                return;
            }

            // Items that are not hot and not hidden recent entries get a very light fill over
            // their full bounds, unless the color table has a back image.
            if (!l.IsHiddenAsRecent && pal.BackImage == null)
            {
                Brush b = pal.GetBrush(ControlPaint.LightLight(pal.BackColor));
                g.FillRectangle(b, l.Bounds);
            }
        }

        public override void DrawDelimiter(CalviNixLink l, Graphics g)
        {
            // Nothing is drawn unless the link is a delimiter or a separator; dashed separators
            // are skipped here.
            if (((!l.Delimiter) && (!l.IsSeparator)) || (l.IsDashedSeparator))
                return;
            
            Rectangle lrect = l.Bounds;
            ClassicColorTable pal = GetColors(l.HostBar) as ClassicColorTable;

            // In design mode, a hot separator in a menu is filled with the highlight back color so
            // it shows as selected.
            if ((l.IsSeparator) && (l.State == ItemStateEnum.Hot) && (l.HostBar is CalviNixMenu) && (l.OwnerBar.DesignMode))
            {
                Brush b = pal.GetSolidBrush(pal.BackHiColor);
                g.FillRectangle(b, l.Bounds);
            }

            // Horizontal bars get a vertical 2-pixel sunken line, and vertical bars a horizontal
            // one, each inset one pixel from the link bounds.
            if (l.HostBar.Horizontal)
                ControlPaint.DrawBorder3D(g, lrect.X + 1, lrect.Y + 1, 2, lrect.Height - 2, Border3DStyle.SunkenOuter);
            else
                ControlPaint.DrawBorder3D(g, lrect.X + 1, lrect.Y + 1, lrect.Width - 2, 2, Border3DStyle.SunkenOuter);
         }

        public override void DrawLeftEdge(CalviNixLink l, Graphics g, Rectangle r, bool vert)
        {
            ClassicColorTable pal = GetColors(l.HostBar) as ClassicColorTable;

            // The vertical variant adds a sunken line before the glyph.
            if (vert)
                ControlPaint.DrawBorder3D(g, r.X, r.Y + 1, 2, r.Height - 2, Border3DStyle.SunkenOuter);

            Color c = l.Enabled ? pal.ForeColor : pal.ForeDisColor;
            Painter.DrawThird(g, c, r);
        }

        public override void DrawToolBarBorder(C1ToolBar tb, Graphics g, Rectangle rc)
        {
            ControlPaint.DrawBorder3D(g, rc, Border3DStyle.RaisedInner);
        }

        public override void DrawMenuBorder(CalviNixMenu cm, Graphics g, Rectangle rect, System.Drawing.Drawing2D.GraphicsPath rgn)
        {
            // Menus get a single outset border in the system control color.
            ControlPaint.DrawBorder(g, rect, SystemColors.Control, ButtonBorderStyle.Outset);
        }

        public override void FillLinkBackground(CalviNixLink l, Graphics g, Rectangle cmdRect)
        {
            ClassicColorTable pal = GetColors(l.HostBar) as ClassicColorTable;

            // The link background is a Painter glyph in the enabled or disabled fore color.
            Painter.DrawDefault(g, l.Enabled ? pal.ForeColor : pal.ForeDisColor, cmdRect);
        }

        public override void DrawItemBody(CalviNixLink l, Graphics g, Rectangle rect)
        {
            // The same rectangle serves as both item and text rectangle. The submenu arrow is
            // drawn with first set to false, so it uses the normal fore color.
            DrawHighlight(l, g, rect, rect);

            base.DrawSubmenuArrow(l, g, rect, false);
        }
    }
}
