/*
 * Reports that a floatie form was hidden. CreateRequest and CreateResponse rebuild the messages
 * from a data pipe reader. The nested Sender pairs the endpoint with an IRequestSender, sends a
 * floatie service object, and gets back a FloatieFormHiddenResponse that carries no data.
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
    public class FloatieFormHiddenEndpoint : Endpoint<FloatieFormHiddenRequest, FloatieFormHiddenResponse>
    {
        public override string Name => "Common/FloatieFormHidden";

        protected override FloatieFormHiddenRequest CreateRequest(IDataPipeReader reader) => new FloatieFormHiddenRequest(reader);

        protected override FloatieFormHiddenResponse CreateResponse(IDataPipeReader reader) => new FloatieFormHiddenResponse(reader);


        /// <summary>
        /// Returns a new Sender bound to this instance, and throws ArgumentNullException when
        /// requestSender is null.
        /// </summary>
        public FloatieFormHiddenEndpoint.Sender GetSender(IRequestSender requestSender) => new FloatieFormHiddenEndpoint.Sender(this, requestSender);

        public struct Sender
        {
            private readonly FloatieFormHiddenEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(FloatieFormHiddenEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Wraps the service object in a new request, which throws on null before anything is
            /// sent.
            /// </summary>
            public FloatieFormHiddenResponse SendRequest(object floatieService)
            => _requestSender.SendRequest<FloatieFormHiddenRequest, FloatieFormHiddenResponse>(
                _endpoint.Name,
                new FloatieFormHiddenRequest(floatieService));
        }
    }
}
