/*
 * Declares the "FlexGrid/SetImage" endpoint, pairing SetImageRequest with SetImageResponse. The
 * Create overrides rebuild incoming messages from an IDataPipeReader. The nested Sender packs a
 * band and an ImageData value into a SetImageRequest and sends it under Name through an
 * IRequestSender. The Common namespace import brings ImageData into scope.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared]
    [ExportEndpoint]
    public class SetImageEndpoint : Endpoint<SetImageRequest, SetImageResponse>
    {
        public override string Name => "FlexGrid/SetImage";

        protected override SetImageRequest CreateRequest(IDataPipeReader reader)
        {
            return new SetImageRequest(reader);
        }

        protected override SetImageResponse CreateResponse(IDataPipeReader reader)
        {
            return new SetImageResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        #region Sender

        public struct Sender
        {
            private readonly SetImageEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetImageEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Both band and image must be non-null, or the SetImageRequest constructor throws, and
            /// the returned SetImageResponse carries no data.
            /// </summary>
            public SetImageResponse SendRequest(object band, ImageData image)
            {
                return _requestSender.SendRequest<SetImageRequest, SetImageResponse>(_endpoint.Name, new SetImageRequest(band, image));
            }
        }

        #endregion Sender
    }
}
