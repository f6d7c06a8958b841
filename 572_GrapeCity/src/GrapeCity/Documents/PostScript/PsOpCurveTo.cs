using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // x1 y1 x2 y2 x3 y3 curveto -
  // x1 y1 control point for start point
  // x2 y2 control point for end point
  // x3 y3 end point
  internal class PsOpCurveTo : PsOperator
  {
    private PsOpCurveTo() : base(PsOperatorType.CurveTo, "curveto") { }
    public static readonly PsOpCurveTo Instance = new PsOpCurveTo();

    public override void Execute(PsContext ctx)
    {
      // Drawing needs a renderer, checked before any operand is taken.
      if (ctx.Renderer == null)
        Err.PostScriptError(PsError.NoPsRenderer);

      if (!ctx.CurrentPoint.HasValue)
      {
        Err.PostScriptError(PsError.NoCurrentPoint);
      }

      // The first pop gives y3, x3, y2 and the second x2, y1, x1, so the names run backwards: p3
      // is the first control point and p1 the end point.
      ctx.Stack.Pop3(out PsToken pToken1, out PsToken pToken2, out PsToken pToken3);
      ctx.Stack.Pop3(out PsToken pToken4, out PsToken pToken5, out PsToken pToken6);
      var p3 = new Vector2(pToken6.AsNum(), pToken5.AsNum());
      var p2 = new Vector2(pToken4.AsNum(), pToken3.AsNum());
      var p1 = new Vector2(pToken2.AsNum(), pToken1.AsNum());

      // All three points go into device space, where the current point is kept.
      p3 = Vector2.Transform(p3, ctx.CTM);
      p2 = Vector2.Transform(p2, ctx.CTM);
      p1 = Vector2.Transform(p1, ctx.CTM);

      ctx.Renderer.CurveTo(p3.X, p3.Y, p2.X, p2.Y, p1.X, p1.Y);
      // The end point becomes the new current point, in device space.
      ctx.CurrentPoint = p1;
    }
  }
}
