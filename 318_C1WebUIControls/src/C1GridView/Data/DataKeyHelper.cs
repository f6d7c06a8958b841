using System;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1GridView.Data
{
	/// <summary>
	/// Parses DataKeyNames into a list of key field names.
	/// 
	/// Notes:
	/// 
	/// - DataKeyNames can contain [] around individual field names, even though
	///   DataBinder doesn't like the brackets and doesn't parse multiple field
	///   names correctly.
	///   
	/// - The behavior of GridView is to look up the field names from DataKeyNames
	///   within the currently bound item even when a DataKeys collection is not
	///   being kept, in order to determine when the current item is an updated row.
	/// </summary>
	class DataKeyHelper
	{
		/// <summary>
		/// Splits on commas and trims each name. A name wrapped in [ ] has the brackets removed.
		/// Null or empty input gives an empty array.
		/// </summary>
		internal static string[] ParseKey(string keyFields)
		{
			if (keyFields == null || keyFields.Length == 0) return new string[0];
			string[] items = keyFields.Trim().Split(',');

			for (int i = 0; i < items.Length; i++)
			{
				string s = items[i].Trim();
				if (s.StartsWith("[") && s.EndsWith("]"))
					s = s.Substring(1, s.Length - 2).Trim();
				items[i] = s;
			}

			return items;
		}

		/// <summary>
		/// Creates a single key value, or an array of key values for strings passed
		/// to ParseKey.
		/// </summary>
		internal static object EvaluateKey(object dataItem, string[] keyFields)
		{
			if (keyFields == null || keyFields.Length == 0) return null;
			if (keyFields.Length == 1) return DataBinder.GetPropertyValue(dataItem, keyFields[0]);

			object[] result = new object[keyFields.Length];
			for (int i = 0; i < keyFields.Length; i++)
				result[i] = DataBinder.GetPropertyValue(dataItem, keyFields[i]);
			return result;
		}
	}
}
