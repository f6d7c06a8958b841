/*
 * Loads, validates and repairs XHTML markup. WriteDtd writes a strict or transitional DTD,
 * extended with custom tag sections, to fDtdFileName. LoadAndValidate replaces the doctype of each
 * input so it points at that file, loads the input through a DTD-validating reader and collects
 * the messages in fErrors. Corrections come from the XHTMLConverter instances, from
 * XHTMLSchema.CheckNode and CheckText, from the nested table and comment fixers, and from
 * PostProcessDocument, which tidies the charset meta, whitespace, empty paragraphs, the body,
 * script types and anchor names. EnsureSchema builds fSchema lazily and rewrites the DTD each time
 * it does. LoadCustomization and ResetSchema drop the schema, so the next use rebuilds both from
 * the current custom tags.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Win.NormeRel.Resources;

namespace C1.Win.Xhtml
{
    internal partial class XmlValidator
    {
        /// <summary>
        /// In non-strict mode an anchor whose rel is this prefix followed by a frame target, such
        /// as "c1_blank", is rewritten by CorrectAttributes to target="_blank".
        /// </summary>
        private const string RelTargetPrefix = "c1";

        /// <summary>
        /// CorrectAttributes climbs to the nearest ancestor with one of these names when it copies
        /// an align value up to a table cell.
        /// </summary>
        private static readonly List<string> CellElementNames = new List<string>(new string[] { "td", "th" });
        private static readonly char Nbsp = '\u00A0';
        /// <summary>
        /// ConvertExtraWhitespaces folds these characters to plain spaces before it collapses runs
        /// of spaces.
        /// </summary>
        private static readonly char[] LineBreakChars = new char[] { '\n', '\r', '\t' };
        /// <summary>
        /// CorrectFlashObject keeps only the flash param children whose name matches one of these,
        /// ignoring case, and rewrites the name to this exact spelling.
        /// </summary>
        private static readonly string[] FlashParams = new string[] { "movie", "play", "loop" };

        private CustomTagSupport fCustomTags;
        private XHTMLSchema fSchema;
        private bool fAllowAdHocTags;
        private XHTMLConverter fPasteConverter;
        private XHTMLConverter fCorrectionConverter;
        private XHTMLConverter fXhtmlDtdConverter;
        private XHTMLConverter fHtmlDtdConverter;
        /// <summary>
        /// fErrors holds the messages reported to callers. fValidationErrors holds only the events
        /// raised during the current reader pass, and they are put at the front of fErrors when
        /// that pass clears errors.
        /// </summary>
        private List<ValidateError> fErrors;
        private List<ValidateError> fValidationErrors;
        /// <summary>
        /// Path of the DTD that WriteDtd overwrites and that the doctype in fDocType references;
        /// the finalizer deletes it.
        /// </summary>
        private string fDtdFileName;
        /// <summary>
        /// The doctype text that Common.ReplaceDocType puts into every loaded string; its length
        /// goes into each ValidateError.
        /// </summary>
        private string fDocType;
        /// <summary>
        /// Counter behind GetNextID; SetIDs resets it to zero before numbering a document.
        /// </summary>
        private ulong fLastID;
        private EditorSink fEditorSink = new EditorSink();

        public XmlValidator(string dtdFileName = "")
        {
            this.fErrors = new List<ValidateError>();
            this.fValidationErrors = new List<ValidateError>();
            this.fCustomTags = new CustomTagSupport();
            // An empty argument takes a new temporary file from Path.GetTempFileName. A supplied
            // name is used as given, and the finalizer deletes it as well.
            this.fDtdFileName = dtdFileName == "" ? Path.GetTempFileName() : dtdFileName;
            // The Uri constructor with UriKind.Absolute accepts only an absolute path, so
            // dtdFileName must be empty or absolute. LocalPath turns it back into a file path for
            // the SYSTEM identifier of the doctype.
            XmlDocumentType docType = new XmlDocument().CreateDocumentType("html", null, new Uri(this.fDtdFileName, UriKind.Absolute).LocalPath, null);
            this.fDocType = docType.OuterXml;
            this.fPasteConverter = new XHTMLConverter(36);
            this.fCorrectionConverter = new XHTMLConverter(44);
            this.fHtmlDtdConverter = new XHTMLConverter(34);
            this.fXhtmlDtdConverter = new XHTMLConverter(50);
            this.fSchema = null;
        }

        /// <summary>
        /// Removes the DTD file when the validator is collected. Any failure, such as the file
        /// being locked or already gone, is swallowed because a finalizer must not throw.
        /// </summary>
        ~XmlValidator()
        {
            try
            {
                File.Delete(this.fDtdFileName);
            }
            catch
            {
            }
        }

        public EditorSink EditorSink
        {
            get { return this.fEditorSink; }
            // The new sink is also handed to an existing schema and to the custom tag support, so
            // all three report through the same sink.
            set
            {
                this.fEditorSink = value;
                if (this.fSchema != null)
                    this.fSchema.EditorSink = value;
                if (this.fCustomTags != null)
                    this.fCustomTags.EditorSink = value;
            }
        }

        public bool AllowAdHocTags
        {
            get { return this.fAllowAdHocTags; }
            set { this.fAllowAdHocTags = value; }
        }

        /// <summary>
        /// Builds the schema again at once with the sink's current strictness; EnsureSchema also
        /// rewrites the DTD file.
        /// </summary>
        public void ResetSchema()
        {
            this.fSchema = null;
            this.EnsureSchema();
        }

        public void CheckNode(XmlNode node)
        {
            this.CheckNode(node, false);
        }

        public void CheckNode(XmlNode node, bool postProcess)
        {
            this.CheckNode(node, postProcess, this.IsStrict());
        }

        /// <summary>
        /// Builds the schema if it is missing, with the given strictness, and lets it correct node
        /// in place. postProcess then runs PostProcessDocument on the whole owner document, not
        /// just the node, and collapses whitespace runs in Remove mode.
        /// </summary>
        internal void CheckNode(XmlNode node, bool postProcess, bool strict)
        {
            this.EnsureSchema(strict);
            this.fSchema.CheckNode(node);
            if (postProcess)
                this.PostProcessDocument(node.OwnerDocument, ConvertExtraWhitespacesMode.Remove);
        }

        public void LoadCustomization(string info)
        {
            this.LoadCustomization(info, this.IsStrict());
        }

        /// <summary>
        /// The DTD is rewritten immediately with the new custom tags. The schema is dropped so the
        /// next EnsureSchema rebuilds it with them, and that rebuild writes the DTD once more.
        /// </summary>
        internal void LoadCustomization(string info, bool strict)
        {
            this.fCustomTags.Load(info);
            this.WriteDtd(strict);
            this.fSchema = null;
        }

        public string ConvertToHTML(string xml, bool convertFragment)
        {
            return this.ConvertToHTML(xml, convertFragment, true);
        }

        /// <summary>
        /// For a fragment only the children of the parsed root are returned; otherwise the root
        /// element itself is serialized.
        /// </summary>
        public string ConvertToHTML(string xml, bool convertFragment, bool convertAnchorsToCustomBookmarks)
        {
            XmlElement element = this.ConvertToHTMLModeElement(xml, convertFragment, convertAnchorsToCustomBookmarks);
            if (!convertFragment)
                return element.OuterXml;
            return element.InnerXml;
        }

        public XmlElement ConvertToHTMLModeElement(string xml, bool convertFragment)
        {
            return this.ConvertToHTMLModeElement(xml, convertFragment, true);
        }

        /// <summary>
        /// Parses the string, converts custom tags back into their HTML form, optionally turning
        /// anchors into custom bookmarks, and then lets Common.SetEmptyElements adjust empty
        /// elements.
        /// </summary>
        public XmlElement ConvertToHTMLModeElement(string xml, bool convertFragment, bool convertAnchorsToCustomBookmarks)
        {
            XmlElement element = Common.CreateXmlDocument(xml, convertFragment).DocumentElement;
            this.fCustomTags.ConvertToHTML(element, convertAnchorsToCustomBookmarks);
            Common.SetEmptyElements(element);
            return element;
        }

        public void ConvertToHTML(XmlNode node)
        {
            this.fCustomTags.ConvertToHTML(node);
            Common.SetEmptyElements(node);
        }

        /// <summary>
        /// Pasted HTML goes through the paste converter, then custom tags are turned into XML, then
        /// the schema corrects the text, and finally PostProcessPastedNode fixes whitespace, flash
        /// objects and URIs against url. The isCorrected flag is collected along the way but not
        /// returned.
        /// </summary>
        public string ConvertHTMLToXml(string html, string url)
        {
            if (String.IsNullOrEmpty(html))
                return "";
            string xml = this.fPasteConverter.Convert(html);
            // Text without any tag is returned straight from the converter, with no schema check
            // and no post-processing.
            if (!Common.TextContainsTags(xml))
                return xml;
            this.EnsureSchema();
            bool isCorrected = false;
            xml = this.fCustomTags.ConvertToXML(xml, ref isCorrected);
            XmlNode node = this.fSchema.CheckText(xml, ref isCorrected, false);
            this.PostProcessPastedNode(node, ConvertExtraWhitespacesMode.Allow, url);
            // The result is the inner XML of the first element child of the node returned by
            // CheckText, or an empty string when it has no element child.
            XmlElement element = this.GetFirstElement(node);
            if (element == null)
                return "";
            return element.InnerXml;
        }

        /// <summary>
        /// Same conversion as ConvertHTMLToXml, but with the correction converter, and the
        /// corrected tree is turned back into HTML form. isCorrected becomes true if the custom tag
        /// conversion, the schema, the converter's HasSignificantChanges or the replacement of
        /// spaces in empty paragraphs changed anything.
        /// </summary>
        public string CorrectHTMLString(string html, bool useInnerHTML, out bool isCorrected)
        {
            isCorrected = false;
            if (String.IsNullOrEmpty(html))
                return "";
            this.EnsureSchema();
            string xml = this.fCorrectionConverter.Convert(html);
            if (!Common.TextContainsTags(xml))
                return xml;
            xml = this.fCustomTags.ConvertToXML(xml, ref isCorrected);
            XmlNode node = this.fSchema.CheckText(xml, ref isCorrected, true);
            this.fCustomTags.ConvertToHTML(node);
            Common.SetEmptyElements(node);
            // Input without tags returns earlier, at the TextContainsTags check, so in that case
            // the converter's HasSignificantChanges is never added to isCorrected.
            isCorrected = isCorrected | this.fCorrectionConverter.HasSignificantChanges;
            this.ReplaceSpaceInEmptyParagraphs(node, ref isCorrected);
            // useInnerHTML serializes the children of the first element under the checked node.
            // Otherwise it serializes the children of the checked node itself, and an empty string
            // is returned when that node is not an element.
            XmlElement element = useInnerHTML ? this.GetFirstElement(node) : node as XmlElement;
            if (element != null)
                return element.InnerXml;
            return "";
        }

        public bool LoadXmlDocument(XmlDocument xmlDoc, string xml, bool autofix, bool useXhtmlDtd, ConvertExtraWhitespacesMode convertExtraWhitespacesMode)
        {
            return this.LoadXmlDocument(xmlDoc, xml, autofix, useXhtmlDtd, convertExtraWhitespacesMode, this.IsStrict());
        }

        public List<ValidateError> ValidateErrors
        {
            get { return this.fErrors; }
        }

        /// <summary>
        /// Returns false only when the user cancels the error dialog; every other path returns
        /// true. If validation still fails after all attempts, the document holds a generated error
        /// page listing the messages instead of the input.
        /// </summary>
        internal bool LoadXmlDocument(XmlDocument xmlDoc, string xml, bool autofix, bool useXhtmlDtd, ConvertExtraWhitespacesMode convertExtraWhitespacesMode, bool strict)
        {
            this.EnsureSchema(strict);
            bool isValid = true;
            bool isFixed = false;
            // With autofix the converter for the chosen DTD runs before validation. It can report
            // the text as invalid, and then validation is skipped entirely.
            if (autofix)
                xml = useXhtmlDtd ? this.fXhtmlDtdConverter.Convert(xml, out isValid) : this.fHtmlDtdConverter.Convert(xml, out isValid);
            if (isValid)
                isValid = this.LoadAndValidate(xmlDoc, xml, autofix, true, !useXhtmlDtd, strict);

            // Without autofix an invalid document is first shown to the user, who may let the
            // converter repair it.
            if (!isValid && !autofix)
            {
                // Cancel stops here and returns false without post-processing the document.
                if (this.fEditorSink.ShowMessageBox(this.GetErrorsText(false), MessageBoxButtons.OKCancel, MessageBoxIcon.None) == DialogResult.Cancel)
                    return false;
                try
                {
                    // The repair pass uses clearErrors false, so the messages from the first pass
                    // stay in fErrors for the error page. An empty result is loaded as a bare html
                    // element instead.
                    string fixedXml = useXhtmlDtd ? this.fXhtmlDtdConverter.Convert(xml, out isValid) : this.fHtmlDtdConverter.Convert(xml, out isValid);
                    if (isValid)
                        isValid = this.LoadAndValidate(xmlDoc, Common.IsEmptyXml(fixedXml) ? "<html></html>" : fixedXml, true, false, useXhtmlDtd, strict);
                    // isFixed is set even when the repaired text still fails validation; it later
                    // makes SetDirty run if the document is post-processed.
                    isFixed = true;
                }
                catch
                {
                    isValid = false;
                }
            }

            if (!isValid)
            {
                // The inner Format places the resource template inside the body, and the outer
                // Format then fills any {0} in that template with the errors as HTML, separated by
                // br tags. The template differs for opening (autofix) and for design, and empty
                // input gets an empty body.
                string errorPage = String.Format(String.Format("<html><body>{0}</body></html>", Common.IsEmptyXml(xml) ? "" : autofix ? StringResources.sErrorPageOnOpen : StringResources.sErrorPageOnDesign), this.GetErrorsText(true));
                string errorXml = this.fXhtmlDtdConverter.Convert(errorPage);
                // The error page is loaded with autofix, so schema corrections apply to it. Its
                // result is ignored and the load counts as valid, so post-processing still runs.
                this.LoadAndValidate(xmlDoc, errorXml, true, false, false, strict);
                isValid = true;
            }

            if (isValid)
            {
                this.PostProcessDocument(xmlDoc, convertExtraWhitespacesMode);
                if (isFixed)
                    this.fEditorSink.SetDirty(true);
            }
            // Reaching this point means the document holds either the input, a repaired version of
            // it, or the error page.
            return true;
        }

        /// <summary>
        /// Loads into a throwaway document without autofix, with errors cleared first, and hands
        /// out a copy of fErrors so that later loads cannot change the caller's list.
        /// </summary>
        internal bool Validate(string xml, out List<ValidateError> errors)
        {
            errors = new List<ValidateError>();
            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.XmlResolver = null;
            bool result = this.LoadAndValidate(document, xml, false, true, false, this.IsStrict());
            errors = new List<ValidateError>(this.fErrors);
            return result;
        }

        /// <summary>
        /// Validates once. If any message was recorded, warnings included, it reloads the same
        /// document through LoadXmlDocument with autofix and the XHTML DTD converter, and leaves
        /// whitespace untouched.
        /// </summary>
        internal XmlDocument Fix(string xml, out bool hasErrors)
        {
            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.XmlResolver = null;
            this.LoadAndValidate(document, xml, false, true, false, this.IsStrict());
            hasErrors = this.fErrors.Count > 0;
            if (hasErrors)
                this.LoadXmlDocument(document, xml, true, true, ConvertExtraWhitespacesMode.Allow);
            return document;
        }

        /// <summary>
        /// Visits children before the node's own attributes, depth first. hasChanges is only ever
        /// set to true, so the caller has to start it at false.
        /// </summary>
        internal void ConvertPathsToRelative(XmlNode node, string oldFileName, string newFileName, ref bool hasChanges)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
                this.ConvertPathsToRelative(node.ChildNodes[i], oldFileName, newFileName, ref hasChanges);

            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Specified && (attribute.Name == "src" || attribute.Name == "href"))
                    {
                        string path = attribute.Value;
                        // A relative path is first anchored to the directory of the old file, so
                        // that CorrectUri receives a path it can resolve against newFileName.
                        if (Common.IsRelativePath(path) && !String.IsNullOrEmpty(oldFileName))
                            path = Path.Combine(Path.GetDirectoryName(oldFileName), path);
                        // The attribute is written only if CorrectUri succeeds and the value
                        // differs from the original by more than letter case.
                        if (Common.CorrectUri(newFileName, ref path) && String.Compare(attribute.Value, path, true) != 0)
                        {
                            hasChanges = true;
                            attribute.Value = path;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives empty paragraph-type elements a non-breaking space as content, so they keep their
        /// height when shown.
        /// </summary>
        internal void ProcessEmptyParagraphTags(XmlNode node, ref bool hasChanges)
        {
            XHTMLSchema.Element element = this.GetSchemaElement(node.Name);
            // Unknown and inline elements are skipped together with their whole subtree.
            if (element == null || element.IsInlineLevelElement())
                return;

            // Children are visited last to first, so a child that gets replaced or extended does
            // not disturb the indexes still to be visited.
            for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
                this.ProcessEmptyParagraphTags(node.ChildNodes[i], ref hasChanges);

            // A paragraph-type element that has no children receives a new nbsp text node. One
            // with a single child is checked further: the child counts as blank if it is a
            // Whitespace or SignificantWhitespace node, or a Text node whose InnerXml is one
            // whitespace character other than a non-breaking space.
            if (element.IsParagraphElement() && !element.IsEmptyElement())
            {
                if (node.ChildNodes.Count == 0)
                {
                    hasChanges = true;
                    node.AppendChild(node.OwnerDocument.CreateTextNode(Nbsp.ToString()));
                    return;
                }
                if (node.ChildNodes.Count == 1)
                {
                    XmlNode childNode = node.ChildNodes[0];
                    bool isWhiteSpace = childNode.NodeType == XmlNodeType.Whitespace || childNode.NodeType == XmlNodeType.SignificantWhitespace;
                    if (!isWhiteSpace && childNode.NodeType == XmlNodeType.Text)
                    {
                        string text = childNode.InnerXml ?? String.Empty;
                        isWhiteSpace = text.Length == 1 && Char.IsWhiteSpace(text[0]) && text[0] != Nbsp;
                    }
                    if (isWhiteSpace)
                    {
                        hasChanges = true;
                        node.ReplaceChild(node.OwnerDocument.CreateTextNode(Nbsp.ToString()), childNode);
                    }
                }
            }
        }

        /// <summary>
        /// The body counts as empty only when it has no child nodes at all; a body holding only
        /// whitespace text is left alone. An empty body receives a p containing a non-breaking
        /// space, in the root's namespace.
        /// </summary>
        internal void CheckEmptyBody(XmlDocument doc)
        {
            XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
            XmlElement root = doc.DocumentElement;
            nsManager.AddNamespace("xhtml", root.NamespaceURI);
            nsManager.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);
            XmlElement body = root.SelectSingleNode("//xhtml:body", nsManager) as XmlElement;
            if (body == null || body.ChildNodes.Count != 0)
                return;

            XmlElement paragraph = doc.CreateElement("p", root.NamespaceURI);
            body.AppendChild(paragraph);
            paragraph.AppendChild(doc.CreateTextNode(Nbsp.ToString()));
        }

        /// <summary>
        /// Rewrites media paths in flash markup. Returns the whole converted document when at least
        /// one path changed, and null otherwise, so callers can tell that nothing needs replacing.
        /// </summary>
        internal string CorrectObjectTag(string html)
        {
            bool hasChanges = false;
            string xml = this.fCorrectionConverter.Convert(html);
            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.XmlResolver = null;
            document.LoadXml(xml);
            // Only direct children of the root are checked. A param named movie or src, ignoring
            // case, has its value attribute rewritten, and an embed has its src rewritten.
            foreach (XmlNode node in document.DocumentElement)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;

                string attributeName = null;
                if (element.Name == "param")
                {
                    string name = element.GetAttribute("name");
                    if (String.Compare(name, "movie", true) == 0 || String.Compare(name, "src", true) == 0)
                        attributeName = "value";
                }
                else if (element.Name == "embed")
                    attributeName = "src";

                if (attributeName != null)
                {
                    // Common.GetLocalMediaPath works from the sink's project, media and document
                    // paths; a null result leaves the attribute unchanged.
                    string path = Common.GetLocalMediaPath(element.GetAttribute(attributeName), this.fEditorSink.GetProjectPath(), this.fEditorSink.GetMediaPath(), this.fEditorSink.GetDocPath());
                    if (path != null)
                    {
                        element.SetAttribute(attributeName, path);
                        hasChanges = true;
                    }
                }
            }
            if (!hasChanges)
                return null;
            return document.OuterXml;
        }

        /// <summary>
        /// Attribute fixes applied right after each load. A document without a root element is
        /// skipped.
        /// </summary>
        internal void CorrectAttributes(XmlDocument document, bool correctHTMLAttributes, bool strict)
        {
            XmlElement root = document.DocumentElement;
            if (root == null)
                return;
            XmlNamespaceManager nsManager = new XmlNamespaceManager(document.NameTable);
            nsManager.AddNamespace("xhtml", root.NamespaceURI);

            // Only in transitional mode are rel-encoded targets turned into real target
            // attributes.
            if (!strict)
            {
                foreach (XmlNode node in root.SelectNodes("//xhtml:a[@rel]", nsManager))
                {
                    XmlElement anchor = node as XmlElement;
                    if (anchor == null)
                        continue;
                    string rel = anchor.GetAttribute("rel");
                    string target = anchor.GetAttribute("target");
                    // Example: rel="c1_top" with no target becomes target="_top" and the rel is
                    // removed. A rel holding any other suffix, or an anchor that already has a
                    // target, is left untouched.
                    if (!String.IsNullOrEmpty(rel) && String.IsNullOrEmpty(target) && rel.StartsWith(RelTargetPrefix))
                    {
                        string value = rel.Remove(0, RelTargetPrefix.Length);
                        if (String.Compare(value, "_self") == 0 || String.Compare(value, "_top") == 0 || String.Compare(value, "_blank") == 0 || String.Compare(value, "_parent") == 0)
                        {
                            anchor.RemoveAttribute("rel");
                            anchor.SetAttribute("target", value);
                        }
                    }
                }
            }

            // For a block-level element whose schema definition lacks an align attribute, the
            // value is copied to the nearest enclosing td or th, unless that cell already has an
            // align. The element keeps its own align here.
            if (correctHTMLAttributes)
            {
                foreach (XmlNode node in root.SelectNodes("//xhtml:*[@align]", nsManager))
                {
                    XmlElement element = node as XmlElement;
                    if (element == null)
                        continue;
                    XHTMLSchema.Element schemaElement = this.GetSchemaElement(element.Name);
                    if (schemaElement != null && schemaElement.IsBlockLevelElement() && !schemaElement.Attributes.ContainsKey("align"))
                    {
                        string align = element.GetAttribute("align");
                        if (!String.IsNullOrEmpty(align))
                        {
                            XmlElement cell = XmlNodeHelper.GetParentWithName(element, CellElementNames) as XmlElement;
                            if (cell != null && !cell.HasAttribute("align"))
                                cell.SetAttribute("align", align);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: directly after SetIDs the first call returns Const.IDs.PrefixTempID followed by
        /// "1", the next one the prefix followed by "2".
        /// </summary>
        internal string GetNextID()
        {
            this.fLastID++;
            return Const.IDs.PrefixTempID + this.fLastID;
        }

        /// <summary>
        /// Restarts temporary numbering and walks the document in pre-order, recording every id
        /// already handed out in the table so that later duplicates can be detected.
        /// </summary>
        internal void SetIDs(XmlDocument document)
        {
            this.fLastID = 0;
            Hashtable ids = new Hashtable();
            this.SetIDs(document.DocumentElement, ids);
        }

        internal void SetIDs(XmlNode node, Hashtable ids)
        {
            if (node == null)
                return;
            if (node is XmlElement)
                this.CreateID(node as XmlElement, ids);
            foreach (XmlNode childNode in node.ChildNodes)
                this.SetIDs(childNode, ids);
        }

        internal void RemoveIDs(XmlNode node)
        {
            if (node == null)
                return;
            XmlElement element = node as XmlElement;
            if (element != null && element.GetAttribute(Const.IDs.ID).StartsWith(Const.IDs.PrefixTempID))
                element.RemoveAttribute(Const.IDs.ID);
            foreach (XmlNode childNode in node.ChildNodes)
                this.RemoveIDs(childNode);
        }

        /// <summary>
        /// Fills in a missing id or replaces a duplicate one. Duplicates are found in ids when a
        /// table is given, and otherwise by searching the owner document.
        /// </summary>
        internal void CreateID(XmlElement element, Hashtable ids)
        {
            string id = element.GetAttribute(Const.IDs.ID);
            string newId = null;
            if (!String.IsNullOrEmpty(id))
            {
                // A unique existing id is kept as it is and only recorded in the table.
                if (ids != null && ids.Contains(id) || ids == null && Common.GetXmlElementById(element.OwnerDocument, id) != null)
                {
                    // A duplicate ordinary id gets the smallest numeric suffix that is still free:
                    // if "intro" is taken, "intro1" is tried, then "intro2", and so on. A
                    // duplicate temporary id simply gets a new temporary id.
                    if (!id.StartsWith(Const.IDs.PrefixTempID))
                    {
                        int index = 1;
                        do
                        {
                            newId = id + index;
                            index++;
                        }
                        while (ids != null ? ids.Contains(newId) : Common.GetXmlElementById(element.OwnerDocument, newId) != null);
                    }
                    else
                        newId = this.GetNextID();
                }
            }
            else
                newId = this.GetNextID();

            if (newId != null)
            {
                element.SetAttribute(Const.IDs.ID, newId);
                id = newId;
            }
            // The final id, whether kept or new, goes into the table so later elements see it as
            // taken.
            if (ids != null)
                ids[id] = null;
        }

        /// <summary>
        /// A paragraph-type element whose only child is a text node holding exactly one space gets
        /// that space replaced by a non-breaking space. The walk does not descend below an element
        /// it has just fixed.
        /// </summary>
        private void ReplaceSpaceInEmptyParagraphs(XmlNode node, ref bool isCorrected)
        {
            XHTMLSchema.Element element = this.GetSchemaElement(node.Name);
            if (element != null && element.IsParagraphElement() && node.ChildNodes.Count == 1 && node.FirstChild != null &&
                XmlNodeHelper.IsTextNode(node.FirstChild) && node.FirstChild.Value == " ")
            {
                node.ReplaceChild(node.OwnerDocument.CreateTextNode(Nbsp.ToString()), node.FirstChild);
                isCorrected = true;
                return;
            }
            foreach (XmlNode childNode in node)
                this.ReplaceSpaceInEmptyParagraphs(childNode, ref isCorrected);
        }

        /// <summary>
        /// Post-processing applied to every pasted node, recursively, including text nodes, for
        /// which the element-only steps return at once.
        /// </summary>
        private void PostProcessPastedNode(XmlNode node, ConvertExtraWhitespacesMode mode, string url)
        {
            bool insidePre = false;
            for (XmlNode p = node.ParentNode; p != null; p = p.ParentNode)
                if (p.Name == "pre")
                {
                    insidePre = true;
                    break;
                }
            // Whitespace is kept as it is anywhere under a pre ancestor. Only this node's own text
            // children are processed, because this method does the recursion itself.
            if (!insidePre)
                this.ConvertExtraWhitespaces(node, mode, false);
            this.CorrectFlashObject(node);
            this.CorrectUris(node, url);
            // All changes to this node's children happen before this loop, so the enumeration runs
            // over the corrected child list.
            foreach (XmlNode childNode in node)
                this.PostProcessPastedNode(childNode, mode, url);
        }

        private void ConvertExtraWhitespaces(XmlNode node, ConvertExtraWhitespacesMode mode)
        {
            this.ConvertExtraWhitespaces(node, mode, true);
        }

        /// <summary>
        /// Skips non-elements and script, style and pre elements, including everything below them.
        /// Reads fSchema directly, so callers must have built the schema first.
        /// </summary>
        private void ConvertExtraWhitespaces(XmlNode node, ConvertExtraWhitespacesMode mode, bool recursive)
        {
            if (node.NodeType != XmlNodeType.Element)
                return;
            if (node.Name == "script" || node.Name == "style" || node.Name == "pre")
                return;

            // Text is rewritten only under an element the schema allows to contain text. Unknown
            // elements still lose their insignificant whitespace.
            XHTMLSchema.Element element = this.fSchema.GetElement(node.Name);
            bool canContainText = element != null && element.CanContainText();
            List<XmlNode> nodesToRemove = new List<XmlNode>();
            Hashtable nodesToReplace = new Hashtable();

            // Removals and replacements are collected and applied after the loop, because changing
            // the child list while enumerating it would break the enumeration.
            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == XmlNodeType.Text || childNode.NodeType == XmlNodeType.Whitespace || childNode.NodeType == XmlNodeType.SignificantWhitespace)
                {
                    if (this.IsUnsignificantWhiteSpace(childNode))
                        nodesToRemove.Add(childNode);
                    else if (canContainText)
                    {
                        string text = childNode.Value;
                        StringBuilder builder = new StringBuilder(text);
                        // Line breaks count as a change on their own. "\r\n" and "\n\r" are
                        // replaced before the single characters, so each pair becomes one space
                        // instead of two.
                        bool changed = text.IndexOfAny(LineBreakChars) >= 0;
                        if (changed)
                        {
                            builder.Replace("\r\n", " ");
                            builder.Replace("\n\r", " ");
                            builder.Replace("\n", " ");
                            builder.Replace("\r", " ");
                            builder.Replace("\t", " ");
                            text = builder.ToString();
                        }

                        int index = 0;
                        int removedCount = 0;
                        int length = text.Length;
                        bool hasNbsp = false;
                        while (index < length)
                        {
                            // Each pass finds a run of two or more spaces. The first space of the
                            // run is kept, and each further space is handled according to mode.
                            index = text.IndexOf("  ", index);
                            if (index < 0)
                                break;
                            changed = true;
                            int next = index + 1;
                            for (; next < length && text[next] == ' '; next++)
                            {
                                // Remove mode indexes through text, which does not change, while
                                // builder shrinks. removedCount shifts each position back.
                                // Example: "a   b" deletes builder[2] twice, leaving "a b".
                                if (mode == ConvertExtraWhitespacesMode.Remove)
                                {
                                    builder.Remove(next - removedCount, 1);
                                    removedCount++;
                                }
                                else if (mode == ConvertExtraWhitespacesMode.ToNBSP)
                                {
                                    // ToNBSP turns every space of the run except the last into a
                                    // non-breaking space. Example: "a   b" becomes "a", two nbsp,
                                    // one space, then "b". Allow mode leaves the run as it is but
                                    // still marks the text as changed.
                                    builder[next - 1] = Nbsp;
                                    hasNbsp = true;
                                }
                            }
                            index = next;
                        }

                        // A text node left empty is removed. A Whitespace or SignificantWhitespace
                        // node can hold only XML whitespace, so when non-breaking spaces were
                        // added its value goes into a new Text node instead of being assigned.
                        changed |= this.TrimLeadingSpace(childNode, builder);
                        if (changed)
                        {
                            if (builder.Length == 0)
                                nodesToRemove.Add(childNode);
                            else if (hasNbsp && (childNode.NodeType == XmlNodeType.Whitespace || childNode.NodeType == XmlNodeType.SignificantWhitespace))
                                nodesToReplace[childNode] = builder.ToString();
                            else
                                childNode.Value = builder.ToString();
                        }
                    }
                }
                else if (recursive)
                    this.ConvertExtraWhitespaces(childNode, mode);
            }

            // Removal goes through XmlNodeHelper.RemoveNode, and replacement through ReplaceNode
            // with false as its third argument.
            foreach (XmlNode nodeToRemove in nodesToRemove)
                XmlNodeHelper.RemoveNode(nodeToRemove);
            foreach (XmlNode nodeToReplace in nodesToReplace.Keys)
            {
                XmlNode textNode = nodeToReplace.OwnerDocument.CreateTextNode(nodesToReplace[nodeToReplace] as string);
                XmlNodeHelper.ReplaceNode(nodeToReplace, textNode, false);
            }
        }

        /// <summary>
        /// Drops one leading space when the text is the first child of a block-level element or
        /// directly follows a br. Returns whether anything was removed.
        /// </summary>
        private bool TrimLeadingSpace(XmlNode node, StringBuilder builder)
        {
            if (builder.Length == 0 || builder[0] != ' ')
                return false;

            bool trim = false;
            XmlNode previousNode = node.PreviousSibling;
            if (previousNode == null)
            {
                XmlNode parentNode = node.ParentNode;
                XHTMLSchema.Element parentElement = parentNode != null ? this.GetSchemaElement(parentNode.Name) : null;
                if (parentElement != null && parentElement.IsBlockLevelElement())
                    trim = true;
            }
            else if (previousNode.Name == "br")
                trim = true;

            if (trim)
                builder.Remove(0, 1);
            return trim;
        }

        /// <summary>
        /// Normalizes the param children of a flash object, recognized by its classid matching
        /// Const.CLSID.FlashPlayer, ignoring case. Children other than param elements are left
        /// alone.
        /// </summary>
        private void CorrectFlashObject(XmlNode node)
        {
            XmlElement element = node as XmlElement;
            if (element == null || element.Name != "object")
                return;
            if (String.Compare(element.GetAttribute("classid") ?? "", Const.CLSID.FlashPlayer, true) != 0)
                return;

            List<XmlNode> nodesToRemove = new List<XmlNode>();
            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType != XmlNodeType.Element || childNode.Name != "param")
                    continue;
                XmlElement param = childNode as XmlElement;
                if (param == null)
                    continue;

                string name = param.GetAttribute("name") ?? "";
                bool isKnown = false;
                // A known name is rewritten to its canonical spelling. For play and loop the
                // values "-1" and "0" become "true" and "false", and any other value is kept.
                foreach (string flashParam in FlashParams)
                {
                    if (String.Compare(flashParam, name, true) == 0)
                    {
                        if (flashParam != name)
                            param.SetAttribute("name", flashParam);
                        if (flashParam == "play" || flashParam == "loop")
                        {
                            string value = param.GetAttribute("value") ?? "";
                            string newValue = "";
                            if (value == "-1")
                                newValue = "true";
                            else if (value == "0")
                                newValue = "false";
                            if (newValue != "")
                                param.SetAttribute("value", newValue);
                        }
                        isKnown = true;
                        break;
                    }
                }
                // Params with any other name are removed once the scan is done, so the loop is not
                // disturbed.
                if (!isKnown)
                    nodesToRemove.Add(childNode);
            }
            foreach (XmlNode nodeToRemove in nodesToRemove)
                XmlNodeHelper.RemoveNode(nodeToRemove);
        }

        /// <summary>
        /// Rewrites src and href attributes through Common.CorrectUri against the paste source url.
        /// </summary>
        private void CorrectUris(XmlNode node, string url)
        {
            if (node.NodeType != XmlNodeType.Element)
                return;
            foreach (XmlAttribute attribute in node.Attributes)
            {
                // Nothing is rewritten while the sink reports no file name for the current
                // document.
                if (!String.IsNullOrEmpty(this.fEditorSink.GetFileName()) && attribute.Specified &&
                    (attribute.Name == "src" || attribute.Name == "href"))
                {
                    string value = attribute.Value;
                    if (Common.CorrectUri(url, ref value))
                        attribute.Value = value;
                }
            }
        }

        /// <summary>
        /// Makes sure the head has a charset meta and reports the document's encoding, UTF-8 by
        /// default. Returns whether the meta was added or rewritten. Expects the document to
        /// contain a head.
        /// </summary>
        internal bool CorrectCharset(XmlDocument xmlDoc, bool convertToUTF8, out Encoding encoding)
        {
            bool isCorrected = false;
            encoding = Encoding.UTF8;
            XmlElement root = xmlDoc.DocumentElement;
            XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDoc.NameTable);
            nsManager.AddNamespace("xhtml", root.NamespaceURI);
            nsManager.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);
            XmlElement head = root.SelectSingleNode("//xhtml:head", nsManager) as XmlElement;
            XmlNodeList metaNodes = head.SelectNodes("//xhtml:meta[@http-equiv]", nsManager);
            // With no http-equiv meta at all, a UTF-8 Content-Type meta is appended to the head.
            // When some http-equiv meta exists but none is Content-Type, nothing is added.
            if (metaNodes.Count == 0)
            {
                XmlElement meta = xmlDoc.CreateElement("meta", root.NamespaceURI);
                meta.SetAttribute("http-equiv", "Content-Type");
                meta.SetAttribute("content", "text/html; charset=utf-8");
                head.AppendChild(meta);
                isCorrected = true;
            }
            else
            {
                string utf8Charset = "charset=utf-8";
                foreach (XmlElement meta in metaNodes)
                {
                    if (meta.GetAttribute("http-equiv").ToLowerInvariant() == "content-type")
                    {
                        string content = meta.GetAttribute("content").ToLowerInvariant();
                        // When conversion is requested, a Content-Type meta without
                        // "charset=utf-8" (compared in lower case) is rewritten to UTF-8.
                        // Otherwise the encoding is read from the meta's markup, and with several
                        // such metas the last one wins.
                        if (convertToUTF8 && !content.Contains(utf8Charset))
                        {
                            meta.SetAttribute("content", "text/html; charset=utf-8");
                            isCorrected = true;
                        }
                        else
                            encoding = XHTMLUtils.GetEncodingFromText(meta.OuterXml);
                    }
                }
            }
            return isCorrected;
        }

        /// <summary>
        /// A script whose type, after trimming, is exactly "text/css" has its type changed to
        /// "text/javascript". Documents without a head are skipped.
        /// </summary>
        private void CorrectScriptTypes(XmlNode node, ref bool isCorrected)
        {
            XmlNamespaceManager nsManager = new XmlNamespaceManager(node.OwnerDocument.NameTable);
            nsManager.AddNamespace("xhtml", node.NamespaceURI);
            XmlElement head = node.SelectSingleNode("//xhtml:head", nsManager) as XmlElement;
            if (head == null)
                return;
            foreach (XmlNode scriptNode in head.SelectNodes("//xhtml:script[@type]", nsManager))
            {
                XmlElement script = scriptNode as XmlElement;
                if (script != null && script.HasAttribute("type") && String.Compare(script.GetAttribute("type").Trim(), "text/css") == 0)
                {
                    script.SetAttribute("type", "text/javascript");
                    isCorrected = true;
                }
            }
        }

        /// <summary>
        /// These schema accessors build the schema on first use, with the sink's current
        /// strictness.
        /// </summary>
        public XHTMLSchema.Element GetSchemaElement(string name)
        {
            this.EnsureSchema();
            return this.fSchema.GetElement(name);
        }

        public List<XHTMLSchema.Element> GetSchemaElements(ulong flags)
        {
            this.EnsureSchema();
            return this.fSchema.GetElements(flags);
        }

        public XHTMLSchema.StyleAttribute GetStyleAttribute(string name)
        {
            this.EnsureSchema();
            return this.fSchema.GetStyleAttribute(name);
        }

        internal CustomTagSupport CustomTags
        {
            get { return this.fCustomTags; }
            set { this.fCustomTags = value; }
        }

        internal XmlNode GetRealSibling(XmlNode node, bool forward)
        {
            return this.GetRealSibling(node, forward, true);
        }

        /// <summary>
        /// Steps past insignificant whitespace to the neighbouring node. With useAllElements false
        /// it also steps over col and colgroup elements. Returns null at either end.
        /// </summary>
        internal XmlNode GetRealSibling(XmlNode node, bool forward, bool useAllElements)
        {
            if (node == null)
                return null;
            node = forward ? node.NextSibling : node.PreviousSibling;
            while (node != null && (useAllElements ? this.IsUnsignificantWhiteSpace(node) : this.IsUnsignificantNode(node)))
                node = forward ? node.NextSibling : node.PreviousSibling;
            return node;
        }

        /// <summary>
        /// A col or colgroup element, or text that IsUnsignificantWhiteSpace rejects.
        /// </summary>
        internal bool IsUnsignificantNode(XmlNode node)
        {
            return node != null && (node.Name == "col" || node.Name == "colgroup") || this.IsUnsignificantWhiteSpace(node);
        }

        /// <summary>
        /// Decides whether whitespace-only text can be dropped without changing the rendering. Text
        /// that contains real text, and nodes that are not text, are never insignificant. Expects
        /// the node to have a parent.
        /// </summary>
        internal bool IsUnsignificantWhiteSpace(XmlNode node)
        {
            if (node == null || !XmlNodeHelper.IsTextNode(node) || Common.HasRealText(node.Value))
                return false;

            XHTMLSchema.Element parentElement = this.GetSchemaElement(node.ParentNode.Name);
            // Whitespace inside an unknown element, or inside one that cannot hold text, is always
            // insignificant.
            if (parentElement == null || !parentElement.CanContainText())
                return true;

            // Inside an inline element the text counts as insignificant when only whitespace and
            // comments separate it from the start or the end of the nearest block-level ancestor.
            // Without such an ancestor it is kept.
            if (parentElement.IsInlineLevelElement())
            {
                XmlNode blockNode = node;
                XHTMLSchema.Element blockElement = null;
                do
                {
                    blockNode = blockNode.ParentNode;
                    blockElement = blockNode != null ? this.GetSchemaElement(blockNode.Name) : null;
                }
                while (blockElement != null && !blockElement.IsBlockLevelElement());

                // The neighbour search is limited to blockNode. Reaching null or the block node
                // itself means the text is at the edge of the block.
                if (blockElement != null)
                {
                    XmlNode previousNode = node;
                    do
                    {
                        previousNode = XmlNodeHelper.GetPreviousXmlNode(previousNode, blockNode, false);
                    }
                    while (previousNode != null && IsWhiteSpaceOrComment(previousNode));
                    if (previousNode == null || previousNode == blockNode)
                        return true;

                    XmlNode nextNode = node;
                    do
                    {
                        nextNode = XmlNodeHelper.GetNextXmlNode(nextNode, blockNode, false);
                    }
                    while (nextNode != null && IsWhiteSpaceOrComment(nextNode));
                    if (nextNode == null || nextNode == blockNode)
                        return true;
                }
                return false;
            }

            // Inside a block, the nearest siblings are found by skipping whitespace and comments.
            // The text is insignificant after a br, or when either neighbour is missing, unknown
            // to the schema or block-level. Example: in p, b, space, i the space sits between two
            // inline elements and is kept.
            XmlNode previousSibling = node.PreviousSibling;
            while (previousSibling != null && IsWhiteSpaceOrComment(previousSibling))
                previousSibling = previousSibling.PreviousSibling;
            XmlNode nextSibling = node.NextSibling;
            while (nextSibling != null && IsWhiteSpaceOrComment(nextSibling))
                nextSibling = nextSibling.NextSibling;

            if (previousSibling != null && previousSibling.Name == "br")
                return true;

            XHTMLSchema.Element previousElement = previousSibling != null ? this.GetSchemaElement(previousSibling.Name) : null;
            XHTMLSchema.Element nextElement = nextSibling != null ? this.GetSchemaElement(nextSibling.Name) : null;
            return previousElement == null || previousElement.IsBlockLevelElement() || nextElement == null || nextElement.IsBlockLevelElement();
        }

        private static bool IsWhiteSpaceOrComment(XmlNode node)
        {
            return node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace || node.NodeType == XmlNodeType.Comment;
        }

        /// <summary>
        /// StyleType is used as flags, and any matching flag is enough. Block covers paragraph,
        /// block-container, list and table elements. Any accepts every element the schema knows.
        /// </summary>
        internal bool IsTagOfStyleType(string name, StyleType styleType)
        {
            XHTMLSchema.Element element = this.GetSchemaElement(name);
            if (element == null)
                return false;
            if (styleType == StyleType.Any)
                return true;
            if ((styleType & StyleType.Inline) != 0 && element.IsInlineLevelElement())
                return true;
            if ((styleType & StyleType.List) != 0 && element.IsListElement())
                return true;
            if ((styleType & StyleType.Table) != 0 && element.IsTableElement())
                return true;
            return (styleType & StyleType.Block) != 0 &&
                (element.IsParagraphElement() || element.IsBlockContainerElement() || element.IsListElement() || element.IsTableElement());
        }

        /// <summary>
        /// True only when the schema knows the element and the lowest bit of its Flags is set.
        /// </summary>
        internal bool IsInlineElement(string name)
        {
            XHTMLSchema.Element element = this.GetSchemaElement(name);
            return element != null && (element.Flags & 1ul) != 0ul;
        }

        /// <summary>
        /// Uses the AllowAdHocTags setting, so the first attempt may register unknown tags.
        /// </summary>
        private bool LoadAndValidate(XmlDocument document, string xml, bool autofix, bool clearErrors, bool correctHTMLAttributes, bool strict)
        {
            return this.LoadAndValidate(document, xml, autofix, clearErrors, correctHTMLAttributes, strict, this.fAllowAdHocTags);
        }

        /// <summary>
        /// Loads xml into document with DTD validation and returns true when it is free of
        /// validation errors, or when autofix repaired it through the schema. Errors are collected
        /// only when clearErrors is true; otherwise the messages of this pass are dropped and
        /// fErrors stays as it was.
        /// </summary>
        private bool LoadAndValidate(XmlDocument document, string xml, bool autofix, bool clearErrors, bool correctHTMLAttributes, bool strict, bool allowAdHocTags)
        {
            if (clearErrors)
                this.fErrors.Clear();
            this.fValidationErrors.Clear();

            // The input's doctype is replaced so that validation always uses the DTD file written
            // by WriteDtd.
            xml = Common.ReplaceDocType(xml, this.fDocType);
            StringReader stringReader = new StringReader(xml);
            XmlReaderSettings settings = new XmlReaderSettings();
            // The resolver grants only read access to the DTD file, so references to any other
            // external resource fail to resolve.
            settings.XmlResolver = this.CreateDtdResolver();
            settings.ValidationType = ValidationType.DTD;
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.ValidationEventHandler += new ValidationEventHandler(this.OnValidationEvent);
            settings.IgnoreWhitespace = false;
            XmlReader reader = XmlReader.Create(stringReader, settings);

            bool result = false;
            try
            {
                // Attribute, table and comment fixes run on every successful load, before the
                // errors are evaluated. Validation errors still describe the input as it was read.
                document.Load(reader);
                this.CorrectAttributes(document, correctHTMLAttributes, strict);
                TableRequiredTagsFixer tableFixer = new TableRequiredTagsFixer(document);
                tableFixer.Execute();
                using (CommentTagsFixer commentFixer = new CommentTagsFixer(document, this))
                {
                    commentFixer.Execute(true);
                }

                // Any validation event counts, warnings included.
                if (this.fValidationErrors.Count > 0)
                {
                    // Unknown elements are registered as ad-hoc custom tags, starting at body or
                    // at the root. If any were added, the schema and DTD are rebuilt and the text
                    // is loaded once more with ad-hoc tags disabled, so this recursion goes at
                    // most one level deep.
                    if (allowAdHocTags)
                    {
                        bool tagsAdded = false;
                        this.fCustomTags.RemoveAdHocTags();
                        this.AddAdHocTags(CustomTagSupport.ElementType.Container, XmlNodeHelper.GetBodyElement(document) ?? document.DocumentElement, ref tagsAdded);
                        if (tagsAdded)
                        {
                            this.ResetSchema();
                            // Returning here skips this level's error merge below; the nested call
                            // merges its own errors.
                            return this.LoadAndValidate(document, xml, autofix, clearErrors, correctHTMLAttributes, strict, false);
                        }
                    }
                    // With autofix the schema corrects the loaded tree and the load counts as
                    // successful. Without it the result stays false.
                    if (autofix)
                    {
                        this.fSchema.CheckNode(document.DocumentElement);
                        result = true;
                    }
                }
                else
                    result = true;
            }
            catch (Exception ex)
            {
                // Parse failures such as malformed XML become one Fatal error with the line and
                // position of the XmlException, or zero for other exceptions. The result stays
                // false.
                if (clearErrors)
                {
                    XmlException xmlException = ex as XmlException;
                    this.fErrors.Add(new ValidateError(ValidateErrorType.Fatal, ex.Message,
                        xmlException != null ? xmlException.LineNumber : 0,
                        xmlException != null ? xmlException.LinePosition : 0,
                        this.fDocType.Length));
                }
            }

            // Validation messages go before any fatal message added above.
            if (clearErrors)
                this.fErrors.InsertRange(0, this.fValidationErrors);
            return result;
        }

        /// <summary>
        /// Built for each load, with the full path of the DTD file as the only readable location.
        /// </summary>
        private XmlResolver CreateDtdResolver()
        {
            PermissionSet permissions = new PermissionSet(PermissionState.None);
            permissions.AddPermission(new FileIOPermission(FileIOPermissionAccess.Read, Path.GetFullPath(this.fDtdFileName)));
            return new XmlSecureResolver(new XmlUrlResolver(), permissions);
        }

        /// <summary>
        /// Warnings map to Warning and everything else to Error. The position comes from the
        /// event's exception.
        /// </summary>
        private void OnValidationEvent(object sender, ValidationEventArgs e)
        {
            this.AddValidationError(e.Severity == XmlSeverityType.Warning ? ValidateErrorType.Warning : ValidateErrorType.Error,
                e.Exception.Message, e.Exception.LineNumber, e.Exception.LinePosition);
        }

        private void AddValidationError(ValidateErrorType errorType, string message, int lineNumber, int linePosition)
        {
            this.fValidationErrors.Add(new ValidateError(errorType, message, lineNumber, linePosition, this.fDocType.Length));
        }

        private void EnsureSchema()
        {
            this.EnsureSchema(this.IsStrict());
        }

        /// <summary>
        /// The strict argument matters only when the schema is created. Later calls reuse the
        /// existing schema whatever they pass, until ResetSchema or LoadCustomization clears it.
        /// </summary>
        private void EnsureSchema(bool strict)
        {
            if (this.fSchema == null)
            {
                this.fSchema = new XHTMLSchema(this, this.fCustomTags, strict);
                this.WriteDtd(strict);
            }
        }

        /// <summary>
        /// Overwrites fDtdFileName with the strict or transitional DTD from resources, after
        /// splicing in the custom tag and attribute definitions.
        /// </summary>
        private void WriteDtd(bool strict)
        {
            string dtd;
            if (strict)
                dtd = Resources.c1_xhtml_strict;
            else
                dtd = Resources.c1_xhtml_transitional;

            // The inline, block and container entity sections are replaced, and the element
            // definitions are inserted just before the CUSTOMTAGS marker, which stays in place.
            if (this.fCustomTags.HasTags())
            {
                dtd = ReplaceSection(dtd, "<!--CUSTOMINLINEBEGIN-->", "<!--CUSTOMINLINEEND-->", this.fCustomTags.DTDEntityInlineTags);
                dtd = ReplaceSection(dtd, "<!--CUSTOMBLOCKBEGIN-->", "<!--CUSTOMBLOCKEND-->", this.fCustomTags.DTDEntityBlockTags);
                dtd = ReplaceSection(dtd, "<!--CUSTOMCONTAINERBEGIN-->", "<!--CUSTOMCONTAINEREND-->", this.fCustomTags.DTDEntityContainerTags);
                int tagsIndex = dtd.IndexOf("<!--CUSTOMTAGS-->");
                dtd = dtd.Substring(0, tagsIndex) + this.fCustomTags.DTDTagsDefinition + dtd.Substring(tagsIndex);
            }
            if (this.fCustomTags.HasAttributes())
                dtd = ReplaceSection(dtd, "<!--CUSTOMATTRIBUTESBEGIN-->", "<!--CUSTOMATTRIBUTESEND-->", this.fCustomTags.DTDAttributesDefinition);

            // The file is truncated and rewritten each time, so the last caller's strictness and
            // tags decide what validation sees.
            using (StreamWriter writer = new StreamWriter(this.fDtdFileName, false))
            {
                writer.Write(dtd);
            }
        }

        /// <summary>
        /// Replaces everything from the start of beginMarker up to endMarker with content. The
        /// begin marker goes away and the end marker stays. Example:
        /// "a&lt;!--B--&gt;x&lt;!--E--&gt;z" becomes "a" + content + "&lt;!--E--&gt;z". Both
        /// markers must be present, since a missing one gives IndexOf -1 and Substring throws.
        /// </summary>
        private static string ReplaceSection(string text, string beginMarker, string endMarker, string content)
        {
            int begin = text.IndexOf(beginMarker);
            int end = text.IndexOf(endMarker);
            return text.Substring(0, begin) + content + text.Substring(end);
        }

        /// <summary>
        /// Walks the element tree. It classifies known elements as inline, block (paragraph-type)
        /// or container, and registers every unknown or ad-hoc element through AddAdHocTag with the
        /// type of its parent. The returned type is passed down to the children.
        /// </summary>
        private void AddAdHocTags(CustomTagSupport.ElementType parentType, XmlNode node, ref bool tagsAdded)
        {
            if (!(node is XmlElement))
                return;

            CustomTagSupport.ElementType elementType;
            XHTMLSchema.Element element = this.fSchema.GetElement(node.Name);
            // Ad-hoc elements from an earlier pass are registered again, which is why
            // RemoveAdHocTags is called first.
            if (element != null && !element.IsAdHoc)
            {
                if (element.IsInlineLevelElement())
                    elementType = CustomTagSupport.ElementType.Inline;
                else if (element.IsParagraphElement())
                    elementType = CustomTagSupport.ElementType.Block;
                else
                    elementType = CustomTagSupport.ElementType.Container;
            }
            else
            {
                tagsAdded = true;
                elementType = this.fCustomTags.AddAdHocTag(parentType, node);
            }
            foreach (XmlNode childNode in node.ChildNodes)
                this.AddAdHocTags(elementType, childNode, ref tagsAdded);
        }

        /// <summary>
        /// Asks the sink for the XHTML type, with Strict as the default answer.
        /// </summary>
        private bool IsStrict()
        {
            return this.fEditorSink.GetXhtmlType(XhtmlType.Strict) == XhtmlType.Strict;
        }

        /// <summary>
        /// Lists every collected message, one per line: br separators for the HTML error page, or
        /// newlines wrapped in the sErrorValidatingDocument text for the message box.
        /// </summary>
        private string GetErrorsText(bool html)
        {
            StringBuilder builder = new StringBuilder();
            foreach (ValidateError error in this.fErrors)
            {
                builder.Append(error.Message);
                builder.Append(html ? "<br />" : "\n");
            }
            if (!html)
                return String.Format(StringResources.sErrorValidatingDocument, builder.ToString());
            return builder.ToString();
        }

        /// <summary>
        /// Returns the first element child, skipping text and other nodes, or null when there is
        /// none.
        /// </summary>
        private XmlElement GetFirstElement(XmlNode node)
        {
            foreach (XmlNode childNode in node)
            {
                if (childNode is XmlElement)
                    return childNode as XmlElement;
            }
            return null;
        }

        /// <summary>
        /// Runs after a successful load. First the charset meta is fixed, converting to UTF-8 by
        /// default. Then whitespace is collapsed unless mode is Allow. Then empty paragraphs are
        /// filled, followed by the empty body, script types and duplicate anchor names.
        /// </summary>
        private void PostProcessDocument(XmlDocument document, ConvertExtraWhitespacesMode mode)
        {
            Encoding encoding;
            this.CorrectCharset(document, this.fEditorSink.GetConvertToUTF8(true), out encoding);
            if (mode != ConvertExtraWhitespacesMode.Allow)
                this.ConvertExtraWhitespaces(document.DocumentElement, mode);

            bool hasChanges = false;
            // Each round of empty-paragraph filling is followed by a schema check, which can
            // restructure the tree and leave new empty paragraphs. The loop stops at the first
            // round with no change, and after 10 rounds at most.
            for (int i = 0; i < 10; i++)
            {
                bool paragraphsChanged = false;
                this.ProcessEmptyParagraphTags(document.DocumentElement, ref paragraphsChanged);
                if (!paragraphsChanged)
                    break;
                hasChanges = true;
                this.fSchema.CheckNode(document.DocumentElement);
            }
            this.CheckEmptyBody(document);
            this.CorrectScriptTypes(document.DocumentElement, ref hasChanges);
            this.CorrectAnchorNames(document);
        }

        /// <summary>
        /// Makes anchor names unique without regard to case. Example: names "Top", "top" and "TOP"
        /// give "Top" (kept, recorded as "top"), then "top2", then "top22".
        /// </summary>
        private void CorrectAnchorNames(XmlDocument document)
        {
            XmlElement root = document.DocumentElement;
            if (root == null)
                return;
            XmlNamespaceManager nsManager = new XmlNamespaceManager(document.NameTable);
            nsManager.AddNamespace("xhtml", root.NamespaceURI);

            List<string> names = new List<string>();
            foreach (XmlNode node in root.SelectNodes("//xhtml:a[@name]", nsManager))
            {
                XmlElement anchor = node as XmlElement;
                if (anchor == null)
                    continue;
                string name = (anchor.GetAttribute("name") ?? String.Empty).ToLowerInvariant();
                if (String.IsNullOrEmpty(name))
                    continue;
                // Only a duplicate is rewritten, and then in lower case with "2" appended until it
                // is free. The first occurrence keeps its original spelling.
                if (names.Contains(name))
                {
                    while (names.Contains(name))
                        name += "2";
                    anchor.SetAttribute("name", name);
                }
                names.Add(name);
            }
        }
    }
}
