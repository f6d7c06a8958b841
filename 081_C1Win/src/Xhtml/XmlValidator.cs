/*
 * Loads, validates and repairs XHTML for an editor. It writes a DTD, either the strict or the
 * transitional resource with custom-tag sections spliced in, to a file. It then loads markup
 * through a DTD-validating XmlReader whose DOCTYPE points at that file, and collects the reader's
 * events as ValidateError entries. After each load, fix-up passes run over the attributes, tables
 * and comment tags, and post-processing handles whitespace, empty paragraphs, the charset meta,
 * script types and bookmark names. The XHTMLSchema object is built lazily by
 * CheckSchemaInitialization, and nulling it forces a rebuild that also rewrites the DTD file, so a
 * change to custom tags must go through LoadCustomization or ResetSchema. HTML strings pass
 * through XHTMLConverter filters, custom-tag conversion and a schema text check before they are
 * returned.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using C1.Win.Xhtml.Parser;

namespace C1.Win.Xhtml
{
    /// <summary>
    /// Holds the DTD file, the lazily built schema, the converters and the error lists shared by
    /// all loads, so calls on one instance are stateful and run one after another against the same
    /// DTD file.
    /// </summary>
    internal class XmlValidator
    {
        /// <summary>
        /// Custom tag definitions. They feed the DTD splice in InitializeDTD, the XML/HTML
        /// conversions and ad-hoc tag registration.
        /// </summary>
        private CustomTagSupport _customTags;
        /// <summary>
        /// Prefix stripped from rel values in CorrectAttributes. For example, rel "c1_blank"
        /// becomes target "_blank".
        /// </summary>
        private const string TargetPrefix = "c1";
        /// <summary>
        /// Namespace given to every xs:* element that the AppendXs helpers create.
        /// </summary>
        const string XsUri = "http://www.w3.org/2001/XMLSchema";
        /// <summary>
        /// Ancestor names searched when CorrectAttributes moves an align value up to the enclosing
        /// table cell.
        /// </summary>
        private static readonly List<string> TableCellNames = new List<string>(new string[]{"td", "th"});
        
        /// <summary>
        /// When true, TryLoadDocument registers unknown elements as ad-hoc custom tags and retries
        /// the load once.
        /// </summary>
        private bool _allowAdHocTags = false;

        /// <summary>
        /// Null means the schema must be rebuilt. ResetSchema and LoadCustomization clear it, and
        /// CheckSchemaInitialization recreates it and rewrites the DTD.
        /// </summary>
        private XHTMLSchema _schema;
        /// <summary>
        /// Used only by ConvertHTMLToXml.
        /// </summary>
        private XHTMLConverter converterHtmlToXml;
        /// <summary>
        /// Used by CorrectHTMLString and CorrectObjectTag. Its HasSignificantChanges flag feeds
        /// isCorrected.
        /// </summary>
        private XHTMLConverter converterHtmlCorrect;
        /// <summary>
        /// Used for loads with the XHTML DTD, for the second load attempt and for building the
        /// error page.
        /// </summary>
        private XHTMLConverter converterXmlLoader;
        /// <summary>
        /// Used when loading with useXhtmlDtd false.
        /// </summary>
        private XHTMLConverter converterHtmlLoader;
        /// <summary>
        /// Errors of the last load that stored errors. Reader validation events are inserted at the
        /// front and a fatal parse error goes last.
        /// </summary>
        private List<ValidateError> _errEvents;
        /// <summary>
        /// Validation events raised by the reader during one load. They are cleared at the start of
        /// every TryLoadDocument.
        /// </summary>
        private List<ValidateError> _xmlReaderEvents;
        /// <summary>
        /// Path of the DTD written by InitializeDTD and referenced by the injected DOCTYPE. The
        /// finalizer deletes it.
        /// </summary>
        private string _dtdTempFileName;
        /// <summary>
        /// DOCTYPE markup substituted into every document before it is loaded. Its length is passed
        /// into each ValidateError.
        /// </summary>
        private string _customDTD;
        /// <summary>
        /// Counter behind GetNextID. SetIDs(XmlDocument) resets it to zero.
        /// </summary>
        private ulong _currentID;

        /// <summary>
        /// An empty dtdFileName gets a fresh temporary file from Path.GetTempFileName. _schema
        /// starts as null, so the DTD file is first written when a schema is first needed.
        /// </summary>
        public XmlValidator(string dtdFileName = "")
        {
            _errEvents = new List<ValidateError>();
            _xmlReaderEvents = new List<ValidateError>();
            _customTags = new CustomTagSupport();
            _dtdTempFileName = (dtdFileName == "") ? Path.GetTempFileName() : dtdFileName;
            // UriKind.Absolute makes a relative dtdFileName throw UriFormatException. LocalPath
            // turns the path into the system form used as the DOCTYPE system id.
            XmlDocumentType xmlDTD = (new XmlDocument()).CreateDocumentType("html", null, new Uri(_dtdTempFileName, UriKind.Absolute).LocalPath, null);
            _customDTD = xmlDTD.OuterXml;
            converterHtmlToXml = new XHTMLConverter(XHTMLConverter.Filter.HTMLToNormalizedXml);
            converterHtmlCorrect = new XHTMLConverter(XHTMLConverter.Filter.CorrectAttributes | XHTMLConverter.Filter.CorrectTags | XHTMLConverter.Filter.Downlevel | XHTMLConverter.Filter.DTD | XHTMLConverter.Filter.FontTag | XHTMLConverter.Filter.HTML | XHTMLConverter.Filter.Tags);
            converterHtmlLoader = new XHTMLConverter(XHTMLConverter.Filter.HTML | XHTMLConverter.Filter.Tags | XHTMLConverter.Filter.DTD);
            converterXmlLoader = new XHTMLConverter(XHTMLConverter.Filter.CorrectAttributes | XHTMLConverter.Filter.CorrectTags | XHTMLConverter.Filter.Downlevel | XHTMLConverter.Filter.DTD);
            _schema = null;
        }
        /// <summary>
        /// Deletes the DTD file on finalization, including a file name the caller supplied. Any
        /// exception is swallowed because finalizers must not throw.
        /// </summary>
        ~XmlValidator()
        {
            try
            {
                File.Delete(_dtdTempFileName);
            }
            catch { }
        }

        private EditorSink _editorSink = new EditorSink();
        /// <summary>
        /// The setter pushes the new sink to the current schema and to the custom tags, so they
        /// share the same host callbacks as this validator.
        /// </summary>
        public EditorSink EditorSink
        {
            get
            {
                return _editorSink; 
            }
            set
            {
                _editorSink = value;
                if (_schema != null)
                    _schema.EditorSink = value;
                if (_customTags != null)
                    _customTags.EditorSink = value;
            }
        }

        /// <summary>
        /// Read by the short TryLoadDocument overload as the default for findAdHocTags.
        /// </summary>
        public bool AllowAdHocTags
        {
            get
            {
                return _allowAdHocTags;
            }
            set
            {
                _allowAdHocTags = value;
            }
        }

        /// <summary>
        /// Rebuilds at once rather than lazily. The rebuild uses the editor's current strict
        /// setting and rewrites the DTD file.
        /// </summary>
        public void ResetSchema()
        {
            _schema = null;
            CheckSchemaInitialization();
        }

        /// <summary>
        /// Checks against the schema without post-processing. The strict mode comes from the editor
        /// sink.
        /// </summary>
        public void CheckNode(XmlNode node)
        {
            CheckNode(node, false);
        }

        public void CheckNode(XmlNode node, bool postProcess)
        {
            CheckNode(node, postProcess, UseStrictDTD());
        }

        /// <summary>
        /// The strict flag only matters when the schema is null. An existing schema is reused
        /// whatever mode it was built with.
        /// </summary>
        internal void CheckNode(XmlNode node, bool postProcess, bool strict)
        {
            CheckSchemaInitialization(strict);
            _schema.CheckNode(node);
            if (postProcess)
            {
                // Post-processing covers the whole owner document, not only the node, and removes
                // repeated spaces.
                PostProcessDocument(node.OwnerDocument, ConvertExtraWhitespacesMode.Remove);
            }
        }

        /// <summary>
        /// Uses the editor's strict setting for the DTD rewrite.
        /// </summary>
        public void LoadCustomization(string info)
        {
            LoadCustomization(info, UseStrictDTD());
        }
        
        /// <summary>
        /// Rewrites the DTD at once so the file matches the new tags, then drops the schema so the
        /// next use rebuilds it from them.
        /// </summary>
        internal void LoadCustomization(string info, bool strict)
        {
            _customTags.Load(info);
            InitializeDTD(strict);
            _schema = null;
        }

        public string ConvertToHTML(string xml, bool convertFragment)
        {
            return ConvertToHTML(xml, convertFragment, true);
        }

		/// <summary>
		/// A fragment returns InnerXml so the wrapper element is dropped. A full document returns
		/// the root's OuterXml.
		/// </summary>
		public string ConvertToHTML(string xml, bool convertFragment, bool convertAnchorsToCustomBookmarks)
        {
            XmlNode node = ConvertToHTMLModeElement(xml, convertFragment, convertAnchorsToCustomBookmarks);
            if (!convertFragment)
                return node.OuterXml;
            else
                return node.InnerXml;
        }

        public XmlElement ConvertToHTMLModeElement(string xml, bool convertFragment)
        {
            return ConvertToHTMLModeElement(xml, convertFragment, true);
        }

		/// <summary>
		/// Parses the text, turns custom tags back into HTML form in place, then lets
		/// SetEmptyElements adjust empty elements before the root is returned.
		/// </summary>
		public XmlElement ConvertToHTMLModeElement(string xml, bool convertFragment, bool convertAnchorsToCustomBookmarks)
        {
            var doc = Common.CreateXmlDocument(xml, convertFragment);
            XmlElement node = doc.DocumentElement;

            _customTags.ConvertToHTML(node, convertAnchorsToCustomBookmarks);
            Common.SetEmptyElements(node);

            return node;
        }
        /// <summary>
        /// Converts in place using CustomTagSupport's default for anchors.
        /// </summary>
        public void ConvertToHTML(XmlNode node)
        {
            _customTags.ConvertToHTML(node);
            Common.SetEmptyElements(node);
        }

        /// <summary>
        /// Pipeline: normalize HTML to XML, return early for text without tags, convert custom
        /// tags, check the text against the schema, then fix whitespace, Flash-type objects and
        /// paths. Returns the inner XML of the first child element, or an empty string if there is
        /// none.
        /// </summary>
        public string ConvertHTMLToXml(string html, string url)
        {
            if (string.IsNullOrEmpty(html)) return "";

            string xml = converterHtmlToXml.Convert(html);
            // Plain text skips the schema entirely, so the schema is not even initialized for it.
            if ( !Common.TextContainsTags(xml) ) return xml;

            CheckSchemaInitialization();
            bool hasChanges = false;
            xml = _customTags.ConvertToXML(xml, ref hasChanges);
            XmlNode node = _schema.CheckText(xml, ref hasChanges, false);
            // Allow mode turns newlines and tabs into spaces but keeps runs of spaces. The url is
            // the base that CorrectPaths uses.
            CorrectNodes(node, ConvertExtraWhitespacesMode.Allow, url);

            XmlElement e = GetNodeChildElement(node);
            if (e == null) return "";

            return e.InnerXml;
        }

        /// <summary>
        /// isCorrected ends up true if custom-tag conversion, the schema check, the converter's
        /// significant changes or the paragraph-space replacement changed anything.
        /// </summary>
        public string CorrectHTMLString(string html, bool useInnerHTML, out bool isCorrected)
        {
            isCorrected = false;
            if (string.IsNullOrEmpty(html)) return "";

            // The schema is initialized before conversion, unlike in ConvertHTMLToXml, so even
            // tagless input triggers DTD creation.
            CheckSchemaInitialization();
            string xml = converterHtmlCorrect.Convert(html);
            if (!Common.TextContainsTags(xml)) return xml;

            xml = _customTags.ConvertToXML(xml, ref isCorrected);
            XmlNode node = _schema.CheckText(xml, ref isCorrected, true);
            // Custom tags are converted back to HTML form after the schema check, so the caller
            // gets editor HTML rather than the XML form.
            _customTags.ConvertToHTML(node);
            Common.SetEmptyElements(node);

            isCorrected = isCorrected || converterHtmlCorrect.HasSignificantChanges;
            
            // Runs last so that a paragraph holding a single space, which may be produced by the
            // steps above, still becomes a non-breaking space.
            ReplaceParagraphWhiteSpacesToNBSP(node, ref isCorrected);

            // With useInnerHTML the first child element is unwrapped. Otherwise the node's own
            // inner XML is used, and a non-element node yields an empty string.
            XmlElement e = useInnerHTML ==true ? GetNodeChildElement(node) : node as XmlElement;
            return (e==null)?"": e.InnerXml;
        }

        public bool LoadXmlDocument(XmlDocument xmlDoc, string xml, bool autofix, bool useXhtmlDtd, ConvertExtraWhitespacesMode convertExtraWhitespacesMode)
        {
            return LoadXmlDocument(xmlDoc, xml, autofix, useXhtmlDtd, convertExtraWhitespacesMode, UseStrictDTD());
        }

        /// <summary>
        /// A live list that the next load with stored errors replaces. Callers that need a snapshot
        /// should copy it, as Validate does.
        /// </summary>
        public List<ValidateError> ValidateErrors
        {
            get
            {
                return _errEvents;
            }
        }

        /// <summary>
        /// Returns false only when the user cancels the error message box. Otherwise the document
        /// is loaded: as given, auto-fixed, or replaced by an error page listing the errors. It is
        /// then post-processed.
        /// </summary>
        internal bool LoadXmlDocument(XmlDocument xmlDoc, string xml, bool autofix, bool useXhtmlDtd, ConvertExtraWhitespacesMode convertExtraWhitespacesMode, bool strict)
        {
            CheckSchemaInitialization(strict);
            bool loaded = true;
            bool savePoint = false;

            // With autofix the text is repaired by a converter before the first validating load. A
            // converter failure, reported through loaded, skips that load.
            if (autofix)
                xml = useXhtmlDtd ? converterXmlLoader.Convert(xml, out loaded) : converterHtmlLoader.Convert(xml, out loaded);

            // This first attempt stores errors, so _errEvents describes the input for the message
            // box and the error page.
            if (loaded)
                loaded = TryLoadDocument(xmlDoc, xml, autofix, true, !useXhtmlDtd, strict);

            // Without autofix a failed load asks the user whether to repair it. Cancel leaves
            // xmlDoc in whatever state the failed load left it.
            if (!loaded && !autofix)
            {
                DialogResult result = _editorSink.ShowMessageBox(CreateErrorString(false), MessageBoxButtons.OKCancel, MessageBoxIcon.None);
                if (result == DialogResult.Cancel)
                    return false;

                try
                {
                    // The second attempt runs the converter on the original text. Any exception
                    // here counts as a failed load.
                    string xmlNew = useXhtmlDtd ? converterXmlLoader.Convert(xml, out loaded) : converterHtmlLoader.Convert(xml, out loaded);

                    if (loaded)
                        loaded = TryLoadDocument(xmlDoc, Common.IsEmptyXml(xmlNew) ? "<html></html>" : xmlNew, true, false, useXhtmlDtd, strict);
                    // Marks that the user accepted a repair, so the document is flagged dirty
                    // after post-processing.
                    savePoint = true;
                }
                catch { loaded = false; }
            }

            if (!loaded)
            {
                // Two-stage format: the inner Format puts the chosen message resource into the
                // body, and the outer Format treats that result as a format string and fills its
                // placeholder with the errors joined by "<br />". Empty input gives an empty body.
                string sHtml = string.Format(string.Format("<html><body>{0}</body></html>",
                    (Common.IsEmptyXml(xml))
                        ? ""
                        : (autofix) ? StringResources.sErrorPageOnOpen : StringResources.sErrorPageOnDesign),
                    CreateErrorString(true));
                string sXml = converterXmlLoader.Convert(sHtml);
                // The error page is loaded with autofix and without storing errors, so
                // ValidateErrors still lists the original problems.
                TryLoadDocument(xmlDoc, sXml, true, false, false, strict);
                loaded = true;
            }

            if (loaded)
            {
                // Post-processing runs on every path except cancel, including the error page.
                PostProcessDocument(xmlDoc, convertExtraWhitespacesMode);
                if (savePoint)
                    _editorSink.SetDirty(true);
            }

            return true;
        }

        /// <summary>
        /// Loads into a scratch document without autofix, so any reader event, warnings included,
        /// makes the result false. The errors are returned as a copy of _errEvents.
        /// </summary>
        internal bool Validate(string xml, out List<ValidateError> errors)
        {
            errors = new List<ValidateError>();
            
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.PreserveWhitespace = true;
            // The document's own resolver is cleared. DTD resolution goes through the reader
            // settings built in TryLoadDocument.
            xmlDocument.XmlResolver = null;

            bool result = TryLoadDocument(xmlDocument, xml, false, true, false, _editorSink.GetXhtmlType(XhtmlType.Strict) == XhtmlType.Strict);
            errors = new List<ValidateError>(_errEvents);

            return result;
        }

        /// <summary>
        /// First validates without repair. If anything was reported, including warnings, the same
        /// document is reloaded through LoadXmlDocument with autofix and the XHTML DTD.
        /// </summary>
        internal XmlDocument Fix(string xml, out bool hasErrors)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.PreserveWhitespace = true;
            xmlDocument.XmlResolver = null;

            TryLoadDocument(xmlDocument, xml, false, true, false, _editorSink.GetXhtmlType(XhtmlType.Strict) == XhtmlType.Strict);
            hasErrors = _errEvents.Count > 0;
            if (hasErrors)
                LoadXmlDocument(xmlDocument, xml, true, true, ConvertExtraWhitespacesMode.Allow);

            return xmlDocument;
        }

        /// <summary>
        /// Depth-first: children are handled before the node's own attributes. Only specified src
        /// and href attributes are rewritten.
        /// </summary>
        internal void ConvertPathsToRelative(XmlNode node, string oldFileName, string newFileName, ref bool hasChanges)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
                ConvertPathsToRelative(node.ChildNodes[i], oldFileName, newFileName, ref hasChanges);

            if (node.Attributes != null)
                foreach (XmlAttribute attr in node.Attributes)
                    if (attr.Specified)
                    {
                        if (attr.Name == "src" || attr.Name == "href")
                        {
                            string value = attr.Value;
                            // A relative value is first anchored to the old file's folder. For
                            // example, "img/a.png" with old file "C:\doc\x.htm" gives
                            // "C:\doc\img/a.png" before CorrectUri relates it to the new file.
                            if (Common.IsRelativePath(value) && !string.IsNullOrEmpty(oldFileName))
                                value = Path.Combine(Path.GetDirectoryName(oldFileName), value);
                            if (Common.CorrectUri(newFileName, ref value))
                                if (string.Compare(attr.Value, value, true) != 0)
                                {
                                    hasChanges = true;
                                    attr.Value = value;
                                }
                        }
                    }
        }

        /// <summary>
        /// Unknown and inline elements are skipped together with their subtrees. Children are
        /// visited last-to-first before the node itself is examined.
        /// </summary>
        internal void ProcessEmptyParagraphTags(XmlNode node, ref bool hasChanges)
        {
            XHTMLSchema.Element schemaElement = GetSchemaElement(node.Name);
            if (schemaElement == null || schemaElement.IsInlineLevelElement())
                return;

            for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
                ProcessEmptyParagraphTags(node.ChildNodes[i], ref hasChanges);

            // Only paragraph-type elements that may have content are filled, so an empty element
            // type is never given text.
            if (schemaElement.IsParagraphElement() && !schemaElement.IsEmptyElement())
            {
                // A paragraph with no children gets a single non-breaking space so it keeps its
                // height when rendered.
                if (node.ChildNodes.Count == 0)
                {
                    hasChanges = true;
                    node.AppendChild(node.OwnerDocument.CreateTextNode(NBSP.ToString()));
                    return;
                }

                if (node.ChildNodes.Count == 1)
                {
                    XmlNode child = node.ChildNodes[0];
                    bool whitespace = child.NodeType == XmlNodeType.Whitespace || child.NodeType == XmlNodeType.SignificantWhitespace;
                    // A text child counts as blank only when it is exactly one whitespace
                    // character other than a non-breaking space. Two spaces are left as they are.
                    if (!whitespace && child.NodeType == XmlNodeType.Text)
                    {
                        var text = child.InnerXml ?? string.Empty;
                        whitespace = text.Length == 1 && char.IsWhiteSpace(text[0]) && text[0] != NBSP;
                    }

                    if (whitespace)
                    {
                        hasChanges = true;
                        node.ReplaceChild(node.OwnerDocument.CreateTextNode(NBSP.ToString()), child);
                    }
                }
            }
        }

        /// <summary>
        /// Adds &lt;p&gt; containing a non-breaking space only when body has no child nodes at all.
        /// A body holding only whitespace or comment nodes is left as is.
        /// </summary>
        internal void CheckEmptyBody(XmlDocument doc)
        {
            XmlNamespaceManager xnm = new XmlNamespaceManager(doc.NameTable);

            XmlElement root = doc.DocumentElement;

            xnm.AddNamespace("xhtml", root.NamespaceURI);
            xnm.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);

            // The namespace manager binds "xhtml" to the root's namespace, so the query finds body
            // whether or not the document uses the XHTML namespace.
            XmlElement body = root.SelectSingleNode("//xhtml:body", xnm) as XmlElement;
            if (body == null)
                return;

            if (body.ChildNodes.Count != 0)
                return;

            XmlElement e = doc.CreateElement("p", root.NamespaceURI);
            body.AppendChild(e);

            e.AppendChild(doc.CreateTextNode(NBSP.ToString()));
        }

        /// <summary>
        /// Only direct children of the converted root are examined. A param named movie or src (any
        /// case) has its value rewritten, and an embed has its src rewritten. Returns null when no
        /// path changed, so the caller keeps the original HTML.
        /// </summary>
        internal string CorrectObjectTag(string html)
        {
            bool hasChanges = false;
            string xml = converterHtmlCorrect.Convert(html);

            XmlDocument xmlDoc=new XmlDocument();
			xmlDoc.PreserveWhitespace = true;
            xmlDoc.XmlResolver = null;
            // LoadXml throws XmlException if the converted text is not well-formed.
            xmlDoc.LoadXml(xml);
            foreach (XmlNode o in xmlDoc.DocumentElement)
            {
                XmlElement node = o as XmlElement;
                if (node == null)
                    continue;

                string attrName = null;
                if (node.Name == "param")
                {
                    string name = node.GetAttribute("name");
                    if (string.Compare(name, "movie", true) == 0 || string.Compare(name, "src", true) == 0)
                        attrName = "value";
                }
                else if (node.Name == "embed")
                    attrName = "src";

                if (attrName != null)
                {
                    // GetLocalMediaPath returns null to mean no local replacement exists, and the
                    // attribute is then left alone.
                    string newPath = Common.GetLocalMediaPath(node.GetAttribute(attrName), _editorSink.GetProjectPath(), _editorSink.GetMediaPath(), _editorSink.GetDocPath());
                    if (newPath != null)
                    {
                        node.SetAttribute(attrName, newPath);
                        hasChanges = true;
                    }
                }
            }

            if (!hasChanges)
                return null;

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Returns at once for a document without a root element.
        /// </summary>
        internal void CorrectAttributes(XmlDocument document, bool correctHTMLAttributes, bool strict)
        {
            XmlElement root = document.DocumentElement;
            if (root == null)
                return;

            XmlNamespaceManager xnm = new XmlNamespaceManager(document.NameTable);
            xnm.AddNamespace("xhtml", root.NamespaceURI);

            // In non-strict mode, an anchor without a target whose rel starts with the prefix
            // becomes a target. For example, rel "c1_top" becomes target "_top". Other rel values
            // are kept.
            if (!strict)
            {
                XmlNodeList nodes = root.SelectNodes("//xhtml:a[@rel]", xnm);

                foreach (XmlNode node in nodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element == null)
                        continue;
                    string rel = element.GetAttribute("rel");
                    string target = element.GetAttribute("target");
                    if (!string.IsNullOrEmpty(rel) &&
                        string.IsNullOrEmpty(target) &&
                        rel.StartsWith(TargetPrefix))
                    {
                        string newTarget = rel.Remove(0, TargetPrefix.Length);
                        // Only the four standard frame names are accepted, matched
                        // case-sensitively.
                        if (string.Compare(newTarget, "_self") == 0 ||
                            string.Compare(newTarget, "_top") == 0 ||
                            string.Compare(newTarget, "_blank") == 0 ||
                            string.Compare(newTarget, "_parent") == 0)
                        {
                            element.RemoveAttribute("rel");
                            element.SetAttribute("target", newTarget);
                            continue;
                        }
                    }
                }
            }

            // For block elements whose schema entry has no align attribute, the align value is
            // copied to the nearest td or th ancestor that has none yet. The element keeps its own
            // align here.
            if (correctHTMLAttributes)
            {
                XmlNodeList nodes = root.SelectNodes("//xhtml:*[@align]", xnm);
                foreach (XmlNode n in nodes)
                {
                    XmlElement element = n as XmlElement;
                    if (element == null)
                        continue;

                    XHTMLSchema.Element descr = GetSchemaElement(element.Name);
                    if (descr == null || !descr.IsBlockLevelElement() || descr.Attributes.ContainsKey((object)"align"))
                        continue;

                    string align = element.GetAttribute("align");
                    if (align == null || align.Length == 0)
                        continue;

                    XmlNode parent = XmlNodeHelper.GetParentWithName(element, TableCellNames);
                    if (parent == null || !(parent is XmlElement) || (parent as XmlElement).HasAttribute("align"))
                        continue;

                    (parent as XmlElement).SetAttribute("align", align);
                }
            }
        }

        #region Id support

        /// <summary>
        /// Pre-increments, so the first ID after a reset is the prefix followed by "1".
        /// </summary>
        internal string GetNextID()
        {
            _currentID++;
            return Const.IDs.PrefixTempID + _currentID.ToString();
        }

        /// <summary>
        /// A fresh table per document makes the first element in document order keep an ID and
        /// later duplicates get renamed.
        /// </summary>
        internal void SetIDs(XmlDocument document)
        {
            _currentID = 0;
            Hashtable ids = new Hashtable();
            SetIDs(document.DocumentElement, ids);
        }

        /// <summary>
        /// Pre-order walk, so a parent claims its ID before its descendants.
        /// </summary>
        internal void SetIDs(XmlNode node, Hashtable ids)
        {
            if (node == null)
                return;

            if (node is XmlElement)
                CreateID(node as XmlElement, ids);

            foreach (XmlNode child in node.ChildNodes)
                SetIDs(child, ids);
        }

        /// <summary>
        /// Strips only IDs that carry the temporary prefix, so IDs authored in the document
        /// survive.
        /// </summary>
        internal void RemoveIDs(XmlNode node)
        {
            if (node == null)
                return;

            if (node is XmlElement)
            {
                XmlElement element = node as XmlElement;
                if (element.GetAttribute(Const.IDs.ID).StartsWith(Const.IDs.PrefixTempID))
                    element.RemoveAttribute(Const.IDs.ID);
            }

            foreach (XmlNode child in node.ChildNodes)
                RemoveIDs(child);
        }

        /// <summary>
        /// With a table, duplicates are detected among IDs seen so far. Without one, the document
        /// is searched. A missing ID gets a temporary one, and a duplicate temporary ID gets a
        /// fresh one.
        /// </summary>
        internal void CreateID(XmlElement element, Hashtable ids)
        {
            string id = element.GetAttribute(Const.IDs.ID);
            string newId = null;
            if (!String.IsNullOrEmpty(id))
            {
                if ((ids != null && ids.Contains(id)) || (ids == null && Common.GetXmlElementById(element.OwnerDocument, id) != null))
                {
                    // A duplicate authored ID gets the first free numeric suffix. For example, if
                    // "intro" and "intro1" are taken, the element becomes "intro2".
                    if (!id.StartsWith(Const.IDs.PrefixTempID))
                    {
                        int n = 1;
                        do
                        {
                            newId = id + n.ToString();
                            n++;
                        }
                        while ((ids != null) ? (ids.Contains(newId)) : (Common.GetXmlElementById(element.OwnerDocument, newId) != null));
                    }
                    else
                        newId = GetNextID();
                }
            }
            else
                newId = GetNextID();

            if (newId != null)
            {
                element.SetAttribute(Const.IDs.ID, newId);
                id = newId;
            }

            // The final ID is recorded so later elements in the same walk see it as taken.
            if (ids != null)
                ids[id] = null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Percent-encodes apostrophes only. Every other character is left unchanged.
        /// </summary>
        private string Escape(string fileName)
        {
            return fileName.Replace("'", "%27");
        }

        /// <summary>
        /// A paragraph-type element whose only child is a text node holding exactly one space gets
        /// a non-breaking space instead. Any other node is searched recursively.
        /// </summary>
        private void ReplaceParagraphWhiteSpacesToNBSP(XmlNode node, ref bool isCorrected)
        {
            XHTMLSchema.Element schemaElement = GetSchemaElement(node.Name);
            if (schemaElement != null && schemaElement.IsParagraphElement() && node.ChildNodes.Count == 1 &&
                node.FirstChild != null && XmlNodeHelper.IsTextNode(node.FirstChild) && node.FirstChild.Value == " ")
            {
                node.ReplaceChild(node.OwnerDocument.CreateTextNode(NBSP.ToString()), node.FirstChild);
                isCorrected = true;
            }
            else
            {
                    foreach (XmlNode childNode in node)
                        ReplaceParagraphWhiteSpacesToNBSP(childNode, ref isCorrected);
            }
        }

        /// <summary>
        /// Each node is fixed before its children are walked, so whitespace deletions and parameter
        /// removals happen before the foreach enumerates that child list.
        /// </summary>
        void CorrectNodes(XmlNode node, ConvertExtraWhitespacesMode mode, string url)
        {
            bool insidePre = false;
            // Only ancestors are checked here. ConvertExtraWhitespaces itself returns early for a
            // pre node.
            for (XmlNode p = node.ParentNode; p != null; p = p.ParentNode)
                if (p.Name == "pre")
                {
                    insidePre = true;
                    break;
                }
            if (!insidePre)
                ConvertExtraWhitespaces(node, mode, false);

            CorrectObjectNode(node);
            CorrectPaths(node, url);

            foreach (XmlNode childNode in node)
                CorrectNodes(childNode, mode, url);
        }

        private void ConvertExtraWhitespaces(XmlNode node, ConvertExtraWhitespacesMode mode)
        {
            ConvertExtraWhitespaces(node, mode, true);
        }

        /// <summary>
        /// Only element nodes are processed. Whitespace-only text that is insignificant is deleted.
        /// Other text is normalized only when the schema says the element may contain text.
        /// </summary>
        private void ConvertExtraWhitespaces(XmlNode node, ConvertExtraWhitespacesMode mode, bool convertChildrens)
        {
            if (node.NodeType != XmlNodeType.Element)
                return;

            // These elements keep their whitespace exactly, and their subtrees are not visited.
            if (node.Name == "script" || node.Name == "style" || node.Name == "pre")
                return;

            XHTMLSchema.Element tagDescr = _schema.GetElement(node.Name);
            bool checkTrim = tagDescr != null && tagDescr.CanContainText();

            // Deletions and replacements are collected and applied after the loop, so the child
            // list being enumerated is not changed during the walk.
            List<XmlNode> nodesToDelete = new List<XmlNode>();
            Hashtable significantToReplace = new Hashtable();

            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == XmlNodeType.Text ||
                    childNode.NodeType == XmlNodeType.Whitespace ||
                    childNode.NodeType == XmlNodeType.SignificantWhitespace)
                {
                    // Insignificant whitespace is removed even when the element cannot contain
                    // text.
                    if (IsUnsignificantWhiteSpace(childNode))
                        nodesToDelete.Add(childNode);
                    else if (checkTrim)
                    {
                        string val = childNode.Value;
                        StringBuilder result = new StringBuilder(val);

                        //replace NewLines with spaces
                        bool valueChanged = val.IndexOfAny(ExtraSpaces) >= 0;
                        // Line breaks and tabs become single spaces. "\r\n" and "\n\r" are
                        // replaced first so that each pair yields one space, not two.
                        if (valueChanged)
                        {
                            result.Replace("\r\n", " ");
                            result.Replace("\n\r", " ");
                            result.Replace("\n", " ");
                            result.Replace("\r", " ");
                            result.Replace("\t", " ");
                            val = result.ToString();
                        }

                        // The loop scans runs of spaces in val while editing result. removed
                        // counts characters already deleted, so that end - removed maps a val
                        // index to its result index.
                        int start = 0;
                        int removed = 0;
                        int endString = val.Length;

                        bool needReplaceSignificantWhitespaceNodes = false;

                        while (start < endString)
                        {
                            // Even in Allow mode a found run marks the value as changed, although
                            // Allow leaves the run intact.
                            start = val.IndexOf("  ", start); //search for spaces
                            if (start < 0)
                                break;

                            if (!valueChanged)
                                valueChanged = true;

                            int end = start + 1;
                            for (; end < endString && val[end] == ' '; end++)
                            {
                                // Remove mode: every space after the first in a run is deleted.
                                // For example, "a   b" (three spaces) deletes result index 2
                                // twice, giving "a b".
                                if (mode == ConvertExtraWhitespacesMode.Remove)
                                {
                                    result.Remove(end - removed, 1);
                                    removed++;
                                }
                                else if (mode == ConvertExtraWhitespacesMode.ToNBSP)
                                {
                                    // ToNBSP mode: all but the last space of a run become
                                    // non-breaking spaces. For example, "a   b" becomes "a", two
                                    // non-breaking spaces, a space, then "b".
                                    result[end - 1] = NBSP;
                                    needReplaceSignificantWhitespaceNodes = true;
                                }
                            }
                            start = end;
                        }

                        // The single leading space after a line start is dropped as well. An
                        // emptied node is then deleted rather than kept empty.
                        valueChanged |= TrimTextForTextNode(childNode, result);

                        if (valueChanged)
                            if (result.Length == 0)
                                nodesToDelete.Add(childNode);
                            else
                            {
                                // Whitespace node types can only hold XML whitespace, so a node
                                // that now contains a non-breaking space is swapped for a new text
                                // node after the loop.
                                if (needReplaceSignificantWhitespaceNodes)
                                    if (childNode.NodeType == XmlNodeType.Whitespace || childNode.NodeType == XmlNodeType.SignificantWhitespace)
                                    {
										//XmlNodeType.SignificantWhitespace - clear or NBSP only
										significantToReplace[childNode] = result.ToString();
										continue; 
                                    }

                                childNode.Value = result.ToString();
                            }
                    }
                }
                else if (convertChildrens)
                    ConvertExtraWhitespaces(childNode, mode);
            }

            // Applied after the loop. Collecting first means the child enumeration above saw the
            // original list.
            foreach(XmlNode nodeToDelete in nodesToDelete)
                XmlNodeHelper.RemoveNode(nodeToDelete);

			foreach (object nodeToReplace in significantToReplace.Keys)
			{
				XmlNode oldNode = nodeToReplace as XmlNode;
				XmlNode newNode = oldNode.OwnerDocument.CreateTextNode(significantToReplace[nodeToReplace] as string);

				XmlNodeHelper.ReplaceNode(oldNode, newNode, false);
			}
        }

        /// <summary>
        /// Drops one leading space when the text is the first child of a block-level element or
        /// directly follows a br element. Returns true only when it removed that space.
        /// </summary>
        private bool TrimTextForTextNode(XmlNode node, StringBuilder value)
        {
            if (value.Length == 0 || value[0] != ' ')
                return false;

            bool needToTrim = false;

            XmlNode prevNode = node.PreviousSibling;
            if (prevNode == null)
            {
                XmlNode parentNode = node.ParentNode;
                XHTMLSchema.Element parentDesrc = parentNode != null ? GetSchemaElement(parentNode.Name) : null;
                if (parentDesrc != null && parentDesrc.IsBlockLevelElement())
                    needToTrim = true;
            }
            else if (prevNode.Name == "br")
                needToTrim = true;

            if (needToTrim)
            {
                value.Remove(0, 1);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Acts only on an object whose classid matches Const.CLSID.FlashPlayer, ignoring case.
        /// </summary>
        private void CorrectObjectNode(XmlNode node)
        {
            XmlElement element = node as XmlElement;
            if (element == null || element.Name != "object")
                return;

            string clsid = element.GetAttribute("classid");
            if (clsid == null)
                clsid = "";

            if (string.Compare(clsid, Const.CLSID.FlashPlayer, true) != 0)
                return;

            List<XmlNode> toRemove = new List<XmlNode>();

            foreach (XmlNode param in node)
            {
                if (param.NodeType != XmlNodeType.Element || param.Name != "param")
                    continue;

                XmlElement paramAttributes = param as XmlElement;
                if (paramAttributes == null)
                    continue;

                string name = paramAttributes.GetAttribute("name");
                if (name == null)
                    name = "";

                bool found = false;
                // Parameter names are matched against the allowed list ignoring case and rewritten
                // to the list's spelling. Parameters that do not match are removed after the loop.
                foreach (string pName in AllowedObjectParams)
                    if (string.Compare(pName, name, true) == 0)
                    {
                        if (pName != name)
                            paramAttributes.SetAttribute("name", pName);

                        if (pName == "play" || pName == "loop")
                        {
                            string value = paramAttributes.GetAttribute("value");
                            if (value == null)
                                value = "";

                            string newValue = "";
                            // For play and loop, "-1" becomes "true" and "0" becomes "false". Any
                            // other value is left as it is.
                            if (value == "-1")
                                newValue = "true";
                            else if (value == "0")
                                newValue = "false";

                            if (newValue != "")
                                paramAttributes.SetAttribute("value", newValue);
                        }

                        found = true;
                        break;
                    }

                if (!found)
                    toRemove.Add(param);
            }

            foreach (XmlNode removeNode in toRemove)
                XmlNodeHelper.RemoveNode(removeNode);
        }

        /// <summary>
        /// The non-breaking space character, used wherever a blank paragraph or cell needs visible
        /// content.
        /// </summary>
        static char NBSP = char.ConvertFromUtf32(0xa0).ToCharArray()[0];
        /// <summary>
        /// Characters that trigger the line-break and tab replacement in ConvertExtraWhitespaces.
        /// </summary>
        static char[] ExtraSpaces = new char[] {'\n', '\r', '\t'};
        /// <summary>
        /// The only parameter names kept inside a matching object element.
        /// </summary>
        static string[] AllowedObjectParams = new string[] { "movie", "play", "loop" };
        /// <summary>
        /// Rewrites specified src and href attributes relative to url. Nothing is rewritten while
        /// the editor reports no file name.
        /// </summary>
        private void CorrectPaths(XmlNode node, string url)
        {
            if (node.NodeType != XmlNodeType.Element)
                return;

            foreach (XmlAttribute attr in node.Attributes)
            {
                if (string.IsNullOrEmpty(_editorSink.GetFileName()))
                    continue;

                if (attr.Specified)
                    if (attr.Name == "src" || attr.Name == "href")
                    {
                        string value = attr.Value;
                        if (Common.CorrectUri(url, ref value))
                            attr.Value = value;
                    }
            }
        }

        /// <summary>
        /// encoding defaults to UTF-8. The document must have a head element, because head is
        /// dereferenced without a check.
        /// </summary>
        internal bool CorrectCharset(XmlDocument xmlDoc, bool convertToUTF8, out Encoding encoding)
        {
            bool hasChanges = false;
            encoding = Encoding.UTF8;

            XmlElement root = xmlDoc.DocumentElement;
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDoc.NameTable);

            namespaceManager.AddNamespace("xhtml", root.NamespaceURI);
            namespaceManager.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);
            XmlElement head = root.SelectSingleNode("//xhtml:head", namespaceManager) as XmlElement;
            XmlNode title = head.SelectSingleNode("//xhtml:title", namespaceManager);
            XmlNodeList metaNodes = head.SelectNodes("//xhtml:meta[@http-equiv]", namespaceManager);
            // With no http-equiv meta at all, a UTF-8 Content-Type meta is appended to head.
            if (metaNodes.Count == 0)
            {
                XmlElement meta = xmlDoc.CreateElement("meta", root.NamespaceURI);
                meta.SetAttribute("http-equiv", "Content-Type");
                meta.SetAttribute("content", "text/html; charset=utf-8");
                head.AppendChild(meta);
                hasChanges = true;
            }
            else
            {
                const string lower = "charset=utf-8";
                // For each Content-Type meta, the content is either forced to UTF-8 or the
                // encoding is read from its markup. If there are several, the last one decides
                // encoding.
                foreach (XmlElement element in metaNodes)
                {
					string strAttr = element.GetAttribute("http-equiv").ToLowerInvariant();

					if (strAttr == "content-type")
					{
						string attrValue = element.GetAttribute("content").ToLowerInvariant();

						// The charset test is a substring match on the lowercased content. For
						// example, "text/html; charset=UTF-8" already counts as UTF-8.
						if (convertToUTF8 && !attrValue.Contains(lower))
						{
							element.SetAttribute("content", "text/html; charset=utf-8");
							hasChanges = true;
						}
						else
							encoding = XHTMLUtils.GetEncodingFromText(element.OuterXml);
					}
				}
            }
            
            return hasChanges;
        }

        /// <summary>
        /// Changes a script type of exactly "text/css" (trimmed, case-sensitive) to
        /// "text/javascript". Returns without changes when there is no head.
        /// </summary>
        void FixScriptTypeError(XmlNode root, ref bool hasChanges)
        {
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(root.OwnerDocument.NameTable);

            namespaceManager.AddNamespace("xhtml", root.NamespaceURI);
            XmlElement head = root.SelectSingleNode("//xhtml:head", namespaceManager) as XmlElement;
            if (head == null)
                return;

            XmlNodeList nodes = head.SelectNodes("//xhtml:script[@type]", namespaceManager);

            foreach (XmlNode node in nodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;

                if (element.HasAttribute("type"))
                {
                    string value = element.GetAttribute("type");
                    if (value != null)
                    {
                        if (string.Compare(value.Trim(), "text/css") == 0)
                        {
                            element.SetAttribute("type", "text/javascript");
                            hasChanges = true;
                        }
                    }
                }
            }
        }

        #endregion

        #region Schema functions

        /// <summary>
        /// Each schema accessor initializes the schema first, so it may write the DTD file.
        /// </summary>
        public XHTMLSchema.Element GetSchemaElement(string name)
        {
            CheckSchemaInitialization();
            return _schema.GetElement(name);
        }

        public List<XHTMLSchema.Element> GetSchemaElements(ulong flags)
        {
            CheckSchemaInitialization();
            return _schema.GetElements(flags);
        }

        public XHTMLSchema.StyleAttribute GetStyleAttribute(string name)
        {
            CheckSchemaInitialization();
            return _schema.GetStyleAttribute(name);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter only swaps the reference. The DTD file is not rewritten and the EditorSink is
        /// not passed to the new instance.
        /// </summary>
        internal CustomTagSupport CustomTags
        {
            get { return _customTags; }
            set { _customTags = value; }
        }

        internal XmlNode GetRealSibling(XmlNode node, bool forward)
        {
            return GetRealSibling(node, forward, true);
        }

        /// <summary>
        /// Skips insignificant whitespace siblings. With useAllElements false, col and colgroup
        /// siblings are skipped as well. Returns null at the end of the sibling list.
        /// </summary>
        internal XmlNode GetRealSibling(XmlNode node, bool forward, bool useAllElements)
        {
            if (node == null)
                return null;

            node = forward ? node.NextSibling : node.PreviousSibling;
            while (node != null && (useAllElements ? IsUnsignificantWhiteSpace(node) : IsUnsignificantNode(node)))
                node = forward ? node.NextSibling : node.PreviousSibling;

            return node;
        }

        internal bool IsUnsignificantNode(XmlNode node)
        {
            return (node != null && (node.Name == "col" || node.Name == "colgroup")) || IsUnsignificantWhiteSpace(node);
        }

        /// <summary>
        /// Decides whether a whitespace-only text node can be dropped without changing layout. Text
        /// with real characters is never insignificant. node must have a parent, because its
        /// parent's name is looked up.
        /// </summary>
        internal bool IsUnsignificantWhiteSpace(XmlNode node)
        {
            if (node == null || !XmlNodeHelper.IsTextNode(node) || Common.HasRealText(node.Value))
                return false;

            // Do not remove whitespace nodes, if parent can contain text
            var parentSchemaElement = GetSchemaElement(node.ParentNode.Name);
            // shouldn't occur
            if (parentSchemaElement == null)
                return true;
            // Whitespace inside an unknown element, or one that cannot hold text, is always
            // insignificant.
            if (!parentSchemaElement.CanContainText())
                return true;

            // Inside an inline element, the node is insignificant when it is the first or last
            // real content of its nearest block-level ancestor. Whitespace and comments are
            // ignored in that check.
            if (parentSchemaElement.IsInlineLevelElement())
            {
                XmlNode parentElement = node;
                XHTMLSchema.Element parentElementDescriptor = null;
                // Climbs the ancestors until one is block-level. If none is found, the node is
                // kept.
                do
                {
                    parentElement = parentElement.ParentNode;
                    parentElementDescriptor = parentElement != null ? GetSchemaElement(parentElement.Name) : null;
                }
                while (parentElementDescriptor != null && !parentElementDescriptor.IsBlockLevelElement());

                if (parentElementDescriptor != null)
                {
                    XmlNode parentParagraph = XmlNodeHelper.GetParentWithName(node, _editorSink.GetParagraphElements(Common.ParagraphXHTMLElements));

                    XmlNode prevNodeInParagraph = node;
                    do
                    {
                        prevNodeInParagraph = XmlNodeHelper.GetPreviousXmlNode(prevNodeInParagraph, parentElement, false);
                    }
                    while (prevNodeInParagraph != null && (prevNodeInParagraph.NodeType == XmlNodeType.Whitespace ||
                        prevNodeInParagraph.NodeType == XmlNodeType.SignificantWhitespace || prevNodeInParagraph.NodeType == XmlNodeType.Comment));

                    // Reaching the block ancestor itself, or nothing, means no content precedes
                    // the node, so leading whitespace inside the block is dropped.
                    if (prevNodeInParagraph == null || prevNodeInParagraph == parentElement)
                        return true;

                    XmlNode nextNodeInParagraph = node;
                    do
                    {
                        nextNodeInParagraph = XmlNodeHelper.GetNextXmlNode(nextNodeInParagraph, parentElement, false);
                    }
                    while (nextNodeInParagraph != null && (nextNodeInParagraph.NodeType == XmlNodeType.Whitespace ||
                        nextNodeInParagraph.NodeType == XmlNodeType.SignificantWhitespace || nextNodeInParagraph.NodeType == XmlNodeType.Comment));

                    if (nextNodeInParagraph == null || nextNodeInParagraph == parentElement)
                        return true;
                }
            }
            else
            {
                // Directly inside a text-capable block, the nearest sibling on each side is found,
                // skipping whitespace and comments.
                XmlNode prevNode = node.PreviousSibling;
                while (prevNode != null && (prevNode.NodeType == XmlNodeType.Whitespace ||
                    prevNode.NodeType == XmlNodeType.SignificantWhitespace || prevNode.NodeType == XmlNodeType.Comment))
                    prevNode = prevNode.PreviousSibling;

                XmlNode nextNode = node.NextSibling;
                while (nextNode != null && (nextNode.NodeType == XmlNodeType.Whitespace ||
                    nextNode.NodeType == XmlNodeType.SignificantWhitespace || nextNode.NodeType == XmlNodeType.Comment))
                    nextNode = nextNode.NextSibling;

                // Whitespace right after a line break is dropped.
                if (prevNode != null && prevNode.Name == "br")
                    return true;

                XHTMLSchema.Element prevNodeDescr = (prevNode != null) ? GetSchemaElement(prevNode.Name) : null;
                XHTMLSchema.Element nextNodeDescr = (nextNode != null) ? GetSchemaElement(nextNode.Name) : null;
                // Whitespace is kept only between two known, non-block siblings. For example, the
                // space in "<p><b>a</b> <i>b</i></p>" survives, while the one in "<div> <p>" does
                // not.
                if (prevNodeDescr == null || prevNodeDescr.IsBlockLevelElement() ||
                    nextNodeDescr == null || nextNodeDescr.IsBlockLevelElement())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Unknown element names never match. Any matches every known element. ConvertibleBlock
        /// covers paragraph, block container, list and table elements.
        /// </summary>
        internal bool IsTagOfStyleType(string name, StyleType styleType)
        {
            XHTMLSchema.Element descr = GetSchemaElement(name);
            if (descr == null)
                return false;

            if (styleType == StyleType.Any ||
                ((styleType & StyleType.Inline) > 0 && descr.IsInlineLevelElement()) ||
                ((styleType & StyleType.List) > 0 && descr.IsListElement()) ||
                ((styleType & StyleType.Table) > 0 && descr.IsTableElement()) ||
                ((styleType & StyleType.ConvertibleBlock) > 0 && descr.IsParagraphElement()) ||
                ((styleType & StyleType.ConvertibleBlock) > 0 && descr.IsBlockContainerElement()) ||
                ((styleType & StyleType.ConvertibleBlock) > 0 && descr.IsListElement()) ||
                ((styleType & StyleType.ConvertibleBlock) > 0 && descr.IsTableElement()))
                return true;

            return false;
        }
        /// <summary>
        /// Tests the IsInline flag directly instead of IsInlineLevelElement.
        /// </summary>
        internal bool IsInlineElement(string name)
        {
            XHTMLSchema.Element descr = GetSchemaElement(name);
            if (descr == null)
                return false;
            return ((descr.Flags & XHTMLSchema.Element.Flag.IsInline) != 0);
        }

        #endregion

        private bool TryLoadDocument(XmlDocument document, string xml, bool autoFix, bool storeErrors, bool correctHTMLAttributes, bool strict)
        {
            return TryLoadDocument(document, xml, autoFix, storeErrors, correctHTMLAttributes, strict, AllowAdHocTags);
        }

        /// <summary>
        /// Validates against the DTD file and runs the attribute, table and comment fixers even
        /// when validation events occurred. Returns true when no events were raised, or when
        /// autoFix let the schema repair the tree. Parse exceptions are caught and recorded instead
        /// of being thrown.
        /// </summary>
        private bool TryLoadDocument(XmlDocument document, string xml, bool autoFix, bool storeErrors, bool correctHTMLAttributes, bool strict, bool findAdHocTags)
        {
            // Errors are cleared only when this load stores them, so a non-storing load preserves
            // an earlier error list.
            if (storeErrors)
                _errEvents.Clear();
            _xmlReaderEvents.Clear();

            // The document's DOCTYPE is replaced by one pointing at the DTD file, so validation
            // uses the custom DTD.
            xml = Common.ReplaceDocType(xml, _customDTD);

            StringReader TS = new StringReader(xml);
            XmlReaderSettings V = new XmlReaderSettings();
            // The resolver only allows reading the DTD file.
            V.XmlResolver = CreateDtdResolver();
            V.ValidationType = ValidationType.DTD;
            V.DtdProcessing = DtdProcessing.Parse;
            V.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);
            V.IgnoreWhitespace = false;
            XmlReader _reader = XmlReader.Create(TS, V);

            bool success = false;

            try
            {
                // Validation problems go to ValidationEventHandler instead of throwing, so the
                // tree still loads. Well-formedness errors throw.
                document.Load(_reader);

                CorrectAttributes(document, correctHTMLAttributes, strict);

                // The fixers run before the events are judged, so they also touch documents that
                // end up reported as failures.
                TableRequiredTagsFixer tableFixer = new TableRequiredTagsFixer(document);
                tableFixer.Execute();

                // The using block makes sure the fixer detaches its document event handlers.
                using (CommentTagsFixer commentFixer = new CommentTagsFixer(document, this))
                    commentFixer.Execute(true);

                if (_xmlReaderEvents.Count > 0)
                {
                    if (findAdHocTags)
                    {
                        bool foundAdHocTags = false;
                        // Ad-hoc tags from earlier loads are cleared first, so only the unknown
                        // elements of this document get registered.
                        _customTags.RemoveAdHocTags();
                        // Scanning starts at body when one exists. The root counts as a container
                        // context.
                        RegisterAdHocTags(CustomTagSupport.ElementType.Container, XmlNodeHelper.GetBodyElement(document) ?? document.DocumentElement, ref foundAdHocTags);

                        if (foundAdHocTags)
                        {
                            // Rebuilding the schema rewrites the DTD with the new ad-hoc tags. The
                            // retry passes false so it cannot recurse again.
                            ResetSchema();
                            return TryLoadDocument(document, xml, autoFix, storeErrors, correctHTMLAttributes, strict, false);

                        }
                    }

                    if (autoFix)
                    {
                        // Lets the schema repair the loaded tree instead of reporting failure.
                        _schema.CheckNode(document.DocumentElement);
                        success = true;
                    }
                }
                else
                    success = true;
            }
            catch (Exception e)
            {
                // A fatal entry uses the XmlException line and position when available, and 0
                // otherwise.
                if (storeErrors)
                    _errEvents.Add(
                        new ValidateError(ValidateErrorType.Fatal, e.Message, (e is XmlException) ? (e as XmlException).LineNumber : 0, (e is XmlException) ? (e as XmlException).LinePosition : 0, _customDTD.Length)
                    );
            }

            // Reader events go in front of any fatal entry, in the order they were raised.
            if (storeErrors)
                _errEvents.InsertRange(0, _xmlReaderEvents);

            return success;
        }

        /// <summary>
        /// Wraps a URL resolver in XmlSecureResolver with a permission set that grants only read
        /// and path-discovery access to the full path of the DTD file.
        /// </summary>
        private XmlResolver CreateDtdResolver()
        {
            PermissionSet permissions = new PermissionSet(PermissionState.None);
            permissions.AddPermission(new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.PathDiscovery, Path.GetFullPath(_dtdTempFileName)));
            return new XmlSecureResolver(new XmlUrlResolver(), permissions);
        }

        /// <summary>
        /// Warnings stay warnings. Every other severity is recorded as an error.
        /// </summary>
        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            AddValidationEvent((e.Severity == XmlSeverityType.Warning) ? ValidateErrorType.Warning : ValidateErrorType.Error, e.Exception.Message, e.Exception.LineNumber, e.Exception.LinePosition);
        }

        /// <summary>
        /// Recorded in _xmlReaderEvents. TryLoadDocument moves them into _errEvents only when it
        /// stores errors.
        /// </summary>
        private void AddValidationEvent(ValidateErrorType type, string message, int lineNumber, int linePosition)
        {
            _xmlReaderEvents.Add(new ValidateError(type, message, lineNumber, linePosition, _customDTD.Length));
        }

        private void CheckSchemaInitialization()
        {
            CheckSchemaInitialization(UseStrictDTD());
        }

        /// <summary>
        /// The schema is created before the DTD is written. Both use the same strict flag.
        /// </summary>
        private void CheckSchemaInitialization(bool strict)
        {
            if (_schema == null)
            {
                _schema = new XHTMLSchema(this, _customTags, strict);
                InitializeDTD(strict);
            }
        }

        /// <summary>
        /// Starts from the strict or transitional resource, splices in custom sections, then
        /// overwrites the DTD file. Each marker comment must be present in the resource, because
        /// IndexOf returning -1 makes Substring throw.
        /// </summary>
        private void InitializeDTD(bool strict)
        {
            string xmlDTD;
            if (strict)
                xmlDTD = Resources.c1_xhtml_strict;
            else
                xmlDTD = Resources.c1_xhtml_transitional;

            if (_customTags.HasTags())
            {
                int IndexStart = xmlDTD.IndexOf("<!--CUSTOMINLINEBEGIN-->");
                int IndexEnd = xmlDTD.IndexOf("<!--CUSTOMINLINEEND-->");
                // The splice drops the start marker and keeps the end marker, since
                // Substring(IndexEnd) begins at the end marker.
                xmlDTD = xmlDTD.Substring(0, IndexStart) + _customTags.DTDEntityInlineTags + xmlDTD.Substring(IndexEnd);

                IndexStart = xmlDTD.IndexOf("<!--CUSTOMBLOCKBEGIN-->");
                IndexEnd = xmlDTD.IndexOf("<!--CUSTOMBLOCKEND-->");
                xmlDTD = xmlDTD.Substring(0, IndexStart) + _customTags.DTDEntityBlockTags + xmlDTD.Substring(IndexEnd);

                IndexStart = xmlDTD.IndexOf("<!--CUSTOMCONTAINERBEGIN-->");
                IndexEnd = xmlDTD.IndexOf("<!--CUSTOMCONTAINEREND-->");
                xmlDTD = xmlDTD.Substring(0, IndexStart) + _customTags.DTDEntityContainerTags + xmlDTD.Substring(IndexEnd);

                int Index = xmlDTD.IndexOf("<!--CUSTOMTAGS-->");
                // Tag definitions are inserted before the CUSTOMTAGS marker, which is kept in
                // place.
                xmlDTD = xmlDTD.Substring(0, Index) + _customTags.DTDTagsDefinition + xmlDTD.Substring(Index);
            }

            if (_customTags.HasAttributes())
            {
                int IndexStart = xmlDTD.IndexOf("<!--CUSTOMATTRIBUTESBEGIN-->");
                int IndexEnd = xmlDTD.IndexOf("<!--CUSTOMATTRIBUTESEND-->");
                xmlDTD = xmlDTD.Substring(0, IndexStart) + _customTags.DTDAttributesDefinition + xmlDTD.Substring(IndexEnd);
            }

            // append is false, so the file is replaced and never accumulates content from earlier
            // builds.
            using (StreamWriter writer = new StreamWriter(_dtdTempFileName, false))
                writer.Write(xmlDTD);
        }

        /// <summary>
        /// Walks elements in pre-order. Known non-ad-hoc elements set the context type for their
        /// children. Unknown or ad-hoc elements are registered under their parent's type, and the
        /// type AddAdHocTag returns becomes the context for their children.
        /// </summary>
        private void RegisterAdHocTags(CustomTagSupport.ElementType parentElementType, XmlNode node, ref bool foundAdHocTags)
        {
            if (!(node is XmlElement))
                return;

            CustomTagSupport.ElementType elementType;
            XHTMLSchema.Element descr = _schema.GetElement(node.Name);
            // Ad-hoc entries left in the schema are registered again, because RemoveAdHocTags
            // cleared them from the custom tags.
            if (descr != null && !descr.IsAdHoc)
            {
                if (descr.IsInlineLevelElement())
                    elementType = CustomTagSupport.ElementType.Inline;
                else if (descr.IsParagraphElement())
                    elementType = CustomTagSupport.ElementType.Block;
                else
                    elementType = CustomTagSupport.ElementType.Container;
            }
            else
            {
                foundAdHocTags = true;
                elementType = _customTags.AddAdHocTag(parentElementType, node);
            }

            foreach(XmlNode childNode in node.ChildNodes)
                RegisterAdHocTags(elementType, childNode, ref foundAdHocTags);
        }
                
		#region DTD

        /// <summary>
        /// Adds to xml schema custom attributes description
        /// </summary>
        /// <param name="doc">Schema document</param>
        /// <param name="manager">XmlNamespaceManager</param>
        private void AppendXsAttributes(XmlDocument doc, XmlNamespaceManager manager)
        {
            // Each custom attribute is added to the customattrs group without allowed values, so
            // it is typed as Text.
            XmlNode attributesGroup = doc.SelectSingleNode("//xs:attributeGroup[@name='customattrs']", manager);

            foreach (string attr in _customTags.Attributes)
                AppendXsAttribute(doc, attributesGroup, attr, new List<String>());
        }

        /// <summary>
        /// Adds to xml schema custom element descriptions
        /// </summary>
        /// <param name="doc">Schema document</param>
        /// <param name="manager">XmlNamespaceManager</param>
        private void AppendXsElements(XmlDocument doc, XmlNamespaceManager manager)
        {
            // Each custom element is attached to the choice of its kind's group. Block elements
            // get Inline content like inline elements, and containers get Flow content.
            XmlNode groupInline = doc.SelectSingleNode("//xs:group[@name='custominline']/xs:choice", manager);
            XmlNode groupBlock = doc.SelectSingleNode("//xs:group[@name='customblock']/xs:choice", manager);
            XmlNode groupContainer = doc.SelectSingleNode("//xs:group[@name='customcontainer']/xs:choice", manager);

            foreach (CustomTagSupport.CustomElement ce in _customTags.Elements)
            {
                switch (ce.Type)
                {
                    case CustomTagSupport.ElementType.Inline:
                        AppendXsElement(doc, groupInline, ce, "Inline");
                        break;
                    case CustomTagSupport.ElementType.Block:
                        AppendXsElement(doc, groupBlock, ce, "Inline");
                        break;
                    case CustomTagSupport.ElementType.Container:
                        AppendXsElement(doc, groupContainer, ce, "Flow");
                        break;
                }
            }
        }

        /// <summary>
        /// Adds one custom element to xml schema
        /// </summary>
        /// <param name="doc">Schema document</param>
        /// <param name="group">Group node that references the element</param>
        /// <param name="tag">Custom element</param>
        /// <param name="type">Type of schema element</param>
        private void AppendXsElement(XmlDocument doc, XmlNode group, CustomTagSupport.CustomElement tag, string type)
        {
            // The element is declared at the schema root as a mixed complex type extending the
            // base type. It gets the shared attrs group plus its own attributes, and the group's
            // choice then receives a reference to it.
            XmlElement elementCustom = doc.DocumentElement.AppendChild(doc.CreateElement("xs:element", XsUri)) as XmlElement;
            elementCustom.SetAttribute("name", tag.Name);
            XmlElement complexType = elementCustom.AppendChild(doc.CreateElement("xs:complexType", XsUri)) as XmlElement;
            complexType.SetAttribute("mixed", "true");
            XmlElement extension = complexType.AppendChild(doc.CreateElement("xs:complexContent", XsUri)).AppendChild(doc.CreateElement("xs:extension", XsUri)) as XmlElement;
            extension.SetAttribute("base", type);
            (extension.AppendChild(doc.CreateElement("xs:attributeGroup", XsUri)) as XmlElement).SetAttribute("ref", "attrs");

            foreach (string atr in tag.Attributes.Keys)
                AppendXsAttribute(doc, extension, atr, (List<string>) tag.Attributes[atr]);

            (group.AppendChild(doc.CreateElement("xs:element", XsUri)) as XmlElement).SetAttribute("ref", tag.Name);
        }

        /// <summary>
        /// Adds attribute in xml schema to attributes group or to parent element
        /// </summary>
        /// <param name="doc">Schema document</param>
        /// <param name="parent">Attributes group or parent element</param>
        /// <param name="name">Attribute name</param>
        /// <param name="values">Allowed attribute values</param>
        private void AppendXsAttribute(XmlDocument doc, XmlNode parent, string name, List<string> values)
        {
            // An empty values list gives a free Text attribute. Otherwise a token restriction with
            // one enumeration per value is built. For example, ["left","right"] yields two
            // xs:enumeration children.
            XmlElement xElement = parent.AppendChild(doc.CreateElement("xs:attribute", XsUri)) as XmlElement;
            xElement.SetAttribute("name", name);

            if (values.Count == 0)
            {
                xElement.SetAttribute("type", "Text");
                return;
            }

            xElement = xElement.AppendChild(doc.CreateElement("xs:simpleType", XsUri)) as XmlElement;
            XmlElement xrestriction = xElement.AppendChild(doc.CreateElement("xs:restriction", XsUri)) as XmlElement;
            xrestriction.SetAttribute("base", "xs:token");

            foreach (string value in values)
            {
                xElement = xrestriction.AppendChild(doc.CreateElement("xs:enumeration", XsUri)) as XmlElement;
                xElement.SetAttribute("value", value);
            }
        }

        #endregion

        #region Helpers

        private bool UseStrictDTD()
        {
            return (_editorSink.GetXhtmlType(XhtmlType.Strict) == XhtmlType.Strict);
        }
        
        /// <summary>
        /// Each message is followed by "&lt;br /&gt;" for the error page or by a newline for the
        /// message box. Only the message box text is wrapped in the resource format.
        /// </summary>
        private string CreateErrorString(bool forHTMLPage)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ValidateError e in _errEvents)
            {
                sb.Append(e.Message);
				sb.Append(forHTMLPage ? "<br />" : "\n");
            }
            return forHTMLPage
                ? sb.ToString()
                : string.Format(StringResources.sErrorValidatingDocument, sb.ToString());
        }

        /// <summary>
        /// Returns the first element child, skipping text and comments, or null when there is none.
        /// </summary>
        private XmlElement GetNodeChildElement(XmlNode node)
        {
            foreach (XmlNode n in node)
                if (n is XmlElement)
                    return n as XmlElement;

            return null;
        }

        /// <summary>
        /// Order: charset, whitespace normalization unless in Allow mode, empty paragraphs, empty
        /// body, script type, bookmark names.
        /// </summary>
        private void PostProcessDocument(XmlDocument document, ConvertExtraWhitespacesMode convertExtraWhitespacesMode)
        {
            Encoding encoding;
            CorrectCharset(document, _editorSink.GetConvertToUTF8(true), out encoding);

            if (convertExtraWhitespacesMode != ConvertExtraWhitespacesMode.Allow)
                ConvertExtraWhitespaces(document.DocumentElement, convertExtraWhitespacesMode);

            bool hasChanges = false;

            // Filling paragraphs and re-checking the schema can create new empty paragraphs, so
            // passes repeat until one makes no change. At most 10 passes run.
            for (int i = 0; i < 10; i++)
            {
                bool changed = false;
                ProcessEmptyParagraphTags(document.DocumentElement, ref changed);
                if (!changed)
                    break;

                hasChanges = true;
                _schema.CheckNode(document.DocumentElement);
            }

            CheckEmptyBody(document);

            FixScriptTypeError(document.DocumentElement, ref hasChanges);

			FixBookmarksWithEqualNames(document);
        }

		/// <summary>
		/// Bookmark names are compared in lowercase. A duplicate gets "2" appended until it is
		/// unique, for example "Top", "top", "TOP" become "Top", "top2", "top22". Only renamed
		/// anchors are lowercased.
		/// </summary>
		private void FixBookmarksWithEqualNames(XmlDocument document)
		{
			XmlElement root = document.DocumentElement;

			if (root == null)
				return;

			XmlNamespaceManager xnm = new XmlNamespaceManager(document.NameTable);
			xnm.AddNamespace("xhtml", root.NamespaceURI);

			List<String> bkmNames = new List<string>();

			XmlNodeList nodes = root.SelectNodes("//xhtml:a[@name]", xnm);

			foreach (XmlNode node in nodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
					continue;

				string bkmName = (element.GetAttribute("name") ?? string.Empty).ToLowerInvariant();

				if (string.IsNullOrEmpty(bkmName))
					continue;

				if (bkmNames.Contains(bkmName))
				{
					while (bkmNames.Contains(bkmName))
						bkmName += "2";

					element.SetAttribute("name", bkmName);
				}

				bkmNames.Add(bkmName);
			}
		}

		#endregion

		#region TableRequiredTagsFixer

		/// <summary>
		/// For each table, including nested ones, the fixer expands colgroup spans into col
		/// elements and reconciles the col count with the cell layout. It then moves stray children
		/// into tbody and wraps loose cell text in paragraphs. The order matters because column
		/// counting relies on spans already being normalized.
		/// </summary>
		internal class TableRequiredTagsFixer
        {
            const string _xpathTable = "//xhtml:table";
            const string _xpathTbody = "xhtml:tbody";
            /// <summary>
            /// Rows directly under the table or one level down, such as inside tbody, thead or
            /// tfoot.
            /// </summary>
            const string _xpathAllRow = "*/xhtml:tr | xhtml:tr";
            const string _xpathAllColgroup = "xhtml:colgroup";
            const string _xpathAllCol = "*/xhtml:col | xhtml:col";
            /// <summary>
            /// Cells of rows directly under the table or one level down. SelectNodes returns the
            /// union in document order.
            /// </summary>
            const string _xpathAllCells = "*/xhtml:tr/xhtml:td | xhtml:tr/xhtml:td | */xhtml:tr/xhtml:th | xhtml:tr/xhtml:th";

            const string _tagTable = "table";
            const string _tagTbody = "tbody";
            const string _tagColgroup = "colgroup";
            const string _tagCol = "col";
            const string _tagCellData = "td";
            const string _tagCellHead = "th";
            const string _tagParagraph = "p";

            const string _attrSpan = "span";
            const string _attrColSpan = "colspan";
            const string _attrRowSpan = "rowspan";
            const string _attrWidth = "width";

            /// <summary>
            /// Names allowed as direct table children. FixTableBody moves anything else into tbody.
            /// </summary>
            private static List<string> _validTableChildren = new List<string>(new string[]{"caption", "colgroup", "col", "tbody", "thead", "tfoot"});

            private XmlDocument _document;
            private XmlNamespaceManager _nsManager;
            /// <summary>
            /// Set whenever an element is created or a child or attribute is moved or removed.
            /// </summary>
            private bool _isCorrected;

            public TableRequiredTagsFixer(XmlDocument document)
            {
                _document = document;
                _nsManager = new XmlNamespaceManager(_document.NameTable);
                _nsManager.AddNamespace("xhtml", _document.DocumentElement.NamespaceURI);
            }

            public void Execute()
            {
                XmlNodeList tables = _document.DocumentElement.SelectNodes(_xpathTable, _nsManager);
                for (int i = 0; i < tables.Count; i++)
                {
                    NormalizeColgroups(tables[i]);
                    FixColumnsNode(tables[i]);
                    FixTableBody(tables[i]);
                    FixParagraphInCells(tables[i]);
                }
            }

            /// <summary>
            /// First td or th in document order, or null when the table has no cells.
            /// </summary>
            public XmlNode GetFirstCell(XmlNode table)
            {
                XmlNodeList tdThs = table.SelectNodes(_xpathAllCells, _nsManager);
                if (tdThs.Count > 0)
                    return tdThs[0];

                return null;
            }

            public bool IsCorrected
            {
                get
                {
                    return _isCorrected;
                }
            }

            /// <summary>
            /// Every creation marks the table as corrected. The element uses the root's namespace
            /// so XPath with the xhtml prefix still finds it.
            /// </summary>
            private XmlNode CreateElement(string tag)
            {
                _isCorrected = true;
                return _document.CreateElement(tag, _document.DocumentElement.NamespaceURI);
            }

            /// <summary>
            /// A missing, empty or unparsable value, such as "50%", gives defaultValue because the
            /// Convert exception is swallowed.
            /// </summary>
            private int ReadIntAttribute(XmlAttributeCollection attrs, string attrName, int defaultValue)
            {
                XmlAttribute attr = attrs[attrName];
                int res = defaultValue;
                if (attr != null && !string.IsNullOrEmpty(attr.Value))
                    try
                    {
                        res = Convert.ToInt32(attr.Value);
                    }
                    catch { }

                return res;
            }

            /// <summary>
            /// An empty value removes the attribute. FixColumnsNode relies on this to drop a span
            /// that shrinks to 1.
            /// </summary>
            private void SetAttribute(XmlNode node, string attrName, string attrValue)
            {
                if (String.IsNullOrEmpty(attrValue))
                {
                    XmlAttribute attr = node.Attributes[attrName];
                    if (attr != null)
                        node.Attributes.Remove(attr);
                    return;
                }

                XmlAttribute nodeAttr = node.OwnerDocument.CreateAttribute(attrName);
                nodeAttr.Value = attrValue;
                node.Attributes.SetNamedItem(nodeAttr);
            }

            /// <summary>
            /// Row widths include colspan, and a rowspan also adds the cell's colspan to the
            /// following rows up to the last row. The largest row width is returned, or -1 for a
            /// table without rows.
            /// </summary>
            private int GetColumnCount(XmlNode table, out List<int> columnsWidth)
            {
                columnsWidth = new List<int>();
                XmlNodeList trs = table.SelectNodes(_xpathAllRow, _nsManager);
                int trsCount = trs.Count;

                List<int> columnCounts = new List<int>(trsCount);
                for (int i = 0; i < trsCount; i++)
                    columnCounts.Add(0);

                for (int i = 0; i < trsCount; i++)
                {
                    XmlNode tr = trs[i];
                    for (int j = 0; j < tr.ChildNodes.Count; j++)
                    {
                        XmlNode td = tr.ChildNodes[j];
                        if (string.Compare(td.Name, _tagCellData, true) != 0 &&
                            string.Compare(td.Name, _tagCellHead, true) != 0)
                            continue;

                        int colSpan = Math.Max(ReadIntAttribute(td.Attributes, _attrColSpan, 1), 1);

                        int rowSpan = Math.Max(ReadIntAttribute(td.Attributes, _attrRowSpan, 1), 1);
                        for (int k = 0; k < rowSpan; k++)
                        {
                            if (i + k >= trsCount)
                                break;
                            columnCounts[i + k] += colSpan;
                        }

                        // A single-column cell records its width for the column it ends in, unless
                        // that column already has one. Unknown widths stay -1.
                        if (colSpan == 1)
                        {
                            int width = Math.Max(ReadIntAttribute(td.Attributes, _attrWidth, -1), -1);
                            int currentColumn = columnCounts[i];

                            while(columnsWidth.Count < currentColumn)
                                columnsWidth.Add(-1);

                            // Example: row 0 has <td rowspan=2 width=40> and <td>, row 1 has <td>.
                            // The first cell fills column 1 with 40, and the row 1 cell counts 2
                            // and lands in column 2.
                            if (columnsWidth[currentColumn-1] == -1)
                                columnsWidth[currentColumn-1] = width;
                        }
                    }
                }

                int colCount = -1;
                for (int j = 0; j < trsCount; j++)
                    colCount = Math.Max(colCount, columnCounts[j]);

                while(columnsWidth.Count < colCount)
                    columnsWidth.Add(-1);

                return colCount;
            }

            /// <summary>
            /// A colgroup span larger than its cols' total span gets empty col elements appended to
            /// make up the difference. The span attribute is then removed, so the cols alone
            /// express the width.
            /// </summary>
            private void NormalizeColgroups(XmlNode table)
            {
                XmlNodeList colgroups = table.SelectNodes(_xpathAllColgroup, _nsManager);

                for (int i = 0; i < colgroups.Count; i++)
                {
                    int span = Math.Max(ReadIntAttribute(colgroups[i].Attributes, _attrSpan, 1), 1);

                    int cnt = 0;
                    XmlNodeList cols = colgroups[i].SelectNodes(_xpathAllCol, _nsManager);
                    for (int j = 0; j < cols.Count; j++ )
                        cnt += Math.Max(ReadIntAttribute(cols[j].Attributes, _attrSpan, 1), 1);

                    if (span > cnt)
                        for (int j = 0; j < span - cnt; j ++)
                            colgroups[i].AppendChild(CreateElement(_tagCol));
						
                    XmlAttribute attr = colgroups[i].Attributes[_attrSpan];
                    if (attr != null)
                    {
                        colgroups[i].Attributes.Remove(attr);
                        _isCorrected = true;
                    }
                }
            }

            /// <summary>
            /// Without any col, a new colgroup is prepended with one col per counted column, using
            /// positive widths. Otherwise the col spans are trimmed or extended until they total
            /// the column count.
            /// </summary>
            private void FixColumnsNode(XmlNode table)
            {
                XmlNodeList cols = table.SelectNodes(_xpathAllCol, _nsManager);
                List<int> columnWidth;
                int colCount = GetColumnCount(table, out columnWidth);
                if (cols.Count == 0)
                {
                    XmlNode newCol = table.PrependChild(CreateElement(_tagColgroup));
                    for (int i = 0; i < colCount; i++)
                    {
                        XmlNode col = CreateElement(_tagCol);
                        if (columnWidth[i] > 0)
                            SetAttribute(col, _attrWidth, columnWidth[i].ToString());

                        newCol.AppendChild(col);
                    }
                }
                else
                {
                    int colCountInDOM = 0;
                    for (int i = 0; i < cols.Count; i++)
                    {
                        XmlNode col = cols[i];
                        int span = Math.Max(ReadIntAttribute(col.Attributes, _attrSpan, 1), 1);
                        colCountInDOM += span;

                        // At the col where the running total reaches the column count, its span is
                        // cut to fit and its following col siblings are deleted. For example, with
                        // 3 columns and spans 2,2,1, the second span becomes 1 and the last col is
                        // removed.
                        if (colCountInDOM >= colCount)
                        {
                            int newSpan = colCount - (colCountInDOM - span);
                            if (newSpan != span)
                                SetAttribute(col, _attrSpan, newSpan == 1 ? "" : newSpan.ToString());

                            while(col.NextSibling != null && col.NextSibling.Name == _tagCol)
                                col.ParentNode.RemoveChild(col.NextSibling);

                            return;
                        }
                    }

                    // Too few columns: new cols are inserted after the last existing col.
                    XmlNode lastCol = cols[cols.Count-1];
                    for (int i=0;i< colCount - colCountInDOM;i++)
                        lastCol.ParentNode.InsertAfter(CreateElement(_tagCol), lastCol);
                }
            }

            private void FixTableBody(XmlNode table)
            {
                XmlNode tbody = table.SelectSingleNode(_xpathTbody, _nsManager);
                if (tbody == null)
                    tbody = table.AppendChild(CreateElement(_tagTbody));

                // Walks backwards and prepends, so moved nodes keep their relative order and end
                // up before tbody's existing content. Whitespace-only text is left in place.
                for (int i = table.ChildNodes.Count-1; i >= 0; i--)
                {
                    var tnode = table.ChildNodes[i];
                    if ( !_validTableChildren.Contains(tnode.Name.ToLowerInvariant()) )
                    {
                        if ( XmlNodeHelper.IsTextNode(tnode) && !Common.HasRealText(tnode.Value) )
                            continue;

                        tbody.PrependChild(tnode);
                        _isCorrected = true;
                    }
                }
            }

            /// <summary>
            /// An empty cell gets a paragraph holding a non-breaking space. A cell holding only
            /// text gets that text wrapped in a paragraph. Cells with several children are grouped
            /// by FixParagraphInCell, and a single element child is left alone.
            /// </summary>
            private void FixParagraphInCells(XmlNode table)
            {
                XmlNodeList cells = table.SelectNodes(_xpathAllCells, _nsManager);
                foreach (XmlNode cell in cells)
                {
                    if (cell.ChildNodes.Count == 0)
                    {
                        XmlNode paragraph = CreateElement(_tagParagraph);
                        paragraph.AppendChild(_document.CreateTextNode(Common.NBSP));
                        cell.AppendChild(paragraph);
                    }
                    else if (cell.ChildNodes.Count == 1)
                    {
                        XmlNode node = cell.ChildNodes[0];
                        if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.Whitespace ||
                            node.NodeType == XmlNodeType.SignificantWhitespace)
                        {
                            XmlNode paragraph = CreateElement("p");
                            // AppendChild moves the text out of the cell into the paragraph, so
                            // the cell ends up holding just the paragraph.
                            paragraph.AppendChild(node);
                            cell.AppendChild(paragraph);
                        }
                    }
                    else
                    {
                        FixParagraphInCell(cell);
                    }
                }
            }

            /// <summary>
            /// Wraps each run of inline and text nodes in its own paragraph and leaves block
            /// elements in place. For example, "x &lt;b&gt;y&lt;/b&gt;&lt;div/&gt;z" becomes
            /// &lt;p&gt;x &lt;b&gt;y&lt;/b&gt;&lt;/p&gt;&lt;div/&gt;&lt;p&gt;z&lt;/p&gt;.
            /// </summary>
            private void FixParagraphInCell(XmlNode cell)
            {
                XmlNode curr = cell.FirstChild;
                while (curr != null)
                {
                    if (!IsInlineOrTextNode(curr))
                    {
                        curr = curr.NextSibling;
                        continue;
                    }

                    // create a new paragraph
                    XmlNode paragraph = CreateElement("p");
                    // Whitespace between inline nodes stays inside the run, but whitespace after
                    // the run's last inline node stays outside the paragraph.
                    cell.InsertBefore(paragraph, curr);

                    // move all sibling inline and text nodes to the paragraph
                    XmlNode lastInline = curr;
                    curr = curr.NextSibling;
                    while (curr != null)
                    {
                        if (IsInlineOrTextNode(curr))
                        {
                            lastInline = curr;
                            curr = curr.NextSibling;
                        }
                        else if (curr.NodeType == XmlNodeType.Whitespace || curr.NodeType == XmlNodeType.SignificantWhitespace)
                            curr = curr.NextSibling;
                        else
                            break;
                    }
                    // Pulls nodes that follow the paragraph into it until the last inline node of
                    // the run has been moved.
                    while (paragraph.LastChild != lastInline)
                        paragraph.AppendChild(paragraph.NextSibling);

                    // continue with the next block element
                    curr = paragraph.NextSibling;
                }
            }

            /// <summary>
            /// Whitespace-type nodes do not count, so they never start a paragraph on their own.
            /// </summary>
            private bool IsInlineOrTextNode(XmlNode node)
            {
                return Common.StandardInlineXHTMLElements.Contains(node.Name.ToLowerInvariant()) || node.NodeType == XmlNodeType.Text;
            }
        }

        #endregion

        #region CommentTagsFixer class

        /// <summary>
        /// Enforces comment structure: a single comment container at the start of body, comments
        /// directly in the container, replies inside comments, and markers pointing at valid
        /// comments. Document change events set IsCorrected until Dispose detaches them.
        /// </summary>
        internal sealed class CommentTagsFixer : IDisposable
        {
            static readonly string _xpathCommentContainer = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.CommentContainer, Const.IDs.CommentContainerStyle);
            static readonly string _xpathComments = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.Comment, Const.IDs.CommentStyle);
            static readonly string _xpathCommentsReply = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.Comment, Const.IDs.CommentReplyStyle);
            static readonly string _xpathCommentMarkers = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.CommentMarker, Const.IDs.CommentMarkerStyle);

            private XmlValidator _validator;
            private XmlDocument _document;
            private XmlNamespaceManager _nsManager;
            private bool _isCorrected;

            public CommentTagsFixer(XmlDocument document, XmlValidator validator)
            {
                _document = document;
                _validator = validator;
                _nsManager = new XmlNamespaceManager(_document.NameTable);
                _nsManager.AddNamespace("xhtml", _document.DocumentElement.NamespaceURI);
                // Any insert, change or removal in the document, including those made by other
                // code while subscribed, marks the fixer as corrected.
                document.NodeChanged += new XmlNodeChangedEventHandler(document_NodeChanged);
                document.NodeInserted += new XmlNodeChangedEventHandler(document_NodeChanged);
                document.NodeRemoved += new XmlNodeChangedEventHandler(document_NodeChanged);
            }

            /// <summary>
            /// With checkRoot, unattached comments, orphan replies and dangling markers are
            /// removed, as are comments no marker references. Without it, nothing is removed, but
            /// comments are still cleaned and markers are still emptied.
            /// </summary>
            public void Execute(bool checkRoot)
            {
                XmlNode root = null;
                XmlNodeList roots = _document.DocumentElement.SelectNodes(_xpathCommentContainer, _nsManager);
                // Only the first container is kept. It is moved to the start of body unless it is
                // already a body child with only insignificant whitespace before it.
                if (roots.Count > 0)
                {
                    root = roots[0];

                    XmlNode r = root.ParentNode;
                    if (r != null)
                    {
                        XmlNode body = XmlNodeHelper.GetBodyElement(_document);
                        if (body != null)
                        {
                            if (r != body)
                            {
                                body.PrependChild(root);
                            }
                            else
                            {
                                XmlNode c = root.PreviousSibling;
                                while (c != null && _validator.IsUnsignificantWhiteSpace(c))
                                    c = c.PreviousSibling;
                                if (c != null && !_validator.IsUnsignificantWhiteSpace(c))
                                    body.PrependChild(root);
                            }
                        }
                    }

                    // Extra containers are removed along with everything inside them.
                    for (int i = 1; i < roots.Count; i++)
                    {
                        XmlNodeHelper.RemoveNode(roots[i]);
                    }
                }

                List<XmlNode> diffParent = new List<XmlNode>();
                List<XmlNode> good = new List<XmlNode>();
                List<XmlNode> mark = new List<XmlNode>();
                XmlNodeList comments = _document.DocumentElement.SelectNodes(_xpathComments, _nsManager);
                foreach (XmlNode comment in comments)
                {
                    XmlNode commentRoot = comment.ParentNode;
                    // A top-level comment must be a direct child of the kept container to count as
                    // good.
                    if (checkRoot)
                    {
                        if (root == null || commentRoot != root)
                        {
                            diffParent.Add(comment);
                            continue;
                        }
                    }

                    FixupComment(comment, false);
                    good.Add(comment);
                }
                foreach (XmlNode replyComment in _document.DocumentElement.SelectNodes(_xpathCommentsReply, _nsManager))
                {
                    XmlNode commentRoot = replyComment.ParentNode;
                    // A reply is kept only when its parent is a good comment.
                    if (checkRoot && !good.Contains(commentRoot))
                        diffParent.Add(replyComment);
                    else
                        FixupComment(replyComment, true);
                }
                foreach (XmlNode marker in _document.DocumentElement.SelectNodes(_xpathCommentMarkers, _nsManager))
                {
                    if (checkRoot)
                    {
                        // The comment ID is derived from the marker's id. A marker whose comment
                        // is missing or not good is removed, and a valid marker records its
                        // comment as referenced.
                        string id = Common.GetCommentIDByMarkerID(XmlNodeHelper.GetXmlAttribute(marker, "id"));
                        XmlNode comment = Common.GetXmlElementById(_document, id);
                        if (comment == null || !good.Contains(comment))
                            diffParent.Add(marker);
                        else
                            mark.Add(comment);

                    }
                    FixupCommentMarker(marker);
                }

                if (checkRoot)
                {
                    // Good comments that no marker references are removed as well. The Contains
                    // check avoids adding a node twice.
                    foreach (XmlNode comment in comments)
                    {
                        if (!mark.Contains(comment) && !diffParent.Contains(comment))
                            diffParent.Add(comment);
                    }

                    foreach (XmlNode node in diffParent)
                        XmlNodeHelper.RemoveNode(node);
                }

                if (root != null)
                    FixupCommentContainer(root);
            }

            public bool IsCorrected
            {
                get
                {
                    return _isCorrected;
                }
            }

            /// <summary>
            /// Keeps top-level comments and insignificant whitespace, and removes every other
            /// child. If no top-level comment remains, the container itself is removed.
            /// </summary>
            private void FixupCommentContainer(XmlNode node)
            {
                bool hasSignificantChanges = false;
                List<XmlNode> toRemove = new List<XmlNode>();
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name == Const.CustomTags.Comment && XmlNodeHelper.GetXmlAttribute(child, "class") == Const.IDs.CommentStyle)
                    {
                        hasSignificantChanges = true;
                        continue;
                    }

                    if (!_validator.IsUnsignificantWhiteSpace(child))
                        toRemove.Add(child);
                }

                foreach (XmlNode child in toRemove)
                    XmlNodeHelper.RemoveNode(child);

                if (!hasSignificantChanges)
                {
                    XmlNodeHelper.RemoveNode(node);
                    return;
                }
            }

            /// <summary>
            /// Strips unwanted tags, then, for top-level comments, moves content that appears after
            /// the first reply back in front of that reply. Moved text is wrapped in a paragraph.
            /// </summary>
            private void FixupComment(XmlNode node, bool isReply)
            {
                RemoveCommentUnwantedTags(node);

                if (!isReply)
                {
                    List<XmlNode> toMove = new List<XmlNode>();
                    XmlNode prevNode = null;
                    XmlNode lastNode = null;
                    bool secondReached = false;
                    // lastNode is the child just before the first reply. If the reply is the first
                    // child, lastNode stays null, and InsertAfter with null inserts at the
                    // beginning.
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == Const.CustomTags.Comment && XmlNodeHelper.GetXmlAttribute(child, "class") == Const.IDs.CommentReplyStyle)
                        {
                            if (!secondReached)
                                lastNode = prevNode;
                            secondReached = true;
                        }
                        else if (secondReached && !_validator.IsUnsignificantWhiteSpace(child))
                            toMove.Add(child);

                        prevNode = child;
                    }

                    // Reversing before inserting each node after the same anchor keeps the
                    // original order. For example, [body, reply, t1, t2] becomes [body, p(t1),
                    // p(t2), reply].
                    toMove.Reverse();
                    foreach (XmlNode child in toMove)
                    {
                        if (XmlNodeHelper.IsTextNode(child))
                            node.InsertAfter(XmlNodeHelper.EncloseNodeInElements(child, "p"), lastNode);
                        else
                            node.InsertAfter(child, lastNode);
                    }
                }
            }

            /// <summary>
            /// Markers are kept as empty elements.
            /// </summary>
            private void FixupCommentMarker(XmlNode node)
            {
                while (node.HasChildNodes)
                    node.RemoveChild(node.FirstChild);
            }

            /// <summary>
            /// Recursively removes images, maps, areas, objects, params, nested comment markers,
            /// and table or form elements. Removal happens after the loop over the child list.
            /// </summary>
            private void RemoveCommentUnwantedTags(XmlNode node)
            {
                List<XmlNode> toRemove = new List<XmlNode>();
                foreach (XmlNode child in node.ChildNodes)
                {
                    var el = child as XmlElement;
                    if (el == null) continue;

                    var name = el.Name;
                    if (name == "img" || name == "map" || name == "area" ||
                        name == "object" || name == "param" || name == "img" || Common.IsCommentMarkerElementID(XmlNodeHelper.GetXmlAttribute(el, "id")))
                    {
                        toRemove.Add(child);
                        continue;
                    }
                    XHTMLSchema.Element schemaElement = _validator.GetSchemaElement(el.Name);
                    if ( schemaElement != null && (schemaElement.IsTableElement() || schemaElement.IsFormElement()) )
                    {
                        toRemove.Add(child);
                        continue;
                    }
                    RemoveCommentUnwantedTags(el);
                }
                foreach (XmlNode child in toRemove)
                    XmlNodeHelper.RemoveNode(child);
            }

            private void document_NodeChanged(object sender, XmlNodeChangedEventArgs e)
            {
                _isCorrected = true;
            }

            /// <summary>
            /// Detaches the event handlers so the document no longer keeps this fixer alive. The
            /// fixer cannot be used after Dispose because its references are cleared.
            /// </summary>
            public void Dispose()
            {
                _document.NodeChanged -= document_NodeChanged;
                _document.NodeInserted -= document_NodeChanged;
                _document.NodeRemoved -= document_NodeChanged;
                _document = null;
                _validator = null;
                GC.SuppressFinalize(this);
            }
        }

        #endregion
    }
}
