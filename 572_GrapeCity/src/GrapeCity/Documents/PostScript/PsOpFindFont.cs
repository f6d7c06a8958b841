/*
 * Implements findfont, the lookup counterpart of definefont. It finds the key on top of the stack
 * in the context's font dictionary and replaces the key with the stored font dictionary. String
 * keys go through GetName first so they match entries stored under a name. Procedure keys raise
 * typecheck, and keys that are absent raise invalidfont.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpFindFont : PsOperator
    {
        PsOpFindFont() : base(PsOperatorType.FindFont, "findfont") { }

        public static readonly PsOpFindFont Instance = new PsOpFindFont();

        public override void Execute(PsContext ctx)
        {
            var fontKey = ctx.Stack.Peek();

            var obj = fontKey.Obj;
            if (fontKey.ObjType == PsObjectType.String)
            {
                //font files always use canonical strings
                obj = ctx.GetName((PsString)obj);
            }
            else if (fontKey.ObjType == PsObjectType.Procedure)
            {
                Err.PostScriptError(PsError.TypeCheck);
            }

            if (ctx.FontDict.Dict.TryGetValue(obj, out PsToken value))
            {
                ctx.Stack.Set(value);
            }
            else
                Err.PostScriptError(PsError.InvalidFont);
        }
    }
}
