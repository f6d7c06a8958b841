/*
 * Provides two embedded cell editors for a grid: a combo box whose items come from the cell's
 * pipe-separated list, its data map, or the enum values of its data type, and a date-time picker
 * whose format may come from a one-letter alias. The grid drives each editor through the
 * IC1EmbeddedEditor members in order: initialize it with the cell value and style attributes,
 * place it over the cell, ask whether a key ends editing, then read the value back. Both editors
 * read the edited row and column from the grid's edit state during initialization. They report
 * drop-down and close-up to the grid with those coordinates. The combo editor keeps its caret and
 * incremental-search state in static fields, so every combo editor instance shares that state.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Collections;
using System.Globalization;

namespace C1.Win.BrateTra
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal partial class GridComboBoxEditor : C1.Win.BrateTra.Util.BaseControls.EditComboBoxBase, IC1EmbeddedEditor
	{
		/// <summary>
		/// Grid that hosts the editor; it supplies cell lists, maps, styles and edit flags, and
		/// receives drop-down, close-up and finish-editing calls.
		/// </summary>
		internal BrateTraBase OwnerGrid;
		internal int EditRow;
		internal int EditCol;
		/// <summary>
		/// Nesting counter raised while initializing; OnLeave cancels editing only when it is zero,
		/// so focus changes during item loading do not end the edit.
		/// </summary>
		internal int InitDepth;
		internal bool DropDownOpened;	// dropdown currently opened
		internal bool FinishedEdit;		// editor keydown handled the key
		/// <summary>
		/// Pixel width of each display column, measured in PopulateItems; entry 0 also includes
		/// room for images, and OnDrawItem lays out multi-column rows with these widths.
		/// </summary>
		internal int[] ColumnWidths;
		/// <summary>
		/// Cell data map from stored keys to display values; null when the items come from the
		/// combo list or an enum.
		/// </summary>
		internal IDictionary ValueMap;
		/// <summary>
		/// Reverse of ValueMap, from display string to key, so GetItemValue can turn the chosen
		/// text back into the stored key.
		/// </summary>
		internal IDictionary DisplayToKey;
		/// <summary>
		/// Enum type whose values fill the list; items of this type are returned unchanged by
		/// GetItemValue.
		/// </summary>
		internal Type EnumType;
		/// <summary>
		/// True on runtimes older than the version checked in the static constructor; those
		/// runtimes skip PreProcessMessage and need the saved caret flags before an arrow key may
		/// leave the cell.
		/// </summary>
		private static bool isLegacyRuntime;
		/// <summary>
		/// Caret state recorded by SaveCaretState after the previous key or mouse-up, read by
		/// HandleNavigationKey on legacy runtimes.
		/// </summary>
		private static bool caretAtEnd;
		/// <summary>
		/// Set from the result of message 641 in WndProc; a nonzero result stops
		/// OnSelectionChangeCommitted from closing and finishing the edit.
		/// </summary>
		internal bool MessageHandled;
		private static bool caretAtStart;
		/// <summary>
		/// Characters typed so far for DropDownList incremental search; cleared when the pause
		/// between keys exceeds the grid's AutoSearchDelay or when a search finds nothing.
		/// </summary>
		private static string searchText = string.Empty;
		/// <summary>
		/// Time of the last search key, in DateTime ticks.
		/// </summary>
		private static long lastSearchTicks = 0;

		/// <summary>
		/// Computes isLegacyRuntime once by comparing the running CLR version with a fixed minimum.
		/// </summary>
		static GridComboBoxEditor()
		{
			isLegacyRuntime = false;
			caretAtEnd = false;
			caretAtStart = false;

			Version minVersion = new Version(1, 0, 3705, 6018);
			isLegacyRuntime = (Environment.Version < minVersion);
		}

		internal GridComboBoxEditor(BrateTraBase grid)
		{
			OwnerGrid = grid;
		}

		/// <summary>
		/// Prepares the editor for a new cell: resets per-edit flags, applies font and colors from
		/// the attributes with the parent's as fallback, rebuilds the item list, then sets the text
		/// from the value.
		/// </summary>
		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary attributes)
		{
			InitDepth++;
			DropDownOpened = false;
			caretAtEnd = caretAtStart = false;
			FinishedEdit = false;
			MessageHandled = false;
			EditRow = OwnerGrid.EditState.editRow;
			EditCol = OwnerGrid.EditState.editCol;

			Font = (Font)C1EmbeddedEditor.GetAttribute(attributes, "Font", (Parent != null) ? Parent.Font : Font);
			BackColor = (Color)C1EmbeddedEditor.GetAttribute(attributes, "BackColor", Parent.BackColor);
			ForeColor = (Color)C1EmbeddedEditor.GetAttribute(attributes, "ForeColor", Parent.ForeColor);
			
			this.SetEditorText((string)C1EmbeddedEditor.GetAttribute(attributes, "EditMask", null));

			// Items are added with normal drawing inside BeginUpdate/EndUpdate; owner-draw
			// variable mode is turned on afterwards so OnMeasureItem and OnDrawItem handle later
			// painting.
			DrawMode = System.Windows.Forms.DrawMode.Normal;
			BeginUpdate();
			PopulateItems();
			EndUpdate();
			DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;

			// if specified, get the text that corresponds to this enumerated value
			try
			{
				// A multi-column map yields its display column and a plain map its mapped value; a
				// key absent from the map keeps its own text, and any lookup exception leaves the
				// raw value in place.
				if (value != null && ValueMap != null)
				{
					IC1MultiColumnDictionary multiColumn = ValueMap as IC1MultiColumnDictionary;
					if (multiColumn != null)
					{
						if (multiColumn.Contains(value))
							value = multiColumn.GetDisplayValue(value);
					}
					else
					{
						if (ValueMap.Contains(value))
							value = ValueMap[value];
					}
				}
			}
			catch {}

			Text = (value != null) ? value.ToString() : string.Empty;
			InitDepth--;
		}
		/// <summary>
		/// Returns the stored key for the selected item, or the display text when SelectedIndex is
		/// -1.
		/// </summary>
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			return GetItemValue(SelectedIndex);
		}
		/// <summary>
		/// Delegates validity to HasExplicitText from the base combo class.
		/// </summary>
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return HasExplicitText();
		}
		/// <summary>
		/// Places the editor over the cell grown by 2 pixels on each side: a 100x20 cell at (10,10)
		/// becomes (8,8,104,24) with ItemHeight max(3, 24-6) = 18. An empty rectangle, or a failure
		/// setting Bounds, parks the editor off-screen at (-32000,-32000) with size 10x10.
		/// </summary>
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle bounds)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				bounds.Inflate(2, 2);				// account for current border and focus rectangle
				if (Bounds == bounds)	// do nothing if you already have the right bounds
					return;
				if (bounds.Width > 0 && bounds.Height > 0)
				{
					try
					{
						Bounds = bounds;
						ItemHeight = System.Math.Max(3, bounds.Height - 6);
						return;
					}
					catch
					{
					}
				}
			}
			Bounds = new Rectangle(-32000, -32000, 10, 10);
		}
		/// <summary>
		/// Records whether the key ends editing so OnSelectionChangeCommitted does not finish the
		/// same edit a second time.
		/// </summary>
		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			FinishedEdit = HandleNavigationKey(this, e);
			return FinishedEdit;
		}
		/// <summary>
		/// Ignores the format and returns the value's ToString; a null value throws.
		/// </summary>
		string IC1EmbeddedEditor.NormeRelFormat(object value, string format)
		{
			return value.ToString();
		}
		/// <summary>
		/// Tells the grid this editor shows a drop-down button.
		/// </summary>
		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}

		// handle keys for combobox editor: returns if finish editing because of the key
		internal static bool HandleNavigationKey(ComboBox combo, KeyEventArgs e)
		{
			// Decides whether a key makes the grid leave the cell. Tab, PageUp, PageDown and
			// Escape return true; Return does so only without modifiers. Left and Right return
			// true in a DropDownList, or in an editable combo when nothing is selected and the
			// caret sits at the start (Left) or end (Right). Example: text "abc" with caret at 3
			// returns true on Right; with caret at 1 it returns false and the caret state is
			// saved.
			bool isDropDownList = (combo.DropDownStyle == ComboBoxStyle.DropDownList);
			int selStart = combo.SelectionStart;
			int selLength = combo.SelectionLength;

			Keys key = e.KeyCode;
			// In right-to-left layout the visual meaning of Left and Right is reversed, so the
			// keys are swapped before the caret tests.
			if (combo.RightToLeft == RightToLeft.Yes)
			{
				switch (key)
				{
					case Keys.Right:
						key = Keys.Left;
						break;
					case Keys.Left:
						key = Keys.Right;
						break;
					default:
						break;
				}
			}

			switch (key)
			{
				case Keys.Tab:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
				case Keys.Return:
					return (e.Modifiers == Keys.None); 
				case Keys.Escape:
					e.Handled = true;
					return true;
				case Keys.Left:
					if (isDropDownList)
						return true;
					// On legacy runtimes the caret must already have been at the start before this
					// key as well, so a Left that only moves the caret to position 0 does not
					// leave the cell on the same press.
					if (selStart == 0 && selLength == 0 && (!isLegacyRuntime || caretAtStart))
						return true;
					break;
				case Keys.Right:
					if (isDropDownList)
						return true;
					if (selStart >= combo.Text.Length && selLength == 0 && (!isLegacyRuntime || caretAtEnd))
						return true;
					break;
			}
			// Only keys that stay inside the editor get here; their caret position is kept for the
			// next test.
			SaveCaretState(combo);
			return false;
		}
		private static void SaveCaretState(ComboBox combo)
		{
			// Start means no selection at index 0; end means no selection at or beyond the text
			// length.
			caretAtStart = (combo.SelectionLength == 0 && combo.SelectionStart == 0);
			caretAtEnd = (combo.SelectionLength == 0 && !(combo.SelectionStart < combo.Text.Length));
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// A non-editable list changes its text only through selection, so TextChanged is
			// raised here for listeners.
			if (!IsEditable())
			{
				OnTextChanged(e);
			}
		}
		protected override void OnDropDown(EventArgs e)
		{
			// When every item fits without scrolling, ItemHeight is set to 500 before the list
			// opens; DropDownWidth is then set to 1 and back to its own value.
			int count = Items.Count;
			if (count > 0 && count <= MaxDropDownItems)
				ItemHeight = 500;

			int width = DropDownWidth;
			DropDownWidth = 1;
			DropDownWidth = width;
			base.OnDropDown(e);
			// After the base opens the list the grid learns which cell's drop-down opened, and the
			// flag lets a later close-up be reported once.
			OwnerGrid.OnComboDropDown(new RowColEventArgs(EditRow, EditCol));
			DropDownOpened = true;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// If the list was opened but is no longer dropped down and the mouse is outside it,
			// close-up is reported here and the flag cleared so it is not reported again.
			if (Visible && this.DropDownOpened && !DroppedDown)
			{
				if (!IsMouseInDropDown())	// not in the dropdown area
				{
					this.DropDownOpened = false;
					RowColEventArgs args = new RowColEventArgs(EditRow, EditCol);
					OwnerGrid.OnComboCloseUp(args);
				}
			}
		}
		/// <summary>
		/// Commits a choice from the open list unless the mouse is still inside the drop-down, the
		/// key handler already finished the edit, or message 641 returned nonzero; then it copies
		/// the item text in editable mode, reports close-up and asks the grid to finish editing.
		/// </summary>
		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);
			if (!IsEditable())
			{
				OnTextChanged(e);
			}
			if (Visible && this.DropDownOpened && !IsMouseInDropDown() && !FinishedEdit && !MessageHandled)
			{
				if (IsEditable() && SelectedItem != null)
					Text = SelectedItem.ToString();
				this.DropDownOpened = false;
				RowColEventArgs args = new RowColEventArgs(EditRow, EditCol);
				OwnerGrid.OnComboCloseUp(args);
				OwnerGrid.FinishEditing();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Caret state is saved after every key and mouse-up so the next navigation key can
			// compare against it.
			SaveCaretState(this);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			SaveCaretState(this);
		}
		/// <summary>
		/// With the grid's AutoSearch edit flag, a character not already handled by the base is
		/// consumed when the search matches an item.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.Handled)
				return;
			// AutoSearch support
			if (OwnerGrid.HasEditFlag(EditFlags.AutoSearch))
				e.Handled = HandleAutoSearch(e.KeyChar);
		}
		/// <summary>
		/// Each item gets the full drop-down width and the larger of the grid's default row height
		/// and its measured text height.
		/// </summary>
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			string text = Items[e.Index].ToString();

			Size size = Size.Ceiling(e.Graphics.MeasureString(text, Font));
			e.ItemWidth = DropDownWidth;
			e.ItemHeight = System.Math.Max(OwnerGrid.Rows.DefaultSize, size.Height);

			base.OnMeasureItem(e);
		}
		/// <summary>
		/// Paints an item in the cell's display style, or in the highlight style parented to it
		/// when selected. The image comes from the cell image map keyed by the item's value.
		/// Multi-column rows show every column with light gray separators in the list but only the
		/// display value in the edit portion, and the image goes in the first column only.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Keeps DropDownOpened in step with the real drop-down state on each paint.
			DropDownOpened = DroppedDown;
			if (e.Index < 0 || !OwnerGrid.IsCellValid(EditRow, EditCol))
				return;

			var style = OwnerGrid.GetSellaRexDisplay(EditRow, EditCol).nativeStyle;
			if ((e.State & DrawItemState.Selected) != 0)
				style = OwnerGrid.Core.GetSellaRex(SellaRexEnum.Highlight).SetParent(style, false);

			Brush backBrush = (Brush)style.GetAttribute("BackColor");

			e.Graphics.FillRectangle(backBrush, e.Bounds);
			// A transparent style background falls back to the system item background.
			if (backBrush is SolidBrush && ((SolidBrush)backBrush).Color == Color.Transparent)
				e.DrawBackground();

			object itemValue = this.GetItemValue(e.Index);
			Image image = null;
			IDictionary imageMap = OwnerGrid.Core.GetCellImageMap(EditRow, EditCol);
			if (imageMap != null && itemValue != null && itemValue != DBNull.Value)
				image = (Image)imageMap[itemValue];

			IC1MultiColumnDictionary multiColumn = ValueMap as IC1MultiColumnDictionary;

			Graphics graphics = e.Graphics;
			Rectangle rect = e.Bounds;
			if (multiColumn != null)
			{
				if ((e.State & DrawItemState.ComboBoxEdit) != 0)
				{
					string display = multiColumn.GetDisplayValue(itemValue);
					style.Paint(e.Graphics, rect, display, image);
				}
				else
				{
					string[] columns = ((MultiColumnItem)Items[e.Index]).GetColumns();
					for (int col = 0; col < columns.Length; col++)
					{
						// Example with ColumnWidths {40,60} and row X at 0: the first column
						// paints at 2 with width 40, a separator is drawn at 42, and the second
						// column paints at 44 with width 60.
						if (col > 0)
							graphics.DrawLine(Pens.LightGray, rect.X, rect.Top, rect.X, rect.Bottom);
						rect.X += 2;
						rect.Width = ColumnWidths[col];
						style.Paint(graphics, rect, columns[col], image);
						rect.X += rect.Width;
						image = null;
					}
				}
			}
			else
			{
				// List rows are indented 2 pixels; the edit portion uses the full rectangle.
				if ((e.State & DrawItemState.ComboBoxEdit) == 0)
				{
					rect.X += 2;
					rect.Width -= 2;
				}
				style.Paint(e.Graphics, rect, Items[e.Index].ToString(), image);
			}

			if ((e.State & DrawItemState.Focus) != 0)
				System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);				
			base.OnDrawItem(e);
		}

		/// <summary>
		/// Reports a pending close-up, then cancels editing instead of the normal leave when a
		/// non-editable list has no selection and no initialization is running.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			if (this.DropDownOpened)
			{
				DropDownOpened = false;
				RowColEventArgs args = new RowColEventArgs(EditRow, EditCol);
				OwnerGrid.OnComboCloseUp(args);
			}

			if (!IsEditable() && SelectedIndex < 0 && InitDepth == 0)
			{
				OwnerGrid.FinishEditing(true);	// try to cancel editing
			}
			else
				base.OnLeave(e);
		}

		/// <summary>
		/// Every key is treated as input so navigation keys reach OnKeyDown instead of being taken
		/// by the form.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		/// <summary>
		/// After default handling, stores the result of message 641 and, when the list box asks for
		/// colors, moves a drop-down that would pass the right edge of the primary screen's working
		/// area.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			switch (m.Msg)
			{
				case 641:
					MessageHandled = !m.Result.Equals(IntPtr.Zero);
					break;

				// Take into account the DropDown lists wider than the first column.
				case 308:	//  WM_CTLCOLORLISTBOX
					// check if the grid is on primary screen
					if (Screen.FromControl(this).Equals(Screen.PrimaryScreen))
					{
						Rectangle screenRect = Screen.PrimaryScreen.WorkingArea;

						// get location in the screen coords
						Point controlLocation = PointToScreen(Point.Empty);

						// check if the dropdown is beyond the right border of the screen
						if ((controlLocation.X + DropDownWidth) > screenRect.Width)
						{
							// shift the dropdown window to conform the screen
							Util.GridControlHelper.LayoutRect rect = new Util.GridControlHelper.LayoutRect();
							Util.GridControlHelper.GetWindowRect(m.LParam, ref rect);
							// Example: working area 1920 wide, DropDownWidth 300, control at X
							// 1800; 1800 + 300 > 1920, so the list moves to left 1620 and keeps
							// its top and size.
							rect.left = screenRect.Width - DropDownWidth;
							Util.GridControlHelper.SetWindowPos(m.LParam, IntPtr.Zero, rect.left, rect.top, 0, 0,
								1);	// SWP_NOSIZE
						}
					}
					break;
			}          

		}		
		/// <summary>
		/// DropDown style completes the text from the list, DropDownList style searches
		/// incrementally, and Simple style is not searched.
		/// </summary>
		private bool HandleAutoSearch(char keyChar)
		{
			if (OwnerGrid.HasEditFlag(EditFlags.AutoSearch))
			{
				switch (DropDownStyle)
				{
					case ComboBoxStyle.DropDown:
						return AutoCompleteText(keyChar);
					case ComboBoxStyle.DropDownList:
						return SearchDropDownList(keyChar);
				}
			}
			return false;
		}
		/// <summary>
		/// Builds a prefix from the text before the caret plus the typed character (the whole
		/// current text on legacy runtimes), selects the first item starting with it and selects
		/// the completed rest. Example: items "Apple" and "Apricot", text "A" with caret at 1,
		/// typing 'p' gives "Ap", selects "Apple" and highlights "ple". Characters below 32 are
		/// left to the base.
		/// </summary>
		private bool AutoCompleteText(char keyChar)
		{
			if (keyChar < 32)
				return false;

			string text = Text;
			if (!isLegacyRuntime)
				text = text.Substring(0, SelectionStart) + keyChar;

			if (text.Length == 0)
				text = keyChar.ToString();
			int index = FindString(text);
			if (index < 0)
				return false;

			SelectedIndex = index;
			Select(text.Length, 32000);

			return true;
		}
		/// <summary>
		/// A failed search clears the buffer so the next key starts afresh.
		/// </summary>
		private bool SearchDropDownList(char keyChar)
		{
			if (this.IncrementalSearch(keyChar))
				return true;

			searchText = string.Empty;
			return false;
		}

		/// <summary>
		/// Appends the key to the shared buffer, cleared first if more than AutoSearchDelay seconds
		/// passed; ticks are 100 ns, hence seconds * 1000 * 10000. A multi-character prefix is
		/// searched from the current item so it can stay selected, then after it, then from the
		/// top. Example: items "Bear", "Bird", "Cat" with 0 selected: 'b' finds "Bird" after the
		/// current item; a quick 'i' gives "bi", which keeps "Bird".
		/// </summary>
		private bool IncrementalSearch(char keyChar)
		{
			if (keyChar < 32)
				return false;

			long now = DateTime.Now.Ticks;
			if (searchText.Length > 0)
			{
				long elapsed = now - lastSearchTicks;
				long delay = (long)(OwnerGrid.AutoSearchDelay * 1000.0 * 10000.0);
				if (elapsed > delay)
					searchText = string.Empty;
			}

			searchText += keyChar;
			lastSearchTicks = now;

			int found = -1;
			int selected = SelectedIndex;
			if (searchText.Length > 1 && selected > -1)
				found = FindString(searchText, selected - 1);
			if (found < 0 && selected > -1 && selected < Items.Count - 1)
				found = FindString(searchText, selected);
			if (found < 0)
				found = FindString(searchText);
			if (found < 0)
				return false;

			SelectedIndex = found;
			return true;
		}

		/// <summary>
		/// Rebuilds the list in priority order: the cell's combo list, else its data map, else the
		/// enum values of its data type; then measures column widths and sets DropDownWidth.
		/// </summary>
		private void PopulateItems()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			DropDownOpened = false;
			ValueMap = DisplayToKey = null;
			EnumType = null;
			Items.Clear();
			// if specified, set the options that are listed in the dropdown list
			string list = OwnerGrid.Core.GetCellComboList(EditRow, EditCol);
			// Entries are split on '|' and empty ones dropped; a leading '|' makes the combo
			// editable. Example: "|Red|Green" gives Red and Green in DropDown style, while
			// "Red|Green" stays DropDownList.
			if (list != null && list.Length > 0)
			{
				foreach (string item in list.Split('|'))
				{
					if (item.Length > 0)
						Items.Add(item);
				}
				if (list[0] == '|')
					DropDownStyle = ComboBoxStyle.DropDown;
			}

			// if not set, get the set of possible values for this column from the dictionary
			if (Items.Count == 0)
			{
				ValueMap = OwnerGrid.Core.GetCellDataMap(EditRow, EditCol);
				if (ValueMap != null)
				{
					DisplayToKey = new Hashtable(ValueMap.Count);

					IC1MultiColumnDictionary multiColumn = ValueMap as IC1MultiColumnDictionary;
					if (multiColumn != null)
					{
						foreach (object key in ValueMap.Keys)
						{
							object display = ValueMap[key];
							// Keys with a null display value are skipped; a later key with the
							// same display string replaces the earlier one in DisplayToKey.
							if (display != null)
							{
								DisplayToKey[multiColumn.GetDisplayValue(key)] = key;
								Items.Add(new MultiColumnItem(multiColumn, key));
							}
						}
					}
					else
					{
						foreach (object key in ValueMap.Keys)
						{
							object display = ValueMap[key];
							if (display != null)
							{
								DisplayToKey[display.ToString()] = key;
								Items.Add(display);
							}
						}
					}
				}
			}

			// if not set, get the set of possible values for this column from the enumerator type
			if (Items.Count == 0)
			{
				Type enumType = OwnerGrid.Core.GetCellDataType(EditRow, EditCol);
				if (enumType != null && enumType.IsEnum)
				{
					EnumType = enumType;
					foreach (object enumValue in Enum.GetValues(enumType))
					{
						Items.Add(enumValue);
					}
				}
			}

			// measure items width
			ArrayList widths = new ArrayList();
			widths.Add(0);
			Graphics graphics = CreateGraphics();
			try
			{
				// For multi-column rows each column's width is its widest text over all items;
				// otherwise one width for the widest item text.
				if (ValueMap != null && ValueMap is IC1MultiColumnDictionary)
				{
					for (int index = 0; (index < Items.Count) && (index < System.Int32.MaxValue); index++)
					{
						string[] columns = ((MultiColumnItem)Items[index]).GetColumns();
						for (int col = 0; col < columns.Length; col++)
						{
							Size size = Size.Ceiling(graphics.MeasureString(columns[col], Font));
							if (col >= widths.Count)	// new column
								widths.Add(0);		
							if (size.Width > (int)widths[col]) // save width for longest item
								widths[col] = size.Width;
						}
					}
				}
				else
				{
					for (int index = 0; (index < Items.Count) && (index < System.Int32.MaxValue); index++)
					{
						object item = Items[index];
						Size size = Size.Ceiling(graphics.MeasureString(item.ToString(), Font));
						if (widths.Count == 0)	// impossible
							widths.Add(0);
						if (size.Width > (int)widths[0])
							widths[0] = size.Width;
					}
				}
			}
			finally
			{
				if (graphics != null)
					((IDisposable)graphics).Dispose();
			}

			ColumnWidths = (int[])widths.ToArray(typeof(int));

			// get width required to include images (images are painted in first column)
			IDictionary imageMap = OwnerGrid.Core.GetCellImageMap(EditRow, EditCol);
			if (imageMap != null)
			{
				int imageWidth = 0;
				// Takes the widest image plus 2 pixels; if a map value is not an Image the cast
				// throws and the width found so far is kept.
				try
				{
					foreach (Image image in imageMap.Values)
						imageWidth = System.Math.Max(imageWidth, image.Width + 2);
				}
				catch {}
				ColumnWidths[0] += imageWidth;
			}

			// measure total width
			int totalWidth = 0;
			// Each column adds 2 pixels of padding, plus a scrollbar width when the items exceed
			// MaxDropDownItems. Example: widths {40,60} with 12 items and MaxDropDownItems 8 give
			// 42 + 62 + scrollbar width.
			for (int col = 0; col < ColumnWidths.Length; col++)
				totalWidth += ColumnWidths[col] + 2;
			if (Items.Count > MaxDropDownItems)
				totalWidth += SystemInformation.VerticalScrollBarWidth;
			DropDownWidth = totalWidth;
		}
		/// <summary>
		/// Converts a list index to the cell value: no selection gives GetDisplayText's result, an
		/// enum item returns itself, a mapped item returns its key from DisplayToKey (null if the
		/// text is absent), and other items return their text.
		/// </summary>
		private object GetItemValue(int index)
		{
			if (index < 0)
				return GetDisplayText();
			object item = Items[index];
			if (EnumType != null && item.GetType() == EnumType)
				return item;
			string text = item.ToString();
			if (DisplayToKey != null)
				return DisplayToKey[text];
			return text;
		}

		/// <summary>
		/// On non-legacy runtimes, for the message handled here WParam plus current modifiers is
		/// read as a key; Tab, Return and Escape are sent to OnKeyDown and reported handled before
		/// the form can use them.
		/// </summary>
		public override bool PreProcessMessage(ref Message msg)
		{
			if (isLegacyRuntime)
				return false;
			switch (msg.Msg)
			{
				case 0x100:
					KeyEventArgs keyArgs = new KeyEventArgs((Keys)(int)msg.WParam | ModifierKeys);
					switch (keyArgs.KeyCode)
					{
						case Keys.Tab:
						case Keys.Return:
						case Keys.Escape:
							OnKeyDown(keyArgs);
							return true;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// List entry for a multi-column map: holds the key and its column strings, and ToString
		/// returns the display value so FindString and selection text use it.
		/// </summary>
		private class MultiColumnItem
		{
			private IC1MultiColumnDictionary dictionary;
			private object key;
			private string[] columns;
			public MultiColumnItem(IC1MultiColumnDictionary dictionary, object key)
			{
				this.dictionary = dictionary;
				this.key = key;
				// MultiColumnDictionary splits the row itself; other implementations are read as
				// tab-separated text stored under the key.
				if (dictionary is MultiColumnDictionary)
					columns = ((MultiColumnDictionary)dictionary).SplitRowValues(key);
				else
					columns = ((string)dictionary[key]).Split('\t');
			}

			public override string ToString()
			{
				return dictionary.GetDisplayValue(key);
			}

			[System.Runtime.CompilerServices.SpecialName]
			public string[] GetColumns()
			{
				return columns;
			}
		}
	}

	/// <summary>
	/// Date-time picker used as a grid cell editor; it reports drop-down and close-up to the grid
	/// and finishes the edit on Tab, Return or closing the calendar.
	/// </summary>
	internal class GridDateTimeEditor : DateTimePicker, IC1EmbeddedEditor
	{
		internal BrateTraBase OwnerGrid;
		internal int EditRow; 
		internal int EditCol; 
		/// <summary>
		/// Cell date at initialization, MinValue when the cell held no date; OnCloseUp compares
		/// against it to decide whether closing cancels the edit.
		/// </summary>
		internal DateTime InitialValue;
		/// <summary>
		/// Shared map from one-letter standard format names to current-culture patterns, built by
		/// the first editor constructed.
		/// </summary>
		internal static Hashtable FormatAliases;

		internal GridDateTimeEditor(BrateTraBase grid)
		{
			OwnerGrid = grid;
			EditRow = EditCol = -1;
			if (FormatAliases != null)
				return;
			FormatAliases = new Hashtable();
			DateTimeFormatInfo formatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
			FormatAliases.Add("d", formatInfo.ShortDatePattern);
			FormatAliases.Add("D", formatInfo.LongDatePattern);
			FormatAliases.Add("t", formatInfo.ShortTimePattern);
			FormatAliases.Add("T", formatInfo.LongTimePattern);
			FormatAliases.Add("f", formatInfo.LongDatePattern + " " + formatInfo.ShortTimePattern);
			FormatAliases.Add("F", formatInfo.FullDateTimePattern);
			FormatAliases.Add("g", formatInfo.ShortDatePattern + " " + formatInfo.ShortTimePattern);
			FormatAliases.Add("G", formatInfo.ShortDatePattern + " " + formatInfo.LongTimePattern);
			FormatAliases.Add("M", formatInfo.MonthDayPattern);
			FormatAliases.Add("R", formatInfo.RFC1123Pattern);
			FormatAliases.Add("s", formatInfo.SortableDateTimePattern);
			FormatAliases.Add("u", formatInfo.UniversalSortableDateTimePattern);
			FormatAliases.Add("U", formatInfo.FullDateTimePattern);
		}

		/// <summary>
		/// Sets calendar title colors from the highlight style and font and colors from the
		/// attributes. Without a Format attribute the picker uses Short; a one-letter alias is
		/// expanded to a custom pattern, and a pattern equal to the culture's short or long time
		/// pattern switches to up-down spinning. Example: "t" becomes ShortTimePattern, so
		/// ShowUpDown is true.
		/// </summary>
		void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary attributes)
		{
			EditRow = OwnerGrid.EditState.editRow;
			EditCol = OwnerGrid.EditState.editCol;
			ShowUpDown = false;
			SellaRex highlight = OwnerGrid.Styles.Highlight;
			CalendarTitleBackColor = Color.FromArgb(255, highlight.BackColor);
			CalendarTitleForeColor = Color.FromArgb(255, highlight.ForeColor);
			Font = (Font)C1EmbeddedEditor.GetAttribute(attributes, "Font", Parent.Font);
			CalendarMonthBackground = (Color)C1EmbeddedEditor.GetAttribute(attributes, "BackColor", Parent.BackColor);
			CalendarForeColor = (Color)C1EmbeddedEditor.GetAttribute(attributes, "ForeColor", Parent.ForeColor);
			CalendarFont = Font;
			CalendarTrailingForeColor = CalendarForeColor;
			Format = DateTimePickerFormat.Short;
			string format = (string)C1EmbeddedEditor.GetAttribute(attributes, "Format", null);
			if (format != null)
			{
				if (FormatAliases.ContainsKey(format))
					format = (string)FormatAliases[format];
				Format = DateTimePickerFormat.Custom;
				CustomFormat = format;
				DateTimeFormatInfo formatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
				if (format == formatInfo.ShortTimePattern || format == formatInfo.LongTimePattern)
					ShowUpDown = true;
			}
			// The check box is hidden while Value is assigned and then restored to its earlier
			// setting.
			bool showCheckBox = ShowCheckBox;
			ShowCheckBox = false;
			InitialValue = DateTime.MinValue;
			// Dates outside MinDate..MaxDate are clamped before assignment; a non-date value shows
			// today but leaves InitialValue at MinValue.
			if (value is DateTime)
			{
				DateTime date = (DateTime)value;
				if (date < MinDate)
					date = MinDate;
				if (date > MaxDate)
					date = MaxDate;
				Value = date;
				InitialValue = Value;
			}
			else
				Value = DateTime.Today;
			ShowCheckBox = showCheckBox;
		}
		/// <summary>
		/// Returns null when the check box is shown and unchecked; while focused it sends Right
		/// then Left keystrokes before reading Value, ignoring any SendKeys failure.
		/// </summary>
		object IC1EmbeddedEditor.NormeRelGetValue()
		{
			if (ShowCheckBox && !Checked)
				return null;
			if (Focused)
			{
				try
				{
					SendKeys.SendWait("{right}{left}");
				}
				catch {}
			}
			return Value;
		}
		bool IC1EmbeddedEditor.NormeRelValueIsValid()
		{
			return true;
		}
		/// <summary>
		/// Same placement as the combo editor: grow by 2 pixels, skip if unchanged, park off-screen
		/// on an empty rectangle or a failure.
		/// </summary>
		void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle bounds)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				bounds.Inflate(2, 2);				// account for current border and focus rectangle
				if (Bounds == bounds)	// do nothing if you already have the right bounds
					return;
				if (bounds.Width > 0 && bounds.Height > 0)
				{
					try
					{
						Bounds = bounds;
						return;
					}
					catch
					{
					}
				}
			}
			Bounds = new Rectangle(-32000, -32000, 10, 10);
		}
		bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			return HandleEditKey(this, e);
		}
		string IC1EmbeddedEditor.NormeRelFormat(object value, string format)
		{
			return value.ToString();
		}
		UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}
		
		// handle keys for datetimepicker editor: returns if finish editing because of the key
		internal static bool HandleEditKey(DateTimePicker picker, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.Return:
					picker.ShowUpDown = !picker.ShowUpDown;
					picker.ShowUpDown = !picker.ShowUpDown;
					return true;
				case Keys.Escape:
					e.Handled = true;
					return true;
				default:
					return false;
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}
		/// <summary>
		/// Tab and Return try to finish editing and, when the grid accepts, let its key handler
		/// move on as for Enter; neither reaches the base picker.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Tab:
					if (OwnerGrid.FinishEditing())
					{
						OwnerGrid.KeyHandler.HandleEnterKey(e);
					}
					return;
				case Keys.Return:
					if (OwnerGrid.FinishEditing())
						OwnerGrid.KeyHandler.HandleEnterKey(e);
					return;
			}
			base.OnKeyDown(e);
		}
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			OwnerGrid.OnComboDropDown(new RowColEventArgs(EditRow, EditCol));
		}
		/// <summary>
		/// Reports close-up, then, unless the left button is down inside the picker, finishes
		/// editing, cancelling when the value equals InitialValue, and gives focus back to the grid
		/// if editing ended.
		/// </summary>
		protected override void OnCloseUp(EventArgs e)
		{
			base.OnCloseUp(e);
			OwnerGrid.OnComboCloseUp(new RowColEventArgs(EditRow, EditCol));

			// If the user closes the month-calendar by clicking outside, then finish editing, and only
			// cancel editing if the value hasn't changed.
			// Click inside the control.
			if ((MouseButtons & MouseButtons.Left) != 0)
			{
				Point p = PointToClient(Control.MousePosition);
				if (ClientRectangle.Contains(p))
					return;
			}
			// Losing focus.
			bool unchanged = (Value == InitialValue);
			bool finished = OwnerGrid.FinishEditing(unchanged);
			if (finished)
				OwnerGrid.Focus();
		}
	}
}
