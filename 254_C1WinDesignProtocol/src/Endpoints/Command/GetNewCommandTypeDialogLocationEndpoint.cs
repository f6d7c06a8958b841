/*
 * Registers the endpoint that sends a command link component and gets back a System.Drawing.Point.
 * The Name string is the routing key shared by sender and handler. CreateRequest and
 * CreateResponse rebuild messages from the pipe, and the nested Sender pairs this endpoint with an
 * IRequestSender so callers pass just the component.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    [Shared]
    [ExportEndpoint]
    public class GetNewCommandTypeDialogLocationEndpoint : Endpoint<GetNewCommandTypeDialogLocationRequest, GetNewCommandTypeDialogLocationResponse>
    {
        public override string Name => "Command/GetNewCommandTypeDialogLocation";

        protected override GetNewCommandTypeDialogLocationRequest CreateRequest(IDataPipeReader reader) => new GetNewCommandTypeDialogLocationRequest(reader);
        protected override GetNewCommandTypeDialogLocationResponse CreateResponse(IDataPipeReader reader) => new GetNewCommandTypeDialogLocationResponse(reader);

        /// <summary>
        /// Each call creates a new struct that holds only references to this endpoint and the given
        /// sender.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetNewCommandTypeDialogLocationEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetNewCommandTypeDialogLocationEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            public GetNewCommandTypeDialogLocationResponse SendRequest(System.ComponentModel.IComponent commandLink)
            {
                // A null commandLink throws in the request constructor before the send.
                return _requestSender.SendRequest<GetNewCommandTypeDialogLocationRequest, GetNewCommandTypeDialogLocationResponse>(_endpoint.Name, new GetNewCommandTypeDialogLocationRequest(commandLink));
            }
        }
    }
}
