/*
 * Turns sort descriptions into text such as "Name, Date Desc": property names joined by commas,
 * with descending ones marked, and an empty string for an empty list.
 */
using System.ComponentModel;

namespace App.Drag
{
	internal static class SortDescriptionFormatter
	{
		
		public static string FormatSorts(ListSortDescriptionCollection lst)
		{
			string sRes = "";
			foreach (ListSortDescription desc in lst)
			{
				if (sRes != "")
					sRes += ", ";
				sRes += FormatSort(desc);
			}

			return sRes;
		}

		public static string FormatSort(ListSortDescription desc)
		{
			string sRes = desc.PropertyDescriptor.Name;
			if (desc.SortDirection == ListSortDirection.Descending)
				sRes += " Desc";
			return sRes;
		}
	}
}
