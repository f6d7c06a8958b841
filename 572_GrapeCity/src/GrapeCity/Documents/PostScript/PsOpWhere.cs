/*
 * Implements where: it looks up the top key and replaces it either with the dictionary that holds
 * it followed by true, or with false alone. The dictionary stack is searched from its last entry
 * to its first, then UserDict, then SystemDict, and the first hit wins.
 */
using System.Collections.Generic;

namespace GrapeCity.Documents.PostScript
{
    class PsOpWhere : PsOperator
    {
        PsOpWhere() : base(PsOperatorType.Where, "where")
        {
        }
        public static readonly PsOpWhere Instance = new PsOpWhere();

        public override void Execute(PsContext ctx)
        {
            PsOperandStack stack = ctx.Stack;
            PsToken key = stack.Peek();
            PsObject objKey = key.Obj;

            // String keys are turned into names with ctx.GetName so they are compared as name
            // keys. A null key reports TypeCheck.
            if (key.ObjType == PsObjectType.String)
            {
                objKey = ctx.GetName((PsString)objKey);
            }
            else if (key.ObjType == PsObjectType.Null)
            {
                Text.Err.PostScriptError(PsError.TypeCheck);
            }
            List<PsDictionary> stk = ctx.DictStack;
            // The highest index is checked first, so the most recently pushed dictionary takes
            // priority over earlier ones.
            for (int i = stk.Count - 1; i >= 0; i--)
            {
                PsDictionary dict = stk[i];
                if (dict.Dict.ContainsKey(objKey))
                {
                    stack.Set(new PsToken(dict));
                    stack.Push(PsToken.True);
                    return;
                }
            }
            if (ctx.UserDict.Dict.ContainsKey(objKey))
            {
                // For a hit in UserDict, the token placed on the stack is ctx.SysValueTokens[3]
                // rather than a new PsToken.
                stack.Set(ctx.SysValueTokens[3]);
                stack.Push(PsToken.True);
                return;
            }
            if (PsContext.SystemDict.Dict.ContainsKey(objKey))
            {
                // SystemDict is last, so an entry of the same key in any other dictionary shadows
                // it.
                stack.Set(PsContext.SystemDictToken);
                stack.Push(PsToken.True);
                return;
            }
            // No dictionary holds the key, so the key is replaced by false and nothing more is
            // pushed.
            stack.Set(PsToken.False);
        }
    }
}
