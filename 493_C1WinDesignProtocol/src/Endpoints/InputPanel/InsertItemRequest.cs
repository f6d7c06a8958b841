/*
 * Request message carrying a target index and two required objects under fixed keys.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class InsertItemRequest : Request
	{
		public InsertItemRequest()
		{
		}

		/// <summary>
		/// InsertToIndex takes any int, negative values included; Collection is checked before
		/// Instance.
		/// </summary>
		public InsertItemRequest(int insertToIndex, object collection, object instance)
		{
			InsertToIndex = insertToIndex;
            Collection = collection ?? throw new ArgumentNullException(nameof(collection));
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}

		public InsertItemRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		public int InsertToIndex { get; private set; }
        public object Collection { get; private set; }
        public object Instance { get; private set; }

		protected override void ReadProperties(IDataPipeReader reader)
		{
			// A missing index reads as 0, matching the writer leaving out default values: an
			// InsertToIndex of 0 may go unwritten and still arrive as 0.
			InsertToIndex = reader.ReadInt32OrDefault("InsertToIndex");
			Collection = reader.ReadObject("Collection");
			Instance = reader.ReadObject("Instance");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteIfNotDefault("InsertToIndex", InsertToIndex);
			writer.WriteObject("Collection", Collection);
			writer.WriteObject("Instance", Instance);
		}
	}
}
