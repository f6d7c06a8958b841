/*
 * Records XML node-change events as pending changes and later replays them onto a live MSHTML
 * document, matching XML elements to HTML elements by an id attribute. RecordNodeChange fills the
 * shared pendingChanges list. ApplyChanges first runs PrepareChanges, which deactivates detached,
 * redundant or covered entries, sorts the list, merges sibling inserts and resolves where each
 * insert goes. It then walks the active entries, setting attributes, removing elements, rebuilding
 * head elements, or pasting markup with an insertAdjacentHTML or innerHTML fallback. Two markup
 * pointers collect the extent of pasted content, and a character-offset selection may be saved and
 * restored around the whole run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

internal class DomChangeApplier
{
	private NormeRel editor;

	private C1WebBrowserBase browser;

	/// <summary>
	/// Kept in recording order until PrepareChanges sorts it in place; entries are switched off
	/// through IsActive rather than removed, so PendingCount still counts them.
	/// </summary>
	private List<PendingChange> pendingChanges;

	/// <summary>
	/// One recorded edit. Node is the affected element or attribute, and an inactive entry is
	/// skipped when changes are applied.
	/// </summary>
	private class PendingChange
	{
		private DomChangeApplier owner;

		public string ElementId;

		public XmlNodeChangedAction Action;

		public bool IsAttribute;

		public XmlNode Node;

		public bool IsActive;

		public bool IsBlockElement;

		public InsertLocation InsertLocation;

		/// <summary>
		/// Sibling nodes folded into this insert by MergeAdjacentInserts; their markup follows
		/// Node's in MarkupText.
		/// </summary>
		public List<XmlNode> TrailingNodes;

		/// <summary>
		/// Ids of enclosing elements, used by DeactivateCoveredChanges to drop an edit that lies
		/// inside an element being replaced as a whole.
		/// </summary>
		public List<string> AncestorIds;

		public XmlNode PreviousNode => owner.editor.DocumentProcessorInstance.ap(Node, false);

		/// <summary>
		/// For a merged run the lookup starts from the last trailing node, so NextNode is the node
		/// after the entire run.
		/// </summary>
		public XmlNode NextNode => owner.editor.DocumentProcessorInstance.ap((TrailingNodes != null && TrailingNodes.Count > 0) ? TrailingNodes[TrailingNodes.Count - 1] : Node, true);

		/// <summary>
		/// Insert yields the outer XML of Node and then of each trailing node; Change yields the
		/// inner XML, or the outer XML for block containers; Remove yields an empty string.
		/// </summary>
		public string MarkupText
		{
			get
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				if (Action == XmlNodeChangedAction.Insert)
				{
					stringBuilder.Append(Node.OuterXml);
					if (TrailingNodes != null && TrailingNodes.Count > 0)
					{
						for (int i = 0; i < TrailingNodes.Count; i++)
						{
							XmlNode xmlNode = TrailingNodes[i];
							stringBuilder.Append(xmlNode.OuterXml);
						}
					}
				}
				else if (Action == XmlNodeChangedAction.Change)
				{
					// Matches the placements: non-containers use Value1/Value2 and take only their
					// contents, containers use Value0/Value3 and take the whole element.
					stringBuilder.Append(((!IsBlockContainer()) ? Node.InnerXml : Node.OuterXml));
				}
				return stringBuilder.ToString();
			}
		}

		public string HtmlText => owner.editor.DocumentProcessorInstance.g(MarkupText, true);

		/// <summary>
		/// For node inserts this is the id of the anchor element: the parent for locations a and b,
		/// the next sibling for c, the previous sibling for d, or the node itself when it is a
		/// block element. A non-element anchor gives null, and ApplyPendingChanges skips null or
		/// empty ids.
		/// </summary>
		public string TargetElementId
		{
			get
			{
				if (Action == XmlNodeChangedAction.Insert && !IsAttribute)
				{
					XmlElement xmlElement = null;
					switch (InsertLocation)
					{
					case InsertLocation.a:
					case InsertLocation.b:
						xmlElement = Node.ParentNode as XmlElement;
						break;
					case InsertLocation.c:
						xmlElement = NextNode as XmlElement;
						break;
					case InsertLocation.d:
						xmlElement = PreviousNode as XmlElement;
						break;
					default:
						if (IsBlockElement)
						{
							xmlElement = Node as XmlElement;
						}
						break;
					}
					if (xmlElement != null)
					{
						return xmlElement.GetAttribute(AttributeKeys.AttributeNames.a);
					}
					return null;
				}
				return ElementId;
			}
		}

		/// <summary>
		/// ValueMax covers location f, meaning no insert location was resolved.
		/// </summary>
		public ScaleMode StartPlacement
		{
			get
			{
				if (Action == XmlNodeChangedAction.Insert && !IsAttribute)
				{
					switch (InsertLocation)
					{
					case InsertLocation.a:
						return ScaleMode.Value1;
					case InsertLocation.b:
						return ScaleMode.Value2;
					case InsertLocation.c:
						return ScaleMode.Value0;
					case InsertLocation.d:
						return ScaleMode.Value3;
					default:
						return ScaleMode.ValueMax;
					}
				}
				return (!IsBlockContainer()) ? ScaleMode.Value1 : ScaleMode.Value0;
			}
		}

		/// <summary>
		/// An insert gets the same start and end, so its range collapses to one point; a change
		/// spans either the contents or the whole element.
		/// </summary>
		public ScaleMode EndPlacement
		{
			get
			{
				if (Action == XmlNodeChangedAction.Insert && !IsAttribute)
				{
					return StartPlacement;
				}
				return (!IsBlockContainer()) ? ScaleMode.Value2 : ScaleMode.Value3;
			}
		}

		/// <summary>
		/// Matches the anchor picked by TargetElementId: a puts markup first in the parent, b last
		/// in the parent, c before the next sibling and d after the previous sibling.
		/// </summary>
		public string AdjacentHtmlPosition
		{
			get
			{
				switch (InsertLocation)
				{
				case InsertLocation.a:
					return "afterBegin";
				case InsertLocation.b:
					return "beforeEnd";
				case InsertLocation.c:
					return "beforeBegin";
				case InsertLocation.d:
					return "afterEnd";
				default:
					return "";
				}
			}
		}

		public PendingChange(DomChangeApplier owner)
		{
			this.owner = owner;
			ElementId = null;
			IsActive = true;
			TrailingNodes = null;
			AncestorIds = null;
			// Location f stands for "not resolved yet", and ResolveInsertLocations tests for it.
			InsertLocation = InsertLocation.f;
		}

		/// <summary>
		/// Builds the text that RecordNodeChange returns. An action outside the three cases leaves
		/// the action word null.
		/// </summary>
		public override string ToString()
		{
			string subject = (IsAttribute ? LocalizedStrings.TransactionAttribute : LocalizedStrings.TransactionNode);
			string text = null;
			switch (Action)
			{
			case XmlNodeChangedAction.Insert:
				text = LocalizedStrings.InsertMenuItem;
				break;
			case XmlNodeChangedAction.Remove:
				text = LocalizedStrings.TransactionRemove;
				break;
			case XmlNodeChangedAction.Change:
				text = LocalizedStrings.TransactionChange;
				break;
			}
			return string.Format(LocalizedStrings.TransactionCommonActionTemplate, subject, text);
		}

		public bool IsBlockContainer()
		{
			if (!(Node is XmlElement))
			{
				return false;
			}
			string name = Node.Name;
			return name == "table" || name == "map" || DomHelper.bh(name);
		}
	}

	/// <summary>
	/// Orders active entries before inactive ones, node edits before attribute edits, and then
	/// Remove before Insert before Change. List.Sort is not stable, so entries that compare equal
	/// may change places.
	/// </summary>
	private class PendingChangeComparer : IComparer<PendingChange>
	{
		public int Compare(PendingChange first, PendingChange second)
		{
			if (first == second)
			{
				return 0;
			}
			if (first.IsActive != second.IsActive)
			{
				if (!first.IsActive)
				{
					return 1;
				}
				return -1;
			}
			if (!first.IsActive)
			{
				return 0;
			}
			if (first.IsAttribute != second.IsAttribute)
			{
				if (first.IsAttribute)
				{
					return 1;
				}
				return -1;
			}
			if (first.Action == second.Action)
			{
				// Two node inserts are ordered by DomHelper.b, tried in both directions; when
				// neither direction decides, they compare equal.
				if (first.Action == XmlNodeChangedAction.Insert && !first.IsAttribute)
				{
					if (first.Node == second.Node)
					{
						return 0;
					}
					if (DomHelper.b(first.Node, second.Node))
					{
						return -1;
					}
					if (DomHelper.b(second.Node, first.Node))
					{
						return 1;
					}
					return 0;
				}
				return 0;
			}
			// Example with differing actions: Remove against anything gives -1; Insert against
			// Change gives -1; Change against Insert gives 1.
			if (first.Action == XmlNodeChangedAction.Remove)
			{
				return -1;
			}
			if (second.Action == XmlNodeChangedAction.Remove)
			{
				return 1;
			}
			if (first.Action == XmlNodeChangedAction.Insert)
			{
				return -1;
			}
			return 1;
		}
	}

	public int PendingCount => pendingChanges.Count;

	public DomChangeApplier(NormeRel editor, C1WebBrowserBase browser)
	{
		this.editor = editor;
		this.browser = browser;
		pendingChanges = new List<PendingChange>();
	}

	/// <summary>
	/// Returns null for a no-op change, the empty-action text for ignored changes, and otherwise
	/// the description of the recorded change.
	/// </summary>
	public string RecordNodeChange(XmlNodeChangedEventArgs args)
	{
		// Same parent and same value means nothing moved or changed.
		if (args.Action == XmlNodeChangedAction.Change && args.NewParent == args.OldParent && args.NewValue == args.OldValue)
		{
			return null;
		}
		XmlAttribute xmlAttribute = DomHelper.az(args);
		XmlElement xmlElement = DomHelper.ax(args);
		bool isAttribute = xmlAttribute != null;
		if (xmlElement == null || !DomHelper.ap(xmlElement))
		{
			return LocalizedStrings.TransactionEmptyAction;
		}
		// Namespace declarations and unspecified (default) attributes are not replayed.
		if (isAttribute && (xmlAttribute.Name == "xmlns" || !xmlAttribute.Specified))
		{
			return LocalizedStrings.TransactionEmptyAction;
		}
		XmlNode node = ((xmlAttribute == null) ? ((XmlNode)xmlElement) : ((XmlNode)xmlAttribute));
		// Edits to text, whitespace or comments are recorded as a Change of the containing
		// element, so that element's content gets re-rendered.
		bool isTextual = args.Node.NodeType == XmlNodeType.Text || args.Node.NodeType == XmlNodeType.Whitespace || args.Node.NodeType == XmlNodeType.SignificantWhitespace || args.Node.NodeType == XmlNodeType.Comment;
		PendingChange change = new PendingChange(this);
		change.IsAttribute = isAttribute;
		change.IsBlockElement = ComHelper.ceu.Contains(xmlElement.Name);
		change.Node = node;
		change.ElementId = ((xmlElement != null) ? xmlElement.GetAttribute(AttributeKeys.AttributeNames.a) : null);
		change.Action = (isTextual ? XmlNodeChangedAction.Change : args.Action);
		if (change.Action == XmlNodeChangedAction.Remove)
		{
			// For node removals the old parent's own id is included, so the removal is dropped
			// when that parent is itself replaced; attribute removals list only the ancestors.
			change.AncestorIds = GetAncestorIds(DomHelper.ay(args.OldParent), !isAttribute);
		}
		pendingChanges.Add(change);
		return change.ToString();
	}

	/// <summary>
	/// The two pointers start unpositioned and grow to enclose all pasted markup; browser.q is
	/// called only when both were positioned by at least one paste. The finally block passes both
	/// pointers to ComHelper.ac even when applying throws.
	/// </summary>
	public void ApplyChanges(IHTMLDocument2 document, string description)
	{
		PrepareChanges();
		IMarkupServices markupServices = document as IMarkupServices;
		markupServices.CreateMarkupPointer(out var startPointer);
		markupServices.CreateMarkupPointer(out var endPointer);
		try
		{
			ApplyPendingChanges(document, description, startPointer, endPointer);
			if (IsPositioned(startPointer) && IsPositioned(endPointer))
			{
				browser.q(startPointer, endPointer);
			}
		}
		finally
		{
			ComHelper.ac(startPointer);
			ComHelper.ac(endPointer);
		}
	}

	/// <summary>
	/// Index must lie between 0 and PendingCount, or RemoveRange throws. After ApplyChanges has
	/// sorted the list, an index no longer matches recording order.
	/// </summary>
	public void DiscardChangesFrom(int index)
	{
		if (index == 0)
		{
			pendingChanges.Clear();
		}
		else
		{
			pendingChanges.RemoveRange(index, pendingChanges.Count - index);
		}
	}

	private bool IsPositioned(IMarkupPointer pointer)
	{
		pointer.IsPositioned(out var positioned);
		return positioned;
	}

	/// <summary>
	/// Grows the accumulated range: an unpositioned target simply takes the source position.
	/// Otherwise the start moves only when the source lies left of it, and the end only when the
	/// source lies right of it.
	/// </summary>
	private void ExtendPointer(IMarkupPointer target, IMarkupPointer source, bool towardsStart)
	{
		bool move = !IsPositioned(target);
		if (!move)
		{
			if (towardsStart)
			{
				source.IsLeftOf(target, out move);
			}
			else
			{
				source.IsRightOf(target, out move);
			}
		}
		if (move)
		{
			target.MoveToPointer(source);
		}
	}

	/// <summary>
	/// The order matters. Attribute edits become element edits before actions are collected per id.
	/// Sorting puts sibling inserts next to each other for merging, and location resolution needs
	/// the merged TrailingNodes when it computes NextNode.
	/// </summary>
	private void PrepareChanges()
	{
		DeactivateDetachedChanges();
		ConvertAttributeChanges();
		Hashtable nodeActions = new Hashtable();
		Hashtable attributeActions = new Hashtable();
		CollectActions(nodeActions, attributeActions);
		FilterRedundantChanges(nodeActions, attributeActions);
		// Here the table values are action lists, which the attribute check reads.
		DeactivateCoveredChanges(nodeActions, true);
		pendingChanges.Sort(new PendingChangeComparer());
		MergeAdjacentInserts();
		ResolveInsertLocations();
	}

	private void ApplyPendingChanges(IHTMLDocument2 document, string description, IMarkupPointer rangeStart, IMarkupPointer rangeEnd)
	{
		IHTMLDocument3 document3 = document as IHTMLDocument3;
		bool isFirst = true;
		CaretHelper caretHelper = null;
		int selectionStart = -1;
		int selectionEnd = -1;
		// When the editor flag af_ is set, the selection is saved as character offsets before the
		// first applied change and restored after the last.
		bool restoreSelection = editor.FieldsetPreserverInstance.af_;
		foreach (PendingChange item in pendingChanges)
		{
			if (!item.IsActive || string.IsNullOrEmpty(item.TargetElementId))
			{
				continue;
			}
			bool isNewBlockElement = !item.IsAttribute && item.Action == XmlNodeChangedAction.Insert && item.IsBlockElement;
			IHTMLElement element = null;
			try
			{
				// New block elements are created rather than looked up; a throwing getElementById
				// counts as not found.
				element = ((!isNewBlockElement) ? document3.getElementById(item.TargetElementId) : null);
			}
			catch
			{
				element = null;
			}
			if (!isNewBlockElement && element == null)
			{
				continue;
			}
			// History is opened only once a change will really be applied, so a batch in which
			// every change is skipped records nothing and its closing call is skipped too.
			if (isFirst)
			{
				editor.DesignHistory.b(description);
				caretHelper = new CaretHelper(document);
				if (restoreSelection)
				{
					SaveSelection(document, ref selectionStart, ref selectionEnd);
				}
				isFirst = false;
			}
			if (item.IsAttribute)
			{
				string attributeName = ComHelper.ar(item.Node.Name);
				if (item.Action == XmlNodeChangedAction.Remove)
				{
					ComHelper.d(element, attributeName);
				}
				else
				{
					ComHelper.c(element, attributeName, item.Node.Value);
				}
				continue;
			}
			if (item.Action == XmlNodeChangedAction.Remove)
			{
				browser.n(element, true);
				ComHelper.bi(element);
				ComHelper.bh(element);
				continue;
			}
			if (item.IsBlockElement)
			{
				ApplyBlockElementChange(document, document3, element, item);
				continue;
			}
			bool pasted = false;
			// Pasting works on a text range built from the placements; its pointers bracket the
			// pasted markup so the overall range can be extended.
			IHTMLTxtRange textRange = ComHelper.ag(document, element, item.StartPlacement, item.EndPlacement);
			PrepareElementsForPaste(textRange);
			if (textRange != null)
			{
				IMarkupPointer pointerStart = null;
				IMarkupPointer pointerEnd = null;
				try
				{
					CreateRangePointers(textRange, out pointerStart, out pointerEnd);
					textRange.pasteHTML(item.HtmlText);
					ComHelper.aj(browser.Document, textRange, pointerStart, pointerEnd);
					ProcessPastedElements(textRange);
					ExtendPointer(rangeStart, pointerStart, true);
					ExtendPointer(rangeEnd, pointerEnd, false);
					pasted = true;
				}
				catch
				{
				}
				finally
				{
					ComHelper.ac(textRange);
					textRange = null;
					ComHelper.ac(pointerStart);
					ComHelper.ac(pointerEnd);
				}
			}
			// Fallback: an insert goes through insertAdjacentHTML at AdjacentHtmlPosition, and a
			// change replaces innerHTML. COM errors are swallowed so later changes still run.
			if (!pasted)
			{
				if (item.Action == XmlNodeChangedAction.Insert)
				{
					try
					{
						IHTMLElement parentElement = element.parentElement;
						element.insertAdjacentHTML(item.AdjacentHtmlPosition, item.HtmlText);
						if (parentElement != null)
						{
							browser.l(parentElement, true);
						}
					}
					catch (System.Runtime.InteropServices.COMException)
					{
					}
				}
				else
				{
					try
					{
						browser.n(element, true);
						element.innerHTML = item.HtmlText;
						browser.l(element, true);
					}
					catch (System.Runtime.InteropServices.COMException)
					{
					}
				}
			}
			if (element != null)
			{
				ComHelper.ac(element);
			}
		}
		if (caretHelper != null)
		{
			caretHelper.ApplyOffset();
		}
		if (restoreSelection)
		{
			RestoreSelection(document, selectionStart, selectionEnd);
		}
		if (!isFirst)
		{
			editor.DesignHistory.c();
		}
	}

	/// <summary>
	/// Needs an "id" attribute and a parse that yields exactly one child element. An insert creates
	/// the element, copies its specified attributes other than xmlns, and appends it to the single
	/// head element, giving up when the count of head elements is not one. The content is then
	/// written as stylesheet text, title text, script text or innerHTML.
	/// </summary>
	private void ApplyBlockElementChange(IHTMLDocument2 document, IHTMLDocument3 document3, IHTMLElement existingElement, PendingChange change)
	{
		XmlElement xmlElement = change.Node as XmlElement;
		if (xmlElement == null)
		{
			return;
		}
		string id = xmlElement.GetAttribute("id");
		if (string.IsNullOrEmpty(id))
		{
			return;
		}
		XmlElement wrapperElement = editor.DocumentProcessorInstance.i(xmlElement.OuterXml, true);
		XmlElement parsedElement = ((wrapperElement != null && wrapperElement.ChildNodes.Count == 1) ? (wrapperElement.ChildNodes[0] as XmlElement) : null);
		if (parsedElement == null)
		{
			return;
		}
		IHTMLElement element = null;
		if (change.Action == XmlNodeChangedAction.Insert)
		{
			element = document.createElement(parsedElement.Name);
			foreach (XmlAttribute attribute in parsedElement.Attributes)
			{
				if (attribute.Specified && attribute.Name != "xmlns")
				{
					element.setAttribute(attribute.Name, attribute.Value, 0);
				}
			}
			if (!(document3.documentElement is IHTMLElement2 rootElement))
			{
				return;
			}
			IHTMLElementCollection headElements = rootElement.getElementsByTagName("head");
			if (headElements == null || headElements.length != 1)
			{
				return;
			}
			IHTMLDOMNode headNode = headElements.item(null, 0) as IHTMLDOMNode;
			if (headNode == null)
			{
				return;
			}
			headNode.appendChild(element as IHTMLDOMNode);
			ComHelper.ac(headNode);
			ComHelper.ac(headElements);
			ComHelper.ac(rootElement);
		}
		else
		{
			element = existingElement;
		}
		if (element == null)
		{
			return;
		}
		if (!string.IsNullOrEmpty(parsedElement.InnerXml))
		{
			string innerXml = parsedElement.InnerXml;
			if (!string.IsNullOrEmpty(innerXml))
			{
				if (parsedElement.Name == "style")
				{
					if (document.styleSheets is IHTMLStyleSheetsCollection styleSheetsCollection)
					{
						// Style content is written to the stylesheet whose id matches, not to the
						// element itself.
						foreach (IHTMLStyleSheet styleSheet in styleSheetsCollection)
						{
							if (styleSheet.id == id)
							{
								styleSheet.cssText = innerXml;
								break;
							}
						}
					}
				}
				else if (parsedElement.Name == "title")
				{
					if (element is IHTMLTitleElement titleElement)
					{
						titleElement.text = innerXml;
					}
				}
				else if (parsedElement.Name == "script")
				{
					if (element is IHTMLScriptElement scriptElement)
					{
						scriptElement.text = innerXml;
					}
				}
				else
				{
					element.innerHTML = innerXml;
				}
			}
		}
		if (change.Action == XmlNodeChangedAction.Insert)
		{
			ComHelper.ac(element);
		}
	}

	private void ProcessPastedElements(IHTMLTxtRange range)
	{
		IList<IHTMLElement> elements = ComHelper.ai(browser.Document, range);
		foreach (IHTMLElement item in elements)
		{
			browser.k(item);
			ComHelper.ac(item);
		}
	}

	private void PrepareElementsForPaste(IHTMLTxtRange range)
	{
		IList<IHTMLElement> elements = ComHelper.ai(browser.Document, range);
		foreach (IHTMLElement item in elements)
		{
			browser.m(item);
			ComHelper.ac(item);
		}
	}

	/// <summary>
	/// Left gravity on the start and right gravity on the end keep content pasted at the range's
	/// position between the two pointers.
	/// </summary>
	private void CreateRangePointers(IHTMLTxtRange range, out IMarkupPointer start, out IMarkupPointer end)
	{
		IMarkupServices markupServices = browser.Document as IMarkupServices;
		markupServices.CreateMarkupPointer(out start);
		markupServices.CreateMarkupPointer(out end);
		markupServices.MovePointersToRange(range, start, end);
		start.SetGravity(POINTER_GRAVITY.POINTER_GRAVITY_Left);
		end.SetGravity(POINTER_GRAVITY.POINTER_GRAVITY_Right);
	}

	/// <summary>
	/// Removals are exempt because their node is detached as part of the change.
	/// </summary>
	private void DeactivateDetachedChanges()
	{
		foreach (PendingChange item in pendingChanges)
		{
			if (item.Action != XmlNodeChangedAction.Remove && !DomHelper.ap(DomHelper.ay(item.Node)))
			{
				item.IsActive = false;
			}
		}
	}

	/// <summary>
	/// Turns some attribute edits into a Change of the element. Example: img width "50%" fails
	/// int.TryParse, so the image is re-rendered. An attribute of a param element re-renders the
	/// param's parent.
	/// </summary>
	private void ConvertAttributeChanges()
	{
		foreach (PendingChange item in pendingChanges)
		{
			if (!item.IsActive || !item.IsAttribute || item.Node == null || item.Action == XmlNodeChangedAction.Remove)
			{
				continue;
			}
			XmlElement xmlElement = DomHelper.ay(item.Node);
			if (IsNonNumericImageSize(ref xmlElement, item) || TryUseParamParent(ref xmlElement, item))
			{
				item.IsAttribute = false;
				item.Node = xmlElement;
				item.ElementId = xmlElement.GetAttribute(AttributeKeys.AttributeNames.a);
				item.Action = XmlNodeChangedAction.Change;
			}
		}
	}

	/// <summary>
	/// Fills a missing ElementId from the node's element and deactivates entries that have none.
	/// Node edits build, for each id, a reduced list of actions through MergeAction. When an insert
	/// is later removed, the id is dropped entirely, so FilterRedundantChanges deactivates every
	/// node edit for it.
	/// </summary>
	private void CollectActions(Hashtable nodeActions, Hashtable attributeActions)
	{
		foreach (PendingChange item in pendingChanges)
		{
			if (string.IsNullOrEmpty(item.ElementId))
			{
				XmlElement xmlElement = DomHelper.ay(item.Node);
				if (xmlElement != null)
				{
					item.ElementId = xmlElement.GetAttribute(AttributeKeys.AttributeNames.a);
				}
			}
			if (string.IsNullOrEmpty(item.ElementId))
			{
				item.IsActive = false;
				continue;
			}
			if (item.Action != XmlNodeChangedAction.Remove)
			{
				item.AncestorIds = GetAncestorIds(DomHelper.ay(item.Node), false);
			}
			if (!item.IsAttribute)
			{
				if (!nodeActions.ContainsKey(item.ElementId))
				{
					nodeActions[item.ElementId] = CreateActionList(item.Action);
				}
				else if (!MergeAction((List<XmlNodeChangedAction>)nodeActions[item.ElementId], item.Action))
				{
					nodeActions.Remove(item.ElementId);
				}
			}
			else
			{
				// Keyed by id and attribute name; the last recorded action wins.
				attributeActions[item.ElementId + "_" + item.Node.Name] = item.Action;
			}
		}
	}

	/// <summary>
	/// Keeps the first active entry for each key whose action still appears in the net actions.
	/// Node keys include the action, so one Remove and one Insert for the same id can both survive.
	/// </summary>
	private void FilterRedundantChanges(Hashtable nodeActions, Hashtable attributeActions)
	{
		Hashtable seenNodes = new Hashtable();
		Hashtable seenAttributes = new Hashtable();
		foreach (PendingChange item in pendingChanges)
		{
			if (item.IsActive)
			{
				if (!item.IsAttribute)
				{
					FilterChange(item, item.ElementId, item.ElementId + "_" + item.Action.ToString(), nodeActions, seenNodes);
				}
				else
				{
					FilterChange(item, item.ElementId + "_" + item.Node.Name, item.ElementId + "_" + item.Node.Name, attributeActions, seenAttributes);
				}
			}
		}
	}

	/// <summary>
	/// Relies on the sort. Example: inserts of siblings X, Y, Z in a row leave X with TrailingNodes
	/// [Y, Z] and deactivate Y and Z. Any other kind of entry in between ends the run.
	/// </summary>
	private void MergeAdjacentInserts()
	{
		PendingChange previous = null;
		foreach (PendingChange item in pendingChanges)
		{
			if (item.IsActive && !item.IsAttribute && item.Action == XmlNodeChangedAction.Insert && !item.IsBlockElement)
			{
				if (previous != null)
				{
					if (previous.NextNode == item.Node)
					{
						if (previous.TrailingNodes == null)
						{
							previous.TrailingNodes = new List<XmlNode>();
						}
						item.IsActive = false;
						previous.TrailingNodes.Add(item.Node);
					}
					else
					{
						previous = item;
					}
				}
				else
				{
					previous = item;
				}
			}
			else
			{
				previous = null;
			}
		}
	}

	/// <summary>
	/// For inserts and for changes of special container tags, climbs parents until a usable node is
	/// found. Example: an inserted td climbs through tr and tbody to table, which becomes a Change
	/// under the table's id. When two entries climb to the same id, only the last stays active;
	/// edits inside the replaced elements are then dropped.
	/// </summary>
	private void ResolveInsertLocations()
	{
		Hashtable replacedElements = new Hashtable();
		foreach (PendingChange item in pendingChanges)
		{
			if (!item.IsActive || item.IsAttribute || item.IsBlockElement || (item.Action != XmlNodeChangedAction.Insert && (item.Action != XmlNodeChangedAction.Change || !(item.Node is XmlElement) || !IsSpecialContainerTag(item.Node.Name))))
			{
				continue;
			}
			bool resolved = false;
			bool movedUp = false;
			while (!resolved)
			{
				InsertLocation location = InsertLocation.f;
				bool canApply = false;
				if (item.Action == XmlNodeChangedAction.Insert)
				{
					location = FindInsertLocation(item);
					canApply = location != InsertLocation.f;
				}
				else
				{
					canApply = !IsSpecialContainerTag(item.Node.Name);
				}
				if (canApply)
				{
					if (item.Action == XmlNodeChangedAction.Insert)
					{
						item.InsertLocation = location;
					}
					if (movedUp)
					{
						replacedElements.Remove(item.ElementId);
						item.ElementId = (item.Node as XmlElement).GetAttribute(AttributeKeys.AttributeNames.a);
						item.Action = XmlNodeChangedAction.Change;
						item.AncestorIds = GetAncestorIds(DomHelper.ay(item.Node), false);
						if (replacedElements.ContainsKey(item.ElementId))
						{
							(replacedElements[item.ElementId] as PendingChange).IsActive = false;
						}
						replacedElements[item.ElementId] = item;
					}
					resolved = true;
				}
				else
				{
					movedUp = true;
					item.Node = item.Node.ParentNode;
					if (item.Node == null)
					{
						item.IsActive = false;
					}
				}
			}
		}
		if (replacedElements.Count > 0)
		{
			// The values here are entries, not action lists, so the attribute check is turned off.
			DeactivateCoveredChanges(replacedElements, false);
		}
	}

	/// <summary>
	/// Deactivates any entry with a listed ancestor id. With checkAttributes, an attribute edit on
	/// an element that has node actions is dropped for table and img elements, or when those
	/// actions do not include Change.
	/// </summary>
	private void DeactivateCoveredChanges(Hashtable elementIds, bool checkAttributes)
	{
		foreach (PendingChange item in pendingChanges)
		{
			if (!item.IsActive)
			{
				continue;
			}
			if (item.AncestorIds != null && item.AncestorIds.Count > 0)
			{
				foreach (string ancestorId in item.AncestorIds)
				{
					if (elementIds.ContainsKey(ancestorId))
					{
						item.IsActive = false;
					}
				}
			}
			if (!checkAttributes || !item.IsActive || !item.IsAttribute || !elementIds.ContainsKey(item.ElementId))
			{
				continue;
			}
			List<XmlNodeChangedAction> list = (List<XmlNodeChangedAction>)elementIds[item.ElementId];
			XmlElement xmlElement = DomHelper.ay(item.Node);
			// A removed attribute may no longer have an element, so the element is looked up again
			// by the target id.
			if (xmlElement == null && item.Action == XmlNodeChangedAction.Remove && editor != null && editor.Document != null)
			{
				xmlElement = DocumentElements.s(editor.Document, item.TargetElementId);
			}
			if ((xmlElement != null && (xmlElement.Name == "table" || xmlElement.Name == "img")) || !list.Contains(XmlNodeChangedAction.Change))
			{
				item.IsActive = false;
			}
		}
	}

	/// <summary>
	/// Deactivates the entry when its seenKey was already kept, when actionKey has no net action,
	/// or when its action is not among them; otherwise marks seenKey as kept.
	/// </summary>
	private void FilterChange(PendingChange change, string actionKey, string seenKey, Hashtable actions, Hashtable seen)
	{
		if (seen.ContainsKey(seenKey))
		{
			change.IsActive = false;
		}
		else
		{
			if (!actions.ContainsKey(actionKey))
			{
				change.IsActive = false;
				return;
			}
			object obj = actions[actionKey];
			if (obj is XmlNodeChangedAction && change.Action != (XmlNodeChangedAction)obj)
			{
				change.IsActive = false;
			}
			else if (obj is List<XmlNodeChangedAction> && !(obj as List<XmlNodeChangedAction>).Contains(change.Action))
			{
				change.IsActive = false;
			}
			else
			{
				seen[seenKey] = null;
			}
		}
	}

	/// <summary>
	/// Checks the previous sibling and then the next. A missing one gives a or b, and an element
	/// gives d or c. A text sibling on one side defers to the other side, and text on both sides
	/// gives f. Example: previous is text, next is an element, giving c, which means beforeBegin of
	/// that element.
	/// </summary>
	private InsertLocation FindInsertLocation(PendingChange change)
	{
		if (change.Node is XmlElement && IsSpecialContainerTag(change.Node.Name))
		{
			return InsertLocation.f;
		}
		for (int i = 0; i < 2; i++)
		{
			XmlNode xmlNode = ((i == 0) ? change.PreviousNode : change.NextNode);
			if (xmlNode == null)
			{
				if (i != 0)
				{
					return InsertLocation.b;
				}
				return InsertLocation.a;
			}
			if (xmlNode.NodeType == XmlNodeType.Element)
			{
				if (i != 0)
				{
					return InsertLocation.c;
				}
				return InsertLocation.d;
			}
		}
		return InsertLocation.f;
	}

	/// <summary>
	/// Reduces the action list and returns false only when a lone Insert is followed by Remove.
	/// Examples: [Remove] + Insert becomes [Remove, Insert]; [Remove, Insert] + Remove becomes
	/// [Remove]; [Change] + Remove becomes [Remove]. A Change after Insert or Remove is ignored.
	/// </summary>
	private bool MergeAction(List<XmlNodeChangedAction> actions, XmlNodeChangedAction action)
	{
		XmlNodeChangedAction lastAction = actions[actions.Count - 1];
		if (action == lastAction)
		{
			return true;
		}
		if (lastAction == XmlNodeChangedAction.Remove)
		{
			if (action == XmlNodeChangedAction.Insert)
			{
				actions.Add(action);
			}
		}
		else if (lastAction == XmlNodeChangedAction.Insert)
		{
			if (action == XmlNodeChangedAction.Remove)
			{
				if (actions.Count == 1)
				{
					return false;
				}
				actions.RemoveAt(actions.Count - 1);
			}
		}
		else
		{
			actions[actions.Count - 1] = action;
		}
		return true;
	}

	private List<XmlNodeChangedAction> CreateActionList(XmlNodeChangedAction action)
	{
		return new List<XmlNodeChangedAction>(new XmlNodeChangedAction[1] { action });
	}

	/// <summary>
	/// Walks up until it meets a non-element parent or the html element, collecting only non-empty
	/// ids; the element's own id is added even when empty. A null element gives null.
	/// </summary>
	private List<string> GetAncestorIds(XmlElement element, bool includeSelf)
	{
		if (element == null)
		{
			return null;
		}
		List<string> list = new List<string>();
		XmlNode xmlNode = element;
		if (includeSelf && xmlNode is XmlElement)
		{
			list.Add((xmlNode as XmlElement).GetAttribute(AttributeKeys.AttributeNames.a));
		}
		while (true)
		{
			XmlElement parentElement = xmlNode.ParentNode as XmlElement;
			if (parentElement == null || parentElement.Name == "html")
			{
				break;
			}
			string attribute = parentElement.GetAttribute(AttributeKeys.AttributeNames.a);
			if (!string.IsNullOrEmpty(attribute))
			{
				list.Add(attribute);
			}
			xmlNode = parentElement;
		}
		return list;
	}

	/// <summary>
	/// Case-insensitive. Inserts and changes on these table, list and map parts are moved up to an
	/// ancestor by ResolveInsertLocations.
	/// </summary>
	public static bool IsSpecialContainerTag(string tagName)
	{
		tagName = tagName.ToLowerInvariant();
		if (!(tagName == "tbody") && !(tagName == "td") && !(tagName == "tfoot") && !(tagName == "th") && !(tagName == "thead") && !(tagName == "tr") && !(tagName == "col") && !(tagName == "colgroup") && !(tagName == "caption") && !(tagName == "param") && !(tagName == "option") && !(tagName == "optgroup"))
		{
			return tagName == "area";
		}
		return true;
	}

	/// <summary>
	/// Offsets are recorded only for a non-empty selection; otherwise both stay -1 and restoring is
	/// skipped. start counts characters from the body start, and end counts characters from the
	/// selection end to the body end. Example: 100 characters with characters 10 to 20 selected
	/// gives start 10, end 80.
	/// </summary>
	private void SaveSelection(IHTMLDocument2 document, ref int start, ref int end)
	{
		if (!(document.selection is IHTMLSelectionObject selectionObject))
		{
			return;
		}
		try
		{
			object range = selectionObject.CreateRange();
			if (range is ISegmentList)
			{
				IMarkupServices markupServices = document as IMarkupServices;
				markupServices.CreateMarkupPointer(out var startPointer);
				markupServices.CreateMarkupPointer(out var endPointer);
				(range as ISegmentList).CreateIterator(out var iterator);
				iterator.First();
				iterator.Current(out var segment);
				segment.GetPointers(startPointer, endPointer);
				startPointer.IsEqualTo(endPointer, out var areEqual);
				if (!areEqual)
				{
					IHTMLTxtRange textRange = (document.body as IHTMLBodyElement).createTextRange();
					markupServices.MoveRangeToPointers(startPointer, endPointer, textRange);
					IHTMLTxtRange source = textRange.duplicate();
					end = textRange.moveEnd("character", int.MaxValue);
					textRange.moveEnd("character", -end);
					// A range that falls short of the original end after being moved back has its
					// count reduced by one.
					if (textRange.compareEndPoints("EndToEnd", source) == -1)
					{
						end--;
					}
					start = -textRange.moveStart("character", -2147483647);
					ComHelper.ac(textRange);
					ComHelper.ac(source);
				}
				ComHelper.ac(iterator);
				ComHelper.ac(segment);
				ComHelper.ac(startPointer);
				ComHelper.ac(endPointer);
				markupServices = null;
			}
			if (range != null)
			{
				ComHelper.ac(range);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Rebuilds a range by pulling the body range's end back by end and its start forward by start.
	/// When the parent tag passes DomHelper.bh, ComHelper.q is called with that element instead of
	/// selecting the text.
	/// </summary>
	private void RestoreSelection(IHTMLDocument2 document, int start, int end)
	{
		if (start < 0 || end < 0)
		{
			return;
		}
		try
		{
			IHTMLTxtRange textRange = (document.body as IHTMLBodyElement).createTextRange();
			textRange.moveEnd("character", -end);
			textRange.moveStart("character", start);
			IHTMLElement parentElement = textRange.parentElement();
			bool selected = false;
			if (parentElement != null)
			{
				if (DomHelper.bh(parentElement.tagName.ToLowerInvariant()))
				{
					ComHelper.q(parentElement);
					selected = true;
				}
				ComHelper.ac(parentElement);
			}
			if (!selected)
			{
				textRange.select();
			}
			ComHelper.ac(textRange);
		}
		catch
		{
		}
	}

	/// <summary>
	/// True only for a width or height that is not an integer, such as "auto" or "50%".
	/// </summary>
	private bool IsNonNumericImageSize(ref XmlElement element, PendingChange change)
	{
		if (element == null || element.Name != "img")
		{
			return false;
		}
		string attributeName = change.Node.Name;
		string s = change.Node.Value;
		int result = 0;
		return !int.TryParse(s, out result) && (string.Compare(attributeName, "width", ignoreCase: true) == 0 || string.Compare(attributeName, "height", ignoreCase: true) == 0);
	}

	/// <summary>
	/// Replaces the element with its parent when it is a param, so the whole parent is re-rendered.
	/// </summary>
	private bool TryUseParamParent(ref XmlElement element, PendingChange change)
	{
		if (element == null)
		{
			return false;
		}
		if (element.Name == "param")
		{
			element = element.ParentNode as XmlElement;
			return true;
		}
		return false;
	}
}
