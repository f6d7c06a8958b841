/*
 * Defines the "Ribbon/LoadTemplate" endpoint over LoadTemplateRequest and LoadTemplateResponse.
 * Its overrides rebuild messages from a pipe reader. The nested Sender packs a component, a file
 * name and a dialog result into one request. The response has no payload, so a returned response
 * only marks that the call completed.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;
    using System.Composition;

    /// <summary>
    /// One instance per composition container; per-call data lives only in the request.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class LoadTemplateEndpoint : Endpoint<LoadTemplateRequest, LoadTemplateResponse>
    {
        public override string Name => "Ribbon/LoadTemplate";

        protected override LoadTemplateRequest CreateRequest(IDataPipeReader reader)
        {
            return new LoadTemplateRequest(reader);
        }

        protected override LoadTemplateResponse CreateResponse(IDataPipeReader reader)
        {
            return new LoadTemplateResponse(reader);
        }

        /// <summary>
        /// Returns a Sender for this endpoint; requestSender may not be null.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Null checks live only in this constructor, so a default Sender has null fields.
        /// </summary>
        public struct Sender
        {
            private readonly LoadTemplateEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(LoadTemplateEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Null component or fileName throws from the request constructor before sending;
            /// dialogResult is passed through unchecked.
            /// </summary>
            public LoadTemplateResponse SendRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
            {
                return _requestSender.SendRequest<LoadTemplateRequest, LoadTemplateResponse>(_endpoint.Name,
                    new LoadTemplateRequest(component, fileName, dialogResult));
            }
        }
    }
}
