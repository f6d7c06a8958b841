/*
 * Implements dict by replacing an integer capacity on top of the stack with a new empty dictionary
 * of that size. A negative size raises rangecheck, a size of 65536 or more raises limitcheck, and
 * a non-integer raises typecheck.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpDict : PsOperator
    {
        PsOpDict() : base(PsOperatorType.Dict, "dict") { }

        public static readonly PsOpDict Instance = new PsOpDict();

        public override void Execute(PsContext ctx)
        {
            if (ctx.Stack.Peek().Obj is PsInt size)
            {
                var sizeInt = size.Value;
                if (sizeInt < 0) Err.PostScriptError(PsError.RangeCheck);
                if (sizeInt >= 65536) Err.PostScriptError(PsError.LimitCheck);

                ctx.Stack.Set(new PsToken(new PsDictionary(sizeInt)));
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }
    }
}
