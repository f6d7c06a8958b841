/*
 * Defines the "FlexGrid/SetImage" messages. The request carries a band object and an ImageData
 * value, and the response carries no fields. The Sender builds the request and sends it under the
 * endpoint's Name through an IRequestSender. The band goes over the pipe as a plain object, while
 * the image is written as a typed nested data pipe object and read back as ImageData.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>
    /// [Shared] keeps one instance of this endpoint, and [ExportEndpoint] exports it.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class SetImageEndpoint : Endpoint<SetImageRequest, SetImageResponse>
    {
        /// <summary>
        /// This is the route string that the Sender attaches to each SetImage request.
        /// </summary>
        public override string Name => "FlexGrid/SetImage";

        protected override SetImageRequest CreateRequest(IDataPipeReader reader)
        {
            return new SetImageRequest(reader);
        }

        protected override SetImageResponse CreateResponse(IDataPipeReader reader)
        {
            return new SetImageResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Binds this endpoint to a request sender. A null for either one throws.
        /// </summary>
        public struct Sender
        {
            private readonly SetImageEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetImageEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// For example, SendRequest(band, image) sends both values under "FlexGrid/SetImage". A
            /// null band or image throws in the request constructor, before anything is sent.
            /// </summary>
            public SetImageResponse SendRequest(object band, ImageData image)
            {
                return _requestSender.SendRequest<SetImageRequest, SetImageResponse>(
                    _endpoint.Name,
                    new SetImageRequest(band, image));
            }
        }
    }

    public class SetImageRequest : Request
    {
        public object Band { get; private set; }

        public ImageData Image { get; private set; }

        public SetImageRequest()
        {
        }

        /// <summary>
        /// band is checked before image, so if both are null the exception names band.
        /// </summary>
        public SetImageRequest(object band, ImageData image)
        {
            Band = band ?? throw new ArgumentNullException(nameof(band));
            Image = image ?? throw new ArgumentNullException(nameof(image));
        }

        public SetImageRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// Reads Band and then Image, in the same order and under the same names that
        /// WriteProperties writes them, so changing one method means changing the other.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Band = reader.ReadObject(nameof(Band));
            // Image is read as a typed ImageData data pipe object, not through ReadObject like
            // Band.
            Image = reader.ReadDataPipeObject<ImageData>(nameof(Image));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Band), Band);
            writer.WriteDataPipeObject(nameof(Image), Image);
        }
    }

    public class SetImageResponse : Response
    {
        /// <summary>
        /// A single instance is shared because this response has no fields.
        /// </summary>
        public static SetImageResponse Empty { get; } = new SetImageResponse();

        /// <summary>
        /// The constructor is private, so instances come only from Empty or from the reader
        /// constructor.
        /// </summary>
        private SetImageResponse()
        {
        }

        public SetImageResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
