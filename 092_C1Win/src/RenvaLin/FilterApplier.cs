/*
 * Recomputes the filter flag of every row after a filter change. It refreshes the chart layout and
 * marks the project summary and each row in the view's task model as passing or not. Then it
 * resets the selection to row 0 and raises FilterApplied. With no current filter, every row
 * passes.
 */
using System;

namespace C1.Win.RenvaLin
{
	internal class FilterApplier
	{
		private RenvaLin view;

		public event EventHandler FilterApplied;

		private void OnFilterApplied(EventArgs e)
		{
			if (this.FilterApplied != null)
			{
				this.FilterApplied(this, e);
			}
		}

		private void RaiseFilterApplied()
		{
			this.OnFilterApplied(EventArgs.Empty);
		}

		public FilterApplier(RenvaLin view)
		{
			this.view = view;
		}

		public void ApplyFilter()
		{
			this.view.RefreshChartLayout();
			FilterDefinition filterDefinition = this.view.FilterDefinition;
			TaskModel taskModel = this.view.Project.TaskModel;
			BaseTaskFilter filter = filterDefinition.CurrentFilter;
			bool hasFilter = filter != null;
			BaseTask projectSummary = this.view.Project.ProjectSummary;
			if (hasFilter)
			{
				projectSummary.IsFilterd = filter.ApplyFilter(projectSummary);
				filter.Initialize(this.view);
			}
			else
			{
				projectSummary.IsFilterd = true;
			}
			for (int i = 0; i < taskModel.Count; i++)
			{
				BaseTask task = taskModel[i];
				bool visible = true;
				if (hasFilter)
				{
					if (task is PlaceholderTask)
					{
						visible = false;
					}
					else if (task.Initialized)
					{
						visible = filter.ApplyFilter(task);
					}
					else
					{
						// An uninitialized row passes only when no initialized row follows it. For
						// example, with blank rows at indices 3 and 7 and real tasks up to index
						// 5, row 3 is hidden and row 7 is shown.
						bool hasInitializedAfter = false;
						for (int j = i + 1; j < taskModel.Count; j++)
						{
							BaseTask next = taskModel[j];
							if (next != null && next.Initialized)
							{
								hasInitializedAfter = true;
								break;
							}
						}
						visible = !hasInitializedAfter;
					}
				}
				task.IsFilterd = visible;
			}
			this.view.SelectedTaskIndex = 0;
			this.RaiseFilterApplied();
		}
	}
}
