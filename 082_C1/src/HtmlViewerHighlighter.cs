/*
 * Marks validation errors in an HTML viewer's document, shows each error's message in a tooltip on
 * hover, and separately restructures ol/ul lists around an editor selection.
 * HighlightTooltipController groups errors by line and maps line numbers onto paragraph and
 * line-break elements in order. It narrows each error's text range to the token the error points
 * at and hands that range to its base class, which calls back ShowTooltip and HideTooltip.
 * ListFormatter parses the selection once, in its constructor, into a tree of list levels and
 * items with a selected flag. It answers capability questions from that snapshot with cached
 * results and performs indent, outdent, create, convert and remove edits on the XML document
 * inside editor transactions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
using C1WebBrowserBase = C1.Win.NormeRel.Internal.C1WebBrowserBase;

/// <summary>
/// Class encapsulating the highlighting support for the HTML editor.
/// </summary>
internal class HighlightTooltipController : HighlightBase
{
    /// <summary>
    /// _viewer is the browser control whose document is highlighted; _parent is the same control,
    /// used as the owner window when showing and hiding the tooltip.
    /// </summary>
    private C1WebBrowserBase _viewer;
    private IWin32Window _parent;
    private ToolTip _toolTip;

    /// <summary>
    /// Delimiter sets passed to CleanupRange, which cuts a marker range at the first occurrence of
    /// any of them. This set serves tag names, which end at a space or at '&gt;'.
    /// </summary>
    readonly string[] _tokenDelimiters = new string[] { " ", ">" };
    /// <summary>
    /// Used when the marker follows a space, as with an attribute name, which ends at '=', a space,
    /// '&gt;' or a newline.
    /// </summary>
    readonly string[] _otherDelimiters = new string[] { "=", " ", ">", "\n" };
    /// <summary>
    /// Used when the marker follows a double quote, as with an attribute value, which ends at the
    /// closing quote or a newline.
    /// </summary>
    readonly string[] _equalsDelimiters = new string[] { "\"", "\n" };

    #region ** Constructor

    /// <summary>
    /// The base class receives the viewer's document. The tooltip is created here and disposed in
    /// Dispose.
    /// </summary>
    public HighlightTooltipController(C1WebBrowserBase viewer)
        : base(viewer.Document)
    {
        _viewer = viewer;
        _parent = viewer;
        _toolTip = new ToolTip();
        _trackMouseHover = true;
    }

    #endregion

    #region ** Methods
    /// <summary>
    /// Clears existing highlights.
    /// </summary>
    public override void ClearTooltip()
    {
        // Base highlights are cleared first, then any tooltip still shown over the viewer is
        // hidden.
        base.ClearTooltip();
        _toolTip.Hide(_parent);
    }

    /// <summary>
    /// Adds the highlights associated with the given errors.
    /// </summary>
    public void ApplyHighlights(List<ValidateError> markers)
    {
        // CleanUp;
        ClearTooltip();

        // Group the markers by line.
        Hashtable startsHashtable = new Hashtable();
        // Errors are bucketed by line number, and several errors on one line keep their list
        // order. For example, errors at (3,5) and (3,9) share the bucket for key 3.
        foreach (ValidateError seg in markers)
            {
                if (!startsHashtable.ContainsKey(seg.Line))
                    startsHashtable[seg.Line] = new List<ValidateError>();
                ((List<ValidateError>) startsHashtable[seg.Line]).Add(seg);
            }

        // Go through the document from the beginning and highlight each line.
        IHTMLElement2 body = _document.body as IHTMLElement2;
        // Without a body that exposes IHTMLElement2 there is nothing to walk, so the method ends
        // after clearing.
        if (body == null)
            return;
        // iterate through all <p> elements of the body
        IHTMLElementCollection selements = body.getElementsByTagName("p");
        int counter = 1;
        foreach (IHTMLElement p in selements)
        {
            // The paragraph itself is processed before its line breaks, so its own number comes
            // first.
            ProcessElement(startsHashtable, p, ref counter);
            IHTMLElement2 p2 = p as IHTMLElement2;
            // If a paragraph does not expose IHTMLElement2, the walk ends here and later
            // paragraphs get no highlights.
            if (p2 == null)
                return;
            // iterate all <br/> inside
            IHTMLElementCollection brcol = p2.getElementsByTagName("br");
            foreach (IHTMLElement br in brcol)
            {
                ProcessElement(startsHashtable, br, ref counter);
            }
        }

        ComHelper.Release(body);

    }
    /// <summary>
    /// Add highlight associated with given error.
    /// </summary>
    public void HighlightSegment(ValidateError item)
    {
        // _errorTracker maps an error to the segment created for it; errors without a segment are
        // ignored.
        var segment = _errorTracker[item] as IHighlightSegment;
        if (segment != null)
        {
            base.Add(segment);
        }
    }

    /// <summary>
    /// For the given element adds the highlights of the errors on its line.
    /// </summary>
    private void ProcessElement(Hashtable starts, IHTMLElement element, ref int counter)
    {
        // Only lines that have errors need a text range. counter advances whether or not the line
        // had errors, so numbering stays aligned with element order.
        if (starts.ContainsKey(counter))
        {
            IHTMLTxtRange elementRange = GetElementRange(element);
            if (elementRange != null)
            {

                foreach (ValidateError marker in starts[counter] as List<ValidateError>)
                {
                    // Each error gets its own range, trimmed from the start of the line at its
                    // column. The range is registered with the base class together with the error,
                    // which later comes back as the underlying object in ShowTooltip.
                    IHTMLTxtRange markerRange = GetMarkerRange(elementRange, marker.Column);
                    Add(markerRange, marker);
                }
            }
        }
        counter++;
    }

    /// <summary>
    /// create key by joining line and column
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private string GetKey(ValidateError item)
    {
        return item.Line.ToString() + "," + item.Column.ToString();
    }

    /// <summary>
    /// Get range for given element. 
    /// </summary>
    /// <param name="element">IHTMLElement</param>
    /// <returns>Range</returns>
    private IHTMLTxtRange GetElementRange(IHTMLElement element)
    {
        // A <br> has no text of its own, so its line is taken as the span from the break to the
        // end of its parent's range via setEndPoint("EndToEnd"). That span also covers any later
        // breaks in the same parent; markers are placed by offset from its start.
        if (element.tagName.ToLowerInvariant() == "br")
        {
            IHTMLElement parent = element.parentElement;
            // A break without a parent yields null, and its errors are skipped.
            if (parent == null)
                return null;
            IHTMLTxtRange range = ComHelper.GetIHTMLTxtRange(_document, element, ScaleMode.Value3, ScaleMode.Value3);
            IHTMLTxtRange parentRange = ComHelper.GetIHTMLTxtRange(_document, parent, ScaleMode.Value1, ScaleMode.Value2);
            range.setEndPoint("EndToEnd", parentRange);
            return range;
        }         
        return ComHelper.GetIHTMLTxtRange(_document, element, ScaleMode.Value1, ScaleMode.Value2);
        
    }

    /// <summary>
    /// Get ranges for markers (underlines)
    /// </summary>
    /// <param name="parentRange">parent range</param>
    /// <param name="start"></param>
    /// <returns>IHTMLTxtRange</returns>
    private IHTMLTxtRange GetMarkerRange(IHTMLTxtRange parentRange, int start)
    {
        // Columns are 1-based: column 1 leaves the start where it is, and column 5 moves it four
        // characters in.
        IHTMLTxtRange markerRange = parentRange.duplicate();
        markerRange.moveStart("character", start - 1 /* adding needed char that we will use as check*/);
        // A collapsed copy stretched one character back exposes the character just before the
        // marker, which decides what kind of token the marker points at.
        IHTMLTxtRange clippedMarkerRange = markerRange.duplicate();
        clippedMarkerRange.collapse(true);
        clippedMarkerRange.moveStart("character", -1);
        string character = clippedMarkerRange.text;
        bool chrIsRight = character == "<";
        bool chrIsSpace = false;
        bool chrIsEquals = false;
        if (!chrIsRight)
        {
            // A '/' counts as a tag start only when it is preceded by '<', as in a closing tag
            // such as </p>.
            if (character == "/")
            {
                clippedMarkerRange.moveStart("character", -1);
                chrIsRight = clippedMarkerRange.text == "</";
            }
            else if (character == " ")
                chrIsSpace = true;
            else if (character == "\"")
                chrIsEquals = true;
        }
        // The chosen delimiter set trims the range so it ends at the token's end. For example, in
        // <p class="x"> a marker at the p (after '<') is cut at the following space, leaving "p".
        // With no recognised character, CleanupRange leaves the range running to the end of the
        // line's element.
        if (chrIsRight)
            CleanupRange(markerRange, _tokenDelimiters);
        else if (chrIsSpace)
            CleanupRange(markerRange, _otherDelimiters);
        else if (chrIsEquals)
            CleanupRange(markerRange, _equalsDelimiters);
        else
            CleanupRange(markerRange, null);
        return markerRange;
    }

    /// <summary>
    /// Shrinks markerRange so it ends just before the earliest delimiter found inside it. pMarkup
    /// holds the range's original end, and a delimiter counts only if it lies left of that end;
    /// pEnd keeps the leftmost such delimiter across all strings in charsToFind. After each
    /// delimiter the range is reset to run from its start to pEnd, so later searches cover the
    /// shortened range. A null array changes nothing.
    /// </summary>
    void CleanupRange(IHTMLTxtRange markerRange, string[] charsToFind)
    {
        IMarkupPointer pMarkup;
        MarkupServices.CreateMarkupPointer(out pMarkup);
        // MovePointersToRange places the base class's _start pointer at the range start and
        // pMarkup at its end.
        MarkupServices.MovePointersToRange(markerRange, _start, pMarkup);
        IMarkupPointer pEnd = null; 
        if(charsToFind != null)
        {
            IMarkupPointer pTempChar = null;
            MarkupServices.CreateMarkupPointer(out pTempChar);
            foreach(string chr in charsToFind)
            {
                IHTMLTxtRange tempRange = markerRange.duplicate();
                // findText searches forward from the range start. On a hit, tempRange covers the
                // found text and its start goes into pTempChar.
                if(tempRange.findText(chr, int.MaxValue, 0))
                {
                    MarkupServices.MovePointersToRange(tempRange, pTempChar, _end);
                    bool bIsRight = false;
                    pMarkup.IsRightOf(pTempChar, out bIsRight);
                    if(bIsRight)
                    {
                        // A later-found delimiter replaces pEnd only if it lies left of the
                        // current one, so the cut point can only move toward the start.
                        if(pEnd != null)
                        {
                            bool bIsLeft = false;
                            pTempChar.IsLeftOf(pEnd, out bIsLeft);
                            if(bIsLeft)
                                pEnd.MoveToPointer(pTempChar);
                        }
                        else
                        {
                            MarkupServices.CreateMarkupPointer(out pEnd);
                            pEnd.MoveToPointer(pTempChar);
                        }
                    }
                }
                if(pEnd != null)
                {
                    // The start is read back into _start first, so the rebuilt range keeps the
                    // marker's start and only its end moves to pEnd.
                    MarkupServices.MovePointersToRange(markerRange, _start, _end);
                    MarkupServices.MoveRangeToPointers(_start, pEnd, markerRange);
                }
                ComHelper.Release(tempRange);
            }
            // The pointers and duplicates created here are released through ComHelper.
            ComHelper.Release(pMarkup);
            ComHelper.Release(pTempChar);
            if (pEnd != null)
                ComHelper.Release(pEnd);
        }
    }

    #endregion
    /// <summary>
    /// Disposes the object by  base object.
    /// </summary>
    internal override void Dispose()
    {
        // The tooltip is disposed before the base class is.
        _toolTip.Dispose();
        base.Dispose();
    }
    /// <summary>
    /// Called when the mouse hovers over a highlighted area in the GUI.
    /// </summary>
    /// <param name="x">The x position.</param>
    /// <param name="y">The y position.</param>
    protected override void ShowTooltip(int x, int y, object underlying)
    {
        // underlying is the object stored with the highlighted range; anything other than a
        // ValidateError shows nothing. The message appears at the given position relative to the
        // viewer.
        ValidateError marker = underlying as ValidateError;
        if (marker == null)
            return;
        _toolTip.Show(marker.Message, _parent, x, y);
    }
    /// <summary>
    /// Called when the mouse leaves a highlighted area in the GUI.
    /// </summary>
    protected override void HideTooltip()
    {
        _toolTip.Hide(_parent);
    }
}

