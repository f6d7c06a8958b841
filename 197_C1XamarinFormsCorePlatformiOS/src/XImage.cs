/*
 * Loads a Xamarin.Forms image source into a UIImage, and returns null when no image is produced.
 */
using System.Threading;
using System.Threading.Tasks;
using UIKit;
using Foundation;
using XForms = global::Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the ImageSource.
	/// </summary>
	static class XImage
	{
		/// <summary>
		/// Converts Xamarin.Forms.ImageSource to UIKit.UIImage async.
		/// </summary>
		/// <param name="imageSource">A Xamarin.Forms.ImageSource</param>
		/// <param name="cancellationToken">A CancellationToken.</param>
		/// <returns>A UIKit.UIImage.</returns>
		public static async Task<UIImage> ToNative(this XForms.ImageSource imageSource, CancellationToken cancellationToken = default(CancellationToken))
		{
			if (imageSource is XForms.UriImageSource)
			{
				// NSData.FromUrl reads the whole resource before returning, so a URI source is
				// fetched and decoded within this call without any await.
				return UIImage.LoadFromData(NSData.FromUrl(new NSUrl((imageSource as XForms.UriImageSource).Uri.AbsoluteUri)));
			}
			else if (imageSource is XForms.StreamImageSource)
			{
				var streamImageSource = (imageSource as XForms.StreamImageSource);

				// A stream source is opened through its delegate with the caller's token. If the
				// delegate or the stream it yields is null, control falls through to return null.
				System.IO.Stream stream = null;
				if (streamImageSource.Stream != null)
					stream = await streamImageSource.Stream(cancellationToken);

				if (stream != null)
					return UIImage.LoadFromData(NSData.FromStream(stream));
			}
			else if (imageSource is XForms.FileImageSource)
			{
				var file = (imageSource as XForms.FileImageSource).File;
			}
			// Any source type not matched above, including a null source, ends here with null.
			return null;
		}
	}
}
