/*
 * Implements readhexstring. It pops a destination string, requires a file beneath it, and has the
 * parser write decoded bytes straight into the string's buffer. It then reports whether the whole
 * string was filled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpReadHexString : PsOperator
    {
        private PsOpReadHexString() : base(PsOperatorType.ReadHexString, "readhexstring")
        {
        }

        public override unsafe void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            // The string sits on top and the file below, so the string is popped first and the
            // file is then peeked and later overwritten.
            var obj = stack.Pop();
            if (stack.Peek().ObjType == PsObjectType.File)
            {
                var s = obj.Obj as PsString;
                if (s != null)
                {
                    var len = s.Length;
                    // A zero-length destination is a range check, because nothing could be read
                    // into it.
                    if (len == 0)
                    {
                        Err.PostScriptError(PsError.RangeCheck);
                    }

                    int readLen;
                    // The buffer is pinned so the parser can write through a pointer starting at
                    // the string's Index offset within the shared byte array.
                    fixed (byte* p = s.Bytes)
                    {
                        readLen = PsParser.ReadHexString(ctx,  p + s.Index, len);
                    }
                    // When filled completely, the original string token replaces the file,
                    // followed by true. With len 8 and readLen 3, the result is instead a 3-byte
                    // string over the same bytes, followed by false.
                    if (readLen == len)
                    {
                        stack.Set(obj);
                        stack.Push(PsToken.True);;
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

        public static readonly PsOpReadHexString Instance =
            new PsOpReadHexString();
    }
}
