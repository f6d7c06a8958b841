/*
 * Defines the "Ribbon/SetImage" endpoint, which sends an icon object with an ImageData value and
 * receives an empty reply. It is exported as one shared instance, its Create overrides rebuild the
 * request or response from a pipe reader, and GetSender binds it to an IRequestSender.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class SetImageEndpoint : Endpoint<SetImageRequest, SetImageResponse>
    {
        /// <summary>
        /// This is the routing key for the send, and both ends must agree on it.
        /// </summary>
        public override string Name => "Ribbon/SetImage";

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
            /// The icon and the image are both required, and the request constructor throws
            /// ArgumentNullException for either before the send happens.
            /// </summary>
            public SetImageResponse SendRequest(object icon, C1.Win.Design.Protocol.Endpoints.Common.ImageData image)
            {
                return _requestSender.SendRequest<SetImageRequest, SetImageResponse>(_endpoint.Name, new SetImageRequest(icon, image));
            }
        }
    }
}
