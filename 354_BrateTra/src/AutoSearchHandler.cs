using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.BrateTra;

/// <summary>
/// Keyboard handling for one grid: moves, clipboard keys, starting edits and type-ahead search. It
/// owns SearchTimer and disposes it.
/// </summary>
internal class AutoSearchHandler : IDisposable
{
	#region ** fields

	private bool _disposed;
	internal BrateTraBase Grid;
	internal Grid2 SharedHelper;

	// auto search
	internal AutoSearchEnum SearchMode;
	internal double DelaySeconds;
	internal Timer SearchTimer;

	// enter action
	internal KeyActionEnum EnterAction;

	// tab action
	internal KeyActionEnum TabAction;

	// auto search string
	internal string SearchText;

	// default delay
	internal const double DefaultDelay = 1.0;

	/// <summary>
	/// Set only while SendKeys re-sends Tab. The nested key event sees it and sends nothing, so the
	/// Tab cannot loop.
	/// </summary>
	bool _processK;

	// WM_CHAR
	private const int WM_CHAR = 0x0102;

	#endregion

	#region ** initialization

	internal AutoSearchHandler(BrateTraBase c1fgb)
	{
		Grid = c1fgb;
		SharedHelper = c1fgb._layout;

		// initialize members
		SearchTimer = new Timer();
		SearchTimer.Tick += new EventHandler(OnSearchTick);
		EnterAction = KeyActionEnum.MoveDown;
		TabAction = KeyActionEnum.None;
		SearchText = string.Empty;
		// Set through the property so the timer interval is applied. This needs SearchTimer to
		// exist already.
		this.AutoSearchDelay = DefaultDelay;

		// apply defaults
		ResetAutoSearch();
	}

	~AutoSearchHandler()
	{
		Dispose(false);
	}

