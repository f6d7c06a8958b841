/*
 * Acknowledges a text update with no payload; both overrides are empty and senders use the shared
 * Empty instance.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

    public class UpdateComponentTextResponse : Response
    {
        /// <summary>
        /// The private constructor keeps this the single instance outside of pipe reads.
        /// </summary>
        public static UpdateComponentTextResponse Empty { get; } = new UpdateComponentTextResponse();

        private UpdateComponentTextResponse()
        {
        }

        public UpdateComponentTextResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
