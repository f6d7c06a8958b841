/*
 * Implements currentmatrix: it writes the current transformation matrix into the six-element array
 * on top. The same array stays on the stack as the result.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // array currentmatrix array
  internal class PsOpCurrentMatrix : PsOperator
  {
    private PsOpCurrentMatrix() : base(PsOperatorType.CurrentMatrix, "currentmatrix") { }
    public static readonly PsOpCurrentMatrix Instance = new PsOpCurrentMatrix();

    public override void Execute(PsContext ctx)
    {
      var array = ctx.Stack.Peek().Obj as PsArray;
      if (array != null)
      {
        // Arrays shorter than six elements report RangeCheck. Elements after the sixth are left
        // untouched.
        if (array.Length < 6)
          Err.PostScriptError(PsError.RangeCheck);

        var ctm = ctx.CTM;
        var toks = array.Tokens;
        var ix = array.Index;
        // The write order M11, M12, M21, M22, M31, M32 matches the [a b c d tx ty] layout that
        // concat reads, so currentmatrix followed by concat round-trips.
        toks[ix] = new PsToken(ctm.M11);
        toks[ix + 1] = new PsToken(ctm.M12);
        toks[ix + 2] = new PsToken(ctm.M21);
        toks[ix + 3] = new PsToken(ctm.M22);
        toks[ix + 4] = new PsToken(ctm.M31);
        toks[ix + 5] = new PsToken(ctm.M32);

        return;
      }
      Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
