/*
 * Tracks successive edits of a text against its first state, and builds furigana reading segments
 * for Japanese text through an IME language wrapper. TextChangedTracker is created with the
 * starting text and selection and then given each later state through Update, which reduces the
 * original text to one changed span described by ChangedPosition and ChangedOffset. FuriganaHelper
 * asks IFELanguageWrapper for conversion or reverse-conversion candidates, picks one by matching
 * its reading against a given furigana, and turns its words into FuriganaSegment items collected
 * in FuriganaSegments. ConvertString passes text through KataFilter to switch kana forms, and it
 * is used to turn IME reading clauses into hiragana.
 */
namespace C1.Win.GaldaZo.GrapeCity.Views
{
    using System;
    using System.Collections.Generic;
    using C1.Win.GaldaZo.GrapeCity.Framework.Input;
    using C1.Win.GaldaZo.GrapeCity.Core;
    using C1.Win.GaldaZo.GrapeCity.Editors;
    using System.Text;
    using C1.Win.GaldaZo.GrapeCity.Text.Filters;
    using System.Diagnostics;
    /// <summary>
    /// The first text state stays fixed and every new state is compared with it, so the reported
    /// span always describes the whole difference from the original, not just the last step.
    /// </summary>
    internal class TextChangedTracker
    {
        #region fields
        /// <summary>
        /// -1 means no text difference has been found yet; otherwise it holds the length of the
        /// common prefix of the original and latest text.
        /// </summary>
        int _changedPosition = -1;
        /// <summary>
        /// Number of characters of the original text, starting at _changedPosition, that the change
        /// replaced.
        /// </summary>
        int _changedOffset;
        TextChangedInfo _originalTextChangedInfo;
        TextChangedInfo _lastTextChangedInfo;
        /// <summary>
        /// Every accepted state in order, the starting one included.
        /// </summary>
        List<TextChangedInfo> _trackList = new List<TextChangedInfo>();
        #endregion

        #region properties
        public bool IsChanged
        {
            get
            {
                return _changedPosition != -1;
            }
        }

        public int ChangedPosition
        {
            get
            {
                return _changedPosition;
            }
        }

        public int ChangedOffset
        {
            get
            {
                return _changedOffset;
            }
        }

        public string OldText
        {
            get
            {
                return _originalTextChangedInfo.Text;
            }
        }

        public string NewText
        {
            get
            {
                if (IsChanged)
                    return _lastTextChangedInfo.Text;
                return string.Empty;
            }
        }

        public string ChangedOldText
        {
            get
            {
                // Slice of the original text that was replaced; empty while nothing has changed.
                if (IsChanged)
                    return OldText.Substring(ChangedPosition, ChangedOffset);
                return string.Empty;
            }
        }

        public string ChangedNewText
        {
            get
            {
                if (IsChanged)
                {
                    string oldText = OldText;
                    string newText = NewText;
                    // The replacement length is the replaced length plus the net growth of the
                    // text; e.g. 'abcd' to 'abXcd' at position 2 gives 0 + 5 - 4 = 1 character,
                    // 'X'.
                    return newText.Substring(ChangedPosition, ChangedOffset + newText.Length - oldText.Length);
                }
                return string.Empty;
            }
        }
        #endregion

        public TextChangedTracker(string text, int selectionStart, int selectionLength)
        {
            _originalTextChangedInfo = new TextChangedInfo(text, selectionStart, selectionLength);
            _lastTextChangedInfo = _originalTextChangedInfo;
            _trackList.Add(_lastTextChangedInfo);
        }

