/*
 * Computes the PostScript atan operator: it pops the denominator, reads the numerator, and
 * replaces the numerator with the angle in degrees. Both operands may be integers or reals.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // num den atan angle
  internal class PsOpAtan : PsOperator
  {
    private PsOpAtan() : base(PsOperatorType.Atan, "atan") { }
    public static readonly PsOpAtan Instance = new PsOpAtan();

    public override void Execute(PsContext ctx)
    {
      // The denominator is on top, so it is popped. The numerator is only peeked, so that Set can
      // overwrite its slot with the result.
      var den = ctx.Stack.Pop();
      var num = ctx.Stack.Peek();
      double x = 0d;
      double y;

      if (den.ObjType == PsObjectType.Integer)
      {
        x = den.AsInt();
      }
      else
      {
        if (den.Obj is PsReal pReal)
          x = pReal.Value;
        else
          Err.PostScriptError(PsError.TypeCheck);
      }

      y = 0d;
      if (num.ObjType == PsObjectType.Integer)
      {
        y = num.AsInt();
      }
      else
      {
        if (num.Obj is PsReal pReal)
          y = pReal.Value;
        else
          Err.PostScriptError(PsError.TypeCheck);
      }

      // Atan2 returns radians in (-180°, 180°]. Negative angles are shifted into [0, 360). For
      // example, num -1 and den 0 give -90, which becomes 270, and num 1 and den -1 give 135.
      var ang = Math.Atan2(y, x) * (180.0 / Math.PI);
      if (ang < 0)
        ang += 360.0;

      ctx.Stack.Set(new PsToken((float)ang));
    }
  }
}
