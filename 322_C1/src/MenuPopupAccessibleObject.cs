/*
 * Accessible object for a popup menu bar. It reports the MenuPopup role and the fixed text "Menu"
 * as name, description and help, passing "Menu" to the BarAccessible base.
 */
using System.Windows.Forms;
using C1.Win.CalviNix;

internal class MenuPopupAccessibleObject : BarAccessible
{
    public MenuPopupAccessibleObject(Control control, IBarInternal bar)
        : base(control, bar, "Menu")
    {
    }

    public override string Description
    {
        get
        {
            return "Menu";
        }
    }

    public override string Help
    {
        get
        {
            return "Menu";
        }
    }

    // Role Change
    public override AccessibleRole Role
    {
        get
        {
            return AccessibleRole.MenuPopup;
        }
    }
}
