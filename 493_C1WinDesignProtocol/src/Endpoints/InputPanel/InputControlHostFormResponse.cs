/*
 * Carries a ControlHostFormViewModel back to the caller as a nested data-pipe object under the key
 * "ControlHostForm". The reader constructor fills it through ReadProperties. The one-argument
 * constructor is used when building a reply and rejects null.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class InputControlHostFormResponse : Response
    {
        public ControlHostFormViewModel ControlHostForm { get; private set; }

        /// <summary>
        /// Leaves ControlHostForm null. Because the setter is private, only the other constructors
        /// and ReadProperties can assign it.
        /// </summary>
        public InputControlHostFormResponse()
        {
        }

        public InputControlHostFormResponse(ControlHostFormViewModel controlHostForm)
        {
            ControlHostForm = controlHostForm ?? throw new ArgumentNullException(nameof(controlHostForm));
        }

        public InputControlHostFormResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads a nested object rather than a string, so the key and type here must match the
            // WriteDataPipeObject call below.
            ControlHostForm = reader.ReadDataPipeObject<ControlHostFormViewModel>("ControlHostForm");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject("ControlHostForm", ControlHostForm);
        }
    }
}
