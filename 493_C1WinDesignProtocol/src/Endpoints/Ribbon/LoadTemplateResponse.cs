/*
 * Acknowledges a template load with no payload: both serialisation overrides are empty, and
 * senders use the shared Empty instance.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

    public class LoadTemplateResponse : Response
    {
        /// <summary>
        /// The constructor is private, so this single instance is the only one made outside of
        /// reading from a pipe.
        /// </summary>
        public static LoadTemplateResponse Empty { get; } = new LoadTemplateResponse();

        private LoadTemplateResponse()
        {
        }

        public LoadTemplateResponse(IDataPipeReader reader) : base(reader)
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
