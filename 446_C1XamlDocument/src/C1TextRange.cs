namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a range of text in a document fragment.
    /// </summary>
    public struct C1TextRange
    {
        /// <summary>
        /// Represents a text range that covers the whole visible fragment. 
        /// </summary>
        /// <remarks>
        /// For example, it is used when the fragment's text is highlighted or underlined or striked out etc.
        /// </remarks>
        public static readonly C1TextRange Full = new C1TextRange(0, int.MaxValue);

        int _startPosition;
		int _length;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TextRange"/> struct with the specified start position and the number of characters in the text range.
        /// </summary>
        /// <param name="startIndex">The zero-based start position of this text range in a fragment.</param>
        /// <param name="length">The number of characters in this text range.</param>
		public C1TextRange(int startIndex, int length)
		{
			_startPosition = startIndex;
			_length = length;
        }

        /// <summary>
        /// Determines whether the specified position lies within this text range.
        /// </summary>
        /// <param name="position">The zero-based position to test.</param>
        /// <returns>True if the position is inside this text range; otherwise, false.</returns>
        public bool Contains(int position)
		{
			// Both ends are inclusive. A zero-length range contains no position, because
			// EndPosition is then StartPosition - 1.
			return position >= _startPosition && position <= EndPosition;
		}

        /// <summary>
        /// Gets or sets the zero-based start position of this text range in a fragment.
        /// </summary>
        public int StartPosition
		{
			get { return _startPosition; }
			set { _startPosition = value; }
		}

        /// <summary>
        /// Gets or sets the number of characters in this text range.
        /// </summary>
        public int Length
		{
			get { return _length; }
			set { _length = value; }
		}

        /// <summary>
        /// Gets the zero-based index of the last character in this text range.
        /// </summary>
        public int EndPosition
		{
			// The index of the last character, not one past it. For example, start 2 and length 3
			// give 4.
			get { return _startPosition + _length - 1; }
		}
	}
}
