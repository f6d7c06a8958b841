/*
 * Builds a cached list of installed font families from GDI and shows them in an owner-drawn list
 * box, each family drawn in its own face. InstalledFonts.Shared enumerates fonts once through the
 * nested FontEnumerator: a first pass collects face names, kinds, pitch and character sets, and a
 * second pass per face collects styles. FontPicker.RebuildItems lists the Groups entries first and
 * then every installed family that passes Filter, keeping only families with a Regular style.
 * OnMeasureItem and OnDrawItem each create a temporary GDI font for the item's face, select it
 * into the device context, and restore and delete it before returning the context.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Win;
using System.Drawing.Design;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;

/// <summary>
/// Describes one font face. Several enumeration callbacks fill it in: CharSets and Styles gather
/// distinct values across callbacks and are never null, because the lists are created with the
/// object.
/// </summary>
internal class FontFamilyInfo
{
    private string _faceName;
    private ClipMode _kind;
    private bool _fixedPitch;
    private ResizeOptions _orientation;
    private System.Collections.Generic.List<FontStyle> _styles = new System.Collections.Generic.List<FontStyle>();
    private System.Collections.Generic.List<byte> _charsets = new System.Collections.Generic.List<byte>();

    public string FaceName
    {
        get { return _faceName; }
        set { _faceName = value; }
    }
    public ClipMode Kind
    {
        get { return _kind; }
        set { _kind = value; }
    }
    public bool IsFixedPitch
    {
        get { return _fixedPitch; }
        set { _fixedPitch = value; }
    }
    public ResizeOptions Orientation
    {
        get { return _orientation; }
        set { _orientation = value; }
    }
    public System.Collections.Generic.List<byte> CharSets
    {
        get { return _charsets; }
    }
    public System.Collections.Generic.List<FontStyle> Styles
    {
        get { return _styles; }
    }
}

/// <summary>
/// Installed font families, sorted case-insensitively by face name once enumeration finishes.
/// </summary>
internal class InstalledFonts : System.Collections.Generic.List<FontFamilyInfo>
{
    private static InstalledFonts _shared;

    /// <summary>
    /// Linear, case-insensitive scan that returns the first match, or null when no face matches.
    /// </summary>
    public FontFamilyInfo FindByName(string faceName)
    {
        foreach (FontFamilyInfo item in this)
        {
            if (string.Compare(item.FaceName, faceName, true) == 0)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Enumerates fonts lazily on first access, under a lock so concurrent first calls run the
    /// enumeration only once. _shared is only assigned here, so fonts installed later don't appear
    /// in the cached list.
    /// </summary>
    public static InstalledFonts Shared
    {
        get
        {
            lock (typeof(InstalledFonts))
            {
                if (_shared == null)
                    _shared = FontEnumerator.Instance.EnumerateFonts();
                return _shared;
            }
        }
    }

    /// <summary>
    /// Holds _hdc and _list as instance fields because the GDI callbacks receive no other context.
    /// Only the single Instance exists, and Shared calls it under its lock.
    /// </summary>
    private class FontEnumerator
    {
        public static readonly FontEnumerator Instance = new FontEnumerator();

        private IntPtr _hdc;
        private InstalledFonts _list;

        /// <summary>
        /// First-pass callback, called once per face and character set. Entries whose names start
        /// with "@" are merged into the plain face name, so both forms map to one record. Returning
        /// 1 tells EnumFontFamiliesEx to continue.
        /// </summary>
        private int EnumFontFamiliesProc(ref Win32.ENUMLOGFONTEX lpelfe, ref Win32.NEWTEXTMETRICEX lpntme, uint FontType, int lParam)
        {
            string name = lpelfe.elfLogFont.lfFaceName;
            if (name.StartsWith("@"))
                name = name.Substring(1);

            // The first callback for a name creates the record. Later callbacks for the same face
            // only update Orientation and add character sets.
            FontFamilyInfo record = _list.FindByName(name);
            if (record == null)
            {
                record = new FontFamilyInfo();
                record.FaceName = name;

                if (0 != (FontType & Win32.TRUETYPE_FONTTYPE))
                {
                    // PostScript or TrueType OpenType outlines
                    if (0 != (lpntme.ntmTm.ntmFlags & 0x60000u))
                        record.Kind = ClipMode.Wrap;
                    else
                        record.Kind = ClipMode.Clip;
                }
                else
                    record.Kind = ClipMode.None;

                // IsFixedPitch is true when the TMPF_FIXED_PITCH bit is clear.
                record.IsFixedPitch = (lpntme.ntmTm.tmPitchAndFamily & Win32.TMPF_FIXED_PITCH) == 0;

                _list.Add(record);
            }

            // Tests the raw face name, because the local name has already had the "@" removed.
            if (lpelfe.elfLogFont.lfFaceName.StartsWith("@"))
                record.Orientation |= ResizeOptions.Resizable;
            else
                record.Orientation = ResizeOptions.None;

            // Adds each character set once. Every record therefore holds at least one entry, which
            // EnumerateFonts relies on when it reads CharSets[0].
            if (record.CharSets.IndexOf(lpelfe.elfLogFont.lfCharSet) == -1)
                record.CharSets.Add(lpelfe.elfLogFont.lfCharSet);

            return 1;
        }

        /// <summary>
        /// Second-pass callback for the face named in the query. It maps the ntmFlags bits to a
        /// FontStyle and records each distinct style. When the tested 0x40 bit is set, the face
        /// counts as Regular.
        /// </summary>
        private int EnumFontStylesProc(ref Win32.ENUMLOGFONTEX lpelfe, ref Win32.NEWTEXTMETRICEX lpntme, uint FontType, int lParam)
        {
            FontFamilyInfo record = _list.FindByName(lpelfe.elfLogFont.lfFaceName);
            if (record != null)
            {
                FontStyle style = FontStyle.Regular;
                // not a regular face
                if (0 == (lpntme.ntmTm.ntmFlags & 0x40u))
                {
                    if (0 != (lpntme.ntmTm.ntmFlags & Win32.NTM_BOLD))
                        style |= FontStyle.Bold;
                    if (0 != (lpntme.ntmTm.ntmFlags & Win32.NTM_ITALIC))
                        style |= FontStyle.Italic;
                }

                if (record.Styles.IndexOf(style) == -1)
                    record.Styles.Add(style);
            }

            return 1;
        }

        /// <summary>
        /// Runs the two enumeration passes on a screen device context. The second pass must follow
        /// the first, because it loops over the records the first pass created.
        /// </summary>
        public InstalledFonts EnumerateFonts()
        {
            _list = new InstalledFonts();
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                _hdc = g.GetHdc();

                Win32.LOGFONT lf = new Win32.LOGFONT();

                // A null face name with DEFAULT_CHARSET asks GDI for every face in every character
                // set.
                lf.lfFaceName = null;
                lf.lfCharSet = Win32.DEFAULT_CHARSET;
                // Note: we ignore style and charset criteria
                Win32.EnumFontFamiliesEx(_hdc, lf,
                    new Win32.EnumFontExDelegate2(EnumFontFamiliesProc),
                    IntPtr.Zero, 0);

                // Queries each face again, restricted to its first recorded character set, so that
                // EnumFontStylesProc receives that face's individual styles.
                foreach (FontFamilyInfo item in _list)
                {
                    lf.lfFaceName = item.FaceName;
                    lf.lfCharSet = item.CharSets[0];
                    Win32.EnumFontFamiliesEx(_hdc, lf,
                        new Win32.EnumFontExDelegate2(EnumFontStylesProc),
                        IntPtr.Zero, 0);
                }

                // The HDC is released before the Graphics is disposed, so GetHdc and ReleaseHdc
                // stay paired.
                g.ReleaseHdc();
            }

            _list.Sort(FontFamilyNameComparer.Instance);

            return _list;
        }

        private class FontFamilyNameComparer : System.Collections.Generic.IComparer<FontFamilyInfo>
        {
            public static readonly FontFamilyNameComparer Instance = new FontFamilyNameComparer();

            #region IComparer<FontFamilyInfo> Members

            int System.Collections.Generic.IComparer<FontFamilyInfo>.Compare(FontFamilyInfo x, FontFamilyInfo y)
            {
                return string.Compare(x.FaceName, y.FaceName, true);
            }

            #endregion
        }
    }
}

/// <summary>
/// A named group of face names that FontPicker lists ahead of all fonts. Fonts may be null, and
/// RebuildItems then skips the group.
/// </summary>
internal class FontGroup
{
    private string _name;
    private string[] _fonts;

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }
    public string[] Fonts
    {
        get { return _fonts; }
        set { _fonts = value; }
    }
}

internal class FontGroupList : System.Collections.Generic.List<FontGroup>
{
    /// <summary>
    /// Exact, case-sensitive name match. Returns the first group found, or null.
    /// </summary>
    public FontGroup FindGroup(string name)
    {
        foreach (FontGroup item in this)
        {
            if (item.Name == name)
                return item;
        }
        return null;
    }
}

/// <summary>
/// Represents a list box that displays the installed font families.
/// </summary>
internal class FontPicker : ListBox
{
    #region Constructors

    /// <summary>
    /// Sets 16×16 defaults, then replaces them with the actual size of the TrueType icon, which
    /// fixes the column reserved for icons.
    /// </summary>
    static FontPicker()
    {
        _imageWidth = 16;
        _imageHeight = 16;
        _tttIcon = InputUtil.GetImageFromResource("TrueType.png");
        _imageWidth = _tttIcon.Width;
        _imageHeight = _tttIcon.Height;
    }

    /// <summary>
    /// Constructs a FontPicker instance using default property values.
    /// </summary>
    public FontPicker()
        : base()
    {
        this.DrawMode = DrawMode.OwnerDrawVariable;
        this.IntegralHeight = false;
        // Fills the list right away only when the control has no Site.
        if (this.Site == null)
            RebuildItems();
    }
    #endregion

    #region Members

    private const int _outerMargin = 2; // width of outer margin around each item
    private const int _innerMargin = 5; // width of inner margin around each item
    private const int _faceNameSep = 2; // width between images and face names
    private const string _latinExt = "\x30\x31\x32\x41\x42\x43"; // 012ABC
    private const int _glyphHeight = 14;

    /// <summary>
    /// Width of the icon column. Text positions offset by it even for items drawn without an icon,
    /// so face names stay aligned.
    /// </summary>
    private static readonly int _imageWidth;
    private static readonly int _imageHeight;
    private static readonly Image _tttIcon;

    private MaskOptions _filter = MaskOptions.All;
    /// <summary>
    /// Changes to this list take effect only after RebuildItems is called.
    /// </summary>
    internal FontGroupList groups = new FontGroupList();

    /// <summary>
    /// Creates a GDI font for previewing a family at a fixed 14-point size. The caller must select
    /// it out and DeleteObject it. For example, at 96 DPI: 14 × 96 / 72 = 18.67, which rounds to
    /// 19, giving lfHeight -19. A negative height asks GDI to match character height rather than
    /// cell height.
    /// </summary>
    private IntPtr CreateScriptFont(FontItem item, float dpiY)
    {
        Win32.LOGFONT font = new Win32.LOGFONT();
        font.lfFaceName = item.Family.FaceName;
        font.lfCharSet = Win32.DEFAULT_CHARSET;
        font.lfHeight = -(int)Math.Round((_glyphHeight * dpiY / 72));
        font.lfEscapement = 0;
        font.lfWidth = 0;
        font.lfOutPrecision = Win32.OUT_DEFAULT_PRECIS;
        font.lfClipPrecision = Win32.CLIP_DEFAULT_PRECIS;
        font.lfPitchAndFamily = 0;
        font.lfWeight = Win32.FW_NORMAL;
        // Falls back to bold or italic only when the family has no Regular style, so that GDI
        // picks an existing face.
        if (item.Family.Styles.IndexOf(FontStyle.Regular) == -1)
        {
            if (item.Family.Styles.IndexOf(FontStyle.Bold) != -1)
                font.lfWeight = Win32.FW_BOLD;
            else if (item.Family.Styles.IndexOf(FontStyle.Italic) != -1)
                font.lfItalic = 1;
            else if (item.Family.Styles.IndexOf(FontStyle.Bold | FontStyle.Italic) != -1)
            {
                font.lfWeight = Win32.FW_BOLD;
                font.lfItalic = 1;
            }
        }
        return Win32.CreateFontIndirect(font);
    }

    /// <summary>
    /// Picks a style in the order Regular, Bold, Italic, Bold|Italic, and returns Regular when none
    /// of them is recorded.
    /// </summary>
    private FontStyle GetBestStyle(FontItem item)
    {
        if (item.Family.Styles.IndexOf(FontStyle.Regular) != -1)
            return FontStyle.Regular;

        if (item.Family.Styles.IndexOf(FontStyle.Bold) != -1)
            return FontStyle.Bold;

        if (item.Family.Styles.IndexOf(FontStyle.Italic) != -1)
            return FontStyle.Italic;

        if (item.Family.Styles.IndexOf(FontStyle.Bold | FontStyle.Italic) != -1)
            return FontStyle.Bold | FontStyle.Italic;

        return FontStyle.Regular;
    }

    /// <summary>
    /// Scrolls as little as possible so that the item at value comes into view, despite items
    /// having different heights. Moving up just sets TopIndex.
    /// </summary>
    private void SetItemTopIndex(int value)
    {
        if (value == this.TopIndex)
            return;

        if (value < this.TopIndex)
        {
            this.TopIndex = value;
        }
        else
        {
            int visibleAmount = this.ClientSize.Height;
            int amount = 0;

            int i = this.TopIndex;
            // Adds up the heights from the current top down to value. If value is reached within
            // the client height, nothing changes.
            while (i < this.Items.Count && i < value && amount < visibleAmount)
            {
                amount += this.GetItemHeight(i);
                i++;
            }

            if (i == value && amount <= visibleAmount)
                return;

            // Otherwise the method walks upward from value until the heights fill the client area.
            // For example, with a client height of 100, items 30 high and value 10, the heights
            // add to 120 at i = 6, so TopIndex becomes 8 and items 8–10 fill 90 pixels.
            i = value;
            amount = this.GetItemHeight(i);
            // An item at least as tall as the client area simply becomes the top item.
            if (amount >= visibleAmount)
            {
                this.TopIndex = value;
                return;
            }

            i--;
            while (i >= 0 && amount < visibleAmount)
            {
                amount += this.GetItemHeight(i);
                i--;
            }

            this.TopIndex = amount <= visibleAmount ? i + 1 : i + 2;
        }
    }

    internal bool HasRegularStyle(FontFamilyInfo record)
    {
        return record.Styles.Contains(FontStyle.Regular);
    }

    /// <summary>
    /// Provides custom measuring for each list item. 
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMeasureItem(MeasureItemEventArgs e)
    {
        // Height = optional header (2 × _outerMargin + Font.Height, e.g. 4 + 13 = 17) +
        // _innerMargin + the larger of the icon height and the glyph height without internal
        // leading + _innerMargin.
        FontItem item = (FontItem)this.Items[e.Index];

        e.ItemHeight = 0;

        if (!String.IsNullOrEmpty(item.GroupLabel))
            e.ItemHeight += 2 * _outerMargin + this.Font.Height;

        // Measures with the same preview font that OnDrawItem uses, so the measured and drawn
        // sizes agree.
        IntPtr hscript = this.CreateScriptFont(item, e.Graphics.DpiY);
        IntPtr hdc = e.Graphics.GetHdc();
        IntPtr oldFont = Win32.SelectObject(hdc, hscript);
        Win32.TEXTMETRIC tm = new Win32.TEXTMETRIC();
        Win32.GetTextMetrics(hdc, ref tm);
        e.ItemHeight += _innerMargin + Math.Max(_imageHeight, tm.tmHeight - tm.tmInternalLeading) + _innerMargin;
        Win32.SelectObject(hdc, oldFont);
        Win32.DeleteObject(hscript);
        e.Graphics.ReleaseHdc();

        // Keeps ItemHeight at the largest measured height seen so far.
        if (this.ItemHeight < e.ItemHeight)
            this.ItemHeight = e.ItemHeight;

        base.OnMeasureItem(e);
    }

    /// <summary>
    /// Provides custom drawing for each list item. 
    /// </summary>
    /// <param name="e"></param>
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        // Draws the optional group header, then the icon, the face name in its own font and the
        // focus rectangle, mirroring the positions when RightToLeft is Yes.
        FontItem item = (FontItem)this.Items[e.Index];

        Rectangle textArea = Rectangle.Empty;
        Rectangle headerArea = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 0);

        TextFormatFlags textFormat = this.RightToLeft == RightToLeft.Yes ? TextFormatFlags.Right : TextFormatFlags.Left;

        if (!String.IsNullOrEmpty(item.GroupLabel))
        {
            headerArea.Height = 2 * _outerMargin + this.Font.Height;
            e.Graphics.FillRectangle(SystemBrushes.Control, headerArea);

            textArea = Rectangle.Inflate(headerArea, _outerMargin, _outerMargin);
            using (Font boldFont = new Font(this.Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(e.Graphics, item.GroupLabel, boldFont, textArea, SystemColors.ControlText, textFormat | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
            // Excluding the header from the clip keeps e.DrawBackground, which fills all of
            // e.Bounds, from painting over the header.
            e.Graphics.ExcludeClip(headerArea);
        }

        Rectangle itemArea = new Rectangle();
        itemArea.X = e.Bounds.X;
        itemArea.Y = headerArea.Bottom;
        itemArea.Width = e.Bounds.Width;
        itemArea.Height = e.Bounds.Height - headerArea.Height;

        e.DrawBackground();

        Image image = null;

        // Only the Clip and Wrap kinds, which the enumerator assigns to TrueType-flagged fonts,
        // get the icon.
        if (item.Family.Kind == ClipMode.Clip || item.Family.Kind == ClipMode.Wrap)
        {
            image = _tttIcon;
        }

        if (image != null)
        {
            if (this.RightToLeft == RightToLeft.No)
                textArea.X = itemArea.X + _outerMargin + (_imageWidth - image.Width) / 2;
            else
                textArea.X = itemArea.Width - _outerMargin - _faceNameSep - (_imageWidth + image.Width) / 2;

            textArea.Y = itemArea.Y + (itemArea.Height - image.Height) / 2;
            textArea.Width = image.Width;
            textArea.Height = image.Height;

            e.Graphics.DrawImage(image, textArea);
        }

        float dpiX = e.Graphics.DpiY;
        IntPtr hscript = this.CreateScriptFont(item, dpiX);
        // From here until ReleaseHdc, text is drawn through raw GDI on the HDC. Graphics calls
        // come only after the HDC is released.
        IntPtr hdc = e.Graphics.GetHdc();
        if ((e.State & DrawItemState.Selected) != 0)
            Win32.SetTextColor(hdc, System.Drawing.ColorTranslator.ToWin32(SystemColors.HighlightText));
        else
            Win32.SetTextColor(hdc, System.Drawing.ColorTranslator.ToWin32(this.ForeColor));
        Win32.SetBkMode(hdc, Win32.TRANSPARENT);
        IntPtr oldFont = Win32.SelectObject(hdc, hscript);

        Size size = new Size();
        // Measures the face name in the preview font. The symbol branch uses this width to size
        // the name's rectangle.
        Win32.GetTextExtentPoint32(hdc, item.Family.FaceName, item.Family.FaceName.Length, ref size);

        // A family whose only character set is SYMBOL_CHARSET can't render its own name readably.
        // The name is drawn in the control's font, and the _latinExt sample follows it in the
        // symbol face.
        if (item.Family.CharSets.Count == 1 && item.Family.CharSets[0] == Win32.SYMBOL_CHARSET)
        {
            IntPtr hlatin = Win32.CreateFontIndirect(new Win32.LOGFONT()
            {
                lfFaceName = this.Font.Name,
                lfCharSet = Win32.DEFAULT_CHARSET,
                lfHeight = -(int)Math.Round((_glyphHeight * dpiX / 72)),
                lfEscapement = 0,
                lfWidth = 0,
                lfOutPrecision = Win32.OUT_DEFAULT_PRECIS,
                lfClipPrecision = Win32.CLIP_DEFAULT_PRECIS,
                lfPitchAndFamily = 0,
                lfWeight = Win32.FW_NORMAL
            });

            // olatin is the preview font that was selected before. Restoring it after drawing the
            // name makes the sample string render in the symbol face.
            IntPtr olatin = Win32.SelectObject(hdc, hlatin);

            Win32.RECT r1 = new Win32.RECT();
            r1.top = itemArea.Y;
            r1.bottom = itemArea.Bottom;
            if (this.RightToLeft == RightToLeft.No)
            {
                r1.left = itemArea.X + _outerMargin + _imageWidth + _faceNameSep;
                r1.right = Math.Min(r1.left + size.Width, itemArea.Right - _outerMargin);
                Win32.DrawText(hdc, item.Family.FaceName, item.Family.FaceName.Length, ref r1, (uint)(Win32.UINT.DT_END_ELLIPSIS | Win32.UINT.DT_SINGLELINE | Win32.UINT.DT_VCENTER));

                Win32.SelectObject(hdc, olatin);
                Win32.DeleteObject(hlatin);

                // The sample fills the space between the end of the name and the right margin,
                // right-aligned. In the RTL branch it fills the left side.
                r1.left = r1.right;
                r1.right = itemArea.Right - _outerMargin;
                Win32.DrawText(hdc, _latinExt, _latinExt.Length, ref r1, (uint)(Win32.UINT.DT_END_ELLIPSIS | Win32.UINT.DT_SINGLELINE | Win32.UINT.DT_VCENTER | Win32.UINT.DT_RIGHT));
            }
            else // FlowDirection is RTL
            {
                r1.right = itemArea.Width - _outerMargin - _imageWidth - 2 * _faceNameSep;
                r1.left = Math.Max(itemArea.X + _outerMargin, r1.right - size.Width);
                Win32.DrawText(hdc, item.Family.FaceName, item.Family.FaceName.Length, ref r1, (uint)(Win32.UINT.DT_END_ELLIPSIS | Win32.UINT.DT_SINGLELINE | Win32.UINT.DT_VCENTER | Win32.UINT.DT_RIGHT));

                Win32.SelectObject(hdc, olatin);
                Win32.DeleteObject(hlatin);

                r1.right = r1.left;
                r1.left = itemArea.X + _outerMargin;
                Win32.DrawText(hdc, _latinExt, _latinExt.Length, ref r1, (uint)(Win32.UINT.DT_END_ELLIPSIS | Win32.UINT.DT_SINGLELINE | Win32.UINT.DT_VCENTER));
            }
        }
        else
        {
            Win32.RECT r1 = new Win32.RECT();
            r1.top = itemArea.Y;
            r1.bottom = itemArea.Bottom;
            if (this.RightToLeft == RightToLeft.No)
            {
                r1.left = itemArea.X + _outerMargin + _imageWidth + _faceNameSep;
                r1.right = itemArea.Right - _outerMargin;
                Win32.DrawText(hdc, item.Family.FaceName, item.Family.FaceName.Length, ref r1, (uint)(Win32.UINT.DT_END_ELLIPSIS | Win32.UINT.DT_SINGLELINE | Win32.UINT.DT_VCENTER));
            }
            else // FlowDirection is RTL
            {
                r1.left = itemArea.X;
                r1.right = itemArea.Width - _outerMargin - _imageWidth - 2 * _faceNameSep;
                Win32.DrawText(hdc, item.Family.FaceName, item.Family.FaceName.Length, ref r1, (uint)(Win32.UINT.DT_END_ELLIPSIS | Win32.UINT.DT_SINGLELINE | Win32.UINT.DT_VCENTER | Win32.UINT.DT_RIGHT));
            }
        }

        // Restores the original font, deletes the preview font and releases the HDC in that order,
        // so no GDI font leaks and no selected font is deleted.
        Win32.SelectObject(hdc, oldFont);
        Win32.DeleteObject(hscript);
        e.Graphics.ReleaseHdc();

        if ((e.State & DrawItemState.Focus) != 0)
            ControlPaint.DrawFocusRectangle(e.Graphics, itemArea);

        base.OnDrawItem(e);
    }

    /// <summary>
    /// Rebuilds the list of font items.
    /// </summary>
    public void RebuildItems()
    {
        // Rebuilds the whole item list between BeginUpdate and EndUpdate. Group entries come
        // first, and the first font found in each group carries the group name as its header. A
        // face may appear both in a group and in the full list.
        BeginUpdate();

        Items.Clear();

        for (int i = 0; i < groups.Count; i++)
        {
            FontGroup group = groups[i];
            if (group.Fonts != null)
            {
                bool firstItem = false;
                foreach (String name in group.Fonts)
                {
                    FontFamilyInfo record = InstalledFonts.Shared.FindByName(name);
                    // Names that aren't installed, or families without a Regular style, are
                    // skipped silently. A group whose fonts are all skipped gets no header.
                    if (record != null && HasRegularStyle(record))
                    {
                        FontItem item = new FontItem();
                        item.Family = record;
                        if (!firstItem)
                        {
                            item.GroupLabel = group.Name;
                            firstItem = true;
                        }
                        Items.Add(item);
                    }
                }
            }
        }

        bool firstFont = false;
        for (int i = 0; i < InstalledFonts.Shared.Count; i++)
        {
            FontFamilyInfo record = InstalledFonts.Shared[i];
            if (!HasRegularStyle(record))
                continue;
            // Each Filter flag admits one category, and a family is dropped if any matching flag
            // is clear: Hidden admits fixed pitch, Trim variable pitch, Prompt non-TrueType,
            // Literal Clip and Password Wrap.
            if ((_filter & MaskOptions.Hidden) == 0 && record.IsFixedPitch)
                continue;
            if ((_filter & MaskOptions.Trim) == 0 && !record.IsFixedPitch)
                continue;
            if ((_filter & MaskOptions.Prompt) == 0 && record.Kind == ClipMode.None)
                continue;
            if ((_filter & MaskOptions.Literal) == 0 && record.Kind == ClipMode.Clip)
                continue;
            if ((_filter & MaskOptions.Password) == 0 && record.Kind == ClipMode.Wrap)
                continue;

            FontItem item = new FontItem();
            item.Family = record;
            if (!firstFont)
            {
                // The "all fonts" header appears only when group items come before it.
                if (Items.Count > 0)
                    item.GroupLabel = Strings.FontPickerUIStrings.AllFonts;
                firstFont = true;
            }
            Items.Add(item);
        }

        EndUpdate();
    }

    /// <summary>
    /// Gets the collection of font groups listed before all fonts.
    /// </summary>
    [
    Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public FontGroupList Groups
    {
        get { return groups; }
    }

    /// <summary>
    /// Gets or sets the flags indicating which font families should
    /// be displayed.
    /// </summary>
    [
    Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public MaskOptions Filter
    {
        get { return _filter; }
        // Setting the same value doesn't rebuild. Any change rebuilds the list and discards the
        // current selection.
        set
        {
            if (_filter == value)
                return;

            _filter = value;
            RebuildItems();
        }
    }

    /// <summary>
    /// Gets or sets the currently selected font face name. 
    /// </summary>
    [
    Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public string SelectedFontName
    {
        get
        {
            // Returns an empty string, never null, when nothing is selected.
            int index = this.SelectedIndex;
            if (index >= 0 && index < this.Items.Count)
                return ((FontItem)this.Items[index]).Family.FaceName;
            return "";
        }
        set
        {
            // A null or empty value clears the selection. A name with no match leaves the
            // selection unchanged.
            if (string.IsNullOrEmpty(value))
            {
                this.SelectedIndex = -1;
                return;
            }

            for (int i = 0; i < this.Items.Count; i++)
            {
                // Ordinal, case-sensitive comparison, unlike InstalledFonts.FindByName. The first
                // match wins, which may be a group entry, and SetItemTopIndex then scrolls it into
                // view.
                if (string.Compare(((FontItem)this.Items[i]).Family.FaceName, value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.CompareOptions.Ordinal) == 0)
                {
                    this.SelectedIndex = i;
                    this.SetItemTopIndex(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Gets the collection of items contained in this FontPicker. 
    /// </summary>
    [
    Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public new FontPicker.ObjectCollection Items
    {
        // Hides the base Items from the designer and from IntelliSense, but returns the same base
        // collection.
        get
        {
            return base.Items;
        }
    }

    /// <summary>
    /// One list row. GroupLabel is set only on rows that begin a section, and both draw and measure
    /// add a header band for it.
    /// </summary>
    private class FontItem
    {
        public string GroupLabel;
        public FontFamilyInfo Family;
    }

    #endregion
}
