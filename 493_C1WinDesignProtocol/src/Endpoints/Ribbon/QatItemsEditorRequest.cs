/*
 * A request with no properties, so nothing is written or read. Outside code obtains it only
 * through the shared Empty instance or the reader constructor.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class QatItemsEditorRequest : Request
    {
        private QatItemsEditorRequest()
        {
        }

        public QatItemsEditorRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// Every QatItemsEditor send reuses this instance.
        /// </summary>
        public static QatItemsEditorRequest Empty { get; } = new QatItemsEditorRequest();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
