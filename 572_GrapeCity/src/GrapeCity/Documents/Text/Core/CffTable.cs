using System;
using System.Collections.Generic;
using System.Text;

namespace GrapeCity.Documents.Text
{
    // Written from its callers (the PDF library's Type 1 and Type 0 fonts with embedded compact font programs,
    // Type1C and CIDFontType0C, Pdf/Text; the glyph renderer and path cache, Drawing): a Compact Font Format program
    // (Adobe TN 5176) read for its glyphs: the charstrings (Type 2, TN 5177) turned into outline commands with their
    // bounds, the glyph names (charset, standard strings), the built-in encoding, the CIDs of a CID-keyed font and the
    // font matrix.

    /// <summary>
    /// A CFF font program (the first font of its font set).
    /// </summary>
    internal class CffTable
    {
        readonly byte[] _data;
        readonly List<byte[]> _strings;
        readonly List<byte[]> _globalSubrs;
        readonly PrivateDict _private;
        readonly List<PrivateDict> _fdPrivates = new List<PrivateDict>();
        byte[] _fdSelect;
        readonly Dictionary<string, ushort> _byName = new Dictionary<string, ushort>();
        readonly Dictionary<uint, ushort> _byCid = new Dictionary<uint, ushort>();
        readonly ushort[] _encoding = new ushort[256];

        class PrivateDict
        {
            public List<byte[]> Subrs = new List<byte[]>();
            public float DefaultWidthX, NominalWidthX;
        }

        /// <summary>
        /// Reads the CFF data (a FontFile3 stream's Type1C or CIDFontType0C program, or an OpenType font's CFF table).
        /// </summary>
        public CffTable(byte[] data)
        {
            _data = data ?? throw new ArgumentNullException(nameof(data));
            if (data.Length < 4 || data[0] != 1)
                throw new InvalidOperationException("Not a CFF font program.");
            int p = data[2];
            ReadIndex(ref p); // names
            var topDicts = ReadIndex(ref p);
            _strings = ReadIndex(ref p);
            _globalSubrs = ReadIndex(ref p);
            if (topDicts.Count == 0)
                throw new InvalidOperationException("The CFF font program has no font.");
            var top = ReadDict(topDicts[0]);

            if (top.TryGetValue(1230, out var ros) && ros.Length >= 2)
                IsCIDFont = true;
            if (top.TryGetValue(1207, out var matrix) && matrix.Length >= 1 && matrix[0] != 0)
                CharSpaceToEm = (float)matrix[0];

            if (!top.TryGetValue(17, out var charStringsAt))
                throw new InvalidOperationException("The CFF font program has no charstrings.");
            int cs = (int)charStringsAt[0];
            var charStrings = ReadIndex(ref cs);
            var list = new CharString[charStrings.Count];
            for (int i = 0; i < list.Length; i++)
                list[i] = new CharString((ushort)i, charStrings[i]);
            CharStrings = list;

            _private = ReadPrivate(top);
            if (IsCIDFont)
            {
                if (top.TryGetValue(1236, out var fdArrayAt))
                {
                    int fa = (int)fdArrayAt[0];
                    foreach (var fd in ReadIndex(ref fa))
                        _fdPrivates.Add(ReadPrivate(ReadDict(fd)));
                }
                if (top.TryGetValue(1237, out var fdSelectAt))
                    _fdSelect = ReadFDSelect((int)fdSelectAt[0], list.Length);
            }

            ReadCharset(top.TryGetValue(15, out var charsetAt) ? (int)charsetAt[0] : 0, list.Length);
            if (!IsCIDFont)
                ReadEncoding(top.TryGetValue(16, out var encodingAt) ? (int)encodingAt[0] : 0);
        }

        /// <summary>
        /// The glyphs' charstrings, by glyph index.
        /// </summary>
        public IList<CharString> CharStrings { get; }

        /// <summary>
        /// True for a CID-keyed font (its charset gives CIDs, not glyph names).
        /// </summary>
        public bool IsCIDFont { get; }

        /// <summary>
        /// The font matrix's scale: charstring units to ems (0.001 unless the font says otherwise).
        /// </summary>
        public float CharSpaceToEm { get; } = 0.001f;

