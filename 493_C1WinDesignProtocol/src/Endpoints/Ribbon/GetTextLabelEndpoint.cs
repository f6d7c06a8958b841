/*
 * Defines the "Ribbon/GetTextLabel" endpoint, which pairs GetTextLabelRequest with
 * GetTextLabelResponse and is exported as one shared instance for discovery. The Create overrides
 * rebuild either message from a pipe reader. GetSender binds the endpoint to an IRequestSender so
 * a caller can ask for the text label of one object.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetTextLabelEndpoint : Endpoint<GetTextLabelRequest, GetTextLabelResponse>
    {
        public override string Name => "Ribbon/GetTextLabel";

        protected override GetTextLabelRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetTextLabelRequest(reader);
        }

        protected override GetTextLabelResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetTextLabelResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Holds only the endpoint and the request sender, and the constructor checks both for
        /// null.
        /// </summary>
        public struct Sender
        {
            private readonly GetTextLabelEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetTextLabelEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetTextLabelResponse SendRequest(object instance)
            {
                // Sends under the endpoint's Name. A null instance throws in the request
                // constructor before any send.
                return _requestSender.SendRequest<GetTextLabelRequest, GetTextLabelResponse>(_endpoint.Name, new GetTextLabelRequest(instance));
            }
        }
    }
}
