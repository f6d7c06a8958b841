/*
 * Shows a docking tab's pages as a context menu. The constructor creates a private command holder
 * and its menu. Each ShowList rebuilds the menu from the visible pages and opens it below the
 * given rectangle. Clicking an entry selects its page once the owner validates the active page,
 * and Dispose releases the holder and menu.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class TabPageList : IDisposable
	{
		private C1DockingTab _owner;
		private CalviNixHolder _tabHolder;
		private C1ContextMenu _tabMenu;

		public TabPageList(C1DockingTab owner)
		{
			_owner = owner;
			Initialize();
		}

		void IDisposable.Dispose()
		{
			if (_tabHolder != null)
			{
				_tabHolder.Dispose();
			}
			if (_tabMenu != null)
			{
				_tabMenu.Dispose();
			}
			_tabHolder = null;
			_tabMenu = null;
			_owner = null;
		}

		private void Initialize()
		{
			_tabHolder = new CalviNixHolder(true);
			_tabHolder.Owner = _owner;
			_tabMenu = _tabHolder.CreateCommand(typeof(C1ContextMenu)) as C1ContextMenu;
		}

		public void CloseMenu()
		{
			_tabMenu.CloseContextMenu();
		}
		
		public void ShowList(Rectangle r)
		{	
			// Returns when this menu is already the topmost open menu, so a second request does
			// not reopen it.
			if (CalviNixStack.CurrentStack.Top == _tabMenu)
				return;
			RefreshTabList();
			// Opens at the rectangle's bottom right in right-to-left layout, and at its bottom
			// left otherwise.
			if (_owner.UseRightToLeft)
				_tabMenu.ShowContextMenu(_owner, new Point(r.Right, r.Bottom));
			else
				_tabMenu.ShowContextMenu(_owner, new Point(r.Left, r.Bottom));
		}

		internal void SetVisualStyle(VisualStyle visualStyle)
		{
			if (_tabHolder != null)
			{
				_tabHolder.VisualStyle = visualStyle;
			}
		}

		public void RefreshTabList()
		{
			_tabMenu.CommandLinks.ClearAll();
			_tabMenu.RightToLeft = _owner.RightToLeft;
			// Remove existing tab commands.
			for (int i = _tabHolder.Commands.Count - 1; i >= 0; i--)
			{
				// Walks backwards so RemoveAt does not shift commands not yet visited; only
				// commands tagged with a page are removed.
				if (_tabHolder.Commands[i].UserData is C1DockingTabPage)
				{
					_tabHolder.Commands[i].UserData = null;
					_tabHolder.Commands.RemoveAt(i);
				}
			}
			for (int i = 0; i < _owner.TabCount; i++)
			{
				if (_owner.TabPages[i].TabVisible)
					_tabMenu.CommandLinks.Add(new CalviNixLink(CreateTabCommand(_owner.TabPages[i])));
			}
		}

		private CalviNix CreateTabCommand(C1DockingTabPage page)
		{
			CalviNix cmd = _tabHolder.CreateCommand();
			cmd.UserData = page;
			cmd.Text = page.CaptionText;
			// The check mark shows the page currently selected in its owner.
			cmd.Checked = page.Owner != null && page.Owner.SelectedTab == page;
			cmd.Enabled = page.Enabled;
			cmd.Click += new ClickEventHandler(cmd_Click);
			return cmd;
		}

		private void cmd_Click(object sender, ClickEventArgs e)
		{
			if (_owner.ValidateActivePage())
				_owner.SelectedTab = ((CalviNix)sender).UserData as C1DockingTabPage;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			if (_tabMenu != null)
			{
				_tabMenu.ThemeChanged(theme);
			}
		}
	}
}
