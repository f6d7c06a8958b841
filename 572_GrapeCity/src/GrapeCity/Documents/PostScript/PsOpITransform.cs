/*
 * Implements itransform: maps a device-space point back to user space. It applies the inverse of
 * either the current transformation matrix or a six-element matrix operand. The two coordinates
 * are replaced in place by the transformed pair.
 */
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /itransform
    internal class PsOpITransform : PsOperator
    {
        private PsOpITransform() : base(PsOperatorType.ITransform, "itransform")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var st = ctx.Stack;
            var tkY = st.Pop();
            Matrix3x2 ctm;
            float x, y;
            // An array on top means the form x y matrix itransform. The matrix is read from Tokens
            // starting at the array's Index, in a b c d tx ty order, which matches Matrix3x2's M11
            // to M32.
            if (tkY.ObjType == PsObjectType.Array)
            {
                var arr = (PsArray)tkY.Obj;
                if (arr.Length < 6) Err.PostScriptError(PsError.RangeCheck);
                y = st.Pop().AsNum();
                // x is peeked rather than popped, so its slot can be reused for the result.
                x = st.Peek().AsNum();
                var tokens = arr.Tokens;
                var j = arr.Index;
                ctm = new Matrix3x2(tokens[j].AsNum(), tokens[j + 1].AsNum(), tokens[j + 2].AsNum(),
                    tokens[j + 3].AsNum(), tokens[j + 4].AsNum(), tokens[j + 5].AsNum());
            }
            else
            {
                y = tkY.AsNum();
                x = st.Peek().AsNum();
                ctm = ctx.CTM;
            }
            // A singular matrix has no inverse and reports undefinedresult.
            if (!Matrix3x2.Invert(ctm, out var src)) Err.PostScriptError(PsError.UndefinedResult);
            var v = Vector2.Transform(new Vector2(x, y), src);
            // x' overwrites x's slot and y' is pushed, leaving x' y' where the operands were.
            st.Set(new PsToken(v.X));
            st.Push(new PsToken(v.Y));
        }
        public static readonly PsOpITransform Instance = new PsOpITransform();
    }
}
