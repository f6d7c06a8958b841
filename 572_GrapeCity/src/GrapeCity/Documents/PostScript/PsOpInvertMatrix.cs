/*
 * Implements invertmatrix in the form matrix1 matrix2 invertmatrix. It inverts the six-element
 * source matrix and writes the result into the destination array, leaving the destination on the
 * stack. Both arrays are accessed through their Tokens storage starting at Index.
 */
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /invertmatrix
    internal class PsOpInvertMatrix : PsOperator
    {
        private PsOpInvertMatrix() : base(PsOperatorType.InvertMatrix, "invertmatrix")
        {
        }
        public override void Execute(PsContext ctx)
        {
            // The destination is popped first; the source stays on the stack so that its slot can
            // take the result.
            var tkMatrix2 = ctx.Stack.Pop();

            if (!(ctx.Stack.Peek().Obj is PsArray arrMatrix)) {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }

            if (!(tkMatrix2.Obj is PsArray arrMatrix2)) {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            
            // Only the first six elements of each array are used, so longer arrays are accepted.
            if (arrMatrix.Length < 6 || arrMatrix2.Length < 6) Err.PostScriptError(PsError.RangeCheck);

            var arr = arrMatrix.Tokens;
            var index = arrMatrix.Index;

            // The a b c d tx ty order maps directly onto Matrix3x2's M11, M12, M21, M22, M31, M32.
            var src = new Matrix3x2(arr[index].AsNum(), arr[index + 1].AsNum(), arr[index + 2].AsNum(),
                arr[index + 3].AsNum(), arr[index + 4].AsNum(), arr[index + 5].AsNum());

            if (!Matrix3x2.Invert(src, out var res)) Err.PostScriptError(PsError.UndefinedResult);
            
            arr = arrMatrix2.Tokens;
            index = arrMatrix2.Index;
            
            // The results go into the destination's existing storage, so any other reference to
            // that array sees the inverted values.
            arr[index] = new PsToken(res.M11);
            arr[index + 1] = new PsToken(res.M12);
            arr[index + 2] = new PsToken(res.M21);
            arr[index + 3] = new PsToken(res.M22);
            arr[index + 4] = new PsToken(res.M31);
            arr[index + 5] = new PsToken(res.M32);

            // The source's slot is replaced with the destination token, so two operands go in and
            // one (matrix2) comes out.
            ctx.Stack.Set(tkMatrix2);
        }
        
        public static readonly PsOpInvertMatrix Instance = new PsOpInvertMatrix();
    }
}
