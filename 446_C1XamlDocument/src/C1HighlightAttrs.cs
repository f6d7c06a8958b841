using Windows.UI;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Describes attributes used to highlight text in document.
    /// </summary>
	public struct C1HighlightAttrs
	{
        /// <summary>
        /// A value type, so each copy carries its own colors; changing a copy does not affect a
        /// C1FragmentHighlight that already holds one.
        /// </summary>
        Color _backColor;
        Color _foreColor;

        /// <summary>
        /// Gets or sets the background highlight color.
        /// </summary>
        public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
        }
        /// <summary>
        /// Gets or sets the foreground highlight color.
        /// </summary>
        public Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}
	}
}
