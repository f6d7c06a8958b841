/*
 * Request that carries one object, Instance. It is null-checked when built locally and moved over
 * the pipe with WriteObject and ReadObject under the key "Instance".
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetQatItemsHolderRequest : Request
    {
        public object Instance { get; private set; }

        /// <summary>
        /// Leaves Instance null, because the check exists only in the one-argument constructor.
        /// </summary>
        public GetQatItemsHolderRequest() {}

        public GetQatItemsHolderRequest(object instance) 
        { 
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetQatItemsHolderRequest(IDataPipeReader reader) : base(reader) {}

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }
}
