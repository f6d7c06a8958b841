/*
 * Defines the request and response messages for the designer lookup endpoint. Typed constructors
 * reject null, parameterless ones leave the property unset, and reader constructors pass the
 * reader to the base class so ReadProperties can populate the privately set property.
 */
using System;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class GetDesignerRequest : Request
    {
        public IComponent Component { get; private set; }

        public GetDesignerRequest() { }
        public GetDesignerRequest(IComponent component)
        {
            this.Component = component ?? throw new ArgumentNullException(nameof(component));
        }

        public GetDesignerRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The component uses the component-specific ReadComponent and Write calls, not the
            // generic object calls the response uses for Designer, so both sides must keep this
            // pairing.
            Component = reader.ReadComponent(nameof(Component));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(Component), Component);
        }
    }

    public class GetDesignerResponse : Response
    {
        public object Designer { get; private set; }

        public GetDesignerResponse() { }
        public GetDesignerResponse(object designer)
        {
            this.Designer = designer ?? throw new ArgumentNullException(nameof(designer));
        }

        public GetDesignerResponse(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Designer = reader.ReadObject(nameof(Designer));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Designer), Designer);
        }
    }
}
