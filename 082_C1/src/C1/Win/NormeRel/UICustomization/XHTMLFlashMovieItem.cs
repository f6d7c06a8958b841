/*
 * Maps an XHTML object element that embeds a movie to editable properties, and writes those
 * properties back. ParseSourceNode reads size, title and the movie, play and loop param children
 * from the source node, first stepping from a wrapping paragraph to its object child. BuildXml
 * writes the same values back, creating missing param elements through GetOrCreateParam and always
 * stamping the fixed class id and codebase. StateEqual compares the parsed state with another
 * item, and GetNodeTemplate supplies a bare object element for new items.
 */
namespace C1.Win.NormeRel.UICustomization
{
    using System;
    using System.Windows.Forms;
    using System.Resources;
    using System.Xml;
    using C1.Win.NormeRel;

    /// <summary>
    /// Represents Flash movie.
    /// </summary>
    public class XHTMLFlashMovieItem : XHTMLItemBase
    {
        /// <summary>
        /// Local element names, compared against XmlNode.Name or passed to CreateElement.
        /// </summary>
        private static class ElementNames
        {
            public const string ParagraphTag = "p";
            public const string ObjectTag = "object";
            public const string ParamTag = "param";
            public const string EmbedTag = "embed";
        }

        /// <summary>
        /// XPath templates for SelectSingleNode, relative to the context node through the child
        /// axis. The param templates are format strings whose {0} is a lowercase param name.
        /// translate lowercases the name attribute, so name="Movie" or name="MOVIE" both match
        /// "movie". The xhtml prefix has to be bound in the namespace context SelectSingleNode
        /// uses.
        /// </summary>
        private static class ParamXPaths
        {
            public const string ParamByNameXPath = "child::xhtml:param[translate(attribute::name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='{0}']";
            public const string ParamValueXPath = "child::xhtml:param[translate(attribute::name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='{0}']/@value";
            public const string EmbedXPath = "child::xhtml:embed";
            public const string ObjectXPath = "child::xhtml:object";
        }


        #region XHTMLFlashMovieItem options
        /// <summary>
        /// Each Use flag decides whether the width or height attribute is written at all. The
        /// SizeType chooses a pixel or percent suffix, and the Value holds the number.
        /// </summary>
        private SizeType widthType = SizeType.Pixel;
        private int widthValue = 0;
        private SizeType heightType = SizeType.Pixel;
        private int heightValue = 0;
        private bool useWidth = false;
        private bool useHeight = false;
        /// <summary>
        /// data holds the movie URL taken from the movie param. autoplay starts true, so a new
        /// item, or a parsed one with no play param, plays automatically.
        /// </summary>
        private string data = string.Empty;
        private bool autoplay = true;
        private bool loop;
        private string title = string.Empty;
        #endregion


        #region XHTMLFlashMovieItem internal constants
        /// <summary>
        /// ClassId and CodeBase are written onto the object element by every BuildXml call.
        /// </summary>
        private const string MimeType = "application/x-shockwave-flash";
        private const string ClassId = "clsid:D27CDB6E-AE6D-11CF-96B8-444553540000";
        private const string PluginUrl = "http://www.adobe.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash";
        private const string CodeBase = "http://fpdownload.adobe.com/pub/shockwave/cabs/flash/swflash.cab#version=9,0,0,0";
        #endregion

        internal XHTMLFlashMovieItem(NormeRel editor)
            : base(editor)
        { 
        }

        /// <summary>
        /// Gets or sets type of the movie width.
        /// </summary>
        public SizeType WidthType
        {
            get { return widthType; }
            set { widthType = value; }
        }

        /// <summary>
        /// Gets or sets type of the movie height.
        /// </summary>
        public SizeType HeightType
        {
            get { return heightType; }
            set { heightType = value; }
        }

        /// <summary>
        /// Gets or sets width of the movie.
        /// </summary>
        public int WidthValue
        {
            get { return widthValue; }
            set { widthValue = value; }
        }

