/*
 * Records XML DOM change events as pending records and later replays them onto the live MSHTML
 * document of the browser control. RecordChange turns each XmlNodeChanged event into a
 * ChangeRecord and appends it to the shared changes list. ApplyChanges then runs a fixed chain of
 * filtering passes over that list: it drops unmatched or redundant records, sorts them, merges
 * adjacent inserts and lifts table-related edits to a pasteable ancestor. It then applies each
 * remaining record through markup pointers, text ranges, insertAdjacentHTML, innerHTML or
 * outerHTML, inside one history step, and afterwards restores or widens the selection.
 * TruncateChanges and GetChangeCount let a caller trim the pending list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml;
using C1.Win.NormeRel;
using System.Runtime.InteropServices;
using Presentation.Win.Xhtml;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	internal class ChangeSynchronizer
	{
		#region nested classes

		/// <summary>
		/// One pending change. RecordChange fills it, and the preparation passes rewrite it: they
		/// may turn attribute edits into element changes, move changedNode to an ancestor, set
		/// Position, or merge neighbours into it. IsActive false means ApplyChangedHTMLNodes skips
		/// the record.
		/// </summary>
		private class ChangeRecord
		{
			#region fields
			/// <summary>
			/// The id attribute of the changed element. It may be empty at record time;
			/// FilterChangedNodes fills it from the owner element, and ConvertTDInsertsInHtml
			/// replaces it when the record climbs to an ancestor.
			/// </summary>
			public string ElementId;
			public XmlNodeChangedAction Action;
			public bool IsAttribute;
			/// <summary>
			/// The attribute node for attribute changes, otherwise the element returned by
			/// GetChangedElement. Later passes may replace it with the owning element or a parent.
			/// </summary>
			public XmlNode changedNode;
			public bool IsActive;
			public bool IsBlockElement;
			/// <summary>
			/// Stays None unless ConvertTDInsertsInHtml assigns it from GetAdjacentInsertString.
			/// </summary>
			public InsertMode Position;
			/// <summary>
			/// Following sibling inserts absorbed by RejectChangedNodesWithCoincidedNode; their
			/// markup is appended after changedNode's in GetOuterMarkup.
			/// </summary>
			public List<XmlNode> MergedNodes;
			/// <summary>
			/// Ids of the ancestor elements, used by FilterSrcIDs to drop a change that lies inside
			/// an element that is itself being replaced.
			/// </summary>
			public List<string> AncestorIds;
			private ChangeSynchronizer owner;
			#endregion
			#region ctor
			public ChangeRecord(ChangeSynchronizer synchronizer)
			{
				owner = synchronizer;
				this.ElementId = null;
				this.IsActive = true;
				this.MergedNodes = null;
				this.AncestorIds = null;
				this.Position = InsertMode.None;
			}
			#endregion
			#region methods

			public XmlNode GetPreviousNode()
			{
				return this.owner.editor.XMLValidator.GetAdjacentNode(this.changedNode, false);
			}
			/// <summary>
			/// Starts from the last merged node so that, after merging, "next" means the node after
			/// the whole merged run.
			/// </summary>
			public XmlNode GetNextNode()
			{
				return this.owner.editor.XMLValidator.GetAdjacentNode(((MergedNodes != null) && (MergedNodes.Count > 0)) ? MergedNodes[MergedNodes.Count - 1] : this.changedNode, true);
			}
			/// <summary>
			/// An insert yields the node's outer XML followed by every merged node's outer XML. A
			/// change yields inner XML, or outer XML for tables, maps and inline objects, which are
			/// replaced whole. A remove yields an empty string.
			/// </summary>
			public string GetOuterMarkup()
			{
				StringBuilder sb = new StringBuilder();
				if (this.Action == XmlNodeChangedAction.Insert)
				{
					sb.Append(this.changedNode.OuterXml);
					if ((this.MergedNodes != null) && (this.MergedNodes.Count > 0))
					{
						foreach (XmlNode node in this.MergedNodes)
						{
							sb.Append(node.OuterXml);
						}
					}
				}
				else if (this.Action == XmlNodeChangedAction.Change)
				{
					sb.Append(this.IsTableOrMap() ? this.changedNode.OuterXml : this.changedNode.InnerXml);
				}
				return sb.ToString();
			}
			public string GetValidatedMarkup()
			{
				return owner.editor.XMLValidator.ConvertToHtml(GetOuterMarkup(), true);
			}

			/// <summary>
			/// For element inserts, returns the id of the element the markup is placed against.
			/// That is the parent for AfterBegin/BeforeEnd, the previous sibling for AfterEnd and
			/// the next sibling for BeforeBegin. With no position, only a block element targets
			/// itself. For example, Position AfterEnd with a previous sibling &lt;p id="a"&gt;
			/// gives "a". A non-element anchor gives null, and ApplyChangedHTMLNodes skips records
			/// with a null or empty target.
			/// </summary>
			public string GetTargetId()
			{
				if ((this.Action == XmlNodeChangedAction.Insert) && (!IsAttribute))
				{
					XmlElement createdElement = null;
					switch (Position)
					{
						case InsertMode.AfterBegin:
						case InsertMode.BeforeEnd:
							createdElement = this.changedNode.ParentNode as XmlElement;
							break;
						case InsertMode.AfterEnd:
							createdElement = this.GetPreviousNode() as XmlElement;
							break;
						case InsertMode.BeforeBegin:
							createdElement = this.GetNextNode() as XmlElement;
							break;
						default:
							if (IsBlockElement)
								createdElement = this.changedNode as XmlElement;
							break;
					}
					if (createdElement != null)
						return createdElement.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute);
					return null;
				}
				else
					return this.ElementId;
			}

			/// <summary>
			/// Start boundary of the text range that gets replaced. Inserts map Position directly.
			/// Other changes start AfterBegin, so only the content is covered, or BeforeBegin for
			/// tables, maps and inline objects, so the whole element is covered.
			/// </summary>
			public ElementBoundary GetInsertMode()
			{
				if ((this.Action == XmlNodeChangedAction.Insert) && (!IsAttribute))
				{
					switch (Position)
					{
						case InsertMode.AfterBegin:
							return ElementBoundary.AfterBegin;
						case InsertMode.BeforeEnd:
							return ElementBoundary.BeforeEnd;
						case InsertMode.BeforeBegin:
							return ElementBoundary.BeforeBegin;
						case InsertMode.AfterEnd:
							return ElementBoundary.AfterEnd;
						default:
							return ElementBoundary.None;
					}
				}
				else if (!this.IsTableOrMap())
					return ElementBoundary.AfterBegin;
				return ElementBoundary.BeforeBegin;
			}

			/// <summary>
			/// End boundary paired with GetInsertMode. Inserts reuse the start boundary, so the
			/// range collapses to a single point. Changes end BeforeEnd, or AfterEnd for table/map,
			/// so a change to a &lt;td&gt; covers AfterBegin..BeforeEnd of the cell and swaps its
			/// contents for the inner XML.
			/// </summary>
			public ElementBoundary GetRangeMode()
			{
				if ((this.Action == XmlNodeChangedAction.Insert) && (!IsAttribute))
					return this.GetInsertMode();
				if (!this.IsTableOrMap())
					return ElementBoundary.BeforeEnd;
				return ElementBoundary.AfterEnd;
			}

			/// <summary>
			/// The position words accepted by insertAdjacentHTML, used by the fallback path; None
			/// gives an empty string.
			/// </summary>
			public string GetInsertKeyword()
			{
				switch (Position)
				{
					case InsertMode.AfterBegin:
						return "afterBegin";
					case InsertMode.BeforeEnd:
						return "beforeEnd";
					case InsertMode.BeforeBegin:
						return "beforeBegin";
					case InsertMode.AfterEnd:
						return "afterEnd";
					default:
						return "";
				}
			}

			/// <summary>
			/// Also true for inline object names as judged by XhtmlDomHelpers. Non-element nodes
			/// such as attributes always give false.
			/// </summary>
			public bool IsTableOrMap()
			{
				if (this.changedNode.NodeType == XmlNodeType.Element)
				{
					string name = this.changedNode.Name;
					return ((name == "table") || (name == "map") || (XhtmlDomHelpers.IsInlineObjectName(name)));
				}
				return false;
			}
			#endregion
			#region object override

			/// <summary>
			/// This text is what RecordChange returns to its caller.
			/// </summary>
			public override string ToString()
			{
				string nodeChangedName = this.IsAttribute ? StringResources.NodeChangedAttribute : StringResources.NodeChangedNode;
				string actionName = null;
				switch (this.Action)
				{
					case XmlNodeChangedAction.Insert:
						actionName = StringResources.NodeChangedInsertion;
						break;
					case XmlNodeChangedAction.Remove:
						actionName = StringResources.NodeChangedRemove;
						break;
					case XmlNodeChangedAction.Change:
						actionName = StringResources.NodeChangedChange;
						break;
				}
				return string.Format(StringResources.NodeChengedName, nodeChangedName, actionName);
			}

			#endregion
		}

		/// <summary>
		/// Sort order: active records come before inactive ones, and element records before
		/// attribute records. Between differing actions, Remove comes first, then Insert, then
		/// Change. Element inserts with the same action are ordered by document position.
		/// Everything else compares equal, and List.Sort is not stable, so equal records may change
		/// places.
		/// </summary>
		private class ChangeOrderComparer : IComparer<ChangeRecord>
		{
			#region IComparer<ChangeRecord> Members

			public int Compare(ChangeRecord node1, ChangeRecord node2)
			{
				if (node1 == node2)
					return 0;
				if (node1.IsActive != node2.IsActive)
				{
					if (node1.IsActive == false)
						return 1;
					else
						return -1;
				}
				// Both records are inactive; their order does not matter because they are never
				// applied.
				if (!node1.IsActive)
					return 0;
				if (node1.IsAttribute != node2.IsAttribute)
				{
					if (node1.IsAttribute)
						return 1;
					else
						return -1;
				}
				if (node1.Action == node2.Action)
				{
					// Equal actions are only ordered for element inserts. Nodes that neither
					// precede nor follow each other compare equal.
					if ((node1.Action == XmlNodeChangedAction.Insert) && (!node1.IsAttribute))
					{
						if (node1.changedNode == node2.changedNode)
							return 0;
						else if (XhtmlDomHelpers.IsBeforeInDocument(node1.changedNode, node2.changedNode))
							return -1;
						else if (XhtmlDomHelpers.IsBeforeInDocument(node2.changedNode, node1.changedNode))
							return 1;
						else
							return 0;
					}
					else
						return 0;
				}
				else
				{
					// The actions differ here. For example, Insert versus Change returns -1 from
					// the Insert check, because neither side is a Remove.
					if (node1.Action == XmlNodeChangedAction.Remove)
						return -1;
					if (node2.Action == XmlNodeChangedAction.Remove)
						return 1;
					if (node1.Action == XmlNodeChangedAction.Insert)
						return -1;
					else
						return 1;
				}
			}

			#endregion
		}

		#endregion

		#region tag name for Need2Refresh
		/// <summary>
		/// Case-insensitive. Besides table parts it matches param, option, optgroup and area.
		/// ConvertTDInsertsInHtml climbs away from such elements, and GetAdjacentInsertString
		/// refuses them as insert anchors.
		/// </summary>
		public static bool IsTableRelatedTag(string tagName)
		{
			tagName = tagName.ToLowerInvariant();
			return (
					(tagName == "tbody") ||
					(tagName == "td") ||
					(tagName == "tfoot") ||
					(tagName == "th") ||
					(tagName == "thead") ||
					(tagName == "tr") ||
					(tagName == "col") ||
					(tagName == "colgroup") ||
					(tagName == "caption") ||
					(tagName == "param") ||
					(tagName == "option") ||
					(tagName == "optgroup") ||
					(tagName == "area")
				   );
		}
		#endregion

		#region  fields
		/// <summary>
		/// Supplies XMLValidator, HistoryDesign, SelectionKeeper and the XML Document used by the
		/// passes below.
		/// </summary>
		private NormeRel editor;
		private C1WebBrowserBase browser;
		/// <summary>
		/// Records in arrival order, until PrepareHTMLChangesToApply sorts them in place.
		/// </summary>
		private List<ChangeRecord> changes;
		#endregion

		#region ctor
		public ChangeSynchronizer(NormeRel editor, C1WebBrowserBase editorControl)
		{
			this.editor = editor;
			this.browser = editorControl;
			this.changes = new List<ChangeRecord>();
		}
		#endregion

		#region public methods
		/// <summary>
		/// Returns null for a Change that alters neither the parent nor the value. Returns the
		/// AttributeAbsent text when there is no owning element, the element is outside the root,
		/// or the attribute is xmlns or not specified. Otherwise it appends a record and returns
		/// its description.
		/// </summary>
		public string RecordChange(XmlNodeChangedEventArgs xmlNodeChangedEventArgs)
		{
			if ((xmlNodeChangedEventArgs.Action == XmlNodeChangedAction.Change) && (xmlNodeChangedEventArgs.NewParent == xmlNodeChangedEventArgs.OldParent) && (xmlNodeChangedEventArgs.NewValue == xmlNodeChangedEventArgs.OldValue))
				return null;
			XmlAttribute changedAttr = XhtmlDomHelpers.GetChangedAttribute(xmlNodeChangedEventArgs);
			XmlElement changedEle = XhtmlDomHelpers.GetChangedElement(xmlNodeChangedEventArgs);
			bool isChangedAttribute = changedAttr != null;
			if ((changedEle == null) || (!XhtmlDomHelpers.IsUnderRootElement(changedEle)) || (isChangedAttribute) && ((changedAttr.Name == "xmlns") || (!changedAttr.Specified)))
				return StringResources.AttributeAbsent;
			XmlNode xnPrimary = (changedAttr != null ? changedAttr : (XmlNode)changedEle);
			// Text, whitespace and comment edits are stored as a Change of the owning element,
			// whatever the event action, so the element's content is re-pasted.
			bool isText = (xmlNodeChangedEventArgs.Node.NodeType == XmlNodeType.Text) || (xmlNodeChangedEventArgs.Node.NodeType == XmlNodeType.Whitespace) ||
							(xmlNodeChangedEventArgs.Node.NodeType == XmlNodeType.SignificantWhitespace) || (xmlNodeChangedEventArgs.Node.NodeType == XmlNodeType.Comment);
			ChangeRecord changeDone = new ChangeSynchronizer.ChangeRecord(this);
			changeDone.IsAttribute = isChangedAttribute;
			changeDone.IsBlockElement = ComObjectHelper.BlockElementNames.Contains(changedEle.Name);
			changeDone.changedNode = xnPrimary;
			changeDone.ElementId = (changedEle != null) ? changedEle.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute) : null;
			changeDone.Action = isText ? XmlNodeChangedAction.Change : xmlNodeChangedEventArgs.Action;
			// Ancestor ids for removals are captured now, from OldParent, because the node is
			// detached afterwards. The host element's id is included for element removals.
			// FilterChangedNodes computes this list for other actions later.
			if (changeDone.Action == XmlNodeChangedAction.Remove)
				changeDone.AncestorIds = this.EnumParentsContainerNodesIDs(XhtmlDomHelpers.GetOwnerElement(xmlNodeChangedEventArgs.OldParent), !isChangedAttribute);
			this.changes.Add(changeDone);
			return changeDone.ToString();
		}
		/// <summary>
		/// The two pointers start unpositioned and collect the union of every range applied. The
		/// browser selects that span only if both ended up positioned, meaning at least one paste
		/// went through the range path. The cast assumes doc implements IMarkupServices.
		/// </summary>
		public void ApplyChanges(IHTMLDocument2 doc, string elementID)
		{
			this.PrepareHTMLChangesToApply();

			IMarkupServices markupServ = doc as IMarkupServices;
			IMarkupPointer ptSelectionStart; markupServ.CreateMarkupPointer(out ptSelectionStart);
			IMarkupPointer ptSelectionFinish; markupServ.CreateMarkupPointer(out ptSelectionFinish);
			try
			{
				this.ApplyChangedHTMLNodes(doc, elementID, ptSelectionStart, ptSelectionFinish);
				if (this.IsRangeSelected(ptSelectionStart) && this.IsRangeSelected(ptSelectionFinish))
				{
					this.browser.SelectMarkupRange(ptSelectionStart, ptSelectionFinish);
				}
			}
			finally
			{
				ptSelectionStart.Release();
				ptSelectionFinish.Release();
			}
		}

		/// <summary>
		/// Drops records from startIndex onward. A startIndex above the current count makes
		/// RemoveRange throw.
		/// </summary>
		public void TruncateChanges(int startIndex)
		{
			if (startIndex == 0)
			{
				this.changes.Clear();
			}
			else
			{
				this.changes.RemoveRange(startIndex, this.changes.Count - startIndex);
			}
		}

		/// <summary>
		/// Paired with TruncateChanges, a saved count lets a caller discard records appended after
		/// it.
		/// </summary>
		public int GetChangeCount()
		{
			return this.changes.Count;
		}
		#endregion

		#region private methods

		#region check coincidence of selection start and finish with edges of range
		/// <summary>
		/// A freshly created markup pointer is unpositioned until it is moved, so this reports
		/// whether any range has reached it.
		/// </summary>
		private bool IsRangeSelected(IMarkupPointer mp)
		{
			bool rv;
			mp.IsPositioned(out rv);
			return rv;
		}
		/// <summary>
		/// Widens the collected selection. An unpositioned mp takes the new bound. Otherwise the
		/// left bound moves only if the new point lies further left, and the right bound only if it
		/// lies further right. For example, start at 10 and a new range starting at 4 moves start
		/// to 4.
		/// </summary>
		private void SetMarkupPointerForRange(IMarkupPointer mp, IMarkupPointer markupPointerCheck, bool pointerLeft)
		{
			bool exp = !this.IsRangeSelected(mp);
			if (!exp)
			{
				if (pointerLeft)
					markupPointerCheck.IsLeftOf(mp, out exp);
				else
					markupPointerCheck.IsRightOf(mp, out exp);
			}
			if (exp)
				mp.MoveToPointer(markupPointerCheck);
		}
		#endregion
		/// <summary>
		/// The order of these passes matters. Out-of-tree records must be deactivated before the
		/// action maps are built. The maps built by FilterChangedNodes feed the unmatched-change
		/// and ancestor filters. Sorting must come before merging, because merging compares
		/// consecutive records. The table conversion runs last and may repeat the ancestor filter.
		/// </summary>
		private void PrepareHTMLChangesToApply()
		{
			this.ExcludeDuplicatedNodeInsertions();
			this.ExcludeNodesOutOfHTML();
			Hashtable nodesModifyID = new Hashtable();
			Hashtable nodesModifyIDandAttr = new Hashtable();
			this.FilterChangedNodes(nodesModifyID, nodesModifyIDandAttr);
			this.RejectUnmatchedChanges(nodesModifyID, nodesModifyIDandAttr);
			this.FilterSrcIDs(nodesModifyID, true);
			changes.Sort(new ChangeOrderComparer());
			this.RejectChangedNodesWithCoincidedNode();
			this.ConvertTDInsertsInHtml();
		}

		/// <summary>
		/// Block-element inserts skip the id lookup and go to ApplyHTMLStructChanges. Other records
		/// look up their target element by id and are skipped silently when it is missing. History
		/// and the saved selection are opened at the first record actually applied.
		/// </summary>
		private void ApplyChangedHTMLNodes(IHTMLDocument2 doc, string editorID, IMarkupPointer ptSelectionStart, IMarkupPointer ptSelectionFinish)
		{
			IHTMLDocument3 docDocument3 = doc as IHTMLDocument3;
			bool firstRefreshNode = true;
			DesignerBase hcd = null;
			int selectionStart = -1;
			int selectionFinish = -1;
			// Selection offsets are saved and restored only when the selection keeper is not
			// waiting for its next event.
			bool needRestoreSelection = !editor.SelectionKeeper.IsWaitingForNextEvent;

			foreach (ChangeRecord changedNode in changes)
			{
				if (changedNode.IsActive && (!string.IsNullOrEmpty(changedNode.GetTargetId())))
				{

					bool allowInsertToHead = (!changedNode.IsAttribute) && (changedNode.Action == XmlNodeChangedAction.Insert) && changedNode.IsBlockElement;
					IHTMLElement changedElement = null;
					try
					{
						if (allowInsertToHead)
							changedElement = null;
						else
							changedElement = docDocument3.getElementById(changedNode.GetTargetId());
					}
					catch // Element Not Found
					{
						changedElement = null;
					}

					if (allowInsertToHead || (changedElement != null))
					{
						#region recording history for new edits
						// firstRefreshNode turns false on the first applied record, so
						// BeginApplyChanges, the designer creation and the offset capture run
						// once. EndApplyChanges at the end pairs with that.
						if (firstRefreshNode)
						{
							editor.HistoryDesign.BeginApplyChanges(editorID);
							hcd = new DesignerBase(doc);
							if (needRestoreSelection)
							{
								// save selection (if it is a range) because it is changed after "apply dom changes"
								this.GetTextRangeOffsets(doc, ref selectionStart, ref selectionFinish);
							}
							firstRefreshNode = false;
						}
						#endregion

						if (changedNode.IsAttribute)
						{
							// Attribute records set or remove a single HTML attribute, using the
							// name converted from its XML form.
							string attributeName = ComHelper.ConvertXmlAttribute2Html(changedNode.changedNode.Name);

							if (changedNode.Action == XmlNodeChangedAction.Remove)
								ComHelper.RemoveHTMLAttribute(changedElement, attributeName);
							else
								ComHelper.SetAttribute(changedElement, attributeName, changedNode.changedNode.Value);
						}
						else
							if (changedNode.Action == XmlNodeChangedAction.Remove)
							{
								// Doc items of the subtree are disposed before its attributes,
								// content and node are removed.
								browser.DisposeChildHTMLDocItems(changedElement, true);
								ComHelper.RemoveAttributesAndContent(changedElement);
								ComHelper.RemoveHTMLNode(changedElement);
							}
							else if (allowInsertToHead)
							{
								/*
								 * Головная часть документа вставляется полностью.
								 * Стили страницы в таком случае пересоздаются и применяются.
								 * */
								this.ApplyHTMLStructChanges(doc, docDocument3, changedElement, changedNode);
							}
							else
							{
								// Main path: a text range between the record's start and end
								// boundaries receives the validated markup through pasteHTML. Doc
								// items inside the range are refreshed around the paste, and the
								// pasted bounds widen the selection pointers.
								bool applyResult = false;

								IHTMLTxtRange 範囲 = ComHelper.GetTextRangeFromHTMLElement(doc, changedElement,
									changedNode.GetInsertMode(), changedNode.GetRangeMode());

								this.DisposeDocItemsInRange(範囲);
								if (範囲 != null)
								{
									IMarkupPointer mpStart = null;
									IMarkupPointer mpFinish = null;
									try
									{
										// Left gravity on the start pointer and right gravity on
										// the finish pointer keep them on either side of content
										// pasted at their position.
										this.GetTextRangeMarkups(範囲, out mpStart, out mpFinish);

										範囲.pasteHTML(changedNode.GetValidatedMarkup());
										ComHelper.SetMarkupRangeFromTextRange(this.browser.Document, 範囲, mpStart, mpFinish);

										this.AddDocItemsInRange(範囲);

										this.SetMarkupPointerForRange(ptSelectionStart, mpStart, true);
										this.SetMarkupPointerForRange(ptSelectionFinish, mpFinish, false);
										applyResult = true;
									}
									catch { } //  if pasteHTML raises exception try another way to paste html - set innerHTML
									finally
									{
										範囲.Release();
										範囲 = null;
										mpStart.Release();
										mpFinish.Release();
									}
								}
								// Fallback when pasteHTML threw or no range could be made. Inserts
								// go through insertAdjacentHTML with the record's position
								// keyword; changes replace innerHTML, or outerHTML for tables, maps
								// and inline objects.
								if (!applyResult)
								{
									if (changedNode.Action == XmlNodeChangedAction.Insert)
									{
										try
										{
											// The parent is read before the insertion so its
											// subtree, which contains the new sibling content, can
											// have its doc items re-added. A COMException leaves
											// the record unapplied without notice.
											IHTMLElement parentEle = changedElement.parentElement;
											changedElement.insertAdjacentHTML(changedNode.GetInsertKeyword(), changedNode.GetValidatedMarkup());
											if (parentEle != null)
												this.browser.AddChildHTMLDocItems(parentEle, true);
										}
										catch (COMException) { }
									}
									else
									{
										try
										{
											// outerHTML replaces the element object itself, so doc
											// items are re-added from the parent captured
											// beforehand. innerHTML keeps the element, so they are
											// re-added on it.
											this.browser.DisposeChildHTMLDocItems(changedElement, true);
											if (changedNode.IsTableOrMap())
											{
												IHTMLElement parentEle = changedElement.parentElement;
												changedElement.outerHTML = changedNode.GetValidatedMarkup();
												if (parentEle != null)
													this.browser.AddChildHTMLDocItems(parentEle, true);
											}
											else
											{
												changedElement.innerHTML = changedNode.GetValidatedMarkup();
												this.browser.AddChildHTMLDocItems(changedElement, true);
											}
										}
										catch (COMException) { }
									}
								}
							}
						// The element returned by getElementById is released here.
						// ApplyHTMLStructChanges receives it but does not release it.
						if (changedElement != null)
							changedElement.Release();
					}
				}
			}

			if (hcd != null)
				hcd.FinishHistory();
			// SetTextRangeOffsets ignores the call when either offset is still -1, meaning nothing
			// was saved.
			if (needRestoreSelection)
			{
				this.SetTextRangeOffsets(doc, selectionStart, selectionFinish);
			}
			if (!firstRefreshNode)
				editor.HistoryDesign.EndApplyChanges();
		}

		/// <summary>
		/// Handles a block element inserted with an id. Its outer XML is validated, and the result
		/// must hold exactly one child element. For an insert, an element of that name is created,
		/// gets every specified non-xmlns attribute, and is appended to the single head element. It
		/// returns early if the document has no head or several. The content is then copied in by
		/// element kind.
		/// </summary>
		private void ApplyHTMLStructChanges(IHTMLDocument2 editorDoc, IHTMLDocument3 editorDoc3, IHTMLElement targetElement, ChangeRecord chNode)
		{
			XmlElement ce = chNode.changedNode as XmlElement;
			if (ce == null) 
				return; // apply only elements

			string ceId = ce.GetAttribute("id");

			if (string.IsNullOrEmpty(ceId)) 
				return;


			XmlElement targetNode = this.editor.XMLValidator.Validate(ce.OuterXml, true);

			XmlElement tn = (targetNode != null && targetNode.ChildNodes.Count == 1) ? targetNode.ChildNodes[0] as XmlElement : null;
			if (tn == null)
				return;

			IHTMLElement newElement = null;
			if (chNode.Action == XmlNodeChangedAction.Insert)
			{
				newElement = editorDoc.createElement(tn.Name);
				foreach (XmlAttribute attr in tn.Attributes)
				{
					if (attr.Specified && attr.Name != "xmlns")
						newElement.setAttribute(attr.Name, attr.Value, 0);
				}

				IHTMLElement2 tdoc_EL2 = editorDoc3.documentElement as IHTMLElement2;
				if (tdoc_EL2 == null)
					return;

				IHTMLElementCollection tdoc_EL2_tags_head = tdoc_EL2.getElementsByTagName("head");
				if (tdoc_EL2_tags_head == null || tdoc_EL2_tags_head.length != 1)
					return;

				IHTMLDOMNode tdoc_EL2_H_body = tdoc_EL2_tags_head.item(null, 0) as IHTMLDOMNode;
				if (tdoc_EL2_H_body == null)
					return;

				tdoc_EL2_H_body.appendChild(newElement as IHTMLDOMNode);

				tdoc_EL2_H_body.Release();
				tdoc_EL2_tags_head.Release();
				tdoc_EL2.Release();
			}
			else
			{
				newElement = targetElement;
			}
			if (newElement == null)
				return;

			if (!string.IsNullOrEmpty(tn.InnerXml))
			{
				string text = tn.InnerXml;
				if (!string.IsNullOrEmpty(text))
				{
					// Style content goes to the stylesheet whose id equals the XML element's id;
					// if none matches, nothing is applied. Title and script set their text, and
					// anything else sets innerHTML.
					if (tn.Name == "style")
					{
						var styleSheets = editorDoc.styleSheets as IHTMLStyleSheetsCollection;
						foreach (IHTMLStyleSheet ss in styleSheets)
						{
							if (ss.id == ceId)
							{
								ss.cssText = text;
								break;
							}
						}
					}
					else if (tn.Name == "title")
					{
						IHTMLTitleElement te = newElement as IHTMLTitleElement;
						if (te != null)
							te.text = text;
					}
					else if (tn.Name == "script")
					{
						IHTMLScriptElement se = newElement as IHTMLScriptElement;
						if (se != null)
							se.text = text;
					}
					else
					{
						newElement.innerHTML = text;
					}
				}
			}

			// Only the element created here is released; a passed-in targetElement belongs to the
			// caller.
			if (chNode.Action == XmlNodeChangedAction.Insert)
			{
				newElement.Release();
			}
		}

		/// <summary>
		/// Offsets are counted in characters from the body start, for startOffset, and from the
		/// body end, for finishOffset. With 100 characters of body text and characters 10..30
		/// selected, the offsets are 10 and 70: moveEnd(-70) leaves the end at 30 and moveStart(10)
		/// moves the start to 10. Inline objects are selected as elements instead, and any
		/// exception is swallowed.
		/// </summary>
		private void SetTextRangeOffsets(IHTMLDocument2 doc, int startOffset, int finishOffset)
		{
			if ((startOffset < 0) || (finishOffset < 0))
				return;
			try
			{
				IHTMLBodyElement body = doc.body as IHTMLBodyElement;
				IHTMLTxtRange 範囲 = body.createTextRange();
				範囲.moveEnd("character", -finishOffset);
				範囲.moveStart("character", startOffset);
				IHTMLElement ele = 範囲.parentElement();
				bool ignoreSelect = false;
				if (ele != null)
				{
					if (XhtmlDomHelpers.IsInlineObjectName(ele.tagName.ToLowerInvariant()))
					{
						ComHelper.EditorSelect(ele);
						ignoreSelect = true;
					}
					ele.Release();
				}
				if (!ignoreSelect)
				{
					範囲.select();
				}
				範囲.Release();
				return;
			}
			catch { }
		}

		/// <summary>
		/// Measures only the first segment of the selection. A collapsed selection leaves start and
		/// finish unchanged. Any exception is swallowed.
		/// </summary>
		private void GetTextRangeOffsets(IHTMLDocument2 doc, ref int start, ref int finish)
		{
			IHTMLSelectionObject selectionObj = doc.selection as IHTMLSelectionObject;
			if (selectionObj != null)
			{
				try
				{
					object selRange = selectionObj.CreateRange();
					if (selRange is ISegmentList)
					{
						IMarkupServices ms = doc as IMarkupServices;
						IMarkupPointer mp_start; ms.CreateMarkupPointer(out mp_start);
						IMarkupPointer mp_finish; ms.CreateMarkupPointer(out mp_finish);
						ISegmentListIterator iter; (selRange as ISegmentList).CreateIterator(out iter);
						iter.First();
						ISegment curr; iter.Current(out curr);
						curr.GetPointers(mp_start, mp_finish);
						bool eq = false;
						mp_start.IsEqualTo(mp_finish , out eq);
						if (!eq)
						{
							IHTMLTxtRange 範囲 = (doc.body as IHTMLBodyElement).createTextRange();
							ms.MoveRangeToPointers(mp_start, mp_finish, 範囲);
							IHTMLTxtRange dup = 範囲.duplicate();
							// Moving the end by Int32.MaxValue reports the number of characters up
							// to the body end, and moving back by that count restores the end. If
							// it lands short of the original end, finish is lowered by one so a
							// later restore does not fall short.
							finish = ((IHTMLTxtRange)範囲).moveEnd("character", (Int32)Int32.MaxValue);
							((IHTMLTxtRange)範囲).moveEnd("character", -finish);
							if (((IHTMLTxtRange)範囲).compareEndPoints("EndToEnd", (IHTMLTxtRange)dup) == -1)
								finish--;
							// moveStart with a large negative count returns the negative number of
							// characters moved, so the negated result is the distance from the
							// body start. In the 10..30 example this gives start 10 and finish 70.
							start = -(((IHTMLTxtRange)範囲).moveStart("character", (Int32)(int.MinValue+1)));
							範囲.Release();
							dup.Release();
						}
						iter.Release();
						curr.Release();
						mp_start.Release();
						mp_finish.Release();
						ms = null;
					}
					if (selRange != null)
					{
						((object)selRange).Release();
					}
				}
				catch (System.Exception) { };
			}
		}

		#region RejectChangedNodesWithCoincidedNode

		/// <summary>
		/// Deactivates every non-remove record whose owner element is no longer under the root
		/// element, for example a node that was inserted and detached again.
		/// </summary>
		private void ExcludeDuplicatedNodeInsertions()
		{
			foreach (ChangeRecord node in changes)
			{
				if ((node.Action != XmlNodeChangedAction.Remove) && (!XhtmlDomHelpers.IsUnderRootElement(XhtmlDomHelpers.GetOwnerElement(node.changedNode))))
					node.IsActive = false;
			}
		}


		/// <summary>
		/// Active, non-remove attribute edits on img width/height with non-integer values, or on
		/// any param, are turned into Change records. The record then points at the img itself or
		/// at the param's parent, so the whole element markup is re-pasted instead of one attribute
		/// being set.
		/// </summary>
		private void ExcludeNodesOutOfHTML()
		{
			foreach (ChangeRecord node in changes)
			{
				if ((node.IsActive) && (node.IsAttribute) && (node.changedNode != null) && (node.Action != XmlNodeChangedAction.Remove))
				{
					XmlElement ele = XhtmlDomHelpers.GetOwnerElement(node.changedNode);
					if (this.ValidateIsHTMLChangedImageSize(ref ele, node) || this.ValidateIsHTMLChangedParam(ref ele, node))
					{
						node.IsAttribute = false;
						node.changedNode = ele;
						node.ElementId = ele.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute);
						node.Action = XmlNodeChangedAction.Change;
					}
				}
			}
		}

		/// <summary>
		/// Example: width="50%" fails int.TryParse and returns true; width="50" returns false and
		/// stays a plain attribute update. The attribute name is compared case-insensitively.
		/// </summary>
		private bool ValidateIsHTMLChangedImageSize(ref XmlElement ele, ChangeRecord node)
		{
			if ((ele == null) || (ele.Name != "img"))
				return false;
			string attrName = node.changedNode.Name;
			string attrValue = node.changedNode.Value;
			int size = 0;
			return !int.TryParse(attrValue, out size) && ((string.Compare(attrName, "width", true) == 0) || (string.Compare(attrName, "height", true) == 0));
		}

		/// <summary>
		/// Swaps ele for its parent element through ref, so the caller re-pastes the container.
		/// </summary>
		private bool ValidateIsHTMLChangedParam(ref XmlElement ele, ChangeRecord node)
		{
			if ((ele != null) && (ele.Name == "param"))
			{
				ele = ele.ParentNode as XmlElement;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Fills missing ids from the owner element and deactivates records that still lack one.
		/// Element records accumulate an action history per id through MergeAction. Attribute
		/// records keep only the last action under the key "id_name".
		/// </summary>
		private void FilterChangedNodes(Hashtable nodesModifyID, Hashtable nodesModifyIDandAttr)
		{
			foreach (ChangeRecord curChange in changes)
			{
				if (string.IsNullOrEmpty(curChange.ElementId))
				{
					XmlElement changedElement = XhtmlDomHelpers.GetOwnerElement(curChange.changedNode);
					if (changedElement != null)
						curChange.ElementId = changedElement.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute);
				}
				if (string.IsNullOrEmpty(curChange.ElementId))
				{
					curChange.IsActive = false;
				}
				else
				{
					if (curChange.Action != XmlNodeChangedAction.Remove)
						curChange.AncestorIds = this.EnumParentsContainerNodesIDs(XhtmlDomHelpers.GetOwnerElement(curChange.changedNode), false);
					if (!curChange.IsAttribute)
					{
						if (nodesModifyID.ContainsKey(curChange.ElementId))
						{
							// MergeAction returns false for an insert later removed, so the id
							// leaves the map. RejectUnmatchedChanges then deactivates every
							// element record with that id, since nothing remains to apply.
							if (!this.MergeAction((List<XmlNodeChangedAction>)nodesModifyID[curChange.ElementId], curChange.Action))
								nodesModifyID.Remove(curChange.ElementId);
						}
						else
							nodesModifyID[curChange.ElementId] = this.CreateActionList(curChange.Action);
					}
					else
						nodesModifyIDandAttr[curChange.ElementId + "_" + curChange.changedNode.Name] = curChange.Action;
				}
			}
		}

		/// <summary>
		/// Keeps only the first active record per key whose action agrees with the maps. Element
		/// records are keyed by id plus action. Attribute records are keyed by id plus name and
		/// must equal that attribute's last action. For example, with a set and then a removal of
		/// one attribute, the map holds Remove, the Change record is deactivated and the Remove
		/// record stays.
		/// </summary>
		private void RejectUnmatchedChanges(Hashtable nodesModifyID, Hashtable nodesModifyIDandAttr)
		{
			Hashtable nodesModifyID2 = new Hashtable();
			Hashtable nodesModifyIDandAttr2 = new Hashtable();
			foreach (ChangeRecord node in changes)
			{
				if (node.IsActive)
				{
					if (!node.IsAttribute)
						this.FilterSrcIDs(node, node.ElementId, node.ElementId + "_" + node.Action.ToString(), nodesModifyID, nodesModifyID2);
					else
						this.FilterSrcIDs(node, node.ElementId + "_" + node.changedNode.Name, node.ElementId + "_" + node.changedNode.Name, nodesModifyIDandAttr, nodesModifyIDandAttr2);
				}
			}
		}

		/// <summary>
		/// Runs after sorting. Consecutive active, non-block element inserts where each node
		/// immediately follows the previous record's run (GetNextNode) are folded into that record
		/// and deactivated. With inserts A, B and C as adjacent siblings, B and C merge into A and
		/// are pasted once. Any other record breaks the run.
		/// </summary>
		private void RejectChangedNodesWithCoincidedNode()
		{
			ChangeRecord previouseNode = null;
			foreach (ChangeRecord node in changes)
			{
				bool isTextOrInnerHTMLChange = (node.IsActive &&
											   (node.IsAttribute == false) &&
											   (node.Action == XmlNodeChangedAction.Insert) &&
											   (!node.IsBlockElement));
				if (isTextOrInnerHTMLChange)
				{

					if (previouseNode != null)
					{
						if (previouseNode.GetNextNode() == node.changedNode)
						{
							if (previouseNode.MergedNodes == null)
								previouseNode.MergedNodes = new List<XmlNode>();
							node.IsActive = false;
							previouseNode.MergedNodes.Add(node.changedNode);
						}
						else
							previouseNode = node;
					}
					else
						previouseNode = node;
				}
				else
					previouseNode = null;
			}
		}

		/// <summary>
		/// For non-block element inserts and for changes of table-related elements, the loop looks
		/// for an anchor. An insert stops once GetAdjacentInsertString gives a position; a change
		/// stops at the first element that is not table-related. Otherwise changedNode climbs to
		/// its parent, so a change on a td climbs through tr and tbody to table.
		/// </summary>
		private void ConvertTDInsertsInHtml()
		{
			Hashtable nodesModifyIDandAttr = new Hashtable();
			foreach (ChangeRecord node in changes)
			{
				if (node.IsActive && (node.IsAttribute == false) && (!node.IsBlockElement))
				{
					if ((node.Action == XmlNodeChangedAction.Insert) ||
						(node.Action == XmlNodeChangedAction.Change) && (node.changedNode is XmlElement) &&
							IsTableRelatedTag(node.changedNode.Name))
					{
						bool finish = false, isText = false;
						while (!finish)
						{
							InsertMode at = InsertMode.None;
							bool insertAsChange = false;
							if (node.Action == XmlNodeChangedAction.Insert)
							{
								at = this.GetAdjacentInsertString(node);
								insertAsChange = (at != InsertMode.None);
							}
							else
								insertAsChange = !IsTableRelatedTag(node.changedNode.Name);

							if (insertAsChange)
							{
								if (node.Action == XmlNodeChangedAction.Insert)
									node.Position = at;
								// A record that climbed becomes a Change of the ancestor, with
								// that element's id and ancestors. Only the latest record per
								// ancestor id stays active.
								if (isText)
								{
									nodesModifyIDandAttr.Remove(node.ElementId);
									node.ElementId = ((XmlElement)node.changedNode).GetAttribute(XhtmlConstants.MarkupNames.IdAttribute);
									node.Action = XmlNodeChangedAction.Change;
									node.AncestorIds = this.EnumParentsContainerNodesIDs(XhtmlDomHelpers.GetOwnerElement(node.changedNode), false);
									if (nodesModifyIDandAttr.ContainsKey(node.ElementId))
										(nodesModifyIDandAttr[node.ElementId] as ChangeRecord).IsActive = false;
									nodesModifyIDandAttr[node.ElementId] = node;
								}
								finish = true;
							}
							else
							{
								isText = true;
								node.changedNode = node.changedNode.ParentNode;
								if (node.changedNode == null)
									node.IsActive = false;
							}
						}
					}
				}
			}
			// Records lying inside any ancestor reached by climbing are then dropped, because that
			// ancestor's markup is re-pasted whole.
			if (nodesModifyIDandAttr.Count > 0)
				this.FilterSrcIDs(nodesModifyIDandAttr, false);
		}

		/// <summary>
		/// Deactivates the record when its hash key was already kept, when its key is absent from
		/// the map, or when its action differs from the stored action or is missing from the stored
		/// list. Otherwise it marks the hash key as kept, so later duplicates fail the first check.
		/// </summary>
		private void FilterSrcIDs(ChangeRecord node, string attrName, string hashAttrName, Hashtable modifyIDandAttrTable, Hashtable modifyIDandAttrTable2)
		{
			if (modifyIDandAttrTable2.ContainsKey(hashAttrName))
			{
				node.IsActive = false;
				return;
			}
			if (!modifyIDandAttrTable.ContainsKey(attrName))
			{
				node.IsActive = false;
				return;
			}
			object o = modifyIDandAttrTable[attrName];
			if (o is XmlNodeChangedAction)
			{
				if (node.Action != (XmlNodeChangedAction)o)
				{
					node.IsActive = false;
					return;
				}
			}
			if (o is List<XmlNodeChangedAction>)
			{
				if (!(o as List<XmlNodeChangedAction>).Contains(node.Action))
				{
					node.IsActive = false;
					return;
				}
			}
			modifyIDandAttrTable2[hashAttrName] = null;
		}

		/// <summary>
		/// Deactivates records that have an ancestor id in the table. With inclusive set, an
		/// attribute record whose element id is a table key is also dropped when that element is a
		/// table or img, or when the element's action list lacks Change.
		/// </summary>
		private void FilterSrcIDs(Hashtable modifyIDandAttrTable, bool inclusive)
		{
			foreach (ChangeRecord node in changes)
			{
				if (node.IsActive)
				{
					if ((node.AncestorIds != null) && (node.AncestorIds.Count > 0))
					{
						foreach (string s in node.AncestorIds)
						{
							if (modifyIDandAttrTable.ContainsKey(s))
								node.IsActive = false;
						}
					}
					if (inclusive && node.IsActive && node.IsAttribute && modifyIDandAttrTable.ContainsKey(node.ElementId))
					{
						List<XmlNodeChangedAction> actionsList = (List<XmlNodeChangedAction>)modifyIDandAttrTable[node.ElementId];
						XmlElement changedEle = XhtmlDomHelpers.GetOwnerElement(node.changedNode);
						if ((changedEle == null) && (node.Action == XmlNodeChangedAction.Remove) && (this.editor != null) && (this.editor.Document != null))
							changedEle = PathResolver.GetElementByID2(this.editor.Document, node.GetTargetId());
						if ((changedEle != null) && ((changedEle.Name == "table") || (changedEle.Name == "img")) ||
								!actionsList.Contains(XmlNodeChangedAction.Change))
							node.IsActive = false;
					}
				}
			}
		}

		#endregion
		
		#region tools
		/// <summary>
		/// Checks the previous sibling first, then the next. A missing previous sibling gives
		/// AfterBegin on the parent, and an element there gives AfterEnd on it. Otherwise a missing
		/// next sibling gives BeforeEnd and an element gives BeforeBegin. Text on both sides gives
		/// None, which makes the caller climb.
		/// </summary>
		private InsertMode GetAdjacentInsertString(ChangeRecord node)
		{
			if ((node.changedNode is XmlElement) && IsTableRelatedTag(node.changedNode.Name))
				return InsertMode.None;
			for (int i = 0; i < 2; i++)
			{
				XmlNode yourNode = (i == 0) ? node.GetPreviousNode() : node.GetNextNode();
				if (yourNode == null)
				{
					if (i == 0)
						return InsertMode.AfterBegin;
					else
						return InsertMode.BeforeEnd;
				}
				else if (yourNode.NodeType == XmlNodeType.Element)
				{
					if (i == 0)
						return InsertMode.AfterEnd;
					else
						return InsertMode.BeforeBegin;
				}
			}
			return InsertMode.None;
		}

		/// <summary>
		/// Folds a new action into the per-id history and returns false only when an insert is
		/// undone by a remove. Examples: [Change] then Remove gives [Remove]; [Remove] then Insert
		/// gives [Remove, Insert]; another Remove pops back to [Remove]; [Insert] then Remove
		/// returns false. A Change after Remove or Insert leaves the list as it is.
		/// </summary>
		private bool MergeAction(List<XmlNodeChangedAction> actions, XmlNodeChangedAction action)
		{
			XmlNodeChangedAction curAction = actions[actions.Count - 1];
			if (action == curAction)
				return true;
			if (curAction == XmlNodeChangedAction.Remove)
			{
				if (action == XmlNodeChangedAction.Insert)
					actions.Add(action);
			}
			else if (curAction == XmlNodeChangedAction.Insert)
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

		private List<XmlNodeChangedAction> CreateActionList(XmlNodeChangedAction action)
		{
			return new List<XmlNodeChangedAction>(new XmlNodeChangedAction[] { action });
		}

		/// <summary>
		/// Returns null for a null start. The host id is added even when empty; ancestors are added
		/// only when they have a non-empty id. Climbing stops below the html element or at a
		/// non-element parent.
		/// </summary>
		private List<string> EnumParentsContainerNodesIDs(XmlElement node, bool includeHostNode)
		{
			if (node == null)
				return null;
			List<string> parentsIDs = new List<string>();
			XmlNode elm = node;
			if (includeHostNode && (elm is XmlElement))
				parentsIDs.Add((elm as XmlElement).GetAttribute(XhtmlConstants.MarkupNames.IdAttribute));
			while (true)
			{
				XmlElement parEle = (elm.ParentNode as XmlElement);
				if ((parEle == null) || (parEle.Name == "html"))
					break;
				string sup = parEle.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute);
				if (!string.IsNullOrEmpty(sup))
					parentsIDs.Add(sup);
				elm = parEle;
			}
			return parentsIDs;
		}

		/// <summary>
		/// Each element found in the range is registered with the browser and then released.
		/// </summary>
		private void AddDocItemsInRange(IHTMLTxtRange range)
		{
			IEnumerable<IHTMLElement> elements = ComHelper.GetElementsInRange(browser.Document, range);
			foreach (IHTMLElement el in elements)
			{
				browser.AddChildHTMLDocItems(el);
				el.Release();
			}
		}

		/// <summary>
		/// Mirror of AddDocItemsInRange, run before a paste so items of replaced content are
		/// disposed.
		/// </summary>
		private void DisposeDocItemsInRange(IHTMLTxtRange range)
		{
			IEnumerable<IHTMLElement> elements = ComHelper.GetElementsInRange(browser.Document, range);
			foreach (IHTMLElement el in elements)
			{
				browser.DisposeChildHTMLDocItems(el);
				el.Release();
			}
		}

		/// <summary>
		/// Both pointers come from browser.Document and span the range; the caller releases them.
		/// </summary>
		private void GetTextRangeMarkups(IHTMLTxtRange 範囲, out IMarkupPointer mpStart, out IMarkupPointer mpFinish)
		{
			IMarkupServices markupServ = browser.Document as IMarkupServices;
			markupServ.CreateMarkupPointer(out mpStart);
			markupServ.CreateMarkupPointer(out mpFinish);
			markupServ.MovePointersToRange(範囲, mpStart, mpFinish);
			mpStart.SetGravity(_POINTER_GRAVITY.POINTER_GRAVITY_Left);
			mpFinish.SetGravity(_POINTER_GRAVITY.POINTER_GRAVITY_Right);
		}
		#endregion

		#endregion
	}
}
