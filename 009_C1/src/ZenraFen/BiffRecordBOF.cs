/*
 * Holds the fields of a BOF record. One constructor fills them with fixed values and another reads
 * them from a BiffReader; Save writes all six as a 16-byte body, and StreamType and IsExcel97
 * expose the first two.
 */
namespace C1.ZenraFen
{
	internal class BiffRecordBOF
	{
		const short BIFF8 = 0x600;	// Excel 97
		const short Flag = 0x0DBB;
		const short Year = 0x7CC;

		const short H1 = 0x10;

		const uint File1 = 16577;
		const uint File2 = 0x106;

		private short _BIFFType1 = BIFF8;
		private short _BIFFType2;
		private short _F1;
		private short _F2;
		private uint _F3;
		private uint _F4;

		// Create BIFF header
		internal BiffRecordBOF(StreamType streamType)
		{
			this._BIFFType1 = BIFF8;
			this._BIFFType2 = (short)streamType;

			this._F1 = Flag;
			this._F2 = Year;

			this._F3 = File1;
			this._F4 = File2;
		}

		internal BiffRecordBOF(BiffReader br)
		{
			this._BIFFType1 = br.ReadInt16();
			this._BIFFType2 = br.ReadInt16();
			if (br._size >= 4)
			{
				this._F1 = br.ReadInt16();
				this._F2 = br.ReadInt16();
			}
			// The two 32-bit fields are read only when the body has at least 16 bytes; otherwise
			// they stay 0.
			if (br._size >= H1)
			{
				this._F3 = br.ReadUInt32();
				this._F4 = br.ReadUInt32();
			}
		}

		internal void Save(BiffWriter bw)
		{
			bw.Open(BiffCode.BOF);
			bw.Write(this._BIFFType1);
			bw.Write(this._BIFFType2);
			bw.Write(this._F1);
			bw.Write(this._F2);
			bw.Write(this._F3);
			bw.Write(this._F4);				
			bw.Close();
		}

		internal StreamType StreamType
		{
			get
			{
				return (StreamType)this._BIFFType2;
			}
		}

		internal bool IsExcel97
		{
			get
			{
				return (_BIFFType1 == BIFF8);
			}
		}
	}
}
