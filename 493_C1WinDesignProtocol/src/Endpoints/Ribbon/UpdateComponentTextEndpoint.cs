/*
 * Defines the "Ribbon/UpdateComponentText" endpoint over UpdateComponentTextRequest and
 * UpdateComponentTextResponse. Its overrides rebuild messages from a pipe reader. The nested
 * Sender sends a text, the name of the target property, a cancel flag and the target object. The
 * response has no payload, so a returned response only marks that the call completed.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;
    using System.Composition;

    /// <summary>
    /// One composition-wide instance; every call's data travels in its request.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class UpdateComponentTextEndpoint : Endpoint<UpdateComponentTextRequest, UpdateComponentTextResponse>
    {
        public override string Name => "Ribbon/UpdateComponentText";

        protected override UpdateComponentTextRequest CreateRequest(IDataPipeReader reader)
        {
            return new UpdateComponentTextRequest(reader);
        }

        protected override UpdateComponentTextResponse CreateResponse(IDataPipeReader reader)
        {
            return new UpdateComponentTextResponse(reader);
        }

        /// <summary>
        /// Returns a Sender tied to this endpoint; requestSender must be non-null.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// A default Sender skips these checks and keeps null fields.
        /// </summary>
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
            /// Null text, propertyName or instance throws from the request constructor; cancel is
            /// any bool.
            /// </summary>
            public UpdateComponentTextResponse SendRequest(string text, string propertyName, bool cancel, object instance)
            {
                return _requestSender.SendRequest<UpdateComponentTextRequest, UpdateComponentTextResponse>(_endpoint.Name,
                    new UpdateComponentTextRequest(text, propertyName, cancel, instance));
            }
        }
    }
}
