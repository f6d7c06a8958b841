/*
 * An empty acknowledgement for a content load, which writes and reads nothing.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class LoadContentResponse : Response
    {
        /// <summary>
        /// The constructor is private, so Empty is the only instance created in code. The reader
        /// constructor handles deserialization.
        /// </summary>
        public static LoadContentResponse Empty { get; } = new LoadContentResponse();

        private LoadContentResponse() { }

        public LoadContentResponse(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        { }

        protected override void WriteProperties(IDataPipeWriter writer)
        { }
    }
}
