/*
 * Provides the base of the formula token model and the factory that turns a binary formula stream
 * into token objects. Create reads one identifier byte and splits it into a parameter class and a
 * token type, then builds the matching subclass. It steps back one byte so the subclass's Read
 * consumes its whole record, identifier included. Write emits the recombined byte from
 * RealIdentifier, followed by any data a subclass adds. Every token keeps its book for resolving
 * sheets, and tokens can form a tree through Children, whose size ChildCount reports. The
 * sheet/row/column correction hooks do nothing here, and reference tokens override them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Xaml.Excel.Tokens
{
    internal abstract class Token
    {
        /// <summary>
        /// Clone replaces _book. _children starts empty, and copies made by MemberwiseClone share
        /// the same list.
        /// </summary>
        C1XLBook _book;
        ParamClassType _paramClass;
        List<Token> _children;

        public Token(C1XLBook book)
        {
            _paramClass = ParamClassType.None;
            _children = new List<Token>();
            _book = book;
        }

        public abstract TokenType Identifier { get; }
        /// <summary>
        /// By default a token renders as its ToString text. Operator tokens override this to
        /// combine their children.
        /// </summary>
        public virtual string Formula { get { return ToString(); } }
        /// <summary>
        /// Record size in bytes. The default of 1 covers a bare identifier byte, and tokens with
        /// data report more.
        /// </summary>
        public virtual int Length { get { return 1; } }
        public virtual bool IsBaseToken { get { return false; } }

        public List<Token> Children { get { return _children; } }
        /// <summary>
        /// Counts all descendants, not only direct children. A token with children X and Y, where X
        /// has one child, gives (1+1) + (0+1) = 3. Scans over a flat token array add this to the
        /// index to step past a subtree.
        /// </summary>
        public int ChildCount
        {
            get
            {
                int childLen = 0;
                foreach (var child in Children)
                {
                    childLen += child.ChildCount;
                    childLen += 1;
                }
      
                return childLen;
            }
        }
        public ParamClassType ParamClass
        {
            get { return _paramClass; }
            set
            {
                if (_paramClass != value)
                    _paramClass = value;
            }
        }
        public C1XLBook Book { get { return _book; } }

        /// <summary>
        /// Puts the class in bits 5 and up and the type in the low five bits. Class value 1 with
        /// type 0x24 gives 0x20 | 0x04 = 0x24, and class value 2 gives 0x44. Create folds such
        /// variants back into one type.
        /// </summary>
        internal byte RealIdentifier { get { return (byte)((byte)ParamClass << 5 | (byte)Identifier & 0x1F); } }
        internal FileFormat BiffVersion { get { return FileFormat.OpenXml; } }
        /// <summary>
        /// Takes only the class bits, because the token's type is fixed by its subclass.
        /// </summary>
        internal void ReadIdentifier(byte by)
        {
            ParamClass = (ParamClassType)(by >> 5);
        }

        public virtual void Read(BinaryReader br)
        {
            ReadIdentifier(br.ReadByte());
        }
        public virtual void Write(BinaryWriter bw)
        {
            bw.Write(RealIdentifier);
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so the clone shares the Children list and any
        /// reference-typed subclass state with the original. Only the book reference is replaced.
        /// </summary>
        public Token Clone(C1XLBook book)
        {
            Token token = (Token)MemberwiseClone();
            token._book = book;
            return token;
        }

        /// <summary>
        /// Reads one token record. Returns null when the type has no case in the switch, and then
        /// the stream stays one byte past the identifier.
        /// </summary>
        public static Token Create(BinaryReader br, C1XLBook book)
        {
            Token token = null;
            byte by = br.ReadByte();
            ParamClassType pc = (ParamClassType)(by >> 5);
            // Folds the class variants of a type into one code: a byte with bit 0x40 also gets
            // 0x20, and then the top two bits are masked off. 0x24, 0x44 and 0x64 all become 0x24,
            // while a byte such as 0x03 stays 0x03.
            TokenType ptg = (TokenType)(((by & 0x40) != 0 ? by | 0x20 : by) & 0x3f);

            switch (ptg)
            {
                case TokenType.No:
                    token = new NoneToken(book);
                    break;
                case TokenType.Exp:
                    token = new ExpressionToken(book);
                    break;
                case TokenType.Tbl:
                    {
                        // The 40-byte read is undone by restoring the saved position, so the
                        // stream is back just after the identifier before TableToken.Read runs.
                        long delta = br.BaseStream.Position;
                        byte[] temp = new byte[40];
                        br.Read(temp, 0, 40);
                        br.BaseStream.Position = delta;
                        token = new TableToken(book);
                    }
                    break;
                case TokenType.Add:
                    token = new AdditionToken(book);
                    break;
                case TokenType.Sub:
                    token = new SubtractionToken(book);
                    break;
                case TokenType.Mul:
                    token = new MultiplicationToken(book);
                    break;
                case TokenType.Div:
                    token = new DivisionToken(book);
                    break;
                case TokenType.Power:
                    token = new ExponentiationToken(book);
                    break;
                case TokenType.Concat:
                    token = new ConcatenationToken(book);
                    break;
                case TokenType.LT:
                    token = new LessToken(book);
                    break;
                case TokenType.LE:
                    token = new LessEqualToken(book);
                    break;
                case TokenType.EQ:
                    token = new EqualToken(book);
                    break;
                case TokenType.GE:
                    token = new GreaterEqualToken(book);
                    break;
                case TokenType.GT:
                    token = new GreaterToken(book);
                    break;
                case TokenType.NE:
                    token = new NotEqualToken(book);
                    break;
                case TokenType.Isect:
                    token = new IntersectionToken(book); 
                    break;
                case TokenType.Union:
                    token = new UnionToken(book);
                    break;
                case TokenType.Range:
                    token = new RangeToken(book);
                    break;
                case TokenType.Uplus:
                    token = new UnaryPlusToken(book);
                    break;
                case TokenType.Uminus:
                    token = new UnaryMinusToken(book);
                    break;
                case TokenType.Percent:
                    token = new PercentToken(book);
                    break;
                case TokenType.Paren:
                    token = new ParenthesesToken(book);
                    break;
                case TokenType.MissArg:
                    token = new MissingArgumentToken(book);
                    break;
                case TokenType.Str:
                    token = new StringToken(book);
                    break;
                case TokenType.NatFmla:
                    token = new NatFormulaToken(book);
                    break;
                case TokenType.Attr:
                    token = new AttributeToken(book);
                    break;

                case TokenType.Sheet:
                    token = new SheetToken(book);
                    break;
                case TokenType.EndSheet:
                    token = new EndSheetToken(book);
                    break;
                case TokenType.Err:
                    token = new ErrorToken(book);
                    break;
                case TokenType.Bool:
                    token = new BooleanToken(book);
                    break;
                case TokenType.Int:
                    token = new IntergerToken(book);
                    break;
                case TokenType.Num:
                    token = new NumberToken(book);
                    break;
                case TokenType.Array:
                    token = new ArrayToken(book);
                    break;
                case TokenType.Func:
                    token = new FunctionFixedToken(book);
                    break;
                case TokenType.FuncVar:
                    token = new FunctionVariableToken(book);
                    break;
                case TokenType.Name:
                    token = new NameToken(book);
                    break;
                case TokenType.Ref:
                    token = new ReferenceToken(book);
                    break;
                case TokenType.Area:
                    token = new AreaToken(book);
                    break;
                case TokenType.MemArea:
                    token = new MemoryAreaToken(book);
                    break;
                case TokenType.MemErr:
                    token = new MemoryErrorToken(book);
                    break;
                case TokenType.MemFunc:
                    token = new MemoryFunctionToken(book);
                    break;
                case TokenType.RefErr:
                    token = new ReferenceErrorToken(book);
                    break;
                case TokenType.AreaErr:
                    token = new AreaErrorToken(book);
                    break;
                case TokenType.RefN:
                    token = new ReferenceNToken(book);
                    break;
                case TokenType.AreaN:
                    token = new AreaNToken(book);
                    break;
                case TokenType.MemAreaN:
                    token = new MemoryAreaNToken(book);
                    break;
                case TokenType.NameX:
                    token = new ExternalNameToken(book);
                    break;
                case TokenType.Ref3d:
                    token = new Reference3DToken(book);
                    break;
                case TokenType.Area3d:
                    token = new Area3DToken(book);
                    break;
                case TokenType.RefErr3d:
                    token = new ReferenceError3DToken(book);
                    break;
                case TokenType.AreaErr3d:
                    token = new AreaError3DToken(book);
                    break;
            }
            if (token != null)
            {
                // Steps back over the identifier because each subclass's Read starts by reading
                // it, through Token.Read or ReadIdentifier. ParamClass set here is set again from
                // the same byte.
                br.BaseStream.Position -= 1;
                token.ParamClass = pc;
                token.Read(br);
            }
            return token;
        }

        /// <summary>
        /// Hooks for shifting stored sheet, row and column indexes after a structural change.
        /// Tokens without references have nothing to adjust.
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

        private static string ToText(BinaryReader br)
        {
            var text = string.Empty;
            for (long i = 0; i < br.BaseStream.Length; i++)
            {
                TokenType identifier = (TokenType)br.ReadByte();
                switch (identifier)
                {
                    case TokenType.No:
                        break;
                    case TokenType.Exp:
                        break;
                    case TokenType.Tbl:
                        break;
                    case TokenType.Add:
                        text += "+";
                        break;
                    case TokenType.Sub:
                        text += "-";
                        break;
                    case TokenType.Mul:
                        text += "*";
                        break;
                    case TokenType.Div:
                        text += "/";
                        break;
                    case TokenType.LT:
                        text += "<";
                        break;
                    case TokenType.LE:
                        text += "<=";
                        break;
                    case TokenType.EQ:
                        text += "=";
                        break;
                    case TokenType.GE:
                        text += ">=";
                        break;
                    case TokenType.GT:
                        text += ">";
                        break;
                    case TokenType.NE:
                        text += "!=";
                        break;
                    case TokenType.Isect:
                        break;
                    case TokenType.Union:
                        break;
                    case TokenType.Range:
                        break;
                    case TokenType.Uplus:
                        break;
                    case TokenType.Uminus:
                        break;
                    case TokenType.Percent:
                        break;
                    case TokenType.Paren:
                        break;
                    case TokenType.MissArg:
                        break;
                    case TokenType.Str:
                        break;
                    case TokenType.NatFmla:
                        break;
                    case TokenType.Attr:
                        break;
                    case TokenType.Sheet:
                        break;
                    case TokenType.EndSheet:
                        break;
                    case TokenType.Err:
                        break;
                    case TokenType.Bool:
                        break;
                    case TokenType.Int:
                        break;
                    case TokenType.Num:
                        break;
                    case TokenType.Array:
                        break;
                    case TokenType.Func:
                        break;
                    case TokenType.FuncVar:
                        break;
                    case TokenType.Name:
                        break;
                    case TokenType.Ref:
                        break;
                    case TokenType.Area:
                        break;
                    case TokenType.MemArea:
                        break;
                    case TokenType.MemErr:
                        break;
                    case TokenType.MemNoMem:
                        break;
                    case TokenType.MemFunc:
                        break;
                    case TokenType.RefErr:
                        break;
                    case TokenType.AreaErr:
                        break;
                    case TokenType.RefN:
                        break;
                    case TokenType.AreaN:
                        break;
                    case TokenType.MemAreaN:
                        break;
                    case TokenType.MemNoMemN:
                        break;
                    case TokenType.NameX:
                        break;
                    case TokenType.Ref3d:
                        break;
                    case TokenType.Area3d:
                        break;
                    case TokenType.RefErr3d:
                        break;
                    case TokenType.AreaErr3d:
                        break;
                }
            }
            return text;
        }
    }
}
