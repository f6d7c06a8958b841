/*
 * Keeps Record objects in read order, gathering a record together with the records that belong
 * after it, and writes them back unchanged.
 */
namespace C1.ZenraFen
{
    using System;
    using System.Collections;

    internal class RecordList : ArrayList
    {
        // Methods
        internal RecordList()
        {
        }

        /// <summary>
        /// Adds the current record. If the next type is a, reading goes on until a record of type b
        /// has been added, that record included. Otherwise each following h record is added,
        /// stopping at the first record of another type.
        /// </summary>
        internal void ReadRecords(BiffReader reader)
        {
            base.Add(new Record(reader));
            if (reader.PeekRecordType() == ColorIndex.a)
            {
                while (reader.GetRecordType() != ColorIndex.b)
                {
                    reader.ReadNextRecord();
                    base.Add(new Record(reader));
                }
            }
            else
            {
                while (true)
                {
                    if (reader.PeekRecordType() != ColorIndex.h)
                    {
                        return;
                    }
                    reader.ReadNextRecord();
                    base.Add(new Record(reader));
                }
            }
        }

        internal void WriteRecords(BiffWriter writer)
        {
            // Each record is written as its type and bytes, in list order.
            foreach (Record item in this)
            {
                writer.BeginRecord(item.Type);
                writer.WriteBytes(item.Data);
                writer.EndRecord();
            }
        }

        /// <summary>
        /// A shallow clone: both lists hold the same Record objects, so editing a record through
        /// one list shows in the other.
        /// </summary>
        public override object Clone()
        {
            RecordList clone = new RecordList();
            clone.AddRange(this);
            return clone;
        }
    }
}
