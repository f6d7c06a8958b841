using System;
using System.Collections.Generic;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // PostScript エグゼキュータのコンテキストです。
  // コンテキスト（Context）は複数のインスタンスが作られ、それぞれが
  // オペレーンドスタック、ディクショナリースタック、プロシージャースタック、
  // およびフォントディクショナリーを持っています。
  // PostScript 文によって内容とコンテキスト全体の状態が変わります。

  // The context of the PostScript executor.
  // Multiple instances of this class are created,
  // and each instance has its own operand stack, dictionary stack, procedure stack,
  // and font dictionary.
  // The content and the state of the entire context are changed by the PostScript instructions.
  internal class PsContext
  {
    public interface IPsRenderer
    {
      void MoveTo(Single x, Single y);
      void LineTo(Single x, Single y);
      void CurveTo(Single x1, Single y1, Single x2, Single y2, Single x3, Single y3);
    }

    // 保存されたグラフィックステート
    // Saved graphics state
    private class GState
    {
      public Vector2? CurrentPoint;
      public Matrix3x2 CTM;

      public GState(PsContext ctx)
      {
        CurrentPoint = ctx.CurrentPoint;
        CTM = ctx.CTM;
      }
    }

    //
    // Constants
    //

    // PostScript のバージョン
    // Version of PostScript
    internal const string Version = "1.0";

    // 製品名
    // Product name
    internal const string Product = "BriteNo PostScript";

    // リビジョン番号
    // Revision number
    internal const int Revision = 1;

    // シリアル番号
    // Serial number
    internal const int SerialNumber = 1;

    // ディクショナリースタックの最大の深さ
    // 最小値が 20 と規定されています。
    // Maximum depth of dictionary stack
    // The minimum value is specified as 20.
    internal const int MaxDictStackDepth = 20;

    // 実行スタックの最大の深さ。
    // 最小値が 250 と規定されています。
    // Maximum depth of execution stack.
    // The minimum value is specified as 250.
    internal const int MaxExecStackDepth = 250;

    // 無名のままセットされる基本オブジェクトとして、
    // SystemDict, ErrorDict, $error, UserDict,
    // FontDirectory, null, false, true があります。
    // 以下は、それらの数です。
    
    // Objects that are set anonymously include,
    // SystemDict, ErrorDict, $error, UserDict,
    // FontDirectory, null, false, and true.
    // Below are their numbers.
    internal const int SysValueCount = 8;

    // 以下は、SystemDict などの IDとして使います。
    
    // The following will be used as IDs for SystemDict etc.
    internal const int LastSysValueID = -(SysValueCount);

    // UserDict のインデックス（3）
    // The index of UserDict (3)
    internal const int UserDictTokenIndex = 3;

    // クラス内フラグ用の定数
    // Constants for in-class flags
    private const UInt32 FLAG_Exit = 0x01;
    private const UInt32 FLAG_Stop = 0x02;

    //
    // Static Data
    //

    // 乱数ジェネレーター
    // Random number generator
    private static readonly Random _random = new Random();

    // すべてのコンテキストで使われるシンボル（名前）
    // Symbols (names) used in all contexts
    private static readonly Dictionary<Int32, PsName> _sysNames =
      new Dictionary<Int32, PsName>();

    // ErrorDict ディクショナリー
    // ErrorDict dictionary
    internal static readonly PsDictionary ErrorDict;

    // ErrorDict トークン
    // Error dictionary token
    internal static readonly PsToken ErrorDictToken;

    // $error ディクショナリー
    // $error dictionary
    internal static readonly PsDictionary SysError;

    // $error ディクショナリーへのトークン
    // Token to $error dictionary
    internal static readonly PsToken SysErrorToken;

    // systemdict などのシンボルの配列です。
    
    // An array of the symbols of systemdict etc.
    internal static readonly PsName[] SysValueNames;

    // systemdict に含まれるオペレーターのトークン列
    // Token sequence of operators contained in systemdict
    internal static readonly PsToken[] Operators;

    // システムディクショナリー
    // System dictionary
    internal static readonly PsDictionary SystemDict;

    // システムディクショナリーへのトークン
    // Tokens to the system dictionary
    internal static readonly PsToken SystemDictToken;

    // システム定義の最後のエラー ID
    // System-defined last error ID
    private static readonly Int32 LastErrorID;

    //
    // Instance Variables
    //

    // 現在のオペレーションで、どこまで処理したかを示す入力ポインター
    // Input pointer indicating how far it has been processed in the current operation
    unsafe private Byte* _currentPtr;

    // 現在のオペレーション入力の残りの長さ
    // Remaining length of current operation input
    private Int32 _remainingLength;

    // 最後に割り振った名前 ID
    // Last assigned name ID
    private Int32 _lastNameID;

    // 名前 ID（32bit）をディクショナリーのキー（Object）にする
    // Convert name ID (32bit) to Dictionary Key (Object)
    private readonly Dictionary<Int32, PsName> _names;

    // オペレーンドスタック
    // Operand stack
    private readonly PsOperandStack _opStack;

    // ディクショナリースタック
    // Dictionary stack
    private readonly List<PsDictionary> _dictStack;

    // 構成中のプロシージャーのネストされたスタック
    
    // Nested stack of procedures being constructed
    private readonly List<List<PsToken>> _procStack;

    // ユーザーディクショナリー
    // User dictionary
    private readonly PsDictionary _userDict;

    // フォントディクショナリー
    // Font dictionary
    private readonly PsDictionary _fontDict;

    // 出力先
    // Output destination
    private IPsRenderer _renderer;

    // ここからはグラフィックステートです。

    // This is where the graphics state begins.

    // 保存されたグラフィックステートのスタック
    // Stack of saved graphics states
    private List<GState> _gStateStack;

    // 現在のパスポイントの位置が不定の場合は CurrentPoint.HasValue = false、
    // 不定ではない場合は CurrentPoint.HasValue = true のとき、
    // CurrentPoint.Value で取得できます。
    // If the position of the current pass point is undefined CurrentPoint.HasValue = false,
    // in the case that it is not undefined, when CurrentPoint.HasValue = true,
    // It can be obtained with CurrentPoint.Value.
    private Vector2? _currentPoint;

    // CTM は User 空間と 印刷物空間の変換係数
    // CTM is the conversion coefficient between User space and print space
    private Matrix3x2 _ctm;

    // systemdict などの名有り値に対応するトークンの配列

    // An array of the tokens of the named values such as systemdict
    internal readonly PsToken[] SysValueTokens;

    //
    // 以下は、現在のディクショナリーが変化したことに
    // 伴って都度変化するインスタンスです。
    
    // The following are instances that change with each change of the current dictionary.

    // カレントディクショナリー
    // Current dictionary
    private PsDictionary _currDict;

    // カレントプロシージャー
    // Current procedure
    private List<PsToken> _currProcList;

    //
    // Processing Status
    //

    // 最後に捕捉した.NETのエキセプション
    // Last captured .NET exception
    private Exception _lastException;

    // ベース時刻
    // Base time
    private readonly Int64 _baseTime;

    // 乱数のシード
    // Random seed
    private Int32 _randomSeed;

    // 実行スタックの深さ
    // Execution stack depth
    private Int32 _execStackDepth;

    // EXIT フラグと STOP フラグ
    
    // EXIT flag and STOP flag
    private UInt32 _exitFlags;

    // Exec メソッドの処理中であることを表すフラグ
    // Flag indicating that Exec method is being processed
    private Boolean _isWorkingNow;

    // Quit メソッドが呼び出されたことを示すフラグ
    // Flag indicating that Quit method has been called
    private Boolean _quitMode;

    // setpacking で設定されるパッキングモード
    // Packing mode set by setpacking
    private Boolean _currentPacking;

    static PsContext()
    {
      //
      // sysnames などの static メンバーを初期化します。
      //
      
      // Initializes static members such as sysnames.
      
      //
      // エラー用のトークンを作る
      
      // Make a token for the error
      int sysnameid = 0;
      
      // Error names take positive IDs 1 to 20 from this counter, and instance names start after
      // LastErrorID so user names never reuse these IDs.
      var errTokens = new PsToken[] {
        CreateErrToken(++sysnameid, PsOpConfigurationError.Instance),
        CreateErrToken(++sysnameid, PsOpDictFull.Instance),
        CreateErrToken(++sysnameid, PsOpDictStackOverflow.Instance),
        CreateErrToken(++sysnameid, PsOpDictStackUnderflow.Instance),
        CreateErrToken(++sysnameid, PsOpExecStackOverflow.Instance),
        CreateErrToken(++sysnameid, PsOpInvalidAccess.Instance),
        CreateErrToken(++sysnameid, PsOpInvalidExit.Instance),
        CreateErrToken(++sysnameid, PsOpInvalidFont.Instance),
        CreateErrToken(++sysnameid, PsOpIOError.Instance),
        CreateErrToken(++sysnameid, PsOpLimitCheck.Instance),
        CreateErrToken(++sysnameid, PsOpNoCurrentPoint.Instance),
        CreateErrToken(++sysnameid, PsOpRangeCheck.Instance),
        CreateErrToken(++sysnameid, PsOpStackOverflow.Instance),
        CreateErrToken(++sysnameid, PsOpStackUnderflow.Instance),
        CreateErrToken(++sysnameid, PsOpSyntaxError.Instance),
        CreateErrToken(++sysnameid, PsOpTypeCheck.Instance),
        CreateErrToken(++sysnameid, PsOpUndefined.Instance),
        CreateErrToken(++sysnameid, PsOpUndefinedResult.Instance),
        CreateErrToken(++sysnameid, PsOpUnmatchedMark.Instance),
        CreateErrToken(++sysnameid, PsOpUnregistered.Instance)
      };

      // システム定義の最後のエラー ID
      
      // System-defined last error ID
      LastErrorID = sysnameid;

      // errordict の作成
      
      // Creation of errordict
      ErrorDict = new PsDictionary(errTokens.Length);
      ErrorDictToken = new PsToken(ErrorDict);
      var cd = ErrorDict.Dict;
      for (int i = 0; i < errTokens.Length; i++)
      {
        var tokT = errTokens[i];
        // Each error token wraps a one-token procedure whose single element is the executable
        // operator; the name key is read back from that operator.
        var nnObj = ((PsOperator)((PsProcedure)tokT.Obj).Tokens[0].Obj).NameObj;
        cd.Add(nnObj, tokT);
      }

      // システムエラーディクショナリーとトークンの作成
      
      // Creating the system error dictionary and tokens
      SysError = new PsDictionary();
      SysErrorToken = new PsToken(SysError);

      // システム値には文字列としての識別名が付与されています。
      
      // The system values are given an identification name as a character string.
      sysnameid = 0;
      // IDs count down from -1, so the order of this array must match SysValueTokens in the
      // instance constructor exactly; moving an entry changes which token a name resolves to.
      SysValueNames = new PsName[] {
        // SystemDict: システムディクショナリー
        // SystemDict: System dictionary
        CreateName(--sysnameid, "systemdict"),
        // ErrorDict: エラーディクショナリー
        // ErrorDict: Error dictionary
        CreateName(--sysnameid, "errordict"),
        // $Error: システムエラーディクショナリー
        // $Error: System error dictionary
        CreateName(--sysnameid, "$error"),
        // UserDict: ユーザーディクショナリー
        // UserDict: User dictionary
        CreateName(--sysnameid, "userdict"),
        // FontDirectory: フォントディクショナリー
        // FontDirectory: Font dictionary
        CreateName(--sysnameid, "FontDirectory"),
        
        // Null: null
        CreateName(--sysnameid, "null"),
        
        CreateName(--sysnameid, "false"),
        CreateName(--sysnameid, "true")   // 6が Falseで 7が True
      };
      //
      // systemdict の作成
      
      // Creation of systemdict
      var opList = new List<PsToken>();
      // Operator IDs continue downward from -9 after the eight system values, and ResolveName
      // turns an ID back into an Operators index by position, so entries here may only be
      // appended, never reordered or removed, without breaking that mapping.
      AddOp(--sysnameid, opList, PsOpAbs.Instance); // abs
      AddOp(--sysnameid, opList, PsOpAdd.Instance); // add
      AddOp(--sysnameid, opList, PsOpAload.Instance); // aload
      AddOp(--sysnameid, opList, PsOpAnchorSearch.Instance); // anchorsearch
      AddOp(--sysnameid, opList, PsOpAnd.Instance); // and
      AddOp(--sysnameid, opList, PsOpArray.Instance); // array
      AddOp(--sysnameid, opList, PsOpAStore.Instance); // astore
      AddOp(--sysnameid, opList, PsOpAtan.Instance); // atan
      AddOp(--sysnameid, opList, PsOpBegin.Instance); // begin
      AddOp(--sysnameid, opList, PsOpBind.Instance); // bind
      AddOp(--sysnameid, opList, PsOpBitShift.Instance); // bitshift
      AddOp(--sysnameid, opList, PsOpBytesAvailable.Instance); // bytesavailable
      AddOp(--sysnameid, opList, PsOpCeiling.Instance); // ceiling
      AddOp(--sysnameid, opList, PsOpClear.Instance); // clear
      AddOp(--sysnameid, opList, PsOpClearDictStack.Instance); // cleardictstack
      AddOp(--sysnameid, opList, PsOpClearToMark.Instance); // cleartomark
      AddOp(--sysnameid, opList, PsOpCloseFile.Instance); // closefile
      AddOp(--sysnameid, opList, PsOpConcat.Instance); // concat
      AddOp(--sysnameid, opList, PsOpConcatMatrix.Instance); // concatmatrix
      AddOp(--sysnameid, opList, PsOpCopy.Instance); // copy
      AddOp(--sysnameid, opList, PsOpCos.Instance); // cos
      AddOp(--sysnameid, opList, PsOpCount.Instance); // count
      AddOp(--sysnameid, opList, PsOpCountDictStack.Instance); // countdictstack
      AddOp(--sysnameid, opList, PsOpCountExecStack.Instance); // countexecstack
      AddOp(--sysnameid, opList, PsOpCountToMark.Instance); // counttomark
      AddOp(--sysnameid, opList, PsOpCurrentDict.Instance); // currentdict
      AddOp(--sysnameid, opList, PsOpCurrentFile.Instance); // currentfile
      AddOp(--sysnameid, opList, PsOpCurrentMatrix.Instance); // currentmatrix
      AddOp(--sysnameid, opList, PsOpCurrentPacking.Instance); // currentpacking
      AddOp(--sysnameid, opList, PsOpCurrentPoint.Instance); // currentpoint
      AddOp(--sysnameid, opList, PsOpCurveTo.Instance); // curveto
      AddOp(--sysnameid, opList, PsOpCvi.Instance); // cvi
      AddOp(--sysnameid, opList, PsOpCvlit.Instance); // cvlit
      AddOp(--sysnameid, opList, PsOpCvn.Instance); // cvn
      AddOp(--sysnameid, opList, PsOpCvr.Instance); // cvr
      AddOp(--sysnameid, opList, PsOpCvrs.Instance); // cvrs
      AddOp(--sysnameid, opList, PsOpCvs.Instance); // cvs
      AddOp(--sysnameid, opList, PsOpCvx.Instance); // cvx
      AddOp(--sysnameid, opList, PsOpDef.Instance); // def
      AddOp(--sysnameid, opList, PsOpDefineFont.Instance); // definefont
      AddOp(--sysnameid, opList, PsOpDict.Instance); // dict
      AddOp(--sysnameid, opList, PsOpDictStack.Instance); // dictstack
      AddOp(--sysnameid, opList, PsOpDiv.Instance); // div
      AddOp(--sysnameid, opList, PsOpDTransform.Instance); // dtransform
      AddOp(--sysnameid, opList, PsOpDup.Instance); // dup
      AddOp(--sysnameid, opList, PsOpEExec.Instance); // eexec
      AddOp(--sysnameid, opList, PsOpEnd.Instance); // end
      AddOp(--sysnameid, opList, PsOpEq.Instance); // eq
      AddOp(--sysnameid, opList, PsOpExch.Instance); // exch
      AddOp(--sysnameid, opList, PsOpExec.Instance); // exec
      AddOp(--sysnameid, opList, PsOpExecuteOnly.Instance); // executeonly
      AddOp(--sysnameid, opList, PsOpExit.Instance); // exit
      AddOp(--sysnameid, opList, PsOpExp.Instance); // exp
      AddOp(--sysnameid, opList, PsOpFindFont.Instance); // findfont
      AddOp(--sysnameid, opList, PsOpFloor.Instance); // floor
      AddOp(--sysnameid, opList, PsOpFor.Instance); // for
      AddOp(--sysnameid, opList, PsOpForAll.Instance); // forall
      AddOp(--sysnameid, opList, PsOpGe.Instance); // ge
      AddOp(--sysnameid, opList, PsOpGet.Instance); // get
      AddOp(--sysnameid, opList, PsOpGetInterval.Instance); // getinterval
      AddOp(--sysnameid, opList, PsOpGRestore.Instance); // grestore
      AddOp(--sysnameid, opList, PsOpGSave.Instance); // gsave
      AddOp(--sysnameid, opList, PsOpGt.Instance); // gt
      AddOp(--sysnameid, opList, PsOpIdentMatrix.Instance); // identmatrix
      AddOp(--sysnameid, opList, PsOpIDiv.Instance); // idiv
      AddOp(--sysnameid, opList, PsOpIDTransform.Instance); // idtransform
      AddOp(--sysnameid, opList, PsOpIf.Instance); // if
      AddOp(--sysnameid, opList, PsOpIfElse.Instance); // ifelse
      AddOp(--sysnameid, opList, PsOpIndex.Instance); // index
      AddOp(--sysnameid, opList, PsOpInvertMatrix.Instance); // invertmatrix
      AddOp(--sysnameid, opList, PsOpITransform.Instance); // itransform
      AddOp(--sysnameid, opList, PsOpKnown.Instance); // known
      AddOp(--sysnameid, opList, PsOpLe.Instance); // le
      AddOp(--sysnameid, opList, PsOpLength.Instance); // length
      AddOp(--sysnameid, opList, PsOpLineTo.Instance); // lineto
      AddOp(--sysnameid, opList, PsOpLn.Instance); // ln
      AddOp(--sysnameid, opList, PsOpLoad.Instance); // load
      AddOp(--sysnameid, opList, PsOpLog.Instance); // log
      AddOp(--sysnameid, opList, PsOpLoop.Instance); // loop
      AddOp(--sysnameid, opList, PsOpLt.Instance); // lt
      AddOp(--sysnameid, opList, PsOpMark.Instance); // mark
      AddOp(--sysnameid, opList, PsOpMatrix.Instance); // matrix
      AddOp(--sysnameid, opList, PsOpMaxLength.Instance); // maxlength
      AddOp(--sysnameid, opList, PsOpMod.Instance); // mod
      AddOp(--sysnameid, opList, PsOpRLineTo.Instance); // rlineto
      AddOp(--sysnameid, opList, PsOpMoveTo.Instance); // moveto
      AddOp(--sysnameid, opList, PsOpMul.Instance); // mul
      AddOp(--sysnameid, opList, PsOpNe.Instance); // ne
      AddOp(--sysnameid, opList, PsOpNeg.Instance); // neg
      AddOp(--sysnameid, opList, PsOpNewPath.Instance); // newpath
      AddOp(--sysnameid, opList, PsOpNoAccess.Instance); // noaccess
      AddOp(--sysnameid, opList, PsOpNot.Instance); // not
      AddOp(--sysnameid, opList, PsOpOr.Instance); // or
      AddOp(--sysnameid, opList, PsOpPackedArray.Instance); // packedarray
      AddOp(--sysnameid, opList, PsOpPop.Instance); // pop
      AddOp(--sysnameid, opList, PsOpProduct.Instance); // product
      AddOp(--sysnameid, opList, PsOpPut.Instance); // put
      AddOp(--sysnameid, opList, PsOpPutInterval.Instance); // putinterval
      AddOp(--sysnameid, opList, PsOpQuit.Instance); // quit
      AddOp(--sysnameid, opList, PsOpRand.Instance); // rand
      AddOp(--sysnameid, opList, PsOpRcheck.Instance); // rcheck
      AddOp(--sysnameid, opList, PsOpRCurveTo.Instance); // rcurveto
      AddOp(--sysnameid, opList, PsOpRead.Instance); // read
      AddOp(--sysnameid, opList, PsOpReadHexString.Instance); // readhexstring
      AddOp(--sysnameid, opList, PsOpReadLine.Instance); // readline
      AddOp(--sysnameid, opList, PsOpReadOnly.Instance); // readonly
      AddOp(--sysnameid, opList, PsOpReadString.Instance); // readstring
      AddOp(--sysnameid, opList, PsOpRealTime.Instance); // realtime
      AddOp(--sysnameid, opList, PsOpRepeat.Instance); // repeat
      AddOp(--sysnameid, opList, PsOpRevision.Instance); // revision
      AddOp(--sysnameid, opList, PsOpRMoveTo.Instance); // rmoveto
      AddOp(--sysnameid, opList, PsOpRoll.Instance); // roll
      AddOp(--sysnameid, opList, PsOpRotate.Instance); // rotate
      AddOp(--sysnameid, opList, PsOpRound.Instance); // round
      AddOp(--sysnameid, opList, PsOpRRand.Instance); // rrand
      AddOp(--sysnameid, opList, PsOpScale.Instance); // scale
      AddOp(--sysnameid, opList, PsOpSearch.Instance); // search
      AddOp(--sysnameid, opList, PsOpSerialNumber.Instance); // serialnumber
      AddOp(--sysnameid, opList, PsOpSetMatrix.Instance); // setmatrix
      AddOp(--sysnameid, opList, PsOpSetPacking.Instance); // setpacking
      AddOp(--sysnameid, opList, PsOpSin.Instance); // sin
      AddOp(--sysnameid, opList, PsOpSqrt.Instance); // sqrt
      AddOp(--sysnameid, opList, PsOpSRand.Instance); // srand
      AddOp(--sysnameid, opList, PsOpStatus.Instance); // status
      AddOp(--sysnameid, opList, PsOpStop.Instance); // stop
      AddOp(--sysnameid, opList, PsOpStopped.Instance); // stopped
      AddOp(--sysnameid, opList, PsOpStore.Instance); // store
      AddOp(--sysnameid, opList, PsOpString.Instance); // string
      AddOp(--sysnameid, opList, PsOpSub.Instance); // sub
      AddOp(--sysnameid, opList, PsOpTransform.Instance); // transform
      AddOp(--sysnameid, opList, PsOpTranslate.Instance); // translate
      AddOp(--sysnameid, opList, PsOpTruncate.Instance); // truncate
      AddOp(--sysnameid, opList, PsOpType.Instance); // type
      AddOp(--sysnameid, opList, PsOpUndef.Instance); // undef
      AddOp(--sysnameid, opList, PsOpUndefineFont.Instance); // undefinefont
      AddOp(--sysnameid, opList, PsOpUserTime.Instance); // usertime
      AddOp(--sysnameid, opList, PsOpVersion.Instance); // version
      AddOp(--sysnameid, opList, PsOpWcheck.Instance); // wcheck
      AddOp(--sysnameid, opList, PsOpWhere.Instance); // where
      AddOp(--sysnameid, opList, PsOpXcheck.Instance); // xcheck
      AddOp(--sysnameid, opList, PsOpXor.Instance); // xor

      Operators = opList.ToArray();

      // SystemDict ディクショナリーの作成
      SystemDict = new PsDictionary(opList.Count + SysValueCount);
      SystemDictToken = new PsToken(SystemDict);
      cd = SystemDict.Dict;
      for (int i = 0; i < SysValueCount; i++)
      {
        // 実際の値は解決時に SysValueTokens から得られます。
        // The actual values are obtained from SysValueTokens at resolution.
        cd.Add(SysValueNames[i], PsToken.Null); 
      }

      foreach (var tok in Operators)
      {
        var opName = ((PsOperator)tok.Obj).NameObj;
        cd.Add(opName, tok);
      }
    }

    private static PsToken CreateErrToken(Int32 id, PsOperator operObj)
    {
      var nameObj = CreateName(id, operObj.OperName);
      var tokenP = new PsToken(operObj, PsTokenType.Executable);
      var tokenO = new PsToken(new PsProcedure(new[] { tokenP }));
      operObj.NameObj = nameObj;

      return tokenO;
    }

    private static void AddOp(Int32 id, List<PsToken> list, PsOperator operObj)
    {
      list.Add(new PsToken(operObj, PsTokenType.Executable));
      operObj.NameObj = CreateName(id, operObj.OperName);
    }

    /// <summary>
    /// Names sharing a hash are chained through NextName; a new name goes at the end of the chain.
    /// Duplicate text is not checked here, so each system name must be created only once.
    /// </summary>
    private static PsName CreateName(Int32 id, string name)
    {
      var len = name.Length;
      var bytes = PsUtil.StrToBytes(name, len);

      var nameID = PsUtil.CalcHashCode(bytes, 0, len);
      PsName endNameObj = null;
      PsName nameObj;
      if (_sysNames.TryGetValue(nameID, out nameObj))
      {
        while (nameObj != null)
        {
          endNameObj = nameObj;
          nameObj = nameObj.NextName;
        }
      }
      nameObj = new PsName(bytes, len, id);

      if (endNameObj == null)
        _sysNames.Add(nameID, nameObj);
      else
        endNameObj.NextName = nameObj;

      return nameObj;
    }

    /// <summary>
    /// The lock is needed because System.Random is not thread-safe and this instance is shared by
    /// all contexts.
    /// </summary>
    private static Int32 InitRandomSeed()
    {
      Int32 seed;
      lock (_random)
      {
        do
        {
          seed = _random.Next();

          // 0 は適切な seed でないので、0 の場合は再び Next を実行してください。
          // Since 0 is not a valid seed, execute Next again if it is 0.
        } while (seed == 0);
      }
      return seed;
    }

    public PsContext()
    {
      // 実行時計算

      // Runtime calculation
      _baseTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
      _randomSeed = InitRandomSeed();

      // 名前
      // name
      _names = new Dictionary<Int32, PsName>();
      // Instance name IDs start above the highest error ID so they never collide with the error
      // names.
      _lastNameID = LastErrorID;  // error 用の ID を回避する

      // オペランドスタック
      // ディクショナリー
      // プロシージャーのスタック
      // Operand stack
      // dictionary
      // Procedure stack
      _opStack = new PsOperandStack();
      _dictStack = new List<PsDictionary>();
      _procStack = new List<List<PsToken>>();

      // 特別ディクショナリー
      // Special dictionaries
      _userDict = new PsDictionary();
      _fontDict = new PsDictionary();

      _ctm = Matrix3x2.Identity;

      // systemdict などの名有り値に対応するトークン
      
      // Tokens of the named values such as systemdict
      SysValueTokens = new PsToken[] {
        SystemDictToken,
        ErrorDictToken,
        SysErrorToken,
        new PsToken(_userDict),
        new PsToken(_fontDict),
        PsToken.Null,
        PsToken.False,
        PsToken.True
      };

      // Current Dict は UserDict で始まる

      // Current Dict starts with UserDict
      _currDict = _userDict;
    }

    public PsOperandStack Stack
    {
      get { return _opStack; }
    }

    public PsDictionary FontDict
    {
      get { return _fontDict; }
    }

    public PsDictionary UserDict
    {
      get { return _userDict; }
    }

    public Exception LastException
    {
      get { return _lastException; }
    }

    public bool IsWorkingNow
    {
      get { return _isWorkingNow; }
    }

    public void Exec(string postScript)
    {
      var len = postScript == null ? 0 : postScript.Length;
      if (len > 0)
      {
        CoreProcessing(PsUtil.StrToBytes(postScript, len), 0, len, 0);
      }
    }

    public void Exec(byte[] postScriptBytes, int index, int length)
    {
      if (postScriptBytes == null)
      {
        throw new ArgumentNullException("postScriptBytes");
      }
      if (index < 0 || length < 0 || (postScriptBytes.Length < index + length))
      {
        Err.PostScriptError(PsError.RangeCheck);
      }
      if (length != 0)
      {
        CoreProcessing(postScriptBytes, index, length, 0);
      }
    }

    public void Exec(Byte[] postScriptBytes, Int32 index, Int32 clearTextLength, Int32 encryptedLength)
    {
      if (postScriptBytes == null)
      {
        throw new ArgumentNullException("postScriptBytes");
      }
      if (
        index < 0 || 
        clearTextLength < 0 ||
        encryptedLength < 0 ||
        postScriptBytes.Length < index + clearTextLength + encryptedLength
        )
      {
        Err.PostScriptError(PsError.RangeCheck);
      }

      // Fewer than 4 encrypted bytes are treated as no encrypted part; with nothing clear either,
      // the call does nothing.
      if (clearTextLength != 0 || encryptedLength >= 4 )
      {
        CoreProcessing(postScriptBytes, index, clearTextLength, encryptedLength);
      }
    }

    /// <summary>
    /// Only one run per context at a time: busy and failed states are checked under the lock, and a
    /// context that has thrown stays unusable until Reset clears _lastException.
    /// </summary>
    private unsafe void CoreProcessing(Byte[] postScriptBytes, Int32 index, Int32 clearTextLength, Int32 encryptedLength)
    {
      var errorItem = PsError.NoError;
      lock (_names)
      {
        if (_isWorkingNow)
        {
          errorItem = PsError.ContextInBusyState;
        }
        else if (_lastException != null)
        {
          errorItem = PsError.ContextInFailState;
        }
        else
        {
          _isWorkingNow = true;
        }
      }
      if (errorItem != PsError.NoError) { Err.PostScriptError(errorItem); }

      try
      {
        fixed (Byte* bytesPtr = postScriptBytes)
        {
          // 文字列入力位置

          // String input position
          var beforePtr = bytesPtr + index;
          // The decoded bytes replace the input in place, and the returned length covers
          // everything left to parse.
          if (encryptedLength >= 4)
          {
            clearTextLength = PsParser.DecodeEexec(beforePtr, clearTextLength, encryptedLength);
          }

          _currentPtr = beforePtr;
          _remainingLength = clearTextLength;
          // Parsing stops when input runs out, when exit or stop is raised, or when Quit is called
          // from another thread.
          while (_remainingLength != 0 && _exitFlags == 0 && !_quitMode )
          {
            var token = PsParser.NextToken(this); // 現文字列入力位置を更新する
            if (token != null) { ProcessToken(token); }
          }

          // `exit`でループから脱出できなかったときには `invalidexit`, 
          // `{`で始まるプロシージャーが完結しなかったときは `syntaxerror` 
          // になる。
          if ((_exitFlags & FLAG_Exit) != 0)
          {
            Err.PostScriptError(PsError.InvalidExit);
          }
          if (_currProcList != null)
          {
            Err.PostScriptError(PsError.SyntaxError);
          }
        }
      }
      catch (Exception ex)
      {
        // Storing the exception puts the context in the failed state, so later Exec calls are
        // refused.
        _lastException = ex;
        throw;
      }
      finally
      {
        // Flags are cleared even after an error so the next run, or a Reset, begins from a neutral
        // state; _lastException is deliberately left set.
        lock (_names)
        {
          _exitFlags = 0;
          _isWorkingNow = false;
          _quitMode = false;
        }
      }
    }

    public PsName GetName(String s)
    {
      var len = s != null ? s.Length : 0;

      var bytes = PsUtil.StrToBytes(s, len);
      return GetName(bytes, len);
    }

    /// <summary>
    /// Lookup checks the shared system names first, then this context's names; an unknown name gets
    /// the next ID and is appended to its hash chain. A null or empty input gives the empty name.
    /// </summary>
    public PsName GetName(Byte[] bytes, int length)
    {
      var nameID = PsUtil.CalcHashCode(bytes, 0, length);
      PsName nameObj;
      if (_sysNames.TryGetValue(nameID, out nameObj))
      {
        while ((nameObj != null) && ((nameObj.Length != length) || !PsUtil.EqualBytes(nameObj.Bytes, bytes, length)))
        {
          nameObj = nameObj.NextName;
        }
      }
      if (nameObj == null) // 見つからない場合は新規登録
      {
        PsName endNameObj = null;
        if (_names.TryGetValue(nameID, out nameObj))
        {
          while ((nameObj != null) && ((nameObj.Length != length) || !PsUtil.EqualBytes(nameObj.Bytes, bytes, length)))
          {
            endNameObj = nameObj;
            nameObj = nameObj.NextName;
          }
        }
        if (nameObj == null)
        {
          var id = _lastNameID;
          // IDs are never reused until Reset, so the counter could in theory reach Int32.MaxValue.
          if (id == Int32.MaxValue)
          {
            // これは非常にあり得ない状態。
            // This is a pretty unlikely condition.
            Err.PostScriptError(PsError.NameSetOverflow);
          }
          id++;
          nameObj = new PsName(bytes, length, id);
          _lastNameID = id;

          if (endNameObj == null) { _names.Add(nameID, nameObj); }
          else { endNameObj.NextName = nameObj; }
        }
      }
      return nameObj;
    }

    public unsafe PsName GetName(PsString pss)
    {
      Int32 length = pss.Length;
      if (length > 0)
      {
        fixed (byte* ptr = pss.Bytes)
        {
          return GetName(ptr + pss.Index, length);
        }
      }
      // An empty PsString cannot be pinned at an offset, so the empty name is looked up through
      // the array overload instead.
      return GetName((byte[])null, 0);
    }

    /// <summary>
    /// Same lookup as the array overload but over unmanaged bytes; the caller must keep ptr pinned
    /// for the call.
    /// </summary>
    public unsafe PsName GetName(Byte* ptr, Int32 length)
    {
      var nameID = PsUtil.CalcHashCode(ptr, length);
      PsName nameObj;
      if (_sysNames.TryGetValue(nameID, out nameObj))
      {
        while ((nameObj != null) && ((nameObj.Length != length) || !PsUtil.EqualBytes(nameObj.Bytes, ptr, length)))
        {
          nameObj = nameObj.NextName;
        }
      }
      if (nameObj == null) // 見つからない場合は新規登録
      {
        PsName endNameObj = null;
        if (_names.TryGetValue(nameID, out nameObj))
        {
          while ((nameObj != null) && ((nameObj.Length != length) || !PsUtil.EqualBytes(nameObj.Bytes, ptr, length)))
          {
            endNameObj = nameObj;
            nameObj = nameObj.NextName;
          }
        }
        if (nameObj == null)
        {
          var id = _lastNameID;
          if (id == Int32.MaxValue)
          {
            // これは非常にあり得ない状態。
            // This is a pretty unlikely condition.
            Err.PostScriptError(PsError.NameSetOverflow);
          }
          id++;
          nameObj = new PsName(ptr, length, id);
          _lastNameID = id;

          if (endNameObj == null) { _names.Add(nameID, nameObj); }
          else { endNameObj.NextName = nameObj; }
        }
      }
      return nameObj;
    }


    /// <summary>
    /// This only sets a flag, which the running loops poll; it has no effect when no Exec is in
    /// progress.
    /// </summary>
    public void Quit()
    {
      lock (_names)
      { 
        if (_isWorkingNow)
        {
          _quitMode = true;
        }
      }
    }

    // Reset は Exec の結果を再利用しない時に
    // オペランドスタックなどを初期化します。

    // I initialize the operand stack when
    // I do not reuse the result of Exec.
    public void Reset()
    {
      var errorItem = PsError.NoError;
      lock (_names)
      {
        if (_isWorkingNow)
        {
          errorItem = PsError.ContextInBusyState;
        }
        else
        {
          // Clearing names is safe only because dictionaries and stacks holding PsName keys are
          // cleared at the same time.
          _names.Clear();
          _lastNameID = LastErrorID;

          _opStack.Clear();
          _dictStack.Clear();
          _procStack.Clear();

          // フォントの解除
          // Unlocking fonts
          _fontDict.Dict.Clear();
          _userDict.Dict.Clear();

          // _userDict から始まる
          _currDict = _userDict;

          _ctm = Matrix3x2.Identity;
          _gStateStack = null;

          // 現在地点のクリア
          // Clear current location
          _currentPoint = null;

          _currentPacking = false;
          _currProcList = null;
          _lastException = null;
          _execStackDepth = 0;
          _exitFlags = 0;
          _quitMode = false;
        }
      }
      if (errorItem != PsError.NoError) { Err.PostScriptError(errorItem); }
    }

    public IPsRenderer Renderer 
    {
      get => _renderer;
      set => _renderer = value;
    }

    // 現在のパスポイントの位置が不定の場合は CurrentPoint = null、
    // 不定ではない場合は CurrentPoint = Vector2? 値を取得できます。
    // If the position of the current pass point is undefined CurrentPoint=null,
    // if it is not undefined, you can get the CurrentPoint = Vector2? Value.
    internal Vector2? CurrentPoint
    {
      get { return _currentPoint; }
      set { _currentPoint = value; }
    }

    // CTM は User 空間と 印刷物空間の変換係数
    // CTM is the conversion coefficient between User space and print space
    internal Matrix3x2 CTM 
    {
      get { return _ctm; }
      set { _ctm = value;}
    }

    /// <summary>
    /// The state stack is created on the first gsave; only the current point and CTM are saved.
    /// </summary>
    internal void SaveGState() // gsave
    {
      var stack = _gStateStack;
      if (stack == null) { stack = (_gStateStack = new List<GState>()); }
      stack.Add(new GState(this));
    }

    /// <summary>
    /// A grestore with no saved state is silently ignored, which leaves the current state
    /// unchanged.
    /// </summary>
    internal void RestoreGState() // grestore
    {
      var count = _gStateStack == null ? -1 : _gStateStack.Count-1;
      if (count >= 0)
      {
        var state = _gStateStack[count];
        _gStateStack.RemoveAt(count);
        _currentPoint = state.CurrentPoint;
        _ctm = state.CTM;
      }
    }

    internal Int64 BaseTime { get { return _baseTime; } }

    internal unsafe Byte* CurrentPtr
    {
      get { return _currentPtr; }
      set { _currentPtr = value; }
    }

    internal Int32 RemainingLength
    {
      get { return _remainingLength; }
      set { _remainingLength = value; }
    }

    internal List<PsToken> CurrProcList { get { return _currProcList; } }

    internal Int32 ExecStackDepth { get { return _execStackDepth; } }

    internal List<PsDictionary> DictStack { get { return _dictStack; } }

    internal PsDictionary CurrentDict { get { return _currDict; } set { _currDict = value; } }

    internal Boolean CurrentPacking { get { return _currentPacking; } set { _currentPacking = value; } }

    /// <summary>
    /// While a procedure is being built (_currProcList set), tokens are collected instead of
    /// executed, except "//" names, which are resolved at once.
    /// </summary>
    internal void ProcessToken(PsToken token)
    {
      PsTokenType tokenType = token.TokenType;
      if (_currProcList == null)
      {
        // オブジェクトは、実行可能（Executable）と実行不可（Literal）

        // Objects are Executable and Literal
        if (tokenType == PsTokenType.Literal)
        {
          _opStack.Push(token);
        }
        // 実行可能オブジェクト
        // Executable objects
        else if (tokenType == PsTokenType.Executable)
        {
          if (token.ObjType == PsObjectType.Name)
          {
            // A name that resolves to a plain value is pushed; only operators and procedures run.
            token = ResolveName((PsName)token.Obj);
            if (token == null)
            {
              Err.PostScriptError(PsError.Undefined);
            }
          }
          // 処理すること
          // what to do
          if (token.ObjType == PsObjectType.Operator)
          {
            ((PsOperator)token.Obj).Execute(this);
          }
          else if (token.ObjType == PsObjectType.Procedure)
          {
            ExecuteProcedure((PsProcedure)token.Obj);
          }
          else
          {
            _opStack.Push(token);
          }
        }
        // プロシージャー構成の開始
        // Start of procedure construction
        else if (tokenType == PsTokenType.ProcStart)
        {
          var list = new List<PsToken>();
          _procStack.Add(list);
          _currProcList = list;
        }
        else if (tokenType == PsTokenType.ProcEnd)
        {
          Err.PostScriptError(PsError.SyntaxError);
        }
        else // その他のトークン種別
        {
          Err.PostScriptError(PsError.DevBugError);
        }
      }
      // プロシージャー構成に使われるトークン（構成の状態で）
      // Tokens used to construct procedures
      else
      {
        // `}` でプロシージャーを完成させ、入れ子のスタックを抜けます。
        // `}` completes the procedure and leaves the nested stack.
        if (tokenType == PsTokenType.ProcEnd)
        {
          if (_currProcList.Count != 0)
          {
            token = new PsToken(new PsProcedure(_currProcList.ToArray()));
          }
          else
          {
            token = PsToken.EmptyProc;
          }
          // Nested procedures are added to their enclosing list; only the outermost one is pushed
          // onto the operand stack.
          var index = _procStack.Count - 1;
          _procStack.RemoveAt(index);
          if (index == 0)
          {
            _currProcList = null;
            _opStack.Push(token);
          }
          else
          {
            _currProcList = _procStack[index - 1];
            _currProcList.Add(token);
          }
          return;
        }
        // 構成の過程であって、実行してはいけない。
        // This is the process of construction and should not be executed.
        else if (tokenType == PsTokenType.ProcStart)
        {
          var list = new List<PsToken>();
          _procStack.Add(list);
          _currProcList = list;
          return;
        }
        // 即時評価される名前オブジェクトの解決
        // Resolving an immediately evaluated name object
        else if (tokenType == PsTokenType.ImmediatelyEvaluated)
        {
          token = ResolveName((PsName)token.Obj);
          if (token == null)
          { 
            Err.PostScriptError(PsError.Undefined);
          }
          if (token.ObjType == PsObjectType.Procedure)
          {
            // An immediately evaluated procedure is made executable so it runs when the enclosing
            // procedure runs.
            token = token.CloneAsExecutable();
          }
        }
        _currProcList.Add(token);
      }
    }

    /// <summary>
    /// Lookup order: the dictionary stack from the top, then userdict, then the built-in names by
    /// ID. An unknown name returns null, which callers report as undefined.
    /// </summary>
    internal PsToken ResolveName(PsName nameObj)
    {
      PsToken token;
      Int32 index = nameObj.NameID;
      var dictStack = _dictStack;

      // ディクショナリースタックを上から検索する。
      // Search the dictionary stack from the top.
      var index0 = dictStack.Count - 1;
      while (index0 >= 0)
      {
        var dict = dictStack[index0];
        if (dict.Dict.TryGetValue(nameObj, out token))
        {
          // systemdict の名有り値が参照されたとき。
          // When a named value of systemdict is referenced.
          if (index < 0 && index >= PsContext.LastSysValueID && dict == PsContext.SystemDict)
          {
            // System-value IDs run from -1 to -8, so -(index + 1) maps them to 0..7 in
            // SysValueTokens; for example "userdict" (-4) gives index 3, matching
            // UserDictTokenIndex. SystemDict stores only PsToken.Null for these names, so the real
            // per-context token has to be substituted here.
            token = SysValueTokens[-(index + 1)];
          }
          return token;
        }
        index0--;
      }
      // ユーザー登録値が優先される。
      // User values have priority.
      var userDict = _userDict.Dict;
      // The Count check skips a hash lookup while userdict is still empty.
      if ((userDict.Count != 0) && userDict.TryGetValue(nameObj, out token))
      {
        return token;
      }
      // システム定義の名前の場合。
      // In the case of a system-defined name.
      if (index < LastSysValueID) 
      { return Operators[-(index + 8 + 1)]; }
      else if (index < 0) 
      { return SysValueTokens[-(index + 1)]; }
      return null;
    }

    // プロシージャーの実行。
    // Procedure execution.
    internal void PushExecStack()
    {
      // Each push must be paired with PopExecStack, or the depth drifts and later runs hit a false
      // overflow.
      if (++_execStackDepth >= PsContext.MaxExecStackDepth)
      {
        Err.PostScriptError(PsError.ExecStackOverflow);
      }
    }

    internal void PopExecStack()
    {
      _execStackDepth--;
    }

    internal void ExecuteProcedure(PsProcedure psProcedure)
    {
      var length = psProcedure.Length;
      if (length == 0) { return; }
      var tokens = psProcedure.Tokens;

      // The depth is not decremented when an error is thrown here, but the context then sits in
      // the failed state until Reset sets it back to 0.
      if (++_execStackDepth >= PsContext.MaxExecStackDepth)
      {
        Err.PostScriptError(PsError.ExecStackOverflow);
      }
      var end0 = psProcedure.Index + length;
      for (int i = psProcedure.Index; i < end0; i++)
      {
        var token = tokens[i];
        if (token.TokenType == PsTokenType.Literal)
        {
          _opStack.Push(token);
        }
        else
        {
          if (token.ObjType == PsObjectType.Operator)
          {
            ((PsOperator)token.Obj).Execute(this);
          }
          else if (token.ObjType == PsObjectType.Procedure)
          {
            ExecuteProcedure((PsProcedure)token.Obj);
          } 
          else if (token.ObjType == PsObjectType.Name)
          {
            token = ResolveName((PsName)token.Obj);
            if (token == null)
            {
              Err.PostScriptError(PsError.Undefined);
            }
            if (token.ObjType == PsObjectType.Operator)
            {
              ((PsOperator)token.Obj).Execute(this);
            }
            else if (token.ObjType == PsObjectType.Procedure)
            {
              ExecuteProcedure((PsProcedure)token.Obj);
            }
            else
            {
              _opStack.Push(token);
              continue;
            }
          } 
          else if (token.ObjType == PsObjectType.String)
          {
            ExecuteString((PsString)token.Obj);
          } 
          else
          {
            // Other executable objects, such as arrays, are skipped without effect.
            continue;
          }
          // An exit or stop raised by a nested call ends this procedure; the flag stays set so
          // enclosing loops can see it.
          if (_exitFlags != 0 || _quitMode)
          {
            break;
          }
        }
      }
      _execStackDepth--;
    }

    /// <summary>
    /// Returns true when the loop body raised exit, stop or quit. Only the exit flag is cleared
    /// here, so the loop ends while stop and quit keep propagating outward.
    /// </summary>
    internal Boolean ExecProcInLoop(PsToken[] tokens, int index, int nextIndex)
    {
      for (int c = index; c < nextIndex; c++) 
      {
        var token = tokens[c];
        if (token.TokenType == PsTokenType.Literal)
        {
          _opStack.Push(token);
        }
        else
        {
          if (token.ObjType == PsObjectType.Operator)
          {
            ((PsOperator)token.Obj).Execute(this);
          }
          else if (token.ObjType == PsObjectType.Procedure)
          {
            ExecuteProcedure((PsProcedure)token.Obj);
          } 
          else if (token.ObjType == PsObjectType.Name)
          {
            token = ResolveName((PsName)token.Obj);
            if (token == null)
            {
              Err.PostScriptError(PsError.Undefined);
            }
            if (token.ObjType == PsObjectType.Operator)
            {
              ((PsOperator)token.Obj).Execute(this);
            }
            else if (token.ObjType == PsObjectType.Procedure)
            {
              ExecuteProcedure((PsProcedure)token.Obj);
            }
            else
            {
              _opStack.Push(token);
              continue;
            }
          } 
          else if (token.ObjType == PsObjectType.String)
          {
            ExecuteString((PsString)token.Obj);
          } 
          else
          {
            continue;
          }
          if (_exitFlags != 0 || _quitMode)
          {
            _exitFlags &= ~FLAG_Exit; // ループ脱出のみ、プロセスを継続する。
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// The parser input is switched to the string and then restored, so the outer parse resumes
    /// where it left off. A "{" left open inside the string is a syntax error.
    /// </summary>
    internal unsafe void ExecuteString(PsString str)
    {
      var length = str.Length;
      if (length == 0) { return; }
      var remainingLength = _remainingLength;
      var currentPtr = _currentPtr;
      fixed (byte* bytesPtr = str.Bytes)
      {
        _currentPtr = bytesPtr + str.Index;
        _remainingLength = length;
        do
        {
          var token = PsParser.NextToken(this);
          if (token != null)
          {
            ProcessToken(token);
          }
        } while (_remainingLength != 0 && _exitFlags == 0 && !_quitMode );
      }
      // Input is not restored on this error path; the exception leaves the context in the failed
      // state anyway.
      if (_currProcList != null) { Err.PostScriptError(PsError.SyntaxError); }
      _currentPtr = currentPtr;
      _remainingLength = remainingLength;
    }

    // CheckExit を使用してループを exit する

    // Exit the loop using CheckExit
    internal Boolean CheckExit()
    {
      return (_exitFlags != 0 || _quitMode);
    }

    // SetExitMode を使用して ExecProcInLoop の実行経路間で exit モードを通知する

    // Use SetExitMode to notify the execution path of ExecProcInLoop in exit mode.
    internal void SetExitMode()
    {
      _exitFlags |= FLAG_Exit;
    }

    // stop モードが設定されていれば解除して true を返す

    // Clears the stop mode and returns true if it was set.
    internal Boolean ResetStopMode()
    {
      if ((_exitFlags & FLAG_Stop) != 0)
      {
        _exitFlags &= ~FLAG_Stop;
        return true;
      }
      return false;
    }

    // SetStopMode を使用して stop モードを通知する

    // Notifies the stop mode using SetStopMode.
    internal void SetStopMode()
    {
      _exitFlags |= FLAG_Stop;
    }

    // xorshift による次の乱数（非負）
    // Next (non-negative) random number by xorshift
    internal Int32 NextRandom()
    {
      // Standard 32-bit xorshift with shifts 13, 17 and 5; its state must never be 0.
      var x = (UInt32)_randomSeed;
      x ^= x << 13;
      x ^= x >> 17;
      x ^= x << 5;
      _randomSeed = (Int32)x;
      // The sign bit is masked off, so for example 0x80000005 yields 5.
      return (Int32)x & Int32.MaxValue;
    }

    internal Int32 GetRandomSeed()
    {
      return _randomSeed;
    }

    internal void SetRandomSeed(Int32 value)
    {
      // 0 は適切な seed でない
      // 0 is not a valid seed
      if (value == 0) { value = InitRandomSeed(); }
      _randomSeed = value;
    }
  }
}
