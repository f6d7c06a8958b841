/*
 * Wraps a report data source as a record cursor with field names, types, values, sorting and
 * filtering. A connection string is loaded either as an XML file or through an OleDb adapter,
 * retried once with '#' turned into single quotes. A list source goes through a BindingContext to
 * reach the named member. Whatever is accepted must be both ITypedList and IBindingList, and its
 * property descriptors give the fields. The cursor is a plain index into that list, and
 * _maxRecords caps how many records count.
 */
#pragma warning disable 1591

using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.OleDb;

namespace C1.Win.TalleRen
{
	internal class RecordsetWrapper : ITalleRenRecordset
	{
		int _cursor;
		int _maxRecords;
		string[] _names;
		Type[] _types;
		object _dataSource;
		ITypedList _typedList;
		IBindingList _bindingList;
		PropertyDescriptorCollection _props;
		/// <summary>
		/// Holds the last load failure so it can travel as the inner exception of the final error.
		/// </summary>
		Exception _exception;

		internal RecordsetWrapper(string rs, object source, int maxRecords, int timeOut)
		{
			// Open a recordset based on an OleDB, Sql, Xml, or object source.

			// handle sources that are simple strings
			if (source is string)
			{
				string conn = source as string;
				DataTable dt = CreateDataTable(rs, conn, maxRecords, timeOut);
				// The second try is made only when the first produced no table and the record
				// source contains '#'.
				if (dt == null && rs.IndexOf('#') > -1)
				{
					// replace # with single quotes and try again
					rs = rs.Replace('#', '\'');
					dt = CreateDataTable(rs, conn, maxRecords, timeOut);
				}
				if (dt == null)
				{
					string s = string.Format("Cannot open data source:\r\nConnectionString is '{0}',\r\nRecordSource is '{1}'", conn, rs);
					throw new DataException(s, _exception);
				}
				// If the table cannot be wrapped, control falls to the generic failure at the end.
				if (SetDataSource(dt))
				{
					return;
				}
			}

			// handle sources that are object lists
			if (source is IListSource)
			{
				IListSource ls = source as IListSource;
				ITypedList typedList = ls.GetList() as ITypedList;
				if (typedList == null)
				{
					string s = string.Format("Cannot open data source:\r\nDataObject '{0}' doesn't provide ITypedList.", source);
					throw new DataException(s);
				}

				BindingContext bc = new BindingContext();
				// Resolves rs as a data member of the typed list, e.g. a table name inside a
				// DataSet.
				CurrencyManager cm = bc[typedList, rs] as CurrencyManager;
				if (cm == null)
				{
					string s = string.Format("Cannot open data source:\r\nDataObject '{0}' doesn't contain Recordsource '{1}'.", source, rs);
					throw new DataException(s);
				}
				if (SetDataSource(cm.List))
				{
					return;
				}
			}

			// could not create the rs
			throw new DataException("Could not open the data source.");
		}

		/// <summary>
		/// Sets up from already loaded data; the record cap applies only when it is positive.
		/// </summary>
		internal RecordsetWrapper(object data, int maxRecords)
		{
			SetDataSource(data);
			_maxRecords = maxRecords;
		}

		#region ITalleRenRecordset Members

		public string[] GetFieldNames()
		{
			return _names;
		}

		public Type[] GetFieldTypes()
		{
			return _types;
		}

		/// <summary>
		/// Reads the given column of the record at the cursor and turns DBNull into null; the
		/// cursor must not be at EOF.
		/// </summary>
		public object GetFieldValue(int fieldIndex)
		{
			object item = _bindingList[_cursor];
			object value = _props[fieldIndex].GetValue(item);
			if (value != DBNull.Value)
			{
				return value;
			}
			return null;
		}

