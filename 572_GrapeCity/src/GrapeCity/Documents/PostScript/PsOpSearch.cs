/*
 * Implements search. It looks for the top string inside the string below it, trying each starting
 * offset from left to right. On the first match it leaves the post-match, the match, the pre-match
 * and true on the stack; with no match it leaves the original string and false. All result strings
 * share the searched string's byte array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpSearch : PsOperator
    {
        private PsOpSearch() : base(PsOperatorType.AnchorSearch, "search")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var t1 = stack.Pop();
            var t2 = stack.Peek();
            var s1 = t1.Obj as PsString;
            if (s1 != null)
            {
                var s2 = t2.Obj as PsString;
                if (s2 != null)
                {
                    var b1 = s1.Bytes;
                    var b2 = s2.Bytes;
                    var i1 = s1.Index;
                    var i2 = s2.Index;
                    var len1 = s1.Length;
                    var len2 = s2.Length;
                    // The number of starting offsets is len2 - len1 + 1. If the seek string is
                    // longer, this is zero or less, the loop never runs and the result is false.
                    var len = len2 - len1 + 1;
                    for (int i = 0; i < len; i++)
                    {
                        // Searching "abcde" for "cd" matches at i = 2. The post-match is then "e",
                        // starting at i2 + 4 with length 1, and the pre-match is "ab".
                        if (PsUtil.EqualBytes(b2, i2 + i, b1, i1, len1))
                        {
                            // remain string
                            if (len1 + i < len2)
                            {
                                // The post-match overwrites the searched string's slot, so it ends
                                // up deepest of the four results.
                                stack.Set(new PsToken(new PsString(b2, i2 + len1 + i, len2 - len1 - i)));
                            }
                            else
                            {
                                stack.Set(PsToken.EmptyStr);
                            }

                            // match string
                            stack.Push(t1);

                            // before string
                            if (i != 0)
                            {
                                stack.Push(new PsToken(new PsString(b2, i2, i)));
                            }
                            else
                            {
                                stack.Push(PsToken.EmptyStr);
                            }

                            stack.Push(PsToken.True);

                            return;
                        }
                    }

                    stack.Set(t2);
                    stack.Push(PsToken.False);
                    return;
                }
            }

            Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpSearch Instance =
            new PsOpSearch();
    }
}
