// The Gantt view's dialogs that its partials and its working time form open and no part declares, written from
// their callers (RenvaLin.PublicMethods.cs: ShowLinkDialog, ShowColumnsDialog, ShowGroupDialog; WorkTimeForm.cs: the new
// calendar and manage calendars dialogs). Each is a plain form built in code; the changes go through the view's
// undoable commands where the view has one.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	/// <summary>The base of these dialogs: OK and Cancel at the bottom right, fixed dialog frame.</summary>
	internal class SimpleDialog : Form
	{
		protected readonly Button btnOk = new Button();
		protected readonly Button btnCancel = new Button();

		protected SimpleDialog(string title, Size clientSize)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = clientSize;
			btnOk.Text = Strings.Common.OK;
			btnOk.DialogResult = DialogResult.OK;
			btnOk.SetBounds(clientSize.Width - 166, clientSize.Height - 33, 75, 23);
			btnCancel.Text = Strings.Common.Cancel;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(clientSize.Width - 85, clientSize.Height - 33, 75, 23);
			Controls.Add(btnOk);
			Controls.Add(btnCancel);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
		}

		protected static Label AddLabel(Control parent, string text, int x, int y, int width)
		{
			Label label = new Label { Text = text, AutoSize = false };
			label.SetBounds(x, y + 3, width, 18);
			parent.Controls.Add(label);
			return label;
		}
	}

	/// <summary>Edits a dependency: its type and lag, or deletes it.</summary>
	internal class LinkForm : SimpleDialog
	{
		readonly ComboBox cbType = new ComboBox();
		readonly NumericUpDown numLag = new NumericUpDown();
		readonly Button btnDelete = new Button();
		RenvaLin _view;
		Predecessor _link;

		public LinkForm() : base(Strings.GanttView.LinkInformation, new Size(320, 130))
		{
			cbType.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (PredecessorType t in Enum.GetValues(typeof(PredecessorType)))
				cbType.Items.Add(t);
			cbType.SetBounds(90, 12, 210, 21);
			numLag.DecimalPlaces = 2;
			numLag.Minimum = -10000;
			numLag.Maximum = 10000;
			numLag.SetBounds(90, 42, 100, 21);
			btnDelete.Text = "Delete";
			btnDelete.SetBounds(10, 97, 75, 23);
			btnDelete.Click += delegate
			{
				new DeleteLinkCommand(_view, _link).Execute();
				DialogResult = DialogResult.Abort;
			};
			AddLabel(this, "Type:", 10, 12, 75);
			AddLabel(this, "Lag:", 10, 42, 75);
			Controls.AddRange(new Control[] { cbType, numLag, btnDelete });
		}

		/// <summary>Shows the link; false when there is nothing to show.</summary>
		internal bool a(RenvaLin view, Predecessor link, bool readOnly)
		{
			if (link == null || link.OwnerTask == null)
				return false;
			_view = view;
			_link = link;
			Font = view.CreateDefaultFont();
			Text = Strings.GanttView.LinkInformation + ": " + (link.PredecessorTask != null ? link.PredecessorTask.Name : string.Empty)
				+ " - " + link.OwnerTask.Name;
			cbType.SelectedItem = link.PredecessorType;
			numLag.Value = (decimal)Math.Max(-10000, Math.Min(10000, link.Lag));
			cbType.Enabled = numLag.Enabled = btnDelete.Enabled = btnOk.Enabled = !readOnly;
			return true;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (DialogResult == DialogResult.OK && _link != null)
			{
				PredecessorType type = (PredecessorType)cbType.SelectedItem;
				double lag = (double)numLag.Value;
				if (type != _link.PredecessorType || lag != _link.Lag)
					new ChangeLinkCommand(_view, _link, type, lag).Execute();
			}
		}
	}

	/// <summary>Chooses the grid's visible columns, in their order.</summary>
	internal class ColumnsForm : SimpleDialog
	{
		readonly CheckedListBox lbColumns = new CheckedListBox();
		readonly Button btnUp = new Button();
		readonly Button btnDown = new Button();
		RenvaLin _view;

		public ColumnsForm() : base("Columns", new Size(300, 300))
		{
			lbColumns.CheckOnClick = true;
			lbColumns.SetBounds(10, 10, 200, 240);
			btnUp.Text = "Up";
			btnUp.SetBounds(215, 10, 75, 23);
			btnDown.Text = "Down";
			btnDown.SetBounds(215, 38, 75, 23);
			btnUp.Click += delegate { Move(-1); };
			btnDown.Click += delegate { Move(1); };
			Controls.AddRange(new Control[] { lbColumns, btnUp, btnDown });
		}

		internal void a(RenvaLin view)
		{
			_view = view;
			Font = view.CreateDefaultFont();
			lbColumns.Items.Clear();
			foreach (BaseColumn column in view.Columns)
				lbColumns.Items.Add(column, column.Visible);
		}

		void Move(int delta)
		{
			int i = lbColumns.SelectedIndex;
			int j = i + delta;
			if (i < 0 || j < 0 || j >= lbColumns.Items.Count)
				return;
			object item = lbColumns.Items[i];
			bool check = lbColumns.GetItemChecked(i);
			lbColumns.Items.RemoveAt(i);
			lbColumns.Items.Insert(j, item);
			lbColumns.SetItemChecked(j, check);
			lbColumns.SelectedIndex = j;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (DialogResult != DialogResult.OK || _view == null)
				return;
			List<BaseColumn> columns = new List<BaseColumn>();
			for (int i = 0; i < lbColumns.Items.Count; i++)
			{
				BaseColumn column = (BaseColumn)lbColumns.Items[i];
				column.Visible = lbColumns.GetItemChecked(i);
				columns.Add(column);
			}
			_view.SetColumns(columns);
		}
	}

	/// <summary>Groups the tasks by one kind of value, keeping or leaving their hierarchy.</summary>
	internal class GroupForm : SimpleDialog
	{
		readonly ComboBox cbGroup = new ComboBox();
		readonly CheckBox chkMaintainHierarchy = new CheckBox();
		readonly RenvaLin _view;

		public GroupForm(RenvaLin view) : base(Strings.Group.Title_Group, new Size(300, 110))
		{
			_view = view;
			Font = view.CreateDefaultFont();
			cbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (GroupType t in Enum.GetValues(typeof(GroupType)))
				if (t != GroupType.CustomField)
					cbGroup.Items.Add(t);
			cbGroup.SelectedIndex = 0;
			cbGroup.SetBounds(10, 10, 280, 21);
			chkMaintainHierarchy.Text = Strings.Group.MaintainHierarchy;
			chkMaintainHierarchy.Checked = view.GroupDefinition.MaintainHierarchy;
			chkMaintainHierarchy.SetBounds(10, 40, 280, 20);
			Controls.AddRange(new Control[] { cbGroup, chkMaintainHierarchy });
		}

		static BaseGroup CreateGroup(GroupType type)
		{
			switch (type)
			{
				case GroupType.TaskMode: return new TaskModeGroup(true);
				case GroupType.TaskComplete: return new TaskCompleteGroup(true);
				case GroupType.ConstraintType: return new ConstraintTypeGroup(true);
				case GroupType.Duration: return new DurationGroup(true);
				case GroupType.Milestones: return new MilestonesGroup(true);
				case GroupType.Resource: return new ResourceGroup(true);
				case GroupType.Status: return new StatusGroup(DateTime.Today, true);
			}
			return null;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (DialogResult != DialogResult.OK)
				return;
			GroupCommand command = new GroupCommand(_view);
			BaseGroup group = CreateGroup((GroupType)cbGroup.SelectedItem);
			if (group != null)
				command.AddGroup(group);
			command.Execute();
			if (_view.GroupDefinition.MaintainHierarchy != chkMaintainHierarchy.Checked)
				new ToggleFlagCommand(_view, _view.GroupDefinition.MaintainHierarchy).Execute();
		}
	}

	/// <summary>Names a new calendar, new or copied from another.</summary>
	internal class NewWTCalendarDialog : SimpleDialog
	{
		readonly TextBox txtName = new TextBox();
		readonly RadioButton rbNew = new RadioButton();
		readonly RadioButton rbCopy = new RadioButton();
		readonly ComboBox cbBase = new ComboBox();

		public NewWTCalendarDialog(RenvaLin owner) : base("Create New Calendar", new Size(320, 150))
		{
			Font = owner.CreateDefaultFont();
			AddLabel(this, "Name:", 10, 10, 60);
			txtName.SetBounds(75, 10, 235, 21);
			rbNew.Text = "Create new base calendar";
			rbNew.Checked = true;
			rbNew.SetBounds(10, 40, 300, 20);
			rbCopy.Text = "Make a copy of";
			rbCopy.SetBounds(10, 65, 120, 20);
			cbBase.DropDownStyle = ComboBoxStyle.DropDownList;
			cbBase.SetBounds(135, 65, 175, 21);
			cbBase.SelectedIndexChanged += delegate { rbCopy.Checked = true; };
			Controls.AddRange(new Control[] { txtName, rbNew, rbCopy, cbBase });
		}

		/// <summary>Offers the calendars of the working time form's list (its first entry is the default calendar).</summary>
		internal void InitFormData(ComboBox calendars)
		{
			foreach (object item in calendars.Items)
				cbBase.Items.Add(item);
			if (cbBase.Items.Count > 0)
				cbBase.SelectedIndex = calendars.SelectedIndex >= 0 ? calendars.SelectedIndex : 0;
			rbNew.Checked = true;
			txtName.Text = "Calendar " + calendars.Items.Count;
		}

		internal string CalendarName { get { return txtName.Text; } }

		/// <summary>The custom calendar to copy, or null for a new one (the default calendar is no custom calendar).</summary>
		internal CustomCalendar BaseCalendarData
		{
			get { return rbCopy.Checked ? cbBase.SelectedItem as CustomCalendar : null; }
		}
	}

	/// <summary>Renames, adds and deletes custom calendars.</summary>
	internal class ManageCalendarsDialog : SimpleDialog
	{
		/// <summary>A calendar as the dialog lists it: the calendar (null for one added here) and its name.</summary>
		internal class Data
		{
			internal Data(CustomCalendar calendar, string name)
			{
				WorkingData = calendar;
				Name = name;
			}

			internal CustomCalendar WorkingData { get; private set; }
			internal string Name { get; set; }

			public override string ToString() { return Name; }
		}

		readonly ListBox lbCalendars = new ListBox();
		readonly TextBox txtName = new TextBox();
		readonly Button btnAdd = new Button();
		readonly Button btnDelete = new Button();
		readonly List<Data> _calendars = new List<Data>();
		readonly List<int> _deletedIDs = new List<int>();
		bool _changed;

		public ManageCalendarsDialog(RenvaLin owner) : base("Manage Calendars", new Size(320, 260))
		{
			Font = owner.CreateDefaultFont();
			lbCalendars.SetBounds(10, 10, 210, 170);
			txtName.SetBounds(10, 188, 210, 21);
			btnAdd.Text = "Add";
			btnAdd.SetBounds(230, 10, 80, 23);
			btnDelete.Text = "Delete";
			btnDelete.SetBounds(230, 38, 80, 23);
			lbCalendars.SelectedIndexChanged += delegate
			{
				Data d = lbCalendars.SelectedItem as Data;
				txtName.Text = d != null ? d.Name : string.Empty;
			};
			txtName.TextChanged += delegate
			{
				Data d = lbCalendars.SelectedItem as Data;
				if (d != null && d.Name != txtName.Text)
				{
					d.Name = txtName.Text;
					_changed = true;
					lbCalendars.Items[lbCalendars.SelectedIndex] = d;
				}
			};
			btnAdd.Click += delegate
			{
				Data d = new Data(null, "Calendar " + (_calendars.Count + 1));
				_calendars.Add(d);
				lbCalendars.Items.Add(d);
				lbCalendars.SelectedItem = d;
				_changed = true;
			};
			btnDelete.Click += delegate
			{
				Data d = lbCalendars.SelectedItem as Data;
				if (d == null)
					return;
				if (d.WorkingData != null)
					_deletedIDs.Add(d.WorkingData.ID);
				_calendars.Remove(d);
				lbCalendars.Items.Remove(d);
				_changed = true;
			};
			Controls.AddRange(new Control[] { lbCalendars, txtName, btnAdd, btnDelete });
		}

		/// <summary>Lists the custom calendars of the working time form's list (its first entry, the default calendar, is not managed).</summary>
		internal void InitData(ComboBox calendars)
		{
			for (int i = 1; i < calendars.Items.Count; i++)
			{
				CustomCalendar calendar = calendars.Items[i] as CustomCalendar;
				if (calendar != null)
				{
					Data d = new Data(calendar, calendar.Name);
					_calendars.Add(d);
					lbCalendars.Items.Add(d);
				}
			}
		}

		internal bool HasChanges { get { return _changed; } }
		internal List<int> DeletedIDs { get { return _deletedIDs; } }
		internal IList<Data> Calendars { get { return _calendars; } }
	}
}
