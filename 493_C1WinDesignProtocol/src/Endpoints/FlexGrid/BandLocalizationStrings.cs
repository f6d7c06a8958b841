/*
 * Carries the text labels for a band-editing dialog as one data-pipe object. Each of the nine
 * string properties is written and read under a key equal to its own property name, so the whole
 * set crosses the pipe in one object.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class BandLocalizationStrings : IDataPipeObject
    {
        public string EditBands { get; set; }
        public string AddBand { get; set; }
        public string AddChildBand { get; set; }
        public string AddParentBand { get; set; }
        public string RemoveBand { get; set; }
        public string Fields { get; set; }
        public string BandSettings { get; set; }
        public string OK { get; set; }
        public string Cancel { get; set; }

        /// <summary>
        /// Fills every property from the reader by key. These nine keys must stay identical to
        /// those in WriteProperties, or a label written by one side is not found by the other.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            EditBands = reader.ReadString("EditBands");
            AddBand = reader.ReadString("AddBand");
            AddChildBand = reader.ReadString("AddChildBand");
            AddParentBand = reader.ReadString("AddParentBand");
            RemoveBand = reader.ReadString("RemoveBand");
            Fields = reader.ReadString("Fields");
            BandSettings = reader.ReadString("BandSettings");
            OK = reader.ReadString("OK");
            Cancel = reader.ReadString("Cancel");
        }

        /// <summary>
        /// Writes each label under its own name as the key. Adding a label means adding a property
        /// and a matching line both here and in ReadProperties.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("EditBands", EditBands);
            writer.Write("AddBand", AddBand);
            writer.Write("AddChildBand", AddChildBand);
            writer.Write("AddParentBand", AddParentBand);
            writer.Write("RemoveBand", RemoveBand);
            writer.Write("Fields", Fields);
            writer.Write("BandSettings", BandSettings);
            writer.Write("OK", OK);
            writer.Write("Cancel", Cancel);
        }
    }
}
