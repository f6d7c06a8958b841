/*
 * Ordered list of render objects that also keeps a name lookup table, which bc builds the first
 * time a named item arrives. The insert, set, remove and clear hooks keep that table in step with
 * the list. Lookups by name go through the table, while be searches anchors depth first through
 * the children.
 */
using System; using System.Xml; 

namespace C1.FenleVelClient
{
		// Represents a collection of report items.
	internal class RenderObjectCollection : OwnedCollection, IRenderObjectContainer {
		
				/// <summary>
				/// Null until a named item is added. Empty or null names are never stored, and a
				/// duplicate name throws.
				/// </summary>
				private RenderObjectCollection.NameTable itemsByName;
		
				internal RenderObjectCollection()
		{
		}
		
				internal RenderObjectCollection( ICollectionOwner owner ) : 
				base(owner)
		{
		}
		
		/// <summary>
		/// Dropping the whole table is enough, because bc creates a new one on the next named
		/// insert.
		/// </summary>
		protected override void OnClearComplete()
		{
			itemsByName = null;
		}
		
		protected override void OnRemoveComplete( int index, object value )
		{
			base.OnRemoveComplete( index, value );
			if(  itemsByName != null  )
				itemsByName.Remove( ( (RenderObject)value ).Name );
		}
		
		/// <summary>
		/// Runs after OnSet, which has already registered the new item's name.
		/// </summary>
		protected override void OnSetComplete( int index, object oldValue, object newValue )
		{
			base.OnSetComplete( index, oldValue, newValue );
			if(  itemsByName != null  )
				itemsByName.Remove( ( (RenderObject)oldValue ).Name );
		}
		
		/// <summary>
		/// The new item's name is registered before the value is stored, so a name clash throws
		/// from bc.
		/// </summary>
		protected override void OnSet( int index, object oldValue, object newValue )
		{
			base.OnSet( index, oldValue, newValue );
			bc( (RenderObject)newValue, ( (RenderObject)newValue ).Name );
		}
		
		protected override void OnInsert( int index, object value )
		{
			base.OnInsert( index, value );
			bc( (RenderObject)value, ( (RenderObject)value ).Name );
		}
		
		protected override Type x()
		{
			return typeof(RenderObject);
		}
		
				/// <summary>
				/// Counts each item here plus whatever co returns for it. For example, two items
				/// whose co gives 3 and 0 yield (1+3) + (1+0) = 5.
				/// </summary>
				internal int ab()
		{
			int count;
			
			count = 0;
			foreach (RenderObject item in this)
				count += 1 + item.co();
			return count;
		}
		
				/// <summary>
				/// Throws before adding, so the table keeps the first item stored under that name.
				/// </summary>
				internal void bc( RenderObject item, string name )
		{
			if(  name == null || name.Length == 0  )
				return;
			
			if(  itemsByName == null  )
				itemsByName = new RenderObjectCollection.NameTable();
			
			if(  itemsByName.ContainsKey( name )  )
				throw new Exception(  string.Format( "Item with name [{0}] already exists.", name )  );
			
			itemsByName.Add( name, item );
		}
		
				public int bg( RenderObject item )
		{
			return t( item );
		}
		
				public void bh( RenderObject item )
		{
			u( item );
		}
		
				public void bi( int index, RenderObject item )
		{
			e( index, item );
		}
		
		/// <summary>
		/// Returns -1 for an empty name or when nothing named is stored. An unknown name gets a
		/// null item from the Hashtable, and the result is then whatever v returns for null.
		/// </summary>
		public int h( string name )
		{
			RenderObject item;
			
			if(  name == null || name.Length == 0 || itemsByName == null || itemsByName.Count == 0  )
				return -1;
			
			item = (RenderObject)itemsByName[ name ];
			return v( item );
		}
		
		/// <summary>
		/// Searches depth first: each item's own anchors are checked before its children, and the
		/// first match in list order wins. anchor is set to null when nothing is found.
		/// </summary>
		public RenderObject be( string anchorName, out C1Anchor anchor )
		{
			RenderObject found;
			
			foreach (RenderObject item in this)
			{
				if(  item.HasAnchors  )
				{
					anchor = item.Anchors.a( anchorName );
					if(  anchor != null  )
						return item;
				}
				
				if(  item.HasChildren  )
				{
					found = item.Children.be( anchorName, out anchor );
					if(  found != null  )
						return found;
				}
			}
			
			anchor = null;
			return null;
		}
		
				/// <summary>
				/// Returns null for an empty name, before any named item has been added, or for an
				/// unknown name.
				/// </summary>
				public RenderObject this[ string name ]
		{
			get {
				if(  name == null || name.Length == 0 || itemsByName == null  )
					return null;
				return (RenderObject)itemsByName[ name ];
			}
		}
		
				public RenderObject this[ int index ]
		{
			get {
				return (RenderObject)r( index );
			}
			set {
				f( index, value );
			}
		}
		
		RenderObject IRenderObjectContainer.RenderObject 
		{
			get {
				return Owner as RenderObject;
			}
		}
		int IRenderObjectContainer.RenderObjectCount 
		{
			get {
				return Count;
			}
		}
		int IRenderObjectContainer.dd( RenderObject item )
		{
			return v( item );
		}
		void IRenderObjectContainer.dd( RenderObject item, string name )
		{
			bc( item, name );
		}
		
		private class NameTable : System.Collections.Hashtable 
		{
			public NameTable()
			{
			}
		}
	}
}
