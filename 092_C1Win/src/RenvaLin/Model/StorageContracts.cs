// What the Gantt view's data storages (tasks, resources, calendars, properties) show to the view and to the
// mapping editor, written from their callers (no part declares them): the captions of their mappings and
// the name of what they store. 244's storages call it IMappingCollection, 092's GanttStorage; IKeyName names
// an object kept in the property storage.
using System.Collections.Generic;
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
}
