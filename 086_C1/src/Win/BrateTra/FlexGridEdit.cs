/*
 * Supplies in-cell editors for a grid: a numeric text box that re-formats its text to a number
 * format as the user types, a general text box that decides which keys end editing, and a wrapper
 * that drives any Control through the IC1EmbeddedEditor members found by reflection. In the
 * numeric editor, OnKeyPress filters keys, OnTextChanged clamps the value to the range and calls
 * ValidateText, and ValidateText parses through TryParse and rewrites Text with the format built
 * by ParseFormat. The _readingText flag marks code-driven text changes so that they skip that
 * pipeline. Both text editors read Parent inside NormeRelInitialize, so they must be parented
 * before it runs. The wrapper falls back to TextEditor.ShouldFinishEdit and plain Text access when
 * the hosted control lacks a member or the member throws.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections;
using System.Drawing.Printing;
using System.Reflection;
using System.Text.RegularExpressions;

namespace C1.Win.BrateTra
{
	//----------------------------------------------------------------------------------------------
	// numeric editor
	internal class NumericEditor : 
		Util.BaseControls.AlignedTextBox
		, IC1EmbeddedEditor
	{
		private string _format;   // format (#0.00 etc)
		private string _fmt;      // actual format pass to ToString
		private int _decimalDigits;
		private int _defaultDecimalDigits;
		/// <summary>
		/// Set around code-driven Text assignments so OnTextChanged skips exactly one change and
		/// resets the flag; OnKeyPress also sets it when the user types over a selection.
		/// </summary>
		private bool _readingText; // ignore the next text change
		/// <summary>
		/// Last text typed by the user; ParseFormat writes it back into Text when the format
		/// changes.
		/// </summary>
		private string _strVal;
		private char _decSep;     // decimal and group separatos
		private char _grpSep;
		private double _minValue;
		private double _maxValue;
		/// <summary>
		/// True from initialization until a mouse press or a non-separator key; while set, a typed
		/// decimal separator is inserted rather than used to jump over the existing one.
		/// </summary>
		private bool _dontsel;
		/// <summary>
		/// Set by OnKeyDown when the numeric keypad decimal key is pressed, so OnKeyPress treats it
		/// as a separator whatever character it produces.
		/// </summary>
		private bool _numpaddec;
		private bool _allowEmpty; // allow blank values
		/// <summary>
		/// Value passed to NormeRelInitialize; the first user edit clears it, so NormeRelGetValue
		/// returns the original object, type intact, when nothing was typed.
		/// </summary>
		private object _origVal;

		// initialization
		internal NumericEditor()
		{
			// Only the first character of each culture separator string is used;
			// CurrencyDecimalDigits supplies the precision for standard formats without digits,
			// such as "N".
			var nf = CultureInfo.CurrentCulture.NumberFormat;
			_grpSep = nf.NumberGroupSeparator[0];
			_decSep = nf.NumberDecimalSeparator[0];
			_defaultDecimalDigits = nf.CurrencyDecimalDigits;
			_maxValue = double.MaxValue;
			_minValue = double.MinValue;
		}

		// ** Public members

		public string Format
		{
			get { return _format; }
			set { _format = value; ParseFormat(); }
		}

		public double MinimumValue
		{
			get { return _minValue; }
			// ValidateText only re-formats the text; clamping to this bound happens in
			// OnTextChanged.
			set { _minValue = value; ValidateText(); }
		}

		public double MaximumValue
		{
			get { return _maxValue; }
			set { _maxValue = value; ValidateText(); }
		}

		public bool AllowEmpty
		{
			get { return _allowEmpty; }
			set { _allowEmpty = value; ValidateText(); }
		}

		// ** INormeRel implementation
		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary atts)
		{
			// prepare to handle double-clicks
			_ticksDown = DateTime.Now;

			// setup editing host
			WordWrap = false;
			AutoSize = false;
			Multiline = true;
			BorderStyle = BorderStyle.None;
			AcceptsTab = true;
			// Parent must be non-null here, since its font and colors are the defaults.
			Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent.Font);
			BackColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
			ForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);
			Format = (string)C1EmbeddedEditor.GetAttribute(atts, "Format", string.Empty);
			SetAlignment((ContentAlignment)C1EmbeddedEditor.GetAttribute(atts, "ContentAlignment", ContentAlignment.MiddleRight));

			// setup min/max values
			if (atts.Contains("DataType"))
			{
				// Reads the static MaxValue and MinValue fields of the column type, unwrapping
				// Nullable<T>; for int this gives 2147483647 and -2147483648. Any failure, such as
				// a type with no such field, leaves the limits unchanged.
				try
				{
					Type t = (Type)atts["DataType"];
					if (Util.GridValues.IsNullableType(t))
					{
						t = t.GetGenericArguments()[0];
					}
					MaximumValue = Convert.ToDouble(t.GetField("MaxValue").GetValue(t));
					MinimumValue = Convert.ToDouble(t.GetField("MinValue").GetValue(t));
				}
				catch
				{
				}
			}

			// Lets the first decimal separator typed after opening be inserted normally.
			_dontsel = true;

			// set initial value
			_readingText = true;
			// Marks the assignment below as code-driven, so OnTextChanged does not clear _origVal.
			if (value == null || value == DBNull.Value || 
				value.ToString().Length == 0)
			{
				this.Text = string.Empty;
			}
			else if (value is IFormattable)
			{
				var fmt = _fmt;
				if (fmt == null || fmt.Length == 0)
				{ 
					// With no format, double and float use round-trip "r" so no digits are lost in
					// the editor.
					fmt = (((value is double) || (value is float)) ? "r" : string.Empty); 
				}
				this.Text = ((IFormattable)value).ToString(fmt, CultureInfo.CurrentCulture);
			}
			else
			{
				this.Text = value.ToString();
			}
			// Reset explicitly because TextChanged does not fire when the new text equals the old,
			// which would leave the flag set.
			_readingText = false;

			// setup host properties after the initial value is set
			this.TextAlign = HorizontalAlignment.Right;
			this.RightToLeft = RightToLeft.No;

			// save original value
			_origVal = value;
		}
		/// <summary>
		/// Returns the original object while unedited; after any user edit, the raw text string.
		/// </summary>
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			// return original value if unchanged
			if (_origVal != null)
			{
				return _origVal;
			}

			// return string representation
			return this.Text;
		}
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return true;
		}
		/// <summary>
		/// Bounds are assigned only when they differ, avoiding needless relayout.
		/// </summary>
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
		{
			if (Bounds != rc)
			{
				Bounds = rc;
			}
		}
		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			return TextEditor.ShouldFinishEdit(this, e);
		}
		/// <summary>
		/// The mask is ignored; formatting is plain ToString.
		/// </summary>
		string IC1EmbeddedEditor.NormeRelFormat(object value, string mask)
		{
			return value.ToString();
		}
		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		// ** private stuff

		// evaluate the format property as a number format string (#0.00, etc)
		private void ParseFormat()
		{
			// reset format
			_decimalDigits = 0;
			_fmt = string.Empty;

			// parse argument
			string f = _format;
			if (f != null && f.Length > 0)
			{
				// strip format modifiers (;0;; etc)
				int posMod = f.IndexOf(';');
				if (posMod > -1)
				{
					f = f.Substring(0, posMod);
				}

				// try to parse as standard format (n2, p3, c0, etc)
				var m = System.Text.RegularExpressions.Regex.Match(f, @"^([PFCN])([0-9]*)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (m.Success)
				{
					char c = char.ToUpper(f[0]);
					f = (c == 'C' || c == 'N') ? "#,###" : "#";

					_decimalDigits = m.Groups[2].Length > 0
						? int.Parse(m.Groups[2].Value)
						: _defaultDecimalDigits;
					if (_decimalDigits > 0)
					{
						f = f + "." + new string('0', _decimalDigits);
					}
					if (c == 'P') // percent
					{
						f += "%";
					}
				}

				// try to parse as numeric picture (0,000.0, [#,0], etc)
				else
				{
					// For picture formats, every character outside this set is removed, with all
					// its occurrences; i-- re-examines the character that slides into the same
					// index. For example, "$#,##0.00" becomes "#,##0.00".
					const string VALID = "#0,.%";
					for (int i = 0; i < f.Length; i++)
					{
						if (VALID.IndexOf(f[i]) < 0)
						{
							f = f.Replace(f[i].ToString(), string.Empty);
							i--;
						}
					}
				}
				// A format containing ",," becomes empty, and ValidateText then leaves the text
				// unformatted.
				if (f.IndexOf(",,") > -1)
				{
					f = string.Empty;
				}
				// Trims redundant leading zeros, e.g. "000.00" to "0.00", which the next step
				// turns into "#.00".
				while (f.StartsWith("00") || f.StartsWith("0#"))
				{
					f = f.Substring(1);
				}

				// keep modified format
				f = f.Replace("0.", "#.");
				// A trailing '#' becomes '0' so that zero displays as "0" rather than as empty
				// text.
				if (f.EndsWith("#"))
				{
					f = f.Substring(0, f.Length - 1) + '0';
				}
				int posDecSep = f.IndexOf('.');
				_decimalDigits = posDecSep < 0
					? 0
					: f.Length - posDecSep - 1;
				
				// finalize
				_fmt = f;
			}

			// update string representation
			this.Text = _strVal;
			ValidateText();
		}
		/// <summary>
		/// Re-formats Text with _fmt, keeps the cursor in a sensible place, and returns whether the
		/// text parsed. Unparsable text is replaced by zero in the format.
		/// </summary>
		private bool ValidateText()
		{
			// empty formats => don't validate...
			if (_fmt == null || _fmt.Length == 0)
			{
				return true;
			}

			// empty numbers are OK...
			if (TextLength == 0 && _allowEmpty)
			{
				return true;
			}

			// get current text & cursor position
			int textLen = Text.Length;
			// Cursor position measured against the old text, taken at the end of any selection.
			int selPos = SelectionStart + SelectionLength;
			string s = Text;

			// get value
			decimal num = 0;
			bool valid = TryParse(s, out num);
			if (!valid)
			{
				int posDecSep = s.IndexOf(_decSep);
				int posDecSep2 = s.LastIndexOf(_decSep);
				// With two decimal separators, such as after typing one into "12.30", the text is
				// cut at the second one and parsed again, so "12.3.0" yields 12.3.
				if (posDecSep != posDecSep2)
				{
					s = s.Substring(0, posDecSep2);
					valid = TryParse(s, out num);
				}
			}
			// The '%' pattern multiplies by 100 when formatting, so a bare typed "50" under "#%"
			// becomes 0.5 and displays as "50%".
			if (valid && _fmt.IndexOf('%') > -1 && s.IndexOf('%') < 0)
			{
				num /= 100;
			}

			// format value
			s = num.ToString(_fmt);

			// make sure negative values stay negative
			if (valid && Text.StartsWith("-") && !s.StartsWith("-"))
			{
				s = "-" + s;
			}

			// get new cursor position
			if (selPos == 1 && s.IndexOf(_decSep) == 0 && Text.IndexOf('0') == 0)
			{
				selPos = 0;
			}
			if (selPos == 2 && s.IndexOf('-') == 0 && s.IndexOf(_decSep) == 1 && Text.StartsWith("-0"))
			{
				selPos = 1;
			}

			// update Text property
			_readingText = true;
			this.Text = s;
			_readingText = false;

			// don't over-type decimal separator
			int posDecSep1 = s.IndexOf(_decSep);
			// With no separator, a cursor that was at the end of the old text stays at the end of
			// the new text.
			if (posDecSep1 < 0 && selPos == textLen)
			{
				selPos = s.Length;
			}
			// Cursors left of the separator shift by the length change. Typing "4" into "123.00"
			// gives "1234.00" with the cursor at 4; the result "1,234.00" is one longer, so the
			// cursor goes to 5, still after the "4".
			if (selPos < posDecSep1)
			{
				selPos += s.Length - textLen;
			}

			// make sure to keep valid cursor position
			if (selPos < 0)
			{
				selPos = 0;
			}

			// don't type past the percent sign (50%)
			int pctPos = s.IndexOf('%');
			// Keeps the cursor before the percent sign so digits are inserted before it.
			if (pctPos > -1 && selPos > pctPos)
			{
				selPos = pctPos;
			}

			// update cursor position
			Select(selPos, 0);

			// done
			return valid;
		}
		/// <summary>
		/// Parses with NumberStyles.Any in the current culture. Empty text, or any parse exception,
		/// returns false with num 0.
		/// </summary>
		private bool TryParse(string s, out Decimal num)
		{
			// initialize out param
			num = 0;

			// parse value
			try {

				// ignore a leading group separator
				if (s.Length > 0)
				{
					// A leading group separator, which formatting can leave after a deletion, is
					// dropped before parsing.
					if (s[0] == _grpSep)
					{
						s = s.Substring(1);
					}

					// a lone minus sign is valid
					if (s == "-")
					{
						// A lone minus counts as valid with value zero, so the user can start a
						// negative number.
						return true;
					}

					// handle percentages
					bool pct = s.IndexOf('%') > -1;
					if (pct)
					{
						s = s.Replace("%", string.Empty);
						// "50%" yields 0.5, matching the multiply-by-100 applied by a '%' format.
						num = Decimal.Parse(s, NumberStyles.Any) / 100; // divides by 100 => pct
					}
					else
					{
						num = Decimal.Parse(s, NumberStyles.Any);
					}

					// done well
					return true;
				}

			} catch {
			}
			return false;
		}

		// handle double-clicks and single-clicks on the text box
		DateTime _ticksDown;
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// A mouse-up within 50 ms of initialization comes from the click that opened the
			// editor; if that click lands left of the right-aligned text width, all text is
			// selected.
			if (DateTime.Now.Subtract(_ticksDown).TotalMilliseconds < 50)
			{
				using (Graphics gr = this.CreateGraphics())
				{
					if (e.X < ClientSize.Width - gr.MeasureString(this.Text, this.Font).Width)
					{
						this.SelectAll();
					}
				}
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			_dontsel = false;
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled)
			{
				// any key other than the decimal separator clears the flag
				if (e.KeyValue != _decSep)
				{
					_dontsel = false;
				}

				// numeric pad decimal key
				_numpaddec = false;

				// we handle Delete - skipping separators
				if (e.KeyCode == Keys.Delete)
				{
					var posCursor = SelectionStart;
					// Delete with the cursor just before the separator skips over it instead of
					// removing it: "12|.50" becomes "12.|50".
					if (posCursor < Text.Length && Text[posCursor] == _decSep && SelectionLength == 0)
					{
						e.Handled = true;
						Select(posCursor + 1, 0);
					}
				}

				// help recognize numeric decimal separator key
				if (e.KeyCode == Keys.Decimal)
				{
					_numpaddec = true;
				}
			}
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled)
			{
				var textLen = Text.Length;
				int posCursor = SelectionStart;

				// handle backspace and control-x
				if (e.KeyChar == 8 ||
					(ModifierKeys == Keys.Control && e.KeyChar == 24))
				{
					if (posCursor > 0 && Text[posCursor - 1] == _decSep)
					{
						Select(posCursor - 1, 0);
						e.Handled = true;
					}
					return; // we never need to validate on backspace/ctrl-x
				}

				// handle negative...
				if (e.KeyChar == '-' && posCursor == 0 && _minValue < 0)
				{
					if (Text.IndexOf('-') < 0 || SelectedText.IndexOf('-') > -1)
					{
						if (SelectionLength == Text.Length)
						{
							_readingText = true;
							this.Text = "-" + 0.ToString(_fmt);
							_readingText = false;
							Select(1, Text.Length - 1);
							e.Handled = true;
						}
						return;
					}
				}

				// skip existing decimals
				int posDecSep = Text.IndexOf(_decSep);
				if (e.KeyChar == _decSep || _numpaddec)
				{
					// When a separator exists, a cursor at or before it jumps just past it, and a
					// cursor past it moves to just before it. In every other case the separator is
					// inserted.
					if (posDecSep > -1 && !_dontsel && SelectionLength < Text.Length)
					{
						if (posCursor <= posDecSep)
						{
							posDecSep++;
						}
						Select(posDecSep, 0);
						e.Handled = true;
					}
					return;
				}

				// allow only digits and control characters
				if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
				{
					e.Handled = true;
					return;
				}

				// avoid cr/lf/tab
				if (e.KeyChar == '\r' || e.KeyChar == '\n' || e.KeyChar == '\t')
				{
					e.Handled = true;
					return;
				}

				// all other keys are OK but don't overflow decimal digits...
				if (posCursor == textLen && _decimalDigits > 0 && posDecSep > -1)
				{
					e.Handled = true;
					return;
				}

				// ignore the next text change when typing over a selection
				_readingText = SelectionLength > 0;
			}
		}
		protected override void OnTextChanged(EventArgs e)
		{
			// ignore changes caused while executing code.
			if (_readingText)
			{
				_readingText = false;
				return;
			}

			// remember current value
			_origVal  = null;
			_strVal = this.Text;

			// validate numeric range for fully-typed values
			double numVal;
			if (double.TryParse(this.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out numVal))
			{
				// Out-of-range numbers are clamped to a bound set away from its default extreme;
				// for example, with minimum 0, "-5" becomes "0". The inner Text assignment
				// re-enters this method, and a start far past the text puts the cursor at the end.
				if (numVal < MinimumValue && MinimumValue > double.MinValue)
				{
					this.Text = MinimumValue.ToString();
					Select(32000, 0);
				}
				else if (numVal > MaximumValue && MaximumValue < double.MaxValue)
				{
					this.Text = MaximumValue.ToString();
					Select(32000, 0);
				}
			}

			// reformat the text
			ValidateText();
			base.OnTextChanged(e);
		}

		// ** Superclass overrides
		protected override bool IsInputKey(Keys keyData)
		{
			// Every key, including arrows and Tab, reaches the control so the key handlers above
			// see them.
			return true;
		}
	}

	//----------------------------------------------------------------------------------------------
	// Embedded Text box
	internal class TextEditor : Util.BaseControls.AlignedTextBox, IC1EmbeddedEditor
	{
		// fields
		private BrateTraBase _g;
		/// <summary>
		/// KeyCode from the latest KeyDown, so that OnKeyPress can tell the keypad decimal key
		/// apart.
		/// </summary>
		private Keys _lastKey;
		/// <summary>
		/// Width of the cell's edit button, taken off the editor's bounds so the button stays
		/// visible.
		/// </summary>
		private int _editorWidthSubTract;

		/// <summary>
		/// Win32 edit-control messages, used by ShouldFinishEdit to find the line count and the
		/// cursor's line.
		/// </summary>
		private const int EM_GETLINECOUNT = 0xBA;
		private const int EM_LINEFROMCHAR = 0xC9;

		// initialization
		internal TextEditor(BrateTraBase g)
		{
			_g = g;
		}

		// INormeRel implementation
		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary atts)
		{
			_editorWidthSubTract = 0;
			var row = _g.EditState.editRow;
			var col = _g.EditState.editCol;
			var editorType = _g.EditHandler.GetEditStyle(row, col);

			if (editorType == CellEditorType.EditButton)
			{
				Rectangle rc = _g.GetCellRectDisplay(row, col);
				rc = _g.EditHandler.GetButtonRect(rc, _g.ResolveSellaRex(row, col));
				_editorWidthSubTract = rc.Width;
			}

			// setup editing host
			AutoSize = false;
			Multiline = true;
			BorderStyle = BorderStyle.None;
			CharacterCasing = CharacterCasing.Normal;
			MaxLength = 32767;
			Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent.Font);
			BackColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
			ForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);
			SetTextMargins((Margins)C1EmbeddedEditor.GetAttribute(atts, "Margins", _marginZero));
			SetStoredText((string)C1EmbeddedEditor.GetAttribute(atts, "EditMask", null));
			WordWrap = (bool)C1EmbeddedEditor.GetAttribute(atts, "WordWrap", true);
			SetAlignment((ContentAlignment)C1EmbeddedEditor.GetAttribute(atts, "ContentAlignment", ContentAlignment.MiddleLeft));
			this.AcceptsTab = true;

			// set initial value
			if (value == null) this.Text = string.Empty;
			else if ((value is double) || (value is float))
			{
				this.Text = ((IFormattable)value).ToString("r", CultureInfo.CurrentCulture);
			}
			else
			{
				this.Text = value.ToString();
			}

			// numbers are edited left-to-right
			this.RightToLeft = RightToLeft.Inherit;
			// Numeric text in an inherited right-to-left layout is edited left-to-right, and left
			// and right alignment are swapped to keep the number on the same side.
			if (this.RightToLeft == RightToLeft.Yes &&
				Util.GridValues.IsNumericText(this.Text))
			{
				this.RightToLeft = RightToLeft.No;
				switch (this.TextAlign)
				{ // reverse RTL-alignments...
					case HorizontalAlignment.Left: this.TextAlign = HorizontalAlignment.Right; break;
					case HorizontalAlignment.Right: this.TextAlign = HorizontalAlignment.Left; break;
				}
			}
		}
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			return GetDisplayText();
		}
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return HasCustomText();
		}
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
		{
			// With a 100-pixel cell and a 17-pixel button, the editor gets 83 pixels.
			rc.Width -= _editorWidthSubTract;
			if (Bounds != rc)
			{
				Bounds = rc;
			}
		}
		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			return ShouldFinishEdit(this, e);
		}
		string IC1EmbeddedEditor.NormeRelFormat(object value, string mask)
		{
			return value.ToString();
		}
		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		// ** internal stuff
		internal static bool ShouldFinishEdit(TextBoxBase target, KeyEventArgs e)
		{
			// shift extends the selection instead of navigating
			bool isShiftDown = ((e.Modifiers & Keys.Shift) != 0);

			// key to use (flip sense for rtl languages)
			var key = e.KeyCode;
			if (target.RightToLeft == RightToLeft.Yes)
			{
				// In right-to-left layouts Left and Right are swapped so both mean the same
				// direction in the text.
				key = (key == Keys.Right ? Keys.Left : (key == Keys.Left ? Keys.Right : key));
			}
			switch (key)
			{
				// end editing on navigation keys
				case Keys.Tab:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;

				// Enter without modifiers ends editing
				case Keys.Enter:
					return e.Modifiers == Keys.None;

				// handle ESC key ourselves, so we cancel edits
				case Keys.Escape:
					e.Handled = true;
					return true;

				// navigate text when on extremes
				case Keys.Left:
				case Keys.Right:
					int iStart = target.SelectionStart;
					int iEnd = target.SelectionLength;
					// Without Shift, the edit ends when the whole text is selected, on Left at the
					// start with no selection, or on Right at the end.
					if (!isShiftDown)
					{
						if (iEnd >= target.TextLength)
						{
							return true;
						}
					 
						if (key == Keys.Left && iStart == 0 && iEnd == 0)
						{
							return true;
						}
						if (key == Keys.Right && iStart >= target.TextLength)
						{
							return true;
						}
					}
					break;

				// up/down arrows end editing on the first/last line
				case Keys.Up:
				case Keys.Down:
					// Up ends editing on the first line and Down on the last, unless Shift extends
					// the selection.
					int lineCount = Util.GridControlHelper.SendMessage(target, EM_GETLINECOUNT);
					int lineCursor = Util.GridControlHelper.SendMessage(target, EM_LINEFROMCHAR, target.SelectionStart);
					if (key == Keys.Up) return lineCursor == 0 && !isShiftDown;
					else return lineCursor >= lineCount - 1 && !isShiftDown;
			}

			// don't handle
			return false;
		}

		// ** overrides
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Recorded before the base call, so handled keys update it as well.
			_lastKey = e.KeyCode;
			base.OnKeyDown(e);
			if (e.Handled)
			{
				return;
			}

			// Alt+Enter adds <newline> to text
			if (e.KeyCode == Keys.Return && e.Alt)
			{
				this.SelectedText = "\r\n";
				e.Handled = true;
				return;
			}
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// swallow plain Enter
			if (e.KeyChar == '\r' && Control.ModifierKeys == 0)
			{
				e.Handled = true;
				return;
			}

			// handle the key
			base.OnKeyPress(e);
			if (e.Handled)
			{
				return;
			}

			// numeric keypad decimal key types the culture's decimal separator
			if (e.KeyChar == '.' && _lastKey == Keys.Decimal)
			{
				// The keypad '.' is replaced with the culture's decimal separator, provided a
				// selection will be replaced or the text is below MaxLength.
				if (this.SelectionLength > 1 || this.TextLength < this.MaxLength)
				{
					e.Handled = true;
					this.SelectedText = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				}
			}
		}

		// superclass overrides
		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		static Margins _marginZero = new Margins(0, 0, 0, 0);
	}

	// abstraction that supports embedding other editors (using string defaults)
	// this allows users to customize how values are displayed/edited in the grid.
	internal class C1EmbeddedEditor : IC1EmbeddedEditor
	{
		/// <summary>
		/// Hosted control; each MethodInfo below is found once in the constructor and is null when
		/// the control has no matching member. Each t array is the parameter list looked up for one
		/// member.
		/// </summary>
		Control _c;
		MethodInfo _miInitialize;
		MethodInfo _miGetValue;
		MethodInfo _miGetStyle;
		MethodInfo _miValidate;
		MethodInfo _miUpdateBounds;
		MethodInfo _miKeyDown;
		MethodInfo _miFormat;
		static Type[] t1 = new Type[] { };
		static Type[] t2 = new Type[] { typeof(object), typeof(IDictionary) };
		static Type[] t3 = new Type[] { typeof(Rectangle) };
		static Type[] t4 = new Type[] { typeof(KeyEventArgs) };
		static Type[] t5 = new Type[] { typeof(object), typeof(string) };
		internal C1EmbeddedEditor(Control editor)
		{
			_c = editor;
			_miInitialize = GetMethodInfo("NormeRelInitialize", typeof(void), t2);
			_miGetValue = GetMethodInfo("NormeRelGetValue", typeof(object), t1);
			_miGetStyle = GetMethodInfo("NormeRelGetStyle", typeof(UITypeEditorEditStyle), t1);
			_miValidate = GetMethodInfo("NormeRelValueIsValid", typeof(bool), t1);
			_miUpdateBounds = GetMethodInfo("NormeRelUpdateBounds", typeof(void), t3);
			_miKeyDown = GetMethodInfo("NormeRelKeyDownFinishEdit", typeof(bool), t4);
			_miFormat = GetMethodInfo("NormeRelFormat", typeof(string), t5);
		}
		/// <summary>
		/// Each wrapper member invokes the hosted method; if it is missing or throws, a default
		/// takes over. Here the default sets Text from the value, even when the invoked method
		/// failed midway.
		/// </summary>
		public void NormeRelInitialize(object value, IDictionary attributes)
		{
			if (_miInitialize != null)
			{
				try
				{
					object[] args = new object[] { value, attributes };
					_miInitialize.Invoke(_c, args);
					return;
				}
				catch
				{
				}
			}
			try
			{
				_c.Text = value == null ? string.Empty : value.ToString();
			}
			catch
			{
			}
		}
		public object NormeRelGetValue()
		{
			if (_miGetValue != null)
			{
				try
				{
					return _miGetValue.Invoke(_c, null);
				}
				catch
				{
				}
			}
			return _c.Text;
		}
		public UITypeEditorEditStyle NormeRelGetStyle()
		{
			if (_miGetStyle != null)
			{
				try
				{
					return (UITypeEditorEditStyle)_miGetStyle.Invoke(_c, null);
				}
				catch
				{
				}
			}
			// Controls with their own drop-down UI report DropDown when they give no style.
			if (_c is ComboBox || _c is DateTimePicker || _c is UpDownBase)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return UITypeEditorEditStyle.None;
		}
		public bool NormeRelValueIsValid()
		{
			if (_miValidate != null)
			{
				try
				{
					return (bool)_miValidate.Invoke(_c, null);
				}
				catch
				{
				}
			}
			return true;
		}
		public void NormeRelUpdateBounds(Rectangle rc)
		{
			if (_miUpdateBounds != null)
			{
				try
				{
					object[] args = new object[] { rc };
					_miUpdateBounds.Invoke(_c, args);
					return;
				}
				catch
				{
				}
			}
			_c.Bounds = rc;
		}
		public bool NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			if (_miKeyDown != null)
			{
				try
				{
					object[] args = new object[] { e };
					var b = (bool)_miKeyDown.Invoke(_c, args);
					return b;
				}
				catch
				{
				}
			}
			// Fallback key rules: text boxes, combo boxes and date pickers use their own helpers,
			// and other controls end on navigation keys, with Escape marked handled.
			if (_c is TextBoxBase) return TextEditor.ShouldFinishEdit((TextBoxBase)_c, e);
			if (_c is ComboBox) return GridComboBoxEditor.HandleNavigationKey((ComboBox)_c, e);
			if (_c is DateTimePicker) return GridDateTimeEditor.HandleEditKey((DateTimePicker)_c, e);
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.Enter:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
				case Keys.Escape:
					e.Handled = true;
					return true;
			}
			return false;
		}
		public string NormeRelFormat(object value, string mask)
		{
			if (_miFormat != null)
			{
				try
				{
					object[] args = new object[] { value, mask };
					string s = (string)_miFormat.Invoke(_c, args);
					return s;
				}
				catch
				{
				}
			}
			return value != null ? value.ToString() : string.Empty;
		}
		/// <summary>
		/// Looks first for a public method with the given parameter types, then for the
		/// IC1EmbeddedEditor interface method; this finds explicit implementations such as those in
		/// TextEditor, and invoking it dispatches to them. Return types are checked except for
		/// void, which accepts any method.
		/// </summary>
		private MethodInfo GetMethodInfo(string name, Type returnType, Type[] args)
		{
			var mi = _c.GetType().GetMethod(name, args);
			if (mi == null)
			{
				var i = _c.GetType().GetInterface("IC1EmbeddedEditor");
				if (i != null)
				{
					mi = i.GetMethod(name, args);
				}
				if (mi == null)
				{
					return null;
				}
			}
			if (returnType != typeof(void) && mi.ReturnType != returnType)
			{
				return null;
			}
			return mi;
		}
		internal static object GetAttribute(IDictionary atts, string name, object defaultValue)
		{
			// The non-generic IDictionary indexer returns null for a missing key, so an absent or
			// null entry yields the default.
			var a = atts[name];
			return a != null ? a : defaultValue;
		}
	}
}
