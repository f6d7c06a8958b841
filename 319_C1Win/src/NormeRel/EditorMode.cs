namespace C1.Win.NormeRel
{
    /// <summary>
    /// Editor modes.
    /// </summary>
    public enum EditorMode
    {
        /// <summary>
        /// WYSIWYG design mode. Document is editable
        /// </summary>
        Design,

        /// <summary>
        /// Source editing mode. Document is editable.
        /// </summary>
        Source,

        /// <summary>
        /// Document preview. Not editable.
        /// </summary>
        Preview
    }
}
