/// <summary>
/// Works out the formatting shared by one node, or by every segment of a text range, for color,
/// background, font, alignment and decoration. For a range, it collects the nodes each segment
/// touches and fetches the design browser's current style for each one through its id attribute. It
/// seeds the values from the first style and blanks any value that a later style disagrees with.
/// Class names are narrowed the same way, to those present on every collected element. Parent
/// builds a resolver for the parent node on first access and caches it.
/// </summary>
internal class InlineStyleResolver
{
	// Fields
	private C1.Win.NormeRel.NormeRel editor;
	private System.Xml.XmlNode node;
	private InlineStyleResolver parent;
	private string color;
	private string backgroundColor;
	private string fontFamily;
	private string fontSize;
	private string fontWeight;
	private string fontStyle;
	private string textAlign;
	private string textDecoration;
	/// <summary>
	/// Set when an a or ins element supplies an underline that no outer style has, so
	/// TextDecoration can hide an underline that comes only from that element.
	/// </summary>
	private bool underlinedByElement;
	/// <summary>
	/// Same as underlinedByElement, but for del and line-through.
	/// </summary>
	private bool struckByElement;
	private System.Collections.Generic.List<string> classNames;
	/// <summary>
	/// False until the first element's class names are copied in. After that, elements only remove
	/// names, never add them.
	/// </summary>
	private bool classNamesSeeded;

	// Methods
	private InlineStyleResolver(C1.Win.NormeRel.NormeRel editor)
	{
		this.editor = editor;
		this.parent = null;
		this.color = string.Empty;
		this.backgroundColor = string.Empty;
		this.fontFamily = string.Empty;
		this.fontSize = string.Empty;
		this.fontWeight = string.Empty;
		this.fontStyle = string.Empty;
		this.textAlign = string.Empty;
		this.textDecoration = string.Empty;
		this.classNames = new System.Collections.Generic.List<string>();
	}

	internal InlineStyleResolver(C1.Win.NormeRel.NormeRel editor, C1.Win.NormeRel.C1TextRange range) : this(editor)
	{
		this.node = range.Node;
		// Climbs to parent nodes while DomHelper.n returns true for the current node.
		while (DomHelper.n(this.node))
		{
			this.node = this.node.ParentNode;
		}
		System.Collections.Generic.List<System.Xml.XmlNode> nodes = this.CollectNodes(range);
		System.Collections.Generic.List<C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle> styles = new System.Collections.Generic.List<C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle>();
		foreach (System.Xml.XmlNode current in nodes)
		{
			this.AddStyleOf(current, styles);
		}
		this.MergeStyles(styles);
		foreach (C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle style in styles)
		{
			ComHelper.ac(style);
		}
		foreach (System.Xml.XmlNode current in nodes)
		{
			// Runs over the same nodes as the style pass. The first element seeds the list and
			// each later one removes names it lacks, which leaves the intersection.
			this.IntersectClassNames(current, this.classNames);
		}
	}

	/// <summary>
	/// Reads one node's style directly, with no merging. A non-element node, or one whose id is
	/// missing or unknown to the browser, leaves every value empty.
	/// </summary>
	internal InlineStyleResolver(C1.Win.NormeRel.NormeRel editor, System.Xml.XmlNode node) : this(editor)
	{
		this.node = node;
		C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle style = this.GetCurrentStyle(this.node);
		if (style != null)
		{
			this.ReadStyle(style);
			ComHelper.ac(style);
		}
		this.IntersectClassNames(this.node, this.classNames);
	}

	// Properties
	public System.Collections.Generic.List<string> ClassNames { get { return this.classNames; } }

	/// <summary>
	/// Created lazily and cached, and null at the document root.
	/// </summary>
	public InlineStyleResolver Parent { get { if ((this.parent == null) && (this.node.ParentNode != null)) { this.parent = new InlineStyleResolver(this.editor, this.node.ParentNode); } return this.parent; } }

	public System.Xml.XmlNode Node { get { return this.node; } }

	public string Color { get { return this.color; } }

	public string BackgroundColor { get { return this.backgroundColor; } }

	public string FontFamily { get { return this.fontFamily; } }

	public string FontSize { get { return this.fontSize; } }

	public string FontWeight { get { return this.fontWeight; } }

	public string FontStyle { get { return this.fontStyle; } }

	public string TextAlign { get { return this.textAlign; } }

	/// <summary>
	/// Returns empty when the only decoration comes from the element itself. For example, a link in
	/// plain text whose computed decoration is underline reports nothing. A link inside an
	/// underlined span still reports underline, because the outer style already has it.
	/// </summary>
	public string TextDecoration { get { if ((this.underlinedByElement && string.Equals(this.textDecoration, "underline", System.StringComparison.OrdinalIgnoreCase)) || (this.struckByElement && string.Equals(this.textDecoration, "line-through", System.StringComparison.OrdinalIgnoreCase))) { return string.Empty; } return this.textDecoration; } }

