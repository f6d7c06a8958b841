/*
 * Filters and reshapes keyboard input for text-box style controls, and compiles numeric format
 * strings into an editable digit template. CharCategoryFilter reads the owner's CharCategory on
 * every key press, may convert the typed character first, and then accepts it or swallows it.
 * NumericInputHelper turns a FormatTypeEnum into a standard format letter, checks the data type
 * and builds a NumericField. After that it forwards key and text events to the NumericField, but
 * only between SetData and the next SetFormat. NumericFieldFormat turns a standard letter with
 * optional precision, or a custom pattern, plus a NumberFormatInfo into a template string, a role
 * map of the same length, and digit-count limits.
 */
using System;
using System.Text;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Collections;
using System.Runtime;
using System.Security;
using System.Security.Cryptography;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
namespace C1.Win.GaldaZo
{
    #region CharCategoryConverter
    /// <summary>
    /// Passes the CharCategory enum type to the FlagsConverter base, which does all the converting.
    /// </summary>
    internal class CharCategoryConverter : FlagsConverter
    {
        public CharCategoryConverter() : base(typeof(CharCategory))
        {
        }
    }
    #endregion
    
    #region CharCategoryFilter
    /// <summary>
    /// Holds no category of its own: the owner's CharCategory is read again on each key press, so a
    /// change takes effect at the next key.
    /// </summary>
    internal class CharCategoryFilter
    {
        private readonly C1TextBox _owner;
        /// <summary>
        /// Set on key down when Control or Alt is held, and cleared by any key up, whichever key is
        /// released. While it is set, key presses pass through with no filtering.
        /// </summary>
        private bool _modifier;

        public CharCategoryFilter(C1TextBox owner)
        {
            _owner = owner;
        }

        internal void OnKeyDown(KeyEventArgs e)
        {
            _modifier = (e.Control || e.Alt);
        }
        internal void OnKeyUp(KeyEventArgs e)
        {
            _modifier = false;
        }
        /// <summary>
        /// Runs in two phases. If AutoConvert is set, the character may first be converted toward
        /// the requested case, kana kind and width. Then four independent checks (width, case,
        /// type, kana with the big-kana rule) each start as passed and only apply when their flag
        /// group is set. The possibly converted character is written back only if every check
        /// passes; otherwise the key is swallowed.
        /// </summary>
        internal void OnKeyPress(KeyPressEventArgs e)
        {
            CharCategory catg = _owner.CharCategory;
            // With no category, or while Control or Alt is down, the event is left untouched so
            // shortcuts keep working.
            if(catg == CharCategory.NotSpecified || _modifier) return;

            char c = e.KeyChar;
            // Space, backspace (0x08) and carriage return (0x0D) are always let through unchanged,
            // whatever the category says.
            if(c == ' ' || c == 0x08 || c == '\x0D') return;

            // ChAUTO
            if (catg.HasFlag(CharCategory.AutoConvert))
            {
                // Case is converted only when exactly one of UpperCase and LowerCase is set. With
                // UpperCase alone, 'a' becomes 'A'. With both flags or neither, the letter keeps
                // its case.
                if (CharHelper.IsAlphabet(c))
                {
                    if (catg.HasFlag(CharCategory.UpperCase) && !catg.HasFlag(CharCategory.LowerCase) && !CharHelper.IsUpper(c))
                        c = Char.ToUpper(c);
                    if (catg.HasFlag(CharCategory.LowerCase) && !catg.HasFlag(CharCategory.UpperCase) && !CharHelper.IsLower(c))
                        c = Char.ToLower(c);
                }
                // When Hiragana is set without Katakana, the character is first widened if
                // CharHelper reports it is not full width, then passed to ToHiragana. Katakana
                // alone goes straight to ToKatakana with no widening. With both kana flags or
                // neither, no kana conversion happens.
                if (catg.HasFlag(CharCategory.Hiragana) && !catg.HasFlag(CharCategory.Katakana) && !CharHelper.IsHiragana(c))
                {
                    if (!CharHelper.IsFullWidth(c)) c = CharHelper.ToFullWidth(c);
                    c = CharHelper.ToHiragana(c);
                }
                else if (catg.HasFlag(CharCategory.Katakana) && !catg.HasFlag(CharCategory.Hiragana) && !CharHelper.IsKatakana(c))
                    c = CharHelper.ToKatakana(c);

                // The big-kana conversion is decided here by IsUpperKana, while the later check in
                // this method uses IsBigKana.
                if (catg.HasFlag(CharCategory.BigKana) && !CharHelper.IsUpperKana(c))
                    c = CharHelper.ToUpperKana(c);

                // Width conversion runs last, so it can undo the widening done for Hiragana. With
                // Hiragana|SingleByte, a character is widened, made hiragana, and then narrowed
                // again if IsFullWidth reports it full width. With both width flags or neither,
                // the width is left as it is.
                if (catg.HasFlag(CharCategory.SingleByte) && !catg.HasFlag(CharCategory.DoubleByte))
                {
                    if (CharHelper.IsFullWidth(c)) c = CharHelper.ToHalfWidth(c);
                }
                else if (catg.HasFlag(CharCategory.DoubleByte) && !catg.HasFlag(CharCategory.SingleByte))
                {
                    if (!CharHelper.IsFullWidth(c)) c = CharHelper.ToFullWidth(c);
                }
            }

            // ChWIDTH
            bool width = true, type = true, case_ = true, kana = true;
            // A check only fails when its group is in use and the character matches none of the
            // flags set in that group. SingleByte|DoubleByte therefore accepts either width, the
            // same as setting neither.
            if (catg.HasFlag(CharCategory.SingleByte) || catg.HasFlag(CharCategory.DoubleByte))
            {
                width = false;
                if (catg.HasFlag(CharCategory.SingleByte) && !CharHelper.IsFullWidth(c)) width = true;
                if (catg.HasFlag(CharCategory.DoubleByte) && CharHelper.IsFullWidth(c)) width = true;
            }

            // ChCASE
            if (CharHelper.IsAlphabet(c))
            {
                // Only characters that IsAlphabet accepts are subject to the case rule. Digits,
                // symbols and kana always pass it.
                if (catg.HasFlag(CharCategory.UpperCase) || catg.HasFlag(CharCategory.LowerCase))
                {
                    case_ = false;
                    if (catg.HasFlag(CharCategory.UpperCase) && CharHelper.IsUpper(c)) case_ = true;
                    if (catg.HasFlag(CharCategory.LowerCase) && CharHelper.IsLower(c)) case_ = true;
                }
            }

            // ChTYPE
            if (catg.HasFlag(CharCategory.Letter) || catg.HasFlag(CharCategory.Number) || catg.HasFlag(CharCategory.Symbol))
            {
                // Any one matching flag is enough. With Letter|Number, 'a' passes through
                // IsAlphabet and '5' through IsDigit, while '!' is rejected unless Symbol is also
                // set.
                type = false;
                if (catg.HasFlag(CharCategory.Letter) && CharHelper.IsAlphabet(c)) type = true;
                if (catg.HasFlag(CharCategory.Number) && CharHelper.IsDigit(c)) type = true;
                if (catg.HasFlag(CharCategory.Symbol) && CharHelper.IsSymbol(c)) type = true;
            }

            // ChKANA
            if (catg.HasFlag(CharCategory.Katakana) || catg.HasFlag(CharCategory.Hiragana))
            {
                // Checked against the converted character, so a key that AutoConvert turned into
                // the wanted kana passes here even if the typed one would not.
                kana = false;
                if (catg.HasFlag(CharCategory.Katakana) && CharHelper.IsKatakana(c)) kana = true;
                if (catg.HasFlag(CharCategory.Hiragana) && CharHelper.IsHiragana(c)) kana = true;
            }

            // ChBIG
            if (kana && catg.HasFlag(CharCategory.BigKana) && !CharHelper.IsBigKana(c)) kana = false;
            
            // The big-kana rule is folded into kana, so these four flags cover all five checks.
            if (width && case_ && type && kana)
            {
                // Replacing KeyChar makes the control insert the converted character instead of
                // the typed one.
                e.KeyChar = c;
                return;
            }

            // Marking the event handled discards the key, so a rejected character never reaches
            // the text.
            e.Handled = true;
        }
    }
    #endregion

