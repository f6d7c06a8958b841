/*
 * Paints a C1DockingTab in the Office2007 look: tab shapes, tab text, content borders, the
 * tab-area strip, caption bars and the small scroll, close, list and pin buttons. Nearly every
 * drawing method first gets the owner's style descriptor as a VsdOffice2007 and reads its colors
 * from TabColor. Most then branch on drOffice.Themed. When themed, backgrounds come from
 * ThemeBrushHelper members, and hover highlights go through DrawHotArrow with an ArrowPlace.
 * Otherwise gradients come from the VsdOffice2007.BtnColors returned for a TOOLBAR state that
 * ToolbarStyle computes. Tab outlines come from CreatePath, which builds a rounded, open outline
 * turned to face the owner's Alignment.
 */
namespace C1.Win.CalviNix
{
    using C1.Util.Win;
    using C1.Util.Licensing;
    using C1.Win.CalviNix;
    using C1.Win.C1Themes;
    using C1.Win.C1Themes.Shared;

    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Defines appearance of TabControl in Office2007 style.
    /// </summary>
    internal class DockingTabRendererOffice2007 : DockingTabRenderer
    {
        #region ** fields

        /// <summary>
        /// Names the place where a hot button sits: the tab area, a normal tab, the selected tab,
        /// or an inactive or active caption. GetArrowBorderColor and GetArrowBorderBrush map each
        /// value to its own pair of TabColor members, so every place gets its own hover border and
        /// background.
        /// </summary>
        private enum ArrowPlace {
            TabArea = 0, TabNormal = 1, TabSelected = 2, CaptionInactive = 3, CaptionActive = 4,
        }

        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="DockingTabRendererOffice2007"/> class.
        /// </summary>
        public DockingTabRendererOffice2007() { }

        #endregion ** ctor

        #region ** properties
        /// <summary>
        /// Gets the look and feel to use for painting.
        /// </summary>
        public override LookAndFeelEnum LookAndFeel
        {
            get 
            {
                // The value is fixed and does not depend on the owner or on the theme state.
                return LookAndFeelEnum.Office2007;
            }

        }

        #endregion ** properties

        #region ** help methods

        /// <summary>
        /// Combines the three flags into one TOOLBAR state, which GetBtnColors uses to pick button
        /// colors. Pressed wins over everything, and the checked flag is then dropped. Hot without
        /// pressed gives TS_HOTCHECKED or TS_HOT depending on check. Neither flag gives TS_CHECKED
        /// or TS_NORMAL. For example, (hot=true, pressed=false, check=true) gives TS_HOTCHECKED,
        /// and (false, true, true) gives TS_PRESSED.
        /// </summary>
        private static TOOLBAR ToolbarStyle(bool hot, bool pressed, bool check)
        {
            TOOLBAR state = check ? TOOLBAR.TS_CHECKED : TOOLBAR.TS_NORMAL;
            if (pressed)
                state = TOOLBAR.TS_PRESSED;
            else if (hot)
                state = check ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;
            return state;
        }

        #endregion ** help methods

        #region ** drawing methods

        /// <summary>
        /// Gets extra width of buttons over that portion which used for text out.
        /// </summary>
        /// <param name="tabHeight">Height of tab</param>
        /// <returns>Extra width</returns>
        public override int GetTabSpace(int tabHeight)
        {
            // A constant 5 pixels of extra width per tab, whatever tabHeight is passed in.
            return 5;
        }

        /// <summary>
        /// Calculates the default background color for the tabpage.
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <returns>The default <see cref="Color"/> for the background.</returns>
        protected override Color DefaultTabAreaBackColor(C1DockingTab Owner)
        {
            // The descriptor must be a VsdOffice2007. The as-cast yields null for any other type,
            // and reading TabColor would then throw a NullReferenceException. The same cast
            // pattern is repeated in the drawing methods below.
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            return drOffice.TabColor.TabAreaBackColor;
        }

