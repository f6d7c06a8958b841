using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using C1.iOS.Core;

namespace C1.iOS.Input
{
    /// <summary>
    /// The MaskHandler is a helper class of the <see cref="C1.iOS.Input.C1MaskedTextField"/>.
    /// </summary>
    internal class MaskHandler : IDependencyObject
    {
        /// <summary>
        /// The constant represents a character is not defined.
        /// </summary>
        internal const char MASK_ELEMENT_NONE = '\0';

        /// <summary>
        /// The characters are supported time separator.
        /// </summary>
        internal const string TIME_SEPARATOR_CHARS = ":-.";

        /// <summary>
        /// The constant represents a default time separator.
        /// </summary>
        internal const string TIME_SEPARATOR_DEFAULT = ":";

        /// <summary>
        /// The characters are supported date separator.
        /// </summary>
        internal const string DATE_SEPARATOR_CHARS = "/-.";

        /// <summary>
        /// The constant represents a default date separator.
        /// </summary>
        internal const string DATE_SEPARATOR_DEFAULT = "/";

        #region Members

        /// <summary>
        /// The object is linked to the masked text field.
        /// </summary>
        private C1MaskedTextField maskTextView = null;

        /// <summary>
        /// The list of the mask elements.
        /// </summary>
        private List<MaskElement> maskArr
        {
            // Rebuilt from Mask on every set, with one element per output character. Its count can
            // differ from Mask.Length when a locale separator is not exactly one character long.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the input mask.
        /// </summary>
        [Export("Mask")]
        [System.ComponentModel.Browsable(true)]
        internal string Mask
        {
            get
            {
                return (string)GetValue(MaskProperty);
            }

            set
            {
                SetValue(MaskProperty, value);

                // Reparsing here keeps maskArr in step with Mask. A null mask leaves maskArr
                // empty, because ParseMaskStr's loop tests for null.
                ParseMaskStr(this.Mask);
            }
        }

        /// <summary>
        /// Gets or sets the watermark ( <see cref="UIKit.UITextField.Placeholder"/>) 
        /// </summary>
        [Export("Placeholder")]
        [System.ComponentModel.Browsable(true)]
        internal string Placeholder { get; set; }

        /// <summary>
        /// Gets or sets the input whether the masked text field conttent must be full.
        /// If true, each char in the content must be placed in a slot in the <see cref="C1.iOS.Input.C1MaskedTextField.Mask" /> 
        /// otherwise, all chars are invalid.
        /// The default value is true.
        /// </summary>
        [Export("MaskFull")]
        [System.ComponentModel.Browsable(true)]
        internal bool MaskFull
        {
            get { return (bool)GetValue(MaskFullProperty); }
            set { SetValue(MaskFullProperty, (bool)value); }
        }

        /// <summary>
        /// Dependency Property as the backing store for IsDelete.
        /// </summary>
        [Export("IsDelete")]
        [System.ComponentModel.Browsable(true)]
        internal bool IsDelete
        {
            get { return (bool)GetValue(IsDeleteProperty); }
            set { SetValue(IsDeleteProperty, (bool)value); }
        }

        /// <summary>
        /// Dependency Property for Mask. 
        /// </summary>
        internal static readonly DependencyProperty MaskProperty =
            DependencyPropertyEx.Register<MaskHandler, string>(p => p.Mask, string.Empty);

        /// <summary>
        /// Dependency Property for IsDelete. 
        /// </summary>
        internal static readonly DependencyProperty IsDeleteProperty =
            DependencyPropertyEx.Register<MaskHandler, bool>(p => p.IsDelete, false);

        /// <summary>
        /// Dependency Property for MaskFull. 
        /// </summary>
        internal static readonly DependencyProperty MaskFullProperty =
            DependencyPropertyEx.Register<MaskHandler, bool>(p => p.MaskFull, true);
        #endregion

        /// <summary>
        /// Setting the mask value.
        /// </summary>
        /// <param name="dp">The dependency property.</param>
        /// <param name="value">the value is setted.</param>
        protected void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        /// <summary>
        /// Getting the mask value.
        /// </summary>
        /// <param name="dp">The dependency property.</param>
        /// <returns>the value has getted.</returns>
        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        internal MaskHandler(C1MaskedTextField maskTextView)
           : base()
        {
            // maskArr must exist before Mask is assigned, since the Mask setter clears and refills
            // it.
            this.maskTextView = maskTextView;
            maskArr = new List<MaskElement>();
            Mask = null;
            MaskFull = true;
            IsDelete = false;
        }

        /// <summary>
        /// Gets the value containing all literal characters and values entered into input slots.
        /// </summary>
        /// <param name="str">The string would like tobe raw.</param>
        /// <returns>the string has getted.</returns>
        internal string GetRawValue(string str)
        {
            // Each character of str is paired with the mask element at the same index, so str is
            // expected to be already masked. Example: with a "/" date separator, mask "00/00" and
            // text "12/3_" with prompt '_' give "123".
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1)
            {
                return str;
            }

            string raw = "";

            for (uint i = 0u; i < maskArr.Count && i < str.Length; i++)
            {
                char chara;
                MaskElement maskElement = maskArr.ElementAt((int)i);
                chara = str.ElementAt((int)i);

                // if this element is not a literal maks element, and the character differs from PromptChar, append the character
                if (maskElement.Literal == MASK_ELEMENT_NONE && chara != this.maskTextView.PromptChar)
                {
                    raw = string.Concat(raw, chara.ToString());
                }
            }
            return raw;
        }

