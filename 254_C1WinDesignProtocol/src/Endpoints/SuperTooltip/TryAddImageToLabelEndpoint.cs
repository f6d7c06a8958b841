/*
 * Declares the endpoint that sends an object instance, a string key and an ImageData to the other
 * side and receives a key and an image object back. GetSender binds an IRequestSender. SendRequest
 * builds a TryAddImageToLabelRequest and sends it under Name. The request writes the ImageData as
 * a data pipe object. The constructors of both the request and the response reject null for every
 * argument they take.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    [System.Composition.Shared]
    [ExportEndpoint]
    public class TryAddImageToLabelEndpoint : Endpoint<TryAddImageToLabelRequest, TryAddImageToLabelResponse>
    {
        /// <summary>
        /// Every request from Sender is addressed by this string.
        /// </summary>
        public override string Name => "SuperTooltip/TryAddImageToLabel";

        protected override TryAddImageToLabelRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new TryAddImageToLabelRequest(reader);

        protected override TryAddImageToLabelResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new TryAddImageToLabelResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly TryAddImageToLabelEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(TryAddImageToLabelEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Throws ArgumentNullException when instance, key or image is null, because the
            /// request constructor checks each one in that order before anything is sent.
            /// </summary>
            public TryAddImageToLabelResponse SendRequest(object instance, string key, ImageData image)
            {
                return _requestSender.SendRequest<TryAddImageToLabelRequest, TryAddImageToLabelResponse>(_endpoint.Name, new TryAddImageToLabelRequest(instance, key, image));
            }
        }
    }
}
