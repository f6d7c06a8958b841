/*
 * Routes a request for a cursor by name across the design-tools data pipe. CreateRequest and
 * CreateResponse rebuild the request and the reply from a data pipe reader. The nested Sender
 * pairs this endpoint with an IRequestSender, so a caller passes a name and gets back a
 * CreateCursorByNameResponse.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    /// <summary>
    /// Shared makes the composition container hand out one instance, and ExportEndpoint exports the
    /// class so the protocol host can find it.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class CreateCursorByNameEndpoint : Endpoint<CreateCursorByNameRequest, CreateCursorByNameResponse>
    {
        /// <summary>
        /// This is the routing key. Sender.SendRequest passes this string with every request, so
        /// changing it changes which handler the call reaches.
        /// </summary>
        public override string Name => "Common/CreateCursorByName";

        protected override CreateCursorByNameRequest CreateRequest(IDataPipeReader reader) => new CreateCursorByNameRequest(reader);

        protected override CreateCursorByNameResponse CreateResponse(IDataPipeReader reader) => new CreateCursorByNameResponse(reader);


        public CreateCursorByNameEndpoint.Sender GetSender(IRequestSender requestSender) => new CreateCursorByNameEndpoint.Sender(this, requestSender);

        public struct Sender
        {
            private readonly CreateCursorByNameEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CreateCursorByNameEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public CreateCursorByNameResponse SendRequest(string name)
            => _requestSender.SendRequest<CreateCursorByNameRequest, CreateCursorByNameResponse>(
                _endpoint.Name,
                new CreateCursorByNameRequest(name));
        }
    }
}
