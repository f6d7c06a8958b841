/*
 * Turns the barcode text into the packed data bits of a MicroPDF417 symbol and hands them to the
 * base encoder as bytes. Value checks the text against a fixed character set and keeps a byte copy
 * of it. Build calls ParseGs1Data, which first looks for a leading date/lot GS1 AI group or an AI
 * 90 group and writes compact header bits for it. It then encodes the rest byte by byte through a
 * state machine over numeric, text, punctuation and mixed submodes, and finally pads up to the
 * smallest capacity of the chosen version. StoreCodeword is the only method that writes the bit
 * buffer, and GetArray8 picks both the capacity and the row count that RowCount reports, so
 * SymbolVersion and Value must be set before Build.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using C1.BarCode;

/// <summary>
/// MicroPDF417 encoder that compacts the barcode data into codeword bits.
/// </summary>
internal class MicroPdf417Encoder : MicroPdf417Encoder2
{
    #region Public methods

    /// <summary>
    /// The barcode string.
    /// </summary>
    public string Value
    {
        get { return _text; }
        set
        {
            // A null value is treated as empty, which the pattern accepts, so the byte copy
            // becomes empty rather than failing.
            if (value == null)
            {
                value = string.Empty;
            }

            const string regex = "^[A-Za-z0-9!\"%&'()+:;<=>?_ *,-./\u2000]*$";

            if (Regex.IsMatch(value, regex))
            {
                // The byte form is what the submode encoders read, while _text is kept for the
                // regex matching in ParseGs1Data; both are replaced only on a match, so a rejected
                // value throws and leaves the previous ones in place.
                _byteMessage = BarCodeBase.m_a(value, base.p_a);
                _text = value;
            }
            else
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
            }

        }
    }

    /// <summary>
    /// Selects the capacity table in GetArray8 and the DataCodewordCount entry; only 2, 3 and 4
    /// have entries, and the constructor defaults to 4.
    /// </summary>
    public int SymbolVersion
    {
        get { return _version; }
        set { _version = value; }
    }

    /// <summary>
    /// Set only as a side effect of GetArray8 during Build, so it reads the field's initial 11
    /// until the first Build.
    /// </summary>
    public int RowCount
    {
        get { return _rowCount; }
    }

    /// <summary>
    /// Fixed per version; any version other than 2, 3 or 4 yields 0.
    /// </summary>
    public int DataCodewordCount
    {
        get
        {
            switch (_version)
            {
                case 2:
                    return 57;
                case 3:
                    return 84;
                case 4:
                    return 101;
                default:
                    return 0;
            }
        }
    }

    #endregion

    #region Private methods

    public MicroPdf417Encoder()
    {
        // The buffer holds 16 bits per int, 3152 bits in all, which is more than the largest
        // capacity (1184 bits) in GetArray8.
        _codewords = new int[197];
        _codewordCount = 0;
        _subMode = EncodingMode.Numeric;
        _version = 4;
        this.av = 0;
        this.au = 0;
        this.ax = string.Empty;
        this.ay = CodeSet.b;
        this.at = MicroPDF417SymbolCompactionMode.ByteCompactionMode;
    }

    /// <summary>
    /// Order matters: ParseGs1Data fills the bit buffer and, through GetArray8, sets _rowCount, and
    /// both are read by the next two lines before the base class builds the symbol.
    /// </summary>
    internal override void Build()
    {
        this.ParseGs1Data();
        // When padding ends on the chosen capacity, which is a multiple of 8 for every version,
        // the byte stream has exactly capacity/8 bytes.
        base.p_b = this.GetByteStreamFromBitArray(_codewords, _codewordCount);
        this.@as = m_w(_version, _rowCount);

        base.Build();
    }

    /// <summary>
    /// Get information in byte array
    /// </summary>
    /// <param name="vInput">Input data.</param>
    /// <param name="iInputCount">Total number of bits in the input data.</param>
    /// <returns>Byte array of data chunks.</returns>
    private object GetByteStreamFromBitArray(int[] vInput, int iInputCount)
    {
        var buffer = new List<byte>();
        // Each int gives its high byte, then its low byte, until the bit count is covered, so the
        // result has ceil(iInputCount/8) bytes. For 20 bits: high byte of int 0 (12 left), low
        // byte (4 left), high byte of int 1 (-4 left), then stop, 3 bytes. A count of 0 yields an
        // empty array.
        var bitsLeft = iInputCount;
        for (var i = 0; i < vInput.Length; i++)
        {
            if (bitsLeft > 0)
            {
                buffer.Add((byte)((vInput[i] & 65280) >> 8));
                bitsLeft -= 8;
            }

            if (bitsLeft <= 0)
            {
                break;
            }
            buffer.Add((byte)(vInput[i] & 255));
            bitsLeft -= 8;
        }

        return buffer.ToArray();
    }

    /// <summary>
    /// Encode the barcode input data.
    /// </summary>
    public void ParseGs1Data()
    {
        var input = _text;
        // position counts how much of the input the AI header logic has consumed;
        // EncodeDataRemaining starts from it, and the same index is used on _text and on
        // _byteMessage.
        var position = 0;

        // Date and lot number AIs
        var matchResult = Regex.Match(input, "^(?<DateAI>(((?<ProductDate>11)|(?<ExpireDate>17))[0-9]{6}|(?<NoDate>10)))(?<LotNumber>(10)[^\u2000]+)?");
        // Matches only when the text starts with 11 or 17 plus six digits, or with 10. The AI 90
        // pattern below needs a leading 90, so at most one of the two blocks runs, and position is
        // 0 when either one starts.
        if (matchResult.Success)
        {
            // date data AIs
            var dateAI = matchResult.Groups["DateAI"].Value;
            var productDate = matchResult.Groups["ProductDate"].Value;
            var expireDate = matchResult.Groups["ExpireDate"].Value;
            var noDate = matchResult.Groups["NoDate"].Value;
            var lotNumber = matchResult.Groups["LotNumber"].Value;
            // The two header bits 10 open the date/lot form, whatever follows.
            this.StoreCodeword(2, 2);
            if (productDate != string.Empty || expireDate != string.Empty) {
                position += 2;
                // The six digits after the two-digit AI are read as YYMMDD.
                var year = int.Parse(dateAI.Substring(position, 2));
                var month = int.Parse(dateAI.Substring(position + 2, 2));
                var day = int.Parse(dateAI.Substring(position + 4, 2));
                // Packs the date into one 16-bit value: 231215 gives 23*384 + 11*32 + 15 = 9199,
                // and the largest, 991231, gives 38399, well inside 16 bits.
                var dataCW = year * 384 + (month - 1) * 32 + day;
                this.StoreCodeword(dataCW, 16);
                position += 6;
                // One flag bit: 1 for AI 17, 0 for AI 11.
                this.StoreCodeword(productDate == string.Empty ? 1 : 0, 1);
            }
            else if (noDate != string.Empty) {
                // A lone leading 10 gets the bits 11 in place of a date, and only the two AI
                // digits are consumed.
                this.StoreCodeword(3, 2);
                position += 2;
            }

            // lot number data AIs
            if (lotNumber != string.Empty && noDate == string.Empty) {
                // With a lot number after a date, only its 10 AI is skipped, so the lot characters
                // are encoded as ordinary data.
                position += 2;
            }
            else if (!string.IsNullOrEmpty(productDate) || !string.IsNullOrEmpty(expireDate)) {
                // For a date with no lot number, a separator is inserted right after the date
                // (position 8) in the byte copy, so the remaining data starts with it; _text
                // itself is left unchanged.
                _byteMessage = BarCodeBase.m_a(input.Insert(position, "\u2000"), base.p_a);
            }
        }

        // Matches 90, an optional number 1 to 999 with no leading zero, a required uppercase
        // letter, then any run of uppercase letters, digits and *,-./.
        var comHello = Regex.Match(input, "^(?<AI90>90)(?<AI90Data>(?<Numeric>[1-9][0-9]?[0-9]?)?(?<UpperCase>[A-Z])[0-9A-Z\\*,-./]*)");
        if (comHello.Success)
        {
            var ai90Data = comHello.Groups["AI90Data"].Value;

            // Header bits 11 mark the AI 90 form.
            this.StoreCodeword(3, 2);
            position += 2;
            // The optional leading number defaults to 0 when absent.
            var firstNum = comHello.Groups["Numeric"].Value != string.Empty ? int.Parse(comHello.Groups["Numeric"].Value) : 0;
            var firstLetter = comHello.Groups["UpperCase"].Value[0];

            var comRemainder = comHello.Groups["Numeric"].Value + comHello.Groups["UpperCase"].Value;
            // comRemain is the AI 90 data after the leading number and letter, and its contents
            // choose the submode.
            var comRemain = ai90Data.Substring(comRemainder.Length, ai90Data.Length - comRemainder.Length);
            var currMode = this.GetEnableSubModeMode(comRemain);

            // Submode flag bits: 10 for numeric, a single 0 for text, 11 for mixed.
            switch (currMode)
            {
                case EncodingMode.Numeric:
                    this.StoreCodeword(2, 2);
                    break;
                case EncodingMode.Text:
                    this.StoreCodeword(0, 1);
                    break;
                case EncodingMode.Mixed:
                    this.StoreCodeword(3, 2);
                    break;
            }

            // Flag bits for what follows the AI 90 field: 0 when nothing or an unlisted AI follows
            // a separator, 10 for AI 21, 11 for AI 8004.
            var serType = GetAIPreceed90(input, comHello.Value);
            switch (serType)
            {
                case SeparatorKind.None:
                case SeparatorKind.Other:
                    this.StoreCodeword(0, 1);
                    break;
                case SeparatorKind.SerialNumber:
                    this.StoreCodeword(2, 2);
                    break;
                case SeparatorKind.ExtendedPackage:
                    this.StoreCodeword(3, 2);
                    break;
            }

            var preceeded = GetSpecialChar(firstLetter);
            // Short form, 9 bits: the number in 5 bits and the letter's 4-bit index, used only
            // when the number is below 31 and the letter is one of the 16 in GetSpecialChar.
            // Otherwise 31 is written as an escape, since numbers from 31 up could not be told
            // apart from it in 5 bits, followed by 10 bits of number and 5 bits of letter offset.
            // 12B gives 12 then 0; C alone gives 31, 0, 2 (20 bits).
            if (firstNum >= 31 || preceeded == -1)
            {
                this.StoreCodeword(31, 5);
                this.StoreCodeword(firstNum, 10);
                this.StoreCodeword(firstLetter - 65, 5);
            }
            else
            {
                this.StoreCodeword(firstNum, 5);
                this.StoreCodeword(preceeded, 4);
            }

            // position now points just past the leading number and letter.
            position += comRemainder.Length;
            this._subMode = currMode;

            // endRemainder is the rest of the matched AI 90 field; for input 9012BXYZ, position is
            // 5 and the match length 8, so it is XYZ.
            var endRemainder = input.Substring(position, comHello.Length - position);
            var isTextECI = false;
            if (!string.IsNullOrEmpty(endRemainder))
            {
                // A separator is appended so the remainder encoder sees where the field ends. When
                // one is in the input (serType not None), position later steps over it through
                // endRemainder.Length. With no following AI, it is added only in the mixed
                // submode, and position is pulled back one so the net advance still ends at the
                // end of the match.
                if (serType == SeparatorKind.None)
                {
                    if (this._subMode == EncodingMode.Mixed)
                    {
                        position--;
                        endRemainder += "\u2000";
                    }
                }
                else
                {
                    endRemainder += "\u2000";
                }

                var bytes = BarCodeBase.m_a(endRemainder, base.p_a);
                var result = 0;
                // check is true when the AI 90 field is the whole input; it lets the mixed submode
                // drop a final separator when fewer than 5 bits remain before capacity.
                var check = @input.Equals(comHello.Value);
                // The remainder's bits go straight into the shared buffer. The return value
                // reports whether the numeric submode ended on a bare trailing FNC1, and result is
                // not read again here.
                isTextECI = EncodeAi90Remainder(0, bytes, ref result, check);
                position += endRemainder.Length;
            }
            else
            {
                // With nothing after the letter, the field is handled like one ending in a bare
                // FNC1, and a following separator is stepped over.
                isTextECI = true;
                if (serType != SeparatorKind.None)
                {
                    position++;
                }
            }

            // For AI 21 or 8004, the AI digits themselves are skipped because the header bits
            // already flag them. The separator is re-inserted after them when the remainder
            // consumed its own without writing bits, and data resumes in the numeric submode.
            if (serType == SeparatorKind.SerialNumber || serType == SeparatorKind.ExtendedPackage)
            {
                position += serType == SeparatorKind.SerialNumber ? 2 : 4;
                if (isTextECI)
                {
                    _byteMessage = BarCodeBase.m_a(input.Insert(position, "\u2000"), base.p_a);
                }

                this._subMode = EncodingMode.Numeric;

            }
            else if (isTextECI && (serType != SeparatorKind.None))
            {
                // For any other following AI, position steps back one so that the separator itself
                // is encoded with the remaining data.
                position--;
            }
        }

        // Remaining data.
        var codewordLoc = 0;

        // When neither AI form matched, a single 0 bit starts the data in place of a header.
        if (_codewordCount == 0)
        {
            this.StoreCodeword(0, 1);
        }

        // codewordLoc stays 0 unless a final single digit made EncodeDataRemaining pick a
        // capacity; if it is still 0, AddPadding picks one itself.
        this.EncodeDataRemaining(position, _byteMessage, ref codewordLoc);
        this.AddPadding(codewordLoc);
    }

    private int GetSpecialChar(char ch)
    {
        // Maps 16 letters to the 4-bit indexes 0 to 15; every other letter returns -1, which
        // forces the long form in ParseGs1Data.
        var preceeded = -1;

        switch (ch) {
            case 'B':
                preceeded = 0;
                break;
            case 'D':
                preceeded = 1;
                break;
            case 'H':
                preceeded = 2;
                break;
            case 'I':
                preceeded = 3;
                break;
            case 'J':
                preceeded = 4;
                break;
            case 'K':
                preceeded = 5;
                break;
            case 'L':
                preceeded = 6;
                break;
            case 'N':
                preceeded = 7;
                break;
            case 'P':
                preceeded = 8;
                break;
            case 'Q':
                preceeded = 9;
                break;
            case 'R':
                preceeded = 10;
                break;
            case 'S':
                preceeded = 11;
                break;
            case 'T':
                preceeded = 12;
                break;
            case 'V':
                preceeded = 13;
                break;
            case 'W':
                preceeded = 14;
                break;
            case 'Z':
                preceeded = 15;
                break;
        }

        return preceeded;
    }

    /// <summary>
    /// See if it contains more than one AI.
    /// </summary>
    /// <param name="input">Input string.</param>
    /// <param name="matchResult">Regex matching result.</param>
    /// <returns>The kind of the AI following the separator.</returns>
    private SeparatorKind GetAIPreceed90(string input, string matchResult)
    {
        // The matched AI 90 text starts at index 0, so its length is the index of the first
        // character after it.
        var position = matchResult.Length;
        if (matchResult.Equals(input))
        {
            return SeparatorKind.None;
        }

        // A separator must follow directly, or the result counts as no following AI; the length
        // checks keep Substring inside the string.
        if (input[position] == '\u2000')
        {
            if (input.Length - position - 1 >= 2 && input.Substring(position + 1, 2) == "21")
            {
                return SeparatorKind.SerialNumber;
            }

            if (input.Length - position - 1 >= 4 && input.Substring(position + 1, 4) == "8004")
            {
                return SeparatorKind.ExtendedPackage;
            }

            return SeparatorKind.Other;
        }

        return SeparatorKind.None;
    }

    /// <summary>
    /// Choose submode according to the input code.
    /// </summary>
    /// <param name="code">Code to encode.</param>
    /// <returns>Corresponding submode.</returns>
    private EncodingMode GetEnableSubModeMode(string code)
    {
        // Any of *,-./ decides text at once. Otherwise mixed wins only when letters outnumber
        // digits, so ties and empty input give numeric: AB1 gives mixed, A12 gives numeric.
        var uppercase = 0;
        var numeric = 0;
        var mixed = new List<char>() { '*', ',', '-', '.', '/' };
        foreach (var byteValue in code)
        {
            if (mixed.Contains(byteValue))
            {
                return EncodingMode.Text;
            }

            if (byteValue >= 'A' && byteValue <= 'Z')
            {
                uppercase++;
            }

            if (byteValue >= '0' && byteValue <= '9')
            {
                numeric++;
            }
        }
        if (uppercase > numeric)
        {
            return EncodingMode.Mixed;
        }
        return EncodingMode.Numeric;
    }

    private void EncodeDataRemaining(int position, byte[] byteArray, ref int codewordLoc)
    {
        // Latching to another submode writes latch bits and continues without advancing, so the
        // same byte is handled again in the new submode; the loop ends only when position reaches
        // the end, and p is the number of bytes left.
        for (var p = byteArray.Length - position; p > 0; p = byteArray.Length - position)
        {
            var nextChar = byteArray[position];
            switch (this._subMode)
            {
                case EncodingMode.Numeric:
                    if (p == 1)
                    {
                        if ((IsDigit(nextChar)) && nextChar != Fnc1Codeword)
                        {
                            // The 4-bit short form is used only when 4 to 6 bits remain before the
                            // current capacity, and the rest is zero-filled; digit 7 gives 8 in 4
                            // bits. Otherwise the digit is paired with 10 as a 7-bit value
                            // (7*11+10+8 = 95). When fewer than 4 bits remain, the capacity is
                            // recomputed for 4 more bits so the next size up is used. Each
                            // GetArray8 call also sets _rowCount.
                            codewordLoc = GetArray8(_version, _codewordCount);
                            var left = codewordLoc - _codewordCount;
                            if (left >= 4 && left <= 6)
                            {
                                var num = nextChar - 48 + 1;
                                this.StoreCodeword(num, 4);
                                StoreCodeword(0, left - 4);
                            }
                            else if (left >= 7)
                            {
                                var num = (nextChar - 48) * 11 + 10 + 8;
                                this.StoreCodeword(num, 7);
                            }
                            else
                            {
                                codewordLoc = GetArray8(_version, _codewordCount + 4);
                                var num = (nextChar - 48) * 11 + 10 + 8;
                                this.StoreCodeword(num, 7);
                            }
                            position++;
                            continue;
                        }
                        // A final non-digit or a lone FNC1 latches to text with four 0 bits.
                        this.StoreCodeword(0, 4);
                        _subMode = EncodingMode.Text;
                        continue;
                    }
                    // A pair of digits, with FNC1 counted as 10, becomes one 7-bit value
                    // num*11+num2+8: 42 gives 4*11+2+8 = 54. Two FNC1s would give 128, which does
                    // not fit in 7 bits, so that pair latches to text instead.
                    if (IsDigit(nextChar) && IsDigit(byteArray[position + 1]))
                    {
                        if (nextChar != Fnc1Codeword || byteArray[position + 1] != Fnc1Codeword)
                        {
                            int num;
                            int num2;
                            if (nextChar == Fnc1Codeword)
                            {
                                num = 10;
                            }
                            else
                            {
                                num = nextChar - 48;
                            }
                            position++;
                            nextChar = byteArray[position];
                            if (nextChar == Fnc1Codeword)
                            {
                                num2 = 10;
                            }
                            else
                            {
                                num2 = nextChar - 48;
                            }
                            position++;
                            var num3 = num * 11 + num2 + 8;
                            this.StoreCodeword(num3, 7);
                            continue;
                        }
                    }
                    this.StoreCodeword(0, 4);
                    _subMode = EncodingMode.Text;
                    continue;
                case EncodingMode.Text:
                    if (nextChar == Fnc1Codeword)
                    {
                        this.StoreCodeword(15, 5);
                        _subMode = EncodingMode.Numeric;
                        position++;
                        continue;
                    }
                    // Looks ahead over the run of digits and FNC1s. Six or more, or four or more
                    // reaching the end, latch to numeric with three 0 bits; shorter runs are
                    // written one digit at a time as digit+5 in 5 bits (0 gives 5, 9 gives 14).
                    if (nextChar >= 48 && nextChar <= 57)
                    {
                        var numTime = position + 1;
                        for (; numTime < byteArray.Length; numTime++)
                        {
                            var again = byteArray[numTime];
                            if (!IsDigit(again))
                            {
                                break;
                            }
                        }
                        if (numTime - position >= 6 || (numTime - position >= 4 && numTime == byteArray.Length))
                        {
                            this.StoreCodeword(0, 3);
                            _subMode = EncodingMode.Numeric;
                            continue;
                        }
                        this.StoreCodeword(nextChar - 48 + 5, 5);
                        position++;
                        continue;
                    }
                    // Uppercase letters take 6 bits, values 32 to 57.
                    if (nextChar >= 65 && nextChar <= 90)
                    {
                        this.StoreCodeword(nextChar - 65 + 32, 6);
                        position++;
                        continue;
                    }
                    // Lowercase letters and the ByteChars punctuation need the punctuation
                    // submode, which is reached with 4 in 5 bits.
                    if (ByteChars.IndexOf((char)nextChar) != -1)
                    {
                        this.StoreCodeword(4, 5);
                        _subMode = EncodingMode.Punctuation;
                        continue;
                    }
                    // The characters *,-./ map to 58 to 62 in 6 bits; any other byte is skipped
                    // with no bits written.
                    var value = "*,-./".IndexOf((char)nextChar);
                    if (value != -1)
                    {
                        this.StoreCodeword(value + 58, 6);
                    }
                    position++;
                    continue;
                case EncodingMode.Punctuation:
                    // A run of at least four digits leaves punctuation for numeric only when no
                    // ByteChars character follows or the span up to the next one is longer than 10
                    // bytes.
                    if (IsDigit(nextChar))
                    {
                        var numTime = position + 1;
                        for (; numTime < byteArray.Length && IsDigit(byteArray[numTime]); numTime++)
                        {
                        }
                        if (numTime - position >= 4)
                        {
                            for (; numTime < byteArray.Length && ByteChars.IndexOf((char)byteArray[numTime]) == -1; numTime++)
                            {
                            }
                            if (numTime == byteArray.Length || numTime - position > 10)
                            {
                                this.StoreCodeword(0, 3);
                                _subMode = EncodingMode.Numeric;
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // For a non-digit, more than 10 bytes before the next ByteChars character
                        // latch back to text with 4 in 5 bits.
                        var vbsTime = position;
                        for (; vbsTime < byteArray.Length && ByteChars.IndexOf((char)byteArray[vbsTime]) == -1; vbsTime++)
                        {
                        }
                        if (vbsTime - position > 10)
                        {
                            this.StoreCodeword(4, 5);
                            _subMode = EncodingMode.Text;
                            continue;
                        }
                    }
                    // Otherwise the byte is written in punctuation codes: FNC1 as 15 in 5 bits
                    // (back to numeric), digits 5 to 14 in 5 bits, uppercase 64 to 89 and
                    // lowercase 90 to 115 in 7 bits, listed punctuation 232 to 252 in 8 bits;
                    // other bytes are skipped.
                    if (nextChar == Fnc1Codeword)
                    {
                        this.StoreCodeword(15, 5);
                        _subMode = EncodingMode.Numeric;
                        position++;
                    }
                    else if (nextChar >= 48 && nextChar <= 57)
                    {
                        this.StoreCodeword(nextChar - 48 + 5, 5);
                        position++;
                    }
                    else if (nextChar >= 65 && nextChar <= 90)
                    {
                        this.StoreCodeword(nextChar - 65 + 64, 7);
                        position++;
                    }
                    else if (nextChar >= 97 && nextChar <= 122)
                    {
                        this.StoreCodeword(nextChar - 97 + 90, 7);
                        position++;
                    }
                    else
                    {
                        var numChar = "!\"%&'()*+,-./:;<=>?_ ".IndexOf((char)nextChar);
                        if (numChar != -1)
                        {
                            this.StoreCodeword(numChar + 232, 8);
                        }
                        position++;
                    }

                    continue;
            }
        }
    }

    private bool EncodeAi90Remainder(int position, byte[] byteArray, ref int codewordLoc, bool lookForMacro)
    {
        // Same state machine as EncodeDataRemaining, with two differences: it handles the mixed
        // submode, and in numeric a final bare FNC1 is consumed without bits and reported through
        // the return value. It has no punctuation case, and none of the characters the AI 90
        // pattern admits are in ByteChars.
        var isTextECI = false;
        for (var p = byteArray.Length - position; p > 0; p = byteArray.Length - position)
        {
            var nextChar = byteArray[position];
            switch (this._subMode)
            {
                case EncodingMode.Numeric:
                    if (p == 1)
                    {
                        if (IsDigit(nextChar) && nextChar != Fnc1Codeword)
                        {
                            codewordLoc = GetArray8(_version, _codewordCount);
                            var left = codewordLoc - _codewordCount;
                            if (left >= 4 && left <= 6)
                            {
                                var num = nextChar - 48 + 1;
                                this.StoreCodeword(num, 4);
                                StoreCodeword(0, left - 4);
                            }
                            else if (left >= 7)
                            {
                                var num = (nextChar - 48) * 11 + 10 + 8;
                                this.StoreCodeword(num, 7);
                            }
                            else
                            {
                                codewordLoc = GetArray8(_version, _codewordCount + 4);
                                var num = (nextChar - 48) * 11 + 10 + 8;
                                this.StoreCodeword(num, 7);
                            }
                            position++;
                            continue;
                        }
                        // Returning true lets ParseGs1Data re-insert the separator before the
                        // following data.
                        if (nextChar == Fnc1Codeword)
                        {
                            isTextECI = true;
                            position++;
                            continue;
                        }
                        this.StoreCodeword(0, 4);
                        _subMode = EncodingMode.Text;
                        continue;
                    }
                    if (IsDigit(nextChar) && IsDigit(byteArray[position + 1]))
                    {
                        if (nextChar != Fnc1Codeword || byteArray[position + 1] != Fnc1Codeword)
                        {
                            var num = nextChar == Fnc1Codeword ? 10 : nextChar - 48;
                            position++;
                            nextChar = byteArray[position];
                            var num2 = nextChar == Fnc1Codeword ? 10 : nextChar - 48;
                            position++;
                            var num3 = num * 11 + num2 + 8;
                            this.StoreCodeword(num3, 7);
                            continue;
                        }
                    }
                    this.StoreCodeword(0, 4);
                    _subMode = EncodingMode.Text;
                    continue;
                case EncodingMode.Text:
                    if (nextChar == Fnc1Codeword)
                    {
                        this.StoreCodeword(15, 5);
                        _subMode = EncodingMode.Numeric;
                        position++;
                        continue;
                    }
                    if (nextChar >= 48 && nextChar <= 57)
                    {
                        var numTime = position + 1;
                        for (; numTime < byteArray.Length && IsDigit(byteArray[numTime]); numTime++)
                        {
                        }
                        if (numTime - position >= 6 || (numTime - position >= 4 && numTime == byteArray.Length))
                        {
                            this.StoreCodeword(0, 3);
                            _subMode = EncodingMode.Numeric;
                            continue;
                        }
                        this.StoreCodeword(nextChar - 48 + 5, 5);
                        position++;
                        continue;
                    }
                    if (nextChar >= 65 && nextChar <= 90)
                    {
                        this.StoreCodeword(nextChar - 65 + 32, 6);
                        position++;
                        continue;
                    }
                    if (ByteChars.IndexOf((char)nextChar) != -1)
                    {
                        this.StoreCodeword(4, 5);
                        _subMode = EncodingMode.Punctuation;
                        continue;
                    }
                    var value = "*,-./".IndexOf((char)nextChar);
                    if (value != -1)
                    {
                        this.StoreCodeword(value + 58, 6);
                    }
                    position++;
                    continue;
                case EncodingMode.Mixed:
                    // Mixed codes: digits become byte+4 in 6 bits (0 gives 52, 9 gives 61), and
                    // uppercase letters become 0 to 25 in 5 bits.
                    if (nextChar >= 48 && nextChar <= 57)
                    {
                        this.StoreCodeword(nextChar + 4, 6);
                    }
                    if (nextChar >= 65 && nextChar <= 90)
                    {
                        this.StoreCodeword(nextChar - 65, 5);
                    }
                    // FNC1 leaves mixed with 31 in 5 bits, except when the AI 90 field is the
                    // whole input and fewer than 5 bits remain before capacity, in which case it
                    // is dropped.
                    if (nextChar == Fnc1Codeword)
                    {
                        if (lookForMacro)
                        {
                            codewordLoc = GetArray8(_version, _codewordCount);
                            if (codewordLoc - _codewordCount < 5)
                            {
                                position++;
                                continue;
                            }
                        }
                        this.StoreCodeword(31, 5);
                        _subMode = EncodingMode.Numeric;
                    }
                    position++;
                    continue;
            }
        }
        return isTextECI;
    }

    /// <summary>
    /// Test whether the input byte is a digit or the FNC1 codeword.
    /// </summary>
    /// <param name="b">Input charactor.</param>
    /// <returns>True if yes. False if not.</returns>
    private bool IsDigit(byte b)
    {
        // FNC1 counts as a digit here, so digit runs and pairs in every submode include it.
        return b >= 48 && b <= 57 || b == Fnc1Codeword;
    }

    /// <summary>
    /// Append a value of the given bit length to the codeword bits.
    /// </summary>
    /// <param name="value">Value to store.</param>
    /// <param name="bitLength">Length of the bit.</param>
    private void StoreCodeword(int value, int bitLength)
    {
        // Bits are packed most significant first into 16-bit slots: index is the slot holding the
        // next free bit and bitIndex the free bits left in it. value must fit in bitLength bits,
        // because only the shifted copy is masked to 16 bits; a bitLength of 0 writes nothing.
        var index = _codewordCount / 16;
        var bitIndex = 16 - _codewordCount % 16;

        _codewordCount += bitLength;
        var bitsLeft = bitLength;
        while (bitsLeft > 0)
        {
            // A negative stepNumber means the rest fits in this slot and value shifts left into
            // place; otherwise its top bits fill the slot and the rest go to the next one. Storing
            // 5 in 3 bits at bit count 14: slot 0 gets 5>>1 = 2 in its last 2 bits, then slot 1
            // gets (5<<15)&65535 = 32768, its top bit.
            var stepNumber = bitsLeft - bitIndex;
            if (index >= _codewords.Length)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
            }

            _codewords[index] |= ((stepNumber < 0 ? value << -stepNumber : value >> stepNumber) & 65535);
            bitsLeft -= bitIndex;
            bitIndex = 16;
            index++;
        }
    }

    private void AddPadding(int codewordPosition)
    {
        // 0 means no capacity was chosen during encoding, so the smallest one holding the current
        // bits is picked, which also sets _rowCount.
        if (codewordPosition == 0)
        {
            codewordPosition = GetArray8(this._version, this._codewordCount);
        }

        var paddingBits = codewordPosition - this._codewordCount;
        if (paddingBits > 0)
        {
            while (paddingBits > 0)
            {
                // Numeric first latches to text with up to four 0 bits.
                if (this._subMode == EncodingMode.Numeric)
                {
                    this._subMode = EncodingMode.Text;
                    if (paddingBits >= 4)
                    {
                        this.StoreCodeword(0, 4);
                        paddingBits -= 4;
                    }
                    else
                    {
                        this.StoreCodeword(0, paddingBits);
                        paddingBits = 0;
                    }
                }
                else if (paddingBits >= 5)
                {
                    // After that, 4 in 5 bits (00100) repeats; a tail of 4, 3 or fewer bits gets
                    // 0010, 001 or zeros, the leading bits of that same pattern. For 13 bits in
                    // text: 00100, 00100, 001.
                    this.StoreCodeword(4, 5);
                    paddingBits -= 5;
                }
                else if (paddingBits == 4)
                {
                    this.StoreCodeword(2, 4);
                    paddingBits -= 4;
                }
                else if (paddingBits == 3)
                {
                    this.StoreCodeword(1, 3);
                    paddingBits -= 3;
                }
                else
                {
                    this.StoreCodeword(0, paddingBits);
                    paddingBits = 0;
                }
            }
        }
    }

    private int GetArray8(int version, int totalBits)
    {
        // Tests run from the largest capacity down, each later match overwriting, so the result is
        // the smallest capacity of the version that holds totalBits, with its row count stored in
        // _rowCount; version 4 with 100 bits gives 152 bits and 8 rows. Above the largest
        // capacity, TooBigValue is thrown, and an unlisted version returns 0 with _rowCount
        // unchanged.
        var datawords = 0;
        switch (version)
        {
            case 2:
                if (totalBits > 336)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
                }

                if (totalBits <= 336)
                {
                    datawords = 336;
                    this._rowCount = 26;
                }
                if (totalBits <= 296)
                {
                    datawords = 296;
                    this._rowCount = 23;
                }
                if (totalBits <= 256)
                {
                    datawords = 256;
                    this._rowCount = 20;
                }
                if (totalBits <= 208)
                {
                    datawords = 208;
                    this._rowCount = 17;
                }
                if (totalBits <= 160)
                {
                    datawords = 160;
                    this._rowCount = 14;
                }
                if (totalBits <= 104)
                {
                    datawords = 104;
                    this._rowCount = 11;
                }
                if (totalBits <= 56)
                {
                    datawords = 56;
                    this._rowCount = 8;
                }
                break;
            case 3:
                if (this._codewordCount > 768)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
                }
                if (totalBits <= 768)
                {
                    datawords = 768;
                    this._rowCount = 44;
                }
                if (totalBits <= 648)
                {
                    datawords = 648;
                    this._rowCount = 38;
                }

                if (totalBits <= 536)
                {
                    datawords = 536;
                    this._rowCount = 32;
                }

                if (totalBits <= 416)
                {
                    datawords = 416;
                    this._rowCount = 26;
                }

                if (totalBits <= 304)
                {
                    datawords = 304;
                    this._rowCount = 20;
                }

                if (totalBits <= 208)
                {
                    datawords = 208;
                    this._rowCount = 15;
                }

                if (totalBits <= 152)
                {
                    datawords = 152;
                    this._rowCount = 12;
                }

                if (totalBits <= 112)
                {
                    datawords = 112;
                    this._rowCount = 10;
                }

                if (totalBits <= 72)
                {
                    datawords = 72;
                    this._rowCount = 8;
                }

                if (totalBits <= 32)
                {
                    datawords = 32;
                    this._rowCount = 6;
                }
                break;
            case 4:
                if (totalBits > 1184)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
                }
                if (totalBits <= 1184)
                {
                    datawords = 1184;
                    this._rowCount = 44;
                }
                if (totalBits <= 1016)
                {
                    datawords = 1016;
                    this._rowCount = 38;
                }
                if (totalBits <= 840)
                {
                    datawords = 840;
                    this._rowCount = 32;
                }
                if (totalBits <= 672)
                {
                    datawords = 672;
                    this._rowCount = 26;
                }
                if (totalBits <= 496)
                {
                    datawords = 496;
                    this._rowCount = 20;
                }
                if (totalBits <= 352)
                {
                    datawords = 352;
                    this._rowCount = 15;
                }
                if (totalBits <= 264)
                {
                    datawords = 264;
                    this._rowCount = 12;
                }
                if (totalBits <= 208)
                {
                    datawords = 208;
                    this._rowCount = 10;
                }
                if (totalBits <= 152)
                {
                    datawords = 152;
                    this._rowCount = 8;
                }
                if (totalBits <= 96)
                {
                    datawords = 96;
                    this._rowCount = 6;
                }
                if (totalBits <= 56)
                {
                    datawords = 56;
                    this._rowCount = 4;
                }
                break;
        }
        return datawords;
    }
    #endregion

    #region Private Properties
    /// <summary>
    /// The string fot the barcode.
    /// </summary>
    private string _text;

    /// <summary>
    /// The byte array value for the data.
    /// </summary>
    private byte[] _byteMessage;

    /// <summary>
    /// The the version of the barcode.
    /// </summary>
    private int _version;

    /// <summary>
    /// The sub-mode current.
    /// </summary>
    private EncodingMode _subMode;

    /// <summary>
    /// The integer array of the codewords.
    /// </summary>
    private readonly int[] _codewords;

    /// <summary>
    /// Characters that need the punctuation sub-mode.
    /// </summary>
    private const string ByteChars = "abcdefghijklmnopqrstuvwxyz!\"%&'()+:;<=>?_ ";

    /// <summary>
    /// The number of bits stored in the codewords.
    /// </summary>
    private int _codewordCount;

    /// <summary>
    /// The FNC1 codeword value.
    /// </summary>
    protected const byte Fnc1Codeword = 241;

    /// <summary>
    /// The number of rows of the symbol.
    /// </summary>
    private int _rowCount = 11;

    #endregion

    /// <summary>
    /// The submode state shared by both encoders and AddPadding; Punctuation is entered only from
    /// Text, and only EncodeAi90Remainder has a Mixed case.
    /// </summary>
    private enum EncodingMode
    {
        Numeric = 0,
        Text = 1,
        Punctuation = 2,
        Mixed = 3,
    }

    /// <summary>
    /// What GetAIPreceed90 finds after the AI 90 field: nothing, or a separator followed by AI 21,
    /// AI 8004 or some other text.
    /// </summary>
    private enum SeparatorKind
    {
        None = 0,
        Other = 1,
        SerialNumber = 2,
        ExtendedPackage = 3,
    }
}
