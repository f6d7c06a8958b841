/*
 * Kinds of flag value, numbered from None at zero up to Custom at three.
 */
namespace App.Util.Design
{
    internal enum FlagValueKind
    {
        None,
        Simple,
        Combined,
        Custom
    }
}
