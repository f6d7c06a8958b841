// The Compact Font Format table that CFFTypeSourceParser (FontSourceParser.cs) reads: header, INDEXes, the top and
// private DICTs, the charset, the CID font's FDArray/FDSelect and a Type 2 charstring interpreter giving glyph
// outlines and widths. It stood in no part of this library; written from the parser's calls, on FontSourceReader's
// CFF readers (GetOffset, GetOperand, GetSID) and GlyphOutlines, after the CFF and Type 2 charstring specifications.
using System;
using System.Collections.Generic;
using C1.TorveRex.Reader.Font.Shape;
using C1.Win.Interop;

namespace C1.TorveRex.Reader.Font
{
    /// <summary>
    /// Bits of a byte, lowest first, as FontSourceReader's real-number operand reads its nibbles.
    /// </summary>
    internal static class BitParser
    {
        public static bool[] ToBits(byte b)
        {
            var bits = new bool[8];
            for (int i = 0; i < 8; i++)
                bits[i] = (b & (1 << i)) != 0;
            return bits;
        }

        public static byte ToByte(bool[] bits, int start, int count)
        {
            int value = 0;
            for (int i = count - 1; i >= 0; i--)
                value = (value << 1) | (bits[start + i] ? 1 : 0);
            return (byte)value;
        }
    }
}

namespace C1.TorveRex.Reader.Font.OpenType
{
    /// <summary>
    /// A CFF INDEX: count, offset size and the objects' byte ranges.
    /// </summary>
    internal class CFFIndex : CFF
    {
        public CFFIndex(long startOffset) : base(startOffset) { }

        public long[] Starts { get; private set; }
        public long EndOffset { get; private set; }
        public int Count { get { return Starts == null ? 0 : Starts.Length - 1; } }

        public override void Parser(FontSourceReader reader)
        {
            reader.Offset = StartOffset;
            ushort count = reader.GetCard16();
            if (count == 0)
            {
                Starts = new long[] { 0 };
                EndOffset = StartOffset + 2;
                return;
            }
            byte offSize = reader.GetOffSize();
            var offsets = new uint[count + 1];
            for (int i = 0; i <= count; i++)
                offsets[i] = reader.GetOffset(offSize);
            long data = StartOffset + 3 + (count + 1) * offSize - 1;
            Starts = new long[count + 1];
            for (int i = 0; i <= count; i++)
                Starts[i] = data + offsets[i];
            EndOffset = Starts[count];
        }

        public byte[] GetData(FontSourceReader reader, int index)
        {
            reader.Offset = Starts[index];
            return reader.GetByteArray((int)(Starts[index + 1] - Starts[index]));
        }
    }

    /// <summary>
    /// A CFF DICT: operator (two-byte operators as 1200 + b1) to operands.
    /// </summary>
    internal class CFFDict : CFF
    {
        readonly long _length;
        public readonly Dictionary<int, List<double>> Entries = new Dictionary<int, List<double>>();

        public CFFDict(long startOffset, long length) : base(startOffset)
        {
            _length = length;
        }

        public override void Parser(FontSourceReader reader)
        {
            reader.Offset = StartOffset;
            var operands = new List<double>();
            while (reader.Offset < StartOffset + _length)
            {
                byte b0 = reader.GetByte();
                if (b0 <= 21)
                {
                    int op = b0 == 12 ? 1200 + reader.GetByte() : b0;
                    Entries[op] = operands;
                    operands = new List<double>();
                }
                else
                {
                    object value = reader.GetOperand(b0, true);
                    if (value != null)
                        operands.Add(Convert.ToDouble(value));
                }
            }
        }

        public double Get(int op, int index, double defaultValue)
        {
            List<double> values;
            return Entries.TryGetValue(op, out values) && values.Count > index ? values[index] : defaultValue;
        }

        public bool Has(int op)
        {
            return Entries.ContainsKey(op);
        }
    }

    /// <summary>
    /// A font's private values: its local subroutines and the default and nominal widths.
    /// </summary>
    internal class CFFPrivate
    {
        public CFFIndex Subrs;
        public double DefaultWidthX;
        public double NominalWidthX;

