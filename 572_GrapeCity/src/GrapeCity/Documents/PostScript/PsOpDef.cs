/*
 * Implements def by popping a value and a key and storing the pair in the current dictionary. A
 * string key is first converted through GetName. A procedure key raises typecheck. Any other key
 * object is used unchanged.
 */
#nullable enable

using System;
using System.Collections.Generic;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpDef : PsOperator
    {
        PsOpDef() : base(PsOperatorType.Def, "def") { }

        public static readonly PsOpDef Instance = new PsOpDef();

        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Pop2(out var value, out var key);

            if (key.ObjType == PsObjectType.String) // PsString
            {
                // GetName turns the string into a name object, so the entry is keyed by that name
                // rather than by the string object.
                ctx.CurrentDict.Dict[ctx.GetName((PsString)key.Obj)] = value;
            }
            else if (key.ObjType != PsObjectType.Procedure) //PsOperator, etc
            {
                ctx.CurrentDict.Dict[key.Obj] = value;
            }
            else
            {
                Err.PostScriptError(PsError.TypeCheck);
            }
        }
    }
}
