/*
 * Edits a hyperlink `a` element: its href, title, accesskey, tabindex, target and text. Under
 * XHTML 1.0 Strict, which has no target attribute, the target is stored in rel as a prefix plus
 * the target keyword, and parsing reverses this. The Target property translates between raw
 * keywords such as "_blank" and localized display strings through a hashtable built in the
 * constructor. NewItem wraps the selection in one or more anchors. The first anchor gets every
 * attribute through BuildXml, and the others get href, title and target through ApplyClickMode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.UICustomization
{
    
    public class XHTMLHyperlinkItem : XHTMLItemBase
    {
        
        internal XHTMLHyperlinkItem(NormeRel editor): 
                base(editor)
        {
            // The dictionary is built here, so Target works before any node has been parsed.
            FillTargetDictionary();
        }

        #region Comparison

        
        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (!base.StateEqual(item))
            { return false; }
            XHTMLHyperlinkItem t = item as XHTMLHyperlinkItem;
            // Target is compared in its display form, after the dictionary mapping.
            return Text == t.Text &&
                Href == t.Href &&
                Title == t.Title &&
                AccessKey == t.AccessKey &&
                TabIndex == t.TabIndex &&
                Target == t.Target;
        }

        #endregion Comparison

        #region Parsing

        
        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // parse attributes
            _href = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "href", String.Empty);
            _title = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "title", String.Empty);
            _accessKey = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "accesskey", String.Empty);
            // A negative tabindex is raised to 0 by CheckMinValue after parsing.
            _tabIndex = XmlNodeHelper.ReadIntAttribute(_sourceNode.Attributes, "tabindex", 0);
            _target = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "target", String.Empty);
            _tmpRel = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "rel", String.Empty);
            // A target is recovered from rel only under Strict, and only when no target attribute
            // exists. For example, rel "c1_blank" gives the target "_blank" and clears _tmpRel.
            if (_editor.XhtmlType == XhtmlType.Xhtml10Strict
                && String.IsNullOrEmpty(_target))
            {
                // A rel that does not start with the prefix is kept in _tmpRel and written back
                // unchanged by BuildXml, unless a target is set, which then takes rel.
                if (!String.IsNullOrEmpty(_tmpRel) && _tmpRel.StartsWith(CstRelBase))
                {
                    _target = _tmpRel.Remove(0, CstRelBase.Length);
                    _tmpRel = String.Empty;
                }
            }
            _text = C1.Win.NormeRel.Internal.Common.GetTextForDialogs(_sourceNode.InnerText, false);

            // adjust parsed values
            CheckMinValue(ref _tabIndex, 0);
        }

        #endregion Parsing

        #region Building

        
        protected override void BuildXml()
        {
            // After the base writes style, href is always written and falls back to "#" when
            // empty. Title, accesskey and a tabindex of 0 are removed when empty.
            base.BuildXml();

            // attributes
            WriteAttribute("href", String.IsNullOrEmpty(Href)
                ? CstHrefAnchor : Href, false);
            WriteAttribute("title", Title, String.IsNullOrEmpty(Title));
            WriteAttribute("accesskey", AccessKey, String.IsNullOrEmpty(AccessKey));
            WriteAttribute("tabindex", TabIndex.ToString(), TabIndex == 0);
            // Under Strict with a target, the target attribute is dropped and rel becomes the
            // prefix plus the target, so "_top" becomes "c1_top". This replaces any other rel that
            // was kept in _tmpRel.
            if (_editor.XhtmlType == XhtmlType.Xhtml10Strict && !String.IsNullOrEmpty(_target))
            {
                WriteAttribute("target", _target, true);
                WriteAttribute("rel", CstRelBase + _target, false);
            }
            else
            {
                WriteAttribute("target", _target, String.IsNullOrEmpty(_target));
                WriteAttribute("rel", _tmpRel, String.IsNullOrEmpty(_tmpRel));
            }

            // text content
            if (IsEmpty)
            {
                // Text replaces the node's content only for an empty item, so the markup inside an
                // existing link is kept.
                _sourceNode.InnerText = Text;
            }
        }

        #endregion Building

        #region Operations

        
        protected override XmlNode GetNodeTemplate()
        {
            return GetAnchorNodeTemplate(_nodes);
        }
        
        internal override void EditItem(XmlNode sourceNode, object itemDialog)
        {
            LoadXml(sourceNode);
            // The Apply button is shown only when the edited node already has an href.
            if (RunItemDialog(itemDialog, true, _sourceNode.Attributes["href"] != null))
            {
                ApplyChanges();
            }
        }
        
        internal override bool NewItem(object itemDialog)
        {
            bool result = false;
            SetDefaults();
            if (itemDialog != null)
            {
                result = RunItemDialog(itemDialog, false);
            }
            if (result) {
                _editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionNewItem);
                try {
                    _sourceNode = GetNodeTemplate();
                    BuildXml();
                    // Several anchors exist when applying the `a` style to the selection produced
                    // more than one node. Every anchor after the first gets its link attributes
                    // copied.
                    if (_nodes.Count > 1)
                    {
                        ApplyClickMode();
                    }
                    // Only a detached template needs inserting. On any exception the transaction
                    // is rolled back, but the method still returns true.
                    if (_sourceNode.ParentNode == null) {
                        Range r = _editor.GetSelectionRange();
                        if (r != null && r.IsPositioned) {
                            r.InsertXmlElement(_sourceNode as XmlElement);
                        }                            
                    }
                    _editor.CommitTransaction();
                }
                catch {
                    _editor.RollbackTransaction();
                }
            }
            return result;
        }
        
        /// <summary>
        /// WriteAttribute always targets _sourceNode, so it is pointed at each extra anchor in
        /// turn. The finally block points it back at the first anchor even if a write throws.
        /// </summary>
        private void ApplyClickMode()
        {
            try
            {
                for (int i = 1; i < _nodes.Count; i++)
                {
                    _sourceNode = _nodes[i];
                    WriteAttribute("href", String.IsNullOrEmpty(Href)
                        ? CstHrefAnchor : Href, false);
                    WriteAttribute("title", Title, String.IsNullOrEmpty(Title));
                    if (_editor.XhtmlType == XhtmlType.Xhtml10Strict)
                    {
                        // With an empty target, the rel attribute is removed instead of being
                        // written as the bare prefix.
                        WriteAttribute("rel", CstRelBase + _target, String.IsNullOrEmpty(_target));
                    }
                    else
                    {
                        WriteAttribute("target", _target, String.IsNullOrEmpty(_target));
                    }
                }
            }
            finally
            {
                _sourceNode = _nodes[0];
            }
        }

        #endregion Operations

        #region Properties

        
        public string Text 
        {
            get { return _text; }
            // Assignments are ignored unless the item is empty, which keeps the text in step with
            // BuildXml, since BuildXml only writes text for empty items.
            set { if (_isEmpty) { _text = value; } }
        }
        
        public string Href
        {
            get { return _href; }
            set { _href = value; }
        }
        
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        
        public string AccessKey
        {
            get { return _accessKey; }
            set { _accessKey = value; }
        }
        
        public int TabIndex
        {
            get { return _tabIndex; }
            set { _tabIndex = value; }
        }
        
        public string Target
        {
            get 
            {
                // Keys are matched ignoring case, and a null target is matched as "", which gives
                // the default display string. An unknown keyword is returned unchanged.
                foreach (DictionaryEntry entry in _targetDictionary)
                {
                    if (String.Compare(entry.Key as string, _target ?? "", true) == 0)                    
                    { return entry.Value as string; }
                }

                return _target;
            }
            set
            {
                // This is the reverse lookup: a display string is stored as its keyword, so
                // assigning the new-window text stores "_blank". Unmatched values are stored raw.
                foreach (DictionaryEntry entry in _targetDictionary)
                {
                    if (String.Compare(entry.Value as string, value, true) == 0)
                    {
                        _target = entry.Key as string;
                        return;
                    }
                }
                _target = value;
            }
        }
        
        public bool IsEmpty { get { return _isEmpty; } }
        
        internal void SetEmpty(bool value) { _isEmpty = value; }
        
        internal void SetText(string value)
        {
            _text = value ?? "";
        }
        
        /// <summary>
        /// This gives raw access to the keyword and bypasses the display mapping.
        /// </summary>
        internal string TargetInt
        {
            get { return _target; }
            set { _target = value; }
        }
        #endregion Properties

        #region Private

        
        private void FillTargetDictionary()
        {
            // filling target dictionary
            _targetDictionary = new Hashtable();
            // The empty key stands for "no target", so an absent attribute still maps to a display
            // string.
            _targetDictionary[""] = StringResources.sHyperlinkTargetDefault;
            _targetDictionary[CstTargetCurrentFrame] = StringResources.sHyperlinkTargetSameFrame;
            _targetDictionary[CstTargetTopFrame] = StringResources.sHyperlinkTargetWholePage;
            _targetDictionary[CstTargetNewWindow] = StringResources.sHyperlinkTargetNewWindow;
            _targetDictionary[CstTargetParentFrame] = StringResources.sHyperlinkTargetParentFrame;
        }


        #endregion Private

        #region Fields
        
        private const string CstRelBase = "c1";
        private const string CstHrefAnchor = "#";
        private const string CstTargetCurrentFrame = "_self";
        private const string CstTargetTopFrame = "_top";
        private const string CstTargetNewWindow = "_blank";
        private const string CstTargetParentFrame = "_parent";
        
        string _text;
        string _href;
        string _title;
        string _accessKey;
        int _tabIndex;
        bool _isEmpty;
        /// <summary>
        /// This holds the raw keyword, such as "_self", and never the display string.
        /// </summary>
        string _target;
        /// <summary>
        /// This keeps a rel value that does not encode a target, so BuildXml can write it back.
        /// </summary>
        string _tmpRel;
        Hashtable _targetDictionary;
        List<XmlNode> _nodes = new List<XmlNode>();
        #endregion Fields
    }
}
