/*
 * Defines the request and response messages for the read-only property check. The request carries
 * two required values and always writes both, while the response carries one boolean that is sent
 * only when it is true.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class IsReadOnlyPropertyRequest : Request
    {
        public object Instance { get; private set; }
        public string PropertyName { get; private set; }

        public IsReadOnlyPropertyRequest() { }
        public IsReadOnlyPropertyRequest(object instance, string propertyName)
        {
            this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            this.PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
        }

        public IsReadOnlyPropertyRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // PropertyName is read with ReadString and no default, so it must be on the wire;
            // WriteProperties always writes it.
            PropertyName = reader.ReadString(nameof(PropertyName));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            writer.Write(nameof(PropertyName), PropertyName);
        }
    }

    public class IsReadOnlyPropertyResponse : Response
    {
        public bool IsReadOnly { get; private set; }

        public IsReadOnlyPropertyResponse() { }
        public IsReadOnlyPropertyResponse(bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
        }

        public IsReadOnlyPropertyResponse(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Only true is written, and a missing key reads as false, so IsReadOnly = false sends
            // nothing and still arrives as false.
            IsReadOnly = reader.ReadBooleanOrFalse(nameof(IsReadOnly));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse(nameof(IsReadOnly), IsReadOnly);
        }
    }
}
