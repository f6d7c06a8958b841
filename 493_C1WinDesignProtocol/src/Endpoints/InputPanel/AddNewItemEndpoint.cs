/*
 * Defines the endpoint routed as "InputPanel/AddNewItem", exported with [Shared] so the
 * composition container hands out a single instance. When a message arrives, CreateRequest and
 * CreateResponse pass the pipe reader to the reader constructors of AddNewItemRequest and
 * AddNewItemResponse. For outgoing calls, GetSender pairs this endpoint with an IRequestSender.
 * The resulting Sender's SendRequest builds a request from a type name, a host class name and an
 * instance, and returns a response that carries no fields.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;
using System.Windows.Forms;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared]
    [ExportEndpoint]
    public class AddNewItemEndpoint : Endpoint<AddNewItemRequest, AddNewItemResponse>
    {
        public override string Name
        {
            get { return "InputPanel/AddNewItem"; }
        }

        protected override AddNewItemRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new AddNewItemRequest(reader);
        }

        protected override AddNewItemResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new AddNewItemResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly AddNewItemEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// A default(Sender) skips this constructor, so its fields stay null and SendRequest
            /// would throw NullReferenceException. Obtain senders through GetSender.
            /// </summary>
            public Sender(AddNewItemEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public AddNewItemResponse SendRequest(string typeName, string hostClassName, object instance)
            {
                return _requestSender.SendRequest<AddNewItemRequest, AddNewItemResponse>(_endpoint.Name, new AddNewItemRequest(typeName, hostClassName, instance));
            }
       }
    }
}