        public static CFFPrivate Read(FontSourceReader reader, CFFDict fontDict)
        {
            var result = new CFFPrivate();
            if (!fontDict.Has(18))
                return result;
            long size = (long)fontDict.Get(18, 0, 0), offset = (long)fontDict.Get(18, 1, 0);
            var dict = new CFFDict(offset, size);
            dict.Parser(reader);
            result.DefaultWidthX = dict.Get(20, 0, 0);
            result.NominalWidthX = dict.Get(21, 0, 0);
            if (dict.Has(19))
            {
                result.Subrs = new CFFIndex(offset + (long)dict.Get(19, 0, 0));
                result.Subrs.Parser(reader);
            }
            return result;
        }
    }

    /// <summary>
    /// The top DICT's font: its CharStrings INDEX with the subroutines and widths that the charstrings use.
    /// </summary>
    internal class CFFTopDict
    {
        public CFFCharStringIndex CharStringIndex { get; internal set; }
    }

    /// <summary>
    /// The CharStrings INDEX; interprets a glyph's Type 2 charstring into its outline and width.
    /// </summary>
    internal class CFFCharStringIndex
    {
        internal CFFIndex Index;
        internal CFFIndex GlobalSubrs;
        internal CFFPrivate[] Privates;     // one, or one for each FDArray font of a CID font
        internal byte[] FDSelect;           // a glyph's FDArray font; null for one font
        internal C1Matrix FontMatrix = new C1Matrix(0.001, 0, 0, 0.001, 0, 0);

        CFFPrivate PrivateOf(ushort glyphIndex)
        {
            int fd = FDSelect != null && glyphIndex < FDSelect.Length ? FDSelect[glyphIndex] : 0;
            return Privates[fd < Privates.Length ? fd : 0];
        }

        /// <summary>
        /// The glyph's outline (y up, in charstring units scaled through the font matrix) and advance width.
        /// </summary>
        public GlyphOutlines GetGlyphOutlines(FontSourceReader reader, ushort glyphIndex)
        {
            if (glyphIndex >= Index.Count)
                return new GlyphOutlines(new C1PathGeometry(), FontMatrix, null);
            var run = new Type2Run(reader, GlobalSubrs, PrivateOf(glyphIndex));
            run.Execute(Index.GetData(reader, glyphIndex), 0);
            run.CloseFigure();
            return new GlyphOutlines(run.Geometry, FontMatrix, (int)Math.Round(run.Width));
        }

        /// <summary>
        /// Runs one Type 2 charstring with its subroutines, building the path.
        /// </summary>
        class Type2Run
        {
            readonly FontSourceReader _reader;
            readonly CFFIndex _global;
            readonly CFFPrivate _private;
            readonly List<double> _stack = new List<double>();
            readonly double[] _transient = new double[32];
            int _hints;
            bool _widthRead, _ended;
            double _x, _y;
            C1PathFigure _figure;

            public readonly C1PathGeometry Geometry = new C1PathGeometry();
            public double Width;

            public Type2Run(FontSourceReader reader, CFFIndex global, CFFPrivate priv)
            {
                _reader = reader;
                _global = global;
                _private = priv;
                Width = priv.DefaultWidthX;
            }

            static int Bias(CFFIndex subrs)
            {
                int n = subrs == null ? 0 : subrs.Count;
                return n < 1240 ? 107 : n < 33900 ? 1131 : 32768;
            }

            void TakeWidth(bool hasExtra)
            {
                if (!_widthRead && hasExtra && _stack.Count > 0)
                {
                    Width = _private.NominalWidthX + _stack[0];
                    _stack.RemoveAt(0);
                }
                _widthRead = true;
            }

            void MoveTo(double dx, double dy)
            {
                CloseFigure();
                _x += dx;
                _y += dy;
                _figure = new C1PathFigure { StartPoint = new Point(_x, _y), IsClosed = true, IsFilled = true };
            }

            void LineTo(double dx, double dy)
            {
                _x += dx;
                _y += dy;
                _figure?.Segments.Add(new C1LineSegment { Point = new Point(_x, _y) });
            }

            void CurveTo(double dxa, double dya, double dxb, double dyb, double dxc, double dyc)
            {
                var p1 = new Point(_x + dxa, _y + dya);
                var p2 = new Point(p1.X + dxb, p1.Y + dyb);
                _x = p2.X + dxc;
                _y = p2.Y + dyc;
                _figure?.Segments.Add(new C1BezierSegment { Point1 = p1, Point2 = p2, Point3 = new Point(_x, _y) });
            }

            public void CloseFigure()
            {
                if (_figure != null)
                    Geometry.Figures.Add(_figure);
                _figure = null;
            }

