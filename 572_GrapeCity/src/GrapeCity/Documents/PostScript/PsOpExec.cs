/*
 * Implements exec by popping one token and acting on it according to its kind. Procedures run
 * through the context's ExecuteProcedure, and operators run directly. Literal tokens are pushed
 * back. Executable names are resolved and then run or pushed. Strings are handed to ExecuteString.
 * A token matching none of these branches is simply dropped.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpExec : PsOperator
    {
        PsOpExec() : base(PsOperatorType.Exec, "exec") { }

        public static readonly PsOpExec Instance = new PsOpExec();

        public override void Execute(PsContext ctx)
        {
            var token = ctx.Stack.Pop();

            // Order matters here. Procedure and operator objects are tested first, so they run
            // even when literal. The literal test then catches literal names such as /abc before
            // the name branch, so only executable names are looked up.
            if (token.ObjType == PsObjectType.Procedure)
            {
                ctx.ExecuteProcedure((PsProcedure)token.Obj);
            }
            else if (token.ObjType == PsObjectType.Operator)
            {
                ((PsOperator)token.Obj).Execute(ctx);
            }
            else if (token.TokenType == PsTokenType.Literal)
            {
                ctx.Stack.Push(token); //literal objects are pushed onto the operand stack for later use. (PLRM p.57)
            }
            else if (token.ObjType == PsObjectType.Name)
            {
                var name = (PsName)token.Obj;

                var res = ctx.ResolveName(name);
                // A name that resolves to nothing raises undefined.
                if (res == null) Err.PostScriptError(PsError.Undefined);

                if (res.ObjType == PsObjectType.Procedure)
                {
                    ctx.ExecuteProcedure((PsProcedure)res.Obj);
                }
                else if (res.ObjType == PsObjectType.Operator)
                {
                    ((PsOperator)res.Obj).Execute(ctx);
                }
                else
                {
                    // A resolved value that is neither a procedure nor an operator is pushed, for
                    // example a number bound to the name with def.
                    ctx.Stack.Push(res);
                }
            }
            else if (token.ObjType == PsObjectType.String)
            {
                // String tokens are delegated to the context's ExecuteString.
                ctx.ExecuteString((PsString)token.Obj);
            }
        }
    }
}
