/*
 * Enumerates the installed font families through GDI once, caches them in a shared list, and shows
 * them in an owner-drawn list box where each name is drawn in its own face. The nested builder
 * runs two enumeration passes over a screen device context. The first creates one entry per family
 * and records its type, pitch and character sets. The second runs once per family with its first
 * charset and gathers its styles. C1FontListBox.FillItems puts the configured group fonts first
 * and the filtered installed fonts after them. OnMeasureItem and OnDrawItem each create and free a
 * GDI font for every item they handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using C1.Util.Win;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Per-family record filled in by the builder's enumeration callbacks; Styles and Charsets
    /// accumulate across callbacks and never hold duplicates.
    /// </summary>
    internal class C1FontInfo
    {
        private string _name;
        private FontType _type;
        private bool _fixedSize;
        private FontDirection _direction;
        private List<FontStyle> _styles = new List<FontStyle>();
        /// <summary>
        /// Charsets keep the order in which they were first seen; Build relies on element 0
        /// existing for every entry, which holds because each entry is created inside the callback
        /// that adds its first charset.
        /// </summary>
        private List<byte> _charsets = new List<byte>();
        /// <summary>
        /// Initializes a new instance of the <see cref="C1FontInfo"/> class.
        /// </summary>
        public C1FontInfo()
        {
        }
        public string Name { get => _name; set => _name = value; }
        public FontType Type { get => _type; set => _type = value; }
        public bool FixedSize { get => _fixedSize; set => _fixedSize = value; }
        public FontDirection Direction { get => _direction; set => _direction = value; }
        public List<FontStyle> Styles => _styles;
        public List<byte> Charsets => _charsets;
    }
    internal class C1FontInfoCollection : List<C1FontInfo>
    {
        private static C1FontInfoCollection s_InstalledFonts = null;
        /// <summary>
        /// Linear, case-insensitive search that returns the first match or null; the builder uses
        /// it to merge callbacks, so names in the built list are unique ignoring case.
        /// </summary>
        public C1FontInfo FindByName(string name)
        {
            foreach (C1FontInfo fi in this)
                if (string.Compare(fi.Name, name, true) == 0) return fi;
            return null;
        }
        /// <summary>
        /// Built lazily on first access under a lock on the type, then the same list object is
        /// returned to every caller; fonts installed later are not picked up.
        /// </summary>
        public static C1FontInfoCollection InstalledFonts
        {
            get
            {
                lock (typeof(C1FontInfoCollection))
                {
                    if (s_InstalledFonts == null)
                        s_InstalledFonts = Builder.Instance.Build();
                    return s_InstalledFonts;
                }
            }
        }
        /// <summary>
        /// Single shared instance whose _enumDc and _fonts fields are read by the callbacks, so
        /// Build must assign them before each enumeration; a second Build would replace _fonts.
        /// </summary>
        private class Builder
        {
            public static readonly Builder Instance = new Builder();
            private class FontInfoComparer : IComparer<C1FontInfo>
            {
                public static readonly FontInfoComparer Instance = new FontInfoComparer();
                /// <summary>
                /// Case-insensitive name order, used to sort the finished list.
                /// </summary>
                int IComparer<C1FontInfo>.Compare(C1FontInfo x, C1FontInfo y)
                {
                    return String.Compare(x.Name, y.Name, true);
                }
            }
            private IntPtr _enumDc;
            private C1FontInfoCollection _fonts;
            private int EnumFontFamilyAll(ref Win32.ENUMLOGFONTEX lpelfe, ref Win32.NEWTEXTMETRICEX lpntme, UInt32 fontType, int lParam)
            {
                string name = lpelfe.elfLogFont.lfFaceName;
                if (name.StartsWith("@")) name = name.Substring(1);
                C1FontInfo fi = _fonts.FindByName(name);
                if (fi == null)
                {
                    fi = new C1FontInfo();
                    fi.Name = name;
                    if ((fontType & Win32.TRUETYPE_FONTTYPE) != 0)
                    {
                        if ((lpntme.ntmTm.ntmFlags & (Win32.NTM_PS_OPENTYPE | Win32.NTM_TT_OPENTYPE)) != 0)
                            fi.Type = FontType.OpenType;
                        else fi.Type = FontType.TrueType;
                    }
                    else fi.Type = FontType.Raster;
                    // When bit 0x01 of the pitch field is set the entry is marked as not
                    // fixed-size, otherwise as fixed-size.
                    if ((lpntme.ntmTm.tmPitchAndFamily & 0x01) != 0)
                        fi.FixedSize = false;
                    else fi.FixedSize = true;
                    _fonts.Add(fi);
                }
                // Tests the unstripped face name: an "@" callback ORs in Vertical, while a
                // plain-name callback assigns Normal and so clears any Vertical set earlier; the
                // stored value depends on the order in which callbacks arrive.
                if (lpelfe.elfLogFont.lfFaceName.StartsWith("@"))
                    fi.Direction |= FontDirection.Vertical;
                else fi.Direction = FontDirection.Normal;
                if (fi.Charsets.IndexOf(lpelfe.elfLogFont.lfCharSet) == -1)
                    fi.Charsets.Add(lpelfe.elfLogFont.lfCharSet);
                return 1;
            }
            /// <summary>
            /// Second-pass callback; the face name is looked up as-is, and callbacks that find no
            /// entry are ignored. Style is Regular when the regular flag is set; otherwise bold and
            /// italic bits are ORed in. A face with none of these bits stays Regular.
            /// </summary>
            private int EnumFontFamilyStyle(ref Win32.ENUMLOGFONTEX lpelfe, ref Win32.NEWTEXTMETRICEX lpntme, UInt32 fontType, int lParam)
            {
                C1FontInfo fi = _fonts.FindByName(lpelfe.elfLogFont.lfFaceName);
                if (fi != null)
                {
                    FontStyle style = FontStyle.Regular;
                    if ((lpntme.ntmTm.ntmFlags & Win32.NTM_REGULAR) == 0)
                    {
                        if ((lpntme.ntmTm.ntmFlags & Win32.NTM_BOLD) != 0)
                            style |= FontStyle.Bold;
                        if ((lpntme.ntmTm.ntmFlags & Win32.NTM_ITALIC) != 0)
                            style |= FontStyle.Italic;
                    }
                    if (fi.Styles.IndexOf(style) == -1) fi.Styles.Add(style);
                }
                return 1;
            }
            /// <summary>
            /// A null face name with the default charset makes the first call enumerate every
            /// family. The loop then enumerates each family by name to collect its styles. The
            /// device context from GetHdc is released before the Graphics is disposed, and sorting
            /// happens only after both passes.
            /// </summary>
            public C1FontInfoCollection Build()
            {
                this._fonts = new C1FontInfoCollection();
                using (Graphics gf = Graphics.FromHwnd(IntPtr.Zero))
                {
                    _enumDc = gf.GetHdc();
                    Win32.LOGFONT elf = new Win32.LOGFONT();
                    elf.lfFaceName = null;
                    elf.lfCharSet = Win32.DEFAULT_CHARSET;
                    Win32.EnumFontFamiliesEx(_enumDc, elf, EnumFontFamilyAll, IntPtr.Zero, 0);
                    // Iterating _fonts here is valid because the style callback only changes an
                    // entry's Styles and never adds to or removes from the list.
                    foreach (C1FontInfo fi in _fonts)
                    {
                        elf.lfFaceName = fi.Name;
                        elf.lfCharSet = fi.Charsets[0];
                        Win32.EnumFontFamiliesEx(_enumDc, elf, EnumFontFamilyStyle, IntPtr.Zero, 0);
                    }
                    gf.ReleaseHdc();
                }
                this._fonts.Sort(FontInfoComparer.Instance);
                return this._fonts;
            }
        }
    }
    /// <summary>
    /// Named set of font names; FillItems resolves each name against the installed fonts and skips
    /// any that are not found.
    /// </summary>
    internal class C1FontGroup
    {
        string _caption;
        string[] _fonts;
        public string Caption { get => _caption; set => _caption = value; }
        public string[] Fonts { get => _fonts; set => _fonts = value; }
    }
    internal class C1FontGroupCollection : List<C1FontGroup>
    {
        /// <summary>
        /// Exact, case-sensitive caption match; returns null when nothing matches.
        /// </summary>
        public C1FontGroup FindByCaption(string caption)
        {
            foreach (C1FontGroup fg in this)
                if (fg.Caption == caption) return fg;
            return null;
        }
    }
    /// <summary>
    /// Variable-height owner-drawn list of fonts, each row with an optional group caption band, a
    /// TrueType/OpenType icon and the name.
    /// </summary>
    internal class C1FontListBox : ListBox
    {
        private const int c_IconLeftOffset = 2;
        private const int c_IconRightOffset = 2;
        private const int c_FontTopOffset = 5;
        private const int c_FontBottomOffset = 5;
        private const int c_CaptionOffset = 2;
        /// <summary>
        /// Point size of the preview text, converted to pixels as size × dpi / 72; at 96 dpi that
        /// is 14 × 96 / 72 = 18.67, rounded to 19, passed as lfHeight -19 (negative selects
        /// character height in LOGFONT).
        /// </summary>
        private const int c_FontSize = 14;
        private const string c_SymbolFontPreviewText = "012ABC";
        /// <summary>
        /// Placeholder icon size; the static constructor replaces both values with the resource
        /// image's dimensions.
        /// </summary>
        private static int s_IconWidth = 16;
        private static int s_IconHeight = 16;
        private static Image s_TrueTypeImage = null;
        /// <summary>
        /// Groups shown above the full font list; changes to them appear only after FillItems runs
        /// again.
        /// </summary>
        internal C1FontGroupCollection _fontGroups = new C1FontGroupCollection();
        static C1FontListBox()
        {
            s_TrueTypeImage = InputUtil.GetImageFromResource("TrueType.png");
            s_IconWidth = s_TrueTypeImage.Width;
            s_IconHeight = s_TrueTypeImage.Height;
        }
        /// <summary>
        /// OwnerDrawVariable makes the box call OnMeasureItem per item; IntegralHeight is turned
        /// off so the control keeps its set height instead of trimming to whole rows.
        /// </summary>
        public C1FontListBox()
        {
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.IntegralHeight = false;
            if (this.Site == null) FillItems();
        }

        private IntPtr CreateItemFont(Item item, float dpi)
        {
            Win32.LOGFONT elf = new Win32.LOGFONT();
            elf.lfFaceName = item.Info.Name;
            elf.lfCharSet = 1;
            elf.lfHeight = -(int)Math.Round(C1FontListBox.c_FontSize * dpi / 72);
            elf.lfEscapement = 0;
            elf.lfWidth = 0;
            elf.lfOutPrecision = 0;
            elf.lfClipPrecision = 0;
            elf.lfPitchAndFamily = 0;
            elf.lfWeight = 400;
            if (item.Info.Styles.IndexOf(System.Drawing.FontStyle.Regular) == -1)
            {
                if (item.Info.Styles.IndexOf(System.Drawing.FontStyle.Bold) != -1)
                    elf.lfWeight = 700;
                else if (item.Info.Styles.IndexOf(System.Drawing.FontStyle.Italic) != -1)
                    elf.lfItalic = 1;
                else if (item.Info.Styles.IndexOf(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic) != -1)
                {
                    elf.lfWeight = 700;
                    elf.lfItalic = 1;
                }
            }
            return Win32.CreateFontIndirect(elf);
        }
        /// <summary>
        /// Picks a style in the fixed priority Regular, Bold, Italic, Bold|Italic, and falls back
        /// to Regular when the list holds none of them.
        /// </summary>
        private FontStyle GetItemFontStyle(Item item)
        {
            if (item.Info.Styles.IndexOf(FontStyle.Regular) != -1)
                return FontStyle.Regular;
            if (item.Info.Styles.IndexOf(FontStyle.Bold) != -1)
                return FontStyle.Bold;
            if (item.Info.Styles.IndexOf(FontStyle.Italic) != -1)
                return FontStyle.Italic;
            if (item.Info.Styles.IndexOf(FontStyle.Bold | FontStyle.Italic) != -1)
                return FontStyle.Bold | FontStyle.Italic;
            return FontStyle.Regular;
        }
        /// <summary>
        /// Scrolls rows of differing heights so that index comes into view. Example with client
        /// height 100, rows of 40 and index 5: the backward walk sums rows 5, 4 and 3 to 120, which
        /// exceeds 100, so TopIndex becomes 4 and rows 4 and 5 (80 pixels) are shown. With rows of
        /// 50 the sum stops at exactly 100 and TopIndex is again 4.
        /// </summary>
        private void MakeItemVisible(int index)
        {
            if (index == this.TopIndex) return;
            if (index < this.TopIndex)
            {
                this.TopIndex = index;
                return;
            }
            int h = this.ClientSize.Height;
            int lastHeight = 0;
            int i;
            for (i = this.TopIndex; i < this.Items.Count && i < index && lastHeight < h; ++i)
            {
                lastHeight += this.GetItemHeight(i);
            }
            // Returns early when the forward walk reached index before the summed heights of the
            // rows above it passed the client height.
            if ((i == index) && (lastHeight <= h)) return;
            i = index;
            lastHeight = this.GetItemHeight(i);
            // A row at least as tall as the client area can only be shown from its top, so it
            // becomes the top row.
            if (lastHeight >= h)
            {
                this.TopIndex = index;
                return;
            }
            --i;
            for (; i >= 0 && lastHeight < h; lastHeight += this.GetItemHeight(i), --i) ;
            if (lastHeight <= h)
                this.TopIndex = i + 1;
            else this.TopIndex = i + 2;
        }
        /// <summary>
        /// Only fonts that report a Regular style pass; FillItems and the font picker's constructor
        /// both apply this filter.
        /// </summary>
        internal bool CheckStyle(C1FontInfo fi)
        {
            return fi.Styles.Contains(FontStyle.Regular);
        }
        /// <summary>
        /// Height is the optional caption band plus the larger of the icon height and the font's
        /// cell height minus internal leading, plus 5 above and below. Example: tmHeight 22 and
        /// leading 3 give 19, which exceeds 16, so the row is 29 pixels, plus 4 + Font.Height with
        /// a caption. ItemHeight only ever grows to the largest row measured.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            Item item = (Item)Items[e.Index];
            e.ItemHeight = 0;
            if (!string.IsNullOrEmpty(item.Caption))
                e.ItemHeight += c_CaptionOffset + this.Font.Height + c_CaptionOffset;
            IntPtr hFont = CreateItemFont(item, e.Graphics.DpiY);
            IntPtr hdc = e.Graphics.GetHdc();
            IntPtr hFontOld = Win32.SelectObject(hdc, hFont);
            Win32.TEXTMETRIC tm = new Win32.TEXTMETRIC();
            Win32.GetTextMetrics(hdc, ref tm);
            e.ItemHeight += c_FontTopOffset + Math.Max(s_IconHeight, tm.tmHeight - tm.tmInternalLeading) + c_FontBottomOffset;
            // The previous font is selected back before DeleteObject, so the new font is no longer
            // selected into the DC when it is deleted.
            Win32.SelectObject(hdc, hFontOld);
            Win32.DeleteObject(hFont);
            e.Graphics.ReleaseHdc();
            if (this.ItemHeight < e.ItemHeight)
                this.ItemHeight = e.ItemHeight;
            base.OnMeasureItem(e);
        }
        /// <summary>
        /// Paints the caption band, the icon and the name. The caption area is excluded from the
        /// clip before DrawBackground, so the selection background does not cover it. Text is drawn
        /// with GDI on the raw HDC, and the focus rectangle is drawn only after the HDC is
        /// released, because the Graphics cannot draw while its HDC is held.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Item item = (Item)Items[e.Index];
            Rectangle r = Rectangle.Empty;
            Rectangle r1 = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 0);
            TextFormatFlags flags = (this.RightToLeft == RightToLeft.Yes) ? TextFormatFlags.RightToLeft : TextFormatFlags.Default;
            if (!string.IsNullOrEmpty(item.Caption))
            {
                r1.Height = c_CaptionOffset + this.Font.Height + c_CaptionOffset;
                e.Graphics.FillRectangle(SystemBrushes.Control, r1);
                // The caption text rectangle is the band grown by 2 on every side; r is later
                // reused for the icon, with all four fields overwritten.
                r = Rectangle.Inflate(r1, c_CaptionOffset, c_CaptionOffset);
                using (Font f = new Font(this.Font, FontStyle.Bold))
                {
                    TextRenderer.DrawText(e.Graphics,
                        item.Caption, f, r,
                        SystemColors.ControlText,
                        flags | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                }
                e.Graphics.ExcludeClip(r1);
            }
            Rectangle rect = new Rectangle();
            rect.X = e.Bounds.X;
            rect.Y = r1.Bottom;
            rect.Width = e.Bounds.Width;
            // Area left for the icon and name below the caption band; equal to the full bounds
            // when there is no caption.
            rect.Height = e.Bounds.Height - r1.Height;
            e.DrawBackground();
            Image img = null;
            if (item.Info.Type == FontType.TrueType || item.Info.Type == FontType.OpenType)
                img = s_TrueTypeImage;
            // In left-to-right layout the centering term (s_IconWidth - img.Width) / 2 is 0,
            // because s_IconWidth comes from this same image. In right-to-left layout X is
            // rect.Width - 4 - img.Width; with a width of 200 and a 16-pixel icon that is 180.
            if (img != null)
            {
                if (this.RightToLeft == RightToLeft.No)
                    r.X = rect.X + c_IconLeftOffset + (s_IconWidth - img.Width) / 2;
                else r.X = rect.Width - c_IconRightOffset - c_IconRightOffset - (s_IconWidth + img.Width) / 2;
                r.Y = rect.Y + (rect.Height - img.Height) / 2;
                r.Width = img.Width;
                r.Height = img.Height;
                e.Graphics.DrawImage(img, r);
            }
            float dpi = e.Graphics.DpiY;
            IntPtr hItemFont = CreateItemFont(item, dpi);
            IntPtr hdc = e.Graphics.GetHdc();
            // Selected rows use the highlight text colour; other rows use ForeColor. Transparent
            // mode keeps the background painted by DrawBackground.
            if ((e.State & DrawItemState.Selected) != 0)
                Win32.SetTextColor(hdc, ColorTranslator.ToWin32(SystemColors.HighlightText));
            else Win32.SetTextColor(hdc, ColorTranslator.ToWin32(this.ForeColor));
            Win32.SetBkMode(hdc, Win32.TRANSPARENT);
            IntPtr hOldFont = Win32.SelectObject(hdc, hItemFont);
            Size sz = new Size();
            // Name width measured in the item's own font; only the charset-2 branch uses it, to
            // limit the name's width.
            Win32.GetTextExtentPoint32(hdc, item.Info.Name, item.Info.Name.Length, ref sz);
            // For a font whose only charset has the value 2, the name is drawn in the list box's
            // own face at the same size. The fixed preview string then follows in the item font,
            // which is back in the DC once hOldFont1 is restored.
            if ((item.Info.Charsets.Count == 1) && (item.Info.Charsets[0] == 2))
            {
                Win32.LOGFONT elf = new Win32.LOGFONT();
                elf.lfFaceName = this.Font.Name;
                elf.lfCharSet = Win32.DEFAULT_CHARSET;
                elf.lfHeight = -(int)Math.Round(C1FontListBox.c_FontSize * dpi / 72);
                elf.lfEscapement = 0;
                elf.lfWidth = 0;
                elf.lfOutPrecision = 0;
                elf.lfClipPrecision = 0;
                elf.lfPitchAndFamily = 0;
                elf.lfWeight = 400;
                IntPtr hFont = Win32.CreateFontIndirect(elf);
                IntPtr hOldFont1 = Win32.SelectObject(hdc, hFont);
                Win32.RECT rc;
                rc.top = rect.Y;
                rc.bottom = rect.Bottom;
                if (this.RightToLeft == RightToLeft.No)
                {
                    rc.left = rect.X + c_IconLeftOffset + s_IconWidth + c_IconRightOffset;
                    rc.right = Math.Min(rc.left + sz.Width, rect.Right - c_IconRightOffset);
                    Win32.DrawText(hdc, item.Info.Name, item.Info.Name.Length, ref rc, Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_END_ELLIPSIS);
                    Win32.SelectObject(hdc, hOldFont1);
                    Win32.DeleteObject(hFont);
                    rc.left = rc.right;
                    rc.right = rect.Right - c_IconRightOffset;
                    Win32.DrawText(hdc, c_SymbolFontPreviewText, c_SymbolFontPreviewText.Length, ref rc, Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_RIGHT | Win32.DT_END_ELLIPSIS);
                }
                else
                {
                    // Right-to-left mirror: the name ends left of the icon and starts no further
                    // left than the left margin, and the preview fills the space to its left.
                    rc.right = rect.Width - c_IconRightOffset - s_IconWidth - (c_IconLeftOffset + c_IconRightOffset);
                    rc.left = Math.Max(rect.X + c_IconLeftOffset, rc.right - sz.Width);
                    Win32.DrawText(hdc, item.Info.Name, item.Info.Name.Length, ref rc, Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_RIGHT | Win32.DT_END_ELLIPSIS);
                    Win32.SelectObject(hdc, hOldFont1);
                    Win32.DeleteObject(hFont);
                    rc.right = rc.left;
                    rc.left = rect.X + c_IconLeftOffset;
                    Win32.DrawText(hdc, c_SymbolFontPreviewText, c_SymbolFontPreviewText.Length, ref rc, Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_END_ELLIPSIS);
                }
            }
            else
            {
                // All other fonts: the name alone, drawn in its own face in the area beside the
                // icon, with an ellipsis if it is too wide.
                Win32.RECT rc;
                rc.top = rect.Y;
                rc.bottom = rect.Bottom;
                if (this.RightToLeft == RightToLeft.No)
                {
                    rc.left = rect.X + c_IconLeftOffset + s_IconWidth + c_IconRightOffset;
                    rc.right = rect.Right - c_IconRightOffset;
                    Win32.DrawText(hdc, item.Info.Name, item.Info.Name.Length, ref rc, Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_END_ELLIPSIS);
                }
                else
                {
                    rc.left = rect.X;
                    rc.right = rect.Width - c_IconRightOffset - s_IconWidth - (c_IconLeftOffset + c_IconRightOffset);
                    Win32.DrawText(hdc, item.Info.Name, item.Info.Name.Length, ref rc, Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_RIGHT | Win32.DT_END_ELLIPSIS);
                }
            }
            // Restores the original font, frees the item font and releases the HDC in that order,
            // before any further Graphics drawing.
            Win32.SelectObject(hdc, hOldFont);
            Win32.DeleteObject(hItemFont);
            e.Graphics.ReleaseHdc();
            if ((e.State & DrawItemState.Focus) != 0)
                ControlPaint.DrawFocusRectangle(e.Graphics, rect);
            base.OnDrawItem(e);
        }
        /// <summary>
        /// List entry; Caption is set only on the first entry of each group and on the first
        /// filtered installed font that follows group entries.
        /// </summary>
        private class Item
        {
            public string Caption = null;
            public C1FontInfo Info;
        }
        public void FillItems()
        {
            this.BeginUpdate();
            this.Items.Clear();
            for (int i = 0; i < this._fontGroups.Count; ++i)
            {
                C1FontGroup fg = (C1FontGroup)this._fontGroups[i];
                if (fg.Fonts != null)
                {
                    bool UsedAdded = false;
                    foreach (string name in fg.Fonts)
                    {
                        C1FontInfo fi = C1FontInfoCollection.InstalledFonts.FindByName(name);
                        if ((fi != null) && this.CheckStyle(fi))
                        {
                            Item item = new Item();
                            item.Info = fi;
                            if (!UsedAdded)
                            {
                                item.Caption = fg.Caption;
                                UsedAdded = true;
                            }
                            this.Items.Add(item);
                        }
                    }
                }
            }
            int groupItemCount = this.Items.Count;
            for (int i = 0; i < C1FontInfoCollection.InstalledFonts.Count; ++i)
            {
                C1FontInfo fi = C1FontInfoCollection.InstalledFonts[i];
                // Each FontTypes flag admits one kind of font; when a flag is cleared, that kind
                // is excluded. Example: TrueType | VariableSize keeps only variable-pitch TrueType
                // fonts and drops raster, OpenType and fixed-size ones.
                if ((this.CheckStyle(fi)) &&
                    (((this._fontTypes & FontTypes.FixedSize) != 0 || !fi.FixedSize)) &&
                    ((this._fontTypes & FontTypes.VariableSize) != 0 || fi.FixedSize) &&
                    ((this._fontTypes & FontTypes.Raster) != 0 || fi.Type != FontType.Raster) &&
                    ((this._fontTypes & FontTypes.TrueType) != 0 || fi.Type != FontType.TrueType) &&
                    ((this._fontTypes & FontTypes.OpenType) != 0 || fi.Type != FontType.OpenType))
                {
                    Item item = new Item();
                    item.Info = fi;
                    // The "all fonts" caption is added to the first installed font that passes
                    // the filter when group items precede it.
                    if ((this.Items.Count == groupItemCount) && (groupItemCount > 0))
                        item.Caption = C1.Win.GaldaZo.Localization.Strings.FontPickerUIStrings.AllFonts;
                    this.Items.Add(item);
                }
            }
            this.EndUpdate();
        }
        /// <summary>
        /// Defaults to All; the setter rebuilds the items only when the value actually changes.
        /// </summary>
        FontTypes _fontTypes = FontTypes.All;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1FontGroupCollection FontGroups => _fontGroups;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public FontTypes FontTypes
        {
            get
            {
                return this._fontTypes;
            }
            set
            {
                if (this._fontTypes == value) return;
                this._fontTypes = value;
                FillItems();
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectedFontName
        {
            // Returns an empty string, never null, when no row is selected.
            get
            {
                int i = this.SelectedIndex;
                if (i >= 0 && i < this.Items.Count)
                    return ((Item)this.Items[i]).Info.Name;
                return "";
            }
            // Null or empty clears the selection. Otherwise the first row whose name matches
            // exactly (ordinal, case-sensitive) is selected and scrolled into view, so a font
            // listed in a group is found there before its copy in the full list. No match leaves
            // the selection unchanged.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.SelectedIndex = -1;
                    return;
                }
                for (int i = 0; i < this.Items.Count; ++i)
                {
                    if (string.Compare(((Item)this.Items[i]).Info.Name, value, CultureInfo.InvariantCulture, CompareOptions.Ordinal) == 0)
                    {
                        this.SelectedIndex = i;
                        this.MakeItemVisible(i);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Hides the inherited item collection from the designer and IntelliSense, since rows are
        /// built by FillItems.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ObjectCollection Items => base.Items;
    }
}
