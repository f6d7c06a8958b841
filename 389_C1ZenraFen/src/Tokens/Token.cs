/*
 * Defines the base of all formula tokens and the unary operators. Each token carries its book, an
 * operand class and a list of child tokens; the class is packed into the top bits of the
 * identifier byte on write and unpacked on read. Create reads one identifier byte, maps it to a
 * concrete token type, rewinds one byte and lets that token's Read consume the whole encoding, so
 * every Read override must start by reading the identifier again. Formula text is built from each
 * token's ToString and, for operators, from their children or a supplied operand list.
 */
using System;
using System.Text;
using System.IO;

using System.Collections.Generic;

namespace C1.ZenraFen.Tokens
{
	internal abstract class Token
	{
		C1XLBook m_book;
        private ParamClassType _paramClass;

		/// <summary>
		/// Child tokens are this token's operands in the tree; the Formula overrides and ChildCount
		/// walk them.
		/// </summary>
		private List<Token> _children;

		#region Public Abstract Properties/Methods (needed by XLS)
		public abstract TokenType Identifier { get; }
		#endregion

		public Token(C1XLBook book)
		{
			_paramClass = ParamClassType.None;

			_children = new List<Token>();
			m_book = book;
		}

		#region Properties
		public virtual String Formula
		{
			get
			{
				return ToString();
			}
		}

		public virtual int Length
		{
			get
			{
				return 1;
			}
		}

		public virtual bool IsBaseToken
		{
			get
			{
				return false;
			}
		}

		public List<Token> Children
		{
			get
			{
				return _children;
			}
		}

        /// <summary>
        /// Counts all descendants, not just direct children: two children where the first has one
        /// child of its own give (1 + 1) + (0 + 1) = 3. SetParamClass uses this count to step past
        /// a token's subtree in a formula's token array.
        /// </summary>
        public int ChildCount
        {
            get
            {
                int count = 0;
                foreach (Token child in Children)
                {
                    count += child.ChildCount;
                    count++;
                }
                return count;
            }
        }

        public ParamClassType ParamClass
        {
            get
            {
                return _paramClass;
            }
            set
            {
                if (_paramClass != value)
                {
                    _paramClass = value;
                }
            }
        }
		#endregion


        public C1XLBook Book
		{
			get
			{
                return m_book;
			}
		}

		/// <summary>
		/// Packs the class above the low five bits of the identifier: class 2 with an identifier
		/// whose low bits are 0x1A gives (2 &lt;&lt; 5) | 0x1A = 0x5A, which Create decodes back to
		/// class 2.
		/// </summary>
		internal byte RealIdentifier
		{
			get
			{
                return (byte)(((byte)ParamClass) << 5 | ((byte)Identifier & 0x1f));
			}
		}

		internal FileFormat BiffVersion
		{
			get
			{
				return FileFormat.Biff8;
			}
		}
		
		#region Public Methods

		/// <summary>
		/// Keeps only the class bits; the token type is fixed by the concrete class, not by this
		/// byte.
		/// </summary>
		internal void ReadIdentifier( byte by ) {
            ParamClass = (ParamClassType)(by >> 5);
		}

        public virtual void Read(System.IO.BinaryReader br)
		{
			ReadIdentifier( br.ReadByte() );
		}


        public virtual void Write(System.IO.BinaryWriter bw)
		{
	        bw.Write(RealIdentifier);
		}


		/// <summary>
		/// MemberwiseClone copies fields one level deep, so the clone shares the Children list
		/// object with the source; only the book is replaced.
		/// </summary>
		public Token Clone( C1XLBook book ) {
			Token tok = (Token) MemberwiseClone();
			tok.m_book = book;
			return tok;
		}

