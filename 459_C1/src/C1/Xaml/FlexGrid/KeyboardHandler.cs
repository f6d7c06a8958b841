/*
 * Turns key presses on the grid into selection moves, group-row collapse and expand, select-all
 * and clipboard calls. HandleKeyDown reads the current selection and the Ctrl and Shift state,
 * then switches on the key. Every move passes through the two MoveSelection overloads and ends in
 * the grid's SelectionHandler. Tab and Enter follow the grid's configured key actions. Arrows,
 * Home and End map to row and column SelMove pairs, with the horizontal ones swapped for
 * right-to-left flow. Any key that gets past the early returns also updates the grid's resize area
 * from the old selection column to the new one.
 */
using System;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Data;
using C1.Util;
namespace C1.Xaml.FlexGrid
{
	internal class KeyboardHandler
	{
		// ** fields
		BrateTra _grid;

		// ** ctor

		internal KeyboardHandler(BrateTra grid)
		{
			_grid = grid;
		}

		// ** private methods

		// handle keys in the grid
		//  [Enter] moves selection according to the keyactionEnter
		//  [Tab], [Shift][Tab] moves selection according to the keyactionTab
		//  [Control][C] copies to the clipboard
		//  [Control][V] pastes from the clipboard
		//  [Control][A] select all
		internal void HandleKeyDown(KeyRoutedEventArgs e)
		{
			// no selection: can't do anything
			CellRange sel = _grid.Selection;
			// The invalid-selection check runs before the Handled check, so an empty selection
			// ignores every key.
			if (!_grid.IsRangeValid(sel))
				return;

			// if command has been handled, don't process
			if (e.Handled)
				return;

			// surpress movement to collapsed rows
			bool ctrl = Kbd.IsControlPressed();
			bool shift = Kbd.IsShiftPressed();
			// A group row with children is widened to its merged range, so the later Left/Right
			// column test and the Tab comparison use the whole merged span. For example, if the
			// header is merged over columns 0–3 and column 2 is selected, LeftColumn becomes 0.
			var gr = _grid.Rows[sel.Row] as GroupRow;
			if (gr != null && gr.HasChildren)
			{
				sel = _grid.GetMergedRange(_grid.Cells, sel);
			}

			// process key
			switch (e.Key)
			{
				case VirtualKey.Tab:
					// With None or CycleAll, Tab is left unhandled and keeps routing to other
					// handlers.
					if (_grid.KeyActionTab != KeyAction.None && _grid.KeyActionTab != KeyAction.CycleAll)
					{
						this.MoveSelection(_grid.KeyActionTab);
						e.Handled = true;
						// there is a bug in G4-932 that can cause MoveAcrossOut
						// to be churning around in here
						if (_grid.KeyActionTab == KeyAction.MoveAcrossOut)
						{
							var rng = _grid.Selection;
							// If the move left the selection unchanged, for instance at the last
							// cell, Handled is cleared so the Tab can continue past the grid.
							if (rng.Equals(sel))
							{
								e.Handled = false;
							}
						}
					}
					break;

				case VirtualKey.Enter:
					if (_grid.KeyActionEnter != KeyAction.None)
					{
						CellRange rng = _grid.Selection;
						this.MoveSelection(_grid.KeyActionEnter == KeyAction.None ? KeyAction.MoveDown : _grid.KeyActionEnter);
						e.Handled = true;
					}
					break;

				case VirtualKey.Left:
					// Left on an expanded group row whose merged range starts at or before the
					// first visible column collapses the group and does not move. Otherwise Ctrl
					// jumps to the row edge and Shift extends the selection.
					if (gr != null && !gr.IsCollapsed && gr.HasChildren && sel.LeftColumn <= _grid.Columns.FirstVisibleIndex)
					{
						gr.IsCollapsed = true;
					}
					else if (ctrl)
					{
						if (_grid.FlowDirection == FlowDirection.LeftToRight)
						{
							MoveSelection(SelMove.None, SelMove.Home, shift, 0);
						}
						else
						{
							MoveSelection(SelMove.None, SelMove.End, shift, 0);
						}
					}
					else
					{
						if (_grid.FlowDirection == FlowDirection.LeftToRight)
						{
							MoveSelection(SelMove.None, SelMove.Previous, shift, 0);
						}
						else
						{
							MoveSelection(SelMove.None, SelMove.Next, shift, 0);
						}
					}
					e.Handled = true;
					break;
				case VirtualKey.Right:
					// This mirrors Left: it expands a collapsed group row, or else moves the
					// selection right.
					if (gr != null && gr.IsCollapsed && gr.HasChildren && sel.LeftColumn <= _grid.Columns.FirstVisibleIndex)
					{
						gr.IsCollapsed = false;
					}
					else if (ctrl)
					{
						if (_grid.FlowDirection == FlowDirection.LeftToRight)
						{
							MoveSelection(SelMove.None, SelMove.End, shift, 0);
						}
						else
						{
							MoveSelection(SelMove.None, SelMove.Home, shift, 0);
						}
					}
					else
					{
						if (_grid.FlowDirection == FlowDirection.LeftToRight)
						{
							MoveSelection(SelMove.None, SelMove.Next, shift, 0);
						}
						else
						{
							MoveSelection(SelMove.None, SelMove.Previous, shift, 0);
						}
					}
					e.Handled = true;
					break;
				case VirtualKey.Up:
					// Ctrl jumps to the first row rather than one row up, and Shift extends the
					// selection.
					if (ctrl)
					{
						MoveSelection(SelMove.Home, SelMove.None, shift, 0);
					}
					else
					{
						MoveSelection(SelMove.Previous, SelMove.None, shift, 0);
					}
					e.Handled = true;
					break;
				case VirtualKey.Down:
					if (ctrl)
					{
						MoveSelection(SelMove.End, SelMove.None, shift, 0);
					}
					else
					{
						MoveSelection(SelMove.Next, SelMove.None, shift, 0);
					}
					e.Handled = true;
					break;

				case VirtualKey.Home:
					MoveSelection(SelMove.None, SelMove.Home, shift, 0);
					e.Handled = true;
					break;

				case VirtualKey.End:
					MoveSelection(SelMove.None, SelMove.End, shift, 0);
					e.Handled = true;
					break;

				case VirtualKey.A:
					if (ctrl)
					{
						_grid.SelectAll();
						e.Handled = true;
					}
					break;

				// Ctrl with Insert, C or X goes to Copy, so Ctrl+X copies through the same path as
				// Ctrl+C. Shift+Insert pastes.
				case VirtualKey.Insert:
				case VirtualKey.C:
				case VirtualKey.X:
					if(ctrl)
					{
						Copy(e);
					}
					else if(shift && e.Key == VirtualKey.Insert)
					{
						Paste(e);
					}
					break;

				case VirtualKey.Delete:
					if(ctrl)
					{
						Copy(e);
					}
					break;

				case VirtualKey.V:
					if (ctrl)
					{
						Paste(e);
					}
					break;
			}

			// update resize area to current col (needed for resizing columns from keyboard)
			_grid.UpdateResizeArea(sel.Column, _grid.Selection.Column, false);
		}

