/*
 * Base class for navigation-bar renderers. It maps a requested VisualStyle, or the Windows theme
 * detected once when the type loads, to a shared colour theme. It also supplies default colours
 * that subclasses override and draws the parts common to every look: the collapsed header with
 * rotated text, the button, more, collapse and grip glyphs, and page backgrounds. Image and text
 * drawing go through DrawImage and DrawString helpers, which switch to a greyed rendering whenever
 * the owning bar is disabled. Subclasses must implement the abstract Draw* members for
 * backgrounds, text, borders, separators and sections.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using C1.Util.Win;
using C1.Util;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Keeps no instance state of its own, so one renderer can serve any C1NavBar passed in as
    /// Owner; every call reads its colours, indices and flags from that owner.
    /// </summary>
    internal abstract class NavBarRenderer : VisualStyleRenderer
    {
        #region ** static props/methos
        /// <summary>
        /// Shared by all renderers. It is loaded once from an embedded resource of the assembly
        /// that contains CalviNix.
        /// </summary>
        internal static Image s_imgClose;
        /// <summary>
        /// Set only inside UpdateOsVisualStyle, and that runs only from the static constructor. A
        /// Windows theme change after the type loads is therefore not seen by Theme.
        /// </summary>
        private static C1NavBarVisualStyle s_osVisualStyle;

        static NavBarRenderer()
		{
            s_imgClose = new Bitmap(Assembly.GetAssembly(typeof(CalviNix)).GetManifestResourceStream("C1.Win.CalviNix.Resources.Close.bmp"));
            (s_imgClose as Bitmap).MakeTransparent(Color.Magenta);
            UpdateOsVisualStyle();
		}

        private static void UpdateOsVisualStyle()
        {
            // Classic is the fallback when visual styles are off, when the theme file is neither
            // luna nor royale, or when the colour scheme matches none of the checked names.
            s_osVisualStyle = C1NavBarVisualStyle.Classic;
            if (VisualStyleInformation.IsEnabledByUser)
            {
                StringBuilder sb = new StringBuilder(512);
                // The 512-character buffer and its capacity are passed to the native theme API,
                // which fills in the full path of the active .msstyles file.
                XPTheme.GetCurrentThemeName(sb, sb.Capacity, null, 0, null, 0);
                // Only the file name is kept, so a path such as ...\Luna\luna.msstyles reduces to
                // luna.msstyles for the comparison below.
                string strThemeName = Path.GetFileName(sb.ToString());
                string strColorScheme = VisualStyleInformation.ColorScheme;
                // File names are compared ignoring case, while the colour-scheme names below use
                // exact, case-sensitive string equality.
                if (string.Equals("luna.msstyles", strThemeName, StringComparison.OrdinalIgnoreCase))
                {
                    if (strColorScheme == ("NormalColor"))
                    {
                        s_osVisualStyle = C1NavBarVisualStyle.Blue;
                    }
                    else if (strColorScheme == ("HomeStead"))
                    {
                        s_osVisualStyle = C1NavBarVisualStyle.OliveGreen;
                    }
                    else if (strColorScheme == ("Metallic"))
                    {
                        s_osVisualStyle = C1NavBarVisualStyle.Silver;
                    }
                }
                else if (string.Equals("royale.msstyles", strThemeName, StringComparison.OrdinalIgnoreCase))
                {
                    // The Royale theme accepts either scheme name, and both map to the same Royale
                    // style.
                    if (strColorScheme == ("NormalColor") || strColorScheme == ("Royale"))
                    {
                        s_osVisualStyle = C1NavBarVisualStyle.Royale;
                    }
                }
            }
        }
        #endregion

        #region ** ctor

        public NavBarRenderer()
		{}
		
		#endregion

        #region ** public


        /// <summary>
        /// Works in two steps: first VisualStyle becomes a C1NavBarVisualStyle, then that becomes
        /// one of the static theme objects. System keeps the detected OS style, the three
        /// Office2003 values force their colour, and any other value gives Classic. Example: System
        /// on luna with HomeStead gives OliveGreen and then OliveGreenTheme. Royale can only be
        /// reached through System.
        /// </summary>
        protected C1NavBarTheme Theme(VisualStyle style)
        {
            C1NavBarTheme theme = null;
            C1NavBarVisualStyle vs = s_osVisualStyle;
            switch (style)
            {
                case VisualStyle.Office2003Blue:
                    vs = C1NavBarVisualStyle.Blue;
                    break;
                case VisualStyle.Office2003Olive:
                    vs = C1NavBarVisualStyle.OliveGreen;
                    break;
                case VisualStyle.Office2003Silver:
                    vs = C1NavBarVisualStyle.Silver;
                    break;
                case VisualStyle.System:
                    break;
                default:
                    vs = C1NavBarVisualStyle.Classic;
                    break;
            }

            switch (vs)
            {
                case C1NavBarVisualStyle.Classic:
                    theme = C1NavBarTheme.ClassicTheme;
                    break;
                case C1NavBarVisualStyle.Blue:
                    theme = C1NavBarTheme.BlueTheme;
                    break;
                case C1NavBarVisualStyle.OliveGreen:
                    theme = C1NavBarTheme.OliveGreenTheme;
                    break;
                case C1NavBarVisualStyle.Silver:
                    theme = C1NavBarTheme.SilverTheme;
                    break;
                case C1NavBarVisualStyle.Royale:
                    theme = C1NavBarTheme.RoyaleTheme;
                    break;
            }
            // Null only when vs is none of the five listed styles; the assignments above produce
            // only those five.
            return theme;
        }

        /// <summary>
        /// By default the collapsed header follows the owner's own BackColor; theme subclasses may
        /// override this.
        /// </summary>
        public virtual Color GetCollapsedHeaderBackColor(C1NavBar Owner)
        {
            return Owner.BackColor;
        }

        /// <summary>
        /// The base renderer returns Color.Empty for button, border and separator colours;
        /// subclasses override these to supply themed values.
        /// </summary>
        public virtual Color GetButtonBackgroundColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            return Color.Empty;
        }

        public virtual Color GetButtonForeColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            return Color.Empty;
        }

        public virtual Color GetButtonBackgroundGradientEnd(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            return Color.Empty;
        }

        public virtual Color GetButtonInnerBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            return Color.Empty;
        }

        public virtual Color GetButtonOuterBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            return Color.Empty;
        }

        public virtual Color GetBorderColor(C1NavBar Owner)
        {
            return Color.Empty;
        }

        public virtual Color GetSeparatorLightColor(C1NavBar Owner)
        {
            return Color.Empty;
        }

        public virtual Color GetSeparatorNormalColor(C1NavBar Owner)
        {
            return Color.Empty;
        }

        public virtual Color GetCollapsedHeaderForeColor(C1NavBar Owner)
        {
            return Owner.ForeColor;
        }

        /// <summary>
        /// Creates a new Arial 12-point bold Font on every call.
        /// </summary>
        public virtual Font GetCollapsedHeaderFont(C1NavBar Owner)
        {
            return new Font("Arial", 12, FontStyle.Bold);
        }

        /// <summary>
        /// The background is filled before the text, so the text stays visible on top.
        /// </summary>
        public virtual void DrawCollapsedHeader(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            Color bgColor = GetCollapsedHeaderBackColor(Owner);

            // Draw the background
            g.FillRectangle(new SolidBrush(bgColor), rect);

            // Draw the text if needed
            if (Owner.ShowVerticalTextOnCollapse)
            {
                string txt = Owner.GetUIString(UIStringsEnum.NavBarCollapsedBarText);
                Font font = GetCollapsedHeaderFont(Owner);
                Size sz = TextRenderer.MeasureText(txt, font);
                // Rotating by -90 degrees makes the text run bottom-to-top. In the rotated space,
                // world (x, y) lands at device (y, -x), which is why x is negative.
                g.RotateTransform(-90);
                // Centres the text in the strip. Example: strip 30 by 200 and text 80 by 20 give x
                // = -(200 - 60) = -140 and y = 5, so the text covers device x 5 to 25 and device y
                // 60 to 140. Both are worked from the rectangle's size, relative to the graphics
                // origin.
                int x = -(rect.Height - (rect.Height - sz.Width) / 2), y = (rect.Width - sz.Height) / 2;
                g.DrawString(txt, font, new SolidBrush(GetCollapsedHeaderForeColor(Owner)), new Point(x, y));
                // Rotates back by +90 so any later drawing on g uses the normal orientation.
                g.RotateTransform(90);
            }
        }

        #endregion

        public virtual void ResetTheme(VisualStyle style)
        {}

        #region ** protected

        public virtual void DrawPanelHeaderImage(C1NavBar Owner, Graphics g, Image image, Rectangle rect)
        {
            // Draws the header image set in Owner.Style, not the image argument.
            if (Owner.Style.Panel.Header.Image != null)
            {
                Image imgHeaderIcon = Owner.Style.Panel.Header.Image;

                // Only a taller rectangle is narrowed. Example: height 30 with a 16-pixel icon
                // gives Y += 7 and Height = 16. Width is left unchanged, so DrawImage still
                // stretches the icon to the rectangle's width.
                if (rect.Height > imgHeaderIcon.Height)
                {
                    rect.Y += (rect.Height - imgHeaderIcon.Height) / 2;
                    rect.Height = imgHeaderIcon.Height;
                }

                DrawImage(Owner, g, imgHeaderIcon, rect);
            }
        }

        public virtual void DrawMoreButtonImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            Rectangle r = rect;
            // Falls back to the built-in small more glyph when the style sets no image.
            Image img = Owner.Style.Button.MoreButtonImage != null ? Owner.Style.Button.MoreButtonImage : ImageStore.TransparentMoreSmall;
            // r is passed by ref, so the rectangle used for drawing is whatever
            // PrepareImageNoScale leaves in it.
            Image imgMore = PrepareImageNoScale(img, Color.Empty, GetMoreImageForeColor(Owner), ref r);
            // Drawing happens while holding the same lock object that this helper family uses, so
            // imgMore is not touched by other code holding that lock at the same time.
            lock (_prepareImageNoScaleLocker)
            {
                if (Owner.RightToLeft == RightToLeft.Yes)
                {
                    // Right-to-left layouts draw a horizontally flipped clone, so the prepared
                    // image itself is never mirrored.
                    Image clone = imgMore.Clone() as Image;
                    clone.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    DrawImage(Owner, g, clone, r);
                }
                else
                {
                    DrawImage(Owner, g, imgMore, r);
                }
            }
        }

        protected internal virtual Color GetMoreImageForeColor(C1NavBar Owner)
        {
            Color foreColor = Owner.Theme.MoreIconDefaultColor;
            int n = Owner.MoreButtonIndex;
            // Pressed takes priority over hot. The hot colour applies only when the highlighted
            // index equals MoreButtonIndex.
            if (Owner.MoreButtonPressed)
            {
                foreColor = Owner.Theme.MoreIconPressedColor;
            }
            else if (n == Owner.HighlightedButtonIndex)
            {
                foreColor = Owner.Theme.MoreIconHotColor;
            }
            return foreColor;
        }

        /// <summary>
        /// Gets collapse image color.
        /// </summary>
        /// <param name="Owner">C1NavBar.</param>
        /// <returns>Color.</returns>
        protected internal virtual Color GetCollapseImageForeColor(C1NavBar Owner)
        {
            // The pressed colour needs the button to be hot as well; a pressed but not hot button
            // keeps the default colour.
            Color foreColor = Owner.Theme.CollapseIconDefaultColor;
            if (Owner.CollapseButtonHot)
            {
                if (Owner.CollapseButtonPressed == true)
                    foreColor = Owner.Theme.CollapseIconPressedColor;
                else
                    foreColor = Owner.Theme.CollapseIconHotColor;
            }
            return foreColor;
        }

        /// <summary>
        /// Returns a new Bitmap copy turned monochrome with the given colour, which the caller must
        /// dispose, or null for a null image.
        /// </summary>
        private Image GetDisabledImage(Image img, Color color)
        {
            if (img != null)
            {
                var grayImg = new Bitmap(img);
                grayImg.SetMonochrome(color);
                return grayImg;
            }
            return null;
        }

        /// <summary>
        /// When the owner is enabled the whole image is scaled into rect. When disabled, a
        /// temporary grey copy tinted with the owner's BackColor is drawn instead and then
        /// disposed.
        /// </summary>
        protected void DrawImage(C1NavBar owner,
                                 Graphics g,
                                 Image img,
                                 Rectangle rect)
        {
            if (owner.Enabled)
            {
                g.DrawImage(img,
                            rect,
                            0,
                            0,
                            img.Width,
                            img.Height,
                            GraphicsUnit.Pixel);
                return;
            }
            using (var grayImg = GetDisabledImage(img, owner.BackColor))
            {
                g.DrawImage(grayImg,
                            rect,
                            0,
                            0,
                            grayImg.Width,
                            grayImg.Height,
                            GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Same enabled and disabled split as the rectangle overload, but the image is drawn at a
        /// point rather than into a rectangle.
        /// </summary>
        protected void DrawImage(C1NavBar owner, Graphics g, Image img, int x, int y)
        {
            if (owner.Enabled)
            {
                g.DrawImage(img,
                            x,
                            y);
                return;
            }
            using (var grayImg = GetDisabledImage(img, owner.BackColor))
            {
                g.DrawImage(grayImg, x, y);
            }
        }

        /// <summary>
        /// An enabled owner gets normal text with a brush that is disposed after use. A disabled
        /// owner gets ControlPaint's disabled-text rendering derived from color. Both use the
        /// owner's DefaultStringFormat.
        /// </summary>
        protected void DrawString(C1NavBar owner, Graphics g, string text, Font font, Color color, Rectangle rect)
        {
            if (owner.Enabled)
            {
                using (var b = new SolidBrush(color))
                {
                    g.DrawString(text,
                                 font,
                                 b,
                                 rect,
                                 owner.DefaultStringFormat);
                }
                return;
            }
            ControlPaint.DrawStringDisabled(g,
                                            text,
                                            font,
                                            color,
                                            rect,
                                            owner.DefaultStringFormat);
        }

        public virtual void DrawButtonImage(C1NavBar Owner, Graphics g, Rectangle imageRect, int n)
        {
            // n indexes Owner.Buttons directly; a button without an Image draws nothing.
            C1NavBarButton button = Owner.Buttons[n];

            if (button.Image != null)
                DrawImage(Owner, g, button.Image, imageRect);
        }

        public virtual void DrawSmallButtonImage(C1NavBar Owner, Graphics g, Rectangle rect, int n)
        {
            C1NavBarButton button = Owner.Buttons[n];

            if (button.SmallImage != null)
            {
                // Centres a cell of SmallImageWidth by SmallImageHeight inside rect. Example: a 32
                // by 24 rect with a 16 by 16 size gives (X+8, Y+4, 16, 16). The image is then
                // drawn at its own size and clipped to that cell.
                rect = new Rectangle(rect.X + (rect.Width - Owner.SmallImageWidth) / 2, rect.Y + (rect.Height - Owner.SmallImageHeight) / 2, Owner.SmallImageWidth, Owner.SmallImageHeight);
                if (Owner.Enabled)
                {
                    g.DrawImageUnscaledAndClipped(button.SmallImage, rect);
                    return;
                }
                using (var grayImg = GetDisabledImage(button.SmallImage, Owner.BackColor))
                {
                    g.DrawImageUnscaledAndClipped(grayImg, rect);
                }
            }
        }

        public virtual void DrawDraggerImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            Image img;
            Rectangle r = rect;
            // The horizontal grip glyph is chosen when the bar is collapsed horizontally.
            if (Owner.CollapsedHorizontal)
            {
                img = PrepareImageNoScale(ImageStore.TransparentGripHorz, Color.Empty, ref r);
            }
            else
            {
                img = PrepareImageNoScale(ImageStore.TransparentGrip, Color.Empty, ref r);
            }
            // Drawn straight through g, so unlike the other glyphs the grip is not greyed when the
            // owner is disabled.
            g.DrawImage(img,
                        new Rectangle(r.X, r.Y, r.Width, r.Height),
                        0,
                        0,
                        img.Width,
                        img.Height,
                        GraphicsUnit.Pixel);
        }

        protected virtual void DrawCollapseImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            // The raw CollapseLeft image is the fallback if CollapseButtonState matches none of
            // the four cases.
            Image ImgDown = ImageStore.CollapseLeft;
            Rectangle r = rect;

            switch (Owner.CollapseButtonState)
            {
                case CollapseButtonState.Down:
                    ImgDown = PrepareImageNoScale(ImageStore.CollapseBottom, Color.Empty, GetCollapseImageForeColor(Owner), ref r);
                    break;
                case CollapseButtonState.Left:
                    ImgDown = PrepareImageNoScale(ImageStore.CollapseLeft, Color.Empty, GetCollapseImageForeColor(Owner), ref r);
                    break;
                case CollapseButtonState.Right:
                    ImgDown = PrepareImageNoScale(ImageStore.CollapseRight, Color.Empty, GetCollapseImageForeColor(Owner), ref r);
                    break;
                case CollapseButtonState.Up:
                    ImgDown = PrepareImageNoScale(ImageStore.CollapseTop, Color.Empty, GetCollapseImageForeColor(Owner), ref r);
                    break;
            }
            // All collapse variants share the same tint from GetCollapseImageForeColor and the
            // greying in DrawImage.
            DrawImage(Owner, g, ImgDown, r);
        }

        /// <summary>
        /// Draws page background using panel background color defined by theme.
        /// </summary>
        /// <param name="page">The C1NavBarPanel.</param>
        /// <param name="g">Graphics object.</param>
        /// <param name="r">Page rectangle to fill.</param>
        /// <returns>True if we draw background, otherwise false.</returns>
        public virtual bool DrawPageBackground(C1NavBarPanel page, Graphics g, Rectangle r)
        {
            // Returns false when the page is not hosted directly in a C1NavBar, leaving the caller
            // to paint it.
            var c1nb = page.Parent as C1NavBar;
            if (c1nb == null)
                return false;
            // Returns false when the page or the bar has a background image, so nothing here
            // paints over that image.
            if (page.BackgroundImage != null || c1nb.BackgroundImage != null)
                return false;
            VisualStyleDescriptor d1 = GetStyleDescriptorAndCheck(c1nb);
            Brush b1;
            // The descriptor creates the brush in both cases, from either its own BackColor or the
            // page's.
            if (page.BackColor.Equals(d1.BackColor))
                b1 = d1.CreateBrush(d1.BackColor);
            else
                b1 = d1.CreateBrush(page.BackColor);
            g.FillRectangle(b1, r);
            return true;
        }

        #endregion

        /// <summary>
        /// Each theme subclass implements these members to draw the parts whose look differs
        /// between styles.
        /// </summary>
        public abstract void DrawMoreButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect);
        public abstract void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small);
        public abstract void DrawButtonText(C1NavBar Owner, Graphics g, Rectangle textRect, int n);
        public abstract void DrawHeaderBackground(C1NavBar Owner, Graphics g, Rectangle rect);
        public abstract void DrawHeaderText(C1NavBar Owner, Graphics g, Rectangle rect);
        public abstract void DrawCloseButton(C1NavBar Owner, Graphics g, Rectangle rect);
        public abstract void DrawCollapseButton(C1NavBar Owner, Graphics g, Rectangle rect);
        public abstract void DrawBorder(C1NavBar Owner, Graphics g, Rectangle rect);
        public abstract void DrawDraggerBackground(C1NavBar Owner, Graphics g, Rectangle rect);
        public abstract void DrawStripPanelBackground(C1NavBar Owner, Graphics g, Rectangle rect);
        public abstract void DrawSeparator(C1NavBar Owner, Graphics g, Rectangle rect);
        public abstract void DrawSectionBackground(C1NavBar Owner, Control section, Graphics g, Rectangle rect);
        public abstract void DrawSectionText(C1NavBar Owner, Control section, Graphics g, Rectangle rect, string text);
    }

}
