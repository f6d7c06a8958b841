/*
 * Hosts a DateTimePicker as a grid cell editor. The view calls NormeRelInitialize to bind the
 * current row and column, apply font and colour attributes and turn a host format key into a
 * culture pattern. Editing then ends through KeyDownFinishEdit on Tab, Enter or Escape, or through
 * OnCloseUp when the calendar closes. NormeRelGetValue returns the picked Value, or null when the
 * checkbox is shown and unchecked. The static format table is shared by every instance and built
 * by the first constructor call.
 */
namespace C1.Win.BrateTra
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
	using C1.Win.BrateTra.Util;
    using System.Globalization;
    using System.Collections;
	using System.Drawing;

	/// <summary>
	/// Implements a grid-embedded date picker with a simple keyboard interface.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class GridEditorDatePicker : DateTimePicker, IC1EmbeddedEditor
	{
		internal BrateTraBase _view;
		internal int _row;
		internal int _col;
		/// <summary>
		/// Holds the clamped value given at initialize, or DateTime.MinValue when the cell held no
		/// DateTime; OnCloseUp compares Value against it to decide whether to cancel.
		/// </summary>
		internal DateTime _originalValue;
		internal static Hashtable _format;

		internal GridEditorDatePicker(BrateTraBase view)
		{
			_view = view;
			// -1 means no cell is bound until NormeRelInitialize runs.
			_row = _col = -1;

            // The table reflects the culture that was current when the first picker was built;
            // later culture changes do not rebuild it.
            if (_format != null)
            {
                return; // formats table is built only once
			}

            // initialize data
            _format = new Hashtable();

            // get current culture info
            CultureInfo globalCultureInfo = CultureInfo.CurrentCulture;
            DateTimeFormatInfo dtfi = globalCultureInfo.DateTimeFormat;

            // build formats dictionary
            _format.Add("d", dtfi.ShortDatePattern);
            // Keys mirror the .NET standard date format specifiers, so a host format "g" becomes
            // the short date and short time patterns joined by a space.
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
		//-----------------------------------------------------------------------
		#region ** IC1EmbeddedEditor implementation

		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary atts)
		{
			_row = _view.Row;
			_col = _view.Col;

			// apply attributes
            ShowUpDown = false;
            ShowCheckBox = false;
			SellaRex style = _view.Styles.Highlight;
			// FromArgb with alpha 255 makes the title colours opaque even if the highlight style
			// uses a translucent or transparent colour.
			CalendarTitleBackColor = Color.FromArgb(255, style.BackColor);
			CalendarTitleForeColor = Color.FromArgb(255, style.ForeColor);

            Font = (Font)A.fl(atts, "Font", Parent.Font);
            CalendarMonthBackground = (Color)A.fl(atts, "BackColor", Parent.BackColor);
            CalendarForeColor = (Color)A.fl(atts, "ForeColor", Parent.ForeColor);
            CalendarFont = Font;
            // Days from the adjacent months use the same colour as days in the current month.
            this.CalendarTrailingForeColor = this.CalendarForeColor;

			// default format
			Format = DateTimePickerFormat.Short;

			// host-defined format
			string fmt = (string)A.fl(atts, "Format", null);
            if (fmt != null)
            {
                // retrieve long format
                if (_format.ContainsKey(fmt)) fmt = (string)_format[fmt];
                this.Format = DateTimePickerFormat.Custom;
                this.CustomFormat = fmt;

				// show time updown-button if the current format is a standard time format
                DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
				// Only an exact match with a culture time pattern shows spin buttons; "t" and "T"
				// qualify because they map to those patterns.
				if (fmt == dtfi.ShortTimePattern || fmt == dtfi.LongTimePattern)
				{
					ShowUpDown = true;
				}
            }

			// initialize date
			_originalValue = DateTime.MinValue;
			if (value is DateTime)
			{
				DateTime DateTimeval = (DateTime)value;
				// Setting Value outside MinDate..MaxDate throws, so out-of-range dates are
				// clamped; DateTime.MinValue becomes MinDate.
				if (DateTimeval < MinDate) DateTimeval = MinDate;
				if (DateTimeval > MaxDate) DateTimeval = MaxDate;
				Value = DateTimeval;
				_originalValue = Value;
			}
			else Value = DateTime.Today;
		}
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			if (ShowCheckBox && !Checked) return null;
            if (this.Focused) SendKeys.SendWait("{right}{left}");
			return Value;
		}
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			// Any shown date is accepted, because Value is always kept within MinDate..MaxDate.
			return true;
		}
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
		{
			if (rc.Width > 0 && rc.Height > 0)
			{
				rc.Inflate(2, 2);
				if (this.Bounds == rc) return;//avoid re-layout
				if (rc.Width > 0 && rc.Height > 0)
				{
                    try
                    {
                        Bounds = rc;
                        return;
                    }
                    catch
                    {
                    }
				}
			}

            // location can't be negative
            Bounds = new Rectangle(-32000, -32000, 10, 10);
		}
		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			return KeyDownFinishEdit(this, e);
		}
		string IC1EmbeddedEditor.NormeRelFormat(object value, string mask)
		{
			return value.ToString();
		}

		static internal bool KeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
		{
			// stop editing
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.Enter:
                    // Toggling twice leaves ShowUpDown as it was.
                    ctl.ShowUpDown = !ctl.ShowUpDown;           // fire calendar update
                    ctl.ShowUpDown = !ctl.ShowUpDown;
					return true;

				case Keys.Escape:
					// Escape is marked handled so it goes no further, and true tells the grid to
					// end editing.
					e.Handled = true;
					return true;
			}
			return false;
		}
		#endregion

		//-----------------------------------------------------------------------
		#region ** overrides
		protected override bool IsInputKey(Keys keyData)
		{
			// get all input back (home/end keys)
			return true;
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			// Reports the cell captured at initialize, not the grid's current cell.
			_view.OnComboDropDown(new RowColEventArgs(_row, _col));
		}
		protected override void OnCloseUp(EventArgs e)
		{
			base.OnCloseUp(e);

			// raise CloseUp event
			_view.OnComboCloseUp(new RowColEventArgs(_row, _col));

            // DateTimePicker doesn't have ListControl emulation
			bool cancelEdit = Value == _originalValue;
			// An unchanged date cancels the edit; when FinishEditing returns true the grid takes
			// focus back.
			bool bFocus = _view.FinishEditing(cancelEdit);
			if (bFocus) _view.Focus();
		}
		#endregion
    }
}
