/*
 * Implements identmatrix by overwriting the first six elements of the array on top of the stack
 * with the identity matrix [1 0 0 1 0 0]. Writing starts at the array's Index and uses the shared
 * real constants. The array itself stays on the stack as the result.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpIdentMatrix : PsOperator
    {
        PsOpIdentMatrix() : base(PsOperatorType.IdentMatrix, "identmatrix") { }

        public static readonly PsOpIdentMatrix Instance = new PsOpIdentMatrix();

        public override void Execute(PsContext ctx)
        {
            if (ctx.Stack.Peek().Obj is PsArray array)
            {
                // Arrays shorter than six elements raise rangecheck, and a non-array raises
                // typecheck, before anything is written.
                if (array.Length < 6) Err.PostScriptError(PsError.RangeCheck);
                var tokens = array.Tokens;
                int i = array.Index;
                // The writes go into the shared token buffer at the array's Index, so only this
                // window is changed.
                tokens[i] = PsToken.OneReal;
                tokens[i + 1] = PsToken.ZeroReal;
                tokens[i + 2] = PsToken.ZeroReal;
                tokens[i + 3] = PsToken.OneReal;
                tokens[i + 4] = PsToken.ZeroReal;
                tokens[i + 5] = PsToken.ZeroReal;
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }
    }
}
