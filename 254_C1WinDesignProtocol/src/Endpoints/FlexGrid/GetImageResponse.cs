/*
 * Returns a band's image as an untyped object, and moves it over the data pipe under the "Image"
 * key.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GetImageResponse : Response
    {
        public object Image { get; private set; }

        public GetImageResponse() { }

        /// <summary>
        /// The image must be non-null. Unlike SetImageRequest, which uses ImageData, this value
        /// stays a plain object.
        /// </summary>
        public GetImageResponse(object image)
        {
            Image = image ?? throw new ArgumentNullException(nameof(image));
        }

        public GetImageResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Image = reader.ReadObject("Image");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Image", Image);
        }
    }
}