/// <summary>
/// Encapsulates list level management for the specified selection.
/// </summary>
internal class ListFormatter
{
    #region ** fields
    /// <summary>
    /// These tag names are compared case-insensitively against node names, and CreateList and
    /// ConvertList create new lists with exactly these names.
    /// </summary>
    private const string OL = "ol";
    private const string UL = "ul";
    private C1.Win.NormeRel.NormeRel _editor;
    private C1.Win.NormeRel.C1TextRange _tr;
    /// <summary>
    /// _tree is the list element that encloses both selection ends, with its items and nested
    /// lists. It is null when the ends are not under one ol or ul, or when parsing was skipped.
    /// _first and _last describe the selection's start and end nodes.
    /// </summary>
    private ListLevel _tree;
    private ListContext _first;
    private ListContext _last;
    /// <summary>
    /// Lazily computed answers for the properties, cached for the lifetime of the instance; the
    /// setters and edit methods do not reset them.
    /// </summary>
    private bool? _tr_can_apply;
    private bool? _tr_can_apply_promote;
    private bool? _content_can_apply_ordered;
    private bool? _content_can_apply_unordered;
    #endregion
    /// <summary>
    /// Only a selection with exactly one segment is parsed. Otherwise _first, _last and _tree stay
    /// null, InList is false and CanCreateList is true.
    /// </summary>
    public ListFormatter(C1.Win.NormeRel.NormeRel editor, C1.Win.NormeRel.C1TextRange tr)
    {
        _editor = editor;
        _tr = tr;
        _tree = null;

        if (tr.SegmentCount == 1)
            ParseSelection(tr);
    }

