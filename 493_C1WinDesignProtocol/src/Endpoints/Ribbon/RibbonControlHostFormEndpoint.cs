/*
 * Defines the "Ribbon/RibbonControlHostForm" endpoint over RibbonControlHostFormRequest and
 * RibbonControlHostFormResponse. Its overrides rebuild both messages from a pipe reader. Unlike
 * the other ribbon endpoints, its Sender takes no arguments and always sends the shared
 * RibbonControlHostFormRequest.Empty instance.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;
    using System.Composition;

    /// <summary>
    /// Shared yields one instance per composition container; the endpoint keeps no state.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class RibbonControlHostFormEndpoint : Endpoint<RibbonControlHostFormRequest, RibbonControlHostFormResponse>
    {
        public override string Name => "Ribbon/RibbonControlHostForm";

        protected override RibbonControlHostFormRequest CreateRequest(IDataPipeReader reader)
        {
            return new RibbonControlHostFormRequest(reader);
        }

        protected override RibbonControlHostFormResponse CreateResponse(IDataPipeReader reader)
        {
            return new RibbonControlHostFormResponse(reader);
        }

        /// <summary>
        /// Returns a Sender bound here; a null requestSender throws.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// A default Sender bypasses the constructor and has null fields.
        /// </summary>
        public struct Sender
        {
            private readonly RibbonControlHostFormEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(RibbonControlHostFormEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The call carries no caller data, so only the endpoint Name distinguishes it on the
            /// wire.
            /// </summary>
            public RibbonControlHostFormResponse SendRequest()
            {
                return _requestSender.SendRequest<RibbonControlHostFormRequest, RibbonControlHostFormResponse>(_endpoint.Name,
                    RibbonControlHostFormRequest.Empty);
            }
        }
    }
}
