/*
 * Exposes one command link of a bar to Windows Forms accessibility clients, and supplies shared
 * helpers for finding a bar's accessible object and for moving between links. The accessible
 * object reads every value from the wrapped link when it is asked: the name is the text with '&'
 * removed, the link's state is mapped to accessible states, and its bounds are converted to screen
 * coordinates through the parent control. When the link's command is a CalviNixMenu, that menu's
 * links become its children. Parent lookup and navigation go through AccessibilityHelper. That
 * helper walks from a bar to its control or its menu form, and for a sub-menu reached through
 * exactly one link it uses that link's parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    class CommandLinkAccessibleObject : AccessibleObject
    {
        CalviNixLink _commandLink;

        public CommandLinkAccessibleObject(CalviNixLink commandLink)
        {
            _commandLink = commandLink;
        }

        /// <summary>
        /// Removes every '&amp;' mnemonic marker, so "&amp;File" reads as "File"; a doubled
        /// "&amp;&amp;" is removed entirely rather than reduced to a single '&amp;'.
        /// </summary>
        string PureText
        {
            get
            {
                return _commandLink.Text.Replace("&", string.Empty);
            }
        }

        /// <summary>
        /// Reads the link's current State rather than the argument, and raises an event only for
        /// Hot. In that case it tells the parent's ControlAccessibleObject that the child at this
        /// link's position in the bar's CommandLinks has focus. Nothing is raised when the link has
        /// no parent control or when Parent is not a ControlAccessibleObject.
        /// </summary>
        public void NotifyClients(ItemStateEnum val)
        {
            if (_commandLink.ParentControl == null)
                return;

            switch (_commandLink.State)
            { 
                case ItemStateEnum.Hot:
                    Control.ControlAccessibleObject parentAccObject = Parent as Control.ControlAccessibleObject;
                    if (parentAccObject != null)
                    {
                        int id = _commandLink.Bar.CommandLinks.IndexOf(_commandLink);
                        parentAccObject.NotifyClients(AccessibleEvents.Focus, id);
                    }
                    break;
            }
        }

        #region Public methods and properties overrides

        /// <summary>
        /// The link's bounds are treated as client coordinates of the parent control and converted
        /// to screen coordinates, which accessibility clients expect. Without a parent control the
        /// result is Rectangle.Empty.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                Control control = _commandLink.ParentControl;
                if (control == null)
                    return Rectangle.Empty;
                return control.RectangleToScreen(_commandLink.Bounds);
            }
        }

        /// <summary>
        /// The getter strips '&amp;', but the setter stores the value unchanged. Setting
        /// "Sa&amp;ve" therefore reads back as Name "Save" with KeyboardShortcut "ALT+v".
        /// </summary>
        public override string Name
        {
            get
            {
                return PureText;
            }
            set
            {
                _commandLink.Text = value;
            }
        }

        public override string DefaultAction
        {
            get
            {
                return "Press";
            }
        }

        /// <summary>
        /// Uses the tooltip when it is non-empty and the stripped text otherwise, then prefixes a
        /// label chosen by the bar's type. Example: a toolbar link with text "&amp;Open" and no
        /// tooltip gives "Toolbar item Open". A bar matching none of the three types leaves the
        /// label empty, so the result starts with a space, as in " item Open".
        /// </summary>
        public override string Description
        {
            get
            {
                string s = string.IsNullOrEmpty(_commandLink.ToolTipText) ?
                    PureText :
                    _commandLink.ToolTipText;

                string categoryName = string.Empty;
                // C1MainMenu is tested before CalviNixMenu so a main menu gets its own label.
                if ((_commandLink.Bar as C1MainMenu) != null)
                {
                    categoryName = "Main menu";
                }
                else if (((_commandLink.Bar as CalviNixMenu) != null))
                {
                    categoryName = "Menu";
                }
                else if ((_commandLink.Bar as C1ToolBar) != null)
                {
                    categoryName = "Toolbar";
                }

                return string.Format("{0} item {1}", categoryName, s);
            }
        }

        public override string Help
        {
            get
            {
                return Description;
            }
        }

        /// <summary>
        /// Only the first '&amp;' counts, and the following character keeps its case. For
        /// "Sa&amp;ve" the index is 2 and the result is "ALT+v". No '&amp;', or a trailing '&amp;'
        /// with nothing after it, gives an empty string.
        /// </summary>
        public override string KeyboardShortcut
        {
            get
            {
                int index = _commandLink.Text.IndexOf('&');
                if (index >= 0 && index + 1 < _commandLink.Text.Length)
                {
                    char shortcut = _commandLink.Text[index + 1];
                    return string.Format("ALT+{0}", shortcut);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Prefers the owning bar's accessible object as resolved by AccessibilityHelper and falls
        /// back to the base implementation when none is found.
        /// </summary>
        public override AccessibleObject Parent
        {
            get
            {
                AccessibleObject accobj = AccessibilityHelper.GetBarAccessibleObject(_commandLink.Bar);
                if (accobj != null)
                    return accobj;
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
                // Every link reports Focusable. Hot and Pressed both add Focused, Dragged adds
                // Busy, Open adds Expanded, and any other state adds nothing.
                AccessibleStates states = AccessibleStates.Focusable;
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
                }
                return states;
            }
        }

        public override void DoDefaultAction()
        {
            // Routes the invocation through the bar's add-in with KeyDown as the reported origin.
            _commandLink.Bar.BarAddIn.InvokeCommandLink(_commandLink, BarAddIn.InvokedBy.KeyDown);
        }

        /// <summary>
        /// Children exist only when the link's command is a CalviNixMenu. A non-menu command or an
        /// out-of-range index returns null instead of throwing.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            CalviNixMenu cm = _commandLink.Command as CalviNixMenu;
            if (cm == null || index < 0 || index >= cm.CommandLinks.Count)
                return null;

            return cm.CommandLinks[index].AccessibilityObject;
        }

        public override int GetChildCount()
        {
            CalviNixMenu cm = _commandLink.Command as CalviNixMenu;
            if (cm == null)
                return 0;
            return cm.CommandLinks.Count;
        }

        /// <summary>
        /// Tests this link's own screen bounds first. For a submenu command it then asks the
        /// submenu's add-in which link lies under the screen point, so a point over that submenu
        /// resolves to one of its links. Any other point gives null.
        /// </summary>
        public override AccessibleObject HitTest(int x, int y)
        {
            if (Bounds.Contains(x, y))
                return this;

            CalviNixMenu cm = _commandLink.Command as CalviNixMenu;
            if (cm == null)
                return null;

            CalviNixLink cl = ((IBarInternal)cm).BarAddIn.CommandLinkAtScreenPoint(x, y);
            if (cl != null)
                return cl.AccessibilityObject;
            return null;
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            return AccessibilityHelper.Navigate(_commandLink, navdir);
        }
        #endregion
    }

    static class AccessibilityHelper
    { 

        /// <summary>
        /// Tries three sources in order: the bar's control, its menu form, and for a CalviNixMenu
        /// reached from exactly one link, the Parent of that link's accessible object. With zero or
        /// several linked links no owner is chosen and null is returned.
        /// </summary>
        public static AccessibleObject GetBarAccessibleObject(IBarInternal bar)
        {
            if (bar == null)
                return null;

            if (bar.Control != null)
                return bar.Control.AccessibilityObject;

            if (bar.MenuForm != null)
                return bar.MenuForm.AccessibilityObject;

            // sub-menu case...
            if (bar is CalviNixMenu)
            {
                CalviNixMenu subMenu = (CalviNixMenu)bar;
                if (subMenu.LinkedCommandLinks.Count == 1)
                    return ((CalviNixLink)subMenu.LinkedCommandLinks[0]).AccessibilityObject.Parent;
            }
            return null;
        }

        /// <summary>
        /// Down and FirstChild both go to the first link of this link's submenu, and LastChild goes
        /// to its last link. Left and Right step through the bar's VisibleLinks, while Next and
        /// Previous step by index through the full CommandLinks list. Up and unlisted directions
        /// give null, as do a null link, a null bar or a bar with no links.
        /// </summary>
        public static AccessibleObject Navigate(CalviNixLink currentLink, AccessibleNavigation navdir)
        {
            if (currentLink == null)
                return null;

            IBarInternal bar = currentLink.Bar;
            if (bar == null || bar.CommandLinks.Count == 0)
                return null;

            CalviNixMenu subMenu = currentLink.Command as CalviNixMenu;
            CalviNixLink navLink = null;

            switch (navdir)
            {
                case AccessibleNavigation.Down:
                    if (subMenu != null && subMenu.CommandLinks.Count > 0)
                        navLink = subMenu.CommandLinks[0]; // down moves to a child...
                    break;
                case AccessibleNavigation.FirstChild:
                    if (subMenu != null && subMenu.CommandLinks.Count > 0)
                        navLink = subMenu.CommandLinks[0];
                    break;
                case AccessibleNavigation.LastChild:
                    if (subMenu != null && subMenu.CommandLinks.Count > 0)
                        navLink = subMenu.CommandLinks[subMenu.CommandLinks.Count - 1];
                    break;
                case AccessibleNavigation.Left:
                    navLink = bar.VisibleLinks.Prev(currentLink);
                    break;
                case AccessibleNavigation.Next:
                    {
                        int id = bar.CommandLinks.IndexOf(currentLink);
                        // Example: with three links and the current one at index 2, id + 1 is 3,
                        // which is not below Count, so Next gives null. A negative id also gives
                        // null.
                        if (id >= 0 && id + 1 < bar.CommandLinks.Count)
                            navLink = bar.CommandLinks[id + 1];
                        break;
                    }
                case AccessibleNavigation.Previous:
                    {
                        int id = bar.CommandLinks.IndexOf(currentLink);
                        // id > 0 excludes both the first link and a negative index for a link that
                        // was not found.
                        if (id > 0)
                            navLink = bar.CommandLinks[id - 1];
                        break;
                    }
                case AccessibleNavigation.Right:
                    navLink = bar.VisibleLinks.Next(currentLink);
                    break;
                case AccessibleNavigation.Up:
                    break;
            }

            if (navLink != null)
                return navLink.AccessibilityObject;

            return null;
        }
    }
}
