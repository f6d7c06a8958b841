using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

#if WINDOWS_UWP
namespace C1.Xaml.Excel.Tokens
#else
namespace C1.ZenraFen.Tokens
#endif
{
    internal abstract class OperandToken : Token
    { 
        public OperandToken(C1XLBook book)
            : base(book)
        { 
        }
    }

    /// <summary>
    /// Constant array operand. The token itself holds only reserved bytes; the values are read and
    /// written separately through ReadValues and WriteValues, with a column byte, a row word and
    /// one entry per cell.
    /// </summary>
    internal class ArrayToken : OperandToken
    {
        private List<object> _list;

        public ArrayToken(C1XLBook book)
            : base(book)
        {
            ParamClass = ParamClassType.Array;
            _list = new List<object>();
            Columns = 1;
            Rows = 1;
        }

        public int Rows { get; set; }
        public int Columns { get; set; }

        public override TokenType Identifier
        {
            get { return TokenType.Array; }
        }

        public override int Length
        {
            get { return 8; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            // Skips the 7 reserved bytes so the token totals the 8 bytes reported by Length.
            br.BaseStream.Position += 7; //reserved
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            // The first reserved byte is written as 1 and the other six as 0, giving 1 + 1 + 6 = 8
            // bytes with the token byte.
            bw.Write((byte)1); //reserved
            for (int i = 0; i < 6; i++)
            {
                bw.Write((byte)0); //reserved
            }
        }

        private static Regex _rxNumeric = new Regex(@"^-?(\d+|\d*\.\d+)$", RegexOptions.Singleline);

        /// <summary>
        /// Rows are separated by ';' and columns by ','; for example, 2 rows of 2 give "{1,2;3,4}".
        /// It expects Rows * Columns entries in the list.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            for (int i = 0; i < Rows; i++)
            {
                if (i > 0)
                {
                    sb.Append(';');
                }
                for (int j = 0; j < Columns; j++)
                {
                    if (j > 0)
                    {
                        sb.Append(',');
                    }
                    var index = i * Columns + j;
                    // A null entry, stored for empty text, appends nothing; an error code is written
                    // as its error text, as an error constant is.
                    var value = _list[index];
                    sb.Append(value is byte ? XLCell.GetErrorValue((byte)value).Message : value);
                }
            }
            sb.Append("}");

            return sb.ToString();
        }

        public void Add(string text)
        {
            // The checks run in order, so "TRUE" becomes a boolean before the numeric or error
            // checks are tried.
            if (text.ToLower().Equals("true"))
            {
                _list.Add(true);
            }
            else if (text.ToLower().Equals("false"))
            {
                _list.Add(false);
            }
            else if (_rxNumeric.IsMatch(text))
            {
                _list.Add(Convert.ToDouble(text, System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (text.Equals("NULL"))
            {
                // Error names are kept as byte codes, which WriteValue later emits as error
                // entries; here the exact upper-case names without '#' or '!' match, and the error
                // texts further down.
                _list.Add((byte)0);
            }
            else if (text.Equals("DIV"))
            {
                _list.Add((byte)7);
            }
            else if (text.Equals("VALUE"))
            {
                _list.Add((byte)15);
            }
            else if (text.Equals("REF"))
            {
                _list.Add((byte)23);
            }
            else if (text.Equals("NAME"))
            {
                _list.Add((byte)29);
            }
            else if (text.Equals("NUM"))
            {
                _list.Add((byte)36);
            }
            else if (text.Equals("N/A"))
            {
                _list.Add((byte)42);
            }
            else if (text.StartsWith("#"))
            {
                // An error written as ToString writes it, such as #DIV/0!.
                _list.Add(XLCell.GetErrorCode(new Exception(text)));
            }
            else if(!String.IsNullOrEmpty(text))
            {
                _list.Add(text);
            }
            else
            {
                _list.Add(null);
            }
        }

        /// <summary>
        /// Encoded size of one entry: 1 type byte plus 8 data bytes for empty, bool, error and
        /// number, or 1 plus the encoded text for strings.
        /// </summary>
        private int GetLength(object obj)
        {
            if (obj == null || obj is bool || obj is byte || obj is double)
            {
                return 9;
            }

            if (obj is string)
            {
                // Passing a null writer makes WriteText measure the text without writing it.
                return 1 + WriteText(null, (string)obj);
            }

            return 5;  // error
        }

        private int ExtraLength
        {
            get
            {
                // The 3 bytes are the column byte and the row word written by WriteValues.
                int result = 3;
                for (int i = 0; i < _list.Count; i++)
                {
                    result += GetLength(_list[i]);
                }
                return result;
            }
        }

        internal void ReadValues(BinaryReader br)
        {
            // Both counts are stored minus one, so a column byte of 0 means one column and a row
            // word of 2 means three rows.
            this.Columns = br.ReadByte() + 1;
            this.Rows = br.ReadUInt16() + 1;
            int count = this.Columns * this.Rows;
            for (int i = 0; i < count; i++)
            {
                // Reading stops at the first unknown value type, leaving the list shorter than
                // Rows * Columns.
                if (!ReadValue(i, br))
                {
                    break;
                }

            }
        }

        internal bool ReadValue(int index, BinaryReader br)
        {
            object obj = null;
            var valueType = (ArrayValuesType)br.ReadByte();
            switch (valueType)
            {
                case ArrayValuesType.Empty:
                    // An empty entry skips its 8 data bytes and still adds a null, keeping list
                    // positions aligned with cells.
                    br.BaseStream.Position += 8;
                    break;
                case ArrayValuesType.Floating:
                    obj = br.ReadDouble();
                    break;
                case ArrayValuesType.String:
                    obj = ReadText(br);
                    break;
                case ArrayValuesType.Boolean:
                    obj = br.ReadBoolean();
                    br.BaseStream.Position += 7;
                    break;
                case ArrayValuesType.Error:
                    obj = br.ReadByte();
                    br.BaseStream.Position += 7;
                    break;
                default:
                    br.BaseStream.Position += 4;
                    return false;
            }

            _list.Add(obj);
            return true;
        }

        internal void WriteValues(BinaryWriter bw)
        {
            // The counts are written minus one to match ReadValues; this needs Columns and Rows to
            // be at least 1.
            bw.Write((byte)(this.Columns - 1));
            bw.Write((ushort)(this.Rows - 1));
            int count = this.Columns * this.Rows;
            for (int i = 0; i < count; i++)
            {
                WriteValue(i, bw);
            }
        }

        /// <summary>
        /// Each entry starts with a type byte: 0 empty, 1 number, 2 string, 4 boolean, 16 error.
        /// Fixed-size kinds are padded to 8 data bytes.
        /// </summary>
        internal void WriteValue(int index, BinaryWriter bw)
        {
            var value = _list[index];
            if (value == null)
            {
                bw.Write((byte)0);
                for (int j = 0; j < 8; j++)
                {
                    bw.Write((byte)0);
                }
            }
            else if (value is double)
            {
                bw.Write((byte)1);
                bw.Write((double)value);
            }
            else if (value is string)
            {
                bw.Write((byte)2);
                WriteText(bw, (string)value);
            }
            else if (value is bool)
            {
                bw.Write((byte)4);
                bw.Write((bool)value);
                for (int j = 0; j < 7; j++)
                {
                    bw.Write((byte)0);
                }
            }
            else if (value is byte)
            {
                bw.Write((byte)16);
                bw.Write((byte)value);
                for (int j = 0; j < 7; j++)
                {
                    bw.Write((byte)0);
                }
            }
        }


        private string ReadText(BinaryReader br)
        {
            BiffReader reader = new BiffReader(br.BaseStream, BiffCode.BLANK);
            return reader.ReadString();
        }

        /// <summary>
        /// Encodes the text into a scratch stream and returns its byte count. With a null writer
        /// only the length is computed, which is how GetLength uses it.
        /// </summary>
        private int WriteText(BinaryWriter bw, string text)
        {
            int result = 0;

            using (MemoryStream ms = new MemoryStream())
            {
                BiffWriter biff = new BiffWriter(ms, -1L);
                biff.Open(BiffCode.BLANK);
                biff.WriteText(text, true);
                biff.Close();

                result = (int)ms.Length;

                if (bw != null)
                {
                    bw.Write(ms.ToArray());
                }
            }

            return result;
        }

    }
}
