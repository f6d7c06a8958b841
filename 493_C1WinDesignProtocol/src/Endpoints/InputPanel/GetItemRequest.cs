/*
 * Request message carrying one required object under "Instance", with a matching read and write of
 * that single key.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class GetItemRequest : Request
	{
		public GetItemRequest()
		{
		}

		/// <summary>
		/// A null instance throws ArgumentNullException; apart from reading from a pipe, the
		/// parameterless constructor is the only way to get a null Instance.
		/// </summary>
		public GetItemRequest(object instance)
		{
            Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
		}

		public GetItemRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		public object Instance { get; private set; }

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
