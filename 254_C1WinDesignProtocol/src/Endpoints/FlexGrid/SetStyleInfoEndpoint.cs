/*
 * Registers the "FlexGrid/SetStyleInfo" endpoint and rebuilds a SetStyleInfoRequest or
 * SetStyleInfoResponse from a data pipe reader. Its Sender takes a target object and a style
 * string, wraps them in a request, and sends it through an IRequestSender under the endpoint's
 * Name. The empty response only acknowledges the call.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared, ExportEndpoint]
    public class SetStyleInfoEndpoint : Endpoint<SetStyleInfoRequest, SetStyleInfoResponse>
    {
        public override string Name
        {
            get
            {
                return "FlexGrid/SetStyleInfo";
            }
        }

        protected override SetStyleInfoRequest CreateRequest(IDataPipeReader reader)
        {
            return new SetStyleInfoRequest(reader);
        }

        protected override SetStyleInfoResponse CreateResponse(IDataPipeReader reader)
        {
            return new SetStyleInfoResponse(reader);
        }

        /// <summary>
        /// Each call returns a new Sender that holds nothing beyond this endpoint and the given
        /// request sender.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly SetStyleInfoEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetStyleInfoEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null instanse or null styleInfo throws ArgumentNullException in the request
            /// constructor, before the send.
            /// </summary>
            public SetStyleInfoResponse SendRequest(object instanse, string styleInfo)
            {
                return _requestSender.SendRequest<SetStyleInfoRequest, SetStyleInfoResponse>(_endpoint.Name, new SetStyleInfoRequest(instanse, styleInfo));
            }
        }
    }
}
