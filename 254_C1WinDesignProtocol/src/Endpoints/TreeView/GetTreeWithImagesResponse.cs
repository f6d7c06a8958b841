/*
 * Carries the images and image sizes of two image lists, one for buttons and one for check marks,
 * as a pipe response. The four-argument constructor fills it and rejects null image arrays.
 * ReadProperties and WriteProperties map the four keys, pairing each Size with its NamedImageData
 * array.
 */
using System;
using System.Drawing;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TreeView
{
	public class GetTreeWithImagesResponse : Response
	{
		public Size ButtonImageListImageSize { get; private set; }
		public NamedImageData[] ButtonImageListImages { get; private set; }
		public Size CheckImageListImageSize { get; private set; }
		public NamedImageData[] CheckImageListImages { get; private set; }

		public GetTreeWithImagesResponse()
		{
		}

		public GetTreeWithImagesResponse(Size buttonImageListImageSize, NamedImageData[] buttonImageListImages, Size checkImageListImageSize, NamedImageData[] checkImageListImages)
		{
			ButtonImageListImageSize = buttonImageListImageSize;
			// Sizes are structs and need no check, so only the arrays are guarded, each throwing
			// with its own parameter name.
			ButtonImageListImages = buttonImageListImages ?? throw new ArgumentNullException(nameof(buttonImageListImages));
			CheckImageListImageSize = checkImageListImageSize;
			CheckImageListImages = checkImageListImages ?? throw new ArgumentNullException(nameof(checkImageListImages));
		}

		public GetTreeWithImagesResponse(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			// These key strings are literals rather than nameof keys, so they must be kept equal
			// to those in WriteProperties by hand.
			ButtonImageListImageSize = reader.ReadSizeOrDefault("ButtonImageListImageSize");
			ButtonImageListImages = reader.ReadDataPipeObjectArray<NamedImageData>("ButtonImageListImages");
			CheckImageListImageSize = reader.ReadSizeOrDefault("CheckImageListImageSize");
			CheckImageListImages = reader.ReadDataPipeObjectArray<NamedImageData>("CheckImageListImages");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteIfNotDefault("ButtonImageListImageSize", ButtonImageListImageSize);
			writer.WriteDataPipeObjectArray("ButtonImageListImages", ButtonImageListImages);
			writer.WriteIfNotDefault("CheckImageListImageSize", CheckImageListImageSize);
			writer.WriteDataPipeObjectArray("CheckImageListImages", CheckImageListImages);
		}
	}
}
