/*
 * Defines the "Ribbon/QatItemsEditor" endpoint, which sends a request with no data and receives a
 * QatItemsEditorFormViewModel. It is exported as one shared instance, and its Create overrides
 * rebuild messages from a pipe reader. Its Sender takes no arguments because every send reuses the
 * shared empty request.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class QatItemsEditorEndpoint : Endpoint<QatItemsEditorRequest, QatItemsEditorResponse>
    {
        public override string Name => "Ribbon/QatItemsEditor";

        protected override QatItemsEditorRequest CreateRequest(IDataPipeReader reader)
        {
            return new QatItemsEditorRequest(reader);
        }

        protected override QatItemsEditorResponse CreateResponse(IDataPipeReader reader)
        {
            return new QatItemsEditorResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly QatItemsEditorEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(QatItemsEditorEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public QatItemsEditorResponse SendRequest()
            {
                // Reuses the single Empty instance instead of building a new request per call,
                // which works because the request holds no state.
                return _requestSender.SendRequest<QatItemsEditorRequest, QatItemsEditorResponse>(_endpoint.Name, QatItemsEditorRequest.Empty);
            }
        }
    }
}
