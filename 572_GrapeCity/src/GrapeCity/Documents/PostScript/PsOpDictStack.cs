/*
 * Implements dictstack by filling a caller-supplied array and replacing the array operand with a
 * subarray of just the filled entries. The first slot gets the system dictionary and the second
 * the fourth system value token. After that come all dictionaries of the context's dictionary
 * stack, from index 0 upward.
 */
using GrapeCity.Documents.Text;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpDictStack : PsOperator
    {
        PsOpDictStack() : base(PsOperatorType.DictStack, "dictstack") { }

        public static readonly PsOpDictStack Instance = new PsOpDictStack();

        public override void Execute(PsContext ctx)
        {
            if (ctx.Stack.Peek().Obj is PsArray array)
            {
                List<PsDictionary> dictStack = ctx.DictStack;
                int dictStackCount = dictStack.Count;
                // Two fixed slots come before the stack entries. With three dictionaries on the
                // stack, the array needs at least 5 elements.
                if (array.Length < dictStackCount + 2) Err.PostScriptError(PsError.RangeCheck);

                var tokens = array.Tokens;
                int i = array.Index;
                tokens[i] = PsContext.SystemDictToken;
                tokens[i + 1] = ctx.SysValueTokens[3];
                i += 2;
                for (int j = 0; j < dictStackCount; j++)
                {
                    tokens[i + j] = new PsToken(dictStack[j]);
                };
                // The result starts at the array's original Index with length count + 2, for
                // example 5 when three dictionaries are on the stack.
                ctx.Stack.Set(new PsToken(new PsArray(tokens, array.Index, dictStackCount + 2)));
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }
    }
}
