/*
 * Exposes a background as a color, a brush, an image and the image's alignment, each read through
 * its own getter.
 */
using System.ComponentModel;

using Windows.UI;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1Background
    {
        Color GetColor();
        C1Brush GetBrush();
        C1Image GetImage();
        IImageAlign GetImageAlign();
    }
}
