/*
 * Request message carrying two required objects, "Instance" and "Collection", under fixed keys.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class InitializeNewItemRequest : Request
	{
		public InitializeNewItemRequest()
		{
		}

		/// <summary>
		/// Instance is checked first, so when both arguments are null the exception names instance.
		/// </summary>
		public InitializeNewItemRequest(object instance, object collection)
		{
			Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
			Collection = collection ?? throw new System.ArgumentNullException(nameof(collection));
		}

		public InitializeNewItemRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		public object Instance { get; private set; }
		public object Collection { get; private set; }

		protected override void ReadProperties(IDataPipeReader reader)
		{
			// Reads the keys in the order WriteProperties writes them; keep the two methods in
			// step when adding a field.
			Instance = reader.ReadObject("Instance");
			Collection = reader.ReadObject("Collection");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Instance", Instance);
			writer.WriteObject("Collection", Collection);
		}
	}
}
