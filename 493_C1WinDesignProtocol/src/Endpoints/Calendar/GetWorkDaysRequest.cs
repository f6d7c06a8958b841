/*
 * Carries the component and the value of a work-days query, serializing both as named objects on
 * the data pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    public class GetWorkDaysRequest : Request
    {
        public object Component { get; private set; }
        public object Value { get; private set; }

        public GetWorkDaysRequest()
        {
        }

        /// <summary>
        /// Sending-side constructor; both arguments are required, and a null one throws
        /// ArgumentNullException.
        /// </summary>
        public GetWorkDaysRequest(object component, object value)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }

        public GetWorkDaysRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Reads the same two names that WriteProperties writes, so any new property needs an entry
        /// in both methods.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject(nameof(Component));
            Value = reader.ReadObject(nameof(Value));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Component), Component);
            writer.WriteObject(nameof(Value), Value);
        }
    }
}
