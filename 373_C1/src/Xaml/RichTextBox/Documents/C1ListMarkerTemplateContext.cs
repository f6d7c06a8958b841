namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents the context for a list marker.
    /// </summary>
    public class C1ListMarkerTemplateContext
    {
        /// <summary>
        /// Instances are created only inside this assembly; Index and ListItem cannot change after
        /// construction.
        /// </summary>
        internal C1ListMarkerTemplateContext(int index, C1ListItem listItem)
        {
            this.Index = index;
            this.ListItem = listItem;
        }

        /// <summary>
        /// Gets the index of the list item.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets the list item.
        /// </summary>
        public C1ListItem ListItem { get; private set; }
    }
}
