/*
 * An empty response for the layout load. Nothing is read or written, and outside the pipe an
 * instance comes only from Empty.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    public class LoadLayoutResponse : Response
    {
        private LoadLayoutResponse()
        {
        }

        public LoadLayoutResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

        /// <summary>
        /// A single shared instance, created once along with the class.
        /// </summary>
        public static LoadLayoutResponse Empty { get; } = new LoadLayoutResponse();
    }
}
