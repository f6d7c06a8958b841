/*
 * Acts as the top node of a C1RadialMenu's item tree, exposing the menu itself through
 * IRadialItem. Its children come from the menu's Items collection, and most other members return
 * fixed values: no parent, no text or caption, not checked, not visible, and clicking does
 * nothing.
 */
using System;
using System.Drawing;
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.CalviNix.RadialMenu
{
	internal class RadialMenuRootItem: IRadialItem
	{
		#region ** IRadialItem 

		private C1RadialMenu _radMenu;

		//////////////////////////////////////////////////////////////////////////////////
		// Constructor /////////////////////////////////////////////////////////////////// 
		//////////////////////////////////////////////////////////////////////////////////
		public RadialMenuRootItem(C1RadialMenu radMenu)
		{
			_radMenu = radMenu;
		}	

		/////////////////////////////////////////////////////////////////////////////////
		// Access /////////////////////////////////////////////////////////////////////// 
		/////////////////////////////////////////////////////////////////////////////////

		public string SiteName
        {
            get
            {
                // Empty when no menu was given or when the menu has no designer site.
                return (_radMenu == null) ? string.Empty : ((_radMenu.Site != null) ? _radMenu.Site.Name 
						: string.Empty);
            }
        }

		public string Text
		{
			get { return string.Empty; }
		}
		public string Caption
		{
			get { return string.Empty; }
		}
		public System.Drawing.Image Image
		{
			get { return _radMenu.Image; }
		}
		public bool Checked
		{
			get { return false; }
		}
		public bool IsEnabled
		{
            get { return _radMenu.Enabled; }
		}

		public IRadialItem Parent
		{
			get { return null; }
			set
			{
				// no action - the <C1RadialMenu> is always root menu
			}
		}
		public int Index
		{ 
            // Reports how many items the menu holds, which sets the range of indexes ChildAt is
            // meant to receive.
            get { return _radMenu.Items.Count; }
		}
        public IRadialItem ChildAt(int sI)
		{
            // Unlike CommandLinkItem.ChildAt, there is no range check here; the index goes
            // straight to the menu's Items.
            return _radMenu.Items[sI];  
		}
		public bool IsVisible
		{
			get { return false; }
		}
		public void Click()
		{
			return; // no action for top level
		}
		public MenuItemStyle ApplyLayout(MenuItemStyle parentToCopy)
		{ 
			return null;	// menu not copyable to top level; return null no copying		
		}
		public object Source
		{
			get { return _radMenu; }
		}
		#endregion
	}
}
