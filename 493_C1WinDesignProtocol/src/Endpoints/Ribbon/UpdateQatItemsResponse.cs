/*
 * A reply with no content, since nothing is read or written. The private constructor means outside
 * code can get an instance only through the shared Empty property or the reader constructor.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class UpdateQatItemsResponse : Response
    {
        private UpdateQatItemsResponse()
        {
        }

        public UpdateQatItemsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        public static UpdateQatItemsResponse Empty { get; } = new UpdateQatItemsResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
