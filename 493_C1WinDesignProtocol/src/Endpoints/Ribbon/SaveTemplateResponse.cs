/*
 * Acknowledges a template save with no payload; both overrides are empty and senders use the
 * shared Empty instance.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

    public class SaveTemplateResponse : Response
    {
        /// <summary>
        /// Because the constructor is private, this is the only instance created apart from those
        /// read off a pipe.
        /// </summary>
        public static SaveTemplateResponse Empty { get; } = new SaveTemplateResponse();

        private SaveTemplateResponse()
        {
        }

        public SaveTemplateResponse(IDataPipeReader reader) : base(reader)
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