    #region NumericInputKeyConverter
    /// <summary>
    /// Passes both the NumericInputKeyFlags type and the GaldaZoStrings.flagsNumericInputKeys
    /// resource to the FlagsConverter base.
    /// </summary>
    internal class NumericInputKeyConverter : FlagsConverter
    {
        public NumericInputKeyConverter() : base(typeof(NumericInputKeyFlags), GaldaZoStrings.flagsNumericInputKeys)
        {
        }
    }
    #endregion

    #region NumericInputHelper
    /// <summary>
    /// The intended order is SetFormat, then SetData, then events. SetFormat deactivates the helper
    /// and SetData activates it, and key and text events are forwarded only while it is active.
    /// </summary>
    internal class NumericInputHelper
    {
        /// <summary>
        /// Stored through the IGaldaZoControl interface and handed to every NumericField this
        /// helper creates.
        /// </summary>
        private IGaldaZoControl _owner;
        /// <summary>
        /// Starts as NumericInputKeyFlags.Standard. In this class it is only stored and returned
        /// through NumericInputKeys.
        /// </summary>
        private NumericInputKeyFlags _modifyKeys = NumericInputKeyFlags.Standard;
        private NumericField _nf;
        /// <summary>
        /// False after SetFormat and true after SetData. While false, OnKeyDown, OnKeyPress and
        /// OnTextChanged leave the control's normal editing alone.
        /// </summary>
        private bool _active;
        private bool _suspended;

        /// <summary>
        /// A null control also fails the `is` test, so it raises the same ArgumentException as a
        /// control that does not implement IGaldaZoControl.
        /// </summary>
        internal NumericInputHelper(Control control)
        {
            if (!(control is IGaldaZoControl))
                throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

            _owner = (IGaldaZoControl)control;
        }

        internal bool Active
        {
            get { return _active; }
            set { _active = value; }
        }
        internal bool Suspended
        {
            get { return _suspended; }
            set { _suspended = value; }
        }
        internal NumericField NumericField
        {
            get { return _nf; }
        }
        internal NumericInputKeyFlags NumericInputKeys
        {
            get { return _modifyKeys; }
            set { _modifyKeys = value; }
        }

        /// <summary>
        /// Every enum value except CustomFormat overwrites the incoming customFormat with a
        /// standard letter. Returns false for unlisted enum values or a non-numeric data type, and
        /// in that case the existing NumericField is kept but the helper stays inactive.
        /// </summary>
        internal bool SetFormat(FormatTypeEnum formatType, string customFormat, Type dataType)
        {
            // Deactivation comes first, so even a failed call stops event forwarding until SetData
            // is called again.
            this._active = false;

            switch (formatType)
            {
                case FormatTypeEnum.DefaultFormat: customFormat = "G"; break;
                // A custom format that Util.IsStringEmpty reports as empty falls back to "G", the
                // same result as DefaultFormat.
                case FormatTypeEnum.CustomFormat: if(Util.IsStringEmpty(customFormat)) customFormat = "G"; break;
                case FormatTypeEnum.GeneralNumber: customFormat = "g"; break;
                case FormatTypeEnum.Currency: customFormat = "c"; break;
                case FormatTypeEnum.FixedPoint: customFormat = "f"; break;
                case FormatTypeEnum.StandardNumber: customFormat = "n"; break;
                case FormatTypeEnum.Percent: customFormat = "p"; break;
                case FormatTypeEnum.Scientific: customFormat = "e"; break;
                case FormatTypeEnum.RoundTrip: customFormat = "r"; break;
                case FormatTypeEnum.Integer: customFormat = "d"; break;
                // The letter case carries into NumericFieldFormat: "G" gives an 'E' exponent
                // prefix while GeneralNumber's "g" gives 'e', and the hexadecimal letter's case is
                // kept as the field's _stdFormat.
                case FormatTypeEnum.Hexadecimal: customFormat = "X"; break;
                default: return false;
            }

            // Accepts exactly the eleven primitive numeric types listed. A nullable type such as
            // int? is a different Type object, so it is rejected along with char, bool and every
            // other type.
            if (dataType != typeof(byte) && dataType != typeof(UInt16) && dataType != typeof(UInt32) && dataType != typeof(UInt64) &&
                dataType != typeof(sbyte) && dataType != typeof(Int16) && dataType != typeof(Int32) && dataType != typeof(Int64) &&
                dataType != typeof(decimal) && dataType != typeof(float) && dataType != typeof(double))
                return false;

            // A fresh NumericField is built on each successful call and receives this helper, the
            // owner, the type and the resolved format.
            this._nf = new NumericField(this, _owner, dataType, customFormat);
            return true;
        }
        /// <summary>
        /// Needs a successful SetFormat first, because it forwards to the NumericField created
        /// there.
        /// </summary>
        internal void SetData(object value)
        {
            this._active = true;
            this._nf.SetData(value);
        }
        internal object GetData()
        {
            return this._nf.GetData();
        }
        internal void OnKeyDown(KeyEventArgs e)
        {
            // Keys.None means Shift, Control and Alt are all up. Any modified key, for example
            // Shift+Delete, is left to the control.
            if (!this._active || e.Modifiers != Keys.None)
                return;

            this._nf.OnKeyDown(e);
        }
        internal void OnKeyPress(KeyPressEventArgs e)
        {
            if (!this._active) return;

            this._nf.OnKeyPress(e);
            // Set after forwarding whatever NumericField did, so while active the text box never
            // inserts a typed character by itself.
            e.Handled = true;
        }
        internal bool OnTextChanged()
        {
            // When inactive it reports true without consulting any NumericField.
            if (!this._active) return true;
            return this._nf.OnTextChanged();
        }
    }
    #endregion

