/*
 * Implements executeonly as a no-op, leaving its operand on the stack unchanged and recording no
 * access attribute on it.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpExecuteOnly : PsOperator
    {
        PsOpExecuteOnly() : base(PsOperatorType.ExecuteOnly, "executeonly") { }

        public static readonly PsOpExecuteOnly Instance = new PsOpExecuteOnly();

        public override void Execute(PsContext ctx)
        {
            //do nothing for now.
        }
    }
}
