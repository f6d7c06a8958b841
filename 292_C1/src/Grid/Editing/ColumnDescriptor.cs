using C1.Win.C1TrueDBGrid;

namespace Grid.Editing
{
    /// <summary>
    /// Pairs a data column with two text values.
    /// </summary>
    internal class ColumnDescriptor
    {
        /// <summary>
        /// Stored exactly as passed to the constructor; no value is checked.
        /// </summary>
        internal string Key;
        internal string Text;
        /// <summary>
        /// Cached DataColumn.
        /// </summary>
        internal C1DataColumn Column;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Key"></param>
        /// <param name="Text"></param>
        internal ColumnDescriptor(C1DataColumn Column, string Key, string Text)
        {
            this.Column = Column;
            this.Key = Key;
            this.Text = Text;
        }
    }
}
