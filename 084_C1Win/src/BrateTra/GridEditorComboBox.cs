namespace C1.Win.BrateTra
{
	using System;
	using System.Drawing;
	using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
	using C1.Win.BrateTra.Util;
	using C1.Win.BrateTra.Util.Styles;
	using C1.Win.BrateTra.Util.ColumnPickerControls;
	using C1.Win.BrateTra.Util.BaseControls;

	/// <summary>
	/// Implements a grid-embedded combo box with a simple keyboard interface.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	internal class GridEditorComboBox : MaskedComboBox, IC1EmbeddedEditor
	{
		internal BrateTraBase _view;
		internal int _row;
		internal int _col;
		internal bool _wasDown;
		internal bool _keyDownFinish;
		internal int[] _colWidths;
		internal IDictionary _map;
		private static bool _dotNet10 = false;
		/// <summary>
		/// These search and caret fields are static, so every combo editor in the process shares
		/// one type-ahead buffer and one caret-edge state.
		/// </summary>
		private static bool _atEnd = false;
		private static bool _atStart = false;
		private static string _buf = string.Empty;
		private static long _lastCharTicks = 0L;

		static GridEditorComboBox()
		{
			// detect the .NET 1.0 runtime
			Version version = new Version(1, 0, 3705, 6018);
			// Runtimes older than this build count as .NET 1.0; that flag switches Left/Right edge
			// handling, typed search and key preprocessing to the older code paths.
			_dotNet10 = Environment.Version < version;
		}
		internal GridEditorComboBox(BrateTraBase view)
		{
			_view = view;
		}

		//-----------------------------------------------------------------------
		#region ** IC1EmbeddedEditor implementation

		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary atts)
		{
			_wasDown = false;
			_keyDownFinish = false;
			_atStart = _atEnd = false;
			_row = _view.Row;
			_col = _view.Col;

			// apply attributes
            Font = (Font)A.fl(atts, "Font", Parent.Font);
			BackColor = (Color)A.fl(atts, "BackColor", Parent.BackColor);
			ForeColor = (Color)A.fl(atts, "ForeColor", Parent.ForeColor);
            Mask = (string)A.fl(atts, "EditMask", null);

			// fill the combo with the list values.
			DrawMode = DrawMode.Normal;
			// Items are filled under the normal draw mode; owner-draw-variable is switched on only
			// afterwards, so measure and draw calls are not raised while the list is still being
			// built.
			PopulateList();
			DrawMode = DrawMode.OwnerDrawVariable;

			// find the item that matches the value
			try
			{
				// if value is not null, and we have a map, lookup...
				if (value != null && _map != null)
				{
					IC1MultiColumnDictionary mcd = _map as IC1MultiColumnDictionary;
					if (mcd != null)
					{
						// For a multi-column map the key becomes its display value, so the Text
						// assigned below matches the ToString of a ComboItem in the list.
						if (((IDictionary)mcd).Contains(value)) value = mcd.GetDisplayValue(value);
					}
					else
					{
						//use IDictionary instead of Hashtable, because IOrderedDictionary can be used with ListDictionary
                        if (_map.Contains(value))
						{
							value = (_map[value]);
						}
					}
				}
			} 
			catch
			{ }

			// set value
			Text = (value != null) ? value.ToString() : string.Empty;
		}
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			// With no selected item, the value comes from GetValidContent instead of the list.
			return GetContent(SelectedIndex);
		}
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return IsValid();
		}
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
		{
			if (rc.Width > 0 && rc.Height > 0)
			{
				// Grows the cell rectangle by two pixels on each side so the combo border lies
				// over the cell gridlines.
				rc.Inflate(2, 2);
				if (this.Bounds == rc) return;//avoid re-layout

				if (rc.Width > 0 && rc.Height > 0)
				{
                    try
                    {
                        Bounds = rc;
                        // Keeps the item height at least 3 pixels; for example, a 20-pixel-high
                        // editor gives 14.
                        ItemHeight = Math.Max(3, rc.Height - 6);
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
			_keyDownFinish = KeyDownFinishEdit(this, e);
			return _keyDownFinish;
		}
		string IC1EmbeddedEditor.NormeRelFormat(object value, string mask)
		{
			return value.ToString();
		}

		static internal bool KeyDownFinishEdit(ComboBox ctl, KeyEventArgs e)
		{
            // combo style characteristics
            bool comboStyle = ctl.DropDownStyle == ComboBoxStyle.DropDownList;

			int ss = ctl.SelectionStart;
			int sl = ctl.SelectionLength;
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.PageDown:
				case Keys.PageUp:
					// Tab, PageUp and PageDown always end editing, whatever the caret position.
					return true;

				case Keys.Enter:
					// Shift+Enter, Ctrl+Enter and the like stay with the control; only plain Enter
					// ends editing.
					return e.Modifiers == Keys.None;

				case Keys.Escape:
					e.Handled = true;
					return true;

				case Keys.Left:
                    // A drop-down list has no caret to move, so Left and Right always end editing.
                    if (comboStyle) return true;
					if (ss == 0 && sl == 0)
					{
                        // On .NET 1.0 the key at the start only ends editing once the caret was
                        // already at the start before this key, as recorded by SelectionChanged.
                        if (!_dotNet10 || _atStart) return true;
					}
					break;

				case Keys.Right:
                    if (comboStyle) return true;
					if (ss >= ctl.Text.Length && sl == 0 )
					{
                        if (!_dotNet10 || _atEnd) return true;
					}
					break;
			}
			// Records the caret state for the next Left/Right key; this runs only when the key
			// does not end editing.
			SelectionChanged(ctl);
			return false;
		}
        /// <summary>
        /// Selection changed routine, to avoid .NET 1.0 autocompletion bug
        /// </summary>
        static void SelectionChanged(ComboBox ctl)
        {
            _atStart = ctl.SelectionLength == 0 && ctl.SelectionStart == 0;
            _atEnd = ctl.SelectionLength == 0 && ctl.SelectionStart >= ctl.Text.Length;
        }
		#endregion

		//-----------------------------------------------------------------------
		#region ** overrides
        /// <summary>
        /// Implements autocompletion for 1.0
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!IsCombo && _dotNet10)
            {
                // in .NET 1.0, the control does not "correct case" when the selection
                // is done programmatically, so we do it here.
                OnTextChanged(e);
            }
        }
        
        protected override void OnDropDown(EventArgs e)
        {
            // guarantee that all items are shown (regardless of DrawItem)
            int count = Items.Count;
            if (count > 0 && count <= MaxDropDownItems)
            {
                // A large item height makes the list tall enough to show every item when they all
                // fit, without a scroll bar.
                ItemHeight = 500;
            }

            // this has to go after size changes (from .NET 1.0 to 1.1)
            base.OnDropDown(e);

            _view.OnComboDropDown(new RowColEventArgs(_row, _col));
			_wasDown = true;
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
			// raise CloseUp event
            base.OnMouseMove(e);
            // A close-up is detected late, on the next mouse move after the list has closed.
            if (Visible && _wasDown && !DroppedDown && !IsUpdating())
            {
                _wasDown = false;
				RowColEventArgs args = new RowColEventArgs(_row, _col);
				_view.OnComboCloseUp(args);
			}
		}
		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			// Selecting an item - from the list
            base.OnSelectionChangeCommitted(e);

            if (!IsCombo)
            {
                // in .NET 1.0, the control does not "correct case" when the selection
                // is done programmatically, so we do it here.
                OnTextChanged(e);
            }

			// If a Tab, Enter or Escape key already ended the edit, this does not finish editing a
			// second time.
			if (Visible && _wasDown && !IsUpdating() && !_keyDownFinish)
			{
                // very, very weird code. This is a hack around the code above setting 
                // the text on the control AFTER OnSelectionChangeCommitted is called thus
                // failing in the CloseUp event handler.
                if (IsCombo && SelectedItem != null)
                {
					Text = SelectedItem.ToString();
                }

				// raise CloseUp event
				_wasDown = false;
				RowColEventArgs args = new RowColEventArgs(_row, _col);
				_view.OnComboCloseUp(args);
                // Picking an item from the list with the mouse commits the edit right away.
                _view.FinishEditing();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// process key
			base.OnKeyDown(e);
			SelectionChanged(this);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// process mouse
			base.OnMouseUp(e);
			SelectionChanged(this);
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.Handled) return;
			// process auto-search
			if (_view.GetOption(EditFlags.AutoSearch))
			{
				e.Handled = AutoSearch(e.KeyChar);
			}
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			// get size needed for current item
			string s = Items[e.Index].ToString();
			Size needSize = Size.Ceiling(e.Graphics.MeasureString(s, this.Font));
			e.ItemWidth = DropDownWidth;
			e.ItemHeight = Math.Max(_view.Rows.DefaultSize, needSize.Height);
			base.OnMeasureItem(e);
		}
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0) return;

			// Get styles
			SellaRex sellaRexDisplay = _view.GetSellaRexDisplay(_row, _col);
			Style style = sellaRexDisplay.Style;
			if ((e.State & DrawItemState.Selected) != 0)
			{
				// Selected items draw with the highlight style merged over the cell's display
				// style.
				style = _view.Model.GetStyle(SellaRexEnum.Highlight).Merge(style, false);
			}

			// draw cell background
			Brush brush = (Brush)style.GetValue("BackColor");
			e.Graphics.FillRectangle(brush, e.Bounds);
			// With a transparent cell back color, the system item background is drawn instead.
			if (brush is SolidBrush && ((SolidBrush)brush).Color == Color.Transparent)
			{
				e.DrawBackground();
			}

			// paint cell content
			object content = GetContent(e.Index);
			Image img  = null; //no image

			// get superscript for given item
			IDictionary templateReference = _view.Model.GetSuperscriptReference(_row, _col);
			if (templateReference != null && content != null && content!= DBNull.Value)
			{
				// The image is looked up by the item's underlying value, not by its display text.
				img = (Image)templateReference[content];
			}

			// and paint
			Graphics g = e.Graphics;
            Rectangle tr = e.Bounds;
			IC1MultiColumnDictionary mcd = _map as IC1MultiColumnDictionary;
            if (mcd != null)
            {
				if ((e.State & DrawItemState.ComboBoxEdit) != 0)
				{
					// paint with only the first column
					string text = mcd.GetDisplayValue(content);
					style.PaintText(e.Graphics, tr, text, img);
				}
				else
				{
					// paint column by column
					string[] ss = ((ComboItem)Items[e.Index]).SplitText;
					for (int i = 0; i < ss.Length; i++)
					{
						if (i > 0)
						{
							g.DrawLine(Pens.LightGray, tr.X, tr.Top, tr.X, tr.Bottom);
						}
						tr.X += 2;
						// Each column gets the widest text width measured for it in PopulateList;
						// the list is shown only after that has run.
						tr.Width = _colWidths[i];
						style.PaintText(g, tr, ss[i], img);
						tr.X += tr.Width;
						// The image is drawn in the first column only.
						img = null;
					}
				}
			}
			else
            {
                if ((e.State & DrawItemState.ComboBoxEdit) == 0)
                {
                    tr.X += 2;
                    tr.Width -= 2;
                }
                style.PaintText(e.Graphics, tr, Items[e.Index].ToString(), img);
            }
            if ((e.State & DrawItemState.Focus) != 0)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
            }

            // done
			base.OnDrawItem(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			// fire close-up event
			if (_wasDown)
			{
				_wasDown = false;
				RowColEventArgs args = new RowColEventArgs(_row, _col);
				_view.OnComboCloseUp(args);
			}

            // Leaving a drop-down list with no selected item cancels the edit rather than
            // committing text.
            if (!IsCombo && SelectedIndex < 0)
            {
                _view.FinishEditing(true /*cancelEdit*/);
                return;
            }

            // pass event on to base class
            base.OnLeave(e);
		}
		#endregion

		//-----------------------------------------------------------------------
		#region ** private members

		private bool AutoSearch(char chr)
		{
			if (_view.GetOption(EditFlags.AutoSearch))
			{
                switch (DropDownStyle)
                {
                    case ComboBoxStyle.DropDown:
                        return AutoSearchCombo(chr);
                    case ComboBoxStyle.DropDownList:
                        return AutoSearchList(chr);
                }
			}
			return false;
		}
		private bool AutoSearchCombo(char chr)
		{
			// only handle non-control chars like SPACE and letters
			if (chr < ' ') return false;

			// build string to search for
			string s = this.Text;
            // The search text is the part before the caret plus the typed character, because the
            // rest is auto-completed text.
            if (!_dotNet10) s = s.Substring(0, SelectionStart) + chr;
			if (s.Length == 0) s = chr.ToString();

			// search
			int index = FindString(s);
            if (index < 0) return false;

            // select
            SelectedIndex = index;
            // Selects from the end of the typed text to the end of the item, so the next key
            // overwrites the completed part.
            Select(s.Length, 32000);
            return true;
        }
        private bool AutoSearchList(char chr)
        {
            // call subroutine, restoring buffer in case of failure
            if (AutoSearchListBuffer(chr))
            {
                return true;
            }

            // reset search buffer
            _buf = string.Empty;
            return false;
        }
        private bool AutoSearchListBuffer(char chr)
        {
            // only handle non-control chars like SPACE and letters
            if (chr < ' ') return false;

            // get time to compare with last key
            long ticks = DateTime.Now.Ticks;
            if (_buf.Length > 0)
            {
                long dt = ticks - _lastCharTicks;
                // AutoSearchDelay is in seconds and a tick is 100 ns; for example, 1.5 s gives
                // 15,000,000 ticks.
                long threshold = (long)(_view.AutoSearchDelay * 1E3 * 1E4);
                if (dt > threshold) _buf = string.Empty;
            }
            _buf += chr;
            _lastCharTicks = ticks;

            // search for item
            int itemIndex = -1;
            int selectedIndex = this.SelectedIndex;
            if (_buf.Length > 1 && selectedIndex > -1)
            {
                // While a search word is being built, the search starts at the current item, so it
                // stays selected if it still matches.
                itemIndex = FindString(_buf, selectedIndex - 1);
            }
            if (itemIndex < 0 && selectedIndex > -1 && selectedIndex < Items.Count - 1)
            {
                // A single new character searches from the item after the current one, so pressing
                // the same letter again moves through the matching items.
                itemIndex = FindString(_buf, selectedIndex);
            }
            if (itemIndex < 0)
            {
                // If nothing matches, the search starts again from the top of the list.
                itemIndex = FindString(_buf);
            }

            // select item
            if (itemIndex < 0)
            {
                return false;
            }
            this.SelectedIndex = itemIndex;
            return true;
        }

        private void PopulateList()
        {
            // default to drop-down list
            DropDownStyle = ComboBoxStyle.DropDownList;
            _wasDown = false;

			// clear list
			_map = null;
			Items.Clear();
			
			// first, check for "|a|b|c|d" list in edit string
			string editString = _view.Model.GetEditString(_row, _col);
			if (editString != null && editString.Length > 0)
			{
				// Empty parts are skipped, so a leading '|' or '||' adds no blank item.
				string[] split = editString.Split('|');
				foreach (string s in split)
				{
					if (s.Length > 0)
					{
						Items.Add(s);
					}
				}

				// check for "|items|" to indicate combo-box (rather than drop-down-list)
                if (editString[0] == '|')
                {
                    DropDownStyle = ComboBoxStyle.DropDown;
                }
            }

            // see if we have a combo map for this cell
            if (Items.Count == 0)
            {
                _map = _view.Model.GetComboMap(_row, _col);
                if (_map != null)
                {
                    IC1MultiColumnDictionary mcd = _map as IC1MultiColumnDictionary;
                    if (mcd != null)
                    {
                        foreach (object key in _map.Keys)
                        {
                            // use IDictionary instead of Hashtable, because IOrderedDictionary can be used with ListDictionary
                            if (_map[key] != null)
                            {
                                // Entries with a null value are left out of the list.
                                Items.Add(new ComboItem(mcd, key));
                            }
                        }
                    }
                    else
                    {
                        foreach (object key in _map.Keys)
                        {
							// use IDictionary instead of Hashtable, because IOrderedDictionary can be used with ListDictionary
							if (_map[key] != null)
                            {
                                Items.Add(_map[key]);
                            }
                        }
                    }
                }
            }

            // no map? see if the column defines an enumeration
            if (Items.Count == 0)
            {
                Type type = _view.Model.GetDataType(_row, _col);
                if (type != null && type.IsEnum)
                {
                    foreach (object val in Enum.GetValues(type))
                    {
                        Items.Add(val);
                    }
                }
            }

            // find maximum string width
            ArrayList widths = new ArrayList();
            // widths[0] always exists, so _colWidths[0] is valid even when the list is empty.
            widths.Add(0);
            using (Graphics g = CreateGraphics())
            {
				if (_map != null && _map is IC1MultiColumnDictionary)
				{
					foreach (object item in Items)
					{
						string[] ss = ((ComboItem)item).SplitText;
						for (int i = 0; i < ss.Length; i++)
						{
							Size sz = Size.Ceiling(g.MeasureString(ss[i], this.Font));
							if (i >= widths.Count) widths.Add(0);
							if (sz.Width > (int)widths[i]) widths[i] = sz.Width;
						}
					}
				}
				else
				{
					foreach (object item in Items)
					{
						Size sz = Size.Ceiling(g.MeasureString(item.ToString(), this.Font));
						if (widths.Count == 0) widths.Add(0);
						if (sz.Width > (int)widths[0]) widths[0] = sz.Width;
					}
				}
            }
            _colWidths = (int[])widths.ToArray(typeof(int));

            // add width of superscripts to the width of the first column <- must be an int!
            IDictionary templateReference = _view.Model.GetSuperscriptReference(_row, _col);
            if (templateReference != null)
            {
                int imgWidth = 0;
                try
                {
                    foreach (Image img in templateReference.Values)
                    {
                        imgWidth = Math.Max(imgWidth, img.Width + 2);
                    }
                }
                catch { }
                // The widest image plus 2 pixels is added to the first column, where the image is
                // drawn.
                _colWidths[0] += imgWidth;
            }

            // adjust drop-down width <- this must be an int
            int dw = 0;
            for (int i = 0; i < _colWidths.Length; i++)
            {
                // Each column adds a 2-pixel gap; for example, columns of 50 and 80 give 134.
                dw += _colWidths[i] + 2;
            }
            if (Items.Count > MaxDropDownItems)
            {
                dw += SystemInformation.VerticalScrollBarWidth;
            }
            DropDownWidth = dw;
        }
		private object GetContent(int index)
		{
			if (index < 0)
			{
				return GetValidContent();
			}
			else
			{
				string text = Items[index].ToString();

				if (_map != null)
				{
					IC1MultiColumnDictionary mcd = _map as IC1MultiColumnDictionary;
					if (mcd != null)
					{
						// The list text is mapped back to a key by a linear search; with duplicate
						// display values the first key wins.
						foreach (object content in _map.Keys)
						{
							string display = mcd.GetDisplayValue(content);
							if (display == text)
							{
								return content;
							}
						}
					}
					else
					{
						foreach (object content in _map.Keys)
						{
							if (_map[content] != null)
							{
								string s = _map[content].ToString();
								if (s == text)
								{
									return content;
								}
							}
						}
					}
				}
				// Text not found in the map is returned as the value.
				return text;
			}
		}
        public override bool PreProcessMessage(ref Message msg)
        {
            if (_dotNet10) return false;
            if (msg.Msg == 0x100) // WM_KEYDOWN
            {
                KeyEventArgs e = new KeyEventArgs((Keys)(int)msg.WParam | Control.ModifierKeys);
                // Tab, Enter and Escape are sent to OnKeyDown before dialog processing, so the
                // grid, not the form, handles them.
                switch ((Keys)e.KeyCode)
                {
                    case Keys.Tab:
                    case Keys.Enter:
                    case Keys.Escape:
                        OnKeyDown(e);
                        return true;
                }
            }
            return false;
        }

        class ComboItem
        {
            IC1MultiColumnDictionary _mcd;
            object _key;
            string[] _split;

            public ComboItem(IC1MultiColumnDictionary mcd, object key)
            {
                _mcd = mcd;
                _key = key;
				// The map value must be a string; tab characters split it into the drop-down
				// columns.
				_split = ((string)((IDictionary)mcd)[key]).Split('\t');
            }
            public override string ToString()
            {
                return _mcd.GetDisplayValue(_key);
            }
            public string[] SplitText { get { return _split; } }
        }

		#endregion
    }
}
