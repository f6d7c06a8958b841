/*
 * Holds a band array and a row and column index as a design-protocol request. It writes the three
 * values under the keys "Bands", "Row" and "Col" so the reading side can rebuild them.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class FindBandRequest : Request
    {
        public object[] Bands { get; private set; }
        public int Row { get; private set; }
        public int Col { get; private set; }

        /// <summary>
        /// The parameterless constructor leaves Bands null. Only the three-argument constructor or
        /// the reader constructor fills it in.
        /// </summary>
        public FindBandRequest() { }

        public FindBandRequest(object[] bands, int row, int col)
        {
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
            Row = row;
            Col = col;
        }

        public FindBandRequest(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // These keys must match the ones in WriteProperties. Row and Col use the OrDefault
            // read so that it pairs with WriteIfNotDefault on the write side.
            Bands = reader.ReadArray("Bands", r => r.ReadObject());
            Row = reader.ReadInt32OrDefault("Row");
            Col = reader.ReadInt32OrDefault("Col");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("Bands", Bands, (w, v) => w.WriteObject(v));
            writer.WriteIfNotDefault("Row", Row);
            writer.WriteIfNotDefault("Col", Col);
        }
    }
}
