/*
 * Defines the "Ribbon/UpdateQatItems" endpoint, which sends an object plus an array of Qat item
 * objects and receives an empty reply. It is exported as one shared instance, and its Create
 * overrides rebuild messages from a pipe reader. GetSender wraps an IRequestSender so a caller can
 * send both values in one request.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class UpdateQatItemsEndpoint : Endpoint<UpdateQatItemsRequest, UpdateQatItemsResponse>
    {
        public override string Name => "Ribbon/UpdateQatItems";

        protected override UpdateQatItemsRequest CreateRequest(IDataPipeReader reader)
        {
            return new UpdateQatItemsRequest(reader);
        }

        protected override UpdateQatItemsResponse CreateResponse(IDataPipeReader reader)
        {
            return new UpdateQatItemsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly UpdateQatItemsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(UpdateQatItemsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public UpdateQatItemsResponse SendRequest(object instance, object[] qatItems)
            {
                // The request constructor throws if instance or qatItems is null, but an empty
                // array is accepted and still sent.
                return _requestSender.SendRequest<UpdateQatItemsRequest, UpdateQatItemsResponse>(_endpoint.Name, new UpdateQatItemsRequest(instance, qatItems));
            }
        }
    }
}
