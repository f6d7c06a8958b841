/*
 * Maps an anchor element to hyperlink properties. ParseSourceNode reads href, title, accesskey,
 * tabindex, target, rel and the element text, and BuildXml writes them back. InsertItem runs the
 * item dialog, builds a node from the anchor template inside an editor transaction, copies link
 * attributes to any extra collected nodes, and inserts a detached node at the selection. EditItem
 * runs the dialog for an existing node. Target converts between standard target keywords and
 * localized display names, while RawTarget exposes the stored keyword.
 */
namespace C1.Win.NormeRel.UICustomization
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Win.NormeRel;
    using C1.Win.NormeRel.Internal;
    using System.Security;

    /// <summary>
    /// Hyperlink item represents hyperlink in the document.
    /// </summary>
    public class XHTMLHyperlinkItem : XHTMLItemBase
    {
        private string text;
        private string href;
        private string title;
        private string accessKey;
        private int tabIndex;
        /// <summary>
        /// Set through SetEmpty. It gates both the Text setter and whether BuildXml overwrites the
        /// element's inner text.
        /// </summary>
        private bool isEmpty = false;
        private string rel;
        private string target;

        /// <summary>
        /// Prefix by which HTML documents can carry the target inside rel. For example, rel
        /// "c1_top" stands for target "_top".
        /// </summary>
        private const string RelPrefixC1 = "c1";
        private const string TargetEmpty = "";
        private const string TargetSelf = "_self";
        private const string TargetTop = "_top";
        private const string TargetBlank = "_blank";
        private const string TargetParent = "_parent";

        // maps document target values (keys) to their display names (values)
        private Hashtable targetToDocumentTargetMap;
        
        /// <summary>
        /// Filled by GetAnchorNodeTemplate. Entries after the first receive the link attributes in
        /// CollectRelLinks, and the first entry is the source node afterwards.
        /// </summary>
        private List<XmlNode> collectedNodes = new List<XmlNode>();

        /// <summary>
        /// Builds the target map once per item, so the Target accessors can be used right away.
        /// </summary>
        internal XHTMLHyperlinkItem(NormeRel editor) : base(editor)
        {
            InitTargettoDocumentTargetMap();
        }

        /// <summary>
        /// Compares through the properties, so targets are compared as display names. rel is not
        /// compared.
        /// </summary>
        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (!base.StateEqual(item))
            {
                return false;
            }
            XHTMLHyperlinkItem objectItem = item as XHTMLHyperlinkItem;
            if (Text == objectItem.Text &&
                    Href == objectItem.Href &&
                    Title == objectItem.Title &&
                    AccessKey == objectItem.AccessKey &&
                    TabIndex == objectItem.TabIndex &&
                    Target == objectItem.Target)
            {
                return true;
            }
            return false;
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // get attributes
            href = DomHelper.ReadStringAttribute(_sourceNode.Attributes, "href", string.Empty);
            title = DomHelper.ReadStringAttribute(_sourceNode.Attributes, "title", string.Empty);
            accessKey = DomHelper.ReadStringAttribute(_sourceNode.Attributes, "accesskey", string.Empty);
            tabIndex = DomHelper.ReadIntegerAttribute(_sourceNode.Attributes, "tabindex", 0);
            target = DomHelper.ReadStringAttribute(_sourceNode.Attributes, "target", string.Empty);
            rel = DomHelper.ReadStringAttribute(_sourceNode.Attributes, "rel", string.Empty);

            // backward compatibility
            //this is merely a initial parsing, the following code only copies over old data to properties
            if (_editor.SourceKind == CoreDocumentType.Html) //it makes no sense to keep old data for xml files anyway
            {
                // Only runs for HTML sources. With no target and a rel starting with "c1", the
                // rest of rel becomes the target and rel is cleared: rel "c1_blank" gives target
                // "_blank" and rel "".
                if (string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(rel) && rel.StartsWith(RelPrefixC1))
                {
                    target = rel.Remove(0, RelPrefixC1.Length);
                    rel = string.Empty;
                }
            }
            text = ComHelper.EscapeXml(_sourceNode.InnerText, false);

            CheckMinValue(ref tabIndex, 0);
        }

        /// <summary>
        /// Writes the raw target keyword, not the display name.
        /// </summary>
        protected override void BuildXml()
        {
            base.BuildXml();
            // An empty Href is written as "#", so the element always has an href. A tabindex of 0
            // and empty strings are passed with the last argument true.
            WriteAttribute("href", string.IsNullOrEmpty(Href) ? "#" : Href, false);
            WriteAttribute("title", Title, string.IsNullOrEmpty(Title));
            WriteAttribute("accesskey", AccessKey, string.IsNullOrEmpty(AccessKey));
            WriteAttribute("tabindex", TabIndex.ToString(), TabIndex == 0);
            WriteAttribute("target", target, string.IsNullOrEmpty(target));
            WriteAttribute("rel", rel, string.IsNullOrEmpty(rel));

            // add text
            if (isEmpty)
            {
                // Only links flagged empty get their inner text replaced; other links keep their
                // existing content.
                _sourceNode.InnerText = Text;
            }
        }

        protected override XmlNode GetNodeTemplate()
        {
            return GetAnchorNodeTemplate(collectedNodes);
        }

        /// <summary>
        /// The dialog is told whether the node already has an href attribute. Changes are applied
        /// only when the dialog returns true.
        /// </summary>
        internal override void EditItem(XmlNode node, object item)
        {
            BeforeCompleteChanged(node);
            if (RunItemDialog(item, true, _sourceNode.Attributes["href"] != null))
            {
                ApplyChanges();
            }
        }

        /// <summary>
        /// Defaults are reset first. A null item skips the dialog, so the method returns false and
        /// inserts nothing.
        /// </summary>
        internal override bool InsertItem(object item)
        {
            bool result = false;
            SetDefaults();
            if (item != null)
            {
                result = RunItemDialog(item, false);
            }
            if (result)
            {
                // Any exception inside the transaction rolls it back and is swallowed. The return
                // value still reflects only the dialog result.
                _editor.BeginTransaction(LocalizedStrings.TransactionNewItem);
                try
                {
                    _sourceNode = GetNodeTemplate();
                    BuildXml();
                    // With more than one collected node, the extra nodes also get href, title and
                    // target.
                    if (collectedNodes.Count > 1)
                    {
                        CollectRelLinks();
                    }

                    // Only a node that has no parent yet is inserted at the current selection, and
                    // only when that selection is valid.
                    if (_sourceNode.ParentNode == null)
                    {
                        EditorSelectionRange sel = _editor.GetSelectionRange();
                        if (sel != null && sel.IsValid)
                        {
                            sel.InsertElement(_sourceNode as XmlElement);
                        }
                    }

                    // commit transaction
                    _editor.CommitTransaction();
                }
                catch
                {
                    _editor.RollbackTransaction();
                }
            }
            return result;
        }

        /// <summary>
        /// _sourceNode is reassigned to each extra node before the WriteAttribute calls. For HTML
        /// the target goes into rel with the prefix ("_blank" becomes "c1_blank"); other document
        /// kinds get a target attribute.
        /// </summary>
        private void CollectRelLinks()
        {
            // set saved node templates
            try
            {
                for (int i = 1; i < collectedNodes.Count; i++)
                {
                    _sourceNode = collectedNodes[i];
                    WriteAttribute("href", string.IsNullOrEmpty(Href) ? "#" : Href, false);
                    WriteAttribute("title", Title, string.IsNullOrEmpty(Title));

                    // Html documents keep the target in the "rel" attribute with a prefix
                    if (_editor.SourceKind == CoreDocumentType.Html)
                    {
                        WriteAttribute("rel", RelPrefixC1 + target, string.IsNullOrEmpty(target));
                    }

                    // other documents use the original "target" attribute
                    else
                    {
                        WriteAttribute("target", target, string.IsNullOrEmpty(target));
                    }
                }
            }
            finally
            {
                // Restores the first node as the source node even if a write throws.
                _sourceNode = collectedNodes[0];
            }
        }

        /// <summary>
        /// Gets or sets link text.
        /// </summary>
        public string Text
        {
            get { return text; }
            // Ignored unless the link is flagged empty, so the text of a link wrapping existing
            // content cannot be changed here.
            set { if (isEmpty) text = value; }
        }

        /// <summary>
        /// Gets or sets URL of the link.
        /// </summary>
        public string Href
        {
            get { return href; }
            set { href = value; }
        }

        /// <summary>
        /// Gets or sets the tooltip for the hyperlink.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Gets or sets character to use as accelerator of the link.
        /// </summary>
        public string AccessKey
        {
            get { return accessKey; }
            set { accessKey = value; }
        }

        /// <summary>
        /// Gets or sets navigation order in the document on sequence press TAB button.
        /// </summary>
        public int TabIndex
        {
            get { return tabIndex; }
            set { tabIndex = value; }
        }

        /// <summary>
        /// Gets or sets content frame in which the link should be activated when user clicks on the link.
        /// </summary>
        public string Target
        {
            get 
            {
                // find associated value for this target
                foreach (DictionaryEntry item in targetToDocumentTargetMap)
                {
                    // Case-insensitive key lookup, with a null target treated as "" so it shows
                    // the default display name. An unknown keyword such as "myframe" is returned
                    // unchanged.
                    if (string.Compare(item.Key as string, this.target ?? "", true) == 0)
                    {
                        return item.Value as string;
                    }
                }
                return this.target; 
            }
            set 
            {
                // find associated value for this target
                foreach (DictionaryEntry item in targetToDocumentTargetMap)
                {
                    // Reverse lookup by display name, ignoring case. The localized new-window name
                    // stores "_blank", while any other value is stored as given.
                    if (string.Compare(item.Value as string, value, true) == 0)
                    {
                        this.target = item.Key as string;
                        return;
                    }
                }
                this.target = value;
            }
        }

        /// <summary>
        /// Gets a value indicating wether text of the link element is empty or not.
        /// </summary>
        public bool IsEmpty
        {
            get { return isEmpty; }
        }

        internal void SetEmpty(bool isEmpty)
        {
            this.isEmpty = isEmpty;
        }

        internal void SetTextValue(string text)
        {
            // A null text is stored as "".
            this.text = text == null ? "" : text;
        }

        /// <summary>
        /// Reads and writes the stored keyword directly, bypassing the display-name map.
        /// </summary>
        internal string RawTarget
        {
            get { return target; }
            set { target = value; }
        }

        /// <summary>
        /// Five entries. The empty keyword maps to the localized default-target name.
        /// </summary>
        private void InitTargettoDocumentTargetMap()
        {
            targetToDocumentTargetMap = new Hashtable();
            targetToDocumentTargetMap[TargetEmpty] = LocalizedStrings.WindowTargetDefault;
            targetToDocumentTargetMap[TargetSelf] = LocalizedStrings.WindowTargetSameFrame;
            targetToDocumentTargetMap[TargetTop] = LocalizedStrings.WindowTargetWholePage;
            targetToDocumentTargetMap[TargetBlank] = LocalizedStrings.WindowTargetNewWindow;
            targetToDocumentTargetMap[TargetParent] = LocalizedStrings.WindowTargetParentFrame;
        }
    }
}
