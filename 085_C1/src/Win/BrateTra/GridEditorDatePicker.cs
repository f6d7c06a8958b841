namespace C1.Win.BrateTra
{
	using System;
	using System.Drawing;
    using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Collections;
	using System.Globalization;

	/// <summary>
	/// DateTimePicker that works as C1 embedded editor.
	/// </summary>
	internal class GridEditorDatePicker : System.Windows.Forms.DateTimePicker, IC1EmbeddedEditor
	{
		internal BrateTraBase _view;
		internal int _row, _col;
		internal DateTime _originalValue;
		/// <summary>
		/// The table of standard format patterns is static and filled by the first instance, using
		/// the culture current at that time.
		/// </summary>
		internal static Hashtable _format;

		internal GridEditorDatePicker(BrateTraBase view)
		{
			_view = view;
			_row = _col = -1;

			if (_format != null)
				return;

			_format = new Hashtable();
			DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
			_format.Add("d", dtfi.ShortDatePattern);
			_format.Add("D", dtfi.LongDatePattern);
			_format.Add("t", dtfi.ShortTimePattern);
			_format.Add("T", dtfi.LongTimePattern);
			_format.Add("f", dtfi.LongDatePattern + " " + dtfi.ShortTimePattern);
			_format.Add("F", dtfi.FullDateTimePattern);
			_format.Add("g", dtfi.ShortDatePattern + " " + dtfi.ShortTimePattern);
			_format.Add("G", dtfi.ShortDatePattern + " " + dtfi.LongTimePattern);
			_format.Add("M", dtfi.MonthDayPattern);
			_format.Add("R", dtfi.RFC1123Pattern);
			_format.Add("s", dtfi.SortableDateTimePattern);
			_format.Add("u", dtfi.UniversalSortableDateTimePattern);
			_format.Add("U", dtfi.FullDateTimePattern);
		}

		// IC1EmbeddedEditor
		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary atts)
		{
			// save row/col
			_row = _view._editHandler._row;
			_col = _view._editHandler._col;

			// hide updown control except for time format
			ShowUpDown = false;

			// don't show indeterminate state with checkbox
			ShowCheckBox = false;

			// initialize colors from the grid's style properties
			SellaRex style = _view.Styles.Highlight;
			// Alpha is forced to 255 because the calendar title cannot show a transparent colour.
			CalendarTitleBackColor = Color.FromArgb(255, style.BackColor);
			CalendarTitleForeColor = Color.FromArgb(255, style.ForeColor);

			// initialize colors from attributes
			Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent.Font);
			CalendarMonthBackground = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
			CalendarForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);
			CalendarFont = Font;
			CalendarTrailingForeColor = CalendarForeColor;

			// initialize format from attributes
			Format = DateTimePickerFormat.Short;
			string f = (string)C1EmbeddedEditor.GetAttribute(atts, "Format", null);
			if (f != null)
			{
				// format can be a standard specifier like "D" or a custom pattern like "MM/dd/yyyy"
				if (_format.ContainsKey(f))
					f = (string)_format[f];

				// save format
				Format = DateTimePickerFormat.Custom;
				CustomFormat = f;

				// validate format
				DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
				// An editor whose format is a pure time pattern gets up-down arrows instead of the
				// calendar drop-down.
				if (f == dtfi.ShortTimePattern || f == dtfi.LongTimePattern)
					ShowUpDown = true;
			}

			// initialize value from attributes
			_originalValue = DateTime.MinValue;
			if (value is DateTime)
			{
				DateTime dt = (DateTime)value;
				// Cell values are clamped to the range the control accepts, because setting Value
				// outside MinDate..MaxDate throws.
				if (dt < MinDate) dt = MinDate;
				if (dt > MaxDate) dt = MaxDate;
				Value = dt;
				// A non-date value leaves _originalValue at MinValue, so the close-up check below
				// always treats the edit as changed.
				_originalValue = Value;
			}
			else
			{
				Value = DateTime.Today;
			}
		}
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			if (ShowCheckBox && Checked == false)
				return null;

			// make sure we commit what the user typed into the edit box
			if (Focused)
			{
				// Sending these arrow keys makes the control commit a partly typed field before
				// Value is read.
				System.Windows.Forms.SendKeys.SendWait("{right}{left}");
			}

			// return editing value
			return Value;
		}
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return true;
		}
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
		{
			// if the rectangle makes sense, apply it
			if (rc.Width > 0 && rc.Height > 0)
			{
				// Growing the cell rectangle by 2 pixels on each side hides the control's border
				// inside the cell.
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
					catch
					{
						// setting the bounds can fail: hide the control then
					}
				}
			}

			// otherwise, hide the control
			Bounds = new Rectangle(-32000, -32000, 10, 10);
		}
		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			return GridEditorDatePicker.KeyDownFinishEdit(this, e);
		}
		string IC1EmbeddedEditor.NormeRelFormat(object value, string mask)
		{
			return value.ToString();
		}
		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		// implement
		internal static bool KeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.Return:
					// toggle the up-down style (twice) before finishing the edit
					ctl.ShowUpDown = !ctl.ShowUpDown;
					ctl.ShowUpDown = !ctl.ShowUpDown;
					return true;

				case Keys.Escape:
					// mark escape as handled and finish editing
					e.Handled = true;
					return true;
			}
			return false;
		}

		// required since ESC and other keys aren't being dispatched from
		// the EditorKeyDown handler!
		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}
		// standard handling to fire OnComboDropDown and others
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			_view.OnComboDropDown(new RowColEventArgs(_row, _col));
		}
		protected override void OnCloseUp(EventArgs e)
		{
			base.OnCloseUp(e);
			_view.OnComboCloseUp(new RowColEventArgs(_row, _col));
			// Closing the calendar ends editing. It cancels when the value is unchanged, so no
			// edit is recorded.
			bool cancel = this.Value == _originalValue;
			bool validating = _view.FinishEditing(cancel);

			// set the focus back to the grid when editing finished
			if (validating)
			{
				_view.Focus();
			}
		}
	}
} 
