/*
 * Adapts a command link to the menu provider interface used by the radial menu. Text and tooltip
 * come from the link, while name, image, checked and enabled state and the click action come from
 * its command. The constructor builds the whole child proxy tree at once by recursing into each
 * nested menu's links, so links added to a menu afterwards do not appear in an existing proxy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.CalviNix.RadialMenu
{
	internal class CommandLinkProxy : IMenuProvider
	{
		#region fields
		
		
		private CalviNixLink _link;
		private List<CommandLinkProxy> _items;
		#endregion

		#region ctor

		public CommandLinkProxy( CalviNixLink link )
		{
			_link = link;
			// Only a CalviNixMenu command yields children; for any other command the item list
			// stays null and the count is 0.
			CalviNixMenu menu = _link.Command as CalviNixMenu;
			if( menu != null )
			{
				_items = new List<CommandLinkProxy>( menu.CommandLinks.Count );
				foreach( CalviNixLink cl in menu.CommandLinks )
					_items.Add( new CommandLinkProxy( cl ) );
			}
		}

		#endregion
				
		/// <summary>
		/// Stays null until assigned from outside; the constructor does not set the children's
		/// Parent to this proxy.
		/// </summary>
		public IMenuProvider Parent
		{
			get;			
			set;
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

		public int ItemsCount
		{
			get 
			{
				if( _items == null )
					return 0;
				return _items.Count; 
			}
		}

		/// <summary>
		/// An out-of-range index, or a command without children, yields null instead of throwing.
		/// </summary>
		public IMenuProvider GetItem( int index )
		{
			if( _items == null || index < 0 || index >= _items.Count )
				return null;
			return _items[ index ];
		}

		public bool CanHandleClick
		{
			get { return ! _link.Command.IsParent; }
		}

		public void HandleClick()
		{
			_link.Command.PerformClick();
		}

		public XItemStyle MergeStyle( XItemStyle menuItemStyle )
		{
			return menuItemStyle;
		}

		public object UserItem
		{
			get { return _link; }
		}
	}
}
