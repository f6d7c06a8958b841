using System;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Describes the highlight of the fragment's text range.
    /// </summary>
	public class C1FragmentHighlight
	{
        /// <summary>
        /// Both fields are set once in the constructor and exposed read-only. The attributes are
        /// held by value, so later edits to the caller's struct are not seen here.
        /// </summary>
        C1TextBlockRange _range;
        C1HighlightAttrs _attrs;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FragmentHighlight"/> class with the specified range and highlight attributes.
        /// </summary>
        /// <param name="range">The range of the fragment's text to highlight.</param>
        /// <param name="attrs">Highlight attributes, such as color.</param>
		public C1FragmentHighlight(C1TextBlockRange range, C1HighlightAttrs attrs)
		{
			_range = range;
			_attrs = attrs;
		}
        /// <summary>
        /// Gets the range of the fragment's text to highlight.
        /// </summary>
		public C1TextBlockRange Range
		{
			get { return _range; }
		}
        /// <summary>
        /// Gets the highlight attributes, such as color.
        /// </summary>
		public C1HighlightAttrs Attrs
		{
			get { return _attrs; }
		}
	}
}
