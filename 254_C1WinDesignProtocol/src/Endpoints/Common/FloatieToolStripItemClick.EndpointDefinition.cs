/*
 * Handles a click on a floatie tool strip item. CreateRequest and CreateResponse rebuild the
 * messages from a data pipe reader. The nested Sender sends the floatie service object together
 * with the item name through an IRequestSender, and returns a response carrying a Hide flag.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    [Shared]
    [ExportEndpoint]
    public class FloatieToolStripItemClickEndpoint : Endpoint<FloatieToolStripItemClickRequest, FloatieToolStripItemClickResponse>
    {
        /// <summary>
        /// Route key that Sender.SendRequest sends with each request.
        /// </summary>
        public override string Name => "Common/FloatieToolStripItemClick";

        protected override FloatieToolStripItemClickRequest CreateRequest(IDataPipeReader reader) => new FloatieToolStripItemClickRequest(reader);

        protected override FloatieToolStripItemClickResponse CreateResponse(IDataPipeReader reader) => new FloatieToolStripItemClickResponse(reader);


        public FloatieToolStripItemClickEndpoint.Sender GetSender(IRequestSender requestSender) => new FloatieToolStripItemClickEndpoint.Sender(this, requestSender);

        public struct Sender
        {
            private readonly FloatieToolStripItemClickEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(FloatieToolStripItemClickEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Both arguments go to the request constructor, which throws on a null service or a
            /// null name before sending. An empty name is passed through unchanged.
            /// </summary>
            public FloatieToolStripItemClickResponse SendRequest(object floatieService, string name)
            => _requestSender.SendRequest<FloatieToolStripItemClickRequest, FloatieToolStripItemClickResponse>(
                _endpoint.Name,
                new FloatieToolStripItemClickRequest(floatieService, name));
        }
    }
}
