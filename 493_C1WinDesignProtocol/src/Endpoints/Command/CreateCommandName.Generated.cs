using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The name "Command/CreateCommandName" routes requests to this endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class CreateCommandNameEndpoint : Endpoint<CreateCommandNameRequest, CreateCommandNameResponse>
    {
        /// Gets the name of the endpoint.
        /// The name of the endpoint.
        public override string Name => "Command/CreateCommandName";

        /// Creates a request from a reader.
        /// The reader.
        /// The created request.
       protected override CreateCommandNameRequest CreateRequest(IDataPipeReader reader)
        {
            // Reads the component and the two optional fields.
            return new CreateCommandNameRequest(reader);
        }

        /// Creates a response from a reader.
        /// The reader.
        /// The created response.
       protected override CreateCommandNameResponse CreateResponse(IDataPipeReader reader)
        {
            // Reads the created name from the reader.
            return new CreateCommandNameResponse(reader);
        }

        /// Gets an object than can be used to send requests to this endpoint.
        /// The object used to send requests.
        public Sender GetSender(IRequestSender requestSender)
        {
            // Returns a new Sender holding this endpoint.
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Asks the other process to make a name for a new command.
        /// </summary>
        public struct Sender
        {
            private readonly CreateCommandNameEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// Initializes a new instance of the Sender struct.
            /// The endpoint.
            /// The requestSender.
             public Sender(CreateCommandNameEndpoint endpoint, IRequestSender requestSender)
            {
                // Null is refused here for both references.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }
            
            /// Sends the request.
            /// The instance.
            /// The commandLink.
            /// The commandTypeName.
            /// The response.
            public CreateCommandNameResponse SendRequest(object instance, object commandLink, string commandTypeName)
            {
                // commandLink and commandTypeName may be null; only instance is checked.
                return _requestSender.SendRequest<CreateCommandNameRequest, CreateCommandNameResponse>(_endpoint.Name, new CreateCommandNameRequest(instance, commandLink, commandTypeName));
            }
        }
    }
}
