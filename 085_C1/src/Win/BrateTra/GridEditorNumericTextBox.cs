using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Design;
using BaseControls = C1.Win.BrateTra.Util.BaseControls;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Cell editor for numeric fields.
	/// </summary>
	internal class GridEditorNumericTextBox : BaseControls.MaskedTextBox, IC1EmbeddedEditor
	{
		// formating
		string _rawFormat;
		string _format;
		int _decDigits;
		bool _decKeyPressed;
		bool _updating;
		string _unformattedText;
		double _minValue, _maxValue;
		char _thoSymbol, _decSymbol;
		int _currDecimal;
		bool _firstChar;
		DateTime _timeStarted;
		//
		internal GridEditorNumericTextBox()
		{
			var fmt = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
			_thoSymbol = fmt.NumberGroupSeparator[0];
			_decSymbol = fmt.NumberDecimalSeparator[0];
			_currDecimal = fmt.CurrencyDecimalDigits;
			TextAlign = HorizontalAlignment.Right;
            _maxValue = double.MaxValue;
            _minValue = double.MinValue;
		}

		#region IC1EmbeddedEditor implementation

		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary atts)
		{
			_timeStarted = DateTime.Now;
			
			// initialize standard properties
			this.WordWrap = false;
			this.AutoSize = false;
			this.Multiline = true;
			this.BorderStyle = BorderStyle.None;
			this.AcceptsTab = true;

			// initialize using atts dictionary
			this.Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", this.Parent.Font);
			this.BackColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", this.Parent.BackColor);
			this.ForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", this.Parent.ForeColor);
			// Format is set before the text, so the initial value is shown already formatted.
			Format = (string)C1EmbeddedEditor.GetAttribute(atts, "Format", string.Empty);
			ContentAlignment = (ContentAlignment)C1EmbeddedEditor.GetAttribute(atts, "ContentAlignment", ContentAlignment.MiddleRight);

			// min/max values
			if (atts.Contains("DataType"))
			{
				try
				{
					var type = (Type)atts["DataType"];
					// Reads the DataType's static MaxValue and MinValue fields, e.g. Int16 gives
					// -32768..32767. Any failure, such as a type without these fields, leaves the
					// double range in place.
					MaxValue = Convert.ToDouble(type.GetField("MaxValue").GetValue(type));
					MinValue = Convert.ToDouble(type.GetField("MinValue").GetValue(type));
				}
				catch { }
			}

			// set text value
			_firstChar = true;
			if (value == null || value == DBNull.Value || value.ToString().Length == 0)
			{
				this.Text = string.Empty;
			}
			else
			{
				if (Object.Equals(value, Double.NaN) || Object.Equals(value, Single.NaN))
				{
					this.Text = string.Empty;
				}
				else if (value is IFormattable)
				{
					string fmt = _format;
					if (fmt == null || fmt.Length == 0)
					{
						// With no format, floating values use "r" so every digit is kept.
						fmt = (value is double || value is float) ? "r" : string.Empty;
					}
					this.Text = ((IFormattable)value).ToString(fmt, System.Globalization.CultureInfo.CurrentCulture);
				}
				else
				{
					this.Text = value.ToString();
				}
			}
		}
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			return this.Text;
		}
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return true;
		}
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
		{
			if (this.Bounds != rc) this.Bounds = rc;
		}
		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			return GridEditorTextBox.KeyDownFinishEdit(this, e);
		}
		string IC1EmbeddedEditor.NormeRelFormat(object value, string mask)
		{
			return value.ToString();
		}
		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}
		#endregion

		#region Object Model
		public string Format
		{
			get { return _rawFormat; }
			set 
			{ 
				_rawFormat = value;
				UpdateFormat();
			}
		}
		public double MinValue
		{
			get { return _minValue; }
			set
			{
				_minValue = value;
				UpdateText();
			}
		}
		public double MaxValue
		{
			get { return _maxValue; }
			set 
			{ 
				_maxValue = value;
				UpdateText();
			}
		}
		#endregion

		private void UpdateFormat()
		{
			_decDigits = 0;
			_format = string.Empty;
			var f = _rawFormat;
			if (f != null && f.Length > 0)
			{
				// see if format is specified with three valid sections
				int pos = f.IndexOf(';');
				if (pos > -1)
				{
					f = f.Substring(0, pos);
				}

				// try to parse as .NET, e.g. "c2"
				System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(f, @"^([PFCN])([0-9]*)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (m.Success)
				{
					char c = char.ToUpper(f[0]);
					// For the .NET standard forms, C and N become "#,###" and P and F become "#".
					// The digit count comes from the specifier, or else from the culture's
					// currency decimal digits. For example, "c2" gives "#,###.00" and "P1" gives
					// "#.0%".
					if (c == 'C' || c == 'N') f = "#,###";
					else f = "#";

					// get number of decimal digits
					_decDigits = m.Groups[2].Length > 0 ? int.Parse(m.Groups[2].Value) : _currDecimal;
					if (_decDigits > 0)
					{
						f += "." + new string('0', _decDigits);
					}

					// if it's percent, add the '%'
					if (c == 'P')
					{
						f += "%";
					}
				}

				// VB style (accept really dumb formats, like '#,,,0')
				else
				{
					string fmtChars = "#0,.%"; 
					for (int i = 0; i < f.Length; i++)
					{
						if (fmtChars.IndexOf(f[i]) < 0)
						{
							// Any character other than # 0 , . % is removed. i steps back so the
							// character that slides into this index is checked too. For example,
							// "$#,##0.00" becomes "#,##0.00".
							f = f.Replace(f[i].ToString(), string.Empty);
							i--;
						}
					}

					// stupid thousand format/scale
					if (f.IndexOf(",,") > -1)
					{
						// Two adjacent commas act as a scaling format, so the whole format is
						// dropped and the text is left unformatted.
						f = string.Empty;
					}

					// fix things we don't like
					f = f.Replace("0.", "#."); // zero always first
					if (f.EndsWith("#"))       // always end w/zero
					{
						// Example: "0.##" becomes "#.##" and then "#.#0", so _decDigits is 2.
						f = f.Substring(0, f.Length - 1) + '0';
					}

					// count decimal digits
					int pt = f.IndexOf('.');
					_decDigits = (pt < 0) ? 0 : f.Length - pt - 1;
				}

                // done!
                _format = f;
			}
			// update text box
			Text = _unformattedText; // this forces an update
			UpdateText();
		}
		private bool UpdateText()
		{
			// no format: no update possible
			if (_format == null || _format.Length == 0)
				return true;

			// memorize caret position, text length
			int len = Text.Length; 
			int pos = SelectionStart + SelectionLength;

			string s = Text;
            decimal d = 0;
			// On a parse failure d stays 0, so the text is still rewritten, to a formatted zero.
			bool fOk = TryParse(s, out d);

            // make sure we are rounding any decimals
            s = d.ToString(_format);

			// retain negative flag (TryParse can't handle it?)
            if (fOk && Text.StartsWith("-") && !s.StartsWith("-"))
            {
                // The sign from the typed text is put back when formatting drops it, e.g. when the
                // value is still zero.
                s = "-" + s;
            }

			// handle the special "0.5" -> ".5" case
			if (pos == 1 && s.IndexOf(_decSymbol) == 0 && Text.IndexOf('0') == 0)
			{
				// Typing "0" then more digits formats to ".5" with the leading zero gone, so the
				// caret moves back one place to stay before the same digit.
				pos = 0;
			}

            if (pos == 2 && s.IndexOf('-') == 0 &&
				s.IndexOf(_decSymbol) == 1 && Text.StartsWith("-0"))
			{
				// This is the same adjustment for "-0", which formats to "-.5".
				pos = 1;
			}

            // _updating keeps OnTextChanged from clamping and reformatting this assignment again.
            _updating = true;
			Text = s;
			_updating = false;

			// restore caret position in case user is typing 0.25 as 25.25
			// find decimal point
			int dec = s.IndexOf(_decSymbol);

			// put caret at end if it was there before
			if (dec < 0 && pos == len)
			{
				pos = s.Length;
			}

			// if there are more digits in s, that's ok (12.1 -> .25 added 2 digits)
			if (pos < dec)
			{
				// Formatting can add or drop characters before the decimal point, e.g. group
				// separators. The caret shifts by the length change so it stays next to the same
				// digit.
				pos += s.Length - len;
			}

			// pin caret position
			if (pos < 0)
				pos = 0;

            // never after the %
            int percent = s.IndexOf('%');
            // The caret is never placed after the percent sign, so typed digits stay inside the
            // number.
            if (percent > -1 && pos > percent)
                pos = percent;

            // always select empty range to set the caret position
            Select(pos, 0);

			// return false if we couldn't parse the value
			return fOk;
		}

		bool TryParse(string text, out decimal value)
		{
			value = 0;
			try
			{
				if (text.Length > 0)
				{
					// skip a leading thousand separator
					if (text[0] == _thoSymbol) 
						text = text.Substring(1);

					// special case for '-'
					if (text == "-")
						return true;

					// parse the number
					bool isPercentValue = text.IndexOf('%') > -1;
					if (isPercentValue)
					{
						text = text.Replace("%", string.Empty);
						// Percent text is stored as a fraction, so "12.5%" parses to 0.125. The
						// "%" in the format multiplies by 100 again on output, so the value
						// round-trips.
						value = decimal.Parse(text, System.Globalization.NumberStyles.Any) / 100M;
					}
					else
					{
						value = decimal.Parse(text, System.Globalization.NumberStyles.Any);
					}

					return true;
				}
			}
			catch { }
			return false;
		}

		// select all when the editor was clicked right after it started
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
            var delta = DateTime.Now.Subtract(_timeStarted).TotalMilliseconds;
            // A click within 50 ms of editor start selects all, but only if it lands left of the
            // right-aligned text.
            if (delta < 50)
            {
			    using (var g = CreateGraphics())
			    {
				    if (e.X < ClientSize.Width - g.MeasureString(Text, Font).Width)
				    {
					    SelectAll();
				    }
			    }
            }
		}
		// 
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			_firstChar = false;
		}
		
		// handle DEL at the decimal point and remember the keypad decimal key
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
            if (!e.Handled)
            {
                // KeyValue is compared with the decimal symbol's character code. Any other key
                // ends first-character mode.
                if (e.KeyValue != _decSymbol)
                {
                    _firstChar = false;
                }
                _decKeyPressed = false;

                // handle DEL behavior at decimal point
                if (e.KeyCode == Keys.Delete)
                {
                    int pos = SelectionStart;
                    if (pos < Text.Length && Text[pos] == _decSymbol)
                    {
                        e.Handled = true;
                        // DEL on the decimal point only steps over it, so the point is never
                        // removed.
                        Select(pos + 1, 0);
                    }
                }

                // remember whether the '.' key (on the keypad) was pressed
                if (e.KeyCode == Keys.Decimal)
                {
                    _decKeyPressed = true;
                }
            }
		}

		// filter typed characters
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
            if (e.Handled)
                return;

			int pos = SelectionStart;
			int len = Text.Length;

			// backspace before the decimal point jumps across it
			if (e.KeyChar == (char)8)
			{
				if (pos > 0 && Text[pos - 1] == _decSymbol)
				{
					// Backspace just after the decimal point moves the caret before it instead of
					// deleting it.
					Select(pos - 1, 0);
					e.Handled = true;
				}
				return;
			}

            // handle '-' only at the beginning
            if (e.KeyChar == '-' && pos == 0 && _minValue < 0)
            {
                if (Text.IndexOf('-') < 0 || SelectedText.IndexOf('-') > -1)
                {
                    if (SelectionLength == Text.Length)
                    {
                        _updating = true;
                        // When the whole text is selected, "-" starts a negative zero. The digits
                        // after the sign are selected so the next keys replace them.
                        Text = "-" + (0.0).ToString(_format);
                        Select(1, Text.Length - 1);
                        _updating = false;
                        e.Handled = true;
                    }
                    return;
                }
            }

            // decimal point moves across it
			int dec = Text.IndexOf(_decSymbol);
			if (e.KeyChar == _decSymbol || _decKeyPressed)
			{
				if (dec > -1)
				{
					// On the first keystroke, or when everything is selected, the point is passed
					// through so it replaces the selection.
					if (!_firstChar && SelectionLength < Text.Length)
					{
						// When the caret is at or before the decimal point it jumps just past it.
						// Otherwise it returns to just after the point. Nothing is inserted in
						// either case.
						if (pos <= dec) dec++;
						Select(dec, 0);
						e.Handled = true;
					}
				}
				else if (_format.Length > 0)
				{
					// With a format that has no decimal point, a typed point is discarded.
					e.Handled = true;
				}
				return;
			}

			// only handle digits (ok to call ToString() on keys now)
			if (!char.IsDigit(e.KeyChar)) 
            {
                e.Handled = true;
				return;
            }

			// don't allow lots of trailing zeros -> FormatException
			if (pos == len && _decDigits > 0 && dec > -1)
            {
                e.Handled = true;
			    return;
            }
		}

		// update text to enforce format
        protected override void OnTextChanged(EventArgs e)
        {
            if (!_updating)
            {
                // handle min/max values
                _unformattedText = this.Text;
                double val;
                if (double.TryParse(this.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out val))
                {
                    // A parsed value outside MinValue..MaxValue is replaced by the nearest bound.
                    if (val < this.MinValue)
                    {
                        this.Text = this.MinValue.ToString();
                        // An index past the end puts the caret after the last character.
                        this.Select(32000, 0);
                    }
                    else if (val > this.MaxValue)
                    {
                        this.Text = this.MaxValue.ToString();
                        this.Select(32000, 0);
                    }
                }

                // while editing not happening, update Text
                this.UpdateText();

                // continue event forwarding
                base.OnTextChanged(e);
            }
        }

		// make sure keys (like numbers) are not eaten when the grid
		// is waiting for an accelerator key
		protected override bool IsInputKey(Keys keyData)
		{
			// Every key goes to the editor, so digits reach it instead of being taken by the grid
			// as accelerators.
			return true;
		}
	}
}
