using System;
using System.Xml;

/// <summary>
/// Wrapper arount Flash object in document. Used to read / modify flash object from dialogs
/// </summary>
internal class FlashObjectTag
{
	#region ** consts

	/// <summary>
	/// Format string to use in HTML comment markup for flash element
	/// </summary>
	public const string ObjectTemplate = "<!-- {0} --><object></object>";

	/// <summary>
	/// Format to find for param child elements, Flash styling purpose
	/// </summary>
	private const string param = "child::param[@name='{0}']/@value";
	
	private static class AttributeNames
	{
		public const string Width = "width";
		public const string Height = "height";
		public const string Name = "name";
		public const string Value = "value";
		public const string Type = "type";
		public const string Src = "src";
		public const string Play = "play";
		public const string Loop = "loop";
		public const string ClassId = "classid";
		public const string PluginsPage = "pluginspage";
		public const string CodeBase = "codebase";
		public const string Title = "title";
	}
	private static class ParamNames
	{
		public const string Play = "play";
		public const string Loop = "loop";
		public const string Movie = "movie";
	}
	private static class TagNames
	{
		public const string ParagraphTag = "p";
		public const string ObjectTag = "object";
		public const string ParamTag = "param";
		public const string EmbedTag = "embed";
	}

	private const string defType = "application/x-shockwave-flash";
	private const string defPage = "http://www.adobe.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash";
	private const string defClassid = "clsid:D27CDB6E-AE6D-11CF-96B8-444553540000";
	private const string defCodebase = "http://fpdownload.adobe.com/pub/shockwave/cabs/flash/swflash.cab#version=9,0,0,0";
	
	#endregion

	#region ** fields

	private XmlNode _node;
	private string _original;

	private bool _widthset;
	private bool _heightset;
	private SizeUnit _widthType;
	private int _width;
	private SizeUnit _heightType;
	private int _height;
	private string _src = string.Empty;
	private bool _play = true;
	private bool _loop;
	private string _title = string.Empty;

	#endregion

	#region ** public

