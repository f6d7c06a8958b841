/*
 * Implements concat: it pops a six-element matrix array and premultiplies it onto the context's
 * current transformation matrix (CTM).
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // matrix concat -
  internal class PsOpConcat : PsOperator
  {
    private PsOpConcat() : base(PsOperatorType.Concat, "concat") { }
    public static readonly PsOpConcat Instance = new PsOpConcat();

    public override void Execute(PsContext ctx)
    {
      var obj = ctx.Stack.Pop();
      var array = obj.Obj as PsArray;
      if (array != null)
      {
        // At least six elements are required. Any elements beyond the sixth are ignored.
        if (array.Length < 6)
          Err.PostScriptError(PsError.RangeCheck);

        var toks = array.Tokens;
        var ix = array.Index;

        // The elements [a b c d tx ty] map in order to M11, M12, M21, M22, M31 and M32.
        var m = new System.Numerics.Matrix3x2(
          toks[ix].AsNum(), toks[ix + 1].AsNum(), toks[ix + 2].AsNum(), 
          toks[ix + 3].AsNum(), toks[ix + 4].AsNum(), toks[ix + 5].AsNum());
        // Computing m × CTM applies the new transform before the existing one. For example, [2 0 0
        // 2 0 0] doubles user-space units.
        ctx.CTM = System.Numerics.Matrix3x2.Multiply(m, ctx.CTM);

        return;
      }
      Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
