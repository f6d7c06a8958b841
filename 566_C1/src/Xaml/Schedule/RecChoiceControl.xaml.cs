/*
 * Asks whether to open or delete one occurrence of a recurring appointment or its whole series,
 * and records the answer. The constructor stores the remove flag before assigning Appointment,
 * because the setter reads it to choose the button captions. Each button click sets IsOccurrence
 * and hides the Flyout, so Flyout has to be assigned before a click.
 */
using System;

using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.System;
using Windows.UI.Core;

using C1.MisaVia;
using C1.Xaml.Calendar;

namespace C1.Xaml.Schedule
{
	public partial class RecChoiceControl : UserControl
	{
		Appointment _appointment;
		bool _remove;

		ContentControl _parentWindow;

		/// <summary>
		/// Null means no choice yet; it stays null if the flyout closes without either button being
		/// clicked.
		/// </summary>
		private bool? _isOccurrence = null;

		public RecChoiceControl(Appointment appointment, bool remove)
		{
			_remove = remove;

			this.InitializeComponent();

			Appointment = appointment;
		}

		public Appointment Appointment
		{
			get { return _appointment; }
			set
			{
				// A null value or the appointment already shown is ignored, so captions change
				// only when a different appointment is set.
				if (value != null)
				{
					if (_appointment != value)
					{
						_appointment = value;

						Object context = null;
						if (_appointment.ParentCollection != null)
							context = ((MisaViaStorage)(_appointment.ParentCollection.ParentStorage.ScheduleStorage)).Scheduler.CalendarHelper.Culture;

						// True selects the delete captions and false the open captions.
						if (_remove)
						{
							one.Content = C1.Silverlight.Schedule.Resources.MisaVia_RecChoice.DeleteOne;
							series.Content = C1.Silverlight.Schedule.Resources.MisaVia_RecChoice.DeleteSeries;
						}
						else
						{

							one.Content = C1.Silverlight.Schedule.Resources.MisaVia_RecChoice.OpenOne;
							series.Content = C1.Silverlight.Schedule.Resources.MisaVia_RecChoice.OpenSeries;
						}
					}
				}
			}
		}
		private void one_Click(object sender, RoutedEventArgs e)
		{
			_isOccurrence = true;

			this.Flyout.Hide();
		}

		private void series_Click(object sender, RoutedEventArgs e)
		{
			_isOccurrence = false;

			this.Flyout.Hide();
		}

		#region Public API

		/// <summary>
		/// True means one occurrence, false the whole series, and null that no button was clicked.
		/// </summary>
		public bool? IsOccurrence
		{
			get { return _isOccurrence; }
		}


		public Flyout Flyout { get; set; }

		#endregion // Public API

	}
}
