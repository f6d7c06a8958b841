/*
 * An empty reply for RemoveItem: it serializes no properties, and apart from reader construction
 * the static Empty instance is the only one, since the parameterless constructor is private.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
	public class RemoveItemResponse : Response
	{
		private RemoveItemResponse()
		{
		}

		public RemoveItemResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}

		public static RemoveItemResponse Empty { get; } = new RemoveItemResponse();
	}
}
