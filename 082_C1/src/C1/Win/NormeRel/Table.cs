using System;
using System.Xml;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Exposes properties and methods to manipulate tables.
    /// </summary>
    public sealed class Table
    {
        private TableSelection _scope;
        private NormeRel m_Owner;

        internal Table(NormeRel owner, TableSelection scope)
        {
            m_Owner = owner;
            _scope = scope;
        }

        bool UpdateSelection
        {
            get
            {
                return m_Owner.Selection.SelectionTracking;
            }
            set
            {
                m_Owner.Selection.SelectionTracking = value;
            }
        }
        /// <summary>
        /// Only the actions that change the table are mapped. The select actions return earlier in
        /// Execute and would throw here.
        /// </summary>
        private TableCommand GetTableOperation(Action action)
        {
            switch (action)
            {
                case Action.DeleteTable: return TableCommand.DeleteTable;
                case Action.DeleteRows: return TableCommand.DeleteRows;
                case Action.DeleteColumns: return TableCommand.DeleteColumns;
                case Action.InsertColumnBefore: return TableCommand.InsertColumnBefore;
                case Action.InsertColumnAfter: return TableCommand.InsertColumnAfter;
                case Action.InsertRowAbove: return TableCommand.InsertRowAbove;
                case Action.InsertRowBelow: return TableCommand.InsertRowBelow;
                case Action.MergeCells: return TableCommand.MergeCells;
                case Action.SplitCells: return TableCommand.SplitCells;

                default:
                    {
                        throw new System.ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        /// Executes the desired column, row, cell, or table operation surrounding the current selection.
        /// </summary>
        /// <param name="action">One of the enum members. Determines the table operation to be executed.</param>
        public void Execute(Action action)
        {
            if (_scope == null)
            {
                return;
            }

            // The insertion point is captured before the table changes, so it can be restored
            // after a row or column is inserted.
            C1TextRange anchor = m_Owner.CreateInsertionPointRange();

            // process selecting operations
            if (action == Action.SelectTable)
            {
                _scope.AddEditorAction(m_Owner);
                return;
            }
            if (action == Action.SelectRow)
            {
                _scope.SelectRow(m_Owner);
                return;
            }
            if (action == Action.SelectColumn)
            {
                _scope.SelectColumn(m_Owner);
                return;
            }
            if (action == Action.SelectCell)
            {
                _scope.SelectCell(m_Owner);
                return;
            }

            // Selection tracking is turned off while the table changes and is turned back on in
            // finally, even if the change fails.
            UpdateSelection = false;

            try
            {
                m_Owner.BeginTransaction(LocalizedStrings.TransactionChangeItem);
                try
                {
                    XmlNode emitSpecificCell = null;

                    if (_scope.TryExecute(GetTableOperation(action), out emitSpecificCell))
                    {
                        // A false result from TryExecute rolls back. Exceptions are also rolled
                        // back and swallowed, so a failure here is silent.
                        m_Owner.CommitTransaction();

                        bool anchorSelected = false;

                        if ((action == Action.InsertRowAbove) || (action == Action.InsertRowBelow) ||
                                        (action == Action.InsertColumnBefore) || (action == Action.InsertColumnAfter))
                        {
                            // adjust insertion point
                            if (anchor.SegmentCount == 1)
                            {
                                anchor.Select();
                                anchorSelected = true;
                            }
                        }

                        if (!anchorSelected)
                        {
                            if ((action == Action.MergeCells) && (emitSpecificCell != null))
                            {
                                m_Owner.Selection.SelectCell();
                            }
                            else if (emitSpecificCell != null)
                            {
                                EditorSelectionRange range = new EditorSelectionRange(m_Owner);
                                range.SelectNode(emitSpecificCell);
                                range.Collapse(true);
                                range.Refresh();
                            }
                        }

                        m_Owner.RefreshDocument();
                    }
                    else
                    {
                        m_Owner.RollbackTransaction();
                    }
                }
                catch
                {
                    m_Owner.RollbackTransaction();
                }
            }
            finally
            {
                UpdateSelection = true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specified action can be performed on the current document.
        /// </summary>
        /// <param name="action">One of the enum members that identifies the action about which to query the owner object.</param>
        /// <returns>True if the specified action can be performed; otherwise, false.</returns>
        public bool CanExecute(Action action)
        {
            if (_scope == null)
            {
                return false;
            }

            switch (action)
            {
                case Action.SelectTable:
                case Action.DeleteTable:
                    return _scope.IsTableFound;

                case Action.SelectRow:
                case Action.DeleteRows:
                    return _scope.IsSingleRow;

                case Action.SelectColumn:
                case Action.DeleteColumns:
                    return _scope.IsSingleColumn;

                case Action.InsertColumnBefore:
                case Action.InsertColumnAfter:
                case Action.InsertRowAbove:
                case Action.InsertRowBelow:
                case Action.MergeCells:
                    return _scope.IsSelectionValid;

                case Action.SelectCell:
                    return _scope.IsSingleCell;

                case Action.SplitCells:
                    return _scope.IsMergedCell;

                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Invokes the properties dialogs.
        /// </summary>
        /// <param name="type">The property type to edit.</param>
        public void ShowDialog(DialogType type)
        {
            if (_scope == null)
            {
                return;
            }

            // The checks are independent ifs, but each enum value matches only one of them.
            if (type == DialogType.Table)
            {
                m_Owner.ApplyElementCommand(ElementGroup.Table);
            }
            if (type == DialogType.Column)
            {
                m_Owner.ApplyElementCommand(ElementGroup.Column);
            }
            if (type == DialogType.Row)
            {
                m_Owner.ApplyElementCommand(ElementGroup.Row);
            }
            if (type == DialogType.Cell)
            {
                m_Owner.ApplyElementCommand(ElementGroup.Cell);
            }
        }

        /// <summary>
        /// Checks whether the specific dialog of table can be invoked.
        /// </summary>
        /// <param name="type">The property type to edit.</param>
        /// <returns>Return true if the specified dialog of table can be invoked; false otherwise.</returns>
        public bool CanShowDialog(DialogType type)
        {
            if (_scope == null)
            {
                return false;
            }

            if (type == DialogType.Table)
            {
                return _scope.IsTableFound;
            }

            if (type == DialogType.Column)
            {
                return _scope.IsSingleColumn;
            }

            if (type == DialogType.Row)
            {
                return _scope.IsSingleRow;
            }

            if (type == DialogType.Cell)
            {
                return _scope.IsSingleCell;
            }

            return false;
        }

        /// <summary>
        /// Specifies table operations that can be performed using the <see cref="M:C1.Win.NormeRel.Table.Execute(C1.Win.NormeRel.Table.Action)"/> and 
        /// <see cref="M:C1.Win.NormeRel.Table.CanExecute(C1.Win.NormeRel.Table.Action)"/> methods.
        /// </summary>


        public enum Action
        {
            /// <summary>Selects the entire table.</summary>

            SelectTable,
            /// <summary>Selects the current row.</summary>

            SelectRow,
            /// <summary>Selects the current column.</summary>

            SelectColumn,
            /// <summary>Selects the current cell.</summary>

            SelectCell,
            /// <summary>Deletes the selected table, the current row, or the current column.</summary>
            DeleteTable,
            /// <summary>Deletes the current row.</summary>
            DeleteRows,
            /// <summary>Deletes the current column.</summary>
            DeleteColumns,
            /// <summary>Inserts a column to the left of the active column.</summary>
            InsertColumnBefore,
            /// <summary>Inserts a column to the right of the active column.</summary>
            InsertColumnAfter,
            /// <summary>Inserts a row above the active row.</summary>
            InsertRowAbove,
            /// <summary>Inserts a row beneath the active row.</summary>
            InsertRowBelow,
            /// <summary>Merges selected cells into one cell.</summary>
            MergeCells,
            /// <summary>Splits a cell into multiple cells.</summary>
            SplitCells,
        }

                /// <summary>
        /// Specifies the property type to edit using the <see cref="M:C1.Win.NormeRel.Table.ShowDialog(C1.Win.NormeRel.Table.DialogType)"/> and 
        /// <see cref="M:C1.Win.NormeRel.Table.CanShowDialog(C1.Win.NormeRel.Table.DialogType)"/> methods.
        /// </summary>
        public enum DialogType
        {
            /// <summary>
            /// Tables
            /// </summary>
            Table,
            /// <summary>
            /// Rows
            /// </summary>
            Row,
            /// <summary>
            /// Columns
            /// </summary>
            Column,
            /// <summary>
            /// Cells
            /// </summary>
            Cell,
        }

    }
}
