/*
 * Request message with no content. The private constructor leaves the shared Empty instance and
 * the reader constructor as the only ways to get one from outside the class.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class InputCollectionEditorRequest : Request
    {
		InputCollectionEditorRequest()
		{
		}

		public InputCollectionEditorRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		public static InputCollectionEditorRequest Empty { get; } = new InputCollectionEditorRequest();

		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}
	}
}
