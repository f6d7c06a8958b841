/*
 * Paints the tabs, tab strip, scroll arrows, caption bars and caption buttons of a docking tab
 * control with GDI+, and subclasses supply the selected-tab and unselected-tab shapes through the
 * two abstract members. A static constructor loads the shared button images, text formats and
 * checker bitmaps once per process; if any step throws, that step and every later static keep
 * their defaults. Per instance, UpdateBrushes rebuilds the brushes and pens from the panel's
 * colors and current theme, and nearly every public drawing method calls it first, so changed
 * panel colors show on the next paint. A tab is painted background first, then image, then text,
 * then close box, each step skipped when its layout rectangle on the tab page is empty.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Reflection;

namespace C1.Win.CalviNix.Docking.Drawing
{
    /// <summary>
    /// Represents common painter functionality.
    /// </summary>
    internal abstract class TabPainter : PainterBase, ITabLayoutPainter, ITabPainter
    {
        /// <summary>
        /// Side length in pixels of both checker bitmaps built in the static constructor.
        /// </summary>
        private static readonly int GripHatchSize = 6;
        /// <summary>
        /// 6x6 black-and-light checker pattern, built once in the static constructor; stays null if
        /// an earlier resource load throws.
        /// </summary>
        internal static Bitmap CheckerBitmap = null;
        /// <summary>
        /// Light square color read only while the static constructor fills CheckerBitmap, so
        /// assigning it later does not change that bitmap.
        /// </summary>
        internal static Color CheckerLightColor = Color.White;
        /// <summary>
        /// Same black checker pattern as CheckerBitmap, but with fully transparent squares in place
        /// of the light ones.
        /// </summary>
        internal static Bitmap TransparentCheckerBitmap = null;
        /// <summary>
        /// Origin point that GetTabLocation returns for every column width.
        /// </summary>
        private static readonly Point emptyPoint = new Point(0, 0);

        /// <summary>
        /// Shared images drawn on the caption and strip buttons; CloseImage and the two pin images
        /// come from embedded bitmaps, ListImage from a system bitmap.
        /// </summary>
        internal static Image CloseImage = null;
        internal static Image ListImage = null;
        internal static Image PinOnImage = null;
        internal static Image PinOffImage = null;

        /// <summary>
        /// Near-aligned, vertically centered, single-line text format that ends clipped text with
        /// an ellipsis; used for caption text when layout is left to right.
        /// </summary>
        internal static StringFormat EllipsisStringFormat = null;
        internal static StringFormat EllipsisFarStringFormat = null;
        /// <summary>
        /// Single-line format that adds NoClip, so glyphs may draw past the layout rectangle;
        /// DrawTabLabel uses it for horizontal labels.
        /// </summary>
        internal static StringFormat NoWrapStringFormat = null;
        /// <summary>
        /// NoWrapStringFormat plus DirectionVertical; DrawTabLabel picks it when its vertical
        /// argument is true.
        /// </summary>
        internal static StringFormat VerticalStringFormat = null;

        /// <summary>
        /// Dark and light border colors derived from the panel back color; they stay Color.Empty
        /// until UpdateBrushes first runs.
        /// </summary>
        private Color penBorderColor = Color.Empty;
        private Color penBorderColorLolight = Color.Empty;

        /// <summary>
        /// Brushes rebuilt by UpdateBrushes and null until it runs; methods that paint with them
        /// without calling UpdateBrushes depend on an earlier call having set them.
        /// </summary>
        private Brush mBrushBack;
        private Brush mBrushButtonPanel;
        private Brush mBrushButtonPanelDarkDark;
        private Brush mBrushButtonPanelHighText;
        private Brush mBrushButtonPanelActiveCap;
        private Brush mBrushButtonPanelActiveCapText;
        private Brush mBrushButtonPanelActiveCapLolight;
        private Brush mBrushFore;

        /// <summary>
        /// Dark and light pens made from penBorderColor and penBorderColorLolight; exposed as
        /// DarkPen and LightPen.
        /// </summary>
        private Pen mPenTabArea;
        private Pen mPenTabAreaLolight;

        /// <summary>
        /// Per-instance caches: imageClose16 holds the recolored PinOnImage and imagePin16 the
        /// recolored PinOffImage, each built on first read of its property.
        /// </summary>
        private Image imageClose16;
        private Image imagePin16;

        /// <summary>
        /// Paints the selected tab's shape; DrawTabItem calls it only when index equals
        /// panel.SelectedIndex, with lastTab true when that tab is also at lastTabIndex.
        /// </summary>
        protected abstract void DrawTab(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, bool lastTab);

        /// <summary>
        /// Paints an unselected tab's shape; DrawTabItem calls it for every index other than the
        /// selected one.
        /// </summary>
        protected abstract void PaintTabPageAt(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, int index, int lastTabIndex);

        /// <summary>
        /// Runs once per process before first use of the class; the empty catch means a failed
        /// resource load leaves that field and every later one at its initial value instead of
        /// throwing a type initializer error.
        /// </summary>
        static TabPainter()
        {
            // Images come from manifest resources in the assembly that holds the CalviNix type;
            // Magenta pixels in each are made transparent so only the glyph is drawn.
            try
            {
                // load resources
                Assembly assem = Assembly.GetAssembly(typeof(CalviNix));
                CloseImage = new Bitmap(assem.GetManifestResourceStream("C1.Win.CalviNix.Resources.Close.bmp"));
                ((Bitmap)CloseImage).MakeTransparent(Color.Magenta);
                PinOnImage = new Bitmap(assem.GetManifestResourceStream("C1.Win.CalviNix.Resources.PinOn.bmp"));
                ((Bitmap)PinOnImage).MakeTransparent(Color.Magenta);
                PinOffImage = new Bitmap(assem.GetManifestResourceStream("C1.Win.CalviNix.Resources.PinOff.bmp"));
                ((Bitmap)PinOffImage).MakeTransparent(Color.Magenta);

                // LoadBitmap with a null module handle loads a predefined system bitmap by its
                // numeric id; a zero handle means it was not found, and ListImage then stays null.
                IntPtr h = C1.Util.Win.NativeMethods.LoadBitmap(System.IntPtr.Zero, (System.IntPtr) 32738);
                if (h != System.IntPtr.Zero)
                {
                    ListImage = Image.FromHbitmap(h);                    
                }
                // Image.FromHbitmap makes its own GDI+ copy, so the native bitmap is deleted here
                // whether or not loading succeeded.
                C1.Util.Win.NativeMethods.DeleteObject(h);
                // The bottom-left pixel of the system bitmap is taken as its background color and
                // made transparent, so the glyph keeps its own colors.
                Color tcolor = ((Bitmap)ListImage).GetPixel(0, ListImage.Height-1);
                ((Bitmap)ListImage).MakeTransparent(tcolor);
                                
                // Formats are cloned so later property changes touch private copies instead of the
                // shared GenericDefault instance; HotkeyPrefix.Show underlines the character after
                // a single '&'.
                EllipsisStringFormat = (StringFormat) StringFormat.GenericDefault.Clone();
                EllipsisStringFormat.Trimming = StringTrimming.EllipsisCharacter;
                EllipsisStringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;                
                EllipsisStringFormat.FormatFlags = StringFormatFlags.NoWrap;
                EllipsisStringFormat.Alignment = StringAlignment.Near;
                EllipsisStringFormat.LineAlignment = StringAlignment.Center;

                // Right-to-left twin of EllipsisStringFormat; only Alignment differs, Far instead
                // of Near.
                EllipsisFarStringFormat = (StringFormat)EllipsisStringFormat.Clone();
                EllipsisFarStringFormat.Alignment = StringAlignment.Far;

                // Text format set up as NoWrap | NoClip, trimmed with an ellipsis and vertically
                // centered.
                NoWrapStringFormat = (StringFormat)StringFormat.GenericDefault.Clone();
                NoWrapStringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                NoWrapStringFormat.Trimming = StringTrimming.EllipsisCharacter;
                NoWrapStringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
                NoWrapStringFormat.Alignment = StringAlignment.Near;
                NoWrapStringFormat.LineAlignment = StringAlignment.Center;

                // Cloned from NoWrapStringFormat, so it keeps NoClip, ellipsis trimming and hotkey
                // display and only adds vertical direction.
                VerticalStringFormat = (StringFormat)NoWrapStringFormat.Clone();
                VerticalStringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;

                // First every pixel of the 6x6 bitmap is set to CheckerLightColor, then the next
                // loop blackens alternate pixels.
                CheckerBitmap = new Bitmap(GripHatchSize, GripHatchSize);
                for (int i = 0; i < GripHatchSize; i++)
                {
                    for (int j = 0; j < GripHatchSize; j++)
                    {
                        CheckerBitmap.SetPixel(i, j, CheckerLightColor);
                    }
                }

                // Column x gets black at even rows when x is even and at odd rows when x is odd:
                // column 0 at rows 0, 2, 4 and column 1 at rows 1, 3, 5, giving a one-pixel
                // checkerboard.
                for (int i = 0; i < GripHatchSize; i++)
                {
                    for (int j = (i % 2 == 0) ? 0 : 1; j < GripHatchSize; j += 2)
                    {
                        CheckerBitmap.SetPixel(i, j, Color.Black);
                    }
                }


                // A new Bitmap starts transparent, but every pixel is still set to
                // Color.Transparent before the same black pattern is applied.
                TransparentCheckerBitmap = new Bitmap(GripHatchSize, GripHatchSize);
                for (int i = 0; i < GripHatchSize; i++)
                {
                    for (int j = 0; j < GripHatchSize; j++)
                    {
                        TransparentCheckerBitmap.SetPixel(i, j, Color.Transparent);
                    }
                }

                for (int i = 0; i < GripHatchSize; i++)
                {
                    for (int j = (i % 2 == 0) ? 0 : 1; j < GripHatchSize; j += 2)
                    {
                        TransparentCheckerBitmap.SetPixel(i, j, Color.Black);
                    }
                }


            }
            catch
            {
            }
        }

        protected TabPainter()
        {
        }

        #region ITabLayoutPainter Members

        /// <summary>
        /// The painter is its own ITabPainter, so both AsPageRenderer and the explicit TabPainter2
        /// return this same instance.
        /// </summary>
        public ITabPainter AsPageRenderer
        {
            get { return this; }
        }

        ITabPainter ITabLayoutPainter.TabPainter2
        {
            get { return this.AsPageRenderer; }
        }

        /// <summary>
        /// DarkPen, LightPen, DarkColor, LightColor, BackBrush, DarkBrush and TabAreaBrush expose
        /// the state last set by UpdateBrushes, and read null or Color.Empty before the first call.
        /// </summary>
        public Pen DarkPen
        {
            get { return mPenTabArea; }
        }

        public Pen LightPen
        {
            get { return mPenTabAreaLolight; }
        }

        public Color DarkColor
        {
            get { return penBorderColor; }
        }

        public Color LightColor
        {
            get { return penBorderColorLolight; }
        }

        public Brush BackBrush
        {
            get { return mBrushBack; }
        }

        public Brush DarkBrush
        {
            get { return mBrushButtonPanelDarkDark; }
        }

        public Brush TabAreaBrush
        {
            get { return mBrushButtonPanel; }
        }

        /// <summary>
        /// Base tab bounds are the panel's content rectangle; passing the panel as
        /// ITabPainterSettings means C1DockingTab implements that interface.
        /// </summary>
        public virtual Rectangle GetTabBounds(C1DockingTab panel, Rectangle panelRect)
        {
            return GetContentRectangle(panel, panelRect);
        }

        /// <summary>
        /// Shrinks the panel rectangle to leave room for its border. With a border, (0,0,100,30)
        /// becomes (1,1,98,28); with no border only the side that the alignment names loses one
        /// pixel, so Top gives (0,1,100,29) and Bottom gives (0,0,100,29).
        /// </summary>
        public static Rectangle GetContentRectangle(ITabPainterSettings settings, Rectangle panelRect)
        {
            Rectangle rect = panelRect;
            if (settings.TabBorder != BorderStyle.None)
            {
                rect.Inflate(-1, -1);
            }
            else
            {
                // Alignment2 values outside these four cases leave the rectangle unchanged.
                switch (settings.Alignment2)
                {
                    case TabAlignment.Top:
                        rect.Y += 1;
                        rect.Height -= 1;
                        break;
                    case TabAlignment.Bottom:
                        rect.Height -= 1;
                        break;
                    case TabAlignment.Left:
                        rect.X += 1;
                        rect.Width -= 1;
                        break;
                    case TabAlignment.Right:
                        rect.Width -= 1;
                        break;
                }
            }

            return rect;
        }

        /// <summary>
        /// Start indent, selected index and the interface GetTabCount below all return panel.Indent
        /// by default, so overriding GetStartIndent also changes what ITabLayoutPainter.GetTabCount
        /// reports.
        /// </summary>
        public virtual int GetStartIndent(C1DockingTab panel)
        {
            return panel.Indent;
        }

        int ITabLayoutPainter.GetTabCount(C1DockingTab panel)
        {
            return GetStartIndent(panel);
        }

        public virtual int GetSelectedIndex(C1DockingTab panel)
        {
            return panel.Indent;
        }

        /// <summary>
        /// Extra indent for a tab index; the base returns 0 for every index, so subclasses add
        /// per-tab offsets by overriding.
        /// </summary>
        public virtual int GetIndentFor(int index)
        {
            return 0;
        }

        /// <summary>
        /// Ignores the column width and returns the shared origin point (0,0).
        /// </summary>
        public virtual Point GetTabLocation(int tabStripColumnWidth)
        {
            return emptyPoint;
        }

        /// <summary>
        /// Removes '&amp;' characters that would otherwise change how text appears when drawn with
        /// a Show hotkey format. A null, empty or '&amp;'-free string, or a format whose
        /// HotkeyPrefix is not Show, comes back unchanged.
        /// </summary>
        public static string StripMnemonicMarkers(string txt, StringFormat sf)
        {
            string s = txt;
            if (s == null || s.Length == 0)
                return s;

            if (s.IndexOf('&') < 0)
                return s;

            // Only the last single '&' in the string is kept as the mnemonic marker; every earlier
            // single '&' is removed, and "&&" pairs are kept whole so they still draw as one
            // literal ampersand.
            if (sf.HotkeyPrefix == HotkeyPrefix.Show)
            {
                // need to remove double "&&" and unprefixed "&"s
                System.Text.StringBuilder sb = new System.Text.StringBuilder(s);
                // Scanning runs backwards so Remove(i, 1) only shifts characters already scanned.
                // Trace for "A&B&C": the '&' at 3 is kept and clears removeAmpersands, the '&' at
                // 1 is removed, giving "AB&C".
                int i = sb.Length - 1;
                bool removeAmpersands = true;
                // Stays true until the first single '&' from the end is met.
                while (i >= 0)
                {
                    // move after ampersands
                    if (sb[i] == '&')
                    {
                        // "&&"s are escaped
                        if (i > 0 && sb[i - 1] == '&')
                        {
                            // An escaped "&&" pair: both characters are skipped together, so the
                            // left one is never taken as a single marker.
                            i -= 2;
                        }
                        else
                        {
                            // sometimes need to remove unprefixed "&"s
                            if (removeAmpersands)
                                removeAmpersands = false;
                            else
                                sb.Remove(i, 1);

                            // After a keep or a remove the index moves to the character on the
                            // left; after Remove it now points at text that has not been scanned
                            // yet.
                            i--;
                        }
                    }
                    else
                        i--;
                }
                // StringBuilder is used only on this path, since the earlier returns cover strings
                // with nothing to strip.
                s = sb.ToString();
            }
            return s;
        }

        /// <summary>
        /// Rebuilds every brush and pen from the panel's current colors and the theme returned by
        /// GetTheme; drawing methods call it first, so color changes show on the next paint.
        /// </summary>
        public void UpdateBrushes(C1DockingTab panel)
        {
            var t = this.GetTheme(panel);

            // background for tab button and tab panel area:
            mBrushBack = t.GetBackBrush(panel.BackColor);
            penBorderColorLolight = ControlPaint.LightLight(panel.BackColor);
            penBorderColor = ControlPaint.Dark(panel.BackColor);

            // A TabAreaBackColor set on the panel wins; otherwise the strip color comes from the
            // virtual Color-returning GetTabCount, which subclasses can override.
            if (panel.ShouldSerializeTabAreaBackColor())
            {
                mBrushButtonPanel = t.GetBrush(panel.TabAreaBackColor);
            }
            else
            {
                // The explicit ITabLayoutPainter.GetTabCount can only be reached through the
                // interface, so this call binds to the protected method that returns a Color.
                mBrushButtonPanel = t.GetBrush(GetTabCount(panel));
            }

            // DarkDark of the back color is the default text color of unselected tabs and the fill
            // of scroll arrows that can scroll.
            mBrushButtonPanelDarkDark = t.GetBrush(ControlPaint.DarkDark(panel.BackColor));

            mBrushFore = t.GetBrush(panel.ForeColor);
            // The remaining brushes use fixed system colors: HotTrack for hot-tracked text,
            // ActiveCaption and its text color for caption bars, and a LightLight ActiveCaption
            // fill for pressed or hot caption buttons.
            mBrushButtonPanelHighText = t.GetBrush(SystemColors.HotTrack);

            mBrushButtonPanelActiveCap = t.GetBrush(SystemColors.ActiveCaption);
            mBrushButtonPanelActiveCapText = t.GetBrush(SystemColors.ActiveCaptionText);
            mBrushButtonPanelActiveCapLolight = t.GetBrush(ControlPaint.LightLight(SystemColors.ActiveCaption));

            // Pens are created last because they need both border colors computed above.
            mPenTabArea = t.GetPen(penBorderColor);
            mPenTabAreaLolight = t.GetPen(penBorderColorLolight);
        }

        /// <summary>
        /// Gets the color of the strip.
        /// </summary>
        /// <param name="panel">The tabbed panel.</param>
        /// <returns></returns>
        protected virtual Color GetTabCount(C1DockingTab panel)
        {
            // Default strip color is the theme's back color; UpdateBrushes uses it when the panel
            // has no TabAreaBackColor set.
            return GetTheme(panel).GetBackColor();
        }

        /// <summary>
        /// Paints one tab by delegating the shape to DrawTab for the selected index or
        /// PaintTabPageAt for the rest, then draws image, text and close box over it where their
        /// rectangles are set.
        /// </summary>
        public void DrawTabItem(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, int index, int lastTabIndex)
        {
            StringFormat sf = panel.GetStringFormatForTabText();

            // The width of the first character is the minimum text width: if the first character
            // measures 7 pixels and TxtRect is 5 wide, no text is drawn at all. Empty or null text
            // leaves the width at 0.
            Size tabWidth = new Size();
            if (!string.IsNullOrEmpty(tabPage.Text))
            {
                tabWidth = panel.MeasureText(tabPage.Text.Substring(0, 1), g, sf);
            }

            // The selected tab gets lastTab true only when it is also the last index, for example
            // index 4 with lastTabIndex 4.
            if (index == panel.SelectedIndex)  // draw selected
                DrawTab(panel, g, tabPage, (index == lastTabIndex));
            else // draw unselected
                PaintTabPageAt(panel, g, tabPage, index, lastTabIndex);

            if (!tabPage.ImgRect.IsEmpty)
            {
                DrawTabImage(panel, g, tabPage, tabPage.ImgRect, index, lastTabIndex);
            }
            // The null check on Text is needed because an empty TxtRect is not the only way to
            // have no text.
            if (!tabPage.TxtRect.IsEmpty && tabPage.Text != null)
            {
                if (tabPage.TxtRect.Width >= tabWidth.Width)
                    DrawTabText(panel, g, tabPage, tabPage.TxtRect, index, lastTabIndex);
            }

            /* Draw the close box */
            if (!tabPage.CloseRectTab.IsEmpty && tabPage.HasCloseBox)
                PaintTabStrip(panel, g, tabPage.CloseRectTab, tabPage.IsHotClose, tabPage.IsSelected);

        }

        /// <summary>
        /// Interface callers reach DrawTabItem through this member, which then runs the protected
        /// abstract PaintTabPageAt only for unselected tabs.
        /// </summary>
        void ITabLayoutPainter.PaintTabPageAt(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, int index, int lastTabIndex)
        {
            this.DrawTabItem(panel, g, tabPage, index, lastTabIndex);
        }

        /// <summary>
        /// Draws the page image into imgRect; GetImageAndAdjustRect receives the rectangle by ref
        /// and may change it or return null, and drawing is skipped in either of those cases.
        /// </summary>
        protected virtual void DrawTabImage(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, Rectangle imgRect, int index, int lastTabIndex)
        {
            Rectangle r = imgRect;
            // The ImageList transparent color applies only when the page takes its image by index
            // from a panel ImageList; otherwise Color.Empty is passed.
            var transparentColor = tabPage.ImageIndex >= 0 && panel.ImageList != null ? panel.ImageList.TransparentColor : Color.Empty;
            var image = GetImageAndAdjustRect(tabPage.Image, transparentColor, ref r);
            if (image != null && !r.IsEmpty)
            {
                g.DrawImage(image, r, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Draws text in textRect; for vertical formats it cuts overlong text itself and appends an
        /// ellipsis character. Trimming is set on the caller's StringFormat object, so the change
        /// stays on that object after the call.
        /// </summary>
        protected void DrawEllipsizedString(Graphics g, string text, Font font, Brush brush, Rectangle textRect, StringFormat sf)
        {
            // Horizontal formats go straight to DrawString and rely on the format's own trimming.
            if ((sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
            {
                // Character trimming lets MeasureString report how many characters fit in
                // textRect.
                sf.Trimming = StringTrimming.Character;
                int charactersFitted, linesFilled;
                g.MeasureString(text, font, textRect.Size, sf, out charactersFitted, out linesFilled);

                string sellipse = '…'.ToString();
                // Truncation happens only when more than 3 but fewer than all characters fit: with
                // "Properties" (10 chars) and 6 fitted, the text becomes the first 5 characters
                // plus an ellipsis. With 3 or fewer fitted the text is drawn uncut.
                if (charactersFitted < text.Length && charactersFitted > 3)
                {
                    text = text.Substring(0, charactersFitted - 1) + sellipse;
                    // Trimming is turned off so the hand-made ellipsis text is drawn without being
                    // trimmed a second time.
                    sf.Trimming = StringTrimming.None;
                }
            }
            g.DrawString(text, font, brush, textRect, sf);
        }

        /// <summary>
        /// Draws tab text with a font and brush picked from the selection state, hot tracking and
        /// per-page colors, rotating it 180 degrees for left-side vertical tabs. UpdateBrushes runs
        /// before the empty-rectangle check, so brushes are refreshed even when nothing is drawn.
        /// </summary>
        protected virtual void DrawTabText(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, Rectangle textRect, int index, int lastTabIndex)
        {
            var t = GetTheme(panel);
            // needed for style condition...
            UpdateBrushes(panel);

            if (textRect.IsEmpty)
                return;
            StringFormat sf = panel.GetStringFormatForTabText();
            Font font = panel.Font;
            // The fallback brush for unselected text is the DarkDark brush; hotkey markers are
            // stripped so only the last single '&' can be shown.
            Brush brush = mBrushButtonPanelDarkDark;
            string text = StripMnemonicMarkers(tabPage.Text, sf);

            // For the selected tab a page TabForeColorSelected wins over hot tracking; hot
            // tracking is used only when the selected tab is also at lastTabIndex.
            if (index == panel.SelectedIndex)
            {
                if (panel.SelectedTabBold)
                    font = panel.BoldFont;
                brush = mBrushFore;
                if (tabPage.ShouldSerializeTabForeColorSelected())
                    brush = t.GetBrush(tabPage.TabForeColorSelected);
                else if (index == lastTabIndex && panel.HotTrack)
                    brush = mBrushButtonPanelHighText;
            }
            else // unselected
            {
                // For unselected tabs the order is reversed: the HotTrack brush at lastTabIndex
                // wins over a page TabForeColor.
                if (index == lastTabIndex && panel.HotTrack)
                    brush = mBrushButtonPanelHighText;
                else
                    if (tabPage.ShouldSerializeTabForeColor())
                        brush = t.GetBrush(tabPage.TabForeColor);
            }

            // compensate text height by rotating the text when it should appear vertically:
            if (panel.TextDirection == TabTextDirectionEnum.VerticalLeft ||
                 (panel.TextDirection == TabTextDirectionEnum.Auto && panel.Alignment == TabAlignment.Left))
            {
                // add 180 degrees to rotation and reverse right/left:
                int cx = textRect.X + textRect.Width / 2;
                // Rotation is about the rectangle center: textRect (10,20,60,16) gives center
                // (40,28), and the text is drawn in (-30,-8,60,16) around the translated origin.
                int cy = textRect.Y + textRect.Height / 2;
                // The container keeps the translate and rotate local; EndContainer restores the
                // caller's transform for later drawing.
                System.Drawing.Drawing2D.GraphicsContainer containerState = g.BeginContainer();
                g.TranslateTransform(cx, cy);
                g.RotateTransform(180);
                // The local rectangle has the same size as textRect and is centered on the origin,
                // so after the 180-degree turn it covers the same pixels.
                Rectangle textR = new Rectangle(-textRect.Width / 2, -textRect.Height / 2, textRect.Width, textRect.Height);
                if (tabPage.Enabled)
                    g.DrawString(text, font, brush, textR, sf);
                else
                    ControlPaint.DrawStringDisabled(g, text, font, panel.BackColor, textR, sf);

                // A focus rectangle is drawn only on this rotated path, and only for the focused
                // selected page when the panel shows focus cues.
                if (index == panel.SelectedIndex && tabPage.Focused && panel.TabsShowFocusCues)
                {
                    ControlPaint.DrawFocusRectangle(g, textR);
                }

                g.EndContainer(containerState);
            }
            else
            {
                // Disabled pages draw with ControlPaint.DrawStringDisabled in the panel back color
                // and skip the vertical ellipsis handling.
                if (tabPage.Enabled)
                    DrawEllipsizedString(g, text, font, brush, textRect, sf);
                else
                    ControlPaint.DrawStringDisabled(g, text, font, panel.BackColor, textRect, sf);
            }
        }

        /// <summary>
        /// Draws only a dotted focus rectangle over rect and fills nothing.
        /// </summary>
        public void PaintBackground(Graphics g, Rectangle rect)
        {
            ControlPaint.DrawFocusRectangle(g, rect);
        }

        /// <summary>
        /// Draws the specified tab page.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="tabPage">The tab page.</param>
        /// <param name="index">The index.</param>
        /// <param name="lastTabIndex">Last index of the tab.</param>
        /// <param name="lastTab">if set to <c>true</c> [last tab].</param>
        public void PaintTabItem(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, int index, int lastTabIndex, bool lastTab)
        {
            // Hidden tabs draw nothing; otherwise background, image and label are drawn in that
            // order so each layer covers the one before.
            if (!tabPage.TabVisible)
                return;

            DrawTabBackground(panel, g, tabPage, index, lastTabIndex);

            if (!tabPage.ImgRect.IsEmpty)
            {
                // The same lastTab flag is passed to the bool DrawTabImage overload and as
                // DrawTabLabel's vertical argument, where it selects VerticalStringFormat.
                DrawTabImage(panel, g, tabPage, tabPage.ImgRect, index, lastTab);
            }

            if (!tabPage.TxtRect.IsEmpty)
            {
                DrawTabLabel(panel, g, tabPage, tabPage.TxtRect, index, lastTab);
            }
        }

        /// <summary>
        /// Draws the tab background.
        /// </summary>
        /// <param name="panel">The tabbed panel.</param>
        /// <param name="g">The graphics surface.</param>
        /// <param name="tabPage">The panel item.</param>
        /// <param name="index">The object index.</param>
        /// <param name="lastTabIndex">Index of the last object.</param>
        protected virtual void DrawTabBackground(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, int index, int lastTabIndex)
        {
            // Fills the tab with the page's own selected or unselected back color only when one is
            // set, so by default the strip background shows through, then outlines the tab with
            // the dark pen.
            var t = GetTheme(panel);

            // update the colors
            UpdateBrushes(panel);

            // Width and height are reduced by 1 because DrawRectangle strokes one pixel past Right
            // and Bottom; this keeps the outline inside TabRect.
            Rectangle r = new Rectangle(tabPage.TabRect.X, tabPage.TabRect.Y, tabPage.TabRect.Width - 1, tabPage.TabRect.Height - 1);

            // fill tab rect:
            Brush bg = null;
            // Selection is tested by comparing with panel.SelectedTab, not by index as in
            // DrawTabItem.
            if (tabPage == panel.SelectedTab)
            {
                if (tabPage.ShouldSerializeTabBackColorSelected())
                {
                    bg = t.GetBrush(tabPage.TabBackColorSelected);
                    g.FillRectangle(bg, r);
                }
            }
            else
            {
                if (tabPage.ShouldSerializeTabBackColor())
                {
                    bg = t.GetBrush(tabPage.TabBackColor);
                    g.FillRectangle(bg, r);
                }
            }

            // The outline is drawn after the fill so the fill does not hide it.
            g.DrawRectangle(mPenTabArea, r);

        }

        /// <summary>
        /// Draws the tab image.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="tabPage">The tab page.</param>
        /// <param name="imgRect">The img rect.</param>
        /// <param name="tabIndex">Index of the tab.</param>
        /// <param name="lastTab">if set to <c>true</c> [last tab].</param>
        protected virtual void DrawTabImage(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, Rectangle imgRect, int tabIndex, bool lastTab)
        {
            // Same drawing as the int overload; the bool parameters are not used in the body, so
            // both overloads draw the image identically.
            var r = imgRect;
            var transparentColor = tabPage.ImageIndex >= 0 && panel.ImageList != null ? panel.ImageList.TransparentColor : Color.Empty;
            var image = GetImageAndAdjustRect(tabPage.Image, transparentColor, ref r);
            if (image != null && !r.IsEmpty)
            {
                g.DrawImage(image, r, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Chooses the text brush for a tab. A selected tab uses TabForeColorSelected, else
        /// TabForeColor, else the panel fore brush; an unselected tab uses TabForeColor, else the
        /// DarkDark brush.
        /// </summary>
        protected Brush GetTabTextBrush(C1DockingTab panel, C1DockingTabPage tabPage, bool selected)
        {
            var t = GetTheme(panel);
            var shouldSerializeTabForeColor = tabPage.ShouldSerializeTabForeColor();
            var shouldSerializeTabForeColorSelected = tabPage.ShouldSerializeTabForeColorSelected();

            Brush brush;
            Color col = System.Drawing.Color.Empty;
            // An unselected tab never uses TabForeColorSelected, even when it is set.
            if (selected)
            {
                if (shouldSerializeTabForeColorSelected)
                {
                    col = tabPage.TabForeColorSelected;
                }
                else if (shouldSerializeTabForeColor)
                {
                    col = tabPage.TabForeColor;
                }
            }
            else
            {
                if (shouldSerializeTabForeColor)
                {
                    col = tabPage.TabForeColor;
                }
            }

            // Color.Empty marks that no page color was set, so the brushes from UpdateBrushes are
            // used.
            if (col != System.Drawing.Color.Empty)
            {
                brush = t.GetBrush(col);
            }
            else
            {
                brush = selected ? mBrushFore : mBrushButtonPanelDarkDark;
            }
            return brush;
        }

        /// <summary>
        /// Draws the tab text.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="tabPage">The tab page.</param>
        /// <param name="textRect">The text rect.</param>
        /// <param name="tabIndex">Index of the tab.</param>
        /// <param name="vertical">if set to <c>true</c>, the text is drawn vertically.</param>
        protected virtual void DrawTabLabel(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, Rectangle textRect, int tabIndex, bool vertical)
        {
            // update the colors
            UpdateBrushes(panel);

            // Labels always use the panel font and are never bolded here, and Text goes to
            // DrawEllipsizedString without mnemonic stripping.
            if (!textRect.IsEmpty)
            {
                // The vertical format passed in has DirectionVertical set, which turns on the
                // hand-made ellipsis in DrawEllipsizedString.
                StringFormat sf = (vertical ? VerticalStringFormat : NoWrapStringFormat);
                string text = tabPage.Text;

                Font font = panel.Font;

                /* for style condition... */
                bool selected = tabIndex == panel.SelectedIndex;
                Brush brush = GetTabTextBrush(panel, tabPage, selected);

                DrawEllipsizedString(g, text, font, brush, textRect, sf);
            }
        }
        #endregion

        #region public => tab area methods

        /// <summary>
        /// Draws the tab area border.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="panelRect">The panel rect.</param>
        public virtual void PaintTabArea(C1DockingTab panel, Graphics g, Rectangle panelRect)
        {
            // update the colors
            UpdateBrushes(panel);

            // Draws a one-pixel border around the whole panel; BorderStyle.None and any other
            // value draw nothing.
            switch (panel.BorderStyle)
            {
                // Fixed3D uses the light color on left and top and black on right and bottom,
                // giving a raised edge.
                case BorderStyle.Fixed3D:
                    ControlPaint.DrawBorder(
                        g, panelRect,
                        penBorderColorLolight, 1, ButtonBorderStyle.Solid, //left  
                        penBorderColorLolight, 1, ButtonBorderStyle.Solid, //top  
                        Color.Black, 1, ButtonBorderStyle.Solid,//right   
                        Color.Black, 1, ButtonBorderStyle.Solid);//bottom
                    break;
                case BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder(
                        g, panelRect,
                        Color.Black, 1, ButtonBorderStyle.Solid, //left 
                        Color.Black, 1, ButtonBorderStyle.Solid, //top 
                        Color.Black, 1, ButtonBorderStyle.Solid, //right
                        Color.Black, 1, ButtonBorderStyle.Solid);//bottom
                    break;
            }
        }

        /// <summary>
        /// Draws the background of the tab area.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="containerRect">The container rect.</param>
        /// <param name="contentRect">Content rect.</param>
        public virtual void PaintTabBorders(C1DockingTab panel, Graphics g, Rectangle containerRect, Rectangle contentRect)
        {
            // update the colors
            UpdateBrushes(panel);

            /* Fill in the back of the tabbedPanel */
            if (panel.BackgroundImage == null)
                g.FillRectangle(TabAreaBrush, contentRect);

            /* Draw container rectangle */
            if (panel.TabAreaBorder)
                DrawTabAreaBorder(panel, g, contentRect);

            /* Everything else */
            PaintTabCaption(panel, g, contentRect, containerRect);
        }

        /// <summary>
        /// Draws the content area border.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="panelRect">The panel rect.</param>
        /// <param name="contentRect">Content rect.</param>
        public virtual void PaintTabCaption(C1DockingTab panel, Graphics g, Rectangle panelRect, Rectangle contentRect)
        {
            // update the colors
            UpdateBrushes(panel);

            // Draws one edge line along the side that faces the tabs, and only when the panel has
            // no border. PaintTabBorders passes its contentRect here as panelRect, so the line
            // follows the content rectangle.
            if (panel.BorderStyle != BorderStyle.None)
                return;
            // Left and Top use the light pen; Right and Bottom use the dark pen.
            switch (panel.Alignment)
            {
                case TabAlignment.Left:
                    g.DrawLine(mPenTabAreaLolight, panelRect.Left, panelRect.Top, panelRect.Left, panelRect.Bottom);
                    break;
                case TabAlignment.Right:
                    // Right and Bottom are exclusive in Rectangle, so the line is drawn at Right -
                    // 1 or Bottom - 1 to stay inside.
                    g.DrawLine(mPenTabArea, panelRect.Right - 1, panelRect.Top, panelRect.Right - 1, panelRect.Bottom);
                    break;
                case TabAlignment.Top:
                    g.DrawLine(mPenTabAreaLolight, panelRect.Left, panelRect.Top, panelRect.Right, panelRect.Top);
                    break;
                case TabAlignment.Bottom:
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Bottom - 1, panelRect.Right, panelRect.Bottom - 1);
                    break;
            }
            return;

        }

        /// <summary>
        /// Draws the scroll buttons.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="up">Up.</param>
        /// <param name="down">Down.</param>
        /// <param name="canScrollUp">if set to <c>true</c> [can scroll up].</param>
        /// <param name="canScrollDown">if set to <c>true</c> [can scroll down].</param>
        public virtual void PaintTabContent(C1DockingTab panel, Graphics g,
            Rectangle up, Rectangle down, bool canScrollUp, bool canScrollDown)
        {
            // needed for style condition...
            UpdateBrushes(panel);

            // A scroll button gets a caption-colored fill and border only when that direction is
            // enabled; the arrows are drawn in every case.
            if (canScrollUp)
            {
                g.FillRectangle(mBrushButtonPanelActiveCapLolight, up);
                ControlPaint.DrawBorder(g, up, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            if (canScrollDown)
            {
                g.FillRectangle(mBrushButtonPanelActiveCapLolight, down);
                ControlPaint.DrawBorder(g, down, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }

            // pts1 and pts2 hold the arrow shapes for the stroke and fill passes after the
            // if/else; the polygons drawn inside each branch are built again from the same
            // rectangles.
            Rectangle r1, r2;
            Point[] pts1;
            Point[] pts2;
            // Non-horizontal panels use a 9x5 arrow box centered in each button: up (0,0,15,15)
            // gives r1 (3,5,9,5), and GetDownTriangle(r1) returns (7,5), (3,9), (11,9).
            if (!panel.Horizontal)
            {
                r1 = new Rectangle(up.Left + (up.Width - 9) / 2, up.Top + (up.Height - 5) / 2, 9, 5);
                r2 = new Rectangle(down.Left + (down.Width - 9) / 2, down.Top + (down.Height - 5) / 2, 9, 5);
                pts1 = GetDownTriangle((r1));
                pts2 = GetUpTriangle((r2));
                // An arrow is filled when the panel can scroll that way and only outlined
                // otherwise, which is how a disabled direction shows.
                if (panel.CanScrollBackward())
                    g.FillPolygon(mBrushButtonPanelDarkDark, GetDownTriangle((r1)));
                else
                    g.DrawPolygon(mPenTabArea, GetDownTriangle((r1)));
                if (panel.CanScrollForward())
                    g.FillPolygon(mBrushButtonPanelDarkDark, GetUpTriangle((r2)));
                else
                    g.DrawPolygon(mPenTabArea, GetUpTriangle((r2)));
            }
            else
            {
                // Horizontal panels turn the box to 5x9 and use the left and right triangle shapes
                // instead.
                r1 = new Rectangle(up.Left + (up.Width - 5) / 2, up.Top + (up.Height - 9) / 2, 5, 9);
                r2 = new Rectangle(down.Left + (down.Width - 5) / 2, down.Top + (down.Height - 9) / 2, 5, 9);
                pts1 = GetRightTriangle((r1));
                pts2 = GetLeftTriangle((r2));
                if (panel.CanScrollBackward())
                    g.FillPolygon(mBrushButtonPanelDarkDark, GetRightTriangle((r1)));
                else
                    g.DrawPolygon(mPenTabArea, GetRightTriangle((r1)));
                if (panel.CanScrollForward())
                    g.FillPolygon(mBrushButtonPanelDarkDark, GetLeftTriangle((r2)));
                else
                    g.DrawPolygon(mPenTabArea, GetLeftTriangle((r2)));
            }

            // Every arrow gets an outline, and a fill on top when its direction can scroll.
            g.DrawPolygon(mPenTabArea, pts1);
            if (panel.CanScrollBackward())
                g.FillPolygon(mBrushButtonPanelDarkDark, pts1);

            g.DrawPolygon(mPenTabArea, pts2);
            if (panel.CanScrollForward())
                g.FillPolygon(mBrushButtonPanelDarkDark, pts2);
        }

        /// <summary>
        /// Draws the close button.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="hotComboButtonRect">The button rect.</param>
        /// <param name="drawIconsHorizontalDown">if set to <c>true</c> [draw icons horizontal down].</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public virtual void DrawCloseButton(C1DockingTab panel, Graphics g, Rectangle hotComboButtonRect, bool drawIconsHorizontalDown, bool enabled = true)
        {
            // Forwards to PaintTabStrip with the same arguments.
            this.PaintTabStrip(panel, g, hotComboButtonRect, drawIconsHorizontalDown, enabled);
        }

        /// <summary>
        /// Draws the close button, highlighted when hot.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="hotComboButtonRect">The button rect.</param>
        /// <param name="drawIconsHorizontalDown">if set to <c>true</c> [draw icons horizontal down].</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public virtual void PaintTabStrip(C1DockingTab panel, Graphics g, Rectangle hotComboButtonRect, bool drawIconsHorizontalDown, bool enabled = true)
        {
            // needed for style condition...
            UpdateBrushes(panel);

            // Non-short-circuit &: the highlight is drawn only when both flags are true.
            if (drawIconsHorizontalDown & enabled)
            {
                g.FillRectangle(mBrushButtonPanelActiveCapLolight, hotComboButtonRect);
                ControlPaint.DrawBorder(g, hotComboButtonRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }

            // Centers CloseImage in the rectangle, clamped to its top-left: for rect X 10, width
            // 16 and an image 20 wide, 10 + (16 - 20) / 2 = 8, raised to 10.
            int left = Math.Max(hotComboButtonRect.X + (hotComboButtonRect.Width - CloseImage.Width) / 2, hotComboButtonRect.X);
            int top = Math.Max(hotComboButtonRect.Y + (hotComboButtonRect.Height - CloseImage.Height) / 2, hotComboButtonRect.Y);
            g.DrawImage(CloseImage, left, top);
        }


        /// <summary>
        /// Draws the caption close button into the page's CloseRectCaption. UpdateBrushes is not
        /// called, so the highlight brush must already be set by an earlier call.
        /// </summary>
        public virtual void DrawTabWithFocus(C1DockingTab panel, Graphics g, C1DockingTabPage pageInfo, bool hasClose, bool mouseIn, bool foreground)
        {
            // Either flag turns on the highlight box.
            if (hasClose | mouseIn)
            {
                g.FillRectangle(mBrushButtonPanelActiveCapLolight, pageInfo.CloseRectCaption);
                ControlPaint.DrawBorder(g, pageInfo.CloseRectCaption, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            // With foreground true, black pixels of CloseImage are drawn in the active caption
            // text color.
            DrawImageWithHighlight(g, CloseImage, pageInfo.CloseRectCaption, foreground);
        }


        /// <summary>
        /// Draws the hot list button.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="hideRect">The button rect.</param>
        /// <param name="drawIconsVerticalDown">if set to <c>true</c> [draw icons vertical down].</param>
        public virtual void PaintTabFrame(C1DockingTab panel, Graphics g, Rectangle hideRect, bool drawIconsVerticalDown)
        {
            // needed for style condition...
            UpdateBrushes(panel);

            // Draws ListImage centered and clamped in hideRect, on a caption-colored highlight
            // when the flag is set.
            if (drawIconsVerticalDown)
            {
                g.FillRectangle(mBrushButtonPanelActiveCapLolight, hideRect);
                ControlPaint.DrawBorder(g, hideRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }

            // Uses ListImage directly, which is null if the system bitmap could not be loaded.
            int left = Math.Max(hideRect.X + (hideRect.Width - ListImage.Width) / 2, hideRect.X);
            int top = Math.Max(hideRect.Y + (hideRect.Height - ListImage.Height) / 2, hideRect.Y);
            g.DrawImage(ListImage, left, top);
        }

        /// <summary>
        /// Draws the caption list button.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="tabPage">The tab page.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="mouseInList">if set to <c>true</c> [mouse in list].</param>
        /// <param name="foregroundValues">if set to <c>true</c> [foreground values].</param>
        public virtual void DrawTabBackground(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, bool enabled, bool mouseInList, bool foregroundValues)
        {
            // needed for style condition...
            UpdateBrushes(panel);

            // Highlights the page's list button when enabled or when the mouse is over it, then
            // draws ListImage, recolored when foregroundValues is true.
            if (enabled | mouseInList)
            {
                g.FillRectangle(mBrushButtonPanelActiveCapLolight, tabPage.ListRect);
                ControlPaint.DrawBorder(g, tabPage.ListRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            DrawImageWithHighlight(g, ListImage, tabPage.ListRect, foregroundValues);
        }

        /// <summary>
        /// Draws the pin button.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="tabPage">The tab page.</param>
        /// <param name="pinDown">if set to <c>true</c> [pin down].</param>
        /// <param name="hotPinDown">if set to <c>true</c> [hot pin down].</param>
        /// <param name="pinned">if set to <c>true</c> [pinned].</param>
        /// <param name="foregroundValues">if set to <c>true</c> [foreground values].</param>
        public virtual void DrawTabWithState(
            C1DockingTab panel, Graphics g, C1DockingTabPage tabPage,
            bool pinDown, bool hotPinDown, bool pinned, bool foregroundValues)
        {
            // needed for style condition...
            UpdateBrushes(panel);

            /* Draw the focus rect around the image */
            if (pinDown | hotPinDown)
            {
                // The pin button is highlighted when it is pressed or hot, in the same style as
                // the close and list buttons.
                g.FillRectangle(mBrushButtonPanelActiveCapLolight, tabPage.PinRect);
                ControlPaint.DrawBorder(g, tabPage.PinRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            // The pin image follows the pinned state; both versions are recolored copies cached on
            // this painter.
            if (pinned)
            {
                DrawImageWithHighlight(g, PinOnRedImage, tabPage.PinRect, foregroundValues);
            }
            else
            {
                DrawImageWithHighlight(g, PinOffRedImage, tabPage.PinRect, foregroundValues);
            }
        }

        /// <summary>
        /// Draws the caption.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="tabPage">The tab page.</param>
        /// <param name="vertical">if set to <c>true</c> [vertical].</param>
        public void DrawTabCaption(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, bool vertical)
        {
            // Background goes first so the caption text is drawn on top of it.
            this.DrawCaptionBackground(panel, g, tabPage, vertical);
            this.DrawCaptionText(panel, g, tabPage, vertical);
        }

        /// <summary>
        /// The interface's DrawTab draws a caption bar, not a tab shape; the protected abstract
        /// DrawTab is a separate member.
        /// </summary>
        void ITabPainter.DrawTab(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, bool vertical)
        {
            this.DrawTabCaption(panel, g, tabPage, vertical);
        }

        /// <summary>
        /// Draws the caption background.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="tabPage">The tab page.</param>
        /// <param name="vertical">if set to <c>true</c> [vertical].</param>
        protected virtual void DrawCaptionBackground(
            C1DockingTab panel, Graphics g, C1DockingTabPage tabPage,
            bool vertical)
        {
            // needed for style condition...
            UpdateBrushes(panel);

            // The vertical caption is filled solid with the active caption color and gets no
            // border.
            if (vertical)
            {
                // solid
                g.FillRectangle(mBrushButtonPanelActiveCap, tabPage.CaptionRect);
                return;
            }

            // Other captions get only a border in a darkened page back color and no fill.
            ControlPaint.DrawBorder(g, tabPage.CaptionRect, ControlPaint.Dark(tabPage.BackColor), ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Draws the text in a caption.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="tabPage">The tab page.</param>
        /// <param name="vertical">if set to <c>true</c> [vertical].</param>
        protected virtual void DrawCaptionText(C1DockingTab panel, Graphics g, C1DockingTabPage tabPage, bool vertical)
        {
            // needed for style condition...
            UpdateBrushes(panel);

            /* Draw the caption text */
            Rectangle r = tabPage.CaptionTextRect;
            // Right-to-left panels use the Far-aligned twin, so trimmed text keeps its start at
            // the right edge.
            StringFormat sf = panel.UseRightToLeft ? EllipsisFarStringFormat : EllipsisStringFormat;

            // Vertical captions use the caption text color to contrast with the ActiveCaption fill
            // from DrawCaptionBackground; other captions use the panel fore color.
            if (vertical)
            {
                g.DrawString(tabPage.CaptionText, tabPage.Font,
                    mBrushButtonPanelActiveCapText, r, sf);
            }
            else
            {
                g.DrawString(tabPage.CaptionText, tabPage.Font,
                   mBrushFore, r, sf);
            }
        }

        #endregion

        #region internal || protected

        /// <summary>
        /// Draws an image centered and clamped inside r at its natural size, never scaled.
        /// </summary>
        internal static void DrawImageWithHighlight(Graphics g, Image image, Rectangle r, bool foreground)
        {
            // Clamping stops images larger than r from starting left of or above r.
            int left = Math.Max(r.X + (r.Width - image.Width) / 2, r.X);
            int top = Math.Max(r.Y + (r.Height - image.Height) / 2, r.Y);
            // In foreground mode a color remap table swaps exact black pixels for the active
            // caption text color during the draw, without changing the image.
            if (foreground)
            {
                using (ImageAttributes imageAttr = new ImageAttributes())
                {
                    // One ColorMap entry is enough because only black is remapped.
                    ColorMap[] remapTable = new ColorMap[] { new ColorMap() };
                    remapTable[0].OldColor = Color.Black;
                    remapTable[0].NewColor = SystemColors.ActiveCaptionText;
                    imageAttr.SetRemapTable(remapTable);
                    g.DrawImage(image,
                        new Rectangle(left, top, image.Width, image.Height),
                        0, 0, image.Width, image.Height,
                        GraphicsUnit.Pixel, imageAttr);
                }
            }
            else
            {                
                // Without foreground the image is drawn as stored.
                g.DrawImage(image, left , top);
            }            
        }

        /// <summary>
        /// Draws three sides of the tab area rectangle with the dark pen and leaves open the side
        /// facing the page content.
        /// </summary>
        protected virtual void DrawTabAreaBorder(C1DockingTab panel, Graphics g, Rectangle panelRect)
        {
            // needed for style condition...
            UpdateBrushes(panel);

            // Right - 1 and Bottom - 1 keep the lines inside the exclusive edges of panelRect.
            switch (panel.Alignment)
            {
                // Left alignment draws top, left and bottom, leaving the right side open.
                case TabAlignment.Left:
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Top, panelRect.Right - 1, panelRect.Top);
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Top, panelRect.Left, panelRect.Bottom - 1);
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Bottom - 1, panelRect.Right - 1, panelRect.Bottom - 1);
                    break;
                case TabAlignment.Right:
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Top, panelRect.Right - 1, panelRect.Top);
                    g.DrawLine(mPenTabArea, panelRect.Right - 1, panelRect.Top, panelRect.Right - 1, panelRect.Bottom - 1);
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Bottom - 1, panelRect.Right - 1, panelRect.Bottom - 1);
                    break;
                // Top alignment draws left, top and right, leaving the bottom open; Bottom
                // alignment leaves the top open.
                case TabAlignment.Top:
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Top, panelRect.Left, panelRect.Bottom -1);
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Top, panelRect.Right - 1, panelRect.Top);
                    g.DrawLine(mPenTabArea, panelRect.Right - 1, panelRect.Top, panelRect.Right - 1, panelRect.Bottom - 1);
                    break;
                case TabAlignment.Bottom:
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Top, panelRect.Left, panelRect.Bottom - 1);
                    g.DrawLine(mPenTabArea, panelRect.Left, panelRect.Bottom - 1, panelRect.Right - 1, panelRect.Bottom - 1);
                    g.DrawLine(mPenTabArea, panelRect.Right - 1, panelRect.Top, panelRect.Right - 1, panelRect.Bottom - 1);
                    break;
            }
        }

        #endregion

        #region internal => points

        /// <summary>
        /// Triangle with its apex at the middle of the left edge and its base along the right edge;
        /// the fixed +4 is the middle only for a 9-pixel-high box: (0,0,5,9) gives (0,4), (4,0),
        /// (4,8).
        /// </summary>
        internal static Point[] GetRightTriangle(Rectangle rect)
        {
            Point[] p = new Point[3];
            p[0].X = rect.Left;
            p[0].Y = rect.Top + 4;
            p[1].X = rect.Right - 1;
            p[1].Y = rect.Top;
            p[2].X = rect.Right - 1;
            p[2].Y = rect.Bottom - 1;
            return p;
        }

        /// <summary>
        /// Mirror of GetRightTriangle: apex at the middle of the right edge, base along the left
        /// edge.
        /// </summary>
        internal static Point[] GetLeftTriangle(Rectangle rect)
        {
            Point[] p = new Point[3];
            p[0].X = rect.Right - 1;
            p[0].Y = rect.Top + 4;
            p[1].X = rect.Left;
            p[1].Y = rect.Top;
            p[2].X = rect.Left;
            p[2].Y = rect.Bottom - 1;
            return p;
        }

        /// <summary>
        /// Apex at the top, four pixels in from Left, with the base along the bottom edge; the +4
        /// centers the apex in a 9-pixel-wide box.
        /// </summary>
        internal static Point[] GetDownTriangle(Rectangle rect)
        {
            Point[] p = new Point[3];
            p[0].X = rect.Left + 4;
            p[0].Y = rect.Top;
            p[1].X = rect.Left;
            p[1].Y = rect.Bottom - 1;
            p[2].X = rect.Right - 1;
            p[2].Y = rect.Bottom - 1;
            return p;
        }

        /// <summary>
        /// Mirror of GetDownTriangle: apex at the bottom, base along the top edge.
        /// </summary>
        internal static Point[] GetUpTriangle(Rectangle rect)
        {
            Point[] p = new Point[3];
            p[0].X = rect.Left + 4;
            p[0].Y = rect.Bottom - 1;
            p[1].X = rect.Left;
            p[1].Y = rect.Top;
            p[2].X = rect.Right - 1;
            p[2].Y = rect.Top;
            return p;
        }

        #endregion

        #region public => othermethods

        /// <summary>
        /// Fills the page rectangle with its background and returns true, or returns false without
        /// drawing when the page or its owner has a background image.
        /// </summary>
        public virtual bool HitTestTab(C1DockingTabPage tabPage, Graphics g, Rectangle tabPageRect)
        {
            // Returning false here leaves the background image painting to the caller.
            if (tabPage.BackgroundImage != null || tabPage.Owner.BackgroundImage != null)
            {
                return false;
            }
            var t = GetTheme(tabPage.Owner);

            Brush backgroundBrush;
            // The page's own back color is used only when it differs from the theme's back color
            // and the theme is not a ThemeBrushFactory; otherwise the theme back color is used.
            if (!tabPage.BackColor.Equals(t.GetBackColor()) && !(t is ThemeBrushFactory))
            {
                backgroundBrush = t.GetBackBrush(tabPage.BackColor);
            }
            else
            {
                backgroundBrush = t.GetBackBrush(t.GetBackColor());
            }

            // The whole page rectangle is filled, so anything already drawn there is covered.
            g.FillRectangle(backgroundBrush, tabPageRect);
            return true;
        }

        /// <summary>
        /// Refreshes the brushes first so DarkPen reflects the panel's current back color.
        /// </summary>
        public void PaintDockFrame(C1DockingTab panel, Graphics g, Rectangle rect, DockStyle dock)
        {
            UpdateBrushes(panel);
            // The dark pen draws the inner line; DrawDockEdge adds its own fixed black and white
            // pens.
            DrawDockEdge(panel, g, rect, dock, DarkPen);
        }

        /// <summary>
        /// Draws the dock rect.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="g">The g.</param>
        /// <param name="rect">The rect.</param>
        /// <param name="dock">The dock.</param>
        /// <param name="pen"></param>
        public static void DrawDockEdge(C1DockingTab panel, Graphics g, Rectangle rect, DockStyle dock, Pen pen)
        {
            // lolight is black and dark is white.
            Pen lolight = Pens.Black;
            Pen dark = Pens.White;

            // Far edges are taken from rect.Width and rect.Height rather than Right and Bottom, so
            // the lines meet the rectangle's edges when it starts at the origin.
            switch (dock)
            {
                case DockStyle.Left:
                    // Left docking draws two lines on the right edge: the given pen one pixel in,
                    // then black on the last column.
                    g.DrawLine(pen, rect.Width - 2, rect.Top, rect.Width - 2, rect.Height);
                    g.DrawLine(lolight, rect.Width - 1, rect.Top, rect.Width - 1, rect.Height);
                    break;
                case DockStyle.Right:
                    g.DrawLine(dark, rect.Left + 1, rect.Top, rect.Left + 1, rect.Height);
                    break;
                case DockStyle.Top:
                // Fill is drawn like Top, with two lines along the bottom edge; Right and Bottom
                // draw one white line just inside the left or top edge.
                case DockStyle.Fill:
                    g.DrawLine(pen, rect.Left, rect.Height - 2, rect.Width, rect.Height - 2);
                    g.DrawLine(lolight, rect.Left, rect.Height - 1, rect.Width, rect.Height - 1);
                    break;
                case DockStyle.Bottom:
                    g.DrawLine(dark, rect.Left, rect.Top + 1, rect.Width, rect.Top + 1);
                    break;
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Lazily builds and caches, per painter instance, a copy of PinOnImage in which pixels
        /// that Color.Equals reports as Color.Black are set to red.
        /// </summary>
        internal Image PinOnRedImage
        {
            get
            {
                // The first read does the per-pixel pass; later reads return the cached bitmap.
                if (imageClose16 == null)
                {
                    Color blackColor = Color.Black;
                    Color redColor = Color.Red;
                    // new Bitmap(Image) makes a separate bitmap, so SetPixel does not touch the
                    // shared PinOnImage.
                    Bitmap bmp = new Bitmap(PinOnImage);
                    for (int i = 0; i < bmp.Width; i++)
                    {
                        for (int j = 0; j < bmp.Height; j++)
                        {
                            Color pixel = bmp.GetPixel(i, j);
                            // Color.Equals is used for the match, so a pixel is recolored only
                            // when it compares equal to Color.Black.
                            if (blackColor.Equals(pixel))
                            {
                                bmp.SetPixel(i, j, redColor);
                            }
                        }
                    }
                    // Stored in imageClose16, which serves as the cache for this property.
                    imageClose16 = bmp;
                }
                return imageClose16;
            }
        }

        /// <summary>
        /// Same lazy per-instance recolor as PinOnRedImage, built from PinOffImage and cached in
        /// imagePin16.
        /// </summary>
        internal Image PinOffRedImage
        {
            get
            {
                if (imagePin16 == null)
                {
                    Color blackColor = Color.Black;
                    Color redColor = Color.Red;
                    Bitmap bmp = new Bitmap(PinOffImage);
                    for (int i = 0; i < bmp.Width; i++)
                    {
                        for (int j = 0; j < bmp.Height; j++)
                        {
                            Color pixel = bmp.GetPixel(i, j);
                            if (blackColor.Equals(pixel))
                            {
                                bmp.SetPixel(i, j, redColor);
                            }
                        }
                    }
                    imagePin16 = bmp;
                }
                return imagePin16;
            }
        }

        #endregion
    }
}
