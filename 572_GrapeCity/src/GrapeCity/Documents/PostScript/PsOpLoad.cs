/*
 * Implements load: replaces a key on top of the stack with the value bound to it. The search
 * covers the dictionary stack from top to bottom, then the user dictionary, then the built-in
 * system value and operator tables, indexed by the key's negative NameID. String keys are first
 * turned into names.
 */
using System.Collections.Generic;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /load
    internal class PsOpLoad : PsOperator
    {
        private PsOpLoad() : base(PsOperatorType.Load, "load")
        {
        }
        public override void Execute(PsContext ctx)
        {
            PsToken tk1 = ctx.Stack.Peek(), tk2 = null;
            if (tk1.ObjType == PsObjectType.Null)
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            var key = tk1.Obj;
            if (tk1.ObjType == PsObjectType.String) key = ctx.GetName((PsString)key);
            var stack = ctx.DictStack;
            int nameId = 0;
            // A negative NameID marks a built-in name. Values from -1 to -8 are system values,
            // and values below -8 index the operator table.
            if (key.ObjType == PsObjectType.Name) nameId = ((PsName)key).NameID;
            // The last element of DictStack is the topmost dictionary, so the search runs from
            // Count - 1 down to 0 and the first match wins.
            for (var i = stack.Count - 1; i >= 0; i--)
            {
                if (stack[i].Dict.TryGetValue(key, out tk2))
                {
                    // A system value found in SystemDict is swapped for this context's entry in
                    // SysValueTokens. The per-context value is returned rather than the token
                    // stored in the dictionary.
                    if(nameId < 0 && nameId >= PsContext.LastSysValueID && stack[i] == PsContext.SystemDict) 
                        tk2 = ctx.SysValueTokens[-(nameId+1)];
                    ctx.Stack.Set(tk2);
                    return;
                }
            }
            var dict = ctx.UserDict.Dict;
            // The Count check skips the lookup on an empty user dictionary; tk2 is still null from
            // the failed searches above.
            if (dict.Count == 0 || !dict.TryGetValue(key, out tk2))
            {
                // Only built-in names carry a negative id, so a user name that no dictionary holds
                // leaves tk2 null and ends in undefined.
                if (nameId < 0)
                {
                    // As an example, nameId -9 maps to Operators[0] and nameId -1 maps to
                    // SysValueTokens[0].
                    if (nameId < PsContext.LastSysValueID)
                        tk2 = PsContext.Operators[-(nameId + PsContext.SysValueCount + 1)];
                    else
                        tk2 = ctx.SysValueTokens[-(nameId + 1)];
                }
            }
            if (tk2 != null)
            {
                ctx.Stack.Set(tk2);
                return;
            }
            Err.PostScriptError(PsError.Undefined);
        }
        public static readonly PsOpLoad Instance = new PsOpLoad();
    }
}
