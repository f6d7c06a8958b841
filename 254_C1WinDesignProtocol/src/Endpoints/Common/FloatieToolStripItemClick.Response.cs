/*
 * Returns one Boolean, Hide. It is written only when true and read back as false when absent, so a
 * false reply puts no Hide entry on the pipe.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class FloatieToolStripItemClickResponse : Response
    {
        public bool Hide { get; private set; }

        /// <summary>
        /// Leaves Hide false, which is the same result as a reply read with no Hide entry.
        /// </summary>
        public FloatieToolStripItemClickResponse()
        {
        }

        public FloatieToolStripItemClickResponse(bool hide)
        {
            Hide = hide;
        }

        public FloatieToolStripItemClickResponse(IDataPipeReader reader)
            : base(reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Hide = reader.ReadBooleanOrFalse(nameof(Hide));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse(nameof(Hide), Hide);
        }
    }
}
