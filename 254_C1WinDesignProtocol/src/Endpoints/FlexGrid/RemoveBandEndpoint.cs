/*
 * Registers the "FlexGrid/RemoveBand" endpoint and builds RemoveBandRequest and RemoveBandResponse
 * objects from a data pipe reader. Callers get a Sender through GetSender and pass it the current
 * band array and the band to remove. They receive a RemoveBandResponse with the resulting bands,
 * the header and field infos, and a column count.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared, ExportEndpoint]
    public class RemoveBandEndpoint : Endpoint<RemoveBandRequest, RemoveBandResponse>
    {
        public override string Name
        {
            get
            {
                // The Sender sends every request under this name.
                return "FlexGrid/RemoveBand";
            }
        }

        protected override RemoveBandRequest CreateRequest(IDataPipeReader reader)
        {
            return new RemoveBandRequest(reader);
        }

        protected override RemoveBandResponse CreateResponse(IDataPipeReader reader)
        {
            return new RemoveBandResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly RemoveBandEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(RemoveBandEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null bands or band argument throws ArgumentNullException in the request
            /// constructor, before IRequestSender is reached.
            /// </summary>
            public RemoveBandResponse SendRequest(object[] bands, object band)
            {
                return _requestSender.SendRequest<RemoveBandRequest, RemoveBandResponse>(_endpoint.Name, new RemoveBandRequest(bands, band));
            }
        }
    }
}
