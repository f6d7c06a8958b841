#region Using directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using C1.Util.Localization;

#endregion

namespace C1.Web.Calendar.Design
{
	partial class GeneralSettingsPanel : UserControl, IFormatPanel
	{
		#region Private members

		private Container		components = null;
		private C1WebCalendar	_target = null;
		private bool			_init = false;
		private CalendarEditContext	_parent = null;

		#endregion

		#region Constructor
		public GeneralSettingsPanel()
		{
			InitializeComponent();
			LocalizationHelper.Apply(this, components);
		}
		#endregion

		#region Public members
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region UI Load
		void IFormatPanel.Load( CalendarEditContext parent )
		{
			_parent = parent;
			_target = parent.Calendar;

			// Initializes first day of week combobox
			foreach(DayOfWeek day in System.Enum.GetValues(typeof(DayOfWeek)))
				_cmbFirstday.Items.Add(day);
			// Initializes week day format combobox
			foreach(WeekDayFormat format in System.Enum.GetValues(typeof(WeekDayFormat)))
				_cmbWeekdayFormat.Items.Add(format);
			// Initializes navigation slide type combobox
			foreach( SlideType type in System.Enum.GetValues(typeof(SlideType)) )
				_cmbNavSlideType.Items.Add( type );
		
			UpdateUI();

			_init = true;
		}

		private void UpdateUI()
		{
			_chkPopup.Checked = _target.PopupMode;
			_chkWeekday.Checked = _target.ShowWeekDays;
			_chkWeeknumber.Checked = _target.ShowWeekNumbers;
			_chkOtherMonthday.Checked = _target.ShowOtherMonthDays;
			_chkPreview.Checked = _target.AllowPreview;
			_chkQuickSelector.Checked = _target.AllowQuickSelector;
			_txtMonthCols.Text = _target.MonthCols.ToString();
			_txtMonthRows.Text = _target.MonthRows.ToString();
			_cmbFirstday.SelectedItem = _target.FirstDayOfWeek;
			_cmbWeekdayFormat.SelectedItem= _target.WeekDayFormat;
			_cmbNavSlideType.SelectedItem = _target.NavigationSlideType;
			// Selection mode settings
			_chkSelDay.Checked = ((_target.SelectionMode&C1.Web.Calendar.SelectionMode.Day)!=0);
			_chkSelDays.Checked = ((_target.SelectionMode&C1.Web.Calendar.SelectionMode.Days)!=0);
			_chkSelWeekDay.Checked = ((_target.SelectionMode & SelectionMode.WeekDay)!=0);
			_chkSelWeekNumber.Checked = ((_target.SelectionMode & SelectionMode.WeekNumber)!=0);
			_chkSelMonth.Checked = ((_target.SelectionMode & SelectionMode.Month)!=0);
		}

		#endregion

		#region IFormatPanel

		void IFormatPanel.Update()
		{
			try
			{
				_target.PopupMode = _chkPopup.Checked;
				_target.ShowWeekDays = _chkWeekday.Checked;
				_target.ShowWeekNumbers = _chkWeeknumber.Checked;
				_target.ShowOtherMonthDays = _chkOtherMonthday.Checked;
				_target.AllowPreview = _chkPreview.Checked;
				_target.AllowQuickSelector = _chkQuickSelector.Checked;
				_target.MonthCols = int.Parse(_txtMonthCols.Text);
				_target.MonthRows = int.Parse(_txtMonthRows.Text);
				_target.FirstDayOfWeek =(DayOfWeek)_cmbFirstday.SelectedItem ;
				_target.WeekDayFormat = (WeekDayFormat)_cmbWeekdayFormat.SelectedItem;
				_target.NavigationSlideType = (SlideType)_cmbNavSlideType.SelectedItem;

				_target.SelectionMode = C1.Web.Calendar.SelectionMode.None;
				if(_chkSelDay.Checked)
					_target.SelectionMode |= C1.Web.Calendar.SelectionMode.Day;
				if(_chkSelDays.Checked)
					_target.SelectionMode |= C1.Web.Calendar.SelectionMode.Days;
				if(_chkSelWeekDay.Checked)
					_target.SelectionMode |= C1.Web.Calendar.SelectionMode.WeekDay;
				if(_chkSelWeekNumber.Checked)
					_target.SelectionMode |= C1.Web.Calendar.SelectionMode.WeekNumber;
				if(_chkSelMonth.Checked)
					_target.SelectionMode |= C1.Web.Calendar.SelectionMode.Month;
			}
			catch
			{
				UpdateUI();
                return;
			}
		}

		#endregion
		
		#region Events handlers

		private void checkBox_CheckedChanged(object sender, EventArgs e)
		{
			if(_init)
				_parent.UpdateCalendar(this);
		}
		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!Char.IsControl(e.KeyChar) 
				&& (e.KeyChar < '0' || e.KeyChar > '9')
				&& e.KeyChar.ToString() != NumberFormatInfo.CurrentInfo.NegativeSign) 
			{
				e.Handled = true;
			}
		}
		
		#endregion
	}
}
