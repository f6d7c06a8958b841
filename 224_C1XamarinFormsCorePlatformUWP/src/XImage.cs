/*
 * Turns a Forms image source into a UWP image. URI sources become a bitmap loaded from that URI.
 * Stream sources are opened with the cancellation token and read into a bitmap asynchronously.
 * File sources load from a relative URI, and any other source, including null, gives null.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Xamarin.Forms;
using XD = Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
#nullable enable
  internal static class XImage
  {
    public static async Task<Windows.UI.Xaml.Media.ImageSource?> ToNative(this XD.ImageSource? imageSource, CancellationToken cancellationToken=default)
    {
      switch (imageSource)
      {
        case UriImageSource uriImageSource:
          return new BitmapImage(uriImageSource.Uri);
        case StreamImageSource streamImageSource:
          var stream = streamImageSource.Stream != null ? await streamImageSource.Stream(cancellationToken) : null;
          var image = new BitmapImage();
          // SetSourceAsync takes a random-access stream, hence the AsRandomAccessStream wrapper
          // around the Forms stream.
          await image.SetSourceAsync(stream!.AsRandomAccessStream());
          return image;
        case FileImageSource fileImageSource:
          // The leading slash turns the file name into a root-based relative URI; for example,
          // File "a.png" gives "/a.png".
          string uri = $"/{fileImageSource.File}";
          return new BitmapImage(new Uri(uri, UriKind.Relative));
        default:
          return null;
      }
    }
  }
}
