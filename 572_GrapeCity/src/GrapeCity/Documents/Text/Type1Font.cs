/*
 * Parses a Type 1 font program by running its clear-text and encrypted parts through a PostScript
 * interpreter (PsContext), then reads the resulting font dictionary. From it the code takes the
 * FontMatrix scale, the underline metrics, the encoding, the Private Subrs and OtherSubrs, and the
 * charstrings. The nested CharString class decodes each charstring into a list of absolute move,
 * line and curve commands, along with side bearing, advance width and bounds. Its State class
 * collects those commands and shares the current point with the interpreter. Subrs and OtherSubrs
 * must be loaded before the charstrings are converted, because conversion resolves callsubr and
 * callothersubr through this font. A lazily created glyph cache object is kept per font under a
 * lock.
 */
namespace GrapeCity.Documents.Text
{
    using System;
    using System.Collections.Generic;
    using System.Numerics;
    using GrapeCity.Documents.PostScript;

    internal class Type1Font
    {
        /// <summary>
        /// Maps codes 0 to 255 to glyph names and is filled once by the static constructor. The
        /// seac operator uses it to turn its two character codes into names that it then looks up
        /// in CharGids.
        /// </summary>
        internal static readonly string[] StandardEncoding;
        /// <summary>
        /// Glyph names from the font's Encoding entry, indexed by code. It stays null when the font
        /// has no Encoding, and the constructor rejects that case.
        /// </summary>
        string[] _encoding;
        /// <summary>
        /// Maps each glyph name to its index in _chars. Indices follow the order in which the
        /// CharStrings dictionary is enumerated.
        /// </summary>
        Dictionary<string, ushort> _charGids;
        CharString[] _chars;
        /// <summary>
        /// Decoded Private Subrs, indexed by the number that callsubr pops. It is null when the
        /// Private dictionary has no Subrs.
        /// </summary>
        CharString[] _subrs;
        /// <summary>
        /// OtherSubrs procedures after bind. Any slot whose source entry is not a procedure stays
        /// null.
        /// </summary>
        PsToken[] _otherSubrs;
        /// <summary>
        /// NaN marks a value that FontInfo did not supply. Both underline fields start as NaN and
        /// keep it in that case.
        /// </summary>
        float _underlinePosition = float.NaN;
        float _underlineThickness = float.NaN;
        /// <summary>
        /// Scale from charstring units to em. It is replaced only by a real fourth FontMatrix
        /// element, so the default 0.001 gives 1000 units per em.
        /// </summary>
        float _charSpaceToEm = 0.001f;

