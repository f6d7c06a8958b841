/*
 * Returns a single band object as the answer to a band lookup. The band is written and read under
 * the key "Band".
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class FindBandResponse : Response
    {
        public object Band { get; private set; }

        public FindBandResponse() { }

        public FindBandResponse(object band)
        {
            // A null band is rejected here, and ReadProperties uses plain ReadObject.
            // GetParentResponse, by contrast, allows its result to be missing.
            Band = band ?? throw new ArgumentNullException(nameof(band));
        }

        public FindBandResponse(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Band = reader.ReadObject("Band");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Band", Band);
        }
    }
}
