/*
 * Reads a dBase table from a stream. The constructor parses the 32-byte main header and the
 * 32-byte field descriptors up to their terminator. It then skips any remaining header bytes so
 * that the stream sits at the first record. EnumerateRecords walks the records lazily, skipping
 * deleted ones and stopping at the end marker or at stream end. It yields DbfRecord objects that
 * hold the raw bytes of each field, which are decoded only when an indexer or GetValueAsString is
 * called, using the field types from the shared header.
 */
using C1.FlexMap;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Class used to get user data: field definitions and records of a dBase file.
/// </summary>
internal class DbfReader : IDisposable
{
    /// <summary>
    /// Gets the dBase version number.
    /// </summary>
    public int Version
    {
        // Takes the low three bits of the first header byte; for example, a signature of 0x83
        // gives 3.
        get { return _header.Signature & 7; }
    }

    /// <summary>
    /// Gets the number of records in the file.
    /// </summary>
    public int RecordCount
    {
        // Taken from the header as stored; EnumerateRecords does not consult it and stops on
        // markers or at stream end instead.
        get { return _header.RecordCount; }
    }

    /// <summary>
    /// Gets an object describing the fields in all the records.
    /// </summary>
    public DbfFieldDefinition[] Fields
    {
        get { return _header.FieldDefinitions; }
    }

