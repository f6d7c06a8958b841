/*
 * Adapts a CalviNixLink to IRadialMenuItem so the radial menu can show commands. Text, tooltip,
 * image and state are read live from the link and its command. When the command is a CalviNixMenu,
 * its links are wrapped recursively into child items during construction. Index lookup works on
 * those children, while sector lookup, item editing and the open/close notifications do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

internal class CommandLinkItem : IRadialMenuItem
{
    private CalviNixLink _link;
    private List<CommandLinkItem> _items;
    /// <summary>
    /// The child tree is built once here, so this instance does not pick up links added to the menu
    /// later.
    /// </summary>
    public CommandLinkItem(CalviNixLink link)
    {
        _link = link;

        // Only a CalviNixMenu command has children; for any other command _items stays null.
        CalviNixMenu menu = _link.Command as CalviNixMenu;
        if (menu != null)
        {
            // The list is sized to the menu's current link count so it does not grow while being
            // filled.
            _items = new List<CommandLinkItem>(menu.CommandLinks.Count);
            foreach (CalviNixLink childLink in menu.CommandLinks)
            {
                _items.Add(new CommandLinkItem(childLink));
            }
        }

    }

    private IRadialMenuItem _parent;

	public IRadialMenuItem Parent2
	{
		get { return _parent; }
		set { _parent = value; }
	}

    public string Name
    {
        get { return _link.Command.Name; }
    }

    public string Text
    {
        get { return _link.Text; }
    }

    public string ToolTip
    {
        get { return _link.ToolTipText; }
    }

    public Image Image
    {
        get { return _link.Command.Image; }
    }

    public bool Checked
    {
        get { return _link.Command.Checked; }
    }

    public bool Enabled
    {
        get { return _link.Command.Enabled; }
    }


    public bool Pressed
    {
        get { return _link.Command.Pressed; }
        set { _link.Command.Pressed = value; }
    }

    /// <summary>
    /// Returns the child count, or 0 for a non-menu command; a menu with three links gives 3.
    /// </summary>
    public int SectorIndex
    {
        get 
        {
            if (_items == null)
                return 0;
                            
            return _items.Count;
        }
    }

    public IRadialMenuItem GetItemAt(int index)
    {
        if (_items == null)
            return null;

        // An out-of-range index gives null instead of throwing; with three children, both 3 and -1
        // return null.
        if ((index < 0) || (index >= _items.Count))
            return null;

        return _items[index];
    }

    /// <summary>
    /// Returns null for every sector and position, so sector-based lookup finds nothing through
    /// this adapter.
    /// </summary>
    public IRadialMenuItem GetSectorItem(int sector, int position = 0)
    {
        return null;
    }

    public bool IsSelected
    {
        // Any command that is not a parent counts as selected.
        get { return !_link.Command.IsParent; }
    }

    /// <summary>
    /// Expanding runs the command's click action rather than opening a sub-level.
    /// </summary>
    public void Expand()
    {
        _link.Command.PerformClick();
    }

	public void AddItem(RadialMenuItemBase item)
	{
		// Do nothing here.
	}
	
	public void RemoveItem(RadialMenuItemBase item)
	{
		// Do nothing here.
	}
	
	public void Clear()
	{
		// Do nothing here
	}

	public void Collapse()
	{
		// Do nothing here
	}

    public void OnOpening2(CancelEventArgs ea)
    {
        // Do nothing here
    }
    public void OnClosing2(CancelEventArgs ea)
    {
        // Do nothing here
    }

    public void RaiseCustomTooltipDisplaying(CustomTooltipDisplayingEventArgs args)
    {
        // Do nothing here
    }
    public object Tag
    {
        get { return _link; }
    }

	/// <summary>
	/// These are fixed: -1 for SectorCount, 1 for SectorSpan and -1 for Sector.
	/// </summary>
	public int SectorCount { get; } = -1;

	public int SectorSpan { get; } = 1;

	public int Sector { get; } = -1;
}
