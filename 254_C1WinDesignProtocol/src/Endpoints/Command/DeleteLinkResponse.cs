/*
 * A response with no payload, since both overrides do nothing. With the constructor private, code
 * outside this class gets an instance either from a reader or from the shared Empty value.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class DeleteLinkResponse : Response
    {
        private DeleteLinkResponse()
        {
        }

        public DeleteLinkResponse(IDataPipeReader reader)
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
        /// One shared instance is enough because nothing in the response can differ between calls.
        /// </summary>
        public static DeleteLinkResponse Empty { get; } = new DeleteLinkResponse();
    }
}
