/*
 * Reply that carries the single object RibbonControlHost, written with WriteObject and read back
 * with ReadObject under the key "RibbonControlHost".
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class CreateAndAddHostControlResponse : Response
    {
        public object RibbonControlHost { get; private set; }

        public CreateAndAddHostControlResponse() {}

        /// <summary>
        /// Refuses a null host, so a response built through this constructor always carries an
        /// object; only the parameterless constructor skips the check.
        /// </summary>
        public CreateAndAddHostControlResponse(object ribbonControlHost) { 
            RibbonControlHost = ribbonControlHost ?? throw new ArgumentNullException(nameof(ribbonControlHost));
        }

        public CreateAndAddHostControlResponse(IDataPipeReader reader) : base(reader) {}

        protected override void ReadProperties(IDataPipeReader reader)
        {
            RibbonControlHost = reader.ReadObject(nameof(RibbonControlHost));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(RibbonControlHost), RibbonControlHost);
        }
    }
}
