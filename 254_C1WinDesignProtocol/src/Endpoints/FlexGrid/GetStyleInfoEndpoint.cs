/*
 * Registers the "FlexGrid/GetStyleInfo" endpoint and rebuilds a GetStyleInfoRequest or
 * GetStyleInfoResponse from a data pipe reader. Callers get a Sender struct that wraps an object
 * instance in a request and sends it through an IRequestSender under the endpoint's Name. The
 * returned response carries the style text.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared, ExportEndpoint]
    public class GetStyleInfoEndpoint : Endpoint<GetStyleInfoRequest, GetStyleInfoResponse>
    {
        public override string Name
        {
            get
            {
                // The Sender uses this value as the name each request is sent under.
                return "FlexGrid/GetStyleInfo";
            }
        }

        protected override GetStyleInfoRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetStyleInfoRequest(reader);
        }

        protected override GetStyleInfoResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetStyleInfoResponse(reader);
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
            private readonly GetStyleInfoEndpoint _endpoint;            
            private readonly IRequestSender _requestSender;

            public Sender(GetStyleInfoEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null instance fails in the GetStyleInfoRequest constructor with
            /// ArgumentNullException, before the send happens.
            /// </summary>
            public GetStyleInfoResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetStyleInfoRequest, GetStyleInfoResponse>(_endpoint.Name, new GetStyleInfoRequest(instance));
            }
        }
    }
}
