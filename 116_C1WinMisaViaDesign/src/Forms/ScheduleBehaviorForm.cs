/*
 * Shows a floating panel of check boxes that edit the behavior properties of a MisaVia schedule.
 * The schedule-taking constructor loads the schedule's current values into the boxes while
 * _initializing is set, so the CheckedChanged handlers stay silent during that load. After that,
 * each handler passes a property name and the box's new value to SetValue. The five edit-operation
 * boxes each add or remove one EditOptions flag, and the All and None boxes are kept in step with
 * them by cascading Checked changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.MisaVia;
using SmartAssembly.Attributes;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>
	/// Form that shows schedule behavior options.
	/// </summary>
	[DoNotObfuscateType()]
	internal class ScheduleBehaviorForm : BaseFloatieForm
	{
		#region Public members
		/// <summary>
		/// Builds and localizes the controls only; Initialize is not run, so the boxes keep the
		/// states set in InitializeComponent.
		/// </summary>
		internal ScheduleBehaviorForm()
		{
			InitializeComponent();

			C1.Win.Localization.StringsManager.LocalizeControl(
				typeof(C1.Win.MisaVia.Localization.Strings),
				this, this.GetType());
		}
		internal ScheduleBehaviorForm(MisaVia schedule)
		{
			_schedule = schedule;
			_component = _schedule;

			InitializeComponent();

			C1.Win.Localization.StringsManager.LocalizeControl(
				typeof(C1.Win.MisaVia.Localization.Strings),
				this, this.GetType());

			// Must follow InitializeComponent, because it writes into the check boxes created
			// there.
			Initialize();
		}
		#endregion
		#region Protected members
		/// <summary>
		/// Determines if reset link is selectable by evaluating current state of properties.
		/// </summary>
		/// <returns>true if any property differs from its default value, false otherwise</returns>
		protected override bool RefreshControlsState()
		{
			// Only _chkAll stands for the edit options here, since unchecking any single edit box
			// also clears _chkAll. Defaults are work-time-only and large buttons off and every
			// other listed box on.
			return !_chkAll.Checked || !_chkContextMenu.Checked || !_chkReminder.Checked ||
				!_chkToolTip.Checked || !_chkShowTitle.Checked || _chkWorkTime.Checked || _chkLargeButtons.Checked
				|| !_chkWeekViewType.Checked || !_chkAllDay.Checked || !_chkTimeLineStyle.Checked;
		}

		/// <summary>
		/// Resets all properties values to defaults.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			// Checking _chkAll fires its handler, which checks the five edit boxes; each box whose
			// state changes then adds its flag to EditOptions.
			_chkAll.Checked = true;
			_chkContextMenu.Checked = true;
			_chkReminder.Checked = true;
			_chkToolTip.Checked = true;
			_chkShowTitle.Checked = true;
			_chkWorkTime.Checked = false;
			_chkLargeButtons.Checked = false;
			_chkWeekViewType.Checked = true;
			_chkTimeLineStyle.Checked = true;
			_chkAllDay.Checked = true;

			base.ResetValuesToDefault();
		}

		void Initialize()
		{
			// Keeps the assignments below from echoing back through SetValue and from starting the
			// All/None cascades.
			_initializing = true;

			_chkContextMenu.Checked = _schedule.ShowContextMenu;
			_chkReminder.Checked = _schedule.ShowReminderForm;
			_chkToolTip.Checked = _schedule.ShowAppointmentToolTip;
			_chkWeekViewType.Checked = _schedule.WeekViewStyle == WeekViewStyleEnum.Office12;
			_chkTimeLineStyle.Checked = _schedule.TimeLineStyle == TimeLineStyleEnum.Hours;

			// All or None is checked only on an exact match; with just NewOperation and
			// DragOperation set, both stay clear and only those two boxes show checked.
			_chkAll.Checked = _schedule.EditOptions == EditOptions.AllOperations;
			_chkNone.Checked = _schedule.EditOptions == EditOptions.None;

			_chkNew.Checked = (_schedule.EditOptions & EditOptions.NewOperation) != 0;
			_chkRemove.Checked = (_schedule.EditOptions & EditOptions.DeleteOperation) != 0;
			_chkEdit.Checked = (_schedule.EditOptions & EditOptions.EditOperation) != 0;
			_chkDrag.Checked = (_schedule.EditOptions & EditOptions.DragOperation) != 0;
			_chkInplace.Checked = (_schedule.EditOptions & EditOptions.InplaceOperation) != 0;

			_chkShowTitle.Checked = _schedule.ShowTitle;
			_chkWorkTime.Checked = _schedule.ShowWorkTimeOnly;
			_chkAllDay.Checked = _schedule.ShowAllDayArea;
			_chkLargeButtons.Checked = _schedule.LargeButtons;

			_initializing = false;
		}

		/// <summary>
		/// Runs only for user or cascade changes after loading; it writes one schedule property.
		/// </summary>
		private void _chkReminder_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
				SetValue("ShowReminderForm", _chkReminder.Checked);
		}

		private void _chkToolTip_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
				SetValue("ShowAppointmentToolTip", _chkToolTip.Checked);
		}

		private void _chkContextMenu_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
				SetValue("ShowContextMenu", _chkContextMenu.Checked);
		}

		/// <summary>
		/// Never calls SetValue itself; the five edit boxes it changes do that. Unchecking All
		/// directly is undone while all five boxes are still checked.
		/// </summary>
		private void _chkAll_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				if (_chkAll.Checked)
				{
					_chkNew.Checked = _chkRemove.Checked = _chkEdit.Checked = _chkDrag.Checked = _chkInplace.Checked = true;

					_chkNone.Checked = false;
				}
				else if (_chkNew.Checked && _chkRemove.Checked && _chkEdit.Checked && 
					_chkDrag.Checked && _chkInplace.Checked)
				{
					// Re-enters this handler with Checked true, which re-checks the five boxes (no
					// change, so no events) and clears None.
					_chkAll.Checked = true;
				}
			}
		}

		/// <summary>
		/// Called after an edit box is checked; setting _chkAll fires its handler, which finds the
		/// five boxes already checked.
		/// </summary>
		void RefreshAll()
		{
			if (_chkNew.Checked && _chkRemove.Checked && _chkEdit.Checked && 
				_chkDrag.Checked && _chkInplace.Checked)
			{
				_chkAll.Checked = true;
			}
		}

		/// <summary>
		/// Called after an edit box is cleared; setting _chkNone fires its handler, which clears
		/// the remaining boxes and All.
		/// </summary>
		void RefreshNone()
		{
			if (!_chkNew.Checked && !_chkRemove.Checked && !_chkEdit.Checked && !_chkDrag.Checked && !_chkInplace.Checked)
			{
				_chkNone.Checked = true;
			}
		}

		/// <summary>
		/// Unchecking None does nothing directly; None is cleared only when an edit box gets
		/// checked.
		/// </summary>
		private void _chkNone_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				if (_chkNone.Checked)
				{
					// The chained assignment clears _chkAll first, then the boxes from _chkInplace
					// back to _chkNew. Each cleared box's handler removes its own flag.
					_chkNew.Checked = _chkRemove.Checked = _chkEdit.Checked = _chkDrag.Checked = _chkInplace.Checked
						= _chkAll.Checked = false;
				}
			}
		}

		/// <summary>
		/// Shared pattern of the five edit handlers. Example: with EditOptions equal to
		/// NewOperation, checking Drag sends NewOperation | DragOperation.
		/// </summary>
		private void _chkDrag_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				if (_chkDrag.Checked)
				{
					_chkNone.Checked = false;
					RefreshAll();
					// The flag is combined with EditOptions as read from _schedule at this moment,
					// so other flags set there are kept.
					SetValue("EditOptions", _schedule.EditOptions | EditOptions.DragOperation);
				}
				else
				{
					// Clearing All first means its handler sees this box unchecked and does not
					// re-check All.
					_chkAll.Checked = false;
					RefreshNone();
					SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.DragOperation);
				}
			}
		}

		private void _chkInplace_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				if (_chkInplace.Checked)
				{
					_chkNone.Checked = false;
					RefreshAll();
					SetValue("EditOptions", _schedule.EditOptions | EditOptions.InplaceOperation);
				}
				else
				{
					_chkAll.Checked = false;
					RefreshNone();
					SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.InplaceOperation);
				}
			}
		}

		/// <summary>
		/// Same pattern as the drag handler, for NewOperation.
		/// </summary>
		private void _chkNew_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				if (_chkNew.Checked)
				{
					_chkNone.Checked = false;
					RefreshAll();
					SetValue("EditOptions", _schedule.EditOptions | EditOptions.NewOperation); ;
				}
				else
				{
					_chkAll.Checked = false;
					RefreshNone();
					SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.NewOperation); ;
				}
			}
		}

		private void _chkEdit_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				if (_chkEdit.Checked)
				{
					_chkNone.Checked = false;
					RefreshAll();
					SetValue("EditOptions", _schedule.EditOptions | EditOptions.EditOperation); ;
				}
				else
				{
					_chkAll.Checked = false;
					RefreshNone();
					SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.EditOperation); ;
				}
			}
		}

		private void _chkRemove_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				if (_chkRemove.Checked)
				{
					_chkNone.Checked = false;
					RefreshAll();
					SetValue("EditOptions", _schedule.EditOptions | EditOptions.DeleteOperation); ;
				}
				else
				{
					_chkAll.Checked = false;
					RefreshNone();
					SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.DeleteOperation); ;
				}
			}
		}

		private void _chkShowTitle_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
				SetValue("ShowTitle", _chkShowTitle.Checked);
		}

		private void _chkWorkTime_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
				SetValue("ShowWorkTimeOnly", _chkWorkTime.Checked);
		}

		private void _chkAllDay_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
				SetValue("ShowAllDayArea", _chkAllDay.Checked);
		}

		private void _chkLargeButtons_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
				SetValue("LargeButtons", _chkLargeButtons.Checked);
		}

		/// <summary>
		/// An unchecked box always writes Basic. When loading, any style other than Office12 shows
		/// as unchecked.
		/// </summary>
		private void _chkWeekViewType_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
				SetValue("WeekViewStyle", _chkWeekViewType.Checked ? WeekViewStyleEnum.Office12 : WeekViewStyleEnum.Basic);
		}

		private void _chkTimeLineStyle_CheckedChanged(object sender, EventArgs e)
		{
			// Checked maps to Hours and unchecked to AvailableTimes.
			if (!_initializing)
				SetValue("TimeLineStyle", _chkTimeLineStyle.Checked ? TimeLineStyleEnum.Hours : TimeLineStyleEnum.AvailableTimes);
		}
		#endregion
		#region Private
		private MisaVia _schedule;
		/// <summary>
		/// True only while Initialize copies schedule values into the boxes.
		/// </summary>
		bool _initializing;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the components container is released here; the rest is left to the base class.
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Designer


		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Each box's Checked is set before its CheckedChanged handler is attached, so these
		/// starting states trigger no SetValue calls.
		/// </summary>
		private void InitializeComponent()
		{
			_chkContextMenu = new System.Windows.Forms.CheckBox();
			_chkToolTip = new System.Windows.Forms.CheckBox();
			_chkReminder = new System.Windows.Forms.CheckBox();
			groupBox1 = new System.Windows.Forms.GroupBox();
			_chkRemove = new System.Windows.Forms.CheckBox();
			_chkEdit = new System.Windows.Forms.CheckBox();
			_chkNew = new System.Windows.Forms.CheckBox();
			_chkNone = new System.Windows.Forms.CheckBox();
			_chkInplace = new System.Windows.Forms.CheckBox();
			_chkDrag = new System.Windows.Forms.CheckBox();
			_chkAll = new System.Windows.Forms.CheckBox();
			_chkShowTitle = new System.Windows.Forms.CheckBox();
			_chkLargeButtons = new System.Windows.Forms.CheckBox();
			_chkWorkTime = new System.Windows.Forms.CheckBox();
			_chkAllDay = new System.Windows.Forms.CheckBox();
			_chkWeekViewType = new System.Windows.Forms.CheckBox();
			_chkTimeLineStyle = new System.Windows.Forms.CheckBox();
			panelCaption.SuspendLayout();
			panelContent.SuspendLayout();
			groupBox1.SuspendLayout();
			SuspendLayout();
			panelCaption.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			panelCaption.Size = new System.Drawing.Size(493, 22);
			panelContent.AutoSize = true;
			panelContent.Controls.Add(_chkTimeLineStyle);
			panelContent.Controls.Add(_chkWeekViewType);
			panelContent.Controls.Add(_chkShowTitle);
			panelContent.Controls.Add(_chkLargeButtons);
			panelContent.Controls.Add(_chkAllDay);
			panelContent.Controls.Add(_chkWorkTime);
			panelContent.Controls.Add(groupBox1);
			panelContent.Controls.Add(_chkToolTip);
			panelContent.Controls.Add(_chkReminder);
			panelContent.Controls.Add(_chkContextMenu);
			panelContent.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			panelContent.Size = new System.Drawing.Size(493, 342);
			panelContent.Controls.SetChildIndex(_chkContextMenu, 0);
			panelContent.Controls.SetChildIndex(_chkReminder, 0);
			panelContent.Controls.SetChildIndex(_chkToolTip, 0);
			panelContent.Controls.SetChildIndex(linkResetToDefault, 0);
			panelContent.Controls.SetChildIndex(groupBox1, 0);
			panelContent.Controls.SetChildIndex(_chkWorkTime, 0);
			panelContent.Controls.SetChildIndex(_chkAllDay, 0);
			panelContent.Controls.SetChildIndex(_chkLargeButtons, 0);
			panelContent.Controls.SetChildIndex(_chkShowTitle, 0);
			panelContent.Controls.SetChildIndex(_chkWeekViewType, 0);
			panelContent.Controls.SetChildIndex(_chkTimeLineStyle, 0);
			linkResetToDefault.Location = new System.Drawing.Point(13, 314);
			linkResetToDefault.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			linkResetToDefault.TabIndex = 9;
			labFormCaption.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			labFormCaption.Size = new System.Drawing.Size(471, 18);
			labFormCaption.TabIndex = 0;
			labFormCaption.Text = "Settings";
			// 
			// _chkContextMenu
			// 
			_chkContextMenu.AutoSize = true;
			_chkContextMenu.Checked = true;
			_chkContextMenu.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkContextMenu.Location = new System.Drawing.Point(229, 66);
			_chkContextMenu.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkContextMenu.Name = "_chkContextMenu";
			_chkContextMenu.Size = new System.Drawing.Size(123, 17);
			_chkContextMenu.TabIndex = 5;
			_chkContextMenu.Text = "Show &Context Menu";
			_chkContextMenu.UseVisualStyleBackColor = true;
			_chkContextMenu.CheckedChanged += new System.EventHandler(_chkContextMenu_CheckedChanged);
			// 
			// _chkToolTip
			// 
			_chkToolTip.AutoSize = true;
			_chkToolTip.Checked = true;
			_chkToolTip.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkToolTip.Location = new System.Drawing.Point(229, 40);
			_chkToolTip.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkToolTip.Name = "_chkToolTip";
			_chkToolTip.Size = new System.Drawing.Size(153, 17);
			_chkToolTip.TabIndex = 4;
			_chkToolTip.Text = "Show A&ppointment ToolTip";
			_chkToolTip.UseVisualStyleBackColor = true;
			_chkToolTip.CheckedChanged += new System.EventHandler(_chkToolTip_CheckedChanged);
			// 
			// _chkReminder
			// 
			_chkReminder.AutoSize = true;
			_chkReminder.Checked = true;
			_chkReminder.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkReminder.Location = new System.Drawing.Point(229, 14);
			_chkReminder.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkReminder.Name = "_chkReminder";
			_chkReminder.Size = new System.Drawing.Size(127, 17);
			_chkReminder.TabIndex = 3;
			_chkReminder.Text = "Show &Reminder Form";
			_chkReminder.UseVisualStyleBackColor = true;
			_chkReminder.CheckedChanged += new System.EventHandler(_chkReminder_CheckedChanged);
			// 
			// groupBox1
			// 
			groupBox1.AutoSize = true;
			groupBox1.Controls.Add(_chkRemove);
			groupBox1.Controls.Add(_chkEdit);
			groupBox1.Controls.Add(_chkNew);
			groupBox1.Controls.Add(_chkNone);
			groupBox1.Controls.Add(_chkInplace);
			groupBox1.Controls.Add(_chkDrag);
			groupBox1.Controls.Add(_chkAll);
			groupBox1.Location = new System.Drawing.Point(5, 136);
			groupBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			groupBox1.Name = "groupBox1";
			groupBox1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
			groupBox1.Size = new System.Drawing.Size(477, 171);
			groupBox1.TabIndex = 8;
			groupBox1.TabStop = false;
			groupBox1.Text = "Edit Options";
			// 
			// _chkRemove
			// 
			_chkRemove.AutoSize = true;
			_chkRemove.Checked = true;
			_chkRemove.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkRemove.Location = new System.Drawing.Point(224, 129);
			_chkRemove.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkRemove.Name = "_chkRemove";
			_chkRemove.Size = new System.Drawing.Size(94, 17);
			_chkRemove.TabIndex = 6;
			_chkRemove.Text = "Allow Re&move";
			_chkRemove.UseVisualStyleBackColor = true;
			_chkRemove.CheckedChanged += new System.EventHandler(_chkRemove_CheckedChanged);
			// 
			// _chkEdit
			// 
			_chkEdit.AutoSize = true;
			_chkEdit.Checked = true;
			_chkEdit.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkEdit.Location = new System.Drawing.Point(224, 76);
			_chkEdit.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkEdit.Name = "_chkEdit";
			_chkEdit.Size = new System.Drawing.Size(72, 17);
			_chkEdit.TabIndex = 4;
			_chkEdit.Text = "Allow &Edit";
			_chkEdit.UseVisualStyleBackColor = true;
			_chkEdit.CheckedChanged += new System.EventHandler(_chkEdit_CheckedChanged);
			// 
			// _chkNew
			// 
			_chkNew.AutoSize = true;
			_chkNew.Checked = true;
			_chkNew.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkNew.Location = new System.Drawing.Point(224, 102);
			_chkNew.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkNew.Name = "_chkNew";
			_chkNew.Size = new System.Drawing.Size(98, 17);
			_chkNew.TabIndex = 5;
			_chkNew.Text = "A&llow Add New";
			_chkNew.UseVisualStyleBackColor = true;
			_chkNew.CheckedChanged += new System.EventHandler(_chkNew_CheckedChanged);
			// 
			// _chkNone
			// 
			_chkNone.AutoSize = true;
			_chkNone.Location = new System.Drawing.Point(11, 49);
			_chkNone.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkNone.Name = "_chkNone";
			_chkNone.Size = new System.Drawing.Size(52, 17);
			_chkNone.TabIndex = 1;
			_chkNone.Text = "&None";
			_chkNone.UseVisualStyleBackColor = true;
			_chkNone.CheckedChanged += new System.EventHandler(_chkNone_CheckedChanged);
			// 
			// _chkInplace
			// 
			_chkInplace.AutoSize = true;
			_chkInplace.Checked = true;
			_chkInplace.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkInplace.Location = new System.Drawing.Point(224, 49);
			_chkInplace.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkInplace.Name = "_chkInplace";
			_chkInplace.Size = new System.Drawing.Size(128, 17);
			_chkInplace.TabIndex = 3;
			_chkInplace.Text = "Allow &In-Place Editing";
			_chkInplace.UseVisualStyleBackColor = true;
			_chkInplace.CheckedChanged += new System.EventHandler(_chkInplace_CheckedChanged);
			// 
			// _chkDrag
			// 
			_chkDrag.AutoSize = true;
			_chkDrag.Checked = true;
			_chkDrag.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkDrag.Location = new System.Drawing.Point(224, 22);
			_chkDrag.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkDrag.Name = "_chkDrag";
			_chkDrag.Size = new System.Drawing.Size(131, 17);
			_chkDrag.TabIndex = 2;
			_chkDrag.Text = "Allow &Drag Operations";
			_chkDrag.UseVisualStyleBackColor = true;
			_chkDrag.CheckedChanged += new System.EventHandler(_chkDrag_CheckedChanged);
			// 
			// _chkAll
			// 
			_chkAll.AutoSize = true;
			_chkAll.Checked = true;
			_chkAll.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkAll.Location = new System.Drawing.Point(11, 22);
			_chkAll.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkAll.Name = "_chkAll";
			_chkAll.Size = new System.Drawing.Size(37, 17);
			_chkAll.TabIndex = 0;
			_chkAll.Text = "&All";
			_chkAll.UseVisualStyleBackColor = true;
			_chkAll.CheckedChanged += new System.EventHandler(_chkAll_CheckedChanged);
			// 
			// _chkShowTitle
			// 
			_chkShowTitle.AutoSize = true;
			_chkShowTitle.Checked = true;
			_chkShowTitle.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkShowTitle.Location = new System.Drawing.Point(19, 14);
			_chkShowTitle.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkShowTitle.Name = "_chkShowTitle";
			_chkShowTitle.Size = new System.Drawing.Size(73, 17);
			_chkShowTitle.TabIndex = 0;
			_chkShowTitle.Text = "Show &title";
			_chkShowTitle.UseVisualStyleBackColor = true;
			_chkShowTitle.CheckedChanged += new System.EventHandler(_chkShowTitle_CheckedChanged);
			// 
			// _chkLargeButtons
			// 
			_chkLargeButtons.AutoSize = true;
			_chkLargeButtons.Location = new System.Drawing.Point(19, 66);
			_chkLargeButtons.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkLargeButtons.Name = "_chkLargeButtons";
			_chkLargeButtons.Size = new System.Drawing.Size(111, 17);
			_chkLargeButtons.TabIndex = 2;
			_chkLargeButtons.Text = "Use large &buttons";
			_chkLargeButtons.UseVisualStyleBackColor = true;
			_chkLargeButtons.CheckedChanged += new System.EventHandler(_chkLargeButtons_CheckedChanged);
			// 
			// _chkWorkTime
			// 
			_chkWorkTime.AutoSize = true;
			_chkWorkTime.Location = new System.Drawing.Point(19, 40);
			_chkWorkTime.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkWorkTime.Name = "_chkWorkTime";
			_chkWorkTime.Size = new System.Drawing.Size(124, 17);
			_chkWorkTime.TabIndex = 1;
			_chkWorkTime.Text = "Show &work time only";
			_chkWorkTime.UseVisualStyleBackColor = true;
			_chkWorkTime.CheckedChanged += new System.EventHandler(_chkWorkTime_CheckedChanged);
			// 
			// _chkAllDay
			// 
			_chkAllDay.AutoSize = true;
			_chkAllDay.Location = new System.Drawing.Point(19, 92);
			_chkAllDay.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkAllDay.Name = "_chkAllDay";
			_chkAllDay.Size = new System.Drawing.Size(114, 17);
			_chkAllDay.TabIndex = 3;
			_chkAllDay.Text = "Show All-Da&y area";
			_chkAllDay.UseVisualStyleBackColor = true;
			_chkAllDay.CheckedChanged += new System.EventHandler(_chkAllDay_CheckedChanged);
			// 
			// _chkWeekViewType
			// 
			_chkWeekViewType.AutoSize = true;
			_chkWeekViewType.Location = new System.Drawing.Point(229, 92);
			_chkWeekViewType.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkWeekViewType.Name = "_chkWeekViewType";
			_chkWeekViewType.Size = new System.Drawing.Size(166, 17);
			_chkWeekViewType.TabIndex = 6;
			_chkWeekViewType.Text = "Show &Office 2007 Week View";
			_chkWeekViewType.UseVisualStyleBackColor = true;
			_chkWeekViewType.CheckedChanged += new System.EventHandler(_chkWeekViewType_CheckedChanged);
			// 
			// _chkTimeLineStyle
			// 
			_chkTimeLineStyle.AutoSize = true;
			_chkTimeLineStyle.Checked = true;
			_chkTimeLineStyle.CheckState = System.Windows.Forms.CheckState.Checked;
			_chkTimeLineStyle.Location = new System.Drawing.Point(229, 118);
			_chkTimeLineStyle.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_chkTimeLineStyle.Name = "_chkTimeLineStyle";
			_chkTimeLineStyle.Size = new System.Drawing.Size(141, 17);
			_chkTimeLineStyle.TabIndex = 7;
			_chkTimeLineStyle.Text = "Show &Hours in Time Line";
			_chkTimeLineStyle.UseVisualStyleBackColor = true;
			_chkTimeLineStyle.CheckedChanged += new System.EventHandler(_chkTimeLineStyle_CheckedChanged);
			// 
			// ScheduleBehaviorForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			AutoSize = true;
			ClientSize = new System.Drawing.Size(493, 364);
			Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			Name = "ScheduleBehaviorForm";
			Text = "ScheduleBehaviorForm";
			panelCaption.ResumeLayout(false);
			panelContent.ResumeLayout(false);
			panelContent.PerformLayout();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
		private CheckBox _chkContextMenu;
		private CheckBox _chkToolTip;
		private CheckBox _chkReminder;
		/// <summary>
		/// Groups All, None and the five edit-operation boxes.
		/// </summary>
		private GroupBox groupBox1;
		private CheckBox _chkRemove;
		private CheckBox _chkEdit;
		private CheckBox _chkNew;
		private CheckBox _chkNone;
		private CheckBox _chkInplace;
		private CheckBox _chkDrag;
		private CheckBox _chkAll;
		private CheckBox _chkShowTitle;
		private CheckBox _chkLargeButtons;
		private CheckBox _chkWorkTime;
		private CheckBox _chkAllDay;
		private CheckBox _chkWeekViewType;
		private CheckBox _chkTimeLineStyle;

	}
}
