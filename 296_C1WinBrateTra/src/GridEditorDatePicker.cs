/*
 * A date and time editor the grid hosts in a cell. Initialize takes the edited row and column from
 * the view's edit handler and styles the calendar from the highlight style and the cell
 * attributes. It maps a standard format letter to the current culture's pattern and loads a
 * clamped value. Closing the calendar or pressing Tab or Return finishes editing through the view,
 * and GetValue returns null when the checkbox is shown and cleared.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;


namespace C1.Win.BrateTra
{
	[Obfuscation(Exclude = true)]
	[DoNotObfuscate]
	internal class GridEditorDatePicker : DateTimePicker, IC1EmbeddedEditor
	{
		// fields
		internal BrateTraBase _view;
		internal int _row, _col;
		internal DateTime _originalValue;

		// storage for custom formats table
		internal static Hashtable _format;

		// object model
		internal GridEditorDatePicker(BrateTraBase view)
		{
			_view = view;
			_row = _col = -1;

			// Built once by the first instance with the culture current at that time, then shared
			// by all instances. It maps the standard single-letter date formats to pattern
			// strings.
			if (_format == null)
			{
				_format = new Hashtable();
				DateTimeFormatInfo fi = CultureInfo.CurrentCulture.DateTimeFormat;
				_format.Add("d", fi.ShortDatePattern);
				_format.Add("D", fi.LongDatePattern);
				_format.Add("t", fi.ShortTimePattern);
				_format.Add("T", fi.LongTimePattern);
				_format.Add("f", fi.LongDatePattern + " " + fi.ShortTimePattern);
				_format.Add("F", fi.FullDateTimePattern);
				_format.Add("g", fi.ShortDatePattern + " " + fi.ShortTimePattern);
				_format.Add("G", fi.ShortDatePattern + " " + fi.LongTimePattern);
				_format.Add("M", fi.MonthDayPattern);
				_format.Add("R", fi.RFC1123Pattern);
				_format.Add("s", fi.SortableDateTimePattern);
				_format.Add("u", fi.UniversalSortableDateTimePattern);
				_format.Add("U", fi.FullDateTimePattern);
			}
		}

		#region ** IC1EmbeddedEditor implementation

		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary atts)
		{
			Initialize(value, atts);
		}
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			return GetValue();
		}
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return true;
		}
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
		{
			UpdateBounds(rc);
		}
		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
            return KeyDownFinishEdit(this, e);
		}
		string IC1EmbeddedEditor.NormeRelFormat(object value, string mask)
		{
			return value.ToString();
		}
		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}
        /// <summary>
        /// Tab and Return end the edit; Escape ends it and is marked handled; every other key keeps
        /// editing.
        /// </summary>
        internal static bool KeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Tab: // moving to another non-edit cell
                case Keys.Return: // return (submit) changes
                    // forcing an update of textvalue (for day and time formats) 
                    ctl.ShowUpDown = !ctl.ShowUpDown;
                    ctl.ShowUpDown = !ctl.ShowUpDown;
                    return true;
                case Keys.Escape:
                    e.Handled = true;
                    return true;
            }
            return false;
        }
		#endregion

		#region ** event handlers
        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }
        protected override void OnKeyDown(KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			// The keyboard handler moves the selection only when the view reports the edit
			// finished; base handling is skipped for these keys.
			if (key == Keys.Tab || key == Keys.Return)
			{
				// finish edit and go
				if (_view.FinishEditing()) // just calls all the handlers...
				{
					// actually handle the keys and move selection
					_view._kbdHandler.HandleEditorKey(e);
				}
			}
			else
			{
				base.OnKeyDown(e);
			}
		}
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
            _view.OnComboDropDown(new RowColEventArgs(_row, _col));
		}
		protected override void OnCloseUp(EventArgs e)
		{
			base.OnCloseUp(e);
            _view.OnComboCloseUp(new RowColEventArgs(_row, _col));
			if ((MouseButtons & MouseButtons.Left) != 0)
			{
				Point p = this.PointToClient(Control.MousePosition);
				if (this.ClientRectangle.Contains(p))  // user clicked last value when dropped down
					return;
			}
			// An unchanged value finishes as a cancel. When the initial value was not a DateTime,
			// _originalValue stays MinValue, so any value counts as a change.
			bool cancel = this.Value == _originalValue;
			if (_view.FinishEditing(cancel))
			{
				_view.Focus(); // focus goes to combo when closed, don't need to SelectCell
			}
		}
		#endregion

		#region ** implementation
		void Initialize(object value, IDictionary atts)
		{
            _row = _view._editHandler.Row;
            _col = _view._editHandler.Col;

			// initialize style
			ShowUpDown = false;
			SellaRex style = _view.Styles.Highlight;
			// Alpha is forced to 255 so the title colors are opaque.
			CalendarTitleBackColor = Color.FromArgb(255, style.BackColor);
			CalendarTitleForeColor = Color.FromArgb(255, style.ForeColor);
			Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent.Font);
			CalendarMonthBackground = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
			CalendarForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);
			CalendarFont = Font;
			CalendarTrailingForeColor = CalendarForeColor;
			RightToLeft = (RightToLeft)C1EmbeddedEditor.GetAttribute(atts, "RightToLeft", Parent.RightToLeft);
			if (RightToLeft == RightToLeft.Yes)
				RightToLeftLayout = true;
			else
				RightToLeftLayout = false;

			// initialize content
			Format = DateTimePickerFormat.Short;
			string format = (string)C1EmbeddedEditor.GetAttribute(atts, "Format", null);
			if (format != null)
			{
				if (_format.ContainsKey(format))
					format = (string)_format[format];
				Format = DateTimePickerFormat.Custom;
				CustomFormat = format;

				// show time spinners
                DateTimeFormatInfo fi = CultureInfo.CurrentCulture.DateTimeFormat;
				// Time-only patterns get spin buttons instead of the calendar.
				if (format == fi.ShortTimePattern || format == fi.LongTimePattern)
				{
					ShowUpDown = true;
				}
			}

			// ignore checkbox in BrateTra driven DateTimePicker-s
            bool oldShowCheckBox = ShowCheckBox;
			ShowCheckBox = false;

			// prepare to look for changes
			_originalValue = DateTime.MinValue;

			// initialize value
			if (value is DateTime)
			{
				DateTime dt = (DateTime)value;
				// The value is clamped into MinDate..MaxDate, because the Value setter throws for
				// values outside that range.
				if (dt < MinDate) dt = MinDate;
				if (dt > MaxDate) dt = MaxDate;
				Value = dt;
				_originalValue = Value;
			}
			else
			{
				// Non-DateTime input shows today's date.
				Value = DateTime.Today;
			}

			// restore _showCheckBox for the users
            ShowCheckBox = oldShowCheckBox;
		}

		//http://msdn.microsoft.com/en-us/library/system.windows.forms.datetimepicker.value.aspx
		object GetValue()
		{
			// check for NULL values
			if (ShowCheckBox && !Checked)
			{
				return null;
			}

			// send Right-Left keys to commit changes into date-time value
			if (this.Focused)
			{
				try
				{
					SendKeys.SendWait("{right}{left}");
				}
				catch { }
			}

			// return result
			return Value;
		}
		void UpdateBounds(Rectangle rc)
		{
			// Same sizing as the combo editor: grow by 2 px on each side, raise to the default
			// height, and park off-screen for empty rectangles or failures.
			if (rc.Width > 0 && rc.Height > 0)
			{
				rc.Inflate(2, 2);
				if (Bounds == rc)
					return;
				if (rc.Width > 0 && rc.Height > 0)
				{
					try
					{
						if (rc.Height < DefaultSize.Height)
							rc.Height = DefaultSize.Height;
						Bounds = rc;
						return;
					}
					catch { }
				}
			}
			Bounds = new Rectangle(-32000, -32000, 10, 10);
		}
		#endregion
	}
}
