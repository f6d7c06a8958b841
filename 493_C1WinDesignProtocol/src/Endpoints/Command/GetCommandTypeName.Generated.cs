using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The endpoint name "Command/GetCommandTypeName" is the routing key and must be the same in
    /// both processes.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandTypeNameEndpoint : Endpoint<GetCommandTypeNameRequest, GetCommandTypeNameResponse>
    {
        /// Gets the name of the endpoint.
        /// The name of the endpoint.
        public override string Name => "Command/GetCommandTypeName";

        /// Creates a request from a reader.
        /// The reader.
        /// The created request.
       protected override GetCommandTypeNameRequest CreateRequest(IDataPipeReader reader)
        {
            // Deserializes the request through GetCommandTypeNameRequest.ReadProperties.
            return new GetCommandTypeNameRequest(reader);
        }

        /// Creates a response from a reader.
        /// The reader.
        /// The created response.
       protected override GetCommandTypeNameResponse CreateResponse(IDataPipeReader reader)
        {
            // Deserializes the reply through GetCommandTypeNameResponse.ReadProperties.
            return new GetCommandTypeNameResponse(reader);
        }

        /// Gets an object than can be used to send requests to this endpoint.
        /// The object used to send requests.
        public Sender GetSender(IRequestSender requestSender)
        {
            // Each call wraps this endpoint and the given sender in a new struct value.
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Binds this endpoint's name to a request sender so callers only pass the component.
        /// </summary>
        public struct Sender
        {
            private readonly GetCommandTypeNameEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// Initializes a new instance of the Sender struct.
            /// The endpoint.
            /// The requestSender.
             public Sender(GetCommandTypeNameEndpoint endpoint, IRequestSender requestSender)
            {
                // Both references are checked once here, so SendRequest can use them without
                // checks.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }
            
            /// Sends the request.
            /// The instance.
            /// The response.
            public GetCommandTypeNameResponse SendRequest(object instance)
            {
                // A null instance fails in the request constructor with ArgumentNullException,
                // before any send.
                return _requestSender.SendRequest<GetCommandTypeNameRequest, GetCommandTypeNameResponse>(_endpoint.Name, new GetCommandTypeNameRequest(instance));
            }
        }
    }
}