	/// <summary>Releases all resources used by the <see cref="AutoSearchHandler"/>.</summary>
	/// <remarks>
	/// The <see cref="Dispose()"/> method leaves the <see cref="AutoSearchHandler"/> in an unusable state. After
	/// calling <see cref="Dispose()"/>, you must release all references to the
	/// <see cref="AutoSearchHandler"/> so the garbage collector can reclaim the memory that the
	/// <see cref="AutoSearchHandler"/> was occupying.
	/// </remarks>
	public void Dispose()
	{
		// Dispose of the object and suppress finalization &mdash; you do
		// not want the garbage collector to have to call Finalize.
		Dispose(true);
		System.GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Disposes of the <see cref="AutoSearchHandler"/>.
	/// </summary>
	/// <param name="disposing">
	/// Indicates whether this method is being called by the <see cref="Dispose()"/> method.
	/// </param>
	/// <remarks>
	/// When <paramref name="disposing"/> is <b>true</b>, the search timer is disposed. When
	/// <paramref name="disposing"/> is <b>false</b>, the method was called
	/// by the garbage collector from within a Finalize method and disposal
	/// methods may not be called for contained objects.
	/// </remarks>
	protected virtual void Dispose(bool disposing)
	{
		// Quit if the object has already been disposed.
		if (_disposed) {
			// Repeated calls do nothing.
			return;
		}

		// Dispose of sub objects.
		if (disposing) {
			if (SearchTimer != null) {
				SearchTimer.Dispose();
			}
		}
		_disposed = true;
	}

	#endregion

	#region ** object model

	internal AutoSearchEnum AutoSearch
	{
		get { return SearchMode; }
		set {
			// Changing the mode drops any accumulated text. Setting the same mode keeps it.
			if (value != SearchMode) {
				SearchMode = value;
				ResetAutoSearch();
			}
		}
	}

	internal double AutoSearchDelay
	{
		get { return DelaySeconds; }
		set {
			if (value <= 0)
				throw new ArgumentOutOfRangeException(C1.Win.BrateTra.RuntimeStrings.Errors.AutoSearchDelayMustBePositive);
			DelaySeconds = Math.Max(0, value);
			// The interval is in milliseconds: 1.0 gives 1000 and 0.25 gives 250.
			SearchTimer.Interval = (int)(DelaySeconds * 1000.0);
		}
	}

	#endregion

	#region ** query

	// returns true if the key(s) can cause an EndEdit(false) action.
	internal bool WantsKey(Keys k)
	{
		bool alt = (k & Keys.Alt) != 0;
		bool ctrl = (k & Keys.Control) != 0;
		bool shift = (k & Keys.Shift) != 0;
		// Modifiers are stripped so the switch compares key codes only.
		k = k & ~(Keys.Shift | Keys.Control | Keys.Alt);

		switch (k) {
			case Keys.PageUp:    // normally @ grid level
			case Keys.PageDown:  // normally @ grid level
			case Keys.Left:      // move cell or scroll horizontally
			case Keys.Up:        // move cell or scroll vertically
			case Keys.Right:
			case Keys.Down:
			case Keys.F2:        // start editing
			case Keys.F4:        // start editing/show combo-list
				return true;

			case Keys.Return: // Enter: can move vertically, or horizontally
				return EnterAction != KeyActionEnum.None;

			case Keys.Tab:
				// some conditions for not processing Tab appropriately,
				// escape from Tab processing
				if (alt | ctrl) {
					// Ctrl+Tab and Alt+Tab are left to the system.
					return false;
				}

				// if we're dealing with the MoveAcrossOut behavior, check for the cases
				// when cell should not process Tab
				if (TabAction == KeyActionEnum.MoveAcrossOut)	{
					// if the current cell is not grid cell, skip the handling
					if (Grid.Row < Grid.Rows.Fixed ||
						Grid.Col < Grid.Cols.Fixed) {
						return false;
					}

					// when the current cell is the first cell (Shift+Tab)
					// or the last cell (Tab), don't go any further
					if (shift ?
						(Grid.Row == Grid.Rows.FirstScrollable() && Grid.Col == Grid.Cols.FirstScrollable()) :
						(Grid.Row == Grid.Rows.LastScrollable() && Grid.Col == Grid.Cols.LastScrollable())) {
						return false;
					}
				}

				return TabAction != KeyActionEnum.None;

			default:
				return false;
		}
	}

	#endregion

	#region ** key processing

	internal bool HandleKeyDown(KeyEventArgs e)
	{
		// let the layout handle the key first
		if (SharedHelper.KeyFilter.HandleKeyDown(Grid, e)) return true;

		if (!Grid.IsReady()) return false;

		bool shift = (Control.ModifierKeys & Keys.Shift) != 0;
		bool ctrl = (Control.ModifierKeys & Keys.Control) != 0;
		bool alt = (Control.ModifierKeys & Keys.Alt) != 0;

		if (this.HandleCCUDShortcut(e.KeyCode, ctrl, shift)) return true;
		if (this.HandleEditingShortcut(e.KeyCode, alt, out bool retValue)) return retValue;
		// This comes before movement, so Down continues a search instead of moving while search
		// text exists.
		if (this.HandleAutoSearch(e.KeyCode)) return true;
		if (this.HandleEscapeKey(e.KeyCode)) return true;

		MoveCursorEnum action = this.DetermineCursorAction(e.KeyCode, ctrl, shift, alt);
		if (action == MoveCursorEnum.None)
		{
			this.HandleShortcutKey(e.KeyCode, e.Shift);
			// Non-movement keys, F3 included, are reported as not handled.
			return false;
		}
		// Any cursor move ends the type-ahead search.
		this.ResetAutoSearch();
		// Shift + Tab moves backwards and must not extend the selection
		bool extend = shift && Grid._selHandler.CanExtendSelection() && e.KeyCode != Keys.Tab;
		// In MultiRange, a plain move drops the existing ranges. Ctrl keeps them.
		if (Grid.SelectionMode == SelectionModeEnum.MultiRange && !extend && !ctrl)
			Grid._selHandler.UnselectData();

		Grid.MoveSelection(action, extend);

		// With PreserveEditMode, editing resumes in the new cell.
		return (Grid.PreserveEditMode && Grid._cs.IsEditing) ? this.TypeIntoEditor('\r') : true;
	}

	// handle copy paste
	private bool HandleCCUDShortcut(Keys k, bool ctrl, bool shift)
	{
		if (Grid.AutoClipboard)
		{
			if (ctrl)
			{
				if (k == Keys.C || k == Keys.Insert)
				{
					Grid.Copy();
					return true;
				}
			}
			if ((ctrl && k == Keys.X) || (shift && k == Keys.Delete))
			{
				Grid.Cut();
				return true;
			}
			if ((ctrl && k == Keys.V) || (shift && k == Keys.Insert))
			{
				// Paste is consumed even when editing is not allowed.
				if (Grid.AllowEditing)
					Grid.Paste();
				return true;
			}
			if (!ctrl && !shift && k == Keys.Delete)
			{
				CellRange r = Grid.Selection;
				// Delete clears only when the top-left cell has no check box. The key is consumed
				// either way.
				if (Grid.AllowEditing && r.IsValid && Grid.GetCellCheck(r.TopRow, r.LeftCol) == CheckEnum.None)
					Grid.Selection.Clear();
				return true;
			}
		}
		return false;
	}

	// handle shortcuts causing editing (F2, F4, Alt + Down)
	private bool HandleEditingShortcut(Keys k, bool alt, out bool retValue)
	{
		if (k == Keys.F2)
		{
			retValue = TypeIntoEditor('\n');
			return true;
		}
		// F4 counts only with no modifiers. Alt+Down opens only list and date editors and
		// otherwise falls through to movement.
		if (((Control.ModifierKeys == Keys.None) && (k == Keys.F4)) ||
			(alt && k == Keys.Down))
		{
			int r = Grid.Row;
			int c = Grid.Col;
			CellEditorKind et = Grid._editorInfo.GetEditorKind(r, c);
			if (et == CellEditorKind.ComboList || et == CellEditorKind.DropDown || et == CellEditorKind.DateTimePicker)
			{
				retValue = TypeIntoEditor('\n');
				return true;
			}
		}

		// key processed by the IME
		if (k == Keys.ProcessKey)
		{
			// there's no active editor, start editing as usual
			if (Grid.Editor == null)
			{
				// A negative GetKeyState means the key is down. The IME hides the real key, so
				// space is passed through and anything else just opens the editor.
				bool space = C1.Util.Win.Win32.GetKeyState((int)Keys.Space) < 0;
				TypeIntoEditor(space ? ' ' : '\r');
			}
			retValue = true;
			return true;
		}
		retValue = false;
		return false;
	}

	// handles Down = continue auto search
	private bool HandleAutoSearch(Keys key)
	{
		if ((key == Keys.Down) && this.HasSearchText() && this.ProcessSearchChar('\0'))
		{
			return true;
		}
		return false;
	}

	//Esc cancels row's modification if data is bound
	private bool HandleEscapeKey(Keys k)
	{
		if (k == Keys.Escape && Grid.DataSource != null)
		{
			if (Grid.Row > -1)
			{
				IEditableObject iEditableObject = Grid.Rows[Grid.Row].DataSource as IEditableObject;
				if (iEditableObject != null)
				{
					iEditableObject.CancelEdit();
					Grid.Invalidate(Grid.Row, -1);
					return true;
				}
			}
		}

		return false;
	}

	private MoveCursorEnum DetermineCursorAction(Keys k, bool ctrl, bool shift, bool alt)
	{
		MoveCursorEnum action = MoveCursorEnum.None;
		switch (k)
		{
			case Keys.Tab:
				action = this.DetermineMoveKindForTab(ctrl, shift, alt);
				break;
			case Keys.Down:
				action = ctrl ? MoveCursorEnum.Bottom : MoveCursorEnum.CellDown;
				break;
			case Keys.Next:
				action = MoveCursorEnum.PageDown;
				break;
			case Keys.Up:
				action = ctrl ? MoveCursorEnum.Top : MoveCursorEnum.CellUp;
				break;
			case Keys.Prior:
				action = MoveCursorEnum.PageUp;
				break;
			case Keys.Right:
				if (((C1.Win.BrateTra.Util.BaseControls.ScrollableControl)Grid).IsRightToLeft)
					action = ctrl ? MoveCursorEnum.Home : MoveCursorEnum.CellLeft;
				else
					action = ctrl ? MoveCursorEnum.End : MoveCursorEnum.CellRight;
				break;
			case Keys.Left:
				if (((C1.Win.BrateTra.Util.BaseControls.ScrollableControl)Grid).IsRightToLeft)
					action = ctrl ? MoveCursorEnum.End : MoveCursorEnum.CellRight;
				else
					action = ctrl ? MoveCursorEnum.Home : MoveCursorEnum.CellLeft;
				break;
			case Keys.Home:
				action = ctrl ? MoveCursorEnum.Top : MoveCursorEnum.Home;
				break;
			case Keys.End:
				action = ctrl ? MoveCursorEnum.Bottom : MoveCursorEnum.End;
				break;
		} //switch

		return action;
	}

	private MoveCursorEnum DetermineMoveKindForTab(bool ctrl, bool shift, bool alt)
	{
		MoveCursorEnum action = MoveCursorEnum.None;
		switch (TabAction)
		{
			case KeyActionEnum.None:
				if (Grid.Focused && Application.MessageLoop &&
					!alt && !ctrl && !_processK)
				{
					// causes the focus to be moved by .NET framework
					_processK = true;

					// Sends Tab synchronously so the framework moves focus to the next control.
					SendKeys.SendWait("{tab}");
					_processK = false;
				}
				// leave it to the .NET to select the next/previous control when None
				break;
			case KeyActionEnum.MoveDown:
				action = shift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown;
				break;
			case KeyActionEnum.MoveAcross:
				action = shift ? MoveCursorEnum.CellPrevious : MoveCursorEnum.CellNext;
				break;
			case KeyActionEnum.MoveAcrossOut:
				// when the current cell is the first cell (Shift+Tab)
				// or the last cell (Tab), leave the grid
				if (shift ?
					(Grid.Row == Grid.Rows.FirstScrollable() && Grid.Col == Grid.Cols.FirstScrollable()) :
					(Grid.Row == Grid.Rows.LastScrollable() && Grid.Col == Grid.Cols.LastScrollable()))
					goto case KeyActionEnum.None;
				goto case KeyActionEnum.MoveAcross;
		}
		return action;
	}

	#endregion

	#region ** key processing: key

	// F3 finds the next (Shift+F3 the previous) cell matching the search expression
	private void HandleShortcutKey(Keys k, bool isShiftPressed)
	{
		if (k == Keys.F3)
		{
			if (Grid._autoSearchExp != null)
			{
				int sr = Grid.Row, sc = Grid.Col;
				int cr = sr, cc = sc;
				int n = (Grid.Rows.Count - Grid.Rows.Fixed) * (Grid.Cols.Count - Grid.Cols.Fixed);
				// From outside the scrollable cells, the walk begins at the wrap point and tests each cell once.
				if (sr < Grid.Rows.Fixed || sc < Grid.Cols.Fixed)
				{
					cr = isShiftPressed ? Grid.Rows.Fixed : Grid.Rows.Count - 1;
					cc = isShiftPressed ? Grid.Cols.Fixed : Grid.Cols.Count - 1;
				}
				// Walks the cells in row order from the current cell and wraps between the last
				// cell and (Rows.Fixed, Cols.Fixed), so fixed cells are never visited. It stops on
				// returning to the start cell, which is never tested. For example, with 5 columns
				// and 1 fixed, the cell after (2,4) is (3,1).
				do
				{
					if (!isShiftPressed)
					{
						if (cc == Grid.Cols.Count - 1 && cr == Grid.Rows.Count - 1)
						{
							cr = Grid.Rows.Fixed;
							cc = Grid.Cols.Fixed;
						}
						else if (cc == Grid.Cols.Count - 1)
						{
							cr++;
							cc = Grid.Cols.Fixed;
						}
						else
							cc = cc + 1;
					}
					else
					{
						if (cc == Grid.Cols.Fixed && cr == Grid.Rows.Fixed)
						{
							cr = Grid.Rows.Count - 1;
							cc = Grid.Cols.Count - 1;
						}
						else if (cc == Grid.Cols.Fixed)
						{
							cr--;
							cc = Grid.Cols.Count - 1;
						}
						else
							cc--;
					}
					if ((cc == sc && cr == sr) || n-- <= 0)
						break;
					string dd = Grid.GetDataDisplay(cr, cc);
					if (Grid._getCellMatchList(dd, cr, cc).Count > 0)
					{
						Grid.Row = cr;
						Grid.Col = cc;
						Grid.ShowCell(cr, cc);
						break;
					}
				}
				while (cc != sc || cr != sr);
			}
		}
	}

	internal bool HandleKeyPress(KeyPressEventArgs e)
	{
		if (!Grid.IsReady()) return false;

		// Escape in KeyPress only clears the search text.
		if (e.KeyChar == 27) // Escape
		{
			ResetAutoSearch();
			return true;
		}

		// handle the auto search
		if (this.ProcessSearchChar(e.KeyChar)) return true;

		// handle the editing triggered by typing a character
		if (this.TypeIntoEditor(e.KeyChar)) return true;

		// handle enter key
		if (e.KeyChar == '\r')
		{ // enter
			switch (EnterAction)
			{
				case KeyActionEnum.MoveDown :
					Grid.MoveSelection(MoveCursorEnum.CellDown, false);
					return true;
				case KeyActionEnum.MoveAcross :
				case KeyActionEnum.MoveAcrossOut :
					Grid.MoveSelection(MoveCursorEnum.CellNext, false);
					return true;
			} //switch
		}
		return false;
	}

	// passes the character to the active editor, or starts editing the current cell;
	// returns true if the character was consumed
	internal bool TypeIntoEditor(char ch)
	{
		// control characters other than enter don't start editing
		if (ch < ' ' && ch != '\r' && ch != '\n')
			return false;

		// ideographic space is not regarded as an editing input key
		if (ch == 0x3000)
			return false;

		Control editor = Grid.Editor;
		if (editor != null)
		{
			if (ch != '\0')
			{
				GridEditorTextBox gettEditor = editor as GridEditorTextBox;
				if (gettEditor != null)
					gettEditor.SendKeyPress(WM_CHAR, ch);
				GridEditorComboBox gecbEditor = editor as GridEditorComboBox;
				if (gecbEditor != null)
					gecbEditor.SendKeyPress(WM_CHAR, ch);
				// Other editors get the character appended to Text. Exceptions are ignored so that
				// keyboard handling continues.
				if (gettEditor == null && gecbEditor == null)
				{
					try
					{
						editor.Text = editor.Text + ch.ToString();
					}
					catch
					{
					}
				}
			}
			// With an editor open, the character is consumed even if it was not forwarded.
			return true;
		}

		if (!Grid.AllowEditing || !Grid.IsReady())
			return false;

		Point cell = Grid._selHandler.GetCurrentCell();
		if (cell.X < 0 || cell.Y < 0)
			return false;
		// The current column and row must both allow editing and be visible.
		if (!Grid.Cols[cell.X].AllowEditing || !Grid.Rows[cell.Y].AllowEditing)
			return false;
		if (!Grid.Cols[cell.X].IsVisible || !Grid.Rows[cell.Y].IsVisible)
			return false;

		ResetAutoSearch();
		Grid.StartEditing(cell.Y, cell.X, ch, false);
		return true;
	}

	// handles enter in editor
	internal void HandleEnterKey(KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			switch (EnterAction)
			{
				case KeyActionEnum.MoveDown:
					// Inside the editor, Shift reverses the Enter direction.
					Grid.MoveSelection(e.Shift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown, false);
					break;
				case KeyActionEnum.MoveAcross:
				case KeyActionEnum.MoveAcrossOut:
					Grid.MoveSelection(e.Shift ? MoveCursorEnum.CellPrevious : MoveCursorEnum.CellNext, false);
					break;
			} //switch
		}
		else
			this.HandleKeyDown(e);
	}

