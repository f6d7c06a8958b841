/*
 * Implements xor: it pops the top operand and overwrites the next one with the result. Two
 * booleans give a logical exclusive or, two integers a bitwise one, and any other pairing reports
 * TypeCheck.
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    class PsOpXor : PsOperator
    {
        PsOpXor() : base(PsOperatorType.Xor, "xor")
        {
        }
        public static readonly PsOpXor Instance = new PsOpXor();

        public override void Execute(PsContext ctx)
        {
            PsToken t1 = ctx.Stack.Pop();
            PsToken t2 = ctx.Stack.Peek();
            PsToken vOut;

            // The lower operand is tested through ObjType and the upper one through its object
            // class. Mixed kinds such as true 1 fall through to TypeCheck.
            if (t2.ObjType == PsObjectType.Boolean && t1.Obj is PsBool)
            {
                vOut = (t2.AsBool() ^ ((PsBool)t1.Obj).Value) ? PsToken.True : PsToken.False;
            }
            else if (t2.Obj is PsInt && t1.Obj is PsInt)
            {
                // Example: 12 10 xor gives 6, because 1100 ^ 1010 = 0110.
                vOut = new PsToken(((PsInt)t2.Obj).Value ^ ((PsInt)t1.Obj).Value);
            }
            else
            {
                Text.Err.PostScriptError(PsError.TypeCheck);
                vOut = null;
            }
            ctx.Stack.Set(vOut);
        }
    }
}
