/*
 * Defines the "Ribbon/GetHostedInToggleGroup" endpoint, which sends an IComponent and gets back
 * one bool, HostedInToggleGroup. Like the other Ribbon endpoints, it supplies reader-based
 * factories for both message types and a Sender struct that wraps an IRequestSender.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Shared gives one instance per composition container, and ExportEndpoint exports the class so
    /// it is found as an endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetHostedInToggleGroupEndpoint : 
        Endpoint<GetHostedInToggleGroupRequest, GetHostedInToggleGroupResponse>
    {
        public override string Name => "Ribbon/GetHostedInToggleGroup";

        protected override GetHostedInToggleGroupRequest CreateRequest(
            Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetHostedInToggleGroupRequest(reader);
        protected override GetHostedInToggleGroupResponse CreateResponse(
            Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetHostedInToggleGroupResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetHostedInToggleGroupEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetHostedInToggleGroupEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Unlike the object-based endpoints, this one takes an IComponent. A null component
            /// throws from the request constructor before any call reaches _requestSender.
            /// </summary>
            public GetHostedInToggleGroupResponse SendRequest(System.ComponentModel.IComponent toggleButton)
                => _requestSender.SendRequest<GetHostedInToggleGroupRequest, GetHostedInToggleGroupResponse>(
                     _endpoint.Name,
                     new GetHostedInToggleGroupRequest(toggleButton));
        }
    }
}
