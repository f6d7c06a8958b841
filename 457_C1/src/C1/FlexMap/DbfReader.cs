/*
 * Reads dBASE-style table files one row at a time. The constructor parses the fixed header and the
 * field descriptors, then positions the stream at the first record. ReadRecords lazily yields one
 * record per valid row, copying each field's raw bytes into an array indexed by field ordinal. A
 * record converts its bytes to typed values only when a field is read, using the reader's Fields
 * and UTF-8 encoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace C1.FlexMap
{
	using System.Diagnostics.CodeAnalysis;

	internal class DbfReader : IDisposable
	{
		/// <summary>
		/// Parsed header values; Fields is ordered by ordinal, which is the order the descriptors
		/// appear and the order field bytes follow in each record.
		/// </summary>
		private struct DbfHeader
		{
			public byte Signature;
			public Int16 HeaderLength;
			public int RecordsCount;
			public Int16 RecordLength;
			public IDbfField[] Fields;
		}

		private readonly BinaryReader _stream;
		private readonly DbfHeader _header;
		/// <summary>
		/// True only when this reader opened the file itself, so Dispose never closes a stream the
		/// caller passed in.
		/// </summary>
		private readonly bool _closeStream;
		/// <summary>
		/// Checked before each record in ReadRecords, so an enumeration already in progress throws
		/// once Dispose has run.
		/// </summary>
		private bool _isDisposed;
		private readonly Encoding _encoding = Encoding.UTF8;

		public int Version
		{
			// Keeps only the low three bits of the signature byte.
			get { return _header.Signature & 0x7; }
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
			_closeStream = true;
		}

		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
		public DbfReader(Stream inputStream)
		{
			_stream = new BinaryReader(inputStream);

			_header = ReadHeader(_stream);

			// skip UPADATE FLAG, data starts from RECORD 1
			var recordIntroOffset = _header.HeaderLength - (32 + (32 * _header.Fields.Length)) - 1;
			// The bytes already read are 32 fixed header bytes, 32 per field descriptor and the
			// 1-byte terminator; any rest up to HeaderLength is skipped. With 3 fields and
			// HeaderLength 392, 392 - 128 - 1 = 263 bytes are skipped; with HeaderLength 129
			// nothing is.
			if (recordIntroOffset > 0)
			{
				_stream.ReadBytes(recordIntroOffset);
			}
		}

		public void Dispose()
		{
			if (_closeStream)
			{
				_stream.Close();
			}
			_isDisposed = true;
		}

		/// <summary>
		/// Each record starts with ValidRecord or Deleted, EndOfData ends the record area,
		/// EndOfField ends the descriptor list, and '?' marks a null logical or numeric value.
		/// </summary>
		private static class DbfConsts
		{
			public const byte ValidRecord = 0x20;
			public const byte Deleted = 0x2a;
			public const byte EndOfData = 0x1a;
			public const byte EndOfField = 0x0d;
			public const byte BoolDbNull = 0x3f; // ?
			public const char NumericDbNull = '?';
		}

		/// <summary>
		/// Lazy iterator that shares the reader's stream position: nothing is read until
		/// enumeration starts, and a second enumeration resumes from the current stream position,
		/// not from the first record.
		/// </summary>
		public IEnumerable<IDbfRecord> ReadRecords()
		{
			while (true)
			{
				if (_isDisposed)
					throw new DbfException("Object is disposed");

				var data = new byte[_header.Fields.Length][];
				try
				{
					while (true)
					{
						// BinaryReader.ReadByte throws EndOfStreamException at end of stream
						// instead of returning -1, so that case is handled by the catch below.
						var recordIntroType = _stream.ReadByte();
						if (recordIntroType == DbfConsts.ValidRecord)
							break;
						if (recordIntroType == DbfConsts.EndOfData)
							yield break;
						// RecordLength includes the intro byte already consumed, hence the minus
						// one when skipping a deleted row.
						if (recordIntroType == DbfConsts.Deleted)
						{
							// skip
							_stream.ReadBytes(_header.RecordLength - 1);
							continue;
						}

						throw new DbfException("Invalid file format");
					}

					foreach (var field in _header.Fields)
						data[field.Ordinal] = _stream.ReadBytes(field.Length);
				}
				catch (EndOfStreamException)
				{
					// A stream that ends mid-record ends the sequence without yielding the partial
					// record.
					yield break;
				}
				catch (IOException ex)
				{
					throw new DbfException("Failed to read file", ex);
				}

				yield return new DbfRecord(this, data);
			}
		}

		private class DbfField : IDbfField
		{
			public int Ordinal { get; private set; }
			public string Name { get; private set; }
			public DbfType Type { get; private set; }
			public int Length { get; private set; }

			public DbfField( int ordinal, string name, DbfType type, int length )
			{
				Ordinal = ordinal;
				Name = name;
				Type = type;
				Length = length;
			}
		}

		/// <summary>
		/// Holds one row's raw field bytes and decodes them on every access; nothing is cached.
		/// </summary>
		private class DbfRecord : IDbfRecord
		{
			private readonly DbfReader _reader;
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
			/// Returns culture invariant string representation of field value.
			/// </summary>
			/// <param name="ordinal">Field ordinal.</param>
			/// <returns>String invariantly representing field value.</returns>
			public string GetInvariantString(int ordinal)
			{
				var value = GetValue(ordinal);
				var convertible = value as IConvertible;
				// IConvertible values such as double, decimal and DateTime are formatted with the
				// invariant culture; DBNull is IConvertible too and yields an empty string.
				return convertible == null ? value.ToString() : convertible.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			public object this[int index]
			{
				get { return GetValue(index); }
			}

			public object this[string name]
			{
				get { return GetValue(GetOrdinal(name)); }
			}

			private object GetValue(int index)
			{
				switch (_reader.Fields[index].Type)
				{
					case DbfType.Char:
						return GetString(index).TrimEnd();
					case DbfType.Logical:
						{
							// Only the first byte decides: Y, y, T or t give true, '?' gives
							// DBNull, and any other byte, including N or F, gives false.
							var ch = (char)_data[index][0];
							switch (ch)
							{
								case 'Y':
								case 'y':
								case 'T':
								case 't':
									return true;
								case (char)DbfConsts.BoolDbNull:
									return DBNull.Value;
							}
							return false;
						}
					case DbfType.Date:
						{
							try
							{
								// Expects eight digits: year in the first four, month in the next
								// two, day in the last two. An all-blank field is DBNull.
								var dateStr = GetString(index).Trim();
								if (dateStr == string.Empty)
									return DBNull.Value;
								if (dateStr.Length != 8)
									throw new DbfException("Invalid Date format");

								var y = int.Parse(dateStr.Substring(0, 4));
								var m = int.Parse(dateStr.Substring(4, 2));
								var d = int.Parse(dateStr.Substring(6, 2));

								// A month of 13 or a day past the month's end makes DateTime throw
								// ArgumentOutOfRangeException, which is rethrown below as a
								// DbfException.
								return new DateTime(y, m, d);
							}
							catch (FormatException ex)
							{
								throw new DbfException("Invalid Date format", ex);
							}
							catch (ArgumentOutOfRangeException ex)
							{
								throw new DbfException("Invalid Date format", ex);
							}
						}
					case DbfType.Float:
						{
							try
							{
								var floatString = GetString(index).Trim();
								// A blank field or one ending in '?' is DBNull. Otherwise the text
								// is parsed with invariant culture, so ' 12.50' gives 12.5 and
								// NumberStyles.Float also accepts '1.5E3' as 1500.
								return floatString.Length == 0 || floatString[floatString.Length - 1] == DbfConsts.NumericDbNull
									? DBNull.Value
									: (object)double.Parse(floatString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
							}
							catch (FormatException ex)
							{
								throw new DbfException("Invalid Float format", ex);
							}
						}
					case DbfType.Numeric:
						{
							try
							{
								var floatString = GetString(index).Trim();
								// Same rule as Float, but parsed to decimal, so a value such as
								// 0.10 keeps its digits exactly.
								return (floatString.Length == 0 || floatString[floatString.Length - 1] == DbfConsts.NumericDbNull)
									? DBNull.Value
									: (object)decimal.Parse(floatString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
							}
							catch (FormatException ex)
							{
								throw new DbfException("Invalid Numeric format", ex);
							}
						}
					case DbfType.Memo:
						throw new DbfException("Memo type is not supported");
					default:
						return DBNull.Value;
				}
			}

			private int GetOrdinal(string name)
			{
				if (name == null)
					throw new ArgumentNullException("name");

				// Case-insensitive match; if two fields share a name, the one with the lower
				// ordinal wins.
				var field = _reader.Fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.InvariantCultureIgnoreCase));
				if (field == null)
					throw new DbfException("Field not found: " + name);

				return field.Ordinal;
			}

			private string GetString(int index)
			{
				return _reader._encoding.GetString(_data[index]);
			}
		}

		/// <summary>
		/// Reads the 32-byte fixed header, keeping only the signature, record count, header length
		/// and record length, then reads field descriptors until the terminator byte.
		/// </summary>
		private static DbfHeader ReadHeader(BinaryReader dataInput)
		{
			var header = new DbfHeader();

			header.Signature = dataInput.ReadByte();
			dataInput.ReadByte(); dataInput.ReadByte(); dataInput.ReadByte();
			header.RecordsCount = dataInput.ReadInt32();
			header.HeaderLength = dataInput.ReadInt16();
			header.RecordLength = dataInput.ReadInt16();
			dataInput.ReadInt16();
			dataInput.ReadByte();
			dataInput.ReadByte();
			dataInput.ReadInt32(); dataInput.ReadInt32(); dataInput.ReadInt32(); dataInput.ReadByte(); dataInput.ReadByte();
			dataInput.ReadInt16();

			var fields = new List<IDbfField>();
			var ordinal = 0;
			while (true)
			{
				var field = ReadField(dataInput, ordinal);
				if (field == null)
				{
					// we read whole header
					break;
				}

				fields.Add(field);
				ordinal++;
			}

			header.Fields = fields.ToArray();

			return header;
		}

		/// <summary>
		/// Each descriptor takes 32 bytes: 11 name, 1 type, 4 skipped, 1 length, 1 decimal count
		/// and 14 skipped. Its first byte also serves as the end-of-list check.
		/// </summary>
		internal static IDbfField ReadField(BinaryReader reader, int ordinal)
		{
			var firstByte = reader.ReadByte();
			if (firstByte == DbfConsts.EndOfField)
			{
				return null; // we read whole header
			}

			var name = new byte[11];
			name[0] = firstByte;

			reader.Read(name, 1, 10); //name

			// The name ends at the first zero byte in the 11-byte buffer.
			var nameString = Encoding.ASCII.GetString(name, 0, Array.IndexOf<byte>(name, 0));
			var type = (DbfType)reader.ReadByte(); //type
			reader.ReadInt32();
			int length = reader.ReadByte(); //length
			var decimalCount = reader.ReadByte(); //decimal length              

			if (type == DbfType.Char)
			{
				// For Char fields the decimal-count byte acts as the high byte of the length:
				// length 16 with count 1 gives 16 + 256 = 272 bytes.
				length = length + (decimalCount << 8);
			}

			reader.ReadBytes(13); //reserved bytes
			reader.ReadByte(); // MDX field flag

			return new DbfField(ordinal, nameString, type, length);
		}
	}
}
