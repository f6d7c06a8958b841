using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Resources = System.Globalization.CultureInfo;


#if WINDOWS_UWP
namespace C1.Xaml.Excel.Tokens
#else
namespace C1.ZenraFen.Tokens
#endif
{
	#region ** binary tokens

	abstract class BinaryToken : OperationToken
	{
		public BinaryToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override bool IsBaseToken
		{
			get
			{
				return true;
			}
		}

		// overridable

		public override int OperandCount
		{
			get
			{
				return 2;
			}
		}

		public override int OperandSpace
		{
			get
			{
				return 0;
			}
		}

		public override string Formula
		{
			get
			{
				// Children are held in reverse order: Children[1] is the left operand and
				// Children[0] the right one. With a single child, the operator is rendered as a
				// prefix, as in a unary minus.
				int count = Children.Count;

				if (count == 2)
				{
					return Children[1].Formula + base.Formula + Children[0].Formula;
				}

				if (count == 1)
				{
					return base.Formula + Children[0].Formula;
				}

				// Any other child count cannot form a binary expression, so the token id is
				// reported in the exception.
				throw new FormatException(Identifier.ToString());
			}
		}

		/// <summary>
		/// Unlike Formula, the operands here are already in left-to-right order. With one operand
		/// the operator is a prefix, and with none only the operator text is returned.
		/// </summary>
		public override string ToFormula(string[] operands)
		{
			if (operands != null && operands.Length >= OperandCount)
				return operands[0] + ToString() + operands[1];

			if ((operands != null) && (operands.Length == 1))
				return ToString() + operands[0];
			return ToString();


		}
	}

	#region ** add tokens

	class AdditionToken : BinaryToken
	{
		public AdditionToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Add;
			}
		}

		public override string ToString()
		{
			return "+";
		}
	}

	#endregion

	#region ** sub tokens

	class SubtractionToken : BinaryToken
	{
		public SubtractionToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Sub;
			}
		}

		public override string ToString()
		{
			return "-";
		}
	}

	#endregion

	#region ** mul tokens

	class MultiplicationToken : BinaryToken
	{
		public MultiplicationToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Mul;
			}
		}

		public override string ToString()
		{
			return "*";
		}
	}

	#endregion

	#region ** div tokens

	class DivisionToken : BinaryToken
	{
		public DivisionToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Div;
			}
		}

		public override string ToString()
		{
			return "/";
		}
	}

	#endregion

	#region ** pow tokens

	class ExponentiationToken : BinaryToken
	{
		public ExponentiationToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Power;
			}
		}

		public override string ToString()
		{
			return "^";
		}
	}

	#endregion

	#region ** concatenation tokens

	class ConcatenationToken : BinaryToken
	{
		public ConcatenationToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Concat;
			}
		}

		/// <summary>
		/// This is the only binary operator that reports an OperandSpace of 1. All the others
		/// report 0.
		/// </summary>
		public override int OperandSpace
		{
			get
			{
				return 1;
			}
		}

		public override string ToString()
		{
			return "&";
		}
	}

	#endregion

	#region ** lt tokens

	class LessToken : BinaryToken
	{
		public LessToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.LT;
			}
		}

		public override string ToString()
		{
			return "<";
		}
	}

	#endregion

	#region ** le tokens

	class LessEqualToken : BinaryToken
	{
		public LessEqualToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.LE;
			}
		}

		public override string ToString()
		{
			return "<=";
		}
	}

	#endregion

	#region ** eq tokens

	class EqualToken : BinaryToken
	{
		public EqualToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.EQ;
			}
		}

		public override string ToString()
		{
			return "=";
		}
	}

	#endregion

	#region ** ge tokens

	class GreaterEqualToken : BinaryToken
	{
		public GreaterEqualToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.GE;
			}
		}

		public override string ToString()
		{
			return ">=";
		}
	}

	#endregion

	#region ** gt tokens

	class GreaterToken : BinaryToken
	{
		public GreaterToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.GT;
			}
		}

		public override string ToString()
		{
			return ">";
		}
	}

	#endregion

	#region ** ne tokens

	class NotEqualToken : BinaryToken
	{
		public NotEqualToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.NE;
			}
		}

		public override string ToString()
		{
			return "<>";
		}
	}

	#endregion

	#region ** isect tokens

	class IntersectionToken : BinaryToken
	{
		public IntersectionToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Isect;
			}
		}

		/// <summary>
		/// The operator has no text of its own, so the two operands are joined directly.
		/// </summary>
		public override string ToString()
		{
			return string.Empty;
		}
	}

	#endregion

	#region ** union tokens

	class UnionToken : BinaryToken
	{
		public UnionToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Union;
			}
		}

		public override string ToString()
		{
			return ",";
		}
	}

	#endregion

	#region ** range tokens

	class RangeToken : BinaryToken
	{
		public RangeToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Range;
			}
		}

		public override string ToString()
		{
			return ":";
		}
	}

	#endregion

	#endregion

	#region ** constant tokens

	abstract class ConstantToken : Token
	{
		public ConstantToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override bool IsBaseToken
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Missing argument. Missing argument (not in the tokens array list)
	/// </summary>
	class MissingArgumentToken : ConstantToken
	{
		public MissingArgumentToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.MissArg;
			}
		}

		public override string ToString()
		{
			return " ";
		}
	}

	/// <summary>
	/// String constant token
	/// </summary>
	class StringToken : ConstantToken
	{
		#region ** fields

		private string _value;

		#endregion

		#region ** initializing

		public StringToken(C1XLBook book)
			: base(book)
		{
		}

		public StringToken(C1XLBook book, string s)
			: base(book)
		{
			_value = s;
		}

		#endregion

		// overrides

		#region ** object model

		public string Value
		{
			get
			{
				// A null value reads back as an empty string, so Length and Write never see null.
				return this._value == null ? string.Empty : this._value;
			}
			set
			{
				this._value = value;
			}
		}

		public override int Length
		{
			get
			{
				string s = this.Value;
				// The string is cut to 255 characters because its length is stored in a single
				// byte. Write applies the same cut, so Length always matches the bytes written.
				s = s.Substring(0, Math.Min(s.Length, 0xff));
				bool isunicode = IsUnicode(s);
				// Three bytes of overhead are the token id, the length byte and the options byte.
				// For example, "abc" gives 3 + 3 = 6, and a one-character string holding 'é' gives
				// 1 * 2 + 3 = 5.
				return s.Length * (isunicode ? 2 : 1) + 3;
			}
		}

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Str;
			}
		}

		#endregion

		#region ** io

		public override void Read(BinaryReader br)
		{
			base.Read(br);

			int strLength = br.ReadByte();
			byte options = br.ReadByte();
			// Bit 0 of the options byte selects two bytes per character. It is the same flag that
			// Write sets from IsUnicode.
			bool isunicode = (options & 0x01) != 0;
			
			// The byte count depends on the width flag, so the flag has to be read before the
			// characters.
			byte[] strBytes = new byte[isunicode ? strLength * 2 : strLength];
			br.Read(strBytes, 0, strBytes.Length);

			if (strLength == 0)
				return;

			Encoding enc = isunicode ? Encoding.Unicode : Encoding.GetEncoding("iso-8859-1");
			using (MemoryStream ms = new MemoryStream(strBytes))
			using (StreamReader sr = new StreamReader(ms, enc))
			{
				// Embedded zero characters in the decoded text are turned into commas.
				_value = sr.ReadToEnd().Replace('\0', ',');
			}
		}

		public override void Write(BinaryWriter bw)
		{
			base.Write(bw);

			string s = this.Value;
			int length = s.Length;
			s = s.Substring(0, Math.Min(length, 0xff));
			length = s.Length;
			bool isunicode = IsUnicode(s);

			bw.Write((byte)length);
			bw.Write((byte)(isunicode ? 1 : 0));

			if (length == 0)
				return;

			// In the two-byte case, StreamWriter with Encoding.Unicode emits a 2-byte preamble
			// before the text. The buffer reserves room for it, and the final Write skips those
			// first 2 bytes so only the characters reach the record.
			byte[] strBytes = new byte[isunicode ? 2 + 2 * length : length];
			Encoding enc = isunicode ? Encoding.Unicode : Encoding.ASCII;
			using (MemoryStream ms = new MemoryStream(strBytes))
			using (StreamWriter sw = new StreamWriter(ms, enc))
			{
				sw.Write(s);
			}
			// This writes only the character bytes: 2 * length from offset 2 in the two-byte form,
			// or length from offset 0 in ASCII.
			bw.Write(strBytes, isunicode ? 2 : 0, isunicode ? 2 * length : length);
		}

		public override string ToString()
		{
			// This uses the raw field, so a token built without a value renders as a pair of
			// quotes around nothing.
			return "\"" + this._value + "\"";
		}
		#endregion

		#region ** implementation

		/// <summary>
		/// A single character above 0x7F forces the whole string into the two-byte form. Otherwise
		/// every character is written as one ASCII byte.
		/// </summary>
		static private bool IsUnicode(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] > 0x7f)
				{
					return true;
				}
			}
			return false;
		}

		#endregion
	}

	/// <summary>
	/// Error constant token
	/// </summary>
	class ErrorToken : ConstantToken
	{
		#region ** fields

		private byte _value;

		#endregion

		#region ** initializing

		public ErrorToken(C1XLBook book)
			: base(book) { ; }

		public ErrorToken(C1XLBook book, byte value)
			: base(book)
		{
			_value = value;
		}
		#endregion

		// overrides

		#region ** object model

		public byte Value
		{
			get { return this._value; }
			set { this._value = value; }
		}

		/// <summary>
		/// The token is stored as its id byte plus one error code byte.
		/// </summary>
		public override int Length
		{
			get
			{
				return 2;
			}
		}

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Err;
			}
		}

		#endregion

		#region ** io

		public override void Read(BinaryReader br)
		{
			base.Read(br);
			_value = br.ReadByte();
		}

		public override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			bw.Write(_value);
		}

		public override string ToString()
		{
			// The display text comes from the error value that the cell layer maps to this code.
			return XLCell.GetErrorValue(_value).Message;
		}
		#endregion
	}

	/// <summary>
	/// Boolean constant token
	/// </summary>
	class BooleanToken : ConstantToken
	{
		#region ** fields

		private bool _value;

		#endregion

		#region ** initializing

		public BooleanToken(C1XLBook book)
			: base(book) { ; }

		public BooleanToken(C1XLBook book, bool value)
			: base(book)
		{
			_value = value;
		}
		#endregion

		// overrides

		#region ** object model

		public bool Value
		{
			get { return this._value; }
			set { this._value = value; }
		}

		public override int Length
		{
			get
			{
				return 2;
			}
		}

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Bool;
			}
		}

		#endregion

		#region ** io

		public override void Read(BinaryReader br)
		{
			base.Read(br);
			this._value = br.ReadBoolean();
		}

		public override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			bw.Write(this._value);
		}

		public override string ToString()
		{
			return this._value ? "TRUE" : "FALSE";
		}

		#endregion
	}

	/// <summary>
	/// Interger constant token
	/// </summary>
	class IntergerToken : ConstantToken
	{
		#region ** fields

		private int _value;

		#endregion

		#region ** initializing

		public IntergerToken(C1XLBook book)
			: base(book) { ; }

		public IntergerToken(C1XLBook book, int value)
			: base(book)
		{
			_value = value;
		}
		#endregion

		// overrides

		#region ** object model

		public int Value
		{
			get { return this._value; }
			set { this._value = value; }
		}

		/// <summary>
		/// The token is stored as its id byte plus a 16-bit integer.
		/// </summary>
		public override int Length
		{
			get
			{
				return 3;
			}
		}

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Int;
			}
		}

		#endregion

		#region ** io

		public override void Read(BinaryReader br)
		{
			base.Read(br);
			// The value is stored as an unsigned 16-bit integer (0 to 65535), and Write narrows the
			// int back to 16 bits.
			_value = br.ReadUInt16();
		}

		public override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			bw.Write((Int16)_value);
		}

		public override string ToString()
		{
			return this._value.ToString();
		}
		#endregion
	}

	/// <summary>
	/// Number constant token
	/// </summary>
	class NumberToken : ConstantToken
	{
		#region ** fields

		private double _value;
		#endregion

		#region ** initializing

		public NumberToken(C1XLBook book)
			: base(book) { ; }

		public NumberToken(C1XLBook book, double value)
			: base(book)
		{
			_value = value;
		}
		#endregion

		#region ** object model

		public double Value
		{
			get { return this._value; }
			set { this._value = value; }
		}

		//overrides

		public override int Length
		{
			get
			{
				return 9;
			}
		}

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Num;
			}
		}

		#endregion

		#region ** io

		public override void Read(BinaryReader br)
		{
			base.Read(br);
			_value = br.ReadDouble();
		}

		public override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			bw.Write(_value);
		}

		public override string ToString()
		{
			// F99 with the invariant culture forces fixed notation with a '.' separator. Trailing
			// zeros and then a bare point are then trimmed. For example, 2.5 becomes "2.5000…" and
			// then "2.5", and 3.0 becomes "3." and then "3".
			return _value.ToString("F99", Resources.InvariantCulture).TrimEnd(new char[] { '0' }).TrimEnd(new char[] { '.' });
		}
		#endregion
	}

	#endregion

	#region ** tokens
	#region ** base ctrl tokens

	abstract class ControlToken : OperationToken
	{
		public ControlToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override bool IsBaseToken
		{
			get
			{
				return true;
			}
		}

		// overridable
		public override int OperandCount
		{
			get
			{
				return 0;
			}
		}

		public override int OperandSpace
		{
			get
			{
				return 0;
			}
		}

		public override string Formula
		{
			get
			{
				int count = Children.Count;
				StringBuilder sb = new StringBuilder(ToString());
				// An attribute carrying the Goto flag with a single child renders as ';' followed
				// by that child. It gets no name and no parentheses.
				if (count == 1 && this is AttributeToken && ((this as AttributeToken).Options & TokenAttributes.Goto) != 0)
				{
					return string.Format(";{0}", Children[0].Formula);
				}

				// Arguments are comma-separated inside parentheses, with trailing blanks trimmed
				// from each. With no children, only the token text is rendered.
				if (count > 0)
				{
					sb.Append('(');
					for (int i = 0; i < count; i++)
					{
						if (i > 0)
						{
							sb.Append(',');
						}
						sb.Append(Children[i].Formula.TrimEnd());
					}
					sb.Append(')');
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// The operands array must not be null, because its Length is read before any other check.
		/// </summary>
		public override string ToFormula(string[] operands)
		{
			StringBuilder sb = new StringBuilder(ToString());
			if ((operands.Length == 1) && (this is AttributeToken) && ((this as AttributeToken).Options & TokenAttributes.Goto) != 0)
			{
				return string.Format(";{0}", operands[0]);
			}
			if (operands.Length > 0)
			{
				sb.Append('(');
				for (int i = 0; i < operands.Length; i++)
				{
					if (i > 0)
						sb.Append(',');
					sb.Append(operands[i].TrimEnd());
				}
				sb.Append(')');
			}
			return sb.ToString();

		}
	}

	#endregion

	#region ** exp tokens

	class ExpressionToken : ControlToken
	{
		#region ** fields
		private int _row;
		private int _col;
		#endregion

		#region ** initializng
		public ExpressionToken(C1XLBook book)
			: base(book) { }
		#endregion

		#region ** object model
		public int Row
		{
			get { return _row; }
			set { _row = value; }
		}
		public int Column
		{
			get { return _col; }
			set { _col = value; }
		}
		#endregion

		// overrides

		public override int Length
		{
			get
			{
				// Five bytes are the id byte plus two 16-bit cell coordinates.
				return 5;
			}
		}

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Exp;
			}
		}

		#region ** io

		public override void Read(BinaryReader br)
		{
			base.Read(br);
			_row = br.ReadUInt16();
			_col = br.ReadUInt16();
		}

		public override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			bw.Write((UInt16)_row);
			bw.Write((UInt16)_col);
		}
		public override string ToString()
		{
			// The row is stored zero-based but shown one-based, so row 0 of column 0 is displayed
			// with row number 1.
			return string.Format("Shared {0}{1}", CellReference.ColumnToString(_col), _row + 1);
		}
		#endregion

		#region ** correct for inserted or deleted rows and columns
		/// <summary>
		/// Only anchors at or below the changed row move. The delta is added as given, so a
		/// negative delta moves them up.
		/// </summary>
		internal override void RowCorrect(XLSheet sheet, int row, int delta)
		{
			if (sheet == null || row < 0 || delta == 0)
				return;
			//cell
			if (row <= _row)
			{
				_row += delta;
			}
		}

		/// <summary>
		/// Only anchors at or right of the changed column move, following the same rule as
		/// RowCorrect.
		/// </summary>
		internal override void ColumnCorrect(XLSheet sheet, int col, int delta)
		{
			if (sheet == null || col < 0 || delta == 0)
				return;
			//cell
			if (col <= _col)
			{
				_col += delta;
			}
		}
		#endregion
	}

	#endregion

	#region ** tbl tokens

	class TableToken : ControlToken
	{
		#region ** fields
		private int _row;
		private int _col;
		#endregion

		#region ** initializing
		public TableToken(C1XLBook book)
			: base(book) { ; }
		#endregion

		#region ** object model
		public int Row
		{
			get { return _row; }
			set { _row = value; }
		}
		public int Column
		{
			get { return _col; }
			set { _col = value; }
		}
		#endregion

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Tbl;
			}
		}

		public override int Length
		{
			get
			{
				return 5;
			}
		}
		
		public override void Read(BinaryReader br)
		{
			base.Read(br);
			_row = br.ReadUInt16();
			_col = br.ReadUInt16();
		}

		public override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			bw.Write((UInt16)_row);
			bw.Write((UInt16)_col);
		}
		public override string ToString()
		{
			return string.Format("Table {0}{1}", CellReference.ColumnToString(_col), _row + 1);
		}
	}

	#endregion

	#region ** NatFormula token

	class NatFormulaToken : ControlToken
	{
		public NatFormulaToken(C1XLBook book)
			: base(book) { }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.NatFmla;
			}
		}

		public override string ToString()
		{
			return "?";
		}
	}

	#endregion

	#region ** attr token

	class AttributeToken : ControlToken
	{
		#region ** fields
		private TokenAttributes _options;
		private int _value;
		private List<Token> _cases;
		private List<int> _offsets;
		/// <summary>
		/// A level of -1 means no level has been assigned.
		/// </summary>
		private int _level = -1;
		#endregion

		#region ** ctor

		public AttributeToken(C1XLBook book)
			: base(book) { ; }

		public AttributeToken(C1XLBook book, TokenAttributes opts, int value)
			: base(book)
		{
			Options = opts;
			Value = value;
		}

		public AttributeToken(C1XLBook book, SpacesType spacesType, int count)
			: base(book)
		{
			// The low byte holds the spaces type and the next byte holds the count. For example,
			// type 1 with count 3 gives 0x0301. The result is masked to 16 bits because Write
			// stores Value as a short.
			var val = (byte)spacesType | (count << 8);
			Options = TokenAttributes.Space;
			Value = val & 0xffff;
		}
		#endregion

		#region ** object model

		public TokenAttributes Options
		{
			get { return _options; }
			set { _options = value; }
		}

		public int Value
		{
			get { return _value; }
			set { _value = value; }
		}

		internal int Level
		{
			get { return _level; }
			set { _level = value; }
		}

		public List<int> Offsets
		{
			// Offsets and Cases exist only while the OptimizedChoose flag is set. Otherwise they
			// are null, and the lists are created on first use.
			get
			{
				if ((Options & TokenAttributes.OptimizedChoose) != 0)
				{
					if (_offsets == null)
						_offsets = new List<int>();
					return _offsets;
				}
				return null;
			}
		}

		public List<Token> Cases
		{
			get
			{
				if ((Options & TokenAttributes.OptimizedChoose) != 0)
				{
					if (_cases == null)
						_cases = new List<Token>();
					return _cases;
				}
				return null;
			}
		}

		internal int Spaces
		{
			get
			{
				// The space count is read only when Options is exactly Space. Other flag
				// combinations report 0, and the setter leaves Value unchanged.
				return (Options == TokenAttributes.Space) ? (Value >> 8) : 0;
			}
			set
			{
				if (Options == TokenAttributes.Space)
				{
					Value = (value << 8) | (Value & 0xff);
				}
			}
		}

		internal SpacesType SpacesType
		{
			get
			{
				return (SpacesType)(Value & 0xff);
			}
			set
			{
				// This replaces only the low byte, keeping the space count in the high byte.
				Value = (((byte)value) | (Value & 0xff00));
			}
		}

		#endregion
		// overrides

		public override int Length
		{
			get
			{
				if ((Options & TokenAttributes.OptimizedChoose) != 0)
				{
					// A choose attribute carries Value + 1 16-bit offsets after the 4 base bytes.
					// For example, Value 2 gives 4 + 2 * 3 = 10.
					return 4 + 2 * (Value + 1);
				}
				return 4;
			}
		}

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Attr;
			}
		}

		public override void Read(BinaryReader br)
		{
			base.Read(br);
			Options = (TokenAttributes)br.ReadByte();
			Value = br.ReadInt16();
			if ((Options & TokenAttributes.OptimizedChoose) != 0)
			{
				// The loop runs from 0 to Value inclusive, which reads Value + 1 offsets and
				// matches Length.
				for (int i = 0; i <= Value; i++)
				{
					Offsets.Add(br.ReadUInt16());
				}
			}
		}

		public override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			bw.Write((Byte)Options);
			bw.Write((short)Value);
			// Offsets are written only if the list was created. Callers building a choose
			// attribute must fill it with Value + 1 entries for the record to match Length.
			if ((Options & TokenAttributes.OptimizedChoose) != 0 && _offsets != null)
			{
				for (int i = 0; i < Offsets.Count; i++)
				{
					bw.Write((ushort)Offsets[i]);
				}
			}
		}

		public override int OperandCount
		{
			get
			{
				// The flags are tested in a fixed order, and the first one set decides the operand
				// count.
				if ((Options & TokenAttributes.SemiVolatile) != 0)
				{
					return 0;
				}
				else if ((Options & TokenAttributes.OptimizedIf) != 0)
				{
					return 1;
				}
				else if ((Options & TokenAttributes.OptimizedChoose) != 0)
				{
					return 0;
				}
				else if ((Options & TokenAttributes.Goto) != 0)
				{
					return 1;
				}
				else if ((Options & TokenAttributes.Sum) != 0)
				{
					return 1;
				}
				else if ((Options & TokenAttributes.Baxcel) != 0)
				{
					return 0;
				}
				else if ((Options & TokenAttributes.Space) != 0)
				{
					return 0;
				}
				return base.OperandCount;
			}
		}

		public override string Formula
		{
			get
			{
				// An attribute token cannot render itself from children and always throws. Text
				// must be built through ToFormula.
				throw new FormatException(Identifier.ToString());
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if ((Options & TokenAttributes.SemiVolatile) != 0)
			{
				sb.Append(string.Empty);
			}
			if ((Options & TokenAttributes.OptimizedIf) != 0)
			{
				sb.Append("IF");
			}
			if ((Options & TokenAttributes.OptimizedChoose) != 0)
			{
				sb.Append("CHOOSE");
			}
			if ((Options & TokenAttributes.Goto) != 0)
			{
				sb.Append(string.Empty);
			}
			if ((Options & TokenAttributes.Sum) != 0)
			{
				sb.Append("SUM");
			}
			if ((Options & TokenAttributes.Baxcel) != 0)
			{
				sb.Append("ATTR(baxcel)");
			}
			if ((Options & TokenAttributes.Space) != 0)
			{
				sb.Append(" ");
			}
			return sb.ToString();
		}

		public override string ToFormula(string[] operands)
		{
			if ((Options & TokenAttributes.SemiVolatile) != 0)
			{
				return string.Empty;
			}
			if ((Options & TokenAttributes.OptimizedIf) != 0)
			{
				// An optimized IF whose single operand starts with SPECIAL is renamed to IF, and
				// any GOTO text is removed from it.
				if ((operands.Length == 1) && (operands[0].StartsWith("SPECIAL")))
					return operands[0].Replace("SPECIAL", ("IF")).Replace("GOTO", (string.Empty));
			}
			if ((Options & TokenAttributes.OptimizedChoose) != 0)
			{
				return string.Empty;
			}
			if ((Options & TokenAttributes.Goto) != 0)
			{
				// A Goto passes its single operand through unchanged.
				if (operands.Length == 1)
					return operands[0];
			}
			if ((Options & TokenAttributes.Sum) != 0)
			{
				return base.ToFormula(operands);
			}
			if ((Options & TokenAttributes.Space) != 0)
			{
				// Each operand is preceded by one blank.
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < operands.Length; i++)
				{
					sb.Append(" ");
					sb.Append(operands[i]);
				}
				return sb.ToString();
			}
			return base.ToFormula(operands);
		}
	}

	#endregion

	#region ** sheet tokens

	class SheetToken : ControlToken
	{
		public SheetToken(C1XLBook book)
			: base(book) { ; }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Sheet;
			}
		}

		public override string ToString()
		{
			return "?";
		}
	}

	#endregion

	#region ** end sheet tokens

	class EndSheetToken : ControlToken
	{
		public EndSheetToken(C1XLBook book)
			: base(book) { ; }

		// overrides

		public override TokenType Identifier
		{
			get
			{
				return TokenType.EndSheet;
			}
		}

		public override string ToString()
		{
			return "?";
		}
	}

	#endregion
	#endregion

	#region ** function itmes

	struct FuncItem
	{
		public bool Fixed;
		public FuncItemType Index;
		public int ArgumentCount;
		public ParamClassType ReturnClass;
		public ParamClassType[] ParamClasses;

		public FuncItem(FuncItemType fi, string name, ParamClassType ret, int args, ParamClassType param) :
			this(fi, name, false, ret, args, param) { }

		public FuncItem(FuncItemType fi, string name, ParamClassType ret, int args, params ParamClassType[] pcs) :
			this(fi, name, false, ret, args, pcs) { }

		public FuncItem(FuncItemType fi, string name, bool fixedFunc, ParamClassType ret, int args, ParamClassType param)
		{
			Index = fi;
			Fixed = fixedFunc;
			ArgumentCount = args;
			ReturnClass = ret;
			ParamClasses = null;
			// A negative argument count keeps its sign in ArgumentCount, but its magnitude sizes
			// the parameter class array. For example, -3 gives three entries. A count of 0 leaves
			// ParamClasses null.
			if (args != 0)
			{
				args = Math.Abs(args);
				ParamClasses = new ParamClassType[args];
				for (int i = 0; i < args; i++)
				{
					ParamClasses[i] = param;
				}
			}
		}

		public FuncItem(FuncItemType fi, string name, bool fixedFunc, ParamClassType ret, int args, ParamClassType[] pcs)
		{
			Index = fi;
			Fixed = fixedFunc;
			ArgumentCount = args;
			ReturnClass = ret;
			ParamClasses = pcs;
		}

		public static FuncItem Empty
		{
			get
			{
				// The index is -1, with no parameter classes.
				return new FuncItem((FuncItemType)(-1), null, true, 0, 0, 0);
			}
		}
		

		public static FuncItem Special
		{
			get
			{
				// This entry takes three value-class arguments and returns a value.
				return new FuncItem(FuncItemType.SPECIAL, "SPECIAL", true, ParamClassType.Value, 3, ParamClassType.Value);
			}
		}

		public bool IsEmpty
		{
			get { return Index == FuncItemType.UNKNOWN; }
		}

		public bool IsSpecial
		{
			get { return Index == FuncItemType.SPECIAL; }
		}
	}

	#endregion
}
