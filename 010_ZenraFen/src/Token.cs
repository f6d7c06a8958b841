using System;
using System.Collections.Generic;
using System.IO;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

/// <summary>
/// Represents a token of a formula
/// </summary>
/// <remarks>
/// Each token is represented by a byte code. This object is a base
/// for all specific tokens such as number, reference, etc. The 
/// Kind value may be used to cast the base object to the derived class.
/// </remarks>
internal abstract partial class Token
{
  #region fields
  private C1XLBook _owner;
  private PtgClass _tokenClass = PtgClass.Default;
  private List<Token> _subItems = new List<Token>();
  #endregion

  /// <summary>
  /// Initializes a new instance of Token
  /// </summary>
  public Token(C1XLBook owner)
  {
    _owner = owner;
  }

  #region Properties
  /// <summary>
  /// Readable name of the token
  /// </summary>
  public virtual string Text
  {
    get { return ToString(); }
  }

  public virtual int ByteSize
  {
    get { return 1; }
  }

  public virtual bool IsOperator
  {
    get { return false; }
  }

  /// <summary>
  /// Gets the collection of tokens that are subordinate to this one
  /// </summary>
  public List<Token> Children
  {
    get { return _subItems; }
  }

  /// <summary>
  /// Gets the total number of tokens inside this one
  /// </summary>
  public int TotalLength
  {
    get
    {
      // Counts every descendant. A token with two children, each with one child, gives 4.
      int count = 0;
      foreach (Token subToken in Children)
      {
        count += subToken.TotalLength;
        count++;
      }
      return count;
    }
  }

  /// <summary>
  /// Gets or sets the token class namely Reference, Value or Array
  /// </summary>
  public PtgClass TokenClass
  {
    get { return _tokenClass; }
    set
    {
      if (_tokenClass != value)
        _tokenClass = value;
    }
  }

  /// <summary>
  /// Gets C1XLBook that owns the token
  /// </summary>
  public C1XLBook Book
  {
    get { return _owner; }
  }

  /// <summary>
  /// Gets the full value of the tToken field
  /// </summary>
  internal byte EncodedHeader
  {
    // The top bits hold the class and the low five bits hold the kind. For example, class 1 and
    // kind 0x1A give 0x3A.
    get { return (byte)((int)TokenClass << 5 | ((int)Kind & 0x1f)); }
  }

  internal FileFormat MinimumFormat
  {
    get { return FileFormat.Biff8; }
  }
  #endregion

  #region Methods
  internal void SetTokenClass(byte index)
  {
    TokenClass = (PtgClass)(byte)(index >> 5);
  }

  /// <summary>
  ///  Reads the token from a XLS file
  /// </summary>
  /// <param name="reader">The BinaryReader object to a worksheet</param>
  public virtual void ReadBody(BinaryReader reader)
  {
    SetTokenClass(reader.ReadByte());
  }

  /// <summary>
  /// Saves the token into a XLS file
  /// </summary>
  /// <param name="writer">The BinaryWriter object to a worksheet</param>
  public virtual void WriteBody(BinaryWriter writer)
  {
    writer.Write(EncodedHeader);
  }

  /// <summary>
  /// Copies the token
  /// </summary>
  /// <param name="newOwner">The C1XLBook</param>
  /// <returns>Copy of the token</returns>
  public Token CloneForBook(C1XLBook newOwner)
  {
    // This is a shallow copy, so the clone shares the Children list with the original.
    Token clone = (Token)this.MemberwiseClone();
    clone._owner = newOwner;
    return clone;
  }
  #endregion

