/*
 * Implements type. It replaces the top operand with the name of its type, created through the
 * context's GetName.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpType : PsOperator
    {
        private PsOpType() : base(PsOperatorType.Type, "type")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            // Each object type maps to exactly one type name, and nothing is popped or pushed,
            // only overwritten.
            switch (stack.Peek().ObjType)
            {
                case PsObjectType.Null:
                    stack.Set(new PsToken(ctx.GetName("nulltype")));
                    break;
                case PsObjectType.Mark:
                    stack.Set(new PsToken(ctx.GetName("marktype")));
                    break;
                case PsObjectType.Boolean:
                    stack.Set(new PsToken(ctx.GetName("booleantype")));
                    break;
                case PsObjectType.Integer:
                    stack.Set(new PsToken(ctx.GetName("integertype")));
                    break;
                case PsObjectType.Real:
                    stack.Set(new PsToken(ctx.GetName("realtype")));
                    break;
                case PsObjectType.String:
                    stack.Set(new PsToken(ctx.GetName("stringtype")));
                    break;
                case PsObjectType.Name:
                    stack.Set(new PsToken(ctx.GetName("nametype")));
                    break;
                case PsObjectType.Operator:
                    stack.Set(new PsToken(ctx.GetName("operatortype")));
                    break;
                // Procedures are reported as arraytype, the same as plain arrays, so a script
                // cannot tell them apart by this operator.
                case PsObjectType.Procedure:
                case PsObjectType.Array:
                    stack.Set(new PsToken(ctx.GetName("arraytype")));
                    break;
                case PsObjectType.Dictionary:
                    stack.Set(new PsToken(ctx.GetName("dicttype")));
                    break;
                case PsObjectType.File:
                    stack.Set(new PsToken(ctx.GetName("filetype")));
                    break;
                // Any object type not listed here, for example one added to PsObjectType later,
                // reports an internal error instead of a type check. That points to a gap in this
                // mapping, not to bad input.
                default:
                    Err.PostScriptError(PsError.DevBugError);
                    break;
            }
        }

        public static readonly PsOpType Instance =
            new PsOpType();
    }
}
