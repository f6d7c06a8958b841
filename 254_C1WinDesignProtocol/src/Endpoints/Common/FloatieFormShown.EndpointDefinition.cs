/*
 * Reports that a floatie form was shown, using the same pattern as the hidden endpoint under a
 * different route name. CreateRequest and CreateResponse rebuild the messages from a data pipe
 * reader. The nested Sender sends a floatie service object through an IRequestSender and returns
 * the empty FloatieFormShownResponse.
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
    public class FloatieFormShownEndpoint : Endpoint<FloatieFormShownRequest, FloatieFormShownResponse>
    {
        /// <summary>
        /// Route key passed with every request from Sender. It differs from the hidden endpoint's
        /// name, and that difference is what keeps the two notifications apart.
        /// </summary>
        public override string Name => "Common/FloatieFormShown";

        protected override FloatieFormShownRequest CreateRequest(IDataPipeReader reader) => new FloatieFormShownRequest(reader);

        protected override FloatieFormShownResponse CreateResponse(IDataPipeReader reader) => new FloatieFormShownResponse(reader);

        public FloatieFormShownEndpoint.Sender GetSender(IRequestSender requestSender) => new FloatieFormShownEndpoint.Sender(this, requestSender);

        public struct Sender
        {
            private readonly FloatieFormShownEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// Both arguments are null-checked here, but a default Sender value skips this
            /// constructor and holds two nulls.
            /// </summary>
            public Sender(FloatieFormShownEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public FloatieFormShownResponse SendRequest(object floatieService)
            => _requestSender.SendRequest<FloatieFormShownRequest, FloatieFormShownResponse>(
                _endpoint.Name,
                new FloatieFormShownRequest(floatieService));
        }
    }
}
