/*
 * Defines the "Ribbon/CollectionEditorViewModel" protocol endpoint, which pairs
 * CollectionEditorViewModelRequest with CollectionEditorViewModelResponse. The CreateRequest and
 * CreateResponse overrides rebuild each message from a data pipe reader. The nested Sender wraps
 * one object instance in a request and sends it through an IRequestSender under the endpoint's
 * Name. Both sides route by that Name string, so it must stay identical everywhere.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;
    using System.Composition;

    /// <summary>
    /// Shared gives one instance per composition container, so the endpoint keeps no per-call state
    /// and each call carries its data in its own request object.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class CollectionEditorViewModelEndpoint : Endpoint<CollectionEditorViewModelRequest, CollectionEditorViewModelResponse>
    {
        public override string Name => "Ribbon/CollectionEditorViewModel";

        protected override CollectionEditorViewModelRequest CreateRequest(IDataPipeReader reader)
        {
            return new CollectionEditorViewModelRequest(reader);
        }

        protected override CollectionEditorViewModelResponse CreateResponse(IDataPipeReader reader)
        {
            return new CollectionEditorViewModelResponse(reader);
        }

        /// <summary>
        /// Binds a new Sender to this endpoint; a null requestSender makes the Sender constructor
        /// throw ArgumentNullException.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// The null checks run only in this constructor, so a default-constructed Sender has null
        /// fields; obtain one through GetSender.
        /// </summary>
        public struct Sender
        {
            private readonly CollectionEditorViewModelEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CollectionEditorViewModelEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Building the request throws ArgumentNullException for a null instance before
            /// anything is sent; the endpoint's Name tells the receiver which endpoint decodes the
            /// message.
            /// </summary>
            public CollectionEditorViewModelResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<CollectionEditorViewModelRequest, CollectionEditorViewModelResponse>(_endpoint.Name,
                    new CollectionEditorViewModelRequest(instance));
            }
        }
    }
}
