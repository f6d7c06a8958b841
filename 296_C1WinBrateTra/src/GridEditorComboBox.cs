/*
 * A drop-down editor the grid hosts inside a cell. Initialize takes the edited row and column from
 * the view's edit handler and fills the list from a pipe-separated combo list, a data map or an
 * enum type. It then sizes the drop-down and preselects the current value. While the list is open,
 * items are owner-drawn in the cell's style, and multi-column map entries are laid out in columns
 * sized by _colWidths. GetContent turns a list index back into the stored value, using _reverseMap
 * when several keys share one display text. Drop-down, close-up, key and focus events go to the
 * view, which raises its combo events and finishes or cancels editing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using C1.Win.BrateTra.Util.Styles;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.BrateTra.Util.BaseControls;


namespace C1.Win.BrateTra
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Obfuscation(Exclude = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscate]
    internal class GridEditorComboBox : MaskedComboBox, IC1EmbeddedEditor
    {
		#region ** constants
		private const int c_maxDropDownHeight = 500;
		private const int c_dropDownVerticalBorder = 2;
		/// <summary>
		/// Set once by the static constructor to true when the running runtime version is lower
		/// than the fixed version built there. It changes how arrow keys end editing and turns
		/// PreProcessMessage off.
		/// </summary>
		private static readonly bool _dotNet10;
		static GridEditorComboBox() 
		{
			var dotNet101 = new Version(1, 0, 3705, 6018);
			_dotNet10 = Environment.Version < dotNet101;
		}
		#endregion

		#region ** fields
		internal BrateTraBase _view;
		internal int _row, _col;
		/// <summary>
		/// A counter, not a flag: Initialize raises it on entry and lowers it on exit, and OnLeave
		/// does not finish editing while it is nonzero.
		/// </summary>
		internal int _initializing;
        internal bool _wasDown;
        internal bool _keyDownFinish;
        /// <summary>
        /// Static, so every instance shares them. SelectionChanged sets them after each key or
        /// mouse action to record whether the caret sat at the start or end of the text with
        /// nothing selected.
        /// </summary>
        private static bool _atEnd, _atStart;
		private int[] _colWidths;
		internal IDictionary _map;
		/// <summary>
		/// Display text -&gt; (list index -&gt; map key). Several keys can map to the same text, so
		/// the list index decides which key a selection means.
		/// </summary>
		internal Dictionary<string, Dictionary<int, object>> _reverseMap;
		internal Type _enumType;
		private bool _useCompatibleTextRendering;
		internal bool _composingIme;
		private int _itemsTotalHeight;
		#endregion

		#region  ** object model
		internal GridEditorComboBox(BrateTraBase view)
		{
			_view = view;
		}
		#endregion

		#region ** IC1EmbeddedEditor implementation
		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary atts)
		{
			Initialize(value, atts);
		}
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			return GetContent(this.SelectedIndex);
		}
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return IsValid();
		}
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
		{
			UpdateBounds(rc);
		}
		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			// Remembered so that OnSelectionChangeCommitted does not finish the edit a second time
			// when a key has already ended it.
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

		/// <summary>
		/// Swaps Left and Right under right-to-left so they mean "toward start" and "toward end".
		/// Tab, PageUp, PageDown and Escape always end the edit, and Return ends it only with no
		/// modifier. Left ends it in a DropDownList, or with the caret at 0 and nothing selected.
		/// Under the older runtime the caret must already have been there before this key, which
		/// takes a second press. Right works the same at the end of the text. Keys that keep
		/// editing refresh _atStart/_atEnd.
		/// </summary>
		internal static bool KeyDownFinishEdit(ComboBox ctl, KeyEventArgs e)
		{
			ComboBoxStyle dds = ctl.DropDownStyle;
			int ss = ctl.SelectionStart;
			int ssl = ctl.SelectionLength;
			var key = e.KeyCode;
			if (ctl.RightToLeft == RightToLeft.Yes)
			{
				switch (key)
				{
					case Keys.Right: key = Keys.Left; break;
					case Keys.Left: key = Keys.Right; break;
				}
			}
			switch (key)
			{
				case Keys.Tab: // moving to another non-edit cell
				case Keys.PageUp:
				case Keys.PageDown:
					return true;

                case Keys.Return:
                    return e.Modifiers == Keys.None;

				case Keys.Escape:
					e.Handled = true;
					return true;

				case Keys.Left: // handle left/right arrow keys
					if (dds == ComboBoxStyle.DropDownList)
					{
						return true;
					}
					else if (ss == 0 && ssl == 0)
					{
						if (!_dotNet10 || _atStart)
						{
							return true;
						}
					}
					break;

				case Keys.Right:
					if (dds == ComboBoxStyle.DropDownList)
					{
						return true;
					}
					else if (ss >= ctl.Text.Length && ssl == 0)
					{
						if (!_dotNet10 || _atEnd)
						{
							return true;
						}
					}
					break;
			}
			SelectionChanged(ctl);
			return false;
		}

        private static void SelectionChanged(ComboBox ctl)
        {
            _atStart = ctl.SelectionLength == 0 && ctl.SelectionStart == 0;
            _atEnd = ctl.SelectionLength == 0 && ctl.SelectionStart >= ctl.Text.Length ? true : false;
        }
        #endregion

        #region ** extension properties
        internal bool UseCompatibleTextRendering
		{
			get
			{
				return _useCompatibleTextRendering;
			}
			set
			{
				if (_useCompatibleTextRendering != value)
				{
					_useCompatibleTextRendering = value;
					// Column widths depend on which measuring method is used, so they are
					// recomputed whenever it changes.
					_colWidths = CalculateColWidths();
				}
			}
		}
		#endregion
		#region ** event handlers
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// With IsCombo false, a selection change also raises TextChanged, so TextChanged
			// handlers see list picks too.
			if (!IsCombo)
			{
				// handle interactivity
				OnTextChanged(e);
			}
		}
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            _view.OnComboDropDown(new RowColEventArgs(_row, _col));
            _wasDown = true;
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Detects a close-up from the first mouse move after the list has shut: _wasDown is
            // still set but DroppedDown is false. The view is told once and the flag is cleared.
            if (Visible && _wasDown && !DroppedDown && !IsUpdating())
            {
                _wasDown = false;
                RowColEventArgs args = new RowColEventArgs(_row, _col);
                _view.OnComboCloseUp(args);
            }
        }
        protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);
            if (!IsCombo)
            {
                // handle interactivity
                OnTextChanged(e);
            }
            // Finishes the edit only for a pick made while the list was open. It skips picks when
            // a finishing key already ended the edit and while IME composition is active.
            if (Visible && _wasDown && !IsUpdating() && !_keyDownFinish && !_composingIme)
			{
				// end edit (also for editable combos, so users can type and fire
				// Changed and ValidateEdit events)
				if (IsCombo && SelectedItem != null)
				{
					// Copies the chosen item's text into the edit box before finishing, so the
					// committed text matches the pick.
					Text = SelectedItem.ToString();
				}
				_wasDown = false;
                RowColEventArgs args = new RowColEventArgs(_row, _col);
                _view.OnComboCloseUp(args);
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

		// fires for each item (on requests from the ComboBox while it's open)
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			// Only non-negative indexes refer to items; any other request keeps the default size.
			if (e.Index >= 0)
			{
				var s = Items[e.Index].ToString();
				var size = MeasureItemWithText(s);
				e.ItemWidth = size.Width;
				e.ItemHeight = size.Height;
			}
			base.OnMeasureItem(e);
		}

		// fires for each item to display
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Items are drawn only while the list is shown, so drawing also keeps _wasDown in step
			// with the open state.
			_wasDown = this.DroppedDown;

			if (e.Index < 0 || !_view.IsCellValid(_row, _col))
				return;

			// style handling...
			Style style = _view.GetSellaRexDisplay(_row, _col)._style;
			if ((e.State & DrawItemState.Selected) != 0)
			{
				// Layers the grid's highlight style over the cell style, so selected rows take the
				// highlight attributes and fall back to the cell's for the rest.
				style = new Style(_view.GridModel.GetStyle(SellaRexEnum.Highlight), style);
			}
			object back = style.GetAttribute("BackColor");
			e.Graphics.FillRectangle((Brush)back, e.Bounds);
			// A transparent brush paints nothing, so the system item background is drawn instead.
			if (back is SolidBrush && ((SolidBrush)back).Color == Color.Transparent)
			{
				e.DrawBackground();
			}

			// draw image
			object value = GetContent(e.Index);
			Image img = null;
			IDictionary image_map = _view.GridModel.GetCellImageMap(_row, _col);
			// Images are looked up by the stored value (key), not by the displayed text.
			if (image_map != null && value != null && value != DBNull.Value)
			{
				img = (Image)image_map[value];
			}

			// draw text
			Graphics gr = e.Graphics;
			Rectangle gr_r = e.Bounds;
			IC1MultiColumnDictionary mcd = _map as IC1MultiColumnDictionary;
			if (mcd != null)
			{
				// The ComboBoxEdit state marks the edit portion, which shows one display value
				// instead of all columns.
				if ((e.State & DrawItemState.ComboBoxEdit) != 0)
				{
					// single-item display format
					string stxt = mcd.GetDisplayValue(value);
					style.RenderContent(e.Graphics, gr_r, stxt, img);
				}
				else
				{
					// multi-column items
					string[] items = ((MultiColumnItem)Items[e.Index]).Items;
					for (int idx = 0; idx < items.Length; idx++)
					{
						// draw divider
						if (idx > 0)
						{
							gr.DrawLine(Pens.LightGray, gr_r.X, gr_r.Top, gr_r.X, gr_r.Bottom);
						}

						// draw item
						gr_r.X += 2;
						gr_r.Width = _colWidths[idx];
						style.RenderContent(gr, gr_r, items[idx], img);
						gr_r.X += gr_r.Width;
						img = null; // draw image only in first column
					}
				}
			}

			// draw non-mc item
			else
			{
				// adjust for border
				if ((e.State & DrawItemState.ComboBoxEdit) == 0)
				{
					// Entries in the open list are indented 2 pixels from its border; the edit
					// portion keeps its full bounds.
					gr_r.X += 2;
					gr_r.Width -= 2;
				}
				style.RenderContent(e.Graphics, gr_r, Items[e.Index].ToString(), img);
			}

			// draw focus rectangle
			if ((e.State & DrawItemState.Focus) != 0)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
			}

			// let others draw too...
			base.OnDrawItem(e);

			// remove noise on grid headers (and outside editor?)
			Update(); 
		}

		protected override void OnLeave(EventArgs e)
		{
			// cancel on lost focus, but don't cancel if the user clicked on the list
			if (_wasDown)
			{
				// When focus leaves while the list was open, the view still gets its close-up
				// notification.
				_wasDown = false;
				{
                    RowColEventArgs args = new RowColEventArgs(_row, _col);
                    _view.OnComboCloseUp(args);
                }
			}
			// A non-editable combo with nothing selected, left outside Initialize, ends the edit
			// with FinishEditing(true) (true is the cancel flag, as in the date picker's
			// OnCloseUp). base.OnLeave is skipped in that case.
			if (!IsCombo && SelectedIndex < 0 && _initializing == 0)
			{
				_view.FinishEditing(true);
			}
			else
			{
				base.OnLeave(e);
			}
		}

		// prevent .NET from stealing input from us
		protected override bool IsInputKey(Keys keyData)
		{
			// Every key is treated as input, so Tab, arrows and Return reach OnKeyDown instead of
			// moving focus.
			return true;
		}
		#endregion

		#region ** overrides
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			switch (m.Msg)
			{
				case 0x134: // WM_CTLCOLORLISTBOX
					// Only on the primary screen: if the list would extend past the right edge of
					// the working area, it is moved left, keeping its size. The list handle comes
					// from LParam. E.g. area width 1920, control at x=1800, DropDownWidth 300:
					// 2100 > 1920, so the list's left becomes 1620.
					if (Screen.FromControl(this).Equals(Screen.PrimaryScreen))
					{
						System.Drawing.Rectangle area = Screen.PrimaryScreen.WorkingArea;
						if (PointToScreen(System.Drawing.Point.Empty).X + DropDownWidth > area.Width)
						{
							C1.Util.Win.Win32.RECT list_r = new C1.Util.Win.Win32.RECT();
							C1.Util.Win.Win32.GetWindowRect(m.LParam, ref list_r);
							list_r.left = area.Width - DropDownWidth;
							C1.Util.Win.Win32.SetWindowPos(
								m.LParam, IntPtr.Zero, list_r.left, list_r.top,
								0, 0, C1.Util.Win.Win32.SWP_NOSIZE
								);
						}
					}
					break;
                case 0x281: // WM_IME_SETCONTEXT
                    // A nonzero result after base processing is read as "composition active",
                    // which blocks finishing the edit in OnSelectionChangeCommitted.
                    this._composingIme = m.Result != (IntPtr)0;
                    break;
			}
		}
		#endregion

		#region ** implementation
		private void Initialize(object value, IDictionary atts)
		{
			_initializing++;

			_wasDown = false;
			_atStart = _atEnd = false;
			_keyDownFinish = false;
            _composingIme = false;

			// initialize style
			_row = _view._editHandler.Row;
			_col = _view._editHandler.Col;
			Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", this.Parent != null ? this.Parent.Font : Font);
			BackColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", this.Parent.BackColor);
			ForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", this.Parent.ForeColor);
			Mask = (string)C1EmbeddedEditor.GetAttribute(atts, "EditMask", null);

			// initialize content
			DrawMode = DrawMode.Normal;
			UseCompatibleTextRendering = _view.UseCompatibleTextRendering;
			BeginUpdate();
			PopulateList();
			EndUpdate();
			// Suggest-style autocomplete is used only for editable lists, made DropDown by a
			// leading '|' in the combo list, and only when the grid's AutoSearch option is on.
			AutoCompleteMode =
				DropDownStyle == ComboBoxStyle.DropDown && _view.GetEditOption(EditFlags.AutoSearch) ?
				AutoCompleteMode.Suggest : AutoCompleteMode.None;
			AutoCompleteSource = AutoCompleteMode != AutoCompleteMode.None ?
				AutoCompleteSource.ListItems : AutoCompleteSource.None;

			DrawMode = DrawMode.OwnerDrawVariable;

			// Caps the drop-down at min(500, half the screen height). If the items reach the cap,
			// the height becomes the sum of whole items counted back from the last that stay under
			// it, plus the border. E.g. 30 items of 20 px with a cap of 500: the loop stops at 480
			// (24 rows), giving 482.
			int maxHeight = Screen.FromControl(_view).Bounds.Height / 2;
			int max = Math.Min(c_maxDropDownHeight, maxHeight);
			_itemsTotalHeight = 0;
			for (int i = 0; i < Items.Count; i++)
			{
				string toMeasure = Items[i].ToString();
				Size size = MeasureItemWithText(toMeasure);
				_itemsTotalHeight += size.Height;
				if (i == Items.Count - 1 && _itemsTotalHeight >= max)
				{
					int selectedItemsHeight = size.Height;
					int delta = 0;
					for (int j = Items.Count - 1; selectedItemsHeight + delta < max && j >= 0; j--)
					{
						selectedItemsHeight += delta;
						toMeasure = Items[j].ToString();
						delta = MeasureItemWithText(toMeasure).Height;
					}
					max = selectedItemsHeight + c_dropDownVerticalBorder;
				}
			}
			DropDownHeight = max;


			// find item to pre-select
			int selection = -1;
			// Lookup errors are swallowed. selection then stays -1 and the value is shown as plain
			// text.
			try
			{
				if (value != null && _map != null)
				{
					var mcd = _map as IC1MultiColumnDictionary;
					if (mcd != null)
					{
						if (mcd.Contains(value))
						{
							selection = GetMultiColumnItemIndex(value);
							if (selection < 0)
							{
								// The key exists in the map but matches no list item, so its
								// display value is shown as text instead.
								value = mcd.GetDisplayValue(value);
							}
						}
					}
					else if (_map.Contains(value))
					{
						// The key's position in the map's key enumeration is used as the list
						// index.
						selection = _map.Keys.Cast<object>().ToList().IndexOf(value);
					}
				}
			}
			catch { }
			if (selection < 0)
			{
				Text = value != null ? value.ToString() : string.Empty;
			}
			else
			{
				SelectedIndex = selection;
			}

			_initializing--;
		}
		private void UpdateBounds(Rectangle rc)
		{
			// Grows the cell rectangle 2 px on each side to cover the combo's edges and raises the
			// height to the default. ItemHeight becomes height minus 6, at least 3. E.g. a 100x18
			// cell gives 104x22 bounds and ItemHeight 16. An empty rectangle or a failed
			// assignment parks the editor far off-screen.
			if (rc.Width > 0 && rc.Height > 0)
			{
				rc.Inflate(c_dropDownVerticalBorder, c_dropDownVerticalBorder); // accommodate combo's edges
				if (Bounds == rc)
					return;
				if (rc.Width > 0 && rc.Height > 0)
				{
					try
					{
						if (rc.Height < DefaultSize.Height)
							rc.Height = DefaultSize.Height;
						Bounds = rc;
						ItemHeight = Math.Max(3, rc.Height - 6);
						return;
					}
					catch { }
				}
			}
			Bounds = new Rectangle(-32000, -32000, 10, 10);
		}
		private int GetMultiColumnItemIndex(object key)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				var item = Items[i] as MultiColumnItem;
				if (item != null && Equals(item.Key, key))
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Sources are tried in order: the cell's combo list string, then its data map, then its
		/// enum type. A later source is used only when the earlier ones added no items.
		/// </summary>
		private void PopulateList()
		{
			// initialize (winforms 1.1 changed default)
			DropDownStyle = ComboBoxStyle.DropDownList;
			_wasDown = false;

			// bind combo to dictionary or enum
			_map = _reverseMap = null;
			_enumType = null;
			Items.Clear();

			// are the items stored in the style's "ComboList" property?
			string comboList = _view.GridModel.GetCellComboList(_row, _col);
			if (comboList != null && comboList.Length > 0)
			{
				// Empty entries are dropped, and a leading '|' makes the list editable. E.g.
				// "|a|b" gives items a and b in DropDown style.
				string[] items = comboList.Split('|');
				foreach (string item in items)
				{
					if (item.Length > 0)
					{
						Items.Add(item);
					}
				}
				if (comboList[0] == '|')
				{
					DropDownStyle = ComboBoxStyle.DropDown;
				}
			}

			// if no list, then do we have a dictionary?
			if (Items.Count == 0)
			{
				// populate keys from dictionary
				_map = _view.GridModel.GetCellDataMap(_row, _col);
				if (_map != null)
				{
					// _reverseMap required for look-ups since multiple
					// keys can map to the same content
					_reverseMap = GetReverseMap(_map);
				}
			}

			// edit cell associated with enum?
			if (Items.Count == 0)
			{
				Type cdt = _view.GridModel.GetCellDataType(_row, _col);
				if (cdt != null && cdt.IsEnum)
				{
					_enumType = cdt;
					foreach (object v in Enum.GetValues(cdt))
					{
						Items.Add(v);
					}
				}
			}

			// calculate column widths and set up drop-down width
			_colWidths = CalculateColWidths();

			// expand first column for image
			IDictionary img_map = _view.GridModel.GetCellImageMap(_row, _col);
			if (img_map != null)
			{
				int imgWidth = 0;
				foreach (Image img in img_map.Values)
				{
					imgWidth = Math.Max(imgWidth, img.Width + 2);
				}
				// The first column is widened by the widest image plus 2 pixels so images fit
				// beside the text.
				_colWidths[0] += imgWidth;
			}

			// set drop-down width
			int w = 0;
			// Each column gets 2 extra pixels. A scroll bar's width is added when the items exceed
			// MaxDropDownItems.
			for (int i = 0; i < _colWidths.Length; i++)
			{
				w += _colWidths[i] + 2;
			}
			if (Items.Count > MaxDropDownItems)
			{
				w += SystemInformation.VerticalScrollBarWidth;
			}
			DropDownWidth = w;
		}

		/// <summary>
		/// Fills Items as it walks the map, one item per key whose value is not null, and records
		/// each item's index under its display text. E.g. keys 1 and 2 both shown as "Red" at
		/// indexes 0 and 1 give m["Red"] = {0:1, 1:2}.
		/// </summary>
		private Dictionary<string, Dictionary<int, object>> GetReverseMap(IDictionary map)
		{
			var m = new Dictionary<string, Dictionary<int, object>>();
			var mcd = map as IC1MultiColumnDictionary;
			foreach (object key in map.Keys)
			{
				object obj = map[key];
				if (obj != null)
				{
					object item;
					string itemValue;
					if (mcd != null)
					{
						item = new MultiColumnItem(mcd, key);
						itemValue = mcd.GetDisplayValue(key);
					}
					else
					{
						item = obj;
						itemValue = obj.ToString();
					}
					int idx = Items.Add(item);
					Dictionary<int, object> vk;
					if (!m.TryGetValue(itemValue, out vk))
					{
						vk = new Dictionary<int, object>();
					}
					vk[idx] = key;
					m[itemValue] = vk;
				}
			}
			return m;
		}

		/// <summary>
		/// Returns the widest measured text per column index for multi-column maps, or one width
		/// for plain lists. The array always has at least one element.
		/// </summary>
		internal int[] CalculateColWidths()
		{
			var result = new List<int>();
			result.Add(0); // first column contains the content
			if (_map != null && _map is IC1MultiColumnDictionary)
			{
				for (int i = 0; i < Items.Count && i < int.MaxValue; i++)
				{
					string[] arr = ((MultiColumnItem)Items[i]).Items;
					for (int j = 0; j < arr.Length; j++)
					{
						Size measured = MeasureText(arr[j]);
						if (j >= result.Count)
						{
							result.Add(0);
						}
						if (measured.Width > result[j])
						{
							result[j] = measured.Width;
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < Items.Count && i < int.MaxValue; i++)
				{
					object s = Items[i];
					Size z = MeasureText(s.ToString());
					if (result.Count == 0)
					{
						result.Add(0);
					}
					if (z.Width > result[0])
					{
						result[0] = z.Width;
					}
				}
			}
			return result.ToArray();
		}

		private Size MeasureItemWithText(string s)
		{
			// Height is at least the grid's default row height; width is always the whole
			// drop-down width.
			var size = MeasureText(s);
			size.Width = DropDownWidth;
			size.Height = Math.Max(_view.Rows.DefaultSizeDisplay, size.Height);
			return size;
		}

		private Size MeasureText(string s)
		{
			Size size;
			if (!_useCompatibleTextRendering)
			{
				size = TextRenderer.MeasureText(s, Font);
			}
			else using (Graphics gr = CreateGraphics())
			{
				size = Size.Ceiling(gr.MeasureString(s, Font));
			}
			return size;
		}
		
		/// <summary>
		/// Resolves in order: enum values as they are, multi-column items by key, map entries
		/// through _reverseMap by text and index, and otherwise the item text.
		/// </summary>
		private object GetContent(int index)
		{
			if (index < 0) // can happen during RTL typing
			{
				return GetValidContent();
			}
			object selectedItem = Items[index];
			if (_enumType != null && selectedItem.GetType() == _enumType)
			{
				return selectedItem;
			}
			var mci = selectedItem as MultiColumnItem;
			if (mci != null)
			{
				return mci.Key;
			}
			string selectedText = selectedItem.ToString();
			if (_reverseMap != null)
			{
				Dictionary<int, object> hash = _reverseMap[selectedText];
				object val;
				if (hash.TryGetValue(index, out val))
				{
					return val;
				}
				// If this index is not recorded under the text, the key of the last entry for that
				// text is returned.
				return hash.Last().Value;
			}
			return selectedText;
		}
		#endregion
		/// <summary>
		/// Hack to fix the combo selection inside grid.
		/// </summary>
		public override bool PreProcessMessage(ref System.Windows.Forms.Message msg)
		{
			// Under the older runtime, keys are left to normal processing.
			if (_dotNet10) 
			{
				return false;
			}
			if (msg.Msg == 0x100) // WM_KEYDOWN
			{
				// Key code and currently held modifiers are combined into one KeyEventArgs.
				var msgArgs = new KeyEventArgs((Keys)(int)msg.WParam | ModifierKeys);
				var key = msgArgs.KeyCode;
				switch (key)
				{
					case Keys.Tab:
                    case Keys.Return:
                    case Keys.Escape:
						// Tab, Return and Escape are consumed here. The view gets its close-up if
						// the list was open, then the key is handed to OnKeyDown.
						if (Visible && _wasDown && !IsUpdating())
						{
							RowColEventArgs args = new RowColEventArgs(_row, _col);
							_view.OnComboCloseUp(args);
						}
						OnKeyDown(msgArgs);
						return true;
				}
			}
			return false;
		}
		// for multi-column maps
		internal class MultiColumnItem
		{
			IC1MultiColumnDictionary _mcd;
			object _key;
			string[] _items;
			public MultiColumnItem(IC1MultiColumnDictionary mcd, object key)
			{
				_mcd = mcd;
				_key = key;
				// Column texts come from GetItemsByKey for that dictionary type; otherwise the
				// mapped string is split on tabs.
				if (mcd is MultiColumnDictionary)
				{
					_items = ((MultiColumnDictionary)mcd).GetItemsByKey(key);
				}
				else
				{
					_items = ((string)mcd[key]).Split('\t');
				}
			}
			public override string ToString()
			{
				// called by user when a single column is used and as ComboValue
				return _mcd.GetDisplayValue(_key);
			}
			public string[] Items
			{
				get { return _items; }
			}
			internal object Key
			{
				get { return _key; }
			}
		}
	}
}
