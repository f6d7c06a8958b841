/*
 * Implements definefont by popping a font dictionary, checking its type, and registering it in the
 * context's font dictionary under the key left below it. Keys follow the same rules as def:
 * strings go through GetName and procedures raise typecheck. The key's stack slot is then
 * overwritten by the dictionary, so two operands go in and the dictionary comes out.
 */
#nullable enable

using System;
using System.Collections.Generic;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpDefineFont : PsOperator
    {
        PsOpDefineFont() : base(PsOperatorType.DefineFont, "definefont") { }

        public static readonly PsOpDefineFont Instance = new PsOpDefineFont();

        public override void Execute(PsContext ctx)
        {
            var value = ctx.Stack.Pop(); //dictionary
            if (value.ObjType != PsObjectType.Dictionary)
                Err.PostScriptError(PsError.TypeCheck);

            // The key is peeked rather than popped so that its slot can be reused for the result
            // by the final Set.
            var key = ctx.Stack.Peek();

            if (key.ObjType == PsObjectType.String) // PsString
            {
                ctx.FontDict.Dict[ctx.GetName((PsString)key.Obj)] = value;
            }
            else if (key.ObjType != PsObjectType.Procedure) //PsOperator, etc
            {
                ctx.FontDict.Dict[key.Obj] = value;
            }
            else
            {
                Err.PostScriptError(PsError.TypeCheck);
            }

            //replace value in the stack with font dict
            ctx.Stack.Set(value);
        }
    }
}
