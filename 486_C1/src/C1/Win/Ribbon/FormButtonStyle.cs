/*
 * Enumerates form caption button kinds, plus Child variants of three.
 */
namespace C1.Win.Ribbon
{
    internal enum FormButtonStyle
    {
        None,
        Minimize,
        Maximize,
        Close,
        Help,
        MinimizeChild,
        RestoreChild,
        CloseChild,   
    }
}
