/*
 * Response message carrying an array of ComponentType values under "Components".
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class GetItemsResponse : Response
	{
        public GetItemsResponse()
		{
		}

		/// <summary>
		/// Only null is rejected; an empty array is accepted.
		/// </summary>
		public GetItemsResponse(ComponentType[] components)
		{
            Components = components ?? throw new ArgumentNullException(nameof(components));
		}

		public GetItemsResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

        public ComponentType[] Components { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
		{
            // Read as an array of typed data-pipe objects, mirroring WriteDataPipeObjectArray in
            // WriteProperties.
            Components = reader.ReadDataPipeObjectArray<ComponentType>("Components");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
            writer.WriteDataPipeObjectArray("Components", Components);
		}
    }
}
