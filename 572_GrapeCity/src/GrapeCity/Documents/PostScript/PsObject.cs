using System;
using System.Text;

#nullable enable

namespace GrapeCity.Documents.PostScript
{
  // Written from its callers (PsContext, PsToken, PsParser and the operators): the PostScript
  // interpreter's object model, which no part holds.

  /// <summary>
  /// The kinds of PostScript objects; a token caches its object's kind.
  /// </summary>
  internal enum PsObjectType
  {
    Null,
    Mark,
    Boolean,
    Integer,
    Real,
    String,
    Name,
    Operator,
    Procedure,
    Array,
    Dictionary,
    File,
  }

  /// <summary>
  /// How a token is processed: pushed (literal), executed, resolved at once inside a procedure
  /// ("//name"), or the start and end of a procedure being built.
  /// </summary>
  internal enum PsTokenType
  {
    Literal,
    Executable,
    ImmediatelyEvaluated,
    ProcStart,
    ProcEnd,
  }

  /// <summary>
  /// The operators of systemdict, the array and dictionary brackets and the error operators.
  /// </summary>
  internal enum PsOperatorType
  {
    AStore,
    Abs,
    Add,
    Aload,
    AnchorSearch,
    And,
    Array,
    ArrayEnd,
    ArrayStart,
    Atan,
    Begin,
    Bind,
    BitShift,
    BytesAvailable,
    Ceiling,
    Clear,
    ClearDictStack,
    ClearToMark,
    CloseFile,
    Concat,
    ConcatMatrix,
    ConfigurationError,
    Copy,
    Cos,
    Count,
    CountDictStack,
    CountExecStack,
    CountToMark,
    CurrentDict,
    CurrentFile,
    CurrentMatrix,
    CurrentPacking,
    CurrentPoint,
    CurveTo,
    Cvi,
    Cvlit,
    Cvn,
    Cvr,
    Cvrs,
    Cvs,
    Cvx,
    DTransform,
    Def,
    DefineFont,
    Dict,
    DictEnd,
    DictFull,
    DictStack,
    DictStackOverflow,
    DictStackUnderflow,
    DictStart,
    Div,
    Dup,
    EExec,
    End,
    Eq,
    Exch,
    Exec,
    ExecStackOverflow,
    ExecuteOnly,
    Exit,
    Exp,
    FindFont,
    Floor,
    For,
    ForAll,
    GRestore,
    GSave,
    Ge,
    Get,
    GetInterval,
    Gt,
    IDTransform,
    IDiv,
    IOError,
    ITransform,
    IdentMatrix,
    If,
    IfElse,
    Index,
    InvalidAccess,
    InvalidExit,
    InvalidFont,
    InvertMatrix,
    Known,
    Le,
    Length,
    LimitCheck,
    LineTo,
    Ln,
    Load,
    Log,
    Loop,
    Lt,
    Mark,
    Matrix,
    MaxLength,
    Mod,
    MoveTo,
    Mul,
    Ne,
    Neg,
    NewPath,
    NoAccess,
    NoCurrentPoint,
    Not,
    Or,
    PackedArray,
    Pop,
    Product,
    Put,
    PutInterval,
    Quit,
    RCurveTo,
    RLineTo,
    RMoveTo,
    RRand,
    Rand,
    RangeCheck,
    Rcheck,
    Read,
    ReadHexString,
    ReadLine,
    ReadOnly,
    ReadString,
    RealTime,
    Repeat,
    Revision,
    Roll,
    Rotate,
    Round,
    SRand,
    Scale,
    SerialNumber,
    SetMatrix,
    SetPacking,
    Sin,
    Sqrt,
    StackOverflow,
    StackUnderflow,
    Status,
    Stop,
    Stopped,
    Store,
    String,
    Sub,
    SyntaxError,
    Transform,
    Translate,
    Truncate,
    Type,
    TypeCheck,
    Undef,
    UndefineFont,
    Undefined,
    UndefinedResult,
    UnmatchedMark,
    Unregistered,
    UserTime,
    Version,
    Wcheck,
    Where,
    Xcheck,
    Xor,
  }

