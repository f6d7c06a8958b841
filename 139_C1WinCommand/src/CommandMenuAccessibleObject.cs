/*
 * Describes a popup menu form to accessibility clients. It reuses MainBarAccessibleObject with the
 * fixed text "Menu" passed to its constructor, and reports the MenuPopup role with "Menu" as both
 * description and help.
 */
using System.Windows.Forms;

namespace C1.Win.Command
{
    internal class CommandMenuAccessibleObject : MainBarAccessibleObject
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
