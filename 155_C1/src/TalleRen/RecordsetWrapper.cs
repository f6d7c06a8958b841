using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using C1.FenleVel;
using System.Collections;
using C1.FenleVel.Localization;

namespace C1.TalleRen
{
	/////////////////////////////////////////////////////////////////////////////
	// RecordsetWrapper

	// wraps an object of some sort into an ADO recordset.
	// this is used to slice and dice data source objects, and
	// to wrap enumerators when no other alternative is available.
	internal class RecordsetWrapper
		:ITalleRenRecordset, IListSource
	{
		/// <summary>
		/// Zero-based index of the current record. It equals the record count at EOF, and MoveNext
		/// never pushes it past that.
		/// </summary>
		int		_cursor = 0;		// Current record in recordset
		/// <summary>
		/// Zero or less means no limit. A positive value caps GetRecordCount, so with 500 rows and
		/// a limit of 100, EOF is reached after 100 records.
		/// </summary>
		int		_maxRecords;
		string[]	_names;		// field names
		Type[]		_types;		//	field types
		object		_dataSource;	// Reference to a datatable or dataview object

		//We want to use the IBindingList interface to get the number of records and the value of a specific record becuase it is more efficient.
		//IBindingList is an interface typical of ADO objects such as DataView but it's common to implement it in custom objects.
		//But we wan to support custom data sources that don't implement IBindingList too, such as filestreams, sockets or a "sea of objects".
		//Therefore, we provide an alternative implementation that use Enumerator objects and Reflections to get the required info.
		IBindingList _bindingList; // if not null, IBindingList properties may be used.
		/// <summary>
		/// Set only when the binding list also implements ITypedList. When it is null, field values
		/// are read by reflection.
		/// </summary>
		PropertyDescriptorCollection _props;
		IEnumerable _enumerable; // if not null, _enumerable.GetEnumerator() is used instead of BindingList methods
		IEnumerator _enumerator; // if not null, IEnumerator methods will be used
		/// <summary>
		/// Counted once in the constructor, because an enumerator cannot report its length without
		/// being consumed.
		/// </summary>
		int _enumerableRecordCount;


		// initialize recordset based on collection of objects
		internal RecordsetWrapper(object dataSource, string recordSource, int maxRecords)
		{
			_maxRecords = maxRecords;
			// handle most commonly used case first
			if (dataSource is DataTable)
			{
				// A DataTable is wrapped in a new DataView, so sorting and filtering act on the
				// view rather than the table itself.
				dataSource = new DataView((DataTable)dataSource);
			}

			// dataSource may be a list, need to get enumerator

            if (dataSource is IListSource)
            {
                ITypedList typedList = (dataSource as IListSource).GetList() as ITypedList;
                if (typedList == null)
                {
                    throw new DataAccessException(Strings.TalleRenStrings.DataSourceError.ITypedListNotImplemented);
                }

                BindingContext bindingContext = new BindingContext();
                // The CurrencyManager resolves recordSource as a member of the list, which is how
                // one table is picked from a multi-table source.
                CurrencyManager cm = bindingContext[typedList, recordSource] as CurrencyManager;

                if (cm == null)
                {
                    throw new DataAccessException(Strings.TalleRenStrings.DataSourceError.NoData);
                }
                dataSource = cm.List;
            }

			// get IBindingList if possible
			_bindingList = dataSource as IBindingList;
			if (_bindingList != null)
			{
				// got it, save ref to datasource
				// (don't use bindinglist, may sort it!)
				_dataSource = dataSource;

				// prepare field names
				ITypedList typedList = dataSource as ITypedList;
				if (typedList != null)
				{
					_props = typedList.GetItemProperties(null);
					_names = Array.CreateInstance(typeof(string), _props.Count) as string[]; // 'new string[N]' is slow!
					_types = Array.CreateInstance(typeof(Type), _props.Count) as Type[]; // 'new Type[N]' is slow!
					for (int i = 0; i < _props.Count; i++)
					{
						_names[i] = _props[i].Name;
						_types[i] = _props[i].PropertyType;
					}
				}
				else
				{
					// no ADO data, but we'll use reflection and get props from 1st item
					GetProperties(_bindingList.Count > 0 ? _bindingList[0] : null);
				}

				return;
			}


			// got an IEnumerable collection, use enumerator
			_enumerable = dataSource as IEnumerable;
			if (_enumerable == null)
			{
				// don't use directly a enumerator as datasource
				// use GetEnumerator() as RecordCount isn't valid after MovNext() (enumerator has been consumed)
				_enumerator = dataSource as IEnumerator;
			}

			// calc enumerable count and field names
			if ((_enumerable != null) || (_enumerator != null))
			{
				// Counting consumes this enumerator, so ResetEnumerator has to run before any
				// record is read.
				IEnumerator enu = _enumerator == null? _enumerable.GetEnumerator(): _enumerator;

				// count records
				_enumerableRecordCount = 0;
				object first = null;
				while (enu.MoveNext())
				{
					// The field layout is taken from the first item. An item of a different type
					// that comes later gives values by index against its own property order.
					if (first == null)
					{
						first = enu.Current;
					}
					++_enumerableRecordCount;
				}

				// reset iteration
				ResetEnumerator();

				// get field names from first item
				GetProperties(first);

				return;
			}

			// not data
			throw new DataAccessException(string.Format(Strings.TalleRenStrings.DataSource.ObjectCannotUsed, dataSource.ToString()));
		}

		private void ResetEnumerator()
		{
			// A fresh enumerator is always obtained from the enumerable. Reset is used only for a
			// bare enumerator, and may throw if that enumerator does not support it.
			if (_enumerable != null) // IEnumerable has no Reset() and Current is not valid until 1st MoveNext()
			{
				_enumerator = _enumerable.GetEnumerator();
			}
			else if (_enumerator != null)
			{
				_enumerator.Reset();
			}
			// Advances onto the first record so that Current matches a cursor of 0. Callers repeat
			// MoveNext once per position after this.
			_enumerator.MoveNext();
		}

		/// <summary>Replays the enumerator from the start so that Current matches record _cursor.</summary>
		private void MoveEnumeratorToCursor()
		{
			ResetEnumerator();
			// The enumerator was already advanced once by ResetEnumerator, so _cursor
			// further moves bring it onto record _cursor.
			for (int i = 0; i < _cursor; i++)
			{
				_enumerator.MoveNext();
			}
		}

		private void GetProperties(object obj)
		{
			if (obj == null)
			{
				_names = new string[0];
				_types = new Type[0];
			}
			else
			{
				Type t = obj.GetType();
				PropertyInfo[] infos = t.GetProperties(BindingFlags.Public | BindingFlags.Instance);
				_names = new string[infos.Length];
				_types = new Type[infos.Length];
				for (int i = 0; i < infos.Length; i++)
				{
					_names[i] = infos[i].Name;
					_types[i] = infos[i].PropertyType;
				}
			}
		}

		internal int GetRecordCount()
		{
			int n = 0;

			// IBindingList
			if (_bindingList != null)
				n = _bindingList.Count;

			// cached collection
			else if (_enumerator != null)
				n = _enumerableRecordCount;

			// If there's a maximum number of records to report, change n accordingly.
			if (_maxRecords > 0)
				n = Math.Min(_maxRecords, n);

			// return record count
			return n;
		}
		public string[] GetFieldNames()
		{
			return _names;
		}
		public Type[] GetFieldTypes()
		{
			return _types;
		}
		object GetPropertyValue(object obj, int fieldIndex)
		{
			if (obj == null)
				return null;

			// Public instance properties are fetched again on every call and indexed by
			// fieldIndex. This only lines up with _names when the same ordering is returned.
			PropertyInfo[] infos = obj.GetType().GetProperties();

			if (fieldIndex >= infos.Length)
				return null;

			return infos[fieldIndex].GetValue(obj, null);
		}
		public object GetFieldValue(int fieldIndex)
		{
			if (EOF())
				return null;

			object value = null;

			if (_enumerator != null) // cached collection
			{
				object current = _enumerator.Current;
				value = GetPropertyValue(current, fieldIndex);
			}
			else if (_bindingList != null) // IBindingList
			{
				object current = _bindingList[_cursor];
				if (_props != null)
				{
					value = _props[fieldIndex].GetValue(current);
				}
				else // no ADO data - use reflection.
				{
					value = GetPropertyValue(current, fieldIndex);
				}
			}

			// DBNull from ADO sources is turned into null, so callers see a single kind of empty
			// value.
			return (value != DBNull.Value) ? value : null;
		}

		public void ApplySort(string sort)
		{
			if (_dataSource == null || sort == null || sort.Length == 0)
				return;

			// for ADO, use same method as the data source: should be faster
			DataView dataView = _dataSource as DataView;
			// A DataView sorts by itself, so the cursor position now points at whatever row falls
			// at that index after the sort.
			if (dataView != null) // .Net 1.x class
			{
				dataView.Sort = sort; // may throw if the expression is not valid
				return;
			}

			IC1DataView c1DataView = LateBindingIC1DataView.GetDataView(_dataSource as object);
			if (c1DataView != null)
			{
				// will throw if the expression is not valid
				c1DataView.Sort = sort;
				return;
			}

			// better implementation using IBindingList::ApplySort
			if (_bindingList.SupportsSorting)
			{
				// sort format must be: "PropertyName [ASC|DESC][, PropertyName [ASC|DESC]]"
				// only first field and ASC|DESC keyword  (can be upper or lower case) can be used with IBindingList

				// analize sort expression
				string sortStr = sort;
				// Only the first key of a multi-key expression is used. For example, "Name DESC,
				// Age" sorts by Name descending only.
				int i = sortStr.IndexOf(",");
				if (i > -1)
				{
					// ignore other fields
					sortStr = sortStr.Substring(0, i);
				}
				// The text is lowercased so that " desc" matches whatever the case. Property names
				// are then compared case-insensitively.
				sortStr = sortStr.Trim().ToLower(System.Globalization.CultureInfo.CurrentCulture);
				ListSortDirection direction = ListSortDirection.Ascending;
				if (sortStr.EndsWith(" desc"))
				{
					i = sortStr.IndexOf(" desc");
					sortStr = sortStr.Substring(0, i);
					direction = ListSortDirection.Descending;
				}

				// get first prop descriptor with the matching name, and sort
				foreach (PropertyDescriptor desc in (_props != null ? _props : ListBindingHelper.GetListItemProperties(_bindingList)))
				{
					// If no property matches, the sort is silently skipped.
					if (string.Compare(desc.Name, sortStr, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
					{
						_bindingList.ApplySort(desc, direction);
						break;
					}
				}
			}
		}
		public void ApplyFilter(string filter)
		{
			if (_dataSource == null || filter == null || filter.Length == 0)
				return;

			// for ADO, use same method as the data source: should be faster
			DataView dataView = _dataSource as DataView;
			if (dataView != null) // .Net class
			{
				// will throw if the expression is not valid
				dataView.RowFilter = filter;
				return;
			}

			IC1DataView c1DataView = LateBindingIC1DataView.GetDataView(_dataSource as object);
			if (c1DataView != null)
			{
				// will throw if the expression is not valid
				c1DataView.RowFilter = filter;
				return;
			}

			// IBindingList have no 'Filter' support, and there's no other way to set a filter
			// on an IBindingList object, so we ignore this operation.
		}
		public bool BOF()
		{
			return _cursor == 0;
		}
		public bool EOF()
		{
			// The record limit is applied here, so EOF becomes true once the cursor reaches that
			// limit.
			return _cursor >= GetRecordCount();
		}
		public void MoveFirst()
		{
			_cursor = 0;

			// reset enumerator to use it again
			if (_enumerator != null)
			{
				ResetEnumerator();
			}
		}
		public void MoveLast()
		{
			// set cursor at last record
			_cursor = GetRecordCount() - 1;

			// move enumerator to last record
			if (_enumerator != null)
			{
				MoveEnumeratorToCursor();
			}
		}
		public void MovePrevious()
		{
			if (_cursor > 0)
			{
				_cursor--;
				if (_enumerable != null)
				{
					// minimun performance impact on most common move/get operations is obtained if we reset and make N-1 moves nex on every call to MovePrevious()
					MoveEnumeratorToCursor();
				}
			}
		}
		public void MoveNext()
		{
			// don't try to move ending index as EOF is silent about that
			if (_cursor < GetRecordCount())
			{
				// The cursor may reach the record count, which is the EOF position. Stepping the
				// enumerator past the end there is harmless.
				_cursor++;
				// move enumerator if needed
				if (_enumerator != null)
				{
					_enumerator.MoveNext();
				}
			}
		}
		public int GetBookmark()
		{
			return _cursor;
		}
		public void SetBookmark(int bkmk)
		{
			// No range check is done. The enumerator is replayed from the start so that Current
			// matches the new cursor, which costs time in proportion to the bookmark.
			_cursor = bkmk;
			if (_enumerable != null)
			{
				// minimun performance impact on most common move/get operations is obtained if we reset and make N-1 moves nex on every call to MovePrevious()
				MoveEnumeratorToCursor();
			}
		}
        #region IListSource
        bool IListSource.ContainsListCollection
		{
			get
			{
                return false;
			}
		}
		System.Collections.IList IListSource.GetList()
		{
			// This is null for enumerable sources, since only a binding list can be exposed as an
			// IList.
			return _bindingList;
        }
        #endregion
	}
}