    #region ** public properties

    /// <summary>
    /// Indicates if the selection is inside a list.
    /// </summary>
    public bool InList
    {
        get
        {
            return _tree != null;
        }
    }

    /// <summary>
    /// Indicates if a list can be applied to the selection.
    /// </summary>
    public bool CanCreateList
    {
        get
        {
            if (!_tr_can_apply.HasValue)
                _tr_can_apply = CanApplyInternal();

            return _tr_can_apply.Value;
        }
    }

    /// <summary>
    /// Indicates if the selected list items have a preceding item.
    /// </summary>
    public bool CanOutdent
    {
        get
        {
            if (!_tr_can_apply_promote.HasValue)
                _tr_can_apply_promote = CanApplyPromoteInternal();

            bool result = _tr_can_apply_promote.Value;

            // Inside a list, outdenting also needs the first selected item to have a preceding
            // sibling.
            if (result && _tree != null)
            {
                result = _first.ListItem != null && _first.ListItem.PreviousSibling != null;
            }

            return result;
        }
    }

    /// <summary>
    /// Indicates if the selected list is nested in a list item.
    /// </summary>
    public bool CanOutdentToParent
    {
        get
        {
            if (!_tr_can_apply_promote.HasValue)
                _tr_can_apply_promote = CanApplyPromoteInternal();

            bool result = _tr_can_apply_promote.Value;

            if (result && _tree != null)
            {
                // The first item's parent is its list; that list's parent being an li means the
                // list is nested inside another item.
                XmlNode prevSibling = _first.ListItem != null ? _first.ListItem.ParentNode : null;
                result = prevSibling != null ? IsListItemNode(prevSibling.ParentNode) : false;
            }
            return result;
        }
    }

    /// <summary>
    /// Indicates if the selection is contained in an ordered list, or applies/removes one.
    /// </summary>
    public bool IsOrderedList
    {
        get
        {
            if (!_content_can_apply_ordered.HasValue)
                _content_can_apply_ordered = IsOrderedInternal();

            return _content_can_apply_ordered.Value;
        }
        set
        {
            // Nothing happens when the selection can't take a list. Outside any list, turning the
            // property on wraps the editor's current selection in an ol through ApplyListTag.
            // Otherwise ToggleList converts, creates or removes list structure from the parsed
            // selection.
            if (CanCreateList)
            {
                if (_tree == null && value)
                {
                    ApplyListTag(OL, value);
                    return;
                }
                ToggleList(value, true, null);
            }
        }
    }

    /// <summary>
    /// Indicates if the selection is contained in an unordered list, or applies/removes one.
    /// </summary>
    public bool IsUnorderedList
    {
        get
        {
            if (!_content_can_apply_unordered.HasValue)
                _content_can_apply_unordered = IsUnorderedInternal();

            return _content_can_apply_unordered.Value;
        }
        set
        {
            // Mirrors IsOrderedList, with ul and ordered set to false.
            if (CanCreateList)
            {
                if (_tree == null && value)
                {
                    ApplyListTag(UL, value);
                    return;
                }
                ToggleList(value, false, null);
            }
        }
    }

    #endregion

    #region ** public methods

