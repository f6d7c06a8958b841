/*
 * Text alignment choices; NotSet is -1, so the default value 0 means Left.
 */
namespace C1.Web.GaldaZo.Common
{
    public enum C1TextAlign
    {
        NotSet = -1,
        Left = 0,
        Center = 1,
        Right = 2,
        Justify = 3
    }
}
