/*
 * Defines the "Ribbon/SaveTemplate" endpoint over SaveTemplateRequest and SaveTemplateResponse.
 * Its overrides rebuild messages from a pipe reader. The nested Sender bundles a component, a file
 * name and a dialog result. The response has no payload, so its return only marks that the call
 * completed.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;
    using System.Composition;

    /// <summary>
    /// Single shared instance per container; requests carry all per-call data.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class SaveTemplateEndpoint : Endpoint<SaveTemplateRequest, SaveTemplateResponse>
    {
        public override string Name => "Ribbon/SaveTemplate";

        protected override SaveTemplateRequest CreateRequest(IDataPipeReader reader)
        {
            return new SaveTemplateRequest(reader);
        }

        protected override SaveTemplateResponse CreateResponse(IDataPipeReader reader)
        {
            return new SaveTemplateResponse(reader);
        }

        /// <summary>
        /// Creates a Sender; requestSender has to be non-null.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Only the constructor validates, so a default Sender holds null fields.
        /// </summary>
        public struct Sender
        {
            private readonly SaveTemplateEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SaveTemplateEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null component or fileName throws during request construction, before any send;
            /// dialogResult is not validated.
            /// </summary>
            public SaveTemplateResponse SendRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
            {
                return _requestSender.SendRequest<SaveTemplateRequest, SaveTemplateResponse>(_endpoint.Name,
                    new SaveTemplateRequest(component, fileName, dialogResult));
            }
        }
    }
}