	/// <summary>
	/// Removes the class attribute from the selected list items.
	/// </summary>
	public void ClearClasses()
	{
        // When the first and last items sit under different parent lists, only the first item is
        // cleared. Otherwise each sibling from the first item through the last loses its class
        // attribute.
        if (!CanCreateList || !InList)
            return;

        XmlNode c = _first.ListItem;
        bool oneParent = (_first.ListItem.ParentNode != _last.ListItem.ParentNode);

		while(c != null)
		{
			// remove all styles
			c.Attributes.RemoveNamedItem("class");

            if (oneParent || c == _last.ListItem)
                break;

            c = c.NextSibling;
		}
	}
    
    /// <summary>
    /// Indent content.
    /// </summary>
    public void Indent()
    {
        if (!InList)
            return;
        // The edit runs in one editor transaction; any exception rolls it back and is not
        // rethrown.
        _editor.BeginTransaction(LocalizedStrings.TransactionApplyFormatting);
        try
        {
            Indent(_tree);                
            _editor.CommitTransaction();
        }
        catch
        {
            _editor.RollbackTransaction();
        }
    }

    /// <summary>
    /// Outdent content.
    /// </summary>
    public void Outdent()
    {
        if (!InList)
            return;
        // Same transaction handling as Indent.
        _editor.BeginTransaction(LocalizedStrings.TransactionApplyFormatting);
        try
        {
            Outdent(_tree);
            _editor.CommitTransaction();
        }
        catch
        {
            _editor.RollbackTransaction();
        }
    }

    #endregion

    #region ** private methods
    private void ParseSelection(C1.Win.NormeRel.C1TextRange tr)
    {
        // ListContext climbs from each end node to its nearest li and to the outermost block
        // element below it.
        _first = new ListContext(tr.Start.Node, _editor);
        _last = new ListContext(tr.End.Node, _editor);

        XmlNode r = null;
        if (_first.ListItem != null && _last.ListItem != null)
        {
            // If both ends are in the same li, the enclosing list is that item's parent. Otherwise
            // the common ancestor is used; if one item contains the other, that ancestor is the
            // item itself, so its parent list is taken instead.
            if (_first.ListItem == _last.ListItem)
            {
                r = _first.ListItem.ParentNode;
            }
            else
            {
                r = DomHelper.GetCommonAncestor(_first.ListItem, _last.ListItem);
                if (r == _first.ListItem || r == _last.ListItem)
                    r = r.ParentNode;
            }
        }
        // The tree is built only when the enclosing node is an ol or ul. Items are then flattened
        // in document order, parents before their nested items, and flagged selected from the
        // first end's li through the last end's li inclusive. For example, with items A, A1, B, C
        // and the ends in A1 and B, A1 and B are selected.
        if (IsListNode(r))
        {
            _tree = new ListLevel(r, null);
            List<ListItem> all = new List<ListItem>();
            WalkNodes(_tree, all);
            bool markAll = false;
            foreach (ListItem li in all)
            {
                markAll |= li.Node == _first.ListItem;
                li.Selected = markAll;
                if (li.Node == _last.ListItem)
                    break;
            }
        }
    }

    private static bool IsListNode(XmlNode r)
    {
        return r != null && (String.Compare(r.Name, OL, true) == 0 || String.Compare(r.Name, UL, true) == 0);
    }

    private static bool IsListItemNode(XmlNode r)
    {
        return r != null && String.Compare(r.Name, "li", true) == 0;
    }

    /// <summary>
    /// Returns the nearest li at or above n, or null when there is none.
    /// </summary>
    private XmlNode GetList(XmlNode n)
    {
        XmlNode r = n;
        while( r != null && !IsListItemNode(r))
            r = r.ParentNode;

        return r;
    }

    /// <summary>
    /// Looks only at items of this level, not nested ones, and returns the first selected item, or
    /// null.
    /// </summary>
    private ListItem GetSelectedItem(ListLevel l)
    {
        for (ListItem selected = l.FirstItem; selected != null; selected = selected.NextItem)
        {
            if (selected.Selected)
            {
                return selected;
            }
        }
        return null;
    }

    /// <summary>
    /// Pre-order walk: each item is added before the items of its nested list.
    /// </summary>
    private void WalkNodes(ListLevel l, List<ListItem> all)
    {
        for (ListItem c = l.FirstItem; c != null; c = c.NextItem)
        {
            all.Add(c);
            if (c.SubList != null)
                WalkNodes(c.SubList, all);
        }
    }

    /// <summary>
    /// The existing nested list is reused only when it is the item's last child. Otherwise a new
    /// list, named like the root list element and in the document element's namespace, is appended
    /// to the item; the item's SubList is not updated in that case.
    /// </summary>
    private XmlNode EnsureChildList(ListItem li)
    {
        XmlNode r = null;
        if (li.SubList != null && li.Node.LastChild == li.SubList.Element)
            r = li.SubList.Element;
        else
        {
            XmlDocument xdoc = _tree.Element.OwnerDocument;
            r = xdoc.CreateElement(_tree.Element.Name, xdoc.DocumentElement.NamespaceURI);
            li.Node.AppendChild(r);
        }
        return r;
    }

    /// <summary>
    /// Starts from a level that holds a selected item at any depth and follows the last item's
    /// nested list downward. It stops at a level whose last item is selected or has no nested list,
    /// and returns that level. It returns null when level is null or holds no selection.
    /// </summary>
    private ListLevel HasChildList(ListLevel level)
    {
        ListLevel r = null;
        if(level != null && level.ContainsSelection)
        {
            r = level;
            while(r != null && !r.LastItem.Selected)
            {
                if(r.LastItem.SubList == null)
                    break;
                r = r.LastItem.SubList;
            }
        }
        return r;
    }

