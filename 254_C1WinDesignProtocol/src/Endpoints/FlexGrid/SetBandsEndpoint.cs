/*
 * Declares the "FlexGrid/SetBands" endpoint, pairing SetBandsRequest with SetBandsResponse. The
 * Create overrides rebuild incoming messages from an IDataPipeReader. The nested Sender packs an
 * instance and a band array into a SetBandsRequest and sends it under Name through an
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
    public class SetBandsEndpoint : Endpoint<SetBandsRequest, SetBandsResponse>
    {
        public override string Name => "FlexGrid/SetBands";

        protected override SetBandsRequest CreateRequest(IDataPipeReader reader)
        {
            return new SetBandsRequest(reader);
        }

        /// <summary>
        /// The response is still rebuilt from the reader, even though its ReadProperties reads
        /// nothing.
        /// </summary>
        protected override SetBandsResponse CreateResponse(IDataPipeReader reader)
        {
            return new SetBandsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        #region Sender

        public struct Sender
        {
            private readonly SetBandsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetBandsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// SetBandsResponse has no properties, so the returned object carries no result beyond
            /// the call having completed.
            /// </summary>
            public SetBandsResponse SendRequest(object instance, object[] bands)
            {
                return _requestSender.SendRequest<SetBandsRequest, SetBandsResponse>(_endpoint.Name, new SetBandsRequest(instance, bands));
            }
        }

        #endregion Sender
    }
}
