// The Gantt view's task-editing commands that RenvaLin.TaskCommands.cs, TaskMarquee.cs and GanttChartGrid.cs create and no
// part declares, written from those callers on the view's own operations (InsertTask, RemoveTask(s),
// IndentTasks, OutdentTasks) and Operations.cs' command bases: each does one change and undoes it.
using System;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	// Inserts a new task at a row.
	class IndentCommand : BaseCommand
	{
		readonly int row;
		readonly Task task;

		public IndentCommand(RenvaLin view, int row, Task task) : base(view)
		{
			this.row = row;
			this.task = task;
		}

		protected override void Do() { View.InsertTask(row, task, false); }
		protected override void Undo() { View.RemoveTask(task); }
	}

	// Inserts a new summary task at a row, and a first subtask under it when one is given.
	class InsertBelowCommand : BaseCommand
	{
		readonly int row;
		readonly Task summaryTask;
		readonly Task subtask;

		public InsertBelowCommand(RenvaLin view, int row, Task summaryTask, Task subtask) : base(view)
		{
			this.row = row;
			this.summaryTask = summaryTask;
			this.subtask = subtask;
		}

		protected override void Do()
		{
			View.InsertTask(row, summaryTask, false);
			if (subtask != null)
			{
				View.InsertTask(row + 1, subtask, false);
				View.IndentTasks(new Task[] { subtask });
			}
		}

		protected override void Undo()
		{
			if (subtask != null)
				View.RemoveTask(subtask);
			View.RemoveTask(summaryTask);
		}
	}

	// Moves the task of a row one outline level up.
	class OutdentCommand : BaseCommand
	{
		readonly Task[] tasks;

		public OutdentCommand(RenvaLin view, int row) : base(view)
		{
			Task task = view.Grid.Rows[row].DataSource as Task;
			tasks = task != null ? new Task[] { task } : new Task[0];
		}

		protected override void Do() { if (tasks.Length > 0) View.OutdentTasks(tasks); }
		protected override void Undo() { if (tasks.Length > 0) View.IndentTasks(tasks); }
	}

	// Moves tasks one outline level down, under the task above them.
	class PromoteCommand : TaskArrayCommand
	{
		public PromoteCommand(RenvaLin view, Task[] tasks) : base(view, tasks)
		{
		}

		protected override void Do() { View.IndentTasks(tasks); }
		protected override void Undo() { View.OutdentTasks(tasks); }
	}

	// Deletes tasks; undo puts each back at the row it had.
	class DeleteCommand : BaseCommand
	{
		readonly int[] rows;
		readonly Task[] tasks;

		public DeleteCommand(RenvaLin view, int[] rows, Task[] tasks) : base(view)
		{
			this.rows = rows;
			this.tasks = tasks;
		}

		protected override void Do() { View.RemoveTasks(tasks); }

		protected override void Undo()
		{
			// rows ascending, so each row index is the one the task had among the tasks put back before it
			for (int i = 0; i < tasks.Length; i++)
				View.InsertTask(rows[i], tasks[i], false);
		}
	}

	// Creates a task's bar by dragging: the task gets the dragged dates.
	class MoveTaskCommand : TaskMoveCommand
	{
		public MoveTaskCommand(RenvaLin view, BaseTask task, DateTime newStart, DateTime newEnd) : base(view, task, newStart, newEnd) { }

		protected override void Do() { GetTask().SetFinish(GetStart(), GetFinish()); }
		protected override void Undo() { GetTask().ApplyTaskLogicalData(GetState()); }
	}

	// Moves a task's deadline.
	class MoveDeadlineCommand : TaskCommand
	{
		readonly DateTime? oldDeadline;
		readonly DateTime? newDeadline;

		public MoveDeadlineCommand(RenvaLin view, BaseTask task, DateTime? deadline) : base(view, task)
		{
			oldDeadline = task.Deadline;
			newDeadline = deadline;
		}

		protected override void Do() { task.Deadline = newDeadline; }
		protected override void Undo() { task.Deadline = oldDeadline; }
	}

	// Asks how a task whose bar starts on a nonworking day is scheduled: moved to the next working day or with
	// that day made working.
	class MoveTaskConflictForm : Form
	{
		readonly RadioButton _moveToNextWorking = new RadioButton();
		readonly RadioButton _makeWorking = new RadioButton();

		public MoveTaskConflictForm(RenvaLin view, DateTime start, DateTime nextWorkingDay)
		{
			Text = "RenvaLin";
			Font = view.CreateDefaultFont();
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(360, 130);
			Label text = new Label { AutoSize = false, Text = string.Format("{0} is a nonworking day.", start.ToShortDateString()) };
			text.SetBounds(10, 10, 340, 20);
			_moveToNextWorking.Text = string.Format("Move the task to the next working day ({0}).", nextWorkingDay.ToShortDateString());
			_moveToNextWorking.SetBounds(10, 35, 340, 20);
			_moveToNextWorking.Checked = view.Options.HowToResolveStartConflict == ResolveStartConflict.MoveToNextWorking;
			_makeWorking.Text = "Make the day a working day.";
			_makeWorking.SetBounds(10, 58, 340, 20);
			_makeWorking.Checked = !_moveToNextWorking.Checked;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			ok.SetBounds(194, 95, 75, 23);
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			cancel.SetBounds(275, 95, 75, 23);
			Controls.AddRange(new Control[] { text, _moveToNextWorking, _makeWorking, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		internal ResolveStartConflict GetSelectedResolution()
		{
			return _makeWorking.Checked ? ResolveStartConflict.MakeWorking : ResolveStartConflict.MoveToNextWorking;
		}
	}
}

namespace C1.Win.RenvaLin
{
	// Zooms the chart to a number of timescale units (the zoom dialog, ZoomForm), undoably as the other zooms.
	class ApplyTimescale : ZoomCommand
	{
		readonly TimescaleUnits units;
		readonly int count;

		public ApplyTimescale(RenvaLin view, TimescaleUnits units, int count) : base(view)
		{
			this.units = units;
			this.count = count;
		}

		protected override void Do()
		{
			if (GetZoomState() != null)
			{
				base.Do();
			}
			else
			{
				View.Zoom(units, count);
				SetZoomState(View.GetTimescaleState());
			}
		}
	}
}

namespace C1.Win.RenvaLin
{
	// Changes a dependency's type and lag (the link dialog).
	class ChangeLinkCommand : BaseCommand
	{
		readonly Predecessor link;
		readonly PredecessorType oldType, newType;
		readonly double oldLag, newLag;

		public ChangeLinkCommand(RenvaLin view, Predecessor link, PredecessorType type, double lag) : base(view)
		{
			this.link = link;
			oldType = link.PredecessorType;
			oldLag = link.Lag;
			newType = type;
			newLag = lag;
		}

		protected override void Do() { link.PredecessorType = newType; link.Lag = newLag; }
		protected override void Undo() { link.PredecessorType = oldType; link.Lag = oldLag; }
	}

	// Deletes a dependency (the link dialog); undo puts it back on its task.
	class DeleteLinkCommand : BaseCommand
	{
		readonly Predecessor link;
		readonly Task owner;

		public DeleteLinkCommand(RenvaLin view, Predecessor link) : base(view)
		{
			this.link = link;
			owner = link.OwnerTask;
		}

		protected override void Do() { owner.Predecessors.Remove(link); }
		protected override void Undo() { owner.Predecessors.Add(link); }
	}
}
