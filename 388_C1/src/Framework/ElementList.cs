using System;
using System.Collections;

namespace C1.Framework
{
	/// <summary>
	/// Defines a strongly-typed collection of Element objects.
	/// </summary>
	internal class ElementList : ArrayList
	{
		// the element that owns this collection.
		private Element _owner;

        /// <summary>
		/// Creates a new instance of the ElementList class.
		/// </summary>
		/// <param name="owner">The element that owns this collection.</param>
        internal ElementList(Element owner)
		{
			_owner = owner;
		}

        /// <summary>
        /// Gets the element that owns this collection.
        /// </summary>
        public Element Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Offsets the position of some member elements by a certain amount.
        /// </summary>
        /// <param name="x">Amount to offset element position horizontally.</param>
        /// <param name="y">Amount to offset element position vertically.</param>
        public void Offset(int x, int y)
        {
            // offset all children
            Offset(x, y, 0, this.Count);
        }

        /// <summary>
		/// Offsets the position of a range of member elements by a certain amount.
		/// </summary>
		/// <param name="x">Amount to offset element position horizontally.</param>
		/// <param name="y">Amount to offset element position vertically.</param>
		/// <param name="first">Zero-based index of the first element to offset.</param>
		/// <param name="count">Count of elements to offset.</param>
        public void Offset(int x, int y, int first, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // This does not check bounds. The range first to first plus count must lie inside
                // the list.
                Element c = this[first + i];
                c.Offset(x, y);
            }
        }

		/// <summary>
		/// Called when this collection object (or any of its descendants) changes.
		/// </summary>
        protected virtual void OnListChanged()
		{
			// invalidate owner style.
            _owner.SetDirty();
		}

		#region Reguls Arraylist

        /// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		public new Element this[int index]
		{
			get
			{
				return (Element)base[index];
			}
			set
			{
				// Replacing an element detaches the old one before the new one gets the owner as
				// its parent. Assigning the same element does nothing.
				Element e = (Element)base[index];
				if (value != e)
				{
					if (e != null)
					{
						// remove from old parent.
						e.SetParent(null);
					}
					base[index] = value;
					if (value != null)
					{
						// set new parent.
						value.SetParent(_owner);
					}

					// dirty!
					OnListChanged();
				}
			}
		}

		/// <summary>
		/// Adds an element to the end of this collection.
		/// </summary>
		/// <param name="value">The Element to be added to the end of the collection.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public override int Add(object value)
		{
			// All additions go through Insert, so parent links and dirty marking happen in one
			// place.
			int p = this.Count;
			Insert(p, value);
			return p;
		}

		/// <summary>
		/// Inserts an Element into a specific location in the collection.
		/// </summary>
		/// <param name="index">The zero-based index location where the element is to be inserted.</param>
		/// <param name="value">The element to insert.</param>
		public override void Insert(int index, object value)
		{
			Element e = (Element)value;
			if (e != null)
			{
				e.SetParent(_owner);
			}
			base.Insert(index, e);
			OnListChanged();
		}

		/// <summary>
		/// Inserts the elements of a collection into the ElementList at the specified zero-based index location.
		/// </summary>
		/// <param name="index">The zero-based index location at which to insert the elements.</param>
		/// <param name="c">The collection whose elements will be inserted into the collection.</param>
		public override void InsertRange(int index, ICollection c)
		{
			// Each element in the range gets its parent set before the range is inserted. A null
			// entry is allowed and keeps no parent.
			foreach (Element e in c)
			{
				if (e != null)
				{
					e.SetParent(_owner);
				}
			}
			base.InsertRange(index, c);
			OnListChanged();
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		public override void RemoveAt(int index)
		{
			// An element at the index that is null causes an exception here.
			this[index].SetParent(null);
			base.RemoveAt(index);
			OnListChanged();
		}

		/// <summary>
		/// Removes a range of elements from the ElementList.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		public override void RemoveRange(int index, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// The same index is removed each time, because the later elements shift down after
				// each removal.
				this.RemoveAt(index);
			}
		}

		/// <summary>
		/// Reverses the order of the elements in the specified range.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range to reverse.</param>
		/// <param name="count">The number of elements in the range to reverse.</param>
		public override void Reverse(int index, int count)
		{
			base.Reverse(index, count);
			OnListChanged();
		}

		/// <summary>
		/// Reverses the order of the elements in the ElementList.
		/// </summary>
		/// <remarks>
		/// This method (or another overloaded version)
		/// is provided by the <see cref="System.Collections.ArrayList"/> class.
		/// </remarks>
		/// <seealso cref="System.Collections.ArrayList">System.Collections.ArrayList class</seealso>
		public override void Reverse()
		{
			base.Reverse();
			OnListChanged();
		}

		/// <summary>
		/// Removes all elements from the ElementList.
		/// </summary>
		public override void Clear()
		{
			// Every member is detached before the list is emptied. A null member causes an
			// exception.
			foreach (Element e in this)
			{
				e.SetParent(null);
			}
			base.Clear();
			OnListChanged();
		}
		#endregion

		#region Object Model
        /// <summary>
		/// Gets or sets the last element in the collection.
		/// </summary>
        public Element Last
        {
            get
            {
                if (this.Count > 0)
                {
                    return this[this.Count - 1];
                }
                else
                {
                    return null;
                }
            }

            set
            {
                // Setting Last on an empty list throws an out-of-range exception.
                this[this.Count - 1] = value;
            }
        }
		#endregion
		// end of class ElementList
	}
}
