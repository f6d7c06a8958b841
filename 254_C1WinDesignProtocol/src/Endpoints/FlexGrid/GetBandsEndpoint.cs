/*
 * Declares the "FlexGrid/GetBands" endpoint, pairing GetBandsRequest with GetBandsResponse. The
 * Create overrides rebuild each message from an IDataPipeReader. The nested Sender wraps a parent
 * object in a GetBandsRequest, sends it under Name through an IRequestSender, and returns the band
 * array response.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared]
    [ExportEndpoint]
    public class GetBandsEndpoint : Endpoint<GetBandsRequest, GetBandsResponse>
    {
        /// <summary>
        /// Each Sender call passes this string to IRequestSender.SendRequest along with the
        /// request.
        /// </summary>
        public override string Name => "FlexGrid/GetBands";

        protected override GetBandsRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetBandsRequest(reader);
        }

        protected override GetBandsResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetBandsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        #region Sender

        public struct Sender
        {
            private readonly GetBandsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetBandsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null parent makes the GetBandsRequest constructor throw ArgumentNullException
            /// before anything is sent.
            /// </summary>
            public GetBandsResponse SendRequest(object parent)
            {
                return _requestSender.SendRequest<GetBandsRequest, GetBandsResponse>(_endpoint.Name, new GetBandsRequest(parent));
            }
        }

        #endregion Sender
    }
}
