// Written from their callers (Header.cs, FontSourceReader.ReadCFFTable, CFFTypeSourceParser in FontSourceParser.cs):
// the Compact Font Format table that stands in no part: its INDEXes, the Top, Private and font DICTs (keyed by
// OperatorType), the charset, FDSelect, and the Type 2 charstrings turned into glyph outlines.
using System;
using System.Collections.Generic;
using System.Text;
using C1.Font.Shape;
#if WINDOWS_UWP
using Windows.Foundation;
#else
using System.Windows;
#endif

namespace C1.Font.OpenType
{
    /// <summary>A piece of a CFF table; StartOffset records where it begins in the font source.</summary>
    internal abstract class CFF : FontSourceMember
    {
        public long StartOffset { get; set; }

        public CFF(long startOffset)
            : base()
        {
            StartOffset = startOffset;
        }
    }

    /// <summary>A CFF INDEX: a counted array of byte strings.</summary>
    internal class CFFIndex : CFF
    {
        public CFFIndex(long startOffset) : base(startOffset) { }

        public byte[][] Items { get; private set; }

        public override void Parser(FontSourceReader reader)
        {
            ushort count = reader.GetCard16();
            Items = new byte[count][];
            if (count == 0)
                return;
            byte offSize = reader.GetOffSize();
            var offsets = new uint[count + 1];
            for (int i = 0; i <= count; i++)
                offsets[i] = reader.GetOffset(offSize);
            long dataStart = reader.Offset - 1;
            for (int i = 0; i < count; i++)
            {
                reader.Offset = dataStart + offsets[i];
                Items[i] = reader.GetByteArray((int)(offsets[i + 1] - offsets[i]));
            }
            reader.Offset = dataStart + offsets[count];
        }
    }

    /// <summary>A CFF DICT: operands keyed by their operator.</summary>
    internal class CFFDict
    {
        private readonly Dictionary<OperatorType, List<double>> _entries = new Dictionary<OperatorType, List<double>>();

        public CFFDict(byte[] data)
        {
            var reader = new FontSourceReader(data);
            var operands = new List<double>();
            while (!reader.IsEnd)
            {
                byte b0 = reader.GetByte();
                if (b0 <= 21)
                {
                    int key = b0;
                    if (b0 == 12)
                    {
                        byte b1 = reader.GetByte();
                        key = b1 < 10 ? 120 + b1 : 1200 + b1;
                    }
                    _entries[(OperatorType)key] = operands;
                    operands = new List<double>();
                }
                else
                {
                    operands.Add(Convert.ToDouble(reader.GetOperand(b0, true)));
                }
            }
        }

        public bool Has(OperatorType op)
        {
            return _entries.ContainsKey(op);
        }

        public double Get(OperatorType op, int index, double defaultValue)
        {
            List<double> values;
            return _entries.TryGetValue(op, out values) && values.Count > index ? values[index] : defaultValue;
        }
    }

    /// <summary>A font's private values: its local subroutines and widths.</summary>
    internal class CFFPrivate
    {
        public CFFPrivate(FontSourceReader reader, CFFDict fontDict)
        {
            int size = (int)fontDict.Get(OperatorType.Private, 0, 0);
            long offset = (long)fontDict.Get(OperatorType.Private, 1, 0);
            if (size <= 0)
                return;
            reader.Offset = offset;
            var dict = new CFFDict(reader.GetByteArray(size));
            DefaultWidthX = dict.Get(OperatorType.DefaultWidthX, 0, 0);
            NominalWidthX = dict.Get(OperatorType.NominalWidthX, 0, 0);
            if (dict.Has(OperatorType.Subrs))
            {
                Subrs = new CFFIndex(offset + (long)dict.Get(OperatorType.Subrs, 0, 0));
                reader.Offset = Subrs.StartOffset;
                Subrs.Parser(reader);
            }
        }

        public double DefaultWidthX { get; private set; }
        public double NominalWidthX { get; private set; }
        public CFFIndex Subrs { get; private set; }
    }

    /// <summary>The Top DICT and what it points at.</summary>
    internal class CFFTop
    {
        public CFFDict Dict { get; set; }
        public CharStringIndex CharStringIndex { get; set; }
    }

    /// <summary>The glyph programs, run by a Type 2 charstring interpreter.</summary>
    internal class CharStringIndex : CFFIndex
    {
        private readonly CFFTable _table;

