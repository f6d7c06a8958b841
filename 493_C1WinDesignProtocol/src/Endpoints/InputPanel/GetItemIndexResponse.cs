/*
 * Response message that carries one int index, set in code or read from a pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class GetItemIndexResponse : Response
	{
        public GetItemIndexResponse()
		{
		}

		public GetItemIndexResponse(int index)
		{
            Index = index;
		}

		public GetItemIndexResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

        public int Index { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
		{
            // Reads 0 when the key is missing, which matches the writer leaving out the default
            // value: an Index of 0 may go unwritten and still arrive as 0.
            Index = reader.ReadInt32OrDefault("Index");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
            writer.WriteIfNotDefault("Index", Index);
		}
    }
}
