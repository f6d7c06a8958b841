/*
 * Carries the ribbon tabs back as an object array, written and read element by element.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;

    public class GetRibbonTabsResponse : Response
    {
        public GetRibbonTabsResponse()
        {
        }

        /// <summary>
        /// Rejects null with ArgumentNullException; zero-length arrays pass.
        /// </summary>
        public GetRibbonTabsResponse(object[] tabs)
        {
            Tabs = tabs ?? throw new ArgumentNullException(nameof(tabs));
        }

        public GetRibbonTabsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        public object[] Tabs { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadObject per element mirrors the WriteObject used in WriteProperties.
            Tabs = reader.ReadArray("Tabs", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("Tabs", Tabs, (w, v) => w.WriteObject(v));
        }
    }
}
