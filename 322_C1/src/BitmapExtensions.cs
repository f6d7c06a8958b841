/*
 * Tints a 32-bit ARGB bitmap in place. TintBitmap reads every pixel through ToPixelArray,
 * TintPixels blends each pixel's gray level with the tint color into a new array, and a second
 * LockBits pass in the same pixel format writes that array back.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal static class BitmapExtensions
{
    /// <summary>
    /// Averages each pixel's channels to a gray level and moves that gray halfway toward the tint.
    /// For example, 0xFF804020 gives gray (128+64+32)/3 = 74.67, and with pure red it becomes r
    /// 164, g 37, b 37, that is 0xFFA42525.
    /// </summary>
    private static int[] TintPixels(int[] pixels, Color color)
    {
        float red = color.R;
        float green = color.G;
        float blue = color.B;
        int[] result = new int[pixels.Length];
        for (int i = 0; i < pixels.Length; i++)
        {
            int pixel = pixels[i];
            int tinted = 0;
            // A pixel of value zero stays zero, so fully transparent black stays transparent;
            // every other pixel comes out fully opaque because alpha is forced to 0xFF.
            if (pixel != 0)
            {
                float r = (pixel & 0xFF0000) >> 16;
                float g = (pixel & 0xFF00) >> 8;
                float bl = pixel & 0xFF;
                float gray = (r + g + bl) / 3f;
                r = (gray + red) / 2f;
                g = (gray + green) / 2f;
                bl = (gray + blue) / 2f;
                tinted = unchecked((int)0xFF000000) | (int)(uint)r << 16 | (int)(uint)g << 8 | (int)(uint)bl;
            }
            result[i] = tinted;
        }
        return result;
    }
    internal static int[] ToPixelArray(this Bitmap bitmap)
    {
        var width = bitmap.Width;
        var height = bitmap.Height;
        var count = width * height;
        var pixels = new int[count];
        var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly
            , PixelFormat.Format32bppArgb);
        Marshal.Copy(data.Scan0, pixels, 0, count);
        bitmap.UnlockBits(data);
        return pixels;
    }
    internal static void TintBitmap(this Bitmap bitmap, Color color)
    {
        int[] pixels = TintPixels(bitmap.ToPixelArray(), color);
        var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly
            , PixelFormat.Format32bppArgb);
        Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
        bitmap.UnlockBits(data);
    }
}
