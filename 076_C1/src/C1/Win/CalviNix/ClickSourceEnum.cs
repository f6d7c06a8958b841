/*
 * Click sources numbered from None at zero to External at three.
 */
namespace C1.Win.CalviNix
{
    public enum ClickSourceEnum
    {
        None,
        Menu,
        Shortcut,
        External
    }
}
