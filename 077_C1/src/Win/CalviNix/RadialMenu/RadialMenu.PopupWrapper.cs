/*
 * Adapts a CalviNixLink to IRadialItem so the radial menu can treat links like its own items. The
 * constructor walks the link's command: when it is a CalviNixMenu, each of its links becomes a
 * child CommandLinkItem, built recursively, so the whole submenu tree exists once the top wrapper
 * is made. Most properties read straight through to the link or its command at call time, so they
 * reflect later changes to the command.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.CalviNix.RadialMenu
{
	/// <summary>
	/// Wraps one command link; when its command is a CalviNixMenu, the whole submenu is wrapped
	/// eagerly, one wrapper per link, recursively.
	/// </summary>
	internal class CommandLinkItem: IRadialItem
	{
		#region ** IRadialItem

		private CalviNixLink CmdLink;
		private List<CommandLinkItem> Items;
		private IRadialItem parentItem;

		//////////////////////////////////////////////////////////////////////////////////
		// Constructor /////////////////////////////////////////////////////////////////// 
		//////////////////////////////////////////////////////////////////////////////////
		public CommandLinkItem(CalviNixLink command)
		{
			CmdLink = command;

			// The as cast gives null for any other command type, leaving Items null, which Index
			// and ChildAt then read as having no children.
			CalviNixMenu cmdMenu = command.Command as CalviNixMenu;
			if (cmdMenu != null)
			{
				Items = new List<CommandLinkItem>(cmdMenu.CommandLinks.Count);
				foreach (CalviNixLink cL in cmdMenu.CommandLinks)
					Items.Add(new CommandLinkItem(cL));
			}				
		}

		/////////////////////////////////////////////////////////////////////////////////
		// Access /////////////////////////////////////////////////////////////////////// 
		/////////////////////////////////////////////////////////////////////////////////
		public IRadialItem Parent
		{
			get { return parentItem; }
			set { parentItem = value; }
		}

		public string SiteName
		{
			get { return this.CmdLink.Command.Name; }
		}

		public string Text
		{
			get { return CmdLink.Text; }
		}
		public string Caption
		{
			get { return CmdLink.ToolTipText; }
		}
		public System.Drawing.Image Image
		{
			get { return CmdLink.Command.Image; }
		}
		public bool Checked
		{
			get { return CmdLink.Command.Checked; }
		}
		public bool IsEnabled
		{
			get { return CmdLink.Command.Enabled; }
		}
		public int Index
		{ 
			// Child count: a submenu holding three links gives 3, while a plain command gives 0.
			get { return ((Items == null) ? 0 : Items.Count); }
		}
		public IRadialItem ChildAt(int sI)
		{
			// Negative or too-large indexes, and any index on a link without a submenu, return
			// null rather than throwing.
			return ((Items == null || sI <0 || sI >= Items.Count) ? null : Items[sI]); 
		}
		public bool IsVisible
		{
			get { return !CmdLink.Command.IsParent; }
		}
		public void Click()
		{
			CmdLink.Command.PerformClick();
		}
		public MenuItemStyle ApplyLayout(MenuItemStyle parentToCopy)
		{ 
			return parentToCopy; 
		}
		public object Source
		{
			get { return CmdLink; }
		}

		#endregion
	}
}
