namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Presents the context that represents a current item in the list.
    /// </summary>
    public class C1ListMarkerTemplateContext
    {
        /// <summary>
        /// Only code inside the assembly builds a context; the index and item are fixed for its
        /// lifetime because both setters are private.
        /// </summary>
        internal C1ListMarkerTemplateContext(int index, C1ListItem listItem)
        {
            Index = index;
            ListItem = listItem;
        }

        /// <summary>
        /// Gets the index of current marker in the C1List.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets currently processed C1ListItem object.
        /// </summary>
        public C1ListItem ListItem { get; private set; }
    }
}
