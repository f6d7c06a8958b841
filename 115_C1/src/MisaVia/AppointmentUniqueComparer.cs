using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
	/// <summary>
	/// Compares two Appointment objects by their hash codes.
	/// </summary>
	class AppointmentUniqueComparer : Comparer<Appointment>
	{
		private static AppointmentUniqueComparer _instance;
		/// <summary>
		/// Lazy creation is not locked, so concurrent first calls may build separate instances,
		/// which behave the same.
		/// </summary>
		public static AppointmentUniqueComparer Default { get { return _instance ?? (_instance = new AppointmentUniqueComparer()); } }

		/// <summary>
		/// Compares two Appointments by their hash codes.
		/// </summary>
		/// <param name="x">The first Appointment to compare.</param>
		/// <param name="y">The second Appointment to compare.</param>
		/// <returns>Returns -1 if x less than y, 1 if greater and 0 if equals.</returns>
		public override int Compare(Appointment x, Appointment y)
		{
			return x.GetHashCode().CompareTo(y.GetHashCode());
		}
	}
}