        /// <summary>
        /// The glyph with a name (a font that is not CID-keyed).
        /// </summary>
        public bool TryGetGID(string glyphName, out ushort gid)
        {
            if (glyphName != null && _byName.TryGetValue(glyphName, out gid))
                return true;
            gid = 0;
            return false;
        }

        /// <summary>
        /// The glyph of a CID (a CID-keyed font).
        /// </summary>
        public bool TryGetGID(uint cid, out ushort gid)
        {
            if (_byCid.TryGetValue(cid, out gid))
                return true;
            gid = 0;
            return false;
        }

        /// <summary>
        /// The glyph that the font's built-in encoding gives a one-byte code; 0 (.notdef) when none.
        /// </summary>
        public ushort GetGid(byte code) => _encoding[code];

        #region reading

        List<byte[]> ReadIndex(ref int p)
        {
            var items = new List<byte[]>();
            int count = _data[p] << 8 | _data[p + 1];
            p += 2;
            if (count == 0)
                return items;
            int offSize = _data[p++];
            int offsets = p;
            int dataStart = offsets + (count + 1) * offSize - 1;
            int Offset(int i)
            {
                int v = 0;
                for (int k = 0; k < offSize; k++)
                    v = v << 8 | _data[offsets + i * offSize + k];
                return v;
            }
            for (int i = 0; i < count; i++)
            {
                int start = Offset(i), end = Offset(i + 1);
                var item = new byte[end - start];
                Array.Copy(_data, dataStart + start, item, 0, item.Length);
                items.Add(item);
            }
            p = dataStart + Offset(count);
            return items;
        }

        /// <summary>
        /// A DICT's operators (two-byte ones as 1200 + the second byte) with their operands.
        /// </summary>
        static Dictionary<int, double[]> ReadDict(byte[] d)
        {
            var dict = new Dictionary<int, double[]>();
            var operands = new List<double>();
            int p = 0;
            while (p < d.Length)
            {
                int b0 = d[p];
                if (b0 <= 21)
                {
                    int op = b0;
                    p++;
                    if (b0 == 12 && p < d.Length)
                        op = 1200 + d[p++];
                    dict[op] = operands.ToArray();
                    operands.Clear();
                }
                else if (b0 == 30)
                {
                    operands.Add(ReadReal(d, ref p));
                }
                else
                {
                    operands.Add(ReadDictInt(d, ref p));
                }
            }
            return dict;
        }

        static int ReadDictInt(byte[] d, ref int p)
        {
            int b0 = d[p++];
            if (b0 == 28)
            {
                int v = (short)(d[p] << 8 | d[p + 1]);
                p += 2;
                return v;
            }
            if (b0 == 29)
            {
                int v = d[p] << 24 | d[p + 1] << 16 | d[p + 2] << 8 | d[p + 3];
                p += 4;
                return v;
            }
            if (b0 >= 32 && b0 <= 246)
                return b0 - 139;
            if (b0 >= 247 && b0 <= 250)
                return (b0 - 247) * 256 + d[p++] + 108;
            if (b0 >= 251 && b0 <= 254)
                return -(b0 - 251) * 256 - d[p++] - 108;
            return 0;
        }