        static Type1Font()
        {
            var standardEncoding = new string[256];
            StandardEncoding = standardEncoding;
            // Control codes 0x00-0x1F and every code from 0x7F up start as .notdef. The
            // assignments below then overwrite only the named codes, so unassigned codes such as
            // 0xA0 or 0xB0 keep .notdef.
            for (int i = 0; i < 0x20; i++)
            {
                standardEncoding[i] = ".notdef";
            }
            for (int i = 0x7f; i < standardEncoding.Length; i++)
            {
                standardEncoding[i] = ".notdef";
            }
            standardEncoding[0x20] = "space";
            standardEncoding[0x21] = "exclam";
            standardEncoding[0x22] = "quotedbl";
            standardEncoding[0x23] = "numbersign";
            standardEncoding[0x24] = "dollar";
            standardEncoding[0x25] = "percent";
            standardEncoding[0x26] = "ampersand";
            standardEncoding[0x27] = "quoteright";
            standardEncoding[0x28] = "parenleft";
            standardEncoding[0x29] = "parenright";
            standardEncoding[0x2a] = "asterisk";
            standardEncoding[0x2b] = "plus";
            standardEncoding[0x2c] = "comma";
            standardEncoding[0x2d] = "hyphen";
            standardEncoding[0x2e] = "period";
            standardEncoding[0x2f] = "slash";
            standardEncoding[0x30] = "zero";
            standardEncoding[0x31] = "one";
            standardEncoding[0x32] = "two";
            standardEncoding[0x33] = "three";
            standardEncoding[0x34] = "four";
            standardEncoding[0x35] = "five";
            standardEncoding[0x36] = "six";
            standardEncoding[0x37] = "seven";
            standardEncoding[0x38] = "eight";
            standardEncoding[0x39] = "nine";
            standardEncoding[0x3a] = "colon";
            standardEncoding[0x3b] = "semicolon";
            standardEncoding[0x3c] = "less";
            standardEncoding[0x3d] = "equal";
            standardEncoding[0x3e] = "greater";
            standardEncoding[0x3f] = "question";
            standardEncoding[0x40] = "at";
            standardEncoding[0x41] = "A";
            standardEncoding[0x42] = "B";
            standardEncoding[0x43] = "C";
            standardEncoding[0x44] = "D";
            standardEncoding[0x45] = "E";
            standardEncoding[0x46] = "F";
            standardEncoding[0x47] = "G";
            standardEncoding[0x48] = "H";
            standardEncoding[0x49] = "I";
            standardEncoding[0x4a] = "J";
            standardEncoding[0x4b] = "K";
            standardEncoding[0x4c] = "L";
            standardEncoding[0x4d] = "M";
            standardEncoding[0x4e] = "N";
            standardEncoding[0x4f] = "O";
            standardEncoding[0x50] = "P";
            standardEncoding[0x51] = "Q";
            standardEncoding[0x52] = "R";
            standardEncoding[0x53] = "S";
            standardEncoding[0x54] = "T";
            standardEncoding[0x55] = "U";
            standardEncoding[0x56] = "V";
            standardEncoding[0x57] = "W";
            standardEncoding[0x58] = "X";
            standardEncoding[0x59] = "Y";
            standardEncoding[0x5a] = "Z";
            standardEncoding[0x5b] = "bracketleft";
            standardEncoding[0x5c] = "backslash";
            standardEncoding[0x5d] = "bracketright";
            standardEncoding[0x5e] = "asciicircum";
            standardEncoding[0x5f] = "underscore";
            standardEncoding[0x60] = "quoteleft";
            standardEncoding[0x61] = "a";
            standardEncoding[0x62] = "b";
            standardEncoding[0x63] = "c";
            // Decimal and hex indices are mixed in this table. For example, 100 is 0x64, which
            // lies between 0x63 and 0x65.
            standardEncoding[100] = "d";
            standardEncoding[0x65] = "e";
            standardEncoding[0x66] = "f";
            standardEncoding[0x67] = "g";
            standardEncoding[0x68] = "h";
            standardEncoding[0x69] = "i";
            standardEncoding[0x6a] = "j";
            standardEncoding[0x6b] = "k";
            standardEncoding[0x6c] = "l";
            standardEncoding[0x6d] = "m";
            standardEncoding[0x6e] = "n";
            standardEncoding[0x6f] = "o";
            standardEncoding[0x70] = "p";
            standardEncoding[0x71] = "q";
            standardEncoding[0x72] = "r";
            standardEncoding[0x73] = "s";
            standardEncoding[0x74] = "t";
            standardEncoding[0x75] = "u";
            standardEncoding[0x76] = "v";
            standardEncoding[0x77] = "w";
            standardEncoding[120] = "x";
            standardEncoding[0x79] = "y";
            standardEncoding[0x7a] = "z";
            standardEncoding[0x7b] = "braceleft";
            standardEncoding[0x7c] = "bar";
            standardEncoding[0x7d] = "braceright";
            standardEncoding[0x7e] = "asciitilde";
            // Codes in the upper half are sparse. Only the codes listed here get names; the gaps
            // stay .notdef.
            standardEncoding[0xa1] = "exclamdown";
            standardEncoding[0xa2] = "cent";
            standardEncoding[0xa3] = "sterling";
            standardEncoding[0xa4] = "fraction";
            standardEncoding[0xa5] = "yen";
            standardEncoding[0xa6] = "florin";
            standardEncoding[0xa7] = "section";
            standardEncoding[0xa8] = "currency";
            standardEncoding[0xa9] = "quotesingle";
            standardEncoding[170] = "quotedblleft";
            standardEncoding[0xab] = "guillemotleft";
            standardEncoding[0xac] = "guilsinglleft";
            standardEncoding[0xad] = "guilsinglright";
            standardEncoding[0xae] = "fi";
            standardEncoding[0xaf] = "fl";
            standardEncoding[0xb1] = "endash";
            standardEncoding[0xb2] = "dagger";
            standardEncoding[0xb3] = "daggerdbl";
            standardEncoding[180] = "periodcentered";
            standardEncoding[0xb6] = "paragraph";
            standardEncoding[0xb7] = "bullet";
            standardEncoding[0xb8] = "quotesinglbase";
            standardEncoding[0xb9] = "quotedblbase";
            standardEncoding[0xba] = "quotedblright";
            standardEncoding[0xbb] = "guillemotright";
            standardEncoding[0xbc] = "ellipsis";
            standardEncoding[0xbd] = "perthousand";
            standardEncoding[0xbf] = "questiondown";
            standardEncoding[0xc1] = "grave";
            standardEncoding[0xc2] = "acute";
            standardEncoding[0xc3] = "circumflex";
            standardEncoding[0xc4] = "tilde";
            standardEncoding[0xc5] = "macron";
            standardEncoding[0xc6] = "breve";
            standardEncoding[0xc7] = "dotaccent";
            standardEncoding[200] = "dieresis";
            standardEncoding[0xca] = "ring";
            standardEncoding[0xcb] = "cedilla";
            standardEncoding[0xcd] = "hungarumlaut";
            standardEncoding[0xce] = "ogonek";
            standardEncoding[0xcf] = "caron";
            standardEncoding[0xd0] = "emdash";
            standardEncoding[0xe1] = "AE";
            standardEncoding[0xe3] = "ordfeminine";
            standardEncoding[0xe8] = "Lslash";
            standardEncoding[0xe9] = "Oslash";
            standardEncoding[0xea] = "OE";
            standardEncoding[0xeb] = "ordmasculine";
            standardEncoding[0xf1] = "ae";
            standardEncoding[0xf5] = "dotlessi";
            standardEncoding[0xf8] = "lslash";
            standardEncoding[0xf9] = "oslash";
            standardEncoding[250] = "oe";
            standardEncoding[0xfb] = "germandbls";
        }

        /// <summary>
        /// fontData must begin with the PostScript header "%!". clearTextLength and encryptedLength
        /// are passed to the interpreter so it can tell the clear-text part from the
        /// eexec-encrypted part.
        /// </summary>
        internal Type1Font(byte[] fontData, int clearTextLength, int encryptedLength)
        {
            if (fontData[0] != (byte)'%' || fontData[1] != (byte)'!')
                Err.IncorrectType1FontProgram();

            var ctx = new PsContext();
            // Running the program is what defines the font. The font dictionary ends up as a value
            // in ctx.FontDict.
            ctx.Exec(fontData, 0, clearTextLength, encryptedLength);
            PsToken fontInfo = PsToken.Null;
            // Only the first entry of FontDict is used. If FontDict is empty, fontInfo stays
            // PsToken.Null, and the dictionary check below rejects it.
            foreach (var pair in ctx.FontDict.Dict)
            {
                fontInfo = pair.Value;
                break;
            }
            if (fontInfo.ObjType != PsObjectType.Dictionary)
                Err.IncorrectType1FontProgram();

            // ReadFontData fills every field. The check after it requires that both CharStrings
            // and Encoding were found.
            ReadFontData(ctx, fontInfo);

            if (_chars == null || _encoding == null)
                Err.IncorrectType1FontProgram();
        }

