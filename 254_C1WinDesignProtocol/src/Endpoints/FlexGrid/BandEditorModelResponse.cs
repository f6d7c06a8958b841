/*
 * Bundles the data a band editor needs into one response: the band array, localized strings, grid
 * columns, and header and field layout info. Each value crosses the data pipe under its own key.
 * The complex types go through the DataPipeObject read and write helpers, and the bands go through
 * a per-element object callback.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class BandEditorModelResponse : Response
    {
        public object[] Bands { get; private set; }

        public BandLocalizationStrings LocalizationStrings { get; private set; }

        public GridColumn[] GridColumns { get; private set; }

        public MultiRowFieldInfo[] Headers { get; private set; }

        public MultiRowFieldInfo[] Fields { get; private set; }

        public BandEditorModelResponse() { }

        /// <summary>
        /// Every argument is required, and null for any of them throws ArgumentNullException, so an
        /// editor model with no content needs empty arrays rather than nulls.
        /// </summary>
        public BandEditorModelResponse(object[] bands, BandLocalizationStrings localizationStrings, GridColumn[] gridColumns, MultiRowFieldInfo[] headers, MultiRowFieldInfo[] fields)
        {
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
            LocalizationStrings = localizationStrings ?? throw new ArgumentNullException(nameof(localizationStrings));
            GridColumns = gridColumns ?? throw new ArgumentNullException(nameof(gridColumns));
            Headers = headers ?? throw new ArgumentNullException(nameof(headers));
            Fields = fields ?? throw new ArgumentNullException(nameof(fields));
        }

        public BandEditorModelResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The keys match WriteProperties, which writes every field unconditionally, so each
            // field here is read without an or-null or default fallback.
            Bands = reader.ReadArray("Bands", r => r.ReadObject());
            LocalizationStrings = reader.ReadDataPipeObject<BandLocalizationStrings>("LocalizationStrings");
            GridColumns = reader.ReadDataPipeObjectArray<GridColumn>("GridColumns");
            Headers = reader.ReadDataPipeObjectArray<MultiRowFieldInfo>("Headers");
            Fields = reader.ReadDataPipeObjectArray<MultiRowFieldInfo>("Fields");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("Bands", Bands, (w, v) => w.WriteObject(v));
            writer.WriteDataPipeObject("LocalizationStrings", LocalizationStrings);
            writer.WriteDataPipeObjectArray("GridColumns", GridColumns);
            writer.WriteDataPipeObjectArray("Headers", Headers);
            writer.WriteDataPipeObjectArray("Fields", Fields);
        }
    }
}
