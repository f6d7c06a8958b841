/*
 * Builds a context menu with one entry per page of the owner tab and selects the page whose entry
 * is clicked. A private holder owned by the tab creates both the menu and the page commands. Each
 * ShowMenu call rebuilds the entries from the current pages, then shows the menu at the
 * bottom-left of the given rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix 
{
	/// <summary>
	/// Context menu that lists the pages of a docking tab.
	/// </summary>
	internal class TabContextMenuController 
	{
		private CalviNixHolder _holder;
		private C1ContextMenu _menu;
		private C1DockingTab _tabPage;

        public TabContextMenuController(C1DockingTab owner)
        {
            this._tabPage = owner;
            this.InitController();
        }

        private void InitController()
        {
            this._holder = new CalviNixHolder();
            this._holder.Owner = this._tabPage;
            this._menu = this._holder.CreateCommand(typeof(C1ContextMenu)) as C1ContextMenu;
        }

        public void ShowMenu(Rectangle rect)
        {
            this.RebuildCommandLinks();
            this._menu.ShowContextMenu(this._tabPage, new Point(rect.Left, rect.Bottom));
        }

        public void UpdateLookAndFeel()
        {
            // The tab style supplies a default look, but a holder found for the top-level control
            // overrides it. Sloping and Rounded share OfficeXP with VS2003, and any other style
            // leaves the look unchanged.
            switch (this._tabPage.TabStyle)
            {
                case TabStyleEnum.Classic:
                    this._holder.LookAndFeel = LookAndFeelEnum.Classic;
                    break;
                case TabStyleEnum.VS2003:
                    this._holder.LookAndFeel = LookAndFeelEnum.OfficeXP;
                    break;
                case TabStyleEnum.WindowsXP:
                    this._holder.LookAndFeel = LookAndFeelEnum.WindowsXP;
                    break;
                case TabStyleEnum.Sloping:
                case TabStyleEnum.Rounded:
                    this._holder.LookAndFeel = LookAndFeelEnum.OfficeXP;
                    break;
            }
            Control parent = ControlUtils.FindTopLevelControl(this._tabPage);
            if (parent != null)
            {
                CalviNixHolder parentHolder = CalviNixHolder.CommandHolderByForm(parent);
                if (parentHolder != null)
                {
                    this._holder.LookAndFeel = parentHolder.LookAndFeel;
                }
            }
        }

        public void RebuildCommandLinks()
        {
            this._menu.CommandLinks.ClearAll();
            this.UpdateLookAndFeel();
            // Walks backward so RemoveAt does not shift items not yet visited. Only commands
            // tagged with a page, the ones CreateCommandFromPage makes, are removed, and their
            // page reference is cleared first.
            for (int i = this._holder.Commands.Count - 1; i >= 0; i--)
            {
                if (this._holder.Commands[i].UserData is C1DockingTabPage)
                {
                    this._holder.Commands[i].UserData = null;
                    this._holder.Commands.RemoveAt(i);
                }
            }
            // Entries follow TabPages order, one for each page up to TabCount.
            for (int i = 0; i < this._tabPage.TabCount; i++)
            {
                this._menu.CommandLinks.Add(
                    new CalviNixLink(this.CreateCommandFromPage(this._tabPage.TabPages[i])));
            }
        }

        private CalviNix CreateCommandFromPage(C1DockingTabPage page)
        {
            CalviNix command = this._holder.CreateCommand();
            command.UserData = page;
            command.Text = page.CaptionText;
            command.Image = page.Image;
            // An entry is checked only when its page is the selected tab of its own parent tab; a
            // page with no parent tab is unchecked.
            command.Checked = (page.ParentTab != null && page.ParentTab.SelectedTab == page);
            command.Click += new ClickEventHandler(this.OnCommandClick);
            return command;
        }

        private void OnCommandClick(object sender, ClickEventArgs e)
        {
            // If the command's UserData is not a page, the as cast yields null and SelectedTab is
            // set to null.
            this._tabPage.SelectedTab = ((CalviNix)sender).UserData as C1DockingTabPage;
        }
	}
}
