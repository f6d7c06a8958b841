/*
 * Registers the endpoint that sends a component, a file name and a DialogResult for saving a
 * layout, and gets back an empty response. CreateRequest and CreateResponse rebuild both messages
 * from the pipe under the Name key. The nested Sender builds the request and sends it through
 * IRequestSender.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    /// <summary>
    /// Shared yields a single endpoint instance from the composition container.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class SaveLayoutEndpoint : Endpoint<SaveLayoutRequest, SaveLayoutResponse>
    {
        public override string Name => "TrueDBGrid/SaveLayout";

        protected override SaveLayoutRequest CreateRequest(IDataPipeReader reader) => new SaveLayoutRequest(reader);
        protected override SaveLayoutResponse CreateResponse(IDataPipeReader reader) => new SaveLayoutResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly SaveLayoutEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SaveLayoutEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null component or fileName throws before the send, and the returned response
            /// carries no properties.
            /// </summary>
            public SaveLayoutResponse SendRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
            {
                return _requestSender.SendRequest<SaveLayoutRequest, SaveLayoutResponse>(_endpoint.Name, new SaveLayoutRequest(component, fileName, dialogResult));
            }
        }
    }
}
