/*
 * Describes one field of a multi-row layout: a name, a caption and a cell range given by first and
 * last row and column. The fields are serialized under keys taken from the property names, in the
 * same order in both directions.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class MultiRowFieldInfo : IDataPipeObject
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// Nothing checks that FirstRow is at or below LastRow or that FirstCol is at or below
        /// LastCol. A range such as rows 2 to 3, columns 0 to 1 is written and read back as the
        /// four integers 2, 0, 3, 1 exactly as given.
        /// </summary>
        public int FirstRow { get; set; }
        public int FirstCol { get; set; }
        public int LastRow { get; set; }
        public int LastCol { get; set; }

        public void ReadProperties(IDataPipeReader reader)
        {
            Name = reader.ReadString(nameof(Name));
            Caption = reader.ReadString(nameof(Caption));
            FirstRow = reader.ReadInt32(nameof(FirstRow));
            FirstCol = reader.ReadInt32(nameof(FirstCol));
            LastRow = reader.ReadInt32(nameof(LastRow));
            LastCol = reader.ReadInt32(nameof(LastCol));

        }

        public void WriteProperties(IDataPipeWriter writer)
        {
             writer.Write(nameof(Name), Name);
             writer.Write(nameof(Caption), Caption);
             writer.Write(nameof(FirstRow), FirstRow);
             writer.Write(nameof(FirstCol), FirstCol);
             writer.Write(nameof(LastRow), LastRow);
             writer.Write(nameof(LastCol), LastCol);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