        /// <summary>
        /// Perform a full parse of the mask string.
        /// </summary>
        /// <param name="maskStr">The mask string.</param>
        internal void ParseMaskStr(string maskStr)
        {
            // Parsing starts from an empty list. Every literal or wildcard character adds
            // elements, while case markers add none.
            maskArr.Clear();

            MaskCharCaseType charCase = MaskCharCaseType.None;
            char chara;
            string separator = "";

            NSLocale local = NSLocale.CurrentLocale;

            for (uint i = 0u; maskStr != null && i < maskStr.Length; i++)
            {
                chara = maskStr.ElementAt((int)i);
                switch (chara)
                {
                    case '0':
                    case '9':
                    case '#':
                    case 'L':
                    case 'l':
                    case 'A':
                    case 'a':
                    case '&':
                        {
                            // Wildcards take input. charCase is the mode set by the last '<', '>'
                            // or '|' before them.
                            maskArr.Add(new MaskElement(chara, true, false, charCase));
                            break;
                        }

                    case '?':
                    case 'C':
                        {
                            maskArr.Add(new MaskElement(chara, true, true, charCase));
                            break;
                        }

                    case '.':
                    case ',':
                    case ':':
                    case '/':
                    case '$':
                        {
                            // Each separator placeholder expands to the current locale's string,
                            // one literal element per character. A two-character currency symbol
                            // therefore takes two positions.
                            if (chara == '$')
                            {
                                separator = local.CurrencySymbol;
                            }
                            else if (chara == ',')
                            {
                                separator = local.GroupingSeparator;
                            }
                            else if (chara == '.')
                            {
                                separator = local.DecimalSeparator;
                            }
                            else if (chara == '/')
                            {
                                separator = GetDateTimeSeparator(true);
                            }
                            else if (chara == ':')
                            {
                                separator = GetDateTimeSeparator(false);
                            }

                            for (uint j = 0u; j < separator.Length; j++)
                            {
                                maskArr.Add(new MaskElement(separator.ElementAt((int)j), false, false, MaskCharCaseType.None));
                            }
                            break;
                        }

                    // Case markers occupy no position and apply to every wildcard that follows,
                    // until the next marker.
                    case '<':
                        {
                            charCase = MaskCharCaseType.Lower;
                            break;
                        }
                    case '>':
                        {
                            charCase = MaskCharCaseType.Upper;
                            break;
                        }
                    case '|':
                        {
                            charCase = MaskCharCaseType.None;
                            break;
                        }
                    case '\\':
                        // The character after a backslash is kept as a literal even if it is a
                        // wildcard or separator. A trailing backslash has nothing to escape and is
                        // itself added as a literal.
                        if (i < maskStr.Length - 1)
                        {
                            i++;
                        }
                        chara = maskStr.ElementAt((int)i);
                        maskArr.Add(new MaskElement(chara, false, false, MaskCharCaseType.None));
                        break;

                    default:
                        // Any unrecognised mask character is a literal shown as it is.
                        maskArr.Add(new MaskElement(chara, false, false, MaskCharCaseType.None));
                        break;
                }
            }
        }

