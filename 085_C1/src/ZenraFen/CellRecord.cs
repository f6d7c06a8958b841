/*
 * Holds one cell's value, a kind flag and two raw byte payloads. It can build itself from a record
 * in a RecordReader, taking in a following SharedFormula record and String record when present.
 */
using System;

namespace C1.ZenraFen
{
	class CellRecord
	{
		private byte[] _bfmla;
		private byte[] _bfmlaRes;
		internal Workbook Format;
		private FlagsType1 _kind;
		private object _value;

		internal CellRecord(Workbook format)
		{
			this.Format = format;
		}

		internal CellRecord(string text)
		{
			this._value = text;
		}

		internal CellRecord(Workbook format, RecordReader reader)
			: this(format)
		{
			// Each read advances the reader, so the fields must be read in this fixed order;
			// reordering them would shift every later value.
			byte iType = reader.ReadByte();
			reader.ReadByte();
			byte bValue = reader.ReadByte();
			reader.ReadBytes(3);
			ushort exprMarker = reader.ReadUInt16();

			if (exprMarker != 0xFFFF)
			{
				// the result is a number stored in the 8 value bytes
				reader.Seek(6L);
				this._value = reader.ReadDouble();
			}
			else
			{
				// With the 0xFFFF marker the first byte picks the result type, and a type outside
				// 0 to 3 leaves the value null.
				switch (iType)
				{
					case 0x00: // string, stored in the following STRING record
						this._value = string.Empty;
						break;
					case 0x01: // boolean
						this._value = (0x00 != bValue);
						break;
					case 0x02: // error
						this._value = Cell2.FromErrorCode((short)bValue);
						break;
					case 0x03: // empty
						this._value = null;
						break;
				}
			}

			this.SetKind((FlagsType1)reader.ReadInt16());
			reader.ReadInt32();

			// Everything left in the record after the kind and the four skipped bytes becomes the
			// payload.
			int remaining = (int)(reader.GetRecordLength() - reader.GetRecordPosition());
			this._bfmla = reader.ReadBytes(remaining);

			if (reader.PeekRecordType() == BiffRecordType.SharedFormula)
			{
				reader.NextRecord();
				remaining = (int)(reader.GetRecordLength() - reader.GetRecordPosition());
				this._bfmlaRes = reader.ReadBytes(remaining);
			}

			// A string result is filled only from a String record that comes right after the cell
			// or after its SharedFormula record. Without one, the value stays an empty string.
			if (exprMarker == 0xFFFF && iType == 0x00)
			{
				if (reader.PeekRecordType() == BiffRecordType.String)
				{
					reader.NextRecord();
					this._value = reader.ReadString();
				}
			}
		}

		internal byte[] GetPayload()
		{
			return this._bfmla;
		}

		internal void SetPayload(byte[] value)
		{
			this._bfmla = value;
		}

		internal byte[] GetExtra()
		{
			return this._bfmlaRes;
		}

		internal void SetExtra(byte[] value)
		{
			this._bfmlaRes = value;
		}

		internal FlagsType1 GetKind()
		{
			return this._kind;
		}

		internal void SetKind(FlagsType1 value)
		{
			this._kind = value;
		}

		public object GetValue()
		{
			return this._value;
		}

		public void SetValue(object value)
		{
			this._value = value;
		}

		/// <summary>
		/// Returns an empty string for null and for any non-string value, such as a double or a
		/// bool.
		/// </summary>
		public string GetText()
		{
			if (!(this._value is string))
				return string.Empty;

			return (string)this._value; 
		}
		
		internal bool IsFormulaCell()
		{
			return false;
		}

		internal bool IsSharedCell()
		{
			return false;
		}
	}
}
