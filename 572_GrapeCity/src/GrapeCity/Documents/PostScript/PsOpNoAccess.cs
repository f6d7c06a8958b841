/*
 * Implements noaccess as a no-op: its operand is neither popped nor changed, so it stays on the
 * stack as it was.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /noaccess
    internal class PsOpNoAccess : PsOperator
    {
        private PsOpNoAccess() : base(PsOperatorType.NoAccess, "noaccess")
        {
        }
        public override void Execute(PsContext ctx)
        {
            
        }
        public static readonly PsOpNoAccess Instance = new PsOpNoAccess();
    }
}
