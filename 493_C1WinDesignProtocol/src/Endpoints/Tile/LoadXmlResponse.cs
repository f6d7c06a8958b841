/*
 * A reply with no payload: nothing is read or written. Because the parameterless constructor is
 * private, outside code gets either the shared Empty instance or a reader-built copy.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    public class LoadXmlResponse : Response
    {
        public static LoadXmlResponse Empty { get; } = new LoadXmlResponse();

        private LoadXmlResponse()
        {
        }

        public LoadXmlResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
