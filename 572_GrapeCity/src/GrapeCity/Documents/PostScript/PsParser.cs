/*
 * Tokenizes PostScript held in unmanaged memory through a cursor stored in the context (CurrentPtr
 * and RemainingLength). NextToken and the Read methods each load that cursor, consume bytes and
 * write it back, so calls on one context must run in sequence. NextToken skips whitespace and
 * comments, then hands strings to ParseString, ParseHexString or ParseASCII85 and tries bare text
 * as integer, radix number, real and finally name. ReadLine, ReadString, ReadHexString and
 * ReadChar serve raw reads from the same position. CheckEexec, DecodeEexec and DecodeCharString
 * undo a byte-wise cipher in place.
 */
using GrapeCity.Documents.Common;
using System.Collections.Generic;

namespace GrapeCity.Documents.PostScript
{
    internal static class PsParser
    {
        #region const

        /// <summary>
        /// Byte values of the ASCII characters the parser compares against. Input is handled only
        /// as bytes and never decoded into text.
        /// </summary>
        private const int LineFeed = 10;
        private const int FormFeed = 12;
        private const int CarriageReturn = 13;
        private const int SpaceChar = 32;
        private const int Backspace = 8;
        private const int TabChar = 9;
        private const int NullChar = 0;
        private const int TildeChar = 126;
        private const int Slash = 47;
        private const int LeftAngle = 60;
        private const int RightAngle = 62;
        private const int SmallN = 110;
        private const int SmallT = 116;
        private const int SmallR = 114;
        private const int SmallB = 98;
        private const int SmallF = 102;
        private const int SmallZ = 122;
        private const int LeftPar = 40;
        private const int RightPar = 41;
        private const int LeftCurly = 123;
        private const int RightCurly = 125;
        private const int LeftSquare = 91;
        private const int RightSquare = 93;
        private const int Backslash = 92;
        private const int MinusSign = 45;
        private const int PlusSign = 43;
        private const int DotSign = 46;
        private const int SmallE = 101;
        private const int LargeE = 69;
        private const int PercentSign = 37;
        private const int NumSign = 35;

        /// <summary>
        /// Bytes compared by CheckEexec, EE00 at offset 0 up to EE16 at offset 16. There is no EE11
        /// constant.
        /// </summary>
        private const int EE00 = 99;
        private const int EE01 = 117;
        private const int EE02 = 114;
        private const int EE03 = 114;
        private const int EE04 = 101;
        private const int EE05 = 110;
        private const int EE06 = 116;
        private const int EE07 = 102;
        private const int EE08 = 105;
        private const int EE09 = 108;
        private const int EE10 = 101;
        private const int EE12 = 101;
        private const int EE13 = 101;
        private const int EE14 = 120;
        private const int EE15 = 101;
        private const int EE16 = 99;

        internal const int EExecLen = 18;
        #endregion

        #region internal methods