        public static Token Create(BinaryReader br, C1XLBook book)
		{
			Token tok = null;
			//read identifier
			byte by = br.ReadByte();
			// The class is the top three bits. The type folds the class variants together: when
			// bit 0x40 is set, bit 0x20 is forced on before masking to six bits, so 0x3A, 0x5A and
			// 0x7A all become 0x3A, while a code with neither bit, such as 0x03, stays 0x03.
			ParamClassType paramclass = (ParamClassType)( by >> 5 ),
                btype = (ParamClassType)(byte)( ( ( by & 0x40 ) != 0 ? ( by | 0x20 ) : by ) & 0x3F  );

			switch((TokenType)btype)
			{
                case TokenType.No: tok = new NoneToken(book); break;
				case TokenType.Exp: tok = new ExpressionToken( book ); break;
				// The position is restored after the 40-byte read, so the table token starts from
				// the same place as every other case.
				case TokenType.Tbl: {
					long save = br.BaseStream.Position;
					byte []tmp = new byte[40];
					br.Read(tmp, 0, 40 );
					br.BaseStream.Position = save;
					tok = new TableToken( book );
				} break;

				case TokenType.Add: tok = new AdditionToken(book); break;
				case TokenType.Sub: tok = new SubtractionToken(book); break;
				case TokenType.Mul: tok = new MultiplicationToken(book); break;
				case TokenType.Div: tok = new DivisionToken(book); break;
				case TokenType.Power: tok = new ExponentiationToken(book); break;
				case TokenType.Concat: tok = new ConcatenationToken(book); break;
				case TokenType.LT: tok = new LessToken(book); break;
				case TokenType.LE: tok = new LessEqualToken(book); break;
				case TokenType.EQ: tok = new EqualToken(book); break;
				case TokenType.GE: tok = new GreaterEqualToken(book); break;
				case TokenType.GT: tok = new GreaterToken(book); break;
				case TokenType.NE: tok = new NotEqualToken(book); break;
				case TokenType.Isect: tok = new IntersectionToken(book); break;
				case TokenType.Union: tok = new UnionToken(book); break;
				case TokenType.Range: tok = new RangeToken(book); break;

				case TokenType.Uplus: tok = new UnaryPlusToken(book); break;
				case TokenType.Uminus: tok = new UnaryMinusToken(book); break;
				case TokenType.Percent: tok = new PercentToken(book); break;
				case TokenType.Paren: tok = new ParenthesesToken(book); break;
				case TokenType.MissArg: tok = new MissingArgumentToken(book); break;

				case TokenType.Str: tok = new StringToken( book ); break;
				case TokenType.NatFmla: tok = new NatFormulaToken( book ); break;
				case TokenType.Attr: tok = new AttributeToken(book); break;
				case TokenType.Sheet: tok = new SheetToken(book); break;
				case TokenType.EndSheet: tok = new EndSheetToken( book ); break;
				case TokenType.Err: tok = new ErrorToken(book); break;

				case TokenType.Bool: tok = new BooleanToken(book); break;
				case TokenType.Int: tok = new IntergerToken(book); break;
				case TokenType.Num: tok = new NumberToken(book); break;

				case TokenType.Array: tok = new ArrayToken(book); break;
				case TokenType.Func: tok = new FunctionFixedToken(book); break;
				case TokenType.FuncVar: tok = new FunctionVariableToken(book); break;

				case TokenType.Name: tok = new NameToken(book); break;
				case TokenType.Ref: tok = new ReferenceToken(book); break;
				case TokenType.Area: tok = new AreaToken(book); break;
				case TokenType.MemArea: tok = new MemoryAreaToken(book); break;
				case TokenType.MemErr: tok = new MemoryErrorToken(book); break;
				case TokenType.MemFunc: tok = new MemoryFunctionToken(book); break;
				case TokenType.RefErr: tok = new ReferenceErrorToken(book); break;
				case TokenType.AreaErr: tok = new AreaErrorToken(book); break;
				case TokenType.RefN: tok = new ReferenceNToken(book); break;
				case TokenType.AreaN: tok = new AreaNToken(book); break;
				case TokenType.MemAreaN: tok = new MemoryAreaNToken(book); break;

				case TokenType.NameX: tok = new ExternalNameToken(book); break;
				case TokenType.Ref3d: tok = new Reference3DToken( book); break;
				case TokenType.Area3d: tok = new Area3DToken(book); break;
				case TokenType.RefErr3d: tok = new ReferenceError3DToken(book); break;
				case TokenType.AreaErr3d: tok = new AreaError3DToken(book); break;
				// An unrecognised code returns null, with the stream left just past the identifier
				// byte.
				default: break;
			}
			if ( (Object) tok != null ) {
				// Steps back over the identifier so the token's Read sees the full encoding; the
				// class set here is read again from that byte.
				br.BaseStream.Position--;
				tok.ParamClass = paramclass;
				tok.Read(br);
			}
			return tok;
		}


