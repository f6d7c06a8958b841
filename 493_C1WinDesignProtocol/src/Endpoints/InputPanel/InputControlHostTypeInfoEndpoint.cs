/*
 * Defines the shared endpoint routed as "InputPanel/InputControlHostTypeInfo": the caller sends a
 * class name and receives a ControlHostTypeInfo. When a message arrives, CreateRequest and
 * CreateResponse rebuild both messages from a pipe reader. GetSender pairs this endpoint with an
 * IRequestSender, and the Sender's SendRequest wraps the class name in a new
 * InputControlHostTypeInfoRequest and sends it under the endpoint's Name.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared]
    [ExportEndpoint]
    public class InputControlHostTypeInfoEndpoint : Endpoint<InputControlHostTypeInfoRequest, InputControlHostTypeInfoResponse>
    {
        public override string Name
        {
            get { return "InputPanel/InputControlHostTypeInfo"; }
        }

        protected override InputControlHostTypeInfoRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new InputControlHostTypeInfoRequest(reader);
        }

        protected override InputControlHostTypeInfoResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new InputControlHostTypeInfoResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly InputControlHostTypeInfoEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(InputControlHostTypeInfoEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null className makes the request constructor throw ArgumentNullException before
            /// anything is sent. The returned response exposes the result as ControlHostTypeInfo.
            /// </summary>
            public InputControlHostTypeInfoResponse SendRequest(string className)
            {
                return _requestSender.SendRequest<InputControlHostTypeInfoRequest, InputControlHostTypeInfoResponse>(_endpoint.Name, new InputControlHostTypeInfoRequest(className));
            }
       }
    }
}
