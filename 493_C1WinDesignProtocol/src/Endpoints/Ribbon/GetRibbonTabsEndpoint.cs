/*
 * Defines the "Ribbon/GetRibbonTabs" endpoint over GetRibbonTabsRequest and GetRibbonTabsResponse.
 * Its overrides rebuild either message from a pipe reader. The nested Sender sends a request
 * naming one object and hands back the response with the tabs as an object array.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;
    using System.Composition;

    /// <summary>
    /// Composed as a single shared instance; nothing here varies per call.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetRibbonTabsEndpoint : Endpoint<GetRibbonTabsRequest, GetRibbonTabsResponse>
    {
        public override string Name => "Ribbon/GetRibbonTabs";

        protected override GetRibbonTabsRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetRibbonTabsRequest(reader);
        }

        protected override GetRibbonTabsResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetRibbonTabsResponse(reader);
        }

        /// <summary>
        /// Creates a Sender for this endpoint; a null requestSender throws.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// A default-constructed Sender skips these null checks and holds null fields.
        /// </summary>
        public struct Sender
        {
            private readonly GetRibbonTabsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetRibbonTabsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Constructing the request throws for a null instance, so nothing is sent in that
            /// case.
            /// </summary>
            public GetRibbonTabsResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetRibbonTabsRequest, GetRibbonTabsResponse>(_endpoint.Name,
                    new GetRibbonTabsRequest(instance));
            }
        }
    }
}
