using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The name "Command/GetCommandText" routes requests to this endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandTextEndpoint : Endpoint<GetCommandTextRequest, GetCommandTextResponse>
    {
        /// Gets the name of the endpoint.
        /// The name of the endpoint.
        public override string Name => "Command/GetCommandText";

        /// Creates a request from a reader.
        /// The reader.
        /// The created request.
       protected override GetCommandTextRequest CreateRequest(IDataPipeReader reader)
        {
            // Fills the request, including the optional NewTypeName, through ReadProperties.
            return new GetCommandTextRequest(reader);
        }

        /// Creates a response from a reader.
        /// The reader.
        /// The created response.
       protected override GetCommandTextResponse CreateResponse(IDataPipeReader reader)
        {
            // Fills the text and the read-only flag from the reader.
            return new GetCommandTextResponse(reader);
        }

        /// Gets an object than can be used to send requests to this endpoint.
        /// The object used to send requests.
        public Sender GetSender(IRequestSender requestSender)
        {
            // Creates a Sender bound to this endpoint.
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Asks for a command's text, optionally for another type name.
        /// </summary>
        public struct Sender
        {
            private readonly GetCommandTextEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// Initializes a new instance of the Sender struct.
            /// The endpoint.
            /// The requestSender.
             public Sender(GetCommandTextEndpoint endpoint, IRequestSender requestSender)
            {
                // Both arguments are checked here, once, for null.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }
            
            /// Sends the request.
            /// The instance.
            /// The newTypeName.
            /// The response.
            public GetCommandTextResponse SendRequest(object instance, string newTypeName)
            {
                // newTypeName may be null; only instance is checked.
                return _requestSender.SendRequest<GetCommandTextRequest, GetCommandTextResponse>(_endpoint.Name, new GetCommandTextRequest(instance, newTypeName));
            }
        }
    }
}
