/*
 * Registers the "FlexGrid/LoadContent" endpoint and creates LoadContentRequest and
 * LoadContentResponse objects from a data pipe reader. Its Sender packs an instance, a file path
 * and an integer options value into a request. It sends that request through an IRequestSender
 * under the endpoint's Name, and the response carries no data.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared, ExportEndpoint]
    public class LoadContentEndpoint : Endpoint<LoadContentRequest, LoadContentResponse>
    {
        public override string Name
        {
            get
            {
                return "FlexGrid/LoadContent";
            }
        }

        protected override LoadContentRequest CreateRequest(IDataPipeReader reader)
        {
            return new LoadContentRequest(reader);
        }

        protected override LoadContentResponse CreateResponse(IDataPipeReader reader)
        {
            return new LoadContentResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly LoadContentEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// Both dependencies are checked here, so a bad Sender fails when it is built rather
            /// than on its first send.
            /// </summary>
            public Sender(LoadContentEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The options value is passed on as a raw int. A null instance or null filePath throws
            /// inside the request constructor.
            /// </summary>
            public LoadContentResponse SendRequest(object instance, string filePath, int options)
            {
                return _requestSender.SendRequest<LoadContentRequest, LoadContentResponse>(_endpoint.Name, new LoadContentRequest(instance, filePath, options));
            }
        }
    }
}