        /// <summary>
        /// Ignores null and the very object already recorded last; a state with the same text but
        /// another selection is only appended. When the text differs, it counts the common prefix
        /// and suffix of the original and the new text and treats what lies between them as
        /// changed. Example: original 'abcd' with caret 2, new 'abXcd' with caret 3: prefix bound
        /// min(2,3) = 2 gives prefix 2, suffix bound min(4-2, 5-3) = 2 gives suffix 2 ('cd'), so
        /// position 2 and offset 4-2-2 = 0.
        /// </summary>
        void Update(TextChangedInfo textChangedInfo)
        {
            if (textChangedInfo == null || object.ReferenceEquals(_lastTextChangedInfo, textChangedInfo))
                return;
            if (textChangedInfo.Text != _lastTextChangedInfo.Text)
            {
                string oldText = _originalTextChangedInfo.Text;
                string lastText = _lastTextChangedInfo.Text;
                string curText = textChangedInfo.Text;
                int startLength = 0;
                // The prefix search stops at the smaller of the previous and current selection
                // starts and, once a change exists, at its earlier position, so the changed span
                // can only widen across updates.
                int endMinLength = Math.Min(_lastTextChangedInfo.SelectionStart, textChangedInfo.SelectionStart);
                int startMinLength = _changedPosition == -1 ? endMinLength : Math.Min(_changedPosition, endMinLength);
                for (int i = 0; i < startMinLength; i++)
                {
                    // Counts matching characters up to the bound and stops at the first mismatch.
                    if (oldText[i] == curText[i]) startLength++;
                    else break;
                }
                int endLength = 0;
                // The suffix search is bounded by the text after either selection end and, once a
                // change exists, by the original tail that followed the previous span.
                int startMinLength2 = Math.Min(lastText.Length - _lastTextChangedInfo.SelectionEnd, curText.Length - textChangedInfo.SelectionEnd);
                int endMinLength2 = _changedPosition == -1 ? startMinLength2 : Math.Min(oldText.Length - (_changedOffset + _changedPosition), startMinLength2);
                for (int i = 0; i < endMinLength2; i++)
                {
                    if (oldText[oldText.Length - 1 - i] == curText[curText.Length - 1 - i]) endLength++;
                    else break;
                }
                _changedPosition = startLength;
                // Whatever in the original is neither common prefix nor common suffix counts as
                // replaced.
                _changedOffset = oldText.Length - endLength - startLength;
            }
            _lastTextChangedInfo = textChangedInfo;
            _trackList.Add(_lastTextChangedInfo);
        }

        public void Update(string text, int selectionStart, int selectionLength)
        {
            Update(new TextChangedInfo(text, selectionStart, selectionLength));
        }

        #region class TextChangedInfo
        /// <summary>
        /// Immutable snapshot of a text and its selection; null text is stored as empty.
        /// </summary>
        class TextChangedInfo
        {
            public TextChangedInfo(string text, int selectionStart, int selectionLength)
            {
                this.Text = text ?? string.Empty;
                this.SelectionStart = selectionStart;
                this.SelectionLength = selectionLength;
            }

            public readonly string Text;
            public readonly int SelectionStart;
            public readonly int SelectionLength;

            public int SelectionEnd
            {
                get
                {
                    return SelectionStart + SelectionLength;
                }
            }

            /// <summary>
            /// Value equality: text, selection start and selection length must all match.
            /// </summary>
            public override bool Equals(object obj)
            {
                TextChangedInfo tci = obj as TextChangedInfo;
                if (tci != null)
                {
                    if (tci.Text == this.Text && tci.SelectionStart == this.SelectionStart
                        && tci.SelectionLength == this.SelectionLength)
                        return true;
                }
                return false;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
        #endregion class
    }

    /// <summary>
    /// Stateless helpers; each call creates its own IFELanguageWrapper.
    /// </summary>
    internal static class FuriganaHelper
    {
        // iME の各変換単語を含んだ変換結果の中にふりがなが不正確な文字列が含まれている
        // 完全な変換結果を完成させるために実装
        public static FuriganaSegments GetPreferredFuriganaSegments(string text)
        {
            // Takes the reverse-conversion result for the text and returns null when there is
            // none.
            IFELanguageWrapper ileWrapper = new IFELanguageWrapper();
            SentenceDescriptor sentenceDescriptor = ileWrapper.GetReversionSentenceDescriptor(text);
            if (sentenceDescriptor == null)
                return null;
            FuriganaSegments segments = new FuriganaSegments();
            foreach (var wordDesc in sentenceDescriptor.Words)
            {
                // A word whose output equals its reading gets an empty furigana, so the segment's
                // Furigana falls back to the text itself.
                segments.Add(new FuriganaSegment(wordDesc.InputString, (wordDesc.OutputString == wordDesc.ReadingString ? string.Empty : wordDesc.ReadingString)));
            }
            return segments;
        }