        /// <summary>
        /// Determines whether a character is valid character in a mask element.
        /// </summary>
        /// <param name="maskChar">The mask element.</param>
        /// <param name="character">The character needs check.</param>
        /// <returns>Whether the character is valid character or not.</returns>
        internal bool IsCharValid(char maskChar, char character)
        {
            // Wildcards also accept the prompt character. This lets text that already holds empty
            // slots be masked again without losing its alignment.
            char promptChar = this.maskTextView.PromptChar;

            switch (maskChar)
            {
                case '0':
                    return (IsDigit(character) || character == promptChar);

                case '9':
                    return (IsDigit(character) || character == ' ' || character == promptChar);

                case '#':
                    return (IsDigit(character) || character == ' '
                        || character == '+' || character == '-'
                        || character == promptChar);

                case 'L':
                    return (IsLetter(character) || character == promptChar);

                case 'l':
                    return (IsLetter(character) || character == ' ' || character == promptChar);

                case 'A':
                    return (IsAlphanumeric(character) || character == promptChar);

                case 'a':
                    return (IsAlphanumeric(character) || character == ' ' || character == promptChar);

                case '&':
                    // '&' and 'C' accept any character.
                    return true;

                case '?':
                    return (IsLetter(character) || character == ' ' || character == promptChar);

                case 'C':
                    return true;

                default:
                    // Unknown mask characters accept nothing.
                    return false;
            }
        }

        /// <summary>
        /// Determines whether the string contains only valid input based on the mask.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <param name="oldMaskPos">The character index of the string.</param>
        /// <param name="newMaskPos">The mask index.</param>
        /// <returns>Whether the character is valid character or not.</returns>
        internal bool IsStringValid(string str, uint oldMaskPos, uint newMaskPos)
        {
            // the test is valid if there's no mask or an empty one
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1 || newMaskPos >= maskArr.Count)
            {
                return true;
            }

            // Checks whether, after a deletion, the characters from oldMaskPos on can shift left
            // into the wildcards from newMaskPos on. Literal positions of str are skipped, and
            // each remaining character must fit the next wildcard. Once the wildcards run out, the
            // rest passes.
            char chara = MASK_ELEMENT_NONE;
            MaskElement maskElement;
            uint newMaskPos_ = newMaskPos;

            uint oldMaskPos_ = oldMaskPos;
            while (oldMaskPos_ < maskArr.Count)
            {
                if (maskArr.ElementAt((int)oldMaskPos_).Literal == MASK_ELEMENT_NONE)
                {
                    if (oldMaskPos_ < str.Length)
                    {
                        chara = str.ElementAt((int)oldMaskPos_);
                    }
                    else
                    {
                        // Positions past the end of str are checked with its last character, or
                        // with the prompt when str is empty.
                        uint lastIndex = (uint)(str.Length - 1);
                        chara = str.Length > 0 ? str.ElementAt((int)lastIndex) : this.maskTextView.PromptChar;
                    }

                    while (newMaskPos_ < maskArr.Count)
                    {
                        maskElement = maskArr.ElementAt((int)newMaskPos_);
                        // for unrepeatable wildcard
                        if (maskElement.Wildcard != MASK_ELEMENT_NONE)
                        {
                            if (!IsCharValid(maskElement.Wildcard, chara))
                            {
                                return false;
                            }
                            else
                            {
                                newMaskPos_++;
                                break;
                            }
                        }
                        else
                        {
                            newMaskPos_++;
                        }
                    }
                }
                oldMaskPos_++;
            }
            return true;
        }