	/// <summary>
	/// For each segment, takes the common ancestor if DomHelper.n accepts it. Otherwise it walks
	/// from the start node toward the end node with DomHelper.u and adds every node that
	/// DomHelper.n accepts, from start through end.
	/// </summary>
	private System.Collections.Generic.List<System.Xml.XmlNode> CollectNodes(C1.Win.NormeRel.C1TextRange range)
	{
		System.Collections.Generic.List<System.Xml.XmlNode> nodes = new System.Collections.Generic.List<System.Xml.XmlNode>();
		for (int index = 0; index < range.SegmentCount; index++)
		{
			System.Xml.XmlNode ancestor = range[index].CommonAncestor;
			if (DomHelper.n(ancestor))
			{
				nodes.Add(ancestor);
			}
			else
			{
				System.Xml.XmlNode current = range[index].Start.Node;
				if (DomHelper.n(current))
				{
					nodes.Add(current);
				}
				System.Xml.XmlNode end = range[index].End.Node;
				while ((current != null) && ((object)current != (object)end))
				{
					current = DomHelper.u(current, end, true);
					if (DomHelper.n(current))
					{
						nodes.Add(current);
					}
				}
			}
		}
		return nodes;
	}

	private bool IsUnderliningElement(System.Xml.XmlNode node)
	{
		return (node != null) && ((string.Equals(node.Name, "a", System.StringComparison.OrdinalIgnoreCase)) || (string.Equals(node.Name, "ins", System.StringComparison.OrdinalIgnoreCase)));
	}

