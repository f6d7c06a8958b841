/*
 * Carries the floatie service object and the clicked item name. The two-argument constructor fills
 * both for sending, and the reader constructor restores them through ReadProperties.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class FloatieToolStripItemClickRequest : Request
    {
        public object FloatieService { get; private set; }
        public string Name { get; private set; }

        public FloatieToolStripItemClickRequest()
        {
        }

        public FloatieToolStripItemClickRequest(object floatieService, string name)
        {
            // Both values are required. The service is checked first, so a call with both null
            // reports floatieService.
            FloatieService = floatieService?? throw new ArgumentNullException(nameof(floatieService));
            Name = name?? throw new ArgumentNullException(nameof(name));
        }

        public FloatieToolStripItemClickRequest(IDataPipeReader reader)
            : base (reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Read back in the order WriteProperties writes them: the service object, then the
            // name string.
            FloatieService = reader.ReadObject(nameof(FloatieService));
            Name = reader.ReadString(nameof(Name));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(FloatieService), FloatieService);
            writer.Write(nameof(Name), Name);
        }

    }
}
