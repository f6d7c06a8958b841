/*
 * A reply with no content, since no properties are read or written. Apart from the reader
 * constructor, the shared Empty instance is the only one built locally.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class SetC1IconsResponse : Response
    {
        private SetC1IconsResponse()
        {
        }

        public SetC1IconsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        public static SetC1IconsResponse Empty { get; } = new SetC1IconsResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
