/*
 * Sends a view model object to the GanttView/DestroyPrevItems endpoint and gets back a reply with
 * no content. The request takes all of its serialization from ViewModelRequest, so it carries only
 * the ViewModel entry. The reply's ReadProperties and WriteProperties are empty, so nothing is
 * read or written for it.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class DestroyPrevItemsEndpoint : Endpoint<DestroyPrevItemsRequest, DestroyPrevItemsResponse>
    {
        public override string Name => "GanttView/DestroyPrevItems";

        protected override DestroyPrevItemsRequest CreateRequest(IDataPipeReader reader) => new DestroyPrevItemsRequest(reader);
        protected override DestroyPrevItemsResponse CreateResponse(IDataPipeReader reader) => new DestroyPrevItemsResponse(reader);

        /// <summary>
        /// SendRequest builds the request through the checking constructor, so a null view model
        /// throws ArgumentNullException before anything is sent.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly DestroyPrevItemsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(
                DestroyPrevItemsEndpoint endpoint,
                IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public DestroyPrevItemsResponse SendRequest(
                object viewModel)
            {
                return _requestSender.SendRequest<DestroyPrevItemsRequest, DestroyPrevItemsResponse>(
                    _endpoint.Name,
                    new DestroyPrevItemsRequest(viewModel));
            }
        }
    }

    public class DestroyPrevItemsRequest : ViewModelRequest
    {
        public DestroyPrevItemsRequest()
        {
        }

        public DestroyPrevItemsRequest(
            object viewModel)
                : base(viewModel)
        {
        }

        public DestroyPrevItemsRequest(
            IDataPipeReader reader)
                : base(reader)
        {
        }
    }

    public class DestroyPrevItemsResponse : Response
    {
        /// <summary>
        /// Private, so the only instance built without a reader is the static Empty below.
        /// </summary>
        private DestroyPrevItemsResponse()
        {
        }

        public DestroyPrevItemsResponse(
            IDataPipeReader reader)
                : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

        /// <summary>
        /// One shared instance for replies with no content; the type has no fields, so a single
        /// instance can serve every call.
        /// </summary>
        public static DestroyPrevItemsResponse Empty { get; } = new DestroyPrevItemsResponse();
    }
}