        public CharStringIndex(CFFTable table, long startOffset) : base(startOffset)
        {
            _table = table;
        }

        /// <summary>The glyph's outlines, scaled by the font matrix (y pointing down, 1000 units an em) and its width.</summary>
        public GlyphOutlines GetGlyphOutlines(FontSourceReader reader, ushort glyphIndex)
        {
            if (glyphIndex >= Items.Length)
                return new GlyphOutlines(new C1PathGeometry(), C1Matrix.Identity, null);
            var run = new Type2Run(_table.GlobalSubrs, _table.GetPrivate(glyphIndex));
            run.Execute(Items[glyphIndex]);
            var fm = _table.FontMatrix;
            var matrix = new C1Matrix(fm[0], -fm[1], fm[2], -fm[3], fm[4], -fm[5]);
            return new GlyphOutlines(run.Geometry, matrix, (int?)run.Width);
        }

        internal double GetWidth(ushort glyphIndex)
        {
            if (glyphIndex >= Items.Length)
                return 0;
            var run = new Type2Run(_table.GlobalSubrs, _table.GetPrivate(glyphIndex));
            run.Execute(Items[glyphIndex]);
            return run.Width;
        }
    }

    /// <summary>The interpreter of one glyph's Type 2 charstring.</summary>
    internal class Type2Run
    {
        private readonly CFFIndex _globalSubrs;
        private readonly CFFPrivate _private;
        private readonly List<double> _stack = new List<double>();
        private int _stems;
        private bool _widthRead;
        private double _x, _y;
        private C1PathFigure _figure;
        private bool _ended;

        public Type2Run(CFFIndex globalSubrs, CFFPrivate priv)
        {
            _globalSubrs = globalSubrs;
            _private = priv;
            Geometry = new C1PathGeometry { FillRule = C1FillRule.Nonzero };
            Width = priv == null ? 0 : priv.DefaultWidthX;
        }

        public C1PathGeometry Geometry { get; private set; }
        public double Width { get; private set; }

        private static int Bias(CFFIndex subrs)
        {
            int count = subrs == null ? 0 : subrs.Items.Length;
            return count < 1240 ? 107 : count < 33900 ? 1131 : 32768;
        }

        private void TakeWidth(bool odd)
        {
            if (!_widthRead && odd && _stack.Count > 0)
            {
                Width = _stack[0] + (_private == null ? 0 : _private.NominalWidthX);
                _stack.RemoveAt(0);
            }
            _widthRead = true;
        }

        private void MoveTo(double dx, double dy)
        {
            _x += dx; _y += dy;
            _figure = new C1PathFigure { StartPoint = new Point(_x, _y), IsClosed = true, IsFilled = true };
            Geometry.Figures.Add(_figure);
        }

        private void LineTo(double dx, double dy)
        {
            _x += dx; _y += dy;
            if (_figure != null)
                _figure.Segments.Add(new C1LineSegment { Point = new Point(_x, _y) });
        }

