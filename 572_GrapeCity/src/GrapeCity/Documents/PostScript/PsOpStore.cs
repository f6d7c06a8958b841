/*
 * Implements store. It pops a value and a key, and replaces the key's value in the nearest
 * dictionary that already defines it. If no dictionary defines it, the key is added to the current
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpStore : PsOperator
    {
        private PsOpStore() : base(PsOperatorType.Store, "store")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsToken token1, token2;
            // token1 is the value on top and token2 the key below it; a null key is a type check.
            ctx.Stack.Pop2(out token1, out token2);

            if (token2.ObjType != PsObjectType.Null)
            {
                PsObject key = token2.Obj;
                // String keys are converted to names through GetName so that the string and name
                // forms of a key find the same entry.
                if (token2.ObjType == PsObjectType.String)
                    key = ctx.GetName((PsString) key);

                var dstack = ctx.DictStack;
                // The dictionary stack is searched from the top entry down, so the innermost
                // definition is the one replaced.
                for (int i = dstack.Count - 1; i >= 0; i--)
                {
                    var dict = dstack[i];
                    if (dict.Dict.ContainsKey(key))
                    {
                        // Keys found first in the system dictionary, the error dictionary or
                        // SysError report invalid access rather than being overwritten.
                        if (dict == PsContext.SystemDict ||
                            dict == PsContext.ErrorDict ||
                            dict == PsContext.SysError)
                        {
                            Err.PostScriptError(PsError.InvalidAccess);
                        }
                        dict.Dict[key] = token1;
                        return;
                    }
                }

                // The user dictionary is checked separately after the dictionary stack.
                var userDict = ctx.UserDict.Dict;
                if (userDict.ContainsKey(key))
                {
                    userDict[key] = token1;
                    return;
                }

                var psName = key as PsName;
                if (psName != null)
                {
                    // A new key that is a name with a negative NameID reports invalid access
                    // before the definition is added to the current dictionary.
                    if (psName.NameID < 0) 
                        Err.PostScriptError(PsError.InvalidAccess);
                }

                ctx.CurrentDict.Dict[key] = token1;

                return;
            }

            Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpStore Instance =
            new PsOpStore();
    }
}
