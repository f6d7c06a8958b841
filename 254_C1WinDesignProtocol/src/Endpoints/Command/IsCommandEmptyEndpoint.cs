/*
 * Registers the endpoint that sends an instance and returns a response with a boolean
 * IsCommandEmpty. The Name string routes the call, and CreateRequest and CreateResponse rebuild
 * messages from the pipe. The nested Sender wraps IRequestSender so callers pass just the
 * instance.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    [Shared]
    [ExportEndpoint]
    public class IsCommandEmptyEndpoint : Endpoint<IsCommandEmptyRequest, IsCommandEmptyResponse>
    {
        public override string Name => "Command/IsCommandEmpty";

        protected override IsCommandEmptyRequest CreateRequest(IDataPipeReader reader) => new IsCommandEmptyRequest(reader);
        protected override IsCommandEmptyResponse CreateResponse(IDataPipeReader reader) => new IsCommandEmptyResponse(reader);

        /// <summary>
        /// The sender struct is cheap to create for each call, and its constructor rejects null for
        /// both references.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly IsCommandEmptyEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(IsCommandEmptyEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            public IsCommandEmptyResponse SendRequest(object instance)
            {
                // A null instance throws ArgumentNullException in the request constructor.
                return _requestSender.SendRequest<IsCommandEmptyRequest, IsCommandEmptyResponse>(_endpoint.Name, new IsCommandEmptyRequest(instance));
            }
        }
    }
}
