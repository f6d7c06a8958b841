/*
 * Implements rcheck, which tells whether the top operand can be read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRcheck : PsOperator
    {
        private PsOpRcheck() : base(PsOperatorType.Rcheck, "rcheck")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var type = ctx.Stack.Peek().ObjType;

            // Strings, procedures, files, dictionaries and arrays are always reported as readable,
            // and the operand is overwritten with true. Any other type reports a type check.
            switch (type)
            {
                case PsObjectType.String:
                case PsObjectType.Procedure:
                case PsObjectType.File:
                case PsObjectType.Dictionary:
                case PsObjectType.Array:
                    ctx.Stack.Set(PsToken.True);
                    break;
                default:
                    Err.PostScriptError(PsError.TypeCheck);
                    break;
            }
        }

        public static readonly PsOpRcheck Instance =
            new PsOpRcheck();
    }
}
