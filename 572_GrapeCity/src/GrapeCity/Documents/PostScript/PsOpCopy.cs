/*
 * Implements copy for two operand forms. An integer on top duplicates that many operands through
 * the stack's Copy. Otherwise the top operand is the destination and the operand below it is the
 * source, and they must be the same type: array, string or dictionary. For arrays and strings, the
 * source is written into the destination and then replaced by a view of the destination.
 */
using System.Collections.Generic;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // any_1...any_n n copy any_1...any_n any_1...any_n
  // array_1 array_2 copy array_2
  // string_1 string_2 copy string_2
  // dict_1 dict_2 copy dict_2
  internal class PsOpCopy : PsOperator
  {
    private PsOpCopy() : base(PsOperatorType.Copy, "copy") { }
    public static readonly PsOpCopy Instance = new PsOpCopy();

    public override void Execute(PsContext ctx)
    {
      var stk = ctx.Stack;
      PsToken tok = stk.Pop();
      if (tok.ObjType == PsObjectType.Integer)
      {
        stk.Copy(tok.AsInt());
        return;
      }

      // From here on, tok is the destination (already popped) and tok1 is the source (still on the
      // stack). A type mismatch reports TypeCheck.
      PsToken tok1 = stk.Peek();
      if (tok.ObjType != tok1.ObjType)
        Err.PostScriptError(PsError.TypeCheck);

      switch (tok1.ObjType)
      {
        case PsObjectType.Array:
          {
            var a1 = (PsArray)tok1.Obj;
            var a2 = (PsArray)tok.Obj;
            var len = a1.Length;
            // The destination must hold at least the source's length. Only its first len elements
            // are overwritten, and the result is a view of just that part. For example, copying 3
            // elements into a 5-element array leaves a 3-element view on the stack.
            if (a2.Length < len)
              Err.PostScriptError(PsError.RangeCheck);

            var toks1 = a1.Tokens;
            var toks2 = a2.Tokens;
            var ix1 = a1.Index;
            var ix2 = a2.Index;
            // When the source and destination are the same slice, no copying is done. After the
            // break, the source token left on the stack serves as the result.
            if (toks1 != toks2 || ix1 != ix2)
            {
              for (int i = 0; i < len; i++)
              {
                toks2[ix2 + i] = toks1[ix1 + i];
              }
              stk.Set(new PsToken(new PsArray(toks2, ix2, len)));
              return;
            }
          }
          break;

        case PsObjectType.String:
          {
            var a1 = (PsString)tok1.Obj;
            var a2 = (PsString)tok.Obj;
            var len = a1.Length;
            // Strings follow the same rules as arrays: the length check, the partial overwrite,
            // the substring result and the same-slice shortcut.
            if (a2.Length < len)
              Err.PostScriptError(PsError.RangeCheck);

            var bytes1 = a1.Bytes;
            var bytes2 = a2.Bytes;
            var ix1 = a1.Index;
            var ix2 = a2.Index;
            if (bytes1 != bytes2 || ix1 != ix2)
            {
              PsUtil.CopyBytes(bytes1, ix1, bytes2, ix2, len);
              stk.Set(new PsToken(new PsString(bytes2, ix2, len)));
              return;
            }
          }
          break;

        case PsObjectType.Dictionary:
          // Entries are copied with overwrite. Keys already in the destination that are absent
          // from the source are kept.
          if (tok1 != tok)
          {
            var dict2 = (PsDictionary)tok.Obj;
            // The system and error dictionaries are refused as destinations, with InvalidAccess.
            if (dict2 == PsContext.SystemDict || dict2 == PsContext.ErrorDict || dict2 == PsContext.SysError)
              Err.PostScriptError(PsError.InvalidAccess);

            foreach (KeyValuePair<PsObject, PsToken> pair in ((PsDictionary)tok1.Obj).Dict)
            {
                dict2.Dict[pair.Key] = pair.Value;
            }

            // Copying from SystemDict also adds the ten system-value entries that the context
            // stores separately in SysValueTokens.
            if (tok1.Obj == PsContext.SystemDict)
            {
              for (int i = 0; i < 10; i++)
              {
                dict2.Dict[PsContext.SysValueNames[i]] = ctx.SysValueTokens[i];
              }
            }
          }
          // In every dictionary case, including identical tokens, the destination dictionary
          // replaces the source on the stack.
          stk.Set(tok);
          return;

        default:
          Err.PostScriptError(PsError.TypeCheck);
          break;
      }
    }
  }
}
