/*
 * Implements packedarray: pops a count n and then n operands, and pushes one array holding them in
 * their original stack order.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /packedarray
    internal class PsOpPackedArray : PsOperator
    {
        private PsOpPackedArray() : base(PsOperatorType.PackedArray, "packedarray")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var st = ctx.Stack;
            var tkLen = st.Pop();
            if (!(tkLen.Obj is PsInt intLen))
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            var len = intLen.Value;
            if (len < 0) Err.PostScriptError(PsError.RangeCheck);
            // Counts of 65536 or more report limitcheck before any operand is popped.
            if(len >= 65536) Err.PostScriptError(PsError.LimitCheck);
            if (len == 0)
            {
                // A zero count pushes the shared EmptyArr token instead of allocating a new array.
                st.Push(PsToken.EmptyArr);
                return;
            }
            var arr = new PsToken[len];
            // Filling from the last slot backwards keeps the stack order, so 1 2 3 3 packedarray
            // yields [1 2 3].
            for (var i = len - 1; i >= 0; i--) arr[i] = st.Pop();
            ctx.Stack.Push(new PsToken(new PsArray(arr)));
        }
        public static readonly PsOpPackedArray Instance = new PsOpPackedArray();
    }
}