		/// <summary>
		/// Tries DataView, DataTable, then the late-bound view, each with the full sort string; any
		/// other sortable list is sorted by its first expression only.
		/// </summary>
		public void ApplySort(string sort)
		{
			// no source, no sort
			if (_dataSource == null || sort == null || sort.Length == 0)
			{
				return;
			}

			// try the known options
			DataView dv = _dataSource as DataView;
			if (dv != null)
			{
				dv.Sort = sort;
				return;
			}
			DataTable dt = _dataSource as DataTable;
			if (dt != null)
			{
				dt.DefaultView.Sort = sort;
				return;
			}
			IC1DataView dvLate = LateBindingIC1DataView.GetDataView(_dataSource);
			if (dvLate != null)
			{
				dvLate.Sort = sort;
				return;
			}

			// special case for OracleDataView and other IBindingList + ITypedList
			if (_bindingList.SupportsSorting)
			{
				// clean up the sort string
				string s = sort;
				int pos = s.IndexOf(',');
				if (pos > -1) // only sort by the first expression
				{
					s = s.Substring(0, pos);
				}
				s = s.Trim().ToLower(CultureInfo.CurrentCulture);
				ListSortDirection dir = ListSortDirection.Ascending;
				// For example, "Name DESC, Age" becomes "name", sorted descending; if no property
				// matches, the order is left as it is.
				if (s.EndsWith(" desc")) // descending?
				{
					pos = s.IndexOf(" desc");
					s = s.Substring(0, pos);
					dir = ListSortDirection.Descending;
				}

				// find the property to be sorted
				foreach (PropertyDescriptor pd in _props)
				{
					if (string.Compare(pd.Name, s, true, CultureInfo.CurrentCulture) == 0)
					{
						_bindingList.ApplySort(pd, dir);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Only the three view kinds can filter; any other source ignores the filter.
		/// </summary>
		public void ApplyFilter(string filter)
		{
			// no source, no filter
			if (_dataSource == null || filter == null || filter.Length == 0)
			{
				return;
			}

			// try the known options
			DataView dv = _dataSource as DataView;
			if (dv != null)
			{
				dv.RowFilter = filter;
				return;
			}
			DataTable dt = _dataSource as DataTable;
			if (dt != null)
			{
				dt.DefaultView.RowFilter = filter;
				return;
			}
			IC1DataView dvLate = LateBindingIC1DataView.GetDataView(_dataSource);
			if (dvLate != null)
			{
				dvLate.RowFilter = filter;
				return;
			}
		}

		public bool BOF()
		{
			return _cursor == 0;
		}

		public bool EOF()
		{
			// With a cap of 10 over 50 rows, EOF becomes true at cursor 10.
			return _cursor >= GetRecordCount();
		}

		public void MoveFirst()
		{
			_cursor = 0;
		}

		public void MoveLast()
		{
			_cursor = GetRecordCount() - 1;
		}

		public void MovePrevious()
		{
			if (_cursor > 0)
			{
				_cursor--;
			}
		}

		public void MoveNext()
		{
			// MoveNext stops at the record count, so the cursor settles exactly on EOF.
			if (_cursor < GetRecordCount())
			{
				_cursor++;
			}
		}

		public int GetBookmark()
		{
			return _cursor;
		}

		public void SetBookmark(int bkmk)
		{
			// The bookmark is taken as given, with no range check.
			_cursor = bkmk;
		}
		#endregion

		#region Supporting methods

		/// <summary>
		/// Returns something this wrapper can read, with a bare DataTable given a new DataView, or
		/// null when the type is unsupported.
		/// </summary>
		internal static object GetValidSource(object data)
		{
			if (data is DataView || data is ITalleRenRecordset)
			{
				return data;
			}
			if (data is DataTable)
			{
				return new DataView((DataTable)data);
			}
			if (data is ITypedList && data is IBindingList)
			{
				return data;
			}
			IListSource ls = data as IListSource;
			if (ls != null && ls is ITypedList && ls is IBindingList)
			{
				return ls;
			}
			return null;
		}

		private DataTable CreateDataTable(string rs, string conn, int maxRecords, int timeOut)
		{
			DataSet ds = new DataSet();
			ds.Locale = CultureInfo.InvariantCulture;
			ds.EnforceConstraints = false;
			// Only a string without '=' that names an existing file is read as XML; the table is
			// then looked up by the record source name.
			if (conn != null && conn.IndexOf('=') < 0 && File.Exists(conn))
			{
				// try xml file
				try
				{
					ds = new DataSet();
					ds.Locale = CultureInfo.CurrentCulture;
					ds.EnforceConstraints = false;
					ds.ReadXml(conn);
					_maxRecords = maxRecords;
					return ds.Tables[rs];
				}
				catch (Exception x)
				{
					_exception = x;
					return null;
				}
			}
			else
			{
				// try sql and oledb
				OleDbDataAdapter dad;
				try
				{
					// The adapter is disposed when the fill ends; a positive cap fills only that
					// many rows into a table named after the record source.
					dad = (OleDbDataAdapter)DataSource.ResolveAdapter(rs, conn, timeOut);
					using (dad)
					{
						if (maxRecords > 0)
						{
							ds.Tables.Add(rs);
							dad.Fill(ds, 0, maxRecords, rs);
						}
						else
						{
							dad.Fill(ds);
						}
						_maxRecords = maxRecords;
					}
				}
				catch (Exception x)
				{
					// Any failure is recorded and the tables cleared, so the method returns null.
					_exception = x;
					ds.Tables.Clear();
				}
				return ds.Tables.Count > 0 ? ds.Tables[0] : null;
			}
		}

		/// <summary>
		/// Returns false without touching state unless the data is both typed and bindable;
		/// DataTables are wrapped in a view first.
		/// </summary>
		private bool SetDataSource(object data)
		{
			if (data is DataTable)
			{
				data = new DataView((DataTable)data);
			}
			_typedList = data as ITypedList;
			_bindingList = data as IBindingList;
			if (_typedList == null || _bindingList == null)
			{
				return false;
			}

			// got it
			_dataSource = data;
			_props = _typedList.GetItemProperties(null);
			_names = Array.CreateInstance(typeof(string), _props.Count) as string[];
			_types = Array.CreateInstance(typeof(Type), _props.Count) as Type[];
			for (int i = 0; i < _props.Count; i++)
			{
				_names[i] = _props[i].Name;
				_types[i] = _props[i].PropertyType;
			}
			return true;
		}

		/// <summary>
		/// The record count is 0 with no source, and a positive cap limits it: a cap of 10 over 3
		/// rows gives 3.
		/// </summary>
		int GetRecordCount()
		{
			if (_bindingList == null)
			{
				return 0;
			}
			return _maxRecords > 0
				? Math.Min(_maxRecords, _bindingList.Count)
				: _bindingList.Count;
		}
		#endregion
	}
}
