/*
 * An empty request that writes and reads no properties. Because the constructor is private,
 * outside code gets instances only from Empty or from a pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class IconSetEditorRequest : Request
    {
        private IconSetEditorRequest()
        {
        }

        public IconSetEditorRequest(IDataPipeReader reader) : base(reader)
        {
        }

        public static IconSetEditorRequest Empty { get; } = new IconSetEditorRequest();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