        private void CurveTo(double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
        {
            var p1 = new Point(_x + dx1, _y + dy1);
            var p2 = new Point(p1.X + dx2, p1.Y + dy2);
            _x = p2.X + dx3; _y = p2.Y + dy3;
            if (_figure != null)
                _figure.Segments.Add(new C1BezierSegment { Point1 = p1, Point2 = p2, Point3 = new Point(_x, _y) });
        }

        public void Execute(byte[] code)
        {
            int i = 0;
            while (i < code.Length && !_ended)
            {
                int b0 = code[i++];
                if (b0 >= 32 || b0 == 28)
                {
                    if (b0 == 28) { _stack.Add((short)(code[i] << 8 | code[i + 1])); i += 2; }
                    else if (b0 <= 246) _stack.Add(b0 - 139);
                    else if (b0 <= 250) _stack.Add((b0 - 247) * 256 + code[i++] + 108);
                    else if (b0 <= 254) _stack.Add(-(b0 - 251) * 256 - code[i++] - 108);
                    else { _stack.Add((code[i] << 24 | code[i + 1] << 16 | code[i + 2] << 8 | code[i + 3]) / 65536.0); i += 4; }
                    continue;
                }
                var s = _stack;
                int k = 0;
                switch (b0)
                {
                    case 1: case 3: case 18: case 23: // hstem, vstem, hstemhm, vstemhm
                        TakeWidth(s.Count % 2 == 1);
                        _stems += s.Count / 2;
                        break;
                    case 19: case 20: // hintmask, cntrmask: implied vstem operands, then the mask bytes
                        TakeWidth(s.Count % 2 == 1);
                        _stems += s.Count / 2;
                        i += (_stems + 7) / 8;
                        break;
                    case 21: TakeWidth(s.Count > 2); MoveTo(s[0], s[1]); break;
                    case 22: TakeWidth(s.Count > 1); MoveTo(s[0], 0); break;
                    case 4: TakeWidth(s.Count > 1); MoveTo(0, s[0]); break;
                    case 5: for (; k + 1 < s.Count; k += 2) LineTo(s[k], s[k + 1]); break;
                    case 6: case 7: // hlineto, vlineto: alternating
                        for (bool h = b0 == 6; k < s.Count; k++, h = !h)
                            if (h) LineTo(s[k], 0); else LineTo(0, s[k]);
                        break;
                    case 8: for (; k + 5 < s.Count; k += 6) CurveTo(s[k], s[k + 1], s[k + 2], s[k + 3], s[k + 4], s[k + 5]); break;
                    case 24: // rcurveline
                        for (; k + 5 < s.Count - 2; k += 6) CurveTo(s[k], s[k + 1], s[k + 2], s[k + 3], s[k + 4], s[k + 5]);
                        LineTo(s[k], s[k + 1]);
                        break;
                    case 25: // rlinecurve
                        for (; k + 1 < s.Count - 6; k += 2) LineTo(s[k], s[k + 1]);
                        CurveTo(s[k], s[k + 1], s[k + 2], s[k + 3], s[k + 4], s[k + 5]);
                        break;
                    case 26: // vvcurveto
                        double dx1 = 0;
                        if (s.Count % 2 == 1) dx1 = s[k++];
                        for (; k + 3 < s.Count; k += 4, dx1 = 0) CurveTo(dx1, s[k], s[k + 1], s[k + 2], 0, s[k + 3]);
                        break;
                    case 27: // hhcurveto
                        double dy1 = 0;
                        if (s.Count % 2 == 1) dy1 = s[k++];
                        for (; k + 3 < s.Count; k += 4, dy1 = 0) CurveTo(s[k], dy1, s[k + 1], s[k + 2], s[k + 3], 0);
                        break;
                    case 30: case 31: // vhcurveto, hvcurveto: alternating, the last may carry one more delta
                        for (bool h = b0 == 31; k + 3 < s.Count; k += 4, h = !h)
                        {
                            double last = s.Count - k == 5 ? s[k + 4] : 0;
                            if (h) CurveTo(s[k], 0, s[k + 1], s[k + 2], last, s[k + 3]);
                            else CurveTo(0, s[k], s[k + 1], s[k + 2], s[k + 3], last);
                        }
                        break;
                    case 10: case 29: // callsubr, callgsubr
                        var subrs = b0 == 10 ? (_private == null ? null : _private.Subrs) : _globalSubrs;
                        int index = (int)s[s.Count - 1] + Bias(subrs);
                        s.RemoveAt(s.Count - 1);
                        if (subrs != null && index >= 0 && index < subrs.Items.Length)
                            Execute(subrs.Items[index]);
                        continue;
                    case 11: return; // return
                    case 14: TakeWidth(s.Count % 2 == 1 || s.Count == 1); _ended = true; break; // endchar
                    case 12:
                        int b1 = code[i++];
                        if (b1 == 35) // flex
                        {
                            CurveTo(s[0], s[1], s[2], s[3], s[4], s[5]);
                            CurveTo(s[6], s[7], s[8], s[9], s[10], s[11]);
                        }
                        else if (b1 == 34) // hflex
                        {
                            double y0 = _y;
                            CurveTo(s[0], 0, s[1], s[2], s[3], 0);
                            CurveTo(s[4], 0, s[5], y0 - _y, s[6], 0);
                        }
                        else if (b1 == 36) // hflex1
                        {
                            double y0 = _y;
                            CurveTo(s[0], s[1], s[2], s[3], s[4], 0);
                            CurveTo(s[5], 0, s[6], s[7], s[8], y0 - _y - s[7]);
                        }
                        else if (b1 == 37) // flex1
                        {
                            double x0 = _x, y0 = _y;
                            double dx = s[0] + s[2] + s[4] + s[6] + s[8], dy = s[1] + s[3] + s[5] + s[7] + s[9];
                            CurveTo(s[0], s[1], s[2], s[3], s[4], s[5]);
                            if (Math.Abs(dx) > Math.Abs(dy)) CurveTo(s[6], s[7], s[8], s[9], s[10], y0 - _y - s[7] - s[9]);
                            else CurveTo(s[6], s[7], s[8], s[9], x0 - _x - s[6] - s[8], s[10]);
                        }
                        break;
                }
                s.Clear();
            }
        }
    }

