/*
 * Turns a mask string into a list of mask elements and uses that list to check, filter and format
 * the text of a C1MaskedTextView. Setting Mask rebuilds the list through ParseMaskStr, which
 * expands escapes, applies case markers and replaces separator characters with locale strings. The
 * other methods walk the list by position: GetRawValue strips literals and prompt characters,
 * IsStringValid and GetAppliedCharsNum test input against input positions, and the ApplyMask
 * methods build display text. ApplyMaskToCharsNum also writes MaskFull as a side effect and reads
 * IsDelete, and the view supplies PromptChar. An empty mask makes most methods pass the input
 * through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Android.Core;
using Java.Text;
using static C1.Android.Core.DependencyPropertyEx;

namespace C1.Android.Input
{
    /// <summary>
    /// Main class to handle with mask input.
    /// </summary>
    internal class MaskHandler : IDependencyObject
    {

        /// <summary>
        /// Null character used as "unset" for an element's Literal or Wildcard; every method tells
        /// literal positions from input positions by comparing against it.
        /// </summary>
        internal const char MASK_ELEMENT_NONE = '\0';

        // Valid separators for date and time
        internal const string TIME_SEPARATOR_CHARS = ":-.";
        /// <summary>
        /// Fallback separators returned by GetDateTimeSeparator when the locale's formatted
        /// timestamp contains none of the matching separator characters.
        /// </summary>
        internal const string TIME_SEPARATOR_DEFAULT = ":";
        internal const string DATE_SEPARATOR_CHARS = @"/-.";
        internal const string DATE_SEPARATOR_DEFAULT = @"/";

        /// <summary>
        /// One element per displayed character, rebuilt by ParseMaskStr. Positions passed to the
        /// other methods index this list, not the Mask string; escapes, case markers and
        /// multi-character separators make the two lengths differ.
        /// </summary>
        private List<MaskElement> maskArr { get; set; }

        /// <summary>
        /// Source of PromptChar for validation and padding, and of the initial mask.
        /// </summary>
        private C1MaskedTextView maskTextView;
        /// <summary>
        /// Gets or sets the mask string and parses it.
        /// </summary>
        internal string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            // Parsing after storing keeps maskArr in step with every mask change.
            set { SetValue(MaskProperty, value); ParseMaskStr(Mask); }
        }

        /// <summary>
        /// A return value of true means all input elements have been applied to the mask.
        /// </summary>
        internal bool MaskFull
        {
            get { return (bool)GetValue(MaskFullProperty); }
            set { SetValue(MaskFullProperty, value); }
        }

        /// <summary>
        /// When true, ApplyMaskToCharsNum skips spaces in the input instead of placing them into
        /// input positions.
        /// </summary>
        internal bool IsDelete
        {
            get { return (bool)GetValue(IsDeleteProperty); }
            set { SetValue(IsDeleteProperty, value); }
        }
        internal static readonly DependencyProperty MaskProperty = Register((MaskHandler p) => p.Mask, string.Empty);
        internal static readonly DependencyProperty IsDeleteProperty = Register((MaskHandler p) => p.IsDelete, false);
        /// <summary>
        /// Starts true and is rewritten by each ApplyMaskToCharsNum call.
        /// </summary>
        internal static readonly DependencyProperty MaskFullProperty = Register((MaskHandler p) => p.MaskFull, true);
        protected void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }
        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        internal MaskHandler(C1MaskedTextView maskTextView)
        {
            this.maskTextView = maskTextView;
            // Must come before the Mask assignment, because the Mask setter calls ParseMaskStr,
            // which clears maskArr.
            maskArr = new List<MaskElement>();
            Mask = maskTextView.Mask;
            MaskFull = true;
            IsDelete = false;
        }

        /// <summary>
        /// Extract rawvalue from str
        /// </summary>
        internal string GetRawValue(string str)
        {
            // Without a mask, nothing is stripped.
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1)
            {
                return str;
            }
            string rawValue = "";
            int i = 0;
            // Walks str and maskArr in parallel by index, so str is expected to be already-masked
            // text; characters past the end of the mask are dropped. Example: mask "99-99", prompt
            // '_', str "12-3_" gives "123".
            while (i < maskArr.Count && i < str.Length)
            {
                MaskElement element = maskArr.ElementAt(i);
                char c = str.ElementAt(i);
                // Keeps only characters at input positions that are not the prompt character.
                if (element.Literal == MASK_ELEMENT_NONE && c != maskTextView.PromptChar)
                {
                    rawValue = rawValue + c.ToString();
                }
                i++;
            }
            return rawValue;
        }

        /// <summary>
        /// Rebuilds maskArr from scratch. A case marker ('&lt;' or '&gt;') stays in effect until
        /// '|' or the other marker and affects only input elements; markers themselves produce no
        /// element.
        /// </summary>
        internal void ParseMaskStr(string maskStr)
        {
            maskArr.Clear();
            MaskCharCaseType charCaseType = MaskCharCaseType.None;
            char c;
            string charNumFormat = "";
            // The locale is read once per parse, so separators reflect the locale at the time Mask
            // was last set.
            Java.Util.Locale locale = Java.Util.Locale.Default;

            for (int i = 0; maskStr != null && i < maskStr.Length; i++)
            {
                c = maskStr.ElementAt(i);
                switch (c)
                {
                    // Each following character in the mask has literal behavior.
                    case '\\':
                        // Skip and handle when get escapedChar in next round.
                        if (i < maskStr.Length - 1)
                        {
                            // A trailing backslash has no following character, so i is not
                            // advanced and the backslash itself becomes a literal. Example: "\\9"
                            // yields a literal '9', not a digit position.
                            i++;
                        }
                        // Handle escapedChar.
                        c = maskStr.ElementAt(i);
                        maskArr.Add(new MaskElement(c, false, false, MaskCharCaseType.None));

                        break;

                    // Use the '|' character in the mask to turn off the changing of case for all subsequent characters.
                    case '|':
                        charCaseType = MaskCharCaseType.None;
                        break;

                    // Numbers, spaces, and signs
                    case '0':
                    case '9':
                    case '#':

                    // Letters
                    case 'L':
                    case 'l':

                    // Alphanumeric
                    case 'A':
                    case 'a':

                    // Any character
                    case '&':
                        // The eight input kinds above fall through to one element with the same
                        // arguments; only '?' and 'C' below differ in the third argument.
                        maskArr.Add(new MaskElement(c, true, false, charCaseType));
                        break;

                    case '?':
                    case 'C':
                        maskArr.Add(new MaskElement(c, true, true, charCaseType));
                        break;

                    // Separators
                    case '$':
                    case ',':
                    case '.':
                    case '/':
                    case ':':
                        // Each separator character is replaced by a locale string, which can be
                        // several characters long.
                        switch (c)
                        {
                            // Use the '$' character to include the currency symbol in the value.
                            // Use ',' to separate numeric groups
                            // Use '.' to insert the local locale’s number decimal separator.
                            case '$':
                                charNumFormat = NumberFormat.GetInstance(locale).Currency.Symbol;
                                break;
                            case ',':
                                charNumFormat = (Java.Lang.String.ValueOf((NumberFormat.GetInstance(locale) as DecimalFormat).DecimalFormatSymbols.GroupingSeparator));
                                break;
                            case '.':
                                charNumFormat = (Java.Lang.String.ValueOf((NumberFormat.GetInstance(locale) as DecimalFormat).DecimalFormatSymbols.DecimalSeparator));
                                break;
                            // Use '/' to insert a date separator
                            case '/':
                                charNumFormat = GetDateTimeSeparator(true);
                                break;
                            // Insert a separator for time formatting.
                            case ':':
                                charNumFormat = GetDateTimeSeparator(false);
                                break;
                        }
                        // One literal element per character, so a multi-character currency symbol
                        // occupies several display positions.
                        for (int j = 0; j < charNumFormat.Length; j++)
                        {
                            maskArr.Add(new MaskElement(charNumFormat.ElementAt(j), false, false, MaskCharCaseType.None));
                        }
                        break;

                    // Casing
                    case '<':
                        charCaseType = MaskCharCaseType.Lower;
                        break;
                    case '>':
                        charCaseType = MaskCharCaseType.Upper;
                        break;
                    default:
                        // Any other mask character is shown as itself and is never an input
                        // position.
                        maskArr.Add(new MaskElement(c, false, false, MaskCharCaseType.None));
                        break;
                }
            }
        }

        /// <summary>
        /// Tells whether character may sit at a position of kind maskChar. Every kind except
        /// '&amp;' and 'C' also accepts the prompt character, so an unfilled position passes;
        /// '&amp;' and 'C' accept anything, and a literal or unknown kind rejects everything.
        /// </summary>
        internal bool IsCharValid(char maskChar, char character)
        {
            char promptChar = maskTextView.PromptChar;
            switch (maskChar)
            {
                // Digit required
                case '0':
                    // IsDigit, IsLetter and IsAlphanumeric test ASCII ranges only, so accented
                    // letters and non-ASCII digits are rejected.
                    return IsDigit(character) || character == promptChar;

                // Digit or space required
                case '9':
                    return IsDigit(character) || character == ' ' || character == promptChar;

                // Digit or space optional
                case '#':
                    // '#' additionally allows '+' and '-'.
                    return (IsDigit(character) || character == ' ' || character == '+' || character == '-' || character == promptChar);

                // Letter required
                case 'L':
                    return IsLetter(character) || character == promptChar;

                // Letter or space required
                case 'l':
                    return IsLetter(character) || character == ' ' || character == promptChar;

                // Alphanumeric required
                case 'A':
                    return IsAlphanumeric(character) || character == promptChar;

                // Alphanumeric or space  required
                case 'a':
                    return IsAlphanumeric(character) || character == ' ' || character == promptChar;

                // Any character required
                case '&':
                    return true;

                // Letter or space optional
                case '?':
                    return IsLetter(character) || character == ' ' || character == promptChar;

                // Any character
                case 'C':
                    return true;

                // Literal
                default:
                    return false;
            }
        }

        /// <summary>
        /// Checks whether the characters now at input positions from oldMaskPos onward would still
        /// be accepted if moved so that they start at input position newMaskPos. Returns true for
        /// an empty mask, for newMaskPos past the end, and for characters left over once the new
        /// positions run out.
        /// </summary>
        internal bool IsStringValid(string str, uint oldMaskPos, uint newMaskPos)
        {
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1 || newMaskPos >= maskArr.Count)
            {
                return true;
            }

            MaskElement element;
            char chr = MASK_ELEMENT_NONE;
            uint newPos = newMaskPos;

            while (oldMaskPos < maskArr.Count)
            {
                element = maskArr.ElementAt((int)oldMaskPos);
                if ((element as MaskElement).Literal == MASK_ELEMENT_NONE)
                {
                    // Use the last character when past the end of string
                    chr = oldMaskPos < str.Length ? str.ElementAt((int)oldMaskPos) : str.Length > 0 ? str.ElementAt((int)(str.Length - 1)) : maskTextView.PromptChar;

                    // Skips literal positions in the target range; after one input position is
                    // checked, breaks out to take the next old character.
                    while (newPos < maskArr.Count)
                    {
                        element = maskArr.ElementAt((int)newPos);
                        if (element.Wildcard != MASK_ELEMENT_NONE)
                        {
                            if (!IsCharValid(element.Wildcard, chr))
                            {
                                return false;
                            }
                            ++newPos;
                            break;
                        }
                        else
                        {
                            newPos++;
                        }
                    }
                }
                oldMaskPos++;
            }

            return true;
        }

        /// <summary>
        /// Check a valid input sequence of characters
        /// Get max valid characters number in textbox if start position is maskStartPos and text was inputstr
        /// </summary>
        internal uint GetAppliedCharsNum(string inputStr, uint maskStartPos)
        {
            // Without a mask every input character counts.
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1)
            {
                return (uint)inputStr.Length;
            }
            if (maskStartPos >= maskArr.Count)
            {
                return 0;
            }
            uint charValidCount = 0;
            MaskElement element;
            char chr;

            uint i = maskStartPos;
            // Upper bound: the number of positions left from maskStartPos.
            uint maxMaskUsed = (uint)maskArr.Count - i;
            // Each loop step consumes one input character. A rejected character at an input
            // position is dropped without advancing the mask; a literal position consumes and
            // counts whatever character comes next. Example: mask "99-99", start 0, input "12345"
            // returns 5, with '3' counted against the '-' literal.
            for (uint charCounter = 0; charCounter < inputStr.Length && i < maskArr.Count; charCounter++)
            {
                element = maskArr.ElementAt((int)i);
                if (element.Wildcard != MASK_ELEMENT_NONE)
                {
                    chr = inputStr.ElementAt((int)charCounter);
                    if (IsCharValid(element.Wildcard, chr))
                    {
                        charValidCount++;
                        i++;
                    }
                }
                else
                {
                    charValidCount++;
                    i++;
                }
            }

            return charValidCount <= maxMaskUsed ? charValidCount : maxMaskUsed;
        }

        /// <summary>
        /// Apply mask to input from maskStartPos
        /// </summary>
        internal string ApplyMaskToMaskStartPos(string inputStr, uint maskStartPos)
        {
            // maskStartPos is compared with the Mask string length: beyond it the input is
            // returned unchanged, and exactly equal to it the result is null.
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1 || Mask.Length < maskStartPos)
            {
                return inputStr;
            }
            else if (maskStartPos >= Mask.Length)
            {
                return null;
            }

            string builder = "";
            MaskElement element = null;
            char chr;

            uint maskPos = maskStartPos;
            // Caps the result at the positions remaining after maskStartPos.
            uint maxChars = (uint)maskArr.Count - maskStartPos;

            // Each input character is placed after any literals that precede the next input
            // position. Example: mask "99-99", start 0, input "1234" gives "12-34".
            for (uint i = 0; i < inputStr.Length; i++)
            {
                // Copy literals up to the next wildcard.
                while (maskPos < maskArr.Count)
                {
                    element = maskArr.ElementAt((int)maskPos);
                    // The position is consumed before validation, so a rejected character leaves
                    // its slot out of the result instead of retrying at the same position.
                    maskPos++;
                    if (element.Wildcard != MASK_ELEMENT_NONE)
                        break;
                    builder = builder + element.Literal.ToString();
                }

                // Once the mask is exhausted, element keeps the last element; if that is an input
                // position, later characters are tested against it and the excess is cut off
                // below.
                if (element != null && element.Wildcard != MASK_ELEMENT_NONE)
                {
                    chr = inputStr.ElementAt((int)i);
                    if (IsCharValid(element.Wildcard, chr))
                    {
                        builder = builder + chr.ToString();
                    }
                }
            }

            return builder.Length <= maxChars ? builder : builder.Substring(0, (int)maxChars);
        }

        /// <summary>
        /// Apply the mask to all characters in the buffer and also add all literals.
        /// </summary>
        internal string ApplyMaskTo(string inputStr)
        {
            uint charsNum = 0;
            // Delegates with a count of zero.
            return ApplyMaskToCharsNum(inputStr, charsNum);
        }

        /// <summary>
        /// Apply the mask to the characters in the buffer and also add all literals.
        /// </summary>
        internal string ApplyMaskToCharsNum(string inputStr, uint charsNum)
        {
            // Reset first; any input position left holding the prompt character clears it below.
            MaskFull = true;
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1)
            {
                // With no mask, a lone prompt character means empty text.
                if (inputStr.Equals(maskTextView.PromptChar.ToString()))
                {
                    inputStr = "";
                }
                return inputStr;
            }

            string builder = "";
            MaskElement element;
            char chr, vChr;

            uint inputStrPos = 0;
            char promptChar = maskTextView.PromptChar;

            // Produces exactly one output character per mask element, so the result always has the
            // full mask length. Example: mask "99-99", prompt '_', input "12-3" gives "12-3_" and
            // sets MaskFull to false.
            for (uint maskIndex = 0; maskIndex < maskArr.Count; maskIndex++)
            {
                element = maskArr.ElementAt((int)maskIndex);
                chr = element.Literal;

                // When the input already holds this literal at the read pointer, it is consumed,
                // so already-formatted text passes through without shifting.
                if ((element as MaskElement) != null && chr != MASK_ELEMENT_NONE &&
                    inputStr != null && inputStr.Length > inputStrPos && chr == inputStr.ElementAt((int)inputStrPos))
                {
                    inputStrPos++;
                }
                if (element.Wildcard != MASK_ELEMENT_NONE)
                {
                    chr = promptChar;

                    // Testing to see if character has been entered into InputStr.
                    if (inputStr != null && (inputStrPos < inputStr.Length))
                    {
                        uint i = inputStrPos;
                        for (; i < inputStr.Length; i++)
                        {
                            vChr = inputStr.ElementAt((int)i);
                            if (IsCharValid(element.Wildcard, vChr))
                            {
                                // While deleting, a space is skipped so the next character can
                                // fill this position.
                                if (!IsDelete || vChr != ' ')
                                {
                                    chr = vChr;

                                    if (element.Wildcard == '9' ||
                                        element.Wildcard == '#' ||
                                        element.Wildcard == 'l' ||
                                        element.Wildcard == 'a' ||
                                        element.Wildcard == '?')
                                    {
                                        // For kinds that accept a space, a space is shown as the
                                        // prompt character.
                                        chr = chr != ' ' ? chr : promptChar;
                                    }

                                    if (element.CharCase == MaskCharCaseType.Upper)
                                    {
                                        chr = char.ToUpper(chr);
                                        break;
                                    }
                                    else if (element.CharCase == MaskCharCaseType.Lower)
                                    {
                                        chr = char.ToLower(chr);
                                        break;
                                    }
                                    break;
                                }
                            }
                        }
                        // Continues reading after the character used, or after the end when the
                        // scan found nothing.
                        inputStrPos = i + 1;
                    }

                    // Also true when the user typed the prompt character itself.
                    if (chr == promptChar)
                    {
                        MaskFull = false;
                    }
                }

                // Guards against a literal element whose character is the null character.
                if (chr != MASK_ELEMENT_NONE)
                {
                    builder = builder + chr.ToString();
                }
            }
            return builder;
        }

        /// <summary>
        /// Helper function that moves the current position to the next greater position that is still valid in mask.
        /// </summary>
        internal uint GetValidPosition(uint start, bool isForward)
        {
            MaskElement element;
            uint curPos = start;

            // Search valid position backward of Mask
            if (maskArr != null && !isForward)
            {
                // Runs only when start is inside the list; start equal to the count is returned
                // unchanged.
                while (curPos > 0 && curPos < maskArr.Count)
                {
                    element = maskArr.ElementAt((int)(curPos - 1));
                    if (element.Literal == MASK_ELEMENT_NONE)
                    {
                        break;
                    }
                    --curPos;
                }
            }

            // Search valid position forward of Mask
            if (maskArr != null && (curPos == 0 || isForward))
            {
                while (curPos < maskArr.Count)
                {
                    element = maskArr.ElementAt((int)curPos);
                    if (element.Literal == MASK_ELEMENT_NONE)
                    {
                        break;
                    }
                    ++curPos;
                }
            }
            return curPos;
        }

        internal bool IsDigit(char character)
        {
            return '0' <= character && character <= '9';
        }

        internal bool IsLetter(char character)
        {
            return ('a' <= character && character <= 'z') || ('A' <= character && character <= 'Z');
        }

        internal bool IsAlphanumeric(char character)
        {
            return ('0' <= character && character <= '9') || ('a' <= character && character <= 'z') || ('A' <= character && character <= 'Z');
        }

        internal string GetDateTimeSeparator(bool isDate)
        {
            // Formats the current date with the locale's default pattern and takes the first
            // character of the whole formatted string that belongs to the requested separator set.
            SimpleDateFormat dateFormat = new SimpleDateFormat();
            string timeStamp = dateFormat.Format(new Java.Util.Date());
            char[] separatorArr = isDate ? DATE_SEPARATOR_CHARS.ToCharArray() : TIME_SEPARATOR_CHARS.ToCharArray();
            int firstChar = timeStamp.IndexOfAny(separatorArr);
            int count = 1;
            string str = "";
            if (firstChar >= 0 && firstChar < timeStamp.Length)
                str = timeStamp.Substring(firstChar, count);
            // Falls back to the default separator when no separator character was found.
            return str.Length == count ? str : isDate ? DATE_SEPARATOR_DEFAULT : TIME_SEPARATOR_DEFAULT;
        }
    }
}
