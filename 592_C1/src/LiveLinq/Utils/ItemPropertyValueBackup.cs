/*
 * Snapshots an item's writable property values at construction and writes them back on Restore;
 * read-only properties are skipped so SetValue is never called on them.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.LiveLinq.Utils
{
	class ItemPropertyValueBackup
	{
		object _item;
		Dictionary<PropertyDescriptor, object> _origValues;

		public ItemPropertyValueBackup(object item, IEnumerable<PropertyDescriptor> properties)
		{
			_item = item;
			_origValues = properties.Where(p => !p.IsReadOnly).ToDictionary(p => p, p => p.GetValue(item));
		}

		public void Restore()
		{
			foreach (var kvp in _origValues)
				kvp.Key.SetValue(_item, kvp.Value);
		}
	}
}
