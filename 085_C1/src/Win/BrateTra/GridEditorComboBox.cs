using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Editors;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class GridEditorComboBox : MaskedComboBox, IC1EmbeddedEditor
	{
		internal BrateTraBase	_view;
		internal int			_row, _col;
		internal bool			_wasDown;
		internal bool			_keyDownFinish;
		internal int[]			_colWidths;
		internal IDictionary	_map;
		internal IDictionary	_reverseMap;
		internal Type			_enumType;
		private static bool		_dotNet10 = false;
		/// <summary>
		/// These flags and the search buffer are static, so all instances of this editor share one
		/// caret state and one type-ahead buffer.
		/// </summary>
		private static bool		_atEnd = false, _atStart = false;
		private static string	_buf = String.Empty;
		/// <summary>
		/// List item for a multi-column map: the mapped string is split on tabs into sub-columns,
		/// and ToString gives the display value so FindString and the text area match what the user
		/// sees.
		/// </summary>
		private class MultiColumnItem
		{
			private IC1MultiColumnDictionary _mcd;
			private object _key;
			private string[] _items;
			public MultiColumnItem(IC1MultiColumnDictionary mcd, object key)
			{
				_mcd = mcd;
				_key = key;
				char[] sep = new char[] { '\t' };
				_items = ((string)mcd[key]).Split(sep);
			}

			public override string ToString()
			{
				return _mcd.GetDisplayValue(_key);
			}

			public string[] Items
			{
				get { return _items; }
			}
		}

		static GridEditorComboBox()
		{
			// Environment.Version reports the CLR version, so any runtime older than this build
			// counts as .NET 1.0 and gets the fallback key and search handling below.
			Version ver = new Version(1, 0, 3705, 6018); // any .NET 1.1 version
			_dotNet10 = (Environment.Version < ver);
		}

		internal GridEditorComboBox(BrateTraBase view)
		{
			_view = view;
		}

		#region IC1EmbeddedEditor implementation

		void IC1EmbeddedEditor.NormeRelInitialize(object value, System.Collections.IDictionary atts)
		{
			// Initialization runs every time an edit starts and the same editor instance is
			// reused, so state from the previous cell has to be cleared first.
			_wasDown = false;
			_atStart = _atEnd = false;
			_keyDownFinish = false;
			_row = _view._editHandler._row;
			_col = _view._editHandler._col;

			Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent.Font);
			BackColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
			ForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);

			Mask = (string)C1EmbeddedEditor.GetAttribute(atts, "EditMask", null);
			// Items are filled with normal drawing and measuring. Owner-draw-variable is switched
			// on only after the list is complete, so OnMeasureItem does not run while _colWidths
			// still describes the previous cell.
			DrawMode = DrawMode.Normal;
			BeginUpdate();
			PopulateList();
			EndUpdate();
			DrawMode = DrawMode.OwnerDrawVariable;

			try
			{
				// The cell holds the key, but the text shows the mapped display value. Any failure
				// in the map lookup is swallowed, and the raw value's text is used instead.
				if (value != null && _map != null)
				{
					IC1MultiColumnDictionary mcd = _map as IC1MultiColumnDictionary;
					if (mcd != null)
					{
						if (mcd.Contains(value))
							value = mcd.GetDisplayValue(value);
					}
					else
					{
						if (_map.Contains(value))
							value = _map[value];
					}
				}
			}
			catch {}
			Text = (value != null) ? value.ToString() : String.Empty;
		}

		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			// When nothing is selected, the returned value comes from the typed text, not from a
			// list item.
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
				// ajust size
				rc.Inflate(2, 2);
				if (Bounds == rc)
					return;
				if (rc.Width > 0 && rc.Height > 0)
				{
					try {
						Bounds = rc;
						ItemHeight = Math.Max(3, rc.Height - 2 * 3);
						return;
					}
					catch {}
				}
			}

			// When the bounds are empty or cannot be applied, the editor is parked far off screen
			// rather than hidden.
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

		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}
		#endregion

		#region Implementation

		// returns true if the control needs to begin navigation 
		// but still needs to consume the key (i.e. so it won't beep)
		internal static bool KeyDownFinishEdit(ComboBox ctl, KeyEventArgs e)
		{
			bool fixedStyle = (ctl.DropDownStyle == ComboBoxStyle.DropDownList);
			int	selStart	= ctl.SelectionStart;
			int	selLength	= ctl.SelectionLength;

			switch (e.KeyCode)
			{
				// navigation keys will finish editing
				case Keys.Tab:
				case Keys.Prior:
				case Keys.Next:
					return true;

				// Enter finishes editing...
				case Keys.Return:
					// ...if no modifiers are present (so Shift + Enter will navigate)
					return (e.Modifiers == Keys.None);

				// Escape also
				case Keys.Escape:

					// ...but doesn't bubble up (like we handled it already)
					e.Handled = true;
					return true;

				case Keys.Left:
					if (fixedStyle)
						return true; // end edit to let grid do navigation
					// On .NET 1.0 the caret is read after the key is processed, so the editor
					// leaves only if the caret was already at the start before this key press.
					if (selStart == 0 && selLength == 0 && (!_dotNet10 || _atStart))
						return true; // end edit to let grid do navigation
					break;

				case Keys.Right:
					if (fixedStyle)
						return true; // end edit to let grid do navigation
					// This mirrors Left: the caret has to sit past the last character with no
					// selection before the grid takes over.
					if (selStart >= ctl.Text.Length && selLength == 0 && (!_dotNet10 || _atEnd))
						return true; // end edit to let grid do navigation
					break;
			}
			// The caret state is recorded after the check, so the next Left or Right compares
			// against where the caret was before that key.
			SelectionChanged(ctl);
			return false;
		}

		private static void SelectionChanged(ComboBox ctl)
		{
			_atStart = ctl.SelectionLength == 0 && ctl.SelectionStart == 0;
			_atEnd = ctl.SelectionLength == 0 && !(ctl.SelectionStart < ctl.Text.Length);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			// if a item is selected in the list of the combobox, the TextChanged wont fire, but the grid needs it.
			if (!IsCombo) base.OnTextChanged(e);
		}

		protected override void OnDropDown(EventArgs e)
		{
			int count = this.Items.Count;
			// A large item height forces every item to be measured again when the whole list fits
			// without a scrollbar. Changing DropDownWidth and restoring it makes the control
			// recompute the drop-down height.
			if (count > 0 && count <= MaxDropDownItems)
				ItemHeight = 500; // to ensure all items are measured

			// workaround to update height
			int oldWidth = DropDownWidth;
			DropDownWidth = 1;
			DropDownWidth = oldWidth;
			base.OnDropDown(e);
			_view.OnComboDropDown(new RowColEventArgs(_row, _col));
			_wasDown = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// combo box doesn't fire CloseUp event, so we improvize...
			// if it's closed on mouse move, assume it got closed on CloseUp
			if (this.Visible && _wasDown && !DroppedDown && !IsUpdating())
			{
				_wasDown = false;
				RowColEventArgs re = new RowColEventArgs(_row, _col);

				// fire CloseUp event
				_view.OnComboCloseUp(re);
			}
		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			// workaround that combo won't lose mask emulation
			// when the selected index changed.
			base.OnSelectionChangeCommitted(e);
			// if a item is selected in the list of the combobox, the TextChanged wont fire, but the grid needs it.
			if (!IsCombo) base.OnTextChanged(e);
			// ...end of workaround

			// must be down
			// don't handle the event when called from EditKeyDown:
			// user pushed Enter or Escape, and we will deal with it...
			if (this.Visible && _wasDown && !IsUpdating() && !_keyDownFinish)
			{
				// workaround to fix colored header problem (KB 842714)
				// (when currently headers are painted in the drop-down color)
				if (IsCombo && this.SelectedItem != null)
					this.Text = this.SelectedItem.ToString();
				_wasDown = false;
				RowColEventArgs re = new RowColEventArgs(_row, _col);

				// fire CloseUp event
				_view.OnComboCloseUp(re);
				_view.FinishEditing();
			}
		}

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            SelectionChanged(this);
        }

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			SelectionChanged(this);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled) return;

            // AutoSearch
            if (_view.GetEditOption((EditFlags.AutoSearch)))
            {
                e.Handled = AutoSearch(e.KeyChar);
            }
        }

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			string s = this.Items[e.Index].ToString();
			Size sz = Size.Ceiling(e.Graphics.MeasureString(s, Font));
			// Every row spans the full drop-down width and is at least as tall as a default grid
			// row.
			e.ItemWidth = DropDownWidth;
			e.ItemHeight = Math.Max(_view.Rows.DefaultSize, sz.Height);
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || !_view.IsCellValid(_row, _col)) return;

			Style cs = _view.GetSellaRexDisplay(_row, _col)._style;
			if ((e.State & DrawItemState.Selected) != 0)
				cs = _view._grid.GetStyle(SellaRexEnum.Highlight).SetParent(cs, false);
			Brush br = (Brush)cs.GetAttribute("BackColor");
			e.Graphics.FillRectangle(br, e.Bounds);
			// workaround to ensure transparency in XP themes (or if user used SetStyle on control)
			if (br is SolidBrush && ((SolidBrush)br).Color == Color.Transparent)
				e.DrawBackground();
			object content = GetContent(e.Index);
			Image img = null;
			IDictionary imgMap = _view._grid.GetCellImageMap(_row, _col);
			if (imgMap != null && content != null && content != DBNull.Value)
				img = (Image)imgMap[content];

			Graphics g = e.Graphics;
			Rectangle rc = e.Bounds;
			IC1MultiColumnDictionary mcd = _map as IC1MultiColumnDictionary;
			if (mcd != null)
			{
				// MC combos
				if ((e.State & DrawItemState.ComboBoxEdit) != 0)
				{
					// text area when combo is closed: paint the selected value (which has no images, too)
					string txt = mcd.GetDisplayValue(content);
					cs.RenderContent(e.Graphics, rc, txt, img);
				}
				else
				{
					// list area: paint all sub-items
					string[] items = ((MultiColumnItem)Items[e.Index]).Items;
					// Sub-column i uses _colWidths[i], so every item must have no more tab fields
					// than the widest item measured in PopulateList.
					for (int i = 0; i < items.Length; i++)
					{
						if (i > 0) g.DrawLine(Pens.LightGray, rc.X, rc.Top, rc.X, rc.Bottom);
						rc.X += 2;
						rc.Width = _colWidths[i];
						cs.RenderContent(g, rc, items[i], img);
						rc.X += rc.Width;
						// Only the first sub-column shows the image, and its width includes the
						// image allowance added in PopulateList.
						img = null; // first image is painted already
					}
				}
			}
			else
			{
				string txt = Items[e.Index].ToString();
				if ((e.State & DrawItemState.ComboBoxEdit) == 0)
				{
					rc.X += 2;
					rc.Width -= 2;
				}
				cs.RenderContent(e.Graphics, rc, txt, img);
			}

			if ((e.State & DrawItemState.Focus) != 0)
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);

			base.OnDrawItem(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			// combo box dosn't fire CloseUp event, so we improvize...
			// if it's closed on Leave, assume it got closed on CloseUp
			if (_wasDown)
			{
				_wasDown = false;
				RowColEventArgs re = new RowColEventArgs(_row, _col);

				// fire CloseUp event
				_view.OnComboCloseUp(re);
			}

			// if the column's option list has been changed since
			// the drop-down list was first created, the text box can be left in a
            // state where its value is not one of the drop-down items. We need to
            // detect this and cancel the edit, leaving the cell unchanged.
			if (!IsCombo && this.SelectedIndex < 0)
			{
				// no selected item: cancel editing and let the control leave
				_view.FinishEditing(true);
				return;
			}

			base.OnLeave (e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Claiming every key as an input key stops the form from using arrows and Tab for its
			// own navigation before this control sees them.
			return true; // for Left/Right, Up/Down to be handled here
		}

		protected override void WndProc(ref Message m)
		{
			const int WM_CTLCOLORLISTBOX = 0x0134;

			// keep the drop-down list inside the primary screen
			if (m.Msg == WM_CTLCOLORLISTBOX && Screen.FromControl(this).Equals(Screen.PrimaryScreen))
			{
				Point pos = this.PointToScreen(new Point(0, 0));
				int left = pos.X;
				int sWidth = Screen.PrimaryScreen.WorkingArea.Width;
				int rwidth = DropDownWidth;
				if (rwidth > (sWidth - left))
				{
					Rectangle rc = this.RectangleToScreen(this.ClientRectangle);
					int rHeight = 0;
					int rtop = 0;
					int rleft = 0;
					
					using (Graphics g = this.CreateGraphics())
					{
						for (int i = 0; i < this.Items.Count && i < this.MaxDropDownItems; i++)
						{
							MeasureItemEventArgs args = new MeasureItemEventArgs(g, i);
							OnMeasureItem(args);
							rHeight += args.ItemHeight;
						}
					}

					// The list opens above the control when the summed height of the first
					// MaxDropDownItems items does not fit below it. It is shifted left by the
					// amount it would run past the right edge of the screen.
					rtop = (rHeight > (Screen.PrimaryScreen.WorkingArea.Height - PointToScreen(System.Drawing.Point.Empty).Y))
						? rc.Top - rHeight - 2
						: rc.Bottom;
					rleft = rc.Left - (rwidth - (sWidth - left));
					Win32.SetWindowPos(m.LParam, IntPtr.Zero, rleft, rtop, 0, 0,
						Win32.SWP_NOSIZE);
				}
			}

			base.WndProc(ref m);
		}

		#endregion
		#region AutoSearch

		private bool AutoSearch(char chr)
		{
			if(_view.GetEditOption(EditFlags.AutoSearch))
			{
				switch(DropDownStyle)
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
			if(chr<' ') return false;
			string newTxt = this.Text;
			if (!_dotNet10)
				newTxt = newTxt.Substring(0, SelectionStart) + chr.ToString();
			if(newTxt.Length==0) newTxt = chr.ToString();
			int sel = FindString(newTxt);
			if(sel<0) return false;
			this.SelectedIndex = sel;
			// The completed part after the typed prefix stays selected, so the next key press
			// replaces it.
			Select(newTxt.Length, 32000);
			return true;
		}

		private bool AutoSearchList(char chr)
		{
			if(AutoSearchListBuffer(chr))
				return true;
			_buf = String.Empty;
			return false;
		}
		private static long	_lastCharTicks	= 0;
		private bool AutoSearchListBuffer(char chr)
		{
			if(chr<' ')return false;
			// buffer timeout?
			long ticks = DateTime.Now.Ticks;
			if(_buf.Length>0)
			{
				long deltaTicks = ticks - _lastCharTicks;
				// AutoSearchDelay is in seconds, and one tick is 100 ns. Example: 1.5 s gives
				// 1.5*1000*10000 = 15,000,000 ticks.
				long delay = (long)(_view.AutoSearchDelay*1000.0*10000.0);
				if(deltaTicks>delay)
					_buf = String.Empty;
			}
			_buf += chr;
			_lastCharTicks = ticks;

			int sel = -1;
			int current = this.SelectedIndex;
            
			// search from the current position
			if (_buf.Length > 1 && current > -1)
				sel = FindString(_buf, current - 1);
			// search from after the current position
			if (sel < 0 && current > -1 && current < this.Items.Count - 1)
				sel = FindString(_buf, current);

			// wasn't found either way?
			if (sel < 0)
				sel = FindString(_buf);
			if (sel < 0)
				return false;
			
			this.SelectedIndex = sel;
			return true;
		}
		#endregion

		#region Data & Images

		// populates the list with fixed values, options, data map or enum values
		private void PopulateList()
		{
			// The list is read-only by default. It becomes editable only when the combo list
			// starts with '|'.
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			_wasDown = false;
			_map = _reverseMap = null;
			_enumType = null;
			Items.Clear();

			// simple list may have been set explicitely
			string comboList = _view._grid.GetCellComboList(_row, _col);
			if (comboList != null && comboList.Length > 0)
			{
				// allow for empty items
				char[] sep = { '|' };
				foreach (string s in comboList.Split(sep))
				{
					// Empty segments are skipped, so "a||b" yields two items.
					if (s.Length > 0)
						Items.Add(s);
				}

				// "|1|2" means editable
				if (comboList[0] == '|')
					DropDownStyle = ComboBoxStyle.DropDown;
			}

			// or can get display list from data map or enum type
			if (Items.Count == 0)
			{
				// lists fill up from mappings
				_map = _view._grid.GetCellDataMap(_row, _col);
				if (_map != null)
				{
					// add values to list of choices, and keep reverse map for getting typed content back
					_reverseMap = new Hashtable(_map.Count);

					// multi-column combos
					IC1MultiColumnDictionary mcd = _map as IC1MultiColumnDictionary;
					if (mcd != null)
					{
						foreach (Object key in _map.Keys)
						{
							object value = _map[key];
							if (value != null)
							{
								// Only entries with a non-null value are listed. If two keys share
								// a display text, the reverse map keeps the last key.
								_reverseMap[mcd.GetDisplayValue(key)] = key;
								Items.Add(new MultiColumnItem(mcd, key));
							}
						}
					}
					else
					{
						foreach (Object key in _map.Keys)
						{
							object value = _map[key];
							if (value != null)
							{
								_reverseMap[value.ToString()] = key;
								Items.Add(value);
							}
						}
					}
				}
			}

			// or can configure list from enum data type
			if (Items.Count == 0)
			{
				Type dataType = _view._grid.GetCellDataType(_row, _col);
				if (dataType != null && dataType.IsEnum)
				{
					// Enum items are stored as enum values, so GetContent can return them without
					// a reverse lookup.
					_enumType = dataType;	// non-null means enum type
					foreach (object o in Enum.GetValues(dataType))
						Items.Add(o);
				}
			}

			// calulate size so we can pop up list without scrollbar
			ArrayList cols = new ArrayList();
			// Column 0 always exists, so _colWidths[0] is valid even when the list is empty.
			cols.Add(0);
			using (Graphics g = this.CreateGraphics())
			{
				if (   this._map != null
					&& this._map is IC1MultiColumnDictionary)
				{
					// calculate widths of each sub-columns in each item
					for (int i = 0; i < Items.Count && i < Int32.MaxValue; i++)
					{
						string[] items = ((MultiColumnItem)Items[i]).Items;
						for (int j = 0; j < items.Length; j++)
						{
							Size sz = Size.Ceiling(g.MeasureString(items[j], this.Font));
							if (j >= cols.Count)
								cols.Add(0);
							if (sz.Width > (int)cols[j])
								cols[j] = sz.Width;
						}
					}
				}
				else
				{
					for (int i = 0; i < Items.Count && i < Int32.MaxValue; i++)
					{
						object o = Items[i];
						Size sz = Size.Ceiling(g.MeasureString(o.ToString(), Font));
						if (cols.Count == 0)
							cols.Add(0);
						if (sz.Width > (int)cols[0])
							cols[0] = sz.Width;
					}
				}
			}
			_colWidths = (int[])cols.ToArray(typeof(int));

			// add width of images (first column)
			IDictionary imgMap = _view._grid.GetCellImageMap(_row, _col);
			if (imgMap != null)
			{
				int maxWid = 0;
				try
				{
					foreach (Image img in imgMap.Values)
						maxWid = Math.Max(maxWid, img.Width + 2);
				}
				catch {} // getting image dimensions can fail...
				_colWidths[0] += maxWid;
			}

			// calculate total width
			int tot = 0;
			for (int j = 0; j < _colWidths.Length; j++)
				tot += _colWidths[j] + 2;
			if (Items.Count > this.MaxDropDownItems)
				tot += SystemInformation.VerticalScrollBarWidth;

			// update maximum size
			this.DropDownWidth = tot;
		}

		private object GetContent(int index)
		{
			if (index < 0)
				return GetValidContent();

			// enum content is always valid
			object content = Items[index];
			if (_enumType != null && content.GetType() == _enumType)
				return content;

			// other contents may be from map or really typed
			string key = content.ToString();
			if (_reverseMap != null)
				return _reverseMap[key];
			return key;
		}

		public override bool PreProcessMessage(ref Message msg)
		{
			// fix TAB, RETURN, ESCAPE issue
			if(_dotNet10) return false;

			if(msg.Msg == Win32.WM_KEYDOWN) 
			{
				KeyEventArgs keyEvent = new KeyEventArgs((Keys)msg.WParam | ModifierKeys);
				switch(keyEvent.KeyCode) 
				{
					// handle the keys..
					case Keys.Tab:
					case Keys.Return:
					case Keys.Escape:
						OnKeyDown(keyEvent);
						// Certain keys can get eaten by the child controls ignoring the
						// IsInputKey and IsMnemonic methods of their parent.
						// so we override the PreProcessMessage method and work around the issue
						return true;
				}
			}
			return false;
		}

		#endregion
	}
}
