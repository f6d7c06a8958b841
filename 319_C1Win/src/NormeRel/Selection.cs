/*
 * Keeps the editor's current selection as a set of text ranges, together with a cached list of the
 * XHTML elements that enclose it, and answers state queries about tables, lists, comments,
 * anchors, images, bookmarks and indenting. Reload is the central step. It replaces the ranges,
 * rebuilds the enclosing-element scope and its lowercase tag names, and recreates the table helper
 * and the Table, List and Comments command objects, so these describe the selection as of the last
 * Reload. Character offsets are counted lazily by walking pointers and stay cached until Reload or
 * a setter changes them. Table runs table commands in editor transactions and turns off
 * table-selection restore while it does.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.Common;
using C1.Win.Xhtml;
using System.Collections.Specialized;
using System.Web;
using C1.Win.NormeRel.UICustomization;

namespace C1.Win.NormeRel
{
    /// <summary>
	/// This type supports the NormeRel infrastructure and is not 
	/// intended to be used directly from your code.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class Selection : C1TextRange, IDisposable
    {
        #region Fields (6)

        /// <summary>
        /// Assigned only in Reload, so the table queries and commands below depend on Reload having
        /// run.
        /// </summary>
        private XHTMLTableHelper _tableHelper;
        /// <summary>
        /// Null when Reload found the selection outside a table, so the public Table property can
        /// return null.
        /// </summary>
        private Table _table;
        private List _list;
        private Comments _comments;

        /// <summary>
        /// The value -1 means not yet computed. The getters fill these values by counting character
        /// moves, and Reload resets them.
        /// </summary>
        private int _selectionStart = -1;
        private int _selectionLength = -1;
        private HTMLCurrentStyle _htmlCurrentStyle = null;

        #endregion Fields

        #region Internal Constructors (1)

        /// <summary>
        /// The helpers and command objects remain unset until the first Reload.
        /// </summary>
        internal Selection(NormeRel editor) :
            base(editor)
        {
            _selectionStart = -1;
            _selectionLength = -1;
            _htmlCurrentStyle = null;
        }

        #endregion Internal Constructors

        #region Public Properties (3)

        /// <summary>
        /// Gets an object that represents a Table in the current selection.
        /// </summary>
        public Table Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Gets an object that represents a List in the current selection. 
        /// </summary>
        public List List
        {
            get { return _list; }
        }

        /// <summary>
        /// Gets an object which represents a Comment in the current selection.
        /// </summary>
        public Comments Comments
        {
            get { return _comments; }
        }

        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// Gets the current selection's style.
        /// </summary>
        internal HTMLCurrentStyle CurrentStyle
        {
            get
            {
                // Created on first use for this selection and dropped by Reload, so it is rebuilt
                // for each new selection.
                if (_htmlCurrentStyle == null)
                    _htmlCurrentStyle = new HTMLCurrentStyle(this.Editor, this);
                return _htmlCurrentStyle;
            }
        }

        #endregion Internal Properties

        #region Internal Methods (19)

        /// <summary>
        /// Offsets and the style cache are reset first, so stale values from the previous selection
        /// are never returned. Comments reads comment-support flags when it is constructed, so its
        /// answers stay fixed until the next Reload. List reads the editor's selection later, when
        /// its helper is first used.
        /// </summary>
        internal void Reload(XmlNode scope, C1TextRange ranges)
        {
            Clear();
            _selectionStart = -1;
            _selectionLength = -1;
            _htmlCurrentStyle = null;
            for (int i = 0; i < ranges.Count; i++)
            {
                Add(ranges[i]);
            }

            // The scope list is refilled for the new scope node, and its names are stored in lower
            // case, so later checks such as Contains("dt") are effectively case-insensitive.
            XmlNodeHelper.BuildScope(scope, _scope);
            _tagsInScope.Clear();
            for (int i = 0; i < _scope.Count; i++)
                _tagsInScope.Add(_scope[i].Name.ToLowerInvariant());

            _tableHelper = new XHTMLTableHelper(ranges);
            // A Table command object exists only when the helper reports the selection inside a
            // table.
            _table = _tableHelper.SelectionInsideTable ? new Table(this.Editor, _tableHelper) : null;
            _list = new List(this.Editor);
            _comments = new Comments(this.Editor);
        }
        
        internal int SelectionStart
        {
            get
            {
                // In Source mode without a WebBrowser, the offset comes straight from the source
                // view and the cache is not used.
                if (this.Editor.Mode == EditorMode.Source && this.Editor.Source.WebBrowser == null)
                    return this.Editor.Source.SelectionStart;
                // Counts the successful one-character moves from a copy of Start in the false
                // direction, which is the opposite of the true direction that SelectionLength uses
                // to walk toward End. The count is cached as the start offset.
                if (_selectionStart == -1)
                {
                    C1TextPointer position = new C1TextPointer(this.Editor, this.Start);
                    _selectionStart = 0;
                    while (position.Move(MoveUnit.Character, false))
                    {
                        _selectionStart++;
                    }
                }
                return _selectionStart;
            }
            set
            {
                // Negative offsets are rejected in both modes.
                if (value < 0)
                    throw new ArgumentOutOfRangeException();

                if (this.Editor.Mode == EditorMode.Source && this.Editor.Source.WebBrowser == null)
                {
                    this.Editor.Source.SelectionStart = value;
                }
                else
                {
                    // An unchanged offset returns early, which also skips Select.
                    if (value == _selectionStart)
                        return;

                    // A relative move from the current Start is used only when Start lies under
                    // the body element and a cached offset exists. For example, cached 10 and
                    // value 14 moves 4 characters.
                    bool startOrEndSetted = XmlNodeHelper.GetParentWithName(this.Start.Node, new List<string>(new string[]{"body"})) != null;
                    C1TextPointer position = null;
                    if (startOrEndSetted && _selectionStart != -1)
                    {
                        position = new C1TextPointer(this.Editor, this.Start);
                        position.Move(MoveUnit.Character, value - _selectionStart);
                    }
                    else
                    {
                        // Otherwise the pointer starts at the body's first child, is normalized to
                        // the right, and then moves value characters from there.
                        XmlNode node = XmlNodeHelper.GetBodyElement(this.Editor.Document);
                        position = new C1TextPointer(this.Editor, node, 0, node, node.FirstChild);
                        position.NormalizeToRight(true);
                        position.Move(MoveUnit.Character, value);
                    }

                    Start.MoveTo(position);
                    // When a length is cached, End is placed that many characters after the new
                    // start, so the selection keeps its length.
                    if (_selectionLength != -1)
                    {
                        position.Move(MoveUnit.Character, _selectionLength);
                        End.MoveTo(position);
                    }

                    _selectionStart = value;
                    Select();
                }
            }
        }
        
        internal int SelectionLength
        {
            get
            {
                if (this.Editor.Mode == EditorMode.Source && this.Editor.Source.WebBrowser == null)
                    return this.Editor.Source.SelectionLength;
                // Adds up, for each range, the forward character moves needed to reach that
                // range's end. Ranges of 3 and 2 characters give 5.
                if (_selectionLength == -1)
                {
                    C1TextPointer position = new C1TextPointer(this.Editor, this.Start);
                    _selectionLength = 0;
                    for (int i = 0; i < this.Count; i++)
                    {
                        position.MoveTo(this[i].StartPosition);
                        while (position < this[i].EndPosition)
                        {
                            position.Move(MoveUnit.Character, true);
                            _selectionLength++;
                        }
                    }
                }
                return _selectionLength;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException();

                if (this.Editor.Mode == EditorMode.Source && this.Editor.Source.WebBrowser == null)
                {
                    this.Editor.Source.SelectionLength = value;
                }
                else
                {
                    // With no cached length, End is reset to Start and moved value characters.
                    // With a cached length, End moves by the difference, so going from 5 to 2
                    // moves it by -3.
                    if (_selectionLength == -1)
                    {
                        this.End.MoveTo(this.Start);
                        this.End.Move(MoveUnit.Character, value);
                    }
                    else
                    {
                        int delta = value - _selectionLength;
                        this.End.Move(MoveUnit.Character, delta);
                    }

                    _selectionLength = value;
                    Select();
                }
            }
        }

        /// <summary>
        /// Applies only in WYSIWYG mode with a single range. The scope tags are checked from the
        /// last entry backward. If hr is found first, the result is false. If an inline or
        /// paragraph element is found first, the result is true.
        /// </summary>
        internal bool IsAnchorEnabled
        {
            get
            {
                bool result = false;
                if (this.Editor.Mode == EditorMode.WYSIWYG)
                {
                    if (Count == 1)
                    {
                        for (int i = _tagsInScope.Count - 1; i >= 0; i--)
                            if (String.Equals(_tagsInScope[i], "hr"))
                                return false;
                            else if (this.Editor.IsInlineElement(_tagsInScope[i]) || this.Editor.IsParagraphElement(_tagsInScope[i]))
                                return true;

                        // If no tag decides, every node from the start node to the end node must
                        // be text, inline or an object element. A null start gives false.
                        XmlNode end = GetNodeForTableInsertion(this.End);
                        XmlNode start = GetNodeForTableInsertion(this.Start);
                        result = start != null;
                        while (start != null)
                        {
                            if (!IsNodeApplicableForAnchor(start))
                            {
                                result = false;
                                break;
                            }
                            else if (start == end)
                                break;
                            else
                                start = XmlNodeHelper.GetNextXmlNode(start, end, true);
                        }
                    }
                }
                return result;
            }
        }

        internal bool IsInsideDefinitionTerm
        {
            get
            {
                return _tagsInScope.Contains("dt");
            }
        }

        /// <summary>
        /// Returns true, if selection belongs to anchor with name attribute set.
        /// This will enable bookmark dialog and indicate that current range is inside bookmark.
        /// </summary>
        internal bool IsBookmark
        {
            get
            {
                for (int i = _scope.Count - 1; i >= 0; i--)
                {
                    if( String.Equals(_scope[i].Name, "a", StringComparison.OrdinalIgnoreCase)
                        && _scope[i].Attributes["name"] != null )
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal bool IsFlashMovie
        {
            get
            {
                return _tagsInScope.Contains(Tags.GetTag(XHTMLTagIndexes.Object));
            }
        }

        internal bool IsImage
        {
            get
            {
                return _tagsInScope.Contains(Tags.GetTag(XHTMLTagIndexes.Image));
            }
        }

        /// <summary>
        /// Uses the List object created by the last Reload.
        /// </summary>
        internal bool IsInsideList
        {
            get
            {
                return _list.SelectionInsideList;
            }
        }

        /// <summary>
        /// Unlike Comments, this reads the editor's comment support each time it is called, so it
        /// reflects the current state rather than the state at the last Reload.
        /// </summary>
        internal bool IsInsideComment
        {
            get
            {
                return this.Editor.CommentSupport.IsSelectionInsideComment;
            }
        }

        internal bool IsBetweenCommentMarkers
        {
            get
            {
                return this.Editor.CommentSupport.IsSelectionBetweenCommentMarkers;
            }
        }

        internal bool IsSingleCellSelected
        {
            get
            {
                // These table queries delegate to the helper built from the ranges at the last
                // Reload.
                return _tableHelper.SingleCellSelected;
            }
        }

        internal bool IsSingleSpanedCellSelected
        {
            get
            {
                return _tableHelper.SingleSpanedCellSelected;
            }
        }

        internal bool IsSingleRowSelected
        {
            get
            {
                return _tableHelper.SingleRowSelected;
            }
        }

        internal bool IsSingleColumnSelected
        {
            get
            {
                return _tableHelper.SingleColumnSelected;
            }
        }

        internal bool IsInsideTable
        {
            get
            {
                return _tableHelper.SelectionInsideTable;
            }
        }

        internal bool AreOnlyCellsSelected
        {
            get
            {
                return _tableHelper.OnlyCellsSelected;
            }
        }

        internal bool IsAlignEquals(VerticalAlignment vAlign, HorizontalAlignment hAlign)
        {
            // Both the horizontal and the vertical alignment must match.
            return _tableHelper.HAlign == hAlign && _tableHelper.VAlign == vAlign;
        }

        internal void SelectTable()
        {
            _tableHelper.SelectTable(this.Editor);
        }

        internal void SelectTableCell()
        {
            _tableHelper.SelectCell(this.Editor);
        }

        internal void SelectTableRow()
        {
            _tableHelper.SelectRow(this.Editor);
        }

        internal void SelectTableColumn()
        {
            _tableHelper.SelectColumn(this.Editor);
        }

        internal void SelectTableCells(List<XmlNode> cells)
        {
            this.Editor.TableBehaviours.SelectCells(cells);
        }

        /// <summary>
        /// With several cells selected, the first selected cell becomes the target and the custom
        /// selection is cleared. With one cell, the target is the next sibling cell, or else the
        /// first cell of the next row. If neither exists, a row is inserted below inside a
        /// transaction. A failed insertion is rolled back and the selection stays as it is.
        /// </summary>
        internal void SelectNextCell()
        {
            List<XmlNode> cells = _tableHelper.GetSelectedCells();
            if (cells.Count > 0)
            {
                bool hasCustomSelection = cells.Count > 1;
                XmlNode cell = null;
                if (hasCustomSelection)
                    cell = cells[0];
                else
                {
                    XmlNode nextDataCell = cells[0].NextSibling;
                    XmlNode nextRow = cells[0].ParentNode.NextSibling;
                    if (nextDataCell == null && nextRow != null)
                        nextDataCell = nextRow.FirstChild;
                    cell = nextDataCell;
                };
                if (cell == null)
                {
                    this.Editor.BeginTransaction(StringResources.sTransactionChangeItem);
                    try
                    {
                        _tableHelper.Execute( TableAction.InsertBelow, out cell );
                        this.Editor.CommitTransaction();
                        // After the insertion is committed, the first cell of the row following
                        // the current cell's row is preferred over the cell that Execute returned.
                        XmlNode nextRow = cells[0].ParentNode.NextSibling;
                        if (nextRow != null)
                            cell = nextRow.FirstChild;
                    }
                    catch
                    {
                        this.Editor.RollbackTransaction();
                        cell = null;
                    }
                }
                if (cell != null)
                {
                    if (hasCustomSelection)
                        this.Editor.TableBehaviours.ClearCustomSelection();
                    // A normalized range over the target cell is selected, which moves the
                    // selection into that cell.
                    C1TextRange range = this.Editor.CreateRange(cell);
                    range.Normalize();
                    range.Select();
                }
            }
        }

        /// <summary>
        /// Mirrors SelectNextCell without inserting rows, so at the first cell of the table nothing
        /// happens.
        /// </summary>
        internal void SelectPreviousCell()
        {
            List<XmlNode> cells = _tableHelper.GetSelectedCells();
            if (cells.Count > 0)
            {
                bool hasCustomSelection = cells.Count > 1;
                XmlNode cell = null;
                if (hasCustomSelection)
                    cell = cells[0];
                else
                {
                    XmlNode prevDataCell = cells[0].PreviousSibling;
                    XmlNode prevRow = cells[0].ParentNode.PreviousSibling;
                    if (prevDataCell == null && prevRow != null)
                        prevDataCell = prevRow.LastChild;
                    cell = prevDataCell;
                };
                if (cell != null)
                {
                    if (hasCustomSelection)
                        this.Editor.TableBehaviours.ClearCustomSelection();
                    C1TextRange range = this.Editor.CreateRange(cell);
                    range.Normalize();
                    range.Select();
                }
            }
        }

        internal void ApplyTableStyle(string tag, string styleClassName)
        {
            // The style is applied only when the helper accepts this tag and class combination.
            if (_tableHelper.CanApply(tag, styleClassName))
                _tableHelper.ApplyStyle(tag, styleClassName);
        }

        internal bool CanApplyTableStyle(string tag, string styleClassName)
        {
            return _tableHelper.CanApply(tag, styleClassName);
        }

        /// <summary>
        /// Holds the cells saved by StoreTableSelection so that RestoreTableSelection can select
        /// them again.
        /// </summary>
        private List<XmlNode> _tableSelection = new List<XmlNode>();
        /// <summary>
        /// Table.Execute sets this to false during structural edits and sets it back to true in its
        /// finally block.
        /// </summary>
        private bool _useRestoreTableSelection = true;

        internal bool UseRestoreTableSelection
        {
            get
            {
                return _useRestoreTableSelection;
            }
            set
            {
                _useRestoreTableSelection = value;
            }
        }

        internal void StoreTableSelection()
        {
            // The list is cleared every time, so a store that saves nothing also discards the
            // previously saved cells.
            _tableSelection.Clear();
            // Cells are saved only for multi-cell, cells-only selections. Cells with no parent are
            // skipped.
            if (
                _useRestoreTableSelection &&
                _tableHelper.OnlyCellsSelected &&
                !_tableHelper.SingleCellSelected
            )
            {
                List<XmlNode> cells = _tableHelper.GetSelectedCells();
                foreach (XmlNode cell in cells)
                    if (cell.ParentNode != null)
                        _tableSelection.Add(cell);
            }
        }

        internal void RestoreTableSelection()
        {
            // Restoring also requires that the current selection still consists only of cells.
            if (
                _useRestoreTableSelection &&
                _tableSelection.Count > 0 &&
                _tableHelper.OnlyCellsSelected
            )
                SelectTableCells(_tableSelection);
        }

        internal void IncreaseIndent()
        {
            // Indenting wraps the selection in blockquote, and outdenting removes that wrapping.
            this.Editor.Selection.ApplyFormatting("blockquote", null, new Range.ApplyBlockquoteTag());
        }

        internal void DecreaseIndent()
        {
            this.Editor.Selection.RemoveFormatting("blockquote", new Range.RemoveBlockquoteTag());
        }

        internal bool CanChangeIndent()
        {
            // Indent changes are allowed only outside tables and lists.
            return
                !this.IsInsideTable &&
                !this.IsInsideList;
        }

        #endregion Internal Methods

        #region Private Methods (2)

        bool IsNodeApplicableForAnchor(XmlNode Node)
        {
            if (Node == null)
                return false;
            else
                return
                    XmlNodeHelper.IsTextNode(Node) ||
                    Editor.IsInlineElement(Node.Name) ||
                    XmlNodeHelper.IsObjectTag(Node.Name);
        }

        /// <summary>
        /// Prefers an object element directly left of the pointer, then one directly right of it,
        /// and otherwise returns the pointer's own node.
        /// </summary>
        XmlNode GetNodeForTableInsertion(C1TextPointer position)
        {
            if ( position.LeftNode != null && XmlNodeHelper.IsObjectTag(position.LeftNode.Name) )
                return position.LeftNode;
            if (position.RightNode != null && XmlNodeHelper.IsObjectTag(position.RightNode.Name))
                return position.RightNode;
            else
                return position.Node;
        }


        #endregion Private Methods

        /// <summary>
        /// Filled in Reload. _tagsInScope holds the lowercase names of these nodes in the same
        /// order.
        /// </summary>
        List<XmlNode> _scope = new List<XmlNode>();
        StringCollection _tagsInScope = new StringCollection();

        #region IDisposable Members

        public void Dispose()
        {
            // Only the editor reference is released. The helpers and scope lists stay assigned.
            this.Editor = null;
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Table commands for a selection inside a table, bound to the XHTMLTableHelper from the Reload
    /// that created this object.
    /// </summary>
    public sealed class Table
    {
        public enum Action
        {
            SelectTable = 0,
            SelectRow,
            SelectColumn,
            SelectCell,
            DeleteTable,
            DeleteRows,
            DeleteColumns,
            InsertColumnBefore,
            InsertColumnAfter,
            InsertRowAbove,
            InsertRowBelow,
            MergeCells,
            SplitCells
        }

        public enum DialogType
        {
            Table = 0,
            Row,
            Column,
            Cell
        }

        XHTMLTableHelper _tableHelper;

        NormeRel _editor;

        internal Table(NormeRel editor, XHTMLTableHelper helper)
        {
            _editor = editor;
            _tableHelper = helper;
        }

        /// <summary>
        /// Forwards to the selection's restore flag, which Execute switches off during edits.
        /// </summary>
        bool UseRestoreTableSelection
        {
            get
            {
                return _editor.Selection.UseRestoreTableSelection;
            }
            set
            {
                _editor.Selection.UseRestoreTableSelection = value;
            }
        }

        /// <summary>
        /// Maps only the editing actions. Selection actions have no TableAction and throw here, so
        /// Execute handles them before it calls this method.
        /// </summary>
        TableAction ConvertAction(Action action)
        {
            if (action == Action.DeleteTable)
                return TableAction.DeleteTable;
            if (action == Action.DeleteRows)
                return TableAction.DeleteRows;
            if (action == Action.DeleteColumns)
                return TableAction.DeleteColumns;
            if (action == Action.InsertColumnBefore)
                return TableAction.InsertBefore;
            if (action == Action.InsertColumnAfter)
                return TableAction.InsertAfter;
            if (action == Action.InsertRowAbove)
                return TableAction.InsertAbove;
            if (action == Action.InsertRowBelow)
                return TableAction.InsertBelow;
            if (action == Action.MergeCells)
                return TableAction.Merge;
            if (action == Action.SplitCells)
                return TableAction.Split;

            throw new ArgumentOutOfRangeException();
        }

        public void Execute(Action action)
        {
            if (_tableHelper == null)
                return;
            // The ranges are captured before the edit, so that an insertion can select the
            // original ranges again afterwards.
            C1TextRange ranges = _editor.GetSelectionRanges();
            if (action == Action.SelectTable)
            {
                _tableHelper.SelectTable(_editor);
            }
            else if (action == Action.SelectRow)
            {
                _tableHelper.SelectRow(_editor);
            }
            else if (action == Action.SelectColumn)
            {
                _tableHelper.SelectColumn(_editor);
            }
            else if (action == Action.SelectCell)
            {
                _tableHelper.SelectCell(_editor);
            }
            else
            {
                // Restore is turned off for the whole edit, and the finally block turns it back on
                // even if an exception occurs.
                this.UseRestoreTableSelection = false;
                try
                {
                    _editor.BeginTransaction(StringResources.sTransactionChangeItem);
                    try
                    {
                        XmlNode newNode = null;
                        TableAction tableAction = ConvertAction(action);
                        // A false result from the helper rolls the transaction back, and the
                        // selection is not reloaded.
                        if (_tableHelper.Execute(tableAction, out newNode))
                        {
                            _editor.CommitTransaction();
                            // After a row or column insertion with a single range, the old ranges
                            // are selected again. After a merge, the merged cell is selected. Any
                            // other returned node gets a collapsed range on that node. The
                            // selection is then reloaded.
                            if ((tableAction == TableAction.InsertAbove || tableAction == TableAction.InsertBelow ||
                                tableAction == TableAction.InsertBefore || tableAction == TableAction.InsertAfter) && ranges.Count == 1){
                                ranges.Select();
                            }
                            else if (tableAction == TableAction.Merge && newNode != null)
                                _editor.Selection.SelectTableCell();
                            else if (newNode != null)
                            {
                                Range range = new Range(_editor);
                                range.MoveToNode(newNode);
                                range.Collapse(true);
                                range.Select();
                            }
                            _editor.ReloadSelection();
                        }
                        else
                            _editor.RollbackTransaction();
                    }
                    catch
                    {
                        _editor.RollbackTransaction();
                    }
                }
                finally
                {
                    this.UseRestoreTableSelection = true;
                }
            }
        }

        public bool CanExecute(Action action)
        {
            if (_tableHelper == null)
                return false;
            // Each action requires the helper state that matches its scope. For example,
            // DeleteRows needs a single row and SplitCells needs a single spanned cell.
            switch (action)
            {
                case Action.SelectTable:
                case Action.DeleteTable:
                    return _tableHelper.SelectionInsideTable;
                case Action.SelectRow:
                case Action.DeleteRows:
                    return _tableHelper.SingleRowSelected;
                case Action.SelectColumn:
                case Action.DeleteColumns:
                    return _tableHelper.SingleColumnSelected;
                case Action.InsertColumnBefore:
                case Action.InsertColumnAfter:
                case Action.InsertRowAbove:
                case Action.InsertRowBelow:
                case Action.MergeCells:
                    return _tableHelper.OnlyCellsSelected;
                case Action.SelectCell:
                    return _tableHelper.SingleCellSelected;
                case Action.SplitCells:
                    return _tableHelper.SingleSpanedCellSelected;
            }
            return false;
		}

		public void ShowDialog(DialogType type)
		{
            if (_tableHelper == null)
                return;
            // Each dialog type opens the editor's item dialog for the matching table tag. The
            // checks are separate ifs, but the types exclude each other, so at most one dialog
            // opens.
            if (type == DialogType.Table)
            {
                _editor.EditItem(XHTMLTagIndexes.Table);
            }
            if (type == DialogType.Column)
            {
                _editor.EditItem(XHTMLTagIndexes.TableColumn);
            }
            if (type == DialogType.Row)
            {
                _editor.EditItem(XHTMLTagIndexes.TableRow);
            }
            if (type == DialogType.Cell)
            {
                _editor.EditItem(XHTMLTagIndexes.TableCell);
            }
		}

		public bool CanShowDialog(DialogType type)
		{
            if (_tableHelper == null)
                return false;
            // Uses the same conditions as the matching select actions in CanExecute.
            if (type == DialogType.Table)
            {
                return _tableHelper.SelectionInsideTable;
            }
            if (type == DialogType.Column)
            {
                return _tableHelper.SingleColumnSelected;
            }
            if (type == DialogType.Row)
            {
                return _tableHelper.SingleRowSelected;
            }
            if (type == DialogType.Cell)
            {
                return _tableHelper.SingleCellSelected;
            }
            return false;
		}

	}
}
