/*
 * Implements ceiling. A real operand is replaced with its ceiling as a real; for example, -1.5
 * becomes -1.0 and 2.1 becomes 3.0. An integer is left as it is, and other types report TypeCheck.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // num1 ceiling num2
  internal class PsOpCeiling : PsOperator
  {
    private PsOpCeiling() : base(PsOperatorType.Ceiling, "ceiling") { }
    public static readonly PsOpCeiling Instance = new PsOpCeiling();

    public override void Execute(PsContext ctx)
    {
      var operand = ctx.Stack.Peek();
      if (operand.Obj is PsReal pReal)
      {
        ctx.Stack.Set(new PsToken((float)Math.Ceiling(pReal.Value)));
      }
      else if (operand.ObjType != PsObjectType.Integer)
      {
        Err.PostScriptError(PsError.TypeCheck);
      }
    }
  }
}
