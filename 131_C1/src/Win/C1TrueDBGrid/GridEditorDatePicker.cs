/*
 * Hosts the grid's DateTimePicker cell editor. The first instance builds a shared table that maps
 * named and standard format strings to the current culture's patterns. NormeRelInitialize styles
 * the control from a column attribute dictionary, chooses the format, and loads a value clamped to
 * MinDate..MaxDate. The other NormeRel methods return the value, position the control over the
 * cell, and decide which keys end editing. OnDropDown and OnCloseUp work as a pair on new or empty
 * rows: TextChanged is raised even when the calendar closes with the date it opened with.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
    /// <summary>
    /// Internal use only.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class GridEditorDatePicker : DateTimePicker
	{
		/// <summary>
		/// Set to -1 in the constructor.
		/// </summary>
		internal int _row;
		internal int _col;
		/// <summary>
		/// Stays DateTime.MinValue when the cell value was not a DateTime.
		/// </summary>
		internal DateTime _originalValue;
		/// <summary>
		/// True on the add-new row or when the cell held DBNull.
		/// </summary>
		internal bool _inAddNew;

		/// <summary>
		/// Captured when the calendar opens and compared when it closes.
		/// </summary>
		private DateTime _initialValue;
		/// <summary>
		/// Shared by all instances and filled once, from the culture that is current at the first
		/// construction. Later culture changes are not reflected. Keys match exactly, so "d" and
		/// "D" give different patterns.
		/// </summary>
		internal static Hashtable _format;

		internal GridEditorDatePicker()
		{
			_row = _col = -1;
			if (_format == null)
			{
				_format = new Hashtable();
				DateTimeFormatInfo info = CultureInfo.CurrentCulture.DateTimeFormat;
				
				_format.Add("Short Date", info.ShortDatePattern);
				_format.Add("d", info.ShortDatePattern);

				_format.Add("Long Date", info.LongDatePattern);
				_format.Add("D", info.LongDatePattern);

				_format.Add("Short Time", info.ShortTimePattern);
				_format.Add("t", info.ShortTimePattern);

				_format.Add("Long Time", info.LongTimePattern);
				_format.Add("T", info.LongTimePattern);

				_format.Add("General Date", info.LongDatePattern + " " + info.ShortTimePattern);
				_format.Add("f", info.LongDatePattern + " " + info.ShortTimePattern);

				_format.Add("F", info.FullDateTimePattern);

				_format.Add("g", info.ShortDatePattern + " " + info.ShortTimePattern);
				_format.Add("G", info.ShortDatePattern + " " + info.LongTimePattern);
				_format.Add("M", info.MonthDayPattern);
				_format.Add("R", info.RFC1123Pattern);
				_format.Add("s", info.SortableDateTimePattern);
				_format.Add("u", info.UniversalSortableDateTimePattern);
				_format.Add("U", info.FullDateTimePattern);
			}
		}

        /// <summary>
        /// Initializes editor.
        /// </summary>
        /// <param name="value">Edited cell's value.</param>
        /// <param name="atts">Edited column's attributes.</param>
		public void NormeRelInitialize(object value, IDictionary atts)
		{
			ShowUpDown = false;
			ShowCheckBox = false;

			// Common properties
			CalendarTitleBackColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "HighLightBackColor", CalendarTitleBackColor);
			CalendarTitleForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "HighLightForeColor", CalendarTitleForeColor);
			// The fallback argument is evaluated before the call, so Parent must already be set
			// even when atts supplies a Font.
			Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent.Font);

			CalendarMonthBackground = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
			CalendarForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);
			CalendarFont = Font;
			CalendarTrailingForeColor = CalendarForeColor;

			_inAddNew = (bool)C1EmbeddedEditor.GetAttribute(atts, "OnAddNewRow", false) || (value == DBNull.Value);
			// format
			Format = DateTimePickerFormat.Short;
			// A known key is replaced by its culture pattern. Any other string, such as "HH:mm",
			// is used as a custom pattern as it stands. A time-only pattern switches the control
			// to a spin box instead of a calendar.
			string format = (string)C1EmbeddedEditor.GetAttribute(atts, "Format", null);
			if (format != null)
			{
				if (_format.ContainsKey(format))
					format = (string)_format[format];
				Format = DateTimePickerFormat.Custom;
				CustomFormat = format;

				if (IsOnlyTimeFormat(format))
					ShowUpDown = true;
			}

			_originalValue = DateTime.MinValue;

			if (value is DateTime)
			{
				DateTime dt = (DateTime)value;
				// Assigning an out-of-range Value throws ArgumentOutOfRangeException. A date
				// earlier than MinDate is therefore raised to MinDate first.
				if (dt < MinDate) dt = MinDate;
				if (dt > MaxDate) dt = MaxDate;
				Value = dt;
				_originalValue = Value;
			}
			else
				Value = DateTime.Today;
		}

		public object NormeRelGetValue()
		{
			// Initialize turns ShowCheckBox off, so null is returned only if the check box is
			// enabled later.
			if (ShowCheckBox && !Checked)
				return null;
			return Value;
		}

		public bool NormeRelValueIsValid()
		{
			return true;
		}

		public void NormeRelUpdateBounds(Rectangle rc)
		{
			if (rc.Width > 0 && rc.Height > 0)
			{
				// Grows the rectangle by 2 px on each side. For example, 100x20 at (10,5) becomes
				// 104x24 at (8,3).
				rc.Inflate(2, 2);
				if (Bounds == rc)
					return;
				if (rc.Width > 0 && rc.Height > 0)
				{
					try
					{
						Bounds = rc;
						return;
					}
					catch { }
				}
			}

			// An empty rectangle, or a failed assignment, moves the control off screen instead of
			// showing it.
			Bounds = new Rectangle(-32000, -32000, 10, 10);
		}

		public bool NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			return KeyDownFinishEdit(this, e);
		}

		public string NormeRelFormat(object value, string mask)
		{
			return value.ToString();
		}

		#region Utilities
		/// <summary>
		/// A format counts as time-only when it has no d, M or y and contains at least one of s, m,
		/// H, h, f or F. "HH:mm" gives true, "MM/dd" gives false, and "tt" alone gives false.
		/// </summary>
		internal static bool IsOnlyTimeFormat(string format)
		{
			// This metohd should not recognize c, g, G format strings, as long as they contain \d \M \y characters
			if (format.IndexOf('d') != -1 || format.IndexOf('M') != -1 || format.IndexOf('y') != -1)
				return false;
			if (format.IndexOf('s') != -1 || format.IndexOf('m') != -1 || format.IndexOf('H') != -1 ||
				format.IndexOf('h') != -1 || format.IndexOf('f') != -1 || format.IndexOf('F') != -1)
				return true;
			return false;
		}

		internal static bool KeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Tab:  // Here we set internal state ShowUpDown to force editor to do recalculations.
				case Keys.Return:
					// Toggling twice leaves ShowUpDown at its previous setting.
					ctl.ShowUpDown = !ctl.ShowUpDown;
					ctl.ShowUpDown = !ctl.ShowUpDown;
					return true;
				// Escape is marked handled and also ends editing.
				case Keys.Escape:
					e.Handled = true;
					return true;
				default:
					return false;
			}
		}
		#endregion
		
		/// <summary>
		/// Claiming every key keeps Tab, Enter, Escape and the arrow keys in the control's own key
		/// handling instead of dialog navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		protected override void OnDropDown(EventArgs eventargs)
		{
			_initialValue = Value;
			base.OnDropDown (eventargs);
		}

        protected override void OnCloseUp(EventArgs eventargs)
        {
            // On a new or empty row, closing the calendar without a change still raises
            // TextChanged, so listeners see an edit even when the picked date equals the starting
            // one.
            if (_inAddNew && _initialValue == Value)
                this.OnTextChanged(EventArgs.Empty);
            base.OnCloseUp(eventargs);
        }
    }
}
