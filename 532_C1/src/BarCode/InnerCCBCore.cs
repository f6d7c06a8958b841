/*
 * Encodes a string of element data into a packed bit stream, pads it to the smallest data capacity
 * for the chosen column count, and passes the bytes to the MicroPDF417 base for symbol building.
 * CCB_Value checks the input against an allowed character set and keeps both the string and its
 * byte form. CodeConv runs GenerateBinaryString first, which writes a method prefix (date/lot, AI
 * 90 or plain) and then compacts the remaining bytes in numeric, alphanumeric, ISO646 or alpha
 * mode, all through PutBits into _binaryString. Capacity lookups in GetPurposeSymbolSize also
 * store the row count, so the symbol version set afterwards depends on that run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.BarCode
{
    #region CCB[Core] Class
    internal class InnerCCBCore : InnerMicroPDF417Core
    {
        #region Field

        /// <summary>
        /// Characters that alphanumeric mode cannot encode; meeting one there latches to ISO646
        /// mode, and in ISO646 mode the length of runs free of them decides when to latch back out.
        /// </summary>
        private const string ONLY_ISO646 = "abcdefghijklmnopqrstuvwxyz!\"%&'()+:;<=>?_ ";
        /// <summary>
        /// The compaction loops compare against the literal 0xf1 for FNC1; in numeric pairs it
        /// counts as the value 10.
        /// </summary>
        protected const byte FNC1 = 0xf1;

        private string _ccbValue;
        /// <summary>
        /// Byte form that general compaction reads; GenerateBinaryString may replace it with a copy
        /// that has a separator inserted.
        /// </summary>
        private byte[] _ccbSymbol;
        /// <summary>
        /// Only 2, 3 and 4 have capacity tables in GetPurposeSymbolSize and widths in
        /// ComponentWidth; any other value gives capacity 0 and width 0.
        /// </summary>
        private int _symbolColumn;
        /// <summary>
        /// Overwritten by GetPurposeSymbolSize with the row count of the chosen capacity, so 11
        /// holds only until the first size lookup.
        /// </summary>
        private int _symbolRow = 11;
        /// <summary>
        /// Current compaction mode, shared by both compaction loops and GeneratePad, so the mode
        /// left by the AI 90 data carries over into the data that follows and into padding.
        /// </summary>
        private ENC_MODE _encMode;
        /// <summary>
        /// Output bits packed most significant first, 16 per element; 197 elements cap the stream
        /// at 3152 bits before PutBits throws.
        /// </summary>
        private int[] _binaryString;
        /// <summary>
        /// Bits written so far; both the write position for PutBits and the fill level compared
        /// against symbol capacity.
        /// </summary>
        private int _putBitsCount;
        #endregion

        #region Properties

        public int Column { get { return _symbolColumn; } set { _symbolColumn = value; } }
        /// <summary>
        /// Meaningful only after a capacity lookup has run during code generation.
        /// </summary>
        public int Row { get { return _symbolRow; } }
        public string CCB_Value
        {
            get { return _ccbValue; }
            set
            {
                // Null becomes empty, which passes the pattern and gives an empty byte array.
                if (value == null)
                {
                    value = string.Empty;
                }
                // Allows letters, digits, the listed punctuation, space and U+2000, which the
                // encoder treats as the separator between element strings; any other character
                // raises BadValue and leaves the previous value and bytes unchanged.
                string regPattern = @"^[A-Za-z0-9!""%&'()+:;<=>?_ *,-./" + '\u2000'.ToString() + @"]*$";

                if (Regex.IsMatch(value, regPattern))
                {
                    _ccbSymbol = InnerBarCodeBase.StringToByteArray(value, Encoding);
                    this._ccbValue = value;
                    return;
                }
                throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
            }
        }

        /// <summary>
        /// Fixed widths for 2, 3 and 4 columns; 0 for any other count.
        /// </summary>
        public int ComponentWidth
        {
            get
            {
                switch (_symbolColumn)
                {
                    case 2: return 57;
                    case 3: return 84;
                    case 4: return 101;
                    default: return 0;
                }
            }
        }

        #endregion

        #region Architecture
        /// <summary>
        /// GenerateBinaryString does not set the bit buffer, bit count or mode itself, so it
        /// continues from the empty buffer, zero count and numeric mode set here.
        /// </summary>
        public InnerCCBCore()
        {
            _binaryString = new int[197];
            _putBitsCount = 0;
            _encMode = ENC_MODE.Numeric;
            _symbolColumn = 4;
            SegmentCount = 0;
            SegmentIndex = 0;
            OptionInformation = string.Empty;
            LinkageStatus = Linkage.L920;
            CompactionMode = MicroPDF417SymbolCompactionMode.ByteCompactionMode;
        }
        #endregion

        #region Override Method

        internal override void CodeConv()
        {
            // Must run first: it fills the bits and, through GetPurposeSymbolSize, sets
            // _symbolRow, which the symbol version on the next lines depends on.
            GenerateBinaryString();
            Value = ConvertBinaryString(_binaryString, _putBitsCount);
            SymbolVersion = GetCustomSymbolVersion(_symbolColumn, _symbolRow);
            base.CodeConv();
        }

        #endregion

        /// <summary>
        /// Unpacks each 16-bit element high byte first and stops once putBits bits are covered, so
        /// the byte count is putBits rounded up to a multiple of 8; for 20 bits it emits element 0
        /// high, element 0 low, then element 1 high, three bytes.
        /// </summary>
        private object ConvertBinaryString(int[] binaryString, int putBits)
        {
            var result = new List<byte>();
            var putbitsCount = putBits;
            for (int i = 0; i < binaryString.Length; ++i)
            {
                if (putbitsCount > 0)
                {
                    result.Add((byte)((0xff00 & binaryString[i]) >> 8));
                    putbitsCount -= 8;
                }
                // Lets an odd byte count end after a high byte without emitting the unused low
                // byte.
                if (putbitsCount <= 0)
                {
                    break;
                }
                result.Add((byte)(0x00ff & binaryString[i]));
                putbitsCount -= 8;
            }
            return result.ToArray();
        }

        /// <summary>
        /// startPos counts input characters already consumed by the prefix method, and general
        /// compaction resumes there. The two prefix patterns both start at the beginning and need a
        /// leading 1 or 9 respectively, so at most one of them matches; when neither writes bits, a
        /// single 0 marks plain encoding.
        /// </summary>
        public void GenerateBinaryString()
        {
            string strVal = this._ccbValue;
            var startPos = 0;
            // Matches 11 or 17 plus six digits (YYMMDD), or just 10, optionally followed by a 10
            // element whose data runs up to the next separator.
            var dateDataPattern = @"^(?<DateAI>(((?<ProductDate>11)|(?<ExpireDate>17))[0-9]{6}|(?<NoDate>10)))(?<LotNumber>(10)[^" + '\u2000' + @"]+)?";
            Match m = null;
            if ((m = Regex.Match(strVal, dateDataPattern)).Success)
            {
                var WholeDate = m.Groups["DateAI"].Value;
                var ProductDate = m.Groups["ProductDate"].Value;
                var ExpireDate = m.Groups["ExpireDate"].Value;
                var NoDate = m.Groups["NoDate"].Value;
                var LotNumber = m.Groups["LotNumber"].Value;

                // Two-bit prefix 10 selects the date/lot method.
                PutBits(2, 2);
                if (!string.IsNullOrEmpty(ProductDate) || !string.IsNullOrEmpty(ExpireDate))
                {
                    startPos += 2;
                    var YearValue = int.Parse(WholeDate.Substring(startPos, 2));
                    var MonthValue = int.Parse(WholeDate.Substring(startPos + 2, 2));
                    var DateValue = int.Parse(WholeDate.Substring(startPos + 4, 2));
                    // Packs YYMMDD as YY*384+(MM-1)*32+DD in 16 bits; for 11230415 that is
                    // 23*384+3*32+15 = 8943.
                    var SumValue = YearValue * 384 + (MonthValue - 1) * 32 + DateValue;
                    PutBits(SumValue, 16);
                    startPos += 6;
                    // One flag bit: 0 for an 11 date, 1 for a 17 date.
                    PutBits(string.IsNullOrEmpty(ProductDate) ? 1 : 0, 1);
                }
                else if (!string.IsNullOrEmpty(NoDate))
                {
                    // Without a date, a further 11 follows the 10 prefix and the leading 10 counts
                    // as consumed.
                    PutBits(3, 2);
                    startPos += 2;
                }

                // After a date with a lot, only the lot's 10 is skipped so the lot characters are
                // compacted next; after a date with no lot, a separator is inserted into the byte
                // copy at startPos, so compaction begins with it.
                if (!string.IsNullOrEmpty(LotNumber) && string.IsNullOrEmpty(NoDate))
                {
                    startPos += 2;
                }
                else if (!string.IsNullOrEmpty(ProductDate) || !string.IsNullOrEmpty(ExpireDate))
                {
                    this._ccbSymbol = InnerBarCodeBase.StringToByteArray(strVal.Insert(startPos, '\u2000'.ToString()), Encoding);
                }
            }

            // Matches 90, an optional 1 to 3 digit count without leading zero, one uppercase
            // letter, then characters from 0-9, A-Z and *,-./; the match ends at the first other
            // character, such as the separator.
            var ai90Pattern = @"^(?<AI90>90)(?<AI90Data>(?<Numeric>[1-9][0-9]?[0-9]?)?(?<UpperCase>[A-Z])[0-9A-Z\*,-./]*)";
            if ((m = Regex.Match(strVal, ai90Pattern)).Success)
            {
                var AI90Data = m.Groups["AI90Data"].Value;
                // Two-bit prefix 11 selects the AI 90 method.
                PutBits(3, 2);
                startPos += 2;
                int? NumericCount = m.Groups["Numeric"].Value != string.Empty ? int.Parse(m.Groups["Numeric"].Value) : 0;
                char? UpperCase = m.Groups["UpperCase"].Value[0];
                var AI90DataHeader = m.Groups["Numeric"].Value + m.Groups["UpperCase"].Value;

                // The mode chosen for the data after the count and letter is signalled as 10 for
                // numeric, 0 for alphanumeric or 11 for alpha.
                var AI90EncType = GetAI90EncodationScheme(AI90Data.Substring(AI90DataHeader.Length, AI90Data.Length - AI90DataHeader.Length));

                switch (AI90EncType)
                {
                    case ENC_MODE.Numeric: PutBits(2, 2); break;
                    case ENC_MODE.Alphanumeric: PutBits(0, 1); break;
                    case ENC_MODE.Alpha: PutBits(3, 2); break;
                }

                // The following element is signalled as 0 for none or any element other than 21
                // and 8004, 10 for 21 and 11 for 8004.
                AIFollowAI90 PurposeAI = GetPurposeAIFollowedAI90(strVal, m.Value);

                switch (PurposeAI)
                {
                    case AIFollowAI90.None:
                    case AIFollowAI90.Other: PutBits(0, 1); break;
                    case AIFollowAI90.AI21: PutBits(2, 2); break;
                    case AIFollowAI90.AI8004: PutBits(3, 2); break;
                }
                var UCValue = GetSpecialUpperCaseValue(UpperCase.Value);
                // The short form (5-bit count, 4-bit letter index) is used only when the count is
                // below 31 and the letter is in the 16-letter table; otherwise 11111, a 10-bit
                // count and the letter's 5-bit offset from A. E.g. 9012N gives 01100 0111; 905A
                // gives 11111 0000000101 00000.
                if (NumericCount >= 31 || UCValue == -1)
                {
                    PutBits(31, 5);
                    PutBits(NumericCount.Value, 10);
                    PutBits(UpperCase.Value - 'A', 5);
                }
                else
                {
                    PutBits(NumericCount.Value, 5);
                    PutBits(UCValue, 4);
                }

                startPos += AI90DataHeader.Length;
                _encMode = AI90EncType;
                // The rest of the AI 90 match after the count and letter.
                var remain = strVal.Substring(startPos, m.Length - startPos);
                bool AI90Null = false;
                if (!string.IsNullOrEmpty(remain))
                {
                    // When a separator follows, it is appended so the AI 90 pass compacts it, and
                    // startPos moves past the real one; in alpha mode with nothing following, one
                    // is appended too, and startPos-- cancels the count for a character the input
                    // lacks.
                    if (PurposeAI != AIFollowAI90.None)
                    {
                        remain += '\u2000'.ToString();
                    }
                    else
                    {
                        if (_encMode == ENC_MODE.Alpha)
                        {
                            remain += '\u2000'.ToString();
                            startPos--;
                        }
                    }
                    byte[] dataBytes = InnerBarCodeBase.StringToByteArray(remain, Encoding);
                    var purposeSymbolSize = 0;
                    // The last argument is true when the match covers the whole input, which lets
                    // the alpha pass drop a final separator that would not fit.
                    AI90Null = GeneralPurposeDataCompactionAI90(0, dataBytes, ref purposeSymbolSize, strVal.Equals(m.Value));
                    startPos += remain.Length;
                }
                else
                {
                    // Empty data after the header counts as an absorbed separator, and a following
                    // separator is stepped over directly.
                    AI90Null = true;
                    if (PurposeAI != AIFollowAI90.None)
                    {
                        startPos++;
                    }
                }

                if (PurposeAI == AIFollowAI90.AI21 || PurposeAI == AIFollowAI90.AI8004)
                {
                    // The method flag already encodes 21 or 8004, so their digits are skipped; if
                    // the separator was absorbed, one is inserted into the byte copy after the AI
                    // digits, and compaction resumes in numeric mode.
                    startPos += PurposeAI == AIFollowAI90.AI21 ? 2 : 4;
                    if (AI90Null)
                        _ccbSymbol = InnerBarCodeBase.StringToByteArray(strVal.Insert(startPos, '\u2000'.ToString()), Encoding);
                    _encMode = ENC_MODE.Numeric;
                }
                else if (AI90Null && PurposeAI != AIFollowAI90.None)
                {
                    // For another following element, a separator absorbed without bits is stepped
                    // back onto so general compaction encodes it.
                    --startPos;
                }
            }

            var puroposeSymbolSize2 = 0;
            // No prefix method wrote bits, so a single 0 bit marks plain general-purpose encoding.
            if (_putBitsCount == 0) PutBits(0, 1);
            // The size is set only when the last byte is a lone digit in numeric mode; otherwise
            // it stays 0 and GeneratePad looks it up.
            GeneralPurposeDataCompaction(startPos, _ccbSymbol, ref puroposeSymbolSize2);
            GeneratePad(puroposeSymbolSize2);
        }

        /// <summary>
        /// Maps the 16 letters allowed in the short AI 90 header to 0-15; any other letter gives
        /// -1, which forces the long form.
        /// </summary>
        private int GetSpecialUpperCaseValue(char UpperCase)
        {
            var result = -1;
            switch (UpperCase)
            {
                case 'B': result = 0; break;
                case 'D': result = 1; break;
                case 'H': result = 2; break;
                case 'I': result = 3; break;
                case 'J': result = 4; break;
                case 'K': result = 5; break;
                case 'L': result = 6; break;
                case 'N': result = 7; break;
                case 'P': result = 8; break;
                case 'Q': result = 9; break;
                case 'R': result = 10; break;
                case 'S': result = 11; break;
                case 'T': result = 12; break;
                case 'V': result = 13; break;
                case 'W': result = 14; break;
                case 'Z': result = 15; break;
            }
            return result;
        }

        /// <summary>
        /// Only the separator (U+2000, 8192) right after the AI 90 match marks a following element;
        /// its next digits decide 21 or 8004, anything else after it is Other. No separator, or a
        /// match spanning the whole input, gives None.
        /// </summary>
        private AIFollowAI90 GetPurposeAIFollowedAI90(string strVal, string AI90FullStr)
        {
            var AI90Pos = AI90FullStr.Length;
            if (AI90FullStr.Equals(strVal))
            {
                return AIFollowAI90.None;
            }
            if (strVal[AI90Pos] == 8192)
            {
                if ((strVal.Length - AI90Pos - 1) >= 2 && strVal.Substring(AI90Pos + 1, 2) == "21")
                    return AIFollowAI90.AI21;
                else if ((strVal.Length - AI90Pos - 1) >= 4 && strVal.Substring(AI90Pos + 1, 4) == "8004")
                    return AIFollowAI90.AI8004;
                else
                    return AIFollowAI90.Other;
            }
            else
            {
                return AIFollowAI90.None;
            }
        }

        /// <summary>
        /// Kind of element after the AI 90 data; selects the 1 or 2 flag bits written after the
        /// mode bits.
        /// </summary>
        private enum AIFollowAI90
        {
            None,
            Other,
            AI21,
            AI8004
        }

        /// <summary>
        /// Any of *,-./ forces alphanumeric at once; otherwise more letters than digits gives
        /// alpha, and a tie or more digits gives numeric, so "AB1" is alpha, "A1" and an empty
        /// string are numeric.
        /// </summary>
        private ENC_MODE GetAI90EncodationScheme(string ai90Str)
        {
            var AlphaOnlySpecialValue = new List<char>(new char[] { '*', ',', '-', '.', '/' });
            var AlphaCount = 0;
            var NumCount = 0;
            foreach (var item in ai90Str)
            {
                if (AlphaOnlySpecialValue.Contains(item))
                {
                    return ENC_MODE.Alphanumeric;
                }
                else if (item >= 'A' && item <= 'Z')
                {
                    AlphaCount++;
                }
                else if (item >= '0' && item <= '9')
                {
                    NumCount++;
                }
            }
            return AlphaCount > NumCount ? ENC_MODE.Alpha : ENC_MODE.Numeric;
        }

        /// <summary>
        /// Walks data from pos, writing codes through PutBits and changing _encMode with latch
        /// codes; a latch does not advance pos, so the same byte is read again in the new mode. In
        /// alphanumeric and ISO646 modes, bytes outside the mode's tables are skipped with no bits.
        /// </summary>
        private void GeneralPurposeDataCompaction(int pos, byte[] data, ref int purposeSymbolSize)
        {
            while ((data.Length - pos) > 0)
            {
                byte ch = data[pos];
                switch (_encMode)
                {
                    case ENC_MODE.Numeric:
                        if ((data.Length - pos) == 1)
                        {
                            if (IsNumeric(ch) && ch != 0xf1)
                            {
                                purposeSymbolSize = GetPurposeSymbolSize(_symbolColumn, _putBitsCount);
                                var availableBits = purposeSymbolSize - _putBitsCount;

                                // With 4-6 bits left, writes digit+1 in 4 bits and zero-fills to
                                // capacity ('7' gives 1000); with 7 or more, pairs the digit with
                                // FNC1 as 11*d+10+8 ('7' gives 95); with 0-3 left, the capacity is
                                // looked up again for 4 more bits, which picks the next larger
                                // size, and the 7-bit form is used.
                                if (availableBits >= 4 && availableBits <= 6)
                                {
                                    var val = ch - 48 + 1;
                                    PutBits(val, 4);
                                    PutBits(0, availableBits - 4);
                                }
                                else if (availableBits >= 7)
                                {
                                    var val = 11 * (ch - 48) + 10 + 8;
                                    PutBits(val, 7);
                                }
                                else
                                {
                                    purposeSymbolSize = GetPurposeSymbolSize(_symbolColumn, _putBitsCount + 4);
                                    var val = 11 * (ch - 48) + 10 + 8;
                                    PutBits(val, 7);
                                }
                                pos++;
                            }
                            else
                            {
                                // Latch 0000 to alphanumeric; a lone final FNC1 also lands here
                                // and alphanumeric then encodes it as 01111.
                                PutBits(0, 4);
                                _encMode = ENC_MODE.Alphanumeric;
                            }
                        }
                        else
                        {
                            // Two numeric bytes, at most one of them FNC1, pack as 11*v1+v2+8 in 7
                            // bits with FNC1 as 10; "12" gives 21 and "1"+FNC1 gives 29. The
                            // largest allowed pair gives 127, while two FNC1 would give 128, which
                            // does not fit.
                            if (IsNumeric(ch) && IsNumeric(data[pos + 1]) && (ch != 0xf1 || data[pos + 1] != 0xf1))
                            {
                                int val1;
                                if (ch == 0xf1) val1 = 10;
                                else val1 = ch - 48;

                                pos++;
                                ch = data[pos];

                                int val2;
                                if (ch == 0xf1) val2 = 10;
                                else val2 = ch - 48;

                                pos++;

                                int sum = 11 * val1 + val2 + 8;

                                PutBits(sum, 7);
                            }
                            else
                            {
                                PutBits(0, 4);
                                _encMode = ENC_MODE.Alphanumeric;
                            }
                        }
                        break;

                    case ENC_MODE.Alphanumeric:
                        if (ch == 0xf1)
                        {
                            // FNC1 writes 01111 and returns to numeric mode.
                            PutBits(15, 5);
                            _encMode = ENC_MODE.Numeric;
                            pos++;
                        }
                        else if (ch >= '0' && ch <= '9')
                        {
                            // Scans the run of digits and FNC1 from pos; six or more, or four or
                            // more reaching the end, latch to numeric with 000. Shorter runs
                            // encode each digit alone as d+5 in 5 bits, so '0' gives 5.
                            var ptr = pos + 1;
                            for (; ptr < data.Length && IsNumeric(data[ptr]); ptr++) ;
                            if ((ptr - pos) >= 6 || ((ptr - pos) >= 4 && ptr == data.Length))
                            {
                                PutBits(0, 3);
                                _encMode = ENC_MODE.Numeric;
                            }
                            else
                            {
                                PutBits((ch - 48 + 5), 5);
                                pos++;
                            }
                        }
                        else if (ch >= 'A' && ch <= 'Z')
                        {
                            // A to Z become 32 to 57 in 6 bits.
                            PutBits((ch - 65 + 32), 6);
                            pos++;
                        }
                        else if (ONLY_ISO646.IndexOf((char)ch) != -1)
                        {
                            // 00100 latches into ISO646 mode; the byte is reread there.
                            PutBits(4, 5);
                            _encMode = ENC_MODE.ISO646;
                        }
                        else
                        {
                            // *,-./ become 58 to 62 in 6 bits; bytes in no table are dropped.
                            var charPos = "*,-./".IndexOf((char)ch);
                            if (charPos != -1)
                            {
                                PutBits((charPos + 58), 6);
                            }
                            pos++;
                        }
                        break;

                    case ENC_MODE.ISO646:
                        if (IsNumeric(ch))
                        {
                            // A run of at least four digits or FNC1 extends the scan over
                            // characters that need no ISO646; reaching the end or spanning more
                            // than 10 latches to numeric with 000. The break leaves the switch, so
                            // the byte is reread in numeric mode.
                            var ptr = pos + 1;
                            for (; ptr < data.Length && IsNumeric(data[ptr]); ptr++) ;
                            if ((ptr - pos) >= 4)
                            {
                                for (; ptr < data.Length && ONLY_ISO646.IndexOf((char)data[ptr]) == -1; ptr++) ;
                                if (ptr == data.Length || (ptr - pos) > 10)
                                {
                                    PutBits(0, 3);
                                    _encMode = ENC_MODE.Numeric;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // More than 10 characters before the next ISO646-only character
                            // latches to alphanumeric, using the same 00100 code that latched into
                            // ISO646.
                            var ptr = pos;
                            for (; ptr < data.Length && ONLY_ISO646.IndexOf((char)data[ptr]) == -1; ptr++) ;
                            if ((ptr - pos) > 10)
                            {
                                PutBits(4, 5);
                                _encMode = ENC_MODE.Alphanumeric;
                                break;
                            }
                        }
                        if (ch == 0xf1)
                        {
                            PutBits(15, 5);
                            _encMode = ENC_MODE.Numeric;
                            pos++;
                        }
                        else if (ch >= '0' && ch <= '9')
                        {
                            PutBits(ch - 48 + 5, 5);
                            pos++;
                        }
                        else if (ch >= 'A' && ch <= 'Z')
                        {
                            // A to Z become 64 to 89 and a to z become 90 to 115, each in 7 bits.
                            PutBits(ch - 65 + 64, 7);
                            pos++;
                        }
                        else if (ch >= 'a' && ch <= 'z')
                        {
                            PutBits(ch - 97 + 90, 7);
                            pos++;
                        }
                        else
                        {
                            // Listed punctuation becomes 232 plus its index in 8 bits, '!' giving
                            // 232 and space 252; unlisted bytes are dropped.
                            var charPos = "!\"%&'()*+,-./:;<=>?_ ".IndexOf((char)ch);
                            if (charPos != -1)
                            {
                                PutBits(charPos + 232, 8);
                            }
                            pos++;
                        }
                        break;

                }
            }
        }

        /// <summary>
        /// AI 90 variant with the same numeric and alphanumeric handling plus an alpha mode and no
        /// ISO646 case. Returns true when the final byte is an FNC1 met alone in numeric mode and
        /// dropped without bits, telling the caller the separator was absorbed.
        /// </summary>
        private bool GeneralPurposeDataCompactionAI90(int pos, byte[] data, ref int purposeSymbolSize, bool allIsAI90Element)
        {
            var AI90Null = false;
            while ((data.Length - pos) > 0)
            {
                byte ch = data[pos];
                switch (_encMode)
                {
                    case ENC_MODE.Numeric:
                        if ((data.Length - pos) == 1)
                        {
                            if (IsNumeric(ch) && ch != 0xf1)
                            {
                                purposeSymbolSize = GetPurposeSymbolSize(_symbolColumn, _putBitsCount);
                                var availableBits = purposeSymbolSize - _putBitsCount;

                                if (availableBits >= 4 && availableBits <= 6)
                                {
                                    var val = ch - 48 + 1;
                                    PutBits(val, 4);
                                    PutBits(0, availableBits - 4);
                                }
                                else if (availableBits >= 7)
                                {
                                    var val = 11 * (ch - 48) + 10 + 8;
                                    PutBits(val, 7);
                                }
                                else
                                {
                                    purposeSymbolSize = GetPurposeSymbolSize(_symbolColumn, _putBitsCount + 4);
                                    var val = 11 * (ch - 48) + 10 + 8;
                                    PutBits(val, 7);
                                }
                                pos++;
                            }
                            else if (ch == 0xf1)
                            {
                                // A lone final FNC1 writes nothing here and is only reported
                                // through the return value.
                                AI90Null = true;
                                pos++;
                            }
                            else
                            {
                                PutBits(0, 4);
                                _encMode = ENC_MODE.Alphanumeric;
                            }
                        }
                        else
                        {
                            if (IsNumeric(ch) && IsNumeric(data[pos + 1]) && (ch != 0xf1 || data[pos + 1] != 0xf1))
                            {
                                int val1;
                                if (ch == 0xf1) val1 = 10;
                                else val1 = ch - 48;

                                pos++;
                                ch = data[pos];

                                int val2;
                                if (ch == 0xf1) val2 = 10;
                                else val2 = ch - 48;

                                pos++;

                                int sum = 11 * val1 + val2 + 8;

                                PutBits(sum, 7);
                            }
                            else
                            {
                                PutBits(0, 4);
                                _encMode = ENC_MODE.Alphanumeric;
                            }
                        }
                        break;

                    case ENC_MODE.Alphanumeric:
                        if (ch == 0xf1)
                        {
                            PutBits(15, 5);
                            _encMode = ENC_MODE.Numeric;
                            pos++;
                        }
                        else if (ch >= '0' && ch <= '9')
                        {
                            var ptr = pos + 1;
                            for (; ptr < data.Length && IsNumeric(data[ptr]); ptr++) ;
                            if ((ptr - pos) >= 6 || ((ptr - pos) >= 4 && ptr == data.Length))
                            {
                                PutBits(0, 3);
                                _encMode = ENC_MODE.Numeric;
                            }
                            else
                            {
                                PutBits((ch - 48 + 5), 5);
                                pos++;
                            }
                        }
                        else if (ch >= 'A' && ch <= 'Z')
                        {
                            PutBits((ch - 65 + 32), 6);
                            pos++;
                        }
                        else if (ONLY_ISO646.IndexOf((char)ch) != -1)
                        {
                            PutBits(4, 5);
                            _encMode = ENC_MODE.ISO646;
                        }
                        else
                        {
                            var charPos = "*,-./".IndexOf((char)ch);
                            if (charPos != -1)
                            {
                                PutBits((charPos + 58), 6);
                            }
                            pos++;
                        }
                        break;
                    // Digits become ch+4, 52 to 61 in 6 bits, and A to Z become 0 to 25 in 5 bits.
                    // FNC1 writes 11111 and switches to numeric unless the whole input is AI 90
                    // and under 5 bits remain, in which case it is dropped. Other bytes are
                    // skipped without bits.
                    case ENC_MODE.Alpha:
                        if (ch >= '0' && ch <= '9') PutBits((ch + 4), 6);
                        if (ch >= 'A' && ch <= 'Z') PutBits(ch - 65, 5);
                        if (ch == 0xf1)
                        {
                            if (allIsAI90Element)
                            {
                                purposeSymbolSize = GetPurposeSymbolSize(_symbolColumn, _putBitsCount);
                                var availableBits = purposeSymbolSize - _putBitsCount;
                                if (availableBits < 5)// fewer than 5 bits left
                                {
                                    pos++;// skip this FNC1
                                    continue;
                                }
                            }
                            PutBits(31, 5);
                            _encMode = ENC_MODE.Numeric;
                        }
                        pos++;
                        break;
                }
            }
            return AI90Null;
        }

        /// <summary>
        /// Fills from the bit count up to capacity. Numeric mode first writes a 0000 latch (or
        /// zeros if under 4 bits) and moves to alphanumeric; after that 00100 repeats, ending with
        /// 0010, 001 or zeros. E.g. numeric with 15 bits left gives 0000 00100 00100 0.
        /// </summary>
        private void GeneratePad(int purposeSymbolSize)
        {
            var availableBits = 0;

            if (purposeSymbolSize == 0)
            {
                // 0 means no capacity has been chosen yet; the lookup also stores _symbolRow.
                purposeSymbolSize = GetPurposeSymbolSize(_symbolColumn, _putBitsCount);
            }
            availableBits = purposeSymbolSize - _putBitsCount;
            if (availableBits > 0)
            {
                while (availableBits > 0)
                {
                    if (_encMode == ENC_MODE.Numeric)
                    {
                        _encMode = ENC_MODE.Alphanumeric;
                        if (availableBits >= 4)
                        {
                            PutBits(0, 4);
                            availableBits -= 4;

                        }
                        else
                        {
                            PutBits(0, availableBits);
                            availableBits = 0;
                        }
                    }
                    else
                    {
                        if (availableBits >= 5)
                        {
                            PutBits(4, 5);
                            availableBits -= 5;
                        }
                        else if (availableBits == 4)
                        {
                            PutBits(2, 4);
                            availableBits -= 4;
                        }
                        else if (availableBits == 3)
                        {
                            PutBits(1, 3);
                            availableBits -= 3;
                        }
                        else
                        {
                            PutBits(0, availableBits);
                            availableBits = 0;
                        }

                    }

                }
            }
        }

        /// <summary>
        /// The checks run from largest to smallest and the last true one wins, so the result is the
        /// smallest capacity at or above putBitsCount and _symbolRow gets its rows; 3 columns with
        /// 100 bits gives 112 and 10 rows. Above the largest throws TooBigValue; an unlisted column
        /// gives 0 and leaves the row.
        /// </summary>
        private int GetPurposeSymbolSize(int symbolColumn, int putBitsCount)
        {
            var result = 0;
            switch (symbolColumn)
            {
                case 2:
                    if (putBitsCount > 336) throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
                    if (putBitsCount <= 336) { result = 336; this._symbolRow = 26; }
                    if (putBitsCount <= 296) { result = 296; this._symbolRow = 23; }
                    if (putBitsCount <= 256) { result = 256; this._symbolRow = 20; }
                    if (putBitsCount <= 208) { result = 208; this._symbolRow = 17; }
                    if (putBitsCount <= 160) { result = 160; this._symbolRow = 14; }
                    if (putBitsCount <= 104) { result = 104; this._symbolRow = 11; }
                    if (putBitsCount <= 56) { result = 56; this._symbolRow = 8; }
                    break;
                case 3:
                    if (putBitsCount > 768) throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
                    if (putBitsCount <= 768) { result = 768; this._symbolRow = 44; }
                    if (putBitsCount <= 648) { result = 648; this._symbolRow = 38; }
                    if (putBitsCount <= 536) { result = 536; this._symbolRow = 32; }
                    if (putBitsCount <= 416) { result = 416; this._symbolRow = 26; }
                    if (putBitsCount <= 304) { result = 304; this._symbolRow = 20; }
                    if (putBitsCount <= 208) { result = 208; this._symbolRow = 15; }
                    if (putBitsCount <= 152) { result = 152; this._symbolRow = 12; }
                    if (putBitsCount <= 112) { result = 112; this._symbolRow = 10; }
                    if (putBitsCount <= 72) { result = 72; this._symbolRow = 8; }
                    if (putBitsCount <= 32) { result = 32; this._symbolRow = 6; }
                    break;
                case 4:
                    if (putBitsCount > 1184) throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
                    if (putBitsCount <= 1184) { result = 1184; this._symbolRow = 44; }
                    if (putBitsCount <= 1016) { result = 1016; this._symbolRow = 38; }
                    if (putBitsCount <= 840) { result = 840; this._symbolRow = 32; }
                    if (putBitsCount <= 672) { result = 672; this._symbolRow = 26; }
                    if (putBitsCount <= 496) { result = 496; this._symbolRow = 20; }
                    if (putBitsCount <= 352) { result = 352; this._symbolRow = 15; }
                    if (putBitsCount <= 264) { result = 264; this._symbolRow = 12; }
                    if (putBitsCount <= 208) { result = 208; this._symbolRow = 10; }
                    if (putBitsCount <= 152) { result = 152; this._symbolRow = 8; }
                    if (putBitsCount <= 96) { result = 96; this._symbolRow = 6; }
                    if (putBitsCount <= 56) { result = 56; this._symbolRow = 4; }
                    break;
            }
            return result;
        }

        private bool IsNumeric(byte ch)
        {
            // FNC1 counts as numeric, so digit runs and pairs include it.
            return (ch >= '0' && ch <= '9') || ch == 0xf1;
        }

        /// <summary>
        /// Writes the low len bits of val most significant first at _putBitsCount, splitting across
        /// 16-bit elements. Bits are ORed in, so the target bits must be zero and val must fit in
        /// len bits. The count is raised before writing.
        /// </summary>
        private void PutBits(int val, int len)
        {
            int indexMin = _putBitsCount / 16;
            int col = _putBitsCount % 16;
            int availableBits = 16 - col;
            _putBitsCount += len;


            while (len > 0)
            {
                // Trace: at count 14, writing 101 in 3 bits puts 5>>1 = 10 in the last two bits of
                // element 0, then (5<<15)&0xffff = 0x8000 puts the final 1 at the top of element
                // 1.
                var gap = len - availableBits;
                // Past the 197th element the stream is too long for the buffer and TooBigValue is
                // thrown.
                if (indexMin >= _binaryString.Length)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
                }
                _binaryString[indexMin] |= ((gap < 0 ? (val << -gap) : (val >> gap)) & 0xffff);
                len -= availableBits;
                availableBits = 16;
                indexMin++;
            }

        }

        /// <summary>
        /// Alpha mode is reached only through the AI 90 encodation choice.
        /// </summary>
        private enum ENC_MODE
        {
            Numeric,
            Alphanumeric,
            ISO646,
            Alpha
        }

    }
    #endregion
}
