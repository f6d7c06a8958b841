using System.Drawing;
using System.IO;
using System.Net;

namespace C1.Framework
{
    /// <summary>
    /// Image helpers of the icon elements. Written from the callers (BitmapIconElement, BitmapIconRenderer).
    /// </summary>
    internal static class ImageUtil
    {
        /// <summary>
        /// Returns a copy of the image drawn in one color, the source luminance giving the alpha
        /// (ImageToMonochrome); width and height of 0 keep the image size.
        /// </summary>
        internal static Image ToMonochrome(this Image image, Color color, int width, int height)
        {
            if (image == null)
                return null;
            int w = width > 0 ? width : image.Width;
            int h = height > 0 ? height : image.Height;
            using (Bitmap src = new Bitmap(image, w, h))
            {
                Bitmap dst = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                dst.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                new ImageToMonochrome(color.ToArgb()).MapPixels(src, dst, w, h);
                return dst;
            }
        }
    }
}

/// <summary>
/// Text and path helpers of the html and font icon elements. Written from the callers
/// (FontIconElement, ContentLoader, HtmlTokenizer).
/// </summary>
internal static class PathUtil
{
    /// <summary>
    /// Turns the character references of an icon text ("&amp;#xE700;", "&amp;amp;") into the characters.
    /// </summary>
    internal static string ParseActionString(string text)
    {
        return string.IsNullOrEmpty(text) ? text : WebUtility.HtmlDecode(text);
    }

    /// <summary>
    /// Makes the separators of a local path those of the running system.
    /// </summary>
    internal static string FixSlash(string path)
    {
        return path?.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// Normalizes the line breaks of a text run to "\n".
    /// </summary>
    internal static string m_a(string text)
    {
        return text?.Replace("\r\n", "\n").Replace('\r', '\n');
    }
}
