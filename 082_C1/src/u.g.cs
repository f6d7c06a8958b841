using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Text;
using System.Web;
using System.Xml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal.HTML;

/// <summary>
/// Represents a range of text inside a <see cref="NormeRel"/> control that spans from
/// a start position to an end position.
/// </summary>
internal sealed class EditorSelectionRange
{
	readonly NormeRel _editor;
	readonly XmlDocument _xmlDocument;
	C1TextPointer _startPosition;
	C1TextPointer _endPosition;
	XhtmlConverter _plainTextPasteConverter = new XhtmlConverter(36);

	#region Properties.

	public C1TextPointer Start
	{
		get { return _startPosition; }
	}

	public C1TextPointer End
	{
		get { return _endPosition; }
	}

	public bool IsCollapsed
	{
		get
		{
			bool collapsed = _startPosition == _endPosition;
			if (!collapsed && _startPosition.Node == _endPosition.Node)
			{
				bool isText = DomHelper.n(_startPosition.Node);
				collapsed = isText && _startPosition.Offset == _endPosition.Offset || !isText && _startPosition.LeftNode == _endPosition.LeftNode && _startPosition.RightNode == _endPosition.RightNode;
			}
			return collapsed;
		}
	}

	public bool IsValid
	{
		get
		{
			return _startPosition != null && _startPosition.ag_ && _endPosition != null && _endPosition.ag_;
		}
	}

	public XmlNode SingleNode
	{
		get
		{
			if (_startPosition.Node != _endPosition.Node)
				return null;
			if (_startPosition.RightNode != _endPosition.LeftNode)
				return null;
			if (DomHelper.n(CommonAncestor) && _startPosition.Offset == 0 && _endPosition.Offset == CommonAncestor.Value.Length)
				return CommonAncestor;
			return _startPosition.RightNode;
		}
	}

	public XmlNode CommonAncestor
	{
		get
		{
			XmlNode ancestor = null;
			if (IsValid)
			{
				if (IsCollapsed || _startPosition.Node == _endPosition.Node)
					ancestor = _startPosition.Node;
				else
					ancestor = DomHelper.aa(_startPosition.Node, _endPosition.Node);
			}
			return ancestor;
		}
	}

	public string Text
	{
		get
		{
			if (!IsValid)
				return null;
			return GetText();
		}
		set
		{
			if (IsValid)
				SetText(value);
		}
	}

	public string Html
	{
		get
		{
			if (!IsValid)
				return null;
			return GetHtml();
		}
		set
		{
			if (IsValid)
				SetHtml(value);
		}
	}

	#endregion
	#region Constructors.

	/// <summary>
	/// Creates a new <see cref="EditorSelectionRange"/>.
	/// </summary>
	/// <param name="editor"><see cref="NormeRel"/> control linked to this range.</param>
	internal EditorSelectionRange(NormeRel editor)
	{
		if (editor == null)
			throw new ArgumentNullException("editor");

		_editor = editor;
		_xmlDocument = _editor.Document;
	}

	/// <summary>
	/// Creates a new <see cref="EditorSelectionRange"/>.
	/// </summary>
	/// <param name="editor"><see cref="NormeRel"/> control linked to this range.</param>
	/// <param name="start">Start position.</param>
	/// <param name="end">End position.</param>
	internal EditorSelectionRange(NormeRel editor, C1TextPointer start, C1TextPointer end) : this(editor)
	{
		if (start == null)
			throw new ArgumentNullException("startPosition");
		if (end == null)
			throw new ArgumentNullException("endPosition");

		if (start.ag_ && end.ag_)
		{
			// Check if the positions are of the same document object.
			XmlDocument xmlDoc1 = start.Node.NodeType != XmlNodeType.Document ? start.Node.OwnerDocument : (start.Node as XmlDocument);
			XmlDocument xmlDoc2 = end.Node.NodeType != XmlNodeType.Document ? end.Node.OwnerDocument : (end.Node as XmlDocument);
			if (xmlDoc1 != xmlDoc2)
				throw new ArgumentException();
			_xmlDocument = xmlDoc1;
		}

		_startPosition = new C1TextPointer(editor, start);
		_endPosition = new C1TextPointer(editor, end);
	}

	#endregion
	#region Static methods.

	internal static int GetCaretOffset(IHTMLDocument2 htmlDocument)
	{
		object range = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();
		if (range is IHTMLTxtRange)
		{
			IHTMLTxtRange textRange = range as IHTMLTxtRange;
			if (textRange == null) return 0;
			return (-textRange.move("character", -Int32.MaxValue));
		}
		return 0;
	}

	internal static void SetCaretPosition(IHTMLDocument2 htmlDocument, int charCount)
	{
		object range = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();
		if (range is IHTMLTxtRange)
		{
			IHTMLTxtRange textRange = range as IHTMLTxtRange;
			if (textRange != null)
			{
				textRange.moveStart("character", -Int32.MaxValue);
				textRange.moveStart("character", charCount);
				textRange.select();
			}
		}
	}

	internal static void SelectLength(IHTMLDocument2 htmlDocument, int charCount)
	{
		object range = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();
		if (range is IHTMLTxtRange)
		{
			IHTMLTxtRange textRange = range as IHTMLTxtRange;
			if (textRange != null)
			{
				textRange.collapse(true);
				textRange.moveEnd("character", charCount);
				textRange.select();
			}
		}
	}

	internal static void SelectCharacters(IHTMLDocument2 htmlDocument, int startPosition, int endPosition)
	{
		ComHelper.v(htmlDocument, startPosition, endPosition);
	}

	internal static EditorSelectionRange FromIeSelection(NormeRel editor, IHTMLDocument2 htmlDocument, XmlDocument xmlDocument)
	{
		C1TextPointer startPosition = null;
		C1TextPointer endPosition = null;

		// Retrieve the current second level selection.
		object selection = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();
		if (selection is IHTMLControlRange)
		{
			IHTMLControlRange range = selection as IHTMLControlRange;
			XmlNode node;
			int count = range.Length;
			IHTMLElement first = range.Item(0);
			IHTMLElement last = range.Item(count - 1);

			ComHelper.ac(range);

			XmlElement element;
			if (!ComHelper.y(xmlDocument, out element, first))
				return null;
			node = element;
			startPosition = new C1TextPointer(editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);

			if (first != last)
			{
				if (!ComHelper.y(xmlDocument, out element, last))
					return null;
				node = element;
			}
			endPosition = new C1TextPointer(editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);

			ComHelper.ac(first);
			ComHelper.ac(last);
		}
		else if (selection is IHTMLTxtRange)
		{
			IHTMLTxtRange range = selection as IHTMLTxtRange;
			IMarkupServices markupServices = htmlDocument as IMarkupServices;

			IMarkupPointer start;
			markupServices.CreateMarkupPointer(out start);
			IMarkupPointer end;
			markupServices.CreateMarkupPointer(out end);
			markupServices.MovePointersToRange(range, start, end);

			ComHelper.ac(range);

			startPosition = C1TextPointer.FromMarkupPointer(editor, start, xmlDocument);
			bool equal;
			start.IsEqualTo(end, out equal);
			if (equal)
				endPosition = new C1TextPointer(editor, startPosition);
			else
				endPosition = C1TextPointer.FromMarkupPointer(editor, end, xmlDocument);

			ComHelper.ac(start);
			ComHelper.ac(end);
		}
		if (startPosition == endPosition && !ReferenceEquals(startPosition, endPosition))
			endPosition.MoveTo(startPosition);

		EditorSelectionRange result = null;
		if (startPosition != null && endPosition != null)
			result = new EditorSelectionRange(editor, startPosition, endPosition);
		return result;
	}

	internal static EditorSelectionRange FromIeCaret(NormeRel editor, IHTMLDocument2 htmlDocument, XmlDocument xmlDocument)
	{
		IMarkupServices markupServices = htmlDocument as IMarkupServices;
		IDisplayServices displayServices = htmlDocument as IDisplayServices;

		IHTMLCaret caret = null;
		displayServices.GetCaret(out caret);
		IMarkupPointer markupPointer;
		markupServices.CreateMarkupPointer(out markupPointer);
		caret.MoveMarkupPointerToCaret(markupPointer);
		C1TextPointer pointer = C1TextPointer.FromMarkupPointer(editor, markupPointer, xmlDocument);

		ComHelper.ac(markupPointer);
		ComHelper.ac(caret);

		if (pointer == null)
			return null;

		return new EditorSelectionRange(editor, pointer, pointer);
	}

	#endregion

	#region Public members.

	/// <summary>
	/// Makes the range span the specified node.
	/// </summary>
	public void SelectNode(XmlNode node)
	{
		if (node == null)
			throw new ArgumentNullException("node");

		if (node.ParentNode == null)
			throw new ArgumentException();

		if ((node as XmlDocument ?? node.OwnerDocument) != _xmlDocument)
			throw new ArgumentException();

		if (DomHelper.ar(node, new List<string>(new string[] { "body" })) == null)
			throw new ArgumentOutOfRangeException();

		NormalizeBoundaries();
		if (string.Equals(node.Name, "body", StringComparison.OrdinalIgnoreCase))
		{
			_startPosition = new C1TextPointer(_editor, node, 0, node, node.FirstChild);
			_endPosition = new C1TextPointer(_editor, node, 0, node.LastChild, node);
			return;
		}

		_startPosition = new C1TextPointer(_editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);
		_endPosition = new C1TextPointer(_editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);
	}

	/// <summary>
	/// Makes the range span the contents of the specified node.
	/// </summary>
	public void SelectContents(XmlNode node)
	{
		if (node == null)
			throw new ArgumentNullException("node");

		if (node.ParentNode == null)
			throw new ArgumentException();

		if ((node as XmlDocument ?? node.OwnerDocument) != _xmlDocument)
			throw new ArgumentException();

		NormalizeBoundaries();

		while (node.ChildNodes.Count == 1)
			node = node.FirstChild;

		XmlNode startChild = node.FirstChild;
		bool startIsText = startChild != null && DomHelper.n(startChild);
		XmlNode endChild = node.LastChild;
		bool endIsText = endChild != null && DomHelper.n(endChild);
		_startPosition = new C1TextPointer(_editor, startIsText ? startChild : node, 0, startIsText ? null : node, startIsText ? null : startChild != null ? startChild : node);
		_endPosition = new C1TextPointer(_editor, endIsText ? endChild : node, endIsText ? endChild.Value.Length : 0, endIsText ? null : endChild != null ? endChild : node, endIsText ? null : node);
	}

	/// <summary>
	/// Moves the start position of the range by a certain number of logical units.
	/// </summary>
	/// <param name="moveUnit">The type of unit to move.</param>
	/// <param name="count">The number of units to move.</param>
	public void ExtendStart(MoveUnit moveUnit, int count)
	{
		if (_startPosition.ag_)
		{
			if (ReferenceEquals(_startPosition, _endPosition))
				_startPosition = new C1TextPointer(_editor, _endPosition);
			_startPosition.Move(moveUnit, count);
		}
	}

	/// <summary>
	/// Moves the end position of the range by a certain number of logical units.
	/// </summary>
	/// <param name="moveUnit">The type of unit to move.</param>
	/// <param name="count">The number of units to move.</param>
	public void ExtendEnd(MoveUnit moveUnit, int count)
	{
		if (_endPosition.ag_)
		{
			if (ReferenceEquals(_startPosition, _endPosition))
				_endPosition = new C1TextPointer(_editor, _startPosition);
			_endPosition.Move(moveUnit, count);
		}
	}

	/// <summary>
	/// Collapse the range.
	/// </summary>
	/// <param name="toStart">
	/// If true, the caret collapses to start position.
	/// If false, the caret collapses to end position.
	/// </param>
	public void Collapse(bool toStart)
	{
		if (IsValid)
		{
			if (toStart)
			{
				_endPosition.MoveTo(_startPosition);
				return;
			}
			_startPosition.MoveTo(_endPosition);
		}
	}

	internal void SelectEnclosingElement(bool validTagsOnly)
	{
		if (!IsValid)
			throw new InvalidOperationException();

		XmlNode node = CommonAncestor;
		XmlElement body = DomHelper.au(_xmlDocument);

		// Go up until an element (a valid one if requested) or the body is reached.
		while (node != body && (node.NodeType != XmlNodeType.Element || validTagsOnly && !_editor.validTags.Contains(node.Name)))
			node = node.ParentNode;

		SelectNode(node);
	}

	public void ExpandToWord()
	{
		if (_startPosition != _endPosition)
		{
			_startPosition.NormalizeRight(true);
			_endPosition.NormalizeLeft(true);
			if (_startPosition.IsGreaterThan(_endPosition))
			{
				_endPosition.MoveTo(_startPosition);
				return;
			}
		}
		else
		{
			C1TextPointer testPointer = new C1TextPointer(_editor, _startPosition);
			testPointer.NormalizeRight(true);

			bool okay = false;
			if (DomHelper.a(_startPosition.Node, testPointer.Node))
				okay = true;
			else
			{
				testPointer.MoveTo(_startPosition);
				testPointer.NormalizeLeft(true);
				if (DomHelper.a(_startPosition.Node, testPointer.Node))
					okay = true;
			}

			if (okay)
			{
				_startPosition.MoveTo(testPointer);
				_endPosition.MoveTo(_startPosition);
			}
		}
	}

	/// <summary>
	/// Clones the range. The start and end points of the new range coincide
	/// with those of the original range.
	/// </summary>
	public EditorSelectionRange Clone()
	{
		return new EditorSelectionRange(_editor, Start, End);
	}

	public void Refresh()
	{
		if (IsValid)
			_editor.ap(this);
	}

	public void InsertElement(XmlElement element)
	{
		if (element == null)
			throw new ArgumentNullException("element");
		if (!IsValid)
			throw new InvalidOperationException();
		if (element.OwnerDocument != _xmlDocument)
			throw new InvalidOperationException();

		PasteNode(element);
	}

	public void ApplyTag(string styleTag)
	{
		ApplyStyle(styleTag, null, C1StyleType.Any);
	}

	public void ApplyAttribute(string name, string value)
	{
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		attributes.Add(name, value);
		ApplyStyle(null, attributes, C1StyleType.Any);
	}

	public void ApplyCssProperty(string name, string value)
	{
		ApplyCssPropertyOfType(name, value, C1StyleType.Any);
	}

