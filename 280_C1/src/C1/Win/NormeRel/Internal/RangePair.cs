using System.Diagnostics.CodeAnalysis;
using C1.Win.NormeRel.Internal.HTML;


namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Provides information about selection start and end points.
    /// </summary>
    internal class RangePair
    {
        private long _plCharStartPos;
        private long _plCharEndPos;
        /// <summary>
        /// The outer bounds default to the widest possible range until they are set.
        /// </summary>
        private long _plElemStartPos = long.MinValue;
        private long _plElemEndPos = long.MaxValue;
        private string _selectedXml;
        private string _elemPlainText;
        private string _outerXml;
        private string _innerXml;

        public long Start
        {
            get { return _plCharStartPos; }
            set { _plCharStartPos = value; }
        }

        public long End
        {
            get { return _plCharEndPos; }
            set { _plCharEndPos = value; }
        }

        public long OuterStart
        {
            get { return _plElemStartPos; }
            set { _plElemStartPos = value; }
        }

        public long OuterEnd
        {
            get { return _plElemEndPos; }
            set { _plElemEndPos = value; }
        }

        public long Length
        {
            get { return _plCharEndPos - _plCharStartPos; }
        }

        public long OuterLength
        {
            get { return _plElemEndPos - _plElemStartPos; }
        }

        /// <summary>
        /// Checks if caret is located in this range.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool IsInRange(long pos)
        {
            // Both ends are inclusive, so a caret sitting exactly on Start or End counts as
            // inside.
            return (_plCharStartPos <= pos && pos <= _plCharEndPos);
        }

        /// <summary>
        /// Checks if caret is located between the outer end and the range end.
        /// </summary>
        public bool IsInTrailingRange(long pos)
        {
            // False unless the outer end lies before the range end. For example, with OuterEnd 8
            // and End 10, the positions 8 to 10 match.
            return (_plElemEndPos < _plCharEndPos && _plElemEndPos <= pos && pos <= _plCharEndPos);
        }

        /// <summary>
        /// Checks if caret is located between the range start and the outer start.
        /// </summary>
        public bool IsInLeadingRange(long pos)
        {
            // False unless the range start lies before the outer start. For example, with Start 2
            // and OuterStart 5, the positions 2 to 5 match.
            return (_plCharStartPos < _plElemStartPos && _plCharStartPos <= pos && pos <= _plElemStartPos);
        }

        /// <summary>
        /// Gets whether selection is not an empty range.
        /// </summary>
        public bool IsValid
        {
            // A zero-length range with Start equal to End still counts as valid. Only a negative
            // start, or an end before the start, is invalid.
            get { return _plCharStartPos >= 0 && _plCharEndPos >= _plCharStartPos; }
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        public string Tag
        {
            get { return _selectedXml; }
            set { _selectedXml = value; }
        }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        public string Format
        {
            get { return _elemPlainText; }
            set { _elemPlainText = value; }
        }

        /// <summary>
        /// Gets or sets the prefix.
        /// </summary>
        public string Prefix
        {
            get { return _outerXml; }
            set { _outerXml = value; }
        }

        /// <summary>
        /// Gets or sets the suffix.
        /// </summary>
        public string Suffix
        {
            get { return _innerXml; }
            set { _innerXml = value; }
        }
    }
}
