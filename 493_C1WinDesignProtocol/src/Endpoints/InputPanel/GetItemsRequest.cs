/*
 * Request message carrying one required object under the key "Instance".
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class GetItemsRequest : Request
	{
		public GetItemsRequest()
		{
		}

		/// <summary>
		/// Null is rejected, so a SendRequest call with null stops here with ArgumentNullException.
		/// </summary>
		public GetItemsRequest(object instance)
		{
            Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
		}

		public GetItemsRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		public object Instance { get; private set; }

		protected override void ReadProperties(IDataPipeReader reader)
		{
			// Uses the same key as WriteProperties; the two methods must change together.
			Instance = reader.ReadObject("Instance");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Instance", Instance);
		}
	}
}
