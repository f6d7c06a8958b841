/*
 * Hosts a DateTimePicker inside a grid cell, set up from a dictionary of cell attributes and a
 * cell value. NormeRelInitialize must run after the control has a Parent, because its Font and
 * color fallbacks read from the parent. It turns format names into culture patterns through a
 * shared table, clamps the value into the picker's range, and remembers whether the cell holds no
 * value yet. The drop-down handlers use that flag so that closing the calendar on an unchanged
 * date still raises a text change.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace Grid.Editing
{
	/// <summary>
	/// Date and time editor used inside grid cells.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class DateTimeEditor : DateTimePicker
	{
		/// <summary>
		/// Index of a field inside the editor; -1 means none.
		/// </summary>
		internal int ActiveFieldIndex;
		internal int HoverFieldIndex;
		internal System.DateTime InitialValue;
		internal bool IsNewRow;
		private DateTime originalValue;
		/// <summary>
		/// Static, so it is shared by every editor and filled once from the culture that is current
		/// at the first construction.
		/// </summary>
		internal static Hashtable FormatMap;

		internal DateTimeEditor()
		{
			ActiveFieldIndex = HoverFieldIndex = -1;
			if (FormatMap != null)
				return;

			// Both descriptive names and single-letter standard specifiers map to custom patterns,
			// so each can be used as CustomFormat.
			FormatMap = new Hashtable();
			DateTimeFormatInfo f = CultureInfo.CurrentCulture.DateTimeFormat;
			FormatMap.Add("Short Date", f.ShortDatePattern);
			FormatMap.Add("d", f.ShortDatePattern);
			FormatMap.Add("Long Date", f.LongDatePattern);
			FormatMap.Add("D", f.LongDatePattern);
			FormatMap.Add("Short Time", f.ShortTimePattern);
			FormatMap.Add("t", f.ShortTimePattern);
			FormatMap.Add("Long Time", f.LongTimePattern);
			FormatMap.Add("T", f.LongTimePattern);
			// "General Date" and "f" both resolve to the long date followed by the short time.
			FormatMap.Add("General Date", f.LongDatePattern + " " + f.ShortTimePattern);
			FormatMap.Add("f", f.LongDatePattern + " " + f.ShortTimePattern);
			FormatMap.Add("F", f.FullDateTimePattern);
			FormatMap.Add("g", f.ShortDatePattern + " " + f.ShortTimePattern);
			FormatMap.Add("G", f.ShortDatePattern + " " + f.LongTimePattern);
			FormatMap.Add("M", f.MonthDayPattern);
			FormatMap.Add("R", f.RFC1123Pattern);
			FormatMap.Add("s", f.SortableDateTimePattern);
			FormatMap.Add("u", f.UniversalSortableDateTimePattern);
			FormatMap.Add("U", f.FullDateTimePattern);
		}

		public void NormeRelInitialize(object value, IDictionary atts)
		{
			ShowUpDown = false;
			ShowCheckBox = false;
			// Each attribute falls back to the current calendar setting or to the parent's font
			// and colors when the key is missing.
			this.CalendarTitleBackColor = (Color)EmbeddedEditorAdapter.GetDictionaryValue(atts, "HighLightBackColor", CalendarTitleBackColor);
			this.CalendarTitleForeColor = (Color)EmbeddedEditorAdapter.GetDictionaryValue(atts, "HighLightForeColor", CalendarTitleForeColor);
			Font = (Font)EmbeddedEditorAdapter.GetDictionaryValue(atts, "Font", Parent.Font);
			this.CalendarMonthBackground = (Color)EmbeddedEditorAdapter.GetDictionaryValue(atts, "BackColor", Parent.BackColor);
			this.CalendarForeColor = (Color)EmbeddedEditorAdapter.GetDictionaryValue(atts, "ForeColor", Parent.ForeColor);
			this.CalendarFont = this.Font;
			CalendarTrailingForeColor = CalendarForeColor;
			// A cell holding DBNull counts as a new row even when OnAddNewRow is false.
			this.IsNewRow = (bool)EmbeddedEditorAdapter.GetDictionaryValue(atts, "OnAddNewRow", false) || (value == System.DBNull.Value);
			this.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			string f = (string)EmbeddedEditorAdapter.GetDictionaryValue(atts, "Format", null);
			if (f != null)
			{
				if (FormatMap.ContainsKey(f))
					f = (string)FormatMap[f];
				// A format that is not in the table is used as a custom pattern just as given.
				Format = System.Windows.Forms.DateTimePickerFormat.Custom;
				CustomFormat = f;

				// For example, "HH:mm" has no d, M or y but does have H, so the editor shows
				// up-down arrows instead of a calendar.
				if (IsTimeOnlyFormat(f))
					ShowUpDown = true;
			}

			// InitialValue - the initial value from the grid (cell value)
			this.InitialValue = System.DateTime.MinValue;

			// convert the value from the object into a DateTime 
			if (value is DateTime)
			{
				DateTime dtval = (DateTime)value;
				// Setting Value outside MinDate..MaxDate throws ArgumentOutOfRangeException, so
				// the cell value is clamped first.
				if (dtval < this.MinDate)
					dtval = this.MinDate;
				if (dtval > this.MaxDate)
					dtval = this.MaxDate;

				// initialize the Value 
				this.Value = dtval;

				this.InitialValue = this.Value;
			}
			else
			{
				// initialize the Value to today
				this.Value = System.DateTime.Today;
			}
		}

		public object NormeRelGetValue()
		{
			// Initialize turns ShowCheckBox off, so null comes back only if something else has
			// turned the check box on.
			if (ShowCheckBox && !this.Checked)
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
				// The box grows by 2 on each side, so (10,10,100,20) becomes (8,8,104,24).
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

			// An empty rectangle, or a failed Bounds assignment, moves the editor far off screen
			// rather than hiding it.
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

		internal static bool IsTimeOnlyFormat(string format)
		{
			// The case matters here: 'M' is month and 'm' is minute.
			if (format.IndexOf('d') != -1 || //day
				format.IndexOf('M') != -1 ||  //month
				format.IndexOf('y') != -1)    //year
				return false;
			if (format.IndexOf('s') != -1 || //second
				format.IndexOf('m') != -1 ||  //minute
				format.IndexOf('H') != -1 ||  //Hour (24 hour)
				format.IndexOf('h') != -1 ||  //Hour (12 hour)
				format.IndexOf('f') != -1 ||
				format.IndexOf('F') != -1)
				return true;
			return false;
		}

		internal static bool KeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.Return:
					// Flipping twice leaves ShowUpDown as it was; returning true tells the caller
					// the key ends the edit.
					ctl.ShowUpDown = !ctl.ShowUpDown;
					ctl.ShowUpDown = !ctl.ShowUpDown;
					return true;
				case Keys.Escape:
					// Escape is marked handled so it goes no further, and the edit still ends.
					e.Handled = true;
					return true;
			}
			return false;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Every key, including Tab, Return and the arrows, is treated as input so it reaches
			// the editor's key handling.
			return true;
		}

		protected override void OnDropDown(EventArgs e)
		{
			// Saved so that OnCloseUp can tell whether the user picked a different date.
			this.originalValue = this.Value;
			base.OnDropDown(e);
		}

		protected override void OnCloseUp(EventArgs e)
		{
			if (this.IsNewRow)
			{
				// Picking the date already shown in a new row raises no change, so TextChanged is
				// raised here to make the pick count.
				if (this.originalValue == this.Value)
					this.OnTextChanged(EventArgs.Empty);
			}
			base.OnCloseUp(e);
		}
	}
}
