/*
 * Reads the style parts of a spreadsheet package from a forward-only XmlReader and turns them into
 * border, fill, font and color objects. It also holds shared helpers that map attribute strings to
 * enumeration values, parse A1 cell addresses, parse numbers, booleans and timestamps leniently,
 * and decode images. Each Read method expects the caller to leave the reader on the opening
 * element it handles. It notes that depth, reads the attributes, then calls Read() until the
 * matching end element, so the caller resumes after the whole subtree. Theme, indexed and scheme
 * colors are resolved through the _book workbook, so it must be set before any style is read.
 */
namespace C1.Xaml.Excel
{
    using Windows.Storage;
    using Windows.Storage.Streams;
    using Windows.UI;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Imaging;
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Runtime.InteropServices.WindowsRuntime;
    using System.Text;
    using System.Threading.Tasks;
    using System.Xml;

    internal partial class OpenXmlReader
    {
        /// <summary>
        /// Workbook used to resolve theme, indexed and named scheme colors in ReadColor and
        /// ReadDrawingColor, and passed to every XLStyle built here; those paths dereference it
        /// directly.
        /// </summary>
        private C1XLBook _book;

        #region Style

        /// <summary>
        /// Builds an XLBorderFormatting from a border element and its side children, stopping at
        /// the border's own end tag. Returns null only if the document ends before that end tag.
        /// </summary>
        private XLBorderFormatting ReadBorderFormatting(XmlReader reader)
        {
            XLBorderFormatting bordersFormatting = new XLBorderFormatting();
            // Taken before moving to the attributes, so this is the border element's depth: sides
            // sit at parentDepth + 1 and the closing tag is back at parentDepth.
            int parentDepth = reader.Depth;
            // Only the attribute name is checked, not its value, so the presence of either
            // attribute selects the flag; if both appear, the one read last wins.
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "diagonalUp":
                        bordersFormatting.Diagonal = XLDiagonalFlags.Backward;
                        break;
                    case "diagonalDown":
                        bordersFormatting.Diagonal = XLDiagonalFlags.Forward;
                        break;
                }
            }