		#endregion

		#region Internal Methods
		/// <summary>
		/// These do nothing by default; reference tokens override them to shift their stored sheet,
		/// row or column by delta.
		/// </summary>
		internal virtual void SheetCorrect( XLSheet sheet, int delta ) {
		}


		internal virtual void RowCorrect( XLSheet sheet, int row, int delta ) {
		}
		

		internal virtual void ColumnCorrect( XLSheet sheet, int col, int delta ) {
		}
		#endregion

		#region Private Static Methods
		/// <summary>
		/// Reads one byte per unit of stream length and emits symbols only for add, subtract,
		/// multiply, divide and the six comparisons, with "!=" for not-equal; every other code adds
		/// nothing.
		/// </summary>
		private static String ToText( BinaryReader br ) {
			String ret = String.Empty;
			for ( int i = 0; i < br.BaseStream.Length; i++ ) {
				switch( (TokenType)br.ReadByte() ) {
					case TokenType.No: break;
					// Unary Operations
					case TokenType.Uplus: break;
					case TokenType.Uminus: break;
					case TokenType.Percent: break;
					case TokenType.Paren: break;
						// Binary Operations
					case TokenType.Add: ret += "+"; break;
					case TokenType.Sub: ret += "-"; break;
					case TokenType.Mul: ret += "*"; break;
					case TokenType.Div: ret += "/"; break;
					case TokenType.LT: ret += "<"; break;
					case TokenType.LE: ret += "<="; break;
					case TokenType.EQ: ret += "="; break;
					case TokenType.GE: ret += ">="; break;
					case TokenType.GT: ret += ">"; break;
					case TokenType.NE: ret += "!="; break;
					case TokenType.Isect: break;
					case TokenType.Union: break;
					case TokenType.Range: break;

					case TokenType.MissArg: break;
	//Constants					
	// (Tokens that generally place constant values on the stack)
					case TokenType.Str: break;				// string
					case TokenType.Exp: break;				// 2 byte row and col reference to array first cell
					case TokenType.Tbl: break;				// 2 byte row and col reference to array first cell
					case TokenType.NatFmla: break;
					case TokenType.Attr: break;				// various attributes
					case TokenType.Sheet: break;
					case TokenType.EndSheet: break;
					case TokenType.Err: break;
					case TokenType.Bool: break;
					case TokenType.Int: break;				// 2 byte unsigned int
					case TokenType.Num: break;				// 8 byte IEEE 754 float

					case TokenType.Array:			// placeholder for array constant
					case TokenType.Func:			// built-in sheet function with fixed number of arguments
					case TokenType.FuncVar:			// built-in sheet function or user defined function
						break;
					case TokenType.Name: break;
					case TokenType.Ref: break;
					case TokenType.Area: break;
					case TokenType.MemArea: break;
					case TokenType.MemErr: break;
					case TokenType.MemNoMem: break;
					case TokenType.MemFunc: break;
					case TokenType.RefErr: break;
					case TokenType.AreaErr: break;
					case TokenType.RefN: break;
					case TokenType.AreaN: break;
					case TokenType.MemAreaN: break;
					case TokenType.MemNoMemN: break;
					case TokenType.NameX: break;
					case TokenType.Ref3d: break;
					case TokenType.Area3d: break;
					case TokenType.RefErr3d: break;
					case TokenType.AreaErr3d: break;
					default:
						break;
				}
			}

			return ret;
		}
		#endregion
	}

    /// <summary>
    /// Operators state how many operands they take and provide a ToFormula that combines operand
    /// strings already rendered.
    /// </summary>
    internal abstract class OperationToken : Token
    {

        #region Abstract Methods/Properties (needed by Descendants and XLS)

        public abstract int OperandCount { get; }
        public abstract int OperandSpace { get; }

        public abstract String ToFormula(String[] operands);

