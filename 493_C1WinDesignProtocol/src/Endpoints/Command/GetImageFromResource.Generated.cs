using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The name "Command/GetImageFromResource" routes requests to this endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetImageFromResourceEndpoint : Endpoint<GetImageFromResourceRequest, GetImageFromResourceResponse>
    {
        /// Gets the name of the endpoint.
        /// The name of the endpoint.
        public override string Name => "Command/GetImageFromResource";

        /// Creates a request from a reader.
        /// The reader.
        /// The created request.
       protected override GetImageFromResourceRequest CreateRequest(IDataPipeReader reader)
        {
            // Fills the request from the reader by its image name.
            return new GetImageFromResourceRequest(reader);
        }

        /// Creates a response from a reader.
        /// The reader.
        /// The created response.
       protected override GetImageFromResourceResponse CreateResponse(IDataPipeReader reader)
        {
            // Fills the reply from the reader.
            return new GetImageFromResourceResponse(reader);
        }

        /// Gets an object than can be used to send requests to this endpoint.
        /// The object used to send requests.
        public Sender GetSender(IRequestSender requestSender)
        {
            // Returns a new Sender holding this endpoint.
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Asks for an image by its resource name rather than by component.
        /// </summary>
        public struct Sender
        {
            private readonly GetImageFromResourceEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// Initializes a new instance of the Sender struct.
            /// The endpoint.
            /// The requestSender.
             public Sender(GetImageFromResourceEndpoint endpoint, IRequestSender requestSender)
            {
                // Null is refused here for both references.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }
            
            /// Sends the request.
            /// The imageName.
            /// The response.
            public GetImageFromResourceResponse SendRequest(string imageName)
            {
                // The image name goes to GetImageFromResourceRequest; any null check there is not
                // made here.
                return _requestSender.SendRequest<GetImageFromResourceRequest, GetImageFromResourceResponse>(_endpoint.Name, new GetImageFromResourceRequest(imageName));
            }
        }
    }
}
