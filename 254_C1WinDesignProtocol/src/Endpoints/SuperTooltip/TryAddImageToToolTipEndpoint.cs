/*
 * Declares the endpoint that passes an object instance, a string key and an ImageData through an
 * IRequestSender and returns a TryAddImageToToolTipResponse. The caller first gets a Sender from
 * GetSender. The caller then calls SendRequest, which builds a TryAddImageToToolTipRequest from
 * the three values and sends it under this endpoint's Name. CreateRequest and CreateResponse
 * rebuild both message types from a data pipe reader.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// One shared instance is handed out by the composition container for every import.
    /// </summary>
    [System.Composition.Shared]
    [ExportEndpoint]
    public class TryAddImageToToolTipEndpoint : Endpoint<TryAddImageToToolTipRequest, TryAddImageToToolTipResponse>
    {
        /// <summary>
        /// This is the address that SendRequest attaches to each request, so both ends depend on
        /// this exact string.
        /// </summary>
        public override string Name => "SuperTooltip/TryAddImageToToolTip";

        protected override TryAddImageToToolTipRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new TryAddImageToToolTipRequest(reader);

        protected override TryAddImageToToolTipResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new TryAddImageToToolTipResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly TryAddImageToToolTipEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(TryAddImageToToolTipEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Forwards all three arguments unchanged to the request constructor and returns the
            /// sender's response object directly.
            /// </summary>
            public TryAddImageToToolTipResponse SendRequest(object instance, string key, ImageData image)
            {
                return _requestSender.SendRequest<TryAddImageToToolTipRequest, TryAddImageToToolTipResponse>(_endpoint.Name, new TryAddImageToToolTipRequest(instance, key, image));
            }
        }
    }
}
