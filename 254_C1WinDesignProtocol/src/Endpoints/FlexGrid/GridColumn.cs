/*
 * Describes one grid column for the band editor as a name, a caption and a flag marking it as a
 * band, serialized under keys taken from the property names.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GridColumn : IDataPipeObject
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool IsBand { get; set; }

        public void ReadProperties(IDataPipeReader reader)
        {
            Name = reader.ReadString(nameof(Name));
            Caption = reader.ReadString(nameof(Caption));
            IsBand = reader.ReadBoolean(nameof(IsBand));

        }

        public void WriteProperties(IDataPipeWriter writer)
        {
             writer.Write(nameof(Name), Name);
             writer.Write(nameof(Caption), Caption);
             writer.Write(nameof(IsBand), IsBand);
        }

        /// <summary>
        /// The text form is Name alone, not Caption, and it is null when Name was never set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
