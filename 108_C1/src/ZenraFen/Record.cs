/*
 * Pairs a record type with its raw bytes, built either directly or from the record a BiffReader is
 * positioned on.
 */
namespace C1.ZenraFen
{
    using System;

    internal class Record
    {
        public ColorIndex Type;
        public byte[] Data;

        internal Record(ColorIndex type, byte[] data)
        {
            this.Type = type;
            this.Data = data;
        }

        public Record(BiffReader reader)
        {
            this.Type = reader.GetRecordType();
            this.Data = reader.GetRecordData();
        }
    }
}
