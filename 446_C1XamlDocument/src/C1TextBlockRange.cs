using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a range of text in a document fragment.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1TextBlockRange : IEnumerable<C1TextRange>
    {
        /// <summary>
        /// The <see cref="C1TextBlockRange"/> that represents the whole visible text.
        /// </summary>
        public readonly static C1TextBlockRange Full = new C1TextBlockRange(C1TextRange.Full);

        /// <summary>
        /// Initializes a new empty instance of the <see cref="C1TextBlockRange"/> class.
        /// </summary>
		public C1TextBlockRange()
		{
			_textRanges = new List<C1TextRange>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TextBlockRange"/> class with the specified text ranges.
        /// </summary>
        /// <param name="textRanges">The text ranges that make up this instance.</param>
		public C1TextBlockRange(IList<C1TextRange> textRanges)
		{
			_textRanges = textRanges;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TextBlockRange"/> class with the specified text ranges.
        /// </summary>
        /// <param name="textRanges">The text ranges that make up this instance.</param>
		public C1TextBlockRange(params C1TextRange[] textRanges)
		{
			_textRanges = textRanges;
        }

        /// <summary>
        /// The list supplied by the caller is kept as given, not copied. The params and Full
        /// instances wrap arrays, so Add on them throws NotSupportedException.
        /// </summary>
        IList<C1TextRange> _textRanges;

		/// <summary>
		/// A binary search that assumes the ranges are sorted by start and do not overlap. On a
		/// miss, rangeIndex is the index where a range covering the position would be inserted; it
		/// is 0 when the list is empty.
		/// </summary>
		internal bool FindTextRange(int position, out int rangeIndex)
		{
			int startRange = 0, endRange;
			if (_textRanges.Count <= 0)
			{
				rangeIndex = 0;
				return false;
			}
			endRange = _textRanges.Count - 1;
			do
			{	// find index of the range, containing the specified position
				rangeIndex = (endRange - startRange) / 2 + startRange;
				if (_textRanges[rangeIndex].Contains(position))
					return true;
				if (position > _textRanges[rangeIndex].StartPosition)
					startRange = rangeIndex + 1;
				else
					endRange = rangeIndex - 1;
			} while (startRange <= endRange);
			rangeIndex = startRange;
			return false;
		}

		internal void Add(C1TextRange tr)
		{
			_textRanges.Add(tr);
		}

        public string GetText(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _textRanges.Count; i++)
            {
                sb.Append(s.Substring(_textRanges[i].StartPosition, _textRanges[i].Length));
                if (i < _textRanges.Count - 1)
                {
                    // A space is added between two ranges unless the second starts right after the
                    // first ends. For example, (0,3) followed by (3,2) is joined with no space,
                    // but (0,3) followed by (5,2) gets one.
                    if (_textRanges[i].EndPosition != _textRanges[i + 1].StartPosition - 1)
                        sb.Append(" ");
                }
            }
            return sb.ToString();
        }


        /// <summary>
        /// Gets the number of ranges in the text range.
        /// </summary>
        public int Count { get { return _textRanges.Count; } }

        /// <summary>
        /// Gets the <see cref="C1.Xaml.Document.C1TextRange">text range</see> at the specified index.
        /// </summary>
        public C1TextRange this[int index] { get { return _textRanges[index]; } }

        IEnumerator<C1TextRange> IEnumerable<C1TextRange>.GetEnumerator()
        {
            return _textRanges.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _textRanges.GetEnumerator();
        }
    }
}
