/*
 * Names three text layouts: no wrapping, wrapping at words, or truncating the tail.
 */
namespace C1.WPF.Core
{
    internal enum C1LineBreakMode
    {
        NoWrap,
        WordWrap,
        TailTruncation
    }
}
