// Taken across from the WPF copy (178_C1WPFRichTextBox/src/Documents/C1TableColumn.cs): no UWP part holds this class. Only the namespace and the WPF usings were
// changed to UWP's (Windows.UI.Xaml).
using Windows.UI.Xaml.Media;
using Windows.UI;

namespace C1.Xaml.RichTextBox.Documents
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
