/*
 * Response message returning a single object under the key "Component", set either in code or from
 * a pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class CreateItemResponse : Response
	{
        public CreateItemResponse()
		{
		}

		/// <summary>
		/// Rejects null, so a response built here has a Component; the parameterless constructor
		/// leaves it null.
		/// </summary>
		public CreateItemResponse(object component)
		{
            Component = component ?? throw new ArgumentNullException(nameof(component));
		}

		public CreateItemResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

        public object Component { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
		{
            Component = reader.ReadObject("Component");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
            writer.WriteObject("Component", Component);
		}
    }
}
