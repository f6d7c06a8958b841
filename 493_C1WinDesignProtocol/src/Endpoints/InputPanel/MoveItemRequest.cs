/*
 * Carries a remove index, an insert index and an object instance to the MoveItem handler.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
	public class MoveItemRequest : Request
	{
		public int RemoveAtIndex { get; private set; }

		public int InsertToIndex { get; private set; }

		public object Instance { get; private set; }

		public MoveItemRequest()
		{
		}

		public MoveItemRequest(int removeAtIndex, int insertToIndex, object instance)
		{
			RemoveAtIndex = removeAtIndex;
			InsertToIndex = insertToIndex;
			this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}

		public MoveItemRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		/// <summary>
		/// Zero is both the value skipped on write and the fallback on read, so a zero index
		/// survives the round trip. For RemoveAtIndex 0 and InsertToIndex 3, only InsertToIndex and
		/// Instance are written, and reading gives back 0 and 3.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
			RemoveAtIndex = reader.ReadInt32OrDefault(nameof(RemoveAtIndex), 0);
			InsertToIndex = reader.ReadInt32OrDefault(nameof(InsertToIndex), 0);
			Instance = reader.ReadObject(nameof(Instance));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteIfNotDefault(nameof(RemoveAtIndex), RemoveAtIndex, 0);
			writer.WriteIfNotDefault(nameof(InsertToIndex), InsertToIndex, 0);
			writer.WriteObject(nameof(Instance), Instance);
		}
	}
}