        /// <summary>
        /// First converts the preferred reading forward; if any candidate reproduces the text
        /// exactly, the whole text becomes one segment with that reading, flagged as from the IME.
        /// Otherwise it reverse-converts the text and splits it by words, using the candidate whose
        /// reading equals the preferred reading, or the first candidate when none does. Returns
        /// null when reverse conversion yields nothing.
        /// </summary>
        public static FuriganaSegments GetPreferredFuriganaSegments(string text, string preferredFurigana)
        {
            IFELanguageWrapper ileWrapper = new IFELanguageWrapper();
            var sdList = ileWrapper.GetConversionSentenceDescriptorList(preferredFurigana);
            FuriganaSegments furiganaSegments;
            if (sdList != null)
            {
                foreach (var sd in sdList)
                {
                    if (sd.OutputString == text)
                    {
                        furiganaSegments = new FuriganaSegments();
                        furiganaSegments.Add(new FuriganaSegment(text, preferredFurigana, true));
                        return furiganaSegments;
                    }
                }
            }
            sdList = ileWrapper.GetReversionSentenceDescriptorList(text);
            if (sdList != null && sdList.Count > 0)
            {
                SentenceDescriptor findSD = sdList[0];
                foreach (var sd in sdList)
                {
                    if (sd.ReadingString == preferredFurigana)
                    {
                        findSD = sd;
                        break;
                    }
                }
                furiganaSegments = new FuriganaSegments();
                foreach (var wordDesc in findSD.Words)
                {
                    furiganaSegments.Add(new FuriganaSegment(wordDesc.InputString, (wordDesc.OutputString == wordDesc.ReadingString ? string.Empty : wordDesc.ReadingString)));
                }
                return furiganaSegments;
            }
            return null;
        }

        /// <summary>
        /// Works like the fallback of the preferred overload, but picks the first
        /// reverse-conversion candidate whose reading is a prefix of baseFurigana, defaulting to
        /// the first candidate.
        /// </summary>
        public static FuriganaSegments GetPrefixPreferredFuriganaSegments(string text, string baseFurigana)
        {
            IFELanguageWrapper ileWrapper = new IFELanguageWrapper();
            var sdList = ileWrapper.GetReversionSentenceDescriptorList(text);
            if (sdList != null && sdList.Count > 0)
            {
                SentenceDescriptor findSD = sdList[0];
                foreach (var sd in sdList)
                {
                    if (baseFurigana.StartsWith(sd.ReadingString))
                    {
                        findSD = sd;
                        break;
                    }
                }
                FuriganaSegments furiganaSegments = new FuriganaSegments();
                foreach (var wordDesc in findSD.Words)
                {
                    furiganaSegments.Add(new FuriganaSegment(wordDesc.InputString, (wordDesc.OutputString == wordDesc.ReadingString ? string.Empty : wordDesc.ReadingString)));
                }
                return furiganaSegments;
            }
            return null;
        }

        /// <summary>
        /// Same as the prefix variant, but matches readings that end baseFurigana instead.
        /// </summary>
        public static FuriganaSegments GetSuffixPreferredFuriganaSegments(string text, string baseFurigana)
        {
            IFELanguageWrapper ileWrapper = new IFELanguageWrapper();
            var sdList = ileWrapper.GetReversionSentenceDescriptorList(text);
            if (sdList != null && sdList.Count > 0)
            {
                SentenceDescriptor findSD = sdList[0];
                foreach (var sd in sdList)
                {
                    if (baseFurigana.EndsWith(sd.ReadingString))
                    {
                        findSD = sd;
                        break;
                    }
                }
                FuriganaSegments furiganaSegments = new FuriganaSegments();
                foreach (var wordDesc in findSD.Words)
                {
                    furiganaSegments.Add(new FuriganaSegment(wordDesc.InputString, (wordDesc.OutputString == wordDesc.ReadingString ? string.Empty : wordDesc.ReadingString)));
                }
                return furiganaSegments;
            }
            return null;
        }

