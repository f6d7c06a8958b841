using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Diagnostics;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines the range of output pages in the standard Print dialog box.
    /// </summary>
    public class OutputRange : IEnumerable, IEnumerable<int>
    {
        /// <summary>
        /// Output range for all pages.
        /// </summary>
        public static readonly OutputRange All = new OutputRange();
        /// <summary>
        /// Output range for all pages inverted.
        /// </summary>
        public static readonly OutputRange AllInverted = new OutputRange() { _inverted = true };

        /// <summary>
        /// Inclusive page interval. int.MinValue as Min or int.MaxValue as Max marks an open end.
        /// </summary>
        struct Range
        {
            public int Min;
            public int Max;

            public Range(int min, int max)
            {
                Min = min;
                Max = max;
            }

            public override string ToString()
            {
                // Examples: (3,3) gives "3", (2,5) gives "2-5", (4,open) gives "4-", (open,7)
                // gives "-7".
                if (Min != int.MinValue && Max != int.MaxValue)
                    return Min == Max ? Min.ToString() : string.Format("{0}-{1}", Min, Max);
                else if (Min != int.MinValue)
                    return (Min.ToString() + "-");
                else if (Max != int.MaxValue)
                    return ("-" + Max.ToString());
                // Both ends open; TryParse never produces this.
                return "..";
            }

            public bool InRange(int minPageNumber, int maxPageNumber)
            {
                // An open end always counts as inside the limits.
                return (Min == int.MinValue || Min >= minPageNumber) && (Max == int.MaxValue || Max <= maxPageNumber);
            }
            public bool Contains(int pageNumber)
            {
                // Tests the raw bounds, without clamping to document limits.
                return pageNumber >= Min && pageNumber <= Max;
            }
            /// <summary>
            /// Open ends take the document limits. With pages 1..10, "-3" counts 3 and "8-" counts
            /// 3. The result can be zero or negative if the range lies outside the document.
            /// </summary>
            public int GetRange(int minPageNumber, int maxPageNumber)
            {
                int min = Min == int.MinValue ? minPageNumber : Min;
                int max = Max == int.MaxValue ? maxPageNumber : Max;
                return max - min + 1;
            }

            /// <summary>
            /// Clamps the lower bound up to the document's first page.
            /// </summary>
            public int GetMin(int min)
            {
                return Math.Max(Min, min);
            }
            public int GetMax(int max)
            {
                // Clamps the upper bound down to the document's last page.
                return Math.Min(Max, max);
            }
        }

        /// <summary>
        /// Null ranges mean all pages, as in the All and AllInverted singletons.
        /// </summary>
        Range[] _ranges;
        bool _inverted;

        OutputRange()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputRange"/> class.
        /// </summary>
        /// <param name="fromPage">String containing Spage of Output Pages Range.</param>
        /// <param name="toPage">String containing Epage of Output Pages Range.</param>
        /// <param name="inverted">Bool variable indicating whether the Output Pages Range is revers.</param>
        public OutputRange(int fromPage, int toPage, bool inverted)
        {
            // Bounds are stored in ascending order whatever the argument order; inverted only
            // changes the enumeration direction.
            _inverted = inverted;
            if (toPage < fromPage)
                _ranges = new Range[] { new Range(toPage, fromPage) };
            else
                _ranges = new Range[] { new Range(fromPage, toPage) };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputRange"/> class.
        /// </summary>
        /// <param name="fromPage">String containing page of Output Pages Range.</param>
        /// <param name="toPage">String containing page of Output Pages Range.</param>
        public OutputRange(int fromPage, int toPage)
            : this(fromPage, toPage, (fromPage > toPage))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputRange"/> class.
        /// </summary>
        /// <param name="pageNumbers">String containing Output Pages Range.</param>
        public OutputRange(int[] pageNumbers) : this(pageNumbers, false) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputRange"/> class.
        /// </summary>
        /// <param name="pages">String containing Output Pages Range.</param>
        public OutputRange(string pages) : this(pages, false) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputRange"/> class.
        /// </summary>
        /// <param name="pageNumbers">String containing Output Pages Range.</param>
        /// <param name="inverted">True to enumerate the pages in reverse order.</param>
        public OutputRange(int[] pageNumbers, bool inverted)
        {
            // Both null and empty arrays throw ArgumentNullException.
            if (pageNumbers == null || pageNumbers.Length == 0)
                throw new ArgumentNullException();

            _inverted = inverted;
            // Each number becomes a one-page range, with order and duplicates kept, so a duplicate
            // is enumerated twice.
            _ranges = new Range[pageNumbers.Length];
            for (int i = 0; i < pageNumbers.Length; i++)
                _ranges[i] = new Range(pageNumbers[i], pageNumbers[i]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputRange"/> class.
        /// </summary>
        /// <param name="pages">String containing Output Pages Range.</param>
        /// <param name="inverted">True to enumerate the pages in reverse order.</param>
        public OutputRange(string pages, bool inverted)
        {
            Range[] r;
            // Unparsable text throws, unlike the static TryParse, which returns false.
            if (TryParse(pages, out r) == false)
                throw new Exception(string.Format(Strings.InvalidString, pages, nameof(OutputRange)));

            _inverted = inverted;
            _ranges = r;
        }

        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // XOR ignores the order of ranges, while Equals is order-sensitive; equal objects
            // still hash alike.
            int n = 0;
            if (_ranges != null)
            {
                foreach (Range range in _ranges)
                    n ^= range.GetHashCode();
            }
            return n ^ (_inverted ? 1 : 0);
        }

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            OutputRange o = obj as OutputRange;
            if (o == null || _inverted != o._inverted)
                return false;

            if (_ranges == null && o._ranges != null)
                return false;
            if (_ranges != null && o._ranges == null)
                return false;
            if (_ranges == null && o._ranges == null)
                return true;
            if (_ranges.Length != o._ranges.Length)
                return false;

            for (int i = 0; i < _ranges.Length; i++)
            {
                // Range is a struct, so its default Equals compares Min and Max.
                if (!_ranges[i].Equals(o._ranges[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Converts output range to string comma-separated page numbers or ranges.
        /// </summary>
        /// <returns>Output range as string.</returns>
        public override string ToString()
        {
            // No ranges means all pages, which prints as the localized all-pages text.
            if (_ranges == null || _ranges.Length == 0)
                return Strings.PageRangeAllPages;
            if (_ranges.Length == 1)
                return _ranges[0].ToString();

            StringBuilder res = new StringBuilder(_ranges[0].ToString());
            for (int i = 1; i < _ranges.Length; i++)
            {
                res.Append(",");
                res.Append(_ranges[i].ToString());
            }
            return res.ToString();
        }

        /// <summary>
        /// Checks if the output range contains the specified page number.
        /// </summary>
        /// <param name="pageNumber">the page number to look for.</param>
        /// <returns>true if the output range contains the page number, false otherwise.</returns>
        public bool Contains(int pageNumber)
        {
            // No ranges means every page is contained.
            if (_ranges == null || _ranges.Length == 0)
                return true;
            foreach (Range r in _ranges)
            {
                if (r.Contains(pageNumber))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the enumerator for output range evaluation.
        /// </summary>
        /// <param name="minPageNumber">the page index of the first page in the document to enumerate (i.e. for first N output pages).</param>
        /// <param name="maxPageNumber">the page number of the last page in the document to enumerate (i.e. for last N output pages).</param>
        /// <returns>Enumerator.</returns>
        public IEnumerator<int> GetEnumerator(int minPageNumber, int maxPageNumber)
        {
            return new Enumerator(this, minPageNumber, maxPageNumber);
        }
        /// <summary>
        /// Returns the enumerator for output range evaluation.
        /// </summary>
        /// <param name="maxPageNumber">the page index of the last page in the document to enumerate (i.e. for last N output pages).</param>
        /// <returns>Enumerator.</returns>
        public IEnumerator<int> GetEnumerator(int maxPageNumber)
        {
            return GetEnumerator(1, maxPageNumber);
        }
        /// <summary>
        /// Returns the enumerator for output range evaluation.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator<int> GetEnumerator()
        {
            // With no upper limit the enumeration can run up to int.MaxValue, so callers should
            // pass the real last page.
            return GetEnumerator(1, int.MaxValue);
        }

        /// <summary>
        /// Checks if the range is inside page number limits.
        /// </summary>
        /// <param name="minPageNumber">Min allowed page index.</param>
        /// <param name="maxPageNumber">Max allowed page index.</param>
        /// <returns>true if all ranges are inside the limits, false otherwise.</returns>
        public bool InRange(int minPageNumber, int maxPageNumber)
        {
            if (_ranges == null || _ranges.Length == 0)
                return true;
            foreach (Range r in _ranges)
            {
                if (!r.InRange(minPageNumber, maxPageNumber))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gets page number.
        /// </summary>
        /// <param name="pageIndex">Page number index (0-based).</param>
        /// <param name="minPageNumber">the page index of the first page in the document (i.e. for first N output pages).</param>
        /// <param name="maxPageNumber">the page number of the last page in the document (i.e. for last N output pages).</param>
        /// <returns>The requested page index or -1 if the range doesn't contain the page</returns>
        public int GetPage(int pageIndex, int minPageNumber, int maxPageNumber)
        {
            // Linear walk in enumeration order, so inverted ranges count from the end. pageIndex
            // is 0-based.
            IEnumerator<int> en = GetEnumerator(minPageNumber, maxPageNumber);
            while (en.MoveNext())
            {
                if (pageIndex == 0)
                    return en.Current;
                pageIndex--;
            }
            Debug.Assert(false);
            return -1;
        }

        /// <summary>
        /// Gets the number of pages defined by the range.
        /// </summary>
        /// <param name="minPageNumber">The page number of the first page in the document.</param>
        /// <param name="maxPageNumber">The page number of the last page in the document.</param>
        /// <returns>The number of pages</returns>
        public int GetPageCount(int minPageNumber, int maxPageNumber)
        {
            // No ranges: every document page counts. For example, 1..10 gives 10.
            if (_ranges == null || _ranges.Length == 0)
                return maxPageNumber - minPageNumber + 1;

            int n = 0;
            foreach (Range range in _ranges)
                n += range.GetRange(minPageNumber, maxPageNumber);
            return n;
        }

        /// <summary>
        /// Gets min page number.
        /// </summary>
        /// <param name="minPageNumber">min page number found in the document.</param>
        /// <returns>New min page number</returns>
        public int GetMinPage(int minPageNumber)
        {
            if (_ranges == null || _ranges.Length == 0)
                return minPageNumber;

            // Smallest clamped start. For example, "5-7,2" with first page 1 gives 2.
            int min = _ranges[0].GetMin(minPageNumber);
            for (int i = 1; i < _ranges.Length; i++)
                min = Math.Min(min, _ranges[i].GetMin(minPageNumber));
            return min;
        }

        /// <summary>
        /// Gets max page number.
        /// </summary>
        /// <param name="maxPageNumber">max page number found in the document.</param>
        /// <returns>New max page number</returns>
        public int GetMaxPage(int maxPageNumber)
        {
            if (_ranges == null || _ranges.Length == 0)
                return maxPageNumber;

            int max = _ranges[0].GetMax(maxPageNumber);
            // Largest clamped end across all ranges.
            for (int i = 1; i < _ranges.Length; i++)
                max = Math.Max(max, _ranges[i].GetMax(maxPageNumber));
            return max;
        }

        /// <summary>
        /// Gets OutputRange Type.
        /// </summary>
        public OutputRangeType Type
        {
            get
            {
                if (_ranges == null || _ranges.Length == 0)
                    return OutputRangeType.All;
                // Only a single closed range is a PageRange; an open-ended range or several ranges
                // count as a PageList.
                if (_ranges.Length == 1 && _ranges[0].Min != int.MinValue && _ranges[0].Max != int.MaxValue)
                    return OutputRangeType.PageRange;
                return OutputRangeType.PageList;
            }
        }

        /// <summary>
        /// Gets whether the pages are enumerated in reverse order.
        /// </summary>
        public bool Inverted
        {
            get { return _inverted; }
        }

        /// <summary>
        /// Gets FromPage.
        /// </summary>
        public int FromPage
        {
            get
            {
                // Valid only for a PageRange; otherwise this throws.
                if (Type != OutputRangeType.PageRange)
                    throw new ArgumentException();
                return _ranges[0].Min;
            }
        }

        /// <summary>
        /// Gets ToPage.
        /// </summary>
        public int ToPage
        {
            get
            {
                if (Type != OutputRangeType.PageRange)
                    throw new ArgumentException();
                return _ranges[0].Max;
            }
        }

        /// <summary>
        /// Grammar: comma-separated items, each either "n" or "a-b", where either side of the
        /// hyphen may be empty to leave that end open.
        /// </summary>
        static bool TryParse(string s, out Range[] ranges)
        {
            ranges = null;

            if (s == null)
                return false;
            s = s.Trim();
            if (s.Length == 0)
                return false;

            List<Range> ar = new List<Range>();
            foreach (string str in s.Split(','))
            {
                string p = str.Trim();
                // An empty item, such as in "1,,3", fails the whole parse.
                if (string.IsNullOrEmpty(p))
                    return false;
                // The split is at the first hyphen, so "-3" reads as an open start up to page 3,
                // not as a negative number.
                int index = p.IndexOf('-');
                if (index < 0)
                {
                    int n;
                    if (!int.TryParse(p, out n))
                        return false;
                    ar.Add(new Range(n, n));
                }
                else
                {
                    int min = int.MinValue;
                    int max = int.MaxValue;
                    string ss = p.Substring(0, index).Trim();
                    if (!string.IsNullOrEmpty(ss))
                    {
                        if (!int.TryParse(ss, out min))
                            return false;
                    }
                    ss = p.Substring(index + 1).Trim();
                    if (!string.IsNullOrEmpty(ss))
                    {
                        if (!int.TryParse(ss, out max))
                            return false;
                    }
                    // A lone "-" with both ends open is rejected.
                    if (min == int.MinValue && max == int.MaxValue)
                        return false;
                    // Reversed bounds are swapped, so "7-3" becomes 3..7.
                    if (min > max)
                        ar.Add(new Range(max, min));
                    else
                        ar.Add(new Range(min, max));
                }
            }
            ranges = ar.ToArray();
            return true;
        }

        /// <summary>
        /// Parses output range from string.
        /// </summary>
        /// <param name="s">String to parse.</param>
        /// <param name="range">Output range.</param>
        /// <returns>true if output range has been parsed successfully, false otherwise.</returns>
        public static bool TryParse(string s, out OutputRange range)
        {
            range = null;

            Range[] ranges;
            if (TryParse(s, out ranges) == false)
                return false;

            // Ranges parsed here are never inverted.
            range = new OutputRange() { _ranges = ranges };
            return true;
        }

        /// <summary>
        /// Provides the implementation of the generic method. Iteration is predefined for all pages.
        /// </summary>
        /// <returns>Generic enumerator. </returns>
        IEnumerator<int> IEnumerable<int>.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Provides the implementation of the method.
        /// </summary>
        /// <returns>Enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Implements the enumerator for OutputRange class.
        /// </summary>
        public class Enumerator : IEnumerator, IEnumerator<int>
        {
            OutputRange _range;

            int _minPageNumber;
            int _maxPageNumber;

            /// <summary>
            /// Step of +1 forward or -1 when inverted. It moves both the page number and the range
            /// index.
            /// </summary>
            int _delta;

            // 0-based index in an array of ranges
            int _rangeIndex;
            int _rangeMin;
            int _rangeMax;

            int _pageNumber;

            /// <summary>
            /// Initializes a new instance of the <see cref="Enumerator"/> class.
            /// </summary>
            /// <param name="range">An instance of <see cref="OutputRange"/> enumerated.</param>
            /// <param name="minPageNumber">minPageNumber.</param>
            /// <param name="maxPageNumber">maxPageNumber.</param>
            public Enumerator(OutputRange range, int minPageNumber, int maxPageNumber)
            {
                _range = range;
                _minPageNumber = minPageNumber;
                _maxPageNumber = maxPageNumber;
                _delta = range.Inverted ? -1 : 1;
                // -1 means before the start, -2 means past the end, and 0 or more means a range is
                // active.
                _rangeIndex = -1;
            }

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public int Current
            {
                get
                {
                    // According to IEnumerable, the method is expected to throw the InvalidOperationException
                    if (_rangeIndex < 0)
                        throw new InvalidOperationException();
                    return _pageNumber;
                }
            }

            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            public void Reset()
            {
                _rangeIndex = -1;
            }

            /// <summary>
            /// Advances the enumerator to the next element in the collection.
            /// </summary>
            /// <returns>True if the enumerator was successfully advanced to the next element; 
            /// false if the enumerator has passed the end of the collection.</returns>
            public bool MoveNext()
            {
                if (_rangeIndex >= 0)
                {
                    // Near int.MaxValue the increment overflows to a negative value, which fails
                    // the bounds check and ends the range.
                    _pageNumber += _delta;
                    if (_pageNumber >= _rangeMin && _pageNumber <= _rangeMax)
                        return true;

                    // switch to the next range
                    _rangeIndex += _delta;

                    // Stepping past either end of the range array finishes the enumeration.
                    if (_range._ranges == null || _range._ranges.Length == 0 || _rangeIndex < 0 || _rangeIndex >= _range._ranges.Length)
                    {
                        _rangeIndex = -2;

                        return false;// end of enumeration
                    }
                    _rangeMin = _range._ranges[_rangeIndex].GetMin(_minPageNumber);
                    _rangeMax = _range._ranges[_rangeIndex].GetMax(_maxPageNumber);
                    // When inverted, each range starts from its top page.
                    _pageNumber = _delta < 0 ? _rangeMax : _rangeMin;

                    return (_pageNumber >= _rangeMin && _pageNumber <= _rangeMax) || MoveNext();
                }
                if (_rangeIndex == -1)
                {
                    if (_range._ranges == null || _range._ranges.Length == 0)
                    {
                        // With no ranges, the whole document is treated as a single range.
                        _rangeIndex = 0;
                        _rangeMin = _minPageNumber;
                        _rangeMax = _maxPageNumber;
                    }
                    else
                    {
                        _rangeIndex = _delta < 0 ? _range._ranges.Length - 1 : 0;
                        _rangeMin = _range._ranges[_rangeIndex].GetMin(_minPageNumber);
                        _rangeMax = _range._ranges[_rangeIndex].GetMax(_maxPageNumber);
                    }
                    _pageNumber = _delta < 0 ? _rangeMax : _rangeMin;

                    // Fails when the clamped first range is empty (min above max), which moves on
                    // to the next range.
                    if (_pageNumber >= _rangeMin && _pageNumber <= _rangeMax)
                        return true;

                    return MoveNext();
                }
                // Once finished, the enumerator keeps returning false until Reset.
                return false;
            }

            // generic IEnumerator

            int IEnumerator<int>.Current { get { return Current; } }

            void IDisposable.Dispose() { }

            // IEnumerator

            object IEnumerator.Current { get { return Current; } }

            bool IEnumerator.MoveNext() { return MoveNext(); }

            void IEnumerator.Reset() { Reset(); }
        }
    }
}
