using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace C1.Win.Util
{
	/// <summary>
	/// Provides methods for binary serialization and deserialization.
	/// </summary>
	public static class BinarySerializer
	{
		/// <summary>
		/// Converts the specifed <see cref="System.Drawing.Image"/> to the Bse64 string.
		/// </summary>
		/// <param name="image">
		/// The specified <see cref="System.Drawing.Image"/>.
		/// </param>
		/// <returns>
		/// Converted string.
		/// </returns>
		public static string ImageToBase64String(Image image)
		{
			// A null image gives an empty string, which ImageFromBase64String turns back into
			// null.
			if (image != null)
			{
				string str;

				using (MemoryStream memoryStream = new MemoryStream())
				{
					SaveImageIntoMemoryStream(image, memoryStream);

					str = Convert.ToBase64String(memoryStream.ToArray());
				}

				return str;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Converts the specifed base 64 string to <see cref="System.Drawing.Image"/>.
		/// </summary>
		/// <param name="base64String">
		/// The specified Bse64 string.
		/// </param>
		/// <returns>
		/// Converted <see cref="System.Drawing.Image"/> or null.
		/// </returns>
		public static Image ImageFromBase64String(string base64String)
		{
			if (!string.IsNullOrEmpty(base64String))
				return Image.FromStream(new MemoryStream(Convert.FromBase64String(base64String)));
			return null;
		}

		/// <summary>
		/// Save the image to the specifed <see cref="System.Xml.XmlWriter"/>.
		/// </summary>
		/// <param name="writer">
		/// The specifed <see cref="System.Xml.XmlWriter"/>.
		/// </param>
		/// <param name="image">
		/// The <see cref="System.Drawing.Image"/>.
		/// </param>
		public static void SaveImage(XmlWriter writer, Image image)
		{
			if (image != null)
				using (MemoryStream memoryStream = new MemoryStream())
				{
					SaveImageIntoMemoryStream(image, memoryStream);

					// GetBuffer can be longer than the written data, so only the first Length
					// bytes are encoded.
					writer.WriteBase64(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
				}			
		}

		/// <summary>
		/// Load the image from the specifed <see cref="System.Xml.XmlNode"/>.
		/// </summary>
		/// <param name="node">
		/// The specifed <see cref="System.Xml.XmlNode"/>.
		/// </param>
		public static Image LoadImage(XmlNode node)
		{
			return ImageFromBase64String(node.InnerText);
		}

		private static void SaveImageIntoMemoryStream(Image image, MemoryStream memoryStream)
		{
			ImageFormat imageFormat = image.RawFormat;

			// These formats are re-encoded as PNG instead of being saved in their own raw format.
			if (ImageFormat.Emf.Equals(imageFormat) ||
				ImageFormat.Exif.Equals(imageFormat) ||
				ImageFormat.Icon.Equals(imageFormat) ||
				ImageFormat.MemoryBmp.Equals(imageFormat) ||
				ImageFormat.Wmf.Equals(imageFormat))
				imageFormat = ImageFormat.Png;

			image.Save(memoryStream, imageFormat);
		}
	}
}
