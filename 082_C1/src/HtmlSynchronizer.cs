/*
 * Keeps an XML copy of an HTML document in step with the live MSHTML DOM shown in the editor's
 * browser. LoadBodyContent gives every body element a new id and copies the whole body into the
 * xml body node. ApplyMarkupChanges takes the two markup pointers of an edit and turns each end
 * into a MarkupSyncState that finds the matching xml node and an insert position. It merges the
 * two states, collects the xml nodes in between as NodeChange entries, and then clears, removes
 * and rewrites that region through CopyElementContent. Changes that only touch one element's
 * attribute take a shorter path, and ids and anchor names met on the way are made unique, with
 * AnchorRegistry caching name owners for one pass. COM objects fetched along the way are released
 * through ComHelper.DisposeIDispatchLocalObject once they are used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Win.NormeRel.Internal.HTML;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;

#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0168
#pragma warning disable 0219

/// <summary>
/// Synchronizes changes made in the browser document with the xml document.
/// </summary>
internal class HtmlSynchronizer
{
  #region Fields

  /// <summary>
  /// Non-breaking space (U+00A0), appended as a real text node by CopyElementContent.
  /// </summary>
  private readonly char m_NbspChar = Char.ConvertFromUtf32(0xa0).ToCharArray()[0];
  /// <summary>
  /// Pattern for an empty element with two attributes: {0} is the tag name and is reused for the
  /// closing tag, {1}={2} and {3}={4} are attribute name and value pairs written without quotes, as
  /// NormalizeMarkupPointers fills them with id and class.
  /// </summary>
  private const string EMPTY_ELEMENT = "<{0} {1}={2} {3}={4}></{0}>";

  /// <summary>
  /// Supplies the document processor (id creation, html-to-xml conversion, tag definitions) and the
  /// tag classification checks used below.
  /// </summary>
  private NormeRel m_editor;
  /// <summary>
  /// Browser of the latest ApplyMarkupChanges call, read by the id, anchor and range helpers;
  /// LoadBodyContent does not set it, so those helpers depend on ApplyMarkupChanges having run
  /// first.
  /// </summary>
  private C1WebBrowserBase m_Browser;
  /// <summary>
  /// _mapTargetElementName - helper class that stores target names stored at element level
  /// </summary>
  private AnchorRegistry _mapTargetElementName = new AnchorRegistry();

  #endregion

  #region Constructor

  /// <summary>
  /// Only stores the editor; m_Browser stays null until ApplyMarkupChanges is called.
  /// </summary>
  public HtmlSynchronizer(NormeRel editor)
  {
    m_editor = editor;
  }

  #endregion

  #region Public Methods

  /// <summary>
  /// Set id attribute value for the elements and load the body content.
  /// </summary>
  /// <param name="document"></param>
  /// <param name="_xmlDoc"></param>
  public void LoadBodyContent(C1WebBrowserBase document, XmlDocument _xmlDoc)
  {
    // A document without a body is left as it is, and the xml is not touched.
    IHTMLDocument2 mshtmlDocument = document.Document;

    IHTMLElement body = mshtmlDocument.body;
    if (body == null)
      return;

    // body.all yields every element below body at any depth, and each one gets a new id from the
    // document processor, replacing any id it had; GetChanges later falls back to the body for an
    // element with no id.
    IHTMLElementCollection elements = body.all as IHTMLElementCollection;
    foreach (IHTMLElement elem in elements)
    {
      // The wrapper is released right after the id is set because the loop holds one COM reference
      // per element.
      elem.id = m_editor.DocumentProcessorInstance.TryCreateUniqueID();

      ComHelper.DisposeIDispatchLocalObject(elem);
    }
    ComHelper.DisposeIDispatchLocalObject(elements);

    // Assert throws EditorException unless the xml document has exactly one body element.
    XmlNodeList list = _xmlDoc.GetElementsByTagName("body");
    Assert(list.Count == 1);
    if (list.Count != 1)
      return;

    // The browser url, cleaned by CleanUrl, is passed through to ConvertToXml.
    CopyElementContent(body, list[0], DocumentElements.CleanUrl(mshtmlDocument.url, false));

    // Released only after CopyElementContent has read its outerHTML and used its document.
    ComHelper.DisposeIDispatchLocalObject(body);
  }

  /// <summary>
  /// Apply the markup changes to the xml document.
  /// </summary>
  /// <param name="document"></param>
  /// <param name="xmlDoc"></param>
  /// <param name="changes"></param>
  /// <param name="success"></param>
  public void ApplyMarkupChanges(C1WebBrowserBase document, XmlDocument xmlDoc, CommandEventArgs changes, out bool success)
  {
    // Stored for the helpers that read m_Browser during this call: UnApplyElementTarget,
    // NormalizeMarkupPointers, EnsureUniqueId and UnApplyAllInnerNodes.
    m_Browser = document;
    IHTMLDocument2 mshtmlDocument = document.Document;
    // Stays false on the single-element path and whenever the first pass fails.
    success = false;

    // Apply change by element (attribute change)
    if (changes.DestElement != null)
    {
      // An attribute change on one element needs no pointer work and no node removal.
      this.ApplyChangeByElement(mshtmlDocument, xmlDoc, changes);
      return;
    }

    // Rebuilt on each pass, so the states used after the loop come from the last pass that ran.
    MarkupSyncState firstChanges = null;
    MarkupSyncState lastChanges = null;
    // Filled by GetNodesToRemove and then extended by NormalizeMarkupPointers with final entries.
    List<NodeChange> nodesToRemove = new List<NodeChange>();

    // Loop twice: First time normalize end points,
    // second time apply change on xml document.
    for (int iLoop = 0; iLoop <= 1; iLoop++)
    {
      // Clamps both endpoints to the body content before they are mapped to xml nodes.
      this.NormalizeEmptyElement(document.Document, changes);

      // The first endpoint looks to its right and the last to its left, so each state lands on
      // content just inside the edited range.
      firstChanges = this.GetFirstChanges(document, xmlDoc, changes.FirstEndPoint, true);
      lastChanges = this.GetFirstChanges(document, xmlDoc, changes.LastEndPoint, false);

      // Check can change the nodes
      bool bSetDone = firstChanges.MergeWith(lastChanges);
      Assert(bSetDone);

      if (!bSetDone)
      {
          throw new EditorException();
      }

      // Decided from the merged positions, before pass 0 can change the document.
      nodesToRemove = this.GetNodesToRemove(firstChanges, lastChanges);

      // Check first time
      if (iLoop == 0)
      {
        // Short-circuit: ApplyFirstEndPoint runs only when the command asks for pointer
        // normalization, and otherwise success stays false and the loop ends after pass 0.
        success = changes.NormalizeMarkupPointers && this.ApplyFirstEndPoint(mshtmlDocument, xmlDoc, changes, nodesToRemove);
        // Runs whether or not the paste succeeded, calling UnApplyRTag on each element between the
        // endpoints.
        this.UnApplyAllInnerNodes(mshtmlDocument, changes);

        if (!success)
          break;
      }
    }
    // The caret is normalized only after both passes have completed.
    if (success)
      changes.Caret.NormalizeCaret();

    // Remove nodes in region
    this.UnApplyAllInnerNodes(nodesToRemove, false);

    // Apply change
    firstChanges.WriteChanges(lastChanges, changes.NormalizeMarkupPointers);

    // Remove nodes in remaing region
    this.UnApplyAllInnerNodes(nodesToRemove, true);

    // Commit final changes
    firstChanges.Finish();
    lastChanges.Finish();
  }

  /// <summary>
  /// Copy the content of the html element into the xml node.
  /// </summary>
  /// <param name="element"></param>
  /// <param name="node"></param>
  /// <param name="url"></param>
  public void CopyElementContent(IHTMLElement element, XmlNode node, string url)
  {
    // Empty or missing outerHTML clears the xml node's content.
    string outerHtml = element.outerHTML;
    if (string.IsNullOrEmpty(outerHtml))
    {
      node.InnerXml = "";
      return;
    }

    // The element's own outerHTML is converted and becomes the node's InnerXml.
    string xml = m_editor.DocumentProcessorInstance.ConvertToXml(outerHtml, url);
    // When the element has an inline white-space style, the converted xml is replaced by the raw
    // text of its first child with each CR turned into LF, so "a\r\nb" becomes "a\n\nb"; a first
    // child that is not a text node leaves the conversion as it is.
    if (!string.IsNullOrEmpty(element != null ? element.style?.whiteSpace : null))
    {
      IHTMLDOMNode firstChild = ((IHTMLDOMNode)element).firstChild;
      string text = firstChild != null ? firstChild.nodeValue as string : null;
      if (!string.IsNullOrEmpty(text))
      {
        // Assigned below as InnerXml, so this text is parsed as xml markup.
        xml = text.Replace("\r", "\n");
      }
    }
    node.InnerXml = xml;

    // Content elements that ended up empty but showed &nbsp; in the browser get a real U+00A0
    // character, so the emptiness survives the xml round trip.
    if (string.IsNullOrEmpty(node.InnerText))
    {
      EditorSchema.TagDefinition tagDefinition = m_editor.DocumentProcessorInstance.GetParserInfo(node.Name);
      // Only tags that may hold content and are not void get the nbsp treatment.
      if (tagDefinition != null && tagDefinition.CanHaveContent() && !tagDefinition.IsVoid())
      {
        IHTMLDocument2 doc = element.document as IHTMLDocument2;
        IHTMLBodyElement body = doc.body as IHTMLBodyElement;
        // A text range over the element gives the html as the browser renders it, which is where
        // an &nbsp; shows up although the converted xml is empty.
        IHTMLTxtRange range = body.createTextRange();
        range.moveToElementText(element);
        if ((range.htmlText ?? string.Empty).ToLowerInvariant().Contains("&nbsp;"))
        {
          bool appendNbsp = true;
          // With markup present, the code descends through single-child chains to the innermost
          // node; for example <p><span></span></p> reaches span, and the nbsp goes there only if
          // span has no children, is a text container and is neither void nor a table element.
          if (!string.IsNullOrEmpty(node.InnerXml))
          {
            while (node != null && node.ChildNodes.Count == 1)
            {
              node = node.FirstChild;
            }
            appendNbsp = node != null && node.ChildNodes.Count == 0 &&
              m_editor.DocumentProcessorInstance.IsTextContainerTag(node.Name) &&
              !DomHelper.IsVoidElement(node.Name) && !DomHelper.IsTableElement(node.Name);
          }
          if (appendNbsp)
          {
            // Appended to the reassigned node, which is the innermost node when markup was present
            // and the original node when it was empty.
            node.AppendChild(node.OwnerDocument.CreateTextNode(m_NbspChar.ToString()));
          }
        }
        ComHelper.DisposeIDispatchLocalObject(doc);
        ComHelper.DisposeIDispatchLocalObject(body);
        ComHelper.DisposeIDispatchLocalObject(range);
      }
    }
  }

  #endregion

  #region Private Methods

  /// <summary>
  /// Normaliza the empty element.
  /// </summary>
  /// <param name="document"></param>
  /// <param name="changes"></param>
  private void NormalizeEmptyElement(IHTMLDocument2 document, CommandEventArgs changes)
  {
    // Without a body there is nothing to clamp against.
    IHTMLElement body = document.body;
    if (body == null)
    {
      return;
    }
    // One pointer is reused for both bounds of the body content.
    IMarkupPointer beginPointer;
    ((IMarkupServices)document).CreateMarkupPointer(out beginPointer);
    if (beginPointer == null)
    {
      return;
    }
    // Just after the body start tag; any endpoint left of it, such as one still before the body,
    // is moved onto it.
    beginPointer.MoveAdjacentToElement(body, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
    bool isLeft;
    changes.FirstEndPoint.IsLeftOf(beginPointer, out isLeft);
    if (isLeft)
    {
      changes.FirstEndPoint.MoveToPointer(beginPointer);
    }
    changes.LastEndPoint.IsLeftOf(beginPointer, out isLeft);
    if (isLeft)
    {
      changes.LastEndPoint.MoveToPointer(beginPointer);
    }
    // Just before the body end tag; endpoints right of it are pulled back, so both end up inside
    // the body content.
    beginPointer.MoveAdjacentToElement(body, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
    bool isRight;
    changes.FirstEndPoint.IsRightOf(beginPointer, out isRight);
    if (isRight)
    {
      changes.FirstEndPoint.MoveToPointer(beginPointer);
    }
    changes.LastEndPoint.IsRightOf(beginPointer, out isRight);
    if (isRight)
    {
      changes.LastEndPoint.MoveToPointer(beginPointer);
    }
    // Releases the scratch pointer and the body reference taken above.
    ComHelper.DisposeIDispatchLocalObject(beginPointer);
    ComHelper.DisposeIDispatchLocalObject(body);
  }

  /// <summary>
  ///  ApplyChangeByElement.
  /// </summary>
  /// <param name="mshtmlDocument"></param>
  /// <param name="xmlDoc"></param>
  /// <param name="changes"></param>
  private void ApplyChangeByElement(IHTMLDocument2 mshtmlDocument, XmlDocument xmlDoc, CommandEventArgs changes)
  {
    // Second guard on DestElement, since ApplyMarkupChanges already checked it.
    if (changes.DestElement == null)
      return;
    string elementName = changes.DestElement.tagName.ToLowerInvariant();
    // Id changes are not copied to the xml except on html, head and body, because ids of other
    // elements are set by this class (LoadBodyContent, EnsureUniqueId).
    if (!string.IsNullOrEmpty(changes.ElementAttribute) &&
      changes.ElementAttribute.ToLowerInvariant() == "id" &&
      elementName != "html" && elementName != "head" && elementName != "body")
    {
      return;
    }

    // Clears style width and height that duplicate the img attributes before the attributes are
    // read.
    if (elementName == "img")
      this.FixImgElement(changes.DestElement);

    XmlElement xmlEle = null;
    // An element with no xml counterpart is skipped.
    ComHelper.GetXmlElementByIHTMLElement(xmlDoc, out xmlEle, changes.DestElement, false);
    if (xmlEle == null)
      return;
    // Only the attribute name before the first dot counts, lower-cased; "style.color" becomes
    // "style".
    int pos = changes.ElementAttribute.IndexOf(".");
    string attr = pos >= 0 ? changes.ElementAttribute.Substring(0, pos) : changes.ElementAttribute;
    attr = attr.ToLowerInvariant();

    // The tag definition judges the attribute and its current MSHTML value: true copies the
    // element's attributes into the xml element, false calls SetMshtmlAttr on the element and
    // leaves the xml unchanged.
    bool useMethod = this.m_editor.DocumentProcessorInstance.GetParserInfo(xmlEle.Name).GetAttribute(attr, ComHelper.GetMshtmlAttr(changes.DestElement, attr));

    if (useMethod)
      ComHelper.UpdateXmlElementAttributes(changes.DestElement, xmlEle, DocumentElements.CleanUrl(mshtmlDocument.url, false), attr);
    else
      ComHelper.SetMshtmlAttr(changes.DestElement, attr);
  }

  /// <summary>
  /// Manually apply first end point
  /// </summary>
  /// <param name="mshtmlDocument"></param>
  /// <param name="xmlDoc"></param>
  /// <param name="changes"></param>
  /// <param name="nodes"></param>
  /// <returns></returns>
  private bool ApplyFirstEndPoint(IHTMLDocument2 mshtmlDocument, XmlDocument xmlDoc, CommandEventArgs changes, List<NodeChange> nodes)
  {
    // Returns whether html was pasted, and the caller treats false as a failed first pass.
    bool apply = false;
    IMarkupServices markup = (IMarkupServices)mshtmlDocument;
    // Create text range
    IHTMLTxtRange range = ComHelper.GetTextRange(mshtmlDocument);
    IHTMLElement element;

    // move range to pointers
    markup.MoveRangeToPointers(changes.FirstEndPoint, changes.LastEndPoint, range);
    // Optionally deletes a trailing "~" line inside the range before its html is read.
    if (changes.RemoveEmptyElements)
    {
      this.RemoveEmptyElements(range);
    }
    // Snapshot taken before NormalizeMarkupPointers can paste placeholders into the body.
    string strNormalized = range.htmlText;
    element = range.parentElement();
    string tmpTagName = element.tagName.ToLowerInvariant();
    ComHelper.DisposeIDispatchLocalObject(element);

    // May paste placeholder elements or delete editor elements, adding final entries to nodes for
    // removal after WriteChanges.
    this.NormalizeMarkupPointers(mshtmlDocument, xmlDoc, nodes);
    // A non-blank selection inside a text block other than body, which is not a marker or comment,
    // gets no paste here: false is returned and the caller writes the pass 0 states.
    if (!string.IsNullOrEmpty(strNormalized) && !ComHelper.IsBlank(strNormalized) &&
      m_editor.IsTextBlockTag(tmpTagName) && tmpTagName != "body" && !HtmlCommentDesigner.IsMarkerOrComment(element))
    {
      ComHelper.DisposeIDispatchLocalObject(range);
      return false;
    }

    // Makes ids and anchor names in the range unique, fixing img and object paths when the command
    // asks.
    this.UnApplyElementTarget(range, false, changes.FixImgElementAttrs);
    ComHelper.DisposeIDispatchLocalObject(range);

    IHTMLTxtRange tempRange;
    bool isEmptyRange;
    string value;

    // GetRange widens to the block elements around both endpoints, and isEmptyRange comes back
    // true when that block is the body.
    tempRange = this.GetRange(mshtmlDocument, changes, out isEmptyRange, out value);

    element = tempRange.parentElement();
    tmpTagName = element.tagName.ToLowerInvariant();
    ComHelper.DisposeIDispatchLocalObject(element);

    // A range under body, a container or a list is treated as a whole-body fragment: value
    // "<li>a</li>" becomes "<body><li>a</li></body>" and isEmptyRange is set.
    if (!isEmptyRange)
    {
      if (tmpTagName == "body" || this.m_editor.IsContainerTag(tmpTagName) || this.m_editor.IsListTag(tmpTagName))
      {
        isEmptyRange = true;
        value = "<body>" + value + "</body>";
      }
    }

    // Get html text of current selection
    string htmlText = this.m_editor.DocumentProcessorInstance.GetHtmlByAttribute(value, isEmptyRange, out apply);

    IHTMLElement fixHtmlElement = tempRange.parentElement();

    // An empty table cell with no content gets a paragraph with a new id and an &nbsp;, so the
    // paste leaves the cell with a block inside.
    if ((fixHtmlElement is IHTMLTableCell) && string.IsNullOrEmpty(value) &&
      string.IsNullOrEmpty(fixHtmlElement.innerHTML))
    {
      apply = true;
      htmlText = string.Format("<p {0}=\"{1}\">&nbsp;</p>", AttributeKeys.AttributeNames.Id, m_editor.DocumentProcessorInstance.TryCreateUniqueID());
    }

    ComHelper.DisposeIDispatchLocalObject(fixHtmlElement);

    if (apply)
    {
      // Move pointer position to range
      markup.MovePointersToRange(tempRange, changes.FirstEndPoint, changes.LastEndPoint);

      // Insert html text at the selected position
      try
      {
        // CaretHelper is created before pasteHTML and ApplyOffset is called after it, so the two
        // calls bracket the paste.
        CaretHelper caret = new CaretHelper(mshtmlDocument);

        tempRange.pasteHTML(htmlText);

        caret.ApplyOffset();

        // Reselects the pasted range and sets the endpoints to it.
        ComHelper.SelectRange(mshtmlDocument, tempRange, changes.FirstEndPoint, changes.LastEndPoint);

        // unId true leaves anchor names alone; element ids in the pasted html are still made
        // unique.
        this.UnApplyElementTarget(tempRange, true, false);
      }
      catch
      {
        // Any failure during paste or reselection surfaces as EditorException.
        throw new EditorException();
      }
    }

    ComHelper.DisposeIDispatchLocalObject(tempRange);

    return apply;
  }

  /// <summary>
  /// Remove empty elements (like empty text)
  /// </summary>
  /// <param name="range"></param>
  private void RemoveEmptyElements(IHTMLTxtRange range)
  {
    // Empty range text means there is nothing to check.
    string text = range.text;
    if (string.IsNullOrEmpty(text))
    {
      return;
    }

    // Acts only when the range text has a line starting with "~" and the clipboard text does not
    // contain the same CR LF tilde sequence.
    if (text.Contains("\r\n~") && !Clipboard.GetText().Contains("\r\n~"))
    {
      // The search runs on a duplicate, and each hit must still lie inside the original range.
      IHTMLTxtRange tempRange = range.duplicate();
      tempRange.collapse(false);

      bool removed = false;
      while (!removed)
      {
        if (!tempRange.findText("~", 1, 1) || !range.inRange(tempRange))
        {
          break;
        }

        // A copy is stretched from the hit to the range end; if that tail no longer contains
        // "\r\n~", the hit is the one to delete. For text "a\r\n~b" the tail from "~" is "~b", so
        // the hit is taken.
        IHTMLTxtRange tempRange2 = tempRange.duplicate();
        tempRange2.setEndPoint("EndToEnd", range);

        text = tempRange2.text;
        if (!text.Contains("\r\n~"))
        {
          removed = true;
        }
        else
        {
          // Otherwise the range is collapsed to the hit's start and the search repeats.
          tempRange.collapse(true);
        }

        ComHelper.DisposeIDispatchLocalObject(tempRange2);
      }

      if (removed)
      {
        // Pasting an empty string deletes the found "~".
        tempRange.pasteHTML("");
      }

      ComHelper.DisposeIDispatchLocalObject(tempRange);
    }
  }

  /// <summary>
  /// Unapplies the element target.
  /// </summary>
  /// <param name="range"></param>
  /// <param name="unId">if set to <c>true</c> the anchor names are not made unique.</param>
  /// <param name="fixImg">if set to <c>true</c> [fix img].</param>
  private void UnApplyElementTarget(IHTMLTxtRange range, bool unId, bool fixImg)
  {
    // Clears the name cache so the first lookup in this pass rebuilds it from the current
    // document.
    _mapTargetElementName.Reset();
    foreach (IHTMLElement elem in ComHelper.GetTextRangeElements(m_Browser.Document, range))
    {
      // EnsureUniqueId returns true only when it deleted the element, and a deleted element gets
      // no further fixes.
      if (!this.EnsureUniqueId(elem))
      {
        if (!unId)
        {
          // Anchors (a and the tagDr tag) whose name is taken by another element get a new name,
          // which is recorded so later elements in this same pass see it as taken.
          if (string.Compare(elem.tagName, "a", true) == 0 || string.Compare(elem.tagName, AttributeKeys.ElementNames.tagDr, true) == 0)
          {
            string name = elem.getAttribute("name", 0) as string;
            if (!string.IsNullOrEmpty(name))
            {
              string uniqueName = this.EnsureUniqueIdString(elem, AnchorMode.Unique, name);
              if (uniqueName != name)
              {
                elem.setAttribute("name", uniqueName, 0);
                _mapTargetElementName.Record(elem, uniqueName);
              }
            }
          }
        }

        // img and object paths are fixed only with fixImg, while img style sizes are normalized
        // for every img.
        string tagName = elem.tagName.ToLowerInvariant();
        if (fixImg)
        {
          if (tagName == "img")
          {
            this.FixImgSourceElement(elem);
          }
          else if (tagName == "object")
          {
            this.FixObjectElement(elem);
          }
        }

        if (tagName == "img")
          FixImgElement(elem);
      }

      // Each enumerated element is released, deleted or not.
      ComHelper.DisposeIDispatchLocalObject(elem);
    }
  }

  /// <summary>
  /// Normalize markup pointers.
  /// </summary>
  /// <param name="mshtmlDocument"></param>
  /// <param name="xmlDoc"></param>
  /// <param name="items"></param>
  /// <returns></returns>
  private bool NormalizeMarkupPointers(IHTMLDocument2 mshtmlDocument, XmlDocument xmlDoc, List<NodeChange> items)
  {
    // True when placeholders were pasted or editor elements were deleted.
    bool fixed_id = false;

    // Valid ids of the scheduled xml nodes and all their descendants.
    List<string> fixedIDList = GetIDValueList(items);
    if (fixedIDList.Count > 0)
    {
      // Valid ids of the tagID elements still present in the browser body.
      IHTMLElementCollection orignalIDs = ((IHTMLElement2)m_Browser.Document.body).getElementsByTagName(AttributeKeys.ElementNames.tagID);
      List<string> domList = new List<string>();
      foreach (IHTMLElement elem in orignalIDs)
      {
        string strid = elem.id;
        if (DocumentElements.IsValidityID(strid))
        {
          domList.Add(strid);
        }
      }

      StringBuilder strAfterHtml = new StringBuilder();
      StringBuilder strEverywhereHtml = new StringBuilder();
      List<string> findList = new List<string>();
      List<string> editorIDList = new List<string>();

      // findList holds ids that the xml still has but the browser has lost.
      foreach (string strID in fixedIDList)
      {
        if (!domList.Contains(strID))
        {
          findList.Add(strID);
        }
      }

      // saveList is a fixed copy of the lost ids used for membership tests while findList is
      // walked.
      List<string> saveList = new List<string>(findList);
      foreach (String strID in findList)
      {
        // Each lost id is paired with SwapMarkerPrefix; if the partner is scheduled but still in
        // the browser, an empty protected element with the lost id is pasted back at the body
        // start (CheckIDValue true) or the body end. Otherwise, for example when both partners are
        // lost, the editor element for GetFixedID of the lost id is queued for deletion.
        string tagID = HtmlCommentDesigner.SwapMarkerPrefix(strID);
        if (fixedIDList.Contains(tagID) &&
          !saveList.Contains(tagID))
        {
          string emptyElement = string.Format(EMPTY_ELEMENT, AttributeKeys.ElementNames.tagID, "id", strID, "class", AttributeKeys.AttributeNames.protectClass);
          if (DocumentElements.CheckIDValue(strID))
          {
            strAfterHtml.Append(emptyElement);
          }
          else
          {
            strEverywhereHtml.Append(emptyElement);
          }
        }
        else
        {
          string fixID = DocumentElements.GetFixedID(strID);
          if (!editorIDList.Contains(fixID))
          {
            editorIDList.Add(fixID);
          }
        }
      }
      if (strAfterHtml.Length > 0 || strEverywhereHtml.Length > 0)
      {
        // The body range is duplicated for each paste, so the start and end insertions do not
        // disturb each other.
        IHTMLTxtRange rangeDiv = ComHelper.GetBodyTextRange(mshtmlDocument);
        if (strAfterHtml.Length > 0)
        {
          IHTMLTxtRange divRange = rangeDiv.duplicate();
          if (divRange != null)
          {
            divRange.collapse(true);
            divRange.pasteHTML(strAfterHtml.ToString());
            ComHelper.DisposeIDispatchLocalObject(divRange);
            fixed_id = true;
          }
        }

        if (strEverywhereHtml.Length > 0)
        {
          IHTMLTxtRange divRange = rangeDiv.duplicate();
          if (divRange != null)
          {
            divRange.collapse(false);
            divRange.pasteHTML(strEverywhereHtml.ToString());
            ComHelper.DisposeIDispatchLocalObject(divRange);
            fixed_id = true;
          }
        }
      }

      // Each queued editor element found in the browser is deleted, and its xml node is queued as
      // a final removal.
      if (editorIDList.Count > 0)
      {
        foreach (string strFixId in editorIDList)
        {
          IHTMLElement editorDiv = ComHelper.GetMshtmlElementByID(mshtmlDocument, strFixId);
          if (editorDiv != null)
          {
            ComHelper.DeleteIHTMLElement(editorDiv);
            ComHelper.DisposeIDispatchLocalObject(editorDiv);

            items.Add(new NodeChange(DocumentElements.GetXmlNodeByID(xmlDoc, strFixId), true, true));
          }
        }

        // The protect div is removed as well once it has no child elements left, together with its
        // xml node.
        IHTMLElement protectDic = ComHelper.GetMshtmlElementByID(mshtmlDocument, AttributeKeys.AttributeNames.protectDivID);
        if (protectDic != null)
        {
          IHTMLElementCollection child = protectDic.children as IHTMLElementCollection;
          if (child != null)
          {
            if (child.length == 0)
            {
              ComHelper.DeleteIHTMLElement(protectDic);
              items.Add(new NodeChange(DocumentElements.GetXmlNodeByID(xmlDoc, AttributeKeys.AttributeNames.protectDivID), true, true));
            }
            ComHelper.DisposeIDispatchLocalObject(child);
          }
          ComHelper.DisposeIDispatchLocalObject(protectDic);
        }
        fixed_id = true;
      }
    }

    return fixed_id;
  }

  /// <summary>
  /// Get Id value list.
  /// </summary>
  /// <param name="items"></param>
  /// <returns></returns>
  private List<string> GetIDValueList(List<NodeChange> items)
  {
    // Collects each node's own valid id followed by the ids of its descendants.
    List<string> fixedIDList = new List<string>();
    foreach (NodeChange item in items)
    {
      string strIDValue = DomHelper.GetXmlAttrValue(item.Node, "id");
      if (DocumentElements.IsValidityID(strIDValue))
      {
        fixedIDList.Add(strIDValue);
      }
      fixedIDList.AddRange(GetXmlNodeIDValueList(item.Node));
    }
    return fixedIDList;
  }

  /// <summary>
  /// Get child id value list.
  /// </summary>
  /// <param name="node"></param>
  /// <returns></returns>
  private List<string> GetXmlNodeIDValueList(XmlNode node)
  {
    // Depth-first pre-order walk over all child nodes, keeping only values that pass IsValidityID.
    List<string> fixedIDList = new List<string>();
    foreach (XmlNode child in node)
    {
      string strIDValue = DomHelper.GetXmlAttrValue(child, "id");
      if (DocumentElements.IsValidityID(strIDValue))
      {
        fixedIDList.Add(strIDValue);
      }
      fixedIDList.AddRange(GetXmlNodeIDValueList(child));
    }
    return fixedIDList;
  }

  /// <summary>
  /// Ensure unique name.
  /// </summary>
  /// <param name="htmlElement"></param>
  /// <returns></returns>
  private string EnsureUniqueIdString(IHTMLElement htmlElement, AnchorMode ensureUniqueIdType, string strId)
  {
    // The name is tried first; EnsureStrUtility may adjust the seed and the start counter by
    // reference, and each rejected try appends the next counter value to the seed. With seed "top"
    // and counter 0 the tries go "top", "top1", "top2" until one is accepted.
    string tempStrId = strId;
    string strIDSeed = strId;
    # region Get unique id.
    int i = 0;
    ComHelper.EnsureStrUtility(ref strIDSeed, ref i);
    bool allDone = false;
    while (!allDone)
    {
      if (ensureUniqueIdType == AnchorMode.Unique)
        allDone = this.EnsureUniqueTargetForElement(htmlElement, tempStrId);

      if (!allDone)
      {
        i++;
        tempStrId = strIDSeed + i.ToString();
      }
    }
    #endregion

    return tempStrId;
  }

  /// <summary>
  /// Ensure unique id.
  /// </summary>
  /// <param name="htmlElement"></param>
  /// <returns></returns>
  private bool EnsureUniqueId(IHTMLElement htmlElement)
  {
    // Returns true only when the element was deleted, not when its id was changed.
    bool fixM = false;
    string strID = htmlElement.id;
    bool setNewID = false;
    IHTMLDocument3 document = null;

    // An element without an id always gets a new one.
    if (string.IsNullOrEmpty(strID))
    {
      setNewID = true;
    }
    else
    {
      document = m_Browser.Document as IHTMLDocument3;
      if (document == null)
        return false;
      // The id is removed first so getElementById can only find some other element with the same
      // id; when none is found, the id is put back.
      htmlElement.removeAttribute(AttributeKeys.AttributeNames.Id, 0);
      // check for uniqueness id elements
      IHTMLElement e = document.getElementById(strID);
      if ((e != null) && ((object)e != (object)htmlElement))
      {
        // e - already exits id
        setNewID = true;
        ComHelper.DisposeIDispatchLocalObject(e);
      }
      else
      {
        htmlElement.setAttribute(AttributeKeys.AttributeNames.Id, strID, 0);
      }
    }

    if (setNewID)
    {
      // For a duplicate or missing id, an id passing IsValidityID deletes the element, and any
      // other case generates ids until no other element has the new one.
      if (DocumentElements.IsValidityID(strID))
      {
        ComHelper.DeleteIHTMLElement(htmlElement);
        fixM = true;
      }
      else
      {
        if (document == null)
        {
          document = m_Browser.Document as IHTMLDocument3;
          if (document == null)
            return false;
        }

        string strSeed = null;
        do
        {
          strSeed = m_editor.DocumentProcessorInstance.TryCreateUniqueID();
          IHTMLElement e = document.getElementById(strSeed);
          if (e != null && (object)e != (object)htmlElement)
          {
            strSeed = null;
            ComHelper.DisposeIDispatchLocalObject(e);
          }
        } while (strSeed == null);
        htmlElement.setAttribute(AttributeKeys.AttributeNames.Id, strSeed, 0);
      }
    }
    return fixM;
  }

  /// <summary>
  /// Ensure unique target.
  /// </summary>
  /// <param name="elem"></param>
  /// <param name="ID"></param>
  /// <returns></returns>
  private bool EnsureUniqueTargetForElement(IHTMLElement elem, string ID)
  {
    // Built once per Reset from the lower-cased names of all a and tagDr elements; Begin creates
    // the list up front, so a document without anchors still counts as built.
    if (_mapTargetElementName.IsEmpty())
    {
      _mapTargetElementName.Begin();
      IHTMLDocument3 document = m_Browser.Document as IHTMLDocument3;
      // An unreadable document or collection accepts the name.
      if (document == null)
        return true;

      for (int i = 0; i < 2; i++)
      {
        IHTMLElementCollection list = document.getElementsByTagName(i == 0 ? "a" : AttributeKeys.ElementNames.tagDr) as IHTMLElementCollection;
        if (list == null)
          return true;
        foreach (IHTMLElement e in list)
        {
          object value = e.getAttribute("name", 0);
          string tmpName = ((value != null) ? (string)value : "").ToLowerInvariant();
          _mapTargetElementName.Record(e, tmpName);
          ComHelper.DisposeIDispatchLocalObject(e);
        }
        ComHelper.DisposeIDispatchLocalObject(list);
      }
    }

    // The name is accepted when no recorded element has it or when the recorded owner is this
    // element.
    return _mapTargetElementName.Matches(elem, ID);
  }

  /// <summary>
  /// Fix image source element.
  /// </summary>
  /// <param name="elem"></param>
  private void FixImgSourceElement(IHTMLElement elem)
  {
    // Non-img elements are ignored, and a null result from FixImgSRC keeps the current src.
    IHTMLImgElement img = elem as IHTMLImgElement;
    if (img == null)
      return;
    string fixedStr = DocumentElements.FixImgSRC(img.src, m_editor.ProjectPath, m_editor.ProjectRoot, m_editor.BaseDirectory);
    if (fixedStr != null)
      img.src = fixedStr;
  }

  /// <summary>
  /// Fix object element.
  /// </summary>
  /// <param name="elem"></param>
  private void FixObjectElement(IHTMLElement elem)
  {
    // The element's own html is taken through a text range, its media paths are rewritten, and the
    // result is pasted back over it when FixImgSRC's counterpart returns non-null.
    IHTMLTxtRange rng = ComHelper.GetTextRangeFromElement(elem.document as IHTMLDocument2, elem, ScaleMode.Value0, ScaleMode.Value3);
    string fixedHtml = m_editor.DocumentProcessorInstance.ReplaceBothMediaPath(rng.htmlText);
    if (fixedHtml != null)
    {
      rng.pasteHTML(fixedHtml);
    }
  }

  /// <summary>
  /// Fix img element.
  /// </summary>
  /// <param name="elem"></param>
  private void FixImgElement(IHTMLElement elem)
  {
    // When both the width attribute and a non-zero or non-empty style width exist, the style width
    // is removed so only the attribute remains, and the same goes for height.
    IHTMLStyle elemStyle = elem.style;
    if (elemStyle != null)
    {
      string widthValue = ComHelper.GetAttribute(elem, "width", true);
      string heightValue = ComHelper.GetAttribute(elem, "height", true);

      object width = elemStyle.width;
      object height = elemStyle.height;

      if (!string.IsNullOrEmpty(widthValue) && width != null)
      {
        if ((width is int && (int)width > 0) || (width is string && (width as string) != ""))
        {
          elemStyle.removeAttribute("width", 0);
        }
      }

      if (!string.IsNullOrEmpty(heightValue) && height != null)
      {
        if ((height is int && (int)height > 0) || (height is string && (height as string) != ""))
        {
          elemStyle.removeAttribute("height", 0);
        }
      }
      ComHelper.DisposeIDispatchLocalObject(elemStyle);
    }
  }

  /// <summary>
  /// Remove found element in range.
  /// </summary>
  /// <param name="document"></param>
  /// <param name="changes"></param>
  private void UnApplyAllInnerNodes(IHTMLDocument2 document, CommandEventArgs changes)
  {
    // Elements are enumerated against m_Browser.Document, while the range is built on the document
    // passed in.
    IHTMLDocument2 masterDoc = m_Browser.Document;
    IHTMLTxtRange range = ComHelper.GetTextRange(document);
    IMarkupServices markup = (IMarkupServices)document;
    markup.MoveRangeToPointers(changes.FirstEndPoint, changes.LastEndPoint, range);

    foreach (IHTMLElement elem in ComHelper.GetTextRangeElements(masterDoc, range))
    {
      // UnApplyRTag is applied to every element inside the endpoint range.
      m_Browser.UnApplyRTag(elem);
      ComHelper.DisposeIDispatchLocalObject(elem);
    }
  }

  /// <summary>
  /// Get adjusted range.
  /// </summary>
  /// <param name="mshtmlDocument"></param>
  /// <param name="changes"></param>
  /// <param name="isBody"></param>
  /// <param name="content"></param>
  /// <returns></returns>
  private IHTMLTxtRange GetRange(IHTMLDocument2 mshtmlDocument, CommandEventArgs changes, out bool isBody, out string content)
  {
    IHTMLElement startScope;
    IHTMLElement endScope;
    string startText = null;
    int sPos = -1;
    MARKUP_CONTEXT_TYPE sType;
    // The scope is the element next to the left of the first endpoint, falling back to the
    // pointer's current scope when no element is reported.
    changes.FirstEndPoint.Left(false, out sType, out startScope, ref sPos, out startText);
    if (startScope == null)
    {
      changes.FirstEndPoint.CurrentScope(out startScope);
    }

    string lastText = null;
    int lPos = -1;
    MARKUP_CONTEXT_TYPE lType;
    // The same for the last endpoint, looking right.
    changes.LastEndPoint.Right(false, out lType, out endScope, ref lPos, out lastText);
    if (endScope == null)
    {
      changes.LastEndPoint.CurrentScope(out endScope);
    }

    IMarkupServices markupService = (IMarkupServices)mshtmlDocument;
    // Both scopes are lifted to their nearest block or structure-id ancestor.
    IHTMLElement startElement = this.GetFirstBlockParent(m_editor, startScope);
    IHTMLElement endElement = this.GetFirstBlockParent(m_editor, endScope);
    IHTMLElement element, lastElement;

    ComHelper.GetMixElement(startElement, endElement, out element, out lastElement);
    // Calculate element map : start element, end element
    IHTMLElement mixElement = this.CheckMixElement(element, lastElement);

    // Modify start and end element
    if (mixElement != null)
    {
      if ((object)element != (object)startElement)
      {
        ComHelper.DisposeIDispatchLocalObject(element);
      }

      if ((object)lastElement != (object)endElement)
      {
        ComHelper.DisposeIDispatchLocalObject(lastElement);
      }

      element = mixElement;
      lastElement = mixElement;
    }

    IHTMLTxtRange rangeParent = ComHelper.GetTextRange(mshtmlDocument);

    IMarkupPointer fep;
    markupService.CreateMarkupPointer(out fep);
    IMarkupPointer lep;
    markupService.CreateMarkupPointer(out lep);

    // For body the range runs just inside its tags and the content is the body's outerHTML;
    // otherwise it runs just outside the elements' tags and may be narrowed to a table cell.
    isBody = element.tagName.ToLowerInvariant() == "body";
    fep.MoveAdjacentToElement(element, isBody ? _ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin : _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
    lep.MoveAdjacentToElement(lastElement, isBody ? _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd : _ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);

    markupService.MoveRangeToPointers(fep, lep, rangeParent);

    if (!isBody)
      this.CheckRange(rangeParent, mshtmlDocument, changes);

    content = isBody ? element.outerHTML : rangeParent.htmlText;

    ComHelper.DisposeIDispatchLocalObject(fep);
    ComHelper.DisposeIDispatchLocalObject(lep);

    // Releases every intermediate element that is not the same object as one still referenced
    // later.
    if (mixElement != null)
    {
      ComHelper.DisposeIDispatchLocalObject(mixElement);
    }
    else
    {
      if ((object)element != (object)startElement)
      {
        ComHelper.DisposeIDispatchLocalObject(element);
      }

      if ((object)lastElement != (object)endElement)
      {
        ComHelper.DisposeIDispatchLocalObject(lastElement);
      }
    }

    if ((object)startElement != (object)startScope)
    {
      ComHelper.DisposeIDispatchLocalObject(startElement);
    }

    if ((object)endElement != (object)endScope)
    {
      ComHelper.DisposeIDispatchLocalObject(endElement);
    }

    ComHelper.DisposeIDispatchLocalObject(startScope);
    ComHelper.DisposeIDispatchLocalObject(endScope);

    return rangeParent;
  }

  /// <summary>
  /// Check Range.
  /// </summary>
  /// <param name="range"></param>
  /// <param name="document"></param>
  /// <param name="changes"></param>
  private void CheckRange(IHTMLTxtRange range, IHTMLDocument2 document, CommandEventArgs changes)
  {
    // Starts from the parent of the plain endpoint range and climbs, releasing each element
    // passed, until it finds a table cell ancestor or runs out.
    IMarkupServices markup = (IMarkupServices)document;
    IHTMLTxtRange cellRange = ComHelper.GetTextRange(document);
    markup.MoveRangeToPointers(changes.FirstEndPoint, changes.LastEndPoint, cellRange);
    IHTMLElement currentElement = cellRange.parentElement();
    //Check the content if include table cell
    while (currentElement != null)
    {
      if (currentElement is IHTMLTableCell)
        break;

      IHTMLElement childElement = currentElement;
      currentElement = currentElement.parentElement;
      ComHelper.DisposeIDispatchLocalObject(childElement);
    }

    if (currentElement != null)
    {
      IMarkupPointer p3;
      markup.CreateMarkupPointer(out p3);
      IMarkupPointer p4;
      markup.CreateMarkupPointer(out p4);
      p3.MoveAdjacentToElement(currentElement, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
      p4.MoveAdjacentToElement(currentElement, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
      markup.MoveRangeToPointers(p3, p4, cellRange);
      // When the block range contains the whole content of that cell, the range is narrowed to
      // just the cell's content.
      if (range.inRange(cellRange))
      {
        markup.MoveRangeToPointers(p3, p4, range);
      }
      ComHelper.DisposeIDispatchLocalObject(p3);
      ComHelper.DisposeIDispatchLocalObject(p4);
      ComHelper.DisposeIDispatchLocalObject(currentElement);
    }
    ComHelper.DisposeIDispatchLocalObject(cellRange);
  }

  /// <summary>
  /// Check mix element.
  /// </summary>
  /// <param name="startElement"></param>
  /// <param name="endElement"></param>
  /// <returns></returns>
  private IHTMLElement CheckMixElement(IHTMLElement startElement, IHTMLElement endElement)
  {
    // check li tag in range
    bool isliElement = endElement.tagName.ToLowerInvariant() == "li" || HtmlCommentDesigner.IsCommentElement(endElement);
    // Walks siblings from the start element toward the end element, stopping at the first li; if
    // the end element is not a following sibling, the walk runs to the last sibling.
    if (!isliElement)
    {
      IHTMLDOMNode fromNode = (IHTMLDOMNode)startElement;
      IHTMLDOMNode toNode = (IHTMLDOMNode)endElement;
      IHTMLDOMNode newNode;
      for (; fromNode != null && (object)fromNode != (object)toNode; fromNode = newNode)
      {
        IHTMLElement element = fromNode as IHTMLElement;
        if ((element != null) && ((element.tagName.ToLowerInvariant() == "li")))
        {
          isliElement = true;
          break;
        }

        newNode = fromNode.nextSibling;

        if ((object)fromNode != (object)startElement)
          ComHelper.DisposeIDispatchLocalObject(fromNode);
      }

      if (fromNode != null && (object)fromNode != (object)startElement)
        ComHelper.DisposeIDispatchLocalObject(fromNode);
    }

    if (isliElement)
    {
      // Returns the start element's parent, such as the list holding the items, or null when no li
      // was found.
      return startElement.parentElement;
    }
    return null;
  }

  /// <summary>
  /// Get nodes to remove
  /// </summary>
  /// <param name="firstChanges"></param>
  /// <param name="lastChanges"></param>
  /// <returns></returns>
  private List<NodeChange> GetNodesToRemove(MarkupSyncState firstChanges, MarkupSyncState lastChanges)
  {
    List<NodeChange> items = new List<NodeChange>();
    // A replaced first node is cleared (RemoveNode false), not removed.
    if (firstChanges.Position == InsertLocation.Replace)
    {
      items.Add(new NodeChange(firstChanges.XmlNode, false, false));
    }
    // When MergeWith marked both ends as one replaced element, nothing beyond that node is
    // collected.
    if (firstChanges.Changed)
    {
        return items;
    }

    if (lastChanges.Position == InsertLocation.Replace)
    {
      items.Add(new NodeChange(lastChanges.XmlNode, false, false));
    }
    // The walk starts at the first node's first child for Prepend and at its next sibling
    // otherwise. For siblings A B C D with first A (After) and last D (Before), it collects B and
    // C for removal and stops at D.
    bool firstAdjacentAfterBegin = (firstChanges.Position == InsertLocation.Prepend);
    bool lastBeforeEnd = (lastChanges.Position == InsertLocation.Append);
    XmlNode fromNode = this.GetNextNode(firstChanges.XmlNode, lastChanges.XmlNode, firstAdjacentAfterBegin, lastBeforeEnd);
    XmlNode temp;
    while (fromNode != null)
    {
      temp = this.GetNextNode(fromNode, lastChanges.XmlNode, false, lastBeforeEnd);

      Assert(fromNode.ParentNode != null);

      // Entries found by the walk are removed, and none of them is final.
      items.Add(new NodeChange(fromNode, true, false));
      fromNode = temp;
    }
    return items;
  }

  /// <summary>
  /// Unapply all the inner nodes.
  /// </summary>
  /// <param name="items"></param>
  /// <param name="writeToFallHistory"></param>
  private void UnApplyAllInnerNodes(List<NodeChange> items, bool writeToFallHistory)
  {
    foreach (NodeChange item in items)
    {
      // Only entries whose IsFinal equals the flag are handled, so each entry is processed in
      // exactly one of the two calls.
      if (item.IsFinal != writeToFallHistory)
        continue;

      if (item.RemoveNode)
        DomHelper.RemoveXmlElement(item.Node);
      else
        item.Node.InnerXml = "";
    }
  }

  /// <summary>
  /// Get next xml node.
  /// </summary>
  /// <param name="startNode"></param>
  /// <param name="lastNode"></param>
  /// <param name="firstAdjacentAfterBegin"></param>
  /// <param name="lastBeforeEnd"></param>
  /// <returns></returns>
  private XmlNode GetNextNode(XmlNode startNode, XmlNode lastNode, bool firstAdjacentAfterBegin, bool lastBeforeEnd)
  {
    // With lastBeforeEnd the end node is not checked, and the walk continues to the last sibling.
    XmlNode newNode = null;
    if (firstAdjacentAfterBegin)
      newNode = startNode.FirstChild;
    else
      newNode = startNode.NextSibling;

    if (newNode != null)
    {
      if (lastBeforeEnd || this.CheckNextXmlNode(newNode, lastNode))
      {
        return newNode;
      }
    }

    return null;
  }

  /// <summary>
  /// Check next xml node.
  /// </summary>
  /// <param name="nextNode"></param>
  /// <param name="lastNode"></param>
  /// <returns></returns>
  private bool CheckNextXmlNode(XmlNode nextNode, XmlNode lastNode)
  {
    // Stops at the last node itself or at the node right after it.
    if (nextNode == lastNode)
      return false;

    if (nextNode.PreviousSibling == lastNode)
      return false;

    return true;
  }

  /// <summary>
  /// Get first changes.
  /// </summary>
  /// <param name="document"></param>
  /// <param name="xmlDoc"></param>
  /// <param name="point"></param>
  /// <param name="isRight"></param>
  /// <returns></returns>
  private MarkupSyncState GetFirstChanges(C1WebBrowserBase document, XmlDocument xmlDoc, IMarkupPointer point, bool isRight)
  {
    string text = null;
    MARKUP_CONTEXT_TYPE contextType;
    IHTMLElement destElement = null;

    // Right or Left with false only inspects the neighbouring content and does not move the
    // pointer.
    int index = -1;
    int result = isRight ?
      point.Right(false, out contextType, out destElement, ref index, out text) :
      point.Left(false, out contextType, out destElement, ref index, out text);

    // A non-zero result throws EditorException through Assert.
    Assert(result == 0);
    if (result != 0)
      return null;

    if (contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None || contextType == MARKUP_CONTEXT_TYPE.MARKUP_CONTEXT_TYPE_Max)
    {
      return null;
    }
    // For text, or when no element is reported, the pointer's enclosing element is used instead.
    if (destElement == null || contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
    {
      point.CurrentScope(out destElement);
    }

    // True when the pointer sits within destElement (next to text, or at the element's end), which
    // makes GetChanges replace that element's xml node.
    bool onScope = (contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text || contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_ExitScope);

    Assert(destElement != null);

    if (destElement == null)
    {
      return null;
    }

    return new MarkupSyncState(this, document, xmlDoc, destElement, isRight, onScope);
  }

  /// <summary>
  /// Check parent block element.
  /// </summary>
  /// <param name="editor"></param>
  /// <param name="element"></param>
  /// <returns></returns>
  private IHTMLElement GetFirstBlockParent(NormeRel editor, IHTMLElement element)
  {
    // The starting element is never released here; intermediate ancestors are released as the walk
    // climbs.
    IHTMLElement tmp = element;
    string tagName = tmp.tagName.ToLowerInvariant();
    while (!editor.IsBlockTag(tagName) && !ComHelper.structIDSET.Contains(tagName))
    {
      IHTMLElement parenetElement = tmp.parentElement;
      if ((object)tmp != (object)element)
      {
        ComHelper.DisposeIDispatchLocalObject(tmp);
      }

      tmp = parenetElement;
      tagName = tmp.tagName.ToLowerInvariant();
    }
    return tmp;
  }

  /// <summary>
  /// Assert.
  /// </summary>
  /// <param name="flag"></param>
  private static void Assert(bool flag)
  {
    // Throws in every build, not only in debug builds, so each Assert call acts as a hard check.
    if (!flag)
    {
      throw new EditorException();
    }
  }

  #endregion

  #region Class : AnchorRegistry

  /// <summary>
  /// Stores the target names of the elements.
  /// </summary>
  private class AnchorRegistry
  {
    #region Fields

    /// <summary>
    /// Entries of element hash code and lower-cased name; null means the cache has not been built
    /// since the last Reset.
    /// </summary>
    private List<AnchorEntry> _TargetList;

    #endregion

    #region Nonprivate Methods

    /// <summary>
    /// Clear state.
    /// </summary>
    public void Reset()
    {
      _TargetList = null;
    }

    /// <summary>
    /// Returns true if no target list was built.
    /// </summary>
    /// <returns></returns>
    public bool IsEmpty()
    {
      return _TargetList == null;
    }

    /// <summary>
    /// Init target.
    /// </summary>
    public void Begin()
    {
      _TargetList = new List<AnchorEntry>();
    }

    /// <summary>
    /// Insert target name.
    /// </summary>
    /// <param name="elem"></param>
    /// <param name="name"></param>
    public void Record(IHTMLElement elem, string name)
    {
      // Empty names are not recorded; an element already present has its name overwritten.
      if (string.IsNullOrEmpty(name))
      {
        return;
      }

      name = name.ToLowerInvariant();
      if (_TargetList == null)
      {
        _TargetList = new List<AnchorEntry>();
      }

      // Elements are told apart by the GetHashCode of their wrapper objects.
      int elemHashCode = elem.GetHashCode();

      foreach (AnchorEntry entry in _TargetList)
      {
        if (entry.Hash == elemHashCode)
        {
          entry.Name = name;
          return;
        }
      }

      _TargetList.Add(new AnchorEntry(elemHashCode, name));
    }

    /// <summary>
    /// Checks whether the name is free or belongs to the element.
    /// </summary>
    /// <param name="elem"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool Matches(IHTMLElement elem, string name)
    {
      // An empty name or an unbuilt cache accepts the name.
      if (string.IsNullOrEmpty(name) || _TargetList == null)
      {
        return true;
      }

      name = name.ToLowerInvariant();

      int elemHashCode = elem.GetHashCode();

      foreach (AnchorEntry entry in _TargetList)
      {
        // The first entry with the name decides the result.
        if (entry.Name == name)
        {
          return elemHashCode == entry.Hash;
        }
      }
      return true;
    }

    #endregion

    #region Class : AnchorEntry

    /// <summary>
    /// Class: AnchorEntry
    /// </summary>
    private class AnchorEntry
    {
      #region Fields

      /// <summary>
      /// Hash code of the element's wrapper and its lower-cased anchor name.
      /// </summary>
      public int Hash;
      public string Name;

      #endregion

      #region Constructor

      /// <summary>
      /// AnchorEntry.
      /// </summary>
      /// <param name="code"></param>
      /// <param name="name"></param>
      public AnchorEntry(int code, string name)
      {
        Hash = code;
        Name = name;
      }

      #endregion
    }

    #endregion
  }

  /// <summary>
  /// Mode used to make anchor names unique.
  /// </summary>
  private enum AnchorMode
  {
    /// <summary>
    /// The single mode, which makes EnsureUniqueIdString check names through
    /// EnsureUniqueTargetForElement.
    /// </summary>
    Unique,
  }

  #endregion

  #region Class : NodeChange

  /// <summary>
  /// Xml node to clear or remove.
  /// </summary>
  private class NodeChange
  {
    /// <summary>
    /// RemoveNode true deletes the node and false only clears its content; IsFinal chooses the
    /// UnApplyAllInnerNodes call, before or after WriteChanges.
    /// </summary>
    public XmlNode Node;
    public bool RemoveNode;
    public bool IsFinal;

    public NodeChange(XmlNode node, bool removeNode, bool isFinal)
    {
      Node = node;
      RemoveNode = removeNode;
      IsFinal = isFinal;
    }
  }

  #endregion

  #region Class : MarkupSyncState

  /// <summary>
  /// Class: MarkupSyncState
  /// </summary>
  private class MarkupSyncState
  {
    #region Fields

    /// <summary>
    /// The owning synchronizer, used for CopyElementContent.
    /// </summary>
    private HtmlSynchronizer _HtmlFormat;
    /// <summary>
    /// The html element at this endpoint; WriteChanges advances it sibling by sibling.
    /// </summary>
    private IHTMLElement _HtmlElement;
    /// <summary>
    /// Neighbour, parent or body chosen by GetChanges; when set, it is used instead of _HtmlElement
    /// for the xml lookup.
    /// </summary>
    private IHTMLElement _JustElement;
    private IMarkupServices _Markup;
    private XmlDocument _XmlDoc;
    private XmlNode _XMLNode;
    private C1WebBrowserBase _Browser;
    /// <summary>
    /// Where new xml goes relative to _XMLNode, or Replace to overwrite the node's content.
    /// </summary>
    private InsertLocation _ChangeType;
    /// <summary>
    /// Cleaned document url, computed once and passed to CopyElementContent.
    /// </summary>
    private string _FormatRefIDValue;
    /// <summary>
    /// The id attribute of the xml node found by GetChanges.
    /// </summary>
    private string _FormatOffset;

    /// <summary> boolean flag</summary>
    private bool _IsRight;
    /// <summary> boolean flag </summary>
    private bool _OnScope;
    /// <summary>  boolean flag </summary>
    private bool _Remove;

    #endregion

    #region Constructor

    /// <summary>
    /// MarkupSyncState.
    /// </summary>
    /// <param name="htmlFormat"></param>
    /// <param name="browser"></param>
    /// <param name="xmlDoc"></param>
    /// <param name="ele"></param>
    /// <param name="isRight"></param>
    /// <param name="onScope"></param>
    public MarkupSyncState(HtmlSynchronizer htmlFormat, C1WebBrowserBase browser, XmlDocument xmlDoc, IHTMLElement ele, bool isRight, bool onScope)
    {
      // The document url is read once here, and the browser document must also support
      // IMarkupServices.
      _HtmlFormat = htmlFormat;
      _Browser = browser;
      _Markup = browser.Document as IMarkupServices;
      IHTMLDocument2 doc = _Markup as IHTMLDocument2;
      _FormatRefIDValue = DocumentElements.CleanUrl(doc.url, false);
      _XmlDoc = xmlDoc;
      _HtmlElement = ele;
      _IsRight = isRight;
      _OnScope = onScope;
    }

    #endregion

    #region Properties

    /// <summary>
    /// HtmlElement.
    /// </summary>
    public IHTMLElement Element
    {
      get { return _HtmlElement; }
      set { _HtmlElement = value; }
    }

    /// <summary>
    /// The target element if any, otherwise the html element.
    /// </summary>
    public IHTMLElement EffectiveElement
    {
      get
      {
        if (_JustElement != null)
          return _JustElement;
        return _HtmlElement;
      }
    }

    /// <summary>
    /// XmlNode.
    /// </summary>
    public XmlNode XmlNode
    {
      get { return _XMLNode; }
    }

    /// <summary>
    /// NeedsRebuild.
    /// </summary>
    public bool NeedsRebuild
    {
      // Shares _OnScope, so the other state in MergeWith can force or clear Replace.
      get { return _OnScope; }
      set { _OnScope = value; }
    }

    /// <summary>
    /// Changed.
    /// </summary>
    public bool Changed
    {
      get { return _Remove; }
    }

    /// <summary>
    /// Position.
    /// </summary>
    public InsertLocation Position
    {
      get { return _ChangeType; }
    }

    #endregion

    #region Nonprivate Methods

    /// <summary>
    /// Merge with the last changes.
    /// </summary>
    /// <param name="last"></param>
    /// <returns></returns>
    public bool MergeWith(MarkupSyncState last)
    {
      IHTMLElement fe;
      IHTMLElement fe2;
      // GetMixElement may swap either element for another one, and a swapped element forces
      // Replace for its state.
      ComHelper.GetMixElement(_HtmlElement, last.Element, out fe, out fe2);

      if ((object)_HtmlElement != (object)fe)
      {
        ComHelper.DisposeIDispatchLocalObject(_HtmlElement);
        _HtmlElement = fe;
        _OnScope = true;
      }

      if ((object)last.Element != (object)fe2)
      {
        ComHelper.DisposeIDispatchLocalObject(last.Element);
        last.Element = fe2;
        last.NeedsRebuild = true;
      }

      // When both ends now name the same element but only one would replace it, both flags are
      // cleared so both states work out neighbour positions.
      if (this.CompareOuter(last) == PointerRelation.Equal && last.NeedsRebuild != _OnScope)
      {
        _OnScope = false;
        last.NeedsRebuild = false;
      }

      // Both lookups are done before the relation below, which compares the chosen target
      // elements.
      bool _setdone = this.GetChanges() && last.GetChanges();

      switch (ComHelper.GetMarkupPointerRelation(_Markup, this.EffectiveElement, last.EffectiveElement))
      {
        case PointerRelation.Equal:
          // On Equal the end that replaces wins; if only the last state replaces, this state takes
          // over its target and xml node.
          if (_ChangeType == InsertLocation.Replace)
          {
            _Remove = true;
          }
          else if (last.Position == InsertLocation.Replace)
          {
            _Remove = true;

            this.CopyFromTarget(last);
          }
          break;
        case PointerRelation.BThenAUnrelated:
          if (_ChangeType == InsertLocation.Replace)
          {
            _Remove = true;
          }
          break;
        case PointerRelation.AThenBUnrelated:
          if (last.Position == InsertLocation.Replace)
          {
            this.CopyFromTarget(last);

            _Remove = true;
          }
          break;
      }

      return _setdone;
    }

    /// <summary>
    /// Compare the html elements.
    /// </summary>
    /// <param name="last"></param>
    /// <returns></returns>
    public PointerRelation CompareOuter(MarkupSyncState last)
    {
      return ComHelper.GetMarkupPointerRelation(_Markup, _HtmlElement, last.Element);
    }

    /// <summary>
    /// Compare the effective elements.
    /// </summary>
    /// <param name="last"></param>
    /// <returns></returns>
    public PointerRelation CompareInner(MarkupSyncState last)
    {
      return ComHelper.GetMarkupPointerRelation(_Markup, this.EffectiveElement, last.EffectiveElement);
    }

    /// <summary>
    /// Write the changes into the xml document.
    /// </summary>
    /// <param name="lastChanges"></param>
    /// <param name="normalize"></param>
    public void WriteChanges(MarkupSyncState lastChanges, bool normalize)
    {
      // Nothing is written when this state has already passed the last state's element.
      if (!this.CheckChangeAllowed(lastChanges))
      {
        return;
      }

      HtmlSynchronizer.Assert(_ChangeType != InsertLocation.None);

      bool moveNext = true;
      while (moveNext)
      {
        XmlNode node = _ChangeType == InsertLocation.Replace ? this.UpdateNode(normalize) : this.InsertNewNode(normalize);
        // Stops after one node when _Remove is set, at the end of the siblings, or when the next
        // element would cross the last state.
        moveNext = !_Remove && this.MoveNext(node) && this.CheckChangeAllowed(lastChanges);
      }
    }

    /// <summary>
    /// Commit.
    /// </summary>
    public void Finish()
    {
      // Releases the held elements but leaves the fields set.
      this.Clean();
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// CopyFromTarget.
    /// </summary>
    /// <param name="other"></param>
    private void CopyFromTarget(MarkupSyncState other)
    {
      // Releases this state's own elements and takes separate references to the other's elements
      // through UnCloneDOMNode, sharing only the xml node.
      _ChangeType = other._ChangeType;
      this.Clean();
      _HtmlElement = other._HtmlElement == null ? null : ComHelper.UnCloneDOMNode(other._HtmlElement, typeof(IHTMLElement).GUID) as IHTMLElement;
      _JustElement = other._JustElement == null ? null : ComHelper.UnCloneDOMNode(other._JustElement, typeof(IHTMLElement).GUID) as IHTMLElement;
      _XMLNode = other._XMLNode;
    }

    /// <summary>
    /// Create a new xml node for the html element and insert it.
    /// </summary>
    /// <param name="normalize"></param>
    /// <returns></returns>
    private XmlNode InsertNewNode(bool normalize)
    {
      XmlNode newNode = null;
      // MSHTML reports comments with tag name "!", and they become xml comments with the comment
      // markers stripped.
      if (_HtmlElement.tagName == "!")
      {
        newNode = _XmlDoc.CreateComment((_HtmlElement.innerHTML ?? string.Empty).Replace("<!--", "").Replace("-->", ""));
      }
      else
      {
        // Elements are created in the namespace of the xml document element, with a lower-cased
        // name.
        newNode = _XmlDoc.CreateElement(_HtmlElement.tagName.ToLowerInvariant(), _XmlDoc.DocumentElement.NamespaceURI);
      }

      XmlNode parentNode = _XMLNode.ParentNode;
      // Assert requires a parent even for Prepend and Append, which insert into _XMLNode itself.
      HtmlSynchronizer.Assert(parentNode != null);

      switch (_ChangeType)
      {
        case InsertLocation.Prepend:
          _XMLNode.PrependChild(newNode);
          break;
        case InsertLocation.Append:
          _XMLNode.AppendChild(newNode);
          break;
        case InsertLocation.After:
          if (parentNode != null)
          {
            parentNode.InsertAfter(newNode, _XMLNode);
          }
          break;
        case InsertLocation.Before:
          if (parentNode != null)
          {
            parentNode.InsertBefore(newNode, _XMLNode);
          }
          break;
      }

      if (newNode is XmlElement)
      {
        // Content and then all attributes of the new element are copied from the html element.
        _HtmlFormat.CopyElementContent(_HtmlElement, newNode, _FormatRefIDValue);
        ComHelper.UpdateXmlElementAttributes(_HtmlElement, (XmlElement)newNode, _FormatRefIDValue, null);
      }
      return newNode;
    }

    /// <summary>
    /// Update the current xml node.
    /// </summary>
    /// <param name="normalize"></param>
    /// <returns></returns>
    private XmlNode UpdateNode(bool normalize)
    {
      // Only elements are overwritten; a comment or text node is returned unchanged.
      if (_XMLNode is XmlElement)
      {
        _HtmlFormat.CopyElementContent(this.EffectiveElement, _XMLNode, _FormatRefIDValue);
      }
      return _XMLNode;
    }

    /// <summary>
    /// GetChanges.
    /// </summary>
    /// <returns></returns>
    private bool GetChanges()
    {
      // With no element there is nothing to locate, and false makes MergeWith fail.
      if (_HtmlElement == null)
      {
        return false;
      }

      if (_JustElement != null)
      {
        ComHelper.DisposeIDispatchLocalObject(_JustElement);
        _JustElement = null;
      }

      _ChangeType = InsertLocation.None;

      XmlElement newNode = null;
      // Inside the element, its own xml node is replaced; EffectiveElement is _HtmlElement because
      // _JustElement was cleared.
      if (_OnScope)
      {
        _ChangeType = InsertLocation.Replace;
      }
      else
      {
        IHTMLDOMNode tempIHTMLDOMNode = _HtmlElement as IHTMLDOMNode;
        // The first state looks at the previous sibling and the last at the next. A null sibling
        // makes the parent the target with Prepend (first) or Append (last); a non-element sibling
        // such as text makes the parent the target with Replace; an element sibling becomes the
        // target with After (first) or Before (last).
        IHTMLDOMNode nextNode = _IsRight ? tempIHTMLDOMNode.previousSibling : tempIHTMLDOMNode.nextSibling;
        if (nextNode == null || nextNode.nodeType != NODE_TYPES.ELEMENT)
        {
          _JustElement = _HtmlElement.parentElement;
          _ChangeType = (nextNode == null) ? (_IsRight ? InsertLocation.Prepend : InsertLocation.Append) : InsertLocation.Replace;
        }
        else
        {
          _JustElement = nextNode as IHTMLElement;
          _ChangeType = _IsRight ? InsertLocation.After : InsertLocation.Before;
        }

        // A target without an id falls back to the body with Replace.
        if (_JustElement != null && string.IsNullOrEmpty(_JustElement.id))
        {
          ComHelper.DisposeIDispatchLocalObject(_JustElement);
          _JustElement = null;
          IHTMLDocument2 doc = _HtmlElement.document as IHTMLDocument2;
          if (doc != null)
          {
            _JustElement = doc.body;
            _ChangeType = InsertLocation.Replace;
            ComHelper.DisposeIDispatchLocalObject(doc);
          }
        }
      }

      if (ComHelper.TryGetXmlElement(_XmlDoc, out newNode, this.EffectiveElement))
      {
        _XMLNode = newNode;
        _FormatOffset = newNode.GetAttribute(AttributeKeys.AttributeNames.Id);
        return true;
      }

      // A target with no xml counterpart throws EditorException.
      HtmlSynchronizer.Assert(false);
      return false;
    }

    /// <summary>
    /// Move next.
    /// </summary>
    /// <param name="lastChanges"></param>
    /// <returns></returns>
    private bool MoveNext(XmlNode lastChanges)
    {
      XmlNode tempNode = lastChanges;
      IHTMLDOMNode destElement = _HtmlElement as IHTMLDOMNode;
      bool forceContinue = false;
      while (!forceContinue)
      {
        // Moves one sibling at a time in the state's direction, releasing the node it leaves.
        IHTMLDOMNode tempDestElement = _IsRight ? destElement.nextSibling : destElement.previousSibling;

        ComHelper.DisposeIDispatchLocalObject(destElement);
        destElement = tempDestElement;

        if (tempDestElement == null)
        {
          break;
        }

        // Text siblings are copied as xml text nodes next to the last written node, after it for
        // the first state and before it for the last, and tempNode advances so their order is
        // kept.
        if (tempDestElement.nodeType == NODE_TYPES.TEXT)
        {
          if (tempDestElement.nodeValue != null)
          {
            XmlNode tempXmlNode = _XmlDoc.CreateNode(XmlNodeType.Text, "text", "");
            tempXmlNode.Value = (string)tempDestElement.nodeValue;
            XmlNode inserToNode = tempNode.ParentNode;

            HtmlSynchronizer.Assert(inserToNode != null);

            if (_IsRight)
            {
              inserToNode.InsertAfter(tempXmlNode, tempNode);
            }
            else
            {
              inserToNode.InsertBefore(tempXmlNode, tempNode);
            }
            tempNode = tempXmlNode;
          }
        }
        else
        {
          forceContinue = true;
        }
      }

      // The first sibling that is not text becomes the next element to write, placed After or
      // Before the last written xml node.
      if (forceContinue)
      {
        _HtmlElement = destElement as IHTMLElement;
        if (_JustElement != null)
        {
          ComHelper.DisposeIDispatchLocalObject(_JustElement);
          _JustElement = null;
        }

        _XMLNode = tempNode;
        _ChangeType = _IsRight ? InsertLocation.After : InsertLocation.Before;
        return true;
      }

      if (destElement != null)
      {
        ComHelper.DisposeIDispatchLocalObject(destElement);
      }

      // The end of the siblings clears both elements, and false ends WriteChanges.
      _HtmlElement = null;
      _JustElement = null;
      return false;
    }

    /// <summary>
    /// CheckChangeAllowed.
    /// </summary>
    /// <param name="last"></param>
    /// <returns></returns>
    private bool CheckChangeAllowed(MarkupSyncState last)
    {
      // BThenA lets only the right-looking state go on and AThenB only the left-looking one. Equal
      // lets both go on and, if the last state replaces, points this state at the same xml node
      // with Replace. Any other relation throws through Assert.
      switch (ComHelper.GetMarkupPointerRelation(_Markup, _HtmlElement, last.Element))
      {
        case PointerRelation.BThenA:
          return _IsRight;
        case PointerRelation.Equal:
          if (last.Position == InsertLocation.Replace)
          {
            _XMLNode = last.XmlNode;
            _ChangeType = InsertLocation.Replace;
          }
          return true;
        case PointerRelation.AThenB:
          return !_IsRight;
        default:
          HtmlSynchronizer.Assert(false);
          return false;
      }
    }

    /// <summary>
    /// Clean.
    /// </summary>
    private void Clean()
    {
      // The fields are not cleared here, so callers that reuse the state reassign them, as
      // CopyFromTarget does.
      if (_HtmlElement != null)
      {
        ComHelper.DisposeIDispatchLocalObject(_HtmlElement);
      }
      if (_JustElement != null)
      {
        ComHelper.DisposeIDispatchLocalObject(_JustElement);
      }
    }

    #endregion
  }
  #endregion
}