        /// <summary>
        /// Gets or sets height of the movie.
        /// </summary>
        public int HeightValue
        {
            get { return heightValue; }
            set { heightValue = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether width of the movie is used.
        /// </summary>
        public bool UseWidth
        {
            get { return useWidth; }
            set { useWidth = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether height of the movie is used.
        /// </summary>
        public bool UseHeight
        {
            get { return useHeight; }
            set { useHeight = value; }
        }

        /// <summary>
        /// Gets or sets URL for Flash movie.
        /// </summary>
        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether automatic play of Flash movie is used.
        /// </summary>
        public bool Autoplay
        {
            get { return autoplay; }
            set { autoplay = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether play of Flash movie is looped or not.
        /// </summary>
        public bool Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        /// <summary>
        /// Gets or sets title of the movie.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Returns false as soon as the base state differs. Data is compared with == and Title with
        /// an explicit ordinal compare, so both are case-sensitive. Size type and value only count
        /// when the matching Use flag is on: two items with UseWidth false and widths 100 and 200
        /// are still equal.
        /// </summary>
        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (!base.StateEqual(item))
            {
                return false;
            }

            XHTMLFlashMovieItem objectItem = item as XHTMLFlashMovieItem;
            if (this.Data == objectItem.Data &&
                this.Autoplay == objectItem.Autoplay &&
                this.Loop == objectItem.Loop &&
                string.Equals(this.Title, objectItem.Title, StringComparison.Ordinal) &&
                this.UseWidth == objectItem.UseWidth &&
                (!this.UseWidth || (this.WidthType == objectItem.WidthType && this.WidthValue == objectItem.WidthValue)) &&
                this.UseHeight == objectItem.UseHeight &&
                (!this.UseHeight || (this.HeightType == objectItem.HeightType && this.HeightValue == objectItem.HeightValue)))
            {
                return true;
            }
            return false;
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // When the item was given a p element, its object child becomes the source node for
            // the rest of parsing and for later builds.
            if (_sourceNode.Name.Equals(ElementNames.ParagraphTag))
            {
                _sourceNode = SelectSingleNode(ParamXPaths.ObjectXPath);
            }

            XmlAttributeCollection attributes = _sourceNode.Attributes;

            //get width/height attributes
            ReadSizeAttribute(attributes, "width", ref useWidth, ref widthType, ref widthValue);
            // ReadSizeAttribute fills the use flag, size type and value for each dimension through
            // ref arguments.
            ReadSizeAttribute(attributes, "height", ref useHeight, ref heightType, ref heightValue);

            this.title = DomHelper.ReadStringAttribute(attributes, "title", string.Empty);

            // get movie params
            XmlNode paramNode = null;
            // Each param is read through its value attribute. A missing param leaves the field at
            // its current value.
            paramNode = this.SelectSingleNode(string.Format(ParamXPaths.ParamValueXPath, "movie"));
            if (paramNode != null)
            {
                this.data = paramNode.Value;
            }
            paramNode = this.SelectSingleNode(string.Format(ParamXPaths.ParamValueXPath, "play"));
            if (paramNode != null)
            {
                // "true" in any letter case, or "-1", turns the option on. Any other value, such
                // as "false" or "0", turns it off.
                this.autoplay = paramNode.Value.ToLowerInvariant().Equals("true") || paramNode.Value.Equals("-1");
            }
            paramNode = this.SelectSingleNode(string.Format(ParamXPaths.ParamValueXPath, "loop"));
            if (paramNode != null)
            {
                this.loop = paramNode.Value.ToLowerInvariant().Equals("true") || paramNode.Value.Equals("-1");
            }

            CheckMinValue(ref widthValue, 0);
            CheckMinValue(ref heightValue, 0);
        }

        /// <summary>
        /// Writes the object element's attributes and params. At every WriteAttribute call, the
        /// last argument is true exactly when the value is unused or empty.
        /// </summary>
        protected override void BuildXml()
        {
            base.BuildXml();

            // add classId and codebase
            WriteAttribute("classid", ClassId, false);
            WriteAttribute("codebase", CodeBase, false);

            // add width/height.
            WriteAttribute("width", string.Format("{0:d}{1:s}", widthValue, widthType == SizeType.Percent ? "%" : ""), !useWidth);
            WriteAttribute("height", string.Format("{0:d}{1:s}", heightValue, heightType == SizeType.Percent ? "%" : ""), !useHeight);

            WriteAttribute("title", this.Title, string.IsNullOrEmpty(this.Title));

            // add movie params
            XmlNode nodeObj = GetOrCreateParam("movie");
            // A non-null result from TryGetLocalPath replaces data in the movie param; otherwise
            // data is written unchanged. play and loop are always written as "true" or "false", so
            // a parsed "-1" comes back as "true".
            string localPath = TryGetLocalPath(data);
            AddOrRemove(nodeObj, "value", localPath ?? this.data, false);

            XmlNode nodePlay = GetOrCreateParam("play");
            AddOrRemove(nodePlay, "value", this.Autoplay ? "true" : "false", false);

            XmlNode nodeLoop = GetOrCreateParam("loop");
            AddOrRemove(nodeLoop, "value", this.Loop ? "true" : "false", false);
        }

        /// <summary>
        /// The new element takes the namespace of the document's root. With no root element the
        /// namespace is null.
        /// </summary>
        protected override XmlNode GetNodeTemplate()
        {
            XmlDocument doc = _editor.Document;
            string ns = doc.DocumentElement == null ? null : doc.DocumentElement.NamespaceURI;
            return doc.CreateElement(ElementNames.ObjectTag, ns);
        }

        /// <summary>
        /// Moves the range onto the element, then moves its start onto its end, so the collapsed
        /// selection sits after the object. Any exception is swallowed and does not reach the
        /// caller.
        /// </summary>
        protected override void SetCustomSelection(C1TextRange range)
        {
            if (range != null)
            {
                try
                {
                    range.MoveTo(_sourceNode);
                    range.Start.MoveTo(range.End);
                    range.Select();
                }
                catch
                { 
                    
                }
            }
        }

        /// <summary>
        /// With remove false the attribute is set on node; with remove true it is removed from
        /// _sourceNode. Every call in this file passes false.
        /// </summary>
        private void AddOrRemove(XmlNode node, string attrname, string attrvalue, bool remove)
        {
            if (remove)
            {
                _sourceNode.Attributes.RemoveNamedItem(attrname);
            }
            else
            {
                AddAttribute(node, attrname, attrvalue);
            }
        }

        /// <summary>
        /// The attribute is created through the node's owner document. SetNamedItem replaces an
        /// existing attribute of the same name, so repeated builds do not add duplicates.
        /// </summary>
        private void AddAttribute(XmlNode node, string attrName, string attrValue)
        {
            XmlAttribute attr = node.OwnerDocument.CreateAttribute(attrName);
            attr.Value = attrValue;
            node.Attributes.SetNamedItem(attr);
        }

        /// <summary>
        /// Finds a param child by its lowercased name attribute. If there is none, it appends a new
        /// param carrying that name as the last child of the source node. The name should be
        /// lowercase to match the translated attribute.
        /// </summary>
        private XmlNode GetOrCreateParam(string name)
        {
            string xPath = string.Format(ParamXPaths.ParamByNameXPath, name);
            XmlNode node = SelectSingleNode(xPath);
            if (node == null)
            {
                node = CreateElement(ElementNames.ParamTag);
                AddAttribute(node, "name", name);
                _sourceNode.AppendChild(node);
            }
            return node;
        }

        /// <summary>
        /// Returns the first embed child of the source node, appending an empty embed element when
        /// there is none.
        /// </summary>
        private XmlNode GetOrCreateEmbed()
        {
            XmlNode node = SelectSingleNode(ParamXPaths.EmbedXPath);
            if (node == null)
            {
                node = CreateElement(ElementNames.EmbedTag);
                _sourceNode.AppendChild(node);
            }
            return node;
        }
    }
}
