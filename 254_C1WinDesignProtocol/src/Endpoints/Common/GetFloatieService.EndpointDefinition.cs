/*
 * Requests a floatie service for a component within a session. CreateRequest and CreateResponse
 * rebuild the messages from a data pipe reader. The nested Sender sends a session id and a
 * component through an IRequestSender, and returns a response whose FloatieService may be null.
 */
using System;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    [Shared]
    [ExportEndpoint]
    public class GetFloatieServiceEndpoint : Endpoint<GetFloatieServiceRequest, GetFloatieServiceResponse>
    {
        /// <summary>
        /// Route key that Sender passes with every request.
        /// </summary>
        public override string Name => "Common/GetFloatieService";

        protected override GetFloatieServiceRequest CreateRequest(IDataPipeReader reader) => new GetFloatieServiceRequest(reader);

        protected override GetFloatieServiceResponse CreateResponse(IDataPipeReader reader) => new GetFloatieServiceResponse(reader);


        public GetFloatieServiceEndpoint.Sender GetSender(IRequestSender requestSender) => new GetFloatieServiceEndpoint.Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetFloatieServiceEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetFloatieServiceEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The request constructor rejects a session id reporting IsNull and a null component,
            /// so bad input throws before anything crosses the pipe.
            /// </summary>
            public GetFloatieServiceResponse SendRequest(SessionId sessionId, IComponent component)
            => _requestSender.SendRequest<GetFloatieServiceRequest, GetFloatieServiceResponse>(
                _endpoint.Name,
                new GetFloatieServiceRequest(sessionId, component));
        }
    }
}
