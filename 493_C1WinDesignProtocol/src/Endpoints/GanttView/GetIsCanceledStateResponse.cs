/*
 * Returns a single boolean, IsCanceled, across the pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public class GetIsCanceledStateResponse : Response
	{
		public bool IsCanceled { get; private set; }

		public GetIsCanceledStateResponse()
		{
		}

		public GetIsCanceledStateResponse(bool isCanceled)
		{
			IsCanceled = isCanceled;
		}

		public GetIsCanceledStateResponse(IDataPipeReader reader) : base(reader)
		{
		}

		/// <summary>
		/// The write side skips a false value and the read side falls back to false, so false and
		/// absent mean the same thing and a round trip keeps the value.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
			IsCanceled = reader.ReadBooleanOrFalse(nameof(IsCanceled));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteIfNotFalse(nameof(IsCanceled), IsCanceled);
		}
	}
}
