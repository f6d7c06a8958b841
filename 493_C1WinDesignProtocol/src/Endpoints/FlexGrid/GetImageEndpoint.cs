/*
 * Defines the "FlexGrid/GetImage" messages. The request carries one band object, and the response
 * returns an image for it as a plain object. The Sender wraps the band in a GetImageRequest and
 * sends it under the endpoint's Name through an IRequestSender. Each message writes a single named
 * field to the data pipe, and CreateRequest and CreateResponse rebuild the messages from a reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>
    /// [Shared] keeps one instance of the endpoint in the container, and [ExportEndpoint] exports
    /// it.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetImageEndpoint : Endpoint<GetImageRequest, GetImageResponse>
    {
        /// <summary>
        /// This is the route string sent with each GetImage request.
        /// </summary>
        public override string Name => "FlexGrid/GetImage";

        protected override GetImageRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetImageRequest(reader);
        }

        protected override GetImageResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetImageResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Holds the endpoint and the request sender. The constructor throws if either one is null.
        /// </summary>
        public struct Sender
        {
            private readonly GetImageEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetImageEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// For example, SendRequest(band) sends a GetImageRequest for that band under
            /// "FlexGrid/GetImage". A null band throws before the send.
            /// </summary>
            public GetImageResponse SendRequest(object band)
            {
                return _requestSender.SendRequest<GetImageRequest, GetImageResponse>(
                    _endpoint.Name,
                    new GetImageRequest(band));
            }
        }
    }

    public class GetImageRequest : Request
    {
        public object Band { get; private set; }

        public GetImageRequest()
        {
        }

        /// <summary>
        /// Only null is rejected, so the request always names a band when it is built this way.
        /// </summary>
        public GetImageRequest(object band)
        {
            Band = band ?? throw new ArgumentNullException(nameof(band));
        }

        public GetImageRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Band = reader.ReadObject(nameof(Band));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Band), Band);
        }
    }

    public class GetImageResponse : Response
    {
        /// <summary>
        /// Image is typed as object and written with WriteObject, so the pipe sends it the same way
        /// as any other plain object.
        /// </summary>
        public object Image { get; private set; }

        public GetImageResponse()
        {
        }

        /// <summary>
        /// The image must not be null here. Only the parameterless and reader constructors can
        /// leave Image null.
        /// </summary>
        public GetImageResponse(object image)
        {
            Image = image ?? throw new ArgumentNullException(nameof(image));
        }

        public GetImageResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// Reads the single field under the name that WriteProperties uses.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Image = reader.ReadObject(nameof(Image));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Image), Image);
        }
    }
}
