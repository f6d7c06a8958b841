/*
 * Defines the shared endpoint routed as "InputPanel/ClearAll". When a message arrives,
 * CreateRequest and CreateResponse rebuild ClearAllRequest and ClearAllResponse from a pipe
 * reader. GetSender wraps this endpoint and an IRequestSender in a Sender struct. Its SendRequest
 * packs a component and a DialogResult into a new request and sends it under the endpoint's Name;
 * the reply carries no fields.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;
using System.Windows.Forms;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared]
    [ExportEndpoint]
    public class ClearAllEndpoint : Endpoint<ClearAllRequest, ClearAllResponse>
    {
        public override string Name
        {
            get { return "InputPanel/ClearAll"; }
        }

        protected override ClearAllRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new ClearAllRequest(reader);
        }

        protected override ClearAllResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new ClearAllResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly ClearAllEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(ClearAllEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The component must not be null, because the request constructor throws
            /// ArgumentNullException before anything is sent. The DialogResult needs no check
            /// because it is an enum value.
            /// </summary>
            public ClearAllResponse SendRequest(object component, DialogResult dialogResult)
            {
                return _requestSender.SendRequest<ClearAllRequest, ClearAllResponse>(_endpoint.Name, new ClearAllRequest(component, dialogResult));
            }
       }
    }
}
