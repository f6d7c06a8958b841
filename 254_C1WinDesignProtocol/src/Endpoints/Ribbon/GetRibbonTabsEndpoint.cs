/*
 * Defines the "Ribbon/GetRibbonTabs" endpoint: an object instance is sent, and an object array,
 * Tabs, comes back. The endpoint supplies reader-based factories for both messages. The Sender
 * struct wraps an IRequestSender, so callers pass only the instance.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetRibbonTabsEndpoint : Endpoint<GetRibbonTabsRequest, GetRibbonTabsResponse>
    {
        public override string Name => "Ribbon/GetRibbonTabs";

        /// <summary>
        /// Both factories go through the IDataPipeReader constructors of the message types.
        /// </summary>
        protected override GetRibbonTabsRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetRibbonTabsRequest(reader);
        protected override GetRibbonTabsResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetRibbonTabsResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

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
            /// A null instance throws ArgumentNullException in the request constructor before the
            /// call reaches _requestSender.
            /// </summary>
            public GetRibbonTabsResponse SendRequest(object instance)
                => _requestSender.SendRequest<GetRibbonTabsRequest, GetRibbonTabsResponse>(
                     _endpoint.Name,
                     new GetRibbonTabsRequest(instance));
        }
    }
}
