/*
 * Implements readstring. It pops a destination string, requires a file under it, and fills the
 * string's bytes directly from the input through a pointer. It then reports whether the string was
 * filled entirely.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpReadString : PsOperator
    {
        private PsOpReadString() : base(PsOperatorType.ReadString, "readstring")
        {
        }

        public override unsafe void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            // The string is popped, and the file beneath it is only peeked so that its slot can
            // take the result.
            var obj = stack.Pop();
            if (stack.Peek().ObjType == PsObjectType.File)
            {
                var s = obj.Obj as PsString;
                if (s != null)
                {
                    var len = s.Length;
                    // A zero-length string gives a range check before any input is consumed.
                    if (len == 0)
                    {
                        Err.PostScriptError(PsError.RangeCheck);
                    }

                    int readLen;
                    // The byte array is pinned for the unsafe read, and writing starts at s.Index
                    // because strings may be windows into a larger shared array.
                    fixed (byte* p = s.Bytes)
                    {
                        readLen = PsParser.ReadString(ctx, p + s.Index, len);
                    }
                    // A full read returns the original string and true. A short read, for example
                    // 5 of 10 bytes at end of input, returns a 5-byte view of the same array and
                    // false.
                    if (readLen == len)
                    {
                        stack.Set(obj);
                        stack.Push(PsToken.True);
                    }
                    else
                    {
                        stack.Set(new PsToken(new PsString(s.Bytes, s.Index, readLen)));
                        stack.Push(PsToken.False);
                    }

                    return;
                }
            }
            Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpReadString Instance =
            new PsOpReadString();
    }
}
