/*
 * Records XML node change events as a list of pending actions and later replays them onto the live
 * MSHTML document, matching nodes by their id attribute. Add is called once per
 * XmlNodeChangedEventArgs and returns an undo title. Apply then runs NormalizeElements, which
 * edits the shared _nodeActions list in place: it clears NeedToProcess, rewrites IDs and nodes,
 * sorts, merges adjacent inserts and picks insert positions. WriteActions then walks the list once
 * and applies each remaining action by range paste, insertAdjacentHTML, inner or outer HTML, or
 * head DOM calls, all inside one history transaction. Count and RemoveFrom let a caller trim the
 * recorded list by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Text;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Contains altered xml elements.
    /// </summary>
    internal class XmlChangedElements
    {
        /// <summary>
        /// One recorded change. Normalization never removes entries from the list. It clears
        /// NeedToProcess instead, so indices used by Count and RemoveFrom stay valid until
        /// RemoveFrom or Clear is called.
        /// </summary>
        private class NodeAction
        {
            /// <summary>
            /// Id of the element owning the change. It is taken in Add, refilled from Node in
            /// SetIDsAndFillHashtables when empty, and an action left without one is disabled.
            /// </summary>
            public string ID;
            public XmlNodeChangedAction Action;
            /// <summary>
            /// True when Node is an XmlAttribute. CorrectAtributeActions can turn it false and
            /// replace Node with an element.
            /// </summary>
            public bool IsAttribute;
            public XmlNode Node;
            /// <summary>
            /// Cleared by the normalization steps to skip the action. WriteActions ignores actions
            /// whose flag is false.
            /// </summary>
            public bool NeedToProcess;
            /// <summary>
            /// Set when the owning element's name is in Common.StandardHeadXHTMLElements. These
            /// actions bypass sibling and insert-method logic and are written by PerformHeadAction.
            /// </summary>
            public bool IsHeadAction;
            /// <summary>
            /// Chosen by DefineInsertMethodForCreatingElements for element inserts. It drives
            /// AnchorID, LeftPosition, RightPosition and InsertWhere.
            /// </summary>
            public CreateElementMethod CreateElementMethod;
            /// <summary>
            /// Inserted siblings merged into this action by CorrectCreateElementActions. Their
            /// markup follows Node's in XMLString, and the last one is the base for NextSibling.
            /// </summary>
            public List<XmlNode> Neighbours;
            /// <summary>
            /// Ancestor ids, nearest first. RemoveUnusedChildren uses them to drop actions nested
            /// inside an element that is already rewritten as a whole.
            /// </summary>
            public List<string> ParentIDs;

            /// <summary>
            /// Back reference used only to reach the editor's XMLValidator.
            /// </summary>
            private XmlChangedElements _parent;
            
            /// <summary>
            /// Every action starts enabled with no insert method. Add and the normalization steps
            /// fill in the rest.
            /// </summary>
            public NodeAction(XmlChangedElements parent)
            {
                _parent = parent;
                ID = null;
                NeedToProcess = true;
                Neighbours = null;
                ParentIDs = null;
                CreateElementMethod = CreateElementMethod.Undefined;
            }

            /// <summary>
            /// Sibling to the left of Node as reported by the validator's GetRealSibling.
            /// GetCreateMethod and AnchorID depend on it.
            /// </summary>
            public XmlNode PreviousSibling
            {
                get
                {
                    return _parent._editor.XMLValidator.GetRealSibling(Node, false);
                }
            }

            /// <summary>
            /// For a merged group the lookup starts from the last neighbour, so it gives the
            /// sibling after the whole group rather than after Node.
            /// </summary>
            public XmlNode NextSibling
            {
                get
                {
                    return _parent._editor.XMLValidator.GetRealSibling((Neighbours != null && Neighbours.Count > 0) ? Neighbours[Neighbours.Count - 1] : Node, true);
                }
            }

            /// <summary>
            /// Insert yields Node's outer XML followed by each neighbour's outer XML. Change yields
            /// outer XML for table, map and object nodes, which are replaced whole, and inner XML
            /// otherwise. Remove yields an empty string.
            /// </summary>
            public string XMLString
            {
                get
                {
                    StringBuilder builder = new StringBuilder();
                    if (Action == XmlNodeChangedAction.Insert)
                    {
                        builder.Append(Node.OuterXml);
                        if (Neighbours != null && Neighbours.Count > 0)
                        {
                            foreach (XmlNode node in Neighbours)
                                builder.Append(node.OuterXml);
                        }
                    }
                    else if (Action == XmlNodeChangedAction.Change)
                        builder.Append(IsSolidNode() ? Node.OuterXml : Node.InnerXml);
                    return builder.ToString();
                }
            }

            /// <summary>
            /// Markup that WriteActions pastes, converted from XMLString by the validator.
            /// </summary>
            public string HTMLString
            {
                get
                {
                    return _parent._editor.XMLValidator.ConvertToHTML(XMLString, true);
                }
            }

            /// <summary>
            /// Id of the existing HTML element that WriteActions looks up. For element inserts it
            /// follows the insert method: inside inserts use the parent, RightNeighbour uses the
            /// previous sibling, LeftNeighbour uses the next sibling. For all other actions it is
            /// ID. A null or empty result makes WriteActions skip the action.
            /// </summary>
            public string AnchorID
            {
                get
                {
                    if (Action == XmlNodeChangedAction.Insert && !IsAttribute)
                    {
                        XmlElement element = null;

                        switch (CreateElementMethod)
                        {
                            case CreateElementMethod.LeftInside:
                            case CreateElementMethod.RightInside:
                                element = Node.ParentNode as XmlElement;
                                break;
                            case CreateElementMethod.RightNeighbour:
                                element = PreviousSibling as XmlElement;
                                break;
                            case CreateElementMethod.LeftNeighbour:
                                element = NextSibling as XmlElement;
                                break;
                            default:
                                // Head inserts never get an insert method, so they anchor on their
                                // own node. WriteActions does not look up that element, but it
                                // needs a non-empty id to reach PerformHeadAction.
                                if (IsHeadAction)
                                    element = Node as XmlElement;
                                break;
                        }

                        // GetAttribute returns an empty string when the id is absent, and
                        // WriteActions skips that the same as null.
                        if(element != null)
                            return element.GetAttribute(C1.Win.Xhtml.Const.IDs.ID);
                        return null;
                    }
                    else
                        return ID;
                }
            }

            /// <summary>
            /// Left end of the range built by Common.GetHTMLRangeByElement around the anchor.
            /// Element inserts map their method to an adjacency and fall to ELEMENT_ADJACENCY_Max
            /// when it is Undefined. Changes, removes and attribute actions start inside the
            /// element content, or before the start tag for table, map and object nodes.
            /// </summary>
            public ELEMENT_ADJACENCY LeftPosition
            {
                get
                {
                    if (Action == XmlNodeChangedAction.Insert && !IsAttribute)
                        switch (CreateElementMethod)
                        {
                            case CreateElementMethod.LeftInside:
                                return ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
                            case CreateElementMethod.RightInside:
                                return ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd;
                            case CreateElementMethod.LeftNeighbour:
                                return ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin;
                            case CreateElementMethod.RightNeighbour:
                                return ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd;
                        }
                    else
                        if (!IsSolidNode())
                            return ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
                        else
                            return ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin;

                    // Reached only by an element insert whose method is Undefined.
                    return ELEMENT_ADJACENCY.ELEMENT_ADJACENCY_Max;
                }
            }

            /// <summary>
            /// Inserts reuse the left position, so the range collapses to a point and pasteHTML
            /// inserts without replacing anything. Other actions end at BeforeEnd or AfterEnd to
            /// match LeftPosition, so the range spans either the content or the whole element.
            /// </summary>
            public ELEMENT_ADJACENCY RightPosition
            {
                get
                {
                    if (Action == XmlNodeChangedAction.Insert && !IsAttribute)
                        return LeftPosition;

                    if (!IsSolidNode())
                        return ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd;
                    else
                        return ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd;
                }
            }

            /// <summary>
            /// Position string for insertAdjacentHTML in the fallback path. It is empty when no
            /// method was chosen.
            /// </summary>
            public string InsertWhere
            {
                get
                {
                    switch (CreateElementMethod)
                    {
                        case CreateElementMethod.LeftInside:
                            return "afterBegin";
                        case CreateElementMethod.RightInside:
                            // Like LeftPosition's BeforeEnd: this string feeds insertAdjacentHTML
                            // on the anchor, which for RightInside is the parent.
                            return "beforeEnd";
                        case CreateElementMethod.LeftNeighbour:
                            return "beforeBegin";
                        case CreateElementMethod.RightNeighbour:
                            return "afterEnd";
                    }

                    return "";
                }
            }

            /// <summary>
            /// Builds the undo unit title from the resource format, using the node kind (attribute
            /// or node) and the action name.
            /// </summary>
            public override string ToString()
            {
                string nodeType = IsAttribute ? StringResources.sAttribute : StringResources.sNode;
                string action = null;

                switch (Action)
                {
                    case XmlNodeChangedAction.Insert:
                        action = StringResources.sInsert;
                        break;
                    case XmlNodeChangedAction.Remove:
                        action = StringResources.sRemove;
                        break;
                    case XmlNodeChangedAction.Change:
                        action = StringResources.sChange;
                        break;
                }
                return string.Format(StringResources.sXmlUndoUnitTitle, nodeType, action);
            }

            /// <summary>
            /// Table, map and object elements are rewritten through their outer markup rather than
            /// their content. The name comparison here is case-sensitive, unlike
            /// IsSolidTagChildName.
            /// </summary>
            public bool IsSolidNode()
            {
                if (Node is XmlElement)
                {
                    string name = Node.Name;
                    return name == "table" || name == "map" || C1.Win.Xhtml.XmlNodeHelper.IsObjectTag(name);
                }
                return false;
            }
        }

        /// <summary>
        /// Sort order for the action list. Processable actions come first, element actions before
        /// attribute actions, then Remove before Insert before Change. Only element inserts with
        /// the same action are ordered by document position. For example, comparing a Change x with
        /// an Insert y falls through every test to the final return 1, so the Insert sorts first.
        /// List.Sort is not stable, so actions that compare equal may change relative order.
        /// </summary>
        private class ElementsComparer : IComparer<NodeAction>
        {
            public int Compare(XmlChangedElements.NodeAction x, XmlChangedElements.NodeAction y)
            {
                if (x == y)
                    return 0;

                if (x.NeedToProcess != y.NeedToProcess)
                    if(!x.NeedToProcess)
                        return 1;
                    else
                        return -1;

                // Both actions are skipped, so their relative order is irrelevant.
                if (!x.NeedToProcess)
                    return 0;

                if (x.IsAttribute != y.IsAttribute)
                    if (x.IsAttribute)
                        return 1;
                    else
                        return -1;

                if (x.Action == y.Action)
                {
                    if (x.Action == XmlNodeChangedAction.Insert && !x.IsAttribute)
                    {
                        if (x.Node == y.Node)
                            return 0;

                        // Uses the helper's document-order test in both directions. Nodes it
                        // cannot order compare as equal.
                        if (C1.Win.Xhtml.XmlNodeHelper.AreNodesInRightOrder(x.Node, y.Node))
                            return -1;

                        if (C1.Win.Xhtml.XmlNodeHelper.AreNodesInRightOrder(y.Node, x.Node))
                            return 1;

                        // Can't define nodes order
                        return 0;
                    }
                    else
                        return 0;
                }

                // Deletions sort first, so removals are applied before inserts and changes.
                if (x.Action == XmlNodeChangedAction.Remove)
                    return -1;

                if (y.Action == XmlNodeChangedAction.Remove)
                    return 1;

                if (x.Action == XmlNodeChangedAction.Insert)
                    return -1;
                
                return 1;
            }
        }

        /// <summary>
        /// Supplies XMLValidator, HistoryDesign, SelectionKeeper and Document.
        /// </summary>
        private NormeRel _editor;
        /// <summary>
        /// Used for element event handler registration, the markup services in GetRangeMarkers, and
        /// the external change notification.
        /// </summary>
        private C1WebBrowserBase _browser;

        /// <summary>
        /// Actions in arrival order until NormalizeElements sorts them.
        /// </summary>
        private List<NodeAction> _nodeActions;

        /// <summary>
        /// Initializes a instance of the <see cref="XmlChangedElements"/> class.
        /// </summary>
        /// <param name="editor"><see cref="NormeRel"/> object.</param>
        /// <param name="browser"><see cref="C1WebBrowserBase"/> object.</param>
        public XmlChangedElements(NormeRel editor, C1WebBrowserBase browser)
        {
            _editor = editor;
            _browser = browser;

            // forming list of nodes
            _nodeActions = new List<NodeAction>();
        }

        /// <summary>
        /// Turns one change event into an action. It returns null for a Change whose parent and
        /// value did not change. It returns the empty undo title when there is no owning element,
        /// the element is not in the document, or the attribute is xmlns or not specified. Only the
        /// final path appends to the list and returns the action's own title.
        /// </summary>
        public string Add(XmlNodeChangedEventArgs e)
        {
            // remove any redundant changes that may be generated when Save method is used
            // occur only when set InnerXml (NormeRelControl.OuterHTML = NormeRelControl.OuterHTML)
            if (e.Action == XmlNodeChangedAction.Change && e.NewParent == e.OldParent && e.NewValue == e.OldValue)
                return null;

            // search element that node is located in
            XmlAttribute attr = C1.Win.Xhtml.XmlNodeHelper.GetAttribute(e);
            XmlElement element = C1.Win.Xhtml.XmlNodeHelper.GetElement(e);

            // it's attribute changing
            bool isAttribute = attr != null;

            // This check also guarantees that element is non-null for element.Name below.
            if (element == null || !C1.Win.Xhtml.XmlNodeHelper.IsNodeInDocument(element) || (isAttribute && (attr.Name == "xmlns" || !attr.Specified)))
                return StringResources.sXmlUndoUnitTitleEmpty;

            // Attribute events keep the attribute as Node. Every other event is recorded against
            // the owning element, so a text edit becomes a change of that element.
            XmlNode node = (isAttribute) ? (XmlNode)attr : (XmlNode)element;
            
            // Check for this is a text node changing
            // Filter added to correct functionality of change and paste commands in document with switched on XML correction mode
            bool isInnerTextChange = (e.Node.NodeType == XmlNodeType.Text || e.Node.NodeType == XmlNodeType.Whitespace
                || e.Node.NodeType == XmlNodeType.SignificantWhitespace || e.Node.NodeType == XmlNodeType.Comment);

            NodeAction nodeAction = new NodeAction(this);

            nodeAction.IsAttribute = isAttribute;
            nodeAction.IsHeadAction = Common.StandardHeadXHTMLElements.Contains(element.Name);
            nodeAction.Node = node;
            nodeAction.ID = element != null ? element.GetAttribute(C1.Win.Xhtml.Const.IDs.ID) : null;
            // Text, whitespace and comment node events are always recorded as Change, whatever the
            // event action, so the owning element's content is rewritten rather than a text node
            // inserted or removed.
            nodeAction.Action = isInnerTextChange ? XmlNodeChangedAction.Change : e.Action;
            // Ancestor ids for a removal are read now from e.OldParent, because the removed node
            // is detached afterwards. Element removes also include that parent element's own id.
            if (nodeAction.Action == XmlNodeChangedAction.Remove)
                nodeAction.ParentIDs = ReadParentIDs(C1.Win.Xhtml.XmlNodeHelper.GetElement(e.OldParent), !isAttribute);
            _nodeActions.Add(nodeAction);

            return nodeAction.ToString();
        }

        #region Apply changes

        /// <summary>
        /// Applies every pending action to htmlDocument2 in one pass. The two markup pointers start
        /// unpositioned and are widened by each successful range paste. The notification is raised
        /// only when both pointers were positioned, which means at least one paste succeeded. The
        /// pointers are released in finally even if writing throws. The action list is not cleared
        /// here.
        /// </summary>
        public void Apply(IHTMLDocument2 htmlDocument2, string undoUnitTitle)
        {
            NormalizeElements();

            IMarkupServices markupService = htmlDocument2 as IMarkupServices;
            IMarkupPointer startPointer, endPointer;
            markupService.CreateMarkupPointer(out startPointer);
            markupService.CreateMarkupPointer(out endPointer);

            try
            {
                WriteActions(htmlDocument2, undoUnitTitle, startPointer, endPointer);
                                
                // Notify of changes
                if (IsPositioned(startPointer) && IsPositioned(endPointer))
                    _browser.RaiseOnNotifyExternalChange(startPointer, endPointer);
            }
            finally
            {
                Common.ReleaseComObject(startPointer);
                Common.ReleaseComObject(endPointer);
            }
        }

        private bool IsPositioned(IMarkupPointer pointer)
        {
            bool isPositioned;
            pointer.IsPositioned(out isPositioned);
            return isPositioned;
        }

        /// <summary>
        /// Widens one end of the changed span. An unpositioned bound takes the tested pointer. A
        /// left bound moves only if the tested pointer lies to its left, and a right bound only if
        /// it lies to its right. For example, a left bound at character 10 moves to a tested
        /// pointer at 4 but stays put for one at 12.
        /// </summary>
        private void SetBoundPointer(IMarkupPointer pointer, IMarkupPointer testedPointer, bool isLeftBound)
        {
            bool setValue = !IsPositioned(pointer);
            if (!setValue)
            {
                if (isLeftBound)
                    testedPointer.IsLeftOf(pointer, out setValue);
                else
                    testedPointer.IsRightOf(pointer, out setValue);
            }

            if (setValue)
                pointer.MoveToPointer(testedPointer);
        }
        #endregion

        #region Normalize nodes

        /// <summary>
        /// The order of these steps matters. Unlinked actions are dropped before IDs are filled.
        /// Attribute actions become element changes before the hashtables record them. Duplicate
        /// and child removal read those tables. Sorting must precede merging, because merging needs
        /// adjacent inserts in document order. Insert methods are chosen last, because they read
        /// the merged Neighbours through NextSibling.
        /// </summary>
        private void NormalizeElements()
        {
            RemoveUnlinkedActions();
            CorrectAtributeActions();
            Hashtable elementActions = new Hashtable();
            Hashtable attributeActions = new Hashtable();
            SetIDsAndFillHashtables(elementActions, attributeActions);
            RemoveDuplicates(elementActions, attributeActions);
            RemoveUnusedChildren(elementActions, true);
            _nodeActions.Sort(new ElementsComparer());
            CorrectCreateElementActions();
            DefineInsertMethodForCreatingElements();
        }

        /// <summary>
        /// Applies the sorted actions. An action is skipped when it is disabled, has no anchor id,
        /// or has no anchor element in the document, except for head inserts. The undo transaction,
        /// caret snapshot and selection offsets are taken lazily when the first action is actually
        /// applied. The transaction is ended only if it was started.
        /// </summary>
        private void WriteActions(IHTMLDocument2 htmlDocument2, string undoUnitTitle, IMarkupPointer startPointer, IMarkupPointer endPointer)
        {
            IHTMLDocument3 htmlDocument3 = htmlDocument2 as IHTMLDocument3;

            // first time we need to put the undo information on save a caret position and run a transaction
            bool firstTimeRun = true;
            // Stays null unless at least one action is applied, so the caret is restored only in
            // that case.
            CaretInfo caretInfo = null;
            int selectionStartPosition = -1;
            int selectionEndPosition = -1;
            // Character offsets are saved and restored here only when the SelectionKeeper will not
            // restore the selection through its own pointers.
            bool needToRestoreSelection = !_editor.SelectionKeeper.NeedToRestoreSelectionByC1TextPointers;

            foreach (NodeAction nodeAction in _nodeActions)
                if (nodeAction.NeedToProcess && !string.IsNullOrEmpty(nodeAction.AnchorID))
                {
                    // Head inserts create a new element under head, so there is no existing
                    // element to look up.
                    bool isHeadAction = !nodeAction.IsAttribute && nodeAction.Action == XmlNodeChangedAction.Insert && nodeAction.IsHeadAction;
                    IHTMLElement htmlElement = null;
                    try
                    {
                        // elements belongs to head sections doesn't have position tags, bacause can't move caret there
                        if (isHeadAction)
                            htmlElement = null;
                        else
                            htmlElement = htmlDocument3.getElementById(nodeAction.AnchorID);
                    }
                    catch
                    {
                        // A failed id lookup is treated the same as a missing element, and the
                        // action is skipped.
                        htmlElement = null;
                    }

                    if (isHeadAction || htmlElement != null)
                    {
                        if (firstTimeRun)
                        {
                            _editor.HistoryDesign.StartTransaction(undoUnitTitle);
                            caretInfo = new CaretInfo(htmlDocument2);
                            if(needToRestoreSelection)
                                GetSelection(htmlDocument2, ref selectionStartPosition, ref selectionEndPosition);
                            firstTimeRun = false;
                        }

                        // Attribute actions always reach here with a found element, because head
                        // handling applies only to element inserts. The XML name is mapped to its
                        // HTML attribute name. Remove deletes the attribute, and Insert or Change
                        // sets the node's value.
                        if (nodeAction.IsAttribute)
                        {
                            string name = Common.GetHTMLAttributeName(nodeAction.Node.Name);
                            if (nodeAction.Action == XmlNodeChangedAction.Remove)
                                Common.RemoveHTMLAttribute(htmlElement, name);
                            else
                                Common.SetHTMLAttribute(htmlElement, name, nodeAction.Node.Value);
                        }
                        else
                            if (nodeAction.Action == XmlNodeChangedAction.Remove)
                            {
                                // Event handlers are detached and object entries dropped before
                                // the element leaves the document.
                                _browser.RemoveElementEventHandler(htmlElement, true);

                                // remove objects elements from hash
                                Common.RemoveObjects(htmlElement);

                                Common.RemoveHTMLElement(htmlElement);
                            }
                            else
                                if (nodeAction.IsHeadAction)
                                    PerformHeadAction(htmlDocument2, htmlDocument3, htmlElement, nodeAction);
                                else
                                {
                                    // try to paste text html
                                    bool success = false;
                                    // Non-head inserts and changes build a text range around the
                                    // anchor from LeftPosition and RightPosition. The range is a
                                    // point for inserts, the content for changes, or the whole
                                    // element for solid nodes. Elements inside the range lose
                                    // their handlers before the paste.
                                    IHTMLTxtRange range = Common.GetHTMLRangeByElement(htmlDocument2, htmlElement, nodeAction.LeftPosition, nodeAction.RightPosition);
                                    UnregisterRangeElements(range);
                                    if (range != null)
                                    {
                                        IMarkupPointer rangePointerStart = null;
                                        IMarkupPointer rangePointerEnd = null;
                                        try
                                        {
                                            // The markers get left and right gravity before the
                                            // paste, so they stay at the outer edges of the new
                                            // content. Restoring the range to them then covers
                                            // exactly what was pasted.
                                            GetRangeMarkers(range, out rangePointerStart, out rangePointerEnd);
                                            range.pasteHTML(nodeAction.HTMLString);
                                            Common.RestoreRangeByMarkers(_browser.Document, range, rangePointerStart, rangePointerEnd);
                                            RegisterRangeElements(range);
                                            // The pasted span widens the overall start and end
                                            // pointers used for the change notification.
                                            SetBoundPointer(startPointer, rangePointerStart, true);
                                            SetBoundPointer(endPointer, rangePointerEnd, false);
                                            // Success is set only after every step; any exception
                                            // drops through to the fallback below.
                                            success = true;
                                        }
                                        catch
                                        {
                                        }
                                        finally
                                        {
                                            // The range and both markers are released whether or
                                            // not the paste worked.
                                            Common.ReleaseComObject(range);
                                            range = null;
                                            Common.ReleaseComObject(rangePointerStart);
                                            Common.ReleaseComObject(rangePointerEnd);
                                        }
                                    }

                                    // If pasting into a text range fails or no range exists,
                                    // inserts fall back to insertAdjacentHTML on the anchor and
                                    // changes fall back to setting innerHTML, or outerHTML for
                                    // tables, maps and objects, whose string is their outer markup.
                                    if (!success)
                                    {
                                        // paste html text with inserted insertAdjacentHTML
                                        if (nodeAction.Action == XmlNodeChangedAction.Insert)
                                        {
                                            try
                                            {
                                                // The parent is read before insertion. Handlers are
                                                // added to the parent with the true flag, which also
                                                // covers the new nodes in every insert position: for
                                                // inside inserts the anchor is itself the parent of
                                                // the new nodes.
                                                IHTMLElement parentElement = htmlElement.parentElement;
                                                htmlElement.insertAdjacentHTML(nodeAction.InsertWhere, nodeAction.HTMLString);

                                                if (parentElement != null)
                                                    _browser.AddElementEventHandler(parentElement, true);
                                            }
                                            catch (System.Runtime.InteropServices.COMException)
                                            {
                                            }
                                        }
                                        else
                                        {
                                            // change innerHTML for element, for example comment element
                                            try
                                            {
                                                // Handlers are detached first because the content is
                                                // replaced. Setting outerHTML replaces the element
                                                // itself, so handlers are re-added from its former
                                                // parent. Setting innerHTML keeps the element, so
                                                // they are re-added on it.
                                                _browser.RemoveElementEventHandler(htmlElement, true);
                                                if (nodeAction.IsSolidNode())
                                                {
                                                    IHTMLElement parentElement = htmlElement.parentElement;
                                                    // Only COMException is caught in this fallback;
                                                    // other exceptions propagate out of Apply.
                                                    htmlElement.outerHTML = nodeAction.HTMLString;
                                                    if (parentElement != null)
                                                        _browser.AddElementEventHandler(parentElement, true);
                                                }
                                                else
                                                {
                                                    htmlElement.innerHTML = nodeAction.HTMLString;
                                                    _browser.AddElementEventHandler(htmlElement, true);
                                                }
                                            }
                                            catch (System.Runtime.InteropServices.COMException)
                                            {
                                            }
                                        }
                                    }
                                }

                        // clear resources
                        if (htmlElement != null)
                            Common.ReleaseComObject(htmlElement);
                    }
                }

            // clear resources
            if (caretInfo != null)
                caretInfo.RestoreCaret();

            // SetSelection does nothing when the offsets are still -1, for example when nothing
            // was applied or the selection was collapsed.
            if (needToRestoreSelection)
                SetSelection(htmlDocument2, selectionStartPosition, selectionEndPosition);

            // Pairs with the StartTransaction call made on the first applied action.
            if (!firstTimeRun)
                _editor.HistoryDesign.EndTransaction();
        }

        /// <summary>
        /// Writes a head element. The node needs a literal "id" attribute, and its HTML-mode
        /// conversion must yield exactly one child element, otherwise nothing happens. An insert
        /// creates a new element with the specified non-xmlns attributes and appends it to the only
        /// head element. A change reuses the element found by id. Text content is then set
        /// according to the tag.
        /// </summary>
        private void PerformHeadAction(IHTMLDocument2 doc2, IHTMLDocument3 doc3, IHTMLElement htmlElement, NodeAction nodeAction)
        {
            XmlElement element = nodeAction.Node as XmlElement;
            if (element == null)
                return;
            string id = element.GetAttribute("id");
            if (string.IsNullOrEmpty(id))
                return;

            XmlElement convertedElement = _editor.XMLValidator.ConvertToHTMLModeElement(element.OuterXml, true);
            // The converted wrapper's single child is the HTML form of the node. Zero or several
            // children stop the action.
            XmlElement targetNode = convertedElement != null && convertedElement.ChildNodes.Count == 1 ? convertedElement.ChildNodes[0] as XmlElement : null;
            if (targetNode == null)
                return;

            IHTMLElement newElement = null;
            if (nodeAction.Action == XmlNodeChangedAction.Insert)
            {
                // Only attributes with Specified set are copied, and xmlns is skipped, matching
                // the filter used in Add.
                newElement = doc2.createElement(targetNode.Name);
                foreach (XmlAttribute attribute in targetNode.Attributes)
                    if (attribute.Specified && attribute.Name != "xmlns")
                    {
                        newElement.setAttribute(attribute.Name, attribute.Value, 0);
                    }

                IHTMLElement2 html2 = doc3.documentElement as IHTMLElement2;
                if (html2 == null)
                    return;

                IHTMLElementCollection tags = html2.getElementsByTagName("head");
                // The action goes ahead only when exactly one head element exists.
                if (tags == null || tags.length != 1)
                    return;
                
                IHTMLDOMNode head = tags.item(null, 0) as IHTMLDOMNode;
                if (head == null)
                    return;

                head.appendChild(newElement as IHTMLDOMNode);

                // cleaning resources
                Common.ReleaseComObject(head);
                Common.ReleaseComObject(tags);
                Common.ReleaseComObject(html2);
            }
            else
                newElement = htmlElement;

            if (newElement == null)
                return;
            
            // insert text if it is presents
            if (!string.IsNullOrEmpty(targetNode.InnerXml))
            {
                string nodeText = targetNode.InnerXml;

                // check empty node text
                if (!string.IsNullOrEmpty(nodeText))
                {
                    // Style text is applied through the stylesheet collection entry whose id
                    // matches. If no stylesheet matches, nothing is set.
                    if (targetNode.Name == "style")
                    { 
                        // elements with elements of styleSelectors type
                       IHTMLStyleSheetsCollection styleSheets = doc2.styleSheets as IHTMLStyleSheetsCollection;
                       foreach (IHTMLStyleSheet styleSheet in styleSheets)
                            if (styleSheet.id == id)
                            {
                                styleSheet.cssText = nodeText;
                                break;
                            }              
                    }
                    else if (targetNode.Name == "title")
                    {
                        // Title and script text go through their typed interfaces. A failed cast
                        // silently skips the text.
                        IHTMLTitleElement titleElement = newElement as IHTMLTitleElement;
                        if (titleElement != null)
                            titleElement.text = nodeText;
                    }
                    else if (targetNode.Name == "script")
                    {
                        IHTMLScriptElement scriptelement = newElement as IHTMLScriptElement;
                        if(scriptelement != null)
                            scriptelement.text = nodeText;
                    }
                    else
                        newElement.innerHTML = nodeText;
                }
            }

            // clear resources
            if (nodeAction.Action == XmlNodeChangedAction.Insert)
                Common.ReleaseComObject(newElement);
        }

        /// <summary>
        /// Adds event handlers for every element in the range and releases each element reference.
        /// UnregisterRangeElements below does the reverse before a paste.
        /// </summary>
        private void RegisterRangeElements(IHTMLTxtRange range)
        {
            List<IHTMLElement> elements = Common.GetRangeElements(_browser.Document, range);
            foreach (IHTMLElement elem in elements)
            {
                _browser.AddElementEventHandler(elem);
                Common.ReleaseComObject(elem);
            }
        }

        private void UnregisterRangeElements(IHTMLTxtRange range)
        {
            List<IHTMLElement> elements = Common.GetRangeElements(_browser.Document, range);
            foreach (IHTMLElement elem in elements)
            {
                _browser.RemoveElementEventHandler(elem);
                Common.ReleaseComObject(elem);
            }
        }


        /// <summary>
        /// Creates two pointers from the browser document, places them at the range ends, and sets
        /// gravity so later inserted content falls between them.
        /// </summary>
        private void GetRangeMarkers(IHTMLTxtRange range, out IMarkupPointer pointer1, out IMarkupPointer pointer2)
        {
            IMarkupServices markupServices = _browser.Document as IMarkupServices;

            markupServices.CreateMarkupPointer(out pointer1);
            markupServices.CreateMarkupPointer(out pointer2);

            markupServices.MovePointersToRange(range, pointer1, pointer2);

            pointer1.SetGravity(_POINTER_GRAVITY.POINTER_GRAVITY_Left);
            pointer2.SetGravity(_POINTER_GRAVITY.POINTER_GRAVITY_Right);

        }
        #endregion

        #region Change/create/remove operations handling

        /// <summary>
        /// Disables non-remove actions whose owning element is no longer in the document. Removes
        /// are kept, because their node is expected to be detached.
        /// </summary>
        private void RemoveUnlinkedActions()
        {
            foreach (NodeAction nodeAction in _nodeActions)
                if (nodeAction.Action != XmlNodeChangedAction.Remove && !C1.Win.Xhtml.XmlNodeHelper.IsNodeInDocument(C1.Win.Xhtml.XmlNodeHelper.GetElement(nodeAction.Node)))
                    nodeAction.NeedToProcess = false;
        }

        /// <summary>
        /// Turns certain non-remove attribute actions into a Change of an element, so that element
        /// is rewritten whole. This applies to non-integer or empty width and height on img, which
        /// rewrites the img itself, and to any attribute of a param element, which rewrites the
        /// param's parent. For example, width="50%" becomes an img Change, while width="50" stays
        /// an attribute action.
        /// </summary>
        private void CorrectAtributeActions()
        {
            foreach (NodeAction nodeAction in _nodeActions)
                if(nodeAction.NeedToProcess && nodeAction.IsAttribute && nodeAction.Node != null && nodeAction.Action != XmlNodeChangedAction.Remove)
                {
                    XmlElement target = C1.Win.Xhtml.XmlNodeHelper.GetElement(nodeAction.Node);
                    if (IsSizeImgAttribute(ref target, nodeAction) || IsObjectParamAttribute(ref target, nodeAction))
                    {
                        nodeAction.IsAttribute = false;
                        nodeAction.Node = target;
                        nodeAction.ID = target.GetAttribute(C1.Win.Xhtml.Const.IDs.ID);
                        nodeAction.Action = XmlNodeChangedAction.Change;
                    }
                }
        }

        /// <summary>
        /// Gives each action an id from its owning element, and disables actions that still have
        /// none. Non-remove actions read their ancestor ids here, excluding their own element.
        /// Element actions build a per-id history list through UpdateActions. Attribute actions
        /// store one action per "id_name" key, with later ones overwriting earlier ones.
        /// </summary>
        private void SetIDsAndFillHashtables(Hashtable elementActions, Hashtable attributeActions)
        {
            foreach (NodeAction nodeAction in _nodeActions)
            {
                if (string.IsNullOrEmpty(nodeAction.ID))
                {
                    XmlElement element = C1.Win.Xhtml.XmlNodeHelper.GetElement(nodeAction.Node);
                    if (element != null)
                        nodeAction.ID = element.GetAttribute(C1.Win.Xhtml.Const.IDs.ID);
                }

                if (string.IsNullOrEmpty(nodeAction.ID))
                    nodeAction.NeedToProcess = false;
                else
                {
                    if (nodeAction.Action != XmlNodeChangedAction.Remove)
                        nodeAction.ParentIDs = ReadParentIDs(C1.Win.Xhtml.XmlNodeHelper.GetElement(nodeAction.Node), false);

                    if (!nodeAction.IsAttribute)
                    {
                        if (elementActions.ContainsKey(nodeAction.ID))
                        {
                            // An Insert followed by a Remove of the same id cancels out, and the
                            // key is dropped. CheckDuplicate then disables those actions because
                            // their key is missing. A later action for that id starts a new list.
                            if (!UpdateActions((List<XmlNodeChangedAction>)elementActions[nodeAction.ID], nodeAction.Action))
                                // remove mutual elements actions
                                elementActions.Remove(nodeAction.ID);
                        }
                        else
                            elementActions[nodeAction.ID] = CreateActionList(nodeAction.Action);
                    }
                    else
                        attributeActions[nodeAction.ID + "_" + nodeAction.Node.Name] = nodeAction.Action;
                }
            }
        }

        /// <summary>
        /// Keeps at most one action per check key, judged against the tables filled above. Element
        /// keys include the action name, so a Remove and an Insert for one id can both survive.
        /// Attribute keys are id plus attribute name only.
        /// </summary>
        private void RemoveDuplicates(Hashtable elementActions, Hashtable attributeActions)
        {
            // do not remove duplicates to the end - first we iterate from top to bottom and  select duplicates
            // next we iterate from bottom to top and select true instance only
            // but we can't remove all of false instances, because it may be rely on last instance.
            Hashtable checkedElements = new Hashtable();
            Hashtable checkedAttributes = new Hashtable();

            foreach (NodeAction nodeAction in _nodeActions)
                if (nodeAction.NeedToProcess)
                {
                    if (!nodeAction.IsAttribute)
                        CheckDuplicate(nodeAction, nodeAction.ID, nodeAction.ID + "_" + nodeAction.Action.ToString(), elementActions, checkedElements);
                    else
                        CheckDuplicate(nodeAction, nodeAction.ID + "_" + nodeAction.Node.Name, nodeAction.ID + "_" + nodeAction.Node.Name, attributeActions, checkedAttributes);
                }
        }

        /// <summary>
        /// Walks the sorted list and merges runs of enabled, non-head element inserts in which each
        /// node is the next sibling of the group built so far. Merged actions are disabled and
        /// added to the first action's Neighbours. Any other action ends the run. For example,
        /// adjacent inserts A, B, C collapse into A with neighbours B and C, since NextSibling
        /// starts from the last neighbour.
        /// </summary>
        private void CorrectCreateElementActions()
        {
            NodeAction joinNodeAction = null;

            foreach (NodeAction nodeAction in _nodeActions)
                if (nodeAction.NeedToProcess && !nodeAction.IsAttribute && nodeAction.Action == XmlNodeChangedAction.Insert && !nodeAction.IsHeadAction)
                {
                    if (joinNodeAction != null)
                        if (joinNodeAction.NextSibling == nodeAction.Node)
                        {
                            if (joinNodeAction.Neighbours == null)
                                joinNodeAction.Neighbours = new List<XmlNode>();
                            nodeAction.NeedToProcess = false;
                            joinNodeAction.Neighbours.Add(nodeAction.Node);
                        }
                        else
                            joinNodeAction = nodeAction;
                    else
                        joinNodeAction = nodeAction;
                }
                else
                    joinNodeAction = null;
        }
        /// <summary>
        /// Picks how each enabled non-head element insert is placed, and also handles Changes of
        /// table-part children. When no placement is possible, the action climbs to the parent node
        /// until one is possible, and then becomes a Change of that ancestor. For example,
        /// inserting a td climbs past tr and any tbody to the table, whose outer markup is then
        /// replaced. Actions under a rewritten ancestor are disabled afterwards.
        /// </summary>
        private void DefineInsertMethodForCreatingElements()
        {
            Hashtable dependentActions = new Hashtable();
            foreach (NodeAction nodeAction in _nodeActions)
                if (nodeAction.NeedToProcess && !nodeAction.IsAttribute && !nodeAction.IsHeadAction && (nodeAction.Action == XmlNodeChangedAction.Insert || (nodeAction.Action == XmlNodeChangedAction.Change && (nodeAction.Node is XmlElement) && IsSolidTagChildName(nodeAction.Node.Name))))
                {
                    // we need to automatically include a parent whose element has been changed, because it's name could changed and
                    // in this case all of it's children have too be removed. Create a new element and make it a parent node.
                    bool breakIt = false;
                    bool parentNeedToBeChanged = false;
                    while (!breakIt)
                    {
                        CreateElementMethod createMethod = CreateElementMethod.Undefined;

                        bool possibilitiesOfCreation = false;
                        if (nodeAction.Action == XmlNodeChangedAction.Insert)
                        {
                            // For inserts, a defined method is what allows the loop to stop. For
                            // changes, the loop stops once the node is not a table-part child
                            // name.
                            createMethod = GetCreateMethod(nodeAction);
                            possibilitiesOfCreation = createMethod != CreateElementMethod.Undefined;
                        }
                        else
                            possibilitiesOfCreation = !IsSolidTagChildName(nodeAction.Node.Name);
                        if (possibilitiesOfCreation)
                        {
                            if (nodeAction.Action == XmlNodeChangedAction.Insert)
                                nodeAction.CreateElementMethod = createMethod;

                            if (parentNeedToBeChanged)
                            {
                                // The action's old id is dropped from the table before it takes
                                // the ancestor's id and fresh ancestor list. The ancestor's own id
                                // is not in that list, so RemoveUnusedChildren never disables the
                                // action itself.
                                dependentActions.Remove(nodeAction.ID);
                                nodeAction.ID = (nodeAction.Node as XmlElement).GetAttribute(C1.Win.Xhtml.Const.IDs.ID);
                                nodeAction.Action = XmlNodeChangedAction.Change;
                                nodeAction.ParentIDs = ReadParentIDs(C1.Win.Xhtml.XmlNodeHelper.GetElement(nodeAction.Node), false);

                                // When several actions climb to the same ancestor, the earlier one
                                // is disabled and only the latest is kept.
                                if (dependentActions.ContainsKey(nodeAction.ID))
                                    (dependentActions[nodeAction.ID] as NodeAction).NeedToProcess = false;
                                dependentActions[nodeAction.ID] = nodeAction;
                            }
                            breakIt = true;
                        }
                        else
                        {
                            // Climbing means the action must later become a Change of the node it
                            // stops on.
                            parentNeedToBeChanged = true;
                            nodeAction.Node = nodeAction.Node.ParentNode;
                            if (nodeAction.Node == null)
                            {
                                nodeAction.NeedToProcess = false;
                            }
                        }
                    }
                }

            // remove unused elements
            if (dependentActions.Count > 0)
                RemoveUnusedChildren(dependentActions, false);
        }

        /// <summary>
        /// Disables any enabled action that has an ancestor id among the table keys, because that
        /// ancestor is rewritten whole. On the first call, made with element history lists,
        /// attribute actions on an element that has element-level actions are dropped too. This
        /// happens when the element is a table or img, or when its history has no Change, because
        /// inserting or removing the element carries the attribute with it.
        /// </summary>
        private void RemoveUnusedChildren(Hashtable IDs, bool checkAttributes)
        {
            foreach (NodeAction nodeAction in _nodeActions)
                if (nodeAction.NeedToProcess)
                {
                    if (nodeAction.ParentIDs != null && nodeAction.ParentIDs.Count > 0)
                        foreach (string id in nodeAction.ParentIDs)
                            if (IDs.ContainsKey(id))
                            {
                                nodeAction.NeedToProcess = false;
                                break;
                            }

                    if (checkAttributes && nodeAction.NeedToProcess && nodeAction.IsAttribute && IDs.ContainsKey(nodeAction.ID))
                    {
                        List<XmlNodeChangedAction> actions = (List<XmlNodeChangedAction>)IDs[nodeAction.ID];
                        XmlElement element = C1.Win.Xhtml.XmlNodeHelper.GetElement(nodeAction.Node);
                        // fix added for change attribute after removing element with only possibility for find this element is fake attribute 'anchorid'
                        if (element == null && nodeAction.Action == XmlNodeChangedAction.Remove && _editor != null && _editor.Document != null)
                        {
                            // After an element removal, the owning element can only be found by
                            // looking up the action's anchor id in the editor document.
                            element = C1.Win.Xhtml.Common.GetXmlElementById(_editor.Document, nodeAction.AnchorID);
                        }
                        // added condition for tables - because inside two elements are groupped in one change operation (and it's incorrect)
                        if ((element != null && (element.Name == "table" || element.Name == "img")) || !actions.Contains(XmlNodeChangedAction.Change))
                            nodeAction.NeedToProcess = false;
                    }
                }
        }

        /// <summary>
        /// nodeKey reads the recorded final action: a single action for attribute keys, or a
        /// history list for element keys. The first enabled action met for a checkKey is compared
        /// against it and the key is then marked, whether or not it matched. Every later action
        /// with the same checkKey is disabled.
        /// </summary>
        private void CheckDuplicate(NodeAction nodeAction, string nodeKey, string checkKey, Hashtable actions, Hashtable checkedIDs)
        {
            if (checkedIDs.ContainsKey(checkKey))
                nodeAction.NeedToProcess = false;
            else
                if (!actions.ContainsKey(nodeKey))
                    nodeAction.NeedToProcess = false;
                else {
                    object action = actions[nodeKey];
                    if (action is XmlNodeChangedAction)
                    {
                        if (nodeAction.Action != (XmlNodeChangedAction)action)
                            nodeAction.NeedToProcess = false;
                    }
                    else
                        if (action is List<XmlNodeChangedAction> && !((List<XmlNodeChangedAction>)action).Contains(nodeAction.Action))
                            nodeAction.NeedToProcess = false;

                    checkedIDs[checkKey] = null;
                }
        }

        /// <summary>
        /// Table-part children cannot be inserted on their own and return Undefined. Otherwise the
        /// left side is tried first: no previous sibling means insert at the start of the parent,
        /// and an element means insert after that element. If the left neighbour is not an element,
        /// the right side is tried the same way. For example, a new p between a text node and a div
        /// becomes LeftNeighbour, anchored on the div.
        /// </summary>
        private CreateElementMethod GetCreateMethod(NodeAction nodeAction)
        {
            if ((nodeAction.Node is XmlElement) && IsSolidTagChildName(nodeAction.Node.Name))
                return CreateElementMethod.Undefined;

            for (int i = 0; i < 2; i++)
            {
                // try to add before and after
                XmlNode siblingNode = (i == 0) ? nodeAction.PreviousSibling : nodeAction.NextSibling;
                if (siblingNode == null)
                    return (i == 0) ? CreateElementMethod.LeftInside : CreateElementMethod.RightInside;
                else if (siblingNode.NodeType == XmlNodeType.Element)
                    return (i == 0) ? CreateElementMethod.RightNeighbour : CreateElementMethod.LeftNeighbour;
            }

            return CreateElementMethod.Undefined;
        }

        /// <summary>
        /// Updates one element's history with a new action and returns false only when the pair
        /// cancels. The same action as the last one changes nothing. After Remove, an Insert is
        /// appended and a Change is ignored. After Insert, a Change is ignored and a Remove pops
        /// the Insert, or cancels if the Insert was the only entry. After Change, the new action
        /// replaces it. For example, Remove, Insert, Remove leaves just Remove.
        /// </summary>
        private bool UpdateActions(List<XmlNodeChangedAction> currentActionList, XmlNodeChangedAction newAction)
        {
            XmlNodeChangedAction currentAction = currentActionList[currentActionList.Count - 1];
            if (newAction == currentAction)
                return true;
            else
                if (currentAction == XmlNodeChangedAction.Remove)
                {
                    if (newAction == XmlNodeChangedAction.Insert)
                        currentActionList.Add(newAction);
                }
                else
                    if (currentAction == XmlNodeChangedAction.Insert)
                    {
                        if (newAction == XmlNodeChangedAction.Remove)
                        {
                            if (currentActionList.Count == 1)
                                return false;
                            else
                                currentActionList.RemoveAt(currentActionList.Count - 1);
                        }
                    }
                    else
                        currentActionList[currentActionList.Count - 1] = newAction;

            return true;
        }

        private List<XmlNodeChangedAction> CreateActionList(XmlNodeChangedAction action)
        {
            return new List<XmlNodeChangedAction> { action };
        }

        /// <summary>
        /// Collects ids from the element up to, but not including, html, nearest first. Ancestors
        /// without an id are skipped. With includeElement set, the element's own id is added even
        /// when it is empty. A null element yields null rather than an empty list.
        /// </summary>
        private List<string> ReadParentIDs(XmlElement element, bool includeElement)
        {
            if (element == null)
                return null;

            List<string> ids = new List<string>();

            XmlNode node = element;
            if (includeElement && node is XmlElement)
                ids.Add(((XmlElement)node).GetAttribute(C1.Win.Xhtml.Const.IDs.ID));

            while (true)
            {
                XmlElement parent = node.ParentNode as XmlElement;
                if (parent == null || parent.Name == "html")
                    break;

                string id = parent.GetAttribute(C1.Win.Xhtml.Const.IDs.ID);
                if (!string.IsNullOrEmpty(id))
                    ids.Add(id);

                node = parent;
            }

            return ids;
        }

        /// <summary>
        /// Compares case-insensitively. These are elements that only make sense inside a table,
        /// select, object or map parent, so inserting or changing them escalates to an ancestor.
        /// </summary>
        public static bool IsSolidTagChildName(string name)
        {
            name = name.ToLowerInvariant();

            return name == "tbody" || name == "td" || name == "tfoot" || name == "th" || name == "thead" || name == "tr" ||
                name == "col" || name == "colgroup"  || name == "caption" || name == "param" || // if param tag is changed change corresponding parent tag
                name == "option" || name == "optgroup" || name == "area";
        }

        /// <summary>
        /// Counts every recorded action, including disabled ones.
        /// </summary>
        public int Count
        {
            get
            {
                return _nodeActions.Count;
            }
        }

        /// <summary>
        /// Drops the action at index and all later ones. An index of 0 clears the list, and an
        /// index above Count makes RemoveRange throw.
        /// </summary>
        public void RemoveFrom(int index)
        {
            if (index == 0)
                _nodeActions.Clear();
            else
                _nodeActions.RemoveRange(index, _nodeActions.Count - index);
        }

        #endregion
        #region Diagnostic functions
        /// <summary>
        /// Builds previews of each enabled action's XML and HTML, truncated to 50 characters plus
        /// "...", and counts those actions.
        /// </summary>
        private void PrintNodes(string description)
        {
            int needToProcess = 0;
            foreach (NodeAction nodeAction in _nodeActions)
            {
                if (nodeAction.NeedToProcess)
                {
                    string xmlString, htmlString;

                    if (nodeAction.Node.OuterXml.Length > 50)
                        xmlString = nodeAction.Node.OuterXml.Substring(0, 50) + "...";
                    else
                        xmlString = nodeAction.Node.OuterXml;

                    if (nodeAction.HTMLString.Length > 50)
                        htmlString = nodeAction.HTMLString.Substring(0, 50) + "...";
                    else
                        htmlString = nodeAction.HTMLString;

                    needToProcess++;
                }
            }
        }
        #endregion
        #region Selection
        /// <summary>
        /// Saves the selection as character offsets, and only when the selection's range exposes
        /// ISegmentList. Only the first segment is used. startPosition counts characters from the
        /// body start, and endPosition counts characters back from the body end. A collapsed
        /// selection leaves both at -1, and any exception is swallowed.
        /// </summary>
        private void GetSelection(IHTMLDocument2 htmlDocument, ref int startPosition, ref int endPosition)
        {
            IHTMLSelectionObject obj = htmlDocument.selection as IHTMLSelectionObject;
            if (obj != null)
                try
                {
                    object result = obj.CreateRange();
                    if (result is ISegmentList)
                    {
                        IMarkupServices markupService = htmlDocument as IMarkupServices;
                        IMarkupPointer start, end;
                        markupService.CreateMarkupPointer(out start);
                        markupService.CreateMarkupPointer(out end);
                        ISegmentListIterator it;
                        (result as ISegmentList).CreateIterator(out it);
                        it.First();
                        ISegment segment;
                        it.Current(out segment);
                        segment.GetPointers(start, end);

                        bool isMatch = false;
                        start.IsEqualTo(end, out isMatch);

                        if (!isMatch)
                        {
                            IHTMLTxtRange range = (htmlDocument.body as IHTMLBodyElement).createTextRange();
                            markupService.MoveRangeToPointers(start, end, range);
                            IHTMLTxtRange duplicateRange = range.duplicate();

                            // Moving the end to the body end returns the distance moved. Moving
                            // back by that amount and comparing with the copy corrects a
                            // one-character overshoot. For example, in 100 characters with
                            // characters 10 to 20 selected, the result is start 10 and end 80.
                            endPosition = range.moveEnd("character", Int32.MaxValue);
                            range.moveEnd("character", -endPosition);

                            if (range.compareEndPoints("EndToEnd", duplicateRange) == -1)
                                endPosition--;
                            
                            // The start moves back as far as possible, and the negated count gives
                            // the offset from the body start.
                            startPosition = -range.moveStart("character", -Int32.MaxValue);
                            
                            Common.ReleaseComObject(range);
                            Common.ReleaseComObject(duplicateRange);
                        }

                        Common.ReleaseComObject(it);
                        Common.ReleaseComObject(segment);
                        Common.ReleaseComObject(start);
                        Common.ReleaseComObject(end);
                        markupService = null;
                    }
                    if(result != null)
                        Common.ReleaseComObject(result);
                }
                catch(Exception)
                {
                }
        }

        /// <summary>
        /// Rebuilds the selection from the offsets saved by GetSelection, measured from the start
        /// and end of the new body text. For example, offsets 10 and 80 select from character 10 to
        /// 80 characters before the end. If the range lies inside an object tag, that element is
        /// selected instead. Negative offsets or any exception leave the selection untouched.
        /// </summary>
        private void SetSelection(IHTMLDocument2 htmlDocument, int startPosition, int endPosition)
        {
            if (startPosition < 0 || endPosition < 0)
                return;

            try
            {
                IHTMLTxtRange range = (htmlDocument.body as IHTMLBodyElement).createTextRange();

                range.moveEnd("character", -endPosition);
                range.moveStart("character", startPosition);
                IHTMLElement parenElem = range.parentElement();
                bool selectIt = false;
                if (parenElem != null)
                {
                    if (C1.Win.Xhtml.XmlNodeHelper.IsObjectTag(parenElem.tagName.ToLowerInvariant()))
                    {
                        Common.SelectHtmlElement(parenElem);
                        selectIt = true;
                    }
                    Common.ReleaseComObject(parenElem);
                }
                if (!selectIt)
                    range.select();
                Common.ReleaseComObject(range);
            }
            catch  
            {
            }
        }
        #endregion

        /// <summary>
        /// True for a width or height attribute on img whose value is empty or does not parse as an
        /// integer. Such values make CorrectAtributeActions rewrite the whole img.
        /// </summary>
        private bool IsSizeImgAttribute(ref XmlElement element, NodeAction nodeAction)
        {
            if (element == null || element.Name != "img")
                return false;

            // check for width/height attribute for IMG element
            string name = nodeAction.Node.Name;
            string value = nodeAction.Node.Value;

            if (!string.IsNullOrEmpty(value))
            {
                int intValue = 0;
                if (int.TryParse(value, out intValue))
                    return false;
            }

            return (string.Compare(name, "width", true) == 0 || string.Compare(name, "height", true) == 0);
        }

        /// <summary>
        /// Any attribute on a param element counts. The element is swapped for the param's parent
        /// through the ref parameter, so that parent becomes the changed element.
        /// </summary>
        private bool IsObjectParamAttribute(ref XmlElement element, NodeAction nodeAction)
        {
            if (element != null && element.Name == "param")
            {
                element = element.ParentNode as XmlElement;
                return true;
            }

            return false;
        }
    }
}
