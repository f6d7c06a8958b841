/*
 * Defines the shared endpoint routed as "InputPanel/ClearCollection", whose request carries a
 * single object instance. When a message arrives, CreateRequest and CreateResponse rebuild the
 * request and response from a pipe reader. GetSender binds this endpoint to an IRequestSender in a
 * Sender struct, and that struct's SendRequest wraps the instance in a new ClearCollectionRequest
 * and sends it under the endpoint's Name.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared]
    [ExportEndpoint]
    public class ClearCollectionEndpoint : Endpoint<ClearCollectionRequest, ClearCollectionResponse>
    {
        public override string Name
        {
            get { return "InputPanel/ClearCollection"; }
        }

        protected override ClearCollectionRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new ClearCollectionRequest(reader);
        }

        protected override ClearCollectionResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new ClearCollectionResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly ClearCollectionEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// Both references are required and checked here. A default(Sender) bypasses these
            /// checks, holds null fields, and would make SendRequest throw NullReferenceException,
            /// so create senders through GetSender.
            /// </summary>
            public Sender(ClearCollectionEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public ClearCollectionResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<ClearCollectionRequest, ClearCollectionResponse>(_endpoint.Name, new ClearCollectionRequest(instance));
            }
       }
    }
}