        /// <summary>
        /// dV is the font dictionary token. The order of the steps matters. lenIV must be known
        /// before any Subrs or CharStrings are decrypted. Subrs and OtherSubrs must be stored in
        /// fields before the charstrings are converted, because CharString.UpdateCommands reads
        /// them back through this object.
        /// </summary>
        void ReadFontData(PsContext ctx, PsToken dV)
        {
            var dict = ((PsDictionary)dV.Obj).Dict;
            // FontMatrix may be a literal array or an executable array (procedure). Both expose a
            // Tokens buffer. Only the element at position 3 is read, and only when it is a real,
            // so an integer leaves _charSpaceToEm at its default.
            if (dict.TryGetValue(ctx.GetName("FontMatrix"), out PsToken matrix))
            {
                PsToken matrixVal = null;
                if (matrix.Obj is PsArray array)
                {
                    matrixVal = array.Tokens[3];
                }
                else if (matrix.Obj is PsProcedure proc)
                {
                    matrixVal = proc.Tokens[3];
                }

                if (matrixVal != null && matrixVal.Obj is PsReal real)
                {
                    _charSpaceToEm = real.Value;
                }
            }

            // FontInfo is optional. When present, its underline entries are converted with AsNum,
            // so integer and real values are both accepted.
            if (dict.TryGetValue(ctx.GetName("FontInfo"), out PsToken fontInfo))
            {
                var fontInfoDict = ((PsDictionary)fontInfo.Obj).Dict;
                if (fontInfoDict.TryGetValue(ctx.GetName("UnderlinePosition"), out PsToken ulp))
                {
                    _underlinePosition = ulp.AsNum();
                }
                if (fontInfoDict.TryGetValue(ctx.GetName("UnderlineThickness"), out PsToken ult))
                {
                    _underlineThickness = ult.AsNum();
                }
            }

            // These three variables describe a window into a shared token buffer: elements Index
            // through Index+Length-1 of Tokens. They are reused in turn for Encoding, Subrs and
            // OtherSubrs.
            PsToken[] tokens = null;
            int tokensCount = 0;
            int tokensIndex = 0;

            if (dict.TryGetValue(ctx.GetName("Encoding"), out PsToken encoding))
            {
                if (encoding.Obj is PsArray array)
                {
                    tokens = array.Tokens;
                    tokensCount = array.Length;
                    tokensIndex = array.Index;
                }
                else if (encoding.Obj is PsProcedure proc)
                {
                    tokens = proc.Tokens;
                    tokensCount = proc.Length;
                    tokensIndex = proc.Index;
                }
                else
                {
                    Err.IncorrectType1FontProgram();
                }
                // The encoding gets as many entries as the array has elements. Each element must
                // be a name; it is stored as its string form.
                _encoding = new string[tokensCount];
                for (int i = 0; i < tokensCount; i++)
                {
                    _encoding[i] = ((PsName)tokens[tokensIndex + i].Obj).ToString();
                }
            }

            // lenIV is the number of leading bytes that DecodeCharString drops after decryption.
            // The default is 4 unless the Private dictionary sets another value.
            int lenIV = 4;
            if (dict.TryGetValue(ctx.GetName("Private"), out PsToken privateDict))
            {
                var pDict = ((PsDictionary)privateDict.Obj).Dict;
                if (pDict.TryGetValue(ctx.GetName("lenIV"), out PsToken lenIVVal))
                {
                    lenIV = lenIVVal.AsInt();
                }

                if (pDict.TryGetValue(ctx.GetName("Subrs"), out PsToken subrs))
                {
                    if (subrs.Obj is PsArray array)
                    {
                        tokens = array.Tokens;
                        tokensCount = array.Length;
                        tokensIndex = array.Index;
                    }
                    else if (subrs.Obj is PsProcedure proc)
                    {
                        tokens = proc.Tokens;
                        tokensCount = proc.Length;
                        tokensIndex = proc.Index;
                    }
                    else
                    {
                        Err.IncorrectType1FontProgram();
                    }
                    // Every Subrs entry must be a string. It is decrypted once here and then stays
                    // undecoded into commands until a callsubr runs it.
                    _subrs = new CharString[tokensCount];
                    for (int i = 0; i < tokensCount; i++)
                    {
                        var token = (PsString)tokens[tokensIndex + i].Obj;
                        _subrs[i] = new CharString(PsParser.DecodeCharString(token, lenIV));
                    }
                }

                if (pDict.TryGetValue(ctx.GetName("OtherSubrs"), out PsToken otherSubrs))
                {
                    if (otherSubrs.Obj is PsArray array)
                    {
                        tokens = array.Tokens;
                        tokensCount = array.Length;
                        tokensIndex = array.Index;
                    }
                    else if (otherSubrs.Obj is PsProcedure proc)
                    {
                        tokens = proc.Tokens;
                        tokensCount = proc.Length;
                        tokensIndex = proc.Index;
                    }
                    else
                    {
                        Err.IncorrectType1FontProgram();
                    }
                    // Each procedure entry is bound by pushing it on the interpreter stack,
                    // executing the bind operator and popping the result back. Entries that are
                    // not procedures leave a null slot.
                    _otherSubrs = new PsToken[tokensCount];
                    var stack = ctx.Stack;
                    for (int i = 0; i < tokensCount; i++)
                    {
                        var subr = tokens[tokensIndex + i];
                        if (subr.ObjType == PsObjectType.Procedure)
                        {
                            stack.Push(subr);
                            PsOpBind.Instance.Execute(ctx);
                            _otherSubrs[i] = stack.Pop();
                        }
                    }
                }
            }


            if (dict.TryGetValue(ctx.GetName("CharStrings"), out PsToken charStrings))
            {
                var csDict = ((PsDictionary)charStrings.Obj).Dict;
                // Glyph ids are assigned in enumeration order. The first charstring gets 0, the
                // next 1, and so on, so CharGids and _chars stay parallel.
                _charGids = new Dictionary<string, ushort>(csDict.Count);
                var chars = new List<CharString>();
                foreach (var pair in csDict)
                {
                    var key = (PsName)pair.Key;
                    var val = (PsString)pair.Value.Obj;
                    _charGids.Add(key.ToString(), (ushort)chars.Count);
                    chars.Add(new CharString(PsParser.DecodeCharString(val, lenIV)));
                }
                _chars = chars.ToArray();

                var stack = ctx.Stack;
                // The font dictionary is pushed and begin is executed so that it is the current
                // dictionary while charstrings run. end removes it afterwards.
                stack.Push(dV);
                PsOpBegin.Instance.Execute(ctx);
                for (int i = 0; i < _chars.Length; i++)
                {
                    // Each glyph is converted with a fresh State. Clearing the interpreter stack
                    // afterwards stops values that one glyph left through callothersubr from being
                    // popped by the next glyph.
                    _chars[i].UpdateCommands(this, ctx);
                    stack.Clear();
                }
                PsOpEnd.Instance.Execute(ctx);
            }
        }

