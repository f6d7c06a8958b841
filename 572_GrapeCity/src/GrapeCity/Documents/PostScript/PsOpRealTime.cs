/*
 * Implements realtime by pushing a millisecond clock value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRealTime : PsOperator
    {
        private PsOpRealTime() : base(PsOperatorType.RealTime, "realtime")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds. The uint
            // cast keeps only the low 32 bits, so the pushed int wraps and may be negative.
            var t = DateTime.UtcNow.Ticks/10000;
            ctx.Stack.Push(new PsToken((int)(uint)t));
        }

        public static readonly PsOpRealTime Instance =
            new PsOpRealTime();
    }
}