    #region NumericFieldFormat
    /// <summary>
    /// Builds two parallel StringBuilders. _format is the template, with '0' for every digit slot
    /// plus literal text. _formatMap holds one role code per template character. Every insert or
    /// append to one has a matching one on the other, so index i of _format always has its role at
    /// index i of _formatMap.
    /// </summary>
    internal class NumericFieldFormat
    {
        /// <summary>
        /// Role codes are stored as characters so the map can live in a StringBuilder beside the
        /// template.
        /// </summary>
        internal const char Literal = '0';
        internal const char IntDigit = '1';
        internal const char DecDigit = '2';
        internal const char Exponent = '3';

        internal StringBuilder _format = new StringBuilder();
        internal StringBuilder _formatMap = new StringBuilder();
        /// <summary>
        /// Digit limits for the integer, decimal and exponent parts. int.MaxValue as the integer
        /// maximum means unlimited.
        /// </summary>
        internal int _minIntDigitCount;
        internal int _maxIntDigitCount;
        internal int _minDecDigitCount;
        internal int _maxDecDigitCount;
        internal int _minExpDigitCount;
        /// <summary>
        /// Power-of-ten shift between the value and its display: 2 for percent, as in .NET's
        /// multiply-by-100, and minus 3 for each scaling comma in a custom pattern.
        /// </summary>
        internal int _scaleShift;
        /// <summary>
        /// '#' marks a custom pattern. Standard formats store the lowercase letter, except
        /// hexadecimal, which keeps the letter's case.
        /// </summary>
        internal char _stdFormat;
        internal bool _decimalPartAllowable;
        internal string _decimalSeparator;
        /// <summary>
        /// Used both with NumberFormatInfo group sizes and with a single zero entry, which in
        /// NumberFormatInfo terms means no grouping.
        /// </summary>
        internal int[] _groupSizes;
        internal string _groupSeparator;
        internal bool _exponentPartAllowable;
        internal string _positiveExponentPrefix;
        internal string _negativeExponentPrefix;
        internal bool _isHex;
        internal int _currentMinInt;
        internal int _currentMinDec;
        internal int _currentMaxDec;
        internal int _currentMinExp;
        /// <summary>
        /// Set only for the 'g' and 'r' formats. Every other path leaves it 0.
        /// </summary>
        internal int _significantDigitCount;
        /// <summary>
        /// True when the negative sign is placed in front of the digits. Parenthesis patterns and
        /// trailing-sign patterns leave the value passed in unchanged.
        /// </summary>
        internal bool _precededByMinus;


        /// <summary>
        /// Kept so the helper methods can read the culture's signs and the percent symbol after
        /// construction.
        /// </summary>
        private NumberFormatInfo nn;

