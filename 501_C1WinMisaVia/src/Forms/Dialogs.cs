// Written from their callers (MisaVia's context menu and appointment commands, the appointment form): the small
// dialogs the schedule opens that stand in no part. QEditForm and QRemoveForm ask whether an occurrence or its whole
// series is opened or removed; GoToDate picks a date and a view; PaletteForm picks the palette colour of the schedule
// (or of its selected group); ContactListForm checks the contacts of a list.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Win.MisaVia.UI;

namespace C1.Win.MisaVia.Forms
{
	/// <summary>The base of the dialogs: OK and Cancel buttons under a panel of controls.</summary>
	internal class SimpleDialog : Form
	{
		protected readonly MisaVia _schedule;
		protected readonly FlowLayoutPanel _panel = new FlowLayoutPanel();

		internal SimpleDialog(MisaVia schedule, string caption)
		{
			_schedule = schedule;
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 160);
			if (schedule != null)
				RightToLeft = schedule.RightToLeft;
			_panel.Dock = DockStyle.Fill;
			_panel.FlowDirection = FlowDirection.TopDown;
			_panel.Padding = new Padding(8);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(_panel);
			Controls.Add(buttons);
		}
	}

	/// <summary>Asks whether the occurrence alone or the whole series is opened.</summary>
	internal class QEditForm : SimpleDialog
	{
		private readonly RadioButton _one = new RadioButton { AutoSize = true, Checked = true };
		private readonly RadioButton _all = new RadioButton { AutoSize = true };

		internal QEditForm(MisaVia schedule, string message)
			: this(schedule, message, true)
		{
		}

		protected QEditForm(MisaVia schedule, string message, bool open)
			: base(schedule, schedule == null ? string.Empty : schedule.Text)
		{
			_panel.Controls.Add(new System.Windows.Forms.Label { Text = message, AutoSize = true, MaximumSize = new Size(280, 0) });
			_one.Text = "This occurrence";
			_all.Text = "The series";
			_panel.Controls.Add(_one);
			_panel.Controls.Add(_all);
		}

		/// <summary>Gets or sets whether the whole series is chosen.</summary>
		public bool All
		{
			get { return _all.Checked; }
			set { _all.Checked = value; _one.Checked = !value; }
		}
	}

	/// <summary>Asks whether the occurrence alone or the whole series is removed.</summary>
	internal class QRemoveForm : QEditForm
	{
		internal QRemoveForm(MisaVia schedule, string message)
			: base(schedule, message, false)
		{
		}
	}

	/// <summary>Picks a date, between MinDate and MaxDate, and the view that shows it.</summary>
	internal class GoToDate : SimpleDialog
	{
		private readonly DateTimePicker _date = new DateTimePicker { Format = DateTimePickerFormat.Custom };
		private readonly ComboBox _view = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

		internal GoToDate(MisaVia schedule, string dateFormat, DateTime date)
			: base(schedule, "Go To Date")
		{
			_date.CustomFormat = dateFormat;
			_date.Value = date;
			foreach (ScheduleViewEnum v in Enum.GetValues(typeof(ScheduleViewEnum)))
				_view.Items.Add(v);
			_panel.Controls.Add(_date);
			_panel.Controls.Add(_view);
		}

		public DateTime Date
		{
			get { return _date.Value.Date; }
			set { _date.Value = value; }
		}

		public DateTime MinDate
		{
			get { return _date.MinDate; }
			set { _date.MinDate = value; }
		}

		public DateTime MaxDate
		{
			get { return _date.MaxDate; }
			set { _date.MaxDate = value; }
		}

		public ScheduleViewEnum ViewType
		{
			get { return (ScheduleViewEnum)_view.SelectedItem; }
			set { _view.SelectedItem = value; }
		}
	}

	/// <summary>Picks one of the theme's palettes for the selected group, or for the schedule.</summary>
	internal class PaletteForm : SimpleDialog
	{
		private readonly ListBox _list = new ListBox { Width = 270, Height = 90, DrawMode = DrawMode.OwnerDrawFixed };

		internal PaletteForm(MisaVia schedule)
			: base(schedule, "Background Color")
		{
			foreach (Palette pal in schedule.Theme.Palettes)
				_list.Items.Add(pal.KeyColor);
			_list.SelectedItem = schedule.SelectedGroupItem == null ? schedule.Theme.CurrentPalette : schedule.SelectedGroupItem.PaletteColor;
			_list.DrawItem += (s, e) =>
			{
				e.DrawBackground();
				if (e.Index < 0)
					return;
				using (var brush = new SolidBrush((Color)_list.Items[e.Index]))
					e.Graphics.FillRectangle(brush, e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Width - 4, e.Bounds.Height - 4);
			};
			_panel.Controls.Add(_list);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (DialogResult != DialogResult.OK || _list.SelectedItem == null)
				return;
			Color pl = (Color)_list.SelectedItem;
			if (_schedule.SelectedGroupItem == null)
				_schedule.Theme.CurrentPalette = pl;
			else
				_schedule.SelectedGroupItem.PaletteColor = pl;
		}
	}

	/// <summary>Checks the contacts of a list among the contacts of its owner; OK puts the checked ones in the list.</summary>
	internal class ContactListForm : SimpleDialog
	{
		private readonly ContactList _list;
		private readonly CheckedListBox _check = new CheckedListBox { Width = 270, Height = 90, CheckOnClick = true };

		internal ContactListForm(MisaVia schedule, ContactList list)
			: base(schedule, "Contacts")
		{
			_list = list;
			foreach (Contact contact in list.Owner)
				_check.Items.Add(contact, list.Contains(contact));
			_panel.Controls.Add(_check);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (DialogResult != DialogResult.OK)
				return;
			_list.Clear();
			foreach (Contact contact in _check.CheckedItems)
				_list.Add(contact);
		}
	}
}