    /// <summary>
    /// After item has been moved into a nested list, unselected items of item's own nested list are
    /// appended to item's new parent list, after item, so only selected children move with it. The
    /// last selected child is handled the same way, and the nested list element is removed once it
    /// is empty.
    /// </summary>
    private void CleanUp(ListItem item)
    {
        XmlNode list = item.Node.ParentNode;
        ListItem c = item.SubList.FirstItem;
        ListItem last = null;

        for (; c != null; c = c.NextItem)
        {
            if (c.Selected)
                last = c;
            if (!c.Selected)
                list.AppendChild(c.Node);                
        }
        if (last != null && last.SubList != null)
            CleanUp(last);
        ListLevel pl = item.SubList;
        if (!pl.Element.HasChildNodes)
            pl.Element.ParentNode.RemoveChild(pl.Element);
    }

    // Indent items contained in given list.
    private void Indent(ListLevel n)
    {
        // Moves the run of consecutive selected items, starting at this level's first selected
        // item, into the nested list of the item before it. For example, items A, B, C with B
        // selected become A > [B], C. If the first selected item has no predecessor, nothing
        // moves.
        if (n == null)
            return;

        ListItem li = GetSelectedItem(n);
        if (li != null && li.PreviousItem != null)
        {
            ListItem pn = li.PreviousItem;
            XmlNode c = EnsureChildList(pn);
            // HasChildList finds a selected level at the tail of the predecessor's existing nested
            // list; that level is indented first, before the moved items are appended.
            ListLevel cn = HasChildList(pn.SubList);
            if (cn != null)
                Indent(cn);
            ListItem last = null;
            for (ListItem cursor = li; cursor != null && cursor.Selected; cursor = cursor.NextItem)
            {
                c.AppendChild(cursor.Node);
                last = cursor;
            }
            if (last != null && last.SubList != null)
                CleanUp(last);
        }
    }

    // Moves the items following the last selected item into its child list.
    private void AttachFollowingItems(ListLevel n)
    {
        // Finds the last selected item at this level and moves every item after it into that
        // item's nested list, then does the same one level down. Outdent uses this so items that
        // followed the selection end up under the last outdented item.
        if (n == null)
            return;
        ListItem li = n.LastItem;
        while (li != null && !li.Selected)
            li = li.PreviousItem;
        if (li != null && li.NextItem != null)
        {
            XmlNode parent = EnsureChildList(li);
            for (ListItem cur = li.NextItem; cur != null; cur = cur.NextItem)
                parent.AppendChild(cur.Node);
        }
        if (li != null && li.SubList != null)
            AttachFollowingItems(li.SubList);

    }

    // Outdent items contained in given list.
    private void Outdent(ListLevel n)
    {
        // Only a list nested inside an li can be outdented; a list whose parent is not an li is
        // left alone.
        if (n == null)
            return;
        XmlNode parentItem = n.Element.ParentNode;
        if (IsListItemNode(parentItem))
        {
            ListItem li = GetSelectedItem(n);
            if (li != null && li.PreviousItem != null)
            {
                ListLevel cn = HasChildList(li.PreviousItem.SubList);
                if (cn != null)
                    Outdent(cn);
            }
            XmlNode insertAfter = parentItem;
            // Selected items are inserted after the parent item in the outer list, one after
            // another, keeping their order. For example, A > [B, C, D] with C selected becomes A >
            // [B], C > [D] once AttachFollowingItems has moved D.
            for (ListItem cursor = li; cursor != null && cursor.Selected; cursor = cursor.NextItem)
            {
                parentItem.ParentNode.InsertAfter(cursor.Node, insertAfter);
                insertAfter = cursor.Node;
            }
            AttachFollowingItems(n);
            // The nested list element is removed when the outdent left it empty.
            if (!n.Element.HasChildNodes)
                n.Element.ParentNode.RemoveChild(n.Element);
        }
    }

    /// <summary>
    /// Determines (quickly) if a list can be applied to the range.
    /// </summary>
    /// <returns>Boolean</returns>
    private bool CanApplyInternal()
    {
        // Outside a list, anything can take a list. Inside one, the selection must either lie
        // within blocks of a single item or cover whole contiguous items.
        bool canApply = true;
        if (_tree != null)
            canApply = AreBlocksInSingleItem() || AreNodesContiguos();
        return canApply;
    }

    private bool CanApplyPromoteInternal()
    {
        bool canApply = true;
        if (_tree != null)
        {
            canApply = AreNodesContiguos();
        }
        return canApply;
    }

    private bool IsOrderedInternal()
    {
        // True only if the range reports an ol and the selection spans whole contiguous items
        // whose list is an ol.
        bool result = CanCreateList && _tr != null && _tr.IsTagApplied(OL);
        if (result)
            result = AreNodesContiguos() && string.Compare(_first.ListItem.ParentNode.Name, OL, true) == 0;
        return result;
    }

    private bool IsUnorderedInternal()
    {
        bool result = CanCreateList && _tr != null && _tr.IsTagApplied(UL);
        if (result)
            result = AreNodesContiguos() && string.Compare(_first.ListItem.ParentNode.Name, UL, true) == 0;
        return result;
    }

    private bool AreBlocksInSingleItem()
    {
        // Both ends must be in one li, in blocks that share a parent, and each sibling from the
        // first block up to (not including) the last must be a block element.
        bool result = _first.ListItem != null && _first.ListItem == _last.ListItem &&
            _first.ListElement != null && _last.ListElement != null &&
            _first.ListElement.ParentNode == _last.ListElement.ParentNode;
        if (result)
        {
            for (XmlNode c = _first.ListElement; c != null && c != _last.ListElement; c = c.NextSibling)
            {
                if (!_editor.IsBlockElement(c.Name))
                {
                    result = false;
                    break;
                }
            }
        }
        return result;
    }