        /// <summary>
        /// Обводит окантовкой вкладку выделеной страницы.
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">A <see cref="Graphics"/>.</param>
        /// <param name="page">A <see cref="C1DockingTabPage"/> Object represents the selected TabPage.</param>
        /// <param name="hot">Indicates the mouse position.</param>
        protected override void DrawSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool hot)
        {
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            Rectangle rect = page.TabRect;
            // Grows the tab rectangle toward the content side, so the selected tab's shape reaches
            // over the edge between tab strip and page. Top grows 2 px downward and Left grows 2
            // px rightward. Bottom moves up 1 px and grows 1, and Right moves left 1 px and grows
            // 1.
            switch(Owner.Alignment)
            {
                case TabAlignment.Top:
                    rect.Height += 2;
                    break;
                case TabAlignment.Left:
                    rect.Width += 2;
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
            // True when the text runs horizontally: tabs on Top/Bottom with Horizontal or Default
            // text, or tabs on Left/Right with explicitly Horizontal text. Left/Right tabs with
            // Default text count as vertical here.
            bool horz = ((Owner.Alignment == TabAlignment.Top || Owner.Alignment == TabAlignment.Bottom) && (Owner.TextDirection == TabTextDirectionEnum.Horizontal || Owner.TextDirection == TabTextDirectionEnum.Default)) ||
                    ((Owner.Alignment == TabAlignment.Left || Owner.Alignment == TabAlignment.Right) && Owner.TextDirection == TabTextDirectionEnum.Horizontal);
            // The tab's thickness across the strip, which CreatePath divides by three to size the
            // corners. For example, a top tab 22 px high, grown to 24 above, gives a corner of 8.
            int maxWidth = horz ? rect.Height : rect.Width;
            GraphicsPath path = CreatePath(Owner, rect, maxWidth);
            Brush brush = null;
            // Brush precedence: the theme brush when themed, then the page's own
            // TabBackColorSelected when it has been set, then the TabSelColors gradient. The
            // gradient is skipped when the owner has a BackgroundImage, so the brush stays null
            // and the image shows through the tab.
            if (drOffice.Themed)
                brush = VsdThemes.GetBrush(drOffice.TabColor.BackgroundBrush, rect);
            if (brush == null)
            {
                if (page.ShouldSerializeTabBackColorSelected())
                    brush = drOffice.CreateBrush(page.TabBackColorSelected);
                else
                {
                    if (Owner.BackgroundImage == null)
                        brush = drOffice.CreateBrush(
                            drOffice.TabColor.TabSelColors,
                            drOffice.TabColor.TabPositions,
                            rect,
                            !horz);
                }
            }
            // GDI+ fills the open outline as if it were closed, so the fill covers the whole tab
            // shape. The border is drawn last so it stays on top of the fill. The hot or normal
            // border color is used whether or not the fill happened.
            if (brush != null)
                g.FillPath(brush, path);
            if (hot)
                g.DrawPath(drOffice.CreatePen(drOffice.TabColor.TabBorderSelHiColor), path);
            else
                g.DrawPath(drOffice.CreatePen(drOffice.TabColor.TabBorderSelColor), path);
        }

        /// <summary>
        /// Обводит окантовкой вкладку невыделеной страницы.
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">A <see cref="Graphics"/>.</param>
        /// <param name="page">A <see cref="C1DockingTabPage"/> Object represents the TabPage.</param>
        /// <param name="idx">Index of TabPage.</param>
        /// <param name="hotPage">Index of hot TabPage.</param>
        protected override void DrawNonSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
        {
            // Only the hot non-selected tab gets a shape. Other unselected tabs draw nothing here
            // and show the tab-area background behind their text.
            if (idx != hotPage)
                return;
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            Rectangle rect = page.TabRect;
            // Unlike the selected tab, this orientation depends only on Alignment and ignores
            // TextDirection.
            bool horz = (Owner.Alignment == TabAlignment.Top || Owner.Alignment == TabAlignment.Bottom);
            int maxWidth = horz ? rect.Height : rect.Width;
            // Adding 2 keeps the corner size equal to that of the selected tab, whose rectangle
            // grew by 2 for Top and Left alignment. For example, height 22 gives 24 and a corner
            // of round(24/3) = 8.
            maxWidth += 2;
            GraphicsPath path = CreatePath(Owner, rect, maxWidth);
            // The page's own TabBackColor is used when it has been set; otherwise the hover
            // gradient TabHiColors runs in the direction given by !horz.
            if (page.ShouldSerializeTabBackColor())
                g.FillPath(drOffice.CreateForeBrush(page.TabBackColor), path);
            else
                g.FillPath(
                    drOffice.CreateBrush(
                    drOffice.TabColor.TabHiColors,
                    drOffice.TabColor.TabPositions,
                    rect,
                    !horz),
                    path);
            // A second outline 1 px inside the tab is drawn in the page's TabBackColor, giving an
            // inner edge. The outer TabBorderHiColor border is drawn after it, so it covers any
            // overlap.
            Rectangle rect1 = rect;
            rect1.Inflate(-1, -1);
            GraphicsPath path1 = CreatePath(Owner, rect1, maxWidth);
            g.DrawPath(drOffice.CreatePen(page.TabBackColor), path1);
            g.DrawPath(drOffice.CreatePen(drOffice.TabColor.TabBorderHiColor), path);
        }

        /// <summary>
        /// Рисует заголовок.
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">A <see cref="Graphics"/>.</param>
        /// <param name="page">A <see cref="C1DockingTabPage"/> Object represents the TabPage.</param>
        /// <param name="r">A <see cref="Rectangle"/> represents the bounds, in which to draw the text.</param>
        /// <param name="idx">Index of the TabPage.</param>
        /// <param name="hotPage">Index of hot TabPage.</param>
        protected override void DrawTabText(C1DockingTab Owner, Graphics g, C1DockingTabPage page, System.Drawing.Rectangle r, int idx, int hotPage)
        {
            // An empty text rectangle means nothing to draw, not even the focus cue.
            if (r.IsEmpty == true)
                return;
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            StringFormat format = Owner.FormatStr();
            
            string text = PrepareText(page.Text, format);
            Font font = Owner.Font;
            // Color rules: the selected tab uses TabForeSelColor, overridden by the page's
            // TabForeColorSelected when set, and also uses the bold font when SelectedTabBold is
            // on. Other tabs use TabForeColor, overridden by the page's TabForeColor when set.
            Brush foreground = drOffice.CreateForeBrush(drOffice.TabColor.TabForeColor);

            if (idx == Owner.SelectedIndex)
            {
                if (Owner.SelectedTabBold)
                    font = Owner.BoldFont;
                foreground = drOffice.CreateForeBrush(drOffice.TabColor.TabForeSelColor);
                if (page.ShouldSerializeTabForeColorSelected())
                    foreground = drOffice.CreateForeBrush(page.TabForeColorSelected);
            }
            else if(page.ShouldSerializeTabForeColor())
                foreground = drOffice.CreateForeBrush(page.TabForeColor);

            // Rotated drawing is used for VerticalLeft text, and for Default text on Left-aligned
            // tabs.
            if (Owner.TextDirection == TabTextDirectionEnum.VerticalLeft ||
                (Owner.TextDirection == TabTextDirectionEnum.Default && Owner.Alignment == TabAlignment.Left))
            {
                // The text is rotated 180 degrees about the rectangle's center. The origin moves
                // to the center, then the text is drawn in a rectangle of the same size centered
                // on (0,0). For example, r = (10,20,20,80) gives a center of (20,60) and trect =
                // (-10,-40,20,80).
                int cx = r.X + r.Width / 2;
                int cy = r.Y + r.Height / 2;
                // The container saves the transform, and EndContainer restores it, so the rotation
                // does not leak into later drawing on the same Graphics.
                var state = g.BeginContainer();
                g.TranslateTransform(cx, cy);
                g.RotateTransform(180.0f);
                var trect = new Rectangle(-r.Width / 2, -r.Height / 2, r.Width, r.Height);
                // Disabled pages get the etched text from ControlPaint, drawn against the owner's
                // BackColor, instead of the foreground brush.
                if (page.Enabled)
                    DrawText(g, text, font, foreground, trect, format);
                else
                    ControlPaint.DrawStringDisabled(g, text, font, Owner.BackColor, trect, format);
                // The focus rectangle appears only on the selected page, only while that page has
                // focus, and only when TabsShowFocusCues is on.
                if (idx == Owner.SelectedIndex && page.Focused && Owner.TabsShowFocusCues)
                    ControlPaint.DrawFocusRectangle(g, trect);
                g.EndContainer(state);
            }
            else
            {
                if (page.Enabled)
                    DrawText(g, text, font, foreground, r, format);
                else
                    ControlPaint.DrawStringDisabled(g, text, font, Owner.BackColor, r, format);
                if (idx == Owner.SelectedIndex && page.Focused && Owner.TabsShowFocusCues)
                    ControlPaint.DrawFocusRectangle(g, r);
            }
        }

		/// <summary>
		/// Рисует границу между областью вкладок и областью содержимого
		/// </summary>
		/// <param name="Owner">Docking tab.</param>
		/// <param name="g">Graphics object</param>
		/// <param name="frame">Frame for borders</param>
		public override void DrawBorders(C1DockingTab Owner, Graphics g, Rectangle frame)
		{
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            // BorderStyle.None draws nothing. FixedSingle and Fixed3D look the same here: a 1 px
            // solid line in TabBorderSelColor on all four sides of the frame.
            switch (Owner.BorderStyle)
            {
                case BorderStyle.None: break;
                case BorderStyle.FixedSingle:
                case BorderStyle.Fixed3D:
                    ControlPaint.DrawBorder(g, frame, 
                        drOffice.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid,
                        drOffice.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid,
                        drOffice.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid,
                        drOffice.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid);
                    break;
            }
        }

		/// <summary>
		/// Рисует область вкладок
		/// </summary>
		/// <param name="Owner">Docking tab.</param>
		/// <param name="g">Graphics object</param>
		/// <param name="frame">Frame for borders</param>
		/// <param name="area">Frame for border asrea</param>
		public override void DrawTabArea(C1DockingTab Owner, Graphics g, Rectangle frame, Rectangle area)
		{
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            // With a BackgroundImage the strip is left unfilled so the image stays visible.
            if (Owner.BackgroundImage == null)
                g.FillRectangle(drOffice.CreateBrush(drOffice.TabColor.TabAreaBackColor), area);

			// draw the border around the tab area
			if (Owner.TabAreaBorder)
				DrawTabAreaBorder(Owner, g, area);

			// The single edge line is drawn only when the owner has no border. With a border,
			// DrawBorders already outlines the whole frame.
			if (Owner.BorderStyle != BorderStyle.None) return;
			// Draws one TabBorderHiColor line along the frame side that faces the tabs. Right and
			// Bottom use Right - 1 and Bottom - 1 because those Rectangle edges lie just outside
			// the last pixel.
			switch (Owner.Alignment)
			{
				case TabAlignment.Left:
                    g.DrawLine(drOffice.CreatePen(drOffice.TabColor.TabBorderHiColor), frame.Left, frame.Top, frame.Left, frame.Bottom);
					break;
				case TabAlignment.Right:
                    g.DrawLine(drOffice.CreatePen(drOffice.TabColor.TabBorderHiColor), frame.Right - 1, frame.Top, frame.Right - 1, frame.Bottom);
					break;
				case TabAlignment.Top:
                    g.DrawLine(drOffice.CreatePen(drOffice.TabColor.TabBorderHiColor), frame.Left, frame.Top, frame.Right, frame.Top);
					break;
				case TabAlignment.Bottom:
                    g.DrawLine(drOffice.CreatePen(drOffice.TabColor.TabBorderHiColor), frame.Left, frame.Bottom - 1, frame.Right, frame.Bottom - 1);
					break;
			}
		}

        /// <summary>
        /// Builds an open outline of three tab sides with rounded outer corners, leaving the side
        /// toward the page content open. The corner points are left_bottom=(Left,Top),
        /// left_top=(Left,Bottom-1), right_bottom=(Right-1,Top) and right_top=(Right-1,Bottom-1).
        /// Each arc is a quarter of a corner-by-corner ellipse, so the straight lines stop corner/2
        /// away from the corner points. GraphicsPath joins each segment to the one before it.
        /// </summary>
        private GraphicsPath CreatePath(C1DockingTab Owner, Rectangle rect, int maxWidth)
        {
            Point left_bottom = new Point(rect.Left, rect.Top);
            Point left_top = new Point(rect.Left, rect.Bottom - 1);
            Point right_bottom = new Point(rect.Right - 1, rect.Top);
            Point right_top = new Point(rect.Right - 1, rect.Bottom - 1);
            // The corner size is a third of maxWidth, rounded, with a minimum of 6. For example,
            // 24 gives 8, and 12 gives 4, which is raised to 6.
            int corner = (int)Math.Round((double)maxWidth / 3);
            if (corner < 6)
                corner = 6;
            var path = new GraphicsPath();
            switch (Owner.Alignment)
            {
                // Up the left side, arc 180→270 at the top-left, across the top, arc 270→360 at
                // the top-right, then down the right side. The bottom edge stays open.
                case TabAlignment.Top:
                    path.AddLine(left_top.X, left_top.Y, left_bottom.X, left_bottom.Y + corner / 2);
                    path.AddArc(new Rectangle(left_bottom.X, left_bottom.Y, corner, corner), 180, 90);
                    path.AddLine(left_bottom.X + corner / 2, left_bottom.Y, right_bottom.X - corner / 2, right_bottom.Y);
                    path.AddArc(new Rectangle(right_bottom.X - corner, right_bottom.Y, corner, corner), 270, 90);
                    path.AddLine(right_bottom.X, right_bottom.Y + corner / 2, right_top.X, right_top.Y);
                    break;
                // Tabs on the left open to the right. The path runs from the bottom-right along
                // the bottom to the left, rounds both left corners, then runs back along the top
                // to the right.
                case TabAlignment.Left:
                    path.AddLine(right_top.X, right_top.Y, left_top.X + corner / 2, left_top.Y);
                    path.AddArc(new Rectangle(left_top.X, left_top.Y - corner, corner, corner), 90, 90);
                    path.AddLine(left_top.X, left_top.Y - corner / 2, left_bottom.X, left_bottom.Y + corner / 2);
                    path.AddArc(new Rectangle(left_bottom.X, left_bottom.Y, corner, corner), 180, 90);
                    path.AddLine(left_bottom.X + corner / 2, left_bottom.Y, right_bottom.X, right_bottom.Y);
                    break;
                // Tabs at the bottom open upward. The path runs down the right side, rounds the
                // lower-right and lower-left corners, then runs back up the left side.
                case TabAlignment.Bottom:
                    path.AddLine(right_bottom.X, right_bottom.Y, right_top.X, right_top.Y - corner/2);
                    path.AddArc(new Rectangle(right_top.X - corner, right_top.Y - corner, corner, corner), 0, 90);
                    path.AddLine(right_top.X - corner / 2, right_top.Y, left_top.X + corner / 2, left_top.Y);
                    path.AddArc(new Rectangle(left_top.X, left_top.Y - corner, corner, corner), 90, 90);
                    path.AddLine(left_top.X, left_top.Y - corner / 2, left_bottom.X, left_bottom.Y);
                    break;
                // Tabs on the right open to the left. The path runs along the top, rounds both
                // right corners, then runs back along the bottom to the left.
                case TabAlignment.Right:
                    path.AddLine(left_bottom.X, left_bottom.Y, right_bottom.X - corner / 2, right_bottom.Y);
                    path.AddArc(new Rectangle(right_bottom.X - corner, right_bottom.Y, corner, corner), 270, 90);
                    path.AddLine(right_bottom.X, right_bottom.Y + corner / 2, right_top.X, right_top.Y - corner / 2);
                    path.AddArc(new Rectangle(right_top.X - corner, right_top.Y - corner, corner, corner), 0, 90);
                    path.AddLine(right_top.X - corner / 2, right_top.Y, left_top.X, left_top.Y);
                    break;
            }
            return path;
        }

        /// <summary>
        /// Рисует область заголовка
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">Graphics</param>
        /// <param name="page">Page for which the caption is drawn</param>
        /// <param name="active">TRUE if page has been previously activated</param>
        protected override void DrawTabCaptionArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool active)
        {
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            Rectangle rect = page.CaptionRect;
            // The caption is filled only when its rectangle has positive size. Each fill is inset
            // 1 px and the rectangle is restored afterward, so the border below uses the full
            // bounds.
            if ((rect.Width > 0) && (rect.Height > 0))
            {
                if (!drOffice.Themed)
                {
                    // Without theming, only the active caption gets a fill, using the TS_CHECKED
                    // button gradient. An inactive caption keeps whatever is already behind it.
                    if (active)
                    {
                        VsdOffice2007.BtnColors colors = drOffice.GetBtnColors(TOOLBAR.TS_CHECKED);
                        Brush brush = drOffice.CreateTopDownBrush(colors, rect, false);
                        rect.Inflate(-1, -1);
                        g.FillRectangle(brush, rect);
                        rect.Inflate(1, 1);
                    }
                }
                else
                {
                    // With theming, both states are filled from their own ThemeBrushHelper. A null
                    // brush from GetBrush means no fill for that state.
                    ThemeBrushHelper brsCapCback = active ?
                        drOffice.TabColor.CaptionActiveBackgroundBrush :
                        drOffice.TabColor.CaptionInactiveBackgroundBrush;
                    rect.Inflate(-1, -1);
                    Brush bbc = brsCapCback.GetBrush(rect);
                    if (bbc != null)
                        g.FillRectangle(bbc, rect);
                    rect.Inflate(1, 1);
                }
            }
            // The rounded border is drawn in the active or inactive caption color.
            Color color = GetColorCaptionBoreder(active, drOffice);
            Office2007DrawUtil.DrawRoundRectBorder(g, rect, drOffice.CreatePen(color), color, true);
        }

