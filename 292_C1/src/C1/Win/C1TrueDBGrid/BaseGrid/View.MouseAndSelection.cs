/*
 * Handles mouse, keyboard and clipboard input for one grid split view, and sets the order in which
 * the view is painted. Mouse down records where the press started, and mouse move turns a drag
 * into a range selection, resize or column move. Click compares the release cell with the press
 * cell, moves the current cell, toggles check boxes, radio buttons and cycled values, and handles
 * header, footer and selector clicks. Selection changes are made between SaveSelectionState and
 * ConfirmSelectionChange so that a cancelled SelChange can restore the earlier selection. Hover
 * markers such as hitTestCache/hotCol, headerHotCol, footerPressedCol and pressedRecordRow use -1
 * to mean none.
 */
namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.ComponentModel;
	using C1.Win.C1TrueDBGrid.Util;
	using global::Grid.Editing;
	using global::App.Drag;

	#region View
	public partial class View
	{
		/// <summary>
		/// Decides whether a cell tip should be shown at p and with which row and column codes,
		/// then passes them to ShowCellTip. The first matching region wins, in this order: split
		/// header, status box or filter bar, data cell, record selector, column header, column
		/// footer, then anything else. A header uses row -2 and a footer uses row -3, with rowLast
		/// set to the top or bottom visible row.
		/// </summary>
		internal void ClassifyClick(Point p)
		{
			// Clears the remembered tip cell before classifying; -1 in both coordinates means no
			// cell.
			LastTipCell.X = LastTipCell.Y = -1;
			int r = -1;
			int rowLast = -1;
			int c = -1;
			int colLast = -1;
			bool show = false;
			bool capture = false;
			bool release = true;
			Rectangle status = Rectangle.Empty;
			Rectangle filter = Rectangle.Empty;

			// The status box is a header-height strip at the client's left edge, StatusWidth wide.
			// It exists only when there are column headers and the overlay is active; otherwise it
			// stays empty and contains no point.
			if (this.HasColumnHeaders && this.IsOverlayActive)
			{
				status = this.HeaderArea;
				status.Height = this.HeaderHeight;
				status.X = this.ClientRect.Left;
				status.Width = StatusWidth;
			}

			// The filter strip runs along the top of the grid's client area at FilterBarHeight,
			// and only when the filter bar has text.
			if (this.Grid.FilterBarText.Length > 0)
			{
				filter = this.Grid.ClientRectangle;
				filter.Height = this.Grid.FilterBarHeight;
			}

			if (IsPointInSplitHeader(p))
			{
				show = true;
				release = false;
			}
			else if (status.Contains(p) || filter.Contains(p))
			{
				show = true;
				release = false;
			}
			else if (CellTipCell(p, out r, out c))
			{
				rowLast = r;
				colLast = c;
				show = capture = true;
			}
			else if (this.ClickedRowSelector(p, out r))
			{
				// Capture is requested only when the row has an error and the point falls inside
				// its record selector, after RtlRect mirrors that rectangle for right-to-left
				// layout.
				if (this.HasRowError(r))
				{
					Rectangle rect = this.GetRecordSelectorRect(r);
					rect = this.RtlRect(rect);
					
					if (rect.Contains(p))
						capture = true;
				}
				show = true;
				rowLast = r;
				// Column -1 with colLast set to the leftmost column ties the tip to the whole row
				// rather than one cell.
				colLast = this.GetLeftColIndex();
				c = -1;
			}
			else if ((c = this.PointInColHeader(p)) >= 0)
			{
				// A press on the split size box inside the header area produces no tip at all.
				if (PointAt(p.X, p.Y) == PointAtEnum.AtSplitSizeBox)
					return;
		
				r = -2;
				show = capture = true;
				colLast = c;
				rowLast = GetTopRow();
			}
			else if ((c = this.PointInColFooter(p)) >= 0)
			{
				r = -3;
				show = capture = true;
				colLast = c;
				rowLast = GetBottomRow();
			}
			else
			{
				// Fallback: CellTipOther alone decides whether anything else under the point gets
				// a tip, and release is never requested.
				r = c = -1;
				release = false;
				show = CellTipOther(p, out r, out c);
			}

			if (show)
				ShowCellTip(p, r, c, rowLast, colLast, capture, release);
		}

		protected internal virtual void ClipDataRect(PaintEventArgs e)
		{
			// With a frozen index set, the clip also covers the frozen area so that frozen columns
			// are painted with the scrolled data.
			if (FrozenIndex > -1)
				e.Graphics.SetClip(Rectangle.Union(DataArea, FrozenArea));
			else
				e.Graphics.SetClip(DataArea);
		}

		/// <summary>
		/// Paints in a fixed order: border and caption first, then record selector frames, headers
		/// and cells, then marquee, footers and splitter. The caller's clip is restored at the end.
		/// A zero-width or zero-height client area paints nothing.
		/// </summary>
		protected internal virtual void OnPaint(PaintEventArgs e)
		{
			if ((ClientRect.Width == 0) || (ClientRect.Height == 0))
				return;

			DrawViewBorder(e);
			DrawCaption(e);

			// Keeps the incoming clip region so it can be put back after painting; the using block
			// disposes it afterwards.
			using(Region oldClip = e.Graphics.Clip)
			{
				if (this.IsOverlayActive)
					DrawRecordSelectorFrames(e);

				// headers
				DrawColumnHeaders(e);
				DrawCells(e);
				// Widens the clip back to the whole client rectangle, so that any clip left by
				// cell drawing does not cut off the marquee, footers and splitter.
				e.Graphics.SetClip(ClientRect);

				DrawMarquee(e);
				DrawColumnFooters(e);
				DrawSplitterArea(e);
				e.Graphics.Clip = oldClip;
			}
		}

		internal virtual bool closeChildGrid()
		{
			return true;
		}

		internal virtual void OnFilterChanged(bool clearFilter = false, bool filterTextChanged = false)
		{
 			// The base view only recomputes its top and bottom rows. The key and column overloads
 			// below do nothing here and are left for derived views.
 			ResetTopBottomRow();	
		}

		internal virtual void OnFilterChanged(char key)
		{
		}

		internal virtual void OnFilterChanged(C1DataColumn dc, bool filterTextChanged = false)
		{
		}

		internal bool ValidateCurrentEdit()
		{
			return ValidateColumnEdit(true);
		}

		/// <summary>
		/// Raises BeforeColEdit for the current column with a null key character, and a cancel
		/// returns false at once. AfterColEdit is then always raised. When update is true,
		/// BeforeColUpdate also receives the cell's current value, and a cancel there returns false
		/// too. True tells callers that they may write the new value with SetData.
		/// </summary>
		internal bool ValidateColumnEdit(bool update)
		{
			C1DisplayColumn col = Columns[CurrentCol];

			#region Invoke EditStarting Event
			BeforeColEditEventArgs startEditingEvent = new BeforeColEditEventArgs(CurrentCol, '\0', col);
			Grid.OnBeforeColEdit(startEditingEvent);
			#endregion
			if (startEditingEvent.Cancel)
				return false;

			#region Invoke OnColEditted Event
			Grid.OnAfterColEdit(new ColEventArgs(CurrentCol, col));
			#endregion

			if (update)
			{
				#region Invoke EditStopping Event
				BeforeColUpdateEventArgs stopEditingEvent = new BeforeColUpdateEventArgs(CurrentCol, GetData(CurrentRow, col), col);
				Grid.OnBeforeColUpdate(stopEditingEvent);
				#endregion
				if (stopEditingEvent.Cancel)
					return false;
			}
			return true;
		}

		internal bool RaiseColumnChanged()
		{
			// Raises ColNotify and then AfterColUpdate for the current column, and always returns
			// true; callers invoke it right after SetData.
			C1DisplayColumn col = Columns[CurrentCol];

			Grid.OnColNotify(new ColEventArgs(CurrentCol, col));
			#region Invoke OnColUpdated Event
			Grid.OnAfterColUpdate(new ColEventArgs(CurrentCol, col));
			#endregion

			return true;
		}

		private bool IsCurrentToggleColumn()
		{
			return IsToggleColumn(CurrentCol);
		}

		private bool IsToggleColumn(int col)
		{
			// A column counts as a toggle when its value items show as radio buttons or a check
			// box, or when they cycle on click. An empty column set or a negative index gives
			// false.
			if (Columns.Count > 0 && col >= 0)
			{
				C1DataColumn x = Columns[col].Column;
				return (x.ValueItems.Presentation == PresentationEnum.RadioButton ||
						x.ValueItems.Presentation == PresentationEnum.CheckBox ||
						x.ValueItems.CycleOnClick == true);
			}
			return false;
		}

		/// <summary>
		/// Looks up the value item matching the current cell text. If none matches and keyDown is
		/// set, it uses the first item, which needs at least one value. On the add-new row with no
		/// edit in progress, and outside floating-editor mode, the write is allowed only if the
		/// grid can add a new row, else false is returned. Otherwise the write needs
		/// ValidateCurrentEdit to pass. A cancelled validation still repaints and returns true.
		/// </summary>
		private bool ApplyValueItem(C1DataColumn c, bool keyDown)
		{
			object result = GetData(CurrentRow, Columns[CurrentCol]);

			ValueItem vItem = c.ValueItems.FindValue(result.ToString());

			if ((vItem == null) && keyDown)
				vItem = c.ValueItems.Values[0];

			if (vItem != null)
			{
				bool update = false;
				if (!IsEditing && !Grid.InEdit() && IsAddNewRowIndex(CurrentRow) && MarqueeMode != MarqueeEnum.FloatingEditor)
				{
					if (!Grid.CanAddNew())
						return false;

					update = true;
				}
				else if (ValidateCurrentEdit())
					update = true;

				if (update)
				{
					SetData(CurrentRow, Columns[CurrentCol], vItem.Value);
					RaiseColumnChanged();	
				}
				
				InvalidateCurrentCell();
			}
			return true;
		}

		private bool TryCycleOnClick()
		{
			// Cycling happens only for an editable cell outside the add-new row, in a column with
			// CycleOnClick and at least one value item. Otherwise it returns false so the caller
			// can fall back.
			if (CanEdit() && !OnAddNewRow())
			{
				C1DataColumn c = Columns[CurrentCol].Column;
				if (c.ValueItems.CycleOnClick && c.ValueItems.Values.Count > 0)
					return ApplyValueItem(c, false);
			}
			return false;
		}

		/// <summary>
		/// The space bar applies a value item through ApplyValueItem with keyDown set. A mouse
		/// click hit-tests the radio items inside the cell text rectangle, using the cell style and
		/// a short-lived Graphics. Returns true once an item is hit, even if validation then blocks
		/// the write. Returns false when nothing is hit or the add-new row refuses.
		/// </summary>
		internal virtual bool HandleRadio(Point p, bool spaceBar)
		{
			C1DataColumn c = Columns[CurrentCol].Column;

			if (CanEdit() && (c.ValueItems.Presentation == PresentationEnum.RadioButton))
			{
				if (spaceBar)
				{
					ApplyValueItem(c, true);
					return true;
				}
				else
				{
					Style s = GetSellaRex(CurrentRow, CurrentCol, "");
					Rectangle r = CellTextRect(CurrentRow, CurrentCol);
                    Graphics g = this.Grid.CreateGraphics();
					ValueItem v = c.ValueItems.Hit(p.X, p.Y, r, g, s);
					g.Dispose();
					if (v != null)
					{
                        if (!IsEditing && !Grid.InEdit() && IsAddNewRowIndex(CurrentRow) && !Grid.CanAddNew())
							return false;

                        // Stores the chosen value in both slots of ResetValue before validation
                        // runs.
                        Grid.ResetValue = new ColumnDescriptor(c, v.Value, v.Value);
						
						if(ValidateCurrentEdit())
						{
							SetData(CurrentRow, Columns[CurrentCol], v.Value);
							RaiseColumnChanged();
						}
						
						InvalidateCurrentCell();
						return true;
					}
				}
			}
			return false;
		}
 
		/// <summary>
		/// Toggles a check box cell when the space bar is pressed or the click hits the box.
		/// Cycling on click takes priority. The written value is the string form of a bool, "True"
		/// or "False".
		/// </summary>
		internal virtual bool HandleCheckBox(Point p, bool spaceBar)
		{
			C1DataColumn c = Columns[CurrentCol].Column;

			if (CanEdit() && (c.ValueItems.Presentation == PresentationEnum.CheckBox))
			{
				Style s = GetSellaRex(CurrentRow, CurrentCol, "");
				Rectangle r = CellTextRect(CurrentRow, CurrentCol);
                Graphics g = this.Grid.CreateGraphics();
				int xAdjust = 0;

				// An error popup takes the left part of the text rectangle, so the hit area is
				// moved right and narrowed by its width, and x is corrected by half of it.
				// Example: a popup 16 wide moves the rectangle 16 right, makes it 16 narrower, and
				// gives xAdjust -8.
				if (this.HasColError(CurrentRow, c))
				{
					int errPopupWidth = this.Grid.ErrorPopup.Width;
					r.X += errPopupWidth;
					r.Width -= errPopupWidth;
					xAdjust = -errPopupWidth / 2;
				}

				// The space bar toggles without any hit test.
				if ((spaceBar == true) || c.ValueItems.HitTest(p, r, g, s, xAdjust))
				{
					if (TryCycleOnClick())
						return true; // the value was cycled

					bool state = true;
					string val = string.Empty;
					// On the add-new row with no edit in progress, the state starts false, so the
					// toggle writes "True".
					if (!IsEditing && !Grid.InEdit() && IsAddNewRowIndex(CurrentRow))
					{
						if (!Grid.CanAddNew())
							return false;

						state = false; // means state= !true
					}
					else
					{
                        val = GetData(CurrentRow, Columns[CurrentCol]).ToString();
						// With Translate on, the display value of the matching item is converted
						// rather than the stored value.
						if (c.ValueItems.Translate && c.ValueItems.Values.Count > 0)
						{
							ValueItem v = c.ValueItems.GetCurrentItem(val);
							if (v != null)
								if (v.DisplayValue != null)
									val = v.DisplayValue.ToString();
						}

                        // Text that Convert.ToBoolean cannot parse counts as false. For example
                        // "abc" becomes false and is toggled to "True".
                        try
						{
							state = Convert.ToBoolean(val);
                        }
						catch   
						{
							state = false;
						}
					}
					state=!state;
					val = state.ToString();
                    Grid.ResetValue = new ColumnDescriptor(c, val, val);

					if(ValidateCurrentEdit())
					{
						SetData(CurrentRow, Columns[CurrentCol], val);
						RaiseColumnChanged();
					}
					
					InvalidateCurrentCell();
                    g.Dispose();
                    return true;
				}
			}
			return false;
		}

		private bool TryHandleEditClick(Point p)
		{
			return HandleEditorClick(p, false);
		}

		/// <summary>
		/// Columns other than check boxes try cycling first; check box columns do their cycling
		/// inside HandleCheckBox after the hit test. Radio and check box columns always report the
		/// click as handled, whatever their handler returns. Other presentations return false.
		/// </summary>
		private bool HandleEditorClick(Point p, bool spaceBar)
		{
			if (CanEdit())
			{
				C1DataColumn c = Columns[CurrentCol].Column;
				if (c.ValueItems.Presentation != PresentationEnum.CheckBox)
					if (TryCycleOnClick())
						return true;

				if (c.ValueItems.Presentation != PresentationEnum.Normal)
				{
					if (c.ValueItems.Presentation == PresentationEnum.RadioButton || c.ValueItems.Presentation == PresentationEnum.CheckBox)
					{
						if (c.ValueItems.Presentation == PresentationEnum.RadioButton)
							HandleRadio(p, spaceBar);
						else
						{
							HandleCheckBox(p, spaceBar);
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Predicts, without changing data, whether a click at p on (row, col) would hit a value
		/// item, using the same geometry as HandleCheckBox and HandleRadio. OnClick uses it when
		/// moving to another row so that the same click can toggle. A negative row or column, or a
		/// cell that cannot be edited, gives false.
		/// </summary>
		private bool IsValueItemHit(Point p, int row, int col)
		{
			bool clickValue = false;
			if (row >=0 && col >=0 && CanEdit())
			{
				C1DataColumn c = Columns[col].Column;	
				if (c.ValueItems.Presentation != PresentationEnum.CheckBox && c.ValueItems.CycleOnClick && c.ValueItems.Values.Count > 0)
					clickValue = true;
				else if (c.ValueItems.Presentation == PresentationEnum.CheckBox)
				{
					Style s = GetSellaRex(row, col, "");
					Rectangle r = CellTextRect(row, col);
					Graphics g = this.Grid.CreateGraphics();
                    bool errorString = HasColError(row, c);
					int xAdjust = 0;

					if (errorString)
					{
						xAdjust = -this.Grid.ErrorPopup.Width / 2;
						r.X += this.Grid.ErrorPopup.Width;
						r.Width -= this.Grid.ErrorPopup.Width; 
					}

                    clickValue = c.ValueItems.HitTest(p, r, g, s, xAdjust);	
					g.Dispose();
				}
				else if (c.ValueItems.Presentation == PresentationEnum.RadioButton)
				{
					Style s = GetSellaRex(row, col, "");
					Rectangle r = CellTextRect(row, col);
					Graphics g = this.Grid.CreateGraphics();
					ValueItem v = c.ValueItems.Hit(p.X, p.Y, r, g, s);
					g.Dispose();
					clickValue = v != null;
				}
			}
			return clickValue;
		}

		/// <summary>
		/// Copies the all-cells flag and the selected rows and columns into the saved lists,
		/// replacing any earlier snapshot. A normal call marks a snapshot in progress. A forced
		/// call made while one is in progress is ignored, which keeps the first snapshot.
		/// </summary>
		internal void SaveSelectionState(bool force = false)
		{
			if (isSnapshotting && force)
				return;
			
			if (!force)
				isSnapshotting = true;

			SavedFlag = Grid.AllCellsSelected;

			int count = Grid.SelectedRows.Count;
			SavedRowIndices.Clear();
			for(int i=0; i<count; i++)
				SavedRowIndices.Add(Grid.SelectedRows[i]);

			count = Grid.SelectedCols.Count;
			SavedColumns.Clear();
			for(int i=0; i<count; i++)
				SavedColumns.Add(Grid.SelectedCols[i]);
		}

		internal bool ConfirmSelection()
		{
			return ConfirmSelectionChange(true, false, true);
		}

		/// <summary>
		/// With revert set, raises SelChange. If raise is set and a handler cancels, the saved
		/// all-cells flag, rows and columns are restored and true is returned. The saved lists are
		/// cleared in either case. Without revert no event is raised and the lists are kept.
		/// </summary>
		internal bool ConfirmSelectionChange(bool revert, bool force = false, bool raise = true)
		{
			// A forced call during a snapshot returns false at once and leaves the snapshot flag
			// set.
			if (isSnapshotting && force)
				return false;

			try
			{
				bool cancel = false;
				if (revert)
				{
					#region Invoke SelChange Event
					CancelEventArgs selChangeEvent = new CancelEventArgs();
					Grid.OnSelChange(selChangeEvent);
					#endregion
					if (raise && selChangeEvent.Cancel)
					{
						cancel = true;

						Grid.AllCellsSelected = SavedFlag;

						int oldRowsCount = SavedRowIndices.Count;
						Grid.SelectedRows.Clear(true, false);
						for (int i=0; i<oldRowsCount; i++)
							Grid.SelectedRows.Add((int)SavedRowIndices[i], true, false);

						int oldColsCount = SavedColumns.Count;
						Grid.SelectedCols.Clear(false);
						for (int i=0; i<oldColsCount; i++)
							Grid.SelectedCols.Add((C1DataColumn)SavedColumns[i], false);
					}
					SavedRowIndices.Clear();
					SavedColumns.Clear();
				}
				return cancel;
			}
			finally
			{
				// A normal call always ends the snapshot here, even if an exception is thrown.
				if (!force)
					isSnapshotting = false;
			}
		}

		internal void ResetSelectionState()
		{
			// SelChange is raised only if some rows or columns were selected. The all-cells flag
			// alone does not count.
			bool ok = Grid.SelectedCols.Count != 0 || Grid.SelectedRows.Count != 0;
			ClearSelection(ok);
		}

		/// <summary>
		/// Takes a snapshot, clears every kind of selection, then confirms. If a SelChange handler
		/// cancels, the snapshot is put back and the clear is undone.
		/// </summary>
		internal void ClearSelection(bool bRefresh)
		{
            SaveSelectionState(false);

			Grid.AllCellsSelected = false;
			ColumnSelection.ClearSelection();
			RowSelection.ClearSelection();
			Grid.SelectedRange.Clear();

			ConfirmSelectionChange(bRefresh, false, true);
		}

		/// <summary>
		/// Handles a click on the current cell while the view has focus or is editing, and returns
		/// false otherwise. A cell button is served first. In an editable cell whose column has a
		/// button, a click outside the button rectangle returns false so the caller keeps
		/// processing. Otherwise a value item toggle is tried, and failing that, editing starts and
		/// a drop-down-list combo is opened. A cell that cannot be edited starts the editor only if
		/// ShouldShowEditor is set.
		/// </summary>
		internal virtual bool OnClickCurrent(Point p)
		{
			if (HasFocusOrEditing())
			{
				if (!HandleButton(p))
				{
					if (CanEdit())
					{
						C1DisplayColumn col = Columns[CurrentCol];
						if (col.Button && !ButtonRect().Contains(p))
							return false;

						if (!this.TryHandleEditClick(p))
						{
							this.BeginEdit('\0', true, true);
							if (HasCombo() && col.DropDownList && !IsComboDropped)
								OpenDropDown_f(true);
						}
					}
					else if (ShouldShowEditor)
						this.BeginEdit('\0', true,false);
				}
				return true;
			}
			return false;
		}

		internal virtual Cursor ColSelectCursor()
		{
			// OnClick compares the current cursor with this shared cursor, and with the row-select
			// one below, to tell which selection zone the pointer is in.
			return (Cursor)global::C1.Win.C1TrueDBGrid.Frame.cursors[CursorIds.ColSelect];
		}

		internal virtual Cursor RowSelectCursor()
		{
			return (Cursor)global::C1.Win.C1TrueDBGrid.Frame.cursors[CursorIds.RowSelect];
		}

		internal virtual void ClearSort(int col)
		{
			// Resets the sort direction of every column except col, so only that column can keep a
			// direction.
			for (int i = 0, count = Columns.Count; i < count; i++)
				if (i!= col)
					Columns[i].Column.sortDirection = SortDirEnum.None;
		}

		internal virtual void SortOn(int col)
		{
            // Sorting happens only when the grid agrees to process it. ColumnClick is raised
            // before ColumnUpdated, and then the host is repainted.
            if (Grid.ProcessSortingOnClick())
			{
				this.ClearSort(col);
				Grid.OnColumnClick(Columns[col].Column);
				Grid.OnColumnUpdated(Columns[col].Column);
				InvalidateHost();
			}
		}

		internal virtual void PosChanged(int row, int col)
		{
		}

		/// <summary>
		/// Runs when a click completes. It bails out in design mode, when disabled or when there
		/// are no columns, and cancels any column selecting. It releases a pressed cell button and
		/// ignores releases on another cell. Then, in order, it raises BeforeRowColChange, handles
		/// a click on the current cell, moves the current cell, toggles value items, and handles
		/// header, footer, column selection and row selector clicks.
		/// </summary>
		internal virtual void OnClick(Point p)
		{
			if (DesignMode)
				return;

			if (!Enabled)
				return;

			if (this.MaxCols == 0)
				return;

			if (ResizeMode == InteractionState.ColSelecting)
			{
				CancelPointerAction();
				return;
			}

			if (MouseButtonState != ButtonState.Normal)
			{
				RefreshFrameLayout();
				MouseButtonState = ButtonState.Normal;
				InvalidateCell(PressedCell.X, PressedCell.Y);
			}

			int row, col;
			bool clickedCell = ClickedCell(p, out row, out col);
			// Moving the pointer between press and release commits any pending action first.
			if (p.X != MouseDownPoint.X || p.Y != MouseDownPoint.Y)
				TryCommitPendingAction();

			// A release on a different cell from the press is a drag, so nothing else happens.
			// MouseDownCell holds the column in X and the row in Y.
			if (clickedCell && (MouseDownCell.Y != row || MouseDownCell.X != col))
				return;

			bool isCurrentSplit = this == Grid.Splits.GetCurrentSplit();
			bool valueHit = false;

			// Only a different cell, or any cell while another split is current, raises
			// BeforeRowColChange. PendingCell holds this split's index and the target, and a
			// cancel ends the click. valueHit is computed only when the row changes, so one click
			// on a check box in another row can also toggle it.
			if (clickedCell && (row != CurrentRow || col != CurrentCol || !isCurrentSplit))
			{
				if (row != CurrentRow)
					valueHit = IsValueItemHit(p, row, col);

				Grid.PendingCell.Clear();
				Grid.PendingCell.Set(Grid.SplitViews.IndexOf(this), row, col);
				CancelEventArgs changingEvent = new CancelEventArgs();
				Grid.OnBeforeRowColChange(changingEvent);
				if (changingEvent.Cancel)
					return;
			}

			// If this split cannot become current, the click ends here.
			if (!Grid.Splits.SetCurrentSplit(this))
				return;

			// A click on the current cell of the already-current split clears the selection. If
			// OnClickCurrent takes the click, its time is stored and processing stops.
			if (isCurrentSplit && IsCurrentCellAt(p))
			{
				ResetSelectionState();
				if (OnClickCurrent(p))
				{
					LastClickTime = DateTime.Now;
					return;
				}
				InvalidateCell(CurrentRow, CurrentCol);
			}

			if (ClickedCell(p, out row, out col))
			{
				bool exited = true;
				// Editing must end, or the drop-down must close, before the current cell moves. If
				// ExitEdit fails, the current cell stays where it is.
				if (IsEditing)
					exited = ExitEdit();
				else if (IsComboDropped)
					CloseDropDown_f();

				if (exited)
				{
					PosChanged(row, col);
					// The same cell reached from another split needs only a notification. A real
					// move suspends an already raised RowColChange, and the finally block resumes
					// it even if the move throws.
					if (row == CurrentRow && col == CurrentCol && !isCurrentSplit)
						NotifyRowColChange(row, col);
					else
					{
						bool raised = Grid.RowColChangeRaised;
						if (raised)
							Grid.SuspendRowColChange();
						try
						{
							MoveCurrentCellTo(row, col);
						}
						finally
						{
							if (raised)
								Grid.ResumeRowColChange();
						}
					}

					// The row state is refreshed only when the move actually reached the clicked
					// row.
					if (CurrentRow == row)
						Grid.UpdateRowState(row, false, false);
				}

				ResetSelectionState();
				if (CanMoveTo(col))
					MaybeShowEditor(false);
			}

			// After the move, a click on the current cell or on a value item in the current column
			// gets editor handling. A cell button is tried first unless a value item was hit.
			// valueHit is passed as spaceBar, so a check box toggles without another hit test and
			// a radio column applies its value as if by key.
			if (isCurrentSplit && (IsCurrentCellAt(p) || valueHit) && CurrentCol == col)
			{
				if (!valueHit && HandleButton(p))
					return;

				if (HandleEditorClick(p, valueHit))
					return;
			}

			// FindColumnHeaderAt replaces col with the header column under the pointer.
			bool onHeader = FindColumnHeaderAt(p, out col);
			int footer = PointInColFooter(p);
			if (onHeader || footer != -1)
				TryCommitPendingAction();

			bool headerHandled = false;
			// Header clicks count only with the default or column-select cursor. After HeadClick,
			// a row that fails to commit stops the click when UpdateOnHeadClick is set. A hit on
			// the header button goes to ColumnClicker unless suppressed. Otherwise sorting needs
			// AllowSort and a non-empty DataField.
			if (onHeader && (Cursor == Cursors.Default || Cursor == ColSelectCursor()))
			{
				C1DisplayColumn column = Columns[col];
				Grid.OnHeadClick(new ColEventArgs(col, column));
				if (Grid.UpdateOnHeadClick && Grid.InEdit() && !Grid.CommitRow(CurrentRow))
					return;

				if (column.HeaderButtonHit(p))
				{
					if (!Grid.ColumnClickSuppressed)
						ColumnClicker.Click(row, col);
				}
				else if (Grid.AllowSort && column.DataColumn.DataField.Length > 0)
					SortOn(col);

				headerHandled = true;
			}

			if (!headerHandled && footer != -1)
				Grid.OnFootClick(new ColEventArgs(footer, Columns[footer]));

			// Selects the column alone unless it is already the only selection and no rows are
			// selected. ConfirmSelection can still undo this.
			if (onHeader && Cursor == ColSelectCursor())
			{
				ExitEdit();
				if (Grid.SelectedRows.Count != 0 || Grid.SelectedCols.Count != 1 || Grid.SelectedCols[0] != Columns[col].DataColumn)
				{
					SaveSelectionState(false);
					RowSelection.ClearSelection();
					Grid.SelectedRange.Clear();
					ColumnSelection.SelectColumn(col);
					ConfirmSelection();
					return;
				}
			}
			else if (ClickedRowSelector(p, out row) && Cursor == RowSelectCursor() && ExitEdit())
			{
				// Shift extends the selection only when MultiSelect is not None. Extending skips
				// BeforeRowColChange and does not move the current row.
				bool extend = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) != 0 && Grid.MultiSelect != MultiSelectEnum.None;
				if (!extend)
				{
					Grid.PendingCell.Clear();
					Grid.PendingCell.Set(Grid.SplitViews.IndexOf(this), row, CurrentCol);
					CancelEventArgs changingEvent = new CancelEventArgs();
					Grid.OnBeforeRowColChange(changingEvent);
					if (changingEvent.Cancel)
						return;
				}

				// The row selection is rebuilt unless this row is already the sole selection.
				// Earlier rows are cleared first only when MultiSelect is None.
				if (Grid.SelectedCols.Count != 0 || Grid.SelectedRows.Count != 1 || Grid.SelectedRows[0] != row)
				{
					SaveSelectionState(false);
					ColumnSelection.ClearSelection();
					Grid.SelectedRange.Clear();
					if (Grid.MultiSelect == MultiSelectEnum.None)
						RowSelection.ClearSelection();
					RowSelection.SelectRow(row);
					ConfirmSelection();
				}

				if (extend)
					return;

				// A plain selector click also makes the row current and leaves edit mode.
				SetCurrentRow(row, false);
				ExitEdit();
				if (CurrentRow == row)
					Grid.UpdateRowState(row, false, false);
			}
		}

		/// <summary>
		/// Updates hover feedback. In popup flat mode the cell state provider handles everything.
		/// Otherwise, with the XP theme, moving to a new cell repaints the old hot cell. A cell
		/// that TrySetHotCell rejects resets the cache to -1. The header hot column repaints both
		/// old and new columns when it changes, and is cleared once the pointer leaves the headers.
		/// </summary>
		protected internal virtual void CheckMousePoint(Point p)
		{
			// Flat Mode Processing
			if (Grid.FlatMode == C1.Win.C1TrueDBGrid.FlatModeEnum.Popup)
			{
				cellStateProvider.HandleClick(p);
				return;
			}

			int r = -1;
			int c = -1;

			if (FindRowAt(p, out r, false) && ColumnAt(p, out c) && XpTheme)
			{
				if (hitTestCache != r || hotCol != c)
				{
					if (hitTestCache != -1 && hotCol != -1)
						ClearHotCell(hitTestCache, hotCol);
					hitTestCache = r;
					hotCol = c;
				}
				if (!TrySetHotCell(r, c, true))
					hitTestCache = hotCol = -1;
			}

			if ((c = PointInColHeader(p)) >= 0)
			{
				if (this.headerHotCol != c)
				{
					InvalidateColumnHeading(c);
					InvalidateColumnHeading(this.headerHotCol);
					this.headerHotCol = c;
				}
				return;
			}

			if (this.headerHotCol != -1)
			{
				InvalidateColumnHeading(this.headerHotCol);
				this.headerHotCol = -1;
			}
		}

		/// <summary>
		/// Returns false in design mode or while a cell button is held down. Range selection starts
		/// when the left button is held, no interaction is active, and the pointer is more than 2
		/// pixels from the press point on either axis. Example: a press at (10,10) and a move to
		/// (13,10) starts it, but (12,11) does not. The active ResizeMode then picks the handler,
		/// else the cursor is chosen, and hover is always updated.
		/// </summary>
		internal virtual bool OnMouseMove(MouseEventArgs e)
		{
			isHeaderHover = true;

			if (DesignMode)
				return false;

			if (MouseButtonState != ButtonState.Normal)
				return false;

			Point p = new Point(e.X, e.Y);

			if (!this.IsEditing || Grid.IsFloatingEditorMode)
			{
				if (this.ResizeMode == InteractionState.None && System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.Left)
				{
					// this is mainly to prevent a click from triggering selecting rows and cells!
					if (Math.Abs(p.X - MouseDownPoint.X) > 2 ||
						Math.Abs(p.Y - MouseDownPoint.Y) > 2)
						BeginRangeSelect(MouseDownPoint, MouseDownCell.Y, MouseDownCell.X);
				}

			}

			if (this.ResizeMode == InteractionState.ColumnResizeHover || ResizeMode == InteractionState.ColumnResizing)			//changing the width
                TrackHorizontalResize(p);
			else if (this.ResizeMode == InteractionState.RowResizing)
                ContinueVerticalResizing(p);
			else if (this.ResizeMode == InteractionState.ColumnMoving)
			    ContinueMoveColumn(p);
			else if (this.ResizeMode == InteractionState.RowSelecting || this.ResizeMode == InteractionState.ColSelecting)
				ExtendSelectionOnMove(p);
			else
				ChooseCursor(p);

			CheckMousePoint(p);
			return true;
		}

		internal virtual void OnMouseHover(Point p)
		{
		}

		internal void HandleMouseWheel(MouseEventArgs A_0)
		{
			this.ScrollByWheel(A_0, false);
		}

		/// <summary>
		/// Scrolls only when the vertical bar is visible, unless the call is explicit. A negative
		/// delta scrolls down and a positive one up. WheelScrollLines takes the system setting only
		/// for this call and is then put back to 1.
		/// </summary>
		internal void ScrollByWheel(MouseEventArgs e, bool explicitCall)
		{
			if (this.VerticalScrollBar.Visible || explicitCall)
			{
				this.WheelScrollLines = SystemInformation.MouseWheelScrollLines;
				
				ScrollEventArgs se = new ScrollEventArgs((e.Delta < 0) ? ScrollEventType.SmallIncrement : ScrollEventType.SmallDecrement, this.topRow + this.WheelScrollLines);

				ScrollVertical(se);
				
				this.WheelScrollLines = 1;
			}
		}

		internal virtual void OnMouseWheel(MouseEventArgs e)
		{
			// Forwards the wheel to the visible split as an explicit call, so it scrolls even
			// without a visible bar.
			View v = Grid.Splits.GetVisibleSplit(this);

			if (v != null)
				v.ScrollByWheel(e, true);
		}

		/// <summary>
		/// Records the press point and press cell, removes the hot highlight from the pressed cell,
		/// and marks the first visible row whose record selector contains the point. A sizing or
		/// split cursor with no interaction active starts a resize. A header press starts a column
		/// move, with its header button armed only when Ctrl is not held. Footer buttons and cell
		/// buttons are armed and registered with the host.
		/// </summary>
		internal virtual void OnMouseDown(MouseEventArgs e)
		{
			if (DesignMode)
				return;

			if (this.MaxCols == 0)
				return;

			MouseDownPoint = new Point(e.X, e.Y);

			// select cell
			int curCol = -1;
			int curRow = -1;
			bool clickedCell = ClickedCell(MouseDownPoint, out curRow, out curCol);
			if (clickedCell)
				MouseDownCell = new Point(curCol, curRow);
			else
				MouseDownCell = Point.Empty;
			// Keeps the cell column, because curCol is reused below for header and footer lookups.
			int cellCol = curCol;

			if (clickedCell && this.hitTestCache == curRow && this.hotCol == curCol)
				ClearHotCell(curRow, curCol);
			
			// record selectors
			for (int i = this.GetTopRow(); i <= this.GetBottomRow(); i++)
			{
				if (this.GetRecordSelectorRect(i).Contains(MouseDownPoint))
				{
					InvalidateRecordSelector(i);
					pressedRecordRow = i;
					break;
				}
			}

			// Resizing
			if((Cursor == Cursors.SizeWE || Cursor == (Cursor)global::C1.Win.C1TrueDBGrid.Frame.cursors[CursorIds.SplitH])
				&& ResizeMode == InteractionState.None)
			{
				beginHorizontalResizing(MouseDownPoint);
				return;
			}

			if((Cursor == Cursors.SizeNS || Cursor == (Cursor)global::C1.Win.C1TrueDBGrid.Frame.cursors[CursorIds.SplitV])
			   && ResizeMode == InteractionState.None)
			{
				BeginVerticalResizing(MouseDownPoint);
				return;
			}

			// col hit
			if (ResizeMode == InteractionState.None && ((curCol = PointInColHeader(MouseDownPoint)) >= 0))
			{
				// header button
                if (Columns[curCol].ButtonHeader && (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == 0)
				{
					ActiveHeaderColumn = curCol;
					DragMode = CellAction.HeaderButton;
					RegisterWithHost();
					InvalidateColumnHeading(curCol);
				}

                if (ThemeRenderer.IsVisualStylesSupported())
				{
                    InvalidateColumnHeading(curCol);
					headerHotCol = curCol;
				}
				
				// drag column
				beginMoveColumn(MouseDownPoint, curCol);
				return;
			}

			// footer
			if ((curCol = PointInColFooter(MouseDownPoint)) != -1)
			{
				if (Columns[curCol].ButtonFooter)
				{
					ActiveHeaderColumn = curCol;
					DragMode = CellAction.FooterButton;
					RegisterWithHost();
                    InvalidateColumnFooter(curCol);
				}
				if (XpTheme)
				{
					InvalidateColumnFooter(curCol);
					footerPressedCol = curCol;
					return;
				}
			}
			else if (clickedCell && ClickButton(MouseDownPoint, curRow, cellCol)) // cell button
			{
                // PressedCell stores the row in X and the column in Y, the reverse of
                // MouseDownCell.
                PressedCell = new Point(curRow, cellCol);
                
				MouseButtonState = ButtonState.Flat;
				InvalidateCell(curRow, cellCol);
				RegisterWithHost();
				return;
			}
		}

		internal virtual void ResetResize()
		{
			// Returns to no interaction and refreshes the frame layout.
			this.ResizeMode = InteractionState.None;
			RefreshFrameLayout();
		}

		internal virtual void OnMouseUp(MouseEventArgs e)
		{
			// Clears hover markers, then ends whichever resize or column selection is active.
			// Otherwise it resets the interaction and releases a pressed cell button.
			ClearHoverState();

			if (this.ResizeMode == InteractionState.ColumnResizing)			//changing the width
			{
                endHorizontalResizing();
				return;
			}
			else if (this.ResizeMode == InteractionState.RowResizing)
			{
                EndVerticalResizing();
				return;
			}
			else if (this.ResizeMode == InteractionState.ColSelecting)
			{
				CancelPointerAction();
				return;
			}

			ResetResize();

			if (MouseButtonState != ButtonState.Normal)
			{
				MouseButtonState = ButtonState.Normal;
				InvalidateCell(PressedCell.X, PressedCell.Y);
				PressedCell = Point.Empty;
				RefreshFrameLayout();
			}
		}

		internal virtual void RemovePopup()
		{
			if (this.cellStateProvider != null)
				this.cellStateProvider.ClearHit();
		}

		internal void ClearHoverState()
		{
			// Repaints each hot, pressed or hovered element and sets its marker back to -1.
			if (hitTestCache != -1 && hotCol != -1)
				ClearHotCell(hitTestCache, hotCol);

			hitTestCache = -1;
			hotCol = -1;
 
			if (pressedRecordRow != -1)
			{
				InvalidateRecordSelector(pressedRecordRow);
				pressedRecordRow = -1;
			}
			if (headerHotCol != -1)
			{
				InvalidateColumnHeading(headerHotCol);
				headerHotCol = -1;
			}
			if (footerPressedCol != -1)
			{
				InvalidateColumnFooter(footerPressedCol);
				footerPressedCol = -1;
			}
		}

		internal bool ClearHotCell(int rowIndex, int colIndex)
		{
			return TrySetHotCell(rowIndex, colIndex, false);
		}
		
		/// <summary>
		/// When highlighting, a cell qualifies only if its value items are not Normal, or it shows
		/// a button that is always visible or belongs to the active cell. Qualifying cells are
		/// repainted. Un-highlighting always repaints and returns true.
		/// </summary>
		internal bool TrySetHotCell(int rowIndex, int colIndex, bool fHighlight)
		{
			bool result = true;

			if (fHighlight)
			{
				C1DisplayColumn dc = Columns[colIndex];
				result = dc.DataColumn.ValueItems.Presentation != PresentationEnum.Normal;
				result = result || ((dc.ButtonText || dc.Button) && (dc.ButtonAlways || this.ActiveCell(rowIndex, colIndex)));
			}

			if (result)
				InvalidateCell(rowIndex, colIndex);

			return result;
		}

		internal virtual void OnMouseLeave()
		{
			isHeaderHover = false;

			// In popup flat mode the popup is removed when the pointer leaves.
			if (Grid.FlatMode == C1.Win.C1TrueDBGrid.FlatModeEnum.Popup)
				RemovePopup();

			this.ClearHoverState();
		}

		internal virtual void OnMouseEnter()
		{
			isHeaderHover = true;
		}

		internal virtual void OnDoubleClick(Point p)
		{
			RefreshFrameLayout();
			// A committed pending action takes the double click. On a resize hover it auto-sizes
			// the column being resized; otherwise it closes an open drop-down. A double click on
			// the current cell is then handled like a click there.
			if (TryCommitPendingAction())
				return;

			if (this.ResizeMode == InteractionState.ColumnResizeHover)
			{
				C1DisplayColumn column = Columns[ResizeColumn];
				AutoSizeCol(column);
			}
			else if (IsComboDropped)
				CloseDropDown_f();
				
			if (IsCurrentCellAt(p) && OnClickCurrent(p))
				LastClickTime = DateTime.Now;
		}

		/// <summary>
		/// F2 does nothing on toggle columns. When not editing it starts editing. While editing it
		/// switches between selecting all the text and placing the caret at the end. Example: for
		/// "abc" with nothing selected it selects all three characters, and pressed again it puts
		/// the caret at index 3.
		/// </summary>
		private void HandleEditKey()
		{
			if (IsCurrentToggleColumn())
				return;

			if (!IsEditing)
			{
				BeginEdit('\0', false, true);
				return;
			}

			Editor.GetSelectionStart();

            #region HandleVirtualKey
            if (Editor.GetSelectionLength() == 0)
                Editor.SelectAll2();
            else
			{
                Editor.SetSelectionLength(0);
				Editor.SetSelectionStart(Editor.GetText().Length);
			}
            #endregion
		}
 
		internal virtual void OnKeyDown(KeyEventArgs e)
		{
            if (e.Modifiers == Keys.Control)
            {
                if (e.KeyCode == Keys.I || e.KeyCode == Keys.M)
                {
                    e.SuppressKeyPress = true;
                }
            }

			// KeyActionUI is set only while this key is processed, and RowColChangeRaised restarts
			// as false for each key.
			Grid.KeyActionUI = true;
			Grid.RowColChangeRaised = false;

			Keys key = e.KeyData;
			bool alt = ((key & Keys.Alt) != 0);
			// Alt is read first, then modifiers are stripped so that, for example, Shift+Down
			// still matches Keys.Down.
			key &= ~(Keys.Alt | Keys.Control | Keys.Shift);

			switch (key)
			{
				case Keys.ProcessKey:	// Intermediate Virtual Mode Key
					BeginEdit('\0', false, true);
					break;
				case Keys.F4:					// Open dropdown
					if (HasCombo())
					{
						// The drop-down opens only if the current cell has no error or the column
						// is a filter drop-down.
						if (!HasCurrentCellError() || Columns[CurrentCol].DataColumn.FilterDropdown)
						{
							if (IsComboDropped)
								CloseDropDown_f();
							else
								OpenDropDown_f(true);
						}
					}
					break;
				case Keys.Down:
					if (alt && HasCombo() && !IsComboDropped)
					{
						if (!HasCurrentCellError() || Columns[CurrentCol].DataColumn.FilterDropdown)
						{
							OpenDropDown_f(true);
							break;
						}
					}
					// Alt+Down with the drop-down already open falls through to plain down-row
					// movement.
					KeyDown();
					break;
				case Keys.PageDown:
					keyPgDown();
					break;
				case Keys.Up:
					if (alt && HasCombo() && IsComboDropped)
						CloseDropDown_f();
					else
						keyUp();
					break;
				case Keys.PageUp:
					keyPgUp();
					break;
				case Keys.Right:
					AdjustKeyDown();

					//flipping keyLeft and keyRight for right-to-left support
					if (this.RightToLeft == RightToLeft.Yes)
						keyLeft();
					else				
						keyRight();
					break;
				case Keys.Left:
					AdjustKeyDown();
					//flipping keyLeft and keyRight for right-to-left support
					if (this.RightToLeft == RightToLeft.Yes)
						keyRight();
					else
						keyLeft();
					break;
				case Keys.Home:
					AdjustKeyDown();
					keyHome();
					break;
				case Keys.End:
					AdjustKeyDown();
					keyEnd();
					break;
				case Keys.F2:
					HandleEditKey();
					break;
				case Keys.Delete:
					DeleteRows();
					break;
				case Keys.ControlKey:
					// Pressing Ctrl over a header button recomputes the cursor, since a Ctrl press
					// on a header button starts a column move rather than a button press.
					Point p = ToClientPoint(System.Windows.Forms.Control.MousePosition);
					int n = this.PointInColHeader(p);
					if (n >= 0 && Columns[n].ButtonHeader)
						this.ChooseCursor(ToClientPoint(System.Windows.Forms.Control.MousePosition));
					break;
				case Keys.Space:
					try 
					{
						// Space on a button-text column shows the cell as pressed; OnKeyUp
						// releases it and raises ButtonClick. Any exception here is ignored.
						if (Columns[CurrentCol].ButtonText)
						{
							MouseButtonState = ButtonState.Flat;
							PressedCell.X = CurrentRow;
							PressedCell.Y = CurrentCol;
							InvalidateCurrentCell();
						}
					}
					catch
					{
					}
					break;
				default:
					break;
			}
			Grid.KeyActionUI = false;
		}

		internal virtual void OnKeyUp(KeyEventArgs e)
		{
			Keys key = e.KeyData;
			switch (key & ~(Keys.Alt | Keys.Control | Keys.Shift))
			{
				case Keys.ControlKey:
					{
						Point p = ToClientPoint(System.Windows.Forms.Control.MousePosition);
						int n = PointInColHeader(p);
						if (n >= 0 && Columns[n].ButtonHeader)
							ChooseCursor(ToClientPoint(System.Windows.Forms.Control.MousePosition));
					}
					break;
				case Keys.Space:
					try 
					{
						// ButtonClick is raised only if the matching key down left the button
						// pressed.
						if (Columns[CurrentCol].ButtonText)
						{
							if (MouseButtonState != ButtonState.Normal)
							{
								MouseButtonState = ButtonState.Normal;
								InvalidateCurrentCell();
								Grid.OnButtonClick(new ColEventArgs(CurrentCol, Columns[CurrentCol]));
							}
						}
					}
					catch
					{
					}
					break;
			}
		}

		internal void HandleKeyPress(KeyPressEventArgs e)
		{
            // With Shift held, the key character is passed to keyLeft; otherwise keyRight is
            // called.
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) != 0)
				keyLeft(e.KeyChar);
			else				
				keyRight();
		}

		internal void HandleClipboardKey(char theKeyPressed)
		{
			// Runs only when not editing and columns exist. The codes 3, 22 and 24 are Ctrl+C,
			// Ctrl+V and Ctrl+X.
			if (!IsEditing && Columns.Count > 0)
			{
				C1DisplayColumn dc = Columns[CurrentCol];

				switch((int)theKeyPressed)
				{
					case 3:		// ^c
						Clipboard.SetDataObject(GetEditData(CurrentRow, dc).ToString());
						break;
					case 22:	// ^v
						if (CanEdit())
						{
							// Paste starts editing first, does nothing for drop-down-list combos
							// or non-text clipboard data, and replaces the editor text.
							if (!BeginEdit('\0', false, true))
								break;

							if (HasCombo() && dc.DropDownList)
								break;
 
							IDataObject ClipboardData = Clipboard.GetDataObject();
							if (!ClipboardData.GetDataPresent(DataFormats.Text))
								break;
							Editor.SetText(ClipboardData.GetData(DataFormats.Text).ToString());
						}
						
						break;
					case 24:	// ^x
						if (CanEdit())
						{
							// Cut starts editing, copies the editor text to the clipboard and then
							// empties the editor. Cells that cannot be edited ignore both paste
							// and cut.
							if (!BeginEdit('\0', false, true))
								break;
							Clipboard.SetDataObject(Editor.GetText());
							Editor.SetText("");
						}
						break;
				}
			}
		}
		#endregion
	}
}