    /// <summary>The CFF table: header, names, Top DICT, strings, global subroutines, charset and charstrings.</summary>
    internal class CFFTable : CFF
    {
        private string[] _strings;
        private ushort[] _charset; // glyph -> SID (or CID)
        private CFFPrivate _private;
        private CFFPrivate[] _fdPrivates;
        private byte[] _fdSelect;
        private FontSourceReader _reader;

        public CFFTable() : base(0) { }

        public CFFTop Top { get; private set; }
        public CFFIndex GlobalSubrs { get; private set; }
        public double[] FontMatrix { get; private set; }

        /// <summary>A CID-keyed font (its Top DICT starts with ROS).</summary>
        public bool UsesCIDFontOperators
        {
            get { return Top.Dict.Has(OperatorType.ROS); }
        }

        public override void Parser(FontSourceReader reader)
        {
            _reader = reader;
            reader.Offset = StartOffset;
            var header = new Header();
            header.Parser(reader);
            reader.Offset = StartOffset + header.HeaderSize;
            var names = new CFFIndex(reader.Offset); names.Parser(reader);
            var tops = new CFFIndex(reader.Offset); tops.Parser(reader);
            var strings = new CFFIndex(reader.Offset); strings.Parser(reader);
            GlobalSubrs = new CFFIndex(reader.Offset); GlobalSubrs.Parser(reader);
            _strings = new string[strings.Items.Length];
            for (int i = 0; i < _strings.Length; i++)
                _strings[i] = Encoding.UTF8.GetString(strings.Items[i], 0, strings.Items[i].Length);

            var dict = new CFFDict(tops.Items[0]);
            Top = new CFFTop { Dict = dict };
            FontMatrix = new double[6];
            double[] defaults = { 0.001, 0, 0, 0.001, 0, 0 };
            for (int i = 0; i < 6; i++)
                FontMatrix[i] = dict.Get(OperatorType.FontMatrix, i, defaults[i]);

            var charStrings = new CharStringIndex(this, (long)dict.Get(OperatorType.CharStrings, 0, 0));
            reader.Offset = charStrings.StartOffset;
            charStrings.Parser(reader);
            Top.CharStringIndex = charStrings;
            int glyphs = charStrings.Items.Length;

            _charset = ReadCharset(reader, (long)dict.Get(OperatorType.Charset, 0, 0), glyphs);
            _private = new CFFPrivate(reader, dict);
            if (UsesCIDFontOperators && dict.Has(OperatorType.FDArray))
            {
                var fdArray = new CFFIndex((long)dict.Get(OperatorType.FDArray, 0, 0));
                reader.Offset = fdArray.StartOffset;
                fdArray.Parser(reader);
                _fdPrivates = new CFFPrivate[fdArray.Items.Length];
                for (int i = 0; i < _fdPrivates.Length; i++)
                    _fdPrivates[i] = new CFFPrivate(reader, new CFFDict(fdArray.Items[i]));
                _fdSelect = ReadFDSelect(reader, (long)dict.Get(OperatorType.FDSelect, 0, 0), glyphs);
            }
        }

        private static ushort[] ReadCharset(FontSourceReader reader, long offset, int glyphs)
        {
            var charset = new ushort[glyphs];
            if (offset <= 2) // the predefined ISOAdobe, Expert and ExpertSubset charsets: identity for ISOAdobe
            {
                for (int i = 0; i < glyphs; i++)
                    charset[i] = (ushort)(offset == 0 ? i : 0);
                return charset;
            }
            reader.Offset = offset;
            byte format = reader.GetCard8();
            int glyph = 1;
            while (glyph < glyphs)
            {
                if (format == 0)
                {
                    charset[glyph++] = reader.GetSID();
                    continue;
                }
                ushort first = reader.GetSID();
                int left = format == 1 ? reader.GetCard8() : reader.GetCard16();
                for (int i = 0; i <= left && glyph < glyphs; i++)
                    charset[glyph++] = (ushort)(first + i);
            }
            return charset;
        }

