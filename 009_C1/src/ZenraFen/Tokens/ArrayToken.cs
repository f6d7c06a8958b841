/*
 * Holds an inline array constant as a grid of values kept row by row in one list, each entry being
 * null, a boolean, a double, a string or an error code. The token itself writes only an identifier
 * and seven placeholder bytes. The values travel separately through ReadValues and WriteValues,
 * and ExtraLength reports their size. Add fills the grid from parsed text, and ToString renders it
 * in braces, with commas between columns and semicolons between rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents an array operand ptg.
	/// </summary>
	internal class ArrayToken : OperandToken
	{
		#region Static Members
        /// <summary>
        /// This pattern only checks that the text contains a run of digits, minus signs or dots.
        /// The TryParse that follows decides whether the text is a number.
        /// </summary>
        private static Regex _numberPattern = new Regex(@"([-0-9.]+)", RegexOptions.Singleline);

        #endregion

        private List<object> _store;
		private int _rowCount;
		private int _columnCount;


        public ArrayToken(C1XLBook book)
            : base(book)
        {
			// A new array starts as one row by one column with an empty store, so Rows × Columns
			// can exceed the stored count until values are added.
			this.ParamClass = ParamClassType.Array;
			_store = new List<object>();
			this.Columns = 1;
			this.Rows = 1;
        }

		#region public methods

		public int Rows
		{
			get
			{
				return _rowCount;
			}
			set
			{
				_rowCount = value;
			}
		}


		public int Columns
		{
			get
			{
				return _columnCount;
			}
			set
			{
				_columnCount = value;
			}
		}


        public override TokenType Identifier
        {
            get
            {
                return TokenType.Array;
            }
        }


        public override int Length
        {
			get
			{
                return 8;
			}
		}


        public override void Read(BinaryReader br)
		{
			base.Read (br);
			// Skips the seven bytes that Write emits after the identifier. ReadValues reads the
			// values themselves.
			br.BaseStream.Position += 7;
		}


        public override void Write(BinaryWriter bw)
        {
			base.Write (bw);
			// Length counts these seven bytes, a 1 followed by six zeros, after the identifier.
			bw.Write ((byte)1);
			for (int i = 0; i < 6; i++)
            {
                bw.Write ((byte)0 );
			}
		}

		public override string ToString()
		{
			
			StringBuilder rtn = new StringBuilder();

            rtn.Append("{");

            for (int i = 0; i < Rows; i++)
            {
                if (i > 0)
                {
                    rtn.Append(';');
                }
                for (int j = 0; j < Columns; j++)
                {
                    if (j > 0)
                    {
                        rtn.Append(',');
                    }
                    // The grid is row-major: in a 2 × 3 array the entry at row 1, column 2 is
                    // index 1 × 3 + 2 = 5, and the whole grid prints as {a,b,c;d,e,f}.
                    int index = i * Columns + j;
                    // An error code is written as its error text, as an error constant is.
                    object value = _store[index];
                    rtn.Append(value is byte ? XLCell.GetErrorValue((byte)value).Message : value);
                }
            }

            rtn.Append("}");

            return rtn.ToString();
		}

		#endregion

		#region public methods

        /// <summary>
        /// The order of the checks matters. Boolean words come first, then anything the number
        /// pattern matches that parses as a number, then the error names and the error texts (such
        /// as #DIV/0!), each mapped to its error byte. Other non-empty
        /// text is kept as a string, and empty or null input stores null. Null text throws at
        /// ToLower.
        /// </summary>
        public void Add(string text)
        {
            double number;
            // Only the boolean words are compared without regard to case. The error names below
            // must match exactly, so "div" falls through and is stored as text.
            if (text.ToLower().Equals("true"))
            {
                this._store.Add(true);
            }
            else if (text.ToLower().Equals("false"))
            {
                this._store.Add(false);
            }
            else if (_numberPattern.IsMatch(text) && double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number))
            {
                // With thousands separators allowed and the invariant culture, "1,000" stores 1000
                // and so does "1e3". A lone "-" matches the pattern but fails to parse, so it goes
                // on down the chain.
                this._store.Add(number);
            }
            else if (text.Equals("NULL"))
            {
                this._store.Add((byte)0x00);
            }
            else if (text.Equals("DIV"))
            {
                this._store.Add((byte)0x07);
            }
            else if (text.Equals("VALUE"))
            {
                this._store.Add((byte)0x0F);
            }
            else if (text.Equals("REF"))
            {
                this._store.Add((byte)0x17);
            }
            else if (text.Equals("NAME"))
            {
                this._store.Add((byte)0x1D);
            }
            else if (text.Equals("NUM"))
            {
                this._store.Add((byte)0x24);
            }
            else if (text.Equals("N/A"))
            {
                this._store.Add((byte)0x2A);
            }
            else if (text.StartsWith("#"))
            {
                // An error written as ToString writes it, such as #DIV/0!.
                this._store.Add(XLCell.GetErrorCode(new Exception(text)));
            }
            else if (!string.IsNullOrEmpty(text))
            {
                this._store.Add(text);
            }
            else
            {
                _store.Add(null);
            }

        }
        private int ValueLength(object val)
        {
            if (val == null || val is bool || val is byte || val is double)
            {
                // A flag byte plus eight data bytes, which matches what WriteValue writes for
                // these kinds.
                return 9;
            }
            else if (val is string)
            {
                // A string costs its flag byte plus whatever WriteString measures in a dry run
                // with no writer.
                return 1 + WriteString(null, (string)val);
            }
            return 5;
        }

		private int ExtraLength
		{
			get
			{
				// The 3 covers the header that WriteValues writes first: one byte for columns − 1
				// and two bytes for rows − 1. Two numbers and an empty entry give 3 + 9 + 9 + 9 =
				// 30.
				int length = 3;
				for (int i = 0; i < _store.Count; i++)
				{
                    length += ValueLength(_store[i]);
				}
				return length;

			}
		}
		
		#endregion

		#region ** internal methods

		internal void ReadValues(BinaryReader br)
		{
			// Both counts are stored minus one, so a column byte of 2 and a row word of 1 give a 3
			// × 2 grid of 6 values.
			this._columnCount = br.ReadByte () + 1;
			this._rowCount = br.ReadUInt16 () + 1;
			int count = _columnCount * _rowCount;
			for (int i = 0; i < count; i++)
			{
				// Reading stops at the first entry with an unknown flag, so the store can end up
				// shorter than Rows × Columns.
				if (!ReadValue (i, br))
				{
					break;
				}
			}
		}


        internal bool ReadValue(int index, BinaryReader br)
        {
			object item = null;
            byte flags = br.ReadByte();
            ArrayValuesType avt = (ArrayValuesType)flags;
            switch (avt)
            {
                case ArrayValuesType.Empty:
                    // Every fixed-size entry fills eight bytes after the flag. A double fills them
                    // itself, while empty, boolean and error entries skip or pad the rest.
                    br.BaseStream.Position += 8;
                    break;
                case ArrayValuesType.Floating:
                    item = br.ReadDouble();
                    break;
                case ArrayValuesType.String:
                    item = ReadString(br);
                    break;
                case ArrayValuesType.Boolean:
                    item = br.ReadBoolean();
                    br.BaseStream.Position += 7;
                    break;
                case ArrayValuesType.Error:
                    item = br.ReadByte();
                    br.BaseStream.Position += 7;
                    break;
                // An unknown flag skips four bytes, adds nothing and reports failure to
                // ReadValues.
                default:
                    br.BaseStream.Position += 4;
                    return false;
            }
			this._store.Add (item);
            return true;
        }


        internal void WriteValues(BinaryWriter bw)
        {
            // The store must hold at least Columns × Rows entries, because every index below that
            // count is read from it.
            bw.Write((byte)(this._columnCount - 1));
            bw.Write((ushort)(this._rowCount - 1));
            int count = this._columnCount * this._rowCount;
            for (int i = 0; i < count; i++)
            {
                WriteValue(i, bw);
            }
        }


        internal void WriteValue(int index, BinaryWriter bw)
        {
            object value = _store[index];
            // Each kind is written as a flag byte (0 empty, 1 double, 2 string, 4 boolean, 16
            // error) followed by eight bytes, or by the encoded string bytes. An entry of any
            // other type writes nothing.
            if (value == null)
            {
                bw.Write((byte)0);
                for (int i = 0; i < 8; i++)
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
                WriteString(bw, (string)value);
            }
            else if (value is bool)
            {
                bw.Write((byte)4);
                bw.Write((bool)value);
                for (int i = 0; i < 7; i++)
                {
                    bw.Write((byte)0);
                }
            }
            else if (value is byte)
            {
                bw.Write((byte)16);
                bw.Write((byte)value);
                for (int i = 0; i < 7; i++)
                {
                    bw.Write((byte)0);
                }
            }
        }

        private string ReadString(BinaryReader br)
        {
            BiffReader reader = new BiffReader(br.BaseStream, (BiffCode)0x0201);
            return reader.ReadString();
        }

        private int WriteString(BinaryWriter bw, string value)
        {
            int count = 0;

            // The string is first encoded into a private memory stream, so its byte count is known
            // even when bw is null. The bytes are copied to bw only when a writer is given.
            using (MemoryStream ms = new MemoryStream())
            {
                BiffWriter writer = new BiffWriter(ms);
                writer.Open(BiffCode.BLANK);
                writer.WriteText(value, true);
                writer.Close();
                count = (int)ms.Length;
                if (bw != null)
                {
                    bw.Write(ms.ToArray());
                }
            }

            return count;
        }
		#endregion
	}
}
