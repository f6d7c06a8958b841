/*
 * Implements mark: pushes a new six-element identity matrix, [1 0 0 1 0 0] as reals, taking no
 * operands.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /matrix
    internal class PsOpMatrix : PsOperator
    {
        private PsOpMatrix() : base(PsOperatorType.Matrix, "matrix")
        {
        }
        public override void Execute(PsContext ctx)
        {
            // A fresh array is built on each call, so later in-place writes, such as from
            // invertmatrix or put, cannot alter other matrices.
            var arr = new PsArray(new[]
            {
                PsToken.OneReal, PsToken.ZeroReal, PsToken.ZeroReal, PsToken.OneReal, PsToken.ZeroReal, PsToken.ZeroReal
            });
            ctx.Stack.Push(new PsToken(arr));
        }
        public static readonly PsOpMatrix Instance = new PsOpMatrix();
    }
}
