using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The request holds only the component, which is required.
    /// </summary>
    public class GetImageRequest : Request
    {
        /// The instance.
        public object Instance { get; private set; }

        /// Initializes a new instance of the GetImageRequest class.
        public GetImageRequest() : base()
        {
        }

        /// Initializes a new instance of the GetImageRequest class.
        /// The instance.
        public GetImageRequest(object instance) : this()
        {
            // Null is refused only when a caller builds the request.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// Initializes a new instance of the GetImageRequest class.
        /// The reader.
        public GetImageRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Read with no fallback, since it is always written.
            Instance = reader.ReadObject(nameof(Instance));
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }

    /// <summary>
    /// The image is optional, unlike the other replies here, so a reply may carry no image.
    /// </summary>
    public class GetImageResponse : Response
    {
        /// The image.
        public object Image { get; private set; }

        /// Initializes a new instance of the GetImageResponse class.
        public GetImageResponse()
        {
        }

        /// Initializes a new instance of the GetImageResponse class.
        /// The image.
        public GetImageResponse(object image) : this()
        {
            // Null is allowed here and means no image.
            Image = image;
        }

        /// Initializes a new instance of the GetImageResponse class.
        /// The reader.
        public GetImageResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // A missing field means null, pairing with the write below.
            Image = reader.ReadObjectOrNull(nameof(Image));
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // A null image is not sent at all.
            writer.WriteObjectIfNotNull(nameof(Image), Image);
        }
    }
}
