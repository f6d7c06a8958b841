/*
 * Registers the endpoint that sends a component, a file name and a DialogResult and returns a
 * response with no data. The Name string routes the call, and the factory methods rebuild messages
 * from the pipe. The nested Sender builds the request and returns the response from
 * IRequestSender.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    /// <summary>
    /// Shared yields a single instance from the composition container.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class LoadLayoutEndpoint : Endpoint<LoadLayoutRequest, LoadLayoutResponse>
    {
        public override string Name => "TrueDBGrid/LoadLayout";

        protected override LoadLayoutRequest CreateRequest(IDataPipeReader reader) => new LoadLayoutRequest(reader);
        protected override LoadLayoutResponse CreateResponse(IDataPipeReader reader) => new LoadLayoutResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly LoadLayoutEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(LoadLayoutEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null component or fileName throws in the request constructor before anything is
            /// sent, and dialogResult is passed on as given.
            /// </summary>
            public LoadLayoutResponse SendRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
            {
                return _requestSender.SendRequest<LoadLayoutRequest, LoadLayoutResponse>(_endpoint.Name, new LoadLayoutRequest(component, fileName, dialogResult));
            }
        }
    }
}
