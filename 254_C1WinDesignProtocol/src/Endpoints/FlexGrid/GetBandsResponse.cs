/*
 * Returns a band array and moves it over the data pipe, reading and writing each element as an
 * object under the "Bands" key.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GetBandsResponse : Response
    {
        public object[] Bands { get; private set; }

        public GetBandsResponse() { }

        /// <summary>
        /// A null array throws ArgumentNullException, while an empty array is accepted.
        /// </summary>
        public GetBandsResponse(object[] bands)
        {
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
        }

        public GetBandsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Bands = reader.ReadArray("Bands", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("Bands", Bands, (w, v) => w.WriteObject(v));
        }
    }
}
