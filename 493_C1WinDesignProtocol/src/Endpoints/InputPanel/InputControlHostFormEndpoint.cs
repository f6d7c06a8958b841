/*
 * Defines the shared endpoint routed as "InputPanel/InputControlHostForm", a call with no
 * arguments whose reply carries a ControlHostFormViewModel. When a message arrives, CreateRequest
 * and CreateResponse rebuild both messages from a pipe reader. GetSender pairs this endpoint with
 * an IRequestSender. The resulting Sender's SendRequest takes no parameters, always sends
 * InputControlHostFormRequest.Empty, and returns the response whose ControlHostForm holds the form
 * data.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared]
    [ExportEndpoint]
    public class InputControlHostFormEndpoint : Endpoint<InputControlHostFormRequest, InputControlHostFormResponse>
    {
        public override string Name
        {
            get { return "InputPanel/InputControlHostForm"; }
        }

        protected override InputControlHostFormRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new InputControlHostFormRequest(reader);
        }

        protected override InputControlHostFormResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new InputControlHostFormResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly InputControlHostFormEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(InputControlHostFormEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public InputControlHostFormResponse SendRequest()
            {
                // Reusing the one Empty instance works because the request has no fields that
                // could differ between calls.
                return _requestSender.SendRequest<InputControlHostFormRequest, InputControlHostFormResponse>(_endpoint.Name, InputControlHostFormRequest.Empty);
            }
       }
    }
}
