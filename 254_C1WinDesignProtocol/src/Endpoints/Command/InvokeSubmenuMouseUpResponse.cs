/*
 * An empty response with no properties, so reading and writing do nothing. Code outside the pipe
 * gets an instance through Empty.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class InvokeSubmenuMouseUpResponse : Response
    {
        /// <summary>
        /// This constructor is private, so apart from the pipe constructor, Empty is the only way
        /// to get an instance.
        /// </summary>
        private InvokeSubmenuMouseUpResponse()
        {
        }

        public InvokeSubmenuMouseUpResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

        public static InvokeSubmenuMouseUpResponse Empty { get; } = new InvokeSubmenuMouseUpResponse();
    }
}
