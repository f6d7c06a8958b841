/*
 * Models the tokens of a binary formula stream, where each token knows its identifier byte, its
 * encoded size and how to read and write its body. Token.Create reads one identifier byte and
 * splits it into parameter-class bits and a type code. It then builds the matching subclass,
 * rewinds one byte and lets that subclass's Read consume the identifier and the body. Write emits
 * RealIdentifier followed by the body, so each subclass's Length must match the bytes its Write
 * produces. The Row, Column and Sheet correction hooks let callers shift stored positions after a
 * structural change. ControlToken, AttributeToken and FuncItem turn operands that are already
 * rendered into formula text and record the argument shapes of functions.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Each token holds one book reference, a parameter class and a child list. Subclasses supply
    /// Identifier and override Length, Read and Write together, so Length stays equal to the number
    /// of bytes Write emits and Read consumes.
    /// </summary>
    internal abstract class Token
    {
        // fields...
        private C1XLBook _book;
        /// <summary>
        /// Holds the top three bits of the identifier byte, 0 to 7 after a read. It starts as None,
        /// and Create and ReadIdentifier overwrite it.
        /// </summary>
        private ParamClassType _pc;
        /// <summary>
        /// Child tokens. NumTokens walks this list recursively, and Clone shares it with the copy
        /// rather than duplicating it.
        /// </summary>
        private List<Token> _children;
        // ctor...
        public Token(C1XLBook book)
        {
            _pc = ParamClassType.None;
            _children = new List<Token>();
            _book = book;
        }

        #region public
        public abstract TokenType Identifier { get; }

        /// <summary>
        /// The default of 1 covers only the identifier byte. Subclasses without a body, such as
        /// MissingArgumentToken, NatFormulaToken, SheetToken and EndSheetToken, keep it.
        /// </summary>
        public virtual int Length
        {
            get { return 1; }
        }

        /// <summary>
        /// False for operands and constants. ControlToken overrides it to true.
        /// </summary>
        public virtual bool IsBaseToken
        {
            get { return false; }
        }

        public List<Token> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Counts every descendant, but not this token. Each child adds one for itself plus its own
        /// NumTokens. For example, a token whose first child has one grandchild and whose second
        /// child has none gives (1+1)+(0+1)=3.
        /// </summary>
        public int NumTokens
        {
            get
            {
                int nCount = 0;
                foreach (Token token in Children)
                {
                    nCount += token.NumTokens;
                    nCount++;
                }
                return nCount;
            }
        }

        /// <summary>
        /// Only assigns when the value differs. Writing the same class is therefore a no-op, with
        /// the same end state as a plain assignment.
        /// </summary>
        public ParamClassType ParamClass
        {
            get { return _pc; }
            set
            {
                if (_pc != value)
                {
                    _pc = value;
                }
            }
        }

        public C1XLBook Book
        {
            get { return _book; }
        }
        #endregion

        /// <summary>
        /// Packs the class into bits 5 to 7 and keeps the low five bits of Identifier. For example,
        /// ParamClass 2 with an Identifier of 0x24 gives 0x40|0x04 = 0x44. This is the inverse of
        /// the split done in Create, so a read followed by a write reproduces the byte.
        /// </summary>
        internal byte RealIdentifier
        {
            get { return (byte)((byte)ParamClass << 5 | ((byte)Identifier & 0x1F)); }
        }

        /// <summary>
        /// Fixed at Biff8 for every token, whatever the book holds.
        /// </summary>
        internal FileFormat BiffVersion
        {
            get { return FileFormat.Biff8; }
        }

        /// <summary>
        /// Takes only the class bits. The type bits are ignored because each subclass already fixes
        /// its Identifier.
        /// </summary>
        internal void ReadIdentifier(byte by)
        {
            ParamClass = (ParamClassType)(by >> 5);
        }

        /// <summary>
        /// Consumes exactly the identifier byte. Overrides call this first so the stream sits at
        /// the start of the body before they read it.
        /// </summary>
        public virtual void Read(BinaryReader br)
        {
            ReadIdentifier(br.ReadByte());
        }

        /// <summary>
        /// The identifier goes out first. Overrides then append their body fields in the same order
        /// their Read consumes them.
        /// </summary>
        public virtual void Write(BinaryWriter bw)
        {
            bw.Write(this.RealIdentifier);
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the Children list and any reference
        /// fields with the original. Only the book reference is replaced.
        /// </summary>
        public Token Clone(C1XLBook book)
        {
            Token token = (Token)this.MemberwiseClone();
            token._book = book;
            return token;
        }

        /// <summary>
        /// Returns null and leaves the stream one byte further on when the type code has no case
        /// below. Otherwise the stream ends just past the token's body, as consumed by its Read.
        /// </summary>
        public static Token Create(BinaryReader br, C1XLBook book)
        {
            Token t = null;

            byte by = br.ReadByte();
            // Shifting right by five keeps the three class bits. For example, 0x41 gives class 2
            // and 0x21 gives class 1.
            ParamClassType pc = (ParamClassType)(by >> 5);
            // Masking with 0x3F keeps bit 5, so type codes from 0x20 up survive here. When bit 6
            // is set, bit 5 is forced on: 0x41 becomes (0x61 & 0x3F) = 0x21, the same code that
            // 0x21 and 0x61 yield.
            byte bsc = (byte)(by & 0x3F);
            if ((by & 0x40) != 0)
            {
                bsc = (byte)((by | 0x20) & 0x3F);
            }
            TokenType tid = (TokenType)bsc;

            // Type codes with no case, including MemNoMem and MemNoMemN, leave t null, and the
            // switch throws nothing for them.
            switch (tid)
            {
                case TokenType.No: t = new NoneToken(book); break;
                case TokenType.Exp: t = new ExpressionToken(book); break;
                case TokenType.Tbl:
                    // Peeks at up to 40 bytes and then restores the position, so the TableToken's
                    // Read starts from the same place as for any other token.
                    long p = br.BaseStream.Position;
                    byte[] bs = new byte[40];
                    br.Read(bs, 0, 40);
                    br.BaseStream.Position = p;
                    t = new TableToken(book);
                    break;
                case TokenType.Add: t = new AdditionToken(book); break;
                case TokenType.Sub: t = new SubtractionToken(book); break;
                case TokenType.Mul: t = new MultiplicationToken(book); break;
                case TokenType.Div: t = new DivisionToken(book); break;
                case TokenType.Power: t = new ExponentiationToken(book); break;
                case TokenType.Concat: t = new ConcatenationToken(book); break;
                case TokenType.LT: t = new LessToken(book); break;
                case TokenType.LE: t = new LessEqualToken(book); break;
                case TokenType.EQ: t = new EqualToken(book); break;
                case TokenType.GE: t = new GreaterEqualToken(book); break;
                case TokenType.GT: t = new GreaterToken(book); break;
                case TokenType.NE: t = new NotEqualToken(book); break;
                case TokenType.Isect: t = new IntersectionToken(book); break;
                case TokenType.Union: t = new UnionToken(book); break;
                case TokenType.Range: t = new RangeToken(book); break;
                case TokenType.Uplus: t = new UnaryPlusToken(book); break;
                case TokenType.Uminus: t = new UnaryMinusToken(book); break;
                case TokenType.Percent: t = new PercentToken(book); break;
                case TokenType.Paren: t = new ParenthesesToken(book); break;
                case TokenType.MissArg: t = new MissingArgumentToken(book); break;
                case TokenType.Str: t = new StringToken(book); break;
                case TokenType.NatFmla: t = new NatFormulaToken(book); break;
                case TokenType.Attr: t = new AttributeToken(book); break;
                case TokenType.Sheet: t = new SheetToken(book); break;
                case TokenType.EndSheet: t = new EndSheetToken(book); break;
                case TokenType.Err: t = new ErrorToken(book); break;
                case TokenType.Bool: t = new BooleanToken(book); break;
                case TokenType.Int: t = new IntergerToken(book); break;
                case TokenType.Num: t = new NumberToken(book); break;
                case TokenType.Array: t = new ArrayToken(book); break;
                case TokenType.Func: t = new FunctionFixedToken(book); break;
                case TokenType.FuncVar: t = new FunctionVariableToken(book); break;
                case TokenType.Name: t = new NameToken(book); break;
                case TokenType.Ref: t = new ReferenceToken(book); break;
                case TokenType.Area: t = new AreaToken(book); break;
                case TokenType.MemArea: t = new MemoryAreaToken(book); break;
                case TokenType.MemErr: t = new MemoryErrorToken(book); break;
                case TokenType.MemFunc: t = new MemoryFunctionToken(book); break;
                case TokenType.RefErr: t = new ReferenceErrorToken(book); break;
                case TokenType.AreaErr: t = new AreaErrorToken(book); break;
                case TokenType.RefN: t = new ReferenceNToken(book); break;
                case TokenType.AreaN: t = new AreaNToken(book); break;
                case TokenType.MemAreaN: t = new MemoryAreaNToken(book); break;
                case TokenType.NameX: t = new ExternalNameToken(book); break;
                case TokenType.Ref3d: t = new Reference3DToken(book); break;
                case TokenType.Area3d: t = new Area3DToken(book); break;
                case TokenType.RefErr3d: t = new ReferenceError3DToken(book); break;
                case TokenType.AreaErr3d: t = new AreaError3DToken(book); break;
            }

            if (t != null)
            {
                // Steps back over the identifier byte so the subclass's Read, through base.Read,
                // consumes it again. Read would otherwise take the first body byte as the
                // identifier.
                br.BaseStream.Position--;
                // Set before Read, although ReadIdentifier sets the same value again from the same
                // byte.
                t.ParamClass = pc;
                t.Read(br);
            }

            return t;
        }

        /// <summary>
        /// Default no-op for sheet, row and column shifts. Only tokens that store positions
        /// override these, as ExpressionToken does for rows and columns.
        /// </summary>
        internal virtual void SheetCorrect(XLSheet sheet, int delta)
        {
        }

        internal virtual void RowCorrect(XLSheet sheet, int row, int delta)
        {
        }

        internal virtual void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
        }

        /// <summary>
        /// Reads one byte per iteration and appends a symbol only for the comparison and arithmetic
        /// operators. Every other code adds nothing, so the result holds operator symbols alone.
        /// For example, the bytes for Add, Num and Mul give "+*".
        /// </summary>
        private static string Tokens(BinaryReader reader)
        {
            string s = string.Empty;
            for (int i = 0; i < reader.BaseStream.Length; i++)
            {
                TokenType tid = (TokenType)reader.ReadByte();
                switch (tid)
                {
                    case TokenType.Add: s += "+"; break;
                    case TokenType.Sub: s += "-"; break;
                    case TokenType.Mul: s += "*"; break;
                    case TokenType.Div: s += "/"; break;
                    case TokenType.LT: s += "<"; break;
                    case TokenType.LE: s += "<="; break;
                    case TokenType.EQ: s += "="; break;
                    case TokenType.GE: s += ">="; break;
                    case TokenType.GT: s += ">"; break;
                    // The not-equal operator is rendered as "!=" here.
                    case TokenType.NE: s += "!="; break;

                    // These codes fall through to an empty case and contribute no text.
                    case TokenType.No:
                    case TokenType.Exp:
                    case TokenType.Tbl:
                    case TokenType.Isect:
                    case TokenType.Union:
                    case TokenType.Range:
                    case TokenType.Uplus:
                    case TokenType.Uminus:
                    case TokenType.Percent:
                    case TokenType.Paren:
                    case TokenType.MissArg:
                    case TokenType.Str:
                    case TokenType.NatFmla:
                    case TokenType.Attr:
                    case TokenType.Sheet:
                    case TokenType.EndSheet:
                    case TokenType.Err:
                    case TokenType.Bool:
                    case TokenType.Int:
                    case TokenType.Num:
                    case TokenType.Array:
                    case TokenType.Func:
                    case TokenType.FuncVar:
                    case TokenType.Name:
                    case TokenType.Ref:
                    case TokenType.Area:
                    case TokenType.MemArea:
                    case TokenType.MemErr:
                    case TokenType.MemNoMem:
                    case TokenType.MemFunc:
                    case TokenType.RefErr:
                    case TokenType.AreaErr:
                    case TokenType.RefN:
                    case TokenType.AreaN:
                    case TokenType.MemAreaN:
                    case TokenType.MemNoMemN:
                    case TokenType.NameX:
                    case TokenType.Ref3d:
                    case TokenType.Area3d:
                    case TokenType.RefErr3d:
                    case TokenType.AreaErr3d:
                        break;
                }
            }
            return s;
        }
    }

    #region Operands
    #region Constants
    /// <summary>
    /// Has no body, so Length stays 1. It renders as a single space, which keeps its slot in an
    /// argument list visible.
    /// </summary>
    internal class MissingArgumentToken : ConstantToken
    {
        public MissingArgumentToken(C1XLBook book)
            : base(book)
        {
        }

        public override TokenType Identifier
        {
            get { return TokenType.MissArg; }
        }

        public override String ToString()
        {
            return " ";
        }
    }

    /// <summary>
    /// A string constant stored with a one-byte character count, a flags byte and either one byte
    /// or two bytes per character.
    /// </summary>
    internal class StringToken : ConstantToken
    {
        /// <summary>
        /// Null until Read or a setter assigns it. Value maps null to an empty string, but ToString
        /// uses this field directly.
        /// </summary>
        private String _value;

        public StringToken(C1XLBook book)
            : base(book)
        {
        }

        public StringToken(C1XLBook book, String s)
            : base(book)
        {
            _value = s;
        }

        public String Value
        {
            get
            {
                if (_value != null)
                {
                    return _value;
                }
                else
                {
                    return String.Empty;
                }
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Counts 1 identifier byte, 1 length byte and 1 flags byte, plus the characters after the
        /// same 255 cut that Write applies. For example, "abc" gives 3+3=6, and one character above
        /// 0x7F gives 1*2+3=5.
        /// </summary>
        public override int Length
        {
            get
            {
                string s = Value;
                s = s.Substring(0, Math.Min(s.Length, 255));
                // True when any character is above 0x7F, which selects the two-byte encoding
                // despite the variable's name.
                bool notUnicode = Contains(s);
                return s.Length * (notUnicode ? 2 : 1) + 3;
            }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Str; }
        }

        /// <summary>
        /// Reads the character count and then the flags byte. Only bit 0 of the flags is used, to
        /// choose two bytes per character.
        /// </summary>
        public override void Read(BinaryReader br)
        {
            base.Read(br);

            int length = (int)br.ReadByte();
            bool unicode = (br.ReadByte() & 0x01) != 0;

            // With a length of 0 the array is empty and nothing more is consumed. The method then
            // returns with _value unchanged.
            byte[] bytes = new byte[unicode ? 2 * length : length];
            br.Read(bytes, 0, bytes.Length);

            if (length == 0)
            {
                return;
            }

            // Latin-1 maps each stored byte to exactly one character, so single-byte strings
            // decode to the stored count.
            Encoding encoding = unicode ? Encoding.Unicode : Encoding.GetEncoding("iso-8859-1");
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                using (StreamReader sr = new StreamReader(stream, encoding))
                {
                    _value = sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Must emit exactly Length bytes: the identifier, the count byte, the flags byte and the
        /// character bytes, in that order.
        /// </summary>
        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);

            string s = this.Value;
            int length = s.Length;

            // The count is stored in one byte, so only the first 255 characters are written. A
            // 300-character value is cut to 255 here and in Length alike.
            s = s.Substring(0, Math.Min(length, 255));
            length = s.Length;

            bool notUnicode = Contains(s);

            bw.Write((byte)length);
            // Flag 0x01 marks the two-byte form that Read checks. It is set only when Contains
            // found a character above 0x7F.
            bw.Write((byte)(notUnicode ? 0x01 : 0));

            if (length == 0)
            {
                return;
            }

            // StreamWriter writes the two-byte UTF-16 preamble at the start of the stream, so the
            // buffer holds 2 extra bytes in that case. ASCII has no preamble and needs none.
            byte[] bytes = new byte[notUnicode ? 2 + 2 * length : length];
            Encoding encoding = notUnicode ? Encoding.Unicode : Encoding.ASCII;
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                using (StreamWriter sw = new StreamWriter(stream, encoding))
                {
                    sw.Write(s);
                }
            }

            // Skips the 2 preamble bytes in the UTF-16 case, so only 2*length character bytes
            // reach the output.
            bw.Write(bytes, notUnicode ? 2 : 0, notUnicode ? 2 * length : length);
        }

        public override String ToString()
        {
            return "\"" + _value + "\"";
        }

        /// <summary>
        /// Scans until the first character above 0x7F. An empty string returns false.
        /// </summary>
        private static bool Contains(string s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] > 0x7F)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// An error constant whose body is a single error-code byte, giving a Length of 2.
    /// </summary>
    internal class ErrorToken : ConstantToken
    {
        private byte val;

        public ErrorToken(C1XLBook book)
            : base(book)
        {
        }

        public ErrorToken(C1XLBook book, byte value)
            : base(book)
        {
            val = value;
        }

        public byte Value
        {
            get { return val; }
            set { val = (byte)value; }
        }

        public override int Length
        {
            get
            {
                return 1 + 1;
            }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Err; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            val = br.ReadByte();
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(val);
        }

        /// <summary>
        /// The text comes from the error value that XLCell.GetErrorValue looks up for the stored
        /// code.
        /// </summary>
        public override String ToString()
        {
            return XLCell.GetErrorValue(val).Message;
        }
    }

    /// <summary>
    /// A boolean constant with a one-byte body, giving a Length of 2.
    /// </summary>
    internal class BooleanToken : ConstantToken
    {
        private bool _value;

        public BooleanToken(C1XLBook book)
            : base(book)
        {
        }

        public BooleanToken(C1XLBook book, bool value)
            : base(book)
        {
            _value = value;
        }

        public bool Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override int Length
        {
            get
            {
                return 1 + 1;
            }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Bool; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            // BinaryReader.ReadBoolean consumes one byte and treats any nonzero byte as true.
            // Write emits 1 or 0.
            _value = br.ReadBoolean();
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(_value);
        }

        public override String ToString()
        {
            return _value ? "TRUE" : "FALSE";
        }
    }

    /// <summary>
    /// An integer constant with a two-byte body, giving a Length of 3.
    /// </summary>
    internal class IntergerToken : ConstantToken
    {
        private int _value;

        public IntergerToken(C1XLBook book)
            : base(book)
        {
        }

        public IntergerToken(C1XLBook book, int value)
            : base(book)
        {
            _value = value;
        }

        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override int Length
        {
            get
            {
                return 1 + 2;
            }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Int; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            // Stored as an unsigned 16-bit field in the file and read as unsigned here; Write
            // truncates to 16 bits.
            _value = br.ReadUInt16();
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            // The short cast keeps the low 16 bits. For example, 40000 is written as the bytes
            // 0x40 0x9C and reads back as 40000 through ReadUInt16, while 70000 comes back as
            // 4464.
            bw.Write((short)_value);
        }

        public override String ToString()
        {
            return _value.ToString();
        }
    }

    /// <summary>
    /// A floating-point constant with an eight-byte IEEE double body, giving a Length of 9.
    /// </summary>
    internal class NumberToken : ConstantToken
    {
        private double _value;

        public NumberToken(C1XLBook book)
            : base(book)
        {
        }

        public NumberToken(C1XLBook book, double value)
            : base(book)
        {
            _value = value;
        }

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override int Length
        {
            get
            {
                return 1 + 8;
            }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Num; }
        }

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

        public override String ToString()
        {
            // Invariant culture keeps '.' as the decimal separator whatever the current locale, so
            // 1.5 never renders as "1,5".
            return _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    #endregion Constants
    #endregion Operands

    #region Control
    /// <summary>
    /// Base for tokens that steer evaluation rather than carry values. They take no operands by
    /// default, and formula text is built from ToString plus any operands passed in.
    /// </summary>
    internal abstract class ControlToken : OperationToken
    {
        public ControlToken(C1XLBook book)
            : base(book)
        {
        }

        public override bool IsBaseToken
        {
            get { return true; }
        }

        public override int OperandCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Renders ToString followed by a parenthesised, comma-separated operand list when operands
        /// exist. For example, "SUM" with operands ["A1:A3", "B1"] gives "SUM(A1:A3,B1)". With no
        /// operands only ToString is returned.
        /// </summary>
        public override String ToFormula(string[] operands)
        {
            StringBuilder sb = new StringBuilder(ToString());

            // An AttributeToken with the Goto flag and one operand renders as ";" followed by that
            // operand, skipping its own text.
            if (operands.Length == 1 && this is AttributeToken && (((AttributeToken)this).Options & TokenAttributes.Goto) != 0)
            {
                return string.Format(";{0}", operands[0]);
            }

            if (operands.Length > 0)
            {
                sb.Append('(');
                for (int i = 0; i < operands.Length; ++i)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }
                    sb.Append(operands[i]);
                }
                sb.Append(')');
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// Points at a cell by zero-based row and column in its 4-byte body, and follows row and column
    /// shifts through its correction overrides.
    /// </summary>
    internal class ExpressionToken : ControlToken
    {
        private int _row;
        private int _col;

        public ExpressionToken(C1XLBook book)
            : base(book)
        {
        }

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

        public override int Length
        {
            get
            {
                return 1 + 4;
            }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Exp; }
        }

        /// <summary>
        /// Both fields are read as unsigned 16-bit values, so they range from 0 to 65535.
        /// </summary>
        public override void Read(BinaryReader br)
        {
            base.Read(br);
            _row = br.ReadUInt16();
            _col = br.ReadUInt16();
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            // The ushort casts keep the low 16 bits. Values outside 0 to 65535 after a correction
            // do not survive the round trip.
            bw.Write((ushort)_row);
            bw.Write((ushort)_col);
        }

        /// <summary>
        /// The row is shown one-based: a stored _row of 4 prints as 5 after the column text that
        /// CellReference.ColumnToString produces.
        /// </summary>
        public override String ToString()
        {
            return string.Format("Shared {0}{1}", CellReference.ColumnToString(this._col), this._row + 1);
        }

        /// <summary>
        /// Shifts the stored row when the changed row is at or above it. For example, with row=3
        /// and delta=2, a stored _row of 5 becomes 7, while a stored _row of 2 stays put. A null
        /// sheet, a negative row or a zero delta changes nothing.
        /// </summary>
        internal override void RowCorrect(XLSheet sheet, int row, int delta)
        {
            if (sheet == null || row < 0 || delta == 0)
            {
                return;
            }
            if (row <= this._row)
            {
                this._row += delta;
            }
        }

        /// <summary>
        /// Same rule as RowCorrect, applied to columns. A stored _col of 4 with col=4 and delta=-1
        /// becomes 3.
        /// </summary>
        internal override void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
            if (sheet == null || col < 0 || delta == 0)
            {
                return;
            }
            if (col <= this._col)
            {
                this._col += delta;
            }
        }
    }

    /// <summary>
    /// Has the same 4-byte row and column body as ExpressionToken but no correction overrides, so
    /// shifts leave it unchanged.
    /// </summary>
    internal class TableToken : ControlToken
    {
        private int _row;
        private int _col;

        public TableToken(C1XLBook book)
            : base(book)
        {
        }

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

        public override TokenType Identifier
        {
            get { return TokenType.Tbl; }
        }

        public override int Length
        {
            get
            {
                return 1 + 4;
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
            bw.Write((ushort)_row);
            bw.Write((ushort)_col);
        }

        public override String ToString()
        {
            return string.Format("Table {0}{1}", CellReference.ColumnToString(this._col), this._row + 1);
        }
    }

    /// <summary>
    /// Has no body, so Length stays 1, and it renders as "?".
    /// </summary>
    internal class NatFormulaToken : ControlToken
    {
        public NatFormulaToken(C1XLBook book)
            : base(book)
        {
        }

        public override TokenType Identifier
        {
            get { return TokenType.NatFmla; }
        }

        public override String ToString()
        {
            return "?";
        }
    }

    /// <summary>
    /// Carries an options byte and a 16-bit value whose meaning depends on the flags set. With
    /// OptimizedChoose, a table of Value+1 unsigned 16-bit offsets follows the value.
    /// </summary>
    internal class AttributeToken : ControlToken
    {
        /// <summary>
        /// Flags tested bit by bit in most members. Spaces, however, compares for exact equality
        /// with Space.
        /// </summary>
        private TokenAttributes _options;
        private int _value;
        /// <summary>
        /// Created only when the OptimizedChoose flag is set. Read and Write in this class never
        /// fill it.
        /// </summary>
        private List<Token> _cases;
        private List<int> _offsets;

        public AttributeToken(C1XLBook book)
            : base(book)
        {
        }

        public AttributeToken(C1XLBook book, TokenAttributes opts, int value)
            : base(book)
        {
            this.Options = opts;
            this.Value = value;
        }

        /// <summary>
        /// Packs the kind into the low byte and the count into the high byte. For example, a
        /// SpacesType of 1 with a count of 3 gives 0x0301.
        /// </summary>
        public AttributeToken(C1XLBook book, SpacesType spacesType, int count)
            : base(book)
        {
            this.Options = TokenAttributes.Space;
            this.Value = ((byte)spacesType | count << 8) & 0xFFFF;
        }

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

        /// <summary>
        /// Lazily created on the first access while OptimizedChoose is set, and null otherwise.
        /// Options must therefore be assigned before this is used.
        /// </summary>
        public List<int> Offsets
        {
            get
            {
                if ((this._options & TokenAttributes.OptimizedChoose) != 0)
                {
                    if (_offsets == null)
                    {
                        _offsets = new List<int>();
                    }
                    return _offsets;
                }
                return null;
            }
        }

        public List<Token> Cases
        {
            get
            {
                if ((this._options & TokenAttributes.OptimizedChoose) != 0)
                {
                    if (_cases == null)
                    {
                        _cases = new List<Token>();
                    }
                    return _cases;
                }
                return null;
            }
        }

        /// <summary>
        /// Reads and writes the high byte of Value, but only when Options is exactly Space. With
        /// other bits also set, the getter returns 0 and the setter does nothing.
        /// </summary>
        internal int Spaces
        {
            get
            {
                if (this.Options == TokenAttributes.Space)
                {
                    return this.Value >> 8;
                }
                return 0;
            }
            set
            {
                if (this.Options == C1.ZenraFen.Tokens.TokenAttributes.Space)
                {
                    // Keeps the low byte, which holds the spaces kind. A value of 2 over an old
                    // Value of 0x0301 gives 0x0201.
                    this.Value = value << 8 | this.Value & 255;
                }
            }
        }

        /// <summary>
        /// Works on the low byte of Value whatever Options holds. The setter keeps the high byte
        /// through the 0xFF00 mask.
        /// </summary>
        internal SpacesType SpacesType
        {
            get
            {
                return (SpacesType)(byte)(this.Value & 255);
            }
            set
            {
                this.Value = (byte)value | this.Value & 65280;
            }
        }

        /// <summary>
        /// With OptimizedChoose, counts 1 identifier byte, 1 options byte, 2 value bytes and two
        /// bytes for each of Value+1 offsets. A Value of 3 gives 1+3+8=12. Otherwise the size is 4.
        /// </summary>
        public override int Length
        {
            get
            {
                if ((this._options & TokenAttributes.OptimizedChoose) != 0)
                {
                    return 1 + 3 + 2 * (Value + 1);
                }
                return 1 + 3;
            }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Attr; }
        }

        /// <summary>
        /// Options is set before the flag test and the Offsets access. Without that order Offsets
        /// would return null.
        /// </summary>
        public override void Read(BinaryReader br)
        {
            base.Read(br);
            this.Options = (TokenAttributes)br.ReadByte();
            // Read as a signed 16-bit value and stored widened to int. Write casts it back with
            // the same 16 bits.
            this.Value = br.ReadInt16();
            if ((this._options & TokenAttributes.OptimizedChoose) != 0)
            {
                // Reads Value+1 offsets, the count that Length assumes.
                for (int i = 0; i <= this.Value; i++)
                {
                    this.Offsets.Add(br.ReadUInt16());
                }
            }
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write((byte)this.Options);
            bw.Write((short)this.Value);
            if ((this._options & TokenAttributes.OptimizedChoose) != 0)
            {
                // Writes however many offsets the list holds. Length therefore matches only while
                // Offsets keeps exactly Value+1 entries, as Read leaves it.
                for (int i = 0; i < this.Offsets.Count; i++)
                {
                    bw.Write((ushort)this.Offsets[i]);
                }
            }
        }

        /// <summary>
        /// Flags are checked in a fixed order and the first one set decides. SemiVolatile,
        /// OptimizedChoose, Baxcel and Space give 0, while OptimizedIf, Goto and Sum give 1. With
        /// no flag set, the ControlToken default of 0 applies.
        /// </summary>
        public override int OperandCount
        {
            get
            {
                if ((this._options & TokenAttributes.SemiVolatile) != 0)
                {
                    return 0;
                }
                if ((this._options & TokenAttributes.OptimizedIf) != 0)
                {
                    return 1;
                }
                if ((this._options & TokenAttributes.OptimizedChoose) != 0)
                {
                    return 0;
                }
                if ((this._options & TokenAttributes.Goto) != 0)
                {
                    return 1;
                }
                if ((this._options & TokenAttributes.Sum) != 0)
                {
                    return 1;
                }
                if ((this._options & TokenAttributes.Baxcel) != 0)
                {
                    return 0;
                }
                if ((this._options & TokenAttributes.Space) != 0)
                {
                    return 0;
                }
                return base.OperandCount;
            }
        }

        /// <summary>
        /// Appends a label for each flag that is set. SemiVolatile and Goto add nothing, so a token
        /// with only those flags renders as an empty string.
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            if ((this._options & TokenAttributes.SemiVolatile) != 0)
            {
                sb.Append(string.Empty);
            }
            if ((this._options & TokenAttributes.OptimizedIf) != 0)
            {
                sb.Append("IF");
            }
            if ((this._options & TokenAttributes.OptimizedChoose) != 0)
            {
                sb.Append("CHOOSE");
            }
            if ((this._options & TokenAttributes.Goto) != 0)
            {
                sb.Append(string.Empty);
            }
            if ((this._options & TokenAttributes.Sum) != 0)
            {
                sb.Append("SUM");
            }
            if ((this._options & TokenAttributes.Baxcel) != 0)
            {
                sb.Append("ATTR(baxcel)");
            }
            if ((this._options & TokenAttributes.Space) != 0)
            {
                sb.Append(" ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// As in OperandCount, the first matching flag picks the rendering. SemiVolatile and
        /// OptimizedChoose render as empty text, and Sum goes through the parenthesised form, so
        /// one operand "A1:A3" gives "SUM(A1:A3)".
        /// </summary>
        public override String ToFormula(string[] operands)
        {
            if ((this._options & TokenAttributes.SemiVolatile) != 0)
            {
                return string.Empty;
            }
            // Applies only when the single operand starts with "SPECIAL". That prefix becomes "IF"
            // and every "GOTO" marker is removed. When the operand has another form, the checks
            // continue down the list.
            if ((this._options & TokenAttributes.OptimizedIf) != 0 && operands.Length == 1 && operands[0].StartsWith("SPECIAL"))
            {
                return operands[0].Replace("SPECIAL", "IF").Replace("GOTO", string.Empty);
            }
            if ((this._options & TokenAttributes.OptimizedChoose) != 0)
            {
                return string.Empty;
            }
            // Prefixes the single operand with "GOTO", the marker that the OptimizedIf branch
            // strips out again.
            if ((this._options & TokenAttributes.Goto) != 0 && operands.Length == 1)
            {
                return string.Format("GOTO{0}", operands[0]);
            }
            if ((this._options & TokenAttributes.Sum) != 0)
            {
                return base.ToFormula(operands);
            }
            // Puts one space before each operand, whatever count the Spaces property holds. For
            // example, ["A1", "B1"] gives " A1 B1".
            if ((this._options & TokenAttributes.Space) != 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < operands.Length; i++)
                {
                    sb.Append(' ');
                    sb.Append(operands[i]);
                }
                return sb.ToString();
            }
            return base.ToFormula(operands);
        }
    }

    /// <summary>
    /// Has no body, so Length stays 1, and it renders as "?", the same as EndSheetToken.
    /// </summary>
    internal class SheetToken : ControlToken
    {
        public SheetToken(C1XLBook book)
            : base(book)
        {
        }

        public override TokenType Identifier
        {
            get { return TokenType.Sheet; }
        }

        public override String ToString()
        {
            return "?";
        }
    }

    internal class EndSheetToken : ControlToken
    {
        public EndSheetToken(C1XLBook book)
            : base(book)
        {
        }

        public override TokenType Identifier
        {
            get { return TokenType.EndSheet; }
        }

        public override String ToString()
        {
            return "?";
        }
    }
    #endregion

    /// <summary>
    /// Describes one function: its FuncItemType index, whether its argument count is fixed, its
    /// argument count, its return class and the class of each parameter.
    /// </summary>
    internal struct FuncItem
    {
        public bool Fixed;
        public FuncItemType Index;
        public int ArgumentCount;
        public ParamClassType ReturnClass;
        /// <summary>
        /// Null when the count is zero, through the single-class constructor. Otherwise it holds
        /// whatever array the caller supplied.
        /// </summary>
        public ParamClassType[] ParamClasses;

        /// <summary>
        /// These two overloads forward with fixedFunc set to false. A call with one ParamClassType
        /// binds to this overload, which fills every slot with that class.
        /// </summary>
        public FuncItem(FuncItemType fi, string name, ParamClassType ret, int args, ParamClassType param)
            : this(fi, name, false, ret, args, param)
        {
        }
        public FuncItem(FuncItemType fi, string name, ParamClassType ret, int args, params ParamClassType[] pcs)
            : this(fi, name, false, ret, args, pcs)
        {
        }

        /// <summary>
        /// Fills Math.Abs(args) slots with the same class, so an args of -3 still yields three
        /// entries. An args of 0 leaves ParamClasses null.
        /// </summary>
        public FuncItem(FuncItemType fi, string name, bool fixedFunc, ParamClassType ret, int args, ParamClassType param)
        {
            Index = fi;
            Fixed = fixedFunc;
            ArgumentCount = args;
            ReturnClass = ret;
            ParamClasses = null;
            if (args != 0)
            {
                int abs = Math.Abs(args);
                ParamClasses = new ParamClassType[abs];
                for (int i = 0; i < abs; ++i)
                {
                    ParamClasses[i] = param;
                }
            }
        }

        /// <summary>
        /// Stores the caller's array reference as given. Later changes to that array show through
        /// this item, and its length need not match args.
        /// </summary>
        public FuncItem(FuncItemType fi, string name, bool fixedFunc, ParamClassType ret, int args, ParamClassType[] pcs)
        {
            Index = fi;
            Fixed = fixedFunc;
            ArgumentCount = args;
            ReturnClass = ret;
            ParamClasses = pcs;
        }

        /// <summary>
        /// Each access builds a new value with index UNKNOWN, fixed set, no arguments and a null
        /// ParamClasses.
        /// </summary>
        public static FuncItem Empty
        {
            get
            {
                return new FuncItem(FuncItemType.UNKNOWN, null, true, ParamClassType.None, 0, ParamClassType.None);
            }
        }

        /// <summary>
        /// Each access builds a new value with index SPECIAL, a Reference return class and three
        /// Reference parameters.
        /// </summary>
        public static FuncItem Special
        {
            get
            {
                return new FuncItem(FuncItemType.SPECIAL, "SPECIAL", true, ParamClassType.Reference, 3, ParamClassType.Reference);
            }
        }

        /// <summary>
        /// Compares only Index, so any item indexed UNKNOWN counts as empty whatever its other
        /// fields hold.
        /// </summary>
        public bool IsEmpty
        {
            get { return Index == FuncItemType.UNKNOWN; }
        }

        public bool IsSpecial
        {
            get { return Index == FuncItemType.SPECIAL; }
        }
    }
}
