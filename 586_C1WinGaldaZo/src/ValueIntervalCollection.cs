using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Collection of <see cref="C1.Win.GaldaZo.ValueInterval"/> objects.
	/// </summary>
	[ListBindable(false)]
	[Editor(typeof(C1.Win.GaldaZo.Design.GenericCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ValueIntervalCollection : CollectionBase
	{
		/// <summary>
		/// Every interval added here gets this owner and itemType, so all bounds share one type and
		/// culture.
		/// </summary>
		private EditableControl owner;
		private Type itemType;

		internal ValueIntervalCollection(EditableControl owner, Type itemType)
		{
			this.owner = owner;
			this.itemType = itemType;
		}

		/// <summary>
		///  Gets the <see cref="C1.Win.GaldaZo.ValueInterval"/> element at the specified index.
		/// </summary>
		public ValueInterval this[int index]
		{
			get	{ return (ValueInterval)List[index]; }
		}

		/// <summary>
		/// Adds the range of objects to the underlying ValueIntervalCollection.
		/// </summary>
		public void AddRange(ValueInterval[] value)
		{
			// Owners and types are set for every element before any is added, so a failed
			// conversion leaves the list unchanged.
			foreach (ValueInterval vi in value)
			{
				vi.SetOwner(owner);
				vi.DataType = itemType;
			}
			// InnerList skips the OnInsert hook, which is why owner and type are set explicitly
			// here.
			InnerList.AddRange(value);
		}

		/// <summary>
		/// Adds the <see cref="C1.Win.GaldaZo.ValueInterval"/> object to the underlying <see cref="C1.Win.GaldaZo.ValueIntervalCollection"/>.
		/// </summary>
		public void Add(ValueInterval vi)
		{
			vi.SetOwner(owner);
			vi.DataType = itemType;
			// Writing to InnerList bypasses OnInsert, so the property grid is not refreshed for
			// this path.
			InnerList.Add(vi);
		}
			
		/// <summary>
		/// Inserts the <see cref="C1.Win.GaldaZo.ValueInterval"/> object into the underlying <see cref="C1.Win.GaldaZo.ValueIntervalCollection"/>.
		/// </summary>
		public void Insert(int index, ValueInterval vi)
		{
			vi.SetOwner(owner);
			vi.DataType = itemType;
			InnerList.Insert(index, vi);
		}

		/// <summary>
		/// Sets the owner and data type of an inserted interval and refreshes the design-time property grid.
		/// </summary>
		/// <param name="index">The index at which the interval is inserted.</param>
		/// <param name="value">The inserted interval.</param>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			ValueInterval vi = (ValueInterval)value;
			vi.SetOwner(owner);
			vi.DataType = itemType;
			// PG is set only while the design-time collection editor is open, so runtime inserts
			// skip the refresh.
			if (C1.Win.GaldaZo.Design.GenericCollectionEditor.PG != null)
				C1.Win.GaldaZo.Design.GenericCollectionEditor.PG.Refresh();
		}

		/// <summary>
		/// Sets the owner and data type of an interval that replaces another one.
		/// </summary>
		/// <param name="index">The index of the replaced interval.</param>
		/// <param name="oldValue">The replaced interval.</param>
		/// <param name="newValue">The new interval.</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);
			ValueInterval vi = (ValueInterval)newValue;
			vi.SetOwner(owner);
			vi.DataType = itemType;
		}

		/// <summary>
		/// Changes a data type of the collection elements.
		/// </summary>
		internal void SetItemType(Type itemType)
		{
			this.itemType = itemType;
			// A conversion failure stops partway, leaving earlier intervals converted;
			// PostValidation.SetValueType catches this and swaps in a stored collection.
			foreach (ValueInterval vi in List) vi.DataType = itemType;
		}

		/// <summary>
		/// Determines whether an element is in the <see cref="C1.Win.GaldaZo.ValueIntervalCollection"/>.
		/// </summary>
		public bool Contains(ValueInterval vi)
		{
			return InnerList.Contains(vi);
		}

		/// <summary>
		/// Searches for the specified <see cref="C1.Win.GaldaZo.ValueInterval"/> and returns the index of its first occurrence in a <see cref="C1.Win.GaldaZo.ValueIntervalCollection"/>.
		/// </summary>
		public int IndexOf(ValueInterval vi)
		{
			return InnerList.IndexOf(vi);
		}

		/// <summary>
		/// Removes the first occurrence of a specific <see cref="C1.Win.GaldaZo.ValueInterval"/> object from the <see cref="C1.Win.GaldaZo.ValueIntervalCollection"/>.
		/// </summary>
		public void Remove(ValueInterval vi)
		{
			InnerList.Remove(vi);
		}

		/// <summary>
		/// Copies the elements of the <see cref="C1.Win.GaldaZo.ValueIntervalCollection"/> to an <see cref="Array"/>, starting at a particular <see cref="Array"/> index.
		/// </summary>
		public void CopyTo(ValueInterval[] array, int index)
		{
			InnerList.CopyTo(array, index);
		}
	}
}
