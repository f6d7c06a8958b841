namespace C1.Win.FenleVel
{
    /// <summary>
    /// Text fragment.
    /// </summary>
    public class C1TextFragment
    {
        /// <summary>
        /// Constructs the new C1TextFragment object. 
        /// </summary>
        /// <param name="pageIdx">Page index.</param>
        /// <param name="startPos">Start position.</param>
        /// <param name="length">Length.</param>
        public C1TextFragment(int pageIdx, int startPos, int length)
        {
            PageIdx = pageIdx;
            StartPos = startPos;
            Length = length;

            // The three strings start empty, never null, until the caller fills them in. The page
            // index and positions are stored as given, with no range check.
            Prefix = Text = Suffix = string.Empty;
        }

        /// <summary>
        /// Return page index fragment is belonged to.
        /// </summary>
        public int PageIdx;

        /// <summary>
        /// Return start fragment position.
        /// </summary>
        public int StartPos;

        /// <summary>
        /// Return fragment length.
        /// </summary>
        public int Length;

        /// <summary>
        /// Return text fragment prefix. It can be displayed for search results.
        /// </summary>
        public string Prefix;

        /// <summary>
        /// Return text fragment.
        /// </summary>
        public string Text;

        /// <summary>
        /// Return text fragment postfix. It can be displayed for search results.
        /// </summary>
        public string Suffix;
    }
}