	private bool IsStrikingElement(System.Xml.XmlNode node)
	{
		return (node != null) && (string.Equals(node.Name, "del", System.StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>
	/// Each flag is set at most once and never cleared. It climbs past nested a/ins, or nested del,
	/// elements to the first other ancestor, and sets the flag unless that ancestor's computed
	/// decoration already matches.
	/// </summary>
	private void CheckElementDecoration(System.Xml.XmlNode node)
	{
		if (!this.underlinedByElement && this.IsUnderliningElement(node))
		{
			while (this.IsUnderliningElement(node))
			{
				node = node.ParentNode;
			}
			C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle outerStyle = this.GetCurrentStyle(node);
			// A null style, such as an ancestor without a usable id, counts as undecorated, so the
			// flag is set.
			this.underlinedByElement = (outerStyle == null) || (!(string.Equals(outerStyle.textDecoration, "underline", System.StringComparison.OrdinalIgnoreCase)));
		}
		else
		{
			if (!this.struckByElement && this.IsStrikingElement(node))
			{
				while (this.IsStrikingElement(node))
				{
					node = node.ParentNode;
				}
				C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle outerStyle = this.GetCurrentStyle(node);
				this.struckByElement = (outerStyle == null) || (!(string.Equals(outerStyle.textDecoration, "line-through", System.StringComparison.OrdinalIgnoreCase)));
			}
		}
	}

	/// <summary>
	/// Climbs from a non-element node, such as text, to its nearest element before reading class
	/// names. If no element is found, the list is left as it is.
	/// </summary>
	private void IntersectClassNames(System.Xml.XmlNode node, System.Collections.Generic.List<string> names)
	{
		while ((node != null) && (!(node is System.Xml.XmlElement)))
		{
			node = node.ParentNode;
		}
		if (node is System.Xml.XmlElement)
		{
			System.Collections.Generic.List<string> elementNames = new System.Collections.Generic.List<string>(DomHelper.ae(node as System.Xml.XmlElement));
			if (!this.classNamesSeeded)
			{
				this.classNamesSeeded = true;
				names.AddRange(elementNames);
			}
			else
			{
				for (int index = names.Count - 1; index >= 0; index--)
				{
					if (!elementNames.Contains(names[index]))
					{
						names.RemoveAt(index);
					}
				}
			}
		}
	}

	/// <summary>
	/// Climbs past nodes that DomHelper.n accepts. The decoration check runs on that same node even
	/// when no style was found for it.
	/// </summary>
	private void AddStyleOf(System.Xml.XmlNode node, System.Collections.Generic.List<C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle> styles)
	{
		while ((node != null) && (DomHelper.n(node)))
		{
			node = node.ParentNode;
		}
		C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle style = this.GetCurrentStyle(node);
		if (style != null)
		{
			styles.Add(style);
		}
		this.CheckElementDecoration(node);
	}

	/// <summary>
	/// Maps an XML element to the live browser element through its id attribute. Returns null for
	/// non-elements, a missing or empty id, an id not found, a document that is not IHTMLDocument3,
	/// or a currentStyle that is not IHTMLCurrentStyle.
	/// </summary>
	private C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle GetCurrentStyle(System.Xml.XmlNode node)
	{
		if ((node == null) || (!(node is System.Xml.XmlElement)))
		{
			return null;
		}
		C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle style = null;
		C1.Win.NormeRel.Internal.HTML.IHTMLDocument3 document = this.editor.DesignBrowser.Document as C1.Win.NormeRel.Internal.HTML.IHTMLDocument3;
		System.Xml.XmlAttribute idAttribute = node.Attributes["id"];
		if (((idAttribute != null) && (!string.IsNullOrEmpty(idAttribute.Value))) && (document != null))
		{
			C1.Win.NormeRel.Internal.HTML.IHTMLElement element = document.getElementById(idAttribute.Value);
			if (element != null)
			{
				C1.Win.NormeRel.Internal.HTML.IHTMLElement2 element2 = element as C1.Win.NormeRel.Internal.HTML.IHTMLElement2;
				if (element2 != null)
				{
					object currentStyle = element2.currentStyle;
					if (currentStyle != null)
					{
						if (currentStyle is C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle)
						{
							style = currentStyle as C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle;
						}
						else
						{
							ComHelper.ac(currentStyle);
						}
					}
				}
				ComHelper.ac(element);
			}
		}
		return style;
	}

	/// <summary>
	/// Object-valued properties go through ToText and string ones are coalesced, so no property
	/// ever holds null.
	/// </summary>
	private void ReadStyle(C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle style)
	{
		this.color = this.ToText(style.color);
		this.backgroundColor = this.ToText(style.backgroundColor);
		this.fontFamily = style.fontFamily ?? string.Empty;
		this.fontSize = this.ToText(style.fontSize);
		this.fontWeight = this.ToText(style.fontWeight);
		this.fontStyle = style.fontStyle ?? string.Empty;
		this.textAlign = style.textAlign ?? string.Empty;
		this.textDecoration = style.textDecoration ?? string.Empty;
	}

	/// <summary>
	/// A value survives only while every style matches the first one, ignoring case. For example,
	/// fonts Arial, arial, Verdana give an empty fontFamily, while Arial, ARIAL keeps Arial. Once a
	/// value is blanked, later styles never restore it.
	/// </summary>
	private void MergeStyles(System.Collections.Generic.List<C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle> styles)
	{
		if (styles.Count <= 0)
		{
			return;
		}
		this.ReadStyle(styles[0]);
		for (int index = 1; index < styles.Count; index++)
		{
			C1.Win.NormeRel.Internal.HTML.IHTMLCurrentStyle style = styles[index];
			if ((!string.IsNullOrEmpty(this.fontFamily)) && (!(string.Equals(this.fontFamily, style.fontFamily, System.StringComparison.OrdinalIgnoreCase))))
			{
				this.fontFamily = string.Empty;
			}
			if ((!string.IsNullOrEmpty(this.fontSize)) && (!(string.Equals(this.fontSize, this.ToText(style.fontSize), System.StringComparison.OrdinalIgnoreCase))))
			{
				this.fontSize = string.Empty;
			}
			if ((!string.IsNullOrEmpty(this.fontWeight)) && (!(string.Equals(this.fontWeight, this.ToText(style.fontWeight), System.StringComparison.OrdinalIgnoreCase))))
			{
				this.fontWeight = string.Empty;
			}
			if ((!string.IsNullOrEmpty(this.fontStyle)) && (!(string.Equals(this.fontStyle, style.fontStyle, System.StringComparison.OrdinalIgnoreCase))))
			{
				this.fontStyle = string.Empty;
			}
			if ((!string.IsNullOrEmpty(this.textAlign)) && (!(string.Equals(this.textAlign, style.textAlign, System.StringComparison.OrdinalIgnoreCase))))
			{
				this.textAlign = string.Empty;
			}
			if ((!string.IsNullOrEmpty(this.textDecoration)) && (!(string.Equals(this.textDecoration, style.textDecoration, System.StringComparison.OrdinalIgnoreCase))))
			{
				this.textDecoration = string.Empty;
			}
			if ((!string.IsNullOrEmpty(this.color)) && (!(string.Equals(this.color, this.ToText(style.color), System.StringComparison.OrdinalIgnoreCase))))
			{
				this.color = string.Empty;
			}
			if ((!string.IsNullOrEmpty(this.backgroundColor)) && (!(string.Equals(this.backgroundColor, this.ToText(style.backgroundColor), System.StringComparison.OrdinalIgnoreCase))))
			{
				this.backgroundColor = string.Empty;
			}
		}
	}

	private string ToText(object value)
	{
		if (value == null)
		{
			return string.Empty;
		}
		return value.ToString();
	}
}
