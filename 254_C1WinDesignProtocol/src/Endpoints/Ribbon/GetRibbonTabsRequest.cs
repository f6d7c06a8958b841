/*
 * Request that carries one object, Instance. It is refused when null in the typed constructor and
 * moved with WriteObject and ReadObject under the key "Instance".
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetRibbonTabsRequest : Request
    {
        public object Instance { get; private set; }

        /// <summary>
        /// Leaves Instance null, because only the one-argument constructor checks for a value.
        /// </summary>
        public GetRibbonTabsRequest() {}

        public GetRibbonTabsRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetRibbonTabsRequest(IDataPipeReader reader) : base(reader) {}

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
