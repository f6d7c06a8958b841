/*
 * Paints the docking tab control in an Office-style look: rounded tab shapes, tab text, the tab
 * area and its edges, caption bars, and the small caption and scroll buttons. Most drawing methods
 * first get a ThemeTabAdapter through ResolveRenderer and take their colors, pens and brushes from
 * it. They then branch on IsThemed. When it is false, button and tab states are turned by
 * GetGlazeColorSchemeDA into a GlyphState, whose brush set supplies fill and border gradients.
 * When it is true, colors and gradient caches come from Colors(). Tab outlines come from
 * GetTabBorderPath, shared by DrawTab and PaintTabPageAt, and themed button faces go through
 * CaptionButtonActive.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Docking.Drawing
{
	/// <summary>
	/// Office-style painter that reports the Office2007 look; the Office 2010 painter derives from
	/// it and changes only the reported look, reusing all the drawing below.
	/// </summary>
	internal class OfficeTabPainter : TabPainter
	{
		/// <summary>
		/// Identifies this painter's look as Office2007; a subclass can report a different value
		/// while inheriting every drawing override.
		/// </summary>
		public override LookAndFeelEnum TabPainter2
        {
            get
            {
                return LookAndFeelEnum.Office2007;
            }
        }

        #region Glaze
        /// <summary>
        /// Maps button state flags to the GlyphState used to pick a brush set in the non-themed
        /// path. Pressed takes priority over hot, and hot over plain. checkedState selects the
        /// Checked variant of the normal and hot states but not of the pressed state. Example:
        /// hot=true, pressed=false, checkedState=true gives CheckedHot; pressed=true gives Pressed
        /// whatever the other two flags are.
        /// </summary>
        static C1.Util.Win.GlyphState GetGlazeColorSchemeDA( bool hot, bool pressed, bool checkedState )
        {
			C1.Util.Win.GlyphState ccnew = ( checkedState ? C1.Util.Win.GlyphState.CheckedNormal : C1.Util.Win.GlyphState.Normal );
			if ( pressed )
			{
				ccnew = C1.Util.Win.GlyphState.Pressed;
			}
			else if ( hot )
			{
				ccnew = ( checkedState ? C1.Util.Win.GlyphState.CheckedHot : C1.Util.Win.GlyphState.Hot );
			}
			return ccnew;
        }
        #endregion

        /// <summary>
        /// Every tab gets the same indent of 5, whatever its index.
        /// </summary>
        public override int GetIndentFor(int index)
        {
            return 5;
        }

        /// <summary>
        /// Returns the tab area background color from the adapter's color set; the tab's contents
        /// play no part.
        /// </summary>
        protected override Color GetTabCount(C1DockingTab tab)
        {
            return ( ResolveRenderer(tab) as ThemeTabAdapter ).Colors().TabAreaBackColor;
        }


        /// <summary>
        /// Fills and outlines one tab's rounded shape, choosing a brush from the theme, the page's
        /// own colors or a default gradient, and a border color by selection state.
        /// </summary>
        protected override void DrawTab(C1DockingTab tab, Graphics g, C1DockingTabPage page, bool selected)
        {
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;

            Rectangle re = page.TabRect;

            // Grows the tab rectangle toward the page body so the tab overlaps the edge between
            // strip and page: 2 pixels for Top or Left, 1 pixel for Bottom or Right. For Bottom
            // and Right the origin also moves back by 1, so the growth goes up or left toward the
            // body instead of away from it.
            switch (tab.Alignment)
            {
                case TabAlignment.Top:
                    re.Height += 2;
                    break;
                case TabAlignment.Left:
                    re.Width += 2;
                    break;
                case TabAlignment.Bottom:
                    re.Height += 1;
                    re.Y -= 1;
                    break;
                case TabAlignment.Right:
                    re.Width += 1;
                    re.X -= 1;
                    break;
            }

            // ok is true when text runs horizontally: horizontal or automatic text on top or
            // bottom tabs, or explicitly horizontal text on left or right tabs. It picks the
            // dimension used for the corner radius, and its negation is passed to
            // GetGradientBrush.
            bool ok = ((tab.Alignment == TabAlignment.Top || tab.Alignment == TabAlignment.Bottom) && (tab.TextDirection == TabTextDirectionEnum.Horizontal || tab.TextDirection == TabTextDirectionEnum.Auto))
                || ((tab.Alignment == TabAlignment.Left || tab.Alignment == TabAlignment.Right) && tab.TextDirection == TabTextDirectionEnum.Horizontal);

            // Height when ok, width otherwise; GetTabBorderPath derives the corner arc size as a
            // third of this value.
            int size = ok ? re.Height : re.Width;

            GraphicsPath pen = GetTabBorderPath(tab, re, size);

            // Brush choice falls through in order: themed tab background, then the page's own
            // selected back color if one is set, then the default gradient unless the control has
            // a background image. If none applies, the tab is only outlined.
            Brush br = null;
            if (ss.IsThemed())
            {
                // When this produces no brush, the non-themed fallbacks below are tried as well.
                br = ThemeBrushFactory.CreateBrush(ss.Colors().TabBackground(), re);
            }
            if( br == null)
            {
                if (page.ShouldSerializeTabBackColorSelected())
                {
                    br = ss.GetBrush(page.TabBackColorSelected);
                }
                else if(tab.BackgroundImage == null)
                {
                    br = ss.GetGradientBrush(ss.Colors().TabGradientBegin, ss.Colors().TabGradientEnd, re, !ok);
                }
            }

            if (br != null)
            {
                g.FillPath(br, pen);
            }

            // Only the border color differs between selected and unselected tabs; both use the
            // same path.
            if (selected)
            {
                g.DrawPath(ss.GetPen(ss.Colors().SelectedTabBorderColor), pen);
            }
            else
            {
                g.DrawPath(ss.GetPen(ss.Colors().TabBorderColor), pen);
            }
        }

        /// <summary>
        /// Paints the hot look over a tab, but only when activeIndex equals hotIndex; any other
        /// call returns without drawing anything.
        /// </summary>
        protected override void PaintTabPageAt(C1DockingTab tab, Graphics g, C1DockingTabPage page, int activeIndex, int hotIndex)
        {
            if (activeIndex != hotIndex)
                return;

            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;


            Rectangle re = page.TabRect;

            // Here ok depends on alignment alone, unlike DrawTab, which also looks at text
            // direction.
            bool ok = ((tab.Alignment == TabAlignment.Top || tab.Alignment == TabAlignment.Bottom));

            int size = ok ? re.Height : re.Width;
            // The extra 2 raises the arc size slightly. Example: a top tab 21 pixels high gives
            // size 23, so the arc box is round(23 / 3) = 8.
            size += 2;

            GraphicsPath gpth = GetTabBorderPath(tab, re, size);


            // An explicit page back color gives a solid fill; otherwise a gradient from the hot
            // begin color to the regular end color.
            if (page.ShouldSerializeTabBackColor())
            {
                g.FillPath(ss.GetSolidBrush(page.TabBackColor), gpth);
            }
            else
            {
                g.FillPath(ss.GetGradientBrush(ss.Colors().TabHotGradientBegin, ss.Colors().TabGradientEnd, re, !ok), gpth);
            }


            // A second outline one pixel inside, drawn in the page's back color, followed by the
            // outer outline in the area border color. Drawing the outer path last keeps it on top
            // wherever the two touch.
            Rectangle rect = re;
            rect.Inflate(-1, -1);

            GraphicsPath gpth1 = GetTabBorderPath(tab, rect, size);

            g.DrawPath(ss.GetPen(page.TabBackColor), gpth1);

            g.DrawPath(ss.GetPen(ss.Colors().TabAreaBorderColor), gpth);
        }

        /// <summary>
        /// Draws a tab's text, picking font and color from selection state and page overrides, and
        /// rotating it 180 degrees for left-running vertical text. An empty rectangle draws
        /// nothing.
        /// </summary>
        protected override void DrawTabText(C1DockingTab tab, Graphics g, C1DockingTabPage page, Rectangle rect, int iIndex, int hotIndex)
        {
            if (rect.IsEmpty) return;

            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;

            StringFormat sf = tab.GetTextFormat();

            // Mnemonic markers are removed according to the string format before the text is
            // drawn.
            string text = C1.Win.CalviNix.Docking.Drawing.TabPainter.StripMnemonicMarkers(page.Text, sf);

            Font f = tab.Font;
            Brush br = ss.GetSolidBrush( ss.Colors().TabTextColor );

            // The selected tab uses the bold font if SelectedTabBold is set, and the theme's
            // selected text color unless the page sets its own selected fore color. Other tabs use
            // the page fore color only if it is set, and the theme text color otherwise.
            if (iIndex == tab.SelectedIndex)
            {
                if (tab.SelectedTabBold)
                {
                    f = tab.BoldFont;
                }
                br = ss.GetSolidBrush( ss.Colors().SelectedTabTextColor );
                if (page.ShouldSerializeTabForeColorSelected())
                    br = ss.GetSolidBrush(page.TabForeColorSelected);
            }
            else if (page.ShouldSerializeTabForeColor())
            {
                br = ss.GetSolidBrush(page.TabForeColor);
            }
            // VerticalLeft text, or automatic direction on left-aligned tabs, is drawn upside
            // down. The origin moves to the rectangle centre, the drawing is rotated 180 degrees,
            // and the rectangle is expressed around that centre. Example: rect (10, 20, 20, 80)
            // gives centre (20, 60) and local rectangle (-10, -40, 20, 80).
            if (tab.TextDirection == TabTextDirectionEnum.VerticalLeft || (tab.TextDirection == TabTextDirectionEnum.Auto && tab.Alignment == TabAlignment.Left))
            {

                int cx = rect.X + rect.Width / 2;
                int cy = rect.Y + rect.Height / 2;

                // BeginContainer and EndContainer scope the transform, so drawing done later on g
                // is not translated or rotated.
                GraphicsContainer stateRotate = g.BeginContainer();

                g.TranslateTransform(cx, cy);
                g.RotateTransform(180);

                Rectangle rr = new Rectangle(-rect.Width / 2, -rect.Height / 2, rect.Width, rect.Height);

                // Disabled pages use the system disabled-text rendering against the control back
                // color instead of the chosen brush.
                if (page.Enabled)
                {
                    DrawEllipsizedString(g, text, f, br, rr, sf);
                }
                else
                {
                    ControlPaint.DrawStringDisabled(g, text, f, tab.BackColor, rr, sf);
                }
                g.EndContainer(stateRotate);
            }
            else
            {
                if (page.Enabled)
                {
                    DrawEllipsizedString(g, text, f, br, rect, sf);
                }
                else
                {
                    ControlPaint.DrawStringDisabled(g, text, f, tab.BackColor, rect, sf);
                }
            }

        }

        /// <summary>
        /// Draws a one-pixel solid frame in the tab border color around tabRect when the border
        /// style is FixedSingle or Fixed3D; with None nothing is drawn.
        /// </summary>
        public override void PaintTabArea(C1DockingTab tab, Graphics g, Rectangle tabRect)
        {
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;

            BorderStyle rg = tab.BorderStyle;
            if (rg == BorderStyle.FixedSingle || rg == BorderStyle.Fixed3D)
            {
                ControlPaint.DrawBorder(g, tabRect, ss.Colors().TabBorderColor, 1, ButtonBorderStyle.Solid,
                    ss.Colors().TabBorderColor, 1, ButtonBorderStyle.Solid,
                    ss.Colors().TabBorderColor, 1, ButtonBorderStyle.Solid,
                    ss.Colors().TabBorderColor, 1, ButtonBorderStyle.Solid);

            }
        }

        /// <summary>
        /// Fills the displayed tab area with the area back color unless there is a background
        /// image, draws the area border if TabAreaBorder is set, and, only for a control without a
        /// border, draws a single edge line on the side of tabRect given by the alignment.
        /// </summary>
        public override void PaintTabBorders(C1DockingTab tab, Graphics g, Rectangle tabRect, Rectangle displayTabRect)
        {
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;

            if (tab.BackgroundImage == null)
            {
                g.FillRectangle(ss.GetBrush(ss.Colors().TabAreaBackColor), displayTabRect);
            }

            if (tab.TabAreaBorder)
            {
                DrawTabAreaBorder(tab, g, displayTabRect);
            }

            // Any border style other than None ends here, so the edge line below is drawn only
            // when the control has no border.
            if (tab.BorderStyle != BorderStyle.None)
            {
                return;
            }

            switch (tab.Alignment)
            {
                case TabAlignment.Left:
                    g.DrawLine(ss.GetPen(ss.Colors().TabAreaBorderColor), tabRect.Left, tabRect.Top, tabRect.Left, tabRect.Bottom);
                    break;
                case TabAlignment.Right:
                    // Right and Bottom use Right - 1 and Bottom - 1 because a Rectangle's Right
                    // and Bottom lie just outside it, while Left and Top lie inside.
                    g.DrawLine(ss.GetPen(ss.Colors().TabAreaBorderColor), tabRect.Right - 1, tabRect.Top, tabRect.Right - 1, tabRect.Bottom);
                    break;
                case TabAlignment.Top:
                    g.DrawLine(ss.GetPen(ss.Colors().TabAreaBorderColor), tabRect.Left, tabRect.Top, tabRect.Right, tabRect.Top);
                    break;
                case TabAlignment.Bottom:
                    g.DrawLine(ss.GetPen(ss.Colors().TabAreaBorderColor), tabRect.Left, tabRect.Bottom - 1, tabRect.Right, tabRect.Bottom - 1);
                    break;
            }
        }

        /// <summary>
        /// Builds an open outline of three sides of a tab, with two rounded corners on the side
        /// away from the page; the side facing the page stays open. Corner points use Right - 1 and
        /// Bottom - 1 so the outline stays inside the rectangle.
        /// </summary>
        GraphicsPath GetTabBorderPath(C1DockingTab tab, Rectangle re, int size)
        {
            Point ptB = new Point(re.Left, re.Top);
            Point ptG = new Point(re.Left, re.Bottom - 1);
            Point ptD = new Point(re.Right - 1, re.Top);
            Point ptC = new Point(re.Right - 1, re.Bottom - 1);

            // The arc box is a third of size, rounded, and never smaller than 6 pixels. Example:
            // size 23 gives 7.67, rounded to 8; size 12 gives 4, raised to 6. Straight segments
            // stop half a box from each corner, where the 90-degree arcs meet them.
            int nRadius = (int)Math.Round((double)size / 3);
            nRadius = nRadius < 6 ? 6 : nRadius;

            GraphicsPath gh = new GraphicsPath();
            // Each case walks the outline in one continuous order so lines and arcs join. Top goes
            // up the left side, across the top and down the right. The other alignments turn the
            // same shape so the rounded corners point away from the page: left corners for Left,
            // bottom corners for Bottom, right corners for Right.
            switch (tab.Alignment)
            {
                case TabAlignment.Top:
                    gh.AddLine(ptG.X, ptG.Y, ptB.X, ptB.Y + nRadius / 2);
                    gh.AddArc(new Rectangle(ptB.X, ptB.Y, nRadius, nRadius), 180, 90);
                    gh.AddLine(ptB.X + nRadius / 2, ptB.Y, ptD.X - nRadius / 2, ptD.Y);
                    gh.AddArc(new Rectangle(ptD.X - nRadius, ptD.Y, nRadius, nRadius), 270, 90);
                    gh.AddLine(ptD.X, ptD.Y + nRadius / 2, ptC.X, ptC.Y);
                    break;
                case TabAlignment.Left:
                    gh.AddLine(ptC.X, ptC.Y, ptG.X + nRadius / 2, ptG.Y);
                    gh.AddArc(new Rectangle(ptG.X, ptG.Y - nRadius, nRadius, nRadius), 90, 90);
                    gh.AddLine(ptG.X, ptG.Y - nRadius / 2, ptB.X, ptB.Y + nRadius / 2);
                    gh.AddArc(new Rectangle(ptB.X, ptB.Y, nRadius, nRadius), 180, 90);
                    gh.AddLine(ptB.X + nRadius / 2, ptB.Y, ptD.X, ptD.Y);
                    break;
                case TabAlignment.Bottom:
                    gh.AddLine(ptD.X, ptD.Y, ptC.X, ptC.Y - nRadius / 2);
                    gh.AddArc(new Rectangle(ptC.X - nRadius, ptC.Y - nRadius, nRadius, nRadius), 0, 90);
                    gh.AddLine(ptC.X - nRadius / 2, ptC.Y, ptG.X + nRadius / 2, ptG.Y);
                    gh.AddArc(new Rectangle(ptG.X, ptG.Y - nRadius, nRadius, nRadius), 90, 90);
                    gh.AddLine(ptG.X, ptG.Y - nRadius / 2, ptB.X, ptB.Y);
                    break;
                case TabAlignment.Right:
                    gh.AddLine(ptB.X, ptB.Y, ptD.X - nRadius / 2, ptD.Y);
                    gh.AddArc(new Rectangle(ptD.X - nRadius, ptD.Y, nRadius, nRadius), 270, 90);
                    gh.AddLine(ptD.X, ptD.Y + nRadius / 2, ptC.X, ptC.Y - nRadius / 2);
                    gh.AddArc(new Rectangle(ptC.X - nRadius, ptC.Y - nRadius, nRadius, nRadius), 0, 90);
                    gh.AddLine(ptC.X - nRadius / 2, ptC.Y, ptG.X, ptG.Y);
                    break;
            }

            return gh;
        }


        /// <summary>
        /// Fills the caption bar inside a one-pixel margin, then frames the full caption rectangle.
        /// Without theming only a selected caption is filled, from the Selected brush set. With
        /// theming, the selected or normal caption gradient cache gives a brush sized to the inner
        /// rectangle. A zero-width or zero-height rectangle skips the fill, but the frame is still
        /// drawn.
        /// </summary>
        protected override void DrawCaptionBackground(C1DockingTab tab, Graphics g, C1DockingTabPage page, bool selected)
        {
            Rectangle rect = page.CaptionRect;
            Color cr;

            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;
            if (rect.Width > 0 && rect.Height > 0)
            {
                if (!ss.IsThemed())
                {
                    if (selected)
                    {
                        ThemeTabAdapter.ThemeBrushSet o = ss.GetBrushSet(C1.Util.Win.GlyphState.Selected);
                        Brush br = ss.CreateFillBrush(o, rect, false);
                        // Shrinking by one and growing back restores rect, so the frame below uses
                        // the original bounds.
                        rect.Inflate(-1, -1);
                        g.FillRectangle(br, rect);
                        rect.Inflate(1, 1);
                    }
                }
                else
                {
                    C1.Win.C1Themes.Shared.GradientBrushCache cache = selected ?
                        ss.Colors().SelectedCaptionBackground() :
                        ss.Colors().CaptionBackground();
                    rect.Inflate(-1, -1);
                    Brush br = cache.GetBrush(rect);
                    if (br != null)
                    {
                        g.FillRectangle(br, rect);
                    }
                    rect.Inflate(1, 1);
                }
            }

            cr = GetCaptionBorderColor(selected, ss);
            C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, ss.GetPen(cr), cr, true);
        }

        Color GetCaptionBorderColor(bool selected, ThemeTabAdapter so)
        {
            if (selected)
            {
                return so.Colors().SelectedCaptionBorderColor;
            }
            else
            {
                return so.Colors().CaptionBorderColor;
            }
        }


        /// <summary>
        /// Draws caption text in the selected or normal caption text color, using the page's font
        /// and an ellipsis format, the far-aligned one for right-to-left controls.
        /// </summary>
        protected override void DrawCaptionText(C1DockingTab tab, Graphics g, C1DockingTabPage page, bool selected)
        {
            Rectangle rect = page.CaptionTextRect;
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;
            StringFormat sf = tab.UseRightToLeft ? EllipsisFarStringFormat : EllipsisStringFormat;

            Color cr = selected ? ss.Colors().SelectedCaptionTextColor :
                ss.Colors().CaptionTextColor;
            g.DrawString(page.CaptionText, page.Font, ss.GetSolidBrush(cr), rect, sf);
        }

        /// <summary>
        /// Maps a button state to its theme border color; any value outside the five defined states
        /// gives black.
        /// </summary>
        Color GetButtonBorderColor(ThemeTabAdapter Ma, TabButtonState cbt)
        {
            switch (cbt)
            {
                case TabButtonState.Normal:
                    return Ma.Colors().ButtonNormalBorderColor;
                case TabButtonState.Hot:
                    return Ma.Colors().ButtonHotBorderColor;
                case TabButtonState.Pressed:
                    return Ma.Colors().ButtonPressedBorderColor;
                case TabButtonState.Checked:
                    return Ma.Colors().ButtonCheckedBorderColor;
                case TabButtonState.Disabled:
                    return Ma.Colors().ButtonDisabledBorderColor;
                default:
                    return Color.Black;
            }
        }

        /// <summary>
        /// Maps a button state to a brush from its gradient cache, sized to rect; an unknown state
        /// gives null, which CaptionButtonActive skips.
        /// </summary>
        Brush GetButtonBrush(ThemeTabAdapter So, TabButtonState cap, Rectangle rect)
        {
            switch (cap)
            {
                case TabButtonState.Normal:
                    return So.Colors().ButtonNormalBrush().GetBrush(rect);
                case TabButtonState.Hot:
                    return So.Colors().ButtonHotBrush().GetBrush(rect);
                case TabButtonState.Pressed:
                    return So.Colors().ButtonPressedBrush().GetBrush(rect);
                case TabButtonState.Checked:
                    return So.Colors().ButtonCheckedBrush().GetBrush(rect);
                case TabButtonState.Disabled:
                    return So.Colors().ButtonDisabledBrush().GetBrush(rect);
                default:
                    return null;
            }
        }

        
        /// <summary>
        /// Draws a themed button face: a fill inside a one-pixel margin from the state's brush
        /// cache, then a frame around the full rectangle in the state's border color. rect is a
        /// value copy, so shrinking and restoring it does not reach the caller. The pen is created
        /// here and disposed after use.
        /// </summary>
        void CaptionButtonActive(Graphics g, ThemeTabAdapter ss, Rectangle rect, TabButtonState cbt)
        {
            rect.Inflate(-1, -1);
            Brush br = GetButtonBrush(ss, cbt, rect);
            if (br != null)
            {
                g.FillRectangle(br, rect);
            }
            rect.Inflate(1, 1);

            Color cr = GetButtonBorderColor(ss, cbt);
            using (Pen pen = new Pen(cr))
            {
                C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, pen, cr, false);
            }  
        }


        /// <summary>
        /// Draws the two scroll buttons. UpdateBrushes runs before DarkBrush and DarkPen are read.
        /// When themed, a brush and pen in the button glyph color replace them. If either button is
        /// hot, its face is painted first: without theming through the plain Hot glyph scheme, with
        /// theming through CaptionButtonActive in the Normal state. Both arrows are then drawn over
        /// the faces.
        /// </summary>
        public override void PaintTabContent(C1DockingTab tab, Graphics g, Rectangle nextRect, Rectangle previousRect, bool nextHot, bool previousHot)
        {
            UpdateBrushes(tab);
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;
            Brush textBrush = DarkBrush;
            Pen dp = DarkPen;
            if (ss.IsThemed())
            {
                textBrush = new SolidBrush(ss.Colors().ButtonGlyphColor);
                dp = new Pen(ss.Colors().ButtonGlyphColor);
            }
            if (nextHot || previousHot)
            {
                // When both buttons are hot, only the next button's face is painted.
                Rectangle rect = (nextHot ? nextRect : previousRect);
                if (!ss.IsThemed())
                {
                    // These arguments always give the plain Hot state.
                    C1.Util.Win.GlyphState o = GetGlazeColorSchemeDA(true, false, false);
                    ThemeTabAdapter.ThemeBrushSet br = ss.GetBrushSet(o);
                    Brush b = ss.CreateFillBrush(br, rect, false);
                    rect.Inflate(-1, -1);
                    g.FillRectangle(b, rect);
                    rect.Inflate(1, 1);
                    b = ss.GetGradientBrush(br.BorderColors, br.Positions, rect, false);
                    using (Pen p = new Pen(b))
                    {
                        C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, p, br.BorderColors[0], true);
                    }
                }
                else
                {
                    CaptionButtonActive(g, ss, rect, TabButtonState.Normal);
                }
            }
            DrawCollapseArrow(tab, g, nextRect, dp, textBrush);
            DrawExpandArrow(tab, g, previousRect, dp, textBrush);
            // Reference comparison, so only the brush and pen created above for theming are
            // disposed, never the shared ones.
            if (textBrush != DarkBrush)
                textBrush.Dispose();
            if (dp != DarkPen)
                dp.Dispose();
        }


        /// <summary>
        /// Draws the forward scroll arrow centred in rect: a 9x5 down triangle for vertical strips,
        /// a 5x9 right triangle for horizontal ones. The triangle is filled with br when the tab
        /// can scroll forward and only outlined with pen when it cannot, so an arrow with no scroll
        /// available looks hollow.
        /// </summary>
        internal static void DrawCollapseArrow(C1DockingTab tab, Graphics g, Rectangle rect, Pen pen, Brush br)
        {
            Rectangle arrowRect;
            Point[] points;

            if (!tab.Horizontal)
            {
                arrowRect = new Rectangle(rect.Left + (rect.Width - 9) / 2, rect.Top + (rect.Height - 5) / 2, 9, 5);
                points = TabPainter.GetDownTriangle(arrowRect);
                if (tab.CanScrollForward())
                    g.FillPolygon(br, TabPainter.GetDownTriangle(arrowRect));
                else
                    g.DrawPolygon(pen, TabPainter.GetDownTriangle(arrowRect));
            }
            else
            {
                // Example: rect (0, 0, 15, 15) gives arrowRect (5, 3, 5, 9), since (15 - 5) / 2 =
                // 5 and (15 - 9) / 2 = 3.
                arrowRect = new Rectangle(rect.Left + (rect.Width - 5) / 2, rect.Top + (rect.Height - 9) / 2, 5, 9);
                points = TabPainter.GetRightTriangle(arrowRect);
                if (tab.CanScrollForward())
                    g.FillPolygon(br, TabPainter.GetRightTriangle(arrowRect));
                else
                    g.DrawPolygon(pen, TabPainter.GetRightTriangle(arrowRect));
            }

            g.DrawPolygon(pen, points);
            if (tab.CanScrollForward())
                g.FillPolygon(br, points);
        }

        /// <summary>
        /// Counterpart of DrawCollapseArrow for the backward button: an up triangle for vertical
        /// strips, a left triangle for horizontal ones, filled only when CanScrollBack is true.
        /// </summary>
        internal static void DrawExpandArrow(C1DockingTab tab, Graphics g, Rectangle rect, Pen pen, Brush br)
        {
            Rectangle arrowRect;
            Point[] points;

            if (!tab.Horizontal)
            {
                arrowRect = new Rectangle(rect.Left + (rect.Width - 9) / 2, rect.Top + (rect.Height - 5) / 2, 9, 5);
                points = TabPainter.GetUpTriangle(arrowRect);
                if (tab.CanScrollBack())
                    g.FillPolygon(br, TabPainter.GetUpTriangle(arrowRect));
                else
                    g.DrawPolygon(pen, TabPainter.GetUpTriangle(arrowRect));
            }
            else
            {
                arrowRect = new Rectangle(rect.Left + (rect.Width - 5) / 2, rect.Top + (rect.Height - 9) / 2, 5, 9);
                points = TabPainter.GetLeftTriangle(arrowRect);
                if (tab.CanScrollBack())
                    g.FillPolygon(br, TabPainter.GetLeftTriangle(arrowRect));
                else
                    g.DrawPolygon(pen, TabPainter.GetLeftTriangle(arrowRect));
            }

            g.DrawPolygon(pen, points);
            if (tab.CanScrollBack())
                g.FillPolygon(br, points);
        }

        /// <summary>
        /// Draws a close button. When active, a button face goes behind the glyph. Without theming
        /// the CheckedHot brush set is used, the frame is always drawn and the fill only when hot.
        /// With theming CaptionButtonActive uses Pressed when hot and Hot otherwise. The close
        /// image, recolored with the pin color, is then centred over it.
        /// </summary>
        void DrawCloseGlyph(C1DockingTab tab, Graphics g, Rectangle rect, bool active, bool hot, TabButtonState state)
        {
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;
            Color textColor = GetPinColor(ss, hot);

            Rectangle rect2 = rect;

            if (active)
            {
                if (!ss.IsThemed())
                {
                    C1.Util.Win.GlyphState cl = GetGlazeColorSchemeDA(active, false, true);
                    ThemeTabAdapter.ThemeBrushSet get = ss.GetBrushSet(cl);
                    Brush br = ss.CreateFillBrush(get, rect2, false);
                    if (hot)
                    {
                        rect2.Inflate(-1, -1);
                        g.FillRectangle(br, rect2);
                        rect2.Inflate(1, 1);
                    }
                    br = ss.GetGradientBrush(get.BorderColors, get.Positions, rect2, false);
                    using (Pen pen = new Pen(br))
                    {
                        C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect2, pen, get.BorderColors[0], !ss.IsThemed());
                    }
                }
                else
                {
                    CaptionButtonActive(g, ss, rect2, hot ? TabButtonState.Pressed : TabButtonState.Hot);
                }
            }
            // Centres the image, but Math.Max keeps it from starting left of or above rect when
            // the image is larger than the button. Example: rect (100, 4, 14, 14) with a 16-pixel
            // image gives 100 + (-2) / 2 = 99, clamped to 100.
            int x = Math.Max(rect.X + (rect.Width - CloseImage.Width) / 2, rect.X);
            int y = Math.Max(rect.Y + (rect.Height - CloseImage.Height) / 2, rect.Y);

            g.DrawImage(C1.Win.CalviNix.CommandImages.RecolorImage(CloseImage, Color.Empty, textColor, ref rect2), x, y);
        }

        /// <summary>
        /// Passes the call to DrawCloseGlyph; hot defaults to true when the caller omits it.
        /// </summary>
        public override void DrawCloseButton(C1DockingTab tab, Graphics g, Rectangle re, bool active, bool hot = true)
        {
            DrawCloseGlyph(tab, g, re, active, hot, hot ? TabButtonState.Pressed : TabButtonState.Hot);
        }

        /// <summary>
        /// Draws the close glyph through DrawCloseGlyph like DrawCloseButton, passing Normal as the
        /// state argument.
        /// </summary>
        public override void PaintTabStrip(C1DockingTab tab, Graphics g, Rectangle re, bool active, bool hot = true)
        {
            DrawCloseGlyph(tab, g, re, active, hot, TabButtonState.Normal);
        }

        /// <summary>
        /// Draws the caption close button at page.CloseRectCaption: a face when pressed or hot,
        /// then the close image recolored with the active or normal caption button color. Without
        /// theming the checked variants of the glaze scheme are used; with theming the face uses
        /// the Disabled button state when active and Checked otherwise.
        /// </summary>
        public override void DrawTabWithFocus(C1DockingTab tab, Graphics g, C1DockingTabPage page, bool pressed, bool hot, bool active)
        {
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;
            Color textColor = GetCaptionButtonColor(ss, active);
            Rectangle rect = page.CloseRectCaption;
            Rectangle record;
            if (pressed || hot)
            {
                if (!ss.IsThemed())
                {
                    C1.Util.Win.GlyphState o = GetGlazeColorSchemeDA(hot, pressed, true);
                    ThemeTabAdapter.ThemeBrushSet getColor = ss.GetBrushSet(o);
                    Brush brColor = ss.CreateFillBrush(getColor, rect, false);
                    rect.Inflate(-1, -1);
                    g.FillRectangle(brColor, rect);
                    rect.Inflate(1, 1);
                    brColor = ss.GetGradientBrush(getColor.BorderColors, getColor.Positions, rect, false);
                    using (Pen dp = new Pen(brColor))
                    {
                        C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, dp, getColor.BorderColors[0], !ss.IsThemed());
                    }
                }
                else
                {
                    CaptionButtonActive(g, ss, rect, active ? TabButtonState.Disabled : TabButtonState.Checked);
                }
            }
            record = rect;
            C1.Win.CalviNix.Docking.Drawing.TabPainter.DrawImageWithHighlight(g, C1.Win.CalviNix.CommandImages.RecolorImage(CloseImage, Color.Empty, textColor, ref record), rect, false);
        }

        /// <summary>
        /// Draws the list button in re: when selected, a face in the plain Hot state, then
        /// ListImage recolored with the glyph color and centred with the same clamping used for the
        /// close glyph.
        /// </summary>
        public override void PaintTabFrame(C1DockingTab tab, Graphics g, Rectangle re, bool selected)
        {
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;
            Color textColor = ss.Colors().ButtonGlyphColor;
            Rectangle rect = re;

            if (selected)
            {
                if (!ss.IsThemed())
                {
                    C1.Util.Win.GlyphState getColor = GetGlazeColorSchemeDA(selected, false, false);
                    ThemeTabAdapter.ThemeBrushSet brColor = ss.GetBrushSet(getColor);
                    Brush br = ss.CreateFillBrush(brColor, rect, false);
                    rect.Inflate(-1, -1);
                    g.FillRectangle(br, rect);
                    rect.Inflate(1, 1);
                    br = ss.GetGradientBrush(brColor.BorderColors, brColor.Positions, rect, false);
                    using (Pen pen = new Pen(br))
                    {
                        C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, pen, brColor.BorderColors[0], !ss.IsThemed());
                    }
                }
                else
                {
                    CaptionButtonActive(g, ss, rect, TabButtonState.Normal);
                }
            }

            Rectangle record = rect;
            int x = Math.Max(re.X + (re.Width - ListImage.Width) / 2, re.X);
            int y = Math.Max(re.Y + (re.Height - ListImage.Height) / 2, re.Y);

            g.DrawImage(C1.Win.CalviNix.CommandImages.RecolorImage(ListImage, Color.Empty, textColor, ref record), x, y);
        }

        /// <summary>
        /// Draws the caption list button at page.ListRect with the same face-then-image steps as
        /// the caption close and pin buttons.
        /// </summary>
        public override void DrawTabBackground(C1DockingTab tab, Graphics g, C1DockingTabPage page, bool pressed, bool hot, bool active)
        {
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;
            Color textColor = GetCaptionButtonColor(ss, active);
            Rectangle rect = page.ListRect;
            Rectangle record;
            if (pressed || hot)
            {
                if (!ss.IsThemed())
                {
                    C1.Util.Win.GlyphState o = GetGlazeColorSchemeDA(hot, pressed, true);
                    ThemeTabAdapter.ThemeBrushSet get = ss.GetBrushSet(o);
                    Brush br = ss.CreateFillBrush(get, rect, false);
                    rect.Inflate(-1, -1);
                    g.FillRectangle(br, rect);
                    rect.Inflate(1, 1);
                    br = ss.GetGradientBrush(get.BorderColors, get.Positions, rect, false);
                    using (Pen pen = new Pen(br))
                    {
                        C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, pen, get.BorderColors[0], !ss.IsThemed());
                    }
                }
                else
                {
                    CaptionButtonActive(g, ss, rect, active ? TabButtonState.Disabled : TabButtonState.Checked);
                }
            }
            record = page.ListRect;
            C1.Win.CalviNix.Docking.Drawing.TabPainter.DrawImageWithHighlight(g, C1.Win.CalviNix.CommandImages.RecolorImage(ListImage, Color.Empty, textColor, ref record), page.ListRect, false);
        }

        
        /// <summary>
        /// Gives the hot or normal pin color only when the factory is a ThemeBrushFactory; any
        /// other factory yields Color.Empty.
        /// </summary>
        Color GetPinColor(BrushFactory so, bool hot)
        {
            Color cr = Color.Empty;
            if (so is ThemeBrushFactory)
            {
                cr = hot ? ((ThemeBrushFactory)so).Colors().HotPinColor : ((ThemeBrushFactory)so).Colors().PinColor;
            }
            return cr;
        }

        Color GetCaptionButtonColor(ThemeTabAdapter so, bool active)
        {
            if (active)
            {
                return so.Colors().ActiveCaptionButtonColor;
            }
            else
            {
                return so.Colors().CaptionButtonColor;
            }
        }

        /// <summary>
        /// Draws the caption pin button at page.PinRect: a face as for the other caption buttons,
        /// then PinOnImage when pinned or PinOffImage otherwise, both recolored with the caption
        /// button color.
        /// </summary>
        public override void DrawTabWithState(C1DockingTab tab, Graphics g, C1DockingTabPage page, bool pressed, bool hot, bool pinned, bool active)
        {
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;
            Color textColor = GetCaptionButtonColor(ss, active);
            Rectangle rect = page.PinRect;
            Rectangle recordRect;
            if (pressed || hot)
            {
                if (!ss.IsThemed())
                {
                    C1.Util.Win.GlyphState o = GetGlazeColorSchemeDA(hot, pressed, true);
                    ThemeTabAdapter.ThemeBrushSet getColor = ss.GetBrushSet(o);
                    Brush brColor = ss.CreateFillBrush(getColor, rect, false);
                    rect.Inflate(-1, -1);
                    g.FillRectangle(brColor, rect);
                    rect.Inflate(1, 1);
                    brColor = ss.GetGradientBrush(getColor.BorderColors, getColor.Positions, rect, false);
                    using (Pen dp = new Pen(brColor))
                    {
                        C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, dp, getColor.BorderColors[0], !ss.IsThemed());
                    }
                }
                else
                {
                    CaptionButtonActive(g, ss, rect, active ? TabButtonState.Disabled : TabButtonState.Checked);
                }
            }
            // A local copy is needed because a property such as page.PinRect cannot be passed by
            // ref to RecolorImage.
            recordRect = page.PinRect;
            if (pinned)
            {
                C1.Win.CalviNix.Docking.Drawing.TabPainter.DrawImageWithHighlight(g, C1.Win.CalviNix.CommandImages.RecolorImage(PinOnImage, Color.Empty, textColor, ref recordRect), page.PinRect, false);
                return;
            }
            C1.Win.CalviNix.Docking.Drawing.TabPainter.DrawImageWithHighlight(g, C1.Win.CalviNix.CommandImages.RecolorImage(PinOffImage, Color.Empty, textColor, ref recordRect), page.PinRect, false);
        }

        
        /// <summary>
        /// Without theming the base class draws the label. With theming the page text is drawn in
        /// the themed selected or normal text color, using the vertical or no-wrap format, and
        /// nothing is drawn for an empty rectangle.
        /// </summary>
        protected override void DrawTabLabel(C1DockingTab tab, Graphics g, C1DockingTabPage page, Rectangle rect, int index, bool vertical)
        {
            ThemeTabAdapter ss = (ResolveRenderer(tab) as ThemeTabAdapter);

            if (!ss.IsThemed())
            {
                base.DrawTabLabel(tab, g, page, rect, index, vertical);
                return;
            }

            if (!rect.IsEmpty)
            {
                StringFormat mv = vertical ? VerticalStringFormat : NoWrapStringFormat;

                using (Brush b = new SolidBrush(index == tab.SelectedIndex ? ss.Colors().ThemedSelectedTabTextColor : ss.Colors().ThemedTabTextColor))
                {
                    g.DrawString(page.Text, tab.Font, b, rect, mv);
                }

            }
        }

        /// <summary>
        /// Paints a tab's rectangular background and frame. The glyph state takes hot from
        /// activeIndex == hotIndex and checked from whether the page is the selected tab. The
        /// rectangle is one pixel narrower and shorter than TabRect so its right and bottom edges
        /// fall inside; the fill keeps one more pixel of margin.
        /// </summary>
        protected override void DrawTabBackground(C1DockingTab tab, Graphics g, C1DockingTabPage page, int activeIndex, int hotIndex)
        {
            ThemeTabAdapter ss = ResolveRenderer(tab) as ThemeTabAdapter;

            C1.Util.Win.GlyphState o = GetGlazeColorSchemeDA(activeIndex == hotIndex, false, (page == tab.SelectedTab));
            ThemeTabAdapter.ThemeBrushSet get = ss.GetBrushSet(o);

            Rectangle rect = new Rectangle(page.TabRect.X, page.TabRect.Y, page.TabRect.Width - 1, page.TabRect.Height - 1);

            // ok here follows the Dock style, not the tab alignment, and is passed negated to the
            // gradient brush calls.
            bool ok = tab.Dock == DockStyle.Top || tab.Dock == DockStyle.Bottom;

            bool sVc = (activeIndex == hotIndex);

            Brush br;

            // An empty rectangle skips the fill, but the frame below is still drawn.
            if (rect.Width > 0 && rect.Height > 0)
            {
                rect.Inflate(-1, -1);
                if (!ss.IsThemed())
                {
                    br = ss.GetGradientBrush(get.FillColors, get.Positions, rect, !ok);
                }
                else
                {
                    Rectangle recordRect = rect;
                    br = sVc ? ss.Colors().HotTabBackground().GetBrush(recordRect) : ss.Colors().TabBackgroundNormal().GetBrush(recordRect);
                }
                if (br != null)
                {
                    g.FillRectangle(br, rect);
                }
                rect.Inflate(1, 1);
            }

            // Without theming, hot tabs get a gradient frame from the brush set's border colors
            // and all other tabs a solid frame in its single border color.
            if (!ss.IsThemed())
            {
                if (sVc)
                {
                    br = ss.GetGradientBrush(get.BorderColors, get.Positions, rect, !ok);
                    using (Pen pen = new Pen(br))
                    {
                        C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, pen, get.BorderColors[0], !ss.IsThemed());
                    }
                }
                else
                {
                    Color cr = get.BorderColor;
                    C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, ss.GetPen(cr), cr, !ss.IsThemed());
                    return;
                }
            }
            else
            {
                // With theming, begin and end border colors are taken for the hot or normal state.
                // An empty begin color draws no frame. An empty end color, or one equal to the
                // begin color, gives a solid frame; otherwise the frame is a two-stop gradient
                // from begin to end.
                Color cr = sVc ? ss.Colors().HotTabBorderBegin : ss.Colors().TabBorderBegin;
                Color end = sVc ? ss.Colors().HotTabBorderEnd : ss.Colors().TabBorderEnd;
                if (!cr.IsEmpty)
                {
                    if (end.IsEmpty || end == cr)
                    {
                        C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, ss.GetPen(cr), cr, !ss.IsThemed());
                        return;
                    }
                    br = ss.GetGradientBrush(new Color[] { cr, end }, new float[] { 0, 1 }, rect, !ok);
                    using (Pen pen = new Pen(br))
                    {
                        C1.Win.CalviNix.BorderDrawer.DrawFrameWithCorners(g, rect, pen, cr, !ss.IsThemed());
                    }
                }
            }
        }

        public OfficeTabPainter()
        {
        }

        /// <summary>
        /// Button states that GetButtonBorderColor and GetButtonBrush map to theme border colors
        /// and brush caches.
        /// </summary>
        private enum TabButtonState
        {
            Normal = 0,
            Hot = 1,
            Pressed = 2,
            Checked = 3,
            Disabled = 4,
        }

    }
}
