/*
 * Declares the endpoint that asks how many images an object instance holds. A caller binds an
 * IRequestSender through GetSender, then sends the instance with SendRequest, which wraps it in a
 * GetLabelImagesCountRequest addressed by Name. The answer is a GetLabelImagesCountResponse
 * holding an int Count.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    [System.Composition.Shared]
    [ExportEndpoint]
    public class GetLabelImagesCountEndpoint : Endpoint<GetLabelImagesCountRequest, GetLabelImagesCountResponse>
    {
        /// <summary>
        /// Sender uses this string as the request's address.
        /// </summary>
        public override string Name => "SuperTooltip/GetLabelImagesCount";

        protected override GetLabelImagesCountRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetLabelImagesCountRequest(reader);

        protected override GetLabelImagesCountResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetLabelImagesCountResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetLabelImagesCountEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetLabelImagesCountEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            public GetLabelImagesCountResponse SendRequest(object instance)
            {
                // A null instance throws ArgumentNullException before sending. A Count of 0 is not
                // written to the pipe and is read back as the default 0, so a zero count and an
                // absent count give the same result.
                return _requestSender.SendRequest<GetLabelImagesCountRequest, GetLabelImagesCountResponse>(_endpoint.Name, new GetLabelImagesCountRequest(instance));
            }
        }
    }
}
