namespace C1.Win.Design.Protocol.Endpoints.Common
{
    using System;
    using System.Drawing;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

    /// <summary>
    /// Represents an <see cref="Image"/>.
    /// </summary>
    public class ImageData : IDataPipeObject
    {
        /// <summary>
        /// One shared converter is used for every conversion in both directions.
        /// </summary>
        private static readonly ImageConverter s_imageConverter = new ImageConverter();

        /// <summary>
        /// Gets a Base64 string for the given image.
        /// </summary>
        public static string ImageToBase64String(Image image) => Convert.ToBase64String(ImageToBytes(image));

        /// <summary>
        /// Gets a byte array for the given image.
        /// </summary>
        public static byte[] ImageToBytes(Image image) => (byte[])s_imageConverter.ConvertTo(image, typeof(byte[]));

        /// <summary>
        /// Gets an image from the given Base64 string.
        /// </summary>
        public static Image ImageFromBase64String(string base64String) => ImageFromBytes(Convert.FromBase64String(base64String));

        /// <summary>
        /// Gets an image from the given byte array.
        /// </summary>
        public static Image ImageFromBytes(byte[] bytes) => (Image)s_imageConverter.ConvertFrom(bytes);

        /// <summary>
        /// Needed for creation before ReadProperties fills the value.
        /// </summary>
        public ImageData()
        {
        }

        /// <summary>
        /// No validation is done here; ToImage treats a null or empty value as having no image.
        /// </summary>
        public ImageData(string encodedBytes)
        {
            EncodedBytes = encodedBytes;
        }

        /// <summary>
        /// Gets base64 encoded string of the bytes of the stored <see cref="Image"/>.
        /// </summary>
        public string EncodedBytes { get; private set; }

        /// <inheritdoc/>
        public void ReadProperties(IDataPipeReader reader)
        {
            EncodedBytes = reader.ReadString(nameof(EncodedBytes));
        }

        /// <inheritdoc/>
        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(EncodedBytes), EncodedBytes);
        }

        /// <summary>
        /// Creates <see cref="ImageData"/> object from given <see cref="Image"/>.
        /// </summary>
        /// <param name="image">An <see cref="Image"/> object.</param>
        /// <returns></returns>
        public static ImageData From(Image image)
        {
            // A null image is rejected rather than being encoded as an empty value.
            if (image is null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            // Only Bitmap instances are accepted; other Image types, for example Metafile, throw
            // with the type name in the message.
            if (!(image is Bitmap bitmap))
            {
                throw new ArgumentException($"Unsupported image type: '{image.GetType().FullName}'.", nameof(image));
            }

            return new ImageData(ImageToBase64String(bitmap));
        }

        /// <summary>
        /// Gets <see cref="Image"/> value stored in the <see cref="ImageData"/> object.
        /// </summary>
        /// <returns></returns>
        public object ToObject() => ToImage();

        /// <summary>
        /// Gets <see cref="Image"/> value stored in the <see cref="ImageData"/> object.
        /// </summary>
        /// <returns></returns>
        public Image ToImage()
        {
            // An empty or null payload yields a null image instead of a decoding exception.
            if (string.IsNullOrEmpty(EncodedBytes))
            {
                return null;
            }

            // Malformed Base64 makes Convert.FromBase64String throw FormatException.
            return ImageFromBase64String(EncodedBytes);
        }
    }
}
