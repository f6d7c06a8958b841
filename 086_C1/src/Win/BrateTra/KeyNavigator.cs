/*
 * Turns keyboard input on the grid into clipboard commands, cursor moves, editor starts and an
 * incremental row search. ProcessKeyDown sees non-character keys first (merge hook, clipboard
 * shortcuts, F2/F4, IME, Escape, arrows and Tab), while ProcessKeyPress sees characters and tries
 * the search, then the editor, then the Enter action. The search state is SearchText plus
 * SearchTimer: each accepted character restarts the timer, and its tick calls ResetAutoSearch to
 * empty the text. TypeIntoEditor either forwards a character to an open editor or starts editing
 * the focused cell.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Contains properties and methods that handle the <see cref="BrateTra"/> autosearch functionality.
	/// </summary>
	internal class KeyNavigator
	{
		#region Fields

		/// <summary>
		/// Seconds, not milliseconds: SetSearchDelay multiplies by 1000, so 1 becomes a 1000 ms
		/// timer interval.
		/// </summary>
		internal const double DefaultSearchDelay = 1;

		internal BrateTraBase Grid;
		internal GridCore _gi;
		internal AutoSearchEnum AutoSearchMode;
		internal double SearchDelay;
		internal Timer SearchTimer;
		internal KeyActionEnum EnterKeyAction;
		internal KeyActionEnum TabKeyAction;
		internal string SearchText;
		/// <summary>
		/// Set while SendKeys.SendWait sends a Tab, so a Tab that comes back into ProcessKeyDown
		/// during that call is not sent again.
		/// </summary>
		bool _inTab;

		#endregion

		#region Ctor and Dtor
		
		internal KeyNavigator(BrateTraBase grid)
		{
			Grid = grid;
			_gi = grid.Core;
			// The timer must exist before SetSearchDelay below, which writes its Interval.
			SearchTimer = new Timer();
			SearchTimer.Tick += new EventHandler(OnSearchTimerTick);
			EnterKeyAction = KeyActionEnum.MoveDown;
			TabKeyAction = KeyActionEnum.None;
			SearchText = string.Empty;
			SetSearchDelay(DefaultSearchDelay);
			ResetAutoSearch();
		}
		internal void ReleaseTimer()
		{
			if (SearchTimer != null) SearchTimer.Dispose();
		}
		#endregion

		#region Properties
		internal AutoSearchEnum GetAutoSearchMode()
		{
			return AutoSearchMode;
		}
		internal void SetAutoSearchMode(AutoSearchEnum value)
		{
			// A mode change drops any pending search text so it is not reused under the new mode.
			if (value != AutoSearchMode) 
			{
				AutoSearchMode = value;
				ResetAutoSearch();
			}
		}
		internal double GetSearchDelay()
		{
			return SearchDelay;
		}
		internal void SetSearchDelay(double value)
		{
			// Zero or negative delays throw; the interval is truncated to whole milliseconds, e.g.
			// 1.5 gives 1500 and 0.0015 gives 1.
			if (value <= 0)
			{
                string msg = RuntimeStrings.Errors.AutoSearchDelayMustBePositive;
				throw new ArgumentOutOfRangeException(msg);
			}

			SearchDelay = Math.Max(0, value);
			SearchTimer.Interval = (int)(SearchDelay * 1000);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Strips Alt, Control and Shift, then says whether the grid claims the key. Enter is
		/// claimed only when EnterKeyAction is not None, and Tab with Alt or Ctrl never is.
		/// </summary>
		internal bool IsNavigationKey(Keys key)
		{
			bool alt = (key & Keys.Alt) != 0;
			bool ctrl = (key & Keys.Control) != 0;
			bool shift = (key & Keys.Shift) != 0;
			key &= ~(Keys.Alt | Keys.Control | Keys.Shift);

			switch (key)
			{
				case Keys.Enter:
					return EnterKeyAction != KeyActionEnum.None;
					
				case Keys.Tab:
					if (alt || ctrl) return false;
					// In MoveAcrossOut mode Tab is not claimed on a fixed cell or on the final
					// cell (first visible with Shift, last visible otherwise), so focus can leave
					// the grid.
					if (TabKeyAction == KeyActionEnum.MoveAcrossOut)
					{
						if (Grid.Row < Grid.Rows.Fixed || Grid.Col < Grid.Cols.Fixed)
							return false;
						bool finalCell = shift 
							? Grid.Row == Grid.Rows.FirstVisibleIndex() && Grid.Col == Grid.Cols.FirstVisibleIndex()
							: Grid.Row == Grid.Rows.LastVisibleIndex() && Grid.Col == Grid.Cols.LastVisibleIndex();
						if (finalCell) return false;
					}
					return TabKeyAction != KeyActionEnum.None;

				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.F2:
				case Keys.F4:
					return true;
			}
			return false;
		}
		/// <summary>
		/// Returns true when the key was handled. The merge handler gets the first chance, and
		/// modifiers are read from Control.ModifierKeys, the live keyboard state, rather than from
		/// e.
		/// </summary>
		internal bool ProcessKeyDown(KeyEventArgs e)
		{
			if (_gi.Merger.HandleKeyDown(Grid, e)) return true;
			if (!Grid.AcceptsKey()) return false;

			bool shift = (Control.ModifierKeys & Keys.Shift) != 0;
			bool ctrl = (Control.ModifierKeys & Keys.Control) != 0;
			bool alt = (Control.ModifierKeys & Keys.Alt) != 0;

			if (Grid.AutoClipboard)
			{
				// BrateTra does processing in autoclip mode:

				if (ctrl)
				{
					if (e.KeyCode == Keys.C || e.KeyCode == Keys.Insert)
					{
						Grid.Copy();
						return true;
					}
				}
				// && binds tighter than ||, so this is Ctrl+X or Shift+Delete.
				if (ctrl && e.KeyCode == Keys.X || shift && e.KeyCode == Keys.Delete)
				{
					// A grid that forbids editing copies without clearing.
					if (Grid.AllowEditing)
						Grid.Cut();
					else
						Grid.Copy();
					return true;
				}
				// Ctrl+V or Shift+Insert is consumed even when editing is off; it just pastes
				// nothing.
				if (ctrl && e.KeyCode == Keys.V || shift && e.KeyCode == Keys.Insert)
				{
					if (Grid.AllowEditing)
						Grid.Paste();
					return true;
				}
				if (!ctrl && !shift && e.KeyCode == Keys.Delete)
				{
					CellRange sel = Grid.Selection;

					// Content is cleared only when the selection's top-left cell has no check
					// state; the key is consumed either way.
					if (Grid.AllowEditing && sel.IsValid && 
						Grid.GetCellCheck(sel.TopRow, sel.LeftCol) == CheckEnum.None)
						Grid.Selection.Clear(ClearFlags.Content);
				
					return true;
				}
			}
			// F2 sends '\r', which opens the editor on the focused cell or forwards the character
			// to an editor already open.
			if (e.KeyCode == Keys.F2)
				return TypeIntoEditor('\r');
			
			// F4 with no modifiers, or Alt+Down, drops down only combo, drop-down-list and
			// autocomplete editors via '\n'; other styles leave the key unhandled.
			if (Control.ModifierKeys == 0 && e.KeyCode == Keys.F4 ||
				(alt && e.KeyCode == Keys.Down))
			{
				int r = Grid.Row;
				int c = Grid.Col;
				switch (Grid.EditHandler.GetEditStyle(r, c))
				{
					case CellEditorType.ComboBox:
					case CellEditorType.EditDropDownList:
					case CellEditorType.AutoComplete:
						return TypeIntoEditor('\n');
						
				}
				return false;
			}

			// IME key: when no editor is open, a pressed space (GetKeyState below zero) is typed
			// as ' ', otherwise editing starts with '\r'. The key is always consumed.
			if (e.KeyCode == Keys.ProcessKey)
			{
				if (Grid.Editor == null)
				{
					const int VK_SPACE = 32;
					bool IsChecked = (Util.GridControlHelper.GetKeyState(VK_SPACE) < 0);
					TypeIntoEditor(IsChecked ? ' ' : '\r');
				}
				return true;
			}
			
			// Down with pending search text finds the next match: character 0 adds nothing to the
			// text but moves the search start one row down.
			if (e.KeyCode == Keys.Down && HasSearchText() && AppendSearchChar('\0'))
			{
				return true;
			}

			// undo changes in edited row: Esc
			if (e.KeyCode == Keys.Escape && Grid.DataSource != null && Grid.Row > -1)
			{
				// Escape cancels pending changes on the row's data item when it supports
				// IEditableObject, then repaints the whole row (column -1).
				IEditableObject iDataSource = Grid.Rows[Grid.Row].DataSource as IEditableObject;
				if (iDataSource != null)
				{
					iDataSource.CancelEdit();
					Grid.Invalidate(Grid.Row, -1);
					return true;
				}
			}
			
			// Shift extends the selection only when range selection is allowed; Tab always clears
			// this.
			bool keepSel = shift && Grid.SelHandler.AllowsRangeSelection();
			MoveCursorEnum mce = MoveCursorEnum.None;

			switch (e.KeyCode)
			{
				case Keys.Tab:
				{
					keepSel = false;
					switch (TabKeyAction)
					{
						case KeyActionEnum.None:
							// With no Tab action the Tab is passed on to the form to move focus;
							// mce stays None, so the method returns false.
							if (Grid.Focused && Application.MessageLoop && !ctrl && !alt && !_inTab)
							{
								_inTab = true;
								SendKeys.SendWait(shift ? "+{tab}" : "{tab}");
								_inTab = false;
							}
							break;

						case KeyActionEnum.MoveDown:
							mce = shift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown;
							break;

						case KeyActionEnum.MoveAcross:
							mce = shift ? MoveCursorEnum.CellPrev : MoveCursorEnum.CellNext;
							break;

						case KeyActionEnum.MoveAcrossOut:
							bool finalCell = shift 
								? Grid.Row == Grid.Rows.FirstVisibleIndex() && Grid.Col == Grid.Cols.FirstVisibleIndex()
								: Grid.Row == Grid.Rows.LastVisibleIndex() && Grid.Col == Grid.Cols.LastVisibleIndex();
							// The cursor moves inside the grid until the final cell, and from
							// there the Tab is passed on to leave the grid.
							if (!finalCell)
							{
								mce = shift ? MoveCursorEnum.CellPrev : MoveCursorEnum.CellNext;
								break;
							}
							if (Grid.Focused && Application.MessageLoop && !ctrl && !alt && !_inTab)
							{
								_inTab = true;
								SendKeys.SendWait(shift ? "+{tab}" : "{tab}");
								_inTab = false;
							}
							break;
					}
					break;
				}
					
				case Keys.Down:
					mce = ctrl ? MoveCursorEnum.EndDown : MoveCursorEnum.CellDown;
					break;
	
				case Keys.Next:			// PageDown
					mce = MoveCursorEnum.PageDown;
					break;

				case Keys.Up:
					mce = ctrl ? MoveCursorEnum.HomeUp : MoveCursorEnum.CellUp;
					break;
				
				case Keys.Prior:		// PageUp
					mce = MoveCursorEnum.PageUp;
					break;

				case Keys.Right:
					// Right-to-left layout swaps the meaning of Left and Right.
					if (Grid.Rtl) mce = ctrl ? MoveCursorEnum.HomeLeft : MoveCursorEnum.CellLeft;
					else mce = ctrl ? MoveCursorEnum.EndRight : MoveCursorEnum.CellRight;
					break;
			
				case Keys.Left:
					if (Grid.Rtl) mce = ctrl ? MoveCursorEnum.EndRight : MoveCursorEnum.CellRight;
					else mce = ctrl ? MoveCursorEnum.HomeLeft : MoveCursorEnum.CellLeft;
					break;

				case Keys.Home:
					mce = ctrl ? MoveCursorEnum.HomeUp : MoveCursorEnum.HomeLeft;
					break;

				case Keys.End:
					mce = ctrl ? MoveCursorEnum.EndDown : MoveCursorEnum.EndRight;
					break;
			}

			if (mce != MoveCursorEnum.None)
			{
				// Any cursor move drops the pending search text first.
				ResetAutoSearch();
				Grid.MoveSelection(mce, keepSel);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Escape (27) only clears the search. Otherwise the search gets the character first, then
		/// the editor, and Enter moves the cursor only if neither used it, e.g. when the cell
		/// cannot be edited.
		/// </summary>
		internal bool ProcessKeyPress(KeyPressEventArgs e)
		{
			if (!Grid.AcceptsKey()) return false;

			if (e.KeyChar == 27)
			{
				ResetAutoSearch();
				return true;
			}

			if (AppendSearchChar(e.KeyChar))
				return true;
			if (TypeIntoEditor(e.KeyChar)) 
				return true;
			
			if (e.KeyChar == '\r')
			{
				switch (EnterKeyAction)
				{
					case KeyActionEnum.MoveAcross:
					case KeyActionEnum.MoveAcrossOut:
						Grid.MoveSelection(MoveCursorEnum.CellNext, false);
						return true;
					case KeyActionEnum.MoveDown:
						Grid.MoveSelection(MoveCursorEnum.CellDown, false);
						return true;
				}
			}
			return false;
		}

		// called when the user presses a printable key
		internal bool TypeIntoEditor(char key)
		{
			// ignore ESC, TAB
			if (key < 32 && key != '\r' && key != '\n')
				return false;
			// An ideographic space is never typed into a cell.
			if (key == '\u3000') // DBCS character Ideographic Space
				return false;

			// if there's an editing window open, send the key to it:
			Control ctl = Grid.Editor;
			if (ctl != null)
			{
				// Character 0 sends nothing, but the method still reports it as handled.
				if (key != 0) // not just a timeout (needed to count 0's in DropDownList)
				{
                    // Text and combo editors receive WM_CHAR as if typed; any other control gets
                    // the character appended to Text, and failures are ignored.
                    TextEditor flex = ctl as TextEditor;
                    if (flex != null)
                        flex.SendWindowMessage(0x102 /* WM_CHAR */, key);
                    GridComboBoxEditor dd = ctl as GridComboBoxEditor;
                    if (dd != null)
                        ((Util.BaseControls.EditComboBoxBase)dd).SendWindowMessage(0x102 /* WM_CHAR */, key);
                    if (flex == null && dd == null)
    					try { ctl.Text += key; } catch { }
                }
				return true; // returns true even on timeouts 
			}

            if (!Grid.AllowEditing || !Grid.AcceptsKey())
				return false;

			// get cell we're pointing					
            Point cr = Grid.SelHandler.GetFocusPoint();
			// A negative coordinate means there is no focused cell.
			if (cr.X < 0 || cr.Y < 0) return false;
            if (!Grid.Cols[cr.X].AllowEditing || !Grid.Rows[cr.Y].AllowEditing) return false;
			if (!Grid.Cols[cr.X].IsVisible || !Grid.Rows[cr.Y].IsVisible) return false;

			// clear any pending search string
			ResetAutoSearch();
            // The search is cleared before editing, and the key is passed on as the first input.
            Grid.StartEditing(cr.Y, cr.X, key, false);
			return true;
		}

		/// <summary>
		/// Return moves the cursor according to EnterKeyAction, with Shift reversing it; None does
		/// nothing. Every other key goes to ProcessKeyDown.
		/// </summary>
		internal void HandleEnterKey(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				switch (EnterKeyAction)
				{
					case KeyActionEnum.MoveAcross:
					case KeyActionEnum.MoveAcrossOut:
						Grid.MoveSelection(
							e.Shift ? MoveCursorEnum.CellPrev : MoveCursorEnum.CellNext, 
							false);
						return;
					case KeyActionEnum.MoveDown:
						Grid.MoveSelection(
							e.Shift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown, 
							false);
						return;
				}
			}
			else
			{
				ProcessKeyDown(e);
			}
		}
		#endregion

		#region Autosearch
		internal bool HasSearchText()
		{
			return SearchText.Length > 0;
		}
		/// <summary>
		/// Returns true when the character was used by the search. Character 0 means "find next",
		/// while control characters 1 to 31 clear the search and are refused.
		/// </summary>
		internal bool AppendSearchChar(char ch)
		{
            Point cr = Grid.SelHandler.GetFocusPoint();
			if (AutoSearchMode == AutoSearchEnum.None || (ch > 0 && ch < ' '))
			{
				ResetAutoSearch();
				return false;
			}

			// A leading space on a check-box cell is refused so it can toggle the check instead.
			if (ch == ' ' && !HasSearchText() && Grid.AllowEditing)
			{
                if (Grid.EditHandler.GetEditStyle(cr.Y, cr.X) == CellEditorType.CheckBox)
					return false;  // will be ctl-space feature
			}
			if (!HasSearchText() && ch > ' ')
				ResetAutoSearch();

			// Restarting the timer makes the text expire SearchDelay after the last keystroke.
			SearchTimer.Stop();
			SearchTimer.Start();

			if (ch == 8 && SearchText.Length > 0)
				SearchText = SearchText.Substring(SearchText.Length-1);
			
			// Leading spaces are dropped; a space is added only after some text exists.
			if (ch > ' ' || (ch == ' ' && SearchText.Length > 0))
				SearchText += ch;

			// The first character and find-next start one row below the cursor so the current row
			// is not matched again. E.g. cursor on row 5: "a" starts at 6, then "ab" starts at 5,
			// keeping row 5 if it still matches. FromTop starts at the first non-fixed row except
			// for find-next.
			int start = cr.Y;
			if (SearchText.Length == 1 || ch == 0) start++;
			if (AutoSearchMode == AutoSearchEnum.FromTop && ch != 0)
				start = Grid.Rows.Fixed;

            int row = Grid.FindRow(SearchText, start, cr.X, false, false, true);
			if (row >= 0)
			{
				Grid.Select(row, cr.X, true);
				return true;
			}
			else if (ch == ' ') 
				return false; // will be ctl-space feature
			else if (ch > ' ' && SearchText.Length > 1)
			{
				SearchText = string.Empty;
				return AppendSearchChar(ch);
			}
			// Nothing matched: the text is cleared, but the character still counts as consumed.
			ResetAutoSearch();
			return true;
		}
		
		internal void ResetAutoSearch()
		{
			if (SearchTimer.Enabled)	SearchTimer.Enabled = false;
			
			// Text is cleared only when there is some, and the focused cell is repainted through
			// InvalidateAutoSearch.
			if (HasSearchText() && Grid.SelHandler != null)
			{
				SearchText = string.Empty;
                Point cr = Grid.SelHandler.GetFocusPoint();
				Grid.InvalidateAutoSearch(cr);
			}
		}

		internal void OnSearchTimerTick(object sender, EventArgs e)
		{
			ResetAutoSearch();
		}
		#endregion
	}
}
