/*
 * Defines a public class with no state; its only constructor takes no arguments and does nothing.
 */
namespace C1.WPF.PdfViewer.Design
{
    public class ProvideAttributeTable
    {
        public ProvideAttributeTable()
        {
        }
    }
}
