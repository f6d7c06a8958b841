// What the Gantt view's data storages (tasks, resources, calendars, properties) show to the view and to the
// mapping editor, written from their callers (no part declares them): the captions of their mappings and
// the name of what they store. 244's storages call it IMappingCollection, 092's GanttStorage; IKeyName names
// an object kept in the property storage.
using System.Collections.Generic;
using System.ComponentModel;
using C1.MisaVia;

namespace C1.GanttView
{
	public interface IKeyName
	{
		string KeyName { get; }
	}

	public interface IMappingCollection
	{
		Dictionary<MappingInfo, string> Captions { get; }
		string Caption { get; }
	}

	public interface GanttStorage
	{
		Dictionary<MappingInfo, string> Captions { get; }
		string EntityName { get; }
	}

	// The property storage of objects named by key (244's, another version, is left out): the mapping editor lists
	// a data source's members through it, which are the binding source's list or type item properties.
	internal class PropertyStorage<T> : C1BindingSource where T : IKeyName
	{
		internal static PropertyDescriptorCollection GetPropertyDescriptors(object dataSource)
		{
			return GetListOrTypeItemProperties(dataSource);
		}
	}
}