    private bool AreNodesContiguos()
    {
        // _first and _last are null when the constructor skipped parsing.
        if (_first == null || _last == null)
            return false;

        XmlNode firstNode = _first.ListItem;
        XmlNode lastNode = _last.ListItem;

        bool isContiguous = firstNode != null && lastNode != null;
        // Items are contiguous when they share a parent list. They also are when the last item is
        // nested under the first and is the final node at every level up to it: each ancestor
        // climbed must lack a next sibling, and the climb must stop exactly at the first item.
        if (isContiguous &&
            firstNode.ParentNode == lastNode.ParentNode)
        {
            isContiguous = true;
        }
        else if (isContiguous &&
            lastNode.NextSibling == null &&
            DomHelper.IsAncestor(firstNode, lastNode))
        {
            XmlNode parentNode = lastNode.ParentNode;
            while (parentNode != null &&
                parentNode.NextSibling == null &&
                DomHelper.IsAncestor(firstNode, parentNode))
            {
                parentNode = parentNode.ParentNode;
            }
            isContiguous = parentNode == firstNode;
        }

        if (isContiguous)
        {
            // The selection must also start at the very beginning of the first item, and either
            // end at the start of that same item or reach the end of the last item.
            bool isFirstNodePreviousSiblingNull = IsPreviousSiblingNull(_first.ListElement, _first.ListItem);
            bool isLastNodePreviousSiblingNull = _first.ListItem == _last.ListItem && IsPreviousSiblingNull(_last.ListElement, _last.ListItem);
            isContiguous = isFirstNodePreviousSiblingNull && (isLastNodePreviousSiblingNull || IsFollowingSiblingNull(_last.ListElement, _last.ListItem));
        }

        return isContiguous;
    }

    internal void ApplyListTag(string tag, bool apply)
    {
        // Works on the editor's current selection, not on the range passed to the constructor.
        C1.Win.NormeRel.C1TextRange range = _editor.GetSelectionRange();
        if (range.SegmentCount == 0)
            return;
        _editor.BeginTransaction(apply ? LocalizedStrings.TransactionApplyFormatting : LocalizedStrings.TransactionRemoveFormatting);
        try
        {
            // Any existing tag of this kind is removed first. When applying, the other list kind
            // is removed too before the new list element is inserted.
            range.RemoveElement(tag, new EditorSelectionRange.ToggleBehaviour(apply));
            if (apply)
            {
                if (tag == OL)
                    range.RemoveElement(UL, new EditorSelectionRange.ToggleBehaviour(apply));
                else if (tag == UL)
                    range.RemoveElement(OL, new EditorSelectionRange.ToggleBehaviour(apply));
                range.InsertElement(tag, null, null);
                // For a single segment, the nearest enclosing list is merged with same-named
                // neighbours, so adjacent lists of the same kind become one.
                if (range.SegmentCount == 1)
                {
                    XmlNode node = range.Node;
                    while (node != null && !IsListNode(node))
                        node = node.ParentNode;
                    if (IsListNode(node))
                        MergeAdjacentLists(node);
                }
            }
            _editor.CommitTransaction();
        }
        catch
        {
            _editor.RollbackTransaction();
        }
    }

    /// <summary>
    /// cssClass is null from both property setters, so for those calls the contiguous case always
    /// goes to ConvertList.
    /// </summary>
    private void ToggleList(bool apply, bool ordered, string cssClass)
    {
        _editor.BeginTransaction(apply ? LocalizedStrings.TransactionApplyFormatting : LocalizedStrings.TransactionRemoveFormatting);
        try
        {
            if (apply)
            {
                if (AreNodesContiguos())
                {
                    if (string.Compare(_first.ListItem.ParentNode.Name, ordered ? OL : UL, true) == 0 && !string.IsNullOrEmpty(cssClass))
                        SetItemClass(cssClass);
                    else
                        ConvertList(ordered, cssClass);
                }
                else
                    CreateList(ordered, cssClass);
            }
            else
                RemoveList();
            _editor.CommitTransaction();
        }
        catch
        {
            _editor.RollbackTransaction();
        }
    }

    private void CreateList(bool ordered, string cssClass)
    {
        // The new list is placed where the first block is, before any content moves.
        XmlNode previous = _first.ListElement.PreviousSibling;
        XmlDocument xdoc = _first.ListElement.OwnerDocument;
        XmlNode list = xdoc.CreateElement(ordered ? OL : UL, xdoc.DocumentElement.NamespaceURI);
        // The list goes after the previous sibling of the first block, or before the first block
        // when it has none.
        if (previous != null)
            previous.ParentNode.InsertAfter(list, previous);
        else
            _first.ListElement.ParentNode.InsertBefore(list, _first.ListElement);
        // Walks sibling blocks from the first selected block to the last. A plain block with no
        // class or style has its children wrapped in an li and is dropped afterwards, so
        // <p>a</p><p>b</p> becomes <ul><li>a</li><li>b</li></ul>. Any other node is wrapped whole,
        // keeping its attributes.
        List<XmlNode> toRemove = new List<XmlNode>();
        XmlNode next;
        for (XmlNode c = _first.ListElement; c != null; c = next)
        {
            // next is read before wrapping because wrapping and appending move c out of the
            // sibling chain.
            next = c.NextSibling;
            XmlNode item = null;
            if (_editor.IsBlockElement(c.Name) && c.Attributes.GetNamedItem("class") == null && c.Attributes.GetNamedItem("style") == null)
            {
                item = DomHelper.WrapRange(c.FirstChild, c.LastChild, "li");
                toRemove.Add(c);
            }
            else
                item = DomHelper.WrapNode(c, "li");
            if (!string.IsNullOrEmpty(cssClass))
                DomHelper.SetAttribute(item, "class", cssClass);
            list.AppendChild(item);
            if (c == _last.ListElement)
                break;
        }
        // Emptied blocks are removed only after the walk.
        foreach (XmlNode n in toRemove)
            n.ParentNode.RemoveChild(n);
        MergeAdjacentLists(list);
    }

