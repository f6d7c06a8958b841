/*
 * Declares the design-time protocol endpoint named FlexGrid/GetFlexGridData, which sends an
 * instance object and receives a data source and data member back. CreateRequest and
 * CreateResponse let the base Endpoint class rebuild each message from a pipe reader, and the
 * nested Sender issues the typed request through an IRequestSender. [Shared] and [ExportEndpoint]
 * let composition discover it with one shared instance.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared]
    [ExportEndpoint]
    public class GetFlexGridDataEndpoint : Endpoint<GetFlexGridDataRequest, GetFlexGridDataResponse>
    {
        public override string Name => "FlexGrid/GetFlexGridData";

        protected override GetFlexGridDataRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetFlexGridDataRequest(reader);
        }

        protected override GetFlexGridDataResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetFlexGridDataResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetFlexGridDataEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetFlexGridDataEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetFlexGridDataResponse SendRequest(object instance)
            {
                // Name routes the call; a null instance is rejected by the request constructor
                // with ArgumentNullException before the sender runs.
                return _requestSender.SendRequest<GetFlexGridDataRequest, GetFlexGridDataResponse>(_endpoint.Name, new GetFlexGridDataRequest(instance));
            }
        }
    }
}
