/*
 * A reply with no content. The private constructor limits outside code to the shared Empty
 * instance or the reader constructor, and nothing is written to or read from the pipe.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class FloatieFormShownResponse : Response
    {
        public static FloatieFormShownResponse Empty { get; } = new FloatieFormShownResponse();

        private FloatieFormShownResponse()
        { }

        public FloatieFormShownResponse(IDataPipeReader reader)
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
