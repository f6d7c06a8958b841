/*
 * Implements moveto: converts a user-space point through the CTM to device space, passes it to the
 * renderer's MoveTo and records it as the current point.
 */
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /moveto
    internal class PsOpMoveTo : PsOperator
    {
        private PsOpMoveTo() : base(PsOperatorType.MoveTo, "moveto")
        {
        }
        public override void Execute(PsContext ctx)
        {
            if (ctx.Renderer == null) Err.PostScriptError(PsError.NoPsRenderer);
            // Pop2 yields the top entry first, so y is popped before x. No existing current point
            // is required.
            ctx.Stack.Pop2(out var tkY2, out var tkX2);
            var v2 = Vector2.Transform(new Vector2(tkX2.AsNum(), tkY2.AsNum()), ctx.CTM);
            ctx.Renderer.MoveTo(v2.X, v2.Y);
            ctx.CurrentPoint = v2;
        }
        public static readonly PsOpMoveTo Instance = new PsOpMoveTo();
    }
}
