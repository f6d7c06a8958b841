// The header and placeholder rows of the grouped task list, written from their callers (no part declares
// them; TaskModel creates them, Task.Summary counts both as summaries): a GroupTask2 heads the tasks of one
// group value (a sets it, GroupValue gives it, Text shows it); a PlaceholderTask stands, under a group, for an
// outline ancestor of the grouped tasks when the hierarchy is kept (a sets the task it stands for). Both give
// what they stand for through UpdateInactiveFromChildren, the name the task model calls.
namespace C1.Win.RenvaLin
{
	public class GroupTask2 : Task
	{
		object _groupValue;

		internal void a(object groupValue)
		{
			_groupValue = groupValue;
		}

		internal object GroupValue()
		{
			return _groupValue;
		}

		internal object UpdateInactiveFromChildren()
		{
			return _groupValue;
		}

		// The header's text: the group name.
		internal string Text
		{
			get { return Name; }
		}
	}

	public class PlaceholderTask : Task
	{
		Task _source;

		internal PlaceholderTask(Task source)
		{
			a(source);
		}

		internal void a(Task source)
		{
			_source = source;
			Name = source != null ? source.Name : string.Empty;
		}

		internal Task UpdateInactiveFromChildren()
		{
			return _source;
		}

		// Whether the task stands under this placeholder's task in the project's outline.
		internal new bool IsAncestorOf(BaseTask task)
		{
			for (Task parent = task.OutlineParent; parent != null; parent = parent.OutlineParent)
				if (parent == _source)
					return true;
			return false;
		}
	}
}
