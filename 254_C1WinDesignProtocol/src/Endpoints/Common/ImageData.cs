/*
 * Carries an image across the design-tools data pipe as a Base64 string. From encodes a Bitmap.
 * WriteProperties and ReadProperties move that string under the key "EncodedBytes", and ToImage
 * decodes it back. Every byte conversion goes through one shared ImageConverter.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
	public class ImageData : IDataPipeObject
	{
		private static readonly ImageConverter s_imageConverter = new ImageConverter();

		/// <summary>
		/// Leaves EncodedBytes null, so ToImage returns null until ReadProperties or the other
		/// constructor supplies data.
		/// </summary>
		public ImageData()
		{
		}

		public ImageData(string encodedBytes)
		{
			this.EncodedBytes = encodedBytes;
		}

		public string EncodedBytes { get; private set; }

		public virtual void ReadProperties(IDataPipeReader reader)
		{
			this.EncodedBytes = reader.ReadString(nameof(EncodedBytes));
		}

		public virtual void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write(nameof(EncodedBytes), this.EncodedBytes);
		}

		public static ImageData From(Image image)
		{
			if (image == null)
			{
				throw new ArgumentNullException(nameof(image));
			}

			// Only Bitmap is accepted; any other Image subclass falls through to the
			// ArgumentException below.
			switch (image)
			{
				case Bitmap bitmap:
					return new ImageData(ImageData.ImageToBase64String(bitmap));
			}

			throw new ArgumentException($"Unsupported image type: '{image.GetType().FullName}'.", nameof(image));
		}

		public object ToObject()
		{
			return this.ToImage();
		}

		public Image ToImage()
		{
			// Null or empty means there is no image, so no Base64 decode is attempted.
			if (string.IsNullOrEmpty(this.EncodedBytes))
			{
				return null;
			}

			return ImageFromBase64String(this.EncodedBytes);
		}

		public static string ImageToBase64String(Image image)
		{
			return Convert.ToBase64String(ImageToBytes(image));
		}

		public static byte[] ImageToBytes(Image image)
		{
			return (byte[])s_imageConverter.ConvertTo(image, typeof(byte[]));
		}

		public static Image ImageFromBase64String(string base64String)
		{
			return ImageFromBytes(Convert.FromBase64String(base64String));
		}

		public static Image ImageFromBytes(byte[] bytes)
		{
			return (Image)s_imageConverter.ConvertFrom(bytes);
		}
	}
}
