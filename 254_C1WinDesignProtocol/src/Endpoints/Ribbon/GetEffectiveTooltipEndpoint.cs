/*
 * Defines the request and response that ask for the tooltip object in effect for a given object
 * instance, under the route "Ribbon/GetEffectiveTooltip". A caller gets a Sender from the endpoint
 * and passes it the instance. The Sender wraps the instance in a request and hands it to the
 * IRequestSender under the endpoint's Name, which returns the typed response. The endpoint's
 * factory overrides rebuild the request and response from a data pipe reader. Each message's
 * ReadProperties and WriteProperties must agree on their keys.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Shared makes the composition container hand out a single instance of this endpoint, which
    /// holds no state of its own.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetEffectiveTooltipEndpoint : Endpoint<GetEffectiveTooltipRequest, GetEffectiveTooltipResponse>
    {
        /// <summary>
        /// Sender sends every request under this string, so it acts as the route key for this
        /// message pair.
        /// </summary>
        public override string Name => "Ribbon/GetEffectiveTooltip";

        protected override GetEffectiveTooltipRequest CreateRequest(IDataPipeReader reader) => new GetEffectiveTooltipRequest(reader);

        protected override GetEffectiveTooltipResponse CreateResponse(IDataPipeReader reader) => new GetEffectiveTooltipResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public readonly struct Sender
        {
            private readonly GetEffectiveTooltipEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetEffectiveTooltipEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetEffectiveTooltipResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetEffectiveTooltipRequest, GetEffectiveTooltipResponse>(_endpoint.Name, new GetEffectiveTooltipRequest(instance));
            }
        }
    }

    public class GetEffectiveTooltipRequest : Request
    {
        public object Instance { get; private set; }

        public GetEffectiveTooltipRequest() { }

        public GetEffectiveTooltipRequest(object instance)
        {
            // The null check guards only the sending side; an instance filled in by ReadProperties
            // is not checked.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// The body is empty, so Instance can only be filled by the base constructor reading
        /// through the ReadProperties override below.
        /// </summary>
        public GetEffectiveTooltipRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
    }

    public class GetEffectiveTooltipResponse : Response
    {
        public object ToolTip { get; private set; }

        public GetEffectiveTooltipResponse() { }

        public GetEffectiveTooltipResponse(object toolTip)
        {
            ToolTip = toolTip ?? throw new ArgumentNullException(nameof(toolTip));
        }

        public GetEffectiveTooltipResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Reads back under the key "ToolTip", which must match the key used by WriteProperties.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            ToolTip = reader.ReadObject("ToolTip");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("ToolTip", ToolTip);
        }
    }
}
