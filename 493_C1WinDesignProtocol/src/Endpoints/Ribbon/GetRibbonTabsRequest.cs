/*
 * Holds one object, Instance, as the payload of the ribbon tabs request, serialised under
 * "Instance".
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;

    public class GetRibbonTabsRequest : Request
    {
        public GetRibbonTabsRequest()
        {
        }

        public GetRibbonTabsRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Used on receipt; the base Request gets the reader and ReadProperties restores Instance.
        /// </summary>
        public GetRibbonTabsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        public object Instance { get; private set; }

        /// <summary>
        /// This key has to match WriteProperties exactly.
        /// </summary>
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
