/*
 * Response message that returns one ItemViewModel under the key "InputComponent".
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class GetItemResponse : Response
	{
        public GetItemResponse()
		{
		}

		public GetItemResponse(ItemViewModel inputComponent)
		{
            InputComponent = inputComponent ?? throw new ArgumentNullException(nameof(inputComponent));
		}

		public GetItemResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

        public ItemViewModel InputComponent { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
		{
            // Read as a typed data-pipe object rather than with ReadObject, so the receiver gets
            // an ItemViewModel back; the writer uses the matching WriteDataPipeObject.
            InputComponent = reader.ReadDataPipeObject<ItemViewModel>("InputComponent");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
            writer.WriteDataPipeObject("InputComponent", InputComponent);
		}
    }
}
