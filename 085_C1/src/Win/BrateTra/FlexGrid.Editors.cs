using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using System.Windows.Forms.Design;
using System.Resources;

using Support = C1.Win.BrateTra.Util;
using Styles = C1.Win.BrateTra.Util.Styles;
using _BrateTra = C1.Win.BrateTra;

namespace C1.Win.BrateTra
{
	#region ** GridComboEditor

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class GridComboEditor : Support.BaseControls.EditComboBoxBase,
			IC1EmbeddedEditor
	{
		internal BrateTraBase Grid;
		internal int EditRow, EditCol;

		internal bool IsDropDownOpen = false;
		internal bool EditDoneByKey;
		static bool _lGTEQ20404;
		static bool _lLeftModKeyPressed;
		static bool _lRightModKeyPressed;
		static String _strAutoSearchBuffer = String.Empty;
		static long _lMyLastAutoSearchTime = 0;

		// these are only for multi-column dictionary
		internal int[] ColumnWidths;
		internal IDictionary DisplayMap, IsMouseInDropDown;
		internal Type EnumType;

		static GridComboEditor()
		{
			_lGTEQ20404 = false;
			_lLeftModKeyPressed = false;
			_lRightModKeyPressed = false;
			_strAutoSearchBuffer = String.Empty;
			_lMyLastAutoSearchTime = 0;
			System.Version v404 = new System.Version(1,0,3705,6018);
			// The flag is set only when the runtime version is below 1.0.3705.6018; on any later
			// runtime it stays false, and the caret checks and key forwarding below depend on it.
			_lGTEQ20404 = (System.Environment.Version < v404);
		}

		internal GridComboEditor(BrateTraBase g)
		{
			this.Grid = g;
		}

		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary info)
		{
			this.IsDropDownOpen = false;
			_lRightModKeyPressed = _lLeftModKeyPressed = false;
			this.EditDoneByKey = false;

			// set a few things
			EditRow = this.Grid.hb.fw;
			EditCol = this.Grid.hb.fx;

			// restore attributes
			this.Font = (Font)C1EmbeddedEditor.GetAttribute(info, "Font", this.Parent.Font);
			this.BackColor = (Color)C1EmbeddedEditor.GetAttribute(info, "BackColor", this.Parent.BackColor);
			this.ForeColor = (Color)C1EmbeddedEditor.GetAttribute(info, "ForeColor", this.Parent.ForeColor);
			SetEditorText((string)C1EmbeddedEditor.GetAttribute(info, "EditMask", null));
			this.DrawMode = DrawMode.Normal;
			BeginUpdate();
			_Initialize();
            this.EndUpdate();
            this.DrawMode = DrawMode.OwnerDrawVariable;

			// initialize edit text
			try
			{
				if (value != null && DisplayMap != null)
				{
					IC1MultiColumnDictionary mcd = DisplayMap as IC1MultiColumnDictionary;
					if (mcd != null)
					{
						if (mcd.Contains(value))
							value = mcd.GetDisplayValue(value);
					}
					else if (DisplayMap.Contains(value))
						value = DisplayMap[value];
				}
			}
			catch {}
			Text = value != null ? value.ToString() : String.Empty;
		}

		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			return _GetValue(SelectedIndex);
		}

		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return HasExplicitText();
		}

		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle cellrect)
		{
			// resize this and set the new size via our state
			if (cellrect.Width > 0 && cellrect.Height > 0)
			{
				// change the size (the editor control!)
				cellrect.Inflate(+2, +2);
				if (this.Bounds == cellrect)
					return;

				if (cellrect.Width > 0 && cellrect.Height > 0)
				{
					try
					{
						this.Bounds = cellrect;
						// The item height is kept at 3 or more, even for very short cells.
						this.ItemHeight = Math.Max(3, cellrect.Height - 6);
						return;
					}
					catch
					{
					}
				}
			}
			// An empty cell rectangle, or one that fails to apply, moves the editor far off screen
			// rather than hiding it.
			this.Bounds = new Rectangle(-32000, -32000, 10, 10);
		}

		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			this.EditDoneByKey = GridComboEditor.HandleComboKey(this, e);
			return this.EditDoneByKey;
		}

		string IC1EmbeddedEditor.NormeRelFormat(object value, string fmt)
		{
			return value.ToString();
		}

		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}

		#region ** code from standard combo

		internal static bool HandleComboKey(ComboBox cb, KeyEventArgs e)
		{
			bool dropDownList = cb.DropDownStyle == ComboBoxStyle.DropDownList;
			int selStart = cb.SelectionStart;
			int selLen = cb.SelectionLength;

			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;

				case Keys.Enter:
					return e.Modifiers == Keys.None;

				case Keys.Escape:
					e.Handled = true;
					return true;

				case Keys.Left:
					if (dropDownList)
						return true;
					// Leaving the cell with Left needs the caret at the start with nothing
					// selected, and, when the flag is set, also the caret recorded at the start
					// before this key, so the first press only reaches the edge and the second one
					// leaves.
					if (selStart == 0 && selLen == 0 && (!_lGTEQ20404 || GridComboEditor._lLeftModKeyPressed))
						return true;
					break;

				case Keys.Right:
					if (dropDownList)
						return true;
					// Same rule for Right: the caret must sit at the end of the text with no
					// selection.
					if (selStart >= cb.Text.Length && selLen == 0 && (!_lGTEQ20404 || GridComboEditor._lRightModKeyPressed))
						return true;
					break;

				default:
					break;
			}

			// Record the caret position after every key that does not finish editing, so that the
			// next Left or Right can see where the caret was before it.
			_RecordModifiers(cb);
			return false;
		}

		static void _RecordModifiers(ComboBox cb)
		{
			// Left edge: caret at position 0 with nothing selected.
			GridComboEditor._lLeftModKeyPressed = cb.SelectionLength == 0 && cb.SelectionStart == 0;
			// Right edge: caret at or past the end of the text with nothing selected.
			GridComboEditor._lRightModKeyPressed = (cb.SelectionLength == 0) && !(cb.SelectionStart < cb.Text.Length);
		}

		#endregion

		#region ** events

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (!IsEditable())
				base.OnTextChanged(e);
		}

		protected override void OnDropDown(EventArgs e)
		{
			int itemCount = Items.Count;
			if (itemCount > 0 && itemCount <= this.MaxDropDownItems)
			{
				// change item height to larger than needed
				// to avoid cut-off of list contents
				this.ItemHeight = 500;
			}

			int dropDownWidth = DropDownWidth;
			// Setting the width to 1 and back forces the control to apply the dropdown width
			// again, even when the value has not changed.
			DropDownWidth = 1;
			DropDownWidth = dropDownWidth;
			base.OnDropDown(e);
			// store dropped state
			Grid.OnComboDropDown(new RowColEventArgs(this.EditRow, this.EditCol));
			this.IsDropDownOpen = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// No close event is raised, so the list is found closed when the mouse moves over a
			// control whose list is no longer shown.
			if (this.Visible && this.IsDropDownOpen && !this.DroppedDown && !HasPendingChange())
			{
				this.IsDropDownOpen = false;
				RowColEventArgs e2 = new RowColEventArgs(this.EditRow, this.EditCol);
				Grid.OnComboCloseUp(e2);
			}
		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);
			if (!IsEditable())
				base.OnTextChanged(e);
            
            // EditDoneByKey skips this path when a key already ended editing, so the grid is not
            // told about the close and asked to finish a second time.
            if (this.Visible && this.IsDropDownOpen && !HasPendingChange() && !this.EditDoneByKey)
			{
				if (IsEditable() && SelectedItem != null)
					this.Text = SelectedItem.ToString();

				this.IsDropDownOpen = false;

				RowColEventArgs e2 = new RowColEventArgs(this.EditRow, this.EditCol);
				Grid.OnComboCloseUp(e2);
				Grid.FinishEditing();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			GridComboEditor._RecordModifiers(this);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			GridComboEditor._RecordModifiers(this);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.Handled)
				return;

			if (this.Grid.a(EditFlags.AutoSearch))
				e.Handled = this._Do_AutoSearch(e.KeyChar);
		}

		protected override void OnMeasureItem(System.Windows.Forms.MeasureItemEventArgs e)
		{
			string text = Items[e.Index].ToString();
			Size szText = Size.Ceiling(e.Graphics.MeasureString(text, this.Font));
			e.ItemWidth = DropDownWidth;
			e.ItemHeight = Math.Max(this.Grid.Rows.DefaultSize, szText.Height);	// no less than normal row height
			base.OnMeasureItem (e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || !this.Grid.IsCellValid(EditRow, EditCol))
				return;

			// get the cell style
			Styles.Style style = this.Grid.GetSellaRexDisplay(EditRow, EditCol).mw;

			// if selected, create a highlight style to use for the selected item
			if ((e.State & DrawItemState.Selected) != 0)
				style = this.Grid.gy.a(SellaRexEnum.Highlight).a(style, false);

			// fill background
			Brush brush = (Brush)style.d("BackColor");
			e.Graphics.FillRectangle(brush, e.Bounds);

			// if background is transparent, try to draw over whatever was there before
			if (brush is SolidBrush && ((SolidBrush)brush).Color == Color.Transparent)
				e.DrawBackground();

			// get the real value and image corresponding to this item
			object val = _GetValue(e.Index);
			Image img = null;
			IDictionary dictPictures = this.Grid.gy.b(EditRow, EditCol);
			if (dictPictures != null && val != null && val != DBNull.Value)
				img = (Image)dictPictures[val];

			// draw cols/string columns (unless we're in edit mode), using a vertical line as the column separator
			Graphics gr = e.Graphics;
			Rectangle rc = e.Bounds;
			IC1MultiColumnDictionary mcd = this.DisplayMap as IC1MultiColumnDictionary;
			if (mcd != null)
			{
				if ((e.State & DrawItemState.ComboBoxEdit) != 0)
				{
					string alt = mcd.GetDisplayValue(val);
					style.a(e.Graphics, rc, alt, img);
				}
				else
				{
					string[] cols = ((ComboItem)Items[e.Index]).GetColumns();
					for (int i = 0; i < cols.Length; i++)
					{
						if (i > 0)
							gr.DrawLine(Pens.LightGray, rc.X, rc.Top, rc.X, rc.Bottom);

						// move to start of column, adding a little margin
						rc.X += kCOL_MARGIN;
						// Columns beyond the widths measured in _Initialize would go out of range;
						// the widths come from the same items, so they match.
						rc.Width = this.ColumnWidths[i];

						// draw column
						style.a(gr, rc, cols[i], img);

						// move to next column, excluding margin
						rc.X += rc.Width;

						// only the first column has an image
						img = null;
					}
				}
			}
			else
			{
				// draw item and image, if any
				if ((e.State & DrawItemState.ComboBoxEdit) == 0)
				{
					rc.X += kCOL_MARGIN;
					rc.Width -= kCOL_MARGIN;
				}
				style.a(e.Graphics, rc, Items[e.Index].ToString(), img);
			}

			// draw focus if necessary
			if ((e.State & DrawItemState.Focus) != 0)
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);

			base.OnDrawItem (e);
		}

		protected override void OnLeave(EventArgs e)
		{
			if (this.IsDropDownOpen)
			{
				this.IsDropDownOpen = false;
				RowColEventArgs e2 = new RowColEventArgs(this.EditRow, this.EditCol);
				Grid.OnComboCloseUp(e2);
			}
			// A list that only allows choosing, with nothing chosen, ends editing through
			// FinishEditing(true) instead of the normal leave.
			if (!IsEditable() && this.SelectedIndex < 0)
				this.Grid.FinishEditing(true);
			else
				base.OnLeave (e);
		}

		protected override bool IsInputKey(Keys e)
		{
			// Every key is treated as input so navigation keys reach OnKeyDown and HandleComboKey
			// instead of moving focus.
			return true;
		}

		protected override void WndProc(ref Message m)
		{
			// if dropdown on primary screen, try to widen list if it is not wide enough
			if (m.Msg == 0x134 && Screen.FromControl(this).Equals(Screen.PrimaryScreen))
			{
				int left = PointToScreen(new Point(0, 0)).X;
				int width = Screen.PrimaryScreen.WorkingArea.Width;
				if (this.DropDownWidth > width - left)
				{
					// get control & items rectangles, including scroll buttons
					Rectangle rcCtl = this.RectangleToScreen(this.ClientRectangle);
					int hItems = 0;
					int y = 0;
					int x = 0;

					// total height of items
					using (Graphics gr = this.CreateGraphics())
					{
						for (int i = 0; i < this.Items.Count && i < this.MaxDropDownItems; i++)
						{
							// get size of each item and add value
							MeasureItemEventArgs mie = new MeasureItemEventArgs(gr, i);
							this.OnMeasureItem(mie);
							hItems += mie.ItemHeight;
						}
					}

					// if items don't fit below the control, put them above it;
					// otherwise, put the items below the control
					y = ((hItems > Screen.PrimaryScreen.WorkingArea.Height - this.PointToScreen(Point.Empty).Y)
						? rcCtl.Top - hItems - 2: rcCtl.Bottom);

					// shift the list to the left so that it fits on the screen
					x = rcCtl.Left - (this.DropDownWidth - (width - left));

					// move the dropdown list
					Support.NativeMethods.SetWindowPos(m.LParam, IntPtr.Zero, x, y, 0, 0, 1);
				}
			}

			base.WndProc (ref m);
		}

		#endregion

		#region ** Do_AutoSearch

		bool _Do_AutoSearch(char chKey)
		{
			if (this.Grid.a(EditFlags.AutoSearch))
			{
				switch (this.DropDownStyle)
				{
					case ComboBoxStyle.DropDown:
						return this._Do_AutoSearch_DropDown(chKey);

					case ComboBoxStyle.DropDownList:
						return this._Do_AutoSearch_DropDownList(chKey);
				}
			}
			return false;
		}

		bool _Do_AutoSearch_DropDown(char chKey)
		{
			if (chKey < ' ')
				// eat control characters
				return false;

			// get text string
			// NOTE: text does not contain new key
			string strText = this.Text;
			// The text does not yet include the new key, so the key is added to the typed prefix
			// before the caret.
			if (!GridComboEditor._lGTEQ20404)
				strText = strText.Substring(0, SelectionStart) + chKey;

			// string is empty when user pressed a key
			if (strText.Length == 0)
				strText = chKey.ToString();

			// search
			int iFound = FindString(strText);
			if (iFound < 0)
				return false;
			else
			{
				this.SelectedIndex = iFound;
				// Selecting from the end of the typed prefix to the end of the text leaves the
				// completed part highlighted, so the next key replaces it.
				Select(strText.Length, 32000);
				return true;
			}
		}

		bool _Do_AutoSearch_DropDownList(char chKey)
		{
			if (this._Do_AutoSearch_DropDownList_Imp(chKey))
				return true;
			else
			{
				// A failed search clears the buffer, so the next key starts a new prefix.
				GridComboEditor._strAutoSearchBuffer = string.Empty;
				return false;
			}
		}

		bool _Do_AutoSearch_DropDownList_Imp(char chKey)
		{
			if (chKey < ' ')
				return false;

			long lNow = System.DateTime.Now.Ticks;
			if (GridComboEditor._strAutoSearchBuffer.Length > 0)
			{
				long lDifference = lNow - GridComboEditor._lMyLastAutoSearchTime;
				// AutoSearchDelay is in seconds; one millisecond is 10,000 ticks (0x2710), so a
				// delay of 1 gives a limit of 10,000,000 ticks before the typed buffer is cleared
				// and the search starts over.
				long lLimit = (long)((this.Grid.AutoSearchDelay*1000)*((long)0x2710));
				if (lDifference > lLimit)
					GridComboEditor._strAutoSearchBuffer = string.Empty;
			}

			GridComboEditor._strAutoSearchBuffer += chKey;
			GridComboEditor._lMyLastAutoSearchTime = lNow;

			// if the combobox contains multiple entries beginning with the first character, it may be necessary to select the next entry,
			// even though the Auto Search Buffer has not expired. This could be the case if the sorting of the flexgrid is not in alphabethical order.
			// Assuming we have the entries: bar01, bax02, foo01, foo18, foo31 with pre-sorting alphabethical and we press the keys "fo",
			// the combobox would select the first "foo" entry, which is foo01. If we now press "o" again, the combobox would refuse to jump to
			// the second entry, foo18, because the buffer is not expired, and the sorting is ascending, so "fo.." is alreay sorted, hence
			// FindString("foo") would return foo01. Using the current index selected as starting point for the search, this can be remedied.

			int index = -1;
			int sel = SelectedIndex;

			// With two or more buffered characters, searching from sel - 1 lets the current item
			// match again, so typing "fo" then "o" can stay on the selected entry instead of
			// jumping back to the first match.
			if (GridComboEditor._strAutoSearchBuffer.Length > 1 && sel > -1)
				index = FindString(GridComboEditor._strAutoSearchBuffer, sel - 1);

			// A one-character buffer searches from the current selection, so pressing the same key
			// again moves to the next entry that starts with it; the bound stops this on the last
			// item.
			if (index < 0 && sel > -1 && sel < Items.Count - 1)
				index = FindString(GridComboEditor._strAutoSearchBuffer, sel);

			// fall back to searching the whole list
			
			if (index < 0)
				index = FindString(GridComboEditor._strAutoSearchBuffer);

			if (index < 0)
				return false;
			else
			{
				// we found a match: return true
				this.SelectedIndex = index;
				return true;
			}
		}

		#endregion

		#region ** implementation

		const int kCOL_MARGIN = 2;					// margin before multi-col text

		void _Initialize()
		{
			// restore initial style
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.IsDropDownOpen = false;
			this.DisplayMap = this.IsMouseInDropDown = null;
			this.EnumType = null;
			Items.Clear();

			// items of this combobox can be filled in different ways with different priority
			// the first one is DataMap:
			// if DataMap property has any strings in it, editor shows all the strings
			string itemsList = this.Grid.gy.q(this.EditRow, this.EditCol);
			if (itemsList != null && itemsList.Length > 0)
			{
				string[] itemsArray = itemsList.Split('|');
				foreach (string item in itemsArray)
					if (item.Length > 0)
						Items.Add(item);

				// A list that starts with '|' lets the user type free text as well as choose from
				// the list.
				if (itemsList[0] == '|')
					DropDownStyle = ComboBoxStyle.DropDown;
			}

			// the second priority: DataMap property has an IDictionary (e.g. HashTable or IC1MultiColumnDictionary)
			// if the dictionary is the type of IC1MultiColumnDictionary, editor shows multiple columns
			if (Items.Count == 0)
			{
				this.DisplayMap = this.Grid.gy.u(EditRow, EditCol);
				if (this.DisplayMap != null)
				{
					this.IsMouseInDropDown = new Hashtable(this.DisplayMap.Count);
					IC1MultiColumnDictionary mcd = this.DisplayMap as IC1MultiColumnDictionary;
					if (mcd != null)
					{
						// contains IC1MultiColumnDictionary
						foreach (object key in this.DisplayMap.Keys)
						{
							object val = this.DisplayMap[key];
							if (val != null)
							{
								// This table maps the text shown for an item back to its key;
								// _GetValue uses it to return the key rather than the text.
								this.IsMouseInDropDown[mcd.GetDisplayValue(key)] = key;
								Items.Add(new ComboItem(mcd, key));
							}
						}
					}
					else
					{
						// contains IDictionary
						foreach (object key in this.DisplayMap.Keys)
						{
							object val = this.DisplayMap[key];
							if (val != null)
							{
								this.IsMouseInDropDown[val.ToString()] = key;
								Items.Add(val);
							}
						}
					}
				}
			}

			// the third priority: if column DataType is not set and enum type is given by UITypeEditor,
			// editor fills items with Enum
			if (Items.Count == 0)
			{
				Type enumType = this.Grid.gy.h(EditRow, EditCol);
				if (enumType != null && enumType.IsEnum)
				{
					this.EnumType = enumType;
					foreach (object item in Enum.GetValues(enumType))
						Items.Add(item);
				}
			}

			// figure out the column widths
			ArrayList colWidths = new ArrayList();
			// Column 0 always exists, so ColumnWidths[0] is valid for the image width even when
			// the list is empty.
			colWidths.Add(0);
            using (Graphics gr = this.CreateGraphics())
			{
				if (this.DisplayMap != null && this.DisplayMap is IC1MultiColumnDictionary)
				{
					// calculate the width of each column
					for (int i = 0; i < Items.Count && i < int.MaxValue; i++)
					{
						string[] cols = ((ComboItem)Items[i]).GetColumns();
						for (int j = 0; j < cols.Length; j++)
						{
							Size szText = Size.Ceiling(gr.MeasureString(cols[j], this.Font));
							if (j >= colWidths.Count)
								colWidths.Add(0);
							if (szText.Width > (int)colWidths[j])
								colWidths[j] = szText.Width;
						}
					}
				}
				else
				{
					for (int i = 0; i < Items.Count && i < int.MaxValue; i++)
					{
						object item = Items[i];
						Size szText = Size.Ceiling(gr.MeasureString(item.ToString(), this.Font));
						if (colWidths.Count == 0)
							colWidths.Add(0);
						if (szText.Width > (int)colWidths[0])
							colWidths[0] = szText.Width;
					}
				}
			}

			// store widths
			this.ColumnWidths = (int[])colWidths.ToArray(typeof(int));

			// accomodate images, if any
			// NOTE: do this after the width loop so that we don't measure images
			IDictionary dictPictures = this.Grid.gy.b(EditRow, EditCol);
			if (dictPictures != null)
			{
				int wImage = 0;
				try
				{
					foreach (Image img in dictPictures.Values)
						wImage = Math.Max(wImage, img.Width + kCOL_MARGIN);
				}
				catch {} // for non-thread-safe hashtables
				// Only the first column shows an image, so its width grows by the widest image
				// plus the margin.
				this.ColumnWidths[0] += wImage;
			}

			int szDropDown = 0;
			for (int i = 0; i < this.ColumnWidths.Length; i++)
				szDropDown += this.ColumnWidths[i] + kCOL_MARGIN;

			// add space for scroll bars if needed
			if (Items.Count > this.MaxDropDownItems)
				szDropDown += System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;

			// set width of dropdown list to accomodate longest item
			DropDownWidth = szDropDown;
		}

		Object _GetValue(int index)
		{
			// With nothing selected, the value is the typed or displayed text.
			if (index < 0)
				return GetDisplayText();

			Object val = Items[index];
			// Enum items are returned as the enum value itself and are not looked up by their
			// text.
			if (this.EnumType != null && val.GetType() == this.EnumType)
				return val;

			string strDisplay = val.ToString();
			// With a dictionary, the result is the key for the displayed text, or null when the
			// text has no key.
			return this.IsMouseInDropDown != null ? this.IsMouseInDropDown[strDisplay] : strDisplay;
		}

		public override bool PreProcessMessage(ref Message msg)
		{
			// When the flag is set, keys are not forwarded here; they go through the normal key
			// handling.
			if (_lGTEQ20404)
				return false;

			// forward the ESC, Return and Tab keys to OnKeyDown
			if (msg.Msg == 0x100)
			{
				// 0x100 is WM_KEYDOWN; the current modifier keys are added so Enter with a
				// modifier can still be told apart.
				KeyEventArgs e = new KeyEventArgs((Keys)(int)msg.WParam | Control.ModifierKeys);
                switch (e.KeyCode)
				{
					case Keys.Escape:
					case Keys.Enter:
					case Keys.Tab:
                        OnKeyDown(e);
                        return true;
				}
			}

			return false;
		}

        #endregion

		#region ** ComboItem

		class ComboItem
		{
			IC1MultiColumnDictionary _dict;
			object _key;
			string[] _cols;

			public ComboItem(IC1MultiColumnDictionary dict, object key)
			{
				_dict = dict;
				_key = key;
				// Each column of the entry is split on tab characters.
				string text = (string)dict[key];
				_cols = text.Split('\t');
			}

			public override string ToString()
			{
				return _dict.GetDisplayValue(_key);
			}

			public string[] GetColumns()
			{
				return _cols;
			}
		}

		#endregion
	}

	internal class GridDateTimeEditor : DateTimePicker, IC1EmbeddedEditor
	{
		internal BrateTraBase Grid;

		// grid's r/c, just so we know
		internal int EditRow, EditCol;

		// to notice changes in our grid cell
		internal DateTime OriginalValue;

		internal static Hashtable FormatMap;

		internal GridDateTimeEditor(BrateTraBase g)
		{
			this.Grid = g;
			this.EditRow = this.EditCol = -1;

			// The format map is built once for all instances, using the culture that is current
			// when the first editor is created.
			if (FormatMap != null)
				return;

			FormatMap = new Hashtable();
			DateTimeFormatInfo dfi = CultureInfo.CurrentCulture.DateTimeFormat;
			FormatMap.Add("d", dfi.ShortDatePattern);
			FormatMap.Add("D", dfi.LongDatePattern);
			FormatMap.Add("t", dfi.ShortTimePattern);
			FormatMap.Add("T", dfi.LongTimePattern);
			FormatMap.Add("f", dfi.LongDatePattern + " " + dfi.ShortTimePattern);
			FormatMap.Add("F", dfi.FullDateTimePattern);
			FormatMap.Add("g", dfi.ShortDatePattern + " " + dfi.ShortTimePattern);
			FormatMap.Add("G", dfi.ShortDatePattern + " " + dfi.LongTimePattern);
			FormatMap.Add("M", dfi.MonthDayPattern);
			FormatMap.Add("R", dfi.RFC1123Pattern);
			FormatMap.Add("s", dfi.SortableDateTimePattern);
			FormatMap.Add("u", dfi.UniversalSortableDateTimePattern);
			FormatMap.Add("U", dfi.FullDateTimePattern);
		}

		#region IC1EmbeddedEditor

		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary info)
		{
			// set a few things
			this.EditRow = this.Grid.hb.fw;
			this.EditCol = this.Grid.hb.fx;

			// no up-down buttons and no checkbox by default
			this.ShowUpDown = this.ShowCheckBox = false;

			// use the highlight colors for the calendar title
			SellaRex csHili = Grid.Styles.Highlight;
			this.CalendarTitleBackColor = Color.FromArgb(255, csHili.BackColor);
			this.CalendarTitleForeColor = Color.FromArgb(255, csHili.ForeColor);

			// restore attributes
			this.Font = (Font)C1EmbeddedEditor.GetAttribute(info, "Font", this.Parent.Font);
			this.CalendarMonthBackground = (Color)C1EmbeddedEditor.GetAttribute(info, "BackColor", this.Parent.BackColor);
			this.CalendarForeColor = (Color)C1EmbeddedEditor.GetAttribute(info, "ForeColor", this.Parent.ForeColor);
			this.CalendarFont = this.Font;
			this.CalendarTrailingForeColor = this.CalendarForeColor;

			// apply the format mask
			this.Format = DateTimePickerFormat.Short;
			string strFormat = (string)C1EmbeddedEditor.GetAttribute(info, "Format", null);
			if (strFormat != null)
			{
				// A single standard format letter is turned into the culture's pattern; any other
				// string is used as a custom format.
				if (FormatMap.ContainsKey(strFormat))
					strFormat = (string)FormatMap[strFormat];

				this.Format = DateTimePickerFormat.Custom;
				this.CustomFormat = strFormat;

				// if the format is time, apply updown
				DateTimeFormatInfo dfi = CultureInfo.CurrentCulture.DateTimeFormat;
				// Only time formats that exactly match the short or long time pattern get up-down
				// buttons instead of a calendar.
				if (strFormat == dfi.ShortTimePattern || strFormat == dfi.LongTimePattern)
					this.ShowUpDown = true;
			}

			// initialize edit value
			this.OriginalValue = DateTime.MinValue;
			if (value is DateTime)
			{
				DateTime fecha = (DateTime)value;
				// The value is limited to the picker's range, because setting Value outside
				// MinDate and MaxDate throws.
				if (fecha < this.MinDate)
					fecha = this.MinDate;
				if (fecha > this.MaxDate)
					fecha = this.MaxDate;

				this.Value = fecha;
				this.OriginalValue = this.Value;
			}
			else {
				// use today's date as default value
				this.Value = DateTime.Today;
			}
		}

		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			if (this.ShowCheckBox && !this.Checked)
				return null;

			// commit the field that is being edited
			if (Focused)
				SendKeys.SendWait("{right}{left}");

			return Value;
		}

		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return true;
		}

		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle cellrect)
		{
			if (cellrect.Width > 0 && cellrect.Height > 0)
			{
				// change the size (the editor control!)
				cellrect.Inflate(+2, +2);
				if (this.Bounds == cellrect)
					return;

				if (cellrect.Width > 0 && cellrect.Height > 0)
				{
					try
					{
						this.Bounds = cellrect;
						return;
					}
					catch
					{
					}
				}
			}
			this.Bounds = new Rectangle(-32000, -32000, 10, 10);
		}

		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			return GridDateTimeEditor.HandleDateKey(this, e);
		}

		#endregion

		string IC1EmbeddedEditor.NormeRelFormat(object value, string fmt)
		{
			return value.ToString();
		}

		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		#region ** code from standard combo

		internal static bool HandleDateKey(DateTimePicker dtp, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.Enter:
					// toggle the up-down style twice to commit the field being edited
					dtp.ShowUpDown = !dtp.ShowUpDown;
					dtp.ShowUpDown = !dtp.ShowUpDown;
					return true;
					
				case Keys.Escape:
					e.Handled = true;
					return true;

				default:
					break;
			}
			return false;
		}

		#endregion

		#region ** pass input keys back to us
		protected override bool IsInputKey(Keys e)
		{
			return true;
		}
		#endregion

		#region ** events

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// this takes care of forwarding the TAB to the parent
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.Enter:
					// Only when editing actually finishes is the key sent back to the grid, so it
					// can move to the next cell.
					if (this.Grid.FinishEditing())
						this.Grid.ha.b(e); // resend to parent
					return;

				default:
					break;
			}

			base.OnKeyDown(e);
		}

		// standard supports these events for enums, but not date/time
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			// notify the grid
			this.Grid.OnComboDropDown(new RowColEventArgs(this.EditRow, this.EditCol));
		}

		protected override void OnCloseUp(EventArgs e)
		{
			base.OnCloseUp(e);
			this.Grid.OnComboCloseUp(new RowColEventArgs(this.EditRow, this.EditCol));

			// An unchanged value finishes editing with the redisplay flag set.
			bool fRedisplay = (this.Value == this.OriginalValue);
			bool fFinished = this.Grid.FinishEditing(fRedisplay);

			if (fFinished)
				// return focus to the grid
				this.Grid.Focus();
		}
		#endregion ** EVENTS
	}
	#endregion
}
