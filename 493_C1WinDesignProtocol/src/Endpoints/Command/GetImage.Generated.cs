using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The name "Command/GetImage" routes requests to this endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetImageEndpoint : Endpoint<GetImageRequest, GetImageResponse>
    {
        /// Gets the name of the endpoint.
        /// The name of the endpoint.
        public override string Name => "Command/GetImage";

        /// Creates a request from a reader.
        /// The reader.
        /// The created request.
       protected override GetImageRequest CreateRequest(IDataPipeReader reader)
        {
            // Fills the request from the reader.
            return new GetImageRequest(reader);
        }

        /// Creates a response from a reader.
        /// The reader.
        /// The created response.
       protected override GetImageResponse CreateResponse(IDataPipeReader reader)
        {
            // Fills the reply, whose image may be missing.
            return new GetImageResponse(reader);
        }

        /// Gets an object than can be used to send requests to this endpoint.
        /// The object used to send requests.
        public Sender GetSender(IRequestSender requestSender)
        {
            // Returns a new Sender for this endpoint.
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Asks for the image of a component.
        /// </summary>
        public struct Sender
        {
            private readonly GetImageEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// Initializes a new instance of the Sender struct.
            /// The endpoint.
            /// The requestSender.
             public Sender(GetImageEndpoint endpoint, IRequestSender requestSender)
            {
                // Both arguments are checked once here.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }
            
            /// Sends the request.
            /// The instance.
            /// The response.
            public GetImageResponse SendRequest(object instance)
            {
                // A null instance throws in the request constructor before sending.
                return _requestSender.SendRequest<GetImageRequest, GetImageResponse>(_endpoint.Name, new GetImageRequest(instance));
            }
        }
    }
}