            void Stems()
            {
                TakeWidth(_stack.Count % 2 == 1);
                _hints += _stack.Count / 2;
                _stack.Clear();
            }

            public void Execute(byte[] code, int depth)
            {
                int i = 0;
                while (i < code.Length && !_ended)
                {
                    byte b0 = code[i++];
                    if (b0 >= 32 || b0 == 28)
                    {
                        if (b0 == 28)
                        {
                            _stack.Add((short)(code[i] << 8 | code[i + 1]));
                            i += 2;
                        }
                        else if (b0 <= 246)
                            _stack.Add(b0 - 139);
                        else if (b0 <= 250)
                            _stack.Add((b0 - 247) * 256 + code[i++] + 108);
                        else if (b0 <= 254)
                            _stack.Add(-(b0 - 251) * 256 - code[i++] - 108);
                        else
                        {
                            int v = code[i] << 24 | code[i + 1] << 16 | code[i + 2] << 8 | code[i + 3];
                            _stack.Add(v / 65536.0);
                            i += 4;
                        }
                        continue;
                    }
                    var s = _stack;
                    int k;
                    switch (b0)
                    {
                        case 1: case 3: case 18: case 23:   // hstem vstem hstemhm vstemhm
                            Stems();
                            break;
                        case 19: case 20:                   // hintmask cntrmask
                            if (s.Count > 0)
                                Stems();
                            TakeWidth(false);
                            i += (_hints + 7) / 8;
                            break;
                        case 21:                            // rmoveto
                            TakeWidth(s.Count > 2);
                            MoveTo(s[0], s[1]);
                            s.Clear();
                            break;
                        case 22:                            // hmoveto
                            TakeWidth(s.Count > 1);
                            MoveTo(s[0], 0);
                            s.Clear();
                            break;
                        case 4:                             // vmoveto
                            TakeWidth(s.Count > 1);
                            MoveTo(0, s[0]);
                            s.Clear();
                            break;
                        case 5:                             // rlineto
                            for (k = 0; k + 1 < s.Count; k += 2)
                                LineTo(s[k], s[k + 1]);
                            s.Clear();
                            break;
                        case 6: case 7:                     // hlineto vlineto
                            for (k = 0; k < s.Count; k++)
                            {
                                if ((k % 2 == 0) == (b0 == 6))
                                    LineTo(s[k], 0);
                                else
                                    LineTo(0, s[k]);
                            }
                            s.Clear();
                            break;
                        case 8:                             // rrcurveto
                            for (k = 0; k + 5 < s.Count; k += 6)
                                CurveTo(s[k], s[k + 1], s[k + 2], s[k + 3], s[k + 4], s[k + 5]);
                            s.Clear();
                            break;
                        case 24:                            // rcurveline
                            for (k = 0; k + 5 < s.Count - 2; k += 6)
                                CurveTo(s[k], s[k + 1], s[k + 2], s[k + 3], s[k + 4], s[k + 5]);
                            LineTo(s[k], s[k + 1]);
                            s.Clear();
                            break;
                        case 25:                            // rlinecurve
                            for (k = 0; k + 1 < s.Count - 6; k += 2)
                                LineTo(s[k], s[k + 1]);
                            CurveTo(s[k], s[k + 1], s[k + 2], s[k + 3], s[k + 4], s[k + 5]);
                            s.Clear();
                            break;
                        case 26:                            // vvcurveto
                            k = 0;
                            double dx1 = 0;
                            if (s.Count % 2 == 1)
                                dx1 = s[k++];
                            for (; k + 3 < s.Count; k += 4)
                            {
                                CurveTo(dx1, s[k], s[k + 1], s[k + 2], 0, s[k + 3]);
                                dx1 = 0;
                            }
                            s.Clear();
                            break;
                        case 27:                            // hhcurveto
                            k = 0;
                            double dy1 = 0;
                            if (s.Count % 2 == 1)
                                dy1 = s[k++];
                            for (; k + 3 < s.Count; k += 4)
                            {
                                CurveTo(s[k], dy1, s[k + 1], s[k + 2], s[k + 3], 0);
                                dy1 = 0;
                            }
                            s.Clear();
                            break;
                        case 30: case 31:                   // vhcurveto hvcurveto
                            bool horizontal = b0 == 31;
                            for (k = 0; k + 3 < s.Count; k += 4)
                            {
                                double last = s.Count - k == 5 ? s[k + 4] : 0;
                                if (horizontal)
                                    CurveTo(s[k], 0, s[k + 1], s[k + 2], last, s[k + 3]);
                                else
                                    CurveTo(0, s[k], s[k + 1], s[k + 2], s[k + 3], last);
                                horizontal = !horizontal;
                            }
                            s.Clear();
                            break;
                        case 10: case 29:                   // callsubr callgsubr
                            {
                                var subrs = b0 == 10 ? _private.Subrs : _global;
                                int index = (int)s[s.Count - 1] + Bias(subrs);
                                s.RemoveAt(s.Count - 1);
                                if (subrs != null && index >= 0 && index < subrs.Count && depth < 10)
                                    Execute(subrs.GetData(_reader, index), depth + 1);
                            }
                            break;
                        case 11:                            // return
                            return;
                        case 14:                            // endchar
                            TakeWidth(s.Count == 1 || s.Count == 5);
                            CloseFigure();
                            s.Clear();
                            _ended = true;
                            return;
                        case 12:
                            Escape(code[i++]);
                            break;
                        default:
                            s.Clear();
                            break;
                    }
                }
            }