        private static byte[] ReadFDSelect(FontSourceReader reader, long offset, int glyphs)
        {
            var select = new byte[glyphs];
            reader.Offset = offset;
            byte format = reader.GetCard8();
            if (format == 0)
            {
                for (int i = 0; i < glyphs; i++)
                    select[i] = reader.GetCard8();
                return select;
            }
            ushort ranges = reader.GetCard16();
            ushort first = reader.GetCard16();
            for (int r = 0; r < ranges; r++)
            {
                byte fd = reader.GetCard8();
                ushort next = reader.GetCard16();
                for (int g = first; g < next && g < glyphs; g++)
                    select[g] = fd;
                first = next;
            }
            return select;
        }

        internal CFFPrivate GetPrivate(ushort glyphIndex)
        {
            if (_fdPrivates != null && glyphIndex < _fdSelect.Length && _fdSelect[glyphIndex] < _fdPrivates.Length)
                return _fdPrivates[_fdSelect[glyphIndex]];
            return _private;
        }

        private string GetString(ushort sid)
        {
            if (sid < StandardStrings.Length)
                return StandardStrings[sid];
            int index = sid - 391;
            return index >= 0 && index < _strings.Length ? _strings[index] : null;
        }

        /// <summary>The glyph of a name (or, in a CID-keyed font, of a CID given as its number); 0 when none.</summary>
        public ushort GetGlyphId(string name)
        {
            ushort cid;
            bool byCid = UsesCIDFontOperators && ushort.TryParse(name, out cid);
            for (int glyph = 1; glyph < _charset.Length; glyph++)
            {
                if (byCid ? _charset[glyph].ToString() == name : GetString(_charset[glyph]) == name)
                    return (ushort)glyph;
            }
            return 0;
        }

        /// <summary>The name of a glyph (its CID as a number in a CID-keyed font).</summary>
        public string GetGlyphName(ushort cid)
        {
            if (cid >= _charset.Length)
                return null;
            return UsesCIDFontOperators ? _charset[cid].ToString() : GetString(_charset[cid]);
        }

        public double GetAdvancedWidth(ushort glyphIndex)
        {
            return Top.CharStringIndex.GetWidth(glyphIndex);
        }

        /// <summary>The standard strings (SIDs 0 to 228: the ISOAdobe character set); the Expert set's SIDs (229 to
        /// 390) are not named here, so glyphs named by them are found by SID only.</summary>
        internal static readonly string[] StandardStrings = (
            ".notdef space exclam quotedbl numbersign dollar percent ampersand quoteright parenleft parenright asterisk " +
            "plus comma hyphen period slash zero one two three four five six seven eight nine colon semicolon less equal " +
            "greater question at A B C D E F G H I J K L M N O P Q R S T U V W X Y Z bracketleft backslash bracketright " +
            "asciicircum underscore quoteleft a b c d e f g h i j k l m n o p q r s t u v w x y z braceleft bar " +
            "braceright asciitilde exclamdown cent sterling fraction yen florin section currency quotesingle " +
            "quotedblleft guillemotleft guilsinglleft guilsinglright fi fl endash dagger daggerdbl periodcentered " +
            "paragraph bullet quotesinglbase quotedblbase quotedblright guillemotright ellipsis perthousand questiondown " +
            "grave acute circumflex tilde macron breve dotaccent dieresis ring cedilla hungarumlaut ogonek caron emdash " +
            "AE ordfeminine Lslash Oslash OE ordmasculine ae dotlessi lslash oslash oe germandbls onesuperior logicalnot " +
            "mu trademark Eth onehalf plusminus Thorn onequarter divide brokenbar degree thorn threequarters twosuperior " +
            "registered minus eth multiply threesuperior copyright Aacute Acircumflex Adieresis Agrave Aring Atilde " +
            "Ccedilla Eacute Ecircumflex Edieresis Egrave Iacute Icircumflex Idieresis Igrave Ntilde Oacute Ocircumflex " +
            "Odieresis Ograve Otilde Scaron Uacute Ucircumflex Udieresis Ugrave Yacute Ydieresis Zcaron aacute " +
            "acircumflex adieresis agrave aring atilde ccedilla eacute ecircumflex edieresis egrave iacute icircumflex " +
            "idieresis igrave ntilde oacute ocircumflex odieresis ograve otilde scaron uacute ucircumflex udieresis " +
            "ugrave yacute ydieresis zcaron").Split(' ');
    }
}
