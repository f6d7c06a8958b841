/*
 * An empty reply. The private constructor leaves the shared Empty instance and the reader
 * constructor as the only ways outside code can get one, and nothing is written to or read from
 * the pipe.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class UpdateComponentTextResponse : Response
    {
        public static UpdateComponentTextResponse Empty { get; } = new UpdateComponentTextResponse();

        private UpdateComponentTextResponse()
        { }

        public UpdateComponentTextResponse(IDataPipeReader reader)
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
