/*
 * Reads a font table-directory record as four 32-bit values in order (tag, checksum, offset and
 * length) and exposes the tag as a four-character name.
 */
namespace C1.Font
{
    internal class TableRecord : FontSourceMember
    {
        public string TableName { get { return Util.IntToString(this.Tag); } }
        public uint   Tag { get; set; }
        public uint   CheckSum { get; set; }
        public uint   Offset { get; set; }
        public uint   Length { get; set; }

        public override void Parser(FontSourceReader reader)
        {
            this.Tag = reader.GetULong();
            this.CheckSum = reader.GetULong();
            this.Offset = reader.GetULong();
            this.Length = reader.GetULong();
        }
    }

    internal class Util
    {
        public static string IntToString(uint val)
        {
            // The highest byte of the tag becomes the first character and the lowest byte the
            // last; each byte maps to the char with the same code.
            return "" + (char)((val >> 24) & 0xFF) + (char)((val >> 16) & 0xFF) + (char)((val >> 8) & 0xFF) + (char)((val) & 0xFF);
        }
    }
}
