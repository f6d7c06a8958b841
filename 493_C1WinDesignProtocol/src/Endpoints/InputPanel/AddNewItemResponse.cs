/*
 * Represents the empty reply to an add-new-item call: it has no fields, so both serialization
 * hooks do nothing. The private constructor leaves the shared Empty instance and the reader
 * constructor as the only ways to obtain one.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class AddNewItemResponse : Response
    {
        public static AddNewItemResponse Empty { get; } = new AddNewItemResponse();

        private AddNewItemResponse()
        {
        }

        public AddNewItemResponse(IDataPipeReader reader) : base(reader)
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
