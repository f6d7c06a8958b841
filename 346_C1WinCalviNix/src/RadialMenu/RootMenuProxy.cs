/*
 * Presents the radial menu control itself as the top of the menu provider tree: it has no text,
 * tooltip, parent or click action, and its children come straight from the owner's item
 * collection.
 */
using System;
using System.Drawing;

namespace C1.Win.CalviNix.RadialMenu
{
	internal class RootMenuProxy : IMenuProvider
	{
		#region fields

		C1RadialMenu _owner;

		#endregion

		#region ctor

		public RootMenuProxy( C1RadialMenu owner )
		{
			_owner = owner;
		}

		#endregion

		#region IMenuProvider

		/// <summary>
		/// Uses the design-time site name when the owner is sited; otherwise empty.
		/// </summary>
		public string Name
		{
			get 
			{
				if( _owner == null )
					return String.Empty;
				if( _owner.Site != null )
					return _owner.Site.Name;
				return String.Empty;
			}
		}

		public string Text
		{
			get { return String.Empty; }
		}
				
		public string ToolTip
		{
			get { return String.Empty; }
		}

		public Image Image
		{
			get { return _owner.Image; }
		}

		public bool Checked
		{
			get { return false; }
		}

		public bool Enabled
		{
			get { return _owner.Enabled; }
		}

		public IMenuProvider Parent
		{
			get	{ return null; }			
			set	{}
		}

		public int ItemsCount
		{
			get { return _owner.Items.Count; }
		}

		/// <summary>
		/// Unlike the link proxy, the index goes to the owner's collection without a range check
		/// here.
		/// </summary>
		public IMenuProvider GetItem( int index )
		{
			return _owner.Items[ index ];
		}

		public bool CanHandleClick
		{
			get { return false; }
		}

		public void HandleClick()
		{ }

		public XItemStyle MergeStyle( XItemStyle menuItemStyle )
		{
			return null;
		}

		public object UserItem
		{
			get { return _owner; }
		}

		#endregion
	}
}