        internal string[] Encoding { get => _encoding; }

        internal Dictionary<string, ushort> CharGids { get => _charGids; }

        internal CharString[] Chars { get => _chars; }

        internal CharString[] Subrs { get => _subrs; }

        internal PsToken[] OtherSubrs { get => _otherSubrs; }

        internal float UnderlinePosition { get => _underlinePosition; }

        internal float UnderlineThickness { get => _underlineThickness; }

        internal float CharSpaceToEm { get => _charSpaceToEm; }

        object _type1GlyphCache;
        internal object Type1GlyphCache { get => _type1GlyphCache; }
        /// <summary>
        /// Creates the cache object on first request and returns the stored one after that. The
        /// lock means concurrent callers share one instance. If the delegate returns null, nothing
        /// is stored and the next call invokes the delegate again.
        /// </summary>
        internal object EnsureTGCCreated(Func<object> createTGCDelegate)
        {
            object ret;
            lock (this)
            {
                ret = _type1GlyphCache;
                if (ret == null)
                    ret = _type1GlyphCache = createTGCDelegate();
            }
            return ret;
        }

        /// <summary>
        /// Holds one decrypted charstring, whether a glyph or a subroutine. After UpdateCommands it
        /// also holds the glyph's absolute outline commands, side bearing, advance width and
        /// bounds. Subroutines run only when reached through callsubr, and they write into the
        /// caller's State.
        /// </summary>
        internal class CharString
        {
            /// <summary>
            /// Limit on how deep callsubr and seac may nest. Exceeding it is reported through
            /// Err.CffSubrNestingOverflow.
            /// </summary>
            const int MAX_SUBR_NESTING = 10;
            /// <summary>
            /// Capacity passed to the operand stack of each State.
            /// </summary>
            const int MAX_ARGUMENT_STACK_DEPTH = 24;

            /// <summary>
            /// These values are internal ids and not byte codes. The two tables below translate
            /// charstring bytes into these ids.
            /// </summary>
            internal enum CSOperator
            {
                hstem,
                vstem,
                vmoveto,
                rlineto,
                hlineto,
                vlineto,
                rrcurveto,
                closepath,
                callsubr,
                Return,
                hsbw,
                endchar,
                rmoveto = 12,
                hmoveto,
                vhcurveto = 14,
                hvcurveto,
                dotsection,
                vstem3,
                hstem3,
                seac,
                sbw,
                div = 21,
                callothersubr,
                pop,
                setcurrentpoint,
            };

            internal class CSOpDesc
            {
                public CSOperator ID;
                public int MinArg;
            };

            /// <summary>
            /// Indexed by a one-byte operator code 0-31; all 32 slots exist, so any v below 32 is
            /// in range. A null slot marks a code with no operator, and such a byte is skipped.
            /// Code 12 never reaches this table because it is handled as the escape prefix.
            /// </summary>
            static readonly CSOpDesc[] CSB0ToOperator = new CSOpDesc[]
            {
                null,
                new CSOpDesc{ ID = CSOperator.hstem, MinArg = 2 },
                null,
                new CSOpDesc { ID = CSOperator.vstem, MinArg = 2 },
                new CSOpDesc { ID = CSOperator.vmoveto, MinArg = 1 },
                new CSOpDesc { ID = CSOperator.rlineto, MinArg = 2 },
                new CSOpDesc { ID = CSOperator.hlineto, MinArg = 1 },
                new CSOpDesc { ID = CSOperator.vlineto, MinArg = 1 },
                new CSOpDesc { ID = CSOperator.rrcurveto, MinArg = 6 },
                new CSOpDesc { ID = CSOperator.closepath, MinArg = 0 },
                new CSOpDesc { ID = CSOperator.callsubr, MinArg = 1 },
                new CSOpDesc { ID = CSOperator.Return, MinArg = 0 },
                null,
                new CSOpDesc { ID = CSOperator.hsbw, MinArg = 2 },
                new CSOpDesc { ID = CSOperator.endchar, MinArg = 0 },
                null,
                null,
                null,
                null,
                null,
                null,
                new CSOpDesc { ID = CSOperator.rmoveto, MinArg = 2 },
                new CSOpDesc { ID = CSOperator.hmoveto, MinArg = 1 },
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                new CSOpDesc { ID = CSOperator.vhcurveto, MinArg = 4 },
                new CSOpDesc { ID = CSOperator.hvcurveto, MinArg = 4 },
            };

            /// <summary>
            /// Indexed by the byte that follows the escape code 12, from 0 to 33. A second byte
            /// beyond the end of the table, or one that hits a null slot, is consumed and ignored.
            /// </summary>
            static readonly CSOpDesc[] CSB1ToOperator = new CSOpDesc[]
            {
                new CSOpDesc { ID = CSOperator.dotsection, MinArg = 0 },
                new CSOpDesc { ID = CSOperator.vstem3, MinArg = 6 },
                new CSOpDesc { ID = CSOperator.hstem3, MinArg = 6 },
                null,
                null,
                null,
                new CSOpDesc { ID = CSOperator.seac, MinArg = 5 },
                new CSOpDesc { ID = CSOperator.sbw, MinArg = 4 },
                null,
                null,
                null,
                null,
                new CSOpDesc { ID = CSOperator.div, MinArg = 2 },
                null,
                null,
                null,
                new CSOpDesc { ID = CSOperator.callothersubr, MinArg = 2 },
                new CSOpDesc { ID = CSOperator.pop, MinArg = 0 },
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                new CSOpDesc { ID = CSOperator.setcurrentpoint, MinArg = 2 },
            };

