/*
 * Registers the "FlexGrid/GetParent" endpoint and supplies factories that turn an incoming data
 * pipe reader into a GetParentRequest or a GetParentResponse. Callers get a Sender from GetSender.
 * The Sender builds a request from the bands and a child, then sends it through an IRequestSender
 * under the endpoint's Name.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>
    /// Shared together with ExportEndpoint makes System.Composition expose one shared instance of
    /// this endpoint.
    /// </summary>
    [Shared, ExportEndpoint]
    public class GetParentEndpoint : Endpoint<GetParentRequest, GetParentResponse>
    {
        public override string Name
        {
            get
            {
                return "FlexGrid/GetParent";
            }
        }

        protected override GetParentRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetParentRequest(reader);
        }

        protected override GetParentResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetParentResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// This value type holds only the endpoint and the request sender. A default-initialized
        /// Sender has both fields null and cannot send.
        /// </summary>
        public struct Sender
        {
            private readonly GetParentEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetParentEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The GetParentRequest constructor throws ArgumentNullException for null bands or a
            /// null child before anything is sent.
            /// </summary>
            public GetParentResponse SendRequest(object[] bands, object child)
            {
                return _requestSender.SendRequest<GetParentRequest, GetParentResponse>(_endpoint.Name, new GetParentRequest(bands, child));
            }
        }
    }
}
