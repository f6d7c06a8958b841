/*
 * An empty acknowledgement for applying style information, which writes and reads nothing.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class SetStyleInfoResponse : Response
    {
        /// <summary>
        /// The constructor is private, so Empty is the only instance created in code. The reader
        /// constructor handles deserialization.
        /// </summary>
        public static SetStyleInfoResponse Empty { get; } = new SetStyleInfoResponse();

        private SetStyleInfoResponse() { }

        public SetStyleInfoResponse(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        { }

        protected override void WriteProperties(IDataPipeWriter writer)
        { }
    }
}
