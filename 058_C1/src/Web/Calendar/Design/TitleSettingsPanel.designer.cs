#region Using directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Web.UI.WebControls;
using C1.Util.Localization;

#endregion

namespace C1.Web.Calendar.Design
{
	partial class TitleSettingsPanel : UserControl, IFormatPanel
	{
		#region Private members
		
		private Container		components = null;
		private C1WebCalendar	_target = null;
		private bool			_init = false;
		private CalendarEditContext	_parent = null;
		string					parentTitle = string.Empty;
		
		#endregion

		#region Constructor
		public TitleSettingsPanel()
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
		
		#region UI load

		void IFormatPanel.Load( CalendarEditContext parent )
		{
			_parent = parent;
			_target = parent.Calendar;

			// Initializes alignment combobox
			foreach( HorizontalAlign align in System.Enum.GetValues(typeof(HorizontalAlign)) )
				_cmbAlignment.Items.Add(  align );

			UpdateUI();

			_init = true;
		}

		private void UpdateUI()
		{
			_chkShowTitle.Checked = _target.ShowCalendarTitle;
			_chkShowNavButtons.Checked = _target.ShowMonthNavigator;
			_txtTitle.Text = _target.CalendarTitle;
			_txtMonthTitle.Text = _target.MonthViewTitle;
			_cmbAlignment.SelectedItem = (object)_target.TitleAlign;
		}

		#endregion

		#region IFormatPanel
		
		void IFormatPanel.Update()
		{
			_target.ShowCalendarTitle = _chkShowTitle.Checked;
			_target.ShowMonthNavigator = _chkShowNavButtons.Checked;
			_target.CalendarTitle = _txtTitle.Text;
			_target.MonthViewTitle = _txtMonthTitle.Text;
			try
			{
				_target.TitleAlign = (HorizontalAlign)_cmbAlignment.SelectedItem;
			}
			catch
			{
				_cmbAlignment.SelectedItem = (object)_target.TitleAlign;
			}
		}
		
		#endregion

		#region Events handlers

		private void checkBox_CheckedChanged(object sender, EventArgs e)
		{
			if(!_init)return;

			_parent.UpdateCalendar(this);
		}
		#endregion


	}
}
