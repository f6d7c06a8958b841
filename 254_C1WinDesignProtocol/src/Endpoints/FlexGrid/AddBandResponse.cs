/*
 * Returns the outcome of an add-band call: the updated band array, the added band, header and
 * field layout info as MultiRowFieldInfo arrays, and a column count. These values move across the
 * data pipe. Read and write use matching keys, so a property renamed on only one side stops
 * round-tripping.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class AddBandResponse : Response
    {
        public object[] Bands { get; private set; }

        public object Band { get; private set; }

        public MultiRowFieldInfo[] Headers { get; private set; }

        public MultiRowFieldInfo[] Fields { get; private set; }

        public int ColumnCount { get; private set; }

        public AddBandResponse() { }

        /// <summary>
        /// Every reference argument must be non-null; columnCount is stored as given.
        /// </summary>
        public AddBandResponse(object[] bands, object band, MultiRowFieldInfo[] headers, MultiRowFieldInfo[] fields, int columnCount)
        {
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
            Band = band ?? throw new ArgumentNullException(nameof(band));
            Headers = headers ?? throw new ArgumentNullException(nameof(headers));
            Fields = fields ?? throw new ArgumentNullException(nameof(fields));
            ColumnCount = columnCount;
        }

        public AddBandResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Bands = reader.ReadArray("Bands", r => r.ReadObject());
            Band = reader.ReadObject("Band");
            Headers = reader.ReadDataPipeObjectArray<MultiRowFieldInfo>("Headers");
            Fields = reader.ReadDataPipeObjectArray<MultiRowFieldInfo>("Fields");
            // ColumnCount pairs with WriteIfNotDefault, so a count of 0 is not written and reads
            // back as the default 0. A count of 3, for example, is written and read back as 3.
            ColumnCount = reader.ReadInt32OrDefault("ColumnCount", 0);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("Bands", Bands, (w, v) => w.WriteObject(v));
            writer.WriteObject("Band", Band);
            writer.WriteDataPipeObjectArray("Headers", Headers);
            writer.WriteDataPipeObjectArray("Fields", Fields);
            writer.WriteIfNotDefault("ColumnCount", ColumnCount, 0);
        }
    }
}
