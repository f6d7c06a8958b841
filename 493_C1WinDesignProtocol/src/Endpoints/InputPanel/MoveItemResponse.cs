/*
 * An empty reply for MoveItem: it serializes no properties, and apart from reader construction the
 * static Empty instance is the only one, since the parameterless constructor is private.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
	public class MoveItemResponse : Response
	{
		private MoveItemResponse()
		{
		}

		public MoveItemResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}

		public static MoveItemResponse Empty { get; } = new MoveItemResponse();
	}
}
