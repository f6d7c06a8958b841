using System;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Util;
using System.ComponentModel.Design.Serialization;

using C1.FenleVel.Design;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a collection of the index entries (terms).
	/// </summary> 
	public class IndexEntryCollection : OwnedCollection
	{
		private IndexEntryCollection()
			: base()
		{
		}

		internal IndexEntryCollection(ICollectionOwner owner)
			:base(owner)
		{
		}

		//--------------------------------------------------------------------

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			// Every entry stored through the indexer gets its style initialized. A null value
			// fails the cast here.
			RenderIndex.LinkEntryStyles((IndexEntry)newValue);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			// Inserted entries, including those added with Add, get their style set up in the same
			// way.
			RenderIndex.LinkEntryStyles((IndexEntry)value);
		}
	
		//--------------------------------------------------------------------
		// internals

		protected internal override Type GetItemType()
		{
			return typeof (IndexEntry);
		}

		//--------------------------------------------------------------------
		// public methods

		/// <summary>
		/// Adds an index entry to the collection.
		/// </summary>
		/// <param name="item">An <see cref="IndexEntry"/> to add to the list.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add(IndexEntry item)
		{
			return AddInt(item);
		}

		/// <summary>
		/// Removes a index entry from the collection.
		/// </summary>
		/// <param name="item">A <see cref="IndexEntry"/> to remove from the collection.</param>
		public void Remove(IndexEntry item)
		{
			RemoveInt(item);
		}

		/// <summary>
		/// Inserts an index entry into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index to insert the item.</param>
		/// <param name="item">A <see cref="IndexEntry"/> object to insert to the collection.</param>
		public void Insert(int index, IndexEntry item)
		{
			InsertInt(index, item);
		}
		
		public IndexEntry this[int index]
		{
			get
			{
				return (IndexEntry)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
	}

	/// <summary>
	/// Represents a collection of the <see cref="Style"/>-s, which controlls the apperance of
	/// <see cref="IndexEntry"/> object inside a <see cref="RenderIndex"/> collection.
	/// </summary>
	public class IndexEntryStyles : OwnedCollection
	{
		private IndexEntryStyles()
			: base()
		{
		}

		internal IndexEntryStyles(ICollectionOwner owner)
			: base(owner)
		{
		}

		// (joined from 519's copy, IndexEntryStyles.cs: the style at a position, without adding levels)
		internal Style GetStyleAt(int index)
		{
			return (Style)GetByIndex(index);
		}

		/// <summary>
		/// Gets <see cref="RenderIndex"/> that contains <see cref="IndexEntryStyles"/>.
		/// </summary>
		public RenderIndex Owner
		{
			get
			{
				return (RenderIndex)base.Owner;
			}
		}

		/// <summary>
		/// Gets a style object in the collection by its index.
		/// </summary>
		public Style this[int index]
		{
			get
			{
				// index expanding
				while (index >= Count)
				{
					Style style = Style.CreateInlineStyle(Owner);
					// Each new level style inherits ambient properties from the owner's style.
					style.AmbientParent = Owner.Style;
					AddInt(style);
				}
				return (Style)this.InnerList[index];
			}
		}
	}
}
