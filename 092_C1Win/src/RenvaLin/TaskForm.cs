/*
 * Dialog that edits one task of the Gantt view. LoadTask copies the selected task into the
 * controls and builds working copies of its predecessor and resource links in _predItems and
 * _resItems. The event handlers edit those copies and set _isChanged. btnOK_Click checks the
 * copies, packs every value into a TaskProperties record and applies it through
 * ChangeTaskDataCommand. LoadTask has to run first, because only it assigns _gantt and _task,
 * which the handlers and UpdateCost use. _suspendEvents is raised whenever the code itself writes
 * to controls, so handlers neither mark the form changed nor copy editor values back into list
 * items.
 */
namespace C1.Win.RenvaLin
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.ComponentModel;
	using C1.Win.RenvaLin.Localization;

	/// <summary>
	/// Represents Windows form with task properties. 
	/// </summary>
	public partial class TaskForm : Form
	{
		#region Fields (11) 

		// the GanttView control
		private RenvaLin _gantt;
		// the task form is working with
		private Task _task;
		// activation tab
		private FilterMode _activation;
		// selected predecessor index
		private int _selPredIndex;
		// predecessors list
		private List<PredecessorItem> _predItems;
		// edited predecessors list
		private List<Predecessor> _predecessors;
		// selected resource index
		private int _selResIndex;
		// Resources list
		private List<ResourceItem> _resItems;
		// suspend events
		private bool _suspendEvents;
		// is changed
		private bool _isChanged;
		// whether % complete is changed
		private bool _isPercentCompleteChanged;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskForm"/> class.
		/// </summary>
		public TaskForm()
		{
			this.InitializeComponent();
			this.SetStrings();
			// Entry order must follow the enums: SelectedIndex is cast straight to DurationUnits,
			// ConstraintType and PredecessorType in LoadTask and btnOK_Click, so inserting or
			// reordering an entry here shifts every mapping.
			ComboBox.ObjectCollection items = this.cbDurationUnits.Items;
			items.Add( Strings.Task.DurationUnits_Minutes ); //DurationUnits.Minutes
			items.Add( Strings.Task.DurationUnits_Hours ); //DurationUnits.Hours
			items.Add( Strings.Task.DurationUnits_Days ); //DurationUnits.Days
			items.Add( Strings.Task.DurationUnits_Weeks ); //DurationUnits.Weeks
			items.Add( Strings.Task.DurationUnits_Months ); //DurationUnits.Months

			items = this.cbConstraintType.Items;
			items.Add( Strings.Task.ConstraintType_Default ); //ConstraintType.Default
			items.Add( Strings.Task.ConstraintType_StartNoEarlier );
			items.Add( Strings.Task.ConstraintType_StartNoLater );
			items.Add( Strings.Task.ConstraintType_FinishNoEarlier );
			items.Add( Strings.Task.ConstraintType_FinishNoLater );
			items.Add( Strings.Task.ConstraintType_MustStartOn );
			items.Add( Strings.Task.ConstraintType_MustFinishOn );

			items = this.cbPredType.Items;
			items.Add( Strings.Task.PredecessorType_FS ); //PredecessorType.FinishToStart
			items.Add( Strings.Task.PredecessorType_SS ); //PredecessorType.StartToStart
			items.Add( Strings.Task.PredecessorType_FF ); //PredecessorType.FinishToFinish
			items.Add( Strings.Task.PredecessorType_SF ); //PredecessorType.StartToFinish

			// The lists are created once and cleared again by LoadTask, so the form can be loaded
			// more than once.
			_predItems = new List<PredecessorItem>();
			_predecessors = new List<Predecessor>();
			_resItems = new List<ResourceItem>();
		}

		#endregion Constructors 

		#region Private methods

		/// <summary>
		/// Runs after InitializeComponent, so these localized texts replace the designer's literal
		/// captions.
		/// </summary>
		private void SetStrings()
		{
			this.btnCancel.Text = Strings.Common.Cancel;
			this.btnOK.Text = Strings.Common.OK;
			this.label1.Text = Strings.Task.TaskName;
			
			this.tpPredecessors.Text = Strings.Task.Predecessors;
			this.btnRemovePred.Text = Strings.Common.Remove;
			this.btnAddPred.Text = Strings.Common.Add;
			this.label8.Text = Strings.Task.Lag;
			this.label7.Text = Strings.Task.PredecessorType;
			this.label6.Text = Strings.Task.PredecessorTaskName;

			this.tpResources.Text = Strings.Task.Resources;
			this.labCost.Text = Strings.Task.CostInitialValue;
			this.label14.Text = Strings.Task.Cost;
			this.labResUnits.Text = Strings.Task.Units;
			this.label17.Text = Strings.Task.Amount;
			this.label16.Text = Strings.Task.ResourceName;
			this.btnRemoveRes.Text = Strings.Common.Remove;
			this.btnAddRes.Text = Strings.Common.Add;

			this.tpAdvanced.Text = Strings.Task.Advanced;
			this.chkHideBar.Text = Strings.Task.HideTaskBar;
			this.label13.Text = Strings.Task.TaskCalendar;
			this.label12.Text = Strings.Task.ConstraintDate;
			this.label11.Text = Strings.Task.ConstraintType;
			this.label10.Text = Strings.Common.Deadline;

			this.tpNotes.Text = Strings.Task.Notes;

			this.rbManual.Text = Strings.Task.ManuallyScheduled;
			this.label5.Text = Strings.Common.Duration;
			this.label4.Text = Strings.Common.Finish;
			this.label3.Text = Strings.Common.Start;
			this.label2.Text = Strings.Common.PercentComplete;
			this.btnBarStyles.Text = Strings.Task.Styles;
			this.label9.Text = Strings.Task.ScheduleMode;
			this.rbAuto.Text = Strings.Task.AutoScheduled;

            this.chkReflectOnSummary.Text = Strings.Task.ReflectOnSummary;
            this.chkReflectOnGroup.Text = Strings.Task.ReflectOnGroup;

			this.Text = Strings.Task.Title;
		}

		// change indicator

		private void FillPreds()
		{
			// lbPreds holds the very PredecessorItem objects of _predItems in the same order, so a
			// list-box index is also an index into _predItems. The handlers that use _selPredIndex
			// depend on this.
			lbPreds.BeginUpdate();
			lbPreds.Items.Clear();
			foreach(PredecessorItem pitem in _predItems)
			{
				lbPreds.Items.Add(pitem);
			}
			lbPreds.EndUpdate();
		}

		private void FillRes()
		{
			// Same rebuild as FillPreds: lbResources indices match _resItems indices.
			lbResources.BeginUpdate();
			lbResources.Items.Clear();
			foreach(ResourceItem item in _resItems)
			{
				lbResources.Items.Add(item);
			}
			lbResources.EndUpdate();
		}

		// update cost labels
		private void UpdateCost()
		{
			// Cost is the selected resource's Cost times the amount spinner, printed with the
			// view's culture. For example, Cost 12.5 and amount 2 give "25.00". With no row
			// selected, or a row without a resource, it shows "0.00".
			decimal cost = 0;
			if(_selResIndex >= 0)
			{
				Resource res = _resItems[_selResIndex].Resource;
				if(res != null)
					cost = res.Cost*this.numResAmount.Value;
			}
			this.labCost.Text = cost.ToString("#0.00", _gantt.CultureInfo);
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Returns false, leaving the form unfilled, when there is no selected task or
		/// ConfirmEditTask refuses the edit. Otherwise it fills every control and returns true.
		/// </summary>
		internal bool LoadTask(RenvaLin gantt, FilterMode activation, bool isReadOnly)
		{
			_gantt = gantt;
			this.Font = _gantt.CreateDefaultFont();
			_activation = activation;
			Task task = gantt.SelectedTask;
			if(task == null)
				return false;

			if(!_gantt.ConfirmEditTask(task))
				return false;

			_task = task;
			string dateFormat = gantt.Schedule.LongDatePattern;
			string datetimeFormat = gantt.Schedule.DateTimePattern;
			// Kept on while controls are filled, so the handlers guarded by this flag neither
			// record changes nor copy editor values into list items.
			_suspendEvents = true;

			//General settings

			this.txtName.Text = task.Name;
			this.txtNotes.Text = task.Notes;
			// Fraction to percent, for example 0.25 becomes 25.
			this.numPercent.Value = Convert.ToDecimal(task.PercentComplete*100d);
			if(task.Mode == TaskMode.Automatic)
			{
				this.rbManual.Checked = false;
				this.rbAuto.Checked = true;
			}
			else
			{
				this.rbAuto.Checked = false;
				this.rbManual.Checked = true;
			}

			this.dtpStart.CustomFormat = dateFormat;
			if(task.Start == null)
				this.dtpStart.Checked = false;
			else
			{
				this.dtpStart.Checked = true;
				this.dtpStart.Value = task.Start.Value;
			}

			this.dtpFinish.CustomFormat = dateFormat;
			if(task.Finish == null)
				this.dtpFinish.Checked = false;
			else
			{
				this.dtpFinish.Checked = true;
				this.dtpFinish.Value = task.Finish.Value;
			}
			// Called after the radio buttons and both pickers are set, because the duration
			// editors' availability depends on all three.
			this.UpdateDateTimeAvailable();

			// A NaN duration means none is set: the checkbox stays unchecked and numDuration keeps
			// its previous value.
			if(Double.IsNaN(task.Duration))
				this.chkDuration.Checked = false;
			else
			{
				this.chkDuration.Checked = true;
				this.numDuration.Value = Convert.ToDecimal(task.Duration);
			}
			this.cbDurationUnits.SelectedIndex = (int)task.DurationUnits;

			// Advanced
			// + task calendar
			// + constraint type
			// + constraint date
			// + deadline

			this.dtpDeadline.CustomFormat = datetimeFormat;
			if(task.Deadline == null)
				this.dtpDeadline.Checked = false;
			else
			{
				this.dtpDeadline.Checked = true;
				this.dtpDeadline.Value = task.Deadline.Value;
			}

			ComboBox.ObjectCollection items = this.cbPred.Items;
			items.Clear();
			// The first entry, with Id -1, stands for "no task". lbPreds_SelectedIndexChanged
			// matches new PredecessorItems, whose TaskId is -1, against it.
			items.Add(new LookupItem(-1, Strings.Task.UndefinedName, null));
			foreach(Task t in gantt.Tasks)
			{
				// The task itself, unnamed tasks, and tasks that are its ancestors or descendants
				// are not offered as predecessors.
				if(t.ID != task.ID && t.Name.Length > 0 && !t.IsAncestorOf(_task) && !_task.IsAncestorOf(t))
					items.Add(new LookupItem(t.ID, t.Name, t));
			}

			_predItems.Clear();
			_predecessors.Clear();

			foreach(Predecessor p in task.Predecessors)
			{
				Task t = p.PredecessorTask;
				// Predecessors whose task cannot be resolved get no row in the list.
				if(t != null)
				{
					_predItems.Add(new PredecessorItem(t, p));
					_predecessors.Add(p);	// save predecessors to shadow
				}
			}
			FillPreds();

			items = this.cbResName.Items;
			items.Clear();
			items.Add(new LookupItem(-1, Strings.Task.UndefinedName, null));

			foreach(Resource res in gantt.Resources)
			{
				if(res.Name.Length > 0)
					items.Add(new LookupItem(res.ID, res.Name, res));
			}

			_resItems.Clear();
			foreach(ResourceRef res in task.ResourceRefs)
			{
				Resource r = res.Resource;
				if(r != null)
					_resItems.Add(new ResourceItem(r, res));
			}
			FillRes();

			items = this.cbCalendar.Items;
			items.Clear();
			int taskCalID = _task.CalendarID;
			int selectedIndex = 0;

			items.Add(new LookupItem(-1, Strings.WorkTime.DefaultCalendar, null));

			foreach(CustomCalendar cal in gantt.CustomCalendars)
			{
				if(cal.Name.Length > 0)
				{
					// items.Count before Add is the index the calendar will get. For example, with
					// the default entry plus two named calendars, a match on the second gives
					// index 2. If no named calendar matches, the default entry at 0 stays
					// selected.
					if(cal.ID == taskCalID)
						selectedIndex = items.Count;
					items.Add(new LookupItem(cal.ID, cal.Name, cal));
				}
			}
			this.cbCalendar.SelectedIndex = selectedIndex;

			//Advanced
            
			ConstraintType ct = _task.ConstraintType;
			this.cbConstraintType.SelectedIndex = (int)ct;
			this.dtpConstraint.CustomFormat = datetimeFormat;
			if(_task.ConstraintDate == null)
				this.dtpConstraint.Checked = false;
			else
			{
				this.dtpConstraint.Checked = true;
				this.dtpConstraint.Value = _task.ConstraintDate.Value;
			}

			this.chkHideBar.Checked = task.HideBar;

			// Cleared before the first rows are selected, so lbPreds_SelectedIndexChanged and
			// lbResources_SelectedIndexChanged run and fill the editor controls for those rows.
			_suspendEvents = false;
			if(_predItems.Count > 0)
				this.lbPreds.SelectedIndex = 0;
			if(_resItems.Count > 0)
				this.lbResources.SelectedIndex = 0;
            // OnChanged ignores _suspendEvents, so these assignments can set _isChanged.
            // OnVisibleChanged clears that flag when the form is shown.
            this.chkReflectOnSummary.Checked = task.ReflectOnSummary;
            this.chkReflectOnGroup.Checked = task.ReflectOnGroup;

			// Read-only mode disables every editor and the OK button. Only Cancel can close the
			// form.
			if ( isReadOnly )
			{
				txtName.ReadOnly = txtNotes.ReadOnly = true;
				chkDuration.Enabled = false;
				chkHideBar.Enabled = false;
                chkReflectOnSummary.Enabled = false;
                chkReflectOnGroup.Enabled = false;
				dtpConstraint.Enabled = dtpDeadline.Enabled = dtpFinish.Enabled = dtpStart.Enabled = false;
				btnAddPred.Enabled = btnAddRes.Enabled = btnRemovePred.Enabled = btnRemoveRes.Enabled = btnBarStyles.Enabled = btnOK.Enabled = false;
				rbAuto.Enabled = rbManual.Enabled = false;
				cbCalendar.Enabled = cbConstraintType.Enabled = cbDurationUnits.Enabled = cbPred.Enabled = cbPredType.Enabled = cbResName.Enabled = false;
				numDuration.Enabled = numLag.Enabled = numPercent.Enabled = numResAmount.Enabled = false;
			}


			return true;
		}

		#endregion 

		#region Protected methods

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Form.VisibleChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			// On showing, unchecked date pickers are set to today's date. Checked is then cleared
			// again, so they stay unchecked but open at today.
			base.OnVisibleChanged (e);

			if(this.Visible)
			{
				DateTime now = System.DateTime.Now.Date;
				if(!dtpStart.Checked)
				{
					dtpStart.Value = now;
					dtpStart.Checked = false;
				}
				if(!dtpFinish.Checked)
				{
					dtpFinish.Value = now;
					dtpFinish.Checked = false;
				}
				// Picks the starting tab and focus. Predecessors2 keeps the first tab, the
				// Predecessors page. Values not listed change neither tab nor focus.
				switch(_activation)
				{
					case FilterMode.Predecessors2:
						this.ActiveControl = lbPreds.Items.Count > 0 ? (Control)lbPreds : btnAddPred;
						break;
					case FilterMode.Resources2:
						this.tabControl1.SelectedTab = this.tpResources;
						this.ActiveControl = lbResources.Items.Count > 0 ? (Control)lbResources : btnAddRes;
						break;
					case FilterMode.Advanced2:
						this.tabControl1.SelectedTab = this.tpAdvanced;
						this.ActiveControl = cbCalendar;
						break;
					case FilterMode.Notes2:
						this.tabControl1.SelectedTab = this.tpNotes;
						this.ActiveControl = txtNotes;
						break;
				}
				// Changes raised while the controls were filled, before the form became visible,
				// are discarded here.
				_isChanged = false;
			}
		}

		/// <summary>
		/// Closing event.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing (e);
			// btnOK_Click sets Abort when applying the changes fails, and this keeps the dialog
			// open in that case.
			e.Cancel = this.DialogResult == DialogResult.Abort;
		}
		/// <summary>
		/// When nothing changed, OK just closes the dialog. Otherwise each check returns early with
		/// a warning and focus on the offending control, and only a form that passes every check
		/// builds and applies a TaskProperties record.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Moving focus to OK first makes a control still being edited, such as a spin box with
			// typed text, commit its value before it is read.
			this.ActiveControl = this.btnOK;
			if(_isChanged)
			{
				// Start and finish are compared only when both pickers are enabled and checked,
				// which is only possible in manual mode.
				if(this.dtpStart.Enabled && this.dtpFinish.Enabled && this.dtpStart.Checked && this.dtpFinish.Checked && this.dtpStart.Value > this.dtpFinish.Value)
				{
					this.dtpStart.Focus();
					MessageBox.Show(Strings.Task.StartGreaterThanFinish, Strings.Task.MessageTitle, 
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				
				// check predecessor tasks names
                ListBox.ObjectCollection items = this.lbPreds.Items;
				int count = items.Count;
				// Each row is compared only with earlier rows, so the later copy of a duplicate is
				// the one selected. For example, ids 5, 7, 5 stop at row 2. A row still at -1 (no
				// task) is reported before any duplicate check for that row.
				for(int i = 0; i < count; i++)
				{
					int id = ((PredecessorItem)items[i]).TaskId;
					if(id == -1)
					{
						// no task
						this.tabControl1.SelectedTab = this.tpPredecessors;
						this.lbPreds.SelectedIndex = i;
						this.lbPreds.Focus();
						MessageBox.Show(Strings.Task.SelectPredecessorTaskName, Strings.Task.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					for(int j = 0; j < i; j++)
					{
						if(((PredecessorItem)items[j]).TaskId == id)
						{
							// predecessor duplication
							this.tabControl1.SelectedTab = this.tpPredecessors;
							this.lbPreds.SelectedIndex = i;
							this.lbPreds.Focus();
							MessageBox.Show(Strings.Task.PredecessorTaskDuplicated, Strings.Task.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}
				}

				items = this.lbResources.Items;
				count = items.Count;
				// Same checks for resources: -1 means no resource was chosen for the row.
				for(int i = 0; i < count; i++)
				{
					int id = ((ResourceItem)items[i]).ResourceId;
					if(id == -1)
					{
						// no resource
						this.tabControl1.SelectedTab = this.tpResources;
						this.lbResources.SelectedIndex = i;
						this.lbResources.Focus();
						MessageBox.Show(Strings.Task.SpecifyResourceName, Strings.Task.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					for(int j = 0; j < i; j++)
					{
						if(((ResourceItem)items[j]).ResourceId == id)
						{
							// resource duplication
							this.tabControl1.SelectedTab = this.tpResources;
							this.lbResources.SelectedIndex = i;
							this.lbResources.Focus();
							MessageBox.Show(Strings.Task.ResourceNameDuplicated, Strings.Task.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}
				}


				// save predecessors to shadow task
				_task.ToTaskData();
				// The record is filled from the controls and then passed whole to
				// ChangeTaskDataCommand.
				TaskProperties rec = new TaskProperties();
				Task task = _task;
				Schedule schedule = task.Project.View.Schedule;
			
				rec.Name = this.txtName.Text;
				rec.SetNotes(this.txtNotes.Text);
				// pc is the completed amount in duration units, taken from the task before any
				// change. For example, PercentComplete 0.4 and Duration 10 give 4.
				double pc = Double.NaN;
				rec.SetIsActive(this.chkHideBar.Checked);
				if(task.PercentComplete > 0 && !Double.IsNaN(task.Duration))
					pc = task.PercentComplete*task.Duration;

				// Only the date part of the deadline picker is passed, through SetStartDate, or
				// null when it is unchecked.
				if(this.dtpDeadline.Checked)
					rec.SetStartDate(this.dtpDeadline.Value.Date);
				else
					rec.SetStartDate(null);

				LookupItem item = (LookupItem)cbCalendar.SelectedItem;
				// Starts from the task's current CalendarID, then takes the selected combo entry's
				// Id. The default-calendar entry gives -1.
				rec.SetPercentComplete(_task.CalendarID);
				if(item != null)
					rec.SetPercentComplete(item.Id);

				// Manual mode: dates come from the pickers, the constraint is reset to Default
				// with no date, and duration stays NaN unless set below.
				if(this.rbManual.Checked)
				{
					rec.SetMode(TaskMode.Manual);
					rec.SetDuration(Double.NaN);
					if(this.dtpStart.Checked)
						rec.SetActualStart(this.dtpStart.Value);
					else
						rec.SetActualStart(null);
					if(this.dtpFinish.Checked)
						rec.SetActualFinish(this.dtpFinish.Value);
					else
						rec.SetActualFinish(null);
					// A typed duration is passed only when a start or a finish date is missing.
					// With both dates checked, UpdateDateTimeAvailable has already disabled the
					// duration editors.
					if(this.chkDuration.Checked)
					{
						if(!rec.GetActualFinish().HasValue || !rec.GetActualStart().HasValue)
							rec.SetDuration(Convert.ToDouble(this.numDuration.Value));
					}
					rec.SetConstraintKind(ConstraintType.Default);
					rec.SetConstraintDate(null);
				}
				else
				{ // automatic
					rec.SetMode(TaskMode.Automatic);
					rec.SetActualStart(null);
					rec.SetActualFinish(null);

					// Automatic mode: explicit dates are cleared. The constraint type falls back
					// to the task's own when nothing is selected.
					int ct = this.cbConstraintType.SelectedIndex;
					rec.SetConstraintKind(_task.ConstraintType);
					if(ct >= 0)
						rec.SetConstraintKind((ConstraintType)ct);
					// dtpConstraint is enabled only for a non-Default constraint type, so a
					// Default type always saves a null constraint date.
					if(this.dtpConstraint.Enabled && this.dtpConstraint.Checked)
						rec.SetConstraintDate(this.dtpConstraint.Value.Date);
					else
						rec.SetConstraintDate(null);
					rec.SetDuration(this.chkDuration.Checked ? Convert.ToDouble(this.numDuration.Value) : Double.NaN);
				}
				// Same fallback as the constraint type: the task's units are used unless a combo
				// entry is selected.
				int durUnits = this.cbDurationUnits.SelectedIndex;
				rec.SetDurationUnit(_task.DurationUnits);
				if(durUnits >= 0)
					rec.SetDurationUnit((DurationUnits)durUnits);

				// redefine predecessors
				List<Predecessor> preds = rec.GetPredecessors();
				// Rebuilt from the working copies, so rows added, removed or edited in the dialog
				// are what gets saved.
				foreach(PredecessorItem pitem in _predItems)
				{
					preds.Add(new Predecessor(pitem.TaskId, pitem.PredType, pitem.Lag));
				}

				// redefine resources
				List<ResourceRef> res = rec.GetResourceRefs();
				// Cleared first so only the dialog's rows remain, each with its edited amount.
				res.Clear();
				foreach(ResourceItem ritem in _resItems)
				{
					res.Add(new ResourceRef(ritem.ResourceId, ritem.Amount));
				}

				// try to preserve % completed
				rec.SetEffort(task.PercentComplete);
				// The percent spinner wins only if the user changed it by key or mouse. Otherwise
				// the earlier pc is divided by the current duration. With pc 4 and Duration 10
				// this passes 4 / 10 = 0.4.
				if(this._isPercentCompleteChanged)
				{
					rec.SetEffort(Convert.ToDouble(numPercent.Value)*0.01);
				}
				else if(!double.IsNaN(pc) && !double.IsNaN(task.Duration) && task.Duration > 0)
				{
					rec.SetEffort(pc / task.Duration);
				}
				// The two reflect checkboxes are passed through SetIsMilestone and SetIsCompleted
				// respectively.
				rec.SetIsMilestone(this.chkReflectOnSummary.Checked); 
				rec.SetIsCompleted(this.chkReflectOnGroup.Checked); 


				// apply changes
				ChangeTaskDataCommand cmd = new ChangeTaskDataCommand(_gantt, task, rec);
				// OK requires both the command and ScheduleFromLinks to succeed. Because of
				// short-circuiting, ScheduleFromLinks is not called when Execute fails. Abort is
				// then cancelled in OnClosing.
				DialogResult = cmd.Execute(true) && task.ScheduleFromLinks() ? DialogResult.OK : DialogResult.Abort; 

			}
			else
				DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// &amp;&amp; binds before ||, so the duration editors are disabled either in manual mode
		/// with both dates checked, or when rbManual is disabled (read-only). Otherwise the spinner
		/// follows the checkbox.
		/// </summary>
		private void UpdateDateTimeAvailable()
		{
			if(this.rbManual.Checked && this.dtpStart.Checked && this.dtpFinish.Checked || !this.rbManual.Enabled)
			{
				this.chkDuration.Enabled = false;
				this.numDuration.Enabled = false;
			}
			else
			{
				this.chkDuration.Enabled = true;
				this.numDuration.Enabled = chkDuration.Checked;
			}
		}

		/// <summary>
		/// Shared by the start and finish pickers. Checking or unchecking a date can switch the
		/// duration editors on or off.
		/// </summary>
		private void dt_ValueChanged(object sender, EventArgs e)
		{
			if(!_suspendEvents)
			{
				UpdateDateTimeAvailable();
				this._isChanged = true;
			}
		}

		/// <summary>
		/// Shared change marker for many controls wired in the designer, not only the percent
		/// spinner. It ignores writes made under _suspendEvents.
		/// </summary>
		private void numPercent_ValueChanged(object sender, EventArgs e)
		{
			if(!_suspendEvents)
			{
				this._isChanged = true;
			}
		}

		/// <summary>
		/// Fires only on key or mouse release, so values set in code never raise
		/// _isPercentCompleteChanged.
		/// </summary>
		private void numPercent_Changed(object sender, KeyEventArgs e)
		{
			if(numPercent.Value != (decimal)_task.PercentComplete)
				this._isPercentCompleteChanged = true;
		}

		private void numPercent_MouseChanged(object sender, MouseEventArgs e)
		{
			if(numPercent.Value != (decimal)_task.PercentComplete)
				this._isPercentCompleteChanged = true;
		}

		/// <summary>
		/// Does not check _suspendEvents, so the Notes tab caption also follows text set by
		/// LoadTask.
		/// </summary>
		private void txtBar_TextChanged(object sender, EventArgs e)
		{
			if(this.txtNotes.Text.Length > 0)
				this.tpNotes.Text = Strings.Task.NotesNotEmpty;
			else
				this.tpNotes.Text = Strings.Task.Notes;
			this._isChanged = true;
		}

		private void txtNotes_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(e.KeyChar == 1)
			{ // CTRL+A
				txtNotes.SelectAll();
				// Marking the key handled stops the text box from processing that character itself
				// after the text has been selected.
				e.Handled = true;
			}
		}

		/// <summary>
		/// Wired to rbManual.CheckedChanged and acts only when manual becomes checked. The pickers
		/// are enabled even while events are suspended, so LoadTask leaves them in the right state.
		/// </summary>
		private void rbAuto_CheckedChanged(object sender, EventArgs e)
		{
			if(this.rbManual.Checked)
			{
				this.dtpStart.Enabled = true;
				this.dtpFinish.Enabled = true;
				this.cbConstraintType.Enabled = false;
				this.dtpConstraint.Enabled = false;
				if(!_suspendEvents)
				{
					this.UpdateDateTimeAvailable();
					this._isChanged = true;
				}
			}
		}

		private void rbManual_CheckedChanged(object sender, EventArgs e)
		{
			if(this.rbAuto.Checked)
			{
				this.cbConstraintType.Enabled = true;
				// Updates dtpConstraint's Enabled state for the constraint type already selected,
				// now that the combo is enabled again.
				this.cbConstraintType_SelectedIndexChanged(sender, e);
				this.dtpStart.Enabled = false;
				this.dtpFinish.Enabled = false;
				if(!_suspendEvents)
				{
					this.UpdateDateTimeAvailable();
					this._isChanged = true;
				}
			}
		}

		private void chkDuration_CheckedChanged(object sender, EventArgs e)
		{
			// A programmatic toggle while the checkbox is disabled changes nothing here.
			if(this.chkDuration.Enabled)
			{
				this.numDuration.Enabled = this.chkDuration.Checked;
				this._isChanged = true;
			}

		}

		private void cbConstraintType_SelectedIndexChanged(object sender, EventArgs e)
		{
            // The constraint date is editable only for non-Default types. For example, index 0
            // (Default) disables it. Nothing changes while the combo is disabled or has no
            // selection.
            if (this.cbConstraintType.Enabled && this.cbConstraintType.SelectedIndex >= 0)
                this.dtpConstraint.Enabled = ( (ConstraintType)this.cbConstraintType.SelectedIndex ) != ConstraintType.Default; 
		}
		
		private void lbPreds_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignored during code-driven selection changes. Otherwise it records the row in
			// _selPredIndex and copies that row into the editors under _suspendEvents, so their
			// own handlers do not write the values back.
			if(_suspendEvents)
				return;
			this._selPredIndex = this.lbPreds.SelectedIndex;
			_suspendEvents = true;
			if(_selPredIndex >= 0)
			{
				PredecessorItem item = (PredecessorItem)this.lbPreds.Items[_selPredIndex];
				ComboBox.ObjectCollection items = this.cbPred.Items;
				this.cbPred.Enabled = false;
				// cbPred is enabled only if the row's TaskId matches a combo entry. New rows match
				// the Id -1 entry. A task missing from the filtered combo leaves cbPred disabled.
				for(int i = 0; i < items.Count; i++)
				{ // select item
					if(((LookupItem)items[i]).Id == item.TaskId)
					{
						this.cbPred.Enabled = true;
						this.cbPred.SelectedIndex = i;
						break;
					}
				}
				this.cbPredType.SelectedIndex = (int)item.PredType;
				this.numLag.Value = Convert.ToDecimal(item.Lag); 
			}
			else
			{
				// With no row selected, the editors are emptied and cbPred is disabled.
				this.cbPred.SelectedIndex = -1;
				this.cbPred.Enabled = false;
				this.cbPredType.SelectedIndex = -1;
				this.numLag.Value = 0;
			}
			_suspendEvents = false;
		}

		private void lbResources_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(_suspendEvents)
				return;
			// Same pattern as lbPreds_SelectedIndexChanged, except cbResName is always enabled for
			// a selected row and the cost label is refreshed.
			this._selResIndex = this.lbResources.SelectedIndex;
			_suspendEvents = true;
			if(_selResIndex >= 0)
			{
				ResourceItem item = (ResourceItem)this.lbResources.Items[_selResIndex];
				ComboBox.ObjectCollection items = this.cbResName.Items;
				this.cbResName.Enabled = true;
				for(int i = 0; i < items.Count; i++)
				{ // select item
					if(((LookupItem)items[i]).Id == item.ResourceId)
					{
						this.cbResName.SelectedIndex = i;
						break;
					}
				}
				this.numResAmount.Value = Convert.ToDecimal(item.Amount); 
			}
			else
			{
				this.cbResName.SelectedIndex = -1;
				this.cbResName.Enabled = false;
				this.numResAmount.Value = 0;
			}
			UpdateCost();
			_suspendEvents = false;
		}

		private void cbPred_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Type and lag are editable only once a real task is chosen. The Id -1 entry or an
			// empty selection disables them.
			if(this.cbPred.Enabled)
			{
				LookupItem selItem = (LookupItem)this.cbPred.SelectedItem;
				if(selItem != null && selItem.Id != -1)
				{
					this.cbPredType.Enabled = true;
					this.numLag.Enabled = true;
				}
				else
				{
					this.cbPredType.Enabled = false;
					this.numLag.Enabled = false;
				}
			}
		}

		private void cbResName_SelectedIndexChanged(object sender, EventArgs e)
		{
			LookupItem selItem = (LookupItem)cbResName.SelectedItem;
			Resource res = null;
			if(selItem != null && selItem.Id != -1)
			{
				// The amount editor is enabled only for a resource found by Id. The units label
				// shows its unit in parentheses, for example "kg" becomes "(kg)".
				res = _gantt.Resources.Search(selItem.Id);
			}
			if(res != null)
			{
				if(res.UnitOfMeasure.Length > 0)
					this.labResUnits.Text = "(" + res.UnitOfMeasure + ")";
				else
					this.labResUnits.Text = String.Empty;
				this.numResAmount.Enabled = true;
			}
			else
			{
				this.labResUnits.Text = String.Empty;
				this.numResAmount.Enabled = false;
			}
			UpdateCost();
		}

		private void btnAddPred_Click(object sender, EventArgs e)
		{
			// The new row has TaskId -1 and type FinishToStart, and btnOK_Click rejects it until a
			// task is chosen. With two rows, the new one gets index 2.
			int index = _predItems.Count;
			_predItems.Add(new PredecessorItem());
			FillPreds();
			this.lbPreds.TopIndex = index;
			this.lbPreds.SelectedIndex = index;
			this._isChanged = true;
		}

		private void btnRemovePred_Click(object sender, EventArgs e)
		{
			int index = this.lbPreds.SelectedIndex;
			if(index >= 0 && index < _predItems.Count)
			{
				_predItems.RemoveAt(index);
				FillPreds();
				// After removing the last row the selection moves up one. For example, removing
				// index 2 of 3 selects index 1. Removing the only row leaves index -1 and no
				// selection.
				if(index == _predItems.Count)
					index--;
				if(index >= 0)
				{
					this.lbPreds.TopIndex = index;
					this.lbPreds.SelectedIndex = index;
				}
				// Called directly so _selPredIndex and the editors are refreshed even when no row
				// is left to select.
				this.lbPreds_SelectedIndexChanged(sender, e);
				this._isChanged = true;
			}
		}

		private void btnAddRes_Click(object sender, EventArgs e)
		{
			// A new resource row starts with amount 1 and no resource (ResourceId -1), which
			// btnOK_Click rejects until a resource is chosen.
			int index = _resItems.Count;
			_resItems.Add(new ResourceItem());
			FillRes();
			this.lbResources.TopIndex = index;
			this.lbResources.SelectedIndex = index;
			this._isChanged = true;
		}

		private void btnRemoveRes_Click(object sender, EventArgs e)
		{
			int index = this.lbResources.SelectedIndex;
			if(index >= 0 && index < _resItems.Count)
			{
				_resItems.RemoveAt(index);
				FillRes();
				// Same selection adjustment as btnRemovePred_Click.
				if(index == _resItems.Count)
					index--;
				if(index >= 0)
				{
					this.lbResources.TopIndex = index;
					this.lbResources.SelectedIndex = index;
				}
				this.lbResources_SelectedIndexChanged(sender, e);
				this._isChanged = true;
			}
		}

		private void pred_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Runs only on a user's commit in cbPred. It writes the chosen Id and name into the
			// selected row, then rebuilds the list so the row shows the new name. Reselection
			// happens under _suspendEvents so the editors are not reloaded.
			if(!_suspendEvents && _selPredIndex >= 0)
			{
				LookupItem nitem = (LookupItem)cbPred.SelectedItem;
				if(nitem != null)
				{
					_suspendEvents = true;
					_predItems[_selPredIndex].SetTask(nitem.Id, nitem.Name);
					FillPreds();
					this.lbPreds.TopIndex = _selPredIndex;
					this.lbPreds.SelectedIndex = _selPredIndex;
					_suspendEvents = false;
					this._isChanged = true;
				}
			}
		}

		private void res_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!_suspendEvents && _selResIndex >= 0)
			{
				LookupItem itm = (LookupItem)cbResName.SelectedItem;
				if(itm != null)
				{
					_suspendEvents = true;
					// The Id -1 entry has a null Tag, so choosing it clears the row's resource and
					// its ResourceId returns to -1.
					_resItems[_selResIndex].SetResource(itm.Tag as Resource);
					FillRes();
					this.lbResources.TopIndex = _selResIndex;
					this.lbResources.SelectedIndex = _selResIndex;
					this.UpdateCost();
					_suspendEvents = false;
					this._isChanged = true;
				}
			}
		}
		
		private void predType_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if(!_suspendEvents && _selPredIndex >= 0)
			{
				// The combo index is cast to PredecessorType, relying on the order of entries set
				// in the constructor.
				_predItems[_selPredIndex].PredType = (PredecessorType)cbPredType.SelectedIndex; 
				this._isChanged = true;
			}
		}

		private void lag_ValueChanged(object sender, EventArgs e)
		{
			if(!_suspendEvents && _selPredIndex >= 0)
			{
				// Lag is stored in the row as a double, in the spinner's units.
				_predItems[_selPredIndex].Lag = Convert.ToDouble(numLag.Value); 
				this._isChanged = true;
			}
		}

		private void resAmount_ValueChanged(object sender, EventArgs e)
		{
			if(!_suspendEvents && _selResIndex >= 0)
			{
				// Amount changes update the selected row and the cost label together.
				_resItems[_selResIndex].Amount = Convert.ToDouble(numResAmount.Value); 
				UpdateCost();
				this._isChanged = true;
			}
		}

		private void btnBarStyles_Click(object sender, EventArgs e)
		{
			// Opens the view's tools dialog. It does not mark this form changed.
			_gantt.ShowToolsDialog();
		}

		private void OnChanged(object sender, EventArgs e)
		{
			// Unconditional change marker used by the two reflect checkboxes.
			_isChanged = true;
		}
 
		#endregion

		#region Inner Classes

		// combo box item: ID, display name and associated object
		private class LookupItem
		{
			// assigned ID
			private int _id;
			// assigned name
			private string _name;
			// associated object
			private object _res;

			/// <summary>
			/// Combo entry holding an Id, a display name and an optional object. Id -1 is used for
			/// the "undefined" or default entries, which have a null object.
			/// </summary>
			internal LookupItem(int id, string name, object res)
			{
				this._id = id;
				this._name = name;
				this._res = res;
			}
			
			internal int Id
			{
				get { return this._id; }
			}

			internal string Name
			{
				get { return this._name; }
			}

			internal object Tag
			{
				get { return this._res; }
			}

			/// <summary>
			/// The combo box displays this text.
			/// </summary>
			public override string ToString()
			{
				return this._name;
			}

			/// <summary>
			/// The hash comes from the name, while equality stays by reference since Equals is not
			/// overridden.
			/// </summary>
			public override int GetHashCode()
			{
				return this._name.GetHashCode();
			}
		}

		// Predecessor list item
		private class PredecessorItem
		{
			// Task ID
			private int _id = -1;
			// Task Name
			private string _name;
			// Predecessor Type
			private PredecessorType _predType;
			// Predecessor Lag
			private double _lag;


			/// <summary>
			/// Placeholder row: TaskId -1, the undefined name, FinishToStart and lag 0.
			/// </summary>
			internal PredecessorItem()
			{
				this._name = Strings.Task.UndefinedName;
				this._predType = PredecessorType.FinishToStart; 
			}

			/// <summary>
			/// Copies the task's Id and name and the link's type and lag. Later edits change this
			/// item, not the task's Predecessor.
			/// </summary>
			internal PredecessorItem(Task task, Predecessor pred)
			{
				this._id = task.ID;
				this._name = task.Name;
				this._predType = pred.PredecessorType;
				this._lag = pred.Lag;
			}

			internal int TaskId
			{
				get { return this._id; }
			}

			internal PredecessorType PredType
			{
				get { return this._predType; }
				set { this._predType = value; }
			}

			internal double Lag
			{
				get { return this._lag; }
				set { this._lag = value; }
			}

			internal void SetTask(int taskID, string name)
			{
				this._id = taskID;
				this._name = name;
			}

			public override string ToString()
			{
				// An empty name falls back to the unnamed-task text.
				if(this._name.Length > 0)
					return this._name;
				
				return Strings.Task.UnnamedTaskName; 
			}

			public override int GetHashCode()
			{
				return this.ToString().GetHashCode();
			}
		}

		/// <summary>
		/// Working copy of one resource assignment: a resource, which may be null, and an amount
		/// that defaults to 1 for new rows.
		/// </summary>
		private class ResourceItem
		{
			// resource
			private Resource _res;
			// amount			
			private double _amount;

			internal ResourceItem()
			{
				this._amount = 1;
			}

			internal ResourceItem(Resource res, ResourceRef task)
			{
				this._res = res;
				this._amount = task.Amount;
			}

			internal Resource Resource
			{
				get { return this._res; }
			}

			internal int ResourceId
			{
				// -1 without a resource, matching the Id of the undefined combo entry.
				get
				{
					if(this._res== null)
						return -1;
					return this._res.ID;
				}
			}

			internal double Amount
			{
				get { return this._amount; }
				set { this._amount = value; }
			}

			internal void SetResource(Resource res)
			{
				this._res = res;
			}

			public override string ToString()
			{
				// The list shows the undefined name until a resource is set.
				if(this._res == null)
					return Strings.Task.UndefinedName;
				return this._res.Name;
			}

			public override int GetHashCode()
			{
				return this.ToString().GetHashCode();
			}
		}

		#endregion

    }
}
