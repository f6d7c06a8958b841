/*
 * Defines the "Ribbon/LoadTemplate" endpoint, which sends an object, a file name and a WinForms
 * DialogResult and gets back a response that holds no data. Reader-based factories rebuild both
 * messages. The Sender struct pairs the endpoint with an IRequestSender, so callers pass the three
 * values directly.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class LoadTemplateEndpoint : Endpoint<LoadTemplateRequest, LoadTemplateResponse>
    {
        public override string Name => "Ribbon/LoadTemplate";

        protected override LoadTemplateRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new LoadTemplateRequest(reader);
        protected override LoadTemplateResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new LoadTemplateResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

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
            /// The request constructor null-checks component and fileName. dialogResult is a value
            /// type and passes through as given, including DialogResult.None.
            /// </summary>
            public LoadTemplateResponse SendRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
                => _requestSender.SendRequest<LoadTemplateRequest, LoadTemplateResponse>(
                     _endpoint.Name,
                     new LoadTemplateRequest(component, fileName, dialogResult));
        }
    }
}
