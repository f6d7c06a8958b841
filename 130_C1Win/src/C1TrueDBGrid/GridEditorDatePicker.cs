/*
 * Provides a date/time picker used as an in-cell editor for the grid, hooked up through the
 * NormeRel methods. The first instance fills a shared table that maps named and single-letter
 * format strings to patterns of the culture current at that moment. NormeRelInitialize must run
 * once the picker has a parent; it copies colors and font from the options, picks a format and
 * loads a clamped value. Key handling, bounds updates and value reads then go through the other
 * NormeRel methods while the drop-down hooks watch for an unchanged pick in a new row.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

#pragma warning disable 1591

namespace C1.Win.C1TrueDBGrid
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class GridEditorDatePicker : DateTimePicker
	{
		/// <summary>
		/// Row and column of the cell being edited, -1 until the grid assigns them.
		/// </summary>
		internal int _row;
		internal int _col;
		/// <summary>
		/// Stays DateTime.MinValue when the cell value was not a DateTime.
		/// </summary>
		internal DateTime _originalValue;
		internal bool _inAddNew = false;
		/// <summary>
		/// Shared by all instances and built only once, so later culture changes are not reflected.
		/// </summary>
		internal static System.Collections.Hashtable _format;
		private DateTime _initialValue;

		#region Constructor
		internal GridEditorDatePicker()
		{
			_row = _col = -1;
			// Any instance after the first skips the table build.
			if(_format != null)
				return;
			_format = new Hashtable();
			DateTimeFormatInfo dtf = CultureInfo.CurrentCulture.DateTimeFormat;
			
			_format.Add("Short Date", dtf.ShortDatePattern);
			_format.Add("d", dtf.ShortDatePattern);
			_format.Add("Long Date", dtf.LongDatePattern);
			_format.Add("D", dtf.LongDatePattern);
			_format.Add("Short Time", dtf.ShortTimePattern);
			_format.Add("t", dtf.ShortTimePattern);
			_format.Add("Long Time", dtf.LongTimePattern);
			_format.Add("T", dtf.LongTimePattern);
			_format.Add("General Date", dtf.LongDatePattern + " " + dtf.ShortTimePattern);
			_format.Add("f", dtf.LongDatePattern + " " + dtf.ShortTimePattern);
			_format.Add("F", dtf.FullDateTimePattern);
			_format.Add("g", dtf.ShortDatePattern + " " + dtf.ShortTimePattern);
			_format.Add("G", dtf.ShortDatePattern + " " + dtf.LongTimePattern);
			_format.Add("M", dtf.MonthDayPattern);
			_format.Add("R", dtf.RFC1123Pattern);
			_format.Add("s", dtf.SortableDateTimePattern);
			_format.Add("u", dtf.UniversalSortableDateTimePattern);
			_format.Add("U", dtf.FullDateTimePattern);
		}
		#endregion

		#region INormeRel
		public void NormeRelInitialize(object value, IDictionary atts)
		{
			ShowUpDown	= false;
			ShowCheckBox = false;
			
			CalendarTitleBackColor = (Color)EmbeddedEditorAdapter.GetOption(atts, "HighLightBackColor", CalendarTitleBackColor);
			CalendarTitleForeColor = (Color)EmbeddedEditorAdapter.GetOption(atts, "HighLightForeColor", CalendarTitleForeColor);
			
			// Parent must already be set, because its font and colors are read as fallbacks even
			// when options supply values.
			Font			= (Font)EmbeddedEditorAdapter.GetOption(atts, "Font", Parent.Font);
			
			CalendarMonthBackground = (Color)EmbeddedEditorAdapter.GetOption(atts, "BackColor", Parent.BackColor);
			CalendarForeColor		= (Color)EmbeddedEditorAdapter.GetOption(atts, "ForeColor", Parent.ForeColor);
			CalendarFont			= Font;
			CalendarTrailingForeColor	= CalendarForeColor;
			// A DBNull cell also counts as a new-row edit.
			_inAddNew = (bool)EmbeddedEditorAdapter.GetOption(atts, "OnAddNewRow", false) || value == DBNull.Value;

			Format			= DateTimePickerFormat.Short;

			string		format = (string)EmbeddedEditorAdapter.GetOption(atts, "Format", null);

			if (format != null)
			{
				// Unknown format strings are used as custom patterns as they stand, e.g. "yyyy"
				// stays "yyyy".
				if (_format.ContainsKey (format))
					format = (string)_format [format];
				
				Format			= DateTimePickerFormat.Custom;
				CustomFormat	= format;
				
				DateTimeFormatInfo dtf = CultureInfo.CurrentCulture.DateTimeFormat;
				// Pure time patterns get spin buttons instead of the calendar drop-down.
				if (format == dtf.ShortTimePattern  || format == dtf.LongTimePattern)
				{
					ShowUpDown = true;
				}
			}

			// save the original value to return for ValueAsDisplay
			_originalValue = DateTime.MinValue;
			if (value is DateTime)
			{
				DateTime	dt = (DateTime)value;
				// Out-of-range dates are clamped, e.g. a value before MinDate becomes MinDate
				// before it is assigned.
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
			// ShowCheckBox is cleared in NormeRelInitialize, so this returns Value unless that
			// setting changes later.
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
			if (rc.Width > 0 && rc.Height > 0) {
				// Grows by 2 on each side, e.g. (10,10,100,20) becomes (8,8,104,24).
				rc.Inflate(2, 2);
				
				if (Bounds == rc)
					return;
				
				if (rc.Width > 0 && rc.Height > 0) {
					try {
						Bounds = rc;
						return;
					}
					catch {
					}
				}
			}
			// Empty bounds or a failed assignment park the editor far off screen instead of hiding
			// it.
			Bounds = new Rectangle(-32000, -32000, 10, 10);
		}
		public bool NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			return KeyDownFinishEdit (this, e);
		}
		public string NormeRelFormat(object value, string mask)
		{
			return value.ToString();
		}

		internal static bool KeyDownFinishEdit (DateTimePicker ctl, KeyEventArgs e)
		{
			switch (e.KeyCode) {
				case	 System.Windows.Forms.Keys.Tab:
				case	System.Windows.Forms.Keys.Enter:
					// The two toggles leave ShowUpDown as it was, so only the setter's side
					// effects remain.
					ctl.ShowUpDown = !ctl.ShowUpDown;
					ctl.ShowUpDown = !ctl.ShowUpDown;
					return true;

				case  System.Windows.Forms.Keys.Escape:
					// Escape is marked handled, while Tab and Enter are not.
					e.Handled = true;
					return true;
			}    
			return false;
		}
		#endregion

		protected override bool IsInputKey (System.Windows.Forms.Keys keyData)
		{
			// Claiming every key keeps Tab, Enter and Escape in the control so KeyDownFinishEdit
			// can see them.
			return true;
		}

		#region Row Calendar Notification
		protected override void OnDropDown(EventArgs eventargs)
		{
			_initialValue = Value;
			base.OnDropDown (eventargs);
		}

		protected override void OnCloseUp(EventArgs eventargs)
		{
			// In a new row, closing the calendar on the same date still raises TextChanged, so the
			// pick is reported.
			if (_inAddNew &&
				_initialValue == Value)
				OnTextChanged(EventArgs.Empty);
			base.OnCloseUp (eventargs);
		}
		#endregion
	}
}
