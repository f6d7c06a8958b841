using System.Linq;

namespace C1.Font
{
    /// <summary>
    /// http://www.microsoft.com/typography/otspec/table-directory.htm
    /// </summary>
    internal class TableRecord : FontSourceMember
    {

        /// <summary>
        /// Tag packs four characters, the first one in the high byte.
        /// </summary>
        public string TableName { get { return Util.IntToString(Tag); } }
        /// <summary>
        /// Table identifier.
        /// </summary>
        public uint Tag { get; set; }
        /// <summary>
        /// CheckSum for this table.
        /// </summary>
        public uint CheckSum { get; set; }
        /// <summary>
        /// Offset from beginning of TrueType font
        /// file.
        /// </summary>
        public uint Offset { get; set; }
        /// <summary>
        /// Length of this table.
        /// </summary>
        public uint Length { get; set; }

        public override void Parser(FontSourceReader reader)
        {
            // The four fields are read in directory order. Changing that order shifts every later
            // value.
            this.Tag = reader.GetULong();
            this.CheckSum = reader.GetULong();
            this.Offset = reader.GetULong();
            this.Length = reader.GetULong();
        }
    }
}
