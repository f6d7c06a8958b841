/*
 * Implements usertime: it pushes the milliseconds elapsed since ctx.BaseTime as an int token.
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    class PsOpUserTime : PsOperator
    {
        PsOpUserTime() : base(PsOperatorType.UserTime, "usertime")
        {
        }
        public static readonly PsOpUserTime Instance = new PsOpUserTime();

        public override void Execute(PsContext ctx)
        {
            // DateTime ticks are 100 ns each, so dividing by 10000 gives milliseconds, the same
            // unit BaseTime is subtracted in.
            long t = (DateTime.UtcNow.Ticks / 10000L) - ctx.BaseTime;
            // Only the low 32 bits are kept, so the count wraps. For example, 2^31 ms reads as
            // int.MinValue.
            ctx.Stack.Push(new PsToken((int)unchecked((uint)t)));
        }
    }
}