	public void ApplyCssPropertyOfType(string name, string value, C1StyleType styleType)
	{
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		attributes.Add("style", name + ":" + value);
		ApplyStyle(null, attributes, styleType);
	}

	public void ApplyStyleTag(string styleTag, IDictionary<string, string> attributes, IDocumentEditor behaviour)
	{
		bool committed = false;
		bool isInTransaction = _editor.HasOpenTransaction();
		try
		{
			if (!isInTransaction)
				_editor.BeginTransaction(LocalizedStrings.TransactionApplyStyle);

			if (!string.IsNullOrEmpty(styleTag) && !_editor.inlineTags.Contains(styleTag))
			{
				if (_editor.ax(styleTag))
					ProcessRange<string>(styleTag, false, behaviour, new ProcessAdjacentNodesDelegate<string>(WrapInlineNodes<string>));
				else
					ProcessRange<string>(styleTag, true, behaviour, new ProcessAdjacentNodesDelegate<string>(WrapNodes<string>));
			}
			if (attributes != null && attributes.Count > 0)
				ApplyAttributes(attributes, behaviour);
			committed = true;
		}
		finally
		{
			if (!isInTransaction)
			{
				if (committed)
					_editor.CommitTransaction();
				else
					_editor.RollbackTransaction();
			}
		}
	}

	#region Style existance overloads

	/// <summary>
	/// Determines whether the whole range is formatted with the specified tag.
	/// </summary>
	/// <param name="styleTag">The tag for which to check style.</param>
	public bool HasStyleTag(string styleTag)
	{
		return CheckCondition<string>(styleTag, new StyleCheckingConditionDelegate<string>(IsElementNamed), null);
	}

	/// <summary>
	/// Determines whether the whole range has the specified attributes.
	/// </summary>
	/// <param name="attributes">The tag attributes for which to check style.</param>
	public bool HasStyleAttributes(IDictionary<string, string> attributes)
	{
		return CheckCondition<IDictionary<string, string>>(attributes, new StyleCheckingConditionDelegate<IDictionary<string, string>>(HasAttributeValues), null);
	}

	/// <summary>
	/// Determines whether the range satisfies the specified filter.
	/// </summary>
	/// <param name="filter">Style checking logic.</param>
	public bool CheckStyle(IHtmlFilter filter)
	{
		return CheckStyleVisitor(filter, true);
	}

	/// <summary>
	/// Determines whether the range satisfies the specified filter.
	/// </summary>
	/// <param name="filter">Style checking logic.</param>
	/// <param name="checkWholeRange">True to require that the whole range is covered.</param>
	public bool CheckStyleVisitor(IHtmlFilter filter, bool checkWholeRange)
	{
		return CheckConditionCore<object>(Type.Missing, null, filter, checkWholeRange);
	}

	public bool HasStyleName(string name)
	{
		return HasCssStyle(name, null);
	}

	public bool HasCssStyle(string name, string value)
	{
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		attributes.Add("style", name + ":" + value);
		return HasStyleAttributes(attributes);
	}

	#endregion

	#region Remove style overloads

	public void RemoveTag(string styleTag)
	{
		RemoveStyleTag(styleTag, null);
	}

	public void RemoveStyleTag(string styleTag, IDocumentEditor behaviour)
	{
		RemoveStyleCore<string>(styleTag, !_editor.ax(styleTag), behaviour);
	}

	public void RemoveStyles(IDictionary<string, string> attributes)
	{
		RemoveStyleAttributes(attributes, null);
	}

	public void RemoveStyleAttributes(IDictionary<string, string> attributes, IDocumentEditor behaviour)
	{
		bool hasBlockOnlyStyle = false;

		foreach (KeyValuePair<string, string> attribute in attributes)
		{
			if (attribute.Key == "style")
			{
				KeyValueSettings styles = new KeyValueSettings(attribute.Value);
				foreach (string styleName in styles.Keys)
				{
					EditorSchema.AttributeRule rule = _editor.DocumentProcessorInstance.GetAttributeRule(styleName);
					if (rule != null)
					{
						bool isInline = false;
						foreach (C1.Win.Xhtml.StyleType level in rule.cwc)
						{
							if (((C1StyleType)level & C1StyleType.Character) != 0)
							{
								isInline = true;
								break;
							}
						}
						if (!isInline)
						{
							hasBlockOnlyStyle = true;
							break;
						}
					}
				}
			}
		}

		RemoveStyleCore<IDictionary<string, string>>(attributes, hasBlockOnlyStyle, behaviour);
	}

	public void RemoveCssStyleName(string name)
	{
		RemoveCssStyle(name, null);
	}

	public void RemoveCssStyle(string name, string value)
	{
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		attributes.Add("style", name + ":" + value);
		RemoveStyles(attributes);
	}

	#endregion

	/// <summary>
	/// Moves the range bounds past leading and trailing white space.
	/// </summary>
	public void TrimWhitespace()
	{
		string text = Text;
		C1TextPointer pointer = new C1TextPointer(_editor, _startPosition);
		for (; text.TrimStart() != text; text = Text)
		{
			pointer.Move(MoveUnit.Character, 1);
			if (!(pointer <= End))
				break;
			Start.MoveTo(pointer);
			if (text == Text)
				break;
		}
		pointer.MoveTo(End);
		for (; text.TrimEnd() != text && !text.EndsWith("\n"); text = Text)
		{
			pointer.Move(MoveUnit.Character, -1);
			if (!(Start <= pointer))
				break;
			End.MoveTo(pointer);
			if (text == Text)
				break;
		}
	}

	public List<XmlNode> GetStyledNodes(C1StyleType styleType, bool includePartial)
	{
		List<XmlNode> result = new List<XmlNode>();
		XhtmlProcessor processor = _editor.DocumentProcessorInstance;
		EditorSelectionRange range = this;
		if (!includePartial)
		{
			C1TextPointer start = Start;
			XmlNode node = Start.Node;
			while (node != null && !processor.HasStyleType(node.Name, (C1.Win.Xhtml.StyleType)styleType))
				node = node.ParentNode;
			if (node != null)
			{
				C1TextPointer nodeStart = new C1TextPointer(_editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);
				nodeStart.NormalizeRight(true);
				if (nodeStart.IsLessThan(Start))
					start = new C1TextPointer(_editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);
			}

			C1TextPointer end = End;
			node = End.Node;
			while (node != null && !processor.HasStyleType(node.Name, (C1.Win.Xhtml.StyleType)styleType))
				node = node.ParentNode;
			if (node != null)
			{
				C1TextPointer nodeEnd = new C1TextPointer(_editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);
				nodeEnd.NormalizeLeft(true);
				if (nodeEnd.IsGreaterThan(End))
					end = new C1TextPointer(_editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);
			}

			if (start.IsLessThan(end))
				range = new EditorSelectionRange(_editor, start, end);
			else
				range = null;
		}
		if (range != null)
		{
			StyleNodeCollector collector = new StyleNodeCollector(styleType, processor);
			range.CheckStyleVisitor(collector, false);
			result.AddRange(collector.Nodes);
		}
		return result;
	}

	internal void NormalizeBoundaries()
	{
		if (_startPosition != null)
			_startPosition.Invalidate();
		if (_endPosition != null)
			_endPosition.Invalidate();
	}

	internal XmlNode GetFirstNodeOf(ElementGroup group)
	{
		NodeCollector collector = new NodeCollector(group);
		CheckStyle(collector);
		return collector.FirstNode;
	}

	#endregion

	#region Range processing.

