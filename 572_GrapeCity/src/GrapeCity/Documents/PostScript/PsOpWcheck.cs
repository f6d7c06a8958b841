/*
 * Implements wcheck: it replaces the top operand with a boolean telling whether that object may be
 * written.
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    class PsOpWcheck : PsOperator
    {
        PsOpWcheck() : base(PsOperatorType.Wcheck, "wcheck")
        {
        }
        public static readonly PsOpWcheck Instance = new PsOpWcheck();

        public override void Execute(PsContext ctx)
        {
            // Peek leaves the operand on the stack and Set overwrites it at the end, so the stack
            // depth does not change.
            PsToken t = ctx.Stack.Peek();

            switch (t.ObjType)
            {
                case PsObjectType.String:
                case PsObjectType.Procedure:
                case PsObjectType.Array:
                    t = PsToken.True;
                    break;
                case PsObjectType.Dictionary:
                    PsObject obj = t.Obj;
                    // The three shared system dictionaries report false, the same ones undef
                    // refuses to change. Every other dictionary reports true.
                    t = (obj == PsContext.SystemDict || obj == PsContext.ErrorDict || obj == PsContext.SysError) ? PsToken.False : PsToken.True;
                    break;
                case PsObjectType.File:
                    // Files always report false.
                    t = PsToken.False;
                    break;
                default:
                    // Here t is still the original token, so if the error call returns, Set writes
                    // the operand back unchanged.
                    Text.Err.PostScriptError(PsError.TypeCheck);
                    break;
            }
            ctx.Stack.Set(t);
        }
    }
}
