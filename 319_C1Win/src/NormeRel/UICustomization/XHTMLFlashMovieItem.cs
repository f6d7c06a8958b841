/*
 * Edits an embedded movie that is held as an object element. ParseSourceNode reads size, title and
 * the movie, play and loop param children into fields, which a dialog can change through the
 * public properties. BuildXml writes the fields back and creates any param element that is
 * missing. If the selected node is a paragraph, parsing first moves to its object child, so all
 * later steps work on the object element. GetNodeTemplate supplies an empty object element for a
 * new movie, and SetCustomSelection puts the caret after the object.
 */
using System;
using System.Xml;

namespace C1.Win.NormeRel.UICustomization
{
    public class XHTMLFlashMovieItem : XHTMLItemBase
    {
        /// <summary>
        /// Inside this class, HTMLTag resolves to this nested class and not to any outer type of
        /// the same name. Only these four tag names are reachable here.
        /// </summary>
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
            /// The name attribute's letters A to Z are lower-cased before the comparison, so names
            /// such as Movie and MOVIE both match. The value formatted into {0} must itself be
            /// lowercase to match anything.
            /// </summary>
            public const string NamedParam = "child::xhtml:param[translate(attribute::name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='{0}']";
            /// <summary>
            /// Uses the same match as NamedParam but selects the value attribute. SelectSingleNode
            /// therefore returns that attribute node, and its Value is the parameter's value.
            /// </summary>
            public const string NamedParamValue = "child::xhtml:param[translate(attribute::name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='{0}']/@value";
            public const string Embed = "child::xhtml:embed";
            public const string Object = "child::xhtml:object";
        }

        private const string FlashMimeType = "application/x-shockwave-flash";

        private const string ClassId = "clsid:D27CDB6E-AE6D-11CF-96B8-444553540000";
        private const string PluginPage = "http://www.adobe.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash";
        private const string CodeBase = "http://fpdownload.adobe.com/pub/shockwave/cabs/flash/swflash.cab#version=9,0,0,0";


        private string _dataValue = string.Empty;
        /// <summary>
        /// These defaults stay in effect when no play or loop parameter is found: autoplay on, loop
        /// off.
        /// </summary>
        private bool _autoplayValue = true;
        private bool _loopValue = false;
        private string _title = string.Empty;
        private SizeType _widthType;
        private int _widthValue;
        private SizeType _heightType;
        private int _heightValue;
        private bool _useWidth = false;
        private bool _useHeight = false;


        internal XHTMLFlashMovieItem(NormeRel editor) : base(editor)
        {
        }


        #region Public Properties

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

        public string Data
        {
            get { return _dataValue; }
            set { _dataValue = value; }
        }

        public bool Autoplay
        {
            get { return _autoplayValue; }
            set { _autoplayValue = value; }
        }

