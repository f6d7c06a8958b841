// Written for the build from its callers (ViewEx.GetImage, RenderEngine.DrawImage): a bitmap's pixels encoded as
// a PNG file's bytes, which the callers hand on as an image.
using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.UWP.Core
{
    internal static class WriteableBitmapEx
    {
        internal static async Task<byte[]> ToArray(this WriteableBitmap bitmap)
        {
            using (var stream = new InMemoryRandomAccessStream())
            {
                var encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, stream);
                encoder.SetPixelData(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied,
                    (uint)bitmap.PixelWidth, (uint)bitmap.PixelHeight, 96, 96, bitmap.PixelBuffer.ToArray());
                await encoder.FlushAsync();
                var bytes = new byte[stream.Size];
                stream.Seek(0);
                await stream.AsStream().ReadAsync(bytes, 0, bytes.Length);
                return bytes;
            }
        }
    }
}