            /// <summary>
            /// View of the decrypted bytes: Bytes, starting at Index, for Length bytes.
            /// </summary>
            readonly PsString _str;
            /// <summary>
            /// Side bearing and advance width. They are set when this charstring runs hsbw or sbw;
            /// hsbw leaves _sbY and _wY unchanged.
            /// </summary>
            float _sbX;
            float _sbY;
            float _wX;
            float _wY;
            /// <summary>
            /// Null until UpdateCommands has run.
            /// </summary>
            CffCommand[] _commands;
            internal CharString(PsString str)
            {
                _str = str;
            }

            /// <summary>
            /// Interprets the whole charstring starting from offset (0,0) and stores the collected
            /// commands. The bounds are computed only when at least one command was produced;
            /// otherwise XMin through YMax stay 0.
            /// </summary>
            internal void UpdateCommands(Type1Font type1Font, PsContext ctx)
            {
                var state = new State(type1Font, ctx);
                ConvertToCommands(state, 0, 0);
                var commands = state.Commands.ToArray();
                if (commands.Length != 0)
                {
                    UpdateMinMax(commands);
                }
                _commands = commands;
            }

            public float SbX => _sbX;

            public float SbY => _sbY;

            public float WX => _wX;

            public float WY => _wY;

            public CffCommand[] Commands { get => _commands; }

            public float XMin { get; private set; }

            public float YMin { get; private set; }

            public float XMax { get; private set; }

            public float YMax { get; private set; }

            /// <summary>
            /// Takes the minimum and maximum of each command's X and Y. For example, commands at
            /// (10,0), (50,700) and (90,0) give XMin 10, XMax 90, YMin 0 and YMax 700. The caller
            /// guarantees that cmds is not empty.
            /// </summary>
            void UpdateMinMax(CffCommand[] cmds)
            {
                CffCommand cmd;
                cmd = cmds[0];
                float minX = cmd.X;
                float minY = cmd.Y;
                float maxX = minX;
                float maxY = minY;
                for (int i = 1; i < cmds.Length; i++)
                {
                    cmd = cmds[i];
                    minX = Math.Min(minX, cmd.X);
                    maxX = Math.Max(maxX, cmd.X);
                    minY = Math.Min(minY, cmd.Y);
                    maxY = Math.Max(maxY, cmd.Y);
                }
                XMin = minX;
                XMax = maxX;
                YMin = minY;
                YMax = maxY;
            }

            /// <summary>
            /// Entry point for a top-level glyph and for seac components. It pins the byte array
            /// and runs the bytes with (adx, ady) added to the point set by hsbw or sbw. The caller
            /// checks the nesting depth, and the result is ignored.
            /// </summary>
            unsafe void ConvertToCommands(State state, float adx, float ady)
            {
                fixed (byte* pBase = _str.Bytes)
                {
                    byte* p = pBase + _str.Index;
                    ConvertToCommands(state, p, p + _str.Length, adx, ady);
                }
            }

            /// <summary>
            /// Entry point for callsubr. It checks the depth that the caller has just incremented,
            /// then runs the bytes with no offset. A true result means endchar or seac was reached,
            /// and the caller must stop as well.
            /// </summary>
            unsafe bool ConvertToCommands(State state)
            {
                if (state.CallDepth > MAX_SUBR_NESTING)
                {
                    Err.CffSubrNestingOverflow(MAX_SUBR_NESTING);
                }
                fixed (byte* pBase = _str.Bytes)
                {
                    byte* p = pBase + _str.Index;
                    return ConvertToCommands(state, p, p + _str.Length, 0, 0);
                }
            }