            while (reader.Read())
            {
                string tag = reader.Name;
                // Strips the "x:" namespace prefix so prefixed and unprefixed documents match the
                // same case labels.
                if (tag.StartsWith("x:"))
                    tag = tag.Substring(2);
                XmlNodeType nodeType = reader.NodeType;
                XLLineStyleEnum lineStyle;
                Color lineColor;
                switch (nodeType)
                {
                    case XmlNodeType.Element:
                        switch (tag)
                        {
                            case "left":
                            {
                                // A side element must be a direct child of the border; deeper
                                // elements with the same name would be a different structure.
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                // ReadLine consumes the side element, including any color child,
                                // through its end tag, so the next Read here lands on the
                                // following sibling.
                                ReadLine(reader, out lineStyle, out lineColor);
                                bordersFormatting.LeftBorder = lineStyle;
                                bordersFormatting.LeftColor = lineColor;
                            }
                            break;
                            case "right":
                            {
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                bordersFormatting.RightBorder = lineStyle;
                                bordersFormatting.RightColor = lineColor;
                            }
                            break;
                            case "top":
                            {
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                bordersFormatting.TopBorder = lineStyle;
                                bordersFormatting.TopColor = lineColor;
                            }
                            break;
                            case "bottom":
                            {
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                bordersFormatting.BottomBorder = lineStyle;
                                bordersFormatting.BottomColor = lineColor;
                            }
                            break;
                            case "diagonal":
                            {
                                XlsxAssert(reader.Depth == parentDepth + 1);

                                ReadLine(reader, out lineStyle, out lineColor);
                                bordersFormatting.DiagonalStyle = lineStyle;
                                bordersFormatting.DiagonalColor = lineColor;
                            }
                            break;
                            default:
                                XmlFormat(reader);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        // End tags of nested elements are at greater depth and are ignored; only
                        // the border's own closing tag ends the method.
                        if (reader.Depth == parentDepth)
                            return bordersFormatting;
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds an XLPatternFormatting from a fill element. The pattern comes from the
        /// patternFill child, and the two colors come from its color grandchildren. Here bgColor
        /// feeds BackColor and fgColor feeds ForeColor, unlike ReadFillStyle. Returns null if the
        /// document ends before the fill's end tag.
        /// </summary>
        private XLPatternFormatting ReadPatternFormatting(XmlReader reader)
        {
            XLPatternFormatting patternFormatting = new XLPatternFormatting();
            int parentDepth = reader.Depth;
            // Transparent white, returned by ReadColor when a color element carries auto="true" or
            // auto="1".
            Color autoColor = Color.FromArgb(0, 255, 255, 255);

            while (reader.Read())
            {
                string tag = reader.Name;
                if (tag.StartsWith("x:"))
                    tag = tag.Substring(2);
                XmlNodeType nodeType = reader.NodeType;
                switch (nodeType)
                {
                    case XmlNodeType.Element:
                        switch (tag)
                        {
                            case "patternFill":
                            {
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                // MoveToNextAttribute leaves the reader on an attribute, and the
                                // next Read still moves on to the node after this element.
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "patternType":
                                            patternFormatting.Pattern = GetPattern(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                            }
                            break;
                            case "bgColor":
                                // No depth check here, so a bgColor at any depth inside the fill
                                // is taken.
                                patternFormatting.BackColor = ReadColor(reader, autoColor);
                                break;
                            case "fgColor":
                                patternFormatting.ForeColor = ReadColor(reader, autoColor);
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth == parentDepth)
                            return patternFormatting;
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves a color element from its attributes, which are applied in document order, each
        /// one replacing or adjusting the running color. A tint is applied to whatever color is
        /// current when it is met. For theme="4" tint="0.4", the theme color is fetched first and
        /// then lightened or darkened by 0.4. If the tint comes before the theme, the later theme
        /// lookup replaces the tinted value. With no recognised attributes, the result is
        /// transparent white.
        /// </summary>
        private Color ReadColor(XmlReader reader, Color autoColor)
        {
            Double tint = -1;
            Int32 theme = -1;
            Color color = Color.FromArgb(0, 255, 255, 255);
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "auto":
                        // A true auto flag returns at once, so attributes after it are not read; a
                        // false one leaves the running color unchanged.
                        if (ToBoolean(reader.Value)) return autoColor;
                        break;
                    case "theme":
                        theme = ToInteger(reader.Value);
                        color = _book.GetThemeColor(theme);
                        break;
                    case "tint":
                        tint = ToDouble(reader.Value);
                        color = XLStyle.GetTintColor(color, tint);
                        break;
                    case "indexed":
                        color = _book.ColorFromIndex(ToInteger(reader.Value));
                        break;
                    case "rgb":
                        // The value is read as ARGB hex: "FF336699" gives alpha 0xFF, red 0x33,
                        // green 0x66 and blue 0x99. A six-digit value such as "336699" leaves the
                        // top byte zero, so alpha becomes 0. A non-hex value makes Convert throw,
                        // and this method does not catch it.
                        UInt32 colVal = Convert.ToUInt32(reader.Value, 16);
                        color = Color.FromArgb((byte)(colVal >> 24), (byte)((colVal & 0x00FF0000) >> 16),
                            (byte)((colVal & 0x0000FF00) >> 8), (byte)(colVal & 0x000000FF));
                        break;

                    default:
                        XmlFormat(reader);
                        break;
                }
            }

            return color;
        }

        /// <summary>
        /// Reads one border side element such as left or top. The style attribute gives the line
        /// style, and an optional color child gives the line color. A side with no style attribute
        /// stays None. The reader is left on the side element's end tag, or on the element itself
        /// when it is empty.
        /// </summary>
        private void ReadLine(XmlReader reader, out XLLineStyleEnum lineStyle, out Color lineColor)
        {
            int parentDepth = reader.Depth;
            lineStyle = XLLineStyleEnum.None;
            // Differs from the default lineColor only in alpha (254 against 0), so an auto color
            // and a missing color give distinguishable results.
            Color autoColor = Color.FromArgb(254, 255, 255, 255);
            lineColor = Color.FromArgb(0, 255, 255, 255);
            // Captured before the attribute loop, because once the reader sits on an attribute
            // IsEmptyElement reports false.
            bool isEmpty = reader.IsEmptyElement;
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "style":
                        lineStyle = GetLineStyle(reader.Value);
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }

            // A self-closing side such as <left style="thin"/> has no end tag. Reading on would
            // walk into the next sibling and never meet this depth again.
            if (isEmpty)
                return;
            while (reader.Read())
            {
                XmlNodeType nodeType = reader.NodeType;
                switch (nodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            // This loop does not strip prefixes, so both spellings of the color
                            // element are listed.
                            case "x:color":
                            case "color":
                            {
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                lineColor = ReadColor(reader, autoColor);
                            }
                            break;

                            default:
                                XmlFormat(reader);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        // Nested end tags sit deeper; only the side element's own end tag returns.
                        if (reader.Depth == parentDepth)
                            return;
                        break;               
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills a new XLStyle with the same border data as ReadBorderFormatting. Unlike that
        /// method, it stops on an end tag named border (after stripping the prefix) rather than on
        /// depth. It returns the partly filled style instead of null if the document ends first.
        /// parentDepth is used only for the depth checks on the sides.
        /// </summary>
        private XLStyle ReadFillBorder(XmlReader reader)
        {
            XLStyle ret = new XLStyle(_book);
            int parentDepth = reader.Depth;
            // Only the attribute name matters, as in ReadBorderFormatting; when both are present
            // the later attribute wins.
            while (reader.MoveToNextAttribute())
              switch (reader.Name)
                {
                  case "diagonalUp":
                      ret.Diagonal = XLDiagonalFlags.Backward;
                      break;
                  case "diagonalDown":
                      ret.Diagonal = XLDiagonalFlags.Forward;
                      break;
                }

            while (reader.Read())
            {
                string tag = reader.Name;
                if (tag.StartsWith("x:")) tag = tag.Substring(2);
                XmlNodeType nodeType = reader.NodeType;
                XLLineStyleEnum lineStyle;
                Color lineColor;
                switch (nodeType)
                {
                    case XmlNodeType.Element:
                        switch (tag)
                        {
                            case "left":
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                ret.BorderColorLeft = lineColor;
                                ret.BorderLeft = lineStyle;
                                break;
                            case "right":
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                ret.BorderColorRight = lineColor;
                                ret.BorderRight = lineStyle;
                                break;
                            case "top":
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                ret.BorderColorTop = lineColor;
                                ret.BorderTop = lineStyle;
                                break;
                            case "bottom":
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                ret.BorderColorBottom = lineColor;
                                ret.BorderBottom = lineStyle;
                                break;
                            case "diagonal":
                                XlsxAssert(reader.Depth == parentDepth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                ret.DiagonalColor = lineColor;
                                ret.DiagonalStyle = lineStyle;
                                break;
                            default:
                                XmlFormat(reader);
                                // Walking the attributes only moves the reader within this
                                // element; the next Read still continues after it, so unknown
                                // children are skipped.
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        switch (tag)
                        {
                            case "border":
                                return ret;
                        }

                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds an XLStyle from a fill element. fgColor becomes BackColor and bgColor becomes
        /// PatternColor, both resolved with transparent white for auto. The pattern is held in pt
        /// and written to BackPattern only when the fill's end tag is reached. If the document ends
        /// first, the style is returned without BackPattern set.
        /// </summary>
        private XLStyle ReadFillStyle(XmlReader reader)
        {
            XLStyle ret = new XLStyle(_book);
            // A patternFill without a patternType attribute leaves this Solid default in place; an
            // explicit value goes through GetPattern, which maps unknown names to None.
            XLPatternEnum pt = XLPatternEnum.Solid;
            int parentDepth = reader.Depth;
            while (reader.Read())
            {
                string tag = reader.Name;
                if (tag.StartsWith("x:")) tag = tag.Substring(2);
                XmlNodeType nodeType = reader.NodeType;
                switch (nodeType)
                {
                    case XmlNodeType.Element:
                        switch (tag)
                        {
                            case "patternFill":
                            {
                                XlsxAssert(reader.Depth == parentDepth + 1);

                                while (reader.MoveToNextAttribute()) switch (reader.Name)
                                    {
                                        case "patternType":
                                            pt = GetPattern(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                            }
                            break;
                            case "bgColor":
                            {
                                // The color elements are expected inside patternFill, two levels
                                // below the fill element.
                                XlsxAssert(reader.Depth == parentDepth + 2);
                                ret.PatternColor = ReadColor(reader, Color.FromArgb(0, 255, 255, 255));
                            }
                            break;
                            case "fgColor":
                            {
                                XlsxAssert(reader.Depth == parentDepth + 2);
                                ret.BackColor = ReadColor(reader, Color.FromArgb(0, 255, 255, 255));
                            }
                            break;
                            default:
                                XmlFormat(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        switch (tag)
                        {
                            // Matches on the name with its prefix stripped, not on depth, so the
                            // first end tag named fill closes the style.
                            case "fill":
                                ret.BackPattern = pt;
                                return ret;
                        }

                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Collects font properties from child elements until the end tag of a font or rPr element,
        /// then builds an XLFont. Missing children keep the defaults set below: Arial, size 10,
        /// opaque black, no underline and not bold, italic or struck. Returns null if the document
        /// ends before either end tag.
        /// </summary>
        private XLFont ReadFont(XmlReader reader)
        {
            Byte charSet = 0;
            Single size = 10;
            string name = "Arial";
            Color color = Color.FromArgb(255, 0, 0, 0);
            XLUnderlineStyle underline = XLUnderlineStyle.None;
            Boolean strikethrough = false;
            Boolean italic = false;
            Boolean bold = false;
            Boolean sup = false;
            Boolean sub = false;
            while (reader.Read())
            {
                string tag = reader.Name;
                if (tag.StartsWith("x:")) tag = tag.Substring(2);
                XmlNodeType nodeType = reader.NodeType;
                switch (nodeType)
                {
                    case XmlNodeType.Element:
                        switch (tag)
                        {
                            case "vertAlign":
                                // Both flags are recorded, and when both are set superscript takes
                                // precedence when the font is built.
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            switch (reader.Value)
                                            {
                                                case "superscript":
                                                    sup = true;
                                                    break;
                                                case "subscript":
                                                    sub = true;
                                                    break;
                                                default:
                                                    XmlFormat(reader);
                                                    break;
                                            }

                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                break;
                            case "sz":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            size = (Single)ToDouble(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                break;
                            case "name":
                            case "rFont":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            name = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                break;
                            case "charset":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            charSet = (Byte)ToInteger(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                break;
                            case "color":
                                // Auto resolves to opaque black here, matching the default font
                                // color.
                                color = ReadColor(reader, Color.FromArgb(255, 0, 0, 0));
                                break;
                            case "b":
                                // The element's presence alone means bold; a val attribute can
                                // still turn it off, as in val="0" or val="false".
                                bold = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            bold = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                break;
                            case "i":
                                italic = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            italic = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                break;
                            case "u":
                                // A bare underline element means single underline; a val attribute
                                // is mapped through GetUnderlineStyle, and unknown values map to
                                // None.
                                underline = XLUnderlineStyle.Single;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            underline = GetUnderlineStyle(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                break;
                            case "strike":
                                // Presence means struck through unless val says otherwise, the
                                // same rule as bold and italic.
                                strikethrough = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            strikethrough = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                break;
                            default:
                                XmlFormat(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        switch (tag)
                        {
                            case "font":
                            case "rPr":
                                XLFontScript fs = XLFontScript.None;
                                // Superscript is checked first, so it wins when a font declares
                                // both.
                                if (sup || sub)
                                    fs = sup ? XLFontScript.Superscript : XLFontScript.Subscript;
                                return new XLFont(name, size, bold, italic, strikethrough, fs, underline, color, charSet);
                        }

                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads a DrawingML color element and its descendants until the end tag whose name equals
        /// the starting element's full name. Descendants are read at any depth, so modifiers nested
        /// inside srgbClr or schemeClr are picked up. A resolved scheme color wins and gets any
        /// tint; otherwise a six-digit hex gets the alpha. If neither applies, the result is
        /// transparent white.
        /// </summary>
        private Color ReadDrawingColor(XmlReader reader)
        {
            int alpha = 255;
            string selfTag = reader.Name;
            Color color = Color.FromArgb(0, 0, 0, 0);
            string hex = string.Empty;
            // Scheme name passed with every schemeClr lookup; nothing in this method changes it.
            string scheme = "Office";
            double tint = 0;
            while (reader.Read())
            {
                string tag = reader.Name;
                if (tag.StartsWith("a:"))
                    tag = tag.Substring(2);
                XmlNodeType nodeType = reader.NodeType;
                switch (nodeType)
                {
                    case XmlNodeType.Element:
                        switch (tag)
                        {
                            case "sysClr":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            break;
                                        case "lastClr":
                                            // For a system color only lastClr is kept, as a hex
                                            // string handled like an srgbClr value.
                                            hex = reader.Value;
                                            break;
                                    }

                                break;
                            case "srgbClr":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            hex = reader.Value;
                                            break;
                                    }

                                break;
                            case "alpha":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            // The value is in thousandths of a percent: 50000
                                            // gives 50000 * 255 / 100000 = 127 after integer
                                            // division, and 100000 gives 255.
                                            alpha = ToInteger(reader.Value) * 255 / 100000;
                                            break;
                                    }

                                break;
                            case "tint":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            // Also in thousandths of a percent: 40000 becomes a
                                            // tint of 0.4.
                                            tint = ToDouble(reader.Value) / 100000.0;
                                            break;
                                    }

                                break;
                            case "schemeClr":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            color = _book.GetColorByName(reader.Value, scheme);
                                            break;
                                    }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        // selfTag keeps its prefix, and reader.Name is compared unstripped, so the
                        // prefixes match as written.
                        if (reader.Name.Equals(selfTag))
                        {
                            // Transparent black is the starting value, so a scheme lookup that
                            // returns exactly that value is treated as no scheme color and the hex
                            // path is tried instead.
                            if (color != Color.FromArgb(0, 0, 0, 0))
                            {
                                if (tint != 0.0)
                                    return XLStyle.GetTintColor(color, tint);
                                return color;
                            }

                            // Only six-digit hex is decoded: "4F81BD" gives red 79, green 129 and
                            // blue 189, combined with the alpha read above. A tint is not applied
                            // on this path.
                            if (hex != string.Empty && hex.Length == 6)
                            {
                                int r = ToInteger(hex.Substring(0, 2), 16);
                                int g = ToInteger(hex.Substring(2, 2), 16);
                                int b = ToInteger(hex.Substring(4, 2), 16);
                                return Color.FromArgb((byte)alpha, (byte)r, (byte)g, (byte)b);
                            }

                            return Color.FromArgb(0, 255, 255, 255);
                        }

                        break;
                }
            }

            return Color.FromArgb(0, 255, 255, 255);
        }

        #endregion

        #region Misc

        /// <summary>
        /// Returns immediately. Every unrecognised element, attribute or node passed here is
        /// ignored and the reader stays where it is.
        /// </summary>
        internal static void XmlFormat(XmlReader reader)
        {
            return;
        }

        /// <summary>
        /// Replaces only the "%20" escape: "my%20file.png" becomes "my file.png", and other percent
        /// escapes are left as they are.
        /// </summary>
        private string ConvertPath(string path)
        {
            StringBuilder sb = new StringBuilder(path);
            sb.Replace("%20", " ");
            return sb.ToString();
        }

        #endregion

        #region Static

        /// <summary>
        /// Trims and lowercases before matching, so "DoubleAccounting" and " single " are both
        /// recognised. An empty value counts as single, and any unlisted value maps to None.
        /// </summary>
        private static XLUnderlineStyle GetUnderlineStyle(string style)
        {
            switch (style.Trim().ToLower())
            {
                case "":
                case "single":
                    return XLUnderlineStyle.Single;
                case "none":
                    return XLUnderlineStyle.None;
                case "doubleaccounting":
                    return XLUnderlineStyle.DoubleAccounting;
                case "singleaccounting":
                    return XLUnderlineStyle.SingleAccounting;
                default:
                    return XLUnderlineStyle.None;
            }
        }

        /// <summary>
        /// Matching is case-insensitive, so "centerContinuous" reaches the Selection case. Unlisted
        /// values map to Undefined. A null argument fails on ToLower.
        /// </summary>
        private static XLAlignHorzEnum GetHorizontalAlignment(string alignment)
        {
            switch (alignment.ToLower())
            {
                case "none":
                    return XLAlignHorzEnum.Undefined;
                case "left":
                    return XLAlignHorzEnum.Left;
                case "right":
                    return XLAlignHorzEnum.Right;
                case "center":
                    return XLAlignHorzEnum.Center;
                case "justify":
                    return XLAlignHorzEnum.Justify;
                case "fill":
                    return XLAlignHorzEnum.Fill;
                case "general":
                    return XLAlignHorzEnum.General;
                case "centercontinuous":
                    return XLAlignHorzEnum.Selection;
                case "distributed":
                    return XLAlignHorzEnum.Distributed;
                default:
                    return XLAlignHorzEnum.Undefined;
            }
        }

        /// <summary>
        /// Case-insensitive like the horizontal mapping; any value not listed maps to Undefined.
        /// </summary>
        private static XLAlignVertEnum GetVerticalAlignment(string alignment)
        {
            switch (alignment.ToLower())
            {
                case "none":
                    return XLAlignVertEnum.Undefined;
                case "top":
                    return XLAlignVertEnum.Top;
                case "bottom":
                    return XLAlignVertEnum.Bottom;
                case "center":
                    return XLAlignVertEnum.Center;
                case "justify":
                    return XLAlignVertEnum.Justify;
                default:
                    return XLAlignVertEnum.Undefined;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "solid" gives Solid, while "Solid" falls through
        /// to None.
        /// </summary>
        private static XLPatternEnum GetPattern(string pattern)
		{
			switch (pattern)
			{
				case "none":
					return XLPatternEnum.None;
				case "solid":
					return XLPatternEnum.Solid;
				case "mediumGray":
					return XLPatternEnum.Gray50;
				case "darkGray":
					return XLPatternEnum.Gray75;
				case "lightGray":
					return XLPatternEnum.Gray25;
				case "darkHorizontal":
					return XLPatternEnum.HorizontalStripe;
				case "darkVertical":
					return XLPatternEnum.VerticalStripe;
				case "darkDown":
					return XLPatternEnum.ReverseDiagonalStripe;
				case "darkUp":
					return XLPatternEnum.DiagonalStripe;
				case "darkGrid":
					return XLPatternEnum.DiagonalCrosshatch;
				case "darkTrellis":
					return XLPatternEnum.ThickDiagonalCrosshatch;
				case "lightHorizontal":
					return XLPatternEnum.ThinHorizontalStripe;
				case "lightVertical":
					return XLPatternEnum.ThinVerticalStripe;
				case "lightDown":
					return XLPatternEnum.ThinReverseDiagonalStripe;
				case "lightUp":
					return XLPatternEnum.ThinDiagonalStripe;
				case "lightGrid":
					return XLPatternEnum.ThinHorizontalCrosshatch;
				case "lightTrellis":
					return XLPatternEnum.ThinDiagonalCrosshatch;
				case "gray0625":
					return XLPatternEnum.Gray06;
				case "gray125":
					return XLPatternEnum.Gray12;
				default:
					return XLPatternEnum.None;
			}
		}

        /// <summary>
        /// Case-sensitive mapping of border style names: "dashDot" gives ThinDashDotted and
        /// "slantDashDot" gives SlantedMediumDashDotted. Unknown names give None, the same as a
        /// side with no style.
        /// </summary>
        private static XLLineStyleEnum GetLineStyle(string lineStyle)
        {
            switch (lineStyle)
            {
                case "none":
                    return XLLineStyleEnum.None;
                case "thin":
                    return XLLineStyleEnum.Thin;
                case "medium":
                    return XLLineStyleEnum.Medium;
                case "dashed":
                    return XLLineStyleEnum.Dashed;
                case "dotted":
                    return XLLineStyleEnum.Dotted;
                case "thick":
                    return XLLineStyleEnum.Thick;
                case "double":
                    return XLLineStyleEnum.Double;
                case "hair":
                    return XLLineStyleEnum.Hair;
                case "mediumDashed":
                    return XLLineStyleEnum.MediumDashed;
                case "dashDot":
                    return XLLineStyleEnum.ThinDashDotted;
                case "mediumDashDot":
                    return XLLineStyleEnum.MediumDashDotted;
                case "dashDotDot":
                    return XLLineStyleEnum.ThinDashDotDotted;
                case "mediumDashDotDot":
                    return XLLineStyleEnum.MediumDashDotDotted;
                case "slantDashDot":
                    return XLLineStyleEnum.SlantedMediumDashDotted;
                default:
                    return XLLineStyleEnum.None;
            }
        }

        /// <summary>
        /// Maps shape outline compound names. "dbl" and "thinThin" both give Double, and unknown
        /// names fall back to Simple.
        /// </summary>
        private static XLShapeLineStyleEnum GetShapeLineStyle(string lineStyle)
        {
            switch (lineStyle)
            {
                case "sng":
                    return XLShapeLineStyleEnum.Simple;
                case "dbl":
                case "thinThin":
                    return XLShapeLineStyleEnum.Double;
                case "thickThin":
                    return XLShapeLineStyleEnum.ThickThin;
                case "thinThick":
                    return XLShapeLineStyleEnum.ThinThick;
                case "tri":
                    return XLShapeLineStyleEnum.Triple;  
                default:
                    return XLShapeLineStyleEnum.Simple;
            }
        }

        /// <summary>
        /// Maps shape dash preset names: the "sys" presets give Dash, Dot, DashDot and DashDotDot,
        /// while "dot" and "dash" give SquareDot and ShortDash. Unknown names fall back to Solid.
        /// </summary>
        private static XLShapeDashedLineStyleEnum GetShapeDashedLineStyle(string lineStyle)
        {
            switch (lineStyle)
            {
                case "solid":
                    return XLShapeDashedLineStyleEnum.Solid;
                case "sysDash":
                    return XLShapeDashedLineStyleEnum.Dash;
                case "sysDot":
                    return XLShapeDashedLineStyleEnum.Dot;
                case "sysDashDot":
                    return XLShapeDashedLineStyleEnum.DashDot;
                case "sysDashDotDot":
                    return XLShapeDashedLineStyleEnum.DashDotDot;
                case "dot":
                    return XLShapeDashedLineStyleEnum.SquareDot;
                case "dash":
                    return XLShapeDashedLineStyleEnum.ShortDash;
                case "lgDash":
                    return XLShapeDashedLineStyleEnum.LongDash;
                case "dashDot":
                    return XLShapeDashedLineStyleEnum.ShortDashDot;
                case "lgDashDot":
                    return XLShapeDashedLineStyleEnum.LongDashDot;
                case "lgDashDotDot":
                    return XLShapeDashedLineStyleEnum.LongDashDotDot;
                default:
                    return XLShapeDashedLineStyleEnum.Solid;
            }
        }
        #endregion
        #region A1 notation

        // parse A1 format address returning parsed cell coordinates (and range dimensions if range is specified)
        internal static void FromA1Format(string a1format, out int row, out int col)
        {
            // The range size is discarded; for a range such as "B2:D5" only its first cell's row
            // and column are returned.
            int rows, cols;            
            FromA1Format(a1format, out row, out col, out rows, out cols);
        }

        /// <summary>
        /// Zeroes all outputs first, so they are defined even when a check fails. The address is
        /// split by AreaReference into one or two cell references. A single cell gives a 1 by 1
        /// size. For a range, the size is inclusive: if the two references have Row values 2 and 5,
        /// rows = 5 - 2 + 1 = 4. The check then requires that the second corner does not come
        /// before the first.
        /// </summary>
        internal static void FromA1Format(string a1format, out int row, out int col, out int rows, out int cols)
        {
            rows = cols = row = col = 0;
            XlsxAssert(a1format != null && a1format.Length > 0);
            var range = new AreaReference(a1format);
            var references = range.CellReferences;
            XlsxAssert(references.Length > 0 && references.Length <= 2);
            col = references[0].Column;
            row = references[0].Row;
            rows = cols = 1;
            if(references.Length > 1)
            {
                cols = references[1].Column - col + 1;
                rows = references[1].Row - row + 1;
                XlsxAssert(rows >= 1 && cols >= 1);
            }
        }

        #endregion

        #region Parsing

        /// <summary>
        /// Turns a timestamp of the form yyyy-MM-ddTHH:mm:ssZ into "yyyy-MM-dd HH:mm:ssZ", which is
        /// the invariant "u" pattern. Every 'T' in the string is replaced, and fractional seconds
        /// do not fit the pattern. On any parse failure, the check is raised and the current local
        /// time, set before the try, is returned.
        /// </summary>
        private static DateTime ToDateTimeFromUniversal(string value)
        {
            DateTime result = DateTime.Now;
            try
            {
                result = DateTime.ParseExact(value.Replace('T', ' ').Trim(), "u",
                    CultureInfo.InvariantCulture);
            }
            catch
            {
                XlsxAssert(false);
            }

            return result;
        }

        /// <summary>
        /// "true" and "false" are matched case-insensitively after trimming. Anything else is read
        /// as a base-10 integer, and only exactly 1 counts as true: "1" gives true, while "0" and
        /// "2" give false. Text that is not a number makes ToInteger return 0, so it also gives
        /// false.
        /// </summary>
        private static bool ToBoolean(string value)
        {
            switch (value.Trim().ToLower())
            {
                case "true":
                    return true;
                case "false":
                    return false;
                default:
                    return ToInteger(value) == 1;
            }
        }

        private static int ToInteger(string value)
        {
            return ToInteger(value, 10);
        }

        /// <summary>
        /// Parses through Int64 and then casts to int. Hex digits work with fromBase 16: "4F" gives
        /// 79. A parse failure raises the check and returns 0, and callers use that 0 as a normal
        /// value.
        /// </summary>
        private static int ToInteger(string value, int fromBase)
        {
            Int64 result = 0;
            try
            {
                result = Convert.ToInt64(value, fromBase);
            }
            catch
            {
                XlsxAssert(false);
            }

            return (int)result;
        }

        /// <summary>
        /// Invariant culture keeps "." as the decimal separator whatever the device locale: "10.5"
        /// gives 10.5. A failure raises the check and returns 0.
        /// </summary>
        private static double ToDouble(string value)
        {
            double result = 0;
            try
            {
                result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                XlsxAssert(false);
            }

            return result;
        }

        #endregion

        #region Media

        /// <summary>
        /// Copies the source stream into an in-memory random-access stream through
        /// OutStreamWrapper. A BitmapImage decodes it once, only to learn the pixel size. The
        /// WriteableBitmap is then created at that size and its source set from the original stream
        /// wrapped as random-access. The in-memory copy is disposed once the BitmapImage has been
        /// loaded from it.
        /// </summary>
        internal static async Task<WriteableBitmap> ImageFromStream(Stream stream)
        {
            BitmapImage bimage = new BitmapImage();
            using (IRandomAccessStream rstream = new InMemoryRandomAccessStream())
            {
                OutStreamWrapper outStreamWrapper = new OutStreamWrapper(stream);
                await outStreamWrapper.WriteAsync(rstream);
                await bimage.SetSourceAsync(rstream);
            }
            WriteableBitmap bmap = new WriteableBitmap(bimage.PixelWidth, bimage.PixelHeight);
            bmap.SetSource(stream.AsRandomAccessStream());
            return bmap;
        }

        /// <summary>
        /// Decodes the same stream twice: first into a BitmapImage for the pixel size, then into
        /// the WriteableBitmap created at that size.
        /// </summary>
        internal static async Task<WriteableBitmap> ImageFromStream(IRandomAccessStream stream)
        {
            BitmapImage bimage = new BitmapImage();
            await bimage.SetSourceAsync(stream);
            WriteableBitmap bmap = new WriteableBitmap(bimage.PixelWidth, bimage.PixelHeight);
            await bmap.SetSourceAsync(stream);
            return bmap;
        }

        #endregion

    }
}
