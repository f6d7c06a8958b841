/*
 * Implements serialnumber by always pushing the integer 1.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpSerialNumber : PsOperator
    {
        private PsOpSerialNumber() : base(PsOperatorType.SerialNumber, "serialnumber")
        {
        }

        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Push(new PsToken(1));
        }

        public static readonly PsOpSerialNumber Instance =
            new PsOpSerialNumber();
    }
}