	private void ProcessRange<T>(T style, bool apply, IDocumentEditor behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class
	{
		if (style == null)
			throw new ArgumentNullException("style");
		if (processAdjacentNodes == null)
			throw new ArgumentNullException("processAdjacentNodes");

		string styleName = style as string;
		if (styleName != null && _editor != null && _editor.DocumentProcessorInstance != null && _editor.DocumentProcessorInstance.GetElementRule(styleName) == null)
			return;
		if (!IsValid)
			return;

		if (IsCollapsed)
		{
			if (apply)
			{
				// A list applied to an empty body needs a paragraph to wrap.
				if (processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(WrapNodes<T>) && styleName != null && (styleName == "ol" || styleName == "ul"))
				{
					C1TextPointer pointer = new C1TextPointer(_editor, _startPosition);
					pointer.NormalizeRight(false);
					if (pointer.Node != null && pointer.Node == pointer.RightNode && pointer.Node.Name == "body")
					{
						XmlElement paragraph = pointer.Node.OwnerDocument.CreateElement("p", pointer.Node.OwnerDocument.DocumentElement.NamespaceURI);
						InsertElement(paragraph);
						SelectContents(paragraph);
					}
				}
			}
			else
			{
				ExtendEnd(MoveUnit.EndOfWord, 1);
				ExtendStart(MoveUnit.StartOfWord, -1);
				if (IsCollapsed)
					return;
			}
		}

		if (behaviour != null)
			behaviour.Initialize();

		XmlNode commonParent, firstNode, lastNode, firstFull, lastFull;
		GetAffectedNodes(this, apply, false, out commonParent, out firstNode, out lastNode, out firstFull, out lastFull);
		if (commonParent == null || firstNode == null || lastNode == null)
			return;

		NodeWalker startWalker, endWalker;
		if (DomHelper.n(commonParent))
		{
			startWalker = new NodeWalker(commonParent, true);
			endWalker = new NodeWalker(commonParent, false);
			processAdjacentNodes(commonParent, commonParent, style, behaviour);
		}
		else
		{
			startWalker = new NodeWalker(firstNode, true);
			endWalker = new NodeWalker(lastNode, false);
			XmlNode trailingStart = lastFull != null ? lastFull.NextSibling : firstNode;
			XmlNode leadingStop = firstFull ?? lastNode.NextSibling ?? lastNode.ParentNode;
			if (firstFull != firstNode)
			{
				if (firstFull != null || DomHelper.a(lastNode, firstNode))
					ProcessLeadingNodes<T>(firstNode, leadingStop, style, behaviour, processAdjacentNodes);
			}
			if (firstFull != null && lastFull != null && DomHelper.c(firstFull, lastFull))
				processAdjacentNodes(firstFull, lastFull, style, behaviour);
			if (lastFull != lastNode)
			{
				if (lastFull != null || DomHelper.a(firstNode, lastNode))
					ProcessTrailingNodes<T>(trailingStart, lastNode, style, behaviour, processAdjacentNodes);
			}
		}

		if (processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(UnwrapNodes<T>))
			SplitStyledAncestors<T>(style, behaviour, startWalker, endWalker, ref commonParent);

		bool normalize = true;
		if (behaviour != null)
			behaviour.TryCommit(ref normalize);
		if (normalize && commonParent != null)
			_editor.DocumentProcessorInstance.NormalizeNode(DomHelper.n(commonParent) ? commonParent.ParentNode : commonParent);

		if (startWalker.HasNode())
			startWalker.MoveTextPointer(_startPosition, true);
		else
			_startPosition.Invalidate();
		if (endWalker.HasNode())
			endWalker.MoveTextPointer(_endPosition, true);
		else
			_endPosition.Invalidate();

		if (processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(UnwrapNodes<T>))
			MergeTextNodes(startWalker.CurrentNode, endWalker.CurrentNode);

		if (behaviour != null)
			behaviour.Reset();
	}

	private void MergeTextNodes(XmlNode first, XmlNode last)
	{
		if (first == null || last == null || first == last)
			return;

		XmlNode node = first;
		while (node != null)
		{
			bool merged = false;
			if (DomHelper.n(node))
			{
				bool endFollows = node.NextSibling == _endPosition.Node;
				int offset = endFollows ? node.Value.Length + _endPosition.Offset : 0;
				DomHelper.an(node, false, out merged);
				if (endFollows)
					_endPosition.MoveTo(new C1TextPointer(_editor, node, offset, (XmlNode)null, (XmlNode)null));
			}
			if (!merged)
				node = DomHelper.u(node, last, true);
		}
	}

	private void SplitStyledAncestors<T>(T style, IDocumentEditor behaviour, NodeWalker startWalker, NodeWalker endWalker, ref XmlNode commonParent)
	{
		XmlNode startNode = startWalker.CurrentNode;
		XmlNode endNode = endWalker.CurrentNode;
		XmlNode startAncestor = FindStyledAncestor((object)style, startNode);
		XmlNode endAncestor = FindStyledAncestor((object)style, endNode);
		if (startAncestor == null && endAncestor == null)
			return;

		commonParent = DomHelper.aa(startAncestor != null ? startAncestor.ParentNode : null, endAncestor != null ? endAncestor.ParentNode : null);
		XmlNode startSplit = null;
		XmlNode endSplit = null;
		if (startAncestor != null)
			startSplit = DomHelper.r(startNode, startAncestor, false, _editor.DocumentProcessorInstance);
		if (endAncestor != null)
			endSplit = DomHelper.r(endNode, endAncestor, true, _editor.DocumentProcessorInstance);
		if (startSplit != null && startSplit.NextSibling != null && DomHelper.ap(startSplit.NextSibling))
			UnwrapNodes<object>(startSplit.NextSibling, startSplit.NextSibling, (object)style, behaviour);
		if (endSplit != null && DomHelper.ap(endSplit))
			UnwrapNodes<object>(endSplit, endSplit, (object)style, behaviour);
	}

	private XmlNode FindStyledAncestor(object style, XmlNode node)
	{
		XmlNode result = null;
		bool isTag = style is string;
		for (; node != null && node.Name != "body"; node = node.ParentNode)
		{
			if (!DomHelper.n(node))
			{
				EditorSchema.TagDefinition definition = _editor.DocumentProcessorInstance.GetElementRule(node.Name);
				if (definition != null)
				{
					if (isTag)
					{
						if ((definition.cwf & 8ul) > 0ul)
							break;
					}
					else if (!definition.i())
						break;
				}
			}

			bool matches = false;
			if (style is string)
				matches = IsElementNamed(node, style as string);
			else if (style is IDictionary<string, string>)
				matches = HasAttributeValues(node, style as IDictionary<string, string>);
			if (matches)
				result = node;
		}
		return result;
	}

	private bool CheckCondition<T>(T style, StyleCheckingConditionDelegate<T> condition, IHtmlFilter filter) where T : class
	{
		return CheckConditionCore<T>(style, condition, filter, true);
	}

	private bool CheckConditionCore<T>(T style, StyleCheckingConditionDelegate<T> condition, IHtmlFilter filter, bool checkWholeRange) where T : class
	{
		bool result = false;
		if (IsValid)
		{
			if (filter != null)
				filter.Prepare();

			IList<XmlNode> checkedNodes = new List<XmlNode>();
			IList<XmlNode> blockNodes = new List<XmlNode>();
			if (IsCollapsed)
			{
				XmlNode node = CommonAncestor;
				result = CheckAncestors<T>(ref node, style, condition, checkedNodes, blockNodes, filter);
				if (filter != null)
					filter.SetEnabled(result);
				return result;
			}

			XmlNode commonParent, firstNode, lastNode, firstFull, lastFull;
			GetAffectedNodes(this, false, true, out commonParent, out firstNode, out lastNode, out firstFull, out lastFull);
			if (commonParent == null || firstNode == null || lastNode == null)
				return false;

			while (firstNode != lastNode && firstNode.NodeType == XmlNodeType.Element && firstNode.HasChildNodes)
				firstNode = firstNode.FirstChild;
			while (lastNode != firstNode && lastNode.NodeType == XmlNodeType.Element && lastNode.HasChildNodes)
				lastNode = lastNode.LastChild;

			XmlNode stopNode = lastNode.NextSibling;
			if (stopNode == null)
				stopNode = DomHelper.u(lastNode, null, false);

			C1TextPointer coveredEnd = new C1TextPointer(_editor, Start);
			coveredEnd.NormalizeRight(true);
			XmlNode next;
			for (XmlNode current = firstNode; current != stopNode; current = next)
			{
				next = DomHelper.u(current, stopNode, true);
				XmlNode styledNode = current;
				bool matches = CheckAncestors<T>(ref styledNode, style, condition, checkedNodes, blockNodes, filter);
				if (checkWholeRange && !ExtendCoveredEnd(styledNode, coveredEnd, matches))
				{
					result = false;
					break;
				}
				if (matches)
					result = true;
			}
			if (result)
				result = coveredEnd >= End;

			if (filter != null)
				filter.SetEnabled(result);
		}
		return result;
	}

	private bool CheckAncestors<T>(ref XmlNode node, T style, StyleCheckingConditionDelegate<T> condition, ICollection<XmlNode> checkedNodes, ICollection<XmlNode> blockNodes, IHtmlFilter filter) where T : class
	{
		if (node == null)
			throw new ArgumentNullException("node");
		if (checkedNodes == null)
			throw new ArgumentNullException("checkedNodeCollection");

		bool matches = false;
		bool anyMatch = false;
		bool stopsAtBlock = false;
		bool insideBlock = false;

		string styleName = style as string;
		if (styleName != null)
		{
			EditorSchema.TagDefinition definition = _editor.DocumentProcessorInstance.GetElementRule(styleName);
			if (definition != null)
				stopsAtBlock = (definition.cwf & 4096ul) != 0ul;
		}

		XmlNode styledNode = node;
		for (XmlNode current = node; current != null; current = current.ParentNode)
		{
			if (blockNodes.Contains(current))
				break;
			if (stopsAtBlock)
			{
				EditorSchema.TagDefinition currentDefinition = _editor.DocumentProcessorInstance.GetElementRule(current.Name);
				if (currentDefinition != null)
				{
					if (!insideBlock)
						insideBlock = (currentDefinition.cwf & 32ul) > 0ul || (currentDefinition.cwf & 131072ul) != 0ul;
					if (insideBlock && (currentDefinition.cwf & 8ul) > 0ul)
					{
						blockNodes.Add(current);
						break;
					}
				}
			}
			if (!checkedNodes.Contains(current))
			{
				if (filter != null)
					matches = filter.Accepts(current);
				else
					matches = condition(current, style);
				anyMatch |= matches;
				if (matches)
					styledNode = current;
				checkedNodes.Add(current);
			}
		}
		node = styledNode;
		return anyMatch;
	}

	private bool ExtendCoveredEnd(XmlNode node, C1TextPointer coveredEnd, bool matches)
	{
		EditorSelectionRange nodeRange = new EditorSelectionRange(_editor);
		nodeRange.SelectNode(node);
		if (nodeRange.Start > coveredEnd)
			return false;
		if (matches && nodeRange.End > coveredEnd)
		{
			coveredEnd.MoveTo(nodeRange.End);
			coveredEnd.NormalizeRight(true);
		}
		return true;
	}

	private void RemoveStyleCore<T>(T style, bool apply, IDocumentEditor behaviour) where T : class
	{
		if (style == null)
			throw new ArgumentNullException("style");

		bool committed = false;
		bool isInTransaction = _editor.HasOpenTransaction();
		try
		{
			if (!isInTransaction)
				_editor.BeginTransaction(LocalizedStrings.TransactionRemoveStyle);
			ProcessRange<T>(style, apply, behaviour, new ProcessAdjacentNodesDelegate<T>(UnwrapNodes<T>));
			committed = true;
		}
		finally
		{
			if (!isInTransaction)
			{
				if (committed)
					_editor.CommitTransaction();
				else
					_editor.RollbackTransaction();
			}
		}
	}

	private void ProcessTrailingNodes<T>(XmlNode startNode, XmlNode lastNode, T style, IDocumentEditor behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class
	{
		if (startNode == null)
			throw new ArgumentNullException("startNode");
		if (lastNode == null)
			throw new ArgumentNullException("lastNode");

		XmlNode stopNode = lastNode.NextSibling;
		XmlNode first = startNode.FirstChild;
		while (first != stopNode)
		{
			XmlNode last = first;
			XmlNode next = last.NextSibling;
			while (last != lastNode && next != null && !DomHelper.a(last, lastNode) && !DomHelper.a(next, lastNode))
			{
				last = next;
				next = last.NextSibling;
			}
			if (!DomHelper.a(last, lastNode))
			{
				processAdjacentNodes(first, last, style, behaviour);
				first = next;
			}
			else
				first = last != lastNode ? last.FirstChild : next;
		}
	}

	private void ProcessLeadingNodes<T>(XmlNode firstNode, XmlNode stopNode, T style, IDocumentEditor behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class
	{
		if (firstNode == null)
			throw new ArgumentNullException("firstNode");
		if (stopNode == null)
			throw new ArgumentNullException("stopNode");

		XmlNode next;
		for (XmlNode first = firstNode; first != stopNode; first = next)
		{
			XmlNode last = first.ParentNode.LastChild;
			next = DomHelper.u(last, stopNode, false);
			processAdjacentNodes(first, last, style, behaviour);
		}
	}

	private void UnwrapNodes<T>(XmlNode firstNode, XmlNode lastNode, T style, IDocumentEditor behaviour) where T : class
	{
		if (style == null)
			throw new ArgumentNullException("style");
		if (firstNode == null)
			throw new ArgumentNullException("firstNode");
		if (lastNode == null)
			throw new ArgumentNullException("lastNode");
		if (firstNode.ParentNode != lastNode.ParentNode)
			throw new InvalidOperationException();

		XmlNode stopNode = lastNode.NextSibling;
		XmlNode next;
		EditContext context;
		for (XmlNode node = firstNode; node != stopNode; node = next)
		{
			next = node.NextSibling;
			if (node.HasChildNodes)
			{
				context = EditContext.c;
				if (behaviour != null)
					behaviour.ApplyEdit(node, ref context);
				if (context == EditContext.c)
					UnwrapNodes<T>(node.FirstChild, node.LastChild, style, behaviour);
			}

			IDictionary<string, string> attributes = style as IDictionary<string, string>;
			string elementName = style as string;
			if (elementName != null)
			{
				if (IsElementNamed(node, elementName))
				{
					context = EditContext.g;
					if (behaviour != null)
						behaviour.ApplyEdit(node, ref context);
					if (context == EditContext.g)
					{
						UnwrapElement(node as XmlElement);
						if (behaviour != null)
							behaviour.InsertEdit(node, context);
					}
				}
			}
			else if (attributes != null)
			{
				if (HasAttributeValues(node, attributes))
				{
					context = EditContext.h;
					if (behaviour != null)
						behaviour.ApplyEdit(node, ref context);
					if (context == EditContext.h)
					{
						RemoveAttributes(node as XmlElement, attributes);
						if (behaviour != null)
							behaviour.InsertEdit(node, context);
					}
				}
			}
			else
				throw new InvalidOperationException();
		}
	}

	private void WrapNodes<T>(XmlNode firstNode, XmlNode lastNode, T style, IDocumentEditor behaviour)
	{
		string elementName = (object)style as string;
		if (elementName == null)
			throw new ArgumentNullException("elementName");
		if (string.Equals(elementName.Trim(), string.Empty))
			throw new ArgumentException();
		if (firstNode == null)
			throw new ArgumentNullException("firstNode");
		if (lastNode == null)
			throw new ArgumentNullException("lastNode");
		if (firstNode.ParentNode != lastNode.ParentNode)
			throw new InvalidOperationException();

		while (firstNode != lastNode && _editor.DocumentProcessorInstance.IsBlankText(firstNode))
			firstNode = firstNode.NextSibling;
		while (firstNode != lastNode && _editor.DocumentProcessorInstance.IsBlankText(lastNode))
			lastNode = lastNode.PreviousSibling;

		if (firstNode == lastNode)
		{
			WrapNode(firstNode, elementName, behaviour);
			return;
		}
		if (!DomHelper.c(firstNode, lastNode))
			throw new InvalidOperationException();

		XmlNode node = firstNode;
		XmlNode stopNode = lastNode.NextSibling;
		XmlElement wrapper = node.OwnerDocument.CreateElement(elementName, node.NamespaceURI);
		node.ParentNode.InsertBefore(wrapper, node);
		XmlNode next;
		for (; node != stopNode && CanContain(node, elementName) && !AreBlockElements(node, elementName); node = next)
		{
			next = node.NextSibling;
			wrapper.AppendChild(node);
		}

		if (node == firstNode && (!CanContain(node, elementName) || AreBlockElements(node, elementName)))
			DomHelper.aj(wrapper);
		else
		{
			EditContext context = EditContext.a;
			if (behaviour != null)
			{
				EditContext proposed = context;
				behaviour.ApplyEdit(wrapper, ref context);
				if (context != proposed && context != EditContext.b && context != EditContext.c)
					context = proposed;
				if (context == proposed)
					behaviour.InsertEdit(wrapper, context);
				else
				{
					XmlNode parent = wrapper.ParentNode;
					for (XmlNode child = wrapper.FirstChild; child != null; child = next)
					{
						next = child.NextSibling;
						parent.InsertBefore(child, wrapper);
					}
					DomHelper.aj(wrapper);
					if (context == EditContext.c)
					{
						for (XmlNode child = firstNode; child != stopNode; child = next)
						{
							next = child.NextSibling;
							WrapNode(child, elementName, behaviour);
						}
					}
				}
			}
		}

		if (node != stopNode)
		{
			XmlNode following = node.NextSibling;
			WrapNode(node, elementName, behaviour);
			if (node != lastNode)
				WrapNodes<string>(following, lastNode, elementName, behaviour);
		}
	}

	private void WrapNode(XmlNode node, string elementName, IDocumentEditor behaviour)
	{
		if (node == null)
			throw new ArgumentNullException("node");
		if (node.ParentNode == null)
			throw new ArgumentException();
		if (elementName == null)
			throw new ArgumentNullException("elementName");
		if (_editor.DocumentProcessorInstance.IsBlankText(node))
			return;

		EditContext context = AreBlockElements(node, elementName) ? EditContext.a : CanContain(node, elementName) ? EditContext.f : EditContext.c;
		if (behaviour != null)
		{
			EditContext proposed = context;
			behaviour.ApplyEdit(node, ref context);
			if (context != proposed && context != EditContext.b)
			{
				bool allowed = (context == EditContext.c || context == EditContext.e || context == EditContext.f) && (!DomHelper.n(node) || context == EditContext.e);
				if (!allowed)
					context = proposed;
			}
		}

		XmlElement wrapper = null;
		if (context == EditContext.a)
			wrapper = DomHelper.ag(node, elementName, true) as XmlElement;
		else if (context == EditContext.e)
			wrapper = WrapChildren(node, elementName);
		else if (context == EditContext.f)
			wrapper = DomHelper.d(node, elementName);
		else if (context == EditContext.c && node.HasChildNodes)
			WrapNodes<string>(node.FirstChild, node.LastChild, elementName, behaviour);

		if (behaviour != null && wrapper != null)
			behaviour.InsertEdit(wrapper, context);
	}

	private void WrapInlineNodes<T>(XmlNode firstNode, XmlNode lastNode, T style, IDocumentEditor behaviour)
	{
		string elementName = (object)style as string;
		if (elementName == null)
			throw new ArgumentNullException("elementName");
		if (string.Equals(elementName.Trim(), string.Empty))
			throw new ArgumentException();
		if (firstNode == null)
			throw new ArgumentNullException("firstNode");
		if (lastNode == null)
			throw new ArgumentNullException("lastNode");
		if (firstNode.ParentNode != lastNode.ParentNode)
			throw new InvalidOperationException();

		while (firstNode != lastNode && _editor.DocumentProcessorInstance.IsBlankText(firstNode))
			firstNode = firstNode.NextSibling;
		while (firstNode != lastNode && _editor.DocumentProcessorInstance.IsBlankText(lastNode))
			lastNode = lastNode.PreviousSibling;

		if (firstNode == lastNode)
		{
			WrapInlineNode(firstNode, elementName, behaviour);
			return;
		}
		if (!DomHelper.c(firstNode, lastNode))
			throw new InvalidOperationException();

		XmlNode node = firstNode;
		XmlNode stopNode = lastNode.NextSibling;
		XmlElement wrapper = node.OwnerDocument.CreateElement(elementName, node.NamespaceURI);
		node.ParentNode.InsertBefore(wrapper, node);
		XmlNode next;
		for (; !IsValidTag(node) && !ContainsValidTag(node) && node != stopNode; node = next)
		{
			next = node.NextSibling;
			wrapper.AppendChild(node);
		}

		bool allowed = false;
		XmlNode wrapperParent = wrapper.ParentNode;
		if (wrapperParent != null)
		{
			EditorSchema.TagDefinition parentDefinition = _editor.DocumentProcessorInstance.GetElementRule(wrapperParent.Name);
			allowed = parentDefinition != null && parentDefinition.c(elementName);
		}

		if (!allowed || node == firstNode && (IsValidTag(node) || ContainsValidTag(node)))
			DomHelper.aj(wrapper);
		else
		{
			EditContext context = EditContext.a;
			if (behaviour != null)
			{
				EditContext proposed = context;
				behaviour.ApplyEdit(wrapper, ref context);
				if (context != proposed && context != EditContext.b && context != EditContext.c)
					context = proposed;
				if (context == proposed)
					behaviour.InsertEdit(wrapper, context);
				else
				{
					XmlNode parent = wrapper.ParentNode;
					for (XmlNode child = wrapper.FirstChild; child != null; child = next)
					{
						next = child.NextSibling;
						parent.InsertBefore(child, wrapper);
					}
					DomHelper.aj(wrapper);
					if (context == EditContext.c)
					{
						for (XmlNode child = firstNode; child != stopNode; child = next)
						{
							next = child.NextSibling;
							WrapInlineNode(child, elementName, behaviour);
						}
					}
				}
			}
		}

		if (node != stopNode)
		{
			XmlNode following = node.NextSibling;
			if (IsValidTag(node))
				WrapInlineNode(node, elementName, behaviour);
			else if (ContainsValidTag(node))
				WrapInlineNodes<string>(node.FirstChild, node.LastChild, elementName, behaviour);
			else
				throw new InvalidOperationException();
			if (node != lastNode)
				WrapInlineNodes<string>(following, lastNode, elementName, behaviour);
		}
	}

	private void WrapInlineNode(XmlNode node, string elementName, IDocumentEditor behaviour)
	{
		if (node == null)
			throw new ArgumentNullException("node");
		if (node.ParentNode == null)
			throw new ArgumentException();
		if (elementName == null)
			throw new ArgumentNullException("elementName");
		if (_editor.DocumentProcessorInstance.IsBlankText(node))
			return;

		EditContext context = ContainsValidTag(node) ? EditContext.c : IsValidTag(node) ? (IsInlineTag(node) ? EditContext.b : EditContext.e) : EditContext.f;
		if (behaviour != null)
		{
			EditContext proposed = context;
			behaviour.ApplyEdit(node, ref context);
			if (context != proposed && context != EditContext.b)
			{
				bool allowed = (context == EditContext.c || context == EditContext.e || context == EditContext.f) && !DomHelper.n(node) && !ContainsValidTag(node) && (!IsValidTag(node) || context != EditContext.f);
				if (!allowed)
					context = proposed;
			}
		}

		XmlElement wrapper = null;
		if (context == EditContext.e)
			wrapper = WrapChildren(node, elementName);
		else if (context == EditContext.f)
			wrapper = DomHelper.d(node, elementName);
		else if (context == EditContext.c && node.HasChildNodes)
			WrapInlineNodes<string>(node.FirstChild, node.LastChild, elementName, behaviour);

		if (behaviour != null && wrapper != null)
			behaviour.InsertEdit(wrapper, context);
	}

	private void ApplyAttributesToNodes(XmlNode firstNode, XmlNode lastNode, IDictionary<string, string> attributes, IDocumentEditor behaviour)
	{
		ApplyAttributesToNodesCore(firstNode, lastNode, attributes, behaviour, true);
	}

	private void ApplyAttributesToNodesCore(XmlNode firstNode, XmlNode lastNode, IDictionary<string, string> attributes, IDocumentEditor behaviour, bool useSpan)
	{
		if (attributes == null)
			throw new ArgumentNullException("attributes");
		if (firstNode == null)
			throw new ArgumentNullException("firstNode");
		if (lastNode == null)
			throw new ArgumentNullException("lastNode");
		if (firstNode.ParentNode != lastNode.ParentNode)
			throw new InvalidOperationException();
		if (attributes.Count < 1)
			return;

		while (firstNode != lastNode && _editor.DocumentProcessorInstance.IsBlankText(firstNode))
			firstNode = firstNode.NextSibling;
		while (firstNode != lastNode && _editor.DocumentProcessorInstance.IsBlankText(lastNode))
			lastNode = lastNode.PreviousSibling;

		if (firstNode == lastNode)
		{
			ApplyAttributesToNode(firstNode, attributes, behaviour);
			return;
		}
		if (!DomHelper.c(firstNode, lastNode))
			throw new InvalidOperationException();

		XmlNode stopNode = lastNode.NextSibling;
		XmlNode next = null;
		if (useSpan && (DomHelper.n(firstNode) || _editor.ax(firstNode.Name)) && (DomHelper.n(lastNode) || _editor.ax(lastNode.Name)))
		{
			// Wrap the inline nodes into one span carrying the attributes.
			XmlElement span = firstNode.OwnerDocument.CreateElement("span", firstNode.OwnerDocument.DocumentElement.NamespaceURI);
			firstNode.ParentNode.InsertBefore(span, firstNode);
			for (XmlNode node = firstNode; node != stopNode; node = next)
			{
				next = node.NextSibling;
				span.AppendChild(node);
			}
			ApplyAttributesToNodeCore(span, attributes, behaviour, false);
			if (!DomHelper.j(span))
				DomHelper.ak(span, false);
			return;
		}

		for (XmlNode node = firstNode; node != stopNode; node = next)
		{
			next = node.NextSibling;
			if (!_editor.DocumentProcessorInstance.IsBlankText(node))
				ApplyAttributesToNode(node, attributes, behaviour);
		}
	}

	private void ApplyAttributesToNode(XmlNode node, IDictionary<string, string> attributes, IDocumentEditor behaviour)
	{
		ApplyAttributesToNodeCore(node, attributes, behaviour, true);
	}

	private void ApplyAttributesToNodeCore(XmlNode node, IDictionary<string, string> attributes, IDocumentEditor behaviour, bool useSpan)
	{
		if (node == null)
			throw new ArgumentNullException("node");
		if (node.ParentNode == null)
			throw new ArgumentException();
		if (attributes == null)
			throw new ArgumentNullException("attributes");
		if (attributes.Count < 1)
			return;

		XmlElement element = node as XmlElement;
		EditContext context = GetAttributeContext(node, attributes);
		if (behaviour != null)
		{
			EditContext proposed = context;
			behaviour.ApplyEdit(node, ref context);
			if (context != proposed && context != EditContext.b)
			{
				if (context != EditContext.c && context != EditContext.d || DomHelper.n(node))
					context = proposed;
			}
		}

		if (context == EditContext.a && DomHelper.n(node))
			element = DomHelper.e(node, "span", attributes);
		else if (context == EditContext.d && node.NodeType == XmlNodeType.Element)
			SetAttributes(element, attributes);
		else if (context == EditContext.c && node.HasChildNodes)
			ApplyAttributesToNodesCore(node.FirstChild, node.LastChild, attributes, behaviour, useSpan);

		if (behaviour != null && context != EditContext.b && context != EditContext.c)
			behaviour.InsertEdit(element, context);
	}

	private EditContext GetAttributeContext(XmlNode node, IDictionary<string, string> attributes)
	{
		bool isText = DomHelper.n(node);
		if (!isText && !(node is XmlElement))
			return EditContext.b;

		string name = isText ? "span" : node.Name;
		EditorSchema.TagDefinition definition = _editor.DocumentProcessorInstance.GetElementRule(name);
		if (definition == null)
			return EditContext.b;

		foreach (KeyValuePair<string, string> attribute in attributes)
		{
			if (definition.e(attribute.Key, attribute.Value))
				return node.NodeType == XmlNodeType.Element ? EditContext.d : EditContext.a;
		}
		return EditContext.c;
	}

	private void ApplyAttributes(IDictionary<string, string> attributes, IDocumentEditor behaviour)
	{
		if (attributes == null)
			throw new ArgumentNullException("attributes");
		if (attributes.Count < 1)
			throw new ArgumentException();

		ProcessRange<IDictionary<string, string>>(attributes, false, behaviour, new ProcessAdjacentNodesDelegate<IDictionary<string, string>>(ApplyAttributesToNodes));
	}

	private bool IsInlineTag(XmlNode node)
	{
		bool result = false;
		if (node != null && node.NodeType == XmlNodeType.Element)
		{
			if (_editor == null)
				throw new InvalidOperationException();
			string name = node.Name;
			result = _editor.inlineTags.Contains(name);
		}
		return result;
	}

	private bool IsValidTag(XmlNode node)
	{
		bool result = false;
		if (node != null && node.NodeType == XmlNodeType.Element)
		{
			if (_editor == null)
				throw new InvalidOperationException();
			string name = node.Name;
			result = _editor.validTags.Contains(name) || ComHelper.cev.Contains(name) || ComHelper.cew.Contains(name);
		}
		return result;
	}

	private bool ContainsValidTag(XmlNode node)
	{
		bool result = false;
		if (node != null && node.HasChildNodes)
		{
			XmlNode current = node.FirstChild;
			while (!result && current != node)
			{
				result = IsValidTag(current);
				if (!result)
					current = DomHelper.u(current, node, true);
			}
		}
		return result;
	}

	private bool IsElementNamed(XmlNode node, string name)
	{
		return node != null && node.NodeType == XmlNodeType.Element && string.Equals(name, node.Name.Trim(), StringComparison.OrdinalIgnoreCase);
	}

	private bool HasAttributeValues(XmlNode node, IDictionary<string, string> attributes)
	{
		bool result = false;
		XmlElement element = node as XmlElement;
		if (element != null && element.HasAttributes && attributes != null)
		{
			result = attributes.Count > 0;
			foreach (KeyValuePair<string, string> attribute in attributes)
			{
				string name = attribute.Key.Trim();
				string value = attribute.Value == null ? null : attribute.Value.Trim();
				if (!HasAttributeValue(element, name, value))
				{
					result = false;
					break;
				}
			}
		}
		return result;
	}

	private bool HasAttributeValue(XmlElement element, string name, string value)
	{
		string currentValue = element.GetAttribute(name);
		if (value != null && string.Compare(name, "style", true) == 0)
		{
			KeyValueSettings currentStyles = new KeyValueSettings(currentValue);
			KeyValueSettings styles = new KeyValueSettings(value);
			foreach (string styleName in styles.Keys)
			{
				string styleValue = styles.GetValue(styleName);
				if (string.IsNullOrEmpty(styleValue) && currentStyles.ContainsKey(styleName) || !string.IsNullOrEmpty(styleValue) && string.Compare(currentStyles.GetValue(styleName), styleValue) == 0)
					return true;
			}
			return false;
		}
		if (value != null || !element.HasAttribute(name))
			return value != null && string.Equals(currentValue, value);
		return true;
	}

	private bool CanContain(XmlNode node, string elementName)
	{
		if (node == null)
			throw new ArgumentNullException("node");
		if (elementName == null)
			throw new ArgumentNullException("elementName");
		if (string.Equals(elementName.Trim(), string.Empty))
			throw new ArgumentException();
		if (DomHelper.n(node))
			return true;

		EditorSchema.TagDefinition definition = _editor.DocumentProcessorInstance.GetElementRule(elementName);
		if (definition == null)
			return false;
		if (definition.c(node.Name))
			return true;

		EditorSchema.TagDefinition nodeDefinition = _editor.DocumentProcessorInstance.GetElementRule(node.Name);
		if (nodeDefinition == null)
			return false;

		EditorSchema.TagDefinition.ElementRelation relation = definition.n(nodeDefinition);
		return relation == EditorSchema.TagDefinition.ElementRelation.a || relation == EditorSchema.TagDefinition.ElementRelation.c;
	}

	private bool AreBlockElements(XmlNode node, string elementName)
	{
		EditorSchema.TagDefinition nodeDefinition = _editor.DocumentProcessorInstance.GetElementRule(node.Name);
		EditorSchema.TagDefinition definition = _editor.DocumentProcessorInstance.GetElementRule(elementName);
		return nodeDefinition != null && definition != null && nodeDefinition.f() && definition.f();
	}

	private XmlElement WrapChildren(XmlNode node, string elementName)
	{
		if (node == null)
			throw new ArgumentNullException("node");
		if (elementName == null)
			throw new ArgumentNullException("elementName");

		XmlElement wrapper = null;
		if (node.NodeType == XmlNodeType.Element && node.HasChildNodes)
		{
			wrapper = node.OwnerDocument.CreateElement(elementName, node.NamespaceURI);
			node.AppendChild(wrapper);
			XmlNode next;
			for (XmlNode child = node.FirstChild; child != wrapper; child = next)
			{
				next = child.NextSibling;
				wrapper.AppendChild(child);
			}
		}
		return wrapper;
	}

	private void SetAttributes(XmlElement element, IDictionary<string, string> attributes)
	{
		if (element == null)
			throw new ArgumentNullException("element");
		if (attributes == null)
			throw new ArgumentNullException("attributes");

		foreach (KeyValuePair<string, string> attribute in attributes)
		{
			string name = attribute.Key;
			string value = attribute.Value;
			if (value == null)
			{
				if (element.HasAttribute(name))
					element.RemoveAttribute(name);
			}
			else
				SetAttribute(element, name, value);
		}
		if (element.Name == "span" || element.Name == "div")
		{
			if (!DomHelper.j(element))
				UnwrapElement(element);
		}
	}

	private void SetAttribute(XmlElement element, string name, string value)
	{
		if (element == null)
			return;

		string currentValue = element.GetAttribute(name);
		if (string.Compare(name, "style", true) == 0)
		{
			KeyValueSettings currentStyles = new KeyValueSettings(currentValue);
			KeyValueSettings styles = new KeyValueSettings(value);
			foreach (string styleName in styles.Keys)
				currentStyles.SetValue(styleName, styles.GetValue(styleName));
			value = currentStyles.ToString();
		}
		if (currentValue != value)
			element.SetAttribute(name, value);
	}

	private void RemoveAttributes(XmlElement element, IDictionary<string, string> attributes)
	{
		if (element != null && element.HasAttributes && attributes != null)
		{
			foreach (KeyValuePair<string, string> attribute in attributes)
			{
				string name = attribute.Key.Trim();
				string value = attribute.Value;
				RemoveAttribute(element, name, value);
			}
			if (element.Name == "span" || element.Name == "div")
			{
				if (!DomHelper.j(element))
					UnwrapElement(element);
			}
		}
	}

	private void RemoveAttribute(XmlElement element, string name, string value)
	{
		string currentValue = element.GetAttribute(name);
		if (value != null && string.Compare(name, "style", true) == 0)
		{
			name = name.ToLowerInvariant();
			KeyValueSettings currentStyles = new KeyValueSettings(currentValue);
			KeyValueSettings styles = new KeyValueSettings(value);
			foreach (string styleName in styles.Keys)
			{
				string styleValue = styles.GetValue(styleName);
				if (string.IsNullOrEmpty(styleValue) || currentStyles.ContainsKey(styleName) && string.Compare(currentStyles.GetValue(styleName), styleValue) == 0)
					currentStyles.RemoveKey(styleName);
			}
			value = currentStyles.ToString();
			if (string.IsNullOrEmpty(value))
			{
				element.RemoveAttribute(name);
				return;
			}
			element.SetAttribute(name, value);
			return;
		}
		if (value == null || string.Equals(currentValue, value))
			element.RemoveAttribute(name);
	}

	private void UnwrapElement(XmlElement element)
	{
		if (element != null && element.ParentNode != null)
		{
			XmlNode parent = element.ParentNode;
			XmlNode next;
			for (XmlNode child = element.FirstChild; child != null; child = next)
			{
				next = child.NextSibling;
				parent.InsertBefore(child, element);
			}
			DomHelper.aj(element);
		}
	}

	private void GetAffectedNodes(EditorSelectionRange range, bool wholeElements, bool readOnly, out XmlNode commonParent, out XmlNode firstNode, out XmlNode lastNode, out XmlNode firstFull, out XmlNode lastFull)
	{
		if (range == null)
			throw new ArgumentNullException("range");

		commonParent = null;
		firstNode = null;
		lastNode = null;
		firstFull = null;
		lastFull = null;
		if (!range.IsValid)
			return;
		if (range.IsCollapsed && !wholeElements)
			return;

		C1TextPointer start = new C1TextPointer(range.Start.ah_, range.Start);
		C1TextPointer end = new C1TextPointer(range.End.ah_, range.End);
		start.NormalizeLeft(false);
		end.NormalizeRight(false);

		commonParent = DomHelper.aa(start.Node, end.Node);
		if (DomHelper.n(commonParent) || wholeElements && range._editor.ax(commonParent.ParentNode.Name))
		{
			if (wholeElements)
			{
				if (DomHelper.n(commonParent))
					commonParent = commonParent.ParentNode;
				while (range._editor.ax(commonParent.Name) && commonParent.Name != "body")
					commonParent = commonParent.ParentNode;
			}
			else if (!readOnly)
			{
				if (DomHelper.n(commonParent))
				{
					XmlCharacterData textNode = commonParent as XmlCharacterData;
					int startOffset = start.Offset;
					int endOffset = end.Offset;
					if (endOffset < textNode.Value.Length)
						DomHelper.q(textNode, endOffset);
					if (startOffset > 0)
						textNode = DomHelper.q(textNode, startOffset);
					commonParent = textNode;
				}
			}

			for (XmlNode parent = commonParent.ParentNode; parent != null && parent.FirstChild == parent.LastChild && !string.Equals(commonParent.Name.Trim().ToLowerInvariant(), "body"); parent = commonParent.ParentNode)
				commonParent = parent;

			firstNode = commonParent;
			lastNode = commonParent;
			firstFull = firstNode;
			lastFull = lastNode;
			if (commonParent.NodeType == XmlNodeType.Element)
				commonParent = commonParent.ParentNode;
		}
		else
		{
			XmlElement body = DomHelper.au(commonParent.OwnerDocument);

			if (DomHelper.n(start.Node))
			{
				firstNode = start.Node;
				if (!wholeElements)
				{
					int offset = start.Offset;
					if (offset < firstNode.Value.Length)
					{
						if (!readOnly && offset > 0)
						{
							bool endFollows = end.LeftNode == firstNode;
							firstNode = DomHelper.q(firstNode as XmlCharacterData, offset);
							if (endFollows)
								end.MoveTo(new C1TextPointer(range._editor, end.Node, end.Offset, firstNode, end.LeftNode));
						}
					}
					else
						firstNode = DomHelper.u(firstNode, null, false);
				}
			}
			else if (start.RightNode != start.LeftNode.ParentNode || wholeElements && start.RightNode != body)
				firstNode = start.RightNode;
			else
			{
				firstNode = DomHelper.u(start.RightNode, body, false);
				if (firstNode == body)
					firstNode = null;
			}

			if (DomHelper.n(end.Node))
			{
				lastNode = end.Node;
				if (!wholeElements)
				{
					int offset = end.Offset;
					if (offset > 0)
					{
						if (!readOnly && offset < lastNode.Value.Length)
							DomHelper.q(lastNode as XmlCharacterData, offset);
					}
					else
						lastNode = DomHelper.w(lastNode, null, false);
				}
			}
			else if (end.LeftNode != end.RightNode.ParentNode || wholeElements && end.LeftNode != body)
				lastNode = end.LeftNode;
			else
			{
				lastNode = DomHelper.w(end.LeftNode, body, false);
				if (lastNode == body)
					lastNode = null;
			}

			if (firstNode == null || lastNode == null)
				return;

			if (wholeElements)
			{
				while (firstNode != commonParent && (DomHelper.n(firstNode) && !range._editor.DocumentProcessorInstance.IsBlankText(firstNode) || range._editor.ax(firstNode.Name)))
					firstNode = firstNode.ParentNode;
				while (lastNode != commonParent && (DomHelper.n(lastNode) && !range._editor.DocumentProcessorInstance.IsBlankText(lastNode) || range._editor.ax(lastNode.Name)))
					lastNode = lastNode.ParentNode;
			}

			if (firstNode == lastNode)
			{
				for (XmlNode parent = firstNode.ParentNode; parent != null && parent != body && !ComHelper.cf(parent) && parent.HasChildNodes && parent.FirstChild == parent.LastChild; parent = parent.ParentNode)
				{
					firstNode = parent;
					lastNode = parent;
				}
			}
			else
			{
				XmlNode previous = null;
				if (firstNode.PreviousSibling == null && !ComHelper.cf(commonParent))
					previous = DomHelper.w(firstNode, commonParent, false);
				if (previous != firstNode && previous != null)
					firstNode = previous != commonParent ? previous.NextSibling : commonParent;

				XmlNode following = null;
				if (lastNode.NextSibling == null && !ComHelper.cf(commonParent))
					following = DomHelper.u(lastNode, commonParent, false);
				if (following != lastNode && following != null)
					lastNode = following != commonParent ? following.PreviousSibling : commonParent;

				if (firstNode == commonParent || lastNode == commonParent)
				{
					if (firstNode != lastNode && commonParent.HasChildNodes)
					{
						if (firstNode == commonParent)
							firstNode = commonParent.FirstChild;
						else
							lastNode = commonParent.LastChild;
					}
				}
			}

			XmlNode ancestor = DomHelper.aa(firstNode, lastNode);
			if (DomHelper.a(ancestor, commonParent))
				commonParent = ancestor;

			if (firstNode == lastNode)
			{
				firstFull = firstNode;
				lastFull = lastNode;
				return;
			}

			if (DomHelper.b(firstNode, lastNode))
			{
				firstFull = firstNode;
				while (firstFull != null && firstFull != commonParent && firstFull.ParentNode != commonParent)
				{
					firstFull = DomHelper.u(firstFull, commonParent, false);
					if (firstFull == commonParent)
						firstFull = null;
				}
				if (firstFull != null && firstFull != firstNode && firstFull.ParentNode == commonParent && DomHelper.a(firstFull, firstNode))
					firstFull = DomHelper.u(firstFull, body, false);

				lastFull = lastNode;
				while (lastFull != null && lastFull != commonParent && lastFull.ParentNode != commonParent)
				{
					lastFull = DomHelper.w(lastFull, commonParent, false);
					if (lastFull == commonParent)
						lastFull = null;
				}
				if (lastFull != null && lastFull != lastNode && lastFull.ParentNode == commonParent && DomHelper.a(lastFull, lastNode))
					lastFull = DomHelper.w(lastFull, body, false);
			}
			else
			{
				firstFull = null;
				lastFull = null;
				firstNode = null;
				lastNode = null;
			}
		}
	}

	#endregion

	#region Text and markup.

	/// <summary>
	/// Return plain text as string.
	/// </summary>
	private string GetText()
	{
		if (_startPosition == null)
			throw new ArgumentNullException("startPosition");
		if (_endPosition == null)
			throw new ArgumentNullException("endPosition");
		if (!_startPosition.ag_)
			throw new ArgumentException();
		if (!_endPosition.ag_)
			throw new ArgumentException();
		if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
			throw new ArgumentException();

		string endTextNodeValue = DomHelper.n(_endPosition.Node) ? (_endPosition.Node.Value) : null;

		if (_startPosition == _endPosition)
			return String.Empty;

		if (_startPosition.Node == _endPosition.Node && endTextNodeValue != null)
		{
			int testStart = _startPosition.Offset;
			int testLength = _endPosition.Offset - testStart;
			return endTextNodeValue.Substring(testStart, testLength);
		}

		StringBuilder allText = new StringBuilder();
		bool ancestorsEncountered = false;

		string stringBeginning = null;
		XmlNode topNode = _endPosition.Node;

		if (endTextNodeValue != null)
		{
			// Retrieve the text before the end position in the text node.
			int testEnd = _endPosition.Offset;
			stringBeginning = endTextNodeValue.Substring(0, testEnd);
		}
		else if (_endPosition.LeftNode != null)
		{
			topNode = _endPosition.LeftNode;

			if (DomHelper.n(topNode))
				stringBeginning = topNode.Value;
			else
				ancestorsEncountered = true;
		}
		else
			throw new InvalidOperationException();

		XmlNode n = _startPosition.Node;
		endTextNodeValue = DomHelper.n(n) ? n.Value : null;

		if (endTextNodeValue != null)
		{
			// Retrieve the text after the start position in the text node.
			int testStart = _startPosition.Offset;
			allText.Append(endTextNodeValue, testStart, endTextNodeValue.Length - testStart);
			AddEndOfParagraphCharacterIfNecessary(n, allText);

			n = DomHelper.u(n, topNode, true);
		}
		else if (_startPosition.RightNode != null)
			n = _startPosition.RightNode;
		else
			throw new InvalidOperationException();

		if (ancestorsEncountered)
			ancestorsEncountered = !DomHelper.a(topNode, n);

		if (topNode != null)
		{
			while (n != null && n != topNode)
			{
				GetText(n, allText);

				n = DomHelper.u(n, topNode, true);
			}
		}

		if (stringBeginning != null)
			allText.Append(stringBeginning);
		else if (ancestorsEncountered)
		{
			XmlNode lastAncestor = DomHelper.u(topNode, topNode.OwnerDocument, false);

			if (lastAncestor != null)
			{
				while (n != null && n != lastAncestor)
				{
					GetText(n, allText);

					n = DomHelper.u(n, lastAncestor, true);
				}
			}
		}

		allText.Replace('\x00', '\n');

		return allText.ToString();
	}

	/// <summary>
	/// Retrieves the text fragment of the specified node.
	/// </summary>
	private void GetText(XmlNode node, StringBuilder allText)
	{
		if (node == null)
			return;
		if (DomHelper.n(node))
			allText.Append(node.Value ?? String.Empty);
		else if (DomHelper.bi(node.Name, true))
			allText.Append('\x01');
		else if (string.Equals(node.Name, "br", StringComparison.OrdinalIgnoreCase))
			allText.Append('\x0A');

		AddEndOfParagraphCharacterIfNecessary(node, allText);
	}

	/// <summary>
	/// Appends '\x00' when the node closes a block, list or table element;
	/// the marker becomes a line break in the returned text.
	/// </summary>
	/// <param name="node"></param>
	/// <param name="allText"></param>
	private void AddEndOfParagraphCharacterIfNecessary(XmlNode node, StringBuilder allText)
	{
		if (node == null || node.HasChildNodes || (allText.Length > 0 && allText[allText.Length - 1] == '\x00') || string.Equals(node.Name, "body", StringComparison.OrdinalIgnoreCase))
			return;

		while (node.ParentNode != null && node.ParentNode.LastChild == node)
		{
			node = node.ParentNode;

			if (DocumentElements.ctr.Contains(node.Name.ToLowerInvariant()) || ComHelper.cew.Contains(node.Name.ToLowerInvariant()) || ComHelper.cev.Contains(node.Name.ToLowerInvariant()))
			{
				allText.Append('\x00');
				return;
			}
		}
	}

	private void SetText(string text)
	{
		SetTextInternal(text, true);
	}

	/// <summary>
	/// Replaces the text of the range.
	/// </summary>
	/// <param name="text"></param>
	/// <param name="undoable">Indicates whether the operation can be undone or not.</param>
	internal void SetTextInternal(string text, bool undoable)
	{
		if (text == null)
			throw new ArgumentNullException("text");
		if (_editor == null)
			throw new ArgumentNullException("editor");
		if (_startPosition == null)
			throw new ArgumentNullException("startPosition");
		if (_endPosition == null)
			throw new ArgumentNullException("endPosition");
		if (!_startPosition.ag_)
			throw new ArgumentException();
		if (!_endPosition.ag_)
			throw new ArgumentException();
		if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
			throw new ArgumentException();

		bool committed = false;
		bool isInTransaction = _editor.HasOpenTransaction();
		try
		{
			if (undoable && !isInTransaction)
				_editor.BeginTransaction(LocalizedStrings.TransactionSetRangeText);

			// If range is collapsed
			if (_startPosition == _endPosition)
			{
				XmlNode leftNode = _startPosition.LeftNode;
				XmlNode rightNode = _startPosition.RightNode;
				XmlNode node = _startPosition.Node;
				XmlCharacterData asTextNode = node as XmlCharacterData;

				// If caret points at a text node
				if (asTextNode != null)
				{
					asTextNode.Data = asTextNode.Data.Insert(_startPosition.Offset, text);
					_endPosition.MoveTo(new C1TextPointer(_endPosition.ah_, _endPosition.Node, _endPosition.Offset + text.Length, _endPosition.LeftNode, _endPosition.RightNode));
				}
				else if ((leftNode != null) && (rightNode != null))
				{
					XmlNode textNode = node.OwnerDocument.CreateTextNode(text);
					if (leftNode != node)
					{
						if (leftNode.ParentNode != null)
							textNode = leftNode.ParentNode.InsertAfter(textNode, leftNode);
					}
					else if (rightNode != node)
					{
						if (rightNode.ParentNode != null)
							textNode = rightNode.ParentNode.InsertBefore(textNode, rightNode);
					}
					else
						textNode = node.AppendChild(textNode);
					_editor.DocumentProcessorInstance.NormalizeNode(textNode.ParentNode);
					if (DomHelper.ap(textNode))
					{
						NodeWalker startWalker = new NodeWalker(textNode, true);
						NodeWalker endWalker = new NodeWalker(textNode, false);
						startWalker.MoveTextPointer(_startPosition, false);
						endWalker.MoveTextPointer(_endPosition, false);
						MergeTextNodes(startWalker.CurrentNode, endWalker.CurrentNode);
					}
				}
				else
					throw new InvalidOperationException();
				committed = true;
				return;
			}

			// Selection is not collapsed.
			text = HttpUtility.HtmlEncode(text);
			committed = SetHtml(text, undoable);
		}
		finally
		{
			if (undoable && !isInTransaction)
			{
				if (committed)
					_editor.CommitTransaction();
				else
					_editor.RollbackTransaction();
			}
		}
	}

	/// <summary>
	/// Retrieve a fragment of markup regarding the range boundaries.
	/// </summary>
	private string GetHtml()
	{
		if (_startPosition == null)
			throw new ArgumentNullException("startPosition");
		if (_endPosition == null)
			throw new ArgumentNullException("endPosition");
		if (!_startPosition.ag_)
			throw new ArgumentException();
		if (!_endPosition.ag_)
			throw new ArgumentException();
		if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
			throw new ArgumentException();

		XmlDocument document = _startPosition.Node.OwnerDocument;
		try
		{
			_editor.m();
			if (_startPosition == _endPosition)
				return string.Empty;

			if (_startPosition.Node == _endPosition.Node)
			{
				if (DomHelper.n(_startPosition.Node))
				{
					XmlNode textNode = _startPosition.Node;
					string text = textNode.Value.Substring(_startPosition.Offset, _endPosition.Offset - _startPosition.Offset);
					return text != string.Empty ? string.Format("<{0}>{1}</{0}>", textNode.ParentNode.Name, SecurityElement.Escape(text)) : string.Empty;
				}

				XmlDocumentFragment fragment = document.CreateDocumentFragment();
				for (XmlNode node = _startPosition.RightNode; node != _endPosition.RightNode && node != null; node = node.NextSibling)
					fragment.AppendChild(node.Clone());
				_editor.DocumentProcessorInstance.ClearGeneratedIds(fragment);
				return fragment.InnerXml;
			}

			XmlNode commonAncestor = DomHelper.aa(_startPosition.Node, _endPosition.Node);
			XmlNode copy = commonAncestor.Clone();
			XmlNode first, last, current;

			// Find the copies of the boundary nodes and trim their text.
			if (DomHelper.n(_startPosition.Node))
			{
				first = DomHelper.ac(DomHelper.ab(_startPosition.Node, commonAncestor), copy);
				string firstText = first.Value;
				if (_startPosition.Offset < firstText.Length)
					first.Value = firstText.Substring(_startPosition.Offset, firstText.Length - _startPosition.Offset);
				else
					first = first.NextSibling ?? first.ParentNode.NextSibling ?? first.ParentNode;
			}
			else
			{
				first = _startPosition.RightNode != _startPosition.LeftNode.ParentNode ? _startPosition.RightNode : DomHelper.u(_startPosition.RightNode, null, false);
				first = DomHelper.ac(DomHelper.ab(first, commonAncestor), copy);
			}

			if (DomHelper.n(_endPosition.Node))
			{
				last = DomHelper.ac(DomHelper.ab(_endPosition.Node, commonAncestor), copy);
				string lastText = last.Value;
				if (_endPosition.Offset > 0)
					last.Value = lastText.Substring(0, _endPosition.Offset);
				else
					last = last.PreviousSibling ?? last.ParentNode.PreviousSibling ?? last.ParentNode;
			}
			else
			{
				last = _endPosition.LeftNode;
				last = DomHelper.ac(DomHelper.ab(last, commonAncestor), copy);
			}

			// Remove the nodes before the first and after the last one.
			XmlNode next;
			for (current = DomHelper.u(copy, first, true); current != first; current = next)
			{
				bool isAncestor = DomHelper.a(current, first);
				next = isAncestor ? DomHelper.u(current, first, true) : DomHelper.u(current, first, false);
				if (!isAncestor)
					current.ParentNode.RemoveChild(current);
			}
			for (current = DomHelper.u(last, copy, false); current != copy; current = next)
			{
				bool isAncestor = DomHelper.a(current, last);
				next = isAncestor ? DomHelper.u(current, copy, true) : DomHelper.u(current, copy, false);
				if (!isAncestor)
					current.ParentNode.RemoveChild(current);
			}

			_editor.DocumentProcessorInstance.ClearGeneratedIds(copy);
			return copy.OuterXml;
		}
		finally
		{
			_editor.n();
		}
	}

	private bool SetHtml(string text)
	{
		return SetHtml(text, true);
	}

	private bool SetHtml(string text, bool undoable)
	{
		if (text == null)
			throw new ArgumentNullException("text");
		if (_editor == null)
			throw new ArgumentNullException("editor");
		if (_startPosition == null)
			throw new ArgumentNullException("startPosition");
		if (_endPosition == null)
			throw new ArgumentNullException("endPosition");
		if (!_startPosition.ag_)
			throw new ArgumentException();
		if (!_endPosition.ag_)
			throw new ArgumentException();
		if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
			throw new ArgumentException();

		bool committed = false;
		bool isInTransaction = _editor.HasOpenTransaction();
		try
		{
			if (undoable && !isInTransaction)
				_editor.BeginTransaction(LocalizedStrings.TransactionWriteXml);

			XmlDocumentFragment snippet = _startPosition.Node.OwnerDocument.CreateDocumentFragment();
			snippet.InnerXml = GetPlainText(text);

			committed = PasteNode(snippet, undoable);
		}
		catch (XmlException)
		{
		}
		finally
		{
			if (undoable && !isInTransaction)
			{
				if (committed)
					_editor.CommitTransaction();
				else
					_editor.RollbackTransaction();
			}
		}
		return committed;
	}

	private bool PasteNode(XmlNode nodeToInsert)
	{
		return PasteNode(nodeToInsert, true);
	}

	private bool PasteNode(XmlNode nodeToInsert, bool undoable)
	{
		if (_editor == null)
			throw new ArgumentNullException("editor");
		if (nodeToInsert == null)
			throw new ArgumentNullException("nodeToInsert");
		if (_startPosition == null)
			throw new ArgumentNullException("startPosition");
		if (_endPosition == null)
			throw new ArgumentNullException("endPosition");
		if (!_startPosition.ag_)
			throw new ArgumentException();
		if (!_endPosition.ag_)
			throw new ArgumentException();
		if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
			throw new ArgumentException();

		bool committed = false;
		bool isInTransaction = _editor.HasOpenTransaction();
		try
		{
			if (undoable && !isInTransaction)
				_editor.BeginTransaction(LocalizedStrings.TransactionWriteXml);

			XmlDocument document = _startPosition.Node.OwnerDocument;
			XmlNode lastToRight = null;

			XmlNode parent = DomHelper.aa(_startPosition.Node, _endPosition.Node);

			// Prepare the node where we would paste the new node.
			if (DomHelper.n(parent))
			{
				bool disposeNode = false;
				string nodeText = parent.Value;

				// Remove the text after the selected part.
				if (_endPosition.Offset < nodeText.Length)
				{
					int curOffset = _endPosition.Offset;
					string endRange = nodeText.Substring(curOffset, nodeText.Length - curOffset);
					if (_startPosition.Offset > 0)
					{
						parent.Value = nodeText.Substring(0, _startPosition.Offset);

						XmlNode testNode = document.CreateTextNode(endRange);
						lastToRight = parent.ParentNode.InsertAfter(testNode, parent);
					}
					else
					{
						parent.Value = endRange;
						lastToRight = parent;
					}
				}
				else
				{
					lastToRight = parent.NextSibling;
					if (_startPosition.Offset > 0)
						parent.Value = nodeText.Substring(0, _startPosition.Offset);
					else
					{
						XmlNode testNode = parent;

						parent = parent.ParentNode;
						parent.RemoveChild(testNode);
						disposeNode = true;
					}
				}

				if (!disposeNode)
					parent = parent.ParentNode;
			}
			else
			{
				XmlNode end;
				if (DomHelper.n(_endPosition.Node))
				{
					string testText = _endPosition.Node.Value;
					int testOffset = _endPosition.Offset;
					end = _endPosition.Node;
					if (testOffset < testText.Length)
						_endPosition.Node.Value = testText.Substring(testOffset, testText.Length - testOffset);
					else
						end = DomHelper.u(end, parent, false);
				}
				else
				{
					end = _endPosition.RightNode;
					if (end == _endPosition.LeftNode.ParentNode && end != parent)
						end = DomHelper.u(end, parent, false);
				}

				if (end.ParentNode != parent && end != parent)
				{
					IList<XmlNode> endParents = new List<XmlNode>();
					XmlNode curParent = end.PreviousSibling ?? end.ParentNode;

					// Check if the end node is at a lower level.
					while (curParent.ParentNode != parent)
					{
						if (curParent == end.PreviousSibling)
							endParents.Add(curParent);
						end = curParent;
						curParent = end.PreviousSibling ?? end.ParentNode;
					}
					end = curParent;

					foreach (XmlNode node in endParents)
						node.ParentNode.RemoveChild(node);

					endParents.Clear();
					endParents = null;
				}

				XmlNode current;
				if (DomHelper.n(_startPosition.Node))
				{
					XmlNode startText = _startPosition.Node;
					current = DomHelper.u(startText, parent, false);
					if (_startPosition.Offset > 0)
						startText.Value = startText.Value.Substring(0, _startPosition.Offset);
					else
						startText.ParentNode.RemoveChild(startText);
				}
				else
				{
					current = _startPosition.RightNode;
					if (current == _startPosition.LeftNode.ParentNode && current != parent)
						current = DomHelper.u(current, parent, false);
				}

				// Node removal
				while (current != end)
				{
					XmlNode next = DomHelper.u(current, end, false);
					current.ParentNode.RemoveChild(current);
					current = next;
				}

				if (end != parent)
					lastToRight = end;
			}

			XmlNode[] insertedNodes;
			if (nodeToInsert.NodeType == XmlNodeType.DocumentFragment)
				insertedNodes = DomHelper.ad(nodeToInsert);
			else
				insertedNodes = new XmlNode[] { nodeToInsert };

			// Paste the node.
			if (lastToRight != null)
				parent.InsertBefore(nodeToInsert, lastToRight);
			else
				parent.AppendChild(nodeToInsert);
			_editor.DocumentProcessorInstance.NormalizeNode(parent);

			// Find the first and last inserted nodes to move the pointers.
			XmlNode start = null;
			XmlNode end2 = null;
			bool isFirstIter = true;
			foreach (XmlNode xmlNode in insertedNodes)
			{
				if (xmlNode != null && DomHelper.ap(xmlNode))
				{
					if (isFirstIter)
					{
						start = xmlNode;
						isFirstIter = false;
					}
					end2 = xmlNode;
				}
			}

			NodeWalker startWalker = null;
			NodeWalker endWalker = null;
			if (start != null)
				startWalker = new NodeWalker(start, true);
			else
				startWalker = new NodeWalker((lastToRight != null) ? lastToRight : parent, NodeWalker.Direction.Backward);
			if (end2 != null)
				endWalker = new NodeWalker(end2, false);
			else
				endWalker = new NodeWalker((lastToRight != null) ? lastToRight : parent, NodeWalker.Direction.Forward);

			startWalker.MoveTextPointer(_startPosition, true);
			if (end2 != null)
				endWalker.MoveTextPointer(_endPosition, true);
			else
				_endPosition.MoveTo(_startPosition);

			// Update the borders.
			MergeTextNodes(startWalker.CurrentNode, endWalker.CurrentNode);
			committed = true;
		}
		finally
		{
			if (undoable && !isInTransaction)
			{
				if (committed)
					_editor.CommitTransaction();
				else
					_editor.RollbackTransaction();
			}
		}
		return committed;
	}

	/// <summary>
	/// Fix the snippet.
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	private string GetPlainText(string text)
	{
		return _plainTextPasteConverter.ConvertText(text);
	}

	#endregion

	#region Formatting.

	/// <summary>
	/// Retrieves the value of the specified CSS property over the range.
	/// </summary>
	public string GetStyleValue(string name)
	{
		return GetStyleValueOfType(name, C1StyleType.Any);
	}

	/// <summary>
	/// Retrieves the value of the specified CSS property over the range.
	/// </summary>
	public string GetStyleValueOfType(string name, C1StyleType styleType)
	{
		StyleValueReader reader = new StyleValueReader(name, styleType, _editor.DocumentProcessorInstance);

		if (CheckStyle(reader))
			return reader.Value ?? "";

		return "";
	}

	public void ApplyStyle(string styleTag, IDictionary<string, string> attributes, C1StyleType styleType)
	{
		if (!IsValid)
			return;

		if (IsHorizontalRule() || IsLineBreak())
			return;

		if (styleType == C1StyleType.Any)
			styleType = GetAppropriateHtmlFormattingTag(styleTag, attributes);

		bool isCharacterStyle = styleType == C1StyleType.Character;
		bool isInlineStyle = (styleType & C1StyleType.Character) != 0;
		bool hasInlineStyles = attributes != null && attributes.ContainsKey("style");
		IDocumentEditor styleApplier = new StyleApplier(_editor, styleType, hasInlineStyles & isInlineStyle, true);

		if (isInlineStyle && IsCollapsed)
		{
			// Extend the range to the bounds of the word under the caret.
			Start.TryMoveUnit(MoveUnit.StartOfWord, false);
			End.TryMoveUnit(MoveUnit.EndOfWord, true);
		}

		ExpandToWord();

		// Collects text nodes.
		List<XmlNode> nodes = GetAffectedXmlNodes(Start.Node, End.Node);

		bool isInTransaction = _editor.HasOpenTransaction();
		if (!isInTransaction)
			_editor.BeginTransaction(LocalizedStrings.TransactionApplyStyle);
		try
		{
			if (attributes != null && attributes.Count > 0 && !String.IsNullOrEmpty(styleTag))
			{
				bool applied = false;

				// If there is only one collected node and it is contained
				// within the specified tag, set the attributes of that tag.
				if (nodes.Count == 1)
				{
					XmlNode singleNode = DomHelper.ar(nodes[0], new List<string>(new string[] { styleTag }));

					if (singleNode != null && AreContainStyleAttributes(attributes, new List<XmlNode>(new XmlNode[] { singleNode })))
					{
						ApplyAttributesToNode(singleNode, attributes, styleApplier);
						applied = true;
					}
				}

				if (!applied)
				{
					// Set the attributes on the descendants of the collected nodes.
					List<XmlNode> descendants = DomHelper.aq(nodes, new List<string>(new string[] { styleTag }));
					for (int i = 0; i < descendants.Count; i++)
					{
						if (AreContainStyleAttributes(attributes, new List<XmlNode>(new XmlNode[] { descendants[i] })))
							ApplyAttributesToNode(descendants[i], attributes, styleApplier);
					}

					// Otherwise look below the common ancestor of the collected nodes.
					if (descendants.Count == 0)
					{
						XmlNode commonAncestor = DomHelper.aa(nodes[0], nodes[nodes.Count - 1]);
						nodes.Clear();
						nodes.Add(commonAncestor);

						descendants = DomHelper.aq(nodes, new List<string>(new string[] { styleTag }));
						for (int i = 0; i < descendants.Count; i++)
						{
							if (AreContainStyleAttributes(attributes, new List<XmlNode>(new XmlNode[] { descendants[i] })))
							{
								C1TextRange testRange = _editor.CreateRange(descendants[i]);
								if (testRange.End.IsGreaterOrEqual(Start) && testRange.Start.IsLessOrEqual(End))
									ApplyAttributesToNode(descendants[i], attributes, styleApplier);
							}
						}
					}
				}
			}
			else if (attributes != null && attributes.Count > 0)
			{
				if (isInlineStyle || attributes.ContainsKey("style"))
				{
					if (!HasStyleAttributes(attributes))
					{
						RemoveStyles(attributes);
						ProcessRange<IDictionary<string, string>>(attributes, !isInlineStyle, styleApplier, new ProcessAdjacentNodesDelegate<IDictionary<string, string>>(ApplyAttributesToNodes));
					}
				}
				else
				{
					nodes = DomHelper.@as(nodes);
					for (int i = 0; i < nodes.Count; i++)
					{
						XmlNode ancestor = GetClosestAncestor(nodes[i], styleType);

						if (styleType == C1StyleType.Paragraph)
						{
							// List items and cells get an inner paragraph to carry the attributes.
							if (ancestor.Name == "li" || ancestor.Name == "td")
							{
								XmlNode paragraph = ancestor.OwnerDocument.CreateElement("p", ancestor.NamespaceURI);
								for (int j = ancestor.ChildNodes.Count - 1; j >= 0; j--)
									paragraph.PrependChild(ancestor.ChildNodes[j]);
								ancestor.AppendChild(paragraph);
								ancestor = paragraph;
							}
						}

						foreach (KeyValuePair<string, string> attribute in attributes)
							SetAttribute(ancestor as XmlElement, attribute.Key, attribute.Value);

						string ancestorName = ancestor.Name.ToLowerInvariant();
						if (ancestorName == "h1" || ancestorName == "h2" || ancestorName == "h3" || ancestorName == "h4" || ancestorName == "h5" || ancestorName == "h6" || ancestorName == "pre")
							DomHelper.ag(ancestor, "p", true);
					}
				}
			}
			else if (!String.IsNullOrEmpty(styleTag))
			{
				if (_editor.au(styleTag))
				{
					if (!isCharacterStyle)
						nodes = DomHelper.@as(nodes);

					List<string> styleNames = _editor.av();
					List<string> styleNames2 = _editor.aw();
					for (int i = 0; i < nodes.Count; i++)
					{
						XmlNode testNode = DomHelper.ar(nodes[i], styleNames);
						if (testNode != null)
						{
							if (testNode.Attributes["class"] != null)
								testNode.Attributes.RemoveNamedItem("class");
							if (testNode.Attributes["style"] != null)
								testNode.Attributes.RemoveNamedItem("style");

							C1TextRange testRange = _editor.CreateRange(testNode);
							if (!testRange.IsTagApplied(styleTag))
								testRange.InsertElement(styleTag, null, null);
						}
						else
						{
							testNode = DomHelper.ar(nodes[i], styleNames2);
							if (testNode != null && IsTextOrInFormattingHtmlElement(nodes[i]))
							{
								XmlNode firstParent = nodes[i];
								XmlNode nextParent;

								while (IsTextOrInFormattingHtmlElement(firstParent))
								{
									nextParent = DomHelper.w(firstParent, testNode, false);
									if (!IsTextOrInFormattingHtmlElement(nextParent))
										break;
									firstParent = nextParent;
								}
								XmlElement newSpan = firstParent.OwnerDocument.CreateElement(styleTag, firstParent.OwnerDocument.DocumentElement.NamespaceURI);
								firstParent.ParentNode.InsertBefore(newSpan, firstParent);
								while (IsTextOrInFormattingHtmlElement(firstParent))
								{
									XmlNode move = firstParent;
									firstParent = firstParent.NextSibling;
									newSpan.AppendChild(move);
								}
							}
						}
					}
				}
				else
				{
					RemoveStyleTag(styleTag, styleApplier);
					ApplyStyleTag(styleTag, null, styleApplier);
				}
			}

			if (!isInTransaction)
				_editor.CommitTransaction();
		}
		catch
		{
			if (!isInTransaction)
				_editor.RollbackTransaction();
		}
	}

	public void ResetFormatting()
	{
		if (!IsValid)
			return;

		if (IsHorizontalRule() || IsLineBreak())
			return;

		bool isInTransaction = _editor.HasOpenTransaction();
		try
		{
			if (!isInTransaction)
				_editor.BeginTransaction(LocalizedStrings.TransactionRemoveFormatting);

			ExpandToWord();

			bool isSelectionBoundsExpandNeeded = false;

			XmlNode parent1 = GetParentByStyleType(Start.Node);
			XmlNode parent2 = GetParentByStyleType(End.Node);
			if (parent1 != parent2)
				isSelectionBoundsExpandNeeded = true;
			else
			{
				EditorSelectionRange testRange = Clone();
				XmlNode parent = GetParentByStyleType(CommonAncestor);
				testRange.SelectNode(parent);
				if (Start.IsSamePosition(testRange.Start) && End.IsSamePosition(testRange.End))
					isSelectionBoundsExpandNeeded = true;
			}

			StyleApplier styleApplier = new StyleApplier(_editor, C1StyleType.Any, false, false);
			foreach (string tag in ComHelper.ces)
				RemoveStyleTag(tag, styleApplier);

			IDictionary<string, string> attributes1 = new Dictionary<string, string>();
			attributes1.Add("class", null);
			IDictionary<string, string> attributes2 = new Dictionary<string, string>();
			attributes2.Add("style", null);

			RemoveStyleAttributes(attributes1, styleApplier);
			RemoveStyleAttributes(attributes2, styleApplier);
			if (!styleApplier.HasChanges)
				isSelectionBoundsExpandNeeded = true;

			if (isSelectionBoundsExpandNeeded)
			{
				RemoveStyleCore<IDictionary<string, string>>(attributes1, true, styleApplier);
				RemoveStyleCore<IDictionary<string, string>>(attributes2, true, styleApplier);

				bool isWholeBlock = CommonAncestor != null && _editor.aq(CommonAncestor.Name);
				if (!isWholeBlock && CommonAncestor != null)
				{
					if (DomHelper.n(CommonAncestor) || _editor.ax(CommonAncestor.Name) || _editor.au(CommonAncestor.Name) || string.Equals(CommonAncestor.Name, "li", StringComparison.OrdinalIgnoreCase))
					{
						try
						{
							// Compare the selected text with the text of its paragraph.
							string endValue = Text ?? string.Empty;
							XmlNode paragraph = CommonAncestor;

							while (paragraph != null && (DomHelper.n(paragraph) || _editor.ax(paragraph.Name)))
								paragraph = paragraph.ParentNode;

							EditorSelectionRange rangeToFormat = new EditorSelectionRange(_editor);
							rangeToFormat.SelectNode(paragraph);
							string startValue = rangeToFormat.Text ?? string.Empty;

							isWholeBlock = string.Equals(endValue.Trim(), startValue.Trim());
						}
						catch
						{
						}
					}
				}

				if (isWholeBlock)
				{
					RemoveTag("blockquote");
					RemoveTag("ol");
					RemoveTag("ul");
				}

				// Finally, turn the blocks into paragraphs.
				ApplyTag("p");
			}

			if (!isInTransaction)
				_editor.CommitTransaction();
		}
		catch
		{
			if (!isInTransaction)
				_editor.RollbackTransaction();
			throw;
		}
	}

	public void ChangeCase(CaseMode caseMode)
	{
		ChangeCaseCore(caseMode, System.Windows.Forms.Application.CurrentCulture);
	}

	public void ChangeCaseCore(CaseMode caseMode, CultureInfo cultureInfo)
	{
		XmlNode currentNode = Start.Node;
		XmlNode lastNode = End.Node;
		int startOffset = Start.Offset;
		int endOffset = Int32.MaxValue;

		while (currentNode != null)
		{
			bool isToUpper = true;
			if (currentNode == lastNode)
				endOffset = End.Offset;

			if (!String.IsNullOrEmpty(currentNode.Value))
			{
				string testValue = currentNode.Value;
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < testValue.Length; i++)
					sb.Append(i < startOffset || i >= endOffset
						? testValue[i] : CharacterToCase(testValue[i], caseMode, ref isToUpper, cultureInfo));

				currentNode.Value = sb.ToString();
			}

			if (currentNode == lastNode)
				break;

			currentNode = DomHelper.u(currentNode, lastNode, true);
			startOffset = -1;
		}
	}

	internal bool IsStyleApplied(string styleTag, string className)
	{
		if (IsHorizontalRule() || IsLineBreak())
			return false;

		if (IsValid)
		{
			EditorSelectionRange textRange = Clone();
			IDictionary<string, string> attributes = new Dictionary<string, string>();
			attributes.Add("class", className);
			textRange.ExpandToWord();

			// Collects text nodes.
			List<XmlNode> nodes = GetAffectedXmlNodes(textRange.Start.Node, textRange.End.Node);

			if (!String.IsNullOrEmpty(className) && !String.IsNullOrEmpty(styleTag))
			{
				if (nodes.Count == 1)
				{
					XmlNode parentNode = DomHelper.ar(nodes[0], new List<string>(new string[] { styleTag }));

					if (parentNode != null && textRange.AreContainStyleAttributes(attributes, new List<XmlNode>(new XmlNode[] { parentNode })))
						return true;
				}
				List<XmlNode> descendants = DomHelper.aq(nodes, new List<string>(new string[] { styleTag }));
				if (textRange.AreContainStyleAttributes(attributes, descendants))
					return true;

				if (descendants.Count == 0)
				{
					XmlNode commonParent = DomHelper.aa(nodes[0], nodes[nodes.Count - 1]);
					nodes.Clear();
					nodes.Add(commonParent);

					nodes = DomHelper.aq(nodes, new List<string>(new string[] { styleTag }));

					return textRange.AreContainStyleAttributes(attributes, nodes);
				}
			}
			else
			{
				if (!String.IsNullOrEmpty(className))
				{
					if (IsCollapsed)
						return !textRange.HasStyleAttributes(attributes);
					return textRange.AreContainStyleAttributes(attributes, DomHelper.@as(nodes));
				}
				if (!String.IsNullOrEmpty(styleTag) && _editor.au(styleTag))
				{
					List<string> styleNames = _editor.av();
					List<string> styleNames2 = _editor.aw();
					for (int i = 0; i < nodes.Count; i++)
					{
						XmlNode testNode = DomHelper.ar(nodes[i], styleNames);
						if (testNode != null)
						{
							textRange.SelectNode(testNode);
							if (!textRange.HasStyleTag(styleTag) || testNode.Attributes["class"] != null)
								return true;
						}
						else
						{
							testNode = DomHelper.ar(nodes[i], styleNames2);
							return (testNode != null);
						}
					}
				}
			}
		}
		return false;
	}

	private bool IsTextOrInFormattingHtmlElement(XmlNode node)
	{
		if (node == null)
			return false;

		return (DomHelper.n(node) || _editor.ax(node.Name) || DomHelper.bh(node.Name));
	}

	private XmlNode GetClosestAncestor(XmlNode node, C1StyleType styleType)
	{
		if (node.NodeType != XmlNodeType.Whitespace)
			while (node.ParentNode != null)
			{
				if (_editor.DocumentProcessorInstance.HasStyleType(node.Name, (C1.Win.Xhtml.StyleType)styleType))
					return node;
				node = node.ParentNode;
			}

		return null;
	}

	private C1StyleType GetAppropriateHtmlFormattingTag(string styleTag, IDictionary<string, string> attributes)
	{
		if (!String.IsNullOrEmpty(styleTag))
			return GetElementType(styleTag);
		else
		{
			foreach (KeyValuePair<string, string> attribute in attributes)
			{
				if (attribute.Key == "style")
				{
					KeyValueSettings styles = new KeyValueSettings(attribute.Value);
					foreach (string styleName in styles.Keys)
					{
						EditorSchema.AttributeRule rule = _editor.DocumentProcessorInstance.GetAttributeRule(styleName);
						if (rule != null)
							return (C1StyleType)rule.cwc[0];
					}
				}
			}
			return C1StyleType.Any;
		}
	}

	private C1StyleType GetElementType(string elementName)
	{
		EditorSchema.TagDefinition definition = _editor.DocumentProcessorInstance.GetElementRule(elementName);
		if (definition == null)
			return C1StyleType.Any;
		else if (definition.i())
			return C1StyleType.Character;
		else if (definition.j())
			return C1StyleType.List;
		else if (definition.k())
			return C1StyleType.Table;
		else if (definition.f() || definition.h())
			return C1StyleType.Paragraph;
		else
			return C1StyleType.Any;
	}

	private static List<XmlNode> GetAffectedXmlNodes(XmlNode startNode, XmlNode endNode)
	{
		List<XmlNode> resultNodes = new List<XmlNode>();
		if (startNode == endNode)
		{
			resultNodes.Add(startNode);
			return resultNodes;
		}

		List<XmlNode> startNodeParents = new List<XmlNode>((IEnumerable<XmlNode>)DomHelper.y(startNode));
		List<XmlNode> endNodeParents = new List<XmlNode>((IEnumerable<XmlNode>)DomHelper.y(endNode));
		XmlNode lastCommonParent = null;
		for (int i = startNodeParents.Count - 1; i >= 0; i--)
		{
			// Find the first common parent of the starting and ending nodes.
			if (endNodeParents.Contains(startNodeParents[i]))
			{
				lastCommonParent = startNodeParents[i];
				XmlNode testStartChild = (i < startNodeParents.Count - 1) ? startNodeParents[i + 1] : lastCommonParent.FirstChild;
				int endIndex = endNodeParents.IndexOf(startNodeParents[i]) + 1;
				XmlNode testEndChild = (endIndex < endNodeParents.Count) ? endNodeParents[endIndex] : lastCommonParent.LastChild;

				bool inRange = false;
				for (int j = 0; j < lastCommonParent.ChildNodes.Count; j++)
				{
					if (lastCommonParent.ChildNodes[j] == testStartChild)
						inRange = true;
					if (inRange)
						resultNodes.Add(lastCommonParent.ChildNodes[j]);
					if (lastCommonParent.ChildNodes[j] == testEndChild)
						break;
				}
				break;
			}
		}

		return resultNodes;
	}

	private XmlNode GetParentByStyleType(XmlNode node)
	{
		XmlNode parent = node;
		while (DomHelper.n(parent) || _editor.ax(parent.Name) && parent.ParentNode != null)
			parent = parent.ParentNode;

		return parent;
	}

	private char CharacterToCase(char testChar, CaseMode caseMode, ref bool isToUpper, CultureInfo cultureInfo)
	{
		switch (caseMode)
		{
			case CaseMode.b:
				return char.ToLower(testChar, cultureInfo);
			case CaseMode.c:
				return char.ToUpper(testChar, cultureInfo);
			case CaseMode.a:
				{
					char result = isToUpper ? char.ToUpper(testChar, cultureInfo) : char.ToLower(testChar, cultureInfo);
					if (result == '.' || result == '!' || result == '?')
						isToUpper = true;
					else if (char.IsLetterOrDigit(result))
						isToUpper = false;
					return result;
				}
			case CaseMode.d:
				{
					char result = isToUpper ? char.ToUpper(testChar, cultureInfo) : char.ToLower(testChar, cultureInfo);
					isToUpper = Char.IsWhiteSpace(result);
					return result;
				}
			case CaseMode.e:
				if (!char.IsLower(testChar))
					return char.ToLower(testChar, cultureInfo);
				else
					return char.ToUpper(testChar, cultureInfo);
		}
		return testChar;
	}

	private bool AreContainStyleAttributes(IDictionary<string, string> attributes, List<XmlNode> nodes)
	{
		EditorSelectionRange range = Clone();
		for (int i = 0; i < nodes.Count; i++)
		{
			range.SelectNode(nodes[i]);
			if (!range.HasStyleAttributes(attributes))
				return true;
		}
		return false;
	}

	internal bool IsHorizontalRule()
	{
		return Start.RightNode != null &&
			Start.RightNode == End.LeftNode &&
			String.Compare(Start.RightNode.Name, "hr", true) == 0;
	}

	internal bool IsLineBreak()
	{
		return Start.RightNode != null &&
			Start.RightNode == End.LeftNode &&
			String.Compare(Start.RightNode.Name, "br", true) == 0;
	}

	#endregion

	#region Nested types.

	internal class StyleApplier : IDocumentEditor
	{
		private NormeRel _editor;
		private readonly bool _isInline;
		private readonly bool _spanStylesOnly;
		private List<XmlNode> _inlineNodes;
		private C1StyleType _styleType;
		private bool _hasChanges;
		private bool _keepAttributedElements;

		public StyleApplier(NormeRel editor, C1StyleType styleType, bool spanStylesOnly, bool keepAttributedElements)
		{
			_inlineNodes = new List<XmlNode>();
			_hasChanges = false;
			_editor = editor;
			_styleType = styleType;
			_isInline = (styleType & C1StyleType.Character) != 0;
			_spanStylesOnly = spanStylesOnly;
			_keepAttributedElements = keepAttributedElements;
		}

		public bool HasChanges
		{
			get { return _hasChanges; }
		}

		public void Initialize()
		{
			_inlineNodes = new List<XmlNode>();
		}

		public void ApplyEdit(XmlNode node, ref EditContext context)
		{
			if (_styleType == C1StyleType.Any)
				return;

			if (node.NodeType == XmlNodeType.Element && context == EditContext.d || context == EditContext.h)
			{
				if (!IsApplicable(node))
					context = EditContext.c;
			}
			else if (node.NodeType == XmlNodeType.Text && context == EditContext.a)
			{
				if (!_isInline)
					context = EditContext.b;
			}
			else if (context == EditContext.g && _keepAttributedElements && DomHelper.j(node))
				context = EditContext.b;
		}

		public void TryCommit(ref bool normalize)
		{
		}

		public void InsertEdit(XmlNode node, EditContext context)
		{
			if (context == EditContext.d || context == EditContext.e || context == EditContext.f || context == EditContext.a)
			{
				EditorSchema.TagDefinition definition = _editor.DocumentProcessorInstance.GetElementRule(node.Name);
				if (definition != null && definition.i())
					_inlineNodes.Add(node);
			}
			_hasChanges = true;
		}

		public void Reset()
		{
			if (_isInline)
				DomHelper.bb(_inlineNodes, true);
		}

		private bool IsApplicable(XmlNode node)
		{
			EditorSchema.TagDefinition definition = _editor.DocumentProcessorInstance.GetElementRule(node.Name);
			if (definition == null)
				return false;
			if (_spanStylesOnly && definition.i() && node.Name != "span")
				return false;

			return definition.f() && (_styleType & C1StyleType.Paragraph) != 0
				|| definition.i() && (_styleType & C1StyleType.Character) != 0
				|| definition.j() && (_styleType & C1StyleType.List) != 0
				|| definition.k() && (_styleType & C1StyleType.Table) != 0;
		}
	}

	internal class StyleValueReader : IHtmlFilter
	{
		private string _styleName;
		private string _value;
		private C1StyleType _styleType;
		private XhtmlProcessor _processor;

		public string Value
		{
			get { return _value; }
		}

		public StyleValueReader(string styleName, C1StyleType styleType, XhtmlProcessor processor)
		{
			_value = null;
			_styleName = styleName;
			_styleType = styleType;
			_processor = processor;
		}

		public void Prepare()
		{
		}

		public bool Accepts(XmlNode node)
		{
			if (!(node is XmlElement))
				return false;
			if (!_processor.HasStyleType(node.Name, (C1.Win.Xhtml.StyleType)_styleType))
				return false;

			KeyValueSettings styles = new KeyValueSettings((node as XmlElement).GetAttribute("style"));
			if (styles.ContainsKey(_styleName))
			{
				string value = styles.GetValue(_styleName);
				if (_value == null)
				{
					_value = value;
					return true;
				}
				return string.Compare(_value, value, true) == 0;
			}
			return false;
		}

		public void SetEnabled(bool enabled)
		{
		}
	}

	internal class NodeCollector : IHtmlFilter
	{
		private List<XmlNode> _nodes;
		private List<string> _names;

		public NodeCollector(ElementGroup group)
		{
			_names = new List<string>((IEnumerable<string>)ComHelper.bnq.a(group).Split(new char[] { '|' }));
			_nodes = new List<XmlNode>();
		}

		public XmlNode FirstNode
		{
			get
			{
				if (_nodes.Count <= 0)
					return null;
				return _nodes[0];
			}
		}

		public void Prepare()
		{
		}

		public bool Accepts(XmlNode node)
		{
			if (_names.Contains(node.Name))
				_nodes.Add(node);
			return false;
		}

		public void SetEnabled(bool enabled)
		{
		}
	}

	internal class StyleNodeCollector : IHtmlFilter
	{
		private List<XmlNode> _nodes;
		private C1StyleType _styleType;
		private XhtmlProcessor _processor;

		public StyleNodeCollector(C1StyleType styleType, XhtmlProcessor processor)
		{
			_styleType = styleType;
			_processor = processor;
			_nodes = new List<XmlNode>();
		}

		public List<XmlNode> Nodes
		{
			get { return _nodes; }
		}

		public void Prepare()
		{
		}

		public bool Accepts(XmlNode node)
		{
			if (_processor.HasStyleType(node.Name, (C1.Win.Xhtml.StyleType)_styleType))
			{
				int count = _nodes.Count;
				if (count == 0 || !DomHelper.a(node, _nodes[count - 1]) && !DomHelper.a(_nodes[count - 1], node))
					_nodes.Add(node);
			}
			return false;
		}

		public void SetEnabled(bool enabled)
		{
		}
	}

	internal class StyleFlagChecker : IHtmlFilter
	{
		private string _styleName;
		private bool _found;

		public StyleFlagChecker(string styleName)
		{
			_styleName = styleName;
		}

		public bool Found
		{
			get { return _found; }
		}

		void IHtmlFilter.Prepare()
		{
		}

		bool IHtmlFilter.Accepts(XmlNode node)
		{
			if (node is XmlElement && new KeyValueSettings((node as XmlElement).GetAttribute("style")).ContainsKey(_styleName))
				_found = true;
			return false;
		}

		void IHtmlFilter.SetEnabled(bool enabled)
		{
		}
	}

	internal class SingleNodeFinder : IDocumentEditor
	{
		private List<XmlNode> _nodes;
		private XmlNode _singleNode;

		public XmlNode SingleNode
		{
			get { return _singleNode; }
		}

		void IDocumentEditor.Initialize()
		{
			_nodes = new List<XmlNode>();
			_singleNode = null;
		}

		void IDocumentEditor.ApplyEdit(XmlNode node, ref EditContext context)
		{
		}

		void IDocumentEditor.InsertEdit(XmlNode node, EditContext context)
		{
			_nodes.Add(node);
		}

		void IDocumentEditor.TryCommit(ref bool normalize)
		{
		}

		void IDocumentEditor.Reset()
		{
			if (_nodes.Count == 1)
			{
				_singleNode = _nodes[0];
				while (_singleNode.ChildNodes.Count == 1)
					_singleNode = _singleNode.FirstChild;
			}
			DomHelper.bb(_nodes, false);
		}
	}

	internal class ToggleBehaviour : IDocumentEditor
	{
		private bool _apply;

		public ToggleBehaviour(bool apply)
		{
			_apply = apply;
		}

		void IDocumentEditor.Initialize()
		{
		}

		void IDocumentEditor.ApplyEdit(XmlNode node, ref EditContext context)
		{
		}

		void IDocumentEditor.InsertEdit(XmlNode node, EditContext context)
		{
		}

		void IDocumentEditor.TryCommit(ref bool normalize)
		{
			normalize = !_apply;
		}

		void IDocumentEditor.Reset()
		{
		}
	}

	internal class DefaultKindBehaviour : IDocumentEditor
	{
		void IDocumentEditor.Initialize()
		{
		}

		void IDocumentEditor.ApplyEdit(XmlNode node, ref EditContext context)
		{
			if (context == EditContext.a)
				context = EditContext.f;
		}

		void IDocumentEditor.InsertEdit(XmlNode node, EditContext context)
		{
		}

		void IDocumentEditor.TryCommit(ref bool normalize)
		{
		}

		void IDocumentEditor.Reset()
		{
		}
	}

	internal class BlockquoteCollector : IDocumentEditor
	{
		private XmlNamespaceManager _namespaceManager;
		private List<XmlNode> _blockquotes = new List<XmlNode>();

		public List<XmlNode> Nodes
		{
			get { return _blockquotes; }
		}

		private void EnsureNamespaceManager(XmlNode node)
		{
			if (_namespaceManager == null && node != null)
			{
				_namespaceManager = new XmlNamespaceManager(node.OwnerDocument.NameTable);
				_namespaceManager.AddNamespace("xhtml", node.OwnerDocument.DocumentElement.NamespaceURI);
			}
		}

		void IDocumentEditor.Initialize()
		{
		}

		void IDocumentEditor.ApplyEdit(XmlNode node, ref EditContext context)
		{
			if (node != null && context == EditContext.g)
			{
				EnsureNamespaceManager(node);
				if (string.Equals(node.Name, "blockquote", StringComparison.OrdinalIgnoreCase) && !string.Equals(node.ParentNode.Name, "blockquote", StringComparison.OrdinalIgnoreCase))
					_blockquotes.Add(node);
				context = EditContext.b;
			}
		}

		void IDocumentEditor.InsertEdit(XmlNode node, EditContext context)
		{
		}

		void IDocumentEditor.TryCommit(ref bool normalize)
		{
		}

		void IDocumentEditor.Reset()
		{
			// Only the outermost collected blockquotes are unwrapped.
			List<XmlNode> nested = new List<XmlNode>();
			for (int i = 0; i < Nodes.Count; i++)
			{
				for (int j = i + 1; j < Nodes.Count; j++)
				{
					if (DomHelper.a(Nodes[i], Nodes[j]))
						nested.Add(Nodes[j]);
					else if (DomHelper.a(Nodes[j], Nodes[i]))
						nested.Add(Nodes[i]);
				}
			}
			foreach (XmlNode node in Nodes)
			{
				if (!nested.Contains(node))
					DomHelper.ak(node, false);
			}
		}
	}

	private delegate void ProcessAdjacentNodesDelegate<T>(XmlNode firstNode, XmlNode lastNode, T style, IDocumentEditor behaviour) where T : class;

	private delegate bool StyleCheckingConditionDelegate<T>(XmlNode node, T style) where T : class;

	#endregion
}
