/*
 * Implements cos: the angle on top, in degrees as an integer or real, is replaced by its cosine as
 * a real.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // angle cos real
  internal class PsOpCos : PsOperator
  {
    private PsOpCos() : base(PsOperatorType.Cos, "cos") { }
    public static readonly PsOpCos Instance = new PsOpCos();

    public override void Execute(PsContext ctx)
    {
      var pop = ctx.Stack.Peek();

      double val = 0d;
      if (pop.ObjType == PsObjectType.Integer)
      {
        val = pop.AsInt();
      }
      else
      {
        if (pop.Obj is PsReal pReal)
          val = pReal.Value;
        else
          Err.PostScriptError(PsError.TypeCheck);

      }

      // Degrees are converted to radians before Math.Cos. For example, 60 gives 0.5 and 180 gives
      // -1.
      var cos = Math.Cos(val * (Math.PI / 180.0));
      ctx.Stack.Set(new PsToken((float)cos));
    }
  }
}
