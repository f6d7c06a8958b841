using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
	/// <summary>
	/// Compares two Appointment objects by Start property's value.
	/// </summary>
	public class AppointmentComparer : Comparer<Appointment>
	{
		private static AppointmentComparer _instance;
		/// <summary>
		/// Gets a default instance for <see cref="AppointmentComparer"/> class.
		/// </summary>
		public static AppointmentComparer Default { get { return _instance ?? (_instance = new AppointmentComparer()); } }
		/// <summary>
		/// Compares two Appointments by their start.
		/// </summary>
		/// <param name="x">The first Appointment to compare.</param>
		/// <param name="y">The second Appointment to compare.</param>
		/// <returns>Returns -1 if x less than y, 1 if greater and 0 if equals.</returns>
		public override int Compare(Appointment x, Appointment y)
		{
			// DateTime.Compare looks at ticks only and ignores Kind.
			return DateTime.Compare(x.Start, y.Start);
		}
	}
}
