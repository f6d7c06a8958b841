/*
 * Paints every part of a docking tab control with GDI+. This covers the tab strip background and
 * borders, each tab's shape, image, text and close box, the page buttons drawn by
 * DrawUnpinnedPage, page captions with their close, list and pin buttons, the scroll arrows and
 * page backgrounds. A static constructor loads the shared button images and text formats once for
 * all renderers. Most instance drawing methods first call CreateBrushesAndPens, which rebuilds the
 * brushes and pens from the owner's current colors, so color changes show on the next paint.
 * DrawTabPage is the per-tab entry point: it lets a subclass draw the tab shape, then draws the
 * image, text and close button inside rectangles already stored on the page. Static helpers center
 * images and compute arrow triangles for the caption and scroll buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.CalviNix;
using C1.Util.Win;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
namespace C1.Win.CalviNix.Docking.Drawing
{
    /// <summary>
    /// Base class for all tab renderers in Docking Tab.
    /// Docking Tab uses two renderers (<see cref="IDockingTabRenderer"/> and
    /// <see cref="IDockingTabPageRenderer"/> objects) to draw itself. 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DockingTabRenderer : VisualStyleRenderer, 
        IDockingTabRenderer, IDockingTabPageRenderer
    {
        #region Static members

        /// <summary>
        /// 6x6 checkerboard of black pixels over PatternBackColor, built once in the static
        /// constructor; stays null if that constructor fails before reaching it.
        /// </summary>
        internal static Bitmap DitherBitmap;
        // Back color for back bitmap used to draw tab area background image.
        internal static Color PatternBackColor = Color.White;
        /// <summary>
        /// Same checkerboard as DitherBitmap but laid over fully transparent pixels, so only the
        /// black dots cover what is drawn underneath.
        /// </summary>
        internal static Bitmap TransparentPatternBitmap;
        /// <summary>
        /// Zero offset returned by the base GetTabMargin for every tab height.
        /// </summary>
        private static readonly Point DockingCaptionOffset = new Point(0, 0);
        /// <summary>
        /// Side length in pixels of both pattern bitmaps; because the checkerboard alternates every
        /// pixel, an even size lets the tile repeat without a visible seam.
        /// </summary>
        private static readonly int BackBitmapSize = 6;

        /// <summary>
        /// Button glyphs shared by every renderer instance; the three resource bitmaps have their
        /// magenta pixels made transparent when loaded.
        /// </summary>
        internal static Image CloseImage;
        internal static Image ListImage;
        internal static Image PinOnImage;
        internal static Image PinOffImage;
        /// <summary>
        /// HorizontalTextFormat and RightAlignedTextFormat serve caption text (chosen by
        /// right-to-left layout); ButtonTextFormat and VerticalTextFormat serve the
        /// DrawUnpinnedPage buttons, chosen by the vert flag.
        /// </summary>
        internal static StringFormat HorizontalTextFormat, RightAlignedTextFormat,
            VerticalTextFormat, ButtonTextFormat;

        /// <summary>
        /// Runs once before the type is first used. Every step sits in one try with an empty catch,
        /// so an exception at any step leaves that field and all fields set after it null,
        /// including the text formats.
        /// </summary>
        static DockingTabRenderer()
        {
            try
            {
                // The three button bitmaps are embedded resources of the assembly that defines the
                // CalviNix type.
                System.Reflection.Assembly _a = typeof(CalviNix).Assembly;
                CloseImage = new Bitmap(_a.GetManifestResourceStream(
                    "C1.Win.CalviNix.Resources.Close.bmp"));
                ((Bitmap)CloseImage).MakeTransparent(Color.Magenta);
                PinOnImage = new Bitmap(_a.GetManifestResourceStream(
                    "C1.Win.CalviNix.Resources.PinOn.bmp"));
                ((Bitmap)PinOnImage).MakeTransparent(Color.Magenta);
                PinOffImage = new Bitmap(_a.GetManifestResourceStream(
                    "C1.Win.CalviNix.Resources.PinOff.bmp"));
                ((Bitmap)PinOffImage).MakeTransparent(Color.Magenta);

                // With a zero module handle, Win32 LoadBitmap treats the number as the id of a
                // predefined system bitmap rather than an application resource.
                IntPtr h = Win32.LoadBitmap(IntPtr.Zero, new IntPtr(32738));
                if (h != IntPtr.Zero)
                {
                    // Image.FromHbitmap copies the GDI bitmap into a GDI+ Bitmap, so the GDI
                    // handle can be released right afterwards.
                    ListImage = Image.FromHbitmap(h);
                }
                Win32.DeleteObject(h);

                // The bottom-left pixel is taken as the list glyph's background color and made
                // transparent.
                Color mp = ((Bitmap)ListImage).GetPixel(0, ListImage.Height - 1);
                ((Bitmap)ListImage).MakeTransparent(mp);

                // Cloned so the changes below do not alter the shared GenericDefault instance.
                // Long captions end in an ellipsis, a single '&' underlines the next character,
                // text stays on one line, and it is left-aligned and vertically centered.
                HorizontalTextFormat = StringFormat.GenericDefault.Clone() as StringFormat;
                HorizontalTextFormat.Trimming = StringTrimming.EllipsisCharacter;
                HorizontalTextFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                HorizontalTextFormat.FormatFlags = StringFormatFlags.NoWrap;
                HorizontalTextFormat.Alignment = StringAlignment.Near;
                HorizontalTextFormat.LineAlignment = StringAlignment.Center;

                // Same settings as the horizontal format but aligned to the far side, for
                // right-to-left captions.
                RightAlignedTextFormat = HorizontalTextFormat.Clone() as StringFormat;
                RightAlignedTextFormat.Alignment = StringAlignment.Far;

                // NoClip lets glyphs spill past the layout rectangle instead of being cut off at
                // its edge.
                ButtonTextFormat = StringFormat.GenericDefault.Clone() as StringFormat;
                ButtonTextFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                ButtonTextFormat.Trimming = StringTrimming.EllipsisCharacter;
                ButtonTextFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
                ButtonTextFormat.Alignment = StringAlignment.Near;
                ButtonTextFormat.LineAlignment = StringAlignment.Center;

                // DirectionVertical makes the text run top to bottom; DrawText replaces GDI+
                // trimming for formats with this flag.
                VerticalTextFormat = ButtonTextFormat.Clone() as StringFormat;
                VerticalTextFormat.FormatFlags |= StringFormatFlags.DirectionVertical;

                // Background brushes.
                DitherBitmap = new Bitmap(BackBitmapSize, BackBitmapSize);
                for (int i = 0; i < BackBitmapSize; i++)
                {
                    for (int j = 0; j < BackBitmapSize; j++)
                    {
                        DitherBitmap.SetPixel(i, j, PatternBackColor);
                    }
                }
                for (int i = 0; i < BackBitmapSize; i++)
                {
                    for (int j = (i % 2 != 0 ? 1 : 0); j < BackBitmapSize; j += 2)
                    {
                        DitherBitmap.SetPixel(i, j, Color.Black);
                    }
                }
                // Builds the same even-sum black pattern, but over transparent pixels.
                TransparentPatternBitmap = new Bitmap(BackBitmapSize, BackBitmapSize);
                for (int i = 0; i < BackBitmapSize; i++)
                {
                    for (int j = 0; j < BackBitmapSize; j++)
                    {
                        TransparentPatternBitmap.SetPixel(i, j, Color.Transparent);
                    }
                }
                for (int i = 0; i < BackBitmapSize; i++)
                {
                    for (int j = (i % 2 != 0 ? 1 : 0); j < BackBitmapSize; j += 2)
                    {
                        TransparentPatternBitmap.SetPixel(i, j, Color.Black);
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// These brushes and pens are null until CreateBrushesAndPens runs; each call replaces all
        /// of them with objects built from the owner's current colors.
        /// </summary>
        private Brush _brushFore;
        private Brush _brushHot;
        private Brush _brushTabArea;
        private Brush _brushDark;
        private Brush _brushBackground;
        private Brush _brushSelectedBack;
        private Pen _penDark;
        private Pen _penLight;
        /// <summary>
        /// Both colors stay Color.Empty until CreateBrushesAndPens derives them from the owner's
        /// BackColor.
        /// </summary>
        private Color _colorLight = Color.Empty;
        private Color _colorDark = Color.Empty;
        private Brush _brushSelected;
        private Brush _brushSelectedFore;
        /// <summary>
        /// Recolored pin images built on first use by RecoloredPinOnImage and RecoloredPinOffImage
        /// and then kept for the life of this renderer.
        /// </summary>
        private Image _incomingPinOnBitmap;
        private Image _incomingPinOffBitmap;

        #endregion

        #region Constructors

        /// <summary>
        /// Passes the visual style to the base renderer, which supplies the style descriptor used
        /// by GetStyleDescriptorAndCheck.
        /// </summary>
        public DockingTabRenderer(VisualStyle style)
            : base(style)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns this same object, because the class implements both the tab renderer and the
        /// page renderer interfaces.
        /// </summary>
        public IDockingTabPageRenderer PageRenderer
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Null until CreateBrushesAndPens has run for some owner.
        /// </summary>
        public Pen PenDark
        {
            get
            {
                return _penDark;
            }
        }
        public Pen PenLight
        {
            get
            {
                return _penLight;
            }
        }
        /// <summary>
        /// Dark and Light derive from the owner's BackColor through ControlPaint.Dark and
        /// ControlPaint.LightLight.
        /// </summary>
        public Color Dark
        {
            get
            {
                return _colorDark;
            }
        }
        public Color Light
        {
            get
            {
                return _colorLight;
            }
        }
        public Brush BrushBack
        {
            get
            {
                return _brushBackground;
            }
        }
        /// <summary>
        /// Built from ControlPaint.DarkDark of the owner's BackColor, so it is darker than the Dark
        /// color used by PenDark.
        /// </summary>
        public Brush BrushDark
        {
            get
            {
                return _brushDark;
            }
        }
        public Brush BrushTabArea
        {
            get
            {
                return _brushTabArea;
            }
        }
        #endregion

        #region Public methods & functions

        /// <summary>
        /// Subclasses draw the selected tab's shape; hot is true when the selected tab is also the
        /// hot tab.
        /// </summary>
        protected abstract void DrawSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool hot);
        /// <summary>
        /// Subclasses draw a non-selected tab's shape and compare idx with hotPage themselves to
        /// decide on hot tracking.
        /// </summary>
        protected abstract void DrawNonSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage);

        /// <summary>
        /// Delegates to the static version so code holding only an IDockingTab can use the same
        /// rule.
        /// </summary>
        public virtual Rectangle InflateBorder(C1DockingTab owner, Rectangle r)
        {
            return SInflateBorder(owner, r);
        }
        /// <summary>
        /// With a border, one pixel comes off every side: (0,0,100,20) becomes (1,1,98,18). Without
        /// a border, one pixel comes off only the side named by Alignment: Top gives (0,1,100,19),
        /// Bottom gives (0,0,100,19), Left gives (1,0,99,20) and Right gives (0,0,99,20).
        /// </summary>
        public static Rectangle SInflateBorder(IDockingTab owner, Rectangle r)
        {
            Rectangle ret = r;
            if (owner.BorderStyle != System.Windows.Forms.BorderStyle.None)
            {
                ret.Inflate(-1, -1);
            }
            else
            {
                switch (owner.Alignment)
                {
                    case System.Windows.Forms.TabAlignment.Top:
                        ret.Y++;
                        ret.Height--;
                        break;
                    case System.Windows.Forms.TabAlignment.Bottom:
                        ret.Height--;
                        break;
                    case System.Windows.Forms.TabAlignment.Left:
                        ret.X++;
                        ret.Width--;
                        break;
                    case System.Windows.Forms.TabAlignment.Right:
                        ret.Width--;
                        break;
                    default:
                        break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Both indents default to the owner's single Indent value; subclasses may return different
        /// start and end values.
        /// </summary>
        public virtual int GetStartIndent(C1DockingTab owner)
        {
            return owner.Indent;
        }
        public virtual int GetEndIndent(C1DockingTab owner)
        {
            return owner.Indent;
        }
        /// <summary>
        /// The base gap between tabs is zero for any tab height; overrides can scale it by height.
        /// </summary>
        public virtual int GetTabSpace(int tabHeight)
        {
            return 0;
        }
        public virtual Point GetTabMargin(int tabHeight)
        {
            return DockingCaptionOffset;
        }

        /// <summary>
        /// Returns null, empty text and text without '&amp;' unchanged, and also returns text
        /// unchanged when the format does not show hotkey prefixes. Otherwise it scans right to
        /// left: each "&amp;&amp;" pair is kept as a literal ampersand, the last single '&amp;' is
        /// kept as the mnemonic, and earlier single ones are removed. For example, "a&amp;b&amp;c"
        /// becomes "ab&amp;c" and "a&amp;&amp;b" stays as it is.
        /// </summary>
        public static string PrepareText(string text, StringFormat f)
        {
            string _s = text;
            if (_s == null
                || _s.Length == 0)
            {
                return _s;
            }
            if (_s.IndexOf('&') < 0)
                return _s;
            if (f.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show)
            {
                StringBuilder _sb = new StringBuilder(_s);
                int index = _sb.Length - 1;
                bool _unknown = true;
                while (index >= 0)
                {
                    if (_sb[index] == '&')
                    {
                        if (index > 0 && _sb[index - 1] == '&')
                        {
                            index -= 2;
                        }
                        else
                        {
                            if (_unknown)
                                _unknown = false;
                            else
                                _sb.Remove(index, 1);
                            --index;
                        }
                    }
                    else
                    {
                        --index;
                    }
                }
                _s = _sb.ToString();
            }
            return _s;
        }

        /// <summary>
        /// Called at the start of most drawing methods. It gets the style descriptor, then derives
        /// every brush and pen from the owner's BackColor, ForeColor and tab area color, plus the
        /// system HotTrack and ActiveCaption colors.
        /// </summary>
        public void CreateBrushesAndPens(C1DockingTab owner)
        {
            VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(owner);

            _brushBackground = vsd.CreateBrush(owner.BackColor);
            _colorLight = ControlPaint.LightLight(owner.BackColor);
            _colorDark = ControlPaint.Dark(owner.BackColor);

            // Uses the owner's own TabAreaBackColor only when ShouldSerializeTabAreaBackColor
            // reports it; otherwise the color comes from the overridable DefaultTabAreaBackColor.
            if (owner.ShouldSerializeTabAreaBackColor())
            {
                _brushTabArea = vsd.CreateForeBrush(owner.TabAreaBackColor);
            }
            else
            {
                _brushTabArea = vsd.CreateForeBrush(DefaultTabAreaBackColor(owner));
            }

            _brushDark = vsd.CreateForeBrush(ControlPaint.DarkDark(owner.BackColor));
            _brushFore = vsd.CreateForeBrush(owner.ForeColor);
            _brushHot = vsd.CreateForeBrush(SystemColors.HotTrack);
            _brushSelected = vsd.CreateForeBrush(SystemColors.ActiveCaption);
            _brushSelectedFore = vsd.CreateForeBrush(SystemColors.ActiveCaptionText);
            // The light tint of ActiveCaption is the highlight fill shared by the scroll, close,
            // list and pin buttons.
            _brushSelectedBack = vsd.CreateForeBrush(ControlPaint.LightLight(SystemColors.ActiveCaption));
            _penDark = vsd.CreatePen(_colorDark);
            _penLight = vsd.CreatePen(_colorLight);
        }
        /// <summary>
        /// When TabAreaBackColor still equals Control.DefaultBackColor and the control has a
        /// parent, the strip takes the parent's back color. Otherwise, including when there is no
        /// parent, it uses the style descriptor's back color.
        /// </summary>
        protected virtual Color DefaultTabAreaBackColor(C1DockingTab owner)
        {
            if (owner.TabAreaBackColor == System.Windows.Forms.Control.DefaultBackColor
                    && owner.Parent != null)
            {
                return owner.Parent.BackColor;
            }
            else
            {
                return GetStyleDescriptorAndCheck(owner).BackColor;
            }
        }
        /// <summary>
        /// Draws in a fixed order so later parts paint over earlier ones: first the tab shape
        /// (selected or not), then the image, text and close box, each only when the page's
        /// precomputed rectangle for it is non-empty.
        /// </summary>
        public void DrawTabPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
        {
            StringFormat sf = owner.GetTextStringFormat();
            Size tm;
            tm = new Size();
            // Measures only the first character of the text; tm stays zero-sized when the text is
            // null or empty.
            if (!string.IsNullOrEmpty(page.Text))
            {
                tm = owner.MeasureTabText(page.Text.Substring(0, 1), g, sf);
            }
            if (idx == owner.SelectedIndex)
            {
                DrawSelectedTabArea(owner, g, page, idx == hotPage);
            }
            else
            {
                DrawNonSelectedTabArea(owner, g, page, idx, hotPage);
            }
            if (!page.ImageRectangle.IsEmpty)
            {
                DrawTabImage(owner, g, page, page.ImageRectangle, idx, hotPage);
            }
            if (!page.TextRectangle.IsEmpty
                && page.Text != null)
            {
                // Text is skipped entirely when the text rectangle cannot hold even its first
                // character; with a zero tm, any non-empty rectangle passes.
                if (page.TextRectangle.Width >= tm.Width)
                {
                    DrawTabText(owner, g, page, page.TextRectangle, idx, hotPage);
                }
            }
            // The close box needs both a laid-out rectangle and ShowsCloseBox.
            if (!page.CloseTabRectangle.IsEmpty
                && page.ShowsCloseBox)
            {
                DrawCloseButtonOnTabArea(owner, g, page.CloseTabRectangle, page.CloseTabOver, page.IsSelected);
            }
        }
        /// <summary>
        /// The ImageList transparent color applies only when the image comes from an index
        /// (ImageIndex is zero or more) and the owner has an ImageList. The rectangle is passed by
        /// reference so FitImageToRectangle can adjust the placement, and nothing is drawn if it
        /// returns no image or an empty rectangle.
        /// </summary>
        protected virtual void DrawTabImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
        {
            Rectangle _cr = r;
            Color trans = page.ImageIndex >= 0 && owner.ImageList != null ? owner.ImageList.TransparentColor : Color.Empty;
            Image img = VisualStyleRenderer.FitImageToRectangle(page.Image, trans, ref _cr);
            if (img != null && !_cr.IsEmpty)
            {
                g.DrawImage(img, _cr, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
            }
        }
        /// <summary>
        /// For vertical formats, this measures how many characters fit. If some but more than three
        /// fit, it keeps charFit - 1 of them and appends an ellipsis, then turns trimming off. For
        /// example, "Properties" with charFit 6 becomes "Prope…". With three or fewer fitting, GDI+
        /// character trimming is left in charge.
        /// </summary>
        protected void DrawText(Graphics g, string text, Font font, Brush brush, Rectangle rect, StringFormat format)
        {
            if ((format.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
            {
                // This changes the caller's format object; because Trimming is reset to Character
                // at the start of every vertical call, a None left by an earlier call does not
                // carry over.
                format.Trimming = StringTrimming.Character;
                int charFit;int linesFit;
                g.MeasureString(text, font, rect.Size, format, out charFit, out linesFit);
                string ds = "…";

                if (charFit < text.Length && charFit > 3)
                {
                    text = text.Substring(0, charFit -1 ) + ds;
                    format.Trimming = StringTrimming.None;
                }
            }

            g.DrawString(text, font, brush, rect, format);
        }
        /// <summary>
        /// Rebuilds brushes, then picks font and brush by state. A selected tab may use the bold
        /// font; its custom selected color wins over hot tracking, otherwise hot tracking gives the
        /// hot brush, otherwise it uses the fore brush. A non-selected tab uses the hot brush when
        /// hot and HotTrack are set, otherwise its custom TabForeColor if set, otherwise the dark
        /// brush.
        /// </summary>
        protected virtual void DrawTabText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
        {
            VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(owner);
            CreateBrushesAndPens(owner);

            if (!r.IsEmpty)
            {
                StringFormat sf = owner.GetTextStringFormat();
                sf.Alignment = owner.TabTextAlignment;
                Font f = owner.Font;
                Brush brush = _brushDark;
                // Strips all but the last single mnemonic ampersand before drawing, because the
                // format may be set to show hotkey prefixes.
                string s = PrepareText(page.Text, sf);
                if (idx == owner.SelectedIndex)
                {
                    if (owner.SelectedTabBold)
                    {
                        f = owner.BoldFont;
                    }
                    brush = _brushFore;
                    if (!page.TabForeColorSelectedIsDefault)
                    {
                        brush = vsd.CreateForeBrush(page.TabForeColorSelected);
                    }
                    else
                    {
                        if (idx == hotPage && owner.HotTrack)
                        {
                            brush = _brushHot;
                        }
                    }
                }
                else
                {
                    if (idx == hotPage && owner.HotTrack)
                    {
                        brush = _brushHot;
                    }
                    else
                    {
                        if (!page.TabForeColorIsDefault)
                        {
                            brush = vsd.CreateForeBrush(page.TabForeColor);
                        }
                    }
                }

                // Left-reading vertical text, chosen explicitly or by Auto with left-aligned tabs,
                // is drawn rotated 180 degrees about the rectangle's center.
                if (owner.TextDirection == TabTextDirectionEnum.VerticalLeft
                    || (owner.TextDirection == TabTextDirectionEnum.Auto
                        && owner.Alignment == TabAlignment.Left))
                {
                    int xCenter = r.X + r.Width / 2;
                    int yCenter = r.Y + r.Height / 2;
                    GraphicsContainer state = g.BeginContainer();
                    g.TranslateTransform(xCenter, yCenter);
                    g.RotateTransform(180);
                    // r re-expressed around the translated origin: r=(10,20,16,80) gives center
                    // (18,60) and r2=(-8,-40,16,80), so r2 covers exactly r once the transform is
                    // applied.
                    Rectangle r2 = new Rectangle(-r.Width / 2, -r.Height / 2, r.Width, r.Height);
                    if (page.Enabled)
                    {
                        g.DrawString(s, f, brush, r2, sf);
                    }
                    else
                    {
                        ControlPaint.DrawStringDisabled(g, s, f, owner.BackColor, r2, sf);
                    }
                    // The focus cue is drawn only for the selected, focused page and only in this
                    // rotated branch.
                    if (idx == owner.SelectedIndex && page.Focused &&
                        owner.TabsShowFocusCues)
                    {
                        ControlPaint.DrawFocusRectangle(g, r2);
                    }
                    // Restores the transform that existed before BeginContainer, so later drawing
                    // is not rotated.
                    g.EndContainer(state);
                }
                else
                {
                    // Other directions go through DrawText, which adds its own ellipsis handling
                    // when the owner's format is vertical; disabled pages get the embossed
                    // disabled look instead.
                    if (page.Enabled)
                    {
                        DrawText(g, s, f, brush, r, sf);
                    }
                    else
                    {
                        ControlPaint.DrawStringDisabled(g, s, f, owner.BackColor, r, sf);
                    }
                }
            }
        }
        public void DrawFocusRectangle(Graphics g, Rectangle r)
        {
            ControlPaint.DrawFocusRectangle(g, r);
        }

        /// <summary>
        /// Hidden pages are skipped. Otherwise it draws the button background and outline, then the
        /// image, then the text; vert selects the vertical text format.
        /// </summary>
        public void DrawUnpinnedPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx, bool vert)
        {
            if (!page.TabVisible)
                return;
            DrawButtonArea(owner, g, page, idx, hotIdx);
            if (!page.ImageRectangle.IsEmpty)
            {
                DrawButtonImage(owner, g, page, page.ImageRectangle, idx, vert);
            }
            if (!page.TextRectangle.IsEmpty)
            {
                DrawButtonText(owner, g, page, page.TextRectangle, idx, vert);
            }
        }
        /// <summary>
        /// Width and height shrink by one because a one-pixel DrawRectangle covers width + 1
        /// pixels, which keeps the outline inside TabRectangle. A fill happens only when the page
        /// has a custom back color for its state; otherwise whatever is underneath shows through
        /// the dark outline.
        /// </summary>
        protected virtual void DrawButtonArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx)
        {
            VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(owner);
            CreateBrushesAndPens(owner);
            Rectangle tab = new Rectangle(page.TabRectangle.X, page.TabRectangle.Y, page.TabRectangle.Width - 1, page.TabRectangle.Height - 1);
            Brush brushBack = null;
            // Selection is tested by comparing against the owner's SelectedTab reference, not by
            // index.
            if (page == owner.SelectedTab)
            {
                if (page.ShouldSerializeTabBackColorSelected())
                {
                    brushBack = vsd.CreateForeBrush(page.TabBackColorSelected);
                    g.FillRectangle(brushBack, tab);
                }
            }
            else
            {
                if (page.ShouldSerializeTabBackColor())
                {
                    brushBack = vsd.CreateForeBrush(page.TabBackColor);
                    g.FillRectangle(brushBack, tab);
                }
            }
            g.DrawRectangle(_penDark, tab);
        }

        /// <summary>
        /// Uses the same image-fitting and transparency rule as DrawTabImage.
        /// </summary>
        protected virtual void DrawButtonImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, bool vert)
        {
            Rectangle _cr = r;
            Color trans = page.ImageIndex >= 0 && owner.ImageList != null ? owner.ImageList.TransparentColor : Color.Empty;
            Image img = VisualStyleRenderer.FitImageToRectangle(page.Image, trans, ref _cr);
            if (img != null && !_cr.IsEmpty)
            {
                g.DrawImage(img, _cr, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
            }
        }
        /// <summary>
        /// Color.Empty marks "no custom color". A selected page uses its selected color, then its
        /// normal color, then the fore brush; a non-selected page uses its normal color, then the
        /// dark brush. The fallback brushes must already exist, so callers run CreateBrushesAndPens
        /// first.
        /// </summary>
        protected Brush GetTabForeBrush(C1DockingTab owner, C1DockingTabPage page, bool pageSelected)
        {
            VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(owner);
            bool amb = page.TabForeColorIsDefault,
                selAmb = page.TabForeColorSelectedIsDefault;
            Brush brush;
            Color c = Color.Empty;
            if (pageSelected)
            {
                if (!selAmb)
                {
                    c = page.TabForeColorSelected;
                }
                else if (!amb)
                {
                    c = page.TabForeColor;
                }
            }
            else if (!amb)
            {
                c = page.TabForeColor;
            }
            if (c != Color.Empty)
            {
                brush = vsd.CreateForeBrush(c);
            }
            else
            {
                brush = pageSelected ? _brushFore : _brushDark;
            }
            return brush;
        }
        /// <summary>
        /// Uses the static button formats rather than the owner's format; the text is not passed
        /// through PrepareText, and hot tracking does not affect the color here.
        /// </summary>
        protected virtual void DrawButtonText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, bool vert)
        {
            CreateBrushesAndPens(owner);
            if (!r.IsEmpty)
            {
                StringFormat sf = vert ? VerticalTextFormat : ButtonTextFormat;
                string s = page.Text;
                Font f = owner.Font;
                bool pageSelected = idx == owner.SelectedIndex;
                Brush brush = GetTabForeBrush(owner, page, pageSelected);
                DrawText(g, s, f, brush, r, sf);
            }
        }

        /// <summary>
        /// ControlPaint.DrawBorder takes left, top, right and bottom in that order, so Fixed3D
        /// gives light left and top edges with black right and bottom edges, and FixedSingle is all
        /// black. BorderStyle.None draws nothing.
        /// </summary>
        public virtual void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame)
        {
            CreateBrushesAndPens(owner);
            switch (owner.BorderStyle)
            {
                case System.Windows.Forms.BorderStyle.Fixed3D:
                    ControlPaint.DrawBorder(g, frame, _colorLight, 1, ButtonBorderStyle.Solid, _colorLight, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
                    break;
                case System.Windows.Forms.BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder(g, frame, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
                    break;
            }
        }
        /// <summary>
        /// The strip is filled only when the owner has no background image. The three-sided border
        /// is optional, and the single edge line below is always requested.
        /// </summary>
        public virtual void DrawTabArea(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area)
        {
            CreateBrushesAndPens(owner);
            if (owner.BackgroundImage == null)
            {
                g.FillRectangle(this.BrushTabArea, area);
            }
            if (owner.TabAreaBorder)
            {
                DrawTabAreaBorder(owner, g, area);
            }
            // The tab area rectangle is passed in the position of that overload's frame parameter,
            // so its edge line follows the tab area's bounds.
            DrawTabAreaBorder(owner, g, area, frame);
        }
        /// <summary>
        /// Draws only when the control has no border style, and then only one line, on the side
        /// named by Alignment. The light pen is used for left and top; the dark pen is used for
        /// right and bottom at Right - 1 and Bottom - 1, the last pixel column or row inside the
        /// rectangle.
        /// </summary>
        public virtual void DrawTabAreaBorder(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area)
        {
            CreateBrushesAndPens(owner);
            if (owner.BorderStyle != System.Windows.Forms.BorderStyle.None)
            {
                return;
            }
            switch (owner.Alignment)
            {
                case TabAlignment.Left:
                    g.DrawLine(_penLight, frame.Left, frame.Top, frame.Left, frame.Bottom);
                    break;
                case TabAlignment.Right:
                    g.DrawLine(_penDark, frame.Right - 1, frame.Top, frame.Right - 1, frame.Bottom);
                    break;
                case TabAlignment.Top:
                    g.DrawLine(_penLight, frame.Left, frame.Top, frame.Right, frame.Top);
                    break;
                case TabAlignment.Bottom:
                    g.DrawLine(_penDark, frame.Left, frame.Bottom - 1, frame.Right, frame.Bottom - 1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hot buttons get the highlight fill and a darkened ActiveCaption border. The arrows are
        /// then centered: 9x5 up and down triangles for vertical tabs, 5x9 left and right triangles
        /// for horizontal ones. Each is filled when scrolling that way is possible and only
        /// outlined when it is not.
        /// </summary>
        public virtual void DrawScrollButtons(C1DockingTab owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext, bool rtl)
        {
            CreateBrushesAndPens(owner);
            if (hotPrev)
            {
                g.FillRectangle(_brushSelectedBack, prevRect);
                ControlPaint.DrawBorder(g, prevRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            if (hotNext)
            {
                g.FillRectangle(_brushSelectedBack, nextRect);
                ControlPaint.DrawBorder(g, nextRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            Point[] pt1, pt2;
            if (!owner.IsHorizontal)
            {

                Rectangle r1 = new Rectangle(prevRect.Left + (prevRect.Width - 9) / 2, prevRect.Top + (prevRect.Height - 5) / 2, 9, 5);
                Rectangle r2 = new Rectangle(nextRect.Left + (nextRect.Width - 9) / 2, nextRect.Top + (nextRect.Height - 5) / 2, 9, 5);
                pt1 = GetUpArrowPoints(r1);
                pt2 = GetDownArrowPoints(r2);
                if (owner.CanScrollBack())
                {
                    g.FillPolygon(_brushDark, GetUpArrowPoints(r1));
                }
                else
                {
                    g.DrawPolygon(_penDark, GetUpArrowPoints(r1));
                }
                if (owner.CanScrollForward())
                {
                    g.FillPolygon(_brushDark, GetDownArrowPoints(r2));
                }
                else
                {
                    g.DrawPolygon(_penDark, GetDownArrowPoints(r2));
                }
            }
            else
            {
                // With prevRect=(0,0,15,15), r1 becomes (5,3,5,9), because (15-5)/2 = 5 and
                // (15-9)/2 = 3.
                Rectangle r1 = new Rectangle(prevRect.Left + (prevRect.Width - 5) / 2, prevRect.Top + (prevRect.Height - 9) / 2, 5, 9);
                Rectangle r2 = new Rectangle(nextRect.Left + (nextRect.Width - 5) / 2, nextRect.Top + (nextRect.Height - 9) / 2, 5, 9);
                pt1 = GetLeftArrowPoints(r1);
                pt2 = GetRightArrowPoints(r2);

                // In right-to-left layout the left arrow follows CanScrollForward and the right
                // arrow follows CanScrollBack.
                if (rtl)
                {
                    if (owner.CanScrollForward())
                    {
                        g.FillPolygon(_brushDark, pt1);
                    }
                    else
                    {
                        g.DrawPolygon(_penDark, pt1);
                    }
                    if (owner.CanScrollBack())
                    {
                        g.FillPolygon(_brushDark, pt2);
                    }
                    else
                    {
                        g.DrawPolygon(_penDark, pt2);
                    }
                }
                else
                {
                    if (owner.CanScrollBack())
                    {
                        g.FillPolygon(_brushDark, pt1);
                    }
                    else
                    {
                        g.DrawPolygon(_penDark, pt1);
                    }
                    if (owner.CanScrollForward())
                    {
                        g.FillPolygon(_brushDark, pt2);
                    }
                    else
                    {
                        g.DrawPolygon(_penDark, pt2);
                    }
                }
            }
            // Outlines both arrows again and fills each by scroll availability, applying the
            // right-to-left swap whatever the orientation.
            g.DrawPolygon(_penDark, pt1);
            if (rtl)
            {
                if (owner.CanScrollForward())
                {
                    g.FillPolygon(_brushDark, pt1);
                }
                g.DrawPolygon(_penDark, pt2);
                if (owner.CanScrollBack())
                {
                    g.FillPolygon(_brushDark, pt2);
                }
            }
            else
            {
                if (owner.CanScrollBack())
                {
                    g.FillPolygon(_brushDark, pt1);
                }
                g.DrawPolygon(_penDark, pt2);

                if (owner.CanScrollForward())
                {
                    g.FillPolygon(_brushDark, pt2);
                }
            }
        }
        public virtual void DrawCloseButtonOnTabPage(C1DockingTab owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected = true)
        {
            DrawCloseButtonOnTabArea(owner, g, closeRect, hotClose, pageSelected);
        }
        /// <summary>
        /// The highlight appears only when the box is hot and the page is selected. Math.Max keeps
        /// the image from starting left of or above the rectangle when the rectangle is smaller
        /// than the image: a width 6 rectangle with a width 10 image gives offset -2, which is
        /// clamped to X.
        /// </summary>
        public virtual void DrawCloseButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected = true)
        {
            CreateBrushesAndPens(owner);
            if (hotClose & pageSelected)
            {
                g.FillRectangle(_brushSelectedBack, closeRect);
                ControlPaint.DrawBorder(g, closeRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            int x1 = Math.Max(closeRect.X + (closeRect.Width - CloseImage.Width) / 2, closeRect.X);
            int y1 = Math.Max(closeRect.Y + (closeRect.Height - CloseImage.Height) / 2, closeRect.Y);
            g.DrawImage(CloseImage, x1, y1);
        }
        /// <summary>
        /// Does not call CreateBrushesAndPens, so the highlight brush must already exist from an
        /// earlier drawing call for some owner.
        /// </summary>
        public virtual void DrawCloseButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool closePressed, bool closeOver, bool active)
        {
            if (closePressed | closeOver)
            {
                g.FillRectangle(_brushSelectedBack, page.CloseCaptionRectangle);
                ControlPaint.DrawBorder(g, page.CloseCaptionRectangle, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            DrawCenteredImage(g, CloseImage, page.CloseCaptionRectangle, active);
        }
        /// <summary>
        /// Same centering and clamping as the tab-area close box, using the list glyph.
        /// </summary>
        public virtual void DrawListButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle listRect, bool hotList)
        {
            CreateBrushesAndPens(owner);
            if (hotList)
            {
                g.FillRectangle(_brushSelectedBack, listRect);
                ControlPaint.DrawBorder(g, listRect, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            int x = Math.Max(listRect.X + (listRect.Width - ListImage.Width) / 2, listRect.X);
            int y = Math.Max(listRect.Y + (listRect.Height - ListImage.Height) / 2, listRect.Y);
            g.DrawImage(ListImage, x, y);
        }
        public virtual void DrawListButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool listPressed, bool listOver, bool active)
        {
            CreateBrushesAndPens(owner);
            if (listPressed | listOver)
            {
                g.FillRectangle(_brushSelectedBack, page.ListRectangle);
                ControlPaint.DrawBorder(g, page.ListRectangle, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            DrawCenteredImage(g, ListImage, page.ListRectangle, active);
        }
        /// <summary>
        /// Pressed or hovered pins get the highlight; the glyph comes from the recolored pin image
        /// for the current pin state.
        /// </summary>
        public virtual void DrawPinButton(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool pinPressed, bool pinOver, bool pinOn, bool active)
        {
            CreateBrushesAndPens(owner);
            if (pinPressed | pinOver)
            {
                g.FillRectangle(_brushSelectedBack, page.PinRectangle);
                ControlPaint.DrawBorder(g, page.PinRectangle, ControlPaint.Dark(SystemColors.ActiveCaption), ButtonBorderStyle.Solid);
            }
            if (pinOn)
            {
                DrawCenteredImage(g, RecoloredPinOnImage, page.PinRectangle, active);
            }
            else
            {
                DrawCenteredImage(g, RecoloredPinOffImage, page.PinRectangle, active);
            }
        }
        /// <summary>
        /// Draws the caption background first so the text paints over it.
        /// </summary>
        public void DrawTabCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active)
        {
            DrawTabCaptionArea(owner, g, page, active);
            DrawTabCaptionText(owner, g, page, active);
        }
        /// <summary>
        /// An active caption is filled with the ActiveCaption brush; an inactive one gets only an
        /// outline in a darkened shade of the page's back color.
        /// </summary>
        protected virtual void DrawTabCaptionArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active)
        {
            CreateBrushesAndPens(owner);
            if (active)
            {
                g.FillRectangle(_brushSelected, page.CaptionRectangle);
            }
            else
            {
                ControlPaint.DrawBorder(g, page.CaptionRectangle, ControlPaint.Dark(page.BackColor), ButtonBorderStyle.Solid);
            }
        }
        /// <summary>
        /// Right-to-left layout switches to the far-aligned format. Text uses the page's own font,
        /// in ActiveCaptionText when active and in the owner's fore color otherwise.
        /// </summary>
        protected virtual void DrawTabCaptionText(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active)
        {
            CreateBrushesAndPens(owner);
            Rectangle r = page.CaptionTextRectangle;
            StringFormat sf = owner.IsRightToLeftLayout ? RightAlignedTextFormat : HorizontalTextFormat;
            if (active)
            {
                g.DrawString(page.CaptionText, page.Font, _brushSelectedFore, r, sf);
            }
            else
            {
                g.DrawString(page.CaptionText, page.Font, _brushFore, r, sf);
            }
        }
        /// <summary>
        /// A null image draws nothing. The image keeps its native size and is centered, clamped so
        /// it starts no further left or up than r. When active, pixels whose ARGB value is pure
        /// black are remapped to ActiveCaptionText so the glyph shows against the active caption
        /// fill.
        /// </summary>
        internal static void DrawCenteredImage(Graphics g, Image im, Rectangle r, bool active)
        {
            if (im == null)
            {
                return;
            }
            int x1 = Math.Max(r.X + (r.Width - im.Width) / 2, r.X);
            int y1 = Math.Max(r.Y + (r.Height - im.Height) / 2, r.Y);
            if (active)
            {
                using (ImageAttributes attr = new ImageAttributes())
                {
                    ColorMap[] cm = new ColorMap[1];
                    cm[0] = new ColorMap();
                    cm[0].OldColor = Color.Black;
                    cm[0].NewColor = SystemColors.ActiveCaptionText;
                    attr.SetRemapTable(cm);
                    g.DrawImage(im, new Rectangle(x1, y1, im.Width, im.Height),
                        0, 0, im.Width, im.Height, GraphicsUnit.Pixel, attr);
                }
            }
            else
            {
                g.DrawImage(im, x1, y1);
            }
        }
        /// <summary>
        /// Draws three sides of the tab area and leaves open the side opposite Alignment:
        /// left-aligned tabs get top, left and bottom lines, open on the right. Right and bottom
        /// lines sit at Right - 1 and Bottom - 1 to stay inside the area.
        /// </summary>
        protected virtual void DrawTabAreaBorder(C1DockingTab owner, Graphics g, Rectangle area)
        {
            CreateBrushesAndPens(owner);
            switch (owner.Alignment)
            {
                case TabAlignment.Left:
                    g.DrawLine(_penDark, area.Left, area.Top, area.Right - 1, area.Top);
                    g.DrawLine(_penDark, area.Left, area.Top, area.Left, area.Bottom - 1);
                    g.DrawLine(_penDark, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
                    break;
                case TabAlignment.Right:
                    g.DrawLine(_penDark, area.Left, area.Top, area.Right - 1, area.Top);
                    g.DrawLine(_penDark, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
                    g.DrawLine(_penDark, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
                    break;
                case TabAlignment.Top:
                    g.DrawLine(_penDark, area.Left, area.Top, area.Left, area.Bottom - 1);
                    g.DrawLine(_penDark, area.Left, area.Top, area.Right - 1, area.Top);
                    g.DrawLine(_penDark, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
                    break;
                case TabAlignment.Bottom:
                    g.DrawLine(_penDark, area.Left, area.Top, area.Left, area.Bottom - 1);
                    g.DrawLine(_penDark, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
                    g.DrawLine(_penDark, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Tip at (Left, Top+4), base along the right column. The fixed offset 4 is the middle row
        /// of a 9-pixel-tall rectangle: r=(5,3,5,9) gives the tip (5,7) and the base from (9,3) to
        /// (9,11).
        /// </summary>
        internal static Point[] GetLeftArrowPoints(Rectangle a)
        {
            Point[] ret = new Point[3];
            ret[0].X = a.Left;
            ret[0].Y = a.Top + 4;
            ret[1].X = a.Right - 1;
            ret[1].Y = a.Top;
            ret[2].X = a.Right - 1;
            ret[2].Y = a.Bottom - 1;
            return ret;
        }
        /// <summary>
        /// Mirror of the left arrow: tip on the right column at Top+4, base along the left column.
        /// </summary>
        internal static Point[] GetRightArrowPoints(Rectangle a)
        {
            Point[] ret = new Point[3];
            ret[0].X = a.Right - 1;
            ret[0].Y = a.Top + 4;
            ret[1].X = a.Left;
            ret[1].Y = a.Top;
            ret[2].X = a.Left;
            ret[2].Y = a.Bottom - 1;
            return ret;
        }
        /// <summary>
        /// Tip at (Left+4, Top), the middle column of a 9-pixel-wide rectangle, with the base along
        /// the bottom row.
        /// </summary>
        internal static Point[] GetUpArrowPoints(Rectangle a)
        {
            Point[] ret = new Point[3];
            ret[0].X = a.Left + 4;
            ret[0].Y = a.Top;
            ret[1].X = a.Left;
            ret[1].Y = a.Bottom - 1;
            ret[2].X = a.Right - 1;
            ret[2].Y = a.Bottom - 1;
            return ret;
        }
        /// <summary>
        /// Tip at the bottom row's middle column, base along the top row.
        /// </summary>
        internal static Point[] GetDownArrowPoints(Rectangle a)
        {
            Point[] ret = new Point[3];
            ret[0].X = a.Left + 4;
            ret[0].Y = a.Bottom - 1;
            ret[1].X = a.Left;
            ret[1].Y = a.Top;
            ret[2].X = a.Right - 1;
            ret[2].Y = a.Top;
            return ret;
        }

        /// <summary>
        /// Returns true when it painted, which happens only when neither the page nor its owner has
        /// a background image; false leaves the background to the caller. The page's BackColor is
        /// used unless it equals the style's back color or the descriptor is an
        /// Office2007ThemeRenderer, in which case the style's back color is always used.
        /// </summary>
        public virtual bool DrawPageBackground(C1DockingTabPage page, Graphics g, Rectangle r)
        {
            if (page.BackgroundImage == null && page.Owner.BackgroundImage == null)
            {
                VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(page.Owner);
                Brush backBrush;
                if (!page.BackColor.Equals(vsd.BackColor)
                    && !(vsd is Office2007ThemeRenderer))
                {
                    backBrush = vsd.CreateBrush(page.BackColor);
                }
                else
                {
                    backBrush = vsd.CreateBrush(vsd.BackColor);
                }
                g.FillRectangle(backBrush, r);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Makes sure PenDark exists for this owner, then uses it for the static drawing.
        /// </summary>
        public void DrawTabSlide(C1DockingTab owner, Graphics g, Rectangle r, DockStyle dock)
        {
            CreateBrushesAndPens(owner);
            DrawTabSlide(owner, g, r, dock, PenDark);
        }
        /// <summary>
        /// Positions come from r.Width and r.Height, which equal Right and Bottom only when r
        /// starts at (0,0). Left and Top/Fill draw a dark line then a black line along the far
        /// edge; Right and Bottom draw one white line a pixel inside the near edge; other dock
        /// values draw nothing.
        /// </summary>
        public static void DrawTabSlide(C1DockingTab owner, Graphics g, Rectangle r, DockStyle dock, Pen darkPen)
        {
            Pen blackPen = Pens.Black, whitePen = Pens.White;
            switch (dock)
            {
                case DockStyle.Left:
                    g.DrawLine(darkPen, r.Width - 2, r.Top, r.Width - 2, r.Height);
                    g.DrawLine(blackPen, r.Width - 1, r.Top, r.Width - 1, r.Height);
                    break;
                case DockStyle.Right:
                    g.DrawLine(whitePen, r.Left + 1, r.Top, r.Left + 1, r.Height);
                    break;
                case DockStyle.Top:
                case DockStyle.Fill:
                    g.DrawLine(darkPen, r.Left, r.Height - 2, r.Width, r.Height - 2);
                    g.DrawLine(blackPen, r.Left, r.Height - 1, r.Width, r.Height - 1);
                    break;
                case DockStyle.Bottom:
                    g.DrawLine(whitePen, r.Left, r.Top + 1, r.Width, r.Top + 1);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region consts and structs and private methods

        /// <summary>
        /// Built once per renderer from a copy of the shared PinOnImage, so the shared image is not
        /// changed. The loop walks every pixel, x outer and y inner, and turns pixels equal to
        /// Color.Black by Color.Equals into red.
        /// </summary>
        internal Image RecoloredPinOnImage
        {
            get
            {
                if (_incomingPinOnBitmap == null)
                {
                    Color colFrom = Color.Black, colTo = Color.Red;
                    Bitmap b = new Bitmap(PinOnImage);
                    for (int j = 0; j < b.Width; j++)
                    {
                        for (int i = 0; i < b.Height; i++)
                        {
                            Color c = b.GetPixel(j, i);
                            if (colFrom.Equals(c))
                            {
                                b.SetPixel(j, i, colTo);
                            }
                        }
                    }
                    _incomingPinOnBitmap = b;
                }
                return _incomingPinOnBitmap;
            }
        }

        /// <summary>
        /// Same lazy copy-and-recolor as the pinned image, applied to PinOffImage and cached in its
        /// own field.
        /// </summary>
        internal Image RecoloredPinOffImage
        {
            get
            {
                if (_incomingPinOffBitmap == null)
                {
                    Color colFrom = Color.Black, colTo = Color.Red;
                    Bitmap b = new Bitmap(PinOffImage);
                    for (int j = 0; j < b.Width; j++)
                    {
                        for (int i = 0; i < b.Height; i++)
                        {
                            Color c = b.GetPixel(j, i);
                            if (colFrom.Equals(c))
                            {
                                b.SetPixel(j, i, colTo);
                            }
                        }
                    }
                    _incomingPinOffBitmap = b;
                }
                return _incomingPinOffBitmap;
            }
        }

        #endregion
    }
}
