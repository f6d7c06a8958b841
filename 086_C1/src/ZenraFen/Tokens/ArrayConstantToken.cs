/*
 * Array constant token: the token itself is an eight-byte placeholder, and its values travel
 * separately through WriteValues and ReadValues. That data is a column-minus-one byte, a
 * row-minus-one word and one typed entry per cell. Values are kept in one row-major list, filled
 * by AddValue from formula text or by ReadValue from a stream. ToString and WriteValue index it by
 * row times ColumnCount plus column, so the list must hold RowCount times ColumnCount entries
 * before either runs.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Tha class of the array constant token.
    /// </summary>
    internal class ArrayConstantToken : RecordTokenBase
    {
        /// <summary>
        /// Row-major cell values: null for empty, double, bool, byte error code or string.
        /// </summary>
        List<object> m_dataList = null;
        int m_rows = 0;
        int m_columns = 0;

        public ArrayConstantToken(Workbook doc)
            : base(doc)
        {
			// The shape is set to 1 by 1 while the list stays empty, so a value has to be added
			// before the token is rendered or written.
			SetArrayType(ParamClass.Array);
            m_dataList = new List<object>();
            this.ColumnCount = 1;
            this.RowCount = 1;
        }

        public int RowCount
        {
            get
            {
                return m_rows;
            }
            set
            {
                m_rows = value;
            }
        }

        public int ColumnCount
        {
            get
            {
                return m_columns;
            }
            set
            {
                m_columns = value;
            }
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.FuncArray;
            }
        }

        public override int TokenSize
        {
            get
            {
                return 8;
            }
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            // The seven bytes after the header carry nothing this class keeps, so they are
            // skipped.
            reader.BaseStream.Position += 7;
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            // A one followed by six zero bytes fills the token out to its eight bytes.
            writer.Write((byte)1);
            for (int i = 0; i < 6; ++i)
                writer.Write((byte)0);
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            for (int i = 0; i < this.RowCount; ++i)
            {
                if (i > 0)
                    builder.Append(';');
                for (int j = 0; j < this.ColumnCount; ++j)
                {
                    if (j > 0)
                        builder.Append(',');
                    // Row-major index: with 2 columns, row 1 column 0 is entry 2, so values
                    // 1,2,3,4 render as {1,2;3,4}.
                    int index = i * this.ColumnCount + j;
                    builder.Append(m_dataList[index]);
                }
            }
            builder.Append("}");
            return builder.ToString();
        }

        public void AddValue(string strData)
        {
            // The order of tests matters. "true"/"false" match in any case, and anything
            // that is a plain number is parsed as a double before the error names are
            // checked. Error names must match exactly.
            if (strData.ToLower().Equals("true"))
                m_dataList.Add(true);
            else if (strData.ToLower().Equals("false"))
                m_dataList.Add(false);
            else if (m_pattern.IsMatch(strData))
                m_dataList.Add(Convert.ToDouble(strData));
            else if (strData.Equals("NULL"))
                m_dataList.Add((byte)0);
            else if (strData.Equals("DIV"))
                m_dataList.Add((byte)7);
            else if (strData.Equals("VALUE"))
                m_dataList.Add((byte)15);
            else if (strData.Equals("REF"))
                m_dataList.Add((byte)23);
            else if (strData.Equals("NAME"))
                m_dataList.Add((byte)29);
            else if (strData.Equals("NUM"))
                m_dataList.Add((byte)36);
            else if (strData.Equals("N/A"))
                m_dataList.Add((byte)42);
            else if (!String.IsNullOrEmpty(strData))
                m_dataList.Add(strData);
            else
                m_dataList.Add(null);
        }

        private int GetDataLength(object obj)
        {
            // Fixed-size entries take a type byte plus eight data bytes. A string takes its type
            // byte plus the encoded length that WriteString measures when given no writer.
            if (obj == null || obj is bool || obj is byte || obj is double)
                return 9;
            else if (obj is string)
                return (1 + WriteString(null, (string)obj));
            return 5;
        }

        int GetADataLength()
        {
            // Three bytes cover the column byte and the row word, and each entry is added to that:
            // two doubles give 3+9+9 = 21.
            int num = 3;
            for (int i = 0; i < m_dataList.Count; ++i)
                num += GetDataLength(m_dataList[i]);
            return num;
        }

        internal void ReadValues(BinaryReader reader)
        {
            // Both dimensions are stored minus one, so a byte 0 and a word 2 mean 1 column and 3
            // rows.
            this.ColumnCount = (int)reader.ReadByte() + 1;
            this.RowCount = (int)reader.ReadUInt16() + 1;
            int num = this.ColumnCount * this.RowCount;
            for (int i = 0; i < num; ++i)
            {
                // Reading stops at the first entry of unknown type, leaving the list shorter than
                // the declared shape.
                if (!ReadValue(i, reader))
                    return;
            }
        }

        internal bool ReadValue(int index, BinaryReader reader)
        {
            object data = null;
            ArrayValueType paType = (ArrayValueType)reader.ReadByte();
            switch (paType)
            {
                case ArrayValueType.Empty:
                    // An empty entry skips its eight data bytes and is added as null.
                    reader.BaseStream.Position += 8;
                    break;
                case ArrayValueType.Double:
                    data = reader.ReadDouble();
                    break;
                case ArrayValueType.String:
                    data = ReadString(reader);
                    break;
                case ArrayValueType.Bool:
                    data = reader.ReadBoolean();
                    // Booleans and error codes use one data byte and seven padding bytes, keeping
                    // every non-string entry at nine bytes.
                    reader.BaseStream.Position += 7;
                    break;
                case ArrayValueType.Error:
                    data = reader.ReadByte();
                    reader.BaseStream.Position += 7;
                    break;
                default:
                    // An unknown type skips four bytes and adds nothing.
                    reader.BaseStream.Position += 4;
                    return false;
            }
            m_dataList.Add(data);
            return true;
        }

        internal void WriteValues(BinaryWriter writer)
        {
            // Each dimension is written minus one, so ColumnCount above 256 or RowCount above
            // 65536 would wrap.
            writer.Write((byte)(this.ColumnCount - 1));
            writer.Write((UInt16)(this.RowCount - 1));
            int num = this.ColumnCount * this.RowCount;
            for (int i = 0; i < num; ++i)
                WriteValue(i, writer);
        }

        internal void WriteValue(int index, BinaryWriter writer)
        {
			object data = m_dataList[index];
            if (data == null)
            {
                // Null is written as a zero type byte and eight zero bytes, the nine-byte size
                // GetDataLength counts.
                writer.Write((byte)0);
                for (int i = 0; i < 8; i++)
                    writer.Write((byte)0);
            }
            else if (data is double)
            {
                writer.Write((byte)1);
                writer.Write((Double)data);
            }
            else if (data is string)
            {
                writer.Write((byte)2);
                // The string goes through a BIFF writer and its bytes are copied in, the
                // counterpart of ReadString.
                WriteString(writer, (string)data);
            }
            else if (data is bool)
            {
                writer.Write((byte)4);
                writer.Write((bool)data);
                for (int i = 0; i < 7; ++i)
                    writer.Write((byte)0);
            }
            else if (data is byte)
            {
                writer.Write((byte)0x10);
                writer.Write((byte)data);
                for (int i = 0; i < 7; ++i)
                    writer.Write((byte)0);
            }
        }

        private string ReadString(BinaryReader reader)
        {
            // The string is read by a BiffReader opened on the same base stream as reader.
            BiffReader orc = new BiffReader(reader.BaseStream, RecordType.Blank);
            return orc.ReadString();
        }

        private int WriteString(BinaryWriter writer, string str)
        {
            // When writer is null, only the length is computed; GetDataLength relies on this to
            // size a string entry without writing.
            int length = 0;
            using (MemoryStream stream = new MemoryStream())
            {
                BiffWriter helper = new BiffWriter(stream);
                helper.BeginRecord(RecordType.Blank);
                helper.WriteEncodedString(str, true);
                helper.EndRecord();
                // The length covers everything the BIFF writer produced for the string, not the
                // character count.
                length = (int)stream.Length;
                if (writer != null)
                    writer.Write(stream.ToArray());
            }

            return length;
        }

        /// <summary>
        /// Accepts plain decimals with an optional sign and exponent, such as 12, -3.5, .5, 7. and
        /// 1e10. Text such as 1,000 or an empty string does not match and falls through to the
        /// later tests in AddValue.
        /// </summary>
        static Regex m_pattern = new Regex(@"^[-+]?([0-9]+\.?[0-9]*|\.[0-9]+)([eE][-+]?[0-9]+)?$", RegexOptions.Singleline);
    }
}
