/*
 * Holds the fields of the record that opens a substream: either fixed defaults for a given content
 * kind or values parsed from a reader. WriteTo writes them back as a 16-byte record of type 0x809.
 */
namespace C1.ZenraFen
{
    internal class BofRecord
    {
        private const short RecordSize = 16;
        private short version;
        private short substreamType;
        private short buildId;
        private short buildYear;
        private uint historyFlags;
        private uint lowestVersion;

        internal BofRecord(ContentKind kind)
        {
            // 1536 equals 0x600, so IsBiff8 returns true for records built with this constructor.
            this.version = 1536;
            this.substreamType = (short)kind;
            this.buildId = 3515;
            this.buildYear = 1996;
            this.historyFlags = 16577;
            this.lowestVersion = 262;
        }

        internal BofRecord(BiffReader reader)
        {
            this.version = reader.ReadInt16();
            this.substreamType = reader.ReadInt16();
            // The later fields are read only when the record length allows; fields that are not
            // read stay 0.
            if (reader.RecordLength >= 4)
            {
                this.buildId = reader.ReadInt16();
                this.buildYear = reader.ReadInt16();
            }
            if (reader.RecordLength >= 16)
            {
                this.historyFlags = reader.ReadUInt32();
                this.lowestVersion = reader.ReadUInt32();
            }
        }

        /// <summary>
        /// Body is 2+2+2+2+4+4 = 16 bytes, the value of RecordSize.
        /// </summary>
        internal void WriteTo(BiffWriter writer)
        {
            writer.BeginRecord((ColorIndex)(ushort)0x809);
            writer.WriteInt16(this.version);
            writer.WriteInt16(this.substreamType);
            writer.WriteInt16(this.buildId);
            writer.WriteInt16(this.buildYear);
            writer.WriteUInt32(this.historyFlags);
            writer.WriteUInt32(this.lowestVersion);
            writer.EndRecord();
        }

        internal ContentKind GetSubstreamType()
        {
            return (ContentKind)this.substreamType;
        }

        internal bool IsBiff8()
        {
            return (this.version == 0x600);
        }
    }
}
