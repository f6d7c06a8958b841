using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace C1.Silverlight.Excel
{
    #region XLStyle

    /// <summary>
    /// Represents a cell style.
    /// </summary>
    public class XLStyle : ICloneable
    {
        #region ** fields

        internal const int CLR_WINDOWFRAME = 0x41;
        internal const int CLR_WINDOW = 0x40;
        internal const int CLR_WINDOWINFO = 0x50;
        internal const int CLR_WINDOWTEXT = 0x7fff;

        C1XLBook _book;                     // owner book
        internal XLFont _font;              // index to FONT record for cell
        Color _backColor;                   // Pattern style background color
        Color _patternColor;                // Pattern style foreground color
        string _format;                     // Format string
        short _indentLevel;                 // Indentation level of text

        // Use these to properly decode fix points values
        internal bool _isDateFormat;        // True if cell value is a date

        // These are readonly (not accessible from document model)
        short _ifnt;                        // Index to FONT record
        short _ifmt;                        // Index to FORMAT
        short _flocked;                     // Bit Flags
        byte _rot;                          // Text Rotation angle
        byte _used;                         // Used attribute flags

        private static int[] _palette = new int[]{
               0x000000, 0xffffff, 0x0000ff, 0x00ff00, 0xff0000, 0x00ffff, 0xff00ff, 0xffff00, //R G B YELLOW MAGENTA AQUA 
               0x000000, 0xffffff, 0x0000ff, 0x00ff00, 0xff0000, 0x00ffff, 0xff00ff, 0xffff00,
               0x000084, 0x008600, 0x840000, 0x008684, 0x840084, 0x848600, 0xc6c7c6, 0x848684,
               0xff9e9c, 0x63289c, 0xceffff, 0xffffce, 0x630063, 0x8486ff, 0xce6100, 0xffcfce,
               0x840000, 0xff00ff, 0x00ffff, 0xffff00, 0x840084, 0x000084, 0x848600, 0xff0000,
               0xffcf00, 0xffffce, 0xceffce, 0x9cffff, 0xffcf9c, 0xce9eff, 0xff9ece, 0x9ccfff,
               0xff6131, 0xcecf31, 0x00cf9c, 0x00cfff, 0x009eff, 0x0061ff, 0x9c6163, 0x949694,
               0x632800, 0x639e31, 0x002800, 0x002831, 0x01289c, 0x63289c, 0x9c2831, 0x312831,
               0xffffff, 0xffffff, 0x000000, 0xdeedef, 0x000000, 0xffffff, 0x99a8ac, 0xc56a31,
               0x000000, 0xc8d0d4, 0x000000, 0xffffff, 0x000000, 0x000000, 0xffffff, 0x000000
           };

        /// <summary>
        /// Default color schema from Microsoft Excel 2003.
        /// </summary>
        internal static Color[] DefaultColorSchema = { 
            Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF),     // 0. Window
            Color.FromArgb(0xFF, 0x00, 0x00, 0x00),     // 1. WindowText
            Color.FromArgb(0xFF, 0xEF, 0xEF, 0xE7),     // 2. Control
            Color.FromArgb(0xFF, 0x18, 0x49, 0x7B),     // 3. AccentDark
            Color.FromArgb(0xFF, 0x4A, 0x82, 0xBD),     // 4. Accent
            Color.FromArgb(0xFF, 0xC6, 0x51, 0x4A),     // 5. AccentRed
            Color.FromArgb(0xFF, 0x9C, 0xBA, 0x5A),     // 6. AccentGreen
            Color.FromArgb(0xFF, 0x84, 0x65, 0xA5),     // 7. AccentPurple
            Color.FromArgb(0xFF, 0x4A, 0xAE, 0xC6),     // 8. AccentTurquoise
            Color.FromArgb(0xFF, 0xF7, 0x96, 0x42),     // 9. AccentOrange
            Color.FromArgb(0xFF, 0x18, 0x0C, 0xBD),     // 10. Hyperlink
            Color.FromArgb(0xFF, 0x63, 0x00, 0x9C)      // 11. HyperlinkVisited
        };

        // defaults
        static char[] _dateTimeChars = new char[] { 'd', 'm', 'y', 's', 'D', 'M', 'Y', 'S' };
        static char[] _numberChars = new char[] { '0', '#' };
        static char[] _timeChars = new char[] { 's', 'a', ':' };
        static char[] _dateChars = new char[] { 'd', 'y', '/' };

        // regular expressions for converting formats, culture independent
        static Regex _rxCurrency = new Regex(@"\[\$([^\-\]]+)[^\]]*\]", RegexOptions.Singleline);
        static Regex _rxCharDigits = new Regex(@"^[A-Za-z][0-9]+$", RegexOptions.Singleline); // e.g. D4 to print date without dashes
        static Regex _rxBrackets = new Regex(@"\[[^\]]*\]", RegexOptions.Singleline);
        static Regex _rxFraction = new Regex(@" \?+/[0-9\?]+$", RegexOptions.Singleline);

        #endregion

        #region ** system colors

        /// <summary>
        /// System colors are stored with alpha 0xFE so that they can be told apart from an ordinary
        /// opaque color with the same RGB value; comparing RGB alone would make a plain white cell
        /// match the window color.
        /// </summary>
        internal static bool IsSysColor(Color clr, Color system)
        {
            // checks if the given color is a given system color
            // (e.g. test for WindowColor or WindowTextColor).
            return clr.A == 0xfe
                && clr.R == system.R
                && clr.G == system.G
                && clr.B == system.B;
        }

        /// <summary>
        /// Encodes a system color as the same RGB with alpha 0xFE, the marker that IsSysColor tests
        /// for.
        /// </summary>
        internal static Color GetSysColor(Color system)
        {
            // gets the internal representation of the given system color
            // (e.g. used to convert SystemColors.WindowFrameColor to CLR_WINDOWFRAME)
            return Color.FromArgb(0xfe, system.R, system.G, system.B);
        }

        #endregion

        #region ** colors

        /// <summary>
        /// Palette indexes 0x40, 0x41, 0x50 and 0x7FFF stand for system colors and are resolved
        /// through SystemColors. Where SystemColors throws UnauthorizedAccessException, fixed
        /// fallback values are used instead, still marked with alpha 0xFE.
        /// </summary>
        internal static Color ColorFromIndex(int index)
        {
            // try to use current system color
            try
            {
                if (index == XLStyle.CLR_WINDOW)
                {
                    return GetSysColor(
                        System.Windows.SystemColors.WindowColor);
                }
                if (index == XLStyle.CLR_WINDOWFRAME)
                {
                    return GetSysColor(
                        System.Windows.SystemColors.WindowFrameColor);
                }
                if (index == XLStyle.CLR_WINDOWTEXT)
                {
                    return GetSysColor(
                        System.Windows.SystemColors.WindowTextColor);
                }
                if (index == XLStyle.CLR_WINDOWINFO)
                {
                    return GetSysColor(
                        System.Windows.SystemColors.InfoColor);
                }
            }

            // an exception is thrown, try default colors
            catch (UnauthorizedAccessException)
            {

                // try to use current system color
                if (index == XLStyle.CLR_WINDOW)
                {
                    return GetSysColor(Color.FromArgb(0xff, 0x00, 0x41, 0x7f));
                }
                if (index == XLStyle.CLR_WINDOWFRAME)
                {
                    return GetSysColor(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                }
                if (index == XLStyle.CLR_WINDOWTEXT)
                {
                    return GetSysColor(Color.FromArgb(0xff, 0x00, 0x00, 0x00));
                }
                if (index == XLStyle.CLR_WINDOWINFO)
                {
                    return GetSysColor(Color.FromArgb(0xff, 0xff, 0xff, 0xe0));
                }
            }

            // default ("automatic") color translates to Transparent
            if (index == 0)
                return Color.FromArgb(0x00, 0xff, 0xff, 0xff);

            // invalid? return black
            if (index >= _palette.Length)
                return Color.FromArgb(0xff, 0x00, 0x00, 0x00);

            // return color from palette
            int clr = _palette[index];
            // Palette entries are stored with red in the low byte and blue in the high byte. For
            // example 0x0000ff gives R=0xFF, G=0, B=0.
            return Color.FromArgb(
              0xff,
              (byte)((clr & 0x0000ff)),
              (byte)((clr & 0x00ff00) >> 0x08),
              (byte)((clr & 0xff0000) >> 0x10));
        }

        /// <summary>
        /// Maps a color to a palette index. Marked system colors map to their reserved index, fully
        /// transparent colors map to CLR_WINDOW, and every other color maps to the nearest palette
        /// entry from 8 to 0x40 by squared RGB distance. Alpha is ignored in the distance.
        /// </summary>
        internal static short IndexFromColor(Color color)
        {
            // try to use color from current system settings
            try
            {
                if (IsSysColor(color, System.Windows.SystemColors.WindowColor))
                {
                    return XLStyle.CLR_WINDOW;
                }
                if (IsSysColor(color, System.Windows.SystemColors.WindowFrameColor))
                {
                    return XLStyle.CLR_WINDOWFRAME;
                }
                if (IsSysColor(color, System.Windows.SystemColors.WindowTextColor))
                {
                    return XLStyle.CLR_WINDOWTEXT;
                }
                if (IsSysColor(color, System.Windows.SystemColors.InfoColor))
                {
                    return XLStyle.CLR_WINDOWINFO;
                }
            }
            catch (UnauthorizedAccessException)
            {

                // use default colors if exception is thrown
            }

            // this is a transparent color, return transparent pattern color
            if (XLStyle.IsTransparent(color))
                return XLStyle.CLR_WINDOW;

            // nope, iterate colors
            int iclr = 0;
            int dist = int.MaxValue;
            // The upper bound 0x40 is included, so ColorFromIndex(0x40) returns the window system
            // color and that color also takes part in the search.
            int maxdx = XLStyle.CLR_WINDOW;
            int mindx = 8;
            // The loop stops early at an exact match (distance 0). Because only a strictly smaller
            // distance replaces the best one, the lowest index wins a tie; index 8 (black) is
            // chosen over index 0 for pure black.
            for (int i = mindx; i <= maxdx && dist > 0; i++)
            {
                Color clr = XLStyle.ColorFromIndex(i);
                int dr = color.R - clr.R;
                int dg = color.G - clr.G;
                int db = color.B - clr.B;
                int d = dr * dr + dg * dg + db * db;
                if (d < dist)
                {
                    dist = d;
                    iclr = i;
                }
            }

            // done
            return (short)iclr;
        }

        internal static string GetHexColor(Color clr)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}",
                clr.A, clr.R, clr.G, clr.B);
        }

        /// <summary>
        /// Only the three reserved indexes get a named text, and only when the color round-trips
        /// exactly through IndexFromColor and ColorFromIndex. Any other non-opaque color, including
        /// transparent, becomes "infoBackground [80]".
        /// </summary>
        internal static string GetColorToText(Color clr)
        {
            int i = IndexFromColor(clr);
            // The equality check makes sure that an ordinary color which merely lies nearest to a
            // system slot does not get a system name.
            if (clr == ColorFromIndex(i))
            {
                switch (i)
                {
                    case CLR_WINDOWFRAME: return "window [65]";
                    case CLR_WINDOWTEXT: return "windowText [64]";
                    case CLR_WINDOWINFO: return "infoBackground [80]";
                }
            }

            // recognize classic gui system color
            if (IsSysColor(clr, SystemColors.MenuColor))
            {
                return "buttonFace [67]";
            }

            // return text representation
            return (clr.A == 0xff)
              ? string.Format(@"#{0:X2}{1:X2}{2:X2}", clr.R, clr.G, clr.B).ToLower()
              : @"infoBackground [80]";
        }

        /// <summary>
        /// Text after the first space is ignored, so "window [65]" reads as "window". A 7-character
        /// "#rrggbb" is parsed as hex. A 4-character "#rgb" is parsed as decimal digits 0 to 9
        /// scaled to 0 to 255; for example "#909" gives R=255, G=0, B=255. A malformed value falls
        /// through to the name lookup.
        /// </summary>
        internal static Color GetColorFromText(string text)
        {
            // strip modifiers
            var name = text.Split(' ')[0];

            // from hex representation
            if (name.StartsWith("#"))
            {
                try
                {
                    // this would throw if name is malformed
                    if (name.Length == 7)
                    {
                        return Color.FromArgb(0xff,
                            (byte)int.Parse(name.Substring(1, 2), NumberStyles.HexNumber),
                            (byte)int.Parse(name.Substring(3, 2), NumberStyles.HexNumber),
                            (byte)int.Parse(name.Substring(5, 2), NumberStyles.HexNumber));
                    }
                    if (name.Length == 4)
                    {
                        // Each digit is scaled as 0xFF * d / 9 in integer arithmetic: digit 4
                        // gives 1020 / 9 = 113.
                        return Color.FromArgb(0xff,
                            (byte)(0xff * int.Parse(name.Substring(1, 1)) / 9),
                            (byte)(0xff * int.Parse(name.Substring(2, 1)) / 9),
                            (byte)(0xff * int.Parse(name.Substring(3, 1)) / 9));
                    }
                }
                catch { }
            }

            // from name
            switch (name)
            {
                case "white": return Color.FromArgb(0xff, 0xff, 0xff, 0xff);
                case "red": return Color.FromArgb(0xff, 0xff, 0x00, 0x00);
                case "blue": return Color.FromArgb(0xff, 0x00, 0x00, 0xff);
                case "yellow": return Color.FromArgb(0xff, 0xff, 0xff, 0x00);
                case "fuchsia": return Color.FromArgb(0xff, 0xff, 0x00, 0xff);
                case "aqua": return Color.FromArgb(0xff, 0x00, 0xff, 0xff);
                case "green": return Color.FromArgb(0xff, 0x00, 0xff, 0x00);
                case "gray": return Color.FromArgb(0xff, 0x80, 0x80, 0x80);
                case "window":
                    try
                    {
                        return GetSysColor(
                            System.Windows.SystemColors.WindowFrameColor);
                    }
                    catch (UnauthorizedAccessException)
                    {

                        // use default colors if exception is thrown
                        return GetSysColor(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                    }
                case "windowText":
                    try
                    {
                        return GetSysColor(
                            System.Windows.SystemColors.WindowTextColor);
                    }
                    catch (UnauthorizedAccessException)
                    {

                        // use default colors if exception is thrown
                        return GetSysColor(Color.FromArgb(0xff, 0x00, 0x00, 0x00));
                    }
                case "infoBackground":
                    try
                    {
                        return GetSysColor(
                            System.Windows.SystemColors.InfoColor);
                    }
                    catch (UnauthorizedAccessException)
                    {

                        // use default colors if exception is thrown
                        return GetSysColor(Color.FromArgb(0xff, 0xff, 0xff, 0xe0));
                    }
                case "buttonFace":
                    return GetSysColor(Color.FromArgb(0xff, 0x00, 0x00, 0xe0));
                default:

                    int intval;
                    // Other "#" texts, for example eight hex digits, are parsed as a single hex
                    // number from the full text, and only the lower 24 bits are kept as RGB.
                    if (text.StartsWith("#")
                        && int.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out intval))
                    {
                        return Color.FromArgb(0xff, (byte)((intval >> 16) & 0xFF), (byte)((intval >> 8) & 0xFF), (byte)(intval & 0xFF));
                    }

                    // use default colors
                    try
                    {
                        return GetSysColor(
                            System.Windows.SystemColors.InfoColor);
                    }
                    catch (UnauthorizedAccessException)
                    {

                        // use default colors if exception is thrown
                        return GetSysColor(Color.FromArgb(0xff, 0xff, 0xff, 0xe0));
                    }
            }
        }

        internal static Color GetThemeColor(int theme)
        {
            return GetThemeColor(theme, DefaultColorSchema);
        }

        internal static Color GetThemeColor(int theme, Color[] colors)
        {
            Color result;

            // An out-of-range theme index yields opaque white instead of throwing.
            if (theme >= 0 && theme < colors.Length)
            {
                result = colors[theme];
            }
            else
            {
                result = Color.FromArgb(0xff, 0xff, 0xff, 0xff);
            }

            return result;
        }

        /// <summary>
        /// A positive tint mixes the color toward white by the tint fraction. A negative tint
        /// scales the RGB channels toward zero and keeps alpha. The factor is rounded to two
        /// decimals. For example R=100 with tint 0.5 gives 100*0.5 + 255*0.5 = 177.5, which rounds
        /// to 178. R=100 with tint -0.25 gives 75.
        /// </summary>
        internal static Color GetTintColor(Color baseColor, double tint)
        {
            if (tint == 0 || double.IsNaN(tint))
            {
                return baseColor;
            }

            // The tint is applied over the theme color. This allows the same theme color 
            // to be used in different ways in different parts of the workbook.
            //
            // If tint is supplied, then it is applied to the RGB value of the color to 
            // determine the final color applied.
            //
            byte A;
            byte R;
            byte G;
            byte B;

            A = baseColor.A;
            R = baseColor.R;
            G = baseColor.G;
            B = baseColor.B;

            if (tint > 0)
            {
                double tintFactor;

                tintFactor = Math.Round(1 - tint, 2);
                R = (byte)Math.Round((((double)R) * tintFactor) + ((double)(0xFF) * (1.0 - tintFactor)));
                G = (byte)Math.Round((((double)G) * tintFactor) + ((double)(0xFF) * (1.0 - tintFactor)));
                B = (byte)Math.Round((((double)B) * tintFactor) + ((double)(0xFF) * (1.0 - tintFactor)));
            }
            else
            {
                double tintFactor;

                tintFactor = Math.Round(1 + tint, 2);
                R = (byte)Math.Round(((double)(R)) * tintFactor);
                G = (byte)Math.Round(((double)(G)) * tintFactor);
                B = (byte)Math.Round(((double)(B)) * tintFactor);
            }

            return Color.FromArgb(A, R, G, B);
        }

        #endregion

        #region ** constructor

        /// <summary>
        /// Initializes a new instance of an XLStyle object.
        /// </summary>
        /// <param name="book">The C1XLBook that will contain the object.</param>
        public XLStyle(C1XLBook book)
        {
            // The parameter is checked as an ArgumentException, not an ArgumentNullException.
            if (book == null)
                throw new ArgumentException(Strings.BadParamInStyleCtor);
            _book = book;
            // A new public style starts locked, with attribute bit 1 set and the book's default
            // font.
            this.Locked = true;
            _used = 1;
            _font = _book._defaultFont;
            Init();
        }
        /// <summary>
        /// Used when reading a file. Indexes are stored in their narrowed form; a font index past
        /// the book's font list falls back to the default font, and a format index that is not in
        /// the book leaves the format null.
        /// </summary>
        internal XLStyle(C1XLBook book, int ifnt, int ifmt, int flocked, int used)
        {
            _book = book;
            _flocked = (short)flocked;
            _ifmt = (short)ifmt;
            _ifnt = (short)ifnt;
            _used = (byte)used;

            var font = _ifnt < _book._fonts.Count
              ? _book._fonts[_ifnt]
              : _book._defaultFont;
            if (font != null)
                _font = font;

            // get format string
            if (_book._formats.ContainsKey((short)ifmt))
            {
                _format = _book._formats[(short)ifmt];

                // determine if cell value is a date
                _isDateFormat =
                    XLStyle.IndexOfAnyUnquoted(_format, _numberChars) < 0 &&
                    XLStyle.IndexOfAnyUnquoted(_format, _dateTimeChars) > -1;
            }

            Init();
        }
        /// <summary>
        /// Both colors start fully transparent. The BackColor setter also sets BackPattern to None.
        /// </summary>
        void Init()
        {

            BackColor = Color.FromArgb(0, 255, 255, 255);
            PatternColor = Color.FromArgb(0, 255, 255, 255);

            // init flags
            AlignVert = XLAlignVertEnum.Undefined;
            AlignHorz = XLAlignHorzEnum.Undefined;
        }
        #endregion

        #region ** internal properties

        internal XLStyle Parent
        {
            get
            {
                // Bits 4 to 15 of _flocked hold the index of the parent style record; 0xFFF means
                // no parent. For example _flocked 0x0015 gives parent index 1, and an index past
                // the end of the book's style list also yields null.
                var ixfe = (int)(((uint)_flocked >> 4) & 0x0FFF);
                if (ixfe != 0xFFF && ixfe < _book._styles.Count)
                {
                    return _book._styles[ixfe];
                }

                return null;
            }
        }

        internal bool IsStyleXF
        {
            get
            {
                // Bit 2 of _flocked marks this record as a style record rather than a cell record.
                var f = (_flocked & 0x0004);
                return (f != 0);
            }
        }

        internal C1XLBook Book
        {
            get { return _book; }
        }

        #endregion

        #region ** internal methods

        internal short GetFormatIndex()
        {
            return _ifmt;
        }

        internal short GetFontIndex()
        {
            return _ifnt;
        }

        internal void UpdateIndexes(C1XLBook book)
        {
            _book = book;
            _used = 1;

            UpdateFormatIndex();
            UpdateFontIndex();
        }

        /// <summary>
        /// Finds an existing book format equal to this one or adds a new entry. New entries get an
        /// index of at least 176, one above the highest key in use; for example with keys up to 180
        /// a new format gets 181. An empty format leaves _ifmt unchanged.
        /// </summary>
        void UpdateFormatIndex()
        {
            // look for an existing format, otherwise add a new one
            // starting at the first user format index
            short id = -1;
            var fmt = this.Format;
            if (string.IsNullOrEmpty(fmt))
                return;

            short maxIndex = 0;
            foreach (short i in _book._formats.Keys)
            {
                // track highest index
                maxIndex = Math.Max(maxIndex, i);

                // Only check localized formats, all others are hard-wired and not resource dependant
                // en-us is never customized, since this item is not resourced.
                if ((i == 14 || i >= 176 || CultureInfo.CurrentUICulture.Name.ToLower().Equals("en-us")))
                {
                    if (_book._formats[i].Equals(fmt))
                    {
                        id = i;
                        break;
                    }
                }
            }

            // check if we have one
            if (id < 0)
            {
                id = (short)Math.Max(176, maxIndex + 1);
                _book._formats[id] = fmt;
            }

            // set new formatting
            if (id > 0 && _ifmt != id)
                _ifmt = id;
        }

        /// <summary>
        /// Writes the effective fore color into the font, reuses an equal font from the book or
        /// appends a clone of it, and records that index.
        /// </summary>
        void UpdateFontIndex()
        {
            // local fonts degenerate to default if not added to book's font collection
            // in case we want to add a local font, we first check for an existing font
            // with equal properties.
            short id = -1;

            // if the font does not exist (e.g. _isStyleXF), create it
            var clr = ForeColor;
            XLFont font = _font;
            if (font == null)
                font = _book.DefaultFont;

            // if the ForeColor is XLStyle.Transparent, apply bg brush (e.g. "white" ms hyperlink style)
            if (IsTransparent(clr))
                clr = IsTransparent(BackColor) ? BackColor : GetSysColor(SystemColors.WindowColor);
            // This writes into the font object itself, which may be shared with other styles or be
            // the book's default font.
            font.Color = clr;

            // check if we have one in the collection
            for (int ifont = 0; ifont < _book._fonts.Count; ifont++)
            {
                if (_book._fonts[ifont].Equals(font))
                {
                    id = (short)ifont;
                    break;
                }
            }

            // create new font if there's none
            if (id < 0)
            {
                var nfont = font.Clone(clr);
                id = (short)_book._fonts.Count;
                _book._fonts.Add(nfont);
            }

            // set new formatting
            if (id > 0 && _ifnt != id)
                _ifnt = id;
        }

        /// <summary>
        /// Flags change only while the Internal attribute is already set; otherwise the call does
        /// nothing.
        /// </summary>
        internal void SetAttribute(AttributeFlags att, bool value)
        {
            if (this.IsDefined(AttributeFlags.Internal))
            {
                if (value)
                    _used |= (byte)att;
                else
                    _used &= (byte)~(byte)att;
            }
        }
        internal bool IsDefined(AttributeFlags att)
        {
            return (_used & (byte)att) != 0;
        }
        #endregion

        #region ** ICloneable

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Creates a copy XLStyle.
        /// </summary>
        /// <returns>Copy of XLStyle.</returns>
        public XLStyle Clone()
        {
            return this.Clone(_book);
        }
        /// <summary>
        /// The copy is shallow: the font object and other references are shared with this style,
        /// and only the owner book is replaced.
        /// </summary>
        internal XLStyle Clone(C1XLBook book)
        {
            XLStyle style = (XLStyle)this.MemberwiseClone();
            style._book = book; // keep book reference
            return style;
        }

        #endregion

        #region ** public properties

        /// <summary>
        /// Gets or sets the XLFont.
        /// </summary>
        public XLFont Font
        {
            get { return _font; }
            set { _font = value; }
        }
        /// <summary>
        /// Gets or sets the font color.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                // A font color of all zeros (the default Color) counts as unset and yields the
                // system window text color, with opaque black as the fallback.
                if(_font != null && (_font.Color.A != 0x00 || _font.Color.B != 0x00 || _font.Color.G != 0x00 || _font.Color.R != 0x00))
                    return _font.Color;

                // use default colors if exception is thrown
                try
                {
                    return XLStyle.GetSysColor(
                        System.Windows.SystemColors.WindowTextColor);
                }
                catch (UnauthorizedAccessException)
                {
                    return Color.FromArgb(0xff, 0x00, 0x00, 0x00);
                }
            }

            set 
            {
                // When there is no font, the default font is taken and the requested color is
                // dropped. Otherwise the font is cloned with the new color so a shared font is
                // left untouched.
                if (this.ForeColor != value)
                {
                    // create a font
                    if (_font == null)
                    {
                        _font = _book.DefaultFont;
                        return;
                    }

                    // clone the font
                    _font = _font.Clone(value);
                }
            }
        }
        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public Color BackColor
        {
            get
            { return _backColor; }
            set
            {
               // Setting any transparent background also resets the pattern to None; an opaque one
               // forces Solid. BackColor must therefore be set before BackPattern, or the pattern
               // is overwritten.
               if (XLStyle.IsTransparent(value))
               {
                   _backColor = Color.FromArgb(0, 255, 255, 255);
                   this.BackPattern = XLPatternEnum.None;
               }
               else
               {
                   _backColor = value;
                   this.BackPattern = XLPatternEnum.Solid;
               }
            }
        }
        /// <summary>
        /// Gets or sets the background pattern (hatch).
        /// </summary>
        public XLPatternEnum BackPattern
        { get; set; }
        /// <summary>
        /// Gets or sets the pattern fill color.
        /// </summary>
        public Color PatternColor
        {
            get { return _patternColor; }
            set 
            {
                // Every transparent color is reduced to one value so that equality checks and
                // merges see a single "no color".
                _patternColor = (XLStyle.IsTransparent(value))
                  ? Color.FromArgb(0, 255, 255, 255)
                  : value;
            }
        }
        /// <summary>
        /// Gets or sets the format of the value in the cell.
        /// </summary>
        public string Format
        {
            get 
            { 
                return _format == null ? string.Empty : _format; 
            }
            set
            {
                // Recomputes the date flag on every assignment; see the rule in the file-reading
                // constructor.
                _format = value;

                // determine if cell value is a date
                _isDateFormat =
                    XLStyle.IndexOfAnyUnquoted(_format, _numberChars) < 0 &&
                    XLStyle.IndexOfAnyUnquoted(_format, _dateTimeChars) > -1;
            }
        }
        /// <summary>
        /// Gets or sets the horizontal alignment of the text in a cell.
        /// </summary>
        public XLAlignHorzEnum AlignHorz
        { get; set; }
        /// <summary>
        /// Gets or sets the vertical alignment of text in a cell.
        /// </summary>
        public XLAlignVertEnum AlignVert
        { get; set; }
        /// <summary>
        /// [Reserved] Gets or sets the text style of the cell to wrap to be accomodated to the column width.
        /// </summary>
        public bool ShrinkToFit
        { get; set; }
        internal bool MergedCells
        { get; set; }
        /// <summary>
        /// Gets or sets the text style of the cell to break text into multiple lines if the text is too long to fit.
        /// </summary>
        public bool WordWrap
        { get; set; }
        /// <summary>
        /// [Reserved] Gets or sets indent level of text in Cell.
        /// </summary>
        public int Indent
        {
            get 
            {
                // from XL97, indent is only supported HAlign Left or Right
                switch (this.AlignHorz)
                {
                    case XLAlignHorzEnum.Undefined:
                    case XLAlignHorzEnum.Left:
                    case XLAlignHorzEnum.Right:
                        break;
                    default:
                        return 0;
                }

                // In Excel 97 compatibility the reported level is capped at 15.
                if (this.Book.CompatibilityMode == XLCompatibilityEnum.Excel97)
                    return Math.Min(15, (int)_indentLevel);
                else
                    return _indentLevel;
            }
            set
            {
                // Values outside 0 to 255 become 0. A positive indent with undefined alignment
                // switches the alignment to Left.
                if (value < 0 || value > 0xFF)
                    value = 0;
                if (value > 0 && this.AlignHorz == XLAlignHorzEnum.Undefined)
                    this.AlignHorz = XLAlignHorzEnum.Left;
                _indentLevel = (short)value;
            }
        }
        /// <summary>
        /// Gets or sets the direction of text in a cell.
        /// </summary>
        public XLReadingDirection Direction
        { get; set; }
        /// <summary>
        /// Gets or sets the rotation of the text in a cell.
        /// </summary>
        public int Rotation
        {
            get 
            {
                return _rot; 
            }
            set
            {
                // Accepts 0 to 180 and the special value 0xFF; anything else becomes 0.
                if (value < 0 || (value > 180 && value != 0xFF))
                    value = 0;
                _rot = (byte)value;
                this.SetAttribute(AttributeFlags.Align, true);
            }
        }
        /// <summary>
        /// [Reserved] Gets or sets a value indicating whether the cell is locked.
        /// </summary>
        public bool Locked
        {
            get 
            {
                // Bit 0 of _flocked is the locked flag; the setter changes only that bit and keeps
                // the parent index and the style flag.
                var f = (_flocked & 0x0001);
                return (f != 0);
            }
            set
            {
                // Clears bit 0 and then sets it again when value is true, so the other bits stay
                // as they were.
                var f = (_flocked & (short)(~0x0001));
                if (value)
                    f = (short)(f | 0x0001);
                _flocked = (short)f;
            }
        }
        #endregion

        #region ** public Border

        /// <summary>
        /// Gets or sets the line style for all the borders.
        /// </summary>
        public void SetBorderStyle(XLLineStyleEnum style)
        {
            this.BorderLeft = style;
            this.BorderTop = style;
            this.BorderRight = style;
            this.BorderBottom = style;
        }
        /// <summary>
        /// Gets or sets the border color for all the borders.
        /// </summary>
        public void SetBorderColor(Color color)
        {
            this.BorderColorLeft = color;
            this.BorderColorTop = color;
            this.BorderColorRight = color;
            this.BorderColorBottom = color;
        }

        /// <summary>
        /// Sets the Border attribute when any side has a line.
        /// </summary>
        void SetBorderAttribute()
        {
            var none = 
                (this.BorderLeft == XLLineStyleEnum.None) && 
                (this.BorderRight == XLLineStyleEnum.None) && 
                (this.BorderTop == XLLineStyleEnum.None) && 
                (this.BorderBottom == XLLineStyleEnum.None);

            this.SetAttribute(AttributeFlags.Border, !none);
        }
        /// <summary>
        /// Gets or sets the border of the LeftBorder.
        /// </summary>
        public XLLineStyleEnum BorderLeft
        { get; set; }
        /// <summary>
        /// Gets or sets the border of the RightBorder.
        /// </summary>
        public XLLineStyleEnum BorderRight
        { get; set; }
        /// <summary>
        /// Gets or sets the border of the TopBorder.
        /// </summary>
        public XLLineStyleEnum BorderTop
        { get; set; }
        /// <summary>
        /// Gets or sets the border of the BottomBorder.
        /// </summary>
        public XLLineStyleEnum BorderBottom
        { get; set; }
        /// <summary>
        /// Gets or sets the color of the LeftBorder.
        /// </summary>
        public Color BorderColorLeft
        { get; set; }
        /// <summary>
        /// Gets or sets the color of the RightBorder.
        /// </summary>
        public Color BorderColorRight
        { get; set; }
        /// <summary>
        /// Gets or sets the color of the TopBorder.
        /// </summary>
        public Color BorderColorTop
        { get; set; }
        /// <summary>
        /// Gets or sets the color of the BottomBorder.
        /// </summary>
        public Color BorderColorBottom
        { get; set; }
        /// <summary>
        /// [Reserved] Gets or sets a value indicating whether to display a diagnoal line on the cell.
        /// </summary>
        public XLDiagonalFlags Diagonal
        { get; set; }
        /// <summary>
        /// [Reserved] Gets or sets line style of the cell diagnoal line.
        /// </summary>
        public XLLineStyleEnum DiagonalStyle
        { get; set; }
        /// <summary>
        /// Gets or sets the cell diagonal line.
        /// </summary>
        public Color DiagonalColor
        { get; set; }
        #endregion

        #region ** public formatting static methods

        /// <summary>
        /// Converts a .NET number format string into its XL equivalent, using
        /// the current culture info.
        /// </summary>
        /// <remarks>
        /// .NET formats "G", "g", "F", "f" have different meaning depending on the argument type (double/decimal)
        /// and the culture. This simple API assumes decimal arguments unless the format explicity contains a decimal digit specification
        /// in combination with one of the format charactes mentioned above indicating double type.
        /// </remarks>
        /// <param name="fmt">Format string to convert.</param>
        /// <returns>An equivalent XL format string.</returns>
        public static string FormatDotNetToXL(string fmt)
        {
            return FormatDotNetToXLInternal(fmt, null, CultureInfo.CurrentCulture);
        }

        
        /// <summary>
        /// Converts a .NET number format string into its XL equivalent, specifying the data
        /// type of the cell value on the surface.
        /// </summary>
        /// <remarks>
        /// .NET formats "G", "g", "F", "f" have different meaning depending on the argument type (double/decimal)
        /// and the culture. This simple API lets the type of the cell value to be specified. 
        /// If decimal arguments are passed in, the the formatter assumes a decimal type for the cell value
        /// unless the format explicity contains a decimal digit specification in combination with one of the
        /// charactes G, g, F, or f which specify double as type.
        /// </remarks>
        /// <param name="fmt">Format string to convert.</param>
        /// <param name="dataType">Data type to resolve "G", "g", "F", "f" when neccessary.</param>
        /// <returns>An equivalent XL format string.</returns>
        public static string FormatDotNetToXL(string fmt, Type dataType)
        {
            // defaults to current culture info, most common
            return FormatDotNetToXL(fmt, dataType, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts a .NET number format string into its XL equivalent, using the 
        /// specified culture info for resolving culture dependent number format issues.
        /// </summary>
        /// <param name="fmt">Format string to convert.</param>
        /// <param name="culture">Culture info to use.</param>
        /// <returns>An equivalent XL format string.</returns>
        public static string FormatDotNetToXL(string fmt, CultureInfo culture)
        {
            return FormatDotNetToXLInternal(fmt, null, culture);
        }
        
        /// <summary>
        /// Converts a .NET number format string into its XL equivalent, using the given 
        /// culture info and specifying the format's cell data type argument.
        /// </summary>
        /// <param name="fmt">Format string to convert.</param>
        /// <param name="dataType">Data type to resolve "G", "g", "F", "f" when neccessary.</param>
        /// <param name="culture">Culture info to use.</param>
        /// <returns>An equivalent XL format string.</returns>
        public static string FormatDotNetToXL(string fmt, Type dataType, CultureInfo culture)
        {
            fmt = FormatDotNetToXLInternal(fmt, dataType, culture);

            // done
            return fmt;
        }

        /// <summary>
        /// Converts an XL number format string into its .NET
        /// equivalent.
        /// </summary>
        /// <remarks>
        /// The current culture is used.
        /// </remarks>
        /// <param name="fmt">Format string to convert.</param>
        /// <returns>An equivalent .NET format string.</returns>
        public static string FormatXLToDotNet(string fmt)
        {
            return FormatXLToDotNetInternal(fmt, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts an XL number format string into its .NET
        /// equivalent for a specific culture.
        /// </summary>
        /// <param name="fmt">Format string to convert.</param>
        /// <param name="culture">Culture info to use.</param>
        /// <returns>An equivalent .NET format string.</returns>
        public static string FormatXLToDotNet(string fmt, CultureInfo culture)
        {
            return FormatXLToDotNetInternal(fmt, culture);
        }

        static string AddEscapes(string fmt)
        {
            // add escapes to special characters
            StringBuilder sb = new StringBuilder(fmt);
            sb.Replace(@"\", @"\\");                // backslash
            sb.Replace(@"/", @"\/");                // forward slash (date separator)
            sb.Replace(" ", @"\ ");                 // spaces
            return sb.ToString();
        }
        
        /// <summary>
        /// The type chooses between date and number meanings: null, object and DateTime count as
        /// date, other types as number. A letter followed by digits, such as "N3" or "D4", gives
        /// its digit count and forces the number reading.
        /// </summary>
        static string FormatDotNetToXLInternal(string fmt, Type dataType, CultureInfo culture)
        {
            // short circuit
            if (fmt == null || fmt.Length == 0)
            {
                // An empty format means "d" for DateTime and no format otherwise.
                return (dataType == typeof(DateTime))
                    ? "d"
                    : string.Empty;
            }

            // allow default, decimal and double as type
            bool isdate =
                dataType == null ||
                dataType == typeof(object) ||
                dataType == typeof(DateTime);

            // resolve formats
            var nfi = culture.NumberFormat;
            var dfi = culture.DateTimeFormat;

            // get decimal digits, if fmt includes them like as in "F3"
            var ndigits = nfi.NumberDecimalDigits;
            
            // check currency since pattern is different
            if (fmt.StartsWith("c") || fmt.StartsWith("C"))
                ndigits = nfi.CurrencyDecimalDigits;

            // extract {characters}{decimal-digit}
            if (_rxCharDigits.Match(fmt).Success 
                && int.TryParse(fmt.Substring(1), out ndigits))
            {
                fmt = fmt.Substring(0, 1);

                // the presence of a decimal number indicates numeric type formatting
                isdate = false;
            }

            // prepare number suffix, e.g. If decimal digits differ from culture default
            var ndgxl = string.Empty;
            // Zero digits give no decimal part. For example "N2" gives "#,##0.00" and "N0" gives
            // "#,##0".
            if (ndigits > 0)
                ndgxl = "." + new string('0', ndigits);

            switch (fmt)
            {
                case "c":
                case "C":
                    return GetCurrencyFormat(nfi, ndgxl);
                case "n":
                case "N":
                    return string.Format("#,##0{0}", ndgxl);
                case "p":
                case "P":
                    return string.Format("0{0}%", ndgxl);
                case "e":
                case "E":
                    // "E" with no digit count gives the fixed "000000E+000" rather than using the
                    // culture default.
                    return (ndgxl.Length == 0)
                        ? "000000E+000"
                        : string.Format("0{0}E+000", ndgxl);
                case "x":
                case "X":
                    return string.Empty;
            }

            // formats with a numeric meaning when the value is not a date
            if (!isdate)
            {
                switch (fmt)
                {
                    case "D":
                    case "d":
                        // "D" for numbers pads to at least one digit; "D4" gives "0000".
                        return new string('0', Math.Max(1, ndigits));
                    case "f":
                    case "F":
                        return string.Format("0{0}", ndgxl);
                    case "g":
                    case "G":
                        return string.Empty;
                }
            }

            // convert well-known date formats to explicit ones
            if(isdate)
            {
                switch (fmt)
                {
                    case "D": fmt = dfi.LongDatePattern; break;
                    case "d": fmt = dfi.ShortDatePattern; break;
                    case "t": fmt = dfi.ShortTimePattern; break;
                    case "T": fmt = dfi.LongTimePattern; break;
                    case "f": fmt = dfi.LongDatePattern + " " + dfi.ShortTimePattern; break;
                    case "F": fmt = dfi.LongDatePattern + " " + dfi.LongTimePattern; break;
                    case "g": fmt = dfi.ShortDatePattern + " " + dfi.ShortTimePattern; break;
                    case "G": fmt = dfi.ShortDatePattern + " " + dfi.LongTimePattern; break;
                    case "y":
                    case "Y": fmt = dfi.YearMonthPattern; break;
                    case "m":
                    case "M": fmt = dfi.MonthDayPattern; break;
                    case "r":
                    case "R": fmt = dfi.RFC1123Pattern; break;
                    case "s": fmt = dfi.SortableDateTimePattern; break;
                    case "u": fmt = dfi.UniversalSortableDateTimePattern; break;
                    case "U": fmt = dfi.FullDateTimePattern; break;
                }
                // Escaping runs only on the date path, so that literal slashes and spaces in
                // culture patterns stay literal in the output.
                fmt = AddEscapes(fmt);
            }

            // check date formats
            if (isdate)
            {
                // This causes .NET time format not to conform with Excel
                // hh:mm:SS.ff --> hh:mm:SS.00
                // (using lowercase before comparison)
                var fmtLower = fmt.ToLower();
                // Fractional seconds are rewritten before the date pass, because "f" does not mean
                // seconds in the target format. When an AM/PM designator is present, h is changed
                // to H.
                if (XLStyle.IndexOfAnyUnquoted(fmtLower, _timeChars) > -1)
                {
                    fmt = XLStyle.ReplaceUnquoted(fmt, ".ff", ".00");
                    fmt = XLStyle.ReplaceUnquoted(fmt, ".f", ".0");
                    if(fmt.IndexOf('t') > -1)
                        fmt = XLStyle.ReplaceUnquoted(fmt, "h", "H");
                }

                // fix .NET to Excel date patterns
                if (XLStyle.IndexOfAnyUnquoted(fmtLower, _dateChars) > -1)
                {
                    // m is shared between month and minutes subformat
                    // .NET prints the text upon the preceding character instead,
                    // which means that its doing hh:mm
                    fmt = XLStyle.ReplaceUnquoted(fmt, "M", "m");
                    fmt = XLStyle.ReplaceUnquoted(fmt, "d", "D");
                    fmt = XLStyle.ReplaceUnquoted(fmt, "y", "Y");
                }

                // The a or A format displays AM or PM in 12 hour clocks.
                // Any cell formatted with 'a' or 'A' displays time using a 12 hour clock. Otherwise a 24 hour clock is used
                fmt = XLStyle.ReplaceUnquoted(fmt, "tt", "AM/PM");
                fmt = XLStyle.ReplaceUnquoted(fmt, "t", "A/P");

                // set ja-JP Japanese culture format
                if (culture.ToString().ToLower().Equals("ja-jp"))
                {
                    fmt = "[$-411]" + fmt;
                }
            }

            // fix formatting of quotes (change all single quotes to double quotes)
            fmt = fmt.Replace(@"'", @"""");

            // done
            return fmt;
        }
        /// <summary>
        /// Builds "positive;negative" from the culture's currency pattern numbers with "$" as a
        /// placeholder, then puts the real symbol in double quotes. For example pattern 3/8 with
        /// symbol € and ".00" gives "#,##0.00 \"€\";-#,##0.00 \"€\"".
        /// </summary>
        static string GetCurrencyFormat(NumberFormatInfo nfi, string strDigits)
        {
            // the base string
            string fmt = string.Empty;
            // Thousands grouping is used only when the culture's first group size is positive.
            string strFmt = nfi.CurrencyGroupSizes.Length > 0 && nfi.CurrencyGroupSizes[0] > 0
                ? "#,##0" : "0";
            strFmt += strDigits;

            // positive currency
            var pp = nfi.CurrencyPositivePattern;
            switch (pp)
            {
                case 1: fmt = strFmt + "$;"; break;
                case 2: fmt = "$ " + strFmt + ";"; break;
                case 3: fmt = strFmt + " $;"; break;
                default: fmt = "$" + strFmt + ";"; break;
            }

            // negative currency
            var pn = nfi.CurrencyNegativePattern;
            switch (pn)
            {
                case 1: fmt = fmt + "-$" + strFmt; break;
                case 2: fmt = fmt + "$-" + strFmt; break;
                case 3: fmt = fmt + "$" + strFmt + "-"; break;
                case 4: fmt = fmt + "(" + strFmt + "$)"; break;
                case 5: fmt = fmt + "-" + strFmt + "$"; break;
                case 6: fmt = fmt + strFmt + "-$"; break;
                case 7: fmt = fmt + strFmt + "$-"; break;
                case 8: fmt = fmt + "-" + strFmt + " $"; break;
                case 9: fmt = fmt + "-$ " + strFmt; break;
                case 10: fmt = fmt + strFmt + " $-"; break;
                case 11: fmt = fmt + "$ " + strFmt + "-"; break;
                case 12: fmt = fmt + "$ -" + strFmt; break;
                case 13: fmt = fmt + strFmt + "- $"; break;
                case 14: fmt = fmt + "($ " + strFmt + ")"; break;
                case 15: fmt = fmt + "(" + strFmt + " $)"; break;
                default: fmt = fmt + "($" + strFmt + ")"; break;
            }

            // replace currency symbol
            if (nfi.CurrencySymbol != "$")
                fmt = fmt.Replace("$", @"""" + nfi.CurrencySymbol + @"""");

            return fmt;
        }

        static string FormatXLToDotNetInternal(string fmt, CultureInfo culture)
        {
            // short circuit
            if (string.IsNullOrEmpty(fmt))
            {
                return string.Empty;
            }

            // convert [$-expression] to '$'
            fmt = _rxCurrency.Replace(fmt, "'$1'");
            
            // strip remaining single brackets and content
            fmt = _rxBrackets.Replace(fmt, string.Empty);

            // convert fractions to .####
            // (e.g. Excel 2007's ### ?/?)
            fmt = _rxFraction.Replace(fmt, ".####");

            // remove escaping characters
            fmt = XLStyle.ReplaceUnquoted(fmt, "*", string.Empty);
            fmt = XLStyle.ReplaceUnquoted(fmt, @"\", string.Empty);
            // The two-character padding codes must be removed before the plain "_", or the bracket
            // after the underscore would be kept.
            fmt = XLStyle.ReplaceUnquoted(fmt, "_(", string.Empty);
            fmt = XLStyle.ReplaceUnquoted(fmt, "_)", string.Empty);
            fmt = XLStyle.ReplaceUnquoted(fmt, "_-", string.Empty);
            fmt = XLStyle.ReplaceUnquoted(fmt, "_", string.Empty);
            fmt = XLStyle.ReplaceUnquoted(fmt, "@", string.Empty);

            // split by date and time portions, then replace subformats
            var fmtLower = fmt.ToLower();
            if (XLStyle.IndexOfAnyUnquoted(fmtLower, _timeChars) > -1)
            {

                // m is shared between month and minutes subformat
                // .NET prints the text upon the preceding character instead,
                // which means that its doing hh:mm
                fmt = XLStyle.ReplaceUnquoted(fmt, "h", "H");
                fmt = XLStyle.ReplaceUnquoted(fmt, "S", "s");

                // convert fractions of seconds
                fmt = XLStyle.ReplaceUnquoted(fmt, ".00", @".ff");
                fmt = XLStyle.ReplaceUnquoted(fmt, ".0", @".f");

                // this irregularity between Excel and .NET is caused
                // by the single m character usage
                if (XLStyle.IndexOfAnyUnquoted(fmtLower, _dateChars) > -1)
                {
                    // adjust minute subformat
                    fmt = XLStyle.ReplaceUnquoted(fmt, ":MM", ":mm");
                    fmt = XLStyle.ReplaceUnquoted(fmt, ":M", ":m");
                }
                else
                {
                    // adjust month subformat
                    fmt = XLStyle.ReplaceUnquoted(fmt, "M", "m");
                }

                // am/pm designators
                fmt = XLStyle.ReplaceUnquoted(fmt, "am/pm", "tt", true);
                fmt = XLStyle.ReplaceUnquoted(fmt, "a/p", "t", true);

                // hour 12 h
                // Convert back to xl time, in order merge date with time formatting
                // (tt requires h, hh is not allowed, so we just need to convert back 
                // to "hh" for date/time format)
                if (fmt.IndexOf('t') > -1)
                    fmt = XLStyle.ReplaceUnquoted(fmt, "H", "h");

                // cut off time section
                int iSectionSep = fmt.IndexOf(';');
                if (iSectionSep > -1)
                    fmt = fmt.Substring(0, iSectionSep);
            }

            // This test uses the lower-case copy taken before the rewrites above, so it reflects
            // the input format and not the partly converted one.
            if (XLStyle.IndexOfAnyUnquoted(fmtLower, _dateChars) > -1)
            {
                // adjust month format (where Excel uses uppercase M)
                fmt = XLStyle.ReplaceUnquoted(fmt, "m", "M");
                fmt = XLStyle.ReplaceUnquoted(fmt, "D", "d");
                fmt = XLStyle.ReplaceUnquoted(fmt, "Y", "y");

                // adjust date separator for time patterns
                if (XLStyle.IndexOfAnyUnquoted(fmtLower, _timeChars) > -1)
                {
                    // After m has been turned into M for months, a colon-led M is turned back into
                    // minutes.
                    fmt = XLStyle.ReplaceUnquoted(fmt, ":MM", ":mm");
                    fmt = XLStyle.ReplaceUnquoted(fmt, ":M", ":m");
                }

                // cut off time section
                int iSectionSep = fmt.IndexOf(';');
                if (iSectionSep > -1)
                    fmt = fmt.Substring(0, iSectionSep);
            }

            // fix quote format (probably all text is quoted with single quotes instead of double quotes)
            fmt = fmt.Replace(@"""", @"'");

            // ready
            return fmt;
        }

        internal static string ReplaceUnquoted(string s, string find, string replace)
        {
            return ReplaceUnquoted(s, find, replace, false);
        }
        /// <summary>
        /// Walks the string once, tracking single-quoted text, double-quoted text (the "escaped"
        /// flag) and a character following a backslash, and replaces find only where none of these
        /// apply. With ignoreCase the early IndexOf shortcut is skipped, so the scan always runs.
        /// </summary>
        internal static string ReplaceUnquoted(string s, string find, string replace, bool ignoreCase)
        {
            // efficiency if find not in s
            if (!ignoreCase && s.IndexOf(find) < 0)
                return s;

            // init
            var quoted = false;
            var escaped = false;
            var prev = false;
            var result = new StringBuilder();

            // go thru
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];

                // check for split points
                var isSplitPt = (!quoted && !escaped && !prev);

                // split?
                var fetch = find.Length;

                // A match is only tried at a split point; a matched run is copied as the
                // replacement and the loop skips past it, so the quote and backslash state is not
                // updated for the matched characters.
                if (isSplitPt && string.Compare(s, i, find, 0, fetch,
                    (ignoreCase) ? StringComparison.CurrentCultureIgnoreCase
                    : StringComparison.CurrentCulture) == 0)
                {
                    i += fetch - 1;
                    result.Append(replace);
                }
                else
                {
                    // add char
                    result.Append(ch);

                    // check quote
                    prev = (!prev && ch == '\\');
                    // Inside a double-quoted run a single quote is literal, and inside a
                    // single-quoted run a double quote is literal; each flag toggles only while
                    // the other is off.
                    if (ch == '\'' && !escaped)
                        quoted = !quoted;
                    if (ch == '"' && !quoted)
                        escaped = !escaped;
                }
            }

            // done
            return result.ToString();
        }

        /// <summary>
        /// Returns the index of the first character from chars that lies outside quotes, outside
        /// [...] sections and not after a backslash, or -1. For example "[Red]0.00" finds '0' at
        /// index 5, not the 'd' inside the brackets.
        /// </summary>
        internal static int IndexOfAnyUnquoted(string s, params char[] chars)
        {
            // init
            var quoted = false;
            var escaped = false;
            var prev = false;
            var brackets = false;

            // go thru
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];

                // check for split points
                var isSplitPt = (!quoted && !escaped && !prev && !brackets);

                // look if c is a separator (it's not quoted/escaped)
                if (isSplitPt)
                {
                    foreach (char c in chars)
                    {
                        if (ch == c)
                        {
                            return i;
                        }
                    }
                }

                // check quote
                prev = (!prev && ch == '\\');
                if (ch == '\'' && !escaped)
                    quoted = !quoted;
                if (ch == '"' && !quoted)
                    escaped = !escaped;

                // check section
                if (ch == '[' && !escaped && !quoted)
                    brackets = true;
                if (ch == ']' && !escaped && !quoted)
                    brackets = false;
            }

            // nope
            return -1;
        }

        #endregion
        #region ** merging

        /// <summary>
        /// Any alpha of 0xFE or above counts, so marked system colors match as well as opaque ones.
        /// </summary>
        internal static bool IsEqual(Color clr, byte r, byte g, byte b)
        {
            // checks opaq only
            return clr.A >= 0xFE && clr.R == r && clr.G == g && clr.B == b;
        }
        internal static bool IsEqual(Color clr, byte a, byte r, byte g, byte b)
        {
            return clr.A == a && clr.R == r && clr.G == g && clr.B == b;
        }
        internal static bool IsEqual(Color clr1, Color clr2)
        {
            return clr1.A == clr2.A && clr1.R == clr2.R && clr1.G == clr2.G && clr1.B == clr2.B;
        }
        internal static bool IsEmpty(Color clr)
        {
            // new Color() or Color.Empty clr.A = 0
            return clr.A == 0 && clr.R == 0 && clr.G == 0 && clr.B == 0;
        }
        internal static bool IsAuto(Color clr)
        {
            return clr.A == 0xFF && clr.R == 0xFF && clr.G == 0xFF && clr.B == 0xFF;
        }
        internal static bool IsTransparent(Color clr)
        {
            return clr.A == 0;
        }

        /// <summary>
        /// Merges the XlStyle over the current formatting.
        /// </summary>
        /// <param name="style">XLStyle instance.</param>
        /// <returns>A new XLStyle instance with merged formatting.</returns>
        internal XLStyle Merge(XLStyle style)
        {
            return Merge(style, true);
        }

        /// <summary>
        /// Merges the XlStyle over the current formatting.
        /// </summary>
        /// <param name="style">XLStyle instance.</param>
        /// <param name="full">Determines if allowed to overwrite transparent pattern colors.</param>
        /// <returns>A new XLStyle instance with merged formatting.</returns>
        internal XLStyle Merge(XLStyle style, bool full)
        {
            // check style
            if (style == null)
                return this;

            // clone the overlay style
            var copy = style.Clone();

            // set all non-overwriting and/or optional values from current style
            if (copy.Font == null && this.Font != null)
                copy.Font = this.Font;

            // merge formatting
            if (full && XLStyle.IsTransparent(copy.ForeColor) && copy.ForeColor != this.ForeColor)
                copy.ForeColor = this.ForeColor;
            // BackColor is copied before BackPattern is merged, because the BackColor setter
            // resets the pattern.
            if (full && XLStyle.IsTransparent(copy.BackColor) && copy.BackColor != this.BackColor)
                copy.BackColor = this.BackColor;
            if (full && copy.Format == string.Empty && copy.Format != this.Format)
                copy.Format = this.Format;
            if (full && copy.AlignHorz == XLAlignHorzEnum.Undefined && copy.AlignHorz != this.AlignHorz)
                copy.AlignHorz = this.AlignHorz;
            if (full && copy.AlignVert == XLAlignVertEnum.Undefined && copy.AlignVert != this.AlignVert)
                copy.AlignVert = this.AlignVert;
            // For boolean flags, an inherited true can be turned on, but a false in the base style
            // never clears a true in the overlay.
            if (full && copy.ShrinkToFit == false && copy.ShrinkToFit != this.ShrinkToFit)
                copy.ShrinkToFit = true;
            if (full && copy.Direction == XLReadingDirection.Default && copy.Direction != this.Direction)
                copy.Direction = this.Direction;
            if (full && copy.WordWrap == false && copy.WordWrap != this.WordWrap)
                copy.WordWrap = true;
            // Rotation and Indent pass through their property setters, so the same range checks
            // and side effects apply; setting Indent can change AlignHorz to Left.
            if (full && copy.Rotation == 0 && copy.Rotation != this.Rotation)
                copy.Rotation = this.Rotation;
            if (full && copy.Indent == 0 && copy.Indent != this.Indent)
                copy.Indent = this.Indent;

            // merge borders
            if (copy.BorderLeft == XLLineStyleEnum.None && copy.BorderLeft != this.BorderLeft)
                copy.BorderLeft = this.BorderLeft;
            if (copy.BorderTop == XLLineStyleEnum.None && copy.BorderTop != this.BorderTop)
                copy.BorderTop = this.BorderTop;
            if (copy.BorderRight == XLLineStyleEnum.None && copy.BorderRight != this.BorderRight)
                copy.BorderRight = this.BorderRight;
            if (copy.BorderBottom == XLLineStyleEnum.None && copy.BorderBottom != this.BorderBottom)
                copy.BorderBottom = this.BorderBottom;
            if (XLStyle.IsTransparent(copy.BorderColorLeft) && copy.BorderColorLeft != this.BorderColorLeft)
                copy.BorderColorLeft = this.BorderColorLeft;
            if (XLStyle.IsTransparent(copy.BorderColorTop) && copy.BorderColorTop != this.BorderColorTop)
                copy.BorderColorTop = this.BorderColorTop;
            if (XLStyle.IsTransparent(copy.BorderColorRight) && copy.BorderColorRight != this.BorderColorRight)
                copy.BorderColorRight = this.BorderColorRight;
            if (XLStyle.IsTransparent(copy.BorderColorBottom) && copy.BorderColorBottom != this.BorderColorBottom)
                copy.BorderColorBottom = this.BorderColorBottom;

            if (full && copy.Diagonal == XLDiagonalFlags.None && copy.Diagonal != this.Diagonal)
                copy.Diagonal = this.Diagonal;
            if (full && copy.DiagonalStyle == XLLineStyleEnum.None && copy.DiagonalStyle != this.DiagonalStyle)
                copy.DiagonalStyle = this.DiagonalStyle;
            if (full && XLStyle.IsTransparent(copy.DiagonalColor) && copy.DiagonalColor != this.DiagonalColor)
                copy.DiagonalColor = this.DiagonalColor;
            if ((full && copy.BackPattern == XLPatternEnum.None && copy.BackPattern != this.BackPattern))
                copy.BackPattern = this.BackPattern;
            if ((full && XLStyle.IsTransparent(copy.PatternColor) && copy.PatternColor != this.PatternColor))
                copy.PatternColor = this.PatternColor;
            if (full && copy.Locked == false && copy.Locked != this.Locked)
                copy.Locked = true;

            // done
            return copy;
        }

        #endregion

        #region ** overrides

        ///<summary>
        /// Checks equality between this instance and other style instance while considering their formatting properties (no identity). 
        ///</summary>
        ///<param name="obj">The object to compare with the current instance..</param>
        ///<remarks>
        /// No check for identity performed.
        /// This is safe, but maybe slow for large collections.
        ///</remarks>
        ///<returns>true/false.</returns>
        public override bool Equals(object obj)
        {
            var compare = obj as XLStyle;
            if (compare == null)
                return false;

            // format
            if (compare.Font == null && this.Font != null)
                return false;
            if (compare.Font != null && this.Font == null)
                return false;
            if (compare.Font != null && compare.Font.Equals(this.Font) == false)
                return false;

            // colors
            if (compare.ForeColor != ForeColor)
                return false;
            if (compare.BackColor != BackColor)
                return false;
            if (compare.Format != Format)
                return false;

            // alignment
            if (compare.AlignHorz != AlignHorz)
                return false;
            if (compare.AlignVert != AlignVert)
                return false;
            if (compare.ShrinkToFit != ShrinkToFit)
                return false;
            if (compare.Direction != Direction)
                return false;
            if (compare.WordWrap != WordWrap)
                return false;
            if (compare.Rotation != Rotation)
                return false;
            if (compare.Indent != Indent)
                return false;

            // borders
            if (compare.BorderLeft != BorderLeft)
                return false;
            if (compare.BorderTop != BorderTop)
                return false;
            if (compare.BorderRight != BorderRight)
                return false;
            if (compare.BorderBottom != BorderBottom)
                return false;
            if (compare.BorderColorLeft != BorderColorLeft)
                return false;
            if (compare.BorderColorTop != BorderColorTop)
                return false;
            if (compare.BorderColorRight != BorderColorRight)
                return false;
            if (compare.BorderColorBottom != BorderColorBottom)
                return false;
            if (compare.Diagonal != Diagonal)
                return false;
            if (compare.DiagonalStyle != DiagonalStyle)
                return false;
            if (compare.DiagonalColor != DiagonalColor)
                return false;

            // pattern
            if (compare.BackPattern != BackPattern)
                return false;
            if (compare.PatternColor != PatternColor)
                return false;

            // protection
            if (compare.Locked != Locked)
                return false;

            // equals
            return true;
        }

        /// <summary>
        /// Serves as a hash function for the XLStyle class.
        /// </summary>
        /// <remarks>The method can be overriden by a class instance.
        /// A hash function is a function that returns a hashcode
        /// These values are useful for hashing algorithms.
        /// <para>The default implementation conforms to C1XLBook's interning logics which considers only object identity.</para></remarks>
        /// <returns>The XLStyle's hash code.</returns>
        public override int GetHashCode()
        {
            // Identity hashing is kept on purpose, even though Equals compares values.
            return base.GetHashCode();
        }
        #endregion
    }

    #endregion
}
