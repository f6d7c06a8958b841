/*
 * Registers the endpoint that forwards a command link component and returns a response with no
 * data. Routing uses the Name string, and the factory methods rebuild messages from the pipe. The
 * nested Sender lets callers send with just the component, and the value it returns carries no
 * properties.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// ExportEndpoint exposes the class for discovery, and Shared keeps a single instance of it.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class InvokeSubmenuMouseUpEndpoint : Endpoint<InvokeSubmenuMouseUpRequest, InvokeSubmenuMouseUpResponse>
    {
        public override string Name => "Command/InvokeSubmenuMouseUp";

        protected override InvokeSubmenuMouseUpRequest CreateRequest(IDataPipeReader reader) => new InvokeSubmenuMouseUpRequest(reader);
        protected override InvokeSubmenuMouseUpResponse CreateResponse(IDataPipeReader reader) => new InvokeSubmenuMouseUpResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly InvokeSubmenuMouseUpEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(InvokeSubmenuMouseUpEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Returns once the request sender yields the response, and a null commandLink throws
            /// before that.
            /// </summary>
            public InvokeSubmenuMouseUpResponse SendRequest(System.ComponentModel.IComponent commandLink)
            {
                return _requestSender.SendRequest<InvokeSubmenuMouseUpRequest, InvokeSubmenuMouseUpResponse>(_endpoint.Name, new InvokeSubmenuMouseUpRequest(commandLink));
            }
        }
    }
}
