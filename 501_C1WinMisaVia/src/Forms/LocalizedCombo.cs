// Written from its callers (TimePicker and TimeSpanPicker in LocalizedControls.cs, AppointmentForm): the combo box
// that lists values formatted for a culture, which stands in no part.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Forms
{
	/// <summary>
	/// A combo box whose items are formatted for a given culture.
	/// </summary>
	internal class LocalizedCombo : ComboBox
	{
		/// <summary>
		/// The format used while <see cref="FormatString"/> is not set.
		/// </summary>
		protected string _defaultFormat = string.Empty;
		private string _formatString = string.Empty;
		private CultureInfo _culture;

		/// <summary>
		/// Gets or sets the culture that formats and parses the items (the current culture while unset).
		/// </summary>
		public CultureInfo Culture
		{
			get { return _culture ?? CultureInfo.CurrentCulture; }
			set { _culture = value; }
		}

		/// <summary>
		/// Gets or sets the format string of the items; an empty string gives the picker's default format.
		/// </summary>
		public string FormatString
		{
			get { return string.IsNullOrEmpty(_formatString) ? _defaultFormat : _formatString; }
			set { _formatString = value ?? string.Empty; }
		}

		/// <summary>
		/// Fills the list; derived pickers add their items after calling this.
		/// </summary>
		public virtual void Initialize()
		{
			RightToLeft = Culture.TextInfo.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
		}
	}
}
