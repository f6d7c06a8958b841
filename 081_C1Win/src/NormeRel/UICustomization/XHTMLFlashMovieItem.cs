/*
 * Edits a Flash movie embedded as an object element with param children. ParseSourceNode accepts
 * the object or a p element wrapping it. It reads width, height and title from the object's
 * attributes, and reads the movie, play and loop values from param children matched by
 * case-insensitive name. BuildXml writes fixed classid and codebase values, the size and title
 * attributes, and the three param values, creating any param element that is missing.
 * GetNodeTemplate supplies a bare object element in the document element's namespace.
 */
using System;
using System.Xml;

namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Represents object with flash movie in the document
	/// </summary>	
	public class XHTMLFlashMovieItem : XHTMLItemBase
	{
		#region Constants

		private static class HTMLTag
		{
			public const string P = "p";
			public const string Object = "object";
			public const string Param = "param";
			public const string Embed = "embed";
		}

		private static class NodePath
		{
			/// <summary>
			/// translate() lowercases the name attribute before comparing, so "Movie" and "MOVIE"
			/// both match; {0} must be supplied in lowercase.
			/// </summary>
			public const string NamedParam = "child::xhtml:param[translate(attribute::name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='{0}']";
			/// <summary>
			/// Same match as NamedParam, but it selects the param's value attribute node, whose
			/// Value is the text read in ParseSourceNode.
			/// </summary>
			public const string NamedParamValue = "child::xhtml:param[translate(attribute::name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='{0}']/@value";
			public const string Embed = "child::xhtml:embed";
			public const string Object = "child::xhtml:object";
		}

		private const string _type = "application/x-shockwave-flash";
		/// <summary>
		/// Written unchanged as the object's classid attribute on every build.
		/// </summary>
		private const string _classid = "clsid:D27CDB6E-AE6D-11CF-96B8-444553540000";
		private const string _pluginspage = "http://www.adobe.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash";
		private const string _codebase = "http://fpdownload.adobe.com/pub/shockwave/cabs/flash/swflash.cab#version=9,0,0,0";

		#endregion

		#region Instance Data

		private SizeType _widthType;
		private int _widthValue;
		private SizeType _heightType;
		private int _heightValue;
		private bool _useWidth;
		private bool _useHeight;
		private string _data = string.Empty;
		/// <summary>
		/// Autoplay starts true and loop starts false; they keep these values when the matching
		/// param is absent.
		/// </summary>
		private bool _autoplay = true;
		private bool _loop;
		private string _title = string.Empty;
		#endregion

		internal XHTMLFlashMovieItem(NormeRel editor)
			: base(editor)
		{
		}

		public SizeType WidthType
		{
			get { return _widthType; }
			set { _widthType = value; }
		}

		public SizeType HeightType
		{
			get { return _heightType; }
			set { _heightType = value; }
		}

		public int WidthValue
		{
			get { return _widthValue; }
			set { _widthValue = value; }
		}

		public int HeightValue
		{
			get { return _heightValue; }
			set { _heightValue = value; }
		}

		/// <summary>
		/// If set to false, created object tag will not have WIDTH attribute.
		/// </summary>
		public bool UseWidth
		{
			get { return _useWidth; }
			set { _useWidth = value; }
		}

		/// <summary>
		/// If set to false, created object tag will not have HEIGHT attribute.
		/// </summary>       
		public bool UseHeight
		{
			get { return _useHeight; }
			set { _useHeight = value; }
		}

		/// <summary>
		/// This value will be set to the movie parameter.
		/// </summary>
		public string Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public bool Autoplay
		{
			get { return _autoplay; }
			set { _autoplay = value; }
		}

		public bool Loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		protected override bool StateEqual(XHTMLItemBase item)
		{
			if (!base.StateEqual(item))
				return false;

			XHTMLFlashMovieItem movieItem = (XHTMLFlashMovieItem)item;
			return
				this.Data == movieItem.Data
				&& this.Autoplay == movieItem.Autoplay
				&& this.Loop == movieItem.Loop
				&& string.Equals(this.Title, movieItem.Title, StringComparison.Ordinal)
				&& this.UseWidth == movieItem.UseWidth
				&& (!this.UseWidth || (this.WidthType == movieItem.WidthType && this.WidthValue == movieItem.WidthValue))
				&& this.UseHeight == movieItem.UseHeight
				&& (!this.UseHeight || (this.HeightType == movieItem.HeightType && this.HeightValue == movieItem.HeightValue));
		}

		protected override void ParseSourceNode()
		{
			base.ParseSourceNode();
			// When the selected node is a wrapping p, its object child becomes the source, so
			// every later read and write targets the object.
			if (_sourceNode.Name.Equals(HTMLTag.P))
				_sourceNode = SelectSingleNode(NodePath.Object);

			XmlAttributeCollection attributes = _sourceNode.Attributes;
			ReadSizeAttribute(attributes, "width", ref _useWidth, ref _widthType, ref _widthValue);
			ReadSizeAttribute(attributes, "height", ref _useHeight, ref _heightType, ref _heightValue);
			_title = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(attributes, "title", string.Empty);

			XmlNode node = null;
			node = SelectSingleNode(string.Format(NodePath.NamedParamValue, "movie"));
			if (node != null)
				_data = node.Value;

			node = SelectSingleNode(string.Format(NodePath.NamedParamValue, "play"));
			if (node != null)
				_autoplay = node.Value.ToLowerInvariant().Equals("true") || node.Value.Equals("-1");

			node = SelectSingleNode(string.Format(NodePath.NamedParamValue, "loop"));
			if (node != null)
				_loop = node.Value.ToLowerInvariant().Equals("true") || node.Value.Equals("-1");

			CheckMinValue(ref _widthValue, 0);
			CheckMinValue(ref _heightValue, 0);
		}

		protected override void BuildXml()
		{
			base.BuildXml();

			WriteAttribute("classid", _classid, false);
			WriteAttribute("codebase", _codebase, false);

			WriteAttribute("width", string.Format("{0:d}{1:s}", _widthValue, (WidthType == SizeType.Percent ? "%" : "")), !_useWidth);
			WriteAttribute("height", string.Format("{0:d}{1:s}", _heightValue, (HeightType == SizeType.Percent ? "%" : "")), !_useHeight);
			// An empty or null title asks for the title attribute to be removed rather than
			// written empty.
			WriteAttribute("title", Title, string.IsNullOrEmpty(Title));

			XmlNode param = GetNamedParamNode("movie");
			string src = TryGetLocalPath(Data);
			// The local path is used when TryGetLocalPath returns one; otherwise Data is written
			// as given.
			WriteAttribute(param, "value", src == null ? Data : src);

			param = GetNamedParamNode("play");
			// Written as lowercase "true" or "false", which the parser reads back as the same
			// setting.
			WriteAttribute(param, "value", this.Autoplay ? "true" : "false");

			param = GetNamedParamNode("loop");
			WriteAttribute(param, "value", this.Loop ? "true" : "false");
		}

		protected override System.Xml.XmlNode GetNodeTemplate()
		{
            System.Xml.XmlDocument doc = _editor.Document;
            // With no root element the object is created with a null namespace.
            string nameSpace = doc.DocumentElement == null ? null : doc.DocumentElement.NamespaceURI;
            return doc.CreateElement("object", nameSpace);                        
		}

		protected override void SetCustomSelection(C1TextRange range)
		{
			if (range != null)
			{
				try
				{
					range.MoveTo(_sourceNode);
					// Collapses the range onto its end so the caret sits after the object; any
					// failure while moving or selecting is ignored.
					range.Start.MoveTo(range.End);
					range.Select();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// When removeDefault is true, the removal acts on _sourceNode's attributes whatever node
		/// is passed.
		/// </summary>
		private void WriteAttribute(XmlNode node, string name, string value, bool removeDefault)
		{
			if (removeDefault)
				_sourceNode.Attributes.RemoveNamedItem(name);
			else
				WriteAttribute(node, name, value);
		}

		private void WriteAttribute(XmlNode node, string name, string value)
		{
			// The attribute is created through the node's own owner document, and SetNamedItem
			// replaces any existing attribute of the same name.
			XmlAttribute attr = node.OwnerDocument.CreateAttribute(name);
			attr.Value = value;
			node.Attributes.SetNamedItem(attr);
		}

		private XmlNode GetNamedParamNode(string name)
		{
			// Reuses the first param whose name matches case-insensitively; when none matches, a
			// new param carrying that name is appended to the object.
			XmlNode param = SelectSingleNode(string.Format(NodePath.NamedParam, name));

			if (param == null)
			{
				param = CreateElement(HTMLTag.Param);
				WriteAttribute(param, "name", name);
				_sourceNode.AppendChild(param);
			}

			return param;
		}

		private XmlNode GetEmbedNode()
		{
			// Returns the object's embed child, appending a new empty embed element when there is
			// none.
			XmlNode embed = SelectSingleNode(NodePath.Embed);

			if (embed == null)
			{
				embed = CreateElement(HTMLTag.Embed);
				_sourceNode.AppendChild(embed);
			}
			return embed;
		}
	}
}
