/*
 * Registers the "Sizer/InsertCol" design-time endpoint. Client code gets a Sender that builds an
 * InsertColRequest from a sizer instance and an integer argument, then sends it under the
 * endpoint's name. Incoming messages are turned back into request and response objects by the two
 * factory methods.
 */
using System;

using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    [Shared]
    [ExportEndpoint]
    public class InsertColEndpoint : Endpoint<InsertColRequest, InsertColResponse>
    {
        /// <summary>
        /// SendRequest sends each request under this key, so changing it changes which handler
        /// receives the call.
        /// </summary>
        public override string Name => "Sizer/InsertCol";

        protected override InsertColRequest CreateRequest(IDataPipeReader reader)
            => new InsertColRequest(reader);

        protected override InsertColResponse CreateResponse(IDataPipeReader reader)
            => new InsertColResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            readonly InsertColEndpoint _endpoint;
            readonly IRequestSender _requestSender;

            /// <summary>
            /// Both arguments are required; a default Sender has null fields and cannot send.
            /// </summary>
            public Sender(InsertColEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The integer is handed to InsertColRequest unchanged.
            /// </summary>
            public InsertColResponse SendRequest(object instance, int param)
                => _requestSender.SendRequest<
                    InsertColRequest,
                    InsertColResponse
                >(
                    _endpoint.Name,
                    new InsertColRequest(instance, param));
        }
    }
}
