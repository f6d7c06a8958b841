/*
 * Registers the "FlexGrid/SaveContent" endpoint and creates SaveContentRequest and
 * SaveContentResponse objects from a data pipe reader. Its Sender packs an instance, a file path
 * and an integer options value into a request. It sends that request through an IRequestSender
 * under the endpoint's Name, and the response carries no data.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared, ExportEndpoint]
    public class SaveContentEndpoint : Endpoint<SaveContentRequest, SaveContentResponse>
    {
        public override string Name
        {
            get
            {
                return "FlexGrid/SaveContent";
            }
        }

        protected override SaveContentRequest CreateRequest(IDataPipeReader reader)
        {
            return new SaveContentRequest(reader);
        }

        protected override SaveContentResponse CreateResponse(IDataPipeReader reader)
        {
            return new SaveContentResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly SaveContentEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// Both dependencies are checked here, so a bad Sender fails when it is built rather
            /// than on its first send.
            /// </summary>
            public Sender(SaveContentEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The options value is passed on as a raw int. A null instance or null filePath throws
            /// inside the request constructor.
            /// </summary>
            public SaveContentResponse SendRequest(object instance, string filePath, int options)
            {
                return _requestSender.SendRequest<SaveContentRequest, SaveContentResponse>(_endpoint.Name, new SaveContentRequest(instance, filePath, options));
            }
        }
    }
}