    private void ConvertList(bool ordered, string cssClass)
    {
        // Moves the selected items into a new list of the requested kind at the same position. For
        // example, in ul[A, B, C] with B selected, C is split into its own ul and the new ol goes
        // after ul[A, B]. Moving B then gives ul[A], ol[B], ul[C].
        XmlNode item = _first.ListItem;
        XmlNode oldList = item.ParentNode;
        XmlNode previousItem = _first.ListItem.PreviousSibling;
        XmlNode nextItem = _last.ListItem.NextSibling;
        // When the first selected item opens its list, the new list goes before the old one: after
        // the old list's previous sibling, or at the front when there is none. Otherwise it goes
        // after the old list.
        XmlNode insertAfter = previousItem == null ? oldList.PreviousSibling : oldList;
        if (previousItem != null && nextItem != null)
            SplitList(oldList, nextItem);
        XmlDocument xdoc = oldList.OwnerDocument;
        XmlNode list = xdoc.CreateElement(ordered ? OL : UL, xdoc.DocumentElement.NamespaceURI);
        if (insertAfter != null)
            insertAfter.ParentNode.InsertAfter(list, insertAfter);
        else
            oldList.ParentNode.InsertBefore(list, oldList);
        // When the two items have different parent lists, only the first item is moved.
        bool separateParents = _first.ListItem.ParentNode != _last.ListItem.ParentNode;
        while (item != null)
        {
            XmlNode current = item;
            item = item.NextSibling;
            // Each moved item's class is dropped and replaced by cssClass when one is given.
            current.Attributes.RemoveNamedItem("class");
            if (!string.IsNullOrEmpty(cssClass))
                DomHelper.SetAttribute(current, "class", cssClass);
            list.AppendChild(current);
            if (separateParents || current == _last.ListItem)
                break;
        }
        // An old list left without items is removed before merging.
        if (!oldList.HasChildNodes)
            oldList.ParentNode.RemoveChild(oldList);
        MergeAdjacentLists(list);
    }

    private void SetItemClass(string cssClass)
    {
        // Same walk as ClearClasses, but it sets the class instead of removing it.
        XmlNode c = _first.ListItem;
        bool separateParents = _first.ListItem.ParentNode != _last.ListItem.ParentNode;
        for (; c != null; c = c.NextSibling)
        {
            DomHelper.SetAttribute(c, "class", cssClass);
            if (separateParents || c == _last.ListItem)
                break;
        }
    }

    /// <summary>
    /// Unwraps the selected items back into blocks at the list's position, first splitting the list
    /// when items remain on both sides of the selection.
    /// </summary>
    private void RemoveList()
    {
        XmlNode item = _first.ListItem;
        XmlNode list = item.ParentNode;
        XmlNode previousItem = _first.ListItem.PreviousSibling;
        XmlNode nextItem = _last.ListItem.NextSibling;
        XmlNode insertAfter = previousItem == null ? list.PreviousSibling : list;
        XmlDocument xdoc = list.OwnerDocument;
        bool separateParents = _first.ListItem.ParentNode != _last.ListItem.ParentNode;
        if (previousItem != null && nextItem != null)
            SplitList(list, nextItem);
        List<XmlNode> emptied = new List<XmlNode>();
        while (item != null)
        {
            // Each run of consecutive inline children becomes a new p, and any other child is
            // moved out as it is. Each pass takes at least the item's first child, so the loop
            // empties the item. For example, an li holding text, <b>x</b> and a nested list yields
            // a p with the text and bold, followed by the nested list.
            while (item.HasChildNodes)
            {
                XmlNode block = null;
                XmlNode child = item.FirstChild;
                if (IsInlineContent(child))
                {
                    block = xdoc.CreateElement("p", xdoc.DocumentElement.NamespaceURI);
                    while (child != null && IsInlineContent(child))
                    {
                        XmlNode current = child;
                        child = child.NextSibling;
                        block.AppendChild(current);
                    }
                }
                else
                    block = child;
                if (insertAfter != null)
                    insertAfter.ParentNode.InsertAfter(block, insertAfter);
                else
                    list.ParentNode.InsertBefore(block, list);
                // insertAfter advances so the blocks keep their original order.
                insertAfter = block;
            }
            // Emptied items are removed after the walk because the current item's NextSibling is
            // still needed.
            emptied.Add(item);
            if (separateParents || item == _last.ListItem)
                break;
            item = item.NextSibling;
        }
        foreach (XmlNode n in emptied)
            n.ParentNode.RemoveChild(n);
        if (!list.HasChildNodes)
            list.ParentNode.RemoveChild(list);
    }

    /// <summary>
    /// Moves firstMoved and every following sibling into a new list of the same name, placed right
    /// after list.
    /// </summary>
    private void SplitList(XmlNode list, XmlNode firstMoved)
    {
        XmlDocument xdoc = list.OwnerDocument;
        XmlNode newList = xdoc.CreateElement(list.Name, xdoc.DocumentElement.NamespaceURI);
        list.ParentNode.InsertAfter(newList, list);
        XmlNode c = firstMoved;
        while (c != null)
        {
            XmlNode current = c;
            c = c.NextSibling;
            newList.AppendChild(current);
        }
    }

    /// <summary>
    /// Joins list with an immediately preceding sibling, then an immediately following one, when
    /// their names match case-insensitively. Only the direct neighbour node is checked, so a text
    /// node between two lists keeps them apart. For example, ul, ul, ul with list in the middle
    /// become one ul.
    /// </summary>
    private void MergeAdjacentLists(XmlNode list)
    {
        XmlNode previous = list.PreviousSibling;
        if (previous != null && string.Compare(list.Name, previous.Name, true) == 0)
        {
            while (list.HasChildNodes)
                previous.AppendChild(list.FirstChild);
            list.ParentNode.RemoveChild(list);
            list = previous;
        }
        XmlNode next = list.NextSibling;
        if (next != null && string.Compare(list.Name, next.Name, true) == 0)
        {
            while (next.HasChildNodes)
                list.AppendChild(next.FirstChild);
            next.ParentNode.RemoveChild(next);
        }
    }

