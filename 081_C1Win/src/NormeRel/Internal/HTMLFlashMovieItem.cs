/*
 * Maps an HTML object element for an embedded plugin movie to editable properties and writes them
 * back into the same XML. LoadXml must run first: it keeps the source node, steps from a wrapping
 * p element down to its object child, and fills the size, title, movie, play and loop fields from
 * attributes and named param children. BuildXml then edits that object node in place. It sets
 * fixed object and embed attributes, mirrors the size, source and play flags onto an embed child,
 * and creates any missing param or embed element.
 */
using System;
using System.Xml;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    internal class HTMLFlashMovieItem
    {
        private static class HTMLTag
        {
            public const string P = "p";
            public const string Object = "object";
            public const string Param = "param";
            public const string Embed = "embed";
        }

        private static class HTMLAttributeName
        {
            public const string Width = "width";
            public const string Height = "height";
            public const string Name = "name";
            public const string Value = "value";
            public const string Type = "type";
            public const string Source = "src";
            public const string Play = "play";
            public const string Loop = "loop";
            public const string Classid = "classid";
            public const string Pluginspage = "pluginspage";
            public const string Codebase = "codebase";
            public const string Title = "title";
        }

        private static class HTMLNameAttributeValue
        {
            public const string Play = "play";
            public const string Loop = "loop";
            public const string Movie = "movie";
        }

        /// <summary>
        /// XPath format string that selects the value attribute of the param child whose name
        /// equals {0}, so a match's Value is the attribute text itself.
        /// </summary>
        private const string _selectNamedParamValue = @"child::param[@name='{0}']/@value";

        /// <summary>
        /// Format string whose {0} slot lands inside an XML comment, followed by an empty object
        /// element.
        /// </summary>
        public const string DefaultXml = "<!-- {0} --><object></object>";
        private const string _type = @"application/x-shockwave-flash";
        private const string _classid = @"clsid:D27CDB6E-AE6D-11CF-96B8-444553540000";
        private const string _pluginspage = @"http://www.adobe.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash";
        private const string _codebase = @"http://fpdownload.adobe.com/pub/shockwave/cabs/flash/swflash.cab#version=9,0,0,0";
        /// <summary>
        /// After LoadXml this is the object element, not a wrapping p, and BuildXml edits this node
        /// directly.
        /// </summary>
        private XmlNode _sourceNode; // Save the xml node info for generate new xml.
        /// <summary>
        /// Outer XML of the node exactly as passed to LoadXml, taken before any descent into a p
        /// element.
        /// </summary>
        private string _origText;           // Save the Original xml text

        // Width attribute
        private bool _useWidth;
        private HtmlSizeType _widthType;
        private int _widthValue;

        // Height attribute
        private bool _useHeight;
        private HtmlSizeType _heightType;
        private int _heightValue;

        private string _data = string.Empty;    // Get or Set the data of object element.

        /// <summary>
        /// Stays true unless a play param is found, because LoadXml only overwrites fields for
        /// values it actually finds.
        /// </summary>
        private bool _autoplay = true;
        private bool _loop;

        private string _title = string.Empty;

        public XmlNode SourceNode
        {
            get { return _sourceNode; }
        }

        public bool UseWidth
        {
            get { return _useWidth; }
            set { _useWidth = value; }
        }

        public bool UseHeight
        {
            get { return _useHeight; }
            set { _useHeight = value; }
        }

        public HtmlSizeType WidthType
        {
            get { return _widthType; }
            set { _widthType = value; }
        }

        public HtmlSizeType HeightType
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

        public void LoadXml(XmlNode sourceNode)
        {
            _sourceNode = sourceNode;
            // The outer XML is captured before the p check, so it covers the whole wrapper when
            // one is given.
            _origText = _sourceNode.OuterXml;

            if (_sourceNode.Name.Equals(HTMLTag.P))
            {
                _sourceNode = _sourceNode.SelectSingleNode(HTMLTag.Object);
            }
            XmlAttributeCollection attrs = _sourceNode.Attributes;

            // Attributes
            for (int i = 0; i < attrs.Count; i++)
            {
                // Each attribute is tested against both names, so the order of width and height in
                // the source does not matter.
                ReadSizeAttribute(attrs[i], HTMLAttributeName.Width, ref _useWidth, ref _widthType, ref _widthValue);
                ReadSizeAttribute(attrs[i], HTMLAttributeName.Height, ref _useHeight, ref _heightType, ref _heightValue);
            }
            _title = XmlNodeHelper.ReadStringAttribute(attrs, HTMLAttributeName.Title, string.Empty);

            XmlNode node = null;

            // Child nodes
            node = _sourceNode.SelectSingleNode(string.Format(_selectNamedParamValue, HTMLNameAttributeValue.Movie));
            if (node != null)
            {
                _data = node.Value;
            }
            // Play and loop compare case-insensitively to "true", so "TRUE" gives true while "1"
            // or "yes" give false.
            node = _sourceNode.SelectSingleNode(string.Format(_selectNamedParamValue, HTMLNameAttributeValue.Play));
            if (node != null)
            {
                _autoplay = node.Value.ToLowerInvariant().Equals("true");
            }
            node = _sourceNode.SelectSingleNode(string.Format(_selectNamedParamValue, HTMLNameAttributeValue.Loop));
            if (node != null)
            {
                _loop = node.Value.ToLowerInvariant().Equals("true");
            }
        }

        /// <summary>
        /// Needs a prior LoadXml, since every write goes through _sourceNode and its OwnerDocument.
        /// </summary>
        public void BuildXml()
        {
            // Attribute
            WriteAttribute(HTMLAttributeName.Classid, _classid, false);
            WriteAttribute(HTMLAttributeName.Codebase, _codebase, false);
            // Width formats as the number plus a percent sign for Percent: 50 with Percent gives
            // "50%", and 300 with Pixel gives "300". When UseWidth is false the attribute is
            // removed instead.
            WriteAttribute(HTMLAttributeName.Width,
                           string.Format("{0:d}{1:s}", _widthValue, _widthType == HtmlSizeType.Percent ? @"%" : @""),
                           !_useWidth);
            WriteAttribute(HTMLAttributeName.Height,
                           string.Format("{0:d}{1:s}", _heightValue, _heightType == HtmlSizeType.Percent ? @"%" : @""),
                           !_useHeight);
            // An empty or null title removes the attribute rather than writing an empty one.
            WriteAttribute(HTMLAttributeName.Title, Title, string.IsNullOrEmpty(Title));

            // Child node
            // <param name="movie">
            XmlNode param_movie = GetNamedParamNode(HTMLNameAttributeValue.Movie);
            WriteAttribute(param_movie, HTMLAttributeName.Value, Data);
            XmlNode param_play = GetNamedParamNode(HTMLNameAttributeValue.Play);
            WriteAttribute(param_play, HTMLAttributeName.Value, Autoplay ? @"true" : @"false");
            XmlNode param_loop = GetNamedParamNode(HTMLNameAttributeValue.Loop);
            WriteAttribute(param_loop, HTMLAttributeName.Value, Loop ? @"true" : @"false");

            // <embed>
            XmlNode embed = GetEmbedNode();
            WriteAttribute(embed, HTMLAttributeName.Pluginspage, _pluginspage, false);
            WriteAttribute(embed, HTMLAttributeName.Type, _type, false);
            WriteAttribute(embed, HTMLAttributeName.Width,
                           string.Format("{0:d}{1:s}", _widthValue, _widthType == HtmlSizeType.Percent ? @"%" : @""),
                           !_useWidth);
            WriteAttribute(embed, HTMLAttributeName.Height,
                           string.Format("{0:d}{1:s}", _heightValue, _heightType == HtmlSizeType.Percent ? @"%" : @""),
                           !_useHeight);
            WriteAttribute(embed, HTMLAttributeName.Source, _data, false);
            // Boolean ToString gives "True" or "False", so it is lowercased to match the
            // "true"/"false" text written to the params.
            WriteAttribute(embed, HTMLAttributeName.Play, _autoplay.ToString().ToLowerInvariant(), false);
            WriteAttribute(embed, HTMLAttributeName.Loop, _loop.ToString().ToLowerInvariant(), false);
        }

        /// <summary>
        /// Only acts when the attribute name matches; otherwise the ref values are left untouched.
        /// Any '%' marks the value as Percent and its last character is dropped before parsing, so
        /// "75%" gives Percent and 75, while "640" gives Pixel and 640.
        /// </summary>
        private void ReadSizeAttribute(XmlAttribute attr, string attrName, ref bool useSize, ref HtmlSizeType sizeType,
                                       ref int sizeValue)
        {
            if (attr.Name.Equals(attrName))
            {
                useSize = true;
                string value = attr.Value;
                sizeType = value.IndexOf('%') < 0 ? HtmlSizeType.Pixel : HtmlSizeType.Percent;
                try
                {
                    // Convert.ToInt32 throws on text such as "", "abc" or "50%x" (which becomes
                    // "50%"), and on numbers outside the Int32 range. The catch below turns any of
                    // these into UseSize false, while sizeType keeps what was just assigned.
                    sizeValue = Convert.ToInt32(sizeType == HtmlSizeType.Percent
                                                    ? value.Substring(0, value.Length - 1)
                                                    : value);
                }
                catch
                {
                    // Uncorrect value, remove UseSize
                    useSize = false;
                }
            }
        }


        /// <summary>
        /// Works on the object element. SetNamedItem replaces an existing attribute of the same
        /// name, and RemoveNamedItem does nothing when the attribute is absent.
        /// </summary>
        private void WriteAttribute(string attrName, string attrValue, bool removeDefault)
        {
            if (removeDefault)
            {
                _sourceNode.Attributes.RemoveNamedItem(attrName);
                return;
            }
            XmlAttribute attr = _sourceNode.OwnerDocument.CreateAttribute(attrName);
            attr.Value = attrValue;
            _sourceNode.Attributes.SetNamedItem(attr);
        }

        /// <summary>
        /// Same remove-or-set rule as the object-level overload, but applied to any given node.
        /// </summary>
        private void WriteAttribute(XmlNode node, string name, string value, bool removeDefault)
        {
            if (removeDefault)
            {
                node.Attributes.RemoveNamedItem(name);
                return;
            }
            WriteAttribute(node, name, value);
        }

        /// <summary>
        /// Creates the attribute from the node's own document, as SetNamedItem requires, and
        /// replaces any attribute already carrying that name.
        /// </summary>
        private void WriteAttribute(XmlNode node, string name, string value)
        {
            XmlAttribute attr = node.OwnerDocument.CreateAttribute(name);
            attr.Value = value;
            node.Attributes.SetNamedItem(attr);
        }

        /// <summary>
        /// Returns the existing param child with this name attribute, or creates one, tags it with
        /// the name and appends it, so later writes always have a node.
        /// </summary>
        private XmlNode GetNamedParamNode(string name)
        {
            XmlNode n = _sourceNode.SelectSingleNode(string.Format(@"child::param[@name='{0}']", name));
            if (n == null)
            {
                n = _sourceNode.OwnerDocument.CreateElement(HTMLTag.Param);
                WriteAttribute(n, HTMLAttributeName.Name, name);
                _sourceNode.AppendChild(n);
            }
            return n;
        }

        /// <summary>
        /// Finds only a direct embed child; when none exists a new one is appended as the last
        /// child of the object element.
        /// </summary>
        private XmlNode GetEmbedNode()
        {
            XmlNode embed = _sourceNode.SelectSingleNode(@"child::embed");
            if (embed == null)
            {
                embed = _sourceNode.OwnerDocument.CreateElement(HTMLTag.Embed);
                _sourceNode.AppendChild(embed);
            }
            return embed;
        }
    }
}
