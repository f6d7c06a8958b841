/*
 * Implements aload and anchorsearch. aload spreads the elements of an array or procedure onto the
 * operand stack, and anchorsearch tests whether one string begins with another. Arrays, procedures
 * and strings here are described by a buffer plus Index and Length, so both operators work through
 * those offsets.
 */
using System;
using System.Collections.Generic;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpAload : PsOperator
    {
        public static readonly PsOpAload Instance = new PsOpAload();

        private PsOpAload()
            : base(PsOperatorType.Aload, "aload")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsOperandStack stack = ctx.Stack;
            PsToken tk = stack.Pop();

            if (tk.ObjType == PsObjectType.Array)
            {
                PsArray arr = (PsArray)tk.Obj;
                int length = arr.Length;
                if (length != 0)
                {
                    PsToken[] tokens = arr.Tokens;
                    // Pushes tokens from Index up to Index + Length - 1 in order, so [1 2 3]
                    // leaves 1 2 3 and then the array itself on top.
                    for (int i = arr.Index + length, e = arr.Index; e < i; ++e)
                    {
                        stack.Push(tokens[e]);
                    }
                }
                stack.Push(tk);
            }
            else if (tk.Obj is PsProcedure proc)
            {
                // Procedures are spread the same way, using their own Index, Length and Tokens.
                int length = proc.Length;
                if (length != 0)
                {
                    PsToken[] tokens = proc.Tokens;
                    for (int i = proc.Index + length, e = proc.Index; e < i; ++e)
                    {
                        stack.Push(tokens[e]);
                    }
                }
                stack.Push(tk);
            }
            else
            {
                GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
            }
        }
    }

    internal class PsOpAnchorSearch : PsOperator
    {
        public static readonly PsOpAnchorSearch Instance = new PsOpAnchorSearch();

        private PsOpAnchorSearch()
            : base(PsOperatorType.AnchorSearch, "anchorsearch")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsOperandStack stack = ctx.Stack;
            // tk1, the top operand, is the pattern and is popped; tk2, the string searched, stays
            // in place.
            var tk1 = stack.Pop();
            var tk2 = stack.Peek();
            if (tk1.Obj is PsString pat && tk2.Obj is PsString src)
            {
                int l1 = pat.Length;
                int l2 = src.Length;
                // A pattern longer than the string cannot be a prefix, so only false is pushed
                // above the string.
                if (l2 < l1)
                {
                    stack.Push(PsToken.False);
                }
                else
                {
                    var b1 = pat.Bytes;
                    var b2 = src.Bytes;
                    int i1 = pat.Index;
                    int i2 = src.Index;
                    // The same buffer at the same start index needs no byte comparison; otherwise
                    // the first l1 bytes of src are compared with pat.
                    if ((b1 == b2 && i1 == i2) || PsUtil.EqualBytes(b2, i2, b1, i1, l1))
                    {
                        if (l1 < l2)
                        {
                            // The string's slot is replaced by what follows the prefix: with src
                            // abcdef and pat abc, the stack ends as def abc true.
                            stack.Set(new PsToken(new PsString(b2, i2 + l1, l2 - l1)));
                        }
                        else
                        {
                            // An exact match leaves nothing after the prefix, so the shared empty
                            // string is used.
                            stack.Set(PsToken.EmptyStr);
                        }
                        stack.Push(tk1);
                        stack.Push(PsToken.True);
                    }
                    else
                    {
                        stack.Push(PsToken.False);
                    }
                }
            }
            else
            {
                GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
            }
        }
    }
}