            /// <summary>
            /// Main interpreter loop. Operand bytes push numbers onto state.Stack, and operator
            /// bytes consume them. Drawing operators advance state.X and state.Y and emit commands.
            /// It returns true when the glyph is finished (endchar or seac), and false on return or
            /// when the bytes run out.
            /// </summary>
            unsafe bool ConvertToCommands(State state, byte* p, byte* pEnd, float dx, float dy)
            {
                var ctx = state.Ctx;
                var s = state.Stack;
                while (p < pEnd)
                {
                    // handle commands
                    var v = *p;
                    CSOpDesc cso = null;
                    // Bytes below 32 are operators. Byte 0 has no operator and is treated as the
                    // operand 0.
                    if (v < 32)
                    {
                        // executable commands
                        if (v == 12)
                        {
                            // The escape needs a second byte to name the operator; without one the
                            // program is rejected.
                            if (pEnd - p < 2)
                                Err.IncorrectType1FontProgram();
                            v = p[1];
                            if (v < CSB1ToOperator.Length)
                                cso = CSB1ToOperator[v];
                            p += 2;
                        }
                        else if (v != 0)
                        {
                            cso = CSB0ToOperator[v];
                            p++;
                        }
                        else
                        {
                            s.Push(new CffIntOperand(0));
                            p++;
                            continue;
                        }
                    }
                    else if (v < 247)
                    {
                        // int
                        s.Push(new CffIntOperand(v - 139));
                        p++;
                        continue;
                    }
                    else if (v < 251)
                    {
                        // int
                        if (pEnd - p < 2)
                            Err.IncorrectType1FontProgram();
                        // Two bytes encode positive values from 108 to 1131. For example, 248
                        // followed by 10 gives 1*256+10+108 = 374.
                        s.Push(new CffIntOperand((v - 247) * 256 + p[1] + 108));
                        p += 2;
                        continue;
                    }
                    else if (v < 255)
                    {
                        // int
                        if (pEnd - p < 2)
                            Err.IncorrectType1FontProgram();
                        // Two bytes encode the negative range from -108 to -1131. For example, 252
                        // followed by 10 gives -256-10-108 = -374.
                        s.Push(new CffIntOperand(-((v - 251) * 256) - p[1] - 108));
                        p += 2;
                        continue;
                    }
                    else
                    {
                        // 4 byte signed int
                        if (pEnd - p < 5)
                            Err.IncorrectType1FontProgram();
                        // Byte 255 is followed by a 4-byte big-endian signed integer, so five
                        // bytes are consumed.
                        s.Push(new CffIntOperand(BE.ReadLONG(p + 1)));
                        p += 5;
                        continue;
                    }

                    // execute cso
                    if (cso != null)
                    {
                        // Each operator states the least number of operands it needs. Most
                        // operators clear the stack after use, so extra operands are discarded.
                        if (s.Count < cso.MinArg)
                        {
                            Err.NotEnoughCSOperands(cso.ID, cso.MinArg, s.Count);
                        }
                        switch (cso.ID)
                        {
                            case CSOperator.endchar:
                                // Returning true stops the glyph, including every callsubr and
                                // seac level above this one.
                                s.Clear();
                                return true;
                            case CSOperator.hsbw:
                                {
                                    // Operands are sbx and wx. They pop in reverse, so the width
                                    // comes first. The start point is (sbx+dx, dy); dx and dy are
                                    // nonzero only when a seac component is being placed.
                                    _wX = s.PopFloat();
                                    _sbX = s.PopFloat();
                                    state.InitCurrentPoint(_sbX + dx, dy);
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.seac:
                                {
                                    // Operands are asb adx ady bchar achar, and they pop in
                                    // reverse. The glyph for code bchar is drawn first at zero
                                    // offset, and its SbX replaces accentOffset. The glyph for
                                    // code achar is then drawn with x offset bsb-adx+accentOffset
                                    // and y offset ady. For example, bsb 20, adx 150 and a first
                                    // glyph SbX of 30 give an x offset of -100. Both outlines go
                                    // into the same command list.
                                    var achar = s.PopInt();
                                    var bchar = s.PopInt();
                                    var ady = s.PopFloat();
                                    var bsb = s.PopFloat();
                                    var adx = s.PopFloat();
                                    s.Clear();
                                    var font = state.Font;
                                    var accentOffset = adx;
                                    int callDepth = state.CallDepth + 1;
                                    if (callDepth > MAX_SUBR_NESTING)
                                    {
                                        Err.CffSubrNestingOverflow(MAX_SUBR_NESTING);
                                    }
                                    ushort gid;
                                    // A code outside 0-255, or a name that the font lacks, skips
                                    // that component without failing.
                                    if ((uint)bchar < (uint)StandardEncoding.Length && font.CharGids.TryGetValue(StandardEncoding[bchar], out gid))
                                    {
                                        var accentChar = font.Chars[gid];
                                        state.CallDepth = callDepth;
                                        accentChar.ConvertToCommands(state, 0, 0);
                                        accentOffset = accentChar.SbX;
                                    }
                                    if ((uint)achar < (uint)StandardEncoding.Length && font.CharGids.TryGetValue(StandardEncoding[achar], out gid))
                                    {
                                        var baseChar = font.Chars[gid];
                                        state.ClosePath();
                                        state.CallDepth = callDepth;
                                        baseChar.ConvertToCommands(state, bsb - adx + accentOffset, ady);
                                    }
                                    // Restores the depth that seac started with. Returning true
                                    // ends this glyph, because seac is always its final operator.
                                    state.CallDepth = callDepth - 1;
                                    return true;
                                }
                            case CSOperator.sbw:
                                {
                                    // Operands are sbx sby wx wy, popped in reverse. Unlike hsbw,
                                    // the start point also takes sby.
                                    _wY = s.PopFloat();
                                    _wX = s.PopFloat();
                                    _sbY = s.PopFloat();
                                    _sbX = s.PopFloat();
                                    state.InitCurrentPoint(_sbX + dx, _sbY + dy);
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.closepath:
                                {
                                    // No command is emitted. Closing only resets the
                                    // point-checking flags, and the contour ends when the next
                                    // move begins.
                                    state.ClosePath();
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.hlineto:
                                {
                                    state.X += s.PopFloat();
                                    state.LineTo();
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.hmoveto:
                                {
                                    state.X += s.PopFloat();
                                    state.MoveTo();
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.hvcurveto:
                                {
                                    // Operands are dx1 dx2 dy2 dy3. The curve starts horizontally
                                    // and ends vertically. From (0,0), the operands 10 20 30 40
                                    // give control points (10,0) and (30,30) and end at (30,70).
                                    // The local names do not match the operand order: x2 holds
                                    // dx1, x1 holds dx2 and y1 holds dy2.
                                    var x0 = state.X;
                                    var y0 = state.Y;
                                    state.Y = s.PopFloat();
                                    var y1 = s.PopFloat();
                                    var x1 = s.PopFloat();
                                    var x2 = s.PopFloat();
                                    state.X += x2 + x1;
                                    state.Y += y1 + y0;
                                    x1 += x2 + x0;
                                    y1 += y0;
                                    x2 += x0;
                                    state.CurveTo(x2, y0, x1, y1);
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.rlineto:
                                {
                                    // dy is on top, so it is popped before dx.
                                    state.Y += s.PopFloat();
                                    state.X += s.PopFloat();
                                    state.LineTo();
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.rmoveto:
                                {
                                    state.Y += s.PopFloat();
                                    state.X += s.PopFloat();
                                    state.MoveTo();
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.rrcurveto:
                                {
                                    // Operands are dx1 dy1 dx2 dy2 dx3 dy3, each relative to the
                                    // point before. From (100,100), the operands 10 0 20 30 0 40
                                    // give control points (110,100) and (130,130) and end at
                                    // (130,170).
                                    var x0 = state.X;
                                    var y0 = state.Y;
                                    state.Y = s.PopFloat();
                                    state.X = s.PopFloat();
                                    var y2 = s.PopFloat();
                                    var x2 = s.PopFloat();
                                    var y1 = s.PopFloat();
                                    var x1 = s.PopFloat();
                                    state.X += x1 + x2 + x0;
                                    state.Y += y1 + y2 + y0;
                                    x2 += x1 + x0;
                                    y2 += y1 + y0;
                                    x1 += x0;
                                    y1 += y0;
                                    state.CurveTo(x1, y1, x2, y2);
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.vhcurveto:
                                {
                                    // Operands are dy1 dx2 dy2 dx3. The curve starts vertically
                                    // and ends horizontally. From (0,0), the operands 10 20 30 40
                                    // give control points (0,10) and (20,40) and end at (60,40).
                                    // The local names reuse other meanings: y2 holds dy1, y1 holds
                                    // dx2 and x1 holds dy2.
                                    var x0 = state.X;
                                    var y0 = state.Y;
                                    state.X = s.PopFloat();
                                    var x1 = s.PopFloat();
                                    var y1 = s.PopFloat();
                                    var y2 = s.PopFloat();
                                    state.X += y1 + x0;
                                    state.Y += y2 + x1;
                                    y1 += x0;
                                    x1 += y2 + y0;
                                    y2 += y0;
                                    state.CurveTo(x0, y2, y1, x1);
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.vlineto:
                                {
                                    state.Y += s.PopFloat();
                                    state.LineTo();
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.vmoveto:
                                {
                                    state.Y += s.PopFloat();
                                    state.MoveTo();
                                    s.Clear();
                                    continue;
                                }
                            case CSOperator.hstem:
                            case CSOperator.vstem:
                            case CSOperator.dotsection:
                            case CSOperator.vstem3:
                            case CSOperator.hstem3:
                                // Hint operators do not affect the outline, so their operands are
                                // dropped.
                                s.Clear();
                                continue;
                            case CSOperator.div:
                                {
                                    // The stack is not cleared, so the quotient stays available to
                                    // the next operator. For example, 1000 3 div leaves about
                                    // 333.33 in place of the two operands.
                                    var d2 = s.Pop();
                                    var d1 = s.Pop();
                                    s.Push(new CffFloatOperand(d1.Value / d2.Value));
                                    continue;
                                }
                            case CSOperator.callothersubr:
                                {
                                    // The procedure itself is not run. After the number and
                                    // argument count are checked, the arguments move to the
                                    // interpreter stack so that later pop operators read them
                                    // back. For example, 3 1 3 callothersubr pop callsubr moves 3
                                    // across, pops it back and calls Subrs[3].
                                    var otherSubrs = state.Font.OtherSubrs;
                                    if (otherSubrs == null)
                                    {
                                        Err.CallToMissingSubr();
                                    }
                                    int othersubrNumber = s.PopInt();
                                    if (othersubrNumber < 0 || othersubrNumber >= otherSubrs.Length)
                                    {
                                        Err.OutOfBoundsSubr();
                                    }
                                    int othersubrArgCount = s.PopInt();
                                    var stack = ctx.Stack;
                                    // Each argument moves from the top of the charstring stack to
                                    // the interpreter stack. The last operand pushed therefore
                                    // becomes the deepest, and later pops return the operands in
                                    // their original order.
                                    for (int i = 0; i < othersubrArgCount; i++)
                                    {
                                        var arg = s.Pop();
                                        if (arg is CffFloatOperand operandF)
                                        {
                                            stack.Push(new PsToken(operandF.Value));
                                        }
                                        else if (arg is CffIntOperand operandI)
                                        {
                                            stack.Push(new PsToken(operandI.IntValue));
                                        }
                                    }
                                    continue;
                                }
                            case CSOperator.callsubr:
                                {
                                    var subrs = state.Font.Subrs;
                                    if (subrs == null)
                                    {
                                        Err.CallToMissingSubr();
                                    }
                                    // The depth is raised before the call.
                                    // ConvertToCommands(state) checks it, and it is lowered again
                                    // only when the subroutine ends with return or runs out of
                                    // bytes. Operands the subroutine leaves on the stack stay
                                    // there for the caller.
                                    int subrsIndex = s.PopInt();
                                    if (subrsIndex < 0 || subrsIndex >= subrs.Length)
                                    {
                                        Err.OutOfBoundsSubr();
                                    }
                                    state.CallDepth++;
                                    if (subrs[subrsIndex].ConvertToCommands(state))
                                    {
                                        return true;
                                    }
                                    state.CallDepth--;
                                    continue;
                                }
                            case CSOperator.pop:
                                {
                                    // Takes one value from the interpreter stack back onto the
                                    // charstring stack. A value that is neither real nor integer
                                    // is dropped.
                                    var token = ctx.Stack.Pop();
                                    if (token.ObjType == PsObjectType.Real)
                                    {
                                        s.Push(new CffFloatOperand(token.AsReal()));
                                    }
                                    else if (token.ObjType == PsObjectType.Integer)
                                    {
                                        s.Push(new CffIntOperand(token.AsInt()));
                                    }
                                    continue;
                                }
                            case CSOperator.Return:
                                // false tells the calling callsubr to continue its own loop.
                                return false;
                            case CSOperator.setcurrentpoint:
                                // The x y operands are discarded without being read.
                                // UpdateCurrentPoint prepares a bridging line instead, taken from
                                // the interpreter's current point when the next drawing operator
                                // runs.
                                state.UpdateCurrentPoint();
                                ctx.Stack.Clear();
                                s.Clear();
                                continue;
                        }
                    }
                }
                // Running out of bytes counts like return. A glyph without endchar still keeps the
                // commands it has produced.
                return false;
            }

            /// <summary>
            /// Holds the working state for one glyph conversion: the shared operand stack, the
            /// command list, the current position and the checking flags. It implements
            /// PsContext.IPsRenderer with the coordinate-taking MoveTo, LineTo and CurveTo
            /// overloads.
            /// </summary>
            class State : PsContext.IPsRenderer
            {
                public Type1Font Font;

                public PsContext Ctx;

                public CffStack Stack;

                public List<CffCommand> Commands;

                /// <summary>
                /// Current charstring position in absolute font units, including any seac offset.
                /// </summary>
                public float X;
                public float Y;

                /// <summary>
                /// End point of the last drawn segment. DoCheckPoint compares it with the
                /// interpreter's current point.
                /// </summary>
                public float MarkX;
                public float MarkY;

                /// <summary>
                /// Current callsubr and seac nesting depth, compared against MAX_SUBR_NESTING.
                /// </summary>
                public int CallDepth;

                /// <summary>
                /// Armed by UpdateCurrentPoint. The next drawing call then adds a bridging line
                /// first.
                /// </summary>
                public bool CheckLastPoint;

                /// <summary>
                /// Set by every drawn segment and cleared by ClosePath. It decides whether
                /// UpdateCurrentPoint does anything.
                /// </summary>
                public bool HasDrawnPoints;

                public State(Type1Font type1Font, PsContext ctx)
                {
                    Font = type1Font;
                    Ctx = ctx;
                    Stack = new CffStack(MAX_ARGUMENT_STACK_DEPTH);
                    Commands = new List<CffCommand>();
                }

                /// <summary>
                /// Sets the glyph's start point and mirrors it into the interpreter's current
                /// point.
                /// </summary>
                public void InitCurrentPoint(float x, float y)
                {
                    X = x;
                    Y = y;
                    Ctx.CurrentPoint = new Vector2(X, Y);
                }

                /// <summary>
                /// Consecutive moves collapse into one command: a trailing CffMoveTo is updated in
                /// place rather than followed by another. Any pending bridging line is cancelled.
                /// </summary>
                public void MoveTo()
                {
                    int i = Commands.Count - 1;
                    if (i >= 0 && Commands[i] is CffMoveTo oldMoveTo)
                    {
                        oldMoveTo.X = X;
                        oldMoveTo.Y = Y;
                    }
                    else
                    {
                        Commands.Add(new CffMoveTo(X, Y));
                    }
                    Ctx.CurrentPoint = new Vector2(X, Y);
                    CheckLastPoint = false;
                }

                /// <summary>
                /// Same as MoveTo() but takes explicit coordinates, and it leaves Ctx.CurrentPoint
                /// unchanged.
                /// </summary>
                public void MoveTo(float x, float y)
                {
                    X = x;
                    Y = y;
                    int i = Commands.Count - 1;
                    if (i >= 0 && Commands[i] is CffMoveTo oldMoveTo)
                    {
                        oldMoveTo.X = x;
                        oldMoveTo.Y = y;
                    }
                    else
                    {
                        Commands.Add(new CffMoveTo(x, y));
                    }
                    CheckLastPoint = false;
                }

                /// <summary>
                /// A pending bridging line is added before this segment so the path stays
                /// connected. The end point is then recorded for the next check.
                /// </summary>
                public void LineTo()
                {
                    if (CheckLastPoint)
                    {
                        DoCheckPoint();
                    }
                    Commands.Add(new CffLineTo(X, Y));
                    Ctx.CurrentPoint = new Vector2(X, Y);
                    MarkPoint();
                }

                /// <summary>
                /// Explicit-coordinate form. Like MoveTo(x, y), it does not update
                /// Ctx.CurrentPoint.
                /// </summary>
                public void LineTo(float x, float y)
                {
                    X = x;
                    Y = y;
                    if (CheckLastPoint)
                    {
                        DoCheckPoint();
                    }
                    Commands.Add(new CffLineTo(x, y));
                    MarkPoint();
                }

                /// <summary>
                /// The end point is the X and Y that the caller has already advanced. Only the two
                /// control points are passed in.
                /// </summary>
                public void CurveTo(float x1, float y1, float x2, float y2)
                {
                    if (CheckLastPoint)
                    {
                        DoCheckPoint();
                    }
                    Commands.Add(new CffCurveTo(x1, y1, x2, y2, X, Y));
                    Ctx.CurrentPoint = new Vector2(X, Y);
                    MarkPoint();
                }

                /// <summary>
                /// Explicit-coordinate form that takes all three points. It moves X and Y to the
                /// end point before emitting.
                /// </summary>
                public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
                {
                    X = x3;
                    Y = y3;
                    if (CheckLastPoint)
                    {
                        DoCheckPoint();
                    }
                    Commands.Add(new CffCurveTo(x1, y1, x2, y2, x3, y3));
                    MarkPoint();
                }

                public void ClosePath()
                {
                    CheckLastPoint = false;
                    HasDrawnPoints = false;
                }

                /// <summary>
                /// Has effect only when segments were drawn since the last closepath. It removes
                /// trailing moves so the path continues from the last drawn point, and arms the
                /// check that adds a bridging line later.
                /// </summary>
                public void UpdateCurrentPoint()
                {
                    if (HasDrawnPoints)
                    {
                        // discard trailing moveto if any
                        for (int i = Commands.Count - 1; i >= 0; i--)
                        {
                            if (!(Commands[i] is CffMoveTo))
                                break;
                            Commands.RemoveAt(i);
                        }
                        // move point may be updated,
                        // lineto must be added when a subsequent drawing command is invoked.
                        CheckLastPoint = true;
                    }
                }

                /// <summary>
                /// Adds a line to the interpreter's current point when it lies at least sqrt(0.5)
                /// from the last marked point. For example, a mark at (100,200) and a current point
                /// of (100.5,200.5) give 0.25+0.25 = 0.5, so a line is added; (100.3,200.3) gives
                /// 0.18, so none is added.
                /// </summary>
                void DoCheckPoint()
                {
                    var p = Ctx.CurrentPoint.Value;
                    var dx = p.X - MarkX;
                    var dy = p.Y - MarkY;
                    if (dx * dx + dy * dy >= 0.5F)
                    {
                        Commands.Add(new CffLineTo(p.X, p.Y));
                    }
                    CheckLastPoint = false;
                }

                /// <summary>
                /// Records the end of the latest segment and notes that the contour has drawn
                /// points.
                /// </summary>
                void MarkPoint()
                {
                    MarkX = X;
                    MarkY = Y;
                    HasDrawnPoints = true;
                }
            }
        }
    }
}