        public bool Loop
        {
            get { return _loopValue; }
            set { _loopValue = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        #endregion Public Properties

        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (base.StateEqual(item) == false)
            {
                return false;
            }

            XHTMLFlashMovieItem flashItem = item as XHTMLFlashMovieItem;

            // Data and Title are both compared ordinally, so a change of letter case counts as a
            // difference.
            bool retVal = Data == flashItem.Data
                && Autoplay == flashItem.Autoplay
                && Loop == flashItem.Loop
                && String.Equals(Title, flashItem.Title, StringComparison.Ordinal)
                && UseWidth == flashItem.UseWidth;
            // Width and height count only when the item uses them. Two items with UseHeight false
            // and heights 100 and 200 still compare equal, but items whose UseHeight flags differ
            // never do.
            if (retVal == false ||
                (UseWidth && (WidthType != flashItem.WidthType || WidthValue != flashItem.WidthValue)) ||
                UseHeight != flashItem.UseHeight ||
                (UseHeight && (HeightType != flashItem.HeightType || HeightValue != flashItem.HeightValue)))
            {
                return false;
            }

            return true;
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // A paragraph that wraps the movie is replaced by its object child, and everything
            // below reads from the object element.
            if (_sourceNode.Name.Equals(HTMLTag.P))
            {
                _sourceNode = SelectSingleNode(NodePath.Object);
            }

            XmlAttributeCollection srcAttributes = _sourceNode.Attributes;
            ReadSizeAttribute(srcAttributes, HTMLAttribute.Width, ref _useWidth, ref _widthType, ref _widthValue);
            ReadSizeAttribute(srcAttributes, HTMLAttribute.Height, ref _useHeight, ref _heightType, ref _heightValue);
            _title = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(srcAttributes, "title", string.Empty);

            XmlNode paramNode = null;

            // Each parameter is optional. A missing one leaves its field at the value it already
            // had.
            paramNode = SelectSingleNode(string.Format(NodePath.NamedParamValue, HTMLNamedParam.Movie));
            if (paramNode != null)
            {
                _dataValue = paramNode.Value;
            }

            paramNode = SelectSingleNode(string.Format(NodePath.NamedParamValue, HTMLNamedParam.Play));
            if (paramNode != null)
            {
                // Play is on when the value lower-cases to HTMLBooleanConst.True or is exactly -1.
                // Any other value, such as 0, turns it off. Loop below follows the same rule.
                _autoplayValue = (paramNode.Value.ToLowerInvariant().Equals(HTMLBooleanConst.True)) || (paramNode.Value.Equals("-1"));
            }

            paramNode = SelectSingleNode(string.Format(NodePath.NamedParamValue, HTMLNamedParam.Loop));
            if (paramNode != null)
            {
                _loopValue = (paramNode.Value.ToLowerInvariant().Equals(HTMLBooleanConst.True)) || (paramNode.Value.Equals("-1"));
            }

            // Parsed sizes go through CheckMinValue with a minimum of 0.
            CheckMinValue(ref _widthValue, 0);
            CheckMinValue(ref _heightValue, 0);
        }

        protected override void BuildXml()
        {
            base.BuildXml();

            // serialize movie object
            WriteAttribute(HTMLAttribute.ClassId, ClassId, false);
            // Class id and codebase are written on every build. Width and height get the remove
            // flag when they are not used, and title gets it when it is null or empty.
            WriteAttribute(HTMLAttribute.Codebase, CodeBase, false);
            WriteAttribute(HTMLAttribute.Width,
                String.Format("{0:d}{1:s}", _widthValue, _widthType == SizeType.Percent ? HTMLValue.Percentage : HTMLValue.Empty),
                !_useWidth);
            WriteAttribute(HTMLAttribute.Height,
                String.Format("{0:d}{1:s}", _heightValue, _heightType == SizeType.Percent ? HTMLValue.Percentage : HTMLValue.Empty),
                !_useHeight);
            WriteAttribute(HTMLAttribute.Title, Title, String.IsNullOrEmpty(Title));

            // WriteParamNode reuses an existing param with that name or appends a new one.
            // Repeated builds therefore update the params instead of duplicating them.
            XmlNode movieParam = WriteParamNode(HTMLNamedParam.Movie);
            // The movie value is the local path when TryGetLocalPath returns one, and otherwise
            // the Data text as entered.
            string localData = TryGetLocalPath(Data);
            WriteAttribute(movieParam, HTMLAttribute.Value, localData ?? Data);

            XmlNode playParam = WriteParamNode(HTMLNamedParam.Play);
            // Play and loop are always written as HTMLBooleanConst.True or HTMLBooleanConst.False,
            // even when they were read from a -1 value.
            WriteAttribute(playParam, HTMLAttribute.Value, Autoplay ? HTMLBooleanConst.True : HTMLBooleanConst.False);

            XmlNode loopParam = WriteParamNode(HTMLNamedParam.Loop);
            WriteAttribute(loopParam, HTMLAttribute.Value, Loop ? HTMLBooleanConst.True : HTMLBooleanConst.False);
        }

        protected override XmlNode GetNodeTemplate()
        {
            XmlDocument contentDoc = _editor.Document;
            // The new element uses the document element's namespace, or no namespace when the
            // document has no root element yet. It is created here but not inserted.
            string ns = contentDoc.DocumentElement == null ? null : contentDoc.DocumentElement.NamespaceURI;

            XmlNode objectNode = contentDoc.CreateElement(HTMLTag.Object, ns);
            return objectNode;
        }

        /// <summary>
        /// Moves the range over the object node, then moves the start to the end, so the caret
        /// lands after the movie. Any exception during these steps is swallowed.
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


        private void WriteAttribute(XmlNode node, string name, string val, bool remove)
        {
            if (remove)
            {
                _sourceNode.Attributes.RemoveNamedItem(name);
            }
            else
            {
                WriteAttribute(node, name, val);
            }
        }

        /// <summary>
        /// Creates the attribute through the node's owner document. SetNamedItem replaces an
        /// existing attribute of the same name, so writing again overwrites instead of adding.
        /// </summary>
        private void WriteAttribute(XmlNode node, string name, string val)
        {
            XmlAttribute domAttr = node.OwnerDocument.CreateAttribute(name);
            domAttr.Value = val;
            node.Attributes.SetNamedItem(domAttr);
        }


        /// <summary>
        /// Looks for a param child by case-insensitive name. If there is none, a new param carrying
        /// that name attribute is appended as the last child of _sourceNode and returned.
        /// </summary>
        private XmlNode WriteParamNode(string name)
        {
            XmlNode paramNode = SelectSingleNode(string.Format(NodePath.NamedParam, name));
            if (paramNode == null)
            {
                paramNode = CreateElement(HTMLTag.Param);
                WriteAttribute(paramNode, HTMLAttribute.Name, name);
                _sourceNode.AppendChild(paramNode);
            }

            return paramNode;
        }

        private XmlNode WriteEmbedNode()
        {
            XmlNode embedNode = SelectSingleNode(NodePath.Embed);
            if (embedNode == null)
            {
                embedNode = CreateElement(HTMLTag.Embed);
                _sourceNode.AppendChild(embedNode);
            }

            return embedNode;
        }
    }
}
