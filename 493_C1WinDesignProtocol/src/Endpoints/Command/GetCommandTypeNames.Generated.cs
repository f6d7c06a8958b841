using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The name "Command/GetCommandTypeNames" routes requests to this endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandTypeNamesEndpoint : Endpoint<GetCommandTypeNamesRequest, GetCommandTypeNamesResponse>
    {
        /// Gets the name of the endpoint.
        /// The name of the endpoint.
        public override string Name => "Command/GetCommandTypeNames";

        /// Creates a request from a reader.
        /// The reader.
        /// The created request.
       protected override GetCommandTypeNamesRequest CreateRequest(IDataPipeReader reader)
        {
            // The request has no fields, so reading it takes nothing beyond what the base
            // constructor reads.
            return new GetCommandTypeNamesRequest(reader);
        }

        /// Creates a response from a reader.
        /// The reader.
        /// The created response.
       protected override GetCommandTypeNamesResponse CreateResponse(IDataPipeReader reader)
        {
            // Builds the list of type names from the reader.
            return new GetCommandTypeNamesResponse(reader);
        }

        /// Gets an object than can be used to send requests to this endpoint.
        /// The object used to send requests.
        public Sender GetSender(IRequestSender requestSender)
        {
            // Returns a new Sender holding this endpoint and the given request sender.
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Asks for all command type names; the call takes no arguments.
        /// </summary>
        public struct Sender
        {
            private readonly GetCommandTypeNamesEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// Initializes a new instance of the Sender struct.
            /// The endpoint.
            /// The requestSender.
             public Sender(GetCommandTypeNamesEndpoint endpoint, IRequestSender requestSender)
            {
                // Null arguments fail here with ArgumentNullException.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }
            
            /// Sends the request.
            /// The response.
            public GetCommandTypeNamesResponse SendRequest()
            {
                // Reuses the shared empty request instead of building a new one each time.
                return _requestSender.SendRequest<GetCommandTypeNamesRequest, GetCommandTypeNamesResponse>(_endpoint.Name, GetCommandTypeNamesRequest.Empty);
            }
        }
    }
}