  /// <summary>
  /// Base of every PostScript object. Objects are dictionary keys, so equality is the PostScript
  /// one: by value for simple objects and strings, by identity for composite objects.
  /// </summary>
  internal abstract class PsObject : IEquatable<PsObject>
  {
    private readonly PsObjectType _objType;

    protected PsObject(PsObjectType objType)
    {
      _objType = objType;
    }

    public PsObjectType ObjType => _objType;

    public abstract bool Equals(PsObject? other);

    public override bool Equals(object? obj) => Equals(obj as PsObject);

    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
  }

  internal sealed class PsNull : PsObject
  {
    public static readonly PsNull Instance = new PsNull();

    private PsNull() : base(PsObjectType.Null) { }

    public override bool Equals(PsObject? other) => other?.ObjType == PsObjectType.Null;

    public override int GetHashCode() => 0;

    public override string ToString() => "null";
  }

  internal sealed class PsMark : PsObject
  {
    public static readonly PsMark Instance = new PsMark();

    private PsMark() : base(PsObjectType.Mark) { }

    public override bool Equals(PsObject? other) => other?.ObjType == PsObjectType.Mark;

    public override int GetHashCode() => 1;

    public override string ToString() => "mark";
  }

  internal sealed class PsBool : PsObject
  {
    public static readonly PsBool False = new PsBool(false);
    public static readonly PsBool True = new PsBool(true);

    private PsBool(bool value) : base(PsObjectType.Boolean)
    {
      Value = value;
    }

    public bool Value { get; }

    public override bool Equals(PsObject? other) => other is PsBool b && b.Value == Value;

    public override int GetHashCode() => Value ? 3 : 2;

    public override string ToString() => Value ? "true" : "false";
  }

  /// <summary>
  /// An integer; it equals a real of the same value, as PostScript's eq says.
  /// </summary>
  internal sealed class PsInt : PsObject
  {
    public static readonly PsInt Zero = new PsInt(0);

    public PsInt(int value) : base(PsObjectType.Integer)
    {
      Value = value;
    }

    public int Value { get; }

    public override bool Equals(PsObject? other)
    {
      if (other is PsInt i)
        return i.Value == Value;
      if (other is PsReal r)
        return r.Value == Value;
      return false;
    }

    public override int GetHashCode() => ((float)Value).GetHashCode();