        /// <summary>
        /// Builds a sentence descriptor from the IME's finished composition, pairing the i-th
        /// converted clause with the i-th reading clause. Returns null if the IME is missing,
        /// disabled, inactive or not set to LCID 1041, or if there are no clauses or the two clause
        /// counts differ, since the clauses could not then be paired.
        /// </summary>
        public static SentenceDescriptor GetImeCurrentSentenceDescriptor(Ime ime)
        {
            // check Ime enable 
            if (ime == null || !ime.Enable || !ime.IsActive || ime.Language.Culture.LCID != 1041)
                return null;
            int canvertClausesLength = ime.CompositionWindow.ResultClauses.Length;
            int readingClausesLength = ime.CompositionWindow.ResultReadingClauses.Length;
            if (canvertClausesLength == 0 || canvertClausesLength != readingClausesLength)
                return null;
            string str = ime.CompositionWindow.ResultString;
            string readingStr = ime.CompositionWindow.ResultReadingString;
            SentenceDescriptor sentenceDesc = new SentenceDescriptor();
            sentenceDesc.InputString = str;
            sentenceDesc.OutputString = str;
            sentenceDesc.ReadingString = readingStr;
            // ime can composite multi clauses
            for (int i = 0; i < canvertClausesLength; i++)
            {
                Ime.ImeCompositionClause convertClause = ime.CompositionWindow.ResultClauses[i];
                string inputStr = str.Substring(convertClause.Start, convertClause.Length);
                Ime.ImeCompositionClause readingClause = ime.CompositionWindow.ResultReadingClauses[i];
                string readingKanaStr = readingStr.Substring(readingClause.Start, readingClause.Length);
                // Readings are turned into hiragana whatever kana form the IME reported.
                readingKanaStr = ConvertString(readingKanaStr, KanaMode.Hiragana);
                WordDescriptor wordDesc = new WordDescriptor();
                wordDesc.InputString = inputStr;
                wordDesc.OutputString = inputStr;
                wordDesc.ReadingString = readingKanaStr;
                sentenceDesc.Words.Add(wordDesc);
            }
            return sentenceDesc;
        }

        /// <summary>
        /// For each IME word, runs the preferred-furigana lookup with the word's reading and falls
        /// back to the word and its reading as given when the lookup returns null; every resulting
        /// segment is flagged as coming from the IME.
        /// </summary>
        public static FuriganaSegments GetImePreferredFuriganaSegments(SentenceDescriptor imeSentenceDescriptor)
        {
            FuriganaSegments preferredFuriganaSegments = new FuriganaSegments();
            foreach (var wordDescriptor in imeSentenceDescriptor.Words)
            {
                FuriganaSegments tempFuriganaSegments = GetPreferredFuriganaSegments(wordDescriptor.OutputString, wordDescriptor.ReadingString);
                if (tempFuriganaSegments != null)
                {
                    foreach (var tempFurigana in tempFuriganaSegments)
                    {
                        preferredFuriganaSegments.Add(new FuriganaSegment(tempFurigana.Text, tempFurigana.PreferredFurigana, true));
                    }
                }
                else
                {
                    preferredFuriganaSegments.Add(new FuriganaSegment(wordDescriptor.InputString, (wordDescriptor.OutputString == wordDescriptor.ReadingString) ? string.Empty : wordDescriptor.ReadingString, true));
                }
            }
            return preferredFuriganaSegments;
        }

        // DBCS is All Japan character set.
        static char DBCS_J = 'Ｊ';
        static char DBCS_K = 'Ｋ';

