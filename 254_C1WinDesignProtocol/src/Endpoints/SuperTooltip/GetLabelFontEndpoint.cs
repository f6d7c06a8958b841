/*
 * Declares the endpoint through which a font object is requested for a given object instance.
 * GetSender binds an IRequestSender, and SendRequest wraps the instance in a GetLabelFontRequest
 * and sends it under Name. The caller gets back a GetLabelFontResponse whose Font can be null,
 * because the response omits a null Font and reads it with ReadObjectOrNull.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// One shared instance serves every import, so the endpoint keeps no per-call data.
    /// </summary>
    [System.Composition.Shared]
    [ExportEndpoint]
    public class GetLabelFontEndpoint : Endpoint<GetLabelFontRequest, GetLabelFontResponse>
    {
        /// <summary>
        /// This is the string every Sender request is sent under.
        /// </summary>
        public override string Name => "SuperTooltip/GetLabelFont";

        protected override GetLabelFontRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetLabelFontRequest(reader);

        protected override GetLabelFontResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetLabelFontResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetLabelFontEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetLabelFontEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            public GetLabelFontResponse SendRequest(object instance)
            {
                // A null instance throws ArgumentNullException here, before any request reaches
                // the sender.
                return _requestSender.SendRequest<GetLabelFontRequest, GetLabelFontResponse>(_endpoint.Name, new GetLabelFontRequest(instance));
            }
        }
    }
}
