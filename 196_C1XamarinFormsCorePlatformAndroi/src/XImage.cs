/*
 * Loads a Forms image source into an Android bitmap asynchronously, choosing a path by the kind of
 * source. URI sources open their stream on a background task and decode it. Stream sources call
 * the source's stream factory with the token, and file sources go through the Forms file handler
 * with the application context. Any other kind, or a missing stream, gives null.
 */
using System.Threading.Tasks;
using System.Threading;
using Xamarin.Forms;

using NBitmap = Android.Graphics.Bitmap;
using NBitmapFactory = Android.Graphics.BitmapFactory;
using NApplication = Android.App.Application;
using Xamarin.Forms.Platform.Android;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    // Extensions for converting image types from Xamarin.Forms to native Android.
    internal static class XImage
    {
        public static async Task<NBitmap> ToNative(this ImageSource imageSource, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (imageSource is UriImageSource)
            {
                // Opening the URL runs inside Task.Run so the network access stays off the calling
                // thread; Android does not allow network work on the main thread.
                var uriStream = await Task.Run(() => new Java.Net.URL((imageSource as UriImageSource).Uri.AbsoluteUri).OpenStream());
                return await NBitmapFactory.DecodeStreamAsync(uriStream);
            }
            if (imageSource is StreamImageSource)
            {
                var streamImageSource = imageSource as StreamImageSource;
                var stream = streamImageSource.Stream != null ?
                     await streamImageSource.Stream(cancellationToken) : null;

                // A source without a factory, or a factory that returns null, yields no bitmap
                // rather than a decode of nothing.
                if (stream == null)
                {
                    return null;
                }

                return await NBitmapFactory.DecodeStreamAsync(stream);
            }
            if (imageSource is FileImageSource)
            {
                return await new FileImageSourceHandler().LoadImageAsync(imageSource, NApplication.Context, default(CancellationToken));
            }
            return null;
        }
    }
}
