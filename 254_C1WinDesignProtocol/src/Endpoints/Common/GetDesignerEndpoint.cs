/*
 * Declares the design-time protocol endpoint named Common/GetDesigner, which sends a component and
 * receives a designer object back. CreateRequest and CreateResponse let the base Endpoint class
 * rebuild each message from a pipe reader, and the nested Sender issues the typed request through
 * an IRequestSender. [Shared] and [ExportEndpoint] make the endpoint discoverable by composition
 * with one shared instance.
 */
using System;
using System.ComponentModel;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    [Shared]
    [ExportEndpoint]
    public class GetDesignerEndpoint : Endpoint<GetDesignerRequest, GetDesignerResponse>
    {
        public override string Name => "Common/GetDesigner";

        protected override GetDesignerRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetDesignerRequest(reader);
        }

        protected override GetDesignerResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetDesignerResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetDesignerEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetDesignerEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetDesignerResponse SendRequest(IComponent component)
            {
                // Name routes the call; a null component is rejected by the request constructor
                // with ArgumentNullException before sending.
                return _requestSender.SendRequest<GetDesignerRequest, GetDesignerResponse>(_endpoint.Name, new GetDesignerRequest(component));
            }
        }
    }
}
