/*
 * Exposes each command link of a menu bar, popup menu or toolbar to accessibility clients, and
 * provides the parent and navigation lookups that link objects use. A link object keeps only the
 * CalviNixLink it wraps. It reads that link's text, state, bounds and submenu on each query, so
 * its answers follow the link as it is now. Its parent is found through AccessibilityHelper, which
 * can walk from a popup menu back to the link that opens it. Its children are the links of the
 * submenu its command is, if any.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    internal class CommandLinkAccessibleObject : AccessibleObject
    {
        private CalviNixLink target;

        public CommandLinkAccessibleObject(CalviNixLink link)
        {
            this.target = link;
        }

        /// <summary>
        /// Removes every ampersand that marks a mnemonic, so "&amp;File" reads as "File" and
        /// "A&amp;&amp;B" as "AB".
        /// </summary>
        private string GetName()
        {
            return this.target.Text.Replace("&", string.Empty);
        }

        /// <summary>
        /// Raises a Focus event for this link through the parent control's accessible object, so
        /// clients learn that the hot link has focus. Nothing is sent when the link has no parent
        /// control, is not Hot, or when Parent is not a control's accessible object.
        /// </summary>
        public void NotifyFocusIfHot(ItemStateEnum state)
        {
            if (this.target.ParentControl == null)
                return;

            if (this.target.State != ItemStateEnum.Hot)
                return;

            Control.ControlAccessibleObject parent = Parent as Control.ControlAccessibleObject;
            if (parent != null)
            {
                // The child id is the link's position in its bar's CommandLinks list.
                int index = this.target.Bar.CommandLinks.IndexOf(this.target);
                parent.NotifyClients(AccessibleEvents.Focus, index);
            }
        }

        #region Overrides

        public override Rectangle Bounds
        {
            get
            {
                // Link bounds are taken as client coordinates of the parent control. Without that
                // control there is no screen position, so an empty rectangle is returned.
                Control ctl = this.target.ParentControl;
                if (ctl == null)
                    return Rectangle.Empty;

                return ctl.RectangleToScreen(target.Bounds);
            }
        }

        /// <summary>
        /// Gets or sets the name.of the link
        /// </summary>
        public override string Name
        {
            get
            {
                return GetName();
            }
            set
            {
                this.target.Text = value;
            }
        }

        public override string DefaultAction
        {
            get
            {
                return "Press";
            }
        }

        public override string Description
        {
            get
            {
                // A tooltip wins when set; otherwise the ampersand-free link text is used.
                string name = string.IsNullOrEmpty(this.target.ToolTipText) ? GetName() : this.target.ToolTipText;

                string prefix = string.Empty;
                if (this.target.Bar is C1MainMenu)
                    prefix = "Main menu";
                else if (this.target.Bar is CalviNixMenu)
                    prefix = "Menu";
                else if (this.target.Bar is C1ToolBar)
                    prefix = "Toolbar";

                // Example: a toolbar link "&Open" with no tooltip gives "Toolbar item Open". A bar
                // of none of the three listed kinds leaves the prefix empty, giving " item Open".
                return string.Format("{0} item {1}", prefix, name);
            }
        }

        public override string Help
        {
            get
            {
                return Description;
            }
        }

        public override string KeyboardShortcut
        {
            get
            {
                // Only the first ampersand counts: "&File" gives "ALT+F", while "Save&" has
                // nothing after it and gives an empty string.
                int index = target.Text.IndexOf('&');
                if (index >= 0 && index + 1 < target.Text.Length)
                {
                    char letter = target.Text[index + 1];
                    return string.Format("ALT+{0}", letter);
                }
                return string.Empty;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                AccessibleObject obj = AccessibilityHelper.GetBarAccessibleParent(this.target.Bar);
                return (obj != null) ? obj : base.Parent;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.MenuItem;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // Every link is Focusable. Hot and Pressed add Focused, Open adds Expanded,
                // Dragged adds Busy, and any other state adds nothing.
                AccessibleStates states = AccessibleStates.Focusable;

                switch (target.State)
                {
                    case ItemStateEnum.Dragged:
                        states |= AccessibleStates.Busy;
                        break;

                    case ItemStateEnum.Hot:
                        states |= AccessibleStates.Focused | AccessibleStates.HotTracked;
                        break;

                    case ItemStateEnum.Open:
                        states |= AccessibleStates.Expanded;
                        break;

                    case ItemStateEnum.Pressed:
                        states |= AccessibleStates.Focused | AccessibleStates.Pressed;
                        break;
                }

                return states;
            }
        }
        #endregion

        #region Public methods

        public override void DoDefaultAction()
        {
            // Hands the link to the bar owner's activation path with Keyboard as the source.
            target.Bar.Owner.Activate2(this.target, CommandBarBase.ActivationSource.Keyboard);
        }

        public override AccessibleObject GetChild(int index)
        {
            // Only a link whose command is a submenu has children. Any other link, or an index
            // outside 0..Count-1, gives null.
            CalviNixMenu subMenu = this.target.Command as CalviNixMenu;
            if (subMenu == null || index < 0 || index >= subMenu.CommandLinks.Count)
                return null;

            return subMenu.CommandLinks[index].AccessibilityObject;
        }

        public override int GetChildCount()
        {
            CalviNixMenu subMenu = this.target.Command as CalviNixMenu;
            return (subMenu != null) ? subMenu.CommandLinks.Count : 0;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // The link's own bounds are tried first. A point outside them is then looked up among
            // the submenu's links through the submenu host's owner.
            if (this.Bounds.Contains(x, y))
                return this;

            CalviNixMenu subMenu = this.target.Command as CalviNixMenu;
            if (subMenu == null)
                return null;

            CalviNixLink link = ((ICommandBarHost)subMenu).Owner.LinkAtScreen(x, y);
            if (link != null)
                return link.AccessibilityObject;

            return null;
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            return AccessibilityHelper.NavigateFromLink(target, navdir);
        }
        #endregion
    }

    internal static class AccessibilityHelper
    {
        /// <summary>
        /// Tries the bar's parent control, then its parent main menu. For a popup menu reached from
        /// exactly one command link, it uses the Parent of that link's accessible object. A menu
        /// reached from zero or several links gets null.
        /// </summary>
        public static AccessibleObject GetBarAccessibleParent(ICommandBarHost bar)
        {
            if (bar == null)
                return null;

            if (bar.ParentControl != null)
                return bar.ParentControl.AccessibilityObject;

            if (bar.ParentMainMenu != null)
                return bar.ParentMainMenu.AccessibilityObject;

            if (bar is CalviNixMenu)
            {
                //search the parent bar
                CalviNixMenu m = (CalviNixMenu)bar;
                if (m.LinkedCommandLinks.Count == 1)
                    return ((CalviNixLink)m.LinkedCommandLinks[0]).AccessibilityObject.Parent;
            }
            return null;
        }

        public static AccessibleObject NavigateFromLink(CalviNixLink link, AccessibleNavigation navdir)
        {
            if (link == null)
                return null;
            ICommandBarHost bar = link.Bar;
            // A missing link, a link with no bar, or a bar with no links returns null before any
            // direction is examined.
            if (bar == null || bar.CommandLinks.Count == 0)
                return null;

            CalviNixMenu m = link.Command as CalviNixMenu;
            CalviNixLink target = null;

            // Down and FirstChild both enter the submenu at its first link, and LastChild goes to
            // its last. Left and Right ask the bar's command holder for the neighbouring link,
            // while Next and Previous step through CommandLinks by index. Up never moves.
            switch (navdir)
            {
                case AccessibleNavigation.Down:
                    if (m != null && m.CommandLinks.Count > 0)
                        target = m.CommandLinks[0];
                    break;

                case AccessibleNavigation.FirstChild:
                    if (m != null && m.CommandLinks.Count > 0)
                        target = m.CommandLinks[0];
                    break;

                case AccessibleNavigation.LastChild:
                    if (m != null && m.CommandLinks.Count > 0)
                        target = m.CommandLinks[m.CommandLinks.Count - 1];
                    break;

                case AccessibleNavigation.Left:
                    target = bar.InternalCommandHolder.GetPreviousLink(link);
                    break;

                case AccessibleNavigation.Next:
                    int index = bar.CommandLinks.IndexOf(link);
                    // With three links, the link at index 2 has no Next (3 is not less than 3),
                    // and the link at index 0 has no Previous.
                    if (index >= 0 && index + 1 < bar.CommandLinks.Count)
                        target = bar.CommandLinks[index + 1];
                    break;

                case AccessibleNavigation.Previous:
                    int index2 = bar.CommandLinks.IndexOf(link);
                    if (index2 > 0)
                        target = bar.CommandLinks[index2 - 1];
                    break;

                case AccessibleNavigation.Right:
                    target = bar.InternalCommandHolder.GetNextLink(link);
                    break;

                case AccessibleNavigation.Up:
                    break;
            }

            if (target != null)
                return target.AccessibilityObject;

            return null;
        }
    }
}
