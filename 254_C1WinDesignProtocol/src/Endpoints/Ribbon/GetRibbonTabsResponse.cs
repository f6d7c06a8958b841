/*
 * Reply with the object array Tabs, written and read one element at a time under the key "Tabs".
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetRibbonTabsResponse : Response
    {
        public object[] Tabs { get; private set; }

        public GetRibbonTabsResponse() {}

        public GetRibbonTabsResponse(object[] tabs) 
        { 
            // Only null is refused; an empty array passes.
            Tabs = tabs ?? throw new ArgumentNullException(nameof(tabs));
        }

        public GetRibbonTabsResponse(IDataPipeReader reader) : base(reader) {}

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadObject rebuilds each element, mirroring the WriteObject callback below.
            Tabs = reader.ReadArray(nameof(Tabs), r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray(nameof(Tabs), Tabs, (w, v) => w.WriteObject(v));
        }
    }
}
