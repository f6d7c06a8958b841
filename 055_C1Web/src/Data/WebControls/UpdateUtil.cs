/*
 * Helpers for finding and changing one row of a bound list by key values. DataKeyHelper splits a
 * comma-separated list of key names and reads those keys from a data item, giving a single value
 * for one key and an object array for several, which is the shape DataRowUpdater.MatchRow expects.
 * DataRowUpdater is used in this order: construct it over the list, call MatchRow to locate the
 * row, call SetFieldValue for each new value, then call ApplyUpdate or DeleteRow. Those last two
 * throw when no row is matched.
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.Data.WebControls {
	internal class DataKeyHelper {

		/// <summary>
		/// Example: " [Order ID], Name " gives "Order ID" and "Name". Null or empty input gives an
		/// empty array, and empty segments such as in "a,,b" stay as "".
		/// </summary>
		static internal string[] SplitFieldNames(string targetNames) {
			if (targetNames == null || targetNames.Length == 0) {
				return new string[0];
			}
			string names = targetNames.Trim();

			string[] result = names.Split(new char[]{','});

			for (int i = 0; i < result.Length; i++) {
				String s = result[i].Trim();
				if (s.StartsWith("[") && s.EndsWith("]")) {
					s = s.Substring(1, s.Length - 2).Trim();
				}
				result[i] = s;
			}

			return result;
		}

		static internal object GetPropertyValues(
							object source, 
							string[] targetNames) {
			if (targetNames == null || targetNames.Length == 0) {
				return null;
			}

			// One name gives the bare value; several give an array in name order, which is the
			// form MatchRow expects.
			if (targetNames.Length == 1) {
				return DataBinder.GetPropertyValue(source, targetNames[0]);
			}
			else {
				object[] result = new object[targetNames.Length];
				for (int i = 0; i < targetNames.Length; i++) {
					result[i] = DataBinder.GetPropertyValue(source, targetNames[i]);
				}
				return result;
			}
		}

	}

	internal class DataRowUpdater {
		/// <summary>
		/// Per-field cache of the descriptor together with the key value to match and the pending
		/// new value.
		/// </summary>
		private class FieldBinding {
			internal PropertyDescriptor Descriptor;
			internal object MatchValue;
			internal object NewValue;
		
			internal FieldBinding(PropertyDescriptor prop) {
				Descriptor = prop;
			}
		}

		private IList list;
		private PropertyDescriptorCollection properties;

		/// <summary>
		/// Keyed by the field name exactly as passed, so "Name" and "name" get separate entries
		/// even though descriptor lookup ignores case.
		/// </summary>
		private Hashtable updateFieldInfos = new Hashtable();

		/// <summary>
		/// Index of the matched row, or -1 when there is none.
		/// </summary>
		private int rowsToUpdate = -1;

		/// <summary>
		/// The list must implement both IList and ITypedList, as a DataView does; otherwise the
		/// constructor throws.
		/// </summary>
		internal DataRowUpdater(object list) {

			this.list = list as IList;
			if (this.list == null) {
				throw new Exception("Invalid DataSource");
			}

			ITypedList typedList = this.list as ITypedList;
			if (typedList == null) {
				throw new Exception("Invalid DataSource");
			}

			this.properties = typedList.GetItemProperties(new PropertyDescriptor[0]);

			if (properties == null || properties.Count == 0) {
				throw new Exception("Now fields in data source");
			}
		}

		/// <summary>
		/// Returns whether a row matched and stores the index of the first row whose fields all
		/// equal the key values under object.Equals. Equality is type-sensitive: a key of int 5
		/// does not match a long 5 column value. The previous match is cleared first, so a failed
		/// match also makes ApplyUpdate throw.
		/// </summary>
		internal bool MatchRow(string[] fields, object values) {
			rowsToUpdate = -1;

			if (fields == null || fields.Length == 0) {
				return false;
			}

			FieldBinding[] pis = new FieldBinding[fields.Length];
			for (int i = 0; i < fields.Length; i++) {
				FieldBinding pi = GetPropertyInfo(fields[i]);
				if (pi == null) {
					throw new Exception("Invalid field: " + fields[i]);
				}
				if (fields.Length == 1) {
					pi.MatchValue = values;
				}
				else {
					// With several fields, values must be an object array holding at least one
					// entry per field, in the same order.
					pi.MatchValue = ((object[]) values)[i];
				}
				pis[i] = pi;
			}

			for (int rowNo = 0; rowNo < list.Count; rowNo++) {
				object row = list[rowNo];

				bool found = true;

				for (int colNo = 0; found && colNo < fields.Length; colNo++) {
					FieldBinding prop = pis[colNo];
					object value = prop.Descriptor.GetValue(row);
					if (! object.Equals(value, prop.MatchValue)) {
						found = false;
					}
				}

				if (found) {
					this.rowsToUpdate = rowNo;
					break;
				}
			}

			return rowsToUpdate != -1;
		}

		internal void SetFieldValue(string field, object value) {
			FieldBinding pi = GetPropertyInfo(field);
			if (pi == null) {
				throw new Exception("Invalid field: " + field);
			}

			// A mismatched value is converted to the column type; for example, the string "12"
			// becomes 12 for an Int32 column.
			if (pi.Descriptor.PropertyType != value.GetType()) {
				value = Convert.ChangeType(value, pi.Descriptor.PropertyType);
			}
			// Only stored here; nothing is written to the list until ApplyUpdate.
			pi.NewValue = value;
		}

		internal void ApplyUpdate() {

			if (rowsToUpdate < 0 || rowsToUpdate >= list.Count) {
				throw new Exception("Row index for update not found in the data source");
			}

			foreach (DictionaryEntry entry in updateFieldInfos) {
				FieldBinding pi = (FieldBinding) entry.Value;
				// Entries with no new value, such as key fields that were only matched, are
				// skipped, so a column cannot be set to null this way. Hashtable order decides the
				// order of the writes.
				if (pi.NewValue == null) {
					continue;
				}
				pi.Descriptor.SetValue(list[rowsToUpdate], pi.NewValue);
			}
		}

		internal void DeleteRow() {
			if (rowsToUpdate < 0 || rowsToUpdate >= list.Count) {
				throw new Exception("Row index for delete not found in the data source");
			}
			// Later rows shift up by one, while RowIndex still reports the removed index.
			list.RemoveAt(rowsToUpdate);
		}



		/// <summary>
		/// Looks up the descriptor case-insensitively on first use and caches it; it returns null
		/// for an unknown field, and the callers turn that into an exception.
		/// </summary>
		private FieldBinding GetPropertyInfo(string field) {
			FieldBinding result = (FieldBinding) updateFieldInfos[field];
			if (result == null) {

				PropertyDescriptor prop = properties.Find(field, true);
				if (prop == null) {
					return null;
				}
				result = new FieldBinding(prop);

				updateFieldInfos.Add(field, result);
			}

			return result;
		}

		internal int RowIndex {
			get {
				return rowsToUpdate;
			}
		}
	}
}
