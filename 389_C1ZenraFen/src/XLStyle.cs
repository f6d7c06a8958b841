// The cell style (XF record) of the workbook library and the color and number format helpers the
// library's files call on it. Written from its callers (C1XLBook, XLSheet, XLCell, XLCellRange, the
// binary and Open XML readers and writers, conditional formatting): no part of the library declared
// it. The XF record layout, the default palette and the default theme colors are the file formats'.
using System;
using System.Collections.Generic;
#if WINDOWS_UWP
using Color = Windows.UI.Color;
using Font = C1.Xaml.Excel.XLFont; // the UWP workbook's font
#else
using System.Drawing;
#endif
using System.Globalization;
using System.Text;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>
    /// Represents the formatting of cells, rows and columns: font, number format, alignment,
    /// borders and fill.
    /// </summary>
    public class XLStyle : ICloneable
    {
        #region ** fields

        internal C1XLBook _book;
        internal short _ifnt;               // font index (set by UpdateIndexes or read)
        internal short _ifmt;               // number format index
        internal int _flags = 0x0001;       // locked, hidden, style XF, parent (bits 4-15)
        internal int _used;                 // attribute groups flags of the XF record (bits 2-7)
        internal bool _isDateFormat;
        internal Color _backColor = Color.Transparent;
        internal Color _patternColor = Color.Transparent;

        internal XLFont _font;             // font (its color is ForeColor when the style is saved)
        Color _foreColor = Color.Transparent;
        string _format = string.Empty;
        XLAlignHorzEnum _alignHorz = XLAlignHorzEnum.General;
        XLAlignVertEnum _alignVert = XLAlignVertEnum.Bottom;
        bool _wordWrap;
        bool _shrinkToFit;
        int _rotation;
        int _indent;
        XLReadingDirection _direction = XLReadingDirection.Context;
        XLPatternEnum _backPattern = XLPatternEnum.None;
        XLLineStyleEnum _borderLeft, _borderRight, _borderTop, _borderBottom, _diagonalStyle;
        Color _borderColorLeft = Color.Transparent, _borderColorRight = Color.Transparent,
            _borderColorTop = Color.Transparent, _borderColorBottom = Color.Transparent,
            _diagonalColor = Color.Transparent;
        XLDiagonalFlags _diagonal = XLDiagonalFlags.None;

        #endregion

        #region ** ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="XLStyle"/> class for the specified book.
        /// </summary>
        public XLStyle(C1XLBook book)
        {
            if (book == null)
                throw new ArgumentException(Strings.BadParamInStyleCtor);
            _book = book;
        }

        // A fixed XF record: font and format indexes, protection/type/parent word and the
        // attribute groups byte, as the book writes its leading built-in records.
        internal XLStyle(C1XLBook book, int ifnt, int ifmt, int flags, int used)
            : this(book)
        {
            _ifnt = (short)ifnt;
            _ifmt = (short)ifmt;
            _flags = flags & 0xFFFF;
            _used = used;
            if (_book._fonts != null && _ifnt >= 0 && _ifnt < _book._fonts.Count)
            {
                _font = _book._fonts[_ifnt];
            }
            string format;
            if (_book._formats != null && _book._formats.TryGetValue(_ifmt, out format))
            {
                Format = format;
            }
        }

        // Reads an XF record.
        internal XLStyle(C1XLBook book, BiffReader br)
            : this(book)
        {
            _ifnt = br.ReadInt16();
            _ifmt = br.ReadInt16();
            _flags = br.ReadUInt16();
            int align = br.ReadByte();
            int trot = br.ReadByte();
            int indent = br.ReadByte();
            _used = br.ReadByte();
            uint borders1 = br.ReadUInt32();
            uint borders2 = br.ReadUInt32();
            int fill = br.ReadUInt16();

            _alignHorz = (XLAlignHorzEnum)(align & 0x07);
            _wordWrap = (align & 0x08) != 0;
            _alignVert = (XLAlignVertEnum)((align >> 4) & 0x07);
            _rotation = trot;
            _indent = indent & 0x0F;
            _shrinkToFit = (indent & 0x10) != 0;
            _direction = (XLReadingDirection)((indent >> 6) & 0x03);

            _borderLeft = (XLLineStyleEnum)(borders1 & 0x0F);
            _borderRight = (XLLineStyleEnum)((borders1 >> 4) & 0x0F);
            _borderTop = (XLLineStyleEnum)((borders1 >> 8) & 0x0F);
            _borderBottom = (XLLineStyleEnum)((borders1 >> 12) & 0x0F);
            _borderColorLeft = GetBorderColor(_borderLeft, (int)((borders1 >> 16) & 0x7F));
            _borderColorRight = GetBorderColor(_borderRight, (int)((borders1 >> 23) & 0x7F));
            _diagonal = (XLDiagonalFlags)((borders1 >> 30) & 0x03);
            _borderColorTop = GetBorderColor(_borderTop, (int)(borders2 & 0x7F));
            _borderColorBottom = GetBorderColor(_borderBottom, (int)((borders2 >> 7) & 0x7F));
            _diagonalStyle = (XLLineStyleEnum)((borders2 >> 21) & 0x0F);
            _diagonalColor = GetBorderColor(_diagonalStyle, (int)((borders2 >> 14) & 0x7F));
            _backPattern = (XLPatternEnum)((borders2 >> 26) & 0x3F);
            if (_backPattern != XLPatternEnum.None)
            {
                _backColor = _book.ColorFromIndex(fill & 0x7F);
                _patternColor = _book.ColorFromIndex((fill >> 7) & 0x7F);
            }

            if (_ifnt >= 0 && _ifnt < _book._fonts.Count)
            {
                XLFont font = _book._fonts[_ifnt];
                _font = font;
                _foreColor = font.Color;
            }
            string format;
            if (_book._formats.TryGetValue(_ifmt, out format))
            {
                Format = format;
            }
        }

        Color GetBorderColor(XLLineStyleEnum style, int index)
        {
            return style == XLLineStyleEnum.None ? Color.Transparent : _book.ColorFromIndex(index);
        }

        #endregion

        #region ** object model

        /// <summary>Gets or sets the font of the style (null for the book's default font).</summary>
        public Font Font
        {
#if WINDOWS_UWP // the UWP workbook's font is the XLFont itself, with its colour
            get { return _font; }
            set { _font = value; }
#else
            get { return _font != null ? _font.Font : null; }
            set { _font = value != null ? XLFont.Create(value, IsTransparent(_foreColor) ? Color.Black : _foreColor) : null; }
#endif
        }

        /// <summary>Gets or sets the color of the text.</summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        /// <summary>Gets or sets the color of the cell background (the pattern's foreground).</summary>
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                _backColor = value;
                // A background color without a pattern is shown as a solid fill.
                if (!IsTransparent(value) && _backPattern == XLPatternEnum.None)
                    _backPattern = XLPatternEnum.Solid;
            }
        }

        /// <summary>Gets or sets the fill pattern of the cell background.</summary>
        public XLPatternEnum BackPattern
        {
            get { return _backPattern; }
            set { _backPattern = value; }
        }

        /// <summary>Gets or sets the second color of the fill pattern.</summary>
        public Color PatternColor
        {
            get { return _patternColor; }
            set { _patternColor = value; }
        }

        /// <summary>Gets or sets the number format (Excel syntax); empty for General.</summary>
        public string Format
        {
            get { return _format; }
            set
            {
                _format = value ?? string.Empty;
                _isDateFormat = IsDateFormatString(_format);
            }
        }

        /// <summary>Gets or sets the horizontal alignment.</summary>
        public XLAlignHorzEnum AlignHorz
        {
            get { return _alignHorz; }
            set { _alignHorz = value; }
        }

        /// <summary>Gets or sets the vertical alignment.</summary>
        public XLAlignVertEnum AlignVert
        {
            get { return _alignVert; }
            set { _alignVert = value; }
        }

        /// <summary>Gets or sets whether text wraps in the cell.</summary>
        public bool WordWrap
        {
            get { return _wordWrap; }
            set { _wordWrap = value; }
        }

        /// <summary>Gets or sets whether text shrinks to fit the cell.</summary>
        public bool ShrinkToFit
        {
            get { return _shrinkToFit; }
            set { _shrinkToFit = value; }
        }

        /// <summary>Gets or sets the text rotation as the file formats keep it (0-180, 255 for vertical text).</summary>
        public int Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        /// <summary>Gets or sets the indent level.</summary>
        public int Indent
        {
            get { return _indent; }
            set { _indent = value; }
        }

        /// <summary>Gets or sets the reading order of the text.</summary>
        public XLReadingDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>Gets or sets whether the cell is locked when the sheet is protected.</summary>
        public bool Locked
        {
            get { return (_flags & 0x0001) != 0; }
            set { _flags = value ? _flags | 0x0001 : _flags & ~0x0001; }
        }

        /// <summary>Gets or sets the style of the left border.</summary>
        public XLLineStyleEnum BorderLeft { get { return _borderLeft; } set { _borderLeft = value; } }
        /// <summary>Gets or sets the style of the right border.</summary>
        public XLLineStyleEnum BorderRight { get { return _borderRight; } set { _borderRight = value; } }
        /// <summary>Gets or sets the style of the top border.</summary>
        public XLLineStyleEnum BorderTop { get { return _borderTop; } set { _borderTop = value; } }
        /// <summary>Gets or sets the style of the bottom border.</summary>
        public XLLineStyleEnum BorderBottom { get { return _borderBottom; } set { _borderBottom = value; } }
        /// <summary>Gets or sets the color of the left border.</summary>
        public Color BorderColorLeft { get { return _borderColorLeft; } set { _borderColorLeft = value; } }
        /// <summary>Gets or sets the color of the right border.</summary>
        public Color BorderColorRight { get { return _borderColorRight; } set { _borderColorRight = value; } }
        /// <summary>Gets or sets the color of the top border.</summary>
        public Color BorderColorTop { get { return _borderColorTop; } set { _borderColorTop = value; } }
        /// <summary>Gets or sets the color of the bottom border.</summary>
        public Color BorderColorBottom { get { return _borderColorBottom; } set { _borderColorBottom = value; } }
        /// <summary>Gets or sets the diagonal borders.</summary>
        public XLDiagonalFlags Diagonal { get { return _diagonal; } set { _diagonal = value; } }
        /// <summary>Gets or sets the style of the diagonal borders.</summary>
        public XLLineStyleEnum DiagonalStyle { get { return _diagonalStyle; } set { _diagonalStyle = value; } }
        /// <summary>Gets or sets the color of the diagonal borders.</summary>
        public Color DiagonalColor { get { return _diagonalColor; } set { _diagonalColor = value; } }

        // A style XF describes a named cell style; cell XFs refer to one as parent.
        internal bool IsStyleXF
        {
            get { return (_flags & 0x0004) != 0; }
#if WINDOWS_UWP // the UWP book marks a cell's style as a cell XF when it takes it (C1XLBook.GetStyleIndex)
            set { _flags = value ? _flags | 0x0004 : _flags & ~0x0004; }
#endif
        }

