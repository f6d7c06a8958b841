/*
 * Message pair carried over the design-tools data pipe. The request holds one required object
 * under the key "Instance", and the response carries no data at all. Each side is built either
 * directly with values or from an IDataPipeReader, and ReadProperties reads the same key that
 * WriteProperties writes.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class ClearCollectionRequest : Request
    {
		public ClearCollectionRequest()
		{
		}

		public ClearCollectionRequest(object instance)
		{
			// Null is rejected here, so a request built through this constructor has an Instance;
			// only the parameterless constructor leaves it null.
			Instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}

		public ClearCollectionRequest(IDataPipeReader reader)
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

	public class ClearCollectionResponse : Response
    {
        ClearCollectionResponse()
        {
        }

        public ClearCollectionResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// The constructor is private, so outside code without a reader gets this one shared
        /// instance; it has no properties of its own that a caller could change.
        /// </summary>
        public static ClearCollectionResponse Empty { get; } = new ClearCollectionResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
