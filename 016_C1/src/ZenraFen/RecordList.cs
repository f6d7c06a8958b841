using System.Collections;

namespace C1.ZenraFen {
	/// <summary>
	/// A list of opaque records kept for later processing or rewriting.
	/// </summary>
	internal class RecordList : ArrayList {
		/// <summary>
		/// Creates a <see cref="RecordList"/>.
		/// </summary>
		internal RecordList() {
		}

		/// <summary>
		/// Load a record and the records that belong to it.
		/// </summary>
		/// <param name="b"></param>
		internal void ReadRecords(BiffReader b) {
			Add(new BiffRecord(b));
			if (b.PeekRecordType() == RecordType.Bof) {
				while (b.RecordType != RecordType.Eof) {
					b.ReadRecordHeader();
					Add(new BiffRecord(b));
				}
			} else {
				while (b.PeekRecordType() == RecordType.Continue) {
					b.ReadRecordHeader();
					Add(new BiffRecord(b));
				}
			}
		}

		/// <summary>
		/// Write the records.
		/// </summary>
		/// <param name="writer"></param>
		internal void WriteRecords(RecordWriter writer) {
			foreach(BiffRecord rec in this) {
				writer.BeginRecord(rec.Code);
				writer.WriteBytes(rec.Data);
				writer.EndRecord();
			}
		}
        /// <summary>
        /// Clone this list.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            RecordList clone = new RecordList();
            clone.AddRange(this);
            return clone;
        }
    }
}
