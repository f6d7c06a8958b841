/*
 * Implements currentpoint: it converts the stored current point back into user space through the
 * inverse of the CTM and pushes x, then y.
 */
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // - currentpoint x y
  internal class PsOpCurrentPoint : PsOperator
  {
    private PsOpCurrentPoint() : base(PsOperatorType.CurrentPoint, "currentpoint") { }
    public static readonly PsOpCurrentPoint Instance = new PsOpCurrentPoint();

    public override void Execute(PsContext ctx)
    {
      if (!ctx.CurrentPoint.HasValue)
      {
        Err.PostScriptError(PsError.NoCurrentPoint);
      }

      // CurrentPoint holds the point already transformed by the CTM, which is why it has to be
      // mapped back.
      Vector2 dp = ctx.CurrentPoint.Value;

      // A singular CTM, such as one scaled by 0, has no inverse and reports UndefinedResult.
      if(!Matrix3x2.Invert(ctx.CTM, out Matrix3x2 im))
        Err.PostScriptError(PsError.UndefinedResult);

      var pt = Vector2.Transform(dp, im);
      ctx.Stack.Push(new PsToken(pt.X));
      ctx.Stack.Push(new PsToken(pt.Y));
    }
  }
}
