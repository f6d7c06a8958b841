/*
 * Sends edited text for a component property. CreateRequest and CreateResponse rebuild the
 * messages from a data pipe reader. The nested Sender packs the text, property name, cancel flag,
 * instance and designer into one request through an IRequestSender, and returns the empty
 * UpdateComponentTextResponse.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    [Shared]
    [ExportEndpoint]
    public class UpdateComponentTextEndpoint : Endpoint<UpdateComponentTextRequest, UpdateComponentTextResponse>
    {
        /// <summary>
        /// Route key sent with each request.
        /// </summary>
        public override string Name => "Common/UpdateComponentText";

        protected override UpdateComponentTextRequest CreateRequest(IDataPipeReader reader) => new UpdateComponentTextRequest(reader);

        protected override UpdateComponentTextResponse CreateResponse(IDataPipeReader reader) => new UpdateComponentTextResponse(reader);


        public UpdateComponentTextEndpoint.Sender GetSender(IRequestSender requestSender) => new UpdateComponentTextEndpoint.Sender(this, requestSender);

        public struct Sender
        {
            private readonly UpdateComponentTextEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(UpdateComponentTextEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The request constructor throws for a null text, property name, instance or designer,
            /// checked in that order. Cancel is a plain bool and is passed as given.
            /// </summary>
            public UpdateComponentTextResponse SendRequest(string text, string propertyName, bool cancel, object instance, object designer)
            => _requestSender.SendRequest<UpdateComponentTextRequest, UpdateComponentTextResponse>(
                _endpoint.Name,
                new UpdateComponentTextRequest(text, propertyName, cancel, instance, designer));
        }
    }
}
