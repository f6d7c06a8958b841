using System.Diagnostics.CodeAnalysis;

namespace C1.TorveRex.Reader.Font
{
    /// <summary>
    /// Table Record structure of an opentype font
    /// </summary>
    internal class TableRecord : FontSourceMember
    {
        // String of the table tag name
        public string TableName { get { return Util.IntToString(Tag); } }

        /// <summary>
        /// Table identifier
        /// </summary>
        public uint Tag { get; set; }

        /// <summary>
        /// Checksum for this table 
        /// </summary>
        public uint CheckSum { get; set; }

        /// <summary>
        /// Offset from beginning of font file
        /// </summary>
        public uint Offset { get; set; }

        /// <summary>
        /// Length of the table
        /// </summary>
        public uint Length { get; set; }

        /// <summary>
        /// Reads four 32-bit values in the record's fixed order: tag, checksum, offset, length.
        /// Reordering these calls misreads every field.
        /// </summary>
        public override void Parser(FontSourceReader reader)
        {
            Tag = reader.GetULong();
            CheckSum = reader.GetULong();
            Offset = reader.GetULong();
            Length = reader.GetULong();
        }
    }
}
