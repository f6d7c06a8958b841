/*
 * Declares the endpoint through which a request for a background image object is exchanged. A
 * caller passes an IRequestSender to GetSender, then calls SendRequest with the target object.
 * SendRequest wraps that object in a GetLabelBackgroundImageRequest and sends it under this
 * endpoint's Name. The reply is a GetLabelBackgroundImageResponse, and its BackgroundImage may be
 * null because it is read with ReadObjectOrNull.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Shared from System.Composition makes the composition container reuse one instance of this
    /// endpoint for every import, so the endpoint must hold no per-request state.
    /// </summary>
    [System.Composition.Shared]
    [ExportEndpoint]
    public class GetLabelBackgroundImageEndpoint : Endpoint<GetLabelBackgroundImageRequest, GetLabelBackgroundImageResponse>
    {
        /// <summary>
        /// Sender passes this string with every request, so changing it changes which endpoint the
        /// request is addressed to.
        /// </summary>
        public override string Name => "SuperTooltip/GetLabelBackgroundImage";

        /// <summary>
        /// Rebuilds a request from the data pipe through the reader constructor; ReadProperties
        /// there reads back the Instance that WriteProperties stored.
        /// </summary>
        protected override GetLabelBackgroundImageRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetLabelBackgroundImageRequest(reader);

        protected override GetLabelBackgroundImageResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetLabelBackgroundImageResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetLabelBackgroundImageEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetLabelBackgroundImageEndpoint endpoint, IRequestSender requestSender)
            {
                // Both references are checked here, but default(Sender) bypasses this constructor
                // and leaves them null, so get senders from GetSender.
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            public GetLabelBackgroundImageResponse SendRequest(object instance)
            {
                // If instance is null, the request constructor throws ArgumentNullException before
                // anything is sent.
                return _requestSender.SendRequest<GetLabelBackgroundImageRequest, GetLabelBackgroundImageResponse>(_endpoint.Name, new GetLabelBackgroundImageRequest(instance));
            }
        }
    }
}
