/*
 * Builds and shows a context menu that lists a docking tab's visible pages, so a page can be
 * picked from it. The constructor creates a command holder owned by the tab and takes the menu
 * from it; ShowMenu rebuilds the items on every show, and clicking an item selects its page.
 * Dispose releases the holder and menu and drops the tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

internal class TabPageCollection
	: IDisposable
{
	C1.Win.CalviNix.C1DockingTab _tab;
	CalviNixHolder _ch;
	C1ContextMenu _menu;
	#region ctor
	public TabPageCollection(C1DockingTab tab) 
	{
		_tab = tab;
		CreateMenu();
	}

	void System.IDisposable.Dispose()
	{
		if (_ch!=null)
			_ch.Dispose();
		if (_menu!=null)
			_menu.Dispose();
		_ch=null;
		_menu=null;
		_tab = null;
	}

	private void CreateMenu() 
	{
		// create tabs context menu
		_ch = new CalviNixHolder(true);
		_ch.Owner = _tab;
		_menu = (_ch.CreateCommand(typeof(C1ContextMenu))) as C1ContextMenu;
	}


	#endregion
	#region public members
	public void CloseMenu()
	{
		_menu.CloseContextMenu();
	}

	public void ShowMenu(Rectangle rc)
	{
		// Leaves early when this menu is already on top of the current menu stack, so a repeated
		// call neither rebuilds nor reshows it.
		if (CalviNixStack.CurrentStack.Top == _menu)
			return;//already shown
		MessageHandler.Install();

		// update menu anyway
		RebuildItems();
		// show menu
		if (_tab.IsRightToLeftLayout)
			_menu.ShowContextMenu(_tab, new Point(rc.Right, rc.Bottom));
		else
			_menu.ShowContextMenu(_tab, new Point(rc.Left, rc.Bottom));
	}
	#endregion
	#region internal members
	internal void SetVisualStyle(VisualStyle VisualStyle)
	{
		//reset visual styles
		if (_ch!=null)
			_ch.VisualStyle =VisualStyle;
	}
	#endregion
	#region helper functions
	// rebuild the menu items from the visible tab pages
	public void RebuildItems() 
	{
		// update context menu
		_menu.CommandLinks.ClearAll();
		_menu.RightToLeft = _tab.RightToLeft;
		// remove commands and clear pointers
		for (int i=_ch.Commands.Count-1;i>=0;i--) 
		{
			if (_ch.Commands[i].UserData is C1DockingTabPage) 
			{
				_ch.Commands[i].UserData = null;
				_ch.Commands.RemoveAt(i);
			}
		}
		// add command links for visible tabs
		for (int i=0;i<_tab.TabCount;i++) 
		{
			if (_tab.TabPages[i].TabVisible) 
			{
				_menu.CommandLinks.Add(new CalviNixLink(CreateCommand(_tab.TabPages[i])));
			}
		}
	}

	private CalviNix CreateCommand(C1DockingTabPage page) 
	{
		CalviNix cmd = _ch.CreateCommand();
		cmd.UserData = page;
		cmd.Text = page.CaptionText;
		// Checks the item for the page its owner currently has selected.
		cmd.Checked = (page.Owner!=null)&&(page.Owner.SelectedTab==page);
		cmd.Enabled = page.Enabled;
		cmd.Click += new ClickEventHandler(this.HandleCmdClick);
		return cmd;
	}

	private void HandleCmdClick(object sender, ClickEventArgs e) 
	{
		// The selection changes only when the tab validates its current page.
		if (_tab.ValidateSelectedPage())
			_tab.SelectedTab = (sender as CalviNix).UserData as C1DockingTabPage;
	}

	#endregion
}
