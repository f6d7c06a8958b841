/*
 * Carries an index and an object instance to the RemoveItem handler.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
	public class RemoveItemRequest : Request
	{
		public int RemoveAtIndex { get; private set; }

		public object Instance { get; private set; }

		public RemoveItemRequest()
		{
		}

		/// <summary>
		/// The index is stored unchecked, so negative values pass through, while a null instance
		/// throws ArgumentNullException.
		/// </summary>
		public RemoveItemRequest(int removeAtIndex, object instance)
		{
			RemoveAtIndex = removeAtIndex;
			this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}

		public RemoveItemRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		/// <summary>
		/// An index of 0 is left out when writing and restored here by the 0 fallback, so index 0
		/// still survives the round trip.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
			RemoveAtIndex = reader.ReadInt32OrDefault(nameof(RemoveAtIndex), 0);
			Instance = reader.ReadObject(nameof(Instance));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteIfNotDefault(nameof(RemoveAtIndex), RemoveAtIndex, 0);
			writer.WriteObject(nameof(Instance), Instance);

		}
	}
}
