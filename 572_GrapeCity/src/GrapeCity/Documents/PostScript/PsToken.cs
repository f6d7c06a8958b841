/*
 * Pairs a PsObject with its object type, read once at construction, and with a token type such as
 * literal or executable. Shared static instances cover common constant values, and constructors
 * wrap ints, floats, strings or existing objects. The As methods cast the wrapped object to the
 * expected kind. CloneAsExecutable and CloneAsLiteral make a new token over the same object with a
 * different token type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  internal class PsToken
  {
    #region public statics
    //Immutable objects that do not need a token wrapper

    //null
    public static readonly PsToken Null = new PsToken(PsNull.Instance);

    //mark
    public static readonly PsToken Mark = new PsToken(PsMark.Instance);

    //boolean
    public static readonly PsToken False = new PsToken(PsBool.False);
    public static readonly PsToken True = new PsToken(PsBool.True);

    //integer
    public static readonly PsToken ZeroInt = new PsToken(PsInt.Zero);

    //real
    public static readonly PsToken ZeroReal = new PsToken(PsReal.Zero);
    public static readonly PsToken OneReal = new PsToken(PsReal.One);

    //file
    public static readonly PsToken CurrentFile = new PsToken(PsFile.Current);

    //empty array
    public static readonly PsToken EmptyArr = new PsToken(PsArray.Empty);

    //empty procedure
    public static readonly PsToken EmptyProc = new PsToken(PsProcedure.Empty);

    //emppty string
    public static readonly PsToken EmptyStr = new PsToken(PsString.Empty);
    #endregion public statics

    #region public ctors
    /// <summary>
    /// Constructors that take no token type leave _tokenType at its default enum value, and
    /// CloneAsLiteral does the same.
    /// </summary>
    public PsToken(int value)
    {
      _obj = new PsInt(value);
      _objType = PsObjectType.Integer;
    }

    public PsToken(float value)
    {
      _obj = new PsReal(value);
      _objType = PsObjectType.Real;
    }

    public PsToken(string value)
    {
      _obj = new PsString(value);
      _objType = PsObjectType.String;
    }

    /// <summary>
    /// ObjType is taken from psObj here and is not read again later, so it reflects the object's
    /// type at the time it was wrapped.
    /// </summary>
    public PsToken(PsObject psObj)
    {
      _obj = psObj ?? throw new ArgumentNullException(nameof(psObj));
      _objType = psObj.ObjType;
    }

    public PsToken(PsObject psObj, PsTokenType tokenType)
    {
      _obj = psObj ?? throw new ArgumentNullException(nameof(psObj));
      _objType = psObj.ObjType;
      _tokenType = tokenType;
    }
    #endregion

    private PsToken() {}

    #region private fields
    private PsObject _obj;
    private PsObjectType _objType;
    private PsTokenType _tokenType;
    #endregion private fields

    public PsObject Obj => _obj;

    public PsObjectType ObjType => _objType;

    public PsTokenType TokenType => _tokenType;

    /// <summary>
    /// These casts throw InvalidCastException when the object is of another kind; only AsNum checks
    /// the type itself and reports TypeCheck instead.
    /// </summary>
    public bool AsBool() => ((PsBool)_obj).Value;

    public int AsInt() => ((PsInt)_obj).Value;

    public float AsReal() => ((PsReal)_obj).Value;

    /// <summary>
    /// Accepts either number kind: a Real yields its value and an integer is widened to float, so 3
    /// gives 3f; anything else reports TypeCheck and returns 0.
    /// </summary>
    public float AsNum()
    {
      if (_objType == PsObjectType.Real)
        return ((PsReal)_obj).Value;
      else if (_obj is PsInt p)
        return p.Value;
      Err.PostScriptError(PsError.TypeCheck);
      return 0f;
    }

    /// <summary>
    /// Decodes only the Length bytes starting at Index, so a PsString covering part of its byte
    /// array yields just that part.
    /// </summary>
    public string AsStr()
    {
      var p = (PsString)_obj;
      return PsUtil.BytesToStr(p.Bytes, p.Index, p.Length);
    }

    public Dictionary<PsObject, PsToken> AsDict() => ((PsDictionary)_obj).Dict;

    /// <summary>
    /// The clone shares _obj with this token and differs only in token type, so changes to the
    /// object through either token are visible through both.
    /// </summary>
    internal PsToken CloneAsExecutable()
    {
      return new PsToken { _obj = _obj, _objType = _objType, _tokenType = PsTokenType.Executable };
    }

    internal PsToken CloneAsLiteral()
    {
      return new PsToken { _obj = _obj, _objType = _objType };
    }

    /// <summary>
    /// Renders PostScript-like syntax. Literal names gain a leading slash and executable operators
    /// with a NameObj gain a double slash. Executable procedures and strings get " exec" or " cvx"
    /// appended. A token type that is neither literal nor executable prints as its enum name in
    /// angle brackets.
    /// </summary>
    public override string ToString()
    {
      string str = _obj.ToString();
      switch (_tokenType)
      {
        case PsTokenType.Literal:
          if (_objType == PsObjectType.Name)
            return "/" + str;
          break;
        case PsTokenType.Executable:
          if (_objType == PsObjectType.Operator)
          {
            if (((PsOperator)_obj).NameObj != null)
              return "//" + str;
          }
          else if (_objType == PsObjectType.Procedure)
            return str + " exec";

          else if (_objType == PsObjectType.String)
            return str + " cvx";

          break;
        default:
          return string.Format("<{0}>", _tokenType);
      }
      return str;
    }
  }
}
