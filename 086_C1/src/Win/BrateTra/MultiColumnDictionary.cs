using System;
using System.Xml.Serialization;
using System.Collections;
using System.Data;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;

namespace C1.Win.BrateTra
{
	#region MultiColumnDictionary

	/// <summary>
	/// Represents a dictionary with the possibility to show more than one column to the user.
	/// </summary>
	public class MultiColumnDictionary : ListDictionary, IC1MultiColumnDictionary2
	{
		#region Fields

		private int _displayColumn;
		private string _keyColumn;
		private string[] _dictionaryColumns;
		private Hashtable _displayValues;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiColumnDictionary"/> class.
		/// </summary>
		/// <param name="items">The items of the dictionary separated by '|' or '|' if many columns.</param>
		public MultiColumnDictionary(string items) : this(items, 0, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiColumnDictionary"/> class.
		/// </summary>
		/// <param name="items">The items of the dictionary separated by '|' or '|' if many columns.</param>
		/// <param name="displayColumn">Indicates which column to display.</param>
		/// <param name="autoKeys">Indicates whether the dictionary key must be auto generated.</param>
		public MultiColumnDictionary(string items, int displayColumn, bool autoKeys)
		{
			Clear();

			// A negative display column is clamped to 0. An index past the last column makes
			// lookups return an empty string.
			if (displayColumn < 0)
			{
				displayColumn = 0;
			}

			_displayColumn = displayColumn;

			// A null string throws here. Empty segments from "||" or a leading or trailing '|' are
			// skipped below.
			string[] itemsArr = items.Split(new char[] {('|')});

			foreach (string item in itemsArr)
			{
				if (item.Length > 0) //filter empty spaces.
				{
					if (autoKeys)
					{
						// Count grows with each added item, so auto keys run 0, 1, 2 and so on
						// over the non-empty items only. For example, "a||b" gives keys 0 and 1.
						this[Count] = item;
					}
					else
					{
						// Assigning through the indexer instead of Add lets a repeated item
						// overwrite the earlier entry rather than throw.
						this[item] = item;
					}
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the MultiColumnDictionary class.
		/// </summary>
		/// <param name="list">Source list.</param>
		/// <param name="keyColumn">Key column name.</param>
		/// <param name="columnNames">Columns to be shown.</param>
		/// <param name="displayColumn">Display column.</param>
		public MultiColumnDictionary(ITypedList list, string keyColumn, string[] columnNames, int displayColumn)
		{
			if (displayColumn < 0)
			{
				displayColumn = 0;
			}

			_keyColumn = keyColumn;
			_dictionaryColumns = columnNames;
			_displayColumn = displayColumn;

			this.FillFromSource(list);

			IBindingList bindingList = list as IBindingList;
			// The whole dictionary is rebuilt on every list change, whatever the change type.
			if (bindingList != null && bindingList.SupportsChangeNotification)
			{
				bindingList.ListChanged += new ListChangedEventHandler(ChangeNotification);
			}
		}

		/// <summary>
		/// Initializes a new instance of the MultiColumnDictionary class.
		/// </summary>
		/// <param name="list">Source list.</param>
		/// <param name="keyColumn">Key column name.</param>
		public MultiColumnDictionary(ITypedList list, string keyColumn) : this(list, keyColumn, null, 0)
		{
		}


		/// <summary>
		/// Initializes a new instance of the MultiColumnDictionary class.
		/// </summary>
		/// <param name="table">Source table.</param>
		/// <param name="keyColumn">Key column name.</param>
		/// <param name="columnNames">Columns to be shown.</param>
		/// <param name="displayColumn">Display column.</param>
		public MultiColumnDictionary(DataTable table, string keyColumn, string[] columnNames, int displayColumn) : this((ITypedList)table.DefaultView, keyColumn, columnNames, displayColumn)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MultiColumnDictionary class.
		/// </summary>
		/// <param name="table">Source table.</param>
		/// <param name="keyColumn">Key column name.</param>
		public MultiColumnDictionary(DataTable table, string keyColumn) : this((ITypedList)table.DefaultView, keyColumn, null, 0)
		{
		}

		#endregion Constructors

		#region Misc

		/// <summary>
		/// Removes all dictionary items.
		/// </summary>
		public new void Clear()
		{
			if (_displayValues != null)
			{
				_displayValues.Clear();
			}

			base.Clear();
		}

		/// <summary>
		/// Adds an item to the dictionary
		/// </summary>
		public new void Add(object key, object value)
		{
			// A tab in the value is stored as '\0', the same separator FillFromSource puts between
			// columns, so a tab-separated string becomes a multi-column row. The indexer turns
			// '\0' back into tabs on read.
			if (value.ToString().Contains("\t")) 
				base.Add(key, value.ToString().Replace("\t","\0"));
			else
				base.Add(key, value);
		}

		/// <summary>
		/// Gets or sets the value associated with the specified key. Remove null characters before return.
		/// </summary>
		public new object this[object i]
		{
			get
			{
				if (base[i] != null)
					return base[i].ToString().Replace("\0", "\t");
				else
					return null;
			}
			set
			{
				if (value != null)
					base[i] = value.ToString().Replace("\t", "\0");
				else
					base[i] = null;
			}

		}


		/// <summary>
		/// Returns the cached text for a key when there is one. Otherwise it computes it from the
		/// stored row and caches it, but only when the display column exists in that row.
		/// </summary>
		string IC1MultiColumnDictionary.GetDisplayValue(object key)
		{
			if (_displayValues != null)
			{
				string ret = (string)_displayValues[key];
				if (ret != null)
				{
					return ret;
				}
			}

			string item = base[key] as string;
			if (item == null)
			{
				return string.Empty;
			}

			// Rows are stored with '\0' between columns, so the split gives one entry per column.
			// For example, "1\0Red\0Warm" with display column 1 shows "Red".
			string[] items = item.Split('\0');

			if (_displayColumn < items.Length)
			{
				//extract column
				string ret = items[_displayColumn];

				//add to display value cache
				if (_displayValues == null)
					_displayValues = new Hashtable();
				// The cache is emptied only by Clear, so a value written through the indexer after
				// the first lookup still shows the old cached text until the next Clear or refill.
				_displayValues[key] = ret;  //cache computed result

				return ret;
			}
			else
			{
				//If column isn't in the item, return empty space
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the value from the column in the specified position.
		/// </summary>
		/// <param name="key">Dictionary key.</param>
		/// <param name="columnIndex">Column index.</param>
		public string GetColumnValue(object key, int columnIndex)
		{
			string[] vals = SplitRowValues(key);
			// Returns an empty string for a missing key or an index past the last column. A
			// negative index throws.
			if (vals != null && columnIndex < vals.Length)
			{
				return vals[columnIndex];
			}

			return string.Empty;
		}

		internal string[] SplitRowValues(object key)
		{
			if (base[key] != null)
				return base[key].ToString().Split('\0');
			else
				return null;
		}

		private void FillFromSource(ITypedList source)
		{
			// Clear also empties the display cache, so refreshed rows are not shown with stale
			// text.
			Clear();

			PropertyDescriptorCollection propCollection = source.GetItemProperties(null);
			PropertyDescriptor prop = propCollection[_keyColumn];
			ArrayList columns = new ArrayList();

			// When no column names are given, every property of the source becomes a column, in
			// descriptor order.
			if (_dictionaryColumns != null)
			{
				foreach (string column in _dictionaryColumns)
				{
					columns.Add(propCollection[column]);
				}
			}
			else
			{
				foreach(PropertyDescriptor p in propCollection)
				{
					columns.Add(p);
				}
			}
			foreach (object listElement in (IList)source)
			{
				StringBuilder value = new StringBuilder();
				bool firstColumn = true;
				foreach (PropertyDescriptor column in columns)
				{
					if (!firstColumn)
					{
						value.Append('\0');
					}
					firstColumn = false;
					// A null property value formats as an empty string, so the column positions
					// stay aligned.
					value.AppendFormat("{0}", column.GetValue(listElement));
				}

				object dictKey = prop.GetValue(listElement);
				// A duplicate key from the source overwrites the earlier row. Writing to base
				// skips the tab conversion in the indexer.
				base[dictKey] = value.ToString();
			}
		}

		private void ChangeNotification(object o, ListChangedEventArgs e)
		{
			FillFromSource(o as ITypedList);
		}

		private object ConvertPropValue(PropertyDescriptor prop, object target)
		{
			object value = prop.GetValue(target);
			if (prop.PropertyType.IsEnum && value != null)
			{
				value = Enum.Parse(prop.PropertyType, value.ToString(), true);
			}
			return value;
		}

		#endregion Misc
	}

	#endregion MultiColumnDictionary
}
