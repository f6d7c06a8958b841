using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using System.Collections;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Calendar
{
	/// <summary>
	/// Represents a single day in the <see cref="C1Calendar"/> control.
	/// </summary>
	public class C1CalendarDay
	{
		/// <summary>
		/// Set only by C1CalendarDayCollection.OnInsertComplete; a day never inserted into a
		/// collection keeps null here, and Calendar and Template then yield null and an empty
		/// string.
		/// </summary>
		internal C1CalendarDayCollection _owner;
		private DateTime _date;
		private string _css = string.Empty;
		private string _templateID = string.Empty;

		/// <summary>
		/// Initializes a new instance of the C1CalendarDay class.
		/// </summary>
        public C1CalendarDay()
		{
			// Unlike the other constructor, this keeps the time of day, so Date can hold a
			// non-midnight value until it is set.
			_date = DateTime.Now;
		}


		/// <summary>
		/// Initializes a new instance of the C1CalendarDay class using specified calendar day and cascading style sheet class name.
		/// </summary>
		/// <param name="date">A <see cref="DateTime"/> specifying a calendar day for the <see cref="C1CalendarDay"/> control.</param>
		/// <param name="css">The name of the cascading style sheet class that renders the specified day.</param>
        public C1CalendarDay(DateTime date, string css)
            : this(date, css, null)
        { }


		/// <summary>
		/// Initializes a new instance of the C1CalendarDay class using specified calendar day, cascading style sheet class name and a custom day template ID.
		/// </summary>
		/// <param name="date">A <see cref="DateTime"/> specifying a calendar day for the <see cref="C1CalendarDay"/> control.</param>
		/// <param name="css">The name of the cascading style sheet class that renders the specified day.</param>
		/// <param name="templateID">The ID of the <see cref="C1CalendarDayTemplate"/> that define a day custom layout.</param>
        public C1CalendarDay(DateTime date, string css, string templateID)
		{
			// The time part is dropped so that date-equality lookups in the collection match
			// midnight values such as those the month view passes.
			_date = date.Date;
			_css = css;
			_templateID = templateID;
		}



        internal C1Calendar Calendar
        {
            get {
                if (_owner == null)
                    return null;
                return _owner._calendar;
            }
        }


        /// <summary>
		/// Gets or sets the calendar day.
		/// </summary>
		[C1Description("C1CalendarDay.Date")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
        [Json(true, true, null)]
		public DateTime Date
		{
			get
			{
				return _date;
			}
			set
			{
				// No truncation here, unlike the constructor, so a value with a time part will not
				// match a midnight date in IndexOf or the indexer.
				_date = value;
			}
		}


		/// <summary>
		/// Gets or sets the name of the cascading style sheet class that renders the day.
		/// </summary>
		[Json(true, true, "")]
		[C1Description("C1CalendarDay.ClassName")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string ClassName
		{
			get
			{
				return _css;
			}
			set
			{
				_css = value;
			}
		}


		/// <summary>
		/// Gets or sets a reference to other templates in the <see cref="C1.Web.UI.Controls.C1Calendar.C1Calendar"/> control.
		/// </summary>
		[C1Description("C1CalendarDay.TemplateID")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string TemplateID
		{
			get
			{
				return _templateID;
			}
			set
			{
				_templateID = value;
			}
		}

		/// <summary>
		/// The string result of evaluate the specific template.
		/// This property is for client side data binding.
		/// </summary>
		[Json(true, true, "")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string Template
		{
			get
			{
                // Every lookup step falls back to an empty string rather than throwing, because
                // this getter is read during client-side serialization.
                if (string.IsNullOrEmpty(TemplateID))
					return string.Empty;
				if (Calendar == null)
					return string.Empty;
                // The template collection indexer throws ArgumentException when no template has
                // this ID; the null check below covers only a found template without content.
                C1CalendarDayTemplate temp = Calendar.DayTemplates[TemplateID];
				if (temp == null || temp.Content == null)
					return string.Empty;

				// A fresh container is built on every read, so the template is instantiated and
				// data-bound again each time this property is serialized.
				C1CalendarTemplateContainer container = new C1CalendarTemplateContainer();
				temp.Content.InstantiateIn(container);
				// The ID is set after InstantiateIn and before DataBind, so the rendered markup
				// carries the template ID.
				container.ID = TemplateID;
				container.DataBind();

				return Calendar.GetTemplateString(container);
			}
		}
	}

	/// <summary>
	/// Represents a collection of <see cref="C1CalendarDay"/> objects.
	/// </summary>
	public class C1CalendarDayCollection : CollectionBase
	{
		internal C1Calendar _calendar;

		/// <summary>
		/// Initializes a new instance of the C1CalendarDayCollection class.
		/// </summary>
		public C1CalendarDayCollection(C1Calendar calendar)
		{
            _calendar = calendar;
		}


		/// <summary>
		/// Performs additional custom processes after inserting a new element into the <see cref="C1CalendarDayCollection"/> instance.
		/// </summary>		
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index..</param>
		protected override void OnInsertComplete(int index, Object value)
        {
			// Only inserts through List reach here; changes made on InnerList, as in Sort and
			// Reverse, do not pass through this hook.
			C1CalendarDay day = value as C1CalendarDay;
            if (day != null)
            {
    			// Links the day back to this collection so it can reach the calendar's templates;
    			// removal does not clear this link.
    			day._owner = this;
            }
		}


		/// <summary>
		/// Inserts a <see cref="C1CalendarDay"/> object into the <see cref="C1CalendarDayCollection"/>.
		/// </summary>
		/// <param name="day">A <see cref="C1CalendarDay"/> object specifying the day to insert into the collection.</param>
		/// <returns>The zero-based index at which the day has been added into the collection.</returns>
		public virtual int Add(C1CalendarDay day)
		{
			return List.Add(day);
		}


		/// <summary>
		/// Adds an array of day objects into the instance of <see cref="C1CalendarDayCollection"/>.
		/// </summary>
		/// <param name="days">An array of day objects to add into the collection.</param>
		public virtual void AddRange(C1CalendarDay[] days)
		{
			if(days == null)
				throw new ArgumentNullException();

			// An empty array is allowed and leaves the collection unchanged; only a null array
			// throws.
			if(days.Length == 0)
				return;
			for(int i = 0; i < days.Length; i++)
				List.Add(days[i]);
		}


		/// <summary>
		/// Removes all the <see cref="C1CalendarDay"/> objects from the <see cref="C1CalendarDayCollection"/>.
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}


		/// <summary>
		/// Returns a value indicationg whether the <see cref="C1CalendarDayCollection"/> contains the specified day object.
		/// </summary>
		/// <param name="day">The identifying day to locate in the Collection.</param>
		public virtual bool Contains(C1CalendarDay day)
		{
			return List.Contains(day);
		}


		/// <summary>
		/// Returns the zero-based index of the first occurrence of a day object in the collection.
		/// </summary>
		/// <param name="day">The day to locate in the collection. The value can be a string repesenting a date or a DateTime object.</param>
		/// <returns>The zero-based index of the first occurrence of the day within the entire collection, if found; otherwise, -1.</returns>
		public virtual int IndexOf(object day)
		{
			// The checks run in order: the day object by reference, then a date string, then a
			// DateTime, then a raw index.
			if(day is C1CalendarDay)
				return List.IndexOf(day);
			if(day is string)
			{
				// Parsing uses the current culture and throws FormatException for an unparsable
				// string; the parsed value keeps any time part, so only exact matches are found.
				DateTime d = DateTime.Parse((string)day);
				for(int i = 0; i < List.Count; i++)
				{
					if(((C1CalendarDay)List[i]).Date == d)
						return i;
				}
				return -1;
			}
			if(day is DateTime)
			{
				for(int i = 0; i < List.Count; i++)
				{
					// Exact DateTime equality, so a date with a time part never matches a day
					// stored at midnight.
					if(((C1CalendarDay)List[i]).Date == (DateTime)day)
						return i;
				}
				return -1;
			}
			if(!(day is int))
				throw new ArgumentException(C1Localizer.GetString("Invalid parameter type."));
			// An int is returned as given without a bounds check, so the indexer then fails on an
			// out-of-range number instead of returning null.
			return (int)day;
		}

		
		/// <summary>
		/// Inserts a day object into the <see cref="C1CalendarDayCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index where day should be inserted.</param>
		/// <param name="day">The <see cref="C1CalendarDay"/> object to insert.</param>
		public virtual void Insert(int index, C1CalendarDay day)
		{
			List.Insert(index, day);
		}


		/// <summary>
		/// Removes a specific day from the <see cref="C1CalendarDayCollection"/> instance.
		/// </summary>
		/// <param name="day">The day object to remove from the collection.</param>
		public virtual void Remove(C1CalendarDay day)
		{
			List.Remove(day);
		}

		
		/// <summary>
		/// Removes the element at the specified index from the instance of <see cref="C1CalendarDayCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to be removed.</param>
		public void RemoveAt(int index)
		{
			List.RemoveAt(index);
		}


		/// <summary>
		/// Removes a range of elements from the <see cref="C1CalendarDayCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		public virtual void RemoveRange(int index, int count)
		{
			// All three checks run before any removal, so a bad range leaves the collection
			// untouched.
			if(index < 0)
				throw new ArgumentOutOfRangeException("index", index, C1Localizer.GetString("Argument cannot be negative."));
			if(count < 0)
				throw new ArgumentOutOfRangeException("count", count, C1Localizer.GetString("Argument cannot be negative."));
			if(index + count > List.Count)
				throw new ArgumentException(C1Localizer.GetString("Arguments denote invalid range of elements."));
			
			if(count == 0)
				return;
			// Each removal shifts the later items down, so removing at the same index count times
			// deletes the whole range; for example index 2, count 3 removes the items originally
			// at 2, 3 and 4.
			for(int i = index; i < index + count; i++)
				List.RemoveAt(index);
		}


		/// <summary>
		/// Reverses the contents of the entire <see cref="C1CalendarDayCollection"/>.
		/// </summary>
		public virtual void Reverse()
		{
			this.InnerList.Reverse();
		}


		/// <summary>
		/// Sorts the elements in the entire <see cref="C1CalendarDayCollection"/> by date.
		/// </summary>
		public virtual void Sort()
		{
			// Orders the days by their Date values.
			this.InnerList.Sort(new DayDateComparer());
		}


		private class DayDateComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((C1CalendarDay)x).Date.CompareTo(((C1CalendarDay)y).Date);
			}
		}


		/// <summary>
		/// Sorts the items in the <see cref="C1CalendarDayCollection"/> using the specified comparer.
		/// </summary>
		/// <param name="comparer">Implementation of <see cref="IComparer"/> to compare items.</param>
		public virtual void Sort(IComparer comparer)
		{
			this.InnerList.Sort(comparer);
		}


		/// <summary>
		/// Copies the entire <see cref="C1CalendarDayCollection"/>into a new array.
		/// </summary>
		public virtual C1CalendarDay[] ToArray()
		{
			// The empty array only supplies the element type for InnerList.ToArray.
			C1CalendarDay[] arrRet = new C1CalendarDay[0];
			return (C1CalendarDay[])this.InnerList.ToArray(arrRet.GetType());
		}


		/// <summary>
		/// Gets or sets the day object by the day or its index in the <see cref="C1CalendarDayCollection"/>.
		/// </summary>
		public virtual C1CalendarDay this[object obj]
		{
			get
			{
				// A null key or an empty string returns null before IndexOf, which would otherwise
				// throw for null and fail to parse the empty string.
				if(obj == null || (obj is string && (string)obj == string.Empty))
					return null;
				int idx = IndexOf(obj);
				if(idx < 0)
                    return null;
				return (C1CalendarDay)this.List[idx];
			}
			set
			{
                // The setter skips the null and empty-string checks, so a null key throws here,
                // and an unknown date is ignored without adding anything.
                int idx = IndexOf(obj);
				if(idx < 0)
					return;
                  // Goes through List, so OnInsertComplete is not called and the new day's _owner
                  // stays unset.
                  this.List[idx] = value;
			}
		}
	}

	/// <summary>
	/// Represents an object used for presenting a custom calendar day in <see cref="C1Calendar"/> control.
	/// </summary>
	[ParseChildren(true)]
	[PersistChildren(false)]
	[ToolboxItem(false)]
	public class C1CalendarDayTemplate : Control
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1CalendarDayTemplate"/> class.
		/// </summary>
		public C1CalendarDayTemplate()
			: base()
		{
		}

        private ITemplate _template = null;
		/// <summary>
		/// Gets or sets the content of <see cref="C1CalendarDayTemplate"/>.
		/// </summary>
		[C1Description("C1CalendarDayTemplate.Content")]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateContainer(typeof(C1CalendarTemplateContainer))]
		[NotifyParentProperty(true)]
		virtual public  ITemplate Content
		{
			get
			{
                return _template;
			}
			set
			{
				_template = value;
			}
		}
	}

	/// <summary>
	/// Represents an <see cref="C1CalendarDayTemplate"/>object collection.
	/// </summary>
	[ToolboxItem(false)]
	public class C1CalendarDayTemplateCollection : CollectionBase 
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1CalendarDayTemplateCollection"/> class.
		/// </summary>
		public C1CalendarDayTemplateCollection()
			: base()
		{
		}

		/// <summary>
		/// Inserts a <see cref="C1CalendarDayTemplate"/> object into the <see cref="C1CalendarDayTemplateCollection"/>.
		/// </summary>
		/// <param name="temp"> A <see cref="C1CalendarDayTemplate"/> object to insert into the collection.</param>
		public void Add(C1CalendarDayTemplate temp)
		{
            List.Add(temp);
		}
		
		/// <summary>
		/// Adds an array of <see cref="C1CalendarDayTemplate"/> object into the instance of <see cref="C1CalendarDayTemplateCollection"/>.
		/// </summary>
		/// <param name="temps">An array of <see cref="C1CalendarDayTemplate"/> object to add into the collection.</param>
		public void AddRange(C1CalendarDayTemplate[] temps)
		{
			// A null array throws NullReferenceException here, unlike
			// C1CalendarDayCollection.AddRange.
			foreach(C1CalendarDayTemplate temp in temps)
                List.Add(temp);
		}
		
		/// <summary>
		/// Removes all <see cref="C1CalendarDayTemplate"/> objects from the <see cref="C1CalendarDayTemplateCollection"/>.
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}
		
		/// <summary>
		/// Returns a value indicationg whether the <see cref="C1CalendarDayTemplateCollection"/> contains the specified <see cref="C1CalendarDayTemplate"/> object.
		/// </summary>
		/// <param name="temp">The identifying <see cref="C1CalendarDayTemplate"/> object to locate in the instance of <see cref="C1CalendarDayTemplateCollection"/>.</param>
		public bool Contains(C1CalendarDayTemplate temp)
		{
			return List.IndexOf(temp) >= 0;
		}


		internal int IndexOf(object obj)
		{
			// An int is returned unchecked as an index; a string is matched against the control ID
			// with ordinal, case-sensitive equality.
			if(obj is int)
				return (int)obj;
			if (!(obj is string))
				throw new ArgumentException(C1Localizer.GetString("Only template ID can be as indexer."));
			for(int i = 0; i < List.Count; i++)
				if(((C1CalendarDayTemplate)List[i]).ID == obj.ToString())
					return i;
			return -1;
		}


		/// <summary>
		/// Removes a specific <see cref="C1CalendarDayTemplate"/> object from the <see cref="C1CalendarDayTemplateCollection"/> instance.
		/// </summary>
		/// <param name="temp">A <see cref="C1CalendarDayTemplate"/> object to remove from the collection.</param>
		public void Remove(C1CalendarDayTemplate temp)
		{
			List.Remove(temp);
		}

		
		/// <summary>
		/// Removes the element at the specified index from the instance of <see cref="C1CalendarDayTemplateCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to be removed.</param>
		public void RemoveAt(int index)
		{
			List.RemoveAt(index);
		}


		/// <summary>
		/// Gets the number of the template in the <see cref="C1CalendarDayTemplateCollection"/>.
		/// </summary>
		public int Count
		{
			get
			{
				return List.Count;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="C1CalendarDayTemplate"/> object by the template ID or its index in the <see cref="C1CalendarDayTemplateCollection"/>.
		/// </summary>
		public C1CalendarDayTemplate this[object obj] 
		{
			get
			{
				int idx = IndexOf(obj);
				// Unlike the day collection, an unknown template ID throws instead of returning
				// null, so callers must catch or be sure the ID exists.
				if(idx < 0)
					throw new ArgumentException(C1Localizer.GetString("Invalid Indexer."));
				return (C1CalendarDayTemplate)List[idx];
			}
			set
			{
				int idx = IndexOf(obj);
				if(idx < 0)
					throw new ArgumentException(C1Localizer.GetString("Invalid Indexer."));
                List[idx] = value;
			}
		}
	}

	/// <summary>
	/// Represents the container for templates in the <see cref="C1Calendar"/> control.
	/// </summary>
	[ToolboxItem(false)]
	public class C1CalendarTemplateContainer : Panel, INamingContainer 
	{
		/// <summary>
		/// Initializes a new instance of class <see cref="C1CalendarTemplateContainer"/>.
		/// </summary>
		public C1CalendarTemplateContainer()
			: base() 
		{
		}
	}
}
