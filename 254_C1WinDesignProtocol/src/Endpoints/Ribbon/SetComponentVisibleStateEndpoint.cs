/*
 * Defines the "Ribbon/SetComponentVisibleState" endpoint, whose request names a ribbon component,
 * a second component and a visible flag, and whose response carries no data. Sender.SendRequest
 * builds the request and sends it under the endpoint's Name, and CreateRequest and CreateResponse
 * rebuild each message from a pipe reader on the receiving side. The two components go through
 * ReadComponent and the matching Write overload rather than through ReadObject.
 */
using Microsoft.DotNet;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;
using System.ComponentModel;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class SetComponentVisibleStateEndpoint : Endpoint<SetComponentVisibleStateRequest, SetComponentVisibleStateResponse>
    {
        /// <summary>
        /// Routing key sent with each request; both sides must use the same string.
        /// </summary>
        public override string Name => "Ribbon/SetComponentVisibleState";

        protected override SetComponentVisibleStateRequest CreateRequest(IDataPipeReader reader) 
            => new SetComponentVisibleStateRequest(reader);

        protected override SetComponentVisibleStateResponse CreateResponse(IDataPipeReader reader) 
            => new SetComponentVisibleStateResponse(reader);

        public Sender GetSender(IRequestSender requestSender) 
            => new Sender(this, requestSender);

        /// <summary>
        /// Holds the endpoint and the request sender; its constructor throws ArgumentNullException
        /// if either is null.
        /// </summary>
        public struct Sender
        {
            private readonly SetComponentVisibleStateEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetComponentVisibleStateEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// The request is constructed first, so a null ribbon or component throws before
            /// anything reaches the sender; visible may be either value.
            /// </summary>
            public SetComponentVisibleStateResponse SendRequest(
                IComponent ribbon, 
                IComponent component, 
                bool visible
            ) => _requestSender.SendRequest<SetComponentVisibleStateRequest, SetComponentVisibleStateResponse>(
                _endpoint.Name, new SetComponentVisibleStateRequest(
                    ribbon,
                    component,
                    visible
                )
            );
        }
    }

    public class SetComponentVisibleStateRequest : Request
    {
        public IComponent Ribbon { get; private set; }

        public IComponent Component { get; private set; }

        public bool Visible { get; private set; }

        public SetComponentVisibleStateRequest()
        { }

        public SetComponentVisibleStateRequest(
            IComponent ribbon,
            IComponent component,
            bool visible
        ) : base()
        {
            // Ribbon and component are required; visible is a plain bool with no check.
            this.Ribbon = ribbon ?? throw new ArgumentNullException("ribbon");
            this.Component = component ?? throw new ArgumentNullException("component");
            this.Visible = visible;
        }

        public SetComponentVisibleStateRequest(IDataPipeReader reader) : base(reader)
        { }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Components are read with ReadComponent to mirror the Write calls in WriteProperties
            // under the same keys.
            this.Ribbon = reader.ReadComponent("Ribbon");
            this.Component = reader.ReadComponent("Component");
            // With WriteIfNotFalse below, a false Visible is left off the pipe and
            // ReadBooleanOrFalse restores it as false, so hiding and showing both round-trip.
            this.Visible = reader.ReadBooleanOrFalse("Visible");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Ribbon", this.Ribbon);
            writer.Write("Component", this.Component);
            writer.WriteIfNotFalse("Visible", this.Visible);
        }
    }
    public class SetComponentVisibleStateResponse : Response
    {
        /// <summary>
        /// The private constructor stops callers from creating instances; apart from the reader
        /// constructor used by CreateResponse, Empty is the only instance.
        /// </summary>
        private SetComponentVisibleStateResponse() { }
        public SetComponentVisibleStateResponse(IDataPipeReader reader) : base(reader) { }
        /// <summary>
        /// The response has no fields of its own to read or write.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader) { }
        protected override void WriteProperties(IDataPipeWriter writer) { }

        /// <summary>
        /// One shared instance serves every reply, which works because it holds no state.
        /// </summary>
        public static SetComponentVisibleStateResponse Empty { get; } = new SetComponentVisibleStateResponse();
    }
}
