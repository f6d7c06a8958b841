/*
 * Returns the state after a band is removed: the remaining band objects, MultiRowFieldInfo arrays
 * for headers and fields, and a column count. Bands are written element by element as plain
 * objects. Headers and Fields go through the data pipe object array methods, so MultiRowFieldInfo
 * must be readable by ReadDataPipeObjectArray.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class RemoveBandResponse : Response
    {
        public object[] Bands { get; private set; }
        public MultiRowFieldInfo[] Headers { get; private set; }
        public MultiRowFieldInfo[] Fields { get; private set; }
        public int ColumnCount { get; private set; }

        public RemoveBandResponse() { }

        /// <summary>
        /// All three arrays must be non-null, though empty arrays are allowed. columnCount is
        /// stored as given and is not checked against the arrays.
        /// </summary>
        public RemoveBandResponse(object[] bands, MultiRowFieldInfo[] headers, MultiRowFieldInfo[] fields, int columnCount)
        {
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
            Headers = headers ?? throw new ArgumentNullException(nameof(headers));
            Fields = fields ?? throw new ArgumentNullException(nameof(fields));
            ColumnCount = columnCount;
        }

        public RemoveBandResponse(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Bands = reader.ReadArray("Bands", r => r.ReadObject());
            Headers = reader.ReadDataPipeObjectArray<MultiRowFieldInfo>("Headers");
            Fields = reader.ReadDataPipeObjectArray<MultiRowFieldInfo>("Fields");
            // ColumnCount pairs the OrDefault read with WriteIfNotDefault, so a count of 0 reads
            // back as 0.
            ColumnCount = reader.ReadInt32OrDefault("ColumnCount");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // These keys must stay identical to the ones in ReadProperties.
            writer.WriteArray("Bands", Bands, (w, v) => w.WriteObject(v));
            writer.WriteDataPipeObjectArray("Headers", Headers);
            writer.WriteDataPipeObjectArray("Fields", Fields);
            writer.WriteIfNotDefault("ColumnCount", ColumnCount);
        }
    }
}
