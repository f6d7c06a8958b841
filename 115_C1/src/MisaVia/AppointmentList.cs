using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a list of appointment objects.
	/// </summary>
	[Serializable]
	public class AppointmentList : Collection<Appointment>
	{
		[NonSerialized]
		static AppointmentComparer _comparer = AppointmentComparer.Default;
		/// <summary>
		/// Both comparers are ignored when serializing; a deserialized list takes the defaults again.
		/// </summary>
		[NonSerialized]
		AppointmentUniqueComparer _uniqueComparer = AppointmentUniqueComparer.Default;
		/// <summary>
		/// Parent's collection items.
		/// This is needed when list is sorted to be able to find corresponding items from collection.
		/// </summary>
		[NonSerialized]
		Collection<Appointment> _parentCollection;
		[NonSerialized]
		List<Appointment> _innerList;

		/// <summary>
		/// Must be built with the default Collection constructor, so Items is a List and can be
		/// sorted and searched in place.
		/// </summary>
		internal AppointmentList(AppointmentCollection owner)
		{
			_parentCollection = owner;
			_innerList = (List<Appointment>)this.Items;
		}
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			_innerList = (List<Appointment>)this.Items;
			_uniqueComparer = AppointmentUniqueComparer.Default;
		}
		internal Collection<Appointment> ParentCollection
		{
			get { return _parentCollection; }
			set { _parentCollection = value; }
		}
		/// <summary>
		/// Sorts the items of whole list.
		/// </summary>
		public void Sort()
		{
			_innerList.Sort(_comparer);
		}
		/// <summary>
		/// Sorts the items of whole list using the specified <see cref="Comparison{T}"/>.
		/// </summary>
		/// <param name="comparison">The <see cref="Comparison{T}"/> 
		/// to use when comparing items.</param>
		public void Sort(Comparison<Appointment> comparison)
		{
			_innerList.Sort(comparison);
		}
		/// <summary>
		/// Sorts the items of whole list using the specified <see cref="IComparer{T}"/>.
		/// </summary>
		/// <param name="comparer">The <see cref="IComparer{T}"/> implementation to use when comparing items.</param>
		public void Sort(IComparer<Appointment> comparer)
		{
			_innerList.Sort(comparer ?? _comparer);
		}

		/// <summary>
		/// Sorts range of items using the specified comparer.
		/// </summary>
		/// <param name="index">The index of range to sort.</param>
		/// <param name="count">The count of items in range to sort.</param>
		/// <param name="comparer">The  <see cref="IComparer{T}"/> implementation to use when comparing items.</param>
		public void Sort(int index, int count, IComparer<Appointment> comparer)
		{
			_innerList.Sort(index, count, comparer ?? _comparer);
		}
		internal AppointmentList Clone()
		{
			// The clone shares the same appointment objects, not copies of them.
			AppointmentList cloned = new AppointmentList((AppointmentCollection)_parentCollection);
			for (int i = 0; i < Count; ++i)
			{
				cloned.Add(this.Items[i]);
			}
			return cloned;
		}
		#region InternalMethods

		/// <summary>
		/// Restores the hash order that InsertAppointment's binary search relies on; sorting by
		/// start time breaks it.
		/// </summary>
		internal void SortInternal()
		{
			_innerList.Sort(this._uniqueComparer);
		}

		/// <summary>
		/// Inserts in hash order and skips an appointment already present by hash, so each instance
		/// appears at most once.
		/// </summary>
		internal void InsertAppointment(Appointment app)
		{
			int index = _innerList.BinarySearch(app, this._uniqueComparer);
			if (index < 0)
			{
				index = ~index;
				_innerList.Insert(index, app);
			}
		}
		#endregion
	}
}
