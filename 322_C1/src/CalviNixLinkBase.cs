/*
 * Exposes each command link, a menu or toolbar item, to accessibility clients as a menu item, and
 * holds shared helpers for finding a bar's accessible object and moving between links.
 * CommandLinkAccessibleObject reads the link's text, state, bounds and owning bar on each query
 * instead of caching them, so answers follow the link's current state. Its Parent comes from
 * AccessibilityHelper.GetAccessibleObjectForBar, and NotifyStateChanged raises focus events
 * through that parent. Its children are the links of the submenu that the link's command opens, if
 * any, and Navigate hands every direction to AccessibilityHelper.NavigateLinks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.CalviNix;

internal class CommandLinkAccessibleObject : AccessibleObject
{
    private CalviNixLink _link;

    public CommandLinkAccessibleObject(CalviNixLink link)
    {
        _link = link;
    }

    private string TextWithoutAccelerator
    {
        // Removes every ampersand, so "&Save As" is reported as "Save As".
        get { return _link.Text.Replace("&", String.Empty); }
    }

    // Send Focus event to the associated control.
    public void NotifyStateChanged(ItemStateEnum StateProperty)
    {
        // A link with no parent control has no hosting control to relay the event, so nothing is
        // sent.
        if (_link.ParentControl == null) return;

        // Notify when the item gets focus. 
        switch (_link.State)
        {
            // The switch reads the link's current State, not the StateProperty argument, and only
            // Hot raises an event.
            case ItemStateEnum.Hot:
                // The event goes out only when the parent is a control's accessible object. The
                // child id is the link's index in its bar, so the third link sends 2.
                if (Parent is Control.ControlAccessibleObject ctrlAccObj)
                {
                    // Get the index of the link in its bar.
                    int myIndex = _link.Bar.CommandLinks.IndexOf(_link);
                    ctrlAccObj.NotifyClients(AccessibleEvents.Focus, myIndex);
                }
                break;

            // Other states are not notified. 
            default:
                break;
        }
    }

    // Gets a rectangle that contains the location and dimensions of the menu or toolbar item.
    // It overrides AccessibleObject.Bounds.
    public override Rectangle Bounds
    {
        get
        {
            Control c = _link.ParentControl;
            // Link bounds are treated as client coordinates of the parent control and converted to
            // screen coordinates. An unhosted link reports an empty rectangle.
            if (c == null)
                return Rectangle.Empty;

            return c.RectangleToScreen(_link.Bounds);
        }
    }

    // Gets the accessible name of the button.
    public override string Name
    {
        get { return TextWithoutAccelerator; }
        // The setter stores the raw value, so any ampersand in it is stripped again by the getter.
        set { _link.Text = value; }
    }

    // Gets the description of what the caption button does.
    public override string DefaultAction
    {
        get { return "Press"; }
    }

    // Gets a text description of the menu or toolbar item.
    public override string Description
    {
        get
        {
            // The tooltip is preferred. A toolbar link with text "&Open" and no tooltip gives
            // "Toolbar item Open". A bar of any other type leaves barType empty, giving " item
            // Open".
            string s = String.IsNullOrEmpty(_link.ToolTipText) ? TextWithoutAccelerator : _link.ToolTipText;
            string barType = String.Empty;
            if (_link.Bar is C1MainMenu)
                barType = "Main menu";
            else if (_link.Bar is CalviNixMenu)
                barType = "Menu";
            else if (_link.Bar is C1ToolBar)
                barType = "Toolbar";
            return String.Format("{0} item {1}", barType, s);
        }
    }

    // Gets the help text, which is the same as the description.
    public override string Help
    {
        get
        {
            return Description;
        }
    }

    // Mnemonic key shortcut
    public override string KeyboardShortcut
    {
        get
        {
            // Only the first ampersand counts and the character's case is kept: "Save &As" gives
            // "ALT+A", "&file" gives "ALT+f". A trailing "&" or no "&" gives an empty string.
            int ix = _link.Text.IndexOf('&');
            if (ix >= 0 && ix + 1 < _link.Text.Length)
            {
                char accelerator = _link.Text[ix + 1];
                return String.Format("ALT+{0}", accelerator);
            }
            return String.Empty;
        }
    }

    // Gets the accessible object of the owning bar.
    public override AccessibleObject Parent
    {
        get
        {
            AccessibleObject acc = AccessibilityHelper.GetAccessibleObjectForBar(_link.Bar);
            // If the bar has no accessible object, fall back to the default parent.
            if (acc != null)
                return acc;
            return base.Parent;
        }
    }

    // Gets the AccessibleObject that represents the role of this object.
    public override AccessibleRole Role
    {
        get
        {
            // Return the appropriate role - it is always a menu item.
            return AccessibleRole.MenuItem;
        }
    }

    // Gets the state of this accessible object.
    public override AccessibleStates State
    {
        get
        {
            // Only the states listed below add flags; any other state reports just Focusable.
            AccessibleStates states = AccessibleStates.Focusable;   // by default all items are focusable
            switch (_link.State)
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
    // Also capable of invoking menu items
    public override void DoDefaultAction()
    {
        // Runs the link through the bar's add-in exactly as a key press would.
        _link.Bar.BarAddIn.InvokeCommandLink(_link, BarAddIn.InvokedBy.KeyDown);
    }

    public override AccessibleObject GetChild(int index)
    {
        CalviNixMenu menu = _link.Command as CalviNixMenu;
        // Only a link whose command is a submenu has children; any index outside 0..Count-1 gives
        // null.
        if (menu == null || index < 0 || index > (menu.CommandLinks.Count - 1))
        {
            return null;
        }
        return menu.CommandLinks[index].AccessibilityObject;
    }

    public override int GetChildCount()
    {
        CalviNixMenu menu = _link.Command as CalviNixMenu;
        if (menu == null)
        {
            return 0;
        }
        return menu.CommandLinks.Count;
    }

    public override AccessibleObject HitTest(int x, int y)
    {
        // The link's own bounds are checked first; for a submenu link, the submenu's add-in then
        // finds the link under the screen point.
        if (this.Bounds.Contains(x, y))
        {
            return this;
        }
        CalviNixMenu menu = _link.Command as CalviNixMenu;
        if (menu == null)
        {
            return null;
        }

        CalviNixLink link = (menu as IBarInternal).BarAddIn.CommandLinkAtScreenPoint(x, y);
        if (link != null)
        {
            return link.AccessibilityObject;
        }
        return null;
    }

    public override AccessibleObject Navigate(AccessibleNavigation navdir) 
    {
        return AccessibilityHelper.NavigateLinks(_link, navdir);
    }
}

internal static class AccessibilityHelper
{
    /// <summary>
    /// Lookup order is the bar's control, then its menu form. A menu reached from exactly one link
    /// uses that link's parent; with zero or several linking links it returns null.
    /// </summary>
    public static AccessibleObject GetAccessibleObjectForBar(IBarInternal bar)
    {
        if (bar== null) 
            return null;
        if (bar.Control != null)
            return bar.Control.AccessibilityObject;
        else if (bar.MenuForm != null)
            return bar.MenuForm.AccessibilityObject;
        else if (bar is CalviNixMenu)
        {
            CalviNixMenu menu = (CalviNixMenu)bar;
            if (menu.LinkedCommandLinks.Count == 1)
                return ((CalviNixLink)menu.LinkedCommandLinks[0]).AccessibilityObject.Parent;
        }
        return null;
    }
    public static AccessibleObject NavigateLinks(CalviNixLink link, AccessibleNavigation navdir)
    {
        if (link == null)
            return null;
        IBarInternal bar = link.Bar;
        // A missing bar or one with no links gives null for every direction.
        if (bar == null || bar.CommandLinks.Count == 0)
            return null;
        CalviNixMenu menu = link.Command as CalviNixMenu;
        CalviNixLink toLink = null;
        switch (navdir)
        {
            // Down, FirstChild and LastChild move into the submenu of the link's command; a plain
            // link gives null.
            case AccessibleNavigation.Down:
                if (menu != null && menu.CommandLinks.Count > 0) // submenu only 
                    toLink = menu.CommandLinks[0];
                break;
            case AccessibleNavigation.FirstChild:
                if (menu != null && menu.CommandLinks.Count > 0)  // submenu only
                    toLink = menu.CommandLinks[0];
                break;

            case AccessibleNavigation.LastChild:
                if (menu != null && menu.CommandLinks.Count > 0) // submenu only
                    toLink = menu.CommandLinks[menu.CommandLinks.Count - 1];
                break;

            // Left and Right follow the bar's VisibleLinks order, while Next and Previous step by
            // index through CommandLinks.
            case AccessibleNavigation.Left:
                toLink = bar.VisibleLinks.Prev(link);
                break;

            case AccessibleNavigation.Next:
            {
                int index = bar.CommandLinks.IndexOf(link);
                // At the last index there is no next link. With three links, Next from index 2
                // gives null, as does Previous from index 0.
                if (index >= 0 && index + 1 < bar.CommandLinks.Count)
                {
                    toLink = bar.CommandLinks[index + 1];
                }
                break;
            }

            case AccessibleNavigation.Previous:
            {
                int index = bar.CommandLinks.IndexOf(link);
                if (index > 0)
                {
                    toLink = bar.CommandLinks[index - 1];
                }
                break;
            }

            case AccessibleNavigation.Right:
                toLink = bar.VisibleLinks.Next(link);
                break;

            // Up is never resolved and always gives null.
            case AccessibleNavigation.Up:
                break;
        }
        if (toLink != null)
        {
            return toLink.AccessibilityObject;
        }
        return null;
    }
}
