/*
 * Reads dBase-style table files from a stream. The constructor parses the header and field
 * descriptors, then leaves the stream at the first record. ReadRecords yields records lazily. Each
 * record keeps its raw bytes per field and converts them to a typed value only when indexed, using
 * the reader's field list and UTF-8 encoding. The stream is read forward only, so enumerate
 * ReadRecords once and before calling Dispose.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace C1.FlexMap
{
	internal class DbfReader : IDisposable
	{
		private struct DbfHeader
		{
			public byte Signature;
			public short HeaderLength;
			public int RecordsCount;
			public short RecordLength;
			public IDbfField[] Fields;
		}

		private static class DbfConsts
		{
			/// <summary>
			/// Flag bytes: the first two mark each record as live or deleted, 0x1A ends the data
			/// and 0x0D ends the field descriptor list.
			/// </summary>
			public const byte ValidRecord = 0x20;
			public const byte Deleted = 0x2A;
			public const byte EndOfData = 0x1A;
			public const byte EndOfField = 0x0D;

			/// <summary>
			/// A '?' byte in a logical field, or a trailing '?' in a numeric field, reads as
			/// DBNull.
			/// </summary>
			public const byte BoolDbNull = (byte)'?'; // '?'
			public const char NumericDbNull = '?'; // '?'
		}

		private class DbfField : IDbfField
		{
			public int Ordinal { get; private set; }
			public string Name { get; private set; }
			public DbfType Type { get; private set; }
			public int Length { get; private set; }

			public DbfField(int ordinal, string name, DbfType type, int length)
			{
				Ordinal = ordinal;
				Name = name;
				Type = type;
				Length = length;
			}
		}

		private class DbfRecord : IDbfRecord
		{
			private readonly DbfReader _reader;
			/// <summary>
			/// Raw bytes of one record, indexed by field ordinal.
			/// </summary>
			private readonly byte[][] _data;
			
			public DbfRecord(DbfReader reader, byte[][] data)
			{
				_reader = reader;
				_data = data;
			}

			public IEnumerable<IDbfField> Fields
			{
				get { return _reader.Fields; }
			}

			/// <summary>
			/// Formats the value with invariant culture, so a Numeric 12.5 gives "12.5" whatever
			/// the current culture.
			/// </summary>
			public string GetInvariantString(int ordinal)
			{
				var value = GetValue(ordinal);

				var convertible = value as IConvertible;
				return (convertible != null) ? convertible.ToString(CultureInfo.InvariantCulture) : value.ToString();
			}

			public object this[int index]
			{
				get { return GetValue(index); }
			}

			public object this[string name]
			{
				get { return GetValue(GetOrdinal(name)); }
			}

			/// <summary>
			/// Field types not handled by the switch fall through and return DBNull.
			/// </summary>
			private object GetValue(int index)
			{
				switch (_reader.Fields[index].Type)
				{
					case DbfType.Char:
						return GetString(index).TrimEnd();

					case DbfType.Float:
						try
						{
							var value = GetString(index).Trim();
							// Blank text or text ending in '?' means no value; for example " 3.25"
							// parses to 3.25 and "  ?" gives DBNull.
							return value.Length == 0 || value[value.Length - 1] == DbfConsts.NumericDbNull
									? DBNull.Value
									: (object)Double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
						}
						catch (FormatException ex)
						{
							throw new DbfException("Invalid Float format", ex);
						}

					case DbfType.Numeric:
						try
						{
							var value = GetString(index).Trim();
							return value.Length == 0 || value[value.Length - 1] == DbfConsts.NumericDbNull
								? DBNull.Value
								: (object)Decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
						}
						catch (FormatException ex)
						{
							throw new DbfException("Invalid Numeric format", ex);
						}

					case DbfType.Logical:
						// Only the first byte decides; Y, y, T and t are true, '?' is DBNull and
						// anything else, including 'N' or a space, is false.
						switch (_data[index][0])
						{
							case (byte)'Y':
							case (byte)'y':
							case (byte)'T':
							case (byte)'t':
								return true;

							case DbfConsts.BoolDbNull:
								return DBNull.Value;

							default:
								return false;
						}

					case DbfType.Date:
						try
						{
							var value = GetString(index).Trim();

							if (value == String.Empty)
								return DBNull.Value;

							// Non-blank dates must be exactly eight characters: a four-digit year,
							// a two-digit month and a two-digit day.
							if (value.Length != 8)
								throw new DbfException("Invalid Date format");

							var year = Int32.Parse(value.Substring(0, 4));
							var month = Int32.Parse(value.Substring(4, 2));
							var day = Int32.Parse(value.Substring(6, 2));

							// An out-of-range month or day throws ArgumentOutOfRangeException
							// here, which is rewrapped below.
							return new DateTime(year, month, day);
						}
						catch (FormatException ex)
						{
							throw new DbfException("Invalid Date format", ex);
						}
						catch (ArgumentOutOfRangeException ex)
						{
							throw new DbfException("Invalid Date format", ex);
						}

					case DbfType.Memo:
						throw new DbfException("Memo type is not supported");
				}

				return DBNull.Value;
			}

			private int GetOrdinal(string name)
			{
				if (name == null) throw new ArgumentNullException(nameof(name));

				// Names match case-insensitively, and if names repeat the first field wins.
				var field = _reader.Fields.FirstOrDefault(f => String.Equals(f.Name, name, StringComparison.InvariantCultureIgnoreCase));
				if (field == null) throw new DbfException("Field not found: " + name);

				return field.Ordinal;
			}

			private string GetString(int index)
			{
				return _reader._encoding.GetString(_data[index]);
			}
		}

		private readonly BinaryReader _stream;
		private readonly DbfHeader _header;
		private readonly bool _closeStream;
		private bool _isDisposed;

		public int Version
		{
			// Keeps the low three bits of the signature byte, so both 0x03 and 0x83 give 3.
			get { return _header.Signature & 0x07; }
		}

		public int RecordsCount
		{
			get { return _header.RecordsCount; }
		}

		public IDbfField[] Fields
		{
			get { return _header.Fields; }
		}

		public DbfReader(string fileName)
			: this(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
			// Runs after the chained constructor, so Dispose closes the stream only when this
			// reader opened it from a file name.
			_closeStream = true;
		}

		private readonly Encoding _encoding = Encoding.UTF8;

		public DbfReader(Stream inputStream)
		{
			_stream = new BinaryReader(inputStream);
			_header = ReadHeader(_stream);

			// Fixed 32-byte block plus 32 bytes per field descriptor plus the terminator byte. For
			// example, 3 fields give 129; a HeaderLength of 161 skips 32 more bytes to reach the
			// first record.
			var recordDescriptorLength = 32 + 32 * _header.Fields.Length + 1;
			var remaining = _header.HeaderLength - recordDescriptorLength;
			if (remaining > 0) _stream.ReadBytes(remaining);
		}

		public void Dispose()
		{
			if (_closeStream)
				_stream.Close();

			_isDisposed = true;
		}

		public IEnumerable<IDbfRecord> ReadRecords()
		{
			while (true)
			{
				// Checked on every pass, so disposing the reader mid-enumeration makes the next
				// step throw.
				if (_isDisposed) throw new DbfException("Object is disposed");

				// A fresh array for each record keeps records that were already yielded
				// independent of later reads.
				byte[][] data = new byte[_header.Fields.Length][];

				byte flag;
				try
				{
					while (true)
					{
						flag = _stream.ReadByte();

						if (flag == DbfConsts.ValidRecord)
							break;

						if (flag == DbfConsts.EndOfData)
							yield break;

						if (flag != DbfConsts.Deleted)
							throw new DbfException("Invalid file format");

						// RecordLength includes the flag byte already read, so this skips exactly
						// the body of a deleted record.
						_stream.ReadBytes(_header.RecordLength - 1);
					}

					foreach (var field in _header.Fields)
					{
						// Fields are stored contiguously in descriptor order, and each slice is
						// placed under its ordinal.
						data[field.Ordinal] = _stream.ReadBytes(field.Length);
					}
				}
				catch (EndOfStreamException)
				{
					// Running out of data, even partway through a record, ends the sequence
					// quietly and drops the partial record.
					yield break;
				}
				catch (IOException ex)
				{
					// EndOfStreamException derives from IOException, so it must be caught first;
					// other I/O failures are wrapped.
					throw new DbfException("Failed to read file", ex);
				}

				yield return new DbfRecord(this, data);
			}
		}

		/// <summary>
		/// Consumes exactly the 32-byte fixed header (1+3+4+2+2+2+1+1+12+1+1+2), then reads 32-byte
		/// field descriptors until the terminator.
		/// </summary>
		private static DbfHeader ReadHeader(BinaryReader dataInput)
		{
			var header = new DbfHeader();

			header.Signature = dataInput.ReadByte();

			// Date stamp
			dataInput.ReadByte();
			dataInput.ReadByte();
			dataInput.ReadByte();

			header.RecordsCount = dataInput.ReadInt32();
			header.HeaderLength = dataInput.ReadInt16();
			header.RecordLength = dataInput.ReadInt16();

			// Reserved or Transaction
			dataInput.ReadInt16();

			// Encrypted flag
			dataInput.ReadByte();

			// Reserved for DBase III
			dataInput.ReadByte();
			dataInput.ReadInt32();
			dataInput.ReadInt32();
			dataInput.ReadInt32();

			// Prepared flag for DBase III
			dataInput.ReadByte();

			// Multi-user processing
			dataInput.ReadByte();
			dataInput.ReadInt16();

			var fields = new List<IDbfField>();

			var ordinal = 0;
			while (true)
			{
				var field = ReadField(dataInput, ordinal);
				if (field == null)
					break;

				fields.Add(field);
				ordinal++;
			}

			header.Fields = fields.ToArray();

			return header;
		}

		/// <summary>
		/// Returns null on the 0x0D terminator. Otherwise the byte already read is the first
		/// character of the name, and the rest of the 32-byte descriptor follows.
		/// </summary>
		internal static IDbfField ReadField(BinaryReader reader, int ordinal)
		{
			var flag = reader.ReadByte();

			if (flag == DbfConsts.EndOfField)
				return null;

			var fieldBuffer = new byte[11];

			fieldBuffer[0] = flag;

			// Name
			reader.Read(fieldBuffer, 1, 10);
			// The name ends at the first zero byte of the 11-byte buffer.
			string name = Encoding.ASCII.GetString(fieldBuffer, 0, Array.IndexOf<byte>(fieldBuffer, 0));

			// Data type
			var type = (DbfType)reader.ReadByte();

			// Field data address
			reader.ReadInt32();

			// Field length
			int length = reader.ReadByte();

			// Decimal count
			var decimalCount = reader.ReadByte();
			// For Char fields the decimal-count byte is the high byte of the length, so length
			// 0x2C with decimal count 1 gives 300.
			if (type == DbfType.Char)
				length += decimalCount << 8;

			// Next field offset, NDX, MDX, Multi-user
			reader.ReadBytes(13);

			// Prepared for dBase IV
			reader.ReadByte();

			return new DbfField(ordinal, name, type, length);
		}
	}
}
