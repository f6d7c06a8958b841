/*
 * Defines the "Ribbon/GetContextualTabGroups" endpoint: one object instance goes out, and an
 * object array named ContextualTabGroups comes back. Reader-based factories rebuild each message.
 * The Sender struct ties the endpoint to an IRequestSender, so a caller supplies only the
 * instance.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetContextualTabGroupsEndpoint : 
        Endpoint<GetContextualTabGroupsRequest, GetContextualTabGroupsResponse>
    {
        /// <summary>
        /// Sender passes this string to IRequestSender together with the request, so it names which
        /// endpoint the request is for.
        /// </summary>
        public override string Name => "Ribbon/GetContextualTabGroups";

        protected override GetContextualTabGroupsRequest CreateRequest(
            Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetContextualTabGroupsRequest(reader);
        protected override GetContextualTabGroupsResponse CreateResponse(
            Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetContextualTabGroupsResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetContextualTabGroupsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetContextualTabGroupsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null instance throws ArgumentNullException from the request constructor before
            /// SendRequest on _requestSender runs.
            /// </summary>
            public GetContextualTabGroupsResponse SendRequest(object instance)
                => _requestSender.SendRequest<GetContextualTabGroupsRequest, GetContextualTabGroupsResponse>(
                     _endpoint.Name,
                     new GetContextualTabGroupsRequest(instance));
        }
    }
}