	#endregion

	#region ** auto search

	internal bool ProcessSearchChar(char ch)
	{
		// determine current cell
		Point cell;
		cell = Grid._selHandler.GetCurrentCell();

		// Characters 1 to 31 end the search and are not consumed. '\0' is the Down-continuation
		// marker and passes.
		if (AutoSearch == AutoSearchEnum.None || (ch > '\0' && ch < ' '))
		{
			this.ResetAutoSearch();
			return false;
		}

		// a space typed before any search text is left to the editor
		if (ch == ' ' && !this.HasSearchText() && Grid.AllowEditing && Grid._cs.GetEditorKind(cell.Y, cell.X) == CellEditorKind.TextBox)
		{
			return false;
		}

		if (!this.HasSearchText() && ch > ' ')
		{
			this.ResetAutoSearch();
		}

		// Restarting the timer measures the delay from the last keystroke. OnSearchTick clears the
		// text once the delay passes with no typing.
		SearchTimer.Stop();
		SearchTimer.Start();

		if (ch > ' ' || (ch == ' ' && SearchText.Length > 0))
		{
			SearchText += ch.ToString();
		}

		int start = cell.Y;
		// A new one-character search or a Down continuation ('\0') starts below the current row,
		// so the current row is skipped. A longer prefix starts on the current row so it can still
		// match there. For example, on row 5, "a" starts at 6, then "ab" starts at 5.
		if (SearchText.Length == 1 || ch == '\0') start++;
		// FromTop restarts each typed character at the first scrollable row. Down still continues
		// below the current row.
		if (AutoSearch == AutoSearchEnum.FromTop && ch != '\0')
			start = Grid.Rows.Fixed;

		// search to the bottom and loop to top
		int r = Grid.FindRow(SearchText, start, cell.X, false, false, true, true);
		if (r >= 0)
		{
			Grid.Select(r, cell.X, true);
			return true;
		}

		// An unmatched space is not consumed, so HandleKeyPress passes it on to TypeIntoEditor.
		if (ch == ' ')
		{
			return false;
		}

		// otherwise start a new search with the last character
		// (do not reset accumulation on space)
		if (ch > ' ' && SearchText.Length > 1)
		{
			SearchText = string.Empty;
			return this.ProcessSearchChar(ch);
		}

		// reset
		this.ResetAutoSearch();

		// regard the key as autosearch key anyway
		return true;
	}

	internal bool HasSearchText()
	{
		return SearchText.Length > 0;
	}

	internal void ResetAutoSearch()
	{
		if ((SearchTimer.Enabled)) SearchTimer.Enabled = false;
		// Text is cleared and the current cell repainted only if there was text, and the selection
		// handler must exist.
		if (this.HasSearchText() && Grid._selHandler != null)
		{
			SearchText = string.Empty;
			Point cr = Grid._selHandler.GetCurrentCell();
			Grid._InvalidateCellInRowCol(cr);
		}
	}

	internal void OnSearchTick(object sender, EventArgs e)
	{
		this.ResetAutoSearch();
	}

	#endregion
}
