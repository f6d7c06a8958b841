/*
 * Extends C1TextRange into the editor's selection, adding cached context about where the selection
 * sits. Initialize must run before most members: it copies in the segments of a newly built range,
 * records the elements DomHelper.GetElements collects for a node (as nodes and as lowercase
 * names), and builds the TableSelection scope along with Table, List and Comments. The table and
 * cell properties and commands delegate to that scope. StartOffset and EndOffset convert between
 * pointers and character counts, caching them in _start and _end, where -1 means not yet computed.
 * In source mode without a source text pointer, both offsets are read from and written to the
 * source browser instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Drawing;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Represents a current selection within the editor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class Selection : C1TextRange, IDisposable
    {
        /// <summary>
        /// Set by Initialize; the scope-based members below assume it has been called.
        /// </summary>
        private TableSelection _scope;
        private Table _table;
        private List _list;
        private Comments _comments;
        /// <summary>
        /// -1 means the character offset is unknown and must be counted on the next read.
        /// </summary>
        private int _start = -1;
        private int _end = -1;
        /// <summary>
        /// Built lazily by CaretHelper; Initialize resets it so the next access creates a fresh
        /// one.
        /// </summary>
        private InlineStyleResolver _caretFormat = null;

        private bool IsTrimmedNode(XmlNode node)
        {
            if (node == null)
            {
                return false;
            }

            // A null node is not counted. Text nodes, table elements and block elements are.
            return DomHelper.IsText(node) || Editor.IsTable(node.Name) || DomHelper.IsBlockElement(node.Name);
        }

        private XmlNode GetStartPointerNode(C1TextPointer pointer)
        {
            // A block element left of the pointer is preferred, then one to its right; otherwise
            // the pointer's own node is used.
            if (pointer.LeftNode != null && DomHelper.IsBlockElement(pointer.LeftNode.Name))
            {
                return pointer.LeftNode;
            }
            else if (pointer.RightNode != null && DomHelper.IsBlockElement(pointer.RightNode.Name))
            {
                return pointer.RightNode;
            }

            return pointer.Node;
        }

        /// <summary>
        /// _xmlNodes and _elementList are parallel: _elementList holds the lowercase name of the
        /// node at the same index.
        /// </summary>
        List<XmlNode> _xmlNodes = new List<XmlNode>();
        StringCollection _elementList = new StringCollection();
        /// <summary>
        /// Filled by CollectBlockNodes and consumed by ApplyCollectedBlocks.
        /// </summary>
        List<System.Xml.XmlNode> _elementsInside = new List<System.Xml.XmlNode>();
        /// <summary>
        /// Gates block collection and reapplication. Table.Execute turns it off during table edits
        /// and back on in a finally block.
        /// </summary>
        private bool _activateEmbeddedElement = true;

        internal Selection(NormeRel owner)
            : base(owner)
        {
            _start = -1;
            _end = -1;
            _caretFormat = null;
        }

        /// <summary>
        /// Gets the <see cref="T:C1.Win.NormeRel.Table"/> instance that exposes the properties and methods of the widget whose HTML is contained in the tag surrounding the selection.
        /// </summary>
        public Table Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Gets the <see cref="T:C1.Win.NormeRel.List"/> instance that exposes the properties and methods of the list whose HTML is contained in the tag surrounding the selection.
        /// </summary>
        public List List
        {
            get { return _list; }
        }

        /// <summary>
        /// Gets the <see cref="T:C1.Win.NormeRel.Comments"/> instance that exposes the properties and methods for inserting or updating comments in the document.
        /// </summary>
        public Comments Comments
        {
            get { return _comments; }
        }

        internal InlineStyleResolver CaretHelper
        {
            get
            {
                if (_caretFormat == null)
                {
                    _caretFormat = new InlineStyleResolver(Editor, this);
                }

                return _caretFormat;
            }
        }

        internal void Initialize(System.Xml.XmlNode realNode, C1TextRange originalRange)
        {
            ClearSegments();
            _start = -1;
            _end = -1;
            _caretFormat = null;

            for (int i = 0; i < originalRange.SegmentCount; i++)
            {
                // The segment objects themselves are added, not copies, so they are shared with
                // originalRange.
                AddSegment(originalRange[i]);
            }

            DomHelper.GetElements(realNode, _xmlNodes);

            _elementList.Clear();

            for (int i = 0; i < _xmlNodes.Count; i++)
            {
                _elementList.Add(_xmlNodes[i].Name.ToLowerInvariant());
            }

            _scope = new TableSelection(originalRange);
            // A Table exists only when the scope found a table; List and Comments are always
            // created.
            _table = _scope.IsTableFound ? new Table(Editor, _scope) : null;
            _list = new List(Editor);
            _comments = new Comments(Editor);
        }

        internal int StartOffset
        {
            get
            {
                if (Editor.Mode == EditorMode.Source && Editor.SourceBrowserInstance.SourceTextPointer == null)
                {
                    return Editor.SourceBrowserInstance.SelectionStart;
                }

                if (_start == -1)
                {
                    // Counts how many single-character steps TryMoveUnit(Character, false) can
                    // take from a copy of Start before it fails, and caches the result.
                    C1TextPointer pointer = new C1TextPointer(Editor, Start);

                    _start = 0;
                    while (pointer.TryMoveUnit(MoveUnit.Character, false))
                    {
                        _start++;
                    }
                }

                return _start;
            }
            set
            {
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException();
                }

                if (Editor.Mode == EditorMode.Source && Editor.SourceBrowserInstance.SourceTextPointer == null)
                {
                    Editor.SourceBrowserInstance.SelectionStart = value;
                    return;
                }

                // Setting the cached value again does nothing.
                if (value == _start)
                {
                    return;
                }

                // When Start has a body ancestor and its offset is cached, the pointer moves by
                // the difference; for example, cached 10 and value 14 moves 4 characters.
                // Otherwise it counts value characters from the first child of the body part.
                bool skipPrologue = DomHelper.GetParent(Start.Node, new List<string>(new string[] { "body" })) != null;

                C1TextPointer pointer = null;

                if (skipPrologue && _start != -1)
                {
                    pointer = new C1TextPointer(Editor, Start);
                    pointer.Move(MoveUnit.Character, value - _start);
                }
                else
                {
                    System.Xml.XmlNode main = DomHelper.GetBodyPart(Editor.Document);
                    pointer = new C1TextPointer(Editor, main, 0, main, main.FirstChild);
                    pointer.NormalizeRight(true);
                    pointer.Move(MoveUnit.Character, value);
                }

                Start.MoveTo(pointer);

                // A known _end is applied as a length after the new start. For example,
                // StartOffset 8 with _end 3 puts End 3 characters past the new start.
                if (_end != -1)
                {
                    pointer.Move(MoveUnit.Character, _end);
                    End.MoveTo(pointer);
                }

                _start = value;

                Select();
            }
        }

        internal int EndOffset
        {
            get
            {
                if (Editor.Mode == EditorMode.Source && Editor.SourceBrowserInstance.SourceTextPointer == null)
                {
                    return Editor.SourceBrowserInstance.SelectionEnd;
                }

                if (_end == -1)
                {
                    // Sums the characters inside each segment, stepping a pointer from each
                    // segment's start until it reaches that segment's end. Characters between
                    // segments are not counted.
                    C1TextPointer pointer = new C1TextPointer(Editor, Start);

                    _end = 0;
                    for (int i = 0; i < SegmentCount; i++)
                    {
                        pointer.MoveTo(this[i].Start);

                        while (pointer < this[i].End)
                        {
                            pointer.TryMoveUnit(MoveUnit.Character, true);
                            ++_end;
                        }
                    }
                }

                return _end;
            }
            set
            {
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException();
                }

                if (Editor.Mode == EditorMode.Source && Editor.SourceBrowserInstance.SourceTextPointer == null)
                {
                    Editor.SourceBrowserInstance.SelectionEnd = value;
                    return;
                }

                // With no cached end, End is placed value characters after Start. Otherwise it
                // moves by the change; for example, 5 to 7 moves 2.
                if (_end == -1)
                {
                    End.MoveTo(Start);
                    End.Move(MoveUnit.Character, value);
                }
                else
                {
                    int offset = value - _end;
                    End.Move(MoveUnit.Character, offset);
                }

                _end = value;

                Select();
            }
        }

        internal bool IsInsideBlockElement
        {
            get
            {
                bool result = false;

                // Only a single-segment selection in WYSIWYG mode can be inside a block; otherwise
                // the result is false.
                if ((Editor.Mode == EditorMode.WYSIWYG) && (SegmentCount == 1))
                {
                    XmlNode endNode;
                    XmlNode startNode;

                    // Scans the element names from last to first. Whichever comes first decides:
                    // an "hr" gives false, and a table or list name gives true.
                    for (int i = _elementList.Count - 1; i >= 0; i--)
                    {
                        if (string.Equals(_elementList[i], "hr"))
                        {
                            return false;
                        }
                        else if (Editor.IsTable(_elementList[i]) || Editor.IsList(_elementList[i]))
                        {
                            return true;
                        }
                    }

                    endNode = GetStartPointerNode(End);
                    startNode = GetStartPointerNode(Start);

                    // A null start node yields false; otherwise every node from start to end must
                    // pass IsTrimmedNode.
                    result = startNode != null;

                    while (startNode != null)
                    {
                        if (!IsTrimmedNode(startNode))
                        {
                            result = false;
                            break;
                        }

                        if (startNode == endNode)
                        {
                            break;
                        }

                        startNode = DomHelper.GetNextNode(startNode, endNode, true);
                    }
                }

                return result;
            }
        }

        internal bool IsInDefinitionTerm
        {
            get
            {
                return _elementList.Contains("dt");
            }
        }

        internal bool IsInNamedAnchor
        {
            get
            {
                for (int i = _xmlNodes.Count - 1; i >= 0; i--)
                {
                    // Matches an "a" element, by case-insensitive name, that carries a name
                    // attribute.
                    if (string.Equals(_xmlNodes[i].Name, "a", StringComparison.OrdinalIgnoreCase) &&
                        _xmlNodes[i].Attributes["name"] != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal bool IsInTagOne
        {
            get
            {
                // Checks the recorded names for the tag name that ComHelper.TagNames gives for
                // ElementGroup.Image.
                return _elementList.Contains(ComHelper.TagNames.GetTagName(ElementGroup.Image));
            }
        }

        internal bool IsInTagTwo
        {
            get
            {
                // Same check, using the tag name for ElementGroup.FlashMovie.
                return _elementList.Contains(ComHelper.TagNames.GetTagName(ElementGroup.FlashMovie));
            }
        }

        internal bool IsInList
        {
            get
            {
                return _list.IsAvailable;
            }
        }

        internal bool CanIndent
        {
            get
            {
                // Answered by the editor's element monitor, not by this selection's cached state.
                return Editor.ElementMonitorInstance.CanIndent;
            }
        }

        internal bool CanOutdent
        {
            get
            {
                return Editor.ElementMonitorInstance.CanOutdent;
            }
        }

        internal bool IsCellSelectable
        {
            get
            {
                return _scope.IsSingleCell;
            }
        }

        internal bool CanSplitCells
        {
            get
            {
                return _scope.IsMergedCell;
            }
        }

        internal bool CanSelectRow
        {
            get
            {
                return _scope.IsSingleRow;
            }
        }

        internal bool CanSelectColumn
        {
            get
            {
                return _scope.IsSingleColumn;
            }
        }

        internal bool IsTableSelectable
        {
            get
            {
                return _scope.IsTableFound;
            }
        }

        internal bool CanEditTable
        {
            get
            {
                return _scope.IsSelectionValid;
            }
        }

        internal bool HasAlignment(C1.Win.NormeRel.UICustomization.VerticalAlignment cellvAlign, C1.Win.NormeRel.UICustomization.HorizontalAlignment cellhAligh)
        {
            // Both the vertical and the horizontal alignment must match.
            return _scope.SelectedHorizontalAlignment == cellhAligh && _scope.SelectedVerticalAlignment == cellvAlign;
        }

        internal void SelectTable()
        {
            _scope.AddEditorAction(Editor);
        }

        internal void SelectCell()
        {
            _scope.SelectCell(Editor);
        }

        internal void SelectRow()
        {
            _scope.SelectRow(Editor);
        }

        internal void SelectColumn()
        {
            _scope.SelectColumn(Editor);
        }


        internal void ApplyNodeList(List<XmlNode> xmlNodes)
        {
            Editor.ContextMenuControllerInstance.SelectNodes(xmlNodes);
        }

        internal void SelectNextNode()
        {
            // With several selected cells it goes to the first one. With one cell it takes the
            // next sibling, or else the first cell of the next row. If no cell follows, it inserts
            // a row below and takes that row's first cell.
            List<XmlNode> elements = _scope.GetSelectedNodes();

            if (elements.Count > 0)
            {
                bool isMultiColumns = elements.Count > 1;
                XmlNode cell = null;

                if (isMultiColumns)
                {
                    cell = elements[0];
                }
                else
                {
                    XmlNode firstNextNode = elements[0].NextSibling;
                    XmlNode nextRow = elements[0].ParentNode.NextSibling;

                    if (firstNextNode == null && nextRow != null)
                    {
                        firstNextNode = nextRow.FirstChild;
                    }

                    cell = firstNextNode;
                }

                if (cell == null)
                {
                    // This transaction is always opened here. A failure rolls it back, the
                    // exception is swallowed, and nothing is selected.
                    Editor.BeginTransaction(LocalizedStrings.TransactionChangeItem);
                    try
                    {
                        _scope.TryExecute(TableCommand.InsertRowBelow, out cell);
                        Editor.CommitTransaction();
                        XmlNode tr = elements[0].ParentNode.NextSibling;
                        if (tr != null)
                        {
                            cell = tr.FirstChild;
                        }
                    }
                    catch
                    {
                        Editor.RollbackTransaction();
                        cell = null;
                    }
                }

                if (cell != null)
                {
                    if (isMultiColumns)
                    {
                        // Clears the multi-cell highlight before the caret moves into one cell.
                        Editor.ContextMenuControllerInstance.ClearSelection();
                    }

                    C1TextRange range = Editor.CreateRange(cell);

                    // The cell's range is widened with Normalize before it becomes the live
                    // selection.
                    range.Normalize();
                    range.Select();
                }
            }
        }

        internal void SelectPreviousNode()
        {
            // Mirrors SelectNextNode, using the previous sibling or the previous row's last cell.
            // No row is inserted when the first cell is reached.
            List<XmlNode> nodelist = _scope.GetSelectedNodes();

            if (nodelist.Count > 0)
            {
                bool isMultiColumns = nodelist.Count > 1;
                XmlNode cell = null;

                if (isMultiColumns)
                {
                    cell = nodelist[0];
                }
                else
                {
                    XmlNode firstPrevNode = nodelist[0].PreviousSibling;
                    XmlNode prevRow = nodelist[0].ParentNode.PreviousSibling;

                    if (firstPrevNode == null && prevRow != null)
                    {
                        firstPrevNode = prevRow.LastChild;
                    }

                    cell = firstPrevNode;
                }

                if (cell != null)
                {
                    if (isMultiColumns)
                    {
                        Editor.ContextMenuControllerInstance.ClearSelection();
                    }

                    C1TextRange range = Editor.CreateRange(cell);

                    range.Normalize();
                    range.Select();
                }
            }
        }

        internal void ReplaceAttribute(string name, string value)
        {
            // SetAttribute is called only when the scope reports HasAttribute for the same name
            // and value.
            if (_scope.HasAttribute(name, value))
            {
                _scope.SetAttribute(name, value);
            }
        }

        internal bool HasAttribute(string name, string value)
        {
            return _scope.HasAttribute(name, value);
        }

        /// <summary>
        /// Exposed so Table can pause block collection while it edits.
        /// </summary>
        internal bool SelectionTracking
        {
            get 
            {
                return _activateEmbeddedElement;
            }

            set
            {
                _activateEmbeddedElement = value;
            }
        }

        internal void CollectBlockNodes()
        {
            _elementsInside.Clear();

            // Rebuilt on each call. Nodes are collected only while tracking is on, the scope is
            // valid, and more than a single cell is involved; nodes without a parent are skipped.
            if (_activateEmbeddedElement && _scope.IsSelectionValid && !_scope.IsSingleCell)
            {
                List<System.Xml.XmlNode> nodes = _scope.GetSelectedNodes();

                foreach (System.Xml.XmlNode n in nodes)
                {
                    if (n.ParentNode != null)
                    {
                        _elementsInside.Add(n);
                    }
                }
            }
        }

        internal void ApplyCollectedBlocks()
        {
            // Rechecks tracking and scope validity before handing the collected nodes to the
            // context menu controller.
            if (_activateEmbeddedElement && _elementsInside.Count > 0 && _scope.IsSelectionValid)
            {
                ApplyNodeList(_elementsInside);
            }
        }

        internal void InsertBlockquote()
        {
            // Works through Editor.Selection rather than this instance, inside the transaction
            // that InsertElement manages.
            Editor.Selection.InsertElement("blockquote", null, new EditorSelectionRange.DefaultKindBehaviour());
        }
        internal void RemoveBlockquote()
        {
            // The removal goes through a BlockquoteCollector predicate, inside RemoveElement's
            // transaction.
            Editor.Selection.RemoveElement("blockquote", new EditorSelectionRange.BlockquoteCollector());
        }

        internal bool IsPlainSelection()
        {
            // True only when the scope found no table and the list helper reports it is not
            // available.
            if ((!IsTableSelectable) && (!IsInList))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Disposes instances of the <see cref="Selection"/>.
        /// </summary>
        public void Dispose()
        {
            // Clears the editor reference, so editor-dependent members cannot be used afterwards.
            Editor = null;
            GC.SuppressFinalize(this);
        }
    }
}
