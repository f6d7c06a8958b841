// A set of bar styles for the view, the project summary and the tasks, written from its callers (FormatBarForm's
// OK, Operations.cs' ApplyPairCommand, RenvaLin.ApplyBarStyles); no part declares it. The view's constructor
// form takes a copy of the styles in use (the state to go back to); the bar styles dialog adds the edited ones.
using System;
using System.Collections.Generic;

namespace C1.Win.RenvaLin
{
	/// <summary>The bar styles of one owner: a task (its ID), the project summary or the whole view (-1).</summary>
	internal class BarStyleEntry
	{
		readonly int _taskId;
		readonly bool _isLocal;
		readonly List<BarStyle> _barStyles = new List<BarStyle>();

		internal BarStyleEntry(IEnumerable<BarStyle> barStyles, int taskId, bool isLocal)
		{
			_taskId = taskId;
			_isLocal = isLocal;
			foreach (BarStyle style in barStyles)
				_barStyles.Add((BarStyle)style.Clone());
		}

		internal int GetTaskId() { return _taskId; }

		/// <summary>Whether the styles belong to a task (and its edit is confirmed) rather than to the view.</summary>
		internal bool GetIsLocal() { return _isLocal; }

		internal IList<BarStyle> GetBarStyles() { return _barStyles; }

		internal void Dispose()
		{
			foreach (BarStyle style in _barStyles)
				style.Dispose();
			_barStyles.Clear();
		}
	}

	internal class BarStyleChanges : IDisposable
	{
		readonly List<BarStyleEntry> _entries = new List<BarStyleEntry>();

		internal BarStyleChanges()
		{
		}

		/// <summary>A copy of the styles the view uses now: its own, the project summary's and each task's.</summary>
		internal BarStyleChanges(RenvaLin view)
		{
			Add(view.BarStyles, -1, false);
			Task summary = view.Project.ProjectSummary;
			Add(summary.BarStyles, summary.ID, true);
			foreach (Task task in view.Tasks)
				if (task.BarStyles.Count > 0)
					Add(task.BarStyles, task.ID, true);
		}

		internal void Add(IEnumerable<BarStyle> barStyles, int taskId, bool isLocal)
		{
			_entries.Add(new BarStyleEntry(barStyles, taskId, isLocal));
		}

		internal IList<BarStyleEntry> GetEntries()
		{
			return _entries;
		}

		public void Dispose()
		{
			foreach (BarStyleEntry entry in _entries)
				entry.Dispose();
			_entries.Clear();
		}
	}
}
