using System.Windows.Media;

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Represents a column in an <see cref="C1Table"/>.
    /// </summary>
    public class C1TableColumn
    {
        /// <summary>
        /// When the table's column list is undone or redone, percent widths are overwritten with
        /// equal shares.
        /// </summary>
        public C1Length Width { get; set; }

        public Brush Background { get; set; }

        internal double Rate { get; set; }
    }
}