        /// <summary>
        /// isNegative selects the negative layout of the sign, symbol and parentheses. Standard
        /// formats go through the switch on the letter; custom patterns are scanned twice, first to
        /// gather positions and counts, then to emit the template.
        /// </summary>
        internal NumericFieldFormat(string format, bool isStandardFormat, bool isNegative, Type dataType, NumberFormatInfo nfi, bool precededByMinus)
        {
            _stdFormat = '#';
            string nsign = nfi.NegativeSign;            // "-"
            string psign = nfi.PositiveSign;            // "+"
            nn = nfi;
            _precededByMinus = precededByMinus;

            _scaleShift = 0;

            if (isStandardFormat)
            {
                // The letter is the first character and any rest is parsed as an invariant integer
                // precision, so "C2" gives 'c' with precision 2. An empty format throws
                // IndexOutOfRangeException, and a non-numeric suffix makes int.Parse throw
                // FormatException.
                char sf = format[0];
                int precision = -1;
                if (format.Length > 1)
                    precision = int.Parse(format.Substring(1), CultureInfo.InvariantCulture);

                // There is no default branch, so an unknown letter leaves an empty template with
                // _stdFormat still '#'.
                switch (sf)
                {
                    case 'C':
                    case 'c':
                        // CurrencyFormat
                        _stdFormat = 'c';

                        // The currency template is built inside out: one required integer slot,
                        // then the decimal slots, then the sign and symbol words around them.
                        this.Append0w();

                        // "C" uses the culture's currency decimal digits. "C0" reaches AppendFw
                        // with 0, so no decimal part is allowed.
                        if (precision == -1) precision = nfi.CurrencyDecimalDigits;
                        this.AppendFw(precision, nfi.CurrencyDecimalSeparator);

                        _groupSizes = nfi.CurrencyGroupSizes;
                        _groupSeparator = nfi.CurrencyGroupSeparator;

                        // sign
                        string currencySymbol = nfi.CurrencySymbol;       // nc:"$"  n:"\"
                        string currencyPrefixWord = "";
                        string currencyPostfixWord = "";
                        if (isNegative)
                        {
                            // _precededByMinus is set exactly in the patterns whose prefix
                            // contains the negative sign, including 2 and 12, where the symbol
                            // comes first.
                            switch (nfi.CurrencyNegativePattern)
                            {
                                case 0:     // ($n)    ($1.1)
                                    currencyPrefixWord = "(" + currencySymbol;
                                    currencyPostfixWord = ")";
                                    break;
                                case 1:     // -$n     -$1.1
                                    currencyPrefixWord = nsign + currencySymbol;
                                    _precededByMinus = true;
                                    break;
                                case 2:     // $-n     $-1.1
                                    currencyPrefixWord = currencySymbol + nsign;
                                    _precededByMinus = true;
                                    break;
                                case 3:     // $n-      $1.1-
                                    currencyPrefixWord = currencySymbol;
                                    currencyPostfixWord = nsign;
                                    break;
                                case 4:     // (n$)     (1.1$)
                                    currencyPrefixWord = "(";
                                    currencyPostfixWord = currencySymbol + ")";
                                    break;
                                case 5:     // -n$      -1.1$
                                    currencyPrefixWord = nsign;
                                    currencyPostfixWord = currencySymbol;
                                    _precededByMinus = true;
                                    break;
                                case 6:     // n-$      1.1-$
                                    currencyPostfixWord = nsign + currencySymbol;
                                    break;
                                case 7:     // n$-      1.1$-
                                    currencyPostfixWord = currencySymbol + nsign;
                                    break;
                                case 8:     // -n $      -1.1 $
                                    currencyPrefixWord = nsign;
                                    currencyPostfixWord = " " + currencySymbol;
                                    _precededByMinus = true;
                                    break;
                                case 9:     // -$ n      -$ 1.1
                                    currencyPrefixWord = nsign + currencySymbol + " ";
                                    _precededByMinus = true;
                                    break;
                                case 10:    // n $-     1.1 $-
                                    currencyPostfixWord = " " + currencySymbol + nsign;
                                    break;
                                case 11:    // $ n-     $ 1.1-
                                    currencyPrefixWord = currencySymbol + " ";
                                    currencyPostfixWord = nsign;
                                    break;
                                case 12:    // $ -n     $ -1.1
                                    currencyPrefixWord = currencySymbol + " " + nsign;
                                    _precededByMinus = true;
                                    break;
                                case 13:    // n- $      1.1- $
                                    currencyPostfixWord = nsign + " " + currencySymbol;
                                    break;
                                case 14:    // ($ n)    ($ 1.1)
                                    currencyPrefixWord = "(" + currencySymbol + " ";
                                    currencyPostfixWord = ")";
                                    break;
                                case 15:    // (n $)    (1.1 $)
                                    currencyPrefixWord = "(";
                                    currencyPostfixWord = " " + currencySymbol + ")";
                                    break;
                            }
                        }
                        else
                        {
                            // Positive layouts only place the symbol. A pattern value outside 0 to
                            // 3 leaves both words empty.
                            switch (nfi.CurrencyPositivePattern)
                            {
                                case 0:     // $n       $1.1
                                    currencyPrefixWord = currencySymbol;
                                    break;
                                case 1:     // n$       1.1$
                                    currencyPostfixWord = currencySymbol;
                                    break;
                                case 2:     // $ n      $ n
                                    currencyPrefixWord = currencySymbol + " ";
                                    break;
                                case 3:     // n $      1.1 $
                                    currencyPostfixWord = " " + currencySymbol;
                                    break;
                            }
                        }

                        // currencyPrefix
                        if (currencyPrefixWord.Length > 0)
                        {
                            // Inserted at index 0 after the digits exist, so the prefix wraps
                            // them. With pattern 0, "$" and precision 2, the template becomes
                            // "($000)" with map "001220". The decimal separator is never in the
                            // template; it lives in _decimalSeparator.
                            this._format.Insert(0, currencyPrefixWord);
                            this._formatMap.Insert(0, new string(Literal, currencyPrefixWord.Length));
                        }
                        // currencyPostfix
                        if (currencyPostfixWord.Length > 0)
                        {
                            this._format.Append(currencyPostfixWord);
                            this._formatMap.Append(Literal, currencyPostfixWord.Length);
                        }

                        // A currency template has no exponent slot.
                        _exponentPartAllowable = false;

                        break;
                    case 'D':
                    case 'd':
                        // DecimalFormat
                        _stdFormat = 'd';

                        // precision
                        if (precision == -1) precision = 1;

                        // "D5" yields five required integer slots ("00000", map "11111") with no
                        // upper limit. "D0" yields no slot at all and a minimum of 0.
                        OnlyAppend0w(precision);

                        this._minIntDigitCount = precision;
                        this._maxIntDigitCount = int.MaxValue;
                        this._decimalPartAllowable = false;

                        // _groupingSizes
                        this._groupSizes = new int[1];
                        // For d, e, f, g and r, the culture's negative patterns are ignored: a
                        // negative value simply gets the negative sign put in front of the
                        // template.
                        AppendMinus(isNegative);

                        this._exponentPartAllowable = false;

                        break;
                    case 'E':
                    case 'e':
                        // ExponentFormat
                        _stdFormat = 'e';

                        Append0w();

                        // "E" with no precision gives one integer slot, six decimal slots and one
                        // exponent slot, so the template is "00000000" and the map is "12222223".
                        if (precision == -1) precision = 6;
                        this.AppendFw(precision, nfi.NumberDecimalSeparator);

                        // A single zero group size, as used for every format except c, n, p and
                        // custom patterns with an inner comma, means the digits are never grouped.
                        this._groupSizes = new int[1];

                        // exponent
                        this._exponentPartAllowable = true;
                        bool smallFormat = (sf == 'e') ? true : false;
                        // The format letter's case picks 'e' or 'E' in both exponent prefixes,
                        // each followed by the culture sign.
                        SetExpPrefix(smallFormat);
                        // The template gets only one Exponent slot however many digits are
                        // required. The minimum is kept here: 3 for 'e', 2 for 'g' and 'r'.
                        this._minExpDigitCount = 3;
                        this._format.Append('0');
                        this._formatMap.Append(Exponent);

                        AppendMinus(isNegative);

                        break;
                    case 'F':
                    case 'f':
                        // FixedPointFormat
                        _stdFormat = 'f';

                        Append0w();
                        // "F" uses the culture's number decimal digits, and "F0" allows no decimal
                        // part.
                        if (precision == -1) precision = nfi.NumberDecimalDigits;
                        this.AppendFw(precision, nfi.NumberDecimalSeparator);

                        // _groupingSizes
                        this._groupSizes = new int[1];
                        AppendMinus(isNegative);

                        this._exponentPartAllowable = false;

                        break;
                    case 'G':
                    case 'g':
                        // GeneralNumberFormat
                        //（仕様変更）精度を指定していない場合はデータ型から求める
                        _stdFormat = 'g';

                        Append0w();

                        // Trace: "G" with Int32 gives 10, "G" with decimal gives 29, "G0" gives 29
                        // and "G4" gives 4. A data type outside the listed ones leaves the count
                        // at 0.
                        if (precision == -1)
                        {
                            if (dataType == typeof(byte) || dataType == typeof(sbyte))
                                _significantDigitCount = 3;
                            else if (dataType == typeof(UInt16) || dataType == typeof(Int16))
                                _significantDigitCount = 5;
                            else if (dataType == typeof(UInt32) || dataType == typeof(Int32))
                                _significantDigitCount = 10;
                            else if (dataType == typeof(UInt64) || dataType == typeof(Int64))
                                _significantDigitCount = 19;
                            else if (dataType == typeof(float))
                                _significantDigitCount = 7;
                            else if (dataType == typeof(double))
                                _significantDigitCount = 15;
                            else if (dataType == typeof(decimal))
                                _significantDigitCount = 29;
                        }
                        else if (precision == 0)
                            _significantDigitCount = 29;
                        //（仕様変更）指定された精度を精度とみなす。
                        else
                            _significantDigitCount = precision;

                        // The 29 optional decimal slots are added whatever the precision. The
                        // significant-digit count is the separate limit, and the separator is set
                        // here directly instead of through AppendFw.
                        this._format.Append('0', 29);
                        this._formatMap.Append(DecDigit, 29);
                        this._minDecDigitCount = 0;
                        this._maxDecDigitCount = 29;
                        this._decimalPartAllowable = true;
                        this._decimalSeparator = nfi.NumberDecimalSeparator;

                        // _groupingSizes
                        this._groupSizes = new int[1];

                        // exponent
                        this._exponentPartAllowable = true;
                        smallFormat = (sf == 'g') ? true : false;
                        SetExpPrefix(smallFormat);
                        this._minExpDigitCount = 2;
                        this._format.Append('0');
                        this._formatMap.Append(Exponent);

                        AppendMinus(isNegative);

                        break;
                    case 'N':
                    case 'n':
                        // NumericFormat
                        _stdFormat = 'n';

                        Append0w();

                        // Same decimal handling as 'f', but grouping and the negative layout come
                        // from the culture.
                        if (precision == -1) precision = nfi.NumberDecimalDigits;
                        this.AppendFw(precision, nfi.NumberDecimalSeparator);

                        // Only 'c', 'n' and 'p' take the culture's group sizes and separator. A
                        // custom pattern can only ask for fixed groups of 3.
                        this._groupSizes = nfi.NumberGroupSizes;
                        this._groupSeparator = nfi.NumberGroupSeparator;

                        // sign
                        string numericPrefixWord = "";
                        string numericPostfixWord = "";
                        if (isNegative)
                        {
                            // Only patterns 1 and 2 put the sign in front. Pattern 0 uses
                            // parentheses, and 3 and 4 put the sign after the digits.
                            switch (nfi.NumberNegativePattern)
                            {
                                case 0:     // (n)    (1.1)
                                    numericPrefixWord = "(";
                                    numericPostfixWord = ")";
                                    break;
                                case 1:     // -n     -1.1
                                    numericPrefixWord = nsign;
                                    _precededByMinus = true;
                                    break;
                                case 2:     // - n    - 1.1
                                    numericPrefixWord = nsign + " ";
                                    _precededByMinus = true;
                                    break;
                                case 3:     // n-     1.1-
                                    numericPostfixWord = nsign;
                                    break;
                                case 4:     // n -    1.1 -
                                    numericPostfixWord = " " + nsign;
                                    break;
                            }
                        }

                        // Same wrapping as for currency: each Literal code is inserted alongside
                        // the prefix to keep the map aligned.
                        if (numericPrefixWord.Length > 0)
                        {
                            this._format.Insert(0, numericPrefixWord);
                            this._formatMap.Insert(0, new string(Literal, numericPrefixWord.Length));
                        }
                        if (numericPostfixWord.Length > 0)
                        {
                            this._format.Append(numericPostfixWord);
                            this._formatMap.Append(Literal, numericPostfixWord.Length);
                        }

                        this._exponentPartAllowable = false;

                        break;
                    case 'P':
                    case 'p':
                        // PercentFormat
                        this._stdFormat = 'p';

                        this.Append0w();

                        // Percent decimals and separator come from the culture's percent settings,
                        // not its number settings.
                        if (precision == -1) precision = nfi.PercentDecimalDigits;
                        this.AppendFw(precision, nfi.PercentDecimalSeparator);

                        this._groupSizes = nfi.PercentGroupSizes;
                        this._groupSeparator = nfi.PercentGroupSeparator;

                        // prefix/postfix
                        string percentSymbol = nfi.PercentSymbol;
                        string percentPrefixWord = "";
                        string percentPostfixWord = "";
                        if (isNegative)
                        {
                            // All three negative percent layouts start with the sign, so each sets
                            // _precededByMinus.
                            switch (nfi.PercentNegativePattern)
                            {
                                case 0:     // -n %     -1.1 %
                                    percentPrefixWord = nsign;
                                    percentPostfixWord = " " + percentSymbol;
                                    _precededByMinus = true;
                                    break;
                                case 1:     // -n%      -1.1%
                                    percentPrefixWord = nsign;
                                    percentPostfixWord = percentSymbol;
                                    _precededByMinus = true;
                                    break;
                                case 2:     // -%n      -%1.1
                                    percentPrefixWord = nsign + percentSymbol;
                                    _precededByMinus = true;
                                    break;
                            }
                        }
                        else
                        {
                            switch (nfi.PercentPositivePattern)
                            {
                                case 0:     // n %      1.1 %
                                    percentPostfixWord = " " + percentSymbol;
                                    break;
                                case 1:     // n%       1.1%
                                    percentPostfixWord = percentSymbol;
                                    break;
                                case 2:     // %n       %1.1
                                    percentPrefixWord = percentSymbol;
                                    break;
                            }
                        }

                        if (percentPrefixWord.Length > 0)
                        {
                            this._format.Insert(0, percentPrefixWord);
                            this._formatMap.Insert(0, new string(Literal, percentPrefixWord.Length));
                        }
                        if (percentPostfixWord.Length > 0)
                        {
                            this._format.Append(percentPostfixWord);
                            this._formatMap.Append(Literal, percentPostfixWord.Length);
                        }

                        // The displayed number is the value times 10^2, so 0.5 shows as 50 in this
                        // template.
                        this._scaleShift = 2;

                        this._exponentPartAllowable = false;

                        break;
                    case 'R':
                    case 'r':
                        // Round-trip is limited to float and double. Any other type throws
                        // FormatException before anything is appended.
                        if (dataType != typeof(float) && dataType != typeof(double))
                            throw new FormatException(GaldaZoStrings.errInvalidRFormat);

                        // RoundTripFormat
                        //（仕様変更）データ型においてhasDecimalPartが必ずtrue
                        _stdFormat = 'r';

                        Append0w();

                        // Any precision after the letter is overwritten. float gets 7 significant
                        // digits and 12 optional decimal slots, and double gets 15 and 20.
                        precision = (dataType == typeof(float)) ? 7 : 15;
                        _significantDigitCount = precision;
                        precision += 5;
                        this._format.Append('0', precision);
                        this._formatMap.Append(DecDigit, precision);
                        this._minDecDigitCount = 0;
                        this._maxDecDigitCount = precision;
                        this._decimalPartAllowable = true;
                        this._decimalSeparator = nfi.NumberDecimalSeparator;

                        // _groupingSizes
                        this._groupSizes = new int[1];

                        // exponent
                        _exponentPartAllowable = true;
                        smallFormat = (sf == 'r') ? true : false;
                        SetExpPrefix(smallFormat);
                        this._minExpDigitCount = 2;
                        this._format.Append('0');
                        this._formatMap.Append(Exponent);

                        AppendMinus(isNegative);

                        break;
                    case 'X':
                    case 'x':
                        // HexadecimalFormat
                        if (dataType != typeof(byte) && dataType != typeof(sbyte) && dataType != typeof(Int16) && dataType != typeof(UInt16) &&
                            dataType != typeof(Int32) && dataType != typeof(UInt32) && dataType != typeof(Int64) && dataType != typeof(UInt64))
                            throw new FormatException(GaldaZoStrings.errInvalidXFormat);

                        // The letter keeps its case here, unlike every other branch, which
                        // lowercases it.
                        _stdFormat = sf;

                        // Trace: "X" gives one required slot with a maximum of 16, "X4" gives four
                        // required slots with a maximum of 16, and "X20" raises the maximum to 20.
                        if (precision == -1)
                        {
                            precision = 1;
                            _maxIntDigitCount = 16;
                        }
                        else
                        {
                            _maxIntDigitCount = (precision <= 16) ? 16 : precision;
                        }
                        this._format.Append('0', precision);
                        this._formatMap.Append(IntDigit, precision);
                        this._minIntDigitCount = precision;
                        this._decimalPartAllowable = false;

                        this._groupSizes = new int[1];
                        this._exponentPartAllowable = false;
                        // Hexadecimal has integer slots only: no decimal part, exponent or
                        // grouping.
                        this._isHex = true;
                        break;
                }
            }
            else
            {
                // The first pass only records positions and counts. Quoted text and escaped
                // characters are skipped so that a '0', '.' or ',' inside them is not read as a
                // placeholder.
                int intSepPos = -1;
                int intLastDigitPos = -1;
                int decSepPos = -1;
                int decLastDigitPos = -1;
                int expSepPos = -1;
                bool hasPercent = false;
                ArrayList commaPosList = new ArrayList();       // outside placeholder or inside placeholder

                bool isLiteralChar = false;
                bool isSingleQuoteIn = false;
                bool isDoubleQuoteIn = false;

                int count = format.Length;
                for (int i = 0; i < count; i++)
                {
                    char letter = format[i];

                    // A backslash hides the next character. A quote hides everything up to the
                    // matching quote of the same kind.
                    if (isLiteralChar == true)
                    {
                        isLiteralChar = false;
                    }
                    else if (letter == '\\')
                    {
                        isLiteralChar = true;
                    }
                    else if (isSingleQuoteIn == true)
                    {
                        if (letter == '\'')
                            isSingleQuoteIn = false;
                    }
                    else if (isDoubleQuoteIn == true)
                    {
                        if (letter == '"')
                            isDoubleQuoteIn = false;
                    }
                    else if (letter == '0' || letter == '#')
                    {
                        // intSepPos ends up as the index of the first placeholder in the whole
                        // pattern, on either side of the decimal point.
                        if (intSepPos == -1)
                            intSepPos = i;
                        if (decSepPos == -1)
                        {
                            intLastDigitPos = i;
                            // The minimum counts from the first '0' onward, so any '#' after a '0'
                            // also becomes required. With "#0#", the minimum is 2 and the maximum
                            // is 3.
                            if (letter == '0' || this._minIntDigitCount != 0)
                                this._minIntDigitCount++;
                            this._maxIntDigitCount++;
                        }
                        else
                        {
                            // The minimum is moved to the position of the last '0' seen, so
                            // ".0#0#" gives a maximum of 4 and a minimum of 3.
                            _maxDecDigitCount++;
                            if (letter == '0') _minDecDigitCount = _maxDecDigitCount;
                        }
                        // Ends as the last placeholder in the pattern, integer or decimal. Later
                        // steps compare it with decSepPos.
                        decLastDigitPos = i;
                    }
                    else if (letter == ',' && intSepPos != -1 && decSepPos == -1)
                    {
                        // Only commas after the first placeholder and before any '.' are recorded.
                        // Their place decides whether they mean grouping or scaling.
                        commaPosList.Add(i);
                    }
                    else if (letter == '.' && decSepPos == -1)
                    {
                        // Only the first '.' counts as the decimal point. Later ones take no part
                        // in this pass.
                        decSepPos = i;
                    }
                    else if ((letter == 'e' || letter == 'E') && expSepPos == -1 && i < count - 1)
                    {
                        // An exponent needs 'e' or 'E' followed by '0', or by a sign and then '0'.
                        // Only the first one is taken. "E+00" gives the prefixes "E"+positive sign
                        // and "E"+negative sign with 2 required digits. With "e-0" or "e0",
                        // positive exponents show no sign.
                        if (format[i + 1] == '0' || (format[i + 1] == '+' || format[i + 1] == '-') && i < count - 2 && format[i + 2] == '0')
                        {
                            expSepPos = i;
                            string expSign = format.Substring(i, 1);

                            i++;
                            if (format[i] == '0')
                            {
                                this._positiveExponentPrefix = expSign;
                                this._negativeExponentPrefix = expSign + nsign;
                            }
                            else if (format[i] == '+')
                            {
                                this._positiveExponentPrefix = expSign + psign;
                                this._negativeExponentPrefix = expSign + nsign;
                                i++;
                            }
                            else
                            {
                                this._positiveExponentPrefix = expSign;
                                this._negativeExponentPrefix = expSign + nsign;
                                i++;
                            }

                            while (i < count)
                            {
                                if (format[i] != '0')
                                    break;
                                // Starts from the field's default of 0. It counts the consecutive
                                // zeros after the exponent letter and any sign.
                                this._minExpDigitCount++;
                                i++;
                            }
                        }
                    }
                    else if (letter == '\'')
                    {
                        isSingleQuoteIn = true;
                    }
                    else if (letter == '"')
                    {
                        isDoubleQuoteIn = true;
                    }
                    else if (letter == '%')
                    {
                        // A percent sign anywhere outside quotes turns on percent scaling and the
                        // percent separators.
                        hasPercent = true;
                    }
                }

                // The edits go to a copy because the positions found above refer to the unedited
                // pattern. The '#' insertion at decSepPos must happen before the sign is inserted
                // at index 0, or decSepPos would be off by the sign's length.
                StringBuilder editedStringFormat = new StringBuilder(format);

                this._exponentPartAllowable = (expSepPos == -1) ? false : true;

                // A decimal part needs at least one placeholder after the '.', so "0." allows
                // none.
                if (decSepPos != -1 && decLastDigitPos > decSepPos)
                {
                    if (hasPercent)
                        _decimalSeparator = nfi.PercentDecimalSeparator;        // "."
                    else
                        _decimalSeparator = nfi.NumberDecimalSeparator;         // "."
                    this._decimalPartAllowable = true;
                }
                else
                {
                    this._decimalPartAllowable = false;
                }

                if (hasPercent)
                {
                    this._scaleShift = 2;
                }


                // _groupingSizes
                if (intSepPos != -1)
                {
                    // A comma strictly between the first and last integer placeholders turns on
                    // groups of 3, as in "#,##0". A comma after the last integer placeholder
                    // divides by 1000 for each comma: "0,," gives a shift of -6, and "0,.00" gives
                    // -3.
                    if (!this._decimalPartAllowable || (intSepPos < decSepPos))
                    {
                        for (int commaIndex = 0; commaIndex < commaPosList.Count; commaIndex++)
                        {
                            int commaPos = (int)commaPosList[commaIndex];
                            if (commaPos > intSepPos && commaPos < intLastDigitPos)
                            {
                                this._groupSizes = new int[] { 3 };  // ( , was placed within integer string template)
                                this._groupSeparator = (hasPercent) ? (nfi.PercentGroupSeparator) : nfi.NumberGroupSeparator;
                            }
                            else if (commaPos > intLastDigitPos)
                            {
                                if (!this._decimalPartAllowable || commaPos < decSepPos)
                                    this._scaleShift -= 3;
                            }
                        }
                        // With no inner comma, the single zero entry means no grouping.
                        if (this._groupSizes == null)
                            this._groupSizes = new int[1];
                    }
                }

                // With no integer placeholder, as in ".00", and no exponent, a '#' is inserted
                // before the point. The template becomes "000" with map "122", and the integer
                // part is unlimited and optional.
                if (_maxIntDigitCount == 0)
                {
                    if (this._decimalPartAllowable && !this._exponentPartAllowable)
                    {
                        this._minIntDigitCount = 0;
                        this._maxIntDigitCount = int.MaxValue;
                        editedStringFormat.Insert(decSepPos, "#");
                    }
                    this._groupSizes = new int[1];
                }

                // With an exponent, the integer width is fixed at the placeholder count:
                // "#0.00E+00" needs exactly 2 integer digits.
                if (this._exponentPartAllowable)
                    this._minIntDigitCount = this._maxIntDigitCount;

                // A caller-supplied sign is put at the very front of the pattern. Otherwise the
                // pattern's own first negative sign counts only if it comes before the first
                // placeholder, the '.' and the exponent.
                if (this._precededByMinus)
                {
                    editedStringFormat.Insert(0, nsign);
                }
                else
                {
                    int minusPos = format.IndexOf(nsign);
                    this._precededByMinus = ((minusPos != -1) && (intSepPos == -1 || minusPos < intSepPos) && (decSepPos == -1 || minusPos < decSepPos) && (expSepPos == -1 || minusPos < expSepPos)) ? true : false;
                }


                // The second pass emits the template. Quote characters and backslashes are
                // dropped, and the characters they enclose become Literal entries.
                count = editedStringFormat.Length;
                if (count > 0)
                {
                    isLiteralChar = false;
                    isSingleQuoteIn = false;
                    isDoubleQuoteIn = false;
                    // Turns true at a '.' and stays true, so every later placeholder becomes a
                    // DecDigit.
                    bool _isDecPlace = false;
                    expSepPos = -1;

                    for (int i = 0; i < count; i++)
                    {
                        char letter = editedStringFormat[i];

                        if (isLiteralChar == true)
                        {
                            // when "e+\0" or "e-\0"
                            isLiteralChar = false;
                            // The escaped character is copied as a Literal, whatever it is.
                            this._format.Append(letter);
                            this._formatMap.Append(Literal);
                        }
                        else if (letter == '\\')
                        {
                            isLiteralChar = true;
                        }
                        else if (isSingleQuoteIn == true)
                        {
                            if (letter == '\'')
                            {
                                isSingleQuoteIn = false;
                            }
                            else
                            {
                                this._format.Append(letter);
                                this._formatMap.Append(Literal);
                            }
                        }
                        else if (isDoubleQuoteIn == true)
                        {
                            if (letter == '"')
                            {
                                isDoubleQuoteIn = false;
                            }
                            else
                            {
                                this._format.Append(letter);
                                this._formatMap.Append(Literal);
                            }
                        }
                        else if (letter == '\'')
                        {
                            isSingleQuoteIn = true;
                        }
                        else if (letter == '"')
                        {
                            isDoubleQuoteIn = true;
                        }
                        else if (letter == '0' || letter == '#')
                        {
                            // '0' and '#' both become a '0' slot. Whether a digit is required
                            // survives only in the min counts worked out in the first pass.
                            this._format.Append('0');
                            if (!_isDecPlace)
                                this._formatMap.Append(IntDigit);
                            else
                                this._formatMap.Append(DecDigit);
                        }
                        else if ((letter == 'e' || letter == 'E') && expSepPos == -1 && i < count - 1 &&
                                 (editedStringFormat[i + 1] == '0' || (editedStringFormat[i + 1] == '+' || editedStringFormat[i + 1] == '-') && i < count - 2 && editedStringFormat[i + 2] == '0'))
                        {
                            // The whole exponent section becomes a single Exponent slot. The
                            // letter and sign are not copied into the template; they live in the
                            // two exponent prefixes. The trailing i-- undoes the for loop's
                            // increment so the character after the zeros is still read. "0.0E+00"
                            // gives the template "000" with map "123".
                            expSepPos = i;
                            i++;
                            if (editedStringFormat[i] != '0')
                            {
                                i++;
                            }

                            while (i < count && editedStringFormat[i] == '0')
                            {
                                i++;
                            }
                            this._format.Append('0');
                            this._formatMap.Append(Exponent);
                            i--;
                        }
                        else if (letter == '.')
                        {
                            // The point itself adds nothing to the template. The separator text is
                            // kept in _decimalSeparator.
                            _isDecPlace = true;
                        }
                        else if (letter == '%')
                        {
                            // '%' is replaced by the culture's percent symbol, with one Literal
                            // code for each of its characters.
                            this._format.Append(nn.PercentSymbol);
                            this._formatMap.Append(Literal, nn.PercentSymbol.Length);
                        }
                        else if (letter != ',')
                        { // outside placeholder
                            // Any other character is copied as a Literal. Commas reach this branch
                            // only to be dropped, both grouping and scaling ones.
                            this._format.Append(letter);
                            this._formatMap.Append(Literal);
                        }
                    }
                }
            }
        }