        /// <summary>
        /// Rewrites text through KataFilter with a format picked by kanaMode and returns null or
        /// empty input unchanged. Spaces bypass the filter: katakana and hiragana modes emit the
        /// full-width space, the default mode the half-width one, and any other mode keeps the
        /// original character.
        /// </summary>
        public static string ConvertString(string text, KanaMode kanaMode)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            KataFilter kataFilter = new KataFilter();
            if (kanaMode == KanaMode.Katakana)
                kataFilter.Format = @"^KH" + DBCS_J;
            else if (kanaMode == KanaMode.Hiragana)
                kataFilter.Format = @"^KH" + DBCS_K;
            else if (kanaMode == default(KanaMode))
                kataFilter.Format = @"^" + DBCS_J + DBCS_K;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (IsSpace(text[i]))
                {
                    switch (kanaMode)
                    {
                        case KanaMode.Katakana:
                        case KanaMode.Hiragana:
                            sb.Append(DBCS_SPACE);
                            break;
                        default:
                            if (kanaMode == default(KanaMode))
                                sb.Append(SBCS_SPACE);
                            else
                                sb.Append(text[i]);
                            break;
                    }
                    continue;
                }
                // allways write check method because action is performed in check method.
                int charLength;
                string match = kataFilter.Check(text, ref i, out charLength);
                if (!String.IsNullOrEmpty(match))
                    sb.Append(match);
                // Check takes i by reference and moves it past what it consumed; stepping back one
                // lets the loop's own increment resume at that index.
                i--;
            }
            return sb.ToString();
        }

        public const char SBCS_SPACE = ' ';
        public const char DBCS_SPACE = '　';

        /// <summary>
        /// Only the half-width and the full-width space count.
        /// </summary>
        public static bool IsSpace(char ch)
        {
            return ch == SBCS_SPACE || ch == DBCS_SPACE;
        }
    }

    /// <summary>
    /// One piece of text with an optional reading; the text must be non-empty or the constructor
    /// throws ArgumentNullException.
    /// </summary>
    internal class FuriganaSegment
    {
        public FuriganaSegment(string text, string preferredFurigana)
            : this(text, preferredFurigana, false)
        {
        }

        public FuriganaSegment(string text, string preferredFurigana, bool fromIme)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }
            _text = text;
            _preferredFurigana = preferredFurigana;
            _fromIme = fromIme;
        }

        string _text;
        public string Text
        {
            get
            {
                return _text;
            }
        }

        string _preferredFurigana;
        public string PreferredFurigana
        {
            get
            {
                return _preferredFurigana;
            }
        }

        /// <summary>
        /// Falls back to the text itself when no reading is set, e.g. a word stored with an empty
        /// reading because its output equalled its reading.
        /// </summary>
        public string Furigana
        {
            get
            {
                if (!string.IsNullOrEmpty(PreferredFurigana))
                    return PreferredFurigana;
                return this.Text;
            }
        }

        bool _fromIme;
        public bool FromIme
        {
            get
            {
                return _fromIme;
            }
        }
    }

    /// <summary>
    /// Furigana and Text join the segments' values in list order; an empty list gives empty
    /// strings.
    /// </summary>
    internal class FuriganaSegments : List<FuriganaSegment>
    {
        public string Furigana
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (var furigana in this)
                {
                    sb.Append(furigana.Furigana);
                }
                return sb.ToString();
            }
        }

        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (var furigana in this)
                {
                    sb.Append(furigana.Text);
                }
                return sb.ToString();
            }
        }
    }

    // iMEEXTRANS(ふりがな情報を取得できるイベント) の変換対応で使用
    [DebuggerDisplay("Input={InputString}, Output={OutputString}, Reading={ReadingString}")]
    internal class SentenceDescriptor
    {
        public String InputString;
        public String OutputString;
        public String ReadingString;
        /// <summary>
        /// Words starts as an empty list, so callers can add to it directly.
        /// </summary>
        public List<WordDescriptor> Words = new List<WordDescriptor>();
    }

    [DebuggerDisplay("Input={InputString}, Output={OutputString}, Reading={ReadingString}")]
    internal class WordDescriptor
    {
        public String InputString;
        public String OutputString;
        public String ReadingString;
    }

    /// <summary>
    /// Accepts one specific character code as a single included character before it defers to the
    /// base filter's rules.
    /// </summary>
    internal class KataFilter : TextFilterEx2012
    {
        public override bool IsValid(string text, int index, out int charLength)
        {
            if (text[index] == 0x30FC)
            {
                charLength = 1;
                return Include;
            }
            return base.IsValid(text, index, out charLength);
        }
    }
}
