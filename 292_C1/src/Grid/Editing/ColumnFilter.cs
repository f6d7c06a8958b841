/*
 * Holds a value filter and a list filter for one column; a value matches only when both accept it,
 * and the column is active when either reports active.
 */
using System;
using System.Collections.Generic;

namespace Grid.Editing
{
	internal class ColumnFilter : IFilterState
	{
		public ae ValueFilter
		{
			get { return valueFilter;}
			internal set { valueFilter = value; }
		}
		private ae valueFilter = new ae();
		
		public ListFilter ListFilter
		{
			get { return listFilter;}
			internal set { listFilter = value; }
		}
		private ListFilter listFilter = new ListFilter();

		public bool IsActive
		{
			get {return valueFilter.b() || listFilter.c();}
		}

		public bool ValueActive
		{
			get {return valueFilter.b();}
		}

		public bool ListActive
		{
			get {return listFilter.c();}
		}

		/// <summary>
		/// Replaces the value filter with a fresh instance but clears the list filter in place,
		/// keeping the same list filter object.
		/// </summary>
		public void Reset()
		{ valueFilter = new ae();
			listFilter.a();
		}

		void IFilterState.b()
		{Reset();
		}

		bool IFilterState.e()
		{return ListActive;
		}

        public bool Matches (object value)
		{return valueFilter.a(value) && listFilter.a(value);
		}

        public IFilterEditor CreateEditor()
		{return new C1.Win.C1TrueDBGrid.ColumnFilterEditor();
		}

        /// <summary>
        /// Only the value filter receives these values.
        /// </summary>
        public void ApplyValues (List<object> values)
		{ valueFilter.a(values);
		}

        public string FormatValue (string text, Type type)
		{return listFilter.a(text, type);
		}
	}
}
