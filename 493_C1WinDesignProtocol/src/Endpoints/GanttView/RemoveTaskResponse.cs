/*
 * Returns an optional object array, DeletedItems, across the pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public class RemoveTaskResponse : Response
	{
		public object[] DeletedItems { get; private set; }

		public RemoveTaskResponse()
		{
		}

		public RemoveTaskResponse(object[] deletedItems)
		{
			DeletedItems = deletedItems;
		}

		public RemoveTaskResponse(IDataPipeReader reader) : base(reader)
		{
		}

		/// <summary>
		/// A null array is not written and reads back as null, so callers must allow for null as
		/// well as for an empty array.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
			DeletedItems = reader.ReadArrayOrNull(nameof(DeletedItems), r => r.ReadObject());
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteArrayIfNotNull(nameof(DeletedItems), DeletedItems, (w, v) => w.WriteObject(v));
		}
	}
}
