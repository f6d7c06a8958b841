/*
 * Gives a popup menu form's accessible object fixed text: the role MenuPopup, "Menu" as both
 * description and help, and "Menu" passed to the base constructor along with the form and bar.
 */
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    class CommandMenuAccessibleObject : MainBarAccessibleObject
    {
        public CommandMenuAccessibleObject(Control menuForm, IBarInternal bar)
            : base(menuForm, bar, "Menu")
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

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.MenuPopup;
            }
        }
    }
}
