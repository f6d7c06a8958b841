/*
 * Implements undefinefont: it pops one key and removes its entry from the context's FontDict. A
 * string key is first converted with ctx.GetName, any other non-null object is used as it is, and
 * a null key reports TypeCheck.
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    class PsOpUndefineFont : PsOperator
    {
        PsOpUndefineFont() : base(PsOperatorType.UndefineFont, "undefinefont")
        {
        }
        public static readonly PsOpUndefineFont Instance = new PsOpUndefineFont();

        public override void Execute(PsContext ctx)
        {
            PsOperandStack stack = ctx.Stack;
            PsToken key = stack.Pop();

            if (key.ObjType == PsObjectType.String)
            {
                ctx.FontDict.Dict.Remove(ctx.GetName((PsString)key.Obj));
            }
            else if (key.ObjType != PsObjectType.Null)
            {
                ctx.FontDict.Dict.Remove(key.Obj);
            }
            else
            {
                Text.Err.PostScriptError(PsError.TypeCheck);
            }
        }
    }
}
