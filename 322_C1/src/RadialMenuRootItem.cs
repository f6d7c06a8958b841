/*
 * Presents the C1RadialMenu control itself as the root IRadialMenuItem. Item lookups, sector
 * lookups and the sector count are read from the menu and its Items collection. The action members
 * forward to the menu's On* methods, so the menu raises its own events. The root reports no text,
 * tooltip, parent or sector, and it is never checked, pressed or selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

/// <summary>
/// C1RadialMenu items adapter allows to work with C1RadialMenu with separated
/// from the source of items.
/// </summary>
internal class RadialMenuRootItem : IRadialMenuItem
{
	private C1RadialMenu _radialMenu;

	#region Ctors
	public RadialMenuRootItem(C1RadialMenu radialMenu)
	{
		this._radialMenu = radialMenu;
	}

	#endregion

	#region IRadialMenuItem Members

	public string Name
	{
		get
		{
			// Uses the design-time site name, so the name is empty when there is no menu or the
			// menu has no site.
			if (_radialMenu == null)
				return string.Empty;
			else if (_radialMenu.Site != null)
				return _radialMenu.Site.Name;
			else
				return string.Empty;
		}
	}

	public string Text
	{
		get
		{
			return string.Empty;
		}
	}

	public string ToolTip
	{
		get
		{
			return string.Empty;
		}
	}

	public Image Image
	{
		get
		{
			return _radialMenu.Image;
		}
	}

	public bool Checked
	{
		get
		{
			return false;
		}
	}

	public bool Enabled
	{
		get
		{
			return _radialMenu.Enabled;
		}
	}

	public bool Pressed
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

    public IRadialMenuItem Parent2
    {
        get
        {
            return null;
        }
        set
        {
        }
    }

    /// <summary>
    /// Reports the number of top-level items; five items give 5.
    /// </summary>
    public int SectorIndex
	{
		get
		{
			return _radialMenu.Items.Count;
		}
	}
			
	public int SectorCount
	{
		get
		{
            return _radialMenu.SectorCount;
        }
	}

	public int SectorSpan
	{
		get
		{
            return 1;
        }
	}

	public int Sector
	{
		get
		{
            return -1;
        }
	}

    public IRadialMenuItem GetItemAt(int index)
    {
        if (_radialMenu == null)
            return null;

        if(_radialMenu.Items == null)
            return null;

        // The null checks cover only the menu and the collection; index handling is left to
        // Items.GetAt.
        return _radialMenu.Items.GetAt(index);
    }

    public IRadialMenuItem GetSectorItem(int sector, int position = 0)
    {
        if (_radialMenu == null)
            return null;

        if (_radialMenu.Items == null)
            return null;

        return _radialMenu.Items.GetAt(sector, position);
    }

	public bool IsSelected
	{
		get
		{
			return false;
		}
	}
	
	public void Expand()
	{
	}
	
	/// <summary>
	/// The item members map to menu notifications: AddItem raises item-check, RemoveItem
	/// item-uncheck, Clear item-opened and Collapse item-closed.
	/// </summary>
	public void AddItem(RadialMenuItemBase item)
	{
        _radialMenu.OnItemCheck(new RadialMenuItemCheckEventArgs(item));
	}

	public void RemoveItem(RadialMenuItemBase item)
	{
        _radialMenu.OnItemUncheck(new RadialMenuItemUncheckEventArgs(item));
	}

    public void Clear()
	{
		_radialMenu.OnItemOpened(EventArgs.Empty);
	}

	public void Collapse()
	{
		_radialMenu.OnItemClosed(EventArgs.Empty);
	}

	public void OnOpening2(CancelEventArgs ea)
	{
        // The same CancelEventArgs instance is passed on, so the caller sees a Cancel set by a
        // handler.
        _radialMenu.OnItemOpening(ea);
	}

	public void OnClosing2(CancelEventArgs ea)
	{
        _radialMenu.OnItemClosing(ea);
	}

    public void RaiseCustomTooltipDisplaying(CustomTooltipDisplayingEventArgs args)
    {
        _radialMenu.OnCustomTooltipDisplaying(args);
    }

    #endregion

    #region Other Members

    public object Tag
    {
        // Exposes the menu itself, so callers holding only the interface can reach the control.
        get { return _radialMenu; }
    }
    #endregion
}
