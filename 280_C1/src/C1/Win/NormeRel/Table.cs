using System;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// Utility class that can execute commands and show dialogs with regard to the table.
	/// </summary>
	public sealed class Table
	{
		private TableSelection tableHelper;
		private NormeRel normeRel;

		/// <summary>
		/// The table may be null. Every public method then does nothing or returns false.
		/// </summary>
		internal Table( NormeRel editor, TableSelection table)
		{
			normeRel = editor;
			tableHelper = table;
		}

		private bool UseRestoreTableSelection
		{
			get
			{
				return normeRel.Selection.UseRestoreTableSelection;
			}
			set
			{
				normeRel.Selection.UseRestoreTableSelection = value;
			}
		}

		/// <summary>
		/// Maps the public Action to the internal TableAction. Select actions have no counterpart
		/// here, so Execute must handle them before calling this method.
		/// </summary>
		private TableAction GetIdentificator( Action action )
		{
			if ( action == Action.DeleteTable )
			{
				return TableAction.DeleteTable;
			}
			else if ( action == Action.DeleteRows )
			{
				return TableAction.DeleteRows;
			}
			else if ( action == Action.DeleteColumns )
			{
				return TableAction.DeleteColumns;
			}
			else if ( action == Action.InsertColumnBefore )
			{
				return TableAction.InsertColumnBefore;
			}
			else if ( action == Action.InsertColumnAfter )
			{
				return TableAction.InsertColumnAfter;
			}
			else if ( action == Action.InsertRowAbove )
			{
				return TableAction.InsertRowAbove;
			}
			else if ( action == Action.InsertRowBelow )
			{
				return TableAction.InsertRowBelow;
			}
			else if ( action == Action.MergeCells )
			{
				return TableAction.MergeCells;
			}
			else if ( action == Action.SplitCells )
			{
				return TableAction.SplitCells;
			}

			// Reached for the four Select actions and for any undefined enum value.
			throw new ArgumentOutOfRangeException();
		}

		/// <summary>
		/// Executes an action over the table.
		/// </summary>
		/// <param name="action">Table action.</param>
		public void Execute( Action action )
		{
			if ( tableHelper == null )
			{
				return;
			}

			// Captured before the edit so that insert actions can restore the caret afterwards.
			// Only a single-range selection is restored.
			C1TextRange rss = normeRel.GetSelectionRanges();

			if ( action == Action.SelectTable )
			{
				tableHelper.SelectCells( normeRel );
				return;
			}
			else if ( action == Action.SelectRow )
			{
				tableHelper.SelectRow( normeRel );
				return;
			}
			else if ( action == Action.SelectColumn )
			{
				tableHelper.SelectColumn( normeRel );
				return;
			}
			else if ( action == Action.SelectCell )
			{
				tableHelper.SelectCell( normeRel );
				return;
			}

			// Table-selection restoring is switched off while the document is being modified. The
			// finally block turns it back on even when the edit throws.
			UseRestoreTableSelection = false;
			try
			{
				// Every structural edit is one undoable transaction. Each path below either
				// commits it or rolls it back.
				normeRel.BeginTransaction( StringResources.EditTable_DoEdit );
				try
				{
					System.Xml.XmlNode mergeXhtml = null;
					// This call sits inside the try so that an unmapped action rolls back the
					// transaction that was just opened instead of leaving it open.
					TableAction id = GetIdentificator( action );
					if ( tableHelper.TryExecute( id, out mergeXhtml ) )
					{
						// The commit happens before any reselection, so selection changes are not
						// recorded in the undo step.
						normeRel.CommitTransaction();
						if ( ( id == TableAction.InsertRowAbove || id == TableAction.InsertRowBelow || id == TableAction.InsertColumnBefore || id == TableAction.InsertColumnAfter ) && rss.Count == 1 )
						{
							rss.Select();
						}
						else if ( id == TableAction.MergeCells && mergeXhtml != null )
						{
							// A merge that produced a node refreshes the table selection instead
							// of moving the caret into that node.
							normeRel.Selection.UpdateTableSelectionAfterMergeCells();
						}
						else if ( mergeXhtml != null )
						{
							// For other actions that return a node, the caret is collapsed onto
							// that node so it stays in a cell that still exists.
							TextRangeStyler styler = new TextRangeStyler( normeRel );
							styler.SelectNode( mergeXhtml );
							styler.Collapse( true );
							styler.SelectInEditor();
						}

						// Runs after every successful edit, whichever branch chose the selection.
						normeRel.ReloadSelection();
					}
					else
					{
						normeRel.RollbackTransaction();
					}
				}
				catch
				{
					// Any exception is swallowed after rolling back, so a failed table edit leaves
					// the document unchanged and raises no error.
					normeRel.RollbackTransaction();
				}
			}
			finally
			{
				// Runs whether the edit succeeded, failed or was rolled back.
				UseRestoreTableSelection = true;
			}
		}

		/// <summary>
		/// Returns <b>true</b> if you can <see cref="Execute">execute</see>
		/// the specified action, or <b>false</b> otherwise.
		/// </summary>
		/// <param name="action"><see cref="Action">Action</see> that needs to be checked.</param>
		public bool CanExecute( Action action )
		{
			if ( tableHelper == null )
			{
				return false;
			}
			// DeleteRows and DeleteColumns need the same single-row or single-column selection as
			// the matching Select action. Merging needs only that cells are present.
			switch ( action )
			{
				case Table.Action.SelectTable: return tableHelper.HasTable();
				case Table.Action.SelectRow: return tableHelper.IsSingleRow();
				case Table.Action.SelectColumn: return tableHelper.IsSingleColumn();
				case Table.Action.SelectCell: return tableHelper.IsSingleCell();
				case Table.Action.DeleteTable: return tableHelper.HasTable();
				case Table.Action.DeleteRows: return tableHelper.IsSingleRow();
				case Table.Action.DeleteColumns: return tableHelper.IsSingleColumn();
				case Table.Action.InsertColumnAfter:
				case Table.Action.InsertColumnBefore:
				case Table.Action.InsertRowAbove:
				case Table.Action.InsertRowBelow:
					return tableHelper.HasCells();
				case Table.Action.MergeCells:
					return tableHelper.HasCells();
				case Table.Action.SplitCells: return tableHelper.IsSpannedCell();
			}

			// Returned for undefined enum values.
			return false;
		}

		/// <summary>
		/// Shows a dialog with specified type.
		/// </summary>
		/// <param name="type">Dialog <see cref="DialogType">type</see>.</param>
		public void ShowDialog( DialogType type )
		{
			if ( tableHelper == null )
			{
				return;
			}

			// These checks are independent, but a given type matches at most one of them, so at
			// most one dialog opens.
			if ( type == DialogType.Table )
			{
				normeRel.EditItem( DialogItems.Table );
			}
			if ( type == DialogType.Column )
			{
				normeRel.EditItem( DialogItems.Column );
			}
			if ( type == DialogType.Row )
			{
				normeRel.EditItem( DialogItems.Row );
			}
			if ( type == DialogType.Cell )
			{
				normeRel.EditItem( DialogItems.Cell );
			}
		}

		/// <summary>
		/// Returns <b>true</b> if you can <see cref="ShowDialog">show
		/// a dialog</see> of the specified type, or <b>false</b> otherwise.
		/// </summary>
		/// <param name="type">Dialog <see cref="DialogType">type</see>.</param>
		public bool CanShowDialog( DialogType type )
		{
			// The checks here mirror ShowDialog. A host should call this first, because ShowDialog
			// does not check whether the dialog applies.
			if ( tableHelper == null )
			{
				return false;
			}

			if ( type == DialogType.Table )
			{
				return tableHelper.HasTable();
			}
			if ( type == DialogType.Column )
			{
				return tableHelper.IsSingleColumn();
			}
			if ( type == DialogType.Row )
			{
				return tableHelper.IsSingleRow();
			}
			if ( type == DialogType.Cell )
			{
				return tableHelper.IsSingleCell();
			}

			return false;
		}

		/// <summary>
		/// This enumeration defines all the actions
		/// that can be performed over the table.
		/// </summary>
		public enum Action
		{
			/// <summary>Selects the table where the cursor is placed.</summary>
			SelectTable,
			/// <summary>Selects the row where the cursor is placed.</summary>
			SelectRow,
			/// <summary>Selects the column where the cursor is placed.</summary>
			SelectColumn,
			/// <summary>Selects the cell where the cursor is placed.</summary>
			SelectCell,
			/// <summary>Deletes the specified table.</summary>
			DeleteTable,
			/// <summary>Deletes the specified row(s) including the selected.</summary>
			DeleteRows,
			/// <summary>Deletes the specified column(s) including the selected.</summary>
			DeleteColumns,
			/// <summary>Inserts a column before the one where the cursor is placed.</summary>
			InsertColumnBefore,
			/// <summary>Inserts a column after the one where the cursor is placed.</summary>
			InsertColumnAfter,
			/// <summary>Inserts a row above the one where the cursor is placed.</summary>
			InsertRowAbove,
			/// <summary>Inserts a row below the one where the cursor is placed.</summary>
			InsertRowBelow,
			/// <summary>Merges cells.</summary>
			MergeCells,
			/// <summary>Splits cells.</summary>
			SplitCells
		}

		/// <summary>
		/// This enumeration defines all the dialogs that can be opened
		/// to edit the attributes of a table's container.
		/// </summary>
		public enum DialogType
		{
			/// <summary>Opens Table Properties dialog.</summary>
			Table = 0,
			/// <summary>Opens Table Row Properties dialog.</summary>
			Row = 1,
			/// <summary>Opens Table Column Properties dialog.</summary>
			Column = 2,
			/// <summary>Opens Table Cell Properties dialog.</summary>
			Cell = 3
		}
	}
}