        static double ReadReal(byte[] d, ref int p)
        {
            p++;
            var sb = new StringBuilder();
            while (p < d.Length)
            {
                int b = d[p++];
                for (int half = 0; half < 2; half++)
                {
                    int n = half == 0 ? b >> 4 : b & 0xf;
                    switch (n)
                    {
                        case 0xa: sb.Append('.'); break;
                        case 0xb: sb.Append('E'); break;
                        case 0xc: sb.Append("E-"); break;
                        case 0xe: sb.Append('-'); break;
                        case 0xf: return double.TryParse(sb.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0;
                        case 0xd: break;
                        default: sb.Append((char)('0' + n)); break;
                    }
                }
            }
            return 0;
        }

        PrivateDict ReadPrivate(Dictionary<int, double[]> fontDict)
        {
            var pd = new PrivateDict();
            if (!fontDict.TryGetValue(18, out var priv) || priv.Length < 2)
                return pd;
            int size = (int)priv[0], offset = (int)priv[1];
            var bytes = new byte[size];
            Array.Copy(_data, offset, bytes, 0, size);
            var dict = ReadDict(bytes);
            if (dict.TryGetValue(20, out var dw) && dw.Length > 0)
                pd.DefaultWidthX = (float)dw[0];
            if (dict.TryGetValue(21, out var nw) && nw.Length > 0)
                pd.NominalWidthX = (float)nw[0];
            if (dict.TryGetValue(19, out var subrs) && subrs.Length > 0)
            {
                int sp = offset + (int)subrs[0];
                pd.Subrs = ReadIndex(ref sp);
            }
            return pd;
        }

        byte[] ReadFDSelect(int p, int numGlyphs)
        {
            var fds = new byte[numGlyphs];
            int format = _data[p++];
            if (format == 0)
            {
                Array.Copy(_data, p, fds, 0, numGlyphs);
            }
            else if (format == 3)
            {
                int ranges = _data[p] << 8 | _data[p + 1];
                p += 2;
                for (int r = 0; r < ranges; r++)
                {
                    int first = _data[p] << 8 | _data[p + 1];
                    int fd = _data[p + 2];
                    int next = _data[p + 3] << 8 | _data[p + 4];
                    for (int g = first; g < next && g < numGlyphs; g++)
                        fds[g] = (byte)fd;
                    p += 3;
                }
            }
            return fds;
        }

        /// <summary>
        /// The charset: each glyph's name (a string ID) or, in a CID-keyed font, its CID. Charset 0 is the
        /// ISOAdobe charset (glyph i has string ID i); the expert charsets are not read.
        /// </summary>
        void ReadCharset(int offset, int numGlyphs)
        {
            var sids = new int[numGlyphs];
            if (offset == 0)
            {
                for (int i = 0; i < numGlyphs; i++)
                    sids[i] = i;
            }
            else if (offset > 2)
            {
                int p = offset;
                int format = _data[p++];
                int g = 1;
                if (format == 0)
                {
                    for (; g < numGlyphs; g++, p += 2)
                        sids[g] = _data[p] << 8 | _data[p + 1];
                }
                else
                {
                    while (g < numGlyphs)
                    {
                        int first = _data[p] << 8 | _data[p + 1];
                        int left = format == 1 ? _data[p + 2] : _data[p + 2] << 8 | _data[p + 3];
                        p += format == 1 ? 3 : 4;
                        for (int k = 0; k <= left && g < numGlyphs; k++)
                            sids[g++] = first + k;
                    }
                }
            }
            for (ushort g = 0; g < numGlyphs; g++)
            {
                if (IsCIDFont)
                {
                    if (!_byCid.ContainsKey((uint)sids[g]))
                        _byCid[(uint)sids[g]] = g;
                }
                else
                {
                    var name = GetString(sids[g]);
                    if (name != null && !_byName.ContainsKey(name))
                        _byName[name] = g;
                }
            }
        }

        /// <summary>
        /// The built-in encoding: the standard encoding (0; glyphs found by the standard glyph names), or the
        /// font's own (formats 0 and 1 with supplements). The expert encoding (1) is not read.
        /// </summary>
        void ReadEncoding(int offset)
        {
            if (offset == 0)
            {
                for (int code = 0; code < 256; code++)
                {
                    var name = Type1Font.StandardEncoding[code];
                    if (name != null && _byName.TryGetValue(name, out var gid))
                        _encoding[code] = gid;
                }
                return;
            }
            if (offset == 1)
                return;
            int p = offset;
            int format = _data[p++];
            if ((format & 0x7f) == 0)
            {
                int n = _data[p++];
                for (int g = 1; g <= n; g++)
                    _encoding[_data[p++]] = (ushort)g;
            }
            else
            {
                int ranges = _data[p++];
                ushort g = 1;
                for (int r = 0; r < ranges; r++)
                {
                    int first = _data[p], left = _data[p + 1];
                    p += 2;
                    for (int k = 0; k <= left && first + k < 256; k++)
                        _encoding[first + k] = g++;
                }
            }
            if ((format & 0x80) != 0)
            {
                int sups = _data[p++];
                for (int s = 0; s < sups; s++, p += 3)
                {
                    var name = GetString(_data[p + 1] << 8 | _data[p + 2]);
                    if (name != null && _byName.TryGetValue(name, out var gid))
                        _encoding[_data[p]] = gid;
                }
            }
        }

        string GetString(int sid)
        {
            if (sid < s_standardStrings.Length)
                return s_standardStrings[sid];
            sid -= s_standardStrings.Length;
            return sid < _strings.Count ? Encoding.ASCII.GetString(_strings[sid]) : null;
        }

        #endregion

        /// <summary>
        /// A glyph's Type 2 charstring.
        /// </summary>
        internal class CharString
        {
            readonly ushort _gid;
            readonly byte[] _code;
            CffCommand[] _commands;

            internal CharString(ushort gid, byte[] code)
            {
                _gid = gid;
                _code = code;
            }

            /// <summary>
            /// The glyph's bounds in charstring units, known once <see cref="GetCommands"/> ran (all 0 for a
            /// glyph with no outline).
            /// </summary>
            public float XMin { get; private set; }
            public float YMin { get; private set; }
            public float XMax { get; private set; }
            public float YMax { get; private set; }

            /// <summary>
            /// The glyph's advance width in charstring units.
            /// </summary>
            public float Width { get; private set; }

            /// <summary>
            /// The outline: the charstring run (with its subroutines) as move, line and curve commands.
            /// </summary>
            public CffCommand[] GetCommands(CffTable font)
            {
                if (_commands == null)
                {
                    var pd = font._private;
                    if (font._fdSelect != null && _gid < font._fdSelect.Length && font._fdSelect[_gid] < font._fdPrivates.Count)
                        pd = font._fdPrivates[font._fdSelect[_gid]];
                    var run = new Type2Run(font._globalSubrs, pd);
                    run.Execute(_code, 0);
                    _commands = run.Commands.ToArray();
                    Width = run.Width ?? pd.DefaultWidthX;
                    if (run.HasPoints)
                    {
                        XMin = run.XMin;
                        YMin = run.YMin;
                        XMax = run.XMax;
                        YMax = run.YMax;
                    }
                }
                return _commands;
            }
        }

        /// <summary>
        /// The Type 2 charstring interpreter: its operand stack, current point, stem count and transient array.
        /// </summary>
        class Type2Run
        {
            readonly List<byte[]> _gsubrs;
            readonly PrivateDict _pd;
            readonly List<float> _stack = new List<float>();
            readonly float[] _transient = new float[32];
            float _x, _y;
            int _stems;
            bool _widthDone, _open, _ended;
            int _depth;

            public readonly List<CffCommand> Commands = new List<CffCommand>();
            public float? Width;
            public bool HasPoints;
            public float XMin = float.MaxValue, YMin = float.MaxValue, XMax = float.MinValue, YMax = float.MinValue;

            public Type2Run(List<byte[]> gsubrs, PrivateDict pd)
            {
                _gsubrs = gsubrs;
                _pd = pd;
            }

            static int Bias(int count) => count < 1240 ? 107 : count < 33900 ? 1131 : 32768;

            void Point(float x, float y)
            {
                HasPoints = true;
                XMin = Math.Min(XMin, x);
                XMax = Math.Max(XMax, x);
                YMin = Math.Min(YMin, y);
                YMax = Math.Max(YMax, y);
            }

            /// <summary>
            /// The first stack-clearing operator may carry the width before its arguments.
            /// </summary>
            void TakeWidth(bool hasExtra)
            {
                if (!_widthDone)
                {
                    _widthDone = true;
                    if (hasExtra && _stack.Count > 0)
                    {
                        Width = _pd.NominalWidthX + _stack[0];
                        _stack.RemoveAt(0);
                    }
                }
            }

            void MoveTo(float dx, float dy)
            {
                _x += dx;
                _y += dy;
                _open = true;
                Commands.Add(new CffMoveTo(_x, _y));
            }

            void LineTo(float dx, float dy)
            {
                _x += dx;
                _y += dy;
                Point(_x - dx, _y - dy);
                Point(_x, _y);
                Commands.Add(new CffLineTo(_x, _y));
            }

            void CurveTo(float dx1, float dy1, float dx2, float dy2, float dx3, float dy3)
            {
                float x1 = _x + dx1, y1 = _y + dy1;
                float x2 = x1 + dx2, y2 = y1 + dy2;
                _x = x2 + dx3;
                _y = y2 + dy3;
                Point(x1 - dx1, y1 - dy1);
                Point(x1, y1);
                Point(x2, y2);
                Point(_x, _y);
                Commands.Add(new CffCurveTo(x1, y1, x2, y2, _x, _y));
            }

            void Stems()
            {
                TakeWidth(_stack.Count % 2 == 1);
                _stems += _stack.Count / 2;
                _stack.Clear();
            }

            public void Execute(byte[] code, int depth)
            {
                if (depth > 10)
                    throw new InvalidOperationException("CFF subroutines nest too deep.");
                int p = 0;
                while (p < code.Length && !_ended)
                {
                    int b0 = code[p++];
                    if (b0 >= 32 || b0 == 28)
                    {
                        if (b0 == 28)
                        {
                            _stack.Add((short)(code[p] << 8 | code[p + 1]));
                            p += 2;
                        }
                        else if (b0 <= 246)
                            _stack.Add(b0 - 139);
                        else if (b0 <= 250)
                            _stack.Add((b0 - 247) * 256 + code[p++] + 108);
                        else if (b0 <= 254)
                            _stack.Add(-(b0 - 251) * 256 - code[p++] - 108);
                        else
                        {
                            int v = code[p] << 24 | code[p + 1] << 16 | code[p + 2] << 8 | code[p + 3];
                            _stack.Add(v / 65536f);
                            p += 4;
                        }
                        continue;
                    }
                    var s = _stack;
                    int i = 0;
                    switch (b0)
                    {
                        case 1: // hstem
                        case 3: // vstem
                        case 18: // hstemhm
                        case 23: // vstemhm
                            Stems();
                            break;
                        case 19: // hintmask
                        case 20: // cntrmask
                            // operands here are the implied vstem hints
                            Stems();
                            p += (_stems + 7) / 8;
                            break;
                        case 21: // rmoveto
                            TakeWidth(s.Count > 2);
                            MoveTo(s[0], s[1]);
                            s.Clear();
                            break;
                        case 22: // hmoveto
                            TakeWidth(s.Count > 1);
                            MoveTo(s[0], 0);
                            s.Clear();
                            break;
                        case 4: // vmoveto
                            TakeWidth(s.Count > 1);
                            MoveTo(0, s[0]);
                            s.Clear();
                            break;
                        case 5: // rlineto
                            for (; i + 1 < s.Count; i += 2)
                                LineTo(s[i], s[i + 1]);
                            s.Clear();
                            break;
                        case 6: // hlineto
                        case 7: // vlineto
                            {
                                bool horizontal = b0 == 6;
                                for (; i < s.Count; i++, horizontal = !horizontal)
                                {
                                    if (horizontal)
                                        LineTo(s[i], 0);
                                    else
                                        LineTo(0, s[i]);
                                }
                                s.Clear();
                                break;
                            }
                        case 8: // rrcurveto
                            for (; i + 5 < s.Count; i += 6)
                                CurveTo(s[i], s[i + 1], s[i + 2], s[i + 3], s[i + 4], s[i + 5]);
                            s.Clear();
                            break;
                        case 24: // rcurveline
                            for (; i + 5 < s.Count - 2; i += 6)
                                CurveTo(s[i], s[i + 1], s[i + 2], s[i + 3], s[i + 4], s[i + 5]);
                            if (i + 1 < s.Count)
                                LineTo(s[i], s[i + 1]);
                            s.Clear();
                            break;
                        case 25: // rlinecurve
                            for (; i + 1 < s.Count - 6; i += 2)
                                LineTo(s[i], s[i + 1]);
                            if (i + 5 < s.Count)
                                CurveTo(s[i], s[i + 1], s[i + 2], s[i + 3], s[i + 4], s[i + 5]);
                            s.Clear();
                            break;
                        case 26: // vvcurveto
                            {
                                float dx1 = 0;
                                if (s.Count % 4 == 1)
                                    dx1 = s[i++];
                                for (; i + 3 < s.Count; i += 4, dx1 = 0)
                                    CurveTo(dx1, s[i], s[i + 1], s[i + 2], 0, s[i + 3]);
                                s.Clear();
                                break;
                            }
                        case 27: // hhcurveto
                            {
                                float dy1 = 0;
                                if (s.Count % 4 == 1)
                                    dy1 = s[i++];
                                for (; i + 3 < s.Count; i += 4, dy1 = 0)
                                    CurveTo(s[i], dy1, s[i + 1], s[i + 2], s[i + 3], 0);
                                s.Clear();
                                break;
                            }
                        case 30: // vhcurveto
                        case 31: // hvcurveto
                            {
                                bool horizontal = b0 == 31;
                                for (; i + 3 < s.Count; i += 4, horizontal = !horizontal)
                                {
                                    // the last curve may take one more argument, its final other-axis delta
                                    float last = i + 5 == s.Count ? s[i + 4] : 0;
                                    if (horizontal)
                                        CurveTo(s[i], 0, s[i + 1], s[i + 2], last, s[i + 3]);
                                    else
                                        CurveTo(0, s[i], s[i + 1], s[i + 2], s[i + 3], last);
                                }
                                s.Clear();
                                break;
                            }
                        case 10: // callsubr
                        case 29: // callgsubr
                            {
                                var subrs = b0 == 10 ? _pd.Subrs : _gsubrs;
                                int index = (int)s[s.Count - 1] + Bias(subrs.Count);
                                s.RemoveAt(s.Count - 1);
                                if (index < 0 || index >= subrs.Count)
                                    throw new InvalidOperationException("A CFF charstring calls a missing subroutine.");
                                Execute(subrs[index], depth + 1);
                                break;
                            }
                        case 11: // return
                            return;
                        case 14: // endchar
                            TakeWidth(s.Count == 1 || s.Count == 5);
                            s.Clear();
                            _ended = true;
                            break;
                        case 12:
                            Escape(code[p++]);
                            break;
                        default:
                            s.Clear();
                            break;
                    }
                }
            }

            void Escape(int op)
            {
                var s = _stack;
                float Pop()
                {
                    var v = s[s.Count - 1];
                    s.RemoveAt(s.Count - 1);
                    return v;
                }
                switch (op)
                {
                    case 35: // flex
                        CurveTo(s[0], s[1], s[2], s[3], s[4], s[5]);
                        CurveTo(s[6], s[7], s[8], s[9], s[10], s[11]);
                        s.Clear();
                        break;
                    case 34: // hflex
                        CurveTo(s[0], 0, s[1], s[2], s[3], 0);
                        CurveTo(s[4], 0, s[5], -s[2], s[6], 0);
                        s.Clear();
                        break;
                    case 36: // hflex1
                        CurveTo(s[0], s[1], s[2], s[3], s[4], 0);
                        CurveTo(s[5], 0, s[6], s[7], s[8], -(s[1] + s[3] + s[7]));
                        s.Clear();
                        break;
                    case 37: // flex1: the last point's other coordinate returns to the start
                        {
                            float dx = 0, dy = 0;
                            for (int k = 0; k < 10; k += 2)
                            {
                                dx += s[k];
                                dy += s[k + 1];
                            }
                            CurveTo(s[0], s[1], s[2], s[3], s[4], s[5]);
                            if (Math.Abs(dx) > Math.Abs(dy))
                                CurveTo(s[6], s[7], s[8], s[9], s[10], -dy);
                            else
                                CurveTo(s[6], s[7], s[8], s[9], -dx, s[10]);
                            s.Clear();
                            break;
                        }
                    case 3: // and
                        { var b = Pop(); var a = Pop(); s.Add(a != 0 && b != 0 ? 1 : 0); break; }
                    case 4: // or
                        { var b = Pop(); var a = Pop(); s.Add(a != 0 || b != 0 ? 1 : 0); break; }
                    case 5: // not
                        s.Add(Pop() == 0 ? 1 : 0);
                        break;
                    case 9: // abs
                        s.Add(Math.Abs(Pop()));
                        break;
                    case 10: // add
                        { var b = Pop(); var a = Pop(); s.Add(a + b); break; }
                    case 11: // sub
                        { var b = Pop(); var a = Pop(); s.Add(a - b); break; }
                    case 12: // div
                        { var b = Pop(); var a = Pop(); s.Add(b == 0 ? 0 : a / b); break; }
                    case 14: // neg
                        s.Add(-Pop());
                        break;
                    case 15: // eq
                        { var b = Pop(); var a = Pop(); s.Add(a == b ? 1 : 0); break; }
                    case 18: // drop
                        Pop();
                        break;
                    case 20: // put
                        { var index = (int)Pop(); var v = Pop(); if (index >= 0 && index < _transient.Length) _transient[index] = v; break; }
                    case 21: // get
                        { var index = (int)Pop(); s.Add(index >= 0 && index < _transient.Length ? _transient[index] : 0); break; }
                    case 22: // ifelse
                        { var v2 = Pop(); var v1 = Pop(); var s2 = Pop(); var s1 = Pop(); s.Add(v1 <= v2 ? s1 : s2); break; }
                    case 24: // mul
                        { var b = Pop(); var a = Pop(); s.Add(a * b); break; }
                    case 26: // sqrt
                        s.Add((float)Math.Sqrt(Math.Abs(Pop())));
                        break;
                    case 27: // dup
                        s.Add(s[s.Count - 1]);
                        break;
                    case 28: // exch
                        { var b = Pop(); var a = Pop(); s.Add(b); s.Add(a); break; }
                    case 29: // index
                        {
                            int index = (int)Pop();
                            s.Add(index < 0 ? s[s.Count - 1] : s[s.Count - 1 - Math.Min(index, s.Count - 1)]);
                            break;
                        }
                    case 30: // roll
                        {
                            int j = (int)Pop(), n = (int)Pop();
                            if (n > 0 && n <= s.Count)
                            {
                                var items = s.GetRange(s.Count - n, n);
                                for (int k = 0; k < n; k++)
                                    s[s.Count - n + ((k + j) % n + n) % n] = items[k];
                            }
                            break;
                        }
                    default:
                        s.Clear();
                        break;
                }
            }
        }

        /// <summary>
        /// The CFF standard strings (TN 5176, appendix A): string IDs 0-390.
        /// </summary>
        static readonly string[] s_standardStrings =
        {
            ".notdef", "space", "exclam", "quotedbl", "numbersign", "dollar", "percent", "ampersand", "quoteright",
            "parenleft", "parenright", "asterisk", "plus", "comma", "hyphen", "period", "slash", "zero", "one", "two",
            "three", "four", "five", "six", "seven", "eight", "nine", "colon", "semicolon", "less", "equal", "greater",
            "question", "at", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R",
            "S", "T", "U", "V", "W", "X", "Y", "Z", "bracketleft", "backslash", "bracketright", "asciicircum",
            "underscore", "quoteleft", "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p",
            "q", "r", "s", "t", "u", "v", "w", "x", "y", "z", "braceleft", "bar", "braceright", "asciitilde",
            "exclamdown", "cent", "sterling", "fraction", "yen", "florin", "section", "currency", "quotesingle",
            "quotedblleft", "guillemotleft", "guilsinglleft", "guilsinglright", "fi", "fl", "endash", "dagger",
            "daggerdbl", "periodcentered", "paragraph", "bullet", "quotesinglbase", "quotedblbase", "quotedblright",
            "guillemotright", "ellipsis", "perthousand", "questiondown", "grave", "acute", "circumflex", "tilde",
            "macron", "breve", "dotaccent", "dieresis", "ring", "cedilla", "hungarumlaut", "ogonek", "caron", "emdash",
            "AE", "ordfeminine", "Lslash", "Oslash", "OE", "ordmasculine", "ae", "dotlessi", "lslash", "oslash", "oe",
            "germandbls", "onesuperior", "logicalnot", "mu", "trademark", "Eth", "onehalf", "plusminus", "Thorn",
            "onequarter", "divide", "brokenbar", "degree", "thorn", "threequarters", "twosuperior", "registered",
            "minus", "eth", "multiply", "threesuperior", "copyright", "Aacute", "Acircumflex", "Adieresis", "Agrave",
            "Aring", "Atilde", "Ccedilla", "Eacute", "Ecircumflex", "Edieresis", "Egrave", "Iacute", "Icircumflex",
            "Idieresis", "Igrave", "Ntilde", "Oacute", "Ocircumflex", "Odieresis", "Ograve", "Otilde", "Scaron",
            "Uacute", "Ucircumflex", "Udieresis", "Ugrave", "Yacute", "Ydieresis", "Zcaron", "aacute", "acircumflex",
            "adieresis", "agrave", "aring", "atilde", "ccedilla", "eacute", "ecircumflex", "edieresis", "egrave",
            "iacute", "icircumflex", "idieresis", "igrave", "ntilde", "oacute", "ocircumflex", "odieresis", "ograve",
            "otilde", "scaron", "uacute", "ucircumflex", "udieresis", "ugrave", "yacute", "ydieresis", "zcaron",
            "exclamsmall", "Hungarumlautsmall", "dollaroldstyle", "dollarsuperior", "ampersandsmall", "Acutesmall",
            "parenleftsuperior", "parenrightsuperior", "twodotenleader", "onedotenleader", "zerooldstyle",
            "oneoldstyle", "twooldstyle", "threeoldstyle", "fouroldstyle", "fiveoldstyle", "sixoldstyle",
            "sevenoldstyle", "eightoldstyle", "nineoldstyle", "commasuperior", "threequartersemdash",
            "periodsuperior", "questionsmall", "asuperior", "bsuperior", "centsuperior", "dsuperior", "esuperior",
            "isuperior", "lsuperior", "msuperior", "nsuperior", "osuperior", "rsuperior", "ssuperior", "tsuperior",
            "ff", "ffi", "ffl", "parenleftinferior", "parenrightinferior", "Circumflexsmall", "hyphensuperior",
            "Gravesmall", "Asmall", "Bsmall", "Csmall", "Dsmall", "Esmall", "Fsmall", "Gsmall", "Hsmall", "Ismall",
            "Jsmall", "Ksmall", "Lsmall", "Msmall", "Nsmall", "Osmall", "Psmall", "Qsmall", "Rsmall", "Ssmall",
            "Tsmall", "Usmall", "Vsmall", "Wsmall", "Xsmall", "Ysmall", "Zsmall", "colonmonetary", "onefitted",
            "rupiah", "Tildesmall", "exclamdownsmall", "centoldstyle", "Lslashsmall", "Scaronsmall", "Zcaronsmall",
            "Dieresissmall", "Brevesmall", "Caronsmall", "Dotaccentsmall", "Macronsmall", "figuredash",
            "hypheninferior", "Ogoneksmall", "Ringsmall", "Cedillasmall", "questiondownsmall", "oneeighth",
            "threeeighths", "fiveeighths", "seveneighths", "onethird", "twothirds", "zerosuperior", "foursuperior",
            "fivesuperior", "sixsuperior", "sevensuperior", "eightsuperior", "ninesuperior", "zeroinferior",
            "oneinferior", "twoinferior", "threeinferior", "fourinferior", "fiveinferior", "sixinferior",
            "seveninferior", "eightinferior", "nineinferior", "centinferior", "dollarinferior", "periodinferior",
            "commainferior", "Agravesmall", "Aacutesmall", "Acircumflexsmall", "Atildesmall", "Adieresissmall",
            "Aringsmall", "AEsmall", "Ccedillasmall", "Egravesmall", "Eacutesmall", "Ecircumflexsmall",
            "Edieresissmall", "Igravesmall", "Iacutesmall", "Icircumflexsmall", "Idieresissmall", "Ethsmall",
            "Ntildesmall", "Ogravesmall", "Oacutesmall", "Ocircumflexsmall", "Otildesmall", "Odieresissmall",
            "OEsmall", "Oslashsmall", "Ugravesmall", "Uacutesmall", "Ucircumflexsmall", "Udieresissmall",
            "Yacutesmall", "Thornsmall", "Ydieresissmall", "001.000", "001.001", "001.002", "001.003", "Black", "Bold",
            "Book", "Light", "Medium", "Regular", "Roman", "Semibold",
        };
    }
}
