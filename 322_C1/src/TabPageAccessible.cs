/*
 * Exposes one tab of a docking tab control as an accessible page tab. The tab is identified by
 * owner and index, and TabPages[_index] is re-read on every access. State reflects whether the tab
 * is selected, the default action selects it, and navigation moves to neighbouring tabs or down
 * into the page's own accessibility object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

#region C1DockingTab
internal class TabPageAccessible : AccessibleObject
{
	private C1.Win.CalviNix.C1DockingTab _owner = null;
	private int _index = -1;

	public TabPageAccessible(C1.Win.CalviNix.C1DockingTab owner, int index)
	{
		this._owner = owner;
		this._index = index;
	}

    private C1.Win.CalviNix.C1DockingTabPage _page
	{
		get
		{
			return _owner.TabPages[_index];
		}
	}

	private string _PageText
	{
		get
		{
			return _page.Text.Replace("&", string.Empty);
		}
	}


	#region Overrides
	public override Rectangle Bounds
	{
		get 
		{
			Rectangle pageBounds = _page.TabBounds;
			return _owner.RectangleToScreen(pageBounds);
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
			return "Page tab";
		}
	}

	public override string Help
	{
		get 
		{
			return "Page tab";
		}
	}

	public override string Name
	{
		get 
		{
			return _PageText;
		}
		set
		{
			_page.Text = value;
		}
	}

	public override AccessibleObject Parent
	{
		get 
		{
			return _owner.AccessibilityObject;
		}
	}

	public override AccessibleRole Role
	{
		get 
		{
			return AccessibleRole.PageTab;
		}
	}

	/// <summary>
	/// Base state is ignored: every tab reports Focusable and Selectable, and only the selected tab
	/// adds Selected and Focused.
	/// </summary>
	public override AccessibleStates State
	{
		get 
		{
			AccessibleStates ret = AccessibleStates.Focusable | AccessibleStates.Selectable;

			if (_page.IsSelected)
				ret |= AccessibleStates.Selected | AccessibleStates.Focused;
			return ret;
		}
	}

	public override string Value
	{
		get 
		{
			return null;
		}
		set 
		{
			
		}
	}

	public override void DoDefaultAction()
	{
        _owner.SelectedIndex = this._index;
	}

	public override int GetChildCount()
	{
		return 0;
	}

	public override AccessibleObject GetChild(int index)
	{
		return null;
	}

	public override AccessibleObject GetFocused()
	{
		return this;
	}

    /// <summary>
    /// Both Bounds and the incoming point are in screen coordinates, so only this tab's header is
    /// tested.
    /// </summary>
    public override AccessibleObject HitTest(int x, int y)
    {
        if (Bounds.Contains(x, y))
            return this;

        return base.HitTest(x, y);
    }

	/// <summary>
	/// With 4 tabs, Next from index 3 and Previous from index 0 create nothing and fall through to
	/// the base.
	/// </summary>
	public override AccessibleObject Navigate(AccessibleNavigation navigationDirection)
	{
		switch(navigationDirection)
		{
			case AccessibleNavigation.FirstChild:
			case AccessibleNavigation.LastChild:
                return _page.AccessibilityObject;
			case AccessibleNavigation.Previous:
				if (_index > 0)
				 return new TabPageAccessible(_owner, _index - 1);
				break;
			case AccessibleNavigation.Next:
				if (_index < _owner.TabPages.Count - 1)
				 return new TabPageAccessible(_owner, _index + 1);
				break;

		}
		return base.Navigate (navigationDirection);
	}
	#endregion
} 
#endregion