#if WINDOWS_UWP
        // A leading apostrophe of a text (XLCell.SetValue): the XF's 123-prefix bit.
        internal bool QuotePrefix
        {
            get { return (_flags & 0x0008) != 0; }
            set { _flags = value ? _flags | 0x0008 : _flags & ~0x0008; }
        }

        // UWP colours carry no system-colour flag: a colour is the system colour whose value it has (C1XLBook.IndexFromColor).
        internal static bool IsSysColor(Color color, Color sysColor)
        {
            return color == sysColor;
        }
#endif

        internal bool IsDateFormat
        {
            get { return _isDateFormat; }
        }

        #endregion

        #region ** indexes, identity, saving

        // Finds (or adds) the font and the number format of the style in the book's lists.
        internal void UpdateIndexes(C1XLBook book)
        {
            _book = book;
            XLFont font = _font != null ? _font : book._defaultFont;
            XLFont xf = font.Clone(IsTransparent(_foreColor) ? font.Color : _foreColor);
            int index = book._fonts.GetIndex(xf.UniqueCode);
            if (index < 0)
            {
                book._fonts.Add(xf);
                index = book._fonts.Count - 1;
            }
            _ifnt = (short)index;
            _ifmt = (short)GetFormatIndex();
        }

        // The index of the number format in the book's formats, adding a user format when needed.
        internal int GetFormatIndex()
        {
            if (string.IsNullOrEmpty(_format) || string.Compare(_format, "General", StringComparison.OrdinalIgnoreCase) == 0)
                return 0;
            int max = C1XLBook.FIRSTUSERFORMAT - 1;
            foreach (KeyValuePair<short, string> pair in _book._formats)
            {
                if (pair.Value == _format) return pair.Key;
                max = Math.Max(max, pair.Key);
            }
            _book._formats[(short)(max + 1)] = _format;
            return max + 1;
        }

        // A code that is the same for styles that save the same XF record.
        internal string UniqueCode
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(_ifnt).Append('|').Append(_format).Append('|').Append(_flags).Append('|').Append(_used).Append('|');
                if (_font != null) sb.Append(_font.UniqueCode);
                sb.Append('|').Append(_foreColor.ToArgb());
                sb.Append('|').Append((int)_alignHorz).Append((int)_alignVert).Append(_wordWrap).Append(_shrinkToFit);
                sb.Append('|').Append(_rotation).Append(',').Append(_indent).Append(',').Append((int)_direction);
                sb.Append('|').Append((int)_backPattern).Append(',').Append(_backColor.ToArgb()).Append(',').Append(_patternColor.ToArgb());
                sb.Append('|').Append((int)_borderLeft).Append(_borderColorLeft.ToArgb()).Append(',').Append((int)_borderRight).Append(_borderColorRight.ToArgb());
                sb.Append(',').Append((int)_borderTop).Append(_borderColorTop.ToArgb()).Append(',').Append((int)_borderBottom).Append(_borderColorBottom.ToArgb());
                sb.Append(',').Append((int)_diagonal).Append((int)_diagonalStyle).Append(_diagonalColor.ToArgb());
                return sb.ToString();
            }
        }

        // Writes the XF record.
        internal void Save(BiffWriter bw)
        {
            bw.Open(BiffCode.XF);
            bw.Write(_ifnt);
            bw.Write(_ifmt);
            bw.Write((ushort)_flags);
            int align = ((int)_alignHorz & 0x07) | (_wordWrap ? 0x08 : 0) | (((int)_alignVert & 0x07) << 4);
            bw.Write((byte)align);
            bw.Write((byte)_rotation);
            bw.Write((byte)((_indent & 0x0F) | (_shrinkToFit ? 0x10 : 0) | (((int)_direction & 0x03) << 6)));
            bw.Write((byte)_used);
            uint borders1 = (uint)((int)_borderLeft & 0x0F) | (uint)(((int)_borderRight & 0x0F) << 4) |
                (uint)(((int)_borderTop & 0x0F) << 8) | (uint)(((int)_borderBottom & 0x0F) << 12) |
                (uint)(ColorIndex(_borderColorLeft, 64) << 16) | (uint)(ColorIndex(_borderColorRight, 64) << 23) |
                ((uint)_diagonal & 0x03) << 30;
            uint borders2 = (uint)ColorIndex(_borderColorTop, 64) | (uint)(ColorIndex(_borderColorBottom, 64) << 7) |
                (uint)(ColorIndex(_diagonalColor, 64) << 14) | (uint)(((int)_diagonalStyle & 0x0F) << 21) |
                (uint)(((int)_backPattern & 0x3F) << 26);
            bw.Write(borders1);
            bw.Write(borders2);
            bw.Write((ushort)(ColorIndex(_backColor, 64) | (ColorIndex(_patternColor, 65) << 7)));
            bw.Close();
        }

        int ColorIndex(Color color, int auto)
        {
            if (IsTransparent(color)) return auto;
            return _book.IndexFromColor(color) & 0x7F;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>Creates a copy of the style.</summary>
        public XLStyle Clone()
        {
            return Clone(_book);
        }

        internal XLStyle Clone(C1XLBook book)
        {
            XLStyle clone = (XLStyle)MemberwiseClone();
            clone._book = book;
            return clone;
        }

        /// <summary>
        /// Combines this style with another: with <paramref name="overwrite"/>, the settings of
        /// this style that differ from the defaults replace the other's; without it, only the
        /// settings both styles share are kept (as for the style of a range of cells).
        /// </summary>
        public XLStyle Merge(XLStyle style, bool overwrite)
        {
            if (style == null) return Clone();
            XLStyle result = style.Clone();
            XLStyle none = new XLStyle(_book);
            if (overwrite)
            {
                if (_font != null) result._font = _font;
                if (!IsTransparent(_foreColor)) result._foreColor = _foreColor;
                if (_format.Length > 0) result.Format = _format;
                if (_alignHorz != none._alignHorz) result._alignHorz = _alignHorz;
                if (_alignVert != none._alignVert) result._alignVert = _alignVert;
                if (_wordWrap) result._wordWrap = true;
                if (_shrinkToFit) result._shrinkToFit = true;
                if (_rotation != 0) result._rotation = _rotation;
                if (_indent != 0) result._indent = _indent;
                if (_direction != none._direction) result._direction = _direction;
                if (_backPattern != XLPatternEnum.None) { result._backPattern = _backPattern; result._backColor = _backColor; result._patternColor = _patternColor; }
                if (_borderLeft != XLLineStyleEnum.None) { result._borderLeft = _borderLeft; result._borderColorLeft = _borderColorLeft; }
                if (_borderRight != XLLineStyleEnum.None) { result._borderRight = _borderRight; result._borderColorRight = _borderColorRight; }
                if (_borderTop != XLLineStyleEnum.None) { result._borderTop = _borderTop; result._borderColorTop = _borderColorTop; }
                if (_borderBottom != XLLineStyleEnum.None) { result._borderBottom = _borderBottom; result._borderColorBottom = _borderColorBottom; }
                if (_diagonal != XLDiagonalFlags.None) { result._diagonal = _diagonal; result._diagonalStyle = _diagonalStyle; result._diagonalColor = _diagonalColor; }
                result._flags = _flags;
                return result;
            }
            if (!Equals(_font, result._font)) result._font = null;
            if (_foreColor != result._foreColor) result._foreColor = none._foreColor;
            if (_format != result._format) result.Format = none._format;
            if (_alignHorz != result._alignHorz) result._alignHorz = none._alignHorz;
            if (_alignVert != result._alignVert) result._alignVert = none._alignVert;
            if (_wordWrap != result._wordWrap) result._wordWrap = false;
            if (_shrinkToFit != result._shrinkToFit) result._shrinkToFit = false;
            if (_rotation != result._rotation) result._rotation = 0;
            if (_indent != result._indent) result._indent = 0;
            if (_direction != result._direction) result._direction = none._direction;
            if (_backPattern != result._backPattern || _backColor != result._backColor || _patternColor != result._patternColor)
            {
                result._backPattern = none._backPattern; result._backColor = none._backColor; result._patternColor = none._patternColor;
            }
            if (_borderLeft != result._borderLeft || _borderColorLeft != result._borderColorLeft) { result._borderLeft = XLLineStyleEnum.None; result._borderColorLeft = none._borderColorLeft; }
            if (_borderRight != result._borderRight || _borderColorRight != result._borderColorRight) { result._borderRight = XLLineStyleEnum.None; result._borderColorRight = none._borderColorRight; }
            if (_borderTop != result._borderTop || _borderColorTop != result._borderColorTop) { result._borderTop = XLLineStyleEnum.None; result._borderColorTop = none._borderColorTop; }
            if (_borderBottom != result._borderBottom || _borderColorBottom != result._borderColorBottom) { result._borderBottom = XLLineStyleEnum.None; result._borderColorBottom = none._borderColorBottom; }
            if (_diagonal != result._diagonal || _diagonalStyle != result._diagonalStyle || _diagonalColor != result._diagonalColor)
            {
                result._diagonal = XLDiagonalFlags.None; result._diagonalStyle = XLLineStyleEnum.None; result._diagonalColor = none._diagonalColor;
            }
            if (Locked != result.Locked) result.Locked = none.Locked;
            return result;
        }

        #endregion

        #region ** colors

        // The default palette of the binary format (indexes 8-63; 0-7 repeat 8-15).
        static readonly int[] _defaultPalette = new int[]
        {
            0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF,
            0x800000, 0x008000, 0x000080, 0x808000, 0x800080, 0x008080, 0xC0C0C0, 0x808080,
            0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF, 0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF,
            0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF, 0x800080, 0x800000, 0x008080, 0x0000FF,
            0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99, 0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99,
            0x3366FF, 0x33CCCC, 0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696,
            0x003366, 0x339966, 0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333,
        };

        // The default theme colors: light 1, dark 1, light 2, dark 2, accents 1-6, hyperlink,
        // followed hyperlink.
        static Color[] _defaultColorSchema = new Color[]
        {
            Color.FromArgb(255, 0xFF, 0xFF, 0xFF), Color.FromArgb(255, 0x00, 0x00, 0x00),
            Color.FromArgb(255, 0xEE, 0xEC, 0xE1), Color.FromArgb(255, 0x1F, 0x49, 0x7D),
            Color.FromArgb(255, 0x4F, 0x81, 0xBD), Color.FromArgb(255, 0xC0, 0x50, 0x4D),
            Color.FromArgb(255, 0x9B, 0xBB, 0x59), Color.FromArgb(255, 0x80, 0x64, 0xA2),
            Color.FromArgb(255, 0x4B, 0xAC, 0xC6), Color.FromArgb(255, 0xF7, 0x96, 0x46),
            Color.FromArgb(255, 0x00, 0x00, 0xFF), Color.FromArgb(255, 0x80, 0x00, 0x80),
        };

        internal static Color[] DefaultColorSchema
        {
            get { return _defaultColorSchema; }
        }

        // The color of a palette index of the default palette; 64 and above are the automatic
        // (system) colors, 0 with no color is transparent.
        internal static Color ColorFromIndex(int index)
        {
            if (index == 64) return GetSysColor(Color.FromArgb(255, 255, 255, 255));
            if (index == 65 || index == 32767) return GetSysColor(Color.FromArgb(255, 0, 0, 0));
            if (index == 80) return GetSysColor(Color.FromArgb(255, 255, 255, 224));
            if (index < 0 || index > 63) return Color.Transparent;
            int rgb = _defaultPalette[index < 8 ? index : index - 8];
            return Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
        }

        // The index of the nearest color of the default palette (8-63), or 64 for transparent.
        internal static short IndexFromColor(Color color)
        {
            if (IsTransparent(color)) return 64;
            int best = 8;
            int bestDistance = int.MaxValue;
            for (int i = 0; i < _defaultPalette.Length; i++)
            {
                int rgb = _defaultPalette[i];
                int dr = ((rgb >> 16) & 0xFF) - color.R;
                int dg = ((rgb >> 8) & 0xFF) - color.G;
                int db = (rgb & 0xFF) - color.B;
                int distance = dr * dr + dg * dg + db * db;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = i + 8;
                    if (distance == 0) break;
                }
            }
            return (short)best;
        }

        // A system color given by its usual value when the system colors can't be read.
        internal static Color GetSysColor(Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        internal static bool IsTransparent(Color color)
        {
            return color.IsEmpty || color.A == 0;
        }

        internal static bool IsEmpty(Color color)
        {
            return color.IsEmpty;
        }

        // An automatic color: one of the system colors the automatic palette entries stand for.
        internal static bool IsAuto(Color color)
        {
#if WINDOWS_UWP
            return false; // a UWP colour carries no system-colour flag
#else
            return color.IsSystemColor;
#endif
        }

        internal static bool IsEqual(Color color, int r, int g, int b)
        {
            return color.R == r && color.G == g && color.B == b;
        }

        internal static int GetColorInt(Color color)
        {
            return color.ToArgb();
        }

        // Eight hex digits, alpha first (AARRGGBB).
        internal static string GetHexColor(Color color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        // A drawing color as text ("#RRGGBB"), as drawing markup writes it.
        internal static string GetColorToText(Color color)
        {
            return string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        }

        // A drawing color given as "#RGB", "#RRGGBB", a color name, or a name or value followed by
        // a palette index in brackets ("infoBackground [80]").
        internal static Color GetColorFromText(string text)
        {
            if (string.IsNullOrEmpty(text)) return Color.Transparent;
            string value = text.Trim();
            int bracket = value.IndexOf('[');
            if (bracket > 0)
            {
                int end = value.IndexOf(']', bracket);
                int index;
                if (end > bracket && int.TryParse(value.Substring(bracket + 1, end - bracket - 1), out index))
                    return ColorFromIndex(index);
                value = value.Substring(0, bracket).Trim();
            }
            if (value.StartsWith("#"))
            {
                string hex = value.Substring(1);
                if (hex.Length == 3)
                    hex = new string(new char[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
                int rgb;
                if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
                    return Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
                return Color.Transparent;
            }
#if WINDOWS_UWP
            // the named colours of Windows.UI.Colors
            var known = typeof(Windows.UI.Colors).GetProperty(value, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
            if (known == null) return Color.Transparent;
            Color named = (Color)known.GetValue(null);
            return Color.FromArgb(255, named.R, named.G, named.B);
#else
            Color named = Color.FromName(value);
            return named.IsKnownColor ? Color.FromArgb(255, named.R, named.G, named.B) : Color.Transparent;
#endif
        }

        // A theme color of a color schema (light 1, dark 1, light 2, dark 2, accents, links).
        internal static Color GetThemeColor(int theme, Color[] schema)
        {
            if (schema == null || theme < 0 || theme >= schema.Length) return Color.Empty;
            return schema[theme];
        }

        // A color lightened by a positive tint (each channel 255 - (255 - c)(1 - tint)); a
        // negative tint is kept in the alpha channel (alpha 255 * (1 + tint)), as C1XLBook reads it.
        internal static Color GetTintColor(Color color, double tint)
        {
            if (tint > 0)
            {
                return Color.FromArgb(color.A,
                    (int)Math.Round(255 - (255 - color.R) * (1 - tint)),
                    (int)Math.Round(255 - (255 - color.G) * (1 - tint)),
                    (int)Math.Round(255 - (255 - color.B) * (1 - tint)));
            }
            if (tint < 0)
            {
                return Color.FromArgb((int)Math.Round(255 * (1 + tint)), color.R, color.G, color.B);
            }
            return color;
        }

        #endregion

        #region ** number formats

        // Replaces a text outside quoted sections of a format.
        internal static string ReplaceUnquoted(string format, string oldValue, string newValue)
        {
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (c == '"')
                {
                    quoted = !quoted;
                    sb.Append(c);
                }
                else if (!quoted && string.CompareOrdinal(format, i, oldValue, 0, oldValue.Length) == 0)
                {
                    sb.Append(newValue);
                    i += oldValue.Length - 1;
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        // Tells whether a format shows dates or times: it has d, m, y, h or s outside quotes,
        // escapes and brackets (an elapsed time such as [h] counts as well).
        static bool IsDateFormatString(string format)
        {
            if (string.IsNullOrEmpty(format)) return false;
            bool quoted = false;
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (c == '"') { quoted = !quoted; continue; }
                if (quoted) continue;
                if (c == '\\' || c == '_' || c == '*') { i++; continue; }
                if (c == '[')
                {
                    int end = format.IndexOf(']', i);
                    if (end < 0) break;
                    string inner = format.Substring(i + 1, end - i - 1).ToLowerInvariant();
                    if (inner.Length > 0 && inner.Trim('h', 'm', 's').Length == 0) return true;
                    i = end;
                    continue;
                }
                if (c == ';') break;
                switch (char.ToLowerInvariant(c))
                {
                    case 'd': case 'm': case 'y': case 'h': case 's': case 'e': case 'g':
                        return true;
                    case '#': case '0': case '?':
                        return false;
                }
            }
            return false;
        }

        // Converts an Excel number format to a .NET format string: the first section, without
        // colors and conditions; months (M) are told from minutes (m) by the hour or second next
        // to them, AM/PM becomes tt, General and text (@) give an empty format.
        internal static string FormatXLToDotNet(string format)
        {
            if (string.IsNullOrEmpty(format) || string.Compare(format, "General", StringComparison.OrdinalIgnoreCase) == 0 || format == "@")
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            bool date = IsDateFormatString(format);
            bool lastWasHour = false;
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (c == '"') { quoted = !quoted; sb.Append('\''); continue; }
                if (quoted) { sb.Append(c); continue; }
                if (c == ';') break;
                if (c == '[')
                {
                    int end = format.IndexOf(']', i);
                    if (end < 0) break;
                    i = end;
                    continue;
                }
                if (c == '\\' && i + 1 < format.Length) { sb.Append('\\').Append(format[++i]); continue; }
                if (c == '_' && i + 1 < format.Length) { i++; sb.Append(' '); continue; }
                if (c == '*' && i + 1 < format.Length) { i++; continue; }
                if (date && string.Compare(format, i, "AM/PM", 0, 5, StringComparison.OrdinalIgnoreCase) == 0) { sb.Append("tt"); i += 4; continue; }
                if (date && string.Compare(format, i, "A/P", 0, 3, StringComparison.OrdinalIgnoreCase) == 0) { sb.Append('t'); i += 2; continue; }
                if (!date) { sb.Append(c); continue; }
                char lc = char.ToLowerInvariant(c);
                int run = 1;
                while (i + run < format.Length && char.ToLowerInvariant(format[i + run]) == lc) run++;
                switch (lc)
                {
                    case 'y':
                        sb.Append(run <= 2 ? "yy" : "yyyy");
                        lastWasHour = false;
                        break;
                    case 'd':
                        sb.Append('d', Math.Min(run, 4));
                        lastWasHour = false;
                        break;
                    case 'h':
                        sb.Append(format.IndexOf("AM/PM", StringComparison.OrdinalIgnoreCase) >= 0 ? 'h' : 'H', Math.Min(run, 2));
                        lastWasHour = true;
                        break;
                    case 's':
                        sb.Append('s', Math.Min(run, 2));
                        lastWasHour = false;
                        break;
                    case 'm':
                        bool minutes = lastWasHour || NextIsSecond(format, i + run);
                        sb.Append(minutes ? 'm' : 'M', minutes ? Math.Min(run, 2) : Math.Min(run, 4));
                        lastWasHour = false;
                        break;
                    default:
                        sb.Append(format, i, run);
                        break;
                }
                i += run - 1;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts a .NET format string of a value of the type (null for a number) to an Excel number format in
        /// the culture: the standard number (N), currency (C) and percent (P) formats with their precision, and
        /// date and time formats with the culture's patterns; others as <see cref="FormatDotNetToXL(string)"/>.
        /// Written from 307's grid exporter.
        /// </summary>
        public static string FormatDotNetToXL(string fmt, Type type, System.Globalization.CultureInfo culture)
        {
            culture = culture ?? System.Globalization.CultureInfo.CurrentCulture;
            int digits = 0;
            if (type != typeof(DateTime) && !string.IsNullOrEmpty(fmt) && "NnCcPp".IndexOf(fmt[0]) >= 0
                && (fmt.Length == 1 || int.TryParse(fmt.Substring(1), out digits)))
            {
                var nf = culture.NumberFormat;
                char kind = char.ToLowerInvariant(fmt[0]);
                digits = fmt.Length > 1 ? digits : kind == 'c' ? nf.CurrencyDecimalDigits : kind == 'p' ? nf.PercentDecimalDigits : nf.NumberDecimalDigits;
                string number = (kind == 'p' ? "0" : "#,##0") + (digits > 0 ? "." + new string('0', digits) : "");
                return kind == 'c' ? "\"" + nf.CurrencySymbol + "\"" + number : kind == 'p' ? number + "%" : number;
            }
            if (type == typeof(DateTime) && fmt != null && fmt.Length == 1)
            {
                var dtf = culture.DateTimeFormat;
                switch (fmt[0])
                {
                    case 'd': fmt = dtf.ShortDatePattern; break;
                    case 'D': fmt = dtf.LongDatePattern; break;
                    case 't': fmt = dtf.ShortTimePattern; break;
                    case 'T': fmt = dtf.LongTimePattern; break;
                    case 'g': fmt = dtf.ShortDatePattern + " " + dtf.ShortTimePattern; break;
                    case 'G': fmt = dtf.ShortDatePattern + " " + dtf.LongTimePattern; break;
                }
            }
            return FormatDotNetToXL(fmt);
        }

        /// <summary>
        /// Converts a .NET format string to an Excel number format: a standard date and time format
        /// (d, D, t, T, f, F, g, G, M, Y) is first expanded to the current culture's pattern; then
        /// months (M) and minutes (m) both become m, hours become h (with AM/PM for tt), quoted text
        /// is double-quoted. Other formats are kept; an empty one gives General.
        /// </summary>
        public static string FormatDotNetToXL(string fmt)
        {
            if (string.IsNullOrEmpty(fmt))
                return "General";
            var dtf = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            string pattern = null;
            if (fmt.Length == 1)
            {
                switch (fmt[0])
                {
                    case 'd': pattern = dtf.ShortDatePattern; break;
                    case 'D': pattern = dtf.LongDatePattern; break;
                    case 't': pattern = dtf.ShortTimePattern; break;
                    case 'T': pattern = dtf.LongTimePattern; break;
                    case 'f': pattern = dtf.LongDatePattern + " " + dtf.ShortTimePattern; break;
                    case 'F': pattern = dtf.FullDateTimePattern; break;
                    case 'g': pattern = dtf.ShortDatePattern + " " + dtf.ShortTimePattern; break;
                    case 'G': pattern = dtf.ShortDatePattern + " " + dtf.LongTimePattern; break;
                    case 'M': case 'm': pattern = dtf.MonthDayPattern; break;
                    case 'Y': case 'y': pattern = dtf.YearMonthPattern; break;
                    default: return fmt;
                }
            }
            else if (fmt.IndexOfAny(new[] { 'y', 'M', 'd', 'H', 'h', 'm', 's' }) < 0)
            {
                return fmt;
            }
            else
            {
                pattern = fmt;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '\'' || c == '"')
                {
                    int end = pattern.IndexOf(c, i + 1);
                    if (end < 0) end = pattern.Length;
                    sb.Append('"').Append(pattern, i + 1, end - i - 1).Append('"');
                    i = end;
                    continue;
                }
                if (c == '\\' && i + 1 < pattern.Length) { sb.Append('\\').Append(pattern[++i]); continue; }
                int run = 1;
                while (i + run < pattern.Length && pattern[i + run] == c) run++;
                switch (c)
                {
                    case 'M': case 'm': sb.Append('m', Math.Min(run, 4)); break;
                    case 'H': case 'h': sb.Append('h', Math.Min(run, 2)); break;
                    case 't': sb.Append("AM/PM"); break;
                    case 'f': case 'F': sb.Append('0', run); break;
                    default: sb.Append(c, run); break;
                }
                i += run - 1;
            }
            return sb.ToString();
        }

        static bool NextIsSecond(string format, int start)
        {
            for (int i = start; i < format.Length; i++)
            {
                char c = char.ToLowerInvariant(format[i]);
                if (c == 's') return true;
                if (char.IsLetter(c)) return false;
            }
            return false;
        }

        #endregion
    }
}
