/*
 * Page annotation whose name is stored with a leading '#', which is added only when missing.
 */
using Windows.Foundation;

namespace C1.Xaml.Pdf
{
    internal class PdfTarget : PdfAnnotation
    {
        internal string _name;

        internal PdfTarget(string name, PdfPage page, Rect rc)
            : base(page, rc)
        {
            if (!name.StartsWith("#"))
                name = "#" + name;

            _name = name;
        }
    }
}
