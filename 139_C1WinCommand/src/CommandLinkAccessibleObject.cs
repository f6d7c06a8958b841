/*
 * Exposes command links, and the bars that hold them, to Windows accessibility clients.
 * CommandLinkAccessibleObject wraps one CalviNixLink and reads its text, tooltip, state and bounds
 * on every query. It treats a link whose command is a CalviNixMenu as a parent whose children are
 * that submenu's links. AccessibilityHelper supplies two pieces the link object relies on: finding
 * the accessible object of the bar that hosts a link, and moving from one link to a neighbour,
 * first child or last child.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.Command
{
    internal class CommandLinkAccessibleObject : System.Windows.Forms.AccessibleObject
    {
        /// <summary>
        /// The wrapped link. Every property and method reads it live, so answers follow changes to
        /// the link without rebuilding this object.
        /// </summary>
        private CalviNixLink _commandLink;

        public CommandLinkAccessibleObject(CalviNixLink commandLink)
        {
            _commandLink = commandLink;
        }

        /// <summary>
        /// Text with every ampersand removed, so a mnemonic marker such as "&amp;File" is reported
        /// as "File". The marker itself is read by KeyboardShortcut.
        /// </summary>
        private string PureText
        {
            get
            {
                return _commandLink.Text.Replace("&", string.Empty);
            }
        }

        /// <summary>
        /// Raises a Focus event through the parent's accessible object, using the link's position
        /// in its bar's CommandLinks as the child id. Nothing happens when the link has no parent
        /// control or when Parent is not a ControlAccessibleObject.
        /// </summary>
        public void NotifyClients(ItemStateEnum val)
        {
            if (_commandLink.ParentControl == null)
            {
                return;
            }

            // Only the Hot state produces an event; every other state falls to the default branch
            // and stays silent.
            switch (_commandLink.State)
            {
                case ItemStateEnum.Hot:
                    Control.ControlAccessibleObject controlAccessibleObject = this.Parent as Control.ControlAccessibleObject;
                    if (controlAccessibleObject != null)
                    {
                        // Example: the third link in the bar gives childID 2.
                        int childID = _commandLink.Bar.CommandLinks.IndexOf(_commandLink);
                        controlAccessibleObject.NotifyClients(AccessibleEvents.Focus, childID);
                    }
                    break;
                default:
                    break;
            }
        }

        #region Overrides

        public override Rectangle Bounds
        {
            get
            {
                // Link bounds are in the parent control's client coordinates, and accessibility
                // clients expect screen coordinates, so they are converted. Rectangle.Empty is
                // returned when there is no parent control to convert through.
                Control control = _commandLink.ParentControl;
                if (control == null)
                {
                    return Rectangle.Empty;
                }
                Rectangle rect = control.RectangleToScreen(_commandLink.Bounds);
                return rect;
            }
        }

        /// <summary>
        /// Setting the name writes straight into the link's Text, while reading returns the text
        /// without ampersands. A value set with a mnemonic therefore reads back without it.
        /// </summary>
        public override string Name
        {
            set
            {
                _commandLink.Text = value;
            }
            get
            {
                return PureText;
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
                // The tooltip wins over the text when it is set. Example: a toolbar link with text
                // "&Open" and no tooltip gives "Toolbar item Open". A bar of none of the three
                // checked types leaves commandType empty, giving " item Open".
                String name = string.IsNullOrEmpty(_commandLink.ToolTipText) ? PureText : _commandLink.ToolTipText;
                string commandType = string.Empty;

                if (_commandLink.Bar is C1MainMenu)
                    commandType = "Main menu";
                else if (_commandLink.Bar is CalviNixMenu)
                    commandType = "Menu";
                else if (_commandLink.Bar is C1ToolBar)
                    commandType = "Toolbar";

                return string.Format("{0} item {1}", commandType, name);
            }
        }

        public override string Help
        {
            get
            {
                return this.Description;
            }
        }

        public override string KeyboardShortcut
        {
            get
            {
                // Only the first ampersand counts. Example: "&File" finds index 0 and returns
                // "ALT+F". "File&" finds index 4, has no character after it and returns an empty
                // string, as does text with no ampersand.
                int index = _commandLink.Text.IndexOf('&');
                if (index >= 0)
                {
                    if (index + 1 < _commandLink.Text.Length)// Incorrect accessKey can be used.
                    {
                        char accessKey = _commandLink.Text[index + 1];
                        return string.Format("ALT+{0}", accessKey);
                    }
                }
                return string.Empty;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                // The hosting bar's accessible object is preferred; base.Parent is used only when
                // the helper finds none.
                var barAO = AccessibilityHelper.GetBarAccessibleObject(_commandLink.Bar);
                if (barAO != null)
                {
                    return barAO;
                }

                return base.Parent;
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
                // Every link reports Focusable. The switch adds flags by state: Dragged adds Busy,
                // Hot adds Focused and HotTracked, Open adds Expanded, and Pressed adds Focused
                // and Pressed.
                var states = AccessibleStates.Focusable;

                switch (_commandLink.State)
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
                    default:
                        break;
                }

                return states;
            }
        }

        public override void DoDefaultAction()
        {
            // Runs the link through its bar's add-in and reports the invocation as coming from a
            // key press.
            _commandLink.Bar.BarAddIn.InvokeCommandLink(_commandLink, BarAddIn.InvokedBy.KeyDown);
        }

        public override AccessibleObject GetChild(int index)
        {
            // Only links whose command is a CalviNixMenu have children. Those children are the
            // links of that submenu.
            var commandMenu = _commandLink.Command as CalviNixMenu;
            // An index outside 0 to Count-1 yields null rather than an exception.
            if (commandMenu == null || index < 0 || index >= commandMenu.CommandLinks.Count)
            {
                return null;
            }

            return commandMenu.CommandLinks[index].AccessibilityObject;
        }

        public override int GetChildCount()
        {
            var commandMenu = _commandLink.Command as CalviNixMenu;
            if (commandMenu == null)
            {
                return 0;
            }

            return commandMenu.CommandLinks.Count;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // This link's own screen bounds are checked first. After that, only one level down is
            // searched: the submenu's add-in is asked which of its links lies under the screen
            // point.
            if (Bounds.Contains(x, y))
            {
                return this;
            }

            var commandMenu = _commandLink.Command as CalviNixMenu;
            if (commandMenu == null)
            {
                return null;
            }

            var childLink = ((IBarInternal)commandMenu).BarAddIn.CommandLinkAtScreenPoint(x, y);
            if (childLink != null)
            {
                return childLink.AccessibilityObject;
            }

            return null;
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            return AccessibilityHelper.Navigate(_commandLink, navdir);
        }

        #endregion
    }

    internal static class AccessibilityHelper
    {
        /// <summary>
        /// Resolves the accessible object that acts as a bar's node by trying, in order, the bar's
        /// control, its menu form, and then, for a menu reached from exactly one command link, that
        /// link's own Parent. The last case climbs upward, because that link's Parent calls back
        /// here for its own bar. A menu with zero or several linked links gets null.
        /// </summary>
        public static AccessibleObject GetBarAccessibleObject(IBarInternal bar)
        {
            if (bar == null)
            {
                return null;
            }

            if (bar.Control != null)
            {
                return bar.Control.AccessibilityObject;
            }
            else if (bar.MenuForm != null)
            {
                return ((Control)bar.MenuForm).AccessibilityObject;
            }
            else if (bar is CalviNixMenu)
            {
                CalviNixMenu barMenu = (CalviNixMenu)bar;
                if (barMenu.LinkedCommandLinks.Count == 1)
                    return ((CalviNixLink)barMenu.LinkedCommandLinks[0]).AccessibilityObject.Parent;
            }

            return null;
        }

        public static AccessibleObject Navigate(CalviNixLink currentLink, AccessibleNavigation navdir)
        {
            if (currentLink == null)
            {
                return null;
            }

            // Returns null when there is no link, no bar, or the bar has no links, before any
            // direction is considered.
            var bar = currentLink.Bar;
            if (bar == null || bar.CommandLinks.Count == 0)
            {
                return null;
            }

            // Set only when the link opens a submenu. The child directions need it and yield null
            // without it.
            CalviNixMenu menu = currentLink.Command as CalviNixMenu;

            CalviNixLink link = null;
            int index;
            switch (navdir)
            {
                // Down behaves like FirstChild and enters the submenu at its first link.
                case AccessibleNavigation.Down:
                    if (menu != null && menu.CommandLinks.Count > 0)
                    {
                        link = menu.CommandLinks[0];
                    }
                    break;
                case AccessibleNavigation.FirstChild:
                    if (menu != null && menu.CommandLinks.Count > 0)
                    {
                        link = menu.CommandLinks[0];
                    }
                    break;
                case AccessibleNavigation.LastChild:
                    if (menu != null && menu.CommandLinks.Count > 0)
                    {
                        link = menu.CommandLinks[menu.CommandLinks.Count - 1];
                    }
                    break;
                // Left and Right ask the bar's VisibleLinks for neighbours, while Next and
                // Previous step by index through the full CommandLinks list.
                case AccessibleNavigation.Left:
                    link = bar.VisibleLinks.Prev(currentLink);
                    break;
                case AccessibleNavigation.Next:
                    index = bar.CommandLinks.IndexOf(currentLink);
                    // Example: with links A, B and C, Next from C gives index 2, and 3 is not
                    // below 3, so the result is null. A link missing from the list gives -1 and
                    // also null.
                    if (index >= 0 && index + 1 < bar.CommandLinks.Count)
                    {
                        link = bar.CommandLinks[index + 1];
                    }
                    break;
                case AccessibleNavigation.Previous:
                    index = bar.CommandLinks.IndexOf(currentLink);
                    if (index > 0)
                    {
                        link = bar.CommandLinks[index - 1];
                    }
                    break;
                case AccessibleNavigation.Right:
                    link = bar.VisibleLinks.Next(currentLink);
                    break;
                // Up, and any direction not listed, leaves link null, so the method returns null.
                case AccessibleNavigation.Up:
                    break;
            }

            if (link != null)
            {
                return link.AccessibilityObject;
            }

            return null;
        }
    }
}
