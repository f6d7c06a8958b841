/*
 * Edits a list data source in place. After construction, SetKeyValue finds the row whose key
 * fields match a DataKey, SetFieldValue stages new values, and Update writes them to that row or
 * Delete removes it. Field lookups are cached per name in _fieldInfos, so key and value entries
 * share one FieldInfo.
 */
using System;
using System.Web.UI.WebControls;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1GridView.Data
{
	/// <summary>
	/// Updates an IList data source by locating an item and setting properties.
	/// Designed to be used from C1GridView.RowUpdating, but could probably be
	/// used for a more general purpose.
	/// </summary>
	internal class DataSourceHelper
	{
		private IList _list;
		private PropertyDescriptorCollection _props;
		private Hashtable _fieldInfos = new Hashtable();
		private int _position = -1;

		class FieldInfo
		{
			internal PropertyDescriptor Prop;
			internal object KeyValue;
			internal object Value;

			internal FieldInfo(PropertyDescriptor prop)
			{
				Prop = prop;
			}
		}

		/// <summary>
		/// Accepts only an object that is both an IList and an ITypedList with at least one
		/// property; anything else throws.
		/// </summary>
		internal DataSourceHelper(object list)
		{
			_list = list as IList;
			if (_list == null) throw new Exception("Invalid DataSource");
			ITypedList typedList = _list as ITypedList;
			if (typedList == null) throw new Exception("Invalid DataSource");
			_props = typedList.GetItemProperties(new PropertyDescriptor[0]);
			if (_props == null || _props.Count == 0) throw new Exception("Now fields in data source");
		}

		/// <summary>
		/// Key values are taken by position from value.Values and paired with fieldNames. The first
		/// row where every key property Equals its value sets _position. Returns false, with
		/// _position at -1, when no row matches or no names are given.
		/// </summary>
		internal bool SetKeyValue(string[] fieldNames, DataKey value)
		{
			_position = -1;
			
			if (fieldNames == null || fieldNames.Length == 0)
			{
				return false;
			}

			FieldInfo[] infos = new FieldInfo[fieldNames.Length];

			for (int i = 0; i < fieldNames.Length; i++)
			{
				FieldInfo info = GetFieldInfo(fieldNames[i]);
				
				if (info == null) throw new Exception("Invalid field: " + fieldNames[i]);
				
				info.KeyValue = value.Values[i];
				infos[i] = info;
			}

			for (int r = 0; r < _list.Count; r++)
			{
				object o = _list[r];
				bool match = true;
				
				for (int i = 0; match && i < fieldNames.Length; i++)
				{
					FieldInfo info = infos[i];
					object ov = info.Prop.GetValue(o);
					
					if (!ov.Equals(info.KeyValue)) match = false;
				}
				
				if (match)
				{
					_position = r;
					break;
				}
			}

			return(_position != -1);
		}
		internal void SetFieldValue(string fieldName, object value)
		{
			FieldInfo info = GetFieldInfo(fieldName);
			if (info == null) throw new Exception("Invalid field: " + fieldName);
			// Converts to the property's type when the types differ; for example, the string "5"
			// for an int property becomes 5.
			if (value != null && info.Prop.PropertyType != value.GetType())
			{
				value = Convert.ChangeType(value, info.Prop.PropertyType);
			}
			info.Value = value;
		}

		internal void Update()
		{
			if (_position < 0 || _position > _list.Count)
			{
				throw new Exception("Row index for update not found in the data source");
			}

			// Writes only staged non-null values; fields never set, or set to null, keep their
			// current value.
			foreach (DictionaryEntry entry in _fieldInfos)
			{
				FieldInfo info = (FieldInfo)entry.Value;
				if (info.Value != null)
				{
					info.Prop.SetValue(_list[_position], info.Value);
				}
			}
		}

		internal void Delete()
		{
			if (_position < 0 || _position > _list.Count)
			{
				throw new Exception("Row index for delete not found in the data source");
			}
			_list.RemoveAt(_position);
		}

		private FieldInfo GetFieldInfo(string fieldName)
		{
			FieldInfo info = _fieldInfos[fieldName] as FieldInfo;
			if (info == null)
			{
				// Property names are matched ignoring case.
				PropertyDescriptor desc = _props.Find(fieldName, true);
				
				if (desc == null)
				{
					return null;
				}
				
				info = new FieldInfo(desc);
				_fieldInfos.Add(fieldName, info);
			}
			return info;
		}

		internal int Position
		{
			get { return _position; }
		}
	}
}
