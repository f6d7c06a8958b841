// Stand-in for Silverlight's BitmapImage.SetSource(Stream) (System.Windows.Media.Imaging), which WPF lacks:
// loads the stream through WPF's BeginInit/StreamSource/EndInit, decoded at once so the caller may close it.
using System.IO;

namespace System.Windows.Media.Imaging
{
    /// <summary>The Silverlight members of the bitmap image.</summary>
    public static class BitmapImageEx
    {
        /// <summary>Sets the image's source to the picture in the stream.</summary>
        public static void SetSource(this BitmapImage image, Stream streamSource)
        {
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = streamSource;
            image.EndInit();
        }
    }
}
