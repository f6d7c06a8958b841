/*
 * Empty reply to a set-image call; it has no properties, so its read and write overrides do
 * nothing.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class SetImageResponse : Response
    {
        private SetImageResponse()
        {
        }

        public SetImageResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

        /// <summary>
        /// Shared reply instance. Because the constructor is private, this property and the reader
        /// constructor are the only ways to obtain one.
        /// </summary>
        public static SetImageResponse Empty { get; } = new SetImageResponse();
    }
}