    /// <summary>
    /// Opens the file read-only while letting other readers share it, and marks the stream as owned
    /// so that Dispose closes it.
    /// </summary>
    public DbfReader(string file) : this(File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
    {
        _shouldCloseStream = true;
    }

    /// <summary>
    /// UTF-8 decodes the field values in DbfRecord; field names in the descriptors are decoded as
    /// ASCII instead.
    /// </summary>
    private readonly Encoding Encoding = Encoding.UTF8;        

    public DbfReader(Stream stream)
    {
        // The header is read during construction, so the stream must be positioned at the file's
        // first byte.
        _reader = new BinaryReader(stream);
        _header = ReadHeader(_reader);
        // Counts the header bytes not yet consumed: the 32-byte main header, 32 bytes per field,
        // and the one descriptor terminator byte already read. For example, HeaderSize 392 with 3
        // fields leaves 392 - 128 - 1 = 263 bytes to skip; a result of 0 or less skips nothing.
        int terminatorCount = _header.HeaderSize - (32 + _header.FieldDefinitions.Length * 32) - 1;
        if (terminatorCount > 0)
        {
            _reader.ReadBytes(terminatorCount);
        }
    }

    /// <summary>
    /// A stream passed in by the caller is left open; in both cases the reader is flagged as
    /// disposed, so enumeration throws on its next record.
    /// </summary>
    public void Dispose()
    {
        if (_shouldCloseStream)
        {
            _reader.Close();
        }
        _isDisposed = true;
    }

    /// <summary>
    /// Read dBase records sequentially from file and return enumerator.
    /// </summary>
    public IEnumerable<IDbfRecord> EnumerateRecords()
    {
        // Lazy iterator: each pass of the loop reads one live record from the current stream
        // position, so other code must not move the stream between items.
        while (true)
        {
            // Checked before every record, so disposing during enumeration throws on the next
            // MoveNext.
            if (_isDisposed)                       
                throw new DbfException("Object is disposed");
            
            byte[][] rawRecord = new byte[_header.FieldDefinitions.Length][];
            try
            {
                // Reads the flag byte that starts each record. HeaderTerminator marks a live
                // record, and DeletedMarker skips the rest of that record (RecordSize minus the
                // flag byte). EndOfFileMarker ends the sequence, and any other value throws.
                while (true)
                {
                    byte control = _reader.ReadByte();
                    if (control == DbfConstants.HeaderTerminator)
                    {
                        break;
                    }
                    if (control == DbfConstants.EndOfFileMarker)
                    {
                        yield break;
                    }
                    if (control != DbfConstants.DeletedMarker)
                    {
                        throw new DbfException("Invalid file format");
                    }
                    _reader.ReadBytes(_header.RecordSize - 1);
                }


                // Field bytes are read in descriptor order, and each field's bytes are stored at
                // that field's Index with exactly its declared Length.
                foreach (var field in _header.FieldDefinitions)
                {
                    rawRecord[field.Index] = _reader.ReadBytes(field.Length);
                }
            }
            catch (EndOfStreamException)
            {
                // A stream that ends partway through a record ends the sequence without error, and
                // the partial record is not yielded.
                yield break;
            }
            catch (IOException ex)
            {
                // Other IO failures are wrapped, so callers see a DbfException with the original
                // exception as its inner exception.
                throw new DbfException("Failed to read file", ex);
            }

            // Yielded after the try block because C# does not allow yield return inside a try
            // block that has a catch clause.
            yield return new DbfRecord(this, rawRecord);
        }
    }

    #region static Read methods

    private static class DbfConstants
    {
        public const byte HeaderTerminator = 0x20;
        public const byte DeletedMarker = 0x2A;
        public const byte EndOfFileMarker = 0x1A;
        public const byte FieldTerminator = 0x0D;
        public const byte QuestionMarkByte = 0x3F;
        public const char QuestionMarkChar = '?';
    }

    /// <summary>
    /// Consumes exactly 32 bytes of main header in file order before the field descriptors; only
    /// the signature, record count, header size and record size are kept.
    /// </summary>
    private static DbfHeader ReadHeader(BinaryReader reader)
    {
        var header = new DbfHeader();
        header.Signature = reader.ReadByte();
        reader.ReadByte(); // year
        reader.ReadByte(); // month
        reader.ReadByte(); // day
        // BinaryReader reads these integers in little-endian byte order.
        header.RecordCount = reader.ReadInt32();
        header.HeaderSize = reader.ReadInt16();
        header.RecordSize = reader.ReadInt16();
        reader.ReadInt16(); // reserved
        reader.ReadByte(); // incomplete transaction
        reader.ReadByte(); // encryption flag
        reader.ReadInt32(); // free record thread
        reader.ReadInt32(); // reserved
        reader.ReadInt32(); // reserved
        reader.ReadByte(); // MDX flag
        reader.ReadByte(); // language driver
        reader.ReadInt16(); // reserved
        header.FieldDefinitions = ReadFieldDescriptors(reader);
        return header;
    }

    internal static DbfFieldDefinition ReadFieldDefinition(BinaryReader reader, int index)
    {
        // A descriptor begins with the first byte of its name; a FieldTerminator byte in that
        // position ends the descriptor list and yields null.
        byte firstByte = reader.ReadByte();
        if (firstByte == DbfConstants.FieldTerminator)
        {
            return null;
        }

        // Names occupy 11 zero-padded bytes, and the text ends at the first zero byte.
        var namebytes = new byte[11];
        namebytes[0] = firstByte;
        reader.Read(namebytes, 1, 10);
        string name = Encoding.ASCII.GetString(namebytes, 0, Array.IndexOf(namebytes, (byte)0));

        var fieldType = (DbfFieldType)reader.ReadByte();

        reader.ReadInt32(); // Field data address, reserved
        int fieldSize = reader.ReadByte();
        byte decimalCount = reader.ReadByte();
        // Character fields keep the high byte of their length in the decimal count byte.

        if (fieldType == DbfFieldType.Character)
        {
            // For example, a length byte of 44 with a decimal count of 1 gives 44 + (1 << 8) = 300
            // bytes.
            fieldSize += decimalCount << 8;
        }
        // Skipping these bytes together with the flag byte below keeps each descriptor at 32
        // bytes, so the next read starts at the next descriptor.
        reader.ReadBytes(13); // reserved

        reader.ReadByte(); // index field flag

        // index is the descriptor's position, later used to place this field's bytes in a record's
        // raw array.
        return new DbfField(index, name, fieldType, fieldSize);
    }

    private static DbfFieldDefinition[] ReadFieldDescriptors(BinaryReader reader)
    {
        var result = new List<DbfFieldDefinition>();
        // There is no upper bound; descriptors are read until ReadFieldDefinition meets the
        // terminator byte.
        for (int index = 0; ; index++)
        {
            DbfFieldDefinition field = ReadFieldDefinition(reader, index);
            if (field == null)
                break;
            result.Add(field);
        }
        return result.ToArray();
    }

    private class DbfField : DbfFieldDefinition
    {
        public DbfField(int index, string name, DbfFieldType fieldType, int length)
        {
            Index = index;
            Name = name;
            FieldType = fieldType;
            Length = length;
        }

        public int Index { get; private set; }

        public string Name { get; private set; }

        public DbfFieldType FieldType { get; private set; }

        public int Length { get; private set; }
    }

    /// <summary>
    /// Holds one record's raw field bytes plus a link back to the reader for field types and text
    /// decoding; nothing is parsed until a value is requested.
    /// </summary>
    private class DbfRecord : IDbfRecord
    {
        private readonly DbfReader _shapeFile;
        private readonly byte[][] _rawRecord;

        public DbfRecord(DbfReader shapeFile, byte[][] rawRecord)            
        {
            _shapeFile = shapeFile;
            _rawRecord = rawRecord;
        }

        public IEnumerable<DbfFieldDefinition> Fields
        {
            get { return _shapeFile.Fields; }
        }

        public string GetValueAsString(int fieldIndex)
        {
            object value = GetValue(fieldIndex);
            var val = value as IConvertible;
            // IConvertible values are formatted with the invariant culture, so a double prints
            // with a period as its decimal separator whatever the current culture is.
            return val == null ? value.ToString() : val.ToString(CultureInfo.InvariantCulture);
        }

        public object this[int index]
        {
            get
            {
                return GetValue(index);
            }
        }

        public object this[string name]
        {
            get
            {
                int index = GetFieldIndex(name);
                return GetValue(index);
            }
        }

        private object GetValue(int index)
        {
            switch (_shapeFile.Fields[index].FieldType)
            {
                case DbfFieldType.Character:
                    // Character values drop trailing padding spaces but keep any leading ones.
                    return GetString(index).TrimEnd();
                
                case DbfFieldType.Float:
                    try
                    {
                        string s = GetString(index).Trim();
                        // A blank field, or one ending in the question mark filler, means no value
                        // and gives DBNull. Otherwise a Float parses to double and a Number
                        // (below) to decimal, both with the invariant culture.
                        return s.Length == 0 || s[s.Length - 1] == DbfConstants.QuestionMarkChar
                                   ? DBNull.Value
                                   : (object) double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                    catch (FormatException ex)
                    {
                        throw new DbfException("Invalid Float format", ex);
                    }
                
                case DbfFieldType.Number:
                    try
                    {
                        string s = GetString(index).Trim();
                        return s.Length == 0 || s[s.Length - 1] == DbfConstants.QuestionMarkChar
                                   ? DBNull.Value
                                   : (object) decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                    catch (FormatException ex)
                    {
                        throw new DbfException("Invalid Numeric format", ex);
                    }

                case DbfFieldType.Logical:
                    // Only the first byte matters. Y or T in either case gives true, N or F gives
                    // false, and ? gives DBNull. Any other byte, such as a blank, is treated as
                    // false.
                    switch ((char) this._rawRecord[index][0])
                    {
                        case 'y':
                        case 'Y':
                        case 't':
                        case 'T':
                            return true;
                        case 'n':
                        case 'N':
                        case 'f':
                        case 'F':
                            return false;
                        case DbfConstants.QuestionMarkChar:
                            return DBNull.Value;
                        default:
                            return false;
                    }

                case DbfFieldType.Date:
                    try
                    {
                        string s = GetString(index).Trim();
                        // A blank date gives DBNull; otherwise exactly eight characters are
                        // required, split as four for the year, two for the month and two for the
                        // day.
                        if (s == string.Empty)
                        {
                            return DBNull.Value;
                        }
                        if (s.Length != 8)
                        {
                            throw new DbfException("Invalid Date format");
                        }
                        int year = int.Parse(s.Substring(0, 4));
                        int month = int.Parse(s.Substring(4, 2));
                        int day = int.Parse(s.Substring(6, 2));
                        // An impossible month or day makes DateTime throw
                        // ArgumentOutOfRangeException, which is wrapped below in the same way as a
                        // parse failure.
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

                case DbfFieldType.Memo:
                    // Memo fields always throw on access, even though their raw bytes were read
                    // with the record.
                    throw new DbfException("Memo type is not supported");

                default:
                    // Field types not listed above read as DBNull rather than failing.
                    return DBNull.Value;
            }
        }

        private int GetFieldIndex(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            // Matches names ignoring case under invariant rules; when names are duplicated, the
            // first field in descriptor order wins. A null name throws ArgumentNullException and
            // an unknown name throws DbfException.
            var fieldInfo = _shapeFile.Fields.FirstOrDefault(f => String.Equals(f.Name, name, StringComparison.InvariantCultureIgnoreCase));
            if (fieldInfo == null)
                throw new DbfException("Field not found: " + name);
            return fieldInfo.Index;
        }

        private string GetString(int index)
        {
            // Decodes the stored bytes, padding included, with the reader's UTF-8 encoding;
            // callers trim as their field type requires.
            return _shapeFile.Encoding.GetString(_rawRecord[index]);
        }
    }
    #endregion static Read methods
    #region private fields

    private readonly BinaryReader _reader;
    private readonly DbfHeader _header;
    private readonly bool _shouldCloseStream;
    /// <summary>
    /// Set by Dispose and checked by EnumerateRecords before each record.
    /// </summary>
    private bool _isDisposed;

    #endregion

    /// <summary>
    /// Filled once by ReadHeader and held in a readonly field, so its values do not change after
    /// construction.
    /// </summary>
    private struct DbfHeader
    {
        public byte Signature;
        public short HeaderSize;
        public int RecordCount;
        public short RecordSize;
        public DbfFieldDefinition[] FieldDefinitions;
    }
}
