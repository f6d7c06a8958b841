/*
 * Holds one printable paper size: its print media identifier, width, height and display caption,
 * all set once by the constructor and read through internal fields.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Graphics.Printing;
using Windows.Graphics.Printing.OptionDetails;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.SsrsViewer
{
    internal class PaperSize
    {
        internal PrintMediaSize MediaSize;
        internal double Width;
        internal double Height;
        internal string Caption;

        internal PaperSize(PrintMediaSize mediaSize, double width, double height, string caption)
        {
            MediaSize = mediaSize;
            Width = width;
            Height = height;
            Caption = caption;
        }
    }
}