            void Escape(byte op)
            {
                var s = _stack;
                switch (op)
                {
                    case 3: Binary((a, b) => a != 0 && b != 0 ? 1 : 0); break;    // and
                    case 4: Binary((a, b) => a != 0 || b != 0 ? 1 : 0); break;    // or
                    case 5: s[s.Count - 1] = s[s.Count - 1] == 0 ? 1 : 0; break; // not
                    case 9: s[s.Count - 1] = Math.Abs(s[s.Count - 1]); break;    // abs
                    case 10: Binary((a, b) => a + b); break;                      // add
                    case 11: Binary((a, b) => a - b); break;                      // sub
                    case 12: Binary((a, b) => b == 0 ? 0 : a / b); break;         // div
                    case 14: s[s.Count - 1] = -s[s.Count - 1]; break;            // neg
                    case 15: Binary((a, b) => a == b ? 1 : 0); break;             // eq
                    case 18: s.RemoveAt(s.Count - 1); break;                      // drop
                    case 20: _transient[(int)s[s.Count - 1] & 31] = s[s.Count - 2]; s.RemoveRange(s.Count - 2, 2); break; // put
                    case 21: s[s.Count - 1] = _transient[(int)s[s.Count - 1] & 31]; break; // get
                    case 22:                                                      // ifelse
                        {
                            double v2 = s[s.Count - 1], v1 = s[s.Count - 2], s2 = s[s.Count - 3], s1 = s[s.Count - 4];
                            s.RemoveRange(s.Count - 4, 4);
                            s.Add(v1 <= v2 ? s1 : s2);
                        }
                        break;
                    case 23: s.Add(0.5); break;                                   // random
                    case 24: Binary((a, b) => a * b); break;                      // mul
                    case 26: s[s.Count - 1] = Math.Sqrt(s[s.Count - 1]); break;  // sqrt
                    case 27: s.Add(s[s.Count - 1]); break;                        // dup
                    case 28: { var t = s[s.Count - 1]; s[s.Count - 1] = s[s.Count - 2]; s[s.Count - 2] = t; } break; // exch
                    case 29: { int n = (int)s[s.Count - 1]; s[s.Count - 1] = s[Math.Max(0, s.Count - 2 - Math.Max(0, n))]; } break; // index
                    case 35:                                                      // flex
                        CurveTo(s[0], s[1], s[2], s[3], s[4], s[5]);
                        CurveTo(s[6], s[7], s[8], s[9], s[10], s[11]);
                        s.Clear();
                        break;
                    case 34:                                                      // hflex
                        CurveTo(s[0], 0, s[1], s[2], s[3], 0);
                        CurveTo(s[4], 0, s[5], -s[2], s[6], 0);
                        s.Clear();
                        break;
                    case 36:                                                      // hflex1
                        {
                            double y0 = _y;
                            CurveTo(s[0], s[1], s[2], s[3], s[4], 0);
                            CurveTo(s[5], 0, s[6], s[7], s[8], y0 - _y - s[7]);
                            s.Clear();
                        }
                        break;
                    case 37:                                                      // flex1
                        {
                            double x0 = _x, y0 = _y;
                            double dx = s[0] + s[2] + s[4] + s[6] + s[8], dy = s[1] + s[3] + s[5] + s[7] + s[9];
                            CurveTo(s[0], s[1], s[2], s[3], s[4], s[5]);
                            if (Math.Abs(dx) > Math.Abs(dy))
                                CurveTo(s[6], s[7], s[8], s[9], s[10], y0 - _y - s[7] - s[9]);
                            else
                                CurveTo(s[6], s[7], s[8], s[9], x0 - _x - s[6] - s[8], s[10]);
                            s.Clear();
                        }
                        break;
                    default:
                        s.Clear();
                        break;
                }
            }

