#if WINDOWS_UWP
using Windows.UI.Xaml.Media;
#else
using System.Windows.Media;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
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
