/*
 * Holds a span of the editor's XML document between two text pointers and edits it: it reads and
 * writes the span's text or markup, changes letter case, and applies, checks or removes elements
 * and attributes. Formatting calls funnel into ProcessAdjacentNodes, which runs the private
 * Normalize to split boundary text nodes and to find the container, the edge nodes and the run of
 * fully covered children. It then hands the head, middle and tail sibling runs to one
 * node-processing delegate. Style checks walk covered nodes and their ancestors, tracking how far
 * styled content reaches. Behaviour objects can veto or redirect each step, and edits join an open
 * editor transaction or open their own.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using System.Web;
using System.Globalization;

using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;
using C1.Win.Xhtml.XHTMLSchema;

using Common = C1.Win.NormeRel.Internal.Common;

namespace C1.Win.NormeRel {

	/// <summary>
	/// A class that defines a substring of the <see cref="NormeRel"/> <see cref="NormeRel.Document"/>.
	/// </summary>
	internal sealed class Range {

    #region ** fields

    /// <summary>
    /// The owning editor supplies the document, the schema validator, element classifications and
    /// transactions; the constructor rejects null, so members use it unchecked.
    /// </summary>
    private readonly NormeRel _editor;       // editor (not null)
    /// <summary>
    /// Document the pointers must belong to. It is set from the editor, and replaced by the
    /// pointers' shared owner document when both are positioned at construction. MoveToNode,
    /// MoveToNodeText and InsertXmlElement reject nodes of any other document.
    /// </summary>
    private readonly XmlDocument _document;  // editor.Document (not null)
    /// <summary>
    /// Start and end stay null after the editor-only constructor until MoveToNode or MoveToNodeText
    /// runs, which is why IsPositioned tests for null as well as positioning. Both are exposed live
    /// through StartPosition and EndPosition, so moving either one moves this range.
    /// </summary>
    private C1TextPointer _start;
    private C1TextPointer _end;

    /// <summary>
    /// Marker appended by AppendNewLine when a leaf ends a block, table cell or list item. Keeping
    /// it distinct from a real newline lets AppendNewLine see that a break is already pending and
    /// skip a second one, and GetRangeText turns every marker into '\n' just before returning.
    /// </summary>
    private const char BreakLineSymbol = '\0'; // it's a symbol for break line in node 

    #endregion ** fields

    #region ** public methods

    /// <summary>
    /// Gets value of style for specified element in range.
    /// </summary>
    /// <param name="name">Name of style to return.</param>
    /// <returns>String with style content.</returns>
    public string GetInlineStyle(string name) {
      // C1StyleType.Any puts no restriction on the kind of element the CSS property is read from.
      return GetInlineStyle(name, C1StyleType.Any);
    }

    /// <summary>
    /// Gets value of style for specified element in range for applying type.
    /// </summary>
    /// <param name="name">Name of style to return.</param>
    /// <param name="styleType">Type of element we are targeting for.</param>
    /// <returns>String with style content.</returns>
    public string GetInlineStyle(string name, C1StyleType styleType) {
      // The behaviour takes the first value it meets for the property and from then on reports a
      // node as styled only if its value matches that first one ignoring case, so differing values
      // break coverage.
      CheckInlineStyleBehaviour behaviour = new CheckInlineStyleBehaviour(name, styleType, _editor.XMLValidator);

      // Coverage must reach the end of the range. With "color:red" on one span and "color:blue" on
      // the next, the second span fails to match, the checked position stops at the first span's
      // end, and an empty string is returned rather than either colour.
      if (CheckForStyle(behaviour)) {
        return behaviour.Value != null ? behaviour.Value : "";
      }
      else {
        return "";
      }
    }

    /// <summary>
    /// Applies the style with specified attributes to the range of text or embedded objects.
    /// </summary>
    /// <param name="element">Element name to apply.</param>
    /// <param name="attributes">Dictionary of attributes to apply.</param>
    /// <param name="styleType">Type of element we are targeting for.</param>
    public void ApplyStyle(string element, IDictionary<string, string> attributes, C1StyleType styleType) {

      // Nothing is done while either boundary is unpositioned.
      if (!IsPositioned) {
        return;
      }

      // A selection made of exactly one hr or br element takes no formatting.
      if (IsHorizontalRuleSelected() || IsLineBreakSelected()) {
        return;
      }

      // Any is replaced by the type inferred from the element's schema category or, with no
      // element, from the first CSS property in the "style" attribute that the validator
      // recognizes.
      if (styleType == C1StyleType.Any) {
        styleType = GetStyleType(element, attributes);
      }

      // Only an exact Character type counts here; it later keeps paragraph elements from being
      // reduced to leaf nodes.
      bool isCaretBehaviour = styleType == C1StyleType.Character;
      // Bit 1 of the style type is the same bit ApplyStyleBehaviour treats as a character style;
      // it also selects the word expansion and attribute-merging paths below.
      bool isStyle = ((int)styleType & 1) > 0;

      bool attributesContainStyle = attributes != null && attributes.ContainsKey("style");
      // The behaviour treats CSS as inline only when the attributes carry "style" and the type is
      // character-level, and it keeps elements that still hold attributes when asked to unwrap
      // them.
      ApplyStyleBehaviour innerBehaviour = new ApplyStyleBehaviour(_editor, styleType, attributesContainStyle && isStyle, true);
      // For a collapsed caret a character style is widened to the surrounding word, so a caret
      // inside "hello" styles all five letters.
      if (isStyle && IsEmpty) {
        this.StartPosition.Move(MoveUnit.StartOfWord, false);
        this.EndPosition.Move(MoveUnit.EndOfWord, true);
      }
      // Normalizing first pulls the boundaries into text content, so GetCheckedNodes starts from
      // the nodes that actually hold the selected text.
      this.Normalize();

      // Yields the single boundary node, or the children of the two boundaries' shared ancestor
      // running from the one that holds the start to the one that holds the end.
      List<XmlNode> checkedNodes = GetCheckedNodes(this.StartPosition.Node, this.EndPosition.Node);

      // Joining an already open transaction lets callers group several style changes together;
      // this method commits or rolls back only a transaction it opened itself.
      bool alreadyInTransaction = _editor.HasOpenTransaction();
      if (!alreadyInTransaction) {
        _editor.BeginTransaction(StringResources.sTransactionApplyStyle);
      }
      try {
        // With both an element name and attributes, existing elements of that name receive the
        // attributes; this branch creates no new element.
        if (attributes != null && attributes.Count > 0 && !String.IsNullOrEmpty(element)) {

          // first try found parent
          bool isParentDone = false;
          // A selection inside one node first tries that node's nearest ancestor with the
          // element's name, which is updated only when it does not already carry all the
          // attributes.
          if (checkedNodes.Count == 1) {
            XmlNode checkedNode = XmlNodeHelper.GetParentWithName(checkedNodes[0], new List<string>(new string[] { element }));
            if (checkedNode != null) {
              // The private CheckForStyle overload moves this range onto each node it tests, so
              // after this call the range boundaries sit around the tested node.
              if (CheckForStyle(attributes, new List<XmlNode>(new XmlNode[] { checkedNode }))) {
                ApplyAttributeToNode(checkedNode, attributes, innerBehaviour);
                isParentDone = true;
              }
            }
          }

          // apply to child scope
          if (!isParentDone) {
            List<XmlNode> checkedChildNodes;
            // Otherwise every element of that name that GetChildrenWithNames finds among the
            // checked nodes receives the attributes when it lacks them.
            checkedChildNodes = XmlNodeHelper.GetChildrenWithNames(checkedNodes, new List<string>(new string[] { element }));
            for (int i = 0; i < checkedChildNodes.Count; i++) {
              if (CheckForStyle(attributes, new List<XmlNode>(new XmlNode[] { checkedChildNodes[i] }))) {
                ApplyAttributeToNode(checkedChildNodes[i], attributes, innerBehaviour);
              }
            }

            // special case for body
            if (checkedChildNodes.Count == 0) {
              // When none is found, the search widens to the shared ancestor of the first and last
              // checked node, for example when the selection sits directly in body, and a found
              // element is updated only if its own text range overlaps the selection.
              XmlNode commonParent = XmlNodeHelper.GetCommonParent(checkedNodes[0], checkedNodes[checkedNodes.Count - 1]);
              checkedNodes.Clear();
              checkedNodes.Add(commonParent);
              checkedChildNodes = XmlNodeHelper.GetChildrenWithNames(checkedNodes, new List<string>(new string[] { element }));
              for (int i = 0; i < checkedChildNodes.Count; i++) {
                if (CheckForStyle(attributes, new List<XmlNode>(new XmlNode[] { checkedChildNodes[i] }))) {
                  C1TextRange tr = _editor.CreateRange(checkedChildNodes[i]);
                  if (tr.End.IsEqualOrRightTo(this.StartPosition) && tr.Start.IsEqualOrLeftTo(this.EndPosition)) {
                    ApplyAttributeToNode(checkedChildNodes[i], attributes, innerBehaviour);
                  }
                }
              }
            }

          }
        }
        // style only
        else if (attributes != null && attributes.Count > 0) {
          // CSS or character-level attributes: if some covered node lacks them, matching values
          // are removed first so they are not duplicated, then set across adjacent node runs. The
          // itinerary flag is true for non-character types, which makes the node search climb to
          // block-level ancestors instead of splitting text.
          if (isStyle || attributes.ContainsKey("style")) {
            if (!this.CheckForStyle(attributes)) {
              this.RemoveStyle(attributes);
              this.ProcessAdjacentNodes(attributes, !isStyle, innerBehaviour, new ProcessAdjacentNodesDelegate<IDictionary<string, string>>(ApplyAttributes));
            }
          } else {
            // Other attributes, such as a class for paragraph, list or table types, go on the
            // nearest ancestor of each leaf node whose tag the validator assigns to the requested
            // style type.
            checkedNodes = XmlNodeHelper.GetLeaves(checkedNodes);
            for (int i = 0; i < checkedNodes.Count; i++) {
              XmlNode scopeNode = FindParentInStyleTypeScope(checkedNodes[i], styleType);

              // A paragraph-type attribute inside an li or td goes on a new p that takes over all
              // the item's or cell's children; moving them from last to first with PrependChild
              // keeps their order.
              if (styleType == C1StyleType.Paragraph && (scopeNode.Name == "li" || scopeNode.Name == "td")) {
                XmlNode newNode = scopeNode.OwnerDocument.CreateElement("p", scopeNode.NamespaceURI);
                for (int ni = scopeNode.ChildNodes.Count - 1; ni >= 0; ni--) {
                  newNode.PrependChild(scopeNode.ChildNodes[ni]);
                }
                scopeNode.AppendChild(newNode);
                scopeNode = newNode;
              }

              foreach (KeyValuePair<string, string> item in attributes) {
                InnerSetAttribute(scopeNode as XmlElement, item.Key, item.Value);
              }

              // After the attributes are set, a heading or pre scope element is replaced by a p
              // element.
              string sl = scopeNode.Name.ToLowerInvariant();
              if (sl == "h1" || sl == "h2" || sl == "h3" || sl == "h4"
                || sl == "h5" || sl == "h6" || sl == "pre") {
                XmlNodeHelper.ReplaceNode(scopeNode, "p", true);
              }
            }
          }
        }
        // element ony
        else if (!string.IsNullOrEmpty(element)) {
          // A paragraph-type element such as "h1" is applied to each checked node's nearest
          // paragraph ancestor after that ancestor loses its class and style attributes;
          // ApplyFormatting runs only when the tag is not already applied there.
          if (_editor.IsParagraphElement(element)) {
            // Except for an exact Character type, nodes are reduced to leaves so each block inside
            // a multi-block selection is found on its own.
            if (isCaretBehaviour == false) {
              checkedNodes = XmlNodeHelper.GetLeaves(checkedNodes);
            }

            List<string> pElements = _editor.GetParagraphElements();
            List<string> mixedContentElements = _editor.GetElementsWithMixedContent();
            for (int k = 0; k < checkedNodes.Count; k++) {
              XmlNode parentScopeNode = XmlNodeHelper.GetParentWithName(checkedNodes[k], pElements);
              if (parentScopeNode != null) {
                if (parentScopeNode.Attributes["class"] != null) {
                  parentScopeNode.Attributes.RemoveNamedItem("class");
                }
                if (parentScopeNode.Attributes["style"] != null) {
                  parentScopeNode.Attributes.RemoveNamedItem("style");
                }
                C1TextRange pRange = _editor.CreateRange(parentScopeNode);
                if (!(pRange.IsTagApplied(element))) {
                  pRange.ApplyFormatting(element, null, null);
                }
                // A node handled through its paragraph ancestor skips the mixed-content wrapping
                // below.
                continue;
              }

              // replace mixed content siblings
              parentScopeNode = XmlNodeHelper.GetParentWithName(checkedNodes[k], mixedContentElements);
              // With no paragraph ancestor but inside an element that allows mixed content, the
              // run of text, inline and object siblings around the node is wrapped in a new
              // element of the requested name.
              if (parentScopeNode != null && ContainsOnlyTextOrInline(checkedNodes[k])) {
                XmlNode endNode = checkedNodes[k];
                // Walks backwards through preceding text, inline or object nodes, bounded by the
                // mixed-content ancestor, to find where the run starts.
                while (ContainsOnlyTextOrInline(endNode)) {
                  XmlNode node = XmlNodeHelper.GetPreviousXmlNode(endNode, parentScopeNode, false);
                  if (ContainsOnlyTextOrInline(node)) {
                    endNode = node;
                  }
                  else {
                    break;
                  }
                }
                // The new element takes the document element's namespace and goes just before the
                // run start; following siblings move into it until a block node or the end of the
                // siblings is reached.
                XmlNode commonParent = endNode.OwnerDocument.CreateElement(element, endNode.OwnerDocument.DocumentElement.NamespaceURI);
                endNode.ParentNode.InsertBefore(commonParent, endNode);
                while (ContainsOnlyTextOrInline(endNode)) {
                  XmlNode nextNode = endNode.NextSibling;
                  commonParent.AppendChild(endNode);
                  endNode = nextNode;
                }
              }
            }
          }
          else {
            // Removing the element before applying it keeps the same tag from ending up nested
            // inside itself, such as a b inside another b.
            this.RemoveStyle(element, innerBehaviour);
            this.ApplyStyle(element, null, innerBehaviour);
          }
        }

        // Commits only a transaction this call opened.
        if (!alreadyInTransaction) {
          _editor.CommitTransaction();
        }
      }
      catch {
        // Any exception rolls back a transaction opened by this call and is not rethrown, so the
        // caller gets no error.
        if (!alreadyInTransaction) {
          _editor.RollbackTransaction();
        }
      }
    }

    #region ClearFormating

    /// <summary>
    /// Clears all formatting for the range.
    /// </summary>
    public void ClearFormatting() {
      // Unpositioned ranges and single hr or br selections are left alone, as in ApplyStyle.
      if (!IsPositioned) {
        return;
      }

      if (IsHorizontalRuleSelected() || IsLineBreakSelected()) {
        return;
      }
      // Joins an open transaction or opens one; unlike ApplyStyle, failures are rethrown after the
      // rollback.
      bool alreadyInTransaction = _editor.HasOpenTransaction();

      try {
        if (!alreadyInTransaction) {
          _editor.BeginTransaction(StringResources.sTransactionRemoveFormatting);
        }

        // Decides whether step 3, the block-level cleanup, runs.
        bool fullTagSelection = false;

        // tag fully applied
        this.Normalize();
        // The anchor is the first ancestor that is neither text nor an inline element; different
        // anchors at the two ends mean the selection spans more than one block.
        XmlNode fullApplyingStartNode = GetPreviousAnchorNode(this.StartPosition.Node);
        XmlNode fullApplyingEndNode = GetPreviousAnchorNode(this.EndPosition.Node);
        if (fullApplyingStartNode != fullApplyingEndNode) {
          fullTagSelection = true;
        }
        else {
          // Within one block, the selection counts as full when its text positions equal those of
          // a range placed around the whole anchor.
          Range rForNode = this.Duplicate();
          XmlNode node = GetPreviousAnchorNode(this.CurrentScope);
          rForNode.MoveToNode(node);
          if (this.StartPosition.EqualsByTextPosition(rForNode.StartPosition)
            && this.EndPosition.EqualsByTextPosition(rForNode.EndPosition)) {
            fullTagSelection = true;
          }
        }
        // 1. inline elements
        ApplyStyleBehaviour innerBehaviour = new ApplyStyleBehaviour(_editor, C1StyleType.Any, false, false);
        // Every tag in Common.RemovingInlineTags is unwrapped. The behaviour has type Any, so it
        // never redirects an action, and it unwraps elements even when they carry attributes.
        foreach (string tag in Common.RemovingInlineTags) {
          this.RemoveStyle(tag, innerBehaviour);
        }

        // 2. class & style attributes
        IDictionary<string, string> cd0 = new Dictionary<string, string>();
        // A null value means the attribute is removed whatever it holds.
        cd0.Add("class", null);
        IDictionary<string, string> cd1 = new Dictionary<string, string>();
        cd1.Add("style", null);
        this.RemoveStyle(cd0, innerBehaviour);
        this.RemoveStyle(cd1, innerBehaviour);

        // If removing inline tags and attributes changed nothing, the block-level cleanup runs
        // even for a partial selection.
        if (!innerBehaviour.IsChanged) {
          fullTagSelection = true;
        }

        // 3. block and other elements
        if (fullTagSelection) {
          // Itinerary true lets class and style come off block-level ancestors too, not only off
          // inline content.
          this.ProcessAdjacentNodes(cd0, true, innerBehaviour);
          this.ProcessAdjacentNodes(cd1, true, innerBehaviour);

          // Lists and blockquotes are unwrapped only when the selection is a whole block: either
          // its scope is a block element, or its trimmed text equals the trimmed text of the
          // enclosing non-inline ancestor.
          bool isSameBlockElement = CurrentScope != null
            && _editor.IsBlockElement(CurrentScope.Name);

          if (!isSameBlockElement && CurrentScope != null
            && ( XmlNodeHelper.IsTextNode(CurrentScope) || _editor.IsInlineElement(CurrentScope.Name)
            || _editor.IsParagraphElement(CurrentScope.Name) || string.Equals(CurrentScope.Name, "li", StringComparison.OrdinalIgnoreCase))
            ) {
            try {
              string originalText = Text ?? string.Empty;
              XmlNode node = CurrentScope;
              // Climbs past text and inline nodes to the enclosing container.
              while (node != null && (XmlNodeHelper.IsTextNode(node) || _editor.IsInlineElement(node.Name))) {
                node = node.ParentNode;
              }
              // MoveToNode throws for detached nodes and nodes outside body; the empty catch then
              // leaves isSameBlockElement false.
              Range r = new Range(_editor);
              r.MoveToNode(node);
              string newText = r.Text ?? string.Empty;
              isSameBlockElement = string.Equals(originalText.Trim(), newText.Trim());
            }
            catch { }
          }

          if (isSameBlockElement) {
            RemoveStyle("blockquote");
            RemoveStyle("ol");
            RemoveStyle("ul");
          }
          // Finally turns the selected blocks into plain paragraphs through the paragraph-element
          // path of ApplyStyle.
          ApplyStyle("p");
        }

        if (!alreadyInTransaction) {
          _editor.CommitTransaction();
        }
      }
      catch {
        if (!alreadyInTransaction) {
          _editor.RollbackTransaction();
        }
        // Errors reach the caller after the rollback.
        throw;
      }
    }
    #endregion ClearFormating

    #region Change Case

    /// <summary>
    /// Changes the case (upper, lower, sentence or toggle) of the text in the selected 
    /// object. This method applies to text only; the case of any images or other
    /// inline objects within the selected text are unaffected. If you selected text in a field, 
    /// the text will be placed yet inside the field (just as one would expect).
    /// </summary>
    /// <param name="casing">A value that indicates the case to which the text should be
    /// converted.</param>
    public void ChangeCase(CharCasing casing) {
      // Uses the Windows Forms current culture for the casing rules.
      this.ChangeCase(casing, Application.CurrentCulture);
    }

    /// <summary>
    /// Changes the case (upper, lower, sentence or toggle) of the text in the selected 
    /// object. This method applies to text only; the case of any images or other inline
    /// objects within the selected text are unaffected. If you selected text in a field,
    /// the text will be placed yet inside the field (just as one would expect).
    /// </summary>
    /// <param name="casing">A value that indicates the case to which the text should be
    /// converted.</param>
    /// <param name="culture">The <see cref="CultureInfo"/> that defines what casing rules
    /// will be used to modify the text.</param>
    public void ChangeCase(CharCasing casing, CultureInfo culture) {
      // Walks from the start node to the end node in document order. s limits only the first node
      // and e only the last: s is reset to -1 and e stays at int.MaxValue for the nodes in
      // between, so those change entirely.
      XmlNode tn = this.StartPosition.Node;    // tn - text node
      XmlNode endTextNode = this.EndPosition.Node;
      int s = this.StartPosition.Offset, e = int.MaxValue;
      for (; tn != null; tn = XmlNodeHelper.GetNextXmlNode(tn, endTextNode, true)) {
        // Reset for every node, so SentenceCase and CapitalizeWords treat each node's first
        // character as the start of a word; under CapitalizeWords "foo<b>bar</b>" becomes
        // "FooBar".
        bool wasPreviousSpace = true;

        if (tn == endTextNode) {
          e = this.EndPosition.Offset;
        }

        // process not empty nodes only
        if (!String.IsNullOrEmpty(tn.Value)) {
          // Only nodes with a non-empty value get here; elements have a null Value and are passed
          // over while the walk reaches their text children.
          string txt = tn.Value;

          StringBuilder formatted = new StringBuilder();
          for (int i = 0; i < txt.Length; i++) {
            // Characters outside [s, e) are kept: UpperCase on "abcdefg" with both offsets in that
            // node at 2 and 5 gives "abCDEfg".
            if ((i < s) || (i >= e)) {
              formatted.Append(txt[i]);
              continue;
            }

            formatted.Append(FormatChar(txt[i], casing, ref wasPreviousSpace, culture));
          }
          tn.Value = formatted.ToString();
        }

        // Stopping at the end node keeps the walk from running past the range.
        if (tn == endTextNode) {
          break;
        }
        s = -1;
      }
    }
    #endregion Change Case

    #endregion ** public methods

    #region ** internal methods

    #region Validation

    /// <summary>
    /// Reports whether applying the tag or class would change anything, using a duplicate so this
    /// range's boundaries stay put. The private CheckForStyle overload returns true as soon as one
    /// tested node lacks the class, so true means at least one target is still unstyled.
    /// </summary>
    internal bool CanApply(string tag, string styleClassName) {
      if (IsHorizontalRuleSelected() || IsLineBreakSelected()) {
        return false;
      }

      if (IsPositioned) {
        Range selectedRange = this.Duplicate();

        IDictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add("class", styleClassName);

        selectedRange.Normalize();
        List<XmlNode> checkedNodes = GetCheckedNodes(selectedRange.StartPosition.Node, selectedRange.EndPosition.Node);
        // Tag plus class mirrors the first branch of ApplyStyle: the nearest matching ancestor,
        // then matching elements among the checked nodes, then under their shared ancestor.
        if (!String.IsNullOrEmpty(styleClassName) && !String.IsNullOrEmpty(tag)) {
          if (checkedNodes.Count == 1) {
            XmlNode checkedNode = XmlNodeHelper.GetParentWithName(checkedNodes[0], new List<string>(new string[] { tag }));
            if (checkedNode != null) {
              if (selectedRange.CheckForStyle(attributes, new List<XmlNode>(new XmlNode[] { checkedNode }))) {
                return true;
              }
            }
          }
          List<XmlNode> checkedChildNodes;
          checkedChildNodes = XmlNodeHelper.GetChildrenWithNames(checkedNodes, new List<string>(new string[] { tag }));
          if (selectedRange.CheckForStyle(attributes, checkedChildNodes)) {
            return true;
          }

          if (checkedChildNodes.Count == 0) {
            XmlNode commonParent = XmlNodeHelper.GetCommonParent(checkedNodes[0], checkedNodes[checkedNodes.Count-1]);
            checkedNodes.Clear();
            checkedNodes.Add(commonParent);
            checkedChildNodes = XmlNodeHelper.GetChildrenWithNames(checkedNodes, new List<string>(new string[] { tag }));
            return selectedRange.CheckForStyle(attributes, checkedChildNodes);
          }
        }
        else if (!String.IsNullOrEmpty(styleClassName)) {
          // Class only: a collapsed caret can take the class when it is not applied there yet;
          // otherwise some leaf node must lack it.
          if (this.IsEmpty)
          {
            return selectedRange.CheckForStyle(attributes) == false;
          }
          return selectedRange.CheckForStyle(attributes, XmlNodeHelper.GetLeaves(checkedNodes));
        }
        else if (!String.IsNullOrEmpty(tag) && _editor.IsParagraphElement(tag)) {
          // A paragraph tag can be applied when some paragraph ancestor lacks the tag or carries a
          // class. The first checked node with no paragraph ancestor decides at once: true only
          // when it lies inside a mixed-content element.
          List<string> pElements    = _editor.GetParagraphElements();
          List<string> mixedContent = _editor.GetElementsWithMixedContent();
          for (int k = 0; k < checkedNodes.Count; k++) {
            XmlNode parentScopeNode = XmlNodeHelper.GetParentWithName(checkedNodes[k], pElements);
            if (parentScopeNode != null) {
              selectedRange.MoveToNode(parentScopeNode);
              if (!selectedRange.CheckForStyle(tag) || parentScopeNode.Attributes["class"] != null) {
                return true;
              }
              continue;
            }

            parentScopeNode = XmlNodeHelper.GetParentWithName(checkedNodes[k], mixedContent);
            return parentScopeNode != null;
          }
        }
      }
      // Unpositioned ranges, tags that are neither paragraph elements nor paired with a class, and
      // every case not accepted above report false.
      return false;
    }
    #endregion

    #region Implementation

    /// <summary>
    /// Text nodes, inline elements and tags accepted by XmlNodeHelper.IsObjectTag all count as
    /// inline content for wrapping.
    /// </summary>
    private bool ContainsOnlyTextOrInline(XmlNode node) {
      return node != null && (XmlNodeHelper.IsTextNode(node)
             || _editor.IsInlineElement(node.Name) || XmlNodeHelper.IsObjectTag(node.Name));
    }

    /// <summary>
    /// Returns the nearest ancestor-or-self whose tag the validator assigns to the style type. The
    /// climb stops at a whitespace node or at a node with no parent, which is not tested, and null
    /// is returned if nothing matched.
    /// </summary>
    private XmlNode FindParentInStyleTypeScope(XmlNode node, C1StyleType styleType) {
      for (; node.NodeType != XmlNodeType.Whitespace && node.ParentNode != null; node = node.ParentNode) {
        if (this._editor.XMLValidator.IsTagOfStyleType(node.Name, (StyleType)styleType))
          return node;
      }
      return null;
    }

    /// <summary>
    /// With an element, its schema category decides. Otherwise the first CSS property in a "style"
    /// attribute that the validator recognizes decides, through the first type it lists; attributes
    /// without such a property give Any.
    /// </summary>
    private C1StyleType GetStyleType(string element, IDictionary<string, string> attributes)
    {
      if (!string.IsNullOrEmpty(element)) {
        return GetStyleTypeByElement(element);
      }
      else {
        foreach (KeyValuePair<string, string> pair in attributes) {
          if (pair.Key == "style") {
            InlineStyleSupport style = new InlineStyleSupport(pair.Value);
            foreach (string att in style.Attributes) {
              StyleAttribute sa = _editor.XMLValidator.GetStyleAttribute(att);
              if (sa != null) {
                return (C1StyleType)sa.Types[0];
              }
            }
          }
        }
        return C1StyleType.Any;
      }
    }

    /// <summary>
    /// The order of tests matters: an inline-level element is Character even if it would also fit a
    /// later category. Elements unknown to the schema give Any.
    /// </summary>
    private C1StyleType GetStyleTypeByElement(string element) {
      Element el = this._editor.XMLValidator.GetSchemaElement(element);

      if (el == null) {
        return C1StyleType.Any;
      }
      else if (el.IsInlineLevelElement()) {
        return C1StyleType.Character;
      }
      else if (el.IsListElement()) {
        return C1StyleType.List;
      }
      else if (el.IsTableElement()) {
        return C1StyleType.Table;
      }
      else if (el.IsParagraphElement() || el.IsBlockContainerElement()) {
        return C1StyleType.Paragraph;
      }
      else {
        return C1StyleType.Any;
      }
    }

    /// <summary>
    /// Walks one boundary's ancestor chain for an entry also in the other's, takes the next entry
    /// of each chain below that shared ancestor (or its first or last child when a chain ends
    /// there), and collects the shared ancestor's children from the first of these through the
    /// last. No shared ancestor yields an empty list.
    /// </summary>
    private static List<XmlNode> GetCheckedNodes(XmlNode firstNode, XmlNode lastNode) {
      List<XmlNode> checkedNodes = new List<XmlNode>();
      if (firstNode == lastNode) {
        checkedNodes.Add(firstNode);
        return checkedNodes;
      }
      List<XmlNode> parents0 = new List<XmlNode>(XmlNodeHelper.GetParents(firstNode));
      List<XmlNode> parents1 = new List<XmlNode>(XmlNodeHelper.GetParents(lastNode));
      XmlNode common = null;
      for (int i = parents0.Count - 1; i >= 0; i--) {
        if (parents1.Contains(parents0[i])) {
          common = parents0[i];
          XmlNode firstChild = i < parents0.Count - 1 ? parents0[i + 1] : common.FirstChild;
          int m = parents1.IndexOf(parents0[i]) + 1;
          XmlNode lastChild = m < parents1.Count ? parents1[m] : common.LastChild;

          // detect checked nodes
          bool isSelected = false;
          for (int j = 0; j < common.ChildNodes.Count; j++) {
            if (common.ChildNodes[j] == firstChild) {
              isSelected = true;
            }
            if (isSelected) {
              checkedNodes.Add(common.ChildNodes[j]);
            }
            if (common.ChildNodes[j] == lastChild) {
              break;
            }
          }
          break;
        }
      }
      return checkedNodes;
    }

    /// <summary>
    /// Climbs from text and inline nodes to the first non-inline ancestor; an inline node with no
    /// parent is returned as it is.
    /// </summary>
    private XmlNode GetPreviousAnchorNode(XmlNode n) {
      XmlNode n1 = n;
      while (XmlNodeHelper.IsTextNode(n1) || (_editor.IsInlineElement(n1.Name) && n1.ParentNode != null)) {
        n1 = n1.ParentNode;
      }
      return n1;
    }

    /// <summary>
    /// Applies one casing rule to a character; isSpaceBefore carries word or sentence state from
    /// one character to the next.
    /// </summary>
    private char FormatChar(char ch, CharCasing casing, ref bool isSpaceBefore, CultureInfo culture) {
      char res;

      switch (casing) {
        case CharCasing.LowerCase:
          return Char.ToLower(ch, culture);
        case CharCasing.UpperCase:
          return Char.ToUpper(ch, culture);
        case CharCasing.SentenceCase:
          // SentenceCase raises a letter only after . ! or ? since the last letter or digit;
          // spaces and other symbols leave the state alone, so "hi. yo" becomes "Hi. Yo" and "a B"
          // becomes "A b".
          res = isSpaceBefore ? Char.ToUpper(ch, culture) : Char.ToLower(ch, culture);
          if(res == '.' || res == '!' || res == '?') {
            isSpaceBefore = true;
          }
          else if(Char.IsLetterOrDigit(res)) {
            isSpaceBefore = false;
          }
          return res;
        case CharCasing.CapitalizeWords:
          // CapitalizeWords raises the character after any whitespace and lowers the rest, so
          // "hELLO wORLD" becomes "Hello World".
          res = isSpaceBefore ? Char.ToUpper(ch, culture) : Char.ToLower(ch, culture);
          isSpaceBefore = Char.IsWhiteSpace(res);
          return res;
        case CharCasing.ToggleCase:
          // ToggleCase tests for lower case without the culture but converts with it.
          return Char.IsLower(ch) ? Char.ToUpper(ch, culture) : Char.ToLower(ch, culture);
        default:
          return ch;
      }
    }

    /// <summary>
    /// Moves this range onto each node in turn and returns true as soon as one node does not
    /// already carry all the attributes; the range is left around the last node tested, and an
    /// empty list returns false.
    /// </summary>
    private bool CheckForStyle(IDictionary<string, string> attributes, List<XmlNode> checkedNodes) {
      for (int i = 0; i < checkedNodes.Count; i++) {
        this.MoveToNode(checkedNodes[i]);
        if (CheckForStyle(attributes) == false) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// True when exactly one node lies between the boundaries and it is an hr, compared ignoring
    /// case.
    /// </summary>
    internal bool IsHorizontalRuleSelected() {
      return this.StartPosition.RightNode != null
        && this.StartPosition.RightNode == this.EndPosition.LeftNode
        && String.Compare(this.StartPosition.RightNode.Name, "hr", true) == 0;
    }

    /// <summary>
    /// Same test as IsHorizontalRuleSelected, for a br element.
    /// </summary>
    internal bool IsLineBreakSelected() {
      return this.StartPosition.RightNode != null
        && this.StartPosition.RightNode == this.EndPosition.LeftNode
        && String.Compare(this.StartPosition.RightNode.Name, "br", true) == 0;
    }
    #endregion

    #endregion ** internal methods

    #region ** Public properties

    /// <summary>
    /// Gets the start text position of this range.
    /// </summary>
    public C1TextPointer StartPosition {
      // Returns the live pointer, so moving it moves this range's start, as Trim does.
      get { return this._start; }
    }

    /// <summary>
    /// Gets the end text position of this range.
    /// </summary>
    public C1TextPointer EndPosition {
      get { return this._end; }
    }

    /// <summary>
    /// Gets a <b>Boolean</b> value indicating whether the range is empty.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        // The pointers' == operator compares positions; when the two describe a spot inside one
        // node differently, equal text offsets or equal neighbours still count as empty.
        bool rangeIsEmpty = _start == _end;
        if (!rangeIsEmpty && _start.Node == _end.Node)
        {
          bool isTextNode = XmlNodeHelper.IsTextNode(_start.Node);
          rangeIsEmpty = isTextNode && _start.Offset == _end.Offset || !isTextNode && _start.LeftNode == _end.LeftNode && _start.RightNode == _end.RightNode;
        }
        return rangeIsEmpty;
      }
    }

    /// <summary>
    /// Gets a <b>Boolean</b> value indicating whether the range is correctly positioned.
    /// </summary>
    public bool IsPositioned {
      // Both pointers must exist and be positioned; most editing members return early or throw
      // when this is false.
      get {
        return this._start != null && this._start.IsPositioned &&
          this._end != null && this._end.IsPositioned;
      }
    }

    /// <summary>
    /// Gets an element or a text node whose complete text content is included in the 
    /// current range. If the current range contains only a part of text in the text node,
    /// this property returns <b>null</b> value.
    /// </summary>
    public XmlNode SelectedNode
    {
      get
      {
        // A node is selected only when both boundaries share a container and exactly one node lies
        // between them; a fully covered text node is returned itself, for example offsets 0 to 5
        // in "Hello".
        if (_start.Node != _end.Node)
        {
          return null;
        }
        if (_start.RightNode != _end.LeftNode)
        {
          return null;
        }
        if (XmlNodeHelper.IsTextNode(this.CurrentScope) && _start.Offset == 0 && _end.Offset == this.CurrentScope.Value.Length)
        {
          return CurrentScope;
        }
        return _start.RightNode;
      }
    }

    /// <summary>
    /// Gets the node that can completely contains the current range.
    /// Returns <b>null</b> if the current range is incorrectly positioned.
    /// </summary>
    public XmlNode CurrentScope
    {
      get {
        XmlNode n = null;
        if (this.IsPositioned) {
          // A collapsed range or one inside a single node uses that node; otherwise the nearest
          // common ancestor of the two containers.
          if(this.IsEmpty || _start.Node == _end.Node) {
            n = _start.Node;
          }
          else {
            n = XmlNodeHelper.GetCommonParent(_start.Node, _end.Node);
          }
        }
        return n;
      }
    }

    /// <summary>
    /// Gets or sets the text for the <see cref="Range"/>.
    /// <para>If the <see cref="Range"/> is incorrectly positioned, returns <b>null</b>.</para>
    /// <para>Returns <see cref="string.Empty"/> if the current range is empty.</para>
    /// <para>During replacement some of original nodes can be preserved and
    /// some of the are replaced by the new ones. It depends on the incoming
    /// content and nodes' place in the document.</para>
    /// <para>Starts the transaction internally.</para>
    /// </summary>
    public string Text
    {
      get
      {
        // An unpositioned range gives null rather than an empty string.
        if (!this.IsPositioned)
        {
          return null;
        }
        string text = this.GetRangeText();
        return text;
      }
      set
      {
        // Setting text on an unpositioned range is silently ignored.
        if (this.IsPositioned)
        {
          this.SetRangeText(value);
        }
      }
    }

    /// <summary>
    /// Gets or sets the HTML text for the <see cref="Range"/>.
    /// <para>If the <see cref="Range"/> is incorrectly positioned, returns <b>null</b>.</para>
    /// <para>If the current range is empty, returns the current opening and closing tag for the
    /// range</para>
    /// <para>During replacement some of original nodes can be preserved and
    /// some of the are replaced by the new ones. It depends on the incoming
    /// content and nodes' place in the document.</para>
    /// <para>Starts the transaction internally.</para>
    /// </summary>
    public string HtmlText
    {
      get
      {
        if (!this.IsPositioned)
        {
          return null;
        }
        // Serializes the covered content through GetXmlString.
        return this.GetXmlString();
      }
      set
      {
        if (this.IsPositioned)
        {
          // Converts and parses the markup, then replaces the covered content; the success flag
          // from SetXmlString is dropped.
          this.SetXmlString(value);
        }
      }
    }

    #endregion ** Public properties 

    #region ** Internal constructors

    /// <summary>
    /// Creates a new instance of the <see cref="Range"/> object.
    /// </summary>
    /// <param name="editor">The editor that will be posessing the object.</param>
    /// <exception cref="ArgumentNullException">Thrown when the <b>editor</b> parameter is <b>null</b>.</exception>
    internal Range(NormeRel editor) {
      // Throws on a null editor; the pointers stay null until a Move method positions them.
      if (editor == null)
        throw new ArgumentNullException("editor");

      this._editor = editor;
      this._document = this._editor.Document;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Range"/> object using the specified editor and text 
    /// position objects.
    /// </summary>
    /// <param name="editor">The editor that will be posessing the object.</param>
    /// <param name="startPosition">The starting position of this <see cref="Range"/>.</param>
    /// <param name="endPosition">The ending position of this <see cref="Range"/>.</param>
    /// <exception cref="ArgumentNullException">Thrown when either the <b>editor</b>, 
    /// <b>startPosition</b>, or <b>endPosition</b> parameters are <b>null</b>.</exception>
    /// <exception cref="ArgumentException">Thrown when the <b>startPosition</b> and
    /// <b>endPosition</b> are in two different document instances.</exception>
    internal Range(NormeRel editor, C1TextPointer startPosition, C1TextPointer endPosition)
      : this(editor) {
      if (startPosition == null)
        throw new ArgumentNullException("startPosition");
      if (endPosition == null)
        throw new ArgumentNullException("endPosition");
      // The same-document check runs only when both pointers are positioned; otherwise the
      // editor's document is kept. A pointer whose container is the document itself is handled
      // because XmlDocument.OwnerDocument is null.
      if (startPosition.IsPositioned && endPosition.IsPositioned) {
        XmlDocument d0 = startPosition.Node.NodeType != XmlNodeType.Document 
          ? startPosition.Node.OwnerDocument : startPosition.Node as XmlDocument;
        XmlDocument d1 = endPosition.Node.NodeType != XmlNodeType.Document 
          ? endPosition.Node.OwnerDocument : endPosition.Node as XmlDocument ;
        if (d0 != d1)
          throw new ArgumentException();
        this._document = d0;
      }
      // Both pointers are passed through new C1TextPointer instances, so this range holds objects
      // distinct from the caller's arguments and from each other.
      this._start = new C1TextPointer(editor, startPosition);
      this._end = new C1TextPointer(editor, endPosition);
    }

    /// <summary>
    /// Moving a text range built from the selection back by int.MaxValue characters runs it to the
    /// document start; move returns the negative count actually moved, so negating it gives the
    /// selection start as a character offset. A control selection reports 0.
    /// </summary>
    internal static int GetSelectionStart(IHTMLDocument2 htmlDocument) {
      object objCurrent = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();

      if (objCurrent is IHTMLTxtRange) {
        IHTMLTxtRange rngCurrent;
        rngCurrent = objCurrent as IHTMLTxtRange;
        if (rngCurrent == null)
          return 0;

        // moving into text range (not editable field e.g. TextBox)
        return -rngCurrent.move("character", -System.Int32.MaxValue);
      }
      else
        return 0;
    }

    /// <summary>
    /// The range start is pulled to the document start and then advanced by value characters before
    /// select, so the selection begins at that offset while its end stays where it was.
    /// </summary>
    internal static void SetSelectionStart(IHTMLDocument2 htmlDocument, int value) {
      object objCurrent = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();

      if (objCurrent is IHTMLTxtRange) {
        IHTMLTxtRange rngCurrent;
        rngCurrent = objCurrent as IHTMLTxtRange;
        if (rngCurrent != null) {
          // moving into text range (not editable field e.g. TextBox)
          rngCurrent.moveStart("character", -System.Int32.MaxValue);
          rngCurrent.moveStart("character", value);

          rngCurrent.select();
        }
      }
    }

    /// <summary>
    /// Collapsing to the start and moving the end forward by value characters keeps the current
    /// start and gives the selection that many characters.
    /// </summary>
    internal static void SetSelectionLength(IHTMLDocument2 htmlDocument, int value) {
      object objCurrent = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();

      if (objCurrent is IHTMLTxtRange) {
        IHTMLTxtRange rngCurrent;
        rngCurrent = objCurrent as IHTMLTxtRange;
        if (rngCurrent != null) {
          // moving into text range (not editable field e.g. TextBox)
          rngCurrent.collapse(true);
          rngCurrent.moveEnd("character", value);

          rngCurrent.select();
        }
      }
    }
    /// <summary>
    /// Sets start and length in one call through Common.SetSelection.
    /// </summary>
    internal static void SetSelectionStartLength(IHTMLDocument2 htmlDocument, int start, int length) {
      Common.SetSelection(htmlDocument, start, length);
    }

    /// <summary>
    /// Gets an XML range from the HTML selection.
    /// </summary>
    /// <param name="editor"></param>
    /// <param name="htmlDocument"></param>
    /// <param name="xmlDocument"></param>
    /// <returns></returns>
    internal static Range GetSelectionRangeFromHtmlDocument(NormeRel editor, IHTMLDocument2 htmlDocument, XmlDocument xmlDocument) {
      // get HTML selection
      bool success;
      C1TextPointer stp = null; C1TextPointer enp = null;

      // A control range means whole elements, such as images, are selected; a text range means a
      // caret or a text selection.
      object currentRange = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();

      if (currentRange is IHTMLControlRange) {
        IHTMLControlRange crg = currentRange as IHTMLControlRange;

        int length = crg.Length;

        // The first and last selected controls bound the range; with a single control, the same
        // element supplies both ends.
        IHTMLElement controlToCheckFirst = crg.Item(0);

        IHTMLElement controlToCheckLast = crg.Item(length - 1);

        // Only the control range is released here; the two elements are still needed and are
        // released after mapping.
        Common.ReleaseComObject(crg);
        XmlNode n;
        XmlElement element;
        // Each HTML element is mapped to its XML element; if either mapping fails, the call
        // returns null.
        success = Common.TryGetXmlElement(xmlDocument, out element, controlToCheckFirst);
        if (!success) {
          return null;
        }
        else {
          n = element;
        }

        // Places the start in the element's parent just before it; with no previous sibling the
        // parent itself stands as left neighbour, the same edge convention MoveToNode uses.
        stp = new C1TextPointer(editor, n.ParentNode, 0, n.PreviousSibling != null ? n.PreviousSibling : n.ParentNode, n);
        if (controlToCheckFirst != controlToCheckLast) {
          success = Common.TryGetXmlElement(xmlDocument, out element, controlToCheckLast);
          if (!success) {
            return null;
          }
          else {
            n = element;
          }
        }
        // The end goes in the parent just after the last element, with the parent as right
        // neighbour when nothing follows it.
        enp = new C1TextPointer(editor, n.ParentNode, 0, n, n.NextSibling != null ? n.NextSibling : n.ParentNode);

        Common.ReleaseComObject(controlToCheckFirst);
        Common.ReleaseComObject(controlToCheckLast);
      }
      else if (currentRange is IHTMLTxtRange) {
        IHTMLTxtRange txtr = currentRange as IHTMLTxtRange;
        // Markup services turn the text range into two markup pointers, which
        // C1TextPointer.GetXmlMarkupPointer translates into XML positions.
        IMarkupServices ms = htmlDocument as IMarkupServices;

        IMarkupPointer m0;
        ms.CreateMarkupPointer(out m0);
        IMarkupPointer m1;
        ms.CreateMarkupPointer(out m1);
        ms.MovePointersToRange(txtr, m0, m1);
        Common.ReleaseComObject(txtr);

        stp = C1TextPointer.GetXmlMarkupPointer(editor, m0, xmlDocument);
        bool m0eqM1;
        m0.IsEqualTo(m1, out m0eqM1);
        // For a collapsed HTML selection the end is built from the start pointer rather than by
        // translating the second markup pointer.
        if (m0eqM1) {
          enp = new C1TextPointer(editor, stp);
        }
        else {
          enp = C1TextPointer.GetXmlMarkupPointer(editor, m1, xmlDocument);
        }

        Common.ReleaseComObject(m0);
        Common.ReleaseComObject(m1);
      }
      // == compares positions; when two separate pointer objects compare equal, the end is moved
      // onto the start.
      if (stp == enp && !ReferenceEquals(stp, enp)) {
        enp.MoveTo(stp);
      }

      // Null is returned when either end could not be translated.
      return (stp != null && enp != null) ? (new Range(editor, stp, enp)) : null;
    }

    /// <summary>
    /// Gets an XML range from the Display Pointer in the HTML document.
    /// </summary>
    internal static Range GetSelectionRangeFromHtmlDocumentByDisplayPointer(NormeRel editor, IHTMLDocument2 htmlDocument, XmlDocument xmlDocument) {
      // Builds a collapsed range at the caret: a markup pointer is moved to the caret and
      // translated, and null is returned when translation fails.
      IMarkupServices ms = htmlDocument as IMarkupServices;
      IDisplayServices ds = htmlDocument as IDisplayServices;
      IHTMLCaret c = null;
      ds.GetCaret(out c);
      IMarkupPointer m;
      ms.CreateMarkupPointer(out m);
      c.MoveMarkupPointerToCaret(m);
      C1TextPointer stp = C1TextPointer.GetXmlMarkupPointer(editor, m, xmlDocument);
      Common.ReleaseComObject(m);
      Common.ReleaseComObject(c);

      return (stp != null) ? (new Range(editor, stp, stp)) : null;
    }

    #endregion ** Internal constructors

    #region ** Public methods

    /// <summary>
    /// Moves the start and end text positions of the object to the boundaries of the
    /// specified <b>node</b>. The specified node must belong to the editor's document.
    /// This method cannot be used to move the range to the positions outside body element.
    /// </summary>
    /// <param name="node">The node of the underlying XML document to move to.</param>
    /// <exception cref="ArgumentNullException">Thrown when the <b>node</b> parameter is <b>null</b>.</exception>
    /// <exception cref="ArgumentException">Thrown when the specified node is attribute node or
    /// does not belong to this editor's document.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when trying to move the range to the position
    /// outside body element.</exception>
    public void MoveToNode(XmlNode node) {
      if (node == null)
        throw new ArgumentNullException("node");

      // Detached nodes and the document node have no parent and are rejected, as are nodes of
      // another document and nodes outside body.
      if (node.ParentNode == null)
        throw new ArgumentException();

      if ((node as XmlDocument ?? node.OwnerDocument) != this._document)
        throw new ArgumentException();

      if (XmlNodeHelper.GetParentWithName(node, new List<string>(new string[] { "body" })) == null) {
        throw new ArgumentOutOfRangeException();
      }

      // The old pointers are invalidated before new ones replace them.
      this.Invalidate();
      // For body the range covers its contents rather than the element, since positions outside
      // body are not allowed: the start sits before the first child and the end after the last.
      if (String.Equals(node.Name, "body", StringComparison.OrdinalIgnoreCase)) {
        this._start = new C1TextPointer(this._editor, node, 0, node, node.FirstChild);
        this._end = new C1TextPointer(this._editor, node, 0, node.LastChild, node);
      }
      else {
        // Otherwise the boundaries sit in the parent just before and after the node, with the
        // parent itself as neighbour when the node is a first or last child.
        this._start = new C1TextPointer(this._editor, node.ParentNode, 0,
                   node.PreviousSibling != null ? node.PreviousSibling : node.ParentNode, node);
        this._end = new C1TextPointer(this._editor, node.ParentNode, 0, node,
                   node.NextSibling != null ? node.NextSibling : node.ParentNode);
      }
    }

    /// <summary>
    /// Moves the start and end text positions of the object to the boundaries of the
    /// content of specified <b>node</b>. The specified node must belong to the editor's document.
    /// </summary>
    /// <param name="node">The node of the underlying XML document whose content is treated 
    /// as the target.</param>
    /// <exception cref="ArgumentNullException">Thrown when the <b>node</b> parameter is <b>null</b>.</exception>
    /// <exception cref="ArgumentException">Thrown when the specified node is attribute node or
    /// does not belong to this editor's document.</exception>
    public void MoveToNodeText(XmlNode node) {
      if (node == null)
        throw new ArgumentNullException("node");

      if (node.ParentNode == null)
        throw new ArgumentException();

      if ((node as XmlDocument ?? node.OwnerDocument) != this._document)
        throw new ArgumentException();

      this.Invalidate();

      // Descends through single-child chains first, so "<p><b>Hello</b></p>" puts the start at
      // offset 0 and the end at offset 5 of "Hello". Unlike MoveToNode, there is no check that the
      // node lies inside body.
      while (node.ChildNodes.Count == 1) {
        node = node.FirstChild;
      }

      XmlNode firstChild = node.FirstChild;
      bool isFirstText = (firstChild != null && XmlNodeHelper.IsTextNode(firstChild));
      XmlNode lastChild = node.LastChild;
      bool isLastText = (lastChild != null && XmlNodeHelper.IsTextNode(lastChild));
      // A text edge gets a pointer inside that text node with no neighbours; an element edge gets
      // a pointer in the element using the edge convention, or with the element as container and
      // both neighbours when it has no children.
      _start = new C1TextPointer(_editor, isFirstText ? firstChild : node, 0,
        isFirstText ? null : node,
        isFirstText ? null : firstChild != null ? firstChild : node);
      _end = new C1TextPointer(_editor, isLastText ? lastChild : node,
        isLastText ? lastChild.Value.Length : 0,
        isLastText ? null : lastChild != null ? lastChild : node,
        isLastText ? null : node);
    }

    /// <summary>
    /// Moves the start text position of the object by a specified direction and number
    /// of units.
    /// </summary>
    /// <param name="moveUnitAction">One of the values from <see cref="MoveUnit"/> 
    /// enum.</param>
    /// <param name="count">The number of units to create a move (positive or negative).</param>
    public void MoveStart(MoveUnit moveUnitAction, int count) {
      if (this._start.IsPositioned) {
        // When start and end are one shared object, start is first replaced by a new pointer built
        // from the end, so moving it does not drag the end along.
        if (ReferenceEquals(this._start, this._end)) {
          this._start = new C1TextPointer(this._editor, this._end);
        }
        // A negative count moves backwards.
        this._start.Move(moveUnitAction, count);
      }
    }

    /// <summary>
    /// Moves the end text position of the object by a specified direction and number of units.
    /// </summary>
    /// <param name="moveUnitAction">One of the values from <see cref="MoveUnit"/> 
    /// enum.</param>
    /// <param name="count">The number of units to create a move (positive or negative).</param>
    public void MoveEnd(MoveUnit moveUnitAction, int count) {
      if (this._end.IsPositioned) {
        // Mirror of MoveStart for the end pointer.
        if (ReferenceEquals(this._start, this._end)) {
          this._end = new C1TextPointer(this._editor, this._start);
        }
        this._end.Move(moveUnitAction, count);
      }
    }

    /// <summary>
    /// Collapses the range to either its starting position or ending position.
    /// </summary>
    /// <param name="toStartPosition"><b>true</b> to collapse the range to its starting 
    /// position. <b>false</b> to collapse the range to its ending position.</param>
    public void Collapse(bool toStartPosition) {
      if (this.IsPositioned) {
        if (toStartPosition) {
          // Collapsing moves one pointer onto the other; the two objects stay distinct.
          this._end.MoveTo(this._start);
        }
        else {
          this._start.MoveTo(this._end);
        }
      }
    }

    /// <summary>
    /// Requires a positioned range. Climbs from the current scope to the first element, or to the
    /// first block element when toBlockElementOnly is set, stopping at body, then covers that whole
    /// element; a scope inside text thus grows to its parent element.
    /// </summary>
    internal void ExtendToEnclosingElement(bool toBlockElementOnly) {
      if (!IsPositioned) {
        throw new InvalidOperationException();
      }
      XmlNode n = CurrentScope;
      XmlElement bodyElement = XmlNodeHelper.GetBodyElement(_document);
      while (n != bodyElement &&
        !(n.NodeType == XmlNodeType.Element && (!toBlockElementOnly || _editor.BlockXHTMLElements.Contains(n.Name)))) {
        n = n.ParentNode;
      }
      MoveToNode(n);
    }

    /// <summary>
    /// Normalizes the Range. This should be a rare occurence that you should need to call.
    /// This method adjust the start and end boundaries in case they are not text nodes.
    /// Normalization occurs towards the outter most closing XHTML element i.e., if text
    /// surrounded by <b>&lt;p&gt;</b> tag, then if one of the boundaries is on the
    /// tag itself instead of the tags' content then normalization would becomes the boundary
    /// to be the tags' content
    /// </summary>
    public void Normalize() {
      if (_start != _end) {
        /* Case 1: two boundaries are not equal.
         * <p>Text Hell|o W|orld</p> after normalization we
         * would want <p>|Text Hello W|orld</p>
         * Approach is: Normalize start boundary to the right, then second boundary to the left.
         */
        _start.NormalizeToRight(true);
        // The end normalizes leftwards after the start normalizes rightwards; if they cross, as
        // when only tags lie between them, the end moves onto the start and the range collapses.
        _end.NormalizeToLeft(true);
        if (_start.IsRightTo(_end)) {
          _end.MoveTo(_start);
        }
      }
      else {
        /* Case 2: two boundaries are equal.
         * Approach is: If normalizing left then normalize to the right and vice versa
         */
        C1TextPointer tmp = new C1TextPointer(_editor, _start);
        // A new pointer built from the start tests both directions, and the caret moves only if
        // the normalized spot lies in the same subtree as the original container; otherwise it
        // stays where it was.
        tmp.NormalizeToRight(true);
        bool normalized = false;
        if (XmlNodeHelper.AreNodesInParentChildRelationship(_start.Node, tmp.Node)) {
          normalized = true;
        }
        else {
          tmp.MoveTo(_start);
          tmp.NormalizeToLeft(true);
          if (XmlNodeHelper.AreNodesInParentChildRelationship(_start.Node, tmp.Node)) {
            normalized = true;
          }
        }
        if (normalized) {
          _start.MoveTo(tmp);
          _end.MoveTo(_start);
        }
      }
    }

    /// <summary>
    /// Creates a duplicate of this <see cref="Range"/>.
    /// </summary>
    /// <returns>The duplicate <see cref="Range"/> copy of this object.</returns>
    public Range Duplicate() {
      // The constructor gives the duplicate its own pointer objects, so it can be moved without
      // moving this range.
      Range r = new Range(this._editor, this.StartPosition, this.EndPosition);
      return r;
    }

    /// <summary>
    /// Activates an editor object in the browser and scrolls to the location of the current selection.
    /// If no editor is activated, an error occurs.
    /// </summary>
    public void Select() {
      if (this.IsPositioned) {
        // Only a positioned range is selected in the editor.
        this._editor.SelectRange(this);
      }
    }

    /// <summary>
    /// Inserts the XML element at this current range. The inserted element becomes a part of the underlying
    /// XML document.
    /// </summary>
    /// <param name="element">The element to be inserted.</param>
    /// <exception cref="ArgumentNullException">Thrown when the <b>element</b> parameter is <b>null</b>.</exception>
    /// <exception cref="InvalidOperationException">Thrown when the specified element does not belong to this
    /// instance editor.</exception>
    public void InsertXmlElement(XmlElement element) {
      if (element == null) {
        throw new System.ArgumentNullException("element");
      }
      if (!this.IsPositioned) {
        throw new InvalidOperationException();
      }
      // The element must come from this range's document; it need not be attached yet.
      if (element.OwnerDocument != this._document) {
        throw new InvalidOperationException();
      }
      // Replaces the covered content with the element, inside a transaction of its own or the
      // caller's.
      this.InnerSetXmlNode(element);
    }

    #region Apply Formatting

    /// <summary>
    /// Applies the style to the range, so that the style becomes the part of the
    /// underlying XML.
    /// </summary>
    /// <param name="element">Element name to apply.</param>
    public void ApplyStyle(string element) {
      // Element only, with the style type inferred from the element.
      this.ApplyStyle(element, null, C1StyleType.Any);
    }

    /// <summary>
    /// Applies the style with single attribute to the range of text or embedded objects.
    /// </summary>
    /// <param name="name">The attribute name to be added.</param>
    /// <param name="value">The attribute value to be added.</param>
    public void ApplyStyle(string name, string value) {
      // Single attribute; the style type is inferred from a "style" value, or Any without one.
      Dictionary<string, string> attributes = new Dictionary<string, string>();
      attributes.Add(name, value);
      this.ApplyStyle(null, attributes, C1StyleType.Any);
    }

    /// <summary>
    /// Applies the CSS style to the range.
    /// </summary>
    /// <param name="name">The CSS style name to be added.</param>
    /// <param name="value">The CSS style value to be added.</param>
    public void ApplyInlineStyle(string name, string value) {
      ApplyInlineStyle(name, value, C1StyleType.Any);
    }

    /// <summary>
    /// Applies the CSS style to the range.
    /// </summary>
    /// <param name="name">The CSS style name to be added.</param>
    /// <param name="value">The CSS style value to be added.</param>
    /// <param name="type">Type of element we are targeting.</param>
    public void ApplyInlineStyle(string name, string value, C1StyleType type) {
      Dictionary<string, string> attributes = new Dictionary<string, string>();
      // Builds a "name:value" style string, so ("color", "red") is applied as style="color:red".
      attributes.Add("style", name + ":" + value);
      this.ApplyStyle(null, attributes, type);
    }

    /// <summary>
    /// Applies the style using the specified behaviour to validate the content.
    /// </summary>
    /// <param name="element">A string that represents the element name to apply.</param>
    /// <param name="attributes">A dictionary that contains a pair of attribute names and values.</param>
    /// <param name="behaviour">An instance of the <see cref="IApplyStyleBehaviour"/> class.</param>
    /// <seealso cref="IApplyStyleBehaviour"/>
    /// <seealso cref="ApplyStyleAction"/>
    public void ApplyStyle(string element, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour) {
      bool isOps = false;
      bool alreadyInTransaction = _editor.HasOpenTransaction();
      try {
        if (!alreadyInTransaction) {
          _editor.BeginTransaction(StringResources.sTransactionApplyStyle);
        }

        // Elements listed in EmptyXHTMLElements cannot wrap content and are skipped. Inline
        // elements use a non-itinerary pass that splits text at the boundaries; other elements use
        // an itinerary pass over whole block-level nodes.
        if (!string.IsNullOrEmpty(element) && !_editor.EmptyXHTMLElements.Contains(element)) {
          if (_editor.IsInlineElement(element)) {
            this.ProcessAdjacentNodes(element, false, behaviour, new ProcessAdjacentNodesDelegate<string>(this.ApplyInlineElement<string>));
          }
          else {
            this.ProcessAdjacentNodes(element, true, behaviour, new ProcessAdjacentNodesDelegate<string>(this.ApplyBlockElement<string>));
          }
        }
        // Attributes are applied afterwards, as a separate pass in the same transaction.
        if (attributes != null && attributes.Count > 0) {
          ApplyAttributes(attributes, behaviour);
        }
        // Set only after all steps finish; an exception leaves it false, so a transaction opened
        // here is rolled back, and the exception still reaches the caller.
        isOps = true;
      }
      finally {
        if (!alreadyInTransaction) {
          if (isOps)
            _editor.CommitTransaction();
          else
            _editor.RollbackTransaction();
        }
      }
    }
    #endregion

    #region Checking Style

    /// <summary>
    /// Checks if the element with a given name applied to the range.
    /// </summary>
    /// <param name="elementName">The element name.</param>
    /// <returns><b>By true</b> if the element is applied.</returns>
    public bool CheckForStyle(string elementName) {
      // Matches elements by name, trimmed and ignoring case; true only when matching elements
      // cover the whole range.
      return this.CheckForStyle<string>(elementName, new StyleCheckingConditionDelegate<string>(CheckForStyle), null);
    }

    /// <summary>
    /// Checks if the set of attributes with corresponding values applied
    /// to any element within the range.
    /// </summary>
    /// <param name="attributes">The collection of attribute name and
    /// correspond value pairs.</param>
    /// <returns><b>By true</b> if any attribute and value from the specified
    /// dictionary is applied to any element within the range.</returns>
    public bool CheckForStyle(IDictionary<string, string> attributes) {
      // A node matches only when it holds every key of the dictionary; for "style" one matching
      // CSS property is enough, and a null value only requires the attribute to exist.
      return this.CheckForStyle<IDictionary<string, string>>(attributes, new StyleCheckingConditionDelegate<IDictionary<string, string>>(CheckForStyle), null);
    }

    /// <summary>
    /// Checks if the style is applied to the range.
    /// </summary>
    /// <param name="behaviour">An instance of a class that implements
    /// <see cref="ICheckForStyleBehaviour"/> interface.</param>
    /// <returns><b>By true</b> if the style is applied to the range.</returns>
    public bool CheckForStyle(ICheckForStyleBehaviour behaviour) {
      // Runs with the coverage shortcut on.
      return CheckForStyle(behaviour, true);
    }

    /// <summary>
    /// Checks for style, optionally checking all nodes without optimizations.
    /// </summary>
    /// <param name="behaviour"></param>
    /// <param name="optimize"></param>
    public bool CheckForStyle(ICheckForStyleBehaviour behaviour, bool optimize) {
      // Type.Missing fills the style argument and the condition is null: the behaviour decides
      // every node, and because the style is not a string, no schema bound is checked while
      // climbing ancestors.
      return CheckForStyle<object>(Type.Missing, null, behaviour, optimize);
    }

    /// <summary>
    /// Checks if the specified style applied to the range
    /// </summary>
    /// <param name="name">The name of the style to be checked.</param>
    /// <returns><b>By true</b> if the style is applied.</returns>
    public bool CheckForInlineStyle(string name) {
      // A null value builds "name:" with nothing after the colon; a property whose checked value
      // is empty matches whenever the element carries that property at all.
      return this.CheckForInlineStyle(name, null);
    }

    /// <summary>
    /// Checks if the specified style with the specified value applied to the range.
    /// </summary>
    /// <param name="name">The name of the style to be checked.</param>
    /// <param name="value">The name of the style value.</param>
    /// <returns><b>By true</b> if the style is applied.</returns>
    public bool CheckForInlineStyle(string name, string value) {
      Dictionary<string, string> attributes = new Dictionary<string, string>();
      attributes.Add("style", name + ":" + value);
      return CheckForStyle(attributes);
    }
    #endregion

    #region Removing Style

    /// <summary>
    /// Unapplies the element from the range.
    /// In mixed selection case the fragmentraion applies.
    /// </summary>
    /// <param name="elementName">The name of the element to be removed.</param>
    public void RemoveStyle(string elementName) {
      this.RemoveStyle(elementName, null);
    }

    /// <summary>
    /// Unapplies the element from the range according to the specified behaviour.
    /// </summary>
    /// <param name="elementName">The name of the attribute to be removed.</param>
    /// <param name="behaviour">An instance of the <see cref="IApplyStyleBehaviour"/>
    /// interface.</param>
    public void RemoveStyle(string elementName, IApplyStyleBehaviour behaviour) {
      // Non-inline elements are removed in an itinerary pass over whole block-level nodes; inline
      // elements are removed after splitting text at the boundaries.
      this.ProcessAdjacentNodes(elementName, !_editor.IsInlineElement(elementName), behaviour);
    }

    /// <summary>
    /// Removes the attributes with specified values from the range.
    /// Element's names themselves are not subject to be changed.
    /// </summary>
    /// <param name="attributes">Dictionary of attributes to unapply from the range.
    /// Key contains attribute name and value contains value for the attribute that has
    /// to be unapplied.</param>
    public void RemoveStyle(IDictionary<string, string> attributes) {
      this.RemoveStyle(attributes, null);
    }

    /// <summary>
    /// Removes the attributes with specified values from the range.
    /// </summary>
    /// <param name="attributes">Dictionary of attributes to unapply from the range.
    /// Key contains attribute name and value contains value for the attribute that has
    /// to be unapplied.</param>
    /// <param name="behaviour">An instance of the <see cref="IApplyStyleBehaviour"/>
    /// interface.</param>
    public void RemoveStyle(IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour) {

      // Itinerary is switched on when the style string holds a recognized property none of whose
      // types has bit 1 set, so such properties come off block-level ancestors rather than split
      // text.
      bool isValidate = false;

      foreach (KeyValuePair<string, string> pair in attributes) {
        if (pair.Key == "style") {
          InlineStyleSupport styles = new InlineStyleSupport(pair.Value);
          foreach (string att in styles.Attributes) {
            StyleAttribute sa = _editor.XMLValidator.GetStyleAttribute(att);
            if (sa != null) {
              bool isStyle = false;
              foreach (StyleType type in sa.Types) {
                if ((((int)type) & 1) > 0) {
                  isStyle = true;
                  break;
                }
              }
              if (!isStyle) {
                isValidate = true;
                break;
              }
            }
          }
        }
      }
      
      // Removal runs inside a transaction of its own or the caller's.
      ProcessAdjacentNodes(attributes, isValidate, behaviour);
    }

    /// <summary>
    /// Removes CSS style from the range.
    /// </summary>
    /// <param name="name">The name of the style to be removed.</param>
    public void RemoveInlineStyle(string name) {
      this.RemoveInlineStyle(name, null);
    }

    /// <summary>
    /// Removes CSS style with the specified value from the range.
    /// </summary>
    /// <param name="name">The name of the style to be removed.</param>
    /// <param name="value">The name of the style value.</param>
    public void RemoveInlineStyle(string name, string value) {
      Dictionary<string, string> attributes = new Dictionary<string, string>();
      attributes.Add("style", name + ":" + value);
      this.RemoveStyle(attributes);
    }
    #endregion

    /// <summary>
    /// Moves the boundaries of the range so that leading and trailing white space is excluded.
    /// </summary>
    public void Trim() {
      // Each step tries the start one character further; it stops if that would pass the end, or
      // if the text did not change, as when the move only crossed a tag. For " ab " the start
      // moves once and the end once, leaving "ab".
      string text = Text;
      C1TextPointer pointer = new C1TextPointer(_editor, _start);
      while (text.TrimStart() != text) {
        pointer.Move(MoveUnit.Character, 1);
        if (!(pointer <= EndPosition)) {
          break;
        }
        StartPosition.MoveTo(pointer);
        if (text == Text) {
          break;
        }
        text = Text;
      }

      pointer.MoveTo(EndPosition);
      // A range whose text ends in "\n" keeps its end, so a trailing block break is not trimmed
      // away.
      while (text.TrimEnd() != text && !text.EndsWith("\n")) {
        pointer.Move(MoveUnit.Character, -1);
        if (!(StartPosition <= pointer)) {
          break;
        }
        EndPosition.MoveTo(pointer);
        if (text == Text) {
          break;
        }
        text = Text;
      }
    }

    #endregion ** Public methods

    #region ** Internal methods

    /// <summary>
    /// Gets all XML nodes out of this Range object.
    /// </summary>
    /// <param name="type">Type of style.</param>
    /// <param name="includePartialNodes"><b>true</b> to get all nodes that are 
    /// not necessarily fully inclued in the range (contains only a part of
    /// the node content), <b>false</b> returns only nodes included fully.</param>
    /// <returns>An array of applied style nodes.</returns>
    public List<XmlNode> GetTags(C1StyleType type, bool includePartialNodes) {
      List<XmlNode> nodeList = new List<XmlNode>();
      XmlValidator validator = _editor.XMLValidator;
      Range r = this;

      // For whole nodes only, each boundary's nearest ancestor of the style type is tested; when
      // that element starts before the range start, or ends after the range end, the boundary
      // moves outside it so the partial element is dropped.
      if (!includePartialNodes) {
        C1TextPointer stp = this.StartPosition;
        XmlNode node = this.StartPosition.Node;
        for (; node != null && !validator.IsTagOfStyleType(node.Name, (StyleType)type); node = node.ParentNode) {
        }
        if (node != null) {
          C1TextPointer tp = new C1TextPointer(_editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);
          tp.NormalizeToRight(true);
          if (tp.IsLeftTo(this.StartPosition)) {
            stp = new C1TextPointer(_editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);
          }
        }

        C1TextPointer enp = this.EndPosition;
        node = this.EndPosition.Node;
        for (; node != null && !validator.IsTagOfStyleType(node.Name, (StyleType)type); node = node.ParentNode) {
        }
        if (node != null) {
          C1TextPointer tp = new C1TextPointer(_editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);
          tp.NormalizeToLeft(true);
          if (tp.IsRightTo(this.EndPosition)) {
            enp = new C1TextPointer(_editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);
          }
        }

        // Edges that meet or cross leave no range and an empty list.
        if (stp.IsLeftTo(enp)) {
          r = new Range(_editor, stp, enp);
        }
        else {
          r = null;
        }
      }

      if (r != null) {
        GetTagsCheckBehaviour behaviour = new GetTagsCheckBehaviour(type, validator);
        // optimize false visits every node: GetTagsCheckBehaviour never reports a node as styled,
        // so the coverage shortcut would stop at the first node beyond the checked position.
        r.CheckForStyle(behaviour, false);
        nodeList.AddRange(behaviour.Nodes);
      }

      return nodeList;
    }

    #endregion ** internal methods

    #region InnerMethods

    internal void Invalidate() {

      if (this._start != null) {
        // Each pointer is invalidated when present.
        this._start.Invalidate();
      }

      if (this._end != null) {
        this._end.Invalidate();
      }
    }

    #endregion

    #region InnerCallings

    internal XmlNode FindTagForEditing(XHTMLTagIndexes tag) {
      // The behaviour never reports a node as styled; it only collects nodes whose names appear in
      // the tag's '|'-separated list, and the first collected, or null, is returned.
      FindTagCheckBehaviour behaviour = new FindTagCheckBehaviour(tag);
      CheckForStyle(behaviour);
      return behaviour.FoundNode;
    }

    private void ApplyListOrRemoveListTag(string tag, bool apply) {
      // A collapsed caret at offset 0 marks the case where the caret is afterwards placed inside
      // the new or freed block.
      bool isSingleListElement = this.StartPosition == this.EndPosition && this.StartPosition.Offset == 0;

      ApplyListBehaviour behaviour = new ApplyListBehaviour();

      // A transaction is always opened here; a failure is rolled back and not rethrown.
      this._editor.BeginTransaction(apply ? StringResources.sTransactionApplyStyle : StringResources.sTransactionRemoveStyle);
      try {
        // remove parent lists
        this.RemoveStyle("ul", new RemoveStyleBehaviour(apply));
        // Existing ul and ol are removed first; RemoveStyleBehaviour(true) skips validation of the
        // intermediate state when a list is applied straight after.
        this.RemoveStyle("ol", new RemoveStyleBehaviour(apply));

        // apply
        if (apply) {
          // ApplyListBehaviour records the created nodes and merges neighbouring same-name nodes.
          this.ApplyStyle(tag, null, behaviour);
        }

        this._editor.CommitTransaction();
      }
      catch {
        this._editor.RollbackTransaction();
      }

      // set collapsed cursor to the content of inserted list element
      if (isSingleListElement) {
        // 1. move pointer to end
        XmlNode node = null;
        // After applying, the caret goes to the deepest single-child descendant of the one created
        // list. After removing, it goes to the node after a remaining list, to the node after the
        // parent list of an li, or to the normalized scope of the selection.
        if (apply) {
          node = behaviour.Node;
        }
        else {
          C1TextRange tr = _editor.GetSelectionRanges();
          XmlNode n = tr.Count == 1 ? tr[0].CurrentScope : null;
          if (n != null) {
            string l = n.Name;
            StringComparison strcmp = StringComparison.OrdinalIgnoreCase;
            if (string.Equals(l, "ol", strcmp) || string.Equals(l, "ul", strcmp)) {
              node = n.NextSibling;
            }
            else if (string.Equals(l, "li", strcmp)) {
              node = n.ParentNode.NextSibling;
            }
            else {
              tr.Normalize();
              node = tr[0].CurrentScope;
            }
          }
        }

        // 2. move pointer to inner text
        if (node != null) {
          // The caret lands at the start of the innermost single-child content, at offset 0 of its
          // first text node when there is one.
          XmlNode currentNode = node;
          while (currentNode.ChildNodes.Count == 1) {
            currentNode = currentNode.FirstChild;
          }
          XmlNode firstChild = currentNode.FirstChild;
          bool isFirstText = firstChild != null && XmlNodeHelper.IsTextNode(firstChild);
          C1TextPointer ptr = new C1TextPointer(this._editor, isFirstText ? firstChild : currentNode, 0,
            isFirstText ? null : currentNode, isFirstText ? null : (firstChild != null ? firstChild : currentNode));
          Range r = new Range(this._editor, ptr, ptr);
          r.Select();
        }
      }
    }

    private void ProcessAdjacentNodes<T>(T style, bool itinerary, IApplyStyleBehaviour behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class {
      if (style == null)
        throw new ArgumentNullException("style");

      if (processAdjacentNodes == null)
        throw new ArgumentNullException("processAdjacentNodes");

      // A string style unknown to the schema is ignored without error.
      if (style is string && this._editor != null && this._editor.XMLValidator != null
        && this._editor.XMLValidator.GetSchemaElement(style as string) == null) {
        return;
      }

      if (!this.IsPositioned)
        return;

      bool isShortRange = false;

      // A collapsed range needs content. An itinerary ol or ul with the caret at body level first
      // inserts and enters an empty p, so the list has a block to wrap. A non-itinerary pass grows
      // to the surrounding word and does nothing if still empty, as between two spaces.
      if (IsEmpty) {
        if (itinerary) {
          if (processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(this.ApplyBlockElement<T>)
            && style is string && (style as string == "ol" || style as string == "ul")) {
            C1TextPointer temp = new C1TextPointer(_editor, _start);
            temp.NormalizeToRight(false);
            // The normalized copy having body as both container and right neighbour means the
            // caret sits at the end of body, outside any block.
            if (temp.Node != null && temp.Node == temp.RightNode && temp.Node.Name == "body") {
              XmlElement element = temp.Node.OwnerDocument.CreateElement("p", temp.Node.OwnerDocument.DocumentElement.NamespaceURI);
              this.InsertXmlElement(element);
              this.MoveToNodeText(element);
            }
          }
        }
        else {
          this.MoveEnd(MoveUnit.EndOfWord, 1);
          this.MoveStart(MoveUnit.StartOfWord, -1);
          isShortRange = this.IsEmpty;
        }
      }

      if (isShortRange)
        return;

      if (behaviour != null) {
        behaviour.BeforeApplying();
      }

      XmlNode commonParent, firstNode, lastNode, startNode, endNode;
      // Splits boundary text nodes (readOnly false) and reports the container, the edge nodes and
      // the run of fully covered children of the container.
      this.Normalize(this, itinerary, false, out commonParent, out firstNode, out lastNode, out startNode, out endNode);

      if (commonParent == null || firstNode == null || lastNode == null) {
        return;
      }

      MarkupPosition firstMP;
      MarkupPosition lastMP;

      // When the whole selection is one text node after splitting, the delegate gets that node as
      // both ends.
      if (XmlNodeHelper.IsTextNode(commonParent)) {
        // Markup positions record the outer edges before the tree changes, so the pointers can be
        // restored after nodes are wrapped or unwrapped.
        firstMP = new MarkupPosition(commonParent, true);
        lastMP = new MarkupPosition(commonParent, false);
        processAdjacentNodes(commonParent, commonParent, style, behaviour);
      }
      else {
        firstMP = new MarkupPosition(firstNode, true);
        lastMP = new MarkupPosition(lastNode, false);
        // The tail starts after the middle run, or at firstNode when there is no middle run.
        XmlNode tailStartNode = endNode != null ? endNode.NextSibling : firstNode;
        // The head stops at the middle run, or after lastNode, or at lastNode's parent when
        // lastNode is a last child.
        XmlNode headStopNode = startNode ?? lastNode.NextSibling ?? lastNode.ParentNode;
        // The head covers partly selected ancestors on the left, the middle whole children of the
        // container, and the tail partly selected ancestors on the right.
        if (startNode != firstNode) {
          if (startNode != null || XmlNodeHelper.AreNodesInParentChildRelationship(lastNode, firstNode)) {
            this.ProcessFirstChildNodes(firstNode, headStopNode, style, behaviour, processAdjacentNodes);
          }
        }

        if (startNode != null && endNode != null && XmlNodeHelper.AreSiblingNodesInRightOrder(startNode, endNode)) {
          processAdjacentNodes(startNode, endNode, style, behaviour);
        }

        if (endNode != lastNode) {
          if (endNode != null || XmlNodeHelper.AreNodesInParentChildRelationship(firstNode, lastNode)) {
            this.ProcessLastChildNodes(tailStartNode, lastNode, style, behaviour, processAdjacentNodes);
          }
        }
      }

      // special method for setting fields
      if (processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(this.RemoveStyleFromNodes<T>)) {
        // Delegates compare equal by target and method, so this runs only for removal: styled
        // ancestors above the edges are split and stripped, and commonParent widens to cover them.
        this.SplitFieldsForStyle(style, behaviour, firstMP, lastMP, ref commonParent);
      }

      bool allright = true;
      if (behaviour != null) {
        // A behaviour can switch validation off; otherwise the validator checks the container, or
        // the parent of a text container.
        behaviour.OnValidate(ref allright);
      }
      if (allright && commonParent != null) {
        _editor.XMLValidator.CheckNode(XmlNodeHelper.IsTextNode(commonParent) ? commonParent.ParentNode : commonParent);
      }

      // now we can fix the position!
      if (firstMP.IsAnchorInDocument()) {
        // An anchor no longer in the document invalidates the pointer, since no position can be
        // derived from it.
        firstMP.MoveMarkupPointer(this._start, true);
      }
      else {
        this._start.Invalidate();
      }
      if (lastMP.IsAnchorInDocument()) {
        lastMP.MoveMarkupPointer(this._end, true);
      }
      else {
        this._end.Invalidate();
      }

      if (processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(this.RemoveStyleFromNodes<T>)) {
        // Removal can leave text split into neighbouring nodes, which are merged between the two
        // anchors.
        this.MergeFields(firstMP.Anchor, lastMP.Anchor);
      }

      if (behaviour != null) {
        // Final behaviour hook, such as merging same-name neighbours.
        behaviour.AfterApplying();
      }
    }

    private void MergeFields(XmlNode startField, XmlNode endField) {
      // Nothing to merge without two distinct anchors.
      if (startField == null || endField == null || startField == endField) {
        return;
      }
      XmlNode n = startField;
      while (n != null) {
        bool isMerged = false;
        if (XmlNodeHelper.IsTextNode(n)) {
          // When the next sibling holds the end, the end is rebuilt inside this node at the old
          // offset plus this node's length: merging "ab" with "cde" where the end sat at offset 2
          // puts it at offset 4.
          bool isMerge = n.NextSibling == this._end.Node;
          int offset = isMerge ? n.Value.Length + _end.Offset : 0;
          XmlNodeHelper.MergeWithTextNeighbour(n, false, out isMerged);
          if (isMerge) {
            _end.MoveTo(new C1TextPointer(this._editor, n, offset, null, null));
          }
        }
        // After a merge the same node is tried again, so a chain of text nodes collapses into one.
        if (!isMerged) {
          n = XmlNodeHelper.GetNextXmlNode(n, endField, true);
        }
      }

    }

    /// <summary>
    /// For each edge anchor the outermost ancestor still carrying the style is found; if there is
    /// one, it is split at the anchor so the covered part stands apart, and the style is removed
    /// from that part only. commonParent is reset to the common parent of those ancestors' parents
    /// so validation covers them.
    /// </summary>
    private void SplitFieldsForStyle<T>(T style, IApplyStyleBehaviour behaviour, MarkupPosition startField, MarkupPosition endField, ref XmlNode firstNode) {
      XmlNode startNode = startField.Anchor;
      XmlNode endNode = endField.Anchor;
      XmlNode stylePlaceToMoveStart = FindEnclosingNodeForStyle(style, startNode);
      XmlNode stylePlaceToMoveEnd = FindEnclosingNodeForStyle(style, endNode);

      // Nothing to do when neither edge lies inside a styled ancestor.
      if (stylePlaceToMoveStart == null && stylePlaceToMoveEnd == null) {
        return;
      }

      firstNode = XmlNodeHelper.GetCommonParent(stylePlaceToMoveStart != null ? stylePlaceToMoveStart.ParentNode : null, stylePlaceToMoveEnd != null ? stylePlaceToMoveEnd.ParentNode : null);

      XmlNode startSplittedMarkupNode = null;
      XmlNode endSplittedMarkupNode = null;

      if (stylePlaceToMoveStart != null) {
        // trims start node up to parent node of old field start node
        startSplittedMarkupNode = XmlNodeHelper.SplitNode(startNode, stylePlaceToMoveStart, false, this._editor.XMLValidator);
      }

      if (stylePlaceToMoveEnd != null) {
        // trims end node starting from parent node of old field end node 
        endSplittedMarkupNode = XmlNodeHelper.SplitNode(endNode, stylePlaceToMoveEnd, true, this._editor.XMLValidator);
      }

      // Only split parts still in the document are stripped.
      if (startSplittedMarkupNode != null && startSplittedMarkupNode.NextSibling != null && XmlNodeHelper.IsNodeInDocument(startSplittedMarkupNode.NextSibling)) {
        this.RemoveStyleFromNodes<object>(startSplittedMarkupNode.NextSibling, startSplittedMarkupNode.NextSibling, style, behaviour);
      }

      if (endSplittedMarkupNode != null && XmlNodeHelper.IsNodeInDocument(endSplittedMarkupNode)) {
        this.RemoveStyleFromNodes<object>(endSplittedMarkupNode, endSplittedMarkupNode, style, behaviour);
      }
    }

    /// <summary>
    /// Climbs towards body; for element styles the climb stops at an element whose schema flags
    /// have bit 8 set, for attribute styles at any non-inline element. The last match found, the
    /// highest, is returned, or null.
    /// </summary>
    private XmlNode FindEnclosingNodeForStyle(object style, XmlNode n) {
      XmlNode nodeToMove = null;
      bool isValidateTag = style is string;

      while (n != null && n.Name != "body") {
        bool isSuitable = false;
        if (!XmlNodeHelper.IsTextNode(n)) {
          Element e = _editor.XMLValidator.GetSchemaElement(n.Name);
          if (e != null) {
            if (isValidateTag) {
              if ((e.Flags & 8ul) > 0ul) {
                break;
              }
            }
            else if (!e.IsInlineLevelElement()) {
              break;
            }
          }
        }

        if (style is string) {
          isSuitable = CheckForStyle(n, (style as string));
        }
        else if (style is IDictionary<string, string>) {
          isSuitable = CheckForStyle(n, (style as IDictionary<string, string>));
        }
        if (isSuitable) {
          nodeToMove = n;
        }
        n = n.ParentNode;
      }
      return nodeToMove;
    }

    /// <summary>
    /// For an element, descends the first-child or last-child chain to the deepest element before a
    /// text child and calls XmlNode.Normalize there, merging adjacent text nodes in that subtree;
    /// for other nodes the parent is normalized.
    /// </summary>
    private void NormalizeTextNodes(XmlNode startNode, bool fromStart) {
      if (startNode == null) {
        return;
      }
      if (startNode.NodeType == XmlNodeType.Element) {
        XmlNode n = fromStart ? startNode.FirstChild : startNode.LastChild;
        while (n != null && !XmlNodeHelper.IsTextNode(n)) {
          startNode = n;
          n = fromStart ? startNode.FirstChild : startNode.LastChild;
        }
        startNode.Normalize();
      }
      else {
        XmlNode parent = startNode.ParentNode;
        if (parent != null) {
          parent.Normalize();
        }
      }
    }

    private bool CheckForStyle<T>(T style, StyleCheckingConditionDelegate<T> condition, ICheckForStyleBehaviour behaviour) where T : class {
      return this.CheckForStyle<T>(style, condition, behaviour, true);
    }

    private bool CheckForStyle<T>(T style, StyleCheckingConditionDelegate<T> condition, ICheckForStyleBehaviour behaviour, bool optimize) where T : class {
      bool isApplied = false;
      if (IsPositioned) {
        if (behaviour != null) {
          behaviour.BeforeCheck();
        }

        IList<XmlNode> checkedNodes = new List<XmlNode>();
        IList<XmlNode> boundNodes = new List<XmlNode>();

        // A collapsed range checks only its scope node and that node's ancestors.
        if (IsEmpty) {
          XmlNode scope = CurrentScope;
          isApplied = this.CheckNodeForStyle(ref scope, style, condition, checkedNodes, boundNodes, behaviour);
          if (behaviour != null) {
            behaviour.AfterCheck(isApplied);
          }
          return isApplied;
        }

        XmlNode commonParent, firstNode, lastNode, startNode, endNode;
        // readOnly true: the boundaries are located without splitting any text node.
        this.Normalize(this, false, true, out commonParent, out firstNode, out lastNode, out startNode, out endNode);
        if (commonParent == null || firstNode == null || lastNode == null) {
          return false;
        }

        // Descends to the deepest first and last descendants so the walk visits leaves in document
        // order.
        while (firstNode != lastNode && firstNode.NodeType == XmlNodeType.Element && firstNode.HasChildNodes) {
          firstNode = firstNode.FirstChild;
        }
        while (lastNode != firstNode && lastNode.NodeType == XmlNodeType.Element && lastNode.HasChildNodes) {
          lastNode = lastNode.LastChild;
        }

        // The walk stops at the node after lastNode, falling back to the next node in document
        // order when lastNode is a last child.
        XmlNode stopNode = lastNode.NextSibling;
        if (stopNode == null) {
          stopNode = XmlNodeHelper.GetNextXmlNode(lastNode, null, false);
        }

        // checkedPosition tracks how far styled content reaches from the start without a gap.
        C1TextPointer checkedPosition = new C1TextPointer(_editor, StartPosition);
        checkedPosition.NormalizeToRight(true);
        XmlNode nextNode;
        for (XmlNode node = firstNode; node != stopNode; node = nextNode) {
          nextNode = XmlNodeHelper.GetNextXmlNode(node, stopNode, true);
          XmlNode styledNode = node;
          bool isNodeApplied = this.CheckNodeForStyle(ref styledNode, style, condition, checkedNodes, boundNodes, behaviour);
          // With the shortcut on, a node that begins past checkedPosition leaves a gap and the
          // whole check fails at once.
          if (optimize && !this.AdvanceCheckedPosition(styledNode, checkedPosition, isNodeApplied)) {
            isApplied = false;
            break;
          }
          if (isNodeApplied) {
            isApplied = true;
          }
        }

        if (isApplied) {
          // A styled node is not enough; coverage must reach the end. For "<b>ab</b>cd" fully
          // selected and checked for "b", checkedPosition stops at the end of the b, before "cd",
          // so the result is false.
          isApplied = checkedPosition >= EndPosition;
        }

        if (behaviour != null) {
          // The behaviour receives the final result.
          behaviour.AfterCheck(isApplied);
        }
      }
      return isApplied;
    }

    /// <summary>
    /// Tests a node and its ancestors against the style, recording each tested node in checkedNodes
    /// and bound ancestors in boundNodes; both collections are shared across one whole check.
    /// </summary>
    private bool CheckNodeForStyle<T>(ref XmlNode node, T style, StyleCheckingConditionDelegate<T> condition, ICollection<XmlNode> checkedNodes, ICollection<XmlNode> boundNodes, ICheckForStyleBehaviour behaviour) where T : class {
      if (node == null)
        throw new ArgumentNullException("node");

      if (checkedNodes == null)
        throw new ArgumentNullException("checkedNodeCollection");

      bool isNodeApplied = false;
      bool isApplied = false;
      bool checkBounds = false;
      bool isInsideBound = false;

      // Bound checking applies only to element styles whose schema flags have bit 4096 set.
      if (style is string) {
        Element styleElement = _editor.XMLValidator.GetSchemaElement(style as string);
        if (styleElement != null) {
          checkBounds = (styleElement.Flags & 4096ul) != 0ul;
        }
      }

      XmlNode styledNode = node;
      // Ancestors already tested for an earlier node are skipped, so a later node inside the same
      // styled element returns false here; its coverage is carried by checkedPosition instead.
      for (XmlNode n = node; n != null; n = n.ParentNode) {
        // Stops at an ancestor already recorded as a bound.
        if (boundNodes.Contains(n)) {
          break;
        }

        if (checkBounds) {
          Element e = _editor.XMLValidator.GetSchemaElement(n.Name);
          if (e != null) {
            if (!isInsideBound) {
              // Once an ancestor with bit 32 or bit 131072 set is passed, the next ancestor with
              // bit 8 set becomes a bound and ends the climb for this and later nodes.
              isInsideBound = (e.Flags & 32ul) > 0ul || (e.Flags & 131072ul) != 0ul;
            }
            if (isInsideBound && (e.Flags & 8ul) > 0ul) {
              boundNodes.Add(n);
              break;
            }
          }
        }

        if (!checkedNodes.Contains(n)) {
          if (behaviour != null) {
            isNodeApplied = behaviour.CheckForStyle(n);
          }
          else {
            isNodeApplied = condition(n, style);
          }
          isApplied |= isNodeApplied;
          if (isNodeApplied) {
            // The outermost newly matching ancestor is kept and returned through node, so coverage
            // is measured over that whole element.
            styledNode = n;
          }
          checkedNodes.Add(n);
        }
      }

      node = styledNode;
      return isApplied;
    }

    /// <summary>
    /// A range around the node measures it. A node starting after checkedPosition means a gap and
    /// false; a styled node reaching past checkedPosition moves it to the node's end, then
    /// normalizes it rightwards.
    /// </summary>
    private bool AdvanceCheckedPosition(XmlNode node, C1TextPointer checkedPosition, bool isApplied) {
      Range nodeRange = new Range(_editor);
      nodeRange.MoveToNode(node);
      if (nodeRange.StartPosition > checkedPosition) {
        return false;
      }
      if (isApplied && nodeRange.EndPosition > checkedPosition) {
        checkedPosition.MoveTo(nodeRange.EndPosition);
        checkedPosition.NormalizeToRight(true);
      }
      return true;
    }

    /// <summary>
    /// Removal wrapper: runs ProcessAdjacentNodes with RemoveStyleFromNodes inside a transaction of
    /// its own or the caller's, rolling back its own on failure and letting the exception through.
    /// </summary>
    private void ProcessAdjacentNodes<T>(T style, bool itinerary, IApplyStyleBehaviour behaviour) where T : class {
      if (style == null)
        throw new ArgumentNullException("style");

      bool isOps = false;
      bool alreadyInTransaction = _editor.HasOpenTransaction();
      try {
        if (!alreadyInTransaction) {
          _editor.BeginTransaction(StringResources.sTransactionRemoveStyle);
        }
        this.ProcessAdjacentNodes(style, itinerary, behaviour, new ProcessAdjacentNodesDelegate<T>(this.RemoveStyleFromNodes<T>));
        isOps = true;
      }
      finally {
        if (!alreadyInTransaction) {
          if (isOps)
            _editor.CommitTransaction();
          else
            _editor.RollbackTransaction();
        }
      }
    }

    /// <summary>
    /// Handles the tail on the right: starting from startNode's first child, it hands each run of
    /// whole siblings lying before the branch that holds endNode to the delegate, then descends
    /// into that branch level by level until reaching the sibling after endNode.
    /// </summary>
    private void ProcessLastChildNodes<T>(XmlNode startNode, XmlNode endNode, T style, IApplyStyleBehaviour behaviour, ProcessAdjacentNodesDelegate<T> recallingMethod) where T : class {
      if (startNode == null)
        throw new ArgumentNullException("startNode");

      if (endNode == null)
        throw new ArgumentNullException("lastNode");

      XmlNode theFirstChildInLineToApply = endNode.NextSibling;
      XmlNode firstProcessedNode = startNode.FirstChild;

      XmlNode newStartNode;
      XmlNode newSequence;

      while (firstProcessedNode != theFirstChildInLineToApply) {
        newStartNode = firstProcessedNode;
        newSequence = newStartNode.NextSibling;

        // Scans forward until the next sibling holds endNode, so each run covers only nodes fully
        // inside the range.
        while (newStartNode != endNode
          && newSequence != null
          && !XmlNodeHelper.AreNodesInParentChildRelationship(newStartNode, endNode)
          && !XmlNodeHelper.AreNodesInParentChildRelationship(newSequence, endNode)) {

          newStartNode = newSequence;
          newSequence = newStartNode.NextSibling;
        }

        if (!XmlNodeHelper.AreNodesInParentChildRelationship(newStartNode, endNode)) {
          // not targeted yet
          recallingMethod(firstProcessedNode, newStartNode, style, behaviour);
          firstProcessedNode = newSequence;
        }
        else if (newStartNode != endNode) {
          firstProcessedNode = newStartNode.FirstChild;
        }
        else {
          firstProcessedNode = newSequence;
        }
      }
    }

    /// <summary>
    /// Handles the head on the left: each pass hands the delegate the run from the current node to
    /// the last child of its parent, then continues with the node after that last child, until
    /// stopNode.
    /// </summary>
    private void ProcessFirstChildNodes<T>(XmlNode firstNode, XmlNode stopNode, T style, IApplyStyleBehaviour behaviour, ProcessAdjacentNodesDelegate<T> recallingMethod) where T : class {
      if (firstNode == null)
        throw new ArgumentNullException("firstNode");

      if (stopNode == null)
        throw new ArgumentNullException("stopNode");

      for (XmlNode tmpNode = firstNode; tmpNode != stopNode;) {
        XmlNode tmpInnerNode = tmpNode.ParentNode.LastChild;
        XmlNode seqNextNode = XmlNodeHelper.GetNextXmlNode(tmpInnerNode, stopNode, false);

        recallingMethod(tmpNode, tmpInnerNode, style, behaviour);

        tmpNode = seqNextNode;
      }
    }

    /// <summary>
    /// Strips the element name or the attributes from each sibling from firstNode to lastNode and
    /// from their descendants, consulting the behaviour before each change.
    /// </summary>
    private void RemoveStyleFromNodes<T>(XmlNode firstNode, XmlNode lastNode, T styleName, IApplyStyleBehaviour behaviour) where T : class {
      if (styleName == null)
        throw new ArgumentNullException("style");

      if (firstNode == null)
        throw new ArgumentNullException("firstNode");

      if (lastNode == null)
        throw new ArgumentNullException("lastNode");

      // All nodes handed in must be siblings.
      if (firstNode.ParentNode != lastNode.ParentNode)
        throw new InvalidOperationException();

      XmlNode tmpNextEndNode;
      XmlNode endParentNode = lastNode.NextSibling;
      XmlNode tmpInnerNode = firstNode;

      for (; tmpInnerNode != endParentNode; tmpInnerNode = tmpNextEndNode) {
        // The next sibling is captured before any change, so unwrapping the current node does not
        // disturb the walk; its children, already processed, move before it and are not visited
        // again.
        tmpNextEndNode = tmpInnerNode.NextSibling;

        // Children are processed first; the behaviour can stop the descent by changing the
        // Continue action.
        if (tmpInnerNode.HasChildNodes) {
          // process recurce
          ApplyStyleAction action = ApplyStyleAction.Continue;

          if (behaviour != null) {
            behaviour.StyleApplying(tmpInnerNode, ref action);
          }

          if (action == ApplyStyleAction.Continue) {
            this.RemoveStyleFromNodes(tmpInnerNode.FirstChild, tmpInnerNode.LastChild, styleName, behaviour);
          }
        }

        IDictionary<string, string> attributes = styleName as IDictionary<string, string>;
        string styleNameString = styleName as string;

        if (styleNameString != null) { // styleName is string name
          // A node with the element's name is unwrapped unless the behaviour changes
          // RemoveElement, as RemoveBlockquoteTag and ApplyStyleBehaviour can.
          if (CheckForStyle(tmpInnerNode, styleNameString)) {
            ApplyStyleAction action = ApplyStyleAction.RemoveElement;

            if (behaviour != null) {
              behaviour.StyleApplying(tmpInnerNode, ref action);
            }

            if (action == ApplyStyleAction.RemoveElement) {
              this.InnerRemoveElement(tmpInnerNode as XmlElement);

              if (behaviour != null) {
                behaviour.StyleApplied(tmpInnerNode, action);
              }
            }
          }
        }
        else if (attributes != null) { // styleName is Attribute dictionary
          // An element holding the attributes has them removed; a span or div left without
          // attributes is then unwrapped.
          if (CheckForStyle(tmpInnerNode, attributes)) {
            ApplyStyleAction action = ApplyStyleAction.RemoveAttribute;

            if (behaviour != null) {
              behaviour.StyleApplying(tmpInnerNode, ref action);
            }

            if (action == ApplyStyleAction.RemoveAttribute) {
              this.InnerRemoveAttributes(tmpInnerNode as XmlElement, attributes);

              if (behaviour != null) {
                behaviour.StyleApplied(tmpInnerNode, action);
              }
            }
          }
        }
        else {
          // Styles that are neither a string nor an attribute dictionary are rejected.
          throw new InvalidOperationException();
        }
      }
    }

    /// <summary>
    /// Applies a block element to a sibling run. Insignificant whitespace is first trimmed from
    /// both ends, never below one node. Leading siblings the element can hold are wrapped together;
    /// the sibling that stops the run is handled alone, and the rest recursively.
    /// </summary>
    private void ApplyBlockElement<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour) {
      string elementName = style as string;
      if (elementName == null)
        throw new ArgumentNullException("elementName");

      if (elementName.Trim() == string.Empty)
        throw new ArgumentException();

      if (firstNode == null)
        throw new ArgumentNullException("firstNode");

      if (lastNode == null)
        throw new ArgumentNullException("lastNode");

      if (firstNode.ParentNode != lastNode.ParentNode)
        throw new InvalidOperationException();

      // Trims previous white space nodes
      while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode)) {
        firstNode = firstNode.NextSibling;
      }

      // trims next white space nodes
      while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode)) {
        lastNode = lastNode.PreviousSibling;
      }

      // A single node is handled by ApplyBlockElementToNode.
      if (firstNode == lastNode) {
        this.ApplyBlockElementToNode(firstNode, elementName, behaviour);
        return;
      }

      if (!XmlNodeHelper.AreSiblingNodesInRightOrder(firstNode, lastNode)) {
        throw new InvalidOperationException();
      }

      XmlNode n = firstNode;
      XmlNode tmpSeqNode = lastNode.NextSibling;

      // The new element is inserted before the run and takes consecutive siblings it can hold,
      // stopping before a paragraph element when a paragraph element is applied, so paragraphs are
      // renamed rather than nested.
      XmlElement newElement = n.OwnerDocument.CreateElement(elementName, n.NamespaceURI);
      n.ParentNode.InsertBefore(newElement, n);

      while (n != tmpSeqNode && this.IsValidType(n, elementName) && !this.IsValidElementToReplaceForXHTMLParagraph(n, elementName)) {
        XmlNode tmp = n.NextSibling;
        newElement.AppendChild(n);
        n = tmp;
      }

      // When nothing was taken, the empty wrapper is removed again.
      if (n == firstNode && (!this.IsValidType(n, elementName) || this.IsValidElementToReplaceForXHTMLParagraph(n, elementName))) {
        XmlNodeHelper.RemoveNode(newElement);
      }
      else {
        ApplyStyleAction action = ApplyStyleAction.Apply;

        if (behaviour != null) {
          ApplyStyleAction oldAction = action;
          behaviour.StyleApplying(newElement, ref action);

          // A behaviour may change Apply only to Cancel or Continue; any other change is reverted.
          // Both undo the wrapper by moving its children back, and Continue then applies the
          // element node by node.
          if (action != oldAction
            && action != ApplyStyleAction.Cancel
            && action != ApplyStyleAction.Continue) {
            action = oldAction;
          }

          if (action == oldAction) {
            behaviour.StyleApplied(newElement, action);
          }
          else {
            XmlNode tmp;
            XmlNode par = newElement.ParentNode;

            for (XmlNode currentChild = newElement.FirstChild; currentChild != null; currentChild = tmp) {
              tmp = currentChild.NextSibling;
              par.InsertBefore(currentChild, newElement);
            }

            XmlNodeHelper.RemoveNode(newElement);

            if (action == ApplyStyleAction.Continue) {
              for (XmlNode currentChild = firstNode; currentChild != tmpSeqNode; currentChild = tmp) {
                tmp = currentChild.NextSibling;
                this.ApplyBlockElementToNode(currentChild, elementName, behaviour);
              }
            }
          }
        }
      }

      // The sibling that stopped the run is handled on its own, and the rest of the run
      // recursively.
      if (n != tmpSeqNode) {
        XmlNode startNode = n.NextSibling;

        this.ApplyBlockElementToNode(n, elementName, behaviour);

        if (n != lastNode) {
          this.ApplyBlockElement<string>(startNode, lastNode, elementName, behaviour);
        }
      }
    }

    /// <summary>
    /// Applying a paragraph element to a paragraph renames it, so a p becomes h1; a node the
    /// element may contain is enclosed in it; anything else is searched through its children.
    /// Insignificant whitespace is skipped.
    /// </summary>
    private void ApplyBlockElementToNode(XmlNode node, string elementName, IApplyStyleBehaviour behaviour) {
      if (node == null)
        throw new ArgumentNullException("node");

      if (node.ParentNode == null)
        throw new ArgumentException();

      if (elementName == null)
        throw new ArgumentNullException("elementName");

      // not apply style to white spaces
      if (_editor.XMLValidator.IsUnsignificantWhiteSpace(node))
        return;

      // make a decision depend on node type and element type
      ApplyStyleAction action = this.IsValidElementToReplaceForXHTMLParagraph(node, elementName)
        ? ApplyStyleAction.Nothing
        : (this.IsValidType(node, elementName)
          ? ApplyStyleAction.CreateElementOutside
          : ApplyStyleAction.Continue);

      // Behaviour changes are kept only for Cancel, for Continue or enclosing inside or outside on
      // elements, and for enclosing inside on text; ApplyBlockquoteTag uses this to enclose a
      // paragraph in a blockquote instead of renaming it.
      if (behaviour != null) {
        ApplyStyleAction oldAction = action;
        behaviour.StyleApplying(node, ref action);
        if (action != oldAction
          && action != ApplyStyleAction.Cancel
          && !((action == ApplyStyleAction.Continue
              || action == ApplyStyleAction.CreateElementInside
              || action == ApplyStyleAction.CreateElementOutside)
            && (!XmlNodeHelper.IsTextNode(node) || action == ApplyStyleAction.CreateElementInside))) {
          action = oldAction;
        }
      }

      XmlElement newNode = null;

      if (action == ApplyStyleAction.Nothing) {
        newNode = XmlNodeHelper.ReplaceNode(node, elementName, true) as XmlElement;
      }
      else if (action == ApplyStyleAction.CreateElementInside) {
        // WrapNode moves an element's children into the new element; it returns null for a text
        // node or a childless element, and then StyleApplied is not called.
        newNode = WrapNode(node, elementName);
      }
      else if (action == ApplyStyleAction.CreateElementOutside) {
        newNode = XmlNodeHelper.EncloseNodeInElement(node, elementName);
      }
      else if (action == ApplyStyleAction.Continue && node.HasChildNodes) {
        // Continue recurses into the children as a new run.
        this.ApplyBlockElement<string>(node.FirstChild, node.LastChild, elementName, behaviour);
      }

      if (behaviour != null && newNode != null) {
        behaviour.StyleApplied(newNode, action);
      }
    }

    /// <summary>
    /// Applies an inline element to a sibling run after trimming insignificant whitespace at both
    /// ends. Leading siblings free of block content are wrapped together; a block node that stops
    /// the run is styled inside, and the rest of the run is handled recursively.
    /// </summary>
    private void ApplyInlineElement<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour) {
      string elementName = style as string;
      if (elementName == null)
        throw new ArgumentNullException("elementName");

      if (elementName.Trim() == string.Empty)
        throw new ArgumentException();

      if (firstNode == null)
        throw new ArgumentNullException("firstNode");

      if (lastNode == null)
        throw new ArgumentNullException("lastNode");

      if (firstNode.ParentNode != lastNode.ParentNode)
        throw new InvalidOperationException();

      // Trims previous white space nodes
      while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode)) {
        firstNode = firstNode.NextSibling;
      }

      // trims next white space nodes
      while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode)) {
        lastNode = lastNode.PreviousSibling;
      }

      if (firstNode == lastNode) {
        this.ApplyInlineElementToNode(firstNode, elementName, behaviour);
        return;
      }

      if (!XmlNodeHelper.AreSiblingNodesInRightOrder(firstNode, lastNode)) {
        throw new InvalidOperationException();
      }

      XmlNode n = firstNode;
      XmlNode tmpSeqNode = lastNode.NextSibling;

      // The new element takes consecutive siblings that are neither block, list-item or
      // table-content elements nor contain one.
      XmlElement newElement = n.OwnerDocument.CreateElement(elementName, n.NamespaceURI);
      n.ParentNode.InsertBefore(newElement, n);

      while (!this.IsValidNodeForBlockStyle(n) && !this.IsNodeWithContentOfBlockType(n) && n != tmpSeqNode) {
        XmlNode tmp = n.NextSibling;
        newElement.AppendChild(n);
        n = tmp;
      }

      bool canContain = false;
      XmlNode parentNode = newElement.ParentNode;
      if (parentNode != null) {
        Element parentElement = _editor.XMLValidator.GetSchemaElement(parentNode.Name);
        canContain = parentElement != null && parentElement.CanContainTag(elementName);
      }

      // The wrapper is dropped when the parent's schema cannot hold the element, or when the first
      // node already stops the run.
      if (!canContain || (n == firstNode && (this.IsValidNodeForBlockStyle(n) || this.IsNodeWithContentOfBlockType(n)))) {
        XmlNodeHelper.RemoveNode(newElement);
      }
      else {
        ApplyStyleAction action = ApplyStyleAction.Apply;

        if (behaviour != null) {
          ApplyStyleAction oldAction = action;
          behaviour.StyleApplying(newElement, ref action);

          if (action != oldAction
            && action != ApplyStyleAction.Cancel
            && action != ApplyStyleAction.Continue) {
            action = oldAction;
          }

          if (action == oldAction) {
            behaviour.StyleApplied(newElement, action);
          }
          else {
            XmlNode tmp;
            XmlNode par = newElement.ParentNode;

            for (XmlNode currentChild = newElement.FirstChild; currentChild != null; currentChild = tmp) {
              tmp = currentChild.NextSibling;
              par.InsertBefore(currentChild, newElement);
            }

            XmlNodeHelper.RemoveNode(newElement);

            if (action == ApplyStyleAction.Continue) {
              for (XmlNode currentChild = firstNode; currentChild != tmpSeqNode; currentChild = tmp) {
                tmp = currentChild.NextSibling;
                this.ApplyInlineElementToNode(currentChild, elementName, behaviour);
              }
            }
          }
        }
      }

      if (n != tmpSeqNode) {
        XmlNode startNode = n.NextSibling;

        // A block-type node that stopped the run gets the element inside it, and a node with block
        // content is entered and its children processed; any other node is rejected.
        if (this.IsValidNodeForBlockStyle(n)) {
          this.ApplyInlineElementToNode(n, elementName, behaviour);
        }
        else if (this.IsNodeWithContentOfBlockType(n)) {
          this.ApplyInlineElement<string>(n.FirstChild, n.LastChild, elementName, behaviour);
        }
        else {
          throw new InvalidOperationException();
        }

        // Siblings after the stopping node are processed recursively.
        if (n != lastNode) {
          this.ApplyInlineElement<string>(startNode, lastNode, elementName, behaviour);
        }
      }
    }

    private void ApplyInlineElementToNode(XmlNode node, string elementName, IApplyStyleBehaviour behaviour) {
      if (node == null)
        throw new ArgumentNullException("node");

      if (node.ParentNode == null)
        throw new ArgumentException();

      if (elementName == null)
        throw new ArgumentNullException("elementName");

      // not apply style to white spaces
      if (_editor.XMLValidator.IsUnsignificantWhiteSpace(node))
        return;

      // A node with block content is searched inside. A block element gets the inline element
      // inside it, as in <p><b>…</b></p>, unless it is listed as an empty element and is skipped;
      // any other node is enclosed.
      ApplyStyleAction action = this.IsNodeWithContentOfBlockType(node)
        ? ApplyStyleAction.Continue
        : (this.IsValidNodeForBlockStyle(node)
          ? (this.IsEmptyElement(node) ? ApplyStyleAction.Cancel : ApplyStyleAction.CreateElementInside)
          : ApplyStyleAction.CreateElementOutside);

      // Behaviour changes are kept only for Cancel, or for Continue and enclosing actions on
      // elements without block content, except enclosing a block element from outside.
      if (behaviour != null) {
        ApplyStyleAction oldAction = action;
        behaviour.StyleApplying(node, ref action);
        if (action != oldAction
          && action != ApplyStyleAction.Cancel
          && !((action == ApplyStyleAction.Continue
              || action == ApplyStyleAction.CreateElementInside
              || action == ApplyStyleAction.CreateElementOutside)
            && !XmlNodeHelper.IsTextNode(node)
            && !this.IsNodeWithContentOfBlockType(node)
            && (!this.IsValidNodeForBlockStyle(node) || action != ApplyStyleAction.CreateElementOutside))) {
          action = oldAction;
        }
      }

      XmlElement newNode = null;

      if (action == ApplyStyleAction.CreateElementInside) {
        newNode = WrapNode(node, elementName);
      }
      else if (action == ApplyStyleAction.CreateElementOutside) {
        newNode = XmlNodeHelper.EncloseNodeInElement(node, elementName);
      }
      else if (action == ApplyStyleAction.Continue && node.HasChildNodes) {
        // Continue recurses into the children as a new run.
        this.ApplyInlineElement<string>(node.FirstChild, node.LastChild, elementName, behaviour);
      }

      if (behaviour != null && newNode != null) {
        behaviour.StyleApplied(newNode, action);
      }
    }

    private void ApplyAttributes(XmlNode firstNode, XmlNode lastNode, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour) {
      ApplyAttributes(firstNode, lastNode, attributes, behaviour, true);
    }

    private void ApplyAttributes(XmlNode firstNode, XmlNode lastNode, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour, bool canWrapWithSpan) {
      if (attributes == null)
        throw new ArgumentNullException("attributes");

      if (firstNode == null)
        throw new ArgumentNullException("firstNode");

      if (lastNode == null)
        throw new ArgumentNullException("lastNode");

      if (firstNode.ParentNode != lastNode.ParentNode)
        throw new InvalidOperationException();

      // An empty dictionary changes nothing.
      if (attributes.Count < 1)
        return;

      // Trims previous white space nodes
      while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode)) {
        firstNode = firstNode.NextSibling;
      }

      // trims next white space nodes
      while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode)) {
        lastNode = lastNode.PreviousSibling;
      }

      if (firstNode == lastNode) {
        this.ApplyAttributeToNode(firstNode, attributes, behaviour);
        return;
      }

      if (XmlNodeHelper.AreSiblingNodesInRightOrder(firstNode, lastNode)) {
        XmlNode tmpSeqNode = lastNode.NextSibling;
        XmlNode tmp;
        // A run that starts and ends with text or inline content is wrapped in one span that
        // receives the attributes, so "a<b>b</b>c" gets one styled span; the call passes
        // canWrapWithSpan false so the span is not wrapped again, and a span left without
        // attributes is removed.
        if (canWrapWithSpan
          && (XmlNodeHelper.IsTextNode(firstNode) || _editor.IsInlineElement(firstNode.Name))
          && (XmlNodeHelper.IsTextNode(lastNode) || _editor.IsInlineElement(lastNode.Name))) {
          XmlElement wrapElement = firstNode.OwnerDocument.CreateElement("span", firstNode.OwnerDocument.DocumentElement.NamespaceURI);
          firstNode.ParentNode.InsertBefore(wrapElement, firstNode);
          for (XmlNode z = firstNode; z != tmpSeqNode; z = tmp) {
            tmp = z.NextSibling;
            wrapElement.AppendChild(z);
          }

          ApplyAttributeToNode(wrapElement, attributes, behaviour, false);
          if (!XmlNodeHelper.NodeHasAttributes(wrapElement)) {
            XmlNodeHelper.RemoveNode(wrapElement, false);
          }
          return;
        }

        // Otherwise each non-whitespace sibling receives the attributes separately.
        for (XmlNode n = firstNode; n != tmpSeqNode; n = tmp) {
          tmp = n.NextSibling;

          if (!_editor.XMLValidator.IsUnsignificantWhiteSpace(n)) {
            ApplyAttributeToNode(n, attributes, behaviour);
          }
        }
      }
      else {
        throw new InvalidOperationException();
      }
    }

    private void ApplyAttributeToNode(XmlNode node, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour) {
      ApplyAttributeToNode(node, attributes, behaviour, true);
    }

    private void ApplyAttributeToNode(XmlNode node, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour, bool canWrapWithSpan) {
      if (node == null)
        throw new ArgumentNullException("node");

      if (node.ParentNode == null)
        throw new ArgumentException();

      if (attributes == null)
        throw new ArgumentNullException("attributes");

      if (attributes.Count < 1)
        return;

      XmlElement n = node as XmlElement;
      ApplyStyleAction action = this.DetectApplyStyleAction(node, attributes);

      if (behaviour != null) {
        ApplyStyleAction oldAction = action;
        behaviour.StyleApplying(node, ref action);
        // Behaviour changes are kept only for Cancel, Continue or CreateAttribute, and never on
        // text nodes.
        if (action != oldAction
          && action != ApplyStyleAction.Cancel
          && (
          (
          action != ApplyStyleAction.Continue
          && action != ApplyStyleAction.CreateAttribute)
          || XmlNodeHelper.IsTextNode(node)
          )
          ) {
          action = oldAction;
        }
      }

      // A text node that may carry the attributes is enclosed in a span holding them.
      if (action == ApplyStyleAction.Nothing && XmlNodeHelper.IsTextNode(node)) {
        n = XmlNodeHelper.EncloseNodeInElement(node, "span", attributes);
      }
      else if (action == ApplyStyleAction.CreateAttribute && node.NodeType == XmlNodeType.Element) {
        this.InnerSetAttributes(n, attributes);
      }
      else if (action == ApplyStyleAction.Continue && node.HasChildNodes) {
        // Continue pushes the attributes into the children as a new run.
        ApplyAttributes(node.FirstChild, node.LastChild, attributes, behaviour, canWrapWithSpan);
      }

      // Every action except Cancel and Continue is reported as applied.
      if (behaviour != null && action != ApplyStyleAction.Cancel && action != ApplyStyleAction.Continue) {
        behaviour.StyleApplied(n, action);
      }
    }

    /// <summary>
    /// Text is judged as if it were a span. Unknown tags and non-element nodes are cancelled. If
    /// the schema lets the element hold any one of the attributes, they are set on an element or a
    /// span is made for text; otherwise the search continues in the children.
    /// </summary>
    private ApplyStyleAction DetectApplyStyleAction(XmlNode n, IDictionary<string, string> attributes) {
      bool isTextNode = XmlNodeHelper.IsTextNode(n);

      if (!isTextNode && !(n is XmlElement)) {
        return ApplyStyleAction.Cancel;
      }

      string elementName = isTextNode ? "span" : n.Name;

      Element schemaElement = this._editor.XMLValidator.GetSchemaElement(elementName);
      if (schemaElement == null) {
        return ApplyStyleAction.Cancel;
      }

      foreach (KeyValuePair<string, string> pair in attributes) {
        if (schemaElement.CanContainAttribute(pair.Key, pair.Value)) {
          return n.NodeType == XmlNodeType.Element ? ApplyStyleAction.CreateAttribute : ApplyStyleAction.Nothing;
        }
      }
      return ApplyStyleAction.Continue;
    }

    /// <summary>
    /// An empty dictionary is an error here; attributes are applied in a non-itinerary pass that
    /// splits text at the boundaries.
    /// </summary>
    private void ApplyAttributes(IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour) {
      if (attributes == null)
        throw new ArgumentNullException("attributes");

      if (attributes.Count < 1)
        throw new ArgumentException();

      this.ProcessAdjacentNodes(attributes, false, behaviour, new ProcessAdjacentNodesDelegate<IDictionary<string, string>>(ApplyAttributes));
    }

    /// <summary>
    /// Only elements whose names are in EmptyXHTMLElements count as empty.
    /// </summary>
    private bool IsEmptyElement(XmlNode node) {
      bool isEmpty = false;

      if (node != null && node.NodeType == XmlNodeType.Element) {
        if (this._editor == null)
          throw new InvalidOperationException();

        string tagName = node.Name;
        isEmpty = this._editor.EmptyXHTMLElements.Contains(tagName);
      }

      return isEmpty;
    }

    /// <summary>
    /// Block, list-item and table-content element names count as block-type; names are looked up
    /// exactly as written.
    /// </summary>
    private bool IsValidNodeForBlockStyle(XmlNode node) {
      bool isValid = false;

      if (node != null && node.NodeType == XmlNodeType.Element) {
        if (this._editor == null)
          throw new InvalidOperationException();

        string tagName = node.Name;
        isValid = this._editor.BlockXHTMLElements.Contains(tagName)
          || Common.ListItemXHTMLElements.Contains(tagName)
          || Common.TableContentXHTMLElements.Contains(tagName);
      }

      return isValid;
    }

    /// <summary>
    /// Scans descendants in document order, bounded by the node, and stops at the first block-type
    /// one.
    /// </summary>
    private bool IsNodeWithContentOfBlockType(XmlNode node) {
      bool k = false;
      if (node != null && node.HasChildNodes) {
        XmlNode n = node.FirstChild;
        while (!k && n != node) {
          k = this.IsValidNodeForBlockStyle(n);
          if (!k) {
            n = XmlNodeHelper.GetNextXmlNode(n, node, true);
          }
        }
      }
      return k;
    }

    /// <summary>
    /// Element names compare trimmed and ignoring case.
    /// </summary>
    private bool CheckForStyle(XmlNode node, string elementName) {
      return node != null && node.NodeType == XmlNodeType.Element && string.Equals(elementName, node.Name.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// All keys must match on the same element; an empty dictionary, an element without attributes
    /// or a non-element never matches.
    /// </summary>
    private bool CheckForStyle(XmlNode node, IDictionary<string, string> attributes) {
      bool isApplied = false;
      XmlElement element = node as XmlElement;
      if (element != null && element.HasAttributes && attributes != null) {
        isApplied = attributes.Count > 0;
        foreach (KeyValuePair<string, string> pair in attributes) {
          string key = pair.Key.Trim();
          string value = pair.Value == null ? null : pair.Value.Trim();
          if (!HasAttributeValue(element, key, value)) {
            isApplied = false;
            break;
          }
        }
      }
      return isApplied;
    }

    /// <summary>
    /// For "style" one matching CSS property is enough: an element with
    /// "color:red;font-weight:bold" matches "color:red;font-size:9pt" through color, and a property
    /// with an empty value matches if present.
    /// </summary>
    private bool HasAttributeValue(XmlElement element, string name, string value) {
      string currentValue = element.GetAttribute(name);

      if (value != null && string.Compare(name, "style", true) == 0) {
        InlineStyleSupport currentStyles = new InlineStyleSupport(currentValue);
        InlineStyleSupport stylesToCheck = new InlineStyleSupport(value);
        foreach (string att in stylesToCheck.Attributes) {
          string valueToCheck = stylesToCheck.GetAttribute(att);
          if (string.IsNullOrEmpty(valueToCheck) && currentStyles.HasAttribute(att)
            || !string.IsNullOrEmpty(valueToCheck) && string.Compare(currentStyles.GetAttribute(att), valueToCheck) == 0) {
            return true;
          }
        }
        return false;
      }

      // A null value tests presence; otherwise values must be exactly equal, case included.
      if (value == null) {
        return element.HasAttribute(name);
      }
      return string.Equals(currentValue, value);
    }

    /// <summary>
    /// Text always fits. An element fits when the schema lets elementName hold it directly, or when
    /// the two schema elements compare Equal or Higher.
    /// </summary>
    private bool IsValidType(XmlNode node, string elementName) {
      if (node == null) {
        throw new ArgumentNullException("node");
      }

      if (elementName == null) {
        throw new ArgumentNullException("elementName");
      }

      if (string.Equals(elementName.Trim(), string.Empty)) {
        throw new ArgumentException();
      }

      if (XmlNodeHelper.IsTextNode(node)) {
        return true;
      }

      Element schemaElement = this._editor.XMLValidator.GetSchemaElement(elementName);
      if (schemaElement == null) {
        return false;
      }

      if (schemaElement.CanContainTag(node.Name)) {
        return true;
      }

      Element schemaElementToCheck = this._editor.XMLValidator.GetSchemaElement(node.Name);
      if (schemaElementToCheck == null) {
        return false;
      }

      Element.CompareResult result = schemaElement.Compare(schemaElementToCheck);
      return result == Element.CompareResult.Equal || result == Element.CompareResult.Higher;
    }

    /// <summary>
    /// True only when both the node and the target are paragraph elements in the schema.
    /// </summary>
    private bool IsValidElementToReplaceForXHTMLParagraph(XmlNode node, string elementName) {
      Element e0 = this._editor.XMLValidator.GetSchemaElement(node.Name);
      Element e1 = this._editor.XMLValidator.GetSchemaElement(elementName);
      return (e0 != null && e1 != null && e0.IsParagraphElement() && e1.IsParagraphElement());
    }

    /// <summary>
    /// The new element is appended as the last child and every earlier child moves into it, so it
    /// ends up the sole child holding the old content. Text nodes and childless elements give null.
    /// </summary>
    private XmlElement WrapNode(XmlNode node, string elementName) {
      if (node == null)
        throw new ArgumentNullException("node");
      if (elementName == null)
        throw new ArgumentNullException("elementName");
      XmlElement targetElement = null;
      if (node.NodeType == XmlNodeType.Element && node.HasChildNodes) {
        targetElement = node.OwnerDocument.CreateElement(elementName, node.NamespaceURI);
        node.AppendChild(targetElement);
        for (XmlNode n = node.FirstChild, tmp; n != targetElement; n = tmp) {
          tmp = n.NextSibling;
          targetElement.AppendChild(n);
        }
      }
      return targetElement;
    }

    /// <summary>
    /// A null value removes the attribute; other values are set or merged.
    /// </summary>
    private void InnerSetAttributes(XmlElement element, IDictionary<string, string> attributes) {
      if (element == null)
        throw new ArgumentNullException("element");

      if (attributes == null)
        throw new ArgumentNullException("attributes");

      foreach (KeyValuePair<string, string> pair in attributes) {
        string key = pair.Key;
        string value = pair.Value;

        if (value == null) {
          if (element.HasAttribute(key))
            element.RemoveAttribute(key);
        }
        else {
          this.InnerSetAttribute(element, key, value);
        }
      }

      // A span or div left with no attributes is unwrapped.
      if (element.Name == "span" || element.Name == "div") {
        if (!XmlNodeHelper.NodeHasAttributes(element)) {
          InnerRemoveElement(element);
        }
      }
    }

    /// <summary>
    /// A null element is ignored.
    /// </summary>
    private void InnerSetAttribute(XmlElement element, string name, string value) {
      if (element == null)
        return;

      string currentValue = element.GetAttribute(name);

      // New CSS properties are merged into the existing ones, so "color:red" plus
      // "font-weight:bold" keeps both, and a repeated property takes the new value.
      if (string.Compare(name, "style", true) == 0) {
        // styles
        InlineStyleSupport oldStyles = new InlineStyleSupport(currentValue);
        InlineStyleSupport newStyles = new InlineStyleSupport(value);
        foreach (string att in newStyles.Attributes) {
          oldStyles.SetAttribute(att, newStyles.GetAttribute(att));
        }

        value = oldStyles.ToString();
      }

      // The attribute is written only when its value changes.
      if (currentValue != value) {
        element.SetAttribute(name, value);
      }
    }

    /// <summary>
    /// Removes each listed attribute, then unwraps a span or div left without attributes.
    /// </summary>
    private void InnerRemoveAttributes(XmlElement element, IDictionary<string, string> attributes) {
      if (element != null && element.HasAttributes && attributes != null) {
        foreach (KeyValuePair<string, string> pair in attributes) {
          string key = pair.Key.Trim();
          string value = pair.Value;

          InnerRemoveAttribute(element, key, value);
        }

        if (element.Name == "span" || element.Name == "div") {
          if (!XmlNodeHelper.NodeHasAttributes(element)) {
            InnerRemoveElement(element);
          }
        }
      }
    }

    private void InnerRemoveAttribute(XmlElement element, string name, string value) {
      string currentValue = element.GetAttribute(name);

      // For "style" with a value, each listed property is removed when its value is empty or
      // matches exactly, so removing "color:blue" from "color:red" removes nothing; an empty
      // result drops the attribute.
      if (value != null && string.Compare(name, "style", true) == 0) {
        name = name.ToLowerInvariant();
        InlineStyleSupport oldStyles = new InlineStyleSupport(currentValue);
        InlineStyleSupport stylesToRemove = new InlineStyleSupport(value);
        foreach (string att in stylesToRemove.Attributes) {
          string valueToRemove = stylesToRemove.GetAttribute(att);
          if (String.IsNullOrEmpty(valueToRemove) ||
            (oldStyles.HasAttribute(att) && String.Compare(oldStyles.GetAttribute(att), valueToRemove) == 0)) {
            oldStyles.RemoveAttribute(att);
          }
        }
        value = oldStyles.ToString();

        if (string.IsNullOrEmpty(value)) {
          element.RemoveAttribute(name);
        }
        else {
          element.SetAttribute(name, value);
        }
      }
      else {
        // Other attributes, and style with a null value, are removed when the value is null or
        // equal.
        if (value == null || string.Equals(currentValue, value)) {
          element.RemoveAttribute(name);
        }
      }
    }

    /// <summary>
    /// Unwraps the element: its children move before it in order, then it is removed; a detached
    /// element is ignored.
    /// </summary>
    private void InnerRemoveElement(XmlElement element) {
      if (element != null && element.ParentNode != null) {
        XmlNode parentNode = element.ParentNode;
        for (XmlNode tmpNode, currentNode = element.FirstChild; currentNode != null; currentNode = tmpNode) {
          tmpNode = currentNode.NextSibling;
          parentNode.InsertBefore(currentNode, element);
        }

        XmlNodeHelper.RemoveNode(element);
      }
    }

    /// <summary>
    /// Computes what a formatting pass works on without moving this range: commonParent is the
    /// container, firstNode and lastNode the edge nodes, and startNode and endNode the run of
    /// commonParent's children fully inside the selection, either of which may be null. readOnly
    /// forbids splitting text; itinerary lifts the edges to block-level nodes.
    /// </summary>
    private void Normalize(Range range, bool itinerary, bool readOnly, out XmlNode commonParent, out XmlNode firstNode, out XmlNode lastNode, out XmlNode startNode, out XmlNode endNode) {
      if (range == null)
        throw new ArgumentNullException("range");

      commonParent = null;
      firstNode = null;
      lastNode = null;
      startNode = null;
      endNode = null;

      if (!range.IsPositioned)
        return;

      // A collapsed range in a non-itinerary pass yields all nulls.
      bool isShortRange = range.IsEmpty && !itinerary; // either two points in the same position
      if (isShortRange) {
        return;
      }
      // Working copies of the boundaries are normalized so this range's own pointers stay
      // unchanged.
      C1TextPointer l = new C1TextPointer(range.StartPosition.Editor, range.StartPosition);
      C1TextPointer r = new C1TextPointer(range.EndPosition.Editor, range.EndPosition);

      // Normalize text points
      l.NormalizeToLeft(false);
      r.NormalizeToRight(false);

      commonParent = XmlNodeHelper.GetCommonParent(l.Node, r.Node);
      // One text node, or in an itinerary pass a container whose parent is inline, is treated as a
      // single-node selection.
      if (XmlNodeHelper.IsTextNode(commonParent) || (itinerary && range._editor.IsInlineElement(commonParent.ParentNode.Name))) {
        if (itinerary) {
          if (XmlNodeHelper.IsTextNode(commonParent)) {
            commonParent = commonParent.ParentNode;
          }
          // Itinerary climbs from text and inline elements to the nearest non-inline ancestor or
          // body.
          while (range._editor.IsInlineElement(commonParent.Name) && commonParent.Name != "body") {
            commonParent = commonParent.ParentNode;
          }
        }
        else if (!readOnly) {
          if (XmlNodeHelper.IsTextNode(commonParent)) {
            XmlCharacterData ntn = commonParent as XmlCharacterData;
            int s = l.Offset;
            int e = r.Offset;
            // The end is split first so the start offset stays valid: for "Hello World" with
            // offsets 6 and 11 the end needs no split, and splitting at 6 leaves "World" as its
            // own node.
            if (e < ntn.Value.Length) {
              XmlNodeHelper.SplitTextNode(ntn, e);
            }

            if (s > 0) {
              ntn = XmlNodeHelper.SplitTextNode(ntn, s);
            }

            commonParent = ntn;
          }
        }

        XmlNode n;
        // Climbs through parents whose only child is the current node, stopping at body, so a
        // selection equal to the whole content of a b element grows to that element.
        while (((n = commonParent.ParentNode) != null) && ((n.FirstChild == n.LastChild) && !(string.Equals(commonParent.Name.Trim().ToLowerInvariant(), "body")))) {
          commonParent = n;
        }

        firstNode = commonParent;
        lastNode = commonParent;
        startNode = firstNode;
        endNode = lastNode;

        // For an element, the container becomes its parent so the delegate receives the element as
        // a run of one.
        if (commonParent.NodeType == XmlNodeType.Element) {
          commonParent = commonParent.ParentNode;
        }
      }
      else {
        // We have mixed selection now
        XmlElement bodyElement = XmlNodeHelper.GetBodyElement(commonParent.OwnerDocument);
        // Mixed selection: the edge nodes are found separately for each end.
        if (XmlNodeHelper.IsTextNode(l.Node)) {
          // first node is text node
          firstNode = l.Node;

          if (!itinerary) {
            int sOffset = l.Offset;

            if (sOffset < firstNode.Value.Length) {
              // When writable, the start text is split at its offset, and an end pointer whose
              // left neighbour was that text node is rebuilt with the new split node as neighbour.
              // An offset at the end of the text starts from the next node instead.
              if (!readOnly && sOffset > 0) {
                bool updateEnd = r.LeftNode == firstNode;
                firstNode = XmlNodeHelper.SplitTextNode(firstNode as XmlCharacterData, sOffset);
                if (updateEnd)
                  r.MoveTo(new C1TextPointer(range._editor, r.Node, r.Offset, firstNode, r.LeftNode));
              }
            }
            else {
              firstNode = XmlNodeHelper.GetNextXmlNode(firstNode, null, false);
            }
          }
        }
        else if (l.RightNode != l.LeftNode.ParentNode || (itinerary && l.RightNode != bodyElement)) {
          // An element boundary starts at its right neighbour unless that neighbour marks the
          // container's edge; then the next node inside body starts it, and reaching body itself
          // means nothing is selected.
          firstNode = l.RightNode;
        }
        else {
          firstNode = XmlNodeHelper.GetNextXmlNode(l.RightNode, bodyElement, false);
          if (firstNode == bodyElement)
            firstNode = null;
        }

        if (XmlNodeHelper.IsTextNode(r.Node)) { // last node is text node
          lastNode = r.Node;

          if (!itinerary) {
            int eOffset = r.Offset;

            // When writable, the end text is split at its offset; an offset of 0 ends at the
            // previous node instead.
            if (eOffset > 0) {
              if (!readOnly && eOffset < lastNode.Value.Length) {
                XmlNodeHelper.SplitTextNode(lastNode as XmlCharacterData, eOffset);
              }
            }
            else {
              lastNode = XmlNodeHelper.GetPreviousXmlNode(lastNode, null, false);
            }
          }
        }
        else if (r.LeftNode != r.RightNode.ParentNode || (itinerary && r.LeftNode != bodyElement)) {
          lastNode = r.LeftNode;
        }
        else {
          lastNode = XmlNodeHelper.GetPreviousXmlNode(r.LeftNode, bodyElement, false);
          if (lastNode == bodyElement)
            lastNode = null;
        }

        if (firstNode == null || lastNode == null)
          return;

        // Itinerary lifts both edges through significant text and inline elements to block-level
        // nodes.
        if (itinerary) {
          while (firstNode != commonParent && (XmlNodeHelper.IsTextNode(firstNode) && !range._editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode) || range._editor.IsInlineElement(firstNode.Name))) {
            firstNode = firstNode.ParentNode;
          }

          while (lastNode != commonParent && (XmlNodeHelper.IsTextNode(lastNode) && !range._editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode) || range._editor.IsInlineElement(lastNode.Name))) {
            lastNode = lastNode.ParentNode;
          }
        }

        // A single edge node grows through single-child ancestors, stopping at body or a bound
        // element.
        if (firstNode == lastNode) {
          // Stretch cursors
          XmlNode parent = firstNode.ParentNode;
          while (parent != null && parent != bodyElement && !Common.IsBoundXHTMLElement(parent) && parent.HasChildNodes && parent.FirstChild == parent.LastChild) {
            firstNode = parent;
            lastNode = parent;
            parent = parent.ParentNode;
          }
        }
        else {
          XmlNode parent = null;

          // For a first child, unless commonParent is a bound element, firstNode becomes the
          // sibling after the node GetPreviousXmlNode finds before it, or commonParent itself when
          // that search reaches it; lastNode mirrors this for last children.
          if (firstNode.PreviousSibling == null && !Common.IsBoundXHTMLElement(commonParent)) {
            parent = XmlNodeHelper.GetPreviousXmlNode(firstNode, commonParent, false);
          }

          if (parent != firstNode && parent != null) {
            firstNode = (parent != commonParent) ? parent.NextSibling : commonParent;
          }

          parent = null;

          if (lastNode.NextSibling == null && !Common.IsBoundXHTMLElement(commonParent)) {
            parent = XmlNodeHelper.GetNextXmlNode(lastNode, commonParent, false);
          }

          if (parent != lastNode && parent != null) {
            lastNode = (parent != commonParent) ? parent.PreviousSibling : commonParent;
          }

          // If one edge reached commonParent itself while the other did not, it is replaced by
          // commonParent's first or last child so both edges stay inside it.
          if (firstNode == commonParent || lastNode == commonParent) {
            if (firstNode != lastNode && commonParent.HasChildNodes) {
              if (firstNode == commonParent) {
                firstNode = commonParent.FirstChild;
              }
              else {
                lastNode = commonParent.LastChild;
              }
            }
          }
        }

        // If the edges share an ancestor below commonParent, that becomes the container.
        XmlNode currentNode = XmlNodeHelper.GetCommonParent(firstNode, lastNode);
        if (XmlNodeHelper.AreNodesInParentChildRelationship(currentNode, commonParent)) {
          commonParent = currentNode;
        }

        if (firstNode == lastNode) {
          startNode = firstNode;
          endNode = lastNode;
        }
        else {
          // startNode is the first child of commonParent reached from firstNode in document order,
          // moved on once more when that child is an ancestor of firstNode rather than firstNode
          // itself; endNode mirrors this backwards. Edges in the wrong order clear all outputs.
          if (XmlNodeHelper.AreNodesInRightOrder(firstNode, lastNode)) {
            startNode = firstNode;
            while (startNode != null && startNode != commonParent && startNode.ParentNode != commonParent) {
              startNode = XmlNodeHelper.GetNextXmlNode(startNode, commonParent, false);
              if (startNode == commonParent) {
                startNode = null;
              }
            }
            if (startNode != null && startNode != firstNode && startNode.ParentNode == commonParent && XmlNodeHelper.AreNodesInParentChildRelationship(startNode, firstNode)) {
              startNode = XmlNodeHelper.GetNextXmlNode(startNode, bodyElement, false);
            }

            endNode = lastNode;
            while (endNode != null && endNode != commonParent && endNode.ParentNode != commonParent) {
              endNode = XmlNodeHelper.GetPreviousXmlNode(endNode, commonParent, false);
              if (endNode == commonParent) {
                endNode = null;
              }
            }
            if (endNode != null && endNode != lastNode && endNode.ParentNode == commonParent && XmlNodeHelper.AreNodesInParentChildRelationship(endNode, lastNode)) {
              endNode = XmlNodeHelper.GetPreviousXmlNode(endNode, bodyElement, false);
            }
          }
          else {
            startNode = endNode = firstNode = lastNode = null;
          }
        }
      }
    }

    /// <summary>
    /// Builds the plain text between the boundaries; blocks, table cells and list items end in a
    /// newline, br gives a newline and object tags give one control character.
    /// </summary>
    private string GetRangeText() {

      if (this._start == null)
        throw new ArgumentNullException("startPosition");

      if (this._end == null)
        throw new ArgumentNullException("endPosition");

      if (!this._start.IsPositioned)
        throw new ArgumentException();

      if (!this._end.IsPositioned)
        throw new ArgumentException();

      if (this._start.Node.OwnerDocument != this._end.Node.OwnerDocument)
        throw new ArgumentException();

      string textValue = null;
      if (XmlNodeHelper.IsTextNode(this._end.Node))
        textValue = this._end.Node.Value;

      // A collapsed range reads as empty.
      if (this._start == this._end) {
        return string.Empty;
      }

      // get the text to the right of the start position
      if (this._start.Node == this._end.Node && textValue != null) {
        // Both ends in one text node give a plain substring, so offsets 0 and 5 in "Hello World"
        // give "Hello".
        int s = this._start.Offset;
        int l = this._end.Offset - s;
        return textValue.Substring(s, l);
      }
      else {
        StringBuilder sb = new StringBuilder();
        bool stretchRight = false;
        string textTpl = null;

        XmlNode end = this._end.Node;
        // An end inside text contributes its leading part; an end between nodes uses its left
        // neighbour, whose whole text is taken if it is text, or which sets stretchRight if it is
        // an element.
        if (textValue != null) { // the end node is text
          int e = this._end.Offset;
          textTpl = textValue.Substring(0, e);
        }
        else if (this._end.LeftNode != null) { // there is a node to the left of the end position
          end = this._end.LeftNode;
          if (XmlNodeHelper.IsTextNode(end)) {
            textTpl = end.Value;
          }
          else {
            stretchRight = true;
          }
        }
        else {
          throw new InvalidOperationException();
        }

        XmlNode start = this._start.Node;
        textValue = XmlNodeHelper.IsTextNode(start) ? start.Value : null;

        // A start inside text contributes the rest of that node, followed by a break marker if the
        // node ends a block.
        if (textValue != null) { // the start position is inside text node
          int offset = this._start.Offset;
          sb.Append(textValue, offset, textValue.Length - offset);
          AppendNewLine(start, sb);
          start = XmlNodeHelper.GetNextXmlNode(start, end, true);
        }
        else {
          if (this._start.RightNode != null) { // the start node is inside some node
            start = this._start.RightNode;
          }
          else {
            throw new InvalidOperationException();
          }
        }

        // stretchRight stays on only when the end element does not contain the start; the walk
        // then reads on through that element to the node after it.
        if (stretchRight) {
          stretchRight = !XmlNodeHelper.AreNodesInParentChildRelationship(end, start);
        }

        // get the text between start and end positions
        if (end != null) { // the end node is in document
          while (start != null && start != end) {
            // Each node between the ends adds only its own contribution.
            AppendTextFromNodeRecursively(start, sb);
            start = XmlNodeHelper.GetNextXmlNode(start, end, true);
          }
        }

        if (textTpl != null) { // the end node is text node
          sb.Append(textTpl);
        }
        else if (stretchRight) {
          XmlNode newEnd = XmlNodeHelper.GetNextXmlNode(end, end.OwnerDocument, false);
          if (newEnd != null) {
            while (start != null && start != newEnd) {
              AppendTextFromNodeRecursively(start, sb);
              start = XmlNodeHelper.GetNextXmlNode(start, newEnd, true);
            }
          }
        }

        // Every marker becomes '\n', so reading across "<p>ab</p><p>cd</p>" gives "ab\ncd".
        sb.Replace(BreakLineSymbol, '\n');
        return sb.ToString();
      }
    }

    /// <summary>
    /// Text adds its value, an object tag adds one control character and br adds '\n'; children are
    /// not visited here.
    /// </summary>
    private void AppendTextFromNodeRecursively(XmlNode node, StringBuilder sb) {
      if (node == null)
        return;

      if (XmlNodeHelper.IsTextNode(node)) {
        sb.Append(node.Value ?? string.Empty); 
      }
      else if (XmlNodeHelper.IsObjectTag(node.Name, true)) {
        sb.Append('\x0001');
      }
      else if (string.Equals(node.Name, "br", StringComparison.OrdinalIgnoreCase)) { // processing <br/> tag
        sb.Append('\n');
      }
      AppendNewLine(node, sb);
    }

    /// <summary>
    /// Only leaf nodes count, and only when no marker is pending. Climbing while the node is its
    /// parent's last child, the first block, table-content or list-item ancestor yields one marker,
    /// so text ending a paragraph is followed by a break.
    /// </summary>
    private void AppendNewLine(XmlNode node, StringBuilder sb) {
      if (node == null)
        return;

      if (!node.HasChildNodes) {
        if (sb.Length == 0 || sb[sb.Length - 1] != BreakLineSymbol) {
          if (!string.Equals(node.Name, "body", StringComparison.OrdinalIgnoreCase)) {
            XmlNode now = node;
            while ((now.ParentNode != null) && (now.ParentNode.LastChild == now)) {
              now = now.ParentNode;
              // global:: is needed because the Common alias in this file names a different class.
              if (global::C1.Win.Xhtml.Common.StandardBlockXHTMLElements.Contains(now.Name.ToLowerInvariant()) ||
                Common.TableContentXHTMLElements.Contains(now.Name.ToLowerInvariant()) ||
                Common.ListItemXHTMLElements.Contains(now.Name.ToLowerInvariant())) {
                sb.Append(BreakLineSymbol);
                return;
              }
            }
          }
        }
      }
    }

    private void SetRangeText(string text) {
      SetTextForRange(text, true);
    }

    /// <summary>
    /// Replaces the range's content with plain text; withTransaction false lets a caller run it
    /// inside its own editing step.
    /// </summary>
    internal void SetTextForRange(string text, bool withTransaction) {
      if (text == null)
        throw new ArgumentNullException("text");

      if (this._editor == null)
        throw new ArgumentNullException("editor");

      if (this._start == null)
        throw new ArgumentNullException("startPosition");

      if (this._end == null)
        throw new ArgumentNullException("endPosition");

      if (!this._start.IsPositioned)
        throw new ArgumentException();

      if (!this._end.IsPositioned)
        throw new ArgumentException();

      if (this._start.Node.OwnerDocument != this._end.Node.OwnerDocument)
        throw new ArgumentException();


      bool isOps = false;
      bool alreadyInTransaction = this._editor.HasOpenTransaction();
      try {
        if (withTransaction && !alreadyInTransaction) {
          this._editor.BeginTransaction(StringResources.sTransactionSetRangeText);
        }

        // A collapsed range inserts the text as a text node without parsing, so no escaping is
        // needed.
        if (this._start == this._end) {
          XmlNode l = this._start.LeftNode;
          XmlNode r = this._start.RightNode;
          XmlNode n = this._start.Node;
          XmlCharacterData ntn = n as XmlCharacterData; // Node is Text Node
          if (ntn != null) {
            // Inside text the data is spliced in and the end shifts by the text length: "abc" with
            // the caret at 1 and text "XY" gives "aXYbc" with the end at 3.
            ntn.Data = ntn.Data.Insert(this._start.Offset, text);
            _end.MoveTo(new C1TextPointer(_end.Editor, _end.Node, _end.Offset + text.Length, _end.LeftNode, _end.RightNode));
          }
          else if (l != null && r != null) {
            // Between nodes a new text node goes after the left neighbour, or before the right one
            // when the left is the container, or is appended when both are; the validator then
            // checks the parent.
            XmlNode t = n.OwnerDocument.CreateTextNode(text);
            if (l != n) {
              if (l.ParentNode != null) {
                t = l.ParentNode.InsertAfter(t, l);
              }
            }
            else if (r != n) {
              if (r.ParentNode != null) {
                t = r.ParentNode.InsertBefore(t, r);
              }
            }
            else {
              t = n.AppendChild(t);
            }

            _editor.XMLValidator.CheckNode(t.ParentNode);

            // If the validator kept the node, the range is moved around it and neighbouring text
            // nodes are merged.
            if (XmlNodeHelper.IsNodeInDocument(t)) {
              MarkupPosition mps = new MarkupPosition(t, true);
              MarkupPosition mpe = new MarkupPosition(t, false);

              mps.MoveMarkupPointer(this._start, false);
              mpe.MoveMarkupPointer(this._end, false);
              this.MergeFields(mps.Anchor, mpe.Anchor);
            }
          }
          else {
            // A pointer in an element with no neighbours cannot take text.
            throw new InvalidOperationException();
          }

          isOps = true;
          return;
        }

        // encode all '>' and '<'
        text = HttpUtility.HtmlEncode(text);

        // Non-empty ranges take the markup path, so the text is HTML-encoded first and characters
        // such as < and & reach the document as literal text; the result decides commit or
        // rollback.
        isOps = InnerSetTextForRange(text, withTransaction);

      }
      finally {
        if (withTransaction && !alreadyInTransaction) {
          if (isOps)
            _editor.CommitTransaction();
          else
            _editor.RollbackTransaction();
        }
      }
    }

    /// <summary>
    /// Serializes the covered content as XML with IDs removed, working on copies so the document is
    /// untouched.
    /// </summary>
    private string GetXmlString() {
      if (this._start == null)
        throw new ArgumentNullException("startPosition");

      if (this._end == null)
        throw new ArgumentNullException("endPosition");

      if (!this._start.IsPositioned)
        throw new ArgumentException();

      if (!this._end.IsPositioned)
        throw new ArgumentException();

      if (this._start.Node.OwnerDocument != this._end.Node.OwnerDocument)
        throw new ArgumentException();

      XmlDocument xmlDocument = this._start.Node.OwnerDocument;
      string text;
      try {
        // The editor is locked while reading and unlocked in finally, even on failure.
        this._editor.Lock();
        if (this._start == this._end) {
          text = string.Empty;
        }
        else if (this._start.Node == this._end.Node) {
          if (XmlNodeHelper.IsTextNode(this._start.Node)) {
            XmlNode xmlNode = this._start.Node;
            string textValue = xmlNode.Value.Substring(this._start.Offset, this._end.Offset - this._start.Offset);

            if (textValue != string.Empty) {
              // Part of one text node is wrapped in its parent's tag, so "ell" from "Hello" inside
              // a b gives "<b>ell</b>".
              text = string.Format("<{0}>{1}</{0}>", xmlNode.ParentNode.Name, HttpUtility.HtmlEncode(textValue));
            }
            else {
              text = string.Empty;
            }
          }
          else {
            XmlDocumentFragment xmlDocumentFragment = xmlDocument.CreateDocumentFragment();
            // Between nodes of one element, the siblings between the boundaries are cloned into a
            // fragment and their IDs stripped before serializing.
            for (XmlNode xmlNode = this._start.RightNode; (xmlNode != this._end.RightNode) && (xmlNode != null); xmlNode = xmlNode.NextSibling) {
              xmlDocumentFragment.AppendChild(xmlNode.Clone());
            }
            _editor.XMLValidator.RemoveIDs(xmlDocumentFragment);
            text = xmlDocumentFragment.InnerXml;
          }
        }
        else {
          // Otherwise the common ancestor is cloned and the clone trimmed: nodes matching the
          // boundaries are found by their index path, edge text is cut at the offsets, and
          // everything before the start node and after the end node is removed.
          XmlNode commonParent = XmlNodeHelper.GetCommonParent(this._start.Node, this._end.Node);

          XmlNode startNode = commonParent.Clone();

          XmlNode startNodeToRemove;
          XmlNode endNodeToRemove;
          XmlNode currentNode;
          if (XmlNodeHelper.IsTextNode(this._start.Node)) {
            XmlNode node = this._start.Node;
            startNodeToRemove = XmlNodeHelper.GetNodeByIndex(XmlNodeHelper.GetIndexByNode(node, commonParent), startNode);
            string nodeValue = startNodeToRemove.Value;
            if (this._start.Offset < nodeValue.Length) {
              startNodeToRemove.Value = nodeValue.Substring(this._start.Offset, nodeValue.Length - this._start.Offset);
            }
            else {
              startNodeToRemove = startNodeToRemove.NextSibling ?? startNodeToRemove.ParentNode.NextSibling ?? startNodeToRemove.ParentNode;
            }
          }
          else {
            XmlNode node = (this._start.RightNode != this._start.LeftNode.ParentNode) ? this._start.RightNode : XmlNodeHelper.GetNextXmlNode(this._start.RightNode, null, false);
            startNodeToRemove = XmlNodeHelper.GetNodeByIndex(XmlNodeHelper.GetIndexByNode(node, commonParent), startNode);
          }

          if (XmlNodeHelper.IsTextNode(this._end.Node)) {
            XmlNode node = this._end.Node;
            endNodeToRemove = XmlNodeHelper.GetNodeByIndex(XmlNodeHelper.GetIndexByNode(node, commonParent), startNode);
            string nodeValue = endNodeToRemove.Value;
            if (this._end.Offset > 0) {
              endNodeToRemove.Value = nodeValue.Substring(0, this._end.Offset);
            }
            else {
              endNodeToRemove = endNodeToRemove.PreviousSibling ?? endNodeToRemove.ParentNode.PreviousSibling ?? endNodeToRemove.ParentNode;
            }
          }
          else {
            endNodeToRemove = this._end.LeftNode;
            endNodeToRemove = XmlNodeHelper.GetNodeByIndex(XmlNodeHelper.GetIndexByNode(endNodeToRemove, commonParent), startNode);
          }

          currentNode = XmlNodeHelper.GetNextXmlNode(startNode, startNodeToRemove, true);
          while (currentNode != startNodeToRemove) {
            // Ancestors of the boundary node are kept while other nodes are removed.
            bool isParent = XmlNodeHelper.AreNodesInParentChildRelationship(currentNode, startNodeToRemove);
            XmlNode nextNode = isParent
              ? XmlNodeHelper.GetNextXmlNode(currentNode, startNodeToRemove, true)
              : XmlNodeHelper.GetNextXmlNode(currentNode, startNodeToRemove, false);
            if (!isParent) {
              currentNode.ParentNode.RemoveChild(currentNode);
            }
            currentNode = nextNode;
          }

          currentNode = XmlNodeHelper.GetNextXmlNode(endNodeToRemove, startNode, false);
          while (currentNode != startNode) {
            bool isParent = XmlNodeHelper.AreNodesInParentChildRelationship(currentNode, endNodeToRemove);
            XmlNode nextNode = isParent
              ? XmlNodeHelper.GetNextXmlNode(currentNode, startNode, true)
              : XmlNodeHelper.GetNextXmlNode(currentNode, startNode, false);
            if (!isParent) {
              currentNode.ParentNode.RemoveChild(currentNode);
            }
            currentNode = nextNode;
          }

          // IDs are stripped from the copy; the result includes the common ancestor's own tag.
          _editor.XMLValidator.RemoveIDs(startNode);
          text = startNode.OuterXml;
        }
      }
      finally {
        this._editor.Unlock();
      }
      return text;
    }

    private bool SetXmlString(string text) {
      return InnerSetTextForRange(text, true);
    }

    /// <summary>
    /// Converts text to XHTML, parses it into a fragment and replaces the covered content with it.
    /// </summary>
    private bool InnerSetTextForRange(string text, bool withTransaction) {

      if (text == null)
        throw new ArgumentNullException("text");

      if (this._editor == null)
        throw new ArgumentNullException("editor");

      if (this._start == null)
        throw new ArgumentNullException("startPosition");

      if (this._end == null)
        throw new ArgumentNullException("endPosition");

      if (!this._start.IsPositioned)
        throw new ArgumentException();

      if (!this._end.IsPositioned)
        throw new ArgumentException();

      if (this._start.Node.OwnerDocument != this._end.Node.OwnerDocument)
        throw new ArgumentException();

      bool isOps = false;

      bool alreadyInTransaction = this._editor.HasOpenTransaction();
      try {
        if (withTransaction && !alreadyInTransaction) {
          this._editor.BeginTransaction(StringResources.sTransactionWriteXML);
        }
        XmlDocument document = this._start.Node.OwnerDocument;
        XmlDocumentFragment dt = document.CreateDocumentFragment();
        // The converter turns the text into XHTML markup, which the fragment then parses.
        dt.InnerXml = InnerSetXmlString(text);
        // The inner call joins this transaction because one is open by now.
        isOps = InnerSetXmlNode(dt, withTransaction);
      }
      catch (XmlException) { }
      finally {
        if (withTransaction && !alreadyInTransaction) {
          if (isOps)
            _editor.CommitTransaction();
          else
            _editor.RollbackTransaction();
        }
      }
      // Markup that fails to parse leaves isOps false, so a transaction opened here is rolled back
      // and false is returned without throwing.
      return isOps;
    }

    private bool InnerSetXmlNode(XmlNode nodeToInsert) {
      return InnerSetXmlNode(nodeToInsert, true);
    }

    /// <summary>
    /// Deletes the covered content, inserts the node or fragment at the gap, validates the
    /// container and moves the range around what survived.
    /// </summary>
    private bool InnerSetXmlNode(XmlNode nodeToInsert, bool withTransaction) {
      if (this._editor == null)
        throw new ArgumentNullException("editor");

      if (nodeToInsert == null)
        throw new ArgumentNullException("nodeToInsert");

      if (this._start == null)
        throw new ArgumentNullException("startPosition");

      if (this._end == null)
        throw new ArgumentNullException("endPosition");

      if (!this._start.IsPositioned)
        throw new ArgumentException();

      if (!this._end.IsPositioned)
        throw new ArgumentException();

      if (this._start.Node.OwnerDocument != this._end.Node.OwnerDocument)
        throw new ArgumentException();

      bool isOps = false;
      bool alreadyInTransaction = this._editor.HasOpenTransaction();
      try {
        if (withTransaction && !alreadyInTransaction) {
          this._editor.BeginTransaction(StringResources.sTransactionWriteXML);
        }

        XmlDocument document = this._start.Node.OwnerDocument;

        XmlNode currentNode = null;
        XmlNode commonParent = XmlNodeHelper.GetCommonParent(this._start.Node, this._end.Node);

        // With both ends in one text node, the text between the offsets is deleted and the
        // insertion point set: deleting 6 to 11 of "Hello World" keeps "Hello " and inserts before
        // its next sibling, while deleting 0 to 5 leaves " World" and inserts before it.
        if (XmlNodeHelper.IsTextNode(commonParent)) {
          //Common Parent is Text node
          bool isRemoveBackwards = false;
          string t = commonParent.Value;

          if (this._end.Offset < t.Length) {
            int tIndex = this._end.Offset;
            string tPfx = t.Substring(tIndex, t.Length - tIndex);

            if (this._start.Offset > 0) {
              commonParent.Value = t.Substring(0, this._start.Offset);
              XmlNode newTextNode = document.CreateTextNode(tPfx);

              currentNode = commonParent.ParentNode.InsertAfter(newTextNode, commonParent);
            }
            else {
              commonParent.Value = tPfx;
              currentNode = commonParent;
            }
          }
          else {
            currentNode = commonParent.NextSibling;

            if (this._start.Offset > 0) {
              commonParent.Value = t.Substring(0, this._start.Offset);
            }
            else {
              // Deleting the whole text node removes it, and its parent becomes the container
              // directly.
              XmlNode toDelete = commonParent;
              commonParent = commonParent.ParentNode;
              commonParent.RemoveChild(toDelete);
              isRemoveBackwards = true;
            }
          }
          if (!isRemoveBackwards) {
            commonParent = commonParent.ParentNode;
          }
        }
        else {
          // Otherwise the end side is prepared first: end text keeps its remainder and becomes the
          // anchor, or an element boundary uses its right neighbour.
          XmlNode toInsertNode;
          if (XmlNodeHelper.IsTextNode(this._end.Node)) {
            string endNodeValue = this._end.Node.Value;
            int endOffset = this._end.Offset;
            toInsertNode = this._end.Node;
            if (endOffset < endNodeValue.Length) {
              this._end.Node.Value = endNodeValue.Substring(endOffset, endNodeValue.Length - endOffset);
            }
            else {
              toInsertNode = XmlNodeHelper.GetNextXmlNode(toInsertNode, commonParent, false);
            }
          }
          else {
            toInsertNode = _end.RightNode;
            if (toInsertNode == this._end.LeftNode.ParentNode && toInsertNode != commonParent) {
              toInsertNode = XmlNodeHelper.GetNextXmlNode(toInsertNode, commonParent, false);
            }
          }

          // An anchor not directly under commonParent is lifted: walking back towards
          // commonParent, preceding siblings on lower levels are collected and deleted, and the
          // node reached at commonParent's level becomes the anchor.
          if (toInsertNode.ParentNode != commonParent && toInsertNode != commonParent) {
            IList<XmlNode> nodes = new List<XmlNode>();
            XmlNode n = toInsertNode.PreviousSibling ?? toInsertNode.ParentNode;
            XmlNode tnNode;
            while (n.ParentNode != commonParent) {
              if (n == toInsertNode.PreviousSibling) {
                nodes.Add(n);
              }
              toInsertNode = n;
              tnNode = toInsertNode.PreviousSibling ?? toInsertNode.ParentNode;
              n = tnNode;
            }
            toInsertNode = n;
            foreach (XmlNode node in nodes) {
              node.ParentNode.RemoveChild(node);
            }
            nodes.Clear();
            nodes = null;
          }

          XmlNode fromRemoveNode;
          // Start text keeps its leading part or is removed; deletion then starts at the following
          // node.
          if (XmlNodeHelper.IsTextNode(this._start.Node)) {
            XmlNode nTextNode = this._start.Node;
            fromRemoveNode = XmlNodeHelper.GetNextXmlNode(nTextNode, commonParent, false);
            if (this._start.Offset > 0) {
              nTextNode.Value = nTextNode.Value.Substring(0, this._start.Offset);
            }
            else {
              nTextNode.ParentNode.RemoveChild(nTextNode);
            }
          }
          else {
            fromRemoveNode = this._start.RightNode;
            if (fromRemoveNode == this._start.LeftNode.ParentNode && fromRemoveNode != commonParent) {
              fromRemoveNode = XmlNodeHelper.GetNextXmlNode(fromRemoveNode, commonParent, false);
            }
          }

          XmlNode end;
          // Everything from the start side up to the anchor is removed in document order.
          while (fromRemoveNode != toInsertNode) {
            end = XmlNodeHelper.GetNextXmlNode(fromRemoveNode, toInsertNode, false);
            fromRemoveNode.ParentNode.RemoveChild(fromRemoveNode);
            fromRemoveNode = end;
          }
          // An anchor equal to commonParent means there is none, and the content is appended.
          if (toInsertNode != commonParent) {
            currentNode = toInsertNode;
          }
        }

        // Fragment children are captured first, because inserting a fragment moves them out and
        // leaves it empty.
        XmlNode[] nodes2 = nodeToInsert.NodeType == XmlNodeType.DocumentFragment ? XmlNodeHelper.GetChildrenArray(nodeToInsert) : (new XmlNode[] { nodeToInsert });

        if (currentNode != null) {
          commonParent.InsertBefore(nodeToInsert, currentNode);
        }
        else {
          commonParent.AppendChild(nodeToInsert);
        }

        // The validator may change or drop inserted nodes, so the new boundaries come from those
        // still in the document.
        _editor.XMLValidator.CheckNode(commonParent);

        XmlNode fromField = null;
        XmlNode toField = null;

        bool isFoundFirst = true;
        foreach (XmlNode t in nodes2) {
          if (t != null) {
            if (XmlNodeHelper.IsNodeInDocument(t)) {
              if (isFoundFirst) {
                fromField = t;
                isFoundFirst = false;
              }

              toField = t;
            }
          }
        }

        MarkupPosition firstMP = null;
        MarkupPosition lastMP = null;

        // With no inserted node left, the markup positions fall back to the insertion point or the
        // container.
        if (fromField != null)
          firstMP = new MarkupPosition(fromField, true);
        else
          firstMP = new MarkupPosition(currentNode != null ? currentNode : commonParent, MarkupPosition.Where.Left);

        if (toField != null)
          lastMP = new MarkupPosition(toField, false);
        else
          lastMP = new MarkupPosition(currentNode != null ? currentNode : commonParent, MarkupPosition.Where.Right);

        // now we can fix the position!
        firstMP.MoveMarkupPointer(this._start, true);

        // The range collapses to its start when no inserted node survived.
        if (toField != null)
          lastMP.MoveMarkupPointer(this._end, true);
        else
          this._end.MoveTo(this._start);

        // Text beside the inserted content is merged with it.
        MergeFields(firstMP.Anchor, lastMP.Anchor);
        isOps = true;
      }
      finally {
        if (withTransaction && !alreadyInTransaction) {
          if (isOps)
            _editor.CommitTransaction();
          else
            _editor.RollbackTransaction();
        }
      }
      return isOps;
    }

    private string InnerSetXmlString(string text) {
      // Runs the converter over the incoming markup.
      return _converter.Convert(text);
    }
    #endregion

    #region ** Fields and Constants

    /// <summary>
    /// Element-name groups by category.
    /// </summary>
    private static readonly List<string> ParagraphElements = new List<string>(new string[]
    { 
      "address", "h1", "h2", "h3", "h4", "h5", "h6", "p" 
    });

    private static readonly List<string> TableElements = new List<string>(new string[]
    {
      "col", "colgroup", "table", "tbody", "tfoot", "thead", "tr"
    });

    private static readonly List<string> TableCellElements = new List<string>(new string[]
    {
      "caption", "td", "th"
    });

    private static readonly List<string> ListElements = new List<string>(new string[]
    {
      "dl", "ol", "ul"
    });

    #endregion ** Fields and Constants

    #region ** Fields

    /// <summary>
    /// Converter for markup passed to the Text and HtmlText setters, created once per range.
    /// </summary>
    private XHTMLConverter _converter = new XHTMLConverter(36);

    #endregion ** fields

    #region ** Nested types

    /// <summary>
    /// Signature shared by the node-processing methods: two sibling edge nodes, the style and an
    /// optional behaviour.
    /// </summary>
    private delegate void ProcessAdjacentNodesDelegate <T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour) where T : class ;
    /// <summary>
    /// Signature of a per-node style test used when no behaviour is given.
    /// </summary>
    private delegate bool StyleCheckingConditionDelegate <T>(XmlNode node, T style) where T : class;

    #region ** type ApplyStyleBehaviour

    /// <summary>
    /// Guards formatting passes by style type and collects created inline nodes for merging after
    /// the pass; IsChanged tells ClearFormatting whether anything was applied or removed.
    /// </summary>
    internal class ApplyStyleBehaviour : IApplyStyleBehaviour {
      #region ** Fields

      private NormeRel editor;
      private readonly bool isCharacterStyle;
      private readonly bool isInlineStyle;
      private List<XmlNode> appliedNodes;
      private C1StyleType styleType;
      private bool isChanged;
      private bool removeElementsWithoutAttributesOnly;
      #endregion

      #region ** Constructors

      public ApplyStyleBehaviour(NormeRel editor, C1StyleType styleType, bool isInlineStyle, bool removeElementsWithoutAttributesOnly) {
        this.appliedNodes = new List<XmlNode>();
        this.isChanged = false;
        this.editor = editor;
        this.styleType = styleType;
        // Bit 1 marks a character style.
        this.isCharacterStyle = ((int)styleType & 1) > 0;
        this.isInlineStyle = isInlineStyle;
        // When set, elements still carrying attributes are kept on removal.
        this.removeElementsWithoutAttributesOnly = removeElementsWithoutAttributesOnly;
      }
      #endregion

      #region ** Properties

      public bool IsChanged {
        get { return isChanged; }
      }
      #endregion

      #region ** Methods

      public void BeforeApplying() {
        // Each pass starts with a fresh list.
        appliedNodes = new List<XmlNode>();
      }

      public void StyleApplying(XmlNode node, ref ApplyStyleAction action) {

        // Type Any never redirects an action.
        if (styleType == C1StyleType.Any) {
          return;
        }

        // Setting attributes on an element, or removing attributes from any node, is redirected to
        // the children when the element's schema category does not fit the style type.
        if (node.NodeType == XmlNodeType.Element && action == ApplyStyleAction.CreateAttribute
          || action == ApplyStyleAction.RemoveAttribute) {
          if (!IsCorrectStyleTypeForElementName(node)) {
            action = ApplyStyleAction.Continue;
            return;
          }
        }
        else if(node.NodeType == XmlNodeType.Text && action == ApplyStyleAction.Nothing) {
          // Text that would be wrapped in a span is skipped unless this is a character style.
          if (!isCharacterStyle) {
            action = ApplyStyleAction.Cancel; // skip it                
            return;
          }
        }
        else if (action == ApplyStyleAction.RemoveElement && removeElementsWithoutAttributesOnly) {

          // An element that still carries attributes is not unwrapped.
          if (XmlNodeHelper.NodeHasAttributes(node)) {
              action = ApplyStyleAction.Cancel;
          }
        }
      }

      public void OnValidate(ref bool validate) {}

      /// <summary>
      /// Inline-level nodes created, wrapped or given attributes are remembered for merging; any
      /// applied step marks the behaviour as changed.
      /// </summary>
      public void StyleApplied(XmlNode node, ApplyStyleAction action) {
        if (action == ApplyStyleAction.CreateAttribute
          || action == ApplyStyleAction.CreateElementInside
          || action == ApplyStyleAction.CreateElementOutside
          || action == ApplyStyleAction.Nothing) {
          Element schemaElement = editor.XMLValidator.GetSchemaElement(node.Name);
          if (schemaElement != null && schemaElement.IsInlineLevelElement()) {
            appliedNodes.Add(node);
          }
        }
        isChanged = true;
      }

      public void AfterApplying() {
        // For character styles the remembered nodes are handed to MergeNeighbourNodesWithSameName.
        if(this.isCharacterStyle) {
          XmlNodeHelper.MergeNeighbourNodesWithSameName(appliedNodes, true);
        }
      }

      /// <summary>
      /// Tags fit by bit: paragraph elements with bit 2, inline with bit 1, list with bit 8, table
      /// with bit 4; for inline CSS, span is the only inline element that fits.
      /// </summary>
      private bool IsCorrectStyleTypeForElementName(XmlNode n) {

        Element schemaElement = editor.XMLValidator.GetSchemaElement(n.Name);
        if(schemaElement == null)
          return false;

        if(this.isInlineStyle && schemaElement.IsInlineLevelElement() && n.Name != "span")
          return false;

        if(schemaElement.IsParagraphElement() && ((int)styleType & 2) > 0) {
          return true;
        }

        if(schemaElement.IsInlineLevelElement() && ((int)styleType & 1) > 0) {
          return true;
        }

        if(schemaElement.IsListElement() && ((int)styleType & 8) > 0) {
          return true;
        }

        return schemaElement.IsTableElement() && ((int)styleType & 4) > 0;
      }
      #endregion
    }
    #endregion

    #region ** type CheckInlineStyleBehaviour

    /// <summary>
    /// Reads one CSS property across the range; Value holds the first value found.
    /// </summary>
    internal class CheckInlineStyleBehaviour : ICheckForStyleBehaviour {
      private string name;
      private string value;
      private C1StyleType styleType;
      private XmlValidator validator;
      public string Value {
        get { return this.value; }
      }
      public CheckInlineStyleBehaviour(string name, C1StyleType styleType, XmlValidator xmlValidator) {
        this.value = null;
        this.name = name;
        this.styleType = styleType;
        this.validator = xmlValidator;
      }
      #region ICheckForStyleBehaviour Members
      public void BeforeCheck() { }
      public bool CheckForStyle(XmlNode node) {
        if (!(node is XmlElement))
          return false;

        // Elements outside the style type do not count.
        if (!validator.IsTagOfStyleType(node.Name, (StyleType)styleType))
          return false;

        InlineStyleSupport styles = new InlineStyleSupport((node as XmlElement).GetAttribute("style"));
        if (styles.HasAttribute(this.name)) {
          string styleValue = styles.GetAttribute(this.name);
          // The first value found is recorded, and later ones must match it ignoring case.
          if (this.value == null) {
            this.value = styleValue;
            return true;
          }
          return String.Compare(this.value, styleValue, true) == 0;
        }

        return false;
      }
      public void AfterCheck(bool isApplied) { }
      #endregion
    }

    #endregion ** Type CheckInlineStyleBehaviour

    #region ** type FindTagCheckBehaviour

    internal class FindTagCheckBehaviour : ICheckForStyleBehaviour {
      private List<XmlNode> nodes;
      private List<string> tags;
      public FindTagCheckBehaviour(XHTMLTagIndexes tag) {
        // The tag's names come as one '|'-separated string.
        tags = new List<string>(Common.Tags.GetTag(tag).Split('|'));
        nodes = new List<XmlNode>();
      }
      #region ICheckForStyleBehaviour Members
      public XmlNode FoundNode {
        get { return nodes.Count > 0 ? nodes[0] : null; }
      }
      public void BeforeCheck() { }
      public bool CheckForStyle(XmlNode node) {
        if (tags.Contains(node.Name)) {
          nodes.Add(node);
        }
        // Always false, so the check only collects matching nodes.
        return false;
      }
      public void AfterCheck(bool isApplied) { }
      #endregion
    }
    #endregion ** type FindTagCheckBehaviour

    #region ** types GetTagsCheckBehaviour

    internal class GetTagsCheckBehaviour : ICheckForStyleBehaviour {
      private List<XmlNode> nodes;
      private C1StyleType styleType;
      private XmlValidator validator;
      public GetTagsCheckBehaviour(C1StyleType styleType, XmlValidator xmlValidator) {
        this.styleType = styleType;
        this.validator = xmlValidator;
        this.nodes = new List<XmlNode>();
      }
      public List<XmlNode> Nodes {
        get { return nodes; }
      }
      #region ICheckForStyleBehaviour Members
      public void BeforeCheck() { }
      public bool CheckForStyle(XmlNode node) {
        // Only the last collected node is compared, so a chain of nested matches gets one entry;
        // an unrelated match in between starts a new comparison.
        if (this.validator.IsTagOfStyleType(node.Name, (StyleType)this.styleType)) {
          int l = nodes.Count;
          // sometimes we get a chain of nodes..
          // sometimes we get parent nodes before their children
          // we want to get whole chain once and skip subsequent children or parents
          if (l == 0 || !(XmlNodeHelper.AreNodesInParentChildRelationship(node, nodes[l-1]) || XmlNodeHelper.AreNodesInParentChildRelationship(nodes[l-1], node)))
          nodes.Add(node);
        }
        return false;
      }
      public void AfterCheck(bool isApplied) { }
      #endregion
    }

    #endregion

    #region ** type CheckForStyleAppliedBehaviour

    /// <summary>
    /// Sets IsApplied once any element carries the CSS property and never resets it; returning
    /// false keeps the check walking.
    /// </summary>
    internal class CheckForStyleAppliedBehaviour : ICheckForStyleBehaviour {
      private string styleName;
      private bool isApplied;
      public CheckForStyleAppliedBehaviour(string styleName) {
        this.styleName = styleName;
      }
      public bool IsApplied {
        get { return this.isApplied; }
      }
      #region ** ICheckForStyleBehaviour Members
      void ICheckForStyleBehaviour.BeforeCheck() { }
      bool ICheckForStyleBehaviour.CheckForStyle(XmlNode node) {
        if ((node is XmlElement)) {
          string value = (node as XmlElement).GetAttribute("style");
          InlineStyleSupport styleSupport = new InlineStyleSupport(value);
          if (styleSupport.HasAttribute(this.styleName)) {
            this.isApplied = true;
          }
        }
        return false;
      }
      void ICheckForStyleBehaviour.AfterCheck(bool isApplied) { }
      #endregion
    }
    #endregion ** type CheckForStyleAppliedBehaviour

    #region ** type ApplyListBehaviour

    internal class ApplyListBehaviour : IApplyStyleBehaviour {
      private List<XmlNode> nodes;
      private XmlNode firstNode;

      public XmlNode Node {
        get { return firstNode; }
      }

      void IApplyStyleBehaviour.BeforeApplying() {
        nodes = new List<XmlNode>();
        firstNode = null;
      }

      void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action) { }

      void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action) {
        nodes.Add(node);
      }

      void IApplyStyleBehaviour.OnValidate(ref bool validate) { }

      void IApplyStyleBehaviour.AfterApplying() {
        // With exactly one created node, its deepest single-child descendant is kept for caret
        // placement.
        if (nodes.Count == 1) {
          firstNode = nodes[0];
          while (firstNode.ChildNodes.Count == 1) {
            firstNode = firstNode.FirstChild;
          }
        }

        // All recorded nodes are then handed to MergeNeighbourNodesWithSameName.
        XmlNodeHelper.MergeNeighbourNodesWithSameName(nodes, false);

      }
    }
    #endregion type ApplyListBehaviour

    #region ** type RemoveStyleBehaviour

    internal class RemoveStyleBehaviour : IApplyStyleBehaviour {
      private bool hasItemToOperate;

      public RemoveStyleBehaviour(bool willApplyLater) {
        this.hasItemToOperate = willApplyLater;
      }

      void IApplyStyleBehaviour.BeforeApplying() { }

      void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action) { }

      void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action) { }

      /// <summary>
      /// Validation is skipped when a style is applied right after, so the intermediate state is
      /// not checked.
      /// </summary>
      void IApplyStyleBehaviour.OnValidate(ref bool validate) {
        validate = !hasItemToOperate;
      }

      void IApplyStyleBehaviour.AfterApplying() { }
    }
    #endregion type RemoveStyleBehaviour

    #region ** type ApplyBlockquoteTag

    internal class ApplyBlockquoteTag : IApplyStyleBehaviour {
      void IApplyStyleBehaviour.BeforeApplying() { }
      void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action) {
        // Turns the rename action into enclosing, so a blockquote wraps the node instead of
        // replacing its tag.
        if (action == ApplyStyleAction.Nothing) {
          action = ApplyStyleAction.CreateElementOutside;
        }
      }
      void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action) { }
      void IApplyStyleBehaviour.OnValidate(ref bool validate) {}
      void IApplyStyleBehaviour.AfterApplying() { }
    }

    #endregion

    #region ** type RemoveBlockquoteTag

    /// <summary>
    /// Defers removal: every unwrap is cancelled during the pass, blockquotes not directly inside
    /// another are recorded, and after the pass only the outermost recorded ones are removed.
    /// </summary>
    internal class RemoveBlockquoteTag : IApplyStyleBehaviour {
      private XmlNamespaceManager nsmanager;
      public List<XmlNode> Nodes {
        get { return nodes; }
      }
      private List<XmlNode> nodes = new List<XmlNode>();

      private void FillNameManager(XmlNode n) {
        if (nsmanager == null) {
          if (n != null) {
            // The namespace manager, keyed "xhtml", is built once from the first node seen.
            nsmanager = new XmlNamespaceManager(n.OwnerDocument.NameTable);
            nsmanager.AddNamespace("xhtml", n.OwnerDocument.DocumentElement.NamespaceURI);
          }
        }
      }

      void IApplyStyleBehaviour.BeforeApplying() { }
      void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action) {
        if (node != null && action == ApplyStyleAction.RemoveElement) {
          FillNameManager(node);
          if (String.Equals(node.Name, "blockquote", StringComparison.OrdinalIgnoreCase)) {
            // A blockquote directly inside another blockquote is not recorded.
            if (!String.Equals(node.ParentNode.Name, "blockquote", StringComparison.OrdinalIgnoreCase)) {
              nodes.Add(node);
            }
          }
          action = ApplyStyleAction.Cancel;
        }
      }
      void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action) { }
      void IApplyStyleBehaviour.OnValidate(ref bool validate) { }
      void IApplyStyleBehaviour.AfterApplying() {
        List<XmlNode> nodesToRemove = new List<XmlNode>();
        for (int i = 0; i < Nodes.Count; i++) {
          for (int j = i + 1; j < Nodes.Count; j++) {
            // A recorded node inside another recorded node is excluded, so only the outermost one
            // is removed.
            if (XmlNodeHelper.AreNodesInParentChildRelationship(Nodes[i],Nodes[j])) {
              nodesToRemove.Add(Nodes[j]);
            }
            else if (XmlNodeHelper.AreNodesInParentChildRelationship(Nodes[j], Nodes[i])) {
              nodesToRemove.Add(Nodes[i]);
            }
          }
        }
        foreach (XmlNode node in Nodes) {
          if (!nodesToRemove.Contains(node)) {
            XmlNodeHelper.RemoveNode(node, false);
          }
        }
      }
    }

    #endregion
    #endregion
  }
}