		private void Copy(KeyRoutedEventArgs e)
		{
			// The event is marked handled only when copying is enabled, so with ClipboardMode.None
			// the key passes on.
			if (_grid.ClipboardCopyMode != ClipboardMode.None)
			{
				_grid.Copy();
				e.Handled = true;
			}
		}
		private void Paste(KeyRoutedEventArgs e)
		{
			if (_grid.ClipboardPasteMode != ClipboardMode.None)
			{
				_grid.Paste();
				e.Handled = true;
			}
		}
		
		private void MoveSelection(KeyAction action)
		{
			// Shift reverses the across move. The extend argument is false, so Tab and Enter never
			// grow the selection. Actions not listed here, such as CycleAll, move nothing.
			switch (action)
			{
				case KeyAction.MoveAcross:
				case KeyAction.MoveAcrossOut:
					if (Kbd.IsShiftPressed())
					{
						MoveSelection(SelMove.None, SelMove.PreviousCell, false, 0);
					}
					else
					{
						MoveSelection(SelMove.None, SelMove.NextCell, false, 0);
					}
					break;

				case KeyAction.MoveDown:
					MoveSelection(SelMove.Next, SelMove.None, false, 0);
					break;
			}
		}
		private void MoveSelection(SelMove rowMove, SelMove colMove, bool extend, double pageSize)
		{
			// Every call in this class passes a page size of 0.
			_grid.SelectionHandler.MoveSelection(rowMove, colMove, extend, pageSize);
		}
	}
}
