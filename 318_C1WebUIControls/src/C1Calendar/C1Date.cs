using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Web.UI;
using System.Drawing.Design;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Calendar
{
	/// <summary>
	/// Represents a <see cref="DateTime"/> class that implements <see cref="IComparable"/>.
	/// This class is for <see cref="C1DateCollection"/> to use.
	/// </summary>
	public class C1Date : IComparable
	{
		private DateTime _date;
		/// <summary>
		/// Initializes a new instance of <see cref="C1Date"/> class
		/// with current date.
		/// </summary>
		public C1Date()
			: this(DateTime.Now)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="C1Date"/> class
		/// with the specified date.
		/// </summary>
		/// <param name="date">The date.</param>
        public C1Date(DateTime date)
            : this(date.Year, date.Month, date.Day)
        {
        }
		/// <summary>
		/// Initializes a new instance of <see cref="C1Date"/> class.
		/// </summary>
		/// <param name="year">The year.</param>
		/// <param name="month">The month.</param>
		/// <param name="day">The day.</param>
		public C1Date(int year, int month, int day)
		{
			// Any time part is dropped, so all stored dates are at midnight.
			_date = new DateTime(year, month, day);
		}
		/// <summary>
		/// Gets or sets the date.
		/// </summary>
		[Json(true, true, null)]
		[C1Description("C1Date.Date")]
		public DateTime Date
		{
			get
			{
				return _date;
			}
			set
			{
				// Truncated to the date here as in the constructor, keeping the midnight
				// invariant.
				_date = value.Date;
			}
		}



		int IComparable.CompareTo(object obj)
		{
			C1Date d = obj as C1Date;
			// A null or non-C1Date object sorts after this one, which is not symmetric if such
			// objects are mixed into one list.
			if(d == null)
				return -1;
			return Date.CompareTo(d.Date);
		}
	}


	/// <summary>
	/// Represents a collection of <see cref="C1Date"/>.
	/// </summary>
	public class C1DateCollection : CollectionBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="C1DateCollection"/> class.
		/// </summary>
		public C1DateCollection()
		{
		}

		/// <summary>
		/// Adds a <see cref="DateTime"/> into the collection.
		/// </summary>
		/// <param name="date">The date to add a new item to collection.</param>
		/// <returns>The index of the added item.</returns>
		public virtual int Add(DateTime date)
		{
			return List.Add(new C1Date(date));
		}



		/// <summary>
		/// Adds a <see cref="C1Date"/> into the collection.
		/// </summary>
		/// <param name="date">The <see cref="C1Date"/> object to add a new item to collection.</param>
		/// <returns>The index of the added item.</returns>
		public virtual int Add(C1Date date)
		{
			return List.Add(date);
		}

		/// <summary>
		/// Adds a range of <see cref="C1Date"/> into the collection.
		/// </summary>
		/// <param name="dates">the <see cref="C1Date"/> array to add.</param>
		public virtual void AddRange(C1Date[] dates)
		{
			// A null array throws NullReferenceException; null elements are added as they are.
			for(int i = 0; i < dates.Length; i++)
				List.Add(dates[i]);
		}

		/// <summary>
		/// Adds all the date from star to end.
		/// </summary>
		/// <param name="start">The start date.</param>
		/// <param name="end">The end date.</param>
		public virtual void AddRange(DateTime start, DateTime end)
		{
			DateTime d;
			// Arguments given in reverse order are swapped, so the range is the same either way.
			if(end < start)
			{
				d = end;
				end = start;
				start = d;
			}
			DateTime date = start.Date;
			// The end date is included: from 1 March to 4 March adds 1, 2, 3 and 4 March; equal start
			// and end add that one day.
			while(date <= end.Date)
			{
				Add(new C1Date(date));
				date = date.AddDays(1);
			}
		}

		/// <summary>
		/// Clears all the elements of the collection.
		/// It is empty after the operation.
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}
		/// <summary>
		/// Clones the collection.
		/// the value of each element is clone by reference.
		/// </summary>
		public virtual C1DateCollection Clone()
		{
			C1DateCollection c = new C1DateCollection();
			for(int i = 0; i < List.Count; i++)
				c.List.Add(List[i]);
			return c;
		}
		/// <summary>
		/// Determines whether a specific value is in the collection.
		/// </summary>
		/// <param name="date">The specified date</param>
		public bool Contains(DateTime date)
		{
			for(int i=0;i<List.Count;i++)
			{
				// Stored dates are at midnight, so a DateTime with a time part never matches.
				if(((C1Date)List[i]).Date == date)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether a specific value is in the collection
		/// </summary>
		/// <param name="date">The specified date</param>
		public bool Contains(C1Date date)
		{
			// A null argument throws NullReferenceException here; matching is by value, not by
			// reference.
			DateTime td = date.Date;
			for(int i = 0; i < List.Count; i++)
			{
				if(((C1Date)List[i]).Date == td)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Gets the index of specified date.
		/// </summary>
		/// <param name="date">the specified date.</param>
		public int IndexOf(DateTime date)
		{
			for(int i = 0; i < List.Count; i++)
			{
				if(((C1Date)List[i]).Date == date)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Gets the index of specified date.
		/// </summary>
		/// <param name="date">the specified date.</param>
		public int IndexOf(object date)
		{
			DateTime td = DateTime.MinValue;
			// An int is returned as an index without a bounds check.
			if(date is int)
				return (int)date;
			if(date is C1Date)
				td = ((C1Date)date).Date;
			else if(date is string)
				td = DateTime.Parse((string)date);
			else if(date is DateTime)
				td = (DateTime)date;
			// Types other than those above leave td at MinValue and throw; DateTime.MinValue
			// itself, passed in any form, is also rejected.
			if(td == DateTime.MinValue)
				throw new ArgumentException(C1Localizer.GetString("Invalid parameter"));
			for(int i = 0; i < List.Count; i++)
			{
				if(((C1Date)List[i]).Date == td)
					return i;
			}
			return (-1);
		}
		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index">The specified index.</param>
		/// <param name="date">The <see cref="C1Date"/> object to insert.</param>
		public virtual void Insert(int index, C1Date date)
		{
			List.Insert(index, date);
		}



		/// <summary>
		/// Removes the specified item from the collection .
		/// </summary>
		/// <param name="date">The specfied item.</param>
		public virtual void Remove(C1Date date)
		{
			List.Remove(date);
		}

		/// <summary>
		/// Removes the element at the specified index from the collection.
		/// </summary>
		public void RemoveAt(int index)
		{
			List.RemoveAt(index);
		}
		/// <summary>
		/// Sorts the elements inside the collection.
		/// </summary>
		public virtual void Sort()
		{
			InnerList.Sort();
		}

		/// <summary>
		/// Sorts the elements inside the collection using the specified comparer.
		/// </summary>
		/// <param name="comparer">The implementation of <see cref="IComparer"/> interface.</param>
		public virtual void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}
		/// <summary>
		/// Copies the elements inside the collection to a <see cref="DateTime"/> array.
		/// </summary>
		public virtual DateTime[] ToArray()
		{
			// The preallocated array only carries the element type; ToArray returns a new one.
			C1Date[] cd = new C1Date[InnerList.Count];
			cd = (C1Date[])InnerList.ToArray(cd.GetType());

			DateTime[] d = new DateTime[cd.Length];
			for(int i = 0; i < cd.Length; i++)
				d[i] = cd[i].Date;
			return d;
		}

		/// <summary>
		/// Gets/sets the <see cref="C1Date"/> element at specified index or the date inside the collection.
		/// </summary>
		public virtual C1Date this[object obj]
		{
			get
			{
				// Null and empty-string keys return null before IndexOf, which would throw for
				// either.
				if(obj == null || (obj is string && (string)obj == string.Empty))
					return null;
				int idx = IndexOf(obj);
				if(idx < 0)
					return null;
				return (C1Date)List[idx];
			}
			set
			{
				// Setter lacks the getter's null check, so a null key throws, and an unmatched
				// date is ignored rather than added.
				int idx = IndexOf(obj);
				if(idx < 0)
					return;
				List[idx] = value;
			}
		}
	}
}
