/*
 * Provides accessible objects for command bars. An abstract base reports the bar's links as
 * children and checks focus through the shared ComponentRegistry; a popup-menu subclass changes
 * only its role and text. Children come from the host's InternalCommandHolder, while first and
 * last child navigation uses its CommandLinks list.
 */
using System.Windows.Forms;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix
{
    internal class PopupMenuAccessibleObject : CommandBarAccessibleObject
    {
        /// <summary>
        /// The popup's control and its command host are passed separately rather than the host
        /// being cast from the control.
        /// </summary>
        public PopupMenuAccessibleObject(Control control, ICommandBarHost menu) : base(control, menu, "Menu") { }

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

    internal abstract class CommandBarAccessibleObject : Control.ControlAccessibleObject
    {
        private ICommandBarHost menu;

        public CommandBarAccessibleObject(Control control, string name) : base(control)
        {
            this.Name = name;
            // The control must itself implement ICommandBarHost; any other non-null control throws
            // InvalidCastException here.
            this.menu = (ICommandBarHost)control;
        }

        public CommandBarAccessibleObject(Control control, ICommandBarHost menu, string name) : base(control)
        {
            this.Name = name;
            this.menu = menu;
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.MenuBar;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates states = base.State;
                // Compared as plain object references: the bar reports Focused and HotTracked only
                // while the registry's focused bar is this very control.
                if ((object)ComponentRegistry.Instance.FocusedBar == (object)Owner)
                {
                    states |= AccessibleStates.Focused | AccessibleStates.HotTracked;
                }
                return states;
            }
        }

        public override string Value
        {
            get
            {
                // The bar has no value, and assignments are ignored.
                return null;
            }
            set
            {
            }
        }

        public override int GetChildCount()
        {
            return menu.InternalCommandHolder.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            return menu.InternalCommandHolder.GetItem(index).AccessibilityObject;
        }

        public override AccessibleObject GetFocused()
        {
            // With no registry focus there is no focused object. With focus, the bar answers for
            // itself when it is the focused bar, otherwise the owner's current link, or null if
            // none is current.
            if (!ComponentRegistry.Instance.HasFocus(Owner))
                return null;

            if ((object)ComponentRegistry.Instance.FocusedBar == (object)Owner)
                return this;

            CalviNixLink link = menu.Owner.CurrentLink;
            return (link != null) ? link.AccessibilityObject : null;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // The point is in screen coordinates. The link under it wins; otherwise base hit
            // testing on the control applies.
            CalviNixLink item = menu.Owner.LinkAtScreen(x, y);
            if (item != null)
                return item.AccessibilityObject;

            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            CalviNixLink item = null;
            // Only FirstChild and LastChild on a bar with links are handled here; every other case
            // goes to base.
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (menu.CommandLinks.Count > 0)
                        item = menu.CommandLinks[0];
                    break;

                case AccessibleNavigation.LastChild:
                    if (menu.CommandLinks.Count > 0)
                        item = menu.CommandLinks[menu.CommandLinks.Count - 1];
                    break;
            }
            if (item != null)
                return item.AccessibilityObject;

            return base.Navigate(navdir);
        }
    }
}
