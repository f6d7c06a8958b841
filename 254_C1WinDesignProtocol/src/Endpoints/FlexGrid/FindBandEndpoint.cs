/*
 * Declares the "FlexGrid/FindBand" endpoint, pairing FindBandRequest with FindBandResponse. The
 * two Create overrides rebuild incoming messages from an IDataPipeReader. The nested Sender turns
 * a band array plus a row and column into a request and sends it under Name through an
 * IRequestSender.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared]
    [ExportEndpoint]
    public class FindBandEndpoint : Endpoint<FindBandRequest, FindBandResponse>
    {
        public override string Name => "FlexGrid/FindBand";

        protected override FindBandRequest CreateRequest(IDataPipeReader reader)
        {
            return new FindBandRequest(reader);
        }

        protected override FindBandResponse CreateResponse(IDataPipeReader reader)
        {
            return new FindBandResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        #region Sender

        /// <summary>
        /// Sender holds only the endpoint and the request sender, and its constructor rejects null
        /// for either one.
        /// </summary>
        public struct Sender
        {
            private readonly FindBandEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(FindBandEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The row and column go to the request unchanged along with the bands, and the method
            /// returns whatever response the request sender produces.
            /// </summary>
            public FindBandResponse SendRequest(object[] bands, int row, int col)
            {
                return _requestSender.SendRequest<FindBandRequest, FindBandResponse>(_endpoint.Name, new FindBandRequest(bands, row, col));
            }
        }

        #endregion Sender
    }
}
