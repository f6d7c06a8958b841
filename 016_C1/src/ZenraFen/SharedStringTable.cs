/*
 * Keeps the workbook's shared strings as a list of distinct strings, with a hashtable from each
 * string to its position. AddCount holds the number of AddUnique calls, duplicates included.
 * ReadFrom loads both counts and the strings from a BiffReader, and WriteTo writes them back in
 * that order inside an SST record.
 */
using System;
using System.Collections;
namespace C1.ZenraFen {
    /// <summary>
    /// Represents a list of shared strings in the book.
    /// </summary>
    internal class SharedStringTable : ArrayList
    {
        public override void Clear()
        {
            this.AddCount = 0;
            base.Clear();
            this.indexes.Clear();
        }

        /// <summary>
        /// Adds a new shared string to the list.
        /// </summary>
        /// <param name="text"></param>
        public void AddUnique(string text) 
        {
            // Adding a, b, a leaves two strings and an AddCount of 3.
            this.AddCount++;
            if (!this.indexes.Contains(text)) {
                this.indexes.Add(text, this.Count);
                base.Add(text);
            }
        }

        public override int IndexOf(object value)
        {
            int index = (int)this.indexes[value];
            return index;
        }

        internal void ReadFrom(BiffReader reader)
        {
            this.Clear();
            this.AddCount = reader.ReadInt32();
            for (int count = reader.ReadInt32(), i = 0; i < count; i++) {
                string text = reader.ReadByteString();
                // A string repeated in the file keeps its later position in the hashtable, while
                // the list holds both copies.
                this.indexes[text] = this.Count;
                base.Add(text);
            }
        }

        internal void WriteTo(RecordWriter writer)
        {
            writer.R6(RecordType.SST);
            writer.RB(this.AddCount);
            writer.RB(this.Count);
            for (int i = 0; i < this.Count; i++) {
                writer.RF(((string)(this[i])));
            }
            writer.R7();
        }

        internal int AddCount;
        private Hashtable indexes = new Hashtable();
    }
}