            void Binary(Func<double, double, double> f)
            {
                var s = _stack;
                double b = s[s.Count - 1], a = s[s.Count - 2];
                s.RemoveRange(s.Count - 2, 2);
                s.Add(f(a, b));
            }
        }
    }

    /// <summary>
    /// The CFF font program: names, strings, charset and charstrings of its first font.
    /// </summary>
    internal class CFFTable : CFF
    {
        readonly List<string> _strings = new List<string>();
        ushort[] _charset;                  // glyph index to SID (or CID)
        CFFIndex _charStrings;

        public CFFTable() : base(0) { }

        public CFFTopDict Top { get; private set; }

        /// <summary>
        /// True for a CID-keyed font (its top DICT has the ROS operator).
        /// </summary>
        public bool UsesCIDFontOperators { get; private set; }

        public override void Parser(FontSourceReader reader)
        {
            StartOffset = reader.Offset;
            reader.GetCard8();              // major
            reader.GetCard8();              // minor
            byte hdrSize = reader.GetCard8();
            // the offsets are from the table's start: CFFTypeSourceParser reads the table alone
            var names = new CFFIndex(StartOffset + hdrSize);
            names.Parser(reader);
            var topDicts = new CFFIndex(names.EndOffset);
            topDicts.Parser(reader);
            var strings = new CFFIndex(topDicts.EndOffset);
            strings.Parser(reader);
            var global = new CFFIndex(strings.EndOffset);
            global.Parser(reader);
            for (int i = 0; i < strings.Count; i++)
                _strings.Add(System.Text.Encoding.ASCII.GetString(strings.GetData(reader, i)));

            var top = new CFFDict(topDicts.Starts[0], topDicts.Starts[1] - topDicts.Starts[0]);
            top.Parser(reader);
            UsesCIDFontOperators = top.Has(1230);

            _charStrings = new CFFIndex((long)top.Get(17, 0, 0));
            _charStrings.Parser(reader);
            ReadCharset(reader, (long)top.Get(15, 0, 0), _charStrings.Count);

            var index = new CFFCharStringIndex { Index = _charStrings, GlobalSubrs = global };
            if (top.Has(1207))
            {
                var m = top.Entries[1207];
                if (m.Count == 6)
                    index.FontMatrix = new C1Matrix(m[0], m[1], m[2], m[3], m[4], m[5]);
            }
            if (UsesCIDFontOperators && top.Has(1236))
            {
                var fdArray = new CFFIndex((long)top.Get(1236, 0, 0));
                fdArray.Parser(reader);
                index.Privates = new CFFPrivate[fdArray.Count];
                for (int i = 0; i < fdArray.Count; i++)
                {
                    var fd = new CFFDict(fdArray.Starts[i], fdArray.Starts[i + 1] - fdArray.Starts[i]);
                    fd.Parser(reader);
                    index.Privates[i] = CFFPrivate.Read(reader, fd);
                }
                if (top.Has(1237))
                    index.FDSelect = ReadFDSelect(reader, (long)top.Get(1237, 0, 0), _charStrings.Count);
            }
            else
                index.Privates = new[] { CFFPrivate.Read(reader, top) };
            Top = new CFFTopDict { CharStringIndex = index };
            _reader = reader;
        }

        FontSourceReader _reader;

        void ReadCharset(FontSourceReader reader, long offset, int numGlyphs)
        {
            _charset = new ushort[numGlyphs];
            if (offset <= 2)                // the predefined ISOAdobe charset (0); the expert ones are not mapped
            {
                for (int g = 0; g < numGlyphs; g++)
                    _charset[g] = (ushort)(offset == 0 && g < 229 ? g : 0);
                return;
            }
            reader.Offset = offset;
            byte format = reader.GetCard8();
            int glyph = 1;
            if (format == 0)
            {
                for (; glyph < numGlyphs; glyph++)
                    _charset[glyph] = reader.GetSID();
                return;
            }
            while (glyph < numGlyphs)
            {
                ushort first = reader.GetSID();
                int left = format == 1 ? reader.GetCard8() : reader.GetCard16();
                for (int i = 0; i <= left && glyph < numGlyphs; i++)
                    _charset[glyph++] = (ushort)(first + i);
            }
        }