        /// <summary>
        /// Returns the active or inactive caption border color chosen by the active flag.
        /// </summary>
        private Color GetColorCaptionBoreder(bool active, VsdOffice2007 drOffice)
        {
            if (!active)
                return drOffice.TabColor.CaptionInactiveBorderColor;
            return drOffice.TabColor.CaptionActiveBorderColor;
        }

        /// <summary>
        /// Рисует надпись в области заголовка
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">Graphics</param>
        /// <param name="page">Page for which the text is drawn</param>
        /// <param name="active">TRUE if page has been previously activated</param>
        protected override void DrawTabCaptionText(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool active)
		{
			Rectangle rect = page.CaptionTextRect;
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            // The right-to-left caption format is used when the owner is right-to-left. The text
            // uses the page's Font rather than the owner's.
            StringFormat fmt = Owner.UseRightToLeft ? s_captionFormatR : s_captionFormat;
            Color color = active ? drOffice.TabColor.CaptionActiveForeColor : drOffice.TabColor.CaptionInactiveForeColor;
            g.DrawString(page.CaptionText, page.Font, drOffice.CreateForeBrush(color), rect, fmt);
        }

        /// <summary>
        /// Returns the hover border color for the given place. Black is the fallback for a value
        /// outside the five places.
        /// </summary>
        private Color GetArrowBorderColor(VsdOffice2007 drOffice, ArrowPlace place)
        {
            switch(place)
            {
                case ArrowPlace.TabArea:
                    return drOffice.TabColor.HotArrowTabAreaBorderColor;
                case ArrowPlace.TabNormal:
                    return drOffice.TabColor.HotArrowBorderColor;
                case ArrowPlace.TabSelected:
                    return drOffice.TabColor.HotArrowSelectedBorderColor;
                case ArrowPlace.CaptionInactive:
                    return drOffice.TabColor.HotArrowCaptionNormalBorderColor;
                case ArrowPlace.CaptionActive:
                    return drOffice.TabColor.HotArrowCaptionActiveBorderColor;
            }
            return Color.Black;
        }
        /// <summary>
        /// Returns the hover background brush for the given place. It returns null for a value
        /// outside the five places, and DrawHotArrow then skips the fill. The brush is built for
        /// the given rectangle.
        /// </summary>
        private Brush GetArrowBorderBrush(VsdOffice2007 drOffice, ArrowPlace place, Rectangle rect)
        {
            switch(place)
            {
                case ArrowPlace.TabArea:
                    return drOffice.TabColor.HotArrowTabAreaBackground.GetBrush(rect);
                case ArrowPlace.TabNormal:
                    return drOffice.TabColor.HotArrowBackground.GetBrush(rect);
                case ArrowPlace.TabSelected:
                    return drOffice.TabColor.HotArrowSelectedBackground.GetBrush(rect);
                case ArrowPlace.CaptionInactive:
                    return drOffice.TabColor.HotArrowCaptionNormalBackground.GetBrush(rect);
                case ArrowPlace.CaptionActive:
                    return drOffice.TabColor.HotArrowCaptionActiveBackground.GetBrush(rect);
            }
            return null;
        }
        /// <summary>
        /// Draws the themed hover highlight used by all the small buttons. The background is filled
        /// 1 px inside the rectangle, then the rectangle is restored so the rounded border sits on
        /// the full bounds. The border pen is disposed after use.
        /// </summary>
        private void DrawHotArrow(Graphics g, VsdOffice2007 drOffice, Rectangle r, ArrowPlace ap)
        {
            r.Inflate(-1, -1);
            Brush brush = GetArrowBorderBrush(drOffice, ap, r);
            if (brush != null)
                g.FillRectangle(brush, r);
            r.Inflate(1, 1);
            Color color = GetArrowBorderColor(drOffice, ap);
            using (Pen border = new Pen(color))
                Office2007DrawUtil.DrawRoundRectBorder(g, r, border, color, false);
        }
        /// <summary>
        /// Рисует кнопки прокрутки закладок
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">Graphics</param>
        /// <param name="prevRect">Bounds of the scroll left button</param>
        /// <param name="nextRect">Bounds of the scroll right button</param>
        /// <param name="hotPrev">TRUE if cursor is on the scroll left button</param>
        /// <param name="hotNext">TRUE if cursor is on the scroll right button</param>
		public override void DrawScrollButtons(C1DockingTab Owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext)
		{
			// Prepares the base BrushDark and PenDark, which are the arrow colors when not themed.
			// A themed descriptor replaces both with TabAreaArrowColor.
			CreateBrushesAndPens(Owner);
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            Brush brush = BrushDark;
            Pen pen = PenDark;
            if(drOffice.Themed)
            {
                brush = new SolidBrush(drOffice.TabColor.TabAreaArrowColor);
                pen = new Pen(drOffice.TabColor.TabAreaArrowColor);
            }
			// Only one hover background is drawn. If both buttons report hot, the previous button
			// wins.
			if (hotPrev || hotNext)
			{
                Rectangle rect = hotPrev ? prevRect : nextRect;
                if (!drOffice.Themed)
                {
                    // ToolbarStyle(true, false, false) yields TS_HOT. The fill is inset 1 px and
                    // the border uses a gradient pen built from SelBorderColors.
                    TOOLBAR state = ToolbarStyle(true, false, false);
                    VsdOffice2007.BtnColors colors = drOffice.GetBtnColors(state);
                    Brush brushFill = drOffice.CreateTopDownBrush(colors, rect, false);
                    rect.Inflate(-1, -1);
                    g.FillRectangle(brushFill, rect);
                    rect.Inflate(1, 1);
                    brushFill = drOffice.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, rect, false);
                    using (Pen tmp = new Pen(brushFill))
                        Office2007DrawUtil.DrawRoundRectBorder(g, rect, tmp, colors.SelBorderColors[0], true);
                }
                else
                    DrawHotArrow(g, drOffice, rect, ArrowPlace.TabArea);
			}
            
