/*
 * Keeps a flat, bindable row list for the view that follows a task collection's inserts, deletes,
 * changes and resets through its events. When not grouping, rows are the tasks themselves, with
 * the project summary optionally at index 0. When grouping, initialized non-summary tasks are
 * wrapped in TaskRowSource rows nested under GroupTask2 rows and, if the hierarchy is kept, under
 * PlaceholderTask rows for their outline ancestors. BeginUpdate and EndUpdate bracket bulk work so
 * that handlers skip Refresh until the end. SuspendChangeHandling makes every handler ignore
 * collection events until ResumeChangeHandling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
	[ListBindable(true)]
	internal partial class TaskModel : BindingList<BaseTask>, ITypedList
	{
		private RenvaLin view;

		private Project project;

		private TaskCollection tasks;

		/// <summary>
		/// True while the project summary row sits at index 0; Refresh uses it to insert or remove
		/// that row only once.
		/// </summary>
		private bool summaryInserted;

		/// <summary>
		/// First-level group rows, kept sorted by the first group level's Compare so FindGroupIndex
		/// can scan them at level 0.
		/// </summary>
		private List<GroupTask2> topGroups;

		/// <summary>
		/// Set between BeginUpdate and EndUpdate; the item handlers skip Refresh while it is true.
		/// </summary>
		private bool updating;

		private bool changeHandlingSuspended;

		internal event EventHandler Changed;

		protected internal virtual void OnChanged(EventArgs e)
		{
			if (this.Changed != null)
			{
				this.Changed(this, e);
			}
		}

		private void RaiseChanged()
		{
			this.OnChanged(EventArgs.Empty);
		}

		private GroupDefinition GetGroupDefinition()
		{
			return this.project.View.GroupDefinition;
		}

		internal bool IsUpdatesSuspended()
		{
			return this.updating;
		}

		internal TaskModel(Project project, TaskCollection tasks)
		{
			this.project = project;
			this.view = project.View;
			this.tasks = tasks;
			// Rows are not filled here; they appear after Reload, which a Reset from the
			// collection triggers.
			this.tasks.ListChanged += new ListChangedEventHandler(this.OnTasksListChanged);
			this.tasks.ItemDeleted += new ItemEventHandler(this.OnTaskDeleted);
			this.tasks.ItemInserted += new ItemEventHandler(this.OnTaskInserted);
			this.tasks.ItemChanged += new ItemEventHandler(this.OnTaskChanged);
			this.topGroups = new List<GroupTask2>();
		}

		/// <summary>
		/// Property metadata and list name come from the task collection, so bound controls see the
		/// collection's columns for every row kind.
		/// </summary>
		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return (this.tasks as ITypedList).GetItemProperties(listAccessors);
		}

		string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
		{
			return (this.tasks as ITypedList).GetListName(listAccessors);
		}

		private bool IsGrouping()
		{
			return this.project.View.Grouping;
		}

		/// <summary>
		/// The summary row is shown only when there are tasks, the view asks for it and grouping is
		/// off. Removal first checks that index 0 still holds the summary. The grid's f() is then
		/// called unless the view suppresses updating, and Changed is raised.
		/// </summary>
		internal void Refresh()
		{
			if (this.tasks.Count > 0 && this.project.View.ShowProjectSummary && !this.IsGrouping())
			{
				if (!this.summaryInserted)
				{
					Task projectSummary = this.project.ProjectSummary;
					if (projectSummary.Project == null)
					{
						projectSummary.SetProject(this.project);
					}
					base.Insert(0, projectSummary);
					this.summaryInserted = true;
				}
			}
			else if (this.summaryInserted)
			{
				if (this.Items[0] == this.project.ProjectSummary)
				{
					this.RemoveAt(0);
				}
				this.summaryInserted = false;
			}
			RenvaLin view;
			if (!(view = this.project.View).UpdatingSuppressed)
			{
				view.Grid.f();
			}
			this.RaiseChanged();
		}

		/// <summary>
		/// Linear search over all rows, group and placeholder rows included; returns the first row
		/// with the ID, or null.
		/// </summary>
		internal BaseTask FindTaskById(int id)
		{
			IList<BaseTask> items = this.Items;
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].ID == id)
				{
					return items[i];
				}
			}
			return null;
		}

		internal void BeginUpdate()
		{
			this.updating = true;
			this.view.BeginUpdate();
		}

		internal void EndUpdate()
		{
			this.updating = false;
			this.Refresh();
			this.view.EndUpdate();
		}

		/// <summary>
		/// Rebuilds all rows. With grouping on, initialized summary tasks get no row and other
		/// initialized tasks go through AddGroupedTask, while uninitialized tasks are appended as
		/// they are. Refresh runs once through EndUpdate, then the view reapplies the current
		/// filter to the new rows.
		/// </summary>
		internal void Reload()
		{
			this.BeginUpdate();
			base.Clear();
			this.summaryInserted = false;
			this.topGroups.Clear();
			for (int i = 0; i < this.tasks.Count; i++)
			{
				Task task = this.tasks[i];
				if (task.Initialized && this.IsGrouping())
				{
					if (!task.Summary)
					{
						this.AddGroupedTask(task);
					}
				}
				else
				{
					base.Add(task);
				}
			}
			this.EndUpdate();
			this.view.ApplyCurrentFilter();
		}

		/// <summary>
		/// While suspended, every collection handler returns at once, so no rows are added, removed
		/// or replaced in response.
		/// </summary>
		internal void SuspendChangeHandling()
		{
			this.changeHandlingSuspended = true;
		}

		internal void ResumeChangeHandling()
		{
			this.changeHandlingSuspended = false;
		}

		/// <summary>
		/// Walks the group levels from outermost to innermost. At each level, FindGroupIndex finds
		/// a candidate group row. If there is none, or ValuesEqual says its
		/// UpdateInactiveFromChildren() result differs from the task's group value, a new
		/// GroupTask2 is built, adopted by the previous level's group and inserted; otherwise the
		/// candidate becomes the parent for the next level.
		/// </summary>
		private void AddGroupedTask(Task task)
		{
			int groupIndex = 0;
			GroupTask2 parentGroup = null;
			int insertIndex = 0;
			for (int i = 0; i < this.GetGroupDefinition().Items.Count; i++)
			{
				BaseGroup baseGroup = this.GetGroupDefinition().Items[i];
				object groupValue = baseGroup.GetGroupValue(task);
				groupIndex = this.FindGroupIndex(i, task, parentGroup);
				GroupTask2 existingGroup = (groupIndex >= 0 && groupIndex < base.Count && this.Items[groupIndex] is GroupTask2) ? (this.Items[groupIndex] as GroupTask2) : null;
				if (existingGroup == null || !this.ValuesEqual(existingGroup.UpdateInactiveFromChildren(), groupValue))
				{
					GroupTask2 newGroup = new GroupTask2();
					newGroup.a(groupValue);
					newGroup.SetProject(this.project);
					newGroup.Name = baseGroup.GetGroupName(task);
					// With no parent, groupIndex + 1 places the row right after the candidate, and
					// a -1 result gives index 0. A mismatching candidate instead pushes the insert
					// to GetIndexAfter it.
					insertIndex = ((parentGroup != null) ? (base.IndexOf(parentGroup) + 1) : (groupIndex + 1));
					if (existingGroup != null)
					{
						insertIndex = this.GetIndexAfter(existingGroup);
					}
					if (parentGroup != null)
					{
						parentGroup.AdoptChild(newGroup);
					}
					base.Insert(insertIndex, newGroup);
					parentGroup = newGroup;
					// Only first-level groups enter topGroups, which is re-sorted after each
					// addition.
					if (i == 0)
					{
						this.topGroups.Add(newGroup);
						this.topGroups.Sort(new Comparison<GroupTask2>(baseGroup.Compare));
					}
				}
				else
				{
					parentGroup = existingGroup;
				}
			}
			Task parent = parentGroup;
			// The task is placed under placeholder rows for its outline ancestors. The deepest
			// existing placeholder that covers the task is reused. The loop then creates
			// placeholders for the ancestors between the task and that placeholder's
			// UpdateInactiveFromChildren() result, or up to the project summary. They are pushed
			// innermost first, so popping inserts them outermost first, each nested in the
			// previous one.
			if (this.GetGroupDefinition().MaintainHierarchy)
			{
				PlaceholderTask placeholder = this.FindDeepestPlaceholder(task, parent);
				Stack<PlaceholderTask> stack = new Stack<PlaceholderTask>();
				Task current = task;
				if (placeholder != null)
				{
					parent = placeholder;
				}
				while (current.OutlineParent != null && current.OutlineParent != this.project.ProjectSummary && (placeholder == null || current.OutlineParent != placeholder.UpdateInactiveFromChildren()))
				{
					PlaceholderTask ancestorPlaceholder = new PlaceholderTask(current.OutlineParent);
					ancestorPlaceholder.SetProject(this.project);
					stack.Push(ancestorPlaceholder);
					current = current.OutlineParent;
				}
				// When no ancestor rows are needed and the parent is still a group, the task gets
				// a placeholder of its own, and its row nests under that placeholder instead of
				// directly under the group.
				if (stack.Count == 0 && parent is GroupTask2)
				{
					PlaceholderTask ownPlaceholder = new PlaceholderTask(task);
					ownPlaceholder.SetProject(this.project);
					insertIndex = this.GetIndexAfter(parent);
					parent.AdoptChild(ownPlaceholder);
					base.Insert(insertIndex, ownPlaceholder);
					parent = ownPlaceholder;
				}
				while (stack.Count > 0)
				{
					Task next = stack.Pop();
					insertIndex = this.GetIndexAfter(parent);
					parent.AdoptChild(next);
					base.Insert(insertIndex, next);
					parent = next;
				}
			}
			// The task itself is wrapped in a TaskRowSource and placed among parent's children
			// where GetChildInsertIndex decides.
			TaskRowSource rowSource = new TaskRowSource(task);
			rowSource.SetProject(this.project);
			insertIndex = this.GetChildInsertIndex(parent, task);
			parent.AdoptChild(rowSource);
			base.Insert(insertIndex, rowSource);
		}

		/// <summary>
		/// Returns the row index of the last group at this level, in sort order, for which
		/// Compare(task, group) returns 0 or 1. It returns -1 when none does or there are no
		/// groups. Level 0 scans topGroups; deeper levels scan a sorted copy of parentGroup's
		/// outline children.
		/// </summary>
		private int FindGroupIndex(int level, BaseTask task, GroupTask2 parentGroup)
		{
			BaseGroup baseGroup = this.GetGroupDefinition().Items[level];
			int index = -1;
			List<GroupTask2> list = null;
			if (level == 0)
			{
				list = this.topGroups;
			}
			else
			{
				list = new List<GroupTask2>();
				foreach (BaseTask child in parentGroup.OutlineChildren)
				{
					list.Add(child as GroupTask2);
				}
				list.Sort(new Comparison<GroupTask2>(baseGroup.Compare));
			}
			for (int i = list.Count - 1; i >= 0; i--)
			{
				GroupTask2 item = list[i];
				int result = this.CompareGroup(baseGroup, task, item);
				if (result == 0 || result == 1)
				{
					index = base.IndexOf(item);
					break;
				}
			}
			return index;
		}

		private int CompareGroup(BaseGroup group, BaseTask x, BaseTask y)
		{
			return group.Compare(x, y);
		}

		private bool ValuesEqual(object first, object second)
		{
			if (first == null && second == null)
			{
				return true;
			}
			if (first == null || second == null)
			{
				return false;
			}
			return first.Equals(second);
		}

		/// <summary>
		/// Scans parent's outline children from last to first for a placeholder that IsAncestorOf
		/// the task and recurses into the first match. It returns the deepest placeholder on that
		/// path, or null if no child placeholder matches.
		/// </summary>
		private PlaceholderTask FindDeepestPlaceholder(BaseTask task, Task parent)
		{
			ChildCollection outlineChildren = parent.OutlineChildren;
			for (int i = outlineChildren.Count - 1; i >= 0; i--)
			{
				PlaceholderTask placeholder = outlineChildren[i] as PlaceholderTask;
				if (placeholder != null && placeholder.IsAncestorOf(task))
				{
					PlaceholderTask deeper = this.FindDeepestPlaceholder(task, placeholder);
					if (deeper != null)
					{
						return deeper;
					}
					return placeholder;
				}
			}
			return null;
		}

		/// <summary>
		/// A task with its own row is removed by index. Otherwise, the first TaskRowSource whose
		/// aq() is the task is rejected by its outline parent and removed.
		/// </summary>
		private void RemoveTaskRow(Task task)
		{
			int index = base.IndexOf(task);
			if (index == -1)
			{
				foreach (BaseTask current in this.Items)
				{
					TaskRowSource rowSource = current as TaskRowSource;
					if (rowSource != null && rowSource.aq() == task)
					{
						Task outlineParent = current.OutlineParent;
						if (outlineParent != null)
						{
							outlineParent.RejectChild(current);
						}
						base.Remove(current);
						return;
					}
				}
			}
			else
			{
				this.RemoveAt(index);
			}
		}

		/// <summary>
		/// The task's own row, or else the first TaskRowSource whose aq() returns it; -1 when
		/// neither exists.
		/// </summary>
		private int IndexOfRow(Task task)
		{
			int index = base.IndexOf(task);
			for (int i = 0; index == -1 && i < base.Count; i++)
			{
				TaskRowSource rowSource = this.Items[i] as TaskRowSource;
				if (rowSource != null && rowSource.aq() == task)
				{
					index = i;
				}
			}
			return index;
		}

		/// <summary>
		/// One past the row of task.bc() when that is not null, otherwise one past the task's own
		/// row.
		/// </summary>
		private int GetIndexAfter(BaseTask task)
		{
			BaseTask last = task.bc();
			if (last != null)
			{
				return base.IndexOf(last) + 1;
			}
			return base.IndexOf(task) + 1;
		}

		private int GetChildInsertIndex(BaseTask parent, Task task)
		{
			// Keeps wrapped siblings in task-collection order. With no later sibling, the row goes
			// after the parent's last descendant row.
			int taskIndex = this.tasks.IndexOf(task);
			ChildCollection outlineChildren = parent.OutlineChildren;
			for (int i = 0; i < outlineChildren.Count; i++)
			{
				TaskRowSource rowSource = outlineChildren[i] as TaskRowSource;
				if (rowSource != null)
				{
					// Example: a task at collection index 5, under a parent whose wrapped children
					// are at 2 and 7, returns the row index of the child at 7.
					int otherIndex = this.tasks.IndexOf(rowSource.aq());
					if (taskIndex < otherIndex)
					{
						return base.IndexOf(rowSource);
					}
				}
			}
			return this.GetIndexAfter(parent);
		}

		/// <summary>
		/// Does nothing without a current comparer or group levels. With a null parent it takes
		/// initialized rows that have no outline parent; otherwise it takes parent's outline
		/// children. Each row is paired with its Task, which is the row itself or
		/// TaskRowSource.aq(). Children are sorted recursively first, then rows are ordered by
		/// their tasks and their blocks moved.
		/// </summary>
		internal void SortChildren(BaseTask parent)
		{
			if (this.tasks.CurrentComparer == null || this.GetGroupDefinition().Items.Count == 0)
			{
				return;
			}
			List<Task> list = new List<Task>();
			List<BaseTask> list2 = new List<BaseTask>();
			if (parent != null)
			{
				foreach (BaseTask current in parent.OutlineChildren)
				{
					list.Add((current as Task) ?? (current as TaskRowSource).aq());
					list2.Add(current);
				}
			}
			else
			{
				foreach (BaseTask current in this)
				{
					if (current.OutlineParent == null && current.Initialized)
					{
						list.Add((current as Task) ?? (current as TaskRowSource).aq());
						list2.Add(current);
					}
				}
			}
			if (list.Count == 0)
			{
				return;
			}
			BaseTask[] array = list2.ToArray();
			foreach (BaseTask child in array)
			{
				this.SortChildren(child);
			}
			// Sorting the key array reorders array in step, so array ends in comparer order of the
			// underlying tasks.
			Array.Sort<Task, BaseTask>(list.ToArray(), array, this.tasks.CurrentComparer);
			this.ReorderRows(array);
		}

		/// <summary>
		/// A row's block runs from any uninitialized rows directly above it to its last initialized
		/// descendant. Blocks are collected in the given order, the span from the smallest start to
		/// the largest end is removed, and the collected rows are reinserted at that start.
		/// Example: blocks 2..3 (A) and 4..6 (B) passed as B, A leave rows 4,5,6,2,3 at positions
		/// 2..6.
		/// </summary>
		private void ReorderRows(BaseTask[] rows)
		{
			List<BaseTask> list = new List<BaseTask>();
			int first = base.Count;
			int last = -1;
			for (int i = 0; i < rows.Length; i++)
			{
				BaseTask baseTask = rows[i];
				int start = base.IndexOf(baseTask);
				int end = start;
				int next = end;
				while (next < base.Count - 1)
				{
					next++;
					if (this[next].Initialized)
					{
						if (!this.IsAncestor(baseTask, this[next]))
						{
							break;
						}
						end = next;
					}
				}
				while (start > 0 && !this[start - 1].Initialized)
				{
					start--;
				}
				first = Math.Min(first, start);
				last = Math.Max(last, end);
				for (int j = start; j <= end; j++)
				{
					list.Add(this[j]);
				}
			}
			for (int k = last; k >= first; k--)
			{
				base.RemoveAt(k);
			}
			for (int l = list.Count - 1; l >= 0; l--)
			{
				base.Insert(first, list[l]);
			}
		}

		/// <summary>
		/// Follows the OutlineParent chain upward; the task itself never counts as its own
		/// ancestor.
		/// </summary>
		private bool IsAncestor(BaseTask ancestor, BaseTask task)
		{
			while (task.OutlineParent != null)
			{
				task = task.OutlineParent;
				if (task == ancestor)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only Reset is acted on here; other list-change kinds are ignored by this handler.
		/// </summary>
		private void OnTasksListChanged(object sender, ListChangedEventArgs e)
		{
			if (this.changeHandlingSuspended)
			{
				return;
			}
			if (e.ListChangedType == ListChangedType.Reset)
			{
				this.Reload();
			}
		}

		/// <summary>
		/// The new row goes before the row of the task that now follows it in the collection, or at
		/// the end when appended. For example, an insert at index 2 of 5 uses the row index of
		/// tasks[3]. With group levels, initialized summary tasks get no row and other initialized
		/// tasks go through AddGroupedTask.
		/// </summary>
		private void OnTaskInserted(object sender, ItemEventArgs e)
		{
			if (this.changeHandlingSuspended)
			{
				return;
			}
			int index = this.Count;
			Task task = e.NewItem;
			if (e.Index < this.tasks.Count - 1)
			{
				index = this.IndexOfRow(this.tasks[e.Index + 1]);
			}
			if (this.GetGroupDefinition().Items.Count == 0)
			{
				base.Insert(index, task);
			}
			else if (!task.Initialized)
			{
				base.Insert(index, task);
			}
			else if (!task.Summary)
			{
				this.AddGroupedTask(task);
			}
			if (!this.updating)
			{
				this.Refresh();
			}
		}

		/// <summary>
		/// The deleted task arrives in NewItem; its row, or the TaskRowSource that wraps it, is
		/// removed.
		/// </summary>
		private void OnTaskDeleted(object sender, ItemEventArgs e)
		{
			if (this.changeHandlingSuspended)
			{
				return;
			}
			this.RemoveTaskRow(e.NewItem);
			if (!this.updating)
			{
				this.Refresh();
			}
		}

		/// <summary>
		/// A replaced task with its own row is swapped in place. Otherwise every PlaceholderTask
		/// whose UpdateInactiveFromChildren() is the old task has a() called with the new one, and
		/// every TaskRowSource whose aq() is the old task has b() called with it.
		/// </summary>
		private void OnTaskChanged(object sender, ItemEventArgs e)
		{
			if (this.changeHandlingSuspended)
			{
				return;
			}
			int index = base.IndexOf(e.OldItem);
			if (index == -1)
			{
				for (int i = 0; i < this.Items.Count; i++)
				{
					PlaceholderTask placeholder;
					if ((placeholder = (this.Items[i] as PlaceholderTask)) != null && placeholder.UpdateInactiveFromChildren() == e.OldItem)
					{
						placeholder.a(e.NewItem);
					}
					TaskRowSource rowSource;
					if ((rowSource = (this.Items[i] as TaskRowSource)) != null && rowSource.aq() == e.OldItem)
					{
						rowSource.b(e.NewItem);
					}
				}
			}
			else
			{
				base[index] = e.NewItem;
			}
			if (!this.updating)
			{
				this.Refresh();
			}
		}
	}
}
