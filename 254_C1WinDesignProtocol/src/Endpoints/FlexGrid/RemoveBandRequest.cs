/*
 * Carries the full band array together with the single band to remove, serialized under "Bands"
 * and "Band".
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class RemoveBandRequest : Request
    {
        public object[] Bands { get; private set; }
        public object Band { get; private set; }


        public RemoveBandRequest() { }

        public RemoveBandRequest(object[] bands, object band)
        {
            // Both arguments are required. Nothing here checks that band is one of the entries in
            // bands.
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
            Band  = band ?? throw new ArgumentNullException(nameof(band));
        }

        public RemoveBandRequest(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Each element of Bands is read with ReadObject, mirroring the per-element WriteObject
            // in WriteProperties.
            Bands = reader.ReadArray("Bands", r => r.ReadObject());
            Band = reader.ReadObject("Band");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("Bands", Bands, (w, v) => w.WriteObject(v));
            writer.WriteObject("Band", Band);
        }
    }
}
