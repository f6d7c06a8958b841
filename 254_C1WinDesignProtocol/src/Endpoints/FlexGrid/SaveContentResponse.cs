/*
 * An empty acknowledgement for a content save, which writes and reads nothing.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class SaveContentResponse : Response
    {
        /// <summary>
        /// The constructor is private, so Empty is the only instance created in code. The reader
        /// constructor handles deserialization.
        /// </summary>
        public static SaveContentResponse Empty { get; } = new SaveContentResponse();

        private SaveContentResponse() { }

        public SaveContentResponse(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        { }

        protected override void WriteProperties(IDataPipeWriter writer)
        { }
    }
}
