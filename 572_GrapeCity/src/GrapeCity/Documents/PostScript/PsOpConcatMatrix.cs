/*
 * Implements concatmatrix. It reads two six-element matrix arrays, multiplies them, writes the
 * product into a third array and pushes that array back. The token named pMatrix3 supplies the
 * left factor (held in the local m2), pMatrix2 supplies the right factor (held in m3), and
 * pMatrix1 receives the product. All three must be arrays, otherwise TypeCheck is reported.
 */
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // matrix_1 matrix_2 matrix_3 concatmatrix matrix_3
  internal class PsOpConcatMatrix : PsOperator
  {
    private PsOpConcatMatrix() : base(PsOperatorType.ConcatMatrix, "concatmatrix") { }
    public static readonly PsOpConcatMatrix Instance = new PsOpConcatMatrix();

    public override void Execute(PsContext ctx)
    {
      ctx.Stack.Pop3(out PsToken pMatrix1, out PsToken pMatrix2, out PsToken pMatrix3);

      if (pMatrix3.Obj is PsArray matrix3)
      {
        if (pMatrix2.Obj is PsArray matrix2)
        {
          if (pMatrix1.Obj is PsArray matrix1)
          {
            // Every one of the three arrays needs at least six elements. Extra elements are
            // neither read nor written.
            if (matrix3.Length < 6 || matrix2.Length < 6 || matrix1.Length < 6)
              Err.PostScriptError(PsError.RangeCheck);

            var toks = matrix3.Tokens;
            var ix = matrix3.Index;
            var m2 = new Matrix3x2(
              toks[ix].AsNum(), toks[ix + 1].AsNum(), toks[ix + 2].AsNum(),
              toks[ix + 3].AsNum(), toks[ix + 4].AsNum(), toks[ix + 5].AsNum());

            toks = matrix2.Tokens;
            ix = matrix2.Index;
            var m3 = new Matrix3x2(
              toks[ix].AsNum(), toks[ix + 1].AsNum(), toks[ix + 2].AsNum(),
              toks[ix + 3].AsNum(), toks[ix + 4].AsNum(), toks[ix + 5].AsNum());

            // With the row-vector convention of Matrix3x2, the left factor's transform is applied
            // first.
            var m1 = Matrix3x2.Multiply(m2, m3);

            toks = matrix1.Tokens;
            ix = matrix1.Index;
            // Both factors are read before anything is written. So the result array may be the
            // same array as either input without corrupting the product.
            toks[ix] = new PsToken(m1.M11);
            toks[ix + 1] = new PsToken(m1.M12);
            toks[ix + 2] = new PsToken(m1.M21);
            toks[ix + 3] = new PsToken(m1.M22);
            toks[ix + 4] = new PsToken(m1.M31);
            toks[ix + 5] = new PsToken(m1.M32);

            // Only the result token goes back on the stack. The two factor tokens stay popped.
            ctx.Stack.Push(pMatrix1);

            return;
          }
        }
      }
      Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
