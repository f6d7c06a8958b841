/*
 * Models a piece of the document as an ordered list of EditorSelectionRange segments, plus two
 * C1TextPointer objects, Start and End, that follow the first segment's start and the last
 * segment's end. Each method that changes the segment list or its content calls Update afterwards,
 * so the two pointers stay in step; an empty list invalidates them. Queries fold over all
 * segments: flags are AND-ed, text is joined, and style values must agree. Several setters act
 * only when exactly one segment exists. Formatting edits run in an editor transaction, which is
 * opened, committed or rolled back here only when the caller has not opened one already.
 * CreateFromSelection builds the segments from an MSHTML document selection through its markup
 * services COM interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// The C1TextRange encapsulates a continuous portion of text in the document, then contains within it formatting information and content.
    /// </summary>
    public class C1TextRange
    {
        /// <summary>
        /// The owning editor, exposed through Editor; every pointer and segment built here is
        /// created against it.
        /// </summary>
        private NormeRel _owner;
        /// <summary>
        /// Created once in the constructor and afterwards only moved by Update, so the Start and
        /// End objects handed to callers stay the same instances for the range's lifetime.
        /// </summary>
        private C1TextPointer _start;
        private C1TextPointer _end;

        internal NormeRel Editor
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Segments in the order they were added. Update reads index 0 for Start and the last index
        /// for End.
        /// </summary>
        private List<EditorSelectionRange> _ranges = new List<EditorSelectionRange>();

        /// <summary>
        /// Both pointers are built with this range as their owner, but there are no segments yet,
        /// so they are not placed until the first AddSegment.
        /// </summary>
        internal C1TextRange(NormeRel owner)
        {
            Editor = owner;
            _start = new C1TextPointer(Editor, this);
            _end = new C1TextPointer(Editor, this);
        }

        /// <summary>
        /// Adding moves End to the new segment's end, because Update re-reads the last segment.
        /// </summary>
        internal void AddSegment(EditorSelectionRange range)
        {
            _ranges.Add(range);
            Update();
        }

        internal int SegmentCount
        {
            get { return _ranges.Count; }
        }

        internal EditorSelectionRange this[int index]
        {
            get { return _ranges[index]; }
        }

        /// <summary>
        /// With the list empty, Update invalidates both Start and End.
        /// </summary>
        internal void ClearSegments()
        {
            _ranges.Clear();
            Update();
        }

        /// <summary>
        /// Passing update false lets a caller remove several segments and refresh once at the end;
        /// until then Start and End may still sit at a removed segment's bounds.
        /// </summary>
        internal void RemoveSegment(int index, bool update)
        {
            _ranges.RemoveAt(index);

            if (update)
            {
                Update();
            }
        }

        /// <summary>
        /// Gets the starting position of the TextRange. 
        /// </summary>
        public C1TextPointer Start
        {
            get { return _start; }
        }

        /// <summary>
        /// Gets the ending position of the TextRange.
        /// </summary>
        public C1TextPointer End
        {
            get { return _end; }
        }

        /// <summary>
        /// Gets or sets the text content of the TextRange.
        /// </summary>
        public string Text
        {
            get
            {
                // Segment texts are joined with one space each, and the trailing space is then cut
                // off. For example, segments "ab" and "cd" build "ab cd " and return "ab cd". With
                // no segments the result is empty.
                string result = "";

                foreach (EditorSelectionRange bi in _ranges)
                {
                    result += bi.Text + " ";
                }

                return result != "" ? result.Substring(0, result.Length - 1) : "";
            }
            set
            {
                // The setter changes nothing unless there is exactly one segment; with zero or
                // several segments the assignment is ignored.
                if (_ranges.Count == 1)
                {
                    _ranges[0].Text = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text content of the TextRange with xml markups.
        /// </summary>
        public string XmlText
        {
            get
            {
                // Unlike Text, segment markup is concatenated with no separator.
                string result = "";

                foreach (EditorSelectionRange bi in _ranges)
                {
                    result += bi.Html;
                }

                return result;
            }
            set
            {
                // As with Text, the value is written only when exactly one segment exists.
                if (SegmentCount == 1)
                {
                    _ranges[0].Html = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets the associated XmlNode of the TextRange.
        /// </summary>
        public System.Xml.XmlNode Node
        {
            get
            {
                System.Xml.XmlNode result = null;

                // With one segment, GetNode answers directly. With none, the else branch runs with
                // no stacks and returns null.
                if (_ranges.Count == 1)
                {
                    result = GetNode(_ranges[0]);
                }
                else
                {
                    // Each segment's node becomes a stack of itself and its ancestors up to, but
                    // not including, body. The node is pushed first, so the outermost ancestor
                    // pops first.
                    List<Stack<XmlNode>> stacks = new List<Stack<XmlNode>>();
                    XmlNode top = null;

                    // constructing parent list
                    foreach (EditorSelectionRange bi in _ranges)
                    {
                        XmlNode node = GetNode(bi);

                        if (node != null)
                        {
                            Stack<XmlNode> hierarchy = new Stack<XmlNode>();

                            // The name test is case-insensitive. The walk also stops at a node
                            // with no parent, in which case node ends as null.
                            while (node != null && string.Compare(node.Name, "body", true) != 0)
                            {
                                hierarchy.Push(node);

                                node = node.ParentNode;
                            }

                            // top comes from the first segment that produced a node: its body
                            // element, or null when no body was met. It is the answer if even the
                            // outermost ancestors differ.
                            if (stacks.Count == 0)
                            {
                                top = node;
                            }
                            stacks.Add(hierarchy);
                        }
                    }

                    // determining node
                    result = top;

                    // The stacks are popped in lockstep, and the deepest node shared by all of
                    // them wins. For example, [div, p, span] and [div, p, em]: div matches, then p
                    // matches, then span differs from em, so the result is p.
                    while (stacks.Count > 0 && stacks[0].Count > 0)
                    {
                        XmlNode parent = stacks[0].Pop();

                        bool invalid = false;

                        for (int i = 1; i < stacks.Count; i++)
                        {
                            // A stack that has run out yields null, which cannot equal parent, so
                            // a shorter path ends the search.
                            XmlNode peek = stacks[i].Count > 0 ? stacks[i].Pop() : null;

                            if (parent != peek)
                            {
                                invalid = true;
                                break;
                            }
                        }
                        if (invalid)
                        {
                            break;
                        }

                        result = parent;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Creates a new C1TextRange instance that is copied from the current TextRange.
        /// </summary>
        /// <returns></returns>
        public C1TextRange Clone()
        {
            // Each segment is rebuilt from new pointers constructed from the original's Start and
            // End. It is then widened with ExpandToWord before being added, so the clone may cover
            // more than the source.
            C1TextRange textRange = new C1TextRange(Editor);

            foreach (EditorSelectionRange range in _ranges)
            {
                EditorSelectionRange newRange = new EditorSelectionRange(Editor, new C1TextPointer(Editor, range.Start), new C1TextPointer(Editor, range.End));
                newRange.ExpandToWord();
                textRange.AddSegment(newRange);
            }

            return textRange;
        }

        /// <summary>
        /// Trims off empty elements around the TextRange.
        /// </summary>
        public void Trim()
        {
            // Acts on single-segment ranges only; otherwise nothing is trimmed.
            if (SegmentCount != 1)
            {
                return;
            }

            _ranges[0].TrimWhitespace();

            Update();
        }

        /// <summary>
        /// Normalizes the TextRange at the boundaries of empty elements.
        /// </summary>
        public void Normalize()
        {
            // Every segment is widened first, and the outer pointers are re-synced once at the
            // end.
            foreach (EditorSelectionRange range in _ranges)
            {
                range.ExpandToWord();
            }

            Update();
        }

        /// <summary>
        /// Selects the portion of the document that is represented by the TextRange.
        /// </summary>
        public void Select()
        {
            // Only a single-segment range is shown as the live selection; with several segments
            // this does nothing.
            if (SegmentCount == 1)
            {
                _ranges[0].Refresh();
            }
        }

        /// <summary>
        /// Moves the TextRange in NormeRel according to the specified offset and length.
        /// </summary>
        /// <param name="offset">The number of characters by which the TextRange start point is moved to begin, relative to the current TextRange.</param>
        /// <param name="length">The length of the TextRange after the Move operation.</param>
        public void Move(int offset, int length)
        {
            // The offset is relative to the current Start, and End is then placed length
            // characters after the new Start. For example, Move(3, 5) shifts Start forward three
            // characters and sets End five characters beyond it. Update then re-reads both
            // pointers from the segment list.
            Start.Move(MoveUnit.Character, offset);
            End.MoveTo(Start);
            End.Move(MoveUnit.Character, length);
            Update();
        }

        /// <summary>
        /// Moves TextRange in NormeRel to the container node.
        /// </summary>
        /// <param name="node">XmlNode.</param>
        public void MoveTo(System.Xml.XmlNode node)
        {
            // Every segment except the first is dropped, so the range collapses to one segment
            // that is then set to cover the node.
            while (_ranges.Count > 1)
            {
                _ranges.RemoveAt(_ranges.Count - 1);
            }

            _ranges[0].SelectNode(node);

            Update();
        }

        /// <summary>
        /// Clears all the formatting applied to the TextRange.
        /// </summary>
        public void ClearFormatting()
        {
            // A transaction is opened here only when none is open. On an exception, only that
            // transaction is rolled back, and the error is rethrown. Here Update runs only on
            // success, while the Apply and Remove helpers below run it in finally.
            bool hasOpenTransaction = Editor.HasOpenTransaction();

            if (!hasOpenTransaction)
            {
                Editor.BeginTransaction(LocalizedStrings.TransactionRemoveFormatting);
            }

            try
            {
                foreach (EditorSelectionRange range in _ranges)
                {
                    range.ResetFormatting();
                }

                if (!hasOpenTransaction)
                {
                    Editor.CommitTransaction();
                }

                Update();
            }
            catch
            {
                if (!hasOpenTransaction)
                {
                    Editor.RollbackTransaction();
                }

                throw;
            }
        }

        /// <summary>
        /// Applies a XHTML tag to the TextRange.
        /// </summary>
        /// <param name="tagName">Name of the tag which is in lower case.</param>
        public void ApplyTag(string tagName)
        {
            // A tag alone is applied: no attributes, and C1StyleType.Any as the type.
            ApplyFormatting(tagName, null, C1StyleType.Any);
        }

        /// <summary>
        /// Applies a class attribute to the TextRange.
        /// </summary>
        /// <param name="className"></param>
        public void ApplyClass(string className)
        {
            ApplyClass(className, C1StyleType.Any);
        }

        /// <summary>
        /// Applies a class attribute to the TextRange.
        /// </summary>
        /// <param name="className"></param>
        /// <param name="type"></param>
        public void ApplyClass(string className, C1StyleType type)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();

            // The class name is passed as a one-entry attribute map, with no tag name.
            attributes.Add("class", className);

            ApplyFormatting(null, attributes, type);
        }

        /// <summary>
        /// Applies a style attribute to the TextRange.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        public void ApplyStyle(string propertyName, string propertyValue)
        {
            ApplyStyle(propertyName, propertyValue, C1StyleType.Any);
        }

        /// <summary>
        /// Applies a style attribute to the TextRange.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <param name="type"></param>
        public void ApplyStyle(string propertyName, string propertyValue, C1StyleType type)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();

            // The style entry is built as "name:value", for example "color:red".
            attributes.Add("style", propertyName + ":" + propertyValue);

            ApplyFormatting(null, attributes, type);
        }

        /// <summary>
        /// Removes a tag wrapping the TextRange
        /// </summary>
        /// <param name="tagName"></param>
        public void RemoveTag(string tagName)
        {
            // The tag is removed with no predicate.
            RemoveElement(tagName, null);
        }

        /// <summary>
        /// Removes a class attribute from the TextRange.
        /// </summary>
        /// <param name="className"></param>
        public void RemoveClass(string className)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("class", className);

            // The class is removed with no predicate, inside the transaction that RemoveFormatting
            // manages.
            RemoveFormatting(attributes, null);
        }

        /// <summary>
        /// Removes a style attribute from the TextRange.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        public void RemoveStyle(string propertyName, string propertyValue)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("style", propertyName + ":" + propertyValue);

            RemoveFormatting(attributes, null);
        }

        /// <summary>
        /// Determines whether a tag is applied to the TextRange.
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public bool IsTagApplied(string tagName)
        {
            // True only when every segment carries the tag; with no segments it stays true. The &=
            // does not short-circuit, so every segment is queried.
            bool result = true;

            foreach (EditorSelectionRange bi in _ranges)
            {
                result &= bi.HasStyleTag(tagName);
            }

            return result;
        }

        /// <summary>
        /// Determines whether a class attribute is contained in the TextRange.
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        public bool IsClassApplied(string className)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("class", className);

            // The same AND fold as IsTagApplied, checking the class entry against every segment.
            bool result = true;

            foreach (EditorSelectionRange bi in _ranges)
            {
                result &= bi.HasStyleAttributes(attributes);
            }

            return result;
        }

        /// <summary>
        /// Determines whether a style attribute is contained in the TextRange.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public bool IsStyleApplied(string propertyName)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();

            // Only the property name and a colon are passed, with no value, unlike ApplyStyle and
            // RemoveStyle, which send "name:value".
            attributes.Add("style", propertyName + ":");

            bool result = true;

            foreach (EditorSelectionRange bi in _ranges)
            {
                result &= bi.HasStyleAttributes(attributes);
            }

            return result;
        }

        /// <summary>
        /// Gets the value of the style property of the TextRange.
        /// </summary>
        /// <param name="propertyName">Name of the proterty which is in lower case.</param>
        /// <returns>The value of the property name.</returns>
        public string GetStyleValue(string propertyName)
        {
            // Same as the overload below, with C1StyleType.Any.
            return GetStyleValue(propertyName, C1StyleType.Any);
        }

        /// <summary>
        /// Gets the value of the style property of the TextRange.
        /// </summary>
        /// <param name="propertyName">Name of the proterty which is in lower case.</param>
        /// <param name="type">The type of the style.</param>
        /// <returns>The value of the property name.</returns>
        public string GetStyleValue(string propertyName, C1StyleType type)
        {
            // Returns the first segment's value when every segment's value matches it ignoring
            // case; any mismatch returns null at once. For example, "Bold" and "bold" give "Bold",
            // while "bold" and "normal" give null. With no segments the result is null.
            string result = null;

            bool first = true;

            foreach (EditorSelectionRange bi in _ranges)
            {
                string value = bi.GetStyleValueOfType(propertyName, type);

                if (first)
                {
                    result = value;
                    first = false;
                }
                else if (string.Compare(result, value, true) != 0)
                {
                    return null;
                }
            }

            return result;
        }

        /// <summary>
        /// Sets TextRange content to the XmlElement.
        /// </summary>
        /// <param name="element"></param>
        public void SetXmlElement(XmlElement element)
        {
            // The element is inserted only for a single segment, but Update runs in every case.
            if (SegmentCount == 1)
            {
                _ranges[0].InsertElement(element);
            }

            Update();
        }

        /// <summary>
        /// Returns all the nodes in the range of the TextRange whose names match the tags.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="includePartialNodes"></param>
        /// <returns></returns>
        public List<XmlNode> GetTags(C1StyleType type, bool includePartialNodes)
        {
            // Results are appended segment by segment, and repeats are not removed.
            List<XmlNode> result = new List<XmlNode>();
            foreach (EditorSelectionRange bi in _ranges)
            {
                List<XmlNode> temp = bi.GetStyledNodes(type, includePartialNodes);
                result.AddRange(temp);
            }
            return result;
        }

        /// <summary>
        /// Calls ExpandToWord on the segment it is given, so reading Node widens this range's own
        /// segments. If the node right of the start is the same node as the one left of the end,
        /// the segment spans exactly that node, and that node is returned. Otherwise the segment's
        /// common ancestor is returned.
        /// </summary>
        private XmlNode GetNode(EditorSelectionRange range)
        {
            System.Xml.XmlNode result = null;

            if (range != null)
            {
                range.ExpandToWord();

                if (range.Start.RightNode != null && range.End.LeftNode != null && range.Start.RightNode == range.End.LeftNode)
                {
                    result = range.Start.RightNode;
                }
                else
                {
                    result = range.CommonAncestor;
                }
            }

            return result;
        }

        /// <summary>
        /// Start follows the first segment's start and End the last segment's end. A null pointer
        /// on either segment leaves the matching outer pointer where it was.
        /// </summary>
        private void Update()
        {
            if (_ranges.Count > 0)
            {
                if (_ranges[0].Start != null)
                {
                    _start.MoveTo(_ranges[0].Start);
                }

                if (_ranges[_ranges.Count - 1].End != null)
                {
                    _end.MoveTo(_ranges[_ranges.Count - 1].End);
                }
            }
            else
            {
                _start.Invalidate();
                _end.Invalidate();
            }
        }

        /// <summary>
        /// Builds a range from the current selection. In source mode this is one segment from the
        /// caret. A control selection, or a selection without IHTMLSelectionObject2, becomes one
        /// segment. Otherwise each text range in the selection's range collection becomes a
        /// segment.
        /// </summary>
        internal static C1TextRange CreateFromSelection(NormeRel owner, Internal.HTML.IHTMLDocument2 doc, System.Xml.XmlDocument dom, bool isSourceMode)
        {
            C1TextRange textRange = new C1TextRange(owner);

            if (isSourceMode)
            {
                textRange.AddSegment(EditorSelectionRange.FromIeCaret(owner, doc, dom));
                return textRange;
            }

            Internal.HTML.IHTMLSelectionObject selectionObject = (Internal.HTML.IHTMLSelectionObject)doc.selection;
            Internal.HTML.IHTMLSelectionObject2 selectionObject2 = doc.selection as Internal.HTML.IHTMLSelectionObject2;

            // Control mode
            if (String.Equals(selectionObject.EventType, "Control", StringComparison.OrdinalIgnoreCase) || selectionObject2 == null)
            {
                textRange.AddSegment(EditorSelectionRange.FromIeSelection(owner, doc, dom));
            }
            else
            {
                // A scratch text range, reused to measure the gap between consecutive ranges and
                // released at the end.
                Internal.HTML.IHTMLTxtRange instance = ComHelper.CreateTextRange(doc);

                Internal.HTML.IHTMLTxtRangeCollection textRangeCollection = (Internal.HTML.IHTMLTxtRangeCollection)selectionObject2.createRangeCollection();
                EditorSelectionRange previousRange = null;

                Internal.HTML.IMarkupPointer previousEndPointer = null;
                Internal.HTML.IMarkupServices markupService = doc as Internal.HTML.IMarkupServices;

                // Holds the end of the previous range in the collection, so the gap before the
                // next range can be examined.
                markupService.CreateMarkupPointer(out previousEndPointer);

                bool first = true;

                foreach (Internal.HTML.IHTMLTxtRange range in textRangeCollection)
                {
                    C1TextPointer tp1 = null;
                    C1TextPointer tp2 = null;

                    Internal.HTML.IMarkupPointer mp1;
                    Internal.HTML.IMarkupPointer mp2;

                    markupService.CreateMarkupPointer(out mp1);
                    markupService.CreateMarkupPointer(out mp2);

                    // mp1 and mp2 copy the bounds of the current COM range; the range itself is
                    // released right after.
                    markupService.MovePointersToRange(range, mp1, mp2);

                    ComHelper.Release(range);

                    bool ignoreText = false;

                    if (!first)
                    {
                        // retain the original range for later expansion
                        markupService.MoveRangeToPointers(previousEndPointer, mp1, instance);

                        // When the span from the previous end to this start has no HTML, this
                        // range is merged into the previous segment rather than added as a new
                        // one.
                        ignoreText = string.IsNullOrEmpty(instance.htmlText);
                    }
                    else
                    {
                        first = false;
                    }

                    // Moved before the pointers are released, so the next iteration measures from
                    // this range's end.
                    previousEndPointer.MoveToPointer(mp2);

                    tp1 = C1TextPointer.FromMarkupPointer(owner, mp1, dom);

                    bool actualNull;
                    // When the two markup pointers are equal, the end pointer is built from tp1
                    // rather than converting mp2 separately.
                    mp1.IsEqualTo(mp2, out actualNull);

                    if (actualNull)
                    {
                        tp2 = new C1TextPointer(owner, tp1);
                    }
                    else
                    {
                        tp2 = C1TextPointer.FromMarkupPointer(owner, mp2, dom);
                    }

                    // If the pointers are equal by == but are separate objects, tp2 is moved onto
                    // tp1.
                    if (tp1 == tp2 && !object.ReferenceEquals(tp1, tp2))
                    {
                        tp2.MoveTo(tp1);
                    }

                    ComHelper.Release(mp1);
                    ComHelper.Release(mp2);

                    // text range collection shoudln't include a text range that does not have text content
                    // and does not have any pointer positions but only contains a parent element
                    if (ignoreText)
                    {
                        // Extends the most recently added segment to this range's end instead of
                        // creating a new segment.
                        previousRange.End.MoveTo(tp2);
                    }
                    else
                    {
                        EditorSelectionRange newRange = null;

                        // A range whose pointers could not be converted is dropped.
                        if (tp1 != null && tp2 != null)
                        {
                            newRange = new EditorSelectionRange(owner, tp1, tp2);
                            textRange.AddSegment(newRange);
                            previousRange = newRange;
                        }
                    }
                }

                ComHelper.Release(previousEndPointer);
                ComHelper.Release(instance);
            }


            return textRange;
        }

        /// <summary>
        /// Returns the first match found, searching segments in order; null when no segment has a
        /// node of the group.
        /// </summary>
        internal XmlNode FindNode(ElementGroup group)
        {
            foreach (EditorSelectionRange range in _ranges)
            {
                System.Xml.XmlNode node = range.GetFirstNodeOf(group);

                if (node != null)
                {
                    return node;
                }
            }

            return null;
        }

        internal void InsertElement(string nodeName, System.Collections.Generic.IDictionary<string, string> attributes, IDocumentEditor predicate)
        {
            // success is set only after every segment is processed. Any exception therefore rolls
            // back a transaction opened here and still propagates, and Update runs either way.
            bool success = false;
            bool hasOpenTransaction = Editor.HasOpenTransaction();
            try
            {
                if (!hasOpenTransaction)
                {
                    Editor.BeginTransaction(LocalizedStrings.TransactionApplyStyle);
                }

                foreach (EditorSelectionRange range in _ranges)
                {
                    range.ApplyStyleTag(nodeName, attributes, predicate);
                }

                success = true;
            }
            finally
            {
                if (!hasOpenTransaction)
                {
                    if (success)
                    {
                        Editor.CommitTransaction();
                    }
                    else
                    {
                        Editor.RollbackTransaction();
                    }
                }

                Update();
            }
        }

        internal void ApplyFormatting(string nodeName, System.Collections.Generic.IDictionary<string, string> attributes, C1StyleType type)
        {
            // The same transaction pattern as InsertElement. nodeName is null when only class or
            // style attributes are applied.
            bool success = false;
            bool hasOpenTransaction = Editor.HasOpenTransaction();

            try
            {
                if (!hasOpenTransaction)
                {
                    Editor.BeginTransaction(LocalizedStrings.TransactionApplyStyle);
                }

                foreach (EditorSelectionRange range in _ranges)
                {
                    range.ApplyStyle(nodeName, attributes, type);
                }

                success = true;
            }
            finally
            {
                if (!hasOpenTransaction)
                {
                    if (success)
                    {
                        Editor.CommitTransaction();
                    }
                    else
                    {
                        Editor.RollbackTransaction();
                    }
                }

                Update();
            }
        }

        internal void RemoveElement(string nodeName, IDocumentEditor predicate)
        {
            // The same transaction pattern, removing the tag from every segment.
            bool success = false;
            bool hasOpenTransaction = Editor.HasOpenTransaction();
            try
            {
                if (!hasOpenTransaction)
                {
                    Editor.BeginTransaction(LocalizedStrings.TransactionRemoveStyle);
                }

                foreach (EditorSelectionRange range in _ranges)
                {
                    range.RemoveStyleTag(nodeName, predicate);
                }

                success = true;
            }
            finally
            {
                if (!hasOpenTransaction)
                {
                    if (success)
                    {
                        Editor.CommitTransaction();
                    }
                    else
                    {
                        Editor.RollbackTransaction();
                    }
                }

                Update();
            }
        }

        internal void RemoveFormatting(System.Collections.Generic.IDictionary<string, string> attributes, IDocumentEditor predicate)
        {
            // The same transaction pattern, removing the attribute entries from every segment.
            bool success = false;
            bool hasOpenTransaction = Editor.HasOpenTransaction();
            try
            {
                if (!hasOpenTransaction)
                {
                    Editor.BeginTransaction(LocalizedStrings.TransactionRemoveStyle);
                }

                foreach (EditorSelectionRange range in _ranges)
                {
                    range.RemoveStyleAttributes(attributes, predicate);
                }

                success = true;
            }
            finally
            {
                if (!hasOpenTransaction)
                {
                    if (success)
                    {
                        Editor.CommitTransaction();
                    }
                    else
                    {
                        Editor.RollbackTransaction();
                    }
                }

                Update();
            }
        }

        internal bool Accept(IHtmlFilter filter)
        {
            // Every segment is visited, with no short-circuit, so a stateful filter sees all of
            // them; ProbeTag relies on this.
            bool result = true;

            foreach (EditorSelectionRange bi in _ranges)
            {
                result &= bi.CheckStyle(filter);
            }

            return result;
        }

        internal bool HasAttributes(System.Collections.Generic.IDictionary<string, string> attributes)
        {
            // True only when every segment has the attributes; true for an empty range.
            bool result = true;

            foreach (EditorSelectionRange bi in _ranges)
            {
                result &= bi.HasStyleAttributes(attributes);
            }

            return result;
        }

        internal bool HasAttributePair(string className, string newClassName)
        {
            // AND fold of IsStyleApplied with both names across all segments; true for an empty
            // range.
            bool result = true;

            foreach (EditorSelectionRange bi in _ranges)
            {
                result &= bi.IsStyleApplied(className, newClassName);
            }

            return result;
        }

        internal bool IsEverySegmentFlagged
        {
            get
            {
                // True when every segment IsCollapsed, including when there are no segments.
                bool result = true;

                foreach (EditorSelectionRange bi in _ranges)
                {
                    result &= bi.IsCollapsed;
                }

                return result;
            }
        }

        internal bool IsEverySegmentValid
        {
            get
            {
                // Unlike the fold above, an empty range counts as not valid.
                if (SegmentCount == 0)
                {
                    return false;
                }

                foreach (EditorSelectionRange bi in _ranges)
                {
                    if (!bi.IsValid)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        internal bool ProbeTag(string className)
        {
            EditorSelectionRange.StyleFlagChecker checker = new EditorSelectionRange.StyleFlagChecker(className);

            // The answer is read from the checker's Retval after it has visited every segment;
            // Accept's own return value is ignored.
            Accept(checker);

            return checker.Retval;
        }
    }
}
