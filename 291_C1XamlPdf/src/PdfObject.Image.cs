// Written from its caller (the UWP viewer's PdfPageElement, which decodes an image XObject once and keeps the picture
// with the object): what the viewer's PDF object holds beside 291's later version of it.
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Pdf
{
    partial class PdfObject
    {
        /// <summary>The image this object's stream was decoded to, kept for the next time the page is drawn; null until then.</summary>
        public ImageSource ImageSource { get; set; }
    }
}
