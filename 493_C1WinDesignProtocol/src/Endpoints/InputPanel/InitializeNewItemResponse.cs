/*
 * Response message with no content; code outside the class obtains it through the shared Empty
 * instance or by reading it from a pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class InitializeNewItemResponse : Response
	{
        InitializeNewItemResponse()
        {
        }

        public InitializeNewItemResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        public static InitializeNewItemResponse Empty { get; } = new InitializeNewItemResponse();

        /// <summary>
        /// There is nothing to read or write, since the response has no properties of its own.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
