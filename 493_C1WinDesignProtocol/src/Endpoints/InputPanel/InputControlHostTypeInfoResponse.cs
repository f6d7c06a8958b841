/*
 * Returns a ControlHostTypeInfo to the caller as a nested data-pipe object under the key
 * "ControlHostTypeInfo". The one-argument constructor, used when building a reply, rejects null.
 * The reader constructor fills the property through ReadProperties.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class InputControlHostTypeInfoResponse : Response
    {
        public ControlHostTypeInfo ControlHostTypeInfo { get; private set; }

        /// <summary>
        /// Leaves ControlHostTypeInfo null, since the private setter allows only the other
        /// constructors and ReadProperties to assign it.
        /// </summary>
        public InputControlHostTypeInfoResponse()
        {
        }

        public InputControlHostTypeInfoResponse(ControlHostTypeInfo controlHostTypeInfo)
        {
            ControlHostTypeInfo = controlHostTypeInfo ?? throw new ArgumentNullException(nameof(controlHostTypeInfo));
        }

        public InputControlHostTypeInfoResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key and type must mirror the WriteDataPipeObject call, because the value is a
            // nested object rather than a plain string.
            ControlHostTypeInfo = reader.ReadDataPipeObject<ControlHostTypeInfo>("ControlHostTypeInfo");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject("ControlHostTypeInfo", ControlHostTypeInfo);
        }
    }
}
