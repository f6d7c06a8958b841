using System;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Contains information about GaldaZoMask class nullable date-time.
	/// </summary>
	public class NullableDateTimeEventArgs : EventArgs
	{
		/// <summary>
		/// DateIsNull tells apart a null date; Date holds whatever value was passed along with it.
		/// </summary>
		private DateTime m_dtDateTime;
		private bool m_blnDateIsNull;

		// Constructor.
		internal NullableDateTimeEventArgs(DateTime date, bool dateIsNull)
		{
			m_dtDateTime = date;
			m_blnDateIsNull = dateIsNull;
		}

		// Properties.

        /// <summary>
        /// <para>Gets the value of the DateTime.</para>
        /// </summary>
        public DateTime Date
		{
			get
			{
				return m_dtDateTime;
			}
		}

        /// <summary>
        /// <para>Gets a value indicating whether Date is null DateTime.</para>
        /// </summary>
        public bool DateIsNull
		{
			get
			{
				return m_blnDateIsNull;
			}
		}
	} // class NullableDateTimeEventArgs.

	/// <summary>
	/// Contains information about culture setup in GaldaZoMask control.
	/// </summary>
	public class CultureInfoSetupEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the culture being set up; it is stored as given, without a copy.
		/// </summary>
		private System.Globalization.CultureInfo m_ci;

		// Constructor.
		internal CultureInfoSetupEventArgs(System.Globalization.CultureInfo ci)
		{
			m_ci = ci;
		}

		// Properties.

        /// <summary>
        /// <para>Gets the value of the CultureInfo.</para>
        /// </summary>
        public System.Globalization.CultureInfo CultureInfo
		{
			get
			{
				return m_ci;
			}
		}
	} // class CultureInfoSetupEventArgs.
} // namespace C1.Win.GaldaZo
