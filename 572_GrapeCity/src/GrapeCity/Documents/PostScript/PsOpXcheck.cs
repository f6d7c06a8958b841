/*
 * Implements xcheck: it replaces the top operand with true if it is treated as executable and
 * false otherwise, keeping the stack depth unchanged.
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    class PsOpXcheck : PsOperator
    {
        PsOpXcheck() : base(PsOperatorType.Xcheck, "xcheck")
        {
        }
        public static readonly PsOpXcheck Instance = new PsOpXcheck();

        public override void Execute(PsContext ctx)
        {
            PsToken t = ctx.Stack.Peek();

            switch (t.ObjType)
            {
                case PsObjectType.String:
                case PsObjectType.Array:
                    // For strings and arrays the token's attribute decides: a Literal token gives
                    // false and any other TokenType gives true.
                    if (t.TokenType == PsTokenType.Literal)
                    {
                        ctx.Stack.Set(PsToken.False);
                    }
                    else
                    {
                        ctx.Stack.Set(PsToken.True);
                    }
                    break;
                // Procedures and operators report true whatever their TokenType is.
                case PsObjectType.Procedure:
                case PsObjectType.Operator:
                    ctx.Stack.Set(PsToken.True);
                    break;
                default:
                    // All other object types report false without looking at TokenType.
                    ctx.Stack.Set(PsToken.False);
                    break;
            }
        }
    }
}
