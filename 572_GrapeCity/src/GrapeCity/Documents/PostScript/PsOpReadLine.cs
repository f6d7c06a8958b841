/*
 * Implements readline. It pops a destination string, requires a file below it, and reads one line
 * into the string's bytes. It then replaces the file with the filled part and pushes whether a
 * line end was met.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpReadLine : PsOperator
    {
        private PsOpReadLine() : base(PsOperatorType.ReadLine, "readline")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var obj = stack.Pop();
            if (stack.Peek().ObjType == PsObjectType.File)
            {
                var s = obj.Obj as PsString;
                if (s != null)
                {
                    var len = s.Length;
                    // An empty destination buffer is a range check.
                    if (len == 0)
                    {
                        Err.PostScriptError(PsError.RangeCheck);
                    }

                    // len goes in as the buffer capacity and comes back as the number of bytes
                    // stored. The return value tells whether a line terminator ended the read.
                    var eol = PsParser.ReadLine(ctx, s.Bytes, s.Index, ref len);
                    // The result shares the destination's byte array; reading nothing yields the
                    // shared empty string token instead of a zero-length slice.
                    if (len != 0)
                    {
                        stack.Set(new PsToken(new PsString(s.Bytes, s.Index, len)));
                    }
                    else
                    {
                        stack.Set(PsToken.EmptyStr);
                    }

                    stack.Push(eol ? PsToken.True : PsToken.False);

                    return;
                }
            }
            Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpReadLine Instance =
            new PsOpReadLine();
    }
}
