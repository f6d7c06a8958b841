/*
 * Represents the empty reply to a save-XML call: it has no fields, and its serialization hooks do
 * nothing. The private constructor leaves Empty and the reader constructor as the only ways to
 * obtain one.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class SaveXmlResponse : Response
    {
        public static SaveXmlResponse Empty { get; } = new SaveXmlResponse();

        private SaveXmlResponse()
        {
        }

        public SaveXmlResponse(IDataPipeReader reader) : base(reader)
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
