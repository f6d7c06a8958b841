/*
 * Holds one cell style for a Workbook and converts it between property values and the packed
 * fields of an XF record. A style comes from XF fields read by a BiffReader, from given built-in
 * indexes, or starts empty for callers to fill through properties; InitFromRecord unpacks raw
 * fields into colors, font, number format and alignment. ApplyToBook goes the other way: it finds
 * or adds entries in the workbook's font and format tables and repacks the bits, and WriteRecord
 * then emits the raw fields. Static helpers map colors to palette indexes and translate number
 * formats between .NET and Excel notation, leaving quoted or escaped text alone.
 */
using HorizontalAlign = C1.ZenraFen.VerticalAlignment;
using VerticalAlign = C1.ZenraFen.HorizontalAlignment2;
using BorderStyle = C1.ZenraFen.BorderWeight;
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace C1.ZenraFen 
{
    /// <summary>
    /// Some settings live in private fields (font, colors, number format, alignment, wrap) and the
    /// rest directly in the raw XF fields (borders, fill pattern, lock, indent). Only the raw
    /// fields are written, so private-field settings reach a record only through ApplyToBook.
    /// </summary>
    internal class SellaRex : ICloneable
    {
        //------------------------------------------------------------------------
        #region ** fields

        // book and system colors
        Workbook book;
        /// <summary>
        /// Special indexes that ColorFromIndex maps to system colors instead of palette entries.
        /// 0x40 and 0x41 lie just past the range 8 to 63 that ColorToIndex searches, and 0x7FFF
        /// lies past the end of the palette.
        /// </summary>
        const int ColorIndexWindowFrame = 0x40;
        const int ColorIndexWindow = 0x41;
        const int ColorIndexWindowText = 0x7FFF;

        // xf record members
        Font font;                  // XFRecord.IFnt
        /// <summary>
        /// Unpacked values filled by InitFromRecord. The color setters store Color.Transparent for
        /// any color with zero alpha, and ApplyToBook and Equals compare against that value.
        /// </summary>
        Color fontColor;            // XFRecord.IFnt
        Color backColor;            // XFRecord.CrCol
        Color foreColor;            // XFRecord.CrText
        string numberFormat;        // XFRecord.IFmt
        /// <summary>
        /// An unset alignment is held as -1 cast to the enum, here and in InitFromRecord and
        /// ApplyToBook.
        /// </summary>
        HorizontalAlign hAlign;     // XFRecord.Alc
        VerticalAlign vAlign;       // XFRecord.Alc
        bool wrapText;              // XFRecord.WrapText
        /// <summary>
        /// True when the number format has no unquoted '0' or '#' but has an unquoted d, m, y or s
        /// in either case. For example yyyy-mm-dd gives true, while 0 "days" and General give
        /// false.
        /// </summary>
        internal bool IsDateFormat;
        /// <summary>
        /// The reading constructor reads these fields in the same order WriteRecord writes them.
        /// Changing one order without the other shifts every later field.
        /// </summary>
        internal short FontIndex;           // XFRecord.idxFont
        internal short FormatIndex;         // XFRecord.idxNumFmt
        /// <summary>
        /// Bit 0 is the lock flag read by IsLocked, and bit 2 is the bit tested by IsStyleXf.
        /// </summary>
        internal short ProtectionBits;      // XFRecord.xfctType, XFRecord.bkGrbit, etc 
        internal byte AlignBits;            // XFRecord.HAlign, WrapText, VAlign
        internal byte IndentValue;          // XFRecord.Rotation
        internal byte Rotation;             // XFRecord.IndentLevel, ShrinkToFit, etc
        /// <summary>
        /// One bit per StyleFlags value, used through HasFlag and SetFlag. InitFromRecord clears
        /// the low two bits.
        /// </summary>
        internal byte AttributeFlags;       // XFRecord.Locked, Hidden, Used
        /// <summary>
        /// Holds the left, right, top and bottom border styles in 4-bit groups at bits 0, 4, 8 and
        /// 12, the left and right color indexes in 7-bit groups at bits 16 and 23, and the diagonal
        /// direction in bits 30 and 31.
        /// </summary>
        internal int BorderBits1;           // XFRecord.Border4
        /// <summary>
        /// Holds the top, bottom and diagonal color indexes in 7-bit groups at bits 0, 7 and 14,
        /// the diagonal style in bits 21 to 24, and the fill pattern from bit 26 up.
        /// </summary>
        internal int BorderBits2;           // XFRecord.Border5, XFRecord.Pattern
        /// <summary>
        /// Holds the fill back color index in bits 0 to 6 and the fill fore color index in bits 7
        /// to 13.
        /// </summary>
        internal short FillColorBits;       // XFRecord.Pattern
        //
        #endregion

        //------------------------------------------------------------------------
        #region ** ctor
        // color lookup table
        static int[] palette = new int[] 
        {
            0x000000,0xFFFFFF,0x0000FF,0x00FF00,0xFF0000,0x00FFFF,0xFF00FF,0xFFFF00,0x000000,0xFFFFFF,
            0x0000FF,0x00FF00,0xFF0000,0x00FFFF,0xFF00FF,0xFFFF00,0x000084,0x008600,0x840000,0x008684,
            0x840084,0x848600,0xC6C7C6,0x848684,0xFF9E9C,0x63289C,0xCEFFFF,0xFFFFCE,0x630063,0x8486FF,
            0xCE6100,0xFFCFCE,0x840000,0xFF00FF,0x00FFFF,0xFFFF00,0x840084,0x000084,0x848600,0xFF0000,
            0xFFCF00,0xFFFFCE,0xCEFFCE,0x9CFFFF,0xFFCF9C,0xCE9EFF,0xFF9ECE,0x9CCFFF,0xFF6131,0xCECF31,
            0x00CF9C,0x00CFFF,0x009EFF,0x0061FF,0x9C6163,0x949694,0x632800,0x639E31,0x002800,0x002831,
            0x01289C,0x63289C,0x9C2831,0x312831,0xFFFFFF,0xFFFFFF,0x000000,0xDEEDEF,0x000000,0xFFFFFF,
            0x99A8AC,0xC56A31,0x000000,0xC8D0D4,0x000000,0xFFFFFF,0x000000,0x000000,0xFFFFFF,0x000000,
        };

        // ctor for default style
        public SellaRex(Workbook book)
        {
            // Only this public constructor checks book; the internal ones store it as given.
            if (book == null) {
                string msg = C1.Util.Localization.Localizer.eok("Invalid parameter in XLStyle ctor ('book' must be non-null).");
                throw new ArgumentException(msg);
            }
            
            this.book = book;

            // set initial colors
            this.IsLocked = true;
            // These go through the setters rather than the fields so the packed bits stay in step.
            // The transparent back color also sets FillPattern to None, and each -1 alignment
            // clears feFormatAlignment. A new style therefore has no fill, font or alignment in
            // use, and only the lock bit set in ProtectionBits.
            this.FillBackColor = Color.Transparent;
            this.FontColor = Color.Transparent;
            this.FillForeColor = Color.Transparent;
            this.VerticalAlignment = (VerticalAlign)(-1);
            this.HorizontalAlignment = (HorizontalAlign)(-1);
        }

        // ctor used when reading style info from a file
        internal SellaRex(Workbook book, BiffReader rc)
        {
            // Reads the 20-byte XF body (three shorts, four bytes, two ints and a short), then
            // unpacks it.
            this.book = book;
            //
            this.FontIndex = rc.ReadInt16();
            this.FormatIndex = rc.ReadInt16();
            this.ProtectionBits = rc.ReadInt16();
            this.AlignBits = rc.ReadByte();
            this.IndentValue = rc.ReadByte();
            this.Rotation = rc.ReadByte();
            this.AttributeFlags = rc.ReadByte();
            this.BorderBits1 = rc.ReadInt32();
            this.BorderBits2 = rc.ReadInt32();
            this.FillColorBits = rc.ReadInt16();
            //
            this.InitFromRecord();
        }
        // ctor used to register built-in formats
        internal SellaRex(Workbook book, int ifnt, int ifmt, int flocked, int used)
        {
            // Takes the font and format indexes, protection bits and used flags as given. It uses
            // the same alignment default (32) and fill default (0x20C0) that ApplyToBook writes
            // for unset settings, and no borders.
            this.book = book;
            //
            this.FontIndex = (short)ifnt;
            this.FormatIndex = (short)ifmt;
            this.ProtectionBits = (short)flocked;
            this.AlignBits = 32;
            this.IndentValue = 0;
            this.Rotation = 0;
            this.AttributeFlags = (byte)used;
            this.BorderBits1 = 0;
            this.BorderBits2 = 0;
            this.FillColorBits = 0x20C0;
            //
            this.InitFromRecord();
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** publics

        internal bool IsStyleXf {
            // InitFromRecord inverts AttributeFlags for records with this bit set.
            get { return ((this.ProtectionBits & 0x4) != 0);}
        }
        /// <summary>
        /// Only the low eight bits of a StyleFlags value reach AttributeFlags, because the flag is
        /// cast to byte.
        /// </summary>
        internal void SetFlag(StyleFlags flag, bool value)
        {
            if (value) {
                this.AttributeFlags |= (byte)flag;
            } else {
                this.AttributeFlags &= (byte)(~(byte)flag);
            }
        }

        internal bool HasFlag(StyleFlags flag)
        {
            return ((this.AttributeFlags & (byte)flag) != 0);
        }

        /// <summary>
        /// The raw fields are written as they stand. Font, colors, number format and alignment
        /// changed through properties appear only if ApplyToBook ran after the last change.
        /// </summary>
        internal void WriteRecord(RecordWriter writer)
        {
            writer.R6(RecordType.XF);
            writer.RA(this.FontIndex);
            writer.RA(this.FormatIndex);
            writer.RA(this.ProtectionBits);
            writer.R8(this.AlignBits);
            writer.R8(this.IndentValue);
            writer.R8(this.Rotation);
            writer.R8(this.AttributeFlags);
            writer.RB(this.BorderBits1);
            writer.RB(this.BorderBits2);
            writer.RA(this.FillColorBits);
            writer.R7();
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** privates

        // initialize XF info from file
        void InitFromRecord()
        {
            // background colors
            this.backColor = ColorFromIndex(this.FillColorBits & 0x7F);
            // Example for the default fill 0x20C0: the back index is 0x20C0 & 0x7F = 0x40, the
            // window frame index. The fore index is (0x2080 >> 7) = 0x41, the window index.
            this.foreColor = ColorFromIndex(((this.FillColorBits & 0x3F80) >> 7));
            // horizontal/vertical alignment, wordwrap
            this.hAlign = (HorizontalAlign)(this.AlignBits & 0x07);
            // Horizontal alignment is in bits 0 to 2, wrap in bit 3 and vertical alignment in bits
            // 4 and 5. The default AlignBits of 32 unpacks to horizontal 0, vertical 2 and no
            // wrap.
            this.vAlign = (VerticalAlign)((this.AlignBits & 0x30) >> 4);
            this.wrapText = ((this.AlignBits & 0x08) != 0);
            // get font info
            FontRecord fontRecord = this.book.bcv[this.FontIndex] as FontRecord;
            // When the table entry is not a FontRecord, font and fontColor keep their field
            // defaults, null and an empty Color.
            if (fontRecord != null) {
                this.font = fontRecord.Font;
                this.fontColor = ColorFromIndex(fontRecord.ColorIndex);
            }
            // get number format
            this.numberFormat = this.book.bcr[this.FormatIndex] as string;
            this.IsDateFormat = IndexOfUnquotedAny(this.numberFormat, numericChars) < 0 && IndexOfUnquotedAny(this.numberFormat, dateChars) > -1;
            // check if all info is used
            if (this.IsStyleXf || this.AttributeFlags == 0) this.AttributeFlags = (byte)~this.AttributeFlags; // inverted used flag
            // A style XF, or a record with no flags at all, has its flags inverted before the low
            // two bits are cleared. For example, a built-in record created with used 0 goes from
            // 0x00 to 0xFF to 0xFC, so every flag above the low two bits counts as set.
            this.AttributeFlags &= 0xFC; // mask off the two low bits
            // clear the settings whose used flag is off
            if (!HasFlag(StyleFlags.fePattern) || FillPattern == FillPattern.None) {
                // Setting FillBackColor to transparent also sets FillPattern to None in
                // BorderBits2. A pattern left in the record without its used flag is therefore
                // dropped as well.
                FillBackColor = Color.Transparent;
                FillForeColor = Color.Transparent;
            }
            if (!HasFlag(StyleFlags.feFont)) {
                // Null font and transparent color are the values ApplyToBook reads as no font
                // setting.
                Font = null;
                FontColor = Color.Transparent;
            }
            if (!HasFlag(StyleFlags.feFormatAlignment)) {
                // These setters also clear feFormatAlignment, which is already off here.
                HorizontalAlignment = (HorizontalAlign)(-1);
                VerticalAlignment = (VerticalAlign)(-1);
            }
        }

        /// <summary>
        /// Turns property values back into XF indexes and bits against the given workbook. Each
        /// used flag is set by whether its setting differs from the unset value, and protection is
        /// always marked used. Border styles, fill pattern, lock and indent already sit in the raw
        /// fields and are only touched here to give drawn borders a color.
        /// </summary>
        internal void ApplyToBook(Workbook workbook)
        {
            // protection
            this.SetFlag(StyleFlags.feProtection, true);
            // number format
            this.FormatIndex = -1;
            // FormatIndex stays -1 during the search so a miss can be told apart from a match. A
            // style without a number format ends at index 0.
            this.SetFlag(StyleFlags.feNumberFormat, false);
            if ((this.NumberFormat != null) && (this.NumberFormat.Length > 0)) {
                this.SetFlag(StyleFlags.feNumberFormat, true);
                string format = this.NumberFormat;
                short lastKey = 0;
                // Linear search by string equality; the first matching key wins if the same string
                // is stored under several keys.
                foreach (short key in workbook.bcr.Keys) {
                    if (key > lastKey) lastKey = key;
                    if ((string)workbook.bcr[key] == format) {
                        this.FormatIndex = key;
                        break;
                    }
                }
                if (this.FormatIndex < 0) {
                    // New custom formats get keys of 164 or more, one past the largest key visited.
                    // Keys are not sorted, so the largest is tracked during enumeration.
                    this.FormatIndex = (short)Math.Max(164, lastKey + 1);
                    // Storing the new entry in the workbook table means the same format on a later
                    // style is found by the search above.
                    workbook.bcr[this.FormatIndex] = format;
                }
            }
            this.FormatIndex = (((this.FormatIndex < 0) ? (short)0 : this.FormatIndex));
            // font
            this.FontIndex = -1;
            this.SetFlag(StyleFlags.feFont, false);
            // A font setting counts as used when either the font or its color is set. The missing
            // half comes from the workbook's iux font or the WindowText system color, which
            // ColorToIndex maps to 0x7FFF.
            if ((this.Font != null) || (this.FontColor != Color.Transparent)) {
                this.SetFlag(StyleFlags.feFont, true);
                Font styleFont = this.Font;
                Color color = this.FontColor;
                styleFont = (((styleFont == null) ? workbook.iux : styleFont));
                color = ((color == Color.Transparent) ? Color.FromKnownColor(KnownColor.WindowText) : color);
                short colorIndex = ColorToIndex(color);
                // A record matches only when Font.Equals and the stored color index both agree, so
                // the same font in two colors needs two records.
                for (short i = 0; i < workbook.bcv.Count; i += 1) {
                    FontRecord record = (FontRecord)workbook.bcv[i];
                    if (record.Font.Equals(styleFont) && record.ColorIndex == colorIndex) {
                        this.FontIndex = i;
                        break;
                    }
                }
                if (this.FontIndex < 0) {
                    // The appended record sits at Count - 1, which becomes FontIndex.
                    FontRecord newRecord = new FontRecord(styleFont, color);
                    workbook.bcv.Add(newRecord);
                    this.FontIndex = (short)(workbook.bcv.Count-1);
                }
            }
            this.FontIndex = (((this.FontIndex < 0) ? (short)0 : this.FontIndex));
            // alignment
            this.AlignBits = 32;
            this.SetFlag(StyleFlags.feFormatAlignment, false);
            // Example: HorizontalAlignment 2 with VerticalAlignment unset and WrapText true gives
            // 8 | 2 | (2 << 4) = 42. With only WrapText set it gives 8 | 0 | 32 = 40.
            if ((this.HorizontalAlignment != (HorizontalAlign)(-1)) || (this.VerticalAlignment != (VerticalAlign)(-1)) || this.WrapText) {   // hAlign, vAlign, wwrap
                this.SetFlag(StyleFlags.feFormatAlignment, true);
                this.AlignBits = (byte)((this.WrapText ? 8 : 0));
                HorizontalAlign halign = (HorizontalAlign)((this.HorizontalAlignment != (HorizontalAlign)(-1)) ? (int)this.HorizontalAlignment : 0);
                this.AlignBits |= (byte)((int)halign & 7);
                VerticalAlign valign = (VerticalAlign)((this.VerticalAlignment != (VerticalAlign)(-1)) ? (int)this.VerticalAlignment : 2);
                this.AlignBits |= (byte)(((int)valign << 4) & 48);
            }
            // fill
            this.FillColorBits = 0x20C0;
            this.SetFlag(StyleFlags.fePattern, false);
            // Only the back color decides whether a fill is used. A transparent fore color maps to
            // index 0x41, because ColorToIndex returns that for any zero-alpha color.
            if (this.FillBackColor != Color.Transparent) {        // BackColor
                this.SetFlag(StyleFlags.fePattern, true);
                int backIndex = ColorToIndex(this.FillBackColor);
                int foreIndex = ColorToIndex(this.FillForeColor);
                this.FillColorBits = (short)((backIndex & 0x7F) | ((foreIndex << 7) & 0x3F80));
            }
            // borders
            if (this.TopStyle != BorderStyle.None && IsEmpty(this.TopColor)) this.TopColor = Color.Black;
            // A border with a style but color index 0 reads back as transparent, so each drawn
            // side is given black here. The diagonal gets black only when it has both a direction
            // and a style.
            if (this.BottomStyle != BorderStyle.None && IsEmpty(this.BottomColor)) this.BottomColor = Color.Black;
            if (this.LeftStyle != BorderStyle.None && IsEmpty(this.LeftColor)) this.LeftColor = Color.Black;
            if (this.RightStyle != BorderStyle.None && IsEmpty(this.RightColor)) this.RightColor = Color.Black;
            if (this.DiagonalDirection != DiagonalDirection.None && this.DiagonalStyle != BorderStyle.None && IsEmpty(this.DiagonalColor)) this.DiagonalColor = Color.Black;
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** ICloneable

        public object Clone()
        {
            // Shallow copy: value fields and raw bits are copied, while the Font object and the
            // book are shared with the original.
            return base.MemberwiseClone();
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets the font used for cell styles.
        /// </summary>
        public Font Font
        {
            get {return font;}
            set {font = value;}
        }

        /// <summary>
        /// Gets or sets the font color used for cell styles.
        /// </summary>
        public Color FontColor
        {
            get {return fontColor;}
            // Zero-alpha colors, including Color.Empty, are normalized to Color.Transparent, the
            // value that marks the font color as unset.
            set {fontColor = IsEmpty(value)? Color.Transparent: value;}
        }

        /// <summary>
        /// Gets or sets the background color used for cell styles.
        /// </summary>
        public Color FillBackColor
        {
            get { return backColor; }
            set {
                // Zero alpha or the Window system color means no fill: the color becomes
                // transparent and FillPattern becomes None. Any other color switches FillPattern
                // to Solid, replacing a pattern set earlier.
                if (IsEmpty(value) || value == SystemColors.Window) {
                    backColor = Color.Transparent;
                    FillPattern = FillPattern.None;
                } else {
                    backColor = value;
                    FillPattern = FillPattern.Solid;
                }
            }
        }

        /// <summary>
        /// Gets or sets the fill pattern style.
        /// </summary>
        public FillPattern FillPattern
        {
            // The top six bits of BorderBits2, shifted down by 26.
            get { return (FillPattern)(short)(this.BorderBits2 >> 26); }
            set {
                // Keeps the low 26 bits, which hold the border colors and diagonal style, and
                // writes the pattern above them.
                Int64 t = this.BorderBits2 & 0x3FFFFFF;
                this.BorderBits2 = (int)(t | ((short)value << 26));
            }
        }

        /// <summary>
        /// Gets or sets the pattern color used for cell styles.
        /// </summary>
        public Color FillForeColor  
        {             
            get {return foreColor;}
            // Unlike FillBackColor, this setter leaves FillPattern unchanged.
            set {foreColor = IsEmpty(value)? Color.Transparent: value;}
        }

        /// <summary>
        /// Gets or sets the number format used for cell styles.
        /// </summary>
        public string NumberFormat
        {
            // Null reads as an empty string, so ApplyToBook and Equals can compare the value
            // directly.
            get { return (this.numberFormat == null) ? string.Empty : this.numberFormat; }
            set {
                numberFormat = value;
                //
                IsDateFormat = IndexOfUnquotedAny(numberFormat, numericChars) < 0 && IndexOfUnquotedAny(numberFormat, dateChars) > -1;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal text alignment for cell styles.
        /// </summary>
        public HorizontalAlign HorizontalAlignment
        {
            get {return hAlign;}
            set
            {
                hAlign = value;
                // Setting -1 clears feFormatAlignment even if vertical alignment or wrap is still
                // set. ApplyToBook recomputes the flag from all three.
                SetFlag(StyleFlags.feFormatAlignment, value != (HorizontalAlign)(-1));
            }
        }

        /// <summary>
        /// Gets or sets the vertical text alignment for cell styles.
        /// </summary>
        public VerticalAlign VerticalAlignment
        {
            get {return vAlign;}
            set
            {
                vAlign = value;
                SetFlag(StyleFlags.feFormatAlignment, value != (VerticalAlign)(-1));
            }
        }

        /// <summary>
        /// Gets or sets the WrapText property for cell styles.
        /// </summary>
        public bool WrapText
        {
            get { return wrapText; }
            set
            {
                wrapText = value;
                // Marks alignment as used even when the value is false.
                SetFlag(StyleFlags.feFormatAlignment,true);
            }
        }

        public int IndentLevel
        {
            get { return this.IndentValue; }
            set {
                // Values below 0 or above 180 become 0, except 255, which is kept. For example 200
                // stores 0 and 90 stores 90.
                if (value < 0 || (value > 180 && value != 255)) value = 0;
                this.IndentValue = (byte)value;
                SetFlag(StyleFlags.feFormatAlignment, true);
            }
		}

        /// <summary>
        /// Gets or sets a value indicating whether the cell is locked.
        /// </summary>
        public bool IsLocked
        {
            // Bit 0 of ProtectionBits. The setter clears that bit and sets it again only for true,
            // leaving the other protection bits as they are.
            get { return ((this.ProtectionBits & 0x1) != 0); }
            set {
                int t = this.ProtectionBits & ~0x1;
                if (value) t |= 0x1;
                this.ProtectionBits = (short)t;
            }
        }

        /// <summary>
        /// Sets all four border lines to use the same line style.
        /// </summary>
        /// <param name="style"></param>
        public void SetBorderStyle(BorderStyle style)
        {
            // Each assignment runs its setter and recomputes feBorder. The diagonal line is not
            // affected.
            this.LeftStyle = style;
            this.TopStyle = style;
            this.RightStyle = style;
            this.BottomStyle = style;
        }
        /// <summary>
        /// Sets all four border lines to use the same color.
        /// </summary>
        /// <param name="color"></param>
        public void SetBorderColor(Color color)
        {
            this.LeftColor = color;
            this.TopColor = color;
            this.RightColor = color;
            this.BottomColor = color;
        }
        /// <summary>
        /// Gets or sets the shape of the left border.
        /// </summary>
        public BorderStyle LeftStyle
        {
            get { return (BorderStyle)(this.BorderBits1 & 0xF); }
            set
            {
                // Clears bits 0 to 3, ORs in the new style, then recomputes feBorder. The other
                // side setters do the same on their own 4-bit groups.
                this.BorderBits1 &= ~(int)0xF;
                this.BorderBits1 |= (byte)value;
                UpdateBorderFlag();
            }
        }
        /// <summary>
        /// Gets or sets the shape of the right border.
        /// </summary>
        public BorderStyle RightStyle
        {
            get { return (BorderStyle)((this.BorderBits1 & 0xF0) >> 4); }
            set
            {
                this.BorderBits1 &= ~(int)0xF0;
                this.BorderBits1 |= ((byte)value << 4);
                UpdateBorderFlag();
            }
        }
        /// <summary>
        /// Gets or sets the shape of the top border.
        /// </summary>
        public BorderStyle TopStyle
        {
            get { return (BorderStyle)((this.BorderBits1 & 0xF00) >> 8); }
            set
            {
                this.BorderBits1 &= ~(int)0xF00;
                this.BorderBits1 |= ((byte)value << 8);
                UpdateBorderFlag();
            }
        }
        /// <summary>
        /// Gets or sets the shape of the bottom border.
        /// </summary>
        public BorderStyle BottomStyle
        {
            get { return (BorderStyle)((this.BorderBits1 & 0xF000) >> 12); }
            set
            {
                this.BorderBits1 &= ~(int)0xF000;
                this.BorderBits1 |= ((byte)value << 12);
                UpdateBorderFlag();
            }
        }
        private void UpdateBorderFlag()
        {
            // feBorder is on when any of the four side styles is not 0. Diagonal direction and
            // style do not change it.
            bool used = true;
            if (this.LeftStyle == 0 && this.RightStyle == 0 && this.TopStyle == 0 && this.BottomStyle == 0) used = false;
            this.SetFlag(StyleFlags.feBorder, used);
        }
        /// <summary>
        /// Gets or sets the color of the left border.
        /// </summary>
        public Color LeftColor
        {
            // Index 0 reads back as Color.Transparent. The setter leaves index 0 for zero-alpha
            // colors and otherwise stores the nearest palette index from ColorToIndex, so a color
            // reads back as its palette entry, not the exact value set.
            get { return ColorFromIndex(((this.BorderBits1 & 0x7F0000) >> 16)); }
            set
            {
                this.BorderBits1 &= ~0x7F0000;
                if (!IsEmpty(value)) {
                    this.BorderBits1 |= (((ColorToIndex(value) & 0x7F) << 16));
                }
            }
        }
        /// <summary>
        /// Gets or sets the color of the right border.
        /// </summary>
        public Color RightColor
        {
            // Bits 23 to 29 of BorderBits1, handled like LeftColor.
            get { return ColorFromIndex(((this.BorderBits1 & 0x3F800000) >> 23)); }
            set
            {
                this.BorderBits1 &= ~0x3F800000;
                if (!IsEmpty(value)) {
                    this.BorderBits1 |= (((ColorToIndex(value) & 0x7F) << 23));
                }
            }
        }
        /// <summary>
        /// Gets or sets the color of the top border.
        /// </summary>
        public Color TopColor
        {
            // Bits 0 to 6 of BorderBits2, handled like LeftColor.
            get { return ColorFromIndex(((int)this.BorderBits2 & 0x7F)); }
            set
            {
                this.BorderBits2 &= ~(int)0x7F;
                if (!IsEmpty(value)) {
                    this.BorderBits2 |= (ushort)(ColorToIndex(value) & 0x7F);
                }
            }
        }
        /// <summary>
        /// Gets or sets the color of the bottom border.
        /// </summary>
        public Color BottomColor
        {
            // Bits 7 to 13 of BorderBits2.
            get { return ColorFromIndex(((this.BorderBits2 & 0x3F80) >> 7)); }
            set
            {
                this.BorderBits2 &= ~0x3F80;
                if (!IsEmpty(value)) {
                    this.BorderBits2 |= (((ColorToIndex(value) & 0x7F) << 7));
                }
            }
        }
        /// <summary>
        /// Gets or sets the styles for all cell diagonals.
        /// </summary>
        public DiagonalDirection DiagonalDirection
        {
            // The setter keeps the low 30 bits of BorderBits1 and shifts the direction into the
            // top two.
            get { return (DiagonalDirection)((this.BorderBits1 & 0xC0000000) >> 30); }
            set { this.BorderBits1 &= 0x3FFFFFFF; this.BorderBits1 |= ((int)value << 30); }
        }
        /// <summary>
        /// Gets or sets the shape of the diagonal border line(s) that the cell uses.
        /// </summary>
        public BorderStyle DiagonalStyle
        {
            // Bits 21 to 24 of BorderBits2. Unlike the side styles, this setter does not update
            // feBorder.
            get { return (BorderStyle)((this.BorderBits2 & 0x01E00000) >> 21); }
            set { this.BorderBits2 &= ~0x01E00000; this.BorderBits2 |= ((byte)value << 21); }
        }
        /// <summary>
        /// Gets or sets the color of the diagonal border line(s) that the cell uses.
        /// </summary>
        public Color DiagonalColor
        {
            // Bits 14 to 20 of BorderBits2.
            get { return ColorFromIndex(((this.BorderBits2 & 0x1FC000) >> 14)); }
            set {
                this.BorderBits2 &= ~0x1FC000;
                if (!IsEmpty(value)) {
                    this.BorderBits2 |= (((ColorToIndex(value) & 0x7F) << 14));
                }
            }
        }
#endregion

        //------------------------------------------------------------------------
        #region ** static utils

        // helpers
        internal static Color ColorFromIndex(int index)
        {
            // The window, window frame and window text indexes map to system colors, 0 maps to
            // transparent, and any index past the palette maps to black. Other indexes read the
            // palette entry, taking its low byte as red, middle byte as green and high byte as
            // blue, fully opaque.
            if (index == ColorIndexWindow) return SystemColors.Window;
            if (index == ColorIndexWindowFrame) return SystemColors.WindowFrame;
            if (index == ColorIndexWindowText) return SystemColors.WindowText;
            if (index == 0) return Color.Transparent;
            if (index > palette.Length - 1) return Color.Black;
            int rgb = palette[index];
            return Color.FromArgb(((rgb & 0xFF)), ((rgb & 0xFF00) >> 8), ((rgb & 0xFF0000) >> 16));
        }
        internal static short ColorToIndex(Color color)
        {
            // System colors map back to their special indexes, and zero-alpha colors map to 0x41.
            // Any other color gets the index from 8 to 63 with the smallest squared RGB distance.
            // Ties go to the first such index, and the loop stops at the first exact match because
            // bestDistance drops to 0.
            if (color == SystemColors.Window) return 0x41;
            if (color == SystemColors.WindowFrame) return ColorIndexWindowFrame;
            if (color == SystemColors.WindowText) return ColorIndexWindowText;
            if (IsEmpty(color)) return ColorIndexWindow;
            int bestIndex = 0;
            int bestDistance = int.MaxValue;
            int last = ColorIndexWindowFrame;
            int first = 8;
            for (int index = first; index < last && bestDistance > 0; index++) {
                Color entry = ColorFromIndex(index);
                int dr = color.R - entry.R;
                int dg = color.G - entry.G;
                int db = color.B - entry.B;
                int distance = dr * dr + dg * dg + db * db;
                if (distance < bestDistance) {
                    bestDistance = distance;
                    bestIndex = index;
                }
            }
            return (short)bestIndex;
        }
        /// <summary>
        /// Converts a .NET format string into an Excel format string.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string ConvertNetFormatForType(string format, Type type)
        {
            format = ToExcelFormat(format, type);
            // The '$-' test skips formats that already carry a locale prefix, including the one
            // ToExcelFormat adds when the current culture's LCID is 1041. This keeps the prefix
            // from being added twice.
            if (type == typeof(DateTime) && format.IndexOf("$-") < 0) {
                // Japanese dates need an explicit locale prefix
                if (cachedLcid < 0) {
                    try { cachedLcid = System.Windows.Forms.Application.CurrentCulture.LCID; }
                    catch { cachedLcid = 0; }
                }
                if (cachedLcid == 1041) {
                    format = "[$-411]" + format;
                }
            }
            return format;
        }

        /// <summary>
        /// Converts a .NET format string into an Excel format string.
        /// Uses culture-specific info to translate predefined format specifiers.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string ConvertNetFormat(string format)
        {
            // With no type, c, n, p and e still map to number formats, but d, f and g without a
            // digit count map to date patterns.
            return ToExcelFormat(format, null);
        }
        /// <summary>
        /// Converts an Excel format string into a .NET format string.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string ConvertFromExcelFormat(string format)
        {
            return FromExcelFormat(format);
        }
        static string ToExcelFormat(string format, Type type)
        {
            // Builds both lookup tables on first use. ijq maps the .NET date specifiers to codes 0
            // to 16, and ijr maps c, n, p, e and x in both cases to codes 0 to 9, the values the
            // switches below test.
            if (FormatCodes.ijq == null) {
                FormatCodes.ijq = new Hashtable(34, 0.5f) { { "D", 0 }, { "d", 1 }, { "t", 2 }, { "T", 3 }, { "f", 4 }, { "F", 5 }, { "g", 6 }, { "G", 7 }, { "m", 8 }, { "M", 9 }, { "r", 10 }, { "R", 11 }, { "s", 12 }, { "u", 13 }, { "U", 14 }, { "y", 15 }, { "Y", 16 }, };
                if (FormatCodes.ijr == null) {
                    FormatCodes.ijr = new Hashtable(20, 0.5f) { { "c", 0 }, { "C", 1 }, { "n", 2 }, { "N", 3 }, { "p", 4 }, { "P", 5 }, { "e", 6 }, { "E", 7 }, { "x", 8 }, { "X", 9 }, };
                }
            }
            // empty format = 0
            if (format == null || format.Length == 0) {
                // An empty format becomes the short date specifier for DateTime, which is expanded
                // below, and stays empty for everything else.
                if (type != typeof(DateTime)) return string.Empty;
                format = "d";
            }

            // replacements based on current culture
            bool isDate = (type == null || type == typeof(object) || type == typeof(DateTime));
            NumberFormatInfo nfi = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            DateTimeFormatInfo dtfi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;

            // by default, preserve original number of decimal places
            int lenDec = nfi.NumberDecimalDigits;
            bool hasDigits = false;
            if (format.StartsWith("c") || format.StartsWith("C")) {
                lenDec = nfi.CurrencyDecimalDigits;
            }

            // user-specified decimal digits
            if (digitsRegex.Match(format).Success) {
                try {
                    lenDec = System.Int32.Parse(format.Substring(1));
                    format = format.Substring(0, 1);
                    isDate = false;
                    hasDigits = true;
                } catch { }
            }

            // decimal digits
            string digits = string.Empty;
            if (lenDec > 0) {
                digits = "." + new string('0', lenDec);
            }

            // replace standard numeric formatters
            string s = format;
            // Looks up the whole format string, so multi-character custom formats find no code and
            // fall through to the conversions below.
            switch (FormatCodes.ijr[s])
{
                case 0: // "c", "C":
                case 1:
                    return GetCurrencyFormat(nfi, digits);
                case 2: // "n", "N":
                case 3:
                    return string.Format("#,##0{0}", digits);
                case 4: // "p", "P":
                case 5:
                    return string.Format("0{0}%", digits);
                case 6: // "e", "E":
                case 7:
                    // Example: E2 gives 0.00E+000, while a zero digit count, as in E0, gives
                    // 000000E+000.
                    return (digits.Length > 0) ? string.Format("0{0}E+000", digits) : "000000E+000";
                case 8: // "x", "X": not supported
                case 9:
                    return string.Empty;
            }

            // if user specified number of digits, format them like a number
            if (!isDate) {
                switch (format) {
                    case "d":
                    case "D":
                        return new string('0', hasDigits ? Math.Max(1, lenDec) : 1);
                    case "f":
                    case "F":
                        return string.Format("0{0}", digits);
                    case "g":
                    case "G":
                        return string.Empty;
                }
            }

            // replace standard datetime formatters
            if (isDate) {
                // Expands single-letter date specifiers into the current culture's patterns, which
                // the block below rewrites to Excel notation.
                switch (FormatCodes.ijq[format])
{
                    case 0: // "D":
                        format = dtfi.LongDatePattern;
                        break;
                    case 1: // "d":
                        format = dtfi.ShortDatePattern;
                        break;
                    case 2: // "t":
                        format = dtfi.ShortTimePattern;
                        break;
                    case 3: // "T":
                        format = dtfi.LongTimePattern;
                        break;
                    case 4: // "f":
                        format = string.Format("{0} {1}", dtfi.LongDatePattern, dtfi.ShortTimePattern);
                        break;
                    case 5: // "F":
                        format = string.Format("{0} {1}", dtfi.LongDatePattern, dtfi.LongTimePattern);
                        break;
                    case 6: // "g":
                        format = string.Format("{0} {1}", dtfi.ShortDatePattern, dtfi.ShortTimePattern);
                        break;
                    case 7: // "G":
                        format = string.Format("{0} {1}", dtfi.ShortDatePattern, dtfi.LongTimePattern);
                        break;
                    case 8: // "m":
                    case 9: // "M":
                        format = dtfi.MonthDayPattern;
                        break;
                    case 10: // "r":
                    case 11: // "R":
                        format = dtfi.RFC1123Pattern;
                        break;
                    case 12: // "s":
                        format = dtfi.SortableDateTimePattern;
                        break;
                    case 13: // "u":
                        format = dtfi.UniversalSortableDateTimePattern;
                        break;
                    case 14: // "U":
                        format = dtfi.FullDateTimePattern;
                        break;
                    case 15: // "y":
                    case 16: // "Y":
                        format = dtfi.YearMonthPattern;
                        break;
                }
            }

            // translate .NET cell format to Excel
            if (isDate) {
                // The unquoted-character tests use this lowercased copy, taken before any
                // replacement, so later rewrites do not change which blocks run.
                string lower = format.ToLower();

                // time parts
                if (IndexOfUnquotedAny(lower, timeChars) > -1) {
                    // convert fraction of second to number of decimals
                    format = ReplaceFormatText(format, ".ff", ".00");
                    format = ReplaceFormatText(format, ".f", ".0");

                    // Any 't' here, quoted or not, turns every unquoted h into H before tt and t
                    // are rewritten below.
                    if (format.IndexOf('t') > -1) {
                        format = ReplaceFormatText(format, "h", "H");
                    }
                }
                // date parts
                if (IndexOfUnquotedAny(lower, dateSeparatorChars) > -1) {
                    // Example: for a culture whose short date is M/d/yyyy and short time h:mm tt,
                    // g expands to M/d/yyyy h:mm tt. These steps, with the ones above and below,
                    // turn it into m/D/YYYY H:mm AM/PM.
                    format = ReplaceFormatText(format, "M", "m");
                    format = ReplaceFormatText(format, "d", "D");
                    format = ReplaceFormatText(format, "y", "Y");
                }
                // convert AM to A (except if in quotes)
                format = ReplaceFormatText(format, "tt", "AM/PM");
                format = ReplaceFormatText(format, "t", "A/P");
                // prefix the Japanese locale id
                if (System.Globalization.CultureInfo.CurrentCulture.LCID == 1041) {
                    format = "[$-411]" + format;
                }
            }

            // replace all string delimiters
            format = format.Replace("'", "\"");

            // all done
            return format;
        }
        /// <summary>
        /// Builds a positive and a negative section joined by ';', placing '$' where the culture's
        /// CurrencyPositivePattern and CurrencyNegativePattern put the symbol.
        /// </summary>
        static string GetCurrencyFormat(NumberFormatInfo nfi, string digits)
        {
            string result = string.Empty;
            string number = "#,##0";
            // Without a positive first group size the number gets no thousands separator: 0
            // instead of #,##0.
            if ((nfi.CurrencyGroupSizes.Length == 0) || (nfi.CurrencyGroupSizes[0] <= 0)) {
                number = "0";
            }
            number = number + digits;
            // Pattern 0 and any unlisted value put the symbol in front with no space.
            switch (nfi.CurrencyPositivePattern)
            {
                case 1:
                    result = number + "$;";
                    break;

                case 2:
                    result = "$ " + number + ";";
                    break;

                case 3:
                    result = number + " $;";
                    break;

                default:
                    result = "$" + number + ";";
                    break;
            }
            // Example: symbol €, positive pattern 3, negative pattern 8 and digits .00 give
            // #,##0.00 $;-#,##0.00 $. The replacement below then makes it #,##0.00 "€";-#,##0.00
            // "€".
            switch (nfi.CurrencyNegativePattern)
            {
                case 1:
                    result = result + "-$" + number;
                    break;

                case 2:
                    result = result + "$-" + number;
                    break;

                case 3:
                    result = result + "$" + number + "-";
                    break;

                case 4:
                    result = result + "(" + number + "$)";
                    break;

                case 5:
                    result = result + "-" + number + "$";
                    break;

                case 6:
                    result = result + number + "-$";
                    break;

                case 7:
                    result = result + number + "$-";
                    break;

                case 8:
                    result = result + "-" + number + " $";
                    break;

                case 9:
                    result = result + "-$ " + number;
                    break;

                case 10:
                    result = result + number + " $-";
                    break;

                case 11:
                    result = result + "$ " + number + "-";
                    break;

                case 12:
                    result = result + "$ -" + number;
                    break;

                case 13:
                    result = result + number + "- $";
                    break;

                case 14:
                    result = result + "($ " + number + ")";
                    break;

                case 15:
                    result = result + "(" + number + " $)";
                    break;

                default:
                    result = result + "($" + number + ")";
                    break;
            }
            // Every '$' in both sections is replaced, so the culture's symbol appears in double
            // quotes wherever it was placed.
            if (nfi.CurrencySymbol != "$") {
                result = result.Replace("$", "\"" + nfi.CurrencySymbol + "\"");
            }
            return result;
        }
        /// <summary>
        /// Reverses ToExcelFormat as far as its rules go. It drops Excel-only codes, adjusts the
        /// case of date and time letters for .NET, keeps only the first section of date and time
        /// formats, and turns double quotes into single quotes.
        /// </summary>
        static string FromExcelFormat(string format)
        {
            // null formats behave like empty formats
            if (format == null || format.Length == 0) return format;

            // replace explicit locale references
            format = localeRegex.Replace(format, "'$1'");
            // replace other brackets

            format = bracketRegex.Replace(format, string.Empty);
            // replace fractional formats
            format = fractionRegex.Replace(format, ".####");
            // remove * \
            format = ReplaceFormatText(format, "*", string.Empty);
            // Each removal keeps the character that follows, so \x becomes x and *x becomes x. The
            // two-character padding codes _(, _) and _- are removed before the plain _ so their
            // padding character goes with it.
            format = ReplaceFormatText(format, "\\", string.Empty);
            format = ReplaceFormatText(format, "_(", string.Empty);
            format = ReplaceFormatText(format, "_)", string.Empty);
            format = ReplaceFormatText(format, "_-", string.Empty);
            format = ReplaceFormatText(format, "_", string.Empty);
            format = ReplaceFormatText(format, "@", string.Empty);

            // time parts
            string lower = format.ToLower();
            // Any unquoted s, a or ':' marks a time format. Example: m/d/yyyy h:mm AM/PM passes
            // through m/d/yyyy H:mm AM/PM and m/d/yyyy h:mm tt, and the date block below ends it
            // as M/d/yyyy h:mm tt.
            if (IndexOfUnquotedAny(lower, timeChars) > -1) {
                format = ReplaceFormatText(format, "h", "H");
                format = ReplaceFormatText(format, "S", "s");
                format = ReplaceFormatText(format, ".00", ".ff");
                format = ReplaceFormatText(format, ".0", ".f");
                // With a date present, M is left for the date block to settle and only a minute
                // after ':' is lowercased. In a pure time format every M is a minute.
                if (IndexOfUnquotedAny(lower, dateSeparatorChars) > -1) {
                    format = ReplaceFormatText(format, ":MM", ":mm");
                    format = ReplaceFormatText(format, ":M", ":m");
                } else {
                    format = ReplaceFormatText(format, "M", "m");
                }
                // am/pm is matched before a/p so the longer designator is not split; both match in
                // any case.
                format = ReplaceFormatTokenIgnoreCase(format, "am/pm", "tt", true);
                format = ReplaceFormatTokenIgnoreCase(format, "a/p", "t", true);
                // The H written above is turned back into h whenever a 't' remains.
                if (format.IndexOf('t') > -1) { // 12-hour clock
                    format = ReplaceFormatText(format, "H", "h");
                }
                // remove second ';'
                int i = format.IndexOf(';');
                // Keeps only the text before the first ';'.
                if (i > -1) {
                    format = format.Substring(0, i);
                }
            }
            // Uses the lowercased copy taken before the time block. Month m becomes M and day and
            // year become lowercase. When a time part is also present, minutes after ':' are put
            // back to lowercase.
            if (IndexOfUnquotedAny(lower, dateSeparatorChars) > -1) {
                format = ReplaceFormatText(format, "m", "M");
                format = ReplaceFormatText(format, "D", "d");
                format = ReplaceFormatText(format, "Y", "y");
                if (IndexOfUnquotedAny(lower, timeChars) > -1) {
                    format = ReplaceFormatText(format, ":MM", ":mm");
                    format = ReplaceFormatText(format, ":M", ":m");
                }
                // remove second ';'
                int i = format.IndexOf(';');
                if (i > -1) {
                    format = format.Substring(0, i);
                }
            }

            // replace all string delimiters
            format = format.Replace("\"", "'");

            // done
            return format;
        }
        internal static string ReplaceFormatText(string text, string oldValue, string newValue)
        {
            return ReplaceFormatTokenIgnoreCase(text, oldValue, newValue, false);
        }
        /// <summary>
        /// Replaces each occurrence of oldValue that lies outside single or double quotes and not
        /// right after a backslash, scanning left to right. Replaced text is not rescanned and does
        /// not change the quote state. For example, replacing h with H in h:mm "h" gives H:mm "h".
        /// </summary>
        internal static string ReplaceFormatTokenIgnoreCase(string text, string oldValue, string newValue, bool ignoreCase)
        {
            // only if found
            if (!ignoreCase && text.IndexOf(oldValue) < 0) return text;

            // not inside quotes
            bool insideDD = false;
            bool insideSQ = false;
            bool ignoreIt = false;

            // do it
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                // get next char
                char ch = text[i];
                // A character right after a backslash is skipped once. ignoreIt is cleared by the
                // next character, so in \\h the second backslash is escaped and h is not.
                bool okToChange = (insideDD || insideSQ || ignoreIt) ? false : true;

                // check if string matches
                int count = oldValue.Length;
                // Compare with a length checks only what remains of text at i, so a token cut off
                // by the end of the text never matches. With ignoreCase true there is no IndexOf
                // shortcut, and every position is compared.
                if (okToChange && string.Compare(text, i, oldValue, 0, count, ignoreCase) == 0) {
                    i += count-1;
                    sb.Append(newValue);

                } else
                {
                    // add char
                    sb.Append(ch);

                    // adjust flags for next pass
                    ignoreIt = !ignoreIt && ch == '\\';
                    // A single quote toggles its state only outside double quotes, and a double
                    // quote only outside single quotes.
                    if (ch == '\'' && !insideDD) insideSQ = !insideSQ;
                    if (ch == '"' && !insideSQ) insideDD = !insideDD;
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Returns the index of the first character from chars found outside quotes and not right
        /// after a backslash, or -1. Quote and escape tracking follow ReplaceFormatTokenIgnoreCase.
        /// For example, 0 "days" gives -1 for the date characters but 0 for '0' and '#'.
        /// </summary>
        internal static int IndexOfUnquotedAny(string text, params char[] chars)
        {
            // not inside quotes
            bool insideDD = false;
            bool insideSQ = false;
            bool ignoreIt = false;

            // do it
            for (int index = 0; index < text.Length; index++) {

                // get next char
                char ch = text[index];
                bool okToChange = (insideDD || insideSQ || ignoreIt) ? false : true;

                // check if string matches
                if (okToChange)
                {
                    foreach (char cch in chars)
                    {
                        // return found location
                        if (ch == cch) return index;
                    }
                }

                // adjust flags for next pass
                ignoreIt = !ignoreIt && ch == '\\';
                if (ch == '\'' && !insideDD) insideSQ = !insideSQ;
                if (ch == '"' && !insideSQ) insideDD = !insideDD;
            }

            // not found
            return -1;
        }

        /// <summary>
        /// Only alpha is checked, so Color.Empty, Color.Transparent and any other zero-alpha color
        /// count as empty.
        /// </summary>
        static bool IsEmpty(Color color) { return  color.A == 0; }
        //
        static char[] dateChars = new char[] { 'd', 'm', 'y', 's', 'D', 'M', 'Y', 'S' };  // special chars indicating date formats
        static char[] numericChars = new char[] { '0', '#' };                        // special chars indicating numeric format

        /// <summary>  cached current language LCID, or 0 if unknown. </summary>
        static int       cachedLcid = -1;
        /// <summary>
        /// These sets are tested against lowercased text, so they list lowercase letters only.
        /// </summary>
        static char[] timeChars        = { 's', 'a', ':' };
        static char[] dateSeparatorChars       = { 'd', 'y', '/' };

        /// <summary>
        /// Matches a bracketed block starting with $ and at least one character other than '-' or
        /// ']', capturing those characters. [$€-1] becomes '€', while [$-411] does not match here
        /// and is removed by bracketRegex.
        /// </summary>
        static System.Text.RegularExpressions.Regex localeRegex 
            = new System.Text.RegularExpressions.Regex(@"\[\$([^\-\]]+)[^\]]*\]", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// A single letter followed only by digits, such as N2 or D10.
        /// </summary>
        static System.Text.RegularExpressions.Regex digitsRegex 
            = new System.Text.RegularExpressions.Regex(@"^[A-Za-z][0-9]+$", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// Removes any remaining bracketed block, such as [Red].
        /// </summary>
        static System.Text.RegularExpressions.Regex bracketRegex 
            = new System.Text.RegularExpressions.Regex(@"\[[^\]]*\]", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// A space, question marks, '/', then digits or question marks at the end. # ?/? becomes
        /// #.####.
        /// </summary>
        static System.Text.RegularExpressions.Regex fractionRegex 
            = new System.Text.RegularExpressions.Regex(@" \?+/[0-9\?]+$", System.Text.RegularExpressions.RegexOptions.Compiled);
#endregion
        /// <summary>
        /// Checks whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">An object to compare with. </param>
        public override bool Equals(object obj)
        {
            // Compares through the properties, so Rotation, AttributeFlags, protection bits other
            // than the lock bit, and IsDateFormat do not affect equality. Number formats compare
            // as strings, with null equal to empty.
            SellaRex that = obj as SellaRex;
            if (that == null) return false;
            //
            if (that.Font == null && this.Font != null) return false;
            if (that.Font != null && this.Font == null) return false;
            if (that.Font != null && !that.Font.Equals(this.Font)) return false;

            if (that.FontColor != this.FontColor) return false;
            if (that.FillBackColor != this.FillBackColor) return false;
            if (that.NumberFormat != this.NumberFormat) return false;
            if (that.HorizontalAlignment != this.HorizontalAlignment) return false;
            if (that.VerticalAlignment != this.VerticalAlignment) return false;
            if (that.WrapText != this.WrapText) return false;
            if (that.IndentLevel != this.IndentLevel) return false;
            if (that.LeftStyle != this.LeftStyle) return false;
            if (that.TopStyle != this.TopStyle) return false;
            if (that.RightStyle != this.RightStyle) return false;
            if (that.BottomStyle != this.BottomStyle) return false;
            if (that.LeftColor != this.LeftColor) return false;
            if (that.TopColor != this.TopColor) return false;
            if (that.RightColor != this.RightColor) return false;
            if (that.BottomColor != this.BottomColor) return false;
            if (that.DiagonalDirection != this.DiagonalDirection) return false;
            if (that.DiagonalStyle != this.DiagonalStyle) return false;
            if (that.DiagonalColor != this.DiagonalColor) return false;
            if (that.FillPattern != this.FillPattern) return false;
            if (that.FillForeColor != this.FillForeColor) return false;
            if (that.IsLocked != this.IsLocked) return false;
            //
            return true;
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        }
}
