/*
 * Carries the target instance and the band array to apply to it, and moves both across the data
 * pipe under the "Instance" and "Bands" keys.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class SetBandsRequest : Request
    {
        public object Instance { get; private set; }
        public object[] Bands { get; private set; }

        public SetBandsRequest() { }

        /// <summary>
        /// Both arguments are required, and either one being null throws ArgumentNullException.
        /// </summary>
        public SetBandsRequest(object instance, object[] bands)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
        }

        public SetBandsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            // Bands is read element by element with ReadObject, mirroring the WriteArray callback
            // in WriteProperties.
            Bands = reader.ReadArray("Bands", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            writer.WriteArray("Bands", Bands, (w, v) => w.WriteObject(v));
        }
    }
}