        /// <summary>
        /// Gets the number of characters that can be applied.
        /// </summary>
        /// <param name="inputStr">The string validates.</param>
        /// <param name="maskStartPos">Index for the start.</param>
        /// <returns>The number of characters can be applied.</returns>
        internal uint GetAppliedCharsNum(string inputStr, uint maskStartPos)
        {
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1)
            {
                return (uint)inputStr.Length;
            }
            else if (maskStartPos >= maskArr.Count)
            {
                return 0u;
            }

            // Counts the input characters the mask takes in from maskStartPos. A character
            // rejected by a wildcard is dropped without advancing, and a literal element uses up
            // one input character. Example: mask "00", start 0 and input "1x2" give 2.
            uint appliedCharsCount = 0;
            MaskElement maskElement;
            char chara;
            uint maskStartPosNew = maskStartPos;
            uint charsTotal = (uint)(maskArr.Count - maskStartPosNew);

            for (uint i = 0u; i < inputStr.Length && maskStartPosNew < maskArr.Count; i++)
            {
                maskElement = maskArr.ElementAt((int)maskStartPosNew);
                if (maskElement.Wildcard != MASK_ELEMENT_NONE)
                {
                    chara = inputStr.ElementAt((int)i);
                    if (IsCharValid(maskElement.Wildcard, chara))
                    {
                        appliedCharsCount++;
                        maskStartPosNew++;
                    }
                }
                else
                {
                    appliedCharsCount++;
                    maskStartPosNew++;
                }
            }
            // Never more than the elements left from maskStartPos.
            return (appliedCharsCount <= charsTotal) ? appliedCharsCount : charsTotal;
        }

        /// <summary>
        /// Apply mask value to input string from mask start pos.
        /// </summary>
        /// <param name="inputStr">The string validates.</param>
        /// <param name="maskStartPos">Index for the start.</param>
        /// <returns>the masked string has getted.</returns>
        internal string ApplyMaskToMaskStartPos(string inputStr, uint maskStartPos)
        {
            // identify some edge cases
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1 || Mask.Length < maskStartPos)
            {
                return inputStr;
            }
            else if (maskStartPos >= Mask.Length)
            {
                return null;
            }

            // Literals are emitted ahead of each wildcard. A character rejected by its wildcard
            // still uses up that wildcard's slot.
            string retStr = "";

            // track the source and destination indices                
            MaskElement maskElement = null;
            char chara;
            uint maskStartPosNew = maskStartPos;
            uint charsTotal = (uint)(maskArr.Count - maskStartPosNew);

            // iterate over the source string
            for (uint i = 0u; i < inputStr.Length; i++)
            {
                // while the mask character at the current destination
                // is not a wildcard, append any literal
                while (maskStartPosNew < maskArr.Count)
                {
                    maskElement = maskArr.ElementAt((int)maskStartPosNew);
                    maskStartPosNew++;

                    if (maskElement.Wildcard != MASK_ELEMENT_NONE)
                    {
                        break;
                    }

                    retStr = string.Concat(retStr, maskElement.Literal.ToString());
                }

                // at this point, the character is either a wildcard
                // which should hold a character, or we are out of 
                // mask bounds and need to get out of the loop
                if (maskElement != null && maskElement.Wildcard != MASK_ELEMENT_NONE)
                {
                    chara = inputStr.ElementAt((int)i);
                    if (IsCharValid(maskElement.Wildcard, chara))
                    {
                        retStr = string.Concat(retStr, chara.ToString());
                    }
                }
            }

            // The result is cut to the number of elements from maskStartPos on.
            return (retStr.Length <= charsTotal) ? retStr : retStr.Substring(0, (int)charsTotal);
        }

        /// <summary>
        /// Apply mask value to input string.
        /// </summary>
        /// <param name="inputStr">The string validates.</param>
        /// <returns>the masked string has getted.</returns>
        internal string ApplyMaskTo(string inputStr)
        {
            uint charsNum = 0u;

            return ApplyMaskToCharsNum(inputStr, charsNum);
        }

        /// <summary>
        /// Apply the mask from the start of the input string for <paramref name="charsNum"/>, 
        /// and get the masked string. 
        /// </summary>
        /// <param name="inputStr">The string validates.</param>
        /// <param name="charsNum">Index for the start.</param>
        /// <returns>the masked string has getted.</returns>
        internal string ApplyMaskToCharsNum(string inputStr, uint charsNum)
        {
            // MaskFull starts true on every call and is cleared below once any wildcard is left
            // holding the prompt character.
            this.MaskFull = true;
            if (string.IsNullOrEmpty(Mask) || Mask.Length < 1)
            {
                // Without a mask, a text made only of the prompt character counts as empty.
                if (inputStr == this.maskTextView.PromptChar.ToString())
                {
                    inputStr = "";
                }
                return inputStr;
            }

            string ret = "";

            // track the source and destination indices                
            MaskElement maskElement;
            char chara;
            uint inputStrPos = 0u;
            char promptChar = this.maskTextView.PromptChar;

            // Builds one output character per mask element. Example: mask "(000)", prompt '_' and
            // input "12" give "(12_)" and set MaskFull to false.
            for (uint i = 0u; i < maskArr.Count; i++)
            {
                maskElement = maskArr.ElementAt((int)i);

                // if this element is not a literal maks element, append the element's stored (literal) value
                chara = maskElement.Literal;
                // A literal equal to the next input character consumes it, so already formatted
                // text does not get doubled literals. Otherwise the literal is inserted without
                // consuming input.
                if (maskElement != null && chara != MASK_ELEMENT_NONE && inputStr != null && inputStr.Length > inputStrPos && chara == inputStr.ElementAt((int)inputStrPos))
                {
                    inputStrPos++;
                }

                // note: we only support valid mask characters that are non-negative,
                // so if the character is MASK_ELEMENT_NONE, simply skip this and continue
                // to the next bit after the if since this indicates a wildcard match
                if (maskElement.Wildcard != MASK_ELEMENT_NONE)
                {
                    chara = promptChar; // cache the placeholder character

                    if (inputStr != null && inputStrPos < inputStr.Length)
                    {
                        // the input string contains some combination of filter characters
                        // and W-masked characters, so iterate over the string though
                        // the iterator index should only be increased if the current
                        // W-masked character matches our mask.

                        uint j = inputStrPos;
                        // Input characters the wildcard rejects are skipped and lost. Scanning
                        // stops at the first one it accepts.
                        for (; j < inputStr.Length; j++)
                        {
                            char dataCh = inputStr.ElementAt((int)j);
                            if (IsCharValid(maskElement.Wildcard, dataCh))
                            {
                                // While deleting, spaces are skipped, so later characters move
                                // left into the freed slot.
                                if (this.IsDelete)
                                {
                                    if (dataCh == ' ')
                                    {
                                        continue;
                                    }
                                }

                                chara = dataCh;
                                if (maskElement.Wildcard == '9' || maskElement.Wildcard == '#' || maskElement.Wildcard == 'l'
                                    || maskElement.Wildcard == 'a' || maskElement.Wildcard == '?')
                                {
                                    // For wildcards that also allow a space, a space is shown as
                                    // the prompt character.
                                    chara = chara != ' ' ? chara : promptChar;
                                }
                                // if the element case is upper or lower, apply this to whatever character
                                // was set above
                                if (maskElement.CharCase == MaskCharCaseType.Upper)
                                {
                                    chara = Char.ToUpper(chara);
                                    break;
                                }
                                else if (maskElement.CharCase == MaskCharCaseType.Lower)
                                {
                                    chara = Char.ToLower(chara);
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                        // always advance to the next character
                        inputStrPos = j + 1;
                    }

                    // The prompt character here means the slot is still empty.
                    if (chara == promptChar)
                    {
                        MaskFull = false;
                    }
                }

                if (chara != MASK_ELEMENT_NONE)
                {
                    ret = string.Concat(ret, chara.ToString());
                }
            }
            return ret;
        }

        /// <summary>
        /// Advance the cursor to the next valid position.
        /// </summary>
        /// <param name="start">The start position.</param>
        /// <param name="isForward">whether advance the cursor to the next valid position.</param>
        /// <returns>The valid position has gotten.</returns>
        internal uint GetValidPosition(uint start, bool isForward)
        {
            // Returns an index into maskArr. Moving forward, it returns maskArr.Count when no
            // editable slot is left.
            uint pos = start;
            if (this.maskArr != null && !isForward)
            {
                // Moving back, the cursor stops just after the nearest editable slot. From
                // maskArr.Count or beyond it stays where it is.
                while (pos > 0 && pos < this.maskArr.Count)
                {
                    if (this.maskArr.ElementAt((int)pos - 1).Literal == MASK_ELEMENT_NONE)
                    {
                        break;
                    }
                    pos--;
                }
            }

            // Moving forward, or after reaching 0 when moving back, the cursor skips literals to
            // the next editable slot. Example: mask "(000)" forward from 0 gives 1.
            if (this.maskArr != null && (pos == 0 || isForward))
            {
                while (pos < this.maskArr.Count)
                {
                    if (this.maskArr.ElementAt((int)pos).Literal == MASK_ELEMENT_NONE)
                    {
                        break;
                    }
                    pos++;
                }
            }

            return pos;
        }

        /// <summary>
        /// Determines whether the specified char is a digit.
        /// </summary>
        /// <param name="character">The specified char.</param>
        /// <returns>whether the specified char is a digit.</returns>
        internal bool IsDigit(char character)
        {
            // Only ASCII digits count.
            if (character >= '0' && character <= '9')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified char is a letter.
        /// </summary>
        /// <param name="character">The specified char.</param>
        /// <returns>whether the specified char is a letter.</returns>
        internal bool IsLetter(char character)
        {
            // Only ASCII letters count; accented and other Unicode letters are rejected.
            if (character >= 'a' && character <= 'z' || character >= 'A' && character <= 'Z')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified char is a letter or digit.
        /// </summary>
        /// <param name="character">The specified char.</param>
        /// <returns>whether the specified char is a letter or digit.</returns>
        internal bool IsAlphanumeric(char character)
        {
            if ((character >= '0' && character <= '9') || (character >= 'a' && character <= 'z')
                    || (character >= 'A' && character <= 'Z'))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the date/time separator from locale settings.
        /// </summary>
        /// <param name="isDate">The flag to determine getting a date or time separator.</param>
        /// <returns>The separator appears between the fields in the date or time.</returns>
        internal string GetDateTimeSeparator(bool isDate)
        {
            // Formats the current date or time in the locale's short style and takes the first
            // supported separator found in the result.
            var formatter = new NSDateFormatter()
            {
                DateStyle = isDate ? NSDateFormatterStyle.Short : NSDateFormatterStyle.None,
                TimeStyle = isDate ? NSDateFormatterStyle.None : NSDateFormatterStyle.Short
            };
            string str = formatter.ToString(NSDate.Now);

            // get the possible separators
            char[] separators = isDate ? DATE_SEPARATOR_CHARS.ToCharArray() : TIME_SEPARATOR_CHARS.ToCharArray();
            // find the local separator from the formatted string
            int index = str.IndexOfAny(separators);
            // make sure the separator is actually one character in length
            int length = 1;
            string sep = "";
            if (index >= 0 && index < str.Length)
            {
                sep = str.Substring(index, length);
            }

            // The default is used only when no supported separator appears in the formatted text.
            if (sep.Length == 1)
            {
                return sep;
            }
            else if (!isDate)
            {
                return TIME_SEPARATOR_DEFAULT;
            }
            else
            {
                return DATE_SEPARATOR_DEFAULT;
            }
        }
    }
}
