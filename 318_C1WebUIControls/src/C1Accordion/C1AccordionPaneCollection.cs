using C1.Web.UI.Collections;

namespace C1.Web.UI.Controls.C1Accordion
{
	/// <summary>
	/// Represents a collection of <see cref="C1AccordionPane">C1AccordionPanes</see> in C1Accordion
	/// </summary>
	public class C1AccordionPaneCollection : C1ObservableItemCollection<C1Accordion, C1AccordionPane>
	{
		/// <summary>
		/// Version is incremented on every change so that cached views of the panes can tell they
		/// are out of date.
		/// </summary>
		internal ulong Version = 1ul;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1AccordionPaneCollection">C1AccordionPaneCollection</see> class.
		/// </summary>
		/// <param name="owner">The C1Accordion instance that hosts the collection. </param>
		public C1AccordionPaneCollection(C1Accordion owner)
            : base(owner)
        {
        }

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			Version++;
			ClearItems();
		}

		/// <summary>
		/// Adds a new <see cref="C1AccordionPane">C1AccordionPane</see> to the collection
		/// </summary>
		/// <param name="child"></param>
		public void Add( C1AccordionPane child )
		{
			// Null children are ignored silently instead of throwing.
			if ( child != null )
			{
				Insert( Count, child );
			}
		}

		/// <summary>
		/// Inserts a <see cref="C1AccordionPane">C1AccordionPane</see> to the specified position in the collection
		/// </summary>
		/// <param name="index">Index at which new element is to be added</param>
		/// <param name="child"></param>
		public void Insert( int index, C1AccordionPane child )
		{
			Version++;
			// The parent is assigned before insertion, so the pane's Outlook mode matches the
			// owner when it is added.
			child.SetParent( Owner );
			// An empty collection always inserts at position 0, whatever index is passed.
			if ( Count == 0 )
			{
				InsertItem( 0, child );
			}
			else
			{
				InsertItem( index, child );
			}
		}

		/// <summary>
		/// Removes specified <see cref="C1AccordionPane">C1AccordionPane</see> from the collection.
		/// </summary>
		/// <param name="child"></param>
		public void Remove( C1AccordionPane child )
		{
			// If the pane is not in the collection, IndexOf returns -1 and RemoveAt gets an
			// invalid index.
			RemoveAt( IndexOf( child ) );
		}

		/// <summary>
		/// Removes a <see cref="C1AccordionPane">C1AccordionPane</see> that's at given index from the collection.
		/// </summary>
		/// <param name="index">Index of the specified <see cref="C1AccordionPane">C1AccordionPane</see></param>
		public void RemoveAt( int index )
		{
			Version++;
			RemoveItem( index );
		}
	}
}
