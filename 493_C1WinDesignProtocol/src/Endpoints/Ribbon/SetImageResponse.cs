/*
 * An empty reply with no properties to read or write. Its private constructor leaves Empty and the
 * reader constructor as the only ways to get an instance.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class SetImageResponse : Response
    {
        private SetImageResponse()
        {
        }

        public SetImageResponse(IDataPipeReader reader) : base(reader)
        {
        }

        public static SetImageResponse Empty { get; } = new SetImageResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
