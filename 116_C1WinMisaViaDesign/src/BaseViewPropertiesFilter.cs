/*
 * Hides SelectionMode from a designer's property list by dropping its entry.
 */
using System.Collections;

namespace C1.Win.MisaVia.Design
{
	internal class BaseViewPropertiesFilter
	{
		public void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("SelectionMode");
		}
	}
}