  /// <summary>
  /// Creates Token object according to the token type read from the stream
  /// </summary>
  /// <param name="reader">BinaryReader object bound to a stream</param>
  /// <returns>Token object of the appropriate type</returns>
  public static Token ReadToken(BinaryReader reader, C1XLBook owner)
  {
    Token token = null;
    byte Class = reader.ReadByte();
    // The class is taken from the bits above the five-bit kind.
    byte index = (byte)(Class >> 5);
    // When bit 0x40 is set, bit 0x20 is forced on so that every class variant maps to the same
    // six-bit type.
    TokenType type = (TokenType)(byte)(((Class & (0x40))!=0 ? Class | 0x20 : Class) & 0x3F);

    switch (type)
    {
      case TokenType.No:
        token = new EmptyToken(owner);
        break;
      case TokenType.Exp:
        token = new SharedFormulaToken(owner);
        break;
      case TokenType.Tbl:
        // The table token's bytes are peeked and the position restored, so ReadBody still starts
        // at the header.
        long posStart = reader.BaseStream.Position;
        byte[] read_bytes = new byte[40];
        reader.Read(read_bytes, 0, 40);
        reader.BaseStream.Position = posStart;
        token = new TableToken(owner);
        break;
      case TokenType.Add:
        token = new AddOperatorToken(owner);
        break;
      case TokenType.Sub:
        token = new SubtractOperatorToken(owner);
        break;
      case TokenType.Mul:
        token = new MultiplyOperatorToken(owner);
        break;
      case TokenType.Div:
        token = new DivideOperatorToken(owner);
        break;
      case TokenType.Power:
        token = new PowerOperatorToken(owner);
        break;
      case TokenType.Concat:
        token = new ConcatOperatorToken(owner);
        break;
      case TokenType.LT:
        token = new LessThanOperatorToken(owner);
        break;
      case TokenType.LE:
        token = new LessEqualOperatorToken(owner);
        break;
      case TokenType.EQ:
        token = new EqualOperatorToken(owner);
        break;
      case TokenType.GE:
        token = new GreaterEqualOperatorToken(owner);
        break;
      case TokenType.GT:
        token = new GreaterThanOperatorToken(owner);
        break;
      case TokenType.NE:
        token = new NotEqualOperatorToken(owner);
        break;
      case TokenType.Isect:
        token = new IntersectOperatorToken(owner);
        break;
      case TokenType.Union:
        token = new UnionOperatorToken(owner);
        break;
      case TokenType.Range:
        token = new RangeOperatorToken(owner);
        break;
      case TokenType.Uplus:
        token = new UnaryPlusToken(owner);
        break;
      case TokenType.Uminus:
        token = new UnaryMinusToken(owner);
        break;
      case TokenType.Percent:
        token = new PercentToken(owner);
        break;
      case TokenType.Paren:
        token = new ParenthesisToken(owner);
        break;
      case TokenType.MissArg:
        token = new MissingArgToken(owner);
        break;
      case TokenType.Str:
        token = new StringToken(owner);
        break;
      case TokenType.NatFmla:
        token = new NaturalFormulaToken(owner);
        break;
      case TokenType.Attr:
        token = new AttrToken(owner);
        break;
      case TokenType.Sheet:
        token = new SheetToken(owner);
        break;
      case TokenType.EndSheet:
        token = new EndSheetToken(owner);
        break;
      case TokenType.Err:
        token = new ErrorToken(owner);
        break;
      case TokenType.Bool:
        token = new BoolToken(owner);
        break;
      case TokenType.Int:
        token = new IntToken(owner);
        break;
      case TokenType.Num:
        token = new NumberToken(owner);
        break;
      case TokenType.Array:
        token = new ArrayToken(owner);
        break;
      case TokenType.Func:
        token = new FuncToken(owner);
        break;
      case TokenType.FuncVar:
        token = new FuncVarToken(owner);
        break;
      case TokenType.Name:
        token = new NamedRangeToken(owner);
        break;
      case TokenType.Ref:
        token = new CellRefToken(owner);
        break;
      case TokenType.Area:
        token = new AreaToken(owner);
        break;
      case TokenType.MemArea:
        token = new MemAreaToken(owner);
        break;
      case TokenType.MemErr:
        token = new MemErrToken(owner);
        break;
      case TokenType.MemFunc:
        token = new MemFuncToken(owner);
        break;
      case TokenType.RefErr:
        token = new RefErrToken(owner);
        break;
      case TokenType.AreaErr:
        token = new AreaErrToken(owner);
        break;
      case TokenType.RefN:
        token = new RefNToken(owner);
        break;
      case TokenType.AreaN:
        token = new AreaNToken(owner);
        break;
      case TokenType.MemAreaN:
        token = new MemAreaNToken(owner);
        break;
      case TokenType.NameX:
        token = new NameXToken(owner);
        break;
      case TokenType.Ref3d:
        token = new Ref3dToken(owner);
        break;
      case TokenType.Area3d:
        token = new Area3dToken(owner);
        break;
      case TokenType.RefErr3d:
        token = new RefErr3dToken(owner);
        break;
      case TokenType.AreaErr3d:
        token = new AreaErr3dToken(owner);
        break;
    }

    // An unknown type code yields null and consumes only the header byte.
    if (token != null)
    {
      // The header byte is stepped back because each ReadBody reads it again.
      reader.BaseStream.Position--;
      token.TokenClass = (PtgClass)index;
      token.ReadBody(reader);
    }
    return token;
  }

  internal virtual void ShiftSheetIndex(XLSheet sheet, int insertedIndex)
  {
  }
  internal virtual void OnRowsInserted(XLSheet sheet, int start, int count)
  {
  }
  internal virtual void OnColumnsInserted(XLSheet sheet, int start, int count)
  {
  }
}
