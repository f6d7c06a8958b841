/*
 * Keeps items in a list sorted by their key values, so lookups, inserts and range searches are
 * binary searches. Public methods forward to private Core methods, which work on the inner list
 * through a lazily built KeyComparer that compares IKeyValueSource items and bare key arrays
 * alike. To find a particular item, the code first locates its key and then scans neighbours with
 * equal keys for the same reference. Neither the list order nor the cached comparer updates on its
 * own: Reindex moves an item whose keys changed, and RebuildComparer replaces the comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.C1DataExtender
{
	/// <summary>
	/// TItem supplies Values for ordering and SavedValues for the KeyComparerPKCore variant;
	/// subclasses supply the culture and case options through ComparisonInfo.
	/// </summary>
	internal abstract class KeyedObjectCollection<TItem> : ICollection<TItem>
		where TItem : class, IKeyValueSource
	{
		#region Range-based Operations

		/// <summary>
		/// Always inserts and returns the position; with duplicate keys the item lands at whichever
		/// equal-key slot the binary search hit.
		/// </summary>
		public int AddRow( TItem item )
		{
			return this.InsertRow( item, RowUniquenessEnum.AllowDuplicates );
		}

		public int InsertRow( TItem item, RowUniquenessEnum mode )
		{
			return this.AddCore( item, mode );
		}

		public void InsertRows(
			ICollection<TItem> collection,
			RowUniquenessEnum mode )
		{
			this.AddRangeCore( collection, mode );
		}

		public int RemoveItem( TItem item )
		{
			return this.RemoveCore( item );
		}

		public int IndexOfKey( object[] values )
		{
			return this.SearchByKey( values );
		}

		/// <summary>
		/// Passing zero or less as colCount makes the prefix length the number of leading non-null
		/// values.
		/// </summary>
		public int IndexOfKeyFromPosition( object[] values, int colCount )
		{
			return this.SearchRange(values, colCount, default(TItem));
		}

		/// <summary>
		/// Works like IndexOfKeyFromPosition, but if the hit is entry itself it moves to an
		/// equal-prefix neighbour, so the result points at another item that shares the prefix.
		/// </summary>
		public int IndexOfKeyWithItem( object[] values, int colCount, TItem entry )
		{
			return this.SearchRange(values, colCount, entry);
		}

		#endregion Range-based Operations

		#region Single-element Operations

		public bool Contains( TItem item )
		{
			return this.FindItemIndex( item ) >= 0;
		}

		public void Reindex( TItem item )
		{
			int indexUnused;
			this.ReindexItem( item, out indexUnused );
		}

		public virtual int ReindexItem( TItem item, out int oldIndex )
		{
			int index = this.ReindexCore(item, out oldIndex); // new position of updated entry
			return index;
		}

		#endregion Single-element Operations

		#region Collection States

		public void Clear()
		{
			this.ClearCore();
		}

		#endregion Collection States

		#region ICollection Members

		public int Count => this.CountCore;
		bool ICollection<TItem>.IsReadOnly => false;

		void ICollection<TItem>.Add( TItem item )
		{
			this.AddRow( item );
		}

		bool ICollection<TItem>.Remove( TItem item )
		{
			return this.RemoveItem( item ) >= 0;
		}

		/// <summary>
		/// Gets or sets the initial number of elements that the collection can contain.
		/// </summary>
		public int Capacity
		{
			get => this.CapacityCore;
			set => this.CapacityCore = value;
		}

		#endregion ICollection Members

		#region Internal Operations

		public int IndexOfItem(TItem item)
		{
			int index = this.FindItemIndex(item);
			return index;
		}

		public void RemoveAt( int index )
		{
			this.RemoveAtInternal( index );
		}

		public void CopyTo( TItem[] array, int arrayIndex )
		{
			this.CopyToCore( array, arrayIndex );
		}

		public TItem this[int index] => this.GetItem( index );

		public void SortItems()
		{
			this.SortCore();
		}

		/// <summary>
		/// The default comparer is cached and also fixes its compared length at the first
		/// comparison; replace it after ComparisonInfo changes or after the key arrays change
		/// length.
		/// </summary>
		public void RebuildComparer()
		{
			this.comparer = this.CreateDefaultComparer();
		}

		#endregion Internal Operations

		#region Protected-Virtual Support

		protected
			KeyComparer CreateDefaultComparer()
		{
			return this.CreateKeyComparer( 0 );
		}

		protected virtual
			KeyComparer CreateKeyComparer( int prefixLength )
		{
			return new KeyComparer( prefixLength, this.ComparisonInfo );
		}

		protected virtual
			object[] GetKeyValues( TItem item )
		{
			return item.Values;
		}

		protected virtual
			object[] GetPrimaryKeyValues( TItem item )
		{
			return item.SavedValues;
		}

		/// <summary>
		/// The generic enumerator walks a snapshot, so the collection may be changed inside
		/// foreach. The non-generic GetEnumerator below walks the live list and fails if the list
		/// changes.
		/// </summary>
		IEnumerator<TItem> IEnumerable<TItem>.GetEnumerator()
		{
			List<TItem> copy = new List<TItem>(this.innerList.Count);
			foreach(TItem item in this.innerList)
			{
				copy.Add( item );
			}
			return copy.GetEnumerator();
		}

		public IEnumerator GetEnumerator()
		{
			return this.GetEnumeratorCore();
		}

		protected IList InnerList => this.innerList;

		protected internal abstract CultureOptions ComparisonInfo { get; }

		#endregion Protected-Virtual Support

		#region Private

		private const int DefaultCapacity = 4;
		private readonly List<object> innerList;
		private KeyComparer comparer;
		
		/// <summary>
		/// A negative capacity selects DefaultCapacity, which is 4; the parameterless constructor
		/// passes -1 to get it.
		/// </summary>
		internal KeyedObjectCollection( int capacity )
		{
			if(capacity < 0)
			{
				capacity = DefaultCapacity;
			}
			this.innerList = new List<object>( capacity );
		}

		internal KeyedObjectCollection()
			: this( -1 ) // default capacity
		{
		}

		int CountCore => this.innerList.Count;

		int CapacityCore
		{
			get => this.innerList.Capacity;
			set => this.innerList.Capacity = value;
		}

		/// <summary>
		/// UniqueItem looks for this exact reference, and the other modes look up the key. Example
		/// with keys [1,3,5]: adding 4 gets ~2 from the search and is inserted at 2. Adding 3 with
		/// UniqueKey finds index 1 and returns ~1, which is -2, without inserting anything. With
		/// AllowDuplicates the 3 is inserted at 1, ahead of the existing equal key.
		/// </summary>
		int AddCore( TItem item, RowUniquenessEnum mode )
		{
			int index;
			if (mode == RowUniquenessEnum.UniqueItem)
			{
				index = this.FindItemIndex( item );
			}
			else
			{
				object[] keys = this.GetKeyValues( item );
				index = this.SearchByKey( keys );
			}

			if(index < 0)
			{
				index = ~index; // index of first element where comparison(element, item) > 0
			}
			else if (mode != RowUniquenessEnum.AllowDuplicates)
			{
				return ~index; // fail, when unique terms exist
			}

			this.InnerList.Insert( index, item );
			return index;
		}

		void AddRangeCore(
			ICollection<TItem> collection,
			RowUniquenessEnum mode )
		{
			if(collection.Count == 0)
			{
				return;
			}

			// Grows the inner list once up front instead of letting each insert reallocate it.
			this.CapacityCore += collection.Count; // optimization
			
			foreach(TItem item in collection)
			{
				this.AddCore( item, mode );
			}
		}

		/// <summary>
		/// The binary search lands on some item with an equal key, and the reference check then
		/// scans backward and forward through the run of equal keys. A result of zero or more is
		/// the item's position. A negative result is the bitwise complement of the slot where the
		/// scan stopped, which AddCore uses as an insertion point.
		/// </summary>
		protected int FindItemIndex( TItem item )
		{
			int index = this.innerList.BinarySearch( item, StandardComparer );
			if(index < 0)
			{
				return index;
			}

			if(ReferenceEquals(item, this.innerList[index]))
			{
				return index;
			}

			// look for any referentially equal element pointing up..
			if(this.GetForwardMatch( index - 1, item, false, out index) )
			{
				return index;
			}

			// look for any referentially equal element pointing down..
			if(this.GetForwardMatch(index + 1, item, true, out index))
			{
				return index;
			}

			// index now holds where the forward scan stopped: the first later item with a
			// different key, or Count.
			return ~index;
		}

		protected int SearchByKey( object[] values )
			=> this.innerList.BinarySearch( values, StandardComparer );

		/// <summary>
		/// Example: values {7, "a", null} with colCount 0 give a prefix of two columns, while empty
		/// or all-null leading values throw ArgumentException. BinarySearch returns any item with
		/// an equal prefix, not necessarily the first one.
		/// </summary>
		int SearchRange( // primary key range search
			object[] values,
			int colCount,
			TItem entry )
		{
			if(colCount <= 0)
			{
				colCount = 0;
				for(; colCount < values.Length && values[colCount] != null; ++colCount)
				{
					;
				}
				if(colCount == 0)
				{
					throw new ArgumentException();
				}
			}

			KeyComparer comparerLocal = this.CreateKeyComparer( colCount );
			int index = this.innerList.BinarySearch( values, comparerLocal );
			if(index >= 0 &&
				!ReferenceEquals( entry, null ))
			{
				TItem item = this.GetItem( index );
				if(ReferenceEquals(item, entry))
				{
					// Only the immediate neighbours are checked; when entry is alone in its
					// prefix, the result is ~(index + 1), a negative value.
					if(index > 0 &&
						comparerLocal.KeysEqual(item, this.GetItem(index - 1))) // match with preceding item
					{
						--index;
					}
					else if(index < this.CountCore - 1 &&
						comparerLocal.KeysEqual(item, this.GetItem(index + 1))) // match with following item
					{
						++index;
					}
					else
					{
						index = ~(index + 1); // no match
					}
				}
			}
			return index;
		}

		/// <summary>
		/// Removes the item from the slot where it was found, then searches again by its present
		/// key values and reinserts it there. oldIndex and the return value are -1 when the
		/// reference is not found.
		/// </summary>
		int ReindexCore( TItem item, out int oldIndex)
		{
            oldIndex = -1;
			int index = this.FindItemIndex(item);
			if (index < 0)
			{
				return -1;
			}
			oldIndex = index;

			this.RemoveAtInternal(index);

			object[] keys = this.GetKeyValues(item);
			int index2 = this.SearchByKey(keys);
			if (index2 < 0)
			{
				index2 = ~index2;
			}
			this.InnerList.Insert(index2, item);

			return index2;
		}

		int RemoveCore( TItem item )
		{
			int index = this.FindItemIndex(item);
			if(index >= 0)
			{
				this.RemoveAtInternal(index);
			}
			return index;
		}

		protected void RemoveAtInternal( int index )
		{
			this.innerList.RemoveAt(index);
		}

		TItem GetItem( int index )
		{
			return (TItem) this.innerList[index];
		}

		void ClearCore()
		{
			this.innerList.Clear();
		}

		IEnumerator GetEnumeratorCore()
		{
			return this.innerList.GetEnumerator();
		}

		void CopyToCore( TItem[] array, int arrayIndex )
		{
			this.innerList.CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// Scans from index in one direction while items compare equal to entry, and returns true
		/// at the first item that is entry itself. Otherwise it reports through forwardIndex the
		/// first unequal item, -1 or Count at the ends, or the start itself when the start is out
		/// of range.
		/// </summary>
		bool GetForwardMatch( int index, TItem entry, bool forward, out int forwardIndex )
		{
			int delta = forward ? 1 : -1;
			if(index < 0 || index >= CountCore)
			{
				forwardIndex = index;
				return false;
			}
			int limit = forward ? CountCore : -1;
			int iterator = index;
			while (iterator != limit)
			{
				if(ReferenceEquals(entry, this.innerList[iterator]))
				{
					forwardIndex = iterator;
					return true;
				}
				if(this.StandardComparer.Compare(entry, this.innerList[iterator]) != 0)
				{
					forwardIndex = iterator;
					return false;
				}
				iterator += delta;
			}
			forwardIndex = limit;
			return false;
		}

		void SortCore()
		{
			this.innerList.Sort( this.StandardComparer );
		}

		/// <summary>
		/// Built on first use and kept until RebuildComparer replaces it.
		/// </summary>
		protected KeyComparer StandardComparer
		{
			get
			{
				if(this.comparer == null)
				{
					this.comparer = this.CreateDefaultComparer();
				}
				return this.comparer;
			}
		}

		#endregion Private

		#region KeyComparer Class

		/// <summary>
		/// Compares two keyed items, a keyed item with a bare object[] key, or two key arrays,
		/// column by column up to a fixed length.
		/// </summary>
		internal class KeyComparer : IComparer<object>
		{
			private readonly int prefixLength;
			private readonly bool useFullLength; // i.e. ignore prefix length
			/// <summary>
			/// The number of columns compared. A full-length comparer leaves it at zero until the
			/// first Compare sets it from the first record's length; it then stays fixed until
			/// ResetKeyCount.
			/// </summary>
			private int partialLength;
			private readonly CultureOptions comparer;

			#region Construction

			public KeyComparer(
				int prefixLength,
				CultureOptions comparer )
			{
				if(comparer == null)
				{
					throw new ArgumentNullException();
				}

				this.prefixLength = prefixLength;
				this.partialLength = this.prefixLength;
				// A prefix of zero or less means that all columns are compared.
				this.useFullLength = (this.prefixLength <= 0);
				this.comparer = comparer;
			}

			public KeyComparer(
				CultureOptions comparer )
				: this( 0, comparer ) // full length
			{
			}

			#endregion Construction

			#region Methods

			public int Compare(
				object item0,
				object item1 )
			{
				object[] dataRecord0;
				object[] dataRecord1;

				IKeyValueSource item0AsKeyedObject = item0 as IKeyValueSource;
				IKeyValueSource item1AsKeyedObject = item1 as IKeyValueSource;
				dataRecord0 = item0AsKeyedObject != null ?
					this.ExtractKeys( item0AsKeyedObject ) :
					(object[]) item0;
				dataRecord1 = item1AsKeyedObject != null ?
					this.ExtractKeys( item1AsKeyedObject ) :
					(object[]) item1;
				//
				if(this.partialLength <= 0)
				{
					// Example: a full-length comparer first given three-value records compares
					// three columns from then on, while a comparer built with prefix 2 always
					// compares two.
					this.partialLength = (
						this.useFullLength ||
						this.prefixLength == 0 ?
							dataRecord0.Length : // full length comparison
							this.prefixLength);
				}
				// Columns are compared in order and the first difference decides, so earlier key
				// columns outrank later ones.
				for(int index = 0; index < this.partialLength; ++index)
				{
					int diff = this.CompareValues(
						dataRecord0[index], dataRecord1[index], index );
					if(diff != 0)
					{
						return diff; // mismatch
					}
				}
				return 0; // match
			}

			public bool KeysEqual(
				object item0,
				object item1 )
			{
				return this.Compare(item0, item1) == 0;
			}

			public int HashOf( object item )
			{
				return item.GetHashCode();
			}

			#endregion Methods

			#region Protected-Virtual Support

			protected CultureOptions ComparisonInfo => this.comparer;

			internal void ResetKeyCount()
			{
				this.partialLength = 0;
			}

			protected virtual
				object[] ExtractKeys( IKeyValueSource item )
			{
				return item.Values;
			}

			/// <summary>
			/// Null and DBNull sort before every other value and are equal to each other. Strings
			/// use String.Compare with ignoreCase set to !Flag in the configured culture, so Flag
			/// true means case-sensitive. Other values must implement IComparable against the other
			/// value's type.
			/// </summary>
			protected virtual
				int CompareValues(object item0, object item1, int index )
			{
				bool item0IsValid = !ReferenceEquals(item0, null) && !ReferenceEquals(item0, DBNull.Value);
				bool item1IsValid = !ReferenceEquals(item1, null) && !ReferenceEquals(item1, DBNull.Value);

				if(item0IsValid)
				{
					if(!item1IsValid)
					{
						return 1;
					}
					else if(item0.GetType() != typeof(string))
					{
						return ((IComparable) item0).CompareTo( item1 );
					}
					else
					{
						return String.Compare( // for string-case sensitivity
							(string)item0,
							(string)item1,
							!ComparisonInfo.Flag,
							ComparisonInfo.Culture );
					}
				}
				else if(item1IsValid)
				{
					return -1;
				}
				return 0;
			}

			#endregion Protected-Virtual Support

		}

		/// <summary>
		/// Orders items by their SavedValues instead of their Values.
		/// </summary>
		internal class KeyComparerPKCore : KeyComparer
		{
			public KeyComparerPKCore(
				int prefixLength,
				CultureOptions comparer )
				: base( prefixLength, comparer )
			{
			}

			public KeyComparerPKCore(
				CultureOptions comparer )
				: base( comparer )
			{
			}

			protected override object[] ExtractKeys( IKeyValueSource item )
			{
				return item.SavedValues;
			}
		}

		// KeyComparer Class
		#endregion

		#region RowUniquenessEnum Enumeration

		public enum RowUniquenessEnum { AllowDuplicates, UniqueItem, UniqueKey }

		// RowUniquenessEnum Enumeration
		#endregion
	}
}