            Rectangle prev;
            Rectangle next;
            Point[] prevPoints;
            Point[] nextPoints;
			// Centers a fixed glyph box in each button. It is 9×5 when the owner is not Horizontal
			// and 5×9 when it is. For example, a horizontal prevRect of (0,0,15,15) gives a box at
			// (5,3) that is 5 wide and 9 tall.
			if (!Owner.Horizontal)
			{
                prev = new Rectangle(prevRect.Left + (prevRect.Width - 9) / 2, prevRect.Top + (prevRect.Height - 5) / 2, 9, 5);
                next = new Rectangle(nextRect.Left + (nextRect.Width - 9) / 2, nextRect.Top + (nextRect.Height - 5) / 2, 9, 5);
                prevPoints = _linesPrevVert(prev);
                nextPoints = _linesNextVert(next);
                // An arrow is filled when scrolling in its direction is possible and only outlined
                // otherwise, so the arrow signals whether it can be used.
                if (Owner.PrevActive())
                    g.FillPolygon(brush, _linesPrevVert(prev));
                else
                    g.DrawPolygon(pen, _linesPrevVert(prev));

                if (Owner.NextActive())
                    g.FillPolygon(brush, _linesNextVert(next));
                else
                    g.DrawPolygon(pen, _linesNextVert(next));
			}
			else
			{	
                prev = new Rectangle(prevRect.Left + (prevRect.Width - 5) / 2, prevRect.Top + (prevRect.Height - 9) / 2, 5, 9);
                next = new Rectangle(nextRect.Left + (nextRect.Width - 5) / 2, nextRect.Top + (nextRect.Height - 9) / 2, 5, 9);
                prevPoints = _linesPrevHorz(prev);
                nextPoints = _linesNextHorz(next);
                if (Owner.PrevActive())
                    g.FillPolygon(brush, _linesPrevHorz(prev));
                else
                    g.DrawPolygon(pen, _linesPrevHorz(prev));

                if (Owner.NextActive())
                    g.FillPolygon(brush, _linesNextHorz(next));
                else
                    g.DrawPolygon(pen, _linesNextHorz(next));
			}
            // Outlines both arrows with the current pen, then adds the fill to each arrow whose
            // direction is active.
            g.DrawPolygon(pen, prevPoints);
            if (Owner.PrevActive())
                g.FillPolygon(brush, prevPoints);
            g.DrawPolygon(pen, nextPoints);
            if (Owner.NextActive())
                g.FillPolygon(brush, nextPoints);
        }

        /// <summary>
        /// Shared by the tab-page and tab-area close buttons. The cross image is tinted with
        /// GetImageColorTheme, which stays Color.Empty unless the descriptor is a VsdThemes.
        /// </summary>
        private void DrawHotButton(
            C1DockingTab Owner,
            Graphics g, 
            Rectangle closeRect,
            bool hotClose,
            bool pageSelected,
            ArrowPlace ap)
        {
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            Color cimg = GetImageColorTheme(drOffice, pageSelected);
            Rectangle r = closeRect;
            if (hotClose)
            {
                if (!drOffice.Themed)
                {
                    // hotClose is true on this path and check is true, so the state is
                    // TS_HOTCHECKED. The background fill is added only on the selected page, while
                    // the gradient border is drawn in both cases.
                    TOOLBAR state = ToolbarStyle(hotClose, false, true);
                    VsdOffice2007.BtnColors colors = drOffice.GetBtnColors(state);
                    Brush brushFill = drOffice.CreateTopDownBrush(colors, r, false);
                    if (pageSelected)
                    {
                        r.Inflate(-1, -1);
                        g.FillRectangle(brushFill, r);
                        r.Inflate(1, 1);
                    }
                    brushFill = drOffice.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, r, false);
                    using (Pen tmp = new Pen(brushFill))
                        Office2007DrawUtil.DrawRoundRectBorder(g, r, tmp, colors.SelBorderColors[0],!drOffice.Themed);
                }
                else
                    DrawHotArrow(g, drOffice, r, pageSelected ? ArrowPlace.TabSelected : ArrowPlace.TabNormal);
            }
            Rectangle r2 = r;
            Image imgClose = ImageStore.GetImage(s_imgClose, Color.Empty, cimg, ref r2);
            // Centers the image in closeRect, and Math.Max stops it from starting left of or above
            // the rectangle when the image is larger. For example, X=100, width 10 and an image 12
            // wide give 100 + (-2)/2 = 99, which is raised to 100.
            int xClose = Math.Max(closeRect.X + (closeRect.Width - s_imgClose.Width) / 2, closeRect.X);
            int yClose = Math.Max(closeRect.Y + (closeRect.Height - s_imgClose.Height) / 2, closeRect.Y);
            g.DrawImage(imgClose, xClose, yClose);
        }

        /// <summary>
        /// Рисует кнопку закрытия на страницах
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">Graphics</param>
        /// <param name="closeRect">Bounds of the button</param>
        /// <param name="hotClose">TRUE if cursor is on the button</param>
        /// <param name="pageSelected">TRUE if page is selected</param>
        public override void DrawCloseButtonOnTabPage(
            C1DockingTab Owner, 
            Graphics g, 
            Rectangle closeRect, 
            bool hotClose,
            bool pageSelected = true)
        {
            // On a tab page, the hover look follows whether that page is selected.
            DrawHotButton(Owner, g, closeRect, hotClose, pageSelected, 
                pageSelected ? ArrowPlace.TabSelected : ArrowPlace.TabNormal);
        }

        /// <summary>
        /// Рисует кнопку закрытия на области вкладок
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">Graphics</param>
        /// <param name="closeRect">Bounds of the button</param>
        /// <param name="hotClose">TRUE if cursor is on the button</param>
        /// <param name="pageSelected">TRUE if page is selected</param>
        public override void DrawCloseButtonOnTabArea(
            C1DockingTab Owner, 
            Graphics g, 
            Rectangle closeRect, 
            bool hotClose,
            bool pageSelected = true)
        {
            // The tab-area close button uses the same drawing as the one on a tab page.
            DrawHotButton(Owner, g, closeRect, hotClose, pageSelected, ArrowPlace.TabArea);
        }

		/// <summary>
		/// Рисует кнопку закрытия в области заголовка.
		/// </summary>
		/// <param name="Owner">Docking tab.</param>
		/// <param name="g">Graphics</param>
		/// <param name="page">Page for which the button is drawn</param>
		/// <param name="closePressed">TRUE if the left mouse button is pressed on the button</param>
		/// <param name="closeOver">TRUE if cursor is on the button</param>
        /// <param name="active">TRUE if this page is active</param>
        public override void DrawCloseButtonOnCaption(
            C1DockingTab Owner, 
            Graphics g, 
            C1DockingTabPage page, 
            bool closePressed, 
            bool closeOver,
            bool active)
        {
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            // The caption close image takes the active or inactive caption arrow color.
            Color cimg = Get2007ArrowColor(drOffice, active);
            Rectangle r = page.CloseRectCaption;
            if (closePressed || closeOver)
            {
                if (!drOffice.Themed)
                {
                    // Pressed gives TS_PRESSED and hover alone gives TS_HOTCHECKED, because check
                    // is passed as true.
                    TOOLBAR state = ToolbarStyle(closeOver, closePressed, true);
                    VsdOffice2007.BtnColors colors = drOffice.GetBtnColors(state);
                    Brush brushFill = drOffice.CreateTopDownBrush(colors, r, false);
                    r.Inflate(-1, -1);
                    g.FillRectangle(brushFill, r);
                    r.Inflate(1, 1);
                    brushFill = drOffice.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, r, false);
                    using (Pen tmp = new Pen(brushFill))
                        Office2007DrawUtil.DrawRoundRectBorder(g, r, tmp, colors.SelBorderColors[0], !drOffice.Themed);
                }
                else
                {
                    DrawHotArrow(g, drOffice, r, active ?
                        ArrowPlace.CaptionActive : ArrowPlace.CaptionInactive);
                }
            }
            Rectangle r2 = r;
            Image imgClose = ImageStore.GetImage(s_imgClose, Color.Empty, cimg, ref r2);
            // The caption image is placed through the base DrawCaptionImage over the full button
            // rectangle.
            DrawCaptionImage(g, imgClose, r, false);
        }

        /// <summary>
        /// Рисует кнопку выпадающего списка на области вкладок
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">Graphics</param>
        /// <param name="listRect">Bounds of the button</param>
        /// <param name="hotList">TRUE if cursor is on the button</param>
        public override void DrawListButtonOnTabArea(C1DockingTab Owner, Graphics g, Rectangle listRect, bool hotList)
        {
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            // The list glyph on the tab area always uses TabAreaArrowColor, in both theme states.
            Color cimg = drOffice.TabColor.TabAreaArrowColor;
            Rectangle r = listRect;
            if (hotList)
            {
                if (!drOffice.Themed)
                {
                    // With check false, the hover state here is plain TS_HOT.
                    TOOLBAR state = ToolbarStyle(hotList, false, false);
                    VsdOffice2007.BtnColors colors = drOffice.GetBtnColors(state);
                    Brush brushFill = drOffice.CreateTopDownBrush(colors, r, false);
                    r.Inflate(-1, -1);
                    g.FillRectangle(brushFill, r);
                    r.Inflate(1, 1);
                    brushFill = drOffice.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, r, false);
                    using (Pen tmp = new Pen(brushFill))
                        Office2007DrawUtil.DrawRoundRectBorder(g, r, tmp, colors.SelBorderColors[0], !drOffice.Themed);
                }
                else
                    DrawHotArrow(g, drOffice, r, ArrowPlace.TabArea);
            }
            Rectangle r2 = r;
            Image imgList = ImageStore.GetImage(s_imgList, Color.Empty, cimg, ref r2);
            // Same centering as the close button: the image is centered in listRect and clamped so
            // it never starts left of or above it.
            int xList = Math.Max(listRect.X + (listRect.Width - s_imgList.Width) / 2, listRect.X);
            int yList = Math.Max(listRect.Y + (listRect.Height - s_imgList.Height) / 2, listRect.Y);
            g.DrawImage(imgList, xList, yList);
        }

		/// <summary>
		/// Рисует кнопку выпадающего списка в области заголовка.
		/// </summary>
		/// <param name="Owner">Docking tab.</param>
		/// <param name="g">Graphics</param>
		/// <param name="page">Page for which the button is drawn</param>
		/// <param name="listPressed">TRUE if the left mouse button is pressed on the button</param>
		/// <param name="listOver">TRUE if cursor is on the button</param>
        /// <param name="active">TRUE if this page is active</param>
        public override void DrawListButtonOnCaption(
            C1DockingTab Owner, 
            Graphics g, 
            C1DockingTabPage page, 
            bool listPressed, 
            bool listOver,
            bool active)
        {
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            // The caption list button follows the same hover rules as the caption close button.
            // Its rectangle comes from page.ListRect.
            Color cimg = Get2007ArrowColor(drOffice, active);
            Rectangle r = page.ListRect;
            if (listPressed || listOver)
            {
                if (!drOffice.Themed)
                {
                    TOOLBAR state = ToolbarStyle(listOver, listPressed, true);
                    VsdOffice2007.BtnColors colors = drOffice.GetBtnColors(state);
                    Brush brushFill = drOffice.CreateTopDownBrush(colors, r, false);
                    r.Inflate(-1, -1);
                    g.FillRectangle(brushFill, r);
                    r.Inflate(1, 1);
                    brushFill = drOffice.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, r, false);
                    using (Pen tmp = new Pen(brushFill))
                        Office2007DrawUtil.DrawRoundRectBorder(g, r, tmp, colors.SelBorderColors[0],!drOffice.Themed);
                }
                else
                    DrawHotArrow(g, drOffice, r, active ? 
                        ArrowPlace.CaptionActive : ArrowPlace.CaptionInactive);
            }
            Rectangle r2 = page.ListRect;
            Image imgList = ImageStore.GetImage(s_imgList, Color.Empty, cimg, ref r2);
            DrawCaptionImage(g, imgList, page.ListRect, false);
        }

        /// <summary>
        /// Only a VsdThemes descriptor supplies a tint: ArrowColorSelected for a selected page,
        /// ArrowColor otherwise. Any other descriptor yields Color.Empty.
        /// </summary>
        private Color GetImageColorTheme(VisualStyleDescriptor drOffice, bool selected)
        {
            Color cimg = Color.Empty;
            if(drOffice is VsdThemes)
                cimg = selected ? ((VsdThemes)drOffice).TabColor.ArrowColorSelected : ((VsdThemes)drOffice).TabColor.ArrowColor;
            return cimg;
        }
        /// <summary>
        /// Returns the active or inactive caption arrow color chosen by the active flag.
        /// </summary>
        private Color Get2007ArrowColor(VsdOffice2007 drOffice, bool active)
        {
            if (!active)
                return drOffice.TabColor.CaptionInactiveArrowColor;
            return drOffice.TabColor.CaptionActiveArrowColor;
        }

		/// <summary>
		/// Рисует кнопку автоматического скрытия (булавку) в области заголовка.
		/// </summary>
		/// <param name="Owner">Docking tab.</param>
		/// <param name="g">Graphics</param>
        /// <param name="page">Page for which the button is drawn</param>
        /// <param name="pinPressed">TRUE if the left mouse button is pressed on the button</param>
        /// <param name="pinOver">TRUE if cursor is on the button</param>
		/// <param name="pinOn">TRUE if the document is pinned</param>
        /// <param name="active">TRUE if this page is active</param>
        public override void DrawPinButton(
            C1DockingTab Owner, 
            Graphics g, 
            C1DockingTabPage page, 
            bool pinPressed, 
            bool pinOver, 
            bool pinOn,
            bool active)
        {
            // The pin button follows the same hover and press rules as the other caption buttons,
            // with its rectangle from page.PinRect.
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            Color cimg = Get2007ArrowColor(drOffice, active);
            Rectangle r = page.PinRect;
            if (pinPressed || pinOver)
            {
                if (!drOffice.Themed)
                {
                    TOOLBAR state = ToolbarStyle(pinOver, pinPressed, true);
                    VsdOffice2007.BtnColors colors = drOffice.GetBtnColors(state);
                    Brush brushFill = drOffice.CreateTopDownBrush(colors, r, false);
                    r.Inflate(-1, -1);
                    g.FillRectangle(brushFill, r);
                    r.Inflate(1, 1);
                    brushFill = drOffice.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, r, false);
                    using (Pen tmp = new Pen(brushFill))
                        Office2007DrawUtil.DrawRoundRectBorder(g, r, tmp, colors.SelBorderColors[0],!drOffice.Themed);
                }
                else
                {
                    DrawHotArrow(g, drOffice, r, active ?
                        ArrowPlace.CaptionActive : ArrowPlace.CaptionInactive);
                }
            }
            {
                Rectangle r2 = page.PinRect;
                // pinOn selects the pinned image and anything else selects the unpinned one. Both
                // are tinted with the caption arrow color.
                if (pinOn)
                    DrawCaptionImage(g, ImageStore.GetImage(s_imgPinOn, Color.Empty, cimg, ref r2), page.PinRect, false);
                else
                    DrawCaptionImage(g, ImageStore.GetImage(s_imgPinOff, Color.Empty, cimg, ref r2), page.PinRect, false);
            }
        }

        /// <summary>
        /// Рисует текст вкладки, если она расположена не на своем стандартном месте
        /// или тема отличается от офисной.
        /// </summary>
        /// <param name="Owner">Docking tab.</param>
        /// <param name="g">Graphics</param>
        /// <param name="page">Page for which the text is drawn</param>
        /// <param name="r">Rectangle which contains the text</param>
        /// <param name="idx">Index of page</param>
        /// <param name="vert">TRUE if the text is drawn vertically</param>
        protected override void DrawButtonText(
            C1DockingTab Owner,
            Graphics g, 
            C1DockingTabPage page,
            Rectangle r,
            int idx,
            bool vert)
        {
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            // Without theming, all of this drawing is left to the base renderer.
            if (!drOffice.Themed)
            {
                base.DrawButtonText(Owner, g, page, r, idx, vert);
                return;
            }

            if (!r.IsEmpty)
            {
                // Themed text uses the vertical or horizontal tab format according to vert. The
                // selected page gets ButtonSelectedForeColor and the others get
                // ButtonNormalForeColor. The brush is disposed after drawing.
                StringFormat format = vert ? s_tabFormatVert : s_tabFormatHorz;
                Color foregroundColor = idx == Owner.SelectedIndex ?
                    drOffice.TabColor.ButtonSelectedForeColor : drOffice.TabColor.ButtonNormalForeColor;
                using(Brush foreground = new SolidBrush(foregroundColor))
                    g.DrawString(page.Text, Owner.Font, foreground, r, format);
            }
        }

		/// <summary>
		/// Рисует кнопку-вкладку.
		/// </summary>
		/// <param name="Owner">Docking tab.</param>
		/// <param name="g">Graphics</param>
		/// <param name="page">Page for which the button is drawn</param>
		/// <param name="idx">Index of page</param>
		/// <param name="hotIdx">Index of hot page</param>
        protected override void DrawButtonArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx)
        {
            VsdOffice2007 drOffice = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            // Button state: hot and selected give TS_HOTCHECKED, hot alone gives TS_HOT, selected
            // alone gives TS_CHECKED, and neither gives TS_NORMAL.
            TOOLBAR state = ToolbarStyle(idx == hotIdx, false, page == Owner.SelectedTab);

            VsdOffice2007.BtnColors colors = drOffice.GetBtnColors(state);
            // Shrinks TabRect by 1 px in width and height, so the right and bottom border lines
            // fall inside the tab's bounds.
            var rect = new Rectangle(page.TabRect.X, page.TabRect.Y, page.TabRect.Width - 1, page.TabRect.Height - 1);
            // Gradient direction here follows the owner's Dock, not its Alignment.
            bool horz = (Owner.Dock == DockStyle.Top || Owner.Dock == DockStyle.Bottom);
            bool hot = idx == hotIdx;
            // The fill is inset 1 px and then restored, and it is skipped for a degenerate
            // rectangle. When themed, the hot button uses the selected background brush and all
            // other buttons use the normal one; a null brush skips the fill.
            if ((rect.Width > 0) && (rect.Height > 0))
            {
                rect.Inflate(-1, -1);
                Brush brushFill = drOffice.Themed ?
                    (hot ? drOffice.TabColor.ButtonSelectedBackgroundBrush.GetBrush(rect) :
                        drOffice.TabColor.ButtonNormalBackgroundBrush.GetBrush(rect)) :
                    drOffice.CreateBrush(colors.TopDownColors, colors.TopDownPositions, rect, !horz);
                if (brushFill != null)
                    g.FillRectangle(brushFill, rect);
                rect.Inflate(1, 1);
            }

            // Themed borders: nothing is drawn if the first color is empty. A single-color pen is
            // used when the second color is empty or the same as the first. Otherwise a two-stop
            // gradient from the first to the second color becomes the pen.
            if (drOffice.Themed)
            {
                Color cbBorder = hot ? drOffice.TabColor.ButtonSelectedBorderColor :
                    drOffice.TabColor.ButtonNormalBorderColor;
                Color cbBorder2 = hot ? drOffice.TabColor.ButtonSelectedBorderColor2 :
                    drOffice.TabColor.ButtonNormalBorderColor2;
                // if no other style set or border is color- set borders
                if (!cbBorder.IsEmpty)
                {
                    if (cbBorder2.IsEmpty || cbBorder2 == cbBorder)
                        Office2007DrawUtil.DrawRoundRectBorder(g, rect, 
                            drOffice.CreatePen(cbBorder), cbBorder, !drOffice.Themed);
                    else
                    {
                        Brush brsFill = drOffice.CreateBrush(
                            new Color[] { cbBorder,cbBorder2}, new float[] { 0, 1 }, 
                            rect, !horz);
                        using(Pen pen = new Pen(brsFill))
                            Office2007DrawUtil.DrawRoundRectBorder(g, rect, pen, cbBorder, !drOffice.Themed);
                    }
                }
                return;
            }
            // Without theming, a hot button gets a gradient border from SelBorderColors.
            if (hot)
            {
                Brush brushFill = drOffice.CreateBrush(colors.SelBorderColors, colors.TopDownPositions, rect, !horz);
                using (Pen tmp = new Pen(brushFill))
                    Office2007DrawUtil.DrawRoundRectBorder(g, rect, tmp, colors.SelBorderColors[0],!drOffice.Themed);
                return;
            }
            // A button that is not hot gets a plain border in the state's OuterBorder color.
            Color cbSel = colors.OuterBorder;
            Office2007DrawUtil.DrawRoundRectBorder(g, rect, drOffice.CreatePen(cbSel), cbSel, !drOffice.Themed);
        }

        #endregion ** drawing methods
    }
}
