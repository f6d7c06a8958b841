/*
 * A request with no payload, used only through the shared Empty instance or the reader
 * constructor. Both overrides do nothing.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandTypeNamesRequest : Request
    {
        private GetCommandTypeNamesRequest()
        {
        }

        public GetCommandTypeNamesRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

        /// <summary>
        /// A single shared instance is enough because there are no fields that could differ between
        /// calls.
        /// </summary>
        public static GetCommandTypeNamesRequest Empty { get; } = new GetCommandTypeNamesRequest();
    }
}
