/*
 * Request message that carries one required object under the key "Instance".
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class GetItemIndexRequest : Request
	{
		public GetItemIndexRequest()
		{
		}

		public GetItemIndexRequest(object instance)
		{
            Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
		}

		/// <summary>
		/// Receiving-side constructor; it sets nothing itself and hands the reader to the base
		/// Request constructor.
		/// </summary>
		public GetItemIndexRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		public object Instance { get; private set; }

		/// <summary>
		/// Uses the same key that WriteProperties writes; renaming it on one side only would break
		/// the pairing.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
			Instance = reader.ReadObject("Instance");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Instance", Instance);
		}
	}
}
