/*
 * Implements newpath: clears the current point, so lineto reports nocurrentpoint until moveto sets
 * a new one; the renderer is not called.
 */
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /newpath
    internal class PsOpNewPath : PsOperator
    {
        private PsOpNewPath() : base(PsOperatorType.NewPath, "newpath")
        {
        }
        public override void Execute(PsContext ctx)
        {
            ctx.CurrentPoint = null;
        }
        public static readonly PsOpNewPath Instance = new PsOpNewPath();
    }
}
