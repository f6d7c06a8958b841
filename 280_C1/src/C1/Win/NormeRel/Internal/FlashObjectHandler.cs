/*
 * Reads and writes the settings of an embedded Flash movie held in an XHTML DOM. LoadFromNode
 * takes an object element, or the object child of a p wrapper. It parses the element's width,
 * height and title attributes and its movie, play and loop param children into fields. Callers
 * change those values through the properties, then call WriteAttributes to write them back into
 * the same element, adding any missing param or embed children. The object and its embed child get
 * the same size, source and playback values, so the two markup forms stay in step. LoadFromNode
 * must run first, because every write goes to the node it stores.
 */
using System;
using System.Xml;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    #region FlashObjectHandler class

    internal class FlashObjectHandler
    {
        #region static constants
        
        private static class HtmlTagNames
        {
            public const string ParagraphTag = "p";
            public const string ObjectTag = "object";
            public const string ParamTag = "param";
            public const string EmbedTag = "embed";
        }
        private static class FlashParamNames
        {
            public const string PlayParam = "play";
            public const string LoopParam = "loop";
            public const string MovieParam = "movie";
        }
        private static class AttributeNames
        {
            public const string WidthAttribute = "width";
            public const string HeightAttribute = "height";
            public const string NameAttribute = "name";
            public const string ValueAttribute = "value";
            public const string TypeAttribute = "type";
            public const string SourceAttribute = "src";
            public const string PlayAttribute = "play";
            public const string LoopAttribute = "loop";
            public const string ClassIdAttribute = "classid";
            public const string PluginsPageAttribute = "pluginspage";
            public const string CodeBaseAttribute = "codebase";
            public const string TitleAttribute = "title";
        }

        public const string CommentObjectTemplate = @"<!-- {0} --><object></object>";
        /// <summary>
        /// XPath template that selects the value attribute of a direct param child with the given
        /// name; the match is an attribute node, so its Value is the attribute text.
        /// </summary>
        private const string XPATH_PARAM = "child::param[@name='{0}']/@value";

        private const string FLASH_TYPE = "application/x-shockwave-flash";
        private const string FLASH_CLASSID = "clsid:D27CDB6E-AE6D-11CF-96B8-444553540000";
        private const string FLASH_PLUGINSPAGE = "http://www.adobe.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash";
        private const string FLASH_CODEBASE = "http://fpdownload.adobe.com/pub/shockwave/cabs/flash/swflash.cab#version=9,0,0,0";
        #endregion

        /// <summary>
        /// The object element that all reads and writes target; only LoadFromNode sets it.
        /// </summary>
        private XmlNode _node;
        private string _original;
        public XmlNode GetObjectNode() { return _node; }

        /// <summary>
        /// When false, WriteAttributes removes the matching width or height attribute instead of
        /// writing it; LoadFromNode sets it to true only when the attribute parses.
        /// </summary>
        private bool _useWidth;
        private bool _useHeight;
        public bool UseWidth { get { return _useWidth; } set { _useWidth = value; } }
        public bool UseHeight { get { return _useHeight; } set { _useHeight = value; } }

        /// <summary>
        /// Percent makes WriteAttributes append a percent sign; Pixel and every other unit are
        /// written as the bare number.
        /// </summary>
        private LengthUnit _widthType = LengthUnit.Pixel;
        private LengthUnit _heightType = LengthUnit.Pixel;
        public LengthUnit GetWidthUnit() { return _widthType; }
        public void SetWidthUnit(LengthUnit value) { _widthType = value; }
        public LengthUnit GetHeightUnit() { return _heightType; }
        public void SetHeightUnit(LengthUnit value) { _heightType = value; }

        private int _width;
        private int _height;
        public int WidthValue { get { return _width; } set { _width = value; } }
        public int HeightValue { get { return _height; } set { _height = value; } }

        private string _data = String.Empty;
        public string Data { get { return _data; } set { _data = value; } }

        /// <summary>
        /// Defaults kept when the node has no play or loop param: autoplay on, loop off.
        /// </summary>
        private bool _autoplay = true;
        public bool Autoplay { get { return _autoplay; } set { _autoplay = value; }}

        private bool _loop;
        public bool Loop { get { return _loop; } set { _loop = value; } }

        private string _title = String.Empty;
        public string Title { get { return _title; } set { _title = value; } }


        public void LoadFromNode(XmlNode node)
        {
            _node = node;
            _original = _node.OuterXml;
            // A p wrapper is replaced by its first object child, so the rest of this method and
            // all later writes work on the object element itself.
            if (_node.Name.Equals(HtmlTagNames.ParagraphTag))
                _node = _node.SelectSingleNode(HtmlTagNames.ObjectTag);

            // Initially load object attributes (width, height)
            XmlAttributeCollection attrsCollection = _node.Attributes;
            // Each attribute is tested against both names, so width and height are found in any
            // order; an absent attribute leaves its use flag, unit and value unchanged.
            for (int i = 0; i < attrsCollection.Count; i++)
            {
                GetCompoundValue(attrsCollection[i], String.Empty + AttributeNames.WidthAttribute, ref _useWidth, ref _widthType, ref _width);
                GetCompoundValue(attrsCollection[i], String.Empty + AttributeNames.HeightAttribute, ref _useHeight, ref _heightType, ref _height);
            }

            // A missing title gives the empty string, which WriteAttributes treats as no title and
            // removes.
            Title = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(attrsCollection, String.Empty + AttributeNames.TitleAttribute, String.Empty);

            // Load other values
            XmlNode paramNode = null;
            paramNode = _node.SelectSingleNode(String.Format(XPATH_PARAM, FlashParamNames.MovieParam));
            if (paramNode != null)
                _data = paramNode.Value;
            // Play and loop are compared case-insensitively with true, so True or TRUE enable them
            // and any other text disables them; an absent param keeps the current field value.
            paramNode = _node.SelectSingleNode(String.Format(XPATH_PARAM, FlashParamNames.PlayParam));
            if (paramNode != null)
                _autoplay = paramNode.Value.ToLowerInvariant().Equals("true");
            paramNode = _node.SelectSingleNode(String.Format(XPATH_PARAM, FlashParamNames.LoopParam));
            if (paramNode != null)
                _loop = paramNode.Value.ToLowerInvariant().Equals("true");
        }

        /// <summary>
        /// Writes the current field values into the node stored by LoadFromNode. Existing
        /// attributes and param values are overwritten and missing ones are created. Width, height
        /// and title are removed when unused or empty, so a second call produces the same markup.
        /// </summary>
        public void WriteAttributes()
        {
            SetAttributeValue(String.Empty + AttributeNames.ClassIdAttribute, FLASH_CLASSID, false);
            SetAttributeValue(String.Empty + AttributeNames.CodeBaseAttribute, FLASH_CODEBASE, false);

            // Example: width 50 with Percent is written as 50%, and width 300 with Pixel as 300.
            SetAttributeValue(String.Empty + AttributeNames.WidthAttribute, 
                              String.Format("{0:d}{1:s}", _width, (_widthType == LengthUnit.Percent) ? "%" : ""), !_useWidth);
            SetAttributeValue(String.Empty + AttributeNames.HeightAttribute,
                              String.Format("{0:d}{1:s}", _height, (_heightType == LengthUnit.Percent) ? "%" : ""), !_useHeight);
            SetAttributeValue(String.Empty + AttributeNames.TitleAttribute, Title, String.IsNullOrEmpty(Title));

            // SetParamNode reuses an existing param with this name or appends a new one, and then
            // its value attribute is replaced.
            XmlNode movieNode = this.SetParamNode(String.Empty + FlashParamNames.MovieParam);
            this.SetAttributeValue(movieNode, String.Empty + AttributeNames.ValueAttribute, this.Data);
            

            XmlNode playNode = this.SetParamNode(String.Empty + FlashParamNames.PlayParam);
            this.SetAttributeValue(playNode, String.Empty + AttributeNames.ValueAttribute, this.Autoplay ? "true" : "false");
            
            XmlNode loopNode = this.SetParamNode(String.Empty + FlashParamNames.LoopParam);
            this.SetAttributeValue(loopNode, String.Empty + AttributeNames.ValueAttribute, this.Loop ? "true" : "false");

            //pass parameters and values to the embed object
            XmlNode embedNode = this.SetEmbedNode();
            // The embed child carries the same settings as attributes rather than params, plus a
            // fixed plugins page and the Flash MIME type.
            SetAttributeValue(embedNode, String.Empty + AttributeNames.PluginsPageAttribute, FLASH_PLUGINSPAGE, false);
            SetAttributeValue(embedNode, "type", "application/x-shockwave-flash", false);
            SetAttributeValue(embedNode, String.Empty + AttributeNames.WidthAttribute,
                              String.Format("{0:d}{1:s}", _width, (_widthType == LengthUnit.Percent) ? "%" : ""), !_useWidth);
            SetAttributeValue(embedNode, String.Empty + AttributeNames.HeightAttribute,
                              String.Format("{0:d}{1:s}", _height, (_heightType == LengthUnit.Percent) ? "%" : ""), !_useHeight);
            SetAttributeValue(embedNode, String.Empty + AttributeNames.SourceAttribute, this.Data, false);
            // bool.ToString gives True or False, so lowercasing yields the same true or false text
            // that is written into the params.
            SetAttributeValue(embedNode, String.Empty + AttributeNames.PlayAttribute, this.Autoplay.ToString().ToLowerInvariant(), false);
            SetAttributeValue(embedNode, String.Empty + AttributeNames.LoopAttribute, this.Loop.ToString().ToLowerInvariant(), false);
        }

        /// <summary>
        /// Parses one attribute into a use flag, unit and integer when its name equals attrName;
        /// other attributes leave the refs untouched. A percent sign anywhere selects Percent and
        /// drops the last character, so 50% gives 50 Percent and 120 gives 120 Pixel. Text that
        /// does not convert, such as 120px or a lone %, only clears the use flag and keeps the
        /// detected unit and the earlier value.
        /// </summary>
        private void GetCompoundValue(XmlAttribute attr, String attrName, ref bool use, ref LengthUnit type, ref int value)
        {
            if (attr.Name.Equals(attrName))
            {
                use = true;
                String strVal = attr.Value;
                type = strVal.IndexOf(Convert.ToChar("%")) < 0 ? LengthUnit.Pixel : LengthUnit.Percent;
                try
                {
                    value = Convert.ToInt32(type == LengthUnit.Percent ? strVal.Substring(0, strVal.Length - 1) : strVal);
                }
                catch
                {
                    use = false;
                }
            }
        }

        /// <summary>
        /// Sets or removes an attribute on the stored object node. The attribute is created through
        /// the node's owning document because an XmlDocument accepts only attributes it created.
        /// SetNamedItem replaces any existing attribute with that name, and removing an absent
        /// attribute does nothing.
        /// </summary>
        private void SetAttributeValue(string attrName, string attrValue, bool remove)
        {
            if (remove)
                _node.Attributes.RemoveNamedItem(attrName);
            else
            {
                XmlAttribute attr = _node.OwnerDocument.CreateAttribute(attrName);
                attr.Value = attrValue;
                _node.Attributes.SetNamedItem(attr);
            }
        }

        /// <summary>
        /// Same as the overload above, but for any node; used for the param and embed children.
        /// </summary>
        private void SetAttributeValue(XmlNode node, string attrName, string attrValue, bool remove)
        {
            if (remove)
                node.Attributes.RemoveNamedItem(attrName);
            else
                SetAttributeValue(node, attrName, attrValue);
        }

        private void SetAttributeValue(XmlNode node, string attrName, string attrValue)
        {
            XmlAttribute attr = node.OwnerDocument.CreateAttribute(attrName);
            attr.Value = attrValue;
            node.Attributes.SetNamedItem(attr);
        }

        /// <summary>
        /// Returns the direct param child whose name attribute matches, or creates and appends one,
        /// so repeated writes update one param instead of adding duplicates.
        /// </summary>
        private XmlNode SetParamNode(string paramName)
        {
            XmlNode paramNode = _node.SelectSingleNode(
                String.Format("child::" + HtmlTagNames.ParamTag + "[@name='{0}']", paramName));
            if (paramNode == null)
            {
                paramNode = _node.OwnerDocument.CreateElement(HtmlTagNames.ParamTag);
                SetAttributeValue(paramNode, String.Empty + AttributeNames.NameAttribute, paramName);
                _node.AppendChild(paramNode);
            }
            return paramNode;
        }

        /// <summary>
        /// Returns the first direct embed child of the object, appending an empty one when there is
        /// none.
        /// </summary>
        private XmlNode SetEmbedNode()
        {
            XmlNode embedNode = _node.SelectSingleNode(String.Format("child::" + HtmlTagNames.EmbedTag));
            if (embedNode == null)
            {
                embedNode = _node.OwnerDocument.CreateElement(HtmlTagNames.EmbedTag);
                _node.AppendChild(embedNode);
            }
            return embedNode;
        }
    }
    #endregion
}
