namespace C1.ZenraFen {
	/// <summary>
	/// A single opaque object.
	/// </summary>
	internal class BiffRecord {
		public RecordType Code;
		public byte[] Data;

		// standard construction
		internal BiffRecord(RecordType code, byte[] buffer) {
			this.Code = code;
			this.Data = buffer;
		}

		// construction from reader
		public BiffRecord(BiffReader br) {
			this.Code = br.RecordType;
			this.Data = br.GetRecordBytes();
		}
	}
}
