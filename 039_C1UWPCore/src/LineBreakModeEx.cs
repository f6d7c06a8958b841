/*
 * Internal enum of text line-break modes, with explicit values 0, 1 and 2.
 */
namespace C1.UWP.Core
{
    internal enum LineBreakModeEx
    {
        NoWrap = 0,
        WordWrap = 1,
        TailTruncation = 2
    }
}
