/*
 * Records XmlDocument change events as a queue of pending actions, then reduces that queue and
 * replays the remaining actions into the live HTML design document. Add turns each event into a
 * NodeAction that holds the affected element's id, and for removals it also captures the ancestor
 * ids while the old parent is still known. Apply runs ProcessItems, which disables, folds, merges
 * and sorts the queued actions. ApplyChanges then finds each target HTML element by id and pastes
 * converted HTML there, all inside one history transaction, saving and restoring caret and
 * selection. Elements is the shared state, and only RemoveFrom shortens it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;
using System.Runtime.InteropServices;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Bound to one editor and one browser for its lifetime; Apply does not clear Elements, so the
    /// caller trims it with RemoveFrom and reads its size through Count.
    /// </summary>
    internal class XmlChangedElements
    {
        /// <summary>
        /// One pending change: Node is the element for node changes, or the XmlAttribute for
        /// attribute changes, and the reduction passes may later rewrite Node, ID and Action.
        /// </summary>
        private class NodeAction
        {
            /// <summary>
            /// Id attribute of the owning element; ApplyChanges uses it to find the matching HTML
            /// element, and an empty id disables the item in UpdateNodeActionsInfo.
            /// </summary>
            public string ID;            
            public XmlNodeChangedAction Action;
            public bool IsAttribute;
            public XmlNode Node;
            /// <summary>
            /// Cleared by the reduction passes; ApplyChanges skips cleared items and
            /// ElementsComparer sorts them to the end.
            /// </summary>
            public bool NeedToProcess;
            /// <summary>
            /// True when the element name is a standard head element; such items bypass range
            /// pasting and go through ProcessHeadElement.
            /// </summary>
            public bool IsHeadAction;
            /// <summary>
            /// Set by UpdateChilds for insertions; it picks both the anchor element (AnchorID) and
            /// the adjacency used for pasting.
            /// </summary>
            public CreateElementMethod CreateElementMethod;
            /// <summary>
            /// Inserted siblings that directly follow Node, merged here by UpdateNeighboursInfo so
            /// that one paste writes the whole run.
            /// </summary>
            public List<XmlNode> Neighbours;
            /// <summary>
            /// Ancestor ids; if any of them has its own surviving node action,
            /// RemoveRepeatingActions disables this item because the ancestor's rewrite already
            /// covers it.
            /// </summary>
            public List<string> ParentIDs;
            private XmlChangedElements _this;
            /// <summary>
            /// New items start enabled with an undefined creation method, no neighbours and no
            /// ancestor list.
            /// </summary>
            public NodeAction(XmlChangedElements parent)
            {
                _this = parent;
                ID = null;
                NeedToProcess = true;
                CreateElementMethod = CreateElementMethod.Undefined;
                Neighbours = null;
                ParentIDs = null;
            }

            /// <summary>
            /// Previous sibling as the validator's GetRealSibling defines it, searching backward
            /// from Node.
            /// </summary>
            public XmlNode PreviousSibling
            {
                get 
                {
                    return _this.normeRel.XMLValidator.GetRealSibling(this.Node, false);
                }
            }

            public XmlNode NextSibling
            {
                get
                {
                    // Measured from the last merged neighbour so the whole run counts as one
                    // block; with Node A and Neighbours [B, C] this returns the sibling after C.
                    XmlNode node = (this.Neighbours != null && this.Neighbours.Count > 0) ? this.Neighbours[this.Neighbours.Count - 1] : this.Node;
                    return _this.normeRel.XMLValidator.GetRealSibling(node, true);
                }
            }

            /// <summary>
            /// Markup to write: for Insert it is the outer XML of Node followed by each neighbour;
            /// for Change it is the whole element for solid nodes and only the inner content
            /// otherwise; for Remove it is empty.
            /// </summary>
            public string XMLString
            {
                get
                {
                    StringBuilder str = new StringBuilder();
                    if (this.Action == XmlNodeChangedAction.Insert)
                    {
                        str.Append(Node.OuterXml);
                        if (Neighbours != null && Neighbours.Count > 0)
                        {
                            foreach (XmlNode neighbour in Neighbours)
                                str.Append(neighbour.OuterXml);
                        }
                    }
                    else if (this.Action == XmlNodeChangedAction.Change)
                        str.Append(this.IsSolidNode() ? Node.OuterXml : Node.InnerXml);

                    return str.ToString();
                }
            }

            public string HTMLString
            {
                get
                {
                    // Converts XMLString into HTML through the validator; this is the text that
                    // ApplyChanges pastes.
                    return _this.normeRel.XMLValidator.ConvertToHTML(this.XMLString, true);
                }
            }


            /// <summary>
            /// Id of the HTML element used as the reference point. For element insertions it comes
            /// from the parent (inside methods), the previous sibling (RightNeighbour, insert after
            /// it) or the next sibling (LeftNeighbour, insert before it); with an undefined method
            /// it is the node's own id only for head actions. A null or empty result makes
            /// ApplyChanges skip the item.
            /// </summary>
            public string AnchorID
            {
                get
                {
                    if (this.Action == XmlNodeChangedAction.Insert && !this.IsAttribute)
                    {
                        XmlElement elementForHtmlCalc = null;
                        switch (this.CreateElementMethod)
                        {
                            case CreateElementMethod.LeftInside:
                            case CreateElementMethod.RightInside:
                                elementForHtmlCalc = Node.ParentNode as XmlElement;
                                break;
                            case CreateElementMethod.RightNeighbour:
                                elementForHtmlCalc = PreviousSibling as XmlElement;
                                break;
                            case CreateElementMethod.LeftNeighbour:
                                elementForHtmlCalc = NextSibling as XmlElement;
                                break;
                            default:
                                if (IsHeadAction)
                                    elementForHtmlCalc = Node as XmlElement;
                                break;

                        }

                        if (elementForHtmlCalc != null)
                            return elementForHtmlCalc.GetAttribute(Const.IDs.ID);
                        else
                            return null;
                    }
                    else
                        return this.ID;
                }
            }

            /// <summary>
            /// Start of the HTML range to replace. For insertions both ends equal the adjacency
            /// derived from CreateElementMethod, which gives an empty insertion point at the
            /// anchor. Otherwise solid nodes span their own tags (BeforeBegin to AfterEnd) so the
            /// whole element is replaced, and other elements span only their content (AfterBegin to
            /// BeforeEnd).
            /// </summary>
            public ELEMENT_ADJACENCY LeftPosition
            {
                get
                {
                    if (this.Action == XmlNodeChangedAction.Insert && !this.IsAttribute)
                    {
                        switch (this.CreateElementMethod)
                        {
                            case CreateElementMethod.LeftInside:
                                return ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
                            case CreateElementMethod.RightInside:
                                return ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd;
                            case CreateElementMethod.LeftNeighbour:
                                return ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin;
                            case CreateElementMethod.RightNeighbour:
                                return ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd;
                            default:
                                    return ELEMENT_ADJACENCY.ELEMENT_ADJACENCY_Max;
                        }
                    }
                    else
                        return this.IsSolidNode() ? ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin : ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
                }
            }

            /// <summary>
            /// Matches LeftPosition for element insertions; in the other cases it is the closing
            /// bound that pairs with LeftPosition.
            /// </summary>
            public ELEMENT_ADJACENCY RightPosition
            {
                get
                {
                    if (this.Action == XmlNodeChangedAction.Insert && !this.IsAttribute)
                        return this.LeftPosition;
                    else
                        return this.IsSolidNode() ? ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd : ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd;
                }
            }

            /// <summary>
            /// Position keyword for insertAdjacentHTML in the non-range path of ApplyChanges,
            /// mapped the same way as LeftPosition; it is empty when the method is undefined.
            /// </summary>
            public string InsertWhere
            {
                get
                {
                    switch (this.CreateElementMethod)
                    {
                        case CreateElementMethod.LeftInside:
                            return "afterBegin";
                        case CreateElementMethod.RightInside:
                            return "beforeEnd";
                        case CreateElementMethod.LeftNeighbour:
                            return "beforeBegin";
                        case CreateElementMethod.RightNeighbour:
                            return "afterEnd";
                        default:
                            return "";
                    }
                }
            }

            public override string ToString()
            {
                // Builds the undo unit title from localized strings; an action outside the three
                // handled values leaves actionS null in the format call.
                string typeS = (this.IsAttribute) ? StringResources.sAttribute : StringResources.sNode;
                String actionS = null;
                switch (this.Action)
                {
                    case XmlNodeChangedAction.Insert:
                        actionS = StringResources.sInsert;
                        break;
                    case XmlNodeChangedAction.Remove:
                        actionS = StringResources.sRemove;
                        break;
                    case XmlNodeChangedAction.Change:
                        actionS = StringResources.sChange;
                        break;
                }
                return String.Format(StringResources.sXmlUndoUnitTitle, typeS, actionS);
            }

            /// <summary>
            /// Tables, maps and object tags are treated as single units and replaced with their
            /// tags; attributes and non-element nodes never count as solid.
            /// </summary>
            public bool IsSolidNode()
            {
                if (this.Node is XmlElement)
                {
                    String nodeName = this.Node.Name;
                    return nodeName == "table" || nodeName == "map" || XmlNodeHelper.IsObjectTag(nodeName);
                }
                else
                    return false;
            }
        }
        
        
        private NormeRel normeRel;
        private C1WebBrowserBase webBrowser;
        /// <summary>
        /// Pending actions in arrival order until ProcessItems disables, rewrites and sorts them in
        /// place.
        /// </summary>
        private List<NodeAction> Elements;
        public XmlChangedElements(NormeRel editor, C1WebBrowserBase browser)
        {
            normeRel = editor;
            this.webBrowser = browser;
            Elements = new List<NodeAction>();
        }

        /// <summary>
        /// Returns the undo unit title for the event. It returns null for a Change that moved
        /// nothing and changed no value. It returns the empty-title resource when the event has no
        /// element in the document, or when it concerns an xmlns or non-specified (default)
        /// attribute; none of these cases records an action.
        /// </summary>
        public String Add(XmlNodeChangedEventArgs e)
        {
            if (e.Action == XmlNodeChangedAction.Change && e.NewParent == e.OldParent && e.NewValue == e.OldValue)
                return null;

            XmlAttribute _attr = XmlNodeHelper.GetAttribute(e);
            XmlElement _elem = XmlNodeHelper.GetElement(e);
            bool _isAttr = _attr != null;

            if (_elem == null || XmlNodeHelper.IsNodeInDocument(_elem) == false
                || (_isAttr && (_attr.Name == "xmlns" || _attr.Specified == false)))
                return StringResources.sXmlUndoUnitTitleEmpty;

            XmlNode node = _attr == null ? (XmlNode)_elem : (XmlNode)_attr;
            // Text, whitespace and comment nodes carry no id, so changes to them are recorded as a
            // Change of their element.
            bool _isText = e.Node.NodeType == XmlNodeType.Text || e.Node.NodeType == XmlNodeType.Whitespace ||
                           e.Node.NodeType == XmlNodeType.SignificantWhitespace || e.Node.NodeType == XmlNodeType.Comment;
            NodeAction item = new NodeAction(this);
            item.IsAttribute = _isAttr;
            item.IsHeadAction = Common.StandardHeadXHTMLElements.Contains(_elem.Name);
            item.Node = node;
            // An element without an id attribute yields an empty string here;
            // UpdateNodeActionsInfo retries the lookup later and disables the item if it is still
            // empty.
            item.ID = _elem != null ? _elem.GetAttribute(Const.IDs.ID) : null;
            // If change node content then change this node
            item.Action = _isText ? XmlNodeChangedAction.Change : e.Action;
            // Ancestors are captured now because a removed node no longer reaches them. For a
            // removed node the old parent's own id is included; for an attribute, only that
            // element's ancestors are taken.
            if (item.Action == XmlNodeChangedAction.Remove)
                item.ParentIDs = GetParentIDs(XmlNodeHelper.GetElement(e.OldParent), !_isAttr);
            Elements.Add(item);

            return item.ToString();
        }


        /// <summary>
        /// The two markup pointers start unpositioned, and ApplyChanges widens them over every
        /// range it pastes. The browser is notified of the external change only when both pointers
        /// were positioned. The finally block releases the pointers even if applying throws.
        /// </summary>
        public void Apply(IHTMLDocument2 htmlDocument2, String undoUnitTitle)
        {
            ProcessItems();

            //Update design document
            IMarkupServices m_dMarkupServices = htmlDocument2 as IMarkupServices;
            IMarkupPointer m_dPointerStart;
            m_dMarkupServices.CreateMarkupPointer(out m_dPointerStart);
            IMarkupPointer m_dPointerEnd;
            m_dMarkupServices.CreateMarkupPointer(out m_dPointerEnd);
            try
            {
                ApplyChanges(htmlDocument2, undoUnitTitle, m_dPointerStart, m_dPointerEnd);

                if (IsPointerPositioned(m_dPointerStart) && IsPointerPositioned(m_dPointerEnd))
                    webBrowser.RaiseOnNotifyExternalChange(m_dPointerStart, m_dPointerEnd);
            }
            finally
            {
                Common.ReleaseComObject(m_dPointerStart);
                Common.ReleaseComObject(m_dPointerEnd);
            }
        }

        /// <summary>
        /// Writes an inserted or changed head element. It needs an id, and the validator's
        /// HTML-mode conversion must yield exactly one child element; if either condition fails,
        /// nothing happens.
        /// </summary>
        private void ProcessHeadElement(IHTMLDocument2 doc, IHTMLDocument3 document3, IHTMLElement element, NodeAction item)
        {        
            XmlElement xmlElement = item.Node as XmlElement;
            if (xmlElement == null)
            {
                return;
            }
            string id = xmlElement.GetAttribute("id");
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            XmlElement _elementXHTML = normeRel.XMLValidator.ConvertToHTMLModeElement(xmlElement.OuterXml, true);
            XmlElement headElement = null;
            if (_elementXHTML != null && _elementXHTML.ChildNodes.Count == 1)
                headElement = _elementXHTML.ChildNodes[0] as XmlElement;
            if (headElement == null)
            {
                return;
            }

            IHTMLElement domElement = null;
            // For an insertion, a new DOM element is created with the specified attributes (xmlns
            // excluded) and appended to the document's single head; if there are zero or several
            // heads, the method returns before any content is written.
            if (item.Action == XmlNodeChangedAction.Insert)
            {
                domElement = doc.createElement(headElement.Name);
                foreach (XmlAttribute attr in headElement.Attributes)
                {
                    if (!attr.Specified || attr.Name == "xmlns")
                        continue;
                    domElement.setAttribute(attr.Name, attr.Value, 0);
                }
                IHTMLElement2 documentElement = document3.documentElement as IHTMLElement2;
                if (documentElement == null)
                {
                    return;
                }
                IHTMLElementCollection elements = documentElement.getElementsByTagName("head");
                if (elements == null || elements.length != 1)
                {
                    return;
                }
                IHTMLDOMNode head = elements.item(null, 0) as IHTMLDOMNode;
                if (head == null)
                {
                    return;
                }
                head.appendChild(domElement as IHTMLDOMNode);
                Common.ReleaseComObject(head);
                Common.ReleaseComObject(elements);
                Common.ReleaseComObject(documentElement);
            }
            else
                domElement = element;

            // Changes reuse the element found by id; empty content leaves the DOM element's
            // existing content as it is.
            if (domElement == null)
                return;
            if (!string.IsNullOrEmpty(headElement.InnerXml))
            {
                string html = headElement.InnerXml;
                if (!string.IsNullOrEmpty(html))
                {
                    if (headElement.Name == "style")
                    {
                        // Style content is applied to the stylesheet whose id equals the element
                        // id, rather than to the element, through cssText; title and script take
                        // their content as text, and other tags take it as innerHTML.
                        foreach (IHTMLStyleSheet iter in doc.styleSheets as IHTMLStyleSheetsCollection)
                        {
                            if (iter.id == id)
                            {
                                iter.cssText = html;
                                break;
                            }
                        }
                    }
                    else if (headElement.Name == "title")
                    {
                        IHTMLTitleElement title = domElement as IHTMLTitleElement;
                        if (title != null)
                            title.text = html;
                    }
                    else if (headElement.Name == "script")
                    {
                        IHTMLScriptElement script = domElement as IHTMLScriptElement;
                        if (script != null)
                            script.text = html;
                    }
                    else
                        domElement.innerHTML = html;
                }
            }
            // Only the element created here is released; on the change path the caller owns the
            // element and releases it.
            if (item.Action == XmlNodeChangedAction.Insert)
                Common.ReleaseComObject(domElement);
        }

        /// <summary>
        /// Registers the browser's element event handlers on every element in the range, then
        /// releases each element wrapper.
        /// </summary>
        private void UpdateStatusForCreatedElement(IHTMLTxtRange range)
        {
            foreach (IHTMLElement element in Common.GetRangeElements(webBrowser.Document, range))
            {
                webBrowser.AddElementEventHandler(element);
                Common.ReleaseComObject(element);
            }
        }

        /// <summary>
        /// Counterpart of UpdateStatusForCreatedElement, called before a paste replaces the range's
        /// elements so that handlers are detached from elements that are about to disappear.
        /// </summary>
        private void UpdateStatusForRemovedElement(IHTMLTxtRange range)
        {
            foreach (IHTMLElement element in Common.GetRangeElements(webBrowser.Document, range))
            {
                webBrowser.RemoveElementEventHandler(element);
                Common.ReleaseComObject(element);
            }
        }

        /// <summary>
        /// The begin pointer has left gravity and the end pointer has right gravity, so after
        /// pasteHTML at the range the pair still brackets the new content. The caller releases both
        /// pointers.
        /// </summary>
        private void GetRangeMarkers(IHTMLTxtRange range, out IMarkupPointer begin, out IMarkupPointer end)
        {
            IMarkupServices m_dMarkupServices = webBrowser.Document as IMarkupServices;

            m_dMarkupServices.CreateMarkupPointer(out begin);
            m_dMarkupServices.CreateMarkupPointer(out end);
            m_dMarkupServices.MovePointersToRange(range, begin, end);
            begin.SetGravity(_POINTER_GRAVITY.POINTER_GRAVITY_Left);
            end.SetGravity(_POINTER_GRAVITY.POINTER_GRAVITY_Right);
        }

        /// <summary>
        /// Only widens the span: the pointer moves when it is unpositioned, or when the new pointer
        /// lies further out (left of it for the start, right of it for the end). With start at X
        /// and a new begin left of X, start moves; if the new begin is right of X, start stays.
        /// </summary>
        private void MovePointer(IMarkupPointer pointerToChange, IMarkupPointer newPointer, bool fOnLeft)
        {
            bool isMoveNeeded = !IsPointerPositioned(pointerToChange);
            if (!isMoveNeeded)
            {
                if (fOnLeft)
                    newPointer.IsLeftOf(pointerToChange, out isMoveNeeded);
                else
                    newPointer.IsRightOf(pointerToChange, out isMoveNeeded);
            }
            if (isMoveNeeded)
                pointerToChange.MoveToPointer(newPointer);
        }

        private bool IsPointerPositioned(IMarkupPointer pointer)
        {
            bool _retVal;
            pointer.IsPositioned(out _retVal);
            return _retVal;
        }

        /// <summary>
        /// Keeps the first index items; an index of 0 clears the list. The index must not exceed
        /// Count; for example, with Count 5 and index 3, items 3 and 4 are removed.
        /// </summary>
        public void RemoveFrom(int index)
        {
            if (index == 0)
                Elements.Clear();
            else
                Elements.RemoveRange(index, Elements.Count - index);
        }

        public int Count
        { get { return Elements.Count; } }      

        /// <summary>
        /// The step order matters. Attributes are folded into element changes before the id tables
        /// are built, so folded changes count as node actions. Sorting comes after the reductions
        /// so that disabled items go last and insertions are in document order.
        /// UpdateNeighboursInfo relies on that order, and UpdateChilds runs after it because
        /// NextSibling reads the merged neighbours.
        /// </summary>
        private void ProcessItems()
        {
            UpdateNeedToProcessInfo();
            BindAttributes();

            Hashtable htNodes = new Hashtable();
            Hashtable htAttrs = new Hashtable();
            UpdateNodeActionsInfo(htNodes, htAttrs);

            // The first call keeps at most one enabled item for each id and action pair, and one
            // for each attribute, provided its action is in the net result. The second call drops
            // items under an ancestor that has node actions, and redundant attribute items on
            // elements that have node actions.
            RemoveRepeatingActions(htNodes, htAttrs);
            RemoveRepeatingActions(htNodes, true);

            Elements.Sort(new ElementsComparer());

            UpdateNeighboursInfo();
            UpdateChilds();
        }

        /// <summary>
        /// The history transaction starts at the first item that has a target, so a batch with
        /// nothing to apply opens no undo unit. Caret and selection are captured at that moment,
        /// before any edit. The selection is stored as character offsets only when the selection
        /// keeper will not restore it with its own pointers.
        /// </summary>
        private void ApplyChanges(IHTMLDocument2 document2, String undoUnitTitle, IMarkupPointer pointerStart, IMarkupPointer pointerEnd)
        {
            IHTMLDocument3 document3 = document2 as IHTMLDocument3;
            bool needBeginHistoryTransaction = true;
            CaretInfo caretInfo = null;
            int iPosNodeStart = -1, iPosNodeEnd = -1;
            bool needUpdateSelection = !this.normeRel.SelectionKeeper.NeedToRestoreSelectionByC1TextPointers;
			
            foreach (NodeAction item in Elements)
            {
                if (!item.NeedToProcess || string.IsNullOrEmpty(item.AnchorID))
                    continue;
                // A head insertion has no HTML element yet, so the lookup is skipped; if the id
                // lookup throws, the item is handled as not found and skipped.
                bool isHeadInsert = !item.IsAttribute && item.Action == XmlNodeChangedAction.Insert && item.IsHeadAction;
                IHTMLElement clearElem = null;
                try
                {
                    if (isHeadInsert)
                        clearElem = null;
                    else
                        clearElem = document3.getElementById(item.AnchorID);
                }
                catch
                {
                    clearElem = null;
                }
                if (isHeadInsert || clearElem != null)
                {
                    if (needBeginHistoryTransaction)
                    {
                        this.normeRel.HistoryDesign.StartTransaction(undoUnitTitle);
                        caretInfo = new CaretInfo(document2);
                        if (needUpdateSelection)
                            GetSelectionPointers(document2, ref iPosNodeStart, ref iPosNodeEnd);
                        needBeginHistoryTransaction = false;
                    }
                    // In case of change attribute specificity 
                    if (item.IsAttribute)
                    {
                        // The XML attribute name is mapped to its HTML name before the attribute
                        // is set or removed on the element found by id.
                        string htmlName = Common.GetHTMLAttributeName(item.Node.Name);
                        if (item.Action == XmlNodeChangedAction.Remove)
                            Common.RemoveHTMLAttribute(clearElem, htmlName);
                        else
                            Common.SetHTMLAttribute(clearElem, htmlName, item.Node.Value);
                    }
                    // In case of delete
                    else if (item.Action == XmlNodeChangedAction.Remove)
                    {
                        // Event handlers are detached before the element's embedded objects and
                        // the element itself are removed.
                        webBrowser.RemoveElementEventHandler(clearElem, true);
                        Common.RemoveObjects(clearElem);
                        Common.RemoveHTMLElement(clearElem);
                    }
                    // In case of change or insert of on head element
                    else if (item.IsHeadAction)
                    {
                        ProcessHeadElement(document2, document3, clearElem, item);
                    }
                    // In case of insert or change non head element
                    else
                    {
                        bool isHTMLEvenProcessed = false;
                        // Handlers are detached from everything inside the range before the paste
                        // replaces it.
                        IHTMLTxtRange range = Common.GetHTMLRangeByElement(document2, clearElem, item.LeftPosition, item.RightPosition);
                        UpdateStatusForRemovedElement(range);

                        if (range != null)
                        {
                            IMarkupPointer adjacentBegin = null, adjacentEnd = null;
                            try
                            {
                                GetRangeMarkers(range, out adjacentBegin, out adjacentEnd);
                                // After the paste, the range is reset to the markers so that it
                                // spans the new content; handlers are attached to it, and the
                                // notification span grows to include it.
                                range.pasteHTML(item.HTMLString);
                                Common.RestoreRangeByMarkers(webBrowser.Document, range, adjacentBegin, adjacentEnd);
                                UpdateStatusForCreatedElement(range);

                                MovePointer(pointerStart, adjacentBegin, true);
                                MovePointer(pointerEnd, adjacentEnd, false);

                                isHTMLEvenProcessed = true;
                            }
                            catch 
                            {
                            }
                            finally
                            {
                                Common.ReleaseComObject(range);
                                range = null;
                                Common.ReleaseComObject(adjacentBegin);
                                Common.ReleaseComObject(adjacentEnd);
                            }
                        }
                        if (!isHTMLEvenProcessed)
                        {
                            // Insertions go through insertAdjacentHTML at InsertWhere, and
                            // handlers are registered again starting from the parent element.
                            if (item.Action == XmlNodeChangedAction.Insert)
                            {
                                IHTMLElement parentElement = clearElem.parentElement;
                                clearElem.insertAdjacentHTML(item.InsertWhere, item.HTMLString);
                                if (parentElement != null)
                                    webBrowser.AddElementEventHandler(parentElement, true);
                            }
                            else
                            {
                                // Changes replace the element's inner HTML between detaching and
                                // re-attaching handlers; a COM error here abandons only this item.
                                try
                                {
                                    webBrowser.RemoveElementEventHandler(clearElem, true);
                                    clearElem.innerHTML = item.HTMLString;
                                    webBrowser.AddElementEventHandler(clearElem, true);
                                }
                                catch (COMException)
                                {
                                }
                            }
                        }
                    }
                    if (clearElem != null)
                        Common.ReleaseComObject(clearElem);
                }
            }
            // Caret and selection are restored after all items have run, and the transaction
            // closes last, so the restoration falls inside the same undo unit.
            if (caretInfo != null)
                caretInfo.RestoreCaret();
            if (needUpdateSelection)
                SetSelection(document2, iPosNodeStart, iPosNodeEnd);

            if (!needBeginHistoryTransaction)
                this.normeRel.HistoryDesign.EndTransaction();
        }

        /// <summary>
        /// Insertions and changes whose element the helper reports as no longer in the document are
        /// disabled. Removals are kept, because their node is detached by definition.
        /// </summary>
        private void UpdateNeedToProcessInfo()
        {
            foreach (NodeAction item in Elements)
            {
                if (item.Action != XmlNodeChangedAction.Remove && XmlNodeHelper.IsNodeInDocument(XmlNodeHelper.GetElement(item.Node)) == false)
                    item.NeedToProcess = false;
            }
        }

        /// <summary>
        /// Some attribute changes are turned into a Change of an element so that the element's
        /// markup is regenerated. This covers non-integer width or height on img, and any attribute
        /// of a param element, which is redirected to the param's parent.
        /// </summary>
        private void BindAttributes()
        {
            foreach (NodeAction item in Elements)
            {
                if (item.NeedToProcess && item.IsAttribute && item.Node != null && item.Action != XmlNodeChangedAction.Remove)
                {
                    XmlElement element = XmlNodeHelper.GetElement(item.Node);
                    if (ProcessingHtmlAttribute(ref element, item) || ProcessingParamElement(ref element, item))
                    {
                        item.IsAttribute = false;
                        item.Node = element;
                        item.ID = element.GetAttribute(Const.IDs.ID);
                        item.Action = XmlNodeChangedAction.Change;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a missing ID from the element and disables items that still have none. For
        /// non-removals it records the ancestor ids, excluding the item's own id. Attributes map
        /// the key id_attributeName to the last action seen for it. Nodes keep a list of net
        /// actions per id, built through AddAction; when AddAction returns false, the key is
        /// removed, which disables every item still listed under that id.
        /// </summary>
        private void UpdateNodeActionsInfo(Hashtable htNodes, Hashtable htAttrs)
        {
            foreach (NodeAction item in Elements)
            {
                if (string.IsNullOrEmpty(item.ID))
                {
                    XmlElement element = XmlNodeHelper.GetElement(item.Node);
                    if (element != null)
                        item.ID = element.GetAttribute(Const.IDs.ID);
                }
                if (string.IsNullOrEmpty(item.ID))
                    item.NeedToProcess = false;
                else
                {
                    if (item.Action != XmlNodeChangedAction.Remove)
                        item.ParentIDs = GetParentIDs(XmlNodeHelper.GetElement(item.Node), false);

                    if (item.IsAttribute)
                        htAttrs[item.ID + "_" + item.Node.Name] = item.Action;
                    else
                    {
                        if (htNodes.ContainsKey(item.ID))
                        {
                            if (!AddAction(htNodes[item.ID] as List<XmlNodeChangedAction>, item.Action))
                                htNodes.Remove(item.ID);
                        }
						else
                            htNodes[item.ID] = GetAction(item.Action);
                    }
                }
            }
        }

        /// <summary>
        /// For nodes the processed key is id_Action, so one item survives for each distinct net
        /// action; for attributes the key is id_name. For example, two Change items on p1 with net
        /// list [Change] keep the first item and disable the second.
        /// </summary>
        private void RemoveRepeatingActions(Hashtable htNodes, Hashtable htAttrs)
        {
            Hashtable processedNodes = new Hashtable();
            Hashtable processedAttrs = new Hashtable();

            foreach (NodeAction item in Elements)
            {
                if (!item.NeedToProcess)
                    continue;

                if (!item.IsAttribute)
                    ProcessInfoProperties(item, item.ID, item.ID + "_" + item.Action.ToString(), htNodes, processedNodes);
                else
                    ProcessInfoProperties(item, item.ID + "_" + item.Node.Name, item.ID + "_" + item.Node.Name, htAttrs, processedAttrs);
            }
        }

        /// <summary>
        /// Consecutive enabled element insertions (not head), where each node is the next real
        /// sibling of the run so far, are merged into the first item and disabled. Anything else
        /// breaks the run. With A, B and C inserted in order, B joins because A.NextSibling is B; C
        /// joins because NextSibling is then measured from B.
        /// </summary>
        private void UpdateNeighboursInfo()
        {
            NodeAction prevElementToCreate = null;
            foreach (NodeAction item in Elements)
            {
                if (!item.NeedToProcess)
                {
                    prevElementToCreate = null;
                    continue;
                }
                if (!item.IsAttribute && item.Action == XmlNodeChangedAction.Insert && !item.IsHeadAction)
                {
                    if (prevElementToCreate != null)
                    {
                        if (prevElementToCreate.NextSibling == item.Node)
                        {
                            if (prevElementToCreate.Neighbours == null)
                                prevElementToCreate.Neighbours = new List<XmlNode>();
                            item.NeedToProcess = false;
                            prevElementToCreate.Neighbours.Add(item.Node);
                        }
                        else
                            prevElementToCreate = item;
                    }
                    else
                        prevElementToCreate = item;
                }
                else
                    prevElementToCreate = null;
            }
        }

        /// <summary>
        /// Finds a pasteable position for insertions and for changes of table parts or other names
        /// in IsSolidTagChildName. When none exists, the item climbs to the parent node. An item
        /// that has climbed becomes a Change of the ancestor's id, and htNodes keeps one such item
        /// per id. For example, an inserted td climbs through tr and tbody to the table, which then
        /// becomes a whole-element Change if it has an element sibling or no sibling on one side.
        /// </summary>
        private void UpdateChilds()
        {
            Hashtable htNodes = new Hashtable();
            foreach (NodeAction element in Elements)
            {
                if (!element.NeedToProcess)
                    continue;

                if (element.IsAttribute || element.IsHeadAction)
                    continue;

                if (element.Action != XmlNodeChangedAction.Insert)
                {
                    if (element.Action != XmlNodeChangedAction.Change ||
                        !(element.Node is XmlElement) || !IsSolidTagChildName(element.Node.Name))
                        continue;
                }
                bool continueSearch = false;
                bool goUpToParent = false;
                while (!continueSearch)
                {
                    CreateElementMethod createMethod = CreateElementMethod.Undefined;
                    bool createMethodDefined;
                    if (element.Action == XmlNodeChangedAction.Insert)
                    {
                        createMethod = GetCreateMethod(element);

                        createMethodDefined = createMethod != CreateElementMethod.Undefined;
                    }
                    else
                        createMethodDefined = !IsSolidTagChildName(element.Node.Name);

                    // For changes, the climb stops at the first ancestor whose name is not in
                    // IsSolidTagChildName; for insertions, it stops at the first node where
                    // GetCreateMethod is defined.
                    if (createMethodDefined)
                    {
                        if (element.Action == XmlNodeChangedAction.Insert)
                            element.CreateElementMethod = createMethod;

                        if (goUpToParent)
                        {
                            htNodes.Remove(element.ID);
                            element.ID = (element.Node as XmlElement).GetAttribute(Const.IDs.ID);
                            element.Action = XmlNodeChangedAction.Change;
                            element.ParentIDs = GetParentIDs(XmlNodeHelper.GetElement(element.Node), false);

                            // An earlier item lifted to the same ancestor is disabled, so the
                            // ancestor is rewritten only once.
                            if (htNodes.ContainsKey(element.ID))
                                (htNodes[element.ID] as NodeAction).NeedToProcess = false;
                            htNodes[element.ID] = element;

                        }
                        continueSearch = true;
                    }
                    else
                    {
                        goUpToParent = true;
                        element.Node = element.Node.ParentNode;
                        if (element.Node == null)
                            element.NeedToProcess = false;
                    }
                }
            }
            // Values here are NodeAction items, not action lists; with the flag false only the
            // keys are read, to drop items under a lifted ancestor.
            if (htNodes.Count > 0)
                RemoveRepeatingActions(htNodes, false);
        }

        /// <summary>
        /// Drops every enabled item that has an ancestor id among the keys. With the flag set, an
        /// attribute item whose element has node actions is also dropped when that element is a
        /// table or img, or when its net actions contain no Change. If a removed attribute's
        /// element cannot be reached, it is found by AnchorID in the editor document.
        /// </summary>
        private void RemoveRepeatingActions(Hashtable htNodes, Boolean needToCheckRemovingAttrs)
        {
            foreach (NodeAction element in Elements)
            {
                if (!element.NeedToProcess)
                    continue;

                if (element.ParentIDs != null && element.ParentIDs.Count > 0)
                {
                    foreach (String parentID in element.ParentIDs)
                    {
                        if (htNodes.ContainsKey(parentID))
                        {
                            element.NeedToProcess = false;
                            break;
                        }
                    }
                }

                if (needToCheckRemovingAttrs && element.NeedToProcess &&
                    element.IsAttribute && htNodes.ContainsKey(element.ID))
                {
                    List<XmlNodeChangedAction> actions = (htNodes[element.ID] as List<XmlNodeChangedAction>);
                    XmlElement xmlElement = XmlNodeHelper.GetElement(element.Node);                    
                    if (xmlElement == null
                            && element.Action == XmlNodeChangedAction.Remove
                                && normeRel != null && normeRel.Document != null)
                        xmlElement = (C1.Win.Xhtml.Common.GetXmlElementById(normeRel.Document, element.AnchorID));
                    if ((xmlElement != null && (xmlElement.Name == "table" || xmlElement.Name == "img"))
                        || (!actions.Contains(XmlNodeChangedAction.Change)))
                        element.NeedToProcess = false;
                }
            }
        }

        /// <summary>
        /// key selects the net action entry and idKey marks what has already been kept. An item is
        /// disabled if its idKey is already kept, if the key is missing (the actions cancelled
        /// out), or if its action differs from the single stored attribute action or is absent from
        /// the node action list. For example, title set by Change and then Remove stores Remove, so
        /// only the Remove item survives.
        /// </summary>
        private void ProcessInfoProperties(NodeAction item, String key, String idKey, Hashtable htMasterInfo, Hashtable htProcessed)
        {
            if (htProcessed.ContainsKey(idKey))
            {
                item.NeedToProcess = false;
                return;
            }

            if (!htMasterInfo.ContainsKey(key))
            {
                item.NeedToProcess = false;
                return;
            }

            Object actions = htMasterInfo[key];
            if (actions is XmlNodeChangedAction && item.Action != (XmlNodeChangedAction)actions)
            {
                item.NeedToProcess = false;
                return;
            }

            if (actions is List<XmlNodeChangedAction> && !(actions as List<XmlNodeChangedAction>).Contains(item.Action))
            {
                item.NeedToProcess = false;
                return;
            }

            htProcessed[idKey] = null;
        }

        /// <summary>
        /// Names in IsSolidTagChildName never get a method of their own. The previous sibling is
        /// checked first: none means LeftInside of the parent, and an element means RightNeighbour.
        /// If it is another node type, the next sibling is checked: none means RightInside, and an
        /// element means LeftNeighbour. Text on both sides gives Undefined, because only elements
        /// can serve as anchors.
        /// </summary>
        private CreateElementMethod GetCreateMethod(NodeAction item)
        {
            if ((item.Node is XmlElement) && IsSolidTagChildName(item.Node.Name))
                return CreateElementMethod.Undefined;

            for (int i = 0; i < 2; i++)
            {
                XmlNode neighbour = (i == 0) ? item.PreviousSibling : item.NextSibling;
                if (neighbour == null)
                {
                    if (i == 0)
                        return CreateElementMethod.LeftInside;
                    else
                        return CreateElementMethod.RightInside;
                }
                if (neighbour.NodeType == XmlNodeType.Element)
                {
                    if (i == 0)
                        return CreateElementMethod.RightNeighbour;
                    else
                        return CreateElementMethod.LeftNeighbour;
                }
            }
            return CreateElementMethod.Undefined;
        }

        /// <summary>
        /// Updates the id's net action list in place. A repeat of the last action changes nothing,
        /// and a Change after Remove or after Insert is ignored. Insert after Remove is appended.
        /// Remove after Insert cancels that insert: with a single entry it returns false so the
        /// caller drops the id; for example, [Remove, Insert] plus Remove gives [Remove]. When the
        /// last action is Change, the new action replaces it, so [Change] plus Remove gives
        /// [Remove].
        /// </summary>
        private bool AddAction(List<XmlNodeChangedAction> actions, XmlNodeChangedAction action)
        {
            XmlNodeChangedAction lastAction = actions[actions.Count - 1];
            if (action == lastAction)
                return true;

            if (lastAction == XmlNodeChangedAction.Remove)
            {
                if (action == XmlNodeChangedAction.Insert)
                    actions.Add(action);
            }
            else if (lastAction == XmlNodeChangedAction.Insert)
            {
                if (action == XmlNodeChangedAction.Remove)
                {
                    if (actions.Count == 1)
                        return false;

                    actions.RemoveAt(actions.Count - 1);
                }
            }
            else
                actions[actions.Count - 1] = action;

            return true;
        }

        private List<XmlNodeChangedAction> GetAction(XmlNodeChangedAction action)
        {
            return new List<XmlNodeChangedAction>(new XmlNodeChangedAction[] { action });
        }

        /// <summary>
        /// Collects the ids of ancestor elements up to, but not including, html, skipping ancestors
        /// without an id. The starting element's own id is added first when requested, even if it
        /// is empty. A null element gives null, and the walk also stops at a non-element parent
        /// such as the document.
        /// </summary>
        private List<String> GetParentIDs(XmlElement element, Boolean addElementID)
        {
            if (element == null)
                return null;

            List<String> ids = new List<string>();
            XmlNode node = element;

            if ((addElementID == true) && (node is XmlElement))
            {
                XmlElement xmlElement = node as XmlElement;
                ids.Add(xmlElement.GetAttribute(Const.IDs.ID));
            }

            while (true)
            {
                XmlElement parentElement = node.ParentNode as XmlElement;
                if (parentElement == null || parentElement.Name == "html")
                    break;

                String id = parentElement.GetAttribute(Const.IDs.ID);
                if (!string.IsNullOrEmpty(id))
                    ids.Add(id);

                node = parentElement;
            }
            return ids;
        }

        //Returns true if element is table child element that can not exist without its parent
        public static bool IsSolidTagChildName(String name)
        {
            name = name.ToLowerInvariant();
            return name == "tbody" || name == "td" || name == "tfoot" ||
                name == "th" || name == "thead" || name == "tr" ||
                name == "col" || name == "colgroup" ||
                name == "caption" || name == "param" ||
                name == "option" || name == "optgroup" || name == "area";
        }

        /// <summary>
        /// Stores the first selection segment as two character counts: lengthBefore runs from the
        /// body start to the selection start, and lengthAfter runs from the selection end to the
        /// body end. A collapsed selection or any error leaves the values unchanged, so at -1
        /// SetSelection does nothing.
        /// </summary>
        private void GetSelectionPointers(IHTMLDocument2 doc, ref int lengthBefore, ref int lengthAfter)
        {
            IHTMLSelectionObject htmlSelection = doc.selection as IHTMLSelectionObject;
            if (htmlSelection == null)
                return;

            try
            {
                object oRange = htmlSelection.CreateRange();      
                if (oRange is ISegmentList)
                {
                    IMarkupServices markupServices = doc as IMarkupServices;
                    IMarkupPointer beginPointer;
                    markupServices.CreateMarkupPointer(out beginPointer);
                    IMarkupPointer endPointer;
                    markupServices.CreateMarkupPointer(out endPointer);

                    ISegmentListIterator myIter;
                    (oRange as ISegmentList).CreateIterator(out myIter);
                    myIter.First();
                    ISegment segment;
                    myIter.Current(out segment);
                
                    segment.GetPointers(beginPointer, endPointer);
                    bool isPointerEqual = false;
                    beginPointer.IsEqualTo(endPointer, out isPointerEqual);
                    if (!isPointerEqual)
                    {
                        IHTMLBodyElement body = doc.body as IHTMLBodyElement;
                        IHTMLTxtRange nodeRange = body.createTextRange();
                        markupServices.MoveRangeToPointers(beginPointer, endPointer, nodeRange); 
                        IHTMLTxtRange duplicator = nodeRange.duplicate();
                        // The return value of moveEnd is the count moved to the body end; after
                        // moving back, an end that lands before the original end means one
                        // character too many was counted, so one is subtracted.
                        lengthAfter = nodeRange.moveEnd("character", Int32.MaxValue);
                        nodeRange.moveEnd("character", -lengthAfter);                       
                        if (nodeRange.compareEndPoints("EndToEnd", duplicator) == -1)                         
                            lengthAfter = lengthAfter - 1;
                        // moveStart with a negative count returns a negative number, which is
                        // negated to give the count of characters before the start.
                        lengthBefore = -nodeRange.moveStart("character", -Int32.MaxValue);
                        
                        Common.ReleaseComObject(nodeRange);
                        Common.ReleaseComObject(duplicator);
                    }
                    Common.ReleaseComObject(myIter);
                    Common.ReleaseComObject(segment);
                    Common.ReleaseComObject(beginPointer);
                    Common.ReleaseComObject(endPointer);
                    markupServices = null;
                }
                if (oRange != null)
                    Common.ReleaseComObject(oRange);
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// Rebuilds the selection from the body range. For example, with a body of 100 characters,
        /// lengthBefore 10 and lengthAfter 20, the range covers characters 10 to 80. If the
        /// enclosing element is an object tag, it is selected as an element instead; negative
        /// counts or any error leave the selection unchanged.
        /// </summary>
        private void SetSelection(IHTMLDocument2 doc, int lengthBefore, int lengthAfter)
        {
            if (lengthBefore < 0 || lengthAfter < 0)
                return;
            try
            {
                IHTMLBodyElement body = doc.body as IHTMLBodyElement;
                IHTMLTxtRange bodyRange = body.createTextRange();
                //set end
                bodyRange.moveEnd("character", -lengthAfter);
                //set begin
                bodyRange.moveStart("character", lengthBefore);             
                IHTMLElement oElementParent = bodyRange.parentElement();
                bool bypassRange = false;
                if (oElementParent != null)
                {
                    if (XmlNodeHelper.IsObjectTag(oElementParent.tagName.ToLowerInvariant()))
                    {
                        Common.SelectHtmlElement(oElementParent);
                        bypassRange = true;
                    }
                    Common.ReleaseComObject(oElementParent);
                }
                if (!bypassRange)
                    bodyRange.select();
                Common.ReleaseComObject(bodyRange);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Redirects a param attribute change to the param's parent element and reports true.
        /// </summary>
        private bool ProcessingParamElement(ref XmlElement element, NodeAction item)
        {
            if (element != null && element.Name == "param")
            {
                element = element.ParentNode as XmlElement;                    
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only for an img width or height whose value does not parse as an integer,
        /// with the name matched case-insensitively. For example, "120" stays an attribute update,
        /// while "50%" makes the whole img change.
        /// </summary>
        private bool ProcessingHtmlAttribute(ref XmlElement element, NodeAction item)
        {
            if (element == null)
                return false;
            if (element.Name == "img")
            {
                string nameAttr = item.Node.Name;
                string value = item.Node.Value;
                int intValue = 0;
                bool isValueParsable = Int32.TryParse(value, out intValue);
                if (!isValueParsable &&
                    (
                        String.Compare(nameAttr, "width", true) == 0 ||
                        String.Compare(nameAttr, "height", true) == 0)
                )
                {
                    return true;
                }
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Orders enabled items before disabled ones, element items before attributes, and then
        /// Remove before Insert before Change. Element insertions with the same action are ordered
        /// by document position, and every other pair counts as equal. List.Sort is not stable, so
        /// equal items may change their relative order.
        /// </summary>
        private class ElementsComparer : IComparer<NodeAction>
        {
            public int Compare(NodeAction x, NodeAction y)
            {
                if (x == y)
                    return 0;

                //1. All items that don't have to be processed should go in the end of the list
                if (x.NeedToProcess != y.NeedToProcess)
                {
                    if (!x.NeedToProcess)
                        return 1;
                    else
                        return -1;
                }

                if (!x.NeedToProcess)
                    return 0;

                //2. Attributes should go in the end of the list
                if (x.IsAttribute != y.IsAttribute)
                {
                    if (x.IsAttribute)
                        return 1;
                    else
                        return -1;
                }

                //3. Actions should go in the following order: 
                //   Remove, Insert, Change
                if (x.Action == y.Action)
                {
                    //4. Elements creation order should be by its position in XML
                    if (x.Action == XmlNodeChangedAction.Insert && !x.IsAttribute)
                    {
                        if (x.Node == y.Node)
                            return 0;
                        if (XmlNodeHelper.AreNodesInRightOrder(x.Node, y.Node))
                            return -1;
                        if (XmlNodeHelper.AreNodesInRightOrder(y.Node, x.Node))
                            return 1;

                        // Here comparition is undefined
                        return 0;
                    }
                    else
                        return 0;
                }
                else
                {
                    if (x.Action == XmlNodeChangedAction.Remove)
                        return -1;
                    if (y.Action == XmlNodeChangedAction.Remove)
                        return 1;
                    if (x.Action == XmlNodeChangedAction.Insert)
                        return -1;

                    return 1;
                }
            }
        }
    }
}
