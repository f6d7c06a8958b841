/*
 * An empty reply. Because the parameterless constructor is private, code outside the class gets an
 * instance only through the shared Empty value or the reader constructor, and both property
 * methods are empty because there is nothing to carry.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class FloatieFormHiddenResponse : Response
    {
        public static FloatieFormHiddenResponse Empty { get; } = new FloatieFormHiddenResponse();

        private FloatieFormHiddenResponse()
        {
        }

        public FloatieFormHiddenResponse(IDataPipeReader reader)
            : base(reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
