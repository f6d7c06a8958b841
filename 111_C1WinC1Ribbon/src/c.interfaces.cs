/*
 * Lets any type expose the C1Ribbon or C1StatusBar it holds.
 */
namespace C1.Win.C1Ribbon
{
    public interface IC1RibbonHolder
    {
        C1Ribbon GetRibbonControl();
    }

    public interface IC1StatusBarHolder
    {
        C1StatusBar GetStatusBarControl();
    }
}
