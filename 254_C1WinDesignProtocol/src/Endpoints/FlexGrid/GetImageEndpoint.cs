/*
 * Declares the "FlexGrid/GetImage" endpoint, pairing GetImageRequest with GetImageResponse. The
 * Create overrides rebuild incoming messages from an IDataPipeReader. The nested Sender wraps one
 * band object in a GetImageRequest, sends it under Name through an IRequestSender, and returns a
 * response holding the image as an object.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared]
    [ExportEndpoint]
    public class GetImageEndpoint : Endpoint<GetImageRequest, GetImageResponse>
    {
        public override string Name => "FlexGrid/GetImage";

        protected override GetImageRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetImageRequest(reader);
        }

        protected override GetImageResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetImageResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        #region Sender

        public struct Sender
        {
            private readonly GetImageEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetImageEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null band makes the GetImageRequest constructor throw ArgumentNullException, so
            /// nothing is sent.
            /// </summary>
            public GetImageResponse SendRequest(object band)
            {
                return _requestSender.SendRequest<GetImageRequest, GetImageResponse>(_endpoint.Name, new GetImageRequest(band));
            }
        }

        #endregion Sender
    }
}
