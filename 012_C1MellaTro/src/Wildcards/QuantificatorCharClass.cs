/*
 * Provides the pieces used for wildcard matching. QuantificatorCharCategory tests whether a
 * character belongs to a set by comparing one character, scanning linearly or doing a binary
 * search, chosen by set size. CharHelper turns a character's Unicode category into a single
 * CharCategory bit. Quantificator counts how many input characters one pattern element has
 * consumed, bounded by Min and Max. For each character it tells the caller to swallow it, skip it
 * or reject, and it exposes the resume position and a reset for backtracking.
 */
using System;
using C1.MellaTro;

namespace C1.MellaTro.Wildcards
{
    internal class QuantificatorCharCategory
    {
        /// <summary>
        /// Sets longer than this use binary search, which requires Chars to be sorted. Sets of 2 to
        /// 8 are scanned linearly, and an empty set is scanned and never matches.
        /// </summary>
        private const int SWITCH_TO_BINARY = 8;
        public readonly char[] Chars;
        public readonly CharCategory Categories;
        public readonly FindCharDelegate FindChar;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="chars">Array of the chars to check. Should be sorted if more than one char.</param>
        /// <param name="categories">Categories to check.</param>
        public QuantificatorCharCategory(char[] chars, CharCategory categories)
        {
            Chars = chars;
            Categories = categories;
            if (chars.Length == 1)
            {
                FindChar = FindCharSingle;
            }
            else if (chars.Length > SWITCH_TO_BINARY)
            {
                FindChar = FindCharBinary;
            }
            else
            {
                FindChar = FindCharDirect;
            }
        }

        public delegate bool FindCharDelegate(char[] chars, char value);

        private bool FindCharDirect(char[] chars, char test)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == test)
                {
                    return true;
                }
            }
            return false;
        }

        private bool FindCharBinary(char[] chars, char test)
        {
            int low = 0;
            int high = chars.Length - 1;
            while (low <= high)
            {
                // Midpoint as low plus half the span, which avoids overflowing low + high.
                // Example: low 0 and high 9 give med 4.
                int med = ((high - low) >> 1) + low;
                // The difference of the two chars is negative when chars[med] sorts below test, so
                // the search moves to the right half.
                int cmp = chars[med] - test;
                if (cmp == 0)
                {
                    return true;
                }
                else if (cmp < 0)
                {
                    low = med + 1;
                }
                else
                {
                    high = med - 1;
                }
            }
            return false;
        }

        /// <summary>
        /// Chosen only when the set has exactly one char.
        /// </summary>
        private bool FindCharSingle(char[] chars, char test)
        {
            return chars[0] == test;
        }
    }

    internal class CharInfo
    {
        public char Char;
        public CharCategory Category;
        public CharInfo(char ch, CharCategory charClass)
        {
            Char = ch;
            Category = charClass;
        }
    }

    internal static class CharHelper
    {
        public const char EMPTY_CHAR = '\0';
        public static readonly char[] EMPTY_ARR = new char[] { EMPTY_CHAR };
        /// <summary>
        /// A UnicodeCategory value n becomes the bit 1 &lt;&lt; n, so a lowercase letter (value 1)
        /// yields 2. Value 0 (uppercase letter) is returned as CharCategory.Lu instead of 1
        /// &lt;&lt; 0.
        /// </summary>
        public static CharCategory GetCharCategory(char value)
        {
            int cat = (int)char.GetUnicodeCategory(value);
            if (cat != 0)
            {
                return (CharCategory)(1 << cat);
            }
            else
            {
                return CharCategory.Lu;
            }
        }
    }
    
    /// <summary>
    /// Describes the behavior of the pattern char.
    /// </summary>
    internal class Quantificator
    {
        /// <summary>
        /// A negative Min becomes 0, and a Max of -1 becomes int.MaxValue (unbounded). Any other
        /// negative Max becomes Min, so (2, -2) gives exactly two.
        /// </summary>
        public readonly int Min;
        public readonly int Max;

        /// <summary>
        /// Per-match state: characters consumed, whether the single optional skip was used, and the
        /// first input position tested.
        /// </summary>
        private int _swallowQty;
        private bool _skipedBefore;
        private int _startAt = -1;

        public readonly QuantificatorCharCategory Valid;

        public Quantificator(QuantificatorCharCategory valid, int min, int max)
        {
            Valid = valid;
            Min = min;
            Max = max;
            if (Min < 0)
            {
                Min = 0;
            }
            if (Max < 0)
            {
                if (Max == -1)
                {
                    Max = int.MaxValue;
                }
                else
                {
                    Max = Min;
                }
            }
        }

        /// <summary>
        /// Below Min it must swallow. At Max it rejects. On the first call once Min is reached it
        /// returns AcceptedSkip once, and after that it tries to swallow. A char matches by
        /// category bit or by set membership, and a match that still leaves the count under Min
        /// returns RejectedSwallow. Example with Min 1, Max 3 and matching input: swallow, skip,
        /// swallow, swallow, then Rejected.
        /// </summary>
        public TestResult Test(CharInfo test, int startAt)
        {
            if (_startAt == -1)
            {
                _startAt = startAt;
            }
            TestResult res;
            if (_swallowQty < Min)
            {
                res = TestResult.AcceptedSwallow;
            }
            else if (_swallowQty >= Max)
            {
                res = TestResult.Rejected;
            }
            else if (!_skipedBefore)
            {
                res = TestResult.AcceptedSkip;
                _skipedBefore = true;
            }
            else
            {
                res = TestResult.AcceptedSwallow;
            }

            if (res == TestResult.AcceptedSwallow)
            {
                if (((Valid.Categories & test.Category) != 0) || Valid.FindChar(Valid.Chars, test.Char))
                {
                    _swallowQty++;
                    if (_swallowQty < Min)
                    {
                        res = TestResult.RejectedSwallow;
                    }
                }
                else
                {
                    res = TestResult.Rejected;
                }
            }
            return res;
        }

        /// <summary>
        /// Position just after the consumed characters: a start of 5 with 2 swallowed gives 7.
        /// Before any Test call it returns -1.
        /// </summary>
        public int GetBacktracePos()
        {
            return _startAt + _swallowQty;
        }

        /// <summary>
        /// Must be called before reusing the element at a new position, because Test records the
        /// start position only while _startAt is -1.
        /// </summary>
        public void ResetState()
        {
            _startAt = -1;
            _swallowQty = 0;
            _skipedBefore = false;
        }
    }
}