        #region " Format class Modules "

        #region " Append0w() "

        /// <summary>
        /// Adds one required integer slot with no upper limit. The standard formats other than 'd'
        /// and hexadecimal start with this.
        /// </summary>
        private void Append0w()
        {
            _format.Append("0");       // at least 1 '0' for integer part
            _formatMap.Append(IntDigit);
            _minIntDigitCount = 1;
            _maxIntDigitCount = int.MaxValue;
        }
        #endregion

        #region " AppendFw "

        /// <summary>
        /// Callers have already replaced a precision of -1. A positive precision fixes the decimal
        /// count, with min equal to max. Zero allows no decimal part and stores no separator.
        /// </summary>
        private void AppendFw(int precision, string decimalSeparator)
        {
            if (precision > 0)
            {  // have decimal part
                this._format.Append('0', precision);
                this._formatMap.Append(DecDigit, precision);
                this._minDecDigitCount = precision;
                this._maxDecDigitCount = precision;
                this._decimalPartAllowable = true;
                this._decimalSeparator = decimalSeparator;
            }
            else
            {   // donot have decimal part
                this._decimalPartAllowable = false;
            }

        }
        #endregion

        #region " OnlyAppend0w "

        /// <summary>
        /// Touches only the template and map. The 'd' branch sets the digit counts itself.
        /// </summary>
        private void OnlyAppend0w(int precision)
        {   
            // at least (precision)'0' for integer part
            this._format.Append('0', precision);
            this._formatMap.Append(IntDigit, precision);
        }
        #endregion

        #region " SetExpPrefix"

        /// <summary>
        /// The standard e, g and r formats always show a sign in the exponent, and for positive
        /// exponents it is the culture's positive sign. A custom pattern shows that sign only when
        /// written with '+'.
        /// </summary>
        private void SetExpPrefix(bool smallE)
        {
            if (smallE)
            {
                this._positiveExponentPrefix = "e" + nn.PositiveSign;
                this._negativeExponentPrefix = "e" + nn.NegativeSign;
            }
            else
            {
                this._positiveExponentPrefix = "E" + nn.PositiveSign;
                this._negativeExponentPrefix = "E" + nn.NegativeSign;
            }
        }

        #endregion

        #region " AppendMinus() "

        /// <summary>
        /// Called after all slots are appended, so the inserted sign ends up before every slot.
        /// Each sign character gets a Literal code at the front of the map.
        /// </summary>
        private void AppendMinus(bool isNegative)
        {
            if (isNegative)
            {
                this._format.Insert(0, nn.NegativeSign);
                this._formatMap.Insert(0, new string(Literal, nn.NegativeSign.Length));
                this._precededByMinus = true;
            }
        }
        #endregion

        #endregion

    }
    #endregion
}
