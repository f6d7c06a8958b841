/*
 * Carries the captions for a band editor dialog as nine strings across the data pipe.
 * ReadProperties and WriteProperties use the same keys, taken from the property names with nameof,
 * in the same order. Renaming a property therefore changes its key for both sides.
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
        /// Keys come from nameof, and the order matches WriteProperties: EditBands first, Cancel
        /// last.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            EditBands = reader.ReadString(nameof(EditBands));
            AddBand = reader.ReadString(nameof(AddBand));
            AddChildBand = reader.ReadString(nameof(AddChildBand));
            AddParentBand = reader.ReadString(nameof(AddParentBand));
            RemoveBand = reader.ReadString(nameof(RemoveBand));
            Fields = reader.ReadString(nameof(Fields));
            BandSettings = reader.ReadString(nameof(BandSettings));
            OK = reader.ReadString(nameof(OK));
            Cancel = reader.ReadString(nameof(Cancel));

        }

        /// <summary>
        /// Writes every caption under the same nameof keys that ReadProperties reads, in the same
        /// order.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
             writer.Write(nameof(EditBands), EditBands);
             writer.Write(nameof(AddBand), AddBand);
             writer.Write(nameof(AddChildBand), AddChildBand);
             writer.Write(nameof(AddParentBand), AddParentBand);
             writer.Write(nameof(RemoveBand), RemoveBand);
             writer.Write(nameof(Fields), Fields);
             writer.Write(nameof(BandSettings), BandSettings);
             writer.Write(nameof(OK), OK);
             writer.Write(nameof(Cancel), Cancel);
        }
    }
}
