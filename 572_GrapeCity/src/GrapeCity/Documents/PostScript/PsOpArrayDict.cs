/*
 * Implements the PostScript bracket operators. [ and << only push a mark onto the operand stack; ]
 * and >> take the tokens above that mark through MarkToArray and push one array or dictionary
 * built from them. Each operator is a single shared Instance.
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpArrayStart : PsOperator
    {
        public static readonly PsOpArrayStart Instance = new PsOpArrayStart();

        private PsOpArrayStart()
            : base(PsOperatorType.ArrayStart, "[")
        {
        }

        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Push(PsToken.Mark);
        }
    }

    internal class PsOpArrayEnd : PsOperator
    {
        public static readonly PsOpArrayEnd Instance = new PsOpArrayEnd();

        private PsOpArrayEnd()
            : base(PsOperatorType.ArrayEnd, "]")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsToken[]? arr = ctx.Stack.MarkToArray();
            // A null result from MarkToArray is given the shared empty-array token instead of a
            // new array.
            ctx.Stack.Push(arr == null? PsToken.EmptyArr : new PsToken(new PsArray(arr)));
        }
    }

    internal class PsOpDictStart : PsOperator
    {
        public static readonly PsOpDictStart Instance = new PsOpDictStart();

        private PsOpDictStart()
            : base(PsOperatorType.DictStart, "<<")
        {
        }

        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Push(PsToken.Mark);
        }
    }

    internal class PsOpDictEnd : PsOperator
    {
        public static readonly PsOpDictEnd Instance = new PsOpDictEnd();

        private PsOpDictEnd()
            : base(PsOperatorType.DictEnd, ">>")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsToken[]? arr = ctx.Stack.MarkToArray();
            PsDictionary dict;
            if (arr == null)
            {
                dict = new PsDictionary();
            }
            else
            {
                int arrayLength = arr.Length;
                // Tokens alternate key, value, so an odd count cannot form pairs and raises
                // RangeCheck; six tokens give three pairs, which is also the capacity.
                if ((arrayLength & 1) != 0)
                {
                    GrapeCity.Documents.Text.Err.PostScriptError(PsError.RangeCheck);
                }
                dict = new PsDictionary(arrayLength >> 1);
                for (int i = 0; i < arrayLength; i += 2)
                {
                    PsObject key = arr[i].Obj;
                    if (key.ObjType == PsObjectType.String)
                    {
                        // String keys are replaced by the name object ctx.GetName returns for
                        // them.
                        key = ctx.GetName((PsString)key);
                    }
                    else if (key.ObjType == PsObjectType.Null)
                    {
                        GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
                    }
                    // Assigning through the indexer lets a repeated key keep the value from its
                    // later pair instead of failing.
                    dict.Dict[key] = arr[i + 1];
                }
            }
            ctx.Stack.Push(new PsToken(dict));
        }
    }
}
