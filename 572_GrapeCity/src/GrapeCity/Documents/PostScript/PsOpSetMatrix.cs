/*
 * Implements setmatrix. It pops an array and replaces the current transformation with its first
 * six numbers; nothing is pushed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpSetMatrix : PsOperator
    {
        private PsOpSetMatrix() : base(PsOperatorType.SetMatrix, "setmatrix")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var array = ctx.Stack.Pop().Obj as PsArray;
            if (array != null)
            {
                // Fewer than six entries is a range check, and a non-array operand is a type
                // check.
                if (array.Length < 6)
                    Err.PostScriptError(PsError.RangeCheck);

                var toks = array.Tokens;
                var i = array.Index;

                // The order [a b c d tx ty] maps to M11, M12, M21, M22, M31, M32, so the last two
                // entries become the translation.
                ctx.CTM = new Matrix3x2(toks[i].AsNum(), toks[i + 1].AsNum(),
                    toks[i + 2].AsNum(), toks[i + 3].AsNum(),
                    toks[i + 4].AsNum(), toks[i + 5].AsNum());
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpSetMatrix Instance =
            new PsOpSetMatrix();
    }
}
