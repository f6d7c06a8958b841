using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The name "Command/GetCommandTypeDescription" routes requests to this endpoint in both
    /// processes.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandTypeDescriptionEndpoint : Endpoint<GetCommandTypeDescriptionRequest, GetCommandTypeDescriptionResponse>
    {
        /// Gets the name of the endpoint.
        /// The name of the endpoint.
        public override string Name => "Command/GetCommandTypeDescription";

        /// Creates a request from a reader.
        /// The reader.
        /// The created request.
       protected override GetCommandTypeDescriptionRequest CreateRequest(IDataPipeReader reader)
        {
            // Fills the request through ReadProperties, where NewTypeName may be missing.
            return new GetCommandTypeDescriptionRequest(reader);
        }

        /// Creates a response from a reader.
        /// The reader.
        /// The created response.
       protected override GetCommandTypeDescriptionResponse CreateResponse(IDataPipeReader reader)
        {
            // Fills the reply through GetCommandTypeDescriptionResponse.ReadProperties.
            return new GetCommandTypeDescriptionResponse(reader);
        }

        /// Gets an object than can be used to send requests to this endpoint.
        /// The object used to send requests.
        public Sender GetSender(IRequestSender requestSender)
        {
            // Returns a new struct each call; nothing is cached between calls.
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Sends a description request for a component, optionally for another type name.
        /// </summary>
        public struct Sender
        {
            private readonly GetCommandTypeDescriptionEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// Initializes a new instance of the Sender struct.
            /// The endpoint.
            /// The requestSender.
             public Sender(GetCommandTypeDescriptionEndpoint endpoint, IRequestSender requestSender)
            {
                // Null arguments are rejected here rather than on the first send.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }
            
            /// Sends the request.
            /// The instance.
            /// The newTypeName.
            /// The response.
            public GetCommandTypeDescriptionResponse SendRequest(object instance, string newTypeName)
            {
                // newTypeName may be null; only instance is checked by the request constructor.
                return _requestSender.SendRequest<GetCommandTypeDescriptionRequest, GetCommandTypeDescriptionResponse>(_endpoint.Name, new GetCommandTypeDescriptionRequest(instance, newTypeName));
            }
        }
    }
}