        /// <summary>
        /// Returns true only if every compared byte at p equals its EE constant. Offsets up to 16
        /// are read without a length check, so the caller must ensure at least 17 readable bytes.
        /// </summary>
        internal static unsafe bool CheckEexec(byte* p)
        {
            if (*p == EE00 && p[1] == EE01 && p[7] == EE07 && p[8] == EE08 && p[13] == EE13 &&
                p[14] == EE14 && p[15] == EE15 && p[16] == EE16 &&
                p[2] == EE02 && p[3] == EE03 && p[4] == EE04 && p[5] == EE05 && p[6] == EE06 &&
                p[9] == EE09 && p[10] == EE10 && p[12] == EE12)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decrypts in place the data starting at p + index and returns index plus the number of
        /// plain bytes written. Each plain byte is the cipher byte XOR the high byte of the 16-bit
        /// key R. R is then recomputed from the cipher byte, not the plain one. The first four
        /// cipher bytes only advance R. If the first four bytes are hex digits, the input is read
        /// as hex pairs, otherwise as raw binary.
        /// </summary>
        internal static unsafe int DecodeEexec(byte* p, int index, int length)
        {
            p += index;
            // The write cursor starts at the same address as p and never overtakes it, because
            // each output byte consumes one raw byte or two hex digits.
            byte* bytes = p;
            int i = index;
            int R;

            R = 55665;
            if (IsHexDigit(*p) && IsHexDigit(p[1]) && IsHexDigit(p[2]) && IsHexDigit(p[3]))
            {
                // hex
                if (length <= 8)
                {
                    return i;
                }
                // The four leading hex pairs are consumed only to change R; they produce no
                // output.
                for (int j = 0; j < 4; j++)
                {
                    R = unchecked(((ToHexByte(*p, p[1]) + R) * 52845 + 22719) & 0xFFFF);
                    p += 2;
                }
                // From here on, length counts the input bytes still to read and i counts the plain
                // bytes produced.
                length -= 8;
                while (length > 0)
                {
                    int c = *p;

                    // Comments and whitespace between hex pairs are stepped over without touching
                    // R or the output.
                    if (c == PercentSign)
                    {
                        p = SkipComment(p, ref length);
                        continue;
                    }
                    else if (IsWhitespace(c))
                    {
                        p++;
                        length--;
                        continue;
                    }
                    length--;
                    // Each digit pair becomes one cipher byte, for example "A3" gives 0xA3, and
                    // two input bytes are used up.
                    int value = ToHexByte(c, length > 0 ? p[1] : 0);
                    length--;
                    i++;
                    p += 2;
                    *bytes = unchecked((byte)(value ^ ((R >> 8) & 0xFF)));
                    R = unchecked(((value + R) * 52845 + 22719) & 0xFFFF);
                    bytes++;
                }
            }
            else
            {
                // binary
                for (int j = 0; j < 4; j++)
                {
                    // In binary mode the first four raw bytes only seed R.
                    R = unchecked(((*p + R) * 52845 + 22719) & 0xFFFF);
                    p++;
                }
                length -= 4;
                // Each remaining byte is decrypted one for one, so i ends at index + length - 4
                // for the original length.
                while (length != 0)
                {
                    length--;
                    i++;
                    int cipher = *p;
                    *bytes = unchecked((byte)(cipher ^ ((R >> 8) & 0xFF)));
                    R = unchecked(((cipher + R) * 52845 + 22719) & 0xFFFF);
                    p++;
                    bytes++;
                }
            }
            return i;
        }

        /// <summary>
        /// Decrypts a string in place with the same cipher as DecodeEexec, but with R starting at
        /// 4330. The lenIV leading bytes only advance the key. The plain bytes are written from the
        /// start of the string onward, overwriting str's own bytes. The result is a new PsString
        /// over the same array at str.Index with length str.Length - lenIV.
        /// </summary>
        internal static unsafe PsString DecodeCharString(PsString str, int lenIV)
        {
            int length = str.Length - lenIV;
            // If lenIV is greater than the string length, RangeCheck is reported. If it is equal,
            // PsString.Empty is returned and the bytes are left untouched.
            if (length < 0)
            {
                Text.Err.PostScriptError(PsError.RangeCheck);
            }
            if (length == 0)
            {
                return PsString.Empty;
            }
            int length2 = length;
            fixed (byte* pp = str.Bytes)
            {
                byte* p = pp + str.Index;
                byte* pdst = p;
                int R = 4330;

                // Example: with lenIV 4 and a 10-byte string, bytes 0 to 3 seed R and bytes 4 to 9
                // are decrypted into positions 0 to 5.
                for (int j = 0; j < lenIV; j++)
                {
                    R = unchecked(((*p + R) * 52845 + 22719) & 0xFFFF);
                    p++;
                }
                while (length != 0)
                {
                    int cipher = *p;

                    *pdst = unchecked((byte)(cipher ^ ((R >> 8) & 0xFF)));
                    R = unchecked(((cipher + R) * 52845 + 22719) & 0xFFFF);
                    p++;
                    pdst++;
                    length--;
                }
            }
            return new PsString(str.Bytes, str.Index, length2);
        }

        /// <summary>
        /// Reads one token at the context cursor and returns it, or null when nothing is left. The
        /// brackets [ ] and &lt;&lt; &gt;&gt; give executable operator tokens. The braces { and }
        /// give ProcStart and ProcEnd markers. ( and &lt; start string literals. /name gives a
        /// literal name and //name an immediately evaluated one. Any other run of bytes is tried as
        /// a number before becoming an executable name.
        /// </summary>
        internal static unsafe PsToken NextToken(PsContext ctx)
        {
            PsToken token = null;
            byte* p = ctx.CurrentPtr;
            int remainingLength = ctx.RemainingLength;
            // Leading whitespace and comments are skipped first. If nothing is left, the cursor is
            // stored at the end and null is returned.
            p = SkipWhitespace(p, ref remainingLength);
            if (remainingLength == 0)
            {
                ctx.CurrentPtr = p;
                ctx.RemainingLength = 0;
                return token;
            }

            int c = *p;
            p++;
            remainingLength--;
            bool isSlash = false;
            bool immediatelyEval = false;
            switch (c)
            {
                case LeftSquare:
                    token = new PsToken(PsOpArrayStart.Instance, PsTokenType.Executable);
                    goto final;
                case RightSquare:
                    token = new PsToken(PsOpArrayEnd.Instance, PsTokenType.Executable);
                    goto final;
                // Braces carry PsNull as their object; only their token type tells them apart.
                case LeftCurly:
                    token = new PsToken(PsNull.Instance, PsTokenType.ProcStart);
                    goto final;
                case RightCurly:
                    token = new PsToken(PsNull.Instance, PsTokenType.ProcEnd);
                    goto final;
                // A ( as the last input byte falls through to an empty scan, so no token is built
                // and null is returned.
                case LeftPar:
                    if (remainingLength != 0)
                    {
                        p = ParseString(p, ref remainingLength, out token);
                        goto final;
                    }
                    break;
                case RightPar:
                    Text.Err.PostScriptError(PsError.SyntaxError);
                    break;
                // After <, a second < starts a dictionary, ~ starts ASCII85 data (the ~ is skipped
                // here), and anything else begins a hex string read from p.
                case LeftAngle:
                    if (remainingLength != 0)
                    {
                        c = *p;
                        if (c == LeftAngle)
                        {
                            p++;
                            remainingLength--;
                            token = new PsToken(PsOpDictStart.Instance, PsTokenType.Executable);
                            goto final;
                        }
                        if (c == TildeChar)
                        {
                            remainingLength--;
                            p = ParseASCII85(p + 1, ref remainingLength, out token);
                            goto final;
                        }

                        p = ParseHexString(p, ref remainingLength, out token);
                        goto final;
                    }
                    break;
                // >> closes a dictionary; a single > followed by any other byte is a syntax error.
                case RightAngle:
                    if (remainingLength != 0)
                    {
                        if (*p == RightAngle)
                        {
                            p++;
                            remainingLength--;
                            token = new PsToken(PsOpDictEnd.Instance, PsTokenType.Executable);
                            goto final;
                        }
                        Text.Err.PostScriptError(PsError.SyntaxError);
                    }
                    break;
                // A single / makes a literal name.
                case Slash:
                    if (remainingLength == 0 || *p != Slash)
                    {
                        isSlash = true;
                    }
                    else
                    {
                        // // makes an immediately evaluated name only while a procedure is being
                        // collected (CurrProcList is set). Otherwise the text after // is parsed
                        // like bare text, as a number or an executable name.
                        immediatelyEval = ctx.CurrProcList != null;
                        p++;
                        remainingLength--;
                    }
                    break;
                default:
                    // Any other byte is itself the start of a name or number, so it is put back
                    // for the scan below.
                    p--;
                    remainingLength++;
                    break;
            }

            byte* pString = p;
            int stringLength = remainingLength;
            // The scan stops at whitespace or a delimiter. For example, for "123]" stringLength
            // becomes 3 and the ] is left for the next call.
            while (remainingLength != 0)
            {
                c = *p;
                if (IsWhitespace(c) || IsDelimiter(c))
                {
                    break;
                }
                remainingLength--;
                p++;
            }
            stringLength -= remainingLength;

            // An empty scan after a single / gives the empty name. After // or at end of input,
            // the token stays null.
            if (stringLength == 0) // literal or executable name '/'
            {
                if (isSlash)
                {
                    // The cast selects the byte-array overload of GetName for the zero-length
                    // name.
                    token = new PsToken(ctx.GetName((byte[])null, 0));
                }
            }
            else if (isSlash)
            {
                token = new PsToken(ctx.GetName(pString, stringLength));
            }
            else if (immediatelyEval)
            {
                token = new PsToken(ctx.GetName(pString, stringLength), PsTokenType.ImmediatelyEvaluated);
            }
            else
            {
                int i32;
                float f;
                // Integers are tried first, so "10" is an int, "16#FF" passes TryParseRadix as
                // 255, and "10.0" or "1e1" go on to TryParseReal.
                if (TryParseInt(pString, stringLength, out i32) || TryParseRadix(pString, stringLength, out i32))
                {
                    token = new PsToken(i32);
                }
                else if (TryParseReal(pString, stringLength, out f))
                {
                    token = new PsToken(f);
                }
                else
                {
                    // Text that is no number becomes an executable name, for example moveto or 1a.
                    token = new PsToken(ctx.GetName(pString, stringLength), PsTokenType.Executable);

                }
            }

            // The one whitespace byte that ends the token is consumed here, with CR LF counting as
            // one. Later whitespace is left for the next SkipWhitespace, so Read calls made after
            // this token start right after that single byte.
            final:
            if (remainingLength != 0 && IsWhitespace(*p))
            {
                remainingLength--;
                if (*p == CarriageReturn && remainingLength != 0 && p[1] == LineFeed)
                {
                    remainingLength--;
                    p++;
                }
                p++;
            }
            // The cursor is written back only here and at the end-of-input exit, so the context
            // reflects exactly the bytes this token used.
            ctx.CurrentPtr = p;
            ctx.RemainingLength = remainingLength;
            return token;
        }

        /// <summary>
        /// Copies bytes from the cursor into bytes starting at index up to the end of a line,
        /// decoding backslash escapes on the way. Returns true if a line end was met and false if
        /// input ran out first. On entry maxCount is the room available; on return it is the number
        /// of bytes stored. A longer line reports RangeCheck.
        /// </summary>
        internal static unsafe bool ReadLine(PsContext ctx, byte[] bytes, int index, ref int maxCount)
        {
            bool lf;
            byte* p = ctx.CurrentPtr;
            int remainingLength = ctx.RemainingLength;
            List<byte> line = new List<byte>();

            lf = false;
            while (remainingLength != 0)
            {
                int c = *p;
                p++;
                remainingLength--;
                // LF, CR and CR LF each end the line and are not stored.
                if (c == LineFeed)
                {
                    lf = true;
                    break;
                }
                if (c == CarriageReturn)
                {
                    if (remainingLength != 0 && *p == LineFeed)
                    {
                        p++;
                        remainingLength--;
                    }
                    lf = true;
                    break;
                }
                // A backslash as the very last input byte is simply dropped.
                if (c == Backslash)
                {
                    if (remainingLength == 0)
                    {
                        continue;
                    }
                    c = *p;
                    p++;
                    remainingLength--;
                    switch (c)
                    {
                        // A backslash before a line end joins the lines: both are dropped and
                        // reading goes on.
                        case LineFeed:
                            continue;
                        case CarriageReturn:
                            if (remainingLength != 0 && *p == LineFeed)
                            {
                                p++;
                                remainingLength--;
                            }
                            continue;
                        // Unlike string literals, the \r and \n escapes end the line instead of
                        // being stored. \r followed by an escaped \n counts as a single break.
                        case SmallR:
                            if (remainingLength > 1 && *p == Backslash && p[1] == SmallN)
                            {
                                p += 2;
                                remainingLength -= 2;
                            }
                            lf = true;
                            break;
                        case SmallN:
                            lf = true;
                            break;
                        case SmallT:
                            line.Add(TabChar);
                            continue;
                        case SmallB:
                            line.Add(Backspace);
                            continue;
                        case SmallF:
                            line.Add(FormFeed);
                            continue;
                        case LeftPar:
                        case RightPar:
                        case Backslash:
                            line.Add((byte)c);
                            continue;
                        // Octal escapes take one to three digits: \101 gives 65, and \7x gives 7
                        // followed by x. Any other escaped byte, 8 and 9 included, is dropped
                        // together with its backslash.
                        default:
                            if (c >= '8' || c < '0')
                            {
                                continue;
                            }
                            int v = c - '0';
                            if (remainingLength > 0 && *p < '8' && *p >= '0')
                            {
                                v = (v << 3) | (*p - '0');
                                p++;
                                remainingLength--;
                                if (remainingLength > 0 && *p < '8' && *p >= '0')
                                {
                                    v = (v << 3) | (*p - '0');
                                    p++;
                                    remainingLength--;
                                }
                            }
                            line.Add((byte)v);
                            continue;
                    }
                    // '\n' or '\r' escape ends the line
                    break;
                }

                line.Add((byte)c);
            }

            // The whole line is gathered before the capacity check, and the check comes before the
            // cursor is written back.
            int n = line.Count;
            if (maxCount < n)
            {
                Text.Err.PostScriptError(PsError.RangeCheck);
            }
            line.CopyTo(bytes, index);
            ctx.CurrentPtr = p;
            ctx.RemainingLength = remainingLength;
            maxCount = n;
            return lf;
        }

        /// <summary>
        /// Copies up to count raw bytes from the cursor to pDst, with no escape handling, and
        /// advances the cursor. Returns the number copied, which is less than count only when input
        /// runs short.
        /// </summary>
        internal static unsafe int ReadString(PsContext ctx, byte* pDst, int count)
        {
            byte* p = ctx.CurrentPtr;
            int remainingLength = ctx.RemainingLength;
            if (remainingLength < count)
            {
                count = remainingLength;
            }
            ulong n = unchecked((ulong)count);
            // count is passed both as the destination size and as the amount copied, so pDst must
            // have room for count bytes.
            BufferEx.MemoryCopy(p, pDst, n, n);
            ctx.CurrentPtr = p + count;
            ctx.RemainingLength = remainingLength - count;
            return count;
        }

        /// <summary>
        /// Reads hex digits at the cursor and writes one byte per digit pair to pDst until count
        /// bytes are written or input ends. Returns the number written. Unlike ParseHexString,
        /// every non-hex byte, whitespace and % included, is skipped silently rather than reported.
        /// </summary>
        internal static unsafe int ReadHexString(PsContext ctx, byte* pDst, int count)
        {
            byte* p = ctx.CurrentPtr;
            int remainingLength = ctx.RemainingLength;
            int n = 0;
            int lastValue = 0;
            bool hasLastValue = false;

            while (n < count && remainingLength != 0)
            {
                int c = *p;
                p++;
                remainingLength--;
                if (c < ('9' + 1) && c >= '0')
                {
                    c -= '0';
                }
                else if (c >= 'A' && c < 'G')
                {
                    // Subtracting 'A' - 10 maps A to F onto 10 to 15. For example, 'C' (67) - 55 =
                    // 12.
                    c -= 'A' - 10;
                }
                else if (c >= 'a' && c < 'g')
                {
                    c -= 'a' - 10;
                }
                else
                {
                    continue;
                }
                if (hasLastValue)
                {
                    *pDst = unchecked((byte)((lastValue << 4) | c));
                    pDst++;
                    n++;
                    hasLastValue = false;
                }
                else
                {
                    lastValue = c;
                    hasLastValue = true;
                }
            }
            // An odd last digit becomes a high nibble over a zero low nibble, so "ABC" gives 0xAB,
            // 0xC0. The loop can only end here through input running out, so n is still below
            // count and the extra byte stays within count.
            if (hasLastValue)
            {
                *pDst = unchecked((byte)(lastValue << 4));
                n++;
            }
            ctx.CurrentPtr = p;
            ctx.RemainingLength = remainingLength;
            return n;
        }

        /// <summary>
        /// Consumes one byte and returns a token made from its value. When no input is left, it
        /// returns null and leaves the cursor untouched.
        /// </summary>
        internal static unsafe PsToken ReadChar(PsContext ctx)
        {
            int remainingLength = ctx.RemainingLength;
            if (remainingLength == 0)
            {
                return null;
            }
            byte* p = ctx.CurrentPtr;
            ctx.CurrentPtr = p + 1;
            ctx.RemainingLength = remainingLength - 1;
            return new PsToken(*p);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Parses an optional sign followed by decimal digits that fill all byteCount bytes. Any
        /// other byte, a lone sign, or a value outside the int range returns false, so the caller
        /// can try other number forms. byteCount must be at least 1, because the first byte is read
        /// unconditionally.
        /// </summary>
        internal static unsafe bool TryParseInt(byte* p, int byteCount, out int result)
        {
            int c;
            long n;
            bool neg = false;

            result = 0;
            c = *p;
            if (c == MinusSign || c == PlusSign)
            {
                byteCount--;
                if (byteCount == 0)
                {
                    return false;
                }
                p++;
                neg = c == MinusSign;
            }

            n = 0;
            do
            {
                c = *p;
                if (c < ('9' + 1) && c >= '0')
                {
                    c -= '0';
                    n *= 10;
                    n += c;
                    // n is a long and stops just past 3000000000, so it cannot overflow. The limit
                    // is still high enough to let 2147483648 through for the negative case.
                    if (n > 3000000000)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                p++;
            }
            while (--byteCount != 0);

            // For example, "-2147483648" gives n = 2147483648, which is negated to int.MinValue
            // and accepted. "2147483648" fails the int.MaxValue test and goes on to the other
            // parsers.
            if (neg)
            {
                n = -n;
                if (n < int.MinValue)
                {
                    return false;
                }
            }
            else if (n > int.MaxValue)
            {
                return false;
            }

            result = unchecked((int)n);
            return true;
        }

        /// <summary>
        /// Parses an optional sign, digits with at most one dot, and an optional e or E exponent
        /// with its own sign. It returns false on malformed text so NextToken can fall back to a
        /// name. The mantissa is kept as the integer n with a decimal scale, then scaled by 10 step
        /// by step in double before the cast to float.
        /// </summary>
        internal static unsafe bool TryParseReal(byte* p, int byteCount, out float result)
        {
            int c;
            long n;
            int e;
            int scale = 0;
            bool neg = false;
            bool dot = false, digit = false, eSign = false, eNum = false, eNeg = false;

            result = 0;
            c = *p;
            if (c == MinusSign || c == PlusSign)
            {
                byteCount--;
                if (byteCount == 0)
                {
                    return false;
                }
                p++;
                neg = c == MinusSign;
            }

            n = e = 0;
            do
            {
                c = *p;
                if (c == DotSign)
                {
                    // A dot is refused once an exponent has begun, and a second dot is refused
                    // anywhere.
                    if (dot || eNum || eSign)
                    {
                        return false;
                    }
                    dot = true;
                }
                else if (c == LargeE || c == SmallE)
                {
                    // An exponent needs at least one mantissa digit before it. eNum then means an
                    // exponent digit is still owed.
                    if (!digit)
                    {
                        return false;
                    }
                    eNum = true;
                }
                else if (c == MinusSign || c == PlusSign)
                {
                    // A sign is accepted only right after e or E. eSign stays set after the first
                    // exponent digit, so a later sign is refused.
                    if (!eNum || eSign)
                    {
                        return false;
                    }
                    eNeg = c == MinusSign;
                    eSign = true;
                }
                else if (c < ('9' + 1) && c >= '0')
                {
                    c -= '0';
                    if (eNum || eSign)
                    {
                        // Exponent magnitudes above 60 report LimitCheck, and checked arithmetic
                        // guards the multiplication.
                        e = checked((e * 10) + c);
                        eSign = true;
                        eNum = false;
                        if (e > 60)
                        {
                            Text.Err.PostScriptError(PsError.LimitCheck);
                        }
                    }
                    else
                    {
                        n = (n * 10) + c;
                        // A mantissa above 9e17 returns false, so the long never overflows. Each
                        // digit after the dot lowers scale, so "12.5" gives n = 125 and scale =
                        // -1.
                        if (n > 900000000000000000)
                        {
                            return false;
                        }
                        digit = true;
                        if (dot)
                        {
                            scale--;
                        }
                    }
                }
                else
                {
                    return false;
                }
                p++;
            }
            while (--byteCount != 0);

            // No mantissa digit at all, as in "." or "-.", or an e with no digits after it,
            // returns false.
            if (!digit || eNum)
            {
                return false;
            }

            if (eNeg)
            {
                e = -e;
            }
            // Example: "1.5e2" gives n = 15, scale = -1 and e = 2, so e becomes 1 and r = 150.
            e += scale;

            double r = n;
            while (e > 0)
            {
                r *= 10;
                e--;
            }
            while (e < 0)
            {
                r /= 10;
                e++;
            }

            if (neg)
            {
                r = -r;
            }

            // Results beyond the float range report LimitCheck before the cast.
            if (r < -float.MaxValue || r > float.MaxValue)
            {
                Text.Err.PostScriptError(PsError.LimitCheck);
            }

            result = unchecked((float)r);
            return true;
        }

        /// <summary>
        /// Parses radix#digits, where the radix is one or two decimal digits from 2 to 36. Digit
        /// values come from 0-9 and A-Z or a-z (for 10 and up), and each must be below the radix.
        /// The value is built in 64 bits, reported as LimitCheck past uint.MaxValue, and then
        /// reinterpreted as an int, so 16#FFFFFFFF gives -1.
        /// </summary>
        internal static unsafe bool TryParseRadix(byte* p, int byteCount, out int result)
        {
            uint radix, c, n;

            result = 0;
            c = *p;
            // At least three bytes are needed, the first must be a digit, and # must sit at offset
            // 1 or 2, as in "8#17" or "16#FF".
            if (byteCount < 3 || c > '9' || c < '0' || (p[1] != NumSign && p[2] != NumSign))
            {
                return false;
            }
            p++;
            byteCount--;
            // radix starts as the first digit. A second digit before # makes it two digits, for
            // example 1 then 16.
            radix = unchecked(c - '0');

            c = *p;
            if (c != NumSign)
            {
                if (c > '9' || c < '0')
                {
                    return false;
                }
                p++;
                byteCount--;
                radix = unchecked((radix * 10) + c - '0');
            }
            p++;
            byteCount--;

            // Radixes 0, 1 and 37 and above fail here, as does "16#" with no digits after it.
            if (radix < 2 || radix > 36 || byteCount == 0)
            {
                return false;
            }

            ulong n64 = 0;
            do
            {
                c = *p;
                if (c >= '0' && c <= '9')
                {
                    n = unchecked(c - '0');
                }
                else if (c >= 'A' && c <= 'Z')
                {
                    n = unchecked(c - 'A' + 10);
                }
                else if (c >= 'a' && c <= 'z')
                {
                    n = unchecked(c - 'a' + 10);
                }
                else
                {
                    n = uint.MaxValue;
                }
                if (n >= radix)
                {
                    return false;
                }
                p++;
                // Example: 8#17 gives 1 * 8 + 7 = 15.
                n64 = unchecked((n64 * radix) + n);
                if (n64 > uint.MaxValue)
                {
                    Text.Err.PostScriptError(PsError.LimitCheck);
                }
            }
            while (--byteCount != 0);
            n = unchecked((uint)n64);
            result = unchecked((int)n);
            return true;
        }

        /// <summary>
        /// Parses the body of a &lt;...&gt; hex string, starting after the &lt;, up to and
        /// including the closing &gt;, into a new string token. Whitespace and % comments are
        /// skipped. byteCount is updated to what remains, and the position after the &gt; is
        /// returned.
        /// </summary>
        private static unsafe byte* ParseHexString(byte* p, ref int byteCount, out PsToken result)
        {
            List<byte> line = new List<byte>();
            int remainingLength = byteCount;
            int lastValue = 0;
            bool hasLastValue = false;

            while (remainingLength != 0)
            {
                int c = *p;
                if (c == PercentSign)
                {
                    p = SkipComment(p, ref remainingLength);
                    continue;
                }
                p++;
                remainingLength--;
                if (c == RightAngle)
                {
                    break;
                }
                if (IsWhitespace(c))
                {
                    continue;
                }
                // Digits are paired in order of appearance: the first of a pair waits in
                // lastValue, and ToHexByte reports SyntaxError for a non-hex byte.
                if (!hasLastValue)
                {
                    lastValue = c;
                    hasLastValue = true;
                    continue;
                }
                line.Add(ToHexByte(lastValue, c));
                hasLastValue = false;
            }

            // An odd digit count pads the last digit with '0', so <ABC> gives 0xAB 0xC0.
            if (hasLastValue)
            {
                line.Add(ToHexByte(lastValue, '0'));
            }

            byteCount = remainingLength;
            result = new PsToken(new PsString(line.ToArray())); ;
            return p;
        }

        /// <summary>
        /// Decodes ASCII85 data that follows &lt;~, up to and including ~&gt;, into a new string
        /// token, skipping whitespace and comments. Each group of five characters from ! to u is a
        /// base-85 number written as four big-endian bytes. z gives four zero bytes, but only
        /// between groups.
        /// </summary>
        private static unsafe byte* ParseASCII85(byte* p, ref int byteCount, out PsToken result)
        {
            List<byte> line = new List<byte>();
            int remainingLength = byteCount;
            long n = 0;
            int count = 0;

            while (remainingLength != 0)
            {
                int c = *p;
                if (c == PercentSign)
                {
                    p = SkipComment(p, ref remainingLength);
                    continue;
                }
                p++;
                remainingLength--;
                // A ~ must be followed by >. The pair ends the data and both bytes are consumed.
                if (c == TildeChar)
                {
                    if (remainingLength != 0 && *p == RightAngle)
                    {
                        p++;
                        remainingLength--;
                        break;
                    }
                    Text.Err.PostScriptError(PsError.SyntaxError);
                }
                else if (c == SmallZ)
                {
                    // z is accepted only at a group boundary (count == 0); inside a group it is a
                    // syntax error.
                    if (count == 0)
                    {
                        line.Add(NullChar);
                        line.Add(NullChar);
                        line.Add(NullChar);
                        line.Add(NullChar);
                        continue;
                    }
                    else
                    {
                        Text.Err.PostScriptError(PsError.SyntaxError);
                    }
                }
                else if (IsWhitespace(c))
                {
                    continue;
                }
                else if (c <= 'u' && c >= 33)
                {
                    // Each character adds c - 33 as the next base-85 digit. "!!!!!" gives 0, and
                    // "s8W-!" gives 82*85^4 + 23*85^3 + 54*85^2 + 12*85 = 0xFFFFFFFF.
                    n = checked((n * 85) + c - 33);
                    count++;
                    if (count == 5)
                    {
                        // A five-character group whose value exceeds 32 bits is a syntax error.
                        if (n > uint.MaxValue)
                        {
                            Text.Err.PostScriptError(PsError.SyntaxError);
                        }
                        uint v = unchecked((uint)n);
                        line.Add(unchecked((byte)(v >> 24)));
                        line.Add(unchecked((byte)(v >> 16)));
                        line.Add(unchecked((byte)(v >> 8)));
                        line.Add(unchecked((byte)(v >> 0)));
                        n = 0;
                        count = 0;
                    }
                    continue;
                }
                Text.Err.PostScriptError(PsError.SyntaxError);
            }

            // A final partial group of k characters gives k - 1 bytes. The missing places are
            // filled with the top digit 84 before the high bytes are taken, for example two
            // characters are multiplied by 85^3 plus 85^3 - 1 and keep one byte. A single leftover
            // character is a syntax error.
            switch (count)
            {
                case 1:
                    Text.Err.PostScriptError(PsError.SyntaxError);
                    break;
                case 2:
                    n = unchecked(n * (85L * 85 * 85) + (85L * 85 * 85 - 1));
                    if (n > uint.MaxValue)
                    {
                        Text.Err.PostScriptError(PsError.SyntaxError);
                    }
                    else
                    {
                        uint v = unchecked((uint)n);
                        line.Add(unchecked((byte)(v >> 24)));
                    }
                    break;
                case 3:
                    n = unchecked(n * (85L * 85) + (85L * 85 - 1));
                    if (n > uint.MaxValue)
                    {
                        Text.Err.PostScriptError(PsError.SyntaxError);
                    }
                    else
                    {
                        uint v = unchecked((uint)n);
                        line.Add(unchecked((byte)(v >> 24)));
                        line.Add(unchecked((byte)(v >> 16)));
                    }
                    break;
                case 4:
                    n = unchecked(n * 85L + (85L - 1));
                    if (n > uint.MaxValue)
                    {
                        Text.Err.PostScriptError(PsError.SyntaxError);
                    }
                    else
                    {
                        uint v = unchecked((uint)n);
                        line.Add(unchecked((byte)(v >> 24)));
                        line.Add(unchecked((byte)(v >> 16)));
                        line.Add(unchecked((byte)(v >> 8)));
                    }
                    break;
            }

            byteCount = remainingLength;
            result = new PsToken(new PsString(line.ToArray())); ;
            return p;
        }

        /// <summary>
        /// Reads the body of a (...) literal, after the opening parenthesis, up to its matching ).
        /// Balanced inner parentheses are kept as data. The result is a new string token, with
        /// byteCount updated. If input ends first, everything read so far becomes the string.
        /// </summary>
        private static unsafe byte* ParseString(byte* p, ref int byteCount, out PsToken result)
        {
            List<byte> list = new List<byte>();
            int remainingLength = byteCount;
            int nested = 0;

            while (remainingLength != 0)
            {
                int c = *p;
                p++;
                remainingLength--;
                switch (c)
                {
                    // nested counts unescaped ( still open, so (a(b)c) yields a(b)c.
                    case RightPar:
                        if (nested == 0)
                        {
                            goto done;
                        }
                        nested--;
                        list.Add((byte)c);
                        break;
                    case LeftPar:
                        nested++;
                        list.Add((byte)c);
                        break;
                    case Backslash:
                        if (remainingLength == 0)
                        {
                            break;
                        }
                        c = *p;
                        p++;
                        remainingLength--;
                        // Escapes: \n, \t, \b, \f, \\, \( and \) give their bytes, and \r (or \r
                        // written before an escaped \n) gives one LF. A backslash before a line
                        // end joins the lines. One to three octal digits give a byte. Any other
                        // escaped byte is dropped with its backslash.
                        switch (c)
                        {
                            case LineFeed:
                                break;
                            case CarriageReturn:
                                if (remainingLength != 0 && *p == LineFeed)
                                {
                                    p++;
                                    remainingLength--;
                                }
                                break;
                            case SmallR:
                                if (remainingLength > 1 && *p == Backslash && p[1] == SmallN)
                                {
                                    p += 2;
                                    remainingLength -= 2;
                                }
                                list.Add(LineFeed);
                                break;
                            case SmallN:
                                list.Add(LineFeed);
                                break;
                            case SmallT:
                                list.Add(TabChar);
                                break;
                            case SmallB:
                                list.Add(Backspace);
                                break;
                            case SmallF:
                                list.Add(FormFeed);
                                break;
                            case LeftPar:
                            case RightPar:
                            case Backslash:
                                list.Add((byte)c);
                                break;
                            default:
                                if (c >= '8' || c < '0')
                                {
                                    break;
                                }
                                {
                                    int v = c - '0';
                                    if (remainingLength > 0 && *p < '8' && *p >= '0')
                                    {
                                        v = (v << 3) | (*p - '0');
                                        p++;
                                        remainingLength--;
                                        if (remainingLength > 0 && *p < '8' && *p >= '0')
                                        {
                                            v = (v << 3) | (*p - '0');
                                            p++;
                                            remainingLength--;
                                        }
                                    }
                                    list.Add((byte)v);
                                }
                                break;
                        }
                        break;
                    case LineFeed:
                        list.Add(LineFeed);
                        break;
                    // An unescaped CR or CR LF inside the string is stored as a single LF, so
                    // every line end reads as LF.
                    case CarriageReturn:
                        if (remainingLength != 0 && *p == LineFeed)
                        {
                            p++;
                            remainingLength--;
                        }
                        list.Add(LineFeed);
                        break;
                    default:
                        list.Add((byte)c);
                        break;
                }
            }
            done:
            byteCount = remainingLength;
            result = new PsToken(new PsString(list.ToArray()));
            return p;
        }

        /// <summary>
        /// True for the ten delimiter bytes ( ) &lt; &gt; [ ] { } / and %, which end a name or
        /// number scan in NextToken.
        /// </summary>
        private static bool IsDelimiter(int c)
        {
            switch (c)
            {
                case LeftPar:
                case RightPar:
                case LeftAngle:
                case RightAngle:
                case LeftSquare:
                case RightSquare:
                case LeftCurly:
                case RightCurly:
                case Slash:
                case PercentSign:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts 0-9, A-F and a-f, the same set ToHexByte decodes.
        /// </summary>
        private static bool IsHexDigit(int c)
        {
            if (c < ('9' + 1) && c >= '0') return true;
            if (c >= 'A' && c < 'G') return true;
            if (c >= 'a' && c < 'g') return true;
            return false;
        }

        /// <summary>
        /// Combines two hex digit bytes into one byte, with c1 as the high nibble, so '3' and 'f'
        /// give 0x3F. Either byte outside 0-9, A-F and a-f reports SyntaxError.
        /// </summary>
        private static byte ToHexByte(int c1, int c2)
        {
            int v;

            if (c1 < ('9' + 1) && c1 >= '0')
            {
                v = (c1 - '0') << 4;
            }
            else if (c1 >= 'A' && c1 < 'G')
            {
                v = (c1 - 'A' + 10) << 4;
            }
            else if (c1 >= 'a' && c1 < 'g')
            {
                v = (c1 - 'a' + 10) << 4;
            }
            else
            {
                Text.Err.PostScriptError(PsError.SyntaxError);
                // Tentative. Actually, comment is skipped within ParseHexString.
                v = 0;
            }

            if (c2 < ('9' + 1) && c2 >= '0')
            {
                v |= c2 - '0';
            }
            else if (c2 >= 'A' && c2 < 'G')
            {
                v |= c2 - 'A' + 10;
            }
            else if (c2 >= 'a' && c2 < 'g')
            {
                v |= c2 - 'a' + 10;
            }
            else
            {
                Text.Err.PostScriptError(PsError.SyntaxError);
            }

            return unchecked((byte)v);
        }

        internal static bool IsWhitespace(int u)
        {
            if (u == SpaceChar) return true;
            // The range test admits 0 to 13 and then keeps only NUL, TAB, LF, FF and CR, so byte
            // 11 is not whitespace.
            if (u >= NullChar && u < (CarriageReturn + 1) && (u >= FormFeed || u == TabChar || u == LineFeed || u == NullChar)) return true;
            return false;
        }

        /// <summary>
        /// Advances past whitespace (the IsWhitespace set, tested inline) and whole % comments
        /// until another byte or the end. byteCount is updated to the bytes left.
        /// </summary>
        private static unsafe byte* SkipWhitespace(byte* p, ref int byteCount)
        {
            int remainingLength;
            int c;

            remainingLength = byteCount;
            while (remainingLength != 0)
            {
                c = *p;
                if (c == SpaceChar || (c >= NullChar && c < (CarriageReturn + 1) && (c >= FormFeed || c == TabChar || c == LineFeed || c == NullChar)))
                {
                    p++;
                    remainingLength--;
                    continue;
                }
                if (c != PercentSign)
                {
                    break;
                }
                p = SkipComment(p, ref remainingLength);
            }
            byteCount = remainingLength;
            return p;
        }

        /// <summary>
        /// p must point at the %, and byteCount must be at least 1. The % and the rest of the line
        /// are skipped, including one terminator (LF, FF, CR or CR LF), or everything up to the end
        /// of input.
        /// </summary>
        private static unsafe byte* SkipComment(byte* p, ref int byteCount)
        {
            int remainingLength;
            int c;

            p++;
            remainingLength = byteCount - 1;
            while (remainingLength != 0)
            {
                remainingLength--;
                c = *p;
                p++;
                if (c == FormFeed || c == LineFeed)
                {
                    break;
                }
                if (c == CarriageReturn)
                {
                    if (remainingLength == 0 || *p != LineFeed)
                    {
                        break;
                    }
                    p++;
                    remainingLength--;
                    break;
                }
            }
            byteCount = remainingLength;
            return p;
        }
        #endregion
    }
}
