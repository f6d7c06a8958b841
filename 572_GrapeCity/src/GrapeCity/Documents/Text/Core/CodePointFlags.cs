using System;

namespace GrapeCity.Documents.Text
{
    // Written from its callers (Const's masks and the text layout): the per-code-point layout flags. The values follow
    // the same enum of the older font engine C1.Util (271_C1's FontSubSet.BinaryIOAndRules.cs), with HiddenWhitespace, which only this
    // engine names, in a free bit;
    // only the flags the callers name.
    [Flags]
    internal enum CodePointFlags : ushort
    {
        None = 0,
        Sideways = 4,
        UprightIfTransformed = 8,
        Whitespace = 16,
        Tabulation = 32,
        InlineObject = 64,
        CanBreak = 1 << 8,
        MustBreak = 2 << 8,
        HiddenWhitespace = 1 << 10,
        Narrow = 1 << 14,
        Wide = 2 << 14,
        NeutralWidth = Narrow | Wide,
    }
}
