/*
 * Defines the request and response messages for the image-creation endpoint. The typed
 * constructors reject null, the parameterless ones leave the property unset, and the reader
 * constructors hand the reader to the base class so ReadProperties can fill the privately set
 * property.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class CreateImageFromImageDataRequest : Request
    {
        public ImageData ImageData { get; private set; }

        public CreateImageFromImageDataRequest() { }
        public CreateImageFromImageDataRequest(ImageData imageData)
        {
            this.ImageData = imageData ?? throw new ArgumentNullException(nameof(imageData));
        }

        public CreateImageFromImageDataRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ImageData travels as a nested data-pipe object under its own key, matching
            // WriteDataPipeObject below.
            this.ImageData = reader.ReadDataPipeObject<ImageData>(nameof(ImageData));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject<ImageData>(nameof(ImageData), this.ImageData);
        }
    }

    public class CreateImageFromImageDataResponse : Response
    {
        public object Image { get; private set; }

        public CreateImageFromImageDataResponse() { }
        public CreateImageFromImageDataResponse(object image)
        {
            this.Image = image ?? throw new ArgumentNullException(nameof(image));
        }

        public CreateImageFromImageDataResponse(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Read with ReadObject and no null fallback, so the writer must supply the Image key;
            // the typed constructor already rejects a null image.
            Image = reader.ReadObject(nameof(Image));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Image), Image);
        }
    }
}
