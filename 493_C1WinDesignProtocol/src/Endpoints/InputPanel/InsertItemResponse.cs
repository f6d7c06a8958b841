/*
 * Response message with no content, obtained through the shared Empty instance or rebuilt from a
 * pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class InsertItemResponse : Response
	{
        InsertItemResponse()
        {
        }

        public InsertItemResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Created once when the type is initialized; the private constructor keeps other code from
        /// making more instances without a reader.
        /// </summary>
        public static InsertItemResponse Empty { get; } = new InsertItemResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
