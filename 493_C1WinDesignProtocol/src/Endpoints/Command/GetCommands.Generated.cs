using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// One shared instance is exported so the protocol layer can find this endpoint; the name below
    /// is the key requests are routed by, so both processes must agree on it.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandsEndpoint : Endpoint<GetCommandsRequest, GetCommandsResponse>
    {
        /// Gets the name of the endpoint.
        /// The name of the endpoint.
        public override string Name => "Command/GetCommands";

        /// Creates a request from a reader.
        /// The reader.
        /// The created request.
       protected override GetCommandsRequest CreateRequest(IDataPipeReader reader)
        {
            // The reader constructor fills the request through ReadProperties, so the field names
            // read there must match those written.
            return new GetCommandsRequest(reader);
        }

        /// Creates a response from a reader.
        /// The reader.
        /// The created response.
       protected override GetCommandsResponse CreateResponse(IDataPipeReader reader)
        {
            // Builds the reply on the receiving side from the same field layout that
            // GetCommandsResponse writes.
            return new GetCommandsResponse(reader);
        }

        /// Gets an object than can be used to send requests to this endpoint.
        /// The object used to send requests.
        public Sender GetSender(IRequestSender requestSender)
        {
            // The Sender is a struct and copies these two references; GetSender does no caching.
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Pairs the endpoint's name with a sender so callers cannot route a request under the
        /// wrong endpoint name.
        /// </summary>
        public struct Sender
        {
            private readonly GetCommandsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// Initializes a new instance of the Sender struct.
            /// The endpoint.
            /// The requestSender.
             public Sender(GetCommandsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }
            
            /// Sends the request.
            /// The instance.
            /// The response.
            public GetCommandsResponse SendRequest(object instance)
            {
                // The request constructor throws ArgumentNullException when instance is null,
                // before anything is sent.
                return _requestSender.SendRequest<GetCommandsRequest, GetCommandsResponse>(_endpoint.Name, new GetCommandsRequest(instance));
            }
        }
    }
}
