/*
 * Implements the undef operator. It pops a key and a dictionary and removes the key's entry from
 * that dictionary. A null key or a non-dictionary operand reports TypeCheck, and the three shared
 * system dictionaries report InvalidAccess.
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    class PsOpUndef : PsOperator
    {
        PsOpUndef() : base(PsOperatorType.Undef, "undef")
        {
        }
        public static readonly PsOpUndef Instance = new PsOpUndef();

        public override void Execute(PsContext ctx)
        {
            PsToken key, dict;
            PsOperandStack stack = ctx.Stack;

            stack.Pop2(out key, out dict);
            if (dict.Obj is PsDictionary && key.ObjType != PsObjectType.Null)
            {
                PsDictionary d = (PsDictionary)dict.Obj;
                // SystemDict, ErrorDict and SysError are refused. The error is reported before any
                // Remove is reached.
                if (d == PsContext.SystemDict || d == PsContext.ErrorDict || d == PsContext.SysError)
                {
                    Text.Err.PostScriptError(PsError.InvalidAccess);
                }
                // String keys go through ctx.GetName, as in the where operator, so the name object
                // is what gets removed.
                if (key.ObjType == PsObjectType.String)
                {
                    d.Dict.Remove(ctx.GetName((PsString)key.Obj));
                }
                else
                {
                    d.Dict.Remove(key.Obj);
                }
            }
            else
            {
                Text.Err.PostScriptError(PsError.TypeCheck);
            }
        }
    }
}
