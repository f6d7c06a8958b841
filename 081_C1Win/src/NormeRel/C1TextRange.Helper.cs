using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Xml;

using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Internal;
using C1.Win.Xhtml;
using System.Xml.XPath;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Remembers a spot next to a node in a way that survives edits, using the node, its
    /// descendants along one edge, and its neighbour and parent.
    /// </summary>
    internal class MarkupPosition
    {
        private XmlNode[] _anchors;
        private XmlNode _neighbour;
        private XmlNode _parent;

        private Where _where = Where.Undefined;

        public MarkupPosition(XmlNode node, bool getFirstPosition)
        {
            // A null node leaves _anchors null. Anchor would then fail in its foreach, so callers
            // are expected to pass a node.
            FillMarkers(node, getFirstPosition);
            if (Anchor != null)
            {
                _where = getFirstPosition ? Where.Left : Where.Right;
            }
            else
            {
                _where = Where.Undefined;
            }
        }

        public MarkupPosition(XmlNode node, Where where)
        {
            // Unlike the other constructor, the side is kept as given even when no anchor is
            // found.
            FillMarkers(node, where == Where.Left);
            _where = where;
        }

        public bool IsAnchorInDocument()
        {
            return Anchor != null;
        }

        public void MoveMarkupPointer(C1TextPointer markupPointer, bool correctTextNode)
        {
            var anchor = Anchor;
            if (anchor == null)
                return;

            XmlNode anchorLeft = null, anchorRight = null, anchorParent = null;
            int textOffset = 0;
            // Text nodes are addressed by a character offset inside the node. Other nodes are
            // addressed by their left and right neighbours.
            if (XmlNodeHelper.IsTextNode(anchor))
            {
                var isLeft = _where == Where.Left;
                // Left means before the first character (offset 0). Right means after the last
                // one, e.g. offset 5 for "hello".
                textOffset = isLeft ? 0 : anchor.Value.Length;
                if (correctTextNode)
                {
                    // When text is merged into the front of the anchor, the count is added to a
                    // left offset so it still points just before the anchor's original text. A
                    // right offset is already measured from the anchor's end.
                    int countMerged = XmlNodeHelper.MergeWithTextNeighbour(anchor, isLeft);
                    if (isLeft)
                        textOffset += countMerged;
                }

                anchorParent = anchor;
            }
            else
            {
                switch (_where)
                {
                    case Where.Right:
                        anchorLeft = anchor;
                        // At the last child the right boundary falls back to the parent element,
                        // and likewise the left boundary at the first child below.
                        anchorRight = anchor.NextSibling ?? anchor.ParentNode;
                        anchorParent = anchor.ParentNode;
                        break;
                    case Where.Left:
                        anchorLeft = anchor.PreviousSibling ?? anchor.ParentNode;
                        anchorRight = anchor;
                        anchorParent = anchor.ParentNode;
                        break;

                }
            }

            // Only Where.Undefined on a non-text anchor leaves anchorParent null, and then the
            // pointer is not moved.
            if (anchorParent != null)
                markupPointer.MoveTo(new C1TextPointer(markupPointer.Editor, anchorParent, textOffset, anchorLeft, anchorRight));
        }

        private void FillMarkers(XmlNode node, bool fromBegin)
        {
            if (node == null)
                return;

            // The neighbour and parent are recorded before the chain walk reassigns the node
            // variable.
            _neighbour = fromBegin ? node.PreviousSibling : node.NextSibling;
            _parent = node.ParentNode;

            List<XmlNode> list = new List<XmlNode>();
            // Builds the chain node, then its first (or last) child, and so on down to a leaf. If
            // the outer node is later removed or split, a descendant can still serve as the
            // anchor.
            for (; node != null; node = fromBegin ? node.FirstChild : node.LastChild)
            {
                list.Add(node);
            }
            _anchors = list.ToArray();
        }

        public XmlNode Anchor
        {
            get
            {
                XmlNode result = null;
                // Keeps the last chain entry still in the document, so the deepest surviving node
                // along the first-child or last-child chain wins over its ancestors.
                foreach (XmlNode anchor in _anchors)
                {
                    if (XmlNodeHelper.IsNodeInDocument(anchor))
                        result = anchor;
                }

                // None of the original nodes is still in the document. Recover a nearby position
                // from the sibling or parent recorded at construction time.
                if (result == null)
                {
                    //если не нашли внутри node
                    XmlNode anchor = null;
                    if (_neighbour != null)
                    {
                        // For a left position the node that now follows the old previous sibling
                        // takes its place. For a right position it is the node that now precedes
                        // the old next sibling.
                        if (XmlNodeHelper.IsNodeInDocument(_neighbour))
                            anchor = _where == Where.Left
                                         ? XmlNodeHelper.GetNextXmlNode(_neighbour, null, false)
                                         : XmlNodeHelper.GetPreviousXmlNode(_neighbour, null, false);
                    }
                    else if (_parent != null && XmlNodeHelper.IsNodeInDocument(_parent))
                        anchor = _where == Where.Left ? _parent.FirstChild : _parent.LastChild;

                    if (XmlNodeHelper.IsNodeInDocument(anchor))
                        result = anchor;
                }

                return result;
            }
        }

        public enum Where
        {
            Right=0,
            Left=1,
            Undefined=2
        }
    }

    /// <summary>
    /// Represents a contiguous area of  content between two TextPointer locations. 
    /// </summary>
    /// <remarks>
    /// A TextRange can be either a caret insertion point, a selection,
    /// or contain the entirety of a NormeRel's content.
    /// </remarks>
    public class C1TextRange
    {
        private List<Range> _subRanges = new List<Range>();

        internal NormeRel Editor { get; set; }

        internal C1TextRange(NormeRel editor)
        {
            this.Editor = editor;
            _start = new C1TextPointer(this.Editor, this);
            _end = new C1TextPointer(this.Editor, this);
        }

        /// <summary>
        /// Adds a new instance of a Range class to the List of Ranges.
        /// </summary>
        /// <param name="subRange">subrange that you want to add to TextRange.</param>
        internal void Add(Range subRange)
        {
            _subRanges.Add(subRange);
            this.SynchronizePointers();
        }

        /// <summary>
        /// Gets the number of Ranges which is contained in the list of ranges.
        /// </summary>
        internal int Count
        {
            get
            {
                return _subRanges.Count;
            }
        }

        /// <summary>
        /// Gets the Range object at the specified index in the list.
        /// </summary>
        /// <param name="index">index of the item in the list.</param>
        /// <returns></returns>
        internal Range this[int index]
        {
            get
            {
                return _subRanges[index];
            }
        }

        /// <summary>
        /// Clears all ranges from the List of Ranges
        /// </summary>
        internal void Clear()
        {
            _subRanges.Clear();
            this.SynchronizePointers();
        }

        /// <summary>
        /// Removes the list item at the specified index. 
        /// </summary>
        /// <param name="index"></param>
        /// <param name="synchronizePointers">Indicates whether to synchronize pointer of TextRange after removing item.</param>
        internal void RemoveAt(int index, bool synchronizePointers)
        {
            _subRanges.RemoveAt(index);
            if (synchronizePointers)
            {
                this.SynchronizePointers();
            }
        }

        private C1TextPointer _start;
        private C1TextPointer _end;

        /// <summary>
        /// Gets a C1TextPointer object which is set to the first character position of the content of the entire TextRange. 
        /// </summary>
        public C1TextPointer Start
        {
            get
            {
                return this._start;
            }
        }

        /// <summary>
        /// Gets a C1TextPointer object which is set to the end position of the entire TextRange. 
        /// </summary>
        public C1TextPointer End
        {
            get
            {
                return this._end;
            }
        }

        /// <summary>
        /// Gets or sets the plain text content of the TextRange. 
        /// </summary>
        public string Text
        {
            get
            {
                string result = "";
                foreach (Range rng in _subRanges)
                {
                    // Parts are joined with a single space. The final Substring strips the
                    // trailing separator, so "a" and "b" give "a b", and no parts gives "".
                    result += rng.Text + " ";
                }
                if (result != "")
                {
                    return result.Substring(0, result.Length - 1);
                }
                return "";
            }
            set
            {
                // Setting text is ignored unless the range has exactly one part. The same rule
                // applies to XmlText, Trim, Select and SetXmlElement.
                if (_subRanges.Count == 1)
                {
                    _subRanges[0].Text = value;
                    this.SynchronizePointers();
                }
            }
        }

        /// <summary>
        /// Returns the HTML representation for the selection.
        /// </summary>
        public string XmlText
        {
            get
            {
                string result = "";
                foreach (Range rng in _subRanges)
                {
                    // Part fragments are concatenated with no separator, unlike Text.
                    result += rng.HtmlText;
                }
                return result;
            }
            set
            {
                if (Count == 1)
                {
                    _subRanges[0].HtmlText = value;
                    this.SynchronizePointers();
                }
            }
        }

        /// <summary>
        /// Gets a XmlNode object which contains this TextRange. If the TextRange contains child elements which are in common, 
        /// this property will return the parent XmlNode containing this set of child elements. If no common parent or child elements are found, 
        /// this property returns null.
        /// </summary>
        public XmlNode Node
        {
            get
            {
                XmlNode result = null;
                if (_subRanges.Count == 1)
                {
                    result = GetCurrentScope(_subRanges[0]);
                }
                else
                {
                    // Each stack holds one part's scope chain up to, but not including, body. The
                    // outermost ancestor ends up on top, so popping walks all parts downward in
                    // step.
                    List<Stack<XmlNode>> scope = new List<Stack<XmlNode>>();
                    XmlNode top = null;
                    foreach (Range range in _subRanges)
                    {
                        XmlNode curScope = GetCurrentScope(range);
                        if (curScope != null)
                        {
                            var fillStack = new Stack<XmlNode>();
                            while (curScope != null && string.Compare(curScope.Name, "body", true) != 0)
                            {
                                fillStack.Push(curScope);
                                curScope = curScope.ParentNode;
                            }
                            if (scope.Count == 0)
                                top = curScope;
                            scope.Add(fillStack);
                        }
                    }
                    // Starts from where the first part's chain stops (body), so at least that level
                    // is returned when the parts share nothing deeper.
                    result = top;
                    while (scope.Count > 0 && scope[0].Count > 0)
                    {
                        XmlNode current = scope[0].Pop();
                        bool isBreak = false;
                        for (int i = 1; i < scope.Count; i++)
                        {
                            // A part whose chain is exhausted yields null, which ends the
                            // common-prefix walk.
                            XmlNode node = scope[i].Count > 0 ? scope[i].Pop() : null;
                            if (current != node)
                            {
                                isBreak = true;
                                break;
                            }
                        }
                        if (isBreak)
                        {
                            break;
                        }
                        else
                        {
                            result = current;
                        }
                    }
                }
                return result;
            }
        }

        private XmlNode GetCurrentScope(Range range)
        {
            XmlNode result = null;
            if (range != null)
            {
                // Normalizes the range first, so the boundary nodes compared below are the
                // normalized ones.
                range.Normalize();
                // When the range spans exactly one node (its start's right node is its end's left
                // node), that node itself is the scope rather than the enclosing container.
                if (range.StartPosition.RightNode != null && range.EndPosition.LeftNode != null && range.StartPosition.RightNode == range.EndPosition.LeftNode)
                {
                    result = range.StartPosition.RightNode;
                }
                else
                {
                    result = range.CurrentScope;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a new C1TextRange object that is a copy range of the existing C1TextRange object.
        /// </summary>
        /// <returns></returns>
        public C1TextRange Clone()
        {
            C1TextRange clonedRange = new C1TextRange(this.Editor);
            foreach (Range rng in _subRanges)
            {
                //creating new subrange
                Range newRange = new Range(this.Editor, new C1TextPointer(this.Editor, rng.StartPosition), new C1TextPointer(this.Editor, rng.EndPosition));
                newRange.Normalize();
                clonedRange.Add(newRange);
            }
            return clonedRange;
        }

        /// <summary>
        /// Modifies the selection by contracting the selection so that it does not include leading or trailing white 
        /// space characters. Text ranges that do not have a length greater than 0 are unaffected.
        /// </summary>
        public void Trim()
        {
            if (Count != 1)
            {
                return;
            }
            _subRanges[0].Trim();
            this.SynchronizePointers();
        }

        /// <summary>
        /// Normalizes the text range.
        /// </summary>
        public void Normalize()
        {
            foreach (Range rng in _subRanges)
            {
                rng.Normalize();
            }
            this.SynchronizePointers();
        }

        /// <summary>
        /// Displays the content of all Ranges of the TextRange and their formatting in the editor.
        /// </summary>
        public void Select()
        {
            if (Count == 1)
            {
                _subRanges[0].Select();
            }
        }

        /// <summary>
        /// Moves the start and end position of the TextRange by a specified number of characters.
        /// </summary>
        /// <param name="offset">The number of characters from start position in the document to set as the TextPointer.</param>
        /// <param name="length">>The number of characters to move by (a negative number to move backward).</param>
        public void Move(int offset, int length)
        {
            // The offset is applied to the current start. The end is then placed relative to the
            // new start, so length is a span, not an absolute position.
            this.Start.Move(MoveUnit.Character, offset);
            this.End.MoveTo(this.Start);
            this.End.Move(MoveUnit.Character, length);
            this.SynchronizePointers();
        }

        /// <summary>
        /// Moves text range to specified node
        /// </summary>
        /// <param name="node">Xml Node object that represents desired element in the document.</param>
        public void MoveTo(XmlNode node)
        {
            // Reduces the range to its first part before moving it. This requires at least one
            // part to exist.
            while (_subRanges.Count > 1)
            {
                _subRanges.RemoveAt(_subRanges.Count - 1);
            }
            _subRanges[0].MoveToNode(node);
            this.SynchronizePointers();
        }

        /// <summary>
        /// Removes all tags applied on this C1TextRange
        /// </summary>
        public void ClearFormatting()
        {
            // Only the outermost caller owns the transaction. When one is already open, changes
            // join it and the caller decides commit or rollback.
            bool weStartedTransaction = !this.Editor.HasOpenTransaction();
            if (weStartedTransaction)
                this.Editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionRemoveFormatting);
            try
            {
                foreach (Range rng in _subRanges)
                {
                    rng.ClearFormatting();
                }
                if (weStartedTransaction)
                    this.Editor.CommitTransaction();
                this.SynchronizePointers();
            }
            catch
            {
                // Rolls back only a transaction this method opened, then rethrows so the failure
                // still reaches the caller.
                if (weStartedTransaction)
                    this.Editor.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Applies HTML tag to the text range.
        /// </summary>
        /// <param name="tagName">Name of tag</param>
        /// <example>textRange.ApplyTag("b"); will make the range to display bold</example>
        public void ApplyTag(string tagName)
        {
            this.ApplyFormatting(tagName, null, C1StyleType.Any);
        }

        /// <summary>
        /// Applies css class to the text range.
        /// </summary>
        /// <param name="className">Class name</param>
        /// <example>textRange.ApplyClass("red"); where red is class name css-marked text in red color</example>
        public void ApplyClass(string className)
        {
            this.ApplyClass(className, C1StyleType.Any);
        }

        /// <summary>
        /// Applies css class to the text range.
        /// </summary>
        /// <param name="className">Class name</param>
        /// <param name="type">defines in which type to search tag</param>
        /// <example>textRange.ApplyClass("red", C1StyleType.Element); where red is class name css-marked text in red color</example>
        public void ApplyClass(string className, C1StyleType type)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("class", className);
            this.ApplyFormatting(null as string, attributes, type);
        }
        
        /// <summary>
        /// Applies css style to the text range.
        /// </summary>
        /// <param name="propertyName">Name of css style property</param>
        /// <param name="propertyValue">Value of css style property</param>
        /// <example>textRange.ApplyStyle("color", "red") - work like &lt;font color="red"&gt;&lt;/font&gt; or &lt;span style="color:red"&gt;&lt;/span&gt;</example>
        public void ApplyStyle(string propertyName, string propertyValue)
        {
            this.ApplyStyle(propertyName, propertyValue, C1StyleType.Any);
        }

        public void ApplyStyle(string propertyName, string propertyValue, C1StyleType type)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            // The style is passed as one "name:value" string, e.g. "color:red".
            attributes.Add("style", propertyName + ":" + propertyValue);
            this.ApplyFormatting(null, attributes, type);
        }

        /// <summary>
        /// Removes tag with specified name from range.
        /// </summary>
        /// <param name="tagName">Name of tag to remove.</param>
        public void RemoveTag(string tagName)
        {
            this.RemoveFormatting(tagName, null as IApplyStyleBehaviour);
        }

        /// <summary>
        /// Removes css class from range.
        /// </summary>
        /// <param name="className">css class name.</param>
        public void RemoveClass(string className)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("class", className);
            this.RemoveFormatting(attributes, null as IApplyStyleBehaviour);
        }
        
        /// <summary>
        /// Removes css style from range of text.
        /// </summary>
        /// <param name="propertyName">style property name</param>
        /// <param name="propertyValue">style property value</param>
        public void RemoveStyle(string propertyName, string propertyValue)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("style", propertyName + ":" + propertyValue);
            this.RemoveFormatting(attributes, null as IApplyStyleBehaviour);
        }

        /// <summary>
        /// Returns whether the specified tag applied to this C1TextRange.
        /// </summary>
        /// <param name="tagName">The tag name to check.</param>
        /// <returns></returns>
        public bool IsTagApplied(string tagName)
        {
            // Starts true and ANDs over parts, so a range with no parts reports every tag as
            // applied. The same holds for the other IsXxxApplied checks, CanApply and IsEmpty.
            bool isApplied = true;
            foreach (Range rng in _subRanges)
            {
                isApplied &= rng.CheckForStyle(tagName);
            }
            return isApplied;
        }

        /// <summary>
        /// Returns whether the specified class applied to this C1TextRange.
        /// </summary>
        /// <param name="className">css class name</param>
        /// <returns></returns>
        public bool IsClassApplied(string className)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("class", className);

            bool isApplied = true;
            foreach (Range rng in _subRanges)
            {
                isApplied &= rng.CheckForStyle(attributes);
            }
            return isApplied;
        }

        /// <summary>
        /// Returns whether the specified inline style property applied to this C1TextRange.
        /// </summary>
        /// <param name="propertyName">style property name</param>
        /// <returns></returns>
        public bool IsStyleApplied(string propertyName)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            // Only "name:" is given, with no value, so the check is on the property name.
            attributes.Add("style", propertyName + ":");

            bool isApplied = true;
            foreach (Range rng in _subRanges)
            {
                isApplied &= rng.CheckForStyle(attributes);
            }
            return isApplied;
        }

        /// <summary>
        /// Gets the value of specified documented inline style property
        /// </summary>
        /// <param name="propertyName">Name of style property to check.</param>
        /// <returns></returns>
        public string GetStyleValue(string propertyName)
        {
            return this.GetStyleValue(propertyName, C1StyleType.Any);
        }

        /// <summary>
        /// Gets the value of specified documented inline style property
        /// </summary>
        /// <param name="propertyName">Name of style property to check.</param>
        /// <param name="type">defines in which type to seach value</param>
        /// <returns></returns>
        public string GetStyleValue(string propertyName, C1StyleType type)
        {
            string value = null;
            bool first = true;
            foreach (Range rng in _subRanges)
            {
                string curValue = rng.GetInlineStyle(propertyName, type);
                if (first)
                {
                    value = curValue;
                    first = false;
                }
                else if (string.Compare(value, curValue, true) != 0)
                {
                    return null;
                }
            }
            return value;
        }

        /// <summary>
        /// Inserts the Xml element object represented by the specified Xml element into the editor. 
        /// </summary>
        /// <param name="element">xml element to insert.</param>
        public void SetXmlElement(XmlElement element)
        {
            if (Count == 1)
            {
                _subRanges[0].InsertXmlElement(element);
            }
            this.SynchronizePointers();
        }

        /// <summary>
        /// Gets the list of xml nodes that cover text in range and have same formatting.
        /// </summary>
        /// <param name="type">Specifies in which style type to search nodes.</param>
        /// <returns></returns>
        public List<XmlNode> GetTags(C1StyleType type, bool includePartialNodes)
        {
            List<XmlNode> resultList = new List<XmlNode>();
            foreach (Range rng in _subRanges)
            {
                List<XmlNode> nodeList = rng.GetTags(type, includePartialNodes);
                resultList.AddRange(nodeList);
            }
            return resultList;
        }

        private void SynchronizePointers()
        {
            // The outer Start and End track the first part's start and the last part's end. With
            // no parts, both pointers are invalidated.
            if (_subRanges.Count > 0)
            {
                if (_subRanges[0].StartPosition != null)
                {
                    _start.MoveTo(_subRanges[0].StartPosition);
                }
                if (_subRanges[_subRanges.Count - 1].EndPosition != null)
                {
                    _end.MoveTo(_subRanges[_subRanges.Count - 1].EndPosition);
                }
            }
            else
            {
                _start.Invalidate();
                _end.Invalidate();
            }
        }

        #region --> static members for constructing C1TextRange <--

        internal static C1TextRange GetSelectionRangesFromHtmlDocument(NormeRel editor, IHTMLDocument2 htmlDocument, XmlDocument xmlDocument, bool byDisplayPointer)
        {
            C1TextRange result = new C1TextRange(editor);

            // The display-pointer path always yields a single part.
            if (byDisplayPointer)
            {
                result.Add(Range.GetSelectionRangeFromHtmlDocumentByDisplayPointer(editor, htmlDocument, xmlDocument));
                return result;
            }

            IHTMLSelectionObject selection1 = (IHTMLSelectionObject)htmlDocument.selection;
            IHTMLSelectionObject2 selection = htmlDocument.selection as IHTMLSelectionObject2;
            // Control selections, or a selection without a range collection, are read as a single
            // part.
            if (string.Equals(selection1.EventType, "Control", StringComparison.OrdinalIgnoreCase) || selection == null)
            {
                result.Add(Range.GetSelectionRangeFromHtmlDocument(editor, htmlDocument, xmlDocument));
                return result;
            }

            IHTMLTxtRange txtRange = C1.Win.NormeRel.Internal.Common.CreateHTMLRange(htmlDocument);
            IHTMLTxtRangeCollection ranges = (IHTMLTxtRangeCollection)selection.createRangeCollection();

            Range prevRange = null;
            // This pointer marks the end of the previous part. The markup between it and the next
            // part's start decides whether the two parts are merged.
            IMarkupPointer posAfterPreceding = null;
            IMarkupServices markupServ = htmlDocument as IMarkupServices;
            markupServ.CreateMarkupPointer( out posAfterPreceding);
            bool first = true;
            foreach (IHTMLTxtRange range in ranges)
            {
                C1TextPointer tpStart = null, tpEnd = null;
                IMarkupPointer posStart, posEnd;
                markupServ.CreateMarkupPointer( out posStart);
                markupServ.CreateMarkupPointer( out posEnd);
                markupServ.MovePointersToRange(range, posStart, posEnd);
                    
                // The COM range is released as soon as its bounds are copied into the markup
                // pointers.
                C1.Win.NormeRel.Internal.Common.ReleaseComObject(range);

                bool isNullRange = false;
                if (!first)
                {
                    // An empty htmlText in the gap means the two parts touch, so the previous part
                    // is extended instead of adding a new one.
                    markupServ.MoveRangeToPointers( posAfterPreceding, posStart, txtRange);
                    isNullRange = string.IsNullOrEmpty(txtRange.htmlText);
                }
                else
                    first = false;

                posAfterPreceding.MoveToPointer(posEnd);

                tpStart = C1TextPointer.GetXmlMarkupPointer(editor, posStart, xmlDocument);
                bool isEqual;
                // A collapsed selection reuses the start's XML position, so both ends map to the
                // identical spot.
                posStart.IsEqualTo(posEnd, out isEqual);
                if (isEqual)
                    tpEnd = new C1TextPointer(editor, tpStart);
                else
                    tpEnd = C1TextPointer.GetXmlMarkupPointer(editor, posEnd, xmlDocument);

                // rude exclusion of double pointer position (like in HTML<->XML)
                if (tpStart == tpEnd && !ReferenceEquals(tpStart, tpEnd))
                    tpEnd.MoveTo(tpStart);

                C1.Win.NormeRel.Internal.Common.ReleaseComObject(posStart);
                C1.Win.NormeRel.Internal.Common.ReleaseComObject(posEnd);

                if (isNullRange && prevRange != null)
                {
                    // Extends the previous part when one exists. If earlier ends could not be
                    // mapped, prevRange stays null and this part is handled on its own below.
                    prevRange.EndPosition.MoveTo(tpEnd);
                }
                else
                {
                    Range rng = null;
                    // Parts whose ends cannot be mapped into the XML are dropped.
                    if(tpStart != null && tpEnd != null)
                    {
                       rng = new Range(editor, tpStart, tpEnd);
                       result.Add(rng);
                       prevRange = rng;
                    }
                }
       
            }
            C1.Win.NormeRel.Internal.Common.ReleaseComObject(posAfterPreceding);
            C1.Win.NormeRel.Internal.Common.ReleaseComObject(txtRange);
            return result;
        }

        #endregion

        internal XmlNode FindTagForEditing(XHTMLTagIndexes tag)
        {
            // Returns the first match in part order. Later parts are not searched.
            foreach (Range range in _subRanges)
            {
                XmlNode result = range.FindTagForEditing(tag);

                if (result != null)
                    return result;
            }

            return null;
        }

        internal void ApplyFormatting(string element, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
        {
            // Set only after every part succeeds. The finally block therefore rolls back on any
            // exception without catching it.
            bool isCommit = false;
            bool weStartedTransaction = !this.Editor.HasOpenTransaction();
            try
            {
                if (weStartedTransaction)
                    this.Editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionApplyStyle);
               
                foreach (Range range in _subRanges)
                {
                    range.ApplyStyle(element, attributes, behaviour);
                }
                isCommit = true;
            }
            finally
            {
                if (weStartedTransaction)
                {
                    if (isCommit)
                        this.Editor.CommitTransaction();
                    else
                        this.Editor.RollbackTransaction();
                }
                // Runs on both success and failure, because parts may have moved even in a failed
                // pass.
                this.SynchronizePointers();
            }
        }

        internal void ApplyFormatting(string element, IDictionary<string, string> attributes, C1StyleType type)
        {
            bool isCommit = false;
            bool weStartedTransaction = !this.Editor.HasOpenTransaction();
            try
            {
                if (weStartedTransaction)
                    this.Editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionApplyStyle);

                foreach (Range range in _subRanges)
                {
                    range.ApplyStyle(element, attributes, type);
                }
                isCommit = true;
            }
            finally
            {
                if (weStartedTransaction)
                {
                    if (isCommit)
                        this.Editor.CommitTransaction();
                    else
                        this.Editor.RollbackTransaction();
                }
                this.SynchronizePointers();
            }
        }

        internal void RemoveFormatting(string elementName, IApplyStyleBehaviour behaviour)
        {
            bool isCommit = false;
            bool weStartedTransaction = !this.Editor.HasOpenTransaction();
            try
            {
                if (weStartedTransaction)
                    this.Editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionRemoveStyle);

                foreach (Range rng in _subRanges)
                {
                    rng.RemoveStyle(elementName, behaviour);
                }
                isCommit = true;
            }
            finally
            {
                if (weStartedTransaction)
                {
                    if (isCommit)
                        this.Editor.CommitTransaction();
                    else
                        this.Editor.RollbackTransaction();
                }
                this.SynchronizePointers();
            }
        }

        internal void RemoveFormatting(IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
        {
            bool isCommit = false;
            bool weStartedTransaction = !this.Editor.HasOpenTransaction();
            try
            {
                if (weStartedTransaction)
                    this.Editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionRemoveStyle);

                foreach (Range rng in _subRanges)
                {
                    rng.RemoveStyle(attributes, behaviour);
                }
                isCommit = true;
            }
            finally
            {
                if (weStartedTransaction)
                {
                    if (isCommit)
                        this.Editor.CommitTransaction();
                    else
                        this.Editor.RollbackTransaction();
                }
                this.SynchronizePointers();
            }
        }

        internal bool IsFormattingApplied(ICheckForStyleBehaviour behaviour)
        {
            bool isApplied = true;
            foreach (Range rng in _subRanges)
            {
                isApplied &= rng.CheckForStyle(behaviour);
            }
            return isApplied;
        }

        internal bool IsFormattingApplied(IDictionary<string, string> attributes)
        {
            bool isApplied = true;
            foreach (Range rng in _subRanges)
            {
                isApplied &= rng.CheckForStyle(attributes);
            }
            return isApplied;
        }

        internal bool CanApply(string tag, string styleClassName)
        {
            bool result = true;

            foreach (Range range in _subRanges)
            {
                result &= range.CanApply(tag, styleClassName);
            }

            return result;
        }

        internal bool IsEmpty
        {
            get
            {
                bool isEmpty = true;
                foreach (Range rng in _subRanges)
                {
                    isEmpty &= rng.IsEmpty;
                }
                return isEmpty;
            }
        }

        internal bool IsPositioned
        {
            get
            {
                // Unlike IsEmpty, an empty part list counts as not positioned.
                if (Count == 0)
                    return false;

                foreach (Range rng in _subRanges)
                {
                    if (false == rng.IsPositioned)
                        return false;
                }

                return true;
            }
        }

        internal bool IsStyleAppliedToAnyRangePart(string propertyName)
        {
            Range.CheckForStyleAppliedBehaviour behaviour = new Range.CheckForStyleAppliedBehaviour(propertyName);

            this.IsFormattingApplied(behaviour);

            return behaviour.IsApplied;
        }

    }

}