    public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  internal sealed class PsReal : PsObject
  {
    public static readonly PsReal Zero = new PsReal(0f);
    public static readonly PsReal One = new PsReal(1f);

    public PsReal(float value) : base(PsObjectType.Real)
    {
      Value = value;
    }

    public float Value { get; }

    public override bool Equals(PsObject? other)
    {
      if (other is PsReal r)
        return r.Value == Value;
      if (other is PsInt i)
        return i.Value == Value;
      return false;
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// A string: a window (Index, Length) on a byte buffer that substrings share, so putinterval on
  /// a substring changes the string it was taken from.
  /// </summary>
  internal sealed class PsString : PsObject
  {
    public static readonly PsString Empty = new PsString(new byte[0]);

    public PsString(string value) : this(PsUtil.StrToBytes(value, value.Length)) { }

    public PsString(byte[] bytes) : this(bytes, 0, bytes.Length) { }

    public PsString(byte[] bytes, int index, int length) : base(PsObjectType.String)
    {
      Bytes = bytes;
      Index = index;
      Length = length;
    }

    public byte[] Bytes { get; }

    public int Index { get; }

    public int Length { get; }

    public override bool Equals(PsObject? other)
    {
      if (other is PsString s)
        return s.Length == Length && PsUtil.CompareBytes(Bytes, Index, Length, s.Bytes, s.Index, s.Length) == 0;
      if (other is PsName n)
        return n.Length == Length && PsUtil.CompareBytes(Bytes, Index, Length, n.Bytes, 0, n.Length) == 0;
      return false;
    }

    public override int GetHashCode() => PsUtil.CalcHashCode(Bytes, Index, Length);

    public override string ToString() => "(" + PsUtil.BytesToStr(Bytes, Index, Length) + ")";
  }

  /// <summary>
  /// A name. The context keeps one object a name text (chained by hash through NextName), so two
  /// names are equal when they are the same object; NameID is negative for the system names.
  /// </summary>
  internal sealed class PsName : PsObject
  {
    public PsName(byte[] bytes, int length, int nameID) : base(PsObjectType.Name)
    {
      var copy = new byte[length];
      if (length > 0)
        Array.Copy(bytes, copy, length);
      Bytes = copy;
      NameID = nameID;
    }

    public unsafe PsName(byte* ptr, int length, int nameID) : base(PsObjectType.Name)
    {
      var copy = new byte[length];
      for (int i = 0; i < length; i++)
        copy[i] = ptr[i];
      Bytes = copy;
      NameID = nameID;
    }

    public byte[] Bytes { get; }

    public int Length => Bytes.Length;

    public int NameID { get; }

    public PsName? NextName { get; set; }

    public override bool Equals(PsObject? other)
    {
      if (ReferenceEquals(this, other))
        return true;
      if (other is PsString s)
        return s.Equals(this);
      return false;
    }

    public override int GetHashCode() => NameID;

    public override string ToString() => PsUtil.BytesToStr(Bytes, 0, Bytes.Length);
  }

  /// <summary>
  /// An array: a window (Index, Length) on a token buffer that subarrays share.
  /// </summary>
  internal class PsArray : PsObject
  {
    public static readonly PsArray Empty = new PsArray(new PsToken[0]);

    public PsArray(PsToken[] tokens) : this(tokens, 0, tokens.Length) { }

    public PsArray(PsToken[] tokens, int index, int length) : this(PsObjectType.Array, tokens, index, length) { }

    protected PsArray(PsObjectType objType, PsToken[] tokens, int index, int length) : base(objType)
    {
      Tokens = tokens;
      Index = index;
      Length = length;
    }

    public PsToken[] Tokens { get; }

    public int Index { get; }

    public int Length { get; }

    public override bool Equals(PsObject? other) => other is PsArray a && a.Tokens == Tokens && a.Index == Index && a.Length == Length;

    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Tokens) ^ Index;

    public override string ToString()
    {
      var sb = new StringBuilder(ObjType == PsObjectType.Procedure ? "{" : "[");
      for (int i = Index; i < Index + Length; i++)
      {
        if (i > Index)
          sb.Append(' ');
        sb.Append(Tokens[i].ToString());
      }
      sb.Append(ObjType == PsObjectType.Procedure ? "}" : "]");
      return sb.ToString();
    }
  }

  /// <summary>
  /// A procedure: an executable array built by "{ ... }".
  /// </summary>
  internal sealed class PsProcedure : PsArray
  {
    public static new readonly PsProcedure Empty = new PsProcedure(new PsToken[0]);

    public PsProcedure(PsToken[] tokens) : this(tokens, 0, tokens.Length) { }

    public PsProcedure(PsToken[] tokens, int index, int length) : base(PsObjectType.Procedure, tokens, index, length) { }
  }

  /// <summary>
  /// A built-in operator; its name object is set when systemdict (or errordict) is built.
  /// </summary>
  internal abstract class PsOperator : PsObject
  {
    protected PsOperator(PsOperatorType operType, string operName) : base(PsObjectType.Operator)
    {
      OperType = operType;
      OperName = operName;
    }

    public PsOperatorType OperType { get; }

    public string OperName { get; }

    public PsName? NameObj { get; set; }

    public abstract void Execute(PsContext ctx);

    public override bool Equals(PsObject? other) => ReferenceEquals(this, other);

    public override string ToString() => "--" + OperName + "--";
  }
}
