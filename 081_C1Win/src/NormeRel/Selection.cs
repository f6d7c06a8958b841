/*
 * Wraps the editor's current selection as a text range and exposes facts about it, along with
 * three command objects for tables, lists and comments. Reload replaces the ranges, rebuilds the
 * chain of enclosing nodes and their lower-cased tag names, and creates a new table helper and new
 * Table, List and Comments objects. All of these describe the selection as it was at the last
 * Reload. Character offsets for start and length are computed on demand by walking text pointers
 * and cached until the next Reload. Table and List read the restore flag and list state back
 * through the editor's Selection, and multi-step table and numbering edits run inside editor
 * transactions that are rolled back when an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using C1.Win.Xhtml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.UICustomization;
using Xml = System.Xml;
using StringResources = C1.Win.NormeRel.Internal.StringResources;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Represents a selection in the document.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class Selection : C1TextRange, IDisposable
    {
        /// <summary>
        /// Built only in Reload from the new ranges. The table queries and table commands below
        /// dereference it directly, so they need Reload to have run first.
        /// </summary>
        private XHTMLTableHelper _tableHelper;
        /// <summary>
        /// Null when the helper built at the last Reload did not report the selection inside a
        /// table, so callers of the Table property must check for null.
        /// </summary>
        private Table _table;
        private List _list;
        private Comments _comments;
        /// <summary>
        /// Nodes enclosing the selection, as filled in by XmlNodeHelper.BuildScope during each
        /// Reload. IsBookmark reads this list directly.
        /// </summary>
        private List<Xml.XmlNode> _scope = new List<Xml.XmlNode>();
        /// <summary>
        /// Lower-cased names of the _scope nodes, kept in the same order. Because they are
        /// lower-cased, the tag checks below can use plain case-sensitive Contains and Equals and
        /// still match upper-case markup.
        /// </summary>
        private StringCollection _scopeTags = new StringCollection();
        /// <summary>
        /// Cells saved by StoreTableSelection so RestoreTableSelection can select them again after
        /// the document changes.
        /// </summary>
        private List<Xml.XmlNode> _tableSelectedCells = new List<Xml.XmlNode>();

        /// <summary>
        /// A value of -1 means the offset is not yet known. The getters count characters and cache
        /// the result, the setters keep the cache in step, and Reload resets both to -1.
        /// </summary>
        private int _selectionStart, _selectionLength;
        /// <summary>
        /// Created on first use of CurrentStyle and dropped by Reload, so it is rebuilt for the new
        /// selection.
        /// </summary>
        private HTMLCurrentStyle _currentStyle;

        internal Selection(NormeRel editor) : base(editor)
        {
            // Both offsets start unknown. The ranges, scope and helpers stay empty until the first
            // Reload.
            _selectionStart = -1;
            _selectionLength = -1;
            _currentStyle = null;
        }

        /// <summary>
        /// Text nodes, elements the editor treats as inline, and object tags all count as inline,
        /// while a null node does not. IsAnchorEnabled uses this to decide whether a selection made
        /// of several nodes can become a link.
        /// </summary>
        private bool IsInline(Xml.XmlNode node)
        {
            if (node == null)
            {
                return false;
            }
            return XmlNodeHelper.IsTextNode(node) || Editor.IsInlineElement(node.Name) || XmlNodeHelper.IsObjectTag(node.Name);
        }

        /// <summary>
        /// An object-tag node next to the pointer is preferred over the pointer's container,
        /// checking the left side before the right. A caret beside an embedded object is therefore
        /// treated as being on that object.
        /// </summary>
        private Xml.XmlNode GetScope(C1TextPointer pointer)
        {
            if (pointer.LeftNode != null && XmlNodeHelper.IsObjectTag(pointer.LeftNode.Name))
            {
                return pointer.LeftNode;
            }
            if (pointer.RightNode != null && XmlNodeHelper.IsObjectTag(pointer.RightNode.Name))
            {
                return pointer.RightNode;
            }
            return pointer.Node;
        }

        /// <summary>
        /// Gets table selection interface.
        /// </summary>
        public Table Table
        {
            get
            {
                // Null outside a table, as judged at the last Reload.
                return _table;
            }
        }

        /// <summary>
        /// Gets list selection interface.
        /// </summary>
        public List List
        {
            get
            {
                // Replaced with a new instance on every Reload.
                return _list;
            }
        }

        /// <summary>
        /// Gets comments selection interface.
        /// </summary>
        public Comments Comments
        {
            get
            {
                // Replaced with a new instance on every Reload, so its cached flags match that
                // moment.
                return _comments;
            }
        }

        /// <summary>
        /// Gets current style collection interface.
        /// </summary>
        internal HTMLCurrentStyle CurrentStyle
        {
            get
            {
                // Created on first use and reused until Reload clears it.
                if (_currentStyle == null)
                {
                    _currentStyle = new HTMLCurrentStyle(Editor, this);
                }
                return _currentStyle;
            }
        }

        /// <summary>
        /// Resynchronizes selection with document.
        /// </summary>
        internal void Reload(Xml.XmlNode scope, C1TextRange ranges)
        {
            // Clear removes the ranges inherited from the base range, so only the given ranges
            // remain. The cached offsets and style are reset because they describe the previous
            // selection.
            Clear();
            _selectionStart = -1;
            _selectionLength = -1;
            _currentStyle = null;

            // Adds the given ranges in their original order, so this[i] matches ranges[i].
            for (int i = 0; i < ranges.Count; i++)
            {
                Add(ranges[i]);
            }

            // rebuild scope for this range
            XmlNodeHelper.BuildScope(scope, _scope);
            // The tag list is rebuilt from scratch on every Reload so that each index still lines
            // up with the same node in _scope.
            _scopeTags.Clear();
            for (int i = 0; i < _scope.Count; i++)
                _scopeTags.Add(_scope[i].Name.ToLowerInvariant());

            // update table selection
            _tableHelper = new XHTMLTableHelper(ranges);
            _table = _tableHelper.SelectionInsideTable ? new Table(Editor, _tableHelper) : null;

            // update list selection
            _list = new List(Editor);

            // update comments selection
            _comments = new Comments(Editor);
        }

        #region selection start
        /// <summary>
        /// Gets or sets start position of the selection.
        /// </summary>
        internal int SelectionStart
        {
            get
            {
                // In source mode without a browser, the source editor's own offset is returned and
                // no pointer walk happens.
                if (Editor.Mode == EditorMode.Source && Editor.Source.WebBrowser == null)
                {
                    return Editor.Source.SelectionStart;
                }
                // Counts how many single-character moves a pointer starting at Start can make in
                // the direction opposite to the forward moves used in SelectionLength, stopping
                // when Move fails. The count is cached. For example, a caret placed after the
                // first two characters allows two moves and then fails, giving 2.
                if (_selectionStart == -1)
                {
                    C1TextPointer pointer = new C1TextPointer(Editor, this.Start);
                    _selectionStart = 0;
                    while (pointer.Move(MoveUnit.Character, false))
                    {
                        _selectionStart++;
                    }
                }
                return _selectionStart;
            }
            set
            {
                // Negative offsets are rejected before any mode check.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (Editor.Mode == EditorMode.Source && Editor.Source.WebBrowser == null)
                {
                    Editor.Source.SelectionStart = value;
                    return;
                }
                // If the value equals the cached offset, nothing moves and Select is not called
                // again.
                if (value == _selectionStart)
                {
                    return;
                }
                // A relative move is used only when Start lies under a body element and an offset
                // is already cached. Otherwise the position is found by walking from the start of
                // the body.
                bool isBody = XmlNodeHelper.GetParentWithName(this.Start.Node, new List<string>(new string[] { "body" })) != null;
                C1TextPointer pointer = null;
                if (isBody && _selectionStart != -1)
                {
                    // find new pointer relative to the old start pointer
                    pointer = new C1TextPointer(Editor, this.Start);
                    // Moves by the difference from the cached offset. For example, a cached 10 and
                    // a new value of 14 move the pointer 4 characters; a new value of 7 moves it
                    // -3.
                    pointer.Move(MoveUnit.Character, value - _selectionStart);
                }
                else
                {
                    // find new pointer with default algorithm
                    Xml.XmlNode body = XmlNodeHelper.GetBodyElement(this.Editor.Document);
                    // Places a pointer inside body before its first child, normalizes it rightward
                    // to the first valid position, and then moves value characters from there.
                    pointer = new C1TextPointer(Editor, body, 0, body, body.FirstChild);
                    pointer.NormalizeToRight(true);
                    pointer.Move(MoveUnit.Character, value);
                }
                // Start takes the new position. If a length is cached, End is placed that many
                // characters further on, so the selection keeps its size. If no length is cached,
                // End is left where it was.
                this.Start.MoveTo(pointer);
                if (_selectionLength != -1)
                {
                    pointer.Move(MoveUnit.Character, _selectionLength);
                    this.End.MoveTo(pointer);
                }
                // The offset is cached before Select pushes the moved range to the editor.
                _selectionStart = value;
                this.Select();
            }
        }
        #endregion
        #region selection length
        /// <summary>
        /// Gets or sets a number of characters in the currently selected text.
        /// </summary>
        internal int SelectionLength
        {
            get
            {
                // Source mode without a browser reports the source editor's length.
                if (Editor.Mode == EditorMode.Source && Editor.Source.WebBrowser == null)
                {
                    return Editor.Source.SelectionLength;
                }
                // Sums characters over every range. For each range, a pointer is placed at its
                // start and stepped forward one character at a time until it is no longer before
                // the range end. For example, ranges of 3 and 2 characters give 5. The sum is
                // cached until Reload or a setter changes it.
                if (_selectionLength == -1)
                {
                    C1TextPointer pointer = new C1TextPointer(Editor, this.Start);
                    _selectionLength = 0;
                    for (int i = 0; i < Count; i++)
                    {
                        pointer.MoveTo(this[i].StartPosition);
                        while (pointer < this[i].EndPosition)
                        {
                            pointer.Move(MoveUnit.Character, true);
                            _selectionLength++;
                        }
                    }
                }
                return _selectionLength;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (Editor.Mode == EditorMode.Source && Editor.Source.WebBrowser == null)
                {
                    Editor.Source.SelectionLength = value;
                    return;
                }
                // With no cached length, End is rebuilt from Start by moving value characters.
                // With a cached length, End moves only by the difference: a cached 5 and a new 3
                // give a delta of -2, which moves End back two characters. Start is never touched
                // here.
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
                this.Select();
            }
        }
        #endregion

        #region properties
        internal bool IsAnchorEnabled
        {
            // Only design mode with exactly one range can enable an anchor; every other case
            // returns false.
            get
            {
                bool res = false;
                if (Editor.Mode == EditorMode.Design && this.Count == 1)
                {
                    // Scans the scope tags from the last entry backwards. An hr tag disables the
                    // anchor at once, and the first inline or paragraph tag found enables it.
                    for (int i = _scopeTags.Count - 1; i >= 0; i--)
                    {
                        if (String.Equals(_scopeTags[i], "hr"))
                        {
                            return false;
                        }
                        if (Editor.IsInlineElement(_scopeTags[i]) || Editor.IsParagraphElement(_scopeTags[i]))
                        {
                            return true;
                        }
                    }

                    // If no scope tag decided the result, each end is resolved with GetScope, so
                    // an object next to a boundary counts as that boundary's node.
                    Xml.XmlNode end = GetScope(this.End);
                    Xml.XmlNode start = GetScope(this.Start);
                    // The result starts true only when a start node exists. Any node on the walk
                    // that is not inline turns it false.
                    res = start != null;
                    while (start != null)
                    {
                        if (!IsInline(start))
                        {
                            res = false;
                            break;
                        }
                        if (start == end)
                        {
                            break;
                        }
                        // Steps to the next node, bounded by end. The loop stops when it reaches
                        // end or runs out of nodes.
                        start = XmlNodeHelper.GetNextXmlNode(start, end, true);
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Determines whether selection inside element.
        /// </summary>
        internal bool IsInsideDefinitionTerm
        {
            get
            {
                // Checks for a dt tag anywhere in the scope, not only the innermost node.
                return _scopeTags.Contains("dt");
            }
        }

        /// <summary>
        /// Determines that selection inside bookmark.
        /// </summary>
        internal bool IsBookmark
        {
            get
            {
                // Matches the node name here ignoring case because it reads _scope directly. An
                // anchor counts as a bookmark only if it has a name attribute; an anchor with only
                // an href does not.
                for (int i = _scope.Count - 1; i >= 0; i--)
                {
                    if (String.Equals(_scope[i].Name, "a", StringComparison.OrdinalIgnoreCase) && _scope[i].Attributes["name"] != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Determines that selection inside flash movie.
        /// </summary>
        internal bool IsFlashMovie
        {
            get
            {
                // True when any enclosing node carries the tag name the tag table gives for the
                // object index.
                return _scopeTags.Contains(C1.Win.NormeRel.Internal.Common.Tags.GetTag(XHTMLTagIndexes.Object));
            }
        }

        /// <summary>
        /// Determines that selection inside image.
        /// </summary>
        internal bool IsImage
        {
            get
            {
                // True when any enclosing node carries the tag name the tag table gives for the
                // image index.
                return _scopeTags.Contains(C1.Win.NormeRel.Internal.Common.Tags.GetTag(XHTMLTagIndexes.Image));
            }
        }

        /// <summary>
        /// Determines that selection inside list.
        /// </summary>
        internal bool IsInsideList
        {
            get
            {
                // Delegates to the List facade created at the last Reload, so it needs Reload to
                // have run first.
                return _list.SelectionInsideList;
            }
        }

        /// <summary>
        /// Determines whether selection placed inside comment.
        /// </summary>
        internal bool IsInsideComment
        {
            get
            {
                // Reads the editor's comment support each time it is called, unlike Comments,
                // which keeps a snapshot taken when it was constructed.
                return Editor.CommentSupport.IsSelectionInsideComment;
            }
        }

        /// <summary>
        /// Determines whether selection placed between comment markers.
        /// </summary>
        internal bool IsBetweenCommentMarkers
        {
            get
            {
                // Also read live from the editor's comment support.
                return Editor.CommentSupport.IsSelectionBetweenCommentMarkers;
            }
        }
        #endregion

        #region table properties
        /// <summary>
        /// Determines whether selection covers single cell.
        /// </summary>
        internal bool IsSingleCellSelected
        {
            get
            {
                // All of the table flags below come from the helper built at the last Reload. They
                // do not follow later changes until ReloadSelection runs again.
                return _tableHelper.SingleCellSelected;
            }
        }

        /// <summary>
        /// Determines whether selection covers single spaned cell only.
        /// </summary>
        internal bool IsSingleSpanedCellSelected
        {
            get
            {
                return _tableHelper.SingleSpanedCellSelected;
            }
        }

        /// <summary>
        /// Determines whether selection covers entire row or part of a row.
        /// </summary>
        internal bool IsSingleRowSelected
        {
            get
            {
                return _tableHelper.SingleRowSelected;
            }
        }

        /// <summary>
        /// Determines whether selection covers entire column or part of a column.
        /// </summary>
        internal bool IsSingleColumnSelected
        {
            get
            {
                return _tableHelper.SingleColumnSelected;
            }
        }

        /// <summary>
        /// Determines whether selection covers a table or a part of a table.
        /// </summary>
        internal bool IsInsideTable
        {
            get
            {
                return _tableHelper.SelectionInsideTable;
            }
        }

        /// <summary>
        /// Determines whether selection covers only cells.
        /// </summary>
        internal bool AreOnlyCellsSelected
        {
            get
            {
                return _tableHelper.OnlyCellsSelected;
            }
        }

        /// <summary>
        /// Determines whether selected cells are aligned in a specified way.
        /// </summary>
        internal bool IsAlignEquals(VerticalAlignment vAlign, HorizontalAlignment hAlign)
        {
            // Both alignments must equal the helper's values; a match on only one of them gives
            // false.
            return _tableHelper.HAlign == hAlign && _tableHelper.VAlign == vAlign;
        }

        /// <summary>
        /// Selects entire table.
        /// </summary>
        internal void SelectTable()
        {
            // Selection changes are delegated to the helper, which works through the editor.
            _tableHelper.SelectTable(Editor);
        }

        /// <summary>
        /// Selects cell in which current selection is placed.
        /// </summary>
        internal void SelectTableCell()
        {
            _tableHelper.SelectCell(Editor);
        }

        /// <summary>
        /// Selects row (or rows) which currently selected cells placed in.
        /// </summary>
        internal void SelectTableRow()
        {
            _tableHelper.SelectRow(Editor);
        }

        /// <summary>
        /// Selects column (or columns) which currently selected cells placed in.
        /// </summary>
        internal void SelectTableColumn()
        {
            _tableHelper.SelectColumn(Editor);
        }

        /// <summary>
        /// Selects cells in a specified collection.
        /// </summary>
        internal void SelectTableCells(List<Xml.XmlNode> cells)
        {
            // Goes through the editor's table behaviours rather than the helper, so any cell list
            // can be selected, such as the one saved by StoreTableSelection.
            this.Editor.TableBehaviours.SelectCells(cells);
        }

        /// <summary>
        /// Selects cell after currently selected cell.
        /// </summary>
        internal void SelectNextCell()
        {
            // With several cells selected, the first cell becomes the target and the multi-cell
            // selection collapses onto it. With one cell selected, the target is its next sibling,
            // or else the first child of the next row. For example, the last cell of row 1 moves
            // to the first cell of row 2.
            List<Xml.XmlNode> cells = _tableHelper.GetSelectedCells();
            if (cells.Count > 0)
            {
                bool multicell = cells.Count > 1;

                Xml.XmlNode res = null;
                if (multicell)
                {
                    res = cells[0];
                }
                else
                {
                    Xml.XmlNode next = cells[0].NextSibling;
                    Xml.XmlNode nextParent = cells[0].ParentNode.NextSibling;
                    if (next == null && nextParent != null)
                    {
                        next = nextParent.FirstChild;
                    }
                    res = next;
                }

                // When no next cell exists, a row is inserted below inside a transaction, and the
                // first cell of the row after the original row becomes the target. If anything
                // throws, the transaction is rolled back, the target stays null and the selection
                // does not change.
                if (res == null)
                {
                    this.Editor.BeginTransaction(StringResources.sTransactionChangeItem);
                    try
                    {
                        _tableHelper.Execute(TableAction.InsertBelow, out res);
                        this.Editor.CommitTransaction();

                        Xml.XmlNode nextParent = cells[0].ParentNode.NextSibling;
                        if (nextParent != null)
                        {
                            res = nextParent.FirstChild;
                        }
                    }
                    catch
                    {
                        this.Editor.RollbackTransaction();
                        res = null;
                    }
                }

                if (res != null)
                {
                    // A custom multi-cell selection is cleared first, so it does not remain
                    // alongside the new caret range.
                    if (multicell)
                    {
                        Editor.TableBehaviours.ClearCustomSelection();
                    }
                    // Builds a range over the target cell, normalizes it and selects it in the
                    // editor.
                    C1TextRange newRange = Editor.CreateRange(res);
                    newRange.Normalize();
                    newRange.Select();
                }
            }
        }

        /// <summary>
        /// Selects cell before currently selected cell.
        /// </summary>
        internal void SelectPreviousCell()
        {
            // Mirrors SelectNextCell but moves backwards: to the previous sibling, or else to the
            // last child of the previous row. At the very first cell no row is inserted and
            // nothing changes.
            List<Xml.XmlNode> cells = _tableHelper.GetSelectedCells();
            if (cells.Count > 0)
            {
                bool multicell = cells.Count > 1;

                Xml.XmlNode res = null;
                if (multicell)
                {
                    res = cells[0];
                }
                else
                {
                    Xml.XmlNode next = cells[0].PreviousSibling;
                    Xml.XmlNode nextParent = cells[0].ParentNode.PreviousSibling;
                    if (next == null && nextParent != null)
                    {
                        next = nextParent.LastChild;
                    }
                    res = next;
                }

                if (res != null)
                {
                    if (multicell)
                    {
                        Editor.TableBehaviours.ClearCustomSelection();
                    }
                    C1TextRange newRange = Editor.CreateRange(res);
                    newRange.Normalize();
                    newRange.Select();
                }
            }
        }

        /// <summary>
        /// Applies specified tag with style class or without any style class.
        /// </summary>
        internal void ApplyTableStyle(string tag, string styleClassName)
        {
            // The style is applied only when the helper accepts this tag and class pair; otherwise
            // the call does nothing.
            if (_tableHelper.CanApply(tag, styleClassName))
            {
                _tableHelper.ApplyStyle(tag, styleClassName);
            }
        }

        internal bool CanApplyTableStyle(string tag, string styleClassName)
        {
            return _tableHelper.CanApply(tag, styleClassName);
        }

        /// <summary>
        /// While this is false, StoreTableSelection stores nothing and RestoreTableSelection does
        /// nothing. Table.Execute switches it off for the length of a structural edit.
        /// </summary>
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
            // The saved list is cleared first, so a selection that does not qualify leaves nothing
            // to restore.
            _tableSelectedCells.Clear();
            // Saves cells only for a selection of several cells and nothing else. Cells that no
            // longer have a parent node are skipped.
            if (_useRestoreTableSelection && _tableHelper.OnlyCellsSelected && !_tableHelper.SingleCellSelected)
            {
                foreach (Xml.XmlNode node in _tableHelper.GetSelectedCells())
                {
                    if (node.ParentNode != null)
                    {
                        _tableSelectedCells.Add(node);
                    }
                }
            }
        }

        internal void RestoreTableSelection()
        {
            // Restores only when cells were saved and the current helper still reports a selection
            // made only of cells.
            if (_useRestoreTableSelection && _tableSelectedCells.Count > 0 && _tableHelper.OnlyCellsSelected)
            {
                SelectTableCells(_tableSelectedCells);
            }
        }
        #endregion
        /// <summary>
        /// Storing and restoring are enabled by default.
        /// </summary>
        private bool _useRestoreTableSelection = true;

        internal void IncreaseIndent()
        {
            // Calls the editor's Selection rather than this instance, wrapping the selected blocks
            // in a blockquote.
            this.Editor.Selection.ApplyFormatting("blockquote", null, new Range.ApplyBlockquoteTag());
        }

        internal void DecreaseIndent()
        {
            // Removes one blockquote wrapping through the editor's Selection.
            this.Editor.Selection.RemoveFormatting("blockquote", new Range.RemoveBlockquoteTag());
        }

        internal bool CanChangeIndent()
        {
            // Indent changes are not offered inside tables or lists, which have their own level
            // commands.
            return !this.IsInsideTable && !this.IsInsideList;
        }


        #region IDisposable Members
        /// <summary>
        /// Release all used resources
        /// </summary>
        public void Dispose()
        {
            // Drops the editor reference. After this, any member that reaches Editor has no editor
            // to work with.
            this.Editor = null;
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    #region Table

    /// <summary>
    /// Represents table selection interface.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class Table
    {
        #region enums

        /// <summary>
        /// Describes table selection actions.
        /// </summary>
        public enum Action
        {
            /// <summary>
            /// Select entire table.
            /// </summary>
            SelectTable,
            /// <summary>
            /// Select row.
            /// </summary>
            SelectRow,
            /// <summary>
            /// Select column.
            /// </summary>
            SelectColumn,
            /// <summary>
            /// Select cell.
            /// </summary>
            SelectCell,
            /// <summary>
            /// Delete table.
            /// </summary>
            DeleteTable,
            /// <summary>
            /// Delete rows.
            /// </summary>
            DeleteRows,
            /// <summary>
            /// Delete columns.
            /// </summary>
            DeleteColumns,
            /// <summary>
            /// Insert a column before a selected column.
            /// </summary>
            InsertColumnBefore,
            /// <summary>
            /// Insert a column after a selected column.
            /// </summary>
            InsertColumnAfter,
            /// <summary>
            /// Insert a row above a selected row.
            /// </summary>
            InsertRowAbove,
            /// <summary>
            /// Insert a row below a selected row.
            /// </summary>
            InsertRowBelow,
            /// <summary>
            /// Merge two cells into one.
            /// </summary>
            MergeCells,
            /// <summary>
            /// Split a cell into a two cells.
            /// </summary>
            SplitCells
        }

        /// <summary>
        /// Describes dialog type.
        /// </summary>
        public enum DialogType
        {
            /// <summary>
            /// The properties of the table.
            /// </summary>
            Table,
            /// <summary>
            /// The properties of the row.
            /// </summary>
            Row,
            /// <summary>
            /// The properties of the column.
            /// </summary>
            Column,
            /// <summary>
            /// The properties of the cell.
            /// </summary>
            Cell
        }

        #endregion

        #region fields

        /// <summary>
        /// Helper and editor captured when Reload created this facade, so the answers reflect the
        /// selection at that moment.
        /// </summary>
        XHTMLTableHelper _helper;
        NormeRel _editor;

        #endregion

        #region constructors

        internal Table(NormeRel editor, XHTMLTableHelper helper)
        {
            this._editor = editor;
            this._helper = helper;
        }

        #endregion

        private bool UseRestoreTableSelection
        {
            get
            {
                // Reads and writes the flag on the editor's Selection, so that instance holds the
                // only copy.
                return _editor.Selection.UseRestoreTableSelection;
            }
            set
            {
                _editor.Selection.UseRestoreTableSelection = value;
            }
        }

        private TableAction GetInternalAction(Action action)
        {
            // Maps only the structural actions to the helper's actions. The four select actions
            // are handled before this is called; any other value throws
            // ArgumentOutOfRangeException.
            if (action == Action.DeleteTable)
            {
                return TableAction.DeleteTable;
            }
            if (action == Action.DeleteRows)
            {
                return TableAction.DeleteRows;
            }
            if (action == Action.DeleteColumns)
            {
                return TableAction.DeleteColumns;
            }
            if (action == Action.InsertColumnBefore)
            {
                return TableAction.InsertBefore;
            }
            if (action == Action.InsertColumnAfter)
            {
                return TableAction.InsertAfter;
            }
            if (action == Action.InsertRowAbove)
            {
                return TableAction.InsertAbove;
            }
            if (action == Action.InsertRowBelow)
            {
                return TableAction.InsertBelow;
            }
            if (action == Action.MergeCells)
            {
                return TableAction.Merge;
            }
            if (action == Action.SplitCells)
            {
                return TableAction.Split;
            }
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Executes a command.
        /// </summary>
        public void Execute(Action action)
        {
            // Without a helper, nothing happens.
            if (_helper == null)
            {
                return;
            }
            // The ranges are captured before any change, so an insert can reselect what the user
            // had.
            C1TextRange currentSelection = _editor.GetSelectionRanges();
            if (action == Action.SelectTable)
            {
                _helper.SelectTable(_editor);
            }
            else if (action == Action.SelectRow)
            {
                _helper.SelectRow(_editor);
            }
            else if (action == Action.SelectColumn)
            {
                _helper.SelectColumn(_editor);
            }
            else if (action == Action.SelectCell)
            {
                _helper.SelectCell(_editor);
            }
            else
            {
                // Store and restore are switched off for the edit and switched back on in finally,
                // even when the edit fails.
                UseRestoreTableSelection = false;
                try
                {
                    _editor.BeginTransaction(StringResources.sTransactionChangeItem);
                    try
                    {
                        Xml.XmlNode selNode = null;
                        TableAction internalAction = GetInternalAction(action);
                        // The transaction is committed only when the helper reports success and
                        // rolled back otherwise. An exception, including the one from
                        // GetInternalAction, also rolls back and is not rethrown.
                        if (_helper.Execute(internalAction, out selNode))
                        {
                            _editor.CommitTransaction();
                            // After an insert with a single range, the earlier ranges are selected
                            // again. After a merge, the merged cell is selected. Otherwise the
                            // caret is collapsed inside the node the helper returned. The editor's
                            // selection is reloaded in all three cases.
                            if (
                                (internalAction == TableAction.InsertAbove ||
                                internalAction == TableAction.InsertBelow ||
                                internalAction == TableAction.InsertBefore ||
                                internalAction == TableAction.InsertAfter) && currentSelection.Count == 1)
                            {
                                currentSelection.Select();
                            }
                            else if (internalAction == TableAction.Merge && selNode != null)
                            {
                                _editor.Selection.SelectTableCell();
                            }
                            else if (selNode != null)
                            {
                                Range range = new Range(_editor);
                                range.MoveToNode(selNode);
                                range.Collapse(true);
                                range.Select();
                            }
                            _editor.ReloadSelection();
                        }
                        else
                        {
                            _editor.RollbackTransaction();
                        }

                    }
                    catch
                    {
                        _editor.RollbackTransaction();
                    }
                }
                finally
                {
                    UseRestoreTableSelection = true;
                }
            }
        }

        /// <summary>
        /// Determines whether command can execute.
        /// </summary>
        public bool CanExecute(Action action)
        {
            // Returns false when there is no helper.
            if (_helper == null)
            {
                return false;
            }
            // Each action depends on one helper flag. Select and delete share a flag for tables,
            // rows and columns, and every insert and merge needs a selection made only of cells.
            switch (action)
            {
                case Action.SelectTable:
                case Action.DeleteTable:
                    return _helper.SelectionInsideTable;
                case Action.SelectRow:
                case Action.DeleteRows:
                    return _helper.SingleRowSelected;
                case Action.SelectColumn:
                case Action.DeleteColumns:
                    return _helper.SingleColumnSelected;
                case Action.InsertColumnBefore:
                case Action.InsertColumnAfter:
                case Action.InsertRowAbove:
                case Action.InsertRowBelow:
                case Action.MergeCells:
                    return _helper.OnlyCellsSelected;
                case Action.SelectCell:
                    return _helper.SingleCellSelected;
                case Action.SplitCells:
                    return _helper.SingleSpanedCellSelected;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Shows an associated dialog.
        /// </summary>
        public void ShowDialog(DialogType type)
        {
            if (_helper == null)
            {
                return;
            }
            // Each dialog type opens the editor item with the matching tag index. The checks are
            // separate ifs, but each type matches only one of them.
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

        /// <summary>
        /// Determines whether dialog can be shown.
        /// </summary>
        public bool CanShowDialog(DialogType type)
        {
            // Uses the same helper flags as CanExecute: table, column, row and single cell.
            if (_helper == null)
            {
                return false;
            }
            if (type == DialogType.Table)
            {
                return _helper.SelectionInsideTable;
            }
            if (type == DialogType.Column)
            {
                return _helper.SingleColumnSelected;
            }
            if (type == DialogType.Row)
            {
                return _helper.SingleRowSelected;
            }
            if (type == DialogType.Cell)
            {
                return _helper.SingleCellSelected;
            }
            return false;
        }
    }

    #endregion

    #region List

    /// <summary>
    /// Represents list interface.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class List
    {
        #region enums

        /// <summary>
        /// Describes list actions.
        /// </summary>
        public enum Action
        {
            /// <summary>
            /// Increases the level of the selected item.
            /// </summary>
            IncreaseLevel,
            /// <summary>
            /// Decreases the level of the selected item.
            /// </summary>
            DecreaseLevel,
            /// <summary>
            /// Continue numbering of the selected item from previous list.
            /// </summary>
            ContinueNumbering,
            /// <summary>
            /// Restart numbering.
            /// </summary>
            RestartNumbering
        }

        /// <summary>
        /// Describes type of the list.
        /// </summary>
        public enum ListType
        {
            /// <summary>
            /// Not a list.
            /// </summary>
            None,
            /// <summary>
            /// Numbered list.
            /// </summary>
            Numbered,
            /// <summary>
            /// Bulleted list.
            /// </summary>
            Bulleted
        }

        #endregion

        #region constructors

        internal List(NormeRel editor)
        {
            // The list helper is not created here but on first use.
            this._editor = editor;
        }

        #endregion

        #region methods

        /// <summary>
        /// Executes a command.
        /// </summary>
        public void Execute(Action action)
        {
            // Every action is gated by CanExecute, so an action that is not allowed does nothing.
            if (!CanExecute(action))
            {
                return;
            }
            if (action == Action.IncreaseLevel)
            {
                this.ListHelper.IncreaseSelectedItemsLevel();
            }
            else if (action == Action.DecreaseLevel)
            {
                this.ListHelper.DecreaseSelectedItemsLevel();
            }
            else if (action == Action.ContinueNumbering)
            {
                ContinueNumbering();
            }
            else if (action == Action.RestartNumbering)
            {
                RestartNumbering();
            }
        }

        /// <summary>
        /// Determines whether command can execute.
        /// </summary>
        public bool CanExecute(Action action)
        {
            if (action == Action.IncreaseLevel)
            {
                // Level changes need the selection inside a list and the helper's matching indent
                // flag.
                return this.ListHelper.IsSelectionInsideList && this.ListHelper.IncreaseIndentEnabled;
            }
            if (action == Action.DecreaseLevel)
            {
                return this.ListHelper.IsSelectionInsideList && this.ListHelper.DecreaseIndentEnabled;
            }
            if (action == Action.ContinueNumbering)
            {
                // Both numbering checks read the editor's current Selection, not a stored range.
                return CanContinueNumbering(this._editor.Selection);
            }
            if (action == Action.RestartNumbering)
            {
                return CanRestartNumbering(this._editor.Selection);
            }
            return false;
        }

        /// <summary>
        /// Gets or sets the type of currently selected list.
        /// </summary>
        public ListType Type
        {
            get
            {
                // Numbered is checked first, so a selection the helper reports as both ordered and
                // unordered reads as Numbered.
                if (ListHelper.IsSelectionInsideList && ListHelper.OrderedList)
                {
                    return ListType.Numbered;
                }
                if (ListHelper.IsSelectionInsideList && ListHelper.UnorderedList)
                {
                    return ListType.Bulleted;
                }
                return ListType.None;
            }
            set
            {
                // Only when the helper allows lists. Choosing a type that is already active
                // changes nothing. None turns off whichever kind is active, ordered first.
                if (ListHelper.ListEnabled)
                {
                    if (value == ListType.Numbered && !ListHelper.OrderedList)
                    {
                        ListHelper.OrderedList = true;
                    }
                    else if (value == ListType.Bulleted && !ListHelper.UnorderedList)
                    {
                        ListHelper.UnorderedList = true;
                    }
                    else if (value == ListType.None && ListHelper.OrderedList)
                    {
                        ListHelper.OrderedList = false;
                    }
                    else if (value == ListType.None && ListHelper.UnorderedList)
                    {
                        ListHelper.UnorderedList = false;
                    }
                }
            }
        }
        #endregion

        #region properties

        internal bool SelectionInsideList
        {
            get
            {
                // Read from the helper each time it is called.
                return ListHelper.IsSelectionInsideList;
            }
        }

        #endregion

        #region private members

        NormeRel _editor;
        /// <summary>
        /// Created on first use from the editor and its Selection and kept for the life of this
        /// facade. Reload creates a new List, and with it a new helper.
        /// </summary>
        XhtmlList _listHelper;

        private XhtmlList ListHelper
        {
            get
            {
                if (_listHelper == null)
                {
                    _listHelper = new XhtmlList(_editor, _editor.Selection);
                }
                return _listHelper;
            }
        }

        private bool CanRestartNumbering(C1TextRange selection)
        {
            bool result = false;

            // Only a single range can restart numbering. The li that GetParentWithName finds for
            // the start node must have a preceding sibling and a parent named ol, compared
            // ignoring case. The first item of a list gives false, because numbering already
            // starts there.
            if (selection.Count == 1)
            {
                Xml.XmlNode startNode = selection.Start.Node;
                Xml.XmlNode endNode = selection.End.Node;
                Xml.XmlNode cell = XmlNodeHelper.GetParentWithName(startNode, new List<string>(new string[] { "li" }));
                result = cell != null && cell.PreviousSibling != null && String.Compare(cell.ParentNode.Name, "ol", true) == 0;
            }

            return result;
        }

        private bool CanContinueNumbering(C1TextRange selection)
        {
            return GetNumberingListBeforeSelection(selection) != null;
        }

        /// <summary>
        /// Works for a single range only. If the start is inside an item of an ordered list, the
        /// result is the nearest earlier sibling of that list named ol. For example, in the
        /// sequence ol A, p, ol B with the caret in B, the result is A. Inside an unordered list
        /// item the result is null. Outside any item but inside a paragraph, the earlier list is
        /// found by a document search instead.
        /// </summary>
        private Xml.XmlNode GetNumberingListBeforeSelection(C1TextRange selection)
        {
            Xml.XmlNode result = null;
            if (selection.Count == 1)
            {
                Xml.XmlNode selectionStartNode = selection.Start.Node;

                // get parent paragraph if any
                Xml.XmlNode parentParagraph = selectionStartNode;
                // Climbs from the start node, itself included, to the nearest element the editor
                // treats as a paragraph, or null.
                while (parentParagraph != null && !_editor.IsParagraphElement(parentParagraph.Name))
                {
                    parentParagraph = parentParagraph.ParentNode;
                }

                // find parent li node - if any
                Xml.XmlNode cell = selectionStartNode;
                // Climbs to the nearest li, itself included, comparing names ignoring case.
                while (cell != null && String.Compare(cell.Name, "li", true) != 0)
                {
                    cell = cell.ParentNode;
                }
                Xml.XmlNode cellParent = cell != null ? cell.ParentNode : null;
                if (cellParent != null && String.Compare(cellParent.Name, "ol", true) == 0)
                {
                    // selection is inside an item of an ordered list -> scan the siblings preceding that list
                    for (Xml.XmlNode cellList = cellParent.PreviousSibling; cellList != null && result == null; cellList = cellList.PreviousSibling)
                    {
                        if (String.Compare(cellList.Name, "ol", true) == 0)
                        {
                            result = cellList;
                        }
                    }
                }
                else if (cellParent == null && parentParagraph != null)
                {
                    // selection is not inside a list item -> pick the last ordered list
                    // that goes before the parent paragraph and shares its parent
                    Xml.XmlDocument doc = _editor.Document;
                    // A namespace prefix is registered for the root element's namespace, because a
                    // bare //ol in XPath would not match elements that are in a namespace.
                    Xml.XmlNamespaceManager nsmgr = new Xml.XmlNamespaceManager(doc.NameTable);
                    nsmgr.AddNamespace("xhtml", doc.DocumentElement.NamespaceURI);
                    Xml.XmlNodeList olLists = doc.DocumentElement.SelectNodes("//xhtml:ol", nsmgr);
                    // The nodes come back in document order. The loop stops at the first ol for
                    // which AreNodesInRightOrder with the paragraph fails, and it keeps the last
                    // ol seen that has the same parent as the paragraph.
                    for (int i = 0; i < olLists.Count; i++)
                    {
                        Xml.XmlNode ol = olLists[i];
                        if (!XmlNodeHelper.AreNodesInRightOrder(ol, parentParagraph))
                        {
                            break;
                        }
                        if (ol.ParentNode == parentParagraph.ParentNode)
                        {
                            result = ol;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Splits the ordered list at the current item. That item and every item after it move into
        /// a new list of the same name, placed right after the old one. For example, with items 1
        /// to 5 and the caret in 3, the old list keeps 1 and 2 and the new one holds 3 to 5. If no
        /// li encloses the start, the exception rolls the change back.
        /// </summary>
        internal void RestartNumbering()
        {
            _editor.BeginTransaction(StringResources.sTransactionApplyFormatting);
            try
            {
                Xml.XmlNode currentListItem = XmlNodeHelper.GetParentWithName(_editor.Selection.Start.Node, new List<string>(new string[] { "li" }));
                Xml.XmlNode currentList = currentListItem.ParentNode;

                Xml.XmlDocument doc = currentList.OwnerDocument;
                // Created in the root element's namespace so it matches the document's other
                // elements.
                Xml.XmlNode newList = doc.CreateElement(currentList.Name, doc.DocumentElement.NamespaceURI);

                // Repeatedly takes the last child and prepends it to the new list, which keeps the
                // items in their original order.
                while (currentList.LastChild != currentListItem)
                {
                    newList.PrependChild(currentList.LastChild);
                }
                newList.PrependChild(currentListItem);

                currentList.ParentNode.InsertAfter(newList, currentList);

                _editor.CommitTransaction();
            }
            catch
            {
                _editor.RollbackTransaction();
            }
        }

        /// <summary>
        /// Joins the selection's block onto the earlier ordered list found by
        /// GetNumberingListBeforeSelection. If no such list exists, it returns before opening a
        /// transaction.
        /// </summary>
        internal void ContinueNumbering()
        {
            C1TextRange selection = _editor.Selection;
            Xml.XmlNode numberedListBeforeSelection = GetNumberingListBeforeSelection(selection);
            if (numberedListBeforeSelection == null)
            {
                return;
            }
            _editor.BeginTransaction(StringResources.sTransactionApplyFormatting);
            try
            {
                Xml.XmlNode parentNodeOfSelection = selection.Start.Node;

                // find first node to move -> start search with first node after listBeforeSelection
                // and until parentNodeOfSelection is in child parent relationship with it
                Xml.XmlNode nodeToDetach = numberedListBeforeSelection.NextSibling;
                Xml.XmlNode newParent = numberedListBeforeSelection.LastChild;
                // Every sibling after the earlier list is moved into that list's last item until a
                // sibling is reached for which AreNodesInParentChildRelationship with the
                // selection's start node holds. Any exception on the way rolls everything back.
                while (!XmlNodeHelper.AreNodesInParentChildRelationship(nodeToDetach, parentNodeOfSelection))
                {
                    Xml.XmlNode unlinkedNode = nodeToDetach;
                    nodeToDetach = nodeToDetach.NextSibling;
                    newParent.AppendChild(unlinkedNode);
                }

                // If that sibling is itself an ol, its items are appended in order to the earlier
                // list and the emptied ol is removed. For example, 3 items plus 2 items become one
                // list of 5.
                if (String.Compare(nodeToDetach.Name, "ol", true) == 0)
                {
                    while (nodeToDetach.FirstChild != null)
                    {
                        numberedListBeforeSelection.AppendChild(nodeToDetach.FirstChild);
                    }
                    nodeToDetach.ParentNode.RemoveChild(nodeToDetach);
                }
                else
                {
                    // Any other node is wrapped in a new li in the root namespace and appended as
                    // the next item of the earlier list.
                    Xml.XmlNode li = _editor.Document.CreateElement("li", _editor.Document.DocumentElement.NamespaceURI);
                    li.AppendChild(nodeToDetach);
                    numberedListBeforeSelection.AppendChild(li);
                }
                _editor.CommitTransaction();
            }
            catch
            {
                _editor.RollbackTransaction();
            }
        }
        #endregion
    }

    #endregion

    #region Comments

    /// <summary>
    /// Represents comments interface.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class Comments
    {
        #region actions

        /// <summary>
        /// Describes list of comment commands.
        /// </summary>
        public enum Action
        {
            /// <summary>
            /// Adds a comment.
            /// </summary>
            Add,
            /// <summary>
            /// Edits current comment.
            /// </summary>
            Edit,
            /// <summary>
            /// Replies on current comment.
            /// </summary>
            Reply,
            /// <summary>
            /// Deletes adjoining comment.
            /// </summary>
            Delete,
            /// <summary>
            /// Deletes all comments in the document.
            /// </summary>
            DeleteAll,
            /// <summary>
            /// Finds and moves to adjoining previous comment.
            /// </summary>
            MovePrevious,
            /// <summary>
            /// Finds and moves to adjoining next comment.
            /// </summary>
            MoveNext
        }

        #endregion
        /// <summary>
        /// The flags below are a snapshot taken at construction. Reload creates a new Comments, so
        /// they describe the selection at that moment.
        /// </summary>
        private NormeRel _editor;
        private CommentSupport _commentHelper;
        private bool _isEnabled;
        private bool _isSelectionBetweenCommentMarkers;
        private bool _isSelectionInsideComment;
        private bool _canMovePrevious;
        private bool _canMoveNext;
        private bool _hasComments;

        /// <summary>
        /// When the editor has no comment support, every flag stays false, so CanExecute returns
        /// false for every action.
        /// </summary>
        internal Comments(NormeRel editor)
        {
            _editor = editor;
            _commentHelper = editor.CommentSupport;
            if (_commentHelper != null)
            {
                _isEnabled = _commentHelper.Enabled;
                // Each position flag is combined with the enabled state at construction.
                // _hasComments instead comes from the helper's own EnabledAndHasComments.
                _isSelectionBetweenCommentMarkers = _isEnabled && _commentHelper.IsSelectionBetweenCommentMarkers;
                _isSelectionInsideComment = _isEnabled && _commentHelper.IsSelectionInsideComment;
                _canMovePrevious = _isEnabled && _commentHelper.CanMovePrevious;
                _canMoveNext = _isEnabled && _commentHelper.CanMoveNext;
                _hasComments = _commentHelper.EnabledAndHasComments;
            }
        }

        /// <summary>
        /// Determines whether command can execute.
        /// </summary>
        public bool CanExecute(Action action)
        {
            // No comment command is offered outside design mode.
            if (_editor.Mode != EditorMode.Design)
            {
                return false;
            }
            switch (action)
            {
                case Action.Add:
                    // Add needs the selection outside a comment. Edit needs it between markers but
                    // not inside. Reply and Delete accept either position. The move flags already
                    // include the enabled check.
                    return _isEnabled && !_isSelectionInsideComment;
                case Action.Edit:
                    return _isEnabled && _isSelectionBetweenCommentMarkers && !_isSelectionInsideComment;
                case Action.Reply:
                case Action.Delete:
                    return _isEnabled && (_isSelectionBetweenCommentMarkers || _isSelectionInsideComment);
                case Action.MovePrevious:
                    return _canMovePrevious;
                case Action.MoveNext:
                    return _canMoveNext;
                case Action.DeleteAll:
                    return _isEnabled && _hasComments;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Executes specified action.
        /// </summary>
        public void Execute(Action action)
        {
            // The live helper's Enabled state is checked again here, in addition to the snapshot
            // flags checked by CanExecute.
            if (_commentHelper == null || !_commentHelper.Enabled)
            {
                return;
            }
            if (!CanExecute(action))
            {
                return;
            }
            // Exactly one helper method runs for the chosen action, and the method then returns.
            if (action == Action.Add)
            {
                _commentHelper.Add();
                return;
            }
            if (action == Action.Edit)
            {
                _commentHelper.Edit();
                return;
            }
            if (action == Action.Reply)
            {
                _commentHelper.Reply();
                return;
            }
            if (action == Action.Delete)
            {
                _commentHelper.Delete();
                return;
            }
            if (action == Action.DeleteAll)
            {
                _commentHelper.DeleteAll();
                return;
            }
            if (action == Action.MovePrevious)
            {
                _commentHelper.MovePrevious();
                return;
            }
            if (action == Action.MoveNext)
            {
                _commentHelper.MoveNext();
                return;
            }
        }
    }

    #endregion
}
