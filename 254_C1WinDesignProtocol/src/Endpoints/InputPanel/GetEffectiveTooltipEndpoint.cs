/*
 * Defines a request/response pair that asks the other side of the design-tools data pipe for an
 * object's effective tooltip: one object goes out and one object comes back. The endpoint rebuilds
 * incoming messages from a reader through CreateRequest and CreateResponse. Its nested Sender
 * wraps an IRequestSender, so a caller only has to pass the instance. Each message class
 * serializes a single named entry, so the key string in ReadProperties must equal the one in
 * WriteProperties for the value to survive the round trip.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    /// <summary>
    /// Shared makes the System.Composition container reuse one endpoint instance, and
    /// ExportEndpoint marks the class for export as an endpoint.
    /// </summary>
    [Shared, ExportEndpoint]
    public class GetEffectiveTooltipEndpoint : Endpoint<GetEffectiveTooltipRequest, GetEffectiveTooltipResponse>
    {
        /// <summary>
        /// SendRequest passes this string as the endpoint name with every request, so renaming it
        /// changes what each request targets.
        /// </summary>
        public override string Name => "InputPanel/GetEffectiveTooltip";

        protected override GetEffectiveTooltipRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetEffectiveTooltipRequest(reader);
        }

        protected override GetEffectiveTooltipResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetEffectiveTooltipResponse(reader);
        }

        /// <summary>
        /// Returns a value-type Sender bound to this endpoint. Its constructor throws
        /// ArgumentNullException when requestSender is null.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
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
                // The instance is wrapped in a new request, so a null instance throws
                // ArgumentNullException before anything is sent.
                return _requestSender.SendRequest<GetEffectiveTooltipRequest, GetEffectiveTooltipResponse>(_endpoint.Name, new GetEffectiveTooltipRequest(instance));
            }
        }
    }

    public class GetEffectiveTooltipRequest : Request
    {
        public object Instance
        {
            get;
            private set;
        }

        public GetEffectiveTooltipRequest()
        {

        }

        public GetEffectiveTooltipRequest(object instance)
        {
            // Null is rejected only on this path. The parameterless constructor leaves Instance
            // unset, and the reader constructor leaves it to ReadProperties.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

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
        public object ToolTip
        {
            get;
            private set;
        }

        public GetEffectiveTooltipResponse()
        {

        }

        public GetEffectiveTooltipResponse(object toolTip)
        {
            // As with the request, only this constructor checks for null; a response built from a
            // reader takes whatever ReadProperties reads.
            ToolTip = toolTip ?? throw new ArgumentNullException(nameof(toolTip));
        }

        public GetEffectiveTooltipResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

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
