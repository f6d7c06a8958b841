/*
 * A reply that carries no data: both property hooks are empty, and the private constructor leaves
 * the shared Empty instance and reader-based construction as the only ways to get one.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public class DestroyPrevItemsResponse : Response
	{
		private DestroyPrevItemsResponse()
		{
		}

		public DestroyPrevItemsResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}

		public static DestroyPrevItemsResponse Empty { get; } = new DestroyPrevItemsResponse();
	}
}