        #endregion Abstract Methods/Properties (needed by Descendants and XLS)

        #region Constructors

        public OperationToken(C1XLBook book)
					: base(book)
        {
        }

        #endregion Constructors

	}





	/// <summary>
	/// Prefix by default: the symbol from ToString is followed by the operands, so a minus token
	/// with child A1 gives -A1. Operators that are not prefix override Formula and ToFormula.
	/// </summary>
	internal abstract class UnaryToken : OperationToken
	{
		#region Abstract overloads
		public override int OperandSpace
		{
			get
			{
				return 0;
			}
		}
		#endregion

		#region Constructors
		public UnaryToken(C1XLBook book) : base( book )
		{
		}

		#endregion

		#region Properties

		public override int OperandCount
		{
			get
			{
			    return 1;
			}
		}

		public override bool IsBaseToken
		{
			get
			{
				return true;
			}
		}

		public override String Formula
		{
			get
			{
				// Appends every child's formula after the symbol, with no separators.
				int nCount = Children.Count;
				StringBuilder sb = new StringBuilder( base.Formula );
				for ( int i = 0; i < nCount; i++ ) {
					sb.Append( Children[i].Formula );
				}
				return sb.ToString();
			}
		}
		#endregion

		public override String ToFormula( String[] operands )
		{
			StringBuilder sb = new StringBuilder(ToString());
			for (int i = 0; i < operands.Length; i++ )
			{
				sb.Append(operands[i]);
			}
			return sb.ToString();
		}

	}
    /// <summary>
    /// No operation
    /// </summary>
    internal class NoneToken : UnaryToken
    {
        #region Constructors
        public NoneToken(C1XLBook book)
            : base(book)
        {
        }

        #endregion

        public override TokenType Identifier
        {
            get
            {
                return TokenType.No;
            }
        }

        /// <summary>
        /// The symbol is empty, so a no-op token's Formula is just its children's text joined.
        /// </summary>
        public override String ToString()
        {
            return String.Empty;
        }


    }
	internal class UnaryPlusToken : UnaryToken
	{

		#region Constructors
		public UnaryPlusToken(C1XLBook book) : base( book )
		{
		}

		#endregion

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Uplus;
			}
		}

		public override String ToString()
		{
			return "+";
		}
	}

	internal class UnaryMinusToken : UnaryToken
	{
		#region Constructors
		public UnaryMinusToken( C1XLBook book ) : base( book )
		{
		}

		#endregion

		#region Overloads/Implements ExpressionToken Members

		public override TokenType Identifier
		{
			get { return TokenType.Uminus; }
		}

		public override String ToString()
		{
			return "-";
		}
		#endregion

	}

	internal class PercentToken : UnaryToken
	{
		#region Constructors
		public PercentToken(C1XLBook book) : base( book )
		{
		}

		#endregion

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Percent;
			}
		}


		/// <summary>
		/// Postfix: exactly one child is required, otherwise a FormatException names the
		/// identifier; child 5 gives 5%.
		/// </summary>
		public override String Formula
		{
			get
			{
                if (Children.Count != 1)
                    throw new System.FormatException(Identifier.ToString());
				return Children[0].Formula + "%";
			}
		}

        public override String ToFormula(String[] operands)
		{
			return operands[0] + "%";
		}

		public override String ToString()
		{
			return "%";
		}
	}

	internal class ParenthesesToken : UnaryToken
	{
		#region Constructors
		public ParenthesesToken(C1XLBook book) : base( book )
		{
		}

		#endregion

		public override TokenType Identifier
		{
			get
			{
				return TokenType.Paren;
			}
		}

		/// <summary>
		/// Wraps its single child, so A1+B1 gives (A1+B1); any other child count throws
		/// FormatException. ToFormula uses only operands[0].
		/// </summary>
		public override String Formula
		{
			get
			{
                if (Children.Count != 1)
                    throw new System.FormatException(Identifier.ToString());
				return "(" + Children[0].Formula + ")";
			}
		}

		public override String ToFormula(String[] operands)
		{
			return "(" + operands[0] + ")";
		}

        public override String ToString()
		{
			return "()";
		}
	}


}
