/*
 * Defines the "Ribbon/GetQatItemsHolder" endpoint, linking GetQatItemsHolderRequest to
 * GetQatItemsHolderResponse. The CreateRequest and CreateResponse overrides reconstruct the
 * messages from a pipe reader. The nested Sender sends a request for one object and returns the
 * response carrying an object array.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;
    using System.Composition;

    /// <summary>
    /// One shared instance per composition container; the class holds no mutable state.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetQatItemsHolderEndpoint : Endpoint<GetQatItemsHolderRequest, GetQatItemsHolderResponse>
    {
        public override string Name => "Ribbon/GetQatItemsHolder";

        protected override GetQatItemsHolderRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetQatItemsHolderRequest(reader);
        }

        protected override GetQatItemsHolderResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetQatItemsHolderResponse(reader);
        }

        /// <summary>
        /// Returns a Sender tied to this endpoint; requestSender must be non-null.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Only this constructor checks for nulls, so a default Sender has null fields and cannot
        /// send.
        /// </summary>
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
            /// A null instance fails while building the request, before the transport is touched.
            /// </summary>
            public GetQatItemsHolderResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetQatItemsHolderRequest, GetQatItemsHolderResponse>(_endpoint.Name,
                    new GetQatItemsHolderRequest(instance));
            }
        }
    }
}