	/// <summary>
	/// Gets the parsed node (object or p > object if FlashObjectTag created from comment).
	/// </summary>
	/// <value>The node.</value>
	public XmlNode Node
	{
		get { return _node; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the width is specified.
	/// </summary>
	/// <value><c>true</c> if the width is specified; otherwise, <c>false</c>.</value>
	public bool WidthSpecified
	{
		get
		{
			return _widthset;
		}
		set
		{
			_widthset = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether the height is specified.
	/// </summary>
	/// <value><c>true</c> if the height is specified; otherwise, <c>false</c>.</value>
	public bool HeightSpecified
	{
		get
		{
			return _heightset;
		}
		set
		{
			_heightset = value;
		}
	}

	/// <summary>
	/// Gets or sets the unit of the width.
	/// </summary>
	/// <value>The unit of the width.</value>
	public SizeUnit WidthUnit
	{
		get
		{
			return _widthType;
		}
		set
		{
			_widthType = value;
		}
	}

	/// <summary>
	/// Gets or sets the width.
	/// </summary>
	/// <value>The width.</value>
	public int Width
	{
		get
		{
			return _width;
		}
		set
		{
			_width = value;
		}
	}

	/// <summary>
	/// Gets or sets the unit of the height.
	/// </summary>
	/// <value>The unit of the height.</value>
	public SizeUnit HeightUnit
	{
		get
		{
			return _heightType;
		}
		set
		{
			_heightType = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the height.
	/// </summary>
	/// <value>The height.</value>
	public int Height
	{
		get
		{
			return _height;
		}
		set
		{
			_height = value;
		}
	}

	/// <summary>
	/// Gets or sets the path to the *.swf file.
	/// </summary>
	/// <value>The movie path.</value>
	public string Movie
	{
		get
		{
			return _src;
		}
		set
		{
			_src = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether [play] flash object.
	/// </summary>
	/// <value><c>true</c> if [play]; otherwise, <c>false</c>.</value>
	public bool Play
	{
		get
		{
			return _play;
		}
		set
		{
			_play = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether to [loop] playing flash object.
	/// </summary>
	/// <value><c>true</c> if [loop]; otherwise, <c>false</c>.</value>
	public bool Loop
	{
		get
		{
			return _loop;
		}
		set
		{
			_loop = value;
		}
	}

	/// <summary>
	/// Gets or sets the title.
	/// </summary>
	/// <value>The title.</value>
	public string Title
	{
		get
		{
			return _title;
		}
		set
		{
			_title = value;
		}
	}
	
	/// <summary>
	/// Parses the current element.
	/// </summary>
	/// <param name="element">The flash element.</param>
	public void Load(XmlNode element)
	{
		_node = element;
		// The markup is kept as it was before Load unwraps any paragraph parent.
		_original = _node.OuterXml;
		if (_node.Name.Equals(TagNames.ParagraphTag))
		{ // we can find flash in <p> parent, as done in standard IE editable element
			// From here on _node is the object element; if the paragraph holds no object, _node
			// becomes null and the attribute read below fails.
			_node = _node.SelectSingleNode(TagNames.ObjectTag);
		}

		XmlAttributeCollection nodes = _node.Attributes;
		// Width and height are taken from the object element's own attributes only, not from the
		// embed.
		for (int i = 0; i < nodes.Count; i++)
		{
			CheckAttribute(nodes[i], AttributeNames.Width, ref _widthset, ref _widthType, ref _width);
			CheckAttribute(nodes[i], AttributeNames.Height, ref _heightset, ref _heightType, ref _height);
		}

		_title = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(nodes, AttributeNames.Title, string.Empty);

		XmlNode param;
		param = null;
		param = _node.SelectSingleNode(string.Format(FlashObjectTag.param, ParamNames.Movie));
		if (param != null)
		{
			_src = param.Value;
		}

		param = _node.SelectSingleNode(string.Format(FlashObjectTag.param, ParamNames.Play));
		if (param != null)
		{
			// Any value other than "true" in any letter case reads as false; a missing param keeps
			// the default, play on and loop off.
			_play = param.Value.ToLowerInvariant().Equals("true");
		}

		param = _node.SelectSingleNode(string.Format(FlashObjectTag.param, ParamNames.Loop));
		if (param != null)
		{
			_loop = param.Value.ToLowerInvariant().Equals("true");
		}
	}

	/// <summary>
	/// Writes "this" flash object to the XML node
	/// </summary>
	public void Render()
	{
		// classid and codebase are always rewritten with the fixed defaults, replacing whatever
		// was loaded.
		this.ProcessAttribute(AttributeNames.ClassId, defClassid, false);
		this.ProcessAttribute(AttributeNames.CodeBase, defCodebase, false);
		// Writes for example "100%" or "320"; an unspecified size removes the attribute rather
		// than writing 0.
		this.ProcessAttribute(AttributeNames.Width, string.Format("{0:d}{1:s}", _width, _widthType == SizeUnit.Percentage ? "%" : ""), !_widthset);
		this.ProcessAttribute(AttributeNames.Height, string.Format("{0:d}{1:s}", _height, _heightType == SizeUnit.Percentage ? "%" : ""), !_heightset);
		this.ProcessAttribute(AttributeNames.Title, _title, string.IsNullOrEmpty(_title));

		XmlNode param;
		// Params are created when missing, so after Render the object always has movie, play and
		// loop params.
		param = this.GetParam("movie");
		this.SetAttribute(param, AttributeNames.Value, _src);

		param = this.GetParam("play");
		this.SetAttribute(param, AttributeNames.Value, _play ? "true" : "false");

		param = this.GetParam("loop");
		this.SetAttribute(param, AttributeNames.Value, _loop ? "true" : "false");

		// The embed mirrors the object's settings and is appended if missing.
		XmlNode embed = this.GetEmbed();
		this.ProcessElementAttribute(embed, AttributeNames.PluginsPage, defPage, false);
		this.ProcessElementAttribute(embed, AttributeNames.Type, defType, false);
		this.ProcessElementAttribute(embed, AttributeNames.Width, string.Format("{0:d}{1:s}", _width, _widthType == SizeUnit.Percentage ? "%" : ""), !_widthset);
		this.ProcessElementAttribute(embed, AttributeNames.Height, string.Format("{0:d}{1:s}", _height, _heightType == SizeUnit.Percentage ? "%" : ""), !_heightset);
		this.ProcessElementAttribute(embed, AttributeNames.Src, _src, false);
		this.ProcessElementAttribute(embed, AttributeNames.Play, _play.ToString().ToLowerInvariant(), false);
		this.ProcessElementAttribute(embed, AttributeNames.Loop, _loop.ToString().ToLowerInvariant(), false);
	}

	#endregion

	#region ** private

	/// <summary>
	/// Processes node attributes.
	/// </summary>
	/// <param name="attribute">The attribute.</param>
	/// <param name="name">The parm name.</param>
	/// <param name="set">if set to <c>true</c> [set].</param>
	/// <param name="type">The type.</param>
	/// <param name="value">The value.</param>
	private void CheckAttribute(XmlAttribute attribute, string name, ref bool set, ref SizeUnit type, ref int value)
	{
		if (attribute.Name.Equals(name))
		{
			set = true;
			string strVal = attribute.Value;
			// Any '%' marks a percentage, but only the last character is stripped; a value like
			// "50%x" fails to parse and clears the flag.
			type = strVal.IndexOf('%') < 0 ? SizeUnit.Unspecified : SizeUnit.Percentage;
			try
			{
				value = Convert.ToInt32(type == SizeUnit.Percentage ? strVal.Substring(0, strVal.Length - 1) : strVal);
			}
			catch
			{
				// A value that does not parse, such as "auto", is treated as absent, and Render
				// then removes it.
				set = false;
			}
		}
	}

	/// <summary>
	/// Processes node attributes.
	/// </summary>
	/// <param name="name">The parm name.</param>
	/// <param name="value">The parm value.</param>
	/// <param name="remove">if set to <c>true</c> [remove].</param>
	private void ProcessAttribute(string name, string value, bool remove)
	{
		if (remove)
		{
			// Removing an attribute that is not present does nothing.
			_node.Attributes.RemoveNamedItem(name);
		}
		else
		{
			XmlAttribute attribute = _node.OwnerDocument.CreateAttribute(name);
			attribute.Value = value;

			_node.Attributes.SetNamedItem(attribute);
		}
	}

	/// <summary>
	/// Processes the element attribute.
	/// </summary>
	/// <param name="element">The element.</param>
	/// <param name="name">The name.</param>
	/// <param name="value">The value.</param>
	/// <param name="remove">if set to <c>true</c> [remove].</param>
	private void ProcessElementAttribute(XmlNode element, string name, string value, bool remove)
	{
		if (remove)
		{
			element.Attributes.RemoveNamedItem(name);
		}
		else
		{
			this.SetAttribute(element, name, value);
		}
	}

	/// <summary>
	/// Sets the attribute.
	/// </summary>
	/// <param name="element">The element.</param>
	/// <param name="name">The name.</param>
	/// <param name="value">The value.</param>
	private void SetAttribute(XmlNode element, string name, string value)
	{
		XmlAttribute attribute = element.OwnerDocument.CreateAttribute(name);
		attribute.Value = value;

		element.Attributes.SetNamedItem(attribute);
	}

	/// <summary>
	/// Gets element param.
	/// </summary>
	/// <param name="name">The name.</param>
	/// <returns>XmlNode object</returns>
	private XmlNode GetParam(string name)
	{
		// Only a direct child param is matched by its name attribute, as the name is formatted
		// straight into the XPath.
		XmlNode node = _node.SelectSingleNode(string.Format("child::param[@name='{0}']", name));
		if (node == null)
		{
			node = _node.OwnerDocument.CreateElement(TagNames.ParamTag);
			this.SetAttribute(node, AttributeNames.Name, name);
			_node.AppendChild(node);
		}

		return node;
	}

	/// <summary>
	/// Gets element embed.
	/// </summary>
	/// <returns>XmlNode object</returns>
	private XmlNode GetEmbed()
	{
		XmlNode node = _node.SelectSingleNode("child::embed");
		if (node == null)
		{
			node = _node.OwnerDocument.CreateElement(TagNames.EmbedTag);
			_node.AppendChild(node);
		}

		return node;
	}

	#endregion
}