    private bool IsInlineContent(XmlNode node)
    {
        // Covers text nodes and elements that the editor or DomHelper treats as inline or phrase
        // content.
        return node != null && (DomHelper.IsTextNode(node) || _editor.IsInlineElement(node.Name) || DomHelper.IsPhraseElement(node.Name));
    }

    private bool IsPreviousSiblingNull(XmlNode block, XmlNode container)
    {
        // True when block is null or is the first content of container. Climbing from block, each
        // node on the way must have no previous sibling, or only a colgroup before it, until
        // container's first child is reached.
        bool isNull = block == null;
        if (!isNull)
        {
            XmlNode cursorNode;
            for (cursorNode = block; cursorNode != null && (cursorNode.PreviousSibling == null || string.Compare(cursorNode.PreviousSibling.Name, "colgroup", true) == 0) && cursorNode != container.FirstChild; cursorNode = cursorNode.ParentNode);
            isNull = cursorNode == container.FirstChild;
        }
        return isNull;
    }

    private bool IsFollowingSiblingNull(XmlNode block, XmlNode container)
    {
        // With a block, true when climbing from it through nodes without a next sibling reaches
        // container's last child. Without a block, true when the container is empty or ends in
        // inline content.
        XmlNode lastChild = container.LastChild;

        if (block != null)
        {
            XmlNode cursorNode;
            for (cursorNode = block; cursorNode != null && cursorNode.NextSibling == null && cursorNode != lastChild; cursorNode = cursorNode.ParentNode);
            return cursorNode == lastChild;
        }
        else if (lastChild == null || IsInlineContent(lastChild))
        {
            return true;
        }
        return false;
    }
    #endregion

    #region ** nested types

    /// <summary>
    /// A list element and its items.
    /// </summary>
    private class ListLevel
    {
        /// <summary>
        /// Items are built eagerly from the list element's child nodes in the constructor, so the
        /// structure reflects the document at parse time and is not rebuilt after edits.
        /// </summary>
        private XmlNode _element;
        private ListItem _firstItem;
        private ListItem _lastItem;
        private ListItem _parentItem;

        public ListLevel(XmlNode element, ListItem parentItem)
        {
            _element = element;
            _parentItem = parentItem;
            _firstItem = null;
            _lastItem = null;
            Build();
        }

        public XmlNode Element
        {
            get { return _element; }
        }

        public ListItem FirstItem
        {
            get { return _firstItem; }
        }

        public ListItem LastItem
        {
            get { return _lastItem; }
        }

        public ListItem ParentItem
        {
            get { return _parentItem; }
        }

        public bool ContainsSelection
        {
            // Searches this level and every nested level.
            get
            {
                for (ListItem c = _firstItem; c != null; c = c.NextItem)
                {
                    if (c.Selected)
                        return true;
                    if (c.SubList != null && c.SubList.ContainsSelection)
                        return true;
                }
                return false;
            }
        }

        private void Build()
        {
            // Every child node becomes an item, not only li elements, and each new item links
            // itself to the previous one.
            XmlNode c = _element.FirstChild;
            ListItem previous = null;
            while (c != null)
            {
                ListItem item = new ListItem(c, previous);
                if (_firstItem == null)
                    _firstItem = item;
                c = c.NextSibling;
                previous = item;
            }
            _lastItem = previous;
        }
    }

    /// <summary>
    /// A list item with its neighbours and nested list.
    /// </summary>
    private class ListItem
    {
        /// <summary>
        /// A doubly linked item over one child of a list element; _subList is built recursively
        /// from its first ol or ul child.
        /// </summary>
        private XmlNode _node;
        private bool _selected;
        private ListItem _next;
        private ListItem _previous;
        private ListLevel _subList;

        public ListItem(XmlNode node, ListItem previous)
        {
            _node = node;
            _previous = previous;
            // Each item sets the previous item's NextItem as it is created, so the chain is
            // complete once Build finishes.
            if (_previous != null)
                _previous._next = this;
            FindSubList();
        }

        public XmlNode Node
        {
            get { return _node; }
        }

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public ListItem NextItem
        {
            get { return _next; }
        }

        public ListItem PreviousItem
        {
            get { return _previous; }
        }

        public ListLevel SubList
        {
            get { return _subList; }
        }

        private void FindSubList()
        {
            // Only the first nested list child is linked; later ones are ignored.
            foreach (XmlNode child in _node.ChildNodes)
            {
                if (ListFormatter.IsListNode(child))
                {
                    _subList = new ListLevel(child, this);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The block element and the list item containing a node.
    /// </summary>
    private class ListContext
    {
        /// <summary>
        /// Built from a node by climbing its ancestors. _listElement ends as the outermost block
        /// element met before the nearest li, or as the outermost block of the whole chain when
        /// there is no li. _listItem is that li, or null.
        /// </summary>
        private XmlNode _node;
        private XmlNode _listElement;
        private XmlNode _listItem;

        public ListContext(XmlNode node, C1.Win.NormeRel.NormeRel editor)
        {
            _node = node;
            for (; node != null; node = node.ParentNode)
            {
                if (editor.IsBlockElement(node.Name))
                    _listElement = node;
                if (ListFormatter.IsListItemNode(node))
                {
                    _listItem = node;
                    return;
                }
            }
        }

        public XmlNode Node
        {
            get { return _node; }
        }

        public XmlNode ListElement
        {
            get { return _listElement; }
        }

        public XmlNode ListItem
        {
            get { return _listItem; }
        }
    }

    #endregion
}