        static byte[] ReadFDSelect(FontSourceReader reader, long offset, int numGlyphs)
        {
            var select = new byte[numGlyphs];
            reader.Offset = offset;
            byte format = reader.GetCard8();
            if (format == 0)
            {
                for (int g = 0; g < numGlyphs; g++)
                    select[g] = reader.GetCard8();
            }
            else if (format == 3)
            {
                ushort ranges = reader.GetCard16();
                ushort first = reader.GetCard16();
                for (int r = 0; r < ranges; r++)
                {
                    byte fd = reader.GetCard8();
                    ushort next = reader.GetCard16();
                    for (int g = first; g < next && g < numGlyphs; g++)
                        select[g] = fd;
                    first = next;
                }
            }
            return select;
        }

        string StringOf(ushort sid)
        {
            if (sid < StandardStrings.Length)
                return StandardStrings[sid];
            int i = sid - 391;
            return i >= 0 && i < _strings.Count ? _strings[i] : null;
        }

        /// <summary>
        /// The glyph index of a glyph name (or, in a CID font, of a CID given as its number); 0 when absent.
        /// </summary>
        public ushort GetGlyphId(string name)
        {
            if (name == null || _charset == null)
                return 0;
            for (ushort g = 0; g < _charset.Length; g++)
                if (StringOf(_charset[g]) == name)
                    return g;
            return 0;
        }

        /// <summary>
        /// The glyph name of a glyph index through the charset; null when out of range.
        /// </summary>
        public string GetGlyphName(ushort cid)
        {
            if (_charset == null || cid >= _charset.Length)
                return null;
            return UsesCIDFontOperators ? _charset[cid].ToString() : StringOf(_charset[cid]);
        }

        /// <summary>
        /// The glyph's advance width in charstring units.
        /// </summary>
        public double GetAdvancedWidth(ushort glyphIndex)
        {
            var outlines = Top.CharStringIndex.GetGlyphOutlines(_reader, glyphIndex);
            return outlines.Width ?? 0;
        }

        // The CFF standard strings 0-228 (the ISOAdobe charset's names); SIDs 229-390 (the expert names) resolve to null.
        internal static readonly string[] StandardStrings = (
            ".notdef space exclam quotedbl numbersign dollar percent ampersand quoteright parenleft parenright asterisk " +
            "plus comma hyphen period slash zero one two three four five six seven eight nine colon semicolon less equal " +
            "greater question at A B C D E F G H I J K L M N O P Q R S T U V W X Y Z bracketleft backslash bracketright " +
            "asciicircum underscore quoteleft a b c d e f g h i j k l m n o p q r s t u v w x y z braceleft bar braceright " +
            "asciitilde exclamdown cent sterling fraction yen florin section currency quotesingle quotedblleft " +
            "guillemotleft guilsinglleft guilsinglright fi fl endash dagger daggerdbl periodcentered paragraph bullet " +
            "quotesinglbase quotedblbase quotedblright guillemotright ellipsis perthousand questiondown grave acute " +
            "circumflex tilde macron breve dotaccent dieresis ring cedilla hungarumlaut ogonek caron emdash AE " +
            "ordfeminine Lslash Oslash OE ordmasculine ae dotlessi lslash oslash oe germandbls onesuperior logicalnot mu " +
            "trademark Eth onehalf plusminus Thorn onequarter divide brokenbar degree thorn threequarters twosuperior " +
            "registered minus eth multiply threesuperior copyright Aacute Acircumflex Adieresis Agrave Aring Atilde " +
            "Ccedilla Eacute Ecircumflex Edieresis Egrave Iacute Icircumflex Idieresis Igrave Ntilde Oacute Ocircumflex " +
            "Odieresis Ograve Otilde Scaron Uacute Ucircumflex Udieresis Ugrave Yacute Ydieresis Zcaron aacute " +
            "acircumflex adieresis agrave aring atilde ccedilla eacute ecircumflex edieresis egrave iacute icircumflex " +
            "idieresis igrave ntilde oacute ocircumflex odieresis ograve otilde scaron uacute ucircumflex udieresis " +
            "ugrave yacute ydieresis zcaron").Split(' ');
    }
}
