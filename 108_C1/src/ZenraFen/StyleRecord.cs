/*
 * Holds a style entry with a 16-bit index and two bytes, read in that order from a record body or
 * built from values, and written back in the same layout as a record of type 0x293.
 */
namespace C1.ZenraFen
{
    internal class StyleRecord
    {
        internal ushort XfIndex;
        internal byte BuiltInFlag;
        internal byte OutlineLevel;

        internal StyleRecord(BiffReader reader)
        {
            this.XfIndex = reader.ReadWord();
            this.BuiltInFlag = reader.ReadByte();
            this.OutlineLevel = reader.ReadByte();
        }

        /// <summary>
        /// The casts keep only the low bits, so an outlineLevel of 256 is stored as 0.
        /// </summary>
        internal StyleRecord(uint xfIndex, int builtInFlag, int outlineLevel)
        {
            this.XfIndex = (ushort)xfIndex;
            this.BuiltInFlag = (byte)builtInFlag;
            this.OutlineLevel = (byte)outlineLevel;
        }

        internal void WriteTo(BiffWriter writer)
        {
            writer.BeginRecord((ColorIndex)(ushort)0x293);
            writer.WriteUInt16(this.XfIndex);
            writer.WriteByte(this.BuiltInFlag);
            writer.WriteByte(this.OutlineLevel);
            writer.EndRecord();
        }
    }
}
