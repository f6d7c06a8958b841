/*
 * Records which key, Alt or F10, a tip came from; None otherwise.
 */
namespace C1.Win.Ribbon
{
    internal enum TipSourceKey
    {
        None,
        Alt,
        F10
    }
}
