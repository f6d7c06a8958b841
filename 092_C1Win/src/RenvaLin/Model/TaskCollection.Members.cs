// The members of the task collection and of the view's task model that the view, its grid and the bar styles
// form call and TaskCollection.cs / TaskModel.cs do not declare, written from those callers (RenvaLin.ObjectModel.cs,
// RenvaLin.PublicMethods.cs, RenvaLin.PrivateMethods.cs, RenvaLin.TaskCommands.cs, GanttGrid.cs, FormatBarForm.cs) over the collections' own
// operations; the short names are the ones the callers use.
using System.Collections.Generic;

namespace C1.Win.RenvaLin
{
	public partial class TaskCollection
	{
		/// <summary>Sorts the tasks with a comparer (SortWith).</summary>
		internal void a(IComparer<Task> comparer)
		{
			SortWith(comparer);
		}

		/// <summary>Sorts the tasks again with the current comparer.</summary>
		internal void Refresh()
		{
			RebuildSortedList();
		}

		/// <summary>Deletes tasks, with their subtasks.</summary>
		internal void DeleteTasks(Task[] tasks)
		{
			RemoveTasks(tasks);
		}

		/// <summary>Takes a task out of its summary task's subtasks; the task stays in the collection.</summary>
		internal void Detach(Task task)
		{
			Task parent = task.OutlineParent;
			if (parent == null)
				return;
			bool updating = Updating;
			Updating = true;
			parent.RejectChild(task);
			Updating = updating;
		}

		/// <summary>After a task's outline changed: the order and the parent links are rebuilt.</summary>
		internal void ReRefreshObjectLinks(Task task)
		{
			RelinkOriginalList();
		}

		/// <summary>The index of a task in the flat list of all tasks.</summary>
		internal int GetTaskFlatIndex(Task task)
		{
			return IndexOf(task);
		}
	}

	internal partial class TaskModel
	{
		internal BaseTask FindTask(int id)
		{
			return FindTaskById(id);
		}

		/// <summary>The rows are built again from the tasks (the project summary in or out).</summary>
		internal void RefreshView()
		{
			Refresh();
		}

		internal void OnCollectionChanged()
		{
			Refresh();
		}

		/// <summary>The view's updates resumed: the rows are refreshed.</summary>
		internal void f()
		{
			Refresh();
		}
	}
}

namespace C1.Win.RenvaLin
{
	public partial class TaskCollection
	{
		// The view's grouping rebuild (RenvaLin.TaskCommands.cs) batch-loads the collection; BeginUpdate and EndUpdate are the
		// base collection's protected members.
		internal void BeginBatchUpdate()
		{
			BeginUpdate();
		}

		internal void EndBatchUpdate()
		{
			EndUpdate();
		}
	}
}
