using System.Collections;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal;
using C1.Win.Util;
using System.Xml;
using C1.Win.Xhtml;
using Common = C1.Win.NormeRel.Internal.Common;
using StringResources = C1.Win.NormeRel.Internal.StringResources;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Represents the hyperlink item.
    /// </summary>
    public class XHTMLHyperlinkItem : XHTMLItemBase
    {
        /// <summary>
        /// In HTML5 mode a target is written as "rel" with this prefix on neighbour anchors, and
        /// ParseSourceNode strips it back off, so "c1_blank" reads as target "_blank".
        /// </summary>
        private const string TargetPrefix = "c1";
        /// <summary>
        /// The empty key maps the absence of a target to the default description in the Target
        /// property.
        /// </summary>
        private const string TargetDefault = "";
        private const string TargetSameFrame = "_self";
        private const string TargetWholePage = "_top";
        private const string TargetNewWindow = "_blank";
        private const string TargetParentFrame = "_parent";

        string _text;
        string _href;
        string _title;
        string _accesskey;
        int _tabindex;
        bool _isEmpty;

        string _rel;
        string _target;

        /// <summary>
        /// Keys are raw target values and values are the localized descriptions shown in the
        /// dialog; Target maps between the two in both directions.
        /// </summary>
        Hashtable _targetDescriptions;

        /// <summary>
        /// Filled by GetAnchorNodeTemplate with every anchor created across the selection; the
        /// first entry becomes the source node.
        /// </summary>
        List<XmlNode> _nodes = new List<XmlNode>();

        internal XHTMLHyperlinkItem(NormeRel editor)
            : base(editor)
        {
            InitTargetDescriptions();
        }

        /// <summary>
        /// When overriden in derived class compares the item's properties with the supplied item.
        /// </summary>
        /// <param name="item">The item to compare with.</param>
        /// <returns>Returns true if the items are equal and false otherwise.</returns>
        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (!base.StateEqual(item))
                return false;
            XHTMLHyperlinkItem link = item as XHTMLHyperlinkItem;
            // The cast assumes the item is of the same type; base.StateEqual has already read
            // item.Style, so a null item fails there first.
            return Text == link.Text && Href == link.Href && Title == link.Title && AccessKey == link.AccessKey && TabIndex == link.TabIndex && Target == link.Target;
        }

        /// <summary>
        /// When overriden in derived class parses the node, that is used when the item is created, e.g. by Edit Item dialogs.
        /// </summary>
        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();
            _href = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "href", string.Empty);
            _title = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "title", string.Empty);
            _accesskey = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "accesskey", string.Empty);
            _tabindex = XmlNodeHelper.ReadIntAttribute(_sourceNode.Attributes, "tabindex", 0);
            _target = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "target", string.Empty);
            _rel = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "rel", string.Empty);
            // Only in HTML5 and only when no real target exists is a prefixed "rel" taken as the
            // target, so a genuine target attribute always wins.
            if (_editor.XhtmlType == XhtmlType.HTML5 && string.IsNullOrEmpty(_target) && !string.IsNullOrEmpty(_rel) && _rel.StartsWith(TargetPrefix))
            {
                // For example, rel "c1_top" gives target "_top" and the rel is cleared so it is
                // not written back twice.
                _target = _rel.Remove(0, TargetPrefix.Length);
                _rel = string.Empty;
            }

            // Read last, after the attributes, because it reflects the whole inner text rather
            // than any attribute.
            _text = Common.GetTextForDialogs(_sourceNode.InnerText, false);
            // A negative tabindex from the markup is clamped to 0, which BuildXml then treats as
            // absent.
            CheckMinValue(ref _tabindex, 0);
        }

        /// <summary>
        /// When overriden in derived class gets XML by self properties.
        /// </summary>
        protected override void BuildXml()
        {
            base.BuildXml();
            // An empty Href is written as "#" so the anchor always keeps an href attribute and is
            // still found as a hyperlink when edited.
            WriteAttribute("href", string.IsNullOrEmpty(Href) ? "#" : Href, false);
            WriteAttribute("title", Title, string.IsNullOrEmpty(Title));
            WriteAttribute("accesskey", AccessKey, string.IsNullOrEmpty(AccessKey));
            // Zero means "not set", so the attribute is removed rather than written as "0".
            WriteAttribute("tabindex", TabIndex.ToString(), TabIndex == 0);
            WriteAttribute("target", _target, string.IsNullOrEmpty(_target));
            WriteAttribute("rel", _rel, string.IsNullOrEmpty(_rel));
            // Inner text is replaced only for an empty link; otherwise the existing formatted
            // content of the anchor is kept.
            if (IsEmpty)
                _sourceNode.InnerText = Text;
        }

        /// <summary>
        /// Returns the default XmlNode for selected element(s).
        /// </summary>
        protected override XmlNode GetNodeTemplate()
        {
            return GetAnchorNodeTemplate(_nodes);
        }

        /// <summary>
        /// Edits the current item.
        /// </summary>
        /// <param name="sourceNode">Specifies source node.</param>
        /// <param name="itemDialog">The dialog to setup the source node values.</param>
        internal override void EditItem(XmlNode sourceNode, object itemDialog)
        {
            LoadXml(sourceNode);
            // The Apply button is shown only when the node already has an href, meaning it is an
            // existing hyperlink rather than a bare anchor.
            if (RunItemDialog(itemDialog, true, _sourceNode.Attributes["href"] != null))
                ApplyChanges();
        }

        /// <summary>
        /// Creates the new item using supplied dialog.
        /// </summary>
        /// <param name="itemDialog">The dialog to create a new item.</param>
        internal override bool NewItem(object itemDialog)
        {
            bool result = false;
            // SetDefaults runs before the dialog so the dialog binds to fresh values, not to those
            // of an earlier item.
            SetDefaults();
            if (itemDialog != null)
                result = RunItemDialog(itemDialog, false);
            if (result)
            {
                _editor.BeginTransaction(StringResources.sTransactionNewItem);
                try
                {
                    // Nodes are created only after the dialog is accepted, so a cancelled dialog
                    // leaves the document untouched.
                    _sourceNode = GetNodeTemplate();
                    BuildXml();
                    // A selection spanning several blocks yields several anchors; the rest get the
                    // same link attributes as the first.
                    if (_nodes.Count > 1)
                        CreateNeighbourHyperlinks();
                    // A node without a parent is a new empty anchor that still has to be inserted
                    // at the caret.
                    if (_sourceNode.ParentNode == null)
                    {
                        Range range = _editor.GetSelectionRange();
                        if (range != null && range.IsPositioned)
                            range.InsertXmlElement(_sourceNode as XmlElement);
                    }
                    _editor.CommitTransaction();
                }
                catch
                {
                    // Any failure undoes the partial edit; the caught exception is discarded and
                    // the method still returns the dialog result.
                    _editor.RollbackTransaction();
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the shared link attributes onto every anchor after the first, temporarily
        /// pointing _sourceNode at each one.
        /// </summary>
        private void CreateNeighbourHyperlinks()
        {
            try
            {
                for (int i = 1; i < _nodes.Count; i++)
                {
                    _sourceNode = _nodes[i];
                    WriteAttribute("href", string.IsNullOrEmpty(Href) ? "#" : Href, false);
                    WriteAttribute("title", Title, string.IsNullOrEmpty(Title));
                    // In HTML5 the target is stored as a prefixed "rel" on these neighbour
                    // anchors, matching what ParseSourceNode expects.
                    if (_editor.XhtmlType == XhtmlType.HTML5)
                        WriteAttribute("rel", TargetPrefix + _target, string.IsNullOrEmpty(_target));
                    else
                        WriteAttribute("target", _target, string.IsNullOrEmpty(_target));
                }
            }
            finally
            {
                // Restores the first anchor as the source node even if writing an attribute
                // throws, because later steps in NewItem use it.
                _sourceNode = _nodes[0];
            }
        }

        /// <summary>
        /// Gets or sets displayed text of the hyperlink.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Text can be changed only while the link is empty; for a link with content the
                // assignment is ignored.
                if (_isEmpty)
                    _text = value;
            }
        }

        /// <summary>
        /// Gets or sets the Uniform Resource Locator (URL) of the linked resource. If the value of this property is "#", the hyperlink contains no link target.
        /// </summary>
        public string Href
        {
            get
            {
                return _href;
            }
            set
            {
                _href = value;
            }
        }

        /// <summary>
        /// Gets or sets a description that provides additional information about the link beyond that provided by the text of the link itself.
        /// </summary>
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
        /// Gets or sets the accessability key for the hyperlink. When this property is set a user can select the
        /// link by typing ALT+ he accessibility key.
        /// </summary>
        public string AccessKey
        {
            get
            {
                return _accesskey;
            }
            set
            {
                _accesskey = value;
            }
        }

        /// <summary>
        /// Gets or sets tab index for the hyperlink.
        /// </summary>
        public int TabIndex
        {
            get
            {
                return _tabindex;
            }
            set
            {
                _tabindex = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the frame to target the URL link.
        /// </summary>
        public string Target
        {
            get
            {
                // Returns the localized description for a known target, compared
                // case-insensitively; an unknown target comes back unchanged.
                foreach (DictionaryEntry de in _targetDescriptions)
                    if (string.Compare(de.Key as string, _target ?? "", true) == 0)
                        return de.Value as string;
                return _target;
            }
            set
            {
                // The reverse mapping: choosing a description stores its raw key, while any other
                // string is stored as the target itself.
                foreach (DictionaryEntry de in _targetDescriptions)
                    if (string.Compare(de.Value as string, value, true) == 0)
                    {
                        _target = (string)de.Key;
                        return;
                    }
                _target = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the inner text of the hyperlink is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }
        }
        
        internal void SetEmpty(bool value)
        {
            _isEmpty = value;
        }

        internal void SetText(string value)
        {
            _text = value ?? "";
        }

        /// <summary>
        /// Gives raw access to the target value, bypassing the description mapping that Target
        /// applies.
        /// </summary>
        internal string TargetInt
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }

        void InitTargetDescriptions()
        {
            _targetDescriptions = new Hashtable();
            _targetDescriptions[TargetDefault] = StringResources.sHyperlinkTargetDefault;
            _targetDescriptions[TargetSameFrame] = StringResources.sHyperlinkTargetSameFrame;
            _targetDescriptions[TargetWholePage] = StringResources.sHyperlinkTargetWholePage;
            _targetDescriptions[TargetNewWindow] = StringResources.sHyperlinkTargetNewWindow;
            _targetDescriptions[TargetParentFrame] = StringResources.sHyperlinkTargetParentFrame;
        }
    }
}
