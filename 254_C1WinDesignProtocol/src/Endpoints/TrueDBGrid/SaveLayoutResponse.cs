/*
 * An empty response for the layout save, with no properties to read or write.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    public class SaveLayoutResponse : Response
    {
        /// <summary>
        /// This constructor is private, so code outside the pipe reuses Empty instead of
        /// constructing an instance.
        /// </summary>
        private SaveLayoutResponse()
        {
        }

        public SaveLayoutResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

        /// <summary>
        /// Created once when the class is initialized and shared by every caller.
        /// </summary>
        public static SaveLayoutResponse Empty { get; } = new SaveLayoutResponse();
    }
}
