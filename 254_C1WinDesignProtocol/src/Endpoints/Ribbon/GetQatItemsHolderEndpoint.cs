/*
 * Defines the "Ribbon/GetQatItemsHolder" endpoint, which sends one object instance and receives an
 * object array, QatItems. The endpoint provides reader-based factories for its request and
 * response. Its Sender struct binds the endpoint to an IRequestSender, so a caller passes only the
 * instance.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetQatItemsHolderEndpoint : 
        Endpoint<GetQatItemsHolderRequest, GetQatItemsHolderResponse>
    {
        public override string Name => "Ribbon/GetQatItemsHolder";

        protected override GetQatItemsHolderRequest CreateRequest(
            Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetQatItemsHolderRequest(reader);
        protected override GetQatItemsHolderResponse CreateResponse(
            Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetQatItemsHolderResponse(reader);

        /// <summary>
        /// Builds a Sender over this endpoint; the Sender constructor throws if requestSender is
        /// null.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetQatItemsHolderEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetQatItemsHolderEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null instance throws from the GetQatItemsHolderRequest constructor, so nothing is
            /// sent.
            /// </summary>
            public GetQatItemsHolderResponse SendRequest(object instance)
                => _requestSender.SendRequest<GetQatItemsHolderRequest, GetQatItemsHolderResponse>(
                       _endpoint.Name,
                       new GetQatItemsHolderRequest(instance));
        }
    }
}
