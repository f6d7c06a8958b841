/*
 * Reads and writes BIFF records, each a 4-byte little-endian header (type, then payload length)
 * followed by its payload. BiffReader takes records either from a raw stream or from a
 * BiffRecordCollection, keeping the current payload in CurrentStream. Its typed reads call
 * LoadNextBlock when that payload runs out, so a value can span into the next record. BiffWriter
 * buffers a body between BeginRecord and EndRecord, then emits header and body, and splits long
 * strings into Continue records. Both use code page 1252 for 8-bit text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.ZenraFen
{
	#region BIFF

	#region BiffReader

	internal class BiffReader
	{
		internal Stream InputStream;
		internal Stream CurrentStream;
		internal ushort RecordType;
		internal short RecordLength;
		internal byte[] RecordBuffer;
		internal BiffRecordCollection SourceRecord;
		/// <summary>
		/// Shared by all readers; holds code page 1252, or Encoding.Default if GetEncoding(1252)
		/// throws.
		/// </summary>
		private static Encoding _encoding;

		static BiffReader()
		{
			try
			{
				_encoding = Encoding.GetEncoding(1252);
			}
			catch
			{
				_encoding = Encoding.Default;
			}
		}

		/// <summary>
		/// Raw mode: LoadNextBlock reads each header and payload straight from InputStream.
		/// </summary>
		internal BiffReader(Stream stream)
		{
			InputStream = CurrentStream = stream;
		}

		internal BiffReader(Stream stream, RecordType type)
		{
			CurrentStream = stream;
			RecordType = (ushort)type;
			RecordLength = (short)stream.Length;
		}

		/// <summary>
		/// Collection mode: the type comes from the collection's current record, and later blocks
		/// come from MoveNext.
		/// </summary>
		internal BiffReader(Stream stream, BiffRecordCollection records)
		{
			CurrentStream = stream;
			SourceRecord = records;
			RecordType = (ushort)records.GetCurrentRecord().Type;
			RecordLength = (short)stream.Length;
		}

		/// <summary>
		/// Moves to the next record and points CurrentStream at its payload, so Position restarts
		/// at 0 there.
		/// </summary>
		internal void LoadNextBlock()
		{
			if (SourceRecord != null)
			{
				BiffRecord record = SourceRecord.MoveNext();
				RecordType = (ushort)record.Type;
				if (RecordType == (ushort)C1.ZenraFen.RecordType.HFPicture)
				{
					// HFPicture payloads skip their first 14 bytes, so 100 data bytes give a
					// 86-byte payload.
					RecordLength = CheckRecordLength(record.Data.Length - 14);
					RecordBuffer = new byte[RecordLength];
					Array.Copy(record.Data, 14, RecordBuffer, 0, RecordLength);
				}
				else
				{
					RecordBuffer = record.Data;
					RecordLength = CheckRecordLength(RecordBuffer.Length);
				}
				CurrentStream = new MemoryStream(RecordBuffer, 0, RecordLength);
			}
			else
			{
				int typeLo = InputStream.ReadByte();
				int typeHi = InputStream.ReadByte();
				int lengthLo = InputStream.ReadByte();
				int lengthHi = InputStream.ReadByte();
				if (typeLo < 0 || typeHi < 0 || lengthLo < 0 || lengthHi < 0)
					throw new EndOfStreamException();
				// Bytes 0x09,0x08,0x10,0x00 give type 0x0809 and length 16.
				RecordType = (ushort)(typeLo + (typeHi << 8));
				RecordLength = CheckRecordLength(lengthLo + (lengthHi << 8));
				// A zero-length record leaves RecordBuffer and CurrentStream as they were.
				if (RecordLength > 0)
				{
					// The buffer is reused when big enough, so bytes past RecordLength may be left
					// over from an earlier record.
					if (RecordBuffer == null || RecordBuffer.Length < RecordLength)
						RecordBuffer = new byte[RecordLength];
					InputStream.Read(RecordBuffer, 0, RecordLength);
					CurrentStream = new MemoryStream(RecordBuffer, 0, RecordLength);
				}
			}
		}

		/// <summary>
		/// Lengths must fit 0..32767 because RecordLength is a short.
		/// </summary>
		private static short CheckRecordLength(int length)
		{
			if (length < 0 || length > short.MaxValue)
				throw new InvalidDataException("Invalid record length.");
			return (short)length;
		}

		/// <summary>
		/// Copies only the first RecordLength bytes, leaving out any leftover tail of a reused
		/// buffer.
		/// </summary>
		internal byte[] GetRecordBytes()
		{
			byte[] bytes = new byte[RecordLength];
			Array.Copy(RecordBuffer, bytes, bytes.Length);
			return bytes;
		}

		/// <summary>
		/// Returns the next record's type without consuming it. Collection mode restores
		/// currentIndex and gives None at the end. Raw mode reads two bytes and seeks back, which
		/// needs a seekable stream.
		/// </summary>
		internal RecordType PeekRecordType()
		{
			if (SourceRecord != null)
			{
				int current = SourceRecord.currentIndex;
				BiffRecord record = SourceRecord.MoveNext();
				SourceRecord.currentIndex = current;
				if (record == null)
				{
					return C1.ZenraFen.RecordType.None;
				}
				return record.Type;
			}
			RecordType type = (RecordType)(ushort)(InputStream.ReadByte() + (InputStream.ReadByte() << 8));
			InputStream.Position -= 2;
			return type;
		}

		#region property

		internal RecordType Type
		{
			get
			{
				return (RecordType)RecordType;
			}
		}

		internal short Length
		{
			get
			{
				return RecordLength;
			}
		}
		#endregion

		#region Read
		internal long Position
		{
			get
			{
				return CurrentStream.Position;
			}
			set
			{
				CurrentStream.Position = value;
			}
		}

		/// <summary>
		/// When the current payload is used up, the next record is loaded before the byte is read.
		/// </summary>
		internal byte ReadByte()
		{
			if (Length - this.Position < 1)
				this.LoadNextBlock();
			return (byte)CurrentStream.ReadByte();
		}

		internal byte[] ReadBytes(int length)
		{
			return this.ReadBytesInternal(length, true);
		}

		/// <summary>
		/// Each pass reads at most what is left of the current payload. Asking for 10 bytes with 4
		/// left reads 4, loads the next block, then reads 6. With readContinue false it stops after
		/// the first pass and may return fewer bytes than asked.
		/// </summary>
		internal byte[] ReadBytesInternal(int length, bool readContinue)
		{
			using (MemoryStream stream = new MemoryStream(length))
			{
				byte[] bufferCopy = new byte[System.Math.Min(length, 8224)];
				while (true)
				{
					int readLength = Math.Min(length, RecordLength - (int)this.Position);
					CurrentStream.Read(bufferCopy, 0, readLength);
					stream.Write(bufferCopy, 0, readLength);
					length -= readLength;

					if ((length <= 0) || (readContinue == false)) break;

					this.LoadNextBlock();
				}
				return stream.ToArray();
			}
		}

		/// <summary>
		/// The typed reads go through ReadBytes, so a value split across records is joined, then
		/// decoded little-endian by BinaryReader.
		/// </summary>
		internal Int16 ReadInt16()
		{
			using (MemoryStream ms = new MemoryStream(this.ReadBytes(2)))
			{
				using (BinaryReader br = new BinaryReader(ms))
				{
					return br.ReadInt16();
				}
			}
		}
		internal Int32 ReadInt32()
		{
			using (MemoryStream ms = new MemoryStream(this.ReadBytes(4)))
			{
				using (BinaryReader br = new BinaryReader(ms))
				{
					return br.ReadInt32();
				}
			}
		}
		internal UInt16 ReadUInt16()
		{
			using (MemoryStream ms = new MemoryStream(this.ReadBytes(2)))
			{
				using (BinaryReader br = new BinaryReader(ms))
				{
					return br.ReadUInt16();
				}
			}
		}
		internal UInt32 ReadUInt32()
		{
			using (MemoryStream ms = new MemoryStream(this.ReadBytes(4)))
			{
				using (BinaryReader br = new BinaryReader(ms))
				{
					return br.ReadUInt32();
				}
			}
		}
		internal double ReadDouble()
		{
			using (MemoryStream ms = new MemoryStream(this.ReadBytes(8)))
			{
				using (BinaryReader br = new BinaryReader(ms))
				{
					return br.ReadDouble();
				}
			}
		}
		internal double ReadRkNumber()
		{
			return DecodeRkNumber(this.ReadInt32());
		}
		internal string ReadString()
		{
			return this.ReadStringInternal(null, false, -1);
		}
		/// <summary>
		/// Reads the character count as one byte instead of an Int16.
		/// </summary>
		internal string ReadStringWithFlag(bool bFileEnd)
		{
			return this.ReadStringInternal(null, true, -1);
		}

		internal string ReadStringOfLength(int length)
		{
			return this.ReadStringInternal(null, false, length);
		}
		internal string ReadStringWithContext(Workbook book)
		{
			return this.ReadStringInternal(book, false, -1);
		}
		internal UInt16 ReadWord()
		{
			return this.ReadUInt16();
		}
		/// <summary>
		/// Layout: a character count, then an option byte (bit 0 means UTF-16, bit 2 means an Int32
		/// extension length follows, bit 3 means an Int16 run count follows), then the characters,
		/// 4-byte runs and extension bytes.
		/// </summary>
		private string ReadStringInternal(Workbook book, bool readLengthAsByte, int length)
		{
			if (RecordLength == 0) return string.Empty;
			if (length < 0)
			{
				length = readLengthAsByte ? this.ReadByte() : this.ReadInt16();
				// A zero count at the very end of the payload means there is no option byte left
				// to read.
				if (length == 0 && this.Length == this.Position)
				{
					return string.Empty;
				}
			}
			byte optionFlags = this.ReadByte();
			bool isUnicode = ((optionFlags & 0x01) != 0x00);
			bool bExtend = ((optionFlags & 0x04) == 0x04);
			bool bRichText = ((optionFlags & 0x08) == 0x08);

			int runCount = bRichText ? this.ReadInt16() : 0;
			int extendLength = bExtend ? this.ReadInt32() : 0;

			string res = DecodeString(isUnicode, length);
			#region Read String

			//Current buffer doesn't include all string. So need reload buffer and move the position to valid position.
			if (res.Length < length)
			{
				// The rest of the string sits in the next record, which starts with its own option
				// byte. The recursive call reads that byte with the remaining length: 20
				// characters with 12 read recurses for 8.
				this.LoadNextBlock();
				res += this.ReadStringInternal(book, readLengthAsByte, length - res.Length);
			}
			#endregion

			#region read rich object

			// Without a workbook the run bytes are not read.
			if (runCount > 0 && book != null)
			{
				RtfParser parser = new RtfParser(book);
				for (int i = 0; i < runCount; i++)
				{
					// Each run is two UInt16 values stored as a key and value in FontIndexes.
					parser.FontIndexes.Add(this.ReadUInt16(), this.ReadUInt16());
				}
				parser.PlainText = res;
				res = parser.RtfText;
			}
			#endregion

			if (extendLength > 0)
			{
				this.ReadBytes(extendLength);//discard extend data;
			}
			return res;
		}

		/// <summary>
		/// The byte count is doubled for UTF-16. There is no continuation here, so a short result
		/// tells the caller the string went on into the next record.
		/// </summary>
		internal string DecodeString(bool unicode, Int32 valueLen)
		{
			byte[] bstrValue = this.ReadBytesInternal(unicode ? 2 * valueLen : valueLen, false);
			if (unicode == false)
			{
				return _encoding.GetString(bstrValue);
			}
			else
			{
				return Encoding.Unicode.GetString(bstrValue);
			}
		}

		/// <summary>
		/// Bit 1 set means the upper 30 bits are an integer; otherwise they are the high half of a
		/// double. Bit 0 set divides by 100. For example, 402 gives 100 and 403 gives 1.
		/// </summary>
		internal static double DecodeRkNumber(int v)
		{
			double result = 0;
			if ((v & 2) > 0)
			{
				result = (v >> 2);
			}
			else
			{
				MemoryStream ms = new MemoryStream();
				BinaryWriter bw = new BinaryWriter(ms);
				// Writing zero first makes it the low 4 bytes, so the masked value becomes the
				// high half of the little-endian double.
				bw.Write((int)0);
				//因為是用int來存放的, 為乾淨起見最後兩個 bit 是用來儲存 flag 的, 並沒有用到
				//所以手動加上 clear 2 個 LSB
				bw.Write((int)(v & 0xFFFFFFFC));
				ms.Position = 0;
				BinaryReader br = new BinaryReader(ms);
				result = br.ReadDouble();
			}
			if ((v & 1) > 0)
			{
				result /= 100;
			}
			return result;
		}
		#endregion
	}

	#endregion

	#region BiffWriter
	/// <summary>
	/// Each record must be framed by BeginRecord and EndRecord; the Write methods need an open
	/// RecordWriter.
	/// </summary>
	internal class BiffWriter
	{
		internal Stream OutputStream;
		internal BinaryWriter RecordWriter;
		internal ushort RecordType;
		private static Encoding _encoding;

		static BiffWriter()
		{
			try
			{
				_encoding = Encoding.GetEncoding(1252);
			}
			catch
			{
				_encoding = Encoding.Default;
			}
		}

		internal BiffWriter(Stream stream)
		{
			OutputStream = stream;
		}

		/// <summary>
		/// Starting a record replaces any unfinished buffer, discarding its bytes.
		/// </summary>
		internal void BeginRecord(RecordType type)
		{
			MemoryStream ms = new MemoryStream();
			RecordWriter = new BinaryWriter(ms);
			RecordType = (ushort)type;
		}

		internal void EndRecord()
		{
			MemoryStream ms = (RecordWriter.BaseStream as MemoryStream);
			byte[] buffer = ms.ToArray();
			// Writes the header as type and length, low byte first. Only the low 16 bits of the
			// body length are written.
			OutputStream.WriteByte((byte)(RecordType & 0xFF));
			OutputStream.WriteByte((byte)(RecordType >> 8));
			OutputStream.WriteByte((byte)(buffer.Length & 0xFF));
			OutputStream.WriteByte((byte)(buffer.Length >> 8));
			OutputStream.Write(buffer, 0, buffer.Length);
			RecordWriter = null;
			ms.Dispose();
		}
		internal void WriteByte(byte value)
		{
			RecordWriter.Write(value);
		}
		internal void WriteBytes(byte[] value)
		{
			RecordWriter.Write(value);
		}
		internal void WriteBytesRange(byte[] value, int index, int count)
		{
			RecordWriter.Write(value, index, count);
		}
		internal void WriteInt16(short value)
		{
			RecordWriter.Write(value);
		}
		internal void WriteInt32(int value)
		{
			RecordWriter.Write(value);
		}
		internal void WriteUInt16(ushort value)
		{
			RecordWriter.Write(value);
		}
		internal void WriteUInt32(uint value)
		{
			RecordWriter.Write(value);
		}
		internal void WriteDouble(double value)
		{
			RecordWriter.Write(value);
		}

		internal void WriteString(string value)
		{
			WriteUnicodeString(null, value, false);
		}

		internal void WriteStringWide(string value)
		{
			WriteUnicodeString(null, value, true);
		}

		internal void WriteStringWithContext(Workbook book, string value)
		{
			WriteUnicodeString(book, value, false);
		}

		/// <summary>
		/// RTF input with a workbook becomes plain text plus run pairs. Text is cut to 32767
		/// characters and stored as 8-bit where it round-trips. The flag byte and run count are
		/// repeated at the start of every 8214-byte chunk, and the runs follow the last chunk.
		/// </summary>
		private void WriteUnicodeString(Workbook book, string value, bool bCompress)
		{
			Dictionary<int, int> dicPhonetic = new Dictionary<int, int>();

			if (value.StartsWith("{\\rtf1") && book != null)
			{
				RtfParser rts = new RtfParser(book);
				rts.RtfText = value;
				value = rts.PlainText;
				dicPhonetic = rts.FontIndexes;
			}

			if (value.Length > 32767)
			{
				value = value.Substring(0, 32767);
			}

			bool bWrite = false;
			byte[] bytesUnicode = GetValueToBytes(value, false, out bWrite);

			// Counts data, flag byte and length field, so "abc" in 8-bit with an Int16 length
			// needs 3+1+2=6 bytes.
			int recordLength = bytesUnicode.Length + 1 + (bytesUnicode.Length == 0 ? 0 : bCompress ? 1 : 2);
			int total = (int)RecordWriter.BaseStream.Length + recordLength;

			// If the string header would not fit in the current record, that record is closed and
			// a Continue record begins.
			if (total > 8214)
			{
				this.EndRecord();
				this.BeginRecord(C1.ZenraFen.RecordType.Continue);
			}

			if (bCompress)
			{
				RecordWriter.Write((byte)value.Length);
			}
			else
			{
				RecordWriter.Write((short)value.Length);
			}

			// Maximium length of string content in one record is 8214 bytes.
			int pageSize = 8214;
			// The i == 0 test makes an empty string still write its flag byte.
			for (int i = 0; i < bytesUnicode.Length || i == 0; i += pageSize)
			{
				if (i > 0)
				{
					this.EndRecord();
					this.BeginRecord(C1.ZenraFen.RecordType.Continue);
				}
				int count = System.Math.Min(pageSize, bytesUnicode.Length - i);

				// The flag is 0 for 8-bit data and 1 for UTF-16.
				byte flag = (bWrite ? (byte)(0x00) : (byte)0x01);

				if (dicPhonetic.Count > 0)
				{
					flag |= (0x08);
				}
				RecordWriter.Write(flag);
				if (dicPhonetic.Count > 0)
				{
					RecordWriter.Write((ushort)dicPhonetic.Count);
				}
				RecordWriter.Write(bytesUnicode, i, count);
			}
			if (dicPhonetic.Count > 0)
			{
				foreach (int col in dicPhonetic.Keys)
				{
					RecordWriter.Write((ushort)col);
					RecordWriter.Write((ushort)dicPhonetic[col]);
				}
			}
		}

		/// <summary>
		/// 8-bit is used only when each character's 1252 byte equals its UTF-16 low byte and its
		/// high byte is zero. "é" (E9 00) stays 8-bit, while "€" (AC 20) goes UTF-16. A true
		/// bWriteData means 8-bit.
		/// </summary>
		private static byte[] GetValueToBytes(string value, bool unicode, out bool bWriteData)
		{
			byte[] valueUnicode = Encoding.Unicode.GetBytes(value);
			byte[] valueUS_ASCII = _encoding.GetBytes(value);

			bWriteData = false;
			if (unicode == false && valueUnicode.Length == 2 * valueUS_ASCII.Length)
			{
				bWriteData = true;
				for (int i = 0; i < valueUS_ASCII.Length; i++)
				{
					if (valueUnicode[2 * i] != valueUS_ASCII[i] || valueUnicode[2 * i + 1] != 0)
					{
						bWriteData = false;
						break;
					}
				}
			}

			if (bWriteData == false) return valueUnicode;
			return valueUS_ASCII;
		}

		/// <summary>
		/// True when the value can be stored as 8-bit bytes.
		/// </summary>
		internal static bool CanEncodeAnsi(string value)
		{
			bool unicode;
			GetValueToBytes(value, false, out unicode);
			return unicode;
		}

		/// <summary>
		/// Writes bare bytes with no length or flag, and a true bUnicode forces UTF-16.
		/// </summary>
		internal void WriteEncodedString(string value, bool bUnicode)
		{
			bool unicode;
			byte[] bytes = GetValueToBytes(value, bUnicode, out unicode);
			RecordWriter.Write(bytes, 0, bytes.Length);
		}
	}
	#endregion
	#endregion
}
