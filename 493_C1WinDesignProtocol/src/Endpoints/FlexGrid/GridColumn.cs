/*
 * Describes one grid column for the data pipe by its name, its caption and whether it is a band,
 * sending all three under matching keys in WriteProperties and ReadProperties.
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
            Name = reader.ReadString("Name");
            Caption = reader.ReadString("Caption");
            IsBand = reader.ReadBoolean("IsBand");
        }

        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Name", Name);
            writer.Write("Caption", Caption);
            writer.Write("IsBand", IsBand);
        }

        /// <summary>
        /// The text form is Name alone, so Caption and IsBand never appear in it.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
