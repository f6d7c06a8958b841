/*
 * Empty reply: it has no properties, so both serialization overrides do nothing.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class LoadTemplateResponse : Response
    {
        /// <summary>
        /// With the parameterless constructor private, outside code gets an instance only through
        /// this shared Empty value or the reader constructor.
        /// </summary>
        public static LoadTemplateResponse Empty { get; } = new LoadTemplateResponse();

        private LoadTemplateResponse() { }

        public LoadTemplateResponse(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader) { }

        protected override void WriteProperties(IDataPipeWriter writer) { }
    }
}
